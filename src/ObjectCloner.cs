/*
 * Makes deep copies of object graphs by reflection. Reference objects are copied member-wise, and
 * then their reference fields are cloned in turn. Primitives, enums, strings, decimals, engine
 * objects and delegates are returned as they are. One dictionary per Clone call maps each source
 * to its copy, so objects shared within the graph stay shared in the copy.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Deep copies of item data, so a blacksmith or preview slot can change its copy without
/// touching the inventory's item. Engine objects (sprites...) are shared, not copied.
/// </summary>
public static class ObjectCloner
{
	private const BindingFlags FIELD_FLAGS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	private static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

	public static T Clone<T>(T source)
	{
		// Keys are compared by reference, so two distinct objects that are Equals-equal still get
		// separate copies.
		return (T)CloneObject(source, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
	}

	private static object CloneObject(object source, Dictionary<object, object> copies)
	{
		if (source == null)
		{
			return null;
		}

		Type type = source.GetType();
		if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || source is UnityEngine.Object || source is Delegate)
		{
			return source;
		}

		object copy;
		if (copies.TryGetValue(source, out copy))
		{
			return copy;
		}

		Array sourceArray = source as Array;
		if (sourceArray != null && sourceArray.Rank == 1)
		{
			Array copyArray = (Array)sourceArray.Clone();
			copies[source] = copyArray;
			for (int i = 0; i < copyArray.Length; i++)
			{
				copyArray.SetValue(CloneObject(sourceArray.GetValue(i), copies), i);
			}
			return copyArray;
		}

		copy = memberwiseClone.Invoke(source, null);
		// The copy is registered before its fields are walked. A cycle back to source then gets
		// this copy instead of recursing forever: A→B→A copies to A'→B'→A'.
		copies[source] = copy;

		// DeclaredOnly combined with the base-type walk visits each level's own fields once,
		// private base fields included.
		for (Type t = type; t != null; t = t.BaseType)
		{
			foreach (FieldInfo field in t.GetFields(FIELD_FLAGS))
			{
				// Readonly fields keep the reference MemberwiseClone gave them.
				if (field.IsInitOnly || field.FieldType.IsPrimitive || field.FieldType.IsEnum || field.FieldType == typeof(string))
				{
					continue;
				}
				field.SetValue(copy, CloneObject(field.GetValue(source), copies));
			}
		}

		return copy;
	}
}
