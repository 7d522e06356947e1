/*
 * Equips or unequips the costume armour piece (shirt, pants, gauntlet or shoes) selected in the
 * inventory panel, and maps stat indexes to localized labels. Both coroutines look up the active
 * Equipment, Inventory and Player Details panels through UIScreenManager. They change item status
 * on the selected slot, in the InventoryDataHandler costume list and in the
 * EquipmentDataHandlerVer2 costume slots, and apply stat bonuses through a new GameStatsInfo using
 * the indexes that GetStatAttribute labels. They wait on InventoryCostumSave and then refresh the
 * screens, set the Photon player name when connected, and call OnBack. GetLobbySkeletonAnimation
 * finds the local player's Spine skeleton among Player-tagged objects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

using Spine.Unity;
using Spine;

public partial class ItemDetailWindowScreen : ActiveScreen
{

    /// <summary>
    /// Equips the armour costume in the inventory panel's current slot when it is UNEQUIPPED,
    /// replacing whatever is in the matching equipment slot. Each item type follows the same order:
    /// free the old slot, mark the new item EQUIPPED in both the slot data and the
    /// InventoryDataHandler list, fill the EquipmentDataHandlerVer2 costume slot and the on-screen
    /// slot, add bonuses, update stats and the lobby HUD, then play the equip sound. The save for
    /// the new item and the inventory refresh come after the type branches.
    /// </summary>
    private IEnumerator SetUpEquipmentCostume()
    {
        // Each panel is looked up by name; GetActiveScreen with "as" gives null when that panel is
        // not active or is of another type.
        EquipmentScreen equipmentScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
        InventorySystemScreen inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
        PlayerDetailsScreen playerDetailScreen = UIScreenManager.Instance.GetActiveScreen("PlayerDetailsPanel") as PlayerDetailsScreen;

        // Without an active equipment panel nothing runs, not even OnBack.
        if (equipmentScreen != null)
        {
            // Every bonus change in this call goes through this one new instance, and
            // UpdateStatsInfo(false) is called after each type's additions.
            GameStatsInfo gameStatsInfo = new GameStatsInfo();

            // A slot holding an unequipped weapon takes this branch, which changes nothing here,
            // so only the screen refresh below runs.
            if (inventorySystemScreen.CurrentSlot.WeaponItemData != null && inventorySystemScreen.CurrentSlot.WeaponItemData.itemStatus == WeaponItem.ItemStatus.UNEQUIPPED)
            {
            }
            else if (inventorySystemScreen.CurrentSlot.ArmorItemData != null && inventorySystemScreen.CurrentSlot.ArmorItemData.itemStatus == ArmorItem.ItemStatus.UNEQUIPPED)
            {
                if (inventorySystemScreen.CurrentSlot.ArmorItemData.itemType == ArmorItem.ItemType.SHIRT)
                {
                    // At this point ShirtSlot.ShirtItemData still holds the old shirt, so its save
                    // must happen before that field is overwritten with the new shirt further
                    // down.
                    if (equipmentScreen.ShirtSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED)
                    {
                        equipmentScreen.ShirtSlot.EquipSlotStatus = EquipmentSlot.SlotStatus.EMPTY;
                        EquipmentDataHandlerVer2.Instance.ShirtCostumeSlot.EquipSlotStatus = EquipmentSlot.SlotStatus.EMPTY;
                        InventoryDataHandler.Instance.FirstLoadArmorCostume = false;
                        // yield return on StartCoroutine waits until the save coroutine finishes
                        // before the new shirt is written into the slots.
                        yield return StartCoroutine(InventoryDataSave.InventoryCostumSave(this, equipmentScreen.ShirtSlot.ShirtItemData.itemID, InventoryDataSave.Status.UNEQUIPPED));
                        // shirt_Status is 1 only while a replaced shirt is being swapped out, and
                        // it goes back to 0 once this branch completes.
                        shirt_Status = 1;
                    }

                    int character_ID = GameInformation.CharacterPlayer;
                    // The linked-outfit rule below applies only when
                    // GameInformation.CharacterPlayer equals 1; for other characters, equipping a
                    // shirt does not affect the pants.
                    if (character_ID.Equals(1))
                    {
                        // For this character, equipping a shirt whose name contains "Party" or
                        // "Hanbok2" also takes off any worn pants.
                        if(inventorySystemScreen.CurrentSlot.ArmorItemData.itemName.Contains("Party") || inventorySystemScreen.CurrentSlot.ArmorItemData.itemName.Contains("Hanbok2"))
                        {
                            // Stat indexes follow GetStatAttribute: 15 is HP and 11 is MP. The
                            // pants HP and MP bonuses are subtracted only when pants are worn.
                            if (equipmentScreen.PantsSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED)
                            {
                                gameStatsInfo.SubtractGemstoneBonus(15, equipmentScreen.PantsSlot.PantsItemData.hPBonus);
                                gameStatsInfo.SubtractGemstoneBonus(11, equipmentScreen.PantsSlot.PantsItemData.mPBonus);
                                equipmentScreen.PantsSlot.EquipSlotStatus = EquipmentSlot.SlotStatus.EMPTY;
                                EquipmentDataHandlerVer2.Instance.PantsCostumeSlot.EquipSlotStatus = EquipmentSlot.SlotStatus.EMPTY;
                                InventoryDataHandler.Instance.FirstLoadArmorCostume = false;
                                // PantsSlot.PantsItemData still holds the pants being removed, so
                                // their itemID is the one saved as UNEQUIPPED.
                                yield return StartCoroutine(InventoryDataSave.InventoryCostumSave(this, equipmentScreen.PantsSlot.PantsItemData.itemID, InventoryDataSave.Status.UNEQUIPPED));
                            }
                        }
                    }

                    // The status is written twice: once on the selected slot's item data and once
                    // on the InventoryDataHandler list entry at the same SlotIndex. SlotIndex must
                    // therefore be a valid position in that list, or the List indexer throws.
                    inventorySystemScreen.CurrentSlot.ArmorItemData.itemStatus = ArmorItem.ItemStatus.EQUIPPED;
                    InventoryDataHandler.Instance.ArmorCostumeInventorySlot[inventorySystemScreen.CurrentSlot.SlotIndex].ArmorItemData.itemStatus = ArmorItem.ItemStatus.EQUIPPED;

                    // The persistent costume slot and the on-screen slot receive the same item
                    // data and SlotIndex, so both views of the equipped shirt stay in step.
                    EquipmentDataHandlerVer2.Instance.ShirtCostumeSlot.EquipSlotStatus = EquipmentSlot.SlotStatus.EQUIPPED;
                    EquipmentDataHandlerVer2.Instance.ShirtCostumeSlot.EquipTypeGetSet = EquipmentSlot.EquipType.SHIRT;
                    EquipmentDataHandlerVer2.Instance.ShirtCostumeSlot.ShirtItemData = inventorySystemScreen.CurrentSlot.ArmorItemData;
                    EquipmentDataHandlerVer2.Instance.ShirtCostumeSlot.SlotIndex = inventorySystemScreen.CurrentSlot.SlotIndex;

                    equipmentScreen.ShirtSlot.ShirtItemData = inventorySystemScreen.CurrentSlot.ArmorItemData;
                    equipmentScreen.ShirtSlot.EquipSlotStatus = EquipmentSlot.SlotStatus.EQUIPPED;
                    equipmentScreen.ShirtSlot.SlotIndex = inventorySystemScreen.CurrentSlot.SlotIndex;
                    equipmentScreen.ShirtSlot.ItemCategorySprite.sprite = inventorySystemScreen.CurrentSlot.ItemCategorySprite.sprite;
                    equipmentScreen.ShirtSlot.ItemIconSprite.sprite = inventorySystemScreen.CurrentSlot.ItemSprite.sprite;

                    // Every shirt adds its DamageBonus at index 1 (ATK). HP and MP are added only
                    // for "Party" or "Hanbok2" shirts, whatever the character. Example: a "Party"
                    // shirt with DamageBonus 20, hPBonus 100 and mPBonus 30 adds 20 at index 1,
                    // 100 at 15 and 30 at 11.
                    gameStatsInfo.AddGemstoneBonus(1, equipmentScreen.ShirtSlot.ShirtItemData.DamageBonus);
                    if (inventorySystemScreen.CurrentSlot.ArmorItemData.itemName.Contains("Party") || inventorySystemScreen.CurrentSlot.ArmorItemData.itemName.Contains("Hanbok2"))
                    {
                        gameStatsInfo.AddGemstoneBonus(15, equipmentScreen.ShirtSlot.ShirtItemData.hPBonus);
                        gameStatsInfo.AddGemstoneBonus(11, equipmentScreen.ShirtSlot.ShirtItemData.mPBonus);
                    }
                    gameStatsInfo.UpdateStatsInfo(false);
                    // The lobby HUD is re-initialized after UpdateStatsInfo so its player info is
                    // built from the updated stats.
                    LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
                    lobbyHUDScreen.InitializePlayerInfoHUD();

                    if (shirt_Status == 1)
                    {
                        shirt_Status = 0;
                    }
                    SoundManager.Instance.PlaySFX("SkillEquip", false, 0.0f, 1.0f, -1);
                }
                else if (inventorySystemScreen.CurrentSlot.ArmorItemData.itemType == ArmorItem.ItemType.PANTS)
                {
                    // Same swap order as the shirt branch: the old pants are emptied and saved
                    // UNEQUIPPED before PantsItemData is replaced.
                    if (equipmentScreen.PantsSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED)
                    {
                        equipmentScreen.PantsSlot.EquipSlotStatus = EquipmentSlot.SlotStatus.EMPTY;
                        EquipmentDataHandlerVer2.Instance.PantsCostumeSlot.EquipSlotStatus = EquipmentSlot.SlotStatus.EMPTY;
                        InventoryDataHandler.Instance.FirstLoadArmorCostume = false;
                        yield return StartCoroutine(InventoryDataSave.InventoryCostumSave(this, equipmentScreen.PantsSlot.PantsItemData.itemID, InventoryDataSave.Status.UNEQUIPPED));
                        pants_Status = 1;
                    }

                    int character_ID = GameInformation.CharacterPlayer;
                    if (character_ID.Equals(1))
                    {
                        // For character 1, equipping pants takes off a worn "Party" or "Hanbok2"
                        // shirt and subtracts all three of its bonuses. Example: such a shirt with
                        // DamageBonus 20, hPBonus 100 and mPBonus 30 subtracts 20 at index 1, 100
                        // at 15 and 30 at 11 before the new pants' HP and MP are added.
                        if (equipmentScreen.ShirtSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED && (equipmentScreen.ShirtSlot.ShirtItemData.itemName.Contains("Party") || equipmentScreen.ShirtSlot.ShirtItemData.itemName.Contains("Hanbok2")))
                        {
                            gameStatsInfo.SubtractGemstoneBonus(1, equipmentScreen.ShirtSlot.ShirtItemData.DamageBonus);

                            if (equipmentScreen.ShirtSlot.ShirtItemData.itemName.Contains("Party") || equipmentScreen.ShirtSlot.ShirtItemData.itemName.Contains("Hanbok2"))
                            {
                                gameStatsInfo.SubtractGemstoneBonus(15, equipmentScreen.ShirtSlot.ShirtItemData.hPBonus);
                                gameStatsInfo.SubtractGemstoneBonus(11, equipmentScreen.ShirtSlot.ShirtItemData.mPBonus);
                            }
                            equipmentScreen.ShirtSlot.EquipSlotStatus = EquipmentSlot.SlotStatus.EMPTY;
                            EquipmentDataHandlerVer2.Instance.ShirtCostumeSlot.EquipSlotStatus = EquipmentSlot.SlotStatus.EMPTY;
                            InventoryDataHandler.Instance.FirstLoadArmorCostume = false;
                            // ShirtSlot.ShirtItemData is not cleared here, so it still names the
                            // removed shirt for this save.
                            yield return StartCoroutine(InventoryDataSave.InventoryCostumSave(this, equipmentScreen.ShirtSlot.ShirtItemData.itemID, InventoryDataSave.Status.UNEQUIPPED));
                        }
                    }

                    inventorySystemScreen.CurrentSlot.ArmorItemData.itemStatus = ArmorItem.ItemStatus.EQUIPPED;
                    InventoryDataHandler.Instance.ArmorCostumeInventorySlot[inventorySystemScreen.CurrentSlot.SlotIndex].ArmorItemData.itemStatus = ArmorItem.ItemStatus.EQUIPPED;

                    EquipmentDataHandlerVer2.Instance.PantsCostumeSlot.EquipSlotStatus = EquipmentSlot.SlotStatus.EQUIPPED;
                    EquipmentDataHandlerVer2.Instance.PantsCostumeSlot.EquipTypeGetSet = EquipmentSlot.EquipType.PANTS;
                    EquipmentDataHandlerVer2.Instance.PantsCostumeSlot.PantsItemData = inventorySystemScreen.CurrentSlot.ArmorItemData;
                    EquipmentDataHandlerVer2.Instance.PantsCostumeSlot.SlotIndex = inventorySystemScreen.CurrentSlot.SlotIndex;

                    equipmentScreen.PantsSlot.PantsItemData = inventorySystemScreen.CurrentSlot.ArmorItemData;
                    equipmentScreen.PantsSlot.EquipSlotStatus = EquipmentSlot.SlotStatus.EQUIPPED;
                    equipmentScreen.PantsSlot.SlotIndex = inventorySystemScreen.CurrentSlot.SlotIndex;
                    equipmentScreen.PantsSlot.ItemCategorySprite.sprite = inventorySystemScreen.CurrentSlot.ItemCategorySprite.sprite;
                    equipmentScreen.PantsSlot.ItemIconSprite.sprite = inventorySystemScreen.CurrentSlot.ItemSprite.sprite;

                    // Pants, gauntlets and shoes add only their HP (15) and MP (11) bonuses, never
                    // ATK.
                    gameStatsInfo.AddGemstoneBonus(15, equipmentScreen.PantsSlot.PantsItemData.hPBonus);
                    gameStatsInfo.AddGemstoneBonus(11, equipmentScreen.PantsSlot.PantsItemData.mPBonus);
                    gameStatsInfo.UpdateStatsInfo(false);
                    LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
                    lobbyHUDScreen.InitializePlayerInfoHUD();

                    if (pants_Status == 1)
                    {
                        pants_Status = 0;
                    }
                    SoundManager.Instance.PlaySFX("SkillEquip", false, 0.0f, 1.0f, -1);
                }
                else if(inventorySystemScreen.CurrentSlot.ArmorItemData.itemType == ArmorItem.ItemType.GAUNTLET)
                {
                    // The worn gauntlet's entry is found in the costume list by itemID and marked
                    // UNEQUIPPED there. List.Find returns null when nothing matches, and its
                    // result is used directly, so the worn gauntlet's itemID must be present in
                    // the list.
                    if (equipmentScreen.GauntletSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED)
                    {
                        InventoryDataHandler.Instance.ArmorCostumeInventorySlot.Find(x => x.ArmorItemData.itemID.Equals(equipmentScreen.GauntletSlot.GauntletItemData.itemID)).ArmorItemData.itemStatus = ArmorItem.ItemStatus.UNEQUIPPED;
                        gauntlet_Status = 1;
                    }

                    inventorySystemScreen.CurrentSlot.ArmorItemData.itemStatus = ArmorItem.ItemStatus.EQUIPPED;
                    InventoryDataHandler.Instance.ArmorCostumeInventorySlot[inventorySystemScreen.CurrentSlot.SlotIndex].ArmorItemData.itemStatus = ArmorItem.ItemStatus.EQUIPPED;

                    EquipmentDataHandlerVer2.Instance.GauntletCostumeSlot.EquipSlotStatus = EquipmentSlot.SlotStatus.EQUIPPED;
                    EquipmentDataHandlerVer2.Instance.GauntletCostumeSlot.EquipTypeGetSet = EquipmentSlot.EquipType.GAUNTLET;
                    EquipmentDataHandlerVer2.Instance.GauntletCostumeSlot.GauntletItemData = inventorySystemScreen.CurrentSlot.ArmorItemData;
                    EquipmentDataHandlerVer2.Instance.GauntletCostumeSlot.SlotIndex = inventorySystemScreen.CurrentSlot.SlotIndex;

                    equipmentScreen.GauntletSlot.GauntletItemData = inventorySystemScreen.CurrentSlot.ArmorItemData;
                    equipmentScreen.GauntletSlot.EquipSlotStatus = EquipmentSlot.SlotStatus.EQUIPPED;
                    equipmentScreen.GauntletSlot.SlotIndex = inventorySystemScreen.CurrentSlot.SlotIndex;
                    equipmentScreen.GauntletSlot.ItemCategorySprite.sprite = inventorySystemScreen.CurrentSlot.ItemCategorySprite.sprite;
                    equipmentScreen.GauntletSlot.ItemIconSprite.sprite = inventorySystemScreen.CurrentSlot.ItemSprite.sprite;

                    gameStatsInfo.AddGemstoneBonus(15, equipmentScreen.GauntletSlot.GauntletItemData.hPBonus);
                    gameStatsInfo.AddGemstoneBonus(11, equipmentScreen.GauntletSlot.GauntletItemData.mPBonus);
                    gameStatsInfo.UpdateStatsInfo(false);
                    LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
                    lobbyHUDScreen.InitializePlayerInfoHUD();

                    if (gauntlet_Status == 1)
                    {
                        gauntlet_Status = 0;
                    }
                    SoundManager.Instance.PlaySFX("SkillEquip", false, 0.0f, 1.0f, -1);
                }
                else if (inventorySystemScreen.CurrentSlot.ArmorItemData.itemType == ArmorItem.ItemType.SHOES)
                {
                    // Shoes follow the gauntlet pattern: the worn pair's list entry, located by
                    // itemID, is marked UNEQUIPPED. It must exist in the list, because Find's
                    // result is dereferenced directly.
                    if (equipmentScreen.ShoesSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED)
                    {
                        InventoryDataHandler.Instance.ArmorCostumeInventorySlot.Find(x => x.ArmorItemData.itemID.Equals(equipmentScreen.ShoesSlot.ShoesItemData.itemID)).ArmorItemData.itemStatus = ArmorItem.ItemStatus.UNEQUIPPED;
                        shoes_Status = 1;
                    }

                    inventorySystemScreen.CurrentSlot.ArmorItemData.itemStatus = ArmorItem.ItemStatus.EQUIPPED;
                    InventoryDataHandler.Instance.ArmorCostumeInventorySlot[inventorySystemScreen.CurrentSlot.SlotIndex].ArmorItemData.itemStatus = ArmorItem.ItemStatus.EQUIPPED;

                    EquipmentDataHandlerVer2.Instance.ShoesCostumeSlot.EquipSlotStatus = EquipmentSlot.SlotStatus.EQUIPPED;
                    EquipmentDataHandlerVer2.Instance.ShoesCostumeSlot.EquipTypeGetSet = EquipmentSlot.EquipType.SHOES;
                    EquipmentDataHandlerVer2.Instance.ShoesCostumeSlot.ShoesItemData = inventorySystemScreen.CurrentSlot.ArmorItemData;
                    EquipmentDataHandlerVer2.Instance.ShoesCostumeSlot.SlotIndex = inventorySystemScreen.CurrentSlot.SlotIndex;

                    equipmentScreen.ShoesSlot.ShoesItemData = inventorySystemScreen.CurrentSlot.ArmorItemData;
                    equipmentScreen.ShoesSlot.EquipSlotStatus = EquipmentSlot.SlotStatus.EQUIPPED;
                    equipmentScreen.ShoesSlot.SlotIndex = inventorySystemScreen.CurrentSlot.SlotIndex;
                    equipmentScreen.ShoesSlot.ItemCategorySprite.sprite = inventorySystemScreen.CurrentSlot.ItemCategorySprite.sprite;
                    equipmentScreen.ShoesSlot.ItemIconSprite.sprite = inventorySystemScreen.CurrentSlot.ItemSprite.sprite;

                    gameStatsInfo.AddGemstoneBonus(15, equipmentScreen.ShoesSlot.ShoesItemData.hPBonus);
                    gameStatsInfo.AddGemstoneBonus(11, equipmentScreen.ShoesSlot.ShoesItemData.mPBonus);
                    gameStatsInfo.UpdateStatsInfo(false);
                    LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
                    lobbyHUDScreen.InitializePlayerInfoHUD();

                    if (shoes_Status == 1)
                    {
                        shoes_Status = 0;
                    }
                    SoundManager.Instance.PlaySFX("SkillEquip", false, 0.0f, 1.0f, -1);
                }
                
                // This save sits outside the type branches, so it runs for any armour type and
                // after any unequip saves above; the new item's EQUIPPED state is stored last.
                // FirstLoadArmorCostume is cleared before every InventoryCostumSave call in this
                // file.
                InventoryDataHandler.Instance.FirstLoadArmorCostume = false;
                yield return StartCoroutine(InventoryDataSave.InventoryCostumSave(this, inventorySystemScreen.CurrentSlot.ArmorItemData.itemID, InventoryDataSave.Status.EQUIPPED));

                // The inventory screen's InitializeArmorCostume coroutine is awaited, so it
                // finishes before the equipment screen is refreshed.
                yield return StartCoroutine(inventorySystemScreen.InitializeArmorCostume(true, false));
            }

            // Runs after both the armour and the weapon branch; the player details panel is
            // refreshed only if it is active.
            equipmentScreen.SetEquipmentCostumeScreen();
            if (playerDetailScreen != null)
            {
                playerDetailScreen.InitializeValues();
            }

            // With a live Photon connection, the network player name is set from
            // GameInformation.FinalUsername and GameInfoProperties.SetProperties(null) is called;
            // offline, both steps are skipped.
            if (PhotonNetwork.connected)
            {
                PhotonNetwork.playerName = GameInformation.FinalUsername;
                GameInfoProperties.SetProperties(null);
            }

            // OnBack comes last, after every save and refresh coroutine has been awaited.
            OnBack();
        }
    }

    /// <summary>
    /// Takes off the selected costume armour piece, the reverse of SetUpEquipmentCostume: its
    /// bonuses come off the stats (ATK for a shirt, plus HP and MP for a linked "Party" or
    /// "Hanbok2" shirt; HP and MP for the other parts), it is saved UNEQUIPPED, its costume slot
    /// is emptied, and the costume tab and screens are refreshed before the window closes.
    /// </summary>
    private IEnumerator UnequipItemCostume()
    {
        EquipmentScreen equipmentScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
        InventorySystemScreen inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
        PlayerDetailsScreen playerDetailScreen = UIScreenManager.Instance.GetActiveScreen("PlayerDetailsPanel") as PlayerDetailsScreen;
        // The inventory panel and its current slot are dereferenced here, so both must exist; only
        // the armour data itself may be null.
        ArmorItem armor = inventorySystemScreen.CurrentSlot.ArmorItemData;

        // Null armour, or armour that is not EQUIPPED, skips the stat and save steps but still
        // refreshes the screens and calls OnBack.
        if (armor != null && armor.itemStatus == ArmorItem.ItemStatus.EQUIPPED)
        {
            GameStatsInfo gameStatsInfo = new GameStatsInfo();
            EquipmentSlot costumeSlot = null;
            // linkedOutfit decides whether a shirt also carries HP and MP bonuses, matching the
            // name test used when equipping.
            bool linkedOutfit = armor.itemName.Contains("Party") || armor.itemName.Contains("Hanbok2");

            // Only shirts subtract ATK. Each type picks its EquipmentDataHandlerVer2 costume slot,
            // and any other type leaves costumeSlot null.
            if (armor.itemType == ArmorItem.ItemType.SHIRT)
            {
                costumeSlot = EquipmentDataHandlerVer2.Instance.ShirtCostumeSlot;
                gameStatsInfo.SubtractGemstoneBonus(1, armor.DamageBonus);
            }
            else if (armor.itemType == ArmorItem.ItemType.PANTS)
            {
                costumeSlot = EquipmentDataHandlerVer2.Instance.PantsCostumeSlot;
            }
            else if (armor.itemType == ArmorItem.ItemType.GAUNTLET)
            {
                costumeSlot = EquipmentDataHandlerVer2.Instance.GauntletCostumeSlot;
            }
            else if (armor.itemType == ArmorItem.ItemType.SHOES)
            {
                costumeSlot = EquipmentDataHandlerVer2.Instance.ShoesCostumeSlot;
            }
            // Non-shirt pieces always lose their HP and MP bonuses; a shirt loses them only when
            // linked. Example: a plain shirt with DamageBonus 20 and hPBonus 100 subtracts only 20
            // at index 1, while a "Hanbok2" shirt with the same values also subtracts 100 at index
            // 15 and its mPBonus at 11.
            if (armor.itemType != ArmorItem.ItemType.SHIRT || linkedOutfit)
            {
                gameStatsInfo.SubtractGemstoneBonus(15, armor.hPBonus);
                gameStatsInfo.SubtractGemstoneBonus(11, armor.mPBonus);
            }

            InventoryDataHandler.Instance.FirstLoadArmorCostume = false;
            // The UNEQUIPPED save is awaited first, so the in-memory statuses and slots change
            // only after the save coroutine finishes.
            yield return StartCoroutine(InventoryDataSave.InventoryCostumSave(this, armor.itemID, InventoryDataSave.Status.UNEQUIPPED));

            armor.itemStatus = ArmorItem.ItemStatus.UNEQUIPPED;
            // The list entry is matched by itemID rather than by SlotIndex, and entries with null
            // item data are skipped. When no entry matches, only the selected slot's item data is
            // changed.
            InventorySlot inventoryCopy = InventoryDataHandler.Instance.ArmorCostumeInventorySlot.Find(x => x.ArmorItemData != null && x.ArmorItemData.itemID == armor.itemID);
            if (inventoryCopy != null)
            {
                inventoryCopy.ArmorItemData.itemStatus = ArmorItem.ItemStatus.UNEQUIPPED;
            }
            if (costumeSlot != null)
            {
                costumeSlot.EquipSlotStatus = EquipmentSlot.SlotStatus.EMPTY;
                // A SlotIndex of -1 marks the costume slot as pointing at no inventory position;
                // the slot's item data field is left unchanged.
                costumeSlot.SlotIndex = -1;
            }

            gameStatsInfo.UpdateStatsInfo(false);
            LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
            if (lobbyHUDScreen != null)
            {
                lobbyHUDScreen.InitializePlayerInfoHUD();
            }

            // Awaited so the costume list is rebuilt before the equipment and details screens
            // refresh.
            yield return StartCoroutine(inventorySystemScreen.InitializeArmorCostume(true, false));
        }

        // Unlike the equip path, these refreshes and OnBack also run when nothing was unequipped,
        // and each panel is null-checked first.
        if (equipmentScreen != null)
        {
            equipmentScreen.SetEquipmentCostumeScreen();
        }
        if (playerDetailScreen != null)
        {
            playerDetailScreen.InitializeValues();
        }
        if (PhotonNetwork.connected)
        {
            PhotonNetwork.playerName = GameInformation.FinalUsername;
            GameInfoProperties.SetProperties(null);
        }

        // Frees the double-tap guard that OnUnequipButtonClick set.
        g_bButtonClick = false;
        OnBack();
    }
    

    /// <summary>
    /// Maps a stat index from 1 to 17 to its localized label, and the bonus indexes used above
    /// follow this table, with index 1 as ATK. Any other value, including 0 or a negative number,
    /// returns string.Empty. Example: GetStatAttribute(12) returns Localize("MP REGEN").
    /// </summary>
    public string GetStatAttribute(int statNum)
    {
        if (statNum == 1)
        {
            return Localization.Localize("ATK");
        }
        else if (statNum == 2)
        {
            return Localization.Localize("HIT RATE");
        }
        else if (statNum == 3)
        {
            return Localization.Localize("CRIT RATE");
        }
        else if (statNum == 4)
        {
            return Localization.Localize("CRIT DMG");
        }
        else if (statNum == 5)
        {
            return Localization.Localize("SKILL BONUS DMG");
        }
        else if (statNum == 6)
        {
            return Localization.Localize("STUN CHANCE");
        }
        else if (statNum == 7)
        {
            return Localization.Localize("FREEZE CHANCE");
        }
        else if (statNum == 8)
        {
            return Localization.Localize("POISON CHANCE");
        }
        else if (statNum == 9)
        {
            return Localization.Localize("ARMOR POINTS");
        }
        else if (statNum == 10)
        {
            return Localization.Localize("DODGE RATE");
        }
        else if (statNum == 11)
        {
            return Localization.Localize("MP");
        }
        else if (statNum == 12)
        {
            return Localization.Localize("MP REGEN");
        }
        else if (statNum == 13)
        {
            return Localization.Localize("BONUS GOLD DROP");
        }
        else if (statNum == 14)
        {
            return Localization.Localize("BONUS EXP");
        }
        else if (statNum == 15)
        {
            return Localization.Localize("HP");
        }
        else if (statNum == 16)
        {
            return Localization.Localize("HP REGEN");
        }
        else if (statNum == 17)
        {
            return Localization.Localize("RETURN DMG");
        }
        
        return string.Empty;
    }

    public SkeletonAnimation GetLobbySkeletonAnimation()
    {
        // Scans every object tagged "Player" and returns the SkeletonAnimation of the first one
        // whose PhotonView belongs to the local client.
        GameObject[] playerObject = GameObject.FindGameObjectsWithTag("Player");
        foreach(GameObject player in playerObject)
        {
            // GetComponentInParent checks the object itself and then its ancestors. A
            // Player-tagged object with no PhotonView anywhere up its hierarchy gives null here,
            // and reading isMine then throws.
            if (player.GetComponentInParent<PhotonView>().isMine)
            {
                // GetComponent returns null if the local player object has no SkeletonAnimation.
                return player.GetComponent<SkeletonAnimation>();
            }
        }
        // Null is returned when no Player-tagged object belongs to the local client, including
        // when no object is tagged at all.
        return null;
    }
}
