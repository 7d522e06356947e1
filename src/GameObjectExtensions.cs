using UnityEngine;

public static class GameObjectExtensions
{
	/// <summary>
	/// True when the object exists and is itself set active.
	/// </summary>
	public static bool GetActive(this GameObject _obj)
	{
		return _obj != null && _obj.activeSelf;
	}
}
