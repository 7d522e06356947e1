// Stand-in for Unity (UnityEngine): MonoBehaviour, the base of the game's scripts: coroutines, Invoke and the lifecycle state.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken;
		internal bool m_Started;
		internal bool m_OnEnableCalled;

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Coroutines.Start(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return Coroutines.StartByName(this, methodName, null, false); }
		public Coroutine StartCoroutine(string methodName, object value) { return Coroutines.StartByName(this, methodName, value, true); }
		public void StopCoroutine(IEnumerator routine) { Coroutines.Stop(this, routine); }
		public void StopCoroutine(Coroutine routine) { Coroutines.Stop(this, routine); }
		public void StopCoroutine(string methodName) { Coroutines.Stop(this, methodName); }
		public void StopAllCoroutines() { Coroutines.StopAll(this); }

		public void Invoke(string methodName, float time) { Invokes.Add(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Invokes.Add(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Invokes.Cancel(this, null); }
		public void CancelInvoke(string methodName) { Invokes.Cancel(this, methodName); }
		public bool IsInvoking() { return Invokes.IsInvoking(this, null); }
		public bool IsInvoking(string methodName) { return Invokes.IsInvoking(this, methodName); }
	}

	public class ScriptableObject : Object
	{
		/// <summary>
		/// Creating one with new only registers it here; Unity also logs a warning that
		/// CreateInstance must be used instead.
		/// </summary>
		public ScriptableObject() { Registry.AddScriptableObject(this); }

		public static ScriptableObject CreateInstance(System.Type type) { return Lifecycle.CreateScriptableObject(type); }
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)Lifecycle.CreateScriptableObject(typeof(T)); }
	}
}
