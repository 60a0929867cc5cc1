/*
 * Loads offer scripts and turns them into shop buttons. Start hides every button, parses a local
 * script for buttons 0–4 and starts downloading a second script from URL_script. Update parses
 * that download once for buttons 5–14, polls image downloads, and periodically shows or hides the
 * web buttons by Photon connection state. ResetMonetizFunctions fills the static PRICE and GIVE
 * tables and binds each button slot to Buy. Buy charges the price, picks one reward group at
 * random, grants it and hands the totals to Monetiz_Bought.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class Monetiz : MonoBehaviour
{
    public GameObject Offline_category;
    public GameObject Online_category;
    public GameObject Online_category_special;

    public Button[] MonetizBtn;
    public RawImage[] MonetizRaw;

    public Text ActionText;
    public Text ActionText_Shadow;

    /// <summary>
    /// Download of the web script; it stays null when Start finds no local script.
    /// </summary>
    WWW wwwTxt;

    public string URL_script;

    TextAsset asset;
    string alltext;

    /// <summary>
    /// One action per button id, with 0–4 local and 5–14 web; a slot never bound by
    /// ResetMonetizFunctions holds null when Act_Monetiz_BTN invokes it.
    /// </summary>
    H_Core.H_delegate[] Monetiz_Func = new H_Core.H_delegate[15];

    /// <summary>
    /// Image state for buttons 0–4, used only in DEV_MODE, where images are read from files.
    /// </summary>
    Sprite[] local_sprite = new Sprite[5];
    WWW[] local_www = new WWW[5];
    bool[] local_SprtSetuped = new bool[5];

    /// <summary>
    /// Stays true until Update has handled the web script response, and the web image polling waits
    /// on it.
    /// </summary>
    bool OutputOnce = true;
    /// <summary>
    /// Web image state is indexed by button id minus 5, so WEB_www[0] serves button 5.
    /// </summary>
    Sprite[] WEB_sprite = new Sprite[10];
    WWW[] WEB_www = new WWW[10];
    bool[] WEB_SpriteSetuped = new bool[10];

    /// <summary>
    /// Seconds accumulated toward the next connection check; being static, it is shared by all
    /// instances.
    /// </summary>
    static float CheckInternetConnection = 0f;

    /// <summary>
    /// Once set, these static flags stop the image polling in Update for good.
    /// </summary>
    static bool alldone = false;
    static bool WEB_alldone = false;

    /// <summary>
    /// Image name or URL per button id, written for each "Изображение" entry.
    /// </summary>
    public static string[] ImageFilename = new string[15];

    /// <summary>
    /// Entries are only appended and never cleared, so the tables grow across the local and web
    /// parses.
    /// </summary>
    public static int_z[] PRICE = new int_z[0]; //цена в копейках
    public static int_z[] GIVE_type = new int_z[0]; //варианты предметов (если -1 то золото если -2 то звезды)
    public static int_z[] GIVE_count = new int_z[0]; //количество выдаваемого 
    public static int_z[] GIVE_group = new int_z[0]; //группа номера выможного варианта груп класифицирует варианты на фиксированые(0) и рандомные(остальные) =)
    public static int_z[] GIVE_btn = new int_z[0]; //id кнопки
    //каждый id кнопки отображает одну картинку на кнопке, и при этом может выдать несколько вариантов или один=)

    public void ShowOffline_category()
    {
        Offline_category.SetActive(true);
        Online_category.SetActive(false);
        Online_category_special.SetActive(false);
    }

    public void ShowOnline_category()
    {
        Offline_category.SetActive(false);
        Online_category.SetActive(true);
        Online_category_special.SetActive(false);
    }

    public void ShowOnlineSpecial_category()
    {
        Offline_category.SetActive(false);
        Online_category.SetActive(false);
        Online_category_special.SetActive(true);
    }

    public void Act_Monetiz_BTN(int index)
    {
        Monetiz_Func[index].Invoke();
    }

    /// <summary>
    /// Underscores in the localized text become spaces, so "Big_Sale" shows as "Big Sale".
    /// </summary>
    void SetActionText(string key)
    {
        string text = H_Localization.GetTextLang(key, string.Empty).Replace('_', ' ');
        ActionText.text = text;
        ActionText_Shadow.text = text;
    }

    /// <summary>
    /// Appends one reward to all four GIVE tables at once, so index k describes the same reward in
    /// each.
    /// </summary>
    static void AddGive(int type, int count, int group, int btn)
    {
        int len = GIVE_type.Length;
        Array.Resize(ref GIVE_type, len + 1);
        GIVE_type[len] = new int_z(type, string.Empty);
        Array.Resize(ref GIVE_count, len + 1);
        GIVE_count[len] = new int_z(count, string.Empty);
        Array.Resize(ref GIVE_group, len + 1);
        GIVE_group[len] = new int_z(group, string.Empty);
        Array.Resize(ref GIVE_btn, len + 1);
        GIVE_btn[len] = new int_z(btn, string.Empty);
    }

    public void ResetMonetizFunctions(string ScriptText, bool FormWeb = false)// используется для сброски файла с выбором акции
    {
        // Each keyword reads its value from the tokens after it; empty tokens from repeated
        // separators match no case.
        string[] words = ScriptText.Split(new char[] { ' ', '\t', '\n' });
        int group = 0;
        // Every image keyword increments btn before using it, so the first local image becomes
        // button 0 and the first web image button 5.
        int btn = FormWeb ? 4 : -1;

        for (int i = 0; i < words.Length; i++)
        {
            switch (words[i])
            {
                case "Текст_Акции_EN:":
                    if (H_Localization.LANG == 0)
                        SetActionText(words[i + 1]);
                    break;
                case "Текст_Акции_RU:":
                    if (H_Localization.LANG == 3)
                        SetActionText(words[i + 1]);
                    break;
                // Starts a new button and resets group, so its first rewards fall into the fixed
                // group 0.
                case "Изображение":
                    btn++;
                    ImageFilename[btn] = words[i + 1];
                    group = 0;
                    break;
                case "Цена":
                    {
                        float value = float.Parse(words[i + 1].Replace(H_Core.rep_it, H_Core.rep_on));
                        // A positive price is money scaled to cents, so 1.99 becomes 199; zero or
                        // negative is a gold cost kept as is, so -50 stays -50. Prices are
                        // appended in order of appearance, while Buy reads PRICE by button id.
                        int price = value > 0f ? Mathf.RoundToInt(value * 100f) : Mathf.RoundToInt(value);
                        int len = PRICE.Length;
                        Array.Resize(ref PRICE, len + 1);
                        PRICE[len] = new int_z(price, string.Empty);
                    }
                    break;
                // Rewards after this keyword belong to the next alternative group of the current
                // button.
                case "или":
                    group++;
                    break;
                case "Золото":
                    AddGive(-1, int.Parse(words[i + 1]), group, btn);
                    break;
                case "Пиастры":
                    AddGive(-2, int.Parse(words[i + 1]), group, btn);
                    break;
                // An event reward is stored as type -100 minus its list index, so index 3 becomes
                // -103, with count 0; an ID that matches no event adds nothing.
                case "Ивент":
                    for (int ev = 0; ev < Events.Singletone.NewEventsList.Length; ev++)
                    {
                        if (Events.Singletone.NewEventsList[ev].ID == words[i + 1])
                            AddGive(-100 - ev, 0, group, btn);
                    }
                    break;
                // Takes the goods ID from the next token and its count from the token after that,
                // and stores the child index in TowarsList as the type; an unknown ID is skipped.
                case "Товар":
                    {
                        int tovarIndex = -1;
                        for (int t = 0; t < ConfigPanel.Singleton.TowarsList.childCount; t++)
                        {
                            if (ConfigPanel.Singleton.TowarsList.GetChild(t).GetComponent<Tovar>()._ID == words[i + 1])
                            {
                                tovarIndex = t;
                                break;
                            }
                        }
                        if (tovarIndex != -1)
                            AddGive(tovarIndex, int.Parse(words[i + 2]), group, btn);
                    }
                    break;
            }
        }

        int first = FormWeb ? 5 : 0;
        int last = FormWeb ? 15 : 5;

        for (int o = first; o < last; o++)
        {
            // Copying into a local gives each lambda its own value; capturing o directly would
            // make every lambda see the loop's final value.
            int index = o;
            Monetiz_Func[o] = new H_Core.H_delegate(() => Buy(index));
        }

        if (FormWeb)
        {
            // Web images are downloaded from their URLs, and Update installs each one when it
            // finishes.
            for (int p = first; p < last; p++)
            {
                if (!string.IsNullOrEmpty(ImageFilename[p]))
                    WEB_www[p - 5] = new WWW(ImageFilename[p]);
                WEB_SpriteSetuped[p - 5] = false;
            }
        }
        else if (H_Core.DEV_MODE)
        {
            for (int p = first; p < last; p++)
            {
                // In DEV_MODE each image is read as a PNG from the BalancingDevMode folder, and
                // Update installs it when loaded.
                local_www[p] = new WWW("file://BalancingDevMode\\" + ImageFilename[p] + ".png");
                local_SprtSetuped[p] = false;
            }
        }
        else
        {
            for (int p = first; p < last; p++)
            {
                // Otherwise the texture comes from Resources by name and the button is shown at
                // once.
                MonetizRaw[p].texture = Resources.Load<Texture2D>(ImageFilename[p]);
                MonetizBtn[p].gameObject.SetActive(true);
            }
        }
    }

    void Buy(int btn)
    {
        bool paid = false;
        int price = PRICE[btn].Get();
        // A positive price only logs its dollar value (199 becomes 1.99) and counts as paid.
        // Otherwise the player needs gold equal to its absolute value, which is then deducted; if
        // GoldEnought fails, nothing is granted.
        if (price > 0)
        {
            float dollars = price * 0.01f;
            Debug.Log("buy for " + dollars.ToString() + "$");
            paid = true;
        }
        else if (ConfigPanel.GoldEnought(Math.Abs(price), true))
        {
            ConfigPanel.ChangeGold(-Math.Abs(price));
            paid = true;
            Debug.Log(PRICE[btn].Get().ToString() + " Gold wasted!");
        }

        if (!paid)
            return;

        // Finds the highest group for this button. If it is above 0, Random.Range with an
        // exclusive upper bound picks evenly from 0 to that value, so a maximum of 2 gives 0, 1 or
        // 2.
        int chosenGroup = 0;
        for (int w = 0; w < GIVE_group.Length; w++)
        {
            if (GIVE_btn[w].Get() == btn && chosenGroup < GIVE_group[w].Get())
                chosenGroup = GIVE_group[w].Get();
        }
        Debug.Log("chose from: " + chosenGroup.ToString());
        if (chosenGroup != 0)
            chosenGroup = UnityEngine.Random.Range(0, chosenGroup + 1);
        Debug.Log("choosed: " + chosenGroup.ToString());

        int gold = 0;
        int piastr = 0;
        int[] tows = new int[0];
        int[] counts = new int[0];
        NewEvent openedEvent = null;

        // Grants every reward of this button in the chosen group. Each gold or piastre row is
        // applied, but the popup gets the count from the last such row.
        for (int k = 0; k < GIVE_group.Length; k++)
        {
            if (GIVE_group[k].Get() != chosenGroup || GIVE_btn[k].Get() != btn)
                continue;

            int type = GIVE_type[k].Get();
            if (type == -1)
            {
                gold = GIVE_count[k].Get();
                ConfigPanel.ChangeGold(GIVE_count[k].Get());
            }
            else if (type == -2)
            {
                piastr = GIVE_count[k].Get();
                ConfigPanel.ChangePiastr(GIVE_count[k].Get(), true);
            }
            else if (type < -99)
            {
                // Recovers the event index from the type, so -103 gives 3, and enables that event.
                openedEvent = Events.Singletone.NewEventsList[Math.Abs(type + 100)];
                Events.Singletone.NewEventsList[Math.Abs(type + 100)].ENABLE.Set(1);
            }
            else
            {
                // A non-negative type is a goods index, granted and also collected for the popup.
                ConfigPanel.AddTovarUNIVERSAL(type, GIVE_count[k].Get(), 0, false, true);
                int len = tows.Length;
                Array.Resize(ref tows, len + 1);
                tows[len] = type;
                Array.Resize(ref counts, len + 1);
                counts[len] = GIVE_count[k].Get();
            }
        }

        Monetiz_Bought.singletone.ShowWhatWeBought(gold, piastr, tows, counts, openedEvent);
    }

    void Start()
    {
        // Every button starts hidden and is shown only once its image is in place.
        for (int i = 0; i < MonetizBtn.Length; i++)
            MonetizBtn[i].gameObject.SetActive(false);

        if (H_Core.DEV_MODE)
        {
            alltext = File.ReadAllText("BalancingDevMode\\Monetization_Local.txt");
            if (alltext == null)
                Debug.Log("no such balancing file");
        }
        else
        {
            asset = Resources.Load("Monetization_Local") as TextAsset;
            if (asset == null)
                Debug.Log("no such file");
        }

        // The web script download starts only when a local script was found.
        if (alltext != null || asset != null)
        {
            if (H_Core.DEV_MODE)
                ResetMonetizFunctions(alltext, false);
            else
                ResetMonetizFunctions(asset.text, false);
            wwwTxt = new WWW(URL_script);
        }
    }

    void Update()
    {
        CheckInternetConnection += Time.deltaTime;
        // When the timer passes the reconnect interval: if connected, it restarts at -4 so the
        // next check comes 4 s later than usual, and only the web buttons with loaded images are
        // shown; if not connected, all web buttons are hidden.
        if (CheckInternetConnection > H_Network.singletone.ReconectrFrequencySec)
        {
            if (PhotonNetwork.connectionState == ConnectionState.Connected)
            {
                CheckInternetConnection = -4f;
                for (int i = 5; i < 15; i++)
                    MonetizBtn[i].gameObject.SetActive(WEB_SpriteSetuped[i - 5]);
            }
            else
            {
                CheckInternetConnection = 0f;
                for (int i = 5; i < 15; i++)
                    MonetizBtn[i].gameObject.SetActive(false);
            }
        }

        // The web response is handled once; a response of 40 characters or fewer is ignored,
        // leaving buttons 5–14 unbound.
        if (OutputOnce && wwwTxt != null && wwwTxt.isDone)
        {
            OutputOnce = false;
            if (wwwTxt.text.Length > 40)
                ResetMonetizFunctions(wwwTxt.text, true);
        }

        // Slots without a filename are skipped. done is read before a finished download is
        // installed in the same pass, so alldone becomes true on the frame after the last image
        // appears.
        if (H_Core.DEV_MODE && !alldone)
        {
            bool done = true;
            for (int i = 0; i < 5; i++)
            {
                if (string.IsNullOrEmpty(ImageFilename[i]))
                    continue;
                if (!local_SprtSetuped[i])
                    done = false;
                if (!local_SprtSetuped[i] && local_www[i].isDone)
                {
                    local_SprtSetuped[i] = true;
                    MonetizRaw[i].texture = local_www[i].texture;
                    MonetizBtn[i].gameObject.SetActive(true);
                }
            }
            if (done)
                alldone = true;
        }

        // Needs a connection and a handled web response; the null check skips slots whose download
        // was never started.
        if (PhotonNetwork.connectionState == ConnectionState.Connected && !WEB_alldone && !OutputOnce)
        {
            bool done = true;
            for (int i = 0; i < 10; i++)
            {
                if (string.IsNullOrEmpty(ImageFilename[i + 5]))
                    continue;
                if (!WEB_SpriteSetuped[i])
                    done = false;
                if (!WEB_SpriteSetuped[i] && WEB_www[i] != null && WEB_www[i].isDone)
                {
                    WEB_SpriteSetuped[i] = true;
                    MonetizRaw[i + 5].texture = WEB_www[i].texture;
                    MonetizBtn[i + 5].gameObject.SetActive(true);
                }
            }
            if (done)
                WEB_alldone = true;
        }
    }
}
