/*
 * Shows a localized info popup when the pointer is held on this object for half a second, and
 * hides it on release. OnPointerDown schedules ShowPopup after a delay that ignores time scale.
 * OnPointerUp cancels that delay, hides any shown view and re-enables the object's Selectable.
 * ShowPopup builds the text and waits one frame for the view's layout. It then animates the view
 * from the object's center to the side set by position, shifting it along the other axis to keep
 * it on screen. The shared isDown flag makes a release before the delay ends show nothing.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Text;

public class PopupInfoMobile : RectTransformMonoBehaviour, IPointerDownHandler, IPointerUpHandler {
	public enum PopupPositions {
		Top = 0,
		Bottom = 1,
		Left = 2,
		Right = 3
	}

	/// <summary>
	/// Length of both the show and hide tweens.
	/// </summary>
	private const float AnimationTime = .25f;

	[SerializeField]
	private PopupPositions position;
	[SerializeField]
	private string[] textLocalizationKeys;

	private bool isDown;
	private PopupInfoViewMobile view;

	public string[] TextLocalizationKeys {
		get {
			return textLocalizationKeys;
		}
		set {
			textLocalizationKeys = value;
		}
	}

	protected override void Awake() {
		base.Awake();
	}

	public void OnPointerDown(PointerEventData eventData) {
		isDown = true;
		// The delayed call is tied to gameObject, so LeanTween.cancel(gameObject) on release
		// removes it if it has not fired yet.
		LeanTween.delayedCall(gameObject, .5f, () => StartCoroutine(ShowPopup())).setIgnoreTimeScale(true);
	}

	public void OnPointerUp(PointerEventData eventData) {
		if (isDown) {
			isDown = false;
			// The Selectable is switched on again one frame later, so the release that closes the
			// popup is not also handled by it as a click in the same frame.
			StartCoroutine(SetSelectableEnabled(true));
			HidePopup();
			LeanTween.cancel(gameObject);
		}
	}

	private IEnumerator SetSelectableEnabled(bool enabled) {
		Selectable selectable = GetComponent<Selectable>();
		if (selectable) {
			if (enabled) {
				yield return null;
			}
			selectable.enabled = enabled;
		}
	}

	private IEnumerator ShowPopup() {
		if (isDown) {
			StartCoroutine(SetSelectableEnabled(false));

			view = Instantiate(NEW_UI_aditional.singletne.PopupInfoViewMobilePrefab);
			StringBuilder textBuilder = new StringBuilder();
			for (int i = 0; i < textLocalizationKeys.Length; i++) {
				textBuilder.Append(H_Localization.GetTextLang(textLocalizationKeys[i]));
				// Keys are joined with a newline between them and none after the last, so two keys
				// give "A\nB".
				if (i < textLocalizationKeys.Length - 1) {
					textBuilder.Append('\n');
				}
			}
			view.Text = TextFormatting.FormatGameText(textBuilder.ToString());
			// Alpha 0 keeps the view unseen while the yielded frame lets its layout size it before
			// it is measured.
			view.Visible = false;
			view.transform.SetParent(NEW_UI_aditional.singletne.transform, false);

			float targetXPos = 0f, targetYPos = 0f;
			yield return null;

			Rect viewRect = view.VisibleArea.gameObject.GetWorldRect();
			Vector2 viewRectHalfSize = viewRect.size / 2f;
			view.Visible = true;
			// The view starts at scale zero on the object's center, so the tweens grow it outward
			// to its target.
			view.transform.localScale = Vector3.zero;
			Rect gameObjectRect = gameObject.GetWorldRect();
			Camera camera = H_UI_Resizer.singletone.CameraUI;
			view.transform.position = gameObjectRect.center;

			switch (position) {
			case PopupPositions.Top:
			case PopupPositions.Bottom:
				float calculatedMinXScreenPoint = camera.WorldToScreenPoint(new Vector2(gameObjectRect.center.x - viewRectHalfSize.x, 0)).x;
				// If the popup's left edge would fall off screen, it is pinned 10 world units
				// inside the left screen edge; the right edge is checked the same way against
				// Screen.width.
				if (calculatedMinXScreenPoint < 0f) {
					targetXPos = camera.ScreenToWorldPoint(Vector2.zero).x + viewRectHalfSize.x + 10f;
				} else {
					float calculatedMaxXScreenPoint = camera.WorldToScreenPoint(new Vector2(gameObjectRect.center.x + viewRectHalfSize.x, 0)).x;
					if (calculatedMaxXScreenPoint > Screen.width) {
						targetXPos = camera.ScreenToWorldPoint(new Vector2(Screen.width, 0)).x - viewRectHalfSize.x - 10f;
					} else {
						targetXPos = gameObjectRect.center.x;
					}
				}
				// The popup sits 10 units beyond the object's top or bottom edge, measured from
				// the popup's half height.
				targetYPos = position == PopupPositions.Top ? gameObjectRect.yMax + viewRectHalfSize.y + 10f : gameObjectRect.yMin - viewRectHalfSize.y - 10f;
				break;

			case PopupPositions.Left:
			case PopupPositions.Right:
				float calculatedMinYScreenPoint = camera.WorldToScreenPoint(new Vector2(0, gameObjectRect.center.y - viewRectHalfSize.y)).y;
				if (calculatedMinYScreenPoint < 0f) {
					targetYPos = camera.ScreenToWorldPoint(Vector2.zero).y + viewRectHalfSize.y + 10f;
				} else {
					float calculatedMaxYScreenPoint = camera.WorldToScreenPoint(new Vector2(0, gameObjectRect.center.y + viewRectHalfSize.y)).y;
					if (calculatedMaxYScreenPoint > Screen.height) {
						targetYPos = camera.ScreenToWorldPoint(new Vector2(0f, Screen.height)).y - viewRectHalfSize.y - 10f;
					} else {
						targetYPos = gameObjectRect.center.y;
					}
				}
				// The popup sits 10 units beyond the object's right or left edge, measured from
				// the popup's half width.
				targetXPos = position == PopupPositions.Right ? gameObjectRect.xMax + viewRectHalfSize.x + 10f : gameObjectRect.xMin - viewRectHalfSize.x - 10f;
				break;
			}

			Vector2 targetPosition = new Vector2(targetXPos, targetYPos);
			LeanTween.scale(view.gameObject, Vector3.one, AnimationTime).setIgnoreTimeScale(true);
			LeanTween.move(view.gameObject, targetPosition, AnimationTime).setIgnoreTimeScale(true);
		}
	}

	private void HidePopup() {
		if (view) {
			// Stops a show animation that is still running before starting the shrink back.
			LeanTween.cancel(view.gameObject);
			LeanTween.scale(view.gameObject, Vector3.zero, AnimationTime).setIgnoreTimeScale(true);
			// Shrinks the view back into the object's center and destroys it only when the tween
			// completes.
			LeanTween.move(view.gameObject, gameObject.GetWorldRect().center, AnimationTime).setIgnoreTimeScale(true).setOnComplete(() => {
				Destroy(view.gameObject);
			});
		}
	}
}
