// Stand-in for Unity (UnityEngine.UI): Text, a label holding its string and font settings; its preferred size is estimated from the characters.
using System.Text.RegularExpressions;

namespace UnityEngine.UI
{
	public class Text : Graphic
	{
		string m_Text = "";

		public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
		public Font font { get; set; } = Font.Blank("Arial");
		public int fontSize { get; set; } = 14;
		public FontStyle fontStyle { get; set; }
		public bool supportRichText { get; set; } = true;
		public bool resizeTextForBestFit { get; set; }
		public int resizeTextMinSize { get; set; } = 10;
		public int resizeTextMaxSize { get; set; } = 40;
		public HorizontalWrapMode horizontalOverflow { get; set; }
		public VerticalWrapMode verticalOverflow { get; set; }

		// No font is rasterized: a wide (CJK) character counts as one em, the others as half an em.
		static float Advance(char c, int size) { return c >= '\u2E80' ? size : size * 0.5f; }

		string Shown() { return supportRichText ? Regex.Replace(m_Text, "<[^>]*>", "") : m_Text; }

		public float preferredWidth
		{
			get
			{
				float widest = 0f;
				foreach (string line in Shown().Split('\n'))
				{
					float w = 0f;
					foreach (char c in line)
						w += Advance(c, fontSize);
					if (w > widest)
						widest = w;
				}
				return widest;
			}
		}

		public float preferredHeight
		{
			get
			{
				float width = rectTransform == null ? 0f : rectTransform.rect.width;
				int lines = 0;
				foreach (string line in Shown().Split('\n'))
				{
					lines++;
					if (horizontalOverflow != HorizontalWrapMode.Wrap || width <= 0f)
						continue;
					float w = 0f;
					foreach (char c in line)
					{
						float a = Advance(c, fontSize);
						if (w > 0f && w + a > width)
						{
							lines++;
							w = 0f;
						}
						w += a;
					}
				}
				return lines * fontSize;
			}
		}
	}
}
