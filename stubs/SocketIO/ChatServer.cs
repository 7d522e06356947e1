// Stand-in for the game's Socket.IO chat server, in the same process: it answers the one connected client as the server would with no other user online, from what that client sent.
using System;
using System.Globalization;

namespace SocketIO
{
	internal static class ChatServer
	{
		// The user the client registered with USER_CONNECT, and the level it last reported.
		static string s_Name;
		static string s_Level = "";

		internal static void Receive(SocketIOComponent client, string ev, JSONObject data)
		{
			switch (ev)
			{
				case "USER_CONNECT":
					s_Name = Text(data, "name");
					s_Level = Text(data, "level") ?? "";
					JSONObject online = new JSONObject();
					online.AddField("response", "OK");
					client.Push("PUSH_ONLINE", online);
					break;
				case "LEVELUP":
					if (Text(data, "charname") == s_Name)
						s_Level = Text(data, "afterlevel") ?? s_Level;
					break;
				case "SENDMSG":
					// A channel message goes to everyone in the channel; one naming a receiver goes to that user only.
					string to = Text(data, "tochat");
					if (string.IsNullOrEmpty(to))
						client.Push("SPREDMSG", Chat(data, "0@" + Text(data, "ch")));
					else if (to == s_Name)
						client.Push("SPREDMSG", Chat(data, "3@" + to));
					break;
				case "FRIEND_SENDMSG":
					if (Text(data, "tochat") == s_Name)
						client.Push("SPREDMSG", Chat(data, "3@" + s_Name));
					break;
				case "PARTY_SENDMSG":
					client.Push("PARTY_CHAT", Chat(data, "1@" + Text(data, "partyid")));
					break;
				case "GUILD_SENDMSG":
					client.Push("GUILD_SENDMSG", Chat(data, "2@" + Text(data, "tochat")));
					break;
				case "RANKING_LEVEL_V2":
				case "RANKING_LEVEL_V2_OTHERPLAYER":
				case "RANKING_LEVEL_V2_FRIENDS":
					client.Push("ranking", Ranking(Text(data, "initrank")));
					break;
			}
			// The other events (party, friend and leaderboard requests...) concern users who are not online.
		}

		// The level ranking: this user is the only one, in first place.
		static JSONObject Ranking(string initRank)
		{
			JSONObject answer = new JSONObject();
			if (s_Name == null || (initRank != null && initRank != "0"))
			{
				answer.AddField("bottomRank", initRank ?? "0");
				return answer;
			}
			JSONObject rows = new JSONObject(JSONObject.Type.ARRAY);
			rows.Add(JSONObject.CreateStringObject(s_Name));
			rows.Add(JSONObject.CreateStringObject(s_Level));
			JSONObject online = new JSONObject(JSONObject.Type.ARRAY);
			online.Add(JSONObject.CreateStringObject(s_Name));
			answer.AddField("data", rows);
			answer.AddField("startPos", "0");
			answer.AddField("myrank", "1");
			answer.AddField("online", online);
			return answer;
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
