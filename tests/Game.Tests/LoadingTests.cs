using System.IO;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	public class LoadingTests
	{
		static JsonObject Character(int slot)
		{
			foreach (JsonNode account in (JsonArray)GameHarness.Server.Store["accounts"])
				if (account["uuid"].ToString() == GameInformation.UserUniqueID)
					return (JsonObject)account["chars"][slot];
			return null;
		}

		// A new install (no character played last, so the male shows first) logged in at the title's character select.
		static void ToCharacterSelect()
		{
			GameHarness.Begin();
			File.Delete(Path.Combine(Application.persistentDataPath, "GameAgre.skip"));
			GameInformation.CharacterPlayer = 0;
			// The title's bundles, downloaded once a run (they stay in AssetBundleLoader).
			if (AssetBundleLoader.Instance.dictAssetBundleRef.Count == 0)
			{
				Program.Root<AssetManager>();
				Assert.True(EngineHost.RunUntil(() => AssetBundleLoader.Instance.dictAssetBundleRef.Count > 0 && !GameInformation.AssetLoading, 1000));
			}
			// The title (with the character select on first entry), the loading screen and the lobby, as the start builds them.
			Program.RegisterScenes();
			Program.RegisterPrefabs();
			SceneManager.LoadScene("TitleScreenVersion2");
			EngineHost.Frame();
			GameHarness.Login();
		}

		// The loading screen's account load: a character who has played before (level 7, saved gold, gems, bag sizes, past the
		// tutorial) is chosen at the character select and enters the lobby holding what the server keeps for it.
		[Fact]
		public void AReturningCharacterEntersTheLobbyWithItsSavedState()
		{
			ToCharacterSelect();
			JsonObject male = Character(0);
			male["level"] = 7;
			male["gold"] = 12345;
			male["gem"] = 67;
			male["exp"] = 890;
			male["str"] = 21;
			male["unlock"]["weapon"] = 36;
			male["unlock"]["accessory"] = 28;
			male["unlock"]["costume"] = 44;
			// The tutorial's last reward claimed (TutorialScreen: ClaimTutorialReward(10)).
			male["tutorial"] = 10;
			GameHarness.Run(AccountLogin.Instance.CharacterData());
			EngineHost.RunFrames(5);

			Object.FindObjectOfType<Character_Button>().StartPlay();

			Assert.True(EngineHost.RunUntil(() => SceneManager.GetActiveScene().name == "Lobby", 3000), "the lobby did not load: " + SceneManager.GetActiveScene().name);
			Assert.Equal(7, GameInformation.PlayerLevel);
			Assert.Equal(21, GameInformation.BaseStrength);
			Assert.Equal(12345, GameInformation.PlayerGold);
			Assert.Equal(67, GameInformation.PlayerGem);
			Assert.Equal(890, GameInformation.Expirience);
			Assert.Equal(36, GameInformation.Weapon_UnlockInventory_Count);
			Assert.Equal(28, GameInformation.Accessory_UnlockInventory_Count);
			Assert.Equal(44, GameInformation.Costum_UnlockInventory_Count);
			Assert.True(GameInformation.IsInventoryTutorialDone);
			Assert.True(GameInformation.IsAccountTutorialDone);
			EngineHost.RunFrames(10);
			Assert.NotNull(Object.FindObjectOfType<LobbyHUDScreen_Normal>());
		}

		// A new character's first play goes through the loading screen to the intro; its character status comes back only after
		// the bar is full (the requests held, as while the session id is renewed), and the intro still loads.
		[Fact]
		public void ALateCharacterStatusStillLeadsToTheIntro()
		{
			ToCharacterSelect();
			GameHarness.Run(AccountLogin.Instance.CharacterData());
			EngineHost.RunFrames(5);

			Object.FindObjectOfType<Character_Button>().StartPlay();
			Assert.True(EngineHost.RunUntil(() => SceneManager.GetActiveScene().name == "LoadingScreen", 3000), "the loading screen did not load");
			WWWUtility.m_bUUIDChange = true;
			EngineHost.RunFrames(400);
			WWWUtility.m_bUUIDChange = false;

			Assert.True(EngineHost.RunUntil(() => SceneManager.GetActiveScene().name == "Intro", 300), "the intro did not load: " + SceneManager.GetActiveScene().name);
		}
	}
}
