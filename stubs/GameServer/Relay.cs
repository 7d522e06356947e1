// Stand-in for the Photon cloud and the chat server, shared by the starts on one game server: POST /relay. It holds the rooms
// (players, properties, instantiated objects and buffered RPCs) and the chat server's users, and queues for each client the
// events the others sent it, which that client takes with its next call (once a frame). Values stay in the clients' encoding.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using SocketIO;

namespace GameServerStandIn
{
	sealed class Relay
	{
		sealed class Client
		{
			public string Id;
			public readonly List<JsonNode> Events = new List<JsonNode>();
			public RelayRoom Room;
			public int Actor;
			public string Nick = "";
			public JsonObject Props = new JsonObject();
			// When its last call came (Environment.TickCount64): a start calls once a frame while its program runs.
			public long Seen;

			public JsonObject Player()
			{
				return new JsonObject { ["actor"] = Actor, ["nick"] = Nick, ["props"] = Props.DeepClone() };
			}
		}

		sealed class RelayRoom
		{
			public string Name;
			public int Max;
			public bool Open = true;
			public bool Visible = true;
			public JsonObject Props = new JsonObject();
			public readonly List<Client> Members = new List<Client>();
			public int LastActor;
			// The instantiations and buffered RPCs, handed to each player who joins later.
			public readonly List<JsonObject> Cache = new List<JsonObject>();

			public int Master { get { return Members.Count == 0 ? 0 : Members.Min(m => m.Actor); } }

			public JsonObject Info()
			{
				return new JsonObject { ["name"] = Name, ["max"] = Max, ["open"] = Open, ["visible"] = Visible, ["count"] = Members.Count, ["props"] = Props.DeepClone() };
			}
		}

		// A client that has not called for this long is gone (its program ended) and leaves its room, as Photon drops a client that
		// times out (its default disconnect timeout), and the chat server, as a Socket.IO server sees its connection close.
		const long GoneAfterMs = 10000;

		readonly Dictionary<string, Client> m_Clients = new Dictionary<string, Client>();
		readonly Dictionary<string, RelayRoom> m_Rooms = new Dictionary<string, RelayRoom>();
		readonly ChatServer m_Chat = new ChatServer();

		// stored: the game server's stored characters, which the chat server's level ranking ranks.
		internal Relay(System.Func<List<(string Name, int Level, List<string> Friends)>> stored)
		{
			m_Chat.Stored = stored;
		}

		internal string Answer(string body)
		{
			JsonObject request = JsonNode.Parse(body).AsObject();
			string id = (string)request["client"];
			Client client;
			if (!m_Clients.TryGetValue(id, out client))
			{
				client = new Client { Id = id };
				m_Clients[id] = client;
			}
			client.Seen = System.Environment.TickCount64;
			foreach (Client gone in m_Clients.Values.Where(c => client.Seen - c.Seen > GoneAfterMs).ToList())
			{
				Leave(gone);
				m_Chat.Closed(gone.Id);
				m_Clients.Remove(gone.Id);
			}
			JsonArray results = new JsonArray();
			foreach (JsonNode op in request["ops"].AsArray())
				results.Add(Run(client, op.AsObject()));
			JsonArray events = new JsonArray(client.Events.ToArray());
			client.Events.Clear();
			return new JsonObject { ["results"] = results, ["events"] = events }.ToJsonString();
		}

		JsonNode Run(Client client, JsonObject op)
		{
			RelayRoom room = client.Room;
			switch ((string)op["op"])
			{
				case "join":
					return Join(client, op);
				case "leave":
					Leave(client);
					return null;
				case "rooms":
					return new JsonArray(m_Rooms.Values.Where(r => r.Visible).Select(r => (JsonNode)r.Info()).ToArray());
				case "nick":
					client.Nick = (string)op["nick"];
					break;
				case "chat":
					m_Chat.Receive(client.Id, (ev, data) => Push(client, new JsonObject { ["kind"] = "chat", ["ev"] = ev, ["data"] = data.ToString() }),
						(string)op["ev"], new JSONObject((string)op["data"]));
					return null;
			}
			if (room == null)
				return null;
			op["from"] = client.Actor;
			switch ((string)op["op"])
			{
				case "props":
					int target = (int)op["actor"];
					Client player = room.Members.FirstOrDefault(m => m.Actor == target);
					Merge(target == 0 ? room.Props : player != null ? player.Props : new JsonObject(), op["props"].AsObject());
					break;
				case "inst":
					room.Cache.Add(op);
					break;
				case "rpc":
					if ((bool)op["buffered"])
						room.Cache.Add(op);
					break;
				case "destroy":
				case "unbuffer":
					int owner = (int)op["owner"];
					room.Cache.RemoveAll(e => (string)e["op"] == "rpc" ? (int)e["from"] == owner : (string)op["op"] == "destroy" && (int)e["owner"] == owner);
					if ((string)op["op"] == "unbuffer")
						return null;
					break;
			}
			int to = op["to"] == null ? 0 : (int)op["to"];
			foreach (Client other in room.Members)
				if (other != client && (to == 0 || to == other.Actor))
					Push(other, op);
			return null;
		}

		JsonNode Join(Client client, JsonObject op)
		{
			Leave(client);
			string mode = (string)op["mode"];
			string name = (string)op["room"];
			RelayRoom room;
			if (mode == "random")
			{
				JsonObject expected = op["props"].AsObject();
				room = m_Rooms.Values.FirstOrDefault(r => r.Open && r.Visible && (r.Max == 0 || r.Members.Count < r.Max)
					&& expected.All(p => JsonNode.DeepEquals(r.Props[p.Key], p.Value)));
				mode = room == null ? "create" : "join";
			}
			else
				m_Rooms.TryGetValue(name, out room);
			if (room != null && mode == "create")
				return new JsonObject { ["error"] = "OnPhotonCreateRoomFailed", ["message"] = "A game with the specified id already exist." };
			if (room == null && mode == "join")
				return new JsonObject { ["error"] = "OnPhotonJoinRoomFailed", ["message"] = "Game does not exist" };
			if (room != null && (!room.Open || (room.Max > 0 && room.Members.Count >= room.Max)))
				return new JsonObject { ["error"] = "OnPhotonJoinRoomFailed", ["message"] = "Game closed or full" };
			bool created = room == null;
			if (created)
			{
				room = new RelayRoom { Name = name, Max = (int)op["max"], Open = (bool)op["open"], Visible = (bool)op["visible"] };
				Merge(room.Props, op["props"].AsObject());
				m_Rooms[name] = room;
			}
			client.Room = room;
			client.Actor = ++room.LastActor;
			client.Nick = (string)op["nick"];
			client.Props = op["playerProps"].AsObject().DeepClone().AsObject();
			foreach (Client other in room.Members)
				Push(other, new JsonObject { ["op"] = "joined", ["player"] = client.Player() });
			JsonArray players = new JsonArray(room.Members.Select(m => (JsonNode)m.Player()).ToArray());
			room.Members.Add(client);
			return new JsonObject
			{
				["room"] = room.Info(), ["created"] = created, ["actor"] = client.Actor, ["master"] = room.Master, ["players"] = players,
				["cache"] = new JsonArray(room.Cache.Select(e => e.DeepClone()).ToArray())
			};
		}

		// Leaving drops the player's objects and buffered RPCs (the rooms' cleanup on leave) and tells the others.
		void Leave(Client client)
		{
			RelayRoom room = client.Room;
			if (room == null)
				return;
			client.Room = null;
			room.Members.Remove(client);
			room.Cache.RemoveAll(e => (int)e["from"] == client.Actor);
			if (room.Members.Count == 0)
				m_Rooms.Remove(room.Name);
			foreach (Client other in room.Members)
				Push(other, new JsonObject { ["op"] = "left", ["actor"] = client.Actor, ["master"] = room.Master });
		}

		static void Merge(JsonObject props, JsonObject update)
		{
			foreach (KeyValuePair<string, JsonNode> pair in update)
			{
				if (pair.Value == null)
					props.Remove(pair.Key);
				else
					props[pair.Key] = pair.Value.DeepClone();
			}
		}

		static void Push(Client client, JsonObject e)
		{
			client.Events.Add(e.DeepClone());
		}
	}
}
