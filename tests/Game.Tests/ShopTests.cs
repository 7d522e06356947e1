using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class ShopTests
	{
		[Fact]
		public void MerchantSellsPotionsForGold()
		{
			JsonObject me = ShopWorld.EnterLobby(1000);
			// The bag as the world map's loading left it.
			GameHarness.Run(InventoryDataHandler.Instance.LoadItemInventoryData());

			UnityEngine.Object.FindObjectOfType<MerchantClickNPC>().OnPointerClick(null);
			MerchantScreen merchant = ShopWorld.WaitFor<MerchantScreen>("MerchantPanel");
			// The merchant's shipped potions, the small HP potion (100 gold) first.
			Assert.Equal(6, InitializeData.Instance.MerchantItemCount);

			MerchantItemSlot slot = Program.Field<GameObject>(merchant, "itemList").transform.GetChild(0).GetComponent<MerchantItemSlot>();
			Assert.True(EngineHost.RunUntil(() => slot.itemID == 1, 100));
			slot.OnPriceButtonClick();
			MerchantPurchaseScreen purchase = ShopWorld.WaitFor<MerchantPurchaseScreen>("MerchantPurchasePanel");
			purchase.onAddClick();
			purchase.onOkayClick();
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("MerchantPurchasePanel") == null, 600));

			Assert.Equal(800, GameInformation.PlayerGold);
			Assert.Null(UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2"));
			Assert.Equal(800, (int)me["gold"]);
			// After a new character's Small MP Potion.
			JsonNode bought = ((JsonArray)me["items"])[1];
			Assert.Equal("Small HP Potion", (string)bought["Item"]);
			Assert.Equal(2, (int)bought["Count"]);
		}

		[Fact]
		public void MerchantQuantityStopsAtWhatTheGoldPays()
		{
			JsonObject me = ShopWorld.EnterLobby(150);
			GameHarness.Run(InventoryDataHandler.Instance.LoadItemInventoryData());
			UnityEngine.Object.FindObjectOfType<MerchantClickNPC>().OnPointerClick(null);
			MerchantScreen merchant = ShopWorld.WaitFor<MerchantScreen>("MerchantPanel");
			MerchantItemSlot slot = Program.Field<GameObject>(merchant, "itemList").transform.GetChild(0).GetComponent<MerchantItemSlot>();
			Assert.True(EngineHost.RunUntil(() => slot.itemID == 1, 100));
			slot.OnPriceButtonClick();
			MerchantPurchaseScreen purchase = ShopWorld.WaitFor<MerchantPurchaseScreen>("MerchantPurchasePanel");

			// A second potion would cost 200: the quantity stays at one.
			purchase.onAddClick();
			purchase.onOkayClick();
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("MerchantPurchasePanel") == null, 600));

			Assert.Equal(50, GameInformation.PlayerGold);
			Assert.Equal(1, (int)((JsonArray)me["items"])[1]["Count"]);
		}

		// The item mall's consumables tab (its second offer a blessed gold potion for 50 diamonds), to a player holding the given diamonds.
		static ItemMallScreen MallSellingStaminaPotions(JsonObject me, int gems)
		{
			ShopWorld.SetGems(me, gems);
			ItemMallScreen mall = ShopWorld.OpenItemMall();
			mall.OnConsumablesButtonClick();
			return mall;
		}

		static ItemMallSlot MallSlot(ItemMallScreen mall, int id)
		{
			foreach (Transform t in Program.Field<GameObject>(mall, "ScrollPanel").transform)
				if (t.GetComponent<ItemMallSlot>().SlotID == id)
					return t.GetComponent<ItemMallSlot>();
			return null;
		}

		[Fact]
		public void ItemMallSellsForDiamonds()
		{
			JsonObject me = ShopWorld.EnterLobby(0);
			// The bag's items loaded before (its items tab opened), so the bag shows the purchase only if it loads them again.
			GameHarness.Run(InventoryDataHandler.Instance.LoadItemInventoryData());
			ItemMallScreen mall = MallSellingStaminaPotions(me, 300);
			MallSlot(mall, 23).OnSlotButtonClick();
			ShopWorld.WaitFor<ItemMallConfirmPurchaseScreen>("ItemMallConfirmPurchasePanel").OnYesButtonClick();
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("ItemMallConfirmPurchasePanel") == null, 600));

			Assert.Equal(250, (int)me["gem"]);
			Assert.Equal(250, GameInformation.PlayerGem);
			// After a new character's Small MP Potion.
			Assert.Equal("Blessed Potion(Gold)", (string)me["items"][1]["Item"]);
			Assert.Equal(1, (int)me["items"][1]["Count"]);

			// Two at once (the confirmation's add button), then one again: the next confirmation's count starts at one.
			MallSlot(mall, 23).OnSlotButtonClick();
			ShopWorld.WaitFor<ItemMallConfirmPurchaseScreen>("ItemMallConfirmPurchasePanel").onAddClick();
			ShopWorld.WaitFor<ItemMallConfirmPurchaseScreen>("ItemMallConfirmPurchasePanel").OnYesButtonClick();
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("ItemMallConfirmPurchasePanel") == null, 600));
			Assert.Equal(150, (int)me["gem"]);
			MallSlot(mall, 23).OnSlotButtonClick();
			ShopWorld.WaitFor<ItemMallConfirmPurchaseScreen>("ItemMallConfirmPurchasePanel").OnYesButtonClick();
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("ItemMallConfirmPurchasePanel") == null, 600));
			Assert.Equal(100, (int)me["gem"]);
			Assert.Equal(4, (int)me["items"][1]["Count"]);

			// The bag's items tab shows it.
			mall.OnBackButtonClick();
			EngineHost.RunFrames(10);
			((LobbyHUDScreen)UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel")).OnInventoryClick();
			InventorySystemScreen bag = ShopWorld.WaitFor<InventorySystemScreen>("InventorySystemPanel");
			EngineHost.RunFrames(30);
			bag.OnItemTabButtonClick();
			Assert.True(EngineHost.RunUntil(() => bag.InventorySlotList[1].ItemData != null && bag.InventorySlotList[1].ItemData.itemName == "Blessed Potion(Gold)", 300));
		}

		[Fact]
		public void ItemMallShortOfDiamondsSellsNothing()
		{
			JsonObject me = ShopWorld.EnterLobby(0);
			ItemMallScreen mall = MallSellingStaminaPotions(me, 30);
			MallSlot(mall, 23).OnSlotButtonClick();
			ShopWorld.WaitFor<ItemMallConfirmPurchaseScreen>("ItemMallConfirmPurchasePanel").OnYesButtonClick();
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("ItemMallConfirmPurchasePanel") == null, 600));

			// The diamonds stay, and the player is asked to buy more.
			Assert.Equal(30, GameInformation.PlayerGem);
			Assert.Equal(30, (int)me["gem"]);
			// Only a new character's Small MP Potion.
			Assert.Single((JsonArray)me["items"]);
			DynamicYesNoConfirmationScreen prompt = (DynamicYesNoConfirmationScreen)UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel");
			Assert.True(prompt.IsOpenDiamond);
		}

		// The companions tab's first draw (the shipped catalogue's wolf, 100 diamonds) joins the player's companions.
		[Fact]
		public void ItemMallCompanionJoinsTheCompanions()
		{
			JsonObject me = ShopWorld.EnterLobby(0);
			ShopWorld.SetGems(me, 150);
			ItemMallScreen mall = ShopWorld.OpenItemMall();
			mall.OnCompanionButtonClick();
			MallSlot(mall, 13).OnSlotButtonClick();
			ShopWorld.WaitFor<ItemMallConfirmPurchaseScreen>("ItemMallConfirmPurchasePanel").OnYesButtonClick();
			Assert.True(EngineHost.RunUntil(() => GameInformation.PlayerGem == 50, 600), "the companion was not bought");

			Assert.Equal(50, (int)me["gem"]);
			Assert.Equal("Wolf", (string)me["companions"][0]["Companion"]);
			Assert.Equal("Wolf", ((ItemMallConfirmPurchaseScreen)UIScreenManager.Instance.GetActiveScreen("ItemMallConfirmPurchasePanel")).Companion_Name[0]);
		}

		// Short of diamonds, the draw is refused and the player asked to buy more, with no loading window left over the prompt.
		[Fact]
		public void ItemMallCompanionShortOfDiamondsIsRefused()
		{
			JsonObject me = ShopWorld.EnterLobby(0);
			ShopWorld.SetGems(me, 50);
			ItemMallScreen mall = ShopWorld.OpenItemMall();
			mall.OnCompanionButtonClick();
			MallSlot(mall, 13).OnSlotButtonClick();
			ShopWorld.WaitFor<ItemMallConfirmPurchaseScreen>("ItemMallConfirmPurchasePanel").OnYesButtonClick();
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") != null, 600));

			EngineHost.RunFrames(5);
			Assert.Null(UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2"));
			Assert.Null(me["companions"]);
			Assert.Equal(50, (int)me["gem"]);
		}

		[Fact]
		public void InventoryExpansionBuysATabOfItemsAndMaterials()
		{
			JsonObject me = ShopWorld.EnterLobby(0);
			ShopWorld.SetGems(me, 300);
			ItemMallScreen mall = ShopWorld.OpenItemMall();
			mall.OnConsumablesButtonClick();
			MallSlot(mall, 30).OnSlotButtonClick();

			ShopWorld.WaitFor<InventoryExpansionScreen>("InventoryExpansionPanel").OnExpandButtonClick(4);
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("InventoryExpansionPanel") == null, 600));

			Assert.Equal(36, GameInformation.Consumables_UnlockInventory_Count);
			Assert.Equal(36, GameInformation.Material_UnlockInventory_Count);
			Assert.Equal(20, GameInformation.Weapon_UnlockInventory_Count);
			Assert.Equal(36, InventoryDataHandler.Instance.ItemInventorySlot.Count);
			Assert.Equal(200, GameInformation.PlayerGem);
			Assert.Equal(200, (int)me["gem"]);
			Assert.Null(UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2"));
		}

		[Fact]
		public void MarketListingIsBoughtByAnotherPlayer()
		{
			// The seller lists three Moon Stones for 500 gold, for three days (a 25000 gold fee).
			JsonObject seller = ShopWorld.EnterLobby(30000);
			ShopWorld.ListMoonStones(seller, 500);
			Assert.Equal(5000, GameInformation.PlayerGold);
			Assert.Empty((JsonArray)seller["materials"]);

			// Another player finds it under Fragments and buys it for gold.
			JsonObject buyer = ShopWorld.EnterLobby(1000);
			TradeScreen market = ShopWorld.OpenMarket();
			market.OnFragmentsButtonClick();
			// Beside the other players' listings the store starts with.
			Assert.Equal("Moon Stone(5)", market.tradeSlots[0].ItemNameLabel.text);
			TradeSlot listing = market.tradeSlots.Find(s => s.ItemPriceGold == 500);
			int listings = ((JsonArray)GameHarness.Server.Store["market"]).Count;
			market.OnBuyButtonClick(listing);
			ShopWorld.WaitFor<TradeConfirmPurchaseScreen>("TradeConfirmPurchasePanel").OnGoldButtonClick();
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("TradeConfirmPurchasePanel") == null, 600));

			Assert.Equal(500, GameInformation.PlayerGold);
			Assert.Equal(500, (int)buyer["gold"]);
			Assert.Equal(5500, (int)seller["gold"]);
			Assert.Equal("Moon Stone", (string)buyer["materials"][0]["Material"]);
			Assert.Equal(listings - 1, ((JsonArray)GameHarness.Server.Store["market"]).Count);
		}

		// A new character's second Training Sword, listed and bought by another new character, keeps an id of its own beside
		// the buyer's two (the sale and the equip find an item by its id).
		[Fact]
		public void BoughtSwordKeepsAnIdOfItsOwn()
		{
			JsonObject seller = ShopWorld.EnterLobby(30000);
			GameHarness.BagSizes(seller);
			GameHarness.Run(InventoryDataHandler.Instance.LoadWeaponInventoryData());
			ShopWorld.OpenMarket().OnRegisterButtonClick();
			TradeToScreen tradeTo = ShopWorld.WaitFor<TradeToScreen>("TradeToPanel");
			tradeTo.TradeSlot.TradeSlotState = TradeSlot.SlotState.FULL;
			tradeTo.TradeSlot.WeaponItemData = InventoryDataHandler.Instance.WeaponInventorySlot[1].WeaponItemData;
			tradeTo.ItemPriceGold.text = "500";
			tradeTo.OnStartTradeButtonClick();
			ShopWorld.WaitFor<TradeConfirmationScreen>("TradeConfirmationPanel").OnYesButtonClick();
			ShopWorld.WaitFor<TradeRegisterSuccessScreen>("TradeRegisterSuccessPanel");
			Assert.Single((JsonArray)seller["weapons"]);

			JsonObject buyer = ShopWorld.EnterLobby(1000);
			TradeScreen market = ShopWorld.OpenMarket();
			market.OnWeaponsButtonClick();
			TradeSlot listing = null;
			Assert.True(EngineHost.RunUntil(() => (listing = market.tradeSlots.Find(s => s.ItemPriceGold == 500)) != null, 300));
			market.OnBuyButtonClick(listing);
			ShopWorld.WaitFor<TradeConfirmPurchaseScreen>("TradeConfirmPurchasePanel").OnGoldButtonClick();
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("TradeConfirmPurchasePanel") == null, 600));

			Assert.Equal(500, (int)buyer["gold"]);
			Assert.Equal(3, ((JsonArray)buyer["weapons"]).Select(w => (int)w["InventoryID"]).Distinct().Count());
		}

		// The item mall's TreasureBox, bought, shows its Claim button in the bag's materials and opens from it.
		[Fact]
		public void ItemMallBoxOpensFromItsClaimButton()
		{
			JsonObject me = ShopWorld.EnterLobby(0);
			ItemMallScreen mall = MallSellingStaminaPotions(me, 60);
			MallSlot(mall, 26).OnSlotButtonClick();
			ShopWorld.WaitFor<ItemMallConfirmPurchaseScreen>("ItemMallConfirmPurchasePanel").OnYesButtonClick();
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("ItemMallConfirmPurchasePanel") == null, 600));
			mall.OnBackButtonClick();
			EngineHost.RunFrames(10);
			((LobbyHUDScreen)UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel")).OnInventoryClick();
			InventorySystemScreen bag = ShopWorld.WaitFor<InventorySystemScreen>("InventorySystemPanel");
			EngineHost.RunFrames(30);
			bag.OnMaterialTabButtonClick();
			Assert.True(EngineHost.RunUntil(() => bag.InventorySlotList[0].MaterialItemData != null && bag.InventorySlotList[0].MaterialItemData.materialName == "TreasureBox", 300));

			bag.InventorySlotList[0].OnPointerUp(null);
			ItemDetailWindowScreen detail = ShopWorld.WaitFor<ItemDetailWindowScreen>("ItemDetailWindowPanel");
			EngineHost.RunFrames(5);
			Assert.True(detail.claimButton.gameObject.activeSelf, "no Claim button");
			detail.OnClaimButtonClick();
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") != null, 300), "the box was not opened");
			Assert.Contains((JsonArray)me["items"], i => (string)i["Item"] == "Large HP Potion");
			Assert.DoesNotContain((JsonArray)me["materials"], m => (string)m["Material"] == "TreasureBox");
		}

		[Fact]
		public void OwnListingIsRepricedAndCannotBeBought()
		{
			JsonObject seller = ShopWorld.EnterLobby(30000);
			ShopWorld.ListMoonStones(seller, 500);

			ShopWorld.EnterLobby(-1, loginId: ShopWorld.LoginId);
			TradeScreen market = ShopWorld.OpenMarket();
			market.OnFragmentsButtonClick();
			TradeSlot listing = market.tradeSlots.Find(s => s.ItemPriceGold == 500);
			Assert.Equal(1, listing.TradeType);
			Assert.False(listing.BuyButton.gameObject.activeSelf);

			market.OnUpdateGoldPriceClick(listing);
			TradePriceChangeScreen reprice = ShopWorld.WaitFor<TradePriceChangeScreen>("TradePriceChangePanel");
			Program.Field<InputField>(reprice, "newPriceInputField").text = "450";
			reprice.OnConfirmButtonClick();
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("TradePriceChangePanel") == null, 600));

			Assert.Equal(450, listing.ItemPriceGold);
			JsonArray stored = (JsonArray)GameHarness.Server.Store["market"];
			Assert.Equal(450, (int)stored[stored.Count - 1]["GOLD_PRICE"]);
		}

		[Fact]
		public void InAppPackPurchaseEndsUnpaid()
		{
			JsonObject me = ShopWorld.EnterLobby(0, true);
			ShopWorld.SetGems(me, 10);
			ItemMallScreen mall = ShopWorld.OpenItemMall();
			// The Diamonds tab lists the products the client files under diamonds.
			mall.OnDiamondButtonClick();
			Transform slots = Program.Field<GameObject>(mall, "ScrollPanel").transform;
			Assert.True(EngineHost.RunUntil(() => slots.GetChild(0).GetComponent<ItemMallSlot>().IAP_ID == "legendsofastra.gem.100", 300));
			Assert.Equal("legendsofastra.gem.550", slots.GetChild(1).GetComponent<ItemMallSlot>().IAP_ID);
			mall.OnPackageButtonClick();
			ItemMallSlot slot = Program.Field<GameObject>(mall, "ScrollPanel").transform.GetChild(0).GetComponent<ItemMallSlot>();
			Assert.True(EngineHost.RunUntil(() => slot.IAP_ID == "legendsofastra.pack.03", 300));
			slot.OnSlotButtonClick();
			ShopNoticeScreen notice = ShopWorld.WaitFor<ShopNoticeScreen>("ShopNoticePanel");

			// The store declines: nothing reaches the game's pay request.
			notice.OnPurchaseButtonClick();
			EngineHost.RunFrames(60);
			JsonObject account = ShopWorld.Account();
			Assert.Null(account["iapPayRequests"]);

			// Paid by the test hook for this one tap: the receipt reaches the pay request, which the server refuses.
			UnityEngine.Purchasing.UnityPurchasing.TestHookPayPurchases = true;
			try
			{
				notice.OnPurchaseButtonClick();
				EngineHost.RunFrames(60);
			}
			finally
			{
				UnityEngine.Purchasing.UnityPurchasing.TestHookPayPurchases = false;
			}
			JsonNode request = ((JsonArray)account["iapPayRequests"])[0];
			Assert.Equal("legendsofastra.pack.03", (string)request["productID"]);
			Assert.Contains("TestHook", (string)request["transactionID"]);
			Assert.Equal(10, GameInformation.PlayerGem);
			// The refusal is shown as the failure it is, not as a purchase.
			Assert.Equal("Failure", Program.Field<UnityEngine.UI.Text>(UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel"), "messageLabel").text);
		}
	}

	static class ShopWorld
	{
		// The login of the account EnterLobby entered with (for entering again).
		public static string LoginId;

		// A new account (or the one of loginId again) in a lobby (its screen manager, HUD and chat), past the tutorial, with this much
		// gold (-1: as it has).
		public static JsonObject EnterLobby(int gold, bool google = false, string loginId = null)
		{
			GameHarness.Begin();
			// Nor does a uuid change or request count that the last test's reset cut off.
			typeof(WWWUtility).GetField("CoroutineCount", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, 0);
			WWWUtility.m_bUUIDChange = false;
			if (google)
				GameHarness.Run(ServerFunction.Login.CheckLogin("google-" + System.Guid.NewGuid().ToString("N"), "Gmail", "Buyer", "buyer@example.com"));
			else if (loginId != null)
				GameHarness.Run(ServerFunction.Login.CheckLogin(loginId, "Guest", "Again", "Guest_Email"));
			else
				loginId = GameHarness.Login();
			LoginId = loginId;
			// A new session: the in-app packs are not loaded yet.
			ServerFunction.IAP_Instance.g_firstLoad = false;
			// The lobby (its screen manager, HUD and chat) and the panels as the start builds them.
			Program.RegisterScenes();
			Program.RegisterPrefabs();
			if (!AssetsLoaded())
			{
				SceneManager.LoadScene("TitleScreenVersion2");
				Assert.True(EngineHost.RunUntil(AssetsLoaded, 3000));
			}
			// The lobby's loading drops the prefabs taken from the bundles (LoadingFirst_Lobby); the bundles (kept for the run) drop the
			// ones made from other tests' own prefab registrations.
			ImageBundleManager.Instance.Reset();
			foreach (AssetBundle bundle in AssetBundleLoader.Instance.dictAssetBundleRef.Values)
				bundle.Unload(false);
			JsonObject character = Character();
			if (gold >= 0)
				character["gold"] = gold;
			GameInformation.CharacterPlayer = 0;
			GameInformation.PlayerGold = (int)character["gold"];
			GameInformation.FinalUsername = (string)character["name"];
			GameInformation.PlayerLevel = (int)character["level"];
			// The bag sizes of a new character (its stats' unlock counts).
			GameInformation.Consumables_UnlockInventory_Count = 20;
			GameInformation.Material_UnlockInventory_Count = 20;
			GameInformation.SceneName = "Lobby";
			GameInformation.isConnectedToSocket = false;
			// The male swordsman's looks, as the character select's Character_Generator.SetAtlas leaves them.
			GameInformation.SwordsmanCount = 0;
			GameInformation.ShirtAtlas = Atlas("maleatlasassetbundle", "maleBasicShirt");
			GameInformation.ShortAtlas = Atlas("maleatlasassetbundle", "maleBasicShort");
			GameInformation.GlovestAtlas = Atlas("maleatlasassetbundle", "maleBasicGloves");
			GameInformation.BootsAtlas = Atlas("maleatlasassetbundle", "maleBasicBoots");
			GameInformation.SwordAtlas = Atlas("swordatlasassetbundle", "maleBasicSword");
			GameInformation.HairAtlas = Atlas("maleatlasassetbundle", "MaleNormalHair " + GameInformation.MaleHair);
			GameInformation.FaceAtlas = Atlas("maleatlasassetbundle", "MaleNormalFace " + GameInformation.MaleFace);
			// Past every tutorial, as the tutorial screens leave it.
			GameInformation.IsLobbyFirstTutorialDone = GameInformation.IsForestTutorialDones = GameInformation.IsLobbySecondTutorialDone = true;
			GameInformation.IsUpgradeEquipmentTutorialDone = GameInformation.IsInventoryTutorialDone = GameInformation.IsCompanionEquipTutorialDone = true;
			GameInformation.IsCompanionStrengthenTutorialDone = GameInformation.isCompanionEvolveTutorialDone = GameInformation.IsSkillTutorialDone = true;
			GameInformation.IsAccountTutorialDone = GameInformation.IsForestTutorialRewardsDone = true;
			SceneManager.LoadScene("Lobby");
			EngineHost.RunFrames(30);
			return character;
		}

		public static void SetGems(JsonObject character, int gems)
		{
			character["gem"] = gems;
			GameInformation.PlayerGem = gems;
		}

		static Spine.Unity.AtlasAsset Atlas(string bundle, string name)
		{
			int version = bundle.StartsWith("sword") ? GameInformation.swordAtlasAssetBundleVersion : GameInformation.maleAtlasAssetBundleVersion;
			return AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://www.gameassets.example/DatabasePhp/AssetBundles/NewVer3/" + bundle, version, name);
		}

		static bool AssetsLoaded()
		{
			return AssetBundleLoader.Instance.dictAssetBundleRef.Count > 0 && !GameInformation.AssetLoading;
		}

		public static T WaitFor<T>(string panel) where T : ActiveScreen
		{
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen(panel) != null, 600), panel + " did not open");
			return (T)UIScreenManager.Instance.GetActiveScreen(panel);
		}

		// The item mall, opened from the lobby HUD's shop button and the welcome screen's miscellaneous tab.
		public static ItemMallScreen OpenItemMall()
		{
			((LobbyHUDScreen)UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel")).OnItemMallButtonClick();
			ShopWelcomeScreen welcome = WaitFor<ShopWelcomeScreen>("ShopWelcomePanel");
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel3") == null, 600));
			welcome.OnMiscellaneousButtonClick();
			ItemMallScreen mall = WaitFor<ItemMallScreen>("ItemMallPanel");
			EngineHost.RunFrames(30);
			return mall;
		}

		// Lists three Moon Stones of the bag for a gold price, for the default three days.
		public static void ListMoonStones(JsonObject seller, int price)
		{
			seller["materials"] = new JsonArray(new JsonObject
			{
				["Material"] = "Moon Stone", ["Desc"] = "Moon Stone", ["Count"] = 3, ["Inventory_ID"] = 55, ["Material_EquipmentID"] = 700,
				["Material_TypeID"] = 1, ["EquipmentSlot"] = 0, ["Bonus_ID"] = 0, ["Bonus_Rate"] = 0, ["Sell_Price"] = 10,
			});
			GameHarness.Run(InventoryDataHandler.Instance.LoadMaterialInventoryData());
			OpenMarket().OnRegisterButtonClick();
			TradeToScreen tradeTo = WaitFor<TradeToScreen>("TradeToPanel");
			// The material in the register slot, as the bag's item window and count picker put it (TradeItemInfoScreen.OnTradeButtonClick).
			tradeTo.TradeSlot.TradeSlotState = TradeSlot.SlotState.FULL;
			tradeTo.TradeSlot.MaterialItemData = InventoryDataHandler.Instance.MaterialInventorySlot[0].MaterialItemData;
			tradeTo.ItemPriceGold.text = price.ToString();
			tradeTo.OnStartTradeButtonClick();
			WaitFor<TradeConfirmationScreen>("TradeConfirmationPanel").OnYesButtonClick();
			WaitFor<TradeRegisterSuccessScreen>("TradeRegisterSuccessPanel");
		}

		// The market, opened by tapping the guide.
		public static TradeScreen OpenMarket()
		{
			UnityEngine.Object.FindObjectOfType<GuideClickNPC>().OnPointerClick(null);
			return WaitFor<TradeScreen>("TradePanel");
		}

		public static JsonObject Account()
		{
			foreach (JsonNode a in (JsonArray)GameHarness.Server.Store["accounts"])
				if (a["uuid"].ToString() == GameInformation.UserUniqueID)
					return (JsonObject)a;
			return null;
		}

		public static JsonObject Character()
		{
			return (JsonObject)Account()["chars"][GameInformation.CharacterPlayer];
		}
	}
}
