// Stand-in for the Virtual Controls Suite: the direction pad; its held directions are set by whoever drives input (the start, tests).
using UnityEngine;

public class VCDPadBase : MonoBehaviour
{
	public enum EDirection
	{
		None,
		Left,
		Right
	}

	/// <summary>The horizontal direction of the pad last pressed or released.</summary>
	public static EDirection eDirection = EDirection.None;

	/// <summary>The name GetInstance finds the pad by.</summary>
	public string vcName = "dpad";

	private bool left, right, up, down;

	public bool Left
	{
		get { return left; }
		set { left = value; UpdateDirection(); }
	}

	public bool Right
	{
		get { return right; }
		set { right = value; UpdateDirection(); }
	}

	public bool Up
	{
		get { return up; }
		set { up = value; }
	}

	public bool Down
	{
		get { return down; }
		set { down = value; }
	}

	/// <summary>Whether the pad is held that way; None means no direction is held.</summary>
	public bool Pressed(EDirection direction)
	{
		switch (direction)
		{
			case EDirection.Left:
				return left;
			case EDirection.Right:
				return right;
			default:
				return !left && !right && !up && !down;
		}
	}

	private void UpdateDirection()
	{
		eDirection = right ? EDirection.Right : left ? EDirection.Left : EDirection.None;
	}

	/// <summary>The live pad of that name, or null.</summary>
	public static VCDPadBase GetInstance(string vcName)
	{
		foreach (VCDPadBase pad in FindObjectsOfType<VCDPadBase>())
		{
			if (pad.vcName == vcName)
			{
				return pad;
			}
		}
		return null;
	}
}
