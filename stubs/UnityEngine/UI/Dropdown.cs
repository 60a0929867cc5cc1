// Stand-in for the Unity engine (UnityEngine.UI): Dropdown, its options, the chosen one and the caption showing it.
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class Dropdown : Selectable
	{
		[System.Serializable]
		public class OptionData
		{
			public string text;
		}

		public List<OptionData> options = new List<OptionData>();
		public Text captionText;
		[SerializeField]
		int m_Value;

		// As Unity: kept within the options (unchanged while there are none) and shown in the caption.
		public int value
		{
			get { return m_Value; }
			set
			{
				if (value == m_Value || options.Count == 0) return;
				m_Value = Mathf.Clamp(value, 0, options.Count - 1);
				if (captionText != null) captionText.text = options[m_Value].text;
			}
		}
	}
}
