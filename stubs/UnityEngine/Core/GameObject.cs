// Stand-in for Unity (UnityEngine): GameObject, a named node holding components, with activation and tags.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_IsAsset;
		// Stands for deserialized content (scene or prefab data that isn't written): it gives children and stand-in components on demand.
		internal bool m_Placeholder;
		internal Scene m_Scene;
		string m_Tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (Type t in components)
				AddComponent(t);
		}

		internal GameObject(string name, bool asset)
		{
			this.name = name;
			m_IsAsset = asset;
			m_Placeholder = Placeholders.Loading;
			if (!asset)
				Registry.Add(this);
			m_Components.Add(new Transform { m_GameObject = this });
		}

		public Transform transform { get { return (Transform)m_Components[0]; } }
		public GameObject gameObject { get { return this; } }

		public string tag
		{
			get { return m_Tag; }
			// Any string is taken as a tag here, and null or empty becomes "Untagged"; Unity
			// throws for a tag that is not defined in the Tag Manager.
			set { m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
		}

		public bool CompareTag(string tag) { return m_Tag == tag; }

		public bool activeSelf { get { return m_ActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				if (m_Destroyed || !m_ActiveSelf)
					return false;
				Transform p = transform.parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		public bool GetActive() { return m_ActiveSelf; }

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value || m_Destroyed)
				return;
			bool wasActive = activeInHierarchy;
			m_ActiveSelf = value;
			Lifecycle.ActiveChanged(this, wasActive);
		}

		public Component AddComponent(Type componentType) { return Lifecycle.AddComponent(this, componentType); }
		public T AddComponent<T>() where T : Component { return (T)Lifecycle.AddComponent(this, typeof(T)); }

		public Component GetComponent(Type type) { return Placeholders.OnDemand(this, type, OwnComponent(type)); }

		internal Component OwnComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (type.IsInstanceOfType(c) && !c.m_Destroyed)
					return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public T[] GetComponents<T>() { return Search.Cast<T>(Search.Components(this, typeof(T), false, false, true)); }

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)Placeholders.OnDemand(this, typeof(T), Search.First(Search.Components(this, typeof(T), true, false, includeInactive))); }
		public T[] GetComponentsInChildren<T>() { return Search.Cast<T>(Search.Components(this, typeof(T), true, false, false)); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Search.Cast<T>(Search.Components(this, typeof(T), true, false, includeInactive)); }

		public T GetComponentInParent<T>() { return (T)(object)Search.First(Search.Components(this, typeof(T), false, true, false)); }


		public static GameObject Find(string name) { return Registry.FindByPath(name); }
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		/// <summary>
		/// An undefined tag simply matches nothing here, where Unity throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Registry.Live())
				if (go.m_Tag == tag && go.activeInHierarchy)
					return go;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in Registry.Live())
				if (go.m_Tag == tag && go.activeInHierarchy)
					found.Add(go);
			return found.ToArray();
		}
	}
}
