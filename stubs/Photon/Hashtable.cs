// Stand-in for Photon (ExitGames.Client.Photon): Hashtable, the key-value table of custom properties; a missing key reads as null.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
	public class Hashtable : Dictionary<object, object>
	{
		public Hashtable()
		{
		}

		public new object this[object key]
		{
			get
			{
				object value;
				return TryGetValue(key, out value) ? value : null;
			}
			set { base[key] = value; }
		}

		// Sets every entry of props; a null value removes its key (as property updates on the server do).
		internal void Merge(Hashtable props)
		{
			if (props == null)
				return;
			foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(props))
			{
				if (pair.Value == null)
					Remove(pair.Key);
				else
					base[pair.Key] = pair.Value;
			}
		}
	}
}
