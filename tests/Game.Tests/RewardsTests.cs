using System;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Rewards, events, tutorial. The scenes and the way into the lobby are AccountFlow's.
	public class RewardsTests
	{
		static T Screen<T>(string name) where T : ActiveScreen
		{
			return UIScreenManager.Instance.GetActiveScreen(name) as T;
		}

		static object Field(object target, string name)
		{
			return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
		}

		// The game's achievements are listed with the character's progress; claiming a reached one pays its reward and clears it.
		[Fact]
		public void ClaimingAnAchievementPaysItsReward()
		{
			AccountFlow.TutorialDone(true);
			AccountFlow.Lobby(() =>
			{
				AccountFlow.Character(0)["gold"] = 100;
				AccountFlow.Character(0)["level"] = 2;
			});
			UnityEngine.Object.FindObjectOfType<LobbyHUDScreen_Normal>().OnAchievementsButtonCick();
			AchievementsScreen screen = null;
			EngineHost.RunUntil(() => (screen = Screen<AchievementsScreen>("AchievementsPanel")) != null && screen.Achievements != null && screen.Achievements.Count > 0, 300);
			Assert.Equal(3, screen.Achievements.Count);
			Assert.Equal(1, screen.Achievements[0].achievementState);
			Assert.Equal(0, screen.Achievements[1].achievementState);
			AchievementReward row = Array.Find(UnityEngine.Object.FindObjectsOfType<AchievementReward>(), r => r.AchievementID == 1);

			screen.OnClaimButtonClick(row);

			Assert.True(EngineHost.RunUntil(() => GameInformation.PlayerGold == 600, 300), "the gold was not paid");
			Assert.Equal(600, (int)AccountFlow.Character(0)["gold"]);
			Assert.Equal(2, (int)AccountFlow.Character(0)["achievements"][0]["AchievementState"]);
			// The reward panel's OK (its list's reload shows a loading window over it) takes it out of the history: a later back
			// doesn't bring it back.
			Screen<ObtainScreen>("ObtainPanel").OnConfirmButtonClick();
			EngineHost.RunFrames(30);
			Assert.DoesNotContain("ObtainPanel", UIScreenManager.Instance.ScreenStacks);
		}

		// The achievements list (AchievementsView) clones its first row once for each entry, each titled.
		[Fact]
		public void AchievementsListHasOneTitledRowPerEntry()
		{
			GameHarness.Begin();
			RectTransform content = new GameObject("Content").AddComponent<RectTransform>();
			AchievementsData row = Program.Child<AchievementsData>(content, "Row");
			row.TitleText = Program.Child<UnityEngine.UI.Text>(row, "Title");
			Program.Child<UnityEngine.UI.Button>(row, "Receive");
			new GameObject("AchievementsView").AddComponent<AchievementsView>().ContentRT = content;
			EngineHost.RunFrames(2);

			Assert.Equal(5, content.childCount);
			for (int i = 0; i < 4; i++)
				Assert.Equal(i + "테스트", content.GetChild(i + 1).GetComponent<AchievementsData>().TitleText.text);
		}

		// The daily rewards check off the days the character has attended; the day's first look pays the day's reward.
		[Fact]
		public void DailyRewardsCheckTheAttendedDays()
		{
			AccountFlow.TutorialDone(true);
			// A new session has not read the attendance yet (entering from the character select opens it, under the event picture).
			DailyRewardsScreen.attendCheckNum = -1;
			int gold = 0;
			AccountFlow.Lobby(() => { AccountFlow.Character(0)["attendance"] = 5; gold = (int)AccountFlow.Character(0)["gold"]; });

			UnityEngine.Object.FindObjectOfType<LobbyHUDScreen_Normal>().OnDailyRewardsButtonClick();

			Assert.True(EngineHost.RunUntil(() => DailyRewardsScreen.attendCheckNum != -1, 300));
			Assert.Equal(4, DailyRewardsScreen.attendCheckNum);
			// The fifth day's reward: 3000 gold.
			Assert.Equal(gold + 3000, (int)AccountFlow.Character(0)["gold"]);
			DailyRewardsSlot[] slots = (DailyRewardsSlot[])Field(Screen<DailyRewardsScreen>("DailyRewardsPanel"), "dailyRewardsSlot");
			Assert.True(slots[4].CheckObject.activeSelf);
			Assert.False(slots[5].CheckObject.activeSelf);
		}

		// The 28th day attended checks off the whole month, its last day too.
		[Fact]
		public void DailyRewardsCheckTheMonthsLastDay()
		{
			AccountFlow.TutorialDone(true);
			DailyRewardsScreen.attendCheckNum = -1;
			AccountFlow.Lobby(() => AccountFlow.Character(0)["attendance"] = 28);

			UnityEngine.Object.FindObjectOfType<LobbyHUDScreen_Normal>().OnDailyRewardsButtonClick();

			Assert.True(EngineHost.RunUntil(() => DailyRewardsScreen.attendCheckNum != -1, 300));
			Assert.Equal(27, DailyRewardsScreen.attendCheckNum);
			DailyRewardsSlot[] slots = (DailyRewardsSlot[])Field(Screen<DailyRewardsScreen>("DailyRewardsPanel"), "dailyRewardsSlot");
			Assert.All(slots, s => Assert.True(s.CheckObject.activeSelf));
		}

		// Entering the game opens the event picture (the event bundle's first) over the day's attendance; closing both opens the shipped attendance
		// event, whose first day is checked once and mailed.
		[Fact]
		public void AttendanceEventMailsTheDaysReward()
		{
			AccountFlow.TutorialDone(true);
			AccountFlow.Lobby();
			// Its first picture, the event bundle's first banner.
			Assert.Equal("event0", Screen<EventScreen>("EventPanel").eventImage.sprite.name);
			Screen<EventScreen>("EventPanel").OnBackButtonClick();
			Screen<DailyRewardsScreen>("DailyRewardsPanel").OnBack();
			OpenAttendenceEventScreen panel = Screen<OpenAttendenceEventScreen>("OpenAttendenceEventPanel");

			panel.OnClickAttendenceButton(1);
			panel.OnClickAttendenceButton(0);
			Assert.True(EngineHost.RunUntil(() => Screen<DynamicErrorScreen>("DynamicErrorPanel") != null, 300), "no message");

			JsonObject mail = (JsonObject)AccountFlow.Character(0)["mail"][0];
			Assert.Equal("1000", mail["mail_reward1_Count"].ToString());
			Assert.Single((JsonArray)AccountFlow.Character(0)["mail"]);
			Assert.Equal(1, (int)AccountFlow.Character(0)["eventAttendance"]["1"]["Count"]);
			// The message's OK closes the event with it, out of the history (the message stood over it there).
			Screen<DynamicErrorScreen>("DynamicErrorPanel").OnOkayButtonClick();
			EngineHost.RunFrames(30);
			Assert.DoesNotContain("OpenAttendenceEventPanel", UIScreenManager.Instance.ScreenStacks);
		}

		// The attendance event's back button closes it before a day is checked (no message over it).
		[Fact]
		public void TheAttendanceEventClosesWithItsBackButton()
		{
			AccountFlow.TutorialDone(true);
			AccountFlow.Lobby();
			Screen<EventScreen>("EventPanel").OnBackButtonClick();
			Screen<DailyRewardsScreen>("DailyRewardsPanel").OnBack();
			OpenAttendenceEventScreen panel = Screen<OpenAttendenceEventScreen>("OpenAttendenceEventPanel");

			panel.OnBack();

			EngineHost.RunFrames(30);
			Assert.Null(Screen<OpenAttendenceEventScreen>("OpenAttendenceEventPanel"));
		}

		// Back in the lobby after the forest tutorial, the tutorial reward is claimed and paid on the server.
		[Fact]
		public void TheForestTutorialRewardIsClaimed()
		{
			AccountFlow.TutorialDone(false);
			GameInformation.IsLobbyFirstTutorialDone = true;
			GameInformation.IsForestTutorialDones = true;

			AccountFlow.Lobby();

			Assert.True(EngineHost.RunUntil(() => (int)AccountFlow.Character(0)["tutorial"] == 3, 300), "the reward was not claimed");
			Assert.NotNull(Screen<TutorialRewardScreen>("TutorialRewardPanel"));
			// What the panel shows is paid: 50000 gold and 25 Large HP Potions.
			Assert.Equal(50000, (int)AccountFlow.Character(0)["gold"]);
			Assert.Equal(25, (int)AccountFlow.Character(0)["items"].AsArray().Single(i => (string)i["Item"] == "Large HP Potion")["Count"]);
		}

		// The tutorial's bag lesson from the Lobby at its step (5), with what the first stage's clear drops (the client's drop
		// request: a sword and shoes): the sword's item window (the hand on its equip button), the armour tab, the shoes' window, then the
		// back bar, which ends the lesson: step 6's reward paid on the server (two Baby Trolls, one at +2), its panel, and its OK the
		// companion lesson's first hand.
		[Fact]
		public void TheBagLessonEndsWithItsReward()
		{
			AccountFlow.TutorialDone(false);
			AccountFlow.Lobby(() => AccountFlow.Character(0)["tutorial"] = 5);
			GameHarness.Run(ServerFunction.Forest.DropZone(1, 1, 0, 1, 1, 1, 60, drops => { }));

			UnityEngine.Object.FindObjectOfType<LobbyHUDScreen_Tutorial>().OnInventoryClick();
			EngineHost.RunFrames(60);
			InventorySystemScreen bag = Screen<InventorySystemScreen>("InventorySystemPanel");
			Assert.Equal(WeaponItem.ItemStatus.UNEQUIPPED, bag.InventorySlotList[2].WeaponItemData.itemStatus);
			bag.InventorySlotList[2].OnPointerUp(null);
			Assert.True(EngineHost.RunUntil(() => Screen<ItemDetailWindowScreen>("ItemDetailWindowPanel") != null, 300), "the sword's window did not open");
			Assert.True(Screen<HandTutorialScreen>("HandTutorialPanel").isHandPostionLobbyB);
			Screen<ItemDetailWindowScreen>("ItemDetailWindowPanel").OnEquipButtonClick();
			Assert.True(EngineHost.RunUntil(() => Screen<HandTutorialScreen>("HandTutorialPanel")?.canPressArmor == true, 300), "the sword was not equipped");
			bag.OnArmorTabButtonClick();
			EngineHost.RunFrames(60);
			bag.InventorySlotList[0].OnPointerUp(null);
			Assert.True(EngineHost.RunUntil(() => Screen<ItemDetailWindowScreen>("ItemDetailWindowPanel") != null, 300), "the shoes' window did not open");
			Screen<ItemDetailWindowScreen>("ItemDetailWindowPanel").OnEquipButtonClick();
			Assert.True(EngineHost.RunUntil(() => Screen<HandTutorialScreen>("HandTutorialPanel")?.canBack == true, 300), "the shoes were not equipped");

			Screen<BackScreen>("BackPanel").OnBackButtonClick();

			Assert.True(EngineHost.RunUntil(() => (int)AccountFlow.Character(0)["tutorial"] == 6 && AccountFlow.Character(0)["companions"] != null, 300), "the reward was not claimed");
			Assert.Equal(new[] { 2, 0 }, AccountFlow.Character(0)["companions"].AsArray().Where(c => (string)c["Companion"] == "Baby Troll").Select(c => (int)c["StrengthenLevel"]));
			Assert.True(GameInformation.IsInventoryTutorialDone);
			Assert.Null(Screen<InventorySystemScreen>("InventorySystemPanel"));
			Screen<TutorialRewardScreen>("TutorialRewardPanel").OnOkButtonClick();
			Assert.True(EngineHost.RunUntil(() => Screen<HandTutorialScreen>("HandTutorialPanel")?.isHandPositionCompanionA == true, 300), "the companion lesson's hand did not show");
		}

		// A new character quits the tutorial from the lobby's settings button, which clears every tutorial on the server; the
		// guide's closing line gives the last reward, paid on the server, and its OK ends the tutorial with the HUD up. Started again from
		// the character select (a level-1 character sees the intro again), the lobby has the normal HUD.
		[Fact]
		public void QuittingTheTutorialEndsItWithItsReward()
		{
			AccountFlow.TutorialDone(false);
			AccountFlow.CharacterSelect();
			ThroughTheIntro();
			UnityEngine.Object.FindObjectOfType<LobbyHUDScreen_Tutorial>().OnSettingsButtonClick();

			Screen<DynamicYesNoConfirmationScreen>("DynamicYesNoConfirmationPanel").OnYesButtonClick();

			Assert.True(AccountFlow.RunUntilScene("LoadingScreen", 10));
			Assert.True(AccountFlow.RunUntilScene("Lobby"), "the lobby did not load again");
			Assert.True(EngineHost.RunUntil(() => GameInformation.IsSkillTutorialDone && Screen<TutorialScreen>("TutorialPanel") != null, 600), "the tutorial was not cleared");
			Assert.Equal(10, (int?)AccountFlow.Character(0)["tutorial"]);
			Assert.Null(Screen<LoadingWindowScreen>("LoadingWindowPanel2"));
			Assert.True(EngineHost.RunUntil(() =>
			{
				Screen<TutorialScreen>("TutorialPanel")?.OnNextButtonClick();
				return Screen<TutorialRewardScreen>("TutorialRewardPanel") != null;
			}, 300), "the reward did not show");
			Assert.True(EngineHost.RunUntil(() => (int)AccountFlow.Character(0)["exp"] == 500, 300), "the reward was not paid");
			Assert.Equal(10, (int)AccountFlow.Character(0)["weapons"].AsArray().Single(w => (string)w["Equipment_Name"] == "Broadsword")["Required_Level"]);

			Screen<TutorialRewardScreen>("TutorialRewardPanel").OnOkButtonClick();

			Assert.True(EngineHost.RunUntil(() => GameInformation.IsAccountTutorialDone, 300), "the tutorial did not end");
			Assert.Equal(500, GameInformation.Expirience);
			Assert.True(Screen<LobbyHUDScreen>("LobbyHUDPanel").HudContainer.activeSelf);
			UnityEngine.Object.FindObjectOfType<LobbyHUDScreen_Tutorial>().OnSettingsButtonClick();
			Screen<SettingsScreen>("SettingsPanel").OnReturnToCharSelectButtonClick();
			Assert.True(AccountFlow.RunUntilScene("CharacterSelect", 600), "the character select did not load");
			EngineHost.RunFrames(10);
			Assert.False(PhotonNetwork.inRoom);

			ThroughTheIntro();
			Assert.NotNull(UnityEngine.Object.FindObjectOfType<LobbyHUDScreen_Normal>());
		}

		// Start play with the shown level-1 character, the intro, its skip button (OnClick is private: the engine calls it) and the lobby.
		static void ThroughTheIntro()
		{
			UnityEngine.Object.FindObjectOfType<Character_Button>().StartPlay();
			Assert.True(AccountFlow.RunUntilScene("Intro"), "the intro did not load");
			typeof(Intro_Skip).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(UnityEngine.Object.FindObjectOfType<Intro_Skip>(), null);
			Assert.True(AccountFlow.RunUntilScene("Lobby"), "the lobby did not load");
			EngineHost.RunFrames(30);
		}

		// The tutorial's strengthen lesson from the Lobby at its step (7), with the Baby Trolls the bag and companion lessons' rewards
		// give (the client's own claims, before entering): the guide's hand on the Companion Menu, the first companion (the hand on the
		// detail panel's Strengthen), the strengthen panel (the hand on the material); its Strengthen before a material and the first
		// companion as its own material are refused; the second is the material, and Strengthen ends the lesson (step 8 kept on the
		// server) with the evolve lesson's first hand.
		[Fact]
		public void TheStrengthenLessonTakesTheSecondCompanionAsMaterial()
		{
			AccountFlow.TutorialDone(false);
			// A new session has not loaded the companions yet (the companion lesson's reward OK reloads them).
			PetInventoryDataHandler.Instance.IsFirstLoadPetInventory = false;
			AccountFlow.Lobby(() => AccountFlow.Character(0)["tutorial"] = 7, () =>
			{
				GameHarness.Run(ServerFunction.ClaimTutorialReward(6));
				GameHarness.Run(ServerFunction.ClaimTutorialReward(7));
			});
			Assert.True(EngineHost.RunUntil(() =>
			{
				Screen<TutorialScreen>("TutorialPanel")?.OnNextButtonClick();
				return Screen<HandTutorialScreen>("HandTutorialPanel")?.isHandPositionCompanionStrengthenA == true;
			}, 600), "the lesson's first hand did not show");
			Screen<LobbyHUDScreen>("LobbyHUDPanel").OnCompanionButtonClick();
			Assert.True(EngineHost.RunUntil(() => Screen<HandTutorialScreen>("HandTutorialPanel")?.isHandPositionCompanionB == true, 300), "the companions did not open");
			HandTutorialScreen hand = Screen<HandTutorialScreen>("HandTutorialPanel");
			PetInventorySlot[] slots = Screen<CompanionInventoryScreen>("CompanionInventoryPanel").PetInventorySlotList.ToArray();
			Assert.Equal(new[] { 2, 0, 5 }, slots.Take(3).Select(s => s.PetItemData.petStrengthenLevel));
			slots[0].OnPointerUp(null);
			Assert.True(hand.isHandPositionCompanionStrengthenC);
			Screen<CompanionDetailScreen>("CompanionDetailPanel").OnStrengthenButtonClick();
			CompanionStrengthenScreen panel = Screen<CompanionStrengthenScreen>("CompanionStrengthenPanel");
			Assert.True(hand.isHandPositionCompanionStrengthenD);

			// Refused: Strengthen with no material, and the main companion as its own material.
			panel.OnStrengthenButtonClick();
			slots[0].OnPointerUp(null);
			EngineHost.RunFrames(10);
			Assert.False(GameInformation.IsCompanionStrengthenTutorialDone);
			Assert.False(slots[0].IsMaterial);
			Assert.Null(panel.PetMaterialSlotList[0].PetItemData);
			Assert.False(hand.isHandPositionCompanionStrengthenE);

			slots[1].OnPointerUp(null);
			Assert.True(slots[1].IsMaterial);
			Assert.Equal(slots[1].PetItemData.itemID, panel.PetMaterialSlotList[0].PetItemData.itemID);
			Assert.True(hand.isHandPositionCompanionStrengthenE);
			panel.OnStrengthenButtonClick();

			Assert.True(EngineHost.RunUntil(() => (int)AccountFlow.Character(0)["tutorial"] == 8, 300), "the step was not kept");
			Assert.True(GameInformation.IsCompanionStrengthenTutorialDone);
			Assert.Null(Screen<CompanionStrengthenScreen>("CompanionStrengthenPanel"));
			Assert.Equal("Tap Companion to see its properties 2", hand.handMessageText.text);
		}

		// The tutorial's skill lesson from the Lobby at its step (9), a level-2 character with one skill point: the guide's line, the
		// HUD's skill button (the hand on the lesson's skill, Sword Impact), learning it (saved on the server) and equipping it, which ends
		// the lesson; the guide's finished line, the skill screen's back (its lift off) and the guide's closing line, whose reward is step 10's.
		[Fact]
		public void TheSkillLessonEndsWithTheClosingReward()
		{
			AccountFlow.TutorialDone(false);
			AccountFlow.Lobby(() => { AccountFlow.Character(0)["tutorial"] = 9; AccountFlow.Character(0)["sp"] = 1; });
			Assert.True(EngineHost.RunUntil(() =>
			{
				Screen<TutorialScreen>("TutorialPanel")?.OnNextButtonClick();
				return Screen<HandTutorialScreen>("HandTutorialPanel")?.handMessageText.text == "Tap on Skill to have a view of your skills";
			}, 300), "the skill lesson's hand did not show");

			UnityEngine.Object.FindObjectOfType<LobbyHUDScreen_Tutorial>().OnSkillsButtonClick();
			SkillsScreen skills = null;
			Assert.True(EngineHost.RunUntil(() => (skills = Screen<SkillsScreen>("SkillsPanel")) != null && skills.TutorialSkillSlot != null
				&& skills.TutorialSkillSlot.GetComponents<Canvas>().Any(c => c.sortingOrder == 2), 300), "the hand did not lift the lesson's skill");
			Assert.Equal("Tap on the skill icon to see its properties", Screen<HandTutorialScreen>("HandTutorialPanel").handMessageText.text);
			SkillsSlot skill = skills.TutorialSkillSlot.GetComponent<SkillsSlot>();
			Assert.Equal("Sword Impact", skill?.SkillItemData.skillName);
			((UnityEngine.EventSystems.IPointerClickHandler)skill).OnPointerClick(null);
			Assert.True(EngineHost.RunUntil(() => Screen<HandTutorialScreen>("HandTutorialPanel")?.canLearn == true && skills.CurrentSlot?.SkillItemData.skillRequiredSP == 1, 300), "the skill's properties did not show");
			skills.OnConfirmButtonClick();
			Screen<SkillNoticeScreen>("SkillNoticePanel").OnYesButtonClick();
			Assert.True(EngineHost.RunUntil(() => Screen<HandTutorialScreen>("HandTutorialPanel")?.handMessageText.text == "Tap to Equip the skill", 300), "the skill was not learnt");
			Assert.Equal(0, (int)AccountFlow.Character(0)["sp"]);
			skills.OnEquipButtonClick();
			Assert.True(EngineHost.RunUntil(() => GameInformation.IsSkillTutorialDone && Screen<TutorialScreen>("TutorialPanel") != null, 300), "the skill was not equipped");
			Assert.True(EngineHost.RunUntil(() =>
			{
				Screen<TutorialScreen>("TutorialPanel")?.OnNextButtonClick();
				return Screen<HandTutorialScreen>("HandTutorialPanel")?.canBack == true && skills.backButton.GetComponents<Canvas>().Any(c => c.sortingOrder == 2);
			}, 300), "the hand did not lift the back button");

			skills.OnBackButtonClick();

			Assert.Empty(skills.backButton.GetComponents<Canvas>());
			Assert.True(EngineHost.RunUntil(() =>
			{
				Screen<TutorialScreen>("TutorialPanel")?.OnNextButtonClick();
				return Screen<TutorialRewardScreen>("TutorialRewardPanel") != null;
			}, 600), "the closing reward did not show");
			Assert.True(EngineHost.RunUntil(() => (int)AccountFlow.Character(0)["tutorial"] == 10 && (int)AccountFlow.Character(0)["exp"] == 500, 300), "the reward was not paid");
			Assert.Contains("Sword Impact", AccountFlow.Character(0)["skillSlots"].AsArray().Select(s => (string)s["name"]));
		}

		// The tutorial's first world map visit (its lobby step done, through the tutorial portal): the first stage's start panel and
		// the hand on its potion slot, the potion list, a new character's Small MP Potion equipped from its first row, which moves the hand to
		// the list's back button, and the back, which takes the potion to the stage (saved on the server) and moves the hand to the start.
		[Fact]
		public void TheWorldMapPotionLessonLeadsToTheStart()
		{
			AccountFlow.TutorialDone(false);
			AccountFlow.Lobby(() => AccountFlow.Character(0)["tutorial"] = 1);
			UnityEngine.Object.FindObjectOfType<Portal_Tutorial>().OnTriggerEnter(GameObject.FindWithTag("Player").GetComponent<Collider>());
			Assert.True(AccountFlow.RunUntilScene("WorldMap", 1500), "the world map did not load");
			EngineHost.RunFrames(30);
			WorldMapStartScreen start = BattleWorld.OpenStage(0);
			HandTutorialScreen hand = Screen<HandTutorialScreen>("HandTutorialPanel");
			Assert.Equal("You forgot to equip a potion. Let's equip a potion", hand.handMessageText.text);
			start.OnSlotButtonClick("Equip");
			WorldMapInventoryScreen potions = null;
			Assert.True(EngineHost.RunUntil(() => (potions = Screen<WorldMapInventoryScreen>("WorldMapInventoryPanel")) != null
				&& potions.SlotButton.GetComponents<Canvas>().Any(c => c.sortingOrder == 2), 300), "the hand did not lift the list's first row");
			hand = Screen<HandTutorialScreen>("HandTutorialPanel");
			Assert.Equal("Equip the MP Potion", hand.handMessageText.text);
			WorldMapInventorySlot row = Program.Field<GameObject>(potions, "content").transform.GetChild(0).GetComponent<WorldMapInventorySlot>();
			Assert.Equal("100002", row.Id);

			row.OnButtonClick();

			Assert.True(potions.potion_isEquip[0]);
			Assert.Equal("Tap to Close button", hand.handMessageText.text);
			Assert.Empty(potions.SlotButton.GetComponents<Canvas>());
			Assert.True(EngineHost.RunUntil(() => potions.BackButton.GetComponents<Canvas>().Any(c => c.sortingOrder == 2), 300), "the hand did not lift the back button");
			potions.OnBackButtonClick();
			Assert.True(EngineHost.RunUntil(() => Screen<WorldMapInventoryScreen>("WorldMapInventoryPanel") == null, 300), "the list did not close");
			Assert.Equal("Tap to start button and playing the adventure", hand.handMessageText.text);
			Assert.Empty(potions.BackButton.GetComponents<Canvas>());
			Assert.Equal(100002, (int)AccountFlow.Character(0)["pot2"]);
		}

		// The tutorial's companion lesson from the Lobby at its step (6), with the bag lesson's Baby Trolls (the client's own
		// claim of step 6's reward): the HUD's companion button opens the companions with their PvE team (the hand on the first), the
		// first Baby Troll tapped (the hand on the summon), the summon (the hand on the back button), then the back, which ends the
		// lesson: step 7's reward paid on the server (a Baby Troll at its last strengthen level and 300 EXP), its panel, and its OK the
		// strengthen lesson's guide, whose tap shows that lesson's first hand.
		[Fact]
		public void TheCompanionLessonEndsWithItsReward()
		{
			AccountFlow.TutorialDone(false);
			AccountFlow.Lobby(() => AccountFlow.Character(0)["tutorial"] = 6);
			GameHarness.Run(ServerFunction.ClaimTutorialReward(6));
			int exp = (int)AccountFlow.Character(0)["exp"];
			Assert.True(Screen<HandTutorialScreen>("HandTutorialPanel").isHandPositionCompanionA);

			UnityEngine.Object.FindObjectOfType<LobbyHUDScreenHandler>().OnCompanionButtonClick();
			Assert.True(EngineHost.RunUntil(() => Screen<HandTutorialScreen>("HandTutorialPanel").isHandPositionCompanionB, 300), "the companions did not open");
			CompanionInventoryScreen companions = Screen<CompanionInventoryScreen>("CompanionInventoryPanel");
			Assert.Equal(2, companions.PetInventorySlotList[0].PetItemData.petStrengthenLevel);
			companions.PetInventorySlotList[0].OnPointerUp(null);
			Assert.True(Screen<HandTutorialScreen>("HandTutorialPanel").isHandPositionCompanionC);
			Screen<CompanionPVEEquipScreen>("CompanionPVEEquipPanel").OnEquipButtonClick();
			Assert.True(Screen<HandTutorialScreen>("HandTutorialPanel").isHandPositionCompanionD);

			Screen<BackScreen>("BackPanel").OnBackButtonClick();

			Assert.True(EngineHost.RunUntil(() => (int)AccountFlow.Character(0)["tutorial"] == 7 && AccountFlow.Character(0)["companions"].AsArray().Count == 3, 300), "the reward was not claimed");
			Assert.Equal(new[] { 2, 0, 5 }, AccountFlow.Character(0)["companions"].AsArray().Select(c => (int)c["StrengthenLevel"]));
			Assert.Equal(exp + 300, (int)AccountFlow.Character(0)["exp"]);
			Assert.True(GameInformation.IsCompanionEquipTutorialDone);
			Assert.Null(Screen<CompanionInventoryScreen>("CompanionInventoryPanel"));
			Screen<TutorialRewardScreen>("TutorialRewardPanel").OnOkButtonClick();
			Assert.True(EngineHost.RunUntil(() => Screen<TutorialScreen>("TutorialPanel") != null, 300), "the strengthen lesson's guide did not open");
			Assert.True(EngineHost.RunUntil(() =>
			{
				Screen<TutorialScreen>("TutorialPanel")?.OnNextButtonClick();
				return Screen<HandTutorialScreen>("HandTutorialPanel")?.isHandPositionCompanionStrengthenA == true;
			}, 300), "the strengthen lesson's hand did not show");
		}
	}
}
