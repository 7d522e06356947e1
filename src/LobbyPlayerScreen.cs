/*
 * Drives the pop-up shown when the local player selects another player in a lobby or mine scene.
 * InitializePlayerValues stores the target's ids and builds a PartyInfo. It then sets each
 * button's label and interactable state, first from the integer flags and then from the target's
 * live Photon custom properties. Start reads viewID, so that value must be in place before Start
 * runs. Start places the panel beside the target's avatar and computes the request hash. Button
 * handlers send Photon RPCs, hand the target's data to whichever HUD is active (LobbyHUDScreen or
 * MineHUDPanel), or post forms to the game server and act on the reply, and most paths end by
 * closing the panel through OnBack.
 */
using ExitGames.Client.Photon;
using SimpleJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

public class LobbyPlayerScreen : ActiveScreen {

	/// <summary>
	/// Sprite names looked up in the button asset bundle: the invite icon is used when the target
	/// has no guild, the no-guild icon for guild states 1 to 3.
	/// </summary>
	private const string NO_GUILD_ICON_STRING = "lobby no guild button";
	private const string GUILD_ICON_STRING = "lobby invite guild button";
	private const string SHOW_COMP_ICON_STRING = "lobby show companion button";
	private const string HIDE_ICON_STRING = "lobby hide companion button";

#region IN INSPECTOR VARIABLES

	/// <summary>
	/// Photon view id of the target's avatar; Start resolves it to selectedPlayer, whose PhotonView
	/// later carries the trade RPCs.
	/// </summary>
	[SerializeField]
	private int viewID;
	[SerializeField]
	private int playerID;
	[SerializeField]
	private int playerGender;
	/// <summary>
	/// The flags below are plain ints where 0 means "no"; isInGuild also uses 1 to 3, and a value
	/// of 2 in isInGuild or isInParty disables blocking.
	/// </summary>
	[SerializeField]
	private int isAFriend;
	[SerializeField]
	private int isInParty;
	[SerializeField]
	private int isInGuild;
	[SerializeField]
	private int playerLevel;
	[SerializeField]
	private string playerName;

	[SerializeField]
	private GameObject background;
	[SerializeField]
	private GameObject selectedPlayer;
	[SerializeField]
	private PartyInfo partyInfo;

	[SerializeField]
	private Vector3 realPosition = Vector3.one;
	[SerializeField]
	private Quaternion realRotation = Quaternion.identity;
	/// <summary>
	/// Offset added to the avatar's local position, e.g. an avatar at (100, 50, 0) puts the
	/// background at (170, 40, 0).
	/// </summary>
	private Vector3 vector = new Vector3(70, -10, 0);

	[SerializeField]
	private Text playerInfoLabel;

	[SerializeField]
	private Text friendTextLabel;
	[SerializeField]
	private Text partyTextLabel;
	[SerializeField]
	private Text guildTextLabel;
	[SerializeField]
	private Text tradeTextlabel;
	[SerializeField]
	private Text blockTextlabel;

	[SerializeField]
	private Button friendButton;
	[SerializeField]
	private Button partyButton;
	[SerializeField]
	private Button guildButton;
	[SerializeField]
	private Button tradeButton;
	[SerializeField]
	private Button blockButton;

	[SerializeField]
	private Image guildImage;
	[SerializeField]
	private Image companionImage;
#endregion

	#region PUBLIC PROPERTIES

	public int ViewID
	{
		get { return viewID; }
	}

	public int PlayerID
	{
		get { return playerID; }
	}

	public int PlayerGender
	{
		get { return playerGender; }
	}

	public string PlayerName
	{
		get { return playerName; }
	}

	#endregion

	#region PRIVATE STRING VARIABLES

	/// <summary>
	/// passcode is the session key from timerLoadingScreen; code is an MD5 hash built from it plus
	/// ids and sent as the "codec" field. Several coroutines overwrite code, and renew_Accept_Trade
	/// sends whatever value was stored last.
	/// </summary>
	private string passcode;
	private string code;
	private string errorInvitingParty;

	#endregion

	private void Start()
	{
		// PhotonView.Find maps the view id to the avatar's view; the panel background is then
		// positioned relative to that object.
		selectedPlayer = PhotonView.Find (viewID).gameObject;

		background.transform.localPosition = selectedPlayer.transform.localPosition + vector;

		passcode = timerLoadingScreen.key_val;
		// The hash input is the concatenation of the user id, the character number and the key,
		// e.g. 123, 1 and "k" hash the text "1231k".
		code = GameInformation.Md5Sum (GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString () + passcode);
	}

	#region BUTTON EVENTS

	/// <summary>
	/// Checks run in order: a local player who belongs to a party but is a normal member cannot
	/// invite; a party with 4 or more names is full; a target who is no longer among the other
	/// Photon players gets a connection error. Only after all three checks pass is the invite
	/// attempted.
	/// </summary>
	public void OnInviteToPartyClick()
	{	
		if (GameInformation.partyMembersName != null && GameInformation.ePartyMaster == GameInformation.E_PARTYMASTER.E_NORMAL) {
			OnBack ();
			UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
			DynamicErrorScreen  dynamicErroeScreen = UIScreenManager.Instance.GetActiveScreen ("DynamicErrorPanel") as DynamicErrorScreen;
			dynamicErroeScreen.InitializeMessage ("You have not power");
			return;
		}

		if (GameInformation.partyMembersName != null && GameInformation.partyMembersName.Count >= 4) {
			UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
			DynamicErrorScreen  dynamicErroeScreen = UIScreenManager.Instance.GetActiveScreen ("DynamicErrorPanel") as DynamicErrorScreen;
			dynamicErroeScreen.InitializeMessage ("The party is full.");
			OnBack ();
			return;
		}

		// Finds the target by nickname; PhotonNetwork.otherPlayers excludes the local player, and
		// Array.Find returns the first match or null.
		PhotonPlayer p = Array.Find (PhotonNetwork.otherPlayers, x => x.NickName.Equals (playerName));

		if (p == null) {
			OnBack ();
			UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
			DynamicErrorScreen  dynamicErroeScreen = UIScreenManager.Instance.GetActiveScreen ("DynamicErrorPanel") as DynamicErrorScreen;
			dynamicErroeScreen.InitializeMessage ("The connection to the server is unstable. please try again.");
			return;
		}

		// The RPC goes only to a target whose PartyID property is empty; a target already in a
		// party still gets the same notification text locally but receives no invite.
		if (string.IsNullOrEmpty (p.CustomProperties ["PartyID"].ToString ())) {
			// Sent to the target alone, carrying the local name, view id, character number and
			// level so the receiver can answer the invite.
			GameInformation.MyPhotonView.RPC ("PartyInvite", p, GameInformation.FinalUsername, GameInformation.MyPhotonView.viewID, GameInformation.CharacterPlayer, GameInformation.PlayerLevel);
			TopNotificationManager.Instance.TopNotificationPanel.Initialize(string.Format(Localization.Localize("You invited {0} to the party."), p.NickName));
			TopNotificationManager.Instance.TopNotificationPanel.ShowTopNotification();
			TopNotificationManager.Instance.TopNotificationPanel.HideTopNotification(5f);
		} else {
			TopNotificationManager.Instance.TopNotificationPanel.Initialize(string.Format(Localization.Localize("You invited {0} to the party."), p.NickName));
			TopNotificationManager.Instance.TopNotificationPanel.ShowTopNotification();
			TopNotificationManager.Instance.TopNotificationPanel.HideTopNotification(5f);
		}
		OnBack ();
	}

	/// <summary>
	/// send message to party server
	/// </summary>
	public IEnumerator PartyInvite()
	{
		// Recomputes the hash because passcode may have changed since Start, then posts the
		// target's id and gender taken from partyInfo.
		code = GameInformation.Md5Sum (GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
		string Party_Invite_URL = "https://game-server.example/DatabasePhp/Party/Invite_Character.php";

		WWWForm Party_Invite_Form = new WWWForm();
		Party_Invite_Form.AddField("idnum", GameInformation.UserIDRandNumber);
		Party_Invite_Form.AddField("chargen", GameInformation.CharacterPlayer);
		Party_Invite_Form.AddField("codec", code);
		Party_Invite_Form.AddField("idnum_inv", partyInfo.PartyMembersID);
		Party_Invite_Form.AddField("chargen_inv", partyInfo.PartyMembersGender);
		WWW Party_Invite_post = new WWW(Party_Invite_URL, Party_Invite_Form);
		yield return Party_Invite_post.Get;

		int ret;
		// On a network error it waits 3 seconds and runs itself again, so it repeats until a
		// request gets through; after that nested run ends, control still reaches the final
		// OnBack.
		if (Party_Invite_post.error != null) {
			yield return new WaitForSeconds(3f);
			yield return StartCoroutine(PartyInvite());
		}
		else if (Party_Invite_post.text == "0") {
			UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
			DynamicErrorScreen dynamicErroeScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
			dynamicErroeScreen.InitializeMessage(Localization.Localize("Player is already in a party"));
        }
		else if (int.TryParse (Party_Invite_post.text, out ret) ) {
			// Any positive number makes the local player party master and records them in
			// partyMyNumberCheck. Other replies, such as negative numbers, "00" or non-numeric
			// text, only close the panel.
			if (ret > 0) {
				GameInformation.ePartyMaster = GameInformation.E_PARTYMASTER.E_MASTER;
				GameInformation.partyMasterName = GameInformation.FinalUsername;
				GameInformation.partyMyNumberCheck.Add (GameInformation.FinalUsername);
				// Invoke calls by method name; after 7 seconds PartyMemberCheck reverts the master
				// state if nobody has joined.
				Invoke ("PartyMemberCheck", 7f);
				OnBack ();
				TopNotificationManager.Instance.TopNotificationPanel.Initialize(Localization.Localize("I invited the party."));
				TopNotificationManager.Instance.TopNotificationPanel.ShowTopNotification();
				TopNotificationManager.Instance.TopNotificationPanel.HideTopNotification(5f);
				yield break;
			}
		}

		OnBack();
	}

	private void PartyMemberCheck()
	{
		// Expects partyMembersName to be non-null; an empty list resets master state, master name
		// and the check list.
		if (GameInformation.partyMembersName.Count <= 0) {
			GameInformation.ePartyMaster = GameInformation.E_PARTYMASTER.E_NONE;
			GameInformation.partyMasterName = null;
			GameInformation.partyMyNumberCheck = new List<string> ();
		}
	}

	public void OnAddFriendButtonClick()
	{
		SoundManager.Instance.PlaySFX ("ButtonTap");

		StartCoroutine (SendFriendRequest());
	}

	public void OnSendPMButtonClick()
	{
		SoundManager.Instance.PlaySFX ("ButtonTap");

		// When the lobby HUD is not the active screen, the mine panel is assumed to be; either way
		// the chat toggle is switched on and this panel is force-hidden by name.
		LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen ("LobbyHUDPanel") as LobbyHUDScreen;
		if (lobbyHUDScreen == null) {
			MineHUDPanel mpHUDScreen = UIScreenManager.Instance.GetActiveScreen ("MinePanel") as MineHUDPanel;
			mpHUDScreen.ChatToggleButton.isOn = true;
		} else {
			lobbyHUDScreen.ChatToggleButton.isOn = true;
		}

		UIScreenManager.Instance.ForceHide ("LobbyPlayerPanel");
	}

	public void OnViewInfoButtonClick()
	{
		SoundManager.Instance.PlaySFX ("ButtonTap");

		//turn off chat
		ChatUI.chatUi.hideChatUI = true;

		// If LobbyHUDPanel is not active, the cast yields null and the first member access throws;
		// the catch then sends the same data to MinePanel instead.
		try {
			LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen ("LobbyHUDPanel") as LobbyHUDScreen;
			lobbyHUDScreen.otherPlayerInfoClicked = true;
			lobbyHUDScreen.otherPlayerPetClicked = true;
			// The id and gender are passed as strings in the HUD's pet fields, which
			// LoadCompanionEquipmentData then reads.
			lobbyHUDScreen.otherPlayerPetName = playerID.ToString();
			lobbyHUDScreen.otherPlayerPetGender = playerGender.ToString();
			lobbyHUDScreen.otherPlayerName = playerName;
			StartCoroutine (lobbyHUDScreen.LoadCompanionEquipmentData ());
		} catch {
			MineHUDPanel mpHUDScreen = UIScreenManager.Instance.GetActiveScreen ("MinePanel") as MineHUDPanel;
			mpHUDScreen.otherPlayerInfoClicked = true;
			mpHUDScreen.otherPlayerPetClicked = true;
			mpHUDScreen.otherPlayerPetName = playerID.ToString ();
			mpHUDScreen.otherPlayerPetGender = playerGender.ToString ();
			mpHUDScreen.otherPlayerName = playerName;
			StartCoroutine (mpHUDScreen.LoadCompanionEquipmentData ());
		}
	}

	public void OnViewCompanionsButtonClick()
	{
		SoundManager.Instance.PlaySFX ("ButtonTap");
	}

	public void OnViewRankButtonClick()
	{
		SoundManager.Instance.PlaySFX ("ButtonTap");

		// Same lobby-then-mine fallback as OnViewInfoButtonClick, here filling the ranking fields
		// before opening the HUD's ranking view.
		try {
			LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen ("LobbyHUDPanel") as LobbyHUDScreen;
			lobbyHUDScreen.otherPlayerRankingClicked = true;
			lobbyHUDScreen.otherPlayerRankingName = playerName;
			lobbyHUDScreen.otherPlayerRankingIdNumber = playerID.ToString ();
			lobbyHUDScreen.otherPlayerRankingGender = playerGender.ToString ();
			lobbyHUDScreen.OnRankingButtonClick ();
		} catch {
			MineHUDPanel mpHUDScreen = UIScreenManager.Instance.GetActiveScreen ("MinePanel") as MineHUDPanel;
			mpHUDScreen.otherPlayerRankingClicked = true;
			mpHUDScreen.otherPlayerRankingName = playerName;
			mpHUDScreen.otherPlayerRankingIdNumber = playerID.ToString ();
			mpHUDScreen.otherPlayerRankingGender = playerGender.ToString ();
			mpHUDScreen.OnRankingButtonClick ();
		}
	}

	public void OnInviteToGuildButtonClick()
	{
		SoundManager.Instance.PlaySFX ("ButtonTap");
		ChatUI.chatUi.hideChatUI = true;
	}

	public void OnViewItemsForTradeButtonClick()
	{
        SoundManager.Instance.PlaySFX("ButtonTap");

        // Checks that the target is still connected before any server call; TradeChechk repeats
        // the check because the target may leave in the meantime.
        PhotonPlayer p = Array.Find(PhotonNetwork.otherPlayers, x => x.NickName.Equals(playerName));

        if (p == null)
        {
            OnBack();
            UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
            DynamicErrorScreen dynamicErroeScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            dynamicErroeScreen.InitializeMessage("The connection to the server is unstable. please try again.");
            return;
        }

        StartCoroutine(TradeChechk());
    }

	/// <summary>
	/// Checks if the player can start a trade with another player
	/// </summary>
	private IEnumerator TradeChechk()
    {
		// LocalServer selects the JSON endpoint keyed by UserUniqueID; otherwise the plain-text
		// endpoint authenticated with the hashed ids is used.
		if (ReadOnlyValue.LocalServer)
		{
			yield return StartCoroutine(renew_TradeChechk());
		}
		else
		{
			yield return StartCoroutine(OLD_TradeChechk());
		}

		// Runs after whichever variant finishes, so the panel closes even when a variant returned
		// early.
		OnBack();
	}

	private IEnumerator renew_TradeChechk()
	{
		PhotonPlayer p = PhotonNetwork.otherPlayers.Where(x => x.NickName.Equals(playerName)).FirstOrDefault();
		if (p == null)
		{
			OnBack();
			UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
			DynamicErrorScreen dynamicErroeScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
			dynamicErroeScreen.InitializeMessage("The connection to the server is unstable. please try again.");
			yield break;
		}

		var TradeURL = "https://game-server.example/DatabasePhp/Trade/renew_Accept_TradeItems.php";
		var TradeForm = new WWWForm();
		TradeForm.AddField("uuid", GameInformation.UserUniqueID);
		TradeForm.AddField("sub_idnum", playerID);
		TradeForm.AddField("sub_chargen", playerGender);
		WWWUtility wwwUtility = new WWWUtility();
		string ErrorString = string.Empty;
		// CreateWWW is given a callback that returns null when the reply was handled and returns
		// the caught exception when parsing or handling failed.
		yield return StartCoroutine(
			wwwUtility.CreateWWW(TradeURL, TradeForm, (string EchoData) =>
			{
				try
				{
					JSONNode jsonNode = JSONClass.Parse(EchoData);
					int retCode = jsonNode["acceptTradeItems"]["retCode"].AsInt;
					// A retCode below 1 is a failure: the code is mapped to text by ErrorString,
					// with a formatted fallback when no mapping exists, e.g. -3 gives the fallback
					// message ending in -3, and no RPC is sent.
					if (retCode < 1)
					{
						ErrorString = wwwUtility.ErrorString(retCode);
						if (string.IsNullOrEmpty(ErrorString))
						{
							ErrorString = string.Format("서버 오류가 발생했습니다. {0}", retCode);
						}
						return null;
					}

					if (p.NickName == playerName)
					{
						OnBack();
						// The local trade state is set to TradeMain before the request goes out
						// through the target avatar's PhotonView.
						TradeListener.tradeState = TradeListener.TradeState.TradeMain;
						selectedPlayer.GetComponent<PhotonView>().RPC("InitiateTradeWithPlayer", p, GameInformation.CharacterPlayer, GameInformation.UserIDRandNumber, GameInformation.playerViewID, GameInformation.FinalUsername);
						TopNotificationManager.Instance.TopNotificationPanel.Initialize(Localization.Localize("I asked for a deal."));
						TopNotificationManager.Instance.TopNotificationPanel.ShowTopNotification();
						TopNotificationManager.Instance.TopNotificationPanel.HideTopNotification(5f);
					}
					else
					{
						OnBack();
					}

					return null;
				}
				catch (Exception ex)
				{
					return ex;
				}
			}, false));
	}

	private IEnumerator OLD_TradeChechk()
	{
		PhotonPlayer p = Array.Find(PhotonNetwork.otherPlayers, x => x.NickName.Equals(playerName));
		if (p == null)
		{

			OnBack();
			UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
			DynamicErrorScreen dynamicErroeScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
			dynamicErroeScreen.InitializeMessage("The connection to the server is unstable. please try again.");
			yield break;
		}

		// The loading window is shown only after the presence check, and it is closed at the end
		// on both the error path and the success path.
		UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty);

		string passcode = timerLoadingScreen.key_val;
		// Unlike the party hash, this one also includes the target's id and gender, e.g. 123, 1,
		// 456, 0 and "k" hash the text "12314560k".
		string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + playerID + playerGender + passcode);

		string TradeURL = "https://game-server.example/DatabasePhp/Trade/Accept_TradeItems.php";
		WWWForm TradeForm = new WWWForm();
		TradeForm.AddField("idnum", GameInformation.UserIDRandNumber);
		TradeForm.AddField("chargen", GameInformation.CharacterPlayer);
		TradeForm.AddField("sub_idnum", playerID);
		TradeForm.AddField("sub_chargen", playerGender);
		TradeForm.AddField("codec", code);
		WWW TradePost = new WWW(TradeURL, TradeForm);
		yield return TradePost.Get;

		if (TradePost.error != null)
		{
			// On a request error, Cancel_Trade is started for the same target before the
			// connection message appears.
			StartCoroutine(ServerFunction.Cancel_Trade(playerID, playerGender));
			OnBack();
			UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
			DynamicErrorScreen dynamicErroeScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
			dynamicErroeScreen.InitializeMessage("The connection to the server is unstable. please try again.");
		}
		else
		{
			if (p.NickName == playerName)
			{
				OnBack();
				selectedPlayer.GetComponent<PhotonView>().RPC("InitiateTradeWithPlayer", p, GameInformation.CharacterPlayer, GameInformation.UserIDRandNumber, GameInformation.playerViewID, GameInformation.FinalUsername);
				TopNotificationManager.Instance.TopNotificationPanel.Initialize(Localization.Localize("I asked for a deal."));
				TopNotificationManager.Instance.TopNotificationPanel.ShowTopNotification();
				TopNotificationManager.Instance.TopNotificationPanel.HideTopNotification(5f);
			}
			else
			{
				OnBack();
			}
		}

		LoadingWindowScreen loading = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
		if (loading != null)
		{
			loading.OnBack();
		}
	}

	private IEnumerator Accept_Trade(PhotonPlayer player)
	{
		// Same server switch as TradeChechk, used for processing a trade with a given Photon
		// player.
		if (ReadOnlyValue.LocalServer)
		{
			yield return StartCoroutine(renew_Accept_Trade(player));
		}
		else
		{
			yield return StartCoroutine(OLD_Accept_Trade(player));
		}
	}

	private IEnumerator renew_Accept_Trade(PhotonPlayer player)
	{
		var ProcessTrade_Url = "https://game-server.example/DatabasePhp/Trade/renew_Process_TradeItems.php";

		WWWForm ProcessTrade_Form = new WWWForm();
		ProcessTrade_Form.AddField("uuid", GameInformation.UserUniqueID);
		ProcessTrade_Form.AddField("sub_idnum", playerID);
		ProcessTrade_Form.AddField("sub_chargen", playerGender);
		// Sends the stored code without recomputing it; the value comes from Start or from the
		// last coroutine that overwrote it.
		ProcessTrade_Form.AddField("codec", code);
		WWWUtility wwwUtility = new WWWUtility();
		yield return StartCoroutine(
			wwwUtility.CreateWWW(ProcessTrade_Url, ProcessTrade_Form, (string EchoData) =>
			{
				try
				{
					JSONNode jsonNode = JSONClass.Parse(EchoData);
					int retCode = jsonNode["processTradeItems"]["retCode"].AsInt;
					// On failure the mapped error text is wrapped in an exception and the RPC is
					// skipped; the RPC is sent only when retCode is 1 or more.
					if (retCode < 1)
					{
						return new Exception(wwwUtility.ErrorString(retCode));
					}

					selectedPlayer.GetComponent<PhotonView>().RPC("InitiateTradeWithPlayer", player, GameInformation.CharacterPlayer, GameInformation.UserIDRandNumber, GameInformation.playerViewID, GameInformation.FinalUsername);
					return null;
				}
				catch (Exception ex)
				{
					return ex;
				}
			},false));
	}

	private IEnumerator OLD_Accept_Trade(PhotonPlayer player)
	{
		string ProcessTrade_Url = "https://game-server.example/DatabasePhp/Trade/Process_TradeItems.php";

		var passcode = timerLoadingScreen.key_val;
		// Overwrites the shared code field with the trade hash, so a later renew_Accept_Trade
		// sends this value.
		code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + playerID + playerGender.ToString() + passcode);

		WWWForm ProcessTrade_Form = new WWWForm();
		ProcessTrade_Form.AddField("idnum", GameInformation.UserIDRandNumber);
		ProcessTrade_Form.AddField("chargen", GameInformation.CharacterPlayer);
		ProcessTrade_Form.AddField("sub_idnum", playerID);
		ProcessTrade_Form.AddField("sub_chargen", playerGender);
		ProcessTrade_Form.AddField("codec", code);
		WWW TradeWWW = new WWW(ProcessTrade_Url, ProcessTrade_Form);
		yield return TradeWWW.Get;

        Debug.Log(TradeWWW.text);

        // An empty reply or the literal "-1" stops without the RPC; any other text counts as
        // success.
        if (string.IsNullOrEmpty (TradeWWW.text)) {
			yield break;
		}
		else if (TradeWWW.text.Equals ("-1")) {
			yield break;
		}

		selectedPlayer.GetComponent<PhotonView>().RPC("InitiateTradeWithPlayer", player, GameInformation.CharacterPlayer, GameInformation.UserIDRandNumber, GameInformation.playerViewID, GameInformation.FinalUsername);
    }

	public void OnBlockButtonClick()
	{
		SoundManager.Instance.PlaySFX ("ButtonTap");
		UIScreenManager.Instance.Show("DynamicYesNoConfirmationPanel", string.Empty);

        DynamicYesNoConfirmationScreen dynamicYesNoConfirmationScreen = UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen;

        // Marks the confirmation as a block request; the message starts with the target's name
        // followed by the localized prompt.
        dynamicYesNoConfirmationScreen.IsBlockPlayer = true;
        string dynamicMessage = playerName + Localization.Localize("Are you sure to BLOCK") + "\n" + Localization.Localize("unblocking can be done on the friend screen.");

        dynamicYesNoConfirmationScreen.InitializeMessage(dynamicMessage, string.Empty);

		ChatUI.chatUi.hideChatUI = true;
	}

	public override void OnBack()
	{
		base.OnBack ();
	}

	public void OnCloseButtonClick()
	{
		SoundManager.Instance.PlaySFX ("ButtonTap");

		OnBack ();
	}

	#endregion

	/// <summary>
	/// Fields are set before InitializeLobbyPlayerWindow, which reads them. partyInfo supplies the
	/// target's id and gender to PartyInvite. Afterwards, live Photon properties can override the
	/// flag-based labels.
	/// </summary>
	public void InitializePlayerValues(int ViewID, int PlayerID, int PlayerGender, string PlayerName, int isFriend, int isInParty, int isInGuild, int playerLevel)
	{
		this.viewID = ViewID;
		this.playerID = PlayerID;
		this.playerGender = PlayerGender;
		this.playerName = PlayerName;
		this.isAFriend = isFriend;
		this.isInParty = isInParty;
		this.isInGuild = isInGuild;
		this.playerLevel = playerLevel;

		this.partyInfo = new PartyInfo ();
		this.partyInfo.PartyMembersGender = playerGender;
		this.partyInfo.PartyMembersID = playerID;
		this.partyInfo.PartyMembersName = playerName;

		InitializeLobbyPlayerWindow ();

		//Has a Party
		PhotonPlayer p = Array.Find (PhotonNetwork.otherPlayers, x => x.NickName.Equals (playerName));
		string pid = p.CustomProperties ["PartyID"].ToString ();

		// The live PartyID wins over isInParty, e.g. a flag of 0 with PartyID "5" still shows "in
		// a party" with the button disabled.
		if (string.IsNullOrEmpty (pid)) {
			partyTextLabel.text = Localization.Localize("Invite to Party");
			partyButton.interactable = true;

		} else {
			partyTextLabel.text = Localization.Localize("in a party");
			partyButton.interactable = false;
		}

		// Status holds the target's settings as JSON. If it is missing or does not parse, the
		// catch leaves the party labels as set above and the trade label as it was.
		try{
			string strStatus = (string)p.CustomProperties ["Status"];
			PlayerSaveData Psd = (PlayerSaveData)JsonUtility.FromJson (strStatus, typeof(PlayerSaveData));
			// A party-refusal setting overrides everything else; with no refusal, an empty PartyID
			// restores the invite state and a set PartyID keeps "in a party".
			if (Psd.PartyNoApply) {
				partyTextLabel.text = Localization.Localize("Decline");
				partyButton.interactable = false;
			} else if (string.IsNullOrEmpty (pid)) {
				partyTextLabel.text = Localization.Localize("Invite to Party");
				partyButton.interactable = true;
			}

			if (Psd.TradeNoApply) {
				tradeTextlabel.text = Localization.Localize("Decline");
				tradeButton.interactable = false;
			}else{
				tradeTextlabel.text = Localization.Localize("Sell");
				tradeButton.interactable = true;
			}				
		}catch{			
		}
	}

	private void InitializeLobbyPlayerWindow()
	{
		//friend invite happened?
		if (isAFriend == 0)
		{
			friendTextLabel.text = Localization.Localize ("Add Friend");
			friendButton.interactable = true;
		}
		else
		{
			friendTextLabel.text = Localization.Localize("Already a Friend");
			friendButton.interactable = false;
		}

		//in a Party?
		if (isInParty == 0)
		{
			partyTextLabel.text = Localization.Localize ("Invite to Party");
			partyButton.interactable = true;
		} 
		else
		{
			partyTextLabel.text = Localization.Localize ("In a party");
			partyButton.interactable = false;
		}

		//in a Guild?
		if (isInGuild == 0)
		{
			guildTextLabel.text = Localization.Localize ("Invite to Guild");
			guildButton.interactable = true;
			guildImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite ("https://game-server.example/DatabasePhp/AssetBundles/NewVer3/buttonbundle", GameInformation.buttonBundleVersion, GUILD_ICON_STRING);

		} 
		else if(isInGuild == 1 || isInGuild == 2)
		{
			guildTextLabel.text = Localization.Localize ("Already in a guild");
			guildImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite ("https://game-server.example/DatabasePhp/AssetBundles/NewVer3/buttonbundle", GameInformation.buttonBundleVersion, NO_GUILD_ICON_STRING);
			guildButton.interactable = false;
			guildButton.gameObject.SetActive (true);
		} 
		else if(isInGuild == 3)
		{
			guildImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite ("https://game-server.example/DatabasePhp/AssetBundles/NewVer3/buttonbundle", GameInformation.buttonBundleVersion, NO_GUILD_ICON_STRING);
			guildTextLabel.text = Localization.Localize ("You have no guild");
			guildButton.interactable = false;
		}

		if (isInGuild == 2 || isInParty == 2)
		{
			blockTextlabel.text = Localization.Localize ("Cannot block");
			blockButton.interactable = false;
		} else{
			blockTextlabel.text = Localization.Localize ("Block");
			blockButton.interactable = true;
		}

		// Builds the header as name, space, localized "Lvl." and level, e.g. "Ann Lvl.12".
		playerInfoLabel.text = playerName + " " + Localization.Localize ("Lvl.") + playerLevel;
	}

	private IEnumerator ShowRanking()
	{
		// Shows the loading window, waits for the stats request, then opens the other-player
		// leaderboard.
		UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty);
		yield return StartCoroutine(Load_Info_and_StatsRanking());
		UIScreenManager.Instance.Show("OtherPlayerLeaderboardPanel", string.Empty);
		yield return null;
	}

	private IEnumerator GetPlayerData()
	{
		yield return null;
	}

	public IEnumerator Load_Info_and_StatsRanking()
	{
		// Exits immediately when DatabaseChecker reports that internet or server access is
		// suspended.
		if (DatabaseChecker.Instance.IsStopConnectingToInternet ||
			DatabaseChecker.Instance.IsStopConnectingToServer)
			yield break;

		string passcode = timerLoadingScreen.key_val;
        // The hash uses only the target's id and gender plus the key, not the local player's ids.
        string code = GameInformation.Md5Sum(playerID.ToString () + playerGender.ToString () + passcode);

        string load__infostats_Url = "https://game-server.example/DatabasePhp/LoadPlayerData_SP/Player_Equipment/Character_InfoAndStats.php";

        WWWForm InfoStats_Form = new WWWForm();
		InfoStats_Form.AddField("idnum", playerID);
		InfoStats_Form.AddField("chargen", playerGender);
		InfoStats_Form.AddField("codec", code);
		WWW load_infostats_post = new WWW(load__infostats_Url, InfoStats_Form);
		yield return load_infostats_post.Get;

		// A request error waits 3 seconds and restarts the request, then yield break prevents the
		// outer run from parsing the failed reply.
		if (load_infostats_post.error != null)
		{
			yield return new WaitForSeconds(3f);
			yield return StartCoroutine(Load_Info_and_StatsRanking());
			yield break;
		}

		if (load_infostats_post.text == "2")
		{
			NetworkChecker.Instance.ErrorOnServer();
		}
		else if (load_infostats_post.text == "0xData")
		{
			NetworkChecker.Instance.ErrorOnServer();
		}
		else
		{
			// The reply is '+'-separated and needs at least 8 fields: index 6 is the level and
			// index 7 the class rank, e.g. "a+b+c+d+e+f+25+Gold" gives 25 and "Gold".
			string[] tList = load_infostats_post.text.Split('+');

			OtherPlayerGameStatsInfo.otherPlayerLevel = int.Parse(tList[6]);
			OtherPlayerGameStatsInfo.otherPlayerClassRank = tList[7];
			UIScreenManager.Instance.ForceHide("LoadingWindowPanel2");
		}
	}

	private IEnumerator SendFriendRequest()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");

        LoadingWindowScreen loadingWindow = null;

        UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty);

		// AddFriends runs on CoroutineHandler so that StopAllCoroutines in the callback does not
		// stop it. That call does stop this coroutine, so the lines after the yield close the
		// loading window only when AddFriends finishes without invoking the callback.
		yield return CoroutineHandler.Instance.StartCoroutine(
		ServerFunction.Friend.AddFriends(new string[] { playerName, string.Empty, playerGender.ToString(), playerID.ToString() }, () =>
		{
			this.StopAllCoroutines();

			loadingWindow = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
			if (loadingWindow != null)
			{
				loadingWindow.OnBack();
			}

			UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
			DynamicErrorScreen dynamicErroeScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
			dynamicErroeScreen.InitializeMessage("Friend Invite Successful");
		}));

		loadingWindow = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
		if (loadingWindow != null)
		{
			loadingWindow.OnBack();
		}

		yield break;
	}

	public void ErrorHandlingPartyInvite(JSONObject data)
	{
		// Strips quotes and square brackets from the JSON text before display, e.g. ["Party full"]
		// becomes Party full.
		errorInvitingParty = data.ToString ();
		errorInvitingParty = errorInvitingParty.Replace ("\"", string.Empty);
		errorInvitingParty = errorInvitingParty.Replace ("[", string.Empty);
		errorInvitingParty = errorInvitingParty.Replace ("]", string.Empty);

		UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
		DynamicErrorScreen dynamicErroeScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
		dynamicErroeScreen.InitializeMessage(errorInvitingParty);
	}
}
