// Stand-in for Unity (UnityEngine): UnityEngine.SceneManagement, scenes built from what EngineHost.RegisterScene registered, loaded at the end of a frame.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene
	{
		internal int m_Handle;
		internal string m_Name;

		public string name { get { return m_Name; } }

		internal GameObject[] GetRootGameObjects()
		{
			List<GameObject> roots = new List<GameObject>();
			foreach (GameObject go in Registry.Live())
				if (go.transform.parent == null && go.m_Scene.m_Handle == m_Handle)
					roots.Add(go);
			return roots.ToArray();
		}

		public static bool operator ==(Scene a, Scene b) { return a.m_Handle == b.m_Handle; }
		public static bool operator !=(Scene a, Scene b) { return a.m_Handle != b.m_Handle; }
		public override bool Equals(object other) { return other is Scene && ((Scene)other).m_Handle == m_Handle; }
		public override int GetHashCode() { return m_Handle; }
	}

	public static class SceneManager
	{
		sealed class Load
		{
			internal string Name;
			internal LoadSceneMode Mode;
			internal AsyncOperation Operation;
			internal bool Unload;
		}

		static int s_NextHandle = 1;
		static Scene s_Active = NewScene("");
		internal static Scene s_DontDestroyScene = NewScene("DontDestroyOnLoad");
		static readonly List<Scene> s_Loaded = new List<Scene> { s_Active };
		static readonly List<Load> s_Pending = new List<Load>();

		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

		static Scene NewScene(string name)
		{
			return new Scene { m_Handle = s_NextHandle++, m_Name = name };
		}

		public static Scene GetActiveScene() { return s_Active; }

		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
		public static void LoadScene(int sceneBuildIndex) { LoadScene(EngineHost.SceneName(sceneBuildIndex), LoadSceneMode.Single); }
		public static void LoadScene(string sceneName, LoadSceneMode mode) { Queue(sceneName, mode, false); }

		public static AsyncOperation LoadSceneAsync(string sceneName) { return Queue(sceneName, LoadSceneMode.Single, false); }
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return Queue(EngineHost.SceneName(sceneBuildIndex), LoadSceneMode.Single, false); }

		public static AsyncOperation UnloadSceneAsync(string sceneName) { return Queue(sceneName, LoadSceneMode.Additive, true); }

		static AsyncOperation Queue(string name, LoadSceneMode mode, bool unload)
		{
			Load load = new Load { Name = name ?? "", Mode = mode, Operation = new AsyncOperation(), Unload = unload };
			// Progress is 0.9 from the start here; in Unity it climbs from 0 while the scene loads
			// and stops at 0.9 while activation is held back.
			load.Operation.SetProgress(0.9f);
			s_Pending.Add(load);
			return load.Operation;
		}

		// Carries out the loads asked for during the frame (an async load waits while allowSceneActivation is false).
		internal static void Pass()
		{
			foreach (Load load in s_Pending.ToArray())
			{
				if (!load.Operation.allowSceneActivation)
					continue;
				s_Pending.Remove(load);
				if (load.Unload)
					UnloadNow(load.Name);
				else
					LoadNow(load.Name, load.Mode);
				load.Operation.Complete();
			}
		}

		static void LoadNow(string name, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single)
			{
				Lifecycle.DestroyAll(true);
				s_Loaded.Clear();
			}
			Scene scene = NewScene(name);
			s_Loaded.Add(scene);
			Scene previous = s_Active;
			s_Active = scene;
			Action build = EngineHost.SceneBuilder(name);
			// An unregistered name still loads here, as an empty scene, and in Single mode the old
			// objects are already destroyed by then; Unity logs an error and loads nothing.
			if (build == null)
				Debug.LogWarning("Scene '" + name + "' is not registered (EngineHost.RegisterScene); it loads empty.");
			else
			{
				try
				{
					Lifecycle.BuildScene(() => Placeholders.AsLoading(build));
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
			if (mode == LoadSceneMode.Additive)
				s_Active = previous;
			else
				Time.s_LevelLoadTime = Time.s_Time;
			if (sceneLoaded != null)
				sceneLoaded(scene, mode);
		}

		static void UnloadNow(string name)
		{
			Scene scene = s_Loaded.Find(s => s.name == name);
			if (scene.m_Handle == 0)
				return;
			foreach (GameObject go in scene.GetRootGameObjects())
				Object.DestroyImmediate(go);
			s_Loaded.Remove(scene);
			// Unloading the last loaded scene leaves a new empty scene active here; Unity refuses
			// to unload the last loaded scene.
			if (s_Active == scene)
				s_Active = s_Loaded.Count > 0 ? s_Loaded[0] : NewScene("");
		}

		internal static void ResetAll()
		{
			s_Pending.Clear();
			s_Loaded.Clear();
			s_Active = NewScene("");
			s_Loaded.Add(s_Active);
		}
	}
}
