/*
 * Sends gem operations for the item in the inventory screen's current slot to the game server and
 * updates the UI from the replies. Insert_Gemstone, Remove_Gemstone, Unlock_GemstoneSlot and
 * Upgrade_Gemstone are coroutines that follow the same path: show the loading panel, work out
 * whether CurrentSlot holds a weapon (type 1) or armor (type 2), build a form signed with an MD5
 * of the user number, character and timerLoadingScreen.key_val, post it with WWW and branch on the
 * reply text. Unlock and Upgrade also read the shared dynamicYesNo member for the chosen gem slot.
 * After a successful remove, unlock or upgrade, the code reloads material data, rebuilds the
 * weapon or armor tab, points CurrentSlot back at the refreshed item and rebuilds the item detail
 * window, in that order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class ServerFunction
{
    // =========== QUERIES ABOUT CURRENT GEMS EQUIPPED ON ITEM (WEAPONS OR ARMOR).
    // =========== INSERT / REMOVE AND UPGRADE A CERTAIN GEM SLOT.
    public partial class OLDGemston : GemStone_Instance
    {
        //Insert
        public override IEnumerator Insert_Gemstone(AddGemStoneSlot addGemStoneSlot, Action<int> action)
        {
            // The loading panel is shown before any other work so it covers the whole server round
            // trip; in this method only the transport-error branch closes it.
            UIScreenManager.Instance.Show("LoadingWindowPanel2");

            // CurrentSlot is read from this screen without a null check, so the inventory panel
            // must be the active screen when the coroutine starts.
            InventorySystemScreen inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;

            //TYPE of INVENTORY ITEM: item_status = -1 if destroyed -///- type 1 = weapon -///- type 2 = armor -///- type 3 = Material -///
            int inventoryType = 0;

            // Stays 0, like inventoryType, when the current slot holds neither a weapon nor an
            // armor item; both zeros are still posted.
            int inventoryItemID = 0;

            //gemslot
            int Gemslot = 0;

            //gem_inventoryID Gemstone I want to select             
            int gem_inventoryID = 0;

            // The fragment ID comes straight from the add-slot request and is posted as frageqid.
            int material_EquipmentID = 0;

            // The weapon is checked before the armor, so a slot holding both is sent as a weapon
            // with type 1.
            if (inventorySystemScreen.CurrentSlot.WeaponItemData != null)
            {
                inventoryType = 1;
                inventoryItemID = inventorySystemScreen.CurrentSlot.WeaponItemData.itemID;
            }
            else if (inventorySystemScreen.CurrentSlot.ArmorItemData != null)
            {
                inventoryType = 2;
                inventoryItemID = inventorySystemScreen.CurrentSlot.ArmorItemData.itemID;
            }

            // GemStoneIndex counts from 0 but the server counts from 1: index 0 is posted as
            // gemslot 1, and index 2 as gemslot 3.
            Gemslot = addGemStoneSlot.GemStoneIndex + 1;
            gem_inventoryID = addGemStoneSlot.ItemID;
            material_EquipmentID = addGemStoneSlot.GemstoneFragmentID;

            // The passcode is read from a shared field at call time, so codec matches whatever key
            // is current at that moment.
            string m_strPasscode = timerLoadingScreen.key_val;

            // codec is the MD5 of the user number, character number and passcode joined as strings
            // in that order with no separator. All four methods here build it the same way, so a
            // change to this recipe has to be made in each of them.
            string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber +
            GameInformation.CharacterPlayer.ToString() + m_strPasscode);

            // Each gem operation posts to its own script; only the form fields and the processtype
            // value differ between them.
            string Insert_Gemstone_Url = "https://www.gameserver.example/DatabasePhp/Material/Insert_Gemstone.php";

            WWWForm Insert_Gemstone_Form = new WWWForm();
            Insert_Gemstone_Form.AddField("idnum", GameInformation.UserIDRandNumber);
            Insert_Gemstone_Form.AddField("chargen", GameInformation.CharacterPlayer);
            Insert_Gemstone_Form.AddField("codec", code);
            // processtype 3 marks an insert. Unlock sends 1, Upgrade sends 4, and Remove sends no
            // processtype field.
            Insert_Gemstone_Form.AddField("processtype", 3);
            Insert_Gemstone_Form.AddField("inventorytype", inventoryType);
            Insert_Gemstone_Form.AddField("itemid", inventoryItemID);

            // matid is the gem's inventory item ID (ItemID), while Upgrade posts a GemStoneID
            // under the same field name.
            Insert_Gemstone_Form.AddField("matid", gem_inventoryID);
            Insert_Gemstone_Form.AddField("gemslot", Gemslot);
            Insert_Gemstone_Form.AddField("frageqid", material_EquipmentID);

            // Yielding the WWW pauses the coroutine until the request finishes; error is non-null
            // only when the transfer itself fails.
            WWW Insert_Gemstone_post = new WWW(Insert_Gemstone_Url, Insert_Gemstone_Form);
            yield return Insert_Gemstone_post;
            if (Insert_Gemstone_post.error != null)
            {
                // On a transport error the loading panel is closed and the error is shown to the
                // user instead of posting again.
                LoadingWindowScreen loadingWindowScreen =
                        UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
                // The loading panel is closed only if it is still the active screen; the error
                // panel is shown either way.
                if (loadingWindowScreen != null)
                    loadingWindowScreen.OnBack();

                UIScreenManager.Instance.Show("DynamicErrorPanel");
                DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                dynamicErrorScreen.InitializeMessage(Insert_Gemstone_post.error);
            }
            else
            {
                int returnVal = 0;
                // With TryParse, a non-numeric reply matches no branch, so it shows no panel and
                // makes no callback.
                bool parsed = int.TryParse(Insert_Gemstone_post.text, out returnVal);

                if (parsed)
                {
                    // Only codes 0 to 4 are handled; any other number, such as 5 or -1, is ignored
                    // without a message.
                    switch (returnVal)
                    {
                        case 0:

                            // The text parsed to 0 to reach this case, so the caller always
                            // receives 0. This is the only place action is called, so a failed
                            // insert never reaches the caller.
                            action(int.Parse(Insert_Gemstone_post.text));

                            break;
                        // Codes 1 and 3 show the same database message, so the user cannot tell
                        // them apart.
                        case 1:

                            UIScreenManager.Instance.Show("DynamicErrorPanel");
                            DynamicErrorScreen dynamicErrorScreen1 = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                            dynamicErrorScreen1.InitializeMessage("erro db");

                            break;
                        // Code 2 shows the insufficient-requirements message, the same as the
                        // matching code in Unlock and Upgrade.
                        case 2:

                            UIScreenManager.Instance.Show("DynamicErrorPanel");
                            DynamicErrorScreen dynamicErrorScreen2 = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                            dynamicErrorScreen2.InitializeMessage("insufficient requirements");

                            break;
                        case 3:

                            UIScreenManager.Instance.Show("DynamicErrorPanel");
                            DynamicErrorScreen dynamicErrorScreen3 = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                            dynamicErrorScreen3.InitializeMessage("erro db");

                            break;
                        // Code 4 shows the "error code" message, the same as in the other three
                        // operations.
                        case 4:

                            UIScreenManager.Instance.Show("DynamicErrorPanel");
                            DynamicErrorScreen dynamicErrorScreen4 = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                            dynamicErrorScreen4.InitializeMessage("error code");

                            break;
                    }
                }
            }
        }

        //Remove
        public override IEnumerator Remove_Gemstone(GemStoneSlot gemStoneSlot)
        {
            // The key and codec are computed before the loading panel opens, using the same recipe
            // as Insert_Gemstone.
            string m_strPasscode = timerLoadingScreen.key_val;

            string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber +
            GameInformation.CharacterPlayer.ToString() + m_strPasscode);

            UIScreenManager.Instance.Show("LoadingWindowPanel2");

            // Only the item type is posted for a removal. The item ID is not sent; the server
            // receives the gem's own ID instead.
            int inventoryType = 0;

            InventorySystemScreen inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;

            // This local dynamicYesNo is read from the active confirmation panel and hides the
            // class member of the same name that Unlock and Upgrade use. It is dereferenced on
            // success, so that panel must be active.
            DynamicYesNoConfirmationScreen dynamicYesNo = UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen;

            // As in Insert, the weapon is checked first; with neither item type, 0 is posted as
            // inventType.
            if (inventorySystemScreen.CurrentSlot.WeaponItemData != null)
            {
                inventoryType = 1;
            }
            else if (inventorySystemScreen.CurrentSlot.ArmorItemData != null)
            {
                inventoryType = 2;
            }



            string Remove_Gem_Url = "https://www.gameserver.example/DatabasePhp/Material/Remove_Gemstone.php";

            WWWForm Remove_Gem_Form = new WWWForm();
            Remove_Gem_Form.AddField("idnum", GameInformation.UserIDRandNumber);
            Remove_Gem_Form.AddField("chargen", GameInformation.CharacterPlayer);
            Remove_Gem_Form.AddField("codec", code);
            // Field names differ from the other operations (gem_inventoryID, inventType), so they
            // must match what this endpoint reads and not what the insert endpoint reads.
            Remove_Gem_Form.AddField("gem_inventoryID", gemStoneSlot.GemStoneID);
            Remove_Gem_Form.AddField("inventType", inventoryType);

            WWW Remove_Gem_post = new WWW(Remove_Gem_Url, Remove_Gem_Form);
            yield return Remove_Gem_post;
            // On a transport error the coroutine starts itself again with the same slot and waits
            // for it. That shows the loading panel again and recomputes codec, and it repeats for
            // as long as the requests keep failing.
            if (Remove_Gem_post.error != null)
            {
                yield return StartCoroutine(Remove_Gemstone(gemStoneSlot));
            }
            else
            {
                //we need to hide this loading screen so we can see the dynamic error screen
                LoadingWindowScreen loadingWindowScreen =
                        UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;

                // The loading panel is closed before any reply is examined, so it is gone even
                // when the reply matches none of the branches below.
                if (loadingWindowScreen != null)
                    loadingWindowScreen.OnBack();

                // Replies are compared as exact strings, so "0" means success, and text with extra
                // characters such as a trailing newline matches no branch.
                if (Remove_Gem_post.text == "0")
                {
                    UIScreenManager.Instance.Show("DynamicErrorPanel");
                    DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    // The success text reuses the error panel as a plain message box.
                    dynamicErrorScreen.InitializeMessage("Gemstone removed successfully");
                    // ResetBooleans is called on the confirmation panel before the refresh starts.
                    dynamicYesNo.ResetBooleans();


                    // The detail window is looked up before the tabs are rebuilt and used after
                    // CurrentSlot is replaced.
                    ItemDetailWindowScreen itemDetailWindowScreen =
                        UIScreenManager.Instance.GetActiveScreen("ItemDetailWindowPanel") as ItemDetailWindowScreen;

                    // Material inventory data is reloaded and awaited before the weapon or armor
                    // tab is rebuilt.
                    yield return StartCoroutine(inventorySystemScreen.LoadMaterialInventoryData());

                    LobbyHUDScreen lobbyHUDScreen =
                        UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;

                    // The slot's object name must be "Slot" followed only by digits, or int.Parse
                    // throws. For example, "Slot4" gives 4 and then index 3. The branch for 1
                    // yields 0, the same as decrementing, so every name maps to its number minus
                    // one.
                    int slotSelected = int.Parse(inventorySystemScreen.CurrentSlot.name.Replace("Slot", string.Empty));

                    if (slotSelected == 1)
                    {
                        slotSelected = 0;
                    }
                    else
                    {
                        slotSelected--;
                    }

                    // The item type is taken from the old CurrentSlot, before it is replaced, so
                    // the tab that gets rebuilt matches the item being edited. The FirstLoad flag
                    // is cleared before the rebuild.
                    if (inventorySystemScreen.CurrentSlot.WeaponItemData != null)
                    {
                        InventoryDataHandler.Instance.FirstLoadWeapon = false;
                        yield return StartCoroutine(inventorySystemScreen.InitializeWeaponTab(false, false));
                    }
                    else if (inventorySystemScreen.CurrentSlot.ArmorItemData != null)
                    {
                        InventoryDataHandler.Instance.FirstLoadArmor = false;
                        yield return StartCoroutine(inventorySystemScreen.InitializeArmorTab(false, false));
                    }

                    //RE-REFERENCE THE CURRENT SLOT TO BE UP TO DATE WITH THE NEW LIST OF WEAPON OR ARMOR ITEMS
                    inventorySystemScreen.CurrentSlot = inventorySystemScreen.InventorySlotList[slotSelected];

                    // The gem slots are cleared before SetUpWindow rebuilds the window from the
                    // newly assigned CurrentSlot.
                    itemDetailWindowScreen.ResetGemStoneSlots();
                    itemDetailWindowScreen.SetUpWindow();

                    // The lobby HUD is refreshed only when that panel is active.
                    if (lobbyHUDScreen != null)
                        lobbyHUDScreen.InitializeHUDLabels();

                }
                else if (Remove_Gem_post.text == "1")
                {
                    // Replies "1" and "3" both show the database message. This method has no
                    // branch for "2", so that reply shows nothing once the loading panel has
                    // closed.
                    UIScreenManager.Instance.Show("DynamicErrorPanel");
                    DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    dynamicErrorScreen.InitializeMessage("erro db");
                }
                else if (Remove_Gem_post.text == "3")
                {
                    UIScreenManager.Instance.Show("DynamicErrorPanel");
                    DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    dynamicErrorScreen.InitializeMessage("erro db");
                }
                else if (Remove_Gem_post.text == "4")
                {
                    UIScreenManager.Instance.Show("DynamicErrorPanel");
                    DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    dynamicErrorScreen.InitializeMessage("error code");
                }
            }
        }

        //Unlock
        //This mechanic is for unlocking an "Empty" gemstone slot.  Next level is going to be for inserting the gemstone
        public override IEnumerator Unlock_GemstoneSlot()
        {

            // The key and codec are built with the same recipe as the other operations.
            string m_strPasscode = timerLoadingScreen.key_val;

            string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber +
            GameInformation.CharacterPlayer.ToString() + m_strPasscode);

            // None of the paths in this method closes this loading panel.
            UIScreenManager.Instance.Show("LoadingWindowPanel2");

            //SLOT NUMBER - JUST A NUMBER BETWEEN 1 and 3.  PLUS, WE CAN ADD 4, AND 5 FOR THE FUTURE.----//
            int slot = dynamicYesNo.gemStoneSlot.GemSlotIndex + 1;

            //TYPE of INVENTORY ITEM --//SEND AS AN INTEGER//--: item_status = -1 if destroyed -///- type 1 = weapon -///- type 2 = armor -///- type 3 = Tiered Gemstone -///
            int inventoryType = 0;

            //ID OF THE INVENTORY SELECTED ITEM--//SEND AS AN INTEGER//--
            int inventoryItemID = 0;

            //GOLD REQUIREMENT TO UNLOCK SLOT
            int goldRequirement = 0;

            //STAR GRADE; 0. COMMON, 1. UNCOMMON, 2. RARE, 3. EPIC, 4. UNIQUE, 5. LEGENDARY
            int starGrade = 0;

            // The inventory, back and detail screens fetched here are all dereferenced later
            // without null checks, so each of them must be active.
            InventorySystemScreen inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
            EquipmentScreen equipmentScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;

            BackScreen backScreen = UIScreenManager.Instance.GetActiveScreen("BackPanel") as BackScreen;

            ItemDetailWindowScreen itemDetailWindowScreen = UIScreenManager.Instance.GetActiveScreen("ItemDetailWindowPanel") as ItemDetailWindowScreen;

            // The item's star grade is cast to int and used together with the 1-based slot number
            // to price the unlock.
            if (inventorySystemScreen.CurrentSlot.WeaponItemData != null)
            {
                inventoryType = 1;

                inventoryItemID = inventorySystemScreen.CurrentSlot.WeaponItemData.itemID;

                starGrade = (int)inventorySystemScreen.CurrentSlot.WeaponItemData.itemGrade;

                // The gold cost is worked out on the client before posting and is only deducted
                // after the server answers "0". If the slot holds neither item type,
                // goldRequirement stays 0 and nothing is deducted.
                goldRequirement = itemDetailWindowScreen.GetGoldRequirement(starGrade, slot);
            }
            else if (inventorySystemScreen.CurrentSlot.ArmorItemData != null)
            {
                inventoryType = 2;

                inventoryItemID = inventorySystemScreen.CurrentSlot.ArmorItemData.itemID;

                starGrade = (int)inventorySystemScreen.CurrentSlot.ArmorItemData.itemGrade;

                goldRequirement = itemDetailWindowScreen.GetGoldRequirement(starGrade, slot);
            }

            string Unlock_Equipment_GemstoneSlot_Url = "https://www.gameserver.example/DatabasePhp/Material/Unlock_Equipment_GemstoneSlot.php";

            WWWForm Unlock_Equipment_GemstoneSlot_Form = new WWWForm();
            Unlock_Equipment_GemstoneSlot_Form.AddField("idnum", GameInformation.UserIDRandNumber);
            Unlock_Equipment_GemstoneSlot_Form.AddField("chargen", GameInformation.CharacterPlayer);
            Unlock_Equipment_GemstoneSlot_Form.AddField("codec", code);
            // processtype 1 marks a slot unlock; the gem itself is inserted later through
            // Insert_Gemstone.
            Unlock_Equipment_GemstoneSlot_Form.AddField("processtype", 1);
            Unlock_Equipment_GemstoneSlot_Form.AddField("slot", slot);
            Unlock_Equipment_GemstoneSlot_Form.AddField("inventorytype", inventoryType);
            Unlock_Equipment_GemstoneSlot_Form.AddField("itemid", inventoryItemID);

            WWW Unlock_Equipment_GemstoneSlot_post = new WWW(Unlock_Equipment_GemstoneSlot_Url, Unlock_Equipment_GemstoneSlot_Form);
            yield return Unlock_Equipment_GemstoneSlot_post;
            // On a transport error the method restarts itself and waits for it. The restart
            // recomputes the slot, item and gold cost from the current screen state.
            if (Unlock_Equipment_GemstoneSlot_post.error != null)
            {
                yield return StartCoroutine(Unlock_GemstoneSlot());
            }
            else
            {
                if (Unlock_Equipment_GemstoneSlot_post.text == "0")
                {
                    int slotSelected = 0;
                    dynamicYesNo.ResetBooleans();

                    // Material data is reloaded and awaited before the slot name is parsed and the
                    // tabs are rebuilt.
                    yield return StartCoroutine(inventorySystemScreen.LoadMaterialInventoryData());

                    LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
                    //Load the new inventory lists
                    if (inventorySystemScreen.CurrentSlot != null)
                    {
                        // This uses the same name-to-index mapping as Remove_Gemstone: "Slot2"
                        // gives 1.
                        slotSelected = int.Parse(inventorySystemScreen.CurrentSlot.name.Replace("Slot", string.Empty));

                        if (slotSelected == 1)
                        {
                            slotSelected = 0;
                        }
                        else
                        {
                            slotSelected--;
                        }

                    }


                    // The item, slot index and sprites are copied out before the tab is rebuilt,
                    // because CurrentSlot is then replaced by a new empty InventorySlot. These
                    // copies are what the new slot is filled from.
                    WeaponItem weaponItem = null;
                    ArmorItem armorItem = null;

                    int slotIndex = 0;

                    Image itemCategorySprite = null;
                    Image itemSprite = null;

                    // The armor type is kept so the code can fall back to the matching equipment
                    // slot when the item is missing from the refreshed armor list.
                    ArmorItem.ItemType ItemType = ArmorItem.ItemType.EMPTY;

                    if (inventorySystemScreen.CurrentSlot.WeaponItemData != null)
                    {
                        weaponItem = inventorySystemScreen.CurrentSlot.WeaponItemData;
                        slotIndex = inventorySystemScreen.CurrentSlot.SlotIndex;
                        itemCategorySprite = inventorySystemScreen.CurrentSlot.ItemCategorySprite;
                        itemSprite = inventorySystemScreen.CurrentSlot.ItemSprite;
                        InventoryDataHandler.Instance.FirstLoadWeapon = false;
                        yield return StartCoroutine(inventorySystemScreen.InitializeWeaponTab(false, false));
                    }
                    else if (inventorySystemScreen.CurrentSlot.ArmorItemData != null)
                    {
                        armorItem = inventorySystemScreen.CurrentSlot.ArmorItemData;
                        slotIndex = inventorySystemScreen.CurrentSlot.SlotIndex;
                        itemCategorySprite = inventorySystemScreen.CurrentSlot.ItemCategorySprite;
                        itemSprite = inventorySystemScreen.CurrentSlot.ItemSprite;
                        ItemType = inventorySystemScreen.CurrentSlot.ArmorItemData.itemType;
                        InventoryDataHandler.Instance.FirstLoadArmor = false;
                        yield return StartCoroutine(inventorySystemScreen.InitializeArmorTab(false, false));
                    }

                    // CurrentSlot is a fresh InventorySlot rather than an entry from the rebuilt
                    // list; the blocks below fill it from the reloaded data.
                    inventorySystemScreen.CurrentSlot = new InventorySlot();



                    if (weaponItem != null)
                    {
                        bool cont = false;
                        // Matching is by itemID, and the reloaded WeaponItemData is taken. The
                        // loop does not stop at a match, so a later match overwrites an earlier
                        // one.
                        foreach (InventorySlot inventorySlot in InventoryDataHandler.Instance.WeaponInventorySlot)
                        {
                            // Every slot in the weapon list is dereferenced through
                            // WeaponItemData, so each entry must hold a weapon.
                            if (inventorySlot.WeaponItemData.itemID.Equals(weaponItem.itemID))
                            {

                                inventorySystemScreen.CurrentSlot.WeaponItemData = inventorySlot.WeaponItemData;
                                inventorySystemScreen.CurrentSlot.SlotIndex = slotIndex;
                                inventorySystemScreen.CurrentSlot.ItemCategorySprite = itemCategorySprite;
                                inventorySystemScreen.CurrentSlot.ItemSprite = itemSprite;
                                cont = true;
                            }

                        }

                        // When no inventory entry matches, the weapon in
                        // EquipmentDataHandlerVer2's WeaponSlot is used instead. The slot index
                        // and sprites are not copied on this path.
                        if (!cont)
                        {
                            inventorySystemScreen.CurrentSlot.WeaponItemData = EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData;


                        }
                    }

                    if (armorItem != null)
                    {
                        bool cont = false;
                        // This mirrors the weapon search: the reloaded armor data is matched by
                        // itemID, and the last match wins.
                        foreach (InventorySlot inventorySlot in InventoryDataHandler.Instance.ArmorInventorySlot)
                        {
                            if (inventorySlot.ArmorItemData.itemID.Equals(armorItem.itemID))
                            {
                                inventorySystemScreen.CurrentSlot.ArmorItemData = inventorySlot.ArmorItemData;
                                inventorySystemScreen.CurrentSlot.SlotIndex = slotIndex;
                                inventorySystemScreen.CurrentSlot.ItemCategorySprite = itemCategorySprite;
                                inventorySystemScreen.CurrentSlot.ItemSprite = itemSprite;
                                cont = true;
                            }

                        }

                        if (!cont)
                        {
                            // The fallback picks the equipment-handler slot for the armor type
                            // captured before the rebuild. EMPTY, SIZE and any other value leave
                            // ArmorItemData null.
                            switch (ItemType)
                            {
                                case ArmorItem.ItemType.EMPTY:
                                    break;
                                case ArmorItem.ItemType.SHIRT:
                                    inventorySystemScreen.CurrentSlot.ArmorItemData = EquipmentDataHandlerVer2.Instance.ShirtSlot.ShirtItemData;
                                    break;
                                case ArmorItem.ItemType.GAUNTLET:
                                    inventorySystemScreen.CurrentSlot.ArmorItemData = EquipmentDataHandlerVer2.Instance.GauntletSlot.GauntletItemData;
                                    break;
                                case ArmorItem.ItemType.PANTS:
                                    inventorySystemScreen.CurrentSlot.ArmorItemData = EquipmentDataHandlerVer2.Instance.PantsSlot.PantsItemData;
                                    break;
                                case ArmorItem.ItemType.SHOES:
                                    inventorySystemScreen.CurrentSlot.ArmorItemData = EquipmentDataHandlerVer2.Instance.ShoesSlot.ShoesItemData;
                                    break;
                                case ArmorItem.ItemType.SIZE:
                                    break;
                                default:
                                    break;
                            }

                        }
                    }

                    // The gem slots are cleared before SetUpWindow redraws the window from the new
                    // CurrentSlot.
                    itemDetailWindowScreen.ResetGemStoneSlots();

                    itemDetailWindowScreen.SetUpWindow();
                    //UPDATE THE GOLD PLAYER HAS
                    GameInformation.PlayerGold -= goldRequirement;

                    // Gold has just been reduced on the client by the cost priced before the
                    // request, so a cost of 500 against 1200 gold leaves 700. The HUD and
                    // back-screen labels are then redrawn from that value.
                    if (lobbyHUDScreen != null)
                        lobbyHUDScreen.InitializeHUDLabels();

                    backScreen.InitializePlayerCurrency();

                    // EquipInitData is awaited before the stats update. After that, the detail
                    // window is shown and the confirmation panel closed, in that order.
                    yield return StartCoroutine(dynamicYesNo.EquipInitData());
                    new GameStatsInfo().UpdateStatsInfo(false);

                    itemDetailWindowScreen.Show();
                    dynamicYesNo.OnBack();
                }
                else if (Unlock_Equipment_GemstoneSlot_post.text == "1")
                {
                    // Failure codes map as in Insert: 1 and 3 show the database message, 2
                    // insufficient requirements, and 4 the "error code" message; gold is left
                    // unchanged.
                    UIScreenManager.Instance.Show("DynamicErrorPanel");
                    DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    dynamicErrorScreen.InitializeMessage("erro db");
                }
                else if (Unlock_Equipment_GemstoneSlot_post.text == "2")
                {
                    UIScreenManager.Instance.Show("DynamicErrorPanel");
                    DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    dynamicErrorScreen.InitializeMessage("insufficient requirements");
                }
                else if (Unlock_Equipment_GemstoneSlot_post.text == "3")
                {
                    UIScreenManager.Instance.Show("DynamicErrorPanel");
                    DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    dynamicErrorScreen.InitializeMessage("erro db");
                }
                else if (Unlock_Equipment_GemstoneSlot_post.text == "4")
                {
                    UIScreenManager.Instance.Show("DynamicErrorPanel");
                    DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    dynamicErrorScreen.InitializeMessage("error code");
                }
            }
        }

        //Upgrade
        public override IEnumerator Upgrade_Gemstone()
        {

            // The key and codec are built with the same recipe as the other operations.
            string m_strPasscode = timerLoadingScreen.key_val;



            string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber +
            GameInformation.CharacterPlayer.ToString() + m_strPasscode);

            //Accessing inventory screen script so i can reference the current inventory slot
            InventorySystemScreen inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
            // On success, the equipment screen decides whether the refreshed CurrentSlot comes
            // from the equipped item or from the inventory list.
            EquipmentScreen equipmentScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;

            //TYPE of INVENTORY ITEM --//SEND AS AN INTEGER//--: item_status = -1 if destroyed -///- type 1 = weapon -///- type 2 = armor -///- type 3 = Tiered Gemstone -///
            int inventoryType = 0;

            //ID OF THE INVENTORY SELECTED ITEM--//SEND AS AN INTEGER//--
            int inventoryItemID = 0;

            // The item type and ID are read before the loading panel opens; with neither item type
            // both stay 0.
            if (inventorySystemScreen.CurrentSlot.WeaponItemData != null)
            {
                inventoryType = 1;

                inventoryItemID = inventorySystemScreen.CurrentSlot.WeaponItemData.itemID;
            }
            else if (inventorySystemScreen.CurrentSlot.ArmorItemData != null)
            {
                inventoryType = 2;

                inventoryItemID = inventorySystemScreen.CurrentSlot.ArmorItemData.itemID;
            }

            UIScreenManager.Instance.Show("LoadingWindowPanel2");

            string Upgrade_Gem_Url = "https://www.gameserver.example/DatabasePhp/Material/Upgrade_Gemstone.php";

            WWWForm Upgrade_Gem_Form = new WWWForm();
            Upgrade_Gem_Form.AddField("idnum", GameInformation.UserIDRandNumber);
            Upgrade_Gem_Form.AddField("chargen", GameInformation.CharacterPlayer);
            Upgrade_Gem_Form.AddField("codec", code);
            // processtype 4 marks a gem upgrade.
            Upgrade_Gem_Form.AddField("processtype", 4);
            Upgrade_Gem_Form.AddField("inventorytype", inventoryType);
            Upgrade_Gem_Form.AddField("itemid", inventoryItemID);
            // IsFromAddSelect picks which of the confirmation panel's two slots supplies the gem
            // ID: the add-selection slot or the gem slot it was opened on.
            if (dynamicYesNo.IsFromAddSelect)
            {
                Upgrade_Gem_Form.AddField("matid", dynamicYesNo.addGemStoneSlot.GemStoneID);
            }
            else
            {
                Upgrade_Gem_Form.AddField("matid", dynamicYesNo.gemStoneSlot.GemStoneID);
            }


            WWW Upgrade_Gem_post = new WWW(Upgrade_Gem_Url, Upgrade_Gem_Form);
            yield return Upgrade_Gem_post;
            // On a transport error the coroutine restarts itself and waits, rereading
            // IsFromAddSelect and the slots each time.
            if (Upgrade_Gem_post.error != null)
            {
                yield return StartCoroutine(Upgrade_Gemstone());
            }
            else
            {
                if (Upgrade_Gem_post.text == "0")
                {

                    // ResetBooleans runs before the refresh, as in the other success paths.
                    dynamicYesNo.ResetBooleans();

                    int slotSelected = 0;

                    ItemDetailWindowScreen itemDetailWindowScreen =
                        UIScreenManager.Instance.GetActiveScreen("ItemDetailWindowPanel") as ItemDetailWindowScreen;

                    // Material data is reloaded and awaited before the slot is parsed and the tab
                    // is rebuilt.
                    yield return StartCoroutine(inventorySystemScreen.LoadMaterialInventoryData());

                    LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;

                    //Load the new inventory lists
                    if (inventorySystemScreen.CurrentSlot != null)
                    {
                        // This is the same mapping again: "Slot3" gives index 2.
                        slotSelected = int.Parse(inventorySystemScreen.CurrentSlot.name.Replace("Slot", string.Empty));

                        if (slotSelected == 1)
                        {
                            slotSelected = 0;
                        }
                        else
                        {
                            slotSelected--;
                        }


                    }

                    // The tab to rebuild is chosen from the old CurrentSlot's item type before
                    // that slot is replaced below.
                    if (inventorySystemScreen.CurrentSlot.WeaponItemData != null)
                    {
                        InventoryDataHandler.Instance.FirstLoadWeapon = false;
                        yield return StartCoroutine(inventorySystemScreen.InitializeWeaponTab(false, false));
                    }
                    else if (inventorySystemScreen.CurrentSlot.ArmorItemData != null)
                    {
                        InventoryDataHandler.Instance.FirstLoadArmor = false;
                        yield return StartCoroutine(inventorySystemScreen.InitializeArmorTab(false, false));
                    }

                    // When the equipment panel is active and has a selected slot, the detail
                    // window follows the equipped item instead of the inventory list. The slot
                    // types are tried in the order weapon, shirt, gauntlet, pants, shoes, and the
                    // first non-null one wins.
                    if (equipmentScreen != null)
                    {
                        if (equipmentScreen.CurrentSlot == null)
                        {
                            // With the equipment panel open but nothing selected, the rebuilt
                            // inventory list entry at the index parsed from the slot name is used.
                            inventorySystemScreen.CurrentSlot = inventorySystemScreen.InventorySlotList[slotSelected];
                        }
                        else if (equipmentScreen.CurrentSlot.WeaponItemData != null)
                        {
                            // A new InventorySlot is built from the equipment slot's data and
                            // icons; this path sets no SlotIndex.
                            inventorySystemScreen.CurrentSlot = new InventorySlot();

                            inventorySystemScreen.CurrentSlot.WeaponItemData = equipmentScreen.CurrentSlot.WeaponItemData;
                            inventorySystemScreen.CurrentSlot.ItemSprite = equipmentScreen.CurrentSlot.ItemIconSprite;
                            inventorySystemScreen.CurrentSlot.ItemCategorySprite = equipmentScreen.CurrentSlot.ItemCategorySprite;


                            // The item is marked EQUIPPED because it came from the equipment
                            // panel.
                            inventorySystemScreen.CurrentSlot.WeaponItemData.itemStatus = WeaponItem.ItemStatus.EQUIPPED;
                        }
                        else if (equipmentScreen.CurrentSlot.ShirtItemData != null)
                        {
                            // The shirt, gauntlet, pants and shoes cases all fill ArmorItemData in
                            // the same way, differing only in which equipment field they read.
                            inventorySystemScreen.CurrentSlot = new InventorySlot();

                            inventorySystemScreen.CurrentSlot.ArmorItemData = equipmentScreen.CurrentSlot.ShirtItemData;
                            inventorySystemScreen.CurrentSlot.ItemSprite = equipmentScreen.CurrentSlot.ItemIconSprite;
                            inventorySystemScreen.CurrentSlot.ItemCategorySprite = equipmentScreen.CurrentSlot.ItemCategorySprite;
                            inventorySystemScreen.CurrentSlot.ArmorItemData.itemStatus = ArmorItem.ItemStatus.EQUIPPED;

                        }
                        else if (equipmentScreen.CurrentSlot.GauntletItemData != null)
                        {
                            inventorySystemScreen.CurrentSlot = new InventorySlot();

                            inventorySystemScreen.CurrentSlot.ArmorItemData = equipmentScreen.CurrentSlot.GauntletItemData;
                            inventorySystemScreen.CurrentSlot.ItemSprite = equipmentScreen.CurrentSlot.ItemIconSprite;
                            inventorySystemScreen.CurrentSlot.ItemCategorySprite = equipmentScreen.CurrentSlot.ItemCategorySprite;
                            inventorySystemScreen.CurrentSlot.ArmorItemData.itemStatus = ArmorItem.ItemStatus.EQUIPPED;
                        }
                        else if (equipmentScreen.CurrentSlot.PantsItemData != null)
                        {
                            inventorySystemScreen.CurrentSlot = new InventorySlot();

                            inventorySystemScreen.CurrentSlot.ArmorItemData = equipmentScreen.CurrentSlot.PantsItemData;
                            inventorySystemScreen.CurrentSlot.ItemSprite = equipmentScreen.CurrentSlot.ItemIconSprite;
                            inventorySystemScreen.CurrentSlot.ItemCategorySprite = equipmentScreen.CurrentSlot.ItemCategorySprite;
                            inventorySystemScreen.CurrentSlot.ArmorItemData.itemStatus = ArmorItem.ItemStatus.EQUIPPED;
                        }
                        else if (equipmentScreen.CurrentSlot.ShoesItemData != null)
                        {
                            inventorySystemScreen.CurrentSlot = new InventorySlot();

                            inventorySystemScreen.CurrentSlot.ArmorItemData = equipmentScreen.CurrentSlot.ShoesItemData;
                            inventorySystemScreen.CurrentSlot.ItemSprite = equipmentScreen.CurrentSlot.ItemIconSprite;
                            inventorySystemScreen.CurrentSlot.ItemCategorySprite = equipmentScreen.CurrentSlot.ItemCategorySprite;
                            inventorySystemScreen.CurrentSlot.ArmorItemData.itemStatus = ArmorItem.ItemStatus.EQUIPPED;
                        }


                    }
                    else
                    {
                        // Without the equipment panel, the rebuilt inventory list entry at the
                        // parsed index becomes CurrentSlot.
                        inventorySystemScreen.CurrentSlot = inventorySystemScreen.InventorySlotList[slotSelected];
                    }

                    // The gem slots are cleared and the window rebuilt only after CurrentSlot has
                    // been replaced.
                    itemDetailWindowScreen.ResetGemStoneSlots();
                    itemDetailWindowScreen.SetUpWindow();

                    if (lobbyHUDScreen != null)
                        lobbyHUDScreen.InitializeHUDLabels();

                    // EquipInitData is awaited before stats are updated. The detail window is then
                    // shown and the confirmation panel closed last.
                    yield return StartCoroutine(dynamicYesNo.EquipInitData());
                    new GameStatsInfo().UpdateStatsInfo(false);

                    itemDetailWindowScreen.Show();
                    dynamicYesNo.OnBack();

                }
                else if (Upgrade_Gem_post.text == "1")
                {
                    // Failure codes map as in Unlock: 1 and 3 show the database message, 2
                    // insufficient requirements, and 4 the "error code" message.
                    UIScreenManager.Instance.Show("DynamicErrorPanel");
                    DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    dynamicErrorScreen.InitializeMessage("erro db");
                }
                else if (Upgrade_Gem_post.text == "2")
                {
                    UIScreenManager.Instance.Show("DynamicErrorPanel");
                    DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    dynamicErrorScreen.InitializeMessage("insufficient requirements");
                }
                else if (Upgrade_Gem_post.text == "3")
                {
                    UIScreenManager.Instance.Show("DynamicErrorPanel");
                    DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    dynamicErrorScreen.InitializeMessage("erro db");
                }
                else if (Upgrade_Gem_post.text == "4")
                {
                    UIScreenManager.Instance.Show("DynamicErrorPanel");
                    DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    dynamicErrorScreen.InitializeMessage("error code");
                }
            }
        }

    }
}
