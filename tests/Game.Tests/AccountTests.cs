using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	// The scenes the account and reward jobs pass through, built as start/Program.cs builds them, and the steps
	// from the title to the lobby that the game itself takes.
	internal static class AccountFlow
	{
		// A fresh world showing the title, the bundles downloaded (once a run: they stay in AssetBundleLoader).
		public static void Title()
		{
			GameHarness.Begin();
			// Requests that the reset cut off in the last test stay registered as in flight; a new run of the game has none.
			CustomUtility.g_setURL.Clear();
			typeof(WWWUtility).GetField("CoroutineCount", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 0);
			WWWUtility.m_bUUIDChange = false;
			GameInformation.isFromTitleScreen = true;
			GameInformation.channelToConnect = "Channel1";
			// Nor is it connected to a Photon room.
			PhotonNetwork.Disconnect();
			if (AssetBundleLoader.Instance.dictAssetBundleRef.Count == 0)
			{
				Program.Root<AssetManager>();
				Assert.True(EngineHost.RunUntil(() => AssetBundleLoader.Instance.dictAssetBundleRef.Count > 0 && !GameInformation.AssetLoading, 1000));
			}
			// Registered again for each test (other areas' tests may override a registration for their own).
			Program.RegisterScenes();
			Program.RegisterPrefabs();
			SceneManager.LoadScene("TitleScreenVersion2");
			EngineHost.Frame();
		}

		public static string Scene
		{
			get { return SceneManager.GetActiveScene().name; }
		}

		public static bool RunUntilScene(string name, int maxFrames = 3000)
		{
			return EngineHost.RunUntil(() => Scene == name, maxFrames);
		}

		// The logged-in account's record on the game server (none while a request in flight changes the accounts: a wait reads it
		// again on the next frame).
		public static JsonObject Account
		{
			get
			{
				try
				{
					foreach (JsonNode a in (JsonArray)GameHarness.Server.Store["accounts"])
						if (a["uuid"].ToString() == GameInformation.UserUniqueID)
							return (JsonObject)a;
				}
				catch (InvalidOperationException)
				{
				}
				return null;
			}
		}

		public static JsonObject Character(int slot)
		{
			return (JsonObject)Account["chars"][slot];
		}

		// Title, a new guest account, and its characters loaded into the character select (as AccountLogin.CheckLogin
		// goes on after the server's login); edit changes the account's stored characters first.
		public static void CharacterSelect(Action edit = null)
		{
			// A new install: no character played last (Skip.SaveLastCharGen), so the male shows first.
			File.Delete(Path.Combine(Application.persistentDataPath, "GameAgre.skip"));
			GameInformation.CharacterPlayer = 0;
			GameInformation.SwordsmanCount = 0;
			Title();
			GameHarness.Login();
			if (edit != null)
				edit();
			GameHarness.Run(AccountLogin.Instance.CharacterData());
			EngineHost.RunFrames(5);
		}

		// The tutorial as done (the game keeps it in GameInformation once the tutorial steps end).
		public static void TutorialDone(bool done)
		{
			GameInformation.IsLobbyFirstTutorialDone = done;
			GameInformation.IsForestTutorialDones = done;
			GameInformation.IsForestTutorialRewardsDone = done;
			GameInformation.IsLobbySecondTutorialDone = done;
			GameInformation.IsUpgradeEquipmentTutorialDone = done;
			GameInformation.IsInventoryTutorialDone = done;
			GameInformation.IsCompanionEquipTutorialDone = done;
			GameInformation.IsCompanionStrengthenTutorialDone = done;
			GameInformation.isCompanionEvolveTutorialDone = done;
			GameInformation.IsSkillTutorialDone = done;
			GameInformation.IsAccountTutorialDone = done;
			GameInformation.IsTutorialDisconnect = false;
		}

		// From the character select into the lobby with the male character, who has played before (level 2).
		public static void Lobby(Action edit = null, Action atCharacterSelect = null)
		{
			CharacterSelect(() =>
			{
				Character(0)["level"] = 2;
				// The tutorial step the server keeps (Update_TutorialDone), read back on entering.
				Character(0)["tutorial"] = GameInformation.IsAccountTutorialDone ? 10 : GameInformation.IsForestTutorialDones ? 2 : 0;
				if (edit != null)
					edit();
			});
			if (atCharacterSelect != null)
				atCharacterSelect();
			UnityEngine.Object.FindObjectOfType<Character_Button>().StartPlay();
			Assert.True(RunUntilScene("Lobby"), "the lobby did not load");
			EngineHost.RunFrames(30);
		}
	}

	public class AccountTests
	{
		static string SavedTerms
		{
			get { return Path.Combine(Application.persistentDataPath, "GameAgre.skip"); }
		}

		// A first start of the game (no saved terms): the title asks for the terms once the download has ended.
		static Agreement TermsOnFirstStart(out TitleScreen_RenriRo title)
		{
			File.Delete(SavedTerms);
			GameInformation.IsAgreementDone = false;
			AccountFlow.Title();
			title = UnityEngine.Object.FindObjectOfType<TitleScreen_RenriRo>();
			EngineHost.RunFrames(2);
			return title.agreement.GetComponent<Agreement>();
		}

		// The terms show on the first start; accepting them is saved, so the next start doesn't ask.
		[Fact]
		public void AcceptedTermsAreNotAskedAgain()
		{
			TitleScreen_RenriRo title;
			Agreement agreement = TermsOnFirstStart(out title);
			Assert.True(agreement.gameObject.activeSelf);

			agreement.m_Login_Toggle.isOn = true;
			agreement.OnAcceptButtonClick();

			Assert.True(GameInformation.IsAgreementDone);
			Assert.False(agreement.gameObject.activeSelf);

			// The next start of the game.
			GameInformation.IsAgreementDone = false;
			AccountFlow.Title();
			title = UnityEngine.Object.FindObjectOfType<TitleScreen_RenriRo>();
			EngineHost.RunFrames(2);
			Assert.True(GameInformation.IsAgreementDone);
			Assert.False(title.agreement.activeSelf);
		}

		[Fact]
		public void TermsAreNotAcceptedWithoutTheToggle()
		{
			Agreement agreement = TermsOnFirstStart(out _);

			agreement.m_Login_Toggle.isOn = false;
			agreement.OnAcceptButtonClick();

			Assert.False(GameInformation.IsAgreementDone);
			Assert.True(agreement.gameObject.activeSelf);
			Assert.True(agreement.Warning.activeSelf);
			Assert.False(File.Exists(SavedTerms));
		}

		// The session id rotates every 100 s, and the requests after it go out with the new one.
		[Fact]
		public void SessionIdRotatesAndLaterRequestsUseTheNewOne()
		{
			AccountFlow.Title();
			GameHarness.Login();
			string first = GameInformation.UserUniqueID;

			Assert.True(EngineHost.RunUntil(() => GameInformation.UserUniqueID != first, 3300), "the uuid did not change");
			Assert.Equal(AccountFlow.Account["uuid"].ToString(), GameInformation.UserUniqueID);

			GameInformation.MaleName = string.Empty;
			GameHarness.Run(AccountLogin.Instance.LoadCharactersData(), 300);
			Assert.Equal(AccountFlow.Character(0)["name"].ToString(), GameInformation.MaleName);
		}

		// A request built while the uuid changes (its form holds the old one; WWWUtility holds it until the change
		// is done) is answered after the change, not refused.
		[Fact]
		public void ARequestHeldByTheUuidChangeIsAnswered()
		{
			AccountFlow.Title();
			GameHarness.Login();
			string first = GameInformation.UserUniqueID;

			CoroutineHandler.Instance.StartCoroutine(new WWWUtility().UUIDChange());
			GameInformation.MaleName = string.Empty;
			GameHarness.Run(AccountLogin.Instance.LoadCharactersData(), 300);
			Assert.NotEqual(first, GameInformation.UserUniqueID);
			Assert.Equal(AccountFlow.Character(0)["name"].ToString(), GameInformation.MaleName);
		}

		// A request that fails on the network (the server unreachable for a moment) is sent again after a pause: the caller
		// waits for its answer, and the url is free again for the next request.
		[Fact]
		public void ARequestThatFailsOnTheNetworkIsSentAgain()
		{
			AccountFlow.Title();
			GameHarness.Login();
			bool done = false;
			IEnumerator Load()
			{
				yield return AccountLogin.Instance.StartCoroutine(AccountLogin.Instance.LoadCharactersData());
				done = true;
			}

			GameInformation.MaleName = string.Empty;
			EngineHost.ServerBaseUrl = "http://127.0.0.1:1";
			try
			{
				CoroutineHandler.Instance.StartCoroutine(Load());
				EngineHost.RunFrames(2);
			}
			finally
			{
				EngineHost.ServerBaseUrl = GameHarness.Server.BaseUrl;
			}

			Assert.True(EngineHost.RunUntil(() => done, 300), "the characters' load did not end");
			Assert.Equal(AccountFlow.Character(0)["name"].ToString(), GameInformation.MaleName);
			Assert.Empty(CustomUtility.g_setURL);
		}

		// The character select shows both characters as the server keeps them, with the equipped weapon in the attack (10 from
		// the strength, and the weapon's).
		[Fact]
		public void CharacterSelectShowsTheStoredCharacters()
		{
			AccountFlow.CharacterSelect(() =>
			{
				AccountFlow.Character(1)["level"] = 7;
				AccountFlow.Character(0)["weapons"] = new JsonArray(new JsonObject
				{
					["InventoryID"] = 1, ["EquipmentType"] = "WEAPON", ["Equipment_Name"] = "Iron Sword",
					["Attack_Min"] = 10, ["Attack_Max"] = 20, ["Status"] = "EQUIPPED",
				});
			});

			Assert.Equal(AccountFlow.Character(0)["name"].ToString(), GameInformation.MaleName);
			Assert.Equal(AccountFlow.Character(1)["name"].ToString(), GameInformation.FemaleName);
			Assert.Equal(7, GameInformation.FemalePlayerLevel);
			Assert.Equal("Iron Sword", AccountLogin.Instance.swordsmanMaleSword);
			Assert.Equal("Training Sword", AccountLogin.Instance.swordsmanFemaleSword);
			Assert.InRange(GameInformation.CharSelAtk[0], 20, 29);
			Assert.InRange(GameInformation.CharSelAtk[1], 15, 17);
			Assert.Equal(GameInformation.MaleName, Character_Generator.CharGen.characterName.GetComponent<Text>().text);
		}

		// On a game server started again: its store is kept in its file, so the same login finds its character as it was
		// left; a server on another file has no such account (the character has no name yet).
		[Fact]
		public void AGameServerStartedAgainKeepsTheCharacters()
		{
			string folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
			string file = Path.Combine(folder, "store-" + Guid.NewGuid().ToString("N") + ".json");
			string id = "restart-device-" + Guid.NewGuid().ToString("N");
			AccountFlow.Title();
			try
			{
				using (GameServerStandIn.GameServer first = GameServerStandIn.GameServer.Start(0, file))
				{
					EngineHost.ServerBaseUrl = first.BaseUrl;
					GameHarness.Run(ServerFunction.Login.CheckLogin(id, "Guest", "Keeper", "Guest_Email"));
					foreach (JsonNode account in (JsonArray)first.Store["accounts"])
						if ((string)account["emailid"] == id)
						{
							account["chars"][0]["name"] = "Keeper";
							account["chars"][0]["level"] = 3;
						}
					GameHarness.Run(AccountLogin.Instance.CharacterData());
				}
				foreach (string store in new[] { file, file + ".other" })
				{
					using (GameServerStandIn.GameServer again = GameServerStandIn.GameServer.Start(0, store))
					{
						EngineHost.ServerBaseUrl = again.BaseUrl;
						GameInformation.MaleName = string.Empty;
						GameInformation.MalePlayerLevel = 0;
						GameHarness.Run(ServerFunction.Login.CheckLogin(id, "Guest", "Keeper", "Guest_Email"));
						GameHarness.Run(AccountLogin.Instance.CharacterData());
					}
					Assert.Equal(store == file ? "Keeper" : string.Empty, GameInformation.MaleName);
					Assert.Equal(store == file ? 3 : 0, GameInformation.MalePlayerLevel);
				}
			}
			finally
			{
				EngineHost.ServerBaseUrl = GameHarness.Server.BaseUrl;
			}
		}

		// Choosing the female character and starting: the server plays her, and her first game starts with the intro.
		[Fact]
		public void StartPlayEntersTheGameWithTheChosenCharacter()
		{
			AccountFlow.CharacterSelect();
			UnityEngine.Object.FindObjectOfType<Character_Arrow>().RightArrow();
			Assert.Equal(1, GameInformation.CharacterPlayer);
			Assert.Equal(GameInformation.FemaleName, Character_Generator.CharGen.characterName.GetComponent<Text>().text);

			UnityEngine.Object.FindObjectOfType<Character_Button>().StartPlay();

			Assert.True(AccountFlow.RunUntilScene("Intro"), "the intro did not load");
			Assert.Equal(1, (int)AccountFlow.Account["slot"]);
			Assert.Equal(GameInformation.FemaleName, GameInformation.FinalUsername);
		}

		// The intro's skip button takes a new character into the lobby, with its stats and bag sizes loaded on the way.
		[Fact]
		public void SkippingTheIntroEntersTheLobbyWithTheCharacterLoaded()
		{
			AccountFlow.CharacterSelect(() => AccountFlow.Character(0)["unlock"]["consumable"] = 24);
			UnityEngine.Object.FindObjectOfType<Character_Button>().StartPlay();
			Assert.True(AccountFlow.RunUntilScene("Intro"), "the intro did not load");

			// The button's tap (OnClick is private, as the engine calls it).
			typeof(Intro_Skip).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(UnityEngine.Object.FindObjectOfType<Intro_Skip>(), null);

			Assert.True(AccountFlow.RunUntilScene("Lobby"), "the lobby did not load");
			EngineHost.RunFrames(30);
			Assert.Equal(24, GameInformation.Consumables_UnlockInventory_Count);
		}

		// Entering the game works the attack out with what the character wears (a new character's Training Sword, 5 - 8).
		[Fact]
		public void EnteringTheGameCountsTheWornWeapon()
		{
			AccountFlow.TutorialDone(true);
			AccountFlow.Lobby();

			Assert.Equal("Training Sword", EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.itemName);
			Assert.Equal(GameFormulas.Instance.PlayerMinATK(GameInformation.PlayerLevel, GameInformation.Strength, 5), GameInformation.AttackMin);
			Assert.Equal(GameFormulas.Instance.PlayerMaxATK(GameInformation.PlayerLevel, GameInformation.Strength, 8), GameInformation.AttackMax);
		}

		// Entering the game loads the furthest stage the character has reached (which the stage clear saves), and the world
		// map opens the stages up to it, not up to the stage played last.
		[Fact]
		public void TheWorldMapOpensTheStagesUpToTheFurthestReached()
		{
			AccountFlow.TutorialDone(true);
			AccountFlow.Lobby(() => AccountFlow.Character(0)["stageAvail"] = 2);
			Assert.Equal(2, GameInformation.ChangeStageAvail);
			GameInformation.StageAvailable = 0;

			UnityEngine.Object.FindObjectOfType<Portal_Normal>().PartyCheckAndGoToWorld();
			Assert.True(AccountFlow.RunUntilScene("WorldMap"), "the world map did not load");
			EngineHost.RunFrames(30);

			Transform stages = WorldMapStage.Instance.stagePanel.transform;
			Assert.Equal("worldmap gold", stages.GetChild(2).GetComponent<Image>().sprite.name);
			Assert.Equal("worldmap gray", stages.GetChild(3).GetComponent<Image>().sprite.name);
		}

		// Entering the game the other way: a character who has played before goes straight to the lobby.
		[Fact]
		public void ACharacterAboveLevelOneSkipsTheIntro()
		{
			AccountFlow.CharacterSelect(() => AccountFlow.Character(0)["level"] = 3);

			UnityEngine.Object.FindObjectOfType<Character_Button>().StartPlay();

			bool intro = false;
			Assert.True(EngineHost.RunUntil(() => { intro |= AccountFlow.Scene == "Intro"; return AccountFlow.Scene == "Lobby"; }, 3000), "the lobby did not load");
			Assert.False(intro);
			Assert.Equal(0, (int)AccountFlow.Account["slot"]);
		}

		// Start play with a character not yet made opens the name panel over the customizing screen, whose arrows pick the
		// hair and face (0 to 2, wrapping); a name another character holds is refused, a new one is saved with the look and play starts.
		[Fact]
		public void NamingANewCharacterSavesItsNameAndLook()
		{
			AccountFlow.CharacterSelect(() => AccountFlow.Character(0)["name"] = string.Empty);
			CustomizingScreen screen = CustomizingScreen.Get;
			Assert.True(screen.gameObject.activeSelf);
			UnityEngine.Object.FindObjectOfType<Character_Button>().StartPlay();
			UserNamePanel panel = UnityEngine.Object.FindObjectOfType<UserNamePanel>();
			Assert.NotNull(panel);

			screen.m_HairRightButton.onClick.Invoke();
			screen.m_FaceLaftButton.onClick.Invoke();
			panel.nameInputField.text = AccountFlow.Character(1)["name"].ToString();
			panel.OnOkButtonClick();

			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") != null, 300), "the taken name was not refused");
			Assert.Equal(string.Empty, AccountFlow.Character(0)["name"].ToString());
			string name = "Newcomer" + Environment.ProcessId;
			panel.nameInputField.text = name;
			panel.OnOkButtonClick();

			Assert.True(AccountFlow.RunUntilScene("LoadingScreen"), "play did not start");
			Assert.Equal(name, AccountFlow.Character(0)["name"].ToString());
			Assert.Equal(name, GameInformation.FinalUsername);
			Assert.Equal(1, (int)AccountFlow.Character(0)["hair"]);
			Assert.Equal(2, (int)AccountFlow.Character(0)["face"]);
		}

		static Character_Delete DeleteButton(string typedName)
		{
			Character_Delete delete = UnityEngine.Object.FindObjectOfType<Character_Delete>();
			// The panels are hidden until the button opens them.
			Panel(delete, "confirmationPanel").SetActive(false);
			Panel(delete, "DeleteConfirmationAgainPanel").SetActive(false);
			Panel(delete, "IDWrongPanel").SetActive(false);
			EngineHost.RunFrames(1);
			delete.OnAnimationClick();
			Text typed = (Text)typeof(Character_Delete).GetField("InputFieldName", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(delete);
			typed.text = typedName;
			delete.onOkClick();
			return delete;
		}

		static GameObject Panel(Character_Delete delete, string field)
		{
			return (GameObject)typeof(Character_Delete).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(delete);
		}

		// Deleting the shown character (its name typed, then confirmed again) empties its slot on the server.
		[Fact]
		public void DeletingACharacterEmptiesItsSlot()
		{
			AccountFlow.CharacterSelect(() => AccountFlow.Character(0)["level"] = 4);
			Character_Delete delete = DeleteButton(GameInformation.MaleName);
			Assert.True(Panel(delete, "DeleteConfirmationAgainPanel").activeSelf);

			delete.onAgainOkClick();
			EngineHost.RunUntil(() => GameInformation.MaleName == string.Empty, 300);

			Assert.Equal(string.Empty, GameInformation.MaleName);
			Assert.Equal(string.Empty, AccountFlow.Character(0)["name"].ToString());
			Assert.Equal(1, (int)AccountFlow.Character(0)["level"]);
			Assert.Equal(1, GameInformation.MalePlayerLevel);
			Assert.False(string.IsNullOrEmpty(AccountFlow.Character(1)["name"].ToString()));
		}

		// A name that isn't the shown character's goes to the "wrong name" panel, not to the second confirmation.
		[Fact]
		public void AWrongNameDeletesNothing()
		{
			AccountFlow.TutorialDone(true);
			AccountFlow.CharacterSelect();
			string name = GameInformation.MaleName;
			Character_Delete delete = DeleteButton(name + "x");

			Assert.True(Panel(delete, "IDWrongPanel").activeSelf);
			Assert.False(Panel(delete, "DeleteConfirmationAgainPanel").activeSelf);
			Assert.True(GameInformation.IsLobbyFirstTutorialDone);
			EngineHost.RunFrames(30);
			Assert.Equal(name, GameInformation.MaleName);
			Assert.Equal(name, AccountFlow.Character(0)["name"].ToString());
		}

		// The right name, then cancel on the second confirmation: the character keeps its tutorial progress and level.
		[Fact]
		public void CancellingTheSecondConfirmationKeepsTheCharactersProgress()
		{
			AccountFlow.TutorialDone(true);
			AccountFlow.CharacterSelect(() => AccountFlow.Character(0)["level"] = 4);
			int level = GameInformation.g_nPlayerLevel;
			Character_Delete delete = DeleteButton(GameInformation.MaleName);
			Assert.True(Panel(delete, "DeleteConfirmationAgainPanel").activeSelf);

			delete.onAgainCancelClick();

			Assert.True(GameInformation.IsLobbyFirstTutorialDone);
			Assert.True(GameInformation.IsAccountTutorialDone);
			Assert.Equal(4, level);
			Assert.Equal(level, GameInformation.g_nPlayerLevel);
		}

		static T Screen<T>(string name) where T : ActiveScreen
		{
			return UIScreenManager.Instance.GetActiveScreen(name) as T;
		}

		static LobbyHUDScreen_Normal Hud
		{
			get { return UnityEngine.Object.FindObjectOfType<LobbyHUDScreen_Normal>(); }
		}

		// Picking another channel in the lobby and confirming moves the player into that channel's room.
		[Fact]
		public void ChangingTheChannelMovesThePlayerThere()
		{
			AccountFlow.TutorialDone(true);
			AccountFlow.Lobby();
			Assert.Equal("Channel1", PhotonNetwork.room.Name);
			Hud.OnChannelSelectClick();
			EngineHost.RunFrames(30);
			CharSelChannelSlot three = Array.Find(UnityEngine.Object.FindObjectsOfType<CharSelChannelSlot>(), x => x.ChannelNumber == 3);
			// The tap's touch-down outside the chat box (ChatUI.Update) lets the lobby take it.
			ChatUI.chatUi.isAbleToTouchObject = true;
			three.SetCurrentChannel();
			Screen<DynamicYesNoConfirmationScreen>("DynamicYesNoConfirmationPanel").OnYesButtonClick();

			Assert.True(AccountFlow.RunUntilScene("LoadingScreen", 10));
			Assert.True(AccountFlow.RunUntilScene("Lobby"), "the lobby did not load again");
			EngineHost.RunUntil(() => PhotonNetwork.inRoom, 300);
			Assert.Equal("Channel3", GameInformation.channelToConnect);
			Assert.Equal("Channel3", PhotonNetwork.room.Name);
		}

		// A lobby entered in a channel numbered past nine lists that channel among the others.
		[Fact]
		public void AChannelPastNineIsListed()
		{
			AccountFlow.TutorialDone(true);
			AccountFlow.Lobby(null, () => GameInformation.channelToConnect = "Channel12");
			Assert.Equal("Channel12", PhotonNetwork.room.Name);
			Hud.OnChannelSelectClick();
			EngineHost.RunFrames(30);

			Assert.Contains(UnityEngine.Object.FindObjectsOfType<CharSelChannelSlot>(), x => x.ChannelNumber == 12);
		}

		// Going back to the character select from the settings marks the player offline and shows the characters again.
		[Fact]
		public void ReturningToTheCharacterSelectSignsTheCharacterOut()
		{
			AccountFlow.TutorialDone(true);
			AccountFlow.Lobby(() => AccountFlow.Character(0)["online"] = 1);
			Hud.OnSettingsButtonClick();
			EngineHost.RunFrames(2);

			Screen<SettingsScreen>("SettingsPanel").OnReturnToCharSelectButtonClick();

			Assert.True(AccountFlow.RunUntilScene("CharacterSelect", 600), "the character select did not load");
			EngineHost.RunFrames(10);
			Assert.Equal(0, (int)AccountFlow.Character(0)["online"]);
			Assert.Equal(GameInformation.MaleName, Character_Generator.CharGen.characterName.GetComponent<Text>().text);
		}

		// The account's first character has a Wolf in its PvE team; the second is past the tutorial.
		static void AWolfInTheFirstsTeam()
		{
			JsonObject wolf = CompanionTests.Companion(201, "Wolf");
			wolf["StatusPvM"] = "EQUIPPED";
			AccountFlow.Character(0)["companions"] = new JsonArray { wolf };
			AccountFlow.Character(1)["level"] = 2;
			AccountFlow.Character(1)["tutorial"] = 10;
		}

		// A character with a companion in its PvE team goes back to the character select; the account's other character
		// enters the Lobby with its own (empty) team, and the first, entered again, has its companion back.
		[Fact]
		public void TheOtherCharacterEntersWithItsOwnCompanionTeam()
		{
			AccountFlow.TutorialDone(true);
			AccountFlow.Lobby(AWolfInTheFirstsTeam);
			Func<int> team = () => PetPVEEquipmentDataHandler.Instance.PetEquipSlotList.FindAll(x => x.PetEquipmentSlotStatus == PetEquipmentSlot.SlotStatus.EQUIPPED && x.PetItemData.itemID == 201).Count;
			Assert.Equal(1, team());

			for (int character = 1; character >= 0; character--)
			{
				Hud.OnSettingsButtonClick();
				Screen<SettingsScreen>("SettingsPanel").OnReturnToCharSelectButtonClick();
				Assert.True(AccountFlow.RunUntilScene("CharacterSelect", 600), "the character select did not load");
				EngineHost.RunFrames(10);
				UnityEngine.Object.FindObjectOfType<Character_Arrow>().RightArrow();
				UnityEngine.Object.FindObjectOfType<Character_Button>().StartPlay();
				Assert.True(AccountFlow.RunUntilScene("Lobby"), "the lobby did not load");
				EngineHost.RunFrames(30);
				Assert.Equal(character, GameInformation.CharacterPlayer);
				Assert.Equal(1 - character, team());
			}
		}

		// Choosing the channel from the character select (its own scene, after the settings' return): the channel tapped is where the lobby is entered.
		[Fact]
		public void AChannelChosenAtTheCharacterSelectIsTheLobbysRoom()
		{
			AccountFlow.TutorialDone(true);
			AccountFlow.Lobby();
			Hud.OnSettingsButtonClick();
			Screen<SettingsScreen>("SettingsPanel").OnReturnToCharSelectButtonClick();
			Assert.True(AccountFlow.RunUntilScene("CharacterSelect", 600), "the character select did not load");
			EngineHost.RunFrames(10);
			UnityEngine.Object.FindObjectOfType<ChannelContainer>().OpenChannel();

			Array.Find(UnityEngine.Object.FindObjectsOfType<CharSelChannelSlot>(), x => x.ChannelNumber == 3).SetCurrentChannel();
			UnityEngine.Object.FindObjectOfType<Character_Button>().StartPlay();

			Assert.True(AccountFlow.RunUntilScene("Lobby"), "the lobby did not load");
			Assert.True(EngineHost.RunUntil(() => PhotonNetwork.inRoom, 300), "no channel was joined");
			Assert.Equal("Channel3", PhotonNetwork.room.Name);
		}

		// Back to the character select from the world map: the settings' disconnect is not a lost connection, so the world map joins no room again and the
		// character select is reached out of every room.
		[Fact]
		public void ReturningToTheCharacterSelectFromTheWorldMapLeavesTheRoom()
		{
			AccountFlow.TutorialDone(true);
			AccountFlow.Lobby();
			UnityEngine.Object.FindObjectOfType<Portal_Normal>().PartyCheckAndGoToWorld();
			Assert.True(AccountFlow.RunUntilScene("WorldMap"), "the world map did not load");
			EngineHost.RunFrames(30);
			UnityEngine.Object.FindObjectOfType<WorldMapHUDScreen>().OnSettingsButtonClick();

			Screen<SettingsScreen>("SettingsPanel").OnReturnToCharSelectButtonClick();

			Assert.True(AccountFlow.RunUntilScene("CharacterSelect", 600), "the character select did not load");
			EngineHost.RunFrames(10);
			Assert.False(PhotonNetwork.inRoom);
		}

		// Logging out: the title comes back and asks for a login again.
		[Fact]
		public void LoggingOutGoesBackToTheTitle()
		{
			AccountFlow.TutorialDone(true);
			AccountFlow.Lobby(() => AccountFlow.Character(0)["online"] = 1);
			Hud.OnSettingsButtonClick();
			EngineHost.RunFrames(2);

			Screen<SettingsScreen>("SettingsPanel").OnLogOutButtonClick();

			Assert.True(AccountFlow.RunUntilScene("TitleScreenVersion2", 600), "the title did not load");
			Assert.Equal(0, (int)AccountFlow.Character(0)["online"]);
			Assert.False(GameInformation.alreadyLogin);
			// The title's character select fades in again (Character_FadeOut stays on for it).
			Assert.True(GameInformation.isFromTitleScreen);
		}

		// The settings' account toggles, the character's shadow and the push messages, are saved as turned and shown so when
		// the settings open again, and after the next start.
		[Fact]
		public void TheSettingsAccountTogglesKeepTheShadowAndThePushMessages()
		{
			AccountFlow.TutorialDone(true);
			AccountFlow.Lobby();
			Hud.OnSettingsButtonClick();
			EngineHost.RunFrames(2);
			SettingsScreen settings = Screen<SettingsScreen>("SettingsPanel");
			List<AccountToggle> toggles = Program.Field<List<AccountToggle>>(settings, "AccountToggles");
			Assert.Equal(new[] { "Shadow", "PushMessage" }, toggles.ConvertAll(t => t.KeyName).ToArray());

			foreach (AccountToggle t in toggles)
			{
				t.toggle.isOn = true;
				settings.OnAgreementButtonClick(t.toggle);
			}

			Assert.True(PlayerSaveData.playerSaveData.Character_Shadow);
			Assert.False(PhotonPoolMng.SetHide);
			Assert.True(PlayerSaveData.playerSaveData.PushMessage);
			settings.OnBack();
			EngineHost.RunFrames(10);
			Hud.OnSettingsButtonClick();
			EngineHost.RunFrames(2);
			toggles = Program.Field<List<AccountToggle>>(Screen<SettingsScreen>("SettingsPanel"), "AccountToggles");
			Assert.True(toggles.TrueForAll(t => t.toggle.isOn));

			// The next start of the game (nothing read yet) reads them back: its settings show them too.
			PlayerSaveData.playerSaveData = new PlayerSaveData();
			AccountFlow.Lobby();
			Hud.OnSettingsButtonClick();
			EngineHost.RunFrames(2);
			toggles = Program.Field<List<AccountToggle>>(Screen<SettingsScreen>("SettingsPanel"), "AccountToggles");
			Assert.True(toggles.TrueForAll(t => t.toggle.isOn));
		}

		static string Coupon(string typed)
		{
			CouponLobbyOptionScreen coupon = Screen<SettingsScreen>("SettingsPanel").m_pCouponLobbyOptionScreen;
			coupon.m_pInputField.text = typed;
			coupon.OnClick();
			EngineHost.RunUntil(() => Screen<DynamicErrorScreen>("DynamicErrorPanel") != null, 300);
			DynamicErrorScreen message = Screen<DynamicErrorScreen>("DynamicErrorPanel");
			string text = message.MessageLabel.text;
			UIScreenManager.Instance.ForceHide("DynamicErrorPanel");
			return text;
		}

		// A coupon typed in the settings is taken once; its reward goes to the mailbox.
		[Fact]
		public void ACouponIsRedeemedOnce()
		{
			AccountFlow.TutorialDone(true);
			AccountFlow.Lobby();
			Hud.OnSettingsButtonClick();
			EngineHost.RunFrames(2);

			// A coupon the game issued.
			Assert.Equal("메일함을 확인해주세요", Coupon("welcome2024"));
			Assert.Equal(5000, (int)AccountFlow.Character(0)["mail"][0]["mail_reward1_Count"]);

			Assert.Equal("이미 사용한 쿠폰입니다.\n 쿠폰번호를 확인해주세요", Coupon("welcome2024"));
			Assert.Equal("잘못된 쿠폰 번호입니다.\n쿠폰 번호를 확인해주세요", Coupon("nosuch1"));
			Assert.Single((JsonArray)AccountFlow.Character(0)["mail"]);
		}

		// The equipment panel's details show the character's stats as the server keeps them. Nothing in the game loads
		// the character's own stats on entering (reported), so the character select's own loader reads them first.
		[Fact]
		public void DetailsShowTheCharacterStats()
		{
			AccountFlow.TutorialDone(true);
			AccountFlow.Lobby(() => AccountFlow.Character(0)["str"] = 12,
				() => GameHarness.Run(AccountLogin.Instance.Load_Info_and_Stats(0)));
			Hud.OnInventoryClick();
			EngineHost.RunUntil(() => Screen<EquipmentScreen>("EquipmentPanel") != null, 300);

			Screen<EquipmentScreen>("EquipmentPanel").OnDetailsButtonClick();

			PlayerDetailsScreen details = Screen<PlayerDetailsScreen>("PlayerDetailsPanel");
			Text str = (Text)typeof(PlayerDetailsScreen).GetField("strValue", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(details);
			Assert.Equal(12, GameInformation.BaseStrength);
			Assert.Equal(GameInformation.Strength.ToString(), str.text);
			Assert.Equal(2, GameInformation.PlayerLevel);
		}

		// After a logout and a login again, the account's other character enters with its own (empty) PvE team, not the
		// first one's companion.
		[Fact]
		public void AfterALogoutTheOtherCharacterEntersWithItsOwnCompanionTeam()
		{
			AccountFlow.TutorialDone(true);
			AccountFlow.Lobby(AWolfInTheFirstsTeam);
			string device = AccountFlow.Account["emailid"].ToString();
			Hud.OnSettingsButtonClick();
			EngineHost.RunFrames(2);
			Screen<SettingsScreen>("SettingsPanel").OnLogOutButtonClick();
			Assert.True(AccountFlow.RunUntilScene("TitleScreenVersion2", 600), "the title did not load");

			GameHarness.Run(ServerFunction.Login.CheckLogin(device, "Guest", "Again", "Guest_Email"));
			GameHarness.Run(AccountLogin.Instance.CharacterData());
			EngineHost.RunFrames(5);
			UnityEngine.Object.FindObjectOfType<Character_Arrow>().RightArrow();
			UnityEngine.Object.FindObjectOfType<Character_Button>().StartPlay();
			Assert.True(AccountFlow.RunUntilScene("Lobby"), "the lobby did not load");
			EngineHost.RunFrames(30);

			Assert.Equal(1, GameInformation.CharacterPlayer);
			Assert.DoesNotContain(PetPVEEquipmentDataHandler.Instance.PetEquipSlotList, x => x.PetEquipmentSlotStatus == PetEquipmentSlot.SlotStatus.EQUIPPED);
		}

		// A new character made on the empty slot plays its intro, though the slot shown before it was above level 1.
		[Fact]
		public void ANewCharacterPlaysItsIntroAfterAHigherOneWasShown()
		{
			AccountFlow.CharacterSelect(() =>
			{
				AccountFlow.Character(0)["level"] = 3;
				AccountFlow.Character(1)["name"] = string.Empty;
			});
			UnityEngine.Object.FindObjectOfType<Character_Arrow>().RightArrow();
			UnityEngine.Object.FindObjectOfType<Character_Button>().StartPlay();
			UserNamePanel panel = UnityEngine.Object.FindObjectOfType<UserNamePanel>();
			panel.nameInputField.text = "Newcomer" + Environment.ProcessId + "F";
			panel.OnOkButtonClick();

			Assert.True(AccountFlow.RunUntilScene("Intro"), "the new character's intro did not load");
		}

		// The channel picked at the character select is kept: at the next character select its list brings it back, and play
		// enters it.
		[Fact]
		public void TheChannelPickedIsKeptForTheNextCharacterSelect()
		{
			File.Delete(Path.Combine(Application.persistentDataPath, "Channel.sv"));
			AccountFlow.TutorialDone(true);
			AccountFlow.Lobby();
			for (int visit = 0; visit < 2; visit++)
			{
				Hud.OnSettingsButtonClick();
				Screen<SettingsScreen>("SettingsPanel").OnReturnToCharSelectButtonClick();
				Assert.True(AccountFlow.RunUntilScene("CharacterSelect", 600), "the character select did not load");
				EngineHost.RunFrames(10);
				UnityEngine.Object.FindObjectOfType<ChannelContainer>().OpenChannel();
				if (visit == 0)
					Array.Find(UnityEngine.Object.FindObjectsOfType<CharSelChannelSlot>(), x => x.ChannelNumber == 3).SetCurrentChannel();
				UnityEngine.Object.FindObjectOfType<Character_Button>().StartPlay();

				Assert.True(AccountFlow.RunUntilScene("Lobby"), "the lobby did not load");
				Assert.True(EngineHost.RunUntil(() => PhotonNetwork.inRoom, 300), "no channel was joined");
				Assert.Equal("Channel3", PhotonNetwork.room.Name);
			}
		}
	}
}
