/*
 * Runs the blacksmith's server round trips for two subclasses: renewBlackSmith manufactures
 * potions and refreshes material counts, and OLDBlackSmith posts equipment upgrades and star-grade
 * advances. Each coroutine builds a form from the player's identity, waits for the HTTP reply,
 * then updates UI screens and shared GameInformation or equipment state from it.
 * ManuFacturingPotion ends a resolved attempt by calling GetMaterialCount, so the material
 * counters show what the server now reports. The OLDBlackSmith methods sign each request with an
 * MD5 of the player id, character and loading-screen key, and start over when the request reports
 * an error.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Linq;
using UnityEngine.UI;
using System.Security.Cryptography;
using System.Collections.Generic;
using SimpleJSON;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;
public static partial class ServerFunction
{
    public partial class renewBlackSmith : BlackSmith_Instance
    {
        /// <summary>
        /// Sends one manufacture request, then plays the effect animation and shows a success or
        /// fail panel. On either outcome it deducts gold and refreshes the HUD, currency and
        /// inventory before re-reading material counts. isManufacturing is cleared on every path
        /// that reaches the end, including a server error, so the screen can accept another
        /// attempt.
        /// </summary>
        public override IEnumerator ManuFacturingPotion()
        {
           
            // The screen must already be active: every later branch dereferences it without a null
            // check.
            PotionManufactureScreen instance = UIScreenManager.Instance.GetActiveScreen("PotionManufacturePanel") as PotionManufactureScreen;

            string url;
            // Stays -1 unless the server returns a positive retCode, and is forced to -100 below
            // when the number has no known potion.
            int potionNum = -1;
            var wwwUtility = new WWWUtility();
            var form = new WWWForm();

            url = "https://www.gamestudio.example/DatabasePhp/PotionManufacturing/renew_PotionManufacture_Manufacturing.php";
            form.AddField("uuid", GameInformation.UserUniqueID);

            // The two flags are set inside the callback and read after the yield, so they carry
            // the outcome out of the lambda. Both false means an error was reported, and neither
            // result branch runs.
            bool success = false;
            bool fail = false;

            // The callback hands problems back by returning an exception to CreateWWW instead of
            // throwing; returning null means the reply was handled.
            yield return StartCoroutine(wwwUtility.CreateWWW(url, form, (EchoData) =>
            {
                try
                {
                    JSONNode N = JSON.Parse(EchoData);
                    int retCode = N["MakePotion"]["retCode"].AsInt;
                    // Any retCode below 1 is non-success. Only -53 is treated as a normal failed
                    // attempt; every other value becomes an error built from ErrorString.
                    if (retCode < 1)
                    {
                        //error
                        if(retCode == -53)
                        {
                            fail = true;
                        }
                        else
                        {
                            return new Exception(wwwUtility.ErrorString(retCode));
                        }                       
                    }
                    else // 숫자가 리턴되었다. 
                    {
                        success = true;
                        // A positive retCode means the reply also carries the number of the potion
                        // that was made.
                        potionNum = N["MakePotion"]["Potion"].AsInt;
                    }
                    return null;
                }
                catch (Exception e)
                {
                    return e;
                }
            }, false, true));
            if (success)
            {
                //서버 연결 끝-> 강화애니메이션
                string reusltName = string.Empty;
                // Only numbers 14 to 17 map to a display name and result sprite. For example, 15
                // selects "Superlative Potion(MP)" for both the localized message and the sprite
                // lookup.
                switch (potionNum)
                {
                    case 14: reusltName = "Superlative Potion(HP)";
                        instance.Result_success_mat_image.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle", GameInformation.itemItemBundleVersion, "Superlative Potion(HP)");
                        break;
                    case 15: reusltName = "Superlative Potion(MP)";
                        instance.Result_success_mat_image.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle", GameInformation.itemItemBundleVersion, "Superlative Potion(MP)");

                        break;
                    case 16: reusltName = "Blessed Potion(Gold)";
                        instance.Result_success_mat_image.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle", GameInformation.itemItemBundleVersion, "Blessed Potion(Gold)");

                        break;
                    case 17: reusltName = "Blessed Potion(Exp)";
                        instance.Result_success_mat_image.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle", GameInformation.itemItemBundleVersion, "Blessed Potion(Exp)");

                        break;
                    // Marks an unmapped potion number, so the animation and success panel are
                    // skipped while success stays true.
                    default: potionNum = -100;
                        break;
                }
                if (potionNum != -100)
                {
                    SoundManager.Instance.PlaySFX("UpgradeSuccess", false, 0, 1, -1);
                    instance.Play_anim.gameObject.SetActive(true);
                    // The wait lasts exactly as long as the "Enhancement light effects" animation,
                    // so the result panel appears only after the effect ends.
                    yield return new WaitForSeconds(instance.Play_anim.SkeletonDataAsset.GetSkeletonData(true).FindAnimation("Enhancement light effects").duration);
                    instance.Play_anim.gameObject.SetActive(false);
                    string resultMessage = string.Empty;
                    // Only Korean gets its own sentence order; every other language falls back to
                    // the English template.
                    if (Localization.instance.currentLanguage == "Korean")
                    {
                        resultMessage = "<color=yellow>" + Localization.Localize(reusltName) + "</color>을 획득했습니다.";
                    }
                    else
                    {
                        resultMessage = "You got <color=yellow>a " + Localization.Localize(reusltName) + "</color>";
                    }
                    instance.Result_success_text.text = resultMessage;
                    instance.Result_success.SetActive(true);
                }
                // Gold is charged only when a result panel is showing. With an unmapped potion
                // number this method shows no panel, so the charge then depends on a panel left
                // active from an earlier attempt.
                if (instance.Result_fail.activeSelf || instance.Result_success.activeSelf)
                {
                    // Subtracts locally what the server is expected to have charged, so the HUD
                    // matches without another request.
                    GameInformation.PlayerGold -= instance.Required_gold;

                    LobbyHUDScreen hud = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
                    hud.InitializeHUDLabels();
                    
                    BackScreen backScreen = UIScreenManager.Instance.GetActiveScreen("BackPanel") as BackScreen;
                    
                    // The back panel may not be open, so its refresh is optional, unlike the HUD
                    // and inventory screens, which are cast and used directly.
                    if (backScreen != null)
                    {
                        backScreen.InitializePlayerCurrency();
                    }

                    // Clearing both flags makes the inventory handler reload items and materials
                    // on its next load instead of reusing cached data.
                    InventoryDataHandler.Instance.FirstLoadItem = false;
                    InventoryDataHandler.Instance.FirstLoadMaterial = false;

                    InventorySystemScreen inventoryScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
                    inventoryScreen.ResetTabs();
                    inventoryScreen.OnItemTabButtonClick();
                    // Waits for the count refresh, so the counters are up to date before
                    // isManufacturing is released.
                    yield return GetMaterialCount();

                }
                
            }
            else if(fail)
            {
                // A -53 attempt plays the same effect with the fail sound, then shows the fail
                // panel. Gold is not deducted on this path.
                SoundManager.Instance.PlaySFX("UpgradeFail", false, 0, 1, -1);
                instance.Play_anim.gameObject.SetActive(true);
                yield return new WaitForSeconds(instance.Play_anim.SkeletonDataAsset.GetSkeletonData(true).FindAnimation("Enhancement light effects").duration);
                instance.Play_anim.gameObject.SetActive(false);
                instance.Result_fail.SetActive(true);
                
            }
            instance.isManufacturing = false;
            yield break;
        }   

        /// <summary>
        /// Fetches the player's four material and item counts and writes an "owned/required" label
        /// for each counter text on the potion screen, colouring it by whether the requirement is
        /// met.
        /// </summary>
        public override IEnumerator GetMaterialCount()
        {
            // Fetched here and used inside the callback, so the potion screen must be active while
            // the reply is handled.
            PotionManufactureScreen instance = UIScreenManager.Instance.GetActiveScreen("PotionManufacturePanel") as PotionManufactureScreen;

            var url = "https://www.gamestudio.example/DatabasePhp/PotionManufacturing/renew_PotionManufacture_GetMatCount.php";

            WWWUtility wwwUtility = new WWWUtility();
            var form = new WWWForm();
            form.AddField("uuid", GameInformation.UserUniqueID);

            //보내는 것 파라미터 일단은 uuid밖에없음.
            yield return StartCoroutine(wwwUtility.CreateWWW(url, form, (EchoData) =>
            {
                try
                {
                    JSONNode N = JSON.Parse(EchoData);
                    int retCode = N["PotionGetMatCount"]["retCode"].AsInt;
                    if (retCode < 1)
                    {
                        //error
                        return new Exception(wwwUtility.ErrorString(retCode));
                    }
                    // The order fixes which counter each value fills: two materials first, then
                    // two items.
                    List<int> tmpList = new List<int>
                    {
                        N["PotionGetMatCount"]["Count_Mat1"].AsInt,
                        N["PotionGetMatCount"]["Count_Mat2"].AsInt,
                        N["PotionGetMatCount"]["Count_Item1"].AsInt,
                        N["PotionGetMatCount"]["Count_Item2"].AsInt
                    };
                    // Replaces the whole array, so later reads of Current_mat_countList see
                    // exactly the latest server values.
                    instance.Current_mat_countList = tmpList.ToArray();

                    for (int i = 0; i < instance.Current_mat_countList.Length; i++)
                    {
                        // Stops early when the screen has fewer texts than counts, so extra counts
                        // are stored but not displayed.
                        if (i >= instance.Manufacturing_matNum_texts.Length)
                        {
                            break;
                        }
                        // required_mat_countList must have at least as many entries as the loop
                        // reaches, or indexing throws and the catch returns that exception. For
                        // example, 3 owned against 5 required shows "3/5".
                        instance.Manufacturing_matNum_texts[i].text = $"{instance.Current_mat_countList[i].ToString()}/{instance.required_mat_countList[i].ToString()}";
                        // Meeting the requirement exactly counts as enough: 5 owned against 5
                        // required gets MatCountOn.
                        if(instance.Current_mat_countList[i] >= instance.required_mat_countList[i])
                        {
                            instance.Manufacturing_matNum_texts[i].color = instance.MatCountOn;
                        }
                        else
                        {
                            instance.Manufacturing_matNum_texts[i].color = instance.MatCountOff;
                        }
                    }
                    return null;
                }
                catch (Exception e)
                {
                    return e;
                }
            }, false, true));
        }
    }
    public partial class OLDBlackSmith : BlackSmith_Instance
    {
        /// <summary>
        /// Posts an upgrade of one inventory item with five material ids and passes the raw reply
        /// text to action, unless the reply is one of the two recognised error strings.
        /// </summary>
        public override IEnumerator ProcessStrengthen(int inventoryType, int main_upgrade_id, int[] Material_IDs, Action<string> action)
        {
            // The loading window is shown again on each retry and hidden after each reply, so it
            // stays visible until a reply without an error arrives.
            UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty);

            string passCode = timerLoadingScreen.key_val;
            string charGen = GameInformation.CharacterPlayer.ToString();
            // The signature is the MD5 of the three values joined as strings in this order; the
            // same concatenation appears in AdvanceEquipemnt.
            string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + charGen + passCode);

            string Upgrade_Url = "https://www.gamestudio.example/DatabasePhp/Generate_Items/Blacksmith/Generate_Equipment/Upgrade_Equipment_V2/Process_UpgradingEquipment.php";
            WWWForm Upgrade_Form = new WWWForm();
            Upgrade_Form.AddField("idnum", GameInformation.UserIDRandNumber);
            Upgrade_Form.AddField("chargen", GameInformation.CharacterPlayer);
            Upgrade_Form.AddField("codec", code);
            Upgrade_Form.AddField("inventoryType", inventoryType);
            Upgrade_Form.AddField("main", main_upgrade_id);

            // Material_IDs must hold at least five entries; a shorter array throws here before any
            // request is sent.
            Upgrade_Form.AddField("mat1", Material_IDs[0]);
            Upgrade_Form.AddField("mat2", Material_IDs[1]);
            Upgrade_Form.AddField("mat3", Material_IDs[2]);
            Upgrade_Form.AddField("mat4", Material_IDs[3]);
            Upgrade_Form.AddField("mat5", Material_IDs[4]);

            WWW Upgrade_post = new WWW(Upgrade_Url, Upgrade_Form);

            yield return Upgrade_post[0];
            UIScreenManager.Instance.ForceHide("LoadingWindowPanel2");

            if (Upgrade_post.error != null)
            {
                // A request error starts the whole method over with the same arguments,
                // regenerating the signature. There is no limit on attempts, and action runs only
                // in the final attempt.
                yield return StartCoroutine(ProcessStrengthen(inventoryType, main_upgrade_id, Material_IDs, action));
                yield break;
            }

            // The reply is compared as exact text, so any other wording, including an empty body,
            // falls through to action as a success payload.
            if (Upgrade_post.text == "error db")
            {
                UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
                DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                dynamicErrorScreen.InitializeMessage("Database Error");

            }
            else if (Upgrade_post.text == "notnuff")
            {
                Error.GoldErrorPopup();
                // During the upgrade tutorial the hand-tutorial screen is closed, so the player is
                // not stuck on a pointer to a step that cannot finish.
                if (!GameInformation.IsUpgradeEquipmentTutorialDone)
                {
                    HandTutorialScreen handTutorialScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
                    handTutorialScreen.OnBack();
                }
            }
            else
            {
                action(Upgrade_post.text);
            }

            yield break;
        }
        /// <summary>
        /// Posts a star-grade advance of mainID using recipeID. When the reply is "0", it swaps the
        /// advanced item's data into the equipped slot or the inventory slot and recomputes stat
        /// bonuses for equipped gear.
        /// </summary>
        public override IEnumerator AdvanceEquipemnt(int mainID, int recipeID)
        {
            UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty);

            // 1 means the slot holds weapon data, 2 armor data, and 0 neither; weapon data wins if
            // both are set.
            int inventoryType = 0;
            BlacksmithAdvanceScreen tempScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithAdvancePanel") as BlacksmithAdvanceScreen;

            if (tempScreen.UpgradeSlotItem.WeaponItemData != null && tempScreen.UpgradeSlotItem.WeaponItemData != null)
                inventoryType = 1;
            else if (tempScreen.UpgradeSlotItem.ArmorItemData != null && tempScreen.UpgradeSlotItem.ArmorItemData != null)
                inventoryType = 2;

            string passcode = timerLoadingScreen.key_val;
            var code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);

            string Advance_Equipment_Url = "https://www.gamestudio.example/DatabasePhp/Generate_Items/Blacksmith/StarGradeUpgrading/Advancing_Equipment.php";
            WWWForm Advance_Equipment_Form = new WWWForm();
            Advance_Equipment_Form.AddField("idnum", GameInformation.UserIDRandNumber);
            Advance_Equipment_Form.AddField("chargen", GameInformation.CharacterPlayer);
            Advance_Equipment_Form.AddField("codec", code);
            Advance_Equipment_Form.AddField("inventType", inventoryType);
            Advance_Equipment_Form.AddField("main_inventoryID", mainID);
            Advance_Equipment_Form.AddField("recipe_inventoryID", recipeID);

            WWW Advance_Equipment_post = new WWW(Advance_Equipment_Url, Advance_Equipment_Form);

            // The loading window is closed here only when the request succeeds. On an error it
            // stays up while the method runs again and shows it once more.
            yield return Advance_Equipment_post[0];

            if (Advance_Equipment_post.error != null)
            {
                yield return StartCoroutine(AdvanceEquipemnt(mainID, recipeID));
                yield break;
            }
            else
            {
                var cPanel = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
                if (cPanel != null)
                {
                    cPanel.OnBack();
                }
            }

            // "0" is the success reply. The screen's Weapon or Armor field must already hold the
            // advanced item, because it is copied in without further checks.
            if (Advance_Equipment_post.text == "0")
            {
                if (tempScreen.UpgradeSlotItem.WeaponItemData != null && !string.IsNullOrEmpty(tempScreen.UpgradeSlotItem.WeaponItemData.itemName))
                {
                    // SlotIndex -1 means the item came from the inventory, so only the inventory
                    // slot's data is replaced and stats are untouched; any other index means it is
                    // equipped.
                    if (tempScreen.UpgradeSlotItem.SlotIndex != -1)
                    {
                        GameStatsInfo s = new GameStatsInfo();
                        // The old weapon's five bonuses are removed before its data is replaced.
                        // Doing this after the assignment would subtract the new item's bonuses
                        // instead.
                        s.ReductionBonuses(EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.bonusOneName, EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.bonusOneStat);
                        s.ReductionBonuses(EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.bonusTwoName, EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.bonusTwoStat);
                        s.ReductionBonuses(EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.bonusThreeName, EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.bonusThreeStat);
                        s.ReductionBonuses(EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.bonusFourName, EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.bonusFourStat);
                        s.ReductionBonuses(EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.bonusFiveName, EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.bonusFiveStat);

                        // Replaces the equipped weapon's data, so the following AdditionalBonuses
                        // calls read the advanced weapon's bonuses.
                        EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData = tempScreen.Weapon;

                        s.AdditionalBonuses(EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.bonusOneName, EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.bonusOneStat);
                        s.AdditionalBonuses(EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.bonusTwoName, EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.bonusTwoStat);
                        s.AdditionalBonuses(EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.bonusThreeName, EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.bonusThreeStat);
                        s.AdditionalBonuses(EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.bonusFourName, EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.bonusFourStat);
                        s.AdditionalBonuses(EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.bonusFiveName, EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.bonusFiveStat);

                        // Applies the net change, old bonuses removed and new ones added, to the
                        // player's stats in one update.
                        s.UpdateStatsInfo(false);
                    }
                    else
                    {
                        tempScreen.InventorySlotItem.WeaponItemData = tempScreen.Weapon;
                    }
                }
                else if (tempScreen.UpgradeSlotItem.ArmorItemData != null && !string.IsNullOrEmpty(tempScreen.UpgradeSlotItem.ArmorItemData.itemName))
                {
                    if (tempScreen.UpgradeSlotItem.SlotIndex != -1)
                    {
                        GameStatsInfo s = new GameStatsInfo();
                        ArmorItem tempData = null;

                        // Picks the equipped slot that matches the armor type. Any type other than
                        // the four listed leaves tempData null, and the first ReductionBonuses
                        // call then throws.
                        switch (tempScreen.UpgradeSlotItem.ArmorItemData.itemType)
                        {
                            case ArmorItem.ItemType.SHIRT:
                                tempData = EquipmentDataHandlerVer2.Instance.ShirtSlot.ShirtItemData;
                                break;
                            case ArmorItem.ItemType.GAUNTLET:
                                tempData = EquipmentDataHandlerVer2.Instance.GauntletSlot.GauntletItemData;
                                break;
                            case ArmorItem.ItemType.PANTS:
                                tempData = EquipmentDataHandlerVer2.Instance.PantsSlot.PantsItemData;
                                break;
                            case ArmorItem.ItemType.SHOES:
                                tempData = EquipmentDataHandlerVer2.Instance.ShoesSlot.ShoesItemData;
                                break;
                        }
                        // As with the weapon, the bonuses of the armor currently equipped are
                        // removed before that slot is overwritten.
                        s.ReductionBonuses(tempData.bonusOneName, tempData.bonusOneStat);
                        s.ReductionBonuses(tempData.bonusTwoName, tempData.bonusTwoStat);
                        s.ReductionBonuses(tempData.bonusThreeName, tempData.bonusThreeStat);
                        s.ReductionBonuses(tempData.bonusFourName, tempData.bonusFourStat);
                        s.ReductionBonuses(tempData.bonusFiveName, tempData.bonusFiveStat);

                        // The equipped armor slot's data is replaced, as in the weapon branch.
                        switch (tempScreen.UpgradeSlotItem.ArmorItemData.itemType)
                        {
                            case ArmorItem.ItemType.SHIRT:
                                EquipmentDataHandlerVer2.Instance.ShirtSlot.ShirtItemData = tempScreen.Armor;
                                break;
                            case ArmorItem.ItemType.GAUNTLET:
                                EquipmentDataHandlerVer2.Instance.GauntletSlot.GauntletItemData = tempScreen.Armor;
                                break;
                            case ArmorItem.ItemType.PANTS:
                                EquipmentDataHandlerVer2.Instance.PantsSlot.PantsItemData = tempScreen.Armor;
                                break;
                            case ArmorItem.ItemType.SHOES:
                                EquipmentDataHandlerVer2.Instance.ShoesSlot.ShoesItemData = tempScreen.Armor;
                                break;
                        }
                        // Points tempData at the advanced armor so the bonuses added next are the
                        // new item's, matching what was written into the slot.
                        tempData = tempScreen.Armor;
                        s.AdditionalBonuses(tempData.bonusOneName, tempData.bonusOneStat);
                        s.AdditionalBonuses(tempData.bonusTwoName, tempData.bonusTwoStat);
                        s.AdditionalBonuses(tempData.bonusThreeName, tempData.bonusThreeStat);
                        s.AdditionalBonuses(tempData.bonusFourName, tempData.bonusFourStat);
                        s.AdditionalBonuses(tempData.bonusFiveName, tempData.bonusFiveStat);

                        s.UpdateStatsInfo(false);
                    }
                    else
                    {
                        // An armor piece that is not equipped only has its inventory slot data
                        // replaced.
                        tempScreen.InventorySlotItem.ArmorItemData = tempScreen.Armor;
                    }
                }
            }
            else if (Advance_Equipment_post.text == "1" || Advance_Equipment_post.text == "3")
            {
                UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
                DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                dynamicErrorScreen.InitializeMessage("erro db");
            }
            else if (Advance_Equipment_post.text == "2")
            {
                UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
                DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                dynamicErrorScreen.InitializeMessage("insufficient requirements");
            }
            else if (Advance_Equipment_post.text == "4")
            {
                UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
                DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                dynamicErrorScreen.InitializeMessage("error code");
                yield break;
            }
        }
    }
}
