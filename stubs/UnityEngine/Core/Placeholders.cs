// Stand-in for Unity (UnityEngine): what the deserializer of a scene or prefab would give a new component's serialized fields that nothing set,
// and the children and stand-in components that objects standing for unwritten scene or prefab data give on demand.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Placeholders
	{
		// Placeholders of placeholders get their own placeholders up to this depth; deeper ones keep null references.
		internal const int MaxObjectDepth = 2;
		// Nested [Serializable] plain classes are filled up to this depth (Unity stops at a similar depth).
		const int MaxPlainDepth = 7;
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		[ThreadStatic] static int s_Depth;
		// Above zero while scene or prefab data is being "deserialized": the scene's build callback, a blank prefab being made.
		// Game code the engine calls meanwhile (Awake, OnEnable...) runs outside it (see Messages.Call), as at run time.
		[ThreadStatic] static int s_Loading;

		internal static bool Loading { get { return s_Loading > 0; } }

		// Runs an action as deserialization: new GameObjects are placeholders and new components get their serialized fields filled.
		internal static void AsLoading(Action action)
		{
			s_Loading++;
			try
			{
				action();
			}
			finally
			{
				s_Loading--;
			}
		}

		// Runs the game's code outside deserialization (returns the saved state for EndGameCode).
		internal static int BeginGameCode()
		{
			int saved = s_Loading;
			s_Loading = 0;
			return saved;
		}

		internal static void EndGameCode(int saved) { s_Loading = saved; }

		// A component type of the stand-ins that a placeholder object gives on demand (GetComponent) when it lacks one.
		internal static bool IsOnDemand(Type type)
		{
			return type.Assembly == s_StandIns && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract
				&& !type.IsGenericTypeDefinition && type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour);
		}

		// A placeholder object's component of a type, added blank when it lacks one of a stand-in type.
		internal static Component OnDemand(GameObject go, Type type, Component found)
		{
			if (found != null || !go.m_Placeholder || go.m_Destroyed || !IsOnDemand(type))
				return found;
			// An inactive object's own component, which a search over active objects skipped, is not added twice.
			Component own = go.OwnComponent(type);
			if (own != null)
				return own;
			Component added = null;
			AsLoading(() => added = go.AddComponent(type));
			return added;
		}

		// A placeholder object's child at an index past its children: blank placeholder children are added up to it.
		internal static void AddChildrenUpTo(Transform parent, int index)
		{
			GameObject go = parent.gameObject;
			if (go == null || !go.m_Placeholder || go.m_Destroyed)
				return;
			AsLoading(() =>
			{
				while (parent.m_Children.Count <= index)
				{
					int i = parent.m_Children.Count;
					NewChild(i == 0 ? "GameObject" : "GameObject (" + i + ")", parent);
				}
			});
		}

		// A placeholder object's child of a name it lacks (Transform.Find): a blank placeholder child of that name, or null.
		internal static Transform AddNamedChild(Transform parent, string name)
		{
			GameObject go = parent.gameObject;
			if (go == null || !go.m_Placeholder || go.m_Destroyed)
				return null;
			Transform child = null;
			AsLoading(() => child = NewChild(name, parent).transform);
			return child;
		}

		static readonly Assembly s_StandIns = typeof(Object).Assembly;

		// Is a field one Unity serializes: public or [SerializeField], not static, readonly or [NonSerialized].
		internal static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized)
				return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
		}

		internal static bool IsPlainSerializable(Type t)
		{
			return t.IsClass && !t.IsAbstract && t != typeof(string) && !typeof(Object).IsAssignableFrom(t)
				&& !typeof(Delegate).IsAssignableFrom(t) && t.IsSerializable && !t.IsGenericType
				&& t.GetConstructor(Flags & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null;
		}

		internal static Type ListElement(Type t)
		{
			return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
		}

		// Fills the unset serialized fields of a component of the game made while loading (stand-in components set up their own fields).
		internal static void Fill(Component c)
		{
			if (c.GetType().Assembly == s_StandIns)
				return;
			FillFields(c, c.GetType(), c.transform, 0);
		}

		internal static void FillPlainObject(object o, Transform owner, int plainDepth)
		{
			if (o.GetType().Assembly == s_StandIns)
				return;
			FillFields(o, o.GetType(), owner, plainDepth);
		}

		static void FillFields(object target, Type type, Transform owner, int plainDepth)
		{
			for (Type t = type; t != null && t.Assembly != s_StandIns; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(Flags))
				{
					if (!IsSerialized(f))
						continue;
					object value = f.GetValue(target);
					// A hidden field can't be set in the editor, so its engine object reference stays null.
					Transform fieldOwner = f.IsDefined(typeof(HideInInspector), false) ? null : owner;
					object filled = Blank(f.FieldType, f.Name, value, fieldOwner, plainDepth);
					if (!ReferenceEquals(filled, value))
						f.SetValue(target, filled);
				}
			}
		}

		static object Blank(Type type, string fieldName, object value, Transform owner, int plainDepth)
		{
			if (type == typeof(string))
				return value ?? "";
			if (typeof(Object).IsAssignableFrom(type))
			{
				if ((Object)value != null || owner == null)
					return value;
				return ForObjectField(type, fieldName, owner) ?? value;
			}
			if (value != null)
				return value;
			if (type.IsArray && type.GetArrayRank() == 1)
				return Array.CreateInstance(type.GetElementType(), 0);
			if (ListElement(type) != null)
				return Activator.CreateInstance(type);
			if (IsPlainSerializable(type) && plainDepth < MaxPlainDepth)
			{
				object o = Activator.CreateInstance(type, true);
				FillFields(o, type, owner, plainDepth + 1);
				return o;
			}
			return null;
		}

		// A blank object for a field of an engine object type: a child GameObject (carrying the component) or a blank asset.
		static Object ForObjectField(Type type, string fieldName, Transform owner)
		{
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				if (type.IsAbstract || type == typeof(Component) || type == typeof(Behaviour))
					return null;
				// A reference to a singleton script points at the live one (a second one would take over its static instance).
				if (IsSingleton(type))
					return Object.FindObjectOfType(type);
				if (s_Depth >= MaxObjectDepth)
					return null;
				s_Depth++;
				try
				{
					GameObject child = NewChild(fieldName, owner);
					if (type == typeof(GameObject))
						return child;
					// A UI component's object has a RectTransform.
					if (type == typeof(RectTransform) || typeof(EventSystems.UIBehaviour).IsAssignableFrom(type))
						child.AddComponent<RectTransform>();
					if (typeof(Transform).IsAssignableFrom(type))
						return child.transform;
					return child.AddComponent(type);
				}
				finally
				{
					s_Depth--;
				}
			}
			return BlankAsset(type, fieldName);
		}

		// A script class that keeps a static reference to an instance of itself (Instance, instance, Get...).
		static bool IsSingleton(Type type)
		{
			const BindingFlags statics = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null && t.Assembly != s_StandIns; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(statics))
					if (f.FieldType != typeof(object) && f.FieldType.IsAssignableFrom(type) && f.FieldType.Assembly != s_StandIns)
						return true;
				foreach (PropertyInfo p in t.GetProperties(statics))
					if (p.PropertyType != typeof(object) && p.PropertyType.IsAssignableFrom(type) && p.PropertyType.Assembly != s_StandIns)
						return true;
			}
			return false;
		}

		static GameObject NewChild(string name, Transform owner)
		{
			GameObject go = new GameObject(name, owner.gameObject.m_IsAsset);
			go.m_Placeholder = true;
			if (owner is RectTransform)
				go.AddComponent<RectTransform>();
			go.transform.SetParent(owner, false);
			return go;
		}

		// A blank asset (Sprite, Texture2D, AudioClip, Material...), named as asked.
		internal static Object BlankAsset(Type type, string name)
		{
			if (type == typeof(Object))
				return null;
			if (type.IsAbstract)
				type = ConcreteSubclass(type);
			if (type == null)
				return null;
			if (typeof(ScriptableObject).IsAssignableFrom(type))
			{
				ScriptableObject so = Lifecycle.CreateScriptableObject(type);
				so.name = name;
				return so;
			}
			Object o;
			if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				o = (Object)Activator.CreateInstance(type, true);
			else
				o = (Object)RuntimeHelpers.GetUninitializedObject(type);
			o.name = name;
			return o;
		}

		static Type ConcreteSubclass(Type type)
		{
			foreach (Type t in type.Assembly.GetTypes())
				if (!t.IsAbstract && type.IsAssignableFrom(t))
					return t;
			return null;
		}
	}
}
