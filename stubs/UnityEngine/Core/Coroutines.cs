// Stand-in for Unity (UnityEngine): the coroutine scheduler and the Invoke timers, stepped by EngineHost.Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Coroutines
	{
		// What a coroutine waits for; the phase of the frame in which it is looked at again.
		internal enum Phase { Update, FixedUpdate, EndOfFrame }

		static readonly List<Coroutine> s_Running = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			// A null routine gives null here; Unity throws a NullReferenceException for it.
			if (routine == null)
				return null;
			if (owner.m_Destroyed || owner.m_GameObject.m_IsAsset || !owner.m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName };
			co.m_Stack.Push(routine);
			s_Running.Add(co);
			Step(co);
			return co;
		}

		internal static Coroutine StartByName(MonoBehaviour owner, string methodName, object value, bool hasValue)
		{
			MethodInfo m = Messages.Find(owner.GetType(), methodName, value);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
			return Start(owner, (IEnumerator)m.Invoke(owner, args), methodName);
		}

		internal static void Stop(MonoBehaviour owner, Coroutine co)
		{
			if (co != null && ReferenceEquals(co.m_Owner, owner))
				Finish(co);
		}

		internal static void Stop(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (Coroutine co in s_Running.ToArray())
				if (ReferenceEquals(co.m_Owner, owner) && co.m_Routine == routine)
					Finish(co);
		}

		internal static void Stop(MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine co in s_Running.ToArray())
				if (ReferenceEquals(co.m_Owner, owner) && co.m_MethodName == methodName)
					Finish(co);
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine co in s_Running.ToArray())
				if (ReferenceEquals(co.m_Owner, owner))
					Finish(co);
		}

		internal static void StopEverything()
		{
			foreach (Coroutine co in s_Running.ToArray())
				Finish(co);
		}

		static void Finish(Coroutine co)
		{
			co.m_Done = true;
			co.m_Stack.Clear();
			s_Running.Remove(co);
		}

		// Resumes every coroutine whose wait is over and that is looked at in this phase.
		internal static void Pass(Phase phase)
		{
			foreach (Coroutine co in s_Running.ToArray())
			{
				if (co.m_Done)
					continue;
				if (co.m_Owner.m_Destroyed || !co.m_Owner.m_GameObject.activeInHierarchy)
				{
					Finish(co);
					continue;
				}
				if (Ready(co, phase))
					Step(co);
			}
		}

		static bool Ready(Coroutine co, Phase phase)
		{
			object w = co.m_Wait;
			if (w is WaitForFixedUpdate)
				return phase == Phase.FixedUpdate;
			if (w is WaitForEndOfFrame)
				return phase == Phase.EndOfFrame && co.m_WaitFrame <= Time.frameCount;
			if (phase != Phase.Update)
				return false;
			if (w is WaitForSeconds)
				return Time.s_Time >= co.m_WaitTime - 1e-5;
			if (w is Coroutine)
				return ((Coroutine)w).m_Done;
			if (w is AsyncOperation)
				return ((AsyncOperation)w).isDone;
			return Time.frameCount > co.m_WaitFrame;
		}

		// As in Unity, a coroutine that waits for another one goes on in the frame that one ends.
		static void WakeWaiters(Coroutine done)
		{
			foreach (Coroutine co in s_Running.ToArray())
				if (!co.m_Done && ReferenceEquals(co.m_Wait, done) && !co.m_Owner.m_Destroyed && co.m_Owner.m_GameObject.activeInHierarchy)
					Step(co);
		}

		// Runs the coroutine until it yields something to wait for, or ends; nested IEnumerators run on top of it.
		static void Step(Coroutine co)
		{
			while (!co.m_Done)
			{
				IEnumerator top = co.m_Stack.Peek();
				bool more;
				int loading = Placeholders.BeginGameCode();
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Finish(co);
					return;
				}
				finally
				{
					Placeholders.EndGameCode(loading);
				}
				if (co.m_Done)
					return;
				if (!more)
				{
					co.m_Stack.Pop();
					if (co.m_Stack.Count == 0)
					{
						Finish(co);
						WakeWaiters(co);
						return;
					}
					continue;
				}
				object y = top.Current;
				IEnumerator nested = y as IEnumerator;
				if (nested != null)
				{
					co.m_Stack.Push(nested);
					continue;
				}
				Coroutine started = y as Coroutine;
				if (started != null && started.m_Done)
					continue;
				co.m_Wait = y;
				co.m_WaitFrame = Time.frameCount;
				WaitForSeconds ws = y as WaitForSeconds;
				if (ws != null)
					co.m_WaitTime = Time.s_Time + ws.m_Seconds;
				return;
			}
		}
	}

	internal static class Invokes
	{
		sealed class Entry
		{
			internal MonoBehaviour Owner;
			internal string Method;
			internal float Time;
			internal float Rate;
		}

		static readonly List<Entry> s_Entries = new List<Entry>();

		internal static void Add(MonoBehaviour owner, string methodName, float time, float repeatRate)
		{
			s_Entries.Add(new Entry { Owner = owner, Method = methodName, Time = UnityEngine.Time.time + time, Rate = repeatRate });
		}

		internal static void Cancel(MonoBehaviour owner, string methodName)
		{
			s_Entries.RemoveAll(e => ReferenceEquals(e.Owner, owner) && (methodName == null || e.Method == methodName));
		}

		internal static bool IsInvoking(MonoBehaviour owner, string methodName)
		{
			return s_Entries.Exists(e => ReferenceEquals(e.Owner, owner) && (methodName == null || e.Method == methodName));
		}

		internal static void Clear() { s_Entries.Clear(); }

		internal static void Pass()
		{
			foreach (Entry e in s_Entries.ToArray())
			{
				if (!s_Entries.Contains(e) || e.Time > UnityEngine.Time.time)
					continue;
				if (e.Owner.m_Destroyed)
				{
					s_Entries.Remove(e);
					continue;
				}
				if (e.Rate > 0f)
					e.Time += e.Rate;
				else
					s_Entries.Remove(e);
				// A method with one parameter is called here with null for that parameter; Unity's
				// Invoke calls only methods that take no parameters.
				MethodInfo m = Messages.Find(e.Owner.GetType(), e.Method, null);
				if (m == null)
					Debug.LogError("Trying to Invoke method: " + e.Owner.GetType().Name + "." + e.Method + " couldn't be called.");
				else
					Messages.Call(e.Owner, m, m.GetParameters().Length == 0 ? null : new object[] { null });
			}
		}
	}
}
