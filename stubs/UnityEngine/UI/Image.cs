// Stand-in for Unity (UnityEngine.UI): Image and RawImage, holding the sprite or texture and how it is filled.
namespace UnityEngine.UI
{
	public class Image : Graphic
	{
		public enum Type { Simple = 0, Filled = 3 }
		public enum FillMethod { Horizontal = 0, Radial360 = 4 }
		public enum OriginHorizontal { Left = 0, Right = 1 }
		public enum Origin360 { Top = 2 }

		float m_FillAmount = 1f;

		// A scene's Image shows some sprite; without scene files it shows a blank one.
		public Sprite sprite { get; set; } = Sprite.Blank("");
		public Type type { get; set; }
		public FillMethod fillMethod { get; set; } = FillMethod.Radial360;
		public int fillOrigin { get; set; }
		public bool preserveAspect { get; set; }
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }

		public void SetNativeSize()
		{
			if (sprite != null && rectTransform != null)
				rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
		}
	}

	public class RawImage : Graphic
	{
		public Texture texture { get; set; }
	}
}
