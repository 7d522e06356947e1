// Stand-in for Unity (UnityEngine.UI): Graphic, the base of the drawn UI elements; they hold color and raycast settings.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		public Color color { get; set; } = Color.white;
		public bool raycastTarget { get; set; } = true;

		public RectTransform rectTransform { get { return transform as RectTransform; } }

		// Unity fades the CanvasRenderer (nothing draws here), not the color the scripts read.
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { }
	}
}
