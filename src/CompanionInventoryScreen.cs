/*
 * Shows the player's companions nine per page. The visible slot components copy their state from
 * PetInventoryDataHandler's shared slot list, starting at an offset set by the current page. A
 * slot is then marked when another open screen (strengthen, evolve, or one of two trade screens)
 * already holds that pet. Show starts LoadCompanionInventory_DisplayData, which waits for the
 * server loads of inventory and equipment, draws the page through InitializePetInventory, puts the
 * first pet in the detail panel and closes the loading windows. The arrow buttons change the page
 * and redraw it. Other screens are looked up by panel name through UIScreenManager on each call
 * rather than kept in fields.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A screen whose serialized slot list is reused for every page, so only the data copied into it
/// changes when the page changes.
/// </summary>
public class CompanionInventoryScreen : ActiveScreen
{
    #region Variable
    /// <summary>
    /// Set in Show from GameInformation.Md5Sum, applied to the user id, the character and the
    /// passcode joined as one string.
    /// </summary>
    private string code;
    /// <summary>
    /// Copied from timerLoadingScreen.key_val each time Show runs.
    /// </summary>
    private string passcode;

    /// <summary>
    /// The 1-based page now shown. Page n covers shared-list positions 9*(n-1) to 9*(n-1)+8.
    /// </summary>
    [SerializeField] private int pageCounter = 1;
    /// <summary>
    /// Compared with pageCounter in PageChecker; the choice animation object is shown only while
    /// the page shown equals this page.
    /// </summary>
    [SerializeField] private int savePageCounter = 1;

    [SerializeField] private Text pageNumeratorLabel;
    [SerializeField] private Text pageDenominatorLabel;

    [SerializeField] private List<PetInventorySlot> petInventorySlotList;
    [SerializeField] private PetInventorySlot currentSlot;
    /// <summary>
    /// Only read and written through SaveCurrentSlotID; this class does not use it otherwise.
    /// </summary>
    [SerializeField] private int saveCurrentSlotID;

    /// <summary>
    /// Lower bound for pageCounter in OnLeftArrowButtonClick.
    /// </summary>
    private const int MIN_PAGE = 1;

    /// <summary>
    /// Shown or hidden by PageChecker, Show, the display coroutine and OnBackButtonRun.
    /// </summary>
    [SerializeField] private GameObject choiceAnimationPrefab;

    /// <summary>
    /// Returns the same list instance as the PetInventorySlotList property, not a copy.
    /// </summary>
    public List<PetInventorySlot> GetPetInventorySlotList()
    {
        return petInventorySlotList;
    }

    #endregion

    #region Properties
    public List<PetInventorySlot> PetInventorySlotList { get { return petInventorySlotList; } set { petInventorySlotList = value; } }
    public PetInventorySlot CurrentSlot { get { return currentSlot; } set { currentSlot = value; } }
    public int PageCounter { get { return pageCounter; } set { pageCounter = value; } }
    public int SaveCurrentSlotID { get { return saveCurrentSlotID; } set { saveCurrentSlotID = value; } }
    public int SavePageCounter { get { return savePageCounter; } set { savePageCounter = value; } }
    public GameObject ChoiceAnimationPrefab { get { return choiceAnimationPrefab; } }
    #endregion

    #region ButtonClick

    /// <summary>
    /// Both arrows do nothing until the companion equip and strengthen tutorials are finished.
    /// </summary>
    public void OnLeftArrowButtonClick()
    {
		if(GameInformation.IsCompanionEquipTutorialDone == false || GameInformation.IsCompanionStrengthenTutorialDone == false) return;
        SoundManager.Instance.PlaySFX("ButtonTap");
        // From page 1 the counter drops to 0, is put back to 1 by the check below, and the redraw
        // is skipped, so nothing on screen changes.
        pageCounter--;
        if (pageCounter < MIN_PAGE)
        {
            pageCounter = MIN_PAGE;
        }
        else
        {
            pageNumeratorLabel.text = pageCounter.ToString();
            // Redraws from the shared list at the new offset. The loop that follows runs
            // InitializeLabels again on full slots whose pet is equipped for PVE.
            InitializePetInventory(false);
            for (int i = 0; i < petInventorySlotList.Count; i++)
            {
                if (petInventorySlotList[i].PetSlotState == PetInventorySlot.SlotState.FULL && petInventorySlotList[i].PetItemData.petEquipStatusPVE == PetItem.PetEquipStatusPVE.EQUIPPED)
                {
                    petInventorySlotList[i].InitializeLabels();
                }
            }
            PageChecker();
        }
    }

    /// <summary>
    /// Hides the parent object of the detail screen's HP label. Nothing happens when the
    /// CompanionDetailPanel is not open.
    /// </summary>
    public void OffSlotCursor() {
        CompanionDetailScreen screen = UIScreenManager.Instance.GetActiveScreen("CompanionDetailPanel") as CompanionDetailScreen;
        if(screen != null) {
            screen.GetHpValueLabel().transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// On the saved page the choice animation object is turned on only if the first visible slot
    /// has a non-zero PetID; if that id is 0, the object keeps its current state. On any other page
    /// it is turned off.
    /// </summary>
    public void PageChecker()
    {
        if (pageCounter == savePageCounter)
        {
            if (petInventorySlotList[0].PetID != 0)
            {
                choiceAnimationPrefab.SetActive(true);
            }
        }
        else
        {
            choiceAnimationPrefab.SetActive(false);
        }
    }
    public void OnRightArrowButtonClick()
    {
		if(GameInformation.IsCompanionEquipTutorialDone == false || GameInformation.IsCompanionStrengthenTutorialDone == false) return;
        SoundManager.Instance.PlaySFX("ButtonTap");
        pageCounter++;
        // The last page is Companion_UnlockInventory_Count / 9 with integer division. For example,
        // 27 unlocked slots give page 3, and 30 give page 3 as well. Moving past it resets the
        // counter and skips the redraw.
        if (pageCounter > GameInformation.Companion_UnlockInventory_Count / 9)
        {
            pageCounter = GameInformation.Companion_UnlockInventory_Count / 9;
        }
        else
        {
            pageNumeratorLabel.text = pageCounter.ToString();
            InitializePetInventory(false);
            for (int i = 0; i < petInventorySlotList.Count; i++)
            {
                if (petInventorySlotList[i].PetSlotState == PetInventorySlot.SlotState.FULL && petInventorySlotList[i].PetItemData.petEquipStatusPVE == PetItem.PetEquipStatusPVE.EQUIPPED)
                {
                    petInventorySlotList[i].InitializeLabels();
                }
            }
            PageChecker();
        }
    }
    #endregion

    #region Initialize

    /// <summary>
    /// Clears the selection and the item data of every visible slot, but only while the
    /// CompanionInventoryPanel is active. Otherwise the slots are left unchanged.
    /// </summary>
    public void ResetInventoryData()
    {
        if(UIScreenManager.Instance.GetActiveScreen("CompanionInventoryPanel") != null) {
			currentSlot = null;

			for (int i = 0; i < petInventorySlotList.Count; i++)
			{
				petInventorySlotList[i].PetItemData = null;
			}
		}
    }

    /// <summary>
    /// Fills the visible slots for pageCounter from the shared list and then applies marks for
    /// other open screens. needsToOpen set to true leaves LoadingWindowPanel2 open, so the caller
    /// can close it. isFromEvolvingAndEquipped is not read here.
    /// </summary>
    public void InitializePetInventory(bool needsToOpen = false, bool isFromEvolvingAndEquipped = false)
    {
        ResetInventoryData();// resets all data first

        // For example, page 2 gives an offset of 9, so visible slot i takes shared entry i + 9.
        // The shared list must hold at least offset plus the visible slot count entries.
        int offset = 9 * (pageCounter - 1); // page marker/indicator

        PetInventoryDataHandler.Instance.SortPetDataHandler();

        LoadingWindowScreen loadingWindowScreen;

        if(needsToOpen == false) {
            loadingWindowScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
            if (loadingWindowScreen != null)
            {
                loadingWindowScreen.OnBack();
            }
        }
		List<PetInventorySlot> temporarySlotListData = new List<PetInventorySlot>();
		temporarySlotListData.AddRange(PetInventoryDataHandler.Instance.PetInventorySlotList);
		for (int i = 0; i < temporarySlotListData.Count; i++) {
			PetInventoryDataHandler.Instance.PetInventorySlotList[i] = temporarySlotListData[i];
		}
		// After this loop, each shared entry's SlotIndex equals its position in the list. The mark
		// checks below depend on that when they turn a SlotIndex into a position on the page.
		for (int i = 0; i < temporarySlotListData.Count; i++) {
			PetInventoryDataHandler.Instance.PetInventorySlotList[i].SlotIndex = i;
		}

        currentSlot = null; // initialize selected slot to null
        for (int i = 0; i < petInventorySlotList.Count; i++)
        {
            petInventorySlotList[i].ResetLabels();

            // Copies the index, state and item reference into the visible slot. The label setup
            // below reads these copied values.
            petInventorySlotList[i].SlotIndex = PetInventoryDataHandler.Instance.PetInventorySlotList[i + offset].SlotIndex;
            petInventorySlotList[i].PetSlotState = PetInventoryDataHandler.Instance.PetInventorySlotList[i + offset].PetSlotState;
            petInventorySlotList[i].PetItemData = PetInventoryDataHandler.Instance.PetInventorySlotList[i + offset].PetItemData;

            petInventorySlotList[i].InitializeDefault();
            // Only full slots get an icon, grade, name, labels, level and strengthen text. Other
            // slots keep the result of InitializeDefault.
            if (petInventorySlotList[i].PetSlotState == PetInventorySlot.SlotState.FULL)
            {
                petInventorySlotList[i].InitializePetIcon();
                petInventorySlotList[i].InitializeGradeBackground();
                petInventorySlotList[i].InitializePetGrade();
                petInventorySlotList[i].InitializePetName();
                petInventorySlotList[i].InitializeLabels();
                petInventorySlotList[i].InitializePetLevelLabel();
                petInventorySlotList[i].InitializeStrengthenLabel();
            }

            // below is to initialize "Material, Cancel, Selected, Equipped"..etc. labels in slot
            CompanionStrengthenScreen companionStrengthenScreen = UIScreenManager.Instance.GetActiveScreen("CompanionStrengthenPanel") as CompanionStrengthenScreen;
            CompanionEvolveScreen companionEvolveScreen = UIScreenManager.Instance.GetActiveScreen("CompanionEvolvePanel") as CompanionEvolveScreen;
            TradeToScreen tradeToScreen = UIScreenManager.Instance.GetActiveScreen ("TradeToPanel") as TradeToScreen;
            MyPlayerTradeScreen myPlayerTradeScreen = UIScreenManager.Instance.GetActiveScreen("MyPlayerTradePanel") as MyPlayerTradeScreen;

            // Only the first open screen in the order strengthen, evolve, TradeTo, MyPlayerTrade
            // is checked. Each check converts a held pet's SlotIndex to a position on this page
            // and marks it only when the result falls in 0 to 8. For example, SlotIndex 13 on page
            // 2 gives 13 - 9 = 4, so the fifth visible slot is marked.
            if (companionStrengthenScreen != null)
            {
                if (companionStrengthenScreen.PetStrengthenSlot.PetSlotState == PetInventorySlot.SlotState.FULL && companionStrengthenScreen.PetStrengthenSlot.PetItemData != null)
                {
                    // Finds the main pet in the shared list by itemID, because the strengthen
                    // slot's own SlotIndex is not used.
                    int checkPageSlotInventory = PetInventoryDataHandler.Instance.PetInventorySlotList.Find(x => x.PetItemData.itemID.Equals(companionStrengthenScreen.PetStrengthenSlot.PetItemData.itemID)).SlotIndex - 9 * (pageCounter - 1);
                    if (checkPageSlotInventory >= 0 && checkPageSlotInventory < 9)
                    {
                        petInventorySlotList[checkPageSlotInventory].CancelLabel.GetComponent<Text>().text = Localization.Localize("Main Material");
                        petInventorySlotList[checkPageSlotInventory].CancelLabel.gameObject.SetActive(true);
                        petInventorySlotList[checkPageSlotInventory].EquippedLabel.gameObject.SetActive(false);
                        petInventorySlotList[checkPageSlotInventory].BlackOverlay.gameObject.SetActive(true);
                    }
                }
                for (int j = 0; j < companionStrengthenScreen.PetMaterialSlotList.Count; j++)
                {
                    if (companionStrengthenScreen.PetMaterialSlotList[j].PetMaterialSlotState == PetMaterialSlot.MaterialSlotState.FULL && companionStrengthenScreen.PetMaterialSlotList[j].PetItemData != null)
                    {
                         // List.Find returns null when no shared entry has the material's itemID.
                         // The empty catch absorbs the resulting exception, so that material
                         // simply gets no mark.
                         try
                         {
                             int checkPageSlotInventory = PetInventoryDataHandler.Instance.PetInventorySlotList.Find(x => x.PetItemData.itemID.Equals(companionStrengthenScreen.PetMaterialSlotList[j].PetItemData.itemID)).SlotIndex - 9 * (pageCounter - 1);
                             if (checkPageSlotInventory >= 0 && checkPageSlotInventory < 9)
                             {
                                 petInventorySlotList[checkPageSlotInventory].CancelLabel.GetComponent<Text>().text = Localization.Localize("Material");
                                 petInventorySlotList[checkPageSlotInventory].CancelLabel.gameObject.SetActive(true);
                                // Unlike the other marks, a material mark here leaves the equipped
                                // label as it is.
                                petInventorySlotList[checkPageSlotInventory].BlackOverlay.gameObject.SetActive(true); 
                             }
                         }
                         catch
                         {
                         }
                    }
                }
            }
            else if (companionEvolveScreen != null) {
                if (companionEvolveScreen.PetMatSlot.PetMaterialSlotState == PetMaterialSlot.MaterialSlotState.FULL &&
                    companionEvolveScreen.PetMatSlot.PetItemData != null)
                {
                    // The evolve screen's slots carry their own SlotIndex, so no lookup in the
                    // shared list is made.
                    int checkPageSlotInventory = companionEvolveScreen.PetMatSlot.SlotIndex - 9 * (pageCounter - 1);
                    if (checkPageSlotInventory >= 0 && checkPageSlotInventory < 9)
                    {
                        petInventorySlotList[checkPageSlotInventory].CancelLabel.GetComponent<Text>().text = Localization.Localize("Material");
                        petInventorySlotList[checkPageSlotInventory].CancelLabel.gameObject.SetActive(true);
                        petInventorySlotList[checkPageSlotInventory].EquippedLabel.gameObject.SetActive(false);
                        petInventorySlotList[checkPageSlotInventory].BlackOverlay.gameObject.SetActive(true);
                    }
                }
                if (companionEvolveScreen.PetEvolveSlot.PetSlotState == PetInventorySlot.SlotState.FULL && companionEvolveScreen.PetEvolveSlot.PetItemData != null)
                {
                    int checkPageSlotInventory = companionEvolveScreen.PetEvolveSlot.SlotIndex - 9 * (pageCounter - 1);
                    if (checkPageSlotInventory >= 0 && checkPageSlotInventory < 9)
                    {
                        petInventorySlotList[checkPageSlotInventory].CancelLabel.GetComponent<Text>().text = Localization.Localize("Main Material");
                        petInventorySlotList[checkPageSlotInventory].CancelLabel.gameObject.SetActive(true);
                        petInventorySlotList[checkPageSlotInventory].EquippedLabel.gameObject.SetActive(false);
                        petInventorySlotList[checkPageSlotInventory].BlackOverlay.gameObject.SetActive(true);
                    }
                }
            }
            else if (tradeToScreen != null)
            {
                // A single trade slot. Its item data is not checked, only its state.
                if (tradeToScreen.TradeSlot.TradeSlotState == TradeSlot.SlotState.FULL)
                {
                    int checkPageSlotInventory = tradeToScreen.TradeSlot.SlotIndex - 9 * (pageCounter - 1);
                    if (checkPageSlotInventory >= 0 && checkPageSlotInventory < 9)
                    {
                        petInventorySlotList[checkPageSlotInventory].CancelLabel.GetComponent<Text>().text = Localization.Localize("Selected");
                        petInventorySlotList[checkPageSlotInventory].CancelLabel.gameObject.SetActive(true);
                        petInventorySlotList[checkPageSlotInventory].EquippedLabel.gameObject.SetActive(false);
                        petInventorySlotList[checkPageSlotInventory].BlackOverlay.gameObject.SetActive(true);
                    }
                }
            }
            else if(myPlayerTradeScreen != null)
            {
                // Each full slot on the player trade screen marks its pet as selected.
                for(int x = 0; x < myPlayerTradeScreen.PetTradeSlots.Length; x++)
                {
                    if(myPlayerTradeScreen.PetTradeSlots[x].TradeSlotState == TradeSlot.SlotState.FULL)
                    {
                        int checkPageSlotInventory = myPlayerTradeScreen.PetTradeSlots[x].SlotIndex - 9 * (pageCounter - 1);
                        if (checkPageSlotInventory >= 0 && checkPageSlotInventory < 9)
                        {
                            petInventorySlotList[checkPageSlotInventory].CancelLabel.GetComponent<Text>().text = Localization.Localize("Selected");
                            petInventorySlotList[checkPageSlotInventory].CancelLabel.gameObject.SetActive(true);
                            petInventorySlotList[checkPageSlotInventory].EquippedLabel.gameObject.SetActive(false);
                            petInventorySlotList[checkPageSlotInventory].BlackOverlay.gameObject.SetActive(true);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only clears the visible slot data; it does not refill the page.
    /// </summary>
    public void InitializePage()
    {
        ResetInventoryData();
    }

    public override void Show()
    {
        base.Show();

        passcode = timerLoadingScreen.key_val;
        code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);

        // Shows the page count from the same integer division used by the right arrow's limit.
        pageDenominatorLabel.text = (GameInformation.Companion_UnlockInventory_Count / 9).ToString();

        choiceAnimationPrefab.gameObject.SetActive(true);
        // The object was turned on just above, so its final state depends only on whether the
        // first visible slot is empty at this point.
        if (petInventorySlotList[0].PetSlotState != PetInventorySlot.SlotState.EMPTY)
        {
            choiceAnimationPrefab.gameObject.SetActive(true);
        }
        else
        {
            choiceAnimationPrefab.gameObject.SetActive(false);
        }

        LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
        if (lobbyHUDScreen != null)
        {
        }
        // Loading and drawing continue in the coroutine after Show returns.
        StartCoroutine(LoadCompanionInventory_DisplayData());
    }

    public override void OnBack()
    {
        base.OnBack();
    }

    /// <summary>
    /// Each server load runs only until its handler flag is set, and the drawing waits for both
    /// loads. If the inventory flag is still false after loading, the coroutine starts a new copy
    /// of itself, which tries the load again.
    /// </summary>
    public IEnumerator LoadCompanionInventory_DisplayData()
    {
        TradeToScreen tradeToScreen = UIScreenManager.Instance.GetActiveScreen("TradeToPanel") as TradeToScreen;
        if (PetInventoryDataHandler.Instance.IsFirstLoadPetInventory == false)
        {
            yield return StartCoroutine(LoadCompanionInventoryData(false));
        }
        if (PetInventoryDataHandler.Instance.IsFirstEquipLoadPetInventory == false)
        {
            // The equipment load runs on a LobbyHUDScreen component added to this object, so the
            // coroutine runs on this GameObject.
            LobbyHUDScreen lobbyHUDScreen = gameObject.AddComponent(typeof(LobbyHUDScreen)) as LobbyHUDScreen;
            yield return StartCoroutine(lobbyHUDScreen.LoadCompanionEquipmentData());
        }
        if (PetInventoryDataHandler.Instance.IsFirstLoadPetInventory == true)
        {
            CompanionPVEEquipScreen pveScreen = UIScreenManager.Instance.GetActiveScreen("CompanionPVEEquipPanel") as CompanionPVEEquipScreen;
            CompanionPVPEquipScreen pvpScreen = UIScreenManager.Instance.GetActiveScreen("CompanionPVPEquipPanel") as CompanionPVPEquipScreen;


            // When both equip panels are open, only the PVE one is initialized.
            if (pveScreen != null) {
                StartCoroutine (pveScreen.Initialize ());
            } else if (pvpScreen != null) {
				StartCoroutine (pvpScreen.Initialize ());
			}

            // Passes true, so InitializePetInventory leaves LoadingWindowPanel2 open; it is closed
            // a few lines below along with LoadingWindowPanel.
            InitializePetInventory(true);

            

            if (petInventorySlotList[0].PetItemData != null) // this is first slot for companion menu
            {
                CompanionDetailScreen detailScreen = UIScreenManager.Instance.GetActiveScreen("CompanionDetailPanel") as CompanionDetailScreen;
                if (detailScreen != null)
                {
                    // The detail panel gets shared entry 0, which is also the entry shown in
                    // visible slot 0, since the page is drawn with that offset.
                    detailScreen.PetDetailSlot = PetInventoryDataHandler.Instance.PetInventorySlotList[0];
                    if (detailScreen.PetDetailSlot != null) {
                        ChoiceAnimationPrefab.transform.gameObject.SetActive(true);
                    }
                    ChoiceAnimationPrefab.GetComponent<MeshRenderer>().sortingOrder = 1;
                    detailScreen.InitializeWindow();
                }
                // Selects the first visible slot only when it holds a pet; otherwise currentSlot
                // stays null from the redraw.
                currentSlot = petInventorySlotList[0];
            }
            if (UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") != null)
            {
                LoadingWindowScreen loading = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
                if (loading != null)
                {
                    loading.OnBack();
                }
            }
            LoadingWindowScreen loadingScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel") as LoadingWindowScreen;
            if (loadingScreen != null)
            {
                loadingScreen.OnBack();
            }
        }
        else
        {
            StartCoroutine(LoadCompanionInventory_DisplayData());
        }
    }
	/// <summary>
	/// Rebuilds the shared list with grade 5 entries first, then grades 4, 3, 2 and 1 (6 - i for i
	/// from 1 to 5). After those, it adds every entry whose state is not FULL, then renumbers
	/// SlotIndex to match each entry's new position. Each entry's PetItemData is read to get its
	/// grade.
	/// </summary>
	public void SortPetDataHandler() {
		List<PetInventorySlot> temporarySortedPetSlotList = new List<PetInventorySlot>();

		for (int i = 1; i < 6; i++) {
			for (int j = 0; j < PetInventoryDataHandler.Instance.PetInventorySlotList.Count; j++) {
				if ((int)PetInventoryDataHandler.Instance.PetInventorySlotList [j].PetItemData.petGrade == 6 - i) {
					temporarySortedPetSlotList.Add (PetInventoryDataHandler.Instance.PetInventorySlotList [j]);
				}
			}
		}
		for (int i = 0; i < PetInventoryDataHandler.Instance.PetInventorySlotList.Count; i++) {
			if (PetInventoryDataHandler.Instance.PetInventorySlotList [i].PetSlotState != PetInventorySlot.SlotState.FULL) {
				temporarySortedPetSlotList.Add (PetInventoryDataHandler.Instance.PetInventorySlotList [i]);
			}
		}
		// The handler gets a new list object, so any reference to the old list held elsewhere no
		// longer matches the handler's list.
		PetInventoryDataHandler.Instance.PetInventorySlotList = new List<PetInventorySlot> (temporarySortedPetSlotList);
		for (int i = 0; i < temporarySortedPetSlotList.Count; i++) {
			PetInventoryDataHandler.Instance.PetInventorySlotList [i].SlotIndex = i;
		}
	}

    /// <summary>
    /// Waits for the server load for this user and character, passing pCode. It then optionally
    /// auto-equips a pet, sets IsFirstLoadPetInventory, and redraws the page if the panel is open.
    /// monoBeh is not read.
    /// </summary>
    public IEnumerator LoadCompanionInventoryData(bool isEquippedFromEvolving,MonoBehaviour monoBeh=null, string pCode=null)
    {
        yield return StartCoroutine(ServerFunction.Inventory.LoadCompanionInventoryData(GameInformation.UserIDRandNumber.ToString(), GameInformation.CharacterPlayer.ToString(), isEquippedFromEvolving,pCode));

        if (isEquippedFromEvolving == true)
        {
            // Scans from the end and handles only the last non-empty inventory entry, placing its
            // item in the first empty PVE equip slot. The outer break ends the scan after that
            // entry even when no equip slot was empty.
            for (int i = PetInventoryDataHandler.Instance.PetInventorySlotList.Count - 1; i >= 0; i--)
            {
                if (PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetSlotState != PetInventorySlot.SlotState.EMPTY)
                {
                    for (int j = 0; j < PetPVEEquipmentDataHandler.Instance.PetEquipSlotList.Count; j++)
                    {
                        if (PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[j].PetEquipmentSlotStatus == PetEquipmentSlot.SlotStatus.EMPTY)
                        {
                            // save old data from inventory to equip slot
                            PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[j].PetEquipmentSlotStatus = PetEquipmentSlot.SlotStatus.EQUIPPED;

                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petEquipStatusPVE = PetItem.PetEquipStatusPVE.EQUIPPED;

							PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[j].PetItemData = PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData;
                            break;
                        }
                    }
                    break;
                }
            }
            // Summons every equipped PVE pet in the lobby, including ones equipped before this
            // load, passing the equip slot position as the last argument.
            for (int i = 0; i < PetPVEEquipmentDataHandler.Instance.PetEquipSlotList.Count; i++)
            {
                if (PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[i].PetEquipmentSlotStatus == PetEquipmentSlot.SlotStatus.EQUIPPED)
                {
                    LobbyGenerator.Instance.PetSummon(PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[i].PetItemData.petName, PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[i].PetItemData.PetMovementSpeedLobby, PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[i].PetItemData.PetMovementSpeedTimescaleLobby, PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[i].PetItemData.itemID, i);
                }
            }
        }
        // Setting this flag is what ends the retry loop in LoadCompanionInventory_DisplayData.
        PetInventoryDataHandler.Instance.IsFirstLoadPetInventory = true;

        if (UIScreenManager.Instance.GetActiveScreen("CompanionInventoryPanel") != null) {
			InitializePetInventory ();
		}

    }
    public override void OnBackButtonRun()
    {
        base.OnBackButtonRun();
        // The back button the tutorial's hand points at after the evolve lesson (HandTutorialScreen.CompanionBackButtonPosition):
        // the hand and the companion screens close and the guide opens on the skill lesson, as the reward's close opens it
        // (TutorialRewardScreen.Load_Info_and_Stats).
        HandTutorialScreen handTutorialScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
        if (handTutorialScreen != null && handTutorialScreen.isHandPositionCompanionD && GameInformation.isCompanionEvolveTutorialDone)
        {
            handTutorialScreen.OnBack();
            UIScreenManager.Instance.AllBack();
            UIScreenManager.Instance.Show("TutorialPanel");
            return;
        }
        // The choice animation object stays hidden while the accessory item detail panel is open
        // and is shown otherwise.
        CompanionAccessoryItemDetailScreen companionAccessoryItemDetailScreen = UIScreenManager.Instance.GetActiveScreen("CompanionAccessoryItemDetailPanel") as CompanionAccessoryItemDetailScreen;
        if (companionAccessoryItemDetailScreen == null)
        {
            ChoiceAnimationPrefab.SetActive(true);
        }
        else
        {
            ChoiceAnimationPrefab.SetActive(false);
        }

        // The companion lesson ends at the back its hand points at: its reward is claimed, the lesson is done (on the server
        // too), and the screens close to the Lobby under the reward panel.
        if (!GameInformation.IsCompanionEquipTutorialDone)
        {
            // A back press made while the hand is not pointing at the companion back button ends
            // here and does not finish the lesson.
            HandTutorialScreen tutScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
            if (tutScreen == null || !tutScreen.isHandPositionCompanionD)
            {
                return;
            }
            // The same lesson number, 7, is passed to both the reward claim and the achievement
            // call.
            StartCoroutine(ServerFunction.ClaimTutorialReward(7));
            StartCoroutine(AchievementNotification.achievementNotification.DoneTutorial(7));
            GameInformation.IsCompanionEquipTutorialDone = true;
            // Removes the raycaster and canvas components from the back button before the hand
            // screen closes. Both calls name backScreen.BackButton.
            tutScreen.RemoveGraphicRaycasterComponent(backScreen.BackButton);
            tutScreen.RemoveCanvasComponent(backScreen.BackButton);
            tutScreen.OnBack();
            backScreen.Close();
            // Opened after backScreen.Close, so the reward panel is shown once the companion
            // screens have closed.
            UIScreenManager.Instance.Show("TutorialRewardPanel");
        }
    }
    #endregion

}
