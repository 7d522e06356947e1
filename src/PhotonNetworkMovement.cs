using Spine.Unity;
using UnityEngine;

/// <summary>
/// Network part of a player character in the lobby: the owner sends its position, facing,
/// animation and identity (name, ID, class, level); other clients move their copy there and read
/// the identity when the player is tapped. Trade results from the partner arrive here as RPCs.
/// </summary>
public class PhotonNetworkMovement : Photon.MonoBehaviour
{
	private const float LERP_SPEED = 10f;

	public string playerName = string.Empty;
	public int playerID;
	public int playerGender;
	public int playerLevel;
	public int viewID;

	// The speech bubble over the player and its text (prefab data).
	public GameObject chatBubble;
	public UnityEngine.UI.Text chatBubbleText;

	/// <summary>
	/// Party members who accepted or refused to enter the stage together.
	/// </summary>
	public int nConfirmcount;
	public int nNoCount;

	private SkeletonAnimation character;
	private Vector3 realPosition;
	private bool realFlipX;
	private string realAnimationName = string.Empty;

	private void Awake()
	{
		character = transform.GetChild(0).GetComponent<SkeletonAnimation>();
		realPosition = transform.localPosition;
	}

	private void Start()
	{
		viewID = photonView.viewID;
		if (IsMine())
		{
			SetMyData();
		}
		else
		{
			// A copy of another player only follows the network.
			PlayerControllerLobby playerControllerLobby = GetComponentInChildren<PlayerControllerLobby>();
			if (playerControllerLobby != null)
			{
				playerControllerLobby.enabled = false;
			}
		}
	}

	private void Update()
	{
		if (IsMine())
		{
			SetMyData();
			return;
		}

		transform.localPosition = Vector3.Lerp(transform.localPosition, realPosition, Time.deltaTime * LERP_SPEED);
		character.skeleton.FlipX = realFlipX;
		if (!string.IsNullOrEmpty(realAnimationName) && character.AnimationName != realAnimationName)
		{
			character.state.SetAnimation(0, realAnimationName, true);
		}
	}

	private bool IsMine()
	{
		return !PhotonNetwork.connected || photonView.isMine;
	}

	private void SetMyData()
	{
		playerName = GameInformation.FinalUsername;
		playerID = GameInformation.UserIDRandNumber;
		playerGender = GameInformation.CharacterPlayer;
		playerLevel = GameInformation.PlayerLevel;
	}

	public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		if (stream.isWriting)
		{
			stream.SendNext(transform.localPosition);
			stream.SendNext(character.skeleton.FlipX);
			stream.SendNext(character.AnimationName ?? string.Empty);
			stream.SendNext(playerName);
			stream.SendNext(playerID);
			stream.SendNext(playerGender);
			stream.SendNext(playerLevel);
		}
		else
		{
			realPosition = (Vector3)stream.ReceiveNext();
			realFlipX = (bool)stream.ReceiveNext();
			realAnimationName = (string)stream.ReceiveNext();
			playerName = (string)stream.ReceiveNext();
			playerID = (int)stream.ReceiveNext();
			playerGender = (int)stream.ReceiveNext();
			playerLevel = (int)stream.ReceiveNext();
		}
	}

	/// <summary>
	/// Opens the boss raid for the party.
	/// </summary>
	public void PartyBossRaidRPC()
	{
		UIScreenManager.Instance.Show("BossRaidInfoPanel", "https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/bossraid", GameInformation.bossBundleVersion);
	}

	/// <summary>
	/// Another player's party invite (LobbyPlayerScreen.OnInviteToPartyClick): its popup, as the
	/// chat server's INVITE shows it; accepting answers with PartyPushMember.
	/// </summary>
	[PunRPC]
	public void PartyInvite(string _strName, int _nViewID, int _nGender, int _nLevel)
	{
		string inviteText = _strName + "(" + Localization.Localize("Lvl.") + _nLevel + ") " + Localization.Localize("has invited you to a party");
		PartyListener.Get.StartCoroutine(PartyListener.Get.SetPartyInvite(inviteText, _nViewID, _nGender, 0, _strName, _nLevel));
	}

	/// <summary>
	/// The invited player accepted (PartyInviter.OnAcceptPartyInviteClick): the inviter is the
	/// master of the party the member named after it, and lists the member as the chat server's
	/// NEW_PARTY_MEMBER does.
	/// </summary>
	[PunRPC]
	public void PartyPushMember(string _strName, int _nViewID, int _nGender, int _nLevel, int _nMaxHp, int _nMaxMp, int _nUserID)
	{
		if (GameInformation.partyMembersID.Contains(_nUserID))
			return;
		if (GameInformation.ePartyMaster == GameInformation.E_PARTYMASTER.E_NONE)
		{
			GameInformation.ePartyMaster = GameInformation.E_PARTYMASTER.E_MASTER;
			GameInformation.partyMasterName = GameInformation.FinalUsername;
			GameInformation.PartyID = GameInformation.FinalUsername + "_Party";
			GameInformation.partyMyNumberCheck.Add(GameInformation.FinalUsername);
			GameInfoProperties.SetProperties(null);
		}
		PhotonView memberView = PhotonView.Find(_nViewID);
		GameInformation.partyMembersName.Add(_strName);
		GameInformation.partyMembersGender.Add(_nGender.ToString());
		GameInformation.partyMembersID.Add(_nUserID);
		GameInformation.partyViewID.Add(_nViewID);
		GameInformation.partyMembersActID.Add(memberView != null ? memberView.ownerId : 0);
		GameInformation.partyMembersHP.Add(_nMaxHp.ToString());
		GameInformation.partyMembersMP.Add(_nMaxMp.ToString());
		GameInformation.partyMembersLevel.Add(_nLevel.ToString());
		GameInformation.partyMyNumberCheck.Add(_strName);

		LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
		if (lobbyHUDScreen != null)
		{
			lobbyHUDScreen.m_PartyView.gameObject.SetActive(true);
			lobbyHUDScreen.m_PartyView.DataUpdate();
		}
	}

	/// <summary>
	/// A party member's info (PartyHandler.GetJSonString): the stage it may enter, at its place in
	/// the party's lists.
	/// </summary>
	[PunRPC]
	public void SendingMyPartyInfo(string _strJson)
	{
		SimpleJSON.JSONNode info = SimpleJSON.JSON.Parse(_strJson);
		int index = GameInformation.partyMembersName.IndexOf(info["member_Name"].Value);
		if (index >= 0 && index < GameInformation.partyStageAvail.Length)
			GameInformation.partyStageAvail[index] = info["member_AvailStage"].AsInt;
	}

	/// <summary>
	/// The party master walked into the town's portal (Portal_Normal.Loading): the name of who entered.
	/// </summary>
	[PunRPC]
	public void PartyEnterWorldPlayer(string _strName)
	{
		GameInformation.EnterPartyWorldName = _strName;
	}

	/// <summary>
	/// The party master asks the members to go to the world map with it (Portal_Normal.Loading): each answer goes back
	/// to the master's avatar (LoadLevelAnswer), and a yes takes the member there.
	/// </summary>
	[PunRPC]
	public void LoadLevelConfirm()
	{
		UIScreenManager.Instance.Show("DynamicYesNoConfirmationPanel");
		DynamicYesNoConfirmationScreen screen = (DynamicYesNoConfirmationScreen)UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel");
		screen.bIsCustomYesButton = true;
		screen.bIsCustomNoButton = true;
		UnityEngine.UI.Button yes = screen.transform.GetChild(0).GetChild(0).GetComponent<UnityEngine.UI.Button>();
		UnityEngine.UI.Button no = screen.transform.GetChild(0).GetChild(1).GetComponent<UnityEngine.UI.Button>();
		yes.onClick.RemoveAllListeners();
		yes.onClick.AddListener(() => { photonView.RPC("LoadLevelAnswer", photonView.owner, true); GoToWorldMap(); });
		no.onClick.RemoveAllListeners();
		no.onClick.AddListener(() => { photonView.RPC("LoadLevelAnswer", photonView.owner, false); UIScreenManager.Instance.ForceHide("DynamicYesNoConfirmationPanel"); });
		screen.MessageLabel.text = Localization.Localize("Would you like to enter the adventure stage?");
	}

	/// <summary>
	/// A member's answer, counted on the master's own avatar (Portal_Normal.SelectDelay shows the count); once every
	/// member has answered, the master goes to the world map.
	/// </summary>
	[PunRPC]
	public void LoadLevelAnswer(bool _bYes)
	{
		if (_bYes)
			nConfirmcount++;
		else
			nNoCount++;
		if (nConfirmcount + nNoCount < GameInformation.partyMembersName.Count)
			return;
		nConfirmcount = nNoCount = 0;
		UIScreenManager.Instance.ForceHide("DynamicYesNoConfirmationPanel");
		GoToWorldMap();
	}

	// As Portal_Normal sends a player to the world map: through the loading screen, out of the town's room.
	private void GoToWorldMap()
	{
		GameInformation.ChangeToScene(GameInformation.EToScene.WORLDMAP);
		GameInformation.Character_Location = "World Map";
		PhotonNetwork.Disconnect();
		UnityEngine.SceneManagement.SceneManager.LoadScene("LoadingScreen");
	}

	/// <summary>
	/// A boss raid team's master invites this player (BossInvitePlayerSlot.OnInviteButtonClick: the master's name, its team, its
	/// "masterViewID,title,boss,level" and its BossTeamString): a yes takes the team's settings and asks the master to take this
	/// player in (BossPartyParticipation, as BossTeamList's application).
	/// </summary>
	[PunRPC]
	public void BossInvitePlayer(string _strMaster, string _strParty, string _strBoss, string _strTeam, string _strMessage, string _strQuestion)
	{
		UIScreenManager.Instance.Show("DynamicYesNoConfirmationPanel");
		DynamicYesNoConfirmationScreen screen = (DynamicYesNoConfirmationScreen)UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel");
		screen.bIsCustomYesButton = true;
		UnityEngine.UI.Button yes = screen.transform.GetChild(0).GetChild(0).GetComponent<UnityEngine.UI.Button>();
		yes.onClick.RemoveAllListeners();
		yes.onClick.AddListener(() =>
		{
			UIScreenManager.Instance.ForceHide("DynamicYesNoConfirmationPanel");
			string[] boss = _strBoss.Split(',');
			GameInformation.BossTeamData = new TeamMainData { MasterViewID = int.Parse(boss[0]), TitleName = boss[1], BossType = int.Parse(boss[2]), LevelSetting = int.Parse(boss[3]) };
			GameInformation.BossTeamString = _strTeam;
			GameInformation.MyPhotonView.RPC("BossPartyParticipation", photonView.owner, GameInformation.FinalUsername);
		});
		screen.InitializeMessage(string.Format(Localization.Localize(_strMessage), _strMaster), _strQuestion);
	}

	/// <summary>
	/// A player asks this team master to join its boss raid team (BossTeamList.OnParticipationButtonClick, or a yes to its invite):
	/// the master takes it in from its player properties, publishes the team and hands it to the members (BossRaidClickRPC).
	/// </summary>
	[PunRPC]
	public void BossPartyParticipation(string _strName)
	{
		PhotonPlayer player = System.Array.Find(PhotonNetwork.otherPlayers, x => x.NickName == _strName);
		if (GameInformation.BossteamState != GameInformation.TeamState.TeamMaster || player == null || GameInformation.teamMembers.Exists(x => x.Name == _strName))
			return;
		ExitGames.Client.Photon.Hashtable props = player.CustomProperties;
		GameInformation.teamMembers.Add(new TeamMemberData(_strName, (int)props["PlayerID"], (int)props["ViewID"], (int)props["Gender"], (int)props["PlayerLevel"]));
		GameInformation.SetBossString(GameInformation.BossTeamData.BossType);
		ShowBossTeam();
		string team = string.Join("/", GameInformation.teamMembers.ConvertAll(x => x.GetSerializbleString()).ToArray());
		foreach (TeamMemberData member in GameInformation.teamMembers)
		{
			PhotonPlayer target = System.Array.Find(PhotonNetwork.otherPlayers, x => x.NickName == member.Name);
			if (target != null)
				GameInformation.MyPhotonView.RPC("BossRaidClickRPC", target, team);
		}
	}

	/// <summary>
	/// The team master hands this member its boss raid team, "name,R_id,P_id,gender,level/..." (BossRaidCreateTeamView for its
	/// party, BossPartyParticipation): the team's matching screen shows it.
	/// </summary>
	[PunRPC]
	public void BossRaidClickRPC(string _strTeam)
	{
		GameInformation.teamMembers = new System.Collections.Generic.List<TeamMemberData>();
		foreach (string member in _strTeam.Split('/'))
		{
			TeamMemberData data = new TeamMemberData();
			data.SetSerializbleString(member);
			GameInformation.teamMembers.Add(data);
		}
		UIScreenManager.Instance.Show("BossRaidMatchingPanel", "https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/bossraid", GameInformation.bossBundleVersion);
		ShowBossTeam();
	}

	/// <summary>
	/// A member left the team (BossRaidMatchingScreen.OnBackEvent: its R_id); the master publishes the team without it.
	/// </summary>
	[PunRPC]
	public void BossReleaseMemeber(int _nRandID)
	{
		GameInformation.teamMembers.RemoveAll(x => x.R_id == _nRandID);
		if (GameInformation.BossteamState == GameInformation.TeamState.TeamMaster && GameInformation.BossTeamData != null)
		{
			GameInformation.SetBossString(GameInformation.BossTeamData.BossType);
		}
		ShowBossTeam();
	}

	/// <summary>
	/// The team master exiled a member (BossRaidMatchingScreen.OnExileButtonClick: its name): the exiled one leaves the team and its
	/// panel as its own leave does (OnBackEvent), the others drop it.
	/// </summary>
	[PunRPC]
	public void BossRaidExileMemeber(string _strName)
	{
		if (_strName == GameInformation.FinalUsername)
		{
			(UIScreenManager.Instance.GetActiveScreen("BossRaidMatchingPanel") as BossRaidMatchingScreen).OnBackEvent();
			return;
		}
		GameInformation.teamMembers.RemoveAll(x => x.Name == _strName);
		ShowBossTeam();
	}

	/// <summary>
	/// The leaving team master hands this member the team (BossRaidMatchingScreen.MasterChange).
	/// </summary>
	[PunRPC]
	public void BossTeamMaster()
	{
		GameInformation.BossteamState = GameInformation.TeamState.TeamMaster;
		if (GameInformation.BossTeamData != null)
		{
			GameInformation.BossTeamData.MasterViewID = GameInformation.MyPhotonView.viewID;
			GameInformation.SetBossString(GameInformation.BossTeamData.BossType);
		}
		ShowBossTeam();
	}

	// Publishes this player's team state and draws the team on its matching screen.
	private void ShowBossTeam()
	{
		GameInfoProperties.SetProperties(null);
		BossRaidMatchingScreen screen = UIScreenManager.Instance.GetActiveScreen("BossRaidMatchingPanel") as BossRaidMatchingScreen;
		if (screen != null)
		{
			screen.PlayerAllInit();
			screen.SetPlayerView();
		}
	}

	/// <summary>
	/// The invited player declined the party invite (or let it pass: _bClicked false).
	/// </summary>
	[PunRPC]
	public void PartyNo(string _strName, bool _bClicked)
	{
		TopNotificationManager.Instance.TopNotificationPanel.Initialize(string.Format(Localization.Localize("{0} has declined the party invitation."), _strName));
		TopNotificationManager.Instance.TopNotificationPanel.ShowTopNotification();
		TopNotificationManager.Instance.TopNotificationPanel.HideTopNotification(5f);
	}

	/// <summary>
	/// A notice of another player for this one (TradeInviter: the trade was refused), shown at the top, as the world map's.
	/// </summary>
	[PunRPC]
	private void PartyMessage(string strMessage)
	{
		TopNotificationManager.Instance.TopNotificationPanel.Initialize(strMessage);
		TopNotificationManager.Instance.TopNotificationPanel.ShowTopNotification();
		TopNotificationManager.Instance.TopNotificationPanel.HideTopNotification(5f);
	}

	/// <summary>
	/// The party's master left (PartyListener.MasterChange): this member, the next in its list, is the master now.
	/// </summary>
	[PunRPC]
	public void PartyMasterAssignmentRPC()
	{
		GameInformation.ePartyMaster = GameInformation.E_PARTYMASTER.E_MASTER;
		GameInformation.partyMasterName = GameInformation.FinalUsername;
		GameInformation.partyMasterViewID = GameInformation.MyPhotonView.viewID;
	}

	/// <summary>
	/// A member left the party (PartyListener.LeaveParty): it leaves this player's lists (a member holds fewer lists than the
	/// master, PartyInviter.OnAcceptPartyInviteClick) and party view; with nobody left this player is in no party.
	/// </summary>
	[PunRPC]
	public void ReleaseParty(string name)
	{
		int index = GameInformation.partyMembersName.IndexOf(name);
		if (index == -1)
			return;
		foreach (System.Collections.IList list in new System.Collections.IList[] { GameInformation.partyMembersName, GameInformation.partyViewID,
			GameInformation.partyMembersGender, GameInformation.partyMembersLevel, GameInformation.partyMembersHP, GameInformation.partyMembersMP,
			GameInformation.partyMembersID, GameInformation.partyMembersActID })
			if (index < list.Count)
				list.RemoveAt(index);
		GameInformation.partyMyNumberCheck.Remove(name);
		for (int i = index; i < GameInformation.partyStageAvail.Length - 1; i++)
			GameInformation.partyStageAvail[i] = GameInformation.partyStageAvail[i + 1];
		GameInformation.partyStageAvail[GameInformation.partyStageAvail.Length - 1] = 0;
		LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
		if (GameInformation.partyMembersName.Count < 1)
		{
			GameInformation.PartyID = string.Empty;
			GameInformation.ePartyMaster = GameInformation.E_PARTYMASTER.E_NONE;
			GameInfoProperties.SetProperties(null);
			if (lobbyHUDScreen != null)
				lobbyHUDScreen.m_PartyView.gameObject.SetActive(false);
		}
		else if (lobbyHUDScreen != null && lobbyHUDScreen.m_PartyView.gameObject.activeSelf)
			lobbyHUDScreen.m_PartyView.DataUpdate();
	}

	/// <summary>
	/// A chat line this player sent to the room (ChatUI, ChatContent, ChatHUDPanel): shown in the
	/// bubble over the player for a few seconds.
	/// </summary>
	[PunRPC]
	public void SendChatBubbleMessage(string message)
	{
		chatBubbleText.text = message;
		chatBubble.SetActive(true);
		CancelInvoke("HideChatBubble");
		Invoke("HideChatBubble", 3f);
	}

	private void HideChatBubble()
	{
		chatBubble.SetActive(false);
	}

	/// <summary>
	/// The other player blocked this one (ServerFunction FriendBlockPlayer: the blocker's view, this player's ID): the blocker's
	/// avatar leaves this player's town, as this player's left the blocker's.
	/// </summary>
	[PunRPC]
	public void RemoveMyPlayer(int _nViewID, int _nPlayerID)
	{
		Destroy(PhotonView.Find(_nViewID).gameObject);
	}

	/// <summary>
	/// This player put up a trade listing (OtherPlayerTradeScreen.OnEnterListingClick): the other players list it by its name
	/// (OtherPlayerTradeEditScreen), where a request to trade reaches it (TradeListingSlot).
	/// </summary>
	[PunRPC]
	public void SendTradeActivity(string _strListing)
	{
		if (photonView.isMine)
			return;
		RemoveListing(photonView.owner.NickName);
		GameInformation.otherPlayerListingName.Add(photonView.owner.NickName);
		GameInformation.otherPlayerListing.Add(_strListing);
	}

	/// <summary>
	/// A player's listing closes (0) as its trade begins (TradeInviter: its view): it leaves the listings.
	/// </summary>
	[PunRPC]
	public void OpenCloseListing(int _nOpen, int _nViewID)
	{
		if (_nOpen == 0)
			RemoveListing(PhotonView.Find(_nViewID).owner.NickName);
	}

	// As ChatUI drops a player's listing when it leaves.
	private static void RemoveListing(string _strName)
	{
		int index = GameInformation.otherPlayerListingName.IndexOf(_strName);
		if (index < 0)
			return;
		GameInformation.otherPlayerListing.RemoveAt(index);
		GameInformation.otherPlayerListingName.RemoveAt(index);
	}

	/// <summary>
	/// Another player asks this one to trade (LobbyPlayerScreen, TradeListingSlot): the trade invite popup.
	/// </summary>
	[PunRPC]
	public void InitiateTradeWithPlayer(int _nGender, int _nUserID, int _nViewID, string _strName)
	{
		string inviteText = string.Format(Localization.Localize("{0} wants to trade with you."), _strName);
		TradeListener.Get.StartCoroutine(TradeListener.Get.SetTradeInvite(inviteText, _nUserID, _nGender, _nViewID, _strName));
	}

	/// <summary>
	/// The asked player accepted (TradeInviter.OnAcceptTradeInviteClick): it is the other trader of the trade it opened,
	/// and the inviter's trade screens open as the accepter's did.
	/// </summary>
	[PunRPC]
	public void AcceptTradeInvite(int _nViewID, int _nUserID, int _nGender, string _strName, string _strTradeID)
	{
		GameInformation.otherTraderID = _nUserID;
		GameInformation.otherTraderName = _strName;
		GameInformation.otherTraderViewID = _nViewID;
		GameInformation.otherTraderGender = _nGender;
		GameInformation.TradeID = _strTradeID;

		UIScreenManager.Instance.Show("OtherPlayerTradeReceieverPanel");
		UIScreenManager.Instance.Show("InventorySystemPanel");
		UIScreenManager.Instance.Show("MyPlayerTradePanel");
	}

	/// <summary>
	/// The other trader is ready (MyPlayerTradeScreen.OnReadyButtonClick).
	/// </summary>
	[PunRPC]
	public void PlayerTradeReady()
	{
		TradeListener.Get.IsOtherTraderReady = true;
		OtherPlayerTradeReceiverScreen otherScreen = UIScreenManager.Instance.GetActiveScreen("OtherPlayerTradeReceieverPanel") as OtherPlayerTradeReceiverScreen;
		if (otherScreen != null)
		{
			otherScreen.ShowTradeReady(true);
		}
	}

	/// <summary>
	/// The other trader agreed to finalize (TradePlayerResponseScreen.OnYesButtonClick). A save carries only the saver's own offer
	/// (TradeListener.renew_ProcessTrade), so each side saves its own: the accepter (TradeSub) first, once both agreed; the other on its success.
	/// </summary>
	[PunRPC]
	public void PlayerTradeConfirm()
	{
		if (TradeListener.tradeState == TradeListener.TradeState.TradeSub)
			TradeListener.Get.IsOtherGoodForTradingToDb = true;
	}

	/// <summary>
	/// The other trader typed its gold offer (MyPlayerTradeScreen.OnGoldChangedValue): its side here shows it.
	/// </summary>
	[PunRPC]
	public void PlayerTradeGold(string _strGold)
	{
		OtherPlayerTradeReceiverScreen otherScreen = UIScreenManager.Instance.GetActiveScreen("OtherPlayerTradeReceieverPanel") as OtherPlayerTradeReceiverScreen;
		if (otherScreen != null)
			otherScreen.OnGoldChangedValue(_strGold);
	}

	/// <summary>
	/// The other trader offered a bag item (TradeItemInfoScreen.OnTradeButtonClick), _nKind as the trade's server path counts them
	/// (1 weapon, 2 armour, 4 item, 5 material): it fills the same slot of its side here, which the trade listener and the item window read.
	/// </summary>
	[PunRPC]
	public void PlayerTradeItem(int _nSlot, int _nKind, string _strItem)
	{
		OtherPlayerTradeReceiverScreen otherScreen = UIScreenManager.Instance.GetActiveScreen("OtherPlayerTradeReceieverPanel") as OtherPlayerTradeReceiverScreen;
		if (otherScreen == null)
			return;
		TradeSlot slot = otherScreen.TradeSlots[_nSlot];
		slot.ResetData();
		slot.TradeSlotState = TradeSlot.SlotState.FULL;
		slot.WeaponItemData = _nKind == 1 ? JsonUtility.FromJson<WeaponItem>(_strItem) : null;
		slot.ArmorItemData = _nKind == 2 ? JsonUtility.FromJson<ArmorItem>(_strItem) : null;
		slot.ItemData = _nKind == 4 ? JsonUtility.FromJson<Item>(_strItem) : null;
		slot.MaterialItemData = _nKind == 5 ? JsonUtility.FromJson<MaterialItem>(_strItem) : null;
		slot.InitializeDefaultTradeSlot();
		slot.InitializeTradeSlot();
		otherScreen.CheckForItemMarker();
	}

	/// <summary>
	/// Sends an RPC to the other trader, on its avatar, as the trade listener sends PlayerTradeFail.
	/// </summary>
	public static void SendToTrader(string _strRpc, params object[] _args)
	{
		PhotonView otherView = PhotonView.Find(GameInformation.otherTraderViewID);
		PhotonPlayer trader = System.Array.Find(PhotonNetwork.otherPlayers, x => x.NickName == GameInformation.otherTraderName);
		if (otherView != null && trader != null)
		{
			otherView.RPC(_strRpc, trader, _args);
		}
	}

	/// <summary>
	/// The trade ended without exchange: the trade screens close and the reason (text or error
	/// code) is shown; neither side's ready or yes counts in the next trade. The other trader stays
	/// known: the trade listener's failures call this first and then tell the other.
	/// </summary>
	[PunRPC]
	public void PlayerTradeFail(string _strMessage)
	{
		TradeListener.tradeState = TradeListener.TradeState.None;
		TradeListener.Get.IsMyTradeReady = false;
		TradeListener.Get.IsOtherTraderReady = false;
		TradeListener.Get.IsGoodForTradingToDB = false;
		TradeListener.Get.IsOtherGoodForTradingToDb = false;
		// The other's refusal ends this side's question too: its countdown would refuse again when it runs out.
		if (TradeListener.Get.currentCoroutine != null)
			TradeListener.Get.StopCountdownCoroutine();

		UIScreenManager.Instance.AllBack();
		UIScreenManager.Instance.Show("DynamicErrorPanel");
		DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
		dynamicErrorScreen.InitializeMessage(_strMessage);
	}

	/// <summary>
	/// The partner saved the trade: this player's gold becomes _nGold and the traded inventories
	/// are loaded again.
	/// </summary>
	[PunRPC]
	public void PlayerTradeSuccess(int _nGold)
	{
		// The accepter saved its offer first: this side, its trade still open, now saves its own with the gold it holds now.
		if (UIScreenManager.Instance.GetActiveScreen("MyPlayerTradePanel") != null)
		{
			GameInformation.PlayerGold = _nGold;
			TradeListener.Get.IsOtherGoodForTradingToDb = true;
			return;
		}
		TradeListener.tradeState = TradeListener.TradeState.None;
		ClearTrader();

		GameInformation.PlayerGold = _nGold;
		InventoryDataHandler.Instance.FirstLoadArmor = false;
		InventoryDataHandler.Instance.FirstLoadItem = false;
		InventoryDataHandler.Instance.FirstLoadMaterial = false;
		InventoryDataHandler.Instance.FirstLoadWeapon = false;

		UIScreenManager.Instance.AllBack();
		LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
		if (lobbyHUDScreen != null)
		{
			lobbyHUDScreen.InitializeHUDLabels();
		}

		UIScreenManager.Instance.Show("DynamicErrorPanel");
		DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
		dynamicErrorScreen.InitializeMessage("Trade Successful.");
	}

	private void ClearTrader()
	{
		GameInformation.otherTraderName = string.Empty;
		GameInformation.otherTraderID = -1;
		GameInformation.otherTraderViewID = -1;
		GameInformation.otherTraderGender = -1;
	}
}
