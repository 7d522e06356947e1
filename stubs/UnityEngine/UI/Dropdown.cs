// Stand-in for Unity (UnityEngine.UI): Dropdown, a list of options and the chosen index; a new value invokes onValueChanged.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Dropdown : Selectable
	{
		public class DropdownEvent : UnityEvent<int> { }

		[System.Serializable]
		public class OptionData
		{
			[SerializeField] string m_Text;

			public OptionData() { }
			public OptionData(string text) { m_Text = text; }

			public string text { get { return m_Text; } set { m_Text = value; } }
		}

		int m_Value;

		public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();
		public List<OptionData> options { get; set; } = new List<OptionData>();

		public int value
		{
			get { return m_Value; }
			set
			{
				if (value == m_Value || options.Count == 0)
					return;
				m_Value = Mathf.Clamp(value, 0, options.Count - 1);
				onValueChanged.Invoke(m_Value);
			}
		}

		// The option list is never shown here, so there is nothing to close.
		public void Hide() { }
	}
}
