using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	// Inventory and progression.
	public class InventoryTests
	{
		static JsonObject Me()
		{
			foreach (JsonNode a in (JsonArray)GameHarness.Server.Store["accounts"])
				if (a["uuid"].ToString() == GameInformation.UserUniqueID)
					return (JsonObject)a["chars"][GameInformation.CharacterPlayer];
			return null;
		}

		// A new player past the tutorial, in the lobby with its HUD.
		static void EnterLobby()
		{
			GameHarness.Begin();
			// The panels an earlier test made from the downloaded bundles are not kept (a new run makes them again).
			foreach (AssetBundle bundle in AssetBundleLoader.Instance.dictAssetBundleRef.Values)
				bundle.Unload(false);
			GameHarness.Login();
			GameInformation.CharacterPlayer = 0;
			// What the game reads from the character's stats before the lobby (its bag sizes).
			GameHarness.BagSizes(Me());
			GameInformation.PlayerLevel = (int)Me()["level"];
			// A player past the whole tutorial.
			GameInformation.IsLobbyFirstTutorialDone = GameInformation.IsForestTutorialDones = GameInformation.IsForestTutorialRewardsDone = true;
			GameInformation.IsLobbySecondTutorialDone = GameInformation.IsUpgradeEquipmentTutorialDone = GameInformation.IsInventoryTutorialDone = true;
			GameInformation.IsCompanionEquipTutorialDone = GameInformation.IsCompanionStrengthenTutorialDone = GameInformation.isCompanionEvolveTutorialDone = true;
			GameInformation.IsSkillTutorialDone = GameInformation.IsAccountTutorialDone = true;
			// A new character loads its inventory again (as SettingsScreen does on a character change).
			InventoryDataHandler.Instance.FirstLoadWeapon = false;
			InventoryDataHandler.Instance.FirstLoadArmor = false;
			InventoryDataHandler.Instance.FirstLoadArmorCostume = false;
			InventoryDataHandler.Instance.FirstLoadItem = false;
			InventoryDataHandler.Instance.FirstLoadMaterial = false;
			InventoryDataHandler.Instance.FirstLoadAccessory = false;
			SkillsDataHandler.Instance.IsFirstLoadSkillsInventory = false;
			PetInventoryDataHandler.Instance.IsFirstLoadPetInventory = false;

			// The bundles are downloaded in the title scene, before the lobby; the scenes and the panels are the start's.
			Program.RegisterScenes();
			Program.RegisterPrefabs();
			SceneManager.LoadScene("TitleScreenVersion2");
			EngineHost.Frame();
			Assert.True(EngineHost.RunUntil(() => !GameInformation.AssetLoading, 3000));
			// The login loads what the character wears.
			AccountLogin login = UnityEngine.Object.FindObjectOfType<AccountLogin>();
			GameHarness.Run(login.Char_Equipment(0));

			// As the lobby's loading step names it.
			GameInformation.SceneName = "Lobby";
			SceneManager.LoadScene("Lobby");
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance != null && Hud() != null, 100));
		}

		static LobbyHUDScreen Hud()
		{
			return UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
		}

		// The HUD's bag button.
		static InventorySystemScreen OpenInventory()
		{
			Hud().OnInventoryClick();
			EngineHost.Frame();
			InventorySystemScreen screen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
			Assert.NotNull(screen);
			// Opening loads the weapons, then the armour.
			Assert.True(EngineHost.RunUntil(() => InventoryDataHandler.Instance.FirstLoadArmor && screen.InventorySlotList[0].WeaponItemData != null, 300));
			EngineHost.RunFrames(10);
			return screen;
		}

		// Taps a slot of the bag and waits for its detail window.
		static ItemDetailWindowScreen TapSlot(InventorySlot slot)
		{
			slot.OnPointerUp(null);
			ItemDetailWindowScreen detail = null;
			Assert.True(EngineHost.RunUntil(() => (detail = UIScreenManager.Instance.GetActiveScreen("ItemDetailWindowPanel") as ItemDetailWindowScreen) != null, 300));
			EngineHost.RunFrames(5);
			return detail;
		}

		static JsonObject Stored(string list, string idField, object id)
		{
			foreach (JsonNode n in (JsonArray)Me()[list])
				if (n[idField].ToString() == id.ToString())
					return (JsonObject)n;
			return null;
		}

		static JsonObject Weapon(int id, string name, string status)
		{
			return new JsonObject { ["InventoryID"] = id, ["Equipment_Name"] = name, ["Status"] = status, ["Star_Grade"] = "TWOSTAR",
				["Required_Level"] = 1, ["Upgrade_Level"] = 3, ["Attack_Min"] = 10, ["Attack_Max"] = 20, ["Sell_Price"] = 100, ["EquipmentType"] = "WEAPON", ["Character"] = 0 };
		}

		static JsonObject Armor(int id, string name, string type, string status)
		{
			return new JsonObject { ["InventoryID"] = id, ["Equipment_Name"] = name, ["Status"] = status, ["Star_Grade"] = "ONESTAR",
				["Required_Level"] = 1, ["Upgrade_Level"] = 0, ["Defense"] = 7, ["Sell_Price"] = 50, ["EquipmentType"] = type, ["Character_ID"] = 1 };
		}

		// The bag shows the weapons and, on its armour tab, the armour the server holds.
		[Fact]
		public void BrowseShowsTheWeaponsAndArmourTheServerHolds()
		{
			EnterLobby();
			Me()["weapons"] = new JsonArray { Weapon(501, "Broadsword", "UNEQUIPPED") };
			Me()["armors"] = new JsonArray { Armor(601, "Leather Shirt", "SHIRT", "UNEQUIPPED") };

			InventorySystemScreen screen = OpenInventory();
			Assert.Equal(InventorySlot.SlotState.FULL, screen.InventorySlotList[0].InventorySlotState);
			Assert.Equal("Broadsword", screen.InventorySlotList[0].WeaponItemData.itemName);
			Assert.NotEqual(InventorySlot.SlotState.FULL, screen.InventorySlotList[1].InventorySlotState);

			screen.OnArmorTabButtonClick();
			Assert.True(EngineHost.RunUntil(() => screen.InventorySlotList[0].ArmorItemData != null, 300));
			Assert.Equal("Leather Shirt", screen.InventorySlotList[0].ArmorItemData.itemName);
			Assert.Equal(ArmorItem.ItemType.SHIRT, screen.InventorySlotList[0].ArmorItemData.itemType);

			// The back bar closes the bag and the equipment panel.
			((BackScreen)UIScreenManager.Instance.GetActiveScreen("BackPanel")).OnBackButtonClick();
			Assert.Null(UIScreenManager.Instance.GetActiveScreen("EquipmentPanel"));
			Assert.Null(UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel"));
		}

		// A weapon from the bag is worn (and saved so), then taken off again.
		[Fact]
		public void EquipAndUnequipAWeaponSavesItsStatus()
		{
			EnterLobby();
			Me()["weapons"] = new JsonArray { Weapon(501, "Broadsword", "UNEQUIPPED") };
			InventorySystemScreen screen = OpenInventory();

			ItemDetailWindowScreen detail = TapSlot(screen.InventorySlotList[0]);
			detail.OnEquipButtonClick();
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("ItemDetailWindowPanel") == null, 300));
			Assert.Equal("EQUIPPED", (string)Stored("weapons", "InventoryID", 501)["Status"]);
			Assert.Equal(EquipmentSlot.SlotStatus.EQUIPPED, EquipmentDataHandlerVer2.Instance.WeaponSlot.EquipSlotStatus);
			Assert.Equal(501, EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.itemID);

			detail = TapSlot(screen.InventorySlotList[0]);
			detail.OnUnequipButtonClick();
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("ItemDetailWindowPanel") == null, 300));
			Assert.Equal("UNEQUIPPED", (string)Stored("weapons", "InventoryID", 501)["Status"]);
			Assert.Equal(EquipmentSlot.SlotStatus.EMPTY, EquipmentDataHandlerVer2.Instance.WeaponSlot.EquipSlotStatus);
			// Its attack no longer counts (the stats read the slot's data whatever its status); the bag's sword keeps its own.
			Assert.Equal(GameFormulas.Instance.PlayerMaxATK(GameInformation.PlayerLevel, GameInformation.Strength, 0), GameInformation.AttackMax);
			Assert.Equal(20, screen.InventorySlotList[0].WeaponItemData.attackMaxValue);
		}

		// A weapon above the player's level: the equip is refused and nothing is saved.
		[Fact]
		public void AWeaponAboveThePlayersLevelIsNotEquipped()
		{
			EnterLobby();
			JsonObject weapon = Weapon(502, "Great Sword", "UNEQUIPPED");
			weapon["Required_Level"] = 10;
			Me()["weapons"] = new JsonArray { weapon };
			InventorySystemScreen screen = OpenInventory();

			ItemDetailWindowScreen detail = TapSlot(screen.InventorySlotList[0]);
			detail.OnEquipButtonClick();
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") != null, 300));
			EngineHost.RunFrames(30);
			Assert.Equal("UNEQUIPPED", (string)Stored("weapons", "InventoryID", 502)["Status"]);
		}

		// The old back end's weapon list of an odd length: every other entry is sent, the unpaired last one too.
		[Fact]
		public void AnOddLengthWeaponListSendsItsLastWeaponToo()
		{
			GameHarness.Begin();
			SendLog.testServerLog log = new GameObject("log").AddComponent<SendLog.testServerLog>();
			GameHarness.Run(new ServerFunction.OLDInventory().Set_a_Item_inInventory(0, new List<int> { 501, 1, 502, 1, 503 }));
			UnityEngine.Object.DestroyImmediate(log.gameObject);
			Assert.Contains(log.Lines, l => l.Contains("Set_Weapon_Inventory.php") && l.Contains("item_ids, value(string) :501,502,503\n"));
		}

		// Touching a weapon fetches its current stats (here upgraded since the bag was loaded) for its detail window.
		[Fact]
		public void TouchingAWeaponShowsTheStatsTheServerHoldsNow()
		{
			EnterLobby();
			Me()["weapons"] = new JsonArray { Weapon(501, "Broadsword", "UNEQUIPPED") };
			InventorySystemScreen screen = OpenInventory();
			JsonObject stored = Stored("weapons", "InventoryID", 501);
			stored["Attack_Min"] = 15;
			stored["Attack_Max"] = 25;
			stored["Current_Exp"] = 40;
			stored["Required_Exp"] = 100;

			ItemDetailWindowScreen detail = TapSlot(screen.InventorySlotList[0]);
			WeaponItem weapon = screen.CurrentSlot.WeaponItemData;
			Assert.Equal(40, weapon.currentExp);
			Assert.Equal(100, weapon.requiredExp);
			Assert.Equal("15~25", Program.Field<Text>(detail, "weaponBaseDmgValueLabel").text);
		}

		// A box from the bag's materials is opened; one box of the stack is used up.
		[Fact]
		public void OpeningAnItemBoxUsesOneBoxUp()
		{
			EnterLobby();
			// Two of the item mall's treasure boxes (the shipped box table's 330: three Large HP Potions, two Moon Stones and three accessories).
			Me()["materials"] = new JsonArray { new JsonObject { ["Inventory_ID"] = 900, ["Material"] = "TreasureBox", ["Desc"] = "", ["Count"] = 2,
				["Sell_Price"] = 0, ["Material_TypeID"] = 4, ["Material_EquipmentID"] = 330 } };
			InventorySystemScreen screen = OpenInventory();
			screen.OnMaterialTabButtonClick();
			Assert.True(EngineHost.RunUntil(() => screen.InventorySlotList[0].MaterialItemData != null && screen.InventorySlotList[0].InventorySlotState == InventorySlot.SlotState.FULL, 300));

			ItemDetailWindowScreen detail = TapSlot(screen.InventorySlotList[0]);
			detail.OnClaimButtonClick();
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") != null, 300));
			Assert.Equal(1, (int)Stored("materials", "Inventory_ID", 900)["Count"]);
			Assert.Equal(1, InventoryDataHandler.Instance.MaterialInventorySlot[0].MaterialItemData.materialCount);
			Assert.Equal(2, (int)Stored("materials", "Material", "Moon Stone")["Count"]);
			Assert.Equal(3, (int)Stored("items", "Item", "Large HP Potion")["Count"]);
			// After a new character's Small MP Potion.
			Assert.Equal("Large HP Potion", InventoryDataHandler.Instance.ItemInventorySlot[1].ItemData.itemName);
			Assert.Equal("Companion Ring", InventoryDataHandler.Instance.AccessoryItemsSlot[1].ItemName);
		}

		// The bag's accessory tab lists a worn accessory before the others, here three of a lower type listed before it.
		[Fact]
		public void TheAccessoryTabListsAWornAccessoryFirst()
		{
			EnterLobby();
			Me()["accessories"] = new JsonArray { Accessory(71, 1, "UNEQUIPPED"), Accessory(73, 1, "UNEQUIPPED"), Accessory(74, 1, "UNEQUIPPED"),
				Accessory(72, 2, "EQUIPPED") };
			InventorySystemScreen screen = OpenInventory();

			screen.OnAccessoryTabButtonClick();
			Assert.True(EngineHost.RunUntil(() => InventoryDataHandler.Instance.FirstLoadAccessory, 300));
			Assert.Equal(72, InventoryDataHandler.Instance.AccessoryItemsSlot[0].InventoryID);
		}

		// Costumes on two pages (a bag of 32 costume slots): the left arrow from the second page shows the first page's again.
		[Fact]
		public void TheLeftArrowTakesTheCostumeTabBackAPage()
		{
			EnterLobby();
			JsonArray costumes = new JsonArray();
			for (int id = 801; id <= 817; id++)
				costumes.Add(new JsonObject { ["ArmorID"] = id, ["Armor"] = "Campus Shirt", ["Price"] = 0, ["Status"] = "UNEQUIPPED",
					["ArmorEquipmentType"] = "SHIRT", ["Defense"] = 1, ["ExpRate"] = 0, ["Character_ID"] = 1 });
			Me()["costumes"] = costumes;
			Me()["unlock"]["costume"] = 32;
			GameHarness.BagSizes(Me());
			InventorySystemScreen screen = OpenInventory();

			screen.OnCostumeTabButtonClick();
			Assert.True(EngineHost.RunUntil(() => screen.InventorySlotList[0].ArmorItemData?.itemID == 801, 300));
			screen.OnRightArrowButtonClick();
			Assert.True(EngineHost.RunUntil(() => screen.InventorySlotList[0].ArmorItemData?.itemID == 817, 300));
			screen.OnLeftArrowButtonClick();
			EngineHost.RunFrames(10);
			Assert.Equal(801, screen.InventorySlotList[0].ArmorItemData.itemID);
		}

		static JsonObject Accessory(int id, int type, string status)
		{
			return new JsonObject { ["InventoryAccessoryID"] = id, ["Equipment_ID"] = 1, ["AccessoryName"] = "Copper Ring", ["Status"] = status,
				["Accessory_Type"] = type, ["Rank"] = 0, ["UpgradeLevel"] = 0, ["Current_EXP"] = 0, ["Default_Type"] = 1, ["Default_Amount"] = 5,
				["Required_Accessory_Level"] = 1, ["Accessory_SellPrice"] = 10 };
		}

		static JsonObject Potion(int id, string name, int count)
		{
			return new JsonObject { ["Item_ID"] = id, ["Item"] = name, ["Desc"] = "", ["Count"] = count, ["Price"] = 10, ["Item_Type"] = "CONSUMABLES",
				["Effect_Type"] = "HPREGEN", ["Effect_Rate"] = 0.3, ["Max_Cooldown"] = 5, ["Status"] = "UNEQUIPPED" };
		}

		// On the world map the player takes a potion to the stage; the potion slot is saved.
		[Fact]
		public void APotionTakenToTheStageIsSaved()
		{
			EnterLobby();
			JsonObject mpPotion = Potion(302, "Small MP Potion", 3);
			mpPotion["Effect_Type"] = "MPREGEN";
			Me()["items"] = new JsonArray { mpPotion, Potion(301, "Small HP Potion", 5) };
			// The world map's loading step loads the items.
			GameHarness.Run(InventoryDataHandler.Instance.LoadItemInventoryData());
			GameInformation.SceneName = "WorldMap";
			SceneManager.LoadScene("WorldMap");
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance != null && UIScreenManager.Instance.name == "Canvas" && SceneManager.GetActiveScene().name == "WorldMap", 100));
			WorldMapStartScreen start = UIScreenManager.Instance.Show("WorldMapStartPanel") as WorldMapStartScreen;
			EngineHost.RunFrames(5);

			start.OnSlotButtonClick("Equip");
			EngineHost.RunFrames(10);
			WorldMapInventoryScreen bag = UIScreenManager.Instance.GetActiveScreen("WorldMapInventoryPanel") as WorldMapInventoryScreen;
			// The MP potion picked first goes into the MP slot (two), the HP potion into the HP slot (one), as the stage's buttons read them.
			WorldMapInventorySlot row = Program.Field<GameObject>(bag, "content").transform.GetChild(0).GetComponent<WorldMapInventorySlot>();
			Assert.Equal("302", row.Id);
			row.OnButtonClick();
			row = Program.Field<GameObject>(bag, "content").transform.GetChild(1).GetComponent<WorldMapInventorySlot>();
			Assert.Equal("301", row.Id);
			row.OnButtonClick();
			bag.OnBackButtonClick();
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("WorldMapInventoryPanel") == null, 300));

			Assert.Equal(301, (int)Me()["pot1"]);
			Assert.Equal(302, (int)Me()["pot2"]);
			Assert.Equal("EQUIPPED", (string)Stored("items", "Item_ID", 301)["Status"]);
		}

		// A blessed potion is used from the bag; one of the stack is gone and its buff runs.
		[Fact]
		public void UsingABlessedPotionUsesOneUp()
		{
			EnterLobby();
			JsonObject blessed = Potion(401, "Blessed Potion(Gold)", 2);
			blessed["Item_Type"] = "CONSUMEABLE";
			blessed["Effect_Type"] = "SPECIAL";
			Me()["items"] = new JsonArray { blessed };
			InventorySystemScreen screen = OpenInventory();
			screen.OnItemTabButtonClick();
			Assert.True(EngineHost.RunUntil(() => screen.InventorySlotList[0].ItemData != null && screen.InventorySlotList[0].InventorySlotState == InventorySlot.SlotState.FULL, 300));

			ItemDetailWindowScreen detail = TapSlot(screen.InventorySlotList[0]);
			Assert.True(Program.Field<Button>(detail, "useButton").gameObject.activeSelf);
			detail.OnUseButtonClick();
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("ItemDetailWindowPanel") == null, 300));
			Assert.Equal(1, (int)Stored("items", "Item_ID", 401)["Count"]);
			Assert.Equal(1, InventoryDataHandler.Instance.ItemInventorySlot[0].ItemData.itemCount);
			// Its gold buff runs (the shipped hour), and the lobby's timer shows it.
			Assert.Equal(401, (int)Me()["buff"]["VGoldMatID"]);
			EngineHost.RunFrames(90);
			Assert.Equal("59분", BlessedPotionManager.Instance.potionTimerList[0].text);
			// One second a second, though the buffs were loaded twice (on entering, and again after the use): two minutes on, 57.
			EngineHost.RunFrames(3600);
			Assert.Equal("57분", BlessedPotionManager.Instance.potionTimerList[0].text);
		}

		// A player with 4 skill points spent on Sword Impact (level 2, the shipped skill table's second skill, on the skill bar) and some
		// diamonds, its skills loaded as the skill button loads them.
		static void LoadSpentSkills(int gems)
		{
			Me()["gem"] = gems;
			GameInformation.PlayerGem = gems;
			Me()["sp"] = 0;
			Me()["spSpent"] = 4;
			Me()["skillBase"] = new JsonObject { ["Sword Impact"] = new JsonObject { ["Sword Impact_Status"] = "EQUIPPED", ["Sword Impact_Level"] = 2, ["Sword Impact_SP"] = 2 } };
			Me()["skillSlots"] = new JsonArray { new JsonObject { ["name"] = "Sword Impact", ["level"] = 2, ["slot"] = 0 } };
			GameHarness.Run(ServerFunction.Skill.Load_Init_Player_Skills_Info(slot => { }));
			Assert.Equal(2, SkillsDataHandler.Instance.AllSkillsSlotList[1].SkillItemData.skillLevel);
		}

		// The skills are reset for diamonds; the points spent come back and the skills (and the skill bar) start over.
		[Fact]
		public void ResettingSkillsGivesThePointsBackForDiamonds()
		{
			EnterLobby();
			LoadSpentSkills(80);
			SkillsDiscardScreen discard = UIScreenManager.Instance.Show("SkillsDiscardPanel") as SkillsDiscardScreen;
			discard.OnYesButtonClick();
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("SkillsDiscardPanel") == null, 300));
			EngineHost.RunFrames(30);

			Assert.Equal(30, (int)Me()["gem"]);
			Assert.Equal(4, (int)Me()["sp"]);
			Assert.Equal(30, GameInformation.PlayerGem);
			Assert.Equal(4, SkillsDataHandler.Instance.PlayerAvailableSP);
			Assert.Equal(0, SkillsDataHandler.Instance.AllSkillsSlotList[1].SkillItemData.skillLevel);
			Assert.Equal(SkillsSlot.SlotState.EMPTY, SkillsDataHandler.Instance.EquippedSkillsSlotList[0].SkillSlotState);
		}

		// Too few diamonds: the reset is refused and nothing changes.
		[Fact]
		public void ResettingSkillsWithTooFewDiamondsChangesNothing()
		{
			EnterLobby();
			LoadSpentSkills(20);
			SkillsDiscardScreen discard = UIScreenManager.Instance.Show("SkillsDiscardPanel") as SkillsDiscardScreen;
			discard.OnYesButtonClick();
			EngineHost.RunFrames(60);

			Assert.Equal(20, (int)Me()["gem"]);
			Assert.Equal(0, (int)Me()["sp"]);
			Assert.Equal(20, GameInformation.PlayerGem);
			Assert.Equal(0, SkillsDataHandler.Instance.PlayerAvailableSP);
			Assert.Equal(2, SkillsDataHandler.Instance.AllSkillsSlotList[1].SkillItemData.skillLevel);
		}

		// The stamina timer the loading scene leaves running, with the stamina the character has.
		static void StartStaminaTimer(int stamina, float elapsed)
		{
			Me()["stamina"] = stamina;
			GameInformation.PlayerStamina = stamina;
			GameInformation.PlayerMaxStamina = (int)Me()["maxStamina"];
			GameInformation.MaxStaminaTimer = (int)Me()["maxStaminaTimer"];
			GameInformation.CurrentStaminaTimer = elapsed;
			// The game started anew after that time away: the title's timer (kept across scenes) starts again.
			UnityEngine.Object.DestroyImmediate(GameObject.FindWithTag("StaminaTimer"));
			new GameObject("StaminaTimer").AddComponent<StaminaTimer>().tag = "StaminaTimer";
		}

		// Stamina comes back while away (a point per 300 s) and while playing, and each gain is saved.
		[Fact]
		public void StaminaRegeneratesAndIsSaved()
		{
			EnterLobby();
			// 899.9 s away: two points, and 299.9 s towards the next.
			StartStaminaTimer(5, 899.9f);
			Assert.True(EngineHost.RunUntil(() => (int)Me()["stamina"] == 7, 100));
			Assert.Equal(7, GameInformation.PlayerStamina);

			Assert.True(EngineHost.RunUntil(() => (int)Me()["stamina"] == 8, 100));
			Assert.Equal(8, GameInformation.PlayerStamina);
		}

		// What comes back while away stops at the maximum.
		[Fact]
		public void StaminaGainedWhileAwayStopsAtTheMaximum()
		{
			EnterLobby();
			StartStaminaTimer(19, 3000f);
			Assert.True(EngineHost.RunUntil(() => (int)Me()["stamina"] != 19, 100));
			Assert.Equal(20, (int)Me()["stamina"]);
			Assert.Equal(20, GameInformation.PlayerStamina);
		}
	}
}
