// Stand-in for Unity (UnityEngine): Input without a device: no key or button is pressed, no finger touches, the mouse rests at zero.
namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Space = 32, Escape = 27, Alpha0 = 48, A = 97, E = 101, H = 104, M = 109,
		UpArrow = 273, RightArrow = 275, LeftArrow = 276
	}

	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static int touchCount { get { return 0; } }

		public static bool GetKey(KeyCode key) { return false; }
		public static bool GetKeyDown(KeyCode key) { return false; }
		public static bool GetMouseButtonDown(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }

		public static Touch GetTouch(int index) { throw new System.ArgumentException("Index out of bounds."); }
	}

	public enum TouchScreenKeyboardType { Default = 0 }

	// The on-screen keyboard: opened with its text, it stays open; with no one typing it is never done.
	public class TouchScreenKeyboard
	{
		TouchScreenKeyboard(string text)
		{
			this.text = text ?? "";
			active = true;
		}

		public string text { get; set; }
		public bool active { get; set; }
		public bool done { get { return false; } }

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType) { return new TouchScreenKeyboard(text); }
	}
}
