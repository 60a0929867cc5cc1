/*
 * One text window serves three callers: event text with trophies, town visit text and tutorial
 * pages. SHOW_TEXT_WIN reads the current event and step from Events, and OpenWindow resets the
 * shared title, text, trophy and page state. Both buttons lead to CloseWindow, which clears
 * Events' shown text, answers the event forward or back and advances the tutorial when a
 * single-text tutorial window waits. RequireChoose is static, so other code can see whether the
 * shown trophies need a pick.
 */
using UnityEngine;
using UnityEngine.UI;

public class M_Event_ResultWin : MonoBehaviour
{
    public static M_Event_ResultWin singletone;

    /// <summary>
    /// True when the trophy steps after the text carry different group numbers; reset on every open
    /// and close.
    /// </summary>
    public static bool RequireChoose;
    public static bool WillReciveGlobal;

    public GameObject MySelf;
    public RectTransform Window;
    public Text Title;
    public Text Describe;
    public Image Picture;
    public GameObject DeclineBtn;
    public GameObject[] Trophies;
    public Text[] TrophiesText;
    public int SelectedTrophy;

    NewEvent Shown;
    string[] TutPages;
    Sprite[] TutImages;
    int TutPage;
    bool TutWaits;

    void Awake()
    {
        singletone = this;
    }

    public void SHOW_TEXT_WIN(float OffSet, bool Allowdecline)
    {
        Shown = Events.ShowText_Event;
        int ex = Events.ShowText_EXE;
        SCR step = Shown.SCR[ex];

        if (step.cmd == (int)SCRcmd.journal_save && step.param_journ_save != null)
        {
            // Date packed as year*10000 + month*100 + day, so month and day each take two decimal
            // digits.
            step.param_journ_save.Set(NewGlobalMap.Year.Get() * 10000 + NewGlobalMap.Month.Get() * 100 + NewGlobalMap.Day.Get());
        }

        OpenWindow(H_Localization.GetTextLang(Shown.NAME), H_Localization.GetTextLang(step.param_str.Length > 0 ? step.param_str[0] : string.Empty), OffSet);
        DeclineBtn.SetActive(Allowdecline);

        // награды после текста, на выбор если у них разные номера
        RequireChoose = false;
        SelectedTrophy = 0;
        int count = 0;
        // Trophies are the consecutive Add_Object or Try_Extract_Obect steps right after the text
        // step; the first other command ends them. Steps beyond Trophies.Length get no slot but
        // are still compared.
        for (int i = ex + 1; i < Shown.SCR.Length; i++)
        {
            if (Shown.SCR[i].cmd != (int)SCRcmd.Add_Object && Shown.SCR[i].cmd != (int)SCRcmd.Try_Extract_Obect)
            {
                break;
            }
            if (count < Trophies.Length)
            {
                Trophies[count].SetActive(true);
                TrophiesText[count].text = TrophyName(Shown.SCR[i]);
            }
            // A pick is required when any trophy's param_int[2] differs from that of the first
            // trophy step, ex + 1.
            if (Shown.SCR[i].param_int.Length > 2 && Shown.SCR[i].param_int[2] != Shown.SCR[ex + 1].param_int[2])
            {
                RequireChoose = true;
            }
            count++;
        }
    }

    public void SYS_RUN_WIN_as_townVisit(string Title, string Text, float OffSet)
    {
        Shown = null;
        OpenWindow(H_Localization.GetTextLang(Title), H_Localization.GetTextLang(Text), OffSet);
        DeclineBtn.SetActive(false);
        RequireChoose = false;
    }

    void OpenWindow(string title, string text, float OffSet)
    {
        Title.text = title;
        ShowText(text);
        // Null pages make Btn_Accept close on the first press; TUT_SHOW_TEXT_WIN sets pages after
        // this call.
        TutPages = null;
        Window.anchoredPosition = new Vector2(OffSet, Window.anchoredPosition.y);
        for (int i = 0; i < Trophies.Length; i++)
        {
            Trophies[i].SetActive(false);
        }
        MySelf.SetActive(true);
    }

    void ShowText(string text)
    {
        // '#' becomes a line break, and text in braces is wrapped in red rich-text color tags.
        Describe.text = text.Replace('#', '\n').Replace("{", "<color=#c90000>").Replace("}", "</color>");
    }

    string TrophyName(SCR step)
    {
        // param_int[0] of -2 means piastres, -1 gold, any other value a child index in TowarsList;
        // param_int[1] is the amount.
        int index = step.param_int[0];
        string value = step.param_int[1].ToString();
        if (index == -2)
        {
            return value + " " + H_Localization.GetTextLang("piastres");
        }
        if (index == -1)
        {
            return value + " " + H_Localization.GetTextLang("gold");
        }
        return value + " " + H_Localization.GetTextLang(ConfigPanel.Singleton.TowarsList.GetChild(index).GetComponent<Tovar>()._ID);
    }

    public void Btn_Accept()
    {
        // Pre-increment moves to the next page; pressing on the last page falls through and
        // closes.
        if (TutPages != null && ++TutPage < TutPages.Length)
        {
            ShowPage();
            return;
        }
        CloseWindow(true);
    }

    public void Btn_Decline()
    {
        CloseWindow(false);
    }

    void CloseWindow(bool forvard)
    {
        MySelf.SetActive(false);
        if (PirateAnimation.singletone != null)
        {
            PirateAnimation.singletone.gameObject.SetActive(false);
        }
        // городской текст показан камерой NPC: назад к камере корабля
        if (H_camera.CurCamera.name == "CameraNPC") H_camera.ChangeCamera("H_Camera_Main");
        // Shown and Events' text fields are cleared before the event gets its answer;
        // Answer_FORVARD and Answer_BACK are always opposite.
        NewEvent eve = Shown;
        Shown = null;
        Events.ShowText_Event = null;
        Events.ShowText_EXE = -1;
        if (eve != null)
        {
            eve.Answer_FORVARD = forvard;
            eve.Answer_BACK = !forvard;
            Events.Singletone.NEW_DisablingEnablingEventsPoint(eve, false, false);
        }
        RequireChoose = false;
        // Only a tutorial window opened with no pages sets TutWaits, so only it advances TUT.proc.
        if (TutWaits)
        {
            TutWaits = false;
            TUT.proc++;
        }
    }

    // окно обучения: страницы по очереди, без страниц - текст по ключу Title, после него обучение идет дальше
    public void TUT_SHOW_TEXT_WIN(string Title, int PagesCount, string[] PagesText, Sprite[] PagesImage, string Tag)
    {
        Shown = null;
        // The title shows only when pages exist; with none, the Title key's text becomes the
        // single page body instead.
        OpenWindow(PagesCount > 0 ? H_Localization.GetTextLang(Title, string.Empty) : string.Empty, string.Empty, 0);
        DeclineBtn.SetActive(false);
        RequireChoose = false;
        TutWaits = PagesCount == 0;
        TutPages = TutWaits ? new string[] { H_Localization.GetTextLang(Title, string.Empty) } : PagesText;
        TutImages = PagesImage;
        TutPage = 0;
        ShowPage();
    }

    void ShowPage()
    {
        ShowText(TutPages[TutPage]);
        // Each page takes the image at its index; a missing or null image hides Picture.
        Picture.sprite = TutImages != null && TutPage < TutImages.Length ? TutImages[TutPage] : null;
        Picture.gameObject.SetActive(Picture.sprite != null);
    }
}
