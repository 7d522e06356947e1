using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
	// Progression: skills and production skills from the lobby's skill button, the bag's
	// sell and dismantle, in the lobby built with the start's own registrations. The player level-up and the companion exp
	// after battle have no test: the level and the exp are the back end's, and the client code that would ask for them is
	// never started.
	public class ProgressionTests : IDisposable
	{
		public void Dispose()
		{
			BattleWorld.Leave();
		}

		// A level 2 player with the given skill points, who has learned no skill: the server gives Sword Impact (the shipped skill table's
		// second skill, an active one whose first level costs one point) as one to learn.
		static void LearnableSwordImpact(int sp)
		{
			BattleWorld.Character["level"] = 2;
			BattleWorld.Character["sp"] = sp;
		}

		// The lobby HUD's skill button: the skills are loaded and the skill screen opens.
		static SkillsScreen OpenSkills()
		{
			UnityEngine.Object.FindObjectOfType<LobbyHUDScreen_Normal>().OnSkillsButtonClick();
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("SkillsPanel") != null
				&& UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") == null, 300), "the skill screen did not open");
			EngineHost.RunFrames(10);
			return (SkillsScreen)UIScreenManager.Instance.GetActiveScreen("SkillsPanel");
		}

		// Taps a skill slot of the screen and waits for its details.
		static void Tap(SkillsScreen screen, SkillsSlot slot)
		{
			((IPointerClickHandler)slot).OnPointerClick(null);
			Assert.Equal(slot.SkillItemData, screen.CurrentSlot.SkillItemData);
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") == null, 300));
			EngineHost.RunFrames(5);
		}

		static JsonNode SavedSkill(string name, string field)
		{
			return BattleWorld.Character["skillBase"]?[name]?[name + "_" + field];
		}

		// A skill is learned from the skill screen (the level and the points left are saved), equipped, and the
		// arrangement is saved when the screen is left.
		[Fact]
		public void ASkillIsLearnedEquippedAndSaved()
		{
			BattleWorld.Login();
			LearnableSwordImpact(3);
			BattleWorld.EnterLobby();
			SkillsScreen screen = OpenSkills();
			Assert.Equal("Sword Impact", screen.AllSkillsSlotList[1].SkillItemData.skillName);
			Assert.Equal(3, SkillsDataHandler.Instance.PlayerAvailableSP);

			Tap(screen, screen.AllSkillsSlotList[1]);
			screen.OnConfirmButtonClick();
			SkillNoticeScreen notice = (SkillNoticeScreen)UIScreenManager.Instance.GetActiveScreen("SkillNoticePanel");
			notice.OnYesButtonClick();
			Assert.True(EngineHost.RunUntil(() => (int?)SavedSkill("Sword Impact", "Level") == 1, 300), "the skill's level was not saved");
			EngineHost.RunFrames(10);
			Assert.Equal("UNEQUIPPED", (string)SavedSkill("Sword Impact", "Status"));
			Assert.Equal(2, (int)BattleWorld.Character["sp"]);
			Assert.Equal(2, SkillsDataHandler.Instance.PlayerAvailableSP);
			Assert.Equal(1, SkillsDataHandler.Instance.AllSkillsSlotList[1].SkillItemData.skillLevel);
			// The level-up's loading window is gone: the skill screen takes taps again.
			Assert.Null(UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2"));

			screen.OnEquipButtonClick();
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") == null, 300));
			Assert.Equal(SkillsSlot.SlotState.FULL, SkillsDataHandler.Instance.EquippedSkillsSlotList[1].SkillSlotState);
			// Equipped again: refused, and the bar holds it once.
			Tap(screen, screen.AllSkillsSlotList[1]);
			screen.OnEquipButtonClick();
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") == null, 300));
			DynamicErrorScreen error = (DynamicErrorScreen)UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel");
			Assert.Equal("The same skill can not equipped duplicated..", Program.Field<UnityEngine.UI.Text>(error, "messageLabel").text);
			error.OnBack();
			Assert.Equal(SkillsSlot.SlotState.EMPTY, SkillsDataHandler.Instance.EquippedSkillsSlotList[2].SkillSlotState);
			screen.OnBackButtonClick();
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") == null, 300), "the equipped skills were not saved");
			Assert.Equal("Sword Impact", (string)BattleWorld.Character["skillSlots"][1]["name"]);
			Assert.Equal("EQUIPPED", (string)SavedSkill("Sword Impact", "Status"));
			// The back bar shown with the screen closes with it.
			Assert.Null(UIScreenManager.Instance.GetActiveScreen("BackPanel"));
		}

		// A production skill (the first of the game's production skill table) is learned from the skill screen's
		// production tab; its level and the points left are saved.
		[Fact]
		public void AProductionSkillIsLearnedAndSaved()
		{
			BattleWorld.Login();
			BattleWorld.Character["level"] = 2;
			BattleWorld.Character["sp"] = 3;
			BattleWorld.EnterLobby();
			SkillsScreen screen = OpenSkills();
			screen.OnSkillChange(false);
			Assert.Equal(101, screen.ProductionSkillsSlotList[0].SkillItemData.skillID);

			Tap(screen, screen.ProductionSkillsSlotList[0]);
			screen.OnConfirmButtonClick();
			((SkillNoticeScreen)UIScreenManager.Instance.GetActiveScreen("SkillNoticePanel")).OnYesButtonClick();
			Assert.True(EngineHost.RunUntil(() => (int?)SavedSkill("Production Skill 101", "Level") == 1, 300), "the production skill's level was not saved");
			EngineHost.RunFrames(10);
			Assert.Equal(1, SkillsDataHandler.Instance.ProductionSkillsSlotList.Find(s => s.SkillItemData.skillID == 101).SkillItemData.skillLevel);
			// Its first level cost the shipped table's one point.
			Assert.Equal(2, (int)BattleWorld.Character["sp"]);
			// The saved level loads back (renew_skills_MakeEquipped).
			SkillsDataHandler.Instance.ProductionSkillsSlotList.Find(s => s.SkillItemData.skillID == 101).SkillItemData.skillLevel = 0;
			GameHarness.Run(ServerFunction.Skill.ProductionSkill());
			Assert.Equal(1, SkillsDataHandler.Instance.ProductionSkillsSlotList.Find(s => s.SkillItemData.skillID == 101).SkillItemData.skillLevel);
		}

		// The HUD's bag button: the bag opens on its weapons.
		static InventorySystemScreen OpenBag()
		{
			UnityEngine.Object.FindObjectOfType<LobbyHUDScreen>().OnInventoryClick();
			InventorySystemScreen bag = null;
			Assert.True(EngineHost.RunUntil(() => (bag = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen) != null
				&& bag.InventorySlotList[0].WeaponItemData != null && !string.IsNullOrEmpty(bag.InventorySlotList[0].WeaponItemData.itemName), 300), "the bag did not open");
			EngineHost.RunFrames(10);
			return bag;
		}

		// A tap on the bag's first slot: its detail window.
		static ItemDetailWindowScreen TapFirst(InventorySystemScreen bag)
		{
			bag.InventorySlotList[0].OnPointerUp(null);
			ItemDetailWindowScreen detail = null;
			Assert.True(EngineHost.RunUntil(() => (detail = UIScreenManager.Instance.GetActiveScreen("ItemDetailWindowPanel") as ItemDetailWindowScreen) != null, 300));
			EngineHost.RunFrames(5);
			return detail;
		}

		// The detail window's Sell puts the weapon, with its price, in the bag's bundle sell view; the view's button sells it
		// for its price. The next weapon's Dismantle starts a selection in dismantle mode; confirmed, it becomes a weapon fragment.
		[Fact]
		public void AWeaponIsSoldAndAnotherDismantled()
		{
			BattleWorld.Login();
			BattleWorld.Character["weapons"] = JsonNode.Parse("[{\"InventoryID\":501,\"Equipment_Name\":\"Broadsword\",\"Status\":\"UNEQUIPPED\","
				+ "\"Star_Grade\":\"TWOSTAR\",\"Required_Level\":1,\"Upgrade_Level\":0,\"Attack_Min\":10,\"Attack_Max\":20,\"Sell_Price\":100,"
				+ "\"EquipmentType\":\"WEAPON\",\"Character\":0},{\"InventoryID\":502,\"Equipment_Name\":\"Dagger\",\"Status\":\"UNEQUIPPED\","
				+ "\"Star_Grade\":\"ONESTAR\",\"Required_Level\":1,\"Upgrade_Level\":0,\"Attack_Min\":5,\"Attack_Max\":8,\"Sell_Price\":40,"
				+ "\"EquipmentType\":\"WEAPON\",\"Character\":0}]");
			BattleWorld.EnterLobby();
			// The weapon bag's size from the character's stats (nothing on the way in reads it, as the inventory tests note).
			GameInformation.Weapon_UnlockInventory_Count = (int)BattleWorld.Character["unlock"]["weapon"];
			GameInformation.IsInventoryTutorialDone = true;
			InventorySystemScreen bag = OpenBag();
			ItemDetailWindowScreen detail = TapFirst(bag);

			detail.OnSellButtonClick();
			EngineHost.RunFrames(10);
			Assert.Null(UIScreenManager.Instance.GetActiveScreen("ItemDetailWindowPanel"));
			InventoryBundleSellScreen bundle = bag.InventoryBundleSellScreen;
			Assert.True(bundle.gameObject.activeSelf);
			Assert.Equal("1", Program.Field<UnityEngine.UI.Text>(bundle, "selectedCountLabel").text);
			Assert.Equal("100", Program.Field<UnityEngine.UI.Text>(bundle, "totalPriceLabel").text);
			Assert.True(bag.InventorySlotList[0].CancelLabel.gameObject.activeSelf);
			bundle.OnConfirmButtonClick();
			Assert.True(EngineHost.RunUntil(() => GameInformation.PlayerGold == 100, 300), "the weapon was not sold");
			EngineHost.RunFrames(10);
			Assert.Equal(100, (int)BattleWorld.Character["gold"]);
			Assert.Single((JsonArray)BattleWorld.Character["weapons"]);
			Assert.Equal("Dagger", bag.InventorySlotList[0].WeaponItemData.itemName);

			TapFirst(bag).OnDismantleButtonClick();
			EngineHost.RunFrames(10);
			Assert.Equal("1", Program.Field<UnityEngine.UI.Text>(bundle, "selectedCountLabel").text);
			Assert.Equal(string.Empty, Program.Field<UnityEngine.UI.Text>(bundle, "totalPriceLabel").text);
			Assert.False(bundle.Tab_dismantle_button.interactable);
			bundle.OnConfirmButtonClick();
			((DismantleConfirmationScreen)UIScreenManager.Instance.GetActiveScreen("DismantleConfirmationPanel")).OnYesButtonClick();
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("DismantleObtainPanel") != null, 300), "nothing was dismantled");
			Assert.Empty((JsonArray)BattleWorld.Character["weapons"]);
			Assert.Equal("Weapon fragment", (string)BattleWorld.Character["materials"][0]["Material"]);
			DismantleObtainScreen obtain = (DismantleObtainScreen)UIScreenManager.Instance.GetActiveScreen("DismantleObtainPanel");
			Assert.Equal("x1", Program.Field<UnityEngine.UI.Text>(obtain, "outputAmountLabel").text);
			obtain.OnCloseButtonClick();
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("DismantleObtainPanel") == null, 300));
		}

		// A material's Sell takes its stack into the bundle view at its price a piece and sells it; its Dismantle takes nothing.
		[Fact]
		public void AMaterialsStackIsSoldAndNotDismantled()
		{
			BattleWorld.Login();
			BattleWorld.Character["materials"] = JsonNode.Parse("[{\"Inventory_ID\":601,\"Material\":\"Weapon fragment\",\"Desc\":\"Weapon fragment\","
				+ "\"Count\":3,\"Material_EquipmentID\":601,\"Material_TypeID\":1,\"EquipmentSlot\":0,\"Bonus_ID\":0,\"Bonus_Rate\":0,\"Sell_Price\":5}]");
			BattleWorld.EnterLobby();
			GameInformation.Weapon_UnlockInventory_Count = (int)BattleWorld.Character["unlock"]["weapon"];
			GameInformation.Material_UnlockInventory_Count = (int)BattleWorld.Character["unlock"]["material"];
			GameInformation.IsInventoryTutorialDone = true;
			InventorySystemScreen bag = OpenBag();
			bag.OnMaterialTabButtonClick();
			Assert.True(EngineHost.RunUntil(() => bag.InventorySlotList[0].MaterialItemData != null
				&& bag.InventorySlotList[0].MaterialItemData.materialName == "Weapon fragment", 300), "the materials did not load");
			InventoryBundleSellScreen bundle = bag.InventoryBundleSellScreen;

			TapFirst(bag).OnDismantleButtonClick();
			EngineHost.RunFrames(10);
			Assert.Equal("0", Program.Field<UnityEngine.UI.Text>(bundle, "selectedCountLabel").text);
			bag.CloseBundleSellScreen();
			EngineHost.RunFrames(10);

			TapFirst(bag).OnSellButtonClick();
			EngineHost.RunFrames(10);
			Assert.Equal("1", Program.Field<UnityEngine.UI.Text>(bundle, "selectedCountLabel").text);
			Assert.Equal("15", Program.Field<UnityEngine.UI.Text>(bundle, "totalPriceLabel").text);
			bundle.OnConfirmButtonClick();
			Assert.True(EngineHost.RunUntil(() => GameInformation.PlayerGold == 15, 300), "the stack was not sold");
			Assert.Equal(15, (int)BattleWorld.Character["gold"]);
			Assert.Empty((JsonArray)BattleWorld.Character["materials"]);
		}

		// The skills' rules: a skill costing more points than the player has, or at its highest level, is not levelled up;
		// the skill screen says why and nothing is saved.
		[Fact]
		public void ASkillIsNotLevelledUpWithoutThePointsOrPastItsMaximum()
		{
			BattleWorld.Login();
			LearnableSwordImpact(0);
			// And Bash, learned to its highest level.
			BattleWorld.Character["skillBase"] = new JsonObject { ["Bash"] = new JsonObject { ["Bash_Status"] = "UNEQUIPPED", ["Bash_Level"] = 5, ["Bash_SP"] = 0 } };
			BattleWorld.EnterLobby();
			SkillsScreen screen = OpenSkills();

			Tap(screen, screen.AllSkillsSlotList[1]);
			Assert.Equal(1, screen.CurrentSlot.SkillItemData.skillRequiredSP);
			screen.OnConfirmButtonClick();
			Assert.Null(UIScreenManager.Instance.GetActiveScreen("SkillNoticePanel"));
			DynamicErrorScreen error = (DynamicErrorScreen)UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel");
			Assert.Equal("Not enough SP.", Program.Field<UnityEngine.UI.Text>(error, "messageLabel").text);
			error.OnBack();

			Tap(screen, screen.AllSkillsSlotList[0]);
			screen.OnConfirmButtonClick();
			Assert.Null(UIScreenManager.Instance.GetActiveScreen("SkillNoticePanel"));
			error = (DynamicErrorScreen)UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel");
			Assert.Equal("You have already reached the highest level.", Program.Field<UnityEngine.UI.Text>(error, "messageLabel").text);
			EngineHost.RunFrames(30);
			Assert.Equal("AVAILABLE", (string)SavedSkill("Sword Impact", "Status"));
			Assert.Equal(5, (int)SavedSkill("Bash", "Level"));
			Assert.Equal(0, (int)BattleWorld.Character["sp"]);
		}

		// A skill tapped in its equipped slot comes off, and the arrangement saved on leaving by the back bar has it off.
		[Fact]
		public void AnEquippedSkillTappedInItsSlotIsUnequippedAndSaved()
		{
			BattleWorld.Login();
			LearnableSwordImpact(3);
			BattleWorld.Character["skillBase"] = new JsonObject { ["Sword Impact"] = new JsonObject { ["Sword Impact_Status"] = "EQUIPPED", ["Sword Impact_Level"] = 1 } };
			BattleWorld.Character["skillSlots"] = new JsonArray { new JsonObject { ["name"] = "Sword Impact", ["level"] = 1, ["slot"] = 0 } };
			BattleWorld.EnterLobby();
			SkillsScreen screen = OpenSkills();
			Assert.Equal("Sword Impact", screen.EquippedSkillsSlot[0].SkillItemData.skillName);

			((IPointerClickHandler)screen.EquippedSkillsSlot[0]).OnPointerClick(null);
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") == null, 300));
			Assert.Equal(SkillsSlot.SlotState.EMPTY, SkillsDataHandler.Instance.EquippedSkillsSlotList[0].SkillSlotState);
			((BackScreen)UIScreenManager.Instance.GetActiveScreen("BackPanel")).OnBackButtonClick();
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") == null, 300));
			EngineHost.RunFrames(5);
			Assert.Equal(string.Empty, (string)BattleWorld.Character["skillSlots"][0]["name"]);
			Assert.Equal("UNEQUIPPED", (string)SavedSkill("Sword Impact", "Status"));
			Assert.Null(UIScreenManager.Instance.GetActiveScreen("SkillsPanel"));
		}

		// A weapon the player wears is offered neither for sale nor for dismantling.
		[Fact]
		public void AWornWeaponCannotBeSoldOrDismantled()
		{
			BattleWorld.Login();
			BattleWorld.Character["weapons"] = JsonNode.Parse("[{\"InventoryID\":501,\"Equipment_Name\":\"Broadsword\",\"Status\":\"EQUIPPED\","
				+ "\"Star_Grade\":\"TWOSTAR\",\"Required_Level\":1,\"Upgrade_Level\":0,\"Attack_Min\":10,\"Attack_Max\":20,\"Sell_Price\":100,"
				+ "\"EquipmentType\":\"WEAPON\",\"Character\":0}]");
			BattleWorld.EnterLobby();
			GameInformation.Weapon_UnlockInventory_Count = (int)BattleWorld.Character["unlock"]["weapon"];
			GameInformation.IsInventoryTutorialDone = true;
			InventorySystemScreen bag = OpenBag();
			ItemDetailWindowScreen detail = TapFirst(bag);

			Assert.Equal(WeaponItem.ItemStatus.EQUIPPED, bag.CurrentSlot.WeaponItemData.itemStatus);
			Assert.False(detail.SellandDismantleButton.gameObject.activeSelf);
			Assert.True(Program.Field<UnityEngine.UI.Button>(detail, "unequipButton").gameObject.activeSelf);
		}
	}
}
