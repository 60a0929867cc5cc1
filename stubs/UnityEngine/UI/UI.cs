// Stand-in for the Unity engine (UnityEngine.UI): the UI components hold their state and raise their events.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;

		public RectTransform rectTransform
		{
			get { return transform as RectTransform; }
		}
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		/// <summary>
		/// Unity clamps this to 0 to 1; this field takes any value.
		/// </summary>
		public float fillAmount = 1;
	}

	public class Text : Graphic
	{
		public string text = "";
		public int fontSize = 14;
	}

	public class RawImage : Graphic
	{
		public Texture texture;
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		public ToggleEvent onValueChanged = new ToggleEvent();
		[SerializeField]
		bool m_IsOn;

		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value) return;
				m_IsOn = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float>
		{
		}

		public SliderEvent onValueChanged = new SliderEvent();
		public float minValue;
		public float maxValue = 1;
		[SerializeField]
		float m_Value;

		public float value
		{
			get { return m_Value; }
			set
			{
				float v = Mathf.Clamp(value, minValue, maxValue);
				if (m_Value == v) return;
				m_Value = v;
				onValueChanged.Invoke(v);
			}
		}
	}

	public class InputField : Selectable
	{
		public string text = "";
	}

	public class Scrollbar : Selectable
	{
		[SerializeField]
		float m_Value;

		// 0 to 1.
		public float value
		{
			get { return m_Value; }
			// Unlike Unity, setting the value raises no change event.
			set { m_Value = Mathf.Clamp01(value); }
		}
	}

	public class ScrollRect : MonoBehaviour
	{
		/// <summary>
		/// This is a plain field; unlike in Unity, setting it moves no content.
		/// </summary>
		public float verticalNormalizedPosition;
	}
}
