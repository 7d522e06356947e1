/*
 * Equips or unequips the item held by the inventory screen's current slot. Each change is mirrored
 * in three places: the item's own status, the slots of the shared EquipmentDataHandlerVer2, and,
 * when equipping, the equipment screen's slots and sprites. SetUpEquipment and UnequipItem are
 * coroutines that follow the same path. They look up the active panels, branch on which item data
 * the slot holds, and await InventoryDataSave.InventorySave for weapons and armor (and accessories
 * when unequipping) plus a tab reload. They then adjust stats through a new GameStatsInfo and
 * refresh the equipment and player screens, Photon properties and Mine potions before closing with
 * OnBack. An outgoing item's gem bonuses are always taken off before the incoming item's bonuses
 * are added, and UpdateStatsInfo runs after both.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ItemDetailWindowScreen : ActiveScreen
{
    /// <summary>
    /// The branches are tried in the order weapon, armor, potion, accessory. The first slot data
    /// that is non-null and UNEQUIPPED is used. An item that is already equipped matches none of
    /// them, so only the refresh steps at the end run. Only equipmentScreen is null-checked. The
    /// inventory screen is read without a check, so it must be open whenever this runs.
    /// </summary>
    IEnumerator SetUpEquipment()
    {
        // Panels are looked up by the enum member's name, which ToString returns. These keys
        // therefore match the plain strings that UnequipItem passes for the same panels.
        EquipmentScreen equipmentScreen = UIScreenManager.Instance.GetActiveScreen(AssetBundlesEnum.LobbyScene.EquipmentPanel.ToString()) as EquipmentScreen;
        InventorySystemScreen inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen(AssetBundlesEnum.LobbyScene.InventorySystemPanel.ToString()) as InventorySystemScreen;
        PlayerDetailsScreen playerDetailScreen = UIScreenManager.Instance.GetActiveScreen(AssetBundlesEnum.LobbyScene.PlayerDetailsPanel.ToString()) as PlayerDetailsScreen;
        // Without an equipment screen nothing changes at all: no status, save or stats. The window
        // also stays open, because the OnBack at the end is never reached.
        if (equipmentScreen == null)
            yield break;

        // A new GameStatsInfo is created on every call. All Subtract and Add calls for the piece
        // go through it before UpdateStatsInfo(false) applies them.
        GameStatsInfo gameStatsInfo = new GameStatsInfo();

        // A weapon goes into the single weapon slot, replacing whatever is there.
        if (inventorySystemScreen.CurrentSlot.WeaponItemData != null && inventorySystemScreen.CurrentSlot.WeaponItemData.itemStatus == WeaponItem.ItemStatus.UNEQUIPPED)
        {
            //CHECK LEVEL IF GREATER THAN TO THE PLAYER LEVEL
            if (inventorySystemScreen.CurrentSlot.WeaponItemData.requiredLevel > GameInformation.PlayerLevel)
            {
                // A required level above the player's level blocks the equip; an equal level
                // passes. For example, required 10 with player level 10 goes on, while player
                // level 9 ends here. The loading panel is closed only if one is open.
                LoadingWindowScreen loadingWindow = UIScreenManager.Instance.GetActiveScreen(AssetBundlesEnum.LobbyScene.LoadingWindowPanel2.ToString()) as LoadingWindowScreen;
                if (loadingWindow != null)
                {
                    loadingWindow.OnBack();
                }

                SoundManager.Instance.PlaySFX("Restrict", false, 0f, 1f, -1f);
                // The error panel is shown and then fetched as the active screen to set its text.
                // Its result is used without a null check, so this relies on Show making the panel
                // active at once.
                UIScreenManager.Instance.Show(AssetBundlesEnum.LobbyScene.DynamicErrorPanel.ToString(), string.Empty, -1);
                DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen(AssetBundlesEnum.LobbyScene.DynamicErrorPanel.ToString()) as DynamicErrorScreen;
                dynamicErrorScreen.InitializeMessage("You do not meet the level requirements.");
                // This closes the detail window. Nothing about the item, the slots or the stats
                // has changed yet on this path.
                OnBack();
                yield break;
            }
            // If a weapon is already equipped, its six gem id/stat pairs are passed to
            // SubtractGemstoneBonus before anything is overwritten. Further down, the slot's
            // WeaponItemData is replaced by the new item, and after that the old item's gems can
            // no longer be reached from here.
            if (equipmentScreen.WeaponSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED)
            {
                gameStatsInfo.SubtractGemstoneBonus(equipmentScreen.WeaponSlot.WeaponItemData.gemstoneAttrbID_One, equipmentScreen.WeaponSlot.WeaponItemData.gemstoneAttrbStat_One);
                gameStatsInfo.SubtractGemstoneBonus(equipmentScreen.WeaponSlot.WeaponItemData.gemstoneAttrbID_Two, equipmentScreen.WeaponSlot.WeaponItemData.gemstoneAttrbStat_Two);
                gameStatsInfo.SubtractGemstoneBonus(equipmentScreen.WeaponSlot.WeaponItemData.gemstoneAttrbID_Three, equipmentScreen.WeaponSlot.WeaponItemData.gemstoneAttrbStat_Three);
                gameStatsInfo.SubtractGemstoneBonus(equipmentScreen.WeaponSlot.WeaponItemData.gemstoneAttrbID_Four, equipmentScreen.WeaponSlot.WeaponItemData.gemstoneAttrbStat_Four);
                gameStatsInfo.SubtractGemstoneBonus(equipmentScreen.WeaponSlot.WeaponItemData.gemstoneAttrbID_Five, equipmentScreen.WeaponSlot.WeaponItemData.gemstoneAttrbStat_Five);
                gameStatsInfo.SubtractGemstoneBonus(equipmentScreen.WeaponSlot.WeaponItemData.gemstoneAttrbID_Six, equipmentScreen.WeaponSlot.WeaponItemData.gemstoneAttrbStat_Six);

            }
            // The incoming item is flagged EQUIPPED before the save call.
            inventorySystemScreen.CurrentSlot.WeaponItemData.itemStatus = WeaponItem.ItemStatus.EQUIPPED;
            // One save call carries both changes: the current weapon slot's itemID as UNEQUIPPED
            // and the new item's itemID as EQUIPPED. It has to come before the slot data is
            // replaced, because the first id is read from equipmentScreen.WeaponSlot. The
            // coroutine waits here until the save finishes.
            yield return StartCoroutine(InventoryDataSave.InventorySave(this, 1, equipmentScreen.WeaponSlot.WeaponItemData.itemID, InventoryDataSave.Status.UNEQUIPPED, InventoryDataSave.ItemType.Weapon, inventorySystemScreen.CurrentSlot.WeaponItemData.itemID, InventoryDataSave.Status.EQUIPPED, InventoryDataSave.ItemType.Weapon));
            // The shared handler slot and the equipment screen slot are written separately. Both
            // get the same item reference and the same SlotIndex, which is the index of the
            // inventory slot the item came from.
            EquipmentDataHandlerVer2.Instance.WeaponSlot.EquipSlotStatus = EquipmentSlot.SlotStatus.EQUIPPED;
            EquipmentDataHandlerVer2.Instance.WeaponSlot.EquipTypeGetSet = EquipmentSlot.EquipType.WEAPON;
            EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData = inventorySystemScreen.CurrentSlot.WeaponItemData;
            EquipmentDataHandlerVer2.Instance.WeaponSlot.SlotIndex = inventorySystemScreen.CurrentSlot.SlotIndex;
            equipmentScreen.WeaponSlot.WeaponItemData = inventorySystemScreen.CurrentSlot.WeaponItemData;
            equipmentScreen.WeaponSlot.EquipSlotStatus = EquipmentSlot.SlotStatus.EQUIPPED;
            equipmentScreen.WeaponSlot.SlotIndex = inventorySystemScreen.CurrentSlot.SlotIndex;
            // The equipment slot's images reuse the sprites already shown in the inventory slot,
            // so nothing is loaded here.
            equipmentScreen.WeaponSlot.ItemCategorySprite.sprite = inventorySystemScreen.CurrentSlot.ItemCategorySprite.sprite;
            equipmentScreen.WeaponSlot.ItemIconSprite.sprite = inventorySystemScreen.CurrentSlot.ItemSprite.sprite;

            // The slot now holds the new weapon, so these calls read its gems. Example: an old
            // weapon with pair (id a, 10) and a new one with (id a, 15) produce
            // SubtractGemstoneBonus(a, 10) above and AddGemstoneBonus(a, 15) here.
            gameStatsInfo.AddGemstoneBonus(equipmentScreen.WeaponSlot.WeaponItemData.gemstoneAttrbID_One, equipmentScreen.WeaponSlot.WeaponItemData.gemstoneAttrbStat_One);
            gameStatsInfo.AddGemstoneBonus(equipmentScreen.WeaponSlot.WeaponItemData.gemstoneAttrbID_Two, equipmentScreen.WeaponSlot.WeaponItemData.gemstoneAttrbStat_Two);
            gameStatsInfo.AddGemstoneBonus(equipmentScreen.WeaponSlot.WeaponItemData.gemstoneAttrbID_Three, equipmentScreen.WeaponSlot.WeaponItemData.gemstoneAttrbStat_Three);
            gameStatsInfo.AddGemstoneBonus(equipmentScreen.WeaponSlot.WeaponItemData.gemstoneAttrbID_Four, equipmentScreen.WeaponSlot.WeaponItemData.gemstoneAttrbStat_Four);
            gameStatsInfo.AddGemstoneBonus(equipmentScreen.WeaponSlot.WeaponItemData.gemstoneAttrbID_Five, equipmentScreen.WeaponSlot.WeaponItemData.gemstoneAttrbStat_Five);
            gameStatsInfo.AddGemstoneBonus(equipmentScreen.WeaponSlot.WeaponItemData.gemstoneAttrbID_Six, equipmentScreen.WeaponSlot.WeaponItemData.gemstoneAttrbStat_Six);

            // This is called once, after all twelve bonus calls of the swap, with false as its
            // argument.
            gameStatsInfo.UpdateStatsInfo(false);
            // This method only clears weapon_Status. Each armor branch below sets its own flag to
            // 1 when it replaces a piece and clears it after the stats update, so every flag reads
            // 0 when its branch ends.
            if (weapon_Status == 1)
            {
                weapon_Status = 0;
            }

            // FirstLoadWeapon is cleared before the weapon tab reloads. The reload is awaited, so
            // the sound and the screen refreshes after it wait for it to finish.
            InventoryDataHandler.Instance.FirstLoadWeapon = false;
            yield return StartCoroutine(inventorySystemScreen.InitializeWeaponTab(false, false));

            // Weapons play EquipWeapon, while every armor type plays SkillEquip.
            SoundManager.Instance.PlaySFX("EquipWeapon", false, 0f, 1f, -1f);
        }
        else if (inventorySystemScreen.CurrentSlot.ArmorItemData != null && inventorySystemScreen.CurrentSlot.ArmorItemData.itemStatus == ArmorItem.ItemStatus.UNEQUIPPED)
        {
            //CHECK LEVEL IF GREATER THAN TO THE PLAYER LEVEL
            if (inventorySystemScreen.CurrentSlot.ArmorItemData.requiredLevel > GameInformation.PlayerLevel)
            {
                // This is the same level check and error path as for weapons. It applies to every
                // armor piece before its type is looked at, so a piece that is too high is
                // rejected whatever slot it would use.
                LoadingWindowScreen loadingWindow = UIScreenManager.Instance.GetActiveScreen(AssetBundlesEnum.LobbyScene.LoadingWindowPanel2.ToString()) as LoadingWindowScreen;
                if (loadingWindow != null)
                {
                    loadingWindow.OnBack();
                }
                SoundManager.Instance.PlaySFX("Restrict", false, 0f, 1f, -1f);
                UIScreenManager.Instance.Show(AssetBundlesEnum.LobbyScene.DynamicErrorPanel.ToString(), string.Empty, -1);
                DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen(AssetBundlesEnum.LobbyScene.DynamicErrorPanel.ToString()) as DynamicErrorScreen;
                dynamicErrorScreen.InitializeMessage("You do not meet the level requirements.");
                OnBack();
                yield break;
            }

            //									FOR SHIRT

            if (inventorySystemScreen.CurrentSlot.ArmorItemData.itemType == ArmorItem.ItemType.SHIRT)
            {
                // The armor's itemType picks one of four slots. Each type branch repeats the
                // weapon steps against its own slot: subtract the old piece's gems, flag the new
                // piece, save both, copy into both slot sets, add the new gems, then update stats.
                if (equipmentScreen.ShirtSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED)
                {
                    // shirt_Status records that a shirt was already on. It is cleared again once
                    // the stats update below has run.
                    shirt_Status = 1;
                    gameStatsInfo.SubtractGemstoneBonus(equipmentScreen.ShirtSlot.ShirtItemData.gemstoneAttrbID_One, equipmentScreen.ShirtSlot.ShirtItemData.gemstoneAttrbStat_One);
                    gameStatsInfo.SubtractGemstoneBonus(equipmentScreen.ShirtSlot.ShirtItemData.gemstoneAttrbID_Two, equipmentScreen.ShirtSlot.ShirtItemData.gemstoneAttrbStat_Two);
                    gameStatsInfo.SubtractGemstoneBonus(equipmentScreen.ShirtSlot.ShirtItemData.gemstoneAttrbID_Three, equipmentScreen.ShirtSlot.ShirtItemData.gemstoneAttrbStat_Three);
                    gameStatsInfo.SubtractGemstoneBonus(equipmentScreen.ShirtSlot.ShirtItemData.gemstoneAttrbID_Four, equipmentScreen.ShirtSlot.ShirtItemData.gemstoneAttrbStat_Four);
                    gameStatsInfo.SubtractGemstoneBonus(equipmentScreen.ShirtSlot.ShirtItemData.gemstoneAttrbID_Five, equipmentScreen.ShirtSlot.ShirtItemData.gemstoneAttrbStat_Five);
                    gameStatsInfo.SubtractGemstoneBonus(equipmentScreen.ShirtSlot.ShirtItemData.gemstoneAttrbID_Six, equipmentScreen.ShirtSlot.ShirtItemData.gemstoneAttrbStat_Six);
                }

                // The new shirt is flagged EQUIPPED before the save, as with weapons.
                inventorySystemScreen.CurrentSlot.ArmorItemData.itemStatus = ArmorItem.ItemStatus.EQUIPPED;

                // Armor saves pass 2 and Armor item types. The old shirt's itemID is read from the
                // equipment screen slot, which still holds the outgoing shirt at this point.
                yield return StartCoroutine(InventoryDataSave.InventorySave(this, 2, equipmentScreen.ShirtSlot.ShirtItemData.itemID, InventoryDataSave.Status.UNEQUIPPED, InventoryDataSave.ItemType.Armor, inventorySystemScreen.CurrentSlot.ArmorItemData.itemID, InventoryDataSave.Status.EQUIPPED, InventoryDataSave.ItemType.Armor));

                // The handler slot is tagged SHIRT as its equip type, then given the same item
                // reference and inventory index as the screen slot below.
                EquipmentDataHandlerVer2.Instance.ShirtSlot.EquipSlotStatus = EquipmentSlot.SlotStatus.EQUIPPED;
                EquipmentDataHandlerVer2.Instance.ShirtSlot.EquipTypeGetSet = EquipmentSlot.EquipType.SHIRT;
                EquipmentDataHandlerVer2.Instance.ShirtSlot.ShirtItemData = inventorySystemScreen.CurrentSlot.ArmorItemData;
                EquipmentDataHandlerVer2.Instance.ShirtSlot.SlotIndex = inventorySystemScreen.CurrentSlot.SlotIndex;
                equipmentScreen.ShirtSlot.ShirtItemData = inventorySystemScreen.CurrentSlot.ArmorItemData;
                equipmentScreen.ShirtSlot.EquipSlotStatus = EquipmentSlot.SlotStatus.EQUIPPED;
                equipmentScreen.ShirtSlot.SlotIndex = inventorySystemScreen.CurrentSlot.SlotIndex;
                // The category and icon images are copied from the inventory slot's sprites.
                equipmentScreen.ShirtSlot.ItemCategorySprite.sprite = inventorySystemScreen.CurrentSlot.ItemCategorySprite.sprite;
                equipmentScreen.ShirtSlot.ItemIconSprite.sprite = inventorySystemScreen.CurrentSlot.ItemSprite.sprite;

                // These calls read the new shirt's gems, because ShirtItemData was reassigned just
                // above.
                gameStatsInfo.AddGemstoneBonus(equipmentScreen.ShirtSlot.ShirtItemData.gemstoneAttrbID_One, equipmentScreen.ShirtSlot.ShirtItemData.gemstoneAttrbStat_One);
                gameStatsInfo.AddGemstoneBonus(equipmentScreen.ShirtSlot.ShirtItemData.gemstoneAttrbID_Two, equipmentScreen.ShirtSlot.ShirtItemData.gemstoneAttrbStat_Two);
                gameStatsInfo.AddGemstoneBonus(equipmentScreen.ShirtSlot.ShirtItemData.gemstoneAttrbID_Three, equipmentScreen.ShirtSlot.ShirtItemData.gemstoneAttrbStat_Three);
                gameStatsInfo.AddGemstoneBonus(equipmentScreen.ShirtSlot.ShirtItemData.gemstoneAttrbID_Four, equipmentScreen.ShirtSlot.ShirtItemData.gemstoneAttrbStat_Four);
                gameStatsInfo.AddGemstoneBonus(equipmentScreen.ShirtSlot.ShirtItemData.gemstoneAttrbID_Five, equipmentScreen.ShirtSlot.ShirtItemData.gemstoneAttrbStat_Five);
                gameStatsInfo.AddGemstoneBonus(equipmentScreen.ShirtSlot.ShirtItemData.gemstoneAttrbID_Six, equipmentScreen.ShirtSlot.ShirtItemData.gemstoneAttrbStat_Six);

                // Stats are applied once per equip, after the old piece's six subtractions and the
                // new piece's six additions.
                gameStatsInfo.UpdateStatsInfo(false);

                if (shirt_Status == 1)
                {
                    shirt_Status = 0;
                }
                SoundManager.Instance.PlaySFX("SkillEquip", false, 0f, 1f, -1f);
            }
            //									FOR PANTS

            else if (inventorySystemScreen.CurrentSlot.ArmorItemData.itemType == ArmorItem.ItemType.PANTS)
            {
                // When pants are already equipped, their six gem pairs come off before the slot is
                // overwritten.
                if (equipmentScreen.PantsSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED)
                {
                    // pants_Status marks the replacement and is cleared after the stats update
                    // below.
                    pants_Status = 1;
                    gameStatsInfo.SubtractGemstoneBonus(equipmentScreen.PantsSlot.PantsItemData.gemstoneAttrbID_One, equipmentScreen.PantsSlot.PantsItemData.gemstoneAttrbStat_One);
                    gameStatsInfo.SubtractGemstoneBonus(equipmentScreen.PantsSlot.PantsItemData.gemstoneAttrbID_Two, equipmentScreen.PantsSlot.PantsItemData.gemstoneAttrbStat_Two);
                    gameStatsInfo.SubtractGemstoneBonus(equipmentScreen.PantsSlot.PantsItemData.gemstoneAttrbID_Three, equipmentScreen.PantsSlot.PantsItemData.gemstoneAttrbStat_Three);
                    gameStatsInfo.SubtractGemstoneBonus(equipmentScreen.PantsSlot.PantsItemData.gemstoneAttrbID_Four, equipmentScreen.PantsSlot.PantsItemData.gemstoneAttrbStat_Four);
                    gameStatsInfo.SubtractGemstoneBonus(equipmentScreen.PantsSlot.PantsItemData.gemstoneAttrbID_Five, equipmentScreen.PantsSlot.PantsItemData.gemstoneAttrbStat_Five);
                    gameStatsInfo.SubtractGemstoneBonus(equipmentScreen.PantsSlot.PantsItemData.gemstoneAttrbID_Six, equipmentScreen.PantsSlot.PantsItemData.gemstoneAttrbStat_Six);
                }

                inventorySystemScreen.CurrentSlot.ArmorItemData.itemStatus = ArmorItem.ItemStatus.EQUIPPED;

                // The outgoing pants' itemID, read before the overwrite, is saved UNEQUIPPED
                // together with the new pants as EQUIPPED.
                yield return StartCoroutine(InventoryDataSave.InventorySave(this, 2, equipmentScreen.PantsSlot.PantsItemData.itemID, InventoryDataSave.Status.UNEQUIPPED, InventoryDataSave.ItemType.Armor, inventorySystemScreen.CurrentSlot.ArmorItemData.itemID, InventoryDataSave.Status.EQUIPPED, InventoryDataSave.ItemType.Armor));

                // The handler's pants slot and the screen's pants slot get identical data, as in
                // the shirt branch.
                EquipmentDataHandlerVer2.Instance.PantsSlot.EquipSlotStatus = EquipmentSlot.SlotStatus.EQUIPPED;
                EquipmentDataHandlerVer2.Instance.PantsSlot.EquipTypeGetSet = EquipmentSlot.EquipType.PANTS;
                EquipmentDataHandlerVer2.Instance.PantsSlot.PantsItemData = inventorySystemScreen.CurrentSlot.ArmorItemData;
                EquipmentDataHandlerVer2.Instance.PantsSlot.SlotIndex = inventorySystemScreen.CurrentSlot.SlotIndex;
                equipmentScreen.PantsSlot.PantsItemData = inventorySystemScreen.CurrentSlot.ArmorItemData;
                equipmentScreen.PantsSlot.EquipSlotStatus = EquipmentSlot.SlotStatus.EQUIPPED;
                equipmentScreen.PantsSlot.SlotIndex = inventorySystemScreen.CurrentSlot.SlotIndex;
                equipmentScreen.PantsSlot.ItemCategorySprite.sprite = inventorySystemScreen.CurrentSlot.ItemCategorySprite.sprite;
                equipmentScreen.PantsSlot.ItemIconSprite.sprite = inventorySystemScreen.CurrentSlot.ItemSprite.sprite;

                // These calls read the new pants' gems, now held by PantsItemData.
                gameStatsInfo.AddGemstoneBonus(equipmentScreen.PantsSlot.PantsItemData.gemstoneAttrbID_One, equipmentScreen.PantsSlot.PantsItemData.gemstoneAttrbStat_One);
                gameStatsInfo.AddGemstoneBonus(equipmentScreen.PantsSlot.PantsItemData.gemstoneAttrbID_Two, equipmentScreen.PantsSlot.PantsItemData.gemstoneAttrbStat_Two);
                gameStatsInfo.AddGemstoneBonus(equipmentScreen.PantsSlot.PantsItemData.gemstoneAttrbID_Three, equipmentScreen.PantsSlot.PantsItemData.gemstoneAttrbStat_Three);
                gameStatsInfo.AddGemstoneBonus(equipmentScreen.PantsSlot.PantsItemData.gemstoneAttrbID_Four, equipmentScreen.PantsSlot.PantsItemData.gemstoneAttrbStat_Four);
                gameStatsInfo.AddGemstoneBonus(equipmentScreen.PantsSlot.PantsItemData.gemstoneAttrbID_Five, equipmentScreen.PantsSlot.PantsItemData.gemstoneAttrbStat_Five);
                gameStatsInfo.AddGemstoneBonus(equipmentScreen.PantsSlot.PantsItemData.gemstoneAttrbID_Six, equipmentScreen.PantsSlot.PantsItemData.gemstoneAttrbStat_Six);

                gameStatsInfo.UpdateStatsInfo(false);

                if (pants_Status == 1)
                {
                    pants_Status = 0;
                }
                SoundManager.Instance.PlaySFX("SkillEquip", false, 0f, 1f, -1f);
            }

            //									FOR GAUNTLET

            else if (inventorySystemScreen.CurrentSlot.ArmorItemData.itemType == ArmorItem.ItemType.GAUNTLET)
            {
                // The gauntlet branch sets its flag after the six subtractions instead of before.
                // Either way the flag is 1 before the save and 0 after the stats update.
                if (equipmentScreen.GauntletSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED)
                {
                    gameStatsInfo.SubtractGemstoneBonus(equipmentScreen.GauntletSlot.GauntletItemData.gemstoneAttrbID_One, equipmentScreen.GauntletSlot.GauntletItemData.gemstoneAttrbStat_One);
                    gameStatsInfo.SubtractGemstoneBonus(equipmentScreen.GauntletSlot.GauntletItemData.gemstoneAttrbID_Two, equipmentScreen.GauntletSlot.GauntletItemData.gemstoneAttrbStat_Two);
                    gameStatsInfo.SubtractGemstoneBonus(equipmentScreen.GauntletSlot.GauntletItemData.gemstoneAttrbID_Three, equipmentScreen.GauntletSlot.GauntletItemData.gemstoneAttrbStat_Three);
                    gameStatsInfo.SubtractGemstoneBonus(equipmentScreen.GauntletSlot.GauntletItemData.gemstoneAttrbID_Four, equipmentScreen.GauntletSlot.GauntletItemData.gemstoneAttrbStat_Four);
                    gameStatsInfo.SubtractGemstoneBonus(equipmentScreen.GauntletSlot.GauntletItemData.gemstoneAttrbID_Five, equipmentScreen.GauntletSlot.GauntletItemData.gemstoneAttrbStat_Five);
                    gameStatsInfo.SubtractGemstoneBonus(equipmentScreen.GauntletSlot.GauntletItemData.gemstoneAttrbID_Six, equipmentScreen.GauntletSlot.GauntletItemData.gemstoneAttrbStat_Six);
                    gauntlet_Status = 1;
                }

                // The new gauntlet is flagged before the save that carries both item ids.
                inventorySystemScreen.CurrentSlot.ArmorItemData.itemStatus = ArmorItem.ItemStatus.EQUIPPED;

                yield return StartCoroutine(InventoryDataSave.InventorySave(this, 2, equipmentScreen.GauntletSlot.GauntletItemData.itemID, InventoryDataSave.Status.UNEQUIPPED, InventoryDataSave.ItemType.Armor, inventorySystemScreen.CurrentSlot.ArmorItemData.itemID, InventoryDataSave.Status.EQUIPPED, InventoryDataSave.ItemType.Armor));

                // The handler's gauntlet slot is tagged GAUNTLET and shares the item reference
                // with the screen slot.
                EquipmentDataHandlerVer2.Instance.GauntletSlot.EquipSlotStatus = EquipmentSlot.SlotStatus.EQUIPPED;
                EquipmentDataHandlerVer2.Instance.GauntletSlot.EquipTypeGetSet = EquipmentSlot.EquipType.GAUNTLET;
                EquipmentDataHandlerVer2.Instance.GauntletSlot.GauntletItemData = inventorySystemScreen.CurrentSlot.ArmorItemData;
                EquipmentDataHandlerVer2.Instance.GauntletSlot.SlotIndex = inventorySystemScreen.CurrentSlot.SlotIndex;
                equipmentScreen.GauntletSlot.GauntletItemData = inventorySystemScreen.CurrentSlot.ArmorItemData;
                equipmentScreen.GauntletSlot.EquipSlotStatus = EquipmentSlot.SlotStatus.EQUIPPED;
                equipmentScreen.GauntletSlot.SlotIndex = inventorySystemScreen.CurrentSlot.SlotIndex;
                equipmentScreen.GauntletSlot.ItemCategorySprite.sprite = inventorySystemScreen.CurrentSlot.ItemCategorySprite.sprite;
                equipmentScreen.GauntletSlot.ItemIconSprite.sprite = inventorySystemScreen.CurrentSlot.ItemSprite.sprite;

                // These calls read the new gauntlet's gems, because the slot was overwritten just
                // above.
                gameStatsInfo.AddGemstoneBonus(equipmentScreen.GauntletSlot.GauntletItemData.gemstoneAttrbID_One, equipmentScreen.GauntletSlot.GauntletItemData.gemstoneAttrbStat_One);
                gameStatsInfo.AddGemstoneBonus(equipmentScreen.GauntletSlot.GauntletItemData.gemstoneAttrbID_Two, equipmentScreen.GauntletSlot.GauntletItemData.gemstoneAttrbStat_Two);
                gameStatsInfo.AddGemstoneBonus(equipmentScreen.GauntletSlot.GauntletItemData.gemstoneAttrbID_Three, equipmentScreen.GauntletSlot.GauntletItemData.gemstoneAttrbStat_Three);
                gameStatsInfo.AddGemstoneBonus(equipmentScreen.GauntletSlot.GauntletItemData.gemstoneAttrbID_Four, equipmentScreen.GauntletSlot.GauntletItemData.gemstoneAttrbStat_Four);
                gameStatsInfo.AddGemstoneBonus(equipmentScreen.GauntletSlot.GauntletItemData.gemstoneAttrbID_Five, equipmentScreen.GauntletSlot.GauntletItemData.gemstoneAttrbStat_Five);
                gameStatsInfo.AddGemstoneBonus(equipmentScreen.GauntletSlot.GauntletItemData.gemstoneAttrbID_Six, equipmentScreen.GauntletSlot.GauntletItemData.gemstoneAttrbStat_Six);

                gameStatsInfo.UpdateStatsInfo(false);
                if (gauntlet_Status == 1)
                {
                    gauntlet_Status = 0;
                }
                SoundManager.Instance.PlaySFX("SkillEquip", false, 0f, 1f, -1f);

            }

            //									FOR SHOES

            else if (inventorySystemScreen.CurrentSlot.ArmorItemData.itemType == ArmorItem.ItemType.SHOES)
            {
                // Shoes follow the same replace sequence as the other armor types.
                if (equipmentScreen.ShoesSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED)
                {
                    shoes_Status = 1;
                    gameStatsInfo.SubtractGemstoneBonus(equipmentScreen.ShoesSlot.ShoesItemData.gemstoneAttrbID_One, equipmentScreen.ShoesSlot.ShoesItemData.gemstoneAttrbStat_One);
                    gameStatsInfo.SubtractGemstoneBonus(equipmentScreen.ShoesSlot.ShoesItemData.gemstoneAttrbID_Two, equipmentScreen.ShoesSlot.ShoesItemData.gemstoneAttrbStat_Two);
                    gameStatsInfo.SubtractGemstoneBonus(equipmentScreen.ShoesSlot.ShoesItemData.gemstoneAttrbID_Three, equipmentScreen.ShoesSlot.ShoesItemData.gemstoneAttrbStat_Three);
                    gameStatsInfo.SubtractGemstoneBonus(equipmentScreen.ShoesSlot.ShoesItemData.gemstoneAttrbID_Four, equipmentScreen.ShoesSlot.ShoesItemData.gemstoneAttrbStat_Four);
                    gameStatsInfo.SubtractGemstoneBonus(equipmentScreen.ShoesSlot.ShoesItemData.gemstoneAttrbID_Five, equipmentScreen.ShoesSlot.ShoesItemData.gemstoneAttrbStat_Five);
                    gameStatsInfo.SubtractGemstoneBonus(equipmentScreen.ShoesSlot.ShoesItemData.gemstoneAttrbID_Six, equipmentScreen.ShoesSlot.ShoesItemData.gemstoneAttrbStat_Six);
                }

                inventorySystemScreen.CurrentSlot.ArmorItemData.itemStatus = ArmorItem.ItemStatus.EQUIPPED;

                // The outgoing shoes' itemID is read before the slot changes and is saved together
                // with the new shoes in one call.
                yield return StartCoroutine(InventoryDataSave.InventorySave(this, 2, equipmentScreen.ShoesSlot.ShoesItemData.itemID, InventoryDataSave.Status.UNEQUIPPED, InventoryDataSave.ItemType.Armor, inventorySystemScreen.CurrentSlot.ArmorItemData.itemID, InventoryDataSave.Status.EQUIPPED, InventoryDataSave.ItemType.Armor));

                // The handler's shoes slot and the screen's shoes slot receive the same data and
                // inventory index.
                EquipmentDataHandlerVer2.Instance.ShoesSlot.EquipSlotStatus = EquipmentSlot.SlotStatus.EQUIPPED;
                EquipmentDataHandlerVer2.Instance.ShoesSlot.EquipTypeGetSet = EquipmentSlot.EquipType.SHOES;
                EquipmentDataHandlerVer2.Instance.ShoesSlot.ShoesItemData = inventorySystemScreen.CurrentSlot.ArmorItemData;
                EquipmentDataHandlerVer2.Instance.ShoesSlot.SlotIndex = inventorySystemScreen.CurrentSlot.SlotIndex;
                equipmentScreen.ShoesSlot.ShoesItemData = inventorySystemScreen.CurrentSlot.ArmorItemData;
                equipmentScreen.ShoesSlot.EquipSlotStatus = EquipmentSlot.SlotStatus.EQUIPPED;
                equipmentScreen.ShoesSlot.SlotIndex = inventorySystemScreen.CurrentSlot.SlotIndex;
                equipmentScreen.ShoesSlot.ItemCategorySprite.sprite = inventorySystemScreen.CurrentSlot.ItemCategorySprite.sprite;
                equipmentScreen.ShoesSlot.ItemIconSprite.sprite = inventorySystemScreen.CurrentSlot.ItemSprite.sprite;

                // These calls read the new shoes' gems, which are now in ShoesItemData.
                gameStatsInfo.AddGemstoneBonus(equipmentScreen.ShoesSlot.ShoesItemData.gemstoneAttrbID_One, equipmentScreen.ShoesSlot.ShoesItemData.gemstoneAttrbStat_One);
                gameStatsInfo.AddGemstoneBonus(equipmentScreen.ShoesSlot.ShoesItemData.gemstoneAttrbID_Two, equipmentScreen.ShoesSlot.ShoesItemData.gemstoneAttrbStat_Two);
                gameStatsInfo.AddGemstoneBonus(equipmentScreen.ShoesSlot.ShoesItemData.gemstoneAttrbID_Three, equipmentScreen.ShoesSlot.ShoesItemData.gemstoneAttrbStat_Three);
                gameStatsInfo.AddGemstoneBonus(equipmentScreen.ShoesSlot.ShoesItemData.gemstoneAttrbID_Four, equipmentScreen.ShoesSlot.ShoesItemData.gemstoneAttrbStat_Four);
                gameStatsInfo.AddGemstoneBonus(equipmentScreen.ShoesSlot.ShoesItemData.gemstoneAttrbID_Five, equipmentScreen.ShoesSlot.ShoesItemData.gemstoneAttrbStat_Five);
                gameStatsInfo.AddGemstoneBonus(equipmentScreen.ShoesSlot.ShoesItemData.gemstoneAttrbID_Six, equipmentScreen.ShoesSlot.ShoesItemData.gemstoneAttrbStat_Six);

                gameStatsInfo.UpdateStatsInfo(false);
                if (shoes_Status == 1)
                {
                    shoes_Status = 0;
                }
                SoundManager.Instance.PlaySFX("SkillEquip", false, 0f, 1f, -1f);
            }

            // This runs for any armor that passed the level check. That includes a type none of
            // the four branches match, in which case nothing is saved or changed and only the tab
            // reloads. InitializeArmorTab gets true as its first argument, where the weapon tab
            // gets false.
            InventoryDataHandler.Instance.FirstLoadArmor = false;
            yield return StartCoroutine(inventorySystemScreen.InitializeArmorTab(true, false));

        }
        else if (inventorySystemScreen.CurrentSlot.ItemData != null && inventorySystemScreen.CurrentSlot.ItemData.itemStatus == Item.ItemStatus.UNEQUIPPED)
        {

            // Potions have no level check. An HP potion can only go into PotionSlotOne and an MP
            // potion only into PotionSlotTwo, so an occupied target slot rejects it. On this path
            // the window is closed before the error panel is shown, the reverse of the order used
            // for weapons and armor.
            if (EquipmentDataHandlerVer2.Instance.PotionSlotOne.PotionSlotStatus == PotionSlot.SlotStatus.EQUIPPED && inventorySystemScreen.CurrentSlot.ItemData.effectType == Item.EffectType.HPREGEN)
            {
                LoadingWindowScreen loadingWindow = UIScreenManager.Instance.GetActiveScreen(AssetBundlesEnum.LobbyScene.LoadingWindowPanel2.ToString()) as LoadingWindowScreen;
                if (loadingWindow != null)
                {
                    loadingWindow.OnBack();
                }

                SoundManager.Instance.PlaySFX("Restrict", false, 0f, 1f, -1f);
                OnBack();
                UIScreenManager.Instance.Show(AssetBundlesEnum.LobbyScene.DynamicErrorPanel.ToString(), string.Empty, -1);
                DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen(AssetBundlesEnum.LobbyScene.DynamicErrorPanel.ToString()) as DynamicErrorScreen;
                dynamicErrorScreen.InitializeMessage("Potion slots are full.");
                yield break;

            }

            if (EquipmentDataHandlerVer2.Instance.PotionSlotOne.PotionSlotStatus == PotionSlot.SlotStatus.EQUIPPED && inventorySystemScreen.CurrentSlot.ItemData.effectType == Item.EffectType.HPREGEN)
            {
                LoadingWindowScreen loadingWindow = UIScreenManager.Instance.GetActiveScreen(AssetBundlesEnum.LobbyScene.LoadingWindowPanel2.ToString()) as LoadingWindowScreen;
                if (loadingWindow != null)
                {
                    loadingWindow.OnBack();
                }

                SoundManager.Instance.PlaySFX("Restrict", false, 0f, 1f, -1f);
                OnBack();
                UIScreenManager.Instance.Show(AssetBundlesEnum.LobbyScene.DynamicErrorPanel.ToString(), string.Empty, -1);
                DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen(AssetBundlesEnum.LobbyScene.DynamicErrorPanel.ToString()) as DynamicErrorScreen;
                dynamicErrorScreen.InitializeMessage("There is already HP Potion equipped");
                yield break;
            }
            // An MP potion is rejected while PotionSlotTwo is occupied, whatever PotionSlotOne
            // holds.
            if (EquipmentDataHandlerVer2.Instance.PotionSlotTwo.PotionSlotStatus == PotionSlot.SlotStatus.EQUIPPED && inventorySystemScreen.CurrentSlot.ItemData.effectType == Item.EffectType.MPREGEN)
            {
                LoadingWindowScreen loadingWindow = UIScreenManager.Instance.GetActiveScreen(AssetBundlesEnum.LobbyScene.LoadingWindowPanel2.ToString()) as LoadingWindowScreen;
                if (loadingWindow != null)
                {
                    loadingWindow.OnBack();
                }

                SoundManager.Instance.PlaySFX("Restrict", false, 0f, 1f, -1f);
                OnBack();
                UIScreenManager.Instance.Show(AssetBundlesEnum.LobbyScene.DynamicErrorPanel.ToString(), string.Empty, -1);
                DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen(AssetBundlesEnum.LobbyScene.DynamicErrorPanel.ToString()) as DynamicErrorScreen;
                dynamicErrorScreen.InitializeMessage("There is already MP Potion equipped");
                yield break;
            }



            // Equipping a potion makes no save call and changes no stats. It is recorded only in
            // the handler's potion slot and in the item's own itemStatus. Any effect type other
            // than HPREGEN or MPREGEN matches neither branch and stays UNEQUIPPED.
            if (inventorySystemScreen.CurrentSlot.ItemData.effectType == Item.EffectType.HPREGEN)
            {
                // The slot index ties the potion slot back to the inventory slot the potion was
                // picked from.
                EquipmentDataHandlerVer2.Instance.PotionSlotOne.SlotIndex = inventorySystemScreen.CurrentSlot.SlotIndex;
                EquipmentDataHandlerVer2.Instance.PotionSlotOne.PotionSlotStatus = PotionSlot.SlotStatus.EQUIPPED;
                inventorySystemScreen.CurrentSlot.ItemData.itemStatus = Item.ItemStatus.EQUIPPED;
                EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData = inventorySystemScreen.CurrentSlot.ItemData;
                SoundManager.Instance.PlaySFX("EquipPotion", false, 0f, 1f, -1f);
            }
            else if (inventorySystemScreen.CurrentSlot.ItemData.effectType == Item.EffectType.MPREGEN)
            {
                // The MP potion fills PotionSlotTwo the same way the HP potion fills slot one.
                EquipmentDataHandlerVer2.Instance.PotionSlotTwo.SlotIndex = inventorySystemScreen.CurrentSlot.SlotIndex;
                EquipmentDataHandlerVer2.Instance.PotionSlotTwo.PotionSlotStatus = PotionSlot.SlotStatus.EQUIPPED;
                inventorySystemScreen.CurrentSlot.ItemData.itemStatus = Item.ItemStatus.EQUIPPED;
                EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData = inventorySystemScreen.CurrentSlot.ItemData;
                SoundManager.Instance.PlaySFX("EquipPotion", false, 0f, 1f, -1f);
            }
            // This is started without yield, so the refreshes below and OnBack run without waiting
            // for the item tab to finish reloading.
            StartCoroutine(inventorySystemScreen.InitializeItemTab());
        }

        else if (inventorySystemScreen.CurrentSlot.AccessoryItemData != null && inventorySystemScreen.CurrentSlot.AccessoryItemData.Status == AccessoryItem.ItemStatus.UNEQUIPPED)
        {
        }
        // The refresh runs after every branch, including when nothing was equipped. isCostume
        // picks which of the two equipment views is redrawn.
        if (!equipmentScreen.isCostume)
        {
            equipmentScreen.SetEquipmentScreen(false);

        }
        else
        {
            equipmentScreen.SetEquipmentCostumeScreen();
        }

        // The player details panel is optional and is refreshed only when it is open.
        if (playerDetailScreen != null)
        {
            playerDetailScreen.InitializeValues();
        }

        // During the inventory tutorial, the hand pointer is closed, shown again and moved on.
        // After an equip on the weapon tab it goes to the third lobby position and allows pressing
        // the armor tab. After one on the armor tab it goes to the fifth position and allows going
        // back.
        if (!GameInformation.IsInventoryTutorialDone)
        {
            if (inventorySystemScreen.IsWeaponTabOpen)
            {
                // The open HandTutorialScreen is used without a null check, so the tutorial panel
                // must already be showing while the tutorial is unfinished.
                HandTutorialScreen HandTutorial = UIScreenManager.Instance.GetActiveScreen(AssetBundlesEnum.LobbyScene.HandTutorialPanel.ToString()) as HandTutorialScreen;
                HandTutorial.OnBack();
                // Showing the panel again and fetching it anew gives the instance that is moved
                // and unlocked below.
                UIScreenManager.Instance.Show(AssetBundlesEnum.LobbyScene.HandTutorialPanel.ToString(), string.Empty, -1);
                HandTutorialScreen equipmentTutorial = UIScreenManager.Instance.GetActiveScreen(AssetBundlesEnum.LobbyScene.HandTutorialPanel.ToString()) as HandTutorialScreen;
                equipmentTutorial.LobbyThirdPosition();
                equipmentTutorial.canPressArmor = true;

            }
            else if (inventorySystemScreen.IsArmorTabOpen)
            {
                HandTutorialScreen HandTutorial = UIScreenManager.Instance.GetActiveScreen(AssetBundlesEnum.LobbyScene.HandTutorialPanel.ToString()) as HandTutorialScreen;
                HandTutorial.OnBack();
                UIScreenManager.Instance.Show(AssetBundlesEnum.LobbyScene.HandTutorialPanel.ToString(), string.Empty, -1);
                HandTutorialScreen equipmentTutorial = UIScreenManager.Instance.GetActiveScreen(AssetBundlesEnum.LobbyScene.HandTutorialPanel.ToString()) as HandTutorialScreen;
                equipmentTutorial.LobbyFifthPosition();
                equipmentTutorial.canBack = true;
            }
        }

        //		FOR PHOTON
        if (PhotonNetwork.connected)
        {
            // These calls run only while connected to Photon. Offline, the player name and the
            // properties are left unchanged.
            PhotonNetwork.playerName = GameInformation.FinalUsername;
            GameInfoProperties.SetProperties(null);
        }

        //									FOR MINE REFRESHING
        if (GameInformation.SceneName == "Mine")
        {
            // In the Mine scene this runs after every equip, not only after potions.
            ProductionManager.Get.PotionUpdate();
        }

        // This closes the detail window after every refresh has been started. The early exits
        // above close it themselves, except when the equipment screen is missing.
        OnBack();
    }

    /// <summary>
    /// Takes off the item in the inventory screen's current slot, the reverse of SetUpEquipment.
    /// A weapon or armour piece gives back its gem bonuses and a character accessory its option
    /// bonuses; both are saved UNEQUIPPED first, and nothing changes when the save reports a full
    /// inventory. A potion only leaves its potion slot, as equipping it saves nothing either. The
    /// equipment data slot is emptied (an emptied weapon slot's data is blank, as the stats read
    /// it whatever the slot's status), the screens are refreshed and the window closes.
    /// </summary>
    private IEnumerator UnequipItem()
    {
        // These are the same panels as in SetUpEquipment, named by plain strings. Here a missing
        // equipment screen does not stop the run; it only skips that screen's refresh below.
        EquipmentScreen equipmentScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
        InventorySystemScreen inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
        PlayerDetailsScreen playerDetailScreen = UIScreenManager.Instance.GetActiveScreen("PlayerDetailsPanel") as PlayerDetailsScreen;
        // Only the shared handler's slots are changed in this method. The equipment screen's slots
        // are not written directly; the screen is only redrawn with SetEquipmentScreen(false) near
        // the end.
        InventorySlot slot = inventorySystemScreen.CurrentSlot;
        GameStatsInfo gameStatsInfo = new GameStatsInfo();
        EquipmentDataHandlerVer2 equipment = EquipmentDataHandlerVer2.Instance;

        // The flag is cleared before any save, so a value left over from an earlier run cannot
        // block this one. Each branch reads it right after its own save returns.
        g_bInventoryFull = false;
        if (slot.WeaponItemData != null && slot.WeaponItemData.itemStatus == WeaponItem.ItemStatus.EQUIPPED)
        {
            WeaponItem weapon = slot.WeaponItemData;
            // The weapon is saved UNEQUIPPED on its own, with no item going on in its place. The
            // save is awaited, so g_bInventoryFull is read only after it has finished.
            yield return StartCoroutine(InventoryDataSave.InventorySave(this, 1, weapon.itemID, InventoryDataSave.Status.UNEQUIPPED, InventoryDataSave.ItemType.Weapon));
            if (!g_bInventoryFull)
            {
                // The six ids and six stats are packed into arrays in the same order, so the
                // helper pairs them by index.
                SubtractGemstoneBonuses(gameStatsInfo,
                    new int[] { weapon.gemstoneAttrbID_One, weapon.gemstoneAttrbID_Two, weapon.gemstoneAttrbID_Three, weapon.gemstoneAttrbID_Four, weapon.gemstoneAttrbID_Five, weapon.gemstoneAttrbID_Six },
                    new float[] { weapon.gemstoneAttrbStat_One, weapon.gemstoneAttrbStat_Two, weapon.gemstoneAttrbStat_Three, weapon.gemstoneAttrbStat_Four, weapon.gemstoneAttrbStat_Five, weapon.gemstoneAttrbStat_Six });
                // The status flips only after a save that did not report a full inventory. On a
                // full inventory the weapon stays equipped and its gems stay counted.
                weapon.itemStatus = WeaponItem.ItemStatus.UNEQUIPPED;
                equipment.WeaponSlot.EquipSlotStatus = EquipmentSlot.SlotStatus.EMPTY;
                // Every slot emptied in this method gets SlotIndex -1, whereas SetUpEquipment
                // stores the inventory slot's index there.
                equipment.WeaponSlot.SlotIndex = -1;
                equipment.WeaponSlot.WeaponItemData = new WeaponItem();
                InventoryDataHandler.Instance.FirstLoadWeapon = false;
                yield return StartCoroutine(inventorySystemScreen.InitializeWeaponTab(false, false));
            }
        }
        else if (slot.ArmorItemData != null && slot.ArmorItemData.itemStatus == ArmorItem.ItemStatus.EQUIPPED)
        {
            ArmorItem armor = slot.ArmorItemData;
            // The armor is saved UNEQUIPPED by itemID with the armor save values, and the save is
            // awaited before the flag is checked.
            yield return StartCoroutine(InventoryDataSave.InventorySave(this, 2, armor.itemID, InventoryDataSave.Status.UNEQUIPPED, InventoryDataSave.ItemType.Armor));
            if (!g_bInventoryFull)
            {
                SubtractGemstoneBonuses(gameStatsInfo,
                    new int[] { armor.gemstoneAttrbID_One, armor.gemstoneAttrbID_Two, armor.gemstoneAttrbID_Three, armor.gemstoneAttrbID_Four, armor.gemstoneAttrbID_Five, armor.gemstoneAttrbID_Six },
                    new float[] { armor.gemstoneAttrbStat_One, armor.gemstoneAttrbStat_Two, armor.gemstoneAttrbStat_Three, armor.gemstoneAttrbStat_Four, armor.gemstoneAttrbStat_Five, armor.gemstoneAttrbStat_Six });
                armor.itemStatus = ArmorItem.ItemStatus.UNEQUIPPED;
                // The armor's type picks its handler slot, and a type outside the four gives null.
                // In that case the armor is still marked UNEQUIPPED and its gems are subtracted,
                // but no slot is emptied.
                EquipmentSlot armorSlot = (armor.itemType == ArmorItem.ItemType.SHIRT) ? equipment.ShirtSlot
                    : (armor.itemType == ArmorItem.ItemType.PANTS) ? equipment.PantsSlot
                    : (armor.itemType == ArmorItem.ItemType.GAUNTLET) ? equipment.GauntletSlot
                    : (armor.itemType == ArmorItem.ItemType.SHOES) ? equipment.ShoesSlot : null;
                if (armorSlot != null)
                {
                    // Only status and index are reset here; the armor slot's item data is left in
                    // place.
                    armorSlot.EquipSlotStatus = EquipmentSlot.SlotStatus.EMPTY;
                    armorSlot.SlotIndex = -1;
                }
                // FirstLoadArmor is cleared and the armor tab reload is awaited, with the same
                // arguments SetUpEquipment uses.
                InventoryDataHandler.Instance.FirstLoadArmor = false;
                yield return StartCoroutine(inventorySystemScreen.InitializeArmorTab(true, false));
            }
        }
        else if (slot.ItemData != null && slot.ItemData.itemStatus == Item.ItemStatus.EQUIPPED)
        {
            // The potion leaves whichever potion slot holds it, as WorldMapInventorySlot does.
            PotionSlot potionSlot = (equipment.PotionSlotOne.PotionSlotStatus == PotionSlot.SlotStatus.EQUIPPED && equipment.PotionSlotOne.ItemData.itemID == slot.ItemData.itemID) ? equipment.PotionSlotOne
                : (equipment.PotionSlotTwo.PotionSlotStatus == PotionSlot.SlotStatus.EQUIPPED && equipment.PotionSlotTwo.ItemData.itemID == slot.ItemData.itemID) ? equipment.PotionSlotTwo : null;
            // The potion is marked UNEQUIPPED even when no potion slot matched its itemID. Slot
            // one is tested first, so if both slots held the same id only slot one would be
            // emptied.
            slot.ItemData.itemStatus = Item.ItemStatus.UNEQUIPPED;
            if (potionSlot != null)
            {
                potionSlot.PotionSlotStatus = PotionSlot.SlotStatus.EMPTY;
                // The emptied slot gets a placeholder Item built with EMPTY status, type, grade
                // and effect type.
                potionSlot.ItemData = new Item(Item.ItemStatus.EMPTY, Item.ItemType.EMPTY, Item.ItemGrade.EMPTY, string.Empty, string.Empty, 0, 9999, 0, Item.EffectType.EMPTY, 0f, 0, 0f, 0, 0);
                potionSlot.SlotIndex = -1;
            }
            // Potions make no save call, so g_bInventoryFull stays false. The stats update below
            // therefore still runs, with no bonuses changed.
            SoundManager.Instance.PlaySFX("EquipPotion", false, 0f, 1f, -1f);
            // This is started without yield, so the refreshes below and OnBack do not wait for the
            // item tab.
            StartCoroutine(inventorySystemScreen.InitializeItemTab());
        }
        else if (slot.AccessoryItemData != null && slot.AccessoryItemData.Status == AccessoryItem.ItemStatus.EQUIPPED)
        {
            AccessoryItem accessory = slot.AccessoryItemData;
            // AccessoryType 2 is the necklace; a ring sits in whichever ring slot holds its
            // inventory id.
            EquipmentSlot accessorySlot;
            InventoryDataSave.ItemType saveType;
            if (accessory.AccessoryType == 2)
            {
                accessorySlot = equipment.NecklaceSlot;
                saveType = InventoryDataSave.ItemType.Amulet;
            }
            else if (equipment.Ring2Slot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED && equipment.Ring2Slot.Ring2Data.InventoryID == accessory.InventoryID)
            {
                // Ring2 is chosen only when it is equipped and holds this accessory's InventoryID.
                accessorySlot = equipment.Ring2Slot;
                saveType = InventoryDataSave.ItemType.Ring2;
            }
            else
            {
                // Any accessory that is not a necklace and was not found in Ring2 is treated as
                // the Ring1 piece, without checking what Ring1 holds.
                accessorySlot = equipment.Ring1Slot;
                saveType = InventoryDataSave.ItemType.Ring1;
            }
            // Accessories are saved by InventoryID rather than itemID, passing 5 and the save type
            // chosen above.
            yield return StartCoroutine(InventoryDataSave.InventorySave(this, 5, accessory.InventoryID, InventoryDataSave.Status.UNEQUIPPED, saveType));
            if (!g_bInventoryFull)
            {
                // The main option and every sub option are passed to AccessoryBonuses with false.
                // An empty SubOptions array leaves only the main option's call; for example, one
                // main and two sub options give three calls.
                gameStatsInfo.AccessoryBonuses(accessory.MainOption.OptionKinds, accessory.MainOption.Value, false);
                for (int i = 0; i < accessory.SubOptions.Length; i++)
                {
                    gameStatsInfo.AccessoryBonuses(accessory.SubOptions[i].OptionKinds, accessory.SubOptions[i].Value, false);
                }
                accessory.Status = AccessoryItem.ItemStatus.UNEQUIPPED;
                // Only the slot's status and index are reset; its accessory data stays as it was.
                accessorySlot.EquipSlotStatus = EquipmentSlot.SlotStatus.EMPTY;
                accessorySlot.SlotIndex = -1;
                // FirstLoadAccessory is cleared before the awaited accessory tab reload.
                InventoryDataHandler.Instance.FirstLoadAccessory = false;
                yield return StartCoroutine(inventorySystemScreen.InitializeAccessoryTab());
            }
        }

        // At most one branch ran, so the flag reflects that branch's save only. When the inventory
        // is full no bonuses were subtracted and UpdateStatsInfo is skipped. Otherwise it runs
        // once, even when the branch subtracted nothing, as with a potion or when no branch
        // matched.
        if (g_bInventoryFull)
        {
            UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
            DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            dynamicErrorScreen.InitializeMessage("Inventory slots are full!");
        }
        else
        {
            gameStatsInfo.UpdateStatsInfo(false);
        }

        // The refreshes and OnBack below run on both outcomes, so the window closes even after the
        // full-inventory error.
        if (equipmentScreen != null)
        {
            equipmentScreen.SetEquipmentScreen(false);
        }
        if (playerDetailScreen != null)
        {
            playerDetailScreen.InitializeValues();
        }
        // Photon properties are refreshed only while connected, as after equipping.
        if (PhotonNetwork.connected)
        {
            PhotonNetwork.playerName = GameInformation.FinalUsername;
            GameInfoProperties.SetProperties(null);
        }
        // The Mine scene refreshes its potions after every unequip, whatever the item type.
        if (GameInformation.SceneName == "Mine")
        {
            ProductionManager.Get.PotionUpdate();
        }

        // Frees the double-tap guard that OnUnequipButtonClick set.
        g_bButtonClick = false;
        OnBack();
    }

    /// <summary>
    /// Takes the six gem bonuses of an item off the stats, as SetUpEquipment does for the item it
    /// replaces.
    /// </summary>
    private void SubtractGemstoneBonuses(GameStatsInfo gameStatsInfo, int[] attributeIDs, float[] attributeStats)
    {
        // attributeStats is indexed with the same i, so it must be at least as long as
        // attributeIDs. Both callers pass six of each, giving six calls that run from (IDs[0],
        // Stats[0]) to (IDs[5], Stats[5]).
        for (int i = 0; i < attributeIDs.Length; i++)
        {
            // Each pair is passed in the same id-then-stat order that SetUpEquipment uses in its
            // inline calls.
            gameStatsInfo.SubtractGemstoneBonus(attributeIDs[i], attributeStats[i]);
        }
    }

}
