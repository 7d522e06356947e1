/*
 * Confirms a blacksmith fusion or advance, then applies its results to other screens, which it
 * looks up by panel name through UIScreenManager. OnConfirmButtonClick starts ConfirmAdvance when
 * the advance panel is active, or else ConfirmFusion when the fusion panel is active. Each
 * coroutine ends by calling OnBack, which hides this panel. ConfirmFusion reads isFusionSuccess,
 * which must be set before it runs. On success it moves the inventory slot's item into the upgrade
 * slot and, if that item is equipped, updates the equipment handler, the player's Spine skeleton
 * and the stat bonuses; on failure it spends one shield or level-up token, whose count is kept in
 * requirement label text. Both coroutines reload whichever inventory tab is open and wait for that
 * reload before going on.
 */
using System.Collections;
using UnityEngine;
using TMPro;

public class BlacksmithFusionConfirmScreen : ActiveScreen 
{
	private const string WEAPON_ARMOR_SILHOUETTE_STRING = "Weapon Armor Silhouette";

	[SerializeField]
	private TextMeshPro successLabel;
	public GameObject confirmButton;
	[SerializeField]
	private bool isFusionSuccess;

	/// <summary>
	/// Decides which path ConfirmFusion takes, so callers must set it before that coroutine starts.
	/// ConfirmFusion reads it twice: first to choose whether to replace the item, then to choose
	/// between a full token reset and spending one token.
	/// </summary>
	public bool IsFusionSuccess
	{
		get{ return isFusionSuccess; }
		set{ isFusionSuccess = value; }
	}

	public override void Show()
	{
		
		base.Show();
	}

	/// <summary>
	/// Closes this confirm panel, and when an upgrade-success panel is also open, cleans up after
	/// it. The fusion screen is looked up here but not used further in this method.
	/// </summary>
	public override void OnBack()
	{
		UpgradeSucessScreen upgradeSuccessScreen = UIScreenManager.Instance.GetActiveScreen("UpgradeSucessPanel") as UpgradeSucessScreen;
		UpgradeSuccessFusionScreen upgradeSuccessFusionScreen = UIScreenManager.Instance.GetActiveScreen("UpgradeSucessFusionPanel") as UpgradeSuccessFusionScreen;
		BlacksmithFusionScreen blacksmithFusionScreen = UIScreenManager.Instance.GetActiveScreen ("BlacksmithFusionSystemPanel") as BlacksmithFusionScreen;
			// Either success panel being open enters this branch, and the panel force-hidden
			// inside it is always the fusion success panel. The Text on the stamina canvas's first
			// child is re-enabled only when the lobby HUD is also active.
			if (upgradeSuccessScreen != null || upgradeSuccessFusionScreen != null){
				LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen ("LobbyHUDPanel") as LobbyHUDScreen;

				if (lobbyHUDScreen != null) {
					LobbyGenerator.Instance.staminaCanvas.transform.GetChild (0).GetComponent<UnityEngine.UI.Text> ().enabled = true;
				}
				UIScreenManager.Instance.ForceHide ("UpgradeSucessFusionPanel");
			} 
			// Runs on every call, whichever screens are open, so both confirm coroutines can end
			// with OnBack.
			UIScreenManager.Instance.ForceHide ("BlacksmithFusionConfirmPanel");
	}

	/// <summary>
	/// The tap sound plays on every click. If neither blacksmith panel is active, nothing else
	/// happens.
	/// </summary>
	public void OnConfirmButtonClick() 
	{
		SoundManager.Instance.PlaySFX("ButtonTap");
        BlacksmithAdvanceScreen blacksmithAdvanceScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithAdvancePanel") as BlacksmithAdvanceScreen;
        BlacksmithFusionScreen blacksmithFusionScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithFusionSystemPanel") as BlacksmithFusionScreen;

        // The advance screen is checked first, so if both panels are active the advance path wins
        // and ConfirmFusion is not started.
        if (blacksmithAdvanceScreen != null){
			StartCoroutine(ConfirmAdvance());

        }else if(blacksmithFusionScreen != null){
			StartCoroutine (ConfirmFusion ());
		}
	}

	/// <summary>
	/// The fusion screen and the inventory screen are used without null checks. This relies on
	/// OnConfirmButtonClick starting this coroutine only while the fusion panel is active, and on
	/// the inventory panel being active too.
	/// </summary>
	public IEnumerator ConfirmFusion()
	{
		InventorySystemScreen inventoryScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
		BlacksmithFusionScreen blacksmithFusionScreen = UIScreenManager.Instance.GetActiveScreen ("BlacksmithFusionSystemPanel") as BlacksmithFusionScreen;

		if(isFusionSuccess){
			// The upgrade slot is set back to its default first; the item-data checks below run
			// after this call.
			blacksmithFusionScreen.UpgradeSlotItem.InitializeDefaultSlot ();

			// These helpers are new for each run. gameStatsInfo gathers the bonus changes that
			// UpdateStatsInfo(false) then applies for this run.
			MeshPartsChanger meshPartsChanger = new MeshPartsChanger ();
			SlotNames slotNames = new SlotNames ();
			AttachmentNames attachmentNames = new AttachmentNames ();
			RegionNames regionNames = new RegionNames ();
			GameStatsInfo gameStatsInfo = new GameStatsInfo ();

			// Weapon data is checked before armor, so a slot that holds both is treated as a
			// weapon.
			if (blacksmithFusionScreen.UpgradeSlotItem.WeaponItemData != null) {
				InventoryDataHandler.Instance.FirstLoadWeapon = false;
				blacksmithFusionScreen.UpgradeSlotItem.UpgradeSlotState = UpgradeSlot.SlotState.FULL;
				// The old item is kept in a local because the slot's data is overwritten two lines
				// below. Its bonuses must still be removed later if the new item is equipped.
				WeaponItem oldWeaponItem = blacksmithFusionScreen.UpgradeSlotItem.WeaponItemData;
				// The item that comes back from ObjectCloner.Clone, built from the inventory
				// slot's item, becomes the upgrade slot's data and, if equipped, the equipment
				// handler's weapon.
				WeaponItem weaponItem = ObjectCloner.Clone<WeaponItem> (blacksmithFusionScreen.InventorySlotItem.WeaponItemData);
				blacksmithFusionScreen.UpgradeSlotItem.WeaponItemData = weaponItem;
				blacksmithFusionScreen.UpgradeSlotItem.InitializeUpgradeSlot ();

				// The equipped status read here belongs to the new item, which came from the
				// inventory slot, not to the item it replaces.
				if (blacksmithFusionScreen.UpgradeSlotItem.WeaponItemData.itemStatus == WeaponItem.ItemStatus.EQUIPPED) {
					GameObject playerObject = GameObject.FindGameObjectWithTag ("Player");

					// The same object is assigned to the equipment handler's weapon slot and to
					// the upgrade slot, so both refer to one WeaponItem.
					EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData = weaponItem;

					// The atlas is stored in GameInformation.SwordAtlas before ChangeEquipment
					// reads it back from there. It is loaded from the sword bundle by the current
					// bundle version and the new item's name.
					GameInformation.SwordAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/swordatlasassetbundle",
						GameInformation.swordAtlasAssetBundleVersion,
						weaponItem.itemName);

					// Swaps the sword attachment on the player's skeleton to the region from the
					// atlas just loaded. The player is found by the "Player" tag.
					meshPartsChanger.ChangeEquipment (
						playerObject.GetComponent<Spine.Unity.SkeletonAnimation> (),
						slotNames.SWORD,
						attachmentNames.SWORD,
						GameInformation.SwordAtlas,
						regionNames.SWORD,
						this);

					// The previous item's five bonuses are taken off first.
					gameStatsInfo.ReductionBonuses (oldWeaponItem.bonusOneName, oldWeaponItem.bonusOneStat);
					gameStatsInfo.ReductionBonuses (oldWeaponItem.bonusTwoName, oldWeaponItem.bonusTwoStat);
					gameStatsInfo.ReductionBonuses (oldWeaponItem.bonusThreeName, oldWeaponItem.bonusThreeStat);
					gameStatsInfo.ReductionBonuses (oldWeaponItem.bonusFourName, oldWeaponItem.bonusFourStat);
					gameStatsInfo.ReductionBonuses (oldWeaponItem.bonusFiveName, oldWeaponItem.bonusFiveStat);

					// After all five of the old item's bonuses are removed, the new item's five
					// name and stat pairs are added in the same order.
					gameStatsInfo.AdditionalBonuses (blacksmithFusionScreen.UpgradeSlotItem.WeaponItemData.bonusOneName, blacksmithFusionScreen.UpgradeSlotItem.WeaponItemData.bonusOneStat);
					gameStatsInfo.AdditionalBonuses (blacksmithFusionScreen.UpgradeSlotItem.WeaponItemData.bonusTwoName, blacksmithFusionScreen.UpgradeSlotItem.WeaponItemData.bonusTwoStat);
					gameStatsInfo.AdditionalBonuses (blacksmithFusionScreen.UpgradeSlotItem.WeaponItemData.bonusThreeName, blacksmithFusionScreen.UpgradeSlotItem.WeaponItemData.bonusThreeStat);
					gameStatsInfo.AdditionalBonuses (blacksmithFusionScreen.UpgradeSlotItem.WeaponItemData.bonusFourName, blacksmithFusionScreen.UpgradeSlotItem.WeaponItemData.bonusFourStat);
					gameStatsInfo.AdditionalBonuses (blacksmithFusionScreen.UpgradeSlotItem.WeaponItemData.bonusFiveName, blacksmithFusionScreen.UpgradeSlotItem.WeaponItemData.bonusFiveStat);
					// Called once, after all ten bonus calls, so the stats are updated a single
					// time with both the removals and the additions.
					gameStatsInfo.UpdateStatsInfo (false);
				}
			} else if (blacksmithFusionScreen.UpgradeSlotItem.ArmorItemData != null) {
				InventoryDataHandler.Instance.FirstLoadArmor = false;
				blacksmithFusionScreen.UpgradeSlotItem.UpgradeSlotState = UpgradeSlot.SlotState.FULL;
				ArmorItem oldArmorItem = blacksmithFusionScreen.UpgradeSlotItem.ArmorItemData;
				ArmorItem armorItemData = ObjectCloner.Clone<ArmorItem> (blacksmithFusionScreen.InventorySlotItem.ArmorItemData);
				blacksmithFusionScreen.UpgradeSlotItem.ArmorItemData = armorItemData;
				blacksmithFusionScreen.UpgradeSlotItem.InitializeUpgradeSlot ();

				if (blacksmithFusionScreen.UpgradeSlotItem.ArmorItemData.itemStatus == ArmorItem.ItemStatus.EQUIPPED) {
					GameObject playerObject = GameObject.FindGameObjectWithTag ("Player");
					// This skeleton is fetched once and shared by every item-type branch below.
					Spine.Unity.SkeletonAnimation skeletonAnim = playerObject.GetComponent<Spine.Unity.SkeletonAnimation> ();

					// Only gauntlets, pants, shirts and shoes change an equipment slot and the
					// skeleton. An armor type outside these four skips both but still has its
					// bonuses moved below.
					if (blacksmithFusionScreen.UpgradeSlotItem.ArmorItemData.itemType == ArmorItem.ItemType.GAUNTLET) {
						EquipmentDataHandlerVer2.Instance.GauntletSlot.GauntletItemData = armorItemData;

						// When CharacterPlayer is 0 the male atlas bundle and its version are
						// used; any other value uses the female bundle. Gauntlets use the same
						// slot, attachment and region names in both cases.
						if (GameInformation.CharacterPlayer == 0) {
							GameInformation.GlovestAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/maleatlasassetbundle",
								GameInformation.maleAtlasAssetBundleVersion,
								armorItemData.itemName);
							meshPartsChanger.ChangeEquipment (skeletonAnim, slotNames.GLOVES, attachmentNames.GLOVES, GameInformation.GlovestAtlas, regionNames.GLOVES, this);
						} else {
							GameInformation.GlovestAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/femaleatlasassetbundle",
								GameInformation.femaleAtlasAssetBundleVersion,
								armorItemData.itemName);
							meshPartsChanger.ChangeEquipment (skeletonAnim, slotNames.GLOVES, attachmentNames.GLOVES, GameInformation.GlovestAtlas, regionNames.GLOVES, this);
						}
					} else if (blacksmithFusionScreen.UpgradeSlotItem.ArmorItemData.itemType == ArmorItem.ItemType.PANTS) {
						EquipmentDataHandlerVer2.Instance.PantsSlot.PantsItemData = armorItemData;

						if (GameInformation.CharacterPlayer == 0) {
							// Unlike gauntlets, pants use separate male and female slot,
							// attachment and region names, so each case passes its own set along
							// with its bundle.
							GameInformation.ShortAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/maleatlasassetbundle",
								GameInformation.maleAtlasAssetBundleVersion,
								armorItemData.itemName);
							meshPartsChanger.ChangeEquipment (skeletonAnim, slotNames.SHORTMALE, attachmentNames.SHORTMALE, GameInformation.ShortAtlas, regionNames.SHORTMALE, this);
						} else {
							GameInformation.ShortAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/femaleatlasassetbundle",
								GameInformation.femaleAtlasAssetBundleVersion,
								armorItemData.itemName);
							meshPartsChanger.ChangeEquipment (skeletonAnim, slotNames.SHORTFEMALE, attachmentNames.SHORTFEMALE, GameInformation.ShortAtlas, regionNames.SHORTFEMALE, this);
						}
					} else if (blacksmithFusionScreen.UpgradeSlotItem.ArmorItemData.itemType == ArmorItem.ItemType.SHIRT) {
						EquipmentDataHandlerVer2.Instance.ShirtSlot.ShirtItemData = armorItemData;

						if (GameInformation.CharacterPlayer == 0) {
							// Shirts follow the same male and female split as pants, writing the
							// loaded atlas to GameInformation.ShirtAtlas before it is passed on.
							GameInformation.ShirtAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/maleatlasassetbundle",
								GameInformation.maleAtlasAssetBundleVersion,
								armorItemData.itemName);
							meshPartsChanger.ChangeEquipment (skeletonAnim, slotNames.SHIRTMALE, attachmentNames.SHIRTMALE, GameInformation.ShirtAtlas, regionNames.SHIRTMALE, this);
						} else {
							GameInformation.ShirtAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/femaleatlasassetbundle",
								GameInformation.femaleAtlasAssetBundleVersion,
								armorItemData.itemName);
							meshPartsChanger.ChangeEquipment (skeletonAnim, slotNames.SHIRTFEMALE, attachmentNames.SHIRTFEMALE, GameInformation.ShirtAtlas, regionNames.SHIRTFEMALE, this);
						}
					} else if (blacksmithFusionScreen.UpgradeSlotItem.ArmorItemData.itemType == ArmorItem.ItemType.SHOES) {
						EquipmentDataHandlerVer2.Instance.ShoesSlot.ShoesItemData = armorItemData;

						if (GameInformation.CharacterPlayer == 0) {
							// Shoes also split by character, storing the atlas in
							// GameInformation.BootsAtlas.
							GameInformation.BootsAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/maleatlasassetbundle",
								GameInformation.maleAtlasAssetBundleVersion,
								armorItemData.itemName);
							meshPartsChanger.ChangeEquipment (skeletonAnim, slotNames.BOOTSMALE, attachmentNames.BOOTSMALE, GameInformation.BootsAtlas, regionNames.BOOTSMALE, this);
						} else {
							GameInformation.BootsAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/femaleatlasassetbundle",
								GameInformation.femaleAtlasAssetBundleVersion,
								armorItemData.itemName);
							meshPartsChanger.ChangeEquipment (skeletonAnim, slotNames.BOOTSFEMALE, attachmentNames.BOOTSFEMALE, GameInformation.BootsAtlas, regionNames.BOOTSFEMALE, this);
						}
					}

					// These bonus calls sit outside the item-type chain but inside the equipped
					// check, so they run for any equipped armor.
					gameStatsInfo.ReductionBonuses (oldArmorItem.bonusOneName, oldArmorItem.bonusOneStat);
					gameStatsInfo.ReductionBonuses (oldArmorItem.bonusTwoName, oldArmorItem.bonusTwoStat);
					gameStatsInfo.ReductionBonuses (oldArmorItem.bonusThreeName, oldArmorItem.bonusThreeStat);
					gameStatsInfo.ReductionBonuses (oldArmorItem.bonusFourName, oldArmorItem.bonusFourStat);
					gameStatsInfo.ReductionBonuses (oldArmorItem.bonusFiveName, oldArmorItem.bonusFiveStat);

					gameStatsInfo.AdditionalBonuses (blacksmithFusionScreen.UpgradeSlotItem.ArmorItemData.bonusOneName, blacksmithFusionScreen.UpgradeSlotItem.ArmorItemData.bonusOneStat);
					gameStatsInfo.AdditionalBonuses (blacksmithFusionScreen.UpgradeSlotItem.ArmorItemData.bonusTwoName, blacksmithFusionScreen.UpgradeSlotItem.ArmorItemData.bonusTwoStat);
					gameStatsInfo.AdditionalBonuses (blacksmithFusionScreen.UpgradeSlotItem.ArmorItemData.bonusThreeName, blacksmithFusionScreen.UpgradeSlotItem.ArmorItemData.bonusThreeStat);
					gameStatsInfo.AdditionalBonuses (blacksmithFusionScreen.UpgradeSlotItem.ArmorItemData.bonusFourName, blacksmithFusionScreen.UpgradeSlotItem.ArmorItemData.bonusFourStat);
					gameStatsInfo.AdditionalBonuses (blacksmithFusionScreen.UpgradeSlotItem.ArmorItemData.bonusFiveName, blacksmithFusionScreen.UpgradeSlotItem.ArmorItemData.bonusFiveStat);
					gameStatsInfo.UpdateStatsInfo (false);
				}

			}
		}

		// On success, all three requirement flags are cleared and the token slots, their loaders
		// and the end product are reset, so the next fusion starts empty.
		if (isFusionSuccess) {
			blacksmithFusionScreen.hasRankUpToken = false;
			blacksmithFusionScreen.hasLevelUpToken = false;
			blacksmithFusionScreen.hasShield = false;

			blacksmithFusionScreen.LevelUpTokenRequirement.GetComponent<LevelUpTokenSlot> ().ResetLevelUpToken ();
			blacksmithFusionScreen.RankUpTokenRequirement.GetComponent<RankUpTokenSlot> ().ResetRankUpToken ();
			blacksmithFusionScreen.ShieldRequirement.GetComponent<ShieldSlot> ().ResetShield ();

			blacksmithFusionScreen.LevelUpTokenRequirement.GetComponent<RequirementItemLoader> ().ResetLevelUpTokenLoader ();
			blacksmithFusionScreen.RankUpTokenRequirement.GetComponent<RequirementItemLoader> ().ResetRankUpTokenLoader ();
			blacksmithFusionScreen.ShieldRequirement.GetComponent<RequirementItemLoader> ().ResetShieldLoader ();

			blacksmithFusionScreen.ResetEndProduct ();

		} else {
			// The level-up token count is held in the label text as "count/cap". The part before
			// '/' is parsed, so "3/1" gives 3. Text that is not an integer there makes int.Parse
			// throw.
			int value = int.Parse (blacksmithFusionScreen.LevelUpTokenRequirement.GetComponent<RequirementItemLoader> ().RequirementCapLabel.text.Split ('/') [0]);

			// With a shield present, the shield is spent instead of a level-up token, and the
			// level-up count read above stays unchanged.
			if (blacksmithFusionScreen.hasShield) {
				int shieldReqValue = int.Parse (blacksmithFusionScreen.ShieldRequirement.GetComponent<RequirementItemLoader> ().RequirementCapLabel.text.Split ('/') [0]);
				shieldReqValue--;

				// For example, a shield label of "1/1" drops to 0 and only the shield is reset,
				// while "2/1" becomes "1/1".
				if (shieldReqValue <= 0) {
					blacksmithFusionScreen.hasShield = false;
					blacksmithFusionScreen.ShieldRequirement.GetComponent<ShieldSlot> ().ResetShield ();
					blacksmithFusionScreen.ShieldRequirement.GetComponent<RequirementItemLoader> ().ResetShieldLoader ();	
				} else {
					blacksmithFusionScreen.ShieldRequirement.GetComponent<RequirementItemLoader>().RequirementCapLabel.text 
						= string.Format ("{0}/1", shieldReqValue.ToString ());
				}
			} else {
				// With no shield, a failed fusion spends one level-up token: "3/1" becomes 2.
				value--;
			}

			// Reaching zero resets everything just as on success. For example, "1/1" drops to 0
			// and every slot and flag is cleared. This check also runs in the shield case, using
			// the unchanged level-up count.
			if (value <= 0) {
				blacksmithFusionScreen.hasRankUpToken = false;
				blacksmithFusionScreen.hasLevelUpToken = false;
				blacksmithFusionScreen.hasShield = false;

				blacksmithFusionScreen.LevelUpTokenRequirement.GetComponent<LevelUpTokenSlot> ().ResetLevelUpToken ();
				blacksmithFusionScreen.RankUpTokenRequirement.GetComponent<RankUpTokenSlot> ().ResetRankUpToken ();
				blacksmithFusionScreen.ShieldRequirement.GetComponent<ShieldSlot> ().ResetShield ();

				blacksmithFusionScreen.LevelUpTokenRequirement.GetComponent<RequirementItemLoader> ().ResetLevelUpTokenLoader ();
				blacksmithFusionScreen.RankUpTokenRequirement.GetComponent<RequirementItemLoader> ().ResetRankUpTokenLoader ();
				blacksmithFusionScreen.ShieldRequirement.GetComponent<RequirementItemLoader> ().ResetShieldLoader ();

				blacksmithFusionScreen.ResetEndProduct ();
			} else {
				// The label is rewritten with a fixed "/1" after the count, so "3/1" with one
				// token spent becomes "2/1".
				blacksmithFusionScreen.LevelUpTokenRequirement.GetComponent<RequirementItemLoader> ().RequirementCapLabel.text
					= string.Format ("{0}/1", value.ToString ());
			}
		}

		// The materials tab is checked before the armor and weapon tabs, and FirstLoadMaterial is
		// cleared only for it. If no tab is open, nothing is reloaded.
		if (inventoryScreen.IsMaterialsTabOpen) {
			InventoryDataHandler.Instance.FirstLoadMaterial = false;
			// yield return waits for the tab reload to finish before the message is shown and the
			// panel is closed.
			yield return StartCoroutine (inventoryScreen.InitializeMaterialsTab (true, false));
		} else if (inventoryScreen.IsArmorTabOpen) {
			yield return StartCoroutine (inventoryScreen.InitializeArmorTab (false, false));
		} else if (inventoryScreen.IsWeaponTabOpen) {
			yield return StartCoroutine (inventoryScreen.InitializeWeaponTab (false, false));
		}
		// The message is shown before OnBack, so it appears while this panel is being closed.
		blacksmithFusionScreen.ShowMessage ();
		OnBack ();
	}


	/// <summary>
	/// Both blacksmithScreen and blacksmithAdvance come from the same lookup of the advance panel.
	/// The equipment screen is looked up here but not used further in this method.
	/// </summary>
	public IEnumerator ConfirmAdvance()
	{
        BlacksmithAdvanceScreen blacksmithScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithAdvancePanel") as BlacksmithAdvanceScreen;
        EquipmentScreen equipmentScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
        InventorySystemScreen inventoryScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
		BlacksmithAdvanceScreen blacksmithAdvance = UIScreenManager.Instance.GetActiveScreen("BlacksmithAdvancePanel") as BlacksmithAdvanceScreen;
        GameStatsInfo gameStatsInfo = new GameStatsInfo(); 

		// The material slot is reset with false before the item checks and before any tab reload.
		blacksmithAdvance.MaterialSlotItem.InitializeDefaultSlot(false);

		// As in fusion, weapon data is checked before armor data.
		if (blacksmithAdvance.UpgradeSlotItem.WeaponItemData != null)
		{
			InventoryDataHandler.Instance.FirstLoadWeapon = false;
			// The weapon tab reload finishes before the equipped check below runs.
			yield return StartCoroutine(inventoryScreen.InitializeWeaponTab(false, false));

            // Here the equipped status comes from the upgrade slot's item, unlike fusion, which
            // checks the new item. The upgrade slot's bonuses are removed and the inventory slot's
            // bonuses are added.
            if (blacksmithAdvance.UpgradeSlotItem.WeaponItemData.itemStatus == WeaponItem.ItemStatus.EQUIPPED)
            {
                gameStatsInfo.ReductionBonuses(blacksmithAdvance.UpgradeSlotItem.WeaponItemData.bonusOneName, blacksmithAdvance.UpgradeSlotItem.WeaponItemData.bonusOneStat);
                gameStatsInfo.ReductionBonuses(blacksmithAdvance.UpgradeSlotItem.WeaponItemData.bonusTwoName, blacksmithAdvance.UpgradeSlotItem.WeaponItemData.bonusTwoStat);
                gameStatsInfo.ReductionBonuses(blacksmithAdvance.UpgradeSlotItem.WeaponItemData.bonusThreeName, blacksmithAdvance.UpgradeSlotItem.WeaponItemData.bonusThreeStat);
                gameStatsInfo.ReductionBonuses(blacksmithAdvance.UpgradeSlotItem.WeaponItemData.bonusFourName, blacksmithAdvance.UpgradeSlotItem.WeaponItemData.bonusFourStat);
                gameStatsInfo.ReductionBonuses(blacksmithAdvance.UpgradeSlotItem.WeaponItemData.bonusFiveName, blacksmithAdvance.UpgradeSlotItem.WeaponItemData.bonusFiveStat);
                
                // The advance path does not touch the equipment handler or the skeleton; only the
                // bonuses change.
                gameStatsInfo.AdditionalBonuses(blacksmithAdvance.InventorySlotItem.WeaponItemData.bonusOneName, blacksmithAdvance.InventorySlotItem.WeaponItemData.bonusOneStat);
                gameStatsInfo.AdditionalBonuses(blacksmithAdvance.InventorySlotItem.WeaponItemData.bonusTwoName, blacksmithAdvance.InventorySlotItem.WeaponItemData.bonusTwoStat);
                gameStatsInfo.AdditionalBonuses(blacksmithAdvance.InventorySlotItem.WeaponItemData.bonusThreeName, blacksmithAdvance.InventorySlotItem.WeaponItemData.bonusThreeStat);
                gameStatsInfo.AdditionalBonuses(blacksmithAdvance.InventorySlotItem.WeaponItemData.bonusFourName, blacksmithAdvance.InventorySlotItem.WeaponItemData.bonusFourStat);
                gameStatsInfo.AdditionalBonuses(blacksmithAdvance.InventorySlotItem.WeaponItemData.bonusFiveName, blacksmithAdvance.InventorySlotItem.WeaponItemData.bonusFiveStat);
            }

		}
		else if (blacksmithAdvance.UpgradeSlotItem.ArmorItemData != null)
		{
			InventoryDataHandler.Instance.FirstLoadArmor = false;
			// The armor tab reload finishes before the equipped check runs.
			yield return StartCoroutine(inventoryScreen.InitializeArmorTab(false, false));

			if (blacksmithAdvance.UpgradeSlotItem.ArmorItemData.itemStatus == ArmorItem.ItemStatus.EQUIPPED)
			{
                gameStatsInfo.ReductionBonuses(blacksmithAdvance.UpgradeSlotItem.ArmorItemData.bonusOneName, blacksmithAdvance.UpgradeSlotItem.ArmorItemData.bonusOneStat);
                gameStatsInfo.ReductionBonuses(blacksmithAdvance.UpgradeSlotItem.ArmorItemData.bonusTwoName, blacksmithAdvance.UpgradeSlotItem.ArmorItemData.bonusTwoStat);
                gameStatsInfo.ReductionBonuses(blacksmithAdvance.UpgradeSlotItem.ArmorItemData.bonusThreeName, blacksmithAdvance.UpgradeSlotItem.ArmorItemData.bonusThreeStat);
                gameStatsInfo.ReductionBonuses(blacksmithAdvance.UpgradeSlotItem.ArmorItemData.bonusFourName, blacksmithAdvance.UpgradeSlotItem.ArmorItemData.bonusFourStat);
                gameStatsInfo.ReductionBonuses(blacksmithAdvance.UpgradeSlotItem.ArmorItemData.bonusFiveName, blacksmithAdvance.UpgradeSlotItem.ArmorItemData.bonusFiveStat);

                gameStatsInfo.AdditionalBonuses(blacksmithAdvance.InventorySlotItem.ArmorItemData.bonusOneName, blacksmithAdvance.InventorySlotItem.ArmorItemData.bonusOneStat);
                gameStatsInfo.AdditionalBonuses(blacksmithAdvance.InventorySlotItem.ArmorItemData.bonusTwoName, blacksmithAdvance.InventorySlotItem.ArmorItemData.bonusTwoStat);
                gameStatsInfo.AdditionalBonuses(blacksmithAdvance.InventorySlotItem.ArmorItemData.bonusThreeName, blacksmithAdvance.InventorySlotItem.ArmorItemData.bonusThreeStat);
                gameStatsInfo.AdditionalBonuses(blacksmithAdvance.InventorySlotItem.ArmorItemData.bonusFourName, blacksmithAdvance.InventorySlotItem.ArmorItemData.bonusFourStat);
                gameStatsInfo.AdditionalBonuses(blacksmithAdvance.InventorySlotItem.ArmorItemData.bonusFiveName, blacksmithAdvance.InventorySlotItem.ArmorItemData.bonusFiveStat);
            }
		}

        // Called on every run, even when neither item is equipped and no bonus calls came before
        // it.
        gameStatsInfo.UpdateStatsInfo(false);

		// The slot's data is cleared before the slot is rebuilt in its default state, and then the
		// advanced item is reset.
		blacksmithAdvance.UpgradeSlotItem.ResetData();
 		blacksmithAdvance.UpgradeSlotItem.InitializeDefaultSlot ();
 		blacksmithAdvance.ResetAdvancedItem ();

		// The advancing animation, the slot animation, the stat panel and the dim object are
		// hidden before the message is shown.
		blacksmithScreen.advancingAnimation.gameObject.SetActive (false);
		blacksmithScreen.slotAnimation.gameObject.SetActive (false);
        blacksmithScreen.advanceStatInfo.SetActive(false);
		blacksmithScreen.dimObject.SetActive (false);
		blacksmithAdvance.ShowMessage ();
		// This reload comes after the slots are reset. Unlike fusion, the message was already
		// shown before it, and FirstLoadMaterial is not cleared here.
		if (inventoryScreen.IsMaterialsTabOpen) {
			yield return StartCoroutine (inventoryScreen.InitializeMaterialsTab (false, true));
		} else if (inventoryScreen.IsWeaponTabOpen) {
			yield return StartCoroutine (inventoryScreen.InitializeWeaponTab (false, false));
		} else if (inventoryScreen.IsArmorTabOpen) {
			yield return StartCoroutine (inventoryScreen.InitializeArmorTab (false, false));
		}

		// Hides this confirm panel, and an open fusion success panel too, once the reload has
		// finished.
		OnBack();
	}
}
