/*
 * Gives the popup access to its text, to a visibility flag stored as canvas group alpha, and to
 * the rect used to measure its visible size.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupInfoViewMobile : RectTransformMonoBehaviour {
	[SerializeField]
	private CanvasGroup canvasGroup;
	[SerializeField]
	private Text text;
	[SerializeField]
	private RectTransform visibleArea;

	public string Text {
		get {
			return text.text;
		}
		set {
			text.text = TextFormatting.FormatGameText(value);
		}
	}

	public bool Visible {
		get {
			// Only an alpha of exactly 1 counts as visible.
			return canvasGroup.alpha == 1f;
		}
		set {
			canvasGroup.alpha = value ? 1f : 0f;
		}
	}

	public RectTransform VisibleArea {
		get {
			return visibleArea;
		}
	}
}
