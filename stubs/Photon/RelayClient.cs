// The stand-ins' own (not a Photon type): the client of the game-server stand-in's relay (POST /relay), through which the
// starts on one game server share Photon rooms and the chat server. Off (Url null) a client plays alone, as PUN's offline mode.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.Json.Nodes;
using ExitGames.Client.Photon;
using UnityEngine;

public static class RelayClient
{
	static readonly HttpClient s_Http = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(30) };
	static readonly JsonArray s_Outbox = new JsonArray();
	static int s_PolledFrame = -1;

	// The game server's base URL (the start sets it); null: no relay.
	public static string Url { get; set; }

	// This client's id on the relay.
	public static readonly string ClientId = Guid.NewGuid().ToString("N");

	internal static bool On { get { return !string.IsNullOrEmpty(Url); } }

	// Handlers of the relayed events: Photon's ("photon") and the chat server's ("chat").
	internal static Action<JsonObject> PhotonEvent;
	internal static Action<JsonObject> ChatEvent;

	// An operation whose answer nothing waits for, sent with the next call.
	internal static void Send(JsonObject op)
	{
		s_Outbox.Add(op);
	}

	// Sends the waiting operations and this one, hands on the events that came, and returns this one's answer.
	internal static JsonNode Call(JsonObject op)
	{
		if (op != null)
			s_Outbox.Add(op);
		JsonObject request = new JsonObject { ["client"] = ClientId, ["ops"] = s_Outbox.DeepClone() };
		s_Outbox.Clear();
		string text = s_Http.PostAsync(Url.TrimEnd('/') + "/relay", new StringContent(request.ToJsonString(), Encoding.UTF8, "application/json")).Result.Content.ReadAsStringAsync().Result;
		JsonObject answer = JsonNode.Parse(text).AsObject();
		foreach (JsonNode e in answer["events"].AsArray())
		{
			Action<JsonObject> handler = (string)e["kind"] == "chat" ? ChatEvent : PhotonEvent;
			if (handler != null)
				handler(e.AsObject());
		}
		JsonArray results = answer["results"].AsArray();
		return op == null ? null : results[results.Count - 1];
	}

	// Once a frame: sends what waits and takes the events for this client.
	internal static void Poll()
	{
		if (!On || s_PolledFrame == Time.frameCount)
			return;
		s_PolledFrame = Time.frameCount;
		Call(null);
	}

	// A value of an RPC, a view's update or a property, as JSON that keeps its type: [tag, value...].
	public static JsonNode Encode(object v)
	{
		switch (v)
		{
			case null: return null;
			case int i: return new JsonArray("i", i);
			case float f: return new JsonArray("f", (double)f);
			case double d: return new JsonArray("d", d);
			case long l: return new JsonArray("l", l);
			case byte b: return new JsonArray("y", (int)b);
			case bool b: return new JsonArray("b", b);
			case string s: return new JsonArray("s", s);
			case Vector3 p: return new JsonArray("v3", (double)p.x, (double)p.y, (double)p.z);
			case Vector2 p: return new JsonArray("v2", (double)p.x, (double)p.y);
			case Quaternion q: return new JsonArray("q", (double)q.x, (double)q.y, (double)q.z, (double)q.w);
			case Hashtable h: return new JsonArray("h", EncodeTable(h));
			case PhotonPlayer p: return new JsonArray("p", p.ID, p.NickName);
			case Enum e: return new JsonArray("e", e.GetType().AssemblyQualifiedName, Convert.ToInt32(e));
			case Array a:
				JsonArray items = new JsonArray();
				foreach (object item in a)
					items.Add(Encode(item));
				return new JsonArray("a", a.GetType().GetElementType().AssemblyQualifiedName, items);
		}
		throw new ArgumentException("The relay can't send a " + v.GetType());
	}

	public static object Decode(JsonNode n)
	{
		if (n == null)
			return null;
		JsonArray a = n.AsArray();
		switch ((string)a[0])
		{
			case "i": return (int)a[1];
			case "f": return (float)(double)a[1];
			case "d": return (double)a[1];
			case "l": return (long)a[1];
			case "y": return (byte)(int)a[1];
			case "b": return (bool)a[1];
			case "s": return (string)a[1];
			case "v3": return new Vector3((float)(double)a[1], (float)(double)a[2], (float)(double)a[3]);
			case "v2": return new Vector2((float)(double)a[1], (float)(double)a[2]);
			case "q": return new Quaternion((float)(double)a[1], (float)(double)a[2], (float)(double)a[3], (float)(double)a[4]);
			case "h": return DecodeTable(a[1].AsObject());
			case "p": return PhotonPlayer.Find((int)a[1]) ?? new PhotonPlayer((int)a[1]) { NickName = (string)a[2] };
			case "e": return Enum.ToObject(Type.GetType((string)a[1]), (int)a[2]);
			default:
				JsonArray items = a[2].AsArray();
				Array array = Array.CreateInstance(Type.GetType((string)a[1]), items.Count);
				for (int i = 0; i < items.Count; i++)
					array.SetValue(Decode(items[i]), i);
				return array;
		}
	}

	// A table keyed by each key's own encoding, so that the server merges property updates key by key.
	public static JsonObject EncodeTable(Hashtable h)
	{
		JsonObject o = new JsonObject();
		if (h != null)
			foreach (KeyValuePair<object, object> pair in h)
				o[Encode(pair.Key).ToJsonString()] = Encode(pair.Value);
		return o;
	}

	public static Hashtable DecodeTable(JsonObject o)
	{
		Hashtable h = new Hashtable();
		foreach (KeyValuePair<string, JsonNode> pair in o)
			h[Decode(JsonNode.Parse(pair.Key))] = Decode(pair.Value);
		return h;
	}

	public static JsonArray EncodeAll(object[] values)
	{
		JsonArray a = new JsonArray();
		foreach (object v in values ?? new object[0])
			a.Add(Encode(v));
		return a;
	}

	public static object[] DecodeAll(JsonNode n)
	{
		JsonArray a = n.AsArray();
		object[] values = new object[a.Count];
		for (int i = 0; i < a.Count; i++)
			values[i] = Decode(a[i]);
		return values;
	}
}
