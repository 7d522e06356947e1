/*
 * Loads the companion catalogue from a game server, merges it with the player's pet inventory, and
 * runs a carousel of companion containers beside a panel showing what the selected companion
 * evolves from. Show starts the load coroutine. When parsing ends, InitCompContainers and
 * InitializeCompanion fill the carousel through the star filter. Every list named
 * ...DescendingOrder shares one display position with hasCompanion, companionAmount and
 * companionOrderIndex, so they must be rebuilt together. LoadCompanion writes each companion into
 * its container's CompanionInfo. SetLoadRequirement and SetCompanionRequirement read that info
 * back to draw requirements and to pick the stage the Go button travels to.
 */
using System.Linq;
using SimpleJSON;
using System;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// Derives from ActiveScreen. Show and OnBack wrap the base calls with changes to the lobby HUD,
/// the stamina text and the chat.
/// </summary>
public class CollectionScreen : ActiveScreen
{
    /// <summary>
    /// Detail panel that ShowCompanionInfoScreen fills with the dictionary entry for a companion
    /// name.
    /// </summary>
    public DictionaryCompanionScreen dictionaryCompanionScreen;

    /// <summary>
    /// Carousel container transforms and their starting local positions, with the content's start
    /// position. InitCompContainers captures them once in child order, so AlignAllContainers can
    /// undo any reordering or scrolling.
    /// </summary>
    private Transform[] comp_containers;
    private Vector3[] comp_containers_init_pos;
    private Vector3 scroll_content_init_pos;
    /// <summary>
    /// CompanionInfo of the container last passed to SetLoadRequirement. The Go button, the filter
    /// label and the bottom description all read from it.
    /// </summary>
    public CompanionInfo selected_comp_info;

    // orig = original
    private string[] CompanionNameOrig;
    /// <summary>
    /// These arrays and CompanionNameOrig above hold one entry per name, in server order. For
    /// companions absent from the requirement table, the requirement, material, amount and stage
    /// default to None, None, 0 and 0.
    /// </summary>
    private int[] totalCompanionStarOrig;
    private string[] CompanionStageOrig;
    private string[] CompanionNavigationOrig;
    private string[] CompanionReqNameOrig;
    private string[] CompanionMatNameOrig;
    private string[] CompanionMatAmtOrig;
    private string[] CompanionMatStageOrig;
    private string[] CompanionIsAvailableForGachaOnlyOrig;

    /// <summary>
    /// Lists copied from the server-order arrays. SortCollectionOrder then overwrites them in place
    /// as scratch space before copying them into the display lists, so they end up in display order
    /// as well.
    /// </summary>
    private List<string> CompanionNameTemp;
    private List<int> totalCompanionStarTemp;
    private List<string> CompanionStageTemp;
    private List<string> CompanionNavigationTemp;
    private List<string> CompanionTypeTemp;
    private List<string> CompanionReqNameTemp;
    private List<string> CompanionMatNameTemp;
    private List<string> CompanionMatAmtTemp;
    private List<string> CompanionMatStageTemp;

    /// <summary>
    /// One flag per display position, true when any FULL pet inventory slot holds a pet with that
    /// name. It is rebuilt after sorting so it lines up with the reordered lists.
    /// </summary>
    private List<bool> hasCompanion;

    private List<bool> isCompanionFirst;
    private List<bool> isCompanionLast;

    [SerializeField]
    private Text goldValueLabel;

    [SerializeField]
    private Text gemValueLabel;

    [SerializeField]
    private Text staminaValueLabel;

    /// <summary>
    /// Per-container UI: the owned-count label, the name text, the type icon, and a grade object
    /// whose first six children are star images, one switched on per grade.
    /// </summary>
    [SerializeField]
    private Text[] companionAmountLabel;
    [SerializeField]
    private Text[] companionName;
    [SerializeField]
    private Image[] companionTypes;
    [SerializeField]
    private GameObject[] companionGrade;

    /// <summary>
    /// One holder per container. When the companion is owned, the holder's first child is its
    /// model; when it is not, the holder's own Image shows the dim sprite. The holder's parent
    /// carries the container's CompanionInfo.
    /// </summary>
    [SerializeField]
    private GameObject[] companionParent;
    
    /// <summary>
    /// Requirement-panel arrays are indexed by slot: 0 is the required companion, 1 the material
    /// and 2 the selected companion itself. Slot 2 and the equals sign are what SetCompanionReqPos
    /// moves.
    /// </summary>
    [SerializeField]
    private GameObject[] companionRequirement;
    [SerializeField]
    private GameObject[] companionTypeRequirement;
    [SerializeField]
    private GameObject[] companionStarRequirement;
    [SerializeField]
    private GameObject[] companionBGRequirement;
    [SerializeField]
    private GameObject[] companionAmtRequirement;

    /// <summary>
    /// Per-container selection highlight and premium skill preview button. LoadCompanion shows the
    /// button only for grade 5 and above.
    /// </summary>
    [SerializeField]
    private GameObject[] companionSelectAnim;
    [SerializeField]
    private GameObject[] premiumSkillPreviewButton;

    [SerializeField]
    private GameObject totalCompObtained;
    [SerializeField]
    private GameObject bottomEvolveDesc;

    /// <summary>
    /// Local positions of the selected companion's icon, type, background and stars, then the
    /// equals sign, in that order. There are three layouts: as laid out, moved 160 units left for
    /// layouts without a material, and moved 210 units left for one-star companions.
    /// </summary>
    private Vector3[] companionReqNormalPos = new Vector3[5];
    private Vector3[] companionReqMatPos = new Vector3[5];
    private Vector3[] companionReqOneStarPos = new Vector3[5];
    /// <summary>
    /// Makes InitCompanionReqPos capture positions only on the first Show, before
    /// SetCompanionReqPos has moved anything.
    /// </summary>
    private bool companionReqPosInitialized = false;

    [SerializeField]
    private GameObject starFilterLabel;

    /// <summary>
    /// Display-order name list. Right after loading it is the server list reversed.
    /// SortCollectionOrder then replaces it with grades 5 down to 1, owned companions first within
    /// each grade.
    /// </summary>
    public List<string> companionNameDescendingOrder = new List<string>();
    [SerializeField]
    public List<string> companionStageDescendingOrder = new List<string>();
    [SerializeField]
    private List<string> CompanionReqNameDescendingOrder = new List<string>();
    [SerializeField]
    private List<string> CompanionMatNameDescendingOrder = new List<string>();
    [SerializeField]
    private List<string> CompanionMatAmtDescendingOrder = new List<string>();
    [SerializeField]
    private List<string> CompanionMatStageDescendingOrder = new List<string>();
    [SerializeField]
    public List<string> CompanionNavigationDescendingOrder = new List<string>();
    [SerializeField]
    public List<string> CompanionTypeDescendingOrder = new List<string>();
    [SerializeField]
    private List<int> companionStarDescendingOrder = new List<int>();

    /// <summary>
    /// Requirement panel, the plus sign between the companion and material slots, the equals sign
    /// before the result slot, and a label shown whenever slot 0 carries an amount.
    /// </summary>
    [SerializeField]
    private GameObject companionReqArea;
    [SerializeField]
    private GameObject plusImage;
    [SerializeField]
    private GameObject equalImage;
    [SerializeField]
    private GameObject maxLabel;

    /// <summary>
    /// scrollContent's children are the carousel containers. Its child count decides how many
    /// companions each fill loads and how far the left and right buttons step.
    /// </summary>
    public GameObject scrollContent;
    public GameObject scrollSnap;

    [SerializeField]
    private Scrollbar horizontalScrollbar;

    /// <summary>
    /// Number of FULL pet inventory slots holding each display-position companion, shown as X n on
    /// its container. Unlike hasCompanion, it counts duplicates.
    /// </summary>
    [SerializeField]
    private int[] companionAmount;
    [SerializeField]
    private string[] xStages;

    [SerializeField]
    private int firstElementIndex;
    public int FirstElementIndex
    {
        get { return firstElementIndex; }
        set { firstElementIndex = value; }
    }
    [SerializeField]
    private int lastElementIndex = 8;
    public int LastElementIndex
    {
        get { return lastElementIndex; }
        set { lastElementIndex = value; }
    }
    /// <summary>
    /// Copied from the selected CompanionInfo by SetLoadRequirement. It is one less than the stage
    /// GetStageForCompanion picks, and OnGoButtonClick compares it with the unlocked stage.
    /// </summary>
    [SerializeField]
    private int stageAvail;
    public int StageAvail
    {
        get { return stageAvail; }
        set { stageAvail = value; }
    }
    [SerializeField]
    private int matStageAvail;
    public int MatStageAvail
    {
        get { return matStageAvail; }
        set { matStageAvail = value; }
    }
    private string[] companionStageAvailable;


    /// <summary>
    /// Container that the next LoadCompanion call writes into. Every caller sets it first, and it
    /// also becomes the CompanionInfo's ContainerIndex.
    /// </summary>
    [SerializeField]
    private int containerIndex;////index of container we arey
    /// <summary>
    /// Owned-companion count shown in the Obtained label. The loaders add to it, and this class
    /// sets it back to zero only in ResetTotalCompObtained.
    /// </summary>
    private int totalCompanionObtainedCount = 0;
    private const int MAX_STAR = 5;

    /// <summary>
    /// After sorting, maps each display position to that companion's position in the reversed list.
    /// CompanionInfo.CompanionIndex stores that value, and GetOrderIndexFromCompIndex turns it back
    /// into a display position.
    /// </summary>
    [SerializeField]
    private List<int> companionOrderIndex = new List<int>();

    /// <summary>
    /// Set by SetLoadRequirement from the selected companion's RequirementIndex, lowered by one
    /// only when that index is above 1.
    /// </summary>
    [SerializeField]
    private int companionRedirectIndex;
    public int CompanionRedirectIndex
    {
        get { return companionRedirectIndex; }
        set { companionRedirectIndex = value; }
    }

    public int counter;
    /// <summary>
    /// Container whose highlight SetActiveSelection last turned on. EnableSelectionAnim turns that
    /// same highlight back on after an overlay closes.
    /// </summary>
    public int currentSelectedAnimIndex;

    /// <summary>
    /// Grade filter shown on starFilterLabel. The arrow buttons wrap it within 1 to MAX_STAR.
    /// </summary>
    private int currentStarFilter = MAX_STAR;
    [SerializeField]
    private int highestStarFilter;
    
    private bool stopScrollLeft;
    public bool StopScrollLeft
    {
        get { return stopScrollLeft; }
        set { stopScrollLeft = value; }
    }
    private bool stopScrollRight;
    public bool StopScrollRight
    {
        get { return stopScrollRight; }
        set { stopScrollRight = value; }
    }
    /// <summary>
    /// Sprite name for an empty requirement slot. SetBottomEvolveDesc and OnShowCompanionInfoScreen
    /// compare the loaded sprite's name with it to tell that no companion is required.
    /// </summary>
    private string defaultRequirementIconNone = "collection requirement none";

    public bool isPremiumContentOnly = false;
    private bool isForStarNavigation = false;

    /// <summary>
    /// True while StartMoveContent runs. MoveContent drops new requests until it clears.
    /// </summary>
    private bool isMovingContent = false;

    private const string EVOLUTION_MATERIAL_STRING = "Evolution Stone";

    /// <summary>
    /// Loaders for the material and companion requirement slots. SetCompanionRequirement passes
    /// them the names, grades and amounts to show.
    /// </summary>
    [SerializeField]
    private RequirementItemLoader materialNavigation;
    [SerializeField]
    private RequirementItemLoader companionNavigation;

    /// <summary>
    /// Display positions of one-, two- and three-star companions, rebuilt from the sorted grade
    /// list at the end of each load.
    /// </summary>
    [SerializeField]
    private List<int> sortedOneStarIndexes = new List<int>();
    public List<int> SortedOneStarIndexes
    {
        get { return sortedOneStarIndexes; }
        set { sortedOneStarIndexes = value; }
    }
    [SerializeField]
    private List<int> sortedTwoStarIndexes = new List<int>();
    public List<int> SortedTwoStarIndexes
    {
        get { return sortedTwoStarIndexes; }
        set { sortedTwoStarIndexes = value; }
    }
    [SerializeField]
    private List<int> sortedThreeStarIndexes = new List<int>();
    public List<int> SortedThreeStarIndexes
    {
        get { return sortedThreeStarIndexes; }
        set { sortedThreeStarIndexes = value; }
    }
    /// <summary>
    /// Sort key built during load: pre-sort display positions listed grade 5 down to 1, owned
    /// before unowned within a grade. SortCollectionOrder applies it.
    /// </summary>
    private List<int> companionIndexOrderMine = new List<int>();

    [SerializeField]
    private GameObject bgAnimation;
    public int CurrentSelectedAnimIndex
    {
        get { return currentSelectedAnimIndex; }
        set { currentSelectedAnimIndex = value; }
    }

    [SerializeField]
    private GameObject CompanionInfoScreen;

    /// <summary>
    /// Set by SetCompanionRequirement. It is true when slot 0 names another companion for a
    /// selection above grade 2, and false for grade 1, grade 2 and NavIndex 4 selections.
    /// </summary>
    [SerializeField]
    private bool willRedirect;
    public bool WillRedirect
    {
        get { return willRedirect; }
        set { willRedirect = value; }
    }

    /// <summary>
    /// Set at the end of InitializeCompanion. The star arrow buttons play the tap sound only once
    /// it is true.
    /// </summary>
    private bool finishInit = false;
    public GameObject[] CompanionRequirement
    {
        get { return companionRequirement; }
    }
    public GameObject[] CompanionParent
    {
        get { return companionParent; }
        set { companionParent = value; }
    }
    public bool IsFirstLoad
    {
        get { return isFirstLoad; }
        set { isFirstLoad = value; }
    }

    private bool isFirstLoad = true;

    /// <summary>
    /// Opens the screen and starts the data load without waiting for it. The loading window shown
    /// here is closed at the end of a successful parse. Each name text gets a Canvas with sorting
    /// order 2, one above the order 1 that LoadCompanion gives each companion model.
    /// </summary>
    public override void Show()
    {
        base.Show();
        LobbyHUDScreen activeScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
        if (activeScreen != null)
        {
            // Hides the lobby HUD's stamina text while the collection is open. OnBack enables it
            // again.
            LobbyGenerator.Instance.staminaCanvas.transform.GetChild(0).GetComponent<Text>().enabled = false;
        }
        UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty);
        // Runs before the load starts so the positions are captured before SetCompanionReqPos can
        // move the slots.
        InitCompanionReqPos();
        StartCoroutine(Collection());

        foreach(Text cT in companionName)
        {
            cT.gameObject.AddComponent<Canvas>();
            cT.gameObject.GetComponent<Canvas>().overrideSorting = true;
            cT.gameObject.GetComponent<Canvas>().sortingOrder = 2;
        }
    }

    /// <summary>
    /// Captures the selected-companion slot and the equals sign once, then derives the two shifted
    /// layouts from that capture. Example: a slot at x = 300 gives 140 for the layout without a
    /// material and 90 for the one-star layout, with y and z unchanged.
    /// </summary>
    private void InitCompanionReqPos()
    {
        if (companionReqPosInitialized)
            return;
        companionReqPosInitialized = true;
        companionReqNormalPos[0] = companionRequirement[2].transform.localPosition;
        companionReqNormalPos[1] = companionTypeRequirement[2].transform.localPosition;
        companionReqNormalPos[2] = companionBGRequirement[2].transform.localPosition;
        companionReqNormalPos[3] = companionStarRequirement[2].transform.localPosition;
        companionReqNormalPos[4] = equalImage.transform.localPosition;

        for (int i = 0; i < companionReqNormalPos.Length; i++)
        {
            companionReqMatPos[i] = new Vector3(companionReqNormalPos[i].x - 160f, companionReqNormalPos[i].y, companionReqNormalPos[i].z);
        }
        for (int i = 0; i < companionReqNormalPos.Length; i++)
        {
            companionReqOneStarPos[i] = new Vector3(companionReqNormalPos[i].x - 210f, companionReqNormalPos[i].y, companionReqNormalPos[i].z);
        }

    }

    /// <summary>
    /// Chooses the loader by ReadOnlyValue.LocalServer: the JSON endpoint when it is set, the
    /// plain-text endpoint otherwise. OLD_Collection also calls back into this method to retry
    /// after a network error.
    /// </summary>
    public IEnumerator Collection()
    {
        if (ReadOnlyValue.LocalServer)
            yield return StartCoroutine(renew_Collection());
        else
            yield return StartCoroutine(OLD_Collection());
    }

    /// <summary>
    /// Posts the user id and parses a JSON object whose companion node holds comma-joined columns.
    /// The callback does not throw: it returns null on success, and otherwise an Exception, either
    /// built from retCode or caught from parsing.
    /// </summary>
    private IEnumerator renew_Collection()
    {
        string url = "https://game-server.example/DatabasePhp/Collectibles/renew_Companion.php";
        WWWForm form = new WWWForm();
        form.AddField("uuid", GameInformation.UserUniqueID);
        WWWUtility www = new WWWUtility();
        yield return StartCoroutine(www.CreateWWW(url, form, (string EchoData) =>
        {
            try
            {
                JSONNode rootNode = SimpleJSON.JSON.Parse(EchoData);

                // A retCode below 1 ends the callback before any list is touched, so the data from
                // any earlier load stays as it was.
                int retCode = rootNode["companion"]["retCode"].AsInt;
                if (retCode < 1)
                    return new Exception(www.ErrorString(retCode));

                // orig = original
                CompanionNameOrig = new string[rootNode["companion"]["Pet_Name"].ToString().Split(',').Length];
                totalCompanionStarOrig = new int[rootNode["companion"]["Pet_Grade"].ToString().Split(',').Length];
                CompanionStageOrig = new string[rootNode["companion"]["Value"].ToString().Split(',').Length];
                CompanionNavigationOrig = new string[rootNode["companion"]["Navigation"].ToString().Split(',').Length];
                // The requirement-side arrays take the length of the name column. That matches the
                // name array assigned below, because both come from splitting the same node.
                CompanionReqNameOrig = new string[CompanionNameOrig.Length];
                CompanionMatNameOrig = new string[CompanionNameOrig.Length];
                CompanionMatAmtOrig = new string[CompanionNameOrig.Length];
                CompanionMatStageOrig = new string[CompanionNameOrig.Length];
                CompanionIsAvailableForGachaOnlyOrig = new string[CompanionNameOrig.Length];

                // Requirement table: Main, Required, Gemstone, Required_EvoStone_Count and Stage
                // are parallel columns, so entry j of each belongs to the companion named in
                // Main[j].
                string[] CompanionWithReq = rootNode["companion"]["Main"].ToString().Split(',');
                string[] ReqForCompanion = rootNode["companion"]["Required"].ToString().Split(',');
                string[] MatForCompanion = rootNode["companion"]["Gemstone"].ToString().Split(',');
                string[] AmtReq = rootNode["companion"]["Required_EvoStone_Count"].ToString().Split(',');
                // int.Parse throws on any non-numeric amount. The catch below turns that into the
                // callback's returned Exception, and the whole load stops.
                int[] AmtReqInt = Array.ConvertAll(AmtReq, int.Parse);
                string[] MatRequiredStages = rootNode["companion"]["Stage"].ToString().Split(',');

                // Pet type codes, parallel to the name column. GetCompanionType maps them to icon
                // names.
                string[] petTypes = rootNode["companion"]["Pet_type"].ToString().Split(',');


                ////ORIG
                CompanionNameOrig = rootNode["companion"]["Pet_Name"].ToString().Split(',');
                // Grades must parse as integers. This column drives sorting, star filtering and
                // the star display.
                totalCompanionStarOrig = Array.ConvertAll(rootNode["companion"]["Pet_Grade"].ToString().Split(','), int.Parse);
                CompanionStageOrig = rootNode["companion"]["Value"].ToString().Split(',');
                CompanionNavigationOrig = rootNode["companion"]["Navigation"].ToString().Split(',');

                // Gives each companion its requirement row by exact name match, keeping only the
                // first match. Example: with names A and B, Main = B and Required = A, B gets
                // requirement A plus that row's material, amount and stage. A keeps None, None, 0
                // and 0.
                for (int i = 0; i < CompanionNameOrig.Length; i++)
                {
                    CompanionReqNameOrig[i] = "None";
                    CompanionMatNameOrig[i] = "None";
                    CompanionMatAmtOrig[i] = "0";
                    CompanionMatStageOrig[i] = "0";
                    CompanionIsAvailableForGachaOnlyOrig[i] = "false";
                    for (int j = 0; j < CompanionWithReq.Length; j++)
                    {
                        if (CompanionNameOrig[i] == CompanionWithReq[j])
                        {
                            CompanionReqNameOrig[i] = ReqForCompanion[j];
                            CompanionMatNameOrig[i] = MatForCompanion[j];
                            CompanionMatAmtOrig[i] = AmtReqInt[j].ToString();
                            CompanionMatStageOrig[i] = MatRequiredStages[j];
                            break;
                        }
                    }
                }

                // Copied into lists because SortCollectionOrder overwrites these in place while
                // reordering.
                CompanionNameTemp = CompanionNameOrig.ToList();
                totalCompanionStarTemp = totalCompanionStarOrig.ToList();
                CompanionStageTemp = CompanionStageOrig.ToList();
                CompanionReqNameTemp = CompanionReqNameOrig.ToList();
                CompanionMatNameTemp = CompanionMatNameOrig.ToList();
                CompanionMatAmtTemp = CompanionMatAmtOrig.ToList();
                CompanionMatStageTemp = CompanionMatStageOrig.ToList();
                CompanionNavigationTemp = CompanionNavigationOrig.ToList();
                CompanionTypeTemp = petTypes.ToList();

                hasCompanion = new List<bool>();

                // Clears the lists from any earlier load so this load does not append to them.
                // companionIndexOrderMine is cleared too, so the sort key starts empty.
                ClearCollectionLists();
                // Fills the display lists in reverse server order, with companionOrderIndex
                // holding the server index. For three names A, B, C, the lists become C, B, A and
                // the index list becomes 2, 1, 0.
                for (int i = CompanionNameTemp.Count - 1; i >= 0; i--)
                {
                    companionOrderIndex.Add(i);
                    companionNameDescendingOrder.Add(CompanionNameTemp[i]);
                    companionStarDescendingOrder.Add(totalCompanionStarTemp[i]);
                    companionStageDescendingOrder.Add(CompanionStageTemp[i]);
                    CompanionReqNameDescendingOrder.Add(CompanionReqNameTemp[i]);
                    CompanionMatNameDescendingOrder.Add(CompanionMatNameTemp[i]);
                    CompanionMatStageDescendingOrder.Add(CompanionMatStageTemp[i]);
                    CompanionMatAmtDescendingOrder.Add(CompanionMatAmtTemp[i]);
                    CompanionNavigationDescendingOrder.Add(CompanionNavigationTemp[i]);
                    CompanionTypeDescendingOrder.Add(CompanionTypeTemp[i]);
                }


                // Walks the server list from the end, so entry k of hasCompanion describes display
                // position k, matching the reversed lists above.
                for (int compIndex = CompanionNameTemp.Count - 1; compIndex >= 0; compIndex--)
                {
                    bool foundInventorySlot = false;
                    for (int partsInvSlot = 0; partsInvSlot < PetInventoryDataHandler.Instance.PetInventorySlotList.Count; partsInvSlot++)
                    {
                        if (PetInventoryDataHandler.Instance.PetInventorySlotList[partsInvSlot].PetSlotState == PetInventorySlot.SlotState.FULL)
                        {
                            if (PetInventoryDataHandler.Instance.PetInventorySlotList[partsInvSlot].PetItemData.petName.Equals(CompanionNameTemp[compIndex]))
                            {
                                hasCompanion.Add(true);
                                foundInventorySlot = true;
                                break;
                            }
                        }
                    }

                    if (!foundInventorySlot)
                    {
                        hasCompanion.Add(false);
                    }
                }


                // Builds the sort key. For each grade from 5 down to 1 it adds owned companions,
                // then unowned ones, each group in server order because j runs from the end of the
                // reversed lists. Companions graded outside 1 to 5 get no key. Example: server
                // list A(1 star), B(2), C(2) with only B owned gives reversed positions C=0, B=1,
                // A=2. The key is then 1, 0, 2, so the display becomes B, C, A.
                for (int i = 5; i >= 1; i--)
                {
                    for (int j = companionNameDescendingOrder.Count - 1; j >= 0; j--)
                    {
                        if (companionStarDescendingOrder[j] == i && hasCompanion[j])
                        {
                            companionIndexOrderMine.Add(j);
                        }
                    }
                    for (int j = companionNameDescendingOrder.Count - 1; j >= 0; j--)
                    {
                        if (companionStarDescendingOrder[j] == i && !hasCompanion[j])
                        {
                            companionIndexOrderMine.Add(j);
                        }
                    }
                }
                // Applies the key. Afterwards, companionOrderIndex maps each display position to
                // its position in the reversed list.
                SortCollectionOrder();


                //CORRECT COUNTER
                hasCompanion.Clear();
                // Recomputes ownership in the new order. Each owned companion is added once to
                // totalCompanionObtainedCount, which is not reset here.
                for (int i = 0; i < companionNameDescendingOrder.Count; i++)
                {
                    bool foundInventorySlot = false;
                    for (int partsInvSlot = 0; partsInvSlot < PetInventoryDataHandler.Instance.PetInventorySlotList.Count; partsInvSlot++)
                    {
                        if (PetInventoryDataHandler.Instance.PetInventorySlotList[partsInvSlot].PetSlotState == PetInventorySlot.SlotState.FULL)
                        {
                            if (PetInventoryDataHandler.Instance.PetInventorySlotList[partsInvSlot].PetItemData.petName.Equals(companionNameDescendingOrder[i]))
                            {
                                hasCompanion.Add(true);
                                totalCompanionObtainedCount++;
                                foundInventorySlot = true;
                                break;
                            }
                        }
                    }

                    if (!foundInventorySlot)
                    {
                        hasCompanion.Add(false);
                    }
                }


                // Counts every FULL slot with the same name, so three copies of a pet give 3 while
                // hasCompanion stays true.
                companionAmount = new int[companionNameDescendingOrder.Count];
                for (int i = 0; i <= companionNameDescendingOrder.Count - 1; i++)
                {
                    for (int partsInvSlot = 0; partsInvSlot < PetInventoryDataHandler.Instance.PetInventorySlotList.Count; partsInvSlot++)
                    {
                        if (PetInventoryDataHandler.Instance.PetInventorySlotList[partsInvSlot].PetSlotState == PetInventorySlot.SlotState.FULL)
                        {
                            if (PetInventoryDataHandler.Instance.PetInventorySlotList[partsInvSlot].PetItemData.petName.Equals(companionNameDescendingOrder[i]))
                            {
                                companionAmount[i] = companionAmount[i] + 1;
                            }
                        }
                    }
                }

                // These index lists are built from the sorted grades, so they hold display
                // positions.
                sortedOneStarIndexes = Enumerable.Range(0, companionStarDescendingOrder.Count)
                                                  .Where(i => companionStarDescendingOrder[i] == 1)
                                                  .ToList();
                sortedTwoStarIndexes = Enumerable.Range(0, companionStarDescendingOrder.Count)
                                              .Where(i => companionStarDescendingOrder[i] == 2)
                                              .ToList();
                sortedThreeStarIndexes = Enumerable.Range(0, companionStarDescendingOrder.Count)
                                              .Where(i => companionStarDescendingOrder[i] == 3)
                                              .ToList();

                // InitCompContainers must run before InitializeCompanion. The star filter that
                // InitializeCompanion triggers calls AlignAllContainers, which reads the captured
                // containers.
                InitCompContainers();
                InitializeCompanion();
                // Closes the loading window that Show opened, if it is still the active
                // LoadingWindowPanel2.
                LoadingWindowScreen activeScreen_LoadingWindow = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
                if (activeScreen_LoadingWindow != null)
                {
                    activeScreen_LoadingWindow.OnBack();
                }
                return null;
            }
            catch (Exception e)
            {
                return e;
            }
        }, false, true));
    }

    /// <summary>
    /// Posts the user id and character, plus a digest from GameInformation.Md5Sum of those two
    /// values joined with a value from timerLoadingScreen. The reply is split on '+' into segments:
    /// names, grades, stages, navigation, requirement names, required companions, materials,
    /// amounts, material stages and pet types.
    /// </summary>
    private IEnumerator OLD_Collection()
    {
        string load_Collectibles_Url = "https://game-server.example/DatabasePhp/Collectibles/Companion.php";

        var code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + timerLoadingScreen.key_val);

        WWWForm CollectiblesData_Form = new WWWForm();
        CollectiblesData_Form.AddField("idnum", GameInformation.UserIDRandNumber);
        CollectiblesData_Form.AddField("chargen", GameInformation.CharacterPlayer);
        CollectiblesData_Form.AddField("codec", code);
        WWW load_collectibles_post = new WWW(load_Collectibles_Url, CollectiblesData_Form);

        yield return load_collectibles_post;

        // Any network error restarts the load through Collection, which picks the endpoint again.
        // This repeats for as long as requests fail.
        if (load_collectibles_post.error != null)
        {
            yield return StartCoroutine(Collection());
            yield break;
        }
        else
        {
            // A literal err reply shows the error panel and stops without building any list.
            if (load_collectibles_post.text == "err")
            {
                UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
                DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                dynamicErrorScreen.InitializeMessage("Error Loading Collection");
                yield break;
            }
            else
            {

                // orig = original
                ClearCollectionLists();
                // These allocations use each segment's character count. The name, grade, stage and
                // navigation arrays are replaced by the split results below. The requirement
                // arrays keep this length, and the loop fills their first name-count entries.
                CompanionNameOrig = new string[load_collectibles_post.text.Split('+')[0].Length];
                totalCompanionStarOrig = new int[load_collectibles_post.text.Split('+')[1].Length];

                CompanionStageOrig = new string[load_collectibles_post.text.Split('+')[2].Length];
                CompanionNavigationOrig = new string[load_collectibles_post.text.Split('+')[3].Length];
                CompanionReqNameOrig = new string[CompanionNameOrig.Length];
                CompanionMatNameOrig = new string[CompanionNameOrig.Length];
                CompanionMatAmtOrig = new string[CompanionNameOrig.Length];
                CompanionMatStageOrig = new string[CompanionNameOrig.Length];
                CompanionIsAvailableForGachaOnlyOrig = new string[CompanionNameOrig.Length];

                // Segments 4 to 7 are comma-separated, while segments 8 and 9 are split on '.'. A
                // material-stage entry can therefore hold a comma list, which GetStageForCompanion
                // splits later.
                string[] CompanionWithReq = load_collectibles_post.text.Split('+')[4].Split(',');
                string[] ReqForCompanion = load_collectibles_post.text.Split('+')[5].Split(',');
                string[] MatForCompanion = load_collectibles_post.text.Split('+')[6].Split(',');
                string[] AmtReq = load_collectibles_post.text.Split('+')[7].Split(',');
                int[] AmtReqInt = Array.ConvertAll(AmtReq, int.Parse);
                string[] MatRequiredStages = load_collectibles_post.text.Split('+')[8].Split('.');

                string[] petTypes = load_collectibles_post.text.Split('+')[9].Split('.');




                ////ORIG
                CompanionNameOrig = load_collectibles_post.text.Split('+')[0].Split(',');
                totalCompanionStarOrig = Array.ConvertAll(load_collectibles_post.text.Split('+')[1].Split(','), int.Parse);
                // Stages and navigation are also split on '.', so each stage entry may list
                // several comma-separated stage numbers.
                CompanionStageOrig = load_collectibles_post.text.Split('+')[2].Split('.');
                CompanionNavigationOrig = load_collectibles_post.text.Split('+')[3].Split('.');

                // Same requirement lookup as the JSON path: default values first, then the first
                // row whose name matches.
                for (int i = 0; i < CompanionNameOrig.Length; i++)
                {
                    CompanionReqNameOrig[i] = "None";
                    CompanionMatNameOrig[i] = "None";
                    CompanionMatAmtOrig[i] = "0";
                    CompanionMatStageOrig[i] = "0";
                    CompanionIsAvailableForGachaOnlyOrig[i] = "false";
                    for (int j = 0; j < CompanionWithReq.Length; j++)
                    {
                        if (CompanionNameOrig[i] == CompanionWithReq[j])
                        {
                            CompanionReqNameOrig[i] = ReqForCompanion[j];
                            CompanionMatNameOrig[i] = MatForCompanion[j];
                            CompanionMatAmtOrig[i] = AmtReqInt[j].ToString();
                            CompanionMatStageOrig[i] = MatRequiredStages[j];
                            break;
                        }
                    }
                }


                CompanionNameTemp = CompanionNameOrig.ToList();
                totalCompanionStarTemp = totalCompanionStarOrig.ToList();
                CompanionStageTemp = CompanionStageOrig.ToList();
                CompanionReqNameTemp = CompanionReqNameOrig.ToList();
                CompanionMatNameTemp = CompanionMatNameOrig.ToList();
                CompanionMatAmtTemp = CompanionMatAmtOrig.ToList();
                CompanionMatStageTemp = CompanionMatStageOrig.ToList();
                CompanionNavigationTemp = CompanionNavigationOrig.ToList();
                CompanionTypeTemp = petTypes.ToList();




                hasCompanion = new List<bool>();

                // From here the steps match renew_Collection: reverse, ownership, sort key, sort,
                // recount, amounts, grade index lists, then containers and filter.
                for (int i = CompanionNameTemp.Count - 1; i >= 0; i--)
                {
                    companionOrderIndex.Add(i);
                    companionNameDescendingOrder.Add(CompanionNameTemp[i]);
                    companionStarDescendingOrder.Add(totalCompanionStarTemp[i]);
                    companionStageDescendingOrder.Add(CompanionStageTemp[i]);
                    CompanionReqNameDescendingOrder.Add(CompanionReqNameTemp[i]);
                    CompanionMatNameDescendingOrder.Add(CompanionMatNameTemp[i]);
                    CompanionMatStageDescendingOrder.Add(CompanionMatStageTemp[i]);
                    CompanionMatAmtDescendingOrder.Add(CompanionMatAmtTemp[i]);
                    CompanionNavigationDescendingOrder.Add(CompanionNavigationTemp[i]);
                    CompanionTypeDescendingOrder.Add(CompanionTypeTemp[i]);
                }





                for (int compIndex = CompanionNameTemp.Count - 1; compIndex >= 0; compIndex--)
                {
                    bool foundInventorySlot = false;
                    for (int partsInvSlot = 0; partsInvSlot < PetInventoryDataHandler.Instance.PetInventorySlotList.Count; partsInvSlot++)
                    {
                        if (PetInventoryDataHandler.Instance.PetInventorySlotList[partsInvSlot].PetSlotState == PetInventorySlot.SlotState.FULL)
                        {
                            if (PetInventoryDataHandler.Instance.PetInventorySlotList[partsInvSlot].PetItemData.petName.Equals(CompanionNameTemp[compIndex]))
                            {
                                hasCompanion.Add(true);
                                foundInventorySlot = true;
                                break;
                            }
                        }
                    }

                    if (!foundInventorySlot)
                    {
                        hasCompanion.Add(false);
                    }
                }


                for (int i = 5; i >= 1; i--)
                {
                    for (int j = companionNameDescendingOrder.Count - 1; j >= 0; j--)
                    {
                        if (companionStarDescendingOrder[j] == i && hasCompanion[j])
                        {
                            companionIndexOrderMine.Add(j);
                        }
                    }
                    for (int j = companionNameDescendingOrder.Count - 1; j >= 0; j--)
                    {
                        if (companionStarDescendingOrder[j] == i && !hasCompanion[j])
                        {
                            companionIndexOrderMine.Add(j);
                        }
                    }
                }
                SortCollectionOrder();



                //CORRECT COUNTER
                hasCompanion.Clear();
                for (int i = 0; i < companionNameDescendingOrder.Count; i++)
                {
                    bool foundInventorySlot = false;
                    for (int partsInvSlot = 0; partsInvSlot < PetInventoryDataHandler.Instance.PetInventorySlotList.Count; partsInvSlot++)
                    {
                        if (PetInventoryDataHandler.Instance.PetInventorySlotList[partsInvSlot].PetSlotState == PetInventorySlot.SlotState.FULL)
                        {
                            if (PetInventoryDataHandler.Instance.PetInventorySlotList[partsInvSlot].PetItemData.petName.Equals(companionNameDescendingOrder[i]))
                            {
                                hasCompanion.Add(true);
                                totalCompanionObtainedCount++;
                                foundInventorySlot = true;
                                break;
                            }
                        }
                    }

                    if (!foundInventorySlot)
                    {
                        hasCompanion.Add(false);
                    }
                }


                companionAmount = new int[companionNameDescendingOrder.Count];
                for (int i = 0; i <= companionNameDescendingOrder.Count - 1; i++)
                {
                    for (int partsInvSlot = 0; partsInvSlot < PetInventoryDataHandler.Instance.PetInventorySlotList.Count; partsInvSlot++)
                    {
                        if (PetInventoryDataHandler.Instance.PetInventorySlotList[partsInvSlot].PetSlotState == PetInventorySlot.SlotState.FULL)
                        {
                            if (PetInventoryDataHandler.Instance.PetInventorySlotList[partsInvSlot].PetItemData.petName.Equals(companionNameDescendingOrder[i]))
                            {
                                companionAmount[i] = companionAmount[i] + 1;
                            }
                        }
                    }
                }

                sortedOneStarIndexes = Enumerable.Range(0, companionStarDescendingOrder.Count)
                                                  .Where(i => companionStarDescendingOrder[i] == 1)
                                                  .ToList();
                sortedTwoStarIndexes = Enumerable.Range(0, companionStarDescendingOrder.Count)
                                              .Where(i => companionStarDescendingOrder[i] == 2)
                                              .ToList();
                sortedThreeStarIndexes = Enumerable.Range(0, companionStarDescendingOrder.Count)
                                              .Where(i => companionStarDescendingOrder[i] == 3)
                                              .ToList();

                InitCompContainers();
                InitializeCompanion();
                // Reaching this point closes the loading window. The err branch above returns
                // before it.
                LoadingWindowScreen activeScreen_LoadingWindow = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
                if (activeScreen_LoadingWindow != null)
                {
                    activeScreen_LoadingWindow.OnBack();
                }

            }

        }
    }
    /// <summary>
    /// Empties the sort key, the order index and all nine display lists. hasCompanion and
    /// companionAmount are rebuilt separately by the loaders.
    /// </summary>
    private void ClearCollectionLists()
    {
        companionOrderIndex.Clear();
        companionIndexOrderMine.Clear();
        companionNameDescendingOrder.Clear();
        companionStarDescendingOrder.Clear();
        companionStageDescendingOrder.Clear();
        CompanionReqNameDescendingOrder.Clear();
        CompanionMatNameDescendingOrder.Clear();
        CompanionMatStageDescendingOrder.Clear();
        CompanionMatAmtDescendingOrder.Clear();
        CompanionNavigationDescendingOrder.Clear();
        CompanionTypeDescendingOrder.Clear();
    }

    /// <summary>
    /// Reorders all display lists by companionIndexOrderMine: position i of each list receives the
    /// entry at key[i]. It writes into the Temp lists first, because writing straight into the
    /// display lists would overwrite entries still to be read. It then replaces each display list
    /// with a copy.
    /// </summary>
    private void SortCollectionOrder()
    {
        for (int i = 0; i < companionIndexOrderMine.Count; i++)
        {
            int index = companionIndexOrderMine[i];
            CompanionNameTemp[i] = companionNameDescendingOrder[index];
            totalCompanionStarTemp[i] = companionStarDescendingOrder[index];
            CompanionStageTemp[i] = companionStageDescendingOrder[index];
            CompanionReqNameTemp[i] = CompanionReqNameDescendingOrder[index];
            CompanionMatNameTemp[i] = CompanionMatNameDescendingOrder[index];
            CompanionMatAmtTemp[i] = CompanionMatAmtDescendingOrder[index];
            CompanionMatStageTemp[i] = CompanionMatStageDescendingOrder[index];
            CompanionNavigationTemp[i] = CompanionNavigationDescendingOrder[index];
            CompanionTypeTemp[i] = CompanionTypeDescendingOrder[index];
        }

        companionOrderIndex = companionIndexOrderMine.ToList();
        companionNameDescendingOrder = CompanionNameTemp.ToList();
        companionStarDescendingOrder = totalCompanionStarTemp.ToList();
        companionStageDescendingOrder = CompanionStageTemp.ToList();
        CompanionReqNameDescendingOrder = CompanionReqNameTemp.ToList();
        CompanionMatNameDescendingOrder = CompanionMatNameTemp.ToList();
        CompanionMatAmtDescendingOrder = CompanionMatAmtTemp.ToList();
        CompanionMatStageDescendingOrder = CompanionMatStageTemp.ToList();
        CompanionNavigationDescendingOrder = CompanionNavigationTemp.ToList();
        CompanionTypeDescendingOrder = CompanionTypeTemp.ToList();
    }

    /// <summary>
    /// Restores the lobby state that Show changed: the stamina text, HUD visibility from the HUD
    /// toggle, and the chat when the chat toggle is off. It also looks up the object tagged Player
    /// and expects it to carry PlayerControllerLobby.
    /// </summary>
    public override void OnBack()
    {
        LobbyHUDScreen activeScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
        if (activeScreen != null)
        {
            LobbyGenerator.Instance.staminaCanvas.transform.GetChild(0).GetComponent<Text>().enabled = true;
        }
        if (activeScreen != null)
        {
            if (activeScreen.showHUDToggle.isOn)
            {
                activeScreen.HudContainer.gameObject.SetActive(true);
            }
            else
            {
                activeScreen.HudContainer.gameObject.SetActive(false);
            }
            if (!activeScreen.ChatToggleButton.isOn)
                ChatUI.chatUi.hideChatUI = false;
        }
        PlayerControllerLobby pCLobby = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerControllerLobby>();
        pCLobby.isPlayerSkillPreviewOpen = false;

        SoundManager.Instance.PlaySFX("ButtonTap");
        base.OnBack();
    }

    /// <summary>
    /// Shows gold and gems from GameInformation. Stamina is written as 0 regardless of the player's
    /// value.
    /// </summary>
    public void InitializeCurrencies()
    {
        goldValueLabel.text = GameInformation.PlayerGold.ToString();
        gemValueLabel.text = GameInformation.PlayerGem.ToString();

        staminaValueLabel.text = "0";
    }

    /// <summary>
    /// Clears every container, then opens the carousel at the highest grade the player owns, or at
    /// MAX_STAR when nothing is owned. Example: owned companions of grades 1 and 3 give filter 3.
    /// </summary>
    public void InitializeCompanion()
    {
        DestroyCompanion();
        ResetGrade();
        ResetName();
        ResetActiveSelection();
        ResetPremiumButtons();

        for (int tempIndex1 = 0; tempIndex1 < companionParent.Length; tempIndex1++)
        {
            companionParent[tempIndex1].SetActive(true);
        }

        totalCompObtained.GetComponent<Text>().text = Localization.Localize("Obtained") + " : " + totalCompanionObtainedCount.ToString();


        // starObtained only records whether anything is owned. The grade itself is what gets
        // passed on.
        int starObtained = -1;
        int starObtainedGrade = 0;

        for (int tempIndex1 = 0; tempIndex1 < CompanionNameTemp.Count; tempIndex1++)
        {
            if (hasCompanion[tempIndex1])
            {
                if (companionStarDescendingOrder[tempIndex1] > starObtainedGrade)
                {
                    starObtainedGrade = companionStarDescendingOrder[tempIndex1];
                    starObtained = tempIndex1;
                }
            }
        }

        if (starObtained == -1)
        {
            SelectStarButtonClick(MAX_STAR);
        }
        else
        {
            SelectStarButtonClick(starObtainedGrade);
        }

        finishInit = true;
    }

    /// <summary>
    /// Maps a type code to an icon sprite name. Codes 4 and 7 share the support icon, and any other
    /// code yields an empty name.
    /// </summary>
    public string GetCompanionType(string compType)
    {
        if (compType == "1")
        {
            return "assassin icon";
        }
        else if (compType == "2")
        {
            return "tanker icon";
        }
        else if (compType == "3")
        {
            return "archer icon";
        }
        else if (compType == "4" || compType == "7")
        {
            return "support icon";
        }
        else if (compType == "5")
        {
            return "fighter icon";
        }
        else if (compType == "6")
        {
            return "mage icon";
        }
        return string.Empty;
    }

    /// <summary>
    /// Fills the container at containerIndex with the companion at display position orderIndex. Its
    /// data goes onto the container's CompanionInfo, which the requirement and Go logic read later.
    /// </summary>
    public void LoadCompanion(int orderIndex)
    {
        companionParent[containerIndex].GetComponent<Image>().enabled = false;
        if (companionParent[containerIndex].transform.childCount > 0)
        {
            int tempChildIterator = companionParent[containerIndex].transform.childCount;
            for (int tempIndex1 = 0; tempIndex1 < tempChildIterator; tempIndex1++)
            {
                // Destroy is deferred to the end of the frame, so the children stay in place and
                // GetChild(tempIndex1) remains valid for the whole loop.
                UnityEngine.Object.Destroy(companionParent[containerIndex].transform.GetChild(tempIndex1).gameObject);
            }
        }
        // The grade object needs at least six star children.
        for (int tempIndex1 = 0; tempIndex1 < 6; tempIndex1++)
        {
            companionGrade[containerIndex].transform.GetChild(tempIndex1).gameObject.SetActive(false);
        }
        companionSelectAnim[containerIndex].SetActive(false);
        companionName[containerIndex].text = null;
        premiumSkillPreviewButton[containerIndex].SetActive(false);

        GameObject thisCompanion;
        // Owned companions get an animated model named after the companion plus Collection. Others
        // get the companion's dim sprite on the holder's own Image.
        if (hasCompanion[orderIndex])
        {
            thisCompanion = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://game-server.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, companionNameDescendingOrder[orderIndex] + "Collection"));
            thisCompanion.GetComponent<Transform>().SetParent(companionParent[containerIndex].transform, false);
            thisCompanion.GetComponent<MeshRenderer>().sortingOrder = 1; 
            
        }
        else
        {
            companionParent[containerIndex].GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://game-server.example/DatabasePhp/AssetBundles/NewVer3/companiondimbundle", GameInformation.companiondimBundleVersion, companionNameDescendingOrder[orderIndex] + "Dim");
            companionParent[containerIndex].GetComponent<Image>().color = Color.white;
            companionParent[containerIndex].GetComponent<Image>().enabled = true;
        }
        companionName[containerIndex].text = Localization.Localize(companionNameDescendingOrder[orderIndex]);

        string compType = GetCompanionType(CompanionTypeDescendingOrder[orderIndex]);
        companionTypes[containerIndex].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://game-server.example/DatabasePhp/AssetBundles/NewVer3/iconbundle", GameInformation.iconBundleVersion, compType);
        companionTypes[containerIndex].color = Color.white;

        for (int i = 0; i < companionStarDescendingOrder[orderIndex]; i++)
        {
            companionGrade[containerIndex].transform.GetChild(i).gameObject.SetActive(true);
        }

        // The CompanionInfo sits on the holder's parent, the container itself.
        CompanionInfo compInfo = companionParent[containerIndex].transform.parent.gameObject.transform.GetComponent<CompanionInfo>();
        compInfo.CompanionIndex = companionOrderIndex[orderIndex];
        // StageAvail and MatStageAvail are one less than the chosen stage. Example: stages 3,7,12
        // with stage 8 unlocked pick 7 and store 6.
        compInfo.StageAvail = GetStageForCompanion(companionStageDescendingOrder[orderIndex].ToString()) - 1;
        compInfo.MatStageAvail = GetStageForCompanion(CompanionMatStageDescendingOrder[orderIndex].ToString()) - 1;
        compInfo.ContainerIndex = containerIndex;
        compInfo.CompanionName = companionNameDescendingOrder[orderIndex].ToString();
        compInfo.CompanionStar = companionStarDescendingOrder[orderIndex];
        // RequirementIndex is the display position of the required companion, or -1 when the name
        // is None or absent. In that case RequirementStar defaults to 1.
        compInfo.RequirementIndex = companionNameDescendingOrder.IndexOf(CompanionReqNameDescendingOrder[orderIndex]);
        compInfo.CompanionMaterial = CompanionMatNameDescendingOrder[orderIndex].ToString();
        // Amount and navigation must parse as integers, or this call throws.
        compInfo.MatAmtNeeded = int.Parse(CompanionMatAmtDescendingOrder[orderIndex]);
        compInfo.NavIndex = int.Parse(CompanionNavigationDescendingOrder[orderIndex]);
        // HasCompanionMaterial is true exactly when a required companion name other than None is
        // present.
        if (CompanionReqNameDescendingOrder[orderIndex] == "None")
            compInfo.HasCompanionMaterial = false;
        else
            compInfo.HasCompanionMaterial = true;
        if (compInfo.RequirementIndex < 0)
        {
            compInfo.RequirementStar = 1;
        }
        else
        {
            compInfo.RequirementStar = companionStarDescendingOrder[compInfo.RequirementIndex];
        }

        if (companionStarDescendingOrder[orderIndex] >= 5)
        {
            premiumSkillPreviewButton[containerIndex].SetActive(true);
        }
        else
        {
            premiumSkillPreviewButton[containerIndex].SetActive(false);
        }

        // companionAmount is indexed by display position, the same as orderIndex.
        companionAmountLabel[containerIndex].text = "X " + companionAmount[orderIndex];

        totalCompObtained.GetComponent<Text>().text = Localization.Localize("Obtained") + " : " + totalCompanionObtainedCount.ToString();
    }


    /// <summary>
    /// Makes the companion in container container_idx the selection. It copies the stage values
    /// into the screen found as CollectionPanel, highlights the container and redraws the
    /// requirement panel. The redirect index keeps a RequirementIndex of 1 or less and lowers any
    /// other by one: 5 becomes 4, while 1, 0 and -1 stay.
    /// </summary>
    public void SetLoadRequirement(int container_idx)
    {
        selected_comp_info = companionParent[container_idx].GetComponentInParent<CompanionInfo>();
        CollectionScreen collectionScreen = UIScreenManager.Instance.GetActiveScreen("CollectionPanel") as CollectionScreen;

        //companion info
        collectionScreen.StageAvail = selected_comp_info.StageAvail;
        collectionScreen.MatStageAvail = selected_comp_info.MatStageAvail;

        if ((selected_comp_info.RequirementIndex - 1) <= 0)
        {
            collectionScreen.companionRedirectIndex = selected_comp_info.RequirementIndex;
        }
        else
        {
            collectionScreen.companionRedirectIndex = selected_comp_info.RequirementIndex - 1;
        }


        collectionScreen.SetActiveSelection(selected_comp_info.containerIndex);
        collectionScreen.SetCompanionRequirement(selected_comp_info);
    }

    /// <summary>
    /// Updates only the stored filter and its label. Nothing is reloaded, so the next arrow press
    /// steps from this grade.
    /// </summary>
    public void CheckForCurrentStarGradeFilter(int compStar)
    {
        currentStarFilter = compStar;
        starFilterLabel.GetComponent<Text>().text = compStar.ToString();
    }



    /// <summary>
    /// Hides every holder's dim sprite and destroys each holder's first child, which is the model
    /// when one was loaded.
    /// </summary>
    public void DestroyCompanion()
    {
        for (int tempIndex1 = 0; tempIndex1 < companionParent.Length; tempIndex1++)
        {
            companionParent[tempIndex1].GetComponent<Image>().enabled = false;
            if (companionParent[tempIndex1].transform.childCount > 0)
            {
                UnityEngine.Object.Destroy(companionParent[tempIndex1].transform.GetChild(0).gameObject);
            }
        }
    }

    /// <summary>
    /// Hides the models without destroying them while an overlay covers the carousel.
    /// EnableCompanion shows them again.
    /// </summary>
    public void DisableCompanion()
    {
        for (int tempIndex1 = 0; tempIndex1 < companionParent.Length; tempIndex1++)
        {
            if (companionParent[tempIndex1].transform.childCount > 0)
            {
                companionParent[tempIndex1].transform.GetChild(0).gameObject.SetActive(false);
            }
        }
    }

    public void EnableCompanion()
    {
        for (int tempIndex1 = 0; tempIndex1 < companionParent.Length; tempIndex1++)
        {
            if (companionParent[tempIndex1].transform.childCount > 0)
            {
                companionParent[tempIndex1].transform.GetChild(0).gameObject.SetActive(true);
            }
        }
    }




    public void DisableBgAnimation()
    {
        bgAnimation.gameObject.SetActive(false);
    }

    public void EnableBgAnimation()
    {
        bgAnimation.gameObject.SetActive(true);
    }

    /// <summary>
    /// Pairs with EnableSelectionAnim, which re-highlights currentSelectedAnimIndex.
    /// </summary>
    public void DisableSelectionAnim()
    {
        ResetActiveSelection();
    }

    public void EnableSelectionAnim()
    {
        SetActiveSelection(currentSelectedAnimIndex);
    }

    /// <summary>
    /// Every grade object must have at least six children.
    /// </summary>
    public void ResetGrade()
    {
        for (int tempIndex1 = 0; tempIndex1 < companionGrade.Length; tempIndex1++)
        {
            for (int tempIndex2 = 0; tempIndex2 < 6; tempIndex2++)
            {
                companionGrade[tempIndex1].transform.GetChild(tempIndex2).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Turns on the requirement area and exactly the highlight at selectionAnimObjIndex. An index
    /// outside the array leaves all highlights off.
    /// </summary>
    public void SetActiveSelection(int selectionAnimObjIndex)
    {
        companionReqArea.SetActive(true);

        // Store the current index so it can be returned to when disabling the bgAnimation
        currentSelectedAnimIndex = selectionAnimObjIndex;
        for (int tempIndex1 = 0; tempIndex1 <= companionSelectAnim.Length - 1; tempIndex1++)
        {
            companionSelectAnim[tempIndex1].SetActive(false);
            if (tempIndex1 == selectionAnimObjIndex)
            {
                companionSelectAnim[tempIndex1].SetActive(true);
            }
        }
    }

    public void ResetActiveSelection()
    {
        for (int tempIndex1 = 0; tempIndex1 <= companionSelectAnim.Length - 1; tempIndex1++)
        {
            companionSelectAnim[tempIndex1].SetActive(false);
        }
    }

    public void ResetName()
    {
        for (int tempIndex1 = 0; tempIndex1 < companionName.Length; tempIndex1++)
        {
            companionName[tempIndex1].text = null;
        }
    }

    public void ResetPremiumButtons()
    {
        for (int tempIndex1 = 0; tempIndex1 <= premiumSkillPreviewButton.Length - 1; tempIndex1++)
        {
            premiumSkillPreviewButton[tempIndex1].SetActive(false);
        }
    }

    /// <summary>
    /// Hides the models, the background animation and the highlight, then opens the skill preview
    /// for the companion whose CompanionInfo is on compObject. These stay hidden until the matching
    /// Enable methods are called.
    /// </summary>
    public void OnPremiumCompanionSkillPreview(GameObject compObject)
    {
        DisableCompanion();
        DisableBgAnimation();
        DisableSelectionAnim();

        UIScreenManager.Instance.Show("CompanionSkillPreviewPanel", string.Empty);

        CompanionInfo compInfo = compObject.transform.GetComponent<CompanionInfo>();
        CollectionCompanionSkillPreview collectionSkillPreview = UIScreenManager.Instance.GetActiveScreen("CompanionSkillPreviewPanel") as CollectionCompanionSkillPreview;

        collectionSkillPreview.IsFromPremium = false;
        collectionSkillPreview.SetCompanion(compInfo.CompanionName);
        collectionSkillPreview.m_strCompanionName = compInfo.CompanionName;
        collectionSkillPreview.m_nCompanionStar = compInfo.CompanionStar;
    }

    /// <summary>
    /// Redraws the three requirement slots for compInfo. Grade 2 and NavIndex 4 companions show the
    /// none icon in slot 0, and grade 1 companions show themselves. Other grades show the companion
    /// at RequirementIndex with an amount of 2. From grade 5, when NavIndex is not 4, they also
    /// show a material slot with an amount of 10. The layout and bottom description are chosen
    /// last.
    /// </summary>
    public void SetCompanionRequirement(CompanionInfo compInfo)
    {
        ResetStarGradeReq();
        // Slot 0 shows one star fewer than the selected companion, or the same count for grade 1.
        int starValueToDeduct = 1;

        if (compInfo.CompanionStar == 2 || compInfo.NavIndex == 4)
        {
            // NavIndex 4 leaves slot 0 with the none icon and an empty amount, and turns redirect
            // and the max label off.
            if (compInfo.NavIndex == 4)
            {
                companionRequirement[0].GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://game-server.example/DatabasePhp/AssetBundles/NewVer3/collectionbundle", GameInformation.collectionBundleVersion, defaultRequirementIconNone);
                companionRequirement[0].GetComponent<Image>().color = Color.white;
                willRedirect = false;
                maxLabel.SetActive(false);

                companionAmtRequirement[0].GetComponent<Text>().text = string.Empty;
            }
            else
            {
                companionRequirement[0].GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://game-server.example/DatabasePhp/AssetBundles/NewVer3/collectionbundle", GameInformation.collectionBundleVersion, defaultRequirementIconNone);
                companionRequirement[0].GetComponent<Image>().color = Color.white;

                int thisAmt = GetCompanionAmtStarInventory(compInfo.CompanionStar - 1);

                companionAmtRequirement[0].GetComponent<Text>().text = "2";
                companionAmtRequirement[0].GetComponent<Text>().color = Color.white;

                // The required-grade background is one grade lower, so a grade 2 companion gets
                // NORMAL.
                companionTypeRequirement[0].GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://game-server.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, GetCategory(compInfo.CompanionStar - 1));
                if (compInfo.CompanionStar == 2)
                {
                    companionNavigation.InitializeRequirementValuesCompanion(compInfo.CompanionName, compInfo.CompanionStar, true, false);
                }
                else
                {
                    companionNavigation.InitializeRequirementValuesCompanion(compInfo.CompanionName, compInfo.CompanionStar, false, false);
                }
                willRedirect = false;

                maxLabel.SetActive(true);
                companionAmtRequirement[0].gameObject.SetActive(true);
            }


        }
        else
        {
            string companionReq = string.Empty;
            // A grade 1 companion names itself as its requirement. SetCompanionReqPos(0) hides
            // slot 0 later.
            if (compInfo.CompanionStar == 1)
            {
                companionReq = compInfo.CompanionName;
                starValueToDeduct = 0;

                willRedirect = false;
                maxLabel.SetActive(false);
                companionAmtRequirement[0].gameObject.SetActive(false);
            }
            else
            {
                // Needs a RequirementIndex of 0 or more, which LoadCompanion sets only when the
                // required name is in the display list.
                companionReq = companionNameDescendingOrder[compInfo.RequirementIndex];
                if (compInfo.CompanionStar > 2)
                {
                    willRedirect = true;
                }
                maxLabel.SetActive(true);
                companionAmtRequirement[0].gameObject.SetActive(true);
            }
            companionRequirement[0].GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://game-server.example/DatabasePhp/AssetBundles/NewVer3/peticonbundle", GameInformation.petIconBundleVersion, companionReq);
            companionRequirement[0].GetComponent<Image>().color = Color.white;

            int thisAmt = GetCompanionAmtInventory(companionReq);

            companionAmtRequirement[0].GetComponent<Text>().color = Color.white;
            companionAmtRequirement[0].GetComponent<Text>().text = "2";

            companionTypeRequirement[0].GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://game-server.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, GetCategory(compInfo.RequirementStar));
            companionNavigation.InitializeRequirementValuesCompanion(companionReq, compInfo.CompanionStar, false, false);

            //Material req
            companionRequirement[1].GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://game-server.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, compInfo.CompanionMaterial);
            companionRequirement[1].GetComponent<Image>().color = Color.white;

            int materialAmt = GetMaterialAmtInventory(compInfo.CompanionMaterial);
            companionAmtRequirement[1].GetComponent<Text>().color = Color.white;
            companionAmtRequirement[1].GetComponent<Text>().text = "10";
            // The material navigation gets the material name, 0 and the fixed amount 10 shown in
            // the slot. The loop below decides whether the slot is visible.
            materialNavigation.InitializeRequirementValuesEvolution(compInfo.CompanionMaterial, 0, 10);
        }

        // Slot 2 always shows the selected companion with its full star count.
        companionRequirement[2].GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://game-server.example/DatabasePhp/AssetBundles/NewVer3/peticonbundle", GameInformation.petIconBundleVersion, compInfo.CompanionName);
        companionRequirement[2].GetComponent<Image>().color = Color.white;

        // For NavIndex 4, the slot 0 stars are switched off instead; ResetStarGradeReq has already
        // cleared them. Example: a grade 4 companion lights 3 stars on slot 0 and 4 on slot 2.
        if (compInfo.NavIndex != 4)
        {
            for (int tempIndex1 = 0; tempIndex1 < compInfo.CompanionStar - starValueToDeduct; tempIndex1++)
            {
                companionStarRequirement[0].transform.GetChild(tempIndex1).gameObject.SetActive(true);
            }
        }
        else
        {

            for (int tempIndex1 = 0; tempIndex1 < compInfo.CompanionStar - starValueToDeduct; tempIndex1++)
            {
                companionStarRequirement[0].transform.GetChild(tempIndex1).gameObject.SetActive(false);
            }


        }

        for (int tempIndex1 = 0; tempIndex1 < compInfo.CompanionStar; tempIndex1++)
        {
            companionStarRequirement[2].transform.GetChild(tempIndex1).gameObject.SetActive(true);

        }

        // Walks slots by index, so all requirement arrays must be as long as
        // companionStarRequirement. Slot 1, the material, is shown with the plus sign and the
        // normal layout only for grade above 4 with NavIndex other than 4. Otherwise it is hidden
        // and the result slot moves 160 units left.
        for (int tempIndex1 = 0; tempIndex1 <= companionStarRequirement.Length - 1; tempIndex1++)
        {
            if (tempIndex1 == 1)
            { //Material
                if (compInfo.CompanionStar > 4)
                {
                    if (compInfo.NavIndex == 4)
                    {
                        companionRequirement[tempIndex1].SetActive(false);
                        companionTypeRequirement[tempIndex1].SetActive(false);
                        companionBGRequirement[tempIndex1].SetActive(false);
                        companionAmtRequirement[tempIndex1].SetActive(false);
                        companionNavigation.InitializeRequirementValuesCompanion(compInfo.CompanionName, compInfo.CompanionStar, false, true);
                        plusImage.SetActive(false);
                        SetCompanionReqPos(2);
                    }
                    else
                    {
                        companionRequirement[tempIndex1].SetActive(true);
                        companionTypeRequirement[tempIndex1].SetActive(true);
                        companionBGRequirement[tempIndex1].SetActive(true);
                        companionAmtRequirement[tempIndex1].SetActive(true);
                        plusImage.SetActive(true);
                        SetCompanionReqPos(1);
                    }
                }
                else
                {
                    companionRequirement[tempIndex1].SetActive(false);
                    companionTypeRequirement[tempIndex1].SetActive(false);
                    companionBGRequirement[tempIndex1].SetActive(false);
                    companionAmtRequirement[tempIndex1].SetActive(false);
                    plusImage.SetActive(false);
                    SetCompanionReqPos(2);
                }


            }
            else
            {
                companionRequirement[tempIndex1].SetActive(true);
                companionTypeRequirement[tempIndex1].SetActive(true);
                companionBGRequirement[tempIndex1].SetActive(true);
            }
        }

        // Runs after the loop, so for a grade 1 companion it replaces the layout chosen there with
        // the one-star layout and a hidden slot 0.
        if (compInfo.CompanionStar == 1)
        {
            SetCompanionReqPos(0);
        }
        // The description reads selected_comp_info, so the caller must pass the same companion
        // that SetLoadRequirement selected.
        if (!bottomEvolveDesc.activeSelf)
            bottomEvolveDesc.SetActive(true);
        SetBottomEvolveDesc();
    }

    /// <summary>
    /// Chooses a localized hint by the selected companion's grade. For grades 3 to 6 it checks
    /// whether slot 0 still shows the none icon, which selects the store text instead of the
    /// evolution text. Grades outside 1 to 6 leave the previous text.
    /// </summary>
    private void SetBottomEvolveDesc()
    {

        string description = string.Empty;

        switch (selected_comp_info.CompanionStar)
        {
            case 1: description = Localization.Localize("Can be obtained on an adventure stage"); break;
            case 2:
                description = Localization.Localize("if You can evolve (combine) the same colleague, you can acquire a second-star colleague randomly"); break;
            case 3:
            case 4:
            case 5:
            case 6:
                if (companionRequirement[0].GetComponent<Image>().sprite.name.Equals(defaultRequirementIconNone))
                {
                    description = Localization.Localize("Can be obtained through a companion purchase at the store.");
                }
                else
                {
                    description = Localization.Localize("by same companion Can be obtained through evolution (synthesis)");
                }
                break;
            default:
                return;
        }

        bottomEvolveDesc.GetComponent<Text>().text = description;
    }

    /// <summary>
    /// Moves the result slot and equals sign to one of the captured layouts: 0 is one-star, 1 is
    /// normal, 2 is without material. Layout 0 also hides slot 0 and the equals sign, while 1 and 2
    /// show them. Any other value does nothing.
    /// </summary>
    private void SetCompanionReqPos(int type)
    {
        switch (type)
        {
            case 0:
                companionRequirement[2].transform.localPosition = companionReqOneStarPos[0];
                companionTypeRequirement[2].transform.localPosition = companionReqOneStarPos[1];
                companionBGRequirement[2].transform.localPosition = companionReqOneStarPos[2];
                companionStarRequirement[2].transform.localPosition = companionReqOneStarPos[3];
                equalImage.transform.localPosition = companionReqOneStarPos[4];
                break;
            case 1:
                companionRequirement[2].transform.localPosition = companionReqNormalPos[0];
                companionTypeRequirement[2].transform.localPosition = companionReqNormalPos[1];
                companionBGRequirement[2].transform.localPosition = companionReqNormalPos[2];
                companionStarRequirement[2].transform.localPosition = companionReqNormalPos[3];
                equalImage.transform.localPosition = companionReqNormalPos[4];
                break;
            case 2:
                companionRequirement[2].transform.localPosition = companionReqMatPos[0];
                companionTypeRequirement[2].transform.localPosition = companionReqMatPos[1];
                companionBGRequirement[2].transform.localPosition = companionReqMatPos[2];
                companionStarRequirement[2].transform.localPosition = companionReqMatPos[3];
                equalImage.transform.localPosition = companionReqMatPos[4];
                break;
            default:
                return;
        }

        if (type == 0)
        {
            companionRequirement[0].SetActive(false);
            companionTypeRequirement[0].SetActive(false);
            companionBGRequirement[0].SetActive(false);
            companionStarRequirement[0].SetActive(false);
            equalImage.SetActive(false);
        }
        else
        {
            companionRequirement[0].SetActive(true);
            companionTypeRequirement[0].SetActive(true);
            companionBGRequirement[0].SetActive(true);
            companionStarRequirement[0].SetActive(true);
            equalImage.SetActive(true);
        }
    }

    /// <summary>
    /// Maps a grade to a background sprite name. Every value up to 1 gives NORMAL, and values above
    /// 6 give null.
    /// </summary>
    public string GetCategory(int starvalue)
    {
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
    /// Counts FULL pet slots holding a pet with exactly this name.
    /// </summary>
    public int GetCompanionAmtInventory(string companionName)
    {
        int amt = 0;

        for (int partsInvSlot = 0; partsInvSlot < PetInventoryDataHandler.Instance.PetInventorySlotList.Count; partsInvSlot++)
        {
            if (PetInventoryDataHandler.Instance.PetInventorySlotList[partsInvSlot].PetSlotState == PetInventorySlot.SlotState.FULL)
            {
                if (PetInventoryDataHandler.Instance.PetInventorySlotList[partsInvSlot].PetItemData.petName.Equals(companionName))
                {
                    amt += 1;
                }
            }
        }

        return amt;
    }

    /// <summary>
    /// Counts FULL pet slots whose grade prints the same as the enum name for star. Both 0 and 1
    /// count one-star pets, and values outside 0 to 6 compare against an empty string.
    /// </summary>
    public int GetCompanionAmtStarInventory(int star)
    {
        int amt = 0;
        string companionGrade = string.Empty;
        if (star == 0)
        {
            companionGrade = PetItem.PetGrade.ONESTAR.ToString();
        }
        else if (star == 1)
        {
            companionGrade = PetItem.PetGrade.ONESTAR.ToString();
        }
        else if (star == 2)
        {
            companionGrade = PetItem.PetGrade.TWOSTAR.ToString();
        }
        else if (star == 3)
        {
            companionGrade = PetItem.PetGrade.THREESTAR.ToString();
        }
        else if (star == 4)
        {
            companionGrade = PetItem.PetGrade.FOURSTAR.ToString();
        }
        else if (star == 5)
        {
            companionGrade = PetItem.PetGrade.FIVESTAR.ToString();
        }
        else if (star == 6)
        {
            companionGrade = PetItem.PetGrade.SIXSTAR.ToString();
        }


        for (int partsInvSlot = 0; partsInvSlot < PetInventoryDataHandler.Instance.PetInventorySlotList.Count; partsInvSlot++)
        {
            if (PetInventoryDataHandler.Instance.PetInventorySlotList[partsInvSlot].PetSlotState == PetInventorySlot.SlotState.FULL)
            {
                if (PetInventoryDataHandler.Instance.PetInventorySlotList[partsInvSlot].PetItemData.petGrade.ToString().Equals(companionGrade))
                {
                    amt += 1;
                }
            }
        }
        return amt;
    }

    /// <summary>
    /// Sums materialCount over FULL material slots with this name, so stacks spread over several
    /// slots add up.
    /// </summary>
    public int GetMaterialAmtInventory(string materialName)
    {
        int amt = 0;

        for (int invSlot = 0; invSlot < InventoryDataHandler.Instance.MaterialInventorySlot.Count; invSlot++)
        {
            if (InventoryDataHandler.Instance.MaterialInventorySlot[invSlot].InventorySlotState == InventorySlot.SlotState.FULL)
            {
                if (InventoryDataHandler.Instance.MaterialInventorySlot[invSlot].MaterialItemData.materialName.Equals(materialName))
                {
                    amt += InventoryDataHandler.Instance.MaterialInventorySlot[invSlot].MaterialItemData.materialCount;
                }
            }
        }

        return amt;
    }

    /// <summary>
    /// Parses a comma-separated stage list and returns the last listed stage at or below
    /// GameInformation.ChangeStageAvail, or the smallest stage when none qualifies. Examples with 8
    /// unlocked: 3,7,12 gives 7, and 9,12 gives 9. Every entry must parse as an integer.
    /// </summary>
    public int GetStageForCompanion(string stages)
    {
        int stageAvailable = GameInformation.ChangeStageAvail;
        string[] temp = stages.Split(',');
        int[] localStages = Array.ConvertAll(temp, int.Parse);
        int retStage = 0;
        for (int tempIndex1 = 0; tempIndex1 <= localStages.Length - 1; tempIndex1++)
        {
            if (localStages[tempIndex1] <= stageAvailable)
            {
                retStage = localStages[tempIndex1];
            }
        }

        if (retStage == 0)
        {
            retStage = localStages.Min();
        }
        return retStage;
    }

    /// <summary>
    /// Does nothing while no weapon is equipped. Outside a battle area it marks travel to the world
    /// map and closes the chat box. In either case it then loads the LoadingScreen scene.
    /// </summary>
    private void OnTriggerEnter()
    {
        if (EquipmentDataHandlerVer2.Instance.WeaponSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EMPTY)
        {
            return;
        }
        if (!GameInformation.InBattleArea)
        {
            GameInformation.Character_Location = "World Map";
            ChatUI.chatUi.OpenChatBox = false;
            GameInformation.ToWorldMap = true;
        }
        Application.LoadLevel("LoadingScreen");
    }

    /// <summary>
    /// Clears one holder's sprite and destroys its first child, as DestroyCompanion does for every
    /// holder.
    /// </summary>
    public void DestroyTransferredElement(GameObject obj)
    {
        obj.GetComponent<Image>().enabled = false;

        if (obj.transform.childCount > 0)
        {
            UnityEngine.Object.Destroy(obj.transform.GetChild(0).gameObject);
        }
    }

    /// <summary>
    /// Sends the player to the selected companion's stage. It needs an equipped weapon and does
    /// nothing in a battle area. A negative StageAvail reloads the carousel instead. A StageAvail
    /// within the unlocked stage is stored as TempStageNumber before LoadingScreen loads. Anything
    /// higher hides the carousel and shows an error. Example with 8 unlocked: stages 9,12 give
    /// StageAvail 8, which passes; stages 10,12 give 9, which fails.
    /// </summary>
    public void OnGoButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");
        if (EquipmentDataHandlerVer2.Instance.WeaponSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EMPTY)
        {
            return;
        }

        if (GameInformation.InBattleArea)
        {

        }
        else if (StageAvail < 0)
        {
            InitializeCompanion();
            CheckForCurrentStarGradeFilter(selected_comp_info.CompanionStar);
        }
        else if (StageAvail <= GameInformation.ChangeStageAvail)
        {
            GameInformation.Character_Location = "World Map";
            ChatUI.chatUi.OpenChatBox = false;
            GameInformation.ToWorldMap = true;

            GameInformation.TempStageNumber = StageAvail;
            GameInformation.fromCollection = true;
            Application.LoadLevel("LoadingScreen");
        }
        else
        {
            DisableCompanion();
            DisableBgAnimation();
            DisableSelectionAnim();

            UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
            DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            dynamicErrorScreen.InitializeMessage("Your haven't unlocked the dungeon required yet");
        }

    }

    public void OnCollectionButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");
    }

    /// <summary>
    /// OnBack closes this screen and plays the tap sound again before the premium panel opens.
    /// </summary>
    public void OnPremiumButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");
        OnBack();
        UIScreenManager.Instance.Show("CollectionPremiumPanel", string.Empty);
    }

    /// <summary>
    /// Deactivates this object directly rather than through OnBack, so none of OnBack's lobby
    /// restoration runs here.
    /// </summary>
    public void OnPlayerSkillDemoClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");
        scrollSnap.GetComponent<ScrollRect>().StopMovement();
        gameObject.SetActive(false);
        UIScreenManager.Instance.Show("PlayerSkillPreviewPanel", string.Empty);
        LobbyGenerator.Instance.isPlayerSkillDemoOpen = true;
    }


    public void ResetNameTransferredElement(GameObject obj)
    {
        obj.GetComponent<Text>().text = null;
    }

    /// <summary>
    /// Assumes six star children, like ResetGrade.
    /// </summary>
    public void ResetStarTransferredElement(GameObject obj)
    {
        for (int tempIndex1 = 0; tempIndex1 < 6; tempIndex1++)
        {
            obj.transform.GetChild(tempIndex1).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Switches off the first six stars of every requirement slot before SetCompanionRequirement
    /// lights the new counts.
    /// </summary>
    public void ResetStarGradeReq()
    {
        for (int tempIndex1 = 0; tempIndex1 <= companionStarRequirement.Length - 1; tempIndex1++)
        {
            for (int tempIndex2 = 0; tempIndex2 < 6; tempIndex2++)
            {
                companionStarRequirement[tempIndex1].transform.GetChild(tempIndex2).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Zeroes the obtained count. The loaders only add to it, so without this a second load counts
    /// each owned companion again.
    /// </summary>
    public void ResetTotalCompObtained()
    {
        totalCompanionObtainedCount = 0;
    }

    /// <summary>
    /// Refills container _containerIndex with the companion that lies childCount places before
    /// _compIndex in display order, wrapping around, so the ring of containers keeps showing
    /// consecutive companions. Example: with 5 containers and 12 companions, display position 2
    /// leads to position 9.
    /// </summary>
    public void OnLeftButtonClick(int _containerIndex, int _compIndex)
    {
        SoundManager.Instance.PlaySFX("ButtonTap");
        containerIndex = _containerIndex;
        int compIndex = GetCompIndexFromTriggerEnter(_compIndex, false);
        LoadCompanion(GetOrderIndexFromCompIndex(compIndex));
        // The label takes its grade from selected_comp_info, which changes only if the refilled
        // container is the selected one.
        CheckForCurrentStarGradeFilter(selected_comp_info.CompanionStar);
    }

    /// <summary>
    /// Same as the left button, but stepping forward: with 5 containers and 12 companions, display
    /// position 10 leads to position 3.
    /// </summary>
    public void OnRightButtonClick(int _containerIndex, int _compIndex)
    {
        SoundManager.Instance.PlaySFX("ButtonTap");
        containerIndex = _containerIndex;
        int compIndex = GetCompIndexFromTriggerEnter(_compIndex, true);
        LoadCompanion(GetOrderIndexFromCompIndex(compIndex));
        CheckForCurrentStarGradeFilter(selected_comp_info.CompanionStar);
    }

    /// <summary>
    /// Vector2.Lerp clamps t to 1, so the factor 5 puts the content at the target's point in
    /// scroll-rect space in one step. ForceUpdateCanvases first makes the layout positions current.
    /// </summary>
    public void SnapTo(RectTransform target)
    {
        Canvas.ForceUpdateCanvases();

        ScrollRect scrollRect = scrollSnap.GetComponent<ScrollRect>();
        RectTransform rectTransform = scrollContent.GetComponent<RectTransform>();

        rectTransform.anchoredPosition = Vector2.Lerp(scrollRect.transform.InverseTransformPoint(rectTransform.position), scrollRect.transform.InverseTransformPoint(target.position), 5);
    }

    public void ResetScrollContent()
    {
        scrollSnap.GetComponent<ScrollRect>().StopMovement();
    }

    /// <summary>
    /// Steps the filter down with wrap-around, 1 going to 5, and reloads the carousel.
    /// </summary>
    public void OnStarLeftButtonClick()
    {
        if (finishInit)
        {
            SoundManager.Instance.PlaySFX("ButtonTap");
        }
        currentStarFilter--;
        if (currentStarFilter <= 0)
        {
            currentStarFilter = MAX_STAR;
        }
        starFilterLabel.GetComponent<Text>().text = currentStarFilter.ToString();
        OnStarButtonClickPart();
    }

    /// <summary>
    /// Steps the filter up with wrap-around, 5 going to 1.
    /// </summary>
    public void OnStarRightButtonClick()
    {
        if (finishInit)
        {
            SoundManager.Instance.PlaySFX("ButtonTap");
        }
        currentStarFilter++;
        if (currentStarFilter > MAX_STAR)
        {
            currentStarFilter = 1;
        }
        starFilterLabel.GetComponent<Text>().text = currentStarFilter.ToString();
        OnStarButtonClickPart();
    }

    /// <summary>
    /// Sets the grade filter to star and reloads the carousel once. (Stepping the filter towards star
    /// never got there when a grade on the way had no companion: each reload sets the filter to the
    /// grade of the companion it shows first.)
    /// </summary>
    private void SelectStarButtonClick(int star)
    {
        currentStarFilter = star;
        starFilterLabel.GetComponent<Text>().text = currentStarFilter.ToString();
        OnStarButtonClickPart();
    }

    /// <summary>
    /// Refills every container from position 0: first owned companions of the filter grade in
    /// display order, else any companion of that grade. The remaining containers take the positions
    /// following the last one loaded, wrapping to 0. It then resets layout and scroll, selects
    /// container 0 and sets the label from that companion's grade. Example with 5 containers: owned
    /// grade 3 at positions 4 and 5 fill containers 0 and 1, then positions 6, 7 and 8 fill the
    /// rest.
    /// </summary>
    private void OnStarButtonClickPart()
    {
        // get available star companion
        int count = 0;
        int compIndex = 0;
        for (int i = 0; i < companionStarDescendingOrder.Count; i++)
        {
            if (companionStarDescendingOrder[i] == currentStarFilter && hasCompanion[i])
            {
                containerIndex = count;
                LoadCompanion(i);
                count++;
                compIndex = i;
                // Stops once every container under scrollContent has a companion.
                if (count >= scrollContent.transform.childCount)
                    break;
            }
        }

        // if no available star, get any index
        if (count == 0)
        {
            for (int i = 0; i < companionStarDescendingOrder.Count; i++)
            {
                if (companionStarDescendingOrder[i] == currentStarFilter)
                {
                    containerIndex = count;
                    LoadCompanion(i);
                    count++;
                    compIndex = i;
                    if (count >= scrollContent.transform.childCount)
                        break;
                }
            }
        }
        // load remaining by index
        // count can be zero because no star on collection
        if (count < scrollContent.transform.childCount)
        {
            while (true)
            {
                containerIndex = count;
                // compIndex is still 0 when no companion matched, so the fill then starts at
                // position 1.
                compIndex = compIndex != companionOrderIndex.Count - 1 ? compIndex + 1 : 0;
                LoadCompanion(compIndex);
                count++;
                if (count >= scrollContent.transform.childCount)
                    break;
            }
        }

        AlignAllContainers();
        ResetScrollContent();

        SetLoadRequirement(0);
        CheckForCurrentStarGradeFilter(selected_comp_info.CompanionStar);
        // MoveContent(0) targets the current position, so its coroutine ends on the first pass.
        MoveContent(0);
    }

    /// <summary>
    /// Fills the containers with orderIndex and the positions after it, wrapping around, then
    /// selects container 0 and slides the content 410 units along x. Stepping back one first makes
    /// the first increment land on orderIndex: with 10 companions, orderIndex 0 starts from 9 and
    /// wraps to 0.
    /// </summary>
    public void SelectComp(int orderIndex)
    {
        int count = 0;
        int compIndex = orderIndex;
        compIndex = compIndex != 0 ? compIndex - 1 : companionOrderIndex.Count - 1;
        while (true)
        {
            containerIndex = count;
            compIndex = compIndex != companionOrderIndex.Count - 1 ? compIndex + 1 : 0;
            LoadCompanion(compIndex);
            count++;
            if (count >= scrollContent.transform.childCount)
                break;
        }
        AlignAllContainers();
        ResetScrollContent();
        SetLoadRequirement(0);
        CheckForCurrentStarGradeFilter(selected_comp_info.CompanionStar);
        MoveContent(1);
    }

    /// <summary>
    /// Runs once: later calls return at once because comp_containers is already set.
    /// </summary>
    private void InitCompContainers()
    {
        if (comp_containers != null)
            return;
        comp_containers = new Transform[scrollContent.transform.childCount];
        comp_containers_init_pos = new Vector3[scrollContent.transform.childCount];
        for (int i = 0; i < comp_containers.Length; i++)
        {
            comp_containers[i] = scrollContent.transform.GetChild(i);
            comp_containers_init_pos[i] = comp_containers[i].transform.localPosition;
        }
        scroll_content_init_pos = scrollContent.transform.localPosition;
    }

    /// <summary>
    /// Moving each captured container to last sibling in array order rebuilds the original child
    /// order. The captured positions are then restored, and the content goes back to its start.
    /// </summary>
    private void AlignAllContainers()
    {
        for (int i = 0; i < comp_containers.Length; i++)
        {
            comp_containers[i].SetAsLastSibling();
        }
        for (int i = 0; i < comp_containers.Length; i++)
        {
            comp_containers[i].localPosition = comp_containers_init_pos[i];
        }
        scrollContent.transform.localPosition = scroll_content_init_pos;
    }

    /// <summary>
    /// Finds the display position whose stored order index equals compIndex, returning 0 when none
    /// does.
    /// </summary>
    private int GetOrderIndexFromCompIndex(int compIndex)
    {
        int orderIndex = 0;
        for (int i = 0; i < companionOrderIndex.Count; i++)
        {
            if (companionOrderIndex[i] == compIndex)
            {
                orderIndex = i;
                break;
            }
        }
        return orderIndex;
    }

    private int GetCompIndexFromTriggerEnter(int value, bool isAdd)
    {
        return GetCompIndexPlusOrMinus(value, isAdd, scrollContent.transform.childCount);
    }

    /// <summary>
    /// Finds the display position of value, or 0 when it is absent, and steps loopNum times forward
    /// or back with wrap-around. It returns the order index stored at the position reached.
    /// </summary>
    private int GetCompIndexPlusOrMinus(int value, bool isPlus, int loopNum = 1)
    {
        int orderIndex = 0;
        for (int i = 0; i < companionOrderIndex.Count; i++)
        {
            if (companionOrderIndex[i] == value)
            {
                orderIndex = i;
                break;
            }
        }

        for (int i = 0; i < loopNum; i++)
        {
            if (isPlus)
            {
                orderIndex++;
                if (orderIndex >= companionOrderIndex.Count)
                {
                    orderIndex = 0;
                }
            }
            else
            {
                orderIndex--;
                if (orderIndex < 0)
                {
                    orderIndex = companionOrderIndex.Count - 1;
                }
            }
        }
        return companionOrderIndex[orderIndex];
    }

    /// <summary>
    /// Camera.main viewport x runs from 0 to 1 across the screen. A first container beyond 1.8 or
    /// below -0.8 is therefore more than 0.8 screen widths off screen, and the containers are then
    /// rebuilt from the current filter.
    /// </summary>
    public void ReAlignFromFastSlide()
    {
        float position = Camera.main.WorldToViewportPoint(companionParent[0].transform.parent.position).x;
        if (position > 1.8f || position < -0.8f)
        {
            OnStarButtonClickPart();
        }
    }

    /// <summary>
    /// Ignores requests while a slide runs, so moves never overlap or add up.
    /// </summary>
    private void MoveContent(int count)
    {
        if (isMovingContent) return;

        isMovingContent = true;
        StartCoroutine(StartMoveContent(count));
    }

    /// <summary>
    /// Closes 20% of the remaining gap per step and stops within 10 units of the target, without
    /// snapping onto it. Example: a 410-unit move leaves 410 × 0.8^n, which drops below 10 after 17
    /// steps.
    /// </summary>
    private IEnumerator StartMoveContent(int count)
    {
        RectTransform contentRectTrans = scrollContent.transform.GetComponent<RectTransform>();
        Vector2 currentPos = contentRectTrans.anchoredPosition;
        Vector2 targetPos = new Vector2(currentPos.x + (410f * count), contentRectTrans.anchoredPosition.y);
        while (true)
        {
            contentRectTrans.anchoredPosition = Vector2.Lerp(contentRectTrans.anchoredPosition, targetPos, 0.2f);
            if (Mathf.Abs(contentRectTrans.anchoredPosition.x - targetPos.x) < 10f)
                break;
            // Waiting Time.deltaTime seconds makes each step take about one frame.
            yield return new WaitForSeconds(Time.deltaTime);
        }

        isMovingContent = false;
    }



    /// <summary>
    /// Places and scales the dictionary panel, then shows either the companion named by the slot 0
    /// requirement loader or the selected companion. A requirement request stops when slot 0 holds
    /// the none icon.
    /// </summary>
    public void OnShowCompanionInfoScreen(bool isRequiremnet)
    {
        CompanionInfoScreen.transform.localPosition = new Vector3(300f, 25f, 0f);
        CompanionInfoScreen.transform.localScale = new Vector3(1f, 1f, 0f);


        RequirementItemLoader reqLoad = companionRequirement[0].GetComponent<RequirementItemLoader>();
        if (isRequiremnet)
        {
            if (companionRequirement[0].GetComponent<Image>().sprite.name.Equals(defaultRequirementIconNone))
            {
                return;
            }
            ShowCompanionInfoScreen(reqLoad.RequirementName);
        }
        else
        {
            ShowCompanionInfoScreen(selected_comp_info.CompanionName);
        }
    }

    /// <summary>
    /// Looks up the dictionary entry by exact name. An unknown name leaves the panel closed.
    /// </summary>
    private void ShowCompanionInfoScreen(string companionName)
    {
        DictionaryCompanionInfo companionInfo = GameDictionary.Instance.companionInfoList.Find(x => x.Companion_Name.Equals(companionName));
        if (companionInfo == null)
            return;

        dictionaryCompanionScreen.ShowInfo(companionInfo);
        dictionaryCompanionScreen.gameObject.SetActive(true);
    }
}
