// Stand-in for Unity (UnityEngine): Object.Instantiate, copying an object tree with its components' serialized fields; references inside the tree point at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		const int MaxDepth = 10;
		static readonly Assembly s_StandIns = typeof(Object).Assembly;

		internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
		{
			if (ReferenceEquals(original, null) || original.m_Destroyed)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = Root(original);
			if (source == null)
				return CloneAsset(original);
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(source, map);
			copy.name = source.name + "(Clone)";
			if (parent != null)
			{
				copy.transform.SetParent(parent, false);
				// Only world position and rotation are carried over here; Unity's Instantiate with
				// worldPositionStays also adjusts the local scale so that the world scale is kept.
				if (worldPositionStays)
				{
					copy.transform.position = source.transform.position;
					copy.transform.rotation = source.transform.rotation;
				}
			}
			return Finish(original, source, copy, map);
		}

		internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
		{
			if (ReferenceEquals(original, null) || original.m_Destroyed)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = Root(original);
			if (source == null)
				return CloneAsset(original);
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(source, map);
			copy.name = source.name + "(Clone)";
			if (parent != null)
				copy.transform.SetParent(parent, false);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return Finish(original, source, copy, map);
		}

		static GameObject Root(Object original)
		{
			GameObject go = original as GameObject;
			if (go != null)
				return go;
			Component c = original as Component;
			return c == null ? null : c.gameObject;
		}

		// Copies the fields, then wakes the copies (Awake, OnEnable) when the new tree is active.
		static Object Finish(Object original, GameObject source, GameObject copy, Dictionary<Object, Object> map)
		{
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map, true, 0);
				if (pair.Key is Behaviour)
					((Behaviour)pair.Value).m_Enabled = ((Behaviour)pair.Key).m_Enabled;
			}
			List<GameObject> tree = Search.Tree(copy);
			foreach (GameObject g in tree)
				foreach (Component c in g.m_Components.ToArray())
					Lifecycle.Attach(c);
			return map[original];
		}

		// A new, unattached tree of GameObjects and components shaped like the source; the map links each source object to its copy.
		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name, false);
			copy.tag = source.tag;
			copy.m_Placeholder = source.m_Placeholder;
			copy.m_ActiveSelf = source.m_ActiveSelf;
			if (source.transform is RectTransform)
			{
				Lifecycle.AddComponent(copy, typeof(RectTransform));
				((RectTransform)copy.transform).CopyRectFrom((RectTransform)source.transform);
			}
			copy.transform.CopyLocalFrom(source.transform);
			map[source] = copy;
			map[source.transform] = copy.transform;
			for (int i = 1; i < source.m_Components.Count; i++)
			{
				Component c = source.m_Components[i];
				Component n = Lifecycle.NewComponent(c.GetType());
				n.m_GameObject = copy;
				copy.m_Components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in source.transform.m_Children)
			{
				GameObject childCopy = CopyTree(child.gameObject, map);
				childCopy.transform.m_Parent = copy.transform;
				copy.transform.m_Children.Add(childCopy.transform);
				childCopy.m_Scene = copy.m_Scene;
			}
			return copy;
		}

		// A copy of an asset (Sprite, Material, ScriptableObject...): same type, same fields.
		static Object CloneAsset(Object original)
		{
			Type type = original.GetType();
			Object copy;
			if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				copy = (Object)Activator.CreateInstance(type, true);
			else
				copy = (Object)RuntimeHelpers.GetUninitializedObject(type);
			CopyFields(original, copy, type, new Dictionary<Object, Object>(), true, 0);
			copy.name = original.name + "(Clone)";
			return copy;
		}

		// Copies fields from one object to another: all fields of stand-in types, the serialized fields of the game's types.
		static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map, bool engineObject, int depth)
		{
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				bool standIn = engineObject && t.Assembly == s_StandIns;
				foreach (FieldInfo f in t.GetFields(Flags))
				{
					if (f.IsStatic || f.IsLiteral)
						continue;
					if (!standIn && (!Placeholders.IsSerialized(f) || !IsCopied(f.FieldType)))
						continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
				}
			}
		}

		static bool IsCopied(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t))
				return true;
			if (t.IsArray)
				return t.GetArrayRank() == 1 && IsCopied(t.GetElementType());
			// A list of a [Serializable] class is kept as Unity keeps it, whatever the class's constructors.
			Type element = Placeholders.ListElement(t);
			if (element != null)
				return IsCopied(element) || element.IsSerializable;
			return Placeholders.IsPlainSerializable(t);
		}

		// Engine objects inside the tree become their copies; lists, arrays and [Serializable] or stand-in objects are copied deeply
		// (to a bounded depth, as Unity's serializer).
		static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null || value is string || value is Delegate || value.GetType().IsValueType || depth > MaxDepth)
				return value;
			Object o = value as Object;
			if (!ReferenceEquals(o, null))
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Type type = value.GetType();
			Array array = value as Array;
			if (array != null)
			{
				Array a = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					a.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
				return a;
			}
			if (Placeholders.ListElement(type) != null)
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
					list.Add(CopyValue(item, map, depth + 1));
				return list;
			}
			bool copyable = type.IsSerializable || type.Assembly == s_StandIns;
			if (copyable && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				object copy = Activator.CreateInstance(type, true);
				CopyFields(value, copy, type, map, false, depth + 1);
				return copy;
			}
			return value;
		}
	}
}
