using System;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	// The guild jobs (53-61): the guild screens opened in the lobby as the game opens them, against the game-server stand-in.
	public class GuildTests
	{
		static int s_Guilds;

		static JsonObject Store
		{
			get { return GameHarness.Server.Store; }
		}

		// The logged-in account's character in a slot, as the server keeps it.
		static JsonObject MyChar(int slot = 0)
		{
			foreach (JsonNode a in (JsonArray)Store["accounts"])
				if (a["uuid"].ToString() == GameInformation.UserUniqueID)
					return (JsonObject)a["chars"][slot];
			return null;
		}

		static JsonObject Guild(string name)
		{
			return Store["guilds"][name] as JsonObject;
		}

		// A guild another player made (what that player's own creation would have stored).
		static string OthersGuild(int joinWay)
		{
			string name = "Others" + (++s_Guilds) + "-" + Environment.ProcessId;
			Store["guilds"][name] = new JsonObject
			{
				["Guild_Name"] = name, ["Guild_Binary_Data"] = "1", ["Guild_Image_Width"] = 256, ["Guild_Image_Height"] = 256,
				["Guild_Image_Format"] = 5, ["Join_Way"] = joinWay, ["Guild_Introduce"] = "hello", ["Guild_Master_Name"] = "Someone",
				["Guild_Gold"] = 0, ["Guild_Score"] = 0, ["Guild_Exp"] = 0, ["Guild_Level"] = 1, ["Guild_Buff_ID"] = 0,
				["Guild_Total_Win"] = 0, ["Guild_Total_Lost"] = 0, ["Guild_Total_Tie"] = 0,
				["Yesterday_Attendance_Player"] = 0, ["Today_Attendance_Player"] = 0, ["Wars_Status"] = 0,
				["members"] = new JsonArray(),
			};
			return name;
		}

		// Runs frames until no request of the game's is in flight for a few frames (a reply often starts the next one).
		static void Settle()
		{
			int quiet = 0;
			Assert.True(EngineHost.RunUntil(() => (quiet = CustomUtility.g_setURL.Count == 0 ? quiet + 1 : 0) >= 5, 1500), "requests still in flight");
		}

		// Another player's account (logged in through the game's code before this player's own login).
		static JsonObject OtherPlayer()
		{
			GameHarness.Begin();
			GameHarness.Login();
			return MyChar();
		}

		// This player founds a guild through the game's own request (the guild panel opens on it).
		static GuildScreenController FoundGuild(int joinWay)
		{
			string name = "Mine" + (++s_Guilds) + "-" + Environment.ProcessId;
			GameHarness.Run(ServerFunction.Guild.CreateGuildPHP(name, joinWay, "Welcome", "0"));
			Settle();
			GuildScreenController panel = (GuildScreenController)UIScreenManager.Instance.GetActiveScreen("GuildPanel");
			Assert.Equal(name, panel.m_DataScreen.m_GuildName);
			return panel;
		}

		// This player joins an open guild from the no-guild screen's list (the guild panel opens on it).
		static GuildScreenController JoinFromList(string guild)
		{
			NoGuildScreen noGuild = (NoGuildScreen)UIScreenManager.Instance.Show("NoGuildPanel", GameInformation.lobbyAbName, GameInformation.lobbyBundleVersion);
			Settle();
			noGuild.m_RandomSlots.Find(s => s.m_GuildName == guild).OnSingUpButtonClick();
			Settle();
			Assert.Equal(guild, GameInformation.GuildNames);
			return (GuildScreenController)UIScreenManager.Instance.GetActiveScreen("GuildPanel");
		}

		// The guild panel closed and opened again (it loads the guild and its members anew).
		static GuildScreenController ReopenGuildPanel(GuildScreenController panel)
		{
			panel.OnBack();
			panel = (GuildScreenController)UIScreenManager.Instance.Show("GuildPanel", GameInformation.lobbyAbName, GameInformation.lobbyBundleVersion);
			Settle();
			return panel;
		}

		// Another player's character in a guild, as their joining left it.
		static void AddMember(string guild, JsonObject other, int position)
		{
			Guild(guild)["members"].AsArray().Add(new JsonObject { ["Guild_Player_CharID"] = (int)other["id"], ["Guild_Player_CharGen"] = 0,
				["Guild_PlayerCharacterName"] = other["name"].ToString(), ["Guild_Player_Position"] = position, ["Guild_Attendance_Check"] = 0,
				["PlayerStatus"] = "Online", ["Guild_Player_Active_Date"] = "", ["Guild_Join_Check"] = 1, ["Guild_Player_Level"] = 1 });
			other["guild"] = guild;
			other["guildPosition"] = position;
		}

		// A new account's male character in the lobby: the title scene's asset download, then the lobby's canvas.
		static void EnterLobby()
		{
			GameHarness.Begin();
			// Requests that the reset cut off in an earlier test stay registered as in flight, and a room an earlier test
			// joined stays joined; a new run of the game has neither.
			CustomUtility.g_setURL.Clear();
			PhotonNetwork.Disconnect();
			// A new player: the tutorial not done (an earlier test may have left it done).
			AccountFlow.TutorialDone(false);
			// The title, the lobby and the guild screens as the start builds them.
			Program.RegisterScenes();
			Program.RegisterPrefabs();
			SceneManager.LoadScene("TitleScreenVersion2");
			EngineHost.RunFrames(2);
			Assert.True(EngineHost.RunUntil(() => !GameInformation.AssetLoading, 3000));
			GameHarness.Login();
			// The character select's data, and its male character picked.
			GameHarness.Run(AccountLogin.Instance.LoadCharactersData());
			GameInformation.CharacterPlayer = 0;
			GameInformation.FinalUsername = GameInformation.MaleName;
			GameInformation.GuildNames = string.Empty;
			GameInformation.GuildPoition = 0;
			// The character select's music still plays when the lobby opens.
			SoundManager.Instance.PlayBGM("BGMStartCharacterScreen", true);
			SceneManager.LoadScene("Lobby");
			EngineHost.Frame();
			Settle();
		}

		// Job 53: browse the guilds and join one.
		[Fact]
		public void PlayerWithoutGuildJoinsAnOpenGuildFromTheList()
		{
			EnterLobby();
			// A shipped open guild, with the fifth default emblem.
			string guild = "Dawn Riders";

			// The lobby HUD's guild button (a new player's lobby runs the tutorial HUD, which has the guild).
			UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel").GetComponent<LobbyHUDScreenHandler>().OnGuildButtonClick();
			Settle();
			NoGuildScreen noGuild = (NoGuildScreen)UIScreenManager.Instance.GetActiveScreen("NoGuildPanel");
			GuildRankingSlot slot = noGuild.m_RandomSlots.Find(s => s.m_GuildName == guild);
			Assert.Equal("5", slot.m_binaryData);
			slot.OnSingUpButtonClick();
			Settle();

			Assert.Equal(guild, GameInformation.GuildNames);
			Assert.Equal(guild, MyChar()["guild"].ToString());
			Assert.Contains(Guild(guild)["members"].AsArray(), m => m["Guild_PlayerCharacterName"].ToString() == GameInformation.FinalUsername);
			Assert.NotNull(UIScreenManager.Instance.GetActiveScreen("GuildPanel") as GuildScreenController);
		}

		// Job 54: create a guild.
		[Fact]
		public void PlayerCreatesAGuildAndBecomesItsMaster()
		{
			EnterLobby();
			string guild = "Made" + (++s_Guilds) + "-" + Environment.ProcessId;

			NoGuildScreen noGuild = (NoGuildScreen)UIScreenManager.Instance.Show("NoGuildPanel", GameInformation.lobbyAbName, GameInformation.lobbyBundleVersion);
			noGuild.OnCreateGuildButtonClick();
			EngineHost.Frame();
			CreateGuild create = noGuild.CreateGuildGroup.GetComponent<CreateGuild>();
			create.m_GuildNameField.text = guild;
			create.m_GuildIntroductionField.text = "Welcome";
			create.OnJoinStatus(true);
			create.OnCreateButtonClick();
			Settle();

			Assert.Equal(guild, GameInformation.GuildNames);
			JsonObject made = Guild(guild);
			Assert.Equal(GameInformation.FinalUsername, made["Guild_Master_Name"].ToString());
			Assert.Equal("Welcome", made["Guild_Introduce"].ToString());
			Assert.Equal(10, (int)MyChar()["guildPosition"]);
			GuildScreenController panel = (GuildScreenController)UIScreenManager.Instance.GetActiveScreen("GuildPanel");
			Assert.Equal(guild, panel.m_DataScreen.m_GuildName);
			Assert.Equal(10, GameInformation.GuildPoition);
		}

		// Job 55: guild info, edit, notice board, applicants.
		[Fact]
		public void MasterEditsTheIntroductionAndAcceptsAnApplicant()
		{
			JsonObject applicant = OtherPlayer();
			EnterLobby();
			GuildScreenController panel = FoundGuild(0);
			string guild = GameInformation.GuildNames;

			panel.m_DataScreen.detailContent.m_inputField.text = "Now recruiting";
			panel.m_DataScreen.OnIntroduce();
			Settle();
			Assert.Equal("Now recruiting", Guild(guild)["Guild_Introduce"].ToString());
			Assert.Equal("Now recruiting", panel.m_DataScreen.m_GuildIntroduce);

			// The other player's application, as their join request left it.
			Guild(guild)["applicants"] = new JsonArray(new JsonObject { ["Guild_Player_CharID"] = (int)applicant["id"], ["Guild_Player_CharGen"] = 0,
				["Guild_PlayerCharacterName"] = applicant["name"].ToString(), ["Guild_PlayerLevel"] = 1 });
			panel.OnTabButtonClick(1);
			Settle();
			panel.m_NewsScreen.OnButtonClick(1);
			Settle();
			SingupSlot slot = panel.m_NewsScreen.m_singupSlots.Find(s => s.playerName == applicant["name"].ToString());
			Assert.NotNull(slot);
			slot.OnButtonClick(0);
			Settle();

			Assert.Equal(guild, applicant["guild"].ToString());
			Assert.Contains(Guild(guild)["members"].AsArray(), m => m["Guild_PlayerCharacterName"].ToString() == applicant["name"].ToString());
			Assert.Empty(Guild(guild)["applicants"].AsArray());
			// The notice board tells of the new member.
			panel.m_NewsScreen.OnButtonClick(0);
			Settle();
			Assert.Contains(panel.m_NewsScreen.m_newsSlots, n => n.newsType == NewsSlot.NewsType.GuildApple && n.m_PlayerName == applicant["name"].ToString());
		}

		// Job 56: member roles, kick, leave.
		[Fact]
		public void MemberLeavesTheGuild()
		{
			EnterLobby();
			string guild = OthersGuild(1);
			GuildScreenController panel = JoinFromList(guild);
			Assert.StartsWith("1/50 ", panel.m_DataScreen.m_PeopleCountLabel.text);
			// What the member gave this guild (its donations) stays with it.
			MyChar()["guildDonated"] = 500;

			panel.m_DataScreen.detailContent.OnLeaveButtonClick();
			EngineHost.Frame();
			panel.OnConfirmationButtonClick(true);
			Settle();

			Assert.Equal(string.Empty, GameInformation.GuildNames);
			Assert.Equal(string.Empty, MyChar()["guild"].ToString());
			Assert.Empty(Guild(guild)["members"].AsArray());
			Assert.Equal(0, (int)MyChar()["guildDonated"]);
			Assert.NotNull(UIScreenManager.Instance.GetActiveScreen("NoGuildPanel"));
			Assert.Null(UIScreenManager.Instance.GetActiveScreen("GuildPanel"));

			// The guild button asks the server again each time after a leave.
			for (int i = 0; i < 2; i++)
			{
				UIScreenManager.Instance.ForceHide("NoGuildPanel");
				UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel").GetComponent<LobbyHUDScreenHandler>().OnGuildButtonClick();
				Settle();
				Assert.NotNull(UIScreenManager.Instance.GetActiveScreen("NoGuildPanel"));
			}
		}

		// Job 57: guild funds.
		[Fact]
		public void MemberDonatesGoldToTheGuildFund()
		{
			EnterLobby();
			MyChar()["gold"] = 5000;
			GameInformation.PlayerGold = 5000;
			string guild = OthersGuild(1);
			Guild(guild)["Guild_Gold"] = 700;
			GuildScreenController panel = JoinFromList(guild);

			panel.m_DataScreen.detailContent.SignUp();
			Settle();
			DonateScreen donate = UIScreenManager.Instance.GetActiveScreen("GuildFundDonate").GetComponentInChildren<DonateScreen>();
			donate.m_DonaeFundInputField.text = "1200";
			donate.OnDonateButtonClick();
			Settle();

			Assert.Equal(1900, (int)Guild(guild)["Guild_Gold"]);
			Assert.Equal(3800, (int)MyChar()["gold"]);
			Assert.Equal(3800, GameInformation.PlayerGold);
			Assert.Equal(1900, panel.m_DataScreen.m_Gold);
			Assert.Equal(1200, panel.m_DataScreen.m_MyAllDonatedGold);
		}

		// Job 58: guild alliances.
		[Fact]
		public void MasterAcceptsAnAllianceRequest()
		{
			EnterLobby();
			GuildScreenController panel = FoundGuild(1);
			string mine = GameInformation.GuildNames;
			string other = OthersGuild(1);
			// The other guild's master asked for the alliance (what their request stored).
			Guild(mine)["allianceRequests"] = new JsonArray(new JsonObject { ["Alliance_Name"] = other, ["Alliance_Rank"] = 0 });

			panel.OnTabButtonClick(1);
			Settle();
			panel.m_NewsScreen.OnButtonClick(2);
			Settle();
			AllianceGuildSlot request = panel.m_NewsScreen.m_AllianceSlots.Find(s => s.GuildName == other);
			Assert.NotNull(request);
			request.OnAcceptButtonClick();
			Settle();

			Assert.Contains(Guild(mine)["alliances"].AsArray(), a => a["Alliance_Name"].ToString() == other);
			Assert.Contains(Guild(other)["alliances"].AsArray(), a => a["Alliance_Name"].ToString() == mine);
			Assert.Empty(Guild(mine)["allianceRequests"].AsArray());
			panel.OnTabButtonClick(2);
			Settle();
			Assert.Equal(other, panel.m_GuildContentsScreen.m_AllianceSlotList[0].m_GuildName);
			Assert.Equal(1 + Store["guilds"].AsObject().Count(g => (int)g.Value["Guild_Score"] > 0), panel.m_GuildContentsScreen.m_AllianceSlotList[0].m_GuildRanking);
		}

		[Fact]
		public void MasterReleasesAnAllianceAfterSayingYes()
		{
			EnterLobby();
			string other = OthersGuild(1);
			GuildScreenController panel = FoundGuild(1);
			string mine = GameInformation.GuildNames;
			Guild(mine)["alliances"] = new JsonArray(new JsonObject { ["Alliance_Name"] = other, ["Alliance_Rank"] = 0 });
			Guild(other)["alliances"] = new JsonArray(new JsonObject { ["Alliance_Name"] = mine, ["Alliance_Rank"] = 0 });
			panel.OnBack();
			panel = (GuildScreenController)UIScreenManager.Instance.Show("GuildPanel", GameInformation.lobbyAbName, GameInformation.lobbyBundleVersion);
			Settle();
			panel.OnTabButtonClick(2);
			Settle();
			GuildAllianceSlot slot = panel.m_GuildContentsScreen.m_AllianceSlotList[0];
			Assert.Equal(other, slot.m_GuildName);

			slot.ReleaseTheAlliance();
			EngineHost.Frame();
			((DynamicYesNoConfirmationScreen)UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel")).OnYesButtonClick();
			Settle();

			Assert.Empty(Guild(mine)["alliances"].AsArray());
			Assert.Empty(Guild(other)["alliances"].AsArray());
			Assert.DoesNotContain(other, panel.m_DataScreen.m_GuildAllianceNames);
			Assert.Equal(string.Empty, slot.m_GuildName);
		}

		[Fact]
		public void CreatingAGuildUnderATakenNameSaysSo()
		{
			EnterLobby();
			string taken = OthersGuild(1);

			GameHarness.Run(ServerFunction.Guild.CreateGuildPHP(taken, 1, "Mine now", "0"));
			Settle();

			Assert.Equal(Localization.Localize("The name of the guild already exists."), Message());
			Assert.Equal(string.Empty, GameInformation.GuildNames);
			Assert.Equal("Someone", Guild(taken)["Guild_Master_Name"].ToString());
			Assert.Null(UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2"));

			// A guild without a name is refused.
			GameHarness.Run(ServerFunction.Guild.CreateGuildPHP(string.Empty, 1, "Nameless", "0"));
			Settle();
			Assert.Null(Guild(string.Empty));
			Assert.Equal(0, (int)MyChar()["guildPosition"]);
		}

		[Fact]
		public void JoiningAGuildThatScreensMembersFilesAnApplication()
		{
			EnterLobby();
			string guild = OthersGuild(0);
			GameInformation.GuildMemeberApply = false;

			NoGuildScreen noGuild = (NoGuildScreen)UIScreenManager.Instance.Show("NoGuildPanel", GameInformation.lobbyAbName, GameInformation.lobbyBundleVersion);
			Settle();
			noGuild.m_RandomSlots.Find(s => s.m_GuildName == guild).OnSingUpButtonClick();
			Settle();

			Assert.Equal(string.Empty, GameInformation.GuildNames);
			Assert.True(GameInformation.GuildMemeberApply);
			Assert.Contains(Guild(guild)["applicants"].AsArray(), a => a["Guild_PlayerCharacterName"].ToString() == GameInformation.FinalUsername);
			Assert.Empty(Guild(guild)["members"].AsArray());
			Assert.Equal(string.Empty, MyChar()["guild"].ToString());

			UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel").OnBack();
			noGuild.m_RandomSlots.Find(s => s.m_GuildName == guild).OnSingUpButtonClick();
			Settle();
			Assert.Equal(Localization.Localize("I already applied for subscription."), Message());
			Assert.Single(Guild(guild)["applicants"].AsArray());
		}

		[Fact]
		public void MasterHandsTheGuildOver()
		{
			JsonObject other = OtherPlayer();
			EnterLobby();
			GuildScreenController panel = FoundGuild(1);
			string guild = GameInformation.GuildNames;
			AddMember(guild, other, 8);
			panel = ReopenGuildPanel(panel);

			panel.m_DataScreen.OnDelegationButtonClick();
			panel.m_DataScreen.memberSlots.Find(m => m.m_PlayerName == other["name"].ToString()).OnPlayerInfomationButtonClick();
			EngineHost.Frame();
			panel.OnConfirmationButtonClick(true);
			Settle();

			Assert.Equal(10, (int)other["guildPosition"]);
			Assert.Equal(8, (int)MyChar()["guildPosition"]);
			Assert.Equal(8, GameInformation.GuildPoition);
			Assert.Equal(other["name"].ToString(), Guild(guild)["Guild_Master_Name"].ToString());
			Assert.Single(Guild(guild)["members"].AsArray(), m => (int)m["Guild_Player_Position"] == 10);
		}

		[Fact]
		public void MasterAppointsASubMasterThenDemotesAndExilesThem()
		{
			JsonObject other = OtherPlayer();
			EnterLobby();
			GuildScreenController panel = FoundGuild(1);
			string guild = GameInformation.GuildNames;
			AddMember(guild, other, 8);
			panel = ReopenGuildPanel(panel);
			Func<MemberSlot> slot = () => panel.m_DataScreen.memberSlots.Find(m => m.m_PlayerName == other["name"].ToString());

			panel.m_DataScreen.OnAppointmentButtonClick();
			slot().OnPlayerInfomationButtonClick();
			EngineHost.Frame();
			panel.OnConfirmationButtonClick(true);
			Settle();
			Assert.Equal(9, (int)other["guildPosition"]);
			Assert.Equal(9, slot().m_Position);

			// Exiling a sub-master only demotes them.
			panel.m_DataScreen.detailContent.OnEventButtonClick(1);
			slot().OnPlayerInfomationButtonClick();
			EngineHost.Frame();
			panel.OnConfirmationButtonClick(true);
			Settle();
			Assert.Equal(8, (int)other["guildPosition"]);
			Assert.Equal(guild, other["guild"].ToString());

			// Exiling a member puts them out.
			slot().OnPlayerInfomationButtonClick();
			EngineHost.Frame();
			panel.OnConfirmationButtonClick(true);
			Settle();
			Assert.Equal(string.Empty, other["guild"].ToString());
			Assert.DoesNotContain(Guild(guild)["members"].AsArray(), m => m["Guild_PlayerCharacterName"].ToString() == other["name"].ToString());
			Assert.Null(slot());
			Assert.Equal(10, (int)MyChar()["guildPosition"]);
		}

		[Fact]
		public void MasterAsksAnotherGuildForAnAllianceOnce()
		{
			EnterLobby();
			string other = OthersGuild(1);
			Guild(other)["Guild_Score"] = 999999;
			GuildScreenController panel = FoundGuild(1);
			string mine = GameInformation.GuildNames;

			// The other guild, found on the guild panel's ranking tab.
			panel.OnTabButtonClick(3);
			Settle();
			GuildRankingSlot ranked = panel.m_RankingScreen.m_GuildRankingSlots.Find(s => s.m_GuildName == other);
			ranked.OnLoadInformation();
			Settle();
			Assert.Equal(GuildDataScreen.eGuildStatus.OtherGuild, panel.m_DataScreen.m_GuildStatus);

			panel.m_DataScreen.detailContent.SignUp();
			Settle();
			Assert.Equal(Localization.Localize("You have completed your guild alliance."), Message());
			// The request carries the asking guild's place by score.
			int rank = 1 + Store["guilds"].AsObject().Count(g => (int)g.Value["Guild_Score"] > 0);
			Assert.Contains(Guild(other)["allianceRequests"].AsArray(), r => r["Alliance_Name"].ToString() == mine && (int)r["Alliance_Rank"] == rank);

			UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel").OnBack();
			panel.m_DataScreen.detailContent.SignUp();
			Settle();
			Assert.Equal(Localization.Localize("It is a guild already applied."), Message());
			Assert.Single(Guild(other)["allianceRequests"].AsArray());
		}

		[Fact]
		public void MasterSharesTheFundAmongTheMembers()
		{
			JsonObject other = OtherPlayer();
			EnterLobby();
			GuildScreenController panel = FoundGuild(1);
			string guild = GameInformation.GuildNames;
			AddMember(guild, other, 8);
			Guild(guild)["Guild_Gold"] = 1500;
			GameInformation.PlayerGold = 100;
			panel = ReopenGuildPanel(panel);

			panel.m_DataScreen.OnGuildFundButtonClick();
			Settle();
			DistributionScreen share = UIScreenManager.Instance.GetActiveScreen("GuildFundDistribution").GetComponentInChildren<DistributionScreen>();
			share.m_GuildDistributionInputGold.text = "1000";
			share.OnDistributionButtonClick();
			Settle();

			Assert.Equal(500, (int)Guild(guild)["Guild_Gold"]);
			Assert.Equal(500, panel.m_DataScreen.m_Gold);
			Assert.Equal(600, GameInformation.PlayerGold);
			Assert.Equal(500, (int)other["gold"]);
			Assert.Equal(500, (int)MyChar()["gold"]);
			Assert.Equal(Localization.Localize("I have successfully distributed the guild funds."), Message());
		}

		static string Message()
		{
			return ((DynamicErrorScreen)UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel")).MessageLabel.text;
		}

		// Job 59: guild attendance.
		[Fact]
		public void MemberChecksAttendanceOnceADay()
		{
			EnterLobby();
			// A shipped guild two of whose members checked in yesterday; its place among the guilds by score.
			string guild = "Silver Lions";
			int score = (int)Guild(guild)["Guild_Score"];
			GuildScreenController panel = JoinFromList(guild);
			int gold = (int)MyChar()["gold"];
			GameInformation.PlayerGold = gold;
			Assert.Equal(1 + Store["guilds"].AsObject().Count(g => (int)g.Value["Guild_Score"] > score), panel.m_DataScreen.m_GuildRanking);
			PlayerPrefs.SetInt(GameInformation.CharacterPlayer + "AttendanceButton", 0);

			panel.OnAttendanceCompensationButtonClick();
			Settle();
			Assert.NotNull(UIScreenManager.Instance.GetActiveScreen("RewardPanel"));
			Assert.Equal(DateTime.Now.Day, PlayerPrefs.GetInt(GameInformation.CharacterPlayer + "AttendanceButton"));
			Assert.Equal(score + 20, (int)Guild(guild)["Guild_Score"]);
			Assert.Equal(gold + 1000, (int)MyChar()["gold"]);
			Assert.Equal(gold + 1000, GameInformation.PlayerGold);

			panel.OnAttendanceCompensationButtonClick();
			Settle();
			Assert.Equal(Localization.Localize("You already received attendance compensation."), Message());
			Assert.Equal(score + 20, (int)Guild(guild)["Guild_Score"]);
		}

		// Job 60: guild ranking.
		[Fact]
		public void RankingListsGuildsByScore()
		{
			EnterLobby();
			string third = OthersGuild(1), first = OthersGuild(1), second = OthersGuild(1);
			Guild(third)["Guild_Score"] = 2000000001;
			Guild(first)["Guild_Score"] = 2000000003;
			Guild(second)["Guild_Score"] = 2000000002;

			NoGuildScreen noGuild = (NoGuildScreen)UIScreenManager.Instance.Show("NoGuildPanel", GameInformation.lobbyAbName, GameInformation.lobbyBundleVersion);
			Settle();
			noGuild.OnRingkingButtonClick();
			Settle();

			Assert.Equal(new[] { first, second, third }, noGuild.m_GuildRankingSlots.GetRange(0, 3).ConvertAll(s => s.m_GuildName));
			Assert.Equal(new[] { 1, 2, 3 }, noGuild.m_GuildRankingSlots.GetRange(0, 3).ConvertAll(s => s.m_RankingNumber));
			Assert.True(noGuild.m_GuildRankingSlots.Count <= 10);
		}

		// Job 61: the guild war is real-time (Photon); with the offline stand-in, this one player enters the war scene's generator.
		[Fact]
		public void PlayerEntersTheGuildWarOnTheBlueTeam()
		{
			EnterLobby();
			// The character's equipped items, which dress the fighter the war spawns.
			GameHarness.Run(AccountLogin.Instance.Char_Equipment(GameInformation.CharacterPlayer));
			// A player past the lobby's first tutorial (the game keeps its steps in GameInformation).
			GameInformation.IsLobbyFirstTutorialDone = true;
			GuildWarfare warfare = UnityEngine.Object.FindObjectOfType<GuildWarfare>();
			GameInformation.GuildLoading = false;

			warfare.OnStartGuildWarfare(0);
			Assert.True(EngineHost.RunUntil(() => SceneManager.GetActiveScene().name == "Guild Wars2", 3000));
			Assert.True(EngineHost.RunUntil(() => GameInformation.GuildLoading, 3000));

			Assert.NotNull(GuildGenerator.guildGenerator);
			Assert.Equal(TestStaticData.Team1Channel, PhotonNetwork.room.Name);
			PhotonNetworkMovement_Guild me = UnityEngine.Object.FindObjectOfType<PhotonNetworkMovement_Guild>();
			Assert.True(me.photonView.isMine);
			Assert.Equal(-1650f, me.transform.position.y);
			Assert.NotNull(UIScreenManager.Instance.GetActiveScreen("GuildHUDPanel"));
			PhotonNetwork.Disconnect();
		}
	}
}
