using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public partial class InventorySlot : MonoBehaviour, IPointerDownHandler, IPointerUpHandler 
{
    /// <summary>
    /// ResetLabels deactivates these three widgets; the read-only accessors give callers the
    /// objects so they can change their state.
    /// </summary>
    public UnityEngine.UI.Text EquippedLabel
    {
        get { return equippedLabel; }
    }
    public UnityEngine.UI.Text CancelLabel
    {
        get { return cancelLabel; }
    }
    public UnityEngine.UI.Image BlackOverlaySprite
    {
        get { return blackOverlaySprite; }
    }
    /// <summary>
    /// Both flags are only stored; setting either changes no widget in this class.
    /// </summary>
    public bool IsMaterial
    {
        get { return isMaterial; }
        set { isMaterial = value; }
    }
    public bool IsMainMaterial
    {
        get { return isMainMaterial; }
        set { isMainMaterial = value; }
    }

    [Space(10)]
    [Header("SLOT VARIABLES")]
    [SerializeField] private Image itemCategorySprite;
    [SerializeField] private Image itemSprite;
    [SerializeField] private Image blackOverlaySprite;
    /// <summary>
    /// InitializeGrade clamps to at most six and indexes this list directly, so it needs at least
    /// six images or the loop throws ArgumentOutOfRangeException.
    /// </summary>
    [SerializeField] public List<Image> itemGradeSpriteList;
    [SerializeField] private Image jewelContainer;
    /// <summary>
    /// InitializeJewel shows up to four entries by index, so this list needs at least four images.
    /// </summary>
    [SerializeField] private List<Image> itemJewelSpriteList;
    [SerializeField] public Text requiredLevelLabel;
    [SerializeField] public Text upgradeLevelLabel;
    [SerializeField] public Text itemNameLabel;
    [SerializeField] private Text itemCountLabel;
    [SerializeField] private Text equippedLabel;
    [SerializeField] private Text cancelLabel;
    [SerializeField] private bool isMaterial;
    [SerializeField] private bool isMainMaterial;

    [Space(10)]
    [Header("DATA")]
    [SerializeField] private int slotIndex;
    [SerializeField] private SlotState slotState;
    [SerializeField] private WeaponItem weaponItemData;
    [SerializeField] private ArmorItem armorItemData;
    [SerializeField] private JewelItem jewelItemData;
    [SerializeField] private AccessoryItem accessoryData; // ACCESSORY
    [SerializeField] private Item itemData;
    /// <summary>
    /// ResetData replaces this with a new empty list rather than null, so readers after a reset can
    /// iterate it without a null check.
    /// </summary>
    public List<GemStoneItem> gemStoneItemData;
    [SerializeField] private MaterialItem materialItemData;

	/// <summary>
	/// Optional: ResetCategorySprite hides it only when it is assigned.
	/// </summary>
	[SerializeField] private GameObject companiontext;
    
    [Space(10)]
    [Header("PATH LOCATIONS")]    
    public const string CATEGORY_PATH_STRING = "NewUI/InventoryScreen/CategoryIcons/";
    
    [Space(10)]
    [Header("ADVANCE WEAPON SLOT STATS")]
    [SerializeField] private GridLayoutGroup weaponContainer;
    public Text weaponAttackMinValueLabel;
    public Text weaponAttackMaxValueLabel;
    public Text weaponBonusOneNameLabel;
    public Text weaponBonusOneStatLabel;
    public Text weaponBonusTwoNameLabel;
    public Text weaponBonusTwoStatLabel;
    public Text weaponBonusThreeNameLabel;
    public Text weaponBonusThreeStatLabel;
    public Text weaponBonusFourNameLabel;
    public Text weaponBonusFourStatLabel;
    public Text weaponBonusFiveNameLabel;
    public Text weaponBonusFiveStatLabel;
    public Text weaponBonusSixNameLabel;
    public Text weaponBonusSixStatLabel;

    [Space(10)]
    [Header("ADVANCE ARMOR SLOT STATS")]
    [SerializeField] private GridLayoutGroup armorContainer;
    public Text armorDefValueLabel;
    public Text armorBonusOneNameLabel;
    public Text armorBonusOneStatLabel;
    public Text armorBonusTwoNameLabel;
    public Text armorBonusTwoStatLabel;
    public Text armorBonusThreeNameLabel;
    public Text armorBonusThreeStatLabel;
    public Text armorBonusFourNameLabel;
    public Text armorBonusFourStatLabel;
    public Text armorBonusFiveNameLabel;
    public Text armorBonusFiveStatLabel;
    public Text armorBonusSixNameLabel;
    public Text armorBonusSixStatLabel;

    /// <summary>
    /// ResetArrowImages dereferences all seven arrows with no null check, so each must be assigned
    /// before it is called.
    /// </summary>
    [SerializeField] private Image advanceArrowSpriteZero;
    [SerializeField] private Image advanceArrowSpriteOne;
    [SerializeField] private Image advanceArrowSpriteTwo;
    [SerializeField] private Image advanceArrowSpriteThree;
    [SerializeField] private Image advanceArrowSpriteFour;
    [SerializeField] private Image advanceArrowSpriteFive;
    [SerializeField] private Image advanceArrowSpriteSix;

    private const string WEAPON_ARMOR_SILHOUETTE_STRING = "Weapon Armor Silhouette";

    private GameObject CountBar = null;
    private UnityEngine.UI.Image CountImage = null;

    /// <summary>
    /// Unity calls this once before the first frame; when the slot's own Image already has a
    /// sprite, preserveAspect keeps it from stretching, with no Image nothing happens, and with no
    /// sprite only a log line is written.
    /// </summary>
    void Start()
    {
        if (GetComponent<Image> () == null)
        {
            return;
        }

        Sprite pSprite = GetComponent<Image> ().sprite;
        if (pSprite != null)
        {
            GetComponent<Image> ().preserveAspect = true;
        }
        else
        {
            Debug.Log ("pSprite is null");
        }
    }

    #region Weapon Item
    /// <summary>
    /// These accessors pass straight through to the fields; reassigning a container changes which
    /// object ResetStatLabels hides. Only bonus one has a name-label property, so the other weapon
    /// name labels are reached through their public fields.
    /// </summary>
    public GridLayoutGroup WeaponContainer
    {
        get { return weaponContainer; }
        set { weaponContainer = value; }
    }
    public GridLayoutGroup ArmorContainer
    {
        get { return armorContainer; }
        set { armorContainer = value; }
    }
    public Text WeaponAttackMinValueLabel
    {
        get { return weaponAttackMinValueLabel; }
        set { weaponAttackMinValueLabel = value; }
    }
    public Text WeaponAttackMaxValueLabel
    {
        get { return weaponAttackMaxValueLabel; }
        set { weaponAttackMaxValueLabel = value; }
    }
    public Text WeaponBonusOneNameLabel
    {
        get { return weaponBonusOneNameLabel; }
        set { weaponBonusOneNameLabel = value; }
    }
    public Text WeaponBonusOneStatLabel
    {
        get { return weaponBonusOneStatLabel; }
        set { weaponBonusOneStatLabel = value; }
    }
    public Text WeaponBonusTwoStatLabel
    {
        get { return weaponBonusTwoStatLabel; }
        set { weaponBonusTwoStatLabel = value; }
    }
    public Text WeaponBonusThreeStatLabel
    {
        get { return weaponBonusThreeStatLabel; }
        set { weaponBonusThreeStatLabel = value; }
    }
    public Text WeaponBonusFourStatLabel
    {
        get { return weaponBonusFourStatLabel; }
        set { weaponBonusFourStatLabel = value; }
    }
    public Text WeaponBonusFiveStatLabel
    {
        get { return weaponBonusFiveStatLabel; }
        set { weaponBonusFiveStatLabel = value; }
    }
    public Text WeaponBonusSixStatLabel
    {
        get { return weaponBonusSixStatLabel; }
        set { weaponBonusSixStatLabel = value; }
    }
    #endregion

    #region Armor Item
    /// <summary>
    /// No armor name-label properties exist; code that sets armor bonus names uses the public
    /// fields directly.
    /// </summary>
    public Text ArmorDefValueLabel
    {
        get { return armorDefValueLabel; }
        set { armorDefValueLabel = value; }
    }
    public Text ArmorBonusOneStatLabel
    {
        get { return armorBonusOneStatLabel; }
        set { armorBonusOneStatLabel = value; }
    }
    public Text ArmorBonusTwoStatLabel
    {
        get { return armorBonusTwoStatLabel; }
        set { armorBonusTwoStatLabel = value; }
    }
    public Text ArmorBonusThreeStatLabel
    {
        get { return armorBonusThreeStatLabel; }
        set { armorBonusThreeStatLabel = value; }
    }
    public Text ArmorBonusFourStatLabel
    {
        get { return armorBonusFourStatLabel; }
        set { armorBonusFourStatLabel = value; }
    }
    public Text ArmorBonusFiveStatLabel
    {
        get { return armorBonusFiveStatLabel; }
        set { armorBonusFiveStatLabel = value; }
    }
    public Text ArmorBonusSixStatLabel
    {
        get { return armorBonusSixStatLabel; }
        set { armorBonusSixStatLabel = value; }
    }
    #endregion

    #region Advance Arrow Sprites
    /// <summary>
    /// Replacing an arrow image here changes which object ResetArrowImages hides, and assigning
    /// null would make that method throw.
    /// </summary>
    public Image AdvanceArrowSpriteZero
    {
        get { return advanceArrowSpriteZero; }
        set { advanceArrowSpriteZero = value; }
    }
    public Image AdvanceArrowSpriteOne
    {
        get { return advanceArrowSpriteOne; }
        set { advanceArrowSpriteOne = value; }
    }
    public Image AdvanceArrowSpriteTwo
    {
        get { return advanceArrowSpriteTwo; }
        set  {advanceArrowSpriteTwo = value; }
    }
    public Image AdvanceArrowSpriteThree
    {
        get { return advanceArrowSpriteThree; }
        set { advanceArrowSpriteThree = value; }
    }
    public Image AdvanceArrowSpriteFour
    {
        get { return advanceArrowSpriteFour; }
        set { advanceArrowSpriteFour = value; }
    }
    public Image AdvanceArrowSpriteFive
    {
        get { return advanceArrowSpriteFive; }
        set { advanceArrowSpriteFive = value; }
    }
    public Image AdvanceArrowSpriteSix
    {
        get { return advanceArrowSpriteSix; }
        set { advanceArrowSpriteSix = value; }
    }
    #endregion

    #region Scriptable Data
    /// <summary>
    /// The setters write the same fields as the Initialize*Data methods. AccessoryItemData has no
    /// Initialize counterpart, so this setter is how an accessory gets into the slot before RingSet
    /// or AmuletSet can use it.
    /// </summary>
    public WeaponItem WeaponItemData
    {
        get { return weaponItemData; }
        set { weaponItemData = value; }
    }
    public ArmorItem ArmorItemData
    {
        get { return armorItemData; }
        set { armorItemData = value; }
    }
    public JewelItem JewelItemData
    {
        get { return jewelItemData; }
        set { jewelItemData = value; }
    }
    public AccessoryItem AccessoryItemData 
    {
        get { return accessoryData; }
        set { accessoryData = value; }
    }
    public List<GemStoneItem> GemStoneItemData
    {
        get { return gemStoneItemData; }
        set { gemStoneItemData = value; }
    }
    public MaterialItem MaterialItemData
    {
        get { return materialItemData; }
        set { materialItemData = value; }
    }
    public Item ItemData
    {
        get {return itemData;}
        set {itemData = value;}
    }
    /// <summary>
    /// Holds -1 after ResetData until a caller assigns a position.
    /// </summary>
    public int SlotIndex
    {
        get { return slotIndex; }
        set { slotIndex = value; }
    }
    public SlotState InventorySlotState
    {
        get { return slotState; }
        set { slotState = value; }
    }
    #endregion

    #region Image UI
    public Image ItemCategorySprite
    {
        get { return itemCategorySprite; }
        set { itemCategorySprite = value; }
    }
    public Image ItemSprite
    {
        get { return itemSprite; }
        set { itemSprite = value; }
    }
	public GameObject CompanionText
	{
		get { return companiontext; }
		set { companiontext = value; }
	}
    #endregion

    /// <summary>
    /// Clears data only, leaving every widget as it was; pair it with InitializeDefaultSlot when
    /// reusing a slot.
    /// </summary>
    public void ResetData()
    {
        weaponItemData = null;
        armorItemData = null;
        jewelItemData = null;
        accessoryData = null;
        gemStoneItemData = new List<GemStoneItem>();
        itemData = null;
        materialItemData = null;
        slotIndex = -1;
        slotState = SlotState.EMPTY;
    }

    /// <summary>
    /// Each Initialize*Data method stores one reference and updates no widget. None clears the
    /// other kinds, so storing a weapon after an armor leaves both set, and
    /// InitializeUpgradeLevelLabel then checks the weapon first; call ResetData beforehand to avoid
    /// that.
    /// </summary>
    public void InitializeWeaponItemData(WeaponItem weaponItemData)
    {
        this.weaponItemData = weaponItemData;		
    }
    public void InitializeArmorItemData(ArmorItem armorItemData)
    {
        this.armorItemData = armorItemData;
    }
    public void InitializeJewelItemData(JewelItem jewelItemData)
    {
        this.jewelItemData = jewelItemData;
    }
    public void InitializeItemData(Item itemData)
    {
        this.itemData = itemData;
    }
    public void InitializeMaterialItemData(MaterialItem materialItemData)
    {
        this.materialItemData = materialItemData;
    }
    /// <summary>
    /// Stores the caller's list itself, so later changes the caller makes to that list show up in
    /// this slot.
    /// </summary>
    public void InitializeGemStoneItemData(List<GemStoneItem> gemStoneItemDataPassed)
    {
        this.gemStoneItemData = gemStoneItemDataPassed;
    }

    #region Grade
    /// <summary>
    /// Hides every grade star, which InitializeGrade needs first because it only ever turns stars
    /// on.
    /// </summary>
    public void ResetGrade()
    {
        for (int i = 0; i < itemGradeSpriteList.Count; i++)
        {
            itemGradeSpriteList[i].gameObject.SetActive(false);
        }               
    }
    /// <summary>
    /// Clamps to 1..6 and turns on that many stars from the start of the list: 0 shows one star and
    /// 9 shows six. Nothing is turned off, so drawing 2 after 5 without ResetGrade leaves five
    /// showing.
    /// </summary>
    public void InitializeGrade(int starCount)
    {
        starCount = Mathf.Clamp(starCount, 1, 6);
        for (int i = 0; i < starCount; i++)
        {
            itemGradeSpriteList[i].gameObject.SetActive(true);
        }
    }
    #endregion

    #region Jewel
    /// <summary>
    /// Hides the jewel container as well as each jewel icon.
    /// </summary>
    public void ResetJewel()
    {
        this.jewelContainer.gameObject.SetActive(false);
        for (int i = 0; i < itemJewelSpriteList.Count; i++)
        {
            itemJewelSpriteList[i].gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// The clamp to 1..4 means a count of 0 still shows the container and one jewel; a slot that
    /// should show none must call only ResetJewel.
    /// </summary>
    public void InitializeJewel(int jewelCount)
    {
        this.jewelContainer.gameObject.SetActive(true);
        jewelCount = Mathf.Clamp(jewelCount, 1, 4);
        for (int i = 0; i < jewelCount; i++)
        {
            itemJewelSpriteList[i].gameObject.SetActive(true);
        }
    }
    #endregion

    #region Upgrade Level Label
    /// <summary>
    /// Clears the text only; the colour from the last draw remains.
    /// </summary>
    public void ResetUpgradeLevelLabel()
    {
        this.upgradeLevelLabel.text = string.Empty;
    }
    /// <summary>
    /// Levels of 0 or below change nothing, so ResetUpgradeLevelLabel must run first or the old
    /// text stays. For level 5 the label reads "+5" in white; then the first stored item among
    /// weapon, armor and accessory is checked against its own max, e.g. a weapon at 10 of 10 turns
    /// the label into the localized "Max" in red. The shown number comes from the argument, but the
    /// max test uses the stored item's level.
    /// </summary>
    public void InitializeUpgradeLevelLabel(int upgradeLevel)
    {
        if (upgradeLevel > 0)
        {
            this.upgradeLevelLabel.text = '+' + upgradeLevel.ToString();
            this.upgradeLevelLabel.color = Color.white;

            if (weaponItemData != null)
            {
                if (weaponItemData.itemUpgradeLevel >= weaponItemData.itemMaxUpgradeLevel)
                {
                    this.upgradeLevelLabel.text = Localization.Localize("Max");
                    this.upgradeLevelLabel.color = Color.red;
                }
            }
            else if (armorItemData != null)
            {
                if (armorItemData.itemUpgradeLevel >= armorItemData.itemMaxUpgradeLevel)
                {
                    this.upgradeLevelLabel.text = Localization.Localize("Max");
                    this.upgradeLevelLabel.color = Color.red;
                }
            }
            else if (accessoryData != null) // ACCESSORY
            {
                if (accessoryData.ItemUpgradeLevel >= accessoryData.itemMaxUpgradeLevel)
                {
                    this.upgradeLevelLabel.text = Localization.Localize("Max");
                    this.upgradeLevelLabel.color = Color.red;
                }
            }
        }
    }
    #endregion

    #region Required Level Label
    /// <summary>
    /// Empties the text; nothing else about the label changes.
    /// </summary>
    public void ResetRequiredLevelLabel()
    {
        this.requiredLevelLabel.text = string.Empty;
    }
    /// <summary>
    /// Builds the localized "Lvl." text, a space and the number, e.g. "Lvl. 12"; the value is shown
    /// as given with no range check.
    /// </summary>
    public void InitializeRequiredLevellabel(int requiredLevel)
    {
        this.requiredLevelLabel.text = Localization.Localize("Lvl.") + " " + requiredLevel.ToString();
    }
    #endregion

    #region Category Icon
    /// <summary>
    /// Null sprite plus a clear colour makes the Image draw nothing; the companion text is hidden
    /// too when it is assigned.
    /// </summary>
    public void ResetCategorySprite()
    {
        this.itemCategorySprite.sprite = null;
        this.itemCategorySprite.color = Color.clear;

		if(this.companiontext != null)
		{
			this.companiontext.SetActive(false);
		}
    }
    #endregion

    #region Item Icon
    /// <summary>
    /// Same blanking as the category icon: no sprite and a fully transparent colour.
    /// </summary>
    public void ResetItemSprite()
    {
        this.itemSprite.sprite = null;
        this.itemSprite.color = Color.clear;
    }
   
    #endregion

    #region Item Count Label
    /// <summary>
    /// Only makes the label transparent; its old text is kept and reappears if the colour is
    /// restored.
    /// </summary>
    public void ResetItemCountLabel()
    {
        this.itemCountLabel.color = Color.clear;
    }
    /// <summary>
    /// A count of 3 shows "x3" in white; counts of 0 or below leave the label as it was, hidden if
    /// ResetItemCountLabel ran first.
    /// </summary>
    public void InitializeItemCountLabel(int itemCount)
    {
        if (itemCount > 0)
        {
            this.itemCountLabel.color = Color.white;
            this.itemCountLabel.text = 'x' + itemCount.ToString();
        }
    }
    #endregion

    #region Item Labels
    /// <summary>
    /// Each widget is null-checked, so any of these four may be left unassigned in the Inspector.
    /// </summary>
    public void ResetLabels()
    {
        if (this.equippedLabel != null)
        {
            this.equippedLabel.gameObject.SetActive(false);
        }
        if (this.cancelLabel != null)
        {
            this.cancelLabel.gameObject.SetActive(false);
        }
        if (this.blackOverlaySprite != null)
        {
            this.blackOverlaySprite.gameObject.SetActive(false);
        }
        if (this.itemNameLabel != null)
        {
            this.itemNameLabel.gameObject.SetActive(false);
        }
    }
    #endregion

    #region Stat Labels
    public void ResetStatLabels()
    {
        if (this.weaponContainer != null)
        {
            this.weaponContainer.gameObject.SetActive(false);
            this.weaponBonusOneNameLabel.gameObject.SetActive(false);
            this.weaponBonusOneStatLabel.gameObject.SetActive(false);
            this.weaponBonusTwoNameLabel.gameObject.SetActive(false);
            this.weaponBonusTwoStatLabel.gameObject.SetActive(false);
            this.weaponBonusThreeNameLabel.gameObject.SetActive(false);
            this.weaponBonusThreeStatLabel.gameObject.SetActive(false);
            this.weaponBonusFourNameLabel.gameObject.SetActive(false);
            this.weaponBonusFourStatLabel.gameObject.SetActive(false);
            this.weaponBonusFiveNameLabel.gameObject.SetActive(false);
            this.weaponBonusFiveStatLabel.gameObject.SetActive(false);
            this.weaponBonusSixNameLabel.gameObject.SetActive(false);
            this.weaponBonusSixStatLabel.gameObject.SetActive(false);
        }
        if (this.armorContainer != null)
        {
            this.armorContainer.gameObject.SetActive(false);
            this.armorBonusOneNameLabel.gameObject.SetActive(false);
            this.armorBonusOneStatLabel.gameObject.SetActive(false);
            this.armorBonusTwoNameLabel.gameObject.SetActive(false);
            this.armorBonusTwoStatLabel.gameObject.SetActive(false);
            this.armorBonusThreeNameLabel.gameObject.SetActive(false);
            this.armorBonusThreeStatLabel.gameObject.SetActive(false);
            this.armorBonusFourNameLabel.gameObject.SetActive(false);
            this.armorBonusFourStatLabel.gameObject.SetActive(false);
            this.armorBonusFiveNameLabel.gameObject.SetActive(false);
            this.armorBonusFiveStatLabel.gameObject.SetActive(false);
            this.armorBonusSixNameLabel.gameObject.SetActive(false);
            this.armorBonusSixStatLabel.gameObject.SetActive(false);
        }
    }
    #endregion

    #region Arrow Images
    /// <summary>
    /// Not called by InitializeDefaultSlot, so callers that show arrows must call it separately.
    /// </summary>
    public void ResetArrowImages()
    {
        advanceArrowSpriteZero.gameObject.SetActive(false);
        advanceArrowSpriteOne.gameObject.SetActive(false);
        advanceArrowSpriteTwo.gameObject.SetActive(false);
        advanceArrowSpriteThree.gameObject.SetActive(false);
        advanceArrowSpriteFour.gameObject.SetActive(false);
        advanceArrowSpriteFive.gameObject.SetActive(false);
        advanceArrowSpriteSix.gameObject.SetActive(false);
    }
    #endregion

    #region Initialization
    /// <summary>
    /// Runs every visual reset except ResetArrowImages and leaves the item data alone. The grade
    /// and jewel lists, jewel container, level labels, both icons and the count label are used
    /// without null checks and must all be assigned.
    /// </summary>
    public void InitializeDefaultSlot()
    {
        ResetGrade();
        ResetJewel();
        ResetRequiredLevelLabel();
        ResetUpgradeLevelLabel();
        ResetCategorySprite();
        ResetItemSprite();
        ResetItemCountLabel();
        ResetLabels();
        ResetStatLabels();
    }
    #endregion

    #region Companion Accessory
    /// <summary>
    /// Puts this slot's ring on the companion in CompanionDetailPanel: into the first ring place
    /// when it is free or both are taken, else into the second. The place is marked changed for
    /// ItemDetailWindowScreen.SaveCompanionAccessory.
    /// </summary>
    public void RingSet()
    {
        // If the active screen is not a CompanionDetailScreen the cast yields null and the next
        // line throws NullReferenceException, so this is only usable while that panel is open.
        CompanionDetailScreen companion = UIScreenManager.Instance.GetActiveScreen("CompanionDetailPanel") as CompanionDetailScreen;
        PetItem pet = companion.PetDetailSlot.PetItemData;
        // Ring1 empty picks the first place; Ring1 taken with Ring2 empty picks the second; both
        // taken picks the first, so the newest ring always replaces Ring1 once both are full.
        bool first = pet.Ring1Data == null || pet.Ring2Data != null;
        AccessoryItem old = first ? pet.Ring1Data : pet.Ring2Data;
        // The displaced ring is marked unequipped before the new one takes its place. If it is
        // this same accessory, the next line sets it back to CEQUIPPED, so re-equipping a worn
        // ring leaves it equipped.
        if (old != null)
            old.Status = AccessoryItem.ItemStatus.UNEQUIPPED;
        // accessoryData must have been set through AccessoryItemData, otherwise this throws.
        accessoryData.Status = AccessoryItem.ItemStatus.CEQUIPPED;
        if (first)
        {
            pet.Ring1Data = accessoryData;
            // The pet's field is assigned before SetupAccessory so the panel reads the new ring
            // when it refreshes.
            companion.SetupAccessory(AccessoryTypeKinds.Ring1);
            companion.PetRing1MaterialSlots.ChangeRing1 = true;
        }
        else
        {
            pet.Ring2Data = accessoryData;
            companion.SetupAccessory(AccessoryTypeKinds.Ring2);
            companion.PetRing2MaterialSlots.ChangeRing2 = true;
        }
    }

    /// <summary>
    /// Puts this slot's necklace on the companion in CompanionDetailPanel as its amulet, replacing
    /// any amulet it wore, and marks the place changed for SaveCompanionAccessory.
    /// </summary>
    public void AmuletSet()
    {
        CompanionDetailScreen companion = UIScreenManager.Instance.GetActiveScreen("CompanionDetailPanel") as CompanionDetailScreen;
        PetItem pet = companion.PetDetailSlot.PetItemData;
        // As in RingSet, the old amulet is released first; when it is this very accessory, the
        // following line re-marks it CEQUIPPED, so it ends equipped.
        if (pet.AmuletData != null)
            pet.AmuletData.Status = AccessoryItem.ItemStatus.UNEQUIPPED;
        accessoryData.Status = AccessoryItem.ItemStatus.CEQUIPPED;
        pet.AmuletData = accessoryData;
        // Refresh runs after AmuletData is replaced so the panel shows the new amulet, then the
        // change flag is raised for saving.
        companion.SetupAccessory(AccessoryTypeKinds.Amulet);
        companion.PetAmuletMaterialSlots.ChangeAmulet = true;
    }
    #endregion
}
