// Stand-in for Unity (UnityEngine): EngineHost, the stand-in's own host API (not a Unity type): scenes to build, the frame loop, the server URL.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineHost
	{
		static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>();
		static readonly Dictionary<string, Action<GameObject>> s_Prefabs = new Dictionary<string, Action<GameObject>>();
		internal static readonly List<string> SceneNames = new List<string>();
		static string s_ServerBaseUrl;

		// Seconds of game time one frame lasts (Time.deltaTime = FrameTime * Time.timeScale).
		public static float FrameTime { get; set; } = 1f / 30f;

		// Scheme, host and port every WWW / UnityWebRequest URL is sent to (its path and query are kept).
		public static string ServerBaseUrl
		{
			get
			{
				if (s_ServerBaseUrl == null)
				{
					string env = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
					s_ServerBaseUrl = string.IsNullOrEmpty(env) ? "http://127.0.0.1:8787" : env;
				}
				return s_ServerBaseUrl;
			}
			set { s_ServerBaseUrl = value; }
		}

		// What SceneManager.LoadScene(name) builds: the scene's root objects. A scene's build index is its registration order.
		public static void RegisterScene(string name, Action build)
		{
			if (!s_Builders.ContainsKey(name))
				SceneNames.Add(name);
			s_Builders[name] = build;
		}

		// What a blank prefab of that name holds besides the classes its name names (the classes and tag the code shows it has);
		// a name "*end" stands for every prefab whose name ends so and has no builder of its own.
		public static void RegisterPrefab(string name, Action<GameObject> build)
		{
			s_Prefabs[name] = build;
		}

		internal static Action<GameObject> PrefabBuilder(string name)
		{
			Action<GameObject> build;
			if (s_Prefabs.TryGetValue(name, out build))
				return build;
			foreach (KeyValuePair<string, Action<GameObject>> p in s_Prefabs)
				if (p.Key.StartsWith("*", StringComparison.Ordinal) && name.EndsWith(p.Key.Substring(1), StringComparison.Ordinal))
					return p.Value;
			return null;
		}

		internal static Action SceneBuilder(string name)
		{
			Action build;
			return s_Builders.TryGetValue(name, out build) ? build : null;
		}

		internal static string SceneName(int index)
		{
			if (index >= 0 && index < SceneNames.Count)
				return SceneNames[index];
			return "Scene" + index;
		}

		// One frame: answers of the WWW requests in flight, Start of new scripts, FixedUpdate, Update, coroutines, Invoke timers, LateUpdate, end of frame, destroys, scene loads.
		public static void Frame()
		{
			WWW.AwaitInFlight();
			Time.Advance(FrameTime);
			Lifecycle.StartPass();
			Lifecycle.UpdatePass(0);
			Coroutines.Pass(Coroutines.Phase.FixedUpdate);
			Lifecycle.UpdatePass(1);
			Coroutines.Pass(Coroutines.Phase.Update);
			Invokes.Pass();
			Lifecycle.UpdatePass(2);
			Coroutines.Pass(Coroutines.Phase.EndOfFrame);
			Lifecycle.DestroyPass();
			SceneManager.Pass();
			// What a loaded scene's Awake destroyed is gone before its Start.
			Lifecycle.DestroyPass();
			PlayerPrefs.Flush();
			Input.s_Touch = null;
		}

		// A finger touching the screen at a point during the next frame (Input.touchCount, GetTouch, the mouse's left button).
		public static void Touch(Vector2 position)
		{
			Input.s_Touch = position;
		}

		public static void RunFrames(int n)
		{
			for (int i = 0; i < n; i++)
				Frame();
		}

		// Runs frames until done() is true (checked before each frame); false if maxFrames passed first.
		public static bool RunUntil(Func<bool> done, int maxFrames)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (done())
					return true;
				Frame();
			}
			return done();
		}

		// Destroys every object and clears the loaded scenes, coroutines and timers; registrations stay; time goes back to 0 and Random to the start of its sequence.
		public static void Reset()
		{
			Coroutines.StopEverything();
			Invokes.Clear();
			Lifecycle.ResetAll();
			SceneManager.ResetAll();
			Assets.ClearCache();
			Time.ResetClock();
			Random.ResetSequence();
		}

		// The URL with its scheme, host and port replaced by ServerBaseUrl.
		internal static string Rewrite(string url)
		{
			if (url == null)
				return null;
			int scheme = url.IndexOf("://", StringComparison.Ordinal);
			if (scheme < 0 || !(url.StartsWith("http", StringComparison.OrdinalIgnoreCase)))
				return url;
			int path = url.IndexOfAny(new char[] { '/', '?' }, scheme + 3);
			return ServerBaseUrl.TrimEnd('/') + (path < 0 ? "/" : url.Substring(path));
		}
	}
}
