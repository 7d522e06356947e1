/*
 * Drives one requirement entry in crafting, advance, evolution and companion screens: an icon, a
 * category background, a localized name and an "owned/needed" count label. An Initialize method
 * fills the fields first, and the matching click handler reads them later. OnRequirementClick
 * relies on the sprite set by InitializeRequirementValues, and ExecuteCompanionClick on the values
 * set by InitializeRequirementValuesCompanion. Owned amounts are summed by name over
 * InventoryDataHandler material slots. Click handlers check which panels are active and the
 * entry's object name, then open the navigation panel or a confirmation dialog, or clear a token
 * or shield slot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RequirementItemLoader : MonoBehaviour
{

    /// <summary>
    /// Read by the advance and evolution shield clicks to choose between placing and clearing;
    /// those handlers clear it but never set it.
    /// </summary>
    public bool isFull = false;
    [SerializeField]
    private Image requirementSprite;
    [SerializeField]
    private Image requirementCategorySprite;
    [SerializeField]
    private Text requirementLabel;
    [SerializeField]
    private Text requirementCapLabel;
    /// <summary>
    /// Holds different things per initializer: InitializeRequirementValues stores the owned count
    /// here, while InitializeRequirementValuesEvolution stores the needed count.
    /// </summary>
    [SerializeField]
    private int requirementCount;
    /// <summary>
    /// Owned shield count, recomputed by the advance and evolution shield clicks and copied in by
    /// SetOnShield, which then displays it.
    /// </summary>
    [SerializeField]
    private int currentCount;
    [SerializeField]
    private int itemGrade;
    [SerializeField]
    private string itemCategory;
    [SerializeField]
    private string requirementName;
    /// <summary>
    /// These strings serve both as material names compared against inventory slots and as sprite
    /// names looked up in the material bundle.
    /// </summary>
    private const string GOLD_LVL_UP_TOKEN_STRING = "Gold Level Up Token";
    private const string GOLD_RANK_UP_TOKEN_STRING = "Gold Rank Up Token";
    private const string SHIELD_STRING = "Shield";
    private const string LVL_UP_TOKEN_SILHOUETTE_STRING = "Level Up Token Silhouette";
    private const string RANK_UP_TOKEN_SILHOUETTE_STRING = "Rank Up Token Silhouette";
    private const string SHIELD_SILHOUETTE_STRING = "Shield Silhouette";
    /// <summary>
    /// Set only by InitializeRequirementValues and passed on unchanged to the navigation panel by
    /// the click handlers.
    /// </summary>
    private bool isFromWeapon = false;
    private bool isFromArmor = false;
    private bool hasManyRequirements = false;
    private bool isGachaOnlyCompanion = false;

    public int RequirementCount
    {
        get
        {
            return this.requirementCount;
        }

        set
        {
            this.requirementCount = value;
        }
    }
    /// <summary>
    /// Set by the evolution and companion initializers; InitializeRequirementValues does not set
    /// it.
    /// </summary>
    public string RequirementName
    {
        get
        {
            return this.requirementName;
        }
    }
    /// <summary>
    /// Gives outside code the same count label that the initializers and Reset loaders write.
    /// </summary>
    public Text RequirementCapLabel
    {
        get
        {
            return this.requirementCapLabel;
        }
    }

    //--Material Loader
    public void InitializeRequirementValues(string requirementName, string category, int requiredAmount, bool isWeaponFrag = false, bool isArmorFrag = false)
    {
        // Both images are switched on here because the Reset loaders hide the category background.
        this.requirementSprite.gameObject.SetActive(true);
        this.requirementCategorySprite.gameObject.SetActive(true);

        this.requirementSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.belretor.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, requirementName);
        this.requirementSprite.color = Color.white;

        this.requirementCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.belretor.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, category);
        this.requirementCategorySprite.color = Color.white;

        // The label shows the localized material name, while the icon is looked up by the same
        // unlocalized name.
        this.requirementLabel.text = Localization.Localize(requirementName);

        int itemCount = 0;

        // Only FULL slots whose material name matches are counted, and every match adds its whole
        // stack. For example, stacks of 3 and 4 with 10 needed give "7/10" in red; with 5 needed
        // the label is white.
        for (int ii = 0; ii < InventoryDataHandler.Instance.MaterialInventorySlot.Count; ii++)
        {
            if (InventoryDataHandler.Instance.MaterialInventorySlot[ii].InventorySlotState == InventorySlot.SlotState.FULL)
            {
                if (InventoryDataHandler.Instance.MaterialInventorySlot[ii].MaterialItemData.materialName.Equals(requirementName))
                {
                    itemCount += InventoryDataHandler.Instance.MaterialInventorySlot[ii].MaterialItemData.materialCount;
                }
            }
        }

        this.isFromWeapon = isWeaponFrag;
        this.isFromArmor = isArmorFrag;

        this.requirementCapLabel.text = itemCount.ToString() + "/" + requiredAmount.ToString();

        if (itemCount < requiredAmount)
        {
            this.requirementCapLabel.color = Color.red;
        }
        else
        {
            this.requirementCapLabel.color = Color.white;
        }

        // The field receives the owned count (7 in the example above), not the amount needed.
        this.requirementCount = itemCount;
    }

    //--Evolution Loader
    public void InitializeRequirementValuesEvolution(string requirementName, int currentCount, int requirementCount)
    {

        // Only stores values; nothing on screen changes until a click handler or SetOnShield uses
        // them.
        this.currentCount = currentCount;
        this.requirementName = requirementName;
        this.requirementCount = requirementCount;
    }

    public void InitializeRequirementValuesCompanion(string requirementName, int starGrade, bool hasManyRequirements = false, bool isGachaOnlyCompanion = false)
    {
        // The category is derived from the star grade through GetCategory, so a 5-star companion
        // is stored as RARE.
        this.requirementName = requirementName;
        this.itemGrade = starGrade;
        this.itemCategory = this.GetCategory(starGrade);
        this.hasManyRequirements = hasManyRequirements;
        this.isGachaOnlyCompanion = isGachaOnlyCompanion;
    }

    public void OnRequirementClick()
    {
        // Play sound
        SoundManager.Instance.PlaySFX("ButtonTap");

        // A null result from any lookup is treated as that panel not being open.
        BlacksmithFusionScreen blacksmithFusionScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithFusionSystemPanel") as BlacksmithFusionScreen;
        InventorySystemScreen inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
        BlacksmithAdvanceScreen blacksmithAdvanceScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithAdvancePanel") as BlacksmithAdvanceScreen;
        CompanionEvolveScreen companionEvolveScreen = UIScreenManager.Instance.GetActiveScreen("CompanionEvolvePanel") as CompanionEvolveScreen;

        // The branch is picked from the active panels: fusion with inventory first, then advance
        // with inventory, then anything else. Under the advance screen only shield entries react;
        // other entries do nothing there.
        if (blacksmithFusionScreen != null && inventorySystemScreen != null)
        {
            // Names are tested in the order "LevelUp", "RankUp", then Shield, so a name holding
            // more than one takes the first match. An empty token slot opens the navigation panel
            // listing both gold tokens. A filled one is cleared, the fusion flag is dropped and
            // the end product is recalculated.
            if (this.gameObject.name.Contains("LevelUp"))
            {
                LevelUpTokenSlot levelUpTokenSlot = this.gameObject.GetComponent<LevelUpTokenSlot>();
                if (levelUpTokenSlot.LvlUPTokenType == LevelUpTokenSlot.LevelUPTokenType.EMPTY)
                {
                    UIScreenManager.Instance.Show("RequirementNavPanel", string.Empty);
                    RequirementNavScreen requirementNavScreen = UIScreenManager.Instance.GetActiveScreen("RequirementNavPanel") as RequirementNavScreen;
                    requirementNavScreen.InitializeRequirementNavValuesMulti(GOLD_LVL_UP_TOKEN_STRING, GOLD_RANK_UP_TOKEN_STRING);
                    // The fusion item's canvas sorting override and glow are turned off before the
                    // navigation panel's inventory view is opened.
                    blacksmithFusionScreen.InventorySlotItem.GetComponent<Canvas>().overrideSorting = false;
                    blacksmithFusionScreen.fusionGlowingEffect.gameObject.SetActive(false);
                    requirementNavScreen.OnInventoryButtonClick();
                }
                else
                {
                    levelUpTokenSlot.ResetLevelUpToken();
                    this.ResetLevelUpTokenLoader();
                    blacksmithFusionScreen.hasLevelUpToken = false;
                    // Runs as a coroutine on this entry, so the end product and materials tab
                    // refresh after this method has returned.
                    StartCoroutine(ReloadEndProduct());
                    blacksmithFusionScreen.ProbabilityOfSuccess.gameObject.SetActive(false);
                }
            }
            else if (gameObject.name.Contains("RankUp"))
            {
            RankUpTokenSlot rankUpTokenSlot = gameObject.GetComponent<RankUpTokenSlot>();
                if (rankUpTokenSlot.RnkUPTokenType == RankUpTokenSlot.RankUPTokenType.EMPTY)
                {
                    UIScreenManager.Instance.Show("RequirementNavPanel", string.Empty);
                    RequirementNavScreen requirementNavScreen = UIScreenManager.Instance.GetActiveScreen("RequirementNavPanel") as RequirementNavScreen;
                    requirementNavScreen.InitializeRequirementNavValuesMulti(GOLD_LVL_UP_TOKEN_STRING, GOLD_RANK_UP_TOKEN_STRING);
                    blacksmithFusionScreen.InventorySlotItem.GetComponent<Canvas>().overrideSorting = false;
                    blacksmithFusionScreen.fusionGlowingEffect.gameObject.SetActive(false);
                    requirementNavScreen.OnInventoryButtonClick();
                }
                else
                {
                    // Mirrors the level-up branch for the rank-up slot and its hasRankUpToken
                    // flag.
                    rankUpTokenSlot.ResetRankUpToken();
                    this.ResetRankUpTokenLoader();
                    blacksmithFusionScreen.hasRankUpToken = false;
                    StartCoroutine(ReloadEndProduct());
                    blacksmithFusionScreen.ProbabilityOfSuccess.gameObject.SetActive(false);
                }
            }
            else if (gameObject.name.Contains(SHIELD_STRING))
            {
                ShieldSlot shieldSlot = gameObject.GetComponent<ShieldSlot>();
                if (shieldSlot.ShldStatus == ShieldSlot.ShieldStatus.EMPTY)
                {
                    UIScreenManager.Instance.Show("RequirementNavPanel", string.Empty);
                    RequirementNavScreen requirementNavScreen = UIScreenManager.Instance.GetActiveScreen("RequirementNavPanel") as RequirementNavScreen;
                    // Unlike the token branches and the advance shield branch, this one does not
                    // call OnInventoryButtonClick.
                    requirementNavScreen.InitializeRequirementNavValuesMulti(SHIELD_STRING, SHIELD_STRING);
                    blacksmithFusionScreen.InventorySlotItem.GetComponent<Canvas>().overrideSorting = false;
                    blacksmithFusionScreen.fusionGlowingEffect.gameObject.SetActive(false);
                }
                else
                {
                    shieldSlot.ResetShield();
                    this.ResetShieldLoader();
                    blacksmithFusionScreen.hasShield = false;
                    // The materials tab is refreshed with false here, while ReloadEndProduct
                    // passes true after regenerating the end product.
                    StartCoroutine(inventorySystemScreen.InitializeMaterialsTab(false));
                }
            }
            else
            {
                UIScreenManager.Instance.Show("RequirementNavPanel", string.Empty);
                RequirementNavScreen requirementNavScreen = UIScreenManager.Instance.GetActiveScreen("RequirementNavPanel") as RequirementNavScreen;
                // Uses the icon's sprite name, so InitializeRequirementValues must have set the
                // sprite before this entry is clicked.
                requirementNavScreen.InitializeRequirementNavValues(this.requirementSprite.sprite.name, this.isFromWeapon, this.isFromArmor);
                blacksmithFusionScreen.InventorySlotItem.GetComponent<Canvas>().overrideSorting = false;
                blacksmithFusionScreen.fusionGlowingEffect.gameObject.SetActive(false);
            }
        }
        else if (blacksmithAdvanceScreen != null && inventorySystemScreen != null)
        {
            if (gameObject.name.Contains(SHIELD_STRING))
            {
                ShieldSlot shieldSlot = gameObject.GetComponent<ShieldSlot>();
                if (shieldSlot.ShldStatus == ShieldSlot.ShieldStatus.EMPTY)
                {
                    UIScreenManager.Instance.Show("RequirementNavPanel", string.Empty);
                    RequirementNavScreen requirementNavScreen = UIScreenManager.Instance.GetActiveScreen("RequirementNavPanel") as RequirementNavScreen;
                    requirementNavScreen.InitializeRequirementNavValuesMulti(SHIELD_STRING, SHIELD_STRING);
                    requirementNavScreen.OnInventoryButtonClick();
                }
                else
                {
                    // Clearing under the advance screen drops IsShieldAMaterial, the same flag
                    // SetOnShield sets when a shield is placed.
                    shieldSlot.ResetShield();
                    this.ResetShieldLoader();
                    blacksmithAdvanceScreen.IsShieldAMaterial = false;
                    StartCoroutine(inventorySystemScreen.InitializeMaterialsTab(false));
                }
            }
        }
        else
        {
            UIScreenManager.Instance.Show("RequirementNavPanel", string.Empty);
            RequirementNavScreen requirementNavScreen = UIScreenManager.Instance.GetActiveScreen("RequirementNavPanel") as RequirementNavScreen;
            requirementNavScreen.InitializeRequirementNavValues(this.requirementSprite.sprite.name, this.isFromWeapon, this.isFromArmor);
        }
    }

    /// <summary>
    /// Waits for GenerateEndProductV2 to finish before refreshing the materials tab; both the
    /// fusion and inventory panels must be active, which the caller checks.
    /// </summary>
    public IEnumerator ReloadEndProduct()
    {
        BlacksmithFusionScreen blacksmithFusionScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithFusionSystemPanel") as BlacksmithFusionScreen;
        InventorySystemScreen inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
        yield return StartCoroutine(blacksmithFusionScreen.GenerateEndProductV2());
        yield return StartCoroutine(inventorySystemScreen.InitializeMaterialsTab(true));
    }

    public void OnRequirementAdvanceClick()
    {
        // Play sound
        SoundManager.Instance.PlaySFX("ButtonTap");

        CollectionScreen collectionScreen = UIScreenManager.Instance.GetActiveScreen("CollectionPanel") as CollectionScreen;
        CompanionEvolveScreen companionEvolveScreen = UIScreenManager.Instance.GetActiveScreen("CompanionEvolvePanel") as CompanionEvolveScreen;
        CompanionInventoryScreen companionInventoryScreen = UIScreenManager.Instance.GetActiveScreen("CompanionInventoryPanel") as CompanionInventoryScreen;
        BlacksmithFusionScreen blacksmithFusionScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithFusionSystemPanel") as BlacksmithFusionScreen;
        InventorySystemScreen inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
        BlacksmithAdvanceScreen blacksmithAdvanceScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithAdvancePanel") as BlacksmithAdvanceScreen;

        if (blacksmithAdvanceScreen != null)
        {
            // Matches "ShieldSlot" rather than the shorter Shield name tested by the other
            // handlers.
            if (gameObject.name.Contains("ShieldSlot"))
            {
                if(!this.isFull)
                {
                    // The owned total is rebuilt from zero on each click, and unlike
                    // InitializeRequirementValues this sum does not check slot state. With at
                    // least one shield a confirmation is shown; with none, the navigation panel
                    // for shields opens.
                    this.currentCount = 0;
                    for (int ii = 0; ii < InventoryDataHandler.Instance.MaterialInventorySlot.Count; ii++)
                    {
                        if (InventoryDataHandler.Instance.MaterialInventorySlot[ii].MaterialItemData.materialName.Equals(SHIELD_STRING))
                        {
                            this.currentCount += InventoryDataHandler.Instance.MaterialInventorySlot[ii].MaterialItemData.materialCount;
                        }
                    }

                    if (this.currentCount > 0)
                    {
                        UIScreenManager.Instance.Show("DynamicYesNoConfirmationPanel", string.Empty);
                        DynamicYesNoConfirmationScreen dynamicYesNoConfirmationScreen = UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen;
                        // This flag tells the dialog which flow the answer belongs to; the
                        // evolution path sets IsForShieldEvolution instead.
                        dynamicYesNoConfirmationScreen.IsForShieldAdvance = true;
                        dynamicYesNoConfirmationScreen.InitializeMessage("Are you sure you want to use 1 Shield?");
                    }
                    else
                    {
                        UIScreenManager.Instance.Show("RequirementNavPanel", string.Empty);
                        RequirementNavScreen requirementNavScreen = UIScreenManager.Instance.GetActiveScreen("RequirementNavPanel") as RequirementNavScreen;
                        requirementNavScreen.InitializeRequirementNavValues(SHIELD_STRING, this.isFromWeapon, this.isFromArmor);
                    }
                }
                else if (this.isFull)
                {
                    this.isFull = false;
                    // This clears through the companion evolve screen when it is open, and
                    // otherwise through this entry and the advance screen.
                    if (companionEvolveScreen != null)
                    {
                        companionEvolveScreen.ResetMaterialStone();
                    }
                    else
                    {
                        this.gameObject.GetComponent<ShieldSlot>().ResetShield();
                        this.ResetShieldLoader();
                        blacksmithAdvanceScreen.IsShieldAMaterial = false;
                    }
                }
            }
        }
        else
        {
            // Without the advance screen, every entry opens the navigation panel for its stored
            // requirementName.
            UIScreenManager.Instance.Show("RequirementNavPanel", string.Empty);
            RequirementNavScreen requirementNavScreen = UIScreenManager.Instance.GetActiveScreen("RequirementNavPanel") as RequirementNavScreen;
            requirementNavScreen.InitializeRequirementNavValues(this.requirementName, this.isFromWeapon, this.isFromArmor);
        }
    }

    public void OnRequirementEvolutionClick()
    {
        // Play sound
        SoundManager.Instance.PlaySFX("ButtonTap");

        CollectionScreen collectionScreen = UIScreenManager.Instance.GetActiveScreen("CollectionPanel") as CollectionScreen;
        CompanionEvolveScreen companionEvolveScreen = UIScreenManager.Instance.GetActiveScreen("CompanionEvolvePanel") as CompanionEvolveScreen;
        CompanionInventoryScreen companionInventoryScreen = UIScreenManager.Instance.GetActiveScreen("CompanionInventoryPanel") as CompanionInventoryScreen;
        // The companion inventory's choice animation is hidden whichever branch follows.
        if (companionInventoryScreen != null)
        {
            companionInventoryScreen.ChoiceAnimationPrefab.gameObject.SetActive(false);
        }
        // The collection screen takes priority: when it is active the click only stops scrolling,
        // even if the evolve screen is also open.
        if (collectionScreen != null)
        {
            collectionScreen.scrollSnap.GetComponent<ScrollRect>().StopMovement();

        }
        else if (companionEvolveScreen != null)
        {
            if (gameObject.name.Contains(SHIELD_STRING))
            {
                if(!this.isFull)
                {
                    // Same owned-shield sum as the advance path, also without a slot-state check.
                    this.currentCount = 0;
                    for (int ii = 0; ii < InventoryDataHandler.Instance.MaterialInventorySlot.Count; ii++)
                    {
                        if (InventoryDataHandler.Instance.MaterialInventorySlot[ii].MaterialItemData.materialName.Equals(SHIELD_STRING))
                        {
                            this.currentCount += InventoryDataHandler.Instance.MaterialInventorySlot[ii].MaterialItemData.materialCount;
                        }

                    }

                    if (this.currentCount > 0)
                    {
                        UIScreenManager.Instance.Show("DynamicYesNoConfirmationPanel", string.Empty);
                        DynamicYesNoConfirmationScreen dynamicYesNoConfirmationScreen = UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen;
                        dynamicYesNoConfirmationScreen.IsForShieldEvolution = true;
                        dynamicYesNoConfirmationScreen.InitializeMessage("Are you sure you want to use 1 Shield?");
                    }
                    else
                    {
                        // With no shields owned, this path offers a purchase prompt instead of the
                        // navigation panel used by the advance path.
                        UIScreenManager.Instance.Show("DynamicYesNoConfirmationPanel", string.Empty);
                        DynamicYesNoConfirmationScreen dynamicYesNoConfirmationScreen = UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen;
                        dynamicYesNoConfirmationScreen.IsBuyShield = true;
                        dynamicYesNoConfirmationScreen.InitializeMessage("You don't have shield. Want you go to mall for buy it?");
                    }
                }
                else if (this.isFull)
                {
                    // A filled shield slot is cleared through the evolve screen's
                    // ResetMaterialStone after isFull is dropped.
                    this.isFull = false;
                    companionEvolveScreen.ResetMaterialStone();
                }
            }
        }
        else
        {
            UIScreenManager.Instance.Show("RequirementNavPanel", string.Empty);
            RequirementNavScreen requirementNavScreen = UIScreenManager.Instance.GetActiveScreen("RequirementNavPanel") as RequirementNavScreen;
            requirementNavScreen.InitializeRequirementNavValues(this.requirementName, this.isFromWeapon, this.isFromArmor);
        }
    }

    public void OnRequirementCompanionClick()
    {
        // Play sound
        SoundManager.Instance.PlaySFX("ButtonTap");

        // Only plays the tap sound and hands off to the coroutine, which may stop early on a
        // redirect.
        StartCoroutine(ExecuteCompanionClick());
    }

    /// <summary>
    /// On the collection screen the companion visuals and scrolling are stopped first. If
    /// WillRedirect is set, the selected companion's requirement index is selected instead and no
    /// navigation panel opens.
    /// </summary>
    private IEnumerator ExecuteCompanionClick()
    {
        CollectionScreen collectionScreen = UIScreenManager.Instance.GetActiveScreen("CollectionPanel") as CollectionScreen;

        if (collectionScreen != null)
        {
            collectionScreen.scrollSnap.GetComponent<ScrollRect>().StopMovement();
            collectionScreen.DisableCompanion();
            collectionScreen.DisableBgAnimation();
            collectionScreen.DisableSelectionAnim();

            if (collectionScreen.WillRedirect == true)
            {
                collectionScreen.SelectComp(collectionScreen.selected_comp_info.RequirementIndex);
                yield break;
            }
        } 

        UIScreenManager.Instance.Show("RequirementNavPanel", string.Empty);
        RequirementNavScreen actualRequirementNavScreen = UIScreenManager.Instance.GetActiveScreen("RequirementNavPanel") as RequirementNavScreen;
        // Needs InitializeRequirementValuesCompanion to have set the name, grade, category and
        // both flags; a grade above seven arrives here with a null category.
        actualRequirementNavScreen.InitializeCompanionRequirementNavValues(this.requirementName, this.itemGrade, this.itemCategory, this.hasManyRequirements, this.isGachaOnlyCompanion);
    }

    /// <summary>
    /// Each Reset loader shows a silhouette sprite, hides the category background and labels the
    /// slot "0/1" in red. The local requirementCount shadows the field, which stays unchanged.
    /// </summary>
    public void ResetRankUpTokenLoader()
    {
        int requirementCount = 0;
        int currentItemCount = 1;

        this.requirementSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.belretor.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, RANK_UP_TOKEN_SILHOUETTE_STRING);
        this.requirementSprite.color = Color.white;

        this.requirementCategorySprite.gameObject.SetActive(false);
        this.requirementLabel.text = Localization.Localize("Rank Up Token");

        this.requirementCapLabel.text = requirementCount.ToString() + "/" + currentItemCount.ToString();
        this.requirementCapLabel.color = Color.red;
    }

    /// <summary>
    /// Called after a shield is removed, and by SetOnShield before it decides whether a shield can
    /// be placed.
    /// </summary>
    public void ResetShieldLoader()
    {
        int itemCount = 0;
        int currentItemCount = 1;

        // The label uses the Shield material name, whereas the level-up and rank-up loaders
        // localize literal names that differ from their silhouette constants.
        this.requirementSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.belretor.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, SHIELD_SILHOUETTE_STRING);
        this.requirementSprite.color = Color.white;

        this.requirementCategorySprite.gameObject.SetActive(false);
        this.requirementLabel.text = Localization.Localize(SHIELD_STRING);

        this.requirementCapLabel.text = itemCount.ToString() + "/" + currentItemCount.ToString();
        this.requirementCapLabel.color = Color.red;
    }

    public void ResetLevelUpTokenLoader()
    {
        int itemCount = 0;
        int currentItemCount = 1;

        this.requirementSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.belretor.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, LVL_UP_TOKEN_SILHOUETTE_STRING);
        this.requirementSprite.color = Color.white;

        this.requirementCategorySprite.gameObject.SetActive(false);
        this.requirementLabel.text = Localization.Localize("Level Up Token");

        this.requirementCapLabel.text = itemCount.ToString() + "/" + currentItemCount.ToString();
        this.requirementCapLabel.color = Color.red;
    }

    /// <summary>
    /// One is subtracted first, so 2 stars and below (including zero or negatives) give NORMAL, 3
    /// gives ENHANCED, and so on up to 7 for LEGENDARY; 8 or more returns null. For example, a
    /// 5-star grade becomes 4 and returns RARE.
    /// </summary>
    public string GetCategory(int starvalue)
    {
        starvalue -= 1;
        if (starvalue <= 1)
        {
            return "NORMAL";
        }
        else if (starvalue == 2)
        {
            return "ENHANCED";
        }
        else if (starvalue == 3)
        {
            return "MAGICAL";
        }
        else if (starvalue == 4)
        {
            return "RARE";
        }
        else if (starvalue == 5)
        {
            return "EPIC";
        }
        else if (starvalue == 6)
        {
            return "LEGENDARY";
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Toggles the shield slot: an empty slot is filled if any shield is owned, and a filled one is
    /// cleared.
    /// </summary>
    public void SetOnShield()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");

        InventorySystemScreen inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
        BlacksmithAdvanceScreen blacksmithAdvanceScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithAdvancePanel") as BlacksmithAdvanceScreen;
        BlacksmithFusionScreen blacksmithFusionScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithFusionSystemPanel") as BlacksmithFusionScreen;
        // The ShieldSlot must sit on the same game object; its status decides whether the click
        // places or removes a shield.
        ShieldSlot shieldSlot = this.gameObject.GetComponent<ShieldSlot>();

        // The material flag is set only once a shield is actually placed in the slot.
        if (blacksmithAdvanceScreen != null || blacksmithFusionScreen != null)
        {
            if (shieldSlot.ShldStatus == ShieldSlot.ShieldStatus.EMPTY)
            {
                // This sum also ignores slot state. The total, the name and a need of 1 are stored
                // through InitializeRequirementValuesEvolution, so currentCount below holds this
                // total.
                int itemCount = 0;

                for (int ii = 0; ii < InventoryDataHandler.Instance.MaterialInventorySlot.Count; ii++)
                {
                    if (InventoryDataHandler.Instance.MaterialInventorySlot[ii].MaterialItemData.materialName.Equals(SHIELD_STRING))
                    {
                        itemCount += InventoryDataHandler.Instance.MaterialInventorySlot[ii].MaterialItemData.materialCount;
                    }
                }
                this.InitializeRequirementValuesEvolution(SHIELD_STRING, itemCount, 1);

                // The silhouette and a red "0/1" are drawn first. With no shield they stay, a
                // purchase prompt opens and the slot remains EMPTY.
                this.ResetShieldLoader();
                if (itemCount <= 0)
                {
                    UIScreenManager.Instance.Show("DynamicYesNoConfirmationPanel", string.Empty);
                    DynamicYesNoConfirmationScreen dynamicYesNoConfirmationScreen = UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen;
                    dynamicYesNoConfirmationScreen.IsBuyShield = true;
                    dynamicYesNoConfirmationScreen.InitializeMessage("You don't have shield. Want you go to mall for buy it?");
                }
                else
                {
                    // GetCategory(4) subtracts one and returns MAGICAL as the background. With 3
                    // shields owned, the label reads "3/1" in white.
                    this.requirementCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.belretor.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, this.GetCategory(4));
                    this.requirementCategorySprite.color = Color.white;
                    this.requirementCategorySprite.gameObject.SetActive(true);

                    this.requirementSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.belretor.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, SHIELD_STRING);
                    this.requirementCapLabel.text = this.currentCount.ToString() + "/" + 1;
                    this.requirementCapLabel.color = Color.white;
                    shieldSlot.ShldStatus = ShieldSlot.ShieldStatus.FULL;

                    // The advance screen is checked first, so if both screens are active only its
                    // flag is set.
                    if (blacksmithAdvanceScreen != null)
                    {
                        blacksmithAdvanceScreen.IsShieldAMaterial = true;
                    }
                    else if (blacksmithFusionScreen != null)
                    {
                        blacksmithFusionScreen.hasShield = true;
                    }
                }
                

            }
            else
            {
                // A filled slot is cleared regardless of inventory, and the matching screen flag
                // is dropped to stay in step.
                shieldSlot.ResetShield();
                this.ResetShieldLoader();

                if (blacksmithAdvanceScreen != null)
                {
                    blacksmithAdvanceScreen.IsShieldAMaterial = false;
                }
                else if (blacksmithFusionScreen != null)
                {
                    blacksmithFusionScreen.hasShield = false;
                }
            }
        }
        else
        {
            // With neither the advance nor the fusion screen open, the click only plays the tap
            // sound.
            return;
        }
    }
}
