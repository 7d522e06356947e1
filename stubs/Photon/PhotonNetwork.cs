// Stand-in for Photon PUN classic: PhotonNetwork. Alone (as PUN's offline mode plays) it connects at once, rooms hold this player (and the
// others a test plays) and networked objects are made locally; with the relay on (RelayClient) the rooms, their players, properties,
// instantiations, RPCs and views' updates are shared with the other clients of the game-server stand-in.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json.Nodes;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class PhotonNetwork
{
	const int MAX_VIEW_IDS = 1000;

	static readonly PhotonPlayer s_Player = new PhotonPlayer(-1);
	static readonly NetworkingPeer s_Peer = new NetworkingPeer();
	static readonly Dictionary<int, PhotonView> s_Views = new Dictionary<int, PhotonView>();
	static readonly List<GameObject> s_Instantiated = new List<GameObject>();
	// Answers and notices of the server, handed on frame by frame while the message queue runs.
	static readonly Queue<Action> s_Incoming = new Queue<Action>();
	// Answers to operations of an earlier connection are dropped.
	static int s_Session;
	static Room s_Room;
	static readonly List<PhotonPlayer> s_Others = new List<PhotonPlayer>();
	static int s_LastActorId = 1;
	static bool s_OfflineMode;
	static bool s_QueueRunning = true;
	static int s_LastViewId;
	static int s_LastSceneViewId;
	static int s_MasterId;
	static PhotonHandler s_Handler;

	static PhotonNetwork()
	{
		RelayClient.PhotonEvent = Received;
	}

	public static NetworkingPeer networkingPeer { get { return s_Peer; } }

	public static bool CrcCheckEnabled { get; set; }

	public static bool offlineMode
	{
		get { return s_OfflineMode; }
		set
		{
			if (value == s_OfflineMode)
				return;
			if (value && connected)
			{
				Debug.LogError("Can't start OFFLINE mode while connected!");
				return;
			}
			s_Session++;
			LeftRoomCleanup();
			s_OfflineMode = value;
			s_Peer.State = value ? ClientState.JoinedLobby : ClientState.PeerCreated;
			if (value)
				SendMonoMessage("OnConnectedToMaster");
		}
	}

	public static bool connected
	{
		get
		{
			ClientState s = s_Peer.State;
			return s_OfflineMode || (s != ClientState.PeerCreated && s != ClientState.ConnectingToMasterserver && s != ClientState.Disconnected);
		}
	}

	public static ServerConnection Server
	{
		get
		{
			ClientState s = s_Peer.State;
			return s == ClientState.Joining || s == ClientState.Joined || s == ClientState.Leaving ? ServerConnection.GameServer : ServerConnection.MasterServer;
		}
	}

	public static bool isMessageQueueRunning
	{
		get { return s_QueueRunning; }
		set { s_QueueRunning = value; }
	}

	public static PhotonPlayer player { get { return s_Player; } }

	public static string playerName
	{
		get { return s_Player.NickName; }
		set
		{
			s_Player.NickName = value;
			if (Shared)
				RelayClient.Send(new JsonObject { ["op"] = "nick", ["nick"] = value });
		}
	}

	public static Room room { get { return s_Room; } }

	public static bool inRoom { get { return s_Room != null && s_Peer.State == ClientState.Joined; } }

	public static bool isMasterClient { get { return s_OfflineMode || (s_Room != null && (!Shared || s_MasterId == s_Player.ID)); } }

	public static PhotonPlayer masterClient { get { return Shared ? PhotonPlayer.Find(s_MasterId) : isMasterClient ? s_Player : null; } }

	// Rooms are held by the relay, shared with the other clients.
	static bool Shared { get { return RelayClient.On && !s_OfflineMode; } }

	public static PhotonPlayer[] playerList
	{
		get
		{
			if (s_Room == null)
				return new PhotonPlayer[0];
			List<PhotonPlayer> all = new List<PhotonPlayer> { s_Player };
			all.AddRange(s_Others);
			return all.ToArray();
		}
	}

	public static PhotonPlayer[] otherPlayers { get { return s_Room != null ? s_Others.ToArray() : new PhotonPlayer[0]; } }

	// No other client runs here: a test plays one in this client's room. It joins with its nickname and the properties its
	// client set, instantiates its networked objects, and is handed the RPCs this client sends it (TestHookOtherClient).
	public static Action<PhotonPlayer, string, object[]> TestHookOtherClient;

	public static PhotonPlayer TestHookOtherPlayerJoins(string nickName, Hashtable properties)
	{
		if (s_Room == null)
		{
			Debug.LogError("No other player can join: this client is in no room.");
			return null;
		}
		PhotonPlayer other = new PhotonPlayer(++s_LastActorId);
		other.NickName = nickName;
		other.SetCustomProperties(properties);
		s_Others.Add(other);
		s_Room.PlayerCount++;
		SendMonoMessage("OnPhotonPlayerConnected", other);
		return other;
	}

	public static GameObject TestHookOtherInstantiate(PhotonPlayer owner, string prefabName, Vector3 position)
	{
		return Spawn(prefabName, position, Quaternion.identity, owner.ID, null);
	}

	// An RPC this client sends to another client of its room.
	internal static void SendToOther(PhotonPlayer target, string methodName, object[] parameters)
	{
		if (s_Others.Contains(target) && TestHookOtherClient != null && !Shared)
			TestHookOtherClient(target, methodName, parameters);
	}

	// An RPC of that view for the other clients of the room (to: an actor, 0: all of them), kept for later joiners if buffered.
	internal static void SendRpc(PhotonView view, string methodName, object[] parameters, int to, bool buffered)
	{
		if (Shared && s_Room != null)
			RelayClient.Send(new JsonObject { ["op"] = "rpc", ["view"] = view.viewID, ["method"] = methodName, ["args"] = RelayClient.EncodeAll(parameters), ["to"] = to, ["buffered"] = buffered });
	}

	internal static void SendProperties(int actor, Hashtable props)
	{
		if (Shared && s_Room != null && (actor == 0 || actor == s_Player.ID))
			RelayClient.Send(new JsonObject { ["op"] = "props", ["actor"] = actor, ["props"] = RelayClient.EncodeTable(props) });
	}

	// The visible rooms on the server: only the one this client is in, if any (with the relay: the relay's).
	public static RoomInfo[] GetRoomList()
	{
		if (Shared)
		{
			List<RoomInfo> rooms = new List<RoomInfo>();
			foreach (JsonNode info in RelayClient.Call(new JsonObject { ["op"] = "rooms" }).AsArray())
				rooms.Add(RoomOf(info.AsObject()));
			return rooms.ToArray();
		}
		if (!s_OfflineMode && inRoom && s_Room.IsVisible)
			return new RoomInfo[] { s_Room };
		return new RoomInfo[0];
	}

	public static bool ConnectUsingSettings(string gameVersion)
	{
		if (s_OfflineMode)
		{
			offlineMode = false;
			Debug.LogWarning("ConnectUsingSettings() disabled the offline mode. No longer offline.");
		}
		if (s_Peer.State != ClientState.PeerCreated && s_Peer.State != ClientState.Disconnected)
		{
			Debug.LogWarning("ConnectUsingSettings() failed. Can only connect while in state 'Disconnected'. Current state: " + s_Peer.State);
			return false;
		}
		s_Peer.State = ClientState.ConnectingToMasterserver;
		Post(delegate
		{
			s_Peer.State = ClientState.JoinedLobby;
			SendMonoMessage("OnJoinedLobby");
		});
		return true;
	}

	public static void Disconnect()
	{
		if (s_OfflineMode)
		{
			s_OfflineMode = false;
			LeftRoomCleanup();
			s_Peer.State = ClientState.Disconnected;
			SendMonoMessage("OnDisconnectedFromPhoton");
			return;
		}
		if (s_Peer.State == ClientState.PeerCreated || s_Peer.State == ClientState.Disconnected)
			return;
		s_Session++;
		LeftRoomCleanup();
		s_Peer.State = ClientState.Disconnected;
		Notify("OnDisconnectedFromPhoton");
	}

	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		return EnterRoom("CreateRoom", roomName, roomOptions);
	}

	public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		return EnterRoom("JoinOrCreateRoom", roomName, roomOptions);
	}

	public static bool JoinRoom(string roomName)
	{
		return EnterRoom("JoinRoom", roomName, null);
	}

	// No room of another player exists, so the room found is a new one with the properties asked for.
	public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers)
	{
		RoomOptions options = new RoomOptions();
		options.MaxPlayers = expectedMaxPlayers;
		options.CustomRoomProperties = expectedCustomRoomProperties;
		return EnterRoom("JoinRandomRoom", null, options);
	}

	// This client is alone, so every room it enters is new: it creates it, joins it and is its master client.
	static bool EnterRoom(string operation, string roomName, RoomOptions options)
	{
		if (string.IsNullOrEmpty(roomName))
			roomName = Guid.NewGuid().ToString();
		Room newRoom = new Room(roomName, options);
		if (s_OfflineMode)
		{
			if (s_Room != null)
			{
				Debug.LogError(operation + " failed. In offline mode you still have to leave a room to enter another.");
				return false;
			}
			Joined(newRoom);
			return true;
		}
		if (s_Peer.State != ClientState.JoinedLobby)
		{
			Debug.LogError(operation + " failed. Client is not on Master Server or not yet ready to call operations. Wait for callback: OnJoinedLobby. Current state: " + s_Peer.State);
			return false;
		}
		s_Peer.State = ClientState.Joining;
		if (Shared)
			Post(delegate { JoinShared(operation, roomName, options ?? new RoomOptions()); });
		else
			Post(delegate { Joined(newRoom); });
		return true;
	}

	// Joins (or creates) the room on the relay, with the players in it, then makes the objects and runs the buffered RPCs it holds.
	static void JoinShared(string operation, string roomName, RoomOptions options)
	{
		JsonObject answer = RelayClient.Call(new JsonObject
		{
			["op"] = "join", ["room"] = roomName, ["nick"] = s_Player.NickName, ["playerProps"] = RelayClient.EncodeTable(s_Player.CustomProperties),
			["mode"] = operation == "CreateRoom" ? "create" : operation == "JoinRoom" ? "join" : operation == "JoinRandomRoom" ? "random" : "joinOrCreate",
			["max"] = (int)options.MaxPlayers, ["open"] = options.IsOpen, ["visible"] = options.IsVisible, ["props"] = RelayClient.EncodeTable(options.CustomRoomProperties)
		}).AsObject();
		if (answer["error"] != null)
		{
			s_Peer.State = ClientState.JoinedLobby;
			SendMonoMessage((string)answer["error"], new object[] { new object[] { (short)32758, (string)answer["message"] } });
			return;
		}
		Room room = (Room)RoomOf(answer["room"].AsObject());
		foreach (JsonNode p in answer["players"].AsArray())
			s_Others.Add(PlayerOf(p.AsObject()));
		room.PlayerCount = s_Others.Count + 1;
		s_Room = room;
		s_Player.ID = (int)answer["actor"];
		s_MasterId = (int)answer["master"];
		s_Peer.State = ClientState.Joined;
		if ((bool)answer["created"])
			SendMonoMessage("OnCreatedRoom");
		SendMonoMessage("OnJoinedRoom");
		foreach (JsonNode e in answer["cache"].AsArray())
			Received(e.AsObject());
	}

	static RoomInfo RoomOf(JsonObject info)
	{
		RoomOptions options = new RoomOptions();
		options.MaxPlayers = (byte)(int)info["max"];
		options.IsOpen = (bool)info["open"];
		options.IsVisible = (bool)info["visible"];
		options.CustomRoomProperties = RelayClient.DecodeTable(info["props"].AsObject());
		Room room = new Room((string)info["name"], options);
		room.PlayerCount = (int)info["count"];
		return room;
	}

	static PhotonPlayer PlayerOf(JsonObject info)
	{
		PhotonPlayer p = new PhotonPlayer((int)info["actor"]);
		p.NickName = (string)info["nick"];
		p.CustomProperties.Merge(RelayClient.DecodeTable(info["props"].AsObject()));
		return p;
	}

	// An event of another client of this room, handed on in turn with the server's answers (while the message queue runs).
	static void Received(JsonObject e)
	{
		Room room = s_Room;
		Enqueue(delegate
		{
			if (s_Room == room && room != null)
				Apply(e);
		});
	}

	static void Apply(JsonObject e)
	{
		int from = e["from"] == null ? 0 : (int)e["from"];
		PhotonPlayer sender = s_Others.Find(p => p.ID == from);
		switch ((string)e["op"])
		{
			case "joined":
				PhotonPlayer joined = PlayerOf(e["player"].AsObject());
				s_Others.Add(joined);
				s_Room.PlayerCount++;
				SendMonoMessage("OnPhotonPlayerConnected", joined);
				break;
			case "left":
				PhotonPlayer left = s_Others.Find(p => p.ID == (int)e["actor"]);
				s_MasterId = (int)e["master"];
				if (left == null)
					break;
				s_Others.Remove(left);
				s_Room.PlayerCount--;
				DestroyObjectsOf(left.ID);
				SendMonoMessage("OnPhotonPlayerDisconnected", left);
				break;
			case "props":
				int actor = (int)e["actor"];
				Hashtable props = RelayClient.DecodeTable(e["props"].AsObject());
				if (actor == 0)
					s_Room.CustomProperties.Merge(props);
				else if (sender != null)
					sender.CustomProperties.Merge(props);
				break;
			case "nick":
				if (sender != null)
					sender.NickName = (string)e["nick"];
				break;
			case "inst":
				JsonArray ids = e["views"].AsArray();
				int[] viewIds = new int[ids.Count];
				for (int i = 0; i < viewIds.Length; i++)
					viewIds[i] = (int)ids[i];
				Spawn((string)e["prefab"], (Vector3)RelayClient.Decode(e["pos"]), (Quaternion)RelayClient.Decode(e["rot"]), (int)e["owner"], viewIds);
				break;
			case "destroy":
				DestroyObjectsOf((int)e["owner"]);
				break;
			case "rpc":
			case "ser":
				PhotonView view = FindView((int)e["view"]);
				if (view == null)
					Debug.LogWarning("Received " + e["op"] + " for a PhotonView that does not exist here: " + e["view"]);
				else if ((string)e["op"] == "rpc")
					view.Execute((string)e["method"], RelayClient.DecodeAll(e["args"]));
				else
					view.Serialize(new PhotonStream(false, RelayClient.DecodeAll(e["data"])));
				break;
		}
	}

	// Sends the updates of this client's observed views (a few times a second, as PUN's send rate).
	internal static void SendViewUpdates()
	{
		if (!Shared || s_Room == null || s_Others.Count == 0 || Time.frameCount % 3 != 0)
			return;
		foreach (PhotonView view in new List<PhotonView>(s_Views.Values))
		{
			if (view == null || !view.isMine)
				continue;
			PhotonStream stream = new PhotonStream(true, null);
			if (view.Serialize(stream))
				RelayClient.Send(new JsonObject { ["op"] = "ser", ["view"] = view.viewID, ["data"] = RelayClient.EncodeAll(stream.ToArray()) });
		}
	}

	static void Joined(Room newRoom)
	{
		s_Room = newRoom;
		s_Player.ID = 1;
		s_Peer.State = ClientState.Joined;
		SendMonoMessage("OnCreatedRoom");
		SendMonoMessage("OnJoinedRoom");
	}

	public static bool LeaveRoom()
	{
		if (s_OfflineMode)
		{
			if (s_Room == null)
				return false;
			LeftRoomCleanup();
			s_Peer.State = ClientState.JoinedLobby;
			SendMonoMessage("OnLeftRoom");
			return true;
		}
		if (s_Peer.State != ClientState.Joined)
		{
			Debug.LogWarning("LeaveRoom() is only possible inside a room. Current state: " + s_Peer.State);
			return false;
		}
		s_Peer.State = ClientState.Leaving;
		Post(delegate
		{
			LeftRoomCleanup();
			s_Peer.State = ClientState.JoinedLobby;
			SendMonoMessage("OnLeftRoom");
			SendMonoMessage("OnJoinedLobby");
		});
		return true;
	}

	// Leaving a room destroys the objects instantiated in it (as PUN does by default).
	static void LeftRoomCleanup()
	{
		if (s_Room == null)
			return;
		if (Shared)
			RelayClient.Send(new JsonObject { ["op"] = "leave" });
		s_Room = null;
		s_Others.Clear();
		s_Player.ID = -1;
		foreach (GameObject go in s_Instantiated)
			if (go != null)
				UnityEngine.Object.Destroy(go);
		s_Instantiated.Clear();
	}

	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
	{
		return Spawn(prefabName, position, rotation, s_Player.ID, null);
	}

	public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
	{
		if (!isMasterClient)
		{
			Debug.LogError("Failed to InstantiateSceneObject prefab: " + prefabName + ". Client is not the MasterClient in this room.");
			return null;
		}
		return Spawn(prefabName, position, rotation, 0, null);
	}

	// Makes the prefab from Resources locally and gives its PhotonViews new view ids of its owner (0: the scene).
	// A prefab without a PhotonView (a blank placeholder) gets one, as every networked prefab has one. Another client's object
	// (viewIds given) gets the ids its owner gave it; this client's own is sent to the others.
	static GameObject Spawn(string prefabName, Vector3 position, Quaternion rotation, int owner, int[] viewIds)
	{
		if (s_Room == null)
		{
			Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room. Current state: " + s_Peer.State);
			return null;
		}
		GameObject prefab = Resources.Load(prefabName, typeof(GameObject)) as GameObject;
		if (prefab == null)
		{
			Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Verify the Prefab is in a Resources folder (and not in a subfolder)");
			return null;
		}
		PhotonView[] prefabViews = prefab.GetComponentsInChildren<PhotonView>(true);
		int next = 0;
		foreach (PhotonView v in prefabViews)
		{
			v.ownerId = owner;
			v.viewID = viewIds != null && next < viewIds.Length ? viewIds[next++] : NewViewId(owner);
		}
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
		foreach (PhotonView v in prefabViews)
		{
			v.ownerId = 0;
			v.viewID = 0;
		}
		if (go.GetComponentsInChildren<PhotonView>(true).Length == 0)
		{
			PhotonView added = go.AddComponent<PhotonView>();
			added.ownerId = owner;
			added.viewID = viewIds != null && next < viewIds.Length ? viewIds[next++] : NewViewId(owner);
		}
		JsonArray ids = new JsonArray();
		foreach (PhotonView v in go.GetComponentsInChildren<PhotonView>(true))
		{
			RegisterView(v);
			ids.Add(v.viewID);
		}
		s_Instantiated.Add(go);
		if (viewIds == null && Shared)
			RelayClient.Send(new JsonObject { ["op"] = "inst", ["prefab"] = prefabName, ["pos"] = RelayClient.Encode(position), ["rot"] = RelayClient.Encode(rotation), ["owner"] = owner, ["views"] = ids });
		return go;
	}

	static int NewViewId(int owner)
	{
		if (owner == 0)
			return ++s_LastSceneViewId;
		return owner * MAX_VIEW_IDS + ++s_LastViewId;
	}

	// Destroys the objects this client instantiated for that player.
	public static void DestroyPlayerObjects(PhotonPlayer targetPlayer)
	{
		if (targetPlayer == null)
			return;
		if (Shared && s_Room != null)
			RelayClient.Send(new JsonObject { ["op"] = "destroy", ["owner"] = targetPlayer.ID });
		DestroyObjectsOf(targetPlayer.ID);
	}

	static void DestroyObjectsOf(int actor)
	{
		foreach (GameObject go in s_Instantiated.ToArray())
		{
			if (go == null)
			{
				s_Instantiated.Remove(go);
				continue;
			}
			PhotonView view = go.GetComponentInChildren<PhotonView>(true);
			if (view != null && view.ownerId == actor)
			{
				s_Instantiated.Remove(go);
				UnityEngine.Object.Destroy(go);
			}
		}
	}

	// Buffered RPCs are kept for players who join later: alone none can join, so there is nothing to remove.
	public static void RemoveRPCs(PhotonPlayer targetPlayer)
	{
		if (Shared && s_Room != null && targetPlayer != null)
			RelayClient.Send(new JsonObject { ["op"] = "unbuffer", ["owner"] = targetPlayer.ID });
	}

	public static void RemoveRPCs(PhotonView targetPhotonView)
	{
	}

	public static void LoadLevel(string levelName)
	{
		SceneManager.LoadScene(levelName);
	}

	internal static void RegisterView(PhotonView view)
	{
		s_Views[view.viewID] = view;
	}

	internal static void UnregisterView(PhotonView view)
	{
		PhotonView known;
		if (s_Views.TryGetValue(view.viewID, out known) && ReferenceEquals(known, view))
			s_Views.Remove(view.viewID);
	}

	internal static PhotonView FindView(int viewID)
	{
		PhotonView view;
		return s_Views.TryGetValue(viewID, out view) && view != null ? view : null;
	}

	// The server's answer to an operation of this connection, on a later frame.
	static void Post(Action answer)
	{
		int session = s_Session;
		Enqueue(delegate
		{
			if (session == s_Session)
				answer();
		});
	}

	// A callback on a later frame, whatever happens meanwhile.
	static void Notify(string methodName)
	{
		Enqueue(delegate { SendMonoMessage(methodName); });
	}

	static void Enqueue(Action message)
	{
		if (s_Handler == null)
		{
			GameObject go = new GameObject("PhotonMono");
			UnityEngine.Object.DontDestroyOnLoad(go);
			s_Handler = go.AddComponent<PhotonHandler>();
		}
		s_Incoming.Enqueue(message);
	}

	// Hands on the answers that were there when the frame began, unless the queue is paused.
	internal static void DispatchIncoming()
	{
		for (int n = s_Incoming.Count; n > 0 && s_QueueRunning && s_Incoming.Count > 0; n--)
			s_Incoming.Dequeue()();
	}

	// Calls the callback of that name on every live script that declares it (as PUN's SendMonoMessage does).
	internal static void SendMonoMessage(string methodName, params object[] args)
	{
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		foreach (UnityEngine.MonoBehaviour script in UnityEngine.Object.FindObjectsOfType<UnityEngine.MonoBehaviour>())
		{
			if (script == null)
				continue;
			for (Type t = script.GetType(); t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
			{
				MethodInfo m = Array.Find(t.GetMethods(flags), x => x.Name == methodName);
				if (m == null)
					continue;
				int count = m.GetParameters().Length;
				if (count == 0 || count == args.Length)
				{
					try
					{
						m.Invoke(script, count == 0 ? null : args);
					}
					catch (TargetInvocationException e)
					{
						Debug.LogException(e.InnerException ?? e);
					}
				}
				break;
			}
		}
	}
}

// Runs on a hidden object and hands the server's answers on each frame.
internal class PhotonHandler : UnityEngine.MonoBehaviour
{
	void Update()
	{
		RelayClient.Poll();
		PhotonNetwork.DispatchIncoming();
		PhotonNetwork.SendViewUpdates();
	}
}
