// Stand-in for Photon PUN classic: PhotonNetwork, a client alone on its server (as PUN's offline mode plays): it connects at once, rooms hold this player (and the others a test plays), networked objects are made locally.
using System;
using System.Collections.Generic;
using System.Reflection;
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
	static PhotonHandler s_Handler;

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
		set { s_Player.NickName = value; }
	}

	public static Room room { get { return s_Room; } }

	public static bool inRoom { get { return s_Room != null && s_Peer.State == ClientState.Joined; } }

	public static bool isMasterClient { get { return s_OfflineMode || s_Room != null; } }

	public static PhotonPlayer masterClient { get { return isMasterClient ? s_Player : null; } }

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
		return Spawn(prefabName, position, Quaternion.identity, owner.ID);
	}

	// An RPC this client sends to another client of its room.
	internal static void SendToOther(PhotonPlayer target, string methodName, object[] parameters)
	{
		if (s_Others.Contains(target) && TestHookOtherClient != null)
			TestHookOtherClient(target, methodName, parameters);
	}

	// The visible rooms on the server: only the one this client is in, if any.
	public static RoomInfo[] GetRoomList()
	{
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
		Post(delegate { Joined(newRoom); });
		return true;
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
		return Spawn(prefabName, position, rotation, s_Player.ID);
	}

	public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
	{
		if (!isMasterClient)
		{
			Debug.LogError("Failed to InstantiateSceneObject prefab: " + prefabName + ". Client is not the MasterClient in this room.");
			return null;
		}
		return Spawn(prefabName, position, rotation, 0);
	}

	// Makes the prefab from Resources locally and gives its PhotonViews new view ids of its owner (0: the scene).
	// A prefab without a PhotonView (a blank placeholder) gets one, as every networked prefab has one.
	static GameObject Spawn(string prefabName, Vector3 position, Quaternion rotation, int owner)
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
		foreach (PhotonView v in prefabViews)
		{
			v.ownerId = owner;
			v.viewID = NewViewId(owner);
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
			added.viewID = NewViewId(owner);
		}
		foreach (PhotonView v in go.GetComponentsInChildren<PhotonView>(true))
			RegisterView(v);
		s_Instantiated.Add(go);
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
		foreach (GameObject go in s_Instantiated.ToArray())
		{
			if (go == null)
			{
				s_Instantiated.Remove(go);
				continue;
			}
			PhotonView view = go.GetComponentInChildren<PhotonView>(true);
			if (view != null && view.ownerId == targetPlayer.ID)
			{
				s_Instantiated.Remove(go);
				UnityEngine.Object.Destroy(go);
			}
		}
	}

	// Buffered RPCs are kept for players who join later; none can join here, so there is nothing to remove.
	public static void RemoveRPCs(PhotonPlayer targetPlayer)
	{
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
		PhotonNetwork.DispatchIncoming();
	}
}
