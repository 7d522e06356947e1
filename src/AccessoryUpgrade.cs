/*
 * Drives the accessory reinforcement screen, which has two tabs. On the normal tab, one main
 * accessory absorbs up to ten material accessories for experience. On the ultimate tab, a
 * Legendary accessory is upgraded using the material with id 563 and, if chosen, the one with id
 * 310. Taps on inventory slots arrive through SetingItem or DeleySetting, are filtered by
 * ItemCheck, and are registered by MainItemSet or SubItemSet, which add to ExpValue and record
 * slot indices in CheckerAccesory. Update turns ExpValue into a predicted level and bar fill each
 * frame. The upgrade button starts UpgradeAccessory or UltimateUpgradeAccessory, which post a
 * form, parse the reply, reload the accessory tab and find the item again by InventoryID, while
 * UpgradeIng and UpgradePlay mark a request in flight.
 */
using System.Collections;
using SimpleJSON;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class AccessoryUpgrade : AccessoryParent
{
    #region Variables
    /// <summary>
    /// Bar image that ItemReset empties; no other method in this class writes to it.
    /// </summary>
    public Image AccessoryExpSlider;

    [Header("GAMEOBJECT")]
    public GameObject ButtonGroup;
    public GameObject ReinforceTabView;
    public GameObject UltimateStrengtheningTabView;
    public GameObject DifficultyButtonGroup;
    /// <summary>
    /// Two tab buttons: index 0 for the normal tab and 1 for the ultimate tab. Start fills any
    /// unassigned entry from the first two children of DifficultyButtonGroup, and each tab switch
    /// tints the active one with Incolor and the other with Outcolor.
    /// </summary>
    [HideInInspector]
    public Image[] DifficultyButtons = new Image[2];

    [Header("COMMON UPGRADE")]
    public GameObject NormarlGroup;
    public GameObject MaterialNormal;
    public GameObject UltimateGroup;
    public Text UpgradeLevelText;
    public Text UltimateUpgradeLevelText;

    /// <summary>
    /// The main accessory being upgraded, or null when none is registered. Several methods also
    /// treat an item with an empty ItemName as no item, so checks usually test both.
    /// </summary>
    [HideInInspector]
    public AccessoryItem itemdata;

    /// <summary>
    /// Picture of the main item. Start and each tab switch re-point it at a child of NormarlGroup
    /// or UltimateGroup, so it refers to the picture on the active tab.
    /// </summary>
    [SerializeField]
    private Image m_Itemimage;

    [Header("NORMAL UPGRADE")]
    [SerializeField]
    private Image m_ScrollBar;
    [SerializeField]
    private Text m_ItemNameText;
    [SerializeField]
    private Text m_UpgradeExpText;
    public Image ItemBackgroundImage;

    [Header("ULTIMATE UPGRADE")]
    public Image UpgradeScrollItem;
    public Image UpgradeShieldItem;
    /// <summary>
    /// Ids of the two ultimate-tab materials, 0 when none is selected. SetMaterial, SetShield,
    /// SetingItem and the refresh helpers set them, and the requests send them as ShieldID and
    /// ReinforceCharmID.
    /// </summary>
    private int ShieldItemid = 0;
    private int ScrollItemId = 0;
    public Image UltimateItemBackgroundImage;
    public Text ItemScrollCount;
    public Text ItemShieldCount;
    public Text ShieldUseText;
    public Text SelectCompanionText;

    [SerializeField]
    private Button UpgradeButton;
    [SerializeField]
    private Button EnrollmentButton;
    [SerializeField]
    private Image[] m_MaterialItemImage = new Image[10];
    [SerializeField]
    private Image[] m_MaterialbackgroundImage = new Image[10];

    /// <summary>
    /// Material accessories for the normal upgrade, ten entries. An entry that is null or has an
    /// empty ItemName counts as free, which is how SubItemSet finds where to place the next
    /// material; UpgradeAccessory sends the non-empty ones as tid1 to tid10.
    /// </summary>
    [HideInInspector]
    public AccessoryItem[] MaterialAccessoryItems = new AccessoryItem[10];
    /// <summary>
    /// Inventory slot indices registered on this screen. The main item's slot is added before any
    /// material's, which ItemCheck relies on when it subtracts one to turn a list position into a
    /// material index.
    /// </summary>
    [HideInInspector]
    public System.Collections.Generic.List<int> CheckerAccesory = new System.Collections.Generic.List<int>();
    /// <summary>
    /// Slot indices that SortItem has released. A slot is removed from this list when it is
    /// registered again, and the list is cleared on tab reset and after an upgrade.
    /// </summary>
    [HideInInspector]
    public System.Collections.Generic.List<int> NoCheckerAccesory = new System.Collections.Generic.List<int>();

    /// <summary>
    /// Total experience the main item's grade needs and the number of levels it spans. mainmaxExp /
    /// mainmaxLevel, in integer division, is the experience per level used throughout. Both stay 0
    /// until a main item is set, and Update waits while either is 0.
    /// </summary>
    private int mainmaxExp = 0;
    private int mainmaxLevel = 0;
    /// <summary>
    /// Index of the next material picture to fill. SubItemSet advances it; OutAccessory and
    /// ItemCheck step it back after SortItem; TabReset and a finished upgrade reset it to 0.
    /// </summary>
    private int inumber = 0;
    private float amount = 0;
    /// <summary>
    /// Experience of the main item plus every registered material. MainItemSet adds the main item's
    /// total, SubItemSet adds each material's grade value, and SortItem subtracts it again.
    /// </summary>
    private float ExpValue = 0;
    public int m_UniqueMaterial = 0;

    [Header("ULTIMATE UPGRADE TEXT")]
    public Text PercentageText;
    public Text OldOptionKindText;
    public Text OldOptionValueText;
    public Text NewOptionKindText;
    public Text NewOptionValueText;

    [Header("ULTIMATE UPGRADE ANIMATION")]
    public SkeletonAnimation UltimateAnimaiont;
    /// <summary>
    /// True while the normal tab is open and false on the ultimate tab; most methods branch on it.
    /// </summary>
    public bool reinforce;
    /// <summary>
    /// Static flag set once at least one material is registered on the normal tab. OnEnable, OnBack
    /// and ItemReset clear it, and OnUpgradeButtonClick requires it before it starts a normal
    /// upgrade.
    /// </summary>
    public static bool subitem = false;

    /// <summary>
    /// Loading window found or shown while a plain-text request is polled; it is closed with OnBack
    /// once the reply arrives.
    /// </summary>
    LoadingWindowScreen loadingWindowScreenCheck = null;

    /// <summary>
    /// True while an ultimate upgrade request runs; it blocks new selections and back navigation.
    /// </summary>
    bool UpgradePlay = false;
    DynamicErrorScreen DynamicError = null;


    /// <summary>
    /// Set after a normal upgrade so that the next tab switch or back navigation reloads accessory
    /// data.
    /// </summary>
    bool m_bUpgradeAccessory = false;

    /// <summary>
    /// True while a normal upgrade request runs. It freezes Update, selection and back navigation,
    /// and it stops UpgradeAccessory from starting twice.
    /// </summary>
    bool UpgradeIng = false;
    #endregion

    #region SystemMethod
    /// <summary>
    /// Sets the screen flags inherited from the parent. InitSetting starts false, and Start sets it
    /// true when setup completes.
    /// </summary>
    void Awake()
    {
        InitSetting = false;
        isModal = true;
        isSiblingsInteractable = true;
        isRootScreen = false;
    }
    /// <summary>
    /// Finds the inventory screen first. If none is active, Start returns early and InitSetting
    /// stays false, so DeleySetting keeps waiting.
    /// </summary>
    void Start()
    {
        if (inventorySystem == null)
        {
            inventorySystem = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
            if (inventorySystem == null)
            {
                return;
            }
        }
        UpgradeLevelText.text = string.Empty;

        if (DifficultyButtons[0]==null)
        {
            DifficultyButtons[0] = DifficultyButtonGroup.transform.GetChild(0).GetComponent<Image>();
        }
        if (DifficultyButtons[1]==null)
        {
            DifficultyButtons[1] = DifficultyButtonGroup.transform.GetChild(1).GetComponent<Image>();
        }

        // The normal tab's main picture is the second child of NormarlGroup; it starts transparent
        // with no sprite.
        m_Itemimage = NormarlGroup.transform.GetChild(1).GetComponent<Image>();
        m_Itemimage.sprite = null;
        m_Itemimage.color = Color.clear;
        // Opens the normal tab before the button listeners are wired, so the screen starts in
        // reinforce mode with cleared material slots.
        OnUpgradeDifficultyButtonClick(0);
        m_ScrollBar.fillAmount = 0.0f;
        UpgradeButton.onClick.AddListener(() =>
        {
            OnUpgradeButtonClick();
        });
        EnrollmentButton.onClick.AddListener(() =>
        {
            OnEnrollmentButtonClick();
        });
        // Both ultimate material icons, the item frames and the scroll count start transparent
        // until something is selected.
        UpgradeScrollItem.color = Color.clear;
        UpgradeShieldItem.color = Color.clear;
        m_UpgradeExpText.text = string.Empty;
        UltimateUpgradeLevelText.text = string.Empty;
        // Positions the back button with the shared SettingLocation helper, using the second
        // child's RectTransform.
        SettingLocation.BackButtonlocation(transform.GetChild(1).GetComponent<RectTransform>());
        ItemBackgroundImage.sprite = null;
        ItemBackgroundImage.color = Color.clear;
        UltimateItemBackgroundImage.sprite = null;
        UltimateItemBackgroundImage.color = Color.clear;
        ItemScrollCount.color = Color.clear;
        ShieldUseText.text = Localization.Localize("NOUSE.");
        ShieldUseText.color = Color.white;
        InitChecker();
        UpgradeIng = false;
        UpgradePlay = false;

        // Set last, so that DeleySetting continues only after all of the setup above has run.
        InitSetting = true;
    }
    /// <summary>
    /// Signals that Start has finished; OnBack sets it back to false.
    /// </summary>
    public bool InitSetting { get; set; }

    // Update is called once per frame
    void Update()
    {
        // Nothing is recomputed while a normal upgrade request runs, so the bar and labels keep
        // their state until UpgradeAccessory rewrites them.
        if (UpgradeIng)
            return;
        if (itemdata != null && inventorySystem.IsAccessoryTabOpen)
        {
            // Both values come from the main item's grade. Returning here avoids an integer
            // division by zero in the per-level step below.
            if (mainmaxExp == 0 || mainmaxLevel == 0)
            {
                return;
            }
            amount = ExpValue;

            int itemExp = 0;
            // Converts ExpValue into whole levels gained plus a remainder. With, say, mainmaxExp
            // 1000 and mainmaxLevel 10 the step is 100, so an ExpValue of 250 gives itemExp 2 and
            // amount 50, and the bar fills to 0.5. Legendary items skip the loop, because their
            // step of 1 / 20 is 0 in integer division and the loop would never end.
            if (itemdata.Grade != AccessoryItem.AccessoryGrade.Legendary)
            {
                while (amount >= mainmaxExp / mainmaxLevel)
                {
                    amount -= mainmaxExp / mainmaxLevel;
                    itemExp++;
                }
            }

            // Marks the main item SELECT on every frame it is shown.
            if (itemdata.Status != AccessoryItem.ItemStatus.SELECT)
            {
                itemdata.Status = AccessoryItem.ItemStatus.SELECT;
            }
            // The bar shows only the remainder within the current level, as a share of one step.
            m_ScrollBar.fillAmount = amount / ((float)mainmaxExp / mainmaxLevel);
            if (m_ScrollBar.fillAmount == 0)
            {
                m_UpgradeExpText.text = "0%";
            }
            else
            {
                m_UpgradeExpText.text = string.Format("{0:2d}%", (m_ScrollBar.fillAmount * 100).ToString("##"));
            }
            // When the counted levels reach the grade's cap, the bar is pinned full and the label
            // shows the localized Max text instead of a partial percentage.
            if (itemExp >= mainmaxLevel)
            {
                UpgradeLevelText.text = Localization.Localize("Max");
                m_ScrollBar.fillAmount = 1;
                m_UpgradeExpText.text = "100%";
            }
            else
            {
                // itemExp counts from zero and includes the main item's own levels, because
                // MainItemSet put them into ExpValue. An item at level 2 with nothing added
                // therefore shows +2.
                if (itemdata.ItemUpgradeLevel + itemExp > 0)
                {
                    UpgradeLevelText.text = string.Format("+{0}", itemExp);
                }
                else
                {
                    UpgradeLevelText.text = string.Empty;
                }
            }
            // Passes the registered slot list to the inherited InventoryUpdate. Without a main
            // item, or with the accessory tab closed, the overload without arguments is called
            // instead.
            InventoryUpdate(CheckerAccesory);
        }
        else
        {
            m_UpgradeExpText.text = "0%";
            InventoryUpdate();
        }
        // Refreshes the count of material id 310 every frame. If no slot matches, Find returns
        // null and the member access throws, so the catch shows 0 / 1 in red; a count below 1
        // shows the same.
        InventorySlot slot = InventoryDataHandler.Instance.MaterialInventorySlot.Find(x => x.MaterialItemData.material_EquipmentID == 310);
        try
        {
            if (slot.MaterialItemData != null)
            {
                if (slot.MaterialItemData.materialCount >= 1)
                {
                    ItemShieldCount.text = string.Format("{0} / 1", slot.MaterialItemData.materialCount);
                    ItemShieldCount.color = Color.green;
                }
                else
                {
                    ItemShieldCount.text = string.Format("{0} / 1", 0);
                    ItemShieldCount.color = Color.red;
                }
            }
        }
        catch
        {
            ItemShieldCount.text = string.Format("{0} / 1", 0);
            ItemShieldCount.color = Color.red;
        }
    }

    /// <summary>
    /// Clears the static material flag whenever the screen is enabled, so a fresh visit needs a
    /// material registered again before OnUpgradeButtonClick will start a normal upgrade.
    /// </summary>
    private void OnEnable()
    {
        subitem = false;
    }

    /// <summary>
    /// Removes a material by its picture index. On the normal tab, an occupied slot is compacted by
    /// SortItem and inumber steps back by one so the next material fills the freed position. On the
    /// ultimate tab, the registered slot list is only cleared.
    /// </summary>
    public void OutAccessory(int number)
    {
        if (reinforce)
        {
            if (m_MaterialItemImage[number].sprite != null)
            {
                SortItem(number);
                inumber--;
            }
        }
        else
        {
            CheckerAccesory.Clear();
        }
    }
    //업그레이드 시도 버튼
    public void OnUpgradeButtonClick()
    {
        // Any exception in the checks below ends in the catch, which asks the player to register
        // equipment. An example is itemdata being null because nothing is registered.
        try
        {
            if (reinforce)
            {
                // CheckerAccesory holds the main item's slot plus one per material, so a count
                // above 1 means at least one material is registered. If any material already has
                // upgrade levels, the player must confirm first on a panel flagged
                // IsUpgradeLevelIgnore; otherwise the upgrade starts at once.
                if (itemdata.ItemUpgradeLevel < mainmaxLevel && CheckerAccesory.Count > 1 && subitem)
                {
                    bool hasEnhancedMaterial = false;
                    foreach (var item in MaterialAccessoryItems)
                    {
                        if (item != null)
                        {
                            if (item.ItemUpgradeLevel > 0)
                            {
                                hasEnhancedMaterial = true;
                                break;
                            }
                        }
                    }
                    if (hasEnhancedMaterial)
                    {
                        UIScreenManager.Instance.Show("DynamicYesNoConfirmationPanel", string.Empty);
                        DynamicYesNoConfirmationScreen panel = UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen;
                        panel.IsUpgradeLevelIgnore = true;
                        panel.InitializeMessage("Enhanced accessory are used as materials. Do you want to continue?", string.Empty);
                    }
                    else
                    {
                        StartCoroutine(UpgradeAccessory());
                    }
                }
                else if (itemdata.ItemUpgradeLevel > mainmaxLevel)
                {
                    UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
                    DynamicErrorScreen panel = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    panel.InitializeRichMessage("The enhancement is MAX and cannot be made any further.");
                }
                else if (!subitem || CheckerAccesory.Count < 1)
                {
                    UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
                    DynamicErrorScreen panel = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    panel.InitializeMessage("I don't have any ingredients.");
                }
            }
            else
            {
                // Ultimate tab, where SetingItem set mainmaxLevel to 20 for a Legendary item. From
                // level 10 on, upgrading without material id 310 asks for confirmation on a panel
                // flagged IsNoShieldUpgrade. Without material id 563 selected, the request is
                // refused.
                if (itemdata.ItemUpgradeLevel < mainmaxLevel)
                {
                    if (itemdata.ItemUpgradeLevel >= 10 && ShieldItemid != 310)
                    {
                        UIScreenManager.Instance.Show("DynamicYesNoConfirmationPanel", string.Empty);
                        DynamicYesNoConfirmationScreen panel = UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen;
                        panel.IsNoShieldUpgrade = true;
                        panel.InitializeMessage("In the current hardening phase, jewelry can be destroyed if shield is not used.", "Do you want to proceed with ultimate reinforcement?");
                    }
                    else if (itemdata.ItemUpgradeLevel >= 20)
                    {
                        UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
                        DynamicErrorScreen panel = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                        panel.InitializeMessage("Upgrade is already at its highest.");
                    }
                    else if (ScrollItemId == 0)
                    {
                        UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
                        DynamicErrorScreen panel = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                        panel.InitializeMessage("Not enough material");
                    }
                    else
                    {
                        StartCoroutine(UltimateUpgradeAccessory());
                    }
                }
                else
                {
                    UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
                    DynamicErrorScreen panel = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    panel.InitializeMessage("Upgrade is already at its highest.");
                }
            }
        }
        catch
        {
            UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
            DynamicErrorScreen panel = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            panel.InitializeMessage("Register equipment.");
        }
    }

    //자동등록 버튼
    public void OnEnrollmentButtonClick()
    {
        // Auto-fill is available on the normal tab once a main item with a name is registered, and
        // it stops when ExpValue already reaches mainmaxExp. subitem is set before the coroutine,
        // because AutoEnrollment registers materials through SubItemSet without touching that
        // flag.
        try
        {
            if (!reinforce || string.IsNullOrEmpty(itemdata.ItemName))
            {
                return;
            }
            if (ExpValue >= mainmaxExp)
            {
                return;
            }
            subitem = true;
            StartCoroutine(AutoEnrollment());
        }
        catch
        {
            UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
            DynamicErrorScreen panel = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            panel.InitializeMessage("Register equipment.");
        }
    }

    /// <summary>
    /// Blanks the level, percentage, option and scroll-count labels on both tabs.
    /// </summary>
    void TextReset()
    {
        UpgradeLevelText.text = string.Empty;
        UltimateUpgradeLevelText.text = string.Empty;
        PercentageText.text = string.Empty;
        OldOptionKindText.text = string.Empty;
        OldOptionValueText.text = string.Empty;
        NewOptionKindText.text = string.Empty;
        NewOptionValueText.text = string.Empty;
        ItemScrollCount.text = string.Empty;
    }
    /// <summary>
    /// Switches tabs: 0 opens normal reinforce and 1 opens ultimate. The parameter hides the field
    /// of the same name; TabReset resets the field. The current main item, if any, is released to
    /// EMPTY first, and the try absorbs the exception when itemdata is null.
    /// </summary>
    public void OnUpgradeDifficultyButtonClick(int inumber)
    {
        try
        {
            itemdata.Status = AccessoryItem.ItemStatus.EMPTY;
            itemdata = null;
        }
        catch
        {
        }
        // The companion hint is hidden on every tab switch; AccessoryTypeChecker shows it again
        // when a suitable item is registered.
        if (SelectCompanionText != null)
        {
            SelectCompanionText.gameObject.SetActive(false);
        }
        // Resetting the accumulated experience keeps a new selection from inheriting the previous
        // total.
        ExpValue = 0;
        if (inumber == 0)
        {
            EnrollmentButton.gameObject.SetActive(true);
            if (m_Itemimage != null)
            {
                m_Itemimage.sprite = null;
            }  
            m_Itemimage = NormarlGroup.transform.GetChild(1).GetComponent<Image>();
            // StartCoroutine runs TabReset up to its single yield immediately, so slots and lists
            // are already cleared when reinforce and the tab views change on the next lines.
            // TabReset also writes m_Itemimage's sprite, which is why m_Itemimage is re-pointed
            // first.
            StartCoroutine(TabReset());
            reinforce = true;
            UltimateStrengtheningTabView.gameObject.SetActive(false);
            ReinforceTabView.gameObject.SetActive(true);
            ItemBackgroundImage.sprite = null;
            ItemBackgroundImage.color = Color.clear;
            DifficultyButtons[0].color = ReadOnlyValue.Incolor;
            DifficultyButtons[1].color = ReadOnlyValue.Outcolor;
        }
        else if (inumber == 1)
        {
            // The ultimate tab has no auto-fill, so the enrollment button is hidden. The material
            // selections, their labels and the animation are reset so that nothing selected
            // earlier carries over.
            EnrollmentButton.gameObject.SetActive(false);
            ShieldUseText.text = Localization.Localize("NOUSE.");
            ShieldUseText.color = Color.white;
            ShieldItemid = 0;
            UpgradeShieldItem.sprite = null;
            UpgradeShieldItem.color = Color.clear;
            ItemShieldCount.text = string.Format("{0} / 1", 0);
            ItemShieldCount.color = Color.red;
            if (m_Itemimage != null)
            {
                m_Itemimage.sprite = null;
            }
            m_Itemimage = UltimateGroup.transform.GetChild(0).GetChild(1).GetComponent<Image>();
            StartCoroutine(TabReset());
            reinforce = false;
            UltimateStrengtheningTabView.gameObject.SetActive(true);
            UltimateItemBackgroundImage.sprite = null;
            UltimateItemBackgroundImage.color = Color.clear;
            ReinforceTabView.gameObject.SetActive(false);
            DifficultyButtons[0].color = ReadOnlyValue.Outcolor;
            DifficultyButtons[1].color = ReadOnlyValue.Incolor;
            // Ultimate-tab state is returned to no material and a hidden, non-looping animation,
            // so the next request starts the animation fresh.
            UpgradeScrollItem.color = Color.clear;
            ScrollItemId = 0;
            UltimateAnimaiont.AnimationName = null;
            UltimateAnimaiont.loop = false;
            UltimateAnimaiont.gameObject.SetActive(false);
        }
        // After an upgrade, or when no main picture could be found, accessory data is reloaded,
        // with FirstLoadAccessory cleared before the load starts.
        if (m_bUpgradeAccessory || m_Itemimage == null)
        {
            InventoryDataHandler.Instance.FirstLoadAccessory = false;
            StartCoroutine(inventorySystem.LoadAccessoryData());
            m_bUpgradeAccessory = false;
        }
    }

    //취소 버튼
    public override void OnBack()
    {
        // InitSetting is cleared before the guards, so even a blocked back press marks the screen
        // as not set up. The screen stays open while either upgrade request runs.
        InitSetting = false;
        if (UpgradePlay)
        {
            return;
        }
        if (UpgradeIng)
        {
            return;
        }
        // Clears the registration state and releases the main item before choosing where to
        // return.
        ResetCheckList();
        InventoryDataHandler.Instance.FirstLoadAccessory = false;
        InventorySystemScreen.m_bMessagePopupWindow = false;
        if (itemdata != null)
        {
            if (!string.IsNullOrEmpty(itemdata.ItemName))
            {
                SelectItemUnUpdate(itemdata.InventoryID);
            }
        }
        // There are three return paths. When opened from EquipmentPanel, it hands off to
        // ConvenienceUpgradeBack and returns without base.OnBack or clearing subitem. When opened
        // from CompanionDetailPanel, it restores the pet view. Otherwise it hides itself and
        // reopens the lobby, blacksmith, inventory and back panels on the accessory menu.
        if (UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") != null)
        {
            ConvenienceUpgradeBack();
            return;
        }
        else
        {
            CompanionDetailScreen companionDetail = UIScreenManager.Instance.GetActiveScreen("CompanionDetailPanel") as CompanionDetailScreen;
            if (companionDetail != null)
            {
                companionDetail.PetSpawner.gameObject.SetActive(true);
                companionDetail.ChangeAccessory();
            }
            else
            {
                gameObject.SetActive(false);
                UIScreenManager.Instance.Show("LobbyHUDPanel", string.Empty);
                UIScreenManager.Instance.Show("BlacksmithPanel", string.Empty);
                UIScreenManager.Instance.Show("InventorySystemPanel", string.Empty);
                UIScreenManager.Instance.Show("BackPanel", string.Empty);
                InventorySystemScreen inventorySystem = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
                // Disables the image on the inventory screen's first child once that screen is
                // shown again.
                inventorySystem.transform.GetChild(0).GetComponent<Image>().enabled = false;

                BlacksmithScreen Blacksmith = UIScreenManager.Instance.GetActiveScreen("BlacksmithPanel") as BlacksmithScreen;
                Blacksmith.OnClickAccessoryMenu();
                if (itemdata != null)
                {
                    itemdata.Status = AccessoryItem.ItemStatus.EMPTY;
                }
                // Resets the material entries and relabels the slots of the inventory screen that
                // was just shown.
                AccessorySetting(inventorySystem);
            }
        }
        subitem = false;
        if (m_bUpgradeAccessory)
        {
            InventoryDataHandler.Instance.FirstLoadAccessory = false;
        }
        base.OnBack();
    }

    /// <summary>
    /// Releases every registered material: its status becomes EMPTY, its entry becomes a fresh
    /// empty item and its picture is blanked. It then relabels each inventory slot: equipped
    /// accessories keep their label and dark overlay, and all others get the Equip label and EMPTY
    /// status.
    /// </summary>
    public void AccessorySetting(InventorySystemScreen inventorySystemScreen)
    {

        for (int iCnt = 0; iCnt < MaterialAccessoryItems.Length; iCnt++)
        {
            if (MaterialAccessoryItems[iCnt] != null)
            {
                MaterialAccessoryItems[iCnt].Status = AccessoryItem.ItemStatus.EMPTY;
                MaterialAccessoryItems[iCnt] = new AccessoryItem();
                m_MaterialItemImage[iCnt].sprite = null;
                m_MaterialItemImage[iCnt].color = Color.clear;
            }
            
        }

        for (int iCnt = 0; iCnt < inventorySystemScreen.InventorySlotList.Count; iCnt++)
        {
            // Slots without accessory data throw on the member access and are skipped by the empty
            // catch.
            try
            {
                if (inventorySystemScreen.InventorySlotList[iCnt].AccessoryItemData.Status == AccessoryItem.ItemStatus.EQUIPPED)
                {
                    inventorySystemScreen.InventorySlotList[iCnt].EquippedLabel.gameObject.SetActive(true);
                    inventorySystemScreen.InventorySlotList[iCnt].CancelLabel.gameObject.SetActive(false);
                    inventorySystemScreen.InventorySlotList[iCnt].BlackOverlaySprite.gameObject.SetActive(true);
                }
                else
                {
                    inventorySystemScreen.InventorySlotList[iCnt].EquippedLabel.gameObject.SetActive(false);
                    inventorySystemScreen.InventorySlotList[iCnt].CancelLabel.gameObject.SetActive(false);
                    inventorySystemScreen.InventorySlotList[iCnt].BlackOverlaySprite.gameObject.SetActive(false);
                    inventorySystemScreen.InventorySlotList[iCnt].EquippedLabel.text = Localization.Localize("Equip");
                    inventorySystemScreen.InventorySlotList[iCnt].AccessoryItemData.Status = AccessoryItem.ItemStatus.EMPTY;
                }
            }
            catch
            {
            }
        }
    }
    #endregion
    #region GameMethod
    /// <summary>
    /// Drops the main item, reloads accessory data, and blanks the normal-tab bars, picture and
    /// texts.
    /// </summary>
    void ItemReset()
    {
        itemdata = null;
        InventoryDataHandler.Instance.FirstLoadAccessory = false;
        StartCoroutine(inventorySystem.LoadAccessoryData());
        AccessoryExpSlider.fillAmount = 0;
        m_Itemimage.sprite = null;
        m_ScrollBar.fillAmount = 0;
        m_ItemNameText.text = null;
        m_UpgradeExpText.text = null;
        subitem = false;
    }
    public void OnUpgradeScrollItemClick()
    {

    }
    /// <summary>
    /// Toggles material id 310. When none is selected, it asks for confirmation on a panel flagged
    /// IsUseShieldToUpgradeAccessory. Otherwise it deselects and resets the icon, count and label.
    /// </summary>
    public void OnUpgradeShieldItemClick()
    {
        if (ShieldItemid == 0)
        {
            DynamicYesNoConfirmationScreen dynamicPanel = UIScreenManager.Instance.Show("DynamicYesNoConfirmationPanel", string.Empty) as DynamicYesNoConfirmationScreen;
            dynamicPanel.InitializeMessage("If the Upgrade value is less than +5, the shield has no effect. Do you want to use it?", string.Empty);
            dynamicPanel.IsUseShieldToUpgradeAccessory = true;
        }
        else
        {
            ShieldItemid = 0;
            UpgradeShieldItem.sprite = null;
            UpgradeShieldItem.color = Color.clear;
            ItemShieldCount.text = string.Format("{0} / 1", 0);
            ItemShieldCount.color = Color.red;
            ShieldUseText.text = Localization.Localize("NOUSE.");
            ShieldUseText.color = Color.white;
        }
    }
    /// <summary>
    /// Selects material id 310 if the inventory holds at least one, and shows its count in green.
    /// With none, or when no slot matches and the lookup throws, it plays the tap sound, hides
    /// chat, opens the item mall on the welcome panel's miscellaneous section and then ShieldITab,
    /// and leaves the selection cleared.
    /// </summary>
    public void SetShield()
    {
        try
        {
            InventorySlot slot = InventoryDataHandler.Instance.MaterialInventorySlot.Find(x => x.MaterialItemData.material_EquipmentID == 310);

            if (slot.MaterialItemData.materialCount >= 1)
            {
                ItemShieldCount.text = string.Format("{0} / 1", slot.MaterialItemData.materialCount);
                ItemShieldCount.color = Color.green;
                ShieldItemid = slot.MaterialItemData.material_EquipmentID;
                UpgradeShieldItem.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(Const.ASSET_BUNDLE_URL + "materialbundle", GameInformation.materialBundleVersion, slot.MaterialItemData.materialName);
                UpgradeShieldItem.color = Color.white;
                ShieldUseText.text = Localization.Localize("USE.");
                ShieldUseText.color = Color.green;
            }
            else
            {
                SoundManager.Instance.PlaySFX("ButtonTap");
                ChatUI.chatUi.hideChatUI = true;
                UIScreenManager.Instance.Show("ItemMallPanel", Const.ASSET_BUNDLE_URL + "iapassetbundle", GameInformation.IAPAssetBundleVersion);
                UIScreenManager.Instance.Show("ShopWelcomePanel", string.Empty);
                ShopWelcomeScreen shopWelcomeScreen = UIScreenManager.Instance.GetActiveScreen("ShopWelcomePanel") as ShopWelcomeScreen;
                shopWelcomeScreen.OnMiscellaneousButtonClick();
                UIScreenManager.Instance.Show("ItemMallPanel", Const.ASSET_BUNDLE_URL + "iapassetbundle", GameInformation.IAPAssetBundleVersion);
                ItemMallScreen itemmallscreen = UIScreenManager.Instance.GetActiveScreen("ItemMallPanel") as ItemMallScreen;
                itemmallscreen.StartCoroutine(itemmallscreen.ShieldITab());
                ShieldItemid = 0;
                UpgradeShieldItem.sprite = null;
                UpgradeShieldItem.color = Color.clear;
                ItemShieldCount.text = string.Format("{0} / 1", 0);
                ItemShieldCount.color = Color.red;
                ShieldUseText.text = Localization.Localize("NOUSE.");
                ShieldUseText.color = Color.white;
            }
        }
        catch
        {
            SoundManager.Instance.PlaySFX("ButtonTap");
            ChatUI.chatUi.hideChatUI = true;
            UIScreenManager.Instance.Show("ItemMallPanel", Const.ASSET_BUNDLE_URL + "iapassetbundle", GameInformation.IAPAssetBundleVersion);
            UIScreenManager.Instance.Show("ShopWelcomePanel", string.Empty);
            // Only this catch path also shows BackPanel; the count-below-one path does not.
            UIScreenManager.Instance.Show("BackPanel", string.Empty);
            ShopWelcomeScreen shopWelcomeScreen = UIScreenManager.Instance.GetActiveScreen("ShopWelcomePanel") as ShopWelcomeScreen;
            shopWelcomeScreen.OnMiscellaneousButtonClick();
            UIScreenManager.Instance.Show("ItemMallPanel", Const.ASSET_BUNDLE_URL + "iapassetbundle", GameInformation.IAPAssetBundleVersion);
            ItemMallScreen itemmallscreen = UIScreenManager.Instance.GetActiveScreen("ItemMallPanel") as ItemMallScreen;
            itemmallscreen.StartCoroutine(itemmallscreen.ShieldITab());
            ShieldItemid = 0;
            UpgradeShieldItem.sprite = null;
            UpgradeShieldItem.color = Color.clear;
            ItemShieldCount.text = string.Format("{0} / 1", 0);
            ItemShieldCount.color = Color.red;
            ShieldUseText.text = Localization.Localize("NOUSE.");
            ShieldUseText.color = Color.white;
        }
    }
    /// <summary>
    /// Waits the given number of seconds in unscaled real time, so Time.timeScale does not affect
    /// it.
    /// </summary>
    IEnumerator Wait(float value)
    {
        yield return new WaitForSecondsRealtime(value);
    }

    //슬롯중 선택되는 아이템 처리
    public void SetingItem(AccessoryItem item, int slot)
    {
        // Entry point for a tapped inventory slot. Taps are ignored during either upgrade request.
        // ItemCheck filters invalid, repeated or over-cap selections first, and it may itself
        // remove a material or reset the tab.
        if (UpgradePlay)
        {
            return;
        }
        if (UpgradeIng)
        {
            return;
        }
        //중복체크
        if (!ItemCheck(item, slot))
        {
            return;
        }

        // On the normal tab, a Legendary item cannot be the main item. With no main item it is
        // refused. With one, the confirmation panel receives the item and slot in its static
        // m_items and m_slot fields. The catch covers itemdata being null.
        if (reinforce && item.Grade == AccessoryItem.AccessoryGrade.Legendary)
        {
            try
            {
                if (string.IsNullOrEmpty(itemdata.ItemName))
                {
                    item.Status = AccessoryItem.ItemStatus.EMPTY;
                    UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
                    DynamicErrorScreen panel = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    panel.InitializeMessage("The Legend grade accessory can only be upgraded to Ultimate.");
                }
                else
                {
                    UIScreenManager.Instance.Show("DynamicYesNoConfirmationPanel", string.Empty);
                    DynamicYesNoConfirmationScreen panel = UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen;
                    panel.IsUniqueMaterial = true;
                    panel.InitializeMessage("This item is above the Unique. Do you want to include in the material?", string.Empty);
                    DynamicYesNoConfirmationScreen.m_items = item;
                    DynamicYesNoConfirmationScreen.m_slot = slot;
                }
            }
            catch
            {
                item.Status = AccessoryItem.ItemStatus.EMPTY;
                UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
                DynamicErrorScreen panel = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                panel.InitializeMessage("The Legend grade accessory can only be upgraded to Ultimate.");
            }

        }
        else if (reinforce)
        {
            //기반선택체크
            if (itemdata == null || string.IsNullOrEmpty(itemdata.ItemName))
            {
                // With no main item registered, the tapped item becomes the main item. Its slot is
                // recorded first in CheckerAccesory, and subitem stays false because no material
                // is present yet.
                if (MainItemSet(item))
                {
                    subitem = false;
                    //넣은 폼에 추가
                    CheckerAccesory.Add(slot);
                    NoCheckerAccesory.Remove(NoCheckerAccesory.Find(x => x == slot));
                    item.Status = AccessoryItem.ItemStatus.SELECT;
                    AccessoryTypeChecker(item.AccessoryType);
                }
            }
            else
            {
                // Unique materials need confirmation through a panel that receives the item and
                // slot in static fields.
                if (item.Grade == AccessoryItem.AccessoryGrade.Unique || item.Grade == AccessoryItem.AccessoryGrade.Legendary)
                {
                    UIScreenManager.Instance.Show("DynamicYesNoConfirmationPanel", string.Empty);
                    DynamicYesNoConfirmationScreen panel = UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen;
                    panel.IsUniqueMaterial = true;
                    panel.InitializeMessage("This item is above the Unique. Do you want to include in the material?", string.Empty);
                    DynamicYesNoConfirmationScreen.m_items = item;
                    DynamicYesNoConfirmationScreen.m_slot = slot;
                }
                else
                {
                    // Lower-grade materials that already have upgrade levels also go through
                    // confirmation. Only unenhanced Normal or Rare items are added directly by
                    // SubItemSet.
                    if (item.ItemUpgradeLevel > 0)
                    {
                        UIScreenManager.Instance.Show("DynamicYesNoConfirmationPanel", string.Empty);
                        DynamicYesNoConfirmationScreen panel = UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen;
                        panel.IsUniqueMaterial = true;
                        panel.InitializeMessage("Enhanced ornaments. Would you like to use it as a material?", string.Empty);
                        DynamicYesNoConfirmationScreen.m_items = item;
                        DynamicYesNoConfirmationScreen.m_slot = slot;
                    }
                    else
                    {
                        // On success, the material's slot moves from the released list to the
                        // registered list and the item is marked SELECT.
                        if (SubItemSet(item))
                        {
                            subitem = true;
                            //넣은 폼에 추가
                            CheckerAccesory.Add(slot);
                            NoCheckerAccesory.Remove(NoCheckerAccesory.Find(x => x == slot));
                            item.Status = AccessoryItem.ItemStatus.SELECT;
                        }
                    }
                }
            }
        }
        else
        {
            // Ultimate tab. The grade table sets the caps, but only Legendary continues; lower
            // grades are refused and their status reset to EMPTY.
            bool isBelowLegendary = false;
            switch (item.Grade)
            {
                // For Legendary, mainmaxExp is 1, which makes the per-level step 0. This is why
                // Update and ItemCheck skip their loops for this grade.
                case AccessoryItem.AccessoryGrade.Normal:
                    isBelowLegendary = true;
                    mainmaxExp = ReadOnlyValue.AccessoryMaxEXP[0];
                    mainmaxLevel = 5;
                    break;
                case AccessoryItem.AccessoryGrade.Rare:
                    isBelowLegendary = true;
                    mainmaxExp = ReadOnlyValue.AccessoryMaxEXP[1];
                    mainmaxLevel = 10;
                    break;
                case AccessoryItem.AccessoryGrade.Unique:
                    isBelowLegendary = true;
                    mainmaxExp = ReadOnlyValue.AccessoryMaxEXP[2];
                    mainmaxLevel = 15;
                    break;
                case AccessoryItem.AccessoryGrade.Legendary:
                    mainmaxExp = 1;
                    mainmaxLevel = 20;
                    break;
            }
            if (isBelowLegendary == true)
            {
                UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
                DynamicErrorScreen panel = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                panel.InitializeRichMessage("The ultimate upgrade is only available in the Legendary item.");
                item.Status = AccessoryItem.ItemStatus.EMPTY;
                UltimateUpgradeLevelText.text = string.Empty;
                UltimateItemBackgroundImage.color = Color.clear;
                return;
            }
            // An item already at the cap of 20 is refused, and the caps are zeroed so that Update
            // stays idle.
            if (item.ItemUpgradeLevel >= mainmaxLevel)
            {
                UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
                DynamicErrorScreen panel = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                panel.InitializeRichMessage("The enhancement is MAX and cannot be made any further.");
                item.Status = AccessoryItem.ItemStatus.EMPTY;
                UltimateUpgradeLevelText.text = string.Empty;
                UltimateItemBackgroundImage.color = Color.clear;
                mainmaxExp = 0;
                mainmaxLevel = 0;
                return;
            }
            // Accepts the item, shows its Legendary frame and icon, and then looks up material id
            // 563 in the inventory.
            itemdata = item;
            UltimateItemBackgroundImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(Const.ASSET_BUNDLE_URL + "iconbundle", GameInformation.iconBundleVersion, "Legendary");
            UltimateItemBackgroundImage.color = Color.white;
            m_Itemimage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(Const.ASSET_BUNDLE_URL + "itemitembundle", GameInformation.itemItemBundleVersion, item.ItemName);
            m_Itemimage.color = Color.white;
            // If no inventory slot has id 563, the lookup throws. The catch shows the placeholder
            // sprite in Outcolor with 0 / 1 in red, and ScrollItemId keeps its previous value.
            try
            {
                MaterialItem materialInventoryItem = InventoryDataHandler.Instance.MaterialInventorySlot.Find(x => x.MaterialItemData.material_EquipmentID == 563).MaterialItemData;
                ScrollItemId = materialInventoryItem.material_EquipmentID;
                UpgradeScrollItem.color = Color.white;
                UpgradeScrollItem.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(Const.ASSET_BUNDLE_URL + "materialbundle", GameInformation.materialBundleVersion, materialInventoryItem.materialName);
                ItemScrollCount.text = string.Format("{0} / 1", materialInventoryItem.materialCount);
                ItemScrollCount.color = Color.green;
            }
            catch
            {
                UpgradeScrollItem.color = ReadOnlyValue.Outcolor;
                UpgradeScrollItem.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(Const.ASSET_BUNDLE_URL + "materialbundle", GameInformation.materialBundleVersion, "ReinforeCharm");
                ItemScrollCount.text = string.Format("{0} / 1", 0);
                 ItemScrollCount.color = Color.red;
            }
            // The level label shows +N for an enhanced item and stays blank at level 0.
            if (item.ItemUpgradeLevel > 0)
            {
                UltimateUpgradeLevelText.text = string.Format("+{0}", item.ItemUpgradeLevel);
            }
            else
            {
                UltimateUpgradeLevelText.text = string.Empty;
            }
            if (inventorySystem == null)
            {
                InventorySystemScreen inventorySystem = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
            }
            // The ultimate tab registers a single slot, so the list is replaced rather than
            // appended to.
            CheckerAccesory.Clear();
            CheckerAccesory.Add(slot);
            // Tables indexed by level give the success percentage and the stat gain; the level is
            // below 20 here because of the cap check above. The new option value is the current
            // value plus AccessoryStat at that level, so a value of 12 with a table entry of 3
            // shows 15%.
            PercentageText.text = string.Format("{0}%", ReadOnlyValue.AccessoryPercentage[item.ItemUpgradeLevel]);
            OldOptionKindText.text = string.Format("{0}", item.MainOptionContent());
            OldOptionValueText.text = string.Format("{0}%", item.MainOption.Value);
            NewOptionKindText.text = string.Format("{0}", item.MainOptionContent());
            NewOptionValueText.text = string.Format("{0}%", item.MainOption.Value + ReadOnlyValue.AccessoryStat[item.ItemUpgradeLevel]);
            AccessoryTypeChecker(item.AccessoryType);
        }

    }

    /// <summary>
    /// Waits frame by frame until Start has set InitSetting, opens the tab that fits the item's
    /// grade, and then registers the item as if its slot had been tapped. The tab must open first,
    /// because the switch clears itemdata and the lists that SetingItem fills.
    /// </summary>
    public IEnumerator DeleySetting(AccessoryItem item,int slot)
    {
        while (!InitSetting)
        {
            yield return null;
        }
        if (item.Grade == AccessoryItem.AccessoryGrade.Legendary)
        {
            OnUpgradeDifficultyButtonClick(1);
        }
        else
        {
            OnUpgradeDifficultyButtonClick(0);
        }
        SetingItem(item, slot);
    }

    //아이템 중복체크
    bool ItemCheck(AccessoryItem item, int slot)
    {
        // Returns false when the tap must not register a new item. Slot -1 is rejected. Tapping
        // the current main item again resets the current tab, which releases everything.
        if (slot == -1)
        {
            return false;
        }
        if (itemdata != null && !string.IsNullOrEmpty(itemdata.ItemName))
        {
            if (itemdata.InventoryID == item.InventoryID)
            {
                if (reinforce)
                {
                    OnUpgradeDifficultyButtonClick(0);
                }
                else
                {
                    OnUpgradeDifficultyButtonClick(1);
                }
                return false;
            }
        }
        // For a slot that is already registered: if its SlotIndex matches the main item, the tab
        // is reset. Otherwise the slot's position in CheckerAccesory minus one is its material
        // index, because the main slot comes first. With CheckerAccesory [7, 3, 12], tapping slot
        // 12 gives position 2 and material index 1, which SortItem removes.
        if (CheckerAccesory.Contains(slot))
        {
            if (itemdata.SlotIndex.Equals(item.SlotIndex))
            {
                if (reinforce)
                {
                    OnUpgradeDifficultyButtonClick(0);
                }
                else
                {
                    OnUpgradeDifficultyButtonClick(1);
                }
                return false;
            }
            int sendSlot = CheckerAccesory.FindIndex(x => x == slot) - 1;
            if (sendSlot >= 0)
            {
                SortItem(sendSlot);
                inumber--;
                return false;
            }
        }

        // Last check: no more materials are accepted once ExpValue already covers the main item's
        // full level cap. itemMaxUpgradeLevel is filled from the grade on first use (5, 10, 15 or
        // 20). Legendary skips the loop for the same zero-step reason as Update. Exceptions here
        // are ignored and the tap is accepted.
        try
        {
            if (itemdata != null && !string.IsNullOrEmpty(itemdata.ItemName))
            {
                float amount = ExpValue;
                int itemExp = 0;
                if (itemdata.Grade != AccessoryItem.AccessoryGrade.Legendary)
                {
                    while (amount >= mainmaxExp / mainmaxLevel)
                    {
                        amount -= mainmaxExp / mainmaxLevel;
                        itemExp++;
                    }
                }
                if (itemdata.itemMaxUpgradeLevel == 0) {
                    int itemMaxUpgradeLevel = 0;
                    switch (itemdata.Grade)
                    {
                        case AccessoryItem.AccessoryGrade.Normal:
                            itemMaxUpgradeLevel = 5;
                            break;
                        case AccessoryItem.AccessoryGrade.Rare:
                            itemMaxUpgradeLevel = 10;
                            break;
                        case AccessoryItem.AccessoryGrade.Unique:
                            itemMaxUpgradeLevel = 15;
                            break;
                        case AccessoryItem.AccessoryGrade.Legendary:
                            itemMaxUpgradeLevel = 20;
                            break;
                    }
                    itemdata.itemMaxUpgradeLevel = itemMaxUpgradeLevel;
                }
                if (itemExp >= itemdata.itemMaxUpgradeLevel)
                {
                    UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
                    DynamicErrorScreen panel = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    panel.InitializeMessage("Upgrade is already at its highest.");
                    return false;
                }
            }
        }
        catch
        {
        }
        return true;
    }

    /// <summary>
    /// Shows SelectCompanionText for AccessoryType values of 3 and above and hides it for lower
    /// values; callers pass the item's AccessoryType.
    /// </summary>
    private void AccessoryTypeChecker(int itemGrade)
    {
        if (itemGrade < 3)
        {
            SelectCompanionText.gameObject.SetActive(false);
        }
        else
        {
            SelectCompanionText.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Records a chosen ultimate-tab material and its icon. Id 563 sets ScrollItemId and
    /// UpgradeScrollItem, id 310 sets ShieldItemid and UpgradeShieldItem, and any other id is
    /// ignored.
    /// </summary>
    public void SetMaterial(int material_id, string sprite_name)
    {
        if (material_id == 563)
        {
            ScrollItemId = material_id;
            UpgradeScrollItem.color = Color.white;
            UpgradeScrollItem.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(Const.ASSET_BUNDLE_URL + "materialbundle", GameInformation.materialBundleVersion, sprite_name);
        }
        else if (material_id == 310)
        {
            ShieldItemid = material_id;
            UpgradeShieldItem.color = Color.white;
            UpgradeShieldItem.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(Const.ASSET_BUNDLE_URL + "materialbundle", GameInformation.materialBundleVersion, sprite_name);
        }
    }

    //아이템 등록 기반코드
    public bool MainItemSet(AccessoryItem item)
    {
        // Registers the main item for the normal tab, with the grade setting the caps. Legendary
        // has no case here, because SetingItem handles it separately on this tab.
        switch (item.Grade)
        {
            case AccessoryItem.AccessoryGrade.Normal:
                mainmaxExp = ReadOnlyValue.AccessoryMaxEXP[0];
                mainmaxLevel = 5;
                break;
            case AccessoryItem.AccessoryGrade.Rare:
                mainmaxExp = ReadOnlyValue.AccessoryMaxEXP[1];
                mainmaxLevel = 10;
                break;
            case AccessoryItem.AccessoryGrade.Unique:
                mainmaxExp = ReadOnlyValue.AccessoryMaxEXP[2];
                mainmaxLevel = 15;
                break;
        }
        // An item already at its cap is refused, its status returns to EMPTY, and the caps are
        // zeroed so that Update stays idle.
        if (item.ItemUpgradeLevel >= mainmaxLevel)
        {
            UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
            DynamicErrorScreen panel = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            panel.InitializeMessage("Upgrade is already at its highest.");
            mainmaxExp = 0;
            mainmaxLevel = 0;
            item.Status = AccessoryItem.ItemStatus.EMPTY;
            return false;
        }
        itemdata = item;
        // Adds the item's total experience: its current partial experience plus one per-level step
        // for each level it already has. With a step of 100, level 3 and ItemUpgradeExp 40,
        // ExpValue grows by 340, so Update starts from itemExp 3.
        ExpValue += (item.ItemUpgradeExp + (mainmaxExp / mainmaxLevel) * item.ItemUpgradeLevel);
        if (itemdata.ItemUpgradeLevel >= mainmaxLevel)
        {
            UpgradeLevelText.text = Localization.Localize("Max");
        }
        else if (itemdata.ItemUpgradeLevel != 0)
        {
            UpgradeLevelText.text = string.Format("+{0}", itemdata.ItemUpgradeLevel);
        }
        else
        {
            UpgradeLevelText.text = string.Empty;
        }
        // itemGrade is the divisor for the starting bar fill, and strGrade names the frame sprite.
        // itemGrade is a float, so the division keeps its fraction: a Rare item with
        // ItemUpgradeExp 1500 starts at 1500 / 3000 = 0.5 and shows 50%.
        var itemGrade = 0f;
        string strGrade = string.Empty;
        switch (itemdata.Grade)
        {
            case AccessoryItem.AccessoryGrade.Normal:
                strGrade = "Normal";
                itemGrade = 500;
                break;
            case AccessoryItem.AccessoryGrade.Rare:
                strGrade = "Rare";
                itemGrade = 3000;
                break;
            case AccessoryItem.AccessoryGrade.Unique:
                strGrade = "Unique";
                itemGrade = 10000;
                break;
            default:
                break;
        }
        ItemBackgroundImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(Const.ASSET_BUNDLE_URL + "iconbundle", GameInformation.iconBundleVersion, strGrade);
        ItemBackgroundImage.color = Color.white;
        m_Itemimage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(Const.ASSET_BUNDLE_URL + "itemitembundle", GameInformation.itemItemBundleVersion, item.ItemName);
        m_Itemimage.color = Color.white;
        m_ScrollBar.fillAmount = itemdata.ItemUpgradeExp / itemGrade;
        m_ItemNameText.text = Localization.Localize(item.ItemName);
        m_UpgradeExpText.text = string.Format("{0}%", itemdata.ItemUpgradeExp / itemGrade * 100);
        return true;
    }

    //아이템 등록 서브코드
    public bool SubItemSet(AccessoryItem item)
    {
        // Adds one material for the normal tab and returns false when it cannot. That happens when
        // ten pictures are already filled, when ExpValue already reaches mainmaxExp, or when the
        // same InventoryID is already present.
        if (inumber >= 10)
        {
            return false;
        }
        // A material's experience depends only on its grade, taken from ReadOnlyValue.AccessoryEXP
        // at index 0 to 3.
        float getExp = 0;
        switch (item.Grade)
        {
            case AccessoryItem.AccessoryGrade.Normal:
                getExp = ReadOnlyValue.AccessoryEXP[0];
                break;
            case AccessoryItem.AccessoryGrade.Rare:
                getExp = ReadOnlyValue.AccessoryEXP[1];
                break;
            case AccessoryItem.AccessoryGrade.Unique:
                getExp = ReadOnlyValue.AccessoryEXP[2];
                break;
            case AccessoryItem.AccessoryGrade.Legendary:
                getExp = ReadOnlyValue.AccessoryEXP[3];
                break;
        }
        // A full bar also resets the offered item's status to EMPTY, so it no longer appears
        // selected.
        if (ExpValue >= mainmaxExp)
        {
            item.Status = AccessoryItem.ItemStatus.EMPTY;
            return false;
        }
        bool stats = false;
        // Null entries make the search lambda throw; the catch then treats the item as not
        // present.
        try
        {
            stats = System.Array.Exists(MaterialAccessoryItems, x => x.InventoryID == item.InventoryID);
        }
        catch
        {
            stats = false;
        }
        if (stats)
        {
            return false;
        }
        // The first null or nameless entry receives the item, while its pictures go to picture
        // index inumber. With ExpValue 900, mainmaxExp 1000 and a material worth 300, ExpValue
        // becomes 1200, and the next call returns false at the full check.
        int indexOf = System.Array.FindIndex(MaterialAccessoryItems, x => x == null || string.IsNullOrEmpty(x.ItemName));
        if (indexOf != -1)
        {
            if (ExpValue >= mainmaxExp)
            {
                ExpValue = mainmaxExp;
                return false;
            }
            ExpValue = ExpValue + getExp;
            MaterialAccessoryItems[indexOf] = item;
            m_MaterialItemImage[inumber].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(Const.ASSET_BUNDLE_URL + "itemitembundle", GameInformation.itemItemBundleVersion, item.ItemName);

            string strGrade = string.Empty;
            switch (item.Grade)
            {
                case AccessoryItem.AccessoryGrade.Normal:
                    strGrade = "Normal";
                    break;
                case AccessoryItem.AccessoryGrade.Rare:
                    strGrade = "Rare";
                    break;
                case AccessoryItem.AccessoryGrade.Unique:
                    strGrade = "Unique";
                    break;
                case AccessoryItem.AccessoryGrade.Legendary:
                    strGrade = "Legendary";
                    break;
                default:
                    strGrade = string.Empty;
                    break;
            }

            // The grade frame is shown only for the four known grades; any other value leaves the
            // frame as it was.
            if (!string.IsNullOrEmpty(strGrade))
            {
                m_MaterialbackgroundImage[inumber].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(Const.ASSET_BUNDLE_URL + "iconbundle", GameInformation.iconBundleVersion, strGrade);
                m_MaterialbackgroundImage[inumber].color = Color.white;
            }
            // The picture becomes visible, and only then does inumber move on to the next picture.
            m_MaterialItemImage[inumber++].color = Color.white;
        }
        return true;
    }

    //아이템을 뺏을때 배열정렬 함수
    void SortItem(int index)
    {
        // Removes a material by picture index and compacts the rest. Index 9 or more means the
        // last of the ten pictures.
        AccessoryItem.AccessoryGrade itemgrade;
        if (index >= 9)
        {
            m_MaterialItemImage[index].sprite = null;
            m_MaterialItemImage[index].color = Color.clear;
            m_MaterialbackgroundImage[index].sprite = null;
            m_MaterialbackgroundImage[index].color = Color.clear;
            try
            {
                // The last slot's item is found in AccessoryItemsSlot by InventoryID. It is set
                // EMPTY, its slot moves from the registered to the released list, its grade's
                // experience is subtracted, and its entry is replaced by an empty item.
                int i = InventoryDataHandler.Instance.AccessoryItemsSlot.FindIndex(x => x.InventoryID == MaterialAccessoryItems[index].InventoryID);
                if (i != -1)
                {
                    InventoryDataHandler.Instance.AccessoryItemsSlot[i].Status = AccessoryItem.ItemStatus.EMPTY;
                    NoCheckerAccesory.Add(i);
                    if (CheckerAccesory.Contains(InventoryDataHandler.Instance.AccessoryItemsSlot[i].SlotIndex))
                    {
                        CheckerAccesory.Remove(InventoryDataHandler.Instance.AccessoryItemsSlot[i].SlotIndex);
                    }

                    switch (MaterialAccessoryItems[index].Grade)
                    {
                        case AccessoryItem.AccessoryGrade.Normal:
                            ExpValue = ExpValue - ReadOnlyValue.AccessoryEXP[0];
                            break;
                        case AccessoryItem.AccessoryGrade.Rare:
                            ExpValue = ExpValue - ReadOnlyValue.AccessoryEXP[1];
                            break;
                        case AccessoryItem.AccessoryGrade.Unique:
                            ExpValue = ExpValue - ReadOnlyValue.AccessoryEXP[2];
                            break;
                        case AccessoryItem.AccessoryGrade.Legendary:
                            ExpValue = ExpValue - ReadOnlyValue.AccessoryEXP[3];
                            break;
                    }
                    MaterialAccessoryItems[index] = new AccessoryItem();
                }
            }
            catch (System.Exception)
            {
            }
        }
        else
        {
            // For lower indices, the loop walks from the removed position, and each occupied slot
            // takes the next slot's sprite, frame and item, so the filled slots stay together at
            // the front.
            for (int iCnt = index; iCnt < m_MaterialItemImage.Length; iCnt++)
            {
                if (m_MaterialItemImage[iCnt].sprite != null)
                {
                    // The last slot has no successor, so it is blanked, its grade's experience is
                    // subtracted, and the walk stops; this also keeps iCnt + 1 inside the array.
                    if (iCnt + 1 >= m_MaterialItemImage.Length)
                    {
                        m_MaterialItemImage[iCnt].sprite = null;
                        m_MaterialItemImage[iCnt].color = Color.clear;
                        if (MaterialAccessoryItems[iCnt] != null)
                        {
                            itemgrade = MaterialAccessoryItems[iCnt].Grade;
                            switch (itemgrade)
                            {
                                case AccessoryItem.AccessoryGrade.Normal:
                                    ExpValue = ExpValue - ReadOnlyValue.AccessoryEXP[0];
                                    break;
                                case AccessoryItem.AccessoryGrade.Rare:
                                    ExpValue = ExpValue - ReadOnlyValue.AccessoryEXP[1];
                                    break;
                                case AccessoryItem.AccessoryGrade.Unique:
                                    ExpValue = ExpValue - ReadOnlyValue.AccessoryEXP[2];
                                    break;
                                case AccessoryItem.AccessoryGrade.Legendary:
                                    ExpValue = ExpValue - ReadOnlyValue.AccessoryEXP[3];
                                    break;
                            }
                        }
                        break;
                    }
                    // The sprite of the following picture moves down; if that picture is empty,
                    // this one is blanked instead.
                    if (m_MaterialItemImage[iCnt + 1].sprite != null)
                    {
                        m_MaterialItemImage[iCnt].sprite = m_MaterialItemImage[iCnt + 1].sprite;
                        m_MaterialbackgroundImage[iCnt].sprite = m_MaterialbackgroundImage[iCnt + 1].sprite;
                        m_MaterialbackgroundImage[iCnt].color = Color.white;
                    }
                    else
                    {
                        m_MaterialItemImage[iCnt].sprite = null;
                        m_MaterialItemImage[iCnt].color = Color.clear;
                        m_MaterialbackgroundImage[iCnt].sprite = null;
                        m_MaterialbackgroundImage[iCnt].color = Color.clear;
                    }
                    // The slot's current item is released in the inventory before its entry is
                    // overwritten below. A missing screen skips this, and a throwing lookup is
                    // absorbed.
                    InventorySystemScreen inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
                    if (inventorySystemScreen != null)
                    {
                        try
                        {
                            int i = InventoryDataHandler.Instance.AccessoryItemsSlot.FindIndex(x => x.InventoryID == MaterialAccessoryItems[iCnt].InventoryID);
                            if (i != -1)
                            {
                                InventoryDataHandler.Instance.AccessoryItemsSlot[i].Status = AccessoryItem.ItemStatus.EMPTY;
                                NoCheckerAccesory.Add(i);
                                if (CheckerAccesory.Contains(InventoryDataHandler.Instance.AccessoryItemsSlot[i].SlotIndex))
                                {
                                    CheckerAccesory.Remove(InventoryDataHandler.Instance.AccessoryItemsSlot[i].SlotIndex);
                                }
                            }
                        }
                        catch (System.Exception)
                        {
                        }
                    }
                    // The experience of the item that held this slot is taken off ExpValue before
                    // the slot is refilled.
                    if (MaterialAccessoryItems[iCnt] != null)
                    {
                        switch (MaterialAccessoryItems[iCnt].Grade)
                        {
                            case AccessoryItem.AccessoryGrade.Normal:
                                ExpValue = ExpValue - ReadOnlyValue.AccessoryEXP[0];
                                break;
                            case AccessoryItem.AccessoryGrade.Rare:
                                ExpValue = ExpValue - ReadOnlyValue.AccessoryEXP[1];
                                break;
                            case AccessoryItem.AccessoryGrade.Unique:
                                ExpValue = ExpValue - ReadOnlyValue.AccessoryEXP[2];
                                break;
                            case AccessoryItem.AccessoryGrade.Legendary:
                                ExpValue = ExpValue - ReadOnlyValue.AccessoryEXP[3];
                                break;
                        }
                        MaterialAccessoryItems[iCnt] = new AccessoryItem();
                    }

                    // Pulls the next item down and leaves a fresh empty item and a blank frame in
                    // the successor's place.
                    if (MaterialAccessoryItems[iCnt + 1] != null)
                    {
                        MaterialAccessoryItems[iCnt] = MaterialAccessoryItems[iCnt + 1];
                        MaterialAccessoryItems[iCnt + 1] = new AccessoryItem();
                        m_MaterialbackgroundImage[iCnt + 1].sprite = null;
                        m_MaterialbackgroundImage[iCnt + 1].color = Color.clear;
                    }
                    else
                    {
                        MaterialAccessoryItems[iCnt] = new AccessoryItem();
                    }
                    // The picture's visibility follows whether it now has a sprite.
                    if (m_MaterialItemImage[iCnt].sprite != null)
                    {
                        m_MaterialItemImage[iCnt].color = Color.white;
                    }
                    else
                    {
                        m_MaterialItemImage[iCnt].color = Color.clear;
                    }
                }
            }
        }
    }

    #region UltimateUpgrade
    //궁극의 강화 WWW 부분
    public IEnumerator UltimateUpgradeAccessory()
    {
        // Starts an ultimate upgrade. It refuses when there is no main item or material id 563 is
        // not selected, returns if a request is already running, and requires Legendary grade.
        // ReadOnlyValue.LocalServer picks which of the two request coroutines runs, and this
        // coroutine waits for it to finish.
        if (MaterialAccessoryItems.Length <= 0 || itemdata == null || itemdata.ItemId == 0 || ScrollItemId == 0)
        {
            UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
            DynamicErrorScreen panel = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            panel.InitializeMessage("Not enough material");
            yield break;
        }
        if (UpgradePlay)
        {
            yield break;
        }
        UpgradePlay = true;
        if (itemdata.Grade != AccessoryItem.AccessoryGrade.Legendary)
        {
            UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
            DynamicErrorScreen panel = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            panel.InitializeMessage("Only the Legend rating can be attempted.");
            yield break;
        }
        if (ReadOnlyValue.LocalServer)
        {
            yield return StartCoroutine(renew_UltimateUpgradeAccessory());
        }
        else
        {
            yield return StartCoroutine(OLD_UltimateUpgradeAccessory());
        }
    }

    /// <summary>
    /// Sends the ultimate request as a form with the user id, the target InventoryID and the ids of
    /// the two materials (0 when not selected). The request goes out after the Spine animation and
    /// sound have played for about 1.5 seconds. The reply is JSON under
    /// AccessoryEventualityReinforce.
    /// </summary>
    IEnumerator renew_UltimateUpgradeAccessory()
    {
        string Accessory_Upgrade_Url = "https://www.game-server.example/DatabasePhp/Generate_Items/Blacksmith/MakingAccessories/renew_GetAccessoryEventualityReinforce.php";//&&&& 결과URL
        WWWUtility wwwUtility = new WWWUtility();
        var form = new WWWForm();
        form.AddField("uuid", GameInformation.UserUniqueID);
        form.AddField("targetid", itemdata.InventoryID);
        form.AddField("ReinforceCharmID", ScrollItemId);
        form.AddField("ShieldID", ShieldItemid);

        string ErrorString = string.Empty;

        UltimateAnimaiont.AnimationName = null;
        yield return null;
        UltimateAnimaiont.state.SetAnimation(0, "animation", 0f, false);
        UltimateAnimaiont.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        SoundManager.Instance.PlaySFX("UpgradeAndGivingOption");
        yield return new WaitForSeconds(1f);

        yield return StartCoroutine(wwwUtility.CreateWWW(Accessory_Upgrade_Url, form,
            (EchoData) => {
                try
                {
                    JSONNode ParseObj = JSON.Parse(EchoData);
                    // A retCode below 1 is turned into a message by WWWUtility.ErrorString and
                    // shown after the request. Otherwise the new level and gold are read, and the
                    // static fields of AccessoryUpgradeSuccess are set before its panel is shown,
                    // because its Show reads them.
                    if (ParseObj["AccessoryEventualityReinforce"]["retCode"].AsInt < 1)
                    {
                        ErrorString = wwwUtility.ErrorString(ParseObj["AccessoryEventualityReinforce"]["retCode"].AsInt);
                    }
                    else
                    {
                        int upgradeLevel = (int)ParseObj["AccessoryEventualityReinforce"]["UpgradeLevel"];
                        GameInformation.PlayerGold = (int)ParseObj["AccessoryEventualityReinforce"]["Gold"];
                        AccessoryUpgradeSuccess.UpgradeNumberText = upgradeLevel < 20 ? upgradeLevel.ToString() : Localization.Localize("Max");
                        UltimateUpgradeLevelText.text = string.Format("+{0}", upgradeLevel);// 경과값으로 임시 텍스트 변환
                        AccessoryUpgradeSuccess.ItemName = itemdata.ItemName;
                        AccessoryUpgradeSuccess.Rank = itemdata.Grade;
                        AccessoryUpgradeSuccess.SUCCESS = true;
                        AccessoryUpgradeSuccess.m_Contents = Localization.Localize("The ultimate upgrade was successful.");
                        UIScreenManager.Instance.Show("BlacksmithUpgradeSuccessPanel", string.Empty);
                        InventoryDataHandler.Instance.FirstLoadAccessory = false;
                    }
                    // The callback returns null on success, or the caught exception, to CreateWWW.
                    return null;
                }
                catch (System.Exception e)
                {
                    return e;
                }
            }, false));

        // An error leaves the item as it was: the message is shown and UpgradePlay is cleared at
        // once.
        if (!string.IsNullOrEmpty(ErrorString))
        {
            UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
            DynamicErrorScreen error_panel = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            error_panel.InitializeRichMessage(ErrorString);
            UpgradePlay = false;
            yield break;
        }
        else
        {
            // Reloads the accessory tab, then finds the item again by InventoryID, so the option
            // texts and itemdata use the reloaded entry.
            yield return StartCoroutine(inventorySystem.InitializeAccessoryTab());
            AccessoryItem newItems = InventoryDataHandler.Instance.AccessoryItemsSlot.Find(x => x.InventoryID == itemdata.InventoryID);
            PercentageText.text = string.Format("{0}%", ReadOnlyValue.AccessoryPercentage[newItems.ItemUpgradeLevel]);
            OldOptionKindText.text = string.Format("{0}", newItems.MainOptionContent());
            OldOptionValueText.text = string.Format("{0}%", newItems.MainOption.Value);
            NewOptionKindText.text = string.Format("{0}", newItems.MainOptionContent());
            NewOptionValueText.text = string.Format("{0}%", (newItems.MainOption.Value + ReadOnlyValue.AccessoryStat[newItems.ItemUpgradeLevel]));
            itemdata = newItems;
            Goldupdate(GameInformation.PlayerGold);

            // At level 20 the tab is reset and ScrollItemId is cleared, so the material refresh
            // below skips that material.
            if (itemdata.ItemUpgradeLevel >= 20)
            {
                OnUpgradeDifficultyButtonClick(1);
                ScrollItemId = 0;
            }

        }
        // Re-reads the remaining counts of the selected materials after the request.
        if (ScrollItemId != 0)
        {
            ScollItem();
        }
        if (ShieldItemid != 0)
        {
            ShieldItem();
        }

        UpgradePlay = false;
    }

    /// <summary>
    /// Second request path. It authenticates with an MD5 digest of UserIDRandNumber,
    /// CharacterPlayer and the key from timerLoadingScreen, plays the animation, then polls the WWW
    /// each frame while keeping LoadingWindowPanel2 shown. The reply is plain text split on
    /// underscores.
    /// </summary>
    IEnumerator OLD_UltimateUpgradeAccessory()
    {
        string passcode = timerLoadingScreen.key_val;
        string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);

        string Accessory_Upgrade_Url = "https://www.game-server.example/DatabasePhp/Generate_Items/Blacksmith/MakingAccessories/GetAccessoryEventualityReinforce.php";//&&&& 결과URL
        WWWForm AccessoryUpgrade = new WWWForm();

        AccessoryUpgrade.AddField("idnum", GameInformation.UserIDRandNumber);
        AccessoryUpgrade.AddField("chargen", GameInformation.CharacterPlayer);
        AccessoryUpgrade.AddField("codec", code);
        AccessoryUpgrade.AddField("targetid", itemdata.InventoryID);
        AccessoryUpgrade.AddField("ReinforceCharmID", ScrollItemId);
        AccessoryUpgrade.AddField("ShieldID", ShieldItemid);
        WWW AccessoryUpgradeData = new WWW(Accessory_Upgrade_Url, AccessoryUpgrade);
        UltimateAnimaiont.AnimationName = null;
        yield return null;
        UltimateAnimaiont.AnimationName = "animation";
        UltimateAnimaiont.loop = false;
        UltimateAnimaiont.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        SoundManager.Instance.PlaySFX("UpgradeAndGivingOption");
        yield return new WaitForSeconds(1f);
        while (!AccessoryUpgradeData.isDone)
        {
            loadingWindowScreenCheck = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
            if (loadingWindowScreenCheck == null)
            {
                UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty);
                loadingWindowScreenCheck = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
            }
            yield return null;
        }

        // On a network error, ErrorTimer is started with 10 unless it is already done, and the
        // loading window stays up before the retry below.
        if (AccessoryUpgradeData.error != null)
        {
            if (!ErrorTimer.Get.IsDone)
            {
                ErrorTimer.Get.ErrorStart(10);
            }
            loadingWindowScreenCheck = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
            if (loadingWindowScreenCheck == null)
            {
                UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty);
                loadingWindowScreenCheck = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
            }
            // On a network error the whole attempt is retried. UpgradePlay is cleared first, so
            // UltimateUpgradeAccessory can run again.
            UpgradePlay = false;
            yield return StartCoroutine(UltimateUpgradeAccessory());
            yield break;
        }

        // After a reply arrives, ErrorTimer is stopped if it is done and the loading window is
        // closed before the reply is handled.
        if (ErrorTimer.Get.IsDone)
        {
            ErrorTimer.Get.ErrorStop();
        }
        if (loadingWindowScreenCheck != null)
        {
            loadingWindowScreenCheck.OnBack();
        }

        // Material counts are reloaded before the reply is handled whenever either material was
        // selected.
        if (ScrollItemId != 0 || ShieldItemid != 0)
        {
            InventoryDataHandler.Instance.FirstLoadMaterial = false;
            yield return StartCoroutine(inventorySystem.LoadMaterialInventoryData());
        }

        // The reply forms read here are: fail_<gold> keeps the item, and delete_<gold> with the
        // item at level 5 or more reports it destroyed and resets the tab. Replies 3, 0 and 4 show
        // the max-level, grade and gold messages. Any other reply starts with the new level and
        // ends with the gold.
        if (AccessoryUpgradeData.text.Split('_')[0] == "fail")
        {
            AccessoryUpgradeSuccess.ItemName = itemdata.ItemName;
            AccessoryUpgradeSuccess.SUCCESS = false;
            AccessoryUpgradeSuccess.Rank = itemdata.Grade;
            AccessoryUpgradeSuccess.UpgradeNumberText = itemdata.ItemUpgradeLevel.ToString();
            var text = Localization.Localize("Ultimate upgrade failed.");
            AccessoryUpgradeSuccess.m_Contents = text;
            UIScreenManager.Instance.Show("BlacksmithUpgradeSuccessPanel", string.Empty);
            Goldupdate(int.Parse(AccessoryUpgradeData.text.Split('_')[1]));
            // After a failure from level 10 on without material id 310, the tab is reset, so the
            // item must be selected again.
            if (ShieldItemid == 0)
            {
                if (itemdata.ItemUpgradeLevel >= 10)
                {
                    OnUpgradeDifficultyButtonClick(1);
                }
            }
            InventoryDataHandler.Instance.FirstLoadAccessory = false;
            yield return StartCoroutine(inventorySystem.InitializeAccessoryTab());
        }
        else if (AccessoryUpgradeData.text.Split('_')[0] == "delete" && itemdata.ItemUpgradeLevel >= 5)
        {
            AccessoryUpgradeSuccess.ItemName = string.Empty;
            AccessoryUpgradeSuccess.SUCCESS = false;
            AccessoryUpgradeSuccess.Rank = itemdata.Grade;
            AccessoryUpgradeSuccess.UpgradeNumberText = string.Empty;
            AccessoryUpgradeSuccess.m_Contents = Localization.Localize("Item was destroyed because reinforcement failed.");
            UIScreenManager.Instance.Show("BlacksmithUpgradeSuccessPanel", string.Empty);
            OnUpgradeDifficultyButtonClick(1);
            Goldupdate(int.Parse(AccessoryUpgradeData.text.Split('_')[1]));
            InventoryDataHandler.Instance.FirstLoadAccessory = false;
            yield return StartCoroutine(inventorySystem.InitializeAccessoryTab());
        }
        else if (AccessoryUpgradeData.text == "3")
        {
            UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
            DynamicErrorScreen panel = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            panel.InitializeRichMessage("The enhancement is MAX and cannot be made any further.");
        }
        else if (AccessoryUpgradeData.text == "0")
        {
            //(전설이상의 악세서리는 궁극만 시도할수 있습니다.)
            UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
            DynamicErrorScreen panel = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            panel.InitializeMessage("Only the Legend rating can be attempted.");
        }
        else if (AccessoryUpgradeData.text == "4")
        {
            UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
            DynamicErrorScreen panel = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            panel.InitializeMessage("Insufficient gold.");
        }
        else
        {
            string[] Data = AccessoryUpgradeData.text.Split('_');
            // A level of 20 or more shows the localized Max on the result panel; a reply beginning
            // with 20_ shows Max there and +20 on the level label.
            if (int.Parse(Data[0])>=20)
            {
                AccessoryUpgradeSuccess.UpgradeNumberText = Localization.Localize("Max");
            }
            else
            {
                AccessoryUpgradeSuccess.UpgradeNumberText = Data[0];
            }
            //갱신된 결과의 레벨 플러스한거 검색
            UltimateUpgradeLevelText.text = string.Format("+{0}", Data[0]);// 경과값으로 임시 텍스트 변환
            AccessoryUpgradeSuccess.ItemName = itemdata.ItemName;
            AccessoryUpgradeSuccess.Rank = itemdata.Grade;
            AccessoryUpgradeSuccess.SUCCESS = true;
            var text = Localization.Localize("The ultimate upgrade was successful.");
            AccessoryUpgradeSuccess.m_Contents = text;
            UIScreenManager.Instance.Show("BlacksmithUpgradeSuccessPanel", string.Empty);
            InventoryDataHandler.Instance.FirstLoadAccessory = false;

            yield return StartCoroutine(inventorySystem.InitializeAccessoryTab());
            // Finds the item again after the reload. At level 20 the tab is reset and ScrollItemId
            // is cleared. Otherwise the option texts move to the new level, and the gold comes
            // from the last underscore field.
            AccessoryItem newItems = InventoryDataHandler.Instance.AccessoryItemsSlot.Find(x => x.InventoryID == itemdata.InventoryID);
            if (newItems.ItemUpgradeLevel >= 20)
            {
                itemdata = newItems;
                OnUpgradeDifficultyButtonClick(1);
                ScrollItemId = 0;
            }
            else
            {
                PercentageText.text = string.Format("{0}%", ReadOnlyValue.AccessoryPercentage[newItems.ItemUpgradeLevel]);
                OldOptionKindText.text = string.Format("{0}", newItems.MainOptionContent());
                OldOptionValueText.text = string.Format("{0}%", newItems.MainOption.Value);
                NewOptionKindText.text = string.Format("{0}", newItems.MainOptionContent());
                NewOptionValueText.text = string.Format("{0}%", (newItems.MainOption.Value + ReadOnlyValue.AccessoryStat[newItems.ItemUpgradeLevel]));
                itemdata = newItems;
                Goldupdate(int.Parse(Data[Data.Length-1]));
            }
        }
        if (ScrollItemId != 0)
        {
            ScollItem();
        }
        if (ShieldItemid != 0)
        {
            ShieldItem();
        }

        // Waits one frame before UpgradePlay is cleared and taps are accepted again.
        yield return null;
        UpgradePlay = false;
    }
    /// <summary>
    /// Refreshes the material id 310 selection after an upgrade. It stays selected, with its count
    /// in green, while at least one remains. Otherwise it is deselected with 0 / 1 in red, and a
    /// missing slot throws and takes the same path.
    /// </summary>
    void ShieldItem()
    {
        try
        {
            InventorySlot slot = InventoryDataHandler.Instance.MaterialInventorySlot.Find(x => x.MaterialItemData.material_EquipmentID == 310);

            if (slot.MaterialItemData.materialCount >= 1)
            {
                ItemShieldCount.text = string.Format("{0} / 1", slot.MaterialItemData.materialCount);
                ItemShieldCount.color = Color.green;
                ShieldItemid = slot.MaterialItemData.material_EquipmentID;
                UpgradeShieldItem.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(Const.ASSET_BUNDLE_URL + "materialbundle", GameInformation.materialBundleVersion, slot.MaterialItemData.materialName);
                UpgradeShieldItem.color = Color.white;
                ShieldUseText.text = Localization.Localize("USE.");
                ShieldUseText.color = Color.green;
            }
            else
            {
                SoundManager.Instance.PlaySFX("ButtonTap");
                ShieldItemid = 0;
                UpgradeShieldItem.sprite = null;
                UpgradeShieldItem.color = Color.clear;
                ItemShieldCount.text = string.Format("{0} / 1", 0);
                ItemShieldCount.color = Color.red;
                ShieldUseText.text = Localization.Localize("NOUSE.");
                ShieldUseText.color = Color.white;
            }
        }
        catch
        {
            SoundManager.Instance.PlaySFX("ButtonTap");
            ShieldItemid = 0;
            UpgradeShieldItem.sprite = null;
            UpgradeShieldItem.color = Color.clear;
            ItemShieldCount.text = string.Format("{0} / 1", 0);
            ItemShieldCount.color = Color.red;
            ShieldUseText.text = Localization.Localize("NOUSE.");
            ShieldUseText.color = Color.white;
        }
    }
    /// <summary>
    /// Refreshes the count label for material id 563: green with the count when more than one
    /// remains, otherwise 0 / 1 in red.
    /// </summary>
    void ScollItem()
    {
        MaterialItem materialInventoryItem = InventoryDataHandler.Instance.MaterialInventorySlot.Find(x => x.MaterialItemData.material_EquipmentID == 563).MaterialItemData;

        try
        {
            if (!string.IsNullOrEmpty(materialInventoryItem.materialName) && materialInventoryItem.materialCount > 1)
            {
                ItemScrollCount.text = string.Format("{0} / 1", materialInventoryItem.materialCount);
                ItemScrollCount.color = Color.green;
            }
            else
            {
                ItemScrollCount.text = string.Format("{0} / 1", 0);
                ItemScrollCount.color = Color.red;
            }
        }
        catch
        {
            ItemScrollCount.text = string.Format("{0} / 1", 0);
            ItemScrollCount.color = Color.red;
        }
    }
    #endregion UltimateUpgrade End
    #region NormalUpgrade

    //일반강화 실행 WWW 함수 부분
    public IEnumerator UpgradeAccessory()
    {
        // Runs a normal upgrade with the registered materials. UpgradeIng is set at once so that a
        // second call returns immediately, and ReadOnlyValue.LocalServer selects the JSON or the
        // plain-text request.
        if (UpgradeIng)
            yield break;

        UpgradeIng = true;

        if (MaterialAccessoryItems.Length <= 0 || itemdata == null || itemdata.ItemId == 0)
        {
            yield break;
        }
        if (ReadOnlyValue.LocalServer)
        {
            string Accessory_Status_Url = "https://www.game-server.example/DatabasePhp/Generate_Items/Blacksmith/MakingAccessories/renew_GetAccessoryReinforce.php";//&&&& 결과URL
            WWWForm AccessoryUpgrade = new WWWForm();

            AccessoryUpgrade.AddField("uuid",GameInformation.UserUniqueID);
            AccessoryUpgrade.AddField("targetid", itemdata.InventoryID);
            // Builds tid1 to tid10, one field per material entry: the material's InventoryID, or
            // an empty string for a free entry. iCount counts real materials for the animation;
            // materials in entries 0 and 2 give tid1 and tid3 with ids and iCount 2.
            int iCount = 0;
            for (int iCnt = 0; iCnt < 10; iCnt++)
            {
                if (MaterialAccessoryItems[iCnt] != null)
                {
                    if (!string.IsNullOrEmpty(MaterialAccessoryItems[iCnt].ItemName))
                    {
                        iCount++;
                        string tid = "tid" + (iCnt + 1).ToString();
                        AccessoryUpgrade.AddField(tid, MaterialAccessoryItems[iCnt].InventoryID);
                    }
                    else
                    {
                        AccessoryUpgrade.AddField("tid" + (iCnt + 1).ToString(), string.Empty);
                    }
                }
                else
                {
                    AccessoryUpgrade.AddField("tid" + (iCnt + 1).ToString(), string.Empty);
                }
            }
            // Values filled by the callback and read after the request finishes.
            AccessoryItem newitemdata = null;
            int level = 0, exp = 0; float amount = 0;

            WWWUtility wwwUtility = new WWWUtility();
            yield return StartCoroutine(wwwUtility.CreateWWW(Accessory_Status_Url, AccessoryUpgrade,
                (EchoData) => {
                    try
                    {
                        JSONNode ParseObj = JSON.Parse(EchoData);

                        // A retCode of 0 or below shows the mapped error. On success, the level,
                        // experience and main option value are written into the matching
                        // AccessoryItemsSlot entry, or passed as strings to EquipmentAccessory
                        // when the item is not in that list, and the new gold is stored.
                        int iResult = ParseObj["AccessoryReinforce"]["retCode"].AsInt;
                        string ErrorString = string.Empty;

                        if (iResult <= 0)
                        {
                            ErrorString = wwwUtility.ErrorString(iResult);
                            UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
                            DynamicErrorScreen panel = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                            panel.InitializeMessage(ErrorString);
                        }
                        else
                        {
                            newitemdata = InventoryDataHandler.Instance.AccessoryItemsSlot.Find(x => x.InventoryID == itemdata.InventoryID);
                            if (newitemdata != null)
                            {
                                level = newitemdata.ItemUpgradeLevel = ParseObj["AccessoryReinforce"]["UpgradeLevel"].AsInt;
                                exp = newitemdata.ItemUpgradeExp = ParseObj["AccessoryReinforce"]["Exp"].AsInt;
                                amount = newitemdata.MainOption.Value = ParseObj["AccessoryReinforce"]["Default_Amount"].AsInt;
                            }
                            else
                            {
                                level = ParseObj["AccessoryReinforce"]["UpgradeLevel"].AsInt;
                                exp = ParseObj["AccessoryReinforce"]["Exp"].AsInt;
                                amount = ParseObj["AccessoryReinforce"]["Default_Amount"].AsInt;
                                string[] reout = { ParseObj["AccessoryReinforce"]["UpgradeLevel"].ToString(), ParseObj["AccessoryReinforce"]["Exp"].ToString(), ParseObj["AccessoryReinforce"]["Default_Amount"].ToString() };
                                EquipmentAccessory(reout);
                            }
                            GameInformation.PlayerGold = ParseObj["AccessoryReinforce"]["Gold"].AsInt;
                        }
                        return null;
                    }
                    catch (System.Exception e)
                    {
                        return e;
                    }
                }, false));

            // Plays the material animation and clears the registration lists and material entries
            // before the reload, so the reloaded tab starts without selections.
            AccessoryNormalUpgradeAnimation.Get.AnimationUpdate(iCount);
            ResetData();
            #region ItemUpdate
            //업그레이드 -> 아이템 재로딩
            InventoryDataHandler.Instance.FirstLoadAccessory = false;
            // After the reload, the item is found again by InventoryID and marked SELECT, so
            // itemdata becomes the reloaded entry.
            yield return inventorySystem.StartCoroutine(inventorySystem.InitializeAccessoryTab());
            newitemdata = InventoryDataHandler.Instance.AccessoryItemsSlot.Find(x => x.InventoryID == itemdata.InventoryID);

            if (newitemdata != null)
            {
                itemdata = newitemdata;
                itemdata.Status = AccessoryItem.ItemStatus.SELECT;
            }
            #endregion

            #region ItemReset
            // Half a second later, the material pictures are blanked and the slot view's own
            // ItemReset runs.
            yield return new WaitForSeconds(0.5f);
            foreach (var item in m_MaterialbackgroundImage)
            {
                item.sprite = null;
                item.color = Color.clear;
            }
            for (int iCnt = 0; iCnt < m_MaterialItemImage.Length; iCnt++)
            {
                m_MaterialItemImage[iCnt].sprite = null;
                m_MaterialItemImage[iCnt].color = Color.clear;
            }
            GetComponent<AccessorySlotView>().ItemReset();
            #endregion

            #region UpgradeAfterStatusUpdate
            // The bar shows the experience as a share of one level, computed with floats as exp /
            // (maxUpgradeEXP / _maxLevel): exp 50 against 1000 over 10 levels gives 0.5. The main
            // slot is registered again so that ItemCheck's offset still holds, and ExpValue is
            // rebuilt from the new level and experience.
            m_bUpgradeAccessory = true;
            float maxUpgradeEXP = 0;
            float _maxLevel = 0;
            switch (itemdata.Grade)
            {
                case AccessoryItem.AccessoryGrade.Normal:
                    maxUpgradeEXP = ReadOnlyValue.AccessoryMaxEXP[0];
                    _maxLevel = 5;
                    break;
                case AccessoryItem.AccessoryGrade.Rare:
                    maxUpgradeEXP = ReadOnlyValue.AccessoryMaxEXP[1];
                    _maxLevel = 10;
                    break;
                case AccessoryItem.AccessoryGrade.Unique:
                    maxUpgradeEXP = ReadOnlyValue.AccessoryMaxEXP[2];
                    _maxLevel = 15;
                    break;
            }
            m_ScrollBar.fillAmount = exp / (maxUpgradeEXP / _maxLevel);
            m_UpgradeExpText.text = string.Format("{0}%", m_ScrollBar.fillAmount);

            inumber = 0;
            if (itemdata.SlotIndex > -1)
            {
                CheckerAccesory.Add(itemdata.SlotIndex);
            }
            UpgradeLevelText.text = string.Format("+{0}", itemdata.ItemUpgradeLevel);
            ExpValue = (itemdata.ItemUpgradeExp + (mainmaxExp / mainmaxLevel) * itemdata.ItemUpgradeLevel);
            #endregion
            #region BottomInfomationUpdate
            // Refreshes the HUD and back-panel currency labels when those screens are active,
            // since gold has changed.
            LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
            BackScreen backScreen = UIScreenManager.Instance.GetActiveScreen("BackPanel") as BackScreen;
            if (lobbyHUDScreen != null)
            {
                lobbyHUDScreen.InitializeHUDLabels();
            }
            if (backScreen != null)
            {
                backScreen.InitializePlayerCurrency();
            }
            #endregion
            
        }
        else
        {
            // Plain-text request path, with the same material fields plus the MD5 authentication
            // fields; the WWW is polled each frame while LoadingWindowPanel2 stays up.
            string passcode = timerLoadingScreen.key_val;
            string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);

            string Accessory_Status_Url = "https://www.game-server.example/DatabasePhp/Generate_Items/Blacksmith/MakingAccessories/GetAccessoryReinforce.php";//&&&& 결과URL
            WWWForm AccessoryUpgrade = new WWWForm();

            AccessoryUpgrade.AddField("idnum", GameInformation.UserIDRandNumber);
            AccessoryUpgrade.AddField("chargen", GameInformation.CharacterPlayer);
            AccessoryUpgrade.AddField("codec", code);
            AccessoryUpgrade.AddField("targetid", itemdata.InventoryID);
            int iCount = 0;
            for (int iCnt = 0; iCnt < 10; iCnt++)
            {
                if (MaterialAccessoryItems[iCnt] != null)
                {
                    if (!string.IsNullOrEmpty(MaterialAccessoryItems[iCnt].ItemName))
                    {
                        iCount++;
                        string tid = "tid" + (iCnt + 1).ToString();
                        AccessoryUpgrade.AddField(tid, MaterialAccessoryItems[iCnt].InventoryID);
                    }
                    else
                    {
                        AccessoryUpgrade.AddField("tid" + (iCnt + 1).ToString(), string.Empty);
                    }
                }
                else
                {
                    AccessoryUpgrade.AddField("tid" + (iCnt + 1).ToString(), string.Empty);
                }
            }
            WWW AccessoryData = new WWW(Accessory_Status_Url, AccessoryUpgrade);

            while (!AccessoryData.isDone)
            {
                loadingWindowScreenCheck = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
                if (loadingWindowScreenCheck == null)
                {
                    UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty);
                    loadingWindowScreenCheck = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
                }
                yield return null;
            }
            if (AccessoryData.error != null)
            {
                loadingWindowScreenCheck = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
                if (loadingWindowScreenCheck == null)
                {
                    UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty);
                    loadingWindowScreenCheck = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
                }
                // On a network error the request is retried. UpgradeIng is cleared first, so the
                // nested call can send the request again.
                UpgradeIng = false;
                yield return StartCoroutine(UpgradeAccessory());
                yield break;
            }

            if (loadingWindowScreenCheck != null)
            {
                loadingWindowScreenCheck.OnBack();
            }
            if (DynamicError != null)
            {
                DynamicError.OnBack();
            }

            // Reply 1 shows the max-level message and reply 2 the gold message; any other reply is
            // handled as success.
            if (AccessoryData.text == "1")
            {
                UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
                DynamicErrorScreen panel = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                panel.InitializeMessage("Upgrade is already at its highest.");
            }
            else if (AccessoryData.text == "2")
            {
                UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
                DynamicErrorScreen panel = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                panel.InitializeMessage("Insufficient gold.");
            }
            else
            {
                AccessoryNormalUpgradeAnimation.Get.AnimationUpdate(iCount);
                CheckerAccesory.Clear();
                NoCheckerAccesory.Clear();
                #region ItemUpdate
                //업그레이드 -> 아이템 재로딩
                InventoryDataHandler.Instance.FirstLoadAccessory = false;
                yield return inventorySystem.StartCoroutine(inventorySystem.InitializeAccessoryTab());
                AccessoryItem newitemdata = InventoryDataHandler.Instance.AccessoryItemsSlot.Find(x => x.InventoryID == itemdata.InventoryID);

                if (newitemdata != null)
                {
                    // A success reply has the form level,exp,value_gold. For 3,40,12_5000 the list
                    // is 3, 40, 12 and Gold is 5000. Splitting the whole text on commas gives 3,
                    // 40 and 12_5000, so Data[1] is the experience 40 used for the bar.
                    string[] List = AccessoryData.text.Split('_')[0].Split(',');
                    newitemdata.ItemUpgradeLevel = int.Parse(List[0]);
                    newitemdata.ItemUpgradeExp = int.Parse(List[1]);
                    newitemdata.MainOption.Value = int.Parse(List[2]);
                    itemdata = newitemdata;
                    itemdata.Status = AccessoryItem.ItemStatus.SELECT;
                }
                else
                {
                    EquipmentAccessory(AccessoryData.text.Split('_')[0].Split(','));
                }
                #endregion

                #region ItemReset
                // Array.Clear then sets every entry to null, and SubItemSet treats null entries as
                // free.
                for (int iCnt = 0; iCnt < MaterialAccessoryItems.Length; iCnt++)
                {
                    MaterialAccessoryItems[iCnt] = new AccessoryItem();
                }
                System.Array.Clear(MaterialAccessoryItems, 0, MaterialAccessoryItems.Length);
                yield return new WaitForSeconds(0.5f);
                foreach (var item in m_MaterialbackgroundImage)
                {
                    item.sprite = null;
                    item.color = Color.clear;
                }
                for (int iCnt = 0; iCnt < m_MaterialItemImage.Length; iCnt++)
                {
                    m_MaterialItemImage[iCnt].sprite = null;
                    m_MaterialItemImage[iCnt].color = Color.clear;
                }
                GetComponent<AccessorySlotView>().ItemReset();
                #endregion

                #region UpgradeAfterStatusUpdate
                m_bUpgradeAccessory = true;
                string Gold = AccessoryData.text.Split('_')[1];
                string[] Data = AccessoryData.text.Split(',');
                // ErrorCheck.EchoErrorCheck with code E_0005 examines the split reply, and the
                // coroutine stops here when it returns true.
                if (ErrorCheck.EchoErrorCheck("E_0005", Data))
                {
                    yield break;
                }
                float maxUpgradeEXP = 0;
                float _maxLevel = 0;
                switch (itemdata.Grade)
                {
                    case AccessoryItem.AccessoryGrade.Normal:
                        maxUpgradeEXP = ReadOnlyValue.AccessoryMaxEXP[0];
                        _maxLevel = 5;
                        break;
                    case AccessoryItem.AccessoryGrade.Rare:
                        maxUpgradeEXP = ReadOnlyValue.AccessoryMaxEXP[1];
                        _maxLevel = 10;
                        break;
                    case AccessoryItem.AccessoryGrade.Unique:
                        maxUpgradeEXP = ReadOnlyValue.AccessoryMaxEXP[2];
                        _maxLevel = 15;
                        break;
                }
                m_ScrollBar.fillAmount = int.Parse(Data[1]) / (maxUpgradeEXP / _maxLevel);
                m_UpgradeExpText.text = string.Format("{0}%", m_ScrollBar.fillAmount);

                inumber = 0;
                if (itemdata.SlotIndex > -1)
                {
                    CheckerAccesory.Add(itemdata.SlotIndex);
                }
                UpgradeLevelText.text = string.Format("+{0}", itemdata.ItemUpgradeLevel);
                ExpValue = (itemdata.ItemUpgradeExp + (mainmaxExp / mainmaxLevel) * itemdata.ItemUpgradeLevel);
                // Gold is taken from the second underscore field of the reply.
                GameInformation.PlayerGold = int.Parse(Gold);
                #endregion
                #region BottomInfomationUpdate
                LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
                BackScreen backScreen = UIScreenManager.Instance.GetActiveScreen("BackPanel") as BackScreen;
                if (lobbyHUDScreen != null)
                {
                    lobbyHUDScreen.InitializeHUDLabels();
                }
                if (backScreen != null)
                {
                    backScreen.InitializePlayerCurrency();
                }
                #endregion
            }
        }
        // Clears the busy flag once the request has been handled.
        UpgradeIng = false;
        yield return null;
    }
    /// <summary>
    /// Empties both slot lists and leaves every material entry null.
    /// </summary>
    void ResetData()
    {
        CheckerAccesory.Clear();
        NoCheckerAccesory.Clear();

        for (int i = 0; i < MaterialAccessoryItems.Length; i++)
        {
            MaterialAccessoryItems[i] = new AccessoryItem();
        }
        System.Array.Clear(MaterialAccessoryItems, 0, MaterialAccessoryItems.Length);
    }
    /// <summary>
    /// Fills the normal-tab materials automatically. Candidates are unequipped, unenhanced
    /// accessories other than the main item, grouped by grade. Only Normal and Rare candidates are
    /// used, Normal first, and the first ten are tried. SubItemSet stops accepting once ten
    /// pictures are filled or ExpValue reaches mainmaxExp.
    /// </summary>
    IEnumerator AutoEnrollment()
    {
        System.Collections.Generic.List<AccessoryItem> normal = InventoryDataHandler.Instance.AccessoryItemsSlot.FindAll(x => x.Grade == AccessoryItem.AccessoryGrade.Normal
        && x.Status != AccessoryItem.ItemStatus.EQUIPPED && x.InventoryID != itemdata.InventoryID && x.ItemUpgradeLevel<1);

        System.Collections.Generic.List<AccessoryItem> rare = InventoryDataHandler.Instance.AccessoryItemsSlot.FindAll(x => x.Grade == AccessoryItem.AccessoryGrade.Rare
        && x.Status != AccessoryItem.ItemStatus.EQUIPPED && x.InventoryID != itemdata.InventoryID && x.ItemUpgradeLevel < 1);

        System.Collections.Generic.List<AccessoryItem> unique = InventoryDataHandler.Instance.AccessoryItemsSlot.FindAll(x => x.Grade == AccessoryItem.AccessoryGrade.Unique
        && x.Status != AccessoryItem.ItemStatus.EQUIPPED && x.InventoryID != itemdata.InventoryID && x.ItemUpgradeLevel < 1);
        // With no unenhanced Normal or Rare candidates, the player is offered every unequipped
        // Normal, Rare and Unique accessory, enhanced ones included, through a confirmation panel
        // flagged IsAutoAccessory_in_Unique. The loop below then has nothing to add.
        if (normal.Count == 0 && rare.Count == 0)
        {
            UIScreenManager.Instance.Show("DynamicYesNoConfirmationPanel", string.Empty);
            DynamicYesNoConfirmationScreen panel = UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen;
            System.Collections.Generic.List<AccessoryItem> normali = InventoryDataHandler.Instance.AccessoryItemsSlot.FindAll(x => x.Grade == AccessoryItem.AccessoryGrade.Normal
            && x.Status != AccessoryItem.ItemStatus.EQUIPPED && x.InventoryID != itemdata.InventoryID);
            System.Collections.Generic.List<AccessoryItem> rarei = InventoryDataHandler.Instance.AccessoryItemsSlot.FindAll(x => x.Grade == AccessoryItem.AccessoryGrade.Rare
            && x.Status != AccessoryItem.ItemStatus.EQUIPPED && x.InventoryID != itemdata.InventoryID);
            System.Collections.Generic.List<AccessoryItem> uniquei = InventoryDataHandler.Instance.AccessoryItemsSlot.FindAll(x => x.Grade == AccessoryItem.AccessoryGrade.Unique
            && x.Status != AccessoryItem.ItemStatus.EQUIPPED && x.InventoryID != itemdata.InventoryID);
            System.Collections.Generic.List<AccessoryItem> firstComposition = new System.Collections.Generic.List<AccessoryItem>();
            firstComposition.AddRange(normali);
            firstComposition.AddRange(rarei);
            firstComposition.AddRange(uniquei);
            panel.uniqueAccessory = firstComposition;
            panel.IsAutoAccessory_in_Unique = true;
            panel.InitializeMessage("It is a high grade or enhanced ornament.", "Would you like to use it as a material?");
        }

        // The filters above already exclude the main item, so these lookups find nothing, and
        // removing null leaves the lists unchanged.
        if (itemdata.Grade == AccessoryItem.AccessoryGrade.Normal)
        {
            normal.Remove(normal.Find(x => x.InventoryID == itemdata.InventoryID));
        }
        else if (itemdata.Grade == AccessoryItem.AccessoryGrade.Rare)
        {
            rare.Remove(rare.Find(x => x.InventoryID == itemdata.InventoryID));
        }
        else if (itemdata.Grade == AccessoryItem.AccessoryGrade.Unique)
        {
            unique.Remove(unique.Find(x => x.InventoryID == itemdata.InventoryID));
        }
            
        // Rare candidates are appended after Normal ones, so with 4 Normal and 8 Rare the loop
        // tries the 4 Normal and the first 6 Rare.
        normal.AddRange(rare);
        InventorySystemScreen inventorySystem = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
        for (int iCnt = 0; iCnt < 10; iCnt++)
        {
            AccessoryItem item = null;
            if (iCnt < normal.Count)
            {
                item = normal[iCnt];
            }
            else
            {
                continue;
            }
            if (SubItemSet(item))
            {
                // Each accepted material's slot is registered as in a manual tap; an exception
                // here is ignored and the material stays placed.
                try
                {
                    int slot = item.SlotIndex;
                    CheckerAccesory.Add(slot);
                    NoCheckerAccesory.Remove(NoCheckerAccesory.Find(x => x == slot));
                                        
                }catch
                {
                }
            }
        }
        yield return null;
    }
    /// <summary>
    /// Clears the current tab synchronously up to its final yield. It shows a background sprite in
    /// the main picture, drops itemdata, and empties the ten material entries and pictures.
    /// </summary>
    IEnumerator TabReset()
    {
        m_Itemimage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(Const.ASSET_BUNDLE_URL + "innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, "inner bg 11");
        if (itemdata != null)
        {
            itemdata.Itemsprite = null;
            itemdata = null;
        }

        if (inventorySystem == null)
        {
            inventorySystem = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
        }

        for (int iCnt = 0; iCnt < MaterialAccessoryItems.Length; iCnt++)
        {
            MaterialAccessoryItems[iCnt] = new AccessoryItem();
            m_MaterialItemImage[iCnt].sprite = null;
            m_MaterialItemImage[iCnt].color = Color.clear;
        }
        UltimateItemBackgroundImage.sprite = null;
        UltimateItemBackgroundImage.color = Color.clear;
        foreach (var item in m_MaterialbackgroundImage)
        {
            item.sprite = null;
            item.color = Color.clear;
        }

        // Registered slots are set EMPTY in the inventory list before CheckerAccesory is cleared,
        // because this loop reads it; slots that cannot be found are skipped by the catch.
        for(int iCnt = 0; iCnt < CheckerAccesory.Count; iCnt++)
        {
            try
            {
                inventorySystem.InventorySlotList.Find(x => x.AccessoryItemData.SlotIndex == CheckerAccesory[iCnt]).AccessoryItemData.Status = AccessoryItem.ItemStatus.EMPTY;
            }
            catch (System.Exception)
            {
            }
        }
        // InitChecker and ResetCheckList are inherited. After them, the lists, inumber, bar and
        // texts are zeroed.
        InitChecker();
        CheckerAccesory.Clear();
        ResetCheckList();
        NoCheckerAccesory.Clear();
        inumber = 0;
        m_ScrollBar.fillAmount = 0;
        m_ItemNameText.text = string.Empty;
        m_UpgradeExpText.text = string.Empty;

        yield return null;
    }
    /// <summary>
    /// Stores the new gold and refreshes the HUD and back-panel currency labels if those screens
    /// are active.
    /// </summary>
    void Goldupdate(int gold)
    {
        GameInformation.PlayerGold = gold;
        LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
        BackScreen backScreen = UIScreenManager.Instance.GetActiveScreen("BackPanel") as BackScreen;
        if (lobbyHUDScreen != null)
        {
            lobbyHUDScreen.InitializeHUDLabels();
        }
        if (backScreen != null)
        {
            backScreen.InitializePlayerCurrency();
        }
    }

    //강화 성공시 강화된 수치 재실행해주는 부분
    void EquipmentAccessory(string[] datas)
    {
        // Writes a normal upgrade's result into an equipped copy of the item; datas holds level,
        // experience and option value as strings. The necklace, first ring and second ring are
        // checked by ItemId and AccessoryType. On a match, AccessoryBonuses is called with the old
        // value and false, the fields are updated, AccessoryBonuses is called with the new value
        // and true for ATK, DEF, HP or MP, and an open equipment screen is refreshed.
        EquipmentScreen equipment = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
        if (EquipmentDataHandlerVer2.Instance.NecklaceSlot.NecklaceData.ItemId == itemdata.ItemId && EquipmentDataHandlerVer2.Instance.NecklaceSlot.NecklaceData.AccessoryType == itemdata.AccessoryType)
        {

            var equippedAccessory = EquipmentDataHandlerVer2.Instance.NecklaceSlot.NecklaceData;
            GameStatsInfo gamestatsinfo = new GameStatsInfo();
            gamestatsinfo.AccessoryBonuses(equippedAccessory.MainOption.OptionKinds, equippedAccessory.MainOption.Value, false);
            equippedAccessory.ItemUpgradeLevel = int.Parse(datas[0]);
            equippedAccessory.ItemUpgradeExp = int.Parse(datas[1]);
            equippedAccessory.MainOption.Value = int.Parse(datas[2]);
            switch (itemdata.MainOption.OptionKinds)
            {
                case AccessoryItem.ItemOptions.ATK:
                    gamestatsinfo.AccessoryBonuses(AccessoryItem.ItemOptions.ATK, equippedAccessory.MainOption.Value, true);
                    break;
                case AccessoryItem.ItemOptions.DEF:
                    gamestatsinfo.AccessoryBonuses(AccessoryItem.ItemOptions.DEF, equippedAccessory.MainOption.Value, true);
                    break;
                case AccessoryItem.ItemOptions.HP:
                    gamestatsinfo.AccessoryBonuses(AccessoryItem.ItemOptions.HP, equippedAccessory.MainOption.Value, true);
                    break;
                case AccessoryItem.ItemOptions.MP:
                    gamestatsinfo.AccessoryBonuses(AccessoryItem.ItemOptions.MP, equippedAccessory.MainOption.Value, true);
                    break;
            }
            if (equipment != null)
            {
                equipment.SetEquipmentScreen(false);
            }
        }
        else if (EquipmentDataHandlerVer2.Instance.Ring1Slot.Ring1Data.ItemId == itemdata.ItemId && EquipmentDataHandlerVer2.Instance.Ring1Slot.Ring1Data.AccessoryType == itemdata.AccessoryType)
        {
            var equippedAccessory = EquipmentDataHandlerVer2.Instance.Ring1Slot.Ring1Data;
            GameStatsInfo gamestatsinfo = new GameStatsInfo();
            gamestatsinfo.AccessoryBonuses(equippedAccessory.MainOption.OptionKinds, equippedAccessory.MainOption.Value, false);
            equippedAccessory.ItemUpgradeLevel = int.Parse(datas[0]);
            equippedAccessory.ItemUpgradeExp = int.Parse(datas[1]);
            equippedAccessory.MainOption.Value = int.Parse(datas[2]);
            switch (itemdata.MainOption.OptionKinds)
            {
                case AccessoryItem.ItemOptions.ATK:
                    gamestatsinfo.AccessoryBonuses(AccessoryItem.ItemOptions.ATK, equippedAccessory.MainOption.Value, true);
                    break;
                case AccessoryItem.ItemOptions.DEF:
                    gamestatsinfo.AccessoryBonuses(AccessoryItem.ItemOptions.DEF, equippedAccessory.MainOption.Value, true);
                    break;
                case AccessoryItem.ItemOptions.HP:
                    gamestatsinfo.AccessoryBonuses(AccessoryItem.ItemOptions.HP, equippedAccessory.MainOption.Value, true);
                    break;
                case AccessoryItem.ItemOptions.MP:
                    gamestatsinfo.AccessoryBonuses(AccessoryItem.ItemOptions.MP, equippedAccessory.MainOption.Value, true);
                    break;
            }
            if (equipment != null)
            {
                equipment.SetEquipmentScreen(false);
            }
        }
        else if (EquipmentDataHandlerVer2.Instance.Ring2Slot.Ring2Data.ItemId == itemdata.ItemId && EquipmentDataHandlerVer2.Instance.Ring2Slot.Ring2Data.AccessoryType == itemdata.AccessoryType)
        {
            var equippedAccessory = EquipmentDataHandlerVer2.Instance.Ring2Slot.Ring2Data;
            GameStatsInfo gamestatsinfo = new GameStatsInfo();
            gamestatsinfo.AccessoryBonuses(equippedAccessory.MainOption.OptionKinds, equippedAccessory.MainOption.Value, false);
            equippedAccessory.ItemUpgradeLevel = int.Parse(datas[0]);
            equippedAccessory.ItemUpgradeExp = int.Parse(datas[1]);
            equippedAccessory.MainOption.Value = int.Parse(datas[2]);
            switch (itemdata.MainOption.OptionKinds)
            {
                case AccessoryItem.ItemOptions.ATK:
                    gamestatsinfo.AccessoryBonuses(AccessoryItem.ItemOptions.ATK, equippedAccessory.MainOption.Value, true);
                    break;
                case AccessoryItem.ItemOptions.DEF:
                    gamestatsinfo.AccessoryBonuses(AccessoryItem.ItemOptions.DEF, equippedAccessory.MainOption.Value, true);
                    break;
                case AccessoryItem.ItemOptions.HP:
                    gamestatsinfo.AccessoryBonuses(AccessoryItem.ItemOptions.HP, equippedAccessory.MainOption.Value, true);
                    break;
                case AccessoryItem.ItemOptions.MP:
                    gamestatsinfo.AccessoryBonuses(AccessoryItem.ItemOptions.MP, equippedAccessory.MainOption.Value, true);
                    break;
            }
            if (equipment != null)
            {
                equipment.SetEquipmentScreen(false);
            }
        }
        else
        {
            // Otherwise the item is looked for on the companion shown in CompanionDetailPanel. The
            // matching amulet or ring is updated both in the slot's own data and in PetItemData.
            CompanionDetailScreen companionDetail = UIScreenManager.Instance.GetActiveScreen("CompanionDetailPanel") as CompanionDetailScreen;
            PetInventorySlot slot = PetInventoryDataHandler.Instance.PetInventorySlotList.Find(x => x.PetItemData.itemID == companionDetail.PetDetailSlot.PetItemData.itemID && x.SlotIndex == companionDetail.PetDetailSlot.SlotIndex);
            if ((slot.AmuletData != null && slot.AmuletData.ItemId == itemdata.ItemId)
               || (slot.PetItemData.AmuletData != null && slot.PetItemData.AmuletData.ItemId == itemdata.ItemId))
            {
                slot.AmuletData.ItemUpgradeLevel = int.Parse(datas[0]);
                slot.AmuletData.ItemUpgradeExp = int.Parse(datas[1]);
                slot.AmuletData.MainOption.Value = int.Parse(datas[2]);
                slot.PetItemData.AmuletData.ItemUpgradeLevel = int.Parse(datas[0]);
                slot.PetItemData.AmuletData.ItemUpgradeExp = int.Parse(datas[1]);
                slot.PetItemData.AmuletData.MainOption.Value = int.Parse(datas[2]);
            }
            else if ((slot.Ring1Data != null && slot.Ring1Data.ItemId == itemdata.ItemId)
               || (slot.PetItemData.Ring1Data != null && slot.PetItemData.Ring1Data.ItemId == itemdata.ItemId))
            {
                slot.Ring1Data.ItemUpgradeLevel = int.Parse(datas[0]);
                slot.Ring1Data.ItemUpgradeExp = int.Parse(datas[1]);
                slot.Ring1Data.MainOption.Value = int.Parse(datas[2]);
                slot.PetItemData.Ring1Data.ItemUpgradeLevel = int.Parse(datas[0]);
                slot.PetItemData.Ring1Data.ItemUpgradeExp = int.Parse(datas[1]);
                slot.PetItemData.Ring1Data.MainOption.Value = int.Parse(datas[2]);
            }
            else if ((slot.Ring2Data != null && slot.Ring2Data.ItemId == itemdata.ItemId)
                || (slot.PetItemData.Ring2Data != null && slot.PetItemData.Ring2Data.ItemId == itemdata.ItemId))
            {
                slot.Ring2Data.ItemUpgradeLevel = int.Parse(datas[0]);
                slot.Ring2Data.ItemUpgradeExp = int.Parse(datas[1]);
                slot.Ring2Data.MainOption.Value = int.Parse(datas[2]);
                slot.PetItemData.Ring2Data.ItemUpgradeLevel = int.Parse(datas[0]);
                slot.PetItemData.Ring2Data.ItemUpgradeExp = int.Parse(datas[1]);
                slot.PetItemData.Ring2Data.MainOption.Value = int.Parse(datas[2]);
            }
        }
    }
    #endregion

    #endregion
    #region BottomButton
    /// <summary>
    /// Return path when the screen was opened from EquipmentPanel. It releases the materials and
    /// relabels slots, force-hides this screen by name, and shows the spawn and player views again.
    /// </summary>
    public void ConvenienceUpgradeBack()
    {
        InventorySystemScreen inventorySystem = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
        AccessorySetting(inventorySystem);
        UIScreenManager.Instance.ForceHide("BlacksmithAccessoryUpgrade");
        EquipmentScreen equipment = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
        equipment.ShowSpawn();
        equipment.ShowPlayer();
    }
    #endregion
    /// <summary>
    /// Runs the base back handling first, then this screen's own OnBack.
    /// </summary>
    public override void OnBackButtonRun() {
        base.OnBackButtonRun();
        OnBack();
    }
}
