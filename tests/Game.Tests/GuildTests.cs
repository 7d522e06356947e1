using System;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	// The guild jobs: the guild screens opened in the lobby as the game opens them, against the game-server stand-in.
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

		// Another player's request through the game's code, under their account (uuid) and guild.
		static void As(string uuid, string guild, System.Collections.IEnumerator request)
		{
			string me = GameInformation.UserUniqueID, mine = GameInformation.GuildNames;
			GameInformation.UserUniqueID = uuid;
			GameInformation.GuildNames = guild;
			GameHarness.Run(request);
			Settle();
			GameInformation.UserUniqueID = me;
			GameInformation.GuildNames = mine;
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

		// The other player (OtherPlayer) joins or applies to a guild with the game's join request.
		static void Join(JsonObject other, string guild)
		{
			As(other.Parent.Parent["uuid"].ToString(), "", ServerFunction.Guild.JoinGuild(_ => { }, guild));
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

		// The lobby plays the town's music as it opens, the clip the guild screen reads (GuildScreenController.Show) and restarts on its back.
		[Fact]
		public void TheLobbyPlaysTheTownsMusic()
		{
			EnterLobby();
			Assert.Equal(AudioNames.BGM_LOBBY, SoundManager.Instance.GetBgmObject().GetComponent<AudioSource>().clip.name);
		}

		// Browse the guilds and join one.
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

		// Create a guild.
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

		// Guild info, edit, notice board, applicants.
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

			Join(applicant, guild);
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

		// The applicants loaded again after the first of three is accepted: the other two show, each once.
		[Fact]
		public void TheApplicantsLoadedAgainAreThoseLeft()
		{
			JsonObject first = OtherPlayer(), second = OtherPlayer(), third = OtherPlayer();
			EnterLobby();
			GuildScreenController panel = FoundGuild(0);
			string guild = GameInformation.GuildNames;
			Join(first, guild);
			Join(second, guild);
			Join(third, guild);
			panel.OnTabButtonClick(1);
			Settle();
			panel.m_NewsScreen.OnButtonClick(1);
			Settle();
			panel.m_NewsScreen.m_singupSlots.Find(s => s.playerName == first["name"].ToString()).OnButtonClick(0);
			Settle();

			panel.m_NewsScreen.OnButtonClick(0);
			Settle();
			panel.m_NewsScreen.OnButtonClick(1);
			Settle();

			Assert.Equal(new[] { second["name"].ToString(), third["name"].ToString() }.OrderBy(n => n),
				panel.m_NewsScreen.m_singupSlots.Where(s => s.gameObject.activeSelf).Select(s => s.playerName).OrderBy(n => n));
		}

		// Only the master edits the introduction; a member's tap on a detail tab leaves it locked.
		[Fact]
		public void AMembersDetailTabLeavesTheIntroductionLocked()
		{
			EnterLobby();
			GuildScreenController panel = JoinFromList("Dawn Riders");
			Assert.False(panel.m_DataScreen.detailContent.m_inputField.enabled);

			panel.m_DataScreen.detailContent.OnEventButtonClick(0);

			Assert.False(panel.m_DataScreen.detailContent.m_inputField.enabled);
		}

		// Member roles, kick, leave.
		[Fact]
		public void MemberLeavesTheGuild()
		{
			EnterLobby();
			// A shipped open guild.
			string guild = "Dawn Riders";
			GuildScreenController panel = JoinFromList(guild);
			Assert.StartsWith(Guild(guild)["members"].AsArray().Count + "/50 ", panel.m_DataScreen.m_PeopleCountLabel.text);
			// What the member gave this guild (its donations) stays with it.
			MyChar()["guildDonated"] = 500;

			panel.m_DataScreen.detailContent.OnLeaveButtonClick();
			EngineHost.Frame();
			panel.OnConfirmationButtonClick(true);
			Settle();

			Assert.Equal(string.Empty, GameInformation.GuildNames);
			Assert.Equal(string.Empty, MyChar()["guild"].ToString());
			Assert.DoesNotContain(Guild(guild)["members"].AsArray(), m => m["Guild_PlayerCharacterName"].ToString() == GameInformation.FinalUsername);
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

		// Guild funds.
		[Fact]
		public void MemberDonatesGoldToTheGuildFund()
		{
			EnterLobby();
			MyChar()["gold"] = 5000;
			GameInformation.PlayerGold = 5000;
			string guild = "Silver Lions";
			int fund = (int)Guild(guild)["Guild_Gold"];
			GuildScreenController panel = JoinFromList(guild);

			panel.m_DataScreen.detailContent.SignUp();
			Settle();
			DonateScreen donate = UIScreenManager.Instance.GetActiveScreen("GuildFundDonate").GetComponentInChildren<DonateScreen>();
			donate.m_DonaeFundInputField.text = "1200";
			donate.OnDonateButtonClick();
			Settle();

			Assert.Equal(fund + 1200, (int)Guild(guild)["Guild_Gold"]);
			Assert.Equal(3800, (int)MyChar()["gold"]);
			Assert.Equal(3800, GameInformation.PlayerGold);
			Assert.Equal(fund + 1200, panel.m_DataScreen.m_Gold);
			Assert.Equal(1200, panel.m_DataScreen.m_MyAllDonatedGold);
		}

		// Guild alliances.
		[Fact]
		public void MasterAcceptsAnAllianceRequest()
		{
			EnterLobby();
			GuildScreenController panel = FoundGuild(1);
			string mine = GameInformation.GuildNames;
			// The shipped Night Owls' master (Corvin's account) asks for the alliance.
			string other = "Night Owls";
			int score = (int)Guild(other)["Guild_Score"];
			As("600000002", other, ServerFunction.Guild.OtherGuildAlliance());
			UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel").OnBack();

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
			Assert.Equal(1 + Store["guilds"].AsObject().Count(g => (int)g.Value["Guild_Score"] > score), panel.m_GuildContentsScreen.m_AllianceSlotList[0].m_GuildRanking);
		}

		[Fact]
		public void MasterReleasesAnAllianceAfterSayingYes()
		{
			EnterLobby();
			GuildScreenController panel = FoundGuild(1);
			string mine = GameInformation.GuildNames;
			// The shipped Silver Lions' master (Aldren's account) asks, and this master says yes.
			string other = "Silver Lions";
			As("600000001", other, ServerFunction.Guild.OtherGuildAlliance());
			GameHarness.Run(ServerFunction.Guild.Guild_Alliance(1, other, _ => { }));
			panel = ReopenGuildPanel(panel);
			panel.OnTabButtonClick(2);
			Settle();
			GuildAllianceSlot slot = panel.m_GuildContentsScreen.m_AllianceSlotList[0];
			Assert.Equal(other, slot.m_GuildName);

			slot.ReleaseTheAlliance();
			EngineHost.Frame();
			((DynamicYesNoConfirmationScreen)UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel")).OnYesButtonClick();
			Settle();

			Assert.Empty(Guild(mine)["alliances"].AsArray());
			Assert.DoesNotContain(Guild(other)["alliances"].AsArray(), a => a["Alliance_Name"].ToString() == mine);
			Assert.DoesNotContain(other, panel.m_DataScreen.m_GuildAllianceNames);
			Assert.Equal(string.Empty, slot.m_GuildName);
		}

		// Releasing the first of two alliances empties its slot and leaves the second in its own, shown once.
		[Fact]
		public void ReleasingTheFirstOfTwoAlliancesKeepsTheSecondInItsSlot()
		{
			EnterLobby();
			GuildScreenController panel = FoundGuild(1);
			// The shipped Silver Lions' and Night Owls' masters ask, and this master says yes to each.
			string first = "Silver Lions", second = "Night Owls";
			As("600000001", first, ServerFunction.Guild.OtherGuildAlliance());
			GameHarness.Run(ServerFunction.Guild.Guild_Alliance(1, first, _ => { }));
			As("600000002", second, ServerFunction.Guild.OtherGuildAlliance());
			GameHarness.Run(ServerFunction.Guild.Guild_Alliance(1, second, _ => { }));
			panel = ReopenGuildPanel(panel);
			panel.OnTabButtonClick(2);
			Settle();
			GuildAllianceSlot[] slots = panel.m_GuildContentsScreen.m_AllianceSlotList.Take(3).ToArray();
			Assert.Equal(new[] { first, second, "" }, slots.Select(x => x.m_GuildName ?? ""));

			slots[0].ReleaseTheAlliance();
			EngineHost.Frame();
			((DynamicYesNoConfirmationScreen)UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel")).OnYesButtonClick();
			Settle();

			Assert.Equal(new[] { "", second, "" }, slots.Select(x => x.m_GuildName ?? ""));
			Assert.Equal(second, slots[1].m_GuildNameLabel.text);
			Assert.Equal(string.Empty, slots[2].m_GuildNameLabel.text);
		}

		[Fact]
		public void CreatingAGuildUnderATakenNameSaysSo()
		{
			EnterLobby();
			string taken = "Night Owls";

			GameHarness.Run(ServerFunction.Guild.CreateGuildPHP(taken, 1, "Mine now", "0"));
			Settle();

			Assert.Equal(Localization.Localize("The name of the guild already exists."), Message());
			Assert.Equal(string.Empty, GameInformation.GuildNames);
			Assert.Equal("Corvin", Guild(taken)["Guild_Master_Name"].ToString());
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
			// The shipped guild that screens its members.
			string guild = "Night Owls";
			int members = Guild(guild)["members"].AsArray().Count;
			GameInformation.GuildMemeberApply = false;

			NoGuildScreen noGuild = (NoGuildScreen)UIScreenManager.Instance.Show("NoGuildPanel", GameInformation.lobbyAbName, GameInformation.lobbyBundleVersion);
			Settle();
			noGuild.m_RandomSlots.Find(s => s.m_GuildName == guild).OnSingUpButtonClick();
			Settle();

			Assert.Equal(string.Empty, GameInformation.GuildNames);
			Assert.True(GameInformation.GuildMemeberApply);
			Assert.Contains(Guild(guild)["applicants"].AsArray(), a => a["Guild_PlayerCharacterName"].ToString() == GameInformation.FinalUsername);
			Assert.Equal(members, Guild(guild)["members"].AsArray().Count);
			Assert.Equal(string.Empty, MyChar()["guild"].ToString());

			UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel").OnBack();
			noGuild.m_RandomSlots.Find(s => s.m_GuildName == guild).OnSingUpButtonClick();
			Settle();
			Assert.Equal(Localization.Localize("I already applied for subscription."), Message());
			Assert.Single(Guild(guild)["applicants"].AsArray(), a => a["Guild_PlayerCharacterName"].ToString() == GameInformation.FinalUsername);
		}

		[Fact]
		public void MasterHandsTheGuildOver()
		{
			JsonObject other = OtherPlayer();
			EnterLobby();
			GuildScreenController panel = FoundGuild(1);
			string guild = GameInformation.GuildNames;
			Join(other, guild);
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
			Join(other, guild);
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

		// With 11 members a guild has one sub-master's place: the first appointment takes it, a second is refused as full.
		[Fact]
		public void AGuildOfElevenHasOneSubMastersPlace()
		{
			JsonObject[] others = Enumerable.Range(0, 10).Select(_ => OtherPlayer()).ToArray();
			EnterLobby();
			GuildScreenController panel = FoundGuild(1);
			string guild = GameInformation.GuildNames;
			foreach (JsonObject other in others)
				Join(other, guild);
			panel = ReopenGuildPanel(panel);
			Assert.Equal(11, panel.m_DataScreen.m_PeopleCount);
			Func<int, MemberSlot> slot = i => panel.m_DataScreen.memberSlots.Find(m => m.m_PlayerName == others[i]["name"].ToString());

			panel.m_DataScreen.OnAppointmentButtonClick();
			slot(0).OnPlayerInfomationButtonClick();
			EngineHost.Frame();
			panel.OnConfirmationButtonClick(true);
			Settle();
			Assert.Equal(9, (int)others[0]["guildPosition"]);

			panel.m_DataScreen.OnAppointmentButtonClick();
			slot(1).OnPlayerInfomationButtonClick();
			EngineHost.Frame();
			Assert.Equal(Localization.Localize("The position of the sub-guild master is full."), Message());
			Assert.Equal(8, (int)others[1]["guildPosition"]);
		}

		[Fact]
		public void MasterAsksAnotherGuildForAnAllianceOnce()
		{
			EnterLobby();
			string other = "Dawn Riders";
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
			Assert.Single(Guild(other)["allianceRequests"].AsArray(), r => r["Alliance_Name"].ToString() == mine);
		}

		[Fact]
		public void MasterSharesTheFundAmongTheMembers()
		{
			JsonObject other = OtherPlayer();
			EnterLobby();
			GuildScreenController panel = FoundGuild(1);
			string guild = GameInformation.GuildNames;
			Join(other, guild);
			// The master's 1500 gold given to the fund by the game's donation.
			MyChar()["gold"] = 1500;
			GameHarness.Run(ServerFunction.Guild.DonatePHP(_ => UIScreenManager.Instance.ForceHide("LoadingWindowPanel2"), 0, 1500));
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
			// The notice board tells of the 1000 shared by the two members.
			panel.OnTabButtonClick(1);
			Settle();
			panel.m_NewsScreen.OnButtonClick(0);
			Settle();
			NewsSlot news = Assert.Single(panel.m_NewsScreen.m_newsSlots, n => n.newsType == NewsSlot.NewsType.GuildGold);
			Assert.Equal(new[] { 1000, 2 }, new[] { news.m_GuildGold, news.m_PlayerCount });
			Assert.Equal("Total: 1,000 Gold was shared by 2 guild members 500 Gold.", news.m_ContentLabel.text);
		}

		static string Message()
		{
			return ((DynamicErrorScreen)UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel")).MessageLabel.text;
		}

		// Guild attendance, and the buffs the guild's gold reaches (120000: four of the shipped five; 30000: two).
		[Fact]
		public void MemberChecksAttendanceOnceADay()
		{
			EnterLobby();
			// A shipped guild two of whose members checked in yesterday; its place among the guilds by score.
			string guild = "Silver Lions";
			int score = (int)Guild(guild)["Guild_Score"];
			int fund = (int)Guild(guild)["Guild_Gold"];
			Guild(guild)["Guild_Gold"] = 120000;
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

			Assert.Equal(4, panel.m_DataScreen.m_BuffID);
			Guild(guild)["Guild_Gold"] = 30000;
			Assert.Equal(2, ReopenGuildPanel(panel).m_DataScreen.m_BuffID);
			Guild(guild)["Guild_Gold"] = fund;
		}

		// The guild reopened on the day of its attendance shows the attendance button grey.
		[Fact]
		public void TheAttendanceButtonIsGreyOnTheDayOfTheAttendance()
		{
			EnterLobby();
			PlayerPrefs.SetInt(GameInformation.CharacterPlayer + "AttendanceButton", 0);
			GuildScreenController panel = JoinFromList("Silver Lions");
			Assert.Equal("companion position button green", panel.m_DataScreen.GuildAttendanceButtonImage.sprite.name);
			// The attendance checked today (its day is what the attendance button keeps).
			PlayerPrefs.SetInt(GameInformation.CharacterPlayer + "AttendanceButton", DateTime.Now.Day);

			panel = ReopenGuildPanel(panel);

			Assert.Equal("companion position button gray", panel.m_DataScreen.GuildAttendanceButtonImage.sprite.name);
		}

		// Guild ranking.
		[Fact]
		public void RankingListsGuildsByScore()
		{
			EnterLobby();

			NoGuildScreen noGuild = (NoGuildScreen)UIScreenManager.Instance.Show("NoGuildPanel", GameInformation.lobbyAbName, GameInformation.lobbyBundleVersion);
			Settle();
			noGuild.OnRingkingButtonClick();
			Settle();

			// The shipped guilds by score.
			Assert.Equal(new[] { "Silver Lions", "Night Owls", "Dawn Riders" }, noGuild.m_GuildRankingSlots.GetRange(0, 3).ConvertAll(s => s.m_GuildName));
			Assert.Equal(new[] { 1, 2, 3 }, noGuild.m_GuildRankingSlots.GetRange(0, 3).ConvertAll(s => s.m_RankingNumber));
			Assert.True(noGuild.m_GuildRankingSlots.Count <= 10);
		}

		// The guild war is real-time (Photon); with the offline stand-in, this one player enters the war scene's generator, and another
		// player's fighter (the stand-in's hook) strikes it.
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
			Assert.Equal(-1650f, me.transform.position.x);
			Assert.NotNull(UIScreenManager.Instance.GetActiveScreen("GuildHUDPanel"));
			// The fighter's controller ends the entrance: the attack tap swings the sword.
			Assert.True(EngineHost.RunUntil(() => GuildGenerator.guildGenerator.entranceComplete, 30));
			// The d-pad held right walks the fighter (its root, whose position its view sends).
			PlayerControlWars.playerController.dpadController.Right = true;
			EngineHost.RunFrames(30);
			PlayerControlWars.playerController.dpadController.Right = false;
			Assert.True(me.transform.position.x > -1600f);
			UnityEngine.Object.FindObjectOfType<GuildControlScreen>().OnAttackClick();
			Assert.Equal("[Attack] Basic Combo 1", PlayerControlWars.playerController.player.AnimationName);
			// Another player's green fighter is its own: its sword on this one's body takes HP, this one's own sword none.
			PhotonPlayer rival = PhotonNetwork.TestHookOtherPlayerJoins("Rival", new ExitGames.Client.Photon.Hashtable());
			GameObject foe = PhotonNetwork.TestHookOtherInstantiate(rival, "PlayerMaleGuild", me.transform.position);
			foe.GetComponent<PhotonNetworkMovement_Guild>().OnPhotonSerializeView(new PhotonStream(false, new object[] { me.transform.localPosition, false,
				(int)TestStaticData.eTeam.Green, 105f, 1, 10, 12, 0, 0f }), default);
			Assert.False(foe.GetComponent<PhotonView>().isMine);
			// Its owner's RPCs (as this player's fighter sends them) dress it and swing its sword here, and no d-pad here takes that back.
			PhotonView foeView = foe.GetComponent<PhotonView>();
			EngineHost.Frame();
			foeView.RPC("PlayerSetEquipment", PhotonTargets.All, GameInformation.ShortAtlas.name, GameInformation.ShirtAtlas.name, GameInformation.GlovestAtlas.name,
				GameInformation.BootsAtlas.name, GameInformation.SwordAtlas.name, GameInformation.HairAtlas.name, GameInformation.FaceAtlas.name, 0, foeView.viewID);
			foeView.RPC("PlayerAnim", PhotonTargets.All, false, "[Attack] Basic Combo 1", 1.5f, "MaleCharacterBasicCombo12", 0, foeView.viewID);
			EngineHost.RunFrames(2);
			PlayerControlWars foeController = foe.GetComponentInChildren<PlayerControlWars>();
			Assert.Equal(GameInformation.ShirtAtlas.name + "(Clone)", foeController.ShirtAtlas.name);
			Assert.Equal("[Attack] Basic Combo 1", foeController.player.AnimationName);
			MethodInfo contact = typeof(GuildWarsPlayerEvent).GetMethod("OnTriggerEnter", BindingFlags.Instance | BindingFlags.NonPublic);
			float hp = GameInformation.CurHp = 105;
			contact.Invoke(me.GetComponentInChildren<GuildWarsPlayerEvent>(), new object[] { me.transform.Find("Body/Sword").GetComponent<Collider>() });
			Assert.Equal(hp, GameInformation.CurHp);
			contact.Invoke(me.GetComponentInChildren<GuildWarsPlayerEvent>(), new object[] { foe.transform.Find("Body/Sword").GetComponent<Collider>() });
			Assert.True(GameInformation.CurHp < hp);

			// The blue side shows only the right portal, which the body walks into: the war's centre channel.
			GuildWarsPoratl portal = UnityEngine.Object.FindObjectOfType<GuildWarsPoratl>();
			Assert.False(portal.m_bLeft);
			typeof(GuildWarsPoratl).GetMethod("OnTriggerEnter", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(portal, new object[] { me.transform.GetChild(0).GetComponent<Collider>() });
			Assert.True(EngineHost.RunUntil(() => PhotonNetwork.room != null && PhotonNetwork.room.Name == TestStaticData.CenterChannel, 3000));
			Assert.Equal(TestStaticData.Team1Channel, GameInformation.prevToChannel);
			// The pause's resume plays on; its village exit leaves the war for the Lobby's channel.
			GameInformation.IsUpgradeEquipmentTutorialDone = true;
			UnityEngine.Object.FindObjectOfType<GuildHUDScreen>().OnPauseButtonClick();
			((PauseScreen)UIScreenManager.Instance.GetActiveScreen("PausePanel")).OnResumeClick();
			Assert.False(GuildGenerator.guildGenerator.IsPause);
			UnityEngine.Object.FindObjectOfType<GuildHUDScreen>().OnPauseButtonClick();
			PauseScreen pause = (PauseScreen)UIScreenManager.Instance.GetActiveScreen("PausePanel");
			pause.OnBackToVillageClick();
			pause.OnNoticeYesClick();
			Assert.True(EngineHost.RunUntil(() => SceneManager.GetActiveScene().name == "Lobby" && PhotonNetwork.inRoom, 3000));
			Assert.Equal("Channel1", PhotonNetwork.room.Name);
			PhotonNetwork.Disconnect();
		}
	}
}
