/*
 * Runs a tabbed journal panel with five pages: active quests, legends, goods, faction standing,
 * and lifetime statistics with derived playstyle percentages. The Task, Legend, Goods, Status and
 * Statistic refresh methods each move the tab selector onto their tab button and switch page roots
 * so their own page is active. The quest, legend and goods refreshes rebuild rows from
 * Events.Singletone.NewEventsList or the ConfigPanel inventory arrays, in pages of 10 (quests,
 * legends) or 9 (goods). Quest and legend rows share the static OnThisPage buffer, so a row click
 * is only meaningful right after the refresh that filled it. Update finishes dev-mode legend art
 * loading and turns horizontal swipes into next/prev page calls.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Journal : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it points at whichever Journal ran Awake last.
    /// </summary>
    public static Journal singletone;

    #region LINKS
    /// <summary>
    /// Each page refresh moves this marker onto the position of that page's tab button.
    /// </summary>
    public Transform SelectorDownMenu;
    public Transform Btn_Task;
    public Transform Btn_Lege;
    public Transform Btn_Immu;
    public Transform Btn_Frac;
    public Transform Btn_Stat;
    /// <summary>
    /// Highlight bars are placed 8 units below the local y of the selected row.
    /// </summary>
    public RectTransform SelectorLINE_task;
    public RectTransform SelectorLINE_legend;
    public RectTransform SelectorLINE_goods;

    //TASK
    public GameObject Task;
    public GameObject Task_describe;
    /// <summary>
    /// Row objects indexed 0 to 9 by position on the page; child 0 is the "new quest" marker and
    /// the row's Text component shows the quest name.
    /// </summary>
    public GameObject[] Task_List;
    public Button Task_next;
    public Button Task_prev;
    public Toggle Task_show_on_map;

    public Text Task_pages_out;
    public Text Task_ev_desc;
    public Text Task_ev_choose;
    public Button[] Task_ev_ChoseBG;

    /// <summary>
    /// Zero-based and shared across instances; Task_refresh resets it to 0 only when the quest page
    /// was not already open.
    /// </summary>
    public static int Task_Page = 0;

    //Legend
    public NewEvent Legend_Event;
    public GameObject Legend;
    public GameObject[] Legend_List;
    public Button Legend_next;
    public Button Legend_prev;
    public Text Legend_pages_out;
    public Image Legend_Image;
    Sprite Legend_Image_sprite;

    /// <summary>
    /// Set only in dev mode by LegendClick; Update turns the finished download into the legend
    /// sprite.
    /// </summary>
    WWW www;

    /// <summary>
    /// False while a dev-mode download is pending; Update sets it once the sprite is applied, so
    /// the texture is converted only once per click.
    /// </summary>
    bool ExeSpriteSetuped;
    Texture2D texArt;
    public Text Legend_Describe;
    public static int Legend_Page = 0;
    /// <summary>
    /// Rebuilt from scratch on every LegendClick.
    /// </summary>
    static string Legend_Text = "";

    //Товары
    public GameObject Goods;
    /// <summary>
    /// Category rows, indexed by Goods_ShowType when placing the goods highlight bar.
    /// </summary>
    public GameObject[] Goods_List;
    public Button Goods_next;
    public Button Goods_prev;
    public Text Goods_pages_out;
    /// <summary>
    /// Nine cells per page; child 0 holds a Text label and child 1 the icon Image.
    /// </summary>
    public GameObject[] Goods_Tovars;
    /// <summary>
    /// 0 lists inventory slots whose Unvrs_item_Where is 0, 1 lists slots where it is above 0, 2
    /// lists goods sold in towns; set through Goods_category.
    /// </summary>
    public int Goods_ShowType;
    public static int Goods_Page = 0;

    //Статус
    public GameObject Status;
    /// <summary>
    /// Indexed by display row; Status_Flags is instead indexed by faction and each flag is moved
    /// next to the row its faction lands on.
    /// </summary>
    public Text[] Status_StatePoints;
    public Text[] Status_StateName;
    public Image[] Status_Flags;
    public Slider[] Status_Progress;

    //Цвета репутации
    public Color Col_ALAY;
    public Color Col_FRND;
    public Color Col_NEUT;
    public Color Col_ENEM;
    public Color Col_WARS;

    //ПОЛНАЯ СТАТИСТКА
    public GameObject Statistic;
    public Text[] Statistic_Text;

    /// <summary>
    /// Static lifetime counters read through Get(); Statistic_Refresh prints them and
    /// Recalc_Reputation derives percentages from some of them.
    /// </summary>
    public static int_z Stat_Distance_Passed;
    public static int_z Stat_Done_Qwests;
    public static int_z Stat_Done_Legends;
    public static int_z Stat_SummarGold;
    public static int_z Stat_SummarTrade;
    public static int_z Stat_Canonballs;
    public static int_z Stat_CanonballsMiss;
    public static int_z Stat_Kills;
    public static int_z Stat_Lose;
    public static int_z Stat_Abordaged;
    public static int_z Stat_Abordaged_fail;
    public static int_z Stat_Escape;
    public static int_z Stat_Kills_Towers;
    public static int_z Stat_Kills_Monstr;

    public Button[] ReputationICONS;
    public Text[] Reputation_Percent;
    public Text Reputation_Desc;
    /// <summary>
    /// Playstyle percentages written only by Recalc_Reputation; a value of 100 or more enables the
    /// matching reputation icon.
    /// </summary>
    public static int hawk = 0;
    public static int ram = 0;
    public static int spider = 0;
    public static int rabbit = 0;
    public static int snake = 0;
    public static int_z HAWK_far_shoot;
    public static int_z RAM_hits;
    public static int_z SPIDER_knipp_canonb;
    public static int_z SNAKE_pois_canonb;
    #endregion
    /// <summary>
    /// Reputation percentages are computed here once, so the Reputation_Percent and ReputationICONS
    /// references must already be assigned when the object wakes.
    /// </summary>
    void Awake()
    {
        singletone = this;

        Recalc_Reputation();
    }
    #region QWESTS
    public static NewEvent EveCurr;
    /// <summary>
    /// Ten slots shared by the quest and legend pages; a refresh overwrites only the slots it
    /// shows, so entries past the visible rows can be left over from an earlier page.
    /// </summary>
    static NewEvent[] OnThisPage = new NewEvent[10];
    void Start()
    {
        // Activates the global map object when its first fog-of-war entry is still null.
        if (NewGlobalMap.FogOfWar[0] == null)
            NewGlobalMap.singletone.gameObject.SetActive(true);
    }
    /// <summary>
    /// Walks the script commands after Events.ShowText_EXE, counting a run of
    /// Try_Extract_Obect/Add_Object commands and stopping at the first other command; the loca-th
    /// one supplies the item index and count. Example: Add_Object(5,2), Add_Object(7,1) with loca 1
    /// picks index 7, count 1. A negative item index leaves no item to show.
    /// </summary>
    public void Choose_Btn_Act(int loca)
    {
        Tovar TowInUnvrsChoice = null;
        int BIN_TowIdunv = -1;
        int CountInUnvrs = 0;

        int Cur = 0;
        for (int i = Events.ShowText_EXE + 1; i < Events.ShowText_Event.SCR.Length; i++)
            if (Events.ShowText_Event.SCR[i].cmd == (int)SCRcmd.Try_Extract_Obect || Events.ShowText_Event.SCR[i].cmd == (int)SCRcmd.Add_Object)
            {
                if (Cur == loca)
                {
                    if (Events.ShowText_Event.SCR[i].param_int[0] >= 0)
                    {
                        BIN_TowIdunv = Events.ShowText_Event.SCR[i].param_int[0];
                        CountInUnvrs = Events.ShowText_Event.SCR[i].param_int[1];
                    }
                    break;
                }
                else Cur++;
            }
            else break;

        // The item index is a child position under ConfigPanel.Singleton.TowarsList.
        if (BIN_TowIdunv >= 0)
            TowInUnvrsChoice = ConfigPanel.Singleton.TowarsList.GetChild(BIN_TowIdunv).GetComponent<Tovar>();


        // When a choice is required, the first tap only selects a trophy; tapping the already
        // selected trophy again opens its details.
        if (M_Event_ResultWin.RequireChoose)
        {
            if (M_Event_ResultWin.singletone.SelectedTrophy == loca && TowInUnvrsChoice != null)
            {
                ConfigPanel.Singleton.Show_Refresh_Equipment_Universal(-1, -1, -1, -1, -1, TowInUnvrsChoice, null, null, null, null, null, -1, -1, -1, -1, -1, -1, false, false, false, false, false, true, false, false, false, true, false, false, AWE_global.SlotType.NONE, false, false, false, CountInUnvrs);
            }
            else
            {
                M_Event_ResultWin.singletone.SelectedTrophy = loca;
            }
        }
        else if (TowInUnvrsChoice != null)
        {
            // Without a required choice, any tap on an item opens its details directly.
            ConfigPanel.Singleton.Show_Refresh_Equipment_Universal(-1, -1, -1, -1, -1, TowInUnvrsChoice, null, null, null, null, null, -1, -1, -1, -1, -1, -1, false, false, false, false, false, true, false, false, false, true, false, false, AWE_global.SlotType.NONE, false, false, false, CountInUnvrs);
        }

    }
    /// <summary>
    /// Row of the open quest, or -1 when the description is closed; read by
    /// OnTaskMakeActiveValueChanged.
    /// </summary>
    int currentTaskIndex = -1;
    /// <summary>
    /// Passing -1 closes the description. Otherwise the text comes from the last journal_add among
    /// the executed commands (index below EXE), because each later match overwrites the earlier
    /// one.
    /// </summary>
    public void Task_List_Click(int local)
    {
        currentTaskIndex = local;

        if (local == -1)
        { // Закрытие
            Task_describe.SetActive(false);
            SelectorLINE_task.gameObject.SetActive(false);

        }
        else
        {
            string TaskDescribe = "";
            for (int i = 0; i < OnThisPage[local].EXE.Get(); i++)
                if (OnThisPage[local].SCR[i].cmd == (int)SCRcmd.journal_add)
                    TaskDescribe = OnThisPage[local].SCR[i].param_str[0];

            Task_ev_desc.text = H_Localization.GetTextLang(TaskDescribe);

            // Viewing a quest clears its new flag and row marker, then asks Events to recheck for
            // unread journal entries.
            if (OnThisPage[local].NewQwestInJournal)
            {
                OnThisPage[local].NewQwestInJournal = false;
                Task_List[local].transform.GetChild(0).gameObject.SetActive(false);
                Events.Singletone.CheckNewJournalMessage();
            }
            Task_describe.SetActive(true);
            // Adds a remaining-days line only while DaysTo_Block is positive.
            if (OnThisPage[local].DaysTo_Block.Get() > 0)
            {
                Task_ev_desc.text += "\n" + OnThisPage[local].DaysTo_Block.Get().ToString() + " " + H_Localization.GetTextLang("days_remain");
            }
            SelectorLINE_task.gameObject.SetActive(true);
            SelectorLINE_task.localPosition = new Vector3(0, Task_List[local].GetComponent<RectTransform>().localPosition.y - 8, 0);

            Task_show_on_map.gameObject.SetActive(true);
            // Syncs the toggle with the quest's stored flag; the toggle's change handler writes
            // back through currentTaskIndex, which was set at the top.
            Task_show_on_map.isOn = OnThisPage[local].ShowOnMap;
        }
    }
    /// <summary>
    /// Hides the journal UI, re-enables the current camera, resumes the game, saves, refreshes
    /// event icons and map points, then hands control back to ConfigPanel.
    /// </summary>
    public void Close_Journal()
    {
        NEW_UI_aditional.singletne.UI_Journal.SetActive(false);
        H_camera.CurCamera.GetComponent<Camera>().enabled = true;
        SelectorDownMenu.position += new Vector3(0.1f, 0.2f, 0.2f);
        H_Menu.singletone.MM_ResumeOrPause(false);
        H_Core.GLOBAL_SAVE();

        Events.Singletone.Refresh_small_icons(null);
        Events.Singletone.NEW_DisablingEnablingEventsPoint(null);

        ConfigPanel.Singleton.Call_BACK();
    }
    /// <summary>
    /// Lists quests that have HAVE_QWEST and ENABLE equal to 1, and whose last executed journal
    /// command is journal_add rather than shadow_journal_add.
    /// </summary>
    public void Task_refresh()
    {
        SelectorDownMenu.position = Btn_Task.position;
        SelectorLINE_task.gameObject.SetActive(false);

        if (!Task.activeSelf)
        {
            Task_Page = 0;
            Task.SetActive(true);
            Legend.SetActive(false);
            Goods.SetActive(false);
            Status.SetActive(false);
            Statistic.SetActive(false);
            Task_describe.SetActive(false);
        }

        for (int i = 0; i < Task_List.Length; i++)
            Task_List[i].gameObject.SetActive(false);

        Task_next.gameObject.SetActive(false);
        Task_pages_out.gameObject.SetActive(Task_Page > 0);
        Task_prev.gameObject.SetActive(Task_Page > 0);

        int LocTaskCount = 0;
        // LocTaskCount is the running index of qualifying quests across all pages; only those
        // falling inside the current page get a row.
        foreach (NewEvent E in Events.Singletone.NewEventsList)
        {
            if (E.HAVE_QWEST && E.ENABLE.Get() == 1)
            {
                bool answCmd301 = false;
                int prCmd = -1;
                for (int i = 0; i < E.EXE.Get(); i++)
                {
                    if (E.SCR[i].cmd == (int)SCRcmd.journal_add || E.SCR[i].cmd == (int)SCRcmd.shadow_journal_add)
                    {
                        prCmd = E.SCR[i].cmd;
                        answCmd301 = true;
                    }
                }

                // Only the last journal-type command counts: journal_add then shadow_journal_add
                // hides the quest, while shadow_journal_add then journal_add shows it.
                if (answCmd301)
                    if (prCmd == (int)SCRcmd.shadow_journal_add) // Если есть no301
                        answCmd301 = false; // То выкинуть это

                if (answCmd301)
                {
                    // Page window: with Task_Page 1 and 23 quests, quests 10 to 19 fill rows 0 to
                    // 9.
                    if (LocTaskCount - Task_Page * 10 >= 0 && LocTaskCount - Task_Page * 10 < 10)
                    {
                        Task_List[LocTaskCount - Task_Page * 10].SetActive(true);

                        Task_List[LocTaskCount - Task_Page * 10].transform.GetChild(0).gameObject.SetActive(E.NewQwestInJournal);

                        Task_List[LocTaskCount - Task_Page * 10].GetComponent<Text>().text = H_Localization.GetTextLang(E.NAME);
                        OnThisPage[LocTaskCount - Task_Page * 10] = E;
                    }

                    LocTaskCount++;
                    // True once at least one quest exists past this page: on page 0, 11 quests
                    // show the next button and exactly 10 do not.
                    if (LocTaskCount - Task_Page * 10 > 10)
                    {
                        Task_pages_out.gameObject.SetActive(true);
                        Task_next.gameObject.SetActive(true);
                    }

                }
            }
        }
        // Closes any open description and resets currentTaskIndex, since the rows may now point at
        // different quests.
        Task_List_Click(-1);
        // Total pages is the count rounded up by tens, e.g. 23 quests give (22+10)/10 = 3.
        Task_pages_out.text = H_Localization.GetTextLang("page") + " " + (Task_Page + 1).ToString() + "/" + ((LocTaskCount - 1 + 10) / 10).ToString();
    }
    public void Task_next_ACT()
    {
        Task_Page++;
        Task_refresh();
    }
    public void Task_prev_ACT()
    {
        Task_Page--;
        Task_refresh();
    }

    /// <summary>
    /// Goods sold in towns, deduplicated by _ID; the array only grows and persists across
    /// refreshes, with FullListTownList kept parallel as each good's description text.
    /// </summary>
    static Tovar[] FullList = new Tovar[0];
    static string[] FullListTownList = new string[0];
    /// <summary>
    /// Maps each visible goods cell to its source: a FullList _SysIndex for town goods, otherwise
    /// an inventory slot index.
    /// </summary>
    static int[] TovarList = new int[9];
    /// <summary>
    /// Shows one legend: loads its art, moves the highlight, then builds dated entries from
    /// journal_save commands. In dev mode the art is requested from a local file and finished in
    /// Update; otherwise it comes from Resources under the event name and stays hidden if none is
    /// found.
    /// </summary>
    public void LegendClick(int local)
    {//action
        Legend_Event = OnThisPage[local];
        Legend_Image.gameObject.SetActive(false);
        Legend_Image_sprite = null;
        if (H_Core.DEV_MODE)
        {
            www = null;
            www = new WWW("file://BalancingDevMode\\" + Legend_Event.NAME + ".png");
            ExeSpriteSetuped = false;
        }
        else
        {
            texArt = null;
            texArt = Resources.Load<Texture2D>(Legend_Event.NAME);

            if (texArt != null)
            {
                Legend_Image_sprite = Sprite.Create(texArt, new Rect(0, 0, texArt.width, texArt.height), new Vector2(0.5f, 0.5f));
                Legend_Image.sprite = Legend_Image_sprite;
                Legend_Image.gameObject.SetActive(true);
            }
        }

        SelectorLINE_legend.gameObject.SetActive(true);
        SelectorLINE_legend.localPosition = new Vector3(0, Legend_List[local].GetComponent<RectTransform>().localPosition.y - 8, 0);

        Legend_Text = "";
        // Walks backwards from EXE, so newer entries appear first; the bounds check is needed
        // because EXE can reach SCR.Length.
        for (int i = Legend_Event.EXE.Get(); i >= 0; i--)
            if (i < OnThisPage[local].SCR.Length)
                if (OnThisPage[local].SCR[i].cmd == (int)SCRcmd.journal_save)
                {
                    int d = OnThisPage[local].SCR[i].param_journ_save.Get();
                    if (d != 0)
                    {
                        // The date is packed as year*10000 + month*100 + day: 10304 gives year 1,
                        // month 3, day 4. A zero month shows as 1 and a zero day as 30.
                        int year = d / 10000;
                        int mounth = d / 100 - year * 100;
                        int day = d - year * 10000 - mounth * 100;
                        if (mounth == 0) mounth = 1;
                        if (day == 0) day = 30;

                        // '#' in the localized entry becomes a line break.
                        Legend_Text += day.ToString() + " " + H_Localization.GetTextLang("month" + mounth.ToString()) + " " + year.ToString() + ":\n" + H_Localization.GetTextLang(Legend_Event.SCR[i].param_str[0]).Replace('#', '\n') + "\n\n";
                    }
                }
        Legend_Describe.text = Legend_Text;
        // Text in braces is turned into red rich-text spans.
        string jcalc = Legend_Describe.text.Replace("{", "<color=#c90000>");
        jcalc = jcalc.Replace("}", "</color>");
        Legend_Describe.text = jcalc;

        Legend_Describe.transform.parent.GetComponent<ScrollRect>().verticalNormalizedPosition = -6;
    }
    /// <summary>
    /// Lists legends with IS_LEGEND and nonzero ENABLE that have at least one executed journal_save
    /// with a parameter, paged ten at a time like the quest list.
    /// </summary>
    public void Legend_refresh()
    {
        SelectorDownMenu.position = Btn_Lege.position;
        SelectorLINE_legend.gameObject.SetActive(false);

        if (!Legend.activeSelf)
        {
            Legend_Page = 0;

            Task.SetActive(false);
            Legend.SetActive(true);
            Goods.SetActive(false);
            Status.SetActive(false);
            Statistic.SetActive(false);
        }


        Legend_next.gameObject.SetActive(false);
        Legend_pages_out.gameObject.SetActive(Legend_Page > 0);
        Legend_prev.gameObject.SetActive(Legend_Page > 0);

        Legend_Image.gameObject.SetActive(false);

        for (int i = 0; i < Legend_List.Length; i++)
            Legend_List[i].gameObject.SetActive(false);

        int LocTaskCount = 0;

        foreach (NewEvent E in Events.Singletone.NewEventsList)
        {
            if (E.IS_LEGEND && E.ENABLE.Get() != 0)
            {
                bool answerEveParam = false;

                for (int i = 0; i < E.EXE.Get(); i++)
                    if (E.SCR[i].cmd == (int)SCRcmd.journal_save && E.SCR[i].param_journ_save != null)
                    {
                        answerEveParam = true;
                        break;
                    }

                if (answerEveParam)
                {
                    if (LocTaskCount - Legend_Page * 10 >= 0 && LocTaskCount - Legend_Page * 10 < 10)
                    {
                        Legend_List[LocTaskCount - Legend_Page * 10].SetActive(true);
                        Legend_List[LocTaskCount - Legend_Page * 10].GetComponent<Text>().text = H_Localization.GetTextLang(E.NAME);
                        OnThisPage[LocTaskCount - Legend_Page * 10] = E;
                    }

                    LocTaskCount++;
                    if (LocTaskCount - Legend_Page * 10 > 10)
                    {
                        Legend_next.gameObject.SetActive(true);
                        Legend_pages_out.gameObject.SetActive(true);
                    }
                }

            }
        }

        Legend_pages_out.text = H_Localization.GetTextLang("page") + " " + (Legend_Page + 1).ToString() + "/" + ((LocTaskCount - 1 + 10) / 10).ToString();

        // Opens the first legend on the page automatically when there is one, which also refills
        // the art and text.
        if (Legend_List[0].activeSelf)
            LegendClick(0);
    }
    public void Legend_next_act()
    {
        Legend_Page++;
        Legend_refresh();
    }
    public void Legend_prev_act()
    {
        Legend_Page--;
        Legend_refresh();
    }

    /// <summary>
    /// Unlike the quest and legend pages, this always resets the panels and hides the quest
    /// description, whether or not the goods page was already open.
    /// </summary>
    public void Goods_refresh()
    {
        SelectorDownMenu.position = Btn_Immu.position;
        Goods_next.gameObject.SetActive(false);
        Goods_prev.gameObject.SetActive(Goods_Page > 0);
        Goods_pages_out.gameObject.SetActive(Goods_Page > 0);

        Task.SetActive(false);
        Legend.SetActive(false);
        Goods.SetActive(true);
        Status.SetActive(false);
        Statistic.SetActive(false);
        Task_describe.SetActive(false);

        for (int i = 0; i < Goods_Tovars.Length; i++)
        {
            Goods_Tovars[i].gameObject.SetActive(false);
        }

        //ПЕРЕДВИГ ЗЕЛЕНОЙ ОБВОДКИ===(
        SelectorLINE_goods.gameObject.SetActive(true);
        SelectorLINE_goods.localPosition = new Vector3(0, Goods_List[Goods_ShowType].GetComponent<RectTransform>().localPosition.y - 8, 0);
        //)===ПЕРЕДВИГ ЗЕЛЕНОЙ ОБВОДКИ

        int LocTowarCount = 0; // КОЛИЧЕСТВО ТОВАРОВ

        // Town mode: each town event (SaveIndex 500 to 6000) passing the GetTowarCountUNIVERSAL
        // check contributes the goods in its first script command, except crew slot types, and its
        // localized name is appended to each good's text.
        if (Goods_ShowType == 2)
        { // ДОСТУПНО В ДАННОМ ГОРОДЕ
            #region ===ЗАПОЛНЕНИЕ FullList С НУЛЯ
            // Only the texts are cleared; FullList keeps its entries, so a good found earlier
            // keeps its index and receives a fresh header if towns still sell it.
            for (int i = 0; i < FullListTownList.Length; i++)
                FullListTownList[i] = "";

            foreach (NewEvent EV in Events.Singletone.NewEventsList)
            {
                if (EV.SaveIndex >= 500 && EV.SaveIndex <= 6000) // Города
                    if (ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.I_was_Here._SysIndex, EV.SaveIndex) > 0)
                        for (int i = 0; i < EV.SCR[0].param_tovar.Length; i++)
                            if (EV.SCR[0].param_tovar[i]._Type != AWE_global.SlotType.Team_Abordage && EV.SCR[0].param_tovar[i]._Type != AWE_global.SlotType.Team_Canon && EV.SCR[0].param_tovar[i]._Type != AWE_global.SlotType.Team_Parus)
                            {
                                int ID_Tov = -1;
                                // Linear search by _ID; a match appends this town to that good's
                                // text, and no match appends a new good.
                                for (int l = 0; l < FullList.Length; l++)
                                {
                                    if (FullList[l]._ID == EV.SCR[0].param_tovar[i]._ID)
                                    {
                                        ID_Tov = l; break;
                                    }
                                    ID_Tov = -1;
                                }
                                if (ID_Tov >= 0)
                                {
                                    if (FullListTownList[ID_Tov] == "") FullListTownList[ID_Tov] = H_Localization.GetTextLang("YouCanBuyHere") + "\n\n";
                                    FullListTownList[ID_Tov] += H_Localization.GetTextLang(EV.NAME) + "\n";
                                }
                                else
                                {
                                    int Ind = FullList.Length;
                                    System.Array.Resize(ref FullList, Ind + 1);
                                    System.Array.Resize(ref FullListTownList, Ind + 1);
                                    FullList[Ind] = EV.SCR[0].param_tovar[i];
                                    FullListTownList[Ind] = H_Localization.GetTextLang("YouCanBuyHere") + "\n\n";
                                    FullListTownList[Ind] += H_Localization.GetTextLang(EV.NAME) + "\n";

                                }
                            }
            }
            #endregion
            // i and LocTowarCount grow together here, so the window test on i and the slot index
            // from LocTowarCount agree.
            for (int i = 0; i < FullList.Length; i++)
            {
                if (i - Goods_Page * 9 >= 0 && i - Goods_Page * 9 < 9)
                {
                    TovarList[LocTowarCount - Goods_Page * 9] = FullList[i]._SysIndex;
                    Goods_Tovars[LocTowarCount - Goods_Page * 9].gameObject.SetActive(true);
                    ConfigPanel.SetIconTovar(FullList[i], Goods_Tovars[LocTowarCount - Goods_Page * 9].transform.GetChild(1).GetComponent<Image>(), true);

                    Goods_Tovars[LocTowarCount - Goods_Page * 9].transform.GetChild(0).GetComponent<Text>().text = H_Localization.GetTextLang(FullList[i]._ID);
                    // Names longer than 16 characters are cut to 16 and given "...".
                    if (Goods_Tovars[LocTowarCount - Goods_Page * 9].transform.GetChild(0).GetComponent<Text>().text.Length > 16)
                        Goods_Tovars[LocTowarCount - Goods_Page * 9].transform.GetChild(0).GetComponent<Text>().text = Goods_Tovars[LocTowarCount - Goods_Page * 9].transform.GetChild(0).GetComponent<Text>().text.Remove(16) + "...";
                }
                LocTowarCount++;
                if (LocTowarCount - Goods_Page * 9 > 9)
                {
                    Goods_next.gameObject.SetActive(true);
                    Goods_pages_out.gameObject.SetActive(true);
                }
            }

        }
        else
        {
            // Inventory mode scans every universal slot with a positive count and a valid item
            // index, filtered by Unvrs_item_Where according to the category.
            for (int i = 0; i < ConfigPanel.Unvrs_item_Towar.Length; i++)
            {
                if (ConfigPanel.Unvrs_item_Count[i].Get() > 0 && ConfigPanel.Unvrs_item_Towar[i].Get() >= 0)
                    if (Goods_ShowType == 0 && ConfigPanel.Unvrs_item_Where[i].Get() == 0 || Goods_ShowType == 1 && ConfigPanel.Unvrs_item_Where[i].Get() > 0)
                    {
                        Tovar T = ConfigPanel.Singleton.TowarsList.GetChild(ConfigPanel.Unvrs_item_Towar[i].Get()).GetComponent<Tovar>();
                        // Excludes cosmetics, experience, ships, crews, officers, herbs, flags,
                        // factions and items with no icon.
                        if (T._Type != AWE_global.SlotType.Case_color && T._Type != AWE_global.SlotType.decor_aura && T._Type != AWE_global.SlotType.decor_bort
                            && T._Type != AWE_global.SlotType.decor_nose && T._Type != AWE_global.SlotType.decor_patch && T._Type != AWE_global.SlotType.decor_water
                            && T._Type != AWE_global.SlotType.XP_poin && T._Type != AWE_global.SlotType.SHIP && T._Type != AWE_global.SlotType.Team_Abordage
                            && T._Type != AWE_global.SlotType.Team_Canon && T._Type != AWE_global.SlotType.Team_Parus
                            && T._Type != AWE_global.SlotType.Team_wunded && T._Type != AWE_global.SlotType.Officer_Abordage
                            && T._Type != AWE_global.SlotType.Officer_Canon && T._Type != AWE_global.SlotType.Officer_Parus
                            && T._Type != AWE_global.SlotType.Herb
                            && T._Type != AWE_global.SlotType.Flag
                            && T._Type != AWE_global.SlotType.Fraction
                            && T._IconID >= 0)
                        {
                            if (LocTowarCount - Goods_Page * 9 >= 0 && LocTowarCount - Goods_Page * 9 < 9)
                            {
                                TovarList[LocTowarCount - Goods_Page * 9] = i;
                                Goods_Tovars[LocTowarCount - Goods_Page * 9].gameObject.SetActive(true);
                                ConfigPanel.SetIconTovar(T, Goods_Tovars[LocTowarCount - Goods_Page * 9].transform.GetChild(1).GetComponent<Image>(), true);

                                // In inventory mode the label shows the stack count instead of the
                                // name.
                                Goods_Tovars[LocTowarCount - Goods_Page * 9].transform.GetChild(0).GetComponent<Text>().text = ConfigPanel.Unvrs_item_Count[i].Get().ToString();

                            }
                            LocTowarCount++;
                            if (LocTowarCount - Goods_Page * 9 > 9)
                            {
                                Goods_next.gameObject.SetActive(true);
                                Goods_pages_out.gameObject.SetActive(true);
                            }
                        }
                    }
            }

        }
        // Nine per page, so 19 goods give (18+9)/9 = 3 pages.
        Goods_pages_out.text = H_Localization.GetTextLang("page") + " " + (Goods_Page + 1).ToString() + "/" + ((LocTowarCount - 1 + 9) / 9).ToString();
    }

    /// <summary>
    /// localTT is the cell index on the current page. Town goods are read from FullList at
    /// page*9+localTT and the detail text is replaced with the town list; inventory goods go
    /// through TovarList to their slot and pass its count.
    /// </summary>
    public void Goods_Show_Descr(int localTT)
    {
        if (Goods_ShowType == 2)
        {
            Tovar T = FullList[Goods_Page * 9 + localTT];

            int BackToo = 0;
            ConfigPanel.TowIndex = TovarList[localTT];
            ConfigPanel.Singleton.Show_Refresh_Equipment_Universal(-1, -1, -1, -1, -1, T, null, null, null, null, null, -1, -1, -1, -1, -1, -1, false, false, false, false, false, true, false, false, false, true, false, false, AWE_global.SlotType.NONE, false, false, false, BackToo);
            ConfigPanel.Singleton.DescribeParam_1.text = "";
            ConfigPanel.Singleton.DescribeParam_title.text = "";
            ConfigPanel.Singleton.Describe.text = FullListTownList[Goods_Page * 9 + localTT];
        }
        else
        {
            Tovar T = ConfigPanel.Singleton.TowarsList.GetChild(ConfigPanel.Unvrs_item_Towar[TovarList[localTT]].Get()).GetComponent<Tovar>();
            int BackToo = ConfigPanel.Unvrs_item_Count[TovarList[localTT]].Get();
            ConfigPanel.TowIndex = TovarList[localTT];
            ConfigPanel.Singleton.Show_Refresh_Equipment_Universal(-1, -1, -1, -1, -1, T, null, null, null, null, null, -1, -1, -1, -1, -1, -1, false, false, false, false, false, true, false, false, false, true, false, false, AWE_global.SlotType.NONE, false, false, false, BackToo);
        }
    }
    public void Goods_next_act()
    {
        Goods_Page++;
        Goods_refresh();
    }
    public void Goods_prev_act()
    {
        Goods_Page--;
        Goods_refresh();
    }
    /// <summary>
    /// Switching category always returns to the first page.
    /// </summary>
    public void Goods_category(int choose)
    {
        Goods_ShowType = choose;
        Goods_Page = 0;
        Goods_refresh();
    }
    #endregion
    /// <summary>
    /// The legend-art block applies a dev-mode download once isDone; the swipe block pages
    /// whichever list is visible.
    /// </summary>
    void Update()
    {
        //Grpahics load for legend
        if (Legend.activeSelf)
            if (www != null)
                if (!ExeSpriteSetuped)
                    if (www.isDone)
                    {
                        ExeSpriteSetuped = true;
                        texArt = www.texture;
                        Legend_Image_sprite = Sprite.Create(texArt, new Rect(0, 0, texArt.width, texArt.height), new Vector2(0.5f, 0.5f));
                        Legend_Image.sprite = Legend_Image_sprite;
                        Legend_Image.gameObject.SetActive(true);
                    }
        if (NEW_UI_aditional.singletne.UI_Journal.activeSelf)
        {
            // A new touch re-arms swiping, so one drag turns at most one page.
            if (H_input.Down[0]) swiped = false;
            // A swipe needs horizontal delta beyond 0.12 with vertical drift under 0.05; rightward
            // goes to the next page, leftward to the previous, and only if that button is showing.
            if (H_input.delta[0].x > 0.12f && Mathf.Abs(H_input.delta[0].y) < 0.05f && !swiped)
            {
                if (Task.activeSelf && Task_next.gameObject.activeSelf)
                    Task_next_ACT();
                if (Legend.activeSelf && Legend_next.gameObject.activeSelf)
                    Legend_next_act();
                if (Goods.activeSelf && Goods_next.gameObject.activeSelf)
                    Goods_next_act();
                swiped = true;
            }

            if (H_input.delta[0].x < -0.12f && Mathf.Abs(H_input.delta[0].y) < 0.05f && !swiped)
            {
                if (Task.activeSelf && Task_prev.gameObject.activeSelf)
                    Task_prev_ACT();
                if (Legend.activeSelf && Legend_prev.gameObject.activeSelf)
                    Legend_prev_act();
                if (Goods.activeSelf && Goods_prev.gameObject.activeSelf)
                    Goods_prev_act();
                swiped = true;
            }
        }
    }

    /// <summary>
    /// Set after a page turn and cleared on the next touch down.
    /// </summary>
    bool swiped = false;
    /// <summary>
    /// Sorts factions 0 to 8, skipping 1, by Frac2Player from highest down with a repeated
    /// selection pass, so each display row shows the next-best unchosen faction. With &gt;= a tie
    /// goes to the higher faction index.
    /// </summary>
    public void Status_Refresh()
    {
        SelectorDownMenu.position = Btn_Frac.position;
        int MaxRep;
        int MaxRepI;
        Task.SetActive(false);
        Legend.SetActive(false);
        Goods.SetActive(false);
        Status.SetActive(true);
        Statistic.SetActive(false);
        Task_describe.SetActive(false);
        // Marks factions already placed in a row; slot 1 is never read or set.
        bool[] AlreadyExit = new bool[9];
        for (int i = 0; i < 9; i++)
        {
            if (i != 1)
                AlreadyExit[i] = false;
        }
        for (int i = 0; i < 9; i++)
        {
            if (i != 1)
            {
                MaxRep = -800000; MaxRepI = -1;
                for (int j = 0; j < 9; j++)
                {
                    if (j != 1)
                        if (Fractions.Frac2Player[j].Get() >= MaxRep && !AlreadyExit[j])
                        {
                            MaxRep = Fractions.Frac2Player[j].Get();
                            MaxRepI = j;
                        }
                }

                AlreadyExit[MaxRepI] = true;
                if (MaxRepI == -1)
                    MaxRepI = i;
                int Rep = Fractions.Frac2Player[MaxRepI].Get();
                // Positive standings get an explicit plus sign; zero and negatives print as is.
                if (Fractions.Frac2Player[MaxRepI].Get() > 0)
                    Status_StatePoints[i].text = "+" + Rep.ToString();
                else
                    Status_StatePoints[i].text = Rep.ToString();
                Status_Progress[i].value = Rep;

                Vector3 Loca = Status_StatePoints[i].transform.localPosition;
                Loca.x = -147.8f;
                Loca.y -= 0.002f;

                // The chosen faction's flag is moved beside this row's points text.
                Status_Flags[MaxRepI].transform.localPosition = Loca + new Vector3(0, -0.021f, 0);

                //ФОН ИМЕНИ
                int Rep2 = Fractions.Frac2Player[MaxRepI].Get();
                // The name background uses the band colour darkened to about a third of its RGB,
                // since adding two blacks and scaling by 0.334 leaves RGB near c/3.
                if (Rep2 < -750) // ВРАГИ
                    Status_StateName[i].color = (Col_WARS + Color.black * 2) * 0.334f;
                else if (Rep2 < -250) // ВРАГИ
                    Status_StateName[i].color = (Col_ENEM + Color.black * 2) * 0.334f;
                else if (Rep2 < 0) // НЕЙТРАЛЫ
                    Status_StateName[i].color = (Col_NEUT + Color.black * 2) * 0.334f;
                else if (Rep2 < 500) // ДРУЗЬЯ
                    Status_StateName[i].color = (Col_FRND + Color.black * 2) * 0.334f;
                else // СОЮЗНИКИ
                    Status_StateName[i].color = (Col_ALAY + Color.black * 2) * 0.334f;

                //ПОЛОСКА РЕПУТАЦИИ
                Color StatusCol = Color.white;
                if (Rep2 < -750) // ВРАГИ
                    StatusCol = Col_WARS;
                else if (Rep2 < -250) // ВРАГИ
                    StatusCol = Col_ENEM;
                else if (Rep2 < 0) // НЕЙТРАЛЫ
                    StatusCol = Col_NEUT;
                else if (Rep2 < 500) // ДРУЗЬЯ
                    StatusCol = Col_FRND;
                else // СОЮЗНИКИ
                    StatusCol = Col_ALAY;
                Status_Progress[i].transform.GetChild(1).GetChild(0).GetComponent<Image>().color = StatusCol;



                // Labels use eight bands 250 wide, from below -750 up to 750 and above.
                if (Fractions.Frac2Player[MaxRepI].Get() < -750)
                    Status_StateName[i].text = H_Localization.GetTextLang("frac_rate1");

                else if (Fractions.Frac2Player[MaxRepI].Get() < -500)
                    Status_StateName[i].text = H_Localization.GetTextLang("frac_rate2");

                else if (Fractions.Frac2Player[MaxRepI].Get() < -250)
                    Status_StateName[i].text = H_Localization.GetTextLang("frac_rate3");

                else if (Fractions.Frac2Player[MaxRepI].Get() < 0)
                    Status_StateName[i].text = H_Localization.GetTextLang("frac_rate4");

                else if (Fractions.Frac2Player[MaxRepI].Get() < 250)
                    Status_StateName[i].text = H_Localization.GetTextLang("frac_rate5");

                else if (Fractions.Frac2Player[MaxRepI].Get() < 500)
                    Status_StateName[i].text = H_Localization.GetTextLang("frac_rate6");

                else if (Fractions.Frac2Player[MaxRepI].Get() < 750)
                    Status_StateName[i].text = H_Localization.GetTextLang("frac_rate7");

                else
                    Status_StateName[i].text = H_Localization.GetTextLang("frac_rate8");

            }
        }
    }
    /// <summary>
    /// Exploration counts fog tiles with alpha below 0.65 as uncovered and divides by 512: 128 such
    /// tiles show 25%.
    /// </summary>
    public void Statistic_Refresh()
    {
        SelectorDownMenu.position = Btn_Stat.position;

        Task.SetActive(false);
        Legend.SetActive(false);
        Goods.SetActive(false);
        Status.SetActive(false);
        Statistic.SetActive(true);

        float FOWDone = 0;
        for (int i = 0; i < NewGlobalMap.FogOfWar.Length; i++)
        {
            if (NewGlobalMap.FogOfWar[i].color.a < 0.65f)
                FOWDone++;
        }
        FOWDone /= 512;
        FOWDone *= 100;

        Statistic_Text[0].text = Stat_Distance_Passed.Get().ToString();
        Statistic_Text[1].text = Mathf.RoundToInt(FOWDone) + "%";
        Statistic_Text[2].text = Stat_Done_Qwests.Get().ToString();
        Statistic_Text[3].text = Stat_Done_Legends.Get().ToString();
        Statistic_Text[4].text = Stat_SummarGold.Get().ToString();
        Statistic_Text[5].text = Stat_SummarTrade.Get().ToString();
        Statistic_Text[6].text = Stat_Canonballs.Get().ToString();
        // Miss rate is misses*100/shots, e.g. 10 misses of 40 shots show 25%; zero shots show 0%
        // instead of dividing by zero.
        if (Stat_Canonballs.Get() != 0)
        {
            Statistic_Text[7].text = Mathf.RoundToInt((100f / Stat_Canonballs.Get()) * Stat_CanonballsMiss.Get()) + "%";
        }
        else
        {
            Statistic_Text[7].text = "0%";
        }
        Statistic_Text[8].text = Stat_Kills.Get().ToString();
        Statistic_Text[9].text = Stat_Lose.Get().ToString();
        Statistic_Text[10].text = Stat_Abordaged.Get().ToString();
        Statistic_Text[11].text = Stat_Abordaged_fail.Get().ToString();
        Statistic_Text[12].text = Stat_Escape.Get().ToString();
        Statistic_Text[13].text = Stat_Kills_Towers.Get().ToString();
        Statistic_Text[14].text = Stat_Kills_Monstr.Get().ToString();
    }
    #region Technical
    #region ReputationTechnical
    /// <summary>
    /// Shows the localized title and body for reputation num, with brace spans turned red.
    /// </summary>
    public void ShowDescribe(int num)
    {
        Reputation_Desc.text = H_Localization.GetTextLang("Rep_" + num.ToString() + "_title") + "\n" + H_Localization.GetTextLang("Rep_" + num.ToString());
        string jcalc = Reputation_Desc.text.Replace("{", "<color=#c90000>");
        jcalc = jcalc.Replace("}", "</color>");
        Reputation_Desc.text = jcalc;
    }
    /// <summary>
    /// Each percentage is a scaled ratio with a guard against zero totals. Example hawk: 30 far
    /// shots of 120 cannonballs gives 30*4/120*100 = 100, enabling its icon. Rabbit is
    /// escapes*3/kills*0.5*100, so 2 escapes over 3 kills also reach 100.
    /// </summary>
    public void Recalc_Reputation()
    {

        if (Stat_Canonballs.Get() != 0)
            hawk = Mathf.RoundToInt(((float)HAWK_far_shoot.Get() * 4) / (float)Stat_Canonballs.Get() * 100);
        else hawk = 0;
        if (Stat_Kills.Get() != 0)
            ram = Mathf.RoundToInt(((float)RAM_hits.Get() * 3) / (float)Stat_Kills.Get() * 100);
        else ram = 0;
        if (Stat_Canonballs.Get() != 0)
            spider = Mathf.RoundToInt(((float)SPIDER_knipp_canonb.Get() * 3) / (float)Stat_Canonballs.Get() * 100);
        else spider = 0;
        if (Stat_Kills.Get() != 0)
            rabbit = Mathf.RoundToInt(((float)Stat_Escape.Get() * 3 / (float)Stat_Kills.Get()) * 0.5f * 100);
        else rabbit = 0;
        if (Stat_Canonballs.Get() != 0)
            snake = Mathf.RoundToInt(((float)SNAKE_pois_canonb.Get() * 3) / (float)Stat_Canonballs.Get() * 100);
        else snake = 0;

        Reputation_Percent[0].text = hawk.ToString() + "%";
        Reputation_Percent[1].text = ram.ToString() + "%";
        Reputation_Percent[2].text = spider.ToString() + "%";
        Reputation_Percent[3].text = rabbit.ToString() + "%";
        Reputation_Percent[4].text = snake.ToString() + "%";

        ReputationICONS[0].interactable = hawk >= 100;
        ReputationICONS[1].interactable = ram >= 100;
        ReputationICONS[2].interactable = spider >= 100;
        ReputationICONS[3].interactable = rabbit >= 100;
        ReputationICONS[4].interactable = snake >= 100;
    }
    #endregion
    #endregion

    /// <summary>
    /// Stores the map toggle on the open quest; ignored while no quest is selected.
    /// </summary>
    public void OnTaskMakeActiveValueChanged(bool isOn) {
        if (this.currentTaskIndex != -1) {
            OnThisPage[this.currentTaskIndex].ShowOnMap = isOn;
        }
    }
}
