// Replacement for the SimpleJSON library: a JSON array.
using System.Collections.Generic;
using System.Text;

namespace SimpleJSON
{
	public class JSONArray : JSONNode
	{
		private readonly List<JSONNode> m_List = new List<JSONNode>();

		public override JSONNode this[int aIndex]
		{
			get { return aIndex >= 0 && aIndex < m_List.Count ? m_List[aIndex] : JSONMissing.Instance; }
		}

		public override int Count
		{
			get { return m_List.Count; }
		}

		public override bool IsArray
		{
			get { return true; }
		}

		public override IEnumerable<JSONNode> Children
		{
			get { return m_List; }
		}

		/// <summary>
		/// Internal here, so only parsing fills the array; SimpleJSON's Add is public.
		/// </summary>
		internal void Add(JSONNode aItem)
		{
			m_List.Add(aItem);
		}

		internal override void WriteJson(StringBuilder sb)
		{
			sb.Append('[');
			for (int i = 0; i < m_List.Count; i++)
			{
				if (i > 0)
				{
					sb.Append(',');
				}
				m_List[i].WriteJson(sb);
			}
			sb.Append(']');
		}
	}
}
