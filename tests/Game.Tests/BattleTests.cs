using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	// The way into the PvE and PvP jobs: a logged-in character entering the lobby, and the scenes built as
	// start/Program.cs builds them.
	internal static class BattleWorld
	{
		// A new account logged in on a fresh device.
		public static void Login(int rivals = 0)
		{
			GameHarness.Begin();
			FreshStart();
			Rivals.Clear();
			// Other players' accounts (two characters each), made by the game's login before the player's own.
			for (int i = 0; i < rivals; i++)
			{
				GameHarness.Login();
				Rivals.Add((JsonObject)Account["chars"][0]);
				Rivals.Add((JsonObject)Account["chars"][1]);
			}
			GameHarness.Login();
			GameInformation.CharacterPlayer = 0;
			RegisterScenes();
			LoadAssets();
		}

		// The game's static state as this area's first test found it (data handlers made anew), so that what an earlier test
		// loaded or set is not taken for this account's; the downloaded bundles stay.
		static Dictionary<FieldInfo, object> s_Statics;

		// After a test of this area: the game's static state back as this area found it, for the other areas' tests.
		public static void Leave()
		{
			if (s_Statics != null)
				FreshStart();
		}

		static void FreshStart()
		{
			bool first = s_Statics == null;
			if (first)
				s_Statics = new Dictionary<FieldInfo, object>();
			foreach (Type type in typeof(GameInformation).Assembly.GetTypes())
			{
				if (type.ContainsGenericParameters || type == typeof(AssetBundleLoader) || type == typeof(AssetManager))
					continue;
				foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsLiteral || f.IsInitOnly)
						continue;
					// A data handler's own instance (a plain singleton) is made anew.
					if (f.FieldType == type && !typeof(Component).IsAssignableFrom(type))
						f.SetValue(null, null);
					else if (first)
						s_Statics[f] = Copy(f.GetValue(null));
					else if (s_Statics.ContainsKey(f))
						f.SetValue(null, Copy(s_Statics[f]));
				}
			}
		}

		static object Copy(object value)
		{
			if (value is Array)
				return ((Array)value).Clone();
			// A list, set or dictionary is copied through its constructor that takes another.
			if (value != null && value.GetType().IsGenericType && value.GetType().Namespace == "System.Collections.Generic")
				return Activator.CreateInstance(value.GetType(), value);
			return value;
		}

		// The logged-in account's male character chosen to play (Character_Button.StartPlay: the stories told, the static data),
		// through the loading screen into the lobby, a player past the tutorials.
		public static void EnterLobby(int settleFrames = 10)
		{
			GameInformation.MaleName = GameInformation.FinalUsername = (string)Character["name"];
			GameHarness.Run(StoryUtility.StoryGenerator.StoryChechk());
			GameHarness.Run(GameDictionary.Instance.LoadAllData());
			// The chosen character's level, stats and equipment (with its look), read by the character select's own loaders (these
			// tests skip the character select, after which the loading screen reads the stats).
			AccountLogin characters = AccountLogin.Instance;
			GameHarness.Run(characters.Load_Info_and_Stats(0));
			GameHarness.Run(characters.Char_Equipment(0));
			GameInformation.ToLobby = true;
			SceneManager.LoadScene("LoadingScreen");
			EngineHost.Frame();
			// The lobby tutorial's skip, and its reward claimed (TutorialRewardScreen).
			GameHarness.Run(ServerFunction.ClearAllTutorial(r => { }));
			GameInformation.IsAccountTutorialDone = true;
			Assert.True(EngineHost.RunUntil(() => Scene == "Lobby", 1500), "the lobby did not load");
			EngineHost.RunFrames(settleFrames);
		}

		// The player's sword hits a monster: the trigger the engine calls with the sword's collider, then its exit.
		public static void Strike(EnemyControlEvent monster)
		{
			Collider sword = PlayerController.playerController.NormalAttackObj.GetComponent<Collider>();
			typeof(EnemyControlEvent).GetMethod("OnTriggerEnter", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(monster, new object[] { sword });
			EngineHost.RunFrames(5);
			typeof(EnemyControlEvent).GetMethod("OnTriggerExit", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(monster, new object[] { sword });
			EngineHost.RunFrames(5);
		}

		// From the lobby through the portal to the world map (Portal_Normal.PartyCheckAndGoToWorld, a player with no party).
		public static void ToWorldMap()
		{
			UnityEngine.Object.FindObjectOfType<Portal_Normal>().PartyCheckAndGoToWorld();
			Assert.True(EngineHost.RunUntil(() => Scene == "WorldMap", 1500), "the world map did not load");
			EngineHost.RunFrames(30);
		}

		// Taps a stage of the world map's first area (WorldMapStage.OnStageClick) and gives the start screen that opens once its loot
		// preview is in.
		public static WorldMapStartScreen OpenStage(int stage)
		{
			WorldMapStage.Instance.OnStageClick(WorldMapStage.Instance.stagePanel.transform.GetChild(stage).gameObject);
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("WorldMapStartPanel") != null, 300), "the stage did not open");
			return (WorldMapStartScreen)UIScreenManager.Instance.GetActiveScreen("WorldMapStartPanel");
		}

		// The characters of the other players this test's login made.
		public static readonly List<JsonObject> Rivals = new List<JsonObject>();

		// The named characters of the other accounts, in the server's order (the opponents it offers first).
		public static List<JsonObject> OtherPlayers()
		{
			List<JsonObject> players = new List<JsonObject>();
			foreach (JsonNode a in (JsonArray)GameHarness.Server.Store["accounts"])
				if (a != Account)
					foreach (JsonNode c in (JsonArray)a["chars"])
						if (!string.IsNullOrEmpty((string)c["name"]))
							players.Add((JsonObject)c);
			return players;
		}

		public static JsonObject Account
		{
			get
			{
				foreach (JsonNode a in (JsonArray)GameHarness.Server.Store["accounts"])
					if (a["uuid"].ToString() == GameInformation.UserUniqueID)
						return (JsonObject)a;
				return null;
			}
		}

		public static JsonObject Character
		{
			get { return (JsonObject)Account["chars"][GameInformation.CharacterPlayer]; }
		}

		public static string Scene
		{
			get { return SceneManager.GetActiveScene().name; }
		}

		// The title scene as the start builds it: its asset download (the bundles stay in AssetBundleLoader), its login object.
		public static void LoadAssets()
		{
			SceneManager.LoadScene("TitleScreenVersion2");
			EngineHost.Frame();
			Assert.True(EngineHost.RunUntil(() => !GameInformation.AssetLoading, 1000), "the bundles did not load");
		}

		public static void RegisterScenes()
		{
			Program.RegisterScenes();
			Program.RegisterPrefabs();
		}
	}

	public class BattleTests : IDisposable
	{
		public void Dispose()
		{
			BattleWorld.Leave();
		}

		// The world map's stage, its loot preview (with the stage's stamina cost), start, the stamina spent and the
		// stage loaded through the loading screen.
		[Fact]
		public void StartingAStageSpendsItsStaminaAndLoadsTheForest()
		{
			BattleWorld.Login();
			BattleWorld.EnterLobby();
			BattleWorld.ToWorldMap();
			Assert.Equal(20, GameInformation.PlayerStamina);

			WorldMapStartScreen start = BattleWorld.OpenStage(0);
			Assert.Equal(0, GameInformation.StageAvailable);
			Assert.Equal(5, GameInformation.PlayerRequiredStamina);
			start.OnStartButtonClick();

			Assert.True(EngineHost.RunUntil(() => BattleWorld.Scene == "Forest", 1500), "the stage did not load");
			Assert.Equal(15, GameInformation.PlayerStamina);
		}

		// Short of stamina, stardust pays the rest: the stamina left and only the shortfall in stardust are spent.
		[Fact]
		public void StardustPaysOnlyTheStaminaShortfall()
		{
			BattleWorld.Login();
			BattleWorld.Character["stamina"] = 3;
			BattleWorld.Character["materials"] = JsonNode.Parse("[{\"Inventory_ID\":1,\"Material\":\"Stardust\",\"Count\":10}]");
			BattleWorld.EnterLobby();
			BattleWorld.ToWorldMap();
			// The Stardust the material inventory holds.
			GameInformation.PlayerStardust = 10;

			BattleWorld.OpenStage(0).OnStartButtonClick();
			DynamicYesNoConfirmationScreen confirm = UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen;
			Assert.True(confirm.IsUseStardustWorldMapStart);
			confirm.OnYesButtonClick();

			Assert.True(EngineHost.RunUntil(() => BattleWorld.Scene == "Forest", 1500), "the stage did not load");
			Assert.Equal(0, GameInformation.PlayerStamina);
			Assert.Equal(8, GameInformation.PlayerStardust);
			Assert.Equal(0, (int)BattleWorld.Character["stamina"]);
			Assert.Equal(8, (int)BattleWorld.Character["materials"][0]["Count"]);
		}

		// The second stage has a story before it: the story scene tells its lines (the player taps through them), the stage
		// loads after it, and a story once told is not told again.
		[Fact]
		public void AStoryIsToldBeforeItsStageOnce()
		{
			BattleWorld.Login();
			BattleWorld.EnterLobby();
			// The first stage cleared in this session, the second one reached.
			GameInformation.ChangeStageAvail = GameInformation.StageAvailable = 1;
			BattleWorld.ToWorldMap();
			float musicVolume = SoundManager.Instance.BGMVolume;

			BattleWorld.OpenStage(1).OnStartButtonClick();
			Assert.True(EngineHost.RunUntil(() => BattleWorld.Scene == "Story", 300), "the story did not start");
			Assert.Equal(2, StoryUtility.StoryGenerator.storyLines.Count);
			Assert.Equal("Stay close, " + GameInformation.FinalUsername + ". The forest is awake.", StoryUtility.StoryGenerator.storyLines[0].m_StoryString);
			ButtonManager buttons = UnityEngine.Object.FindObjectOfType<ButtonManager>();
			Assert.True(EngineHost.RunUntil(() =>
			{
				buttons.OnTouchButtonClick();
				return BattleWorld.Scene == "Forest";
			}, 1500), "the stage did not load after the story");
			// The story has no music of its own, and the music keeps the volume it had before it.
			Assert.Equal(musicVolume, SoundManager.Instance.BGMVolume);

			// Back on the world map (the stage's return button), the same stage starts without its story.
			GeneratorParent.forestGenerator.OnClickReturnWorldMapAction();
			Assert.True(EngineHost.RunUntil(() => BattleWorld.Scene == "WorldMap", 1500), "the world map did not load");
			EngineHost.RunFrames(30);
			BattleWorld.OpenStage(1).OnStartButtonClick();
			Assert.True(EngineHost.RunUntil(() => BattleWorld.Scene != "WorldMap", 300), "the stage did not start");
			Assert.Equal("LoadingScreen", BattleWorld.Scene);
		}

		// A story line with colours is typed out with its uncoloured words before, between and after the coloured ones (each
		// colour on its own words), and then shown whole; a line with a colour inside another is told too.
		[Fact]
		public void AColouredStoryLineIsTypedWithItsPlainWords()
		{
			BattleWorld.Login();
			BattleWorld.EnterLobby();
			GameInformation.ChangeStageAvail = GameInformation.StageAvailable = 1;
			BattleWorld.ToWorldMap();

			BattleWorld.OpenStage(1).OnStartButtonClick();
			Assert.True(EngineHost.RunUntil(() => BattleWorld.Scene == "Story", 300), "the story did not start");
			// The story's lines, loaded and not yet told, with colours (the shipped lines have none); the second has a colour inside
			// another, and one after them.
			string line = "Take the <color=#ffcc00>key</color> and the <color=#ff0000>map</color> home.";
			string nested = "Run, <color=#ff0000>now, <color=#00ff00>fast</color>!</color> Go <color=#0000ff>home</color>.";
			StoryUtility.StoryGenerator.storyLines[0].m_StoryString = line;
			StoryUtility.StoryGenerator.storyLines[1].m_StoryString = nested;
			Text text = StoryManager.Instance.ContentsText;
			List<string> shown = new List<string>();
			// Runs until the whole line shows, keeping each text the label showed on the way.
			bool TypedOut(string whole) => EngineHost.RunUntil(() =>
			{
				if (shown.Count == 0 || shown[shown.Count - 1] != text.text)
					shown.Add(text.text);
				return text.text == whole;
			}, 600);
			Assert.True(TypedOut(line), "the line was not shown whole");
			Assert.Contains("Take the ", shown);
			Assert.Contains("Take the <color=#ffcc00>key</color> and the <color=#ff0000>m</color>", shown);
			Assert.Contains("Take the <color=#ffcc00>key</color> and the <color=#ff0000>map</color> h", shown);

			// The second line is told too (its inner words in the outer colour), and the stage loads after it.
			Assert.True(EngineHost.RunUntil(() => StoryManager.Instance.m_StoryFrame.LineEnd, 60), "the first line did not end");
			ButtonManager buttons = UnityEngine.Object.FindObjectOfType<ButtonManager>();
			buttons.OnTouchButtonClick();
			shown.Clear();
			Assert.True(TypedOut(nested), "the second line was not shown whole");
			Assert.Contains("Run, <color=#ff0000>now, f</color>", shown);
			buttons.OnTouchButtonClick();
			Assert.True(EngineHost.RunUntil(() => BattleWorld.Scene == "Forest", 1500), "the stage did not load after the story");
		}

		// The lobby's boss raid button opens the raid screen with the boss's recommended attack and armour from the server,
		// and a created team waits for others on the matching screen.
		[Fact]
		public void TheBossRaidShowsItsBossAndMatchesACreatedTeam()
		{
			BattleWorld.Login();
			BattleWorld.EnterLobby();

			UnityEngine.Object.FindObjectOfType<LobbyHUDScreen_Normal>().OnBossRaidButtonClick();
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("BossRaidInfoPanel") != null, 300), "the raid screen did not open");
			BossRaidInfoScreen info = (BossRaidInfoScreen)UIScreenManager.Instance.GetActiveScreen("BossRaidInfoPanel");
			Text text = (Text)typeof(BossRaidInfoScreen).GetField("BossInfoText", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(info);
			Assert.Equal("Recommended attack: 320\nRecommended armor: 150", text.text);

			info.CreateARoom();
			BossRaidCreateTeamView create = (BossRaidCreateTeamView)UIScreenManager.Instance.GetActiveScreen("BossRaidCreateTeam");
			create.OnCreateTeamButtonClick();

			BossRaidMatchingScreen matching = (BossRaidMatchingScreen)UIScreenManager.Instance.GetActiveScreen("BossRaidMatchingPanel");
			Assert.Equal(GameInformation.TeamState.TeamMaster, GameInformation.BossteamState);
			Assert.Equal(GameInformation.FinalUsername, matching.BossRaidInfoPlayer[0].NameText.text);
			Assert.Equal("LV 1", matching.BossRaidInfoPlayer[0].LevelText.text);
			Assert.Null(UIScreenManager.Instance.GetActiveScreen("BossRaidCreateTeam"));

			// Its Ready runs the stage the first commit names.
			matching.OnReadyButtonClick();
			Assert.True(EngineHost.RunUntil(() => BattleWorld.Scene == "Forest" && GeneratorParent.forestGenerator.entranceComplete, 1500), "the raid's stage did not load");
			Assert.Equal(3000, GameInformation.StageAvailable);
		}

		// The first stage's slimes come out of the shipped spawn table and fall to the player's sword (the trigger the
		// engine would call with the sword's collider; a player with no critical rate lands no critical hit). The clear is reported:
		// the clear panel's exp (the stage's and its slimes') and its gold (the rank's) are added and each full step of the exp table is a level
		// gained (the PvE team's companion's too), its loot goes into the bag, the stage reached is saved, and the next stage's start opens
		// on the world map.
		[Fact]
		public void TheFirstStageIsFoughtClearedAndRewarded()
		{
			BattleWorld.Login();
			BattleWorld.Character["exp"] = 170;
			BattleWorld.Character["gold"] = 50;
			// A blessed gold potion's buff running (half the clear's gold more), the exp one's run out.
			long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			BattleWorld.Character["buff"] = new JsonObject { ["VGoldEnd"] = now + 3600, ["VGoldMatID"] = 16, ["VExpEnd"] = now - 60, ["VExpMatID"] = 17 };
			// A character with a weapon (the way on needs one).
			BattleWorld.Character["weapons"] = JsonNode.Parse("[{\"InventoryID\":1,\"Equipment_Name\":\"Training Sword\",\"EquipmentType\":\"WEAPON\","
				+ "\"Status\":\"EQUIPPED\",\"Attack_Min\":5,\"Attack_Max\":8}]");
			// A companion in the PvE team, 20 exp short of its next level.
			BattleWorld.Character["companions"] = JsonNode.Parse("[{\"CompanionID\":50,\"Companion\":\"Cave Orc\",\"Grade\":\"ONESTAR\",\"CompanionType\":\"Fighter\","
				+ "\"StatusPvM\":\"EQUIPPED\",\"StatusPvP\":\"UNEQUIPPED\",\"teamIndex\":0,\"Level\":1,\"CurExp\":10,\"ReqExp\":30,\"AttackMin\":5,\"AttackMax\":8,\"HP\":60,\"Defense\":2,\"CritRate\":1}]");
			BattleWorld.EnterLobby();
			BattleWorld.ToWorldMap();
			EnemyInfo slime = FirstStagesSlime();
			Assert.Equal(20f, slime.tempEnemyHp);
			// The PvE team's companion was summoned into the stage (its "Cave OrcForest" prefab).
			Assert.Single(GeneratorParent.forestGenerator.petForestEquipped);

			BattleWorld.Strike(slime.GetComponent<EnemyControlEvent>());
			Assert.True(slime.tempEnemyHp < 20f, "the sword did no damage");
			Assert.Equal(0, GeneratorParent.forestGenerator.CritX5Count);
			StrikeUntilCleared();
			Assert.Equal(0, GameInformation.MonsterNeedToKill);

			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("DropSystemPanel") != null, 1500), "the drops did not show");
			// The clear panel's Stage EXP is the stage's own (the shipped table's 30), which its start window's preview brought.
			Assert.Equal("30", Program.Field<Text>(UIScreenManager.Instance.GetActiveScreen("StageClearPanel"), "StageExpValue").text);
			Assert.Equal("55", Program.Field<Text>(UIScreenManager.Instance.GetActiveScreen("StageClearPanel"), "TotalExpValue").text);
			Assert.Equal("85", Program.Field<Text>(UIScreenManager.Instance.GetActiveScreen("StageClearPanel"), "goldLootValue").text);
			Assert.Equal(4, (int)BattleWorld.Character["level"]);
			Assert.Equal(35, (int)BattleWorld.Character["exp"]);
			// The 50 held and the panel's 85 with the potion's half again.
			Assert.Equal(177, (int)BattleWorld.Character["gold"]);
			Assert.Equal(177, GameInformation.PlayerGold);
			Assert.Equal(4, GameInformation.PlayerLevel);
			// The drop's potions, after a new character's Small MP Potion.
			Assert.Equal(2, (int)BattleWorld.Character["items"][1]["Count"]);
			Assert.Equal(1, (int)BattleWorld.Character["stageAvail"]);
			Assert.Equal(1, GameInformation.ChangeStageAvail);
			// The companion's share: a level gained.
			Assert.True(EngineHost.RunUntil(() => (int)BattleWorld.Character["companions"][0]["Level"] == 2, 300), "the companion gained no level");
			Assert.Equal(10, (int)BattleWorld.Character["companions"][0]["CurExp"]);
			Assert.True(EngineHost.RunUntil(() => PetPVEEquipmentDataHandler.Instance.PetEquipSlotList.Exists(s => s.PetItemData.petAttackMin == 7), 60),
				"the companion's new attack did not come back");

			((DropSystemScreen)UIScreenManager.Instance.GetActiveScreen("DropSystemPanel")).OnClickNextStageButton();
			Assert.True(EngineHost.RunUntil(() => BattleWorld.Scene == "WorldMap", 1500), "the world map did not load");
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("WorldMapStartPanel") != null, 300), "the next stage did not open");
			Assert.Equal(1, GameInformation.StageAvailable);
		}

		// A stage cleared again with two stars (the player hit a little, past the target time) adds to the star count only the
		// stars gained (StageClearScreen.Star): none to a stage that holds two, one to a stage that holds one; the stage counts its two.
		[Theory]
		[InlineData("2stars", 2)]
		[InlineData("1star", 1)]
		public void AStageClearedAgainAddsOnlyTheStarsGained(string held, int count)
		{
			BattleWorld.Login();
			BattleWorld.EnterLobby();
			BattleWorld.ToWorldMap();
			GameInformation.StageStarCtr[0] = held;
			GameInformation.StageStarAcount = count;
			FirstStagesSlime();
			StrikeUntilCleared();
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("DropSystemPanel") != null, 1500), "the drops did not show");

			Assert.Equal("2stars", GameInformation.StageStarCtr[0]);
			Assert.Equal(2, GameInformation.StageStarAcount);
		}

		// A player who cleared the first area's 15 stages is on the second area's map; its first stage has its rows (the
		// shipped rule over the first area's): its stamina spent and its slimes out, with the area's hit points.
		[Fact]
		public void TheSecondAreasFirstStageHasItsRows()
		{
			BattleWorld.Login();
			BattleWorld.EnterLobby();
			GameInformation.ChangeStageAvail = 15;
			BattleWorld.ToWorldMap();
			EnemyInfo slime = FirstStagesSlime();
			Assert.Equal(15, GameInformation.StageAvailable);
			Assert.Equal(14, GameInformation.PlayerStamina);
			Assert.Equal(40f, slime.tempEnemyHp);
		}

		// The world map names the area it shows, on its label and in the English name the party's map counters compare
		// (MapGenerator.ShowPartyMembersOnStage): the second area is the Mountain Path.
		[Fact]
		public void TheWorldMapNamesTheAreaItShows()
		{
			BattleWorld.Login();
			BattleWorld.EnterLobby();
			GameInformation.ChangeStageAvail = 15;
			BattleWorld.ToWorldMap();

			Assert.Equal("Mountain Path", GameInformation.mapName);
			Assert.Equal("Mountain Path", GameInformation.englishMapName);
		}

		// A new character's skill bar holds the first skill (the first stage's tutorial asks for one): cast, its effect's
		// trigger tagged "skill" hits a monster.
		[Fact]
		public void ANewCharactersSkillHitsAMonster()
		{
			BattleWorld.Login();
			BattleWorld.EnterLobby();
			BattleWorld.ToWorldMap();
			EnemyInfo slime = FirstStagesSlime();

			ControllerScreen controller = GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>();
			controller.OnSkillSlot1Click();
			Assert.Equal("Bash", controller.SkillNameUsed);
			Collider hit = GameObject.Find("skill_last_damage_1").GetComponent<Collider>();
			Assert.Equal("skill", hit.tag);
			typeof(EnemyControlEvent).GetMethod("OnTriggerEnter", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(slime.GetComponent<EnemyControlEvent>(), new object[] { hit });
			EngineHost.RunFrames(5);
			Assert.True(slime.tempEnemyHp < 20f, "the skill did no damage");
		}

		// An equipped skill costs its level's MP (Bash at level 1: 12 in the shipped rows) and waits its cooldown (8 s) before
		// the next cast, with no skill screen opened.
		[Fact]
		public void AnEquippedSkillCostsItsLevelsMpAndWaitsItsCooldown()
		{
			BattleWorld.Login();
			BattleWorld.EnterLobby();
			BattleWorld.ToWorldMap();
			FirstStagesSlime();
			ControllerScreen controller = GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>();

			float mp = GameInformation.CurMp;
			controller.OnSkillSlot1Click();
			Assert.Equal(mp - 12, GameInformation.CurMp);
			EngineHost.RunFrames(90);
			mp = GameInformation.CurMp;
			controller.OnSkillSlot1Click();
			Assert.Equal(mp, GameInformation.CurMp);
			EngineHost.RunFrames(210);
			mp = GameInformation.CurMp;
			controller.OnSkillSlot1Click();
			Assert.Equal(mp - 12, GameInformation.CurMp);
		}

		// A debuffing companion's target finder (FindEnemyForSupportDeBuff) takes the nearest of the slimes in its band, not the
		// first the pool lists: in its slot on the player's facing side (FlipX: slots 1 and 2) and in the mirrored band of the
		// other side's slots.
		[Theory]
		[InlineData(1)]
		[InlineData(3)]
		public void ADebuffingCompanionTargetsTheNearestMonster(int slot)
		{
			BattleWorld.Login();
			BattleWorld.Character["companions"] = JsonNode.Parse("[{\"CompanionID\":50,\"Companion\":\"Cave Orc\",\"Grade\":\"ONESTAR\",\"CompanionType\":\"Fighter\","
				+ "\"StatusPvM\":\"EQUIPPED\",\"StatusPvP\":\"UNEQUIPPED\",\"teamIndex\":0,\"Level\":1,\"CurExp\":10,\"ReqExp\":30,\"AttackMin\":5,\"AttackMax\":8,\"HP\":60,\"Defense\":2,\"CritRate\":1}]");
			BattleWorld.EnterLobby();
			BattleWorld.ToWorldMap();
			FirstStagesSlime();
			Assert.True(EngineHost.RunUntil(() => GeneratorParent.forestGenerator.AllEnemyPool.FindAll(IsSlimeOut).Count >= 2, 600), "no second slime came out");
			// The camera stands back from the stage, as a 2D scene's does, so that the slimes are in its view.
			Camera.main.transform.position += new Vector3(0, 0, -10);
			Pet_ControlEvent pet = GeneratorParent.forestGenerator.petForestEquipped[0].GetComponent<Pet_ControlEvent>();
			pet.targetEnemy = null;
			// Its band wide enough for the slimes on either side.
			PlayerController.playerController.player.skeleton.FlipX = true;
			pet.petPositionIndex = slot;
			pet.petMinusMovementDistance = 20;
			pet.petMovementDistance = 40;
			// Two slimes, the farther from the companion listed first.
			List<GameObject> slimes = GeneratorParent.forestGenerator.AllEnemyPool.FindAll(IsSlimeOut).GetRange(0, 2);
			slimes.Sort((a, b) => Vector3.Distance(b.transform.GetChild(0).position, pet.transform.position)
				.CompareTo(Vector3.Distance(a.transform.GetChild(0).position, pet.transform.position)));
			pet.SetEnemyPool(slimes);

			Assert.Same(slimes[1], new FindEnemyForSupportDeBuff(pet).Find());
		}

		// A player beaten in a stage gets the game over screen; reviving pays its gems and stands up at full health; the
		// way back to the village leads there.
		[Fact]
		public void ABeatenPlayerRevivesForGems()
		{
			BattleWorld.Login();
			BattleWorld.Character["gem"] = 25;
			BattleWorld.EnterLobby();
			BattleWorld.ToWorldMap();
			BattleWorld.OpenStage(0).OnStartButtonClick();
			Assert.True(EngineHost.RunUntil(() => BattleWorld.Scene == "Forest" && GeneratorParent.forestGenerator.entranceComplete, 1500), "the stage did not start");
			Assert.Equal(25, GameInformation.PlayerGem);

			// A monster's blow (EnemyDamage hands the player its damage).
			PlayerController.playerController.GetComponent<PlayerControlEvent>().PlayerTakeDamage(10000, true);
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("GameOverPanel") != null, 300), "the game over screen did not show");
			GameOverScreen over = (GameOverScreen)UIScreenManager.Instance.GetActiveScreen("GameOverPanel");
			over.OnReviveClick();

			EngineHost.RunFrames(30);
			Assert.Null(UIScreenManager.Instance.GetActiveScreen("GameOverPanel"));
			Assert.Equal(GameInformation.MaxHp, GameInformation.CurHp);
			Assert.Equal(15, GameInformation.PlayerGem);
			Assert.Equal(15, (int)BattleWorld.Character["gem"]);

			// The stage's return to the village goes to the Lobby, not to the world map its loading falls back to.
			GeneratorParent.forestGenerator.OnClickReturnVillageAction();
			Assert.True(EngineHost.RunUntil(() => BattleWorld.Scene == "Lobby", 1500), "the lobby did not load: " + BattleWorld.Scene);
		}

		// The stage clear's buttons (ForestStageClear) land where chosen: the replay in the Forest, the village in the Lobby.
		[Fact]
		public void TheStageClearsButtonsLandWhereChosen()
		{
			BattleWorld.Login();
			BattleWorld.EnterLobby();
			BattleWorld.ToWorldMap();
			BattleWorld.OpenStage(0).OnStartButtonClick();
			Assert.True(EngineHost.RunUntil(() => BattleWorld.Scene == "Forest" && GeneratorParent.forestGenerator.entranceComplete, 1500), "the stage did not start");

			GeneratorParent.forestGenerator.OnReplayAction();
			Assert.True(EngineHost.RunUntil(() => BattleWorld.Scene != "Forest", 300), "the replay did not leave");
			Assert.True(EngineHost.RunUntil(() => BattleWorld.Scene == "Forest" && GeneratorParent.forestGenerator.entranceComplete, 1500), "the replay did not land in the Forest");
			GeneratorParent.forestGenerator.OnClickReturnVillageAction();
			Assert.True(EngineHost.RunUntil(() => BattleWorld.Scene == "Lobby", 1500), "the village did not load");
			Assert.False(GameInformation.ToWorldMap);
		}

		// The first stage started from the world map, and the first slime out once its monsters come.
		static EnemyInfo FirstStagesSlime()
		{
			BattleWorld.OpenStage(0).OnStartButtonClick();
			Assert.True(EngineHost.RunUntil(() => BattleWorld.Scene == "Forest" && GeneratorParent.forestGenerator.entranceComplete
				&& GeneratorParent.forestGenerator.AllEnemyPool.Exists(IsSlimeOut), 1500), "the monsters did not come out");
			return GeneratorParent.forestGenerator.AllEnemyPool.Find(IsSlimeOut).transform.GetChild(0).GetComponent<EnemyInfo>();
		}

		// Strikes each slime that comes out until the stage's clear panel shows.
		static void StrikeUntilCleared()
		{
			Assert.True(EngineHost.RunUntil(() =>
			{
				GameObject next = GeneratorParent.forestGenerator.AllEnemyPool.Find(IsSlimeOut);
				if (next != null)
					BattleWorld.Strike(next.transform.GetChild(0).GetComponent<EnemyControlEvent>());
				return UIScreenManager.Instance.GetActiveScreen("StageClearPanel") != null;
			}, 600), "the stage was not cleared");
		}

		// A slime of the wave out on the field (the gate sometimes sends a Lulu, and a fallen monster waits in the pool).
		static bool IsSlimeOut(GameObject monster)
		{
			return monster.name.Contains("Slime") && monster.transform.GetChild(0).gameObject.activeInHierarchy;
		}

		// The chaos gate starts from the lobby, its monsters give points, the run ends when the player is beaten, the
		// points are reported and kept as the character's best, and the ranking lists them.
		[Fact]
		public void TheChaosGateKeepsTheBestPointsOfARun()
		{
			BattleWorld.Login();
			BattleWorld.Character["chaosPoint"] = 0;
			// A companion in the PvE team gets the run's exp (the waves reached, not an earlier stage clear's) when the clear
			// panel's count ends.
			BattleWorld.Character["companions"] = JsonNode.Parse("[{\"CompanionID\":50,\"Companion\":\"Cave Orc\",\"Grade\":\"ONESTAR\",\"CompanionType\":\"Fighter\","
				+ "\"StatusPvM\":\"EQUIPPED\",\"StatusPvP\":\"UNEQUIPPED\",\"teamIndex\":0,\"Level\":1,\"CurExp\":10,\"ReqExp\":30,\"AttackMin\":5,\"AttackMax\":8,\"HP\":60,\"Defense\":2,\"CritRate\":1}]");
			BattleWorld.Character["lastClearExp"] = 5;
			BattleWorld.EnterLobby();
			// The stamina the item inventory brings, and no stage's cost previewed yet in this session.
			GameHarness.Run(InventoryDataHandler.Instance.LoadItemInventoryData());
			GameInformation.PlayerRequiredStamina = 0;

			// A start after an earlier run (which left the stage at the gate's) takes the gate's 5 stamina.
			GameInformation.StageAvailable = 3000;
			int stamina = (int)BattleWorld.Character["stamina"];
			ChaosGateStartScreen gate = (ChaosGateStartScreen)UIScreenManager.Instance.Show("ChaosGateStartPanel");
			gate.OnStart();
			Assert.True(EngineHost.RunUntil(() => BattleWorld.Scene == "Forest" && GeneratorParent.forestGenerator.entranceComplete
				&& GeneratorParent.forestGenerator.AllEnemyPool.Exists(IsSlimeOut), 1500), "the chaos gate did not start");
			Assert.Equal("ChaosGate", ForestGenerator.GetForestType(GameInformation.StageAvailable));
			Assert.Equal(stamina - 5, (int)BattleWorld.Character["stamina"]);
			Assert.True(EngineHost.RunUntil(() =>
			{
				GameObject slime = GeneratorParent.forestGenerator.AllEnemyPool.Find(IsSlimeOut);
				if (slime != null)
					BattleWorld.Strike(slime.transform.GetChild(0).GetComponent<EnemyControlEvent>());
				return Singleton<ChaosGateData>.Instance.m_nCurChaosKill > 0;
			}, 60), "the monster did not fall");
			int points = Singleton<ChaosGateData>.Instance.m_nChaosGatePoint;
			Assert.True(points > 0);
			// A run that reached the first wave (five kills) gets the first wave's row of the shipped table, its gold.
			Singleton<ChaosGateData>.Instance.m_nCurChaosKill = 5;
			int gold = (int)BattleWorld.Character["gold"];

			PlayerController.playerController.GetComponent<PlayerControlEvent>().PlayerTakeDamage(10000, true);
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("ChaosGateClearPanel") != null, 300), "the run did not end");
			EngineHost.RunFrames(10);
			Assert.Equal(points, (int)BattleWorld.Character["chaosPoint"]);
			Assert.Equal(1, Singleton<ChaosGateData>.Instance.m_nReachWave);
			ChaosGateData.tagRewardsInfo reward = Assert.Single(Singleton<ChaosGateData>.Instance.m_listRewards);
			Assert.Equal("Gold", reward.strName);
			Assert.Equal(gold + reward.nNum, (int)BattleWorld.Character["gold"]);
			Assert.False(Singleton<ChaosGateData>.Instance.m_bLuluSpawn);
			Assert.True(EngineHost.RunUntil(() => (int)BattleWorld.Character["companions"][0]["CurExp"] == 25, 300), "the companion got no exp");

			// Back in the lobby (which reports the gate again with no points), the best stays and the ranking shows it.
			GameInformation.ToLobby = true;
			SceneManager.LoadScene("LoadingScreen");
			Assert.True(EngineHost.RunUntil(() => BattleWorld.Scene == "Lobby", 1500), "the lobby did not load");
			EngineHost.RunFrames(10);
			Assert.Equal(points, (int)BattleWorld.Character["chaosPoint"]);
			// The lobby's report of the same run is no new run: nothing more is given.
			Assert.Equal(gold + reward.nNum, (int)BattleWorld.Character["gold"]);
			Assert.Single(Singleton<ChaosGateData>.Instance.m_listRewards);
			Assert.Equal(points.ToString(), Singleton<ChaosGateData>.Instance.m_tPlayerData.strPoint);
			Assert.Contains(Singleton<ChaosGateData>.Instance.m_arrTotalPlayerData,
				p => p.strID == GameInformation.FinalUsername && p.strPoint == points.ToString());

			// A second run that reaches no wave: its clear panel lists its own rewards, none (not the first run's gold).
			((ChaosGateStartScreen)UIScreenManager.Instance.Show("ChaosGateStartPanel")).OnStart();
			Assert.True(EngineHost.RunUntil(() => BattleWorld.Scene == "Forest" && GeneratorParent.forestGenerator.entranceComplete, 1500), "the second run did not start");
			PlayerController.playerController.GetComponent<PlayerControlEvent>().PlayerTakeDamage(10000, true);
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("ChaosGateClearPanel") != null, 300), "the second run did not end");
			EngineHost.RunFrames(10);
			Assert.Empty(Singleton<ChaosGateData>.Instance.m_listRewards);
		}

		// A run whose last monster falls ends on the clear panel too: it reports its wave (the rewards) before the panel
		// gives the companions the run's exp, not an earlier stage clear's.
		[Fact]
		public void AChaosGateRunClearedOfItsMonstersReportsItsWave()
		{
			BattleWorld.Login();
			BattleWorld.Character["companions"] = JsonNode.Parse("[{\"CompanionID\":50,\"Companion\":\"Cave Orc\",\"Grade\":\"ONESTAR\",\"CompanionType\":\"Fighter\","
				+ "\"StatusPvM\":\"EQUIPPED\",\"StatusPvP\":\"UNEQUIPPED\",\"teamIndex\":0,\"Level\":1,\"CurExp\":10,\"ReqExp\":100,\"AttackMin\":5,\"AttackMax\":8,\"HP\":60,\"Defense\":2,\"CritRate\":1}]");
			BattleWorld.Character["lastClearExp"] = 47;
			BattleWorld.EnterLobby();
			// The stamina the item inventory brings.
			GameHarness.Run(InventoryDataHandler.Instance.LoadItemInventoryData());
			((ChaosGateStartScreen)UIScreenManager.Instance.Show("ChaosGateStartPanel")).OnStart();
			Assert.True(EngineHost.RunUntil(() => BattleWorld.Scene == "Forest" && GeneratorParent.forestGenerator.entranceComplete, 1500), "the chaos gate did not start");

			// Fifteen monsters felled, the last of the stage's: three waves.
			Singleton<ChaosGateData>.Instance.m_nCurChaosKill = 15;
			GameInformation.MonsterNeedToKill = 0;
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("ChaosGateClearPanel") != null, 300), "the run did not end");
			EngineHost.RunFrames(10);
			Assert.Equal(3, Singleton<ChaosGateData>.Instance.m_nReachWave);
			Assert.Equal(3, Singleton<ChaosGateData>.Instance.m_listRewards.Count);
			Assert.True(EngineHost.RunUntil(() => (int)BattleWorld.Character["companions"][0]["CurExp"] != 10, 300), "the companion got no exp");
			Assert.Equal(55, (int)BattleWorld.Character["companions"][0]["CurExp"]);
		}

		// A start with less stamina than the gate takes is refused: the start panel stays and the stamina too.
		[Fact]
		public void TheChaosGateRefusesAStartShortOfStamina()
		{
			BattleWorld.Login();
			BattleWorld.Character["stamina"] = 3;
			BattleWorld.EnterLobby();
			GameInformation.StageAvailable = 3000;
			((ChaosGateStartScreen)UIScreenManager.Instance.Show("ChaosGateStartPanel")).OnStart();
			EngineHost.RunFrames(60);
			Assert.Equal("Lobby", BattleWorld.Scene);
			Assert.Equal(3, (int)BattleWorld.Character["stamina"]);
		}

		// The older stamina request (with the hashed code) answered but refused (the stand-in knows no such path: "-1") starts no stage.
		[Fact]
		public void TheChaosGatesOlderStaminaCheckStartsNoRefusedStage()
		{
			BattleWorld.Login();
			BattleWorld.EnterLobby();
			ChaosGateStartScreen gate = (ChaosGateStartScreen)UIScreenManager.Instance.Show("ChaosGateStartPanel");
			GameHarness.Run(gate.OLD_CheckStamina());
			EngineHost.RunFrames(60);
			Assert.Equal("Lobby", BattleWorld.Scene);
		}

		// The first start after a world map stage (stage 13, 9 stamina, left as the stage) takes the gate's 5 stamina.
		[Fact]
		public void TheChaosGatesFirstStartAfterAStageTakesTheGatesStamina()
		{
			BattleWorld.Login();
			BattleWorld.EnterLobby();
			// The stamina the item inventory brings.
			GameHarness.Run(InventoryDataHandler.Instance.LoadItemInventoryData());
			GameInformation.StageAvailable = 12;
			int stamina = (int)BattleWorld.Character["stamina"];
			((ChaosGateStartScreen)UIScreenManager.Instance.Show("ChaosGateStartPanel")).OnStart();
			Assert.True(EngineHost.RunUntil(() => BattleWorld.Scene != "Lobby", 300), "the chaos gate did not start");
			Assert.Equal(stamina - 5, (int)BattleWorld.Character["stamina"]);
		}

		// A gate start takes on the client too the gate's 5 stamina the server takes, whatever stage was previewed
		// before (the first area's fourth, 6), so the stamina timer's next save sends the server's count.
		[Fact]
		public void TheChaosGatesStartTakesTheStaminaOnTheClientToo()
		{
			BattleWorld.Login();
			BattleWorld.EnterLobby();
			// The stamina the item inventory brings.
			GameHarness.Run(InventoryDataHandler.Instance.LoadItemInventoryData());
			GameHarness.Run(InitializeData.Instance.InitializeWorldMapLootData(3));
			Assert.Equal(6, GameInformation.PlayerRequiredStamina);
			((ChaosGateStartScreen)UIScreenManager.Instance.Show("ChaosGateStartPanel")).OnStart();
			Assert.True(EngineHost.RunUntil(() => BattleWorld.Scene != "Lobby", 300), "the chaos gate did not start");
			Assert.Equal(15, (int)BattleWorld.Character["stamina"]);
			Assert.Equal(15, GameInformation.PlayerStamina);
		}

		// The Chaos Gate start panel's top 100 and all tabs tapped before the lobby's ranking has come show no rows; tapped once it
		// has come, they list it.
		[Fact]
		public void TheChaosGatesRankingTabsTappedBeforeTheRankingCameListItOnceItCame()
		{
			BattleWorld.Login();
			BattleWorld.EnterLobby(0);
			ChaosGateStartScreen gate = (ChaosGateStartScreen)UIScreenManager.Instance.Show("ChaosGateStartPanel");
			Assert.Null(Singleton<ChaosGateData>.Instance.m_arrTotalPlayerData);

			gate.OnClickRank(1);
			gate.OnClickRank(2);
			Assert.Equal(0, gate.m_pNormalContent.transform.childCount);
			Assert.Equal(0, gate.m_pTotalNormalContent.transform.childCount);

			Assert.True(EngineHost.RunUntil(() => Singleton<ChaosGateData>.Instance.m_arrTotalPlayerData != null, 300), "the ranking did not come");
			gate.OnClickRank(1);
			gate.OnClickRank(2);
			ChaosGateData.tagPlayerData[] ranking = Singleton<ChaosGateData>.Instance.m_arrTotalPlayerData;
			Assert.Equal(ranking.Length, gate.m_pTotalNormalContent.transform.childCount);
			Assert.Equal(ranking[0].strID, gate.m_pNormalContent.transform.GetChild(0).Find("PlayerName").GetComponent<Text>().text);
		}

		// The Chaos Gate's own lobby is left by its back button: the panel closes and the loading screen goes back to the Lobby.
		[Fact]
		public void TheChaosGatesBackButtonLeadsBackToTheLobby()
		{
			BattleWorld.Login();
			BattleWorld.EnterLobby();
			UnityEngine.Object.FindObjectOfType<ChaosGateEntrance>().OnClick();
			Assert.True(EngineHost.RunUntil(() => BattleWorld.Scene == "ChaosGate" && UIScreenManager.Instance.GetActiveScreen("ChaosGateStartPanel") != null, 300), "the chaos gate did not open");

			UIScreenManager.Instance.GetActiveScreen("ChaosGateStartPanel").OnBack();
			UnityEngine.Object.FindObjectOfType<TestBackbutton>().OnReturnUpdate();
			Assert.True(EngineHost.RunUntil(() => BattleWorld.Scene == "Lobby", 1500), "the lobby did not load");
		}

		// The town's production portal (the player walks into it) offers the mine; a character of level 10 goes through the
		// loading screen (which loads the skills) into the mine, whose HUD shows the mine's channel.
		[Fact]
		public void TheProductionPortalTakesTheCharacterIntoTheMine()
		{
			BattleWorld.Login();
			BattleWorld.Character["level"] = 10;
			BattleWorld.EnterLobby();

			OpenPortalWindow.OpenProductionPortal(GameObject.FindWithTag("Player"));
			((PortalWindow)UIScreenManager.Instance.GetActiveScreen("PortalPanel")).OnMiningButtonClick();

			Assert.True(EngineHost.RunUntil(() => BattleWorld.Scene == "Mine", 1500), "the mine did not load");
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("MinePanel") != null, 300), "the mine's HUD did not show");
			Assert.Contains("MineChannel", GameInformation.channelToConnect);
			Assert.False(ProductionManager.Jungle);
			// The production skills, whose levels pick the mine's tool, were loaded on the way in.
			Assert.Equal(8, SkillsDataHandler.Instance.ProductionSkillsSlotList.Count);

			// The start button mines round after round through the player's one gauge, with the pickaxe's effect beside the player; the
			// server stores the finds.
			EngineHost.RunFrames(60);
			UnityEngine.Object.FindObjectOfType<ProductionStart>().ProductionStatButtonClick();
			Assert.True(EngineHost.RunUntil(() => ProductionManager.ProductionCount >= 2, 3000), "the mine's rounds found nothing");
			Assert.Equal(ProductionManager.ProductionCount, (int)BattleWorld.Character["mineCount"]);
			Assert.Equal(ProductionManager.ProductionCount, System.Linq.Enumerable.Sum(BattleWorld.Character["materials"].AsArray(), m => (int)m["Count"]));
			Assert.Single(UnityEngine.Object.FindObjectsOfType<PRODUCTION.MiningProduction>());
			Assert.Equal(ProductionEffectAnimation.EffectKinds.None, Assert.Single(ProductionEffectAnimation.Get.m_OtherEffectKinds));
		}

		// A player whose agility makes its dodge certain (agility / 4.5 percent: 450 and more) dodges a slime's strike and keeps its HP.
		[Fact]
		public void AnAgilePlayerDodgesAMonstersStrike()
		{
			BattleWorld.Login();
			BattleWorld.EnterLobby();
			BattleWorld.ToWorldMap();
			EnemyDamage strike = FirstStagesSlime().GetComponentInChildren<EnemyDamage>();
			GameInformation.Agility = 1000;
			float hp = GameInformation.CurHp;

			Collider body = PlayerController.playerController.GetComponent<Collider>();
			typeof(EnemyDamage).GetMethod("OnTriggerEnter", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(strike, new object[] { body });
			strike.OnTriggerExit(body);
			EngineHost.RunFrames(5);
			Assert.Equal(hp, GameInformation.CurHp);
		}
	}
}
