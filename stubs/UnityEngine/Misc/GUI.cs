// Stand-in for Unity (UnityEngine): the immediate-mode GUI (GUI, GUILayout, GUIStyle, GUIContent...); with no screen or pointer, no control is ever pressed.
namespace UnityEngine
{
	/// <summary>
	/// Event.current is one shared event whose type is always Layout, and control IDs count up
	/// without ever restarting, whereas Unity reports each real event and numbers controls anew in
	/// every GUI pass.
	/// </summary>
	public enum FocusType { Passive = 2 }
	public enum EventType { MouseUp = 1, Layout = 8 }

	public class Event
	{
		static readonly Event s_Current = new Event();

		public static Event current { get { return s_Current; } }
		public EventType type { get { return EventType.Layout; } }

		public EventType GetTypeForControl(int controlID) { return type; }
	}

	public static class GUIUtility
	{
		static int s_NextControlID = 1;

		public static int GetControlID(FocusType focus) { return s_NextControlID++; }
	}

	public class GUIContent
	{
		public GUIContent(string text) { this.text = text; }

		public static GUIContent none { get { return new GUIContent(""); } }
		public string text { get; set; }
	}

	public class RectOffset
	{
		public int left { get; set; }
		public int right { get; set; }
		public int top { get; set; }
		public int bottom { get; set; }
	}

	public class GUIStyleState
	{
		public Texture2D background { get; set; }
		public Color textColor { get; set; }
	}

	public class GUIStyle
	{
		public GUIStyleState normal { get; set; } = new GUIStyleState();
		public GUIStyleState hover { get; set; } = new GUIStyleState();
		public GUIStyleState onHover { get; set; } = new GUIStyleState();
		public RectOffset padding { get; set; } = new RectOffset();
		public Font font { get; set; }
		public int fontSize { get; set; }
		public bool richText { get; set; }
		public bool wordWrap { get; set; }

		// One line of the style's font size (a default 13 when unset) plus its padding.
		public float CalcHeight(GUIContent content, float width)
		{
			// Content and width are ignored, so wrapped text never adds lines as it would in
			// Unity.
			return (fontSize > 0 ? fontSize : 13) + padding.top + padding.bottom;
		}
	}

	public class GUISkin : ScriptableObject
	{
		public GUIStyle button { get; set; } = new GUIStyle();
	}

	public sealed class GUILayoutOption
	{
		internal GUILayoutOption() { }
	}

	public static class GUI
	{
		public static GUISkin skin { get; set; }
		public static int depth { get; set; }

		public static bool Button(Rect position, string text) { return false; }
		public static bool Button(Rect position, GUIContent content, string style) { return false; }
	}

	public static class GUILayout
	{
		public static void BeginArea(Rect screenRect, GUIContent content, string style) { }
		public static void EndArea() { }
		public static bool Button(string text, string style, params GUILayoutOption[] options) { return false; }
		public static int SelectionGrid(int selected, GUIContent[] contents, int xCount, GUIStyle style) { return selected; }
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
	}

	public sealed class GUIText : Behaviour
	{
		public int fontSize { get; set; }
		public string text { get; set; } = "";
	}
}
