using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json.Nodes;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	// Between the player and another player in the lobby. The other player is another account made by the game's login; its client
	// is played through the Photon stand-in's hooks (it joins the channel room, its avatar comes, its stream and the RPCs sent to it).
	internal static class PlayersWorld
	{
		// The RPCs this client sent to the other players (name, then arguments).
		public static readonly List<object[]> Sent = new List<object[]>();

		// The player (with that many other accounts made first) in the lobby's channel room, its own avatar there.
		public static void EnterLobby(int others = 1, Action<JsonObject> before = null)
		{
			BattleWorld.Login(others);
			if (before != null)
				before(BattleWorld.Character);
			Sent.Clear();
			PhotonNetwork.TestHookOtherClient = (to, name, args) =>
			{
				List<object> rpc = new List<object> { to.NickName, name };
				rpc.AddRange(args);
				Sent.Add(rpc.ToArray());
			};
			BattleWorld.EnterLobby();
			Assert.True(EngineHost.RunUntil(() => PhotonNetwork.inRoom && GameInformation.MyPhotonView != null, 300), "the player did not enter the channel");
		}

		// The other player's client in the room: it joins with the properties its GameInfoProperties publishes (its party, its
		// settings), instantiates its town avatar, and its PhotonNetworkMovement's stream tells who it is.
		public static PhotonNetworkMovement OtherJoins(JsonObject other, string partyId = "")
		{
			Hashtable properties = new Hashtable { { "PartyID", partyId }, { "Status", JsonUtility.ToJson(new PlayerSaveData()) } };
			PhotonPlayer player = PhotonNetwork.TestHookOtherPlayerJoins((string)other["name"], properties);
			GameObject avatar = PhotonNetwork.TestHookOtherInstantiate(player, (int)other["gender"] == 0 ? "PlayerMaleLobby" : "PlayerFemaleLobby", Vector3.zero);
			EngineHost.Frame();
			PhotonNetworkMovement movement = avatar.GetComponent<PhotonNetworkMovement>();
			movement.OnPhotonSerializeView(new PhotonStream(false, new object[] { Vector3.zero, false, "", (string)other["name"], (int)other["id"],
				(int)other["gender"], (int)other["level"] }), default(PhotonMessageInfo));
			EngineHost.Frame();
			return movement;
		}

		// The other player's client leaves the room (the Photon stand-in has no hook for it: its player is taken off the room's others).
		public static void OtherLeaves(PhotonNetworkMovement avatar)
		{
			((List<PhotonPlayer>)typeof(PhotonNetwork).GetField("s_Others", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Remove(avatar.photonView.owner);
		}

		// Taps the other player's avatar (the touch outside the chat box lets the tap through, ChatUI.Update) and gives the panel
		// that opens.
		public static LobbyPlayerScreen Tap(PhotonNetworkMovement avatar)
		{
			ChatUI.chatUi.isAbleToTouchObject = true;
			avatar.GetComponentInChildren<LobbyPlayerClick>().OnPointerDown(new PointerEventData(EventSystem.current));
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("LobbyPlayerPanel") != null, 300), "the player panel did not open");
			EngineHost.RunFrames(2);
			return (LobbyPlayerScreen)UIScreenManager.Instance.GetActiveScreen("LobbyPlayerPanel");
		}

		// The other player's trade invite, accepted: both trade screens open; gives the player's.
		public static MyPlayerTradeScreen OpenTrade(JsonObject other, PhotonNetworkMovement avatar)
		{
			GameInformation.MyPhotonView.GetComponent<PhotonNetworkMovement>().InitiateTradeWithPlayer((int)other["gender"], (int)other["id"], avatar.viewID, (string)other["name"]);
			EngineHost.RunFrames(2);
			UnityEngine.Object.FindObjectOfType<TradeInviter>().OnAcceptTradeInviteClick();
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("MyPlayerTradePanel") != null, 300), "the trade did not open");
			return (MyPlayerTradeScreen)UIScreenManager.Instance.GetActiveScreen("MyPlayerTradePanel");
		}

		// The party invite's popup (PartyListener.partyPopUp, as the start builds it).
		public static PartyInviter InvitePopup()
		{
			return Program.Field<GameObject>(PartyListener.Get, "partyPopUp").GetComponent<PartyInviter>();
		}

		// The chat server's INVITE of the other player (ChatUI.PartyInvite is its handler): who invites, at what level, the party,
		// the inviter's view as "id,master's view".
		public static void Invited(JsonObject other, int viewId, int partyId)
		{
			JSONObject data = new JSONObject();
			data.AddField("name", (string)other["name"]);
			data.AddField("level", other["level"].ToString());
			data.AddField("partyID", partyId.ToString());
			data.AddField("idnum", viewId + "," + viewId);
			data.AddField("chargen", other["gender"].ToString());
			typeof(ChatUI).GetMethod("PartyInvite", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(ChatUI.chatUi, new object[] { new SocketIO.SocketIOEvent("INVITE", data) });
			EngineHost.RunFrames(2);
		}
	}

	public class PlayersTests : IDisposable
	{
		public void Dispose()
		{
			PhotonNetwork.TestHookOtherClient = null;
			BattleWorld.Leave();
		}

		// Tapping another player in the lobby asks the server about them and opens their panel (a friend already, so no
		// friend request; not in a party, so an invite; neither in a guild; a block offered); viewing their information opens their equipment as the server has it and,
		// from it, their details.
		[Fact]
		public void TappingAnotherPlayerShowsTheirPanelAndEquipment()
		{
			// Arden (a shipped player, a sword equipped) asks the player for friendship and the player says yes, through the game's code.
			PlayersWorld.EnterLobby(0, me =>
			{
				string uuid = GameInformation.UserUniqueID;
				GameInformation.UserUniqueID = "800000001";
				GameHarness.Run(ServerFunction.Friend.AddFriends(new[] { (string)me["name"], "", "0", me["id"].ToString() }, () => { }));
				GameInformation.UserUniqueID = uuid;
				GameHarness.Run(ServerFunction.Friend.AcceptFriends(new[] { "Arden", "", "0", "900001" }, 1, () => { }));
			});
			JsonObject arden = BattleWorld.OtherPlayers().Find(c => (string)c["name"] == "Arden");

			LobbyPlayerScreen panel = PlayersWorld.Tap(PlayersWorld.OtherJoins(arden));
			Assert.Equal("Arden", panel.PlayerName);
			Assert.False(Program.Field<Button>(panel, "friendButton").interactable);
			Assert.Equal("Already a Friend", Program.Field<Text>(panel, "friendTextLabel").text);
			Assert.True(Program.Field<Button>(panel, "partyButton").interactable);
			Assert.Equal("Invite to Party", Program.Field<Text>(panel, "partyTextLabel").text);
			Assert.Equal("You have no guild", Program.Field<Text>(panel, "guildTextLabel").text);
			Assert.Equal("Block", Program.Field<Text>(panel, "blockTextlabel").text);

			panel.OnViewInfoButtonClick();
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") != null, 300), "the equipment did not open");
			EngineHost.RunFrames(30);
			Assert.Equal("Iron Sword", EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.itemName);
			((EquipmentScreen)UIScreenManager.Instance.GetActiveScreen("EquipmentPanel")).OnDetailsButtonClick();
			EngineHost.RunFrames(5);
			OtherPlayerDetailsScreen details = (OtherPlayerDetailsScreen)UIScreenManager.Instance.GetActiveScreen("OtherPlayerDetailsPanel");
			Assert.Equal("(24 - 34)", Program.Field<Text>(details, "atkAddedValue").text);
			// One back of the bar closes what the view opened: the equipment and the companion team.
			details.OnBack();
			((BackScreen)UIScreenManager.Instance.GetActiveScreen("BackPanel")).OnBackButtonClick();
			EngineHost.RunFrames(30);
			Assert.Null(UIScreenManager.Instance.GetActiveScreen("EquipmentPanel"));
			Assert.Null(UIScreenManager.Instance.GetActiveScreen("CompanionPVEEquipPanel"));
		}

		// Viewing another player's information leaves the player's own armour and defence as they were.
		[Fact]
		public void ViewingAnotherPlayersInformationLeavesThePlayersOwnDefence()
		{
			PlayersWorld.EnterLobby(0);
			JsonObject arden = BattleWorld.OtherPlayers().Find(c => (string)c["name"] == "Arden");
			LobbyPlayerScreen panel = PlayersWorld.Tap(PlayersWorld.OtherJoins(arden));
			// The player's armour, 20 points with an accessory's 50% defence bonus.
			GameInformation.AccessoryDefenseBonus = 0.5f;
			GameInformation.ArmorPoints = 20;
			GameInformation.Defense = 5;

			panel.OnViewInfoButtonClick();
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") != null, 300), "the equipment did not open");
			EngineHost.RunFrames(30);

			Assert.Equal("Iron Sword", EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.itemName);
			Assert.Equal(20, GameInformation.ArmorPoints);
			Assert.Equal(5, GameInformation.Defense);
		}

		// Blocking another player from its panel stores the block, removes its avatar here and tells its client to remove this one's;
		// the panel closes.
		[Fact]
		public void BlockingAnotherPlayerRemovesEachFromTheOthersTown()
		{
			PlayersWorld.EnterLobby();
			JsonObject other = BattleWorld.Rivals[0];
			PhotonNetworkMovement avatar = PlayersWorld.OtherJoins(other);
			int viewId = avatar.viewID;
			PlayersWorld.Tap(avatar).OnBlockButtonClick();
			((DynamicYesNoConfirmationScreen)UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel")).OnYesButtonClick();

			Assert.True(EngineHost.RunUntil(() => PlayersWorld.Sent.Count > 0, 300), "the other client was not told");
			Assert.Equal(new object[] { (string)other["name"], "RemoveMyPlayer", GameInformation.playerViewID, (int)other["id"] }, PlayersWorld.Sent[0]);
			Assert.Null(PhotonView.Find(viewId));
			Assert.Contains(other["id"].ToString(), GameInformation.blockedPlayersList);
			// The panel of the removed avatar is closed, not left in the history for the next back to reopen.
			Assert.Null(UIScreenManager.Instance.GetActiveScreen("LobbyPlayerPanel"));
			Assert.DoesNotContain("LobbyPlayerPanel", Program.Field<List<string>>(UIScreenManager.Instance, "screenStacks"));
		}

		// Another player's trade listing shows on the trade board, whose request to trade reaches it; its trade begun, the
		// listing closes.
		[Fact]
		public void AnotherPlayersTradeListingIsOnTheBoardUntilItsTradeBegins()
		{
			PlayersWorld.EnterLobby();
			JsonObject other = BattleWorld.Rivals[0];
			PhotonNetworkMovement trader = PlayersWorld.OtherJoins(other);
			trader.SendTradeActivity("Broadsword");
			UnityEngine.Object.FindObjectOfType<LobbyHUDScreen_Normal>().OnTradingButtonClick();
			TradeListingSlot slot = UIScreenManager.Instance.GetActiveScreen("OtherPlayerTradePanel").GetComponentInChildren<TradeListingSlot>();
			Assert.Equal("Broadsword", Program.Field<Text>(slot, "tradeListing").text);

			slot.OnRequestTradeButtonClick();
			Assert.Equal("InitiateTradeWithPlayer", Assert.Single(PlayersWorld.Sent, rpc => (string)rpc[0] == (string)other["name"])[1]);
			trader.OpenCloseListing(0, trader.viewID);
			Assert.Empty(GameInformation.otherPlayerListingName);
		}

		// Asking another player to trade opens a trade with them on the server, and sends them the request; once they
		// accepted and both agreed, the asker saves its own offer only after the accepter's save (its success) hands it its gold.
		[Fact]
		public void AskingAnotherPlayerToTradeSendsThemTheRequest()
		{
			PlayersWorld.EnterLobby();
			GameInformation.PlayerGold = 1000;
			JsonObject other = BattleWorld.Rivals[0];
			PhotonNetworkMovement avatar = PlayersWorld.OtherJoins(other);
			LobbyPlayerScreen panel = PlayersWorld.Tap(avatar);

			panel.OnViewItemsForTradeButtonClick();

			Assert.True(EngineHost.RunUntil(() => PlayersWorld.Sent.Count > 0, 300), "the request was not sent");
			Assert.Equal(new object[] { (string)other["name"], "InitiateTradeWithPlayer", 0, GameInformation.UserIDRandNumber, GameInformation.playerViewID,
				GameInformation.FinalUsername }, PlayersWorld.Sent[0]);
			Assert.Equal(TradeListener.TradeState.TradeMain, TradeListener.tradeState);
			EngineHost.RunFrames(2);
			Assert.Null(UIScreenManager.Instance.GetActiveScreen("LobbyPlayerPanel"));

			GameInformation.MyPhotonView.GetComponent<PhotonNetworkMovement>().AcceptTradeInvite(avatar.viewID, (int)other["id"], (int)other["gender"], (string)other["name"], "1");
			MyPlayerTradeScreen myTrade = (MyPlayerTradeScreen)UIScreenManager.Instance.GetActiveScreen("MyPlayerTradePanel");
			myTrade.GoldInputField.text = "200";
			myTrade.OnReadyButtonClick();
			avatar.PlayerTradeReady();
			EngineHost.RunFrames(2);
			((TradePlayerResponseScreen)UIScreenManager.Instance.GetActiveScreen("TradePlayerResponsePanel")).OnYesButtonClick();
			avatar.PlayerTradeConfirm();
			EngineHost.RunFrames(60);
			Assert.DoesNotContain(PlayersWorld.Sent, rpc => (string)rpc[1] == "PlayerTradeSuccess");
			avatar.PlayerTradeSuccess(1300);
			Assert.True(EngineHost.RunUntil(() => GameInformation.PlayerGold == 1100, 600), "the asker's offer was not saved");
			Assert.Equal(200, (int)other["gold"]);
			Assert.Null(UIScreenManager.Instance.GetActiveScreen("MyPlayerTradePanel"));
		}

		// Another player's trade request (its popup) accepted: the trade screens open and the asker hears of it; a bag item
		// offered from its item window is told to the other trader (offered again, not twice); both ready and both agreed, the trade
		// is saved and the gold and the item offered go to the other trader.
		[Fact]
		public void AnAcceptedTradeMovesTheGoldAndItemsOffered()
		{
			// A player past the bag's tutorial, its starting sword taken off, its bag's sizes and materials read.
			PlayersWorld.EnterLobby(1, me => { me["weapons"][0]["Status"] = "UNEQUIPPED"; GameHarness.BagSizes(me); });
			int sword = (int)BattleWorld.Character["weapons"][0]["InventoryID"];
			GameInformation.PlayerGold = 1000;
			GameInformation.IsUpgradeEquipmentTutorialDone = true;
			InventoryDataHandler.Instance.FirstLoadMaterial = true;
			JsonObject other = BattleWorld.Rivals[0];
			PhotonNetworkMovement avatar = PlayersWorld.OtherJoins(other);

			PlayersWorld.OpenTrade(other, avatar);
			Assert.Contains(PlayersWorld.Sent, rpc => (string)rpc[0] == (string)other["name"] && (string)rpc[1] == "AcceptTradeInvite");

			InventorySystemScreen bag = (InventorySystemScreen)UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel");
			Assert.True(EngineHost.RunUntil(() => bag.InventorySlotList[0].WeaponItemData != null, 300), "the bag did not load");
			bag.InventorySlotList[0].OnPointerUp(new PointerEventData(EventSystem.current));
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("TradeItemInfoPanel") != null, 300), "no item window");
			((TradeItemInfoScreen)UIScreenManager.Instance.GetActiveScreen("TradeItemInfoPanel")).OnTradeButtonClick();
			Assert.Contains(PlayersWorld.Sent, rpc => (string)rpc[1] == "PlayerTradeItem" && (int)rpc[2] == 0 && (int)rpc[3] == 1);
			// Offered again, it is not offered twice.
			GameManager.g_fClickCoolTime = 0;
			bag.InventorySlotList[0].OnPointerUp(new PointerEventData(EventSystem.current));
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("TradeItemInfoPanel") != null, 300), "no item window");
			((TradeItemInfoScreen)UIScreenManager.Instance.GetActiveScreen("TradeItemInfoPanel")).OnTradeButtonClick();
			Assert.Single(PlayersWorld.Sent, rpc => (string)rpc[1] == "PlayerTradeItem");

			MyPlayerTradeScreen myTrade = (MyPlayerTradeScreen)UIScreenManager.Instance.GetActiveScreen("MyPlayerTradePanel");
			myTrade.GoldInputField.text = "300";
			Assert.Contains(PlayersWorld.Sent, rpc => (string)rpc[1] == "PlayerTradeGold" && (string)rpc[2] == "300");
			myTrade.OnReadyButtonClick();
			avatar.PlayerTradeReady();
			EngineHost.RunFrames(2);
			((TradePlayerResponseScreen)UIScreenManager.Instance.GetActiveScreen("TradePlayerResponsePanel")).OnYesButtonClick();
			avatar.PlayerTradeConfirm();

			Assert.True(EngineHost.RunUntil(() => GameInformation.PlayerGold == 700, 600), "the trade was not saved");
			Assert.Equal(700, (int)BattleWorld.Character["gold"]);
			Assert.Equal(300, (int)other["gold"]);
			Assert.DoesNotContain((JsonArray)BattleWorld.Character["weapons"], weapon => (int)weapon["InventoryID"] == sword);
			Assert.Equal("UNEQUIPPED", (string)other["weapons"][1]["Status"]);
			Assert.Contains(PlayersWorld.Sent, rpc => (string)rpc[1] == "PlayerTradeConfirm");
			Assert.Contains(PlayersWorld.Sent, rpc => (string)rpc[1] == "PlayerTradeSuccess" && (int)rpc[2] == 300);
		}

		// A trade both agreed whose accept the server refuses (the account's session ended there: its uuid is no longer known) is
		// cancelled with the refusal shown, and not saved after.
		[Fact]
		public void ATradeWhoseAcceptIsRefusedIsCancelledAndNotSaved()
		{
			PlayersWorld.EnterLobby();
			JsonObject other = BattleWorld.Rivals[0];
			PhotonNetworkMovement avatar = PlayersWorld.OtherJoins(other);
			PlayersWorld.OpenTrade(other, avatar).OnReadyButtonClick();
			avatar.PlayerTradeReady();
			EngineHost.RunFrames(2);

			JsonObject account = BattleWorld.Account;
			account["uuid"] = 1;
			account["lastUuid"] = 1;
			int requests = GameInformation.phpLogString.Count;
			((TradePlayerResponseScreen)UIScreenManager.Instance.GetActiveScreen("TradePlayerResponsePanel")).OnYesButtonClick();
			avatar.PlayerTradeConfirm();

			Assert.True(EngineHost.RunUntil(() => PlayersWorld.Sent.Exists(rpc => (string)rpc[1] == "CancelTradeID"), 600), "the trade was not cancelled");
			EngineHost.RunFrames(120);
			Assert.Equal("NoUserCharacter", Program.Field<Text>(UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel"), "messageLabel").text);
			Assert.DoesNotContain(GameInformation.phpLogString.GetRange(requests, GameInformation.phpLogString.Count - requests), url => url.Contains("Process_TradeItems"));
		}

		// A trade the player refused after the other's yes, then a new one: the player's yes alone saves nothing until the other's.
		[Fact]
		public void ARefusedTradesYesDoesNotCountInTheNextTrade()
		{
			PlayersWorld.EnterLobby();
			JsonObject other = BattleWorld.Rivals[0];
			PhotonNetworkMovement avatar = PlayersWorld.OtherJoins(other);
			TradePlayerResponseScreen Ask()
			{
				PlayersWorld.OpenTrade(other, avatar).OnReadyButtonClick();
				avatar.PlayerTradeReady();
				EngineHost.RunFrames(2);
				return (TradePlayerResponseScreen)UIScreenManager.Instance.GetActiveScreen("TradePlayerResponsePanel");
			}
			TradePlayerResponseScreen ask = Ask();
			avatar.PlayerTradeConfirm();
			ask.OnNoButtonClick();

			int requests = GameInformation.phpLogString.Count;
			Ask().OnYesButtonClick();
			EngineHost.RunFrames(60);
			Assert.DoesNotContain(GameInformation.phpLogString.GetRange(requests, GameInformation.phpLogString.Count - requests), url => url.Contains("Process_TradeItems"));
			Assert.DoesNotContain(PlayersWorld.Sent, rpc => (string)rpc[1] == "PlayerTradeSuccess");
			avatar.PlayerTradeConfirm();
			Assert.True(EngineHost.RunUntil(() => PlayersWorld.Sent.Exists(rpc => (string)rpc[1] == "PlayerTradeSuccess"), 600), "the trade was not saved");
		}

		// The other's refusal ends the player's question: a ready that came with it asks nothing, and a refusal that came while
		// the player is asked stops the countdown, so no refusal of the player's own follows it.
		[Fact]
		public void TheOthersRefusalEndsThePlayersQuestion()
		{
			PlayersWorld.EnterLobby();
			JsonObject other = BattleWorld.Rivals[0];
			PhotonNetworkMovement avatar = PlayersWorld.OtherJoins(other);
			PhotonNetworkMovement mine = GameInformation.MyPhotonView.GetComponent<PhotonNetworkMovement>();
			PlayersWorld.OpenTrade(other, avatar).OnReadyButtonClick();
			avatar.PlayerTradeReady();
			mine.PlayerTradeFail("Rival has refused to trade.");
			EngineHost.RunFrames(2);
			Assert.Null(UIScreenManager.Instance.GetActiveScreen("TradePlayerResponsePanel"));

			PlayersWorld.OpenTrade(other, avatar).OnReadyButtonClick();
			avatar.PlayerTradeReady();
			EngineHost.RunFrames(2);
			Assert.NotNull(UIScreenManager.Instance.GetActiveScreen("TradePlayerResponsePanel"));
			mine.PlayerTradeFail("Rival has refused to trade.");
			EngineHost.RunFrames(400);
			Assert.Equal("Rival has refused to trade.", Program.Field<Text>(UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel"), "messageLabel").text);
			Assert.DoesNotContain(PlayersWorld.Sent, rpc => (string)rpc[1] == "PlayerTradeFail");
		}

		// Another player's party invite (from the chat server) accepted: the inviter is the party's master and hears of the
		// new member; leaving the party (its management screen, confirmed) ends it and tells the inviter.
		[Fact]
		public void AnAcceptedPartyInviteJoinsTheInviterUntilThePlayerLeaves()
		{
			PlayersWorld.EnterLobby();
			JsonObject other = BattleWorld.Rivals[0];
			PhotonNetworkMovement avatar = PlayersWorld.OtherJoins(other);
			PartyInviter popup = PlayersWorld.InvitePopup();

			PlayersWorld.Invited(other, avatar.viewID, 7);
			Assert.Equal((string)other["name"], popup.inviterName);
			popup.OnAcceptPartyInviteClick();

			Assert.Equal(GameInformation.E_PARTYMASTER.E_NORMAL, GameInformation.ePartyMaster);
			Assert.Equal((string)other["name"], GameInformation.partyMasterName);
			Assert.Equal(new List<string> { (string)other["name"] }, GameInformation.partyMembersName);
			Assert.Equal(GameInformation.PartyID, PhotonNetwork.player.CustomProperties["PartyID"]);
			Assert.Contains(PlayersWorld.Sent, rpc => (string)rpc[0] == (string)other["name"] && (string)rpc[1] == "PartyPushMember" && (string)rpc[2] == GameInformation.FinalUsername);

			UIScreenManager.Instance.Show("Partymanagement");
			((PartyMemberDetailScreen)UIScreenManager.Instance.GetActiveScreen("Partymanagement")).OnLeavePartyClick();
			((DynamicYesNoConfirmationScreen)UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel")).OnYesButtonClick();
			EngineHost.RunFrames(2);

			Assert.Equal(GameInformation.E_PARTYMASTER.E_NONE, GameInformation.ePartyMaster);
			Assert.Empty(GameInformation.partyMembersName);
			Assert.Equal("", PhotonNetwork.player.CustomProperties["PartyID"]);
			Assert.Contains(PlayersWorld.Sent, rpc => (string)rpc[0] == (string)other["name"] && (string)rpc[1] == "ReleaseParty");
		}

		// An invite accepted after its inviter has left the channel joins no party: the player stays in none.
		[Fact]
		public void AnInviteAcceptedAfterTheInviterLeftJoinsNoParty()
		{
			PlayersWorld.EnterLobby();
			JsonObject other = BattleWorld.Rivals[0];
			PhotonNetworkMovement avatar = PlayersWorld.OtherJoins(other);
			PartyInviter popup = PlayersWorld.InvitePopup();
			PlayersWorld.Invited(other, avatar.viewID, 7);
			PlayersWorld.OtherLeaves(avatar);

			popup.OnAcceptPartyInviteClick();

			Assert.Equal(GameInformation.E_PARTYMASTER.E_NONE, GameInformation.ePartyMaster);
			Assert.Empty(GameInformation.partyMembersName);
			Assert.True(string.IsNullOrEmpty(GameInformation.PartyID));
		}

		// The party's master, at the town's portal, asks its members (LoadLevelConfirm): the member's yes answers the master's
		// avatar and takes the member to the world map.
		[Fact]
		public void AMemberSayingYesToTheMasterGoesToTheWorldMap()
		{
			PlayersWorld.EnterLobby();
			JsonObject other = BattleWorld.Rivals[0];
			PhotonNetworkMovement master = PlayersWorld.OtherJoins(other);
			PartyInviter popup = PlayersWorld.InvitePopup();
			PlayersWorld.Invited(other, master.viewID, 7);
			popup.OnAcceptPartyInviteClick();

			master.PartyEnterWorldPlayer((string)other["name"]);
			master.LoadLevelConfirm();
			DynamicYesNoConfirmationScreen prompt = (DynamicYesNoConfirmationScreen)UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel");
			prompt.transform.GetChild(0).GetChild(0).GetComponent<Button>().onClick.Invoke();

			Assert.Equal((string)other["name"], GameInformation.EnterPartyWorldName);
			Assert.Contains(PlayersWorld.Sent, rpc => (string)rpc[0] == (string)other["name"] && (string)rpc[1] == "LoadLevelAnswer" && (bool)rpc[2]);
			Assert.True(EngineHost.RunUntil(() => BattleWorld.Scene == "WorldMap", 600), "the member did not go to the world map");
		}

		// The member in the party's stage asks to go back to the village from the pause menu: a no keeps it in the party, nobody
		// told; a yes leaves it, and the master is told the member left.
		[Fact]
		public void AMemberLeavingTheStageForTheVillageLeavesTheParty()
		{
			JsonObject other = MemberInThePartysStage();

			// The HUD's pause button (ForestHUDScreen.OnPauseClick), then its return to the village, no.
			UIScreenManager.Instance.Show("PausePanel");
			PauseScreen pause = (PauseScreen)UIScreenManager.Instance.GetActiveScreen("PausePanel");
			pause.OnBackToVillageClick();
			pause.OnNoticeNoClick();

			Assert.Equal(new List<string> { (string)other["name"] }, GameInformation.partyMembersName);
			Assert.DoesNotContain(PlayersWorld.Sent, rpc => (string)rpc[1] == "ReleaseParty");

			// Asked again, yes.
			pause.OnBackToVillageClick();
			pause.OnNoticeYesClick();

			Assert.Empty(GameInformation.partyMembersName);
			Assert.Contains(PlayersWorld.Sent, rpc => (string)rpc[0] == (string)other["name"] && (string)rpc[1] == "ReleaseParty");
		}

		// A member of the other player's party, in the stage the master started (the master in its room too).
		static JsonObject MemberInThePartysStage()
		{
			PlayersWorld.EnterLobby();
			JsonObject other = BattleWorld.Rivals[0];
			PhotonNetworkMovement master = PlayersWorld.OtherJoins(other);
			PlayersWorld.Invited(other, master.viewID, 7);
			PlayersWorld.InvitePopup().OnAcceptPartyInviteClick();
			master.PartyEnterWorldPlayer((string)other["name"]);
			master.LoadLevelConfirm();
			((DynamicYesNoConfirmationScreen)UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel")).transform.GetChild(0).GetChild(0).GetComponent<Button>().onClick.Invoke();
			Assert.True(EngineHost.RunUntil(() => BattleWorld.Scene == "WorldMap", 600), "the member did not go to the world map");
			EngineHost.RunFrames(30);
			// The master's stage click, then its start (the RPCs on the member's world map).
			WorldMapPhoton map = UnityEngine.Object.FindObjectOfType<WorldMapPhoton>();
			map.WorldMapStageClick(0);
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("WorldMapStartPanel") != null, 300), "the stage did not open");
			map.PartyStageStartRPC();
			Assert.True(EngineHost.RunUntil(() => BattleWorld.Scene == "Forest", 1500), "the stage did not load");
			// The master in the stage's room too.
			PhotonNetwork.TestHookOtherPlayerJoins((string)other["name"], new Hashtable { { "PartyID", GameInformation.PartyID } });
			PlayersWorld.Sent.Clear();
			return other;
		}

		// Another player's application to this player's boss raid team (BossTeamList's, or its yes to the invite) reaches the
		// master on the applicant's avatar: the master's matching screen lists both, and the team is handed to the member.
		[Fact]
		public void ABossRaidTeamTakesInAnotherPlayer()
		{
			PlayersWorld.EnterLobby();
			JsonObject other = BattleWorld.Rivals[0];
			PhotonNetworkMovement applicant = PlayersWorld.OtherJoins(other);
			PhotonNetwork.otherPlayers[0].SetCustomProperties(new Hashtable { { "PlayerID", (int)other["id"] }, { "ViewID", applicant.viewID },
				{ "Gender", 0 }, { "PlayerLevel", 3 }, { "TeamState", 0 } });
			UnityEngine.Object.FindObjectOfType<LobbyHUDScreen_Normal>().OnBossRaidButtonClick();
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("BossRaidInfoPanel") != null, 300), "the raid screen did not open");
			((BossRaidInfoScreen)UIScreenManager.Instance.GetActiveScreen("BossRaidInfoPanel")).CreateARoom();
			((BossRaidCreateTeamView)UIScreenManager.Instance.GetActiveScreen("BossRaidCreateTeam")).OnCreateTeamButtonClick();

			applicant.BossPartyParticipation((string)other["name"]);

			BossRaidMatchingScreen matching = (BossRaidMatchingScreen)UIScreenManager.Instance.GetActiveScreen("BossRaidMatchingPanel");
			Assert.Equal((string)other["name"], matching.BossRaidInfoPlayer[1].NameText.text);
			Assert.Equal("LV 3", matching.BossRaidInfoPlayer[1].LevelText.text);
			object[] team = Assert.Single(PlayersWorld.Sent, rpc => (string)rpc[1] == "BossRaidClickRPC");
			Assert.Equal((string)other["name"], team[0]);
			Assert.EndsWith("/" + other["name"] + "," + other["id"] + "," + applicant.viewID + ",0,3", (string)team[2]);
		}

		// A player in no party invites another (the invite goes to them); once a member of someone else's party, only
		// its master may invite, and nothing is sent.
		[Fact]
		public void OnlyThePartyMasterInvites()
		{
			PlayersWorld.EnterLobby(2);
			JsonObject master = BattleWorld.Rivals[0];
			JsonObject other = BattleWorld.Rivals[2];
			PhotonNetworkMovement masterAvatar = PlayersWorld.OtherJoins(master);
			PhotonNetworkMovement otherAvatar = PlayersWorld.OtherJoins(other);

			PlayersWorld.Tap(otherAvatar).OnInviteToPartyClick();
			Assert.Equal(new object[] { (string)other["name"], "PartyInvite", GameInformation.FinalUsername, GameInformation.playerViewID,
				GameInformation.CharacterPlayer, GameInformation.PlayerLevel }, Assert.Single(PlayersWorld.Sent));

			PartyInviter popup = PlayersWorld.InvitePopup();
			PlayersWorld.Invited(master, masterAvatar.viewID, 7);
			popup.OnAcceptPartyInviteClick();
			PlayersWorld.Sent.Clear();
			PlayersWorld.Tap(otherAvatar).OnInviteToPartyClick();

			Assert.Equal("You have not power", ((DynamicErrorScreen)UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel")).MessageLabel.text);
			Assert.DoesNotContain(PlayersWorld.Sent, rpc => (string)rpc[1] == "PartyInvite");
		}

		// Another player who leaves the channel while their panel is open can't be invited: the panel closes, nothing is sent.
		[Fact]
		public void InvitingAPlayerWhoJustLeftClosesTheirPanel()
		{
			PlayersWorld.EnterLobby();
			PhotonNetworkMovement avatar = PlayersWorld.OtherJoins(BattleWorld.Rivals[0]);
			LobbyPlayerScreen panel = PlayersWorld.Tap(avatar);
			PlayersWorld.OtherLeaves(avatar);

			panel.OnInviteToPartyClick();
			EngineHost.RunFrames(2);

			Assert.Null(UIScreenManager.Instance.GetActiveScreen("LobbyPlayerPanel"));
			Assert.DoesNotContain(PlayersWorld.Sent, rpc => (string)rpc[1] == "PartyInvite");
		}

		// Another player who is in a party (the party id their client publishes) can't be invited to the player's.
		[Fact]
		public void APlayerInAPartyCannotBeInvited()
		{
			PlayersWorld.EnterLobby();
			JsonObject other = BattleWorld.Rivals[0];

			LobbyPlayerScreen panel = PlayersWorld.Tap(PlayersWorld.OtherJoins(other, "Someone_Party"));

			Assert.False(Program.Field<Button>(panel, "partyButton").interactable);
			Assert.Equal("in a party", Program.Field<Text>(panel, "partyTextLabel").text);
		}

		// A party member (not its master) walking into the town's portal while the master is not in the channel can't take
		// the party to the world map: only the master may leave a member behind; the player stays in the lobby.
		[Fact]
		public void AMemberCannotGoToTheWorldMapWithoutTheMaster()
		{
			PlayersWorld.EnterLobby(1, me => me["weapons"] = JsonNode.Parse("[{\"InventoryID\":1,\"Equipment_Name\":\"Training Sword\","
				+ "\"EquipmentType\":\"WEAPON\",\"Status\":\"EQUIPPED\",\"Attack_Min\":5,\"Attack_Max\":8}]"));
			JsonObject other = BattleWorld.Rivals[0];
			PhotonNetworkMovement master = PlayersWorld.OtherJoins(other);
			PartyInviter popup = PlayersWorld.InvitePopup();
			PlayersWorld.Invited(other, master.viewID, 7);
			popup.OnAcceptPartyInviteClick();
			// The master then leaves the channel.
			PlayersWorld.OtherLeaves(master);

			UnityEngine.Object.FindObjectOfType<Portal_Normal>().OnTriggerEnter(GameInformation.MyPhotonView.transform.GetChild(0).GetComponent<Collider>());
			EngineHost.RunFrames(30);

			DynamicErrorScreen error = (DynamicErrorScreen)UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel");
			Assert.Equal("A user without an answer exists and cannot proceed. You do not have permission to proceed.", error.MessageLabel.text);
			Assert.Equal("Lobby", BattleWorld.Scene);
			Assert.Equal((string)other["name"], GameInformation.partyMasterName);
		}

		// The party's master at the town's portal while its only member has left the channel: the master's yes to leaving
		// the member behind ends the party, and the master goes to the world map alone.
		[Fact]
		public void AMasterLeavingItsAbsentMemberBehindGoesToTheWorldMap()
		{
			PlayersWorld.EnterLobby(1, me => me["weapons"] = JsonNode.Parse("[{\"InventoryID\":1,\"Equipment_Name\":\"Training Sword\","
				+ "\"EquipmentType\":\"WEAPON\",\"Status\":\"EQUIPPED\",\"Attack_Min\":5,\"Attack_Max\":8}]"));
			JsonObject other = BattleWorld.Rivals[0];
			PhotonNetworkMovement member = PlayersWorld.OtherJoins(other);
			member.PartyPushMember((string)other["name"], member.viewID, 0, 9, 500, 100, (int)other["id"]);
			Assert.Equal(GameInformation.E_PARTYMASTER.E_MASTER, GameInformation.ePartyMaster);
			PlayersWorld.OtherLeaves(member);

			UnityEngine.Object.FindObjectOfType<Portal_Normal>().OnTriggerEnter(GameInformation.MyPhotonView.transform.GetChild(0).GetComponent<Collider>());
			DynamicYesNoConfirmationScreen prompt = (DynamicYesNoConfirmationScreen)UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel");
			Assert.Equal((string)other["name"] + " did not respond. Would you like to proceed after deportation?", prompt.MessageLabel.text);
			prompt.transform.GetChild(0).GetChild(0).GetComponent<Button>().onClick.Invoke();

			Assert.Empty(GameInformation.partyMembersName);
			Assert.Equal(GameInformation.E_PARTYMASTER.E_NONE, GameInformation.ePartyMaster);
			Assert.True(EngineHost.RunUntil(() => BattleWorld.Scene == "WorldMap", 600), "the master did not go to the world map");
		}

		// The raid's list of teams (other players' published teams) lists each team once; read again (its reset) after the
		// first listed player's team is gone, it lists only the team left.
		[Fact]
		public void TheBossRaidTeamListListsTheTeamsLeft()
		{
			PlayersWorld.EnterLobby(2);
			JsonObject first = BattleWorld.Rivals[0], second = BattleWorld.Rivals[1];
			PhotonNetworkMovement firstAvatar = PlayersWorld.OtherJoins(first), secondAvatar = PlayersWorld.OtherJoins(second);
			PhotonNetwork.otherPlayers[0].SetCustomProperties(new Hashtable { { "TeamState", 2 }, { "ViewID", firstAvatar.viewID },
				{ "BossTeamString", "First team,Normal,1," + first["name"] + "/" + first["name"] + "+1+" } });
			PhotonNetwork.otherPlayers[1].SetCustomProperties(new Hashtable { { "TeamState", 2 }, { "ViewID", secondAvatar.viewID },
				{ "BossTeamString", "Second team,Normal,1," + second["name"] + "/" + second["name"] + "+1+" } });
			UnityEngine.Object.FindObjectOfType<LobbyHUDScreen_Normal>().OnBossRaidButtonClick();
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("BossRaidInfoPanel") != null, 300), "the raid screen did not open");
			((BossRaidInfoScreen)UIScreenManager.Instance.GetActiveScreen("BossRaidInfoPanel")).OnFindBossTeam();
			BossTeamList list = (BossTeamList)UIScreenManager.Instance.GetActiveScreen("BossRaidTeamView");
			Assert.True(EngineHost.RunUntil(() => !list.LastText.gameObject.activeSelf, 60), "the list was not read");
			Assert.Equal(new[] { "First team", "Second team" }, list.bossTeamSlots.FindAll(slot => slot.gameObject.activeSelf).ConvertAll(slot => slot.TeamTitle.text));

			PhotonNetwork.otherPlayers[0].SetCustomProperties(new Hashtable { { "TeamState", 0 }, { "BossTeamString", "" } });
			list.OnResetTeam();
			Assert.True(EngineHost.RunUntil(() => !list.LastText.gameObject.activeSelf, 60), "the list was not read");

			Assert.Equal(new[] { "Second team" }, list.bossTeamSlots.FindAll(slot => slot.gameObject.activeSelf).ConvertAll(slot => slot.TeamTitle.text));
		}

		// The boss raid master's exile, by name through its view. To a member: another exiled member is dropped, and the member
		// exiled leaves the team and its matching panel. The master (this player, then with a team of its own) publishes the count left, also after a
		// member's own leave.
		[Fact]
		public void ABossRaidExileReachesTheMembersAndTheTeamsCount()
		{
			PlayersWorld.EnterLobby(2);
			JsonObject master = BattleWorld.Rivals[0], other = BattleWorld.Rivals[1];
			PhotonView masterView = PlayersWorld.OtherJoins(master).photonView, otherView = PlayersWorld.OtherJoins(other).photonView;
			foreach (PhotonPlayer player in PhotonNetwork.otherPlayers)
				player.SetCustomProperties(new Hashtable { { "TeamState", player.NickName == (string)master["name"] ? 2 : 0 }, { "PlayerID", 7 }, { "ViewID", 0 }, { "Gender", 0 }, { "PlayerLevel", 1 } });
			MethodInfo rpc = typeof(PhotonView).GetMethod("Execute", BindingFlags.Instance | BindingFlags.NonPublic);
			rpc.Invoke(masterView, new object[] { "BossRaidClickRPC", new object[] { (string)master["name"] + ",1,0,0,1/" + GameInformation.FinalUsername + ","
				+ GameInformation.UserIDRandNumber + ",0,0,1/" + (string)other["name"] + ",2,0,0,1" } });
			BossRaidMatchingScreen matching = (BossRaidMatchingScreen)UIScreenManager.Instance.GetActiveScreen("BossRaidMatchingPanel");
			rpc.Invoke(masterView, new object[] { "BossRaidExileMemeber", new object[] { (string)other["name"] } });
			Assert.Equal(2, GameInformation.teamMembers.Count);
			Assert.Equal("", matching.BossRaidInfoPlayer[2].NameText.text);
			rpc.Invoke(masterView, new object[] { "BossRaidExileMemeber", new object[] { GameInformation.FinalUsername } });
			Assert.Empty(GameInformation.teamMembers);
			Assert.Null(UIScreenManager.Instance.GetActiveScreen("BossRaidMatchingPanel"));

			UnityEngine.Object.FindObjectOfType<LobbyHUDScreen_Normal>().OnBossRaidButtonClick();
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("BossRaidInfoPanel") != null, 300), "the raid screen did not open");
			((BossRaidInfoScreen)UIScreenManager.Instance.GetActiveScreen("BossRaidInfoPanel")).CreateARoom();
			((BossRaidCreateTeamView)UIScreenManager.Instance.GetActiveScreen("BossRaidCreateTeam")).OnCreateTeamButtonClick();
			rpc.Invoke(otherView, new object[] { "BossPartyParticipation", new object[] { (string)other["name"] } });
			Assert.Equal("2", ((string)PhotonNetwork.player.CustomProperties["BossTeamString"]).Split(',')[2]);
			PlayersWorld.Sent.Clear();
			((BossRaidMatchingScreen)UIScreenManager.Instance.GetActiveScreen("BossRaidMatchingPanel")).OnExileButtonClick(1);
			Assert.Equal(new object[] { (string)other["name"], "BossRaidExileMemeber", (string)other["name"] }, Assert.Single(PlayersWorld.Sent));
			Assert.Equal("1", ((string)PhotonNetwork.player.CustomProperties["BossTeamString"]).Split(',')[2]);
			// A member's own leave (its R_id) counts the same.
			rpc.Invoke(otherView, new object[] { "BossPartyParticipation", new object[] { (string)other["name"] } });
			rpc.Invoke(otherView, new object[] { "BossReleaseMemeber", new object[] { 7 } });
			Assert.Equal("1", ((string)PhotonNetwork.player.CustomProperties["BossTeamString"]).Split(',')[2]);
		}

		// A party master's raid screen is built again (its Update) while a member is out of the channel, and each build loads the boss
		// again on the same screen: the loads go through (none fails on the boss the screen already holds) and the boss's values stay shown.
		[Fact]
		public void TheRaidScreenBuiltAgainAfterAMemberLeftLoadsItsBossAgain()
		{
			PlayersWorld.EnterLobby();
			JsonObject other = BattleWorld.Rivals[0];
			PhotonNetworkMovement member = PlayersWorld.OtherJoins(other);
			member.PartyPushMember((string)other["name"], member.viewID, (int)other["gender"], (int)other["level"], 100, 100, (int)other["id"]);
			UnityEngine.Object.FindObjectOfType<LobbyHUDScreen_Normal>().OnBossRaidButtonClick();
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("BossRaidInfoPanel") != null, 300), "the raid screen did not open");

			System.IO.StringWriter log = new System.IO.StringWriter();
			System.IO.TextWriter console = Console.Out;
			Console.SetOut(log);
			try
			{
				PlayersWorld.OtherLeaves(member);
				EngineHost.RunFrames(30);
			}
			finally
			{
				Console.SetOut(console);
			}

			Assert.DoesNotContain("GetBossInfo", log.ToString());
			Assert.Equal("Recommended attack: 320\nRecommended armor: 150", Program.Field<Text>(UIScreenManager.Instance.GetActiveScreen("BossRaidInfoPanel"), "BossInfoText").text);
		}

		// A party master's raid screen while its connection to the channel is down (the channel's room rejoined a frame later): its
		// Update builds it again with no one in the room, and it lists none of the members as a participant.
		[Fact]
		public void TheRaidScreenListsNoMemberWhileThePlayerIsOutOfTheChannel()
		{
			PlayersWorld.EnterLobby(2);
			foreach (JsonObject other in new[] { BattleWorld.Rivals[0], BattleWorld.Rivals[2] })
				PlayersWorld.OtherJoins(other).PartyPushMember((string)other["name"], 0, (int)other["gender"], (int)other["level"], 100, 100, (int)other["id"]);
			UnityEngine.Object.FindObjectOfType<LobbyHUDScreen_Normal>().OnBossRaidButtonClick();
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("BossRaidInfoPanel") != null, 300), "the raid screen did not open");
			BossRaidInfoPlayer[] slots = Program.Field<BossRaidInfoPlayer[]>(UIScreenManager.Instance.GetActiveScreen("BossRaidInfoPanel"), "InfoPlayers");

			PhotonNetwork.Disconnect();
			EngineHost.Frame();

			Assert.False(PhotonNetwork.inRoom);
			Assert.DoesNotContain(slots, slot => slot.gameObject.activeSelf && GameInformation.partyMembersName.Contains(slot.NameText.text));
		}

		// The raid's screen of a party's master lists the party's members in its slots: the master (this player) first, then the
		// members in the order they joined, as the party lists them.
		[Fact]
		public void TheRaidScreenListsThePartyMasterFirstThenItsMembers()
		{
			PlayersWorld.EnterLobby(3);
			List<string> names = new List<string> { GameInformation.FinalUsername };
			foreach (JsonObject other in new[] { BattleWorld.Rivals[0], BattleWorld.Rivals[2], BattleWorld.Rivals[4] })
			{
				PlayersWorld.OtherJoins(other).PartyPushMember((string)other["name"], 0, (int)other["gender"], (int)other["level"], 100, 100, (int)other["id"]);
				names.Add((string)other["name"]);
			}

			UnityEngine.Object.FindObjectOfType<LobbyHUDScreen_Normal>().OnBossRaidButtonClick();
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("BossRaidInfoPanel") != null, 300), "the raid screen did not open");

			BossRaidInfoPlayer[] slots = Program.Field<BossRaidInfoPlayer[]>(UIScreenManager.Instance.GetActiveScreen("BossRaidInfoPanel"), "InfoPlayers");
			Assert.Equal(names, new List<string> { slots[0].NameText.text, slots[1].NameText.text, slots[2].NameText.text, slots[3].NameText.text });
		}
	}
}
