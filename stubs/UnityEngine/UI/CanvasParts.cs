// Stand-in for Unity (UnityEngine.UI): the canvas helpers (CanvasScaler, GraphicRaycaster), layout (GridLayoutGroup, ContentSizeFitter) and effects (Outline); plain holders, nothing is laid out or drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(Canvas))]
	public class CanvasScaler : UIBehaviour
	{
	}

	[RequireComponent(typeof(Canvas))]
	public class GraphicRaycaster : UIBehaviour
	{
	}

	public class GridLayoutGroup : UIBehaviour
	{
		public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
	}

	public class ContentSizeFitter : UIBehaviour
	{
	}

	public class Outline : UIBehaviour
	{
		public Color effectColor { get; set; } = new Color(0f, 0f, 0f, 0.5f);
		public Vector2 effectDistance { get; set; } = new Vector2(1f, -1f);
	}
}
