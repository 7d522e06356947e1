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

		// Job 75: a reached achievement is listed, and claiming it pays its reward and clears it.
		[Fact]
		public void ClaimingAnAchievementPaysItsReward()
		{
			AccountFlow.TutorialDone(true);
			AccountFlow.Lobby(() =>
			{
				AccountFlow.Character(0)["gold"] = 100;
				// The character's progress on the game's achievements, as the stage and update requests kept it.
				AccountFlow.Character(0)["achievements"] = new JsonArray(
					Achievement(5, 3, 3, 1, 500),
					Achievement(6, 1, 3, 1, 700));
			});
			UnityEngine.Object.FindObjectOfType<LobbyHUDScreen_Normal>().OnAchievementsButtonCick();
			AchievementsScreen screen = null;
			EngineHost.RunUntil(() => (screen = Screen<AchievementsScreen>("AchievementsPanel")) != null && screen.Achievements != null && screen.Achievements.Count > 0, 300);
			Assert.Equal(2, screen.Achievements.Count);
			Assert.Equal(1, screen.Achievements[0].achievementState);
			Assert.Equal(0, screen.Achievements[1].achievementState);
			AchievementReward row = Array.Find(UnityEngine.Object.FindObjectsOfType<AchievementReward>(), r => r.AchievementID == 5);

			screen.OnClaimButtonClick(row);

			Assert.True(EngineHost.RunUntil(() => GameInformation.PlayerGold == 600, 300), "the gold was not paid");
			Assert.Equal(600, (int)AccountFlow.Character(0)["gold"]);
			Assert.Equal(2, (int)AccountFlow.Character(0)["achievements"][0]["AchievementState"]);
		}

		static JsonObject Achievement(int id, int count, int required, int goldType, int gold)
		{
			return new JsonObject
			{
				["AchievementID"] = id, ["AchievementName"] = "Achievement " + id, ["AchievementDescription"] = "", ["AchievementType"] = 1, ["cat"] = 1,
				["Achievement_COUNTING_CURRENT"] = count, ["AchievementRequiredCount"] = required, ["AchievementState"] = 0,
				["AchievementRewardType"] = goldType.ToString(), ["AchievementRewardValue"] = gold.ToString(),
			};
		}

		// Job 76: the daily rewards check off the days the character has attended.
		[Fact]
		public void DailyRewardsCheckTheAttendedDays()
		{
			AccountFlow.TutorialDone(true);
			// A new session has not read the attendance yet (entering from the character select opens it, under the event picture).
			DailyRewardsScreen.attendCheckNum = -1;
			AccountFlow.Lobby(() => AccountFlow.Character(0)["attendance"] = 5);

			UnityEngine.Object.FindObjectOfType<LobbyHUDScreen_Normal>().OnDailyRewardsButtonClick();

			Assert.True(EngineHost.RunUntil(() => DailyRewardsScreen.attendCheckNum != -1, 300));
			Assert.Equal(4, DailyRewardsScreen.attendCheckNum);
			DailyRewardsSlot[] slots = (DailyRewardsSlot[])Field(Screen<DailyRewardsScreen>("DailyRewardsPanel"), "dailyRewardsSlot");
			Assert.True(slots[4].CheckObject.activeSelf);
			Assert.False(slots[5].CheckObject.activeSelf);
		}

		// Job 77: entering the game opens the event picture over the day's attendance; closing both opens the shipped attendance
		// event, whose first day is checked once and mailed.
		[Fact]
		public void AttendanceEventMailsTheDaysReward()
		{
			AccountFlow.TutorialDone(true);
			AccountFlow.Lobby();
			Assert.NotNull(Screen<EventScreen>("EventPanel"));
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
