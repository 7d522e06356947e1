/*
 * Drives the stage-start panel on the world map. It shows the stage name, the possible loot in
 * pages of four, the stamina cost, the party members, the equipped companions and potions, and the
 * stage's monster list. Show fills every section from the shared GameInformation and data-handler
 * singletons. Starting a stage goes from WorldMapStartFunction to StartChecking, which saves the
 * companion layout, then to CheckIfHasPartty, which settles the Photon connection, and finally to
 * CheckStamina, which asks the server to charge stamina and then loads the next scene. In a party,
 * only the party master runs a countdown coroutine that triggers the same start path.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using SimpleJSON;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;
public class WorldMapStartScreen : ActiveScreen
{
    #region Variables/Properties
    /// <summary>
    /// Cached screen instance returned by Get; OnDestroy sets it back to null so a later Get looks
    /// it up again.
    /// </summary>
    private static WorldMapStartScreen instance;
	/// <summary>
	/// Stage value that switches the title to the fixed Chaos Gate label instead of the computed
	/// area and stage numbers.
	/// </summary>
	private const int CHAOSGATE = 3000;
    private string code = GameInformation.Md5Sum(GameInformation.FinalUsername + GameInformation.UserIDRandNumber + timerLoadingScreen.key_val);
    /// <summary>
    /// Position index last chosen by OnPositionButtonClick. OnChangePositionTextButtonClick reads
    /// it, so that method only shows the right label when it runs after OnPositionButtonClick.
    /// </summary>
    private int counter = 1;
    private int lootPage = 1;
    private int nCount;

    /// <summary>
    /// Holds two potion slots as children 0 and 1, and each slot has a background Image, an icon
    /// Image and a count Text as children 0 to 2.
    /// </summary>
    [SerializeField] private GameObject potionContainer; public GameObject PotionContainer { get { return potionContainer; } set { potionContainer = value; } }
    [SerializeField] private GameObject startObject; public GameObject StartObject { get { return startObject; } }
    /// <summary>
    /// Holds four member slots; each has a gender Image, a name Text, a level Text and a fourth
    /// child used as a marker for members who are not on this stage.
    /// </summary>
    [SerializeField] private GameObject partyContainer; public GameObject PartyContainer { get {return partyContainer;} set {partyContainer = value;}}
	/// <summary>
	/// Holds four companion slots; each has a background Image, an icon Image, a star row of at
	/// least six children, a strengthen Text, and a position button whose child 0 is its label.
	/// </summary>
	[SerializeField] private GameObject companionContainer; public GameObject CompanionContainer { get {return companionContainer;} set {companionContainer = value;}}

	/// <summary>
	/// One star row per loot slot. Each row needs at least six children, because ResetLootContainer
	/// turns off six stars per row.
	/// </summary>
	public List<GameObject> starContainer;
    public List<GameObject> rewardCountContainer;
    public List<GameObject> reqLevelContainer;
	/// <summary>
	/// Parallel per-slot lists for the loot display. Index i in lootContainer, lootContainerType,
	/// starContainer and reqLevelContainer all belong to the same visible slot, and
	/// InitializePossibleLootDatav2 fills slots 0 to 3.
	/// </summary>
	public List<Image> lootContainer;
    public List<Image> lootContainerType;
    public List<WorldMapPotionSlot> worldMapPotionSlotList;

	public GameObject startPanel;
    public GameObject leftArrow;
    public GameObject rightArrow;
    public GameObject AutoRepeatObject;
    public GameObject scrollContent;
    public GameObject repeatGlow;
    public GameObject MonsterInfoPanel;
    public GameObject[] MonsterinfoData;
    /// <summary>
    /// Selects how the stage cost is paid. 0 means it is paid from stamina alone. It is sent to the
    /// server as the "use" field, and a nonzero value makes the stamina check spend stardust for
    /// the shortfall.
    /// </summary>
    public int stamina { get; set; }
    public Text Description;
	public Text mapName;
    public Text staminaValue;
    public Text stardustValue;
    public Text repeatValue;
    public Text PartyText;

	/// <summary>
	/// Index of the first loot entry shown in slot 0. The arrow buttons move it by one, so the four
	/// slots show entries lootCountToDisplay to lootCountToDisplay + 3.
	/// </summary>
	public int lootCountToDisplay;
	#endregion

    #region Override Properties/Functions
    /// <summary>
    /// Lazily finds the screen. It first asks UIScreenManager for the active "WorldMapStartPanel"
    /// screen and falls back to a scene-wide FindObjectOfType search, so it returns null only when
    /// neither finds one.
    /// </summary>
    public static WorldMapStartScreen Get
    {
        get
        {
            if (instance == null)
            {
                instance = UIScreenManager.Instance.GetActiveScreen("WorldMapStartPanel") as WorldMapStartScreen;
                if (instance == null)
                {
                    instance = FindObjectOfType(typeof(WorldMapStartScreen)) as WorldMapStartScreen;
                }
            }

            return instance;
        }
    }
    void OnDestroy() { instance = null; }

    /// <summary>
    /// Refreshes every section each time the panel opens. It resets party start state, fills the
    /// loot page, writes the cost labels and auto-repeat count, then fills the party, companion and
    /// potion slots. In a party, it swaps the start controls for the countdown text.
    /// </summary>
    public override void Show()
    {
        // Resets the party start countdown to 10 and clears the started flag on the player's
        // WorldMapPhoton. The 10 matches the ten steps that PartyGameStart counts down.
        if (PhotonNetwork.connected && !string.IsNullOrEmpty(GameInformation.PartyID))
        {
            GameInformation.MyPhotonView.GetComponent<WorldMapPhoton>().PartyStageCountingNumber = 10;
            GameInformation.MyPhotonView.GetComponent<WorldMapPhoton>().PartyStageStart = false;
        }

        // Set here and cleared again in OnBack, so it is true for as long as this panel is open.
        GameInformation.PartyLoading = true;

        base.Show();

        InitializePossibleLootDatav2();

        // Empty companion slots get position -1, so they are never counted as occupying a real
        // position (1 to 4) when OnPositionButtonClick counts pets per position.
        for (int iCnt = 0; iCnt < PetPVEEquipmentDataHandler.Instance.PetEquipSlotList.Count; iCnt++)
        {
            if (PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[iCnt].PetEquipmentSlotStatus == PetEquipmentSlot.SlotStatus.EMPTY)
            {
                PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[iCnt].PetItemData.petPositionIndex = -1;
            }
        }

        // The cost label shows the required stamina in brackets, for example "(10)".
        staminaValue.text = "(" + GameInformation.PlayerRequiredStamina + ")";

		// The stardust label is capped so that values above 999 read "(999+)".
		if (GameInformation.PlayerStardust > 999)
		{
			stardustValue.text = "(999+)";
		}
		else
		{
			stardustValue.text = "(" + GameInformation.PlayerStardust + ")";
		}

        // Both labels turn red when stamina plus stardust cannot cover the cost. For example, a
        // cost of 10 with 5 stamina and 3 stardust gives 10 > 8, so both turn red.
        if (GameInformation.PlayerRequiredStamina > GameInformation.PlayerStardust + GameInformation.PlayerStamina)
        {
            staminaValue.color = Color.red;
            stardustValue.color = Color.red;
        }
        else
        {
            staminaValue.color = Color.white;
            stardustValue.color = Color.white;
        }

        // An empty stardust balance is always shown in red, even when stamina alone covers the
        // cost.
        if (GameInformation.PlayerStardust == 0) { stardustValue.color = Color.red; }

        // Auto-repeat needs enough stamina for at least two runs. The bracketed number counts the
        // runs left after the first. For example, stamina 35 and cost 10 gives (35 - 10) / 10 = 2.
        if (GameInformation.PlayerStamina >= (GameInformation.PlayerRequiredStamina * 2))
        {
            // A cost of 0 passes the check above (0 * 2 = 0). It is raised to 1 in the shared
            // GameInformation value, so the division below cannot divide by zero.
            GameInformation.PlayerRequiredStamina = GameInformation.PlayerRequiredStamina == 0 ? 1 : GameInformation.PlayerRequiredStamina;

			repeatValue.text = Localization.Localize("Auto Repeat") + "(" + (GameInformation.PlayerStamina - GameInformation.PlayerRequiredStamina) / GameInformation.PlayerRequiredStamina + ")";

            repeatValue.color = Color.white;
        }
        else
        {
            repeatValue.text = Localization.Localize("Auto Repeat");
            // With too little stamina for two runs, the label drops the count and its parent
            // button stops taking clicks.
            repeatValue.transform.parent.GetComponent<Button>().interactable = false;
        }

        // When the player is in a party, the member slots are filled from the GameInformation
        // party lists.
        if (!string.IsNullOrEmpty(GameInformation.PartyID))
        {
            Dictionary<string, string> mData = new Dictionary<string, string>();
            mData["partyid"] = GameInformation.PartyID;
            mData["name"] = GameInformation.FinalUsername;
            mData["gender"] = GameInformation.CharacterPlayer.ToString();
            mData["loc"] = "1";
            mData["stagenum"] = GameInformation.StageAvailable.ToString();

            CheckForPartyMembers();
        }

        // Until the upgrade-equipment tutorial is done, inventory slot 1 is marked unequipped and
        // potion slot two is emptied with a blank Item. This runs before CheckForPotionSlot, so
        // that slot is not drawn.
        if (!GameInformation.IsUpgradeEquipmentTutorialDone)
        {
            InventoryDataHandler.Instance.ItemInventorySlot[1].ItemData.itemStatus = Item.ItemStatus.UNEQUIPPED;
            EquipmentDataHandlerVer2.Instance.PotionSlotTwo.PotionSlotStatus = PotionSlot.SlotStatus.EMPTY;
			EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData = new Item(Item.ItemStatus.EMPTY,Item.ItemType.EMPTY,Item.ItemGrade.EMPTY,string.Empty,string.Empty,0,9999,0,Item.EffectType.EMPTY,0,0,0,0,0);
        }

		// These calls only fill EQUIPPED slots and never blank the others; the CleanUp methods are
		// what clear them.
		CheckForCompanionSlot();
		CheckForPotionSlot();

		// In a party, the solo start and auto-repeat controls are hidden and the countdown text's
		// parent is shown. Only the master runs the countdown, which sends it to every client.
		if (GameInformation.partyMembersName.Count > 0)
		{
            StartObject.SetActive(false);
            AutoRepeatObject.SetActive(false);
			PartyText.transform.parent.gameObject.SetActive(true);

			if (GameInformation.ePartyMaster == GameInformation.E_PARTYMASTER.E_MASTER)
			{
				StartCoroutine(PartyGameStart());
			}
		}

		// Adds a tap sound to the first Button found under the monster panel's first child. The
		// listener is added on every Show.
		MonsterInfoPanel.transform.GetChild(0).GetComponentInChildren<Button>().onClick.AddListener(() =>
        {
            SoundManager.Instance.PlaySFX("ButtonTap");
        });
    }

    /// <summary>
    /// Clears the PartyLoading flag set in Show and turns off the chat raycaster that StartChecking
    /// turns on, then leaves through OnAllBack.
    /// </summary>
    public override void OnBack()
    {
        GameInformation.PartyLoading = false;
        ChattingManager.Get.ViewRaycasterActive(false);

        base.OnAllBack();
    }

	/// <summary>
	/// When the inventory or companion-equip screens opened by ShowInventory or ShowCompanion are
	/// active, back closes only their three panels and this screen stays. Otherwise it falls
	/// through to the base close.
	/// </summary>
	public override void CloseRun()
	{
		InventorySystemScreen inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
		CompanionPVEEquipScreen companionPVEEquipScreen = UIScreenManager.Instance.GetActiveScreen("CompanionPVEEquipPanel") as CompanionPVEEquipScreen;
		
		if (inventorySystemScreen != null)
		{
			UIScreenManager.Instance.ForceHide("InventorySystemPanel");
			UIScreenManager.Instance.ForceHide("EquipmentPanel");
			UIScreenManager.Instance.ForceHide("BackPanel");
		}
		else if (companionPVEEquipScreen != null)
		{
			UIScreenManager.Instance.ForceHide("CompanionPVEEquipPanel");
			UIScreenManager.Instance.ForceHide("CompanionInventoryPanel");
			UIScreenManager.Instance.ForceHide("BackPanel");
		}
		else
		{
			base.CloseRun();
		}
	}
    #endregion

    #region Functions
    /// <summary>
    /// Fills up to four loot slots starting at lootCountToDisplay. It uses the parallel
    /// InitializeData lists: StarValue for star count and grade, ItemRewardCount for item type,
    /// ItemLootName for sprite name and ItemReqLevel for level. It only turns stars and labels on,
    /// so any page change needs ResetLootContainer first.
    /// </summary>
    private void InitializePossibleLootDatav2()
    {
        // For the Chaos Gate stage, the title and description are fixed strings instead of the
        // localized map description.
        if (GameInformation.StageAvailable == CHAOSGATE)
        {
            mapName.text = "Chaos Gate";
            Description.text = "혼돈의 문";
        }
        else
        {
            // Every 15 stages make one area, and both numbers are shown 1-based. For example,
            // stage 17 gives 17 / 15 + 1 = 2 and 17 % 15 + 1 = 3, shown as "(2 - 3)".
            mapName.text = GameInformation.mapName + " (" + ((GameInformation.StageAvailable / 15) + 1) + " - " + ((GameInformation.StageAvailable % 15) + 1) + ")";
            Description.text = Localization.Localize(InitializeData.Instance.MapLootDescription);
        }

        // Arrows are only useful with more than four loot entries. The edge checks at the end of
        // the loop can still hide one of them.
        if (InitializeData.Instance.ItemLootName.Count <= 4)
        {
            leftArrow.gameObject.SetActive(false);
            rightArrow.gameObject.SetActive(false);
        }
        else
        {
            leftArrow.gameObject.SetActive(true);
            rightArrow.gameObject.SetActive(true);
        }

		// Visits exactly four display slots. Slot i shows loot entry lootCountToDisplay + i.
		for (int i = 0; i < 4; i++)
		{
			// Stops as soon as the slot index reaches the loot count. With two entries, slots 0
			// and 1 are filled and the method returns at i == 2, which also skips the arrow checks
			// for the remaining slots.
			if (i == InitializeData.Instance.ItemLootName.Count)
				return;

			// The same StarValue string gives both the star count and, through GetCategory, the
			// background sprite name. For example, "4" gives four stars on the RARE background.
			// int.Parse throws on any value that is not a number.
			int starCount = int.Parse(InitializeData.Instance.StarValue[lootCountToDisplay + i]);
			string category = GetCategory(InitializeData.Instance.StarValue[lootCountToDisplay + i]);
			int itemType = int.Parse(InitializeData.Instance.ItemRewardCount[lootCountToDisplay + i]);

			// The type picks the sprite bundle. Types 1 and 2 also show stars and a required
			// level, type 3 shows stars only, and types 4 to 6 show just the icon and background.
			// Any other value leaves the icon unchanged but still shows the slot below.
			switch (itemType)
			{
				case 1: //weapon
					lootContainer[i].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/weaponbundle" ,GameInformation.weaponBundleVersion ,InitializeData.Instance.ItemLootName[lootCountToDisplay + i]);
					lootContainer[i].color = Color.white;
					lootContainerType[i].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle",GameInformation.innerBackgroundBundleVersion, category);
					lootContainerType[i].color = Color.white;
					// Turns on the first starCount children of this slot's star row. A count above
					// the row's child count would throw.
					for (int j = 0; j < starCount; j++)
						starContainer[i].gameObject.transform.GetChild(j).gameObject.SetActive(true);
					reqLevelContainer[i].GetComponent<Text>().text = "Lvl." + InitializeData.Instance.ItemReqLevel[lootCountToDisplay + i];
					reqLevelContainer[i].gameObject.SetActive(true);
					break;

				case 2: //armor
					// CharacterPlayer 0 loads from the male armor bundle; any other value uses the
					// female bundle.
					if (GameInformation.CharacterPlayer == 0)//male
						lootContainer[i].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/malearmoritembundle",GameInformation.malearmoritemBundleVersion , InitializeData.Instance.ItemLootName[lootCountToDisplay + i]);
					else   //female
						lootContainer[i].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/femalearmoritembundle",GameInformation.femaleArmorItemBundleVersion ,InitializeData.Instance.ItemLootName[lootCountToDisplay + i]);
					lootContainer[i].color = Color.white;
					lootContainerType[i].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, category);
					lootContainerType[i].color = Color.white;
					for (int j = 0; j < starCount; j++)
						starContainer[i].gameObject.transform.GetChild(j).gameObject.SetActive(true);
					reqLevelContainer[i].GetComponent<Text>().text = "Lvl." + InitializeData.Instance.ItemReqLevel[lootCountToDisplay + i];
					reqLevelContainer[i].gameObject.SetActive(true);
					break;

				// Companions get stars but no level label, so that slot's reqLevelContainer stays
				// in whatever state ResetLootContainer left it.
				case 3: //companion
					lootContainer[i].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/peticonbundle", GameInformation.petIconBundleVersion, InitializeData.Instance.ItemLootName[lootCountToDisplay + i]);
					lootContainer[i].color = Color.white;
					lootContainerType[i].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, category);
					lootContainerType[i].color = Color.white;
					for (int j = 0; j < starCount; j++)
						starContainer[i].gameObject.transform.GetChild(j).gameObject.SetActive(true);
					break;
				
				// Types 4 to 6 set no stars and no level.
				case 4: //item items
					lootContainer[i].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle", GameInformation.itemItemBundleVersion, InitializeData.Instance.ItemLootName[lootCountToDisplay + i]);
					lootContainer[i].color = Color.white;
					lootContainerType[i].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, category);
					lootContainerType[i].color = Color.white;
					break;
				
				case 5: //material items
					lootContainer[i].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, InitializeData.Instance.ItemLootName[lootCountToDisplay + i]);
					lootContainer[i].color = Color.white;
					lootContainerType[i].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, category);
					lootContainerType[i].color = Color.white;
					break;
				
				case 6: //currency
					lootContainer[i].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/currencybundle", GameInformation.currencyBundleVersion, InitializeData.Instance.ItemLootName[lootCountToDisplay + i]);
					lootContainer[i].color = Color.white;
					lootContainerType[i].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, category);
					lootContainerType[i].color = Color.white;
					break;
			}

			// Shows the slot's parent frame and its grade background, whichever type case ran.
			lootContainer[i].transform.parent.gameObject.SetActive(true);
			lootContainerType[i].gameObject.SetActive(true);

			// Hides the right arrow once the last loot entry is on screen. For example, with 6
			// entries and offset 2, slot 3 shows entry 5, which is the last one.
			if (i + lootCountToDisplay == InitializeData.Instance.ItemLootName.Count - 1)
				rightArrow.gameObject.SetActive(false);
			// Hides the left arrow when slot 0 is showing the first entry, that is, when the
			// offset is 0.
			if (i + lootCountToDisplay == 0)
				leftArrow.gameObject.SetActive(false);
		}
    }

    /// <summary>
    /// Decides how the stage starts, based on the Photon connection and party membership, and party
    /// play also needs the companion-evolve tutorial finished. Connected party: name the room, then
    /// charge stamina. Disconnected party: store the room name and start connecting. Solo: drop any
    /// connection and charge stamina.
    /// </summary>
    private void CheckIfHasPartty()
    {
        if (PhotonNetwork.connected && GameInformation.partyMembersName.Count > 0 && GameInformation.isCompanionEvolveTutorialDone)
        {
            // The room name joins channel, party ID, the localized map name and the area-stage
            // label. For example, channel "3", party "P1", map "Forest" and stage 17 give
            // "PartyRoom:3P1-Forest (2 - 3)".
            GameInformation.currentRoom = "PartyRoom:" + GameInformation.currentChannel + GameInformation.PartyID + "-" + Localization.Localize(GameInformation.mapName) + " (" + ((GameInformation.StageAvailable / 15) + 1) + " - " + ((GameInformation.StageAvailable % 15) + 1) + ")";

            // Only the master client renames the current room; the other members just store the
            // name locally.
            if (PhotonNetwork.isMasterClient)
            {
                PhotonNetwork.room.Name = GameInformation.currentRoom;
            }

            // Pauses Photon's incoming message dispatch before the scene change. The "1" reply
            // branch of OLD_CheckStamina turns it back on.
            PhotonNetwork.isMessageQueueRunning = false;

            StartCoroutine(CheckStamina());
        }
        else if (!PhotonNetwork.connected && GameInformation.partyMembersName.Count > 0 && GameInformation.isCompanionEvolveTutorialDone)
        {
            string mRoomName = "PartyRoom:" + GameInformation.currentChannel + GameInformation.PartyID + "-" + Localization.Localize(GameInformation.mapName) + " (" + ((GameInformation.StageAvailable / 15) + 1) + " - " + ((GameInformation.StageAvailable % 15) + 1) + ")";
            GameInformation.currentRoom = mRoomName;
            UIScreenManager.Instance.Show("LoadingWindowPanel3");
            GameObject.Find("PhotonNetworkingManager").GetComponent<PhotonNetworkingManager>().Connect();
        }
        else
        {
            // A solo start leaves any open Photon session before the stamina request.
            if (PhotonNetwork.connected)
            {
                PhotonNetwork.Disconnect();
            }

            StartCoroutine(CheckStamina());
        }
    }

    /// <summary>
    /// The "Invite" slot only takes down the loading panel that OnSlotButtonClick showed.
    /// </summary>
    private void OnShowParty()
    {
        UIScreenManager.Instance.ForceHide("LoadingWindowPanel2");
    }


    /// <summary>
    /// Opens the world-map inventory in companion mode. It appends every filled pet slot's id,
    /// name, type and PVE-equipped flag to the panel's parallel lists, then loads the first page of
    /// ten.
    /// </summary>
    private void OnShowCompanion()
    {
        UIScreenManager.Instance.Show("WorldMapInventoryPanel");

        WorldMapInventoryScreen worldMapInventoryPanel = UIScreenManager.Instance.GetActiveScreen("WorldMapInventoryPanel") as WorldMapInventoryScreen;

        worldMapInventoryPanel.headerText.text = Localization.Localize("Allies");

        for (int iCnt = 0; iCnt < PetInventoryDataHandler.Instance.PetInventorySlotList.Count; iCnt++)
        {
            // Only FULL slots are listed, so the four companion lists grow together and stay
            // index-aligned.
            if (PetInventoryDataHandler.Instance.PetInventorySlotList[iCnt].PetSlotState == PetInventorySlot.SlotState.FULL)
            {
                worldMapInventoryPanel.companion_Id.Add(PetInventoryDataHandler.Instance.PetInventorySlotList[iCnt].PetItemData.itemID.ToString()); 
                worldMapInventoryPanel.companion_Name.Add(PetInventoryDataHandler.Instance.PetInventorySlotList[iCnt].PetItemData.petName);
                worldMapInventoryPanel.companion_Type.Add(PetInventoryDataHandler.Instance.PetInventorySlotList[iCnt].PetItemData.petType);
				if (PetInventoryDataHandler.Instance.PetInventorySlotList[iCnt].PetItemData.petEquipStatusPVE == PetItem.PetEquipStatusPVE.EQUIPPED)
				{
					worldMapInventoryPanel.companion_isSummon.Add(true);
				}
				else
				{
					worldMapInventoryPanel.companion_isSummon.Add(false);
				}
            }
        }

        worldMapInventoryPanel.WindowType = "Add";

        worldMapInventoryPanel.Position(false);
        // Integer division of the listed count by 10. For example, 25 companions give 2, and 20
        // give 2.
        worldMapInventoryPanel.maximumPageCount = worldMapInventoryPanel.companion_Id.Count / 10;

        // The first page covers indices 0 to 9.
        StartCoroutine(worldMapInventoryPanel.InitializeCompanion(0, 10));

        UIScreenManager.Instance.ForceHide("LoadingWindowPanel2");
    }

    /// <summary>
    /// Opens the same inventory panel in potion mode. It lists every FULL inventory slot except
    /// SPECIAL-effect items, with count and equipped flag, then loads the first page of ten.
    /// </summary>
    private void OnShowPotion()
    {
        UIScreenManager.Instance.Show("WorldMapInventoryPanel");

        WorldMapInventoryScreen worldMapInventoryPanel = UIScreenManager.Instance.GetActiveScreen("WorldMapInventoryPanel") as WorldMapInventoryScreen;

        worldMapInventoryPanel.headerText.text = Localization.Localize("Potions");

        for (int iCnt = 0; iCnt < InventoryDataHandler.Instance.ItemInventorySlot.Count; iCnt++)
        {
            InventorySlot mInvSlot = InventoryDataHandler.Instance.ItemInventorySlot[iCnt];

            // SPECIAL-effect items are skipped before the FULL check, so they never reach the
            // potion lists.
            if (mInvSlot.ItemData.effectType == Item.EffectType.SPECIAL) { continue; }

            if (mInvSlot.InventorySlotState == InventorySlot.SlotState.FULL)
            {
                worldMapInventoryPanel.potion_Id.Add(mInvSlot.ItemData.itemID.ToString());
                worldMapInventoryPanel.potion_Name.Add(mInvSlot.ItemData.itemName);
                worldMapInventoryPanel.potion_Count.Add(mInvSlot.ItemData.itemCount);
                if (mInvSlot.ItemData.itemStatus == Item.ItemStatus.EQUIPPED)
                {
                    worldMapInventoryPanel.potion_isEquip.Add(true);
                }
                else
                {
                    worldMapInventoryPanel.potion_isEquip.Add(false);
                }
            }
        }

        worldMapInventoryPanel.WindowType = "Equip";

        worldMapInventoryPanel.Position(false);
        // Uses (count - 1) / 10. For example, 20 potions give 1 and 21 give 2.
        worldMapInventoryPanel.maximumPageCount = (worldMapInventoryPanel.potion_Id.Count - 1) / 10;

        StartCoroutine(worldMapInventoryPanel.InitializePotion(0, 10));

        UIScreenManager.Instance.ForceHide("LoadingWindowPanel2");

        // During the upgrade-equipment tutorial, the hand panel is hidden and shown again so the
        // potion tutorial step starts on top of the inventory.
        if (!GameInformation.IsUpgradeEquipmentTutorialDone)
        {
            UIScreenManager.Instance.ForceHide("HandTutorialPanel");
            UIScreenManager.Instance.Show("HandTutorialPanel");

            HandTutorialScreen handTutorialScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
            handTutorialScreen.WorldMapPosionTutorial();
        }
    }

    /// <summary>
    /// Fills one party slot per name in partyMembersName. It reads partyMembersGender,
    /// partyMembersLevel and partyWorldMapMembersCurrentStage at the same index, so those lists
    /// must be at least as long, and partyContainer needs a child for each member.
    /// </summary>
    public void CheckForPartyMembers()
    {
        for (int iCnt = 0; iCnt < GameInformation.partyMembersName.Count; iCnt++)
        {
            partyContainer.transform.GetChild(iCnt).transform.GetChild(0).GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle",GameInformation.extrasBundleVersion,GameInformation.partyMembersGender[iCnt]);
            partyContainer.transform.GetChild(iCnt).transform.GetChild(0).GetComponent<Image>().color = Color.white;
            partyContainer.transform.GetChild(iCnt).transform.GetChild(1).GetComponent<Text>().text = GameInformation.partyMembersName[iCnt];
			partyContainer.transform.GetChild(iCnt).transform.GetChild(2).GetComponent<Text>().text = Localization.Localize("Lvl.") + " " + GameInformation.partyMembersLevel[iCnt];
            // The marker is hidden only for members whose stage matches this stage; -1 counts as
            // not on a stage. Any stage text that is not a number makes int.Parse throw.
            if (int.Parse(GameInformation.partyWorldMapMembersCurrentStage[iCnt]) != -1 && int.Parse(GameInformation.partyWorldMapMembersCurrentStage[iCnt]) == GameInformation.StageAvailable)
            {
                partyContainer.transform.GetChild(iCnt).transform.GetChild(3).gameObject.SetActive(false);
            }
            else
            {
                partyContainer.transform.GetChild(iCnt).transform.GetChild(3).gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Blanks all four member slots by clearing sprites, making images transparent, emptying texts
    /// and hiding the markers.
    /// </summary>
    public void CleanUpPartyMembersSlot()
    {
        for (int iCnt = 0; iCnt < 4; iCnt++)
        {
            partyContainer.transform.GetChild(iCnt).transform.GetChild(0).GetComponent<Image>().sprite = null;
            partyContainer.transform.GetChild(iCnt).transform.GetChild(0).GetComponent<Image>().color = Color.clear;
            partyContainer.transform.GetChild(iCnt).transform.GetChild(1).GetComponent<Text>().text = string.Empty;
            partyContainer.transform.GetChild(iCnt).transform.GetChild(2).GetComponent<Text>().text = string.Empty;
            partyContainer.transform.GetChild(iCnt).transform.GetChild(3).gameObject.SetActive(false);
        }
    }

	/// <summary>
	/// Draws the four equipped companions in companionContainer: grade background, icon, stars,
	/// strengthen label and a coloured position button. Slots that are not EQUIPPED are left
	/// untouched.
	/// </summary>
	public void CheckForCompanionSlot()
	{
		int starCount = 0;

		for (int iCnt = 0; iCnt < 4; iCnt++)
		{
			if (PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[iCnt].PetEquipmentSlotStatus == PetEquipmentSlot.SlotStatus.EQUIPPED)
			{
				companionContainer.transform.GetChild(iCnt).transform.GetChild(0).GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion , "NORMAL");
				companionContainer.transform.GetChild(iCnt).transform.GetChild(0).GetComponent<Image>().color = Color.white;
				companionContainer.transform.GetChild(iCnt).transform.GetChild(1).GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/peticonbundle",GameInformation.petIconBundleVersion ,PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[iCnt].PetItemData.petName);
				companionContainer.transform.GetChild(iCnt).transform.GetChild(1).GetComponent<Image>().color = Color.white;

				// Star count comes from GameFormulas.StarConversion of the pet's grade name. The
				// row is only turned on here, so CleanUpCompanionSlot must clear older stars.
				starCount = GameFormulas.Instance.StarConversion(PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[iCnt].PetItemData.petGrade.ToString());

				for (int iCntStarValue = 0; iCntStarValue < starCount; iCntStarValue++)
				{
					companionContainer.transform.GetChild(iCnt).transform.GetChild(2).transform.GetChild(iCntStarValue).gameObject.SetActive(true);
				}

				// A strengthen level between 1 and max - 1 shows "+n", and a level equal to max
				// shows the localized MAX in red. For example, level 3 of 10 shows "+3". Level 0
				// with a higher max leaves the label as it was.
				if (PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[iCnt].PetItemData.petStrengthenLevel > 0 && PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[iCnt].PetItemData.petStrengthenLevel < PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[iCnt].PetItemData.petMaxStrengthenLevel)
				{
					companionContainer.transform.GetChild(iCnt).transform.GetChild(3).GetComponent<Text>().text = "+" + PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[iCnt].PetItemData.petStrengthenLevel;
				}
				else if (PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[iCnt].PetItemData.petStrengthenLevel == PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[iCnt].PetItemData.petMaxStrengthenLevel)
				{
					companionContainer.transform.GetChild(iCnt).transform.GetChild(3).GetComponent<Text>().text = Localization.Localize("MAX");
					companionContainer.transform.GetChild(iCnt).transform.GetChild(3).GetComponent<Text>().color = Color.red;
				}

				// Positions 1 to 4 map to Front 1 red, Front 2 yellow, Back 1 green and Back 2
				// blue. Any other index keeps the previous sprite and label but still sets the
				// colour to white below.
				if (PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[iCnt].PetItemData.petPositionIndex == 1)
				{
					companionContainer.transform.GetChild(iCnt).transform.GetChild(4).GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/buttonbundle",GameInformation.buttonBundleVersion ,"button red 2");
					companionContainer.transform.GetChild(iCnt).transform.GetChild(4).transform.GetChild(0).GetComponent<Text>().text = Localization.Localize("Front 1");
				}

				else if (PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[iCnt].PetItemData.petPositionIndex == 2)
				{
					companionContainer.transform.GetChild(iCnt).transform.GetChild(4).GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/buttonbundle",GameInformation.buttonBundleVersion ,"button yellow 2");
					companionContainer.transform.GetChild(iCnt).transform.GetChild(4).transform.GetChild(0).GetComponent<Text>().text = Localization.Localize("Front 2");
				}

				else if (PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[iCnt].PetItemData.petPositionIndex == 3)
				{
					companionContainer.transform.GetChild(iCnt).transform.GetChild(4).GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/buttonbundle",GameInformation.buttonBundleVersion ,"button green 2");
					companionContainer.transform.GetChild(iCnt).transform.GetChild(4).transform.GetChild(0).GetComponent<Text>().text = Localization.Localize("Back 1");
				}

				else if (PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[iCnt].PetItemData.petPositionIndex == 4)
				{
					companionContainer.transform.GetChild(iCnt).transform.GetChild(4).GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/buttonbundle", GameInformation.buttonBundleVersion, "button blue 2");
					companionContainer.transform.GetChild(iCnt).transform.GetChild(4).transform.GetChild(0).GetComponent<Text>().text = Localization.Localize("Back 2");
				}

				companionContainer.transform.GetChild(iCnt).transform.GetChild(4).GetComponent<Image>().color = Color.white;
			}
		}
	}

	/// <summary>
	/// Resets all four companion slots, including six stars per row, so CheckForCompanionSlot can
	/// redraw from a blank state.
	/// </summary>
	public void CleanUpCompanionSlot()
	{
		for (int iCnt = 0; iCnt < 4; iCnt++)
		{
			companionContainer.transform.GetChild(iCnt).transform.GetChild(0).GetComponent<Image>().sprite = null;
			companionContainer.transform.GetChild(iCnt).transform.GetChild(0).GetComponent<Image>().color = Color.clear;
			companionContainer.transform.GetChild(iCnt).transform.GetChild(1).GetComponent<Image>().sprite = null;
			companionContainer.transform.GetChild(iCnt).transform.GetChild(1).GetComponent<Image>().color = Color.clear;
			for (int iCntStarValue = 0; iCntStarValue < 6; iCntStarValue++)
				companionContainer.transform.GetChild(iCnt).transform.GetChild(2).transform.GetChild(iCntStarValue).gameObject.SetActive(false);

			companionContainer.transform.GetChild(iCnt).transform.GetChild(3).GetComponent<Text>().text = string.Empty;			
			companionContainer.transform.GetChild(iCnt).transform.GetChild(4).GetComponent<Image>().sprite = null;
			companionContainer.transform.GetChild(iCnt).transform.GetChild(4).transform.GetChild(0).GetComponent<Text>().text = string.Empty;
			companionContainer.transform.GetChild(iCnt).transform.GetChild(4).GetComponent<Image>().color = Color.clear;
		}
	}

    /// <summary>
    /// Each potion slot is drawn only when EQUIPPED, with a NORMAL background, the item icon by
    /// name and an "x" count. For example, 5 potions show "x5".
    /// </summary>
    public void CheckForPotionSlot()
    {
		if (EquipmentDataHandlerVer2.Instance.PotionSlotOne.PotionSlotStatus == PotionSlot.SlotStatus.EQUIPPED)
		{
			potionContainer.transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle",GameInformation.innerBackgroundBundleVersion ,"NORMAL");
			potionContainer.transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().color = Color.white;
			potionContainer.transform.GetChild(0).transform.GetChild(1).GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle",GameInformation.itemItemBundleVersion ,EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemName);
			potionContainer.transform.GetChild(0).transform.GetChild(1).GetComponent<Image>().color = Color.white;
			potionContainer.transform.GetChild(0).transform.GetChild(2).GetComponent<Text>().text = "x" + EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemCount;

		}

		if (EquipmentDataHandlerVer2.Instance.PotionSlotTwo.PotionSlotStatus == PotionSlot.SlotStatus.EQUIPPED)
		{
			potionContainer.transform.GetChild(1).transform.GetChild(0).GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle",GameInformation.innerBackgroundBundleVersion ,"NORMAL");
			potionContainer.transform.GetChild(1).transform.GetChild(0).GetComponent<Image>().color = Color.white;
			potionContainer.transform.GetChild(1).transform.GetChild(1).GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle",GameInformation.itemItemBundleVersion ,EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemName);
			potionContainer.transform.GetChild(1).transform.GetChild(1).GetComponent<Image>().color = Color.white;
			potionContainer.transform.GetChild(1).transform.GetChild(2).GetComponent<Text>().text = "x" + EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemCount;
		}
	}

    /// <summary>
    /// Blanks both potion slots in the same child layout that CheckForPotionSlot fills.
    /// </summary>
    public void CleanUpPotionSlot()
    {
        for (int iCnt = 0; iCnt < 2; iCnt++)
        {
            potionContainer.transform.GetChild(iCnt).transform.GetChild(0).GetComponent<Image>().sprite = null;
            potionContainer.transform.GetChild(iCnt).transform.GetChild(0).GetComponent<Image>().color = Color.clear;
            potionContainer.transform.GetChild(iCnt).transform.GetChild(1).GetComponent<Image>().sprite = null;
            potionContainer.transform.GetChild(iCnt).transform.GetChild(1).GetComponent<Image>().color = Color.clear;
            potionContainer.transform.GetChild(iCnt).transform.GetChild(2).GetComponent<Text>().text = string.Empty;
        }
    }

    /// <summary>
    /// Maps star words ("ONESTAR" to "SIXSTAR") to 1 to 6. Any other string gives 0.
    /// </summary>
    public int ConvertStarValueToInt(string starvalue)
    {
        if (starvalue == "ONESTAR") { return 1; }
        else if (starvalue == "TWOSTAR") { return 2; }
        else if (starvalue == "THREESTAR") { return 3; }
        else if (starvalue == "FOURSTAR") { return 4; }
        else if (starvalue == "FIVESTAR") { return 5; }
        else if (starvalue == "SIXSTAR") { return 6; }
        else { return 0; }
    }

    /// <summary>
    /// Maps the digits "1" to "6" to grade background names. Anything else gives null, which then
    /// reaches the sprite lookup in InitializePossibleLootDatav2 as the sprite name.
    /// </summary>
    public string GetCategory(string starvalue)
    {
        if (starvalue == "1") { return "NORMAL"; }
        else if (starvalue == "2") { return "ENHANCED"; }
        else if (starvalue == "3") { return "MAGICAL"; }
        else if (starvalue == "4") { return "RARE"; }
        else if (starvalue == "5") { return "EPIC"; }
        else if (starvalue == "6") { return "LEGENDARY"; }
        else { return null; }
    }
    #endregion

    #region OnButtonClickEvents
    /// <summary>
    /// Back only works once the forest tutorial is done. A party master sends the return to
    /// everyone, a plain member is ignored, and only a player outside those two roles saves the
    /// companion layout and leaves.
    /// </summary>
    public void OnBackButtonClick()
    {
        if (GameInformation.IsForestTutorialDones)
        {
            // Blocks back while a tutorial chain is half done, meaning one step is finished and
            // the next is not. For example, with upgrade done but inventory not done, the click
            // does nothing.
            if ((GameInformation.IsUpgradeEquipmentTutorialDone && !GameInformation.IsInventoryTutorialDone) || (GameInformation.IsInventoryTutorialDone && !GameInformation.IsCompanionEquipTutorialDone) || (GameInformation.IsCompanionEquipTutorialDone && !GameInformation.IsCompanionStrengthenTutorialDone))
                return;

            SoundManager.Instance.PlaySFX("ButtonTap");

            // Sent AllBuffered, so members who join later also receive the return; the master does
            // not run OnBack here.
            if (GameInformation.ePartyMaster == GameInformation.E_PARTYMASTER.E_MASTER)
            {
                GameInformation.MyPhotonView.RPC("PartyReturnToWorldMapRPC", PhotonTargets.AllBuffered);
                return;
            }
            else if (GameInformation.ePartyMaster == GameInformation.E_PARTYMASTER.E_NORMAL)
            {
                return;
            }

            // Saves the current companion layout with isStart false before the screen closes.
            UpdateCompanionStatus();
            OnBack();
        }
    }

    /// <summary>
    /// Moves one entry back and clamps at 0, then clears the stars and labels before redrawing.
    /// </summary>
    public void OnLeftArrowButtonClick()
    {
        lootCountToDisplay -= 1;
        if (lootCountToDisplay <= 0)
        {
            lootCountToDisplay = 0;
        }
        ResetLootContainer();
        InitializePossibleLootDatav2();
    }

    /// <summary>
    /// Moves one entry forward, and undoes the step only when the offset would go past the loot
    /// count.
    /// </summary>
    public void OnRightArrowButtonClick()
    {
        lootCountToDisplay += 1;
        if (lootCountToDisplay > InitializeData.Instance.ItemLootName.Count)
        {
            lootCountToDisplay -= 1;
        }
        ResetLootContainer();
        InitializePossibleLootDatav2();
    }

    public void OnEasyButtonClick() { }

    public void OnNormalButtonClick() { }

    public void OnHardButtonClick() { }

    /// <summary>
    /// Toggles auto-repeat. The glow object's active state is the stored on/off value, and the
    /// auto-repeat and auto-play flags are always set together from it.
    /// </summary>
    public void OnAutoRepeatButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");

        // The tap sound plays before these checks, so blocked clicks still make a sound.
        if (!GameInformation.IsForestTutorialDones)
        {
            return;
        }
        if ((GameInformation.IsUpgradeEquipmentTutorialDone && !GameInformation.IsInventoryTutorialDone) || (GameInformation.IsInventoryTutorialDone && !GameInformation.IsCompanionEquipTutorialDone) || (GameInformation.IsCompanionEquipTutorialDone && !GameInformation.IsCompanionStrengthenTutorialDone))
        {
            return;
        }

        // activeInHierarchy also turns false when a parent is hidden, so a hidden panel reads as
        // off here.
        if (repeatGlow.activeInHierarchy)
        {
            repeatGlow.SetActive(false);
            GameInformation.isAutoRepeat = false;
            GameInformation.isAutoPlay = false;
        }
        else
        {
            repeatGlow.SetActive(true);
            GameInformation.isAutoRepeat = true;
            GameInformation.isAutoPlay = true;
        }
    }

    public void OnSkipPlayButtonClick() { }

    public void OnReadyButtonClick() { startPanel.gameObject.SetActive(true); }

    /// <summary>
    /// Solo start only. In a party this returns at once, and the start comes from PartyGameStart
    /// calling WorldMapStartFunction directly.
    /// </summary>
    public void OnStartButtonClick()
    {
        if (GameInformation.partyMembersName.Count > 0)
        {
            return;
        }

        SoundManager.Instance.PlaySFXDontDestroy("ButtonTap");

        WorldMapStartFunction();
    }

    /// <summary>
    /// Checks stamina before starting. With too little stamina, a confirmation offers stardust or a
    /// purchase; otherwise stamina is set to 0, meaning full stamina payment, and StartChecking
    /// runs.
    /// </summary>
    public void WorldMapStartFunction()
    {
        // Does nothing while DatabaseChecker reports that internet or server access is stopped.
        if (DatabaseChecker.Instance.IsStopConnectingToInternet || DatabaseChecker.Instance.IsStopConnectingToServer) return;

        // The shortfall prompts only run once the upgrade-equipment tutorial is done. Before that,
        // the start always goes through with stamina 0.
        if (GameInformation.IsUpgradeEquipmentTutorialDone && GameInformation.PlayerRequiredStamina > GameInformation.PlayerStamina)
        {
            // If stamina plus stardust covers the cost, the message offers all current stamina
            // plus the rest in stardust. For example, stamina 4, cost 10 and stardust 8 give 12 >=
            // 10, so the message offers 4 stamina + 6 stardust.
            if (GameInformation.PlayerStardust + GameInformation.PlayerStamina >= GameInformation.PlayerRequiredStamina)
            {
                UIScreenManager.Instance.Show("DynamicYesNoConfirmationPanel");
                DynamicYesNoConfirmationScreen script = UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen;
                script.IsUseStardustWorldMapStart = true;
                script.InitializeMessage(string.Format(Localization.Localize("You do not have enough stamina. Do you wish to use {0} Stamina + {1} Stardust"
                    + "to continue?"), GameInformation.PlayerStamina, GameInformation.PlayerRequiredStamina - GameInformation.PlayerStamina), string.Empty);
            }
            else
            {
                // When even stardust cannot cover the cost, the panel opens in purchase mode with
                // the IsOpenStamina flag.
                UIScreenManager.Instance.Show("DynamicYesNoConfirmationPanel");
                DynamicYesNoConfirmationScreen script = UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen;
                script.IsOpenStamina = true;
                script.InitializeMessage("Insufficient Stamina.", "Do you wish to purchase more?");
            }
        }
        else
        {
            // Marks this start as paid entirely from stamina for the server request and the local
            // deduction in the stamina check.
            stamina = 0;

            StartChecking();
        }
    }

    /// <summary>
    /// Saves the companion layout with isStart true, turns on the chat raycaster that OnBack turns
    /// off, marks the trip to the forest, then goes through the party and connection check that
    /// leads to CheckStamina.
    /// </summary>
    public void StartChecking()
    {
		UpdateCompanionStatus(true);
		ChattingManager.Get.ViewRaycasterActive(true);

        GameInformation.ToForest = true;

        CheckIfHasPartty();
    }

    public void OnStartCloseButtonClick()
    {
        startPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides every loot slot's frame, background and level label, and turns off six stars per row.
    /// It loops over lootContainer.Count, so the other loot lists need at least that many entries.
    /// </summary>
    public void ResetLootContainer()
    {
        for (int i = 0; i < lootContainer.Count; i++)
        {
            lootContainer[i].transform.parent.gameObject.SetActive(false);
            lootContainerType[i].gameObject.SetActive(false);
            reqLevelContainer[i].gameObject.SetActive(false);
            for (int j = 0; j < 6; j++)
            {
                starContainer[i].gameObject.transform.GetChild(j).gameObject.SetActive(false);
            }
        }
    }

    public void OnCompanionClick()
    {
    }

    public void OnPotionClick()
    {
    }

    /// <summary>
    /// Integer form of the grade lookup. Unlike the string form, any value outside 1 to 6 gives
    /// "NORMAL" instead of null.
    /// </summary>
    public string GetCategory(int starvalue)
    {
        if (starvalue == 1) { return "NORMAL"; }
        else if (starvalue == 2) { return "ENHANCED"; }
        else if (starvalue == 3) { return "MAGICAL"; }
        else if (starvalue == 4) { return "RARE"; }
        else if (starvalue == 5) { return "EPIC"; }
        else if (starvalue == 6) { return "LEGENDARY"; }
        else { return "NORMAL"; }
    }

    #endregion

    #region Party / Potion / Companion Sector
    /// <summary>
    /// Shows the second loading panel first, because each handler below hides it again when done. A
    /// type other than Invite, Add or Equip leaves that panel showing.
    /// </summary>
    public void OnSlotButtonClick(string type)
    {
        UIScreenManager.Instance.Show("LoadingWindowPanel2");

        SoundManager.Instance.PlaySFX("ButtonTap");
        if (type.Equals("Invite"))
        {
            OnShowParty();
        }
        else if (type.Equals("Add"))
        {
            OnShowCompanion();
        }
        else if (type.Equals("Equip"))
        {
            OnShowPotion();
        }
    }

	/// <summary>
	/// Sends the PVE-equipped pets to the server as three comma lists joined by '+': item IDs, slot
	/// indices and position indices. The three strings always gain an entry together, so they share
	/// a trailing comma that is trimmed once.
	/// </summary>
	public void UpdateCompanionStatus(bool isStart = false)
	{
		string mCompanion = string.Empty;
		string ePetPVEEquipment_id = string.Empty;
		string ePetPVEEquipment_index = string.Empty;
		string ePetPosition_index = string.Empty;
		int iCnt = 0;

		for (int i = 0; i < PetPVEEquipmentDataHandler.Instance.PetEquipSlotList.Count; i++)
		{
			// Selection goes by the pet's petEquipStatusPVE flag, not by the slot status that
			// CheckForCompanionSlot uses.
			if (PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[i].PetItemData.petEquipStatusPVE == PetItem.PetEquipStatusPVE.EQUIPPED)
			{
				ePetPVEEquipment_id = ePetPVEEquipment_id + PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[i].PetItemData.itemID.ToString() + ',';
				ePetPVEEquipment_index = ePetPVEEquipment_index + i.ToString() + ',';
				ePetPosition_index = ePetPosition_index + PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[i].PetItemData.petPositionIndex.ToString() + ',';
			}
		}

		// All three strings are empty or all are filled, so checking the ID string is enough
		// before trimming each one's last comma.
		if (!string.IsNullOrEmpty(ePetPVEEquipment_id))
		{
			ePetPVEEquipment_id = ePetPVEEquipment_id.Remove(ePetPVEEquipment_id.Length - 1);
			ePetPVEEquipment_index = ePetPVEEquipment_index.Remove(ePetPVEEquipment_index.Length - 1);
			ePetPosition_index = ePetPosition_index.Remove(ePetPosition_index.Length - 1);
		}

		// For example, pets 101 and 205 in slots 0 and 2 at positions 1 and 3 give
		// "101,205+0,2+1,3". With no equipped pet, the result is "++".
		mCompanion = ePetPVEEquipment_id + '+' + ePetPVEEquipment_index + '+' + ePetPosition_index;

		StartCoroutine(SavingCompanionStatus(mCompanion, isStart));
	}

	/// <summary>
	/// Moves the pet in slot index to the next position that holds fewer than two pets. The count
	/// includes the pet itself. The search goes forward from its current position up to the slot
	/// count, then wraps from 1. The chosen position also sets the pet's distance and movement
	/// values from GameInformation index position - 1.
	/// </summary>
	public void OnPositionButtonClick(int index)
	{
		counter = PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[index].PetItemData.petPositionIndex;
		bool isCalled = true;

		// For example, positions [1, 1, 2, -1] and a click on slot 0 check position 2, which holds
		// one pet, so counter becomes 2.
		for (int iCnt = counter + 1; iCnt < PetPVEEquipmentDataHandler.Instance.PetEquipSlotList.Count + 1; iCnt++)
		{
			if (PetPVEEquipmentDataHandler.Instance.PetEquipSlotList.FindAll(x => x.PetItemData.petPositionIndex == iCnt).Count < 2)
			{
				counter = iCnt;
				isCalled = false;
				break;
			}
		}

		// Reached when no later position had room. For example, a pet at 4 with four slots skips
		// the first loop, then takes the first of positions 1 to 3 with fewer than two pets. If
		// none has room, counter keeps the current position.
		if (isCalled)
		{
			for (int iCnt = 1; iCnt < counter; iCnt++)
			{
				if (PetPVEEquipmentDataHandler.Instance.PetEquipSlotList.FindAll(x => x.PetItemData.petPositionIndex == iCnt).Count < 2)
				{
					counter = iCnt;
					break;
				}
			}
		}

		// Only positions 1 to 4 write new values. Any other counter, such as -1 from an empty
		// slot, leaves the pet unchanged.
		if (counter == 1)
		{
			PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[index].PetItemData.petPositionIndex = 1;
			PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[index].PetItemData.petDistanceToPlayer = GameInformation.PetDistanceToPlayer[0];
			PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[index].PetItemData.petMovementDistance = GameInformation.PetMovementDistance[0];
			PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[index].PetItemData.petMinusMovementDistance = GameInformation.PetMinusMovementDistance[0];
		}

		else if (counter == 2)
		{
			PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[index].PetItemData.petPositionIndex = 2;
			PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[index].PetItemData.petDistanceToPlayer = GameInformation.PetDistanceToPlayer[1];
			PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[index].PetItemData.petMovementDistance = GameInformation.PetMovementDistance[1];
			PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[index].PetItemData.petMinusMovementDistance = GameInformation.PetMinusMovementDistance[1];
		}

		else if (counter == 3)
		{
			PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[index].PetItemData.petPositionIndex = 3;
			PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[index].PetItemData.petDistanceToPlayer = GameInformation.PetDistanceToPlayer[2];
			PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[index].PetItemData.petMovementDistance = GameInformation.PetMovementDistance[2];
			PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[index].PetItemData.petMinusMovementDistance = GameInformation.PetMinusMovementDistance[2];
		}

		else if (counter == 4)
		{
			PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[index].PetItemData.petPositionIndex = 4;
			PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[index].PetItemData.petDistanceToPlayer = GameInformation.PetDistanceToPlayer[3];
			PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[index].PetItemData.petMovementDistance = GameInformation.PetMovementDistance[3];
			PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[index].PetItemData.petMinusMovementDistance = GameInformation.PetMinusMovementDistance[3];
		}
	}

	/// <summary>
	/// Relabels the clicked position button for the position stored in counter, using the same
	/// colour mapping as CheckForCompanionSlot. It must run after OnPositionButtonClick.
	/// </summary>
	public void OnChangePositionTextButtonClick(GameObject obj)
	{
		if (counter == 1)
		{
			obj.GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/buttonbundle",GameInformation.buttonBundleVersion ,"button red 2");
			obj.transform.GetChild(0).GetComponent<Text>().text = Localization.Localize("Front") + " 1";
		}

		else if (counter == 2)
		{
			obj.GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/buttonbundle",GameInformation.buttonBundleVersion ,"button yellow 2");
			obj.transform.GetChild(0).GetComponent<Text>().text = Localization.Localize("Front") + " 2";
		}

		else if (counter == 3)
		{
			obj.GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/buttonbundle",GameInformation.buttonBundleVersion ,"button green 2");
			obj.transform.GetChild(0).GetComponent<Text>().text = Localization.Localize("Back") + " 1";
		}

		else if (counter == 4)
		{
			obj.GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/buttonbundle", GameInformation.buttonBundleVersion, "button blue 2");
			obj.transform.GetChild(0).GetComponent<Text>().text = Localization.Localize("Back") + " 2";
		}
	}
    #endregion

    #region Monster Information Sector
    /// <summary>
    /// Writes the countdown number into PartyText with a fixed suffix. The parameter shadows the
    /// nCount field.
    /// </summary>
    public void CountDownText(int nCount)
    {
        PartyText.text = nCount.ToString() + " 초후 게임이 시작됩니다";
    }

    /// <summary>
    /// Reads the "StageMonster" JSON asset and returns the distinct monster values of one stage as
    /// a comma-separated string. Stages in the asset are 1-based, so the match uses stageNumber +
    /// 1. For example, rows A, B, A for that stage give "A,B".
    /// </summary>
    public string MonsterDataLoad(int stageNumber)
    {
        JSONNode json = AssetBundleLoader.Instance.GetAssetBundleSimpleJsonAsset("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/jsonbundle" ,GameInformation.bundleVersion.Jsonassetbundle ,"StageMonster");

        string mStage = string.Empty;
        for (int iCnt = 0; iCnt < json.Count; iCnt++)
        {
            if (json[iCnt]["stage"].AsInt.Equals(stageNumber + 1))
            {
                // The first match starts the list. Later matches are added only if splitting the
                // list on commas does not already contain them, so the first order of appearance
                // is kept.
                if (string.IsNullOrEmpty(mStage))
                {
                    mStage = string.Format("{0}", json[iCnt]["monster"].ToString());
                }
                else if (Array.IndexOf(mStage.Split(','), json[iCnt]["monster"].ToString()) < 0)
                {
                    mStage += string.Format(",{0}", json[iCnt]["monster"].ToString());
                }
            }
        }
        return mStage;
    }

    /// <summary>
    /// Hides every monster entry, opens the panel, then fills one entry per name from
    /// MonsterDataLoad with its icon and localized name. MonsterinfoData needs at least as many
    /// entries as the stage has monsters.
    /// </summary>
    public void OnMonsterInfo()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");
        Array.ForEach(MonsterinfoData, x => {
            x.gameObject.SetActive(false);
        });
        MonsterInfoPanel.gameObject.SetActive(true);

        string mMonstring = MonsterDataLoad(GameInformation.StageAvailable);
        // The split string is rebuilt on every pass and index, and entry iCount matches name
        // iCount.
        for (int iCount = 0; iCount < mMonstring.Split(',').Length; iCount++)
        {
            MonsterinfoData[iCount].gameObject.SetActive(true);
            MonsterinfoData[iCount].transform.GetChild(0).GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/peticonbundle" ,GameInformation.petIconBundleVersion ,mMonstring.Split(',')[iCount]);
            MonsterinfoData[iCount].transform.GetChild(1).GetComponent<Text>().text = Localization.Localize(mMonstring.Split(',')[iCount]);

        }
    }
    #endregion

    #region Reference/Check Functions
    /// <summary>
    /// Party master countdown: it sends 10 down to 1 to all clients one second apart, tells the
    /// other clients with a buffered RPC that the stage starts, waits 1.5 seconds, then starts
    /// itself through WorldMapStartFunction. The whole run takes about 11.5 seconds.
    /// </summary>
    IEnumerator PartyGameStart()
    {
        for (int i = 10; i > 0; i--)
        {
            GameInformation.MyPhotonView.RPC("PartyStartCountDownRPC", PhotonTargets.All, i);
            yield return new WaitForSeconds(1.0f);
        }

        // OthersBuffered skips the master, which starts through the call below instead of this
        // RPC.
        GameInformation.MyPhotonView.RPC("PartyStageStartRPC", PhotonTargets.OthersBuffered);
        yield return new WaitForSeconds(1.5f);
        // The screen is fetched again from UIScreenManager instead of using this. If the panel is
        // no longer the active screen by then, the call has no target.
        WorldMapStartScreen worldMapStartScreen = UIScreenManager.Instance.GetActiveScreen("WorldMapStartPanel") as WorldMapStartScreen;
        worldMapStartScreen.WorldMapStartFunction();
        yield break;
    }

	/// <summary>
	/// Waits until ServerFunction.Save.SavingCompanionStatus has finished sending the '+'-joined
	/// layout string. isStart is not forwarded.
	/// </summary>
	public IEnumerator SavingCompanionStatus(string CompanionData, bool isStart = false)
	{
        yield return StartCoroutine(ServerFunction.Save.SavingCompanionStatus(null, CompanionData)); 
	}

    /// <summary>
    /// ReadOnlyValue.LocalServer selects the request: false uses the older form-with-digest
    /// request, and true uses the uuid-based one.
    /// </summary>
    public IEnumerator CheckStamina()
    {
        if (ReadOnlyValue.LocalServer == false) 
            yield return StartCoroutine(OLD_CheckStamina());
        else
            yield return StartCoroutine(renew_CheckStamina());
    }

    /// <summary>
    /// Posts the stage and payment mode to the server. The callback turns the reply into an error
    /// string or an exception, and without an error string it goes on to the story or forest scene
    /// and deducts the cost locally.
    /// </summary>
    public IEnumerator renew_CheckStamina()
    {
        GameInformation.OnReplayButtonClick = false;

        string url = "https://www.gameserver.example/DatabasePhp/UpdatePlayerData_SP/Player_Stamina/renew_Character_UseStamina.php";

        WWWForm form = new WWWForm();
        form.AddField("uuid", GameInformation.UserUniqueID);
        form.AddField("stage", GameInformation.StageAvailable);
        // Sends the stamina property, so 0 asks for a stamina-only charge and any other value asks
        // for a stardust top-up.
        form.AddField("use", stamina);

        string errorString = string.Empty;

        WWWUtility wwwHelper = new WWWUtility();

        // The callback returns null on success, returns an exception for retCode values below 1
        // and for parse failures, and only stores an error string for -45 and -46.
        yield return StartCoroutine(wwwHelper.CreateWWW(url, form, (string receivedData) =>
        {
            try
            {
                var dic = JSON.Parse(receivedData);
                var dataCount = dic["CharacterUseStamina"]["retCode"].AsInt;
                // -45 and -46 are not treated as exceptions; the error text is kept and shown
                // after the request, and the scene does not change.
                if (dataCount == -45 || dataCount == -46)
                    errorString = wwwHelper.ErrorString(dataCount);
                else if (dataCount < 1)
                    return new Exception(wwwHelper.ErrorString(dataCount));

                return null;
            }
            catch (Exception e)
            {
                return e;
            }
        }, false, true));

        //에러 발생 시
        if (!string.IsNullOrEmpty(errorString))
        {
            if (UIScreenManager.Instance != null)
            {
                UIScreenManager.Instance.Show("DynamicErrorPanel");

                DynamicErrorScreen script = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                script.InitializeMessage(errorString);
            }
        }
        else //start forest
        {
            SoundManager.Instance.PlaySFX("StartButton");

            // Reached when the callback did not set errorString.
            GameInformation.ToForest = true;

            bool story = false;

            LoadingWindowScreen loadingWindindowScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
            // A story scene plays only when a story is registered for this area, number, timing
            // and character, and its played state in the save data does not match yet.
            if (StoryUtility.StoryData.Contains(StoryUtility.StoryGenerator.Area, StoryUtility.StoryGenerator.Number, StoryUtility.StoryGenerator.Timing, GameInformation.CharacterPlayer) && //There is Registered Story Or NOt
                !StoryUtility.StoryData.Contains(StoryUtility.StoryGenerator.Area, StoryUtility.StoryGenerator.Number, StoryUtility.StoryGenerator.Timing, GameInformation.CharacterPlayer, PlayerSaveData.playerSaveData.isStoryPlaying)) //Not Played PreviouslY occuring in First days Play
            {
                yield return StartCoroutine(StoryUtility.StoryGenerator.StoryStart());
                story = true;
            }

            // IsStory must also still be set after StoryStart finishes; otherwise the forest
            // loading screen is used.
            if (StoryUtility.StoryGenerator.IsStory && story != false)
            {
                UnityEngine.SceneManagement.SceneManager.LoadScene("Story");
            }
            else
            {
                timerLoadingScreen_Tutorial.SetTutorialValue(timerLoadingScreen_Tutorial.EToScene.FOREST);

                Application.LoadLevel("LoadingScreen");
            }

            // Unity loads a scene at the end of the current frame, so these deductions still run
            // after the LoadScene calls above. Stamina 0 subtracts the cost, for example 25 - 10 =
            // 15. Otherwise stardust pays the shortfall and stamina drops to 0, for example
            // stamina 4, cost 10 and stardust 8 give stardust 2.
            if (stamina == 0)
                GameInformation.PlayerStamina -= GameInformation.PlayerRequiredStamina;
            else
            {
                GameInformation.PlayerStardust -= GameInformation.PlayerRequiredStamina - GameInformation.PlayerStamina;
                GameInformation.PlayerStamina = 0;
                InventoryDataHandler.Instance.FirstLoadMaterial = false;
            }
        }
    }

    /// <summary>
    /// Older stamina request. It shows the loading panel, posts player id, character, stage,
    /// payment mode and a digest, and on a transport error starts over through CheckStamina until a
    /// request goes through. The plain-text reply then selects the action: "0" starts the stage,
    /// "1" resumes Photon messages and disconnects, and "2", "3" or any other text does nothing
    /// further.
    /// </summary>
    public IEnumerator OLD_CheckStamina()
    {
        UIScreenManager.Instance.Show("LoadingWindowPanel2");

        GameInformation.OnReplayButtonClick = false;

        string passcode = timerLoadingScreen.key_val;
        // The codec field is GameInformation.Md5Sum over the player id, the character value and
        // timerLoadingScreen.key_val, concatenated in that order.
        string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
        string VerifySta_Url = "https://www.gameserver.example/DatabasePhp/UpdatePlayerData_SP/Player_Stamina/Character_UseStamina.php";
        WWWForm VerifySta_Form = new WWWForm();
        VerifySta_Form.AddField("idnum", GameInformation.UserIDRandNumber);
        VerifySta_Form.AddField("chargen", GameInformation.CharacterPlayer);
        VerifySta_Form.AddField("stage", GameInformation.StageAvailable);
        VerifySta_Form.AddField("use", stamina);
        VerifySta_Form.AddField("codec", code);
        WWW VerifySta_post = new WWW(VerifySta_Url, VerifySta_Form);
        yield return VerifySta_post.Get;
        if (VerifySta_post.error != null)
        {
            yield return StartCoroutine(CheckStamina());
            yield break;
        }
        LoadingWindowScreen loadingWindindowScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
        // The loading panel is closed whatever the reply text is, before any branch runs.
        if (loadingWindindowScreen != null) { loadingWindindowScreen.OnBack(); }
        // Same start path as renew_CheckStamina: optional story, then the loading screen, then
        // local stamina or stardust deduction.
        if (VerifySta_post.text == "0")
        {
            SoundManager.Instance.PlaySFX("StartButton");
            GameInformation.ToForest = true;
            bool story = false;
            if (StoryUtility.StoryData.Contains(StoryUtility.StoryGenerator.Area, StoryUtility.StoryGenerator.Number, StoryUtility.StoryGenerator.Timing, GameInformation.CharacterPlayer) && //There is Registered Story Or NOt
                !StoryUtility.StoryData.Contains(StoryUtility.StoryGenerator.Area, StoryUtility.StoryGenerator.Number, StoryUtility.StoryGenerator.Timing, GameInformation.CharacterPlayer, PlayerSaveData.playerSaveData.isStoryPlaying)) //Not Played PreviouslY occuring in First days Play
            {
                yield return StartCoroutine(StoryUtility.StoryGenerator.StoryStart());
                story = true;
            }
            if (StoryUtility.StoryGenerator.IsStory && story != false)
            {
                UnityEngine.SceneManagement.SceneManager.LoadScene("Story");
            }
            else
            {
                timerLoadingScreen_Tutorial.SetTutorialValue(timerLoadingScreen_Tutorial.EToScene.FOREST);
                Application.LoadLevel("LoadingScreen");
            }
            if (stamina == 0) GameInformation.PlayerStamina -= GameInformation.PlayerRequiredStamina;
            else
            {
                GameInformation.PlayerStardust -= GameInformation.PlayerRequiredStamina - GameInformation.PlayerStamina;
                GameInformation.PlayerStamina = 0;
                InventoryDataHandler.Instance.FirstLoadMaterial = false;
            }
        }
        else if (VerifySta_post.text == "1")
        {
            // Turns message dispatch back on after CheckIfHasPartty paused it, then leaves any
            // Photon session.
            PhotonNetwork.isMessageQueueRunning = true;

            if (PhotonNetwork.connected)
            {
                PhotonNetwork.Disconnect();
            }
        }
        else if (VerifySta_post.text == "2") { yield break; }
        else if (VerifySta_post.text == "3") { yield break; }
    }

    /// <summary>
    /// Opens the three panels that CloseRun hides again when InventorySystemPanel is active.
    /// </summary>
    public IEnumerator ShowInventory()
    {
        UIScreenManager.Instance.Show("InventorySystemPanel");
        UIScreenManager.Instance.Show("EquipmentPanel");
        UIScreenManager.Instance.Show("BackPanel");

        yield return null;
    }

    /// <summary>
    /// Opens the three panels that CloseRun hides when CompanionPVEEquipPanel is active, plus the
    /// second loading panel.
    /// </summary>
    public IEnumerator ShowCompanion()
    {
        UIScreenManager.Instance.Show("CompanionPVEEquipPanel");
        UIScreenManager.Instance.Show("CompanionInventoryPanel");
        UIScreenManager.Instance.Show("BackPanel");
        UIScreenManager.Instance.Show("LoadingWindowPanel2");

        yield return null;
    }
    #endregion
}
