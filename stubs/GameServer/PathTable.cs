// Stand-in for the game's PHP back end: loads the path table (GameServerPaths.Json) into entries looked up by path.
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	/// <summary>One way an entry can go: taken when "when" is truthy and "unless" is not; its parts replace the entry's.</summary>
	sealed class PathCase
	{
		public string When;
		public string Unless;
		public JsonArray Do;
		public JsonArray Then;
		public JsonNode Json;
		public JsonNode Text;
	}

	/// <summary>
	/// A path after /DatabasePhp/: "json" (the answer template, whose first key is the root key) or "text" (a
	/// legacy plain-text answer), "do" / "then" (operations before and after the answer), "cases", "vars" (named
	/// values worked out first, in order, as $var.name), "slot" (the request field naming the character slot),
	/// "other" (what names another character: account id, slot) or "otherName" (its name), each a request field or
	/// a "$" expression, and "open" (answered without a known account).
	/// </summary>
	sealed class PathEntry
	{
		public string Path;
		public string Root;
		public JsonNode Json;
		public JsonNode Text;
		public JsonArray Do;
		public JsonArray Then;
		public string Slot;
		public string[] Other;
		public string OtherName;
		public JsonObject Vars;
		public bool Open;
		public readonly List<PathCase> Cases = new List<PathCase>();
	}

	sealed class PathTable
	{
		readonly Dictionary<string, PathEntry> m_Entries = new Dictionary<string, PathEntry>();
		readonly Dictionary<string, PathEntry> m_Folded = new Dictionary<string, PathEntry>(StringComparer.OrdinalIgnoreCase);

		/// <summary>The table's "data": new characters, bundle versions, static game data.</summary>
		public JsonObject Data { get; private set; }

		JsonObject m_Fragments;

		public static PathTable Load()
		{
			JsonObject root = (JsonObject)JsonNode.Parse(GameServerPaths.Json, null, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true });
			PathTable table = new PathTable();
			table.Data = (JsonObject)root["data"];
			table.AddAreas();
			table.m_Fragments = (JsonObject)root["fragments"];
			foreach (JsonNode node in (JsonArray)root["paths"])
			{
				JsonObject e = (JsonObject)node;
				PathEntry entry = new PathEntry
				{
					Path = (string)e["path"],
					Json = e["json"],
					Text = e["text"],
					Do = e["do"] as JsonArray,
					Then = e["then"] as JsonArray,
					Slot = (string)e["slot"],
					OtherName = (string)e["otherName"],
					Vars = e["vars"] as JsonObject,
					Open = e["open"] != null && (bool)e["open"],
				};
				if (e["other"] is JsonArray other)
				{
					entry.Other = new[] { (string)other[0], (string)other[1] };
				}
				JsonObject json = entry.Json as JsonObject;
				while (json != null && entry.Root == null)
				{
					foreach (KeyValuePair<string, JsonNode> first in json)
					{
						entry.Root = first.Key;
						break;
					}
					if (entry.Root == null)
					{
						break;
					}
					if (entry.Root == "$include")
					{
						// The root key of an answer that starts with a fragment is the fragment's first key.
						json = table.m_Fragments[(string)json["$include"]] as JsonObject;
						entry.Root = null;
					}
				}
				if (e["cases"] is JsonArray cases)
				{
					foreach (JsonNode c in cases)
					{
						entry.Cases.Add(new PathCase
						{
							When = (string)c["when"],
							Unless = (string)c["unless"],
							Do = c["do"] as JsonArray,
							Then = c["then"] as JsonArray,
							Json = c["json"],
							Text = c["text"],
						});
					}
				}
				if (entry.Json == null && entry.Text == null)
				{
					throw new FormatException("path without an answer: " + entry.Path);
				}
				table.m_Entries.Add(entry.Path, entry);
				table.m_Folded[entry.Path] = entry;
			}
			return table;
		}

		/// <summary>
		/// The later areas' rows (data.areas): each stage, spawn and loot row of the first area again for each later area a, at its
		/// Stage plus the first area's stages times a - 1, with Area a, its "times" fields multiplied by a and its "plus" fields raised by a - 1.
		/// </summary>
		void AddAreas()
		{
			JsonObject areas = (JsonObject)Data["areas"];
			int stages = (int)areas["stages"];
			foreach (string name in new[] { "stages", "monsterSpawn", "stageLoot" })
			{
				JsonArray list = (JsonArray)Data[name];
				List<JsonNode> first = new List<JsonNode>(list).FindAll(row => (int)row["Stage"] <= stages);
				for (int area = 2; area <= (int)areas["count"]; area++)
				{
					foreach (JsonNode row in first)
					{
						JsonObject copy = (JsonObject)row.DeepClone();
						copy["Stage"] = (int)row["Stage"] + stages * (area - 1);
						copy["Area"] = area;
						foreach (JsonNode field in (JsonArray)areas["times"])
							if (copy[(string)field] != null)
								copy[(string)field] = (int)GameStore.Number(copy[(string)field]) * area;
						foreach (JsonNode field in (JsonArray)areas["plus"])
							if (copy[(string)field] != null)
								copy[(string)field] = (int)GameStore.Number(copy[(string)field]) + area - 1;
						list.Add(copy);
					}
				}
			}
		}

		public PathEntry Find(string path)
		{
			PathEntry entry;
			if (m_Entries.TryGetValue(path, out entry) || m_Folded.TryGetValue(path, out entry))
			{
				return entry;
			}
			return null;
		}

		public JsonNode Fragment(string name)
		{
			JsonNode fragment = m_Fragments?[name];
			if (fragment == null)
			{
				throw new FormatException("unknown fragment " + name);
			}
			return fragment;
		}

		public IEnumerable<string> Paths
		{
			get { return m_Entries.Keys; }
		}
	}
}
