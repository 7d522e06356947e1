// Stand-in for Unity (UnityEngine): Resources, AssetBundle and TextAsset; assets are blank placeholders, prefabs named after a script carry it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		byte[] m_Bytes = new byte[0];

		public TextAsset() { }
		public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text ?? ""); }

		internal TextAsset(byte[] bytes) { m_Bytes = bytes; }

		public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }
		public byte[] bytes { get { return m_Bytes; } }
		public override string ToString() { return text; }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Assets.Resolve(path, typeof(Object), Assets.s_Resources); }
		public static Object Load(string path, Type systemTypeInstance) { return Assets.Resolve(path, systemTypeInstance, Assets.s_Resources); }
		public static T Load<T>(string path) where T : Object { return (T)Assets.Resolve(path, typeof(T), Assets.s_Resources); }

		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op.Complete();
			return op;
		}
	}

	public static class Caching
	{
		public static bool ready { get { return true; } }
	}

	// A downloaded or loaded bundle: its assets are made on demand (see Assets.Resolve); it lists the asset names that a shipped file of
	// its download path holds, one a line (a bundle whose reader indexes them: AssetBundles/NewVer3/event), else none.
	public class AssetBundle : Object
	{
		readonly Dictionary<string, Object> m_Loaded = new Dictionary<string, Object>();
		string[] m_Names = new string[0];

		public AssetBundle() { Assets.s_BundleCaches.Add(m_Loaded); }

		public static AssetBundle LoadFromMemory(byte[] binary) { return new AssetBundle { name = "memory" }; }

		internal static AssetBundle Downloaded(string url)
		{
			AssetBundle bundle = LoadFromMemory(new byte[0]);
			int at = url.IndexOf("AssetBundles/", StringComparison.OrdinalIgnoreCase);
			string file = at < 0 ? null : Assets.ShippedFile(url.Substring(at));
			if (file != null)
				bundle.m_Names = File.ReadAllLines(file);
			return bundle;
		}
		public static AssetBundle LoadFromMemory(byte[] binary, uint crc) { return LoadFromMemory(binary); }

		public static AssetBundle LoadFromFile(string path)
		{
			if (!File.Exists(path))
			{
				Debug.LogError("Unable to open archive file: " + path);
				return null;
			}
			return new AssetBundle { name = Path.GetFileNameWithoutExtension(path) };
		}

		public string[] GetAllAssetNames() { return (string[])m_Names.Clone(); }
		public Object LoadAsset(string name) { return Assets.Resolve(name, typeof(Object), m_Loaded); }
		public Object LoadAsset(string name, Type type) { return Assets.Resolve(name, type, m_Loaded); }
		public T LoadAsset<T>(string name) where T : Object { return (T)Assets.Resolve(name, typeof(T), m_Loaded); }
		public Object[] LoadAllAssets() { return new Object[0]; }
		// A sheet's slices: its art is not shipped, so a blank sheet of SheetSlices placeholders, more than the callers index.
		public T[] LoadAssetWithSubAssets<T>(string name) where T : Object
		{
			T[] sheet = new T[SheetSlices];
			for (int i = 0; i < sheet.Length; i++)
				sheet[i] = LoadAsset<T>(i == 0 ? name : name + "_" + i);
			return sheet;
		}
		const int SheetSlices = 16;
		public void Unload(bool unloadAllLoadedObjects) { m_Loaded.Clear(); }
	}

	internal static class Assets
	{
		internal static readonly Dictionary<string, Object> s_Resources = new Dictionary<string, Object>();
		static readonly Dictionary<string, List<Type>> s_GameTypes = new Dictionary<string, List<Type>>();
		static int s_AssemblyCount;
		static Dictionary<string, string> s_Files;

		// The assets each bundle made; EngineHost.Reset drops them with the rest.
		internal static readonly List<Dictionary<string, Object>> s_BundleCaches = new List<Dictionary<string, Object>>();

		internal static void ClearCache()
		{
			s_Resources.Clear();
			foreach (Dictionary<string, Object> cache in s_BundleCaches)
				cache.Clear();
		}

		// The asset at a path: a prefab carrying the scripts that its last part names (X, and XScreen for XPanel or XPanelN) and what
		// EngineHost.RegisterPrefab adds for that name, a shipped text file for a TextAsset, else a blank placeholder of the asked
		// type. Assets are made once a cache.
		internal static Object Resolve(string path, Type type, Dictionary<string, Object> cache)
		{
			if (path == null)
				return null;
			string key = type.FullName + ":" + path;
			Object asset;
			if (cache.TryGetValue(key, out asset) && asset != null)
				return asset;
			string last = path.Replace('\\', '/');
			last = last.Substring(last.LastIndexOf('/') + 1);
			if (last.Contains("."))
				last = last.Substring(0, last.LastIndexOf('.'));

			if (type == typeof(Object) || type == typeof(GameObject))
			{
				List<Type> scripts = PrefabScripts(last);
				if (scripts.Count == 0 && type == typeof(Object) && ShippedFile(path) != null)
					asset = TextFile(path, last);
				else
					asset = Prefab(last, scripts);
			}
			else if (type == typeof(TextAsset))
				asset = TextFile(path, last);
			else if (typeof(Component).IsAssignableFrom(type))
			{
				List<Type> scripts = PrefabScripts(last);
				if (!scripts.Exists(t => type.IsAssignableFrom(t)))
					scripts.Add(type);
				asset = Prefab(last, scripts).GetComponent(type);
			}
			else
				asset = Placeholders.BlankAsset(type, last);
			cache[key] = asset;
			return asset;
		}

		// The game's scripts a prefab name gives: every class named X, then the class named X with a trailing "Panel" and
		// optional digits replaced by "Screen" (LoadingWindowPanel2: LoadingWindowScreen).
		static List<Type> PrefabScripts(string name)
		{
			List<Type> scripts = GameTypes(name, typeof(MonoBehaviour));
			string stem = name.TrimEnd('0', '1', '2', '3', '4', '5', '6', '7', '8', '9');
			if (stem.EndsWith("Panel", StringComparison.Ordinal))
				foreach (Type t in GameTypes(stem.Substring(0, stem.Length - 5) + "Screen", typeof(MonoBehaviour)))
					if (!scripts.Contains(t))
						scripts.Add(t);
			return scripts;
		}

		// A prefab asset: a GameObject that is not in any scene (no Update) until it is instantiated; it stands for prefab
		// data, so its scripts' serialized fields get placeholders and it gives children and stand-in components on demand.
		static GameObject Prefab(string name, List<Type> scripts)
		{
			GameObject go = null;
			Placeholders.AsLoading(() =>
			{
				go = new GameObject(name, true);
				go.AddComponent<RectTransform>();
				foreach (Type script in scripts)
					go.AddComponent(script);
				Action<GameObject> build = EngineHost.PrefabBuilder(name);
				if (build != null)
					build(go);
			});
			return go;
		}

		static TextAsset TextFile(string path, string name)
		{
			string file = ShippedFile(path);
			TextAsset text = file == null ? new TextAsset() : new TextAsset(File.ReadAllBytes(file));
			text.name = name;
			return text;
		}

		// A file the repo ships for an asset path: same name (any extension) under a folder whose path ends like the asset's.
		internal static string ShippedFile(string path)
		{
			if (s_Files == null)
				s_Files = IndexRepoFiles();
			string wanted = path.Replace('\\', '/').ToLowerInvariant();
			if (wanted.Contains(".") && wanted.LastIndexOf('.') > wanted.LastIndexOf('/'))
				wanted = wanted.Substring(0, wanted.LastIndexOf('.'));
			string best = null;
			foreach (KeyValuePair<string, string> f in s_Files)
				if (f.Key == wanted || f.Key.EndsWith("/" + wanted, StringComparison.Ordinal))
					if (best == null || f.Key.Length < best.Length)
						best = f.Key;
			return best == null ? null : s_Files[best];
		}

		// The repo's data files (not code, build output or git), by lower-case relative path without extension.
		static Dictionary<string, string> IndexRepoFiles()
		{
			Dictionary<string, string> files = new Dictionary<string, string>();
			string root = RepoRoot();
			if (root == null)
				return files;
			Stack<string> dirs = new Stack<string>();
			dirs.Push(root);
			while (dirs.Count > 0)
			{
				string dir = dirs.Pop();
				foreach (string d in Directory.GetDirectories(dir))
				{
					string n = Path.GetFileName(d);
					if (n != "bin" && n != "obj" && !n.StartsWith(".", StringComparison.Ordinal))
						dirs.Push(d);
				}
				foreach (string f in Directory.GetFiles(dir))
				{
					string ext = Path.GetExtension(f).ToLowerInvariant();
					if (ext == ".cs" || ext == ".csproj" || ext == ".slnx" || ext == ".md" || ext == ".meta")
						continue;
					string rel = Path.GetRelativePath(root, f).Replace('\\', '/').ToLowerInvariant();
					rel = rel.Substring(0, rel.Length - ext.Length);
					if (!files.ContainsKey(rel))
						files[rel] = f;
				}
			}
			return files;
		}

		// The repo: the first folder above the program (or the working folder) that holds both src and stubs.
		static string RepoRoot()
		{
			foreach (string start in new string[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
			{
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
					if (Directory.Exists(Path.Combine(d.FullName, "src")) && Directory.Exists(Path.Combine(d.FullName, "stubs")))
						return d.FullName;
			}
			return null;
		}

		// Every class of the game (not of the stand-ins) by its name (any namespace), derived from baseType.
		static List<Type> GameTypes(string name, Type baseType)
		{
			IndexTypes();
			List<Type> found;
			if (!s_GameTypes.TryGetValue(name, out found))
				return new List<Type>();
			return found.FindAll(t => baseType.IsAssignableFrom(t));
		}

		static void IndexTypes()
		{
			Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
			if (assemblies.Length != s_AssemblyCount)
			{
				s_AssemblyCount = assemblies.Length;
				s_GameTypes.Clear();
				foreach (Assembly a in assemblies)
				{
					if (a.IsDynamic || a == typeof(Object).Assembly || a.GetName().Name.StartsWith("System", StringComparison.Ordinal) || a.GetName().Name.StartsWith("Microsoft", StringComparison.Ordinal))
						continue;
					Type[] types;
					try
					{
						types = a.GetTypes();
					}
					catch (ReflectionTypeLoadException e)
					{
						types = e.Types;
					}
					foreach (Type t in types)
					{
						if (t == null || !typeof(Object).IsAssignableFrom(t) || t.IsAbstract || t.IsGenericTypeDefinition)
							continue;
						List<Type> named;
						if (!s_GameTypes.TryGetValue(t.Name, out named))
							s_GameTypes[t.Name] = named = new List<Type>();
						named.Add(t);
					}
				}
			}
		}
	}
}
