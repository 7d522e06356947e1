/*
 * Drives one row in a material requirement list: it shows the material's icon, localized name and
 * the total amount the player owns, and sets what its select button does. The fields materialItem,
 * slotindex and MaterialName must be filled before InitText runs, and InitText must run before the
 * button does anything, because InitText attaches the click listener. Selecting an owned material
 * starts a coroutine that checks which screens are active. It then places the material into, or
 * removes it from, the fusion screen's shield, rank-up or level-up slot, or fills the advance
 * screen's shield slot. Each slot keeps the inventory slot index, item ID and equipment ID in step
 * with the screen's has-flags. Most token changes rerun the fusion screen's end-product coroutine,
 * then refresh the inventory tab and close the requirement navigation panel if it is open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Unity component for one requirement row. It is configured through its public fields, then
/// InitText; after that, the button listener chosen there starts all further work.
/// </summary>
public class InventoryRequirement : MonoBehaviour
{
    /// <summary>
    /// Inspector references for the row's icon, its label and the button whose click handler
    /// InitText swaps depending on whether the material is owned.
    /// </summary>
    [SerializeField] private Image ItemIcon;
    [SerializeField] private Text ItemText;
    [SerializeField] private Button ItemSelectButton;

    /// <summary>
    /// The owned material this row stands for, or null when the player has none; InitText and
    /// LoadData both branch on this.
    /// </summary>
    [HideInInspector] public MaterialItem materialItem;
    /// <summary>
    /// Inventory slot index copied into a fusion token or shield slot's SlotIndex when this
    /// material is placed there; the advance screen path writes -1 instead.
    /// </summary>
    [HideInInspector] public int slotindex;
    /// <summary>
    /// Name used both as the sprite key in the asset bundle lookup and as the localization key for
    /// the row label, so it must match both.
    /// </summary>
    [HideInInspector] public string MaterialName;

    const string WEAPON_ARMOR_SILHOUETTE_STRING = "Weapon Armor Silhouette";

    /// <summary>
    /// Fills the row's visuals and chooses the click handler; safe to call again on a reused row
    /// because listeners are cleared before one is added.
    /// </summary>
    public void InitText()
    {
        // Sprite is fetched by MaterialName from the material bundle, using the bundle version
        // held in GameInformation.
        ItemIcon.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, MaterialName); 
        ItemSelectButton.GetComponentInChildren<Text>().text = Localization.Localize("Select");
        // A null materialItem means the material is not owned: the row shows a zero count and the
        // button only reports an error.
        if (materialItem == null)
        {
            // Rich-text color tag renders the zero count in red, for example "Iron Ore  x 0" with
            // the 0 in red.
            ItemText.text = $"{Localization.Localize(MaterialName)}  x <color=#FF0000FF>{0}</color>";
            // Clearing first keeps a row that is re-initialised from stacking handlers, which
            // would otherwise fire both the error and the select logic.
            ItemSelectButton.onClick.RemoveAllListeners();
            ItemSelectButton.onClick.AddListener(() => OnNoItemButtonClick());
        }
        else
        {
            // The same material can occupy several inventory slots, so every slot whose material
            // name equals this item's name is gathered rather than reading materialItem's own
            // count.
            List<InventorySlot> DuplicateMaterials = InventoryDataHandler.Instance.MaterialInventorySlot.FindAll(x => x.MaterialItemData.materialName == materialItem.materialName).ToList();
            int count = 0; 
            // Sums the stacks across those slots; for example, slots holding 3 and 4 of the same
            // material give a displayed count of 7.
            DuplicateMaterials.ForEach(slot => count += slot.MaterialItemData.materialCount ); 
            // Owned count is shown in green, in contrast to the red zero used when the material is
            // missing.
            ItemText.text = $"{Localization.Localize(MaterialName)}  x <color=#00E100FF>{count}</color>";
            ItemSelectButton.onClick.RemoveAllListeners();
            ItemSelectButton.onClick.AddListener(() => OnSelectButtonClick());
        }
    }

    /// <summary>
    /// Runs LoadData as a coroutine so the fusion paths can wait for GenerateEndProductV2 to finish
    /// before refreshing the inventory tab.
    /// </summary>
    public void OnSelectButtonClick()
    {
        StartCoroutine(LoadData());
    }

    /// <summary>
    /// Decides where the selected material goes. The fusion screen is checked first and the advance
    /// screen only when fusion is not active. Inside fusion, the weapon or armor in the upgrade
    /// slot and the material's type ID pick one of three slot groups: shield, rank-up or level-up.
    /// Within a group the order is fill-if-empty, remove-if-same-item, then replace. That order
    /// makes a second click on an already placed item clear the slot instead of re-placing it.
    /// </summary>
    private IEnumerator LoadData()
    {
        // Each lookup is cast with as, so a screen that is not active, or is of another type,
        // comes back as null. The fusion path uses inventorySystemScreen without a check, so it
        // relies on the inventory panel being active alongside the fusion panel.
        InventorySystemScreen inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
        BlacksmithFusionScreen blacksmithFusionScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithFusionSystemPanel") as BlacksmithFusionScreen;
        BlacksmithAdvanceScreen blacksmithAdvanceScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithAdvancePanel") as BlacksmithAdvanceScreen;
        RequirementNavScreen requirementNav = UIScreenManager.Instance.GetActiveScreen("RequirementNavPanel") as RequirementNavScreen;
        
        Debug.Log(MaterialName);
        // Fusion takes priority; the advance screen branch below is reached only when no fusion
        // screen is active.
        if (blacksmithFusionScreen != null)
        {
            // The three requirement objects on the fusion screen each carry a slot component that
            // records what has been placed into them.
            LevelUpTokenSlot levelupTokenSlot = blacksmithFusionScreen.LevelUpTokenRequirement.GetComponent<LevelUpTokenSlot>();
            RankUpTokenSlot rankUpTokenSlot = blacksmithFusionScreen.RankUpTokenRequirement.GetComponent<RankUpTokenSlot>();
            ShieldSlot shieldSlot = blacksmithFusionScreen.ShieldRequirement.GetComponent<ShieldSlot>();


            // Nothing happens unless the upgrade slot holds an item; with any other state the
            // coroutine ends without changes.
            if (blacksmithFusionScreen.UpgradeSlotItem.UpgradeSlotState == UpgradeSlot.SlotState.FULL)
            {

                // While a fusion item is loaded, the second tab is disabled and the first and
                // third stay usable.
                inventorySystemScreen.FirstTabButton.interactable = true;
                inventorySystemScreen.SecondTabButton.interactable = false;
                inventorySystemScreen.ThirdTabButton.interactable = true;


                // Weapon data is checked before armor data; the two branches below mirror each
                // other except for the item type read and the error wording.
                if (blacksmithFusionScreen.UpgradeSlotItem.WeaponItemData != null)
                {
                    // A null materialItem drops to the else-if below, which looks at the inventory
                    // screen's current slot instead of the upgrade slot.
                    if (materialItem != null && blacksmithFusionScreen.UpgradeSlotItem.WeaponItemData != null)
                    {

                        // Type ID 18 is routed to the shield slot. If that slot is full with a
                        // different item, neither inner case matches, and control falls through to
                        // the catch-all navigation close further down.
                        if (materialItem.materialType_ID == 18)
                        {
                            // Empty shield slot: mark it full, show the material in the shield
                            // requirement with label "MAGICAL" and amount 1, and record where it
                            // came from.
                            if (shieldSlot.ShldStatus == ShieldSlot.ShieldStatus.EMPTY)
                            {
                                shieldSlot.ShldStatus = ShieldSlot.ShieldStatus.FULL;
                                blacksmithFusionScreen.ShieldRequirement.GetComponent<RequirementItemLoader>().InitializeRequirementValues(materialItem.materialName, "MAGICAL", 1);
                                blacksmithFusionScreen.hasShield = true;
                                shieldSlot.SlotIndex = slotindex;
                                shieldSlot.ItemID = materialItem.itemID;
                                shieldSlot.EquipmentID = materialItem.material_EquipmentID;
                                // Refreshes the inventory tab so the list reflects the new
                                // placement, then leaves the requirement navigation panel if it is
                                // open.
                                inventorySystemScreen.OnChangeTab(true);
                                if (requirementNav != null) requirementNav.OnBack();
                                yield break;
                            }

                            // Clicking the item already in the shield slot removes it: both the
                            // slot and its loader are reset and the screen's shield flag is
                            // cleared.
                            if (shieldSlot.ItemID == materialItem.itemID)
                            {
                                shieldSlot.ResetShield();
                                blacksmithFusionScreen.ShieldRequirement.GetComponent<RequirementItemLoader>().ResetShieldLoader();
                                blacksmithFusionScreen.hasShield = false;
                                inventorySystemScreen.OnChangeTab(true);
                                if (requirementNav != null) requirementNav.OnBack();
                                yield break;

                            }
                        }

                        // Type IDs 25, 26 and 27 form the rank-up token group handled by the
                        // rank-up slot.
                        if ((materialItem.materialType_ID == 25) || (materialItem.materialType_ID == 26) || (materialItem.materialType_ID == 27))
                        {
                            // A six-star weapon cannot be ranked up. The error panel is shown
                            // first so that GetActiveScreen can find it, then given the message,
                            // and the slot is left untouched.
                            if (blacksmithFusionScreen.UpgradeSlotItem.WeaponItemData.itemGrade == WeaponItem.ItemGrade.SIXSTAR)
                            {
                                // error message here
                                UIScreenManager.Instance.Show("DynamicErrorPanel");
                                DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                                dynamicErrorScreen.InitializeMessage("You cannot fuse this weapon any further.");
                                yield break;
                            }

                            // Placing into an empty rank-up slot first clears both token slots and
                            // flags, so only one kind of token is loaded at a time.
                            if (rankUpTokenSlot.RnkUPTokenType == RankUpTokenSlot.RankUPTokenType.EMPTY)
                            {
                                levelupTokenSlot.ResetLevelUpToken();
                                rankUpTokenSlot.ResetRankUpToken();
                                blacksmithFusionScreen.hasRankUpToken = false;
                                blacksmithFusionScreen.hasLevelUpToken = false;

                                // The tier comes from a substring of the material name, checked
                                // Bronze, then Silver, then Gold. For example, "Silver Rank Token"
                                // gives SILVER. A name with none of the three leaves the type as
                                // it was after the reset.
                                if (materialItem.materialName.Contains("Bronze"))
                                {
                                    rankUpTokenSlot.RnkUPTokenType = RankUpTokenSlot.RankUPTokenType.BRONZE;
                                }
                                else if (materialItem.materialName.Contains("Silver"))
                                {
                                    rankUpTokenSlot.RnkUPTokenType = RankUpTokenSlot.RankUPTokenType.SILVER;
                                }
                                else if (materialItem.materialName.Contains("Gold"))
                                {
                                    rankUpTokenSlot.RnkUPTokenType = RankUpTokenSlot.RankUPTokenType.GOLD;
                                }

                                // The enum's numeric value is passed straight to the
                                // success-probability setter, so the tier order in the enum
                                // matters.
                                blacksmithFusionScreen.SetProbabilityOfSuccess((int)rankUpTokenSlot.RnkUPTokenType);
                                blacksmithFusionScreen.RankUpTokenRequirement.GetComponent<RequirementItemLoader>().InitializeRequirementValues(materialItem.materialName, "NORMAL", 1);
                                blacksmithFusionScreen.hasRankUpToken = true;
                                rankUpTokenSlot.SlotIndex = slotindex;
                                rankUpTokenSlot.ItemID = materialItem.itemID;
                                rankUpTokenSlot.EquipmentID = materialItem.material_EquipmentID;

                                // Waits for the end product to be regenerated with the new token
                                // before refreshing the tab and closing navigation.
                                yield return StartCoroutine(blacksmithFusionScreen.GenerateEndProductV2());
                                inventorySystemScreen.OnChangeTab(true);
                                if (requirementNav != null) requirementNav.OnBack();
                                yield break;
                            }
                            
                            // Selecting the same rank-up item again removes it. Both token slots
                            // are cleared, the rank-up loader is reset, and the end product is
                            // recomputed without a token.
                            if (rankUpTokenSlot.ItemID == materialItem.itemID)
                            {
                                levelupTokenSlot.ResetLevelUpToken();
                                rankUpTokenSlot.ResetRankUpToken();
                                blacksmithFusionScreen.RankUpTokenRequirement.GetComponent<RequirementItemLoader>().ResetRankUpTokenLoader();
                                blacksmithFusionScreen.hasRankUpToken = false;
                                blacksmithFusionScreen.hasLevelUpToken = false;
                                yield return StartCoroutine(blacksmithFusionScreen.GenerateEndProductV2());
                                inventorySystemScreen.OnChangeTab(true);
                                if (requirementNav != null) requirementNav.OnBack();
                                yield break;
                            }

                            // A different rank-up token replaces the current one. The tier,
                            // requirement display and source IDs are overwritten, but the level-up
                            // slot and its flag are not reset here.
                            if (rankUpTokenSlot.RnkUPTokenType != RankUpTokenSlot.RankUPTokenType.EMPTY) // for replacing
                            {
                                if (materialItem.materialName.Contains("Bronze"))
                                {
                                    rankUpTokenSlot.RnkUPTokenType = RankUpTokenSlot.RankUPTokenType.BRONZE;
                                }
                                else if (materialItem.materialName.Contains("Silver"))
                                {
                                    rankUpTokenSlot.RnkUPTokenType = RankUpTokenSlot.RankUPTokenType.SILVER;
                                }
                                else if (materialItem.materialName.Contains("Gold"))
                                {
                                    rankUpTokenSlot.RnkUPTokenType = RankUpTokenSlot.RankUPTokenType.GOLD;
                                }

                                blacksmithFusionScreen.SetProbabilityOfSuccess((int)rankUpTokenSlot.RnkUPTokenType);
                                blacksmithFusionScreen.RankUpTokenRequirement.GetComponent<RequirementItemLoader>().InitializeRequirementValues(materialItem.materialName, "NORMAL", 1);
                                blacksmithFusionScreen.hasRankUpToken = true;
                                rankUpTokenSlot.SlotIndex = slotindex;
                                rankUpTokenSlot.ItemID = materialItem.itemID;
                                rankUpTokenSlot.EquipmentID = materialItem.material_EquipmentID;
                                yield return StartCoroutine(blacksmithFusionScreen.GenerateEndProductV2());
                                inventorySystemScreen.OnChangeTab(true);
                                if (requirementNav != null) requirementNav.OnBack();
                                yield break;
                            }
                        }

                        // Type IDs 22, 23 and 24 form the level-up token group handled by the
                        // level-up slot.
                        if ((materialItem.materialType_ID == 22) || (materialItem.materialType_ID == 23) || (materialItem.materialType_ID == 24))
                        {
                            // A weapon with a required level of 60 or more is rejected: for
                            // example 59 passes, while 60 shows the error and changes nothing.
                            if (blacksmithFusionScreen.UpgradeSlotItem.WeaponItemData.requiredLevel >= 60)
                            {
                                UIScreenManager.Instance.Show("DynamicErrorPanel");
                                DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                                dynamicErrorScreen.InitializeMessage("You cannot fuse this weapon any further.");
                                yield break;
                            }

                            // Empty level-up slot: both token slots are cleared first, then the
                            // level-up slot is filled, mirroring the rank-up empty case.
                            if (levelupTokenSlot.LvlUPTokenType == LevelUpTokenSlot.LevelUPTokenType.EMPTY)
                            {
                                levelupTokenSlot.ResetLevelUpToken();
                                rankUpTokenSlot.ResetRankUpToken();
                                blacksmithFusionScreen.hasRankUpToken = false;
                                blacksmithFusionScreen.hasLevelUpToken = false;

                                // Same name-substring tier selection as for rank-up tokens, in the
                                // same Bronze, Silver, Gold order.
                                if (materialItem.materialName.Contains("Bronze"))
                                {
                                    levelupTokenSlot.LvlUPTokenType = LevelUpTokenSlot.LevelUPTokenType.BRONZE;
                                }
                                else if (materialItem.materialName.Contains("Silver"))
                                {
                                    levelupTokenSlot.LvlUPTokenType = LevelUpTokenSlot.LevelUPTokenType.SILVER;
                                }
                                else if (materialItem.materialName.Contains("Gold"))
                                {
                                    levelupTokenSlot.LvlUPTokenType = LevelUpTokenSlot.LevelUPTokenType.GOLD;
                                }

                                // The level-up tier's numeric value sets the success probability,
                                // replacing any value set earlier by a rank-up token.
                                blacksmithFusionScreen.SetProbabilityOfSuccess((int)levelupTokenSlot.LvlUPTokenType);
                                blacksmithFusionScreen.LevelUpTokenRequirement.GetComponent<RequirementItemLoader>().InitializeRequirementValues(materialItem.materialName, "NORMAL", 1);
                                blacksmithFusionScreen.hasLevelUpToken = true;
                                levelupTokenSlot.SlotIndex = slotindex;
                                levelupTokenSlot.ItemID = materialItem.itemID;
                                levelupTokenSlot.EquipmentID = materialItem.material_EquipmentID;
                                yield return StartCoroutine(blacksmithFusionScreen.GenerateEndProductV2());
                                inventorySystemScreen.OnChangeTab(true);
                                if (requirementNav != null) requirementNav.OnBack();
                                yield break;
                            }

                            // Selecting the level-up item already placed clears both token slots
                            // and the level-up loader, then regenerates the end product.
                            if (levelupTokenSlot.ItemID == materialItem.itemID)
                            {
                                levelupTokenSlot.ResetLevelUpToken();
                                rankUpTokenSlot.ResetRankUpToken();
                                blacksmithFusionScreen.LevelUpTokenRequirement.GetComponent<RequirementItemLoader>().ResetLevelUpTokenLoader();
                                blacksmithFusionScreen.hasRankUpToken = false;
                                blacksmithFusionScreen.hasLevelUpToken = false;
                                yield return StartCoroutine(blacksmithFusionScreen.GenerateEndProductV2());
                                inventorySystemScreen.OnChangeTab(true);
                                if (requirementNav != null) requirementNav.OnBack();
                                yield break;
                            }

                            // Replacing an existing level-up token. Unlike the other cases this
                            // block does not exit, so control continues to the navigation close
                            // just below.
                            if (levelupTokenSlot.LvlUPTokenType != LevelUpTokenSlot.LevelUPTokenType.EMPTY) // for replacing
                            {
                                if (materialItem.materialName.Contains("Bronze"))
                                {
                                    levelupTokenSlot.LvlUPTokenType = LevelUpTokenSlot.LevelUPTokenType.BRONZE;
                                }
                                else if (materialItem.materialName.Contains("Silver"))
                                {
                                    levelupTokenSlot.LvlUPTokenType = LevelUpTokenSlot.LevelUPTokenType.SILVER;
                                }
                                else if (materialItem.materialName.Contains("Gold"))
                                {
                                    levelupTokenSlot.LvlUPTokenType = LevelUpTokenSlot.LevelUPTokenType.GOLD;
                                }

                                blacksmithFusionScreen.SetProbabilityOfSuccess((int)levelupTokenSlot.LvlUPTokenType);
                                blacksmithFusionScreen.LevelUpTokenRequirement.GetComponent<RequirementItemLoader>().InitializeRequirementValues(materialItem.materialName, "NORMAL", 1);
                                blacksmithFusionScreen.hasLevelUpToken = true;
                                levelupTokenSlot.SlotIndex = slotindex;
                                levelupTokenSlot.ItemID = materialItem.itemID;
                                levelupTokenSlot.EquipmentID = materialItem.material_EquipmentID;
                                yield return StartCoroutine(blacksmithFusionScreen.GenerateEndProductV2());
                                inventorySystemScreen.OnChangeTab(true);
                            }

                            // Reached after a level-up replacement, or when none of the level-up
                            // cases matched.
                            if (requirementNav != null) requirementNav.OnBack();
                        }

                        // Catch-all for a weapon upgrade: a material in no handled group, or a
                        // shield material when the shield slot already holds another item, only
                        // closes navigation.
                        if (requirementNav != null) requirementNav.OnBack();
                        yield break;
                    }
                    else if (inventorySystemScreen.CurrentSlot.ArmorItemData != null)
                    {
                        yield break;
                    }
                    else
                    {

                        // Otherwise the player is told to pick a level-up or rank-up token.
                        UIScreenManager.Instance.Show("DynamicErrorPanel");
                        DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                        dynamicErrorScreen.InitializeMessage("Select a level up or a rank up token");
                        yield break;
                    }
                }
                else if (blacksmithFusionScreen.UpgradeSlotItem.ArmorItemData != null)
                {
                    if (materialItem != null && blacksmithFusionScreen.UpgradeSlotItem.ArmorItemData != null)
                    {

                        // Shield handling for armor: fill when empty, remove when the same item is
                        // chosen again, otherwise fall through to the navigation close below.
                        if (materialItem.materialType_ID == 18)
                        {
                            if (shieldSlot.ShldStatus == ShieldSlot.ShieldStatus.EMPTY)
                            {
                                shieldSlot.ShldStatus = ShieldSlot.ShieldStatus.FULL;
                                blacksmithFusionScreen.ShieldRequirement.GetComponent<RequirementItemLoader>().InitializeRequirementValues(materialItem.materialName, "MAGICAL", 1);
                                blacksmithFusionScreen.hasShield = true;
                                shieldSlot.SlotIndex = slotindex;
                                shieldSlot.ItemID = materialItem.itemID;
                                shieldSlot.EquipmentID = materialItem.material_EquipmentID;
                                inventorySystemScreen.OnChangeTab(true);
                                if (requirementNav != null) requirementNav.OnBack();
                                yield break;
                            }

                            if (shieldSlot.ItemID == materialItem.itemID)
                            {
                                shieldSlot.ResetShield();
                                blacksmithFusionScreen.ShieldRequirement.GetComponent<RequirementItemLoader>().ResetShieldLoader();
                                blacksmithFusionScreen.hasShield = false;
                                inventorySystemScreen.OnChangeTab(true);
                                if (requirementNav != null) requirementNav.OnBack();
                                yield break;
                            }
                        }

                        // Rank-up group for armor, with the six-star limit checked against the
                        // armor's grade.
                        if ((materialItem.materialType_ID == 25) || (materialItem.materialType_ID == 26) || (materialItem.materialType_ID == 27))
                        {
                            // Six-star armor is rejected with an armor-specific message and no
                            // slot changes.
                            if (blacksmithFusionScreen.UpgradeSlotItem.ArmorItemData.itemGrade == ArmorItem.ItemGrade.SIXSTAR)
                            {
                                UIScreenManager.Instance.Show("DynamicErrorPanel");
                                DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                                dynamicErrorScreen.InitializeMessage("You cannot fuse this armor any further.");
                                yield break;
                            }

                            // Empty rank-up slot on armor: reset both token slots, pick the tier
                            // from the name, set the probability, record the source, then
                            // regenerate.
                            if (rankUpTokenSlot.RnkUPTokenType == RankUpTokenSlot.RankUPTokenType.EMPTY)
                            {
                                levelupTokenSlot.ResetLevelUpToken();
                                rankUpTokenSlot.ResetRankUpToken();
                                blacksmithFusionScreen.hasRankUpToken = false;
                                blacksmithFusionScreen.hasLevelUpToken = false;

                                if (materialItem.materialName.Contains("Bronze"))
                                {
                                    rankUpTokenSlot.RnkUPTokenType = RankUpTokenSlot.RankUPTokenType.BRONZE;
                                }
                                else if (materialItem.materialName.Contains("Silver"))
                                {
                                    rankUpTokenSlot.RnkUPTokenType = RankUpTokenSlot.RankUPTokenType.SILVER;
                                }
                                else if (materialItem.materialName.Contains("Gold"))
                                {
                                    rankUpTokenSlot.RnkUPTokenType = RankUpTokenSlot.RankUPTokenType.GOLD;
                                }

                                blacksmithFusionScreen.SetProbabilityOfSuccess((int)rankUpTokenSlot.RnkUPTokenType);
                                blacksmithFusionScreen.RankUpTokenRequirement.GetComponent<RequirementItemLoader>().InitializeRequirementValues(materialItem.materialName, "NORMAL", 1);
                                blacksmithFusionScreen.hasRankUpToken = true;
                                rankUpTokenSlot.SlotIndex = slotindex;
                                rankUpTokenSlot.ItemID = materialItem.itemID;
                                rankUpTokenSlot.EquipmentID = materialItem.material_EquipmentID;
                                yield return StartCoroutine(blacksmithFusionScreen.GenerateEndProductV2());
                                inventorySystemScreen.OnChangeTab(true);
                                if (requirementNav != null) requirementNav.OnBack();
                                yield break;
                            }

                            

                            // Same rank-up item chosen again on armor: both slots and flags are
                            // cleared and the rank-up loader is reset before regenerating.
                            if (rankUpTokenSlot.ItemID == materialItem.itemID)
                            {
                                levelupTokenSlot.ResetLevelUpToken();
                                rankUpTokenSlot.ResetRankUpToken();
                                blacksmithFusionScreen.hasRankUpToken = false;
                                blacksmithFusionScreen.hasLevelUpToken = false;
                                blacksmithFusionScreen.RankUpTokenRequirement.GetComponent<RequirementItemLoader>().ResetRankUpTokenLoader();
                                blacksmithFusionScreen.hasRankUpToken = false;
                                yield return StartCoroutine(blacksmithFusionScreen.GenerateEndProductV2());
                                inventorySystemScreen.OnChangeTab(true);
                                if (requirementNav != null) requirementNav.OnBack();
                                yield break;
                            }

                            // Replacing a rank-up token on armor overwrites tier and source IDs
                            // and, unlike the level-up replacement, exits right after closing
                            // navigation.
                            if (rankUpTokenSlot.RnkUPTokenType != RankUpTokenSlot.RankUPTokenType.EMPTY) // for replacing
                            {
                                if (materialItem.materialName.Contains("Bronze"))
                                {
                                    rankUpTokenSlot.RnkUPTokenType = RankUpTokenSlot.RankUPTokenType.BRONZE;
                                }
                                else if (materialItem.materialName.Contains("Silver"))
                                {
                                    rankUpTokenSlot.RnkUPTokenType = RankUpTokenSlot.RankUPTokenType.SILVER;
                                }
                                else if (materialItem.materialName.Contains("Gold"))
                                {
                                    rankUpTokenSlot.RnkUPTokenType = RankUpTokenSlot.RankUPTokenType.GOLD;
                                }

                                blacksmithFusionScreen.SetProbabilityOfSuccess((int)rankUpTokenSlot.RnkUPTokenType);
                                blacksmithFusionScreen.RankUpTokenRequirement.GetComponent<RequirementItemLoader>().InitializeRequirementValues(materialItem.materialName, "NORMAL", 1);
                                blacksmithFusionScreen.hasRankUpToken = true;
                                rankUpTokenSlot.SlotIndex = slotindex;
                                rankUpTokenSlot.ItemID = materialItem.itemID;
                                rankUpTokenSlot.EquipmentID = materialItem.material_EquipmentID;
                                yield return StartCoroutine(blacksmithFusionScreen.GenerateEndProductV2());
                                inventorySystemScreen.OnChangeTab(true);
                                if (requirementNav != null) requirementNav.OnBack();
                                yield break;
                            }
                        }

                        // Level-up group for armor, limited by the armor's required level.
                        if ((materialItem.materialType_ID == 22) || (materialItem.materialType_ID == 23) || (materialItem.materialType_ID == 24))
                        {
                            // Armor at required level 60 or above cannot take a level-up token; an
                            // error is shown instead.
                            if (blacksmithFusionScreen.UpgradeSlotItem.ArmorItemData.requiredLevel >= 60)
                            {
                                UIScreenManager.Instance.Show("DynamicErrorPanel");
                                DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                                dynamicErrorScreen.InitializeMessage("You cannot fuse this armor any further.");
                                yield break;
                            }

                            // Empty level-up slot on armor: clear both token slots, set the tier
                            // from the name, then record and regenerate as in the weapon branch.
                            if (levelupTokenSlot.LvlUPTokenType == LevelUpTokenSlot.LevelUPTokenType.EMPTY)
                            {
                                levelupTokenSlot.ResetLevelUpToken();
                                rankUpTokenSlot.ResetRankUpToken();
                                blacksmithFusionScreen.hasRankUpToken = false;
                                blacksmithFusionScreen.hasLevelUpToken = false;

                                if (materialItem.materialName.Contains("Bronze"))
                                {
                                    levelupTokenSlot.LvlUPTokenType = LevelUpTokenSlot.LevelUPTokenType.BRONZE;
                                }
                                else if (materialItem.materialName.Contains("Silver"))
                                {
                                    levelupTokenSlot.LvlUPTokenType = LevelUpTokenSlot.LevelUPTokenType.SILVER;
                                }
                                else if (materialItem.materialName.Contains("Gold"))
                                {
                                    levelupTokenSlot.LvlUPTokenType = LevelUpTokenSlot.LevelUPTokenType.GOLD;
                                }

                                blacksmithFusionScreen.SetProbabilityOfSuccess((int)levelupTokenSlot.LvlUPTokenType);
                                blacksmithFusionScreen.LevelUpTokenRequirement.GetComponent<RequirementItemLoader>().InitializeRequirementValues(materialItem.materialName, "NORMAL", 1);
                                blacksmithFusionScreen.hasLevelUpToken = true;
                                levelupTokenSlot.SlotIndex = slotindex;
                                levelupTokenSlot.ItemID = materialItem.itemID;
                                levelupTokenSlot.EquipmentID = materialItem.material_EquipmentID;
                                yield return StartCoroutine(blacksmithFusionScreen.GenerateEndProductV2());
                                inventorySystemScreen.OnChangeTab(true);
                                if (requirementNav != null) requirementNav.OnBack();
                                yield break;
                            }

                            // Selecting the placed level-up item on armor clears both token slots
                            // and the level-up loader before regenerating.
                            if (levelupTokenSlot.ItemID == materialItem.itemID)
                            {
                                levelupTokenSlot.ResetLevelUpToken();
                                rankUpTokenSlot.ResetRankUpToken();
                                blacksmithFusionScreen.hasRankUpToken = false;
                                blacksmithFusionScreen.hasLevelUpToken = false;
                                blacksmithFusionScreen.LevelUpTokenRequirement.GetComponent<RequirementItemLoader>().ResetLevelUpTokenLoader();
                                blacksmithFusionScreen.hasLevelUpToken = false;
                                yield return StartCoroutine(blacksmithFusionScreen.GenerateEndProductV2());
                                inventorySystemScreen.OnChangeTab(true);
                                if (requirementNav != null) requirementNav.OnBack();
                                yield break;
                            }

                            // Level-up replacement on armor does not exit here; it continues to
                            // the navigation close and exit below.
                            if (levelupTokenSlot.LvlUPTokenType != LevelUpTokenSlot.LevelUPTokenType.EMPTY) // for replacing
                            {
                                if (materialItem.materialName.Contains("Bronze"))
                                {
                                    levelupTokenSlot.LvlUPTokenType = LevelUpTokenSlot.LevelUPTokenType.BRONZE;
                                }
                                else if (materialItem.materialName.Contains("Silver"))
                                {
                                    levelupTokenSlot.LvlUPTokenType = LevelUpTokenSlot.LevelUPTokenType.SILVER;
                                }
                                else if (materialItem.materialName.Contains("Gold"))
                                {
                                    levelupTokenSlot.LvlUPTokenType = LevelUpTokenSlot.LevelUPTokenType.GOLD;
                                }

                                blacksmithFusionScreen.SetProbabilityOfSuccess((int)levelupTokenSlot.LvlUPTokenType);
                                blacksmithFusionScreen.LevelUpTokenRequirement.GetComponent<RequirementItemLoader>().InitializeRequirementValues(materialItem.materialName, "NORMAL", 1);
                                blacksmithFusionScreen.hasLevelUpToken = true;
                                levelupTokenSlot.SlotIndex = slotindex;
                                levelupTokenSlot.ItemID = materialItem.itemID;
                                levelupTokenSlot.EquipmentID = materialItem.material_EquipmentID;
                                yield return StartCoroutine(blacksmithFusionScreen.GenerateEndProductV2());
                                inventorySystemScreen.OnChangeTab(true);
                            }
                        }

                        // Exit for every armor case that did not return earlier, including
                        // unmatched type IDs and replacements.
                        if (requirementNav != null) requirementNav.OnBack();
                        yield break;

                    }
                    else if (inventorySystemScreen.CurrentSlot.WeaponItemData != null)
                    {
                        yield break;
                    }
                    else
                    {

                        // Otherwise the player is prompted to choose a level-up or rank-up token.
                        UIScreenManager.Instance.Show("DynamicErrorPanel");
                        DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                        dynamicErrorScreen.InitializeMessage("You must select a level up or a rank up token");
                        yield break;
                    }
                }
                else
                {
                    // Upgrade slot is full but holds neither weapon nor armor data, so the panel
                    // just navigates back.
                    if (requirementNav != null) requirementNav.OnBack();
                    yield break;
                }
            }
            
        }
        else if (blacksmithAdvanceScreen!= null)
        {
            // The advance screen accepts the material only as a shield; the type ID is not checked
            // on this path, and materialItem is used directly.
            ShieldSlot shieldSlot = blacksmithAdvanceScreen.ShieldRequirement.GetComponent<ShieldSlot>();

            // Only an empty shield slot is filled; if one is already placed, selecting another
            // does nothing on this screen.
            if (shieldSlot.ShldStatus == ShieldSlot.ShieldStatus.EMPTY)
            {
                shieldSlot.ShldStatus = ShieldSlot.ShieldStatus.FULL;
                blacksmithAdvanceScreen.ShieldRequirement.GetComponent<RequirementItemLoader>().InitializeRequirementValues(materialItem.materialName, "MAGICAL", 1);
                // SlotIndex is set to -1 here rather than this row's slotindex. The screen instead
                // marks the shield as coming from materials, and no tab refresh or navigation
                // close follows.
                shieldSlot.SlotIndex = -1;
                shieldSlot.ItemID = materialItem.itemID;
                shieldSlot.EquipmentID = materialItem.material_EquipmentID;
                blacksmithAdvanceScreen.IsShieldAMaterial = true;
                yield break;
            }
        }

    }

    /// <summary>
    /// Handler used when the material is not owned: shows the error panel, then fetches it as the
    /// active screen to set the message.
    /// </summary>
    public void OnNoItemButtonClick()
    {
        UIScreenManager.Instance.Show("DynamicErrorPanel");
        DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
        dynamicErrorScreen.InitializeMessage("Item does not exist.");
    }
}
