// Stand-in for Unity (UnityEngine): JsonUtility, JSON of the fields Unity serializes (public or [SerializeField], of [Serializable] types), written and read by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Only ToJson and FromJson exist, since FromJsonOverwrite, which Unity has, is not provided.
	/// FromJson builds MonoBehaviour or ScriptableObject types through NewInstance, where Unity
	/// throws an ArgumentException for them.
	/// </summary>
	public static class JsonUtility
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		// Unity stops following nested serializable classes at this depth.
		const int MaxDepth = 10;

		public static string ToJson(object obj) { return ToJson(obj, false); }

		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null)
				return "";
			Type type = obj.GetType();
			if (type.IsPrimitive || type == typeof(string) || type.IsArray || ListElement(type) != null)
				return "{}";
			MemoryStream stream = new MemoryStream();
			JsonWriterOptions options = new JsonWriterOptions { Indented = prettyPrint, IndentSize = 4, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
			using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options))
				WriteObject(writer, obj, type, 0);
			return Encoding.UTF8.GetString(stream.ToArray());
		}

		public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrWhiteSpace(json))
				throw new ArgumentException("JSON parse error: The document is empty.");
			JsonDocument doc;
			try
			{
				doc = JsonDocument.Parse(json);
			}
			catch (JsonException e)
			{
				throw new ArgumentException("JSON parse error: " + e.Message);
			}
			using (doc)
			{
				if (doc.RootElement.ValueKind != JsonValueKind.Object)
					throw new ArgumentException("JSON must represent an object type.");
				return ReadObject(doc.RootElement, type, 0);
			}
		}

		// The fields Unity serializes, base class fields first.
		static List<FieldInfo> SerializedFields(Type type)
		{
			List<Type> chain = new List<Type>();
			for (Type t = type; t != null && t != typeof(object) && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
				chain.Insert(0, t);
			if (type.IsValueType && type.Assembly == typeof(Object).Assembly)
				chain.Add(type);
			List<FieldInfo> fields = new List<FieldInfo>();
			foreach (Type t in chain)
				foreach (FieldInfo f in t.GetFields(Flags))
					if (!f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false)
						&& (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType))
						fields.Add(f);
			return fields;
		}

		static bool IsSerializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
				return true;
			Type element = t.IsArray ? (t.GetArrayRank() == 1 ? t.GetElementType() : null) : ListElement(t);
			if (element != null)
				return !element.IsArray && ListElement(element) == null && IsSerializable(element);
			if (t.IsArray)
				return false;
			if (t.IsValueType && t.Assembly == typeof(Object).Assembly)
				return true;
			return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t)
				&& (t.Namespace == null || !t.Namespace.StartsWith("System", StringComparison.Ordinal));
		}

		static Type ListElement(Type t)
		{
			return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
		}

		static object NewInstance(Type type)
		{
			if (type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				return Activator.CreateInstance(type, true);
			return RuntimeHelpers.GetUninitializedObject(type);
		}

		static void WriteObject(Utf8JsonWriter w, object obj, Type type, int depth)
		{
			w.WriteStartObject();
			if (depth < MaxDepth)
			{
				foreach (FieldInfo f in SerializedFields(type))
				{
					w.WritePropertyName(f.Name);
					WriteValue(w, f.GetValue(obj), f.FieldType, depth);
				}
			}
			w.WriteEndObject();
		}

		static void WriteValue(Utf8JsonWriter w, object value, Type type, int depth)
		{
			if (type == typeof(string))
				w.WriteStringValue((string)value ?? "");
			else if (type == typeof(bool))
				w.WriteBooleanValue((bool)value);
			else if (type.IsEnum)
				w.WriteNumberValue(Convert.ToInt64(value));
			else if (type == typeof(float))
				w.WriteNumberValue((float)value);
			else if (type == typeof(double))
				w.WriteNumberValue((double)value);
			else if (type == typeof(ulong))
				w.WriteNumberValue((ulong)value);
			else if (type.IsPrimitive)
				w.WriteNumberValue(Convert.ToInt64(value));
			else if (typeof(Object).IsAssignableFrom(type))
			{
				Object o = (Object)value;
				w.WriteStartObject();
				w.WriteNumber("instanceID", o == null ? 0 : o.GetInstanceID());
				w.WriteEndObject();
			}
			else if (type.IsArray || ListElement(type) != null)
			{
				Type element = type.IsArray ? type.GetElementType() : ListElement(type);
				w.WriteStartArray();
				if (value != null)
					foreach (object item in (IEnumerable)value)
						WriteValue(w, item, element, depth);
				w.WriteEndArray();
			}
			else
				WriteObject(w, value ?? NewInstance(type), type, depth + 1);
		}

		static object ReadObject(JsonElement e, Type type, int depth)
		{
			object obj = NewInstance(type);
			if (depth >= MaxDepth)
				return obj;
			foreach (FieldInfo f in SerializedFields(type))
			{
				JsonElement v;
				if (e.TryGetProperty(f.Name, out v) && !typeof(Object).IsAssignableFrom(f.FieldType))
					f.SetValue(obj, ReadValue(v, f.FieldType, depth));
			}
			return obj;
		}

		static object ReadValue(JsonElement e, Type type, int depth)
		{
			if (type == typeof(string))
				return e.ValueKind == JsonValueKind.String ? e.GetString() : e.ValueKind == JsonValueKind.Null ? "" : e.GetRawText();
			if (type == typeof(bool))
				return e.ValueKind == JsonValueKind.True;
			if (type.IsEnum)
				return e.ValueKind == JsonValueKind.Number ? Enum.ToObject(type, e.GetInt64()) : Activator.CreateInstance(type);
			if (type.IsPrimitive)
			{
				if (e.ValueKind != JsonValueKind.Number)
					return Activator.CreateInstance(type);
				long l;
				if (type != typeof(float) && type != typeof(double) && e.TryGetInt64(out l))
					return Convert.ChangeType(l, type);
				return Convert.ChangeType(e.GetDouble(), type);
			}
			if (type.IsArray || ListElement(type) != null)
			{
				Type element = type.IsArray ? type.GetElementType() : ListElement(type);
				List<object> items = new List<object>();
				if (e.ValueKind == JsonValueKind.Array)
					foreach (JsonElement item in e.EnumerateArray())
						items.Add(ReadValue(item, element, depth));
				if (type.IsArray)
				{
					Array a = Array.CreateInstance(element, items.Count);
					for (int i = 0; i < items.Count; i++)
						a.SetValue(items[i], i);
					return a;
				}
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in items)
					list.Add(item);
				return list;
			}
			if (e.ValueKind != JsonValueKind.Object)
				return NewInstance(type);
			return ReadObject(e, type, depth + 1);
		}
	}
}
