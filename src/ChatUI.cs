/*
 * Runs the game's chat and party messaging over a Socket.IO connection and keeps a single instance
 * alive across scene loads. Start launches SetupConnection, which registers handlers for chat,
 * party, guild and online events and repeats USER_CONNECT until CheckIfImOnline sees an OK reply.
 * Incoming chat goes through ChatEvt, which filters by the receiver prefix and passes matches to
 * Convert. Outgoing text is read from touch keyboards in Update and sent by the SendMessage
 * family. The party handlers keep GameInformation's parallel member lists in step, refresh
 * whichever lobby or world-map screen is open, and hand over leadership when the first entry of
 * partyMyNumberCheck is the local player.
 */
using UnityEngine;
using System.Collections;
using SocketIO;
using System.Collections.Generic;
using System.Linq;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

public class ChatUI : MonoBehaviour {
    /// <summary>
    /// Sender value that marks drop notices in the polled channel feed. LoadChannelMessagesDB
    /// compares the first field of each reply with it, and lets such a notice repeat when only its
    /// time differs from the last listed one.
    /// </summary>
    public static string DropGSMessage = "0";
    /// <summary>
    /// The one live instance, set in Awake. NewPartyMember emits through chatUi.socket rather than
    /// through its own field, so this reference must point at the connected component.
    /// </summary>
    public static ChatUI chatUi;

    public bool OpenChatBox = false;
    /// <summary>
    /// Static, so it survives scene loads. Awake forces isToLarge and isShow back to true whenever
    /// isToLarge was found false.
    /// </summary>
    public static bool isToLarge = true;

    public static string ShowHideBtn = "Hide";
    public static string pickChannel = "Channel1";

    public static GameObject ShowDpad;
    public static GameObject ShowAutoPlay;

    /// <summary>
    /// Update uses this to pick which screen zone blocks world touches: the lower middle panel when
    /// true, the right side when false.
    /// </summary>
    public static bool isShow = true;

    /// <summary>
    /// Each add method sets the y of its scroll positions to positive infinity. The GUI scroll view
    /// clamps that to the bottom, so the newest line stays in view.
    /// </summary>
    private Vector2 scrollPosition = Vector2.zero;
    private Vector2 scrollPosition1 = Vector2.zero;
    private Vector2 scrollPositionPm1 = Vector2.zero;
    private Vector2 scrollPositionSystem = Vector2.zero;
    private Vector2 scrollPositionParty = Vector2.zero;
    private Vector2 scrollPositionWorld = Vector2.zero;

    public Vector2 scrollPosition1_small = Vector2.zero;
    private Vector2 scrollPositionSystem_small = Vector2.zero;
    private Vector2 scrollPositionParty_small = Vector2.zero;
    private Vector2 scrollPositionWorld_small = Vector2.zero;
    private Vector2[] scrollPositionPrivate_small;

    public string InputMessage = string.Empty;
    public string ToChatPlayer = string.Empty;
    public string AllTextField = string.Empty;

    private string NotiMsgs  = string.Empty;
    private string LootNoti = string.Empty;

    private string LootMsgToSplit = string.Empty;
    private string SystemLootName = "Notice";
    private string partyCode = "xP@rty01";
    private string otherChannelChat = string.Empty;

    public bool isWhisper = false;
    public bool isAbleToTouchObject = false;
    private bool isEnterName = false;
    private bool isEnterMessage = false;

    public string hash;
    private string securehash;

    /// <summary>
    /// Each list is trimmed to its 25 newest entries by its own add method: Convert for Msgs,
    /// PrivateMessageConvert for PrivMsg, and SystemMessages, PartyMessages and WorldMessages for
    /// the others.
    /// </summary>
    public List<ChatMessage> Msgs = new List<ChatMessage>();
    public List<ChatMessage> PrivMsg = new List<ChatMessage>();
    public List<ChatMessage> SystemMsg = new List<ChatMessage>();
    public List<ChatMessage> PartyMsg = new List<ChatMessage>();
    public List<ChatMessage> WorldChatMsg = new List<ChatMessage>();

    public List<ChatMessage> PrivMsg1 = new List<ChatMessage>();
    public List<ChatMessage> PrivMsg2 = new List<ChatMessage>();
    public List<ChatMessage> PrivMsg3 = new List<ChatMessage>();
    public List<ChatMessage> PrivMsg4 = new List<ChatMessage>();
    public List<ChatMessage> PrivMsg5 = new List<ChatMessage>();

    /// <summary>
    /// Read from GameInformation.FinalUsername once, when the component is created, so a later
    /// change of name does not reach it. Update compares it with the sender of the last listed
    /// message to drop a repeated send.
    /// </summary>
    private string SenderId = GameInformation.FinalUsername;
    /// <summary>
    /// Used as sender names for the placeholder private entries that SendPrivateMessageDB adds when
    /// the server answers with code 5 or code 1.
    /// </summary>
    private string PlayerOfflineSystemMsg = "SystemOffline";
    private string GSMesseage = "SystemNotExist";
    private string MsgSender = string.Empty;
    public string RecieverName = string.Empty;

    /// <summary>
    /// keyboard carries general and party chat. privkeyboaord carries either a whisper target name
    /// or the whisper text, chosen by isEnterName and isEnterMessage. Update handles each keyboard
    /// once it reports done with non-empty text, then drops the reference.
    /// </summary>
    public TouchScreenKeyboard keyboard;
    public TouchScreenKeyboard privkeyboaord;
    public TouchScreenKeyboard enternamekeyboard;

    public GUISkin GUIChatSkin;
    public GUISkin minimizeButtonSkin;

    /// <summary>
    /// While true, neither zone test in Update matches, so every press sets isAbleToTouchObject to
    /// true.
    /// </summary>
    public bool hideChatUI = true;

    public static string SendMessage_url;
    public static string PrivateMessageCatch_url;

    private string Send_ChatRepPoints_URL = "https://game-server.example/DatabasePhp/ChatFolder/Chat_ReputationPoints.php";

    /// <summary>
    /// Update sets this to 4 after a whisper keyboard closes, which is the same value as
    /// ChatChannel.Whisper.
    /// </summary>
    public int tabChannel = 1;

    public enum ChatChannel { All = 1, Party = 2, Whisper = 4 }

    private GUIStyle style;

    string[] SplitMsg;
    string[] LootMsgSplitter;
    string[] LootCatcher;

    public static int MainChatPanelDepth = 0;
    public static bool isOpenMsgTrade = false;

    Rect Marquee;
    Rect MarqBtn;

    private string LoadGlobalMsg_url = "https://game-server.example/DatabasePhp/ChatFolder/ReceiveMessage.php";
    /// <summary>
    /// Cleared while LoadChannelMessagesDB has a request in flight and set again after the reply is
    /// handled. isPrivateChatPassed does the same for LoadPrivateMessagesDB.
    /// </summary>
    public bool isLoadChannelPassed = true;
    public bool isPrivateChatPassed = true;

    public string tab1 = "All";

    string tab3 = "Whisper";

    string SenderName = string.Empty;
    string SenderMessage = string.Empty;
    string MessageTime = string.Empty;
    public string getActiveTab = string.Empty;

    /// <summary>
    /// color codes
    /// </summary>
    string colorText = "<color=#ffffff>";

    ComboBox comboBoxControl_Players;
    public List<string> toChatPayerList = new List<string>();
    GUIStyle styleplayerList = new GUIStyle();

    /// <summary>
    /// Payload of every USER_CONNECT emit. SetupConnection fills it once, and both the retry loop
    /// and CheckIfImOnline send it again unchanged.
    /// </summary>
    Dictionary<string, string> char_data = new Dictionary<string, string>();
    /// <summary>
    /// Move state for each party member, keyed by name. PartyMemeberMoveScene writes it, and the
    /// leave and disconnect handlers prune or clear it.
    /// </summary>
    public Dictionary<string, Memberdata> partyMemberState = new Dictionary<string, Memberdata>();

    string sys_online;
    /// <summary>
    /// One dictionary reused by every send method. A key set by one call, such as partyid or ch,
    /// stays in it and goes out with later payloads until it is overwritten.
    /// </summary>
    Dictionary<string, string> msg = new Dictionary<string, string>();
    Dictionary<string, string> isPlaying = new Dictionary<string, string>();
    Dictionary<string, string> giveMyStatToNewMember = new Dictionary<string, string>();
    Dictionary<string, string> PartyMember_Stats = new Dictionary<string, string>();
    Dictionary<string, string> PartyMemberLeft_Stats = new Dictionary<string, string>();
    Dictionary<string, string> PartyMember_isDC = new Dictionary<string, string>();
    Dictionary<string, string> PartyMember_Location = new Dictionary<string, string>();
    Dictionary<string, string> data = new Dictionary<string, string>();

    public SocketIOComponent socket;
    public bool isSocketConnected;

    JSONObject Json_MoveData;
    JSONObject Json_PartyInviter;
    JSONObject Json_InviterLevel;
    JSONObject Json_PartyID;
    JSONObject Json_PartyInviter_ID;
    JSONObject Json_PartyInviter_Gender;
    JSONObject Json_FriendInvited;
    JSONObject Json_FriendLoc;
    JSONObject Json_newMember_name;
    JSONObject Json_newMember_level;
    JSONObject Json_newMember_hp;
    JSONObject Json_newMember_mp;
    JSONObject Json_newMember_gender;
    JSONObject Json_Member_name;
    JSONObject Json_Member_level;
    JSONObject Json_Member_hp;
    JSONObject Json_Member_mp;
    JSONObject Json_Member_gender;
    JSONObject Json_MemberLeft_name;
    JSONObject Json_MemberLeft_chargen;
    JSONObject Json_MemberDC_name;
    JSONObject Json_MemberLoc_name;
    JSONObject Json_MemberLoc_gender;
    JSONObject Json_MemberLoc_Loc;
    JSONObject Json_MemberLoc_Stage;
    private string privateCharErrorHandler;
    private string partyChatErrorHandler;

    private JSONObject Json_time;
    private JSONObject Json_sender;
    private JSONObject Json_reciever;
    private JSONObject Json_message;

    private string Reciever;

    public Rect TestRect;

    private int iiii;
    /// <summary>
    /// Frame counter for the online-status ping in Update.
    /// </summary>
    private int OnLineTime;
    public float _WIDTH;
    public float _HEIGHT;
    private ChatMessage smallChatMsg;
    public string SceneNameTemp = string.Empty;

    [SerializeField]
    private ConnectionErrorScreen errorPanel;
    public ConnectionErrorScreen ErrorPanel {
        get { return errorPanel; }
    }

    /// <summary>
    /// Number is the move code read in PartyMemeberMoveScene: -1 disconnected, 1 still in the
    /// middle, 2 moving to the next stage, 3 back to town. state keeps the raw stageNumber text,
    /// either "0" or plus-separated fields.
    /// </summary>
    public class Memberdata
    {
        public int Number;
        public string state;

        public Memberdata(int number, string data)
        {
            Number = number;
            state = data;
        }
    }

    /// <summary>
    /// Subscribes ChatEvt to the event named by GameInformation.currentChannel. The isChatOn flag
    /// stops a second call from adding a duplicate handler until DisconnectFromChannel clears it.
    /// </summary>
    public void SetupChannel()
    {
        if (!GameInformation.isChatOn)
        {
            GameInformation.isChatOn = true;
            socket.On(GameInformation.currentChannel, this.ChatEvt);
        }
    }

    /// <summary>
    /// Must run while currentChannel still names the joined channel. Off unsubscribes from whatever
    /// name currentChannel holds at the moment of the call.
    /// </summary>
    public void DisconnectFromChannel()
    {
        GameInformation.isChatOn = false;
        socket.Off(GameInformation.currentChannel, this.ChatEvt);
    }

    /// <summary>
    /// Started from Start. It waits one second, registers every socket handler, and announces the
    /// character with USER_CONNECT. An exception during registration is shown in the dynamic error
    /// panel, and the coroutine still goes on to the retry loop below.
    /// </summary>
    public IEnumerator SetupConnection()
    {
        yield return new WaitForSeconds(1f);

        try
        {
            socket.On("PUSH_ONLINE", CheckIfImOnline);

            char_data["name"] = GameInformation.FinalUsername;
            char_data["level"] = GameInformation.PlayerLevel.ToString();
            char_data["reputation"] = GameInformation.PlayerReputationPoints.ToString();

            WWW onlineStatusRequest = new WWW("https://game-server.example/DatabasePhp/UpdatePlayerStatus/UpdatePlayerCheckStatusOnline.php");
            // First announcement of this character. The server's PUSH_ONLINE answer is handled by
            // CheckIfImOnline, registered just above, which sets isSocketConnected on success.
            socket.Emit("USER_CONNECT", new JSONObject(char_data));
            
            // Several event names, including SPREDMSG, PARTY_CHAT, GET_PARTYMSG and the guild
            // events, all route to ChatEvt. ChatEvt tells them apart only by the receiver prefix
            // inside the payload.
            socket.On("SPREDMSG", ChatEvt);
            
            socket.On("PLAYING_DUNGEON", Friend_InviteParty);
            socket.On("INVITE", PartyInvite);
            socket.On("NEW_PARTY_MEMBER", NewPartyMember);
            socket.On("PARTY", PartyStats);
            socket.On("LEFT_MEMBER", PartyMember_Left);
            socket.On("ISMY_PARTYMEMBER_DC", CheckIf_myPartyMember);
            socket.On("PARTYMEMBER_LOC", PartyMember_StageLoc);
            socket.On("PARTY_CHAT", ChatEvt);
            socket.On("GET_PARTYMSG", ChatEvt);
            socket.On("ADVENTURE_MEMBER_STATE", PartyMemeberMoveScene);

            socket.On("GUILD_SENDMSG", ChatEvt);
            socket.On("GET_GUILDMSG", ChatEvt);
        }
        catch (System.Exception ex)
        {
            UIScreenManager.Instance.Show("DynamicErrorPanel");
            DynamicErrorScreen errorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            errorScreen.InitializeMessage(ex.Message);
        }

        yield return new WaitForSeconds(2.5f);

        // Sends USER_CONNECT again every 2.5 seconds until CheckIfImOnline sees an OK reply.
        // GameInformation.isConnectedToSocket is set only after that happens.
        while (!isSocketConnected)
        {
            socket.Emit("USER_CONNECT", new JSONObject(char_data));
            yield return new WaitForSeconds(2.5f);
        }

        GameInformation.isConnectedToSocket = true;
    }

    /// <summary>
    /// Handles ADVENTURE_MEMBER_STATE. It records the reporting member's move code and stage text,
    /// then scans every stored member to set the entry flags and the next stage. It ends by raising
    /// LoadPartyStage. With no party ID and no members, the flags are simply reset and the stored
    /// states are cleared.
    /// </summary>
    public void PartyMemeberMoveScene(SocketIOEvent obj)
    {
        //only original party
        if(string.IsNullOrEmpty(GameInformation.PartyID) && GameInformation.partyMembersName.Count <= 0)
        {
            // Solo case: entry flags go back to their defaults and no member state is kept.
            GameInformation.Entry = false;
            GameInformation.WorldMapNumber = 1;
            GameInformation.Entry = false;
            GameInformation.EntryImpossible = false;
            GameInformation.WaitEntry = false;

            partyMemberState = new Dictionary<string, Memberdata>();

            return;
        }

        GameInformation.WaitEntry = false;

        //get party member moveto server state 
        for (int i = 0; i < obj.data.keys.Count; i++)
        {
            // Each pass reads the same name, state and stageNumber fields, so the loop leaves a
            // single entry for that member. A state that is not a number skips the update.
            string member = obj.data["name"].ToString().Replace("\"", string.Empty);

            int memberNumber;
            if (!int.TryParse(obj.data["state"].ToString().Replace("\"", string.Empty), out memberNumber))
            {
                continue;
            }

            if (partyMemberState.ContainsKey(member) == true)
            {
                partyMemberState[member].Number = memberNumber;
                partyMemberState[member].state = obj.data["stageNumber"].ToString().Replace("\"", string.Empty);
            }
            else
            {
                partyMemberState.Add(member, new Memberdata(memberNumber, obj.data["stageNumber"].ToString().Replace("\"", string.Empty)));
            }
        }

        // The room, map number and entry flags are reset before the scan, so the cases below only
        // override these defaults.
        GameInformation.currentRoom = PhotonNetwork.room.name;
        GameInformation.Entry = false;
        GameInformation.WorldMapNumber = 1;
        GameInformation.Entry = false;
        GameInformation.EntryImpossible = false;
        GameInformation.WaitEntry = false;

        // middleOut records that some member chose town (code 3). Once it is set, a later code 1
        // no longer switches back to waiting, but a code 3 that follows a code 1 still overrides
        // it. The outcome therefore depends on the order in which the dictionary is enumerated.
        bool middleOut = false;
        List<string> DCpeople = null;
        foreach (var Member in partyMemberState)
        {
            switch (Member.Value.Number)
            {
                //there is not memebr, disconnect party member 
                case -1:
                    if (DCpeople == null)
                    {
                        DCpeople = new List<string>();
                    }
                    DCpeople.Add(Member.Key);
                    break;

                //some leftmemebr is in the middle
                case 1:
                    if (!middleOut)
                    {
                        GameInformation.WaitEntry = true;
                        GameInformation.EntryImpossible = false;
                        GameInformation.Entry = false;
                    }
                    break;

                //goto next stage
                case 2:
                    // Entry is raised only outside the Forest and WorldMap scenes.
                    if (GameInformation.SceneName != "Forest" && GameInformation.SceneName != "WorldMap")
                    {
                        GameInformation.Entry = true;
                    }

                    //update next stage
                    if (!Member.Value.state.Equals("0"))
                    {
                        // A state of "5+Dungeon-2+3" gives StageAvailable 5, currentRoom "Dungeon"
                        // and WorldMapNumber 3. Fewer than three parts, or a first or third part
                        // that is not a number, leaves the defaults set above.
                        string[] data = Member.Value.state.Split('+');
                        int stageAvailable, worldMapNumber;
                        if (data.Length > 2 && int.TryParse(data[0], out stageAvailable) && int.TryParse(data[2], out worldMapNumber))
                        {
                            GameInformation.StageAvailable = stageAvailable;
                            GameInformation.currentRoom = data[1].Split('-')[0];
                            GameInformation.WorldMapNumber = worldMapNumber;
                        }
                    }

                    // Returns at the first code-2 member, so disconnected members collected before
                    // this point are not removed on this path.
                    GameInformation.LoadPartyStage = true;
                    return;

                //go back town
                case 3:
                    middleOut = true;
                    GameInformation.EntryImpossible = true;
                    GameInformation.WaitEntry = false;
                    GameInformation.Entry = false;
                    break;
            }
        }

        // Disconnected members are removed after the loop, because a Dictionary cannot be modified
        // while it is being enumerated.
        if (DCpeople != null)
        {
            for (int i = 0; i < DCpeople.Count; i++)
            {
                partyMemberState.Remove(DCpeople[i]);
            }
        }
        GameInformation.LoadPartyStage = true;
    }

    private void PartyInvite(SocketIOEvent Invite)
    {
        try
        {
            // idnum carries comma-separated ids: the first is passed on as this player's viewer id
            // and the second becomes partyMasterViewID. Too few parts or text that is not a number
            // throws into the catch, which shows the message in the error panel.
            Json_PartyInviter = Invite.data["name"];
            Json_InviterLevel = Invite.data["level"];
            Json_PartyID = Invite.data["partyID"];
            Json_PartyInviter_ID = Invite.data["idnum"];
            Json_PartyInviter_Gender = Invite.data["chargen"];

            string[] idnum_viewid_AccID = Json_PartyInviter_ID.ToString().Replace("\"", string.Empty).Split(',');
            string PartyInviter = Json_PartyInviter.ToString().Replace("\"", string.Empty) + "(" + Localization.Localize("Lvl.") + Json_InviterLevel.ToString().Replace("\"", string.Empty) + ") " + Localization.Localize("has invited you to a party");

            int my_viewer_id = int.Parse(idnum_viewid_AccID[0]);
            GameInformation.partyMasterViewID = int.Parse(idnum_viewid_AccID[1]);
            int partyInviter_gender = int.Parse(Json_PartyInviter_Gender.ToString().Replace("\"", string.Empty));

            int partyID = int.Parse(Json_PartyID.ToString().Replace("\"", string.Empty));
            
            // In Forest the invite is not shown. Instead an IS_PLAYING event is emitted carrying
            // the map, the inviter and this player's name.
            if (GameInformation.SceneName == "Forest")
            {
                isPlaying = new Dictionary<string, string>();
                isPlaying["map"] = GameInformation.SceneName;
                isPlaying["inviter"] = Json_PartyInviter.ToString().Replace("\"", string.Empty);
                isPlaying["friend"] = GameInformation.FinalUsername;
                socket.Emit("IS_PLAYING", new JSONObject(isPlaying), ErrorHandlingMessage_Party);
            }
            else
            {
                // Needs an active object named PartyInviteNotification with a PartyListener
                // component. If either is missing, the failure falls into the catch below. The
                // last two arguments are fixed at 0.
                StartCoroutine(GameObject.Find("PartyInviteNotification").gameObject.GetComponent<PartyListener>().SetPartyInvite(PartyInviter, my_viewer_id, partyInviter_gender, partyID, Json_PartyInviter.ToString().Replace("\"", string.Empty), 0, 0));
            }
        }
        catch (System.Exception ex)
        {
            UIScreenManager.Instance.Show("DynamicErrorPanel");
            DynamicErrorScreen errorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            errorScreen.InitializeMessage(ex.Message);
        }
    }

    private void Friend_InviteParty(SocketIOEvent Friend)
    {
        try
        {
            // Handles PLAYING_DUNGEON by showing the named player as busy in the dynamic error
            // panel.
            Json_FriendInvited = Friend.data["name"];
            Json_FriendLoc = Friend.data["loc"];

            string InvitedFriend = Json_FriendInvited.ToString().Replace("\"", string.Empty);
            string InvFriendLoc = Json_FriendLoc.ToString().Replace("\"", string.Empty);

            UIScreenManager.Instance.Show("DynamicErrorPanel");
            DynamicErrorScreen errorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            errorScreen.InitializeMessage(InvitedFriend + " " + Localization.Localize("is playing."));
        }
        catch (System.Exception ex)
        {
            UIScreenManager.Instance.Show("DynamicErrorPanel");
            DynamicErrorScreen errorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            errorScreen.InitializeMessage(ex.Message);
        }
    }

    private void NewPartyMember(SocketIOEvent NewMember)
    {
        // Handles NEW_PARTY_MEMBER. It parses the newcomer, appends the newcomer to every parallel
        // party list, refreshes any open party screen, and answers with this player's own stats.
        // There is no try/catch here, so a missing field throws to the socket dispatcher.
        Json_newMember_name = NewMember.data["name"];
        Json_newMember_level = NewMember.data["level"];
        Json_newMember_hp = NewMember.data["hp"];
        Json_newMember_mp = NewMember.data["mp"];
        Json_newMember_gender = NewMember.data["gender"];

        string char_name = Json_newMember_name.ToString().Replace("\"", string.Empty);
        // The event for this player's own join is ignored.
        if (GameInformation.FinalUsername.Equals(Json_newMember_name.ToString().Replace("\"", string.Empty)))
        {
            return;
        }

        // gender packs four comma-separated values, for example "2,5501,1001,3": gender, member
        // id, Photon view id and actor id. Fewer than four parts, or an id that is not a number,
        // drops the event.
        string[] new_member_id = Json_newMember_gender.ToString().Replace("\"", string.Empty).Split(',');

        int memberID, memberViewID, memberActID;
        if (new_member_id.Length < 4
            || !int.TryParse(new_member_id[1], out memberID)
            || !int.TryParse(new_member_id[2], out memberViewID)
            || !int.TryParse(new_member_id[3], out memberActID))
        {
            return;
        }
        
        // A member id already in partyMembersID drops the event, so a repeated join does not add a
        // second row.
        bool overlap = false;
        GameInformation.partyMembersID.ForEach(id =>
        {
            if (id == memberID)
            {
                overlap = true;
            }
        });

        if (overlap) {
            return;
        }

        if (!GameInformation.partyMembersID.Equals(memberID))
        {
            // All parallel lists grow in the same order, so one index names the same member in
            // each list. The name is appended to the end of partyMyNumberCheck, whereas PartyStats
            // inserts it at the front.
            GameInformation.partyMembersName.Add(Json_newMember_name.ToString().Replace("\"", string.Empty));
            GameInformation.partyMembersGender.Add(new_member_id[0]);
            GameInformation.partyMembersID.Add(memberID);
            GameInformation.partyViewID.Add(memberViewID);
            GameInformation.partyMembersActID.Add(memberActID);
            GameInformation.partyMembersHP.Add(Json_newMember_hp.ToString().Replace("\"", string.Empty));
            GameInformation.partyMembersMP.Add(Json_newMember_mp.ToString().Replace("\"", string.Empty));
            GameInformation.partyMembersLevel.Add(Json_newMember_level.ToString().Replace("\"", string.Empty));
            GameInformation.partyMyNumberCheck.Add(Json_newMember_name.ToString().Replace("\"", string.Empty));

            // Only screens that are currently active are refreshed. In Lobby both the HUD party
            // view and the party management list are checked for null first.
            if (GameInformation.SceneName == "Lobby")
            {
                LobbyHUDScreen LobbyPanelInstance = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
                if (LobbyPanelInstance != null)
                {
                    LobbyPanelInstance.m_PartyView.gameObject.SetActive(true);
                    LobbyPanelInstance.m_PartyView.DataUpdate();
                }

                PartyMemberDetailScreen partyListInstance = UIScreenManager.Instance.GetActiveScreen("Partymanagement") as PartyMemberDetailScreen;
                if (partyListInstance != null)
                {
                    partyListInstance.DisplayPartyMembers();
                }
            }
            else if (GameInformation.SceneName == "WorldMap")
            {
                WorldMapStartScreen worldMapStartScreen = UIScreenManager.Instance.GetActiveScreen("WorldMapStartPanel") as WorldMapStartScreen;
                worldMapStartScreen.CheckForPartyMembers();
            }

            // Replies with this player's own stats. The gender field is packed in the same
            // four-part form that this method and PartyStats parse, master is "1" for the master
            // and "0" otherwise, and place is always "1".
            giveMyStatToNewMember["partyid"] = GameInformation.PartyID;
            giveMyStatToNewMember["name"] = GameInformation.FinalUsername;
            giveMyStatToNewMember["level"] = GameInformation.PlayerLevel.ToString();
            giveMyStatToNewMember["hp"] = GameInformation.MaxHp.ToString();
            giveMyStatToNewMember["mp"] = GameInformation.MaxMp.ToString();
            giveMyStatToNewMember["curhp"] = GameInformation.CurHp.ToString();
            giveMyStatToNewMember["curmp"] = GameInformation.CurMp.ToString();
            giveMyStatToNewMember["gender"] = GameInformation.CharacterPlayer.ToString() + "," + GameInformation.UserIDRandNumber + "," + GameInformation.MyPhotonView.viewID + "," + PhotonNetwork.player.ID;
            if (GameInformation.ePartyMaster == GameInformation.E_PARTYMASTER.E_MASTER)
            {
                giveMyStatToNewMember["master"] = "1";//MASTER
            }
            else
            {
                giveMyStatToNewMember["master"] = "0";//SLAVE
            }

            giveMyStatToNewMember["place"] = "1";

            chatUi.socket.Emit("PASS_TOMYPARTY_STATS", new JSONObject(giveMyStatToNewMember));
        }
    }

    private void PartyStats(SocketIOEvent PartyMember)
    {
        // Handles PARTY events, which carry an existing member's stats. It uses the same parsing,
        // duplicate check and list appends as NewPartyMember, and refreshes the HUD in Lobby or
        // Forest.
        Json_Member_name = PartyMember.data["name"];
        Json_Member_level = PartyMember.data["level"];
        Json_Member_hp = PartyMember.data["hp"];
        Json_Member_mp = PartyMember.data["mp"];
        Json_Member_gender = PartyMember.data["gender"];

        string[] new_member_id = Json_Member_gender.ToString().Replace("\"", string.Empty).Split(',');

        int memberID, memberViewID, memberActID;
        if (new_member_id.Length < 4
            || !int.TryParse(new_member_id[1], out memberID)
            || !int.TryParse(new_member_id[2], out memberViewID)
            || !int.TryParse(new_member_id[3], out memberActID))
        {
            return;
        }

        bool overlap = false;
        GameInformation.partyMembersID.ForEach(id =>
        {
            if (id == memberID)
            {
                overlap = true;
            }
        });

        if (overlap)
        {
            return;
        }

        if (!GameInformation.partyMembersID.Equals(memberID))
        {
            GameInformation.partyMembersName.Add(Json_Member_name.ToString().Replace("\"", string.Empty));
            GameInformation.partyMembersHP.Add(Json_Member_hp.ToString().Replace("\"", string.Empty));
            GameInformation.partyMembersGender.Add(new_member_id[0]);
            GameInformation.partyMembersID.Add(memberID);
            GameInformation.partyViewID.Add(memberViewID);
            GameInformation.partyMembersActID.Add(memberActID);
            GameInformation.partyMembersMP.Add(Json_Member_mp.ToString().Replace("\"", string.Empty));
            GameInformation.partyMembersLevel.Add(Json_Member_level.ToString().Replace("\"", string.Empty));
            // Inserting at index 0 puts this member first in partyMyNumberCheck. PartyMember_Left
            // and CheckIf_myPartyMember treat whoever is at index 0 as the master once someone
            // leaves.
            GameInformation.partyMyNumberCheck.Insert(0, Json_Member_name.ToString().Replace("\"", string.Empty));
            
            if (GameInformation.SceneName == "Lobby" || GameInformation.SceneName == "Forest")
            {
                LobbyHUDScreen LobbyPanelInstance = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
                if (LobbyPanelInstance != null)
                {
                    LobbyPanelInstance.m_PartyView.gameObject.SetActive(true);
                    LobbyPanelInstance.m_PartyView.DataUpdate();
                }
            }
        }
    }

    private void PartyMember_Left(SocketIOEvent PartyMember_Left)
    {
        // Handles LEFT_MEMBER. It drops the named member from every party list, passes mastership
        // on if this player is now first, refreshes the open screens, and resets the party when
        // nobody remains. Any exception is shown in the dynamic error panel.
        PartyMemberDetailScreen party = UIScreenManager.Instance.GetActiveScreen("Partymanagement") as PartyMemberDetailScreen;

        try
        {
            Json_MemberLeft_name = PartyMember_Left.data["name"];
            Json_MemberLeft_chargen = PartyMember_Left.data["chargen"];

            string partyName_left = Json_MemberLeft_name.ToString().Replace("\"", string.Empty);

            // Names that are not in the party are ignored.
            if (GameInformation.partyMembersName.FindIndex(x => x.Equals(partyName_left)) != (-1))
            {
                // partyMembersName is cut last, because every other removal looks up its index by
                // name. partyMyNumberCheck is removed by value instead.
                GameInformation.partyMembersGender.RemoveAt(GameInformation.partyMembersName.IndexOf(partyName_left));
                GameInformation.partyMembersHP.RemoveAt(GameInformation.partyMembersName.IndexOf(partyName_left));
                GameInformation.partyMembersMP.RemoveAt(GameInformation.partyMembersName.IndexOf(partyName_left));
                GameInformation.partyMembersLevel.RemoveAt(GameInformation.partyMembersName.IndexOf(partyName_left));
                GameInformation.partyMyNumberCheck.Remove(partyName_left);
                GameInformation.partyMembersID.RemoveAt(GameInformation.partyMembersName.IndexOf(partyName_left));
                GameInformation.partyViewID.RemoveAt(GameInformation.partyMembersName.IndexOf(partyName_left));
                GameInformation.partyMembersActID.RemoveAt(GameInformation.partyMembersName.IndexOf(partyName_left));
                GameInformation.partyMembersName.RemoveAt(GameInformation.partyMembersName.IndexOf(partyName_left));
                
                partyMemberState.Remove(partyName_left);

                string messageBoxContent = string.Empty;
                bool middleOut = false;
                // If this player now heads partyMyNumberCheck, it takes mastership and tells the
                // others with a buffered RPC, so players joining the room later still receive it.
                // middleOut marks that the role changed hands here rather than already being held.
                if (GameInformation.partyMyNumberCheck[0] == GameInformation.FinalUsername)
                {
                    if (GameInformation.ePartyMaster != GameInformation.E_PARTYMASTER.E_MASTER)
                    {
                        middleOut = true;
                    }

                    GameInformation.ePartyMaster = GameInformation.E_PARTYMASTER.E_MASTER;
                    GameInformation.MyPhotonView.RPC("PartyMasterChangeRPC", PhotonTargets.OthersBuffered,
                        GameInformation.UserIDRandNumber,
                        GameInformation.MyPhotonView.viewID,
                        (GameInformation.FinalUsername));

                    // In WorldMap this player's avatar is spawned again on every client, with the
                    // current equipment atlas names, as a buffered call.
                    if (GameInformation.SceneName == "WorldMap")
                    {
                        GameInformation.MyPhotonView.RPC("WorldMapStageIntantiatePlayer", PhotonTargets.AllBuffered,
                            GameInformation.CharacterPlayer,
                            GameInformation.ShortAtlas.name,
                            GameInformation.ShirtAtlas.name,
                            GameInformation.GlovestAtlas.name,
                            GameInformation.BootsAtlas.name,
                            GameInformation.SwordAtlas.name,
                            GameInformation.HairAtlas.name,
                            GameInformation.FaceAtlas.name);
                    }
                }

                string contents = partyName_left + " " + Localization.Localize("has left the party.");

                // In Lobby an empty party closes the management screen, hides the HUD party view
                // and clears PartyID. Otherwise both views are redrawn.
                if (GameInformation.SceneName == "Lobby")
                {
                    if (GameInformation.partyMembersName.Count < 1)
                    {
                        if (party != null)
                        {
                            party.OnCloseButtonClick();
                        }

                        LobbyHUDScreen LobbyPanelInstance = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
                        if (LobbyPanelInstance != null)
                        {
                            LobbyPanelInstance.m_PartyView.gameObject.SetActive(false);
                        }

                        GameInformation.PartyID = string.Empty;
                    }
                    else
                    {
                        if (party != null)
                        {
                            party.DisplayPartyMembers();
                        }

                        LobbyHUDScreen LobbyPanelInstance = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
                        if (LobbyPanelInstance != null)
                        {
                            LobbyPanelInstance.m_PartyView.gameObject.SetActive(true);
                            LobbyPanelInstance.m_PartyView.DataUpdate();
                        }
                    }
                }
                else if (GameInformation.SceneName == "Forest")
                {

                }
                else if (GameInformation.SceneName == "WorldMap")
                {
                    WorldMapStartScreen worldMapStartScreen = UIScreenManager.Instance.GetActiveScreen("WorldMapStartPanel") as WorldMapStartScreen;
                    if(worldMapStartScreen != null)
                    {
                        worldMapStartScreen.CleanUpPartyMembersSlot();
                        worldMapStartScreen.CheckForPartyMembers();
                    }

                }

                // When no members are left, all party state goes back to solo defaults, including
                // the room, map number and progress, and a five-second "Party was broken" notice
                // is shown.
                if (GameInformation.partyMembersName.Count < 1)
                {
                    GameInformation.ePartyMaster = GameInformation.E_PARTYMASTER.E_NONE;
                    GameInformation.partyMyNumberCheck = new List<string>();
                    GameInformation.partyMasterID = 0;
                    GameInformation.partyMasterViewID = 0;
                    GameInformation.partyMasterName = null;
                    GameInformation.nPartyCount = 0;
                    GameInformation.Entry = false;
                    GameInformation.EntryImpossible = false;
                    GameInformation.WaitEntry = false;

                    partyMemberState = new Dictionary<string, Memberdata>();
                    GameInformation.StageAvailable = 0;
                    GameInformation.currentRoom = PhotonNetwork.room.name;
                    GameInformation.WorldMapNumber = 1;
                    GameInformation.ProgressRate = 0;

                    TopNotificationManager.Instance.TopNotificationPanel.Initialize(Localization.Localize("Party was broken"));
                    TopNotificationManager.Instance.TopNotificationPanel.ShowTopNotification();
                    TopNotificationManager.Instance.TopNotificationPanel.HideTopNotification(5.0f);
                }

                // Only the master forwards the leave message, by RPC, to each remaining member's
                // actor. When middleOut is set, a fixed suffix naming this player is appended. The
                // top notice is set up again once per member, so it repeats the same text.
                if (GameInformation.ePartyMaster == GameInformation.E_PARTYMASTER.E_MASTER)
                {
                    if (middleOut)
                    {
                        messageBoxContent = GameInformation.FinalUsername + "님이 파티장입니다";
                        contents += messageBoxContent;
                    }

                    for (int i = 0; i < GameInformation.partyMembersName.Count; i++)
                    {
                        GameInformation.MyPhotonView.RPC("PartyMessage", PhotonPlayer.Find(GameInformation.partyMembersActID[i]), contents);

                        TopNotificationManager.Instance.TopNotificationPanel.Initialize(contents);
                        TopNotificationManager.Instance.TopNotificationPanel.ShowTopNotification();
                        TopNotificationManager.Instance.TopNotificationPanel.HideTopNotification(5.0f);
                    }
                }
            }
        }
        catch (System.Exception ex)
        {
            UIScreenManager.Instance.Show("DynamicErrorPanel");
            DynamicErrorScreen errorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            errorScreen.InitializeMessage(ex.Message);
        }

    }

    private void CheckIf_myPartyMember(SocketIOEvent PartyMember_isDC)
    {
        try
        {
            // Handles ISMY_PARTYMEMBER_DC for a disconnected player. It removes them from the
            // party the way PartyMember_Left does, also clears their world-map marker and stage,
            // and leaves the socket party when it empties. Either way, it drops the player from
            // the lobby listing.
            Json_MemberDC_name = PartyMember_isDC.data["name"];

            string partyName_isDC = Json_MemberDC_name.ToString().Replace("\"", string.Empty);

            if (GameInformation.partyMembersName.Contains(partyName_isDC))
            {
                // In WorldMap the dropped member's marker is removed from their stored stage,
                // unless that stage is already "-1".
                if (GameInformation.SceneName == "WorldMap" && GameInformation.partyWorldMapMembersCurrentStage[GameInformation.partyMembersName.IndexOf(partyName_isDC)] != "-1")
                {
                    var stage = int.Parse(GameInformation.partyWorldMapMembersCurrentStage[GameInformation.partyMembersName.IndexOf(partyName_isDC)]);
                    MapGenerator.Instance.RemovePartyMembersOnStage(stage, partyName_isDC);
                }

                

                //stage loc -1 
                GameInformation.partyWorldMapMembersCurrentStage[GameInformation.partyMembersName.IndexOf(partyName_isDC)] = "-1";

                //original party info REMOVE
                GameInformation.partyMembersGender.RemoveAt(GameInformation.partyMembersName.IndexOf(partyName_isDC));
                // As in PartyMember_Left, partyMembersName is removed last so that each lookup by
                // name still finds the right index.
                GameInformation.partyMembersHP.RemoveAt(GameInformation.partyMembersName.IndexOf(partyName_isDC));
                GameInformation.partyMembersMP.RemoveAt(GameInformation.partyMembersName.IndexOf(partyName_isDC));
                GameInformation.partyMembersLevel.RemoveAt(GameInformation.partyMembersName.IndexOf(partyName_isDC));
                GameInformation.partyMyNumberCheck.Remove(partyName_isDC);
                GameInformation.partyMembersID.RemoveAt(GameInformation.partyMembersName.IndexOf(partyName_isDC));
                GameInformation.partyViewID.RemoveAt(GameInformation.partyMembersName.IndexOf(partyName_isDC));
                GameInformation.partyMembersActID.RemoveAt(GameInformation.partyMembersName.IndexOf(partyName_isDC));
                GameInformation.partyMembersName.RemoveAt(GameInformation.partyMembersName.IndexOf(partyName_isDC));
                
                partyMemberState.Remove(partyName_isDC);

                string messageBoxContent = string.Empty;

                bool middleOut = false;
                // Mastership passes exactly as in PartyMember_Left, with the same buffered RPCs.
                if (GameInformation.partyMyNumberCheck[0] == GameInformation.FinalUsername)
                {
                    if(GameInformation.ePartyMaster != GameInformation.E_PARTYMASTER.E_MASTER)
                    {
                        middleOut = true;
                    }

                    GameInformation.ePartyMaster = GameInformation.E_PARTYMASTER.E_MASTER;
                    GameInformation.MyPhotonView.RPC("PartyMasterChangeRPC", 
                        PhotonTargets.OthersBuffered, 
                        GameInformation.UserIDRandNumber, 
                        GameInformation.MyPhotonView.viewID,
                        (GameInformation.FinalUsername));

                    if (GameInformation.SceneName == "WorldMap")
                    {
                        GameInformation.MyPhotonView.RPC("WorldMapStageIntantiatePlayer", PhotonTargets.AllBuffered, 
                            GameInformation.CharacterPlayer, 
                            GameInformation.ShortAtlas.name, 
                            GameInformation.ShirtAtlas.name, 
                            GameInformation.GlovestAtlas.name, 
                            GameInformation.BootsAtlas.name, 
                            GameInformation.SwordAtlas.name, 
                            GameInformation.HairAtlas.name, 
                            GameInformation.FaceAtlas.name);
                    }
                }

                string contents = partyName_isDC + " " + Localization.Localize("has left the party.");

              
                //original party info REMOVE
                partyMemberState = new Dictionary<string, Memberdata>();
                // Unlike PartyMember_Left, every member's move state is cleared here, not only the
                // dropped one, and all entry flags are reset.
                GameInformation.Entry = false;
                GameInformation.EntryImpossible = false;
                GameInformation.WaitEntry = false;

                if (GameInformation.SceneName == "Lobby")
                {
                    // An empty party in Lobby resets the master fields and progress, shows the
                    // "Party was broken" notice and leaves the socket party. PartyID is passed as
                    // it stands, since it is not cleared here.
                    if (GameInformation.partyMembersName.Count < 1)
                    {
                        LobbyHUDScreen LobbyPanelInstance = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
                        if (LobbyPanelInstance != null)
                        {
                            LobbyPanelInstance.m_PartyView.gameObject.SetActive(false);
                        }

                        PartyMemberDetailScreen party = UIScreenManager.Instance.GetActiveScreen("Partymanagement") as PartyMemberDetailScreen;
                        if (party != null)
                        {
                            party.OnCloseButtonClick();
                        }

                        GameInformation.ePartyMaster = GameInformation.E_PARTYMASTER.E_NONE;
                        GameInformation.partyMyNumberCheck = new List<string>();
                        GameInformation.partyMasterID = 0;
                        GameInformation.partyMasterViewID = 0;

                        GameInformation.nPartyCount = 0;
                        GameInformation.StageAvailable = 0;
                        GameInformation.currentRoom = PhotonNetwork.room.name;
                        GameInformation.WorldMapNumber = 1;
                        GameInformation.ProgressRate = 0;

                        TopNotificationManager.Instance.TopNotificationPanel.Initialize(Localization.Localize("Party was broken"));
                        TopNotificationManager.Instance.TopNotificationPanel.ShowTopNotification();
                        TopNotificationManager.Instance.TopNotificationPanel.HideTopNotification(5.0f);

                        StartCoroutine(this.socket.LeaveParty(GameInformation.PartyID));
                    }
                    else
                    {
                        PartyMemberDetailScreen party = UIScreenManager.Instance.GetActiveScreen("Partymanagement") as PartyMemberDetailScreen;
                        if (party != null)
                        {
                            party.DisplayPartyMembers();
                        }

                        LobbyHUDScreen LobbyPanelInstance = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
                        if (LobbyPanelInstance != null)
                        {
                            LobbyPanelInstance.m_PartyView.gameObject.SetActive(true);
                            LobbyPanelInstance.m_PartyView.DataUpdate();
                        }
                    }
                }
                else if (GameInformation.SceneName == "Forest")
                {
                    // In Forest and WorldMap an empty party only leaves. WorldMap also calls the
                    // lobby generator's LeaveParty with this player's name.
                    if (GameInformation.partyMembersName.Count < 1)
                    {
                        StartCoroutine(this.socket.LeaveParty(GameInformation.PartyID));
                    }
                }
                else if (GameInformation.SceneName == "WorldMap")
                {

                    if (GameInformation.partyMembersName.Count < 1)
                    {
                        StartCoroutine(LobbyGenerator.Instance.LeaveParty(GameInformation.PartyID, GameInformation.FinalUsername));
                        StartCoroutine(this.socket.LeaveParty(GameInformation.PartyID));
                    }

                }

                if (GameInformation.ePartyMaster == GameInformation.E_PARTYMASTER.E_MASTER)
                {
                    // Only the master forwards the message, with an English suffix when middleOut
                    // is set. The top notice repeats once per remaining member.
                    if (middleOut == true)
                    {
                        messageBoxContent = GameInformation.FinalUsername + " is party master";
                        contents += messageBoxContent;
                    }

                    for (int i = 0; i < GameInformation.partyMembersName.Count; i++)
                    {
                        GameInformation.MyPhotonView.RPC("PartyMessage", PhotonPlayer.Find(GameInformation.partyMembersActID[i]), contents);

                        TopNotificationManager.Instance.TopNotificationPanel.Initialize(contents);
                        TopNotificationManager.Instance.TopNotificationPanel.ShowTopNotification();
                        TopNotificationManager.Instance.TopNotificationPanel.HideTopNotification(5.0f);
                    }
                }
            }

            //Update Party in Lobby
            if (GameInformation.otherPlayerListingName.Exists(x => string.Equals(x, partyName_isDC, System.StringComparison.OrdinalIgnoreCase)))
            {
                // otherPlayerListing is cut first, because its index is looked up in
                // otherPlayerListingName before that list shrinks.
                GameInformation.otherPlayerListing.RemoveAt(GameInformation.otherPlayerListingName.IndexOf(partyName_isDC));
                GameInformation.otherPlayerListingName.RemoveAt(GameInformation.otherPlayerListingName.IndexOf(partyName_isDC));
            }
            //Update Party in Lobby
        }
        catch (System.Exception ex)
        {
            UIScreenManager.Instance.Show("DynamicErrorPanel");
            DynamicErrorScreen errorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            errorScreen.InitializeMessage(ex.Message);
        }

    }

    private void PartyMember_StageLoc(SocketIOEvent PartyMember_Loc)
    {
        // Handles PARTYMEMBER_LOC, which moves a party member's marker on the world map. The stage
        // must parse as a number and the name must belong to the party, or nothing happens.
        Json_MemberLoc_name = PartyMember_Loc.data["name"];
        Json_MemberLoc_Loc = PartyMember_Loc.data["loc"];
        Json_MemberLoc_gender = PartyMember_Loc.data["gender"];
        Json_MemberLoc_Stage = PartyMember_Loc.data["stage"];

        string loc = Json_MemberLoc_Loc.ToString().Replace("\"", string.Empty);
        string memberLoc_name = Json_MemberLoc_name.ToString().Replace("\"", string.Empty);
        string memberLoc_gender = Json_MemberLoc_gender.ToString().Replace("\"", string.Empty);
        int stageMember;
        if (!int.TryParse(Json_MemberLoc_Stage.ToString().Replace("\"", string.Empty), out stageMember))
        {
            return;
        }

        if (GameInformation.partyMembersName.IndexOf(memberLoc_name) < 0)
        {
            return;
        }

        // loc "0" removes the member's marker from both the stored stage and the reported stage,
        // but keeps the stored stage value. "-1" stored means there is no earlier marker.
        if (loc == "0")
        {
            if(GameInformation.partyWorldMapMembersCurrentStage[GameInformation.partyMembersName.IndexOf(memberLoc_name)] != "-1")
            {
                var previousCurrentStage = int.Parse(GameInformation.partyWorldMapMembersCurrentStage[GameInformation.partyMembersName.IndexOf(memberLoc_name)]);
                if (GameInformation.SceneName == "WorldMap")
                {
                    MapGenerator.Instance.RemovePartyMembersOnStage(previousCurrentStage, memberLoc_name);
                    MapGenerator.Instance.RemovePartyMembersOnStage(stageMember, memberLoc_name);
                }
            }
        }
        else if(loc == "1" || loc == "2")
        {
            // For loc "1" or "2" the stored stage becomes the reported one. For example, with "4"
            // stored and stage 6 reported in WorldMap, the marker at 4 is removed and then shown
            // at 6. Other loc values are ignored.
            if(GameInformation.partyWorldMapMembersCurrentStage[GameInformation.partyMembersName.IndexOf(memberLoc_name)] != "-1")
            {
                var previousCurrentStage = int.Parse(GameInformation.partyWorldMapMembersCurrentStage[GameInformation.partyMembersName.IndexOf(memberLoc_name)]);
                GameInformation.partyWorldMapMembersCurrentStage[GameInformation.partyMembersName.IndexOf(memberLoc_name)] = stageMember.ToString();

                if(GameInformation.SceneName == "WorldMap")
                {
                    MapGenerator.Instance.RemovePartyMembersOnStage(previousCurrentStage, memberLoc_name);
                }
                
            }
            else
            {
                GameInformation.partyWorldMapMembersCurrentStage[GameInformation.partyMembersName.IndexOf(memberLoc_name)] = stageMember.ToString();
            }

            if(GameInformation.SceneName == "WorldMap")
            {
                MapGenerator.Instance.ShowPartyMembersOnStage(stageMember, memberLoc_gender, memberLoc_name);
            }
        }
    }

    public void C_SystemMeg(string message, string chatThisClient = null)
    {
        try 
        {
            // Sends a system chat line on SENDMSG under a fixed sender name, chosen by
            // ProductionManager.Jungle, with the optional tochat target and the current channel.
            if (ProductionManager.Jungle)
            {
                msg["name"] = "JungleSystem";
            }
            else
            {
                msg["name"] = "MineSystem";
            }
            msg["msg"] = message;
            msg["tochat"] = chatThisClient;
            msg["ch"] = GameInformation.currentChannel;
            socket.Emit("SENDMSG", new JSONObject(msg), ErrorHandlingMessage);

            // The reputation flag is cleared before Send_ChatRepPoints starts, so each time the
            // flag is set only one send starts the coroutine.
            if (GameInformation.isChat_RepPoints_Ready == true)
            {
                GameInformation.isChat_RepPoints_Ready = false;
                StartCoroutine(Send_ChatRepPoints());
            }
        }
        catch (System.Exception ex)
        {
            UIScreenManager.Instance.Show("DynamicErrorPanel");
            DynamicErrorScreen errorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            errorScreen.InitializeMessage(ex.Message);
        }
    }

    public void C_GuildMessage(string name, string message, string target)
    {
        // Uses the same SENDMSG path as C_SystemMeg, with the sender built as "SystemGuild_" plus
        // the name and tochat cleared. Unlike the others it has no try/catch, so an emit error
        // reaches the caller.
        msg["name"] = "SystemGuild_" + name;
        msg["msg"] = message;
        msg["tochat"] = null;
        msg["ch"] = GameInformation.currentChannel;
        socket.Emit("SENDMSG", new JSONObject(msg), ErrorHandlingMessage);

        if (GameInformation.isChat_RepPoints_Ready == true)
        {
            GameInformation.isChat_RepPoints_Ready = false;
            StartCoroutine(Send_ChatRepPoints());
        }
    }

    // left side function for world message
    public void SendMessage(string message, string chatThisClient = null)
    {
        try
        {
            // The sender is the player's name. chatThisClient, when given, becomes tochat; Update
            // uses that to send a whisper to RecieverName.
            msg["name"] = GameInformation.FinalUsername;
            msg["msg"] = message;
            msg["tochat"] = chatThisClient;
            msg["ch"] = GameInformation.currentChannel;

            socket.Emit("SENDMSG", new JSONObject(msg), ErrorHandlingMessage);

            //Chat-ReputationPoints
            if (GameInformation.isChat_RepPoints_Ready == true)
            {
                GameInformation.isChat_RepPoints_Ready = false;
                StartCoroutine(Send_ChatRepPoints());
            }
            //Chat-ReputationPoints

        }
        catch (System.Exception ex)
        {
            UIScreenManager.Instance.Show("DynamicErrorPanel");
            DynamicErrorScreen errorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            errorScreen.InitializeMessage(ex.Message);
        }
    }

    public void SendMessageToPlayer(string message, string chatThisClient = null)
    {
        // Expects "target#text"; without a '#' nothing is sent. For example, "Knight#hello" sends
        // "hello" to Knight on FRIEND_SENDMSG. When there are more '#' parts, only the text
        // between the first and second '#' is sent.
        if (message.IndexOf("#") == -1)
        {
            return;
        }

        string[] catcher = message.Split('#');

        msg["name"] = GameInformation.FinalUsername;
        msg["msg"] = catcher[1];
        msg["tochat"] = catcher[0];
        msg["ch"] = GameInformation.currentChannel;

        socket.Emit("FRIEND_SENDMSG", new JSONObject(msg), ErrorHandlingMessage);
    }

    public void SendMessageToParty(string message, string partyID = null)
    {
        // partyCode is a field, so once an empty partyID clears it, later party sends also carry a
        // null tochat.
        if (string.IsNullOrEmpty(partyID))
        {
            partyCode = null;
        }

        try 
        {
            msg["name"] = GameInformation.FinalUsername;
            msg["msg"] = message;
            msg["partyid"] = partyID;
            msg["tochat"] = partyCode;
            
            socket.Emit("PARTY_SENDMSG", new JSONObject(msg), ErrorHandlingMessage_Party);

            if (GameInformation.isChat_RepPoints_Ready == true)
            {
                GameInformation.isChat_RepPoints_Ready = false;
                StartCoroutine(Send_ChatRepPoints());
            }
        }
        catch (System.Exception ex)
        {
            UIScreenManager.Instance.Show("DynamicErrorPanel");
            DynamicErrorScreen errorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            errorScreen.InitializeMessage(ex.Message);
        }

    }

    public void SendMessageToGuild(string guildName, string message, string chatThisClient = null)
    {
        // Emits GUILD_SENDMSG with the guild name as tochat. It does not set ch, so whatever value
        // msg last held for ch goes out again.
        msg["name"] = GameInformation.FinalUsername;
        msg["msg"] = message;
        msg["tochat"] = guildName;

        socket.Emit("GUILD_SENDMSG", new JSONObject(msg), ErrorHandlingMessage);
    }

    /// <summary>
    /// Set to the player's name when the component is created. SendMessageToBossRaid sends it
    /// joined to the name as "team,name" in the sender field.
    /// </summary>
    public string BossRaidTeamID = GameInformation.FinalUsername;
    public void SendMessageToBossRaid(string message, string chatThisClient = null)
    {
        try
        {
            msg["name"] = BossRaidTeamID + "," + GameInformation.FinalUsername;
            msg["msg"] = message;
            msg["tochat"] = chatThisClient;
            msg["ch"] = GameInformation.currentChannel;

            socket.Emit("SENDMSG", new JSONObject(msg), ErrorHandlingMessage);

            //Chat-ReputationPoints
            if (GameInformation.isChat_RepPoints_Ready == true)
            {
                GameInformation.isChat_RepPoints_Ready = false;
                StartCoroutine(Send_ChatRepPoints());
            }
            //Chat-ReputationPoints

        }
        catch (System.Exception ex)
        {
            UIScreenManager.Instance.Show("DynamicErrorPanel");
            DynamicErrorScreen errorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            errorScreen.InitializeMessage(ex.Message);
        }
    }

    IEnumerator Send_ChatRepPoints()
    {
        yield break;
    }

    public void ErrorHandlingMessage(JSONObject data)
    {

    }

    public void ErrorHandlingMessage_Party(JSONObject data)
    {

    }

    void OnUserConnected(SocketIOEvent evt)
    {

    }

    void CheckIfImOnline(SocketIOEvent evt)
    {
        // Handles PUSH_ONLINE. A response of "OK" ends the retry loop in SetupConnection, and
        // anything else resends USER_CONNECT immediately.
        if(evt.data["response"].ToString().Replace("\"", string.Empty) == "OK")
        {
            isSocketConnected = true;
        }
        else
        {
            socket.Emit("USER_CONNECT", new JSONObject(char_data));
        }
    }

    void ChatEvt(SocketIOEvent chatEvnt)
    {
        // The receiver text is split on '@' and the first part picks the audience through the
        // RECIEVER_* codes. "0" is always shown; "1@42" is shown only when PartyID is "42";
        // "3@Knight" is shown only on the client whose FinalUsername is Knight. Other prefixes are
        // dropped. Every match goes to Convert with no whisper target.
        Json_time = chatEvnt.data["timest"];
        Json_sender = chatEvnt.data["sender"];
        Json_message = chatEvnt.data["chat"];
        Json_reciever = chatEvnt.data["reciever"];
        SenderName = Json_sender.ToString().Replace("\"", string.Empty);
        MessageTime = Json_time.ToString().Replace("\"", string.Empty);
        SenderMessage = Json_message.ToString().Replace("\"", string.Empty);
        Reciever = Json_reciever.ToString().Replace("\"", string.Empty);
        // The sender name is also kept in NotiMsgs and the other last-message fields, whether or
        // not the message is shown.
        NotiMsgs = SenderName;
        
            string ch = Json_reciever.ToString().Replace("\"", string.Empty);

            string[] pmpm = Reciever.Split('@');
            string pmto = pmpm[0];

            switch (pmto)
            {
                case RECIEVER_NORMAL:
                    Convert(SenderName, SenderMessage, MessageTime, string.Empty);
                    break;

                case RECIEVER_PARTY:
                    if (pmpm.Length > 1 && pmpm[1].Equals(GameInformation.PartyID))
                    {
                        Convert(SenderName, SenderMessage, MessageTime, string.Empty);
                    }

                    break;
                case RECIEVER_GUILD:
                    if (pmpm.Length > 1 && pmpm[1].Equals(GameInformation.GuildNames))
                    {
                        Convert(SenderName, SenderMessage, MessageTime, string.Empty);
                    }

                    break;

                case RECIEVER_WHISPER:
                    if (pmpm.Length > 1 && pmpm[1].Equals(GameInformation.FinalUsername))
                    {
                        Convert(SenderName, SenderMessage, MessageTime, string.Empty);
                    }

                    break;
            }
    }

    void Awake()
    {
        // A second copy destroys its own object, but the tag check below still runs for it in this
        // call.
        if (chatUi)
        {
            Destroy(gameObject);
        }

        else
        {
            DontDestroyOnLoad(gameObject);
            chatUi = this;

            style = new GUIStyle();

            if (!isToLarge)
            {
                isToLarge = true;
                isShow = true;
            }
        }

        // If no object tagged Chatting exists, the ChattingCanvas prefab is loaded from an asset
        // bundle and instantiated.
        GameObject[] check = GameObject.FindGameObjectsWithTag("Chatting");
        if (check == null || check.Length == 0)
        {
            GameObject UiPrefab = AssetBundleLoader.Instance.GetAssetBundleUiPrefab("https://game-server.example/DatabasePhp/AssetBundles/NewVer3/uiprefabbundle2", GameInformation.uiPrefabBundleVersion2, "ChattingCanvas");
            Instantiate(UiPrefab);
        }
    }

    void Start()
    {
        //Maximum Frame Rate
        Application.targetFrameRate = 60;

        // QualitySettings.vSyncCount = 0을 해주면 Application.targetFrameRate 대로 고정된다
        QualitySettings.vSyncCount = 0;
        //Maximum Frame Rate


        StartCoroutine(SetupConnection());

        // Turns on the online flag that Update checks before each status ping.
        SavePlayerStat.isOnline = true;

        style.wordWrap = true;
        style.normal.textColor = Color.white;
        style.richText = true;
        // Font size scales with screen height. At 1080 pixels, 1080 / 40 gives 27; the player list
        // below uses 1080 / 32 = 33 because of integer division.
        style.fontSize = Screen.height / 40;
        style.font = AssetBundleLoader.Instance.GetAssetBundleFont("https://game-server.example/DatabasePhp/AssetBundles/NewVer3/textbundle", GameInformation.textBundleVersion, "NotoSansCJKkr-Black");

        styleplayerList.normal.textColor = Color.white;
        // A fresh 2x2 texture serves as the hover background of the player list entries.
        styleplayerList.onHover.background = styleplayerList.hover.background = new Texture2D(2, 2);
        styleplayerList.padding.left = styleplayerList.padding.right = styleplayerList.padding.top = styleplayerList.padding.bottom = 1;
        styleplayerList.fontSize = Screen.height / 32;
        // The player ComboBox is built once, here, from toChatPayerList and the style set up
        // above.
        comboBoxControl_Players = new ComboBox(string.Empty, toChatPayerList, "button", "box", styleplayerList);

        ResetRect();
    }

    public void ResetRect()
    {
        // On a 1920x1080 screen this gives x 480, y 216 + 540 = 756, width 640 + 50 = 690, and
        // height 270 - 113.68, about 156.3. The divisions are integer except for the one by 9.5.
        TestRect = new Rect(Screen.width / 4, Screen.height / 5 + Screen.height / 2, (Screen.width / 3) + 50, Screen.height / 4 - (Screen.height / 9.5f));
    }

    public void FFFFFFF(JSONObject chatEvnt)
    {

    }

    void Update()
    {
        if(GameInformation.DestroyChat)
        {
            // DestroyImmediate removes the object at once, but the rest of this Update body still
            // runs in this frame.
            DestroyImmediate(this.gameObject);
        }

        //check if touch in Chatting UI
        for (int i = 0; i < Input.touchCount; i++)
        {
            // Screen y counts up from the bottom. On a 1920x1080 screen the first zone is y below
            // 360 + 36 = 396 and x between 480 - 76 = 404 and 960 + 384 = 1344; it applies only
            // while isShow is true and hideChatUI is false.
            Touch evt = Input.GetTouch(i);

            if (evt.phase == TouchPhase.Began)
            {
                if (evt.position.y < (Screen.height / 3) + Screen.height / 30 && evt.position.x > Screen.width / 4 - Screen.width / 25 && evt.position.x < Screen.width / 2 + Screen.width / 5 && isShow == true && hideChatUI == false)
                {
                    isAbleToTouchObject = false;
                    continue;
                }

                // The second zone, used while isShow is false, covers the right half of the screen
                // below 1080 - 108 = 972 pixels.
                if (evt.position.y < Screen.height - (Screen.height / 10) && evt.position.x > Screen.width / 2 && evt.position.x < Screen.width && isShow == false && hideChatUI == false)
                {
                    isAbleToTouchObject = false;
                    continue;
                }

                // Only touches that begin this frame count, and the last such touch decides the
                // flag.
                isAbleToTouchObject = true;
            }
        }
        //check if touch in Chatting UI




        //check if mouse in Chatting UI
        if (Input.GetMouseButtonDown(0))
        {
            // The mouse uses the same two zones as touches, checked on a left-button press.
            if (Input.mousePosition.y < (Screen.height / 3) + Screen.height / 30 && Input.mousePosition.x > Screen.width / 4 - Screen.width / 25 && Input.mousePosition.x < Screen.width / 2 + Screen.width / 5 && isShow == true && hideChatUI == false)
            {
                isAbleToTouchObject = false;
            }
            else if (Input.mousePosition.y < Screen.height - (Screen.height / 10) && Input.mousePosition.x > Screen.width / 2 && Input.mousePosition.x < Screen.width && isShow == false && hideChatUI == false)
            {
                isAbleToTouchObject = false;
            }
            else
            {
                isAbleToTouchObject = true;
            }
        }
        //check if mouse in Chatting UI

        //Is player online
        if(SavePlayerStat.isOnline == true && OnLineTime > Application.targetFrameRate * 5)
        {
            // With targetFrameRate 60 the counter must pass 300, so the ping fires about every 302
            // frames, roughly five seconds at full rate. The counter then starts again from 0.
            OnLineTime = 0;
            CoroutineHandler.Instance.StartCoroutine(SavePlayerStat.UpdatePlayerStatusOnline());
        }
        else
        {
            OnLineTime++;
        }
        //Is player online

        //keyboard update
        if (keyboard != null && keyboard.done && keyboard.text != string.Empty)
        {
            // Escape held while the keyboard reports done throws the text away instead of sending
            // it, and clears both entry modes.
            if(Input.GetKey(KeyCode.Escape))
            {
                keyboard.text = string.Empty;
                keyboard = null;

                if(isEnterName == true)
                {
                    isEnterName = false;
                }

                if(isEnterMessage == true)
                {
                    isEnterMessage = false;
                }
            }
            else if (Msgs.Count != 0)
            {
                // Text identical to the last listed message from this player is thrown away, so
                // the same keyboard result is not sent twice.
                if (Msgs.ElementAt(Msgs.Count - 1).Sender.Equals(SenderId) && Msgs.ElementAt(Msgs.Count - 1).Message.Equals(keyboard.text))
                {
                    keyboard.text = string.Empty;
                    keyboard = null;
                }
                else
                {
                    // Selector index 2 sends to party chat with the current PartyID, and any other
                    // index sends to the current channel. NGUITools.StripSymbols is applied to the
                    // text first.
                    if (SelectChatFunc.selectedItemIndex == 2)
                    {
                        SendMessageToParty(NGUITools.StripSymbols(keyboard.text), GameInformation.PartyID);
                    }
                    else
                    {
                        SendMessage(NGUITools.StripSymbols(keyboard.text));
                    }

                    // In Lobby and Mine the stripped text is also shown as a speech bubble on
                    // every client, through an RPC on the local player's view.
                    if (PhotonNetwork.connected == true)
                    {
                        if (GameInformation.SceneName == "Lobby")
                        {
                            PhotonView view = PhotonView.Find(GameInformation.playerViewID);
                            view.RPC("SendChatBubbleMessage", PhotonTargets.All, NGUITools.StripSymbols(keyboard.text));
                        }
                        else if (GameInformation.SceneName == "Mine")
                        {
                            PhotonView view = PhotonView.Find(GameInformation.playerViewID);
                            view.RPC("SendChatBubbleMessage", PhotonTargets.All, NGUITools.StripSymbols(keyboard.text));
                        }
                    }

                    keyboard.text = string.Empty;
                    keyboard = null;
                }
            }
            else
            {
                // The same send path is used when nothing is listed yet, since there is no earlier
                // message to compare with.
                if (SelectChatFunc.selectedItemIndex == 2)
                {
                    SendMessageToParty(NGUITools.StripSymbols(keyboard.text), GameInformation.PartyID);
                }
                else
                {
                    SendMessage(NGUITools.StripSymbols(keyboard.text));
                }

                if (PhotonNetwork.connected == true)
                {
                    if (GameInformation.SceneName == "Lobby")
                    {
                        PhotonView view = PhotonView.Find(GameInformation.playerViewID);
                        view.RPC("SendChatBubbleMessage", PhotonTargets.All, NGUITools.StripSymbols(keyboard.text));
                    }
                    else if (GameInformation.SceneName == "Mine")
                    {
                        PhotonView view = PhotonView.Find(GameInformation.playerViewID);
                        view.RPC("SendChatBubbleMessage", PhotonTargets.All, NGUITools.StripSymbols(keyboard.text));
                    }
                }

                keyboard.text = string.Empty;
                keyboard = null;
            }
        }

        // privkeyboaord serves two steps: in name mode the finished text becomes the whisper
        // target, and in message mode the finished text is sent to that target.
        if (privkeyboaord != null && privkeyboaord.done && privkeyboaord.text != string.Empty)
        {
            if (Input.GetKey(KeyCode.Escape))
            {
                privkeyboaord.text = string.Empty;
                privkeyboaord = null;

                if (isEnterName == true)
                {
                    isEnterName = false;
                }

                if (isEnterMessage == true)
                {
                    isEnterMessage = false;
                }
            }

            // After Escape both modes are false, so neither block below runs in that frame.
            if (isEnterName == true)
            {
                RecieverName = privkeyboaord.text;
                privkeyboaord.text = string.Empty;
                privkeyboaord = null;
                isEnterName = false;
            }

            if (isEnterMessage == true)
            {
                // With no target set, the text is dropped. Both branches close the trade box and
                // switch to tab 4.
                if(RecieverName != string.Empty)
                {
                    SendMessage(NGUITools.StripSymbols(privkeyboaord.text), RecieverName);
                    privkeyboaord.text = string.Empty;
                    privkeyboaord = null;
                    isOpenMsgTrade = false;
                    tabChannel = 4; 
                }
                else
                {
                    privkeyboaord.text = string.Empty;
                    privkeyboaord = null;
                    isOpenMsgTrade = false;
                    tabChannel = 4;
                }

                isEnterMessage = false;
            }
        }
        //keyboard update
    }

    void Convert(string Sender, string msg, string time, string toPm = "", string ch = null)
    {
        ChatMessage message = new ChatMessage(Sender, msg, time, toPm, ch);

        // A message containing "is offline." raises GameInformation.f_zAxis by 0.1 before it is
        // shown.
        if (msg.Contains("is offline."))
        {
            GameInformation.f_zAxis += 0.1f;
        }
        // Each message goes to ChatContent for display and is also kept in Msgs. When Msgs reaches
        // 26 entries the oldest is removed, so it holds the latest 25.
        ChatContent.Get.AddChat(message);

        Msgs.Add(message);

        if (Msgs.Count > 25)
        {
            Msgs.RemoveAt(0);
        }

        scrollPosition1.y = float.PositiveInfinity;
        scrollPosition1_small.y = float.PositiveInfinity;
    }

    void PrivateMessageConvert(string Sender, string msg, string time, string Reciever = "", string ch = null)
    {
        // Private entries keep the receiver in the message. The list is capped at 25 like Msgs and
        // pins only the large private scroll view.
        ChatMessage message = new ChatMessage(Sender, msg, time, Reciever, ch);

        PrivMsg.Add(message);

        if (PrivMsg.Count > 25)
        {
            PrivMsg.RemoveAt(0);
        }

        scrollPositionPm1.y = float.PositiveInfinity;
    }

    void SystemMessages(string Sender, string msg, string time, string toPm = "", string ch = null)
    {
        // Stores a system line, with the same 25-entry cap and scroll pinning as Convert.
        ChatMessage message = new ChatMessage(Sender, msg, time, toPm, ch);

        SystemMsg.Add(message);

        if (SystemMsg.Count > 25)
        {
            SystemMsg.RemoveAt(0);
        }

        scrollPositionSystem.y = float.PositiveInfinity;
        scrollPositionSystem_small.y = float.PositiveInfinity;
    }

    void PartyMessages(string Sender, string msg, string time, string toPm = "", string ch = null)
    {
        // Stores a party line, with the same 25-entry cap; it pins both the large and small party
        // views.
        ChatMessage message = new ChatMessage(Sender, msg, time, toPm, ch);

        PartyMsg.Add(message);

        if (PartyMsg.Count > 25)
        {
            PartyMsg.RemoveAt(0);
        }

        scrollPositionParty.y = float.PositiveInfinity;
        scrollPositionParty_small.y = float.PositiveInfinity;
    }

    void BossRaidMessages(string Sender, string msg, string time, string toPm = "", string ch = null)
    {
        // Empty text is ignored. Other text is printed as "Sender : message" on the boss raid
        // matching screen, which must be active.
        if(string.IsNullOrEmpty(msg))
        {
            return;
        }

        BossRaidMatchingScreen bossRaidMatchingScreen = UIScreenManager.Instance.GetActiveScreen("BossRaidMatchingPanel") as BossRaidMatchingScreen;
        bossRaidMatchingScreen.bossRaidChat.PrintBossRaidMessage(Sender + " : " + msg);
    }

    void WorldMessages(string Sender, string msg, string time, string toPm = "", string ch = null)
    {
        // Stores a world chat line, with the same 25-entry cap and scroll pinning as the other
        // lists.
        ChatMessage message = new ChatMessage(Sender, msg, time, toPm, ch);

        WorldChatMsg.Add(message);

        if (WorldChatMsg.Count > 25)
        {
            WorldChatMsg.RemoveAt(0);
        }

        scrollPositionWorld.y = float.PositiveInfinity;
        scrollPositionWorld_small.y = float.PositiveInfinity;
    }

    /// <summary>
    /// Prefixes of the receiver field that ChatEvt switches on: normal, party, guild and whisper.
    /// </summary>
    private const string RECIEVER_NORMAL = "0";
    private const string RECIEVER_PARTY = "1";
    private const string RECIEVER_GUILD = "2";
    private const string RECIEVER_WHISPER = "3";


    IEnumerator SendMessageDB(string Sender, string Msg, string Channel)
    {
        // Posts a channel message by HTTP. It stops at once while either DatabaseChecker stop flag
        // is set.
        if (DatabaseChecker.Instance.IsStopConnectingToInternet || DatabaseChecker.Instance.IsStopConnectingToServer)
        {
            yield break;
        }

        hash = timerLoadingScreen.key_val;
        SendMessage_url = "https://game-server.example/DatabasePhp/ChatFolder/SendMessage.php?";

        // The codec parameter is GameInformation.Md5Sum of the name, the character number and the
        // key from timerLoadingScreen, computed fresh for every send.
        securehash = GameInformation.Md5Sum(GameInformation.FinalUsername + GameInformation.CharacterPlayer.ToString() + hash);
        string SendMsg = SendMessage_url + "idnum=" + WWW.EscapeURL(Sender, System.Text.Encoding.UTF8) + "&chargen=" + WWW.EscapeURL(GameInformation.CharacterPlayer.ToString()) + "&msg=" + WWW.EscapeURL(Msg, System.Text.Encoding.UTF8) + "&channel=" + WWW.EscapeURL(Channel) + "&codec=" + WWW.EscapeURL(securehash);
        WWW SendMsg_post = new WWW(SendMsg);

        yield return SendMsg_post[0];

        if (SendMsg_post.error != null)
        {
            print("There was an error Connecting to server: " + SendMsg_post.error);
            // On a request error a fresh copy of this coroutine starts with the same arguments,
            // and it keeps starting new copies for as long as the request fails.
            StartCoroutine(SendMessageDB(Sender, Msg, Channel));
        }
        else
        {
            // A reply such as "0-1530" counts as success. The part after '-' becomes the message
            // time, and the message is listed as this player's latest.
            if (SendMsg_post.text.Split('-')[0] == "0")
            {
                Convert(Sender, Msg, SendMsg_post.text.Split('-')[1]);
                SenderName = SenderId;
                MessageTime = SendMsg_post.text.Split('-')[1];
                SenderMessage = Msg;
            }
            else if (SendMsg_post.text.Split('-')[1] == "1")
            {

            }
        }
    }

    //load channel
    IEnumerator LoadChannelMessagesDB()
    {
        // Polls the channel message endpoint and lists one new message per pass, then starts the
        // next pass. If a stop flag is set at the start, it exits with isLoadChannelPassed left
        // false.
        isLoadChannelPassed = false;

        if (DatabaseChecker.Instance.IsStopConnectingToInternet || DatabaseChecker.Instance.IsStopConnectingToServer)
        {
            yield break;
        }

        WWW _try = new WWW(LoadGlobalMsg_url);

        yield return _try[0];

        if (_try.error != null)
        {
            // A request error ends the chain without starting another pass, and
            // isLoadChannelPassed stays false.
            yield break;
        }
        else
        {
            DatabaseChecker.Instance.IsConnectedToServer = true;
            if (_try.text != "1")
            {
                // A reply has the form "sender~message~channel~time", for example
                // "Knight~hi~Channel1~1530". Only messages for pickChannel are listed, and a reply
                // of "1" means there is nothing to show.
                string[] split = _try.text.Split('~');

                //check which channel
                if (split[2] == pickChannel)
                {
                    if (Msgs.Count != 0)
                    {
                        MsgSender = split[0];
                        // The same sender and text as the last listed line counts as a repeat.
                        // Only a drop notice with a different time gets through.
                        if (split[0].Equals(Msgs.ElementAt(Msgs.Count - 1).Sender) && split[1].Equals(Msgs.ElementAt(Msgs.Count - 1).Message))
                        {
                            if (split[0].Equals(DropGSMessage))
                            {
                                if (!split[3].Equals(Msgs.ElementAt(Msgs.Count - 1).TimeofMessage))
                                {
                                    LootMsgToSplit = split[1];

                                    Convert(split[0], LootMsgToSplit, split[3]);
                                }
                            }
                        }
                        else
                        {
                            // Our own messages returned by the poll are skipped because the socket
                            // already showed them; the next poll is started as after any other.
                            if (split[0].Equals(GameInformation.FinalUsername))
                            {
                                StartCoroutine(LoadChannelMessagesDB());
                                yield break;
                            }

                            // Lines with an empty sender or empty text are skipped, and the next
                            // pass starts.
                            if (split[0] == string.Empty || split[1] == string.Empty)
                            {
                                StartCoroutine(LoadChannelMessagesDB());
                                yield break;
                            }

                            //loot message
                            if (split[0].Equals(DropGSMessage))
                            {
                                // Drop notices are kept whole as LootMsgToSplit. SplitMsg holds
                                // their space-separated words.
                                SplitMsg = new string[split[1].Split(' ').Length];
                                SplitMsg = split[1].Split(' ');

                                LootMsgToSplit = split[1];

                                if (LootMsgToSplit.Equals(Msgs.ElementAt(Msgs.Count - 1).Message))
                                {
                                    //nothing
                                }
                                else
                                {
                                    Convert(split[0], LootMsgToSplit, split[3]);
                                }
                            }
                            else
                            {
                                Convert(split[0], split[1], split[3]);

                                SenderName = split[0];
                                SenderMessage = split[1];
                                MessageTime = split[3];
                                NotiMsgs = "[" + split[0] + "]: " + split[1];
                            }
                            //loot message
                        }
                    }
                    else        //no messages yet
                    {
                        // With nothing listed yet, the reply is shown directly: drop notices as
                        // they are, others also recorded as the last sender, text and time.
                        MsgSender = split[0];
                        if (split[0].Equals(DropGSMessage))
                        {
                            SplitMsg = new string[split[1].Split(' ').Length];
                            SplitMsg = split[1].Split(' ');

                            LootMsgToSplit = split[1];
                            Convert(split[0], LootMsgToSplit, split[3]);
                        }
                        else
                        {
                            Convert(split[0], split[1], split[3]);

                            SenderName = split[0];
                            SenderMessage = split[1];
                            MessageTime = split[3];
                            NotiMsgs = "[" + split[0] + "]: " + split[1];
                        }
                    }
                }
                //check which channel
            }
        }

        isLoadChannelPassed = true;

        //start loop
        if (DatabaseChecker.Instance.IsStopConnectingToInternet || DatabaseChecker.Instance.IsStopConnectingToServer)
        {
            yield break;
        }
        else
        {
            // Each pass starts the next one, so polling runs as a chain until a stop flag is set.
            // There is no wait between passes beyond the request itself.
            StartCoroutine(LoadChannelMessagesDB());
        }
    }

    //load channel

    IEnumerator SendPrivateMessageDB(string Sender, string Msg, string Receiver)
    {
        // Posts a whisper by HTTP and lists the result. It stops at once while either
        // DatabaseChecker stop flag is set.
        if (DatabaseChecker.Instance.IsStopConnectingToInternet || DatabaseChecker.Instance.IsStopConnectingToServer)
        {
            yield break;
        }

        hash = timerLoadingScreen.key_val;
        SendMessage_url = "https://game-server.example/DatabasePhp/ChatFolder/SendPrivateMessage.php?";

        // This hash covers the numeric user id instead of the name, together with the character
        // number and the same key.
        securehash = GameInformation.Md5Sum(GameInformation.UserIDRandNumber.ToString() + GameInformation.CharacterPlayer.ToString() + hash);
        string SendPrivMsg = SendMessage_url + "idnum=" + WWW.EscapeURL(GameInformation.UserIDRandNumber.ToString()) + "&charname=" + WWW.EscapeURL(GameInformation.FinalUsername) + "&chargen=" + WWW.EscapeURL(GameInformation.CharacterPlayer.ToString()) + "&msg=" + WWW.EscapeURL(Msg) + "&charchatcatch=" + WWW.EscapeURL(Receiver) + "&codec=" + WWW.EscapeURL(securehash);
        WWW SendMsg_post = new WWW(SendPrivMsg);

        yield return SendMsg_post[0];

        if (SendMsg_post.error != null)
        {
            print("There was an error Connecting to server: " + SendMsg_post.error);
            // On a request error a fresh copy of this coroutine starts with the same arguments.
            StartCoroutine(SendPrivateMessageDB(Sender, Msg, Receiver));

        }
        else
        {
            // Reply code 0 lists the whisper under RecieverName with the returned time. Code 1
            // lists a GSMesseage placeholder, code 5 lists a PlayerOfflineSystemMsg placeholder,
            // and code 4 lists nothing.
            if (SendMsg_post.text.Split('-')[0] == "0")
            {
                PrivateMessageConvert(Sender, Msg, SendMsg_post.text.Split('-')[1], RecieverName);
            }
            else if (SendMsg_post.text.Split('-')[0] == "1")
            {
                PrivateMessageConvert(GSMesseage, string.Empty, string.Empty, string.Empty);
            }
            else if (SendMsg_post.text.Split('-')[0] == "4")
            {
            }
            else if (SendMsg_post.text.Split('-')[0] == "5")
            {
                PrivateMessageConvert(PlayerOfflineSystemMsg, string.Empty, string.Empty, string.Empty);
            }
        }
    }

    //load private
    IEnumerator LoadPrivateMessagesDB()
    {
        // Fetches one pending private message for this player and lists it. Unlike the channel
        // poll, it does not restart itself.
        if (DatabaseChecker.Instance.IsStopConnectingToInternet || DatabaseChecker.Instance.IsStopConnectingToServer)
        {
            yield break;
        }

        isPrivateChatPassed = false;

        PrivateMessageCatch_url = "https://game-server.example/DatabasePhp/ChatFolder/ReceivePrivateMessage.php?";
        string CatchPrivMsg = PrivateMessageCatch_url + "user=" + WWW.EscapeURL(GameInformation.FinalUsername);

        WWW load_priv_messages = new WWW(CatchPrivMsg);

        yield return load_priv_messages[0];

        if (load_priv_messages.error != null)
        {
            // A request error sets the flag back before leaving, so a new poll can start.
            isPrivateChatPassed = true;
            yield break;
        }

        // Replies of "1" and "2" mean nothing new. Any other reply has the form
        // "sender~message~time".
        if (load_priv_messages.text == "1" || load_priv_messages.text == "2")
        {

        }
        else
        {
            string[] split = load_priv_messages.text.Split('~');
            if (PrivMsg.Count != 0)
            {
                // A repeat of the last listed sender and text, a message from this player, or one
                // with an empty field is skipped. Accepted messages are also put into NotiMsgs.
                if (split[0].Equals(PrivMsg.ElementAt(PrivMsg.Count - 1).Sender) && split[1].Equals(PrivMsg.ElementAt(PrivMsg.Count - 1).Message))
                {

                }
                else
                {
                    if (split[0].Equals(GameInformation.FinalUsername))
                    {

                    }
                    else
                    {
                        if (split[0] == string.Empty || split[1] == string.Empty)
                        {

                        }
                        else
                        {
                            PrivateMessageConvert(split[0], split[1], split[2]);
                            NotiMsgs = "[" + split[0] + "]: " + split[1];
                        }
                    }
                }
            }
            else
            {
                // With nothing listed yet, the reply is taken without these checks.
                PrivateMessageConvert(split[0], split[1], split[2]);
                NotiMsgs = "[" + split[0] + "]: " + split[1];
            }
        }

        // Set again after every reply that arrives, whether or not a message was listed.
        isPrivateChatPassed = true;
    }
    //load private
}
