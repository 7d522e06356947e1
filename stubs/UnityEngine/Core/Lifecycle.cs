// Stand-in for Unity (UnityEngine): the script lifecycle (Awake, OnEnable, Start, Update..., OnDisable, OnDestroy), adding and destroying.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Lifecycle
	{
		// The lifecycle methods a script type declares (private ones of base classes included), found once a type.
		sealed class Methods
		{
			internal MethodInfo Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy;
		}

		static readonly Dictionary<Type, Methods> s_Methods = new Dictionary<Type, Methods>();
		// Every MonoBehaviour of the live scene objects, in the order they were added.
		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<KeyValuePair<Object, float>> s_PendingDestroy = new List<KeyValuePair<Object, float>>();
		static readonly HashSet<GameObject> s_DontDestroy = new HashSet<GameObject>();

		static Methods MethodsOf(Type type)
		{
			Methods m;
			if (!s_Methods.TryGetValue(type, out m))
			{
				m = new Methods
				{
					Awake = Find(type, "Awake"),
					OnEnable = Find(type, "OnEnable"),
					Start = Find(type, "Start"),
					Update = Find(type, "Update"),
					LateUpdate = Find(type, "LateUpdate"),
					FixedUpdate = Find(type, "FixedUpdate"),
					OnDisable = Find(type, "OnDisable"),
					OnDestroy = Find(type, "OnDestroy"),
				};
				s_Methods[type] = m;
			}
			return m;
		}

		static MethodInfo Find(Type type, string name)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(flags))
					if (m.Name == name && m.GetParameters().Length == 0 && !m.IsGenericMethodDefinition && !m.IsAbstract)
						return m;
			}
			return null;
		}

		static object Run(MonoBehaviour mb, MethodInfo m)
		{
			return m == null ? null : Messages.Call(mb, m, null);
		}

		static bool IsLive(GameObject go) { return go != null && !go.m_IsAsset; }

		// AddComponent: creates the component, fills its unset serialized fields when it stands for scene or prefab data
		// (Placeholders.Loading; at run time only field initializers run), and wakes it if its object is active.
		internal static Component AddComponent(GameObject go, Type type)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
			{
				Debug.LogError("AddComponent: can't add a component of type " + (type == null ? "null" : type.Name));
				return null;
			}
			if (typeof(Transform).IsAssignableFrom(type))
			{
				if (type == typeof(RectTransform) && !(go.transform is RectTransform))
					ReplaceTransform(go);
				return go.transform;
			}
			// A placeholder keeps its transform when a UI part comes on demand (the game holds references to it).
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type t in new Type[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (t != null && go.OwnComponent(t) == null && !(t == typeof(RectTransform) && go.m_Placeholder))
						AddComponent(go, t);

			Component c = NewComponent(type);
			c.m_GameObject = go;
			go.m_Components.Add(c);
			if (Placeholders.Loading)
				Placeholders.Fill(c);
			Attach(c);
			return c;
		}

		// A new component object; a script with only constructors that take arguments is made without running one, as the engine makes it.
		internal static Component NewComponent(Type type)
		{
			if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				return (Component)Activator.CreateInstance(type, true);
			Component c = (Component)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
			if (c is Behaviour)
				((Behaviour)c).m_Enabled = true;
			return c;
		}

		// Makes a new component known to the frame loop and wakes it when its object is active.
		internal static void Attach(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || !IsLive(c.m_GameObject))
				return;
			s_Behaviours.Add(mb);
			if (c.m_GameObject.activeInHierarchy)
				Wake(mb);
		}

		static void ReplaceTransform(GameObject go)
		{
			Transform old = go.transform;
			RectTransform rt = new RectTransform { m_GameObject = go };
			rt.CopyLocalFrom(old);
			rt.m_Parent = old.m_Parent;
			if (old.m_Parent != null)
				old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
			foreach (Transform child in old.m_Children)
			{
				child.m_Parent = rt;
				rt.m_Children.Add(child);
			}
			old.m_Children.Clear();
			old.m_Destroyed = true;
			go.m_Components[0] = rt;
		}

		// While a scene is built, its scripts wake (Awake, OnEnable) once all its objects and their references are there.
		static List<MonoBehaviour> s_Waiting;

		internal static void BuildScene(Action build)
		{
			List<MonoBehaviour> outer = s_Waiting;
			List<MonoBehaviour> waiting = s_Waiting = new List<MonoBehaviour>();
			try
			{
				build();
			}
			finally
			{
				s_Waiting = outer;
				foreach (MonoBehaviour mb in waiting)
					if (!mb.m_Destroyed && mb.m_GameObject.activeInHierarchy)
						Wake(mb);
			}
		}

		// Awake (once), then OnEnable when the script is enabled.
		static void Wake(MonoBehaviour mb)
		{
			if (s_Waiting != null)
			{
				if (!s_Waiting.Contains(mb))
					s_Waiting.Add(mb);
				return;
			}
			Methods m = MethodsOf(mb.GetType());
			if (!mb.m_Awoken)
			{
				mb.m_Awoken = true;
				Run(mb, m.Awake);
			}
			if (mb.m_Enabled && !mb.m_OnEnableCalled && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy)
			{
				mb.m_OnEnableCalled = true;
				Run(mb, m.OnEnable);
			}
		}

		static void Sleep(MonoBehaviour mb)
		{
			if (!mb.m_OnEnableCalled)
				return;
			mb.m_OnEnableCalled = false;
			Run(mb, MethodsOf(mb.GetType()).OnDisable);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || !IsLive(mb.m_GameObject) || !mb.m_GameObject.activeInHierarchy || mb.m_Destroyed)
				return;
			if (mb.m_Enabled)
				Wake(mb);
			else
				Sleep(mb);
		}

		internal static void ActiveChanged(GameObject go, bool wasActive)
		{
			if (!IsLive(go))
				return;
			bool nowActive = go.activeInHierarchy;
			if (nowActive == wasActive)
				return;
			foreach (GameObject g in Search.Tree(go))
			{
				if (nowActive && !g.activeInHierarchy)
					continue;
				foreach (Component c in g.m_Components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.m_Destroyed)
						continue;
					if (nowActive)
						Wake(mb);
					else
					{
						Sleep(mb);
						Coroutines.StopAll(mb);
					}
				}
			}
		}

		internal static void ParentChanged(GameObject go, bool wasActive)
		{
			if (!IsLive(go))
				return;
			Transform root = go.transform.root;
			// Put under a prefab asset, an object is part of it: in no scene, found by no lookup, not run.
			if (root.gameObject.m_IsAsset)
			{
				foreach (GameObject g in Search.Tree(go))
				{
					foreach (Component c in g.m_Components)
						if (c is MonoBehaviour)
						{
							Sleep((MonoBehaviour)c);
							Coroutines.StopAll((MonoBehaviour)c);
							Search.RemoveRef(s_Behaviours, (MonoBehaviour)c);
							if (s_Waiting != null)
								Search.RemoveRef(s_Waiting, (MonoBehaviour)c);
						}
					Registry.Remove(g);
					g.m_IsAsset = true;
				}
				return;
			}
			bool keep = s_DontDestroy.Contains(root.gameObject);
			foreach (GameObject g in Search.Tree(go))
				g.m_Scene = keep ? SceneManagement.SceneManager.s_DontDestroyScene : root.gameObject.m_Scene;
			ActiveChanged(go, wasActive);
		}

		internal static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component)
				go = ((Component)target).gameObject;
			if (go == null || !IsLive(go))
				return;
			GameObject root = go.transform.root.gameObject;
			s_DontDestroy.Add(root);
			foreach (GameObject g in Search.Tree(root))
				g.m_Scene = SceneManagement.SceneManager.s_DontDestroyScene;
		}

		internal static ScriptableObject CreateScriptableObject(Type type)
		{
			if (type == null || type.IsAbstract)
				return null;
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			so.name = "";
			Placeholders.FillPlainObject(so, null, 0);
			MethodInfo awake = Find(type, "Awake");
			if (awake != null)
				Messages.Call(so, awake, null);
			MethodInfo onEnable = Find(type, "OnEnable");
			if (onEnable != null)
				Messages.Call(so, onEnable, null);
			return so;
		}

		// Start before the first Update, then the update passes over the scripts active at the pass's start.
		internal static void StartPass()
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
			{
				if (mb.m_Started || !mb.m_OnEnableCalled || mb.m_Destroyed)
					continue;
				mb.m_Started = true;
				object r = Run(mb, MethodsOf(mb.GetType()).Start);
				IEnumerator routine = r as IEnumerator;
				if (routine != null && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy)
					Coroutines.Start(mb, routine, null);
			}
		}

		internal static void UpdatePass(int which)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
			{
				if (!mb.m_Started || !mb.m_OnEnableCalled || mb.m_Destroyed)
					continue;
				Methods m = MethodsOf(mb.GetType());
				Run(mb, which == 0 ? m.FixedUpdate : which == 1 ? m.Update : m.LateUpdate);
			}
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			if (ReferenceEquals(obj, null) || obj.m_Destroyed)
				return;
			s_PendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		// Destroys what Destroy asked for, once its delay has passed (at the end of a frame).
		internal static void DestroyPass()
		{
			if (s_PendingDestroy.Count == 0)
				return;
			List<KeyValuePair<Object, float>> due = s_PendingDestroy.FindAll(p => p.Value <= Time.time);
			s_PendingDestroy.RemoveAll(p => p.Value <= Time.time);
			foreach (KeyValuePair<Object, float> p in due)
				DestroyNow(p.Key);
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.m_Destroyed)
				return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				DestroyGameObject(go);
				return;
			}
			Component c = obj as Component;
			if (c != null)
			{
				if (c is Transform)
				{
					Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
					return;
				}
				DestroyComponent(c);
				Search.RemoveRef(c.m_GameObject.m_Components, c);
				return;
			}
			obj.m_Destroyed = true;
			if (obj is ScriptableObject)
			{
				MethodInfo onDestroy = Find(obj.GetType(), "OnDestroy");
				if (onDestroy != null)
					Messages.Call(obj, onDestroy, null);
			}
		}

		static void DestroyGameObject(GameObject go)
		{
			List<GameObject> tree = Search.Tree(go);
			foreach (GameObject g in tree)
				foreach (Component c in g.m_Components.ToArray())
					if (c is MonoBehaviour)
						Sleep((MonoBehaviour)c);
			foreach (GameObject g in tree)
				foreach (Component c in g.m_Components.ToArray())
					DestroyComponent(c);
			Transform t = go.transform;
			if (t.m_Parent != null)
				Search.RemoveRef(t.m_Parent.m_Children, t);
			foreach (GameObject g in tree)
			{
				g.m_Destroyed = true;
				Registry.Remove(g);
				s_DontDestroy.Remove(g);
			}
		}

		static void DestroyComponent(Component c)
		{
			if (c.m_Destroyed)
				return;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				Sleep(mb);
				Coroutines.StopAll(mb);
				Invokes.Cancel(mb, null);
				c.m_Destroyed = true;
				Search.RemoveRef(s_Behaviours, mb);
				if (mb.m_Awoken)
					Run(mb, MethodsOf(mb.GetType()).OnDestroy);
				return;
			}
			c.m_Destroyed = true;
		}

		// Destroys every live object (for EngineHost.Reset and for loading a scene).
		internal static void DestroyAll(bool keepDontDestroy)
		{
			foreach (GameObject go in Registry.Live())
			{
				if (go.m_Destroyed || go.transform.m_Parent != null)
					continue;
				if (keepDontDestroy && s_DontDestroy.Contains(go))
					continue;
				DestroyGameObject(go);
			}
		}

		internal static void ResetAll()
		{
			DestroyAll(false);
			s_PendingDestroy.Clear();
			s_DontDestroy.Clear();
			s_Behaviours.Clear();
			Registry.Clear();
		}
	}
}
