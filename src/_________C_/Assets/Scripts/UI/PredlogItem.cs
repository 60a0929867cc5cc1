using UnityEngine;

public class PredlogItem : MonoBehaviour {

    public int MyIndex_Item = -1;
    public int MyIndex_Slot = -1;

    public void ClickOnMe() {
        throw new System.NotImplementedException("Goods, the hold, the market and the storage");
    }
}
