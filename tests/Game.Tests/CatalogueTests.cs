using System.Reflection;
using System.Text.Json.Nodes;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	// Craft accessories: from the blacksmith NPC in the lobby the start builds, against the game-server stand-in.
	public class AccessoryCraftTests : System.IDisposable
	{
		public void Dispose()
		{
			BattleWorld.Leave();
		}

		// The lobby of a new account's male character, with ore in the bag and the blacksmith's crafting panel open (normal rank).
		static AccessoryFabrication OpenCrafting(int gold, int ironOre)
		{
			BattleWorld.Login();
			JsonObject me = BattleWorld.Character;
			me["gold"] = gold;
			me["materials"] = new JsonArray { Ore(1, "Iron Ore", 357, ironOre), Ore(2, "Mithril", 358, 5), Ore(3, "Orihalcon", 359, 5), Ore(4, "Meteorite", 360, 5) };
			GameHarness.BagSizes(BattleWorld.Character);
			BattleWorld.EnterLobby();
			// The skills the lobby's loading screen loads (the crafting panel's cost reads production skill 104).
			GameHarness.Run(ServerFunction.Skill.Load_Init_Player_Skills_Info(delegate (int slot) { }));
			new BlacksmithClickNPC_Normal().OnPointerClick();
			EngineHost.RunFrames(10);
			BlacksmithScreen blacksmith = (BlacksmithScreen)UIScreenManager.Instance.GetActiveScreen("BlacksmithPanel");
			blacksmith.OnClickAccessoryMenu();
			blacksmith.GetComponent<BlacksmithScreen_Accesory>().AccessoryAction();
			AccessoryFabrication crafting = Catalogue.WaitFor<AccessoryFabrication>("BlacksmithAccessoryFabricationPanel");
			// The rank's four material rows filled (AccessoryFabrication.OnMaterialCountSetting).
			Text[] counts = Program.Field<Text[]>(crafting, "MaterialCount");
			Assert.True(EngineHost.RunUntil(() => counts[3].text != "", 600), "the material rows were not filled");
			return crafting;
		}

		static JsonObject Ore(int id, string name, int equipmentId, int count)
		{
			return new JsonObject { ["Inventory_ID"] = id, ["Material"] = name, ["Count"] = count, ["Material_TypeID"] = 1,
				["Material_EquipmentID"] = equipmentId, ["Sell_Price"] = 1 };
		}

		static void Confirm(AccessoryFabrication crafting)
		{
			crafting.SoloMakingButtonClick();
			Catalogue.WaitFor<DynamicYesNoConfirmationScreen>("DynamicYesNoConfirmationPanel").OnYesButtonClick();
		}

		[Fact]
		public void CraftingSpendsTheRanksOreAndGoldForTheRing()
		{
			AccessoryFabrication crafting = OpenCrafting(5000, 5);
			Text[] counts = Program.Field<Text[]>(crafting, "MaterialCount");
			Assert.Equal("5/1", counts[0].text);

			Confirm(crafting);

			Assert.True(EngineHost.RunUntil(() => crafting.CreateSuccessPopUp.activeSelf, 600), "the success cards did not open");
			// The normal rank's row of the shipped table: 3000 gold and one of each ore but the meteorite, a copper ring or necklace.
			Assert.Equal(1, AccessorySuccess.ItemCount);
			Assert.StartsWith("Copper", AccessorySuccess.accessoryDatas[0].name);
			Assert.Equal(2000, GameInformation.PlayerGold);
			JsonObject me = BattleWorld.Character;
			Assert.Equal(4, (int)me["materials"][0]["Count"]);
			Assert.Equal(5, (int)me["materials"][3]["Count"]);
			Assert.Equal(AccessorySuccess.accessoryDatas[0].name, (string)me["accessories"][0]["AccessoryName"]);
			Assert.True(EngineHost.RunUntil(() => counts[0].text == "4/1", 300));
		}

		static string Message()
		{
			ActiveScreen error = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel");
			return error == null ? null : Program.Field<Text>(error, "messageLabel").text;
		}

		[Fact]
		public void CraftingShortOfGoldIsRefusedAndSpendsNothing()
		{
			AccessoryFabrication crafting = OpenCrafting(50, 5);

			Confirm(crafting);

			Assert.True(EngineHost.RunUntil(() => Message() == "Insufficient gold.", 600));
			Assert.False(crafting.CreateSuccessPopUp.activeSelf);
			Assert.Equal(50, GameInformation.PlayerGold);
			Assert.Equal(5, (int)BattleWorld.Character["materials"][0]["Count"]);
			Assert.Null(BattleWorld.Character["accessories"]);
		}

		[Fact]
		public void RareRankWithAnOreMissingFromTheBagAsksNothingOfTheServer()
		{
			AccessoryFabrication crafting = OpenCrafting(10000, 5);
			// The iron ore gone from the bag.
			BattleWorld.Character["materials"].AsArray().RemoveAt(0);
			GameHarness.Run(InventoryDataHandler.Instance.LoadMaterialInventoryData());
			crafting.OnProductiondifficulty(1);
			EngineHost.RunFrames(10);

			Confirm(crafting);

			Assert.True(EngineHost.RunUntil(() => Message() == "Insufficient material.", 600));
			EngineHost.RunFrames(30);
			Assert.Equal(10000, (int)BattleWorld.Character["gold"]);
			Assert.Equal(5, (int)BattleWorld.Character["materials"][0]["Count"]);
			Assert.Null(BattleWorld.Character["accessories"]);
		}
	}

	// Costume shop: the item mall's costume tab in the lobby the start builds; a costume is an in-app purchase.
	public class CostumeShopTests : System.IDisposable
	{
		public void Dispose()
		{
			BattleWorld.Leave();
		}

		// An in-app product of the costume list (renew_ItemMall_IAP_Pack's rows).
		static JsonObject Costume(string id)
		{
			return new JsonObject { ["ID"] = id, ["PossBuyCount"] = 1, ["CharacterBuyCount"] = 0, ["Price"] = 22000, ["SpriteName"] = id,
				["Items"] = new JsonArray(new JsonObject { ["ItemName"] = id, ["ItemType"] = "costumeset", ["ItemCount"] = 1 }) };
		}

		// The item mall's costume tab, opened from the lobby HUD, for an account that signed in with Google or as a guest, with the shipped
		// products on sale, or only these parts of the male campus costume (the other costumes not in the list).
		static CostumStore OpenCostumes(bool google, params string[] parts)
		{
			BattleWorld.Login();
			// In-app purchases are for an account that signed in with Google (renewIAP.GoogleChechk).
			if (google)
				GameHarness.Run(ServerFunction.Login.CheckLogin("google-" + System.Guid.NewGuid().ToString("N"), "Gmail", "Buyer", "buyer@example.com"));
			GameHarness.BagSizes(BattleWorld.Character);
			BattleWorld.EnterLobby();
			if (parts.Length > 0)
			{
				// The store's set-up reads the third pack's type (IAPManager.OnInitialized), so the list holds it too.
				JsonObject packs = new JsonObject { ["legendsofastra.pack.03"] = Costume("legendsofastra.pack.03") };
				packs["legendsofastra.pack.03"]["Items"][0]["ItemType"] = "gem";
				foreach (string part in parts)
					packs["legendsofastra.campus.male_" + part] = Costume("legendsofastra.campus.male_" + part);
				GameHarness.Server.Store["iapPacks"] = packs;
			}
			else
			{
				// The shipped list again, after another test's own.
				GameHarness.Server.Store.Remove("iapPacks");
			}
			ServerFunction.IAP_Instance.g_firstLoad = false;
			// The store not yet set up in this run (an earlier test's set-up knew that test's packs only).
			typeof(IAPManager).GetField("storeController", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			((LobbyHUDScreen)UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel")).OnItemMallButtonClick();
			ShopWelcomeScreen welcome = Catalogue.WaitFor<ShopWelcomeScreen>("ShopWelcomePanel");
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel3") == null, 600));
			welcome.OnMiscellaneousButtonClick();
			ItemMallScreen mall = Catalogue.WaitFor<ItemMallScreen>("ItemMallPanel");
			EngineHost.RunFrames(30);
			mall.OnCostumesButtonClick();
			CostumStore store = mall.GetComponentInChildren<CostumStore>();
			Assert.NotNull(store);
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") == null, 600));
			EngineHost.RunFrames(10);
			return store;
		}

		static string Label(CostumStore store, int costume)
		{
			return store.Button[costume].GetComponentInChildren<Text>().text;
		}

		// The costume's button tapped, paid by the test hook for this one tap.
		static void PaidTap(CostumStore store, int costume)
		{
			UnityEngine.Purchasing.UnityPurchasing.TestHookPayPurchases = true;
			try
			{
				store.Button[costume].onClick.Invoke();
				EngineHost.RunFrames(60);
			}
			finally
			{
				UnityEngine.Purchasing.UnityPurchasing.TestHookPayPurchases = false;
			}
		}

		[Fact]
		public void CostumeSetOnSaleGoesToTheStoreUnderItsProductId()
		{
			CostumStore store = OpenCostumes(true);
			Assert.Equal("22,000 ￦", Label(store, 0));
			Assert.Equal("22,000 ￦", Label(store, 1));

			PaidTap(store, 0);

			// The receipt of that product reaches the pay request; the server verifies none and gives nothing.
			JsonArray requests = (JsonArray)BattleWorld.Account["iapPayRequests"];
			Assert.NotNull(requests);
			Assert.Equal("legendsofastra.campus.male_set", (string)requests[0]["productID"]);
			Assert.Null(BattleWorld.Character["costumes"]);
		}

		[Fact]
		public void SetWhosePantsAreNoLongerOnSaleCannotBeBought()
		{
			CostumStore store = OpenCostumes(true, "set", "shirt");
			Assert.Equal("구매불가", Label(store, 0));

			PaidTap(store, 0);

			Assert.Null(BattleWorld.Account["iapPayRequests"]);
		}

		[Fact]
		public void GuestAccountsTapReachesNoStore()
		{
			CostumStore store = OpenCostumes(false);
			Assert.Equal("22,000 ￦", Label(store, 0));

			PaidTap(store, 0);

			Assert.Null(BattleWorld.Account["iapPayRequests"]);
		}
	}

	// The catalogue's helpers.
	static class Catalogue
	{
		public static T WaitFor<T>(string panel) where T : ActiveScreen
		{
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen(panel) != null, 600), panel + " did not open");
			return (T)UIScreenManager.Instance.GetActiveScreen(panel);
		}
	}
}
