// Stand-in for Unity (UnityEngine): calling a script's method by name (Invoke, StartCoroutine by name) and catching what it throws.
using System;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		internal static MethodInfo Find(Type type, string methodName, object value)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(Flags | BindingFlags.DeclaredOnly))
				{
					if (m.Name != methodName || m.IsGenericMethodDefinition)
						continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0)
						return m;
					if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
						return m;
				}
			}
			return null;
		}

		// Calls a script's method as the engine does: an exception is logged, not thrown to the caller.
		internal static object Call(Object target, MethodInfo m, object[] args)
		{
			int loading = Placeholders.BeginGameCode();
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			finally
			{
				Placeholders.EndGameCode(loading);
			}
			return null;
		}
	}
}
