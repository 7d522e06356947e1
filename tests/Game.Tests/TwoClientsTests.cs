using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Two clients on one game server: this one, and another whose stand-ins speak to the server's relay as its own would.
	public class TwoClientsTests : IDisposable
	{
		static readonly HttpClient s_Http = new HttpClient();

		public void Dispose()
		{
			PhotonNetwork.Disconnect();
			RelayClient.Url = null;
			BattleWorld.Leave();
		}

		// What the other client sends the relay; the events it is handed.
		static JsonArray Other(params JsonObject[] ops)
		{
			JsonObject request = new JsonObject { ["client"] = "other", ["ops"] = new JsonArray(ops) };
			string answer = s_Http.PostAsync(GameHarness.Server.BaseUrl + "/relay", new StringContent(request.ToJsonString(), Encoding.UTF8)).Result.Content.ReadAsStringAsync().Result;
			return JsonNode.Parse(answer)["events"].AsArray();
		}

		// The other player in the channel room is a second avatar that its updates name; tapping it opens its panel
		// and the party invite reaches its client; the chat server's level ranking places the other by its stored level.
		[Fact]
		public void TheOtherClientIsASecondPlayerInTheRoomAndOnTheChatServer()
		{
			JsonObject other = null;
			PlayersWorld.EnterLobby(1, me =>
			{
				RelayClient.Url = GameHarness.Server.BaseUrl;
				other = BattleWorld.Rivals[0];
				other["level"] = 45;
				Other(new JsonObject { ["op"] = "join", ["mode"] = "joinOrCreate", ["room"] = "Channel1", ["nick"] = (string)other["name"], ["max"] = 100,
					["open"] = true, ["visible"] = true, ["props"] = new JsonObject(), ["playerProps"] = RelayClient.EncodeTable(new ExitGames.Client.Photon.Hashtable { { "PartyID", "" } }) },
					new JsonObject { ["op"] = "inst", ["prefab"] = "PlayerMaleLobby", ["pos"] = RelayClient.Encode(Vector3.zero), ["rot"] = RelayClient.Encode(Quaternion.identity),
					["owner"] = 1, ["views"] = new JsonArray(1001) },
					new JsonObject { ["op"] = "chat", ["ev"] = "USER_CONNECT", ["data"] = "{\"name\":\"" + other["name"] + "\",\"level\":\"99\"}" });
			});
			Other(new JsonObject { ["op"] = "ser", ["view"] = 1001, ["data"] = RelayClient.EncodeAll(new object[] { Vector3.zero, false, "", (string)other["name"],
				(int)other["id"], 0, 99 }) });
			EngineHost.RunFrames(40);

			PhotonPlayer otherPlayer = Assert.Single(PhotonNetwork.otherPlayers);
			Assert.Equal((string)other["name"], otherPlayer.NickName);
			LobbyPlayerScreen panel = PlayersWorld.Tap((PhotonNetworkMovement)PhotonView.Find(1001).GetComponent<PhotonNetworkMovement>());
			Assert.Equal((string)other["name"], panel.PlayerName);
			panel.OnInviteToPartyClick();
			EngineHost.RunFrames(2);
			JsonArray events = Other(new JsonObject { ["op"] = "chat", ["ev"] = "RANKING_LEVEL_V2", ["data"] = "{\"initrank\":\"0\"}" });

			JsonNode invite = Assert.Single(events, e => (string)e["method"] == "PartyInvite");
			Assert.Equal(GameInformation.FinalUsername, RelayClient.DecodeAll(invite["args"])[0]);
			JsonNode ranking = Assert.Single(events, e => (string)e["ev"] == "ranking");
			// The other has its place among the stored characters by its stored level (not the 99 it sent); both players are online.
			JsonNode answer = JsonNode.Parse((string)ranking["data"]);
			List<string> rows = answer["data"].AsArray().Select(r => (string)r).ToList();
			int at = rows.IndexOf((string)other["name"]);
			Assert.Equal("45", rows[at + 1]);
			Assert.Equal((at / 2 + 1).ToString(), (string)answer["myrank"]);
			List<string> online = answer["online"].AsArray().Select(r => (string)r).ToList();
			Assert.Contains((string)other["name"], online);
			Assert.Contains(GameInformation.FinalUsername, online);
		}

		// The other client's name set after it joined reaches this one; its party's member leaving
		// (ReleaseParty on its avatar) leaves this master in no party; its refused trade (PartyMessage) shows its notice here.
		[Fact]
		public void TheOtherClientsNamePartyLeaveAndTradeRefusalReachThisOne()
		{
			JsonObject other = null;
			PlayersWorld.EnterLobby(1, me =>
			{
				RelayClient.Url = GameHarness.Server.BaseUrl;
				other = BattleWorld.Rivals[0];
				Other(new JsonObject { ["op"] = "join", ["mode"] = "joinOrCreate", ["room"] = "Channel1", ["nick"] = "", ["max"] = 100,
					["open"] = true, ["visible"] = true, ["props"] = new JsonObject(), ["playerProps"] = new JsonObject() },
					new JsonObject { ["op"] = "inst", ["prefab"] = "PlayerMaleLobby", ["pos"] = RelayClient.Encode(Vector3.zero), ["rot"] = RelayClient.Encode(Quaternion.identity),
					["owner"] = 1, ["views"] = new JsonArray(1001) });
			});
			string name = (string)other["name"];
			Other(new JsonObject { ["op"] = "nick", ["nick"] = name });
			EngineHost.RunFrames(5);
			Assert.Equal(name, Assert.Single(PhotonNetwork.otherPlayers).NickName);

			int me = PhotonNetwork.player.ID;
			Other(new JsonObject { ["op"] = "rpc", ["view"] = 1001, ["method"] = "PartyPushMember", ["to"] = me, ["buffered"] = false,
				["args"] = RelayClient.EncodeAll(new object[] { name, 1001, 0, 9, 500, 100, (int)other["id"] }) });
			EngineHost.RunFrames(5);
			Assert.Equal(new List<string> { name }, GameInformation.partyMembersName);
			Assert.Equal(GameInformation.E_PARTYMASTER.E_MASTER, GameInformation.ePartyMaster);
			Other(new JsonObject { ["op"] = "rpc", ["view"] = 1001, ["method"] = "ReleaseParty", ["to"] = me, ["buffered"] = false,
				["args"] = RelayClient.EncodeAll(new object[] { name }) },
				new JsonObject { ["op"] = "rpc", ["view"] = 1001, ["method"] = "PartyMessage", ["to"] = me, ["buffered"] = false,
				["args"] = RelayClient.EncodeAll(new object[] { name + " has refused to trade." }) });
			EngineHost.RunFrames(5);

			Assert.Empty(GameInformation.partyMembersName);
			Assert.Equal(GameInformation.E_PARTYMASTER.E_NONE, GameInformation.ePartyMaster);
			Assert.Equal("", GameInformation.PartyID);
			Assert.Equal(name + " has refused to trade.", Program.Field<UnityEngine.UI.Text>(TopNotificationManager.Instance.TopNotificationPanel, "message").text);
		}

		// The other client gone (silent past the relay's 10 s, as a start that quit) leaves the chat server as on
		// its own leave: this master's party drops it, and the ranking no longer lists it online.
		[Fact]
		public void TheOtherClientGoneLeavesThisOnesPartyAndTheOnlineList()
		{
			PlayersWorld.EnterLobby(1, me =>
			{
				RelayClient.Url = GameHarness.Server.BaseUrl;
				GameInformation.isConnectedToSocket = false;
			});
			JsonObject other = BattleWorld.Rivals[0];
			string name = (string)other["name"];
			Assert.True(EngineHost.RunUntil(() => GameInformation.isConnectedToSocket, 300), "the player did not connect to the chat server");
			Other(new JsonObject { ["op"] = "join", ["mode"] = "joinOrCreate", ["room"] = "Channel1", ["nick"] = name, ["max"] = 100,
				["open"] = true, ["visible"] = true, ["props"] = new JsonObject(), ["playerProps"] = new JsonObject() },
				new JsonObject { ["op"] = "inst", ["prefab"] = "PlayerMaleLobby", ["pos"] = RelayClient.Encode(Vector3.zero), ["rot"] = RelayClient.Encode(Quaternion.identity),
				["owner"] = 1, ["views"] = new JsonArray(1001) },
				new JsonObject { ["op"] = "chat", ["ev"] = "USER_CONNECT", ["data"] = "{\"name\":\"" + name + "\",\"level\":\"9\"}" });
			Other(new JsonObject { ["op"] = "rpc", ["view"] = 1001, ["method"] = "PartyPushMember", ["to"] = PhotonNetwork.player.ID, ["buffered"] = false,
				["args"] = RelayClient.EncodeAll(new object[] { name, 1001, 0, 9, 500, 100, (int)other["id"] }) });
			EngineHost.RunFrames(5);
			Assert.Equal(new List<string> { name }, GameInformation.partyMembersName);

			System.Threading.Thread.Sleep(10500);
			EngineHost.RunUntil(() => GameInformation.partyMembersName.Count == 0, 300);
			JsonArray events = Other(new JsonObject { ["op"] = "chat", ["ev"] = "RANKING_LEVEL_V2", ["data"] = "{\"initrank\":\"0\"}" });

			Assert.Empty(GameInformation.partyMembersName);
			Assert.Equal(GameInformation.E_PARTYMASTER.E_NONE, GameInformation.ePartyMaster);
			JsonNode ranking = Assert.Single(events, e => (string)e["ev"] == "ranking");
			List<string> online = JsonNode.Parse((string)ranking["data"])["online"].AsArray().Select(r => (string)r).ToList();
			Assert.DoesNotContain(name, online);
			Assert.Contains(GameInformation.FinalUsername, online);
		}
	}
}
