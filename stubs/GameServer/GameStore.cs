// Stand-in for the game's PHP back end: the store of accounts, their two characters and the guilds, as JSON nodes (kept in a file between runs).
using System;
using System.IO;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	/// <summary>
	/// What the client saved (during one run, or kept in a file between runs: Saved, Load). An account is {uuid, id, emailid, encryptionKey, loginCount, slot,
	/// chars:[male, female], ...}; a character is a JSON object of fields and lists named by the path table;
	/// guilds are kept by name.
	/// </summary>
	sealed class GameStore
	{
		public readonly JsonObject Root = new JsonObject
		{
			["accounts"] = new JsonArray(),
			["guilds"] = new JsonObject(),
			["logins"] = new JsonObject(),
		};

		long m_NextUuid = 700000001;
		int m_NextAccountId = 1000001;
		int m_NextSerial = 1;
		readonly Random m_Random = new Random();

		public JsonArray Accounts
		{
			get { return (JsonArray)Root["accounts"]; }
		}

		public JsonObject Guilds
		{
			get { return (JsonObject)Root["guilds"]; }
		}

		/// <summary>Login counts by login id (renew_IncreaseDualLoginCount runs before the account exists).</summary>
		public JsonObject Logins
		{
			get { return (JsonObject)Root["logins"]; }
		}

		/// <summary>Reads a file of Saved's text: the store and its running numbers.</summary>
		public void Load(string path)
		{
			JsonObject file = (JsonObject)JsonNode.Parse(File.ReadAllText(path));
			JsonObject root = (JsonObject)file["store"];
			Root.Clear();
			foreach (string key in System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(root, p => p.Key)))
			{
				JsonNode value = root[key];
				root.Remove(key);
				Root[key] = value;
			}
			m_NextUuid = (long)file["nextUuid"];
			m_NextAccountId = (int)file["nextAccountId"];
			m_NextSerial = (int)file["nextSerial"];
		}

		/// <summary>The store and its running numbers as the file's text.</summary>
		public string Saved()
		{
			return new JsonObject
			{
				["store"] = Root.DeepClone(),
				["nextUuid"] = m_NextUuid,
				["nextAccountId"] = m_NextAccountId,
				["nextSerial"] = m_NextSerial,
			}.ToJsonString();
		}

		/// <summary>A running number for ids the server hands out (mail, trades, guild notices...).</summary>
		public int NextSerial()
		{
			return m_NextSerial++;
		}

		/// <summary>A whole number from 0 to n - 1, for the chance a table gives.</summary>
		public int Roll(int n)
		{
			return m_Random.Next(Math.Max(n, 1));
		}

		public long NewUuid()
		{
			return m_NextUuid++;
		}

		public JsonObject NewAccount(string emailid)
		{
			const string letters = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
			char[] key = new char[16];
			for (int i = 0; i < key.Length; i++)
			{
				key[i] = letters[m_Random.Next(letters.Length)];
			}
			JsonObject account = new JsonObject
			{
				["uuid"] = NewUuid(),
				["id"] = m_NextAccountId++,
				["emailid"] = emailid,
				["encryptionKey"] = new string(key),
				["slot"] = 0,
				["chars"] = new JsonArray(),
			};
			Accounts.Add(account);
			return account;
		}

		public JsonObject FindAccount(string field, string value)
		{
			if (value == null)
			{
				return null;
			}
			foreach (JsonNode node in Accounts)
			{
				JsonNode v = node[field];
				if (v != null && Text(v) == value)
				{
					return (JsonObject)node;
				}
			}
			return null;
		}

		/// <summary>The character of an account in a slot (0 male, 1 female), or null.</summary>
		public static JsonObject Character(JsonObject account, int slot)
		{
			if (account == null)
			{
				return null;
			}
			JsonArray chars = (JsonArray)account["chars"];
			return slot >= 0 && slot < chars.Count ? (JsonObject)chars[slot] : null;
		}

		public static int Slot(JsonObject account)
		{
			return account == null ? 0 : (int)Number(account["slot"]);
		}

		/// <summary>A value's text as the client sees it (numbers and strings without quotes).</summary>
		public static string Text(JsonNode node)
		{
			if (node == null)
			{
				return string.Empty;
			}
			if (node is JsonValue value)
			{
				if (value.TryGetValue(out string s))
				{
					return s;
				}
				return node.ToJsonString();
			}
			return node.ToJsonString();
		}

		public static double Number(JsonNode node)
		{
			double d;
			return double.TryParse(Text(node), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d) ? d : 0;
		}
	}
}
