/*
 * Drives the blacksmith fusion panel, where the player puts a weapon or armor in the upgrade slot,
 * adds level-up or rank-up tokens and a shield, and previews and requests the upgraded item.
 * Showing the panel selects the level-up tab, resets the slots and shows a timed hint, while the
 * token flags chosen elsewhere decide how the result slot is drawn. GenerateEndProduct builds a
 * local preview from the upgrade slot's data, GenerateEndProductV2 and StartFusionAction pass the
 * selection to server calls, and Assemble_New_Equipment fills the result slot from a
 * comma-separated server reply. Closing always clears the slots, reloads the inventory panel's
 * open tab and then force-hides this panel, so the inventory screen must be active throughout.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Security.Cryptography;
using Spine.Unity;
using UnityEngine.EventSystems;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

public class BlacksmithFusionScreen : ActiveScreen, IPointerClickHandler {

    [SerializeField]
    private Image fusionTab_levelup;

    [SerializeField]
    private Image fusionTab_rankup;

    /// <summary>
    /// Tracks which tab is selected; it starts false, so the first OnSelectFusionTab(true) from
    /// Show counts as a change and resets the slots.
    /// </summary>
    public bool isSelectedLevelup { get; private set; }

    [SerializeField]
    private Text probabilityOfSuccess;

	public Text ProbabilityOfSuccess {
		get {
			return this.probabilityOfSuccess;
		}
	}

    [SerializeField]
    private GameObject hintContainer;

	public GameObject HintContainer {
		get {
			return this.hintContainer;
		}
	}

    [SerializeField]
	private Text messageOneLabel;

	public Text MessageOneLabel {
		get {
			return this.messageOneLabel;
		}
	}

    [SerializeField]
	private Text messageTwoLabel;

	public Text MessageTwoLabel {
		get {
			return this.messageTwoLabel;
		}
	}

    [SerializeField]
	private Text messageThreeLabel;

	public Text MessageThreeLabel {
		get {
			return this.messageThreeLabel;
		}
	}

    [SerializeField]
    private UpgradeSlot upgradeSlotItem;

	public UpgradeSlot UpgradeSlotItem {
		get {
			return this.upgradeSlotItem;
		}
	}

    [SerializeField]
    private MaterialSlot materialSlotItem;

	public MaterialSlot MaterialSlotItem {
		get {
			return this.materialSlotItem;
		}
	}

    [SerializeField]
    private InventorySlot inventorySlotItem;

	public InventorySlot InventorySlotItem {
		get {
			return this.inventorySlotItem;
		}
	}

    public string inventorySlotItemAttackMin;
    public string inventorySlotItemDef;

    public GameObject startButton;
    public GameObject backButton;

    public UpgradeSlot slotAnimation;
    public SkeletonAnimation advancingAnimation;
    public SkeletonAnimation advancingAnimationLightEffects;
    public SkeletonAnimation fusionGlowingEffect;

    public GameObject dimObject;

    public Text slotAnimationName;
    public GameObject advanceStatInfo;

    public bool isArmor;
    public bool isWeapon;
    public bool isRankUpToken;
    public bool isLevelUpToken;
    /// <summary>
    /// These two flags gate most of the flow: with neither set, ExecuteMessage keeps prompting,
    /// ResetBlacksmithProcess hides the probability label and both end-product methods stop after
    /// clearing the result slot.
    /// </summary>
    public bool hasRankUpToken;
    public bool hasLevelUpToken;

    public bool hasShield;

    [SerializeField]
    private Text goldValue;

	public Text GoldValue {
		get {
			return this.goldValue;
		}

		set {
			goldValue = value;
		}
	}

    [SerializeField]
    private Text blacksmithHeader;

	public Text BlacksmithHeader {
		get {
			return this.blacksmithHeader;
		}

		set {
			blacksmithHeader = value;
		}
	}

    [SerializeField]
    private Text startButtonText;

	public Text StartButtonText {
		get {
			return this.startButtonText;
		}

		set {
			startButtonText = value;
		}
	}

    [SerializeField]
    private GameObject shieldRequirement;

	public GameObject ShieldRequirement {
		get {
			return this.shieldRequirement;
		}

		set {
			shieldRequirement = value;
		}
	}

    [SerializeField]
    private GameObject levelUpTokenRequirement;

	public GameObject LevelUpTokenRequirement {
		get {
			return this.levelUpTokenRequirement;
		}

		set {
			levelUpTokenRequirement = value;
		}
	}

    [SerializeField]
    private GameObject rankUpTokenRequirement;

	public GameObject RankUpTokenRequirement {
		get {
			return this.rankUpTokenRequirement;
		}

		set {
			rankUpTokenRequirement = value;
		}
	}

    /// <summary>
    /// Holds the only two activePanel values Assemble_New_Equipment acts on: index 0 for armor
    /// replies and index 1 for weapon replies.
    /// </summary>
    private string[] Panel = {"Armor","Weapon"};

    const string SHIELD_REQUIREMENT_STRING = "Shield";
    const string CRYSTAL_FRAGMENT_REQUIREMENT_STRING = "Crystal Fragment";
    const string WEAPON_FRAGMENT_REQUIREMENT_STRING = "Weapon Fragment";
    const string ARMOR_FRAGMENT_REQUIREMENT_STRING = "Armor Fragment";
    const string WEAPON_ARMOR_SILHOUETTE_STRING = "Weapon Armor Silhouette";

    /// <summary>
    /// Token presence as 0 or 1, set by GenerateEndProductV2 and passed to the server call.
    /// </summary>
    private int intLevelToken;
    private int intRankToken;
    /// <summary>
    /// Set to 1 for a weapon and 2 for armor in GenerateEndProductV2; it keeps its previous value
    /// when the upgrade slot holds neither.
    /// </summary>
    public int Inventory_Type;
    public int RankUp_Token_ID;
    public int LevelUp_Token_ID;
    public int Shield_ID;
    public int Item_ID;
    public int Equipment_ID;

    public GameObject TabsGroup;

    [SerializeField]
    private Image PlusImage1;

    [SerializeField]
    private Image arrowImage1;

    [SerializeField]
    private Image arrowImage2;

    /// <summary>
    /// The flag is cleared before the hint coroutine starts, so the inventory data handler sees it
    /// before any hint text appears.
    /// </summary>
    public void ShowMessage()
    {
        InventoryDataHandler.Instance.FirstLoadMaterial = false;
        StartCoroutine (ExecuteMessage ());
    }

    private IEnumerator ExecuteMessage ()
    {
		// The && binds tighter than ||, so the hint stays hidden when the slot is full and a
		// rank-up token is set, or whenever a level-up token is set, whatever the slot state.
		if (upgradeSlotItem.UpgradeSlotState == UpgradeSlot.SlotState.FULL && hasRankUpToken || hasLevelUpToken)
		{
            hintContainer.SetActive(false);
            yield break;
        }

        // With an item placed but no tokens, the hint asks for materials and hides itself after
        // three seconds.
        if (upgradeSlotItem.UpgradeSlotState == UpgradeSlot.SlotState.FULL)
        {
            hintContainer.SetActive(true);
            messageOneLabel.text = Localization.Localize("Select materials for fusion");
            if (hintContainer.activeSelf == true)
            {
                // A tap on the panel may hide the hint sooner through OnPointerClick; the hint is
                // still set inactive again when the wait ends.
                yield return new WaitForSeconds(3);
                hintContainer.SetActive(false);
            }
            yield break;
        }

        else
        {
            // With the upgrade slot not full, the hint asks for the main item and the result
            // slot's name label is reset to the localized "Result".
            hintContainer.SetActive(true);
            messageOneLabel.text = Localization.Localize("Select main material first");
			inventorySlotItem.itemNameLabel.text = Localization.Localize("Result");
			inventorySlotItem.itemNameLabel.gameObject.SetActive(true);
            if (hintContainer.activeSelf == true)
            {
                yield return new WaitForSeconds(3);
                hintContainer.SetActive(false);
            }
            yield break;
        }
    }

    public void InitializeBlacksmithProcess()
    {
    }

    public void ResetBlacksmithProcess()
    {
        this.isWeapon = false;
        this.isArmor = false;

        // The success-rate label stays visible while either token is still selected.
        if(!hasRankUpToken && !hasLevelUpToken)
        this.probabilityOfSuccess.gameObject.SetActive(false);
    }

    /// <summary>
    /// Clears the result slot's data, restores its default look and hides its advance arrows, in
    /// that order.
    /// </summary>
    public void ResetAdvancedItem()
    {
		inventorySlotItem.ResetData();
		inventorySlotItem.InitializeDefaultSlot();
        
		inventorySlotItem.ResetArrowImages();
    }

    /// <summary>
    /// The tab group is hidden before base.Show so it never shows with this panel.
    /// </summary>
    public override void Show()
    {
        this.TabsGroup.gameObject.SetActive(false);
        base.Show();

        this.ShowMessage();

        // The inventory panel must be active here, since the cast result is used without a null
        // check.
        InventorySystemScreen inventoryScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;

        InventoryDataHandler.Instance.FirstLoadMaterial = false;

        // Only the materials tab is reloaded, from page 1, so the player can pick fusion materials
        // right away.
        if(inventoryScreen.IsMaterialsTabOpen)
        {
            inventoryScreen.PageCounter = 1;
            inventoryScreen.PageNumeratorLabel.text = inventoryScreen.PageCounter.ToString();
            StartCoroutine(inventoryScreen.InitializeMaterialsTab(true, false));
        }

        // Forces the level-up tab on every Show; on the first Show this also resets the upgrade
        // slots.
        this.OnSelectFusionTab(true);
    }

    /// <summary>
    /// Hides the panel straight away, skipping any close animation; Close and Back call this as
    /// their last step.
    /// </summary>
    public override void OnBack()
    {
        UIScreenManager.Instance.ForceHide("BlacksmithFusionSystemPanel");
    }

    public void OnBackButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");

        StartCoroutine(Close());

    }

    /// <summary>
    /// Tears down the fusion state before hiding the panel: the result canvas and glow go first,
    /// then the inventory is refreshed, and the panel is hidden only after those reloads finish.
    /// </summary>
    private IEnumerator Close()
    {
        inventorySlotItem.gameObject.GetComponent<Canvas>().enabled = false;
        fusionGlowingEffect.gameObject.SetActive(false);

        // A zero-second wait still suspends until a later frame, so the hidden canvas and glow
        // take effect before the heavier reloads begin.
        yield return new WaitForSeconds(0);

        InventorySystemScreen inventoryScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
        EquipmentScreen equipmentScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen ;
        inventoryScreen.CurrentSlot = null;
        upgradeSlotItem.ResetData ();
        upgradeSlotItem.InitializeDefaultSlot();

        InventoryDataHandler.Instance.InitializeMaterialTab();

        InventoryDataHandler.Instance.FirstLoadMaterial = false;
        inventoryScreen.IsFusionActive = false;
        // IsFusionActive is cleared before the material data reloads, so the reload runs in
        // non-fusion mode.
        yield return StartCoroutine(inventoryScreen.LoadMaterialInventoryData(null, null));


        // Only the inventory tab that is open gets rebuilt; if none of the three is open, nothing
        // is reloaded.
        if (inventoryScreen.IsWeaponTabOpen)
        {
            yield return StartCoroutine(inventoryScreen.InitializeWeaponTab(false, false));
        }
        else if(inventoryScreen.IsArmorTabOpen)
        {
            yield return StartCoroutine(inventoryScreen.InitializeArmorTab(false, false));
        }
        else if(inventoryScreen.IsMaterialsTabOpen)
        {
            yield return StartCoroutine(inventoryScreen.InitializeMaterialsTab(false, false));
        }

        // The equipment panel is optional here; when it is active, its spawn view is shown again.
        if (equipmentScreen != null)
        {
            equipmentScreen.ShowSpawn();
        }

        OnBack();
    }

    /// <summary>
    /// Returns the result slot to an empty look: all six grade stars off, labels cleared, sprites
    /// set to Color.clear, containers and the seven advance arrows hidden, and the glow switched
    /// off.
    /// </summary>
    public void ResetEndProduct()
    {
        // Six stars match the highest grade GetCategory maps, star value 6.
        for(int ctr = 0; ctr < 6; ctr++)
        {
            inventorySlotItem.itemGradeSpriteList[ctr].gameObject.SetActive(false);
        }
        
        inventorySlotItem.itemNameLabel.text = Localization.Localize("Result");
        inventorySlotItem.requiredLevelLabel.text = string.Empty;
        inventorySlotItem.upgradeLevelLabel.text = string.Empty;
        inventorySlotItem.ItemCategorySprite.sprite = null;
        inventorySlotItem.ItemCategorySprite.color = Color.clear;
        inventorySlotItem.ItemSprite.sprite = null;
        inventorySlotItem.ItemSprite.color = Color.clear;

        inventorySlotItem.WeaponContainer.gameObject.SetActive(false);
        inventorySlotItem.ArmorContainer.gameObject.SetActive(false);

        inventorySlotItem.AdvanceArrowSpriteZero.gameObject.SetActive(false);
        inventorySlotItem.AdvanceArrowSpriteOne.gameObject.SetActive(false);
        inventorySlotItem.AdvanceArrowSpriteTwo.gameObject.SetActive(false);
        inventorySlotItem.AdvanceArrowSpriteThree.gameObject.SetActive(false);
        inventorySlotItem.AdvanceArrowSpriteFour.gameObject.SetActive(false);
        inventorySlotItem.AdvanceArrowSpriteFive.gameObject.SetActive(false);
        inventorySlotItem.AdvanceArrowSpriteSix.gameObject.SetActive(false);

        fusionGlowingEffect.gameObject.SetActive(false);
    }

    public void GeneratreEndProductV2()
    {
        this.ResetEndProduct();

        if (!hasRankUpToken && !hasLevelUpToken)
        {
            return;
        }

        if(hasRankUpToken)
        {

        }

        if(hasLevelUpToken)
        {

        }

        else if(upgradeSlotItem.ArmorItemData != null)
        {

        }
    }

    /// <summary>
    /// Server-side version of the preview: it records the selection as numbers and waits on the
    /// server call. The loading panel it opens is closed by this class only in
    /// Assemble_New_Equipment.
    /// </summary>
    public IEnumerator GenerateEndProductV2()
    {
        this.ResetEndProduct ();

        if (!hasRankUpToken && !hasLevelUpToken)
        {
            yield break;
        }

        UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty);

        fusionGlowingEffect.gameObject.SetActive(true);
        // overrideSorting lets the result slot's canvas draw above the glow effect just turned on.
        inventorySlotItem.gameObject.GetComponent<Canvas>().overrideSorting = true;



        intRankToken = 0;
        intLevelToken = 0;

        if (hasRankUpToken)
        {
            intRankToken = 1;

        }

        if(hasLevelUpToken)
        {
            intLevelToken = 1;
        }
        // A weapon in the upgrade slot takes precedence; armor is only checked when no weapon data
        // is present.
        if(upgradeSlotItem.WeaponItemData != null)
        {
            Item_ID=upgradeSlotItem.WeaponItemData.itemID;
            Inventory_Type = 1;
        }

        else if(upgradeSlotItem.ArmorItemData != null)
        {
            Item_ID = upgradeSlotItem.ArmorItemData.itemID;
            Inventory_Type = 2;
        }

        // For example, a weapon with both tokens sends its itemID with rank 1, level 1 and type 1.
        yield return StartCoroutine(ServerFunction.BlackSmith.GenerateEndProductV2(
            Item_ID,
            intRankToken,
            intLevelToken,
            Inventory_Type
            ));
    }

    /// <summary>
    /// Builds the result preview locally from the upgrade slot's item, adding one star for a
    /// rank-up token and looking up a new required level for a level-up token.
    /// </summary>
    public void GenerateEndProduct()
    {
        int advLevel = 0;

        this.ResetEndProduct();

        if (!hasRankUpToken && !hasLevelUpToken)
        {
            return;
        }

        fusionGlowingEffect.gameObject.SetActive(true);
		inventorySlotItem.gameObject.GetComponent<Canvas>().overrideSorting = true;


        // advLevel adds one star. For example, a grade whose StarConversion is 3 with a rank-up
        // token shows 4 stars and the "RARE" background.
        if (hasRankUpToken)
        {
            advLevel = 1;
        }

        // With a level-up token, the required level label is found by scanning the table: when an
        // entry equals the item's required level, the entry after it is shown.
        if(hasLevelUpToken)
        {
            if(upgradeSlotItem.WeaponItemData != null)
            {
                int reqLvl = upgradeSlotItem.WeaponItemData.requiredLevel;

                // Every entry is parsed as an int, and each match overwrites the label, so the
                // last match wins. For example, with entries "10","20","30" and required level 10,
                // the label reads "Lvl.20".
                for(int ctr = 0; ctr < InventoryDataHandler.Instance.CreateAndInsertGemstoneRequiredLevel.Length; ctr++)
                {
                    if(reqLvl == int.Parse(InventoryDataHandler.Instance.CreateAndInsertGemstoneRequiredLevel[ctr]))
                    {
                        inventorySlotItem.requiredLevelLabel.text = Localization.Localize("Lvl.") + InventoryDataHandler.Instance.CreateAndInsertGemstoneRequiredLevel[ctr + 1];
                    }
                }
            }

            else if(upgradeSlotItem.ArmorItemData != null)
            {
                int reqLvl = upgradeSlotItem.ArmorItemData.requiredLevel;

                for (int ctr = 0; ctr < InventoryDataHandler.Instance.CreateAndInsertGemstoneRequiredLevel.Length; ctr++)
                {
                    if (reqLvl == int.Parse(InventoryDataHandler.Instance.CreateAndInsertGemstoneRequiredLevel[ctr]))
                    {
                        inventorySlotItem.requiredLevelLabel.text = Localization.Localize("Lvl.") + InventoryDataHandler.Instance.CreateAndInsertGemstoneRequiredLevel[ctr + 1];
                    }
                }
            }
        }

        else
        {
            // Without a level-up token, the preview keeps the item's current required level.
            if(upgradeSlotItem.WeaponItemData != null)
            {
                inventorySlotItem.requiredLevelLabel.text = Localization.Localize("Lvl.") + upgradeSlotItem.WeaponItemData.requiredLevel;

            }

            else if(upgradeSlotItem.ArmorItemData != null)
            {
				inventorySlotItem.requiredLevelLabel.text = Localization.Localize("Lvl.") + upgradeSlotItem.ArmorItemData.requiredLevel;
            }
        }

        if (upgradeSlotItem.WeaponItemData != null)
        {
			// The result slot is given the same weapon data object the upgrade slot holds.
			inventorySlotItem.WeaponItemData = upgradeSlotItem.WeaponItemData;

            // starValue + advLevel both sets how many grade stars are lit and picks the category
            // background through GetCategory.
            int starValue = GameFormulas.Instance.StarConversion (upgradeSlotItem.WeaponItemData.itemGrade.ToString());
            for(int ctr = 0; ctr < (starValue + advLevel); ctr++)
            {
                inventorySlotItem.itemGradeSpriteList[ctr].gameObject.SetActive(true);
            }

            
            inventorySlotItem.ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(AssetBundleLoader.MASTER_INNERBACKGROUND_URL, GameInformation.innerBackgroundBundleVersion, GetCategory(starValue + advLevel));
            inventorySlotItem.ItemCategorySprite.color = Color.white;
			
            inventorySlotItem.ItemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(AssetBundleLoader.MASTER_WEAPON_URL, GameInformation.weaponBundleVersion, upgradeSlotItem.WeaponItemData.itemName);
			inventorySlotItem.ItemSprite.color = Color.white;
			inventorySlotItem.ItemSprite.gameObject.SetActive(true);
			inventorySlotItem.itemNameLabel.gameObject.SetActive(true);

            if(inventorySlotItem.WeaponContainer != null)
            {
                inventorySlotItem.WeaponContainer.gameObject.SetActive(true);
                inventorySlotItem.AdvanceArrowSpriteZero.gameObject.SetActive(true);

                int maxGemstoneSlot = (UpgradeSlotItem.WeaponItemData.maxGemstoneSlot);
                int atkmax = GameFormulas.Instance.WeaponAdvanceAttackMax (upgradeSlotItem.WeaponItemData.attackMaxValue, upgradeSlotItem.WeaponItemData.itemGrade.ToString());
                int atkmin = GameFormulas.Instance.WeaponAdvanceAttackMin (upgradeSlotItem.WeaponItemData.attackMaxValue);

				// The attack value is shown as "???" in the preview.
				inventorySlotItem.WeaponAttackMinValueLabel.text = "???";
            }

		}

        else if(upgradeSlotItem.ArmorItemData != null)
        {
            // Armor follows the same star and background steps as weapons, but the result slot's
            // armor data is not assigned here.
            int starValue = GameFormulas.Instance.StarConversion (upgradeSlotItem.ArmorItemData.itemGrade.ToString());
            for(int ctr = 0; ctr < (starValue + advLevel); ctr++)
            {
                inventorySlotItem.itemGradeSpriteList[ctr].gameObject.SetActive(true);
            }
			
			inventorySlotItem.ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(AssetBundleLoader.MASTER_INNERBACKGROUND_URL, GameInformation.innerBackgroundBundleVersion, GetCategory(starValue + advLevel));
			inventorySlotItem.ItemCategorySprite.color = Color.white;

			// A CharacterPlayer of 0 selects the male armor sprite bundle; any other value selects
			// the female bundle.
			if (GameInformation.CharacterPlayer == 0 ) {
                inventorySlotItem.ItemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(AssetBundleLoader.MASTER_ARMOR_ITEM_MALE_URL, GameInformation.malearmoritemBundleVersion, upgradeSlotItem.ArmorItemData.itemName);
			} else {
                inventorySlotItem.ItemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(AssetBundleLoader.MASTER_ARMOR_ITEM_FEMALE_URL, GameInformation.femaleArmorItemBundleVersion, upgradeSlotItem.ArmorItemData.itemName);
			}
			inventorySlotItem.ItemSprite.color = Color.white;
			inventorySlotItem.ItemSprite.gameObject.SetActive(true);
			inventorySlotItem.itemNameLabel.gameObject.SetActive(true);

            if(inventorySlotItem.ArmorContainer != null)
            {
                inventorySlotItem.ArmorContainer.gameObject.SetActive(true);
                inventorySlotItem.AdvanceArrowSpriteZero.gameObject.SetActive(true);

                int maxGemstoneSlot = (UpgradeSlotItem.ArmorItemData.maxGemstoneSlot);
                int def = GameFormulas.Instance.ArmorAdvanceDef (upgradeSlotItem.ArmorItemData.defValue, upgradeSlotItem.ArmorItemData.itemGrade.ToString());
            }
		}
    }

    /// <summary>
    /// Maps a star count of 1 to 6 onto the category name used as the background sprite name.
    /// </summary>
    public string GetCategory(int starvalue)
    {

        if(starvalue == 1)
        {
            return "NORMAL";
        }

        if(starvalue == 2)
        {
            return "ENHANCED";
        }

        if(starvalue == 3)
        {
            return "MAGICAL";
        }

        if(starvalue == 4)
        {
            return "RARE";
        }

        if(starvalue == 5)
        {
            return "EPIC";
        }

        if(starvalue == 6)
        {
            return "LEGENDARY";
        }

        // Any value outside 1 to 6, such as 7 from a six-star item with a rank-up token, gives
        // null, and that null is passed on as the sprite name.
        return null;
    }

    /// <summary>
    /// A tap on an empty upgrade slot only plays the sound; a full slot is cleared and the hint is
    /// shown again.
    /// </summary>
    public void UpgradeSlotClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");
        if (upgradeSlotItem.UpgradeSlotState == UpgradeSlot.SlotState.FULL)
        {
            ResetUpgradeSlots();
            ShowMessage();
        }
    }

    /// <summary>
    /// Clears everything tied to the chosen item: the upgrade slot visuals, the token and shield
    /// flags, the requirement slots and their loaders, and the result preview, then realigns the
    /// inventory panel.
    /// </summary>
    private void ResetUpgradeSlots()
    {
        InventorySystemScreen inventoryScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;

        this.upgradeSlotItem.ResetCategorySprite();
        this.upgradeSlotItem.ResetData();
        this.upgradeSlotItem.ResetGrade();
        this.upgradeSlotItem.ResetStatLabels();
        this.upgradeSlotItem.ResetItemSprite();
        this.upgradeSlotItem.ResetRequiredLevelLabel ();
        this.upgradeSlotItem.ResetUpgradeLevelLabel ();

        // Clearing these flags is what makes the end-product methods and ExecuteMessage treat the
        // fusion as having no tokens.
        this.hasRankUpToken = false;
        this.hasLevelUpToken = false;
        this.hasShield = false;

		// After reset, the upgrade slot shows the weapon/armor silhouette from the material bundle
		// at full opacity.
		this.upgradeSlotItem.ItemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(AssetBundleLoader.MASTER_MATERIAL_URL, GameInformation.materialBundleVersion, WEAPON_ARMOR_SILHOUETTE_STRING);
		this.upgradeSlotItem.ItemSprite.color = Color.white;

        // Each requirement object must carry both its slot component and a RequirementItemLoader,
        // since both are fetched with GetComponent and used directly.
        LevelUpTokenRequirement.GetComponent<LevelUpTokenSlot>().ResetLevelUpToken();
        RankUpTokenRequirement.GetComponent<RankUpTokenSlot>().ResetRankUpToken();
        shieldRequirement.GetComponent<ShieldSlot>().ResetShield();

        LevelUpTokenRequirement.GetComponent<RequirementItemLoader>().ResetLevelUpTokenLoader();
        RankUpTokenRequirement.GetComponent<RequirementItemLoader>().ResetRankUpTokenLoader();
        shieldRequirement.GetComponent<RequirementItemLoader>().ResetShieldLoader();

        ResetEndProduct();

        // With no item data left, the inventory switches tabs and then reopens the weapon or armor
        // tab matching its current slot; with no current slot it stops there.
        if(upgradeSlotItem.WeaponItemData == null && upgradeSlotItem.ArmorItemData == null)
        {
            inventoryScreen.OnChangeTab (false);

            if(inventoryScreen.CurrentSlot == null)
            {
                return;
            }
            if(inventoryScreen.CurrentSlot.WeaponItemData != null)
            {
                inventoryScreen.OnWeaponTabButtonClick ();
            }
            else if(inventoryScreen.CurrentSlot.ArmorItemData != null)
            {
                inventoryScreen.OnArmorTabButtonClick();
            }
        }
        else if(inventoryScreen.IsMaterialsTabOpen)
        {
            // With an item still present, only the open tab is reloaded; the materials tab uses
            // true as its first argument, as Show does.
            StartCoroutine(inventoryScreen.InitializeMaterialsTab(true, false));
        }
		else if(inventoryScreen.IsArmorTabOpen)
		{
			StartCoroutine(inventoryScreen.InitializeArmorTab(false, false));
		}
		else if(inventoryScreen.IsWeaponTabOpen)
		{
			StartCoroutine(inventoryScreen.InitializeWeaponTab(false, false));
		}

		// The success-rate label is always hidden after a reset, whatever the token flags were.
		this.probabilityOfSuccess.gameObject.SetActive(false);
    }

    /// <summary>
    /// Reads the item IDs from the three requirement slots into the public fields, then waits for
    /// the server fusion call.
    /// </summary>
    private IEnumerator StartFusionAction ()
    {
		// The request names the tokens and shield the requirement slots hold.
		RankUp_Token_ID = RankUpTokenRequirement.GetComponent<RankUpTokenSlot>().ItemID;
		LevelUp_Token_ID = LevelUpTokenRequirement.GetComponent<LevelUpTokenSlot>().ItemID;
		Shield_ID = shieldRequirement.GetComponent<ShieldSlot>().ItemID;
		yield return StartCoroutine(ServerFunction.BlackSmith.StartFusionAction());
    }

    public void OnStartButtonClick()
    {
        // The start button is disabled before the request starts, which blocks repeat taps while
        // it runs.
        startButton.GetComponent<Button>().interactable = false;

        SoundManager.Instance.PlaySFX("ButtonTap");
        StartCoroutine(StartFusionAction());
    }

    /// <summary>
    /// Adds a GraphicRaycaster, waits frame by frame until the object has a Canvas, keeps setting
    /// overrideSorting until it holds, and then applies the sorting order.
    /// </summary>
    IEnumerator sample(GameObject obj, int sortingOrder)
    {
        obj.AddComponent<GraphicRaycaster>();
        while(obj.GetComponent<Canvas>() == null)
        {
            yield return null;
        }
        while(obj.GetComponent<Canvas> ().overrideSorting == false)
        {
            yield return null;
            obj.GetComponent<Canvas> ().overrideSorting = true;
        }

        obj.GetComponent<Canvas> ().sortingOrder = sortingOrder;
    }

	/// <summary>
	/// Similar to Close, but it also clears the material slot, hides the advance detail panel and
	/// may bring back the player view before hiding this panel.
	/// </summary>
	public IEnumerator Back()
	{
        yield return new WaitForSeconds(0);

        InventorySystemScreen inventoryScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
        EquipmentScreen equipmentScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen ;
        PlayerDetailsScreen playerDetailScreen = UIScreenManager.Instance.GetActiveScreen ("PlayerDetailsPanel") as PlayerDetailsScreen;
        EquipmentSlotDetailScreen equipmentSlotDetailScreen = UIScreenManager.Instance.GetActiveScreen ("EquipmentSlotDetailPanel") as EquipmentSlotDetailScreen;
        // The player view is restored only when the equipment panel is active and neither the
        // player details nor the slot detail panel is open.
        if(equipmentScreen != null && playerDetailScreen == null && equipmentSlotDetailScreen == null)
        {
            equipmentScreen.ShowPlayer ();
        }
        
        inventoryScreen.CurrentSlot = null;
        UIScreenManager.Instance.ForceHide("BlacksmithAdvanceInventoryItemDetailPanel");
        upgradeSlotItem.ResetData();
        upgradeSlotItem.InitializeDefaultSlot();
        materialSlotItem.ResetData ();
        materialSlotItem.InitializeDefaultSlot(false);

        // As in Close, only the open tab is reloaded, and the panel is hidden only after that
        // reload finishes.
        if(inventoryScreen.IsWeaponTabOpen)
        {
            yield return StartCoroutine(inventoryScreen.InitializeWeaponTab(false, false));
        }
        else if(inventoryScreen.IsArmorTabOpen)
        {
            yield return StartCoroutine(inventoryScreen.InitializeArmorTab(false, false));
        }
        else if(inventoryScreen.IsMaterialsTabOpen)
        {
            yield return StartCoroutine(inventoryScreen.InitializeMaterialsTab(true, false));
        }

        InventoryDataHandler.Instance.FirstLoadMaterial = false;

        OnBack();
	}

    /// <summary>
    /// Posts the advanced item request and fills the result slot from the reply. activePanel must
    /// equal "Armor" or "Weapon" for the result data to change.
    /// </summary>
    public IEnumerator Assemble_New_Equipment (string equipType, string equipGrade, string equipName, string activePanel) {

        string passcode = timerLoadingScreen.key_val;
        // The check value is the MD5 of the username, character index and loading-screen key
        // joined in that order, and is sent as "codec".
        string code = GameInformation.Md5Sum (GameInformation.FinalUsername + GameInformation.CharacterPlayer + passcode);
		string generate_equips_Url;
			generate_equips_Url = AssetBundleLoader.MASTER_PHP + "Generate_Items/Blacksmith/GeneratePlayer_Equipment_Advancing.php";
        WWWForm Generate_Advance_Equipment_Form = new WWWForm ();

        Generate_Advance_Equipment_Form.AddField ("pname", GameInformation.FinalUsername);
        Generate_Advance_Equipment_Form.AddField ("chargen", GameInformation.CharacterPlayer);
        Generate_Advance_Equipment_Form.AddField ("equipType", equipType);
        Generate_Advance_Equipment_Form.AddField ("equipGrade", equipGrade);
        Generate_Advance_Equipment_Form.AddField ("equipName", equipName);
        Generate_Advance_Equipment_Form.AddField ("codec", code);

        WWW generate_equips_post = new WWW (generate_equips_Url, Generate_Advance_Equipment_Form);

        yield return generate_equips_post [0];
        // On a request error this starts a fresh copy of the coroutine with the same arguments and
        // ends, so whoever waits on this one resumes before the retry finishes.
        if (generate_equips_post.error != null) {
            StartCoroutine (Assemble_New_Equipment (equipType, equipGrade ,equipName,  activePanel));
            yield break;
        }

        // A reply of "2" closes the loading panel and shows the "Invalid Code" error; the result
        // slot is left unchanged.
        if (generate_equips_post.text == "2") {
            LoadingWindowScreen loadingScreen = UIScreenManager.Instance.GetActiveScreen ("LoadingWindowPanel2") as LoadingWindowScreen;

			if (loadingScreen != null) {
                loadingScreen.OnBack ();
            }

            UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
            DynamicErrorScreen dynamicScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
			dynamicScreen.InitializeMessage("Invalid Code");
			yield break;
		}

        // A reply of "0" closes the loading panel and shows "No Data"; any other reply is treated
        // as item data.
        if (generate_equips_post.text == "0") {
			LoadingWindowScreen loadingScreen = UIScreenManager.Instance.GetActiveScreen ("LoadingWindowPanel2") as LoadingWindowScreen;

			if (loadingScreen != null) {
                    loadingScreen.OnBack ();
			}
            UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
            DynamicErrorScreen dynamicScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
			dynamicScreen.InitializeMessage("No Data");
		} 
		else
        {
			if(UIScreenManager.Instance.GetActiveScreen ("LoadingWindowPanel2") != null){
				LoadingWindowScreen loadingScreen = UIScreenManager.Instance.GetActiveScreen ("LoadingWindowPanel2") as LoadingWindowScreen;
				if (loadingScreen != null) {
					loadingScreen.OnBack ();
				}
			}

            // Armor replies read "def,grade" and weapon replies read "min,max,grade". For example,
            // "120,FOURSTAR" on the armor panel sets defense 120 and grade FOURSTAR.
            string[] words = generate_equips_post.text.Split(new char[]{','});

            // The armor branch fills the result slot's existing armor data object, which must
            // already be set, while name and required level are copied from the upgrade slot.
            if(activePanel == Panel[0])
            {
                inventorySlotItem.ArmorItemData.itemName = upgradeSlotItem.ArmorItemData.itemName;
                inventorySlotItem.ArmorItemData.defValue = int.Parse (words [0]);
                inventorySlotItem.ArmorItemData.requiredLevel = upgradeSlotItem.ArmorItemData.requiredLevel;

                // Grade words other than TWOSTAR through SIXSTAR leave the previous grade in
                // place.
                if(words [1] == "TWOSTAR")
                {
                    inventorySlotItem.ArmorItemData.itemGrade = ArmorItem.ItemGrade.TWOSTAR;
                }
                else if(words [1] == "THREESTAR")
                {
                    inventorySlotItem.ArmorItemData.itemGrade = ArmorItem.ItemGrade.THREESTAR;
                }
                else if(words [1] == "FOURSTAR")
                {
                    inventorySlotItem.ArmorItemData.itemGrade = ArmorItem.ItemGrade.FOURSTAR;
                }
                else if(words [1] == "FIVESTAR")
                {
                    inventorySlotItem.ArmorItemData.itemGrade = ArmorItem.ItemGrade.FIVESTAR;
                }
                else if(words [1] == "SIXSTAR")
                {
                    inventorySlotItem.ArmorItemData.itemGrade = ArmorItem.ItemGrade.SIXSTAR;
                }
            }

            else if(activePanel == Panel[1])
            {
                // For weapons the first two fields are the minimum and maximum attack, parsed with
                // int.Parse, and the third is the grade.
                inventorySlotItem.WeaponItemData.requiredLevel = upgradeSlotItem.WeaponItemData.requiredLevel;
                inventorySlotItem.WeaponItemData.itemName = upgradeSlotItem.WeaponItemData.itemName;
                inventorySlotItem.WeaponItemData.attackMinValue = int.Parse(words[0]);
                inventorySlotItem.WeaponItemData.attackMaxValue = int.Parse(words[1]);

                if(words [2] == "TWOSTAR")
                {
                    inventorySlotItem.WeaponItemData.itemGrade = WeaponItem.ItemGrade.TWOSTAR;
                }
                else if (words[2] == "THREESTAR")
                {
                    inventorySlotItem.WeaponItemData.itemGrade = WeaponItem.ItemGrade.THREESTAR;
                }
                else if(words[2] == "FOURSTAR")
                {
                    inventorySlotItem.WeaponItemData.itemGrade = WeaponItem.ItemGrade.FOURSTAR;
                }
                else if(words[2] == "FIVESTAR")
                {
                    inventorySlotItem.WeaponItemData.itemGrade = WeaponItem.ItemGrade.FIVESTAR;
                }
                else if(words[2] == "SIXSTAR")
                {
                    inventorySlotItem.WeaponItemData.itemGrade = WeaponItem.ItemGrade.SIXSTAR;
                }

            }

            // Redraws the result slot from the data just written.
            inventorySlotItem.InitializeForceInventorySlot();
		}
    }

    /// <summary>
    /// Switching tabs resets all slots, while selecting the current tab again only refreshes the
    /// visuals. The level-up token slot is shown only on the level-up tab.
    /// </summary>
    public void OnSelectFusionTab(bool isLevelup)
    {
        if(this.isSelectedLevelup != isLevelup)
        {
            this.isSelectedLevelup = isLevelup;

            //Reset other stuff
            this.ResetUpgradeSlots();
        }

        this.levelUpTokenRequirement.SetActive(isLevelup);

        // The selected tab is tinted gray and the other tab white.
        if(isLevelup) {
            this.fusionTab_levelup.color = Color.gray;
            this.fusionTab_rankup.color = Color.white;
        }
        else {
            this.fusionTab_levelup.color = Color.white;
            this.fusionTab_rankup.color = Color.gray;
        }

    }

    /// <summary>
    /// Type 1, 2 and 3 give 3%, 6% and 10%. For example, type 2 shows the localized text followed
    /// by " 6%".
    /// </summary>
    public void SetProbabilityOfSuccess(int type)
    {
        string probabilityContext = Localization.Localize("Probability of success");

        switch(type)
        {
            case 1: probabilityContext += " 3%"; break;
            case 2: probabilityContext += " 6%"; break;
            case 3: probabilityContext += " 10%"; break;
            // Any other type returns at once, leaving the label's text and visibility as they
            // were.
            default: return;
        }
    
        this.probabilityOfSuccess.text = probabilityContext;
        this.probabilityOfSuccess.gameObject.SetActive(true);
    }

    /// <summary>
    /// Any click that reaches this panel's handler hides the hint, cutting short the three-second
    /// display from ExecuteMessage.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        HintContainer.SetActive(false);
    }

    /// <summary>
    /// During the upgrade tutorial, the back action goes ahead only when the hand tutorial panel is
    /// active and allows going back; otherwise nothing closes.
    /// </summary>
    public override void OnBackButtonRun()
    {
        base.OnBackButtonRun();

        if(!GameInformation.IsUpgradeEquipmentTutorialDone)
        {
            HandTutorialScreen handScreen = UIScreenManager.Instance.GetActiveScreen ("HandTutorialPanel") as HandTutorialScreen;
            if (handScreen == null) return;
            if (!handScreen.canBack)
                return;

            // The tutorial's raycaster and canvas are removed from the back button before the hand
            // panel closes.
            handScreen.RemoveGraphicRaycasterComponent (this.backScreen.BackButton);
            handScreen.RemoveCanvasComponent (this.backScreen.BackButton);
            handScreen.OnBack ();
        }

        // Reached when the tutorial is done or allowed the back action, and runs the same close
        // path as tapping the back button.
        this.OnBackButtonClick();
    }
}
