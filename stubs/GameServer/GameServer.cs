// Stand-in for the game's PHP back end: an HTTP server on 127.0.0.1 that answers the client's /DatabasePhp/ paths from the path table and a store kept in a file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace GameServerStandIn
{
	/// <summary>
	/// Answers POST /DatabasePhp/&lt;path&gt;.php (form fields urlencoded or multipart, GET query fields too) with the
	/// shape the client's handler reads, GET /DatabasePhp/AssetBundles/... with a blank placeholder bundle, and POST /relay (Relay.cs).
	/// A path missing from the table is logged and answers "-1", which every handler reads as a failure.
	/// </summary>
	public sealed class GameServer : IDisposable
	{
		const string Prefix = "/DatabasePhp/";

		readonly HttpListener m_Listener;
		readonly PathTable m_Table;
		readonly GameStore m_Store = new GameStore();
		readonly Relay m_Relay;
		readonly object m_Lock = new object();
		// The file the store is kept in between runs (null: this run only), and its text as last written.
		readonly string m_StoreFile;
		string m_Saved;
		// The servers running in this process by their address (a chat server in process ranks the characters of its client's).
		static readonly System.Collections.Concurrent.ConcurrentDictionary<string, GameServer> s_Running = new System.Collections.Concurrent.ConcurrentDictionary<string, GameServer>();

		public string BaseUrl { get; }

		/// <summary>
		/// The store as JSON (accounts, their characters, guilds), for a test to put in what another player or the
		/// game's own tables would have put there, between steps while no request is in flight.
		/// </summary>
		public System.Text.Json.Nodes.JsonObject Store
		{
			get { return m_Store.Root; }
		}

		GameServer(HttpListener listener, int port, string storeFile)
		{
			m_Listener = listener;
			m_Table = PathTable.Load();
			m_Relay = new Relay(StoredCharacters);
			m_StoreFile = storeFile;
			if (storeFile != null && File.Exists(storeFile))
			{
				// The store as the last run left it.
				m_Store.Load(storeFile);
			}
			else
			{
				// The game's other players are there before anyone logs in.
				m_Store.Root["accounts"] = m_Table.Data["accounts"].DeepClone();
				// The guilds other players founded, and their members' accounts.
				m_Store.Root["guilds"] = m_Table.Data["guildSeed"]["guilds"].DeepClone();
				foreach (System.Text.Json.Nodes.JsonNode account in (System.Text.Json.Nodes.JsonArray)m_Table.Data["guildSeed"]["accounts"])
				{
					m_Store.Accounts.Add(account.DeepClone());
				}
			}
			m_Store.Root["channels"] = m_Table.Data["channels"].DeepClone();
			BaseUrl = "http://127.0.0.1:" + port;
		}

		/// <summary>
		/// Starts the server. port -1: the environment variable GAME_SERVER_PORT, default 8787, and the store kept in the file
		/// GAME_SERVER_STORE names, default GameServerStore.json in the game's data folder (UNITY_PERSISTENT_DATA_PATH); port 0:
		/// any free port, and the store kept in storeFile, or for this run only when none is given.
		/// </summary>
		public static GameServer Start(int port = -1, string storeFile = null)
		{
			if (port < 0)
			{
				string env = Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
				if (string.IsNullOrEmpty(env) || !int.TryParse(env, out port) || port < 0)
				{
					port = 8787;
				}
				storeFile = Environment.GetEnvironmentVariable("GAME_SERVER_STORE");
				if (string.IsNullOrEmpty(storeFile))
				{
					storeFile = Path.Combine(UnityEngine.Application.persistentDataPath, "GameServerStore.json");
				}
			}
			for (int attempt = 0; ; attempt++)
			{
				int chosen = port == 0 ? FreePort() : port;
				HttpListener listener = new HttpListener();
				listener.Prefixes.Add("http://127.0.0.1:" + chosen + "/");
				listener.Prefixes.Add("http://localhost:" + chosen + "/");
				try
				{
					listener.Start();
				}
				catch (HttpListenerException)
				{
					listener.Close();
					if (port != 0 || attempt >= 10)
					{
						throw;
					}
					continue;
				}
				GameServer server = new GameServer(listener, chosen, storeFile);
				s_Running[server.BaseUrl] = server;
				SocketIO.ChatServer.StoredAt = url => url != null && s_Running.TryGetValue(url, out GameServer running) ? running.StoredCharacters() : null;
				Task.Run(server.Listen);
				return server;
			}
		}

		public void Dispose()
		{
			s_Running.TryRemove(BaseUrl, out _);
			try
			{
				m_Listener.Stop();
				m_Listener.Close();
			}
			catch (ObjectDisposedException)
			{
			}
		}

		static int FreePort()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		async Task Listen()
		{
			while (m_Listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = await m_Listener.GetContextAsync().ConfigureAwait(false);
				}
				catch (Exception)
				{
					return;
				}
				_ = Task.Run(() => Serve(context));
			}
		}

		void Serve(HttpListenerContext context)
		{
			byte[] body;
			string contentType = "text/html; charset=UTF-8";
			try
			{
				string path = WebUtility.UrlDecode(context.Request.Url.AbsolutePath);
				int at = path.IndexOf(Prefix, StringComparison.OrdinalIgnoreCase);
				path = at >= 0 ? path.Substring(at + Prefix.Length) : path.TrimStart('/');
				if (path.StartsWith("AssetBundles/", StringComparison.OrdinalIgnoreCase) && !path.EndsWith(".php", StringComparison.OrdinalIgnoreCase))
				{
					// Missing art: any bytes do, the Unity stand-in's bundle loads don't read them.
					body = new byte[0];
					contentType = "application/octet-stream";
				}
				else if (path == "relay")
				{
					// The shared Photon rooms and chat server (Relay.cs).
					string request = new StreamReader(context.Request.InputStream).ReadToEnd();
					lock (m_Lock)
					{
						body = Encoding.UTF8.GetBytes(m_Relay.Answer(request));
					}
				}
				else
				{
					Dictionary<string, string> fields = ReadFields(context.Request);
					string answer;
					lock (m_Lock)
					{
						answer = Answer(path, fields);
						Save();
					}
					body = Encoding.UTF8.GetBytes(answer);
				}
			}
			catch (Exception e)
			{
				Console.WriteLine("[GameServer] " + context.Request.Url.AbsolutePath + " failed: " + e);
				body = Encoding.UTF8.GetBytes("-1");
			}
			try
			{
				context.Response.StatusCode = 200;
				context.Response.ContentType = contentType;
				context.Response.ContentLength64 = body.Length;
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>The store's named characters: each one's name, level and its friends' names (the chat server's level ranking).</summary>
		List<(string Name, int Level, List<string> Friends)> StoredCharacters()
		{
			lock (m_Lock)
			{
				List<(string Name, int Level, List<string> Friends)> characters = new List<(string Name, int Level, List<string> Friends)>();
				foreach (System.Text.Json.Nodes.JsonNode account in m_Store.Accounts)
				{
					foreach (System.Text.Json.Nodes.JsonNode character in (System.Text.Json.Nodes.JsonArray)account["chars"])
					{
						string name = GameStore.Text(character["name"]);
						if (name.Length == 0)
						{
							continue;
						}
						List<string> friends = new List<string>();
						foreach (System.Text.Json.Nodes.JsonNode friend in character["friends"] as System.Text.Json.Nodes.JsonArray ?? new System.Text.Json.Nodes.JsonArray())
						{
							friends.Add(GameStore.Text(friend["Player_Name"]));
						}
						characters.Add((name, (int)GameStore.Number(character["level"]), friends));
					}
				}
				return characters;
			}
		}

		/// <summary>Writes the store to its file when a request changed it.</summary>
		void Save()
		{
			if (m_StoreFile == null)
			{
				return;
			}
			string text = m_Store.Saved();
			if (text == m_Saved)
			{
				return;
			}
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(m_StoreFile)));
			File.WriteAllText(m_StoreFile + ".new", text);
			File.Move(m_StoreFile + ".new", m_StoreFile, true);
			m_Saved = text;
		}

		/// <summary>The answer text for a path after /DatabasePhp/ and its form fields.</summary>
		internal string Answer(string path, Dictionary<string, string> fields)
		{
			PathEntry entry = m_Table.Find(path);
			if (entry == null)
			{
				Console.WriteLine("[GameServer] unknown path: " + path + " (" + string.Join(", ", fields.Keys) + ")");
				return "-1";
			}
			return new Request(m_Store, m_Table, entry, fields).Run();
		}

		static Dictionary<string, string> ReadFields(HttpListenerRequest request)
		{
			Dictionary<string, string> fields = new Dictionary<string, string>();
			string query = request.Url.Query;
			if (query.Length > 1)
			{
				ReadUrlEncoded(query.Substring(1), fields);
			}
			if (!request.HasEntityBody)
			{
				return fields;
			}
			byte[] data;
			using (MemoryStream copy = new MemoryStream())
			{
				request.InputStream.CopyTo(copy);
				data = copy.ToArray();
			}
			string type = request.ContentType ?? string.Empty;
			int boundaryAt = type.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
			if (type.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase) && boundaryAt >= 0)
			{
				ReadMultipart(data, type.Substring(boundaryAt + 9).Trim('"', ' '), fields);
			}
			else
			{
				ReadUrlEncoded(Encoding.UTF8.GetString(data), fields);
			}
			return fields;
		}

		static void ReadUrlEncoded(string text, Dictionary<string, string> fields)
		{
			foreach (string pair in text.Split('&'))
			{
				if (pair.Length == 0)
				{
					continue;
				}
				int eq = pair.IndexOf('=');
				string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
				fields[key] = eq < 0 ? string.Empty : WebUtility.UrlDecode(pair.Substring(eq + 1));
			}
		}

		static void ReadMultipart(byte[] data, string boundary, Dictionary<string, string> fields)
		{
			// Latin-1 keeps one char a byte, so part offsets found in the text are byte offsets.
			string text = Encoding.Latin1.GetString(data);
			string delimiter = "--" + boundary;
			int at = text.IndexOf(delimiter, StringComparison.Ordinal);
			while (at >= 0)
			{
				int start = at + delimiter.Length;
				if (string.CompareOrdinal(text, start, "--", 0, 2) == 0)
				{
					break;
				}
				int next = text.IndexOf("\r\n" + delimiter, start, StringComparison.Ordinal);
				if (next < 0)
				{
					break;
				}
				int headerEnd = text.IndexOf("\r\n\r\n", start, StringComparison.Ordinal);
				if (headerEnd >= 0 && headerEnd < next)
				{
					string headers = text.Substring(start, headerEnd - start);
					int nameAt = headers.IndexOf("name=\"", StringComparison.OrdinalIgnoreCase);
					if (nameAt >= 0)
					{
						int nameEnd = headers.IndexOf('"', nameAt + 6);
						string name = headers.Substring(nameAt + 6, nameEnd - nameAt - 6);
						int valueStart = headerEnd + 4;
						fields[name] = Encoding.UTF8.GetString(data, valueStart, next - valueStart);
					}
				}
				at = next + 2;
			}
		}
	}
}
