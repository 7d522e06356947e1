using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class PvpTests : IDisposable
	{
		public void Dispose()
		{
			BattleWorld.Leave();
		}

		static T Screen<T>(string name) where T : ActiveScreen
		{
			return UIScreenManager.Instance.GetActiveScreen(name) as T;
		}

		// Four companions in a character's PvP team (ids from the given one), as the companion inventory keeps them.
		static void PvpTeam(JsonObject character, int firstId)
		{
			JsonArray team = new JsonArray();
			for (int i = 0; i < 4; i++)
				team.Add(new JsonObject { ["CompanionID"] = firstId + i, ["Companion"] = "Wolf" + i, ["Grade"] = "ONESTAR",
					["StatusPvM"] = "UNEQUIPPED", ["StatusPvP"] = "EQUIPPED", ["CompanionType"] = "Fighter", ["Level"] = 3 + i, ["AttackMin"] = 10 + i,
					["AttackMax"] = 20 + i, ["HP"] = 100 + i, ["Defense"] = 5, ["CritRate"] = 1, ["CompanionSkillCooldown"] = 8,
					["Companion_Skill_DamageMultiplier"] = 2 });
			character["companions"] = team;
		}

		// The other players with a PvP team, in the server's order (the opponents the team boards offer first).
		static List<JsonObject> Teams()
		{
			return BattleWorld.OtherPlayers().FindAll(c => c["companions"] is JsonArray pets
				&& ((IEnumerable<JsonNode>)pets).Count(p => (string)p["StatusPvP"] == "EQUIPPED") >= 4);
		}

		// With a weapon equipped, from the lobby's arena button into the arena lobby scene, and the 1 vs 1 arena chosen.
		static ArenaLobbyScreen OneOnOneArena()
		{
			BattleWorld.Character["weapons"] = JsonNode.Parse("[{\"InventoryID\":1,\"Equipment_Name\":\"Training Sword\",\"EquipmentType\":\"WEAPON\","
				+ "\"Status\":\"EQUIPPED\",\"Attack_Min\":5,\"Attack_Max\":8}]");
			BattleWorld.EnterLobby();
			UnityEngine.Object.FindObjectOfType<LobbyHUDScreen_Normal>().OnArenaButtonClick();
			Assert.True(EngineHost.RunUntil(() => Screen<ArenaSelectScreen>("ArenaSelectPanel") != null, 300), "the arena did not open");
			Assert.Equal("ArenaLobby", BattleWorld.Scene);
			EngineHost.RunFrames(5);
			Screen<ArenaSelectScreen>("ArenaSelectPanel").OnClick1VS1();
			return Screen<ArenaLobbyScreen>("ArenaLobbyPanel");
		}

		// Into the lobby with a PvP team of the player's own (the lobby's loading loads the player's teams), and the arena menu open.
		static ArenaScreen ArenaMenu()
		{
			PvpTeam(BattleWorld.Character, 900);
			BattleWorld.EnterLobby();
			return UIScreenManager.Instance.Show("ArenaPanel") as ArenaScreen;
		}

		// The arena menu's 1 vs 1 asks for the character's place in its class (by reputation) and opens the 1 vs 1 board.
		[Fact]
		public void TheClassRankingPlacesTheCharacterAmongItsClass()
		{
			// Among the game's Bronze players, three have more reputation (Arden 120, Brina 80 and the guild seed's Delia 80).
			BattleWorld.Login();
			BattleWorld.Character["classRank"] = "Bronze";
			BattleWorld.Character["reputation"] = 70;
			BattleWorld.EnterLobby();
			// The class and reputation the tutorial's reward screen reads with the character's stats.
			GameInformation.PlayerClassRank = "Bronze";
			GameInformation.PlayerReputationPoints = "70";

			ArenaScreen arena = UIScreenManager.Instance.Show("ArenaPanel") as ArenaScreen;
			arena.OnAiVsAiButtonClick();

			Assert.True(EngineHost.RunUntil(() => Screen<AiVsAiScreen>("AiVsAiPanel") != null, 300), "the 1 vs 1 board did not open");
			Assert.Equal("4", GameInformation.PlayerRank);
		}

		// The 1 vs 1 board lists four other players with their stats and gear; challenging one shows them against the
		// player and takes them as the opponent.
		[Fact]
		public void TheOneOnOneBoardChallengesAnotherPlayer()
		{
			BattleWorld.Login();
			JsonObject rival = BattleWorld.OtherPlayers()[0];
			BattleWorld.EnterLobby();

			(UIScreenManager.Instance.Show("ArenaPanel") as ArenaScreen).OnAiVsAiButtonClick();
			Assert.True(EngineHost.RunUntil(() => Screen<AiVsAiScreen>("AiVsAiPanel") != null
				&& Screen<LoadingWindowScreen>("LoadingWindowPanel2") == null, 300), "the opponents did not load");
			AiVsAiScreen board = Screen<AiVsAiScreen>("AiVsAiPanel");
			Text[] names = { Program.Field<Text>(board, "enemyOneName"), Program.Field<Text>(board, "enemyTwoName"), Program.Field<Text>(board, "enemyThreeName"), Program.Field<Text>(board, "enemyFourName") };
			Assert.Equal((string)rival["name"], names[0].text);
			Assert.Equal((string)BattleWorld.OtherPlayers()[3]["name"], names[3].text);

			board.OnChallengeOneButtonClick();

			Assert.NotNull(Screen<AiVsAiConfirmScreen>("AiVsAiConfirmPanel"));
			Assert.Equal((string)rival["name"], PVPDataHandler.Instance.OpponentPlayerName);
			Assert.Equal((int)rival["level"], PVPDataHandler.Instance.OpponentPlayerLevel);
			Assert.Equal(GameFormulas.Instance.PlayerMinATK((int)rival["level"], GameFormulas.Instance.PlayerStr((int)rival["str"], 0),
				(int)rival["weapons"][0]["Attack_Min"]), PVPDataHandler.Instance.OpponentPlayerAttackMin);
			Assert.Equal(board.EnemyName, (string)rival["name"]);
		}

		// The fight itself: both fighters come, the opponent's sword lands on the player's body (a contact, as the start types it)
		// until the player falls; the loss is sent and stored: it takes 5 reputation, which brings a Bronze player at 52 down to the
		// Normal class; the end panel shows it.
		[Fact]
		public void TheOneOnOneFightEndsWithItsResultStored()
		{
			BattleWorld.Login();
			BattleWorld.Character["classRank"] = "Bronze";
			BattleWorld.Character["reputation"] = 52;
			BattleWorld.EnterLobby();
			GameInformation.PlayerClassRank = "Bronze";
			GameInformation.PlayerReputationPoints = "52";
			(UIScreenManager.Instance.Show("ArenaPanel") as ArenaScreen).OnAiVsAiButtonClick();
			Assert.True(EngineHost.RunUntil(() => Screen<AiVsAiScreen>("AiVsAiPanel") != null
				&& Screen<LoadingWindowScreen>("LoadingWindowPanel2") == null, 300), "the opponents did not load");
			Screen<AiVsAiScreen>("AiVsAiPanel").OnChallengeOneButtonClick();
			Screen<AiVsAiConfirmScreen>("AiVsAiConfirmPanel").OnStartButtonClick();
			Assert.True(EngineHost.RunUntil(() => GameObject.Find("MalePlayer2(Clone)") != null, 1500), "the fighters did not come");
			EngineHost.RunFrames(30);
			PVP_Info player = GameObject.Find("MalePlayer1(Clone)").GetComponentInChildren<PVP_Info>();
			Collider sword = GameObject.Find("MalePlayer2(Clone)").transform.Find("Sword").GetComponent<Collider>();

			for (int i = 0; i < 20 && player.PlayerTempHp > 0; i++)
			{
				typeof(PVP_Info).GetMethod("OnTriggerEnter", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(player, new object[] { sword });
				EngineHost.RunFrames(10);
			}

			Assert.True(EngineHost.RunUntil(() => Screen<PVPEndScreen>("PVPEndPanel") != null, 300), "no end panel");
			Assert.Equal(1, (int)BattleWorld.Character["pvp"]["SOLO"]["LOSE"]);
			Assert.Equal(47, (int)BattleWorld.Character["reputation"]);
			Assert.Equal("Normal", (string)BattleWorld.Character["classRank"]);
			Assert.Equal("Normal", GameInformation.PlayerClassRank);
			PVPEndScreen end = Screen<PVPEndScreen>("PVPEndPanel");
			Assert.Equal("- 5", ((UnityEngine.UI.Text)typeof(PVPEndScreen).GetField("reputationPoints", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(end)).text);
		}

		// Left to themselves, both fighters keep walking up and swinging: neither waits for good in the state an attack leaves
		// it in (Clear) when the combo it rolls plays nothing.
		[Fact]
		public void TheOneOnOneFightersKeepAttacking()
		{
			BattleWorld.Login();
			BattleWorld.EnterLobby();
			(UIScreenManager.Instance.Show("ArenaPanel") as ArenaScreen).OnAiVsAiButtonClick();
			Assert.True(EngineHost.RunUntil(() => Screen<AiVsAiScreen>("AiVsAiPanel") != null
				&& Screen<LoadingWindowScreen>("LoadingWindowPanel2") == null, 300), "the opponents did not load");
			Screen<AiVsAiScreen>("AiVsAiPanel").OnChallengeOneButtonClick();
			Screen<AiVsAiConfirmScreen>("AiVsAiConfirmPanel").OnStartButtonClick();
			Assert.True(EngineHost.RunUntil(() => GameObject.Find("MalePlayer2(Clone)") != null, 1500), "the fighters did not come");
			PVP_Controller[] fighters = { GameObject.Find("MalePlayer1(Clone)").GetComponent<PVP_Controller>(), GameObject.Find("MalePlayer2(Clone)").GetComponent<PVP_Controller>() };

			// 40 s of the 60 s clock; no attack or skill keeps a fighter in Clear for 5 s.
			int[] stuck = new int[2];
			for (int frame = 0; frame < 1200; frame++)
			{
				EngineHost.RunFrames(1);
				for (int i = 0; i < 2; i++)
				{
					stuck[i] = fighters[i].playerBehaviourEvent == PVP_Controller.PlayerBehaviourEvent.Clear ? stuck[i] + 1 : 0;
					Assert.True(stuck[i] < 150, "fighter " + (i + 1) + " stopped at frame " + frame);
				}
			}
		}

		// The arena menu's team battle lists four other players with their PvP companions; challenging one (the player's own four
		// companions in the team) shows both teams, takes the opponent and its companions, and starting goes into the battle's scene (not
		// back to the lobby the loading screen was last sent to).
		[Fact]
		public void TheTeamBattleChallengesAnotherPlayersTeam()
		{
			BattleWorld.Login();
			ArenaScreen arena = ArenaMenu();
			arena.OnPVPButtonClick();

			Assert.True(EngineHost.RunUntil(() => Screen<TeamBattleScreen>("TeamBattlePanel") != null
				&& Screen<LoadingWindowScreen>("LoadingWindowPanel2") == null, 300), "the team battle board did not open");
			TeamBattleScreen board = Screen<TeamBattleScreen>("TeamBattlePanel");
			JsonObject rival = Teams()[0];
			IList rows = Program.Field<IList>(board, "enemyPetRow");
			Assert.Equal((string)rival["name"], Program.Field<Text>(rows[0], "enemyNameLabel").text);
			Assert.Equal((string)Teams()[3]["name"], Program.Field<Text>(rows[3], "enemyNameLabel").text);

			board.OnChallengeButtonClick(0);
			Assert.NotNull(Screen<TeamBattleConfirmScreen>("TeamBattleConfirmPanel"));
			Assert.Equal((string)rival["name"], PVPDataHandler.Instance.OpponentPlayerName);
			Assert.Equal(((JsonArray)rival["companions"]).Select(p => (string)p["Companion"]).ToList(), PVPPetDataHandler.Instance.PetName);
			Assert.Equal((int)rival["companions"][2]["HP"], PVPPetDataHandler.Instance.PetHp[2]);
			// The confirmation shows the enemy companions' grades: the stars the board lit (from the last one down) counted from the last one.
			Assert.Equal(new List<int> { 2, 1, 1, 1 }, board.EnemyPetGradeCountList);

			Screen<TeamBattleConfirmScreen>("TeamBattleConfirmPanel").OnStartButtonClick();
			Assert.True(EngineHost.RunUntil(() => BattleWorld.Scene == "ForestBoss", 1500), "the battle did not load " + BattleWorld.Scene);
			Assert.Equal("PVPGroupHUDPanel", ScreenNames.DYNAMIC_PVP_HUD_SCREEN_STRING);
		}

		// The line-up's PvP side: the team battle's team setting shows the PvP team beside the companions; each companion tapped and equipped
		// goes into the PvP team, saved on the server, and with four the challenge opens the confirmation.
		[Fact]
		public void TheTeamSettingPutsCompanionsInThePvpTeam()
		{
			BattleWorld.Login();
			PvpTeam(BattleWorld.Character, 900);
			foreach (JsonNode pet in (JsonArray)BattleWorld.Character["companions"])
				pet["StatusPvP"] = "UNEQUIPPED";
			GameHarness.BagSizes(BattleWorld.Character);
			BattleWorld.EnterLobby();
			(UIScreenManager.Instance.Show("ArenaPanel") as ArenaScreen).OnPVPButtonClick();
			Assert.True(EngineHost.RunUntil(() => Screen<TeamBattleScreen>("TeamBattlePanel") != null
				&& Screen<LoadingWindowScreen>("LoadingWindowPanel2") == null, 300), "the team battle board did not open");

			Screen<TeamBattleScreen>("TeamBattlePanel").OnSetupTeamButtonClick();
			CompanionInventoryScreen companions = null;
			Assert.True(EngineHost.RunUntil(() => (companions = Screen<CompanionInventoryScreen>("CompanionInventoryPanel")) != null
				&& companions.PetInventorySlotList[3].PetSlotState == PetInventorySlot.SlotState.FULL, 300), "the team setting did not open");
			for (int i = 0; i < 4; i++)
			{
				companions.PetInventorySlotList[i].OnPointerUp(null);
				Screen<CompanionPVPEquipScreen>("CompanionPVPEquipPanel").OnEquipButtonClick();
				EngineHost.RunFrames(10);
			}

			Assert.Equal(4, PetPVPEquipmentDataHandler.Instance.PetEquipSlotList.Count(x => x.PetEquipmentSlotStatus == PetEquipmentSlot.SlotStatus.EQUIPPED));
			// The team is saved: the server's companions are the PvP team the loader reads back.
			Assert.All((JsonArray)BattleWorld.Character["companions"], pet => Assert.Equal("EQUIPPED", (string)pet["StatusPvP"]));
			Screen<TeamBattleScreen>("TeamBattlePanel").OnChallengeButtonClick(0);
			Assert.NotNull(Screen<TeamBattleConfirmScreen>("TeamBattleConfirmPanel"));
		}

		// The arena menu's companion brawl lists four other players' PvP companions; challenging the first takes its four companions
		// and starting goes into the battle's scene.
		[Fact]
		public void TheCompanionBrawlChallengesAnotherPlayersCompanions()
		{
			BattleWorld.Login();
			ArenaScreen arena = ArenaMenu();
			arena.OnCompanionBrawlButtonClick();

			Assert.True(EngineHost.RunUntil(() => Screen<CompanionBrawlScreen>("CompanionBrawlPanel") != null
				&& Screen<LoadingWindowScreen>("LoadingWindowPanel2") == null, 300), "the companion brawl board did not open");
			CompanionBrawlScreen board = Screen<CompanionBrawlScreen>("CompanionBrawlPanel");
			JsonObject rival = Teams()[0];
			Assert.Equal((string)rival["name"], Program.Field<Text>(board, "enemyOneNameLabel").text);
			Assert.Equal("Lvl. " + Teams()[1]["companions"][1]["Level"], Program.Field<Text>(board, "enemyTwoPetTwoLevel").text);

			board.OnChallengeOneButtonClick();
			Assert.NotNull(Screen<CompanionBrawlConfirmScreen>("CompanionBrawlConfirmPanel"));
			Assert.Equal((string)rival["name"], board.EnemyName);
			Assert.Equal(new List<int> { 2, 1, 1, 1 }, PVPPetDataHandler.Instance.PetGrade);
			Assert.Equal((int)rival["companions"][3]["AttackMax"], PVPPetDataHandler.Instance.PetAtkMax[3]);

			Screen<CompanionBrawlConfirmScreen>("CompanionBrawlConfirmPanel").OnStartButtonClick();
			Assert.True(EngineHost.RunUntil(() => BattleWorld.Scene == "ForestBoss", 1500), "the battle did not load " + BattleWorld.Scene);
			Assert.Equal("PVPPetHUDPanel", ScreenNames.DYNAMIC_PVP_HUD_SCREEN_STRING);
		}

		// The board's refresh shows the rivals' companions as they are now; a rival companion down from two stars to one shows
		// one, not the two lit before.
		[Fact]
		public void TheCompanionBrawlRefreshShowsTheRivalsGradesNow()
		{
			BattleWorld.Login();
			ArenaMenu().OnCompanionBrawlButtonClick();
			Assert.True(EngineHost.RunUntil(() => Screen<CompanionBrawlScreen>("CompanionBrawlPanel") != null
				&& Screen<LoadingWindowScreen>("LoadingWindowPanel2") == null, 300), "the companion brawl board did not open");
			CompanionBrawlScreen board = Screen<CompanionBrawlScreen>("CompanionBrawlPanel");
			JsonNode pet = ((JsonArray)Teams()[0]["companions"]).First(p => (string)p["StatusPvP"] == "EQUIPPED");
			Assert.Equal("TWOSTAR", (string)pet["Grade"]);
			try
			{
				pet["Grade"] = "ONESTAR";
				board.OnRefreshButtonClick();
				Assert.True(EngineHost.RunUntil(() => Screen<LoadingWindowScreen>("LoadingWindowPanel2") == null, 300));
				EngineHost.RunFrames(10);

				board.OnChallengeOneButtonClick();
				Assert.Equal(new List<int> { 1, 1, 1, 1 }, board.EnemyPetGradeCountList);
			}
			finally
			{
				pet["Grade"] = "TWOSTAR";
			}
		}

		// The lobby's arena button (with a weapon equipped) opens the arena lobby scene; the 1 vs 1 arena shows the ranking the
		// server keeps (by score) and starting the matching opens a room for two and waits there.
		[Fact]
		public void TheArenaRanksThePlayersAndMatchingWaitsInARoomForTwo()
		{
			BattleWorld.Login();
			ArenaLobbyScreen lobby = OneOnOneArena();
			string first = (string)BattleWorld.OtherPlayers().OrderByDescending(c => (int?)c["arena"]?["score1"] ?? 0).First()["name"];
			Assert.True(EngineHost.RunUntil(() => lobby.topRankingSlot[0].transform.GetChild(2).GetComponentInChildren<Text>().text == first, 300),
				"the ranking did not show");
			Assert.Equal("1", lobby.topRankingSlot[0].transform.GetChild(0).GetComponentInChildren<Text>().text);
			Assert.Equal(ArenaStaticData.Arena_Match_Name_1Vs, lobby.headerTxt.text);

			lobby.OnClickMatchingStart();
			ArenaMatchingScreen matching = Screen<ArenaMatchingScreen>("MatchingPanel");
			Assert.True(EngineHost.RunUntil(() => PhotonNetwork.inRoom && GameInformation.MyPhotonView != null, 300), "no room was made");
			EngineHost.RunFrames(60);
			Assert.Equal(2, PhotonNetwork.room.MaxPlayers);
			Assert.Equal(1, PhotonNetwork.room.PlayerCount);
			Assert.Equal(ArenaStaticData.Arena_Room_Name_1Vs, (string)PhotonNetwork.room.CustomProperties["ArenaType"]);
			Assert.Equal(GameInformation.FinalUsername, matching.myName.text);
			Assert.False(matching.isMatchingDone);
			Assert.Equal("ArenaLobby", BattleWorld.Scene);
		}

		// From level 30 the arena lobby opens on the player's own ranking; the top list's tab tapped before that reply is shown
		// shows the top list, and the personal panel still gets the player's own place.
		[Fact]
		public void TheTopTabTappedBeforeThePersonalRankingCameKeepsBoth()
		{
			BattleWorld.Login();
			BattleWorld.Character["level"] = 30;
			ArenaLobbyScreen lobby = OneOnOneArena();
			// The personal reply has come (the screen draws it on its next frame).
			Assert.True(EngineHost.RunUntil(() => ArenaStaticData.ArenaRankUpdate, 300), "the personal ranking did not come");

			lobby.OnClickRankingTab(1);

			string first = (string)BattleWorld.OtherPlayers().OrderByDescending(c => (int?)c["arena"]?["score1"] ?? 0).First()["name"];
			Assert.True(EngineHost.RunUntil(() => lobby.topRankingSlot[0].transform.GetChild(2).GetComponentInChildren<Text>().text == first, 300),
				"the top list did not show");
			EngineHost.RunFrames(10);
			Assert.Equal(first, lobby.topRankingSlot[0].transform.GetChild(2).GetComponentInChildren<Text>().text);
			Assert.Equal(GameInformation.FinalUsername, lobby.rankingSlot[0].transform.GetChild(2).GetComponentInChildren<Text>().text);
			Assert.True(lobby.rankingScroll.activeSelf);
			Assert.False(lobby.rankingSlot[0].transform.parent.gameObject.activeSelf);
		}

		// The arena fight, with the room matched (the master's, Blue): the other player's Red fighter comes into the field and its sword
		// lands on the player's fighter until its HP is gone; both fighters were counted in their teams, the result screen shows and the
		// loss is stored with its medal. The player's skill bar casts.
		[Fact]
		public void AnArenaFightEndsWithTheLossStored()
		{
			BattleWorld.Login();
			OneOnOneArena();
			// The rank before the fight (the clear panel shows its change once; a loss keeps it).
			GameHarness.Run(ArenaRankHandler.GetArenaRankInfo());
			int rank = ArenaStaticData.ArenaMyRank;
			ArenaStaticData.m_eTeam = eTeam.Blue;
			ArenaHandler.isMaster = true;
			ArenaHandler.PlayerCountForWait = 2;
			GameInformation.currentRoom = "Arena_1";
			ArenaStaticData.ToArenaField = true;
			UnityEngine.SceneManagement.SceneManager.LoadScene("LoadingScreen");
			Assert.True(EngineHost.RunUntil(() => PlayerControlEvent_Arena.playerControlEventArena != null, 600), "the field did not load");
			PhotonPlayer rival = PhotonNetwork.TestHookOtherPlayerJoins("Rival", new ExitGames.Client.Photon.Hashtable { { "ArenaData", ArenaPlayerData.LocalData.Get } });
			GameObject foe = PhotonNetwork.TestHookOtherInstantiate(rival, "PlayerMaleArena", GameInformation.MyPhotonView.transform.position);
			PhotonView_Arena.Get(foe).Team = eTeam.Red;
			Assert.True(EngineHost.RunUntil(() => ArenaGenerator.arenaGenerator.myTeam.Count == 1 && ArenaGenerator.arenaGenerator.enemyTeam.Count == 1, 900),
				"the teams were not made");
			// The skill bar's first slot casts the new character's Bash.
			ControllerScreenArena controller = ArenaGenerator.arenaGenerator.panelController.GetComponent<ControllerScreenArena>();
			controller.OnSkillSlot1Click();
			Assert.True(controller.IsUseSkill);

			MethodInfo contact = typeof(PlayerControlEvent_Arena).GetMethod("OnTriggerEnter", BindingFlags.Instance | BindingFlags.NonPublic);
			for (int i = 0; i < 200 && Screen<ArenaClearScreen>(ArenaStaticData.Arena_Clear_Screen) == null; i++)
			{
				contact.Invoke(PlayerControlEvent_Arena.playerControlEventArena, new object[] { foe.transform.Find("Body/NormalAttack").GetComponent<Collider>() });
				EngineHost.RunFrames(2);
			}
			Assert.True(EngineHost.RunUntil(() => BattleWorld.Character["arena"]?["glory"] != null, 300), "the result was not stored");
			Assert.Equal(1, (int)BattleWorld.Character["arena"]["lose1"]);
			Assert.Equal(0, ArenaHandler.judg);
			ArenaClearScreen clear = Screen<ArenaClearScreen>(ArenaStaticData.Arena_Clear_Screen);
			Assert.True(EngineHost.RunUntil(() => clear.medal.enabled, 300), "the clear panel's text did not show");
			EngineHost.RunFrames(60);
			Assert.Equal(rank + "(-)", clear.arenaRank.text);
		}

		// The team battle itself: the player's fighter fights beside its companions; the foes' swords land on the player's side
		// until all fall; the loss is stored and the end panel shows.
		[Fact]
		public void TheTeamBattleEndsWithItsResultStored()
		{
			BattleWorld.Login();
			ArenaMenu().OnPVPButtonClick();
			Assert.True(EngineHost.RunUntil(() => Screen<TeamBattleScreen>("TeamBattlePanel") != null
				&& Screen<LoadingWindowScreen>("LoadingWindowPanel2") == null, 300), "the team battle board did not open");
			Screen<TeamBattleScreen>("TeamBattlePanel").OnChallengeButtonClick(0);
			Screen<TeamBattleConfirmScreen>("TeamBattleConfirmPanel").OnStartButtonClick();
			Assert.True(EngineHost.RunUntil(() => GameObject.Find("TeamPlayerMale1(Clone)") != null, 1500), "the fighters did not come");
			Fight();
			Assert.Equal(1, (int)BattleWorld.Character["pvp"]["TEAMBATTLE"]["LOSE"]);
		}

		// The foes' swords on the player's side, each on the fighter it targets, until the end panel shows.
		static void Fight()
		{
			MethodInfo contact = typeof(PVP_PetInfo).GetMethod("OnTriggerEnter", BindingFlags.Instance | BindingFlags.NonPublic);
			for (int i = 0; i < 600 && Screen<PVPEndScreen>("PVPEndPanel") == null; i++)
			{
				foreach (PVP_PetInfo pet in UnityEngine.Object.FindObjectsOfType<PVP_PetInfo>())
					if (pet.Character.isCharacterPlayer1 && pet.Hitter != null && pet.CharacterTempHp > 0)
						contact.Invoke(pet, new object[] { pet.Hitter.transform.Find("Sword").GetComponent<Collider>() });
				EngineHost.RunFrames(5);
			}
			Assert.NotNull(Screen<PVPEndScreen>("PVPEndPanel"));
		}

		// The brawl itself: both sides' companions come and pick their foes; each foe's sword lands (a contact, as the start types
		// it) on the player's companions until all fall; the loss is stored and the end panel shows.
		[Fact]
		public void TheCompanionBrawlEndsWithItsResultStored()
		{
			BattleWorld.Login();
			ArenaMenu().OnCompanionBrawlButtonClick();
			Assert.True(EngineHost.RunUntil(() => Screen<CompanionBrawlScreen>("CompanionBrawlPanel") != null
				&& Screen<LoadingWindowScreen>("LoadingWindowPanel2") == null, 300), "the companion brawl board did not open");
			Screen<CompanionBrawlScreen>("CompanionBrawlPanel").OnChallengeOneButtonClick();
			Screen<CompanionBrawlConfirmScreen>("CompanionBrawlConfirmPanel").OnStartButtonClick();
			Assert.True(EngineHost.RunUntil(() => GameObject.Find("Wolf3PVP(Clone)") != null, 1500), "the companions did not come");
			Fight();
			Assert.Equal(1, (int)BattleWorld.Character["pvp"]["PETBATTLE"]["LOSE"]);
		}

		// A player whose PvP team is short of four companions can't challenge: the brawl says so and opens no confirmation.
		[Fact]
		public void AChallengeNeedsFourCompanionsInThePvpTeam()
		{
			BattleWorld.Login();
			ArenaScreen arena = ArenaMenu();
			// The player's fourth companion left the PvP team (the team loaded on entering the lobby).
			PetPVPEquipmentDataHandler.Instance.PetEquipSlotList[3].PetEquipmentSlotStatus = PetEquipmentSlot.SlotStatus.EMPTY;
			arena.OnCompanionBrawlButtonClick();
			Assert.True(EngineHost.RunUntil(() => Screen<CompanionBrawlScreen>("CompanionBrawlPanel") != null
				&& Screen<LoadingWindowScreen>("LoadingWindowPanel2") == null, 300), "the companion brawl board did not open");

			Screen<CompanionBrawlScreen>("CompanionBrawlPanel").OnChallengeOneButtonClick();

			Assert.Null(Screen<CompanionBrawlConfirmScreen>("CompanionBrawlConfirmPanel"));
			Assert.Equal("Player must equip 4 Companions.", Program.Field<Text>(Screen<DynamicErrorScreen>("DynamicErrorPanel"), "messageLabel").text);
		}

		// The arena is refused to a player with no weapon equipped: an error, and the player stays in the lobby.
		[Fact]
		public void TheArenaNeedsAnEquippedWeapon()
		{
			BattleWorld.Login();
			// The Training Sword a new character has, taken off.
			BattleWorld.Character["weapons"][0]["Status"] = "UNEQUIPPED";
			BattleWorld.EnterLobby();

			UnityEngine.Object.FindObjectOfType<LobbyHUDScreen_Normal>().OnArenaButtonClick();
			EngineHost.RunFrames(30);

			Assert.Equal("Lobby", BattleWorld.Scene);
			Assert.Equal("You can't go to the arena with no weapon equipped!", Program.Field<Text>(Screen<DynamicErrorScreen>("DynamicErrorPanel"), "messageLabel").text);
		}

		// A player left alone in the matching room gets an AI opponent once the wait runs out (4 s of 0.1 per 0.3 s pass),
		// one of the other players the server offers, and goes on toward the field.
		[Fact]
		public void AMatchingLeftAloneGetsAnAiOpponent()
		{
			BattleWorld.Login();
			OneOnOneArena().OnClickMatchingStart();
			ArenaMatchingScreen matching = Screen<ArenaMatchingScreen>("MatchingPanel");
			Assert.True(EngineHost.RunUntil(() => PhotonNetwork.inRoom && GameInformation.MyPhotonView != null, 300), "no room was made");

			Assert.True(EngineHost.RunUntil(() => matching.isMatchingDone, 900), "no AI opponent came");
			Assert.Contains(ArenaStaticData.arenaEnemyRandID, BattleWorld.OtherPlayers().Select(c => (int)c["id"]));
		}

		// Leaving the matching before it is done leaves the room and goes back to the arena lobby screen.
		[Fact]
		public void LeavingTheMatchingLeavesTheRoom()
		{
			BattleWorld.Login();
			OneOnOneArena().OnClickMatchingStart();
			Assert.True(EngineHost.RunUntil(() => PhotonNetwork.inRoom, 300), "no room was made");

			Screen<ArenaMatchingScreen>("MatchingPanel").OnClickBackButton();
			EngineHost.RunFrames(30);

			Assert.False(PhotonNetwork.inRoom);
			Assert.Null(Screen<ArenaMatchingScreen>("MatchingPanel"));
			Assert.NotNull(Screen<ArenaLobbyScreen>("ArenaLobbyPanel"));
		}

		// Another player's open 1 vs 1 room found: the matching joins it, and once the join is answered the room's master (the
		// maker) is in the joiner's Blue team list, not what the master was while the join was pending (none).
		[Fact]
		public void JoiningAnOpenArenaRoomPutsItsMasterInBlue()
		{
			BattleWorld.Login();
			ArenaLobbyScreen lobby = OneOnOneArena();
			string name = (string)BattleWorld.OtherPlayers()[0]["name"];
			// The other client, as TwoClientsTests plays it on the server's relay: it makes the room the arena's matching makes.
			Action<JsonObject> other = op => new System.Net.Http.HttpClient().PostAsync(GameHarness.Server.BaseUrl + "/relay",
				new System.Net.Http.StringContent(new JsonObject { ["client"] = "other", ["ops"] = new JsonArray(op) }.ToJsonString())).Result.EnsureSuccessStatusCode();
			RelayClient.Url = GameHarness.Server.BaseUrl;
			try
			{
				other(new JsonObject { ["op"] = "join", ["mode"] = "create", ["room"] = "arena-other", ["nick"] = name, ["max"] = 2,
					["open"] = true, ["visible"] = true, ["playerProps"] = new JsonObject(), ["props"] = RelayClient.EncodeTable(new ExitGames.Client.Photon.Hashtable {
					{ "ArenaType", ArenaStaticData.Arena_Room_Name_1Vs }, { "RoomEnable", true.ToString() }, { "CreateTime", DateTime.Now.ToString() } }) });

				lobby.OnClickMatchingStart();
				Assert.True(EngineHost.RunUntil(() => PhotonNetwork.inRoom, 300), "the room was not joined");

				Assert.Equal("arena-other", PhotonNetwork.room.Name);
				Assert.Equal(name, Assert.Single(ArenaHandler.roomBluePlayer)?.NickName);
			}
			finally
			{
				PhotonNetwork.Disconnect();
				RelayClient.Url = null;
				other(new JsonObject { ["op"] = "leave" });
			}
		}
	}
}
