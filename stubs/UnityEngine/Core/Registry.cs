// Stand-in for Unity (UnityEngine): the list of live scene objects and the searches over it and over hierarchies.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class Registry
	{
		// Every live GameObject of the loaded scenes (prefab assets are not here), in creation order.
		static readonly List<GameObject> s_Objects = new List<GameObject>();

		internal static void Add(GameObject go)
		{
			go.m_Scene = SceneManagement.SceneManager.GetActiveScene();
			s_Objects.Add(go);
		}

		// Every ScriptableObject made, until it is destroyed (FindObjectsOfType finds them as Unity does loaded assets).
		static readonly List<ScriptableObject> s_ScriptableObjects = new List<ScriptableObject>();

		internal static void AddScriptableObject(ScriptableObject so) { s_ScriptableObjects.Add(so); }

		internal static void Clear() { s_ScriptableObjects.Clear(); }

		internal static void Remove(GameObject go) { Search.RemoveRef(s_Objects, go); }

		internal static List<GameObject> Live() { return new List<GameObject>(s_Objects); }

		internal static IEnumerable<Object> Find(Type type)
		{
			s_ScriptableObjects.RemoveAll(so => so.m_Destroyed);
			foreach (ScriptableObject so in s_ScriptableObjects.ToArray())
				if (type.IsInstanceOfType(so))
					yield return so;
			if (type == typeof(GameObject))
			{
				foreach (GameObject go in Live())
					if (go.activeInHierarchy)
						yield return go;
				yield break;
			}
			foreach (GameObject go in Live())
			{
				if (!go.activeInHierarchy)
					continue;
				foreach (Component c in go.m_Components.ToArray())
				{
					if (type.IsInstanceOfType(c) && !c.m_Destroyed)
						yield return c;
				}
			}
		}

		internal static GameObject FindByPath(string path)
		{
			if (string.IsNullOrEmpty(path))
				return null;
			bool rooted = path[0] == '/';
			string[] parts = path.Trim('/').Split('/');
			string last = parts[parts.Length - 1];
			foreach (GameObject go in Live())
			{
				if (go.name != last || !go.activeInHierarchy)
					continue;
				Transform t = go.transform;
				bool ok = true;
				for (int i = parts.Length - 2; i >= 0 && ok; i--)
				{
					t = t.parent;
					ok = t != null && t.name == parts[i];
				}
				if (ok && (!rooted || t.parent == null))
					return go;
			}
			return null;
		}
	}

	internal static class Search
	{
		// Components of a type on a GameObject, optionally its descendants (depth first) or its ancestors.
		internal static List<Component> Components(GameObject go, Type type, bool children, bool parents, bool includeInactive)
		{
			List<Component> found = new List<Component>();
			if (children)
				AddTree(go, type, includeInactive, found);
			else if (parents)
			{
				for (Transform t = go.transform; t != null; t = t.parent)
					if (includeInactive || t.gameObject.activeInHierarchy)
						AddOwn(t.gameObject, type, found);
			}
			else
				AddOwn(go, type, found);
			return found;
		}

		static void AddTree(GameObject go, Type type, bool includeInactive, List<Component> found)
		{
			if (!includeInactive && !go.activeInHierarchy)
				return;
			AddOwn(go, type, found);
			foreach (Transform child in go.transform.m_Children.ToArray())
				AddTree(child.gameObject, type, includeInactive, found);
		}

		static void AddOwn(GameObject go, Type type, List<Component> found)
		{
			foreach (Component c in go.m_Components)
				if (type.IsInstanceOfType(c) && !c.m_Destroyed)
					found.Add(c);
		}

		// Removes an item by reference (a destroyed Object equals every other destroyed one).
		internal static void RemoveRef<T>(List<T> list, T item) where T : class
		{
			int i = list.FindIndex(x => ReferenceEquals(x, item));
			if (i >= 0)
				list.RemoveAt(i);
		}

		internal static Component First(List<Component> list) { return list.Count == 0 ? null : list[0]; }

		internal static T[] Cast<T>(List<Component> list)
		{
			T[] result = new T[list.Count];
			for (int i = 0; i < list.Count; i++)
				result[i] = (T)(object)list[i];
			return result;
		}

		// Every GameObject of a tree, parents before children.
		internal static List<GameObject> Tree(GameObject root)
		{
			List<GameObject> list = new List<GameObject>();
			AddTree(root, list);
			return list;
		}

		static void AddTree(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform child in go.transform.m_Children.ToArray())
				AddTree(child.gameObject, list);
		}
	}
}
