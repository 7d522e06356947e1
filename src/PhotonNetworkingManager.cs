/*
 * Keeps the client in a Photon room that fits the current scene, branching almost everywhere on
 * GameInformation.SceneName. Awake calls Connect for most scenes, and for WorldMap and Forest only
 * when there are party members. When not yet connected, Connect starts a connection and sets
 * GameInformation.connectToJoinedLobby; the OnJoinedLobby callback then runs OnJoinedLobbyDelay,
 * which picks and joins the room. When already connected, Connect joins the scene's room at once.
 * OnJoinedRoom finishes the scene's setup, while OnDisconnectedFromPhoton and FixedUpdate share
 * the isFromDisconnect and disconnectToConnect flags to call Connect again after a drop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using ExitGames.Client.Photon;
using Random = UnityEngine.Random;
using System.Linq;

using System;
using System.IO;
using System.Security.Cryptography;

using UnityEngine.UI;

using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Receives PUN callbacks such as OnJoinedLobby, OnJoinedRoom and OnDisconnectedFromPhoton by
/// method name, so those names must stay as written. Scene checks compare literal strings that must
/// match GameInformation.SceneName exactly.
/// </summary>
public class PhotonNetworkingManager : Photon.MonoBehaviour {

	[SerializeField]
	private Text connectText;
	[SerializeField]
	private Transform spawnPoint;

	[SerializeField]
	private GameObject gameCamera;

	/// <summary>
	/// Scene name of the mine scene, also used as a substring to recognise mine channel rooms in
	/// GetAvailableRoom; CreateAvailableRoom's switch uses the literal "Mine", so the two must
	/// agree.
	/// </summary>
	public String m_Mine = "Mine";

	/// <summary>
	/// Passed to every ConnectUsingSettings call; PUN only matches clients that connect with the
	/// same game version string, so changing it separates players on different builds.
	/// </summary>
	public const string GAME_VERSION = "0.1";

	/// <summary>
	/// MD5 digest set in Start from the user's random ID number, the character and
	/// timerLoadingScreen.key_val, concatenated in that order.
	/// </summary>
	private string code;

	/// <summary>
	/// Set when a disconnect or lost reachability is seen; FixedUpdate clears it and calls Connect
	/// once the network is reachable again.
	/// </summary>
	private bool isFromDisconnect;

	private float waitTime = 30f;

	private Vector3 prevCameraPos;
	private Vector3 prevCameraScale;
	/// <summary>
	/// Set by OnJoinedRoom when the joined stage room already has a LastWave property; the next
	/// OnJoinedLobbyDelay in Forest or WorldMap shows the error once and clears it.
	/// </summary>
	private bool worldMapShowErrorMessage = false;

	/// <summary>
	/// Set after an unexpected disconnect; in Forest it lets Connect rejoin the stage room even
	/// when GameInformation.Entry is false, and Connect clears it once it gets past the drop panel
	/// check.
	/// </summary>
	bool disconnectToConnect = false;

	bool alreadyChecked = false;
	bool tryingToReconnect = false;

	int numOfDisconnections = 0;

	int minChannel = 1;
	int maxChannel = 5;


	/// <summary>
	/// Rebuilt on each GetAvailableRoom call from the room list; ChannelNumbers holds the parsed
	/// number suffixes, in the same order as the names.
	/// </summary>
	List<string> ChannelNames;
	List<int> ChannelNumbers;
	/// <summary>
	/// Sampled from Application.internetReachability on each FixedUpdate.
	/// </summary>
	NetworkReachability networkReachability;
	void Start()
	{
		prevCameraPos = Camera.main.transform.position;
		prevCameraScale = Camera.main.transform.localScale;
		// Reordering the three inputs would produce a different digest.
		code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + timerLoadingScreen.key_val);
	}

	/// <summary>
	/// Runs before Start, so the connection or room join begins as the scene loads; scenes not
	/// listed here, such as BossRaid, do not connect from Awake.
	/// </summary>
	void Awake()
	{
		if(GameInformation.SceneName == "WorldMap") 
		{
			// Without party members Awake does not connect in WorldMap.
			if (GameInformation.partyMembersName.Count > 0) {
				// The party room name joins channel and party ID with no separator, e.g. channel
				// "Channel2" and party "77" give "PartyRoom:Channel277".
				GameInformation.currentRoom = "PartyRoom:" + GameInformation.currentChannel + GameInformation.PartyID;
				Connect ();
			}
		}
		else if(GameInformation.SceneName == "Lobby" || GameInformation.SceneName == m_Mine)
		{
			Connect ();
		}
		else if(GameInformation.SceneName == "Forest")
		{
			if (GameInformation.partyMembersName.Count > 0) {
				Connect ();				
			}

		}
		else if(GameInformation.SceneName == "ForestBoss")
		{
			Connect ();		
		}
		else if(GameInformation.SceneName == "Guild Wars2")
		{
			Connect ();		
		}
		else if(GameInformation.SceneName == ArenaStaticData.Arena_Lobby_Scense)
		{
			Connect();
		}
		else if(GameInformation.SceneName.Equals(ArenaStaticData.Arena_Field_Scense))
		{
			Connect();
		}
	}

	public void OnConnectedToServer()
	{
		Debug.Log("Successfully Connected To PhotonServer.");
	}

	/// <summary>
	/// Either starts a fresh connection and leaves the room choice to OnJoinedLobbyDelay after the
	/// lobby is joined, or, when already connected, sends the scene's join request directly.
	/// </summary>
	public void Connect()
	{
		if (!PhotonNetwork.connected) {
			// Tells OnJoinedLobbyDelay that this lobby join follows a fresh connection, which in
			// Forest and WorldMap lets it choose a room.
			GameInformation.connectToJoinedLobby = true; //TRUE
			PhotonNetwork.ConnectUsingSettings (GAME_VERSION);
		}
		else {
			RoomOptions roomOptions = new RoomOptions ();
			roomOptions.IsOpen = true;
			roomOptions.IsVisible = true;
			// Lobby channels take up to 100 players; without a chosen channel the default Channel1
			// is used.
			if (GameInformation.SceneName == "Lobby") {
				roomOptions.MaxPlayers = 100;
				if (!string.IsNullOrEmpty (GameInformation.channelToConnect)) {
					PhotonNetwork.JoinOrCreateRoom (GameInformation.channelToConnect, roomOptions, TypedLobby.Default);
				} else {
					PhotonNetwork.JoinOrCreateRoom ("Channel1", roomOptions, TypedLobby.Default);
				}
			}
			else if (GameInformation.SceneName == "Forest") {
				// In Forest a direct join happens only after a disconnect or when
				// GameInformation.Entry is set; otherwise this branch sends nothing.
				if (disconnectToConnect || GameInformation.Entry) {

					// While the drop system panel is open the join is put off and
					// disconnectToConnect stays set, so a later call can still rejoin.
					DropSystemScreen dialog = UIScreenManager.Instance.GetActiveScreen("DropSystemPanel") as DropSystemScreen;
					if(dialog != null)
					{
						return;
					}

					disconnectToConnect = false;
					roomOptions.MaxPlayers = 5;

					if (!string.IsNullOrEmpty (GameInformation.PartyID) && !string.IsNullOrEmpty (ForestGenerator.partyRoomName)) {
						//New Code for exploring another map in partyquest/challenges
						string pRoomName = string.Empty;
						// A party room name with a dash is cut to its part before the first dash,
						// e.g. "Room12-3" joins "Room12".
						if(ForestGenerator.partyRoomName.Contains("-"))
						{
							pRoomName = ForestGenerator.partyRoomName.Split(new char[]{'-'})[0];
						}
						else
						{
							pRoomName = ForestGenerator.partyRoomName;
						}
							
						PhotonNetwork.JoinOrCreateRoom (pRoomName, roomOptions, TypedLobby.Default);
					} else {
						PhotonNetwork.JoinOrCreateRoom (GameInformation.currentRoom, roomOptions, TypedLobby.Default);
					}
				}
			}
			else if (GameInformation.SceneName == "ForestBoss") {
				PhotonNetwork.JoinOrCreateRoom (GameInformation.currentBossRoom, roomOptions, TypedLobby.Default);
			}
			else if (GameInformation.SceneName == "WorldMap") {
				StartCoroutine (CreateJoinRoom ());
			}
			else if (GameInformation.SceneName == m_Mine) {
				roomOptions.MaxPlayers = 100;
				if (!string.IsNullOrEmpty (GameInformation.channelToConnect)) {
					PhotonNetwork.JoinOrCreateRoom (GameInformation.channelToConnect, roomOptions, TypedLobby.Default);
				} else {
					if (GameInformation.SceneName == "Lobby") {
						PhotonNetwork.JoinOrCreateRoom ("Channel1", roomOptions, TypedLobby.Default);
					} else if (GameInformation.SceneName == m_Mine) {
						// Mine scenes default to MineChannel1 when no channel was chosen.
						PhotonNetwork.JoinOrCreateRoom ("MineChannel1", roomOptions, TypedLobby.Default);
					}
				} 
			}
			else if (GameInformation.SceneName == "Guild Wars2") {

				// Guild war rooms use channelToConnect as given, with no default name and no
				// player limit set.
				PhotonNetwork.JoinOrCreateRoom (GameInformation.channelToConnect, roomOptions, TypedLobby.Default);
			}
			else if (GameInformation.SceneName == "BossRaid") {
				roomOptions.MaxPlayers = 5;
				// Rooms are tagged Type=BossRaid so JoinRandomRoom can filter on it; an expected
				// max player count of 0 accepts any room size. When the join request cannot be
				// sent, a room named after currentBossRoom is created.
				roomOptions.CustomRoomProperties = new ExitGames.Client.Photon.Hashtable(){{"Type", "BossRaid"}};
				if (!PhotonNetwork.JoinRandomRoom(roomOptions.CustomRoomProperties, 0))
				{
					PhotonNetwork.CreateRoom (GameInformation.currentBossRoom, roomOptions, TypedLobby.Default);
				}
			}
			else if(GameInformation.SceneName.Equals(ArenaStaticData.Arena_Field_Scense))
			{
				var roomName = GameInformation.currentRoom;
				
				// Arena size comes from ArenaHandler.GetMaxPlayer and is cast to byte, so a value
				// above 255 wraps.
				roomOptions.MaxPlayers = (byte)ArenaHandler.GetMaxPlayer();
				disconnectToConnect = false;
				// Arena rooms are hidden from the room list, so they can only be reached by name.
				roomOptions.IsVisible = false;
				try
				{
					// The arena master may create the room, while other players only join, so they
					// can enter only once the master's room exists.
					if(ArenaHandler.isMaster)
					{
						PhotonNetwork.JoinOrCreateRoom(roomName, roomOptions, TypedLobby.Default);
					}
					else
					{
						PhotonNetwork.JoinRoom(roomName);
					}
				}
				catch
				{
					//Fail to Enter The Room
					if(ArenaHandler.isMaster)
					{
						// If the request throws, a coroutine keeps retrying once per frame until
						// the client is connected and in a room.
						StartCoroutine(ReCreateJoinArenaRoom(roomName, roomOptions));
					}
					else
					{
						StartCoroutine(ReJoinArenaRoom(roomName));
					}
				}
			}
		}
	}

	/// <summary>
	/// Loops once per frame until the client is connected and in a room: it reconnects while
	/// offline, otherwise reissues JoinOrCreateRoom. A throw starts a nested copy of this coroutine
	/// and waits for it to finish before looping again.
	/// </summary>
	IEnumerator ReCreateJoinArenaRoom(string roomName, RoomOptions roomOptions)
	{
		while (!PhotonNetwork.connected || PhotonNetwork.room == null) {
			if (!PhotonNetwork.connected) {
				GameInformation.connectToJoinedLobby = true; //TRUE
				PhotonNetwork.ConnectUsingSettings (GAME_VERSION);
			}
			else{
				disconnectToConnect = false;
				
				bool ReLoad = false;
				try
				{
					PhotonNetwork.JoinOrCreateRoom(roomName, roomOptions, TypedLobby.Default);
				}
				catch
				{
					ReLoad = true;
				}
				
				if(ReLoad)
				{
					yield return StartCoroutine(ReCreateJoinArenaRoom(roomName, roomOptions));
				}
			}
			yield return null;
		}
	}

	/// <summary>
	/// Same loop as ReCreateJoinArenaRoom but it only joins, so it keeps waiting until the room
	/// exists.
	/// </summary>
	IEnumerator ReJoinArenaRoom(string roomName)
	{
		while (!PhotonNetwork.connected || PhotonNetwork.room == null) {
			if (!PhotonNetwork.connected) {
				GameInformation.connectToJoinedLobby = true; //TRUE
				PhotonNetwork.ConnectUsingSettings (GAME_VERSION);
			}
			else{
				disconnectToConnect = false;
				
				bool ReLoad = false;
				try
				{
					PhotonNetwork.JoinRoom(roomName);
				}
				catch
				{
					ReLoad = true;
				}
				
				if(ReLoad)
				{
					yield return StartCoroutine(ReJoinArenaRoom(roomName));
				}
			}
			yield return null;
		}
	}

	/// <summary>
	/// Polls every 0.1 s until the client is on the master server, then repeats JoinOrCreateRoom
	/// every 0.1 s until the request is sent. bLobbyToWorldWithParty is cleared once the request is
	/// sent, before the join succeeds.
	/// </summary>
	IEnumerator CreateJoinRoom()
	{	
		while (PhotonNetwork.Server != ServerConnection.MasterServer) {
			yield return new WaitForSeconds (0.1f);
		}

		RoomOptions roomOptions = new RoomOptions();
		roomOptions.IsOpen = true;
		roomOptions.IsVisible = true;
		roomOptions.MaxPlayers = 5;
		while (PhotonNetwork.JoinOrCreateRoom (GameInformation.currentRoom, roomOptions, TypedLobby.Default) == false) {
			yield return new WaitForSeconds (0.1f);
		}

		GameInformation.bLobbyToWorldWithParty = false;
	}

	/// <summary>
	/// Only Lobby and Mine scenes react here, by calling ResetController.
	/// </summary>
	public void OnConnectionFail(){
		if (GameInformation.SceneName == "WorldMap") {
		} else if (GameInformation.SceneName == "Lobby" || GameInformation.SceneName == m_Mine) {
			ResetController ();
		} else if (GameInformation.SceneName == "Forest") {
		}
	}



	/// <summary>
	/// For drops that are not an expected scene exit, calls Connect and sets isFromDisconnect and
	/// disconnectToConnect, so FixedUpdate and Connect treat the next join as a rejoin. Each scene
	/// has its own list of exits that count as expected.
	/// </summary>
	public void OnDisconnectedFromPhoton(){
		if (GameInformation.SceneName == "WorldMap")
		{
			// A disconnect caused by leaving for the lobby or forest, or by the settings' return to
			// the character select or logout (as in the lobby), is expected, so no reconnect is started.
			if (GameInformation.ToLobby || GameInformation.ToForest || GameInformation.isCharSelect || GameInformation.isLogout) {
				return;
			}
			// The loading panel stays up until OnJoinedRoom force-hides it.
			UIScreenManager.Instance.Show ("LoadingWindowPanel3");

			Connect ();

			if (!isFromDisconnect) {
				isFromDisconnect = true;
			}
			if(!disconnectToConnect)
			{
				disconnectToConnect = true;
			}
		}
		else if (GameInformation.SceneName == "Lobby" || GameInformation.SceneName == m_Mine)
		{
			if(GameInformation.isCharSelect || GameInformation.isLogout)
			{
				return;
			}

			// Channel and trade state is reset so that OnJoinedRoom sets up the chat channel again
			// on the next join.
			GameInformation.hasConnectedToAChannel = false;
			GameInformation.tradeListing = string.Empty;
			GameInformation.isTradingActive = false;
			Connect();


			// For these exits Connect has already been called, but the flags and the loading panel
			// are skipped.
			if(GameInformation.setUp_CharacterSelect || GameInformation.isExitSelect || GameInformation.ToWorldMap){
				return;
			}
			if(!isFromDisconnect)
			{
				isFromDisconnect = true;
			}
			if(!disconnectToConnect)
			{
				disconnectToConnect = true;
			}

			UIScreenManager.Instance.Show ("LoadingWindowPanel3");
		}
		else if (GameInformation.SceneName == "Forest")
		{
			if(GameInformation.ToWorldMap)
			{
				return;
			}

			// In Forest and ForestBoss a reconnect happens only while monsters remain to be
			// killed; after that the disconnect is left alone.
			if(GameInformation.MonsterNeedToKill > 0)
			{
				UIScreenManager.Instance.Show ("LoadingWindowPanel3");
				Connect();
				if (!isFromDisconnect) {
					isFromDisconnect = true;
				}
				if(!disconnectToConnect)
				{
					disconnectToConnect = true;
				}
			}
		}
		else if (GameInformation.SceneName == "ForestBoss")
		{
			if(GameInformation.MonsterNeedToKill > 0)
			{
				UIScreenManager.Instance.Show ("LoadingWindowPanel3");
				Connect();
				if (!isFromDisconnect) {
					isFromDisconnect = true;
				}
				if(!disconnectToConnect)
				{
					disconnectToConnect = true;
				}
			}

		}
		else if (GameInformation.SceneName == "Guild Wars2")
		{
			// Guild war, boss raid and arena scenes reconnect on every disconnect, with no
			// expected-exit checks.
			Connect();

			if(!isFromDisconnect)
			{
				isFromDisconnect = true;
			}
			if(!disconnectToConnect)
			{
				disconnectToConnect = true;
			}
		}
		else if (GameInformation.SceneName == "BossRaid")
		{
			Connect();

			if(!isFromDisconnect)
			{
				isFromDisconnect = true;
			}
			if(!disconnectToConnect)
			{
				disconnectToConnect = true;
			}
		}
		else if (GameInformation.SceneName.Equals(ArenaStaticData.Arena_Field_Scense))
		{
			Connect();

			if(!isFromDisconnect)
			{
				isFromDisconnect = true;
			}
			if(!disconnectToConnect)
			{
				disconnectToConnect = true;
			}
		}
		else if (GameInformation.SceneName.Equals(ArenaStaticData.Arena_Lobby_Scense))
		{
			Connect();
			
			if(!isFromDisconnect)
			{
				isFromDisconnect = true;
			}
			if(!disconnectToConnect)
			{
				disconnectToConnect = true;
			}
		}
	}
	
	/// <summary>
	/// Only Forest reacts while connected: it announces the player who left for 5 seconds and
	/// refreshes the party view when the HUD is open.
	/// </summary>
	public void OnPhotonPlayerDisconnected(PhotonPlayer other){

		if (GameInformation.SceneName == "WorldMap") {
		} else if (GameInformation.SceneName == "Lobby") {
		} else if (GameInformation.SceneName == "Forest") {

			if (PhotonNetwork.connected) {
				TopNotificationManager.Instance.TopNotificationPanel.InitializeMessage2 (other.NickName, "has left the room.");
				TopNotificationManager.Instance.TopNotificationPanel.ShowTopNotification();
				TopNotificationManager.Instance.TopNotificationPanel.HideTopNotification(5f);

				ForestHUDScreen ResultScreen = UIScreenManager.Instance.GetActiveScreen ("ForestHUDPanel") as ForestHUDScreen;
				if (ResultScreen != null) {
					ResultScreen.partyPopUp.GetComponent<PartyView>().DataUpdate();
				}
			}
		}

	}

	public void OnPhotonPlayerConnected(PhotonPlayer other) {
		if (GameInformation.SceneName == "Forest") {
			string usernameJoin = other.NickName;
			// Only the message text is localized; the nickname is shown as received.
			string message = Localization.Localize ("has joined the room.");
			TopNotificationManager.Instance.TopNotificationPanel.InitializeMessage2 (usernameJoin, message);
			TopNotificationManager.Instance.TopNotificationPanel.ShowTopNotification();
			TopNotificationManager.Instance.TopNotificationPanel.HideTopNotification(5f);

			ForestHUDScreen ResultScreen = UIScreenManager.Instance.GetActiveScreen ("ForestHUDPanel") as ForestHUDScreen;
			if (ResultScreen != null) {
				ResultScreen.partyPopUp.GetComponent<PartyView>().DataUpdate();
			}
		
		}
	}

	/// <summary>
	/// Chooses and joins the room for the current scene after the lobby is joined. It is a
	/// coroutine so Forest and WorldMap can wait for the socket connection and for the room list to
	/// fill.
	/// </summary>
	IEnumerator OnJoinedLobbyDelay()
	{
		RoomOptions roomOptions = new RoomOptions ();

		roomOptions.IsOpen = true;
		roomOptions.IsVisible = true;

		if (GameInformation.SceneName == "Lobby" || GameInformation.SceneName == m_Mine) {
			// A lobby join bound for the boss switches SceneName to ForestBoss first, so
			// CreatePartyRoomAndJoinWorldMapStage takes its ForestBoss branch.
			if (GameInformation.ToBoss) {
				GameInformation.SceneName = "ForestBoss";

				GameObject PhotonNetworkingManager = GameObject.Find("PhotonNetworkingManager");

				PhotonNetworkingManager.GetComponent<PhotonNetworkingManager>().CreatePartyRoomAndJoinWorldMapStage(GameInformation.currentRoom);
				yield break;
			}
			roomOptions.MaxPlayers = 100;
			if (!string.IsNullOrEmpty (GameInformation.channelToConnect)) {
				PhotonNetwork.JoinOrCreateRoom (GameInformation.channelToConnect, roomOptions, TypedLobby.Default);
			} else {
				PhotonNetwork.JoinOrCreateRoom ("Channel1", roomOptions, TypedLobby.Default);
			}
		}
		else if (GameInformation.SceneName == "Forest") {
			// An error flagged by OnJoinedRoom is shown once and ends this join attempt.
			if (worldMapShowErrorMessage) {
				worldMapShowErrorMessage = false;
				UIScreenManager.Instance.Show ("DynamicErrorPanel");
				DynamicErrorScreen dialog = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
				dialog.InitializeMessage ("Cannot join party members in stage. Most enemies have already been defeated.");
				UIScreenManager.Instance.ForceHide ("LoadingWindowPanel3");
				yield break;
			}

			// Waits for the game's socket connection; a 0.001 s wait resumes on about the next
			// frame.
			while(GameInformation.isConnectedToSocket == false)
			{
				yield return new WaitForSeconds(0.001f);
			}

			// Solo players go through Connect's Forest path directly.
			if(string.IsNullOrEmpty(GameInformation.PartyID))
			{
				Connect();
			}
			if(GameInformation.connectToJoinedLobby == true)
			{
				GameInformation.connectToJoinedLobby = false;

				// Polls the room list up to 50 times, about one frame each, because it can still
				// be empty just after the lobby join; after 50 tries it goes on with whatever list
				// it has.
				int timer = 0;
				
				RoomInfo[] rooms = PhotonNetwork.GetRoomList();
				
				while(rooms.Length == 0){
					rooms = PhotonNetwork.GetRoomList();
					yield return new WaitForSeconds(0.001f);
					
					timer = timer + 1;
					
					if(timer >= 50)
						break;
				}

				// An existing room named exactly currentRoom is joined; a replay joins or creates
				// it anyway; otherwise Connect is tried while monsters remain.
				if (rooms.ToList().Find(x => x.Name.Equals(GameInformation.currentRoom)) != null)
				{
					roomOptions.MaxPlayers = 5;
					PhotonNetwork.JoinOrCreateRoom (GameInformation.currentRoom, roomOptions, TypedLobby.Default);
				}
				else if (GameInformation.OnReplayButtonClick)
				{
					roomOptions.MaxPlayers = 5;
					PhotonNetwork.JoinOrCreateRoom (GameInformation.currentRoom, roomOptions, TypedLobby.Default);
				}
				else if (GameInformation.MonsterNeedToKill > 0)
				{
					Connect ();
				}
			}
		}
		else if (GameInformation.SceneName == "WorldMap") {
			if (worldMapShowErrorMessage) {
				worldMapShowErrorMessage = false;
				UIScreenManager.Instance.Show ("DynamicErrorPanel");
				DynamicErrorScreen dialog = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
				dialog.InitializeMessage ("Cannot join party members in stage. Most enemies have already been defeated.");
			}
			UIScreenManager.Instance.ForceHide ("LoadingWindowPanel3");
			if (GameInformation.partyMembersName.Count > 0) {
				while(GameInformation.isConnectedToSocket == false)
				{
					yield return new WaitForSeconds(0.001f);
				}
				
				// With party members listed but no PartyID, the client disconnects, clears
				// currentRoom and reloads the world map through LoadingScreen, carrying the
				// available stage in TempStageNumber.
				if(string.IsNullOrEmpty(GameInformation.PartyID))
				{
					GameInformation.ToWorldMap = true;
					PhotonNetwork.Disconnect ();
					GameInformation.currentRoom = string.Empty;
					GameInformation.Character_Location = "World Map";
					ChatUI.chatUi.OpenChatBox = false;

					GameInformation.TempStageNumber = GameInformation.ChangeStageAvail;

					Application.LoadLevel ("LoadingScreen");
					yield break;
				}

				// Only a lobby join that followed ConnectUsingSettings starts CreateJoinRoom; the
				// flag is cleared first so a later lobby join does not start another one.
				if (GameInformation.connectToJoinedLobby == true) {
					GameInformation.connectToJoinedLobby = false;
					StartCoroutine (CreateJoinRoom ());
				}
			}

		}
		else if (GameInformation.SceneName == "Guild Wars2") {
			roomOptions.MaxPlayers = 100;
			if (!string.IsNullOrEmpty (GameInformation.channelToConnect)) {
				PhotonNetwork.JoinOrCreateRoom (GameInformation.channelToConnect, roomOptions, TypedLobby.Default);
			} else {
				// The guild war default is "aChannel1", a different room from the lobby's
				// "Channel1".
				PhotonNetwork.JoinOrCreateRoom ("aChannel1", roomOptions, TypedLobby.Default);
			}
		}
		else if (GameInformation.SceneName == "ForestBoss") {
			roomOptions.MaxPlayers = 5;
			PhotonNetwork.JoinOrCreateRoom (GameInformation.currentBossRoom, roomOptions, TypedLobby.Default);
		}
		else if (GameInformation.SceneName == "BossRaid") {

			roomOptions.MaxPlayers = 5;
			// Same Type tag as Connect's BossRaid branch, so both paths filter on the same
			// property.
			roomOptions.CustomRoomProperties = new ExitGames.Client.Photon.Hashtable(){{"Type", "BossRaid"}};
			
			while(!PhotonNetwork.JoinRandomRoom(roomOptions.CustomRoomProperties, 0))
			{
				PhotonNetwork.CreateRoom (GameInformation.currentBossRoom, roomOptions, TypedLobby.Default);
			}
			
		}
	}

	/// <summary>
	/// PUN lobby callback; the work moves to a coroutine so it can wait across frames.
	/// </summary>
	public void OnJoinedLobby(){		
		StartCoroutine (OnJoinedLobbyDelay ());
	}

	public void OnJoinedRoom()
	{
		UIScreenManager.Instance.ForceHide ("LoadingWindowPanel3");

		if(PhotonNetwork.connected)
		{
			if (GameInformation.SceneName == "WorldMap") {
				// A stage room with no LastWave property is entered: the message queue is paused,
				// holding incoming events, and the start screen checks stamina. With LastWave set,
				// the loading panel is shown, ToForest is cleared and the error is flagged for
				// OnJoinedLobbyDelay.
				if(!PhotonNetwork.room.CustomProperties.ContainsKey("LastWave")){
					
					PhotonNetwork.isMessageQueueRunning = false;
					
					WorldMapStartScreen worldmapstart = UIScreenManager.Instance.
						GetActiveScreen("WorldMapStartPanel") as WorldMapStartScreen;
					if(worldmapstart != null)
						StartCoroutine(worldmapstart.CheckStamina());
					
				} else {
					
					UIScreenManager.Instance.Show("LoadingWindowPanel3");

					GameInformation.ToForest = false;
						
					worldMapShowErrorMessage = true;
				}
			} else if (GameInformation.SceneName == "Lobby") {
				// Going to the boss pauses the message queue before LoadingScreen loads, so room
				// events are held rather than handled in this scene.
				if(GameInformation.ToBoss){
					PhotonNetwork.isMessageQueueRunning = false;
					Application.LoadLevel ("LoadingScreen");
					return;
				}

				// Adds two per-channel keys with empty values if missing, then pushes the whole
				// property table; for channel "Channel2" the keys are "Channel2a" and
				// "Channel2completeA".
				if(!PhotonNetwork.room.CustomProperties.ContainsKey(GameInformation.channelToConnect + "a")){
					PhotonNetwork.room.CustomProperties.Add(GameInformation.channelToConnect + "a", string.Empty);
				}

				if(!PhotonNetwork.room.CustomProperties.ContainsKey(GameInformation.channelToConnect + "completeA")){
					PhotonNetwork.room.CustomProperties.Add(GameInformation.channelToConnect + "completeA", string.Empty);
				}
				
				PhotonNetwork.room.SetCustomProperties(PhotonNetwork.room.CustomProperties);
				GameInformation.currentChannel = PhotonNetwork.room.Name;

				// Chat setup runs only on the first join after hasConnectedToAChannel was cleared,
				// e.g. by OnDisconnectedFromPhoton or CreateAvailableRoom.
				if(GameInformation.hasConnectedToAChannel == false){
					GameInformation.hasConnectedToAChannel = true;
					ChatUI.chatUi.SetupChannel();
					StartCoroutine(Update_Channel());
				}
				LobbyHUDScreen lbs = UIScreenManager.Instance.GetActiveScreen ("LobbyHUDPanel") as LobbyHUDScreen;
				if (lbs != null) {
					lbs.ChannelText.gameObject.SetActive(true);

					// Only the word Channel is localized, so "Channel3" keeps its number after the
					// translated word.
					lbs.ChannelText.text = PhotonNetwork.room.Name.Replace("Channel", Localization.Localize("Channel"));

				}
			} else if (GameInformation.SceneName == "Forest") {

				LoadingWindowScreen lws = UIScreenManager.Instance.GetActiveScreen ("LoadingWindowPanel3") as LoadingWindowScreen;
				if (lws != null) {
					UIScreenManager.Instance.ForceHide ("LoadingWindowPanel3");
				}


				if (GameInformation.OnReplayButtonClick) {
					if (!PhotonNetwork.room.CustomProperties.ContainsKey ("LastWave")) {
						PhotonNetwork.isMessageQueueRunning = false;
						
						DropSystemScreen drop = UIScreenManager.Instance.GetActiveScreen ("DropSystemPanel") as DropSystemScreen;
						
						// The drop system panel must be active and carry a WorldMapStartScreen for
						// a replay to reach the stamina check.
						StartCoroutine (drop.GetComponent<WorldMapStartScreen>().CheckStamina ());

					} else {
						UIScreenManager.Instance.Show ("LoadingWindowPanel3");

						GameInformation.ToForest = false;
						worldMapShowErrorMessage = true;
						
						// In a replay the client also disconnects, which the world map branch does
						// not do.
						PhotonNetwork.Disconnect ();
					}
				}
			}
			else if (GameInformation.SceneName == m_Mine) {
				// Shows the mine HUD if it is not active yet so the channel label can be set
				// either way.
				MineHUDPanel mhp = UIScreenManager.Instance.GetActiveScreen("MinePanel") as MineHUDPanel;
				if(mhp != null) {
					mhp.ChannelText.gameObject.SetActive(true);
					mhp.ChannelText.text = ChannelStaticFunction.TranslationChannelName(GameInformation.channelToConnect);
				} else {
					UIScreenManager.Instance.Show("MinePanel");
					mhp = UIScreenManager.Instance.GetActiveScreen("MinePanel") as MineHUDPanel;
					mhp.ChannelText.gameObject.SetActive(true);
					mhp.ChannelText.text = ChannelStaticFunction.TranslationChannelName(GameInformation.channelToConnect);
				}
			}
			else if (GameInformation.SceneName == "BossRaid") {
				// Spawns a networked object owned by this client at the manager's position in
				// group 0, and stores its PhotonView in GameInformation.MyPhotonView.
				GameObject PhotonInstance = PhotonNetwork.Instantiate("BossMatchingPhontInstance", transform.position, Quaternion.identity, 0);
				if(PhotonInstance == null)
				{
					Debug.Log("Fail");
				}
				GameInformation.MyPhotonView = PhotonInstance.GetComponent<PhotonView>();
				
			}

		}
	}

	IEnumerator Update_Channel(){
		yield break;
	}

	/// <summary>
	/// codeAndMsg[1] holds the server's message; only the "Game full" reply is handled.
	/// CancelInvoke stops every pending Invoke on this component.
	/// </summary>
	public void OnPhotonJoinRoomFailed(object[] codeAndMsg){
		if(codeAndMsg[1].ToString().Equals("Game full"))
		{
			UIScreenManager.Instance.ForceHide ("LoadingWindowPanel2");
			UIScreenManager.Instance.ForceHide ("LoadingWindowPanel3");
			CancelInvoke ();
			if (GameInformation.SceneName == "Lobby" || GameInformation.SceneName == m_Mine) {
				
				// In Lobby and Mine the failure is counted and the error dialog gets
				// IsTransferToAvailableChannel set.
				GameInformation.totalFailedJoinRoom = GameInformation.totalFailedJoinRoom + 1;
				
				UIScreenManager.Instance.Show ("DynamicErrorPanel");

				DynamicErrorScreen dialog = UIScreenManager.Instance.GetActiveScreen ("DynamicErrorPanel") as DynamicErrorScreen;
				dialog.InitializeMessage ("Selected Channel is full. You will be transferred to another available channel.");
				dialog.IsTransferToAvailableChannel = true;
			}
		}
	}

	
	/// <summary>
	/// Picks a free channel, saves its name, then disconnects and reloads through LoadingScreen
	/// with ToLobby set, so the next scene's Connect joins channelToConnect. When offline it only
	/// calls Connect.
	/// </summary>
	public void CreateAvailableRoom()
	{
		RoomOptions roomOptions = new RoomOptions ();
		roomOptions.IsOpen = true;
		roomOptions.IsVisible = true;

		if (PhotonNetwork.connected == true) {
			string tempChannel;

			switch(GameInformation.SceneName)
			{
			case "Mine":
				tempChannel = "MineChannel";
				break;
			case "Jungle":
				tempChannel = "JungleChannel";
				break;
			default:
				tempChannel = "Channel";
				break;
			}

			// Empty when every channel number is taken, in which case Connect falls back to
			// Channel1 or MineChannel1.
			GameInformation.channelToConnect = GetAvailableRoom(tempChannel);

			BinaryFormatter bf3 = new BinaryFormatter ();

			// The channel is saved only when Channel.sv already exists; FileMode.Open does not
			// truncate, so the new record overwrites the file from its start.
			if (File.Exists (Application.persistentDataPath + "/Channel.sv")) {
				
				FileStream file3 = File.Open (Application.persistentDataPath + "/Channel.sv", FileMode.Open);
				
				ChannelInfo chInfo = new ChannelInfo();
				
				chInfo.ChannelName = GameInformation.channelToConnect;
				
				bf3.Serialize(file3,chInfo);
				
				file3.Close();
			}
			

			GameInformation.otherPlayerListingName = new List<string>();
			GameInformation.otherPlayerListing = new List<string>();
			
			GameInformation.currentChannel = GameInformation.channelToConnect;
			
			ChatUI.chatUi.DisconnectFromChannel ();
			
			GameInformation.hasConnectedToAChannel = false;
			
			PhotonNetwork.Disconnect();
			
			GameInformation.ToLobby = true;
			
			Application.LoadLevel("LoadingScreen");

		} else {
			Connect();
		}
	}

	/// <summary>
	/// First returns any listed channel with the given prefix that is not full. Otherwise it returns the lowest unused
	/// number from 1 to maxChannel-1 with the given prefix, e.g. "Channel3" when rooms 1 and 2
	/// exist. It returns empty when numbers 1 to 4 are all taken.
	/// </summary>
	string GetAvailableRoom(string names)
	{
		ChannelNames = new List<string>();
		ChannelNumbers = new List<int>();
		foreach(RoomInfo ri in PhotonNetwork.GetRoomList())
		{
			// Room names must end in a number once the prefix is removed, e.g. "MineChannel2"
			// gives 2. A name with any other suffix, such as a party room's, is skipped.
			int channelNumber;
			if(ri.Name.Contains("Channel") && !ri.Name.Contains(m_Mine) && !ri.Name.Contains("Jungle") && int.TryParse(ri.Name.Replace("Channel", string.Empty), out channelNumber))
			{
				ChannelNames.Add(ri.Name);
				ChannelNumbers.Add(channelNumber);
			}
			else if(ri.Name.Contains(m_Mine) && int.TryParse(ri.Name.Replace("MineChannel", string.Empty), out channelNumber))
			{
				ChannelNames.Add(ri.Name);
				ChannelNumbers.Add(channelNumber);
			}
			else if(ri.Name.Contains("Jungle") && int.TryParse(ri.Name.Replace("JungleChannel", string.Empty), out channelNumber))
			{
				ChannelNames.Add(ri.Name);
				ChannelNumbers.Add(channelNumber);
			}
		}
		
		foreach(RoomInfo ri in PhotonNetwork.GetRoomList())
		{
			// Only rooms recognised above, with the wanted prefix and not full, qualify; with
			// prefix "Channel", "MineChannel2" fails StartsWith.
			if(ChannelNames.Contains(ri.Name) && ri.Name.StartsWith(names) && ri.PlayerCount != ri.MaxPlayers)
			{
				return ri.Name;
			}
		}

		for(int i = 1; i < maxChannel; i++)
		{
			if(!ChannelNumbers.Contains(i))
			{
				return names + i;
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// Joins or creates the named room with a capacity set by scene: 5 for WorldMap and Forest, 2
	/// for Lobby, Mine and Guild Wars2. ForestBoss instead searches for a random tagged room and,
	/// if that request is not sent, joins or creates a room named after FinalUsername; other scenes
	/// send nothing.
	/// </summary>
	public void CreatePartyRoomAndJoinWorldMapStage(string stageString)
	{
		RoomOptions roomOptions = new RoomOptions ();
		roomOptions.IsOpen = true;
		roomOptions.IsVisible = true;

		if (GameInformation.SceneName == "WorldMap" ||
		    GameInformation.SceneName == "Forest") {
			roomOptions.MaxPlayers = 5;
			PhotonNetwork.JoinOrCreateRoom (stageString, roomOptions, TypedLobby.Default);

		} else if (GameInformation.SceneName == "Lobby" || GameInformation.SceneName == m_Mine) {
			roomOptions.MaxPlayers = 2;
			PhotonNetwork.JoinOrCreateRoom (stageString, roomOptions, TypedLobby.Default);

		} else if (GameInformation.SceneName == "Guild Wars2") {
			roomOptions.MaxPlayers = 2;
			PhotonNetwork.JoinOrCreateRoom (stageString, roomOptions, TypedLobby.Default);
		} else if (GameInformation.SceneName == "ForestBoss") {
			roomOptions.MaxPlayers = 5;
			roomOptions.CustomRoomProperties = new ExitGames.Client.Photon.Hashtable(){{"RoomType", "BossRaid"}};
			
			if (!PhotonNetwork.JoinRandomRoom(roomOptions.CustomRoomProperties, 0))
			{
				PhotonNetwork.JoinOrCreateRoom (GameInformation.FinalUsername, roomOptions, TypedLobby.Default);
			}
		}
	}



	/// <summary>
	/// Parents the main camera to the CameraParent object and sets an orthographic size of 6;
	/// CameraParent must exist in the scene.
	/// </summary>
	public void RemoveCameraFromPlayer()
	{
		GameObject cameraParent = GameObject.Find ("CameraParent");

		Transform tranform = cameraParent.transform;

		Camera.main.transform.SetParent (tranform);
		Camera.main.orthographicSize = 6f;
	}

	public void ResetController()
	{
	}

	/// <summary>
	/// Polls reachability each physics step. Losing the network sets the reconnect flags; when it
	/// returns, Connect is called once if Photon is disconnected. In ArenaField, Connect is also
	/// called on every step while the client is not in a room.
	/// </summary>
	void FixedUpdate()
	{
		networkReachability = Application.internetReachability;

		if (GameInformation.IsUpgradeEquipmentTutorialDone || 
		    !GameInformation.IsUpgradeEquipmentTutorialDone) {
			if (networkReachability == NetworkReachability.NotReachable) {
				if (!isFromDisconnect) {
					isFromDisconnect = true;
				}
				if(!disconnectToConnect)
				{
					disconnectToConnect = true;
				}
			} else if (networkReachability == NetworkReachability.ReachableViaCarrierDataNetwork ||
				networkReachability == NetworkReachability.ReachableViaLocalAreaNetwork) {
				// isFromDisconnect is cleared before Connect, so each recovery triggers a single
				// reconnect call from here.
				if (isFromDisconnect) {
					isFromDisconnect = false;
					if(!PhotonNetwork.connected)
					{
						Connect();
					}
				} else if(GameInformation.SceneName != null && GameInformation.SceneName.Equals("ArenaField")
				          && PhotonNetwork.room == null){
					Connect();
				}
			}
		}
	}
}
