using System;
using System.Reflection;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class PvpTests : IDisposable
	{
		public void Dispose()
		{
			BattleWorld.Leave();
		}

		static T Screen<T>(string name) where T : ActiveScreen
		{
			return UIScreenManager.Instance.GetActiveScreen(name) as T;
		}

		static T Field<T>(object target, string name)
		{
			return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
		}

		// Job 74: the arena menu's 1 vs 1 asks for the character's place in its class (by reputation) and opens the 1 vs 1 board.
		[Fact]
		public void TheClassRankingPlacesTheCharacterAmongItsClass()
		{
			BattleWorld.Login(2);
			foreach (JsonObject rival in BattleWorld.Rivals)
				rival["classRank"] = "Bronze";
			BattleWorld.Rivals[0]["reputation"] = 50;
			BattleWorld.Rivals[2]["reputation"] = 30;
			BattleWorld.Character["classRank"] = "Bronze";
			BattleWorld.Character["reputation"] = 40;
			BattleWorld.EnterLobby();
			// The class and reputation the tutorial's reward screen reads with the character's stats.
			GameInformation.PlayerClassRank = "Bronze";
			GameInformation.PlayerReputationPoints = "40";

			ArenaScreen arena = UIScreenManager.Instance.Show("ArenaPanel") as ArenaScreen;
			arena.OnAiVsAiButtonClick();

			Assert.True(EngineHost.RunUntil(() => Screen<AiVsAiScreen>("AiVsAiPanel") != null, 300), "the 1 vs 1 board did not open");
			Assert.Equal("2", GameInformation.PlayerRank);
		}

		// Job 71: the 1 vs 1 board lists four other players with their stats and gear; challenging one shows them against the
		// player and takes them as the opponent.
		[Fact]
		public void TheOneOnOneBoardChallengesAnotherPlayer()
		{
			BattleWorld.Login(2);
			JsonObject rival = BattleWorld.OtherPlayers()[0];
			rival["level"] = 7;
			rival["weapons"] = JsonNode.Parse("[{\"InventoryID\":1,\"Equipment_Name\":\"Iron Sword\",\"EquipmentType\":\"WEAPON\",\"Status\":\"EQUIPPED\",\"Attack_Min\":30,\"Attack_Max\":40}]");
			BattleWorld.EnterLobby();

			(UIScreenManager.Instance.Show("ArenaPanel") as ArenaScreen).OnAiVsAiButtonClick();
			Assert.True(EngineHost.RunUntil(() => Screen<AiVsAiScreen>("AiVsAiPanel") != null
				&& Screen<LoadingWindowScreen>("LoadingWindowPanel2") == null, 300), "the opponents did not load");
			AiVsAiScreen board = Screen<AiVsAiScreen>("AiVsAiPanel");
			Text[] names = { Field<Text>(board, "enemyOneName"), Field<Text>(board, "enemyTwoName"), Field<Text>(board, "enemyThreeName"), Field<Text>(board, "enemyFourName") };
			Assert.Equal((string)rival["name"], names[0].text);
			Assert.Equal((string)BattleWorld.OtherPlayers()[3]["name"], names[3].text);

			board.OnChallengeOneButtonClick();

			Assert.NotNull(Screen<AiVsAiConfirmScreen>("AiVsAiConfirmPanel"));
			Assert.Equal((string)rival["name"], PVPDataHandler.Instance.OpponentPlayerName);
			Assert.Equal(7, PVPDataHandler.Instance.OpponentPlayerLevel);
			Assert.Equal(GameFormulas.Instance.PlayerMinATK(7, GameFormulas.Instance.PlayerStr((int)rival["str"], 0), 30), PVPDataHandler.Instance.OpponentPlayerAttackMin);
			Assert.Equal(board.EnemyName, (string)rival["name"]);
		}
	}
}
