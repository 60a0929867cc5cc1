/*
 * Shows the popup that reports what a purchase granted. ShowWhatWeBought shows or hides the
 * opened-event line and hides every reward slot. It then fills slots in order with gold, piastres
 * and goods through ShowSlot, stopping once the slot index passes 4, and activates the popup
 * object. Awake stores the first instance in the static singletone for callers.
 */
using UnityEngine;
using UnityEngine.UI;

public class Monetiz_Bought : MonoBehaviour
{
    public static Monetiz_Bought singletone;
    public Sprite GoldIcon;
    public Sprite PiastrIcon;
    public Text OpenEvent;
    public Image[] TowImage;

    /// <summary>
    /// Each slot object must have its amount Text as child 0 and its icon Image as child 1; an
    /// amount of 25 is shown as "+25".
    /// </summary>
    void ShowSlot(int slot, Sprite icon, int count)
    {
        Transform item = TowImage[slot].transform;
        TowImage[slot].gameObject.SetActive(true);
        item.GetChild(1).GetComponent<Image>().sprite = icon;
        item.GetChild(0).GetComponent<Text>().text = "+" + count.ToString();
    }

    public void ShowWhatWeBought(int Gold, int Piastr, int[] tow, int[] cnt, NewEvent OpenedEv = null)
    {
        int slot = 0;

        if (OpenedEv != null)
        {
            OpenEvent.text = H_Localization.GetTextLang("You_Open_ev", string.Empty) + " " + H_Localization.GetTextLang(OpenedEv.NAME, string.Empty);
            OpenEvent.gameObject.SetActive(true);
        }
        else
        {
            OpenEvent.gameObject.SetActive(false);
        }

        for (int i = 0; i < TowImage.Length; i++)
            TowImage[i].gameObject.SetActive(false);

        if (Gold != 0)
        {
            ShowSlot(slot, GoldIcon, Gold);
            slot++;
        }

        if (Piastr != 0)
        {
            ShowSlot(slot, PiastrIcon, Piastr);
            slot++;
        }

        // tow holds child indexes into ConfigPanel's TowarsList and cnt holds the matching counts;
        // when gold and piastres fill slots 0 and 1, at most three goods fit.
        for (int i = 0; i < tow.Length; i++)
        {
            if (slot > 4)
                break;
            Tovar tovar = ConfigPanel.Singleton.TowarsList.GetChild(tow[i]).GetComponent<Tovar>();
            ShowSlot(slot, ConfigPanel.GetIconTovar(tovar), cnt[i]);
            slot++;
        }

        NEW_UI_aditional.singletne.UI_monetization_bougth.SetActive(true);
    }

    void Awake() // делает синглтоном
    {
        if (singletone == null)
            singletone = this;
    }
}
