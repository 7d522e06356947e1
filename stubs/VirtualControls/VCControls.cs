// Stand-in for the Virtual Controls Suite: the NGUI button and analog joystick.
using UnityEngine;

public class VCButtonNgui : MonoBehaviour
{
	/// <summary>The object shown while the button is up (a blank one with a SpriteRenderer when none is set).</summary>
	public GameObject upStateObject;

	private void Awake()
	{
		if (upStateObject == null)
		{
			upStateObject = new GameObject("upState");
			upStateObject.transform.SetParent(transform, false);
			upStateObject.AddComponent<SpriteRenderer>();
		}
	}
}

public class VCAnalogJoystickNgui : MonoBehaviour
{
}
