// Stand-in for Unity (UnityEngine): Input without a device: no key is pressed; a finger touches only where the host taps
// (EngineHost.Touch: one touch that begins in the next frame, reported as the mouse's left button too, as on a phone).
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
		// The host's touch for the frame that runs next (EngineHost.Touch), null when no finger is down.
		internal static Vector2? s_Touch;

		public static Vector3 mousePosition { get { return s_Touch.HasValue ? (Vector3)s_Touch.Value : Vector3.zero; } }
		public static int touchCount { get { return s_Touch.HasValue ? 1 : 0; } }

		public static bool GetKey(KeyCode key) { return false; }
		public static bool GetKeyDown(KeyCode key) { return false; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_Touch.HasValue; }
		public static bool GetMouseButtonUp(int button) { return false; }

		public static Touch GetTouch(int index)
		{
			if (index != 0 || !s_Touch.HasValue)
				throw new System.ArgumentException("Index out of bounds.");
			return new Touch { position = s_Touch.Value, phase = TouchPhase.Began };
		}
	}

	public enum TouchScreenKeyboardType { Default = 0 }

	// The on-screen keyboard: opened with its text, it stays open until the host types a text into it (a start's set line),
	// which finishes it (done), as the player's done key would.
	public class TouchScreenKeyboard
	{
		string m_Text;

		TouchScreenKeyboard(string text)
		{
			m_Text = text ?? "";
			active = true;
		}

		public string text
		{
			get { return m_Text; }
			set
			{
				m_Text = value;
				done = true;
			}
		}
		public bool active { get; set; }
		public bool done { get; private set; }

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType) { return new TouchScreenKeyboard(text); }
	}
}
