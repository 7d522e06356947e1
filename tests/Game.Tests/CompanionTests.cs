using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	// Companions, in the lobby built as the blacksmith tests build it, against the game-server stand-in.
	public class CompanionTests
	{
		internal static JsonObject Companion(int id, string name)
		{
			return new JsonObject { ["CompanionID"] = id, ["Companion"] = name, ["Grade"] = "ONESTAR", ["StatusPvM"] = "UNEQUIPPED",
				["StatusPvP"] = "UNEQUIPPED", ["CompanionType"] = "Fighter", ["Level"] = 1, ["AttackMin"] = 5, ["AttackMax"] = 9, ["HP"] = 100,
				["Defense"] = 3, ["CritRate"] = 1 };
		}

		// What the lobby's loading step (LoadingFirst_Lobby) loads: the companion inventory and the equipped teams.
		static void LoadCompanions()
		{
			GameHarness.Run(ServerFunction.Inventory.LoadCompanionInventoryData(GameInformation.UserIDRandNumber.ToString(), GameInformation.Gender.ToString(), false, null));
			GameHarness.Run(ServerFunction.ServerLoadCompanionEquipmentData(null, string.Empty, string.Empty, false, false));
		}

		// The lobby's companion button, then the Wolf (201) tapped: its detail.
		static CompanionDetailScreen OpenWolfDetail()
		{
			LobbyHUDScreen hud = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
			hud.OnCompanionButtonClick();
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("CompanionDetailPanel") != null, 300));
			PetInventoryDataHandler.Instance.PetInventorySlotList.Find(s => s.PetItemData != null && s.PetItemData.itemID == 201).OnPointerUp(null);
			return UIScreenManager.Instance.GetActiveScreen("CompanionDetailPanel") as CompanionDetailScreen;
		}

		static PetEquipmentSlot TeamSlotOf(int id)
		{
			return PetPVEEquipmentDataHandler.Instance.PetEquipSlotList.Find(s => s.PetEquipmentSlotStatus == PetEquipmentSlot.SlotStatus.EQUIPPED
				&& s.PetItemData != null && s.PetItemData.itemID == id);
		}

		[Fact]
		public void SummonedCompanionJoinsTheSavedStageTeam()
		{
			BlacksmithTests.EnterLobby();
			BlacksmithTests.Me()["companions"] = new JsonArray { Companion(201, "Wolf") };
			LoadCompanions();
			Assert.Null(TeamSlotOf(201));

			// The stage start window's companion button, then the wolf's summon button, then back.
			WorldMapStartScreen start = UIScreenManager.Instance.Show("WorldMapStartPanel") as WorldMapStartScreen;
			Assert.NotNull(start);
			start.OnSlotButtonClick("Add");
			EngineHost.RunFrames(10);
			WorldMapInventoryScreen companions = UIScreenManager.Instance.GetActiveScreen("WorldMapInventoryPanel") as WorldMapInventoryScreen;
			Assert.Equal("201", companions.companion_Id[0]);
			WorldMapInventorySlot wolf = Program.Field<GameObject>(companions, "content").transform.GetChild(0).GetComponent<WorldMapInventorySlot>();
			wolf.OnButtonClick();
			Assert.True(companions.companion_isSummon[0]);
			companions.OnBackButtonClick();
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("WorldMapInventoryPanel") == null, 300));

			Assert.Equal("EQUIPPED", (string)BlacksmithTests.Me()["companions"][0]["StatusPvM"]);
			// The team comes back from the server with the wolf in it.
			LoadCompanions();
			Assert.NotNull(TeamSlotOf(201));
		}

		[Fact]
		public void RingTakenOffTheCompanionGoesBackToTheInventory()
		{
			BlacksmithTests.EnterLobby();
			BlacksmithTests.Me()["companions"] = new JsonArray { Companion(201, "Wolf") };
			JsonObject ring = new JsonObject { ["InventoryAccessoryID"] = 55, ["Equipment_ID"] = 3, ["AccessoryName"] = "Silver Ring", ["Status"] = "CEQUIPPED",
				["CompanionID"] = 201, ["InventoryAccessoryNum"] = 2, ["Accessory_Type"] = 3, ["Rank"] = 0, ["Default_Type"] = 1, ["Default_Amount"] = 5 };
			BlacksmithTests.Me()["accessories"] = new JsonArray { ring };
			LoadCompanions();

			// The lobby's companion button, the wolf tapped, its accessories organized.
			CompanionDetailScreen detail = OpenWolfDetail();
			Assert.Equal(55, detail.PetRing1MaterialSlots.Ring1Data.InventoryID);
			detail.OnEquipOrganizeButtonClick();
			EngineHost.RunFrames(30);

			// The ring's place tapped: the ring's detail, then Unequip.
			detail.PetRing1MaterialSlots.OnPointerClick(null);
			CompanionAccessoryItemDetailScreen ringDetail = UIScreenManager.Instance.GetActiveScreen("CompanionAccessoryItemDetailPanel") as CompanionAccessoryItemDetailScreen;
			ringDetail.OnUnEquipButtonClick();
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("CompanionAccessoryItemDetailPanel") == null, 600));

			Assert.Equal("UNCEQUIPPED", (string)BlacksmithTests.Me()["accessories"][0]["Status"]);
			Assert.NotNull(InventoryDataHandler.Instance.AccessoryItemsSlot.Find(a => a != null && a.InventoryID == 55));
		}

		// A third ring put on a companion whose two ring places are full takes the first place; the ring that was there comes off.
		[Fact]
		public void RingPutOnAFullRingPlaceTakesTheWornOneOff()
		{
			BlacksmithTests.EnterLobby();
			BlacksmithTests.Me()["companions"] = new JsonArray { Companion(201, "Wolf") };
			JsonObject Ring(int id, string status, int place)
			{
				return new JsonObject { ["InventoryAccessoryID"] = id, ["Equipment_ID"] = 11, ["AccessoryName"] = "Companion Ring", ["Status"] = status,
					["CompanionID"] = 201, ["InventoryAccessoryNum"] = place, ["Accessory_Type"] = 3, ["Rank"] = 0, ["Default_Type"] = 1, ["Default_Amount"] = 5 };
			}
			JsonObject bagRing = Ring(57, "UNEQUIPPED", 0);
			bagRing.Remove("CompanionID");
			BlacksmithTests.Me()["accessories"] = new JsonArray { Ring(55, "CEQUIPPED", 2), Ring(56, "CEQUIPPED", 3), bagRing };
			LoadCompanions();

			CompanionDetailScreen detail = OpenWolfDetail();
			detail.OnEquipOrganizeButtonClick();
			EngineHost.RunFrames(30);
			InventorySystemScreen bag = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
			bag.OnAccessoryTabButtonClick();
			InventorySlot slot = null;
			Assert.True(EngineHost.RunUntil(() => (slot = bag.InventorySlotList.Find(x => x.AccessoryItemData != null && x.AccessoryItemData.InventoryID == 57)) != null, 300));
			slot.OnPointerUp(null);
			ItemDetailWindowScreen ringDetail = null;
			Assert.True(EngineHost.RunUntil(() => (ringDetail = UIScreenManager.Instance.GetActiveScreen("ItemDetailWindowPanel") as ItemDetailWindowScreen) != null, 300));
			ringDetail.OnEquipButtonClick();
			Assert.True(EngineHost.RunUntil(() => (string)BlacksmithTests.Me()["accessories"][2]["Status"] == "CEQUIPPED", 300), "the ring was not put on");

			Assert.Equal(2, (int)BlacksmithTests.Me()["accessories"][2]["InventoryAccessoryNum"]);
			Assert.Equal("UNEQUIPPED", (string)BlacksmithTests.Me()["accessories"][0]["Status"]);
			Assert.Equal("CEQUIPPED", (string)BlacksmithTests.Me()["accessories"][1]["Status"]);
			// Loaded again, the companion wears the new ring and the second, and the first is in the bag.
			LoadCompanions();
			EngineHost.RunFrames(10);
			PetItem wolf = PetInventoryDataHandler.Instance.PetInventorySlotList.Find(s => s.PetItemData != null && s.PetItemData.itemID == 201).PetItemData;
			Assert.Equal(57, wolf.Ring1Data.InventoryID);
			Assert.Equal(56, wolf.Ring2Data.InventoryID);
		}

		// The companion of the given strengthen level (or id) tapped in the opened companions, then the detail panel's Strengthen or Evolve.
		static T OpenWork<T>(System.Predicate<PetItem> main, bool evolve) where T : ActiveScreen
		{
			if (UIScreenManager.Instance.GetActiveScreen("CompanionInventoryPanel") == null)
			{
				(UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen).OnCompanionButtonClick();
				Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("CompanionDetailPanel") != null, 300));
			}
			TapCompanion(main);
			CompanionDetailScreen detail = UIScreenManager.Instance.GetActiveScreen("CompanionDetailPanel") as CompanionDetailScreen;
			if (evolve) detail.OnEvolveButtonClick(); else detail.OnStrengthenButtonClick();
			return UIScreenManager.Instance.GetActiveScreen(evolve ? "CompanionEvolvePanel" : "CompanionStrengthenPanel") as T;
		}

		// The page's slot of the companion tapped.
		static void TapCompanion(System.Predicate<PetItem> companion)
		{
			CompanionInventoryScreen companions = UIScreenManager.Instance.GetActiveScreen("CompanionInventoryPanel") as CompanionInventoryScreen;
			companions.PetInventorySlotList.Find(s => s.PetSlotState == PetInventorySlot.SlotState.FULL && companion(s.PetItemData)).OnPointerUp(null);
		}

		static string ErrorShown()
		{
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") != null, 300));
			DynamicErrorScreen error = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
			string message = Program.Field<Text>(error, "messageLabel").text;
			error.OnOkayButtonClick();
			return message;
		}

		// The tutorial's Baby Trolls (+2, +0, Max; the shipped row: 50 strengthen exp each, 100 a level). The Max one with a
		// material is refused with the game's message (the material given back); the +2 one with the other two goes to +3 and they are gone.
		[Fact]
		public void StrengthenRaisesTheCompanionWithItsMaterialsExpAndRefusesOneAtItsMax()
		{
			BlacksmithTests.EnterLobby();
			GameHarness.Run(ServerFunction.ClaimTutorialReward(6));
			GameHarness.Run(ServerFunction.ClaimTutorialReward(7));
			LoadCompanions();

			CompanionStrengthenScreen panel = OpenWork<CompanionStrengthenScreen>(p => p.petStrengthenLevel == 5, false);
			TapCompanion(p => p.petStrengthenLevel == 0);
			panel.OnStrengthenButtonClick();
			Assert.Equal("Upgrade is already at its highest.", ErrorShown());
			Assert.Null(panel.PetMaterialSlotList[0].PetItemData);
			Assert.Equal(3, BlacksmithTests.Me()["companions"].AsArray().Count);
			panel.OnBackButtonClick();

			panel = OpenWork<CompanionStrengthenScreen>(p => p.petStrengthenLevel == 2, false);
			TapCompanion(p => p.petStrengthenLevel == 0);
			TapCompanion(p => p.petStrengthenLevel == 5);
			panel.OnStrengthenButtonClick();
			Assert.True(EngineHost.RunUntil(() => panel.PetStrengthenSlot.PetItemData.petStrengthenLevel == 3, 300));
			JsonNode troll = Assert.Single(BlacksmithTests.Me()["companions"].AsArray());
			Assert.Equal(3, (int)troll["StrengthenLevel"]);
			Assert.Null(panel.PetMaterialSlotList[0].PetItemData);
		}

		// A Wolf evolved with the other Wolf: without the Tank Evolution Stone the shipped Bear row asks for, refused with the
		// game's message; with it, both Wolves and the stone are used up (the bag's materials too) and the Bear joins the PvE team's free place.
		[Fact]
		public void EvolveTurnsTheWolvesAndTheStoneIntoTheBearAndRefusesWithoutTheStone()
		{
			BlacksmithTests.EnterLobby();
			BlacksmithTests.Me()["companions"] = new JsonArray { Companion(201, "Wolf"), Companion(202, "Wolf") };
			LoadCompanions();
			// The game's tables (the evolution rows), as the character select's start reads them.
			GameHarness.Run(GameDictionary.Instance.LoadAllData());

			CompanionEvolveScreen panel = OpenWork<CompanionEvolveScreen>(p => p.itemID == 201, true);
			TapCompanion(p => p.itemID == 202);
			panel.OnEvolveButtonClick();
			Assert.Equal("Please choose Evolution Stone.", ErrorShown());
			Assert.Equal(2, BlacksmithTests.Me()["companions"].AsArray().Count);
			panel.OnBackButtonClick();

			BlacksmithTests.Me()["materials"] = new JsonArray { new JsonObject { ["Inventory_ID"] = 41, ["Material"] = "Tank Evolution Stone", ["Count"] = 1,
				["Material_TypeID"] = 20, ["Material_EquipmentID"] = 502, ["Sell_Price"] = 10 } };
			GameHarness.Run(ServerFunction.Inventory.LoadMaterialInventoryData());
			panel = OpenWork<CompanionEvolveScreen>(p => p.itemID == 201, true);
			TapCompanion(p => p.itemID == 202);
			panel.OnEvolveButtonClick();
			Assert.True(EngineHost.RunUntil(() => PetPVEEquipmentDataHandler.Instance.PetEquipSlotList.Exists(s => s.PetEquipmentSlotStatus == PetEquipmentSlot.SlotStatus.EQUIPPED
				&& s.PetItemData.petName == "Bear"), 300));
			Assert.Equal("Bear", (string)Assert.Single(BlacksmithTests.Me()["companions"].AsArray())["Companion"]);
			Assert.Empty(BlacksmithTests.Me()["materials"].AsArray());
			// The bag's materials tab then shows the stones the store holds: none.
			UIScreenManager.Instance.AllBack();
			(UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen).OnInventoryClick();
			EngineHost.RunFrames(30);
			InventorySystemScreen bag = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
			bag.OnMaterialTabButtonClick();
			EngineHost.RunFrames(60);
			Assert.DoesNotContain(bag.InventorySlotList, s => s.MaterialItemData != null && s.MaterialItemData.materialName == "Tank Evolution Stone");
		}

		// A used-up companion leaves the teams: the tutorial's +2 Baby Troll, in the PvE team, given to the +0 one as a strengthen
		// material, and a Wolf in both teams evolved, with a Fighter stone before the Tank one its row takes in the bag.
		[Fact]
		public void UsedUpCompanionsLeaveTheTeamsAndTheEvolveTakesTheStoneOfItsRow()
		{
			BlacksmithTests.EnterLobby();
			GameHarness.Run(ServerFunction.ClaimTutorialReward(6));
			JsonArray companions = BlacksmithTests.Me()["companions"].AsArray();
			companions[0]["StatusPvM"] = "EQUIPPED";
			int troll = (int)companions[0]["CompanionID"];
			JsonObject wolf = Companion(201, "Wolf");
			wolf["StatusPvM"] = "EQUIPPED";
			wolf["StatusPvP"] = "EQUIPPED";
			companions.Add(wolf);
			companions.Add(Companion(202, "Wolf"));
			JsonObject Stone(int id, string name) => new JsonObject { ["Inventory_ID"] = id, ["Material"] = name, ["Count"] = 1, ["Material_TypeID"] = 20,
				["Material_EquipmentID"] = id + 460, ["Sell_Price"] = 10 };
			BlacksmithTests.Me()["materials"] = new JsonArray { Stone(40, "Fighter Evolution Stone"), Stone(42, "Tank Evolution Stone") };
			LoadCompanions();
			GameHarness.Run(ServerFunction.Inventory.LoadMaterialInventoryData());
			GameHarness.Run(GameDictionary.Instance.LoadAllData());
			Assert.NotNull(TeamSlotOf(troll));

			CompanionStrengthenScreen strengthen = OpenWork<CompanionStrengthenScreen>(p => p.petStrengthenLevel == 0 && p.petName == "Baby Troll", false);
			TapCompanion(p => p.itemID == troll);
			strengthen.OnStrengthenButtonClick();
			Assert.True(EngineHost.RunUntil(() => strengthen.PetStrengthenSlot.PetItemData.strengthenCurrentEXP == 50, 300));
			Assert.Null(TeamSlotOf(troll));
			Assert.NotNull(TeamSlotOf(201));
			strengthen.OnBackButtonClick();

			CompanionEvolveScreen evolve = OpenWork<CompanionEvolveScreen>(p => p.itemID == 201, true);
			TapCompanion(p => p.itemID == 202);
			evolve.OnEvolveButtonClick();
			Assert.True(EngineHost.RunUntil(() => PetInventoryDataHandler.Instance.PetInventorySlotList.Exists(x => x.PetItemData.petName == "Bear"), 300), "no Bear");
			Assert.Null(TeamSlotOf(201));
			Assert.DoesNotContain(PetPVPEquipmentDataHandler.Instance.PetEquipSlotList, s => s.PetEquipmentSlotStatus == PetEquipmentSlot.SlotStatus.EQUIPPED);
			Assert.Equal("Fighter Evolution Stone", (string)Assert.Single(BlacksmithTests.Me()["materials"].AsArray())["Material"]);
		}

		[Fact]
		public void CollectionMarksTheCatalogueCompanionsHeld()
		{
			BlacksmithTests.EnterLobby();
			// The shipped catalogue's three (browsing the grades with two once looped without end; the three-star Fairy shows what it is
			// evolved from).
			BlacksmithTests.Me()["companions"] = new JsonArray { Companion(201, "Wolf"), Companion(202, "Bear"), Companion(203, "Fairy") };
			LoadCompanions();

			// What the HUD's collection button shows once the companions are loaded.
			CollectionScreen collection = UIScreenManager.Instance.Show("CollectionPanel") as CollectionScreen;
			Assert.NotNull(collection);
			Assert.True(EngineHost.RunUntil(() => collection.companionNameDescendingOrder.Count == 3, 300));
			EngineHost.RunFrames(10);

			Assert.Equal("Obtained : 3", Program.Field<GameObject>(collection, "totalCompObtained").GetComponent<Text>().text);
			// The carousel opens on the highest grade held, the Fairy (three stars) first.
			Assert.Equal("Fairy", Program.Field<Text[]>(collection, "companionName")[0].text);
			Assert.Equal("X 1", Program.Field<Text[]>(collection, "companionAmountLabel")[0].text);
			// Its evolution takes ten of its stone.
			Assert.Equal("10", Program.Field<GameObject[]>(collection, "companionAmtRequirement")[1].GetComponent<Text>().text);

			// Its info panel shows the shipped game data's row of it (the static data the character's start reads).
			GameHarness.Run(GameDictionary.Instance.LoadAllData());
			collection.OnShowCompanionInfoScreen(false);
			Assert.True(collection.dictionaryCompanionScreen.gameObject.activeSelf);
			Assert.Equal("Fairy", Program.Field<Text>(collection.dictionaryCompanionScreen, "petNameLabel").text);
			Assert.Equal("90 - 165", Program.Field<Text>(collection.dictionaryCompanionScreen, "hpValueLabel").text);
			Assert.Equal("Blessing", Program.Field<Text>(collection.dictionaryCompanionScreen, "skillNameLabel").text);
		}

		[Fact]
		public void PremiumCollectionListsThePremiumCompanionAndGoesToItsStage()
		{
			// As a stage leaves it; the town clears it.
			GameInformation.InBattleArea = true;
			BlacksmithTests.EnterLobby();
			BlacksmithTests.Me()["companions"] = new JsonArray { Companion(203, "Fairy") };
			LoadCompanions();

			CollectionPremiumScreen premium = UIScreenManager.Instance.Show("CollectionPremiumPanel") as CollectionPremiumScreen;
			Assert.True(EngineHost.RunUntil(() => premium.companionNameDescendingOrder.Count == 1, 300));
			EngineHost.RunFrames(10);
			Assert.Equal("Fairy", Program.Field<Text[]>(premium, "companionName")[0].text);
			Assert.Equal("X 1", Program.Field<Text[]>(premium, "companionAmountLabel")[0].text);

			// Its premium button loads it again: the held Fairy still counts once.
			premium.OnPremiumButtonClick();
			EngineHost.RunFrames(30);
			Assert.Equal("Obtained: 1", Program.Field<GameObject>(premium, "totalCompObtained").GetComponent<Text>().text);

			// Its Go, with a sword worn and its stage reached, leaves for the world map.
			EquipmentDataHandlerVer2.Instance.WeaponSlot.EquipSlotStatus = EquipmentSlot.SlotStatus.EQUIPPED;
			GameInformation.ChangeStageAvail = 2;
			GameInformation.ToWorldMap = false;
			CompanionPremiumInfo fairy = Program.Field<GameObject[]>(premium, "companionParent")[0].transform.parent.GetComponent<CompanionPremiumInfo>();
			fairy.OnGoButtonClick(fairy);
			Assert.True(GameInformation.ToWorldMap);
		}

		// A companion's attack (PetAttack) stops the question-mark timer that ran while the player fought with no monster in its reach, so
		// the timer started again after it counts its 2.5 s alone: 1.7 s after the attack the mark is not up yet.
		[Fact]
		public void ACompanionsAttackStopsItsQuestionMarkTimer()
		{
			BattleWorld.Login();
			BattleWorld.Character["companions"] = JsonNode.Parse("[{\"CompanionID\":50,\"Companion\":\"Cave Orc\",\"Grade\":\"ONESTAR\",\"CompanionType\":\"Fighter\","
				+ "\"StatusPvM\":\"EQUIPPED\",\"StatusPvP\":\"UNEQUIPPED\",\"teamIndex\":0,\"Level\":1,\"AttackMin\":5,\"AttackMax\":8,\"HP\":60,\"Defense\":2,\"CritRate\":1}]");
			try
			{
				BattleWorld.EnterLobby();
				BattleWorld.ToWorldMap();
				BattleWorld.OpenStage(0).OnStartButtonClick();
				Assert.True(EngineHost.RunUntil(() => BattleWorld.Scene == "Forest" && GeneratorParent.forestGenerator.entranceComplete
					&& GeneratorParent.forestGenerator.AllEnemyPool.Exists(m => m.transform.GetChild(0).gameObject.activeInHierarchy), 1500), "the monsters did not come out");
				GameObject slime = GeneratorParent.forestGenerator.AllEnemyPool.Find(m => m.transform.GetChild(0).gameObject.activeInHierarchy);
				// The summoned companion with its hit points (the stand-in's prefab leaves them at 0, a fallen one's) and no target (the
				// prefab's is a blank object).
				Pet_ControlEvent pet = GeneratorParent.forestGenerator.petForestEquipped[0].GetComponent<Pet_ControlEvent>();
				pet.GetComponent<Pet_Info>().origPetHp = pet.GetComponent<Pet_Info>().tempPetHp = 60;
				pet.targetEnemy = null;
				// The player fights (for 3 s after its last blow) and the companion's timer runs half a second.
				PlayerController.playerController.isBattling = true;
				EngineHost.RunFrames(15);
				Assert.True(pet.isOnAttackTimer);

				// Its attack on a slime (as ChaseEnemy calls it), and 50 frames on.
				pet.PetAttack(1, slime, false);
				EngineHost.RunFrames(50);
				Assert.False(pet.questionMark.activeSelf, "the question mark came up early");
				Assert.InRange(pet.questionTimer, 1.6f, 1.7f);
			}
			finally
			{
				BattleWorld.Leave();
			}
		}
	}
}
