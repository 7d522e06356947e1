// Stand-in for Unity (UnityEngine.UI): ScrollRect, holding its content and scroll settings; nothing scrolls by itself.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ScrollRect : UIBehaviour
	{
		public enum MovementType { Unrestricted = 0, Elastic = 1, Clamped = 2 }

		RectTransform m_Content;
		float m_VerticalNormalizedPosition;

		public RectTransform content
		{
			get
			{
				if (m_Content == null)
					m_Content = (RectTransform)UIParts.Child<RectTransform>(this, "Content");
				return m_Content;
			}
			set { m_Content = value; }
		}

		public bool horizontal { get; set; } = true;
		public bool vertical { get; set; } = true;
		public MovementType movementType { get; set; } = MovementType.Elastic;
		public float elasticity { get; set; } = 0.1f;
		public bool inertia { get; set; } = true;
		public Vector2 velocity { get; set; }

		/// <summary>
		/// This value is only stored. In Unity, reading it reflects the content's position and
		/// setting it moves the content, but this stub never touches the content.
		/// </summary>
		public float verticalNormalizedPosition
		{
			get { return m_VerticalNormalizedPosition; }
			set { m_VerticalNormalizedPosition = Mathf.Clamp01(value); }
		}

		public void StopMovement() { velocity = Vector2.zero; }
	}
}
