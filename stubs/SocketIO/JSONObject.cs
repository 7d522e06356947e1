// Stand-in for the JSONObject class of SocketIO for Unity: a JSON value (object, array, string, number, bool or null) that is built, read and printed; text is parsed with System.Text.Json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

/// <summary>
/// Holds one JSON value as a type tag plus the fields for its kind: text, a double, a bool, or
/// child values, with object keys in a parallel list at the same indexes. Text is parsed with
/// JsonDocument, and Set fills the value recursively, using From for each child; malformed text
/// logs a warning and leaves a null value. AddField and Add first turn a value of another kind into
/// an empty object or array, dropping what it held. ToString writes the tree through Print in
/// insertion order.
/// </summary>
public class JSONObject
{
	internal enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	internal Type type = Type.NULL;
	List<JSONObject> list;
	public List<string> keys;
	internal string str;
	double n;
	bool b;

	public JSONObject()
	{
	}

	internal JSONObject(Type t)
	{
		type = t;
		if (t == Type.OBJECT || t == Type.ARRAY)
		{
			list = new List<JSONObject>();
			if (t == Type.OBJECT)
				keys = new List<string>();
		}
	}

	// An object whose fields are the dictionary's entries as strings (a null value is a JSON null).
	public JSONObject(Dictionary<string, string> dic) : this(Type.OBJECT)
	{
		foreach (KeyValuePair<string, string> pair in dic)
			AddField(pair.Key, pair.Value);
	}

	public JSONObject(string str)
	{
		if (string.IsNullOrEmpty(str))
			return;
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(str, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
				Set(doc.RootElement);
		}
		catch (JsonException e)
		{
			UnityEngine.Debug.LogWarning("Improper JSON formatting: " + e.Message);
		}
	}

	void Set(JsonElement e)
	{
		switch (e.ValueKind)
		{
			case JsonValueKind.Object:
				type = Type.OBJECT;
				list = new List<JSONObject>();
				keys = new List<string>();
				foreach (JsonProperty p in e.EnumerateObject())
				{
					keys.Add(p.Name);
					list.Add(From(p.Value));
				}
				break;
			case JsonValueKind.Array:
				type = Type.ARRAY;
				list = new List<JSONObject>();
				foreach (JsonElement item in e.EnumerateArray())
					list.Add(From(item));
				break;
			case JsonValueKind.String:
				type = Type.STRING;
				str = e.GetString();
				break;
			case JsonValueKind.Number:
				type = Type.NUMBER;
				n = e.GetDouble();
				break;
			case JsonValueKind.True:
			case JsonValueKind.False:
				type = Type.BOOL;
				b = e.ValueKind == JsonValueKind.True;
				break;
			default:
				type = Type.NULL;
				break;
		}
	}

	static JSONObject From(JsonElement e)
	{
		JSONObject o = new JSONObject();
		o.Set(e);
		return o;
	}

	internal static JSONObject CreateStringObject(string val)
	{
		JSONObject o = new JSONObject(val == null ? Type.NULL : Type.STRING);
		o.str = val;
		return o;
	}

	public JSONObject this[string index]
	{
		get { return GetField(index); }
	}

	internal void Add(JSONObject obj)
	{
		if (type != Type.ARRAY)
		{
			type = Type.ARRAY;
			list = new List<JSONObject>();
			keys = null;
		}
		list.Add(obj ?? new JSONObject());
	}

	public void AddField(string name, string val) { AddField(name, CreateStringObject(val)); }

	public void AddField(string name, int val) { AddField(name, new JSONObject(Type.NUMBER) { n = val }); }

	internal void AddField(string name, JSONObject obj)
	{
		if (type != Type.OBJECT)
		{
			type = Type.OBJECT;
			list = new List<JSONObject>();
			keys = new List<string>();
		}
		keys.Add(name);
		list.Add(obj ?? new JSONObject());
	}

	// The first field of that name, or null.
	public JSONObject GetField(string name)
	{
		if (type != Type.OBJECT)
			return null;
		int i = keys.IndexOf(name);
		return i < 0 ? null : list[i];
	}

	// These set field from the named value when it is there and of that kind, and leave it as it is otherwise.
	public bool GetField(ref string field, string name)
	{
		JSONObject o = GetField(name);
		if (o == null || o.type != Type.STRING)
			return false;
		field = o.str;
		return true;
	}

	public bool GetField(ref int field, string name)
	{
		JSONObject o = GetField(name);
		if (o == null || o.type != Type.NUMBER)
			return false;
		field = (int)o.n;
		return true;
	}

	public bool GetField(ref float field, string name)
	{
		JSONObject o = GetField(name);
		if (o == null || o.type != Type.NUMBER)
			return false;
		field = (float)o.n;
		return true;
	}

	public override string ToString()
	{
		StringBuilder sb = new StringBuilder();
		Print(sb);
		return sb.ToString();
	}

	void Print(StringBuilder sb)
	{
		switch (type)
		{
			case Type.STRING:
				Quote(sb, str);
				break;
			case Type.NUMBER:
				if (double.IsNaN(n) || double.IsInfinity(n))
					sb.Append("null");
				else
					sb.Append(n.ToString("R", CultureInfo.InvariantCulture));
				break;
			case Type.BOOL:
				sb.Append(b ? "true" : "false");
				break;
			case Type.OBJECT:
				sb.Append('{');
				for (int i = 0; i < list.Count; i++)
				{
					if (i > 0)
						sb.Append(',');
					Quote(sb, keys[i]);
					sb.Append(':');
					list[i].Print(sb);
				}
				sb.Append('}');
				break;
			case Type.ARRAY:
				sb.Append('[');
				for (int i = 0; i < list.Count; i++)
				{
					if (i > 0)
						sb.Append(',');
					list[i].Print(sb);
				}
				sb.Append(']');
				break;
			default:
				sb.Append("null");
				break;
		}
	}

	// A JSON string that escapes only quotes, backslashes and control characters, so other text stays readable.
	static void Quote(StringBuilder sb, string text)
	{
		sb.Append('"');
		foreach (char c in text)
		{
			if (c == '"' || c == '\\')
				sb.Append('\\').Append(c);
			else if (c < ' ')
				sb.Append("\\u").Append(((int)c).ToString("x4"));
			else
				sb.Append(c);
		}
		sb.Append('"');
	}
}
