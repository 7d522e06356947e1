// Replacement for the SimpleJSON library: a JSON object, its keys kept in the order read.
using System.Collections.Generic;
using System.Text;

namespace SimpleJSON
{
	public class JSONClass : JSONNode
	{
		private readonly List<string> m_Keys = new List<string>();
		private readonly Dictionary<string, JSONNode> m_Dict = new Dictionary<string, JSONNode>();

		public override JSONNode this[string aKey]
		{
			get
			{
				JSONNode node;
				// A missing or null key gives the shared JSONMissing.Instance here, where
				// SimpleJSON returns a new JSONLazyCreator; this stub's indexer has no setter.
				return aKey != null && m_Dict.TryGetValue(aKey, out node) ? node : JSONMissing.Instance;
			}
		}

		/// <summary>The value at that position, in the order the keys were read.</summary>
		public override JSONNode this[int aIndex]
		{
			get { return aIndex >= 0 && aIndex < m_Keys.Count ? m_Dict[m_Keys[aIndex]] : JSONMissing.Instance; }
		}

		public override int Count
		{
			get { return m_Keys.Count; }
		}

		public override IEnumerable<JSONNode> Children
		{
			get
			{
				foreach (string key in m_Keys)
				{
					yield return m_Dict[key];
				}
			}
		}

		public override IEnumerable<string> Keys
		{
			get { return m_Keys; }
		}

		internal void Set(string aKey, JSONNode aItem)
		{
			if (!m_Dict.ContainsKey(aKey))
			{
				m_Keys.Add(aKey);
			}
			m_Dict[aKey] = aItem;
		}

		internal override void WriteJson(StringBuilder sb)
		{
			sb.Append('{');
			for (int i = 0; i < m_Keys.Count; i++)
			{
				if (i > 0)
				{
					sb.Append(',');
				}
				WriteString(sb, m_Keys[i]);
				sb.Append(':');
				m_Dict[m_Keys[i]].WriteJson(sb);
			}
			sb.Append('}');
		}
	}
}
