using UnityEngine;
using UnityEngine.UI;

public class Hold_Item : MonoBehaviour {

    public Tovar t_curr;
    public Text itemAmount;
    public GameObject itemAmountBG;

    public void SelectItem(bool refresh) {
        throw new System.NotImplementedException("Goods, the hold, the market and the storage");
    }

    public void CraftComponents() {
        throw new System.NotImplementedException("Goods, the hold, the market and the storage");
    }
}
