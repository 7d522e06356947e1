/*
 * Confirms a blacksmith operation whose result is already decided, applies that result to the
 * player, then closes itself. A confirm tap plays a sound and starts one of two coroutines. The
 * choice depends on which blacksmith panel UIScreenManager reports as active, and the advance
 * panel is checked before the fusion panel. Each coroutine moves the resulting item into the
 * upgrade slot or clears that slot, and swaps the old and new item's stat bonuses when the item is
 * equipped. It then resets the blacksmith panel's slots, reloads whichever inventory tab is open
 * and shows that panel's message. Both coroutines end with OnBack, which force-hides this panel
 * and, if it is up, the upgrade success panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Reaches its sibling panels through UIScreenManager.Instance.GetActiveScreen by name, and the as
/// cast returns null for a panel that is not found or not of the cast type, so each panel a method
/// relies on must be active when it runs.
/// </summary>
public class BlacksmithAdvanceConfirmScreen : ActiveScreen
{
    [SerializeField]
    private TextMeshPro successLabel;

    private const string WEAPON_ARMOR_SILHOUETTE_STRING = "Weapon Armor Silhouette";

    public GameObject confirmButton;

    /// <summary>
    /// Read by ConfirmFusion to decide whether the inventory item replaces the upgrade slot's item;
    /// when false the swap is skipped but all the fusion reset and refresh steps still run. Being
    /// serialized, it can come from the Inspector as well as from IsFusionSuccess.
    /// </summary>
    [SerializeField]
    private bool isFusionSuccess;

    /***************************************************************
	===============================================================
	Default Methods
	===============================================================
    ***************************************************************/
    public BlacksmithAdvanceConfirmScreen()
    {

    }

    /***************************************************************
	===============================================================
	Setters / Getters
	===============================================================
    ***************************************************************/
    public bool IsFusionSuccess
    {
        get
        {
            return isFusionSuccess;
        }
        set
        {
            isFusionSuccess = value;
        }
    }

    /***************************************************************
	===============================================================
	Overrides Methods
	===============================================================
    ***************************************************************/
    public override void Show()
    {
        base.Show();
    }

    /// <summary>
    /// Closes this panel together with a stacked upgrade success panel. The success panel is hidden
    /// only when it is active; before that, if the lobby HUD is active too, the Text on the first
    /// child of the lobby's stamina canvas is enabled again. The confirm panel is force-hidden on
    /// every call, and both coroutines use this as their last step.
    /// </summary>
    public override void OnBack()
    {
        UpgradeSucessScreen upgradeSuccessScreen = UIScreenManager.Instance.GetActiveScreen("UpgradeSucessPanel") as UpgradeSucessScreen;
        BlacksmithAdvanceScreen blackSmithScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithAdvancePanel") as BlacksmithAdvanceScreen;
        if (upgradeSuccessScreen != null)
        {
            LobbyHUDScreen lobbyScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
            if(lobbyScreen != null)
            {
                // Needs staminaCanvas to have at least one child carrying a Text component,
                // because GetChild(0) throws on a transform with no children.
                LobbyGenerator.Instance.staminaCanvas.transform.GetChild(0).GetComponent<Text>().enabled = true;
            }
            UIScreenManager.Instance.ForceHide("UpgradeSucessPanel");
        }
        UIScreenManager.Instance.ForceHide("BlacksmithAdvanceConfirmPanel");
    }

    /// <summary>
    /// Wired to the confirm button. Because the advance panel is checked first, the advance flow
    /// runs if both blacksmith panels are active, and only the tap sound plays if neither is. The
    /// work runs as a coroutine on this object, and Unity stops a coroutine whose GameObject is
    /// deactivated, so this panel must stay active until the coroutine reaches OnBack.
    /// </summary>
    public void OnConfirmButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap", false, 0f, 1f, -1f);
        BlacksmithAdvanceScreen advanceScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithAdvancePanel") as BlacksmithAdvanceScreen;
        BlacksmithFusionScreen fusionScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithFusionSystemPanel") as BlacksmithFusionScreen;
        if(advanceScreen != null)
        {
            StartCoroutine(ConfirmAdvance());
        }
        else if(fusionScreen != null)
        {
            StartCoroutine(ConfirmFusion());
        }
    }

    /// <summary>
    /// Applies a fusion result and expects both the inventory panel and the fusion panel to be
    /// active, since neither lookup is checked for null. On success, the inventory slot's item is
    /// cloned into the upgrade slot; if the clone is equipped, the player's look and stats are
    /// updated. Weapon data is checked before armor. Whatever the outcome, the token and shield
    /// requirements and the end product are reset, and the open inventory tab is reloaded and
    /// awaited. Only then is the message shown and the panel closed.
    /// </summary>
    public IEnumerator ConfirmFusion()
    {
        InventorySystemScreen inventoryScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
        BlacksmithFusionScreen blacksmithFusionScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithFusionSystemPanel") as BlacksmithFusionScreen;
        
        if (isFusionSuccess)
        {
            // The branches below still read UpgradeSlotItem's WeaponItemData and ArmorItemData
            // after this call, both to pick the item type and to keep the old item.
            blacksmithFusionScreen.UpgradeSlotItem.InitializeDefaultSlot();
            // These helpers and a fresh GameStatsInfo are made on every call, so the bonus changes
            // collected below start empty each time and take effect only through
            // UpdateStatsInfo(false).
            MeshPartsChanger meshChanger = new MeshPartsChanger();
            SlotNames slotNames = new SlotNames();
            AttachmentNames attachmentNames = new AttachmentNames();
            RegionNames regionNames =  new RegionNames();
            GameStatsInfo additionalStatsInfo = new GameStatsInfo();

            if (blacksmithFusionScreen.UpgradeSlotItem.WeaponItemData != null)
            {
                InventoryDataHandler.Instance.FirstLoadWeapon = false;
                blacksmithFusionScreen.UpgradeSlotItem.UpgradeSlotState = UpgradeSlot.SlotState.FULL;
                // Kept before the slot is overwritten two lines down, because the old weapon's
                // bonuses are removed through this reference further below.
                WeaponItem oldWeaponItem = blacksmithFusionScreen.UpgradeSlotItem.WeaponItemData;
                // The upgrade slot gets the result of ObjectCloner.Clone on the inventory slot's
                // weapon, and the same instance is later handed to the equipment weapon slot, so
                // those two slots share one object.
                WeaponItem weaponItem = ObjectCloner.Clone(blacksmithFusionScreen.InventorySlotItem.WeaponItemData);
                blacksmithFusionScreen.UpgradeSlotItem.WeaponItemData = weaponItem;
                blacksmithFusionScreen.UpgradeSlotItem.InitializeUpgradeSlot();
                // The status is read from the new clone, not from the old item. An unequipped
                // result changes only the upgrade slot and leaves the player's sword, equipment
                // slot and stats as they were.
                if (blacksmithFusionScreen.UpgradeSlotItem.WeaponItemData.itemStatus == WeaponItem.ItemStatus.EQUIPPED)
                {
                    // Expects an object tagged Player that carries a Spine SkeletonAnimation,
                    // whose sword attachment is changed below.
                    GameObject newItem = GameObject.FindGameObjectWithTag("Player");

                    EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData = weaponItem;

                    // The atlas is loaded from the sword asset bundle by item name and bundle
                    // version, stored in GameInformation.SwordAtlas, and then passed to
                    // ChangeEquipment with the sword slot, attachment and region names and this
                    // screen.
                    GameInformation.SwordAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/swordatlasassetbundle", GameInformation.swordAtlasAssetBundleVersion, weaponItem.itemName);
                    meshChanger.ChangeEquipment(newItem.GetComponent<Spine.Unity.SkeletonAnimation>(), slotNames.SWORD, attachmentNames.SWORD, GameInformation.SwordAtlas, regionNames.SWORD, this);

                    // The old item's five bonus pairs are removed and the new item's five are
                    // added. UpdateStatsInfo(false) then applies them.
                    additionalStatsInfo.ReductionBonuses(oldWeaponItem.bonusOneName, oldWeaponItem.bonusOneStat);
                    additionalStatsInfo.ReductionBonuses(oldWeaponItem.bonusTwoName, oldWeaponItem.bonusTwoStat);
                    additionalStatsInfo.ReductionBonuses(oldWeaponItem.bonusThreeName, oldWeaponItem.bonusThreeStat);
                    additionalStatsInfo.ReductionBonuses(oldWeaponItem.bonusFourName, oldWeaponItem.bonusFourStat);
                    additionalStatsInfo.ReductionBonuses(oldWeaponItem.bonusFiveName, oldWeaponItem.bonusFiveStat);
                    // The added bonuses come from UpgradeSlotItem.WeaponItemData, which by now is
                    // the new clone and not the old weapon kept above.
                    additionalStatsInfo.AdditionalBonuses(blacksmithFusionScreen.UpgradeSlotItem.WeaponItemData.bonusOneName, blacksmithFusionScreen.UpgradeSlotItem.WeaponItemData.bonusOneStat);
                    additionalStatsInfo.AdditionalBonuses(blacksmithFusionScreen.UpgradeSlotItem.WeaponItemData.bonusTwoName, blacksmithFusionScreen.UpgradeSlotItem.WeaponItemData.bonusTwoStat);
                    additionalStatsInfo.AdditionalBonuses(blacksmithFusionScreen.UpgradeSlotItem.WeaponItemData.bonusThreeName, blacksmithFusionScreen.UpgradeSlotItem.WeaponItemData.bonusThreeStat);
                    additionalStatsInfo.AdditionalBonuses(blacksmithFusionScreen.UpgradeSlotItem.WeaponItemData.bonusFourName, blacksmithFusionScreen.UpgradeSlotItem.WeaponItemData.bonusFourStat);
                    additionalStatsInfo.AdditionalBonuses(blacksmithFusionScreen.UpgradeSlotItem.WeaponItemData.bonusFiveName, blacksmithFusionScreen.UpgradeSlotItem.WeaponItemData.bonusFiveStat);

                    additionalStatsInfo.UpdateStatsInfo(false);
                }
            }
            else if(blacksmithFusionScreen.UpgradeSlotItem.ArmorItemData != null)
            {
                InventoryDataHandler.Instance.FirstLoadArmor = false;
                blacksmithFusionScreen.UpgradeSlotItem.UpgradeSlotState = UpgradeSlot.SlotState.FULL;
                // As on the weapon path, the replaced armor is held here so that its bonuses can
                // be removed after the slot takes the clone.
                ArmorItem oldArmorItem = blacksmithFusionScreen.UpgradeSlotItem.ArmorItemData;
                ArmorItem armorItem = ObjectCloner.Clone(blacksmithFusionScreen.InventorySlotItem.ArmorItemData);
                blacksmithFusionScreen.UpgradeSlotItem.ArmorItemData = armorItem;
                blacksmithFusionScreen.UpgradeSlotItem.InitializeUpgradeSlot();

                // Only an equipped result touches the player; the type checks below pick which
                // equipment slot and which skin attachment change.
                if (blacksmithFusionScreen.UpgradeSlotItem.ArmorItemData.itemStatus == ArmorItem.ItemStatus.EQUIPPED)
                {
                    GameObject newItem = GameObject.FindGameObjectWithTag("Player");

                    Spine.Unity.SkeletonAnimation player = newItem.GetComponent<Spine.Unity.SkeletonAnimation>();

                    // Four types are handled: GAUNTLET, PANTS, SHIRT and SHOES. Any other type
                    // updates no equipment slot and no mesh, but it still goes through the bonus
                    // swap after this chain.
                    if (blacksmithFusionScreen.UpgradeSlotItem.ArmorItemData.itemType == ArmorItem.ItemType.GAUNTLET)
                    {
                        EquipmentDataHandlerVer2.Instance.GauntletSlot.GauntletItemData = armorItem;
                        // A CharacterPlayer of 0 takes the male atlas bundle and any other value
                        // takes the female one. For gloves both branches use the same GLOVES slot,
                        // attachment and region names, so only the bundle differs.
                        if (GameInformation.CharacterPlayer == 0)
                        {
                            GameInformation.GlovestAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/maleatlasassetbundle", GameInformation.maleAtlasAssetBundleVersion, armorItem.itemName);
                            meshChanger.ChangeEquipment(player, slotNames.GLOVES, attachmentNames.GLOVES, GameInformation.GlovestAtlas, regionNames.GLOVES, this);
                        }
                        else
                        {
                            GameInformation.GlovestAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/femaleatlasassetbundle", GameInformation.femaleAtlasAssetBundleVersion, armorItem.itemName);
                            meshChanger.ChangeEquipment(player, slotNames.GLOVES, attachmentNames.GLOVES, GameInformation.GlovestAtlas, regionNames.GLOVES, this);
                        }
                    }
                    else if (blacksmithFusionScreen.UpgradeSlotItem.ArmorItemData.itemType == ArmorItem.ItemType.PANTS)
                    {
                        // Pants use gender-specific names, SHORTMALE or SHORTFEMALE, and keep
                        // their atlas in GameInformation.ShortAtlas.
                        EquipmentDataHandlerVer2.Instance.PantsSlot.PantsItemData = armorItem;
                        if (GameInformation.CharacterPlayer == 0)
                        {
                            GameInformation.ShortAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/maleatlasassetbundle", GameInformation.maleAtlasAssetBundleVersion, armorItem.itemName);
                            meshChanger.ChangeEquipment(player, slotNames.SHORTMALE, attachmentNames.SHORTMALE, GameInformation.ShortAtlas, regionNames.SHORTMALE, this);
                        }
                        else
                        {
                            GameInformation.ShortAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/femaleatlasassetbundle", GameInformation.femaleAtlasAssetBundleVersion, armorItem.itemName);
                            meshChanger.ChangeEquipment(player, slotNames.SHORTFEMALE, attachmentNames.SHORTFEMALE, GameInformation.ShortAtlas, regionNames.SHORTFEMALE, this);
                        }
                    }
                    else if (blacksmithFusionScreen.UpgradeSlotItem.ArmorItemData.itemType == ArmorItem.ItemType.SHIRT)
                    {
                        // Shirts follow the same pattern, with SHIRTMALE or SHIRTFEMALE names and
                        // the atlas kept in GameInformation.ShirtAtlas.
                        EquipmentDataHandlerVer2.Instance.ShirtSlot.ShirtItemData = armorItem;
                        if (GameInformation.CharacterPlayer == 0)
                        {
                            GameInformation.ShirtAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/maleatlasassetbundle", GameInformation.maleAtlasAssetBundleVersion, armorItem.itemName);
                            meshChanger.ChangeEquipment(player, slotNames.SHIRTMALE, attachmentNames.SHIRTMALE, GameInformation.ShirtAtlas, regionNames.SHIRTMALE, this);
                        }
                        else
                        {
                            GameInformation.ShirtAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/femaleatlasassetbundle", GameInformation.femaleAtlasAssetBundleVersion, armorItem.itemName);
                            meshChanger.ChangeEquipment(player, slotNames.SHIRTFEMALE, attachmentNames.SHIRTFEMALE, GameInformation.ShirtAtlas, regionNames.SHIRTFEMALE, this);
                        }
                    }
                    else if (blacksmithFusionScreen.UpgradeSlotItem.ArmorItemData.itemType == ArmorItem.ItemType.SHOES)
                    {
                        // Shoes follow it too, with BOOTSMALE or BOOTSFEMALE names and
                        // GameInformation.BootsAtlas.
                        EquipmentDataHandlerVer2.Instance.ShoesSlot.ShoesItemData = armorItem;
                        if (GameInformation.CharacterPlayer == 0)
                        {
                            GameInformation.BootsAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/maleatlasassetbundle", GameInformation.maleAtlasAssetBundleVersion, armorItem.itemName);
                            meshChanger.ChangeEquipment(player, slotNames.BOOTSMALE, attachmentNames.BOOTSMALE, GameInformation.BootsAtlas, regionNames.BOOTSMALE, this);
                        }
                        else
                        {
                            GameInformation.BootsAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/femaleatlasassetbundle", GameInformation.femaleAtlasAssetBundleVersion, armorItem.itemName);
                            meshChanger.ChangeEquipment(player, slotNames.BOOTSFEMALE, attachmentNames.BOOTSFEMALE, GameInformation.BootsAtlas, regionNames.BOOTSFEMALE, this);
                        }
                    }
                    
                    // The old piece's bonuses are removed and the new piece's added whatever its
                    // type, after the look has been changed.
                    additionalStatsInfo.ReductionBonuses(oldArmorItem.bonusOneName, oldArmorItem.bonusOneStat);
                    additionalStatsInfo.ReductionBonuses(oldArmorItem.bonusTwoName, oldArmorItem.bonusTwoStat);
                    additionalStatsInfo.ReductionBonuses(oldArmorItem.bonusThreeName, oldArmorItem.bonusThreeStat);
                    additionalStatsInfo.ReductionBonuses(oldArmorItem.bonusFourName, oldArmorItem.bonusFourStat);
                    additionalStatsInfo.ReductionBonuses(oldArmorItem.bonusFiveName, oldArmorItem.bonusFiveStat);
                    additionalStatsInfo.AdditionalBonuses(blacksmithFusionScreen.UpgradeSlotItem.ArmorItemData.bonusOneName, blacksmithFusionScreen.UpgradeSlotItem.ArmorItemData.bonusOneStat);
                    additionalStatsInfo.AdditionalBonuses(blacksmithFusionScreen.UpgradeSlotItem.ArmorItemData.bonusTwoName, blacksmithFusionScreen.UpgradeSlotItem.ArmorItemData.bonusTwoStat);
                    additionalStatsInfo.AdditionalBonuses(blacksmithFusionScreen.UpgradeSlotItem.ArmorItemData.bonusThreeName, blacksmithFusionScreen.UpgradeSlotItem.ArmorItemData.bonusThreeStat);
                    additionalStatsInfo.AdditionalBonuses(blacksmithFusionScreen.UpgradeSlotItem.ArmorItemData.bonusFourName, blacksmithFusionScreen.UpgradeSlotItem.ArmorItemData.bonusFourStat);
                    additionalStatsInfo.AdditionalBonuses(blacksmithFusionScreen.UpgradeSlotItem.ArmorItemData.bonusFiveName, blacksmithFusionScreen.UpgradeSlotItem.ArmorItemData.bonusFiveStat);

                    additionalStatsInfo.UpdateStatsInfo(false);
                }
            }
        }

        // Reached on success and failure alike: the flags, slots and loaders of all three
        // requirements are cleared, so the next fusion starts with none selected.
        blacksmithFusionScreen.hasRankUpToken = false;
        blacksmithFusionScreen.hasLevelUpToken = false;
        blacksmithFusionScreen.hasShield = false;

        // Each requirement object must carry both its slot component and a RequirementItemLoader,
        // because both are fetched by GetComponent and used without a null check.
        blacksmithFusionScreen.LevelUpTokenRequirement.GetComponent<LevelUpTokenSlot>().ResetLevelUpToken();
        blacksmithFusionScreen.RankUpTokenRequirement.GetComponent<RankUpTokenSlot>().ResetRankUpToken();
        blacksmithFusionScreen.ShieldRequirement.GetComponent<ShieldSlot>().ResetShield();

        blacksmithFusionScreen.LevelUpTokenRequirement.GetComponent<RequirementItemLoader>().ResetLevelUpTokenLoader();
        blacksmithFusionScreen.RankUpTokenRequirement.GetComponent<RequirementItemLoader>().ResetRankUpTokenLoader();
        blacksmithFusionScreen.ShieldRequirement.GetComponent<RequirementItemLoader>().ResetShieldLoader();

        // Called after the requirement resets and before the inventory reload.
        blacksmithFusionScreen.ResetEndProduct();

        // Only one tab is reloaded, checked in the order materials, armor, weapon. If no tab flag
        // is set, nothing is reloaded and the coroutine goes straight to the message.
        // FirstLoadMaterial is cleared only on the materials path.
        if(inventoryScreen.IsMaterialsTabOpen)
        {
            InventoryDataHandler.Instance.FirstLoadMaterial = false;
            // yield return StartCoroutine waits for the tab to finish loading, so the message and
            // OnBack come after the inventory already shows the new state.
            yield return StartCoroutine(inventoryScreen.InitializeMaterialsTab(true, false));
        }
        else if(inventoryScreen.IsArmorTabOpen)
        {
            yield return StartCoroutine(inventoryScreen.InitializeArmorTab(false, false));
        }
        else if(inventoryScreen.IsWeaponTabOpen)
        {
            yield return StartCoroutine(inventoryScreen.InitializeWeaponTab(false, false));
        }

        blacksmithFusionScreen.ShowMessage();

        // Closes the panels last, after the awaited reload, since this coroutine runs on this
        // panel's object.
        OnBack();
    }

    /// <summary>
    /// Applies an advance result and expects the advance and inventory panels to be active, since
    /// their lookups are used without null checks. Weapon data is checked before armor. The
    /// matching inventory tab is reloaded and awaited, and then, for an equipped item, the old
    /// bonuses are swapped for the new ones. After that the upgrade slot is cleared, the advance
    /// animations are hidden, the message is shown, the open tab is reloaded again and the panel
    /// closes.
    /// </summary>
    public IEnumerator ConfirmAdvance()
    {
        BlacksmithAdvanceScreen blacksmithScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithAdvancePanel") as BlacksmithAdvanceScreen;
        EquipmentScreen equipmentScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
        InventorySystemScreen inventoryScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
        BlacksmithAdvanceScreen blacksmithAdvance = UIScreenManager.Instance.GetActiveScreen("BlacksmithAdvancePanel") as BlacksmithAdvanceScreen;
        GameStatsInfo additionalStatsInfo = new GameStatsInfo();

        // The material slot is reset first, while the upgrade and inventory slots still hold the
        // items the bonus swap below reads.
        blacksmithAdvance.MaterialSlotItem.InitializeDefaultSlot(false);

        if (blacksmithAdvance.UpgradeSlotItem.WeaponItemData != null)
        {
            // The flag is cleared and the weapon tab reloaded and awaited before the equipped
            // check reads the upgrade slot's weapon.
            InventoryDataHandler.Instance.FirstLoadWeapon = false;
            yield return StartCoroutine(inventoryScreen.InitializeWeaponTab(false, false));

            if (blacksmithAdvance.UpgradeSlotItem.WeaponItemData.itemStatus == WeaponItem.ItemStatus.EQUIPPED)
            {
                // A SlotIndex of -1 skips the bonus swap even for an equipped item. Unlike fusion,
                // the removed bonuses are read from UpgradeSlotItem and the added ones from
                // InventorySlotItem, since no clone has been moved into the upgrade slot on this
                // path.
                if (blacksmithAdvance.UpgradeSlotItem.SlotIndex != -1)
                {
                    additionalStatsInfo.ReductionBonuses(
                    blacksmithAdvance.UpgradeSlotItem.WeaponItemData.bonusOneName,
                    blacksmithAdvance.UpgradeSlotItem.WeaponItemData.bonusOneStat);

                    additionalStatsInfo.ReductionBonuses(
                        blacksmithAdvance.UpgradeSlotItem.WeaponItemData.bonusTwoName,
                        blacksmithAdvance.UpgradeSlotItem.WeaponItemData.bonusTwoStat);

                    additionalStatsInfo.ReductionBonuses(
                        blacksmithAdvance.UpgradeSlotItem.WeaponItemData.bonusThreeName,
                        blacksmithAdvance.UpgradeSlotItem.WeaponItemData.bonusThreeStat);

                    additionalStatsInfo.ReductionBonuses(
                        blacksmithAdvance.UpgradeSlotItem.WeaponItemData.bonusFourName,
                        blacksmithAdvance.UpgradeSlotItem.WeaponItemData.bonusFourStat);

                    additionalStatsInfo.ReductionBonuses(
                        blacksmithAdvance.UpgradeSlotItem.WeaponItemData.bonusFiveName,
                        blacksmithAdvance.UpgradeSlotItem.WeaponItemData.bonusFiveStat);

                    // The added bonuses come from InventorySlotItem's weapon, so that slot must
                    // hold a weapon whenever this block runs.
                    additionalStatsInfo.AdditionalBonuses(
                        blacksmithAdvance.InventorySlotItem.WeaponItemData.bonusOneName,
                        blacksmithAdvance.InventorySlotItem.WeaponItemData.bonusOneStat);

                    additionalStatsInfo.AdditionalBonuses(
                        blacksmithAdvance.InventorySlotItem.WeaponItemData.bonusTwoName,
                        blacksmithAdvance.InventorySlotItem.WeaponItemData.bonusTwoStat);

                    additionalStatsInfo.AdditionalBonuses(
                        blacksmithAdvance.InventorySlotItem.WeaponItemData.bonusThreeName,
                        blacksmithAdvance.InventorySlotItem.WeaponItemData.bonusThreeStat);

                    additionalStatsInfo.AdditionalBonuses(
                        blacksmithAdvance.InventorySlotItem.WeaponItemData.bonusFourName,
                        blacksmithAdvance.InventorySlotItem.WeaponItemData.bonusFourStat);

                    additionalStatsInfo.AdditionalBonuses(
                        blacksmithAdvance.InventorySlotItem.WeaponItemData.bonusFiveName,
                        blacksmithAdvance.InventorySlotItem.WeaponItemData.bonusFiveStat);
                }
            }
        }
        else if(blacksmithAdvance.UpgradeSlotItem.ArmorItemData != null)
        {
            // This mirrors the weapon path: the flag is cleared and the armor tab reloaded and
            // awaited before the equipped check.
            InventoryDataHandler.Instance.FirstLoadArmor = false;
            yield return StartCoroutine(inventoryScreen.InitializeArmorTab(false, false));

            if (blacksmithAdvance.UpgradeSlotItem.ArmorItemData.itemStatus == ArmorItem.ItemStatus.EQUIPPED)
            {
                // The same -1 rule applies, with the old armor's bonuses removed and the inventory
                // slot's armor bonuses added.
                if (blacksmithAdvance.UpgradeSlotItem.SlotIndex != -1)
                {
                    additionalStatsInfo.ReductionBonuses(
                        blacksmithAdvance.UpgradeSlotItem.ArmorItemData.bonusOneName,
                        blacksmithAdvance.UpgradeSlotItem.ArmorItemData.bonusOneStat);

                    additionalStatsInfo.ReductionBonuses(
                        blacksmithAdvance.UpgradeSlotItem.ArmorItemData.bonusTwoName,
                        blacksmithAdvance.UpgradeSlotItem.ArmorItemData.bonusTwoStat);

                    additionalStatsInfo.ReductionBonuses(
                        blacksmithAdvance.UpgradeSlotItem.ArmorItemData.bonusThreeName,
                        blacksmithAdvance.UpgradeSlotItem.ArmorItemData.bonusThreeStat);

                    additionalStatsInfo.ReductionBonuses(
                        blacksmithAdvance.UpgradeSlotItem.ArmorItemData.bonusFourName,
                        blacksmithAdvance.UpgradeSlotItem.ArmorItemData.bonusFourStat);

                    additionalStatsInfo.ReductionBonuses(
                        blacksmithAdvance.UpgradeSlotItem.ArmorItemData.bonusFiveName,
                        blacksmithAdvance.UpgradeSlotItem.ArmorItemData.bonusFiveStat);

                    // InventorySlotItem must hold armor here, because its bonuses are read without
                    // a check.
                    additionalStatsInfo.AdditionalBonuses(
                        blacksmithAdvance.InventorySlotItem.ArmorItemData.bonusOneName,
                        blacksmithAdvance.InventorySlotItem.ArmorItemData.bonusOneStat);

                    additionalStatsInfo.AdditionalBonuses(
                        blacksmithAdvance.InventorySlotItem.ArmorItemData.bonusTwoName,
                        blacksmithAdvance.InventorySlotItem.ArmorItemData.bonusTwoStat);

                    additionalStatsInfo.AdditionalBonuses(
                        blacksmithAdvance.InventorySlotItem.ArmorItemData.bonusThreeName,
                        blacksmithAdvance.InventorySlotItem.ArmorItemData.bonusThreeStat);

                    additionalStatsInfo.AdditionalBonuses(
                        blacksmithAdvance.InventorySlotItem.ArmorItemData.bonusFourName,
                        blacksmithAdvance.InventorySlotItem.ArmorItemData.bonusFourStat);

                    additionalStatsInfo.AdditionalBonuses(
                        blacksmithAdvance.InventorySlotItem.ArmorItemData.bonusFiveName,
                        blacksmithAdvance.InventorySlotItem.ArmorItemData.bonusFiveStat);
                }
            }
        }

        // Runs on every path, including when nothing was collected because the item was not
        // equipped or its SlotIndex was -1.
        additionalStatsInfo.UpdateStatsInfo(false);
        // The upgrade slot is reset only after all the bonus reads above, which take the old item
        // from this slot.
        blacksmithAdvance.UpgradeSlotItem.ResetData();
        blacksmithAdvance.UpgradeSlotItem.InitializeDefaultSlot();

        blacksmithAdvance.ResetAdvancedItem();

        // The advance panel's animations, stat info and dim overlay are hidden before its message
        // appears.
        blacksmithScreen.advancingAnimation.gameObject.SetActive(false);
        blacksmithScreen.slotAnimation.gameObject.SetActive(false);
        blacksmithScreen.advanceStatInfo.SetActive(false);
        blacksmithScreen.dimObject.SetActive(false);
        // Unlike fusion, the message is shown before the final tab reload rather than after it.
        blacksmithAdvance.ShowMessage();
        
        // A second reload, checked in the order materials, weapon, armor. The enumerators are
        // yielded directly, and Unity runs them as nested coroutines and waits on them before
        // OnBack. The materials tab is reloaded with the arguments (false, true) here, while
        // ConfirmFusion passes (true, false).
        if(inventoryScreen.IsMaterialsTabOpen)
        {
            yield return inventoryScreen.InitializeMaterialsTab(false, true);
        }
        else if(inventoryScreen.IsWeaponTabOpen)
        {
            yield return inventoryScreen.InitializeWeaponTab(false, false);
        }
        else if(inventoryScreen.IsArmorTabOpen)
        {
            yield return inventoryScreen.InitializeArmorTab(false, false);
        }

        // The panel closes only after the second reload has finished.
        OnBack();
    }
}
