// Stand-in for the game's PHP back end: runs one table entry for one request (the general save, load and list handlers and the answer templates).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace GameServerStandIn
{
	/// <summary>
	/// One request: finds the account and character the fields name (uuid, or idnum + chargen), runs the entry's
	/// operations (set, add, sub, push, remove, update, delete, each and the few named ops) and renders its answer
	/// template.
	///
	/// Template values: a string "$scope.path" reads a value (scopes req, acc, char, other, subject = other or
	/// char, guild, it, var, store, data; "*" in a path walks every element of a list, "^" goes up to what holds the value, "list[k=v&amp;k2&gt;v2]" the
	/// elements whose fields match (equal, or greater numbers), "{expression}" in a path is put in first), "|x" gives a default, a trailing
	/// "?" drops the key when the value is empty; "$count:...", "$has:...", "$eq:a,b", "$lt:a,b",
	/// "$sum:a,b,..." and "$mul:a,b,..." count, test, compare, add or multiply values, "$floor:a" rounds down, "$rand:n" draws a whole number from 0 to n - 1 (an operand not starting with a scope is a literal);
	/// "$players" (the named characters of the other accounts), "$guilds", "$now", "$today", "$serial" and "$clock" (seconds since 1970) are computed;
	/// "=text {expression}" is a text with values put in. {"$each": list, "where"/"unless": {field: value},
	/// "when": "$test" of the item, "item": template, "limit": n, "sort": field or "-field", "count": true} maps or counts a list ("a,b" joins two lists;
	/// $var.index is the item's place, from 1);
	/// {"$include": name} merges a fragment of the table. Text answers put "{expression}" in the text.
	/// </summary>
	sealed class Request
	{
		static readonly Regex IntText = new Regex(@"^-?(0|[1-9]\d{0,8})$");
		static readonly Regex FloatText = new Regex(@"^-?\d+\.\d+$");
		static readonly Regex Placeholder = new Regex(@"\{([^{}]+)\}");
		static readonly HashSet<string> Scopes = new HashSet<string> { "req", "acc", "char", "other", "subject", "guild", "it", "var", "store", "data", "players", "guilds", "now", "today", "serial", "clock" };
		static readonly string[] Functions = { "count:", "has:", "eq:", "lt:", "sum:", "mul:", "rand:", "floor:" };

		static readonly JsonSerializerOptions Output = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		readonly GameStore m_Store;
		readonly PathTable m_Table;
		readonly PathEntry m_Entry;
		readonly Dictionary<string, string> m_Fields;
		readonly JsonObject m_Vars = new JsonObject();
		readonly Stack<JsonNode> m_It = new Stack<JsonNode>();
		JsonObject m_Account;
		int m_SlotOverride = -1;

		public Request(GameStore store, PathTable table, PathEntry entry, Dictionary<string, string> fields)
		{
			m_Store = store;
			m_Table = table;
			m_Entry = entry;
			m_Fields = fields;
		}

		public string Run()
		{
			string uuid;
			string idnum;
			if (m_Fields.TryGetValue("uuid", out uuid))
			{
				// A request the client built before its uuid changed goes out after the change (WWWUtility.CreateWWW holds it while
				// UUIDChange runs): the uuid the change replaced still names the account.
				m_Account = m_Store.FindAccount("uuid", uuid) ?? m_Store.FindAccount("lastUuid", uuid);
			}
			else if (m_Fields.TryGetValue("idnum", out idnum))
			{
				m_Account = m_Store.FindAccount("id", idnum);
				m_SlotOverride = (int)GameStore.Number(Req("chargen"));
			}
			if (m_Entry.Slot != null)
			{
				m_SlotOverride = (int)GameStore.Number(Req(m_Entry.Slot));
			}
			bool named = m_Fields.ContainsKey("uuid") || m_Fields.ContainsKey("idnum");
			if (m_Account == null && named && !m_Entry.Open)
			{
				// The uuid or account id is unknown to this run: the client reads the code as a failure.
				return m_Entry.Text != null ? "-1" : new JsonObject { [m_Entry.Root] = new JsonObject { ["retCode"] = -14 } }.ToJsonString();
			}
			if (m_Entry.Vars != null)
			{
				foreach (KeyValuePair<string, JsonNode> pair in m_Entry.Vars)
				{
					m_Vars[pair.Key] = Evaluate(pair.Value);
				}
			}
			PathCase chosen = null;
			foreach (PathCase c in m_Entry.Cases)
			{
				if ((c.When == null || Truthy(c.When)) && (c.Unless == null || !Truthy(c.Unless)))
				{
					chosen = c;
					break;
				}
			}
			// A case replaces the entry's operations (none when it has none) and, where it has them, its answer.
			JsonArray ops = chosen != null ? chosen.Do : m_Entry.Do;
			JsonArray then = chosen != null ? chosen.Then : m_Entry.Then;
			JsonNode json = chosen != null && chosen.Json != null ? chosen.Json : m_Entry.Json;
			JsonNode text = chosen != null && chosen.Text != null ? chosen.Text : m_Entry.Text;
			RunOps(ops);
			string answer = text != null ? RenderText(text) : Evaluate(json).ToJsonString(Output);
			RunOps(then);
			return answer;
		}

		/// <summary>True when "$..." gives a value that is not empty, not 0 and not "false".</summary>
		bool Truthy(string expr)
		{
			JsonNode v = Value(expr.Substring(1));
			string t = Text(v);
			return !IsEmpty(v) && t != "0" && t != "false";
		}

		JsonObject Character
		{
			get { return GameStore.Character(m_Account, m_SlotOverride >= 0 ? m_SlotOverride : GameStore.Slot(m_Account)); }
		}

		JsonObject Other
		{
			get
			{
				if (m_Entry.OtherName != null)
				{
					string name = Text(Source(m_Entry.OtherName));
					foreach (JsonNode account in m_Store.Accounts)
					{
						foreach (JsonNode c in (JsonArray)account["chars"])
						{
							if (name.Length > 0 && Text(c["name"]) == name)
							{
								return (JsonObject)c;
							}
						}
					}
					return null;
				}
				if (m_Entry.Other == null)
				{
					return null;
				}
				return GameStore.Character(m_Store.FindAccount("id", Text(Source(m_Entry.Other[0]))), (int)GameStore.Number(Source(m_Entry.Other[1])));
			}
		}

		/// <summary>What names a value in "other" / "otherName": a "$" expression or a request field.</summary>
		JsonNode Source(string name)
		{
			return name.StartsWith("$", StringComparison.Ordinal) ? Value(name.Substring(1)) : Req(name);
		}

		string GuildName
		{
			get
			{
				string name = Text(Req("guild_Name"));
				return name.Length > 0 ? name : Text(Character?["guild"]);
			}
		}

		JsonObject Guild
		{
			get
			{
				string name = GuildName;
				return name.Length > 0 ? m_Store.Guilds[name] as JsonObject : null;
			}
		}

		/// <summary>A request field as a JSON value: a number when it reads as one, else a string; null when absent.</summary>
		JsonNode Req(string name)
		{
			string value;
			if (!m_Fields.TryGetValue(name, out value))
			{
				return null;
			}
			if (IntText.IsMatch(value))
			{
				return JsonValue.Create(int.Parse(value, CultureInfo.InvariantCulture));
			}
			if (FloatText.IsMatch(value))
			{
				return JsonValue.Create(double.Parse(value, CultureInfo.InvariantCulture));
			}
			return JsonValue.Create(value);
		}

		static string Text(JsonNode node)
		{
			return GameStore.Text(node);
		}

		static bool IsEmpty(JsonNode node)
		{
			return node == null || (node is JsonArray a && a.Count == 0) || (node is JsonValue && Text(node).Length == 0);
		}

		// ---------------- expressions ----------------

		/// <summary>The nodes an expression names (without "$", "|default" or "?").</summary>
		List<JsonNode> Resolve(string expr)
		{
			List<JsonNode> result = new List<JsonNode>();
			string[] parts = SplitPath(expr);
			if (parts[0] == "players" || parts[0] == "guilds")
			{
				// Lists of the whole run; the rest of the path applies to each element.
				foreach (JsonNode element in RunList(parts[0]))
				{
					AddPath(result, element, parts, 1);
				}
				return result;
			}
			JsonNode root;
			switch (parts[0])
			{
				case "req":
					root = parts.Length > 1 ? Req(parts[1]) : null;
					AddPath(result, root, parts, 2);
					return result;
				case "acc": root = m_Account; break;
				case "char": root = Character; break;
				case "other": root = Other; break;
				case "subject": root = Other ?? Character; break;
				case "guild": root = Guild; break;
				case "it": root = m_It.Count > 0 ? m_It.Peek() : null; break;
				case "var": root = m_Vars; break;
				case "store": root = m_Store.Root; break;
				case "data": root = m_Table.Data; break;
				case "now": root = JsonValue.Create(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)); break;
				case "today": root = JsonValue.Create(DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)); break;
				case "serial": root = JsonValue.Create(m_Store.NextSerial()); break;
				case "clock": root = JsonValue.Create((int)DateTimeOffset.UtcNow.ToUnixTimeSeconds()); break;
				default: throw new FormatException("unknown scope in $" + expr);
			}
			AddPath(result, root, parts, 1);
			return result;
		}

		/// <summary>The named characters of the other accounts, or the guilds.</summary>
		List<JsonNode> RunList(string name)
		{
			List<JsonNode> list = new List<JsonNode>();
			if (name == "guilds")
			{
				foreach (KeyValuePair<string, JsonNode> g in m_Store.Guilds)
				{
					list.Add(g.Value);
				}
				return list;
			}
			foreach (JsonNode account in m_Store.Accounts)
			{
				if (account == m_Account)
				{
					continue;
				}
				foreach (JsonNode c in (JsonArray)account["chars"])
				{
					if (Text(c["name"]).Length > 0)
					{
						list.Add(c);
					}
				}
			}
			return list;
		}

		/// <summary>A path's parts: split at the dots outside "[...]".</summary>
		static string[] SplitPath(string expr)
		{
			List<string> parts = new List<string>();
			int depth = 0;
			int start = 0;
			for (int i = 0; i < expr.Length; i++)
			{
				if (expr[i] == '[')
				{
					depth++;
				}
				else if (expr[i] == ']')
				{
					depth--;
				}
				else if (expr[i] == '.' && depth == 0)
				{
					parts.Add(expr.Substring(start, i - start));
					start = i + 1;
				}
			}
			parts.Add(expr.Substring(start));
			return parts.ToArray();
		}

		void AddPath(List<JsonNode> result, JsonNode node, string[] parts, int i)
		{
			if (node == null)
			{
				return;
			}
			if (i == parts.Length)
			{
				result.Add(node);
				return;
			}
			string part = parts[i];
			int bracket = part.IndexOf('[');
			if (bracket >= 0 && part.EndsWith("]", StringComparison.Ordinal))
			{
				// "list[k=v&k2>v2]": the elements of the list whose fields equal the values (or, with ">", are greater numbers).
				string name = part.Substring(0, bracket);
				JsonNode listNode = name.Length == 0 ? node : node is JsonObject named ? named[name] : null;
				// A map (the store's guilds) is filtered by its values.
				IEnumerable<JsonNode> elements = listNode is JsonObject map && name.Length > 0 ? System.Linq.Enumerable.Select(map, p => p.Value) : listNode as JsonArray;
				if (elements != null)
				{
					string[] conditions = part.Substring(bracket + 1, part.Length - bracket - 2).Split('&');
					foreach (JsonNode element in elements)
					{
						bool hit = true;
						foreach (string condition in conditions)
						{
							int eq = condition.IndexOfAny(new[] { '=', '>' });
							JsonNode field = eq < 0 ? null : element?[condition.Substring(0, eq)];
							if (eq < 0 || (condition[eq] == '=' ? Text(field) != Text(Operand(condition.Substring(eq + 1)))
								: GameStore.Number(field) <= GameStore.Number(Operand(condition.Substring(eq + 1)))))
							{
								hit = false;
								break;
							}
						}
						if (hit)
						{
							AddPath(result, element, parts, i + 1);
						}
					}
				}
				return;
			}
			if (part == "^")
			{
				// The node that holds this one (a list's element: the list).
				AddPath(result, node.Parent, parts, i + 1);
				return;
			}
			if (part == "*")
			{
				if (node is JsonArray array)
				{
					foreach (JsonNode child in array)
					{
						AddPath(result, child, parts, i + 1);
					}
				}
				else if (node is JsonObject fields)
				{
					foreach (KeyValuePair<string, JsonNode> child in fields)
					{
						AddPath(result, child.Value, parts, i + 1);
					}
				}
				return;
			}
			int index;
			if (node is JsonArray list && int.TryParse(part, out index))
			{
				AddPath(result, index >= 0 && index < list.Count ? list[index] : null, parts, i + 1);
			}
			else if (node is JsonObject obj)
			{
				AddPath(result, obj[part], parts, i + 1);
			}
		}

		/// <summary>The value of "$..." text (the "$" already removed): a copy, safe to put in an answer.</summary>
		JsonNode Value(string expr)
		{
			if (expr.IndexOf('{') >= 0)
			{
				expr = RenderPath(expr);
			}
			JsonNode fallback = null;
			// The operands of $sum, $mul, $eq and $lt each keep their own "|default".
			int bar = Regex.IsMatch(expr, "^(sum|mul|eq|lt):") ? -1 : expr.IndexOf('|');
			if (bar >= 0)
			{
				fallback = Literal(expr.Substring(bar + 1));
				expr = expr.Substring(0, bar);
			}
			JsonNode value;
			if (expr.StartsWith("count:", StringComparison.Ordinal))
			{
				value = Sequence(expr.Substring(6)).Count;
			}
			else if (expr.StartsWith("has:", StringComparison.Ordinal))
			{
				value = IsEmpty(Value(expr.Substring(4))) ? 0 : 1;
			}
			else if (expr.StartsWith("eq:", StringComparison.Ordinal) || expr.StartsWith("lt:", StringComparison.Ordinal))
			{
				string[] sides = expr.Substring(3).Split(',');
				JsonNode a = Operand(sides[0]);
				JsonNode b = Operand(sides.Length > 1 ? sides[1] : string.Empty);
				bool yes = expr[0] == 'e' ? Text(a) == Text(b) : GameStore.Number(a) < GameStore.Number(b);
				value = yes ? 1 : 0;
			}
			else if (expr.StartsWith("floor:", StringComparison.Ordinal))
			{
				value = (int)Math.Floor(GameStore.Number(Operand(expr.Substring(6))));
			}
			else if (expr.StartsWith("rand:", StringComparison.Ordinal))
			{
				value = m_Store.Roll((int)GameStore.Number(Operand(expr.Substring(5))));
			}
			else if (expr.StartsWith("sum:", StringComparison.Ordinal) || expr.StartsWith("mul:", StringComparison.Ordinal))
			{
				bool product = expr[0] == 'm';
				double total = product ? 1 : 0;
				foreach (string term in expr.Substring(4).Split(','))
				{
					total = product ? total * GameStore.Number(Operand(term)) : total + GameStore.Number(Operand(term));
				}
				value = total == Math.Floor(total) && Math.Abs(total) < int.MaxValue ? JsonValue.Create((int)total) : JsonValue.Create(total);
			}
			else
			{
				List<JsonNode> nodes = Resolve(expr);
				if (expr.Contains("*") || expr.StartsWith("players", StringComparison.Ordinal) || expr.StartsWith("guilds", StringComparison.Ordinal))
				{
					JsonArray array = new JsonArray();
					foreach (JsonNode n in nodes)
					{
						array.Add(n?.DeepClone());
					}
					value = array;
				}
				else
				{
					value = nodes.Count > 0 ? nodes[0]?.DeepClone() : null;
				}
			}
			return value == null || (fallback != null && value is JsonValue && Text(value).Length == 0) ? fallback : value;
		}

		/// <summary>The elements of a list expression.</summary>
		List<JsonNode> Sequence(string expr)
		{
			if (expr.IndexOf('{') >= 0)
			{
				expr = RenderPath(expr);
			}
			if (expr.Contains(","))
			{
				// "a,b": the elements of both lists.
				List<JsonNode> all = new List<JsonNode>();
				foreach (string part in expr.Split(','))
				{
					all.AddRange(Sequence(part));
				}
				return all;
			}
			List<JsonNode> nodes = Resolve(expr);
			if (nodes.Count == 1 && nodes[0] is JsonArray array && !expr.Contains("*") && !expr.StartsWith("players", StringComparison.Ordinal))
			{
				return new List<JsonNode>(array);
			}
			return nodes;
		}

		/// <summary>An operand of $eq, $lt, $sum or a path filter: an expression when it starts with a scope or a function, else a literal.</summary>
		JsonNode Operand(string text)
		{
			int end = text.IndexOfAny(new[] { '.', '[', '|' });
			string first = end < 0 ? text : text.Substring(0, end);
			foreach (string function in Functions)
			{
				if (text.StartsWith(function, StringComparison.Ordinal))
				{
					return Value(text);
				}
			}
			return Scopes.Contains(first) ? Value(text) : Literal(text);
		}

		/// <summary>A path with each "{expression}" put in, the innermost first.</summary>
		string RenderPath(string path)
		{
			for (int round = 0; round < 8 && path.IndexOf('{') >= 0; round++)
			{
				path = Render(path);
			}
			return path;
		}

		static JsonNode Literal(string text)
		{
			if (IntText.IsMatch(text))
			{
				return JsonValue.Create(int.Parse(text, CultureInfo.InvariantCulture));
			}
			if (FloatText.IsMatch(text))
			{
				return JsonValue.Create(double.Parse(text, CultureInfo.InvariantCulture));
			}
			return JsonValue.Create(text);
		}

		// ---------------- templates ----------------

		/// <summary>Evaluates a template: literals copied, "$..." strings read, $each and $include expanded.</summary>
		JsonNode Evaluate(JsonNode template)
		{
			if (template == null)
			{
				return null;
			}
			if (template is JsonValue value)
			{
				string s;
				if (value.TryGetValue(out s) && s.StartsWith("$", StringComparison.Ordinal))
				{
					return Value(s.Substring(1).TrimEnd('?'));
				}
				if (s != null && s.StartsWith("=", StringComparison.Ordinal))
				{
					return JsonValue.Create(Render(s.Substring(1)));
				}
				return template.DeepClone();
			}
			if (template is JsonArray array)
			{
				JsonArray result = new JsonArray();
				foreach (JsonNode child in array)
				{
					result.Add(Evaluate(child));
				}
				return result;
			}
			JsonObject obj = (JsonObject)template;
			if (obj["$each"] != null)
			{
				return Each(obj);
			}
			JsonObject output = new JsonObject();
			foreach (KeyValuePair<string, JsonNode> pair in obj)
			{
				if (pair.Key == "$include")
				{
					JsonObject fragment = (JsonObject)Evaluate(m_Table.Fragment(Text(pair.Value)));
					foreach (KeyValuePair<string, JsonNode> part in fragment)
					{
						output[part.Key] = part.Value?.DeepClone();
					}
					continue;
				}
				JsonNode v = Evaluate(pair.Value);
				string raw;
				if (pair.Value is JsonValue rawValue && rawValue.TryGetValue(out raw) && raw.StartsWith("$", StringComparison.Ordinal) && raw.EndsWith("?", StringComparison.Ordinal) && IsEmpty(v))
				{
					continue;
				}
				output[pair.Key] = v;
			}
			return output;
		}

		JsonNode Each(JsonObject spec)
		{
			JsonArray result = new JsonArray();
			JsonObject where = spec["where"] as JsonObject;
			JsonObject unless = spec["unless"] as JsonObject;
			int limit = spec["limit"] != null ? (int)GameStore.Number(spec["limit"]) : int.MaxValue;
			List<JsonNode> elements = Sequence(Text(spec["$each"]).Substring(1));
			if (spec["sort"] != null)
			{
				// "-field" sorts the largest first; "a.b" is a field of a field.
				string field = Text(spec["sort"]);
				bool largestFirst = field.StartsWith("-", StringComparison.Ordinal);
				string[] fieldPath = field.TrimStart('-').Split('.');
				Func<JsonNode, double> key = e => { foreach (string f in fieldPath) { e = (e as JsonObject)?[f]; } return GameStore.Number(e); };
				elements = new List<JsonNode>(largestFirst ? System.Linq.Enumerable.OrderByDescending(elements, key)
					: System.Linq.Enumerable.OrderBy(elements, key));
			}
			foreach (JsonNode element in elements)
			{
				if (result.Count >= limit)
				{
					break;
				}
				m_It.Push(element);
				try
				{
					if ((where != null && !Matches(element, where)) || (unless != null && Matches(element, unless)) || (spec["when"] != null && !Truthy(Text(spec["when"]))))
					{
						continue;
					}
					// The item's place in the answer, from 1.
					m_Vars["index"] = result.Count + 1;
					result.Add(spec["item"] != null ? Evaluate(spec["item"]) : element?.DeepClone());
				}
				finally
				{
					m_It.Pop();
				}
			}
			return spec["count"] != null ? JsonValue.Create(result.Count) : result;
		}

		bool Matches(JsonNode element, JsonObject match)
		{
			foreach (KeyValuePair<string, JsonNode> pair in match)
			{
				if (Text(element?[Path(pair.Key)]) != Text(Evaluate(pair.Value)))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// A text answer: a string, a list of parts joined, or {"$each": list, "item": text, "sep": "", "empty": text}
		/// (the items joined, or "empty" when the list has none).
		/// </summary>
		string RenderText(JsonNode template)
		{
			if (template is JsonArray parts)
			{
				StringBuilder joined = new StringBuilder();
				foreach (JsonNode part in parts)
				{
					joined.Append(RenderText(part));
				}
				return joined.ToString();
			}
			if (template is JsonObject spec)
			{
				List<string> items = new List<string>();
				foreach (JsonNode element in Sequence(Text(spec["$each"]).Substring(1)))
				{
					m_It.Push(element);
					try
					{
						if (spec["unless"] is JsonObject unless && Matches(element, unless))
						{
							continue;
						}
						items.Add(RenderText(spec["item"]));
					}
					finally
					{
						m_It.Pop();
					}
				}
				return items.Count == 0 && spec["empty"] != null ? Text(spec["empty"]) : string.Join(Text(spec["sep"]), items);
			}
			return Render(Text(template));
		}

		/// <summary>A text with each {expression} replaced by its value (a list joined with commas).</summary>
		string Render(string text)
		{
			return Placeholder.Replace(text, m =>
			{
				JsonNode v = Value(m.Groups[1].Value);
				if (v is JsonArray array)
				{
					List<string> items = new List<string>();
					foreach (JsonNode n in array)
					{
						items.Add(Text(n));
					}
					return string.Join(",", items);
				}
				return Text(v);
			});
		}

		// ---------------- operations ----------------

		void RunOps(JsonArray ops)
		{
			if (ops == null)
			{
				return;
			}
			foreach (JsonNode node in ops)
			{
				JsonObject op = (JsonObject)node;
				if ((op["when"] != null && !Truthy(Text(op["when"]))) || (op["unless"] != null && Truthy(Text(op["unless"]))))
				{
					continue;
				}
				if (op["set"] is JsonObject sets)
				{
					foreach (KeyValuePair<string, JsonNode> pair in sets)
					{
						Assign(Path(pair.Key), Evaluate(pair.Value));
					}
				}
				foreach (string sign in new[] { "add", "sub" })
				{
					if (op[sign] is JsonObject sums)
					{
						foreach (KeyValuePair<string, JsonNode> pair in sums)
						{
							string target = Path(pair.Key);
							double amount = GameStore.Number(Evaluate(pair.Value)) * (sign == "sub" ? -1 : 1);
							double total = GameStore.Number(Value(target)) + amount;
							Assign(target, total == Math.Floor(total) && Math.Abs(total) < int.MaxValue ? JsonValue.Create((int)total) : JsonValue.Create(total));
						}
					}
				}
				if (op["push"] != null)
				{
					JsonArray list = List(Path(Text(op["push"])), true);
					if (list != null)
					{
						JsonNode item = Evaluate(op["item"]);
						List<JsonNode> items = new List<JsonNode>();
						if (op["all"] != null && item is JsonArray many)
						{
							// "all": the elements of the list the item gives, each pushed.
							foreach (JsonNode element in many)
							{
								items.Add(element?.DeepClone());
							}
						}
						else if (item != null)
						{
							items.Add(item);
						}
						foreach (JsonNode one in items)
						{
							string key = Text(op["key"]);
							if (key.Length > 0)
							{
								// "key": "a,b" replaces the element whose fields a and b are the pushed item's.
								JsonObject match = new JsonObject();
								foreach (string field in key.Split(','))
								{
									match[field] = one[field]?.DeepClone();
								}
								RemoveWhere(list, match);
							}
							list.Add(one);
						}
					}
				}
				if (op["remove"] != null)
				{
					JsonArray list = List(Path(Text(op["remove"])), false);
					if (list != null)
					{
						RemoveWhere(list, (JsonObject)op["match"]);
					}
				}
				if (op["update"] != null)
				{
					JsonArray list = List(Path(Text(op["update"])), false);
					if (list != null)
					{
						foreach (JsonNode element in list)
						{
							m_It.Push(element);
							try
							{
								if (Matches(element, (JsonObject)op["match"]))
								{
									foreach (KeyValuePair<string, JsonNode> pair in (JsonObject)op["with"])
									{
										element[Path(pair.Key)] = Evaluate(pair.Value);
									}
								}
							}
							finally
							{
								m_It.Pop();
							}
						}
					}
				}
				if (op["delete"] != null)
				{
					Delete(Path(Text(op["delete"])));
				}
				if (op["op"] != null)
				{
					Named(Text(op["op"]), op);
				}
				if (op["each"] != null)
				{
					// {"each": list, "do": [ops]}: the operations once for every element, as $it.
					foreach (JsonNode element in Sequence(Text(op["each"]).Substring(1)))
					{
						m_It.Push(element);
						try
						{
							RunOps(op["do"] as JsonArray);
						}
						finally
						{
							m_It.Pop();
						}
					}
				}
			}
		}

		/// <summary>A target or field name with its "{expression}" parts put in.</summary>
		string Path(string target)
		{
			return target.IndexOf('{') >= 0 ? RenderPath(target) : target;
		}

		void RemoveWhere(JsonArray list, JsonObject match)
		{
			for (int i = list.Count - 1; i >= 0; i--)
			{
				m_It.Push(list[i]);
				bool hit;
				try
				{
					hit = Matches(list[i], match);
				}
				finally
				{
					m_It.Pop();
				}
				if (hit)
				{
					list.RemoveAt(i);
				}
			}
		}

		/// <summary>The object a target path starts from: acc, char, other, var, or the guild the request names.</summary>
		JsonObject TargetRoot(string scope)
		{
			switch (scope)
			{
				case "acc": return m_Account;
				case "char": return Character;
				case "other": return Other;
				case "var": return m_Vars;
				case "guild": return Guild;
				case "store": return m_Store.Root;
				case "it": return m_It.Count > 0 ? m_It.Peek() as JsonObject : null;
				default: throw new FormatException("unknown target scope " + scope);
			}
		}

		void Assign(string target, JsonNode value)
		{
			if (target == "guild")
			{
				// The whole guild record, kept under the name the request gives.
				if (GuildName.Length > 0)
				{
					m_Store.Guilds[GuildName] = value;
				}
				return;
			}
			string[] parts = target.Split('.');
			JsonObject node = TargetRoot(parts[0]);
			for (int i = 1; node != null && i < parts.Length - 1; i++)
			{
				if (!(node[parts[i]] is JsonObject child))
				{
					child = new JsonObject();
					node[parts[i]] = child;
				}
				node = child;
			}
			if (node != null)
			{
				node[parts[parts.Length - 1]] = value;
			}
		}

		JsonArray List(string target, bool create)
		{
			string[] parts = target.Split('.');
			JsonObject node = TargetRoot(parts[0]);
			for (int i = 1; node != null && i < parts.Length - 1; i++)
			{
				node = node[parts[i]] as JsonObject;
			}
			if (node == null)
			{
				return null;
			}
			string last = parts[parts.Length - 1];
			if (!(node[last] is JsonArray list) && create)
			{
				list = new JsonArray();
				node[last] = list;
			}
			return node[last] as JsonArray;
		}

		void Delete(string target)
		{
			if (target == "guild")
			{
				m_Store.Guilds.Remove(GuildName);
				return;
			}
			string[] parts = target.Split('.');
			JsonObject node = TargetRoot(parts[0]);
			for (int i = 1; node != null && i < parts.Length - 1; i++)
			{
				node = node[parts[i]] as JsonObject;
			}
			node?.Remove(parts[parts.Length - 1]);
		}

		// ---------------- named operations ----------------

		void Named(string name, JsonObject op)
		{
			switch (name)
			{
				case "loginCount":
				{
					// Counted by login id: this request comes before the account exists.
					string id = Text(Req("emailid"));
					int count = (int)GameStore.Number(m_Store.Logins[id]) + 1;
					m_Store.Logins[id] = count;
					m_Vars["loginCount"] = count;
					break;
				}
				case "login":
				{
					string id = Text(Req("emailid"));
					m_Account = m_Store.FindAccount("emailid", id);
					if (m_Account == null)
					{
						m_Account = m_Store.NewAccount(id);
						JsonArray chars = (JsonArray)m_Account["chars"];
						JsonArray templates = (JsonArray)m_Table.Data["newCharacters"];
						for (int slot = 0; slot < templates.Count; slot++)
						{
							JsonObject character = (JsonObject)Evaluate(templates[slot]);
							character["id"] = m_Account["id"]?.DeepClone();
							character["slot"] = slot;
							chars.Add(character);
						}
					}
					break;
				}
				case "log":
				{
					List<string> parts = new List<string>();
					foreach (KeyValuePair<string, string> f in m_Fields)
					{
						parts.Add(f.Key + "=" + f.Value);
					}
					Console.WriteLine("[GameServer] " + m_Entry.Path + ": " + string.Join(" | ", parts));
					break;
				}
				case "resetCharacter":
				{
					// The character in the slot becomes a new one without a name.
					JsonObject character = Character;
					if (character != null)
					{
						int slot = (int)GameStore.Number(character["slot"]);
						JsonObject fresh = (JsonObject)Evaluate(((JsonArray)m_Table.Data["newCharacters"])[slot]);
						fresh["name"] = string.Empty;
						fresh["id"] = m_Account["id"]?.DeepClone();
						fresh["slot"] = slot;
						((JsonArray)m_Account["chars"])[slot] = fresh;
					}
					break;
				}
				case "newUuid":
					if (m_Account != null)
					{
						m_Account["lastUuid"] = m_Account["uuid"]?.DeepClone();
						m_Account["uuid"] = m_Store.NewUuid();
					}
					break;
				case "statusData":
					StatusData(op);
					break;
				case "tradeItems":
					TradeItems();
					break;
				case "strengthenCompanion":
					StrengthenCompanion();
					break;
				case "waveSum":
				{
					// A spawn row's waves ("a,b+c,d": each wave's count of each kind) times each kind's value in "values", summed into "var".
					JsonArray values = Evaluate(op["values"]) as JsonArray ?? new JsonArray();
					double sum = 0;
					foreach (string wave in Text(Evaluate(op["waves"])).Split('+'))
					{
						string[] counts = wave.Split(',');
						for (int i = 0; i < counts.Length && i < values.Count; i++)
						{
							sum += GameStore.Number(Literal(counts[i])) * GameStore.Number(values[i]);
						}
					}
					m_Vars[Text(op["var"])] = (int)sum;
					break;
				}
				default:
					throw new FormatException("unknown op " + name);
			}
		}

		/// <summary>
		/// A direct trade's items (req.itemtype, iteminventory, itemcount: "@" lists, the kinds of data.marketKinds) go from the
		/// character's bag to the other's: a weapon or armour with its gems; an item or material's count, onto the other's stack of
		/// its name when there is one.
		/// </summary>
		void TradeItems()
		{
			string[] types = Text(Req("itemtype")).Split('@');
			string[] ids = Text(Req("iteminventory")).Split('@');
			string[] counts = Text(Req("itemcount")).Split('@');
			for (int i = 0; i < types.Length && i < ids.Length; i++)
			{
				JsonObject kind = m_Table.Data["marketKinds"]?[types[i]] as JsonObject;
				JsonArray mine = kind != null ? List("char." + Text(kind["list"]), false) : null;
				JsonNode item = mine?.FirstOrDefault(x => Text(x?[Text(kind["id"])]) == ids[i]);
				if (item == null || Other == null)
				{
					continue;
				}
				JsonArray theirs = List("other." + Text(kind["list"]), true);
				string countField = Text(kind["count"]);
				int count = countField.Length > 0 && i < counts.Length ? (int)GameStore.Number(Literal(counts[i])) : 0;
				if (countField.Length > 0 && count < GameStore.Number(item[countField]))
				{
					item[countField] = GameStore.Number(item[countField]) - count;
					item = item.DeepClone();
					item[countField] = count;
				}
				else
				{
					mine.Remove(item);
				}
				JsonNode stack = countField.Length > 0 ? theirs.FirstOrDefault(x => Text(x?[Text(kind["name"])]) == Text(item[Text(kind["name"])])) : null;
				if (stack != null)
				{
					stack[countField] = GameStore.Number(stack[countField]) + count;
				}
				else
				{
					theirs.Add(item);
				}
				if (kind["gems"] != null)
				{
					JsonArray gems = List("char." + Text(kind["gems"]), false);
					foreach (JsonNode gem in gems?.Where(g => Text(g?["InventoryID"]) == ids[i]).ToList() ?? new List<JsonNode>())
					{
						gems.Remove(gem);
						List("other." + Text(kind["gems"]), true).Add(gem);
					}
				}
			}
		}

		/// <summary>
		/// A companion's strengthening (req.main, req.materials: companion ids joined by ","): the main one takes each material's
		/// StrengthenExpRate into its CurStrengthenExp and goes up a StrengthenLevel each time that reaches its ReqStrengthenExp, up to
		/// its MaxStrengthenLevel; the materials leave the companions.
		/// </summary>
		void StrengthenCompanion()
		{
			JsonArray companions = List("char.companions", false);
			JsonNode main = companions?.FirstOrDefault(c => Text(c?["CompanionID"]) == Text(Req("main")));
			if (main == null)
			{
				return;
			}
			double exp = GameStore.Number(main["CurStrengthenExp"]);
			foreach (string id in Text(Req("materials")).Split(','))
			{
				JsonNode material = companions.FirstOrDefault(c => c != main && Text(c?["CompanionID"]) == id);
				if (material != null)
				{
					exp += GameStore.Number(material["StrengthenExpRate"]);
					companions.Remove(material);
				}
			}
			int level = (int)GameStore.Number(main["StrengthenLevel"]);
			int max = (int)GameStore.Number(main["MaxStrengthenLevel"]);
			double required = GameStore.Number(main["ReqStrengthenExp"]);
			while (required > 0 && exp >= required && level < max)
			{
				exp -= required;
				level++;
			}
			main["StrengthenLevel"] = level;
			main["CurStrengthenExp"] = level < max ? exp : 0;
		}

		/// <summary>
		/// Applies an equip-state save: req.data holds "Key:v1,v2+Key2:w1,w2..." columns (every part is also the
		/// column named by its position, "0", "1"...). For each row, the item whose id field equals the
		/// "ids" column, in the list the "types" column names through "lists" (or the one "list"), takes the
		/// "fields": each a column's value in that row, or "=text" for a fixed value. The id field is "idField", or
		/// the list's in "idFields". With "vacate" and "place", another item holding the place the row's item takes leaves it.
		/// </summary>
		void StatusData(JsonObject op)
		{
			Dictionary<string, string[]> columns = new Dictionary<string, string[]>();
			string[] parts = Text(Req("data")).Split('+');
			for (int p = 0; p < parts.Length; p++)
			{
				int colon = parts[p].IndexOf(':');
				string[] values = parts[p].Substring(colon + 1).Split(',');
				columns[p.ToString(CultureInfo.InvariantCulture)] = values;
				if (colon > 0)
				{
					columns[parts[p].Substring(0, colon)] = values;
				}
			}
			string[] ids;
			string[] types;
			if (!columns.TryGetValue(Text(op["ids"]), out ids))
			{
				return;
			}
			columns.TryGetValue(Text(op["types"]), out types);
			JsonObject lists = op["lists"] as JsonObject;
			JsonObject idFields = op["idFields"] as JsonObject;
			JsonObject sets = (JsonObject)op["fields"];
			for (int i = 0; i < ids.Length; i++)
			{
				string listName = types != null && i < types.Length && lists != null ? Text(lists[types[i]]) : Text(op["list"]);
				if (listName.Length == 0 || ids[i].Length == 0 || ids[i] == "0")
				{
					continue;
				}
				JsonArray list = List("char." + listName, false);
				if (list == null)
				{
					continue;
				}
				string idField = idFields != null && idFields[listName] != null ? Text(idFields[listName]) : Text(op["idField"]);
				// The value a field takes from this row: "=text", or its column's.
				int row = i;
				Func<string, JsonNode> rowValue = field =>
				{
					string source = Text(sets[field]);
					string[] column;
					if (source.StartsWith("=", StringComparison.Ordinal))
					{
						return Literal(source.Substring(1));
					}
					return columns.TryGetValue(source, out column) && row < column.Length ? Literal(column[row]) : null;
				};
				if (op["vacate"] is JsonObject vacate)
				{
					// "vacate" (with "place", the fields naming a place): another item that holds the place this row's item takes
					// leaves it, taking the vacate fields.
					string[] place = Text(op["place"]).Split(',');
					foreach (JsonNode other in list)
					{
						if (other != null && Text(other[idField]) != ids[i] && place.All(f => rowValue(f) != null && Text(other[f]) == Text(rowValue(f))))
						{
							foreach (KeyValuePair<string, JsonNode> set in vacate)
							{
								other[set.Key] = Literal(Text(set.Value).TrimStart('='));
							}
						}
					}
				}
				foreach (JsonNode item in list)
				{
					if (Text(item?[idField]) != ids[i])
					{
						continue;
					}
					foreach (KeyValuePair<string, JsonNode> set in sets)
					{
						JsonNode value = rowValue(set.Key);
						if (value != null)
						{
							item[set.Key] = value;
						}
					}
				}
			}
		}
	}
}
