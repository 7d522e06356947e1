// Stand-in for the game's Socket.IO chat server: the users that connected (USER_CONNECT) and the events it hands between them, and the
// level ranking of the game server's stored characters. A client alone has its own in process (nobody else online); the starts on one
// game server share the one the relay holds.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace SocketIO
{
	internal sealed class ChatServer
	{
		sealed class User
		{
			public string Name;
			public string Level = "";
			public string Party;
			public Action<string, JSONObject> Push;
		}

		// The users by their connection, in the order they connected.
		readonly Dictionary<object, User> m_Users = new Dictionary<object, User>();

		// The game server's stored characters, which the level ranking ranks: each one's name, level and its friends' names (the game
		// server sets it for the chat server the relay holds; null: the connected users are ranked by the level they sent).
		internal Func<List<(string Name, int Level, List<string> Friends)>> Stored;

		// For a chat server in process: the stored characters of the game server at an address, when it runs in this process.
		internal static Func<string, List<(string Name, int Level, List<string> Friends)>> StoredAt;

		// An event of the client on that connection; push hands that client the server's events.
		internal void Receive(object connection, Action<string, JSONObject> push, string ev, JSONObject data)
		{
			User me;
			if (!m_Users.TryGetValue(connection, out me))
			{
				me = new User();
				m_Users[connection] = me;
			}
			me.Push = push;
			string party = Text(data, "partyid");
			if (!string.IsNullOrEmpty(party) && ev != "LEAVE_PARTY")
				me.Party = party;
			switch (ev)
			{
				case "USER_CONNECT":
					me.Name = Text(data, "name");
					me.Level = Text(data, "level") ?? "";
					JSONObject online = new JSONObject();
					online.AddField("response", "OK");
					push("PUSH_ONLINE", online);
					break;
				case "LEVELUP":
					if (Text(data, "charname") == me.Name)
						me.Level = Text(data, "afterlevel") ?? me.Level;
					break;
				case "SENDMSG":
					// A channel message goes to everyone in the channel; one naming a receiver goes to that user only.
					string to = Text(data, "tochat");
					if (string.IsNullOrEmpty(to))
						Send(u => true, "SPREDMSG", Chat(data, "0@" + Text(data, "ch")));
					else
						Send(u => u.Name == to, "SPREDMSG", Chat(data, "3@" + to));
					break;
				case "FRIEND_SENDMSG":
					string friend = Text(data, "tochat");
					Send(u => u.Name == friend, "SPREDMSG", Chat(data, "3@" + friend));
					break;
				// A party's or guild's line goes to everyone; a client shows those of its own party or guild (ChatUI.ChatEvt).
				case "PARTY_SENDMSG":
					Send(u => true, "PARTY_CHAT", Chat(data, "1@" + Text(data, "partyid")));
					break;
				case "GUILD_SENDMSG":
					Send(u => true, "GUILD_SENDMSG", Chat(data, "2@" + Text(data, "tochat")));
					break;
				// A party's members hear of one who joins, the stats the others answer him with, and one who leaves.
				case "ACCEPT_PARTY":
					Send(u => u != me && u.Party == me.Party, "NEW_PARTY_MEMBER", data);
					break;
				case "PASS_TOMYPARTY_STATS":
					Send(u => u != me && u.Party == me.Party, "PARTY", data);
					break;
				case "LEAVE_PARTY":
					Send(u => u != me && u.Party == me.Party, "LEFT_MEMBER", data);
					me.Party = null;
					break;
				case "RANKING_LEVEL_V2":
				case "RANKING_LEVEL_V2_OTHERPLAYER":
				case "RANKING_LEVEL_V2_FRIENDS":
					push("ranking", Ranking(Text(data, "name") ?? me.Name, Text(data, "initrank"), ev));
					break;
			}
			// The other events (friend and leaderboard requests...) are not answered.
		}

		// The connection closed (its client is gone): the user leaves its party as with its own LEAVE_PARTY, and is no longer online.
		internal void Closed(object connection)
		{
			User me;
			if (!m_Users.TryGetValue(connection, out me))
				return;
			if (me.Name != null)
			{
				JSONObject leave = new JSONObject();
				leave.AddField("partyid", me.Party ?? "");
				leave.AddField("name", me.Name);
				Receive(connection, me.Push, "LEAVE_PARTY", leave);
			}
			m_Users.Remove(connection);
		}

		void Send(Func<User, bool> to, string ev, JSONObject data)
		{
			foreach (User u in m_Users.Values.ToArray())
				if (u.Name != null && to(u))
					u.Push(ev, data);
		}

		// The level ranking, highest level first, a page of 10 after the place initrank names (none past the last place, or when initrank
		// names no place): every stored character, or (the friends tab) the named player and its friends; another player's ranking is the
		// page of 10 that holds that player (the screen reads 10 rows). Online are the connected users.
		JSONObject Ranking(string name, string initRank, string ev)
		{
			List<(string Name, int Level, List<string> Friends)> all = Stored?.Invoke()
				?? m_Users.Values.Where(u => u.Name != null).Select(u => (u.Name, Level(u), new List<string>())).ToList();
			List<(string Name, int Level, List<string> Friends)> ranked = all.OrderByDescending(c => c.Level).ToList();
			if (ev == "RANKING_LEVEL_V2_FRIENDS")
			{
				List<string> friends = ranked.FirstOrDefault(c => c.Name == name).Friends ?? new List<string>();
				ranked = ranked.Where(c => c.Name == name || friends.Contains(c.Name)).ToList();
			}
			int place = ranked.FindIndex(c => c.Name == name) + 1;
			int start;
			if (!int.TryParse(initRank ?? "0", out start))
				start = ranked.Count;
			if (ev == "RANKING_LEVEL_V2_OTHERPLAYER" && start == 0 && place > 0)
				start = Math.Max(0, Math.Min((place - 1) / 10 * 10, ranked.Count - 10));
			JSONObject answer = new JSONObject();
			if (start < 0 || start >= ranked.Count)
			{
				answer.AddField("bottomRank", initRank ?? "0");
				return answer;
			}
			JSONObject rows = new JSONObject(JSONObject.Type.ARRAY);
			foreach ((string Name, int Level, List<string> Friends) c in ranked.Skip(start).Take(10))
			{
				rows.Add(JSONObject.CreateStringObject(c.Name));
				rows.Add(JSONObject.CreateStringObject(c.Level.ToString(CultureInfo.InvariantCulture)));
			}
			JSONObject online = new JSONObject(JSONObject.Type.ARRAY);
			foreach (User u in m_Users.Values.Where(u => u.Name != null))
				online.Add(JSONObject.CreateStringObject(u.Name));
			answer.AddField("data", rows);
			answer.AddField("startPos", start.ToString(CultureInfo.InvariantCulture));
			answer.AddField("myrank", place.ToString(CultureInfo.InvariantCulture));
			answer.AddField("online", online);
			return answer;
		}

		static int Level(User u)
		{
			int level;
			return int.TryParse(u.Level, out level) ? level : 0;
		}

		static JSONObject Chat(JSONObject data, string receiver)
		{
			JSONObject message = new JSONObject();
			message.AddField("timest", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
			message.AddField("sender", Text(data, "name"));
			message.AddField("chat", Text(data, "msg"));
			message.AddField("reciever", receiver);
			return message;
		}

		static string Text(JSONObject data, string field)
		{
			JSONObject value = data == null ? null : data.GetField(field);
			if (value == null || value.type == JSONObject.Type.NULL)
				return null;
			return value.type == JSONObject.Type.STRING ? value.str : value.ToString();
		}
	}
}
