// Stand-in for SocketIO for Unity: SocketIOComponent, the client of the chat server: this client's own ChatServer in process, or the one
// the game-server stand-in's relay shares (RelayClient); the server's events reach the handlers on the next frame.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SocketIO
{
	public class SocketIOEvent
	{
		public SocketIOEvent(string name, JSONObject data)
		{
			this.name = name;
			this.data = data;
		}

		public string name { get; set; }

		public JSONObject data { get; set; }
	}

	public class SocketIOComponent : UnityEngine.MonoBehaviour
	{
		readonly Dictionary<string, List<Action<SocketIOEvent>>> m_Handlers = new Dictionary<string, List<Action<SocketIOEvent>>>();
		readonly Queue<SocketIOEvent> m_Received = new Queue<SocketIOEvent>();
		readonly ChatServer m_Server = new ChatServer { Stored = () => ChatServer.StoredAt?.Invoke(EngineHost.ServerBaseUrl) };

		bool m_Connected;

		void Start()
		{
			Connect();
		}

		void Update()
		{
			RelayClient.Poll();
			for (int count = m_Received.Count; count > 0; count--)
				Dispatch(m_Received.Dequeue());
		}

		void OnDestroy()
		{
			m_Connected = false;
		}

		public void Connect()
		{
			m_Connected = true;
			RelayClient.ChatEvent = e => Push((string)e["ev"], new JSONObject((string)e["data"]));
		}

		public void On(string ev, Action<SocketIOEvent> callback)
		{
			List<Action<SocketIOEvent>> list;
			if (!m_Handlers.TryGetValue(ev, out list))
			{
				list = new List<Action<SocketIOEvent>>();
				m_Handlers[ev] = list;
			}
			list.Add(callback);
		}

		public void Off(string ev, Action<SocketIOEvent> callback)
		{
			List<Action<SocketIOEvent>> list;
			if (m_Handlers.TryGetValue(ev, out list))
				list.Remove(callback);
		}

		public void Emit(string ev, JSONObject data)
		{
			if (!m_Connected)
			{
				Debug.LogWarning("SocketIO: \"" + ev + "\" was not sent: not connected.");
				return;
			}
			if (RelayClient.On)
				RelayClient.Send(new System.Text.Json.Nodes.JsonObject { ["op"] = "chat", ["ev"] = ev, ["data"] = data.ToString() });
			else
				m_Server.Receive(this, Push, ev, data);
		}

		// The server sends no acknowledgement, so the callback is not called.
		public void Emit(string ev, JSONObject data, Action<JSONObject> action)
		{
			Emit(ev, data);
		}

		// Leaves the party of that id on the chat server.
		public IEnumerator LeaveParty(string partyID)
		{
			JSONObject data = new JSONObject();
			data.AddField("partyid", partyID);
			Emit("LEAVE_PARTY", data);
			yield break;
		}

		// An event from the server, handed to its handlers on the next frame.
		internal void Push(string ev, JSONObject data)
		{
			m_Received.Enqueue(new SocketIOEvent(ev, data));
		}

		void Dispatch(SocketIOEvent e)
		{
			List<Action<SocketIOEvent>> list;
			if (!m_Handlers.TryGetValue(e.name, out list))
				return;
			foreach (Action<SocketIOEvent> handler in list.ToArray())
			{
				try
				{
					handler(e);
				}
				catch (Exception ex)
				{
					Debug.LogException(ex);
				}
			}
		}
	}
}
