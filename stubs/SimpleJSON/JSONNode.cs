// Replacement for the SimpleJSON library: JSON nodes (object, array, value) read through indexers that never throw.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace SimpleJSON
{
	/// <summary>
	/// A JSON value. A key or index that is missing gives an empty node (Value "", AsInt 0, == null true),
	/// so chains such as node["a"]["b"].AsInt never throw. ToString() gives a value's text (no quotes) and a
	/// container's JSON form without quotes; ToString_NoReplce() gives the exact JSON form.
	/// </summary>
	public abstract class JSONNode
	{
		/// <summary>
		/// These indexers are read-only in this stub, and so is Value; SimpleJSON gives all three
		/// setters that change the node.
		/// </summary>
		public virtual JSONNode this[string aKey]
		{
			get { return JSONMissing.Instance; }
		}

		public virtual JSONNode this[int aIndex]
		{
			get { return JSONMissing.Instance; }
		}

		public virtual string Value
		{
			get { return string.Empty; }
		}

		public virtual int Count
		{
			get { return 0; }
		}

		public virtual bool IsArray
		{
			get { return false; }
		}

		public virtual bool IsNumber
		{
			get { return false; }
		}

		public virtual IEnumerable<JSONNode> Children
		{
			get { yield break; }
		}

		public virtual IEnumerable<string> Keys
		{
			get { yield break; }
		}

		public int AsInt
		{
			get
			{
				int i;
				if (int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
				{
					return i;
				}
				double d;
				if (double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) && d >= int.MinValue && d <= int.MaxValue)
				{
					return (int)d;
				}
				return 0;
			}
		}

		public float AsFloat
		{
			get
			{
				float f;
				return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : 0f;
			}
		}

		internal virtual bool IsNull
		{
			get { return false; }
		}

		internal abstract void WriteJson(StringBuilder sb);

		public string ToString_NoReplce()
		{
			StringBuilder sb = new StringBuilder();
			WriteJson(sb);
			return sb.ToString();
		}

		public override string ToString()
		{
			return ToString_NoReplce().Replace("\"", string.Empty);
		}

		public static JSONNode Parse(string aJSON)
		{
			JsonDocumentOptions options = new JsonDocumentOptions
			{
				AllowTrailingCommas = true,
				CommentHandling = JsonCommentHandling.Skip
			};
			using (JsonDocument doc = JsonDocument.Parse(aJSON.TrimStart('\uFEFF'), options))
			{
				return FromElement(doc.RootElement);
			}
		}

		private static JSONNode FromElement(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					JSONClass obj = new JSONClass();
					foreach (JsonProperty p in e.EnumerateObject())
					{
						obj.Set(p.Name, FromElement(p.Value));
					}
					return obj;
				case JsonValueKind.Array:
					JSONArray arr = new JSONArray();
					foreach (JsonElement item in e.EnumerateArray())
					{
						arr.Add(FromElement(item));
					}
					return arr;
				case JsonValueKind.String:
					return new JSONData(e.GetString(), JSONData.Kind.String);
				case JsonValueKind.Number:
					return new JSONData(e.GetRawText(), JSONData.Kind.Number);
				case JsonValueKind.True:
					return new JSONData("true", JSONData.Kind.Literal);
				case JsonValueKind.False:
					return new JSONData("false", JSONData.Kind.Literal);
				default:
					return new JSONData("null", JSONData.Kind.Null);
			}
		}

		internal static void WriteString(StringBuilder sb, string s)
		{
			sb.Append(JsonSerializer.Serialize(s, JSONData.WriteOptions));
		}

		public static implicit operator JSONNode(string s)
		{
			return s == null ? null : new JSONData(s, JSONData.Kind.String);
		}

		public static implicit operator int(JSONNode d)
		{
			return ReferenceEquals(d, null) ? 0 : d.AsInt;
		}

		public static implicit operator string(JSONNode d)
		{
			return ReferenceEquals(d, null) ? null : d.Value;
		}

		public static bool operator ==(JSONNode a, object b)
		{
			if (ReferenceEquals(a, b))
			{
				return true;
			}
			bool aNull = ReferenceEquals(a, null) || a.IsNull;
			if (b == null)
			{
				return aNull;
			}
			JSONNode bNode = b as JSONNode;
			if (bNode != null && bNode.IsNull)
			{
				return aNull;
			}
			string bText = b as string;
			if (bText != null && !aNull)
			{
				return a is JSONData && a.Value == bText;
			}
			return false;
		}

		public static bool operator !=(JSONNode a, object b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			return this == obj;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}

	/// <summary>What an indexer gives for a key or index that the node doesn't hold.</summary>
	internal sealed class JSONMissing : JSONNode
	{
		internal static readonly JSONMissing Instance = new JSONMissing();

		internal override bool IsNull
		{
			get { return true; }
		}

		internal override void WriteJson(StringBuilder sb)
		{
		}
	}
}
