/*
 * Runs the last stage of a trade between two players in a networked lobby. Update polls two pairs
 * of flags that other components raise through the public properties. When both players are ready
 * it shows a confirmation panel with a countdown. When both have confirmed it starts
 * FinalizeTradeLobby, which chains TradeCheck, the accept step and then the process step. The
 * accept and process steps each pick a renew_ or OLD_ variant from ReadOnlyValue.LocalServer, post
 * a form to the game server and report the outcome to the partner through Photon RPCs. Trade state
 * lives in static GameInformation fields: the trade id, the partner's id, gender, view id and
 * name. A separate pair of coroutines shows and fades an incoming trade-invite popup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

/// <summary>
/// Lobby component, reached through the static Get accessor, that drives the two-player trade
/// handshake and the server calls that settle the trade.
/// </summary>
public class TradeListener : MonoBehaviour
{
    /// <summary>
    /// Role of the local player in the trade; the process steps retry a deadlock reply only while
    /// the role is TradeMain.
    /// </summary>
    public enum TradeState
    {
        None = 0,
        TradeMain = 1,
        TradeSub = 2
    }
    /// <summary>
    /// Shared by every caller of this type; the process steps reset it to None after most outcomes,
    /// and nothing here assigns TradeMain or TradeSub.
    /// </summary>
    public static TradeState tradeState;

	//Singleton pattern 
	public static 	TradeListener 	Get{
	
		// Lazy lookup: the first call searches the scene for an existing TradeListener, and only
		// if none exists creates a new GameObject carrying one; because the test uses Unity's bool
		// conversion, a destroyed instance also triggers a new search.
		get{
			if(!instance){
				instance = FindObjectOfType(typeof(TradeListener)) as TradeListener;
				if(!instance){
					GameObject go = new GameObject("TradeListener");
					instance = go.AddComponent<TradeListener>();
				}
			}
			return instance;	
		
		}
	
	}
    /// <summary>
    /// Backing field for Get; Get is the only code here that assigns it.
    /// </summary>
    public static TradeListener instance = null;

    /// <summary>
    /// Popup object that must carry TradeInviter and CanvasGroup components and a Text on its first
    /// child; the invite coroutines at the end of the class write to all of these.
    /// </summary>
    [SerializeField]
    private GameObject tradePopUp;

    /// <summary>
    /// MD5 value that OLD_ProcessTrade computes and then sends as the "codec" form field.
    /// </summary>
    private string code;

    [SerializeField]
    private List<string> TradeInvites;
    [SerializeField]
    private List<int> TradeInviterIDs;
    [SerializeField]
    private List<int> TradeInviterGenders;
    [SerializeField]
    private List<int> TradeInviterViewIDs;
    [SerializeField]
    private List<string> TradeInviterNames;

    private bool isQueueStarting;
    /// <summary>
    /// First handshake pair: when this flag and isOtherTraderReady are both true, Update opens the
    /// confirmation panel.
    /// </summary>
    [SerializeField]
    private bool isMyTradeReady;
    [SerializeField]
    private bool isOtherTraderReady;
    /// <summary>
    /// Second handshake pair: when this flag and isOtherGoodForTradingToDb are both true, Update
    /// starts the server-side finalization.
    /// </summary>
    [SerializeField]
    private bool isGoodForTradingToDB;
    [SerializeField]
    private bool isOtherGoodForTradingToDb;

    /// <summary>
    /// Number of deadlock retries in the current trade, bounded by CheckRestartCount; TradeCheck
    /// resets it to 0 before each process step.
    /// </summary>
    private int processRestartCount = 0;

    /// <summary>
    /// Handle of the confirmation countdown, kept so StopCountdownCoroutine can cancel it from
    /// outside.
    /// </summary>
    public Coroutine currentCoroutine;

    private GUIStyle style;
    /// <summary>
    /// Holds the raw reply text of the most recent OLD_ProcessTrade call.
    /// </summary>
    private string tempLogGUI = string.Empty;


    /// <summary>
    /// The setters let other components raise the flags that Update polls each frame.
    /// </summary>
    public bool IsMyTradeReady
    {
        get { return isMyTradeReady; }
        set { isMyTradeReady = value; }
    }
    public bool IsOtherTraderReady
    {
        get { return isOtherTraderReady; }
        set { isOtherTraderReady = value; }
    }

    public bool IsGoodForTradingToDB
    {
        get { return isGoodForTradingToDB; }
        set { isGoodForTradingToDB = value; }
    }

    public bool IsOtherGoodForTradingToDb
    {
        get { return isOtherGoodForTradingToDb; }
        set { isOtherGoodForTradingToDb = value; }
    }

    private void Start()
    {

    }

    /// <summary>
    /// Both flags in a pair are cleared before acting, so each raised pair fires exactly once. For
    /// example, if both ready flags become true in one frame, the panel opens in that frame and
    /// does not open again until both flags are raised anew.
    /// </summary>
    private void Update()
    {
        if (IsMyTradeReady && IsOtherTraderReady)
        {
            IsMyTradeReady = false;
            IsOtherTraderReady = false;
            UIScreenManager.Instance.Show("TradePlayerResponsePanel");
            // Fetched after Show, so the cast yields the screen that Show just activated; a null
            // result skips the message and the countdown.
            TradePlayerResponseScreen screen = UIScreenManager.Instance.GetActiveScreen("TradePlayerResponsePanel") as TradePlayerResponseScreen;
            if (screen != null)
            {
                screen.InitializeMessage("Are you sure to finalize the trade ?");
                // The countdown coroutine belongs to the panel but runs on this listener, so
                // StopCoroutine on this component can stop it.
                currentCoroutine = StartCoroutine(screen.StartCountdown(10f));
            }
        }

        // Clearing the pair before starting FinalizeTradeLobby keeps a second run from starting on
        // the next frame.
        if (isGoodForTradingToDB && isOtherGoodForTradingToDb)
        {
            isGoodForTradingToDB = false;
            isOtherGoodForTradingToDb = false;
            StartCoroutine(FinalizeTradeLobby());
        }
    }

    /// <summary>
    /// Expects Update to have stored a countdown in currentCoroutine first.
    /// </summary>
    public void StopCountdownCoroutine()
    {
        StopCoroutine(currentCoroutine);
    }



    /// <summary>
    /// Counts what both sides put on the table and clears the matching first-load flags on the
    /// inventory handlers, then shows a processing message and hands off to TradeCheck. For
    /// example, one weapon on the local side and two materials on the partner's side give
    /// isNumOfWeapons 1 and isNumOfMaterial 2, so only FirstLoadWeapon and FirstLoadMaterial
    /// change.
    /// </summary>
    IEnumerator FinalizeTradeLobby()
    {
        MyPlayerTradeScreen myPlayerTradeScreen = UIScreenManager.Instance.GetActiveScreen("MyPlayerTradePanel") as MyPlayerTradeScreen;
        OtherPlayerTradeReceiverScreen otherPlayerTradeReceiverScreen = UIScreenManager.Instance.GetActiveScreen("OtherPlayerTradeReceieverPanel") as OtherPlayerTradeReceiverScreen;

        int isNumOfWeapons = 0;
        int isNumOfItems = 0;
        int isNumOfMaterial = 0;
        int isNumOfArmor = 0;
        int isNumOfPet = 0;


        // A screen that is not active yields null, and its slots are simply not counted.
        if (myPlayerTradeScreen != null)
        {
            for (int i = 0; i < myPlayerTradeScreen.TradeSlots.Length; i++)
            {
                // Only FULL slots count, and the else-if chain files each slot under the first
                // non-null data in the order weapon, armor, item, material, so one slot never
                // counts twice.
                if (myPlayerTradeScreen.TradeSlots[i].TradeSlotState == TradeSlot.SlotState.FULL)
                {
                    if (myPlayerTradeScreen.TradeSlots[i].WeaponItemData != null)
                    {
                        isNumOfWeapons += 1;
                    }
                    else if (myPlayerTradeScreen.TradeSlots[i].ArmorItemData != null)
                    {
                        isNumOfArmor += 1;
                    }
                    else if (myPlayerTradeScreen.TradeSlots[i].ItemData != null)
                    {
                        isNumOfItems += 1;
                    }
                    else if (myPlayerTradeScreen.TradeSlots[i].MaterialItemData != null)
                    {
                        isNumOfMaterial += 1;
                    }
                }
            }

            // Pets sit in a separate slot array and are counted on their own.
            for (int p = 0; p < myPlayerTradeScreen.PetTradeSlots.Length; p++)
            {
                if (myPlayerTradeScreen.PetTradeSlots[p].TradeSlotState == TradeSlot.SlotState.FULL)
                {
                    if (myPlayerTradeScreen.PetTradeSlots[p].PetItemData != null)
                    {
                        isNumOfPet += 1;
                    }
                }
            }
        }

        // Same counting as above for the partner's offer, adding into the same totals.
        if (otherPlayerTradeReceiverScreen != null)
        {
            for (int i = 0; i < otherPlayerTradeReceiverScreen.TradeSlots.Length; i++)
            {
                if (otherPlayerTradeReceiverScreen.TradeSlots[i].TradeSlotState == TradeSlot.SlotState.FULL)
                {
                    if (otherPlayerTradeReceiverScreen.TradeSlots[i].WeaponItemData != null)
                    {
                        isNumOfWeapons += 1;
                    }
                    else if (otherPlayerTradeReceiverScreen.TradeSlots[i].ArmorItemData != null)
                    {
                        isNumOfArmor += 1;
                    }
                    else if (otherPlayerTradeReceiverScreen.TradeSlots[i].ItemData != null)
                    {
                        isNumOfItems += 1;
                    }
                    else if (otherPlayerTradeReceiverScreen.TradeSlots[i].MaterialItemData != null)
                    {
                        isNumOfMaterial += 1;
                    }
                }
            }

            for (int p = 0; p < otherPlayerTradeReceiverScreen.PetTradeSlots.Length; p++)
            {
                if (otherPlayerTradeReceiverScreen.PetTradeSlots[p].TradeSlotState == TradeSlot.SlotState.FULL)
                {
                    if (otherPlayerTradeReceiverScreen.PetTradeSlots[p].PetItemData != null)
                    {
                        isNumOfPet += 1;
                    }
                }
            }
        }

        if (isNumOfWeapons > 0)
            InventoryDataHandler.Instance.FirstLoadWeapon = false;
        if (isNumOfItems > 0)
            InventoryDataHandler.Instance.FirstLoadItem = false;
        // Armor clears both the armor flag and the armor-costume flag.
        if (isNumOfArmor > 0)
        {
            InventoryDataHandler.Instance.FirstLoadArmor = false;
            InventoryDataHandler.Instance.FirstLoadArmorCostume = false;
        }
        if (isNumOfMaterial > 0)
            InventoryDataHandler.Instance.FirstLoadMaterial = false;
        if (isNumOfPet > 0)
            PetInventoryDataHandler.Instance.IsFirstLoadPetInventory = false;

        
        // The confirmation panel opened by Update is reused to show progress if it is still
        // active.
        TradePlayerResponseScreen tradePlayerResponseScreen = UIScreenManager.Instance.GetActiveScreen("TradePlayerResponsePanel") as TradePlayerResponseScreen;

        if (tradePlayerResponseScreen != null)
        {
            tradePlayerResponseScreen.InitializeMessage(Localization.Localize("Processing Trade") + "...");
        }

        #region NEW FUNCTION

        // TradeCheck runs as its own coroutine; this method does not wait for it and finishes
        // after yielding one frame.
        StartCoroutine(TradeCheck());

        #endregion

        yield return null;
    }

    #region NEW FUNCTION

    /// <summary>
    /// Shows a notification that hides itself after 5 seconds, waits for the accept step, then
    /// stops the notification. The process step runs only if the accept step left a trade id in
    /// GameInformation.TradeID.
    /// </summary>
    IEnumerator TradeCheck()
    {
        TopNotificationManager.Instance.TopNotificationPanel.Initialize("아이템 및 대상 확인 중.");
        TopNotificationManager.Instance.TopNotificationPanel.ShowTopNotification();
        TopNotificationManager.Instance.TopNotificationPanel.HideTopNotification(5f);

        yield return StartCoroutine(AcceptTradeInvite());

        TopNotificationManager.Instance.TopNotificationPanel.TopNotificationStop();

        // A failed accept cancelled the trade and left no trade id.
        if (string.IsNullOrEmpty(GameInformation.TradeID))
            yield break;

        // Gives each new trade the full retry budget that CheckRestartCount enforces.
        processRestartCount = 0;
        yield return StartCoroutine(ProcessTrade());
    }

    /// <summary>
    /// Dispatcher between the two server variants. The OLD variant's retry calls this dispatcher
    /// again, so the flag is read anew on each attempt.
    /// </summary>
    IEnumerator AcceptTradeInvite()
    {
        if (ReadOnlyValue.LocalServer)
        {
            yield return StartCoroutine(renew_AcceptTradeInvite());
        }
        else
        {
            yield return StartCoroutine(OLD_AcceptTradeInvite());
        }
    }

    /// <summary>
    /// Accept call keyed by the user's unique id. The success path stores the trade id. Every
    /// failure path clears it, tells the partner with a CancelTradeID RPC and shows an error panel.
    /// Nothing is posted when Photon is not connected.
    /// </summary>
    IEnumerator renew_AcceptTradeInvite()
    {
        if (PhotonNetwork.connected)
        {

            string TradeURL = "https://www.gameserver.example/DatabasePhp/Trade/renew_Accept_TradeItems.php";
            WWWForm TradeForm = new WWWForm();

            TradeForm.AddField("uuid", GameInformation.UserUniqueID);
            // The partner is identified by id and gender, taken from GameInformation.
            TradeForm.AddField("sub_idnum", GameInformation.otherTraderID);
            TradeForm.AddField("sub_chargen", GameInformation.otherTraderGender);

            WWWUtility wWWUtility = new WWWUtility();

            string ErrorString = string.Empty;

            // The callback runs when the response arrives. It fills ErrorString through the
            // closure, and the check after this yield reads it. Returning an exception hands that
            // exception back to CreateWWW, while returning null means the reply was handled.
            yield return StartCoroutine(
                wWWUtility.CreateWWW(
                    TradeURL,
                    TradeForm
                    , (EchoData) =>
                    {
                        try
                        {
                            JSONNode hash = JSON.Parse(EchoData);
                            
                            // Any retCode of 0 or below is an error. Its text comes from
                            // wWWUtility.ErrorString, and when no text is mapped a fallback
                            // message embedding the code is used instead.
                            int retCode = hash["acceptTradeItems"]["retCode"].AsInt;

                            if (retCode < 1)
                            {
                                ErrorString = wWWUtility.ErrorString(retCode);
                                if (string.IsNullOrEmpty(ErrorString))
                                    ErrorString = string.Format("에러가 발생했습니다. {0}", retCode);
                            }
                            else
                            {
                                // Even on success, the trade goes ahead only if the local player's
                                // networked object is still found by its view id.
                                GameObject currentPlayer = PhotonView.Find(GameInformation.playerViewID).gameObject;

                                if (currentPlayer != null)
                                {
                                    // traderType 1 is set together with the trade id that
                                    // TradeCheck checks next.
                                    GameInformation.traderType = 1;
                                    GameInformation.TradeID = hash["acceptTradeItems"]["TradeID"].ToString();
                                }
                                else
                                {
                                    // Here the server accepted, but the local player object is
                                    // gone. The trade id is cleared and the partner is told, but
                                    // unlike the retCode error path below, no server-side cancel
                                    // is started.
                                    GameInformation.TradeID = null;
                                    UIScreenManager.Instance.AllBack();

                                    // The partner is matched by nickname among the other connected
                                    // players; if no one matches, the RPC is skipped.
                                    PhotonPlayer player = Array.Find(PhotonNetwork.otherPlayers, x => x.NickName.Equals(GameInformation.otherTraderName));
                                    if (player != null)
                                    {
                                        GameInformation.MyPhotonView.RPC("CancelTradeID", player, GameInformation.UserIDRandNumber, GameInformation.CharacterPlayer);
                                    }
                                    UIScreenManager.Instance.Show("DynamicErrorPanel");
                                    DynamicErrorScreen screen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                                    screen.InitializeMessage("The connection to the server is unstable. please try again.");
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // A parse failure does not set ErrorString, so the cancel block below
                            // runs only for a retCode of 0 or less.
                            return e;
                        }

                        return null;
                    }
                    , false, true));

            // Clearing TradeID is what stops TradeCheck from going on to the process step.
            // Cancel_Trade is started without waiting for it.
            if (!string.IsNullOrEmpty(ErrorString))
            {
                GameInformation.TradeID = null;
                StartCoroutine(ServerFunction.Cancel_Trade(GameInformation.otherTraderID, GameInformation.otherTraderGender));

                PhotonPlayer player = Array.Find(PhotonNetwork.otherPlayers, x => x.NickName.Equals(GameInformation.otherTraderName));
                if (player != null)
                {
                    GameInformation.MyPhotonView.RPC("CancelTradeID", player, GameInformation.UserIDRandNumber, GameInformation.CharacterPlayer);
                }
                UIScreenManager.Instance.Show("DynamicErrorPanel");
                DynamicErrorScreen screen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                screen.InitializeMessage(ErrorString);
                yield break;
            }
        }
    }

    /// <summary>
    /// Plain-text variant of the accept call. It authenticates with an MD5 value that the server
    /// side must rebuild from the same fields, and its reply body is either "-1", empty, or the
    /// trade id itself.
    /// </summary>
    IEnumerator OLD_AcceptTradeInvite()
    {
        if (PhotonNetwork.connected)
        {
            string passcode = timerLoadingScreen.key_val;
            
            // Concatenation order matters. With values 123, 0, 456 and 1, the hashed text starts
            // "12304561" and is followed by key_val.
            string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + GameInformation.otherTraderID + GameInformation.otherTraderGender + passcode);

            string TradeURL = "https://www.gameserver.example/DatabasePhp/Trade/Accept_TradeItems.php";
            WWWForm TradeForm = new WWWForm();
            TradeForm.AddField("idnum", GameInformation.UserIDRandNumber);
            TradeForm.AddField("chargen", GameInformation.CharacterPlayer);
            TradeForm.AddField("sub_idnum", GameInformation.otherTraderID);
            TradeForm.AddField("sub_chargen", GameInformation.otherTraderGender);
            TradeForm.AddField("codec", code);
            WWW TradePost = new WWW(TradeURL, TradeForm);
            yield return TradePost.Get;

            // On a transport error it waits 3 seconds and runs the whole accept again through the
            // dispatcher; the number of such retries has no limit.
            if (TradePost.error != null)
            {
                Debug.Log(TradePost.error);

                yield return new WaitForSeconds(3f);
                yield return StartCoroutine(AcceptTradeInvite());

                yield break;
            }
            else
            {
                // An empty body or "-1" both mean the server refused. This path cancels on the
                // server and on the partner, like the retCode error path of the renew variant.
                if (string.IsNullOrEmpty(TradePost.text) || TradePost.text.Equals("-1"))
                {
                    GameInformation.TradeID = null;
                    StartCoroutine(ServerFunction.Cancel_Trade(GameInformation.otherTraderID, GameInformation.otherTraderGender));

                    PhotonPlayer player = Array.Find(PhotonNetwork.otherPlayers, x => x.NickName.Equals(GameInformation.otherTraderName));
                    if (player != null)
                    {
                        GameInformation.MyPhotonView.RPC("CancelTradeID", player, GameInformation.UserIDRandNumber, GameInformation.CharacterPlayer);
                    }
                    UIScreenManager.Instance.Show("DynamicErrorPanel");
                    DynamicErrorScreen screen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    screen.InitializeMessage("The connection to the server is unstable. please try again.");
                    yield break;
                }
                else
                {
                    // The whole reply body becomes the trade id, but only while the local player
                    // object still exists.
                    GameObject currentPlayer = PhotonView.Find(GameInformation.playerViewID).gameObject;
                    if (currentPlayer != null)
                    {
                        GameInformation.traderType = 1;
                        GameInformation.TradeID = TradePost.text;

                    }
                    else
                    {
                        GameInformation.TradeID = null;
                        UIScreenManager.Instance.AllBack();

                        Debug.Log(TradePost.text);

                        PhotonPlayer player = Array.Find(PhotonNetwork.otherPlayers, x => x.NickName.Equals(GameInformation.otherTraderName));
                        if (player != null)
                        {
                            GameInformation.MyPhotonView.RPC("CancelTradeID", player, GameInformation.UserIDRandNumber, GameInformation.CharacterPlayer);
                        }
                        UIScreenManager.Instance.Show("DynamicErrorPanel");
                        DynamicErrorScreen screen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                        screen.InitializeMessage("The connection to the server is unstable. please try again.");
                    }
                }
            }

        }
        yield return null;
    }

    /// <summary>
    /// Dispatcher for the settle step. Deadlock retries also re-enter here, so a retry uses
    /// whichever variant the flag selects at that moment.
    /// </summary>
    IEnumerator ProcessTrade()
    {
        if (ReadOnlyValue.LocalServer)
        {
            yield return StartCoroutine(renew_ProcessTrade());
        }
        else
        {
            yield return StartCoroutine(OLD_ProcessTrade());
        }
    }

    /// <summary>
    /// Settles the trade on the server. It sends the local offer as three parallel '@'-joined lists
    /// and, on success, updates gold and the inventory flags. On failure it maps the error code to
    /// messages for both players, and on a deadlock it may retry. It stops at once if the local
    /// trade screen is not active.
    /// </summary>
    IEnumerator renew_ProcessTrade()
    {
        MyPlayerTradeScreen myPlayerTradeScreen = UIScreenManager.Instance.GetActiveScreen("MyPlayerTradePanel") as MyPlayerTradeScreen;
        if (myPlayerTradeScreen == null)
            yield break;

        OtherPlayerTradeReceiverScreen otherPlayerTradeReceiverScreen = UIScreenManager.Instance.GetActiveScreen("OtherPlayerTradeReceieverPanel") as OtherPlayerTradeReceiverScreen;
  
        // The loading window shown here is closed by the AllBack calls on most paths.
        UIScreenManager.Instance.Show("LoadingWindowPanel2");

        LoadingWindowScreen loading = null;

        // URL for ProcessTrade PHP file
        string ProcessTrade_Url = "https://www.gameserver.example/DatabasePhp/Trade/renew_Process_TradeItems.php";

        // data for PHP to receive
        string ItemType = string.Empty;
        string ItemInventoryID = string.Empty;
        string ItemCount = string.Empty;
        bool weapon, armor, item, material;
        weapon = armor = item = material = false;

        // Builds the lists from every slot with data, whatever its slot state. For example, a
        // weapon with id 11, an empty slot, and 5 of item id 30 give itemtype "1@4", iteminventory
        // "11@30" and itemcount "1@5". Empty slots are skipped, so list positions match one
        // another, not slot indices.
        for (int i = 0; i < myPlayerTradeScreen.TradeSlots.Length; i++)
        {
            int _type = 0;
            int _inventoryID = 0;
            int _count = 0;
            bool _datacheck = false;

            if (myPlayerTradeScreen.TradeSlots[i].WeaponItemData != null)
            {
                weapon = true;
                _type = 1;
                _inventoryID = myPlayerTradeScreen.TradeSlots[i].WeaponItemData.itemID;
                _count = 1;
                _datacheck = true;
            }
            else if (myPlayerTradeScreen.TradeSlots[i].ArmorItemData != null)
            {
                armor = true;
                _type = 2;
                _inventoryID = myPlayerTradeScreen.TradeSlots[i].ArmorItemData.itemID;
                _count = 1;
                _datacheck = true;
            }
            else if (myPlayerTradeScreen.TradeSlots[i].ItemData != null)
            {
                item = true;
                _type = 4;
                _inventoryID = myPlayerTradeScreen.TradeSlots[i].ItemData.itemID;
                _count = myPlayerTradeScreen.TradeSlots[i].ItemData.itemCount;
                _datacheck = true;
            }
            else if (myPlayerTradeScreen.TradeSlots[i].MaterialItemData != null)
            {
                material = true;
                _type = 5;
                _inventoryID = myPlayerTradeScreen.TradeSlots[i].MaterialItemData.itemID;
                _count = myPlayerTradeScreen.TradeSlots[i].MaterialItemData.materialCount;
                _datacheck = true;
            }

            // The first entry is written without a separator and every later entry is prefixed
            // with '@', so the lists never start or end with '@'.
            if (_datacheck)
            {
                if (string.IsNullOrEmpty(ItemType))
                    ItemType = _type.ToString();
                else
                    ItemType += string.Format("@{0}", _type);

                if (string.IsNullOrEmpty(ItemInventoryID))
                    ItemInventoryID = _inventoryID.ToString();
                else
                    ItemInventoryID += string.Format("@{0}", _inventoryID);

                if (string.IsNullOrEmpty(ItemCount))
                    ItemCount = _count.ToString();
                else
                    ItemCount += string.Format("@{0}", _count);
            }
        }
        
        WWWForm ProcessTrade_Form = new WWWForm();
        ProcessTrade_Form.AddField("uuid", GameInformation.UserUniqueID);
        ProcessTrade_Form.AddField("sub_idnum", GameInformation.otherTraderID);
        ProcessTrade_Form.AddField("sub_chargen", GameInformation.otherTraderGender);

        ProcessTrade_Form.AddField("gold", GameInformation.PlayerGold);
        // The gold field's raw text is sent unparsed, and an empty field becomes "0".
        ProcessTrade_Form.AddField("trade_gold", !string.IsNullOrEmpty(myPlayerTradeScreen.GoldInputField.text) ? myPlayerTradeScreen.GoldInputField.text : "0");
        ProcessTrade_Form.AddField("itemtype", ItemType);
        ProcessTrade_Form.AddField("iteminventory", ItemInventoryID);
        ProcessTrade_Form.AddField("itemcount", ItemCount);
        ProcessTrade_Form.AddField("trade_id", GameInformation.TradeID);

        // Also marks the categories the local player will receive, so the first-load flags are
        // cleared for both directions. The scan is skipped only when all four categories are
        // already marked.
        if (!weapon || !armor || !item || !material)
        {
            for (int i = 0; i < otherPlayerTradeReceiverScreen.TradeSlots.Length; i++)
            {
                if (otherPlayerTradeReceiverScreen.TradeSlots[i].WeaponItemData != null)
                {
                    weapon = true;
                }
                else if (otherPlayerTradeReceiverScreen.TradeSlots[i].ArmorItemData != null)
                {
                    armor = true;
                }
                else if (otherPlayerTradeReceiverScreen.TradeSlots[i].ItemData != null)
                {
                    item = true;
                }
                else if (otherPlayerTradeReceiverScreen.TradeSlots[i].MaterialItemData != null)
                {
                    material = true;
                }
            }
        }

        

        string ErrorString = string.Empty;

        int MyGold = 0;
        int OtherGold = 0;
        int result = 0;

        WWWUtility wWWUtility = new WWWUtility();

        bool success = false;

        // A retCode of 0 or less stores both the error text and the code in result and leaves
        // success false. Any other retCode reads Result and both gold totals and sets success. A
        // parse exception leaves result at 0.
        yield return StartCoroutine(
            wWWUtility.CreateWWW(
                ProcessTrade_Url,
                ProcessTrade_Form
                , (EchoData) =>
                {
                    try
                    {
                        JSONNode hash = JSON.Parse(EchoData);
                        
                        int retCode = hash["processTradeItems"]["retCode"].AsInt;

                        if (retCode < 1)
                        {
                            ErrorString = wWWUtility.ErrorString(retCode);
                            result = retCode;
                            return null;
                        }

                        result = hash["processTradeItems"]["Result"].AsInt;
                        MyGold = hash["processTradeItems"]["Main_Gold"].AsInt;
                        OtherGold = hash["processTradeItems"]["Sub_Gold"].AsInt;

                        success = true;
                    }
                    catch (Exception e)
                    {
                        return e;
                    }

                    return null;
                }
                , false, true));

        bool reStart = false;
        if (success)
        {
            // Success path: the stored gold and the HUD labels take Main_Gold, and Sub_Gold goes
            // to the partner through the PlayerTradeSuccess RPC.
            UIScreenManager.Instance.AllBack();

            if (armor)
                InventoryDataHandler.Instance.FirstLoadArmor = false;
            if (item)
                InventoryDataHandler.Instance.FirstLoadItem = false;
            if (material)
                InventoryDataHandler.Instance.FirstLoadMaterial = false;
            if (weapon)
                InventoryDataHandler.Instance.FirstLoadWeapon = false;

            PhotonPlayer player = Array.Find(PhotonNetwork.otherPlayers, x => x.NickName.Equals(GameInformation.otherTraderName));

            GameInformation.PlayerGold = MyGold;
        
            LobbyHUDScreen lobbyMainScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
            if (lobbyMainScreen != null)
            {
                lobbyMainScreen.InitializeHUDLabels();
            }

            if (player != null)
            {
                GameInformation.MyPhotonView.RPC("PlayerTradeSuccess", player,  OtherGold);
            }

            // Partner details are reset to empty and -1 once the trade is settled.
            GameInformation.otherTraderName = string.Empty;
            GameInformation.otherTraderID = -1
                ;
            GameInformation.otherTraderViewID = -1;
            GameInformation.otherTraderGender = -1;

            UIScreenManager.Instance.Show("DynamicErrorPanel");
            DynamicErrorScreen screen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            screen.InitializeMessage("Trade Successful.");
        }
        else
        {
            try
            {
                // Reached with result holding the failing retCode, or 0 after a parse failure; a
                // code with no case of its own falls to default.
                switch (result)
                {
                    // SUCCESS - It will sends out GameOver screen through the exact timing
                    case 1:
                        tradeState = TradeState.None;
                        if (armor)
                            InventoryDataHandler.Instance.FirstLoadArmor = false;
                        if (item)
                            InventoryDataHandler.Instance.FirstLoadItem = false;
                        if (material)
                            InventoryDataHandler.Instance.FirstLoadMaterial = false;
                        if (weapon)
                            InventoryDataHandler.Instance.FirstLoadWeapon = false;

                        PhotonPlayer player = Array.Find(PhotonNetwork.otherPlayers, x => x.NickName.Equals(GameInformation.otherTraderName));

                        GameInformation.PlayerGold = MyGold;

                        LobbyHUDScreen lobbyMainScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
                        if (lobbyMainScreen != null)
                        {
                            lobbyMainScreen.InitializeHUDLabels();
                        }

                        if (player != null)
                        {
                            GameInformation.MyPhotonView.RPC("PlayerTradeSuccess", player, OtherGold);
                        }

                        UIScreenManager.Instance.Show("DynamicErrorPanel");
                        DynamicErrorScreen screen1 = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                        screen1.InitializeMessage("Trade Successful.");
                        break;
                    // DEADLOCK - Restart transaction
                    case -133:
                        // On a deadlock only the TradeMain side retries. Any other role falls
                        // through to the cleanup at the end without messaging anyone.
                        if (tradeState == TradeState.TradeMain)
                        {
                            reStart = true;
                        }
                        break;
                    // Empty ID, Unknown, etc - CANCEL
                    case -134:
                        // The partner's PhotonView is found through otherTraderViewID, and the RPC
                        // is sent to each connected player whose nickname equals the partner's
                        // name. This path leaves before the cleanup at the end, so the partner
                        // details are kept.
                        UIScreenManager.Instance.AllBack();
                        UIScreenManager.Instance.Show("DynamicErrorPanel");
                        DynamicErrorScreen screen2 = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                        screen2.InitializeMessage("E_0010");

                        PhotonView SubPhotonView = PhotonView.Find(GameInformation.otherTraderViewID).gameObject.GetComponent<PhotonView>();

                        foreach (PhotonPlayer p in PhotonNetwork.playerList)
                        {
                            if (p.NickName == GameInformation.otherTraderName)
                            {
                                SubPhotonView.RPC("PlayerTradeFail", p, "E_0010");
                            }
                        }

                        yield break;
                    case -132:
                    case -131:
                    case -130:
                        UIScreenManager.Instance.AllBack();

                        tradeState = TradeState.None;

                        // SOME INVENTORY ARE FULL
                        string main = string.Empty;
                        string sub = string.Empty;

                        // -130 tells the local player their inventory is full and tells the
                        // partner the local player refused; -131 swaps those two messages; -132
                        // gives both players the full-inventory message.
                        if (result == -130)
                        {
                            main = Localization.Localize("Insufficient inventory space.");
                            sub = string.Format(Localization.Localize("{0} has refused to trade."), GameInformation.FinalUsername);
                        }
                        else if (result == -131)
                        {
                            main = string.Format(Localization.Localize("{0} has refused to trade."), GameInformation.otherTraderName);
                            sub = Localization.Localize("Insufficient inventory space.");
                        }
                        else if (result == -132)
                        {
                            main = Localization.Localize("Insufficient inventory space.");
                            sub = Localization.Localize("Insufficient inventory space.");
                        }

                        // The local player's message goes straight to its own
                        // PhotonNetworkMovement component; only the partner's message travels by
                        // RPC.
                        GameInformation.MyPhotonView.GetComponent<PhotonNetworkMovement>().PlayerTradeFail(main);

                        PhotonView subPhotonView = PhotonView.Find(GameInformation.otherTraderViewID).gameObject.GetComponent<PhotonView>();

                        foreach (PhotonPlayer p in PhotonNetwork.playerList)
                        {
                            if (p.NickName == GameInformation.otherTraderName)
                            {
                                subPhotonView.RPC("PlayerTradeFail", p, sub);
                            }
                        }

                        yield break;
                    case 6:
                        GameInformation.MyPhotonView.GetComponent<PhotonNetworkMovement>().PlayerTradeFail(string.Format(Localization.Localize("{0} has refused to trade."), GameInformation.FinalUsername));
                        tradeState = TradeState.None;

                        PhotonView photonView = PhotonView.Find(GameInformation.otherTraderViewID).gameObject.GetComponent<PhotonView>();

                        foreach (PhotonPlayer p in PhotonNetwork.playerList)
                        {
                            if (p.NickName == GameInformation.otherTraderName)
                            {
                                photonView.RPC("PlayerTradeFail", p, string.Format(Localization.Localize("{0} has refused to trade."), GameInformation.FinalUsername));
                            }
                        }

                        yield break;
                    // Any other code ends the trade with E_0011 on both sides.
                    default:
                        tradeState = TradeState.None;
                        UIScreenManager.Instance.AllBack();
                        PhotonView errorPhotonView = PhotonView.Find(GameInformation.otherTraderViewID).gameObject.GetComponent<PhotonView>();

                        GameInformation.MyPhotonView.GetComponent<PhotonNetworkMovement>().PlayerTradeFail("E_0011");

                        foreach (PhotonPlayer p in PhotonNetwork.playerList)
                        {
                            if (p.NickName == GameInformation.otherTraderName)
                            {
                                errorPhotonView.RPC("PlayerTradeFail", p, "E_0011");
                            }
                        }

                        yield break;
                }
            }
            catch (Exception e)
            {
                // Any exception thrown in the switch, for example by a missing partner view, ends
                // up with the same E_0011 handling as the default case.
                Debug.LogError(e.Message);
                tradeState = TradeState.None;
                UIScreenManager.Instance.AllBack();
                PhotonView photonView = PhotonView.Find(GameInformation.otherTraderViewID).gameObject.GetComponent<PhotonView>();

                GameInformation.MyPhotonView.GetComponent<PhotonNetworkMovement>().PlayerTradeFail("E_0011");

                foreach (PhotonPlayer p in PhotonNetwork.playerList)
                {
                    if (p.NickName == GameInformation.otherTraderName)
                    {
                        photonView.RPC("PlayerTradeFail", p, "E_0011");
                    }
                }
            }

            // Retries happen only while CheckRestartCount allows them. The wait uses real time, so
            // timeScale does not affect it. The yield break skips the cleanup below, keeping the
            // partner details that the next attempt still needs.
            if (reStart)
            {
                if (CheckRestartCount())
                {
                    yield return new WaitForSecondsRealtime(5.0f);
                    yield return StartCoroutine(ProcessTrade());
                    yield break;
                }
                else
                {
                    // Once retries run out, both sides get E_0011, but only while Photon is still
                    // connected.
                    if (PhotonNetwork.connected)
                    {
                        tradeState = TradeState.None;
                        UIScreenManager.Instance.AllBack();
                        PhotonView photonView = PhotonView.Find(GameInformation.otherTraderViewID).gameObject.GetComponent<PhotonView>();

                        GameInformation.MyPhotonView.GetComponent<PhotonNetworkMovement>().PlayerTradeFail("E_0011");

                        foreach (PhotonPlayer p in PhotonNetwork.playerList)
                        {
                            if (p.NickName == GameInformation.otherTraderName)
                            {
                                photonView.RPC("PlayerTradeFail", p, "E_0011");
                            }
                        }

                        StopProcessTrade();
                    }
                }
            }

            // Reached after a deadlock that is not retried, after retries run out, and after the
            // catch; the cases that yield break never get here.
            tradeState = TradeState.None;
            GameInformation.otherTraderName = string.Empty;
            GameInformation.otherTraderID = -1;
            GameInformation.otherTraderViewID = -1;
            GameInformation.otherTraderGender = -1;
        }
    }


    /// <summary>
    /// Plain-text variant of the settle step. It sends the same item lists plus an MD5 codec, and
    /// its reply is a comma-separated line of the form result,myGold,otherGold. Result 0 means
    /// success, 1 deadlock, 2 cancel, 3 to 5 full inventory, 6 refusal, and any other value ends
    /// with E_0012.
    /// </summary>
    IEnumerator OLD_ProcessTrade()
    {
        MyPlayerTradeScreen myPlayerTradeScreen = UIScreenManager.Instance.GetActiveScreen("MyPlayerTradePanel") as MyPlayerTradeScreen;
        if (myPlayerTradeScreen == null)
            yield break;

        OtherPlayerTradeReceiverScreen otherPlayerTradeReceiverScreen = UIScreenManager.Instance.GetActiveScreen("OtherPlayerTradeReceieverPanel") as OtherPlayerTradeReceiverScreen;

        UIScreenManager.Instance.Show("LoadingWindowPanel2");
        LoadingWindowScreen loading = null; 

        // URL for ProcessTrade PHP file
        string ProcessTrade_Url = "https://www.gameserver.example/DatabasePhp/Trade/Process_TradeItems.php";
        // Same hash formula as the OLD accept call, stored in the code field before being added to
        // the form.
        this.code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + GameInformation.otherTraderID + GameInformation.otherTraderGender + timerLoadingScreen.key_val);

        WWWForm ProcessTrade_Form = new WWWForm();
        ProcessTrade_Form.AddField("main_idnum", GameInformation.UserIDRandNumber);
        ProcessTrade_Form.AddField("main_chargen", GameInformation.CharacterPlayer);
        ProcessTrade_Form.AddField("sub_idnum", GameInformation.otherTraderID);
        ProcessTrade_Form.AddField("sub_chargen", GameInformation.otherTraderGender);
        ProcessTrade_Form.AddField("codec", code);
        ProcessTrade_Form.AddField("gold", GameInformation.PlayerGold);

        if (string.IsNullOrEmpty(myPlayerTradeScreen.GoldInputField.text))
        {
            ProcessTrade_Form.AddField("trade_gold", 0);
        }
        else
        {
            ProcessTrade_Form.AddField("trade_gold", myPlayerTradeScreen.GoldInputField.text);
        }

        // data for PHP to receive
        string ItemType = string.Empty;
        string ItemInventoryID = string.Empty;
        string ItemCount = string.Empty;
        bool weapon, armor, item, material;
        weapon = armor = item = material = false;

        for (int i = 0; i < myPlayerTradeScreen.TradeSlots.Length; i++)
        {
            int _type = 0;
            int _inventoryID = 0;
            int _count = 0;
            bool _datacheck = false;

            if (myPlayerTradeScreen.TradeSlots[i].WeaponItemData != null)
            {
                weapon = true;
                _type = 1;
                _inventoryID = myPlayerTradeScreen.TradeSlots[i].WeaponItemData.itemID;
                _count = 1;
                _datacheck = true;
            }
            else if (myPlayerTradeScreen.TradeSlots[i].ArmorItemData != null)
            {
                armor = true;
                _type = 2;
                _inventoryID = myPlayerTradeScreen.TradeSlots[i].ArmorItemData.itemID;
                _count = 1;
                _datacheck = true;
            }
            else if (myPlayerTradeScreen.TradeSlots[i].ItemData != null)
            {
                item = true;
                _type = 4;
                _inventoryID = myPlayerTradeScreen.TradeSlots[i].ItemData.itemID;
                _count = myPlayerTradeScreen.TradeSlots[i].ItemData.itemCount;
                _datacheck = true;
            }
            else if (myPlayerTradeScreen.TradeSlots[i].MaterialItemData != null)
            {
                material = true;
                _type = 5;
                _inventoryID = myPlayerTradeScreen.TradeSlots[i].MaterialItemData.itemID;
                _count = myPlayerTradeScreen.TradeSlots[i].MaterialItemData.materialCount;
                _datacheck = true;
            }

            if (_datacheck)
            {
                if (string.IsNullOrEmpty(ItemType))
                    ItemType = _type.ToString();
                else
                    ItemType += string.Format("@{0}", _type);

                if (string.IsNullOrEmpty(ItemInventoryID))
                    ItemInventoryID = _inventoryID.ToString();
                else
                    ItemInventoryID += string.Format("@{0}", _inventoryID);

                if (string.IsNullOrEmpty(ItemCount))
                    ItemCount = _count.ToString();
                else
                    ItemCount += string.Format("@{0}", _count);
            }
        }

        ProcessTrade_Form.AddField("itemtype", ItemType); 
        ProcessTrade_Form.AddField("iteminventory", ItemInventoryID);
        ProcessTrade_Form.AddField("itemcount", ItemCount);
        ProcessTrade_Form.AddField("trade_id", GameInformation.TradeID);

        if (!weapon || !armor || !item || !material)
        {
            for (int i = 0; i < otherPlayerTradeReceiverScreen.TradeSlots.Length; i++)
            {
                if (otherPlayerTradeReceiverScreen.TradeSlots[i].WeaponItemData != null)
                {
                    weapon = true;
                }
                else if (otherPlayerTradeReceiverScreen.TradeSlots[i].ArmorItemData != null)
                {
                    armor = true;
                }
                else if (otherPlayerTradeReceiverScreen.TradeSlots[i].ItemData != null)
                {
                    item = true;
                }
                else if (otherPlayerTradeReceiverScreen.TradeSlots[i].MaterialItemData != null)
                {
                    material = true;
                }
            }
        }
        Debug.Log(ItemType + "\n" + ItemInventoryID + "\n" + ItemCount);
        WWW ProcessTrade_post = new WWW(ProcessTrade_Url, ProcessTrade_Form);
        yield return ProcessTrade_post.Get;

        string data = string.Empty;

        // For example, the reply "0,1500,800" gives data "0", and later fields 1500 and 800; a
        // reply with no comma, such as "1", is used whole.
        if (ProcessTrade_post.text.Contains(","))
        {
            data = ProcessTrade_post.text.Split(',')[0];
        }
        else
        {
            data = ProcessTrade_post.text;
        }

        tempLogGUI = ProcessTrade_post.text;
        Debug.Log(ProcessTrade_post.text);
        Debug.Log(data);
        // A non-numeric first field makes int.Parse throw here, outside the try below, which ends
        // the coroutine with that exception.
        int result = int.Parse(data);

        bool reStart = false;
        try
        {
            switch (int.Parse(data))
            {
                // SUCCESS - It will sends out GameOver screen through the exact timing
                case 0:
                    tradeState = TradeState.None;
                    UIScreenManager.Instance.AllBack();
                    if (armor)
                        InventoryDataHandler.Instance.FirstLoadArmor = false;
                    if (item)
                        InventoryDataHandler.Instance.FirstLoadItem = false;
                    if (material)
                        InventoryDataHandler.Instance.FirstLoadMaterial = false;
                    if (weapon)
                        InventoryDataHandler.Instance.FirstLoadWeapon = false;

                    PhotonPlayer player = Array.Find(PhotonNetwork.otherPlayers, x => x.NickName.Equals(GameInformation.otherTraderName));

                    // Fields 1 and 2 of the reply are the local player's new gold and the
                    // partner's new gold; they are read only on result 0.
                    GameInformation.PlayerGold = int.Parse(ProcessTrade_post.text.Split(',')[1]);
                    LobbyHUDScreen lobbyMainScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
                    if (lobbyMainScreen != null)
                    {
                        lobbyMainScreen.InitializeHUDLabels();
                    }

                    if (player != null)
                    {
                        GameInformation.MyPhotonView.RPC("PlayerTradeSuccess", player, int.Parse(ProcessTrade_post.text.Split(',')[2]));
                    }

                    GameInformation.otherTraderName = string.Empty;
                    GameInformation.otherTraderID = -1;
                    GameInformation.otherTraderViewID = -1;
                    GameInformation.otherTraderGender = -1;

                    UIScreenManager.Instance.Show("DynamicErrorPanel");
                    DynamicErrorScreen screen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    screen.InitializeMessage("Trade Successful.");
                    break;
                // DEADLOCK - Restart transaction
                case 1:
                    // As in the renew variant, only the TradeMain side retries a deadlock.
                    if (tradeState == TradeState.TradeMain)
                    {
                        reStart = true;
                    }                  
                    break;
                // Empty ID, Unknown, etc - CANCEL
                case 2:
                    // The cancel code shows E_0010 without closing the other screens first.
                    UIScreenManager.Instance.Show("DynamicErrorPanel");
                    DynamicErrorScreen screen2 = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    screen2.InitializeMessage("E_0010");

                    PhotonView SubPhotonView = PhotonView.Find(GameInformation.otherTraderViewID).gameObject.GetComponent<PhotonView>();

                    foreach (PhotonPlayer p in PhotonNetwork.playerList)
                    {
                        if (p.NickName == GameInformation.otherTraderName)
                        {
                            SubPhotonView.RPC("PlayerTradeFail", p, "E_0010");
                        }
                    }
                    yield break;
                case 3:
                case 4:
                case 5:
                    tradeState = TradeState.None;

                    // SOME INVENTORY ARE FULL
                    string main = string.Empty;
                    string sub = string.Empty;

                    // Code 3 means the local inventory is full, 4 the partner's, and 5 both; each
                    // message is chosen the same way as -130, -131 and -132 in the renew variant.
                    if (result == 3)
                    {
                        main = Localization.Localize("Insufficient inventory space.");
                        sub = string.Format(Localization.Localize("{0} has refused to trade."), GameInformation.FinalUsername);
                    }
                    else if (result == 4)
                    {
                        main = string.Format(Localization.Localize("{0} has refused to trade."), GameInformation.otherTraderName);
                        sub = Localization.Localize("Insufficient inventory space.");
                    }
                    else if (result == 5)
                    {
                        main = Localization.Localize("Insufficient inventory space.");
                        sub = Localization.Localize("Insufficient inventory space.");
                    }

                    GameInformation.MyPhotonView.GetComponent<PhotonNetworkMovement>().PlayerTradeFail(main);

                    PhotonView subPhotonView = PhotonView.Find(GameInformation.otherTraderViewID).gameObject.GetComponent<PhotonView>();

                    foreach(PhotonPlayer p in PhotonNetwork.playerList)
                    {
                        if(p.NickName == GameInformation.otherTraderName)
                        {
                            subPhotonView.RPC("PlayerTradeFail", p, sub);
                        }
                    }

                    yield break;
                case 6:
                    GameInformation.MyPhotonView.GetComponent<PhotonNetworkMovement>().PlayerTradeFail(string.Format(Localization.Localize("{0} has refused to trade."), GameInformation.FinalUsername));
                    tradeState = TradeState.None;

                    PhotonView photonView = PhotonView.Find(GameInformation.otherTraderViewID).gameObject.GetComponent<PhotonView>();

                    foreach(PhotonPlayer p in PhotonNetwork.playerList)
                    {
                        if(p.NickName == GameInformation.otherTraderName)
                        {
                            photonView.RPC("PlayerTradeFail", p, string.Format(Localization.Localize("{0} has refused to trade."), GameInformation.FinalUsername));
                        }
                    }

                    yield break;
                // An unknown code also calls StopProcessTrade before returning to the base screen.
                default:
                    GameInformation.MyPhotonView.GetComponent<PhotonNetworkMovement>().PlayerTradeFail("E_0012");
                    tradeState = TradeState.None;

                    PhotonView photonView2 = PhotonView.Find(GameInformation.otherTraderViewID).gameObject.GetComponent<PhotonView>();

                    foreach(PhotonPlayer p in PhotonNetwork.playerList)
                    {
                        if(p.NickName == GameInformation.otherTraderName)
                        {
                            photonView2.RPC("PlayerTradeFail", p, "E_0012");
                        }
                    }

                    StopProcessTrade();
                    UIScreenManager.Instance.AllBack();
                    yield break;
            }
        }
        catch
        {
            tradeState = TradeState.None;
            UIScreenManager.Instance.AllBack();
            PhotonView photonView = PhotonView.Find(GameInformation.otherTraderViewID).gameObject.GetComponent<PhotonView>();
            foreach (PhotonPlayer p in PhotonNetwork.playerList)
            {
                if (p.NickName == GameInformation.otherTraderName)
                {
                    photonView.RPC("PlayerTradeFail", p, "E_0012");
                }
            }
        }

        if (reStart)
        {
            if (CheckRestartCount())
            {
                
                // Retries here wait only 0.1 seconds of real time before running the settle step
                // again.
                yield return new WaitForSecondsRealtime(0.1f);
                yield return StartCoroutine(ProcessTrade());
            }
            else
            {
                // Once retries run out, the same fixed message is sent to the partner by RPC and
                // shown locally through PlayerTradeFail.
                tradeState = TradeState.None;
                UIScreenManager.Instance.AllBack();
                PhotonView photonView = PhotonView.Find(GameInformation.otherTraderViewID).gameObject.GetComponent<PhotonView>();
                
                foreach (PhotonPlayer p in PhotonNetwork.playerList)
                {
                    if (p.NickName.Equals(GameInformation.otherTraderName))
                    {
                        photonView.RPC("PlayerTradeFail", p, "연결이 된지 않아 거래에 실패하였습니다.");
                    }
                }
               
                GameInformation.MyPhotonView.GetComponent<PhotonNetworkMovement>().PlayerTradeFail("연결이 된지 않아 거래에 실패하였습니다.");
               StopProcessTrade();
            }
        }
        else
        {
            
            // The loading window is closed directly only when no retry was requested.
            Loadingout();
        }
    }

    /// <summary>
    /// Allows 100 retries per trade. At count 99 a call raises it to 100 and returns true. The next
    /// call resets it to 0 and returns false, so a later trade starts with a fresh budget.
    /// </summary>
    bool CheckRestartCount()
    {
        if(processRestartCount < 100)
        {
            processRestartCount++;
            return true;
        }
        else
        {
            processRestartCount = 0;
            return false;
        }
    }

    void ShowUnconnectErrorWindow()
    {

    }

    /// <summary>
    /// Closes LoadingWindowPanel2 through OnBack if it is the active screen, and does nothing
    /// otherwise.
    /// </summary>
    void Loadingout()
    {
        LoadingWindowScreen loading = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
        if (loading != null)
        {
            loading.OnBack();
        }
    }

    /// <summary>
    /// Public so other components can end the settle step; this class also calls it when retries
    /// run out and on an unknown OLD result.
    /// </summary>
    public void StopProcessTrade()
    {
        StopCoroutine(ProcessTrade());
        StopCoroutine(renew_ProcessTrade());
        StopCoroutine(OLD_ProcessTrade());
    }

    #endregion
    #region SettingTradeInvite
    /// <summary>
    /// Prepares the invite popup: it re-enables its buttons, makes it fully opaque, and stores the
    /// inviter's id, gender, view id and name on TradeInviter. It then starts DoFade without
    /// waiting for it and itself ends after one frame.
    /// </summary>
    public IEnumerator SetTradeInvite(string TradeInvite, int InviterID, int InviterGender, int ViewID, string inviterName)
    {
        tradePopUp.GetComponent<TradeInviter>().EnableButtons();
        CanvasGroup cg = tradePopUp.GetComponent<CanvasGroup>();

        // Alpha must be 1 here, because DoFade leaves the group at 0 and a later invite would
        // otherwise stay invisible.
        if (cg.gameObject != null)
        {
            cg.alpha = 1;
        }

        tradePopUp.gameObject.GetComponent<TradeInviter>().inviterID = InviterID;
        tradePopUp.gameObject.GetComponent<TradeInviter>().inviterGender = InviterGender;
        tradePopUp.gameObject.GetComponent<TradeInviter>().inviterViewID = ViewID;
        tradePopUp.gameObject.GetComponent<TradeInviter>().inviterName = inviterName;

        StartCoroutine(DoFade(cg, TradeInvite));
        yield return null;
    }

    /// <summary>
    /// Moves the popup under the active lobby HUD, sets its text and position, holds it fully
    /// visible for 3.5 seconds, and then fades it out. The popup stays active at alpha 0
    /// afterwards.
    /// </summary>
    IEnumerator DoFade(CanvasGroup cg, string tradeText)
    {
        // Reparenting and text setup happen only while this listener still has a child.
        if (transform.childCount > 0)
        {
            tradePopUp.transform.SetParent(UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel").transform);
            tradePopUp.transform.localScale = new Vector3(1, 1, 1);
            tradePopUp.transform.GetChild(0).GetComponent<Text>().text = tradeText;
            tradePopUp.transform.localPosition = new Vector3(320, 52, 212);

            tradePopUp.gameObject.SetActive(true);
        }
        yield return new WaitForSeconds(3.5f);

        while (cg.alpha > 0)
        {
            if (cg.gameObject != null)
            {
                // Each step subtracts one frame's deltaTime and then waits 0.03 seconds, so how
                // long the fade takes depends on the frame rate.
                cg.alpha -= Time.deltaTime;
                yield return new WaitForSeconds(0.03f);
            }
        }

        yield return new WaitForSeconds(5);
    }

    /// <summary>
    /// Variant of DoFade: it finds the HUD by object name rather than through UIScreenManager and
    /// starts fading at once without the 3.5-second hold. After a final 5-second wait it
    /// deactivates the popup.
    /// </summary>
    IEnumerator DoFadev2(CanvasGroup cg, string tradeText)
    {
        if (transform.childCount > 0)
        {
            tradePopUp.transform.SetParent(GameObject.Find("LobbyHUDPanel").transform);
            tradePopUp.transform.localScale = new Vector3(1, 1, 1);
            tradePopUp.transform.localPosition = new Vector3(320, 52, 212);
        }

        tradePopUp.gameObject.SetActive(true);
        tradePopUp.transform.GetChild(0).GetComponent<Text>().text = tradeText;

        while (cg.alpha > 0)
        {
            // Fades at half the rate of DoFade. For example, a deltaTime of 0.02 removes 0.01
            // alpha per step.
            cg.alpha -= Time.deltaTime / 2.0f;
            yield return new WaitForSeconds(.05f);
        }
        
        yield return new WaitForSeconds(5);
        // Sets alpha to exactly 0 and deactivates the popup, so it stays hidden until
        // SetTradeInvite makes it opaque again.
        cg.alpha = 0;
        tradePopUp.gameObject.SetActive(false);
    }
    #endregion
}
