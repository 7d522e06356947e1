using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class SocialTests
	{
		[Fact]
		public void ChannelChatReachesTheChannel()
		{
			ShopWorld.EnterLobby(0);
			Assert.True(EngineHost.RunUntil(() => GameInformation.isConnectedToSocket, 300), "the chat did not connect");

			ChatContent chat = ChatContent.Get;
			chat.inputField.text = "who sells moon stones?";
			SelectChatFunc.selectedItemIndex = 0;
			chat.OnChatClick();
			EngineHost.RunFrames(5);

			ChatMessage said = ChatUI.chatUi.Msgs.Find(m => m.Message == "who sells moon stones?");
			Assert.NotNull(said);
			Assert.Equal(GameInformation.FinalUsername, said.Sender);
			// The line shows in the bubble over the player (the SendChatBubbleMessage RPC).
			Assert.Equal("who sells moon stones?", GameInformation.MyPhotonView.GetComponent<PhotonNetworkMovement>().chatBubbleText.text);
		}

		// A channel line wider than two lines of the chat box is broken wherever a line reaches its width, not only the first.
		[Fact]
		public void LongChatLineIsBrokenAtEveryLinesEnd()
		{
			ShopWorld.EnterLobby(0);
			Assert.True(EngineHost.RunUntil(() => GameInformation.isConnectedToSocket, 300), "the chat did not connect");

			ChatContent chat = ChatContent.Get;
			chat.inputField.text = new string('a', 200);
			SelectChatFunc.selectedItemIndex = 0;
			chat.OnChatClick();
			EngineHost.RunFrames(10);

			Text line = chat.ChatData.Select(g => g.SystemMessage).First(t => t.text.Contains("aaaa"));
			Assert.Contains(new string('a', 200), line.text.Replace("\n", string.Empty));
			Assert.True(line.text.Split('\n').Length > 2, line.text);
			Assert.True(line.preferredWidth <= 610f, line.text);
		}

		// A chat phrase edited in the macro editor is saved once its on-screen keyboard is done.
		[Fact]
		public void ChatPhraseTypedOnTheKeyboardIsSaved()
		{
			ShopWorld.EnterLobby(0);
			ChatHUDPanel.Get.OnMacroButtonClick();
			MacroSettingPanel editor = ShopWorld.WaitFor<MacroSettingPanel>("MacroSettingPanel");
			editor.OnMacroButtonClick(1);
			Program.Field<TouchScreenKeyboard>(editor, "keyboard").text = "Let's hunt slimes!";
			EngineHost.RunFrames(2);
			Assert.Equal("Let's hunt slimes!", MacroString.ChatingMacro.LobbyMacro[1]);
		}

		// A chat phrase goes to the channel the chat's buttons picked, as a typed line does: with the party's button, to the party.
		[Fact]
		public void ChatPhraseGoesToThePickedChannel()
		{
			ShopWorld.EnterLobby(0);
			Assert.True(EngineHost.RunUntil(() => GameInformation.isConnectedToSocket, 300), "the chat did not connect");
			GameInformation.PartyID = "p7";
			ChattingManager.Get.m_pChatButton[1].GetComponent<Button>().onClick.Invoke();

			Program.Field<List<Button>>(ChatHUDPanel.Get, "MacroOutputButtons")[0].onClick.Invoke();
			bool said = EngineHost.RunUntil(() => ChatUI.chatUi.Msgs.Exists(m => m.Message == ChatHUDPanel.MacroChatText[0]), 100);
			string channel = Program.Field<string>(ChatUI.chatUi, "Reciever");
			GameInformation.PartyID = null;
			SelectChatFunc.selectedItemIndex = 0;

			Assert.True(said, "the phrase was not said");
			Assert.Equal("1@p7", channel);
		}

		// A request to another player (a second one is refused: already asked), accepted by the other, who had asked the player
		// too (neither request is left), whose next request to the player is refused (already friends).
		[Fact]
		public void FriendRequestIsAcceptedByTheOtherPlayer()
		{
			GameHarness.Begin();
			string otherLogin = GameHarness.Login();
			JsonObject other = ShopWorld.Character();

			// The player finds the other among the recommended players and asks.
			JsonObject me = ShopWorld.EnterLobby(0);
			FriendListScreen_Manager friends = SocialWorld.OpenFriends();
			GameObject row = SocialWorld.ShowList(friends, FriendListScreen_Manager.EFriendListKinds.RECOMMEND, other);
			row.GetComponent<FriendObject_Recommend>().OnClick(1);
			Assert.True(EngineHost.RunUntil(() => ShopWorld.Character()["friendSent"] != null, 300), "the request was not sent");
			EngineHost.RunFrames(10);
			row = SocialWorld.ShowList(friends, FriendListScreen_Manager.EFriendListKinds.RECOMMEND, other);
			row.GetComponent<FriendObject_Recommend>().OnClick(1);
			Assert.Equal("I already made a request.", SocialWorld.Refusal());

			// The other player asks the player too, then accepts the player's request.
			ShopWorld.EnterLobby(-1, loginId: otherLogin);
			friends = SocialWorld.OpenFriends();
			row = SocialWorld.ShowList(friends, FriendListScreen_Manager.EFriendListKinds.RECOMMEND, me);
			row.GetComponent<FriendObject_Recommend>().OnClick(1);
			Assert.True(EngineHost.RunUntil(() => ShopWorld.Character()["friendSent"] != null, 300), "the other's request was not sent");
			EngineHost.RunFrames(10);
			row = SocialWorld.ShowList(friends, FriendListScreen_Manager.EFriendListKinds.REQUEST, me);
			row.GetComponent<FriendObject_Request>().OnClick(1);
			Assert.True(EngineHost.RunUntil(() => ShopWorld.Character()["friends"] != null, 300), "the request was not accepted");

			Assert.NotNull(SocialWorld.ShowList(friends, FriendListScreen_Manager.EFriendListKinds.FRIEND, me));
			Assert.Equal((string)other["name"], (string)me["friends"][0]["Player_Name"]);
			Assert.Empty((JsonArray)other["friendRequests"]);
			Assert.Empty((JsonArray)other["friendSent"]);
			Assert.Empty((JsonArray)me["friendRequests"]);

			row = SocialWorld.ShowList(friends, FriendListScreen_Manager.EFriendListKinds.RECOMMEND, me);
			row.GetComponent<FriendObject_Recommend>().OnClick(1);
			Assert.Equal("He's already friends.", SocialWorld.Refusal());
		}

		[Fact]
		public void MailedGoldIsClaimedOnce()
		{
			JsonObject me = ShopWorld.EnterLobby(100);
			// The welcome coupon's mail (5000 gold and diamonds), the coupon typed in the settings.
			LobbyHUDScreen_Normal hud = UnityEngine.Object.FindObjectOfType<LobbyHUDScreen_Normal>();
			hud.OnSettingsButtonClick();
			EngineHost.RunFrames(2);
			CouponLobbyOptionScreen coupon = ((SettingsScreen)UIScreenManager.Instance.GetActiveScreen("SettingsPanel")).m_pCouponLobbyOptionScreen;
			coupon.m_pInputField.text = "WELCOME2024";
			GameHarness.Run(coupon.CorLoadCoupon());
			UIScreenManager.Instance.ForceHide("DynamicErrorPanel");
			UIScreenManager.Instance.ForceHide("SettingsPanel");

			hud.OnMailButtonClick();
			MailScreen mail = ShopWorld.WaitFor<MailScreen>("MailPanel");
			EngineHost.RunFrames(10);
			mail.OnGoldButtonClick();
			MailReward row = mail.mailRewards[0];
			Assert.Equal((int)me["mail"][0]["mail_ID"], row.MailID);
			mail.OnOpenButtonClick(row);
			ShopWorld.WaitFor<MailClaimScreen>("MailClaimPanel");

			Assert.Equal(5100, GameInformation.PlayerGold);
			Assert.Equal(5100, (int)me["gold"]);
			Assert.Empty((JsonArray)me["mail"]);

			// A second tap on the same row finds the mail claimed.
			UIScreenManager.Instance.ForceHide("MailClaimPanel");
			mail.OnOpenButtonClick(row);
			EngineHost.RunFrames(30);
			Assert.Equal(5100, GameInformation.PlayerGold);
			Assert.Equal(5100, (int)me["gold"]);
		}

		// A mail claimed already is refused, and its reward panel does not open as if it had been claimed again.
		[Fact]
		public void ClaimedMailIsRefusedWithoutItsRewardPanel()
		{
			JsonObject me = ShopWorld.EnterLobby(100);
			me["mail"] = new JsonArray(SocialWorld.Mail(601, 0, "1", "Gold", "300"));

			UnityEngine.Object.FindObjectOfType<LobbyHUDScreen_Normal>().OnMailButtonClick();
			MailScreen mail = ShopWorld.WaitFor<MailScreen>("MailPanel");
			EngineHost.RunFrames(10);
			mail.OnGoldButtonClick();
			MailReward row = mail.mailRewards[0];
			mail.OnOpenButtonClick(row);
			ShopWorld.WaitFor<MailClaimScreen>("MailClaimPanel");
			UIScreenManager.Instance.ForceHide("MailClaimPanel");
			Assert.Equal(400, GameInformation.PlayerGold);

			mail.OnOpenButtonClick(row);
			SocialWorld.Refusal();
			EngineHost.RunFrames(30);
			Assert.Null(UIScreenManager.Instance.GetActiveScreen("MailClaimPanel"));
			Assert.Equal(400, GameInformation.PlayerGold);
		}

		[Fact]
		public void ClaimAllTakesEveryRewardAndKeepsNotices()
		{
			JsonObject me = ShopWorld.EnterLobby(100);
			ShopWorld.SetGems(me, 5);
			me["mail"] = new JsonArray(
				SocialWorld.Mail(601, 0, "1", "Gold", "300"),
				SocialWorld.Mail(602, 0, "2", "Diamond", "20"),
				SocialWorld.Mail(603, 1, "0", "", "0"));

			UnityEngine.Object.FindObjectOfType<LobbyHUDScreen_Normal>().OnMailButtonClick();
			MailScreen mail = ShopWorld.WaitFor<MailScreen>("MailPanel");
			EngineHost.RunFrames(10);
			mail.OnClaimAllButton();
			Assert.True(EngineHost.RunUntil(() => GameInformation.PlayerGold != 100, 300), "nothing was claimed");
			EngineHost.RunFrames(5);

			Assert.NotNull(UIScreenManager.Instance.GetActiveScreen("MailClaimScrollPanel"));
			Assert.Equal(400, GameInformation.PlayerGold);
			Assert.Equal(25, GameInformation.PlayerGem);
			Assert.Equal(603, (int)((JsonArray)me["mail"])[0]["mail_ID"]);
			Assert.Single((JsonArray)me["mail"]);
		}

		// A mail with three rewards is one mail of the list (its second and third rewards go with it), not two.
		[Fact]
		public void AMailOfThreeRewardsIsListedOnce()
		{
			JsonObject me = ShopWorld.EnterLobby(100);
			JsonObject three = SocialWorld.Mail(601, 0, "1", "Gold", "300");
			three["mail_reward2_Type"] = "2"; three["mail_reward2_Item"] = "Diamond"; three["mail_reward2_Count"] = "20";
			three["mail_reward3_Type"] = "10"; three["mail_reward3_Item"] = "Stamina"; three["mail_reward3_Count"] = "10";
			me["mail"] = new JsonArray(three, SocialWorld.Mail(602, 0, "1", "Gold", "100"));

			UnityEngine.Object.FindObjectOfType<LobbyHUDScreen_Normal>().OnMailButtonClick();
			MailScreen mail = ShopWorld.WaitFor<MailScreen>("MailPanel");
			EngineHost.RunFrames(10);
			Assert.Equal(new[] { 601, 602 }, mail.mailsArray.Select(m => m.mailID));
		}

		// The level ranking ranks the stored characters (the game's other players too) by their stored level, a page of 10 from the
		// top; the friends tab lists only the player and its friends.
		[Fact]
		public void LevelRankingRanksTheStoredCharacters()
		{
			JsonObject me = ShopWorld.EnterLobby(0);
			Assert.True(EngineHost.RunUntil(() => GameInformation.isConnectedToSocket, 300), "the chat server did not connect");
			// Levels gained since the chat server heard of the player: the store has them.
			me["level"] = 149;
			me["friends"] = new JsonArray(new JsonObject { ["Player_Name"] = "Brina", ["Player_ID"] = 900002, ["Player_Chargen"] = 1 });

			UnityEngine.Object.FindObjectOfType<LobbyHUDScreen_Normal>().OnRankingButtonClick();
			LeaderboardScreen board = ShopWorld.WaitFor<LeaderboardScreen>("LeaderboardPanel");
			Assert.True(EngineHost.RunUntil(() => board.RankingList.Count > 0, 300), "no ranking came");

			Assert.Equal(10, board.RankingList.Count);
			Assert.Equal(new[] { (string)me["name"], "1", "149", "Online" }, Row(board.RankingList[0]));
			List<int> levels = board.RankingList.Select(r => int.Parse(r.rankPoints)).ToList();
			Assert.Equal(levels.OrderByDescending(l => l), levels);
			// Names are unique (the name check's -19): each player is one row.
			Assert.Equal(10, board.RankingList.Select(r => r.rankName).Distinct().Count());
			LeaderboardScreen.RankingInfo corvin = board.RankingList.First(r => r.rankName == "Corvin");
			LeaderboardScreen.RankingInfo aldren = board.RankingList.First(r => r.rankName == "Aldren");
			Assert.Equal(new[] { "31", "Offline", "24", "Offline" }, new[] { corvin.rankPoints, corvin.rankRewards, aldren.rankPoints, aldren.rankRewards });
			Assert.True(int.Parse(corvin.rankPlace) < int.Parse(aldren.rankPlace));

			board.OnFriendsButtonClick();
			Assert.True(EngineHost.RunUntil(() => board.RankingList.Count == 2, 300), "the friends' ranking did not come");
			Assert.Equal(new[] { (string)me["name"], "1", "149", "Online" }, Row(board.RankingList[0]));
			Assert.Equal(new[] { "Brina", "2", "6", "Offline" }, Row(board.RankingList[1]));

			// The Event tab opens (it has no list of its own).
			board.OnEventButtonClick();
			Assert.Empty(board.RankingList);

			// Another player's ranking (its panel's rank button): the page of 10 that holds it.
			board.OnBackButtonClick();
			LobbyHUDScreen hud = (LobbyHUDScreen)UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel");
			hud.otherPlayerRankingClicked = true;
			hud.otherPlayerRankingName = "Brina";
			hud.OnRankingButtonClick();
			board = ShopWorld.WaitFor<LeaderboardScreen>("LeaderboardPanel");
			Assert.True(EngineHost.RunUntil(() => board.RankingList.Count > 0, 300), "the other player's ranking did not come");
			EngineHost.RunFrames(10);
			Assert.Equal(10, board.RankingList.Count);
			Assert.Contains(board.RankingList, r => r.rankName == "Brina" && r.rankPoints == "6");
			// Its back leaves no loading window up (the rows stand laid out, so the last one is not at the view's bottom): a later tap on a
			// player is not ignored under it.
			board.OnBackButtonClick();
			EngineHost.RunFrames(10);
			Assert.Null(UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2"));
		}

		static string[] Row(LeaderboardScreen.RankingInfo row)
		{
			return new[] { row.rankName, row.rankPlace, row.rankPoints, row.rankRewards };
		}

	}

	static class SocialWorld
	{
		// A friend list row showing that character (names may repeat: a female character is named after the login plus "2").
		static bool Is(GameObject row, JsonObject character)
		{
			return row.transform.Find("Name").GetComponent<Text>().text == (string)character["name"] && row.transform.Find("ID").GetComponent<Text>().text == character["id"].ToString();
		}

		// A mail as the mail list sends it: type 0 with one reward (1 gold, 2 diamonds...), type 1 a notice.
		public static JsonObject Mail(int id, int type, string rewardType, string item, string count)
		{
			return new JsonObject
			{
				["mail_ID"] = id, ["mail_subjectTitle"] = "Event Reward", ["mail_messageDescription"] = "A gift from the team.", ["mail_type"] = type,
				["mail_isRead"] = 0, ["mail_expiration"] = "2099-12-31 00:00:00", ["mail_reward1_Type"] = rewardType, ["mail_reward1_Item"] = item,
				["mail_reward1_Count"] = count, ["mail_reward1_ItemGrade"] = "0", ["mail_reward1_ReqLevel"] = "0",
			};
		}

		// The message of the error panel a refused request opens, closed.
		public static string Refusal()
		{
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") != null, 300), "nothing was refused");
			DynamicErrorScreen panel = (DynamicErrorScreen)UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel");
			string message = panel.MessageLabel.text;
			panel.OnOkayButtonClick();
			return message;
		}

		// The friend list, opened from the lobby HUD.
		public static FriendListScreen_Manager OpenFriends()
		{
			((LobbyHUDScreen)UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel")).OnFriendButtonClick();
			FriendListScreen screen = ShopWorld.WaitFor<FriendListScreen>("FriendListPanel");
			EngineHost.RunFrames(5);
			return screen.m_pFriendListScreenManager;
		}

		// Taps a list's tab and gives the row of that stored character once the list is shown (null when it is not in it).
		public static GameObject ShowList(FriendListScreen_Manager friends, FriendListScreen_Manager.EFriendListKinds list, JsonObject character)
		{
			friends.OnClick((int)list);
			FriendListScreen_Node node = friends.GetFriendListScreenNode(list);
			EngineHost.RunUntil(() => node.m_listItem.Exists(r => Is(r, character)), 300);
			EngineHost.RunFrames(2);
			return node.m_listItem.Find(r => Is(r, character));
		}
	}
}
