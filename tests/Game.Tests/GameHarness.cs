using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Text.Json.Nodes;
using GameServerStandIn;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	// Runs the game's code as the engine would: one game-server stand-in for the test run, a fresh
	// object world per test, and coroutines driven by the stand-in's frame loop.
	public static class GameHarness
	{
		static GameServer s_Server;
		static int s_Accounts;

		// The game-server stand-in of this run (its Store holds what the client saved).
		public static GameServer Server
		{
			get { return s_Server; }
		}

		public static void Begin()
		{
			if (s_Server == null)
			{
				string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
				Directory.CreateDirectory(dir);
				Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS_FILE", Path.Combine(dir, "prefs.json"));
				Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
				s_Server = GameServer.Start(0);
			}
			// What an earlier test cut off (requests in flight, a Photon room) doesn't carry over.
			CustomUtility.g_setURL.Clear();
			WWWUtility.m_bUUIDChange = false;
			typeof(WWWUtility).GetField("CoroutineCount", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
			GameInformation.channelToConnect = "Channel1";
			// Nor a scene it was about to load: the loading screen goes where the first destination flag set says (LoadingFirstHandler),
			// and a test that ends on a tap that sets one (CompanionPremiumInfo.OnGoButtonClick: ToWorldMap) would send the next one there.
			GameInformation.ToIntro = GameInformation.ToLobby = GameInformation.ToWorldMap = GameInformation.ToForest = false;
			GameInformation.ToBoss = GameInformation.ToProduction = GameInformation.ToGuildWar = false;
			ArenaStaticData.ToArenaLobby = ArenaStaticData.ToArenaField = false;
			// Nor the furthest stage its player reached (CompanionTests sets it; a stage clear counts it on only from the stage played).
			GameInformation.ChangeStageAvail = 0;
			// Nor the PvE team it summoned into (a new run's is empty: the next account's companion load finds no such companion).
			PetPVEEquipmentDataHandler.Reset();
			// Nor the companions it loaded (a new run loads the next account's, with their teams).
			typeof(PetInventoryDataHandler).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			// Nor the potions it took to the stage (a new run's potion slots are empty: the world map's list fills them).
			typeof(EquipmentDataHandlerVer2).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			// Nor the bag it loaded (a new run loads the next account's items, which the world map's potion list shows).
			typeof(InventoryDataHandler).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			PhotonNetwork.Disconnect();
			EngineHost.Reset();
			EngineHost.ServerBaseUrl = s_Server.BaseUrl;
		}

		// The character's bag sizes (its stored unlock counts), which the loading screen reads on entering the game; for tests
		// that skip it.
		public static void BagSizes(JsonNode character)
		{
			JsonNode unlock = character["unlock"];
			GameInformation.Weapon_UnlockInventory_Count = (int)unlock["weapon"];
			GameInformation.Armor_UnlockInventory_Count = (int)unlock["armor"];
			GameInformation.Accessory_UnlockInventory_Count = (int)unlock["accessory"];
			GameInformation.Consumables_UnlockInventory_Count = (int)unlock["consumable"];
			GameInformation.Material_UnlockInventory_Count = (int)unlock["material"];
			GameInformation.Costum_UnlockInventory_Count = (int)unlock["costume"];
			GameInformation.Companion_UnlockInventory_Count = (int)unlock["companion"];
		}

		// Runs a coroutine on the game's own coroutine host until it ends.
		public static void Run(IEnumerator routine, int maxFrames = 3000)
		{
			bool done = false;
			CoroutineHandler.Instance.StartCoroutine(Wrap(routine, () => done = true));
			Assert.True(EngineHost.RunUntil(() => done, maxFrames), "the coroutine did not end");
		}

		static IEnumerator Wrap(IEnumerator routine, Action end)
		{
			yield return CoroutineHandler.Instance.StartCoroutine(routine);
			end();
		}

		// A new guest account, logged in through the game's own login code.
		public static string Login()
		{
			string id = "test-device-" + (++s_Accounts) + "-" + Environment.ProcessId;
			Run(ServerFunction.Login.CheckLogin(id, "Guest", "Tester" + s_Accounts + "_", "Guest_Email"));
			// Its two characters as the character select's name panel names them.
			foreach (JsonNode account in (JsonArray)s_Server.Store["accounts"])
				if ((string)account["emailid"] == id)
					foreach (JsonNode character in (JsonArray)account["chars"])
						character["name"] = "Tester" + s_Accounts + "_" + ((int)character["slot"] == 0 ? "" : "2");
			return id;
		}
	}
}
