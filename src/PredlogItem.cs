/*
 * A click on an item row stores MyIndex_Item in ConfigPanel.TowIndex and passes the goods and its
 * count to ConfigPanel.Show_Refresh_Equipment_Universal. As in Hold_Item.SelectItem, a stale row
 * from a rebuilt list first forwards the click to its LiveRow.
 */
using UnityEngine;

public class PredlogItem : MonoBehaviour {

    public int MyIndex_Item = -1;
    public int MyIndex_Slot = -1;

    // MyIndex_Item: ячейка предмета в трюме или на складе, на рынке - _SysIndex товара (MyIndex_Slot - его место в Events.InTown_sale_list).
    public void ClickOnMe() {
        // Without a Hold_Item both are null, so the click is handled here without forwarding.
        Hold_Item row = GetComponent<Hold_Item>(), live = row != null ? row.LiveRow() : null;
        if (live != row) {
            live.GetComponent<PredlogItem>().ClickOnMe();
            return;
        }
        ConfigPanel.TowIndex = MyIndex_Item;

        Tovar T;
        int count;
        if (UI_Hold.WindowType == 1) {
            T = ConfigPanel.Singleton.TowarsList.GetChild(MyIndex_Item).GetComponent<Tovar>();
            count = ConfigPanel.GetTowarCountUNIVERSAL(MyIndex_Item, 0);
        } else {
            T = ConfigPanel.Singleton.TowarsList.GetChild(ConfigPanel.Unvrs_item_Towar[MyIndex_Item].Get()).GetComponent<Tovar>();
            count = ConfigPanel.Unvrs_item_Count[MyIndex_Item].Get();
        }
        ConfigPanel.Singleton.Show_Refresh_Equipment_Universal(-1, -1, -1, -1, -1, T, null, null, null, null, null, -1, -1, -1, -1, -1, -1, false, false, false, false, false, true, false, false, false, true, false, false, AWE_global.SlotType.NONE, false, false, false, count);
    }
}
