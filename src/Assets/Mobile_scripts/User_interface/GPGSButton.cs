using UnityEngine;

public class GPGSButton : MonoBehaviour {
	[SerializeField]
	private GameObject loggedInIcon;

	void Start() {
		UpdateState();
	}

	public void UpdateState() {
		//set the state of the button appropriately based on the status of Social.localUser.authenticated
		if (Social.localUser.authenticated) {
			loggedInIcon.SetActive(true);
		} else {
			loggedInIcon.SetActive(false);
		}
	}

	//call this when the button is clicked to log the user in and out
	public void OnClick() {
		// Sign-out refreshes the icon straight away. Login refreshes it in the callback, whether
		// or not it succeeded.
		if (Social.localUser.authenticated) {
			GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
			UpdateState();
		} else {
			H_Menu.singletone.LoginInSocialNetwork((bool success) => {
				UpdateState();
			});
		}
	}
}
