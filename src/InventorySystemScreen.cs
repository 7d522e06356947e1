/*
 * Runs the inventory grid: the slot views show one sixteen-slot page of a cached category list
 * (weapons, armor, accessories, consumable items, materials or armor costumes), and a change
 * button swaps the three category tabs between an equipment set and an etc. set. Tab and arrow
 * handlers pass tutorial and open-panel gates, set pageCounter and the page labels, and then start
 * one Initialize coroutine. Each coroutine clears the visible slots and records its category in
 * the open-tab flags. It fetches its category from the server when InventoryDataHandler's
 * FirstLoad flag for it is false, then copies the cached entries at offset 16 × (pageCounter − 1)
 * into the views and draws their icons, grades and counts. Finally it dims slots already placed in
 * an open blacksmith or trade panel and closes the loading panels, and the arrows and
 * CloseBundleSellScreen later read the open-tab flags to redraw the same category.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using System.Collections.Generic;
using CustomDebug;

/// <summary>
/// Extends ActiveScreen's Show, OnBack and OnBackButtonRun, and exposes the visible slots, the page
/// counter and the open-tab flags through public properties.
/// </summary>
public class InventorySystemScreen : ActiveScreen
{
    /// <summary>
    /// Bulk sell overlay; while its GameObject is active, every tab initializer hands it the
    /// refilled slot list through ChangeSlotColorForInitTab so it can recolor the slots.
    /// </summary>
    [SerializeField]
    InventoryBundleSellScreen inventoryBundleSellScreen;
    /// <summary>
    /// Set in Show to the Md5Sum of UserIDRandNumber, then CharacterPlayer as text, then passcode,
    /// concatenated in that order.
    /// </summary>
    string code;
    [SerializeField]
    string passcode;

    public GameObject dimLock;

    /// <summary>
    /// Chooses which categories the first three tab buttons stand for: false means weapons, armor
    /// and accessories, and true means items, materials and costumes. The tab click handlers route
    /// on it, and the weapon, armor and accessory initializers set it back to false when they draw.
    /// </summary>
    bool changeButtonClick;

    public InventoryBundleSellScreen InventoryBundleSellScreen { get { return inventoryBundleSellScreen;} }

    #region Message Overlay
    
    /// <summary>
    /// Hint overlay. Show hides it at once outside the blacksmith panel and again after three
    /// seconds, unless m_bMessagePopupWindow was cleared before Show ran.
    /// </summary>
    [Space(10)]
    [Header("HINT CONTAINER")]
    [SerializeField]
    private Image messageOverlay;
    [SerializeField]
    private Text messageLabel;
    public Image MessageOverlay
    {
        get { return messageOverlay; }
    }
    public Text MessageLabel
    {
        get { return messageLabel; }
    }
    #endregion

    #region Inventory Details

    /// <summary>
    /// The slot views on screen. Each initializer fills entry i from cached entry i + 16 ×
    /// (pageCounter − 1), and the marking code treats indexes 0 to 15 as the current page.
    /// </summary>
    [Space(10)]
    [Header("INVENTORY SLOTS", order = 0)]
    [SerializeField]
	private List<InventorySlot> inventorySlotList;

    public List<InventorySlot> InventorySlotList
    {
        get { return inventorySlotList; }
        set { inventorySlotList = value; }
    }

    /// <summary>
    /// Cleared by every initializer and by OnBack, so a selection does not outlive a redraw or the
    /// screen closing.
    /// </summary>
    [SerializeField]
    InventorySlot currentSlot;

    public string openSlot = "OPENED";
    public string fullSlot = "FULL";

    #endregion

    #region Page Indicator

    [SerializeField]
    Text pageNumeratorLabel;
    [SerializeField]
    Text pageDenominatorLabel;

    public Text PageNumeratorLabel
    {
        get
        {
            return pageNumeratorLabel;
        }

        set
        {
            pageNumeratorLabel = value;
        }
    }

    /// <summary>
    /// Pages are 1-based; the left arrow clamps to this value and every tab click resets the page
    /// to it.
    /// </summary>
    int MIN_INVENTORY_PAGE_INT = 1;

    /// <summary>
    /// Current 1-based page. Its offset 16 × (pageCounter − 1) maps a visible slot onto the cached
    /// list; for example, page 3 shows cached entries 32 to 47.
    /// </summary>
    [Space(10)]
    [Header("PAGE INDICATORS and BUTTONS", order = 1)]
    [SerializeField]
    int pageCounter = 1;

    [SerializeField]
    Button leftArrowButton;
    [SerializeField]
    Button rightArrowButton;

    #endregion

    #region Inventory Tabs

    /// <summary>
    /// OnRestTabButtonClick reads entry 0 and toggles entries 0 and 1 against each other, so at
    /// least two entries are needed.
    /// </summary>
    [Space(10)]
    [Header("INVENTORY TABS", order = 2)]
    public GameObject[] buttonTabs;
    /// <summary>
    /// The tab that is showing is made non-interactable so it cannot be pressed again. ResetButtons
    /// makes all four tabs pressable before a handler disables its own tab.
    /// </summary>
    public Button FirstTabButton;

    public Button SecondTabButton;

    public Button ThirdTabButton;
    public Button ChangeTabButton;

    public Button gemStoneTabButton;
    #endregion
    #region Inventory Texts Buttons
    [Space(10)]
    [Header("INVENTORY TEXT", order = 2)]
    public Text FirstTabText;

    public Text SecondTabText;

    public Text ThirdTabText;
    public Text ChangeTabText;
    #endregion
    #region Inventory Tab Checkers

    /// <summary>
    /// Each initializer clears these flags with ResetTabs and then sets its own, so afterwards only
    /// that category's flag is true. The arrow handlers and CloseBundleSellScreen test them in
    /// order to redraw the open category.
    /// </summary>
    bool isWeaponTabOpen = false;
    bool isArmorTabOpen = false;
    bool isItemsTabOpen = false;
    bool isJewelsTabOpen = false;
    bool isMaterialsTabOpen = false;
    bool isAccessoryTabOpen = false;
    bool isCostumeTabOpen = false;


    /// <summary>
    /// Copied from InitializeMaterialsTab's arguments, so together these flags tell whether the
    /// material tab was last opened for fusion or for the advance panel; any call without arguments
    /// sets both back to false.
    /// </summary>
    [SerializeField]
    bool isFusionActive = false;
    [SerializeField]
    bool isAdvanceActive = false;

    public bool IsFusionActive
    {
        get
        {
            return isFusionActive;
        }

        set
        {
            isFusionActive = value;
        }
    }

    public bool IsAdvanceActive
    {
        get
        {
            return isAdvanceActive;
        }

        set
        {
            isAdvanceActive = value;
        }
    }

    /// <summary>
    /// OpenArmorTab, OpenItemTab and OpenAccessoryTab are set to true by the armor, costume, item
    /// and accessory initializers and by LoadItemInventoryData; nothing in this class sets them
    /// back to false.
    /// </summary>
    public bool OpenArmorTab = false;
    public bool OpenItemTab = false;
    public bool OpenMaterialTab = false;
    public bool OpenAccessoryTab = false;

    #endregion

    public GameObject ItemCheckerGroup;

    int loadingcount;
    InventoryDataHandler.InventoryType sortingtype;

    /// <summary>
    /// GetComponentsInChildren&lt;Transform&gt;() returns the group's own Transform along with
    /// those of its active descendants, so the group object is deactivated too. Children that are
    /// already inactive are not in the result and are left as they are.
    /// </summary>
    public void ResetItemCheckerGroup()
    {
        Transform[] allChildren = ItemCheckerGroup.GetComponentsInChildren<Transform>();
        foreach(Transform obj in allChildren)
        {
            obj.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Static, so every instance shares one list. InitializeAccessoryTab indexes it in step with
    /// the cached accessory slots to decide which slots show CompanionText, and while it is empty
    /// that method skips drawing the slot contents.
    /// </summary>
    public static List<AccessoryItem> accessoryItems = new List<AccessoryItem>();
    /// <summary>
    /// Static switch read by Show. Show sets it back to true at its end, so clearing it beforehand
    /// suppresses the overlay handling for the next Show only.
    /// </summary>
    public static bool m_bMessagePopupWindow = true;
    /// <summary>
    /// Registers SetActiveFalse in m_dicFunc under the key "SetActiveFalse" so the overlay-hiding
    /// action can be looked up by that name. The dictionary is created fresh on the line before, so
    /// the Add cannot meet a duplicate key.
    /// </summary>
    void Awake()
    {
        m_dicFunc = new Dictionary<string, Action>();
        m_dicFunc.Add("SetActiveFalse", SetActiveFalse);
    }

    public void SetActiveFalse()
    {
        MessageOverlay.gameObject.SetActive(false);
    }

    /// <summary>
    /// Makes all four tab buttons pressable; the handlers call it and then disable the tab they
    /// open. It changes only interactable, not the dark tint that the trade paths set on a tab's
    /// Image.
    /// </summary>
    public void ResetButtons()
    {
        FirstTabButton.interactable = true;
        SecondTabButton.interactable = true;
        ThirdTabButton.interactable = true;
        ChangeTabButton.interactable = true;
    }

    /// <summary>
    /// Moves back one page and redraws the open category from the cache.
    /// </summary>
    public void OnLeftArrowButtonClick()
    {
        // No paging is allowed before the inventory tutorial ends.
        if(!GameInformation.IsInventoryTutorialDone)
        {
            return;
        }

        // While the equipment-upgrade tutorial is unfinished, paging is blocked when the
        // hand-tutorial panel is open and in its start, back or upgrade-starting state. With no
        // hand-tutorial panel open, paging goes ahead.
        if(!GameInformation.IsUpgradeEquipmentTutorialDone)
        {
            HandTutorialScreen tutScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
            if(tutScreen != null)
            {
                if(tutScreen.canStart == true || tutScreen.canBack == true || tutScreen.isUpgradeTutorialStarting == true)
                {
                    return;
                }
            }
        }
        
        SoundManager.Instance.PlaySFX("ButtonTap");

        // The counter is decremented first and undone at the floor. On page 1 it drops to 0, is
        // set back to 1, and the method returns without a redraw or a label change.
        pageCounter--;

        if(pageCounter < MIN_INVENTORY_PAGE_INT)
        {
            pageCounter = MIN_INVENTORY_PAGE_INT;
            return;
        }

        // Every branch except weapons sets its category's FirstLoad flag to true before redrawing,
        // so the initializer takes the new page from the cached list instead of calling the
        // server. Passing isArrowButton true keeps the equipment panel from being rebuilt on each
        // page turn.
        if (isWeaponTabOpen)
        {
            EquipmentScreen equipmentPanel = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
            if (equipmentPanel != null && equipmentPanel.isCostume == true)
            {
            }
            else
            {
                StartCoroutine(InitializeWeaponTab(false, true));
            }
        }
        else if (isArmorTabOpen)
        {
            // With the equipment panel in costume mode, the armor tab pages through the costume
            // list instead of armor.
            EquipmentScreen equipmentPanel = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
            if (equipmentPanel != null && equipmentPanel.isCostume == true)
            {
                InventoryDataHandler.Instance.FirstLoadArmorCostume = true;
                StartCoroutine(InitializeArmorCostume(false, true));
            }
            else
            {
                InventoryDataHandler.Instance.FirstLoadArmor = true;
                StartCoroutine(InitializeArmorTab(false, true));
            }
        }
        else if (isItemsTabOpen)
        {
            InventoryDataHandler.Instance.FirstLoadItem = true;
            StartCoroutine(InitializeItemTab());
        }
        else if (isMaterialsTabOpen)
        {
            InventoryDataHandler.Instance.FirstLoadMaterial = true;
            StartCoroutine(InitializeMaterialsTab(false, false));
        }
        else if (isCostumeTabOpen)
        {
            InventoryDataHandler.Instance.FirstLoadArmorCostume = true;
            StartCoroutine(InitializeArmorCostume(false, true));
        }
        else if (isAccessoryTabOpen)
        {
            InventoryDataHandler.Instance.FirstLoadAccessory = true;
            StartCoroutine(InitializeAccessoryTab());
        }

        // Reached after a redraw branch or when no category flag is set; the label then shows the
        // new page number.
        pageNumeratorLabel.text = pageCounter.ToString();
    }

    /// <summary>
    /// Moves forward one page. The last page for each category is its unlocked slot count divided
    /// by 16 with integer division.
    /// </summary>
    public void OnRightArrowButtonClick()
    {
        if(!GameInformation.IsInventoryTutorialDone)
        {
            return;
        }

        if(!GameInformation.IsUpgradeEquipmentTutorialDone)
        {
            HandTutorialScreen tutScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
            if(tutScreen != null)
            {
                if(tutScreen.canStart == true || tutScreen.canBack == true || tutScreen.isUpgradeTutorialStarting == true)
                {
                    return;
                }
            }
        }

        SoundManager.Instance.PlaySFX("ButtonTap");

        // The counter is incremented before the cap check. With Weapon_UnlockInventory_Count 48
        // the last page is 48 / 16 = 3, so a click on page 3 makes 4, is set back to 3, and
        // returns without a redraw or a label change.
        pageCounter++;

        // Fetched once here because both the weapon branch and the armor branch need to know
        // whether the equipment panel is in costume mode.
        EquipmentScreen equipmentPanel =
                UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;

        // Weapons also go through the cache here, because FirstLoadWeapon is set to true before
        // the redraw.
        if (isWeaponTabOpen)
        {
            if (pageCounter > (GameInformation.Weapon_UnlockInventory_Count / 16))
            {
                pageCounter = (GameInformation.Weapon_UnlockInventory_Count / 16);
                return;
            }

            if ( equipmentPanel != null && equipmentPanel.isCostume == true)
            {
            }
            else
            {
                InventoryDataHandler.Instance.FirstLoadWeapon = true;
                StartCoroutine(InitializeWeaponTab(false, true));

            }
        }
        else if (isArmorTabOpen)
        {
            if (pageCounter > (GameInformation.Armor_UnlockInventory_Count / 16))
            {
                pageCounter = (GameInformation.Armor_UnlockInventory_Count / 16);
                return;
            }

            // As with the left arrow, costume mode turns armor paging into costume paging.
            if (equipmentPanel != null && equipmentPanel.isCostume == true)
            {
                InventoryDataHandler.Instance.FirstLoadArmorCostume = true;
                StartCoroutine(InitializeArmorCostume(false, true));
            }
            else
            {        
                InventoryDataHandler.Instance.FirstLoadArmor = true;
                StartCoroutine(InitializeArmorTab(false, true));
            }
        }
        else if (isItemsTabOpen)
        {
            if (pageCounter > (GameInformation.Consumables_UnlockInventory_Count / 16))
            {
                pageCounter = (GameInformation.Consumables_UnlockInventory_Count / 16);
                return;
            }

            InventoryDataHandler.Instance.FirstLoadItem = true;
            StartCoroutine(InitializeItemTab());
        }
        else if (isMaterialsTabOpen)
        {
            if (pageCounter > (GameInformation.Material_UnlockInventory_Count / 16))
            {   
                pageCounter = (GameInformation.Material_UnlockInventory_Count / 16);
                return;
            }

            InventoryDataHandler.Instance.FirstLoadMaterial = true;
            StartCoroutine(InitializeMaterialsTab(false, false));
        }
        else if (isCostumeTabOpen)
        {
            if (pageCounter > (GameInformation.Costum_UnlockInventory_Count / 16))
            {
                pageCounter = (GameInformation.Costum_UnlockInventory_Count / 16);
                return;
            }
            InventoryDataHandler.Instance.FirstLoadArmorCostume = true;
            StartCoroutine(InitializeArmorCostume(false, true));
        }
        else if (isAccessoryTabOpen)
        {
            if (pageCounter > (GameInformation.Accessory_UnlockInventory_Count/16))
            {
                pageCounter = (GameInformation.Accessory_UnlockInventory_Count/16);
                return;
            }

            InventoryDataHandler.Instance.FirstLoadAccessory = true;
            StartCoroutine(InitializeAccessoryTab());
        }

        // Shows the new page once a branch has started its redraw.
        pageNumeratorLabel.text = pageCounter.ToString();
    }

    /// <summary>
    /// Opens the weapon tab at page 1 and switches the equipment panel back to equipment mode.
    /// </summary>
    public void OnWeaponTabButtonClick()
    {
        EquipmentScreen equipmentPanel = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;

        // This tab is gated by TutorialDone(), while the arrows and the material and costume tabs
        // test IsInventoryTutorialDone.
        if ( !GameInformation.TutorialDone() )
        {
            return;
        }

        // Same hand-tutorial gate as the arrows.
        if(!GameInformation.IsUpgradeEquipmentTutorialDone)
        {
            HandTutorialScreen tutScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
            if(tutScreen != null)
            {
                if(tutScreen.canStart == true || tutScreen.canBack == true || tutScreen.isUpgradeTutorialStarting == true)
                {
                    return;
                }
            }
        }

        SoundManager.Instance.PlaySFX("ButtonTap");

        // The page count is the number of unlocked weapon slots divided by 16 and rounded down, so
        // 40 slots show 2.
        pageDenominatorLabel.text = (GameInformation.Weapon_UnlockInventory_Count / 16).ToString();

        // Any tab switch starts at the first page of its category.
        pageCounter = MIN_INVENTORY_PAGE_INT;

        ResetButtons();
        FirstTabButton.interactable = false;

        pageNumeratorLabel.text = pageCounter.ToString();

        // Takes the equipment panel out of costume mode and restores its equipment buttons before
        // the tab is drawn.
        if(equipmentPanel != null)
        {
            equipmentPanel.isCostume = false;
            equipmentPanel.ResetButton();
            equipmentPanel.SetEquipmentButtonInteratable();
        }

        if ( equipmentPanel != null && equipmentPanel.isCostume == true)
        {
            ResetTabs();
            isWeaponTabOpen = true;
        }
        else
        {
            StartCoroutine(InitializeWeaponTab());
        }
    }

    /// <summary>
    /// Opens the armor tab at page 1. During the inventory tutorial this tap is also the step that
    /// advances the hand tutorial.
    /// </summary>
    public void OnArmorTabButtonClick()
    {
        EquipmentScreen equipmentPanel = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;

        // Before the inventory tutorial ends, the tab works only when the hand-tutorial panel is
        // open and its canPressArmor is set. The tap then closes and reopens that panel and moves
        // its hand to the next lobby position before loading armor.
        if (!GameInformation.IsInventoryTutorialDone)
        {
            HandTutorialScreen tutScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
            if(tutScreen == null)
            {
                return;
            }
            else
            {
                if(tutScreen.canPressArmor == false)
                {
                    return;
                }

                tutScreen.OnBack();
                UIScreenManager.Instance.Show("HandTutorialPanel");
                HandTutorialScreen newTutScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
                newTutScreen.LobbyFourthPosition();
            }
        }

        // Same upgrade-tutorial gate as the other tabs.
        if(!GameInformation.IsUpgradeEquipmentTutorialDone)
        {
            HandTutorialScreen tutScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
            if(tutScreen != null)
            {
                if(tutScreen.canStart == true || tutScreen.canBack == true || tutScreen.isUpgradeTutorialStarting == true)
                {
                    return;
                }
            }
        }


        SoundManager.Instance.PlaySFX("ButtonTap");

        pageDenominatorLabel.text = (GameInformation.Armor_UnlockInventory_Count / 16).ToString();

        pageCounter = MIN_INVENTORY_PAGE_INT;

        ResetButtons();
        SecondTabButton.interactable = false;

        pageNumeratorLabel.text = pageCounter.ToString();

        // Unlike the weapon tab, only SetEquipmentButtonInteratable is called here; ResetButton is
        // not.
        if(equipmentPanel != null)
        {
            equipmentPanel.isCostume = false;
            equipmentPanel.SetEquipmentButtonInteratable();
        }

        if ( equipmentPanel != null && equipmentPanel.isCostume == true)
        {
            StartCoroutine(InitializeArmorCostume());
        }
        else
        {
            StartCoroutine(InitializeArmorTab());
        }
    }

    /// <summary>
    /// Opens the accessory tab at page 1 unless the upgrade or fusion blacksmith panel is open.
    /// </summary>
    public void OnAccessoryTabButtonClick()
    {
        if(!GameInformation.TutorialDone())
        {
            return;
        }

        EquipmentScreen equipmentPanel = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;

        if(!GameInformation.IsUpgradeEquipmentTutorialDone)
        {
            HandTutorialScreen tutScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
            if(tutScreen != null)
            {
                if(tutScreen.canStart == true || tutScreen.canBack == true || tutScreen.isUpgradeTutorialStarting == true)
                {
                    return;
                }
            }
        }


        // While the upgrade or fusion panel is open the tap is ignored, before any sound plays.
        BlacksmithUpgradeEquipmentScreen blacksmithUpgradeInventory = UIScreenManager.Instance.GetActiveScreen("BlacksmithUpgradeEquipmentPanel") as BlacksmithUpgradeEquipmentScreen;
        BlacksmithFusionScreen blacksmithFusionSystem = UIScreenManager.Instance.GetActiveScreen("BlacksmithFusionSystemPanel") as BlacksmithFusionScreen;

        if(blacksmithUpgradeInventory != null)
        {
            return;
        }

        if(blacksmithFusionSystem != null)
        {
            return;
        }

        pageDenominatorLabel.text = (GameInformation.Accessory_UnlockInventory_Count / 16).ToString();

        SoundManager.Instance.PlaySFX("ButtonTap");

        pageCounter = MIN_INVENTORY_PAGE_INT;

        ResetButtons();
        ThirdTabButton.interactable = false;

        pageNumeratorLabel.text = pageCounter.ToString();

        if(equipmentPanel != null)
        {
            equipmentPanel.isCostume = false;
            equipmentPanel.SetEquipmentButtonInteratable();
        }

        // A sale recorded on AchievementNotification clears FirstLoadItem and the sale flag, so
        // the item list is fetched again the next time the item tab is drawn.
        if(AchievementNotification.achievementNotification.isSoldItem)
        {
            InventoryDataHandler.Instance.FirstLoadItem = false;
            AchievementNotification.achievementNotification.isSoldItem = false;
        }

        StartCoroutine(InitializeAccessoryTab());
    }

    /// <summary>
    /// Opens the consumable item tab, or forwards to the second tab while the fusion panel is open.
    /// </summary>
    public void OnItemTabButtonClick()
    {
        if (!GameInformation.TutorialDone())
            return;
        EquipmentScreen equipmentPanel = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;

        // The equipment panel leaves costume mode before the gates run, so this happens even when
        // the tap is then blocked.
        if(equipmentPanel !=null)
        {
            equipmentPanel.isCostume = false;
        }

        if(!GameInformation.IsUpgradeEquipmentTutorialDone)
        {
            HandTutorialScreen tutScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
            if(tutScreen != null)
            {
                if(tutScreen.canStart == true || tutScreen.canBack == true || tutScreen.isUpgradeTutorialStarting == true)
                {
                    return;
                }
            }
        }

        // The upgrade panel blocks this tab outright; the fusion panel redirects it instead.
        BlacksmithUpgradeEquipmentScreen blacksmithUpgradeInventory = UIScreenManager.Instance.GetActiveScreen("BlacksmithUpgradeEquipmentPanel") as BlacksmithUpgradeEquipmentScreen;
        BlacksmithFusionScreen blacksmithFusionSystem = UIScreenManager.Instance.GetActiveScreen("BlacksmithFusionSystemPanel") as BlacksmithFusionScreen;

        if(blacksmithUpgradeInventory != null)
        {
            return;
        }

        // With the fusion panel open, the second tab opens instead; whether that is armor or
        // materials depends on changeButtonClick.
        if(blacksmithFusionSystem != null)
        {
            OnSecondTabButtonClick();
            return;
        }
        else
        {
            pageDenominatorLabel.text = (GameInformation.Consumables_UnlockInventory_Count / 16).ToString();

            // A repeat tap while the item tab is open and its data loaded only refreshes the page
            // count and leaves the page where it is.
            if(isItemsTabOpen && InventoryDataHandler.Instance.FirstLoadItem)
            {
                return;
            }

            SoundManager.Instance.PlaySFX("ButtonTap");

            pageCounter = MIN_INVENTORY_PAGE_INT;

            ResetButtons();
            FirstTabButton.interactable = false;

            pageNumeratorLabel.text = pageCounter.ToString();

            if(equipmentPanel != null)
            {
                if(equipmentPanel.isCostume)
                {
                    equipmentPanel.SetCostumeButtonInteratable();
                }
                else
                {
                    equipmentPanel.isCostume = false;
                }
            }

            // A recorded item sale forces a fresh item load, as on the accessory tab.
            if(AchievementNotification.achievementNotification.isSoldItem)
            {
                InventoryDataHandler.Instance.FirstLoadItem = false;
                AchievementNotification.achievementNotification.isSoldItem = false;
            }

            StartCoroutine(InitializeItemTab());
        }
    }

    /// <summary>
    /// Opens the material tab at page 1 and tells the initializer whether the fusion or advance
    /// panel is open.
    /// </summary>
    public void OnMaterialTabButtonClick()
    {
        if(!GameInformation.IsInventoryTutorialDone)
        {
            return;
        }

        EquipmentScreen equipmentPanel = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
        if(equipmentPanel != null)
        {
            equipmentPanel.isCostume = false;
        }

        // Same upgrade-tutorial gate as the other tabs.
        if(!GameInformation.IsUpgradeEquipmentTutorialDone)
        {
            HandTutorialScreen tutScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
            if(tutScreen != null)
            {
                if(tutScreen.canStart == true || tutScreen.canBack == true || tutScreen.isUpgradeTutorialStarting == true)
                {
                    return;
                }
            }
        }

        // Only the upgrade panel blocks this tab; the fusion and advance panels are allowed and
        // change how the tab opens.
        BlacksmithUpgradeEquipmentScreen blacksmithUpgradeInventory = UIScreenManager.Instance.GetActiveScreen("BlacksmithUpgradeEquipmentPanel") as BlacksmithUpgradeEquipmentScreen;

        if(blacksmithUpgradeInventory != null)
        {
            return;
        }

        SoundManager.Instance.PlaySFX("ButtonTap");

        pageDenominatorLabel.text = (GameInformation.Material_UnlockInventory_Count / 16).ToString();

        pageCounter = MIN_INVENTORY_PAGE_INT;

        ResetButtons();
        SecondTabButton.interactable = false;

        pageNumeratorLabel.text = pageCounter.ToString();

        // A recorded material sale clears FirstLoadMaterial and the sale flag, so the materials
        // are fetched from the server again.
        if(AchievementNotification.achievementNotification.isSoldMaterial)
        {
            InventoryDataHandler.Instance.FirstLoadMaterial = false;
            AchievementNotification.achievementNotification.isSoldMaterial = false;
        }

        BlacksmithFusionScreen isFusion    = UIScreenManager.Instance.GetActiveScreen("BlacksmithFusionSystemPanel") as BlacksmithFusionScreen;
        BlacksmithAdvanceScreen isAdvance  = UIScreenManager.Instance.GetActiveScreen("BlacksmithAdvancePanel") as BlacksmithAdvanceScreen;
        if(equipmentPanel != null)
        {
            if(equipmentPanel.isCostume)
            {
                equipmentPanel.SetCostumeButtonInteratable();
            }
            else
            {
                equipmentPanel.isCostume = false;
            }
        }

        // If both panels are open, fusion takes precedence over advance. InitializeMaterialsTab
        // stores the choice in IsFusionActive and IsAdvanceActive.
        if (isFusion != null)
            StartCoroutine(InitializeMaterialsTab(true));
        else if (isAdvance != null)
            StartCoroutine(InitializeMaterialsTab(false, true));
        else
            StartCoroutine(InitializeMaterialsTab());
    }

    /// <summary>
    /// Opens the costume list. It needs the equipment panel and switches that panel into costume
    /// mode.
    /// </summary>
    public void OnCostumeTabButtonClick()
    {
        // isCostumeView is set before any gate, so it stays true even when the tap is then
        // ignored.
        EquipmentScreen equipmentPanel = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
        if(equipmentPanel != null)
        {
            equipmentPanel.isCostumeView = true;
        }

        // Without an equipment panel there is nothing to dress, so the tap ends here.
        if (!GameInformation.IsInventoryTutorialDone || equipmentPanel == null )
        {
            return;
        }

        if(!GameInformation.IsUpgradeEquipmentTutorialDone)
        {
            HandTutorialScreen tutScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
            if(tutScreen != null)
            {
                if(tutScreen.canStart == true || tutScreen.canBack == true || tutScreen.isUpgradeTutorialStarting == true)
                {
                    return;
                }
            }
        }

        BlacksmithUpgradeEquipmentScreen blacksmithUpgradeInventory = UIScreenManager.Instance.GetActiveScreen("BlacksmithUpgradeEquipmentPanel") as BlacksmithUpgradeEquipmentScreen;
        BlacksmithFusionScreen blacksmithFusionSystem = UIScreenManager.Instance.GetActiveScreen("BlacksmithFusionSystemPanel") as BlacksmithFusionScreen;

        if(blacksmithUpgradeInventory != null)
        {
            return;
        }

        if(blacksmithFusionSystem != null)
        {
            return;
        }

        // The sound plays and the page count updates even when the costume tab is already open;
        // only after that does a repeat tap stop without a redraw.
        SoundManager.Instance.PlaySFX("ButtonTap");
        pageDenominatorLabel.text = (GameInformation.Costum_UnlockInventory_Count / 16).ToString();
        if (isCostumeTabOpen)
        {
            return;
        }

        pageCounter = MIN_INVENTORY_PAGE_INT;

        ResetButtons();
        ThirdTabButton.interactable = false;

        pageNumeratorLabel.text = pageCounter.ToString();

        // Setting isCostume to true makes InitializeArmorCostume, which is called without
        // isArrowButton, rebuild the equipment panel through SetEquipmentCostumeScreen.
        if(equipmentPanel != null)
        {
            equipmentPanel.isCostume = true;
        }

        equipmentPanel.SetCostumeButtonInteratable();
        equipmentPanel.ResetEquipmentSlots();
        StartCoroutine(InitializeArmorCostume());
    }

    /// <summary>
    /// Opens weapons in the equipment set or items in the etc. set, depending on changeButtonClick.
    /// </summary>
    public void OnFirstTabButtonClick()
    {
        // Every tab press is ignored while any accessory blacksmith panel checked by
        // AccessoryViewCheck is open.
        if(AccessoryViewCheck())
        {
            return;
        }

        // The sell screen's dismantle tab button is shown in the equipment set and hidden for
        // items, materials and costumes.
        if(!changeButtonClick)
            inventoryBundleSellScreen.Tab_dismantle_button.gameObject.SetActive(true);
        else
            inventoryBundleSellScreen.Tab_dismantle_button.gameObject.SetActive(false);

        
        if(changeButtonClick == false)
        {
            OnWeaponTabButtonClick();
        }
        else
        {
            OnItemTabButtonClick();
        }
    }

    /// <summary>
    /// Opens armor or materials. Afterwards an open advance or fusion panel is moved to the end of
    /// its parent's children, which Unity UI draws last, so that panel stays above the redrawn
    /// inventory.
    /// </summary>
    public void OnSecondTabButtonClick()
    {
        if(AccessoryViewCheck())
        {
            return;
        }

        if(!changeButtonClick)
            inventoryBundleSellScreen.Tab_dismantle_button.gameObject.SetActive(true);
        else
            inventoryBundleSellScreen.Tab_dismantle_button.gameObject.SetActive(false);
        
        if(changeButtonClick == false)
        {
            OnArmorTabButtonClick();
        }
        else
        {
            OnMaterialTabButtonClick();
        }
        BlacksmithAdvanceScreen isAdvance = UIScreenManager.Instance.GetActiveScreen("BlacksmithAdvancePanel") as BlacksmithAdvanceScreen;
        BlacksmithFusionScreen isFusion = UIScreenManager.Instance.GetActiveScreen("BlacksmithFusionSystemPanel") as BlacksmithFusionScreen;
        if (isAdvance != null)
        {     
            isAdvance.transform.SetAsLastSibling();
        }
        else if (isFusion != null)
        {
            isFusion.transform.SetAsLastSibling();
        }
    }

    /// <summary>
    /// Opens accessories or costumes, with the same panel reordering as the second tab.
    /// </summary>
    public void OnThirdTabButtonClick()
    {
        if(AccessoryViewCheck())
        {
            return;
        }

        if(!changeButtonClick)
            inventoryBundleSellScreen.Tab_dismantle_button.gameObject.SetActive(true);
        else
            inventoryBundleSellScreen.Tab_dismantle_button.gameObject.SetActive(false);

        if(changeButtonClick == false)
        {
            OnAccessoryTabButtonClick();
        }
        else
        {
            OnCostumeTabButtonClick();
        }
        BlacksmithAdvanceScreen isAdvance = UIScreenManager.Instance.GetActiveScreen("BlacksmithAdvancePanel") as BlacksmithAdvanceScreen;
        BlacksmithFusionScreen isFusion = UIScreenManager.Instance.GetActiveScreen("BlacksmithFusionSystemPanel") as BlacksmithFusionScreen;
        if (isAdvance != null)
        {     
            isAdvance.transform.SetAsLastSibling();
        }
        else if (isFusion != null)
        {
            isFusion.transform.SetAsLastSibling();
        }
    }

    /// <summary>
    /// Switches the tabs between the equipment set and the etc. set and opens the first tab of the
    /// new set, with limits while the upgrade or trade panels are open.
    /// </summary>
    public void OnChangeTabButtonClick()
    {
        if(AccessoryViewCheck())
        {
            return;
        }
            
        // With the upgrade panel open, the toggle only goes back to the equipment set; a press
        // while already there does nothing.
        BlacksmithUpgradeEquipmentScreen blacksmithUpgradeInventory = UIScreenManager.Instance.GetActiveScreen("BlacksmithUpgradeEquipmentPanel") as BlacksmithUpgradeEquipmentScreen;
        if(blacksmithUpgradeInventory != null)
        {
            if(changeButtonClick)
            {
                changeButtonClick = false;
                OnFirstTabButtonClick();
                ChangeInventoryTabSprite();
                ChangeInventoryTabText();
            }
        }
        else
        {
            TradeScreen tradeScreen = UIScreenManager.Instance.GetActiveScreen("TradePanel") as TradeScreen;
            MyPlayerTradeScreen myPlayerTradeScreen = UIScreenManager.Instance.GetActiveScreen("MyPlayerTradePanel") as MyPlayerTradeScreen;
            // During a trade the third tab (costumes in the etc. set) is disabled. From TradePanel
            // the etc. set opens materials and disables and darkens the item tab; from
            // MyPlayerTradePanel it opens items.
            if(tradeScreen != null || myPlayerTradeScreen != null)
            {
                if(changeButtonClick == false)
                {
                    changeButtonClick = true;

                    if(myPlayerTradeScreen == null)
                    {                
                        OnSecondTabButtonClick();
                        FirstTabButton.interactable = false;
                        FirstTabButton.GetComponent<Image>().color = new Color(0.2f,0.2f,0.2f);
                    }
                    else
                    {
                        OnFirstTabButtonClick();
                    }
                    ThirdTabButton.interactable = false;
                    ChangeInventoryTabSprite();
                    ChangeInventoryTabText();
                }
                else
                {
                    // Going back resets the first tab's tint to white, because that button serves
                    // as the weapon tab again.
                    changeButtonClick = false;
                    OnFirstTabButtonClick();
                    FirstTabButton.GetComponent<Image>().color = new Color(1f,1f,1f);
                    ThirdTabButton.interactable = false;
                    ChangeInventoryTabSprite();
                    ChangeInventoryTabText();
                }
            }
            else
            {             
                // Outside the upgrade and trade panels, each press flips the set and opens its
                // first tab, either weapons or items.
                changeButtonClick = !changeButtonClick;
                OnFirstTabButtonClick();
                ChangeInventoryTabSprite();
                ChangeInventoryTabText();
            }
        }
    }

    /// <summary>
    /// Returns true when any of six accessory blacksmith panels is active (fabrication, material
    /// processing, evolution, upgrade, upgrade success or giving options); the tab handlers then
    /// ignore the press.
    /// </summary>
    private bool AccessoryViewCheck()
    {
        AccessoryFabrication accessoryFabrication = UIScreenManager.Instance.GetActiveScreen("BlacksmithAccessoryFabricationPanel") as AccessoryFabrication;
        MaterialProcessing materialProcessing = UIScreenManager.Instance.GetActiveScreen("BlacksmithMateriaProcessing") as MaterialProcessing;
        AccessoryEvolution accessoryEvolution = UIScreenManager.Instance.GetActiveScreen("BlacksmithAccessoryEvolution") as AccessoryEvolution;
        AccessoryUpgrade accessoryUpgrade = UIScreenManager.Instance.GetActiveScreen("BlacksmithAccessoryUpgrade") as AccessoryUpgrade;
        AccessoryUpgradeSuccess accessoryUpgradeSuccess = UIScreenManager.Instance.GetActiveScreen("BlacksmithUpgradeSuccessPanel") as AccessoryUpgradeSuccess;
        AccessoryGivingOptions accessoryGivingOptions = UIScreenManager.Instance.GetActiveScreen("BlacksmithAccessoryGivingOptions") as AccessoryGivingOptions;
        if(accessoryFabrication != null || materialProcessing != null ||
        accessoryEvolution != null || accessoryUpgrade != null || accessoryUpgradeSuccess != null || accessoryGivingOptions != null )
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Lets other code choose the set directly: it sets changeButtonClick, opens that set's first
    /// tab and redraws the tab sprites and labels.
    /// </summary>
    public void OnChangeTab(bool change)
    {
        changeButtonClick = change;
        OnFirstTabButtonClick();
        ChangeInventoryTabSprite();
        ChangeInventoryTabText();
    }

    /// <summary>
    /// The colors show the active set. In the equipment set the three category tabs use "button
    /// blue 3" and the change tab uses "button green 3", and in the etc. set the colors swap. Each
    /// sprite comes from the button asset bundle at GameInformation.buttonBundleVersion.
    /// </summary>
    void ChangeInventoryTabSprite()
    {
        if(!changeButtonClick)
        {
            FirstTabButton.gameObject.GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite( 
                ConnectionAddresses.ButtonBundleDirectory, GameInformation.buttonBundleVersion, "button blue 3");
            SecondTabButton.gameObject.GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite( 
                ConnectionAddresses.ButtonBundleDirectory, GameInformation.buttonBundleVersion, "button blue 3");
            ThirdTabButton.gameObject.GetComponent<Image>().sprite =  AssetBundleLoader.Instance.GetAssetBundleSprite( 
                ConnectionAddresses.ButtonBundleDirectory, GameInformation.buttonBundleVersion,  "button blue 3");
            ChangeTabButton.gameObject.GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite( 
                ConnectionAddresses.ButtonBundleDirectory, GameInformation.buttonBundleVersion,  "button green 3");
        }
        else
        {
            FirstTabButton.gameObject.GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite( 
                ConnectionAddresses.ButtonBundleDirectory, GameInformation.buttonBundleVersion, "button green 3");
            SecondTabButton.gameObject.GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite( 
                ConnectionAddresses.ButtonBundleDirectory, GameInformation.buttonBundleVersion, "button green 3");
            ThirdTabButton.gameObject.GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite( 
                ConnectionAddresses.ButtonBundleDirectory, GameInformation.buttonBundleVersion, "button green 3");
            ChangeTabButton.gameObject.GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite( 
                ConnectionAddresses.ButtonBundleDirectory, GameInformation.buttonBundleVersion, "button blue 3");
        }
    }

    /// <summary>
    /// The labels follow the same set: Weapons, Armor, Accessory and etc., or Items, Material,
    /// Costume and Equip., each passed through Localization.Localize.
    /// </summary>
    void ChangeInventoryTabText()
    {
        if(!changeButtonClick)
        {
            FirstTabText.text  = Localization.Localize("Weapons");
            SecondTabText.text = Localization.Localize("Armor");
            ThirdTabText.text  = Localization.Localize("Accessory");
            ChangeTabText.text = Localization.Localize("etc.");
        }
        else
        {
            FirstTabText.text  = Localization.Localize("Items");
            SecondTabText.text = Localization.Localize("Material");
            ThirdTabText.text  = Localization.Localize("Costume");
            ChangeTabText.text = Localization.Localize("Equip.");
        }
    }

    /// <summary>
    /// Only relabels the tabs to match the equipment panel's mode. No tab is reopened, so the grid
    /// keeps showing the category already open.
    /// </summary>
    public void OnEquipmentPanelEquipmentButtonClick()
    {
        changeButtonClick = false;
        ChangeInventoryTabSprite();
        ChangeInventoryTabText();
    }

    /// <summary>
    /// Same as the equipment button, but selects the etc. set.
    /// </summary>
    public void OnEquipmentPanelCostumeButtonClick()
    {
        changeButtonClick = true;
        ChangeInventoryTabSprite();
        ChangeInventoryTabText();
    }


    /// <summary>
    /// Toggles between two tab groups. When entry 0 is visible, it is hidden, entry 1 is shown and
    /// items open; otherwise the reverse happens and weapons open.
    /// </summary>
    public void OnRestTabButtonClick()
    {
        if (!GameInformation.IsInventoryTutorialDone)
            return;

        bool state = buttonTabs[0].activeSelf;

        buttonTabs[0].SetActive(!state);
        buttonTabs[1].SetActive(state);

        if (state) OnItemTabButtonClick();
        else OnWeaponTabButtonClick();
    }

    /// <summary>
    /// Hides the equipment panel's player model before opening InventoryExpansionPanel.
    /// </summary>
    public void OnShowInventoryShop()
    {
        EquipmentScreen equipmentPanel = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;

        if (equipmentPanel != null)
        {
            equipmentPanel.SpawnPlayer.gameObject.SetActive(false);
        }

        SoundManager.Instance.PlaySFX("ButtonTap");

        UIScreenManager.Instance.Show("InventoryExpansionPanel");
    }

    /// <summary>
    /// Clears all seven open-tab flags; each initializer calls this before setting its own flag.
    /// </summary>
    public void ResetTabs()
    {
        isWeaponTabOpen = false;
        isArmorTabOpen = false;
        isItemsTabOpen = false;
        isJewelsTabOpen = false;
        isMaterialsTabOpen = false;
        isAccessoryTabOpen = false;
        isCostumeTabOpen = false;
    }

    /// <summary>
    /// Called from Show to give every slot a green equipped label and a yellow cancel label; the
    /// initializers set the label texts per tab.
    /// </summary>
    void InitializeColorText()
    {
        for (int i = 0; i < inventorySlotList.Count; i++)
        {
            inventorySlotList[i].EquippedLabel.color = Color.green;
            inventorySlotList[i].CancelLabel.color = Color.yellow;
        }
    }

    /// <summary>
    /// Clears the six per-category data fields of each visible slot and restores its default look,
    /// so a slot left empty on the next page or category shows nothing from the previous one.
    /// GemStoneItemData is not cleared here; the weapon and armor tabs overwrite it.
    /// </summary>
    public void ResetInventoryData()
    {
        for(int i = 0; i < inventorySlotList.Count; i++)
        {
            inventorySlotList[i].WeaponItemData = null;
            inventorySlotList[i].ArmorItemData = null;
            inventorySlotList[i].ItemData = null;
            inventorySlotList[i].JewelItemData = null;
            inventorySlotList[i].MaterialItemData = null;
            InventorySlotList[i].AccessoryItemData = null;

            inventorySlotList[i].InitializeDefaultSlot();
        }
    }

	     
    /// <summary>
    /// Draws weapon page pageCounter from InventoryDataHandler.Instance.WeaponInventorySlot,
    /// loading that list first when FirstLoadWeapon is false. It then dims weapons already placed
    /// in an open blacksmith or trade slot and refreshes the equipment panel.
    /// </summary>
    public IEnumerator InitializeWeaponTab(bool isForUpgrade = false, bool isArrowButton = false)
    {
        // StartCoroutine runs up to the first yield, and this yield defers all the work to a later
        // frame, so the caller finishes its own label updates first.
        yield return new WaitForSeconds(0);

        currentSlot = null;

        ResetInventoryData();

        ResetTabs();

        isWeaponTabOpen = true;


        // Drawing weapons returns the tabs to the equipment set.
        if(changeButtonClick)
        {
            changeButtonClick = false;
            ChangeInventoryTabSprite();
            ChangeInventoryTabText();
        }

        // Disabling the first button marks weapons as the open tab; the change tab is left as it
        // is.
        FirstTabButton.interactable = false;
        SecondTabButton.interactable = true;
        ThirdTabButton.interactable = true;


        #region Load Weapon Inventory Data

        // Shows the loading panel only if none is open, then waits for the handler's loader, not
        // this class's LoadWeaponInventoryData.
        if (!InventoryDataHandler.Instance.FirstLoadWeapon)
        {
            LoadingWindowScreen loadingWindowScreenCheck = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;

            if (loadingWindowScreenCheck == null)
                UIScreenManager.Instance.Show("LoadingWindowPanel2");

            yield return StartCoroutine(InventoryDataHandler.Instance.LoadWeaponInventoryData());
        }

        // If the flag is still false after the load, the coroutine runs itself again and waits for
        // that run, so no page is drawn from an unloaded list. This repeats until a load sets the
        // flag.
        if(!InventoryDataHandler.Instance.FirstLoadWeapon)
        {
            yield return StartCoroutine(InitializeWeaponTab(isForUpgrade));
            yield break;
        }

        #endregion

        // Offset of the page within the cached list: page 2 gives 16, so visible slot 0 shows
        // cached entry 16. The cached list must hold at least this offset plus
        // inventorySlotList.Count entries.
        int indexer = ((16 * (pageCounter - 1)));

        for (int i = 0; i < inventorySlotList.Count; i++)
        { 
            inventorySlotList[i].SlotIndex = 
                InventoryDataHandler.Instance.WeaponInventorySlot[i + indexer].SlotIndex;

            inventorySlotList[i].InventorySlotState = 
                InventoryDataHandler.Instance.WeaponInventorySlot[i + indexer].InventorySlotState;

            inventorySlotList[i].WeaponItemData = 
                InventoryDataHandler.Instance.WeaponInventorySlot[i + indexer].WeaponItemData;

            // Gem stone data travels with each weapon, and because ResetInventoryData leaves it
            // alone, every visible slot takes it from this page.
            inventorySlotList[i].GemStoneItemData = InventoryDataHandler.Instance.WeaponInventorySlot[i + indexer].GemStoneItemData;

            inventorySlotList[i].InitializeDefaultSlot();

            // Only FULL slots get an icon; other slots keep the default look from
            // InitializeDefaultSlot.
            if (inventorySlotList[i].InventorySlotState == InventorySlot.SlotState.FULL)
            {
                // The icon is looked up by the weapon's itemName in the weapon asset bundle at
                // GameInformation.weaponBundleVersion.
                inventorySlotList[i].ItemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite( 
                ConnectionAddresses.WeaponBundleDirectory, GameInformation.weaponBundleVersion,  
                InventoryDataHandler.Instance.WeaponInventorySlot[i + indexer].WeaponItemData.itemName);

                inventorySlotList[i].ItemSprite.color = Color.white;
                inventorySlotList[i].ItemSprite.enabled = true;

                // The star grade picks both the background sprite name and the number passed to
                // InitializeGrade: ONESTAR gives NORMAL and 1, and so on up to SIXSTAR, which
                // gives LEGENDARY and 6. Any other grade keeps NORMAL and 0.
                string colorName = "NORMAL";
                int grade = 0;

                if (inventorySlotList[i].WeaponItemData.itemGrade == WeaponItem.ItemGrade.ONESTAR)
                {
                    colorName = "NORMAL";
                    grade = 1;
                }
                else if(inventorySlotList[i].WeaponItemData.itemGrade == WeaponItem.ItemGrade.TWOSTAR)
                {
                    colorName = "ENHANCED";
                    grade = 2;
                }
                else if(inventorySlotList[i].WeaponItemData.itemGrade == WeaponItem.ItemGrade.THREESTAR)
                {
                    colorName = "MAGICAL";
                    grade = 3;
                }

                else if(inventorySlotList[i].WeaponItemData.itemGrade == WeaponItem.ItemGrade.FOURSTAR)
                {
                    colorName = "RARE";
                    grade = 4;
                }

                else if(inventorySlotList[i].WeaponItemData.itemGrade == WeaponItem.ItemGrade.FIVESTAR)
                {
                    colorName = "EPIC";
                    grade = 5;
                }

                else if(inventorySlotList[i].WeaponItemData.itemGrade == WeaponItem.ItemGrade.SIXSTAR)
                {
                    colorName = "LEGENDARY";
                    grade = 6;
                }

                // The grade's colorName is used as the sprite name in the inner-background bundle.
                inventorySlotList[i].ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite( 
                    ConnectionAddresses.InnerBackgroundBundleDirectory, GameInformation.innerBackgroundBundleVersion,  colorName);

                inventorySlotList[i].ItemCategorySprite.color = Color.white;

                inventorySlotList[i].InitializeRequiredLevellabel(inventorySlotList[i].WeaponItemData.requiredLevel);
                inventorySlotList[i].InitializeUpgradeLevelLabel(inventorySlotList[i].WeaponItemData.itemUpgradeLevel);

                // ResetLabels runs after the level labels and before the equipped check, so an
                // equipped weapon gets its label and dark overlay on a freshly reset slot.
                inventorySlotList[i].ResetLabels();

                if (inventorySlotList[i].WeaponItemData.itemStatus == WeaponItem.ItemStatus.EQUIPPED)
                {
                    inventorySlotList[i].EquippedLabel.gameObject.SetActive(true);
                    inventorySlotList[i].CancelLabel.gameObject.SetActive(false);
                    inventorySlotList[i].BlackOverlaySprite.gameObject.SetActive(true);
                }

                inventorySlotList[i].InitializeGrade(grade);
            }
        }

        // Only one blacksmith panel is handled, checked in the order advance, then upgrade, then
        // fusion.
        BlacksmithUpgradeEquipmentScreen blacksmithUpgradeEquipmentScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithUpgradeEquipmentPanel") as BlacksmithUpgradeEquipmentScreen;
        BlacksmithAdvanceScreen blacksmithAdvanceScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithAdvancePanel") as BlacksmithAdvanceScreen;
        BlacksmithFusionScreen blacksmithFusionScreen =  UIScreenManager.Instance.GetActiveScreen("BlacksmithFusionSystemPanel") as BlacksmithFusionScreen;

        EquipmentScreen equipmentScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;

        if(blacksmithAdvanceScreen != null)
        {
            // Weapons already placed in the advance panel are dimmed and labelled: Main Material
            // for the upgrade slot and Material for the material slot. SlotIndex is the position
            // in the full cached list, so index 37 on page 3 gives 37 − 32 = 5, while on page 2 it
            // gives 21 and nothing on that page is marked.
            if(blacksmithAdvanceScreen.UpgradeSlotItem.UpgradeSlotState == UpgradeSlot.SlotState.FULL)
            {
                if(blacksmithAdvanceScreen.UpgradeSlotItem.WeaponItemData != null)
                {
                    int index = blacksmithAdvanceScreen.UpgradeSlotItem.SlotIndex - ((16 * (pageCounter - 1)));

                    if(index >= 0 && index < 16)
                    {
                        inventorySlotList[index].CancelLabel.GetComponent<Text>().text = Localization.Localize("Main Material");
                        inventorySlotList[index].CancelLabel.gameObject.SetActive(true);
                        inventorySlotList[index].BlackOverlaySprite.gameObject.SetActive(true);
                        inventorySlotList[index].EquippedLabel.gameObject.SetActive(false);
                    }
                }
            }

            // The material slot is checked on its own, so both panel slots can be marked on the
            // same page.
            if(blacksmithAdvanceScreen.MaterialSlotItem.MaterialSlotState == MaterialSlot.SlotState.FULL)
            {
                if(blacksmithAdvanceScreen.MaterialSlotItem.WeaponItemData != null)
                {
                    int index = blacksmithAdvanceScreen.MaterialSlotItem.SlotIndex - ((16 * (pageCounter - 1)));
                    if(index >= 0 && index < 16)
                    {
                        inventorySlotList[index].CancelLabel.GetComponent<Text>().text = Localization.Localize("Material");
                        inventorySlotList[index].CancelLabel.gameObject.SetActive(true);
                        inventorySlotList[index].BlackOverlaySprite.gameObject.SetActive(true);
                        inventorySlotList[index].EquippedLabel.gameObject.SetActive(false);
                    }
                }
            }
        }
        else if(blacksmithUpgradeEquipmentScreen != null)
        {
            // If the weapon in the upgrade slot has reached its maximum upgrade level, the upgrade
            // panel resets its window and is hidden, and the player model is shown again; no slots
            // are marked.
            if(blacksmithUpgradeEquipmentScreen.UpgradeSlotItem.WeaponItemData != null
                && blacksmithUpgradeEquipmentScreen.UpgradeSlotItem.WeaponItemData.itemUpgradeLevel >= blacksmithUpgradeEquipmentScreen.UpgradeSlotItem.WeaponItemData.itemMaxUpgradeLevel)
            {
                blacksmithUpgradeEquipmentScreen.InitializeDefaultWindow();
                UIScreenManager.Instance.ForceHide("BlacksmithUpgradeEquipmentPanel");

                if(equipmentScreen != null)
                {
                    equipmentScreen.ShowPlayer();
                }
            }
            else
            {
                // Any exception inside this block, such as a cached weapon slot with no
                // WeaponItemData meeting .itemID, ends the marking with nothing reported; the page
                // itself is already drawn.
                try
                {
                    if(blacksmithUpgradeEquipmentScreen.UpgradeSlotItem.UpgradeSlotState == UpgradeSlot.SlotState.FULL)
                    {
                        if(blacksmithUpgradeEquipmentScreen.UpgradeSlotItem.WeaponItemData != null)
                        {
                            // The weapon's cached position can differ after a reload, so it is
                            // looked up by itemID; with no break, the last match counts. The
                            // second pass writes that position back into the upgrade slot so that
                            // later pages and redraws use it.
                            int index = -1;
                            foreach(InventorySlot inventorySlot in InventoryDataHandler.Instance.WeaponInventorySlot)
                            {
                                if(inventorySlot.WeaponItemData.itemID.Equals(blacksmithUpgradeEquipmentScreen.UpgradeSlotItem.WeaponItemData.itemID))
                                {
                                    index = inventorySlot.SlotIndex - ((16 * (pageCounter - 1)));
                                }
                            }

                            foreach(InventorySlot inventorySlot in InventoryDataHandler.Instance.WeaponInventorySlot)
                            {

                                if(inventorySlot.WeaponItemData.itemID.Equals(blacksmithUpgradeEquipmentScreen.UpgradeSlotItem.WeaponItemData.itemID))
                                {
                                    blacksmithUpgradeEquipmentScreen.UpgradeSlotItem.SlotIndex = inventorySlot.SlotIndex;
                                }
                            }

                            if(index >= 0 && index < 16)
                            {
                                inventorySlotList[index].CancelLabel.GetComponent<Text>().text = Localization.Localize("Main Material");
                                inventorySlotList[index].CancelLabel.gameObject.SetActive(true);
                                inventorySlotList[index].BlackOverlaySprite.gameObject.SetActive(true);
                                inventorySlotList[index].EquippedLabel.gameObject.SetActive(false);
                            }
                        }
                    }

                    // Material slots on the upgrade panel are marked by their stored SlotIndex,
                    // without the itemID lookup.
                    for (int list = 0; list < blacksmithUpgradeEquipmentScreen.MaterialSlotList.Count; list++)
                    {
                        if(blacksmithUpgradeEquipmentScreen.MaterialSlotList[list].MaterialSlotState == MaterialSlot.SlotState.FULL)
                        {
                            if(blacksmithUpgradeEquipmentScreen.MaterialSlotList[list].WeaponItemData != null)
                            {
                                int index = blacksmithUpgradeEquipmentScreen.MaterialSlotList[list].SlotIndex - ((16 * (pageCounter - 1)));
                                
                                if(index >= 0 && index < 16)
                                {
                                    inventorySlotList[index].CancelLabel.GetComponent<Text>().text = Localization.Localize("Material");
                                    inventorySlotList[index].CancelLabel.gameObject.SetActive(true);
                                    inventorySlotList[index].BlackOverlaySprite.gameObject.SetActive(true);
                                    inventorySlotList[index].EquippedLabel.gameObject.SetActive(false);
                                }
                            }
                        }
                    }
                }
                catch
                {
                }
            }
        }
        else if(blacksmithFusionScreen != null)
        {
            // The fusion panel is marked the same way as the advance panel: Main Material for its
            // upgrade slot and Material for its material slot.
            if(blacksmithFusionScreen.UpgradeSlotItem.UpgradeSlotState == UpgradeSlot.SlotState.FULL)
            {
                if(blacksmithFusionScreen.UpgradeSlotItem.WeaponItemData != null)
                {
                    int index = blacksmithFusionScreen.UpgradeSlotItem.SlotIndex - ((16 * (pageCounter - 1)));

                    if(index >= 0 && index < 16)
                    {
                        inventorySlotList[index].CancelLabel.GetComponent<Text>().text = Localization.Localize("Main Material");
                        inventorySlotList[index].CancelLabel.gameObject.SetActive(true);
                        inventorySlotList[index].BlackOverlaySprite.gameObject.SetActive(true);
                        inventorySlotList[index].EquippedLabel.gameObject.SetActive(false);
                    }
                }
            }

            if(blacksmithFusionScreen.MaterialSlotItem.MaterialSlotState == MaterialSlot.SlotState.FULL)
            {
                if(blacksmithFusionScreen.MaterialSlotItem.WeaponItemData != null)
                {
                    int index = blacksmithFusionScreen.MaterialSlotItem.SlotIndex - ((16 * (pageCounter - 1)));
                    if(index >= 0 && index < 16)
                    {
                        inventorySlotList[index].CancelLabel.GetComponent<Text>().text = Localization.Localize("Material");
                        inventorySlotList[index].CancelLabel.gameObject.SetActive(true);
                        inventorySlotList[index].BlackOverlaySprite.gameObject.SetActive(true);
                        inventorySlotList[index].EquippedLabel.gameObject.SetActive(false);
                    }
                }
            }
        }

        // With TradeToPanel open, the weapon in its single trade slot is marked Selected and the
        // third tab is disabled.
        TradeToScreen tradeToScreen = UIScreenManager.Instance.GetActiveScreen("TradeToPanel") as TradeToScreen;
        if(tradeToScreen != null)
        {
            if(isWeaponTabOpen)
            {
                if(tradeToScreen.TradeSlot.TradeSlotState == TradeSlot.SlotState.FULL)
                {
                    if(tradeToScreen.TradeSlot.WeaponItemData != null)
                    {
                        int index = tradeToScreen.TradeSlot.SlotIndex - ((16 * (pageCounter - 1)));

                        if(index >= 0 && index < 16)
                        {
                            inventorySlotList[index].CancelLabel.GetComponent<Text>().text = Localization.Localize("Selected");
                            inventorySlotList[index].CancelLabel.gameObject.SetActive(true);
                            inventorySlotList[index].BlackOverlaySprite.gameObject.SetActive(true);
                            inventorySlotList[index].EquippedLabel.gameObject.SetActive(false);
                        }
                    }
                }
            }

            ThirdTabButton.interactable = false;
        }

        // MyPlayerTradePanel can hold several items. Each weapon among them is marked Selected,
        // and the third tab is disabled and tinted dark grey (0.2, 0.2, 0.2).
        MyPlayerTradeScreen myPlayerTradeScreen = UIScreenManager.Instance.GetActiveScreen("MyPlayerTradePanel") as MyPlayerTradeScreen;

        if(myPlayerTradeScreen != null)
        {
            for(int i = 0 ; i < myPlayerTradeScreen.TradeSlots.Length; i++)
            {
                if(myPlayerTradeScreen.TradeSlots[i].TradeSlotState == TradeSlot.SlotState.FULL)
                {
                    if(myPlayerTradeScreen.TradeSlots[i].WeaponItemData != null)
                    {
                        int index = myPlayerTradeScreen.TradeSlots[i].SlotIndex - ((16 * (pageCounter - 1)));
                        
                        if(index >= 0 && index < 16)
                        {
                            inventorySlotList[index].CancelLabel.GetComponent<Text>().text = Localization.Localize("Selected");
                            inventorySlotList[index].CancelLabel.gameObject.SetActive(true);
                            inventorySlotList[index].BlackOverlaySprite.gameObject.SetActive(true);
                            inventorySlotList[index].EquippedLabel.gameObject.SetActive(false);
                        }
                    }
                }
            }

            ThirdTabButton.interactable = false;
            ThirdTabButton.GetComponent<Image>().color = new Color(0.2f,0.2f,0.2f);
        }
        
        
        // Closes the loading panel shown for the load, if it is still open.
        LoadingWindowScreen loadingWindowScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;

        if(loadingWindowScreen != null)
        {
            loadingWindowScreen.OnBack();
        }

        if(equipmentScreen != null)
        {
            // (bool)this uses UnityEngine.Object's conversion, which is true while this component
            // exists and has not been destroyed.
            equipmentScreen.SetEquipmentScreen((bool)this);
        }


        // While the bulk sell screen is open, it recolors the refilled slots.
        if(this.InventoryBundleSellScreen.gameObject.activeSelf)
        {
            this.InventoryBundleSellScreen.ChangeSlotColorForInitTab(inventorySlotList);
        }
    }

    /// <summary>
    /// Draws the material page from MaterialInventorySlot and dims materials that are used by
    /// fusion or advance requirements or picked for trade. The two arguments are copied into
    /// IsFusionActive and IsAdvanceActive for other code to read.
    /// </summary>
    public IEnumerator InitializeMaterialsTab(bool isFromFusion = false , bool isFromAdvance = false)
    {
        // Before the tutorial ends nothing is drawn, and the flags and open-tab state stay as they
        // were.
        if(!GameInformation.TutorialDone())
        {
            yield break;
        }

        // The loading panel is shown at the start of every call, not only when data must be
        // loaded; the slot loop and the end of the coroutine close it.
        UIScreenManager.Instance.Show("LoadingWindowPanel2");

        isFusionActive = isFromFusion;
        isAdvanceActive = isFromAdvance;

        currentSlot = null;

        ResetTabs();

        ResetInventoryData();

        isMaterialsTabOpen = true;

        #region Load Material Inventory Data

        // The offset is computed before the load, so this run keeps the page that was current when
        // it started.
        int indexer = ((16 * (pageCounter - 1)));

        if (!InventoryDataHandler.Instance.FirstLoadMaterial)
        {
            LoadingWindowScreen loadingWindowScreenCheck = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;

            if (loadingWindowScreenCheck == null)
                UIScreenManager.Instance.Show("LoadingWindowPanel2");

            // Uses this class's loader, which runs the request on CoroutineHandler.Instance.
            yield return StartCoroutine(LoadMaterialInventoryData());
        }

        // If the load did not set the flag, a fresh run is started without waiting and this run
        // ends. The fresh run uses default arguments, so IsFusionActive and IsAdvanceActive become
        // false.
        if(!InventoryDataHandler.Instance.FirstLoadMaterial)
        {
            StartCoroutine(InitializeMaterialsTab());
            yield break;
        }

        #endregion

        for (int i = 0; i < inventorySlotList.Count; i++)
        {
            inventorySlotList[i].SlotIndex =
                InventoryDataHandler.Instance.MaterialInventorySlot[i + indexer].SlotIndex;

            inventorySlotList[i].InventorySlotState =
                InventoryDataHandler.Instance.MaterialInventorySlot[i + indexer].InventorySlotState;

            inventorySlotList[i].MaterialItemData =
                InventoryDataHandler.Instance.MaterialInventorySlot[i + indexer].MaterialItemData;

            inventorySlotList[i].InitializeDefaultSlot();

            // Any slot that is neither EMPTY nor LOCKED is drawn, so states other than FULL count
            // here, unlike on the weapon, armor and item tabs. Materials have no grade: the
            // background is NORMAL and the label shows the stack count.
            if (inventorySlotList[i].InventorySlotState != InventorySlot.SlotState.EMPTY && inventorySlotList[i].InventorySlotState != InventorySlot.SlotState.LOCKED)
            {
                inventorySlotList[i].ItemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite( 
                    ConnectionAddresses.MaterialBundleDirectory, GameInformation.materialBundleVersion, InventoryDataHandler.Instance.MaterialInventorySlot[i + indexer].MaterialItemData.materialName);

                inventorySlotList[i].ItemSprite.color = Color.white;
                inventorySlotList[i].ItemSprite.enabled = true;
                string colorName = "NORMAL";

                 inventorySlotList[i].ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite( 
                    ConnectionAddresses.InnerBackgroundBundleDirectory, GameInformation.innerBackgroundBundleVersion,  colorName);

                inventorySlotList[i].ItemCategorySprite.color = Color.white;

                inventorySlotList[i].InitializeItemCountLabel(inventorySlotList[i].MaterialItemData.materialCount);
                inventorySlotList[i].ResetLabels();

                // For each drawn slot, the item detail window is hidden and one loading panel is
                // closed, LoadingWindowPanel2 in preference to LoadingWindowPanel.
                ItemDetailWindowScreen itemDetails = UIScreenManager.Instance.GetActiveScreen("ItemDetailWindowPanel") as ItemDetailWindowScreen;

                LoadingWindowScreen loadingWindowScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;

                LoadingWindowScreen loadingWindowScreen2 = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel") as LoadingWindowScreen;
                if(itemDetails != null)
                    UIScreenManager.Instance.ForceHide("ItemDetailWindowPanel");
                if(loadingWindowScreen != null)
                    loadingWindowScreen.OnBack();
                else if(loadingWindowScreen2!= null)
                    loadingWindowScreen2.OnBack();
            }
        }

        // While the fusion upgrade slot is FULL, each of fusion's three requirement slots (rank-up
        // token, level-up token and shield) that is not EMPTY points at a material slot, which is
        // then marked Material.
        BlacksmithFusionScreen blacksmithFusionScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithFusionSystemPanel") as BlacksmithFusionScreen;

        if (blacksmithFusionScreen != null)
        {
            if (isMaterialsTabOpen)
            {
                if (blacksmithFusionScreen.UpgradeSlotItem.UpgradeSlotState == UpgradeSlot.SlotState.FULL)
                {
                    if (blacksmithFusionScreen.RankUpTokenRequirement.GetComponent<RankUpTokenSlot>().RnkUPTokenType != RankUpTokenSlot.RankUPTokenType.EMPTY)
                    {
                        int index = blacksmithFusionScreen.RankUpTokenRequirement.GetComponent<RankUpTokenSlot>().SlotIndex - ((16 * (pageCounter - 1)));

                        if (index >= 0 && index < 16)
                        {
                            inventorySlotList[index].CancelLabel.GetComponent<Text>().text = Localization.Localize("Material");
                            inventorySlotList[index].CancelLabel.gameObject.SetActive(true);
                            inventorySlotList[index].BlackOverlaySprite.gameObject.SetActive(true);
                            inventorySlotList[index].EquippedLabel.gameObject.SetActive(false);
                        }
                    }
                }
            }
        }

        if (blacksmithFusionScreen != null)
        {
            if (isMaterialsTabOpen)
            {
                if (blacksmithFusionScreen.UpgradeSlotItem.UpgradeSlotState == UpgradeSlot.SlotState.FULL)
                {
                    if (blacksmithFusionScreen.LevelUpTokenRequirement.GetComponent<LevelUpTokenSlot>().LvlUPTokenType != LevelUpTokenSlot.LevelUPTokenType.EMPTY)
                    {
                        int index = blacksmithFusionScreen.LevelUpTokenRequirement.GetComponent<LevelUpTokenSlot>().SlotIndex - ((16 * (pageCounter - 1)));

                        if (index >= 0 && index < 16)
                        {
                            inventorySlotList[index].CancelLabel.GetComponent<Text>().text = Localization.Localize("Material");
                            inventorySlotList[index].CancelLabel.gameObject.SetActive(true);
                            inventorySlotList[index].BlackOverlaySprite.gameObject.SetActive(true);
                            inventorySlotList[index].EquippedLabel.gameObject.SetActive(false);
                        }
                    }
                }
            }
        }

        if (blacksmithFusionScreen != null)
        {
            if (isMaterialsTabOpen)
            {
                if (blacksmithFusionScreen.UpgradeSlotItem.UpgradeSlotState == UpgradeSlot.SlotState.FULL)
                {
                    if (blacksmithFusionScreen.ShieldRequirement.GetComponent<ShieldSlot>().ShldStatus != ShieldSlot.ShieldStatus.EMPTY)
                    {
                        int index = blacksmithFusionScreen.ShieldRequirement.GetComponent<ShieldSlot>().SlotIndex - ((16 * (pageCounter - 1)));

                        if (index >= 0 && index < 16)
                        {
                            inventorySlotList[index].CancelLabel.GetComponent<Text>().text = Localization.Localize("Material");
                            inventorySlotList[index].CancelLabel.gameObject.SetActive(true);
                            inventorySlotList[index].BlackOverlaySprite.gameObject.SetActive(true);
                            inventorySlotList[index].EquippedLabel.gameObject.SetActive(false);
                        }
                    }
                }
            }
        }

        // The advance panel uses only its shield requirement, under the same condition.
        BlacksmithAdvanceScreen blacksmithAdvanceScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithAdvancePanel") as BlacksmithAdvanceScreen;

        if(blacksmithAdvanceScreen != null)
        {
            if(isMaterialsTabOpen)
            {
                if(blacksmithAdvanceScreen.UpgradeSlotItem.UpgradeSlotState == UpgradeSlot.SlotState.FULL)
                {
                    if(blacksmithAdvanceScreen.ShieldRequirement.GetComponent<ShieldSlot>().ShldStatus != ShieldSlot.ShieldStatus.EMPTY)
                    {
                        int index = blacksmithAdvanceScreen.ShieldRequirement.GetComponent<ShieldSlot>().SlotIndex - ((16 * (pageCounter - 1)));

                        if(index >= 0 && index < 16)
                        {
                            inventorySlotList[index].CancelLabel.GetComponent<Text>().text = Localization.Localize("Material");
                            inventorySlotList[index].CancelLabel.gameObject.SetActive(true);
                            inventorySlotList[index].BlackOverlaySprite.gameObject.SetActive(true);
                            inventorySlotList[index].EquippedLabel.gameObject.SetActive(false);
                        }
                    }
                }
            }
        }

        // With TradeToPanel open, the material in its trade slot is marked Selected, and the first
        // and third tabs are disabled.
        TradeToScreen tradeToScreen = UIScreenManager.Instance.GetActiveScreen("TradeToPanel") as TradeToScreen;
        if(tradeToScreen != null)
        {
            if(isMaterialsTabOpen)
            {
                if(tradeToScreen.TradeSlot.TradeSlotState == TradeSlot.SlotState.FULL)
                {
                    if(tradeToScreen.TradeSlot.MaterialItemData != null)
                    {
                        int index = tradeToScreen.TradeSlot.SlotIndex - ((16 * (pageCounter - 1)));

                        if(index >= 0 && index < 16)
                        {
                            inventorySlotList[index].CancelLabel.GetComponent<Text>().text = Localization.Localize("Selected");
                            inventorySlotList[index].CancelLabel.gameObject.SetActive(true);
                            inventorySlotList[index].BlackOverlaySprite.gameObject.SetActive(true);
                            inventorySlotList[index].EquippedLabel.gameObject.SetActive(false);
                        }
                    }
                }
            }

            FirstTabButton.interactable = false;
            ThirdTabButton.interactable = false;
        }


        // Materials picked on MyPlayerTradePanel are marked Selected, and the third tab is
        // disabled.
        MyPlayerTradeScreen myPlayerTradeScreen = UIScreenManager.Instance.GetActiveScreen("MyPlayerTradePanel") as MyPlayerTradeScreen;

        if(myPlayerTradeScreen != null)
        {
            for(int i = 0 ; i < myPlayerTradeScreen.TradeSlots.Length; i++)
            {
                if(myPlayerTradeScreen.TradeSlots[i].TradeSlotState == TradeSlot.SlotState.FULL)
                {
                    if(myPlayerTradeScreen.TradeSlots[i].MaterialItemData != null)
                    {
                        int index = myPlayerTradeScreen.TradeSlots[i].SlotIndex - ((16 * (pageCounter - 1)));
                        
                        if(index >= 0 && index < 16)
                        {
                            inventorySlotList[index].CancelLabel.GetComponent<Text>().text = Localization.Localize("Selected");
                            inventorySlotList[index].CancelLabel.gameObject.SetActive(true);
                            inventorySlotList[index].BlackOverlaySprite.gameObject.SetActive(true);
                            inventorySlotList[index].EquippedLabel.gameObject.SetActive(false);
                        }
                    }
                }
            }

            ThirdTabButton.interactable = false;
        }

        if(this.InventoryBundleSellScreen.gameObject.activeSelf)
        {
            this.InventoryBundleSellScreen.ChangeSlotColorForInitTab(inventorySlotList);
        }

        // Final close of LoadingWindowPanel2, which also covers a page with no drawn slots.
        LoadingWindowScreen loadingWindowScreen1 = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
        if(loadingWindowScreen1 != null)
        {
            loadingWindowScreen1.OnBack();
        }
    }
    

    /// <summary>
    /// Draws the armor page from ArmorInventorySlot the same way InitializeWeaponTab draws weapons,
    /// adding a male/female icon fallback and, unless called for paging, a rebuild of the equipment
    /// panel.
    /// </summary>
    public IEnumerator InitializeArmorTab(bool isForUpgrade = false, bool isArrowButton = false)
    {
        yield return new WaitForSeconds(0);

        OpenArmorTab = true;

        currentSlot = null;

        ResetTabs();

        ResetInventoryData();

        isArmorTabOpen = true;

        int indexer = ((16 * (pageCounter - 1)));

        // Drawing armor also returns the tabs to the equipment set; only the second tab is
        // disabled.
        if(changeButtonClick)
        {
            changeButtonClick = false;
            ChangeInventoryTabSprite();
            ChangeInventoryTabText();
        }

        FirstTabButton.interactable = true;
        SecondTabButton.interactable = false;
        ThirdTabButton.interactable = true;
        
        #region Load Armor Inventory Data

        if (!InventoryDataHandler.Instance.FirstLoadArmor)
        {
            LoadingWindowScreen loadingWindowScreenCheck = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;

            if (loadingWindowScreenCheck == null)
                UIScreenManager.Instance.Show("LoadingWindowPanel2");

            yield return StartCoroutine(LoadArmorInventoryData());
        }

        // Retries like the weapon tab but passes isArrowButton as false, so the retried run does
        // rebuild the equipment panel.
        if(!InventoryDataHandler.Instance.FirstLoadArmor)
        {
            yield return StartCoroutine(InitializeArmorTab(isForUpgrade, false));
            yield break;
        }

        #endregion  

        for (int i = 0; i < inventorySlotList.Count; i++)
        {
            inventorySlotList[i].SlotIndex = 
                InventoryDataHandler.Instance.ArmorInventorySlot[i + indexer].SlotIndex;

            inventorySlotList[i].InventorySlotState =
                InventoryDataHandler.Instance.ArmorInventorySlot[i + indexer].InventorySlotState;

            inventorySlotList[i].ArmorItemData =
                InventoryDataHandler.Instance.ArmorInventorySlot[i + indexer].ArmorItemData;

            // Gem stone data is taken with each armor piece, as on the weapon tab.
            inventorySlotList[i].GemStoneItemData = InventoryDataHandler.Instance.ArmorInventorySlot[i + indexer].GemStoneItemData;

            inventorySlotList[i].InitializeDefaultSlot();

            if (inventorySlotList[i].InventorySlotState == InventorySlot.SlotState.FULL)
            {
                // With CharacterPlayer 0 the male armor bundle is tried first, falling back to the
                // female bundle when no sprite is found; any other value tries female first. Armor
                // found only in the other bundle therefore still gets an icon.
                if(GameInformation.CharacterPlayer == 0)
                {
                    inventorySlotList[i].ItemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite( 
                        ConnectionAddresses.MaleArmorItemBundleDirectory, GameInformation.malearmoritemBundleVersion,  InventoryDataHandler.Instance.ArmorInventorySlot[i + indexer].ArmorItemData.itemName);

                    if(inventorySlotList[i].ItemSprite.sprite == null)
                    {
                        inventorySlotList[i].ItemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite( 
                            ConnectionAddresses.FemaleArmorItemBundleDirectory, GameInformation.femaleArmorItemBundleVersion,  InventoryDataHandler.Instance.ArmorInventorySlot[i + indexer].ArmorItemData.itemName);
                    }
                }
                else
                {
                    inventorySlotList[i].ItemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite( 
                        ConnectionAddresses.FemaleArmorItemBundleDirectory, GameInformation.femaleArmorItemBundleVersion,  InventoryDataHandler.Instance.ArmorInventorySlot[i + indexer].ArmorItemData.itemName);

                    if(inventorySlotList[i].ItemSprite.sprite == null)
                    {
                        inventorySlotList[i].ItemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite( 
                            ConnectionAddresses.MaleArmorItemBundleDirectory, GameInformation.malearmoritemBundleVersion,  InventoryDataHandler.Instance.ArmorInventorySlot[i + indexer].ArmorItemData.itemName);
                    }
                }

                inventorySlotList[i].ItemSprite.color = Color.white;
                inventorySlotList[i].ItemSprite.enabled = true;

                string colorName = "NORMAL";
                int grade = 0;

                // Same grade mapping as weapons; here InitializeGrade runs before ResetLabels.
                if (inventorySlotList[i].ArmorItemData.itemGrade== ArmorItem.ItemGrade.ONESTAR)
                {
                    colorName = "NORMAL";
                    grade = 1;
                }
                else if(inventorySlotList[i].ArmorItemData.itemGrade == ArmorItem.ItemGrade.TWOSTAR)
                {
                    colorName = "ENHANCED";
                    grade = 2;
                }
                else if(inventorySlotList[i].ArmorItemData.itemGrade == ArmorItem.ItemGrade.THREESTAR)
                {
                    colorName = "MAGICAL";
                    grade = 3;
                }

                else if(inventorySlotList[i].ArmorItemData.itemGrade == ArmorItem.ItemGrade.FOURSTAR)
                {
                    colorName = "RARE";
                    grade = 4;
                }

                else if(inventorySlotList[i].ArmorItemData.itemGrade == ArmorItem.ItemGrade.FIVESTAR)
                {
                    colorName = "EPIC";
                    grade = 5;
                }

                else if(inventorySlotList[i].ArmorItemData.itemGrade == ArmorItem.ItemGrade.SIXSTAR)
                {
                    colorName = "LEGENDARY";
                    grade = 6;
                }

                inventorySlotList[i].ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite( 
                    ConnectionAddresses.InnerBackgroundBundleDirectory, GameInformation.innerBackgroundBundleVersion,  colorName);

                inventorySlotList[i].ItemCategorySprite.color = Color.white;

                inventorySlotList[i].InitializeRequiredLevellabel(inventorySlotList[i].ArmorItemData.requiredLevel);
                inventorySlotList[i].InitializeUpgradeLevelLabel(inventorySlotList[i].ArmorItemData.itemUpgradeLevel);
                inventorySlotList[i].InitializeGrade(grade);
                inventorySlotList[i].ResetLabels();

                // An equipped armor piece shows the equipped label and the dark overlay.
                if (inventorySlotList[i].ArmorItemData.itemStatus == ArmorItem.ItemStatus.EQUIPPED)
                {
                    inventorySlotList[i].EquippedLabel.gameObject.SetActive(true);
                    inventorySlotList[i].CancelLabel.gameObject.SetActive(false);
                    inventorySlotList[i].BlackOverlaySprite.gameObject.SetActive(true);
                }
            }
        }

        BlacksmithUpgradeEquipmentScreen blacksmithUpgradeEquipmentScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithUpgradeEquipmentPanel") as BlacksmithUpgradeEquipmentScreen;
        BlacksmithAdvanceScreen blacksmithAdvanceScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithAdvancePanel") as BlacksmithAdvanceScreen;
        BlacksmithFusionScreen blacksmithFusionScreen =  UIScreenManager.Instance.GetActiveScreen("BlacksmithFusionSystemPanel") as BlacksmithFusionScreen;

        EquipmentScreen equipmentScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;

        // Blacksmith panels are checked in the same order as on the weapon tab: advance, then
        // upgrade, then fusion.
        if(blacksmithAdvanceScreen != null)
        {
            if(blacksmithAdvanceScreen.UpgradeSlotItem.UpgradeSlotState == UpgradeSlot.SlotState.FULL)
            {
                if(blacksmithAdvanceScreen.UpgradeSlotItem.ArmorItemData != null)
                {
                    int index = blacksmithAdvanceScreen.UpgradeSlotItem.SlotIndex - ((16 * (pageCounter - 1)));

                    if(index >= 0 && index < 16)
                    {
                        inventorySlotList[index].CancelLabel.GetComponent<Text>().text = Localization.Localize("Main Material");
                        inventorySlotList[index].CancelLabel.gameObject.SetActive(true);
                        inventorySlotList[index].BlackOverlaySprite.gameObject.SetActive(true);
                        inventorySlotList[index].EquippedLabel.gameObject.SetActive(false);
                    }
                }
            }

            if(blacksmithAdvanceScreen.MaterialSlotItem.MaterialSlotState == MaterialSlot.SlotState.FULL)
            {
                if(blacksmithAdvanceScreen.MaterialSlotItem.ArmorItemData != null)
                {
                    int index = blacksmithAdvanceScreen.MaterialSlotItem.SlotIndex - ((16 * (pageCounter - 1)));
                    if(index >= 0 && index < 16)
                    {
                        inventorySlotList[index].CancelLabel.GetComponent<Text>().text = Localization.Localize("Material");
                        inventorySlotList[index].CancelLabel.gameObject.SetActive(true);
                        inventorySlotList[index].BlackOverlaySprite.gameObject.SetActive(true);
                        inventorySlotList[index].EquippedLabel.gameObject.SetActive(false);
                    }
                }
            }
        }
        else if(blacksmithUpgradeEquipmentScreen != null)
        {
            // Armor at its maximum upgrade level closes the upgrade panel and shows the player
            // model again, as on the weapon tab.
            if(blacksmithUpgradeEquipmentScreen.UpgradeSlotItem.ArmorItemData != null
                && blacksmithUpgradeEquipmentScreen.UpgradeSlotItem.ArmorItemData.itemUpgradeLevel >= blacksmithUpgradeEquipmentScreen.UpgradeSlotItem.ArmorItemData.itemMaxUpgradeLevel)
            {
                blacksmithUpgradeEquipmentScreen.InitializeDefaultWindow();
                UIScreenManager.Instance.ForceHide("BlacksmithUpgradeEquipmentPanel");

                if(equipmentScreen != null)
                {
                    equipmentScreen.ShowPlayer();
                }
            }
            else
            {
                // The upgrade slot must be FULL, hold armor data and store a SlotIndex other than
                // −1 before the armor's current position is looked up by itemID.
                if(blacksmithUpgradeEquipmentScreen.UpgradeSlotItem.UpgradeSlotState == UpgradeSlot.SlotState.FULL)
                {
                    if(blacksmithUpgradeEquipmentScreen.UpgradeSlotItem.ArmorItemData != null
                        && blacksmithUpgradeEquipmentScreen.UpgradeSlotItem.SlotIndex != -1)
                    {
                        // Find returns null when no armor matches the itemID; as on the weapon
                        // tab, nothing is then marked and the upgrade slot keeps its index.
                        int index = 
                            (InventoryDataHandler.Instance.ArmorInventorySlot.Find(x => x.ArmorItemData.itemID.Equals(blacksmithUpgradeEquipmentScreen.UpgradeSlotItem.ArmorItemData.itemID))?.SlotIndex ?? -1) 
                            - ((16 * (pageCounter - 1)));

                        blacksmithUpgradeEquipmentScreen.UpgradeSlotItem.SlotIndex = 
                            InventoryDataHandler.Instance.ArmorInventorySlot.Find(x => x.ArmorItemData.itemID.Equals(blacksmithUpgradeEquipmentScreen.UpgradeSlotItem.ArmorItemData.itemID))?.SlotIndex ?? blacksmithUpgradeEquipmentScreen.UpgradeSlotItem.SlotIndex;

                        if(index >= 0 && index < 16)
                        {
                            inventorySlotList[index].CancelLabel.GetComponent<Text>().text = Localization.Localize("Main Material");
                            inventorySlotList[index].CancelLabel.gameObject.SetActive(true);
                            inventorySlotList[index].BlackOverlaySprite.gameObject.SetActive(true);
                            inventorySlotList[index].EquippedLabel.gameObject.SetActive(false);
                        }
                    }
                }

                // Material slots on the upgrade panel are marked by their stored SlotIndex.
                for (int list = 0; list < blacksmithUpgradeEquipmentScreen.MaterialSlotList.Count; list++)
                {
                    if(blacksmithUpgradeEquipmentScreen.MaterialSlotList[list].MaterialSlotState == MaterialSlot.SlotState.FULL)
                    {
                        if(blacksmithUpgradeEquipmentScreen.MaterialSlotList[list].ArmorItemData != null)
                        {
                            int index = blacksmithUpgradeEquipmentScreen.MaterialSlotList[list].SlotIndex - ((16 * (pageCounter - 1)));
                            
                            if(index >= 0 && index < 16)
                            {
                                inventorySlotList[index].CancelLabel.GetComponent<Text>().text = Localization.Localize("Material");
                                inventorySlotList[index].CancelLabel.gameObject.SetActive(true);
                                inventorySlotList[index].BlackOverlaySprite.gameObject.SetActive(true);
                                inventorySlotList[index].EquippedLabel.gameObject.SetActive(false);
                            }
                        }
                    }
                }
            }
        }
        else if(blacksmithFusionScreen != null)
        {
            // The fusion panel's upgrade and material slots are marked the same way as on the
            // advance panel.
            if(blacksmithFusionScreen.UpgradeSlotItem.UpgradeSlotState == UpgradeSlot.SlotState.FULL)
            {
                if(blacksmithFusionScreen.UpgradeSlotItem.ArmorItemData != null)
                {
                    int index = blacksmithFusionScreen.UpgradeSlotItem.SlotIndex - ((16 * (pageCounter - 1)));

                    if(index >= 0 && index < 16)
                    {
                        inventorySlotList[index].CancelLabel.GetComponent<Text>().text = Localization.Localize("Main Material");
                        inventorySlotList[index].CancelLabel.gameObject.SetActive(true);
                        inventorySlotList[index].BlackOverlaySprite.gameObject.SetActive(true);
                        inventorySlotList[index].EquippedLabel.gameObject.SetActive(false);
                    }
                }
            }

            if(blacksmithFusionScreen.MaterialSlotItem.MaterialSlotState == MaterialSlot.SlotState.FULL)
            {
                if(blacksmithFusionScreen.MaterialSlotItem.ArmorItemData != null)
                {
                    int index = blacksmithFusionScreen.MaterialSlotItem.SlotIndex - ((16 * (pageCounter - 1)));
                    
                    if(index >= 0 && index < 16)
                    {
                        inventorySlotList[index].CancelLabel.GetComponent<Text>().text = Localization.Localize("Material");
                        inventorySlotList[index].CancelLabel.gameObject.SetActive(true);

                        inventorySlotList[index].BlackOverlaySprite.gameObject.SetActive(true);
                        inventorySlotList[index].EquippedLabel.gameObject.SetActive(false);
                    }
                }
            }
        }

        // With TradeToPanel open, the armor in its trade slot is marked Selected and the third tab
        // is disabled.
        TradeToScreen tradeToScreen = UIScreenManager.Instance.GetActiveScreen("TradeToPanel") as TradeToScreen;
        if(tradeToScreen != null)
        {
            if(isArmorTabOpen)
            {
                if(tradeToScreen.TradeSlot.TradeSlotState == TradeSlot.SlotState.FULL)
                {
                    if(tradeToScreen.TradeSlot.ArmorItemData != null)
                    {
                        int index = tradeToScreen.TradeSlot.SlotIndex - ((16 * (pageCounter - 1)));

                        if(index >= 0 && index < 16)
                        {
                            inventorySlotList[index].CancelLabel.GetComponent<Text>().text = Localization.Localize("Selected");
                            inventorySlotList[index].CancelLabel.gameObject.SetActive(true);
                            inventorySlotList[index].BlackOverlaySprite.gameObject.SetActive(true);
                            inventorySlotList[index].EquippedLabel.gameObject.SetActive(false);
                        }
                    }
                }
            }

            ThirdTabButton.interactable = false;
        }

        // Armor picked on MyPlayerTradePanel is marked Selected, and the third tab is disabled and
        // darkened.
        MyPlayerTradeScreen myPlayerTradeScreen = UIScreenManager.Instance.GetActiveScreen("MyPlayerTradePanel") as MyPlayerTradeScreen;

        if(myPlayerTradeScreen != null)
        {
            for(int i = 0 ; i < myPlayerTradeScreen.TradeSlots.Length; i++)
            {
                if(myPlayerTradeScreen.TradeSlots[i].TradeSlotState == TradeSlot.SlotState.FULL)
                {
                    if(myPlayerTradeScreen.TradeSlots[i].ArmorItemData != null)
                    {
                        int index = myPlayerTradeScreen.TradeSlots[i].SlotIndex - ((16 * (pageCounter - 1)));
                        
                        if(index >= 0 && index < 16)
                        {
                            inventorySlotList[index].CancelLabel.GetComponent<Text>().text = Localization.Localize("Selected");
                            inventorySlotList[index].CancelLabel.gameObject.SetActive(true);
                            inventorySlotList[index].BlackOverlaySprite.gameObject.SetActive(true);
                            inventorySlotList[index].EquippedLabel.gameObject.SetActive(false);
                        }
                    }
                }
            }

            ThirdTabButton.interactable = false;
            ThirdTabButton.GetComponent<Image>().color = new Color(0.2f,0.2f,0.2f);
        }

        // Hides the upgrade panel's item detail window if it is open.
        if(UIScreenManager.Instance.GetActiveScreen("BlacksmithUpgradeInventoryItemDetailPanel") != null)
            UIScreenManager.Instance.ForceHide("BlacksmithUpgradeInventoryItemDetailPanel");

        // Closes both loading panels, LoadingWindowPanel and LoadingWindowPanel2, whichever are
        // open.
        LoadingWindowScreen loadingWindowScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel") as LoadingWindowScreen;

        if(loadingWindowScreen != null)
        {
            loadingWindowScreen.OnBack();
        }

        LoadingWindowScreen loadingWindowScreen2 = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;

        if(loadingWindowScreen2 != null)
        {
            loadingWindowScreen2.OnBack();
        }

        // Paging passes isArrowButton as true, so the equipment panel is not rebuilt on each page.
        // Otherwise the panel is rebuilt through SetEquipmentScreen(false) or
        // SetEquipmentCostumeScreen to match isCostume.
        if(!isArrowButton)
        {
            if(equipmentScreen != null)
            {
                if(!equipmentScreen.isCostume)
                {
                    equipmentScreen.SetEquipmentScreen(false);
                }
                else
                {
                    equipmentScreen.SetEquipmentCostumeScreen();
                }
            }

        }
        if(this.InventoryBundleSellScreen.gameObject.activeSelf)
        {
            this.InventoryBundleSellScreen.ChangeSlotColorForInitTab(inventorySlotList);
        }


    }

    /// <summary>
    /// Draws the consumable item page from ItemInventorySlot and marks items picked for trade;
    /// unlike the weapon and armor tabs, it starts without a frame delay.
    /// </summary>
    public IEnumerator InitializeItemTab()
    {
        OpenItemTab = true;

        currentSlot = null;

        ResetTabs();

        ResetInventoryData();

        isItemsTabOpen = true;

            int indexer = ((16 * (pageCounter - 1)));

        #region Load Item InventoryData

        // Loads once through this class's LoadItemInventoryData, showing the loading panel if none
        // is open.
        if (!InventoryDataHandler.Instance.FirstLoadItem)
        {
            LoadingWindowScreen loadingWindowScreenCheck = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;

            if (loadingWindowScreenCheck == null)
                UIScreenManager.Instance.Show("LoadingWindowPanel2");

            yield return StartCoroutine(LoadItemInventoryData());
        }

        // Same retry as the other tabs: it runs itself again and waits until a load has set
        // FirstLoadItem.
        if(!InventoryDataHandler.Instance.FirstLoadItem)
        {
            yield return StartCoroutine(InitializeItemTab());
            yield break;
        }

        #endregion

        for (int i = 0; i < inventorySlotList.Count; i++)
        {
            inventorySlotList[i].SlotIndex =
                InventoryDataHandler.Instance.ItemInventorySlot[i + indexer].SlotIndex;

            inventorySlotList[i].InventorySlotState =
                InventoryDataHandler.Instance.ItemInventorySlot[i + indexer].InventorySlotState;

            inventorySlotList[i].ItemData =
                InventoryDataHandler.Instance.ItemInventorySlot[i + indexer].ItemData;

               inventorySlotList[i].InitializeDefaultSlot();

            // Only FULL slots are drawn. Items have no grade, so the background is NORMAL and the
            // label shows the item count.
            if (inventorySlotList[i].InventorySlotState == InventorySlot.SlotState.FULL)
            {
                inventorySlotList[i].ItemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite( 
                    ConnectionAddresses.ItemItemBundleDirectory, GameInformation.itemItemBundleVersion, InventoryDataHandler.Instance.ItemInventorySlot[i + indexer].ItemData.itemName);

                inventorySlotList[i].ItemSprite.color = Color.white;
                inventorySlotList[i].ItemSprite.enabled = true;

                string colorName = "NORMAL";

                inventorySlotList[i].ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite( 
                    ConnectionAddresses.InnerBackgroundBundleDirectory, GameInformation.innerBackgroundBundleVersion,  colorName);

                inventorySlotList[i].ItemCategorySprite.color = Color.white;

                inventorySlotList[i].InitializeItemCountLabel(inventorySlotList[i].ItemData.itemCount);
                inventorySlotList[i].ResetLabels();

                // An equipped item shows the equipped label and the dark overlay.
                if(inventorySlotList[i].ItemData.itemStatus == Item.ItemStatus.EQUIPPED)
                {
                    inventorySlotList[i].EquippedLabel.gameObject.SetActive(true);
                    inventorySlotList[i].CancelLabel.gameObject.SetActive(false);
                    inventorySlotList[i].BlackOverlaySprite.gameObject.SetActive(true);
                }

                // The trade marking sits inside the FULL branch of the slot loop, so it repeats
                // for each FULL slot on the page and is skipped on a page with none. Repeating it
                // sets the same labels again.
                TradeToScreen tradeToScreen = UIScreenManager.Instance.GetActiveScreen("TradeToPanel") as TradeToScreen;

                if(tradeToScreen != null && isItemsTabOpen)
                {
                    if(tradeToScreen.TradeSlot.TradeSlotState == TradeSlot.SlotState.FULL)
                    {
                        if(tradeToScreen.TradeSlot.ItemData != null)
                        {
                            int index = tradeToScreen.TradeSlot.SlotIndex - ((16 * (pageCounter - 1)));

                            if(index >= 0 && index < 16)
                            {
                                inventorySlotList[index].CancelLabel.GetComponent<Text>().text = Localization.Localize("Selected");
                                inventorySlotList[index].CancelLabel.gameObject.SetActive(true);
                                inventorySlotList[index].BlackOverlaySprite.gameObject.SetActive(true);
                                inventorySlotList[index].EquippedLabel.gameObject.SetActive(false);
                            }
                        }
                    }
                }

                MyPlayerTradeScreen myPlayerTradeScreen = UIScreenManager.Instance.GetActiveScreen("MyPlayerTradePanel") as MyPlayerTradeScreen;

                if(myPlayerTradeScreen != null)
                {
                    for(int j = 0 ; j < myPlayerTradeScreen.TradeSlots.Length; j++)
                    {
                        if(myPlayerTradeScreen.TradeSlots[j].TradeSlotState == TradeSlot.SlotState.FULL)
                        {
                            if(myPlayerTradeScreen.TradeSlots[j].ItemData != null)
                            {
                                int index = myPlayerTradeScreen.TradeSlots[j].SlotIndex - ((16 * (pageCounter - 1)));
                                
                                if(index >= 0 && index < 16)
                                {
                                    inventorySlotList[index].CancelLabel.GetComponent<Text>().text = Localization.Localize("Selected");
                                    inventorySlotList[index].CancelLabel.gameObject.SetActive(true);
                                    inventorySlotList[index].BlackOverlaySprite.gameObject.SetActive(true);
                                    inventorySlotList[index].EquippedLabel.gameObject.SetActive(false);
                                }
                            }
                        }
                    }
                }
            }
        }

        // MyPlayerTradePanel disables and darkens the third tab here, outside the loop, so this
        // applies even on a page with no FULL slots.
        MyPlayerTradeScreen myPlayerTrade = UIScreenManager.Instance.GetActiveScreen("MyPlayerTradePanel") as MyPlayerTradeScreen;

        if(myPlayerTrade != null)
        {
            ThirdTabButton.interactable = false;
            ThirdTabButton.GetComponent<Image>().color = new Color(0.2f,0.2f,0.2f);
        }

        // Hides the item detail window and both loading panels once the page is drawn.
        ItemDetailWindowScreen itemDetails = UIScreenManager.Instance.GetActiveScreen("ItemDetailWindowPanel") as ItemDetailWindowScreen;

        if(itemDetails != null)
            UIScreenManager.Instance.ForceHide("ItemDetailWindowPanel");

        LoadingWindowScreen loadingWindowScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel") as LoadingWindowScreen;

        if(loadingWindowScreen != null)
        {
            loadingWindowScreen.OnBack();
        }

        LoadingWindowScreen loadingWindowScreen2 = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;

        if(loadingWindowScreen2 != null)
        {
            loadingWindowScreen2.OnBack();
        }

        if(this.InventoryBundleSellScreen.gameObject.activeSelf)
        {
            this.InventoryBundleSellScreen.ChangeSlotColorForInitTab(inventorySlotList);
        }

        // In the Mine scene, ProductionManager.Get.PotionUpdate() runs after the items are drawn.
        if(GameInformation.SceneName == "Mine")
        {
            ProductionManager.Get.PotionUpdate();
        }
    }

    /// <summary>
    /// Draws the accessory page from AccessoryItemsSlot, assigning each cached element as its
    /// slot's AccessoryItemData, and first publishes the page's slot range on AccessoryParent.
    /// </summary>
    public IEnumerator InitializeAccessoryTab()
    {
        // For page 2 this gives SlotMin 16 and SlotMax 32.
        AccessoryParent.SlotMin = (pageCounter - 1) * 16;
        AccessoryParent.SlotMax = (pageCounter) * 16;

        // Loads once when FirstLoadAccessory is false. There is no retry here, so the page is
        // drawn from whatever the list holds after the load.
        if (!InventoryDataHandler.Instance.FirstLoadAccessory)
        {
            LoadingWindowScreen loadingWindowScreenCheck = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
            if (loadingWindowScreenCheck == null)
                UIScreenManager.Instance.Show("LoadingWindowPanel2");

            yield return StartCoroutine(LoadAccessoryData());
        }

        // Drawing accessories returns the tabs to the equipment set, with only the third tab
        // disabled.
        if(changeButtonClick)
        {
            changeButtonClick = false;
            ChangeInventoryTabSprite();
            ChangeInventoryTabText();
        }
        FirstTabButton.interactable = true;
        SecondTabButton.interactable = true;
        ThirdTabButton.interactable = false;

        OpenAccessoryTab = true;

        currentSlot = null;

        ResetTabs();

        ResetInventoryData();

        isAccessoryTabOpen = true;

        int indexer = ((16 * (pageCounter - 1)));

        // The sell screen recolors the list here, before the loop refills it; the other tabs do
        // this after drawing.
        if(inventoryBundleSellScreen.gameObject.activeSelf)
        {
            inventoryBundleSellScreen.ChangeSlotColorForInitTab(InventorySlotList);
        }

        for (int i = 0; i < inventorySlotList.Count; i++)
        {
            inventorySlotList[i].SlotIndex =  InventoryDataHandler.Instance.AccessoryItemsSlot[i + indexer].SlotIndex;

            // The accessory's slotState is cast to InventorySlot.SlotState by numeric value, so
            // both enums must list their states in the same order.
            inventorySlotList[i].InventorySlotState = (InventorySlot.SlotState)InventoryDataHandler.Instance.AccessoryItemsSlot[i + indexer].slotState;

            inventorySlotList[i].AccessoryItemData = InventoryDataHandler.Instance.AccessoryItemsSlot[i + indexer];

            // While the static accessoryItems list is empty, each slot keeps only its index, state
            // and data, and gets no icon, companion text or labels.
            if(accessoryItems.Count <= 0)
            {
                continue;
            }

            // The bounds test keeps accessoryItems from being read past its end, and an
            // AccessoryType of 3 or more shows CompanionText. The Outline is added only when it is
            // missing, so repeated visits do not stack outlines; it is black and offset by 2 by 2.
            if(i + indexer <= accessoryItems.Count - 1 && accessoryItems[i + indexer].AccessoryType >= 3)
            {
                inventorySlotList[i].CompanionText.SetActive(true);

                Outline tempOut = inventorySlotList[i].CompanionText.GetComponent<Outline>();
                if(tempOut == null)
                {
                    tempOut = inventorySlotList[i].CompanionText.AddComponent<Outline>();
                    tempOut.effectColor = Color.black;
                    tempOut.effectDistance = Vector2.one * 2;
                }

            }
            else
            {
                inventorySlotList[i].CompanionText.SetActive(false);
            }

            // The icon is taken directly from the cached accessory's Itemsprite rather than looked
            // up in an asset bundle.
            if(inventorySlotList[i].InventorySlotState == InventorySlot.SlotState.FULL)
            {
                inventorySlotList[i].ItemSprite.sprite = InventoryDataHandler.Instance.AccessoryItemsSlot[i + indexer].Itemsprite;
                inventorySlotList[i].ItemSprite.color = Color.white;
                inventorySlotList[i].ItemSprite.enabled = true;

                string colorName = "NORMAL";

                // The grade picks an icon-bundle frame named after it for Normal, Rare, Unique and
                // Legendary; any other grade falls back to the NORMAL inner background the other
                // tabs use.
                switch(InventoryDataHandler.Instance.AccessoryItemsSlot[i + indexer].Grade)
                {
                    case AccessoryItem.AccessoryGrade.Normal:
                        inventorySlotList[i].ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(
                            ConnectionAddresses.IconBundleDirectory, GameInformation.iconBundleVersion,  "Normal");
                        break;

                    case AccessoryItem.AccessoryGrade.Rare:
                        inventorySlotList[i].ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(
                            ConnectionAddresses.IconBundleDirectory, GameInformation.iconBundleVersion,  "Rare");
                        break;

                    case AccessoryItem.AccessoryGrade.Unique:
                        inventorySlotList[i].ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(
                            ConnectionAddresses.IconBundleDirectory, GameInformation.iconBundleVersion,  "Unique");
                        break;

                    case AccessoryItem.AccessoryGrade.Legendary:
                        inventorySlotList[i].ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(
                            ConnectionAddresses.IconBundleDirectory, GameInformation.iconBundleVersion,  "Legendary");
                        break;

                    default:
                        inventorySlotList[i].ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(
                            ConnectionAddresses.InnerBackgroundBundleDirectory, GameInformation.innerBackgroundBundleVersion,  colorName);
                        break;
                }

                inventorySlotList[i].ItemCategorySprite.color = Color.white;

                // Accessories show only their upgrade level, with no required-level or grade
                // label.
                inventorySlotList[i].InitializeUpgradeLevelLabel(inventorySlotList[i].AccessoryItemData.ItemUpgradeLevel);

                inventorySlotList[i].ResetLabels();

                // EQUIPPED, CEQUIPPED and SELECT all show the equipped label and the dark overlay
                // and set the text of the hidden cancel label; any other status hides the equipped
                // label, the cancel label and the overlay.
                if (inventorySlotList[i].AccessoryItemData.Status == AccessoryItem.ItemStatus.EQUIPPED)
                {
                    inventorySlotList[i].EquippedLabel.gameObject.SetActive(true);
                    inventorySlotList[i].CancelLabel.text = Localization.Localize("Equip");
                    inventorySlotList[i].CancelLabel.gameObject.SetActive(false);
                    inventorySlotList[i].BlackOverlaySprite.gameObject.SetActive(true);
                }
                else if (inventorySlotList[i].AccessoryItemData.Status == AccessoryItem.ItemStatus.CEQUIPPED)
                {
                    inventorySlotList[i].EquippedLabel.gameObject.SetActive(true);
                    inventorySlotList[i].CancelLabel.text = Localization.Localize("Equip");
                    inventorySlotList[i].CancelLabel.gameObject.SetActive(false);
                    inventorySlotList[i].BlackOverlaySprite.gameObject.SetActive(true);
                }
                else if (inventorySlotList[i].AccessoryItemData.Status == AccessoryItem.ItemStatus.SELECT)
                {
                    inventorySlotList[i].EquippedLabel.gameObject.SetActive(true);
                    inventorySlotList[i].CancelLabel.text = Localization.Localize("SELECT.");
                    inventorySlotList[i].CancelLabel.gameObject.SetActive(false);
                    inventorySlotList[i].BlackOverlaySprite.gameObject.SetActive(true);
                }
                else
                {
                    inventorySlotList[i].EquippedLabel.gameObject.SetActive(false);
                    inventorySlotList[i].CancelLabel.gameObject.SetActive(false);
                    inventorySlotList[i].BlackOverlaySprite.gameObject.SetActive(false);
                }
            }
        }


        LoadingWindowScreen loadingWindowScreen2 = 
            UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;

        if(loadingWindowScreen2 != null)
        {
            loadingWindowScreen2.OnBack();   
        }

        // Anything waiting on this coroutine resumes 0.1 seconds after the page is drawn.
        yield return new WaitForSeconds(.1f);
    }

    /// <summary>
    /// Draws the costume page from ArmorCostumeInventorySlot, gated by FirstLoadArmorCostume. It
    /// sets OpenArmorTab and isCostumeTabOpen and leaves isArmorTabOpen false.
    /// </summary>
    public IEnumerator InitializeArmorCostume(bool isForUpgrade = false, bool isArrowButton = false)
    {
        yield return new WaitForSeconds(0);

        OpenArmorTab = true;

        currentSlot = null;

        ResetTabs();

        ResetInventoryData();

        isCostumeTabOpen = true;

        int indexer = ((16 * (pageCounter - 1)));

        #region Load Armor Inventory Data

        // Loads through LoadArmorCostumeInventoryData, which sets the flag and closes the loading
        // panel itself.
        if (!InventoryDataHandler.Instance.FirstLoadArmorCostume)
        {
            LoadingWindowScreen loadingWindowScreenCheck = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;

            if (loadingWindowScreenCheck == null)
                UIScreenManager.Instance.Show("LoadingWindowPanel2");

            yield return StartCoroutine(LoadArmorCostumeInventoryData());
        }

        // Retries like the armor tab, passing isArrowButton as false.
        if(!InventoryDataHandler.Instance.FirstLoadArmorCostume)
        {
            yield return StartCoroutine(InitializeArmorCostume(isForUpgrade, false));
            yield break;
        }

        #endregion  

        for (int i = 0; i < inventorySlotList.Count; i++)
        {
            inventorySlotList[i].SlotIndex = 
                InventoryDataHandler.Instance.ArmorCostumeInventorySlot[i + indexer].SlotIndex;

            inventorySlotList[i].InventorySlotState =
                InventoryDataHandler.Instance.ArmorCostumeInventorySlot[i + indexer].InventorySlotState;

            inventorySlotList[i].ArmorItemData =
                InventoryDataHandler.Instance.ArmorCostumeInventorySlot[i + indexer].ArmorItemData;

            inventorySlotList[i].InitializeDefaultSlot();

            // Costume icons come from the male or female bundle chosen by CharacterPlayer, with no
            // fallback to the other bundle. Costumes show no grade or level, only the NORMAL
            // background and the equipped state.
            if (inventorySlotList[i].InventorySlotState == InventorySlot.SlotState.FULL)
            {
                if(GameInformation.CharacterPlayer == 0)
                {
                    inventorySlotList[i].ItemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite( 
                        ConnectionAddresses.MaleArmorItemBundleDirectory, GameInformation.malearmoritemBundleVersion,  InventoryDataHandler.Instance.ArmorCostumeInventorySlot[i + indexer].ArmorItemData.itemName);
                }
                else
                {
                    inventorySlotList[i].ItemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite( 
                        ConnectionAddresses.FemaleArmorItemBundleDirectory, GameInformation.femaleArmorItemBundleVersion,  InventoryDataHandler.Instance.ArmorCostumeInventorySlot[i + indexer].ArmorItemData.itemName);
                }

                inventorySlotList[i].ItemSprite.color = Color.white;
                inventorySlotList[i].ItemSprite.enabled = true;

                string colorName = "NORMAL";

                inventorySlotList[i].ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite( 
                    ConnectionAddresses.InnerBackgroundBundleDirectory, GameInformation.innerBackgroundBundleVersion,  colorName);

                inventorySlotList[i].ItemCategorySprite.color = Color.white;
                
                inventorySlotList[i].ResetLabels();

                if(inventorySlotList[i].ArmorItemData.itemStatus == ArmorItem.ItemStatus.EQUIPPED)
                {
                    inventorySlotList[i].EquippedLabel.gameObject.SetActive(true);
                    inventorySlotList[i].CancelLabel.gameObject.SetActive(false);
                    inventorySlotList[i].BlackOverlaySprite.gameObject.SetActive(true);
                }
            }
        }

        EquipmentScreen equipmentScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;

        TradeToScreen tradeToScreen = UIScreenManager.Instance.GetActiveScreen("TradeToPanel") as TradeToScreen;

        if(tradeToScreen != null && isArmorTabOpen)
        {
            if(tradeToScreen.TradeSlot.TradeSlotState == TradeSlot.SlotState.FULL)
            {
                int index = tradeToScreen.TradeSlot.SlotIndex - ((16 * (pageCounter - 1)));

                if(index >= 0 && index < 16)
                {
                    inventorySlotList[index].CancelLabel.GetComponent<Text>().text = Localization.Localize("Selected");
                    inventorySlotList[index].CancelLabel.gameObject.SetActive(true);
                    inventorySlotList[index].BlackOverlaySprite.gameObject.SetActive(true);
                    inventorySlotList[index].EquippedLabel.gameObject.SetActive(false);
                }
            }
        }

        // Costumes picked on MyPlayerTradePanel are marked Selected; the third tab is left as it
        // is here.
        MyPlayerTradeScreen myPlayerTradeScreen = UIScreenManager.Instance.GetActiveScreen("MyPlayerTradePanel") as MyPlayerTradeScreen;

        if(myPlayerTradeScreen != null)
        {
            for(int i = 0 ; i < myPlayerTradeScreen.TradeSlots.Length; i++)
            {
                if(myPlayerTradeScreen.TradeSlots[i].TradeSlotState == TradeSlot.SlotState.FULL)
                {                    
                    if(myPlayerTradeScreen.TradeSlots[i].ArmorItemData != null)
                    {
                        int index = myPlayerTradeScreen.TradeSlots[i].SlotIndex - ((16 * (pageCounter - 1)));
                        
                        if(index >= 0 && index < 16)
                        {
                            inventorySlotList[index].CancelLabel.GetComponent<Text>().text = Localization.Localize("Selected");
                            inventorySlotList[index].CancelLabel.gameObject.SetActive(true);
                            inventorySlotList[index].BlackOverlaySprite.gameObject.SetActive(true);
                            inventorySlotList[index].EquippedLabel.gameObject.SetActive(false);
                        }
                    }
                }
            }
        }

        if(UIScreenManager.Instance.GetActiveScreen("BlacksmithUpgradeInventoryItemDetailPanel") != null)
            UIScreenManager.Instance.ForceHide("BlacksmithUpgradeInventoryItemDetailPanel");

        LoadingWindowScreen loadingWindowScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel") as LoadingWindowScreen;

        if(loadingWindowScreen != null)
        {
            loadingWindowScreen.OnBack();
        }

        LoadingWindowScreen loadingWindowScreen2 = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;

        if(loadingWindowScreen2 != null)
        {
            loadingWindowScreen2.OnBack();
        }

        // The equipment panel is rebuilt unless the call came from paging, as on the armor tab.
        if(!isArrowButton)
        {
            if(equipmentScreen != null)
            {
                if(!equipmentScreen.isCostume)
                {
                    equipmentScreen.SetEquipmentScreen(false);
                }
                else
                {
                    equipmentScreen.SetEquipmentCostumeScreen();
                }
            }
        }


        if(this.InventoryBundleSellScreen.gameObject.activeSelf)
        {
            this.InventoryBundleSellScreen.ChangeSlotColorForInitTab(inventorySlotList);
        }
    }


    public void ShowItemDetailWindow()
    {
        UIScreenManager.Instance.Show("ItemDetailWindowPanel");
    }

    /// <summary>
    /// Prepares the screen each time it opens: it draws weapons, restores the tab buttons and the
    /// hint overlay, and preloads armor.
    /// </summary>
    public override void Show()
    {
        // When the upgrade tutorial is unfinished, only LoadArmorDataOnWeaponTab below draws the
        // weapon tab, and it may then start the tutorial hand.
        if(GameInformation.IsUpgradeEquipmentTutorialDone)
        {
            StartCoroutine(InitializeWeaponTab());
        }

        // Sets the local z position to −200 and keeps x and y.
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -200f);

        base.Show();

        InitializeColorText();

        // The first tab starts disabled because weapons open first.
        FirstTabButton.interactable = false;
        SecondTabButton.interactable = true;
        ThirdTabButton.interactable = true;
        ChangeTabButton.interactable = true;

        // Recomputed on every Show from the user's ID number, the character index and passcode.
        code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber +
            GameInformation.CharacterPlayer.ToString() + passcode);

        LobbyHUDScreen lobbyHUD = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;

        // With the popup flag set, the hint overlay is hidden at once unless the blacksmith panel
        // is open, and it is hidden after three seconds in either case.
        if(m_bMessagePopupWindow)
        {
            if(UIScreenManager.Instance.GetActiveScreen("BlacksmithPanel") == null)
            {
                messageOverlay.gameObject.SetActive(false);
            }
        }

        LoadingWindowScreen loadingWindowScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel") as LoadingWindowScreen;

        if(loadingWindowScreen != null)
        {
            loadingWindowScreen.OnBack();
        }

        if(m_bMessagePopupWindow)
            StartCoroutine(hideMessageOverlay());

        // The page count starts at the weapon value because Show opens weapons.
        pageDenominatorLabel.text = (GameInformation.Weapon_UnlockInventory_Count / 16).ToString();

        // Started without waiting, so the rest of Show runs before anything is drawn.
        StartCoroutine(LoadArmorDataOnWeaponTab());

        // Reset so that a caller's false applies to this Show only.
        m_bMessagePopupWindow = true;

        TradeScreen tradeScreen = UIScreenManager.Instance.GetActiveScreen("TradePanel") as TradeScreen;
        MyPlayerTradeScreen myPlayerTradeScreen = UIScreenManager.Instance.GetActiveScreen("MyPlayerTradePanel") as MyPlayerTradeScreen;
        // During a trade, the third tab is disabled and darkened; ResetButtons does not restore
        // the tint.
        if(tradeScreen != null || myPlayerTradeScreen != null)
        {
            ThirdTabButton.interactable = false;
            ThirdTabButton.GetComponent<Image>().color = new Color(0.2f,0.2f,0.2f);
        }

        if(lobbyHUD != null)
        {
            lobbyHUD.PlayerCurrenyContainerHierarchyUp();
        }
    }

    /// <summary>
    /// Draws the weapon tab and then preloads armor, so the armor tab later opens without a server
    /// wait. It does nothing while the companion detail panel is open.
    /// </summary>
    IEnumerator LoadArmorDataOnWeaponTab()
    {
        CompanionDetailScreen companionDetails = UIScreenManager.Instance.GetActiveScreen("CompanionDetailPanel") as CompanionDetailScreen;


        if(companionDetails != null)
        {
            yield break;
        }


        yield return StartCoroutine(InitializeWeaponTab());
        

        // A recorded armor sale invalidates both the armor and the costume caches and clears the
        // sale flag before the preload check.
        if (AchievementNotification.achievementNotification.isSoldArmor)
        {
            InventoryDataHandler.Instance.FirstLoadArmor = false;
            InventoryDataHandler.Instance.FirstLoadArmorCostume = false;
            AchievementNotification.achievementNotification.isSoldArmor = false;
        }

        // Armor is fetched here only when it is not cached; the costume cache cleared above is not
        // reloaded here.
        if (!InventoryDataHandler.Instance.FirstLoadArmor)
        {
            yield return StartCoroutine(LoadArmorInventoryData());
        }

        // During the upgrade tutorial with the blacksmith panel open, the hand tutorial is shown
        // and moved to its blacksmith position.
        if(!GameInformation.IsUpgradeEquipmentTutorialDone)
        {
            BlacksmithScreen blacksmithScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithPanel") as BlacksmithScreen;
            if(blacksmithScreen != null)
            {
                UIScreenManager.Instance.Show("HandTutorialPanel");
                HandTutorialScreen tutScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
                tutScreen.LobbyUpgradeBlacksmithSecondPosition();
            }
        }
    }

    /// <summary>
    /// Hides the hint overlay three seconds after Show started this coroutine.
    /// </summary>
    IEnumerator hideMessageOverlay()
    {
        yield return new WaitForSeconds(3.0f);
        messageOverlay.gameObject.SetActive(false);
    }

    /// <summary>
    /// Clears the selected slot after the base close.
    /// </summary>
    public override void OnBack()
    {
        base.OnBack();
        currentSlot = null;
    }

    #region Setters and Getters

    public int PageCounter
    {
        get { return pageCounter; }
        set { pageCounter = value; }
    }

    public InventorySlot CurrentSlot
    {
        get { return currentSlot; }
        set { currentSlot = value; }
    }

    public bool IsWeaponTabOpen
    {
        get { return isWeaponTabOpen; }
    }

    public bool IsArmorTabOpen
    {
        get { return isArmorTabOpen; }
    }

    public bool IsJewelsTabOpen
    {
        get { return isJewelsTabOpen; }
    }

    public bool IsItemsTabOpen
    {
        get { return isItemsTabOpen; }
    }

    public bool IsMaterialsTabOpen
    {
        get { return isMaterialsTabOpen; }
    }

    public bool IsAccessoryTabOpen
    {
        get { return isAccessoryTabOpen; }
    }

    public bool IsCostumeTabOpen
    {
        get { return isCostumeTabOpen; }
    }

    #endregion

    /// <summary>
    /// Loads materials and then items when either cache is empty, showing LoadingWindowPanel2 if
    /// none is open. This coroutine does not close the panel itself.
    /// </summary>
    public IEnumerator LoadInventoryData()
    {
        // this != null uses UnityEngine.Object's equality, so a destroyed screen skips both loads.
        if(this != null)
        {
            if (!InventoryDataHandler.Instance.FirstLoadMaterial ||
            !InventoryDataHandler.Instance.FirstLoadItem)
            {
                LoadingWindowScreen loadingWindowScreenCheck =UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;

                if (loadingWindowScreenCheck == null)
                    UIScreenManager.Instance.Show("LoadingWindowPanel2");

                if (!InventoryDataHandler.Instance.FirstLoadMaterial)
                {
                    yield return StartCoroutine(LoadMaterialInventoryData());
                }

                if (!InventoryDataHandler.Instance.FirstLoadItem)
                {
                    yield return StartCoroutine(LoadItemInventoryData());
                }
            }
        }

    }

    /// <summary>
    /// Runs the weapon request on this component, then, if the advance or upgrade panel is open,
    /// rebuilds the equipment panel and player details, and only then sets FirstLoadWeapon.
    /// InitializeWeaponTab uses InventoryDataHandler's loader rather than this one.
    /// </summary>
    public IEnumerator LoadWeaponInventoryData()
    {
        yield return StartCoroutine(ServerFunction.Inventory.LoadWeaponInventoryData());

        BlacksmithAdvanceScreen blacksmithAdvance = UIScreenManager.Instance.GetActiveScreen("BlacksmithAdvancePanel") as BlacksmithAdvanceScreen;
        BlacksmithUpgradeEquipmentScreen blacksmithUpgradeEquipmentScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithUpgradeEquipmentPanel") as BlacksmithUpgradeEquipmentScreen;
        if(blacksmithAdvance != null || blacksmithUpgradeEquipmentScreen != null)
        {
            EquipmentScreen equipmentScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
            if(equipmentScreen != null)
            {
                PlayerDetailsScreen playerDetailScreen = UIScreenManager.Instance.GetActiveScreen("PlayerDetailsPanel") as PlayerDetailsScreen;
                equipmentScreen.SetEquipmentScreen(true);
                if(playerDetailScreen != null)
                {
                    playerDetailScreen.InitializeValues();
                }
            }
        }
        InventoryDataHandler.Instance.FirstLoadWeapon = true;
    }

    /// <summary>
    /// Runs the request on CoroutineHandler.Instance rather than on this screen, and sets
    /// FirstLoadArmor once the request ends.
    /// </summary>
    public IEnumerator LoadArmorInventoryData()
    {
        yield return CoroutineHandler.Instance.StartCoroutine(ServerFunction.Inventory.LoadArmorInventoryData());

        InventoryDataHandler.Instance.FirstLoadArmor = true;
        EquipmentScreen equipmentScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
        PlayerDetailsScreen playerDetailScreen = UIScreenManager.Instance.GetActiveScreen("PlayerDetailsPanel") as PlayerDetailsScreen;
        
        if(equipmentScreen != null)
        {
            // Rebuilds the equipment panel through SetEquipmentScreen(false) without checking
            // isCostume, then the player details, then closes LoadingWindowPanel2.
            equipmentScreen.SetEquipmentScreen(false);
            if(playerDetailScreen != null)
            {
                playerDetailScreen.InitializeValues();
            }
        }

        if(UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") != null)
        {
            LoadingWindowScreen loadingWindowScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
            if(loadingWindowScreen != null)
            {
                loadingWindowScreen.OnBack();
            }
        }
    }

    /// <summary>
    /// Sets OpenItemTab and waits for the server item load; FirstLoadItem, which InitializeItemTab
    /// checks next, is not set here.
    /// </summary>
    public IEnumerator LoadItemInventoryData(MonoBehaviour monoBeh = null, string pCode = null)
    {
        OpenItemTab = true;
        yield return CoroutineHandler.Instance.StartCoroutine(ServerFunction.Inventory.LoadItemInventoryData());
    } 
    
    /// <summary>
    /// Waits for the server material load on CoroutineHandler.Instance; FirstLoadMaterial is not
    /// set here.
    /// </summary>
    public IEnumerator LoadMaterialInventoryData(MonoBehaviour monoBeh = null, string pCode = null)
    {
        yield return CoroutineHandler.Instance.StartCoroutine(ServerFunction.Inventory.LoadMaterialInventoryData());
    }

    /// <summary>
    /// Logs one error line with the user's ID number, the character, the action and the message,
    /// followed by the local time. Hour, minute and second are not zero-padded, so 9:05:03 is
    /// written as 9:5:3.
    /// </summary>
    public void ErrorPush(string doit, string Message)
    {
        System.DateTime now1 = System.DateTime.Now;

        string Log = string.Format("idnum : {0} /  chargen : {1} / player_doit : {2} / error_message : {3}", 
        GameInformation.UserIDRandNumber , GameInformation.CharacterPlayer,
        doit ,
        Message + string.Format(" / Time(h,m,s) : {0}:{1}:{2}", now1.Hour, now1.Minute, now1.Second));

        CustomDebug.Debug.LogError(Log);
    }

    /// <summary>
    /// Waits for the server accessory load on CoroutineHandler.Instance; FirstLoadAccessory is not
    /// set here.
    /// </summary>
    public IEnumerator LoadAccessoryData()
    {
        yield return CoroutineHandler.Instance.StartCoroutine(ServerFunction.Inventory.LoadAccessoryData());
    }

    /// <summary>
    /// Sets FirstLoadArmorCostume as soon as the request ends, rebuilds the equipment panel in
    /// costume mode and the player details, and then closes LoadingWindowPanel2.
    /// </summary>
    public IEnumerator LoadArmorCostumeInventoryData()
    {
        yield return CoroutineHandler.Instance.StartCoroutine(ServerFunction.Inventory.LoadArmorCostumeInventoryData());

        InventoryDataHandler.Instance.FirstLoadArmorCostume = true;

        BlacksmithAdvanceScreen blacksmithAdvance = UIScreenManager.Instance.GetActiveScreen("BlacksmithAdvancePanel") as BlacksmithAdvanceScreen;

        EquipmentScreen equipmentScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
        PlayerDetailsScreen playerDetailScreen = UIScreenManager.Instance.GetActiveScreen("PlayerDetailsPanel") as PlayerDetailsScreen;
        if(equipmentScreen != null)
        {
            equipmentScreen.SetEquipmentCostumeScreen();

            if(playerDetailScreen != null)
            {
                playerDetailScreen.InitializeValues();
            }
        }

        if(UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") != null)
        {
            LoadingWindowScreen loadingWindowScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
            if(loadingWindowScreen != null)
            {
                loadingWindowScreen.OnBack();
            }
            InventoryDataHandler.Instance.FirstLoadArmorCostume = true;
        }
    }

    /// <summary>
    /// Writes into the cached item list, not the visible slots: it marks entry index OCCUPIED and
    /// then passes the item to InitializeItemData. InitializeItemTab draws only FULL slots, so the
    /// grid shows the item only if the slot's state ends up FULL. index must lie within
    /// ItemInventorySlot.
    /// </summary>
    public void AddItemItem(int index, Item itemItemData, int amount = 0)
    {
        InventoryDataHandler.Instance.ItemInventorySlot[index].InventorySlotState =
            InventorySlot.SlotState.OCCUPIED;

        InventoryDataHandler.Instance.ItemInventorySlot[index].InitializeItemData(itemItemData);
    }

    /// <summary>
    /// Localizes a name word by word: it splits on single spaces, localizes each piece and joins
    /// the pieces with one space. "Iron Sword" becomes Localize("Iron") + " " + Localize("Sword"),
    /// a one-word name skips the loop and is localized alone, and null or empty is returned
    /// unchanged.
    /// </summary>
    public string TranslateItemName(string name)
    {
        if(string.IsNullOrEmpty(name))
        {
            return name;
        }

        string tempName = string.Empty;

        string[] words = name.Split(new char[]{' '});


        for(int i = 0; i < words.Length - 1; i++)
        {
            tempName += Localization.Localize(words[i]) + " ";
        }

        tempName += Localization.Localize(words[words.Length - 1]);

        return tempName;
    }

    /// <summary>
    /// Hides the equipment and back panels. If the accessory fabrication panel is active, it opens
    /// that panel's own sell view; otherwise it activates the shared bundle screen and passes
    /// isSell to Init.
    /// </summary>
    public void ShowBundleSellScreen(bool isSell)
    {
        EquipmentScreen equipmentScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;

        BackScreen backScreen = UIScreenManager.Instance.GetActiveScreen("BackPanel") as BackScreen;

        if(equipmentScreen != null)
        {
            equipmentScreen.gameObject.SetActive(false);
        }

        if(backScreen != null)
        {
            backScreen.gameObject.SetActive(false);
        }

        AccessoryFabrication accessoryFabrication = UIScreenManager.Instance.GetActiveScreen("BlacksmithAccessoryFabricationPanel") as AccessoryFabrication;

        if(accessoryFabrication != null)
        {
            accessoryFabrication.AccessorySellScreen();
        }
        else
        {
            inventoryBundleSellScreen.gameObject.SetActive(true);
            inventoryBundleSellScreen.Init(isSell);
        }

        
    }

    /// <summary>
    /// Recolors and unselects the slots, closes the result view and hides the bundle screen. It
    /// then shows the equipment and back panels again and redraws the open category.
    /// </summary>
    public void CloseBundleSellScreen()
    {
        inventoryBundleSellScreen.ChangeSlotColorForInitTab(InventorySlotList);
        inventoryBundleSellScreen.UnSelectSlots();
        inventoryBundleSellScreen.CloseResult();
        inventoryBundleSellScreen.gameObject.SetActive(false);

        EquipmentScreen equipmentScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
        BackScreen backScreen = UIScreenManager.Instance.GetActiveScreen("BackPanel") as BackScreen;

        if(equipmentScreen != null)
        {
            equipmentScreen.gameObject.SetActive(true);
        }

        // The back panel is moved to the end of its siblings so it draws over the panels just
        // reopened.
        backScreen.gameObject.SetActive(true);
        backScreen.transform.SetAsLastSibling();

        // After an initializer only one open-tab flag is true, so at most one branch runs;
        // isArrowButton false lets the weapon, armor and costume redraws rebuild the equipment
        // panel too.
        if(isWeaponTabOpen)
        {
            StartCoroutine(InitializeWeaponTab(false, false));
        }
        else if(isArmorTabOpen)
        {
            StartCoroutine(InitializeArmorTab(false, false));
        }
        else if(isItemsTabOpen)
        {
            StartCoroutine(InitializeItemTab());
        }
        else if(isMaterialsTabOpen)
        {
            StartCoroutine(InitializeMaterialsTab(false, false));
        }
        else if(isAccessoryTabOpen)
        {
            StartCoroutine(InitializeAccessoryTab());
        }
        else if(isCostumeTabOpen)
        {
            StartCoroutine(InitializeArmorCostume(false, false));
        }
    }

    /// <summary>
    /// Adds one to a visible material's count without a server call while the materials tab is
    /// open. If no visible slot has that materialName, Find returns null and the increment throws,
    /// as does a visible slot without material data; the catch then reloads the tab through
    /// SetSlot.
    /// </summary>
    public void UpdateSlot(string name)
    {
        if(isMaterialsTabOpen)
        {
            try
            {
                InventorySlot tempInventorySlot = inventorySlotList.Find(x => x.MaterialItemData.materialName == name);
                tempInventorySlot.MaterialItemData.materialCount++;
                tempInventorySlot.InitializeItemCountLabel(tempInventorySlot.MaterialItemData.materialCount);
            }
            catch
            {
                StartCoroutine(SetSlot());
            }
        }
    }

    /// <summary>
    /// Forces a server reload by clearing FirstLoadMaterial, redraws the materials tab with default
    /// arguments (so IsFusionActive and IsAdvanceActive become false), and then rewrites each
    /// visible count label.
    /// </summary>
    private IEnumerator SetSlot()
    {
        InventoryDataHandler.Instance.FirstLoadMaterial = false;
        yield return StartCoroutine(InitializeMaterialsTab());
        foreach(InventorySlot tempInventorySlot in inventorySlotList)
        {
            tempInventorySlot.InitializeItemCountLabel(tempInventorySlot.MaterialItemData.materialCount);
        }
    }



    /// <summary>
    /// Ends the inventory tutorial when back is allowed. It claims tutorial reward 6, marks the
    /// tutorial done, strips the tutorial's raycaster and canvas from the back button and shows the reward.
    /// </summary>
    public override void OnBackButtonRun()
    {
        // The base back handling runs first on every call. The tutorial ending below follows only
        // when the inventory tutorial is unfinished and the hand tutorial allows going back.
        base.OnBackButtonRun();


        if(!GameInformation.IsInventoryTutorialDone)
        {
            HandTutorialScreen tutScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
            if(tutScreen == null)
            {
                return;
            }

            if(tutScreen.canBack == false)
            {
                return;
            }
            // Both reward coroutines are started without waiting, so the local flag and the panel
            // changes below happen in the same call.
            StartCoroutine(ServerFunction.ClaimTutorialReward(6));
            StartCoroutine(AchievementNotification.achievementNotification.DoneTutorial(6));

            PetInventoryDataHandler.Instance.IsFirstLoadPetInventory = false;
            // Setting this lifts the IsInventoryTutorialDone gates checked by the arrow, material,
            // costume and rest-tab handlers.
            GameInformation.IsInventoryTutorialDone = true;
            tutScreen.RemoveGraphicRaycasterComponent(backScreen.BackButton);
            tutScreen.RemoveCanvasComponent(backScreen.BackButton);

            backScreen.isChangeOrderLayer = true;
            tutScreen.OnBack();
            // The lesson's reward (TutorialRewardScreen.Show: the bag's); its OK leads on to the companion lesson.
            UIScreenManager.Instance.Show("TutorialRewardPanel");
        }
    }
}
