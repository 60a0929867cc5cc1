/*
 * Runs the scripted tutorial as a per-frame state machine: LateUpdate, while H_Core.Main_Gameplay
 * holds, dispatches on the static counter proc to show task and explanation text, steer a
 * shrinking highlight to the next control, spawn tutorial locations and enemy ships, and set the
 * static Lock_* flags that hold controls back. Most states advance by polling game state; states
 * that open a M_Event_ResultWin window leave proc on a value with no branch here, so the sequence
 * waits until proc is moved on elsewhere. Later sections, switched on by TUT_*_enabled flags, run
 * their own lessons on the shared step and timerANY. ExitTutorial releases the locks and destroys
 * what was spawned.
 */
using UnityEngine;
using UnityEngine.UI;
using System;


public class TUT : MonoBehaviour
{
    //########################################################
    public static bool signalpass = false;
    //########################################################
    
    //######################################################################
    public static int proc = 0;
    public const string WasAutoRunPrefsKey = "WasAutoRunTutor";

    public GameObject TutorData;
    public GameObject[] TutorDatas = new GameObject[] { };
    /// <summary>
    /// Images handed to the M_Event_ResultWin tutorial windows. LateUpdate reads indices 0 to 10
    /// and 12 to 14 (0–3 in the fight lesson, 4–7 in the crew lesson, 8–10 in swimming, 12–13 in
    /// the market lesson, 14 in the journal lesson), so the array needs at least 15 entries; a
    /// shorter array throws IndexOutOfRangeException on the frame that window is built.
    /// </summary>
    public Sprite[] TutorImages;

    /// <summary>
    /// Five hint lines shown in the cloned TutText during the non-visual2 fight lesson at proc
    /// 1130. They are picked with newtexts[(int)step], and that lesson only reads them at steps 0
    /// to 4, matching the five entries.
    /// </summary>
    private string[] newtexts = new string[] { 
        "Нажмите на подсвеченную кнопку, чтобы зафиксировать камеру на врага.", 
        "Поверните корабль так, чтоб навести поймать противника в прицел.", 
        "Вы можете выстрелить, когда корабль находится в зоне прицеливания.",
        "Перезарядка отображается на кнопке выстрела.", 
        "Дождитесь, пока иконка прицеливания не заполнится целиком. Тогда выстрел будет гораздо точнее." 
    };

    /// <summary>
    /// Cleared by ExitTutorial; the crew lesson sets it true when its team-screen window opens and
    /// false again when that part completes.
    /// </summary>
    public static bool TUT_enabled = false;
    /// <summary>
    /// Set true at proc 153 right before a save. Awake jumps to proc 111 only while this is false
    /// and newTUT is true, so once it is true a new start no longer skips ahead.
    /// </summary>
    public static bool TUT_shooting = false;
    /// <summary>
    /// Picks the newer variant at several points: Awake's jump to 111, the relabelling and
    /// immediate pass at 111, the closer spawn offsets at 112 and 113, the full control lock-down
    /// at 113, the whole proc 1130 lesson, and the journal-button re-anchoring in ExitTutorial.
    /// </summary>
    public static bool newTUT = true;
    /// <summary>
    /// Within the new tutorial, selects the camera-sweep fight lesson over the TutText hint lesson
    /// at 1130. It also makes 111 fire the fight bar immediately, pins the enemy beside the player
    /// at 113, places Location_tutor4 next to the ship at 151, and enables the timerANY countdown
    /// in the crew, town and market sections.
    /// </summary>
    public static bool newTUT_visual2 = true;
    /// <summary>
    /// Latch for the non-visual2 hint lesson: while true a highlight may start shrinking onto its
    /// target, and each shrink sets it false (or true, at steps 2 and 4) when it finishes. The
    /// countdown at the top of that lesson sets it back to true.
    /// </summary>
    public static bool nextStep = true;


    //####################
    public static bool TUT_team_enabled = false;
    /// <summary>
    /// Progress flags of the crew lesson, tested as an else-if chain: mail first, then the team
    /// screen, then the upgrade, then the tavern. A later part is only tried in frames where every
    /// earlier flag is true and the earlier parts' own conditions did not match.
    /// </summary>
    public static bool TUT_mail = false;
    public static bool TUT_team_main = false;
    public static bool TUT_team_toverna = false;
    public static bool TUT_team_upgrade = false;
    //######
    public static bool TUT_town_enabled = false;
    /// <summary>
    /// Set, with TUT_town_enabled cleared, once the map ship point arrives at JanettaTown.
    /// </summary>
    public static bool TUT_town_go = false;
    //######
    public static bool TUT_swimming_enabled = false;
    /// <summary>
    /// Set, with TUT_swimming_enabled cleared, when the swimming lesson reaches its step 8.
    /// </summary>
    public static bool TUT_swimming = false;
    //####
    public static bool TUT_journal_enabled = false;
    /// <summary>
    /// Set, with TUT_journal_enabled cleared, once the map ship point arrives at AmeliaTown.
    /// </summary>
    public static bool TUT_journal = false;
    //######
    public static bool TUT_market_enabled = false;
    public static bool TUT_market = false;
    //######
    public static bool TUT_battle_event = false;
    //######
    public static bool TUT_controls_enable = false;
    /// <summary>
    /// Shown at step 3 of the team-screen part of the crew lesson and hidden again at its step 5.
    /// </summary>
    public RectTransform TUT_hand_position;
    /// <summary>
    /// Shown while the swimming lesson waits for the camera's Rot_Z to fall strictly between 0 and
    /// 45.
    /// </summary>
    public GameObject TUT_hand_CameraMove;
    /// <summary>
    /// Container for copies of the control the player must press (TempObject, TempObject2), and
    /// sometimes the highlight itself. Each part that activates it also deactivates it, moves the
    /// highlight back under this object and destroys the copies once the control has been used.
    /// </summary>
    public GameObject TutorImportant;
    /// <summary>
    /// Copy of the control currently being pointed at. Every part creates it only while it is null
    /// and sets it back to null right after Destroy, so this field never holds more than one copy
    /// at a time.
    /// </summary>
    public static GameObject TempObject;
    /// <summary>
    /// Second copy, made only in the tavern part for Coord_Crewman_ActionBTN_1, and only when that
    /// button's parent is active.
    /// </summary>
    private GameObject TempObject2;
    /// <summary>
    /// Made non-interactable while the crew lesson parts run and interactable again when each part
    /// finishes.
    /// </summary>
    public GameObject BackBTN;
    public static bool TutPause = false;
    //####################



    public static float step = 0;

    /// <summary>
    /// Runtime copy of TaskWindow made at proc 113 for the new tutorial, parented to this object,
    /// enlarged 1.3 times in width and 1.2 in height, with font 32 and child 1 hidden. The hint
    /// lesson moves it next to each highlight, destroys it at its step 5, and ExitTutorial destroys
    /// it if it still exists.
    /// </summary>
    GameObject TutText;



    //##################################################################
    public void Highlight_Size(int number, int x, int y)
    {
        // Sets the sizeDelta of highlight 1 or 2; any other number does nothing, and an unassigned
        // highlight is skipped through UnityEngine.Object's boolean test. Callers use it to
        // animate a highlight closing in: start at 750, subtract 25 each frame while above a
        // threshold, then advance. With a threshold of 100, 26 frames bring it from 750 to 100 and
        // the 27th frame takes the else branch.
        if (number == 1 && ButtonHighlight)
        {
            ButtonHighlight.GetComponent<RectTransform>().sizeDelta = new Vector2(x, y);
        }
        if (number == 2 && ButtonHighlight2)
        {
            ButtonHighlight2.GetComponent<RectTransform>().sizeDelta = new Vector2(x, y);
        }
    }
    //##################################################################




















    //#####################
    [Space(10)]
    public GameObject CamAlignBtn;

    [Header("Окно текста")]
    public Text MenuTutorBtnTitle;
    /// <summary>
    /// Label and shadow of the menu tutorial button. proc 0 and 111 switch both to the
    /// Tutorial_exit key at scale 0.65 and ExitTutorial back to Tutorial at 0.9, each time also
    /// rewriting the LocaLink of their H_locaHolder components to the same key.
    /// </summary>
    public Text MenuTutorBtnTitleShadow;
    /// <summary>
    /// TaskWindow is shown by SetCurrentTask and hidden by SetNoCurrentTask. proc 126 mirrors its
    /// world x to negative, and proc 1261 and ExitTutorial mirror a negative x back to positive.
    /// </summary>
    [Space(10)]
    public GameObject TaskWindow;
    public Text TaskText;

    /// <summary>
    /// ExplWindow is filled by SetExplanation, which anchors it at y 40.5 or, when Upped, at y 150.
    /// </summary>
    [Header("Окно объяснения")]
    public GameObject ExplWindow;
    public Text ExplText;

    /// <summary>
    /// Screen markers: MapAddon1 and MapAddon3 show during the first island stage (39 to 43),
    /// MapAddon2 during the harbour stage (71 to 72), TeamAddon during the crew reshuffle (126 to
    /// 1261), and ShrapnelAddon while ammunition change is taught at 128.
    /// </summary>
    [Header("Точка Экрана")]
    public GameObject ShrapnelAddon;
    public GameObject TeamAddon;
    public GameObject MapAddon1;
    public GameObject MapAddon2;
    public GameObject MapAddon3;
    [Space(10)]
    public GameObject TeamSlide;
    /// <summary>
    /// TeamSlide is shown while hiring at proc 58 to 59 and TrumSlide while choosing a storage
    /// category at 76 to 77; ExitTutorial hides both.
    /// </summary>
    public GameObject TrumSlide;
    //####################




    [Space(10)]
    public GameObject ButtonHighlight;
    /// <summary>
    /// While ButtonHighlight is active, the last step of LateUpdate copies ButtonHighlightFallow's
    /// position onto it every frame, so assigning this field is how a state points the highlight at
    /// a control. Setting it to null, or to the highlight's own transform, leaves the highlight
    /// wherever it was last placed.
    /// </summary>
    public Transform ButtonHighlightFallow;
    /// <summary>
    /// Second highlight, positioned by direct assignment instead of a follow transform; used for
    /// the right steering area, the second tavern action button and alongside marker child 9.
    /// </summary>
    public GameObject ButtonHighlight2;
    public Transform ButtonHighlightFallow2;
    /// <summary>
    /// The journal lesson waits for this panel to become active before pointing at
    /// Coord_ShowOnMapToggle.
    /// </summary>
    public GameObject QuestDescription;

    //################################
    [Header("Координаты Кнопок")]
    public Transform Coord_skillWrite;
    /// <summary>
    /// Coord_SwitchMap is highlighted when the map has to be closed (task1_mob, task16_mob) and
    /// Coord_SwitchMap_fromWrld when it has to be opened (task14_mob); several states hide
    /// Coord_SwitchMap while the other one is in use.
    /// </summary>
    public Transform Coord_SwitchMap;
    public Transform Coord_SwitchMap_fromWrld;
    /// <summary>
    /// The stages that teach one config button hide every child of Lock_ShipConfig and then
    /// re-activate a single Coord_ transform such as this one.
    /// </summary>
    public Transform Coord_FracBtn;
    public Transform Coord_TeamBtn;
    public Transform Coord_TavernaBtn;
    public Transform Coord_Crewman_ActionBTN_0;
    public Transform Coord_Crewman_ActionBTN_1;
    public Transform Coord_Crewman_Upgrade;
    public Transform Coord_Skill;
    public Transform Coord_Artef;
    /// <summary>
    /// Every object in this array is activated at proc 104 together with Coord_Artef.
    /// </summary>
    public GameObject[] Coord_ArtefFX;
    public Transform Coord_Equipment;
    public Transform Coord_StoreBtn;
    public Transform Coord_MoveAll;
    public Transform Coord_LootBtn;
    public Transform Coord_AmunChange;
    public Transform Coord_ShowOnMapToggle;
    public Transform Coord_MARKET;
    public Transform Coord_FirstQuest;
    /// <summary>
    /// The mail part of the crew lesson copies this control into TutorImportant and ends when the
    /// original goes inactive.
    /// </summary>
    public Transform Coord_Mail;


    //################################
    public NewEvent LouisaIsland;
    /// <summary>
    /// Start replaces LouisaIsland with the NewEvent whose SaveIndex is 1106 and QuietHarbour with
    /// the one whose SaveIndex is 1302; if no event matches, the Inspector value stays. States 39
    /// to 43 and 69 to 79 read SCR[0].visualComponent of these events and its children 4 and 7.
    /// </summary>
    public NewEvent QuietHarbour;


    //################################
    public static bool Lock_MapMovement;
    /// <summary>
    /// Static lock flags written by the tutorial states and cleared by ExitTutorial. Inside this
    /// class only the ammunition change, Podzorka zoom, hire, speed-up, map exit, shoot, throw,
    /// sell, storage and back locks are enforced, in LateUpdate; the other flags are only set here.
    /// </summary>
    public static bool Lock_JournalCall;
    public static bool Lock_Artefacts;
    public static bool Lock_AmunitionChange;
    public static bool Lock_RMB_rot;
    public static bool Lock_zoom;
    public static bool Lock_firstPerson;
    public static bool Lock_Podzorka_zoom;
    /// <summary>
    /// Unlike the Lock_ flags this one permits rather than forbids; states where the player must
    /// sail by pointing set it true and clear it afterwards.
    /// </summary>
    public static bool Allow_PointSwim;
    public static bool Lock_RotationShip;
    public static bool Lock_shoot;
    /// <summary>
    /// Set in the new tutorial's lock-down at proc 113 and cleared by ExitTutorial.
    /// </summary>
    public static bool Lock_enemy_shoot;
    public static bool Lock_canonRot;
    public static bool Lock_fracChange;
    public static bool Lock_ControllParus;
    public static bool Lock_Back;
    public static bool Lock_MapExit;
    public static bool Lock_SpeedUp;
    public static bool Lock_hireSalag;
    public static bool Lock_SellBtn;
    public static bool Lock_ThrowBtn;
    public static bool Lock_StorageBtn;
    public static bool Lock_CameraOnMap;

    /// <summary>
    /// Buttons hidden by the last block of LateUpdate on every frame where Lock_StorageBtn,
    /// Lock_SellBtn or Lock_ThrowBtn is set; clearing the flag does not show them again by itself.
    /// </summary>
    [Space(10)]
    public GameObject Lock_ToStorageBUTTON;
    public GameObject Lock_SellBUTTON;
    public GameObject Lock_ThrowBUTTON;

    [Header("Pereocenka")]
    public GameObject Lock_MoveAllLeft;
    /// <summary>
    /// Move-all arrows whose Image raycastTarget is switched off to block clicks (proc 76, 81) and
    /// on to allow them (78, ExitTutorial).
    /// </summary>
    public GameObject Lock_MoveAllRight;
    /// <summary>
    /// Hidden at proc 0 and 113; later shown again with every child hidden so a single button can
    /// be re-enabled (47, 52, 75, 89, 97, 104, 138). ExitTutorial shows it with all children
    /// active.
    /// </summary>
    public GameObject Lock_ShipConfig;
    /// <summary>
    /// Hidden during lock-downs and shown at proc 33 for the faction choice and again in
    /// ExitTutorial.
    /// </summary>
    public GameObject Lock_FracFlagSelect2;
    /// <summary>
    /// Made non-interactable during lock-downs; ExitTutorial makes it interactable again.
    /// </summary>
    public GameObject Lock_Journ;
    /// <summary>
    /// Highlight target at proc 33, where the world faction change is taught.
    /// </summary>
    public GameObject Lock_FracChange_WRLD;


    [Header("Локации")]
    public GameObject Location_tutor1;
    /// <summary>
    /// Each Location_tutorN prefab has a matching _inited instance. Instances 1 and 2 are shifted
    /// by subtracting NewGlobalMap.OFFSET after Instantiate, 3 is left at its prefab position for
    /// the distance test at 111, and 4 is either shifted the same way or placed beside the ship.
    /// ExitTutorial destroys any instance still alive.
    /// </summary>
    GameObject Location_tutor1_inited;
    public GameObject Location_tutor2;
    GameObject Location_tutor2_inited;
    public GameObject Location_tutor3;
    GameObject Location_tutor3_inited;
    public GameObject Location_tutor4;
    GameObject Location_tutor4_inited;

    [Header("Корабли")]
    public Ship EnemyTrain;
    /// <summary>
    /// EnemyTrain is the ship spawned at proc 112 from the params whose ID is Пират_3 and
    /// EnemyOldGuy the one spawned at 124 from Пират_5; both are taken from T_Core.LastSpounedShip
    /// right after InitShipAsPlayer, and ExitTutorial destroys their GameObjects.
    /// </summary>
    public Ship EnemyOldGuy;

    /// <summary>
    /// Timer shared by every state and section. Waiting states count it up with Time.deltaTime and
    /// zero it when they advance; the new fight lesson and the later sections instead set it to a
    /// positive value and count it down. Because all of them share it, a state that does not zero
    /// it on entry starts from whatever value the previous one left.
    /// </summary>
    public static float timerANY;

    //************************
    int wasPiastres;

    /// <summary>
    /// Parents of the two town location objects, found in Start; the town and journal lessons
    /// measure the map ship point's 2D distance to their PointOnMap.mypos.
    /// </summary>
    public static GameObject JanettaTown;
    public static GameObject AmeliaTown;
    public GameObject Location_tutor_Janetta;
    public GameObject Location_tutor_Amelia;

    //################################

    public void GenFightIcon(bool allay, string title, float skiptime)
    {
        // Fills slot 0 of the Events fight bar as a one-entry bar. Both delegates are cleared
        // first, so a caller that wants a click action must assign FightBAR_Delegate[0] after this
        // call, as proc 111 and 1230 do.
        Events.Singletone.FightBAR_Delegate[0] = null;
        Events.Singletone.FightBAR_DelegateAuto[0] = null;
        int ENEMY_1 = 0;
        int ENEMY_2 = -1;

        // allay chooses the allied or the enemy colour set for the three skip bars; in both sets
        // skip2 receives the third colour and skip3 the second.
        if (allay) 
        {
            Events.Singletone.FightBAR_skip1[0].color = Events.Singletone.skipAllay1;
            Events.Singletone.FightBAR_skip2[0].color = Events.Singletone.skipAllay3;
            Events.Singletone.FightBAR_skip3[0].color = Events.Singletone.skipAllay2;
        }
        else                  
        {
            Events.Singletone.FightBAR_skip1[0].color = Events.Singletone.skipEnem1;
            Events.Singletone.FightBAR_skip2[0].color = Events.Singletone.skipEnem3;
            Events.Singletone.FightBAR_skip3[0].color = Events.Singletone.skipEnem2;
        }

        // All three skip bars start full and FightBAR_skipValue starts at 1; skiptime is stored as
        // the skip speed (0.35 for the pirates bar, 0 for the bandits and oldpir bars).
        Events.Singletone.FightBAR_skip1[0].fillAmount = 1;
        Events.Singletone.FightBAR_skip2[0].fillAmount = 1;
        Events.Singletone.FightBAR_skip3[0].fillAmount = 1;

        Events.Singletone.FightBAR_f1[0].gameObject.SetActive(true);
        // The bar shows FractionFlags[0] as its flag, while the auto toggle and the second flag f2
        // are hidden.
        Events.Singletone.FightBAR_f1[0].sprite = NewGlobalMap.singletone.FractionFlags[ENEMY_1];

        Events.Singletone.FightBAR_skipValue[0] = 1;
        Events.Singletone.FightBAR_skipSpeed[0] = skiptime;



        Events.Singletone.FightBAR_auto[0].SetActive(false);


        Events.Singletone.FightBAR_f2[0].gameObject.SetActive(false);

        

        Events.Singletone.FightBAR_title[0].text = H_Localization.GetTextLang(title, title);
        Events.Singletone.FightBAR_icon[0].sprite = Events.Singletone.EventsIcons[4];

        // One bar is marked in use. Its appear value starts at -145 with target 50 and its slide
        // value at 0 with target 0, and the rect is placed at the starting values (0, -145).
        Events.FightBAR_cnt = 1;
        Events.Singletone.FightBAR_appearCURR[0] = -145;
        Events.Singletone.FightBAR_appearTARG[0] = 50;

        Events.Singletone.FightBAR_slide_CURR[0] = 0;
        Events.Singletone.FightBAR_slide_TARG[0] = 0;

        Events.Singletone.FightBAR_rect[0].anchoredPosition = new Vector2(Events.Singletone.FightBAR_slide_CURR[0], Events.Singletone.FightBAR_appearCURR[0]);
        Events.Singletone.FightBAR[0].SetActive(true);

        Events.Singletone.FightBAR_icon[0].GetComponent<Button>().interactable = true;
    }





    //############################
    public void SetCurrentTask(string task, int key1 = -1, int key2 = -1, int key3 = -1, int key4 = -1)
    {
        // Builds the task text from a localisation key: '#' becomes a newline, each placeholder
        // digit 1 to 4 whose key index is not -1 becomes the name of the KeyCode stored at that
        // index of H_Settings.KeysArray, braces become a red colour tag, and Alpha is removed from
        // key names. With key1 mapped to KeyCode.Alpha3, \"Press {1}\" becomes \"Press {Alpha3}\",
        // then \"Press <color=#B21200FF>Alpha3</color>\", then \"Press
        // <color=#B21200FF>3</color>\".
        string newS = H_Localization.GetTextLang(task, string.Empty).Replace('#', '\n');

        // Replacements run in the order 1, 2, 3, 4 on the whole string, so every occurrence of a
        // digit is replaced, including a digit that arrived inside a key name from an earlier
        // replacement.
        if (key1 != -1)
        {
            newS = newS.Replace("1", "" + ((KeyCode)H_Settings.singletone.KeysArray[key1]).ToString());
        }
        if (key2 != -1)
        {
            newS = newS.Replace("2", "" + ((KeyCode)H_Settings.singletone.KeysArray[key2]).ToString());
        }
        if (key3 != -1)
        {
            newS = newS.Replace("3", "" + ((KeyCode)H_Settings.singletone.KeysArray[key3]).ToString());
        }
        if (key4 != -1)
        {
            newS = newS.Replace("4", "" + ((KeyCode)H_Settings.singletone.KeysArray[key4]).ToString());
        }

        // Key names are substituted before the colour tags are inserted, so the digits inside
        // #B21200FF are never touched by the placeholder replacement.
        newS = newS.Replace("{", "<color=#B21200FF>");
        newS = newS.Replace("}", "</color>");
        // Runs last, so names like Alpha3 shrink to 3 while other key names such as Space pass
        // unchanged.
        newS = newS.Replace("Alpha", string.Empty);



        TaskText.text = newS;

        TaskWindow.SetActive(true);
    }
    /// <summary>
    /// Same '#' and brace handling as SetCurrentTask, without key placeholders or Alpha removal.
    /// Upped raises the panel's anchored y from 40.5 to 150; only proc 25 passes true.
    /// </summary>
    public void SetExplanation(string task, bool Upped = false)
    {
        string newS = H_Localization.GetTextLang(task, string.Empty).Replace('#', '\n');


        newS = newS.Replace("{", "<color=#B21200FF>");
        newS = newS.Replace("}", "</color>");

        ExplText.text = newS;
        ExplWindow.SetActive(true);

        if (!Upped)
        {
            ExplWindow.GetComponent<RectTransform>().anchoredPosition = new Vector2(16.00002f, 40.5f);
        }
        else
        {
            ExplWindow.GetComponent<RectTransform>().anchoredPosition = new Vector2(16.00002f, 150);
        }
    }
    public void SetNoExplanation()
    {
        ExplWindow.SetActive(false);
    }
    public void SetNoCurrentTask()
    {
        TaskWindow.SetActive(false); ;
    }




    //####################################################################################################
    [HideInInspector]
    public static TUT singletone;

    /// <summary>
    /// Publishes this instance as TUT.singletone. For the new tutorial whose shooting part is not
    /// yet done (TUT_shooting false), proc is set to 111 so LateUpdate begins at the fight-bar
    /// stage instead of proc 0.
    /// </summary>
    void Awake()
    {
        singletone = this;

        //##################

        if (TUT.newTUT&&!TUT_shooting)
        {
            proc = 111;
        }

        //##################


    }

    /// <summary>
    /// Looks up the two tutorial map events by SaveIndex, stopping at the first match of each, and
    /// stores the town objects as the parents of the two location objects. It needs
    /// Events.Singletone and its NewEventsList to exist by the time Start runs.
    /// </summary>
    void Start()
    {
        foreach (NewEvent E in Events.Singletone.NewEventsList)
        {
            if (E.SaveIndex == 1106)
            {
                LouisaIsland = E;
                break;
            }
        }
        foreach (NewEvent E in Events.Singletone.NewEventsList)
        {
            if (E.SaveIndex == 1302)
            {
                QuietHarbour = E;
                break;
            }
        }
        JanettaTown = Location_tutor_Janetta.transform.parent.gameObject;
        AmeliaTown = Location_tutor_Amelia.transform.parent.gameObject;
    }

    /// <summary>
    /// Hides the main highlight whenever this component is disabled, so it is not left on screen.
    /// </summary>
    void OnDisable()
    {
        ButtonHighlight.SetActive(false);
    }

    /// <summary>
    /// Returns the game to normal play: clears TUT_enabled and every lock this class sets, restores
    /// the interactable and raycast state of the controls the sequence blocked, destroys the
    /// spawned locations, enemy ships and TutText, and resets the menu button label. proc and step
    /// are not reset here.
    /// </summary>
    public void ExitTutorial()
    {
        MapAddon1.SetActive(false);
        MapAddon2.SetActive(false);
        MapAddon3.SetActive(false);
        // TaskWindow may have been mirrored to a negative world x at proc 126; a negative x is
        // flipped back, and a positive x is left as it is.
        Vector3 TempPos = TaskWindow.transform.position;
        if (TempPos.x < 0)
        {
            TempPos.x = -TempPos.x;
        }
        TaskWindow.transform.position = TempPos;

        ShrapnelAddon.SetActive(false);
        TeamAddon.SetActive(false);

        ConfigPanel.Singleton.BackBtn.transform.GetChild(0).GetComponent<Button>().interactable = true;


        TUT_enabled = false;
        H_Network.singletone.MAIN_button.SetActive(true);
        H_Network.singletone.MAIN_button_region.SetActive(true);
        Lock_MapMovement = false;
        Lock_JournalCall = false;
        Lock_FracFlagSelect2.SetActive(true);
        ButtonHighlight.SetActive(false);
        Lock_Journ.GetComponent<Button>().interactable = true;
        Lock_zoom = false;
        Lock_firstPerson = false;
        Lock_RMB_rot = false;
        Lock_ControllParus = false;
        NewControlling.singletone.SpeedToggle_Icon.transform.parent.GetChild(0).GetComponent<Button>().interactable = true;
        Lock_Podzorka_zoom = false;
        NewControlling.singletone.BTTN_ZOOM.GetComponent<Button>().interactable = true;
        Lock_RotationShip = false;
        H_Settings.singletone.mainCam.Rot_By_LMB_or_Finger = true;
        H_Settings.singletone.mainCam.Rot_By_RMB_or_TwoFingers = true;

        // Only the spawned instances are destroyed; the prefab fields stay. Unity's overloaded !=
        // null also skips instances that were already destroyed, such as the ones removed at proc
        // 20 or 38.
        if (Location_tutor1_inited != null)
        {
            Destroy(Location_tutor1_inited);
        }
        if (Location_tutor2_inited != null)
        {
            Destroy(Location_tutor2_inited);
        }
        if (Location_tutor3_inited != null)
        {
            Destroy(Location_tutor3_inited);
        }
        if (Location_tutor4_inited != null)
        {
            Destroy(Location_tutor4_inited);
        }
        // EnemyTrain and EnemyOldGuy still refer to the spawned Ship components, so destroying
        // their GameObjects removes both ships from the scene.
        if (EnemyTrain != null)
        {
            Destroy(EnemyTrain.gameObject);
        }
        if (EnemyOldGuy != null)
        {
            Destroy(EnemyOldGuy.gameObject);
        }

        timerANY = 0;

        Allow_PointSwim = false;
        Lock_shoot = false;
        NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetComponent<Button>().interactable = true;
        NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetChild(1).gameObject.SetActive(true);
        NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetChild(2).gameObject.SetActive(true);
        Lock_canonRot = false;
        NewControlling.singletone.CanonRotation_text.transform.parent.gameObject.SetActive(true);
        Lock_MapExit = false;

        NEW_UI_aditional.singletne.UI_SwitchToMap.transform.GetChild(0).GetComponent<Button>().interactable = true;
        Lock_SpeedUp = false;
        
        Lock_Back = false;

        Lock_ShipConfig.SetActive(true);
        // Re-activates every child of Lock_ShipConfig that the stages hid one by one.
        for (int I = 0; I < Lock_ShipConfig.transform.childCount; I++)
        {
            Lock_ShipConfig.transform.GetChild(I).gameObject.SetActive(true);
        }

        Coord_SwitchMap.gameObject.SetActive(true);

        TeamSlide.SetActive(false);
        TrumSlide.SetActive(false);

        Lock_hireSalag = false;
        Team_managment_new.singletone.team_hire[0].transform.GetChild(0).GetComponent<Button>().interactable = true;



        // team_case and team_paru are indexed by the same loop as team_abor, so they must be at
        // least as long as it.
        for (int M = 0; M < Team_managment_new.singletone.team_abor.Length; M++)
        {
            Team_managment_new.singletone.team_abor[M].raycastTarget = true;
            Team_managment_new.singletone.team_case[M].raycastTarget = true;
            Team_managment_new.singletone.team_paru[M].raycastTarget = true;
        }
        for (int M = 0; M < Trum_managment_new.singletone.Storage_Categories.Length; M++)
        {
            Trum_managment_new.singletone.Storage_Categories[M].GetComponent<Image>().raycastTarget = true;
        }
        for (int M = 0; M < Trum_managment_new.singletone.Trum_Categories.Length; M++)
        {
            Trum_managment_new.singletone.Trum_Categories[M].GetComponent<Image>().raycastTarget = true;
        }
        for (int M = 0; M < Trum_managment_new.singletone.Market_Categories.Length; M++)
        {
            Trum_managment_new.singletone.Market_Categories[M].GetComponent<Image>().raycastTarget = true;
        }
        // Storage and hold category 8 and market category 9 were made non-interactable at proc 0
        // and 113; they become clickable again here.
        Trum_managment_new.singletone.Storage_Categories[8].GetComponent<Button>().interactable = true;
        Trum_managment_new.singletone.Trum_Categories[8].GetComponent<Button>().interactable = true;
        Trum_managment_new.singletone.Market_Categories[9].GetComponent<Button>().interactable = true;
        Lock_MoveAllLeft.GetComponent<Image>().raycastTarget = true;
        Lock_MoveAllRight.GetComponent<Image>().raycastTarget = true;

        Lock_SellBtn = false;
        Lock_ThrowBtn = false;
        Lock_StorageBtn = false;


        for (int A = 0; A < ConfigPanel.Singleton.AllSlots_New.Length; A++)
		{
            ConfigPanel.Singleton.AllSlots_New[A].GetComponent<Image>().raycastTarget = true;
		}
        Lock_Artefacts = false;

        Lock_AmunitionChange = false;
        Coord_AmunChange.GetComponent<Button>().interactable = true;


        // The menu button label goes back to the Tutorial key at scale 0.9, reversing the
        // Tutorial_exit label at 0.65 set at proc 0 and 111.
        MenuTutorBtnTitleShadow.text = MenuTutorBtnTitle.text = H_Localization.GetTextLang("Tutorial", string.Empty);
        MenuTutorBtnTitle.GetComponent<H_locaHolder>().LocaLink = "Tutorial";
        MenuTutorBtnTitleShadow.GetComponent<H_locaHolder>().LocaLink = "Tutorial";
        MenuTutorBtnTitleShadow.transform.localScale = MenuTutorBtnTitle.transform.localScale = new Vector3(0.9f, 0.9f, 1);

        if (TutText)
        {
            Destroy(TutText);
        }
        if (ButtonHighlight2)
        {
            ButtonHighlight2.SetActive(false);
        }
        TutPause = false;
        Lock_enemy_shoot = false;


        // For the new tutorial only, the journal button's anchors are set to the bottom-left
        // corner (0, 0) and its first child placed at anchored position (36.4, 132.6).
        if (newTUT)
        {
            NEW_UI_aditional.singletne.UI_journBtn.GetComponent<RectTransform>().anchorMin = new Vector2(0, 0);
            NEW_UI_aditional.singletne.UI_journBtn.GetComponent<RectTransform>().anchorMax = new Vector2(0, 0);
            NEW_UI_aditional.singletne.UI_journBtn.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector2(36.4f, 132.6f);
        }
    }



    //####################################################################################################
    void LateUpdate()
    {
        // LateUpdate runs after every Update, so the locks and highlight positions applied here
        // override changes other components made earlier in the same frame. Everything below runs
        // only while H_Core.Main_Gameplay is true: lock enforcement, the numbered proc sequence,
        // the lesson sections and the highlight follow.
        bool skipping = false;

        if (H_Core.Main_Gameplay)
        {
            // Each lock is re-applied every frame while its flag holds. Clearing a flag does not
            // restore the control by itself, which is why unlocking states and ExitTutorial also
            // set interactable or SetActive explicitly.
            if (TUT.Lock_AmunitionChange)
            {
                Coord_AmunChange.GetComponent<Button>().interactable = false;
            }
            if (TUT.Lock_Podzorka_zoom)
            {
                NewControlling.singletone.BTTN_ZOOM.GetComponent<Button>().interactable = false;
            }
            if (TUT.Lock_hireSalag)
            {
                Team_managment_new.singletone.hire_salag.SetActive(false);
            }
            if (TUT.Lock_SpeedUp)
            {
                NEW_UI_aditional.singletne.UI_fight_victory_speedUP.SetActive(false);
            }

            // Unlike the checks around it, this one writes both ways: the world-to-map button is
            // interactable exactly when Lock_MapExit is false.
            NEW_UI_aditional.singletne.UI_SwitchToMap.transform.GetChild(0).GetComponent<Button>().interactable = !TUT.Lock_MapExit;

            // While shooting is locked the shoot button is non-interactable and children 1 and 2
            // of its parent are hidden; every state that lifts Lock_shoot restores all three by
            // hand.
            if (Lock_shoot)
            {
                NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetComponent<Button>().interactable = false;
                NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetChild(1).gameObject.SetActive(false);
                NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetChild(2).gameObject.SetActive(false);
            }
            //#####################################################################
            






            //#####################################################################
            //####################################################################
            //######################################################################




            //##########################################################
            //##########################################################
            //##########################################################
            //##########################################################
            //##########################################################
            //##########################################################
            //###################################
            if (proc == 0)//начальный отлет камеры + запрет на взаимодействие с местом+ запрет на отображение карты + запрет на взаимодействие с боем + появление пиратского корабля
            {
                // First state of the old sequence: leaves first person and sets both Zoom and
                // Zoom_targ to 3, hides the map addons and relabels the menu button to
                // Tutorial_exit.
                H_camera.CurCamera.Exit_firstPerson();
                ///////////////////
                H_camera.CurCamera.Zoom = 3;
                H_camera.CurCamera.Zoom_targ = 3;
                ///////////////////
                MapAddon1.SetActive(false);
                MapAddon2.SetActive(false);
                MapAddon3.SetActive(false);
                MenuTutorBtnTitleShadow.text = MenuTutorBtnTitle.text = H_Localization.GetTextLang("Tutorial_exit", string.Empty);
                MenuTutorBtnTitle.GetComponent<H_locaHolder>().LocaLink = "Tutorial_exit";
                MenuTutorBtnTitleShadow.GetComponent<H_locaHolder>().LocaLink = "Tutorial_exit";
                MenuTutorBtnTitleShadow.transform.localScale = MenuTutorBtnTitle.transform.localScale = new Vector3(0.65f, 0.65f, 1);

                // proc is advanced to 1 before the t0 window opens at the end of this branch; 1
                // has no branch here, so the sequence waits on it.
                proc += 1;

                SetNoCurrentTask();
                SetNoExplanation();
                //################
                ShrapnelAddon.SetActive(false);
                TeamAddon.SetActive(false);
                //-------------------------->>>>>
                Lock_MapMovement = true;
                // Full lock-down for the first lesson: network buttons, faction flag, map,
                // journal, zoom, first person, right-button rotation, Podzorka zoom, steering,
                // shooting, cannon rotation, map exit, speed-up, hiring, selling, artefacts,
                // ammunition and sails are all blocked; Lock_StorageBtn is the one written false.
                H_Network.singletone.MAIN_button.SetActive(false);
                H_Network.singletone.MAIN_button_region.SetActive(false);
                Lock_FracFlagSelect2.SetActive(false);
                Lock_JournalCall = true;
                Lock_Journ.GetComponent<Button>().interactable = false;
                Lock_zoom = true;
                Lock_firstPerson = true;
                Lock_RMB_rot = true;
                Lock_Podzorka_zoom = true;
                Allow_PointSwim = false;
                Lock_RotationShip = true;
                Lock_shoot = true;
                Lock_canonRot = true;
                Lock_MapExit = true;
                Lock_SpeedUp = true;
                Lock_hireSalag = true;
                Team_managment_new.singletone.team_hire[0].transform.GetChild(0).GetComponent<Button>().interactable = false;
                Lock_SellBtn = true;
                Lock_StorageBtn = false;
                Lock_Artefacts = true;
                Lock_AmunitionChange = true;
                NewControlling.singletone.CanonRotation_text.transform.parent.gameObject.SetActive(false);
                Trum_managment_new.singletone.Storage_Categories[8].GetComponent<Button>().interactable = false;
                Trum_managment_new.singletone.Trum_Categories[8].GetComponent<Button>().interactable = false;
                Trum_managment_new.singletone.Market_Categories[9].GetComponent<Button>().interactable = false;
                Lock_ControllParus = true;
                // Stops the ship by zeroing both target and current speed, and cancels point
                // sailing: PointTarget false, TrackHlight emission off and its particles cleared.
                T_Core.MyShip.Ship_TargetSpeed = T_Core.MyShip.Ship_CurrentSpeed = 0;
                NewControlling.PointTarget = false;
                NewControlling.singletone.TrackHlight.enableEmission = false;
                NewControlling.singletone.TrackHlight.Clear();
                NewControlling.singletone.SpeedToggle_Icon.transform.parent.GetChild(0).GetComponent<Button>().interactable = false;
                Trum_managment_new.singletone.Storage_Categories[8].GetComponent<Button>().interactable = false;
                Lock_FracFlagSelect2.SetActive(false);
                Lock_ShipConfig.SetActive(false);
                Coord_SwitchMap.gameObject.SetActive(true);

                M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t0", 0, null, null, string.Empty);
            }
            else if (proc == 2)
            {
                // Like 6, 27, 35 and the other one-frame window states, this opens the next
                // numbered text window and moves to the following odd value, which has no branch
                // and so waits.
                proc += 1;
                M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t1", 0, null, null, string.Empty);
            }
            //###################################
            else if (proc == 4)//разрешение преследования + попытка атаки корабля
            {
                // Asks for the map switch with task1_mob and highlights Coord_SwitchMap; speed is
                // zeroed once more.
                proc += 1;
                SetCurrentTask("task1_mob");
                T_Core.MyShip.Ship_TargetSpeed = T_Core.MyShip.Ship_CurrentSpeed = 0;

                ButtonHighlightFallow = Coord_SwitchMap;
                ButtonHighlight.SetActive(true);
            }
            else if (proc == 5)//открытие карты
            {
                // Advances once the map is not showing, spawning the first tutorial location with
                // NewGlobalMap.OFFSET subtracted from its prefab position.
                if (!NewGlobalMap.MapShowed)
                {
                    proc += 1;
                    T_Core.MyShip.Ship_TargetSpeed = T_Core.MyShip.Ship_CurrentSpeed = 0;
                    ButtonHighlight.SetActive(false);

                    Location_tutor1_inited = Instantiate(Location_tutor1);
                    Location_tutor1_inited.transform.position -= NewGlobalMap.OFFSET;
                    SetNoCurrentTask();
                }
            }
            else if (proc == 6)// поворот камеры + поворот места
            {
                proc += 1;
                M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t2", 0, null, null, string.Empty);
            }
            //###################################
            else if (proc == 8)// попытка поворота камеры
            {
                proc += 1;
                // task2_mob shows the keys stored at KeysArray indices 22, 24, 26 and 28 in place
                // of its placeholders 1 to 4.
                SetCurrentTask("task2_mob", 22, 24, 26, 28);
            }
            else if (proc == 9)
            {
                // Time counts only while the camera is still turning: the gap between Rot_X and
                // Targ_Rot_X must be over 0.01 and under 180. Two seconds of such turning end the
                // step, about 121 frames at 60 fps; idle frames add nothing.
                if (Mathf.Abs(H_camera.CurCamera.Rot_X - H_camera.CurCamera.Targ_Rot_X) > 0.01f && Mathf.Abs(H_camera.CurCamera.Rot_X - H_camera.CurCamera.Targ_Rot_X) < 180)
                {
                    timerANY += Time.deltaTime;
                }
                if (skipping || timerANY > 2f)
                {
                    timerANY = 0;
                    SetNoCurrentTask();
                    proc += 1;
                }
            }
            //######################
            else if (proc == 10)// отмена post-fx
            {
                timerANY += Time.deltaTime;
                if (skipping || timerANY > 2f)
                {
                    // After a two-second pause this jumps straight to 13, so the 11 and 12
                    // branches are not entered from here, and right-button rotation is released.
                    proc = 13;
                    timerANY = 0f;
                    Lock_RMB_rot = false;
                }
            }
            else if (proc == 11)// открытие approach Помощь Ctrl
            {
                // The first frame with mouse look on while the timer is still at or below 0.5
                // jumps it to 1. From there it keeps running, and at 4, three seconds after that
                // first mouse look, the step ends. Before any mouse look the timer stays at 0,
                // below the 0.5 counting window.
                if (H_input.MouseMoveCam_ON && timerANY <= 0.5f)
                {
                    timerANY = 1.0f;
                }
                if (timerANY >= 0.5f && timerANY < 5f)
                {
                    timerANY += Time.deltaTime;
                    if (skipping || timerANY >= 4f)
                    {
                        timerANY = 0f;
                        SetNoCurrentTask();
                        proc += 1;
                    }
                }
            }
            //######################
            else if (proc == 12) //обратный отлет камеры 
            {
                // A plain 1.5 second wait from the zero left by 11; the timer is not cleared here
                // but 13 zeroes it.
                timerANY += Time.deltaTime;
                if (skipping || timerANY > 1.5f)
                {
                    proc += 1;
                }
            }
            //##################################
            else if (proc == 13)//разрешение зума
            {
                // Releases zoom and asks for it with task4_mob; timerANY is zeroed so 14 measures
                // only its own zooming.
                proc += 1;
                SetCurrentTask("task4_mob");
                timerANY = 0f;
                Lock_zoom = false;
            }
            else if (proc == 14)// проверка зума
            {
                // Time accrues only while Zoom is more than 0.1 away from Zoom_targ, that is,
                // during an actual zoom change; one second of that ends the step.
                if (Mathf.Abs(H_camera.CurCamera.Zoom - H_camera.CurCamera.Zoom_targ) > 0.1f)
                {
                    timerANY += Time.deltaTime;
                }
                if (skipping || timerANY > 1.0f)
                {
                    proc += 1;
                    SetNoCurrentTask();
                    timerANY = 0;
                }
            }
            //#######################
            else if (proc == 15)//разрешение podzorka zoom
            {
                // After a two-second pause the Podzorka zoom lock is lifted, its button made
                // interactable and highlighted, and task5_mob shown.
                timerANY += Time.deltaTime;
                if (skipping || timerANY > 2)
                {
                    proc += 1;
                    SetCurrentTask("task5_mob");
                    timerANY = 0;
                    Lock_Podzorka_zoom = false;
                    NewControlling.singletone.BTTN_ZOOM.GetComponent<Button>().interactable = true;

                    ButtonHighlight.SetActive(true);
                    ButtonHighlightFallow = NewControlling.singletone.BTTN_ZOOM.transform;
                }
            }
            else if (proc == 16)//проверка зума
            {
                // Waits for NewControlling.zoom to become true, then opens explain1.
                if (skipping || NewControlling.zoom == true)
                {
                    ButtonHighlight.SetActive(false);
                    SetExplanation("explain1");
                    proc += 1;
                }
            }
            //######################
            else if (proc == 17)//проверка на то, что есть смысл наводить
            {
                // The highlight is visible only while NewControlling.zoom is off, so it disappears
                // while zoomed in.
                if (NewControlling.zoom == true)
                {
                    ButtonHighlight.SetActive(false);
                }
                else
                {
                    ButtonHighlight.SetActive(true);
                }


                // Passes when every ship flagged IsTower has Spoted_weak_areas set; non-tower
                // ships are ignored, so with no towers in Ship.ShipsArray the step passes on its
                // first frame.
                bool allSpotted = true;

                for (int J = 0; J < Ship.ShipsArray.Length; J++)
                {
                    if (Ship.ShipsArray[J].GetComponent<Ship>().IsTower && !Ship.ShipsArray[J].GetComponent<Ship>().Spoted_weak_areas)
                    {
                        allSpotted = false;
                        break;
                    }
                }
                if (skipping || allSpotted)
                {
                    ButtonHighlight.SetActive(false);
                    proc += 1;
                    SetCurrentTask("task6_mob");
                    SetNoExplanation();
                }
            }
            //##########################
            else if (proc == 18)
            {
                // Waits for NewControlling.zoom to go back to false, then clears the task.
                if (skipping || NewControlling.zoom == false)
                {
                    proc += 1;
                    timerANY = 0;
                    SetNoCurrentTask();
                }
            }
            //#########################
            else if (proc == 19)//Отображение места, с которым нужно взаимодействовать
            {
                // After 1.5 seconds spawns the second location (shifted by OFFSET like the first),
                // leaves mouse look and sets Allow_PointSwim.
                timerANY += Time.deltaTime;
                if (skipping || timerANY > 1.5f)
                {
                    SetCurrentTask("task7_mob");
                    timerANY = 0;
                    Location_tutor2_inited = Instantiate(Location_tutor2);
                    Location_tutor2_inited.transform.position -= NewGlobalMap.OFFSET;
                    NewControlling.singletone.ExitMouseLook();
                    Allow_PointSwim = true;

                    proc += 1;
                }

            }
            else if (proc == 20)//подождать, когда управление вернется в свое состояние
            {
                // NewControlling.PointTarget becoming true ends it; the second location is
                // destroyed at once and point sailing withdrawn again.
                if (skipping || NewControlling.PointTarget == true)
                {
                    Destroy(Location_tutor2_inited);
                    Allow_PointSwim = false;
                    SetNoCurrentTask();
                    proc += 1;
                }
            }
            else if (proc == 21)//Предложение поварачиваем и управлять парусами
            {
                // Waits until the ship has no target speed and has slowed below 0.55, then snaps
                // current speed to 0 and frees steering.
                if (skipping || T_Core.MyShip.Ship_TargetSpeed == 0 && T_Core.MyShip.Ship_CurrentSpeed < 0.55f)
                {
                    T_Core.MyShip.Ship_CurrentSpeed = 0;
                    SetCurrentTask("task8_mob");
                    Lock_RotationShip = false;
                    proc += 1;
                }
            }
            //############################
            else if (proc == 22)//Очистить сообщения и отключить лок ротации
            {
                // Because && binds tighter than ||, each side pairs its null check with the
                // UniqueID test, so either telegraph's first target having UniqueID 13920 passes,
                // and a null MyTargets[0] on one side only fails that side.
                if (skipping || (T_Core.MyShip.Telegraph_LEFT.MyTargets[0] != null && T_Core.MyShip.Telegraph_LEFT.MyTargets[0].UniqueID == 13920 ||
                    T_Core.MyShip.Telegraph_RIGHT.MyTargets[0] != null && T_Core.MyShip.Telegraph_RIGHT.MyTargets[0].UniqueID == 13920))
                {
                    SetNoCurrentTask();
                    proc += 1;
                    Lock_RotationShip = true;
                }
            }
            else if (proc == 23)// Отмена запрета на выстрел
            {
                // Either side's precision time reaching NewControlling.PrecissionShootTime unlocks
                // shooting, restores the shoot button and its children 1 and 2, highlights it and
                // opens explain2.
                if (skipping || T_Core.MyShip.PrecissionTime_LEFT >= NewControlling.PrecissionShootTime || T_Core.MyShip.PrecissionTime_RIGHT >= NewControlling.PrecissionShootTime)
                {
                    Lock_shoot = false;
                    NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetComponent<Button>().interactable = true;
                    NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetChild(1).gameObject.SetActive(true);
                    NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetChild(2).gameObject.SetActive(true);

                    SetCurrentTask("task9_mob");
                    ButtonHighlight.SetActive(true);
                    ButtonHighlightFallow = NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform;

                    SetExplanation("explain2");
                    proc += 1;
                }
            }
            //#############################
            //#############################
            ///////////////////////////////////
            //попытка выстрела
            else if (proc == 24)
            {
                // Any tower marked DEFEATED ends the step and releases first person.
                bool towerDefeated = false;
                for (int J = 0; J < Ship.ShipsArray.Length; J++)
                {
                    if (Ship.ShipsArray[J].GetComponent<Ship>().IsTower && Ship.ShipsArray[J].GetComponent<Ship>().DEFEATED)
                    {
                        towerDefeated = true;
                        break;
                    }
                }
                if (skipping || towerDefeated)
                {
                    ButtonHighlight.SetActive(false);
                    Lock_firstPerson = false;
                    SetNoExplanation();
                    SetCurrentTask("task10_mob");
                    proc += 1;
                }
            }
            //#############
            else if (proc == 25)//попытка выстрела из первого лица
            {
                // Entering first person (Auto_camera.FirstPerson) locks zoom again, frees cannon
                // rotation and highlights its label; explain3 is shown raised.
                if (skipping || Auto_camera.FirstPerson)
                {
                    Lock_zoom = true;
                    proc += 1;
                    SetCurrentTask("task11_mob");
                    SetExplanation("explain3", true);

                    Lock_canonRot = false;
                    NewControlling.singletone.CanonRotation_text.transform.parent.gameObject.SetActive(true);
                    ButtonHighlight.SetActive(true);
                    ButtonHighlightFallow = NewControlling.singletone.CanonRotation_text.transform;
                }
            }
            //#############
            else if (proc == 26)//проверка цели в прицеле
            {
                // The opposite test to 24: the step ends only when no tower remains undefeated,
                // and an empty ship list counts as none standing.
                bool towerStanding = false;
                for (int J = 0; J < Ship.ShipsArray.Length; J++)
                {
                    if (Ship.ShipsArray[J].GetComponent<Ship>().IsTower && !Ship.ShipsArray[J].GetComponent<Ship>().DEFEATED)
                    {
                        towerStanding = true;
                        break;
                    }
                }
                if (skipping || !towerStanding)
                {
                    SetNoCurrentTask();
                    SetNoExplanation();
                    ButtonHighlight.SetActive(false);
                    proc += 1;
                }
            }
            //##############
            else if (proc == 27)//++++++++++++++++++++++++++++++
            {
                // One-frame state: opens t3 and waits on 28.
                proc += 1;
                M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t3", 0, null, null, string.Empty);
            }
            //##############
            else if (proc == 29)//Изменение управление во время погони
            {
                // Chase stage: frees steering, sails, zoom and point sailing and highlights the
                // speed toggle; it has no condition, so it runs for a single frame.
                SetCurrentTask("task12_mob");
                SetExplanation("explain4");
                Lock_RotationShip = false;
                Lock_ControllParus = false;
                Lock_zoom = false;
                Allow_PointSwim = true;
                NewControlling.singletone.SpeedToggle_Icon.transform.parent.GetChild(0).GetComponent<Button>().interactable = true;
                ButtonHighlight.SetActive(true);
                ButtonHighlightFallow = NewControlling.singletone.SpeedToggle_Icon.transform;
                proc += 1;
            }
            //############
            else if (proc == 30)//проверка отдалении от первовначального места
            {
                // Straight-line distance from a fixed world point, corrected by
                // NewGlobalMap.OFFSET the same way the locations are; over 15 units ends the
                // stage. A ship 12 units along x and 10 along z from that point is at sqrt(244),
                // about 15.6, and passes.
                Vector3 offset = T_Core.MyShip.transform.position - (new Vector3(31.41f, 6.00f, -85.13f) - NewGlobalMap.OFFSET);
                float sailedDistance = offset.magnitude;

                if (skipping || sailedDistance > 15f)
                {
                    proc += 1;
                    SetNoCurrentTask();
                    SetNoExplanation();
                    ButtonHighlight.SetActive(false);
                    // Stops the sails, locks them and point sailing again, releases first person,
                    // and takes the player out of first person if still in it.
                    NewControlling.singletone.SetParusSpeed(0);
                    Lock_ControllParus = true;
                    NewControlling.singletone.SpeedToggle_Icon.transform.parent.GetChild(0).GetComponent<Button>().interactable = false;
                    Allow_PointSwim = false;
                    Lock_zoom = false;
                    Lock_firstPerson = false;
                    if (Auto_camera.FirstPerson)
                    {
                        H_camera.CurCamera.Exit_firstPerson();
                    }
 
                }
            }
            //####################
            else if (proc == 31)//пауза для сообщения
            {
                // A 1.5 second pause before the t4 window.
                timerANY += Time.deltaTime;
                if (timerANY > 1.5f)
                {
                    timerANY = 0;
                    proc += 1;

                    M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t4", 0, null, null, string.Empty);
                }
            }
            //#####################
            /////////////////////////////////////
            else if (proc == 33)
            {
                // Shows the faction flag selector again and points the highlight at the world
                // faction-change control.
                SetCurrentTask("task13");
                ButtonHighlight.SetActive(true);
                ButtonHighlightFallow = Lock_FracChange_WRLD.transform;
                proc += 1;
                Lock_FracFlagSelect2.SetActive(true);
            }
            //#####################
            //#######################
            //######################
            //#####################
            else if (proc == 34)
            {
                // The highlight hides while ItemsPredlog_LIST is open.
                if (ConfigPanel.Singleton.ItemsPredlog_LIST.gameObject.activeInHierarchy)
                {
                    ButtonHighlight.SetActive(false);
                }
                else
                {
                    ButtonHighlight.SetActive(true);
                }
                // Ends when the ship's FracIndex is 0 and the list has been closed again, so
                // choosing alone is not enough.
                if (T_Core.MyShip.FracIndex == 0 && !ConfigPanel.Singleton.ItemsPredlog_LIST.gameObject.activeInHierarchy)//смена фракции
                {
                    proc += 1;
                    SetNoCurrentTask();
                    Lock_FracFlagSelect2.SetActive(false);
                    ButtonHighlight.SetActive(false);
                }
            }
            //#####################
            //#####################
            else if (proc == 35)
            {
                M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t5", 0, null, null, string.Empty);
                proc += 1;
            }
            //#####################//#############################################
            //#####################//#############################################
            //#####################//#############################################
            else if (proc == 37)//Пор в карту
            {
                // Map opening: highlights the world-side map button, hides Coord_SwitchMap and
                // frees Lock_MapExit.
                SetCurrentTask("task14_mob");

                ButtonHighlightFallow = Coord_SwitchMap_fromWrld;
                ButtonHighlight.SetActive(true);
                Coord_SwitchMap.gameObject.SetActive(false);
                Lock_MapExit = false;
                proc += 1;
            }
            //#####################
            else if (proc == 38)//вывод сообщения о первом острове
            {
                // Once the map is open the first location instance is destroyed.
                if (NewGlobalMap.MapShowed)
                {
                    if (Location_tutor1_inited != null)
                    {
                        Destroy(Location_tutor1_inited);
                    }
                    proc += 1;
                    ButtonHighlight.SetActive(false);
                }
            }
            //#####################
            else if (proc == 39)//вывод сообщения о первом острове
            {
                // Frees map movement, shows MapAddon1 and MapAddon3, and turns on child 4 of the
                // island event's visual with its SpriteRenderer; states 40 to 43 force that child
                // on again every frame.
                SetCurrentTask("task15");
                SetExplanation("explain5");

                MapAddon1.SetActive(true);
                MapAddon3.SetActive(true);
                Lock_MapMovement = false;

                LouisaIsland.SCR[0].visualComponent.transform.GetChild(4).gameObject.SetActive(true);
                LouisaIsland.SCR[0].visualComponent.transform.GetChild(4).GetComponent<SpriteRenderer>().enabled = true;

                proc += 1;
            }
            //#####################
            else if (proc == 40)
            {
                LouisaIsland.SCR[0].visualComponent.transform.GetChild(4).gameObject.SetActive(true);
                LouisaIsland.SCR[0].visualComponent.transform.GetChild(4).GetComponent<SpriteRenderer>().enabled = true;


                // Squared distance between the map selection and the island visual. When no drag
                // is in progress, a selection further than 0.006 (about 0.077 units) clears the
                // drawn route; within it the step ends. During a drag nothing is decided, so a
                // route survives until the drag ends.
                float distance1 = (NewGlobalMap.singletone.MySelection.transform.position - LouisaIsland.SCR[0].visualComponent.transform.position).sqrMagnitude;
                if (!NewGlobalMap.DraggingFlag)
                {
                    if (distance1 > 0.006f)
                    {
                        NewGlobalMap.ClearMapTrack();
                    }
                    else
                    {
                        SetNoExplanation();
                        timerANY = 0;
                        proc += 1;
                    }
                }
            }
            //#####################
            else if (proc == 41)//ожидание != нулю
            {
                // Same island pinning as 40, but a selection near the island only keeps its route;
                // it does not end the step.
                LouisaIsland.SCR[0].visualComponent.transform.GetChild(4).gameObject.SetActive(true);
                LouisaIsland.SCR[0].visualComponent.transform.GetChild(4).GetComponent<SpriteRenderer>().enabled = true;


                float distance1 = (NewGlobalMap.singletone.MySelection.transform.position - LouisaIsland.SCR[0].visualComponent.transform.position).sqrMagnitude;
                if (!NewGlobalMap.DraggingFlag && distance1 > 0.006f)
                {
                    NewGlobalMap.ClearMapTrack();
                }
                //#################
                timerANY += Time.deltaTime;
                // After two seconds opens t6 and raises the allied pirates fight bar with skip
                // speed 0.35.
                if (timerANY > 2f)
                {
                    M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t6", 0, null, null, string.Empty);
                    GenFightIcon(true, "pirates", 0.35f);
                    proc += 1;
                }
            }
            //#####################
            else if (proc == 42)//ожидание нуля
            {
                // Only keeps the route pinned to the island; nothing here leaves 42, so it waits
                // until proc is moved on elsewhere.
                LouisaIsland.SCR[0].visualComponent.transform.GetChild(4).gameObject.SetActive(true);
                LouisaIsland.SCR[0].visualComponent.transform.GetChild(4).GetComponent<SpriteRenderer>().enabled = true;
                float distance1 = (NewGlobalMap.singletone.MySelection.transform.position - LouisaIsland.SCR[0].visualComponent.transform.position).sqrMagnitude;
                if (!NewGlobalMap.DraggingFlag && distance1 > 0.006f)
                {
                    NewGlobalMap.ClearMapTrack();
                }
            }
            else if (proc == 43)
            {
                LouisaIsland.SCR[0].visualComponent.transform.GetChild(4).gameObject.SetActive(true);
                LouisaIsland.SCR[0].visualComponent.transform.GetChild(4).GetComponent<SpriteRenderer>().enabled = true;
                // Slightly looser threshold 0.007 (about 0.084 units). Child 7 of the island
                // visual becoming active ends the stage: addons hidden, route cleared and map
                // movement locked again.
                float distance1 = (NewGlobalMap.singletone.MySelection.transform.position - LouisaIsland.SCR[0].visualComponent.transform.position).sqrMagnitude;
                if (!NewGlobalMap.DraggingFlag && distance1 > 0.007f)
                {
                    NewGlobalMap.ClearMapTrack();
                }
                //##################
                if (LouisaIsland.SCR[0].visualComponent.transform.GetChild(7).gameObject.activeSelf)
                {
                    MapAddon1.SetActive(false);
                    MapAddon3.SetActive(false);

                    NewGlobalMap.ClearMapTrack();
                    Lock_MapMovement = true;

                    proc += 1;
                }
            }
            //#####################
            else if (proc == 44)
            {
                // Points at Coord_SwitchMap with task16_mob so the map gets closed.
                SetCurrentTask("task16_mob");

                ButtonHighlightFallow = Coord_SwitchMap;
                ButtonHighlight.SetActive(true);
                Coord_SwitchMap.gameObject.SetActive(true);
                proc += 1;
            }
            /////////////////
            else if (proc == 45)
            {
                // Closing the map ends it; map exit, point sailing, sails and steering are locked
                // again before the t7 window.
                if (!NewGlobalMap.MapShowed)
                {
                    proc += 1;
                    ButtonHighlight.SetActive(false);
                    Lock_MapExit = true;
                    Allow_PointSwim = false;
                    Lock_ControllParus = true;
                    NewControlling.singletone.SpeedToggle_Icon.transform.parent.GetChild(0).GetComponent<Button>().interactable = false;
                    Lock_RotationShip = true;

                    SetNoCurrentTask();
                    M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t7", 0, null, null, string.Empty);
                }
            }
            //#####################
            //#####################
            else if (proc == 47)
            {
                // Shows Lock_ShipConfig with every child hidden, then re-enables only
                // Coord_FracBtn and highlights it.
                SetCurrentTask("task17");
                SetNoExplanation();

                Lock_ShipConfig.SetActive(true);
                for (int I = 0; I < Lock_ShipConfig.transform.childCount; I++)
                {
                    Lock_ShipConfig.transform.GetChild(I).gameObject.SetActive(false);
                }

                Coord_FracBtn.gameObject.SetActive(true);
                ButtonHighlightFallow = Coord_FracBtn;
                ButtonHighlight.SetActive(true);

                proc += 1;
            }
            //##################
            else if (proc == 48)
            {
                // When the quest window opens, quest buttons 0 to 5 are made non-interactable,
                // back is locked and the highlight moves to Fraction_spec_button[0]. proc then
                // jumps to 480 rather than 49.
                if (QWEST_window.singletone.gameObject.activeSelf)
                {
                    QWEST_window.singletone.qwests_buttons[0].interactable = false;
                    QWEST_window.singletone.qwests_buttons[1].interactable = false;
                    QWEST_window.singletone.qwests_buttons[2].interactable = false;
                    QWEST_window.singletone.qwests_buttons[3].interactable = false;
                    QWEST_window.singletone.qwests_buttons[4].interactable = false;
                    QWEST_window.singletone.qwests_buttons[5].interactable = false;

                    Lock_Back = true;
                    SetCurrentTask("task18");
                    SetExplanation("explain6");

                    ButtonHighlightFallow = QWEST_window.singletone.Fraction_spec_button[0].transform;
                    ButtonHighlight.SetActive(true);
                    SetNoExplanation();
                    proc = 480;
                }
            }
            else if (proc == 480)
            {
                // Having more than 100 of Free_ammo_pirates at slot 0 shows task18a, moves the
                // highlight to Repair_PIASTRES and goes to 49.
                if (ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.Free_ammo_pirates._SysIndex, 0) > 100)
                {
                    SetCurrentTask("task18a");
                    ButtonHighlightFallow = ConfigPanel.Singleton.Repair_PIASTRES.transform;
                    proc = 49;
                }
            }
            else if (proc == 49)
            {
                // Full hull (case_HP equal to Max_HP_case) ends the repair: config children
                // hidden, back released and Call_BACK fired.
                if (T_Core.MyShip.case_HP.Get() == T_Core.MyShip.Max_HP_case.Get())
                {
                    for (int I = 0; I < Lock_ShipConfig.transform.childCount; I++)
                    {
                        Lock_ShipConfig.transform.GetChild(I).gameObject.SetActive(false);
                    }

                    Lock_Back = false;
                    ConfigPanel.Singleton.BackBtn.transform.GetChild(0).GetComponent<Button>().interactable = true;
                    ConfigPanel.Singleton.BackBtn.SetActive(true);
                    ConfigPanel.Singleton.Call_BACK();
                    SetNoCurrentTask();

                    ButtonHighlight.SetActive(false);

                    timerANY = 0;
                    proc += 1;
                }
            }
            //#####################
            else if (proc == 50)
            {
                // A 0.2 second pause from the zero set at 49, then the t8 window.
                timerANY += Time.deltaTime;
                if (timerANY > 0.2f)
                {
                    M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t8", 0, null, null, string.Empty);
                    proc += 1;
                }
            }
            //####################
            else if (proc == 52)
            {
                // Returns from the open screen and points at the team button, the only child
                // re-enabled in the ship config.
                ConfigPanel.Singleton.Call_BACK();
                SetCurrentTask("task19");
                SetNoExplanation();

                ButtonHighlightFallow = Coord_TeamBtn;
                ButtonHighlight.SetActive(true);

                for (int I = 0; I < Lock_ShipConfig.transform.childCount; I++)
                {
                    Lock_ShipConfig.transform.GetChild(I).gameObject.SetActive(false);
                }
                Coord_TeamBtn.gameObject.SetActive(true);


                proc += 1;
            }
            //##########
            else if (proc == 53)
            {
                // When the team screen opens, the crew rows stop taking clicks (raycastTarget
                // off), move buttons are hidden, hiring and back are locked, and the heal button
                // is highlighted.
                if (Team_managment_new.singletone.gameObject.activeSelf)
                {
                    for (int I = 0; I < Team_managment_new.singletone.team_abor.Length; I++)
                    {
                        Team_managment_new.singletone.team_abor[I].raycastTarget = false;
                        Team_managment_new.singletone.team_case[I].raycastTarget = false;
                        Team_managment_new.singletone.team_paru[I].raycastTarget = false;
                    }
                    for (int I = 0; I < Team_managment_new.singletone.MoveBtns.Length; I++)
                    {
                        Team_managment_new.singletone.MoveBtns[I].SetActive(false);
                    }

                    ButtonHighlight.SetActive(true);
                    ButtonHighlightFallow = Team_managment_new.singletone.HealButton.transform;
                    SetCurrentTask("task20");
                    SetNoExplanation();
                    Lock_hireSalag = true;

                    Lock_Back = true;
                    proc += 1;

                }
            }
            else if (proc == 54)
            {
                // Move buttons are hidden again every frame while waiting.
                for (int I = 0; I < Team_managment_new.singletone.MoveBtns.Length; I++)
                {
                    Team_managment_new.singletone.MoveBtns[I].SetActive(false);
                }
                // The step ends only when the count of the goods used as TEAM_rank_Wund1's first
                // price is exactly 54; any other count, higher or lower, keeps it waiting.
                int PIASTS = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_Wund1._Price_TOW[0]._SysIndex, 0);
                if (PIASTS == 54)
                {
                    ButtonHighlight.SetActive(false);
                    SetNoCurrentTask();
                    M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t9", 0, null, null, string.Empty);
                    proc += 1;
                }
            }
            //##############&&&&&&&&&&&&&&&&&&&&
            else if (proc == 56)
            {
                M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t10", 0, null, null, string.Empty);
                // wasPiastres holds a snapshot for later equality checks; here it is the piastre
                // balance, but 64, 77 and 904 reuse it for XP points, slot counts and goods 18.
                wasPiastres = ConfigPanel.Piastr.Get();
                proc += 1;
            }
            //##############
            else if (proc == 58)
            {
                for (int I = 0; I < Team_managment_new.singletone.MoveBtns.Length; I++)
                {
                    Team_managment_new.singletone.MoveBtns[I].SetActive(false);
                }
                SetCurrentTask("task21");
                Team_managment_new.singletone.team_hire[0].transform.GetChild(0).GetComponent<Button>().interactable = true;
                ButtonHighlightFallow = Team_managment_new.singletone.team_hire[0].transform.GetChild(0).transform;
                // The highlight shows only while Team_managment_new.OffsetX is under 20; 59
                // repeats the same test each frame.
                ButtonHighlight.SetActive(Team_managment_new.OffsetX < 20);
                TeamSlide.SetActive(true);
                proc += 1;
            }
            //###########
            else if (proc == 59)
            {
                ButtonHighlight.SetActive(Team_managment_new.OffsetX < 20);
                for (int I = 0; I < Team_managment_new.singletone.MoveBtns.Length; I++)
                {
                    Team_managment_new.singletone.MoveBtns[I].SetActive(false);
                }
                // Ends on an exact match: the balance must equal the snapshot minus three times
                // TEAM_rank_A2's price, so 1000 with a price of 50 needs exactly 850. Any other
                // spend keeps the step waiting.
                if (ConfigPanel.Piastr.Get() == wasPiastres - TowarListLoad.TEAM_rank_A2._Price.Get() * 3)
                {
                    Team_managment_new.singletone.team_hire[0].transform.GetChild(0).GetComponent<Button>().interactable = false;
                    ButtonHighlight.SetActive(false);
                    SetNoCurrentTask();
                    M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t11", 0, null, null, string.Empty);
                    proc += 1;
                    TeamSlide.SetActive(false);
                }
            }
            //#######
            else if (proc == 61)
            {
                SetCurrentTask("task22");

                // Lifts the hire lock, shows hire_salag and highlights it with task22.
                Lock_hireSalag = false;
                ButtonHighlightFallow = Team_managment_new.singletone.hire_salag.transform;
                ButtonHighlight.SetActive(true);
                Team_managment_new.singletone.hire_salag.SetActive(true);
                proc += 1;
            }
            //#######
            else if (proc == 62)
            {
                for (int I = 0; I < Team_managment_new.singletone.MoveBtns.Length; I++)
                {
                    Team_managment_new.singletone.MoveBtns[I].SetActive(false);
                }
                Team_managment_new.singletone.GradeButtons[0].SetActive(false);
                // Grade button 0 stays hidden while waiting; Team_managment_new.cnt_summ reaching
                // exactly 30 ends the step.
                if (Team_managment_new.cnt_summ == 30)
                {
                    ButtonHighlight.SetActive(false);
                    M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t12", 0, null, null, string.Empty);
                    proc += 1;

                }
            }
            //###########################//###########################//###########################
            else if (proc == 64)
            {
                Team_managment_new.singletone.GradeButtons[0].SetActive(true);
                SetCurrentTask("task23");
                // Shows grade button 0 and snapshots the current XP point count into wasPiastres.
                wasPiastres = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.XP_pointTowar._SysIndex, 0);
                proc += 1;
                ButtonHighlightFallow = Team_managment_new.singletone.GradeButtons[0].transform;
                ButtonHighlight.SetActive(true);
            }
            //#######
            else if (proc == 65)
            {
                for (int I = 0; I < Team_managment_new.singletone.MoveBtns.Length; I++)
                {
                    Team_managment_new.singletone.MoveBtns[I].SetActive(false);
                }
                int tov = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.XP_pointTowar._SysIndex, 0);
                // Exactly three XP points spent ends the grading lesson, releases back, fires
                // Call_BACK and hides the config children.
                if (tov == wasPiastres - 3)
                {
                    ButtonHighlight.SetActive(false);
                    proc += 1;

                    SetNoCurrentTask();

                    Lock_Back = false;
                    ConfigPanel.Singleton.BackBtn.transform.GetChild(0).GetComponent<Button>().interactable = true;
                    ConfigPanel.Singleton.BackBtn.SetActive(true);
                    ConfigPanel.Singleton.Call_BACK();

                    for (int I = 0; I < Lock_ShipConfig.transform.childCount; I++)
                    {
                        Lock_ShipConfig.transform.GetChild(I).gameObject.SetActive(false);
                    }

                    timerANY = 0;
                }
            }
            //#####
            else if (proc == 66)
            {
                for (int I = 0; I < Team_managment_new.singletone.MoveBtns.Length; I++)
                {
                    Team_managment_new.singletone.MoveBtns[I].SetActive(false);
                }
                // A 0.1 second wait from the zero set at 65, then a second back press with the
                // same release before t13.
                timerANY += Time.deltaTime;
                if (timerANY > 0.1f)
                {
                    proc += 1;

                    Lock_Back = false;
                    ConfigPanel.Singleton.BackBtn.transform.GetChild(0).GetComponent<Button>().interactable = true;
                    ConfigPanel.Singleton.BackBtn.SetActive(true);
                    ConfigPanel.Singleton.Call_BACK();

                    M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t13", 0, null, null, string.Empty);
                }
            }
            //############
            else if (proc == 68)//Спец Способности
            {
                // Moves on at once, returns from any screen and points at the world map button;
                // the crew row raycasts blocked at 53 are restored.
                proc += 1;
                ConfigPanel.Singleton.Call_BACK();
                SetCurrentTask("task14_mob");

                ButtonHighlightFallow = Coord_SwitchMap_fromWrld;
                ButtonHighlight.SetActive(true);
                Coord_SwitchMap.gameObject.SetActive(false);

                for (int I = 0; I < Team_managment_new.singletone.team_abor.Length; I++)
                {
                    Team_managment_new.singletone.team_abor[I].raycastTarget = true;
                    Team_managment_new.singletone.team_case[I].raycastTarget = true;
                    Team_managment_new.singletone.team_paru[I].raycastTarget = true;
                }

                Lock_MapExit = false;
            }

            //##########################//##############################//###############################//################################
            //########################################################################//##############################//#######################################

            else if (proc == 69)//Карта + Персонал
            {
                // From here to 79 child 4 of the harbour event's visual is kept on each frame;
                // opening the map frees map movement.
                QuietHarbour.SCR[0].visualComponent.transform.GetChild(4).gameObject.SetActive(true);
                QuietHarbour.SCR[0].visualComponent.transform.GetChild(4).GetComponent<SpriteRenderer>().enabled = true;
                if (NewGlobalMap.MapShowed)
                {
                    proc += 1;
                    Lock_MapMovement = false;
                    ButtonHighlight.SetActive(false);
                    SetNoCurrentTask();



                    //##################
                    timerANY = 0;
                    //##################
                }
            }
            else if (proc == 70)
            {
                QuietHarbour.SCR[0].visualComponent.transform.GetChild(4).gameObject.SetActive(true);
                QuietHarbour.SCR[0].visualComponent.transform.GetChild(4).GetComponent<SpriteRenderer>().enabled = true;

                // Half a second after the map opens, task24 is shown.
                timerANY += Time.deltaTime;
                if (timerANY > 0.5f)
                {
                    SetCurrentTask("task24");
                    proc += 1;
                }
            }
            else if (proc == 71)
            {
                QuietHarbour.SCR[0].visualComponent.transform.GetChild(4).gameObject.SetActive(true);
                QuietHarbour.SCR[0].visualComponent.transform.GetChild(4).GetComponent<SpriteRenderer>().enabled = true;
                // Uses ShipPoint rather than MySelection: squared distance under 0.067, about 0.26
                // units, from the harbour visual opens explain7 and task25 and shows MapAddon2.
                float distance1 = (NewGlobalMap.singletone.ShipPoint.transform.position - QuietHarbour.SCR[0].visualComponent.transform.position).sqrMagnitude;
                if (distance1 < 0.067f)
                {

                    SetExplanation("explain7");
                    SetCurrentTask("task25");
                    MapAddon2.SetActive(true);
                    proc += 1;
                    NewGlobalMap.ClearMapTrack();

                }
            }
            //#####################
            else if (proc == 72)//ожидание нуля

            {
                QuietHarbour.SCR[0].visualComponent.transform.GetChild(4).gameObject.SetActive(true);
                QuietHarbour.SCR[0].visualComponent.transform.GetChild(4).GetComponent<SpriteRenderer>().enabled = true;
                // Pins the route to the harbour as 43 does for the island, with threshold 0.007;
                // child 7 of the harbour visual becoming active asks for the map to be closed.
                float distance1 = (NewGlobalMap.singletone.MySelection.transform.position - QuietHarbour.SCR[0].visualComponent.transform.position).sqrMagnitude;
                if (!NewGlobalMap.DraggingFlag && distance1 > 0.007f)
                {
                    NewGlobalMap.ClearMapTrack();
                }
                //##################
                if (QuietHarbour.SCR[0].visualComponent.transform.GetChild(7).gameObject.activeSelf)
                {
                    SetCurrentTask("task16_mob");

                    NewGlobalMap.ClearMapTrack();
                    MapAddon2.SetActive(false);
                    Lock_MapMovement = true;

                    ButtonHighlightFallow = Coord_SwitchMap;
                    ButtonHighlight.SetActive(true);
                    Coord_SwitchMap.gameObject.SetActive(true);

                    proc += 1;
                }
            }
            //#####################
            else if (proc == 73)
            {
                // Closing the map locks map exit, point sailing and sails before the t14 window.
                if (!NewGlobalMap.MapShowed)
                {
                    SetNoExplanation();
                    SetNoCurrentTask();
                    ButtonHighlight.SetActive(false);
                    Lock_MapExit = true;
                    Allow_PointSwim = false;
                    Lock_ControllParus = true;

                    M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t14", 0, null, null, string.Empty);

                    proc += 1;
                }
            }
            //############
            //###################//###################//####################//#
            //#####################//###################################
            //########################################################################

            else if (proc == 75)//Склад
            {
                // Points at the store button, the only config child left visible.
                SetCurrentTask("task25a");
                ButtonHighlight.SetActive(true);
                ButtonHighlightFallow = Coord_StoreBtn;

                for (int I = 0; I < Lock_ShipConfig.transform.childCount; I++)
                {
                    Lock_ShipConfig.transform.GetChild(I).gameObject.SetActive(false);
                }
                Coord_StoreBtn.gameObject.SetActive(true);
                proc += 1;
            }
            //#############
            else if (proc == 76)
            {
                // When the hold screen opens: back locked, every storage, hold and market category
                // made unclickable except storage category 0, both move-all arrows blocked, and
                // the highlight placed on that category.
                if (Trum_managment_new.singletone.gameObject.activeSelf)
                {
                    Lock_Back = true;
                    SetCurrentTask("task26");
                    TrumSlide.SetActive(true);

                    for (int I = 0; I < Trum_managment_new.singletone.Storage_Categories.Length; I++)
                    {
                        Trum_managment_new.singletone.Storage_Categories[I].GetComponent<Image>().raycastTarget = false;
                    }
                    for (int I = 0; I < Trum_managment_new.singletone.Trum_Categories.Length; I++)
                    {
                        Trum_managment_new.singletone.Trum_Categories[I].GetComponent<Image>().raycastTarget = false;
                    }
                    for (int I = 0; I < Trum_managment_new.singletone.Market_Categories.Length; I++)
                    {
                        Trum_managment_new.singletone.Market_Categories[I].GetComponent<Image>().raycastTarget = false;
                    }
                    Trum_managment_new.singletone.Storage_Categories[0].GetComponent<Image>().raycastTarget = true;

                    Lock_MoveAllLeft.GetComponent<Image>().raycastTarget = false;
                    Lock_MoveAllRight.GetComponent<Image>().raycastTarget = false;

                    ButtonHighlight.SetActive(true);
                    ButtonHighlightFallow = Trum_managment_new.singletone.Storage_Categories[0].transform;

                    proc += 1;

                }
            }
            //############
            else if (proc == 77)
            {
                // ConfigPanel.LAST_ListStorage turning true ends it; the NONE-type goods count at
                // slot 0 is kept for 78.
                if (ConfigPanel.LAST_ListStorage == true)
                {
                    wasPiastres = ConfigPanel.GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.NONE, 0);
                    SetCurrentTask("task27");
                    TrumSlide.SetActive(false);

                    ButtonHighlight.SetActive(false);
                    proc += 1;
                }
            }
            //##########
            else if (proc == 78)//пары
            {
                // Any increase over that count moves on: the move-all control is highlighted, the
                // slot details, their background and the premium offer hidden, and the right
                // move-all arrow made clickable.
                if (ConfigPanel.GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.NONE, 0) > wasPiastres)
                {
                    SetCurrentTask("task28");

                    ButtonHighlight.SetActive(true);
                    ButtonHighlightFallow = Coord_MoveAll;
                    NEW_UI_aditional.singletne.UI_slot_details.SetActive(false);
                    NEW_UI_aditional.singletne.UI_slot_details_BG.SetActive(false);
                    NEW_UI_aditional.singletne.FF_BuyPremium.transform.parent.gameObject.SetActive(false);

                    Lock_MoveAllRight.GetComponent<Image>().raycastTarget = true;
                    proc += 1;
                }
            }
            //#############
            else if (proc == 79)
            {
                // The highlight hides while slot details are open. The step ends when the storage
                // at QuietHarbour.SaveIndex holds neither NONE-type goods nor artefacts.
                ButtonHighlight.SetActive(!NEW_UI_aditional.singletne.UI_slot_details.activeSelf);
                if (ConfigPanel.GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.NONE, QuietHarbour.SaveIndex) == 0 &&
                    ConfigPanel.GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.Artefact, QuietHarbour.SaveIndex) == 0)
                {
                    SetNoCurrentTask();
                    ButtonHighlight.SetActive(false);
                    M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t15", 0, null, null, string.Empty);
                    proc += 1;
                }
            }
            //#####
            //*************************************
            //*************************************
            //##################
            else if (proc == 81)//Ремонт продажа предметов
            {
                // Selling is allowed and moving to storage locked; hold category 0 becomes
                // clickable and the offer list's grandparent is hidden so 801 can detect it
                // opening again.
                SetCurrentTask("task29");
                ButtonHighlight.SetActive(true);
                ButtonHighlightFallow = Trum_managment_new.singletone.Trum_Categories[0].transform;

                Lock_SellBtn = false;
                Lock_StorageBtn = true;

                Lock_MoveAllRight.GetComponent<Image>().raycastTarget = false;
                Trum_managment_new.singletone.Trum_Categories[0].GetComponent<Image>().raycastTarget = true;
                ConfigPanel.Singleton.ItemsPredlog_LIST.transform.parent.parent.gameObject.SetActive(false);

                proc = 801;
            }
            else if (proc == 801)
            {
                // Once that container is active again the highlight moves to the cargo capacity
                // info and proc jumps to 82.
                if (ConfigPanel.Singleton.ItemsPredlog_LIST.transform.parent.parent.gameObject.activeSelf)
                {
                    ButtonHighlight.SetActive(true);
                    ButtonHighlightFallow = ConfigPanel.Singleton.___info_Tov_Gruzopod.transform;
                    proc = 82;
                }
            }
            else if (proc == 82)
            {
                // Recalculates mass every frame; ConfigPanel.GRUZOPODJOMmul becoming non-zero
                // releases back, closes the screen, hides the store button and opens t16.
                ConfigPanel.RecalcMass();

                if (ConfigPanel.GRUZOPODJOMmul != 0)
                {
                    Lock_Back = false;
                    SetNoCurrentTask();
                    ButtonHighlight.SetActive(false);
                    ConfigPanel.Singleton.BackBtn.transform.GetChild(0).GetComponent<Button>().interactable = true;
                    ConfigPanel.Singleton.BackBtn.SetActive(true);
                    ConfigPanel.Singleton.Call_BACK();
                    M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t16", 0, null, null, string.Empty);
                    Coord_StoreBtn.gameObject.SetActive(false);
                    ConfigPanel.Singleton.HideEquipmentDialog();
                    proc += 1;
                }
            }
            //##############
            //##############
            else if (proc == 84)
            {
                // Returns to the world, points at the map button and places the map ship point at
                // (-0.23, 0, 0.54), both position and virtual value.
                Lock_Back = false;
                ConfigPanel.Singleton.BackBtn.SetActive(true);
                ConfigPanel.Singleton.BackBtn.transform.GetChild(0).GetComponent<Button>().interactable = true;
                ConfigPanel.Singleton.Call_BACK();
                SetCurrentTask("task14_mob");

                ButtonHighlightFallow = Coord_SwitchMap_fromWrld;
                ButtonHighlight.SetActive(true);
                Coord_SwitchMap.gameObject.SetActive(true);

                Lock_MapExit = false;
                NewGlobalMap.singletone.ShipPoint.position = NewGlobalMap.singletone.ShipPointVirtual = new Vector3(-0.23f, 0.00f, 0.54f);

                proc = 804;
            }
            else if (proc == 804)
            {
                // The ship point is written again once the map is open, so it holds the same value
                // before and after opening; map movement is then locked.
                if (NewGlobalMap.MapShowed)
                {
                    NewGlobalMap.singletone.ShipPoint.position = NewGlobalMap.singletone.ShipPointVirtual = new Vector3(-0.23f, 0.00f, 0.54f);
                    SetNoCurrentTask();
                    Lock_MapMovement = true;
                    ButtonHighlight.SetActive(false);
                    timerANY = 0;
                    proc = 85;
                }
            }
            //#################
            else if (proc == 85)
            {
                timerANY += Time.deltaTime;
                if (timerANY > 0.5f)
                {
                    M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t17", 0, null, null, string.Empty);
                    proc += 1;
                }
            }
            //#####
            else if (proc == 87)
            {
                // Points at the map close control while Lock_MapExit stays set.
                SetCurrentTask("task1_mob");

                ButtonHighlightFallow = Coord_SwitchMap;
                ButtonHighlight.SetActive(true);
                Coord_SwitchMap.gameObject.SetActive(true);
                Lock_MapExit = true;
                proc += 1;

            }
            //###########
            else if (proc == 88)
            {
                // Closing the map frees sails, steering, point sailing and speed-up and re-enables
                // the speed toggle.
                if (!NewGlobalMap.MapShowed)
                {
                    proc += 1;
                    ButtonHighlight.SetActive(false);

                    SetCurrentTask("task31");
                    SetExplanation("explain8");

                    Lock_ControllParus = false;
                    Lock_RotationShip = false;
                    Allow_PointSwim = true;
                    Lock_SpeedUp = false;

                    NewControlling.singletone.SpeedToggle_Icon.transform.parent.GetChild(0).GetComponent<Button>().interactable = true;
                }
            }
            //#####
            //################################################
            //#####
            else if (proc == 89)//триггер вход в порт
            {
                // Entering the town with InTown_SAVEINDEX 1105 stops the ship (target speed, speed
                // icon, rotation change), cancels point sailing, and opens the store lesson with
                // only hold category 0 clickable.
                if (Events.InTown && Events.InTown_SAVEINDEX == 1105)
                {
                    proc += 1;

                    Lock_ControllParus = true;
                    Lock_RotationShip = true;
                    T_Core.MyShip.Ship_TargetSpeed = 0;
                    NewControlling.singletone.Set_spd_Icon(0);
                    NewControlling.PointTarget = false;
                    NewControlling.singletone.TrackHlight.enableEmission = false;
                    NewControlling.singletone.TrackHlight.Clear();
                    T_Core.MyShip.Ship_RotationChange = 0;
                    NewControlling.singletone.SpeedToggle_Icon.transform.parent.GetChild(0).GetComponent<Button>().interactable = false;

                    Allow_PointSwim = false;

                    //////////////////////////////
                    SetCurrentTask("task32");
                    SetNoExplanation();

                    ButtonHighlight.SetActive(true);
                    ButtonHighlightFallow = Coord_StoreBtn;
                    for (int I = 0; I < Lock_ShipConfig.transform.childCount; I++)
                    {
                        Lock_ShipConfig.transform.GetChild(I).gameObject.SetActive(false);
                    }
                    Coord_StoreBtn.gameObject.SetActive(true);

                    Lock_Back = true;
                    Lock_SellBtn = false;
                    Lock_StorageBtn = true;
                    for (int I = 0; I < Trum_managment_new.singletone.Storage_Categories.Length; I++)
                    {
                        Trum_managment_new.singletone.Storage_Categories[I].GetComponent<Image>().raycastTarget = false;
                    }
                    for (int I = 0; I < Trum_managment_new.singletone.Trum_Categories.Length; I++)
                    {
                        Trum_managment_new.singletone.Trum_Categories[I].GetComponent<Image>().raycastTarget = false;
                    }
                    for (int I = 0; I < Trum_managment_new.singletone.Market_Categories.Length; I++)
                    {
                        Trum_managment_new.singletone.Market_Categories[I].GetComponent<Image>().raycastTarget = false;
                    }
                    Trum_managment_new.singletone.Trum_Categories[0].GetComponent<Image>().raycastTarget = true;
                }
            }
            //###############
            else if (proc == 90)
            {
                // Waits until hold category 0 is active in the hierarchy, then highlights it.
                if (Trum_managment_new.singletone.Trum_Categories[0].activeInHierarchy)
                {
                    ButtonHighlight.SetActive(true);
                    ButtonHighlightFallow = Trum_managment_new.singletone.Trum_Categories[0].transform;

                    proc += 1;
                }
            }
            //#############
            else if (proc == 91)
            {
                // The offer list's grandparent becoming active hides the highlight and moves on.
                if (ConfigPanel.Singleton.ItemsPredlog_LIST.transform.parent.parent.gameObject.activeSelf)
                {
                    ButtonHighlight.SetActive(false);
                    proc += 1;
                }
            }
           //########################
            else if (proc == 92)
            {
                // Reads the same goods count as 54 and ends once the NONE-type count at slot 0 is
                // no larger than it.
                int PIASTS = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_Wund1._Price_TOW[0]._SysIndex, 0);
                if (ConfigPanel.GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.NONE, 0) <= PIASTS)
                {
                    SetNoCurrentTask();
                    M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t18", 0, null, null, string.Empty);
                    proc += 1;
                }
            }
            //#################
            else if (proc == 94)
            {
                ////////////////////////////////
                SetCurrentTask("task33");
                // Switches the clickable category from hold 0 to market 6 and highlights it.
                Trum_managment_new.singletone.Trum_Categories[0].GetComponent<Image>().raycastTarget = false;
                Trum_managment_new.singletone.Market_Categories[6].GetComponent<Image>().raycastTarget = true;

                ConfigPanel.Singleton.HideEquipmentDialog();
                ButtonHighlight.SetActive(true);
                ButtonHighlightFallow = Trum_managment_new.singletone.Market_Categories[6].transform;
                proc = 904;
            }
            else if (proc == 904)
            {
                if (ConfigPanel.Singleton.ItemsPredlog_LIST.gameObject.activeInHierarchy)
                {
                    ButtonHighlight.SetActive(false);
                    // Snapshots the count of goods 18 once the offer list is open.
                    wasPiastres = ConfigPanel.GetTowarCountUNIVERSAL(18, 0);
                    proc = 95;
                }
            }
            else if (proc == 95)
            {
                // Ends when that count has risen by exactly one; the list is refreshed for
                // ConfigPanel.LAST_InList and the timer zeroed.
                if (ConfigPanel.GetTowarCountUNIVERSAL(18, 0) == wasPiastres + 1)
                {
                    proc += 1;
                    SetNoCurrentTask();
                    ConfigPanel.Singleton.Refresh_Predlog_List(ConfigPanel.LAST_InList);
                    timerANY = 0;
                }
            }            
            //#####################
            else if (proc == 96)
            {
                // The 0.01 second wait holds task34 back by at least one frame after the refresh.
                timerANY += Time.deltaTime;
                if (timerANY > 0.01f)
                {
                    SetCurrentTask("task34");
                    proc += 1;
                }
            }
            //###############
            else if (proc == 97)
            {
                // Holding exactly one of goods 254 releases back, closes the screen, hides the
                // config children except the equipment button, and highlights it.
                if (ConfigPanel.GetTowarCountUNIVERSAL(254, 0) == 1)
                {
                    proc += 1;
                    SetCurrentTask("task34a");
                    timerANY = 0;

                    Lock_Back = false;
                    ConfigPanel.Singleton.BackBtn.SetActive(true);
                    ConfigPanel.Singleton.BackBtn.transform.GetChild(0).GetComponent<Button>().interactable = true;
                    ConfigPanel.Singleton.Call_BACK();

                    Lock_ShipConfig.SetActive(true);
                    for (int I = 0; I < Lock_ShipConfig.transform.childCount; I++)
                    {
                        Lock_ShipConfig.transform.GetChild(I).gameObject.SetActive(false);
                    }


                    ConfigPanel.Singleton.HideEquipmentDialog();
                    Coord_Equipment.gameObject.SetActive(true);
                    ButtonHighlight.SetActive(true);
                    ButtonHighlightFallow = Coord_Equipment;
                }
            }
            //############
            else if (proc == 98)
            {
                // Equipment screen open: storage, sell, throw and back locked, every slot made
                // unclickable except AllSlots_New[60], which is highlighted.
                if (NEW_UI_aditional.singletne.UI_conf_equip.activeSelf)
                {
                    SetCurrentTask("task34b");
                    Lock_StorageBtn = true;
                    Lock_SellBtn = true;
                    Lock_ThrowBtn = true;
                    Lock_Back = true;

                    for (int A = 0; A < ConfigPanel.Singleton.AllSlots_New.Length; A++)
                    {
                        ConfigPanel.Singleton.AllSlots_New[A].GetComponent<Image>().raycastTarget = false;
                    }
                    ConfigPanel.Singleton.AllSlots_New[60].GetComponent<Image>().raycastTarget = true;
                    ButtonHighlight.SetActive(true);
                    ButtonHighlightFallow = ConfigPanel.Singleton.AllSlots_New[60].transform;

                    proc += 1;
                }
            }
            //########
            else if (proc == 99)
            {
                if (ConfigPanel.Singleton.ItemsPredlog_LIST.gameObject.activeInHierarchy)
                {
                    ButtonHighlight.SetActive(false);
                }
                else
                {
                    ButtonHighlight.SetActive(true);
                }

                // AllSlots_eqindx[60] other than -1 means slot 60 has been filled; then only slot
                // 61 takes clicks.
                if (ConfigPanel.Singleton.AllSlots_eqindx[60].Get() != -1)
                {
                    ConfigPanel.Singleton.HideEquipmentDialog();
                    SetCurrentTask("task35");
                    ConfigPanel.Singleton.AllSlots_New[60].GetComponent<Image>().raycastTarget = false;
                    ConfigPanel.Singleton.AllSlots_New[61].GetComponent<Image>().raycastTarget = true;
                    ButtonHighlight.SetActive(true);
                    ButtonHighlightFallow = ConfigPanel.Singleton.AllSlots_New[61].transform;

                    proc += 1;
                }
            }
            //#####
            else if (proc == 100)
            {
                // Slot 61's BuyedPerkSlot turning true ends it; clicks on that slot are blocked
                // until 101.
                if (ConfigPanel.Singleton.AllSlots_New[61].BuyedPerkSlot)
                {

                    ConfigPanel.Singleton.AllSlots_New[61].GetComponent<Image>().raycastTarget = false;
                    SetNoCurrentTask();
                    timerANY = 0;
                    proc += 1;
                }
            }
            //################
            else if (proc == 101)
            {
                // After at least one frame, slot 61 takes clicks again and task36 asks to fill it.
                timerANY += Time.deltaTime;
                if (timerANY > 0.01f)
                {
                    SetCurrentTask("task36");
                    ConfigPanel.Singleton.AllSlots_New[61].GetComponent<Image>().raycastTarget = true;
                    proc += 1;
                }
            }
            //################
            else if (proc == 102)
            {
                // Slot 61 filled releases back, closes the screen and opens t19.
                if (ConfigPanel.Singleton.AllSlots_eqindx[61].Get() != -1)
                {
                    Lock_Back = false;
                    ConfigPanel.Singleton.BackBtn.SetActive(true);
                    ConfigPanel.Singleton.BackBtn.transform.GetChild(0).GetComponent<Button>().interactable = true;
                    ConfigPanel.Singleton.Call_BACK();

                    SetNoCurrentTask();
                    ConfigPanel.Singleton.HideEquipmentDialog();
                    M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t19", 0, null, null, string.Empty);

                    ButtonHighlight.SetActive(false);
                    proc += 1;
                }
            }
            //##############
            else if (proc == 104)
            {
                // Shows the artefact button and every object in Coord_ArtefFX, highlights it and
                // locks back.
                ConfigPanel.Singleton.Call_BACK();
                for (int I = 0; I < Lock_ShipConfig.transform.childCount; I++)
                {
                    Lock_ShipConfig.transform.GetChild(I).gameObject.SetActive(false);
                }

                Coord_Artef.gameObject.SetActive(true);
                for (int I = 0; I < Coord_ArtefFX.Length; I++)
                {
                    Coord_ArtefFX[I].SetActive(true);
                }


                SetCurrentTask("task37");
                ButtonHighlight.SetActive(true);
                ButtonHighlightFallow = Coord_Artef;
                proc += 1;

                Lock_Back = true;
            }
            //#####
            else if (proc == 105)
            {
                // Artefact screen open: slot 24 becomes clickable and highlighted.
                if (NEW_UI_aditional.singletne.UI_conf_artef.activeSelf)
                {
                    SetCurrentTask("task38");
                    ButtonHighlight.SetActive(true);
                    ButtonHighlightFallow = ConfigPanel.Singleton.AllSlots_New[24].gameObject.transform;
          
                    ConfigPanel.Singleton.AllSlots_New[24].GetComponent<Image>().raycastTarget = true;


                    proc += 1;
                }
            }
            //#####
            else if (proc == 106)
            {
                if (ConfigPanel.Singleton.ItemsPredlog_LIST.gameObject.activeInHierarchy)
                {
                    ButtonHighlight.SetActive(false);
                }
                else
                {
                    ButtonHighlight.SetActive(true);
                }

                // Slot 24 filled moves the click permission and highlight to slot 27.
                if (ConfigPanel.Singleton.AllSlots_eqindx[24].Get() != -1)
                {
                    SetCurrentTask("task38a");
                    ButtonHighlightFallow = ConfigPanel.Singleton.AllSlots_New[27].gameObject.transform;
                    ConfigPanel.Singleton.AllSlots_New[24].GetComponent<Image>().raycastTarget = false;
                    ConfigPanel.Singleton.AllSlots_New[27].GetComponent<Image>().raycastTarget = true;


                    proc += 1;
                }
            }
            //#####
            else if (proc == 107)
            {
                if (ConfigPanel.Singleton.ItemsPredlog_LIST.gameObject.activeInHierarchy)
                {
                    ButtonHighlight.SetActive(false);
                }
                else
                {
                    ButtonHighlight.SetActive(true);
                }

                // Slot 27 filled releases back, closes the screen and opens t20.
                if (ConfigPanel.Singleton.AllSlots_eqindx[27].Get() != -1)
                {
                    ConfigPanel.Singleton.HideEquipmentDialog();
                    ConfigPanel.Singleton.AllSlots_New[27].GetComponent<Image>().raycastTarget = false;

                    Lock_Back = false;
                    ConfigPanel.Singleton.BackBtn.SetActive(true);
                    ConfigPanel.Singleton.BackBtn.transform.GetChild(0).GetComponent<Button>().interactable = true;
                    ConfigPanel.Singleton.Call_BACK();

                    SetNoCurrentTask();
                    M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t20", 0, null, null, string.Empty);

                    ButtonHighlight.SetActive(false);
                    proc += 1;
                }
            }
            //##############
            else if (proc == 109)
            {
                // Points at the world map button and frees map exit.
                ConfigPanel.Singleton.Call_BACK();
                SetCurrentTask("task14_mob");

                ButtonHighlightFallow = Coord_SwitchMap_fromWrld;
                ButtonHighlight.SetActive(true);
                Coord_SwitchMap.gameObject.SetActive(false);

                Lock_MapExit = false;

                proc += 1;
            }
            //##############
            else if (proc == 110)
            {
                // Map open: task39, map movement freed, and the third location spawned at its
                // prefab position without the OFFSET shift, since 111 compares it with ShipPoint.
                if (NewGlobalMap.MapShowed)
                {
                    SetCurrentTask("task39");
                    Location_tutor3_inited = Instantiate(Location_tutor3);
                    proc += 1;
                    Coord_SwitchMap.gameObject.SetActive(false);

                    Lock_MapMovement = false;
                    ButtonHighlight.SetActive(false);
                }
            }
            //##############
            else if (proc == 111)//Метка неожиданной встречи
            {
                // The new tutorial relabels the menu button and restyles the task window (font 32,
                // child 1 hidden) on its only frame here.
                if (TUT.newTUT)
                {
                    MenuTutorBtnTitleShadow.text = MenuTutorBtnTitle.text = H_Localization.GetTextLang("Tutorial_exit", string.Empty);
                    MenuTutorBtnTitle.GetComponent<H_locaHolder>().LocaLink = "Tutorial_exit";
                    MenuTutorBtnTitleShadow.GetComponent<H_locaHolder>().LocaLink = "Tutorial_exit";
                    MenuTutorBtnTitleShadow.transform.localScale = MenuTutorBtnTitle.transform.localScale = new Vector3(0.65f, 0.65f, 1);
                    TaskWindow.transform.GetChild(0).GetComponent<Text>().fontSize = 32;
                    TaskWindow.transform.GetChild(1).gameObject.SetActive(false);
                }
                // distance1 stays 0 for the new tutorial, so Location_tutor3_inited is only read
                // on the old path, which waits until ShipPoint is within sqrt(0.05), about 0.224,
                // of it.
                float distance1 = 0;

                if (!TUT.newTUT)
                {
                    distance1 = (NewGlobalMap.singletone.ShipPoint.transform.position - Location_tutor3_inited.transform.position).sqrMagnitude;
                }

                if ((distance1 < 0.05f)||TUT.newTUT)
                {
                    proc += 1;

                    Destroy(Location_tutor3_inited);

                    // visual2 fires the fight bar's delegate at once through FightBarAct(0);
                    // otherwise a bandits bar is raised, the map locked and the same delegate
                    // waits for a press. Either way the delegate calls Ship_Map_TimeGoStop with an
                    // empty callback.
                    if (TUT.newTUT_visual2)
                    {
                        Events.Singletone.FightBAR_Delegate[0] = delegate ()
                        {
                            H_Core.H_delegate TempDel = delegate ()
                            {
                                return;
                            };
                            NEW_UI_aditional.singletne.Ship_Map_TimeGoStop(TempDel);
                        };
                        Events.Singletone.FightBarAct(0);
                    }
                    else
                    {
                        GenFightIcon(false, "bandits", 0);
                        Lock_MapMovement = true;
                        NewGlobalMap.ClearMapTrack();

                        SetCurrentTask("task40");
                        Events.Singletone.FightBAR_Delegate[0] = delegate ()
                        {
                            H_Core.H_delegate TempDel = delegate ()
                            {
                                return;
                            };
                            NEW_UI_aditional.singletne.Ship_Map_TimeGoStop(TempDel);
                        };


                    }


                }
            }
            else if (proc == 112)//Вход в бой + генерация фрегата
            {
                // Once out of the map, the Пират_3 params are spawned behind and to the left of
                // the player. For a ship at (10, 0, 20) facing +z with right along +x, the new
                // tutorial spawns at (8, 0, 17) and the old one at (6, 0, 14).
                if (!NewGlobalMap.MapShowed)
                {
                    if (TUT.newTUT)
                    {
                        TaskWindow.SetActive(false);
                    }
                    else
                    {
                        SetCurrentTask("task41");
                    }
                    Allow_PointSwim = true;
                    Vector3 Pos;
                    if (TUT.newTUT)
                    {
                        Pos = T_Core.MyShip.transform.position - T_Core.MyShip.transform.forward * 3f - T_Core.MyShip.transform.right * 2f;
                    }
                    else
                    {
                        Pos = T_Core.MyShip.transform.position - T_Core.MyShip.transform.forward * 6f - T_Core.MyShip.transform.right * 4f;
                    }

                    // If no child of ShipListLoader.SingletoneEnemy has that ID, EnemyTrain keeps
                    // its previous value.
                    for (int A = 0; A < ShipListLoader.SingletoneEnemy.transform.childCount; A++)
                    {
                        if (ShipListLoader.SingletoneEnemy.transform.GetChild(A).GetComponent<ShipParams>().ID == "Пират_3")
                        {
                            T_Core.MySelf.InitShipAsPlayer(ShipListLoader.SingletoneEnemy.transform.GetChild(A).GetComponent<ShipParams>(), -1, 0, Pos.x, Pos.z, 45, false, true, 0.5f, true, true, null);

                            EnemyTrain = T_Core.LastSpounedShip;
                            break;
                        }
                    }

                    Lock_RotationShip = false;
                    Lock_ControllParus = false;
                    NewControlling.singletone.SpeedToggle_Icon.transform.parent.GetChild(0).GetComponent<Button>().interactable = true;
                    proc += 1;

                    timerANY = 0;
                }
            }
            //####
            else if (proc == 113)
            {
                // For half a second the enemy is moved every frame; timerANY was zeroed at 112.
                timerANY += Time.deltaTime;
                Vector3 Pos;
                if (TUT.newTUT)
                {
                    Pos = T_Core.MyShip.transform.position - T_Core.MyShip.transform.forward * 3f - T_Core.MyShip.transform.right * 2f;
                }
                else
                {
                    Pos = T_Core.MyShip.transform.position - T_Core.MyShip.transform.forward * 6f - T_Core.MyShip.transform.right * 4f;
                }

                // visual2 keeps the enemy 9 units along -x and 1 along -z from the player at its
                // own height; otherwise it sits at the spawn offset.
                if (TUT.newTUT_visual2)
                {
                    EnemyTrain.transform.position = new Vector3(T_Core.MyShip.transform.position.x - 9.0f, EnemyTrain.transform.position.y, T_Core.MyShip.transform.position.z - 1);

                }
                else
                {
                    EnemyTrain.transform.position = Pos;
                }


                // Both variants set timerANY to 2 before 1130; the new fight lesson counts it down
                // as a pause before the camera sweep, the old path counts it up.
                if (timerANY > 0.5f)
                {
                    if (TUT.newTUT)
                    {
                        timerANY = 2.0f;
                    }
                    else
                    {
                        timerANY = 2.0f;
                    }


                    proc = 1130;
                    if (TUT.newTUT)
                    {
                        // New-tutorial lock-down, like proc 0 plus Lock_enemy_shoot: every control
                        // frozen and both ships stopped.
                        TUT.TUT_controls_enable = false;


                        // Врага
                        EnemyTrain.Ship_CurrentSpeed = 0;
                        EnemyTrain.Ship_TargetSpeed = 0;

                        Lock_MapMovement = true;
                        H_Network.singletone.MAIN_button.SetActive(false);
                        H_Network.singletone.MAIN_button_region.SetActive(false);
                        Lock_FracFlagSelect2.SetActive(false);
                        Lock_JournalCall = true;
                        Lock_Journ.GetComponent<Button>().interactable = false;
                        Lock_zoom = true;
                        Lock_firstPerson = true;
                        Lock_RMB_rot = true;
                        Lock_Podzorka_zoom = true;

                        //запрет на управление мышью - клавиатурой + скрыть локацию
                        Allow_PointSwim = false;
                        Lock_RotationShip = true;
                        Lock_shoot = true;
                        Lock_enemy_shoot = true;
                        Lock_canonRot = true;
                        Lock_MapExit = true;
                        Lock_SpeedUp = true;
                        Lock_hireSalag = true;
                        Team_managment_new.singletone.team_hire[0].transform.GetChild(0).GetComponent<Button>().interactable = false;
                        Lock_SellBtn = true;
                        Lock_StorageBtn = false;
                        Lock_Artefacts = true;
                        Lock_AmunitionChange = true;
                        NewControlling.singletone.CanonRotation_text.transform.parent.gameObject.SetActive(false);
                        Trum_managment_new.singletone.Storage_Categories[8].GetComponent<Button>().interactable = false;
                        Trum_managment_new.singletone.Trum_Categories[8].GetComponent<Button>().interactable = false;
                        Trum_managment_new.singletone.Market_Categories[9].GetComponent<Button>().interactable = false;

                        Lock_ControllParus = true;
                        T_Core.MyShip.Ship_TargetSpeed = T_Core.MyShip.Ship_CurrentSpeed = 0;
                        // For visual2 the speeds are then overwritten: the player moves at 1 and
                        // the enemy at 0.5, the camera is set to Rot_X and Rot_Z 360, and camera
                        // rotation by finger or mouse is switched off.
                        if (TUT.newTUT_visual2)
                        {
                            T_Core.MyShip.Ship_TargetSpeed = T_Core.MyShip.Ship_CurrentSpeed = 1;
                            EnemyTrain.Ship_TargetSpeed = EnemyTrain.Ship_CurrentSpeed = 0.5f;
                       

                            H_camera.CurCamera.Rot_X = 360;
                            H_camera.CurCamera.Rot_Z = 360;
                            timerANY = 2.0f;

                            H_camera.CurCamera.Rot_By_LMB_or_Finger = false;
                            H_camera.CurCamera.Rot_By_RMB_or_TwoFingers = false;
                        }
                        NewControlling.PointTarget = false;
                        NewControlling.singletone.TrackHlight.enableEmission = false;
                        NewControlling.singletone.TrackHlight.Clear();
                        NewControlling.singletone.SpeedToggle_Icon.transform.parent.GetChild(0).GetComponent<Button>().interactable = false;
                        Lock_FracFlagSelect2.SetActive(false);
                        Lock_ShipConfig.SetActive(false);
                        Coord_SwitchMap.gameObject.SetActive(true);


                        //needed for second part tutorial

                        ButtonHighlight.transform.position = CamAlignBtn.transform.position;
                        // The highlight is pinned over CamAlignBtn: following its own transform
                        // means the follow step copies its position onto itself, so it stays put.
                        ButtonHighlightFallow = ButtonHighlight.transform;
                        CamAlignBtn.GetComponent<Button>().interactable = false;
                        // TutText is made here; assigning transform.parent keeps its world
                        // position.
                        TutText = Instantiate(TaskWindow);
                        TutText.transform.parent = gameObject.transform;
                        TutText.GetComponent<RectTransform>().sizeDelta = new Vector2(TutText.GetComponent<RectTransform>().sizeDelta.x * 1.3f, TutText.GetComponent<RectTransform>().sizeDelta.y * 1.2f);
                        TutText.transform.GetChild(0).GetComponent<Text>().fontSize = 32;
                        TutText.transform.GetChild(1).gameObject.SetActive(false);



                    }
                }
            }
            //##################################
            else if (proc == 1130 && newTUT)
            {

                // visual2 fight lesson, a float step machine: 0 camera sweep, 1 waiting for the
                // enemy marker, 2 to 2.3 first window and freeze, 3 to 4 first aimed shot, 41
                // second marker, 5 to 6 second shot, 7 finish.
                if (TUT.newTUT_visual2)
                {
                    // Whenever the highlight is hidden it is reset to 750 so the next shrink
                    // starts full size.
                    if (!ButtonHighlight.activeSelf)
                    {
                        Highlight_Size(1, 750, 750);
                    }
                    //IF.IN#1
                    if (timerANY <= 0 && H_camera.CurCamera.Rot_Z > 220f && TUT.newTUT_visual2 && step < 2)
                    {
                        // Camera sweep after the two-second pause: each frame Rot_Z drops 1, Rot_X
                        // rises 0.15 and field of view 0.1, while Rot_Z is above 220 and step is
                        // below 2. From the 360 set at 113, 135 frames land exactly on 225,
                        // setting step 1; the sweep runs on to 220, 140 frames in all adding 21 to
                        // Rot_X and 14 to the field of view, unless step reaches 2 first.
                        H_camera.CurCamera.Rot_Z -= 1.0f;
                        H_camera.CurCamera.Rot_X += 0.15f;
                        H_camera.CurCamera.gameObject.GetComponent<Camera>().fieldOfView += 0.1f;
                        if (H_camera.CurCamera.Rot_Z == 225.0f)
                        {
                            step = 1;
                        }
                    }
                    // While step is 1 the enemy's yaw is held at -45 degrees every frame.
                    if (step == 1)
                    {
                       EnemyTrain.transform.rotation = Quaternion.Euler(0, -45f, 0);
                    }


                    // Countdown of the shared timer, used for the initial pause and the waits at
                    // 2.3 and 7.
                    if (timerANY > 0 && TUT.newTUT_visual2)
                    {
                        timerANY -= Time.deltaTime;
                    }


                    // With player control off the ship is turned by passing Ship_RotationChange to
                    // H_math.Fade with -0.25 once past step 2.1 while Ship_RotationCurr360 is
                    // under 110, and otherwise with -0.55 from step 1 onward, both with 2.5.
                    if (step > 2.1f && !TUT.TUT_controls_enable && T_Core.MyShip.Ship_RotationCurr360 < 110)
                    {
                        H_math.Fade(ref T_Core.MyShip.Ship_RotationChange, -0.25f, 2.5f);
                    }
                    else if (step > 1 && !TUT.TUT_controls_enable)
                    {
                        H_math.Fade(ref T_Core.MyShip.Ship_RotationChange, -0.55f, 2.5f);
                    }


                    //IF.IN#2
                    if (EnemyTrain.case_HP.Get() > 0 && EnemyTrain.MyMarker.transform.GetChild(4).gameObject.activeSelf && TUT.newTUT_visual2 && step == 1)
                    {
                        // Enemy marker child 4 appearing, with the enemy still afloat, gives
                        // camera rotation back and restores and highlights the shoot button.
                        H_camera.CurCamera.Rot_By_LMB_or_Finger = true;
                        H_camera.CurCamera.Rot_By_RMB_or_TwoFingers = true;

                        NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetComponent<Button>().interactable = true;
                        NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetChild(1).gameObject.SetActive(true);
                        NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetChild(2).gameObject.SetActive(true);
                        ButtonHighlight.SetActive(true);
                        ButtonHighlightFallow = NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform;


                        // The highlight shrinks 25 per frame from 750; on the frame it is 100 or
                        // less shooting unlocks and step becomes 2.
                        if (ButtonHighlight.GetComponent<RectTransform>().sizeDelta.x > 100)
                        {
                            Highlight_Size(1, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.x - 25, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.y - 25);
                        }
                        else
                        {
                            Lock_shoot = false;
                            step = 2;

                        }

                    }

                    //IF.IN#3

                    if (step == 2 && !M_Event_ResultWin.singletone.MySelf.activeSelf)
                    {
                        // Once no result window is showing, a one-page window opens and the lesson
                        // waits at 2.1.
                        Sprite[] spritears1 = new Sprite[] { TutorImages[1] };
                        string[] stringars1 = new string[] { H_Localization.GetTextLang("t_mobile_1_0", string.Empty) };

                        M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN(string.Empty, 1, stringars1, spritears1, string.Empty);

                        step = 2.1f;
                    }
                    //IF.IN#4
                    if (EnemyTrain.case_HP.Get() > 0 && EnemyTrain.MyMarker.transform.GetChild(4).gameObject.activeSelf && TUT.newTUT_visual2 && step == 2.1f)
                    {

                        // At 2.1, while the marker is visible, the slow-motion factor is set to 0
                        // every frame; step 2.2 is not written in this method, so this lasts until
                        // step is set from outside.
                        H_Core.SetSlowMo(0.0f);
                    }

                    //IF.IN#5

                    if (step == 2.2f)
                    {
                        // 2.2 restores the slow-motion factor to 1, zeroes the enemy's sail HP by
                        // subtracting it from itself, and starts a three-second countdown before
                        // 2.3.
                        H_Core.SetSlowMo(1.0f);
                        EnemyTrain.parus_HP -= EnemyTrain.parus_HP;


                        step = 2.3f;
                        timerANY = 3;
                    }

                    //IF.IN#6

                    if (step == 2.3f && timerANY <= 0)
                    {
                        // At 2.3 with the countdown spent, the two-page window opens and step
                        // becomes 3.
                        Sprite[] spritears1 = new Sprite[] { TutorImages[0], TutorImages[1] };
                        string[] stringars1 = new string[] { H_Localization.GetTextLang("t_mobile_1_1", string.Empty),
                                                             H_Localization.GetTextLang("t_mobile_1_2", string.Empty) };

                        M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t_mobile_1", 2, stringars1, spritears1, string.Empty);

                        step = 3;
                    }

                    //IF.IN#7
                    if (EnemyTrain.case_HP.Get() > 0 && EnemyTrain.MyMarker.transform.GetChild(4).GetComponent<Image>().fillAmount > 0f && TUT.newTUT_visual2 && step == 3)
                    {
                        // At step 3 the slow-motion factor is set to 0 whenever the marker has any
                        // fill.
                        H_Core.SetSlowMo(0.0f);
                    }
                    //IF.IN#8
                    if (EnemyTrain.case_HP.Get() > 0 && EnemyTrain.MyMarker.transform.GetChild(4).gameObject.activeSelf
                        && EnemyTrain.MyMarker.transform.GetChild(4).GetComponent<Image>().fillAmount == 1f &&
                        TUT.newTUT_visual2 && (step == 3 || step == 5))
                    {
                        // A full marker (fillAmount exactly 1) at step 3 or 5 fires Manual_Shoot
                        // and advances to 4 or 6. The fill is reset to 0, so the step-4 test
                        // below, which needs a positive fill, cannot pass on the same frame.
                        step += 1;
                        EnemyTrain.MyMarker.transform.GetChild(4).GetComponent<Image>().fillAmount = 0;
                        NewControlling.singletone.Manual_Shoot();
                    }

                    //IF.IN#9

                    if(step == 4 && EnemyTrain.MyMarker.transform.GetChild(4).GetComponent<Image>().fillAmount > 0f)
                    {
                        // Step 4 waits for the marker to start filling again, then disables
                        // shooting, sets marker child 9 to 750 square and opens the second
                        // two-page window at 41.
                        ButtonHighlight.SetActive(false);
                        NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetComponent<Button>().interactable = false;
                        NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetChild(1).gameObject.SetActive(false);
                        NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetChild(2).gameObject.SetActive(false);
                        EnemyTrain.MyMarker.transform.GetChild(9).GetComponent<RectTransform>().sizeDelta = new Vector2(750, 750);
                        step = 41;
                        Sprite[] spritears1 = new Sprite[] { TutorImages[2], TutorImages[3] };
                        string[] stringars1 = new string[] { H_Localization.GetTextLang("t_mobile_2_1", string.Empty) ,
                                                             H_Localization.GetTextLang("t_mobile_2_2", string.Empty) };

                        M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN(string.Empty, 2, stringars1, spritears1, string.Empty);
                    }
                    //IF.IN#10

                    if (step == 41 && !M_Event_ResultWin.singletone.MySelf.activeSelf)
                    {
                        // After that window closes, child 9 and ButtonHighlight2 shrink 25 per
                        // frame while child 9 is wider than 300; from 750 that is 18 frames, and
                        // the next frame moves to 5 and sets the enemy hull to 200.
                        EnemyTrain.MyMarker.transform.GetChild(9).gameObject.SetActive(true);
                        if (EnemyTrain.MyMarker.transform.GetChild(9).GetComponent<RectTransform>().sizeDelta.x > 300)
                        {
                            Highlight_Size(2, (int)ButtonHighlight2.GetComponent<RectTransform>().sizeDelta.x - 25, (int)ButtonHighlight2.GetComponent<RectTransform>().sizeDelta.y - 25);
                            EnemyTrain.MyMarker.transform.GetChild(9).GetComponent<RectTransform>().sizeDelta = new Vector2(
                                (int)EnemyTrain.MyMarker.transform.GetChild(9).GetComponent<RectTransform>().sizeDelta.x - 25,
                                (int)EnemyTrain.MyMarker.transform.GetChild(9).GetComponent<RectTransform>().sizeDelta.y - 25);
                        }
                        else
                        {
                            step = 5;
                            EnemyTrain.case_HP.Set(200);
                        }

                    }

                    //IF.IN#11
                    if (step == 6)
                    {
                        // Second shot done: child 9 hidden, enemy hull zeroed by self-subtraction,
                        // steering and shooting freed, the highlight collapsed to 0 and a
                        // three-second countdown started.
                        EnemyTrain.MyMarker.transform.GetChild(9).gameObject.SetActive(false);
                        EnemyTrain.case_HP -= EnemyTrain.case_HP;
                        Lock_RotationShip = false;
                        Lock_shoot = false;
                        NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetComponent<Button>().interactable = true;
                        NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetChild(1).gameObject.SetActive(true);
                        NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetChild(2).gameObject.SetActive(true);
                        timerANY = 3;
                        Highlight_Size(1, 0, 0);

                        step += 1;
                    }




                    //IF.IN#12
                    if (step == 7 && timerANY <= 0)
                    {
                        // When the countdown ends the lesson closes: artefacts unlocked, sails
                        // stopped, PickUP called and proc jumps to 149.
                        SetNoCurrentTask();

                        Lock_Artefacts = false;
                        NewControlling.singletone.SetParusSpeed(0);
                        NewControlling.singletone.PickUP();

                        proc = 149;
                        step += 1;
                    }

                }









                // Non-visual2 hint lesson, steps 0 to 5, driven by nextStep and TutText. The moves
                // from 0 to 1, 2 to 3 and 4 to 5 are not written in this method.
                if (step < 6 && !TUT.newTUT_visual2)
                {

                        //IF.IN#-1
                        if (timerANY > 0)
                        {
                            // A positive timer counts down and keeps TutText and both highlights
                            // hidden, re-arming nextStep for the next hint.
                            timerANY -= Time.deltaTime;
                            if (TutText != null)
                            {
                                TutText.SetActive(false);
                                ButtonHighlight.SetActive(false);
                                ButtonHighlight2.SetActive(false);
                                nextStep = true;
                            }
                        }



                        //IF.IN#0

                        if (!ButtonHighlight.activeSelf)
                        {
                            // Hidden highlights are reset to 750 so each hint's shrink starts full
                            // size.
                            Highlight_Size(1, 750, 750);
                        }
                        if (!ButtonHighlight2.activeSelf)
                        {
                            Highlight_Size(2, 750, 750);
                        }
                        ///------------
                        if (step == 0 && CamAlignBtn && timerANY <= 0 && nextStep)
                        {

                            // Step 0: the highlight sits on CamAlignBtn, which becomes clickable,
                            // with TutText placed 150 right and 150 up of it; once the shrink
                            // reaches 100 or less the size is fixed at 110 and nextStep cleared.
                            ButtonHighlight.SetActive(true);
                            CamAlignBtn.GetComponent<Button>().interactable = true;


                            if (TutText != null)
                            {
                                TutText.transform.position = new Vector3(ButtonHighlight.transform.position.x + 150, ButtonHighlight.transform.position.y + 150, TaskWindow.transform.position.z);
                                TutText.transform.GetChild(0).GetComponent<Text>().text = newtexts[(int)step];
                                TutText.SetActive(true);

                            }
                            ///---------
                            if (ButtonHighlight.GetComponent<RectTransform>().sizeDelta.x > 100)
                            {
                                Highlight_Size(1, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.x - 25, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.y - 25);
                            }
                            else
                            {
                                Highlight_Size(1, 110, 110);
                                nextStep = false;

                            }




                        }
                        ///------------
                        //IF.IN#1

                        if (step == 1 && timerANY <= 0 && nextStep)
                        {
                            // Step 1: highlights over the left and right steering areas, steering
                            // freed. Both shrink while the first is above 250; after 20 frames it
                            // stands at 250 and the next frame sets it to 260 and clears nextStep.
                            ButtonHighlight.transform.position = NewControlling.singletone.LeftBg.transform.position;
                            ButtonHighlight.SetActive(true);
                            ButtonHighlight2.transform.position = NewControlling.singletone.RightBg.transform.position;

                            TutText.transform.position = new Vector3(ButtonHighlight.transform.position.x + 300, ButtonHighlight.transform.position.y + 150, TaskWindow.transform.position.z);

                            Lock_RotationShip = false;

                            if (TutText != null)
                            {
                                TutText.transform.GetChild(0).GetComponent<Text>().text = newtexts[(int)step];
                                TutText.SetActive(true);

                            }
                            ///------------
                            if (ButtonHighlight.GetComponent<RectTransform>().sizeDelta.x > 250)
                            {
                                Highlight_Size(1, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.x - 25, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.y - 25);
                                Highlight_Size(2, (int)ButtonHighlight2.GetComponent<RectTransform>().sizeDelta.x - 25, (int)ButtonHighlight2.GetComponent<RectTransform>().sizeDelta.y - 25);
                            }
                            else
                            {
                                Highlight_Size(1, 260, 260);
                                nextStep = false;

                            }
                        }

                        ///////////////////

                        /////////////

                        //IF.IN#2-0
                        if (EnemyTrain.MyMarker.transform.GetChild(4).gameObject.activeSelf && step == 1)
                    {
                        // Marker child 4 appearing during step 1 moves to 2: highlight on the
                        // shoot button, second highlight off, shooting freed, steering locked and
                        // newtexts[2] shown.
                        ButtonHighlight.SetActive(true);
                        ButtonHighlightFallow = NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform;
                        TutText.transform.position = new Vector3(NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.position.x + 150, NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.position.y + 150, TaskWindow.transform.position.z);
                       
                        ///----------

                            ButtonHighlight2.SetActive(false);
                            step = 2;
                            Lock_shoot = false;
                            Lock_RotationShip = true;


                            NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetComponent<Button>().interactable = true;
                            NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetChild(1).gameObject.SetActive(true);
                            NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetChild(2).gameObject.SetActive(true);
                        Highlight_Size(1, 750, 750);



                        if (TutText != null)
                            {
                                TutText.transform.GetChild(0).GetComponent<Text>().text = newtexts[(int)step];
                                TutText.SetActive(true);

                            }

                        }
                        ///-----
                        if (EnemyTrain.MyMarker.transform.GetChild(4).gameObject.activeSelf && step == 2 && !nextStep)
                    {
                        // At step 2 the highlight shrinks onto the shoot button; at 100 or less it
                        // is set to 110 and nextStep becomes true.
                        if (ButtonHighlight.GetComponent<RectTransform>().sizeDelta.x > 100)
                        {
                            Highlight_Size(1, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.x - 25, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.y - 25);
                        }
                        else
                        {
                            Highlight_Size(1, 110, 110);
                            nextStep = true;

                        }

                    }

                    //IF.IN#2-1
                    if (step == 3 && nextStep)
                        {
                        // Step 3 with nextStep shows newtexts[3] and shrinks the highlight to 110,
                        // then clears nextStep.
                        ButtonHighlight.SetActive(true);
                            if (TutText != null)
                            {
                                TutText.transform.GetChild(0).GetComponent<Text>().text = newtexts[(int)step];
                                TutText.SetActive(true);

                            }

                            if (ButtonHighlight.GetComponent<RectTransform>().sizeDelta.x > 100)
                            {
                                Highlight_Size(1, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.x - 25, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.y - 25);
                            }
                            else
                            {
                                nextStep = false;
                                Highlight_Size(1, 110, 110);
                            }

                        }


                        //IF.IN#2-3
                        if (EnemyTrain.MyMarker.transform.GetChild(4).gameObject.activeSelf && step == 3)

                    {
                        // Checked right after the step-3 block, so a visible marker at step 3
                        // moves to 4 in the same frame: shooting locked, both highlights off,
                        // marker child 9 set to 750 and newtexts[4] shown.
                        step = 4;
                        Lock_shoot = true;
                        ButtonHighlight.SetActive(false);
                        ButtonHighlight2.SetActive(false);
                        EnemyTrain.MyMarker.transform.GetChild(9).GetComponent<RectTransform>().sizeDelta = new Vector2(750, 750);
                        Highlight_Size(1, 750, 750);
                        if (TutText != null)
                            {
                                TutText.transform.GetChild(0).GetComponent<Text>().text = newtexts[(int)step];
                                TutText.SetActive(true);

                            }

                        }

                        //--------------

                        //IF.IN#2-4
                        if (EnemyTrain.MyMarker.transform.GetChild(4).gameObject.activeSelf && step == 4)

                    {
                        // At step 4 child 9 and ButtonHighlight2 shrink 25 per frame while child 9
                        // is wider than 300, then stay there.
                        EnemyTrain.MyMarker.transform.GetChild(9).gameObject.SetActive(true);
                        if (EnemyTrain.MyMarker.transform.GetChild(9).GetComponent<RectTransform>().sizeDelta.x > 300)
                        {
                            Highlight_Size(2, (int)ButtonHighlight2.GetComponent<RectTransform>().sizeDelta.x - 25, (int)ButtonHighlight2.GetComponent<RectTransform>().sizeDelta.y - 25);
                            EnemyTrain.MyMarker.transform.GetChild(9).GetComponent<RectTransform>().sizeDelta = new Vector2(
                                (int)EnemyTrain.MyMarker.transform.GetChild(9).GetComponent<RectTransform>().sizeDelta.x - 25,
                                (int)EnemyTrain.MyMarker.transform.GetChild(9).GetComponent<RectTransform>().sizeDelta.y - 25);
                        }

                        }

                        //IF.IN#2-5
                        if (EnemyTrain.MyMarker.transform.GetChild(4).gameObject.activeSelf && step == 4 &&
                        EnemyTrain.MyMarker.transform.GetChild(4).GetComponent<Image>().fillAmount == 1 && !nextStep)
                    {
                            // A full marker at step 4 with nextStep false frees shooting and
                            // shrinks the highlight onto the shoot button; at 100 or less it is
                            // fixed at 110 and nextStep set.
                            ButtonHighlight.SetActive(true);
                            Lock_shoot = false;
                            NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetComponent<Button>().interactable = true;
                            NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetChild(1).gameObject.SetActive(true);
                            NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetChild(2).gameObject.SetActive(true);

                            if (ButtonHighlight.GetComponent<RectTransform>().sizeDelta.x > 100)
                            {
                                Highlight_Size(1, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.x - 25, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.y - 25);
                            }
                            else
                            {
                                nextStep = true;
                                Highlight_Size(1, 110, 110);

                            }
                        }



                        //IF.IN#2-6


                        if (step == 5)
                        {
                            // Step 5 zeroes the enemy hull, locks and hides shooting, sets the
                            // timer to 1, collapses both highlights, hides child 9, destroys
                            // TutText and moves to 6.
                            EnemyTrain.case_HP -= EnemyTrain.case_HP;

                            NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetComponent<Button>().interactable = false;
                            NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetChild(1).gameObject.SetActive(false);
                            NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetChild(2).gameObject.SetActive(false);
                            Lock_shoot = true;
                            timerANY = 1;
                            SetNoCurrentTask();
                            Highlight_Size(1, 0, 0);
                            Highlight_Size(2, 0, 0);
                            EnemyTrain.MyMarker.transform.GetChild(9).gameObject.SetActive(false);
                            Destroy(TutText);
                            step += 1;

                        }
                }
                else if (!TUT.newTUT_visual2)
                {
                    // From step 6 on, the timer set to 1 at step 5 counts up; past 3, about two
                    // seconds later, the lesson ends straight at proc 153, skipping 149 to 152.
                    if (timerANY >= 1)
                    {
                        timerANY += Time.deltaTime;
                    }

                    //IF.IN#3

                    if (timerANY > 3)
                    {
                        SetNoCurrentTask();

                        Lock_Artefacts = false;
                        NewControlling.singletone.SetParusSpeed(0);
                        NewControlling.singletone.PickUP();

                        proc = 153;
                    }
                }

            }
            else if (proc == 1130 && !newTUT)
            {
                // Old tutorial: once the enemy hull has lost over 100 from its maximum while the
                // timer is under 0.8, shooting is locked and hidden and the timer set to 1.
                if (timerANY < 0.8f && EnemyTrain.case_HP.Get() < EnemyTrain.Max_HP_case.Get() - 100)
                {
                    NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetComponent<Button>().interactable = false;
                    NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetChild(1).gameObject.SetActive(false);
                    NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetChild(2).gameObject.SetActive(false);
                    Lock_shoot = true;
                    timerANY = 1;
                    SetNoCurrentTask();

                }

                // At 1 or more the timer counts up; past 3 the t21 window opens, artefacts unlock
                // and proc jumps to 114. Starting from the 2 written at 113, that happens about
                // one second after entering.
                if (timerANY >= 1f)
                {
                    timerANY += Time.deltaTime;
                }
                if (timerANY > 3f)
                {                   
                    M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t21", 0, null, null, string.Empty);
                    SetNoCurrentTask();

                    Lock_Artefacts = false;
                    NewControlling.singletone.SetParusSpeed(0);
                    proc = 114;
                }
            }
            //############
            else if (proc == 115)//преследование после столкновения
            {
                // Shows task42_mob and places the highlight without a follow target, so it stays
                // where it is put.
                SetCurrentTask("task42_mob");
                ButtonHighlightFallow = null;
                // Midpoint of the two artefact icons: icons at (100, 50) and (200, 50) put it at
                // (150, 50).
                ButtonHighlight.transform.position = (NewControlling.singletone.Artefact_ICON[0].transform.position + NewControlling.singletone.Artefact_ICON[1].transform.position) * 0.5f;
                ButtonHighlight.SetActive(true);
                proc += 1;

            }
            else if (proc == 116)
            {
                // The enemy hull reaching 0 or below ends the chase with t22 and stops the sails.
                if (EnemyTrain.case_HP.Get() <= 0)
                {

                    ButtonHighlight.SetActive(false);
                    M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t22", 0, null, null, string.Empty);
                    SetNoCurrentTask();
                    NewControlling.singletone.SetParusSpeed(0);
                    proc += 1;

                }
            }
            //############
            else if (proc == 118)
            {
                // Points at the loot button.
                SetCurrentTask("task42a");
                ButtonHighlight.SetActive(true);
                ButtonHighlightFallow = Coord_LootBtn;
                proc += 1;
            }
            //############
            else if (proc == 119)
            {
                // Coord_LootBtn going inactive ends the loot step and points at the world map
                // button.
                if (!Coord_LootBtn.gameObject.activeSelf)
                {
                
                    SetCurrentTask("task14_mob");

                    ButtonHighlightFallow = Coord_SwitchMap_fromWrld;
                    ButtonHighlight.SetActive(true);
                    Coord_SwitchMap.gameObject.SetActive(false);

                    Lock_MapExit = false;
                    proc += 1;
                }
            }
            //##############
            else if (proc == 120)
            {
                // Map open: point sailing off and t23 shown.
                if (NewGlobalMap.MapShowed)
                {
                    proc += 1;
                    Allow_PointSwim = false;
                    ButtonHighlight.SetActive(false);
                    SetNoCurrentTask();

                    M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t23", 0, null, null, string.Empty);
                }
            }
            //###########################
            else if (proc == 122)
            {
                // Points at the map button and places the map ship point at (0.03, 0, -0.04).
                SetCurrentTask("task1_mob");
                NewGlobalMap.singletone.ShipPoint.position = NewGlobalMap.singletone.ShipPointVirtual = new Vector3(0.03f, 0, -0.04f);

                ButtonHighlightFallow = Coord_SwitchMap_fromWrld;
                ButtonHighlight.SetActive(true);
                Coord_SwitchMap.gameObject.SetActive(false);

                Lock_MapExit = false;
                proc += 1;
            }
            //#####################
            else if (proc == 123)
            {
                // Once the map is open the ship point is written again, the config children hidden
                // and proc jumps to 1230.
                if (NewGlobalMap.MapShowed)
                {
                    ButtonHighlight.SetActive(false);
                    NewGlobalMap.singletone.ShipPoint.position = NewGlobalMap.singletone.ShipPointVirtual = new Vector3(0.03f, 0, -0.04f);
                    Coord_SwitchMap.gameObject.SetActive(false);
                    for (int I = 0; I < Lock_ShipConfig.transform.childCount; I++)
                    {
                        Lock_ShipConfig.transform.GetChild(I).gameObject.SetActive(false);
                    }

                    SetCurrentTask("task44");
                    proc = 1230;
                }
            }
            //#######################
            else if (proc == 1230)
            {
                // One-frame state: locks map movement and raises the oldpir fight bar with the
                // same empty-callback delegate; 124 waits for the map to close.
                Lock_MapMovement = true;
                GenFightIcon(false, "oldpir", 0);
                Events.Singletone.FightBAR_Delegate[0] = delegate ()
                {
                    H_Core.H_delegate TempDel = delegate ()
                    {
                        return;
                    };
                    NEW_UI_aditional.singletne.Ship_Map_TimeGoStop(TempDel);
                };
                proc = 124;

            }
            else if (proc == 124)
            {
                // Once out of the map, the Podzorka zoom is freed and the Пират_5 params are
                // spawned 21 units behind and 6 to the left of the player.
                if (!NewGlobalMap.MapShowed)
                {
                    Lock_Podzorka_zoom = false;
                    NewControlling.singletone.BTTN_ZOOM.GetComponent<Button>().interactable = true;
                    SetCurrentTask("task45");

                    Vector3 Pos;
                    Pos = T_Core.MyShip.transform.position - T_Core.MyShip.transform.forward * 21f - T_Core.MyShip.transform.right * 6f;

                    for (int A = 0; A < ShipListLoader.SingletoneEnemy.transform.childCount; A++)
                    {
                        if (ShipListLoader.SingletoneEnemy.transform.GetChild(A).GetComponent<ShipParams>().ID == "Пират_5")
                        {
                            T_Core.MySelf.InitShipAsPlayer(ShipListLoader.SingletoneEnemy.transform.GetChild(A).GetComponent<ShipParams>(), -1, 0, Pos.x, Pos.y, 15, false, true, 0f, true, true, null);

                            EnemyOldGuy = T_Core.LastSpounedShip;
                            break;
                        }
                    }

                    Lock_MapExit = true;



                    // The spawned ship is then moved onto that point directly, and map exit, sails
                    // and steering are locked.
                    EnemyOldGuy.transform.position = Pos;


                    Lock_ControllParus = true;
                    NewControlling.singletone.SpeedToggle_Icon.transform.parent.GetChild(0).GetComponent<Button>().interactable = false;
                    Lock_RotationShip = true;
                    proc += 1;
                    timerANY = 0;
                }
            }
            //#############
            else if (proc == 125)// !!!!  MAIN BOSS PART
            {
                // Every frame the ship is held at the same offset behind the player.
                Vector3 Pos = T_Core.MyShip.transform.position - T_Core.MyShip.transform.forward * 21f - T_Core.MyShip.transform.right * 6f;
                EnemyOldGuy.transform.position = Pos;


                // Holds hull defence at 15 and sail and crew defence at 0, and keeps both ships'
                // speeds at 0.
                EnemyOldGuy.DefenceCase = 15;
                EnemyOldGuy.DefenceParus = 0;
                EnemyOldGuy.DefenceTeam = 0;
                EnemyOldGuy.Ship_TargetSpeed = 0;
                EnemyOldGuy.Ship_CurrentSpeed = 0;
                T_Core.MyShip.Ship_TargetSpeed = 0;
                T_Core.MyShip.Ship_CurrentSpeed = 0;

                // Once T_Core.LastSpounedShip has its weak areas spotted, the team button is
                // highlighted and steering freed.
                if (T_Core.LastSpounedShip.Spoted_weak_areas == true)
                {
                    proc += 1;

                    ////////////////////////////

                    SetCurrentTask("task46");
                    Coord_TeamBtn.gameObject.SetActive(true);
                    ButtonHighlightFallow = Coord_TeamBtn;
                    ButtonHighlight.SetActive(true);
                    Lock_RotationShip = false;

                    //Присуждения команды                    
                    ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_P2._SysIndex, ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_P2._SysIndex, 0), 0);
                    // Each of the seven crew ranks is decreased by its own current count, leaving
                    // zero of each.
                    ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_P3._SysIndex, ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_P3._SysIndex, 0), 0);
                    ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_P5._SysIndex, ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_P5._SysIndex, 0), 0);
                    ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_C2._SysIndex, ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_C2._SysIndex, 0), 0);
                    ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_C3._SysIndex, ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_C3._SysIndex, 0), 0);
                    ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_C5._SysIndex, ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_C5._SysIndex, 0), 0);
                    ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_A2._SysIndex, ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_A2._SysIndex, 0), 0);

                    // The ranks are then refilled with fixed numbers: 3, 6, 2, 5, 3, 7 and 4, 30
                    // crew in all.
                    ConfigPanel.AddTovarUNIVERSAL(TowarListLoad.TEAM_rank_P2._SysIndex, 3, 0, false, true);
                    ConfigPanel.AddTovarUNIVERSAL(TowarListLoad.TEAM_rank_P3._SysIndex, 6, 0, false, true);
                    ConfigPanel.AddTovarUNIVERSAL(TowarListLoad.TEAM_rank_P5._SysIndex, 2, 0, false, true);

                    ConfigPanel.AddTovarUNIVERSAL(TowarListLoad.TEAM_rank_C2._SysIndex, 5, 0, false, true);
                    ConfigPanel.AddTovarUNIVERSAL(TowarListLoad.TEAM_rank_C3._SysIndex, 3, 0, false, true);
                    ConfigPanel.AddTovarUNIVERSAL(TowarListLoad.TEAM_rank_C5._SysIndex, 7, 0, false, true);
                    ConfigPanel.AddTovarUNIVERSAL(TowarListLoad.TEAM_rank_A2._SysIndex, 4, 0, false, true);
                }


            }
            //###################
            else if (proc == 126)
            {
                //enemy
                EnemyOldGuy.Ship_TargetSpeed = 0;
                EnemyOldGuy.Ship_CurrentSpeed = 0;
                T_Core.MyShip.Ship_TargetSpeed = 0;
                T_Core.MyShip.Ship_CurrentSpeed = 0;


                // Team screen open: the task window is mirrored to negative x, back locked, and
                // only move button 7 left visible and highlighted.
                if (Team_managment_new.singletone.gameObject.activeSelf)
                {
                    ButtonHighlight.SetActive(false);

                    SetCurrentTask("task47");
                    TeamAddon.SetActive(true);

                    Vector3 TempPos = TaskWindow.transform.position;
                    if (TempPos.x > 0)
                    {
                        TempPos.x = -TempPos.x;
                    }
                    TaskWindow.transform.position = TempPos;

                    Lock_Back = true;
                    for (int I = 0; I < Team_managment_new.singletone.MoveBtns.Length; I++)
                    {
                        Team_managment_new.singletone.MoveBtns[I].SetActive(false);
                    }

                    Team_managment_new.singletone.MoveBtns[7].SetActive(true);
                    ButtonHighlightFallow = Team_managment_new.singletone.MoveBtns[7].transform;
                    ButtonHighlight.SetActive(true);

                    proc = 1260;


                }

            }
            //####
            else if (proc == 1260)
            {
                //enemy
                EnemyOldGuy.Ship_TargetSpeed = 0;
                EnemyOldGuy.Ship_CurrentSpeed = 0;
                //####
                for (int I = 0; I < Team_managment_new.singletone.MoveBtns.Length; I++)
                {
                    Team_managment_new.singletone.MoveBtns[I].SetActive(false);
                }
                Team_managment_new.singletone.MoveBtns[7].SetActive(true);


                // Move button 7 is kept as the only visible one; a TEAM_rank_A3 count of exactly 2
                // moves the highlight to button 14.
                if (ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_A3._SysIndex, 0) == 2)
                {
                    Team_managment_new.singletone.MoveBtns[7].SetActive(false);
                    ButtonHighlightFallow = Team_managment_new.singletone.MoveBtns[14].transform;
                    ButtonHighlight.SetActive(true);
                    proc = 1261;
                }


            }
            else if (proc == 1261)
            {
                //enemy
                EnemyOldGuy.Ship_TargetSpeed = 0;
                EnemyOldGuy.Ship_CurrentSpeed = 0;
                //####
                for (int I = 0; I < Team_managment_new.singletone.MoveBtns.Length; I++)
                {
                    Team_managment_new.singletone.MoveBtns[I].SetActive(false);
                }
                Team_managment_new.singletone.MoveBtns[14].SetActive(true);


                // A TEAM_rank_A5 count of exactly 5 ends the reshuffle: button 14 and TeamAddon
                // hidden, the task window mirrored back and back released.
                if (ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_A5._SysIndex, 0) == 5)
                {
                    Team_managment_new.singletone.MoveBtns[14].SetActive(false);
                    ButtonHighlight.SetActive(false);
                    TeamAddon.SetActive(false);

                    Vector3 TempPos = TaskWindow.transform.position;
                    if (TempPos.x < 0)
                    {
                        TempPos.x = -TempPos.x;
                    }
                    TaskWindow.transform.position = TempPos;


                    Lock_Back = false;
                    ConfigPanel.Singleton.BackBtn.SetActive(true);
                    ConfigPanel.Singleton.BackBtn.transform.GetChild(0).GetComponent<Button>().interactable = true;
                    ConfigPanel.Singleton.Call_BACK();


                    // The boss gets target speed 1 and the player's ship as NearestEnemyShip;
                    // sails, shooting and ammunition change are freed.
                    EnemyOldGuy.Ship_TargetSpeed = 1;
                    EnemyOldGuy.NearestEnemyShip = T_Core.MyShip;

                    Coord_TeamBtn.gameObject.SetActive(false);

                    Lock_ControllParus = false;
                    NewControlling.singletone.SpeedToggle_Icon.transform.parent.GetChild(0).GetComponent<Button>().interactable = true;

                    Lock_shoot = false;
                    NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetComponent<Button>().interactable = true;
                    NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetChild(1).gameObject.SetActive(true);
                    NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetChild(2).gameObject.SetActive(true);

                    Lock_AmunitionChange = false;
                    Coord_AmunChange.GetComponent<Button>().interactable = true;

                    SetNoCurrentTask();
                    SetNoExplanation();
                    ButtonHighlight.SetActive(false);
                    proc = 128;


                }
            }
            //########################
            else if (proc == 128)
            {
                // The ammunition hint appears on the first frame the fight UI is up while the
                // highlight is hidden; turning the highlight on keeps it from repeating.
                if (NEW_UI_aditional.singletne.UI_fight.activeSelf && !ButtonHighlight.activeSelf)
                {
                    Allow_PointSwim = true;
                    ButtonHighlight.SetActive(true);
                    ButtonHighlightFallow = Coord_AmunChange;
                    SetCurrentTask("task48_mob");
                    SetExplanation("explain10");

                    ShrapnelAddon.SetActive(true);
                }
                // Either boarding area of the boss becoming active ends the stage with t25.
                if (EnemyOldGuy.BoardingArea1.activeSelf || EnemyOldGuy.BoardingArea2.activeSelf)
                {
                    SetNoCurrentTask();
                    SetNoExplanation();
                    ShrapnelAddon.SetActive(false);

                    M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t25", 0, null, null, string.Empty);

                    proc += 1;
                }
            }
            //###################
            else if (proc == 130)
            {
                // One-frame state showing task52.
                SetCurrentTask("task52");
                proc += 1;
            }


            //#####################
            else if (proc == 131)
            {
                // T_Core.MyShip.UnderAbordage becoming non-null starts a one-second wait at 1310.
                if (T_Core.MyShip.UnderAbordage != null)
                {
                    SetNoCurrentTask();
                    proc = 1310;
                    timerANY = 0;
                }
            }
            else if (proc == 1310)
            {
                // After one second the boarding hints begin at 132.
                timerANY += Time.deltaTime;
                if (timerANY > 1f)
                {
                    proc = 132;
                }
            }
			//################
			else if (proc == 132)
            {
                // With CanPoisTeamPart above 0 the Abordage_PoisBtn is highlighted with task53;
                // either way the step moves on.
                if (T_Core.MyShip.BoardingMAIN.CanPoisTeamPart.Get() > 0)
                {
                    ButtonHighlight.SetActive(true);
                    ButtonHighlightFallow = NewControlling.singletone.Abordage_PoisBtn.transform;
                    SetCurrentTask("task53");
                    proc += 1;
                }
                else
                {
                    proc += 1;
                }
                // A null UnderAbordage overrides the move above and jumps to 1350.
                if (T_Core.MyShip.UnderAbordage == null)
                {
                    proc = 1350;
                }
            }
            //##############
            else if (proc == 133)
            {
                if (T_Core.MyShip.UnderAbordage == null)
                {
                    proc = 1350;
                }
                // When CanPoisTeamPart is spent, a remaining CanFlyTeamPart highlights
                // Abordage_FlyBtn with task54; when both are 0 the hint is cleared. Each case
                // moves on.
                if (T_Core.MyShip.BoardingMAIN.CanPoisTeamPart.Get() == 0 &&
                    T_Core.MyShip.BoardingMAIN.CanFlyTeamPart.Get() > 0)
                {
                    ButtonHighlight.SetActive(true);
                    ButtonHighlightFallow = NewControlling.singletone.Abordage_FlyBtn.transform;
                    SetCurrentTask("task54");
                    proc += 1;
                }
                if (T_Core.MyShip.BoardingMAIN.CanPoisTeamPart.Get() == 0 && T_Core.MyShip.BoardingMAIN.CanFlyTeamPart.Get() == 0)
                {
                    ButtonHighlight.SetActive(false);
                    SetNoCurrentTask();
                    proc += 1;
                }
            }
            //############
            else if (proc == 134)
            {
                // Fly parts at 0 hide the highlight.
                if (T_Core.MyShip.BoardingMAIN.CanFlyTeamPart.Get() == 0)
                {
                    ButtonHighlight.SetActive(false);
                }
                // With CanSetTarget and no fly parts left, task55 is shown; without CanSetTarget
                // the step moves on with no text. A null UnderAbordage below sends it to 1350.
                if (T_Core.MyShip.BoardingMAIN.CanSetTarget && T_Core.MyShip.BoardingMAIN.CanFlyTeamPart.Get() == 0)
                {
                    SetCurrentTask("task55");
                    proc += 1;
                }
                else if (!T_Core.MyShip.BoardingMAIN.CanSetTarget)
                {
                    proc += 1;
                }

                if (T_Core.MyShip.UnderAbordage == null)
                {
                    proc = 1350;
                }
            }
            //##################
            else if (proc == 135)
            {
                // CanSetTarget going false clears the hint.
                if (T_Core.MyShip.BoardingMAIN.CanSetTarget == false)
                {
                    ButtonHighlight.SetActive(false);
                    SetNoCurrentTask();
                }
                // BoardingResult appearing ends the boarding lesson at 1350.
                if (NewControlling.singletone.BoardingResult.activeSelf)
                {
                    SetNoCurrentTask();
                    proc = 1350;
                }
            }
           //#####
           //#####
            else if (proc == 1350)
            {
                // Keeps the hint cleared until the BoardingResult panel closes, then moves to 136.
                ButtonHighlight.SetActive(false);
                SetNoCurrentTask();
                if (!NewControlling.singletone.BoardingResult.activeSelf)
                {
                    proc = 136;
                }
            }
            //##################
           //###############
            else if (proc == 136)
            {
                SetNoCurrentTask();
                // Rewards: 50 XP through ChangeXpPoints and Fractions.ChangeFrac2Player(0, -100),
                // with the t26 window.
                M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t26", 0, null, null, string.Empty);
                ConfigPanel.ChangeXpPoints(50, true);
                Fractions.ChangeFrac2Player(0, -100);

                proc += 1;
            }
            //##########
            else if (proc == 138)
            {
                // Points at the team button, the only config child left visible.
                SetCurrentTask("task58");

                ButtonHighlightFallow = Coord_TeamBtn;
                ButtonHighlight.SetActive(true);

                for (int I = 0; I < Lock_ShipConfig.transform.childCount; I++)
                {
                    Lock_ShipConfig.transform.GetChild(I).gameObject.SetActive(false);
                }
                Coord_TeamBtn.gameObject.SetActive(true);

                proc += 1;
            }
            //##########
            else if (proc == 139)
            {
                // Team screen open ends the step with t27.
                if (Team_managment_new.singletone.gameObject.activeSelf)
                {
                    SetNoCurrentTask();
                    ButtonHighlight.SetActive(false);
                    M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t27", 0, null, null, string.Empty);

                    proc += 1;
                }
            }
            //#############################
            else if (proc == 141)
            {
                // Points at Coord_skillWrite; the back button is shown but made non-interactable.
                SetCurrentTask("task59");
                ButtonHighlight.SetActive(true);
                ButtonHighlightFallow = Coord_skillWrite;

                ConfigPanel.Singleton.BackBtn.SetActive(true);
                ConfigPanel.Singleton.BackBtn.transform.GetChild(0).GetComponent<Button>().interactable = false;
                proc += 1;
            }
            else if (proc == 142)
            {
                // Once a skill point is present, the team config panel is hidden and the task60
                // key is shown as an explanation.
                if (ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.Skill_pointTowar._SysIndex, 0) > 0) 
                {
                    Lock_Back = true;
                    ConfigPanel.Singleton.BackBtn.SetActive(true);
                    ConfigPanel.Singleton.BackBtn.transform.GetChild(0).GetComponent<Button>().interactable = true;

                    SetNoCurrentTask();
                    NEW_UI_aditional.singletne.UI_conf_team.SetActive(false);
                    SetExplanation("task60");
                    ButtonHighlight.SetActive(false);

                    proc += 1;
                }
            }
            else if (proc == 143)
            {
                // Waits until every skill point has been spent.
                if (ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.Skill_pointTowar._SysIndex, 0) == 0)
                {
                    proc += 1;
                }
            }
            else if (proc == 144)
            {
                // Releases back, fires Call_BACK, clears both texts and opens t28.
                SetNoCurrentTask();
                Lock_Back = false;
                ConfigPanel.Singleton.BackBtn.SetActive(true);
                ConfigPanel.Singleton.BackBtn.transform.GetChild(0).GetComponent<Button>().interactable = true;
                ConfigPanel.Singleton.Call_BACK();

                SetNoCurrentTask();
                SetNoExplanation();
                M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t28", 0, null, null, string.Empty);

                proc += 1;
            }
            //##################################
            //#######JOURNAL
            else if (proc == 146)
            {
                // Opens the map from code and places the ship point at (0.41146, 0, 0.42).
                Lock_MapExit = false;
                NewGlobalMap.singletone.ShowMap(true, null, false);
                NewGlobalMap.singletone.ShipPoint.position = NewGlobalMap.singletone.ShipPointVirtual = new Vector3(0.41146f, 0, 0.42f);

                proc += 1;
            }
            else if (proc == 147)
            {
                // After the map opens, map exit, map movement and point sailing are locked.
                if (NewGlobalMap.MapShowed)
                {
                    Coord_SwitchMap.gameObject.SetActive(true);
                    Lock_MapExit = true;
                    Lock_MapMovement = true;
                    Allow_PointSwim = false;
                    // z is written as -0.42 here, the opposite sign of the 0.42 set at 146.
                    NewGlobalMap.singletone.ShipPoint.position = NewGlobalMap.singletone.ShipPointVirtual =
                    new Vector3(0.41146f, 0, -0.42f);

                    SetCurrentTask("task1_mob");

                    ButtonHighlightFallow = Coord_SwitchMap;
                    ButtonHighlight.SetActive(true);
                    Coord_SwitchMap.gameObject.SetActive(true);
                    Lock_MapMovement = true;

                    proc += 1;
                }
            }
            else if (proc == 148)
            {
                // Closing the map locks sails, cancels point sailing and zeroes target speed
                // before the last fight.
                if (!NewGlobalMap.MapShowed)
                {
                    ButtonHighlight.SetActive(false);
                    SetCurrentTask("task61");

                    Lock_ControllParus = true;
                    NewControlling.PointTarget = false;
                    NewControlling.singletone.TrackHlight.enableEmission = false;
                    NewControlling.singletone.TrackHlight.Clear();

                    T_Core.MyShip.Ship_TargetSpeed = 0;
                    NewControlling.singletone.SpeedToggle_Icon.transform.parent.GetChild(0).GetComponent<Button>().interactable = false;
                    proc += 1;
                    timerANY = 0;
                }
            }
            //####################

            //##################
            else if (proc == 149)//предсмертная речь пирата
            {
                // Reached from 148 and from the visual2 fight lesson.
                timerANY += Time.deltaTime;
                if (timerANY > 1f)
                {
                    // After one second the timer is parked at 1.5 so later frames pass the check
                    // at once. The step then waits until the fight UI is gone, or passes at once
                    // in visual2, turning the Podzorka zoom off before t29.
                    timerANY = 1.5f;
                    if (!NEW_UI_aditional.singletne.UI_fight.activeSelf || TUT.newTUT_visual2)
                    {
                        Lock_Podzorka_zoom = true;
                        NewControlling.singletone.BTTN_ZOOM.GetComponent<Button>().interactable = false;
                        if (NewControlling.zoom == true)
                        {
                            NewControlling.SetZoom(false);
                        }
                        SetNoCurrentTask();
                        proc += 1;
                        M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t29", 0, null, null, string.Empty);
                    }
                }
            }
            //#############
            else if (proc == 151)//Вывод локации об отсутсвии боя
            {
                // Old layout shows task64; the fourth location is spawned in both layouts.
                if (!TUT.newTUT_visual2)
                {
                    SetCurrentTask("task64");
                }
                Location_tutor4_inited = Instantiate(Location_tutor4);
                // visual2 places it 2 units along +x and 2 along -z from the ship, yawed -45
                // degrees; otherwise at its prefab position minus OFFSET.
                if (TUT.newTUT_visual2)
                {
                    Location_tutor4_inited.transform.position = new Vector3(T_Core.MyShip.transform.position.x + 2.0f, T_Core.MyShip.transform.position.y, T_Core.MyShip.transform.position.z - 2);
                    Location_tutor4_inited.transform.localRotation = Quaternion.Euler(0, -45f, 0);
                }
                else
                {
                    Location_tutor4_inited.transform.position -= NewGlobalMap.OFFSET;
                }

                timerANY = 0;
                proc += 1;
            }
            //#####
            else if (proc == 152)
            {
                // Every frame both telegraph renderers are hidden, along with child 4 of the
                // location's own Ship marker.
                T_Core.MyShip.Telegraph_LEFT.GetComponent<UnityEngine.Renderer>().enabled = false;
                T_Core.MyShip.Telegraph_RIGHT.GetComponent<UnityEngine.Renderer>().enabled = false;
                Location_tutor4_inited.GetComponent<Ship>().MyMarker.transform.GetChild(4).gameObject.SetActive(false);

                // Once the player's ship is DEFEATED the task is cleared and four seconds are
                // counted before 153.
                if (T_Core.MyShip.DEFEATED)
                {
                    SetNoCurrentTask();

                    timerANY += Time.deltaTime;
                    if (timerANY > 4f)
                    {
                        proc += 1;
                    }
                }
            }
            //###########
            else if (proc == 153)
            {
                // Marks the shooting part done and calls H_Core.GLOBAL_SAVE; with TUT_shooting
                // true, Awake no longer starts at 111.
                M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t30", 0, null, null, string.Empty);
                TUT.TUT_shooting = true;
                H_Core.GLOBAL_SAVE(true, false, false, false);

                proc += 1;
            }

            //##########################
            else if (proc == 155)//Конец второй части
            {
                // visual2 resets the field of view to 38 and step to 0 and sets
                // H_Core.decreaseXPonStart.
                if (TUT.newTUT_visual2)
                {
                    H_camera.CurCamera.gameObject.GetComponent<Camera>().fieldOfView = 38;
                    step = 0;
                    H_Core.decreaseXPonStart = true;
                }
                // signalpass is raised and H_Core.STRICT_LOAD(false, false) called; proc moves to
                // 156, which has no branch.
                TUT.signalpass = true;
                H_Core.STRICT_LOAD(false, false);

                proc += 1;
            }
        //#####END FIRST MAIN PART
        //#####################################################
        //###########################################################
        //###########################################################
        //###BEGIN SECOND MAIN PART
        //############################################################
        //#####################################################
        if (TUT_team_enabled)
        {
            // Crew lesson; like the sections after it, it runs every frame after the proc sequence
            // while its flag is set and shares step and timerANY with the others. Hidden
            // highlights are reset to 750 here.
            if (!ButtonHighlight.activeSelf)
            {
                Highlight_Size(1, 750, 750);
            }
            if (!ButtonHighlight2.activeSelf)
            {
                Highlight_Size(2, 750, 750);
            }

            // timerANY counts down here only when newTUT_visual2 is set.
            if (timerANY > 0 && TUT.newTUT_visual2)
            {
                timerANY -= Time.deltaTime;
            }

            //IF.IN#6
            if (!TUT_mail)
            {
                // Mail part: a copy of Coord_Mail is placed inside TutorImportant once.
                TutorImportant.SetActive(true);
                if (TempObject == null)
                {
                    TempObject = Instantiate(Coord_Mail.gameObject, Coord_Mail.position, Coord_Mail.rotation, TutorImportant.transform);


                }
                // When the original Coord_Mail goes inactive the part is done and the copy
                // removed.
                if (!Coord_Mail.gameObject.activeSelf)
                {
                    TUT_mail = true;
                    if (TempObject != null)
                    {
                        TutorImportant.SetActive(false);
                        Destroy(TempObject);
                        TempObject = null;
                    }
                }
            }
            //#####
            //IF.IN#1

            else if (!TUT_team_main)
            {
                // Team-screen part: step 0 opens a one-page window, sets TUT_enabled and disables
                // the tavern button.
                if (step == 0 && !M_Event_ResultWin.singletone.MySelf.activeSelf)
                {
                    TUT_enabled = true;
                    Coord_TavernaBtn.GetComponent<Button>().interactable = false;
                    Sprite[] spritears1 = new Sprite[] { TutorImages[4] };
                    string[] stringars1 = new string[] { H_Localization.GetTextLang("t_mobile_4", string.Empty) };

                    M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN(string.Empty, 1, stringars1, spritears1, string.Empty);

                    step = 1;
                }
                //1.2
                if (step == 1)
                {
                    // Step 1 shrinks the highlight onto the team button, reaching step 2 on frame
                    // 27 from 750.
                    ButtonHighlight.SetActive(true);
                    ButtonHighlightFallow = Coord_TeamBtn;
                    if (ButtonHighlight.GetComponent<RectTransform>().sizeDelta.x > 100)
                    {
                        Highlight_Size(1, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.x - 25, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.y - 25);
                    }
                    else
                    {
                        step = 2;
                    }
                }
                //IF.IN#2
                if (step == 2 && !M_Event_ResultWin.singletone.MySelf.activeSelf)
                {
                    // Step 2 puts a 1.15-scaled copy of the team button into TutorImportant; steps
                    // 3 and 5 are written outside this method.
                    TutorImportant.SetActive(true);
                    // The highlight is moved under TutorImportant; assigning transform.parent
                    // keeps its world position.
                    ButtonHighlight.transform.parent = TutorImportant.transform;
                    if (TempObject == null)
                    {
                        TempObject = Instantiate(Coord_TeamBtn.gameObject, Coord_TeamBtn.position, Coord_TeamBtn.rotation, TutorImportant.transform);
                        TempObject.transform.localScale = new Vector3(1.15f, 1.15f, 1.15f);

                    }
                }
                //IF.IN#3
                if (step == 3)
                {
                    //2.2
                    if (TempObject != null)
                    {
                        // Step 3 removes the copy, moves the highlight back under this object,
                        // disables BackBTN, shows the hand and waits one second at step 4.
                        TutorImportant.SetActive(false);
                        ButtonHighlight.transform.parent = gameObject.transform;
                        Destroy(TempObject);
                        TempObject = null;
                    }
                    BackBTN.GetComponent<Button>().interactable = false;
                    ButtonHighlight.SetActive(false);
                    TUT_hand_position.gameObject.SetActive(true);
                    step = 4;
                    timerANY = 1.0f;
                }
                //IF.IN#4
                if (step == 5)
                {
                    //2.3
                    TUT_hand_position.gameObject.SetActive(false);
                    // Step 5 hides the hand and sets up a one-second wait at 6.
                    step = 6;
                    timerANY = 1.0f;
                }
                //IF.IN#5
                if (step == 6 && timerANY < 0)
                {
                    //2.4
                    Sprite[] spritears1 = new Sprite[] { null, TutorImages[5], null };
                    // Step 6 waits for timerANY to fall below 0, which only the newTUT_visual2
                    // countdown at the top of this section does, then opens a three-page window
                    // tagged teampos with an image on page two only.
                    string[] stringars1 = new string[] { H_Localization.GetTextLang("t_mobile_5_1", string.Empty) ,
                                                         H_Localization.GetTextLang("t_mobile_5_2", string.Empty),
                                                         H_Localization.GetTextLang("t_mobile_5_3", string.Empty)
                    };

                    M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN(string.Empty, 3, stringars1, spritears1, "teampos");

                    step = 7;
                }
                //IF.IN#6
                if (step == 7 && !M_Event_ResultWin.singletone.MySelf.activeSelf)
                {
                    //2.5
                    step = 0;

                    // Step 7, once the window closes, re-enables the tavern and back buttons and
                    // marks the part done.
                    Coord_TavernaBtn.GetComponent<Button>().interactable = true;
                    BackBTN.GetComponent<Button>().interactable = true;

                    TUT_team_main = true;
                    TUT_enabled = false;
                    ButtonHighlight.SetActive(true);
                    ButtonHighlightFallow = BackBTN.transform;
                    // The highlight is sized to BackBTN plus 10 each way; an 80 by 40 button gives
                    // 90 by 50.
                    Highlight_Size(1, (int)BackBTN.GetComponent<RectTransform>().sizeDelta.x + 10, (int)BackBTN.GetComponent<RectTransform>().sizeDelta.y + 10);

                    H_Core.GLOBAL_SAVE(true, false, false, false);
                }
            }
            //IF.IN#2

            else if (!TUT_team_upgrade && ConfigTeamMobile.singleton != null && ConfigTeamMobile.singleton.teamManageShip.gameObject.activeSelf && (ConfigTeamMobile.singleton.XpPoints >= 2 || step == 4 && Coord_Crewman_Upgrade != null))
            {
                //IF.IN#1
                if (step == 0)
                {
                    // Runs while the team ship screen is open and the crew has at least 2 XP
                    // points; the step == 4 && Coord_Crewman_Upgrade != null side of the || lets
                    // the closing step run even after points were spent. Step 0 opens a one-page
                    // window tagged upgrade.
                    Coord_TavernaBtn.GetComponent<Button>().interactable = false;
                    BackBTN.GetComponent<Button>().interactable = false;

                    Sprite[] spritears1 = new Sprite[] { TutorImages[7] };
                    string[] stringars1 = new string[] { H_Localization.GetTextLang("t_mobile_7", string.Empty) };

                    M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN(string.Empty, 1, stringars1, spritears1, "upgrade");
                    step = 1;
                }
                //##
                if (step == 1 && !M_Event_ResultWin.singletone.MySelf.activeSelf)
                {
                    //IF.IN#2
                    for (int I = 0; I < ConfigTeamMobile.singleton.teamManageShip.teamParu.Length; I++)
                    {
                        // Looks for an active crewman with CanUpgrade in teamParu, then
                        // teamAboard, then teamCanon; within a list the last match wins.
                        if (ConfigTeamMobile.singleton.teamManageShip.teamParu[I].gameObject.activeSelf &&
                            ConfigTeamMobile.singleton.teamManageShip.teamParu[I].CanUpgrade)
                        {
                            Coord_Crewman_Upgrade = ConfigTeamMobile.singleton.teamManageShip.teamParu[I].ActionButton;
                        }
                    }
                    // Later lists are searched only while Coord_Crewman_Upgrade is still null, so
                    // a match in an earlier list takes priority.
                    if (Coord_Crewman_Upgrade == null)
                    {
                        for (int I = 0; I < ConfigTeamMobile.singleton.teamManageShip.teamAboard.Length; I++)
                        {
                            if (ConfigTeamMobile.singleton.teamManageShip.teamAboard[I].gameObject.activeSelf &&
                            ConfigTeamMobile.singleton.teamManageShip.teamAboard[I].CanUpgrade)
                            {
                                Coord_Crewman_Upgrade = ConfigTeamMobile.singleton.teamManageShip.teamAboard[I].ActionButton;
                            }
                        }
                    }
                    if (Coord_Crewman_Upgrade == null)
                    {
                        for (int I = 0; I < ConfigTeamMobile.singleton.teamManageShip.teamCanon.Length; I++)
                        {
                            if (ConfigTeamMobile.singleton.teamManageShip.teamCanon[I].gameObject.activeSelf &&
                            ConfigTeamMobile.singleton.teamManageShip.teamCanon[I].CanUpgrade)
                            {
                                Coord_Crewman_Upgrade = ConfigTeamMobile.singleton.teamManageShip.teamCanon[I].ActionButton;
                            }
                        }
                    }
                    //IF.IN#3
                    if (Coord_Crewman_Upgrade != null)
                    {
                        // A found button is copied into TutorImportant with the highlight, and
                        // step 2 begins.
                        TutorImportant.SetActive(true);
                        ButtonHighlight.transform.parent = TutorImportant.transform;
                        if (TempObject == null)
                        {
                            TempObject = Instantiate(Coord_Crewman_Upgrade.gameObject, Coord_Crewman_Upgrade.position, Coord_Crewman_Upgrade.rotation, TutorImportant.transform);
                            TempObject.transform.localScale = new Vector3(1, 1, 1);
                        }
                        step = 2;
                    }
                    else
                    {
                        // No upgradeable crewman skips straight to the closing step 4.
                        step = 4;
                    }
                }
                //##
                if (step == 2)
                {
                    // Step 2 shrinks the highlight onto the upgrade button; step 3 is reached when
                    // it is 100 or less, and 4 is written outside this method.
                    ButtonHighlight.SetActive(true);
                    ButtonHighlightFallow = Coord_Crewman_Upgrade;
                    if (ButtonHighlight.GetComponent<RectTransform>().sizeDelta.x > 100)
                    {
                        Highlight_Size(1, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.x - 25, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.y - 25);
                    }
                    else
                    {
                        step = 3;
                    }
                }
                //IF.IN#4
                if (step == 4)
                {
                    //3.2
                    if (TempObject != null)
                    {
                        // Step 4 removes the copy, re-enables the buttons, marks the upgrade part
                        // done, calls GLOBAL_SAVE, hides NewTutorial and ends the crew lesson.
                        TutorImportant.SetActive(false);
                        ButtonHighlight.transform.parent = gameObject.transform;
                        Destroy(TempObject);
                        TempObject = null;
                    }
                    ButtonHighlight.SetActive(false);
                    step = 0;
                    BackBTN.GetComponent<Button>().interactable = true;
                    Coord_TavernaBtn.GetComponent<Button>().interactable = true;
                    TUT_team_upgrade = true;
                    H_Core.GLOBAL_SAVE(true, false, false, false);
                    H_InterfacePresetup.singletone.NewTutorial.SetActive(false);
                    TUT_team_enabled = false;
                }
            }


            //IF.IN#3

            else if (!TUT_team_toverna && ConfigTeamMobile.singleton != null && Events.InTown)
            {
                // Tavern part, only in town.
                if (ConfigTeamMobile.singleton.gameObject.activeSelf)
                {
                    // Its first half needs the team screen open with fewer than
                    // ConfigPanel.__TeamMAX crew or anyone wounded.
                    if (ConfigTeamMobile.singleton.TotalCount < ConfigPanel.__TeamMAX || ConfigTeamMobile.singleton.WoundedCount > 0)
                    //IF.IN#1
                    {
                        // Step 0 disables BackBTN and opens a one-page window.
                        if (step == 0)
                        {
                            BackBTN.GetComponent<Button>().interactable = false;
                            Sprite[] spritears1 = new Sprite[] { TutorImages[6] };
                            string[] stringars1 = new string[] { H_Localization.GetTextLang("t_mobile_6", string.Empty) };

                            M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN(string.Empty, 1, stringars1, spritears1, string.Empty);
                            step = 1;
                        }
                        //##
                        if (step == 1)
                        {
                            ButtonHighlight.SetActive(true);
                            ButtonHighlightFallow = Coord_TavernaBtn;
                            // Step 1 shrinks onto the tavern button down to 125, 25 frames from
                            // 750, and moves to 2 on the next frame.
                            if (ButtonHighlight.GetComponent<RectTransform>().sizeDelta.x > 125)
                            {
                                Highlight_Size(1, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.x - 25, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.y - 25);
                            }
                            else
                            {
                                step = 2;
                            }
                        }
                        //IF.IN#2
                        if (step == 2 && !M_Event_ResultWin.singletone.MySelf.activeSelf)
                        {
                            // Step 2 copies the tavern button into TutorImportant; step 3, written
                            // outside, removes the copy and resets the highlight to 750.
                            TutorImportant.SetActive(true);
                            ButtonHighlight.transform.parent = TutorImportant.transform;
                            if (TempObject == null)
                            {
                                TempObject = Instantiate(Coord_TavernaBtn.gameObject, Coord_TavernaBtn.position, Coord_TavernaBtn.rotation, TutorImportant.transform);
                                TempObject.transform.localScale = new Vector3(1, 1, 1);
                            }
                        }
                        //IF.IN#3
                        if (step == 3)
                        {
                            //4.2
                            if (TempObject != null)
                            {
                                TutorImportant.SetActive(false);
                                ButtonHighlight.transform.parent = gameObject.transform;
                                Destroy(TempObject);
                                TempObject = null;
                            }
                            ButtonHighlight.SetActive(false);
                            Highlight_Size(1, 750, 750);
                            step = 4;
                        }
                    }
                    //IF.IN#4
                }
                // Checked even when the team screen test above fails, so it follows the tavern
                // panel itself.
                if (ConfigTeamMobile.singleton.teamManageTavern.gameObject.activeSelf)
                {
                    if (step == 4)
                    {
                        ButtonHighlight.SetActive(true);
                        ButtonHighlightFallow = Coord_Crewman_ActionBTN_0;
                        // Step 4 highlights action button 0 and places ButtonHighlight2 on action
                        // button 1.
                        ButtonHighlight2.transform.position = Coord_Crewman_ActionBTN_1.position;

                        if (ButtonHighlight.GetComponent<RectTransform>().sizeDelta.x > 100)
                        {
                            Highlight_Size(1, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.x - 25, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.y - 25);
                            // Both highlights shrink using the first highlight's size, so they
                            // stay equal; at 100 or less step 5 begins.
                            Highlight_Size(2, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.x - 25, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.y - 25);
                        }
                        else
                        {
                            step = 5;
                        }
                    }
                    //IF.IN#5
                    if (step == 5)
                    {
                        //1.2a
                        TutorImportant.SetActive(true);
                        // Step 5 copies action button 0 into TutorImportant, with the highlight
                        // moved there.
                        ButtonHighlight.transform.parent = TutorImportant.transform;
                        if (TempObject == null)
                        {
                            TempObject = Instantiate(Coord_Crewman_ActionBTN_0.gameObject, Coord_Crewman_ActionBTN_0.position, Coord_Crewman_ActionBTN_0.rotation, TutorImportant.transform);
                            TempObject.transform.localScale = new Vector3(1, 1, 1);
                            // Action button 1 is copied only when its parent is active.
                            if (Coord_Crewman_ActionBTN_1.parent.gameObject.activeSelf)
                            {
                                TempObject2 = Instantiate(Coord_Crewman_ActionBTN_1.gameObject, Coord_Crewman_ActionBTN_1.position, Coord_Crewman_ActionBTN_1.rotation, TutorImportant.transform);
                                TempObject2.transform.localScale = new Vector3(1, 1, 1);
                            }

                        }
                    }
                    //IF.IN#6
                    if (step == 6)
                    {
                        //1.3a
                        if (TempObject != null)
                        {
                            // Step 6, written outside this method, removes both copies, re-enables
                            // BackBTN, hides both highlights, marks the tavern part done and calls
                            // GLOBAL_SAVE.
                            TutorImportant.SetActive(false);
                            ButtonHighlight.transform.parent = gameObject.transform;
                            Destroy(TempObject);
                            TempObject = null;
                            Destroy(TempObject2);
                            TempObject2 = null;
                        }
                        BackBTN.GetComponent<Button>().interactable = true;
                        ButtonHighlight.SetActive(false);
                        ButtonHighlight2.SetActive(false);
                        step = 0;
                        TUT_team_toverna = true;
                        H_Core.GLOBAL_SAVE(true, false, false, false);

                    }


                }
            }
        }
        //#####END TEAM MANAGMENT

        //####################################################################################
        if (TUT_town_enabled)
        {
            // Town lesson; hidden highlights are reset to 750 first.
            if (!ButtonHighlight.activeSelf)
            {
                Highlight_Size(1, 750, 750);
            }
            if (!ButtonHighlight2.activeSelf)
            {
                Highlight_Size(2, 750, 750);
            }

            // visual2 countdown of the shared timer, as in the crew lesson.
            if (timerANY > 0 && TUT.newTUT_visual2)
            {
                timerANY -= Time.deltaTime;
            }
            // Step 0 shows the Janetta location, locks map movement and disables the map close
            // button.
            if (!TUT_town_go)
            {
                if (step == 0 && !M_Event_ResultWin.singletone.MySelf.activeSelf)
                {
                    Location_tutor_Janetta.SetActive(true);
                    Lock_MapMovement = true;
                    Coord_SwitchMap.GetChild(0).GetComponent<Button>().interactable = false;
                    step = 1;
                }
                // Step 1 opens t_mobile_8 as soon as no window is up, which can be the same frame
                // as step 0.
                if (step == 1 && !M_Event_ResultWin.singletone.MySelf.activeSelf)
                {
                    M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t_mobile_8", 0, null, null, string.Empty);

                    step = 2;
                }
                if (step == 2)
                {
                    // The tested point is the x and z of H_input.PlaneIntersect[0].
                    Vector2 touchPoint = new Vector2(H_input.PlaneIntersect[0].x, H_input.PlaneIntersect[0].z);
                    // Map movement is unlocked only while the point's Vector2.ToString() text
                    // equals \"(-0.5, -0.1)\" exactly; any other point keeps it locked.
                    Lock_MapMovement = !touchPoint.ToString().Equals("(-0.5, -0.1)");
                    // Arriving within 0.1 of JanettaTown's PointOnMap.mypos, in 2D on x and z,
                    // finishes the lesson.
                    float distance1 = H_math.FindDistance2D(new Vector2(NewGlobalMap.singletone.ShipPoint.position.x, NewGlobalMap.singletone.ShipPoint.position.z), JanettaTown.GetComponent<PointOnMap>().mypos);
                    
                    if (distance1 < 0.1f)
                    {
                        Lock_MapMovement = false;
                        Coord_SwitchMap.GetChild(0).GetComponent<Button>().interactable = true;
                        step = 0;
                        // Map time is stopped without a delegate, the flags set, the location
                        // hidden and GLOBAL_SAVE called.
                        NEW_UI_aditional.singletne.Ship_Map_TimeGoStop_nodelegat();

                        TUT_town_enabled = false;
                        TUT_town_go = true;
                        Location_tutor_Janetta.SetActive(false);

                        H_Core.GLOBAL_SAVE(true, false, false, false);
                        H_InterfacePresetup.singletone.NewTutorial.SetActive(false);

                    }
                }
            }
        }


        //##########################################################
        //####################################################################################
        if (TUT_swimming_enabled)
        {
            // Swimming lesson; a hidden highlight is reset to 750.
            if (!ButtonHighlight.activeSelf)
            {
                Highlight_Size(1, 750, 750);
            }
            // Step 0 waits for no window to be up, then locks journal, sails, steering and map
            // exit.
            if (step == 0 && !M_Event_ResultWin.singletone.MySelf.activeSelf)
            {
       
                Lock_JournalCall = true;
                Lock_Journ.GetComponent<Button>().interactable = false;

                //Ship/////////////
                Lock_ControllParus = true;
                // The speed toggle is disabled and every ConfigPanel.buttonsCONFIG entry that has
                // a Button is made non-interactable.
                NewControlling.singletone.SpeedToggle_Icon.transform.parent.GetChild(0).GetComponent<Button>().interactable = false;
                Lock_RotationShip = true;
                Lock_MapExit = true;
                // Entries without a Button component are skipped.
                for (int I = 0; I < ConfigPanel.Singleton.buttonsCONFIG.Length; I++)
                {
                    if (ConfigPanel.Singleton.buttonsCONFIG[I].GetComponent<Button>() != null)
                    {
                        ConfigPanel.Singleton.buttonsCONFIG[I].GetComponent<Button>().interactable = false;
                    }
                }

                M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t_mobile_9", 0, null, null, string.Empty);
                timerANY = 0;
                step = 1;
            }
            // Step 1 shows the camera hand.
            if (step == 1 && !M_Event_ResultWin.singletone.MySelf.activeSelf)
            {
                TUT_hand_CameraMove.SetActive(true);
                // Rot_Z strictly between 0 and 45 ends it; exactly 0 or 45 does not.
                if (H_camera.CurCamera.Rot_Z > 0 && H_camera.CurCamera.Rot_Z < 45)
                {
                    TUT_hand_CameraMove.SetActive(false);
                    timerANY = 0;
                    step = 2;
                }
            }
            // Step 2 opens a one-page window and frees steering.
            if (step == 2 && !M_Event_ResultWin.singletone.MySelf.activeSelf)
            {
                Sprite[] spritears1 = new Sprite[] { TutorImages[8] };
                string[] stringars1 = new string[] { H_Localization.GetTextLang("t_mobile_10", string.Empty) };

                M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN(string.Empty, 1, stringars1, spritears1, string.Empty);

                timerANY = 0;
                Lock_RotationShip = false;
                step = 3;
            }

            // Step 3 highlights the left steering area.
            if (step == 3 && !M_Event_ResultWin.singletone.MySelf.activeSelf)
            {
                ButtonHighlight.SetActive(true);
                ButtonHighlightFallow = NewControlling.singletone.LeftBg.transform;
                Lock_RotationShip = false;
                // The highlight shrinks down to 250 and then stays at that size, since there is no
                // else branch.
                if (ButtonHighlight.GetComponent<RectTransform>().sizeDelta.x > 250)
                {
                    Highlight_Size(1, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.x - 25, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.y - 25);
                }
                // Time counts only while left or right steering is pressed; seven seconds of it
                // move on to 4.
                if (NewControlling.Pressed_Left || NewControlling.Pressed_Right)
                {
                    timerANY += Time.deltaTime;
                }
                if (timerANY > 7)
                {
                    timerANY = 0;
                    ButtonHighlight.SetActive(false);
                    step = 4;
                }
            }
            // Step 4 opens the next window and frees the sails and speed toggle.
            if (step == 4 && !M_Event_ResultWin.singletone.MySelf.activeSelf)
            {
                Sprite[] spritears1 = new Sprite[] { TutorImages[9] };
                string[] stringars1 = new string[] { H_Localization.GetTextLang("t_mobile_11", string.Empty) };

                M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN(string.Empty, 1, stringars1, spritears1, string.Empty);

                Lock_ControllParus = false;
                NewControlling.singletone.SpeedToggle_Icon.transform.parent.GetChild(0).GetComponent<Button>().interactable = true;

                step = 5;
            }
            // Step 5 shrinks the highlight onto the speed toggle and reaches 6 at 100 or less.
            if (step == 5 && !M_Event_ResultWin.singletone.MySelf.activeSelf)
            {
                ButtonHighlight.SetActive(true);
                ButtonHighlightFallow = NewControlling.singletone.SpeedToggle_Icon.transform;
                if (ButtonHighlight.GetComponent<RectTransform>().sizeDelta.x > 100)
                {
                    Highlight_Size(1, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.x - 25, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.y - 25);
                }
                else
                {
                    step = 6;
                }
            }
            // At step 6 any target speed above 0 hides the highlight.
            if (step == 6 && T_Core.MyShip.Ship_TargetSpeed > 0)
            {
                ButtonHighlight.SetActive(false);
            }
            //###
            if (step == 6 && !Events.InTown)
            {
                // Leaving town at step 6 opens the step-7 window.
                Sprite[] spritears1 = new Sprite[] { TutorImages[10] };
                string[] stringars1 = new string[] { H_Localization.GetTextLang("t_mobile_12", string.Empty) };

                M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN(string.Empty, 1, stringars1, spritears1, string.Empty);

                step = 7;
            }
            // Outside town with no window up, the slow-motion factor is set to 0 each frame.
            if (step == 7 && !Events.InTown && !M_Event_ResultWin.singletone.MySelf.activeSelf)
            {
                // The highlight shrinks onto the world map button; at 125 or less, on frame 26,
                // step 8 begins.
                H_Core.SetSlowMo(0.0f);
                ButtonHighlight.SetActive(true);
                ButtonHighlightFallow = Coord_SwitchMap_fromWrld;
                if (ButtonHighlight.GetComponent<RectTransform>().sizeDelta.x > 125)
                {
                    Highlight_Size(1, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.x - 25, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.y - 25);
                }
                else
                {
                    step = 8;
                }
            }
            // Step 8 frees map exit, marks the lesson done, calls GLOBAL_SAVE and parks step at 9.
            if (step == 8)
            {
                step = 9;
                Lock_MapExit = false;
                TUT_swimming = true;
                TUT_swimming_enabled = false;
                H_Core.GLOBAL_SAVE(true, false, false, false);
            }
        }
        //################################################################
        //####################################################################################
        if (TUT_journal_enabled)
        {
            // Journal lesson; a hidden highlight is reset to 750.
            if (!ButtonHighlight.activeSelf)
            {
                Highlight_Size(1, 750, 750);
            }

            // Step 0 unlocks the journal, disables the map close button and shows t_mobile_13.
            if (step == 0 && !M_Event_ResultWin.singletone.MySelf.activeSelf)
            {
                ButtonHighlight.SetActive(false);
                Lock_JournalCall = false;
                Lock_Journ.GetComponent<Button>().interactable = true;
                Coord_SwitchMap.GetChild(0).GetComponent<Button>().interactable = false;
                M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t_mobile_13", 0, null, null, string.Empty);

                step = 1;
            }
            // Step 1 shrinks the highlight onto the journal button's first child inside
            // TutorImportant.
            if (step == 1 && !M_Event_ResultWin.singletone.MySelf.activeSelf)
            {
                ButtonHighlight.SetActive(true);
                TutorImportant.SetActive(true);
                // Re-parented every frame of step 1; assigning transform.parent keeps the world
                // position.
                ButtonHighlight.transform.parent = TutorImportant.transform;
                ButtonHighlightFallow = NEW_UI_aditional.singletne.UI_journBtn.transform.GetChild(0).transform;
                if (ButtonHighlight.GetComponent<RectTransform>().sizeDelta.x > 100)
                {
                    Highlight_Size(1, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.x - 25, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.y - 25);
                }
                else
                {
                    step = 2;
                }
            }
            // Step 2 copies that button once.
            if (step == 2 && !M_Event_ResultWin.singletone.MySelf.activeSelf)
            {
                if (TempObject == null)
                {
                    // Instantiated without a parent, moved onto the original, then parented into
                    // TutorImportant keeping that world position.
                    TempObject = Instantiate(NEW_UI_aditional.singletne.UI_journBtn.transform.GetChild(0).gameObject);
                    TempObject.transform.position = NEW_UI_aditional.singletne.UI_journBtn.transform.GetChild(0).transform.position;
                    TempObject.transform.parent = TutorImportant.transform;
                }                
            }
            // Opening UI_Journal removes the copy, moves the highlight back under this object,
            // shows t_mobile_14 and moves to 3.
            if (step == 2 && NEW_UI_aditional.singletne.UI_Journal.activeSelf)
            {
                if (TempObject != null)
                {
                    TUT.singletone.TutorImportant.SetActive(false);
                    ButtonHighlight.transform.parent = gameObject.transform;
                    Destroy(TempObject);
                    TempObject = null;
                }
                M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t_mobile_14", 0, null, null, string.Empty);
                ButtonHighlight.SetActive(false);
                step = 3;
            }
            // Step 3 copies Coord_FirstQuest into TutorImportant.
            if (step == 3 && !M_Event_ResultWin.singletone.MySelf.activeSelf)
            {
                TutorImportant.SetActive(true);
                if (TempObject == null)
                {
                    TempObject = Instantiate(Coord_FirstQuest.gameObject, Coord_FirstQuest.position, Coord_FirstQuest.rotation, TutorImportant.transform);
                    // The copy's Text is forced to white.
                    TempObject.GetComponent<Text>().color = Color.white;                                        
                }
            }
            // QuestDescription opening removes the copy and shrinks the highlight onto the
            // show-on-map toggle; at 75 or less, frame 28 from 750, step 4 begins.
            if (step == 3 && QuestDescription.activeSelf)
            {
                if (TempObject != null)
                {
                    TUT.singletone.TutorImportant.SetActive(false);
                    Destroy(TempObject);
                    TempObject = null;
                }
                ButtonHighlight.SetActive(true);
                ButtonHighlightFallow = Coord_ShowOnMapToggle;
                if (ButtonHighlight.GetComponent<RectTransform>().sizeDelta.x > 75)
                {
                    Highlight_Size(1, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.x - 25, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.y - 25);
                }
                else
                {
                    step = 4;
                }
            }
            // Step 4 opens t_mobile_15 and moves to 5 in one frame.
            if (step == 4)
            {
                M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t_mobile_15", 0, null, null, string.Empty);
                step = 5;
            }
            // At step 5 the highlight hides once no window is up.
            if (step == 5 && !M_Event_ResultWin.singletone.MySelf.activeSelf)
            {
                ButtonHighlight.SetActive(false);
            }
            // Closing the journal at step 5 shows the Amelia location, locks map movement and
            // opens a window tagged qmarker.
            if (step == 5 && !NEW_UI_aditional.singletne.UI_Journal.activeSelf)
            {
                Location_tutor_Amelia.SetActive(true);
                Lock_MapMovement = true;
                Coord_SwitchMap.GetChild(0).GetComponent<Button>().interactable = false;
                Sprite[] spritears2 = new Sprite[] { TutorImages[14] };
                string[] stringars2 = new string[] { H_Localization.GetTextLang("t_mobile_16", string.Empty) };

                M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN(string.Empty, 1, stringars2, spritears2, "qmarker");

                step = 6;
            }
            if (step == 6 && !M_Event_ResultWin.singletone.MySelf.activeSelf)
            {
                // Same touch-point test as the town lesson.
                Vector2 touchPoint = new Vector2(H_input.PlaneIntersect[0].x, H_input.PlaneIntersect[0].z);
                // Here four texts unlock map movement: (0.2, -0.4), (0.3, -0.4), (0.3, -0.3) and
                // (0.2, -0.3).
                Lock_MapMovement = !touchPoint.ToString().Equals("(0.2, -0.4)") && !touchPoint.ToString().Equals("(0.3, -0.4)") && !touchPoint.ToString().Equals("(0.3, -0.3)") && !touchPoint.ToString().Equals("(0.2, -0.3)");
                float distance1 = H_math.FindDistance2D(new Vector2(NewGlobalMap.singletone.ShipPoint.position.x, NewGlobalMap.singletone.ShipPoint.position.z), AmeliaTown.GetComponent<PointOnMap>().mypos);

                if (distance1 < 0.1f)
                {
                    Lock_MapMovement = false;
                    Coord_SwitchMap.GetChild(0).GetComponent<Button>().interactable = true;
                    step = 0;
                    // Arriving within 0.1 of AmeliaTown stops map time, finishes the lesson, hides
                    // the location and calls GLOBAL_SAVE.
                    NEW_UI_aditional.singletne.Ship_Map_TimeGoStop_nodelegat();

                    TUT_journal_enabled = false;
                    TUT_journal = true;
                    Location_tutor_Amelia.SetActive(false);

                    H_Core.GLOBAL_SAVE(true, false, false, false);
                    H_InterfacePresetup.singletone.NewTutorial.SetActive(false);

                }
            }
        }
        //##############################################################
        //####################################################################################    
        if (TUT_market_enabled)
        {
            // Market lesson; hidden highlights are reset to 750.
            if (!ButtonHighlight.activeSelf)
            {
                Highlight_Size(1, 750, 750);
            }
            if (!ButtonHighlight2.activeSelf)
            {
                Highlight_Size(2, 750, 750);
            }

            // visual2 countdown, as in the crew and town lessons.
            if (timerANY > 0 && TUT.newTUT_visual2)
            {
                timerANY -= Time.deltaTime;
            }


            // Step 0 opens its first window without waiting for another to close.
            if (step == 0)
            {
                Sprite[] spritears1 = new Sprite[] { TutorImages[12] };
                string[] stringars1 = new string[] { H_Localization.GetTextLang("t_mobile_18", string.Empty) };

                M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN(string.Empty, 1, stringars1, spritears1, string.Empty);

                step = 1;
            }
            // Step 1 shrinks onto the store button and reaches 2 at 100 or less.
            if (step == 1 && !M_Event_ResultWin.singletone.MySelf.activeSelf)
            {
                ButtonHighlight.SetActive(true);
                ButtonHighlightFallow = Coord_StoreBtn;
                if (ButtonHighlight.GetComponent<RectTransform>().sizeDelta.x > 100)
                {
                    Highlight_Size(1, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.x - 25, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.y - 25);
                }
                else
                {
                    step = 2;
                }
            }
            // Step 2 makes a 1.15-scaled copy of the store button once no window is up.
            if (step == 2 && !M_Event_ResultWin.singletone.MySelf.activeSelf)
            {

                TutorImportant.SetActive(true);
                ButtonHighlight.transform.parent = TutorImportant.transform;                
                if (TempObject == null)
                {
                    TempObject = Instantiate(Coord_StoreBtn.gameObject, Coord_StoreBtn.position, Coord_StoreBtn.rotation, TutorImportant.transform);
                    TempObject.transform.localScale = new Vector3(1.15f, 1.15f, 1.15f);
                }  
            }
            // The same frame's next test removes that copy as soon as UI_conf is inactive and
            // moves to 3, so the copy lasts only while UI_conf is active.
            if (step == 2 && !M_Event_ResultWin.singletone.MySelf.activeSelf && !NEW_UI_aditional.singletne.UI_conf.activeSelf)
            {
                if(TempObject != null)
                {
                    TutorImportant.SetActive(false);
                    ButtonHighlight.transform.parent = gameObject.transform;
                    Destroy(TempObject);
                    TempObject = null;
                }
                ButtonHighlight.SetActive(false);
                step = 3;
            }
            // Step 3 opens the window tagged market.
            if (step == 3 && !M_Event_ResultWin.singletone.MySelf.activeSelf)
            {
                Sprite[] spritears1 = new Sprite[] { TutorImages[13] };
                string[] stringars1 = new string[] { H_Localization.GetTextLang("t_mobile_19", string.Empty) };

                M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN(string.Empty, 1, stringars1, spritears1, "market");

                step = 4;
            }
            // Step 4 shows TutorImportant and copies Coord_MARKET into it.
            if (step == 4 && !M_Event_ResultWin.singletone.MySelf.activeSelf)
            {
                TutorImportant.SetActive(true);
                if (TempObject == null)
                {
                    TempObject = Instantiate(Coord_MARKET.gameObject, Coord_MARKET.position, Coord_MARKET.rotation, TutorImportant.transform);
                    // Step 5 is written only on the frame the copy is made; if TempObject is
                    // already set, step stays at 4.
                    step = 5;
                }
            }
            // UI_Hold opening removes the copy; step 6 has no branch in this method.
            if (step == 5 && UI_Hold.singletne != null && UI_Hold.singletne.gameObject.activeSelf)
            {
                if (TempObject != null)
                {
                    TUT.singletone.TutorImportant.SetActive(false);
                    ButtonHighlight.transform.parent = gameObject.transform;
                    Destroy(TempObject);
                    TempObject = null;
                }
                step = 6;
            }



        }
        //################################
        if (TUT.Lock_ThrowBtn)
        {
            // Hold-button and back locks are applied after every section, so a state that sets one
            // takes effect in the same frame.
            Lock_ThrowBUTTON.SetActive(false);
        }
        if (TUT.Lock_SellBtn)
        {
            Lock_SellBUTTON.SetActive(false);
        }
        if (TUT.Lock_StorageBtn)
        {
            Lock_ToStorageBUTTON.SetActive(false);
        }
        // While Lock_Back holds, the back button is made non-interactable here on every frame,
        // after any state that set it interactable earlier in the frame.
        if (TUT.Lock_Back)
        {
            ConfigPanel.Singleton.BackBtn.transform.GetChild(0).GetComponent<Button>().interactable = false;
        }

        // Final follow: on every frame the highlight is active, it jumps to ButtonHighlightFallow,
        // after all states and sections have chosen that transform.
        if (ButtonHighlight.activeSelf && ButtonHighlightFallow != null)
        {
            ButtonHighlight.transform.position = ButtonHighlightFallow.position;
        }
        }
    }



    //########################################################################################################################
}
