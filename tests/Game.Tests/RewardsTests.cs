using System;
using System.Reflection;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// J. Rewards, events, tutorial (jobs 75-78 of the survey). The scenes and the way into the lobby are AccountFlow's.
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

		// Job 75: the game's achievements are listed with the character's progress; claiming a reached one pays its reward and clears it.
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
		}

		// Job 76: the daily rewards check off the days the character has attended; the day's first look pays the day's reward.
		[Fact]
		public void DailyRewardsCheckTheAttendedDays()
		{
			AccountFlow.TutorialDone(true);
			AccountFlow.Lobby(() => AccountFlow.Character(0)["attendance"] = 5);
			// A new session has not read the attendance yet.
			DailyRewardsScreen.attendCheckNum = -1;
			int gold = (int)AccountFlow.Character(0)["gold"];

			UnityEngine.Object.FindObjectOfType<LobbyHUDScreen_Normal>().OnDailyRewardsButtonClick();

			Assert.True(EngineHost.RunUntil(() => DailyRewardsScreen.attendCheckNum != -1, 300));
			Assert.Equal(4, DailyRewardsScreen.attendCheckNum);
			// The fifth day's reward: 3000 gold.
			Assert.Equal(gold + 3000, (int)AccountFlow.Character(0)["gold"]);
			DailyRewardsSlot[] slots = (DailyRewardsSlot[])Field(Screen<DailyRewardsScreen>("DailyRewardsPanel"), "dailyRewardsSlot");
			Assert.True(slots[4].CheckObject.activeSelf);
			Assert.False(slots[5].CheckObject.activeSelf);
		}

		// Job 78: back in the lobby after the forest tutorial, the tutorial reward is claimed on the server.
		[Fact]
		public void TheForestTutorialRewardIsClaimed()
		{
			AccountFlow.TutorialDone(false);
			GameInformation.IsLobbyFirstTutorialDone = true;
			GameInformation.IsForestTutorialDones = true;

			AccountFlow.Lobby();

			Assert.True(EngineHost.RunUntil(() => (int)AccountFlow.Character(0)["tutorial"] == 3, 300), "the reward was not claimed");
			Assert.NotNull(Screen<TutorialRewardScreen>("TutorialRewardPanel"));
		}

		// Job 78: quitting the tutorial from the lobby's settings button clears every tutorial on the server.
		[Fact]
		public void QuittingTheTutorialClearsItAll()
		{
			AccountFlow.TutorialDone(false);
			AccountFlow.Lobby();
			UnityEngine.Object.FindObjectOfType<LobbyHUDScreen_Tutorial>().OnSettingsButtonClick();

			Screen<DynamicYesNoConfirmationScreen>("DynamicYesNoConfirmationPanel").OnYesButtonClick();

			Assert.True(AccountFlow.RunUntilScene("LoadingScreen", 10));
			Assert.True(AccountFlow.RunUntilScene("Lobby"), "the lobby did not load again");
			Assert.True(EngineHost.RunUntil(() => GameInformation.IsSkillTutorialDone, 600), "the tutorial was not cleared");
			Assert.Equal(1, (int?)AccountFlow.Character(0)["tutorialCleared"]);
			Assert.True(GameInformation.IsInventoryTutorialDone);
		}
	}
}
