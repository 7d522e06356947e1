/*
 * Three coroutines post signed forms to blacksmith server scripts and turn the plain-text replies
 * into screen updates: a limit break on an item, a stat preview of a fused item, and the fusion
 * itself. Each builds the same codec value with GameInformation.Md5Sum from the player id, the
 * character and timerLoadingScreen.key_val. Each finds the panels it works on through
 * UIScreenManager by name and uses them without a null check, so those panels must already be
 * active when the coroutine runs. On a network error every coroutine starts itself again and waits
 * for that new run. Replies are short codes or '+'-separated fields; the preview fills the fusion
 * screen's InventorySlotItem, and StartFusionAction passes its result to FusionDone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Firebase;
using Firebase.Messaging;
using UnityEngine;
using UnityEngine.UI;

public static partial class ServerFunction
{
	public partial class OLDBlackSmith: BlackSmith_Instance
	{

		/// <summary>
		/// Sends one limit-break request for the item mainID, using the recipe item recipeID, and
		/// plays the result on BlacksmithAdvancePanel. Reply "0" runs the success sequence with the
		/// new item, "5" the same sequence with the item as it was, and "1" to "4" show an error
		/// message. After any reply, the shared tail at the end shows the confirm panel, resets the
		/// advance screen and reloads currency and material inventory.
		/// </summary>
		public override IEnumerator LimitBreakEquipmeint(int mainID, int recipeID, bool isShield, int inventoryType)
		{
			// The screen is looked up before the request and kept in a local for use after the
			// wait. Every reply branch uses it without a null check, so BlacksmithAdvancePanel
			// must be the active screen when this coroutine starts.
			BlacksmithAdvanceScreen AdvancedScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithAdvancePanel") as BlacksmithAdvanceScreen;
			// The loading panel stays up through the request and through any network retries. It
			// is closed only after a reply arrives.
			UIScreenManager.Instance.Show("LoadingWindowPanel2");
			// The form field takes an int, so the shield flag is sent as 1 for true and 0 for
			// false.
			int intShield = 0;
			if (isShield)
			{
				intShield = 1;
			}

			// The codec is a hash of the player id, the character and the current key_val. It is
			// sent alongside the idnum and chargen values it was built from.
			string passcode = timerLoadingScreen.key_val;
			string wooops = GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode;
			string code = GameInformation.Md5Sum(wooops);

			string LimitBreak_Equipment_Url = "https://www.belretor.com/DatabasePhp/Generate_Items/Blacksmith/StarGradeUpgrading/LimitBreaking_Equipment.php";
			WWWForm LimitBreak_Equipment_Form = new WWWForm();
			LimitBreak_Equipment_Form.AddField("idnum", GameInformation.UserIDRandNumber);
			LimitBreak_Equipment_Form.AddField("chargen", GameInformation.CharacterPlayer);
			LimitBreak_Equipment_Form.AddField("codec", code);
			LimitBreak_Equipment_Form.AddField("main_inventoryID", mainID);
			LimitBreak_Equipment_Form.AddField("recipe_inventoryID", recipeID);
			LimitBreak_Equipment_Form.AddField("isShield", intShield);
			LimitBreak_Equipment_Form.AddField("inventType", inventoryType);
			// Yielding the legacy WWW object suspends the coroutine until the POST completes or
			// fails.
			WWW LimitBreak_Equipment_post = new WWW(LimitBreak_Equipment_Url, LimitBreak_Equipment_Form);
			yield return LimitBreak_Equipment_post;

			// On a transport error a fresh run starts with the same arguments, and this run waits
			// for it. The yield break stops this run from reaching the shared tail as well, so the
			// tail runs once, in the run that got a reply.
			if (LimitBreak_Equipment_post.error != null)
			{
				yield return StartCoroutine(LimitBreakEquipmeint(mainID, recipeID, isShield, inventoryType));
				yield break;
			}
			else
			{
				// The loading panel closes before the reply is checked, so it also closes for
				// codes that no branch matches.
				LoadingWindowScreen LWS = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
				if (LWS != null)
				{
					LWS.OnBack();
				}

				// equipmentScreen is optional and is updated only when EquipmentPanel is active.
				// inventoryScreen is needed by the material reload in the shared tail.
				InventorySystemScreen inventoryScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
				EquipmentScreen equipmentScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
				Debug.Log("Text:" + LimitBreak_Equipment_post.text);
				// Replies are matched as exact strings. Any other text, including a code with
				// surrounding whitespace, matches no branch, and only the shared tail runs.
				if (LimitBreak_Equipment_post.text == "0")
				{
					AdvancedScreen.slotAnimation.gameObject.SetActive(false);

					// While the lobby HUD is active, the Text on the first child of the lobby's
					// stamina canvas is disabled. This method does not turn it back on.
					LobbyHUDScreen LHUD = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
					if (LHUD != null)
					{
						LobbyGenerator.Instance.staminaCanvas.transform.GetChild(0).GetComponent<Text>().enabled = false;
					}

					UIScreenManager.Instance.Show("UpgradeSucessPanel");

					SoundManager.Instance.PlaySFX("UpgradeSuccess", false, 0.0f, 1.0f, -1);

					// This lookup runs right after Show. It relies on the success panel becoming
					// active at once, because the branches below use it without a null check.
					UpgradeSucessScreen upgradeSucessScreen = UIScreenManager.Instance.GetActiveScreen("UpgradeSucessPanel") as UpgradeSucessScreen;
					// The weapon branch is tested first. An item that has neither weapon nor armor
					// data skips both branches and only gets the light effect and the result
					// animation below.
					if (AdvancedScreen.UpgradeSlotItem.WeaponItemData != null)
					{
						// The working Weapon gets the advanced item id while keeping the price of
						// the weapon being upgraded.
						AdvancedScreen.Weapon.itemID = AdvancedScreen.Advancing_ID;
						AdvancedScreen.Weapon.itemPrice = AdvancedScreen.UpgradeSlotItem.WeaponItemData.itemPrice;
						// The animation slot is reset and re-initialized before it is given the
						// ObjectCloner.Clone result of the end-product data from
						// InventorySlotItem.
						AdvancedScreen.slotAnimation.ResetData();
						AdvancedScreen.slotAnimation.InitializeDefaultSlot();
						WeaponItem weapon = ObjectCloner.Clone(AdvancedScreen.InventorySlotItem.WeaponItemData);
						AdvancedScreen.slotAnimation.WeaponItemData = weapon;

						// Worn gear changes only when the upgraded item was equipped. The data
						// handler's weapon slot then takes the updated Weapon, and the equipment
						// panel is redrawn if it is open.
						if (AdvancedScreen.UpgradeSlotItem.WeaponItemData.itemStatus == WeaponItem.ItemStatus.EQUIPPED)
						{
							EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData = AdvancedScreen.Weapon;
							if (equipmentScreen != null)
							{
								equipmentScreen.Weaponslot.WeaponItemData = AdvancedScreen.Weapon;
								equipmentScreen.SetEquipmentScreen(false);
							}
						}

						// The result panel puts the old stat on upgradeSlot, read from
						// UpgradeSlotItem, and the new stat on endProductSlot, read from
						// InventorySlotItem. For example, labels reading 40 and 52 appear as the
						// before and after values.
						upgradeSucessScreen.upgradeSlot.weaponContainer.gameObject.SetActive(true);
						upgradeSucessScreen.upgradeSlot.weaponAttackMinValueLabel.text = AdvancedScreen.UpgradeSlotItem.weaponAttackMinValueLabel.text;
						upgradeSucessScreen.endProductSlot.advanceArrowSpriteZero.gameObject.SetActive(true);
						upgradeSucessScreen.endProductSlot.weaponContainer.gameObject.SetActive(true);
						upgradeSucessScreen.endProductSlot.weaponAttackMinValueLabel.text = AdvancedScreen.InventorySlotItem.WeaponAttackMinValueLabel.text;
					}
					else if (AdvancedScreen.UpgradeSlotItem.ArmorItemData != null)
					{
						AdvancedScreen.slotAnimation.ResetData();
						AdvancedScreen.slotAnimation.InitializeDefaultSlot();
						// Equipped armor goes into the handler slot that matches its itemType.
						// Only SHIRT, GAUNTLET, PANTS and SHOES have a slot here, so unequipped
						// armor or any other type leaves worn gear unchanged. The animation and
						// labels below are set either way.
						if (AdvancedScreen.UpgradeSlotItem.ArmorItemData.itemStatus == ArmorItem.ItemStatus.EQUIPPED && AdvancedScreen.UpgradeSlotItem.ArmorItemData.itemType == ArmorItem.ItemType.SHIRT)
						{
							EquipmentDataHandlerVer2.Instance.ShirtSlot.ShirtItemData = AdvancedScreen.Armor;
							if (equipmentScreen != null)
							{
								equipmentScreen.ShirtSlot.ShirtItemData = AdvancedScreen.Armor;
								equipmentScreen.SetEquipmentScreen(false);
							}
						}
						else if (AdvancedScreen.UpgradeSlotItem.ArmorItemData.itemStatus == ArmorItem.ItemStatus.EQUIPPED && AdvancedScreen.UpgradeSlotItem.ArmorItemData.itemType == ArmorItem.ItemType.GAUNTLET)
						{
							EquipmentDataHandlerVer2.Instance.GauntletSlot.GauntletItemData = AdvancedScreen.Armor;
							if (equipmentScreen != null)
							{
								equipmentScreen.GauntletSlot.GauntletItemData = AdvancedScreen.Armor;
								equipmentScreen.SetEquipmentScreen(false);
							}
						}
						else if (AdvancedScreen.UpgradeSlotItem.ArmorItemData.itemStatus == ArmorItem.ItemStatus.EQUIPPED && AdvancedScreen.UpgradeSlotItem.ArmorItemData.itemType == ArmorItem.ItemType.PANTS)
						{
							EquipmentDataHandlerVer2.Instance.PantsSlot.PantsItemData = AdvancedScreen.Armor;
							if (equipmentScreen != null)
							{
								equipmentScreen.PantsSlot.PantsItemData = AdvancedScreen.Armor;
								equipmentScreen.SetEquipmentScreen(false);
							}
						}
						else if (AdvancedScreen.UpgradeSlotItem.ArmorItemData.itemStatus == ArmorItem.ItemStatus.EQUIPPED && AdvancedScreen.UpgradeSlotItem.ArmorItemData.itemType == ArmorItem.ItemType.SHOES)
						{
							EquipmentDataHandlerVer2.Instance.ShoesSlot.ShoesItemData = AdvancedScreen.Armor;
							if (equipmentScreen != null)
							{
								equipmentScreen.ShoesSlot.ShoesItemData = AdvancedScreen.Armor;
								equipmentScreen.SetEquipmentScreen(false);
							}
						}
						ArmorItem armor = ObjectCloner.Clone(AdvancedScreen.InventorySlotItem.ArmorItemData);
						AdvancedScreen.slotAnimation.ArmorItemData = armor;

						upgradeSucessScreen.upgradeSlot.armorContainer.gameObject.SetActive(true);
						upgradeSucessScreen.upgradeSlot.armorDefValueLabel.text = AdvancedScreen.UpgradeSlotItem.armorDefValueLabel.text;
						upgradeSucessScreen.endProductSlot.advanceArrowSpriteZero.gameObject.SetActive(true);
						upgradeSucessScreen.endProductSlot.armorContainer.gameObject.SetActive(true);
						upgradeSucessScreen.endProductSlot.armorDefValueLabel.text = AdvancedScreen.InventorySlotItem.armorDefValueLabel.text;
					}
					AdvancedScreen.slotAnimation.gameObject.SetActive(false);
					SoundManager.Instance.PlaySFX("UpgradeSuccess", false, 0.0f, 1.0f, -1);
					// The success panel is set up from the end-product slot. The failure path
					// instead passes UpgradeSlotItem to InitializeAdvanceSlotFailed.
					upgradeSucessScreen.InitializeAdvanceSlotSuccess(AdvancedScreen.InventorySlotItem);
					// The light effect stays visible for exactly the duration of its "Enhancement
					// light effects" animation, read from the skeleton data. After that,
					// CompleteAnim is awaited with true to mark a success.
					AdvancedScreen.advancingAnimationLightEffects.gameObject.SetActive(true);
					yield return new WaitForSeconds(AdvancedScreen.advancingAnimationLightEffects.skeletonDataAsset.GetSkeletonData(true).FindAnimation("Enhancement light effects").duration);
					AdvancedScreen.advancingAnimationLightEffects.gameObject.SetActive(false);
					yield return StartCoroutine(upgradeSucessScreen.CompleteAnim("Enhancement light effects", true));
				}
				else if (LimitBreak_Equipment_post.text == "1" || LimitBreak_Equipment_post.text == "3")
				{
					// Codes "1" and "3" share one message. None of the error codes change item,
					// equipment or animation data before the shared tail runs.
					UIScreenManager.Instance.Show("DynamicErrorPanel");
					DynamicErrorScreen EDS = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
					EDS.InitializeMessage("erro db");
				}
				else if (LimitBreak_Equipment_post.text == "2")
				{
					UIScreenManager.Instance.Show("DynamicErrorPanel");
					DynamicErrorScreen EDS = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
					EDS.InitializeMessage("insufficient requirements");
				}
				else if (LimitBreak_Equipment_post.text == "4")
				{
					UIScreenManager.Instance.Show("DynamicErrorPanel");
					DynamicErrorScreen EDS = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
					EDS.InitializeMessage("error code");
				}
				else if (LimitBreak_Equipment_post.text == "5")
				{
					// Code "5" runs the same panel, sound and light-effect sequence as success,
					// but it shows the item as it was before the attempt.
					AdvancedScreen.slotAnimation.gameObject.SetActive(false);

					LobbyHUDScreen LHUD = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
					if (LHUD != null)
					{
						LobbyGenerator.Instance.staminaCanvas.transform.GetChild(0).GetComponent<Text>().enabled = false;
					}

					UIScreenManager.Instance.Show("UpgradeSucessPanel");

					SoundManager.Instance.PlaySFX("UpgradeSuccess", false, 0.0f, 1.0f, -1);

					UpgradeSucessScreen upgradeSucessScreen = UIScreenManager.Instance.GetActiveScreen("UpgradeSucessPanel") as UpgradeSucessScreen;
					upgradeSucessScreen.InitializeAdvanceSlotFailed(AdvancedScreen.UpgradeSlotItem);
					// Unlike the success branch, this branch also requires a non-empty itemName. A
					// slot that holds a data object with a blank name therefore skips the slot and
					// label updates.
					if (AdvancedScreen.UpgradeSlotItem.WeaponItemData != null && !string.IsNullOrEmpty(AdvancedScreen.UpgradeSlotItem.WeaponItemData.itemName))
					{
						AdvancedScreen.slotAnimation.ResetData();
						AdvancedScreen.slotAnimation.InitializeDefaultSlot();
						WeaponItem weapon = ObjectCloner.Clone(AdvancedScreen.InventorySlotItem.WeaponItemData);
						AdvancedScreen.slotAnimation.WeaponItemData = weapon;

						if (AdvancedScreen.UpgradeSlotItem.WeaponItemData.itemStatus == WeaponItem.ItemStatus.EQUIPPED)
						{
							// Equipped gear is set back to the UpgradeSlotItem data, which is the
							// item before the attempt, rather than to the screen's Weapon.
							EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData = AdvancedScreen.UpgradeSlotItem.WeaponItemData;
						}

						upgradeSucessScreen.upgradeSlot.weaponContainer.gameObject.SetActive(true);
						upgradeSucessScreen.upgradeSlot.weaponAttackMinValueLabel.text = AdvancedScreen.UpgradeSlotItem.weaponAttackMinValueLabel.text;
						upgradeSucessScreen.endProductSlot.advanceArrowSpriteZero.gameObject.SetActive(true);
						upgradeSucessScreen.endProductSlot.weaponContainer.gameObject.SetActive(true);
						// Both labels here come from UpgradeSlotItem, so the before and after
						// values match on a failed attempt.
						upgradeSucessScreen.endProductSlot.weaponAttackMinValueLabel.text = AdvancedScreen.UpgradeSlotItem.weaponAttackMinValueLabel.text;
					}
					else if (AdvancedScreen.UpgradeSlotItem.ArmorItemData != null && !string.IsNullOrEmpty(AdvancedScreen.UpgradeSlotItem.ArmorItemData.itemName))
					{
						AdvancedScreen.slotAnimation.ResetData();
						AdvancedScreen.slotAnimation.InitializeDefaultSlot();
						// As on success, only equipped SHIRT, GAUNTLET, PANTS and SHOES armor is
						// written back. Here the slot receives the original UpgradeSlotItem data,
						// and the equipment panel is not redrawn.
						if (AdvancedScreen.UpgradeSlotItem.ArmorItemData.itemStatus == ArmorItem.ItemStatus.EQUIPPED && AdvancedScreen.UpgradeSlotItem.ArmorItemData.itemType == ArmorItem.ItemType.SHIRT)
						{
							EquipmentDataHandlerVer2.Instance.ShirtSlot.ShirtItemData = AdvancedScreen.UpgradeSlotItem.ArmorItemData;
						}
						else if (AdvancedScreen.UpgradeSlotItem.ArmorItemData.itemStatus == ArmorItem.ItemStatus.EQUIPPED && AdvancedScreen.UpgradeSlotItem.ArmorItemData.itemType == ArmorItem.ItemType.GAUNTLET)
						{
							EquipmentDataHandlerVer2.Instance.GauntletSlot.GauntletItemData = AdvancedScreen.UpgradeSlotItem.ArmorItemData;
						}
						else if (AdvancedScreen.UpgradeSlotItem.ArmorItemData.itemStatus == ArmorItem.ItemStatus.EQUIPPED && AdvancedScreen.UpgradeSlotItem.ArmorItemData.itemType == ArmorItem.ItemType.PANTS)
						{
							EquipmentDataHandlerVer2.Instance.PantsSlot.PantsItemData = AdvancedScreen.UpgradeSlotItem.ArmorItemData;
						}
						else if (AdvancedScreen.UpgradeSlotItem.ArmorItemData.itemStatus == ArmorItem.ItemStatus.EQUIPPED && AdvancedScreen.UpgradeSlotItem.ArmorItemData.itemType == ArmorItem.ItemType.SHOES)
						{
							EquipmentDataHandlerVer2.Instance.ShoesSlot.ShoesItemData = AdvancedScreen.UpgradeSlotItem.ArmorItemData;
						}
						ArmorItem armor = ObjectCloner.Clone(AdvancedScreen.InventorySlotItem.ArmorItemData);
						AdvancedScreen.slotAnimation.ArmorItemData = armor;

						upgradeSucessScreen.upgradeSlot.armorContainer.gameObject.SetActive(true);
						upgradeSucessScreen.upgradeSlot.armorDefValueLabel.text = AdvancedScreen.UpgradeSlotItem.armorDefValueLabel.text;
						upgradeSucessScreen.endProductSlot.advanceArrowSpriteZero.gameObject.SetActive(true);
						upgradeSucessScreen.endProductSlot.armorContainer.gameObject.SetActive(true);
						// As in the weapon branch, both defense labels show the original value.
						upgradeSucessScreen.endProductSlot.armorDefValueLabel.text = AdvancedScreen.UpgradeSlotItem.armorDefValueLabel.text;
					}
					AdvancedScreen.advancingAnimationLightEffects.gameObject.SetActive(true);
					yield return new WaitForSeconds(AdvancedScreen.advancingAnimationLightEffects.skeletonDataAsset.GetSkeletonData(true).FindAnimation("Enhancement light effects").duration);
					AdvancedScreen.advancingAnimationLightEffects.gameObject.SetActive(false);
					// CompleteAnim gets false here and true on the success path, and in both cases
					// it is awaited before the tail runs.
					yield return StartCoroutine(upgradeSucessScreen.CompleteAnim("Enhancement light effects", false));
				}
                // Shared tail: it runs after every reply code, including unmatched ones. Because
                // the animations above are awaited, it runs only after they have finished.
                UIScreenManager.Instance.Show("BlacksmithAdvanceConfirmPanel");
                // The advance screen is reset and its gold label cleared only after the result
                // sequence, so the data read above is still in place while it is shown.
                AdvancedScreen.ResetBlacksmithProcess();
                AdvancedScreen.GoldValue.text = null;
                // BackPanel must be active; its currency display is refreshed here.
                BackScreen BS = UIScreenManager.Instance.GetActiveScreen("BackPanel") as BackScreen;
                BS.InitializePlayerCurrency();
                // The material inventory reload is awaited last, with both arguments null. It
                // requires InventorySystemPanel to be active.
                yield return StartCoroutine(inventoryScreen.LoadMaterialInventoryData(null, null));
            }

		}

        /// <summary>
        /// Requests the stats of the item that fusing Item_ID would produce, passing the rank and
        /// level token values as star and level. The result is drawn into the fusion screen's
        /// InventorySlotItem. The stat labels show "???", while the real stats go into string
        /// fields on the screen.
        /// </summary>
        public override IEnumerator GenerateEndProductV2(int Item_ID, int intRankToken, int intLevelToken, int Inventory_Type)
        {
            BlacksmithFusionScreen BlacksmithFusionSystem = UIScreenManager.Instance.GetActiveScreen("BlacksmithFusionSystemPanel") as BlacksmithFusionScreen;

            string passcode = timerLoadingScreen.key_val;
            string wooops = GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer + passcode;
            string code = GameInformation.Md5Sum(wooops);

            string FusionPreivew_Url = "https://www.belretor.com/DatabasePhp/Generate_Items/Blacksmith/StarGradeUpgrading/Fusion/Stat_Preivew.php";
            WWWForm FusionPreivew_Form = new WWWForm();
            FusionPreivew_Form.AddField("idnum", GameInformation.UserIDRandNumber);
            FusionPreivew_Form.AddField("chargen", GameInformation.CharacterPlayer);
            FusionPreivew_Form.AddField("codec", code);
            FusionPreivew_Form.AddField("inventoryID", Item_ID);
            FusionPreivew_Form.AddField("star", intRankToken);
            FusionPreivew_Form.AddField("level", intLevelToken);
            FusionPreivew_Form.AddField("inventType", Inventory_Type);
            WWW FusionPreivew_post = new WWW(FusionPreivew_Url, FusionPreivew_Form);
            yield return FusionPreivew_post;

            // On a network error the same request is sent again and awaited. Only the run that
            // gets a reply goes on to the parsing below.
            if (FusionPreivew_post.error != null)
            {
                yield return StartCoroutine(GenerateEndProductV2(Item_ID, intRankToken, intLevelToken, Inventory_Type));
                yield break;
            }
            else
            {
                // ForceHide runs for every reply, including "error" and "4". This coroutine closes
                // the loading panel but never opens it.
                UIScreenManager.Instance.ForceHide("LoadingWindowPanel2");

                // Replies "error" and "4" leave the fusion screen exactly as it was, apart from
                // the hidden loading panel.
                if (FusionPreivew_post.text == "error")
                {

                }
                else if (FusionPreivew_post.text == "4")
                {

                }
                else
                {
                    // The reply is '+'-separated: id, name, required level, rank, then the stats.
                    // For example, "1203+Blade+25+3+40+55" gives Equipment_ID 1203, name "Blade",
                    // level text "25", rank 3, and for a weapon an attack range of 40 to 55. Fewer
                    // fields than the branch reads, or a non-numeric value, throws.
                    string[] wtextchecker = FusionPreivew_post.text.Split('+');
                    BlacksmithFusionSystem.Equipment_ID = int.Parse(wtextchecker[0]);
                    string equipmentname = wtextchecker[1];
                    string equipmentlevelReq = wtextchecker[2];
                    int intRank = int.Parse(wtextchecker[3]);

                    InventorySystemScreen inventoryScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;

                    // Turns on the first intRank grade icons: rank 3 activates entries 0, 1 and 2,
                    // and rank 0 activates none. The list must hold at least intRank entries.
                    for (int i = 0; i < intRank; i++)
                    {
                        BlacksmithFusionSystem.InventorySlotItem.itemGradeSpriteList[i].gameObject.SetActive(true);
                    }

                    // The category background is looked up in the inner background bundle, under
                    // the name GetCategory returns for the rank.
                    BlacksmithFusionSystem.InventorySlotItem.ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.belretor.com/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, GetCategory(intRank));
                    BlacksmithFusionSystem.InventorySlotItem.ItemCategorySprite.color = Color.white;

                    BlacksmithFusionSystem.InventorySlotItem.ItemSprite.gameObject.SetActive(true);
                    BlacksmithFusionSystem.InventorySlotItem.itemNameLabel.gameObject.SetActive(true);
                    // The level label is the localized "Lvl." prefix followed by the raw level
                    // field. That field is parsed to an int only later, inside the weapon or armor
                    // branch.
                    BlacksmithFusionSystem.InventorySlotItem.requiredLevelLabel.text = Localization.Localize("Lvl.") + equipmentlevelReq;
                    #region For Weapon

                    // Inventory_Type 1 is treated as a weapon and 2 as armor. Any other value gets
                    // only the shared rank, category, name and level display above.
                    if (Inventory_Type == 1)
                    {
                        int attack_min = int.Parse(wtextchecker[4]);
                        int attack_max = int.Parse(wtextchecker[5]);

                        // The preview starts as a clone of UpgradeSlotItem's weapon, so fields the
                        // reply does not carry keep the source item's values. The name, attack
                        // range, grade and required level are then overwritten from the reply.
                        BlacksmithFusionSystem.InventorySlotItem.WeaponItemData = ObjectCloner.Clone(BlacksmithFusionSystem.UpgradeSlotItem.WeaponItemData);
                        BlacksmithFusionSystem.InventorySlotItem.WeaponItemData.itemName = equipmentname;
                        BlacksmithFusionSystem.InventorySlotItem.WeaponItemData.attackMinValue = attack_min;
                        BlacksmithFusionSystem.InventorySlotItem.WeaponItemData.attackMaxValue = attack_max;
                        // Ranks 1 to 6 map to ONESTAR through SIXSTAR. Any other rank leaves the
                        // grade that was cloned from the source item.
                        if (intRank == 1)
                        {
                            BlacksmithFusionSystem.InventorySlotItem.WeaponItemData.itemGrade = WeaponItem.ItemGrade.ONESTAR;
                        }
                        else if (intRank == 2)
                        {
                            BlacksmithFusionSystem.InventorySlotItem.WeaponItemData.itemGrade = WeaponItem.ItemGrade.TWOSTAR;
                        }
                        else if (intRank == 3)
                        {
                            BlacksmithFusionSystem.InventorySlotItem.WeaponItemData.itemGrade = WeaponItem.ItemGrade.THREESTAR;
                        }
                        else if (intRank == 4)
                        {
                            BlacksmithFusionSystem.InventorySlotItem.WeaponItemData.itemGrade = WeaponItem.ItemGrade.FOURSTAR;
                        }
                        else if (intRank == 5)
                        {
                            BlacksmithFusionSystem.InventorySlotItem.WeaponItemData.itemGrade = WeaponItem.ItemGrade.FIVESTAR;
                        }
                        else if (intRank == 6)
                        {
                            BlacksmithFusionSystem.InventorySlotItem.WeaponItemData.itemGrade = WeaponItem.ItemGrade.SIXSTAR;
                        }

                        BlacksmithFusionSystem.InventorySlotItem.WeaponItemData.requiredLevel = int.Parse(equipmentlevelReq);

                        // The sprite key is the item name from the reply, looked up in the weapon
                        // bundle at GameInformation.weaponBundleVersion.
                        BlacksmithFusionSystem.InventorySlotItem.ItemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.belretor.com/DatabasePhp/AssetBundles/NewVer3/weaponbundle", GameInformation.weaponBundleVersion, equipmentname);
                        BlacksmithFusionSystem.InventorySlotItem.ItemSprite.color = Color.white;
                        // The label shows "???" while the real range is stored as text, for
                        // example "40~55" for a 40 to 55 range. Without a WeaponContainer, neither
                        // the label nor the range field is set.
                        if (BlacksmithFusionSystem.InventorySlotItem.WeaponContainer != null)
                        {
                            BlacksmithFusionSystem.InventorySlotItem.WeaponContainer.gameObject.SetActive(true);
                            BlacksmithFusionSystem.InventorySlotItem.AdvanceArrowSpriteZero.gameObject.SetActive(true);
                            int intGemstoneSlot = BlacksmithFusionSystem.UpgradeSlotItem.WeaponItemData.maxGemstoneSlot;
                            BlacksmithFusionSystem.InventorySlotItem.WeaponAttackMinValueLabel.text = "???";
                            BlacksmithFusionSystem.inventorySlotItemAttackMin = attack_min.ToString() + "~" + attack_max.ToString();
                        }
                    }
                    #endregion
                    #region For armor
                    else if (Inventory_Type == 2)
                    {
                        // Armor replies carry a single stat, the defense value in the fifth field.
                        int intDef = int.Parse(wtextchecker[4]);
                        BlacksmithFusionSystem.InventorySlotItem.ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.belretor.com/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, GetCategory(intRank));
                        BlacksmithFusionSystem.InventorySlotItem.ItemCategorySprite.color = Color.white;
                        // As with weapons, the armor preview is a clone of the source armor, with
                        // its name, defense, grade and required level then replaced from the
                        // reply.
                        BlacksmithFusionSystem.InventorySlotItem.ArmorItemData = ObjectCloner.Clone(BlacksmithFusionSystem.UpgradeSlotItem.ArmorItemData);
                        BlacksmithFusionSystem.InventorySlotItem.ArmorItemData.itemName = equipmentname;
                        BlacksmithFusionSystem.InventorySlotItem.ArmorItemData.defValue = intDef;
                        // Same rank-to-grade mapping as for weapons; ranks outside 1 to 6 keep the
                        // cloned grade.
                        if (intRank == 1)
                        {
                            BlacksmithFusionSystem.InventorySlotItem.ArmorItemData.itemGrade = ArmorItem.ItemGrade.ONESTAR;
                        }
                        else if (intRank == 2)
                        {
                            BlacksmithFusionSystem.InventorySlotItem.ArmorItemData.itemGrade = ArmorItem.ItemGrade.TWOSTAR;
                        }
                        else if (intRank == 3)
                        {
                            BlacksmithFusionSystem.InventorySlotItem.ArmorItemData.itemGrade = ArmorItem.ItemGrade.THREESTAR;
                        }
                        else if (intRank == 4)
                        {
                            BlacksmithFusionSystem.InventorySlotItem.ArmorItemData.itemGrade = ArmorItem.ItemGrade.FOURSTAR;
                        }
                        else if (intRank == 5)
                        {
                            BlacksmithFusionSystem.InventorySlotItem.ArmorItemData.itemGrade = ArmorItem.ItemGrade.FIVESTAR;
                        }
                        else if (intRank == 6)
                        {
                            BlacksmithFusionSystem.InventorySlotItem.ArmorItemData.itemGrade = ArmorItem.ItemGrade.SIXSTAR;
                        }
                        BlacksmithFusionSystem.InventorySlotItem.ArmorItemData.requiredLevel = int.Parse(equipmentlevelReq);
                        // The armor sprite bundle depends on the character: CharacterPlayer 0 uses
                        // the first bundle with its version, and any other value uses the second.
                        if (GameInformation.CharacterPlayer == 0)
                        {
                            BlacksmithFusionSystem.InventorySlotItem.ItemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.belretor.com/DatabasePhp/AssetBundles/NewVer3/malearmoritembundle", GameInformation.malearmoritemBundleVersion, equipmentname);
                        }
                        else
                        {
                            BlacksmithFusionSystem.InventorySlotItem.ItemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.belretor.com/DatabasePhp/AssetBundles/NewVer3/femalearmoritembundle", GameInformation.femaleArmorItemBundleVersion, equipmentname);
                        }

                        BlacksmithFusionSystem.InventorySlotItem.ItemSprite.color = Color.white;
                        BlacksmithFusionSystem.InventorySlotItem.ItemSprite.gameObject.SetActive(true);
                        BlacksmithFusionSystem.InventorySlotItem.itemNameLabel.gameObject.SetActive(true);
                        // The defense is stored as text, for example "37", while the label shows
                        // "???". Without an ArmorContainer, neither is set.
                        if (BlacksmithFusionSystem.InventorySlotItem.ArmorContainer != null)
                        {
                            BlacksmithFusionSystem.InventorySlotItem.ArmorContainer.gameObject.SetActive(true);
                            BlacksmithFusionSystem.InventorySlotItem.AdvanceArrowSpriteZero.gameObject.SetActive(true);
                            int intGemstoneSlot = BlacksmithFusionSystem.UpgradeSlotItem.ArmorItemData.maxGemstoneSlot;
                            BlacksmithFusionSystem.InventorySlotItem.ArmorDefValueLabel.text = "???";
                            BlacksmithFusionSystem.inventorySlotItemDef = intDef.ToString();
                        }
                    }
                    #endregion
                }
            }
        }
    }
	public partial class OLDBlackSmith : BlackSmith_Instance
	{
		/// <summary>
		/// renewBlackSmith.StartFusionAction on the md5-signed page: the answer is the player's
		/// gold on success, "2" a rejected code, "3" a database error, "4" not enough gold.
		/// </summary>
		public override IEnumerator StartFusionAction()
		{
			// The fusion panel must be active. Its Item_ID, Inventory_Type, token flags, token ids
			// and Shield_ID are read straight into the form, so they must be set before this runs.
			BlacksmithFusionScreen thisScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithFusionSystemPanel") as BlacksmithFusionScreen;

			string passcode = timerLoadingScreen.key_val;
			string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
			string url = "https://www.game-server.example/DatabasePhp/Generate_Items/Blacksmith/StarGradeUpgrading/Fusion/Fusion_Equipment.php";

			WWWForm form = new WWWForm();
			form.AddField("idnum", GameInformation.UserIDRandNumber);
			form.AddField("chargen", GameInformation.CharacterPlayer);
			form.AddField("codec", code);
			form.AddField("invenID", thisScreen.Item_ID);
			form.AddField("invenType", thisScreen.Inventory_Type);
			// The two token flags are sent as 1 or 0. The token ids and the shield id are sent
			// whatever the flags hold.
			form.AddField("star", thisScreen.hasRankUpToken ? 1 : 0);
			form.AddField("level", thisScreen.hasLevelUpToken ? 1 : 0);
			form.AddField("rankToken", thisScreen.RankUp_Token_ID);
			form.AddField("levelToken", thisScreen.LevelUp_Token_ID);
			form.AddField("shield", thisScreen.Shield_ID);
			WWW post = new WWW(url, form);
			yield return post;

			// On a network error a new run starts and is awaited. That run reads the screen's
			// fields again, so changes made to them in between are sent.
			if (post.error != null)
			{
				yield return StartCoroutine(StartFusionAction());
				yield break;
			}

			// fused stays false for every reply except the numeric one handled by the default
			// case.
			bool fused = false;
			switch (post.text)
			{
				// Neither code changes gold, and both still reach FusionDone with fused false.
				case "2":
				case "3":
					UIScreenManager.Instance.Show("DynamicErrorPanel");
					DynamicErrorScreen errorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
					errorScreen.InitializeMessage(post.text == "2" ? "Invalid Code" : "Database Error");
					break;
				// Code "4" shows the shared gold error popup instead of the dynamic error panel,
				// and it also reaches FusionDone with fused false.
				case "4":
					Error.GoldErrorPopup();
					break;
				// Any other reply is parsed as the new gold total. Non-numeric text, such as an
				// empty reply, makes int.Parse throw, and then FusionDone is never reached.
				default:
					GameInformation.PlayerGold = int.Parse(post.text);
					fused = true;
					break;
			}

			// FusionDone is awaited once per reply, and fused tells it which outcome to present.
			yield return StartCoroutine(FusionDone(thisScreen, fused));
		}
	}
}
