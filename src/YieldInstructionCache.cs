/*
 * Keeps single shared yield instruction objects, so that coroutines waiting repeatedly reuse them
 * instead of allocating new ones.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal static class YieldInstructionCache
{

	public static readonly UnityEngine.WaitForEndOfFrame WaitForEndOfFrame = new UnityEngine.WaitForEndOfFrame();
	public static readonly UnityEngine.WaitForFixedUpdate WaitForFixedUpdate = new UnityEngine.WaitForFixedUpdate();

	private class FloatComparer : IEqualityComparer<float>
	{
		bool IEqualityComparer<float>.Equals(float x, float y)
		{
			return x == y;
		}
		int IEqualityComparer<float>.GetHashCode(float obj)
		{
			return obj.GetHashCode();
		}
	}

	private static readonly Dictionary<float,WaitForSeconds> _timeInterval = new Dictionary<float, WaitForSeconds>(new FloatComparer());

	public static WaitForSeconds WaitForSeconds(float seconds)
	{
		WaitForSeconds wfs;
		// Durations are keyed by exact float equality, so 0.5f always returns one instance. Each
		// new duration adds an entry that is never removed.
		if (!_timeInterval.TryGetValue(seconds, out wfs))
			_timeInterval.Add(seconds, wfs = new WaitForSeconds(seconds));
		return wfs;
	}
}
