// Stand-in for Unity (UnityEngine): RectTransform, the Transform of UI elements; it holds anchors, pivot and size as values.
namespace UnityEngine
{
	public sealed class RectTransform : Transform
	{
		Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
		Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
		Vector2 m_SizeDelta = new Vector2(100f, 100f);
		Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

		internal RectTransform() { }

		public Vector2 anchorMin { get { return m_AnchorMin; } set { m_AnchorMin = value; } }
		public Vector2 anchorMax { get { return m_AnchorMax; } set { m_AnchorMax = value; } }
		public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
		public Vector2 pivot { get { return m_Pivot; } set { m_Pivot = value; } }

		/// <summary>
		/// Read straight from localPosition here; in Unity it is measured from the anchor reference
		/// point, so the two agree only when the anchors sit at the parent's pivot.
		/// </summary>
		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		public Vector2 offsetMin
		{
			get { return new Vector2(anchoredPosition.x - m_SizeDelta.x * m_Pivot.x, anchoredPosition.y - m_SizeDelta.y * m_Pivot.y); }
			set
			{
				Vector2 old = offsetMin;
				float dx = value.x - old.x;
				float dy = value.y - old.y;
				m_SizeDelta = new Vector2(m_SizeDelta.x - dx, m_SizeDelta.y - dy);
				anchoredPosition = new Vector2(anchoredPosition.x + dx * (1f - m_Pivot.x), anchoredPosition.y + dy * (1f - m_Pivot.y));
			}
		}

		public Vector2 offsetMax
		{
			get { return new Vector2(anchoredPosition.x + m_SizeDelta.x * (1f - m_Pivot.x), anchoredPosition.y + m_SizeDelta.y * (1f - m_Pivot.y)); }
			set
			{
				Vector2 old = offsetMax;
				float dx = value.x - old.x;
				float dy = value.y - old.y;
				m_SizeDelta = new Vector2(m_SizeDelta.x + dx, m_SizeDelta.y + dy);
				anchoredPosition = new Vector2(anchoredPosition.x + dx * m_Pivot.x, anchoredPosition.y + dy * m_Pivot.y);
			}
		}

		// The size of the rectangle: sizeDelta plus the part of the parent's size between the anchors.
		public Rect rect
		{
			get
			{
				Vector2 parentSize = new Vector2(0f, 0f);
				RectTransform p = parent as RectTransform;
				if (p != null)
					parentSize = new Vector2(p.rect.width, p.rect.height);
				float w = m_SizeDelta.x + parentSize.x * (m_AnchorMax.x - m_AnchorMin.x);
				float h = m_SizeDelta.y + parentSize.y * (m_AnchorMax.y - m_AnchorMin.y);
				return new Rect(-m_Pivot.x * w, -m_Pivot.y * h, w, h);
			}
		}

		internal void CopyRectFrom(RectTransform other)
		{
			m_AnchorMin = other.m_AnchorMin;
			m_AnchorMax = other.m_AnchorMax;
			m_SizeDelta = other.m_SizeDelta;
			m_Pivot = other.m_Pivot;
		}
	}
}
