/*
 * Runs a rating dialog that pauses the game and blocks the main UI while it is open, and keeps in
 * PlayerPrefs when it should next appear. Picking one to three stars offers a feedback mail; a
 * higher pick opens a fixed URL after one second and closes. Rating stores -1 as the show time,
 * which WasRate reads as done. Closing without rating moves the show time 900 (15 * 60) past the
 * current gameplay time.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateMeDialog : MonoBehaviour {
	private const string TimeToShowKey = "RateMeDialog.TimeToShow";

	[SerializeField]
	private Text titleText;
	[SerializeField]
	private CanvasGroup starsGroup;
	[SerializeField]
	private RectTransform buttonsPanel;
	private Toggle[] starToggles;

	public float TimeToShow {
		get {
			// With nothing saved, the default is 1200 (20 * 60).
			return PlayerPrefs.GetFloat(TimeToShowKey, 20 * 60);
		}
		set {
			PlayerPrefs.SetFloat(TimeToShowKey, value);
		}
	}

	public bool WasRate {
		get {
			return TimeToShow == -1;
		}
		set {
			if (value) {
				TimeToShow = -1;
			} else {
				TimeToShow = H_Core.MainGameplayTime;
			}
		}
	}

	private void OnEnable() {
		starToggles = starsGroup.GetComponentsInChildren<Toggle>();
		foreach (Toggle toggle in starToggles) {
			toggle.isOn = false;
		}
		starsGroup.interactable = true;
		buttonsPanel.gameObject.SetActive(false);
		NEW_UI_aditional.singletne.UI_user_main_ui_locker.gameObject.SetActive(true);
		// OnDisable removes this listener, so repeated opens do not stack handlers.
		NEW_UI_aditional.singletne.UI_user_main_ui_locker.onClick.AddListener(OnCloseButtonClick);
		titleText.text = H_Localization.GetTextLang("rateme_question");
		H_Menu.singletone.MM_ResumeOrPause(true);
	}

	private void OnDisable() {
		NEW_UI_aditional.singletne.UI_user_main_ui_locker.gameObject.SetActive(false);
		NEW_UI_aditional.singletne.UI_user_main_ui_locker.onClick.RemoveListener(OnCloseButtonClick);
		H_Menu.singletone.MM_ResumeOrPause(false);
		starToggles = new Toggle[] { };
		if (!WasRate) {
			TimeToShow = H_Core.MainGameplayTime + 15 * 60; //next show after 15 minutes
		}
	}

	public void OnStarToggleValueChanged(Toggle starToggle) {
		if (starsGroup.interactable && starToggle.isOn) {
			WasRate = true;
			starsGroup.interactable = false;
			int selectedStarIndex = starToggle.transform.GetSiblingIndex();
			// Also switches on every star before the chosen one, so a pick of the fourth star
			// lights stars one to four.
			for (int i = 0; i < selectedStarIndex; i++) {
				starToggles[i].isOn = true;
			}
			// Sibling indices 0 to 2 are the first three stars.
			if (selectedStarIndex >= 0 && selectedStarIndex <= 2) {
				buttonsPanel.gameObject.SetActive(true);
				titleText.text = H_Localization.GetTextLang("rateme_feedback_offer");
			} else {
				LeanTween.delayedCall(1f, () => {
					string Link = string.Empty;
					Link = "market://details?id=com.talrinix.game.tempest";
					if (!string.IsNullOrEmpty(Link)) {
						Application.OpenURL(Link);
					}
					OnCloseButtonClick();
				}).setUseEstimatedTime(true);
			}
		}
	}

	public void OnCloseButtonClick() {
		gameObject.SetActive(false);
	}

	public void OnWriteFeedbackButtonClick() {
		string email = "support@talrinix.com";
		string subject = MyEscapeURL("Tempest feedback");
		string body = string.Empty;
		Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
		OnCloseButtonClick();
	}

	private string MyEscapeURL(string url) {
		return WWW.EscapeURL(url).Replace("+", "%20");
	}
}
