/*
 * Sends the blacksmith's limit-break, fusion stat-preview and fusion requests to the game server
 * and applies each answer to the open screens. Each coroutine finds its screen by panel name,
 * posts a WWWForm carrying the player's unique ID through WWWUtility.CreateWWW, and parses a
 * SimpleJSON answer in which a retCode below 1 marks an error. The callbacks return an exception
 * or null instead of throwing. They write what they find into locals or straight onto the screen,
 * and the coroutine acts on those values once the request has finished. Limit breaking plays a
 * success or failure animation, then resets the advance screen and reloads materials; fusion
 * passes its outcome to FusionDone.
 */
#region
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
#endregion

public static partial class ServerFunction {
    public partial class renewBlackSmith : BlackSmith_Instance {

        // LIMIT BREAKING
        public override IEnumerator LimitBreakEquipmeint(int mainID, int recipeID, bool isShield, int inventoryType) {

            // The advance panel is looked up once and used for the whole call, including after the
            // waits further down. It has to be the active screen when this coroutine starts,
            // because every later use reads it without a null check.
            BlacksmithAdvanceScreen thisScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithAdvancePanel") as BlacksmithAdvanceScreen;

            // The loading window goes up before the request is built, so it covers the whole round
            // trip to the server.
            UIScreenManager.Instance.Show("LoadingWindowPanel2");

            // The server reads the shield flag as a number: true sends 1 and false sends 0.
            int intShield = 0;
            if (isShield)
                intShield = 1;
            string url = "https://www.game-server.example/DatabasePhp/Generate_Items/Blacksmith/StarGradeUpgrading/renew_LimitBreaking_Equipment.php";

            // Both IDs are inventory IDs: one for the item being broken and one for the recipe.
            // The inventory type is passed on unchanged from the caller.
            WWWForm form = new WWWForm();
            form.AddField("uuid", GameInformation.UserUniqueID);
            form.AddField("main_inventoryID", mainID);
            form.AddField("recipe_inventoryID", recipeID);
            form.AddField("isShield", intShield);
            form.AddField("inventType", inventoryType);

            WWWUtility utility = new WWWUtility();

            // Sucess only decides which animation plays once isError has been cleared. It stays
            // true for any retCode of 1 or more and only -108 sets it false. So an answer of 1
            // runs the success branch, and -108 runs the failure branch.
            bool Sucess = true;

            // isError means stop without playing any animation, but the cleanup and inventory
            // reload after the result branches still run. It starts true and is cleared only when
            // the answer is a break or a failed break.
            bool isError = true;
            // The coroutine waits here until the request and this callback have finished, so
            // Sucess and isError are settled before the branches below read them.
            yield return StartCoroutine(utility.CreateWWW(url, form, EchoData => {
                try {
                    JSONNode result = JSON.Parse(EchoData);
                    // A missing limitBreakingEquipment or retCode node gives 0 through AsInt,
                    // which falls to the default case below and becomes an exception.
                    int intRetCode = result["limitBreakingEquipment"]["retCode"].AsInt;
                    if (intRetCode < 1) {
                        DynamicErrorScreen active;
                        switch (intRetCode) {
                            // For codes -102, -105 and -106 the callback shows the insufficient
                            // requirements message itself and returns null, so no exception is
                            // reported. isError stays true, which means no animation plays and
                            // only the cleanup runs.
                            case -102:
                            case -105:
                            case -106:
                                // The panel is shown before GetActiveScreen is asked for it, and
                                // the message is set on that instance.
                                UIScreenManager.Instance.Show("DynamicErrorPanel");
                                active = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                                active.InitializeMessage("insufficient requirements");
                                isError = true;
                                return null;
                            // Unlike the other cases, -108 breaks out of the switch instead of
                            // returning. It falls through to isError = false below and so counts
                            // as a real answer in which the break failed.
                            case -108:
                                Sucess = false;
                                break;
                            // Any other code below 1 becomes an exception carrying WWWUtility's
                            // text for that code.
                            default:
                                isError = true;
                                return new Exception(utility.ErrorString(intRetCode));
                        }
                    }
                    // This line is reached only for a retCode of 1 or more, or for -108.
                    isError = false;
                    return null;
                } catch (Exception ex) {
                    return ex;
                }
            }));
            // Both screens are read after the request has finished. The equipment screen may not
            // be open and is null-checked before each use. The inventory screen is used for the
            // material reload at the end.
            InventorySystemScreen inventoryScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
            EquipmentScreen equipmentScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;

            // Skipped when isError is still set: an error code, an answer that cannot be read, or
            // no answer at all.
            if (!isError) {
                if (Sucess) {

                    // The slot animation is hidden before the result panel appears. Further down
                    // it is filled with new data and hidden again.
                    thisScreen.slotAnimation.gameObject.SetActive(false);

                    LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
                    // The stamina text is the first child of the lobby's stamina canvas. It is
                    // turned off only when the lobby HUD panel is active.
                    if (lobbyHUDScreen != null)
                        LobbyGenerator.Instance.staminaCanvas.transform.GetChild(0).GetComponent<Text>().enabled = false;

                    // The result panel is shown before GetActiveScreen is asked for it, the same
                    // order used for the error panel.
                    UIScreenManager.Instance.Show("UpgradeSucessPanel");
                    SoundManager.Instance.PlaySFX("UpgradeSuccess");
                    UpgradeSucessScreen upgradeSucessScreen = UIScreenManager.Instance.GetActiveScreen("UpgradeSucessPanel") as UpgradeSucessScreen;


                    //CAN BE EITHER WEAPON OR ARMOR
                    //PROCESS WEAPON
                    if (thisScreen.UpgradeSlotItem.WeaponItemData != null) {
                        // The upgraded weapon gets the advanced item ID and keeps the price of the
                        // slot being upgraded.
                        thisScreen.Weapon.itemID = thisScreen.Advancing_ID;
                        thisScreen.Weapon.itemPrice = thisScreen.UpgradeSlotItem.WeaponItemData.itemPrice; //Keep the price of the upgrade slot
                        // The animation slot is reset and then given a clone of the inventory
                        // slot's weapon data. The result shown in the inventory slot and the
                        // animation slot are therefore separate objects.
                        thisScreen.slotAnimation.ResetData();
                        thisScreen.slotAnimation.InitializeDefaultSlot();
                        WeaponItem weaponData = ObjectCloner.Clone<WeaponItem>(thisScreen.InventorySlotItem.WeaponItemData);
                        thisScreen.slotAnimation.WeaponItemData = weaponData;

                        // Only an equipped item changes the live equipment. The handler's weapon
                        // slot gets the upgraded thisScreen.Weapon, and the equipment screen is
                        // updated and redrawn only if it is open.
                        if (thisScreen.UpgradeSlotItem.WeaponItemData.itemStatus == WeaponItem.ItemStatus.EQUIPPED) {
                            EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData = thisScreen.Weapon;
                            if (equipmentScreen != null) {
                                equipmentScreen.Weaponslot.WeaponItemData = thisScreen.Weapon;
                                equipmentScreen.SetEquipmentScreen();
                            }
                        }

                        // The before value comes from the upgrade slot's attack label and the
                        // after value from the inventory slot's label, so the panel shows the
                        // change the break made.
                        upgradeSucessScreen.upgradeSlot.weaponContainer.gameObject.SetActive(true);
                        upgradeSucessScreen.upgradeSlot.weaponAttackMinValueLabel.text = thisScreen.UpgradeSlotItem.weaponAttackMinValueLabel.text;
                        upgradeSucessScreen.endProductSlot.advanceArrowSpriteZero.gameObject.SetActive(true);
                        upgradeSucessScreen.endProductSlot.weaponContainer.gameObject.SetActive(true);
                        upgradeSucessScreen.endProductSlot.weaponAttackMinValueLabel.text = thisScreen.InventorySlotItem.WeaponAttackMinValueLabel.text;
                    }
                        //PROCESS ARMOR
                    else if (thisScreen.UpgradeSlotItem.ArmorItemData != null) {
                        // An armor item updates at most one equipment slot. Shirt, gauntlet, pants
                        // and shoes are checked in turn, and an unequipped piece or any other type
                        // changes no slot. The equipped piece is replaced with thisScreen.Armor.
                        thisScreen.slotAnimation.ResetData();
                        thisScreen.slotAnimation.InitializeDefaultSlot();
                        if (thisScreen.UpgradeSlotItem.ArmorItemData.itemStatus == ArmorItem.ItemStatus.EQUIPPED && thisScreen.UpgradeSlotItem.ArmorItemData.itemType == ArmorItem.ItemType.SHIRT) {
                            EquipmentDataHandlerVer2.Instance.ShirtSlot.ShirtItemData = thisScreen.Armor;
                            if (equipmentScreen != null) {
                                equipmentScreen.ShirtSlot.ShirtItemData = thisScreen.Armor;
                                equipmentScreen.SetEquipmentScreen();
                            }
                        } else if (thisScreen.UpgradeSlotItem.ArmorItemData.itemStatus == ArmorItem.ItemStatus.EQUIPPED && thisScreen.UpgradeSlotItem.ArmorItemData.itemType == ArmorItem.ItemType.GAUNTLET) {
                            EquipmentDataHandlerVer2.Instance.GauntletSlot.GauntletItemData = thisScreen.Armor;
                            if (equipmentScreen != null) {
                                equipmentScreen.GauntletSlot.GauntletItemData = thisScreen.Armor;
                                equipmentScreen.SetEquipmentScreen();
                            }
                        } else if (thisScreen.UpgradeSlotItem.ArmorItemData.itemStatus == ArmorItem.ItemStatus.EQUIPPED && thisScreen.UpgradeSlotItem.ArmorItemData.itemType == ArmorItem.ItemType.PANTS) {
                            EquipmentDataHandlerVer2.Instance.PantsSlot.PantsItemData = thisScreen.Armor;
                            if (equipmentScreen != null) {
                                equipmentScreen.PantsSlot.PantsItemData = thisScreen.Armor;
                                equipmentScreen.SetEquipmentScreen();
                            }
                        } else if (thisScreen.UpgradeSlotItem.ArmorItemData.itemStatus == ArmorItem.ItemStatus.EQUIPPED && thisScreen.UpgradeSlotItem.ArmorItemData.itemType == ArmorItem.ItemType.SHOES) {
                            EquipmentDataHandlerVer2.Instance.ShoesSlot.ShoesItemData = thisScreen.Armor;
                            if (equipmentScreen != null) {
                                equipmentScreen.ShoesSlot.ShoesItemData = thisScreen.Armor;
                                equipmentScreen.SetEquipmentScreen();
                            }
                        }

                        // As with the weapon, the animation slot gets a clone of the inventory
                        // slot's armor, and the defence labels pair the old value with the new
                        // one.
                        ArmorItem armorData = ObjectCloner.Clone<ArmorItem>(thisScreen.InventorySlotItem.ArmorItemData);

                        thisScreen.slotAnimation.ArmorItemData = armorData;
                        upgradeSucessScreen.upgradeSlot.armorContainer.gameObject.SetActive(true);
                        upgradeSucessScreen.upgradeSlot.armorDefValueLabel.text = thisScreen.UpgradeSlotItem.armorDefValueLabel.text;
                        upgradeSucessScreen.endProductSlot.advanceArrowSpriteZero.gameObject.SetActive(true);
                        upgradeSucessScreen.endProductSlot.armorContainer.gameObject.SetActive(true);
                        upgradeSucessScreen.endProductSlot.armorDefValueLabel.text = thisScreen.InventorySlotItem.armorDefValueLabel.text;
                    }
                    thisScreen.slotAnimation.gameObject.SetActive(false);

                    SoundManager.Instance.PlaySFX("UpgradeSuccess");

                    // The success panel is built from the inventory slot, which holds the upgraded
                    // item, while the failure branch uses the upgrade slot.
                    upgradeSucessScreen.InitializeAdvanceSlotSuccess(thisScreen.InventorySlotItem);
                    thisScreen.advancingAnimationLightEffects.gameObject.SetActive(true);
                    // The wait lasts exactly as long as the "Enhancement light effects" animation
                    // in the skeleton data, so the light effect is hidden only after it has played
                    // once.
                    yield return new WaitForSeconds(thisScreen.advancingAnimationLightEffects.skeletonDataAsset.GetSkeletonData(true).FindAnimation("Enhancement light effects").duration);
                    thisScreen.advancingAnimationLightEffects.gameObject.SetActive(false);
                    // The panel's closing animation is awaited with true as its second argument.
                    // The failure branch passes false, and that is the only difference between the
                    // two calls.
                    yield return StartCoroutine(upgradeSucessScreen.CompleteAnim("Enhancement light effects", true, false, 2f));
                } else {
                    // In the failure branch the same panel is used, but it is built from the
                    // upgrade slot, the item as it was before the attempt.
                    thisScreen.slotAnimation.gameObject.SetActive(false);

                    LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
                    if (lobbyHUDScreen != null)
                        LobbyGenerator.Instance.staminaCanvas.transform.GetChild(0).GetComponent<Text>().enabled = false;

                    UIScreenManager.Instance.Show("UpgradeSucessPanel");
                    SoundManager.Instance.PlaySFX("UpgradeSuccess");
                    UpgradeSucessScreen upgradeSucessScreen = UIScreenManager.Instance.GetActiveScreen("UpgradeSucessPanel") as UpgradeSucessScreen;
                    upgradeSucessScreen.InitializeAdvanceSlotFailed(thisScreen.UpgradeSlotItem);

                    //CAN BE EITHER WEAPON OR ARMOR
                    //PROCESS WEAPON
                    if (thisScreen.UpgradeSlotItem.WeaponItemData != null && !string.IsNullOrEmpty(thisScreen.UpgradeSlotItem.WeaponItemData.itemName)) {
                        thisScreen.slotAnimation.ResetData();
                        thisScreen.slotAnimation.InitializeDefaultSlot();
                        WeaponItem weaponData = ObjectCloner.Clone<WeaponItem>(thisScreen.InventorySlotItem.WeaponItemData);
                        thisScreen.slotAnimation.WeaponItemData = weaponData;

                        // An equipped weapon gets the upgrade slot's own weapon data back in the
                        // handler, not thisScreen.Weapon. The equipment screen is not redrawn
                        // here.
                        if (thisScreen.UpgradeSlotItem.WeaponItemData.itemStatus == WeaponItem.ItemStatus.EQUIPPED)
                            EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData = thisScreen.UpgradeSlotItem.WeaponItemData;

                        upgradeSucessScreen.upgradeSlot.weaponContainer.gameObject.SetActive(true);
                        upgradeSucessScreen.upgradeSlot.weaponAttackMinValueLabel.text = thisScreen.UpgradeSlotItem.weaponAttackMinValueLabel.text;
                        upgradeSucessScreen.endProductSlot.advanceArrowSpriteZero.gameObject.SetActive(true);
                        upgradeSucessScreen.endProductSlot.weaponContainer.gameObject.SetActive(true);
                        // Both labels take the upgrade slot's value, so the panel shows the stat
                        // unchanged. If the old attack reads 120, both sides read 120.
                        upgradeSucessScreen.endProductSlot.weaponAttackMinValueLabel.text = thisScreen.UpgradeSlotItem.weaponAttackMinValueLabel.text;
                    }
                        //PROCESS ARMOR
                    else if (thisScreen.UpgradeSlotItem.ArmorItemData != null && !string.IsNullOrEmpty(thisScreen.UpgradeSlotItem.ArmorItemData.itemName)) {
                        thisScreen.slotAnimation.ResetData();
                        thisScreen.slotAnimation.InitializeDefaultSlot();
                        // The same four armor types are checked as in the success branch, but the
                        // equipped slot gets the upgrade slot's armor data back.
                        if (thisScreen.UpgradeSlotItem.ArmorItemData.itemStatus == ArmorItem.ItemStatus.EQUIPPED && thisScreen.UpgradeSlotItem.ArmorItemData.itemType == ArmorItem.ItemType.SHIRT)
                            EquipmentDataHandlerVer2.Instance.ShirtSlot.ShirtItemData = thisScreen.UpgradeSlotItem.ArmorItemData;
                        else if (thisScreen.UpgradeSlotItem.ArmorItemData.itemStatus == ArmorItem.ItemStatus.EQUIPPED && thisScreen.UpgradeSlotItem.ArmorItemData.itemType == ArmorItem.ItemType.GAUNTLET)
                            EquipmentDataHandlerVer2.Instance.GauntletSlot.GauntletItemData = thisScreen.UpgradeSlotItem.ArmorItemData;
                        else if (thisScreen.UpgradeSlotItem.ArmorItemData.itemStatus == ArmorItem.ItemStatus.EQUIPPED && thisScreen.UpgradeSlotItem.ArmorItemData.itemType == ArmorItem.ItemType.PANTS)
                            EquipmentDataHandlerVer2.Instance.PantsSlot.PantsItemData = thisScreen.UpgradeSlotItem.ArmorItemData;
                        else if (thisScreen.UpgradeSlotItem.ArmorItemData.itemStatus == ArmorItem.ItemStatus.EQUIPPED && thisScreen.UpgradeSlotItem.ArmorItemData.itemType == ArmorItem.ItemType.SHOES)
                            EquipmentDataHandlerVer2.Instance.ShoesSlot.ShoesItemData = thisScreen.UpgradeSlotItem.ArmorItemData;
                        ArmorItem armorData = ObjectCloner.Clone<ArmorItem>(thisScreen.InventorySlotItem.ArmorItemData);

                        thisScreen.slotAnimation.ArmorItemData = armorData;
                        upgradeSucessScreen.upgradeSlot.armorContainer.gameObject.SetActive(true);
                        upgradeSucessScreen.upgradeSlot.armorDefValueLabel.text = thisScreen.UpgradeSlotItem.armorDefValueLabel.text;
                        upgradeSucessScreen.endProductSlot.advanceArrowSpriteZero.gameObject.SetActive(true);
                        upgradeSucessScreen.endProductSlot.armorContainer.gameObject.SetActive(true);
                        // As with the weapon, both defence labels show the upgrade slot's value,
                        // so no change appears.
                        upgradeSucessScreen.endProductSlot.armorDefValueLabel.text = thisScreen.UpgradeSlotItem.armorDefValueLabel.text;
                    }

                    thisScreen.advancingAnimationLightEffects.gameObject.SetActive(true);
                    yield return new WaitForSeconds(thisScreen.advancingAnimationLightEffects.skeletonDataAsset.GetSkeletonData(true).FindAnimation("Enhancement light effects").duration);
                    thisScreen.advancingAnimationLightEffects.gameObject.SetActive(false);
                    // The same light-effect wait as in the success branch, then the closing
                    // animation with false in place of true.
                    yield return StartCoroutine(upgradeSucessScreen.CompleteAnim("Enhancement light effects", false, false, 2f));
                }
            }

            // Everything from here runs for every answer, including error codes and unreadable
            // answers. The confirm panel is shown, the advance process is reset, the gold text is
            // cleared and the player's currency is redrawn.
            UIScreenManager.Instance.Show("BlacksmithAdvanceConfirmPanel");
            thisScreen.ResetBlacksmithProcess();
            thisScreen.GoldValue.text = null;
            BackScreen backScreen = UIScreenManager.Instance.GetActiveScreen("BackPanel") as BackScreen;
            backScreen.InitializePlayerCurrency();

            // The material inventory reload is awaited, so this coroutine ends only after the
            // reload has finished.
            yield return StartCoroutine(inventoryScreen.LoadMaterialInventoryData(null));
        }
        public override IEnumerator GenerateEndProductV2(int Item_ID, int intRankToken, int intLevelToken, int Inventory_Type) {

            // The preview writes straight onto the fusion screen's inventory slot, so that panel
            // has to be active when this is called.
            BlacksmithFusionScreen thisScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithFusionSystemPanel") as BlacksmithFusionScreen;

            string url = "https://www.game-server.example/DatabasePhp/Generate_Items/Blacksmith/StarGradeUpgrading/Fusion/renew_Stat_Preivew.php";

            WWWForm form = new WWWForm();
            // Besides the item, the request sends the star and level values given by the caller,
            // and the inventory type.
            form.AddField("uuid", GameInformation.UserUniqueID);
            form.AddField("invenID", Item_ID);
            form.AddField("star", intRankToken);
            form.AddField("level", intLevelToken);
            form.AddField("invenType", Inventory_Type);

            WWWUtility utility = new WWWUtility();

            yield return StartCoroutine(utility.CreateWWW(url, form, EchoData => {
                try {
                    var result = JSON.Parse(EchoData);
                    // A retCode below 1 returns an exception before anything on the screen is
                    // touched.
                    int intRetCode = result["stat_preview"]["retCode"].AsInt;
                    if (intRetCode < 1) {
                        return new Exception(utility.ErrorString(intRetCode));
                    }
                    // The ID from the answer is stored on the screen for later use by other code;
                    // this method does not read it again.
                    thisScreen.Equipment_ID = result["stat_preview"]["ID"].AsInt;
                    // ToString on a SimpleJSON string node gives its plain text. The name is used
                    // as the display name and as the sprite key, and ReqLevel goes through
                    // int.Parse below.
                    string strEquipment = result["stat_preview"]["Equipment"].ToString();
                    string strReqLevel = result["stat_preview"]["ReqLevel"].ToString();
                    // intStar drives three things: how many grade sprites are switched on, the
                    // category background, and the grade written into the item data.
                    int intStar = result["stat_preview"]["Star"].AsInt;

                    // Only the first intStar grade sprites are switched on, and none are switched
                    // off. An answer of 3 enables indices 0, 1 and 2. A value larger than the list
                    // throws, and the catch below returns that exception.
                    for (int i = 0; i < intStar; i++) {
                        thisScreen.InventorySlotItem.itemGradeSpriteList[i].gameObject.SetActive(true);
                    }
                    // The inner background sprite is looked up by the category
                    // BlackSmith_Instance.GetCategory gives for the star count.
                    thisScreen.InventorySlotItem.ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, BlackSmith_Instance.GetCategory(intStar));
                    thisScreen.InventorySlotItem.ItemCategorySprite.color = Color.white;

                    thisScreen.InventorySlotItem.ItemSprite.gameObject.SetActive(true);
                    thisScreen.InventorySlotItem.itemNameLabel.gameObject.SetActive(true);
                    // The required level label is the localized "Lvl." prefix followed by the text
                    // from the answer.
                    thisScreen.InventorySlotItem.requiredLevelLabel.text = Localization.Localize("Lvl.") + strReqLevel;
                    // Inventory type 1 builds a weapon preview and 2 an armor preview. Any other
                    // value stops after the common label and sprite setup above.
                    if (Inventory_Type == 1) {
                        int intAttackMin = result["stat_preview"]["Stat1"].AsInt;
                        int intAttackMax = result["stat_preview"]["Stat2"].AsInt;


                        // The preview item starts as a clone of the upgrade slot's weapon, so
                        // fields the answer does not give keep the item's current values. Name,
                        // attack range, grade and required level are then overwritten.
                        thisScreen.InventorySlotItem.WeaponItemData = ObjectCloner.Clone<WeaponItem>(thisScreen.UpgradeSlotItem.WeaponItemData);
                        thisScreen.InventorySlotItem.WeaponItemData.itemName = strEquipment;
                        thisScreen.InventorySlotItem.WeaponItemData.attackMinValue = intAttackMin;
                        thisScreen.InventorySlotItem.WeaponItemData.attackMaxValue = intAttackMax;
                        // Only stars 1 to 6 set a grade; any other count leaves the grade copied
                        // from the cloned weapon.
                        if (intStar == 1)
                            thisScreen.InventorySlotItem.WeaponItemData.itemGrade = WeaponItem.ItemGrade.ONESTAR;
                        else if (intStar == 2)
                            thisScreen.InventorySlotItem.WeaponItemData.itemGrade = WeaponItem.ItemGrade.TWOSTAR;
                        else if (intStar == 3)
                            thisScreen.InventorySlotItem.WeaponItemData.itemGrade = WeaponItem.ItemGrade.THREESTAR;
                        else if (intStar == 4)
                            thisScreen.InventorySlotItem.WeaponItemData.itemGrade = WeaponItem.ItemGrade.FOURSTAR;
                        else if (intStar == 5)
                            thisScreen.InventorySlotItem.WeaponItemData.itemGrade = WeaponItem.ItemGrade.FIVESTAR;
                        else if (intStar == 6)
                            thisScreen.InventorySlotItem.WeaponItemData.itemGrade = WeaponItem.ItemGrade.SIXSTAR;
                        // A required level that is not a number makes int.Parse throw. The catch
                        // returns it, but the UI changes made above remain.
                        thisScreen.InventorySlotItem.WeaponItemData.requiredLevel = int.Parse(strReqLevel);

                        // The weapon sprite is looked up in the weapon bundle by the equipment
                        // name from the answer.
                        thisScreen.InventorySlotItem.ItemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/weaponbundle", GameInformation.weaponBundleVersion,
                            strEquipment);
                        thisScreen.InventorySlotItem.ItemSprite.color = Color.white;
                        // The attack label only shows "???", and the real range is kept in
                        // inventorySlotItemAttackMin as min~max text. Stats of 120 and 150 give
                        // "120~150".
                        if (thisScreen.InventorySlotItem.WeaponContainer != null) {
                            thisScreen.InventorySlotItem.WeaponContainer.gameObject.SetActive(true);
                            thisScreen.InventorySlotItem.AdvanceArrowSpriteZero.gameObject.SetActive(true);
                            thisScreen.InventorySlotItem.WeaponAttackMinValueLabel.text = "???";
                            thisScreen.inventorySlotItemAttackMin = intAttackMin + "~" + intAttackMax;
                        }
                    } else if (Inventory_Type == 2) {
                        // For armor, Stat1 is the defence value, and no second stat is read.
                        int intDef = result["stat_preview"]["Stat1"].AsInt;

                        thisScreen.InventorySlotItem.ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, BlackSmith_Instance.GetCategory(intStar));
                        thisScreen.InventorySlotItem.ItemCategorySprite.color = Color.white;


                        // As for weapons, the armor preview is a clone of the upgrade slot's armor
                        // with its name, defence, grade and required level replaced from the
                        // answer.
                        thisScreen.InventorySlotItem.ArmorItemData = ObjectCloner.Clone<ArmorItem>(thisScreen.UpgradeSlotItem.ArmorItemData);
                        thisScreen.InventorySlotItem.ArmorItemData.itemName = strEquipment;
                        thisScreen.InventorySlotItem.ArmorItemData.defValue = intDef;
                        if (intStar == 1)
                            thisScreen.InventorySlotItem.ArmorItemData.itemGrade = ArmorItem.ItemGrade.ONESTAR;
                        else if (intStar == 2)
                            thisScreen.InventorySlotItem.ArmorItemData.itemGrade = ArmorItem.ItemGrade.TWOSTAR;
                        else if (intStar == 3)
                            thisScreen.InventorySlotItem.ArmorItemData.itemGrade = ArmorItem.ItemGrade.THREESTAR;
                        else if (intStar == 4)
                            thisScreen.InventorySlotItem.ArmorItemData.itemGrade = ArmorItem.ItemGrade.FOURSTAR;
                        else if (intStar == 5)
                            thisScreen.InventorySlotItem.ArmorItemData.itemGrade = ArmorItem.ItemGrade.FIVESTAR;
                        else if (intStar == 6)
                            thisScreen.InventorySlotItem.ArmorItemData.itemGrade = ArmorItem.ItemGrade.SIXSTAR;
                        thisScreen.InventorySlotItem.ArmorItemData.requiredLevel = int.Parse(strReqLevel);

                        // A CharacterPlayer value of 0 takes the sprite from the male armor
                        // bundle; any other value uses the female one. Both are looked up by the
                        // equipment name.
                        if (GameInformation.CharacterPlayer == 0)
                            thisScreen.InventorySlotItem.ItemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/malearmoritembundle", GameInformation.malearmoritemBundleVersion, strEquipment);
                        else
                            thisScreen.InventorySlotItem.ItemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/femalearmoritembundle", GameInformation.femaleArmorItemBundleVersion,
                                strEquipment);
                        thisScreen.InventorySlotItem.ItemSprite.color = Color.white;

                        thisScreen.InventorySlotItem.ItemSprite.gameObject.SetActive(true);
                        thisScreen.InventorySlotItem.itemNameLabel.gameObject.SetActive(true);
                        // The defence label only shows "???", and the value itself is kept as text
                        // in inventorySlotItemDef. A defence of 85 is stored as "85".
                        if (thisScreen.InventorySlotItem.ArmorContainer != null) {
                            thisScreen.InventorySlotItem.ArmorContainer.gameObject.SetActive(true);
                            thisScreen.InventorySlotItem.AdvanceArrowSpriteZero.gameObject.SetActive(true);
                            thisScreen.InventorySlotItem.ArmorDefValueLabel.text = "???";
                            thisScreen.inventorySlotItemDef = intDef.ToString();
                        }
                    }

                    return null;
                } catch (Exception ex) {
                    return ex;
                }
            }));
        }
    }
    public partial class renewBlackSmith : BlackSmith_Instance {
        /// <summary>
        /// Fuses the item in the fusion screen's upgrade slot with the chosen rank-up and level-up
        /// tokens (the request the stat preview describes). On success the answer's Gold is the
        /// player's gold, the item and material tabs are marked for a reload and the screen
        /// closes; otherwise the start button works again.
        /// </summary>
        public override IEnumerator StartFusionAction() {
            BlacksmithFusionScreen thisScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithFusionSystemPanel") as BlacksmithFusionScreen;

            string url = "https://www.game-server.example/DatabasePhp/Generate_Items/Blacksmith/StarGradeUpgrading/Fusion/renew_Fusion_Equipment.php";

            WWWForm form = new WWWForm();
            form.AddField("uuid", GameInformation.UserUniqueID);
            // The star and level fields are sent as 1 or 0 from the token flags, while both token
            // IDs and the shield ID are always sent.
            form.AddField("invenID", thisScreen.Item_ID);
            form.AddField("invenType", thisScreen.Inventory_Type);
            form.AddField("star", thisScreen.hasRankUpToken ? 1 : 0);
            form.AddField("level", thisScreen.hasLevelUpToken ? 1 : 0);
            form.AddField("rankToken", thisScreen.RankUp_Token_ID);
            form.AddField("levelToken", thisScreen.LevelUp_Token_ID);
            form.AddField("shield", thisScreen.Shield_ID);

            // fused is set only after a retCode of 1 or more and the gold update. Error codes,
            // unreadable answers and exceptions therefore all leave it false.
            bool fused = false;
            WWWUtility utility = new WWWUtility();
            yield return StartCoroutine(utility.CreateWWW(url, form, EchoData => {
                try {
                    var result = JSON.Parse(EchoData);
                    int intRetCode = result["fusionEquipment"]["retCode"].AsInt;
                    if (intRetCode < 1) {
                        return new Exception(utility.ErrorString(intRetCode));
                    }
                    // The player's gold is replaced by the server's total, not adjusted by a cost.
                    GameInformation.PlayerGold = result["fusionEquipment"]["Gold"].AsInt;
                    fused = true;
                    return null;
                } catch (Exception ex) {
                    return ex;
                }
            }));

            // The fusion result is handled only after the request has finished, and this coroutine
            // waits for FusionDone to complete.
            yield return StartCoroutine(FusionDone(thisScreen, fused));
        }
    }

    /// <summary>
    /// What both back ends do after a fusion answer.
    /// </summary>
    private static IEnumerator FusionDone(BlacksmithFusionScreen thisScreen, bool fused) {
        // On failure the start button is made clickable again and nothing else changes: no tab is
        // marked for reload and the screen stays open.
        if (!fused) {
            thisScreen.startButton.GetComponent<Button>().interactable = true;
            yield break;
        }
        // Inventory type 1 marks the weapon tab for a reload, and any other type marks the armor
        // tab. The material tab is marked in both cases.
        if (thisScreen.Inventory_Type == 1) {
            InventoryDataHandler.Instance.FirstLoadWeapon = false;
        } else {
            InventoryDataHandler.Instance.FirstLoadArmor = false;
        }
        InventoryDataHandler.Instance.FirstLoadMaterial = false;
        // The screen's Back coroutine is awaited, so this one ends only after the fusion screen
        // has finished closing.
        yield return StartCoroutine(thisScreen.Back());
    }
}
