// Stand-in for Unity (UnityEngine.UI): InputField, holding the typed text; setting text (cut to characterLimit) invokes onValueChanged and updates the label.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class InputField : Selectable
	{
		public class OnChangeEvent : UnityEvent<string> { }

		string m_Text = "";
		Text m_TextComponent;
		Graphic m_Placeholder;

		public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
		public int characterLimit { get; set; }

		public Text textComponent
		{
			get
			{
				if (m_TextComponent == null)
					m_TextComponent = UIParts.Child<Text>(this, "Text");
				return m_TextComponent;
			}
			set { m_TextComponent = value; }
		}

		public Graphic placeholder
		{
			get
			{
				if (m_Placeholder == null)
					m_Placeholder = UIParts.Child<Text>(this, "Placeholder");
				return m_Placeholder;
			}
			set { m_Placeholder = value; }
		}

		public string text
		{
			get { return m_Text; }
			set
			{
				string v = value ?? "";
				if (characterLimit > 0 && v.Length > characterLimit)
					v = v.Substring(0, characterLimit);
				if (v == m_Text)
					return;
				m_Text = v;
				textComponent.text = v;
				// Unlike Unity, this stub keeps newlines and tabs in the text even for a
				// single-line field, where Unity strips them.
				onValueChanged.Invoke(v);
			}
		}
	}
}
