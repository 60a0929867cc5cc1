/*
 * Holds the profile panel. Close is enabled only while the typed name has at least 3 characters.
 * With tutorials on, the first Close click ever hides the menu, starts the tutorial and stores a
 * PlayerPrefs flag so this happens once.
 */
using UnityEngine;
using UnityEngine.UI;
using Photon;
using ExitGames.Client.Photon;

public class H_profile : MonoBehaviour {
    public static H_profile singletone;
    public static string SENDPlayerName="-";
    public InputField PlayName;
    public Button Close;

    public void CheckCanClose(){
        Close.interactable=(PlayName.text.Length>=3);
    }

    void Awake(){
        singletone=this;
        if(H_Core.isTutorEnabled){
            Close.onClick.AddListener (() => {
                if(PlayerPrefsExtra.GetBool("WasAutoRunTutor",false)==false){
                    H_Menu.singletone.gameObject.SetActive(false);
                    H_Menu.singletone.MM_PlayTutorial();
                    PlayerPrefsExtra.SetBool("WasAutoRunTutor",true);
                }
            });
        }
    }
}
