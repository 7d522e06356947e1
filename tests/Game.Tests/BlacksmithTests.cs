using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	// Blacksmith and crafting, from the blacksmith NPC in the lobby against the game-server stand-in.
	public class BlacksmithTests
	{
		// The logged-in character in the server's store (slot 0, the male swordsman).
		internal static JsonObject Me()
		{
			foreach (JsonNode a in (JsonArray)GameHarness.Server.Store["accounts"])
				if (a["uuid"].ToString() == GameInformation.UserUniqueID)
					return (JsonObject)a["chars"][0];
			return null;
		}

		// A new account's male character past the tutorial, in the lobby built as the start builds it, with the
		// asset bundles the title scene downloads.
		internal static void EnterLobby()
		{
			GameHarness.Begin();
			GameHarness.Login();
			GameInformation.CharacterPlayer = 0;
			GameInformation.Gender = 0;
			GameInformation.IsLobbyFirstTutorialDone = GameInformation.IsForestTutorialDones = GameInformation.IsLobbySecondTutorialDone = true;
			GameInformation.IsUpgradeEquipmentTutorialDone = GameInformation.IsInventoryTutorialDone = GameInformation.IsCompanionEquipTutorialDone = true;
			GameInformation.IsCompanionStrengthenTutorialDone = GameInformation.isCompanionEvolveTutorialDone = true;
			GameInformation.IsSkillTutorialDone = GameInformation.IsAccountTutorialDone = true;
			// The last test's character left as the settings screen's logout leaves it: each inventory loads again.
			InventoryDataHandler.Instance.FirstLoadArmor = InventoryDataHandler.Instance.FirstLoadArmorCostume = false;
			InventoryDataHandler.Instance.FirstLoadWeapon = InventoryDataHandler.Instance.FirstLoadItem = false;
			InventoryDataHandler.Instance.FirstLoadMaterial = InventoryDataHandler.Instance.FirstLoadAccessory = false;
			SkillsDataHandler.Instance.IsFirstLoadSkillsInventory = false;
			PetInventoryDataHandler.Instance.IsFirstLoadPetInventory = false;
			GameHarness.BagSizes(Me());

			// The title (its asset download), the lobby and the blacksmith's screens as the start builds them.
			Program.RegisterScenes();
			Program.RegisterPrefabs();
			SceneManager.LoadScene("TitleScreenVersion2");
			EngineHost.Frame();
			Assert.True(EngineHost.RunUntil(() => !GameInformation.AssetLoading, 3000));
			// The skills the lobby's loading screen loads, with the production skills the blacksmith's costs read.
			GameHarness.Run(ServerFunction.Skill.Load_Init_Player_Skills_Info(delegate (int slot) { }));
			SceneManager.LoadScene("Lobby");
			EngineHost.RunFrames(10);
		}

		// The blacksmith NPC tapped: the blacksmith, inventory and back panels.
		internal static BlacksmithScreen OpenBlacksmith()
		{
			new BlacksmithClickNPC_Normal().OnPointerClick();
			EngineHost.RunFrames(10);
			BlacksmithScreen blacksmith = UIScreenManager.Instance.GetActiveScreen("BlacksmithPanel") as BlacksmithScreen;
			Assert.NotNull(blacksmith);
			return blacksmith;
		}

		static JsonObject Weapon(int id, string grade, int level)
		{
			return new JsonObject { ["InventoryID"] = id, ["Equipment_Name"] = "Broadsword", ["Status"] = "UNEQUIPPED", ["Star_Grade"] = grade,
				["Required_Level"] = 1, ["Upgrade_Level"] = level, ["Max_Upgrade_Level"] = 10, ["Attack_Min"] = 10, ["Attack_Max"] = 20,
				["Sell_Price"] = 100, ["EquipmentType"] = "WEAPON", ["Character"] = 0 };
		}

		static InventorySlot WeaponSlot(int id)
		{
			return InventoryDataHandler.Instance.WeaponInventorySlot.Find(s => s.WeaponItemData != null && s.WeaponItemData.itemID == id);
		}

		// A slot of the bag page (the blacksmith's inventory) tapped.
		static void TapBag(int id)
		{
			InventorySystemScreen bag = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
			InventorySlot slot = bag.InventorySlotList.Find(s => s.WeaponItemData != null && s.WeaponItemData.itemID == id);
			GameManager.g_fClickCoolTime = 0;
			slot.OnPointerUp(null);
			EngineHost.RunFrames(60);
		}

		// A bag weapon tapped while a blacksmith panel waits for its main item: its detail panel, and the select button.
		static void SelectMain(int id, string panel)
		{
			TapBag(id);
			BlacksmithInventoryItemDetailScreen detail = UIScreenManager.Instance.GetActiveScreen(panel) as BlacksmithInventoryItemDetailScreen;
			Assert.NotNull(detail);
			detail.OnSelectButtonClick();
			EngineHost.RunFrames(10);
			Assert.Null(UIScreenManager.Instance.GetActiveScreen(panel));
		}

		[Fact]
		public void UpgradeTakesTheBagsWeaponsAndRaisesTheMainOne()
		{
			EnterLobby();
			Me()["gold"] = 5000;
			Me()["tutorial"] = 10;
			Me()["weapons"] = new JsonArray { Weapon(11, "TWOSTAR", 0), Weapon(12, "TWOSTAR", 0), Weapon(13, "TWOSTAR", 0) };
			GameInformation.PlayerGold = 5000;
			BlacksmithScreen blacksmith = OpenBlacksmith();
			blacksmith.OnClickWeaponMenu();
			blacksmith.OnUpgradeEquipmentButtonClick();
			EngineHost.RunFrames(30);
			BlacksmithUpgradeEquipmentScreen upgrade = UIScreenManager.Instance.GetActiveScreen("BlacksmithUpgradeEquipmentPanel") as BlacksmithUpgradeEquipmentScreen;
			Assert.NotNull(upgrade);

			// The main weapon through its detail panel, the two others straight into the material slots.
			SelectMain(11, "BlacksmithUpgradeInventoryItemDetailPanel");
			Assert.Equal(11, upgrade.UpgradeSlotItem.WeaponItemData.itemID);
			Assert.Equal("1000", upgrade.GoldValue.text);
			TapBag(12);
			TapBag(13);
			Assert.Equal(13, upgrade.MaterialSlotList[1].WeaponItemData.itemID);

			upgrade.OnStartButtonClick();

			// Materials of the main weapon's grade take at 100%: two levels for 1000 and 2000 gold.
			Assert.True(EngineHost.RunUntil(() => WeaponSlot(12) == null, 600));
			Assert.Null(WeaponSlot(13));
			JsonNode sword = Me()["weapons"][0];
			Assert.Equal(2, (int)sword["Upgrade_Level"]);
			Assert.Equal(14, (int)sword["Attack_Min"]);
			Assert.Equal(2000, (int)Me()["gold"]);
			// The panel then shows the price of the next try, at +2.
			Assert.True(EngineHost.RunUntil(() => upgrade.GoldValue.text == "3000", 900), upgrade.GoldValue.text);
			// The upgrade's "tutorial step 5 done" takes back no step of a finished tutorial.
			Assert.Equal(10, (int)Me()["tutorial"]);
		}

		// Enhancement Mastery (production skill 104) at level 2 takes 8 % off each try, on the panel and in the store:
		// two tries for 920 + 1840 with just that gold.
		[Fact]
		public void UpgradeTakesThePanelsPriceLessTheEnhancementMastery()
		{
			EnterLobby();
			Me()["skillBase"] = new JsonObject { ["Production Skill 104"] = new JsonObject { ["Production Skill 104_Level"] = 2 } };
			GameHarness.Run(ServerFunction.Skill.Load_Init_Player_Skills_Info(delegate (int slot) { }));
			Me()["gold"] = 2760;
			GameInformation.PlayerGold = 2760;
			Me()["weapons"] = new JsonArray { Weapon(16, "TWOSTAR", 0), Weapon(17, "TWOSTAR", 0), Weapon(18, "TWOSTAR", 0) };
			BlacksmithScreen blacksmith = OpenBlacksmith();
			blacksmith.OnClickWeaponMenu();
			blacksmith.OnUpgradeEquipmentButtonClick();
			EngineHost.RunFrames(30);
			BlacksmithUpgradeEquipmentScreen upgrade = UIScreenManager.Instance.GetActiveScreen("BlacksmithUpgradeEquipmentPanel") as BlacksmithUpgradeEquipmentScreen;
			SelectMain(16, "BlacksmithUpgradeInventoryItemDetailPanel");
			Assert.Equal("920", upgrade.GoldValue.text);
			TapBag(17);
			TapBag(18);

			upgrade.OnStartButtonClick();

			Assert.True(EngineHost.RunUntil(() => WeaponSlot(18) == null, 600));
			Assert.Equal(2, (int)Me()["weapons"][0]["Upgrade_Level"]);
			Assert.Equal(0, (int)Me()["gold"]);
			// The next try's price, +3's 3000 less 8 %.
			Assert.True(EngineHost.RunUntil(() => upgrade.GoldValue.text == "2760", 900), upgrade.GoldValue.text);
			Assert.Equal(0, GameInformation.PlayerGold);
		}

		// The worn weapon tapped in the bag is no material: the tap takes nothing, the material slot stays empty.
		[Fact]
		public void TheWornWeaponIsNoMaterial()
		{
			EnterLobby();
			JsonObject worn = Weapon(15, "TWOSTAR", 0);
			worn["Status"] = "EQUIPPED";
			Me()["weapons"] = new JsonArray { Weapon(14, "TWOSTAR", 0), worn };
			BlacksmithScreen blacksmith = OpenBlacksmith();
			blacksmith.OnClickWeaponMenu();
			blacksmith.OnUpgradeEquipmentButtonClick();
			EngineHost.RunFrames(30);
			BlacksmithUpgradeEquipmentScreen upgrade = UIScreenManager.Instance.GetActiveScreen("BlacksmithUpgradeEquipmentPanel") as BlacksmithUpgradeEquipmentScreen;
			SelectMain(14, "BlacksmithUpgradeInventoryItemDetailPanel");

			TapBag(15);

			Assert.Equal(MaterialSlot.SlotState.EMPTY, upgrade.MaterialSlotList[0].MaterialSlotState);
			Assert.Null(UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2"));
		}
	
		// The next-stat request failing once (the server stopped): once its retry gets through, the loading window closes as on success.
		[Fact]
		public void NextStatRetriedAfterAFailureClosesTheLoadingWindow()
		{
			EnterLobby();
			Me()["weapons"] = new JsonArray { Weapon(19, "TWOSTAR", 0) };
			BlacksmithScreen blacksmith = OpenBlacksmith();
			blacksmith.OnClickWeaponMenu();
			blacksmith.OnUpgradeEquipmentButtonClick();
			EngineHost.RunFrames(30);
			UpgradeSlot slot = (UIScreenManager.Instance.GetActiveScreen("BlacksmithUpgradeEquipmentPanel") as BlacksmithUpgradeEquipmentScreen).UpgradeSlotItem;
			SelectMain(19, "BlacksmithUpgradeInventoryItemDetailPanel");
			slot.WeaponItemData.nextAttackMinValue = 0;
			UIScreenManager.Instance.Show("LoadingWindowPanel2");
			using (GameServerStandIn.GameServer stopped = GameServerStandIn.GameServer.Start(0))
				EngineHost.ServerBaseUrl = stopped.BaseUrl;
			try
			{
				slot.StartCoroutine(slot.FinalDisplayNextStat(0, 10, 20, 0, "Weapon"));
				EngineHost.RunFrames(2);
			}
			finally
			{
				EngineHost.ServerBaseUrl = GameHarness.Server.BaseUrl;
			}

			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") == null, 300));
			Assert.True(slot.WeaponItemData.nextAttackMinValue > 10);
		}

		static string ErrorMessage()
		{
			ActiveScreen error = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel");
			return error == null ? null : Program.Field<Text>(error, "messageLabel").text;
		}

		// The blacksmith's advance panel, over a bag of these weapons.
		static BlacksmithAdvanceScreen OpenAdvance(params JsonNode[] weapons)
		{
			Me()["weapons"] = new JsonArray(weapons);
			BlacksmithScreen blacksmith = OpenBlacksmith();
			blacksmith.OnClickWeaponMenu();
			blacksmith.OnAdvanceButtonClick();
			EngineHost.RunFrames(30);
			return UIScreenManager.Instance.GetActiveScreen("BlacksmithAdvancePanel") as BlacksmithAdvanceScreen;
		}

		[Fact]
		public void AdvanceWithoutARecipeIsRefusedAndTheWeaponStays()
		{
			EnterLobby();
			BlacksmithAdvanceScreen advance = OpenAdvance(Weapon(21, "TWOSTAR", 0));
			Assert.NotNull(advance);

			// What the advance panel's item picker (not in the source) does: the weapon in the slot, its next grade previewed.
			PickWeapon(advance.UpgradeSlotItem, 21);
			advance.InitializeBlacksmithProcess();
			Assert.Equal(WeaponItem.ItemGrade.THREESTAR, advance.Weapon.itemGrade);

			advance.OnStartButtonClick();
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("BlacksmithAdvanceConfirmPanel") != null, 600));
			EngineHost.RunFrames(30);

			Assert.Equal("insufficient requirements", ErrorMessage());
			Assert.Equal("TWOSTAR", (string)Me()["weapons"][0]["Star_Grade"]);
			Assert.Equal(WeaponItem.ItemGrade.TWOSTAR, WeaponSlot(21).WeaponItemData.itemGrade);
		}
	
		[Fact]
		public void AdvanceWithARecipeRaisesTheGradeForTheGold()
		{
			EnterLobby();
			Me()["gold"] = 12000;
			GameInformation.PlayerGold = 12000;
			BlacksmithAdvanceScreen advance = OpenAdvance(Weapon(22, "TWOSTAR", 10), Weapon(23, "TWOSTAR", 0));

			// The fully upgraded weapon through its detail panel, the other one as the recipe.
			SelectMain(22, "BlacksmithAdvanceInventoryItemDetailPanel");
			Assert.Equal("10000", advance.GoldValue.text);
			TapBag(23);
			Assert.Equal(23, advance.MaterialSlotItem.WeaponItemData.itemID);

			advance.OnStartButtonClick();
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("BlacksmithAdvanceConfirmPanel") != null, 600));

			Assert.Equal("THREESTAR", (string)Me()["weapons"][0]["Star_Grade"]);
			Assert.Single((JsonArray)Me()["weapons"]);
			Assert.Equal(2000, (int)Me()["gold"]);
		}

		// The weapon taken out of the advance's slot (its remove button) leaves the slot empty, holding no removed weapon.
		[Fact]
		public void AWeaponRemovedFromTheAdvanceSlotLeavesItEmpty()
		{
			EnterLobby();
			BlacksmithAdvanceScreen advance = OpenAdvance(Weapon(22, "TWOSTAR", 10), Weapon(23, "TWOSTAR", 0));
			SelectMain(22, "BlacksmithAdvanceInventoryItemDetailPanel");
			Assert.Equal(22, advance.UpgradeSlotItem.WeaponItemData.itemID);

			advance.UpgradeSlotItem.OnRemoveThisMainItem();
			EngineHost.RunFrames(60);

			Assert.Equal(UpgradeSlot.SlotState.EMPTY, advance.UpgradeSlotItem.UpgradeSlotState);
			Assert.Null(advance.UpgradeSlotItem.WeaponItemData);
		}

		// A limit break (the advance's start with a four star weapon) takes its price from the client's gold as the store does.
		[Fact]
		public void LimitBreakTakesItsGoldOnTheClientToo()
		{
			EnterLobby();
			Me()["gold"] = 25000;
			GameInformation.PlayerGold = 25000;
			BlacksmithAdvanceScreen advance = OpenAdvance(Weapon(24, "FOURSTAR", 10), Weapon(25, "FIVESTAR", 0));

			SelectMain(24, "BlacksmithAdvanceInventoryItemDetailPanel");
			Assert.True(advance.isLimitBreak);
			TapBag(25);

			advance.OnStartButtonClick();
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("BlacksmithAdvanceConfirmPanel") != null
				&& !advance.advancingAnimation.gameObject.activeSelf, 600));

			// A break or a failed one (the row's chance) takes the four star row's 20000 on both sides.
			Assert.Equal(5000, (int)Me()["gold"]);
			Assert.Equal(5000, GameInformation.PlayerGold);
		}

		// A limit break whose request gets no answer (the connection refused) shows no success: it waits, sending the request
		// again, and takes no gold meanwhile.
		[Fact]
		public void LimitBreakWithNoAnswerShowsNoSuccess()
		{
			EnterLobby();
			Me()["gold"] = 25000;
			GameInformation.PlayerGold = 25000;
			BlacksmithAdvanceScreen advance = OpenAdvance(Weapon(24, "FOURSTAR", 10), Weapon(25, "FIVESTAR", 0));
			SelectMain(24, "BlacksmithAdvanceInventoryItemDetailPanel");
			TapBag(25);

			string server = EngineHost.ServerBaseUrl;
			EngineHost.ServerBaseUrl = "http://127.0.0.1:1";
			bool shown = false;
			try
			{
				advance.OnStartButtonClick();
				Assert.False(EngineHost.RunUntil(() =>
				{
					shown |= UIScreenManager.Instance.GetActiveScreen("UpgradeSucessPanel") != null;
					return UIScreenManager.Instance.GetActiveScreen("BlacksmithAdvanceConfirmPanel") != null && !advance.advancingAnimation.gameObject.activeSelf;
				}, 600));
			}
			finally
			{
				EngineHost.ServerBaseUrl = server;
			}

			Assert.False(shown);
			Assert.Equal(25000, GameInformation.PlayerGold);
			Assert.Equal("FOURSTAR", (string)Me()["weapons"][0]["Star_Grade"]);
		}

		// A bag weapon limit broken while another one is worn keeps its own price, not the worn one's.
		[Fact]
		public void LimitBrokenBagWeaponKeepsItsOwnPrice()
		{
			EnterLobby();
			Me()["gold"] = 400000;
			GameInformation.PlayerGold = 400000;
			JsonObject worn = Weapon(20, "ONESTAR", 0);
			worn["Status"] = "EQUIPPED";
			worn["Sell_Price"] = 40;
			List<JsonNode> weapons = new List<JsonNode> { worn, Weapon(24, "FOURSTAR", 10) };
			for (int id = 30; id < 46; id++)
				weapons.Add(Weapon(id, "FIVESTAR", 0));
			BlacksmithAdvanceScreen advance = OpenAdvance(weapons.ToArray());
			GameHarness.Run(UnityEngine.Object.FindObjectOfType<AccountLogin>().Char_Equipment(0));
			Assert.Equal(40, EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.itemPrice);

			// The break succeeds at the row's chance: on a failed one the next recipe is tried.
			for (int recipe = 30; ; recipe++)
			{
				SelectMain(24, "BlacksmithAdvanceInventoryItemDetailPanel");
				TapBag(recipe);
				advance.OnStartButtonClick();
				Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("BlacksmithAdvanceConfirmPanel") != null
					&& !advance.advancingAnimation.gameObject.activeSelf, 600));
				if ((string)((JsonArray)Me()["weapons"]).First(w => (int)w["InventoryID"] == 24)["Star_Grade"] == "FIVESTAR")
					break;
				(UIScreenManager.Instance.GetActiveScreen("BlacksmithAdvanceConfirmPanel") as BlacksmithAdvanceConfirmScreen).OnConfirmButtonClick();
				EngineHost.RunFrames(60);
			}
			Assert.Equal(100, advance.Weapon.itemPrice);
		}

		// The worn shirt advanced from its item window (at its last upgrade level its enhancement is the advance) is worn at its new
		// grade: the character's shirt slot holds the advanced shirt.
		[Fact]
		public void AnAdvancedWornShirtIsWornAtItsNewGrade()
		{
			EnterLobby();
			Me()["gold"] = 6000;
			GameInformation.PlayerGold = 6000;
			Me()["armors"] = new JsonArray { Shirt(51, "EQUIPPED"), Shirt(52, "UNEQUIPPED") };
			GameHarness.Run(UnityEngine.Object.FindObjectOfType<AccountLogin>().Char_Equipment(0));
			Assert.Equal(51, EquipmentDataHandlerVer2.Instance.ShirtSlot.ShirtItemData.itemID);

			(UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen).OnInventoryClick();
			EngineHost.RunFrames(30);
			InventorySystemScreen bag = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
			bag.OnArmorTabButtonClick();
			Assert.True(EngineHost.RunUntil(() => ArmorSlot(bag, 52) != null, 300));
			GameManager.g_fClickCoolTime = 0;
			ArmorSlot(bag, 51).OnPointerUp(null);
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("ItemDetailWindowPanel") != null, 300));
			EngineHost.RunFrames(10);
			(UIScreenManager.Instance.GetActiveScreen("ItemDetailWindowPanel") as ItemDetailWindowScreen).OnEnhancementButtonClick();
			EngineHost.RunFrames(30);
			BlacksmithAdvanceScreen advance = UIScreenManager.Instance.GetActiveScreen("BlacksmithAdvancePanel") as BlacksmithAdvanceScreen;
			Assert.Equal(51, advance.UpgradeSlotItem.ArmorItemData.itemID);
			// The other shirt tapped in the bag as the recipe.
			GameManager.g_fClickCoolTime = 0;
			ArmorSlot(bag, 52).OnPointerUp(null);
			EngineHost.RunFrames(60);
			Assert.Equal(52, advance.MaterialSlotItem.ArmorItemData.itemID);

			advance.OnStartButtonClick();
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("BlacksmithAdvanceConfirmPanel") != null, 600));

			Assert.Equal("TWOSTAR", (string)Me()["armors"][0]["Star_Grade"]);
			Assert.Equal(ArmorItem.ItemGrade.TWOSTAR, EquipmentDataHandlerVer2.Instance.ShirtSlot.ShirtItemData.itemGrade);
		}

		static JsonObject Shirt(int id, string status)
		{
			return new JsonObject { ["InventoryID"] = id, ["Equipment_Name"] = "Leather Shirt", ["Status"] = status, ["Star_Grade"] = "ONESTAR",
				["Required_Level"] = 1, ["Upgrade_Level"] = 10, ["Max_Upgrade_Level"] = 10, ["Defense"] = 7, ["Sell_Price"] = 50,
				["EquipmentType"] = "SHIRT", ["Character_ID"] = 1 };
		}

		static InventorySlot ArmorSlot(InventorySystemScreen bag, int id)
		{
			return bag.InventorySlotList.Find(s => s.ArmorItemData != null && s.ArmorItemData.itemID == id);
		}

		[Fact]
		public void FusionSpendsTheRankUpTokenThePreviewWasMadeWith()
		{
			EnterLobby();
			GameInformation.PlayerGold = 0;
			Me()["gold"] = 700;
			Me()["weapons"] = new JsonArray { Weapon(31, "TWOSTAR", 0) };
			Me()["materials"] = new JsonArray { new JsonObject { ["Inventory_ID"] = 41, ["Material"] = "Bronze Rank Up Token", ["Count"] = 2,
				["Material_TypeID"] = 25, ["Material_EquipmentID"] = 0, ["Sell_Price"] = 10 } };
			BlacksmithScreen blacksmith = OpenBlacksmith();
			blacksmith.OnClickWeaponMenu();
			blacksmith.OnBlacksmithFusionClick();
			EngineHost.RunFrames(30);
			BlacksmithFusionScreen fusion = UIScreenManager.Instance.GetActiveScreen("BlacksmithFusionSystemPanel") as BlacksmithFusionScreen;
			Assert.NotNull(fusion);

			// The weapon tapped in the bag, through the advance panel's detail panel.
			SelectMain(31, "BlacksmithAdvanceInventoryItemDetailPanel");
			// The rank up requirement tapped, and the bronze token's row (after the three level up ones) in its list.
			fusion.RankUpTokenRequirement.GetComponent<RequirementItemLoader>().OnRequirementClick();
			(UIScreenManager.Instance.GetActiveScreen("RequirementNavPanel") as RequirementNavScreen).inventoryRequirements[3].OnSelectButtonClick();
			Assert.True(EngineHost.RunUntil(() => fusion.InventorySlotItem.WeaponItemData != null && fusion.InventorySlotItem.WeaponItemData.itemName == "Broadsword", 300));
			// The preview of the rank up: the next grade, the two star row's attack gain.
			Assert.Equal(WeaponItem.ItemGrade.THREESTAR, fusion.InventorySlotItem.WeaponItemData.itemGrade);
			Assert.Equal(16, fusion.InventorySlotItem.WeaponItemData.attackMinValue);

			fusion.OnStartButtonClick();
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("BlacksmithFusionSystemPanel") == null, 600));

			Assert.Equal(200, GameInformation.PlayerGold);
			Assert.Equal(1, (int)Me()["materials"][0]["Count"]);
			Assert.Equal("THREESTAR", (string)Me()["weapons"][0]["Star_Grade"]);
		}
	
		// What a blacksmith panel's item picker (not in the source) does with a weapon of the bag: a copy of it in the panel's slot.
		static void PickWeapon(UpgradeSlot slot, int id)
		{
			slot.WeaponItemData = ObjectCloner.Clone(WeaponSlot(id).WeaponItemData);
			slot.SlotIndex = WeaponSlot(id).SlotIndex;
			slot.UpgradeSlotState = UpgradeSlot.SlotState.FULL;
		}

		// The inventory opened from the lobby HUD and a slot of its weapon tab tapped: the item detail window.
		static ItemDetailWindowScreen TapWeapon(int id)
		{
			LobbyHUDScreen hud = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
			hud.OnInventoryClick();
			EngineHost.RunFrames(30);
			InventorySystemScreen inventory = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
			inventory.OnWeaponTabButtonClick();
			EngineHost.RunFrames(30);
			InventorySlot slot = inventory.InventorySlotList.Find(s => s.WeaponItemData != null && s.WeaponItemData.itemID == id);
			GameManager.g_fClickCoolTime = 0;
			slot.OnPointerUp(null);
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("ItemDetailWindowPanel") != null, 300));
			EngineHost.RunFrames(10);
			return UIScreenManager.Instance.GetActiveScreen("ItemDetailWindowPanel") as ItemDetailWindowScreen;
		}

		[Fact]
		public void EnhancementButtonPutsTheWeaponInTheUpgradePanel()
		{
			EnterLobby();
			Me()["weapons"] = new JsonArray { Weapon(16, "TWOSTAR", 3) };
			ItemDetailWindowScreen detail = TapWeapon(16);
			Assert.True(detail.EnhancementBools[ItemDetailWindowScreen.UPGRADE_STRING]);

			detail.OnEnhancementButtonClick();

			BlacksmithUpgradeEquipmentScreen upgrade = null;
			Assert.True(EngineHost.RunUntil(() => (upgrade = UIScreenManager.Instance.GetActiveScreen("BlacksmithUpgradeEquipmentPanel") as BlacksmithUpgradeEquipmentScreen) != null
				&& upgrade.UpgradeSlotItem.WeaponItemData != null, 300));
			Assert.Equal(16, upgrade.UpgradeSlotItem.WeaponItemData.itemID);
			Assert.Equal("4000", upgrade.GoldValue.text);
			// Once the item's window has closed, the back bar's back closes the upgrade alone: the bag is as it was, its equipment view
			// (which its taps need) under the bar.
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("ItemDetailWindowPanel") == null, 300));
			((BackScreen)UIScreenManager.Instance.GetActiveScreen("BackPanel")).OnBackButtonClick();
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("BlacksmithUpgradeEquipmentPanel") == null, 300));
			Assert.NotNull(UIScreenManager.Instance.GetActiveScreen("EquipmentPanel"));
			Assert.NotNull(UIScreenManager.Instance.GetActiveScreen("BackPanel"));
		}

		[Fact]
		public void LockedSocketOpensForItsGoldAndMoonStone()
		{
			EnterLobby();
			JsonObject sword = Weapon(54, "THREESTAR", 0);
			sword["Max_Gemstone_Slot"] = 2;
			sword["Current_Gemstone_Slot"] = 0;
			Me()["weapons"] = new JsonArray { sword };
			Me()["gold"] = 5000;
			GameInformation.PlayerGold = 5000;
			Me()["materials"] = new JsonArray { new JsonObject { ["Inventory_ID"] = 66, ["Material"] = "Moon Stone", ["Count"] = 2, ["Material_TypeID"] = 3,
				["Material_EquipmentID"] = 700 } };
			ItemDetailWindowScreen detail = TapWeapon(54);

			// The first socket of a three star weapon: 3000 gold and a moon stone.
			detail.OnUnlockButtonClick(Program.Field<GemStoneSlot[]>(detail, "gemStoneSlots")[0]);
			(UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen).OnYesButtonClick();

			Assert.True(EngineHost.RunUntil(() => (int?)Me()["weapons"][0]["Current_Gemstone_Slot"] == 1, 600));
			Assert.Equal(2000, (int)Me()["gold"]);
			Assert.Equal(1, (int)Me()["materials"][0]["Count"]);
		}

		[Fact]
		public void GemIsMadeOfItsFragmentsAndSand()
		{
			EnterLobby();
			Me()["weapons"] = new JsonArray { Weapon(53, "THREESTAR", 0) };
			Me()["materials"] = new JsonArray {
				new JsonObject { ["Inventory_ID"] = 63, ["Material"] = "Ruby Fragment", ["Count"] = 130, ["Material_TypeID"] = 3, ["Material_EquipmentID"] = 611 },
				new JsonObject { ["Inventory_ID"] = 64, ["Material"] = "Unrefined Sand", ["Count"] = 10, ["Material_TypeID"] = 3, ["Material_EquipmentID"] = 621 } };
			ItemDetailWindowScreen detail = TapWeapon(53);

			// The gem info button, the ruby's fragment row, the unrefined sand, and create.
			detail.OnGemstoneInfoButtonClick();
			GemStoneCreateSelectScreen select = UIScreenManager.Instance.GetActiveScreen("GemStoneCreateSelectPanel") as GemStoneCreateSelectScreen;
			select.OnCreateGemstoneButtonClick(Program.Field<FragmentSlot[]>(select, "fragmentSlots")[0]);
			GemStoneCreationScreen creation = UIScreenManager.Instance.GetActiveScreen("GemStoneCreationPanel") as GemStoneCreationScreen;
			creation.OnSandSelectionButtonClick();
			SandSelectionScreen sands = UIScreenManager.Instance.GetActiveScreen("SandSelectionPanel") as SandSelectionScreen;
			sands.OnUnrefinedSandClick(sands.transform.Find("UnrefinedSand").GetComponent<Image>());
			creation.OnCreateButtonClick();

			// A hundred fragments and the ten sands make the ruby.
			Assert.True(EngineHost.RunUntil(() => (int)Me()["materials"][0]["Count"] == 30, 600));
			Assert.Equal("Ruby Gemstone", (string)Me()["materials"][1]["Material"]);
			Assert.Equal(2, ((JsonArray)Me()["materials"]).Count);
		}

		[Fact]
		public void GemGoesIntoTheWeaponsOpenSocket()
		{
			EnterLobby();
			JsonObject sword = Weapon(51, "THREESTAR", 0);
			sword["Max_Gemstone_Slot"] = 2;
			sword["Current_Gemstone_Slot"] = 1;
			Me()["weapons"] = new JsonArray { sword };
			Me()["materials"] = new JsonArray { new JsonObject { ["Inventory_ID"] = 61, ["Material"] = "Ruby Fragment", ["Count"] = 102,
				["Material_TypeID"] = 3, ["Material_EquipmentID"] = 611, ["Sell_Price"] = 1 } };
			ItemDetailWindowScreen detail = TapWeapon(51);
			// The tap loaded the gem tables.
			Assert.Equal("Ruby Gemstone", InventoryDataHandler.Instance.AvailableGemStones[0]);

			// The open socket tapped, then the ruby's row of the gemstone list.
			detail.OnAddGemstoneButtonClick(Program.Field<GemStoneSlot[]>(detail, "gemStoneSlots")[0]);
			AddGemstoneSelectScreen add = UIScreenManager.Instance.GetActiveScreen("AddGemStonePanel") as AddGemstoneSelectScreen;
			AddGemStoneSlot ruby = Program.Field<List<AddGemStoneSlot>>(add, "addGemStoneSlot")[0];
			Assert.Equal("Ruby Fragment", ruby.GemstoneFragmentName);
			add.OnSelectGemstoneButtonClick(ruby);
			DynamicYesNoConfirmationScreen yes = UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen;
			yes.OnYesButtonClick();
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("AddGemStonePanel") == null, 600));

			Assert.Equal("Ruby Gemstone", WeaponSlot(51).WeaponItemData.gemstoneName_One);
			Assert.Single((JsonArray)Me()["weaponGems"]);
			Assert.Equal(2, (int)Me()["materials"][0]["Count"]);
		}
	
		static JsonObject Accessory(int id, int rank)
		{
			return new JsonObject { ["InventoryAccessoryID"] = id, ["Equipment_ID"] = 1, ["AccessoryName"] = "Copper Ring", ["Status"] = "UNEQUIPPED",
				["Accessory_Type"] = 1, ["Rank"] = rank, ["UpgradeLevel"] = 0, ["Current_EXP"] = 0, ["Default_Type"] = 1, ["Default_Amount"] = 5,
				["Required_Accessory_Level"] = 1, ["Accessory_SellPrice"] = 10 };
		}

		static AccessoryItem AccessorySlot(int id)
		{
			return InventoryDataHandler.Instance.AccessoryItemsSlot.Find(a => a != null && a.InventoryID == id);
		}

		[Fact]
		public void NormalAccessoryCraftedWithoutItsMaterialsIsRefusedByTheServer()
		{
			EnterLobby();
			Me()["materials"] = new JsonArray();
			Me()["gold"] = 100000;
			BlacksmithScreen blacksmith = OpenBlacksmith();
			blacksmith.OnClickAccessoryMenu();
			blacksmith.GetComponent<BlacksmithScreen_Accesory>().OnAccesoryProduction();
			EngineHost.RunFrames(60);
			AccessoryFabrication fabrication = UIScreenManager.Instance.GetActiveScreen("BlacksmithAccessoryFabricationPanel") as AccessoryFabrication;
			Assert.NotNull(fabrication);

			// A normal accessory (the panel's first tier, which the client does not check) with none of its materials in the bag.
			fabrication.SoloMakingButtonClick();
			EngineHost.RunFrames(10);
			(UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen).OnYesButtonClick();

			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") != null, 600));
			Assert.Equal("Insufficient material.", (UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen).MessageLabel.text);
			Assert.Equal(100000, (int)Me()["gold"]);
		}
	
		[Fact]
		public void AccessoryUpgradeUsesUpTheMaterialAccessory()
		{
			EnterLobby();
			Me()["accessories"] = new JsonArray { Accessory(71, 0), Accessory(72, 0) };
			BlacksmithScreen blacksmith = OpenBlacksmith();
			blacksmith.OnClickAccessoryMenu();
			blacksmith.GetComponent<BlacksmithScreen_Accesory>().OnAccesoryUpgared();
			EngineHost.RunFrames(30);
			AccessoryUpgrade upgrade = UIScreenManager.Instance.GetActiveScreen("BlacksmithAccessoryUpgrade") as AccessoryUpgrade;
			Assert.NotNull(upgrade);
			Assert.NotNull(AccessorySlot(72));

			// The first accessory handed to the panel from the inventory, the other one put in by auto-registration.
			upgrade.StartCoroutine(upgrade.DeleySetting(AccessorySlot(71), AccessorySlot(71).SlotIndex));
			EngineHost.RunFrames(5);
			upgrade.OnEnrollmentButtonClick();
			EngineHost.RunFrames(5);
			upgrade.OnUpgradeButtonClick();

			Assert.True(EngineHost.RunUntil(() => AccessorySlot(72) == null, 600));
			Assert.NotNull(AccessorySlot(71));
			Assert.Single((JsonArray)Me()["accessories"]);
			// A normal accessory gives 100 experience; a level of a normal one takes 500.
			Assert.Equal(100, (int)Me()["accessories"][0]["Current_EXP"]);
			Assert.Equal(0, (int)Me()["accessories"][0]["UpgradeLevel"]);
		}

		// The accessory upgrade's shield asked for with none held opens the item mall on its consumables.
		[Fact]
		public void AShieldNotHeldOpensTheMallsConsumables()
		{
			EnterLobby();
			Me()["accessories"] = new JsonArray { Accessory(71, 0) };
			BlacksmithScreen blacksmith = OpenBlacksmith();
			blacksmith.OnClickAccessoryMenu();
			blacksmith.GetComponent<BlacksmithScreen_Accesory>().OnAccesoryUpgared();
			EngineHost.RunFrames(30);
			AccessoryUpgrade upgrade = UIScreenManager.Instance.GetActiveScreen("BlacksmithAccessoryUpgrade") as AccessoryUpgrade;

			upgrade.OnUpgradeShieldItemClick();
			(UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen).OnYesButtonClick();

			Assert.True(EngineHost.RunUntil(() => (UIScreenManager.Instance.GetActiveScreen("ItemMallPanel") as ItemMallScreen)?.slotHeaderText.text == Localization.Localize("Consumables"), 600), "the consumables did not open");
			Assert.Null(UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2"));
		}
	
		[Fact]
		public void EvolutionRaisesTheAccessoryOneGrade()
		{
			EnterLobby();
			JsonObject ring = Accessory(81, 0);
			ring["UpgradeLevel"] = 5;
			Me()["accessories"] = new JsonArray { ring };
			Me()["gold"] = 51000;
			BlacksmithScreen blacksmith = OpenBlacksmith();
			blacksmith.OnClickAccessoryMenu();
			blacksmith.OnEvolutionButtonClick();
			(UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen).OnAccessoryTabButtonClick();
			EngineHost.RunFrames(30);
			AccessoryEvolution evolution = UIScreenManager.Instance.GetActiveScreen("BlacksmithAccessoryEvolution") as AccessoryEvolution;
			Assert.NotNull(evolution);
			Assert.NotNull(AccessorySlot(81));

			// The ring handed to the panel from the inventory, evolved and confirmed.
			evolution.StartCoroutine(evolution.DeleySetting(AccessorySlot(81)));
			EngineHost.RunFrames(5);
			evolution.OnEvolutionButtonClick();
			(UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen).OnYesButtonClick();

			Assert.True(EngineHost.RunUntil(() => AccessorySlot(81) != null && AccessorySlot(81).Grade == AccessoryItem.AccessoryGrade.Rare, 600));
			Assert.Equal(1, (int)Me()["accessories"][0]["Rank"]);
			Assert.Equal("Silver Ring", (string)Me()["accessories"][0]["AccessoryName"]);
			Assert.Equal(0, AccessorySlot(81).ItemUpgradeLevel);
			// A normal accessory's evolution costs 50000 gold, as the panel shows it.
			Assert.Equal(1000, (int)Me()["gold"]);
		}
	
		[Fact]
		public void GivingOptionsUsesAScrollAndCountsTheTry()
		{
			EnterLobby();
			Me()["accessories"] = new JsonArray { Accessory(91, 2) };
			Me()["gold"] = 60000;
			Me()["materials"] = new JsonArray { new JsonObject { ["Inventory_ID"] = 92, ["Material"] = "Option Scroll", ["Count"] = 3,
				["Material_TypeID"] = 30, ["Material_EquipmentID"] = 564, ["Sell_Price"] = 10 } };
			BlacksmithScreen blacksmith = OpenBlacksmith();
			blacksmith.OnClickAccessoryMenu();
			blacksmith.GetComponent<BlacksmithScreen_Accesory>().OnGivingOptions();
			EngineHost.RunFrames(30);
			AccessoryGivingOptions options = UIScreenManager.Instance.GetActiveScreen("BlacksmithAccessoryGivingOptions") as AccessoryGivingOptions;
			Assert.NotNull(options);
			Assert.NotNull(AccessorySlot(91));

			// The unique ring handed to the panel from the inventory, then the reroll button.
			options.StartCoroutine(options.DeleySetting(AccessorySlot(91)));
			EngineHost.RunFrames(5);
			options.OnReclamation();

			Assert.True(EngineHost.RunUntil(() => (int?)Me()["materials"][0]["Count"] == 2 && !Program.Field<bool>(options, "Optioning"), 600));
			Assert.Equal(1, (int)Me()["accessories"][0]["Option_Count"]);
			Assert.Equal(1, AccessorySlot(91).UpgradeTryCount);
			// Each option given is one the client names (its CharSubOption ids).
			Assert.Equal(2, AccessorySlot(91).SubOptions.Length);
			Assert.All(AccessorySlot(91).SubOptions, option => Assert.NotEqual(AccessoryItem.ItemOptions.None, option.OptionKinds));
			// A first try costs 50000 gold, as the panel shows it.
			Assert.Equal(10000, (int)Me()["gold"]);
		}
	
		[Fact]
		public void MaterialProcessingOfEnoughOreEndsInTheSuccessNotice()
		{
			EnterLobby();
			Me()["materials"] = new JsonArray { new JsonObject { ["Inventory_ID"] = 95, ["Material"] = "Iron Ore", ["Count"] = 350,
				["Material_TypeID"] = 1, ["Material_EquipmentID"] = 357, ["Sell_Price"] = 1 } };
			ProductionCountPopup.iCount = 1;
			BlacksmithScreen blacksmith = OpenBlacksmith();
			blacksmith.OnClickAccessoryMenu();
			blacksmith.GetComponent<BlacksmithScreen_Accesory>().OnMaterialProduction();
			EngineHost.RunFrames(30);
			MaterialProcessing processing = UIScreenManager.Instance.GetActiveScreen("BlacksmithMateriaProcessing") as MaterialProcessing;
			Assert.NotNull(processing);

			// Iron ore (the first button), made once and confirmed.
			processing.OnProductiondifficulty(1);
			Assert.Equal("350 / 100", processing.ItemCountText.text);
			processing.OnMakingButtonClick();
			(UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen).OnYesButtonClick();

			Assert.True(EngineHost.RunUntil(() => processing.NoticeScreen.activeSelf, 600));
			Assert.Equal("Material processing succeeded.", processing.NoticeText.text);
			Assert.Equal(250, (int)Me()["materials"][0]["Count"]);
			Assert.Equal("Unique Iron Ore", (string)Me()["materials"][1]["Material"]);

			// With 250 left, the count popup's three at once is more than held: refused; two at once take 200 and make two.
			processing.OnCloseNoice();
			EngineHost.RunFrames(60);
			processing.OnMultyCountButtonClick();
			ProductionCountPopup popup = UIScreenManager.Instance.GetActiveScreen("MultyProductionCountPopup") as ProductionCountPopup;
			popup.OnUpArrowClick();
			popup.OnUpArrowClick();
			popup.OnYesButton();
			Assert.Equal("250 / 300", processing.ItemCountText.text);
			processing.OnMakingButtonClick();
			Assert.Equal("Insufficient material.", ErrorMessage());
			UIScreenManager.Instance.ForceHide("DynamicErrorPanel");
			processing.OnMultyCountButtonClick();
			popup = UIScreenManager.Instance.GetActiveScreen("MultyProductionCountPopup") as ProductionCountPopup;
			popup.OnDownArrowClick();
			popup.OnYesButton();
			processing.OnMakingButtonClick();
			(UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen).OnYesButtonClick();
			Assert.True(EngineHost.RunUntil(() => (int)Me()["materials"][0]["Count"] == 50, 600));
			Assert.Equal(3, (int)Me()["materials"][1]["Count"]);
			ProductionCountPopup.iCount = 1;
		}
	
		[Fact]
		public void PotionBrewWithTheListedMaterialsReachesTheResult()
		{
			EnterLobby();
			Me()["gold"] = 30000;
			GameInformation.PlayerGold = 30000;
			Me()["materials"] = new JsonArray {
				new JsonObject { ["Inventory_ID"] = 101, ["Material"] = "Borage", ["Count"] = 20, ["Material_TypeID"] = 2, ["Material_EquipmentID"] = 361 },
				new JsonObject { ["Inventory_ID"] = 102, ["Material"] = "Thyme", ["Count"] = 7, ["Material_TypeID"] = 2, ["Material_EquipmentID"] = 402 } };
			Me()["items"] = new JsonArray {
				new JsonObject { ["Item_ID"] = 103, ["Item"] = "Large HP Potion", ["Count"] = 1, ["Status"] = "UNEQUIPPED" },
				new JsonObject { ["Item_ID"] = 104, ["Item"] = "Large MP Potion", ["Count"] = 2, ["Status"] = "UNEQUIPPED" } };
			BlacksmithScreen blacksmith = OpenBlacksmith();
			blacksmith.OnPotionManufactureButtonClick();
			PotionManufactureScreen potion = UIScreenManager.Instance.GetActiveScreen("PotionManufacturePanel") as PotionManufactureScreen;
			Assert.NotNull(potion);
			Assert.True(EngineHost.RunUntil(() => potion.Manufacturing_matNum_texts[1].text == "7/5", 300));
			Assert.Equal("1/1", potion.Manufacturing_matNum_texts[2].text);

			potion.OnClickManufacture();

			// The brew takes the herbs and potions; a success (the table's chance) its gold, and gives a potion.
			Assert.True(EngineHost.RunUntil(() => potion.Result_fail.activeSelf || potion.Result_success.activeSelf, 600));
			Assert.Equal(2, (int)Me()["materials"][0]["Count"]);
			Assert.Equal(potion.Result_success.activeSelf ? 10000 : 30000, (int)Me()["gold"]);
			Assert.Equal(potion.Result_success.activeSelf ? 2 : 1, ((JsonArray)Me()["items"]).Count);
		}
	
		[Fact]
		public void CraftingShowsTheHeldFragmentsAndRefusesAStoneBelowItsCost()
		{
			EnterLobby();
			Me()["lifeFragment"] = 150;
			Me()["materials"] = new JsonArray { new JsonObject { ["Inventory_ID"] = 111, ["Material"] = "Fighter Evolution Stone", ["Count"] = 2,
				["Material_TypeID"] = 20, ["Material_EquipmentID"] = 500 } };
			BlacksmithScreen blacksmith = OpenBlacksmith();
			blacksmith.OnCraftEvolutionStoneButtonClick();
			CraftingScreen crafting = UIScreenManager.Instance.GetActiveScreen("CraftingPanel") as CraftingScreen;
			Assert.NotNull(crafting);
			Text[] counts = Program.Field<Text[]>(crafting, "craftingSlotStoneNums");
			Assert.True(EngineHost.RunUntil(() => counts[0].text == "150", 300));
			Assert.Equal("2", counts[1].text);
			CraftingSlot fighter = Program.Field<CraftingSlot[]>(crafting, "craftingSlots")[0];
			Assert.Equal("150 / 200", fighter.lifeFragment.text);

			fighter.OnCraftButtonClick("a");
			(UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen).OnYesButtonClick();
			EngineHost.RunFrames(10);

			Assert.Equal("You don't have enough the life fragments", ErrorMessage());

			// With the fragments a stone takes: they are spent, and the stone given at the table's chance.
			Me()["lifeFragment"] = 230;
			GameHarness.Run(crafting.Life_Data());
			fighter.OnCraftButtonClick("a");
			(UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen).OnYesButtonClick();
			Assert.True(EngineHost.RunUntil(() => (int)Me()["lifeFragment"] == 30, 600));
			EngineHost.RunFrames(30);
			Assert.InRange((int)Me()["materials"][0]["Count"], 2, 3);

			// Each stone has its slot, which asks for its own stone: the archer's, and the random one's (80 fragments).
			CraftingSlot[] slots = Program.Field<CraftingSlot[]>(crafting, "craftingSlots");
			CraftingSlot archer = System.Array.Find(slots, slot => slot.stoneName == "Archer Evolution Stone");
			archer.OnCraftButtonClick("d");
			Assert.Equal("Are you sure you want to create a Archer Evolution Stone?",
				(UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen).MessageLabel.text);
			UIScreenManager.Instance.ForceHide("DynamicYesNoConfirmationPanel");
			GameHarness.Run(crafting.Life_Data());
			CraftingSlot random = System.Array.Find(slots, slot => slot.stoneName == "Random Evolution Stone");
			Assert.Equal("30 / 80", random.lifeFragment.text);
		}
	
		[Fact]
		public void SocketGemIsUpgradedThenTakenOutForItsDiamonds()
		{
			EnterLobby();
			JsonObject sword = Weapon(52, "THREESTAR", 0);
			sword["Max_Gemstone_Slot"] = 2;
			sword["Current_Gemstone_Slot"] = 1;
			Me()["weapons"] = new JsonArray { sword };
			JsonObject ruby = new JsonObject { ["Inventory_ID"] = 62, ["Material"] = "Ruby Gemstone", ["Count"] = 1, ["Bonus_ID"] = 1, ["Bonus_Rate"] = 5,
				["Material_TypeID"] = 1, ["Material_EquipmentID"] = 7, ["Sell_Price"] = 10 };
			Me()["materials"] = new JsonArray { new JsonObject { ["Inventory_ID"] = 65, ["Material"] = "Ruby Fragment", ["Count"] = 100, ["Material_TypeID"] = 3,
				["Material_EquipmentID"] = 611 }, new JsonObject { ["Inventory_ID"] = 66, ["Material"] = "Ruby Gemstone", ["Count"] = 1, ["Bonus_ID"] = 1,
				["Bonus_Rate"] = 5, ["Material_TypeID"] = 1, ["Material_EquipmentID"] = 7, ["Sell_Price"] = 10 } };
			Me()["gem"] = 25;
			Me()["weaponGems"] = new JsonArray { new JsonObject { ["InventoryID"] = 52, ["OnEquipment_Slot"] = 1, ["Gemstone_InventoryID"] = 62,
				["Gemstone_Name"] = "Ruby Gemstone", ["Bonus_Name"] = 1, ["Bonus_Stat_Value"] = 5, ["Upgrade_Value"] = 0, ["material"] = ruby } };
			ItemDetailWindowScreen detail = TapWeapon(52);
			Assert.Equal("Ruby Gemstone", WeaponSlot(52).WeaponItemData.gemstoneName_One);

			// The ruby's socket: Upgrade, for its hundred fragments, and Yes.
			detail.OnUpgradeGemstoneButtonClick(Program.Field<GemStoneSlot[]>(detail, "gemStoneSlots")[0]);
			(UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen).OnYesButtonClick();
			Assert.True(EngineHost.RunUntil(() => (int)Me()["weaponGems"][0]["Upgrade_Value"] == 1, 600));
			Assert.Single((JsonArray)Me()["materials"]);
			EngineHost.RunFrames(30);

			// Then Remove, and Yes.
			detail.OnRemoveGemstoneButtonClick(Program.Field<GemStoneSlot[]>(detail, "gemStoneSlots")[0]);
			(UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen).OnYesButtonClick();
			Assert.True(EngineHost.RunUntil(() => ErrorMessage() == "Gemstone removed successfully", 600));
			EngineHost.RunFrames(30);

			Assert.Empty((JsonArray)Me()["weaponGems"]);
			Assert.Equal(5, (int)Me()["gem"]);
			// The gem goes onto the held stack of its kind, not into a second row.
			Assert.Single((JsonArray)Me()["materials"]);
			Assert.Equal(2, (int)Me()["materials"][0]["Count"]);
			Assert.NotNull(InventoryDataHandler.Instance.MaterialInventorySlot.Find(m => m.MaterialItemData != null && m.MaterialItemData.itemID == 66
				&& m.MaterialItemData.materialCount == 2));
			Assert.NotEqual("Ruby Gemstone", WeaponSlot(52).WeaponItemData.gemstoneName_One);
		}

		[Fact]
		public void UpgradeWithoutTheGoldAsksToBuyAndSendsNothing()
		{
			EnterLobby();
			Me()["weapons"] = new JsonArray { Weapon(14, "TWOSTAR", 2), Weapon(15, "ONESTAR", 0) };
			GameInformation.PlayerGold = 2999;
			BlacksmithScreen blacksmith = OpenBlacksmith();
			blacksmith.OnClickWeaponMenu();
			blacksmith.OnUpgradeEquipmentButtonClick();
			EngineHost.RunFrames(30);
			BlacksmithUpgradeEquipmentScreen upgrade = UIScreenManager.Instance.GetActiveScreen("BlacksmithUpgradeEquipmentPanel") as BlacksmithUpgradeEquipmentScreen;
			PickWeapon(upgrade.UpgradeSlotItem, 14);
			// The cost of +3: 3000 gold.
			upgrade.GoldValue.text = "3000";
			upgrade.MaterialSlotList[0].WeaponItemData = ObjectCloner.Clone(WeaponSlot(15).WeaponItemData);
			upgrade.MaterialSlotList[0].SlotIndex = WeaponSlot(15).SlotIndex;
			upgrade.MaterialSlotList[0].InitializeMaterialSlotSprite();

			upgrade.OnStartButtonClick();
			EngineHost.RunFrames(60);

			Assert.NotNull(UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel"));
			Assert.Equal(2, ((JsonArray)Me()["weapons"]).Count);
			Assert.NotNull(WeaponSlot(15));
			Assert.Equal(2999, GameInformation.PlayerGold);
		}
	}
}
