/*
 * Runs the main menu and the pause flow. Start activates Google Play Games, may sign in, then
 * calls MM_Play on the next frame and deactivates this object. MM_Play goes either into the
 * tutorial or to a one-time difficulty setup, then shows the global map with a callback that loads
 * the map, places the ship and removes the menu background. MM_CallMenu opens the mobile settings
 * window, pauses through MM_ResumeOrPause and saves; unpausing restores the cursor lock mode. The
 * static flags and singletone are shared with other code, and the sign-in result is kept in player
 * prefs.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using System.Collections;

public class H_Menu : MonoBehaviour
{
    /// <summary>
    /// Player-prefs key for the outcome of the last social sign-in; Start reads it to decide
    /// whether to sign in again.
    /// </summary>
    const string LastGCLoginSuccessKey = "LastGCLoginSuccess";
    /// <summary>
    /// Has no backing field: each get and set goes straight to PlayerPrefsExtra.
    /// </summary>
    public bool LastGCLoginSuccess
    {
        get
        {
            return PlayerPrefsExtra.GetBool(LastGCLoginSuccessKey);
        }
        set
        {
            PlayerPrefsExtra.SetBool(LastGCLoginSuccessKey, value);
        }
    }

    public GameObject Tutorial_Shine;
    public GameObject Menu;
    public GameObject Profile;
    public GameObject Play_btn;
    public GameObject Resume_btn;
    public GameObject Tutor_btn;
    public GameObject Credits_btn;
    public GameObject DecorStart_img;
    public GameObject Decor1_img;
    public GameObject Decor2_img;
    public GameObject Decor3_img;
    public GameObject Decor4_img;
    public GameObject Decor5_img;
    public GameObject DecorEnd_img;
    public GameObject UserMainUI;
    public BaseWindow SettingsMobile;

    /// <summary>
    /// Static, so they last for the whole run; once WasAskTutor is true, Update keeps
    /// Tutorial_Shine hidden.
    /// </summary>
    public static bool WasAskTutor;
    public static bool WasAskDifficulty;
    public static H_Menu singletone = null;

    public void MM_CallMenu()
    {
        // Does nothing if the game is already paused, so the window is not pushed twice.
        if (H_Core.Pause == false)
        {
            //Меняем курсор на мышку если герой управляется мышью
            if (H_camera.CurCamera.Rot_By_MouseMove_lock_cursor == true)
            {
                // A mouse-driven camera keeps the cursor locked, so it is released here (confined
                // or free, per the settings toggle) and the menu can be clicked.
                if (H_Settings.singletone.LockCursorInWindow.isOn)
                {
                    Cursor.lockState = CursorLockMode.Confined;
                }
                else
                {
                    Cursor.lockState = CursorLockMode.None;
                }

                //Если на экранной клавиатуре отжали кнопку скрытия курсора, то показать его принудительно
                H_input.Show_Cursor();
            }

            SettingsMobile.Open();
            GUIWindowsController.Instance.Push(SettingsMobile);
            MM_ResumeOrPause(true);

            // Saves with every flag set each time the menu is opened.
            H_Core.GLOBAL_SAVE(true, true, true, true);
        }
    }

    public void MM_Play()
    {
        // Not run here: it is passed to ShowMap and runs after the player picks on the map.
        H_Core.H_delegate StartGame = () =>
        {
            MapLoader.singletone.LOAD_MAP(NewGlobalMap.CurrentMapNumber);

            T_Core.MyShip.transform.position = Vector3.zero; //Ставим корабль в начальное положение
            Play_btn.SetActive(false);
            H_Core.Main_Gameplay = true;

            H_InterfacePresetup.singletone.StarterUserUI.SetActive(true);
            H_InterfacePresetup.singletone.NewTutorial.SetActive(false);

            // The 122 degree heading is written both to the transform and to Ship_RotationCurr360
            // so the ship's own rotation value matches what is shown.
            T_Core.MyShip.transform.rotation = Quaternion.Euler(0, 122, 0);
            T_Core.MyShip.Ship_RotationCurr360 = 122;
            Destroy(GameObject.Find("_MainMenuBG"));
        };

        Action DiffChoice = () =>
        {
            // Runs only on the first Play of a session; it sets difficulty 1 and saves with no
            // prompt, and later calls go straight to the map.
            if (WasAskDifficulty == false)
            {
                WasAskDifficulty = true;
                H_Core.H_delegate DifficultyMediumButtonFunc = () =>
                {
                    H_Settings.singletone.SetDifficulty(1f);
                    H_Core.GLOBAL_SAVE(true);
                    NewGlobalMap.singletone.ShowMap(true, StartGame);
                };
                DifficultyMediumButtonFunc();
            }
            else
            {
                NewGlobalMap.singletone.ShowMap(true, StartGame);
            }
        };
        //Если тутор еще не был пройден, и это начало игры
        if (H_Core.isTutorEnabled == true && TUT.TUT_shooting == false)
        {
            // Marks the tutorial as offered, so Update hides the shine from now on.
            WasAskTutor = true;
            MM_PlayTutorial();
        }
        else
        {
            DiffChoice();
        }

        Tutorial_Shine.SetActive(false);
    }

    /// <summary>
    /// Resets all tutorial flags, the step and the town entry count, and saves. Before gameplay
    /// starts, it shows the map with a callback that turns the tutorial on and loads map 0. During
    /// gameplay it restarts through STRICT_LOAD, passing false while the tutorial is running and
    /// true otherwise.
    /// </summary>
    public void MM_PlayTutorial()
    {
        Tutorial_Shine.SetActive(false);
        TUT.TUT_shooting = false;
        TUT.TUT_team_main = false;
        TUT.TUT_team_toverna = false;
        TUT.TUT_team_upgrade = false;
        TUT.TUT_swimming = false;
        TUT.TUT_journal = false;
        TUT.TUT_market = false;
        TUT.step = 0;
        TownDetector.EnterCount = 0;

        H_Core.GLOBAL_SAVE(true);

        if (H_Core.Main_Gameplay == false)
        {
            H_Core.H_delegate StartGame = () =>
            {
                TUT.TUT_enabled = true;
                WasAskTutor = true;

                H_Core.GLOBAL_SAVE(true);
                H_Core.GLOBAL_LOAD(false, true, true, true);
                // The tutorial always uses map 0, whereas MM_Play uses
                // NewGlobalMap.CurrentMapNumber.
                MapLoader.singletone.LOAD_MAP(0);

                T_Core.MyShip.transform.position = Vector3.zero; //Ставим корабль в начальное положение
                Play_btn.SetActive(false);
                Resume_btn.SetActive(true);
                H_Core.Main_Gameplay = true;

                H_InterfacePresetup.singletone.StarterUserUI.SetActive(true);
                H_InterfacePresetup.singletone.NewTutorial.SetActive(true);

                T_Core.MyShip.transform.rotation = Quaternion.Euler(0, 122, 0);
                T_Core.MyShip.Ship_RotationCurr360 = 122;
                Destroy(GameObject.Find("_MainMenuBG"));
            };
            NewGlobalMap.singletone.ShowMap(true, StartGame);
        }

        else
        {
            //Если смотрят онбординг
            if (TUT.TUT_enabled)
            {
                //Перезапустить Туториал
                H_Core.STRICT_LOAD(false);

                H_InterfacePresetup.singletone.NewTutorial.SetActive(false);
            }
            //Если смотрят самостоятельное путешествие
            else
            {
                H_Core.STRICT_LOAD(true);
            }
        }
    }

    /// <summary>
    /// A ship with a MultiplayerName longer than one character means multiplayer, and then Pause is
    /// forced to false whatever set is. In single player, Pause takes set and every Cloth is
    /// disabled while paused. For example, set=true in single player gives Pause true and all cloth
    /// off.
    /// </summary>
    public void MM_ResumeOrPause(bool set)
    {
        //Если мультиплеер то не ставить игру на паузу
        bool multi = false;
        // Scans every ship with no early exit; one match is enough to count as multiplayer.
        for (int i = 0; i < Ship.ShipsArray.Length; i++)
        {
            if (Ship.ShipsArray[i].GetComponent<Ship>().MultiplayerName.Length > 1)
            {
                multi = true;
            }
        }

        if (multi == false)
        {
            H_Core.Pause = set;
            UnityEngine.Cloth cloth;
            var gmm = FindObjectsOfType(typeof(UnityEngine.Cloth));

            for (int i = 0; i < gmm.Length; i++)
            {
                cloth = (UnityEngine.Cloth)gmm[i];
                cloth.enabled = !set;
            }
        }
        else
        {
            H_Core.Pause = false;
        }

        // При снятии игры с паузы
        if (set == false)
        {
            // On unpause, a mouse-driven camera gets a hidden, locked cursor again; otherwise the
            // settings toggle picks confined or free.
            if (H_camera.CurCamera.Rot_By_MouseMove_lock_cursor == true)
            {
                H_input.Hide_Cursor();
                Cursor.lockState = CursorLockMode.Locked;
            }
            else
            {
                if (H_Settings.singletone.LockCursorInWindow.isOn)
                {
                    Cursor.lockState = CursorLockMode.Confined;
                }
                else
                {
                    Cursor.lockState = CursorLockMode.None;
                }
            }
        }
    }

    public void MM_Exit()
    {
        Application.Quit();
    }

    public void CloseCredits()
    {
        // Interaction is restored only while the game is paused.
        if (H_Core.Pause == true)
        {
            UserMainUI.GetComponent<CanvasGroup>().interactable = true;
        }
    }

    /// <summary>
    /// Registers the singleton and scales the menu by 1.1. When the tutorial is disabled, it hides
    /// the tutorial button and Decor5. It moves Credits into the tutorial button's place, widens
    /// Decor4 to 258 and puts DecorEnd 15 units below Decor5 to close the gap.
    /// </summary>
    void Awake()
    {
        singletone = this;

        transform.localScale = new Vector3(1.1f, 1.1f, 1);

        if (!H_Core.isTutorEnabled)
        {
            if (Tutor_btn)
            {
                Decor4_img.GetComponent<RectTransform>().sizeDelta = new Vector2(258, Decor4_img.GetComponent<RectTransform>().sizeDelta.y);
                DecorEnd_img.transform.position = new Vector3(DecorEnd_img.transform.position.x, Decor5_img.transform.position.y - 15, DecorEnd_img.transform.position.z);
                Credits_btn.transform.position = Tutor_btn.transform.position;
                Tutor_btn.SetActive(false);
                Decor5_img.SetActive(false);
            }
        }
    }


    private IEnumerator Start()
    {
        Debug.Log("GPGS CreateConfig");
        PlayGamesClientConfiguration ClientConfiguration = new PlayGamesClientConfiguration.Builder().Build();
        Debug.Log("GPGS Init");
        PlayGamesPlatform.InitializeInstance(ClientConfiguration);
        Debug.Log("GPGS Activate");
        // activate the Play Games platform. This will make it the default
        // implementation of Social.Active
        PlayGamesPlatform.Activate();

        // Signs in if the last attempt succeeded or if sign-in was never offered. On a first
        // launch the offer flag is false, so it tries; if that fails, the next launch sees both
        // conditions false and skips sign-in.
        if (LastGCLoginSuccess || !PlayerPrefsExtra.GetBool("WasGCLoginOffer"))
        {
            LoginInSocialNetwork();
            PlayerPrefsExtra.SetBool("WasGCLoginOffer", true);
        }

        // Yields one frame, so MM_Play runs on the next frame.
        yield return null;

        MM_Play();

        // The menu object is switched off as soon as play has been started.
        gameObject.SetActive(false);
    }

    void Update()
    {
        if (WasAskTutor && Tutorial_Shine.activeSelf)
        {
            Tutorial_Shine.SetActive(false);
        }
    }

    /// <summary>
    /// Authentication is asynchronous: the lambda stores the result, fills the profile name on
    /// success and passes the result to callback if one was given.
    /// </summary>
    public void LoginInSocialNetwork(Action<bool> callback = null)
    {
        Debug.Log("Social login");
        Social.localUser.Authenticate((bool success) =>
        {
            Debug.Log("Social login success " + success.ToString());
            LastGCLoginSuccess = success;
            if (success)
            {
                //Имя Игрока
                H_profile.singletone.PlayName.text = Social.localUser.userName;
            }
            if (callback != null)
            {
                callback(success);
            }
        });
    }
}
