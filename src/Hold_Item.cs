/*
 * Drives a row in UI_Hold's item lists: SelectItem fills the sell window with the goods' name,
 * parameters, amount, total price and weight, and CraftComponents lists the goods needed for the
 * chosen amount. Selection first forwards to LiveRow, since rows destroyed while a list is rebuilt
 * linger until the end of the frame. Market rows (WindowType 1) read Events.InTown_sale_list;
 * other rows read ConfigPanel's cell goods and count arrays.
 */
using UnityEngine;
using UnityEngine.UI;

public class Hold_Item : MonoBehaviour {

    public Tovar t_curr;
    public Text itemAmount;
    public GameObject itemAmountBG;

    // refresh: после продажи или переноса количество берётся заново; предмета в ячейке не осталось - список категории заново.
    public void SelectItem(bool refresh) {
        Hold_Item live = LiveRow();
        if (live != this) {
            live.SelectItem(refresh);
            return;
        }
        UI_Hold hold = UI_Hold.singletne;
        PredlogItem P = GetComponent<PredlogItem>();
        int count;
        if (UI_Hold.WindowType == 1) {
            t_curr = Events.InTown_sale_list[P.MyIndex_Slot];
            count = ConfigPanel.GetTowarCountUNIVERSAL(t_curr._SysIndex, 0);
        } else {
            count = ConfigPanel.Unvrs_item_Count[P.MyIndex_Item].Get();
            // After a sale or transfer the cell may be empty or hold other goods; the category
            // list is rebuilt instead and this row is not selected.
            if (refresh && (count <= 0 || ConfigPanel.Unvrs_item_Towar[P.MyIndex_Item].Get() != t_curr._SysIndex)) {
                hold.SelectCategory(hold.selectedCategory);
                return;
            }
            t_curr = ConfigPanel.Singleton.TowarsList.GetChild(ConfigPanel.Unvrs_item_Towar[P.MyIndex_Item].Get()).GetComponent<Tovar>();
        }
        itemAmount.text = count.ToString();

        hold.UnselectItems();
        transform.GetChild(0).gameObject.SetActive(true);
        hold.seletdedItem = this;
        hold.SellWindow.SetActive(true);
        // обучение рынка: подсвеченный товар выбран
        if (TUT.TUT_market_enabled && TUT.step == 7f) TUT.step = 8f;

        string titles, values;
        ConfigPanel.GetTovarParams(t_curr, out titles, out values);
        hold.ItemName.text = H_Localization.GetTextLang(t_curr._ID);
        hold.ItemDescription.text = H_Localization.GetTextLang(t_curr._Desc);
        hold.ItemParamsTitle.text = titles;
        hold.ItemParams.text = values;
        hold.ItemAmountParam.text = count.ToString();
        // Totals cover the whole count: sell price 15 and 4 items show 60; mass 30 per item shows
        // Ceiling(30 / 100 * 4) = Ceiling(1.2) = 2.
        hold.ItemPriceParam.text = (t_curr._Price_SELL.Get() * count).ToString();
        hold.ItemWeightParam.text = System.Math.Ceiling(t_curr._Mass / 100f * count).ToString();
        if (UI_Hold.WindowType == 0) Trum_managment_new.singletone.ShowParameterChange(t_curr);

        // Maps the current amount back to its button index: 1 to 0, 10 to 1, anything else to 2.
        hold.SelectAmount(hold.currentAmountValue == 1 ? 0 : (hold.currentAmountValue == 10 ? 1 : 2));
    }

    // строки, что UI_Hold.Unselect уничтожил, стоят до конца кадра перед строками нового списка: первая строка списка - последняя на месте первой ячейки
    public Hold_Item LiveRow() {
        Transform list = transform.parent;
        Vector2 first = list.GetChild(0).GetComponent<RectTransform>().anchoredPosition;
        // Scans later siblings from the end for one at exactly child 0's position. With stale rows
        // 0-4 and new rows 5-9, stale row 2 finds and returns row 5, while new row 7 finds nothing
        // after it and returns itself.
        for (int i = list.childCount - 1; i > transform.GetSiblingIndex(); i--) {
            if (list.GetChild(i).GetComponent<RectTransform>().anchoredPosition.Equals(first)) {
                return list.GetChild(i).GetComponent<Hold_Item>();
            }
        }
        return this;
    }

    // товары цены (_Price_TOW) на выбранное количество
    public void CraftComponents() {
        RectTransform panel = UI_Hold.singletne.craftComponentsPanel;
        for (int i = 0; i < panel.childCount; i++) {
            Destroy(panel.GetChild(i).gameObject);
        }
        for (int i = 0; i < t_curr._Price_TOW.Length; i++) {
            CraftComponentMobile component = Instantiate(UI_Hold.singletne.craftComponentPrefab, panel.position, panel.rotation, panel);
            ConfigPanel.SetIconTovar(t_curr._Price_TOW[i], component.GetComponentInChildren<Image>(), true);
            // Each needed count scales by the chosen amount: 3 per item at amount 10 shows 30.
            component.GetComponentInChildren<Text>().text = (t_curr._Price_TOW_cnt[i].Get() * UI_Hold.singletne.currentAmountValue).ToString();
        }
    }
}
