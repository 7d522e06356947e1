/*
 * Sends blacksmith requests, an equipment upgrade with five materials and a star-grade advance, to
 * the server through WWWUtility.CreateWWW. Each callback parses the JSON reply and returns either
 * null or an exception to CreateWWW. On a successful advance, the upgraded item from the open
 * BlacksmithAdvancePanel replaces either the equipped item or the inventory slot's item. For an
 * equipped item, the old item's five bonuses are removed, the item is swapped in, its five bonuses
 * are added, and the stats are refreshed, in that order.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public static partial class ServerFunction
{
    public partial class renewBlackSmith : BlackSmith_Instance
    {
        /// <summary>
        /// Material_IDs must hold at least five entries, since indices 0 to 4 are read without a
        /// check. The caller's action gets the raw reply text only when the server reports success.
        /// </summary>
        public override IEnumerator ProcessStrengthen(int inventoryType, int main_upgrade_id, int[] Material_IDs, Action<string> action)
        {
            // The loading panel is shown before the request starts, and nothing in this method
            // hides it.
            UIScreenManager.Instance.Show("LoadingWindowPanel2");

            string url = @"https://www.belretor.example/DatabasePhp/Generate_Items/Blacksmith/Generate_Equipment/Upgrade_Equipment_V2/new_Process_UpgradingEquipment.php";
            UnityEngine.WWWForm form = new UnityEngine.WWWForm();
            form.AddField("uuid", GameInformation.UserUniqueID);
            form.AddField("inventoryType", inventoryType);
            form.AddField("main", main_upgrade_id);
            form.AddField("mat1", Material_IDs[0]);
            form.AddField("mat2", Material_IDs[1]);
            form.AddField("mat3", Material_IDs[2]);
            form.AddField("mat4", Material_IDs[3]);
            form.AddField("mat5", Material_IDs[4]);

            WWWUtility wWWUtility = new WWWUtility();

            // The callback returns null when the reply was handled and an Exception when it was
            // not, and CreateWWW receives that value.
            yield return ServerFunction.StartCoroutine(wWWUtility.CreateWWW(url, form,
            (string EchoData) =>
            {
                try
                {
                    SimpleJSON.JSONNode jSONNode = SimpleJSON.JSON.Parse(EchoData);

                    // The code reads the code from the upgradEquipment object of the reply, and
                    // values below 1 count as failures.
                    int nRetCode = jSONNode["upgradEquipment"]["retCode"].AsInt;

                    if (nRetCode < 1)
                    {
                        // Equals here compares the two ints as values, so a gold shortage shows
                        // the gold popup, returns null and never reaches action.
                        if (Equals(nRetCode, (int)WWWUtility.eError.GoldLack))
                        {
                            Error.GoldErrorPopup();
                        }
                        else
                        {
                            // Any other failure code becomes an exception whose message comes from
                            // ErrorString for that code.
                            return new Exception(wWWUtility.ErrorString(nRetCode));
                        }
                    }
                    else
                    {
                        // Only a code of 1 or more calls action, and the full JSON text is passed
                        // through.
                        action(EchoData);
                    }

                    return null;
                }
                catch (Exception exception)
                {
                    // A parse failure or an exception from action is handed back to CreateWWW
                    // rather than thrown.
                    return exception;
                }
            }, false
            , true));
        }

        /// <summary>
        /// Advances the item shown in the BlacksmithAdvancePanel using the recipe item, then
        /// updates the local equipment or inventory data to the advanced item.
        /// </summary>
        public override IEnumerator AdvanceEquipemnt(int mainID, int recipeID)
        {
            UIScreenManager.Instance.Show("LoadingWindowPanel2");

            int inventoryType = 0;
            // The panel must be the active screen when this runs, because the same instance is
            // read both before the request and inside the reply callback.
            BlacksmithAdvanceScreen instance = UIScreenManager.Instance.GetActiveScreen("BlacksmithAdvancePanel") as BlacksmithAdvanceScreen;

            // inventoryType is 1 when the upgrade slot holds weapon data and 2 when it holds
            // armour data; with neither it stays 0, and the weapon check comes first.
            if (instance.UpgradeSlotItem.WeaponItemData != null && instance.UpgradeSlotItem.WeaponItemData != null)
            {
                inventoryType = 1;
            }
            else if (instance.UpgradeSlotItem.ArmorItemData != null && instance.UpgradeSlotItem.ArmorItemData != null)
            {
                inventoryType = 2;
            }

            string url = @"https://www.belretor.example/DatabasePhp/Generate_Items/Blacksmith/StarGradeUpgrading/renew_Advancing_Equipment.php";
            UnityEngine.WWWForm form = new UnityEngine.WWWForm();
            form.AddField("uuid", GameInformation.UserUniqueID);
            form.AddField("inventType", inventoryType);

            form.AddField("main_inventoryID", mainID);
            form.AddField("recipe_inventoryID", recipeID);

            WWWUtility wWWUtility = new WWWUtility();

            yield return ServerFunction.StartCoroutine(wWWUtility.CreateWWW(url, form
            , (string EchoData) =>
            {
                try
                {
                    SimpleJSON.JSONNode jSONNode = SimpleJSON.JSON.Parse(EchoData);

                    // The result code is read from the advancingEquipment object, and a value
                    // below 1 is treated as failure.
                    int nRetCode = jSONNode["advancingEquipment"]["retCode"].AsInt;

                    if (nRetCode < 1)
                    {
                        UIScreenManager.Instance.Show("DynamicErrorPanel");
                        DynamicErrorScreen screen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                        // This failure shows a fixed message and still returns null below, so
                        // CreateWWW sees it as handled.
                        screen.InitializeMessage("insufficient requirements");
                    }
                    else
                    {
                        // The weapon branch runs only when the weapon data has a non-empty
                        // itemName. Otherwise the armour branch is tried, and if neither matches
                        // nothing local is changed.
                        if (instance.UpgradeSlotItem.WeaponItemData != null && !string.IsNullOrEmpty(instance.UpgradeSlotItem.WeaponItemData.itemName))
                        {
                            // A SlotIndex other than -1 means the item is equipped, so the
                            // player's stats must be updated. With -1, only the inventory entry is
                            // replaced.
                            if (instance.UpgradeSlotItem.SlotIndex != -1)
                            {
                                GameStatsInfo gameStatsInfo = new GameStatsInfo();
                                // 장착 장비이므로 스텟 추가           
                                gameStatsInfo.ReductionBonuses(EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.bonusOneName, EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.bonusOneStat);
                                // The bonuses removed are those of the item currently in the
                                // equipped weapon slot, read before that slot is overwritten on
                                // the next step.
                                gameStatsInfo.ReductionBonuses(EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.bonusTwoName, EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.bonusTwoStat);
                                gameStatsInfo.ReductionBonuses(EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.bonusThreeName, EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.bonusThreeStat);
                                gameStatsInfo.ReductionBonuses(EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.bonusFourName, EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.bonusFourStat);
                                gameStatsInfo.ReductionBonuses(EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.bonusFiveName, EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.bonusFiveStat);

                                // The swap must come after the reductions and before the
                                // additions, because both groups of calls read the bonuses through
                                // the same slot.
                                EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData = instance.Weapon;
                                gameStatsInfo.AdditionalBonuses(EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.bonusOneName, EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.bonusOneStat);
                                gameStatsInfo.AdditionalBonuses(EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.bonusTwoName, EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.bonusTwoStat);
                                gameStatsInfo.AdditionalBonuses(EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.bonusThreeName, EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.bonusThreeStat);
                                gameStatsInfo.AdditionalBonuses(EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.bonusFourName, EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.bonusFourStat);
                                gameStatsInfo.AdditionalBonuses(EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.bonusFiveName, EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.bonusFiveStat);

                                // The stats are recomputed only after all five bonuses have been
                                // removed and all five added.
                                gameStatsInfo.UpdateStatsInfo(false);
                            }
                            else
                            {
                                // For an item that is not equipped, only the inventory slot's data
                                // is replaced, and the stats are left as they are.
                                instance.InventorySlotItem.WeaponItemData = instance.Weapon;
                            }

                        }
                        else if (instance.UpgradeSlotItem.ArmorItemData != null && !string.IsNullOrEmpty(instance.UpgradeSlotItem.ArmorItemData.itemName))
                        {
                            if (instance.UpgradeSlotItem.SlotIndex != -1)
                            {
                                GameStatsInfo gameStatsInfo = new GameStatsInfo();

                                // The previous item comes from the equipped slot that matches the
                                // armour's itemType. Any type other than the four checked leaves
                                // it null, so the first reduction throws, and the catch returns
                                // that exception.
                                ArmorItem prevArmorItem = null;

                                if (instance.UpgradeSlotItem.ArmorItemData.itemType == ArmorItem.ItemType.SHIRT)
                                {
                                    prevArmorItem = EquipmentDataHandlerVer2.Instance.ShirtSlot.ShirtItemData;
                                }
                                else if (instance.UpgradeSlotItem.ArmorItemData.itemType == ArmorItem.ItemType.GAUNTLET)
                                {
                                    prevArmorItem = EquipmentDataHandlerVer2.Instance.GauntletSlot.GauntletItemData;
                                }
                                else if (instance.UpgradeSlotItem.ArmorItemData.itemType == ArmorItem.ItemType.PANTS)
                                {
                                    prevArmorItem = EquipmentDataHandlerVer2.Instance.PantsSlot.PantsItemData;
                                }
                                else if (instance.UpgradeSlotItem.ArmorItemData.itemType == ArmorItem.ItemType.SHOES)
                                {
                                    prevArmorItem = EquipmentDataHandlerVer2.Instance.ShoesSlot.ShoesItemData;
                                }

                                // 장착 장비이므로 스텟 추가
                                gameStatsInfo.ReductionBonuses(prevArmorItem.bonusOneName, prevArmorItem.bonusOneStat);
                                gameStatsInfo.ReductionBonuses(prevArmorItem.bonusTwoName, prevArmorItem.bonusTwoStat);
                                gameStatsInfo.ReductionBonuses(prevArmorItem.bonusThreeName, prevArmorItem.bonusThreeStat);
                                gameStatsInfo.ReductionBonuses(prevArmorItem.bonusFourName, prevArmorItem.bonusFourStat);
                                gameStatsInfo.ReductionBonuses(prevArmorItem.bonusFiveName, prevArmorItem.bonusFiveStat);

                                // As in the weapon path, the new armour is written into the
                                // equipped slot before its bonuses are added.
                                ArmorItem item = instance.Armor;

                                // The slot is chosen again by the same itemType checks, so the new
                                // armour replaces exactly the item whose bonuses were just
                                // removed.
                                if (instance.UpgradeSlotItem.ArmorItemData.itemType == ArmorItem.ItemType.SHIRT)
                                {
                                    EquipmentDataHandlerVer2.Instance.ShirtSlot.ShirtItemData = item;
                                }
                                else if (instance.UpgradeSlotItem.ArmorItemData.itemType == ArmorItem.ItemType.GAUNTLET)
                                {
                                    EquipmentDataHandlerVer2.Instance.GauntletSlot.GauntletItemData = item;
                                }
                                else if (instance.UpgradeSlotItem.ArmorItemData.itemType == ArmorItem.ItemType.PANTS)
                                {
                                    EquipmentDataHandlerVer2.Instance.PantsSlot.PantsItemData = item;
                                }
                                else if (instance.UpgradeSlotItem.ArmorItemData.itemType == ArmorItem.ItemType.SHOES)
                                {
                                    EquipmentDataHandlerVer2.Instance.ShoesSlot.ShoesItemData = item;
                                }

                                gameStatsInfo.AdditionalBonuses(item.bonusOneName, item.bonusOneStat);
                                gameStatsInfo.AdditionalBonuses(item.bonusTwoName, item.bonusTwoStat);
                                gameStatsInfo.AdditionalBonuses(item.bonusThreeName, item.bonusThreeStat);
                                gameStatsInfo.AdditionalBonuses(item.bonusFourName, item.bonusFourStat);
                                gameStatsInfo.AdditionalBonuses(item.bonusFiveName, item.bonusFiveStat);

                                // As in the weapon branch, the stats are refreshed once, after
                                // both the removals and the additions.
                                gameStatsInfo.UpdateStatsInfo(false);
                            }
                            else
                            {
                                // An unequipped armour piece only has its inventory slot's data
                                // replaced.
                                instance.InventorySlotItem.ArmorItemData = instance.Armor;
                            }                            
                        }
                    }

                    // A null result is returned for a success and also for the
                    // insufficient-requirements failure shown above.
                    return null;
                }
                catch (Exception exception)
                {
                    return exception;
                }
            }
            , false
            , true));
        }
    }
}
