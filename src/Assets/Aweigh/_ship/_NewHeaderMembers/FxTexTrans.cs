using UnityEngine;

public class FxTexTrans : MonoBehaviour
{
    public GameObject attachto;
    public float Alpha;
    public float GBcolors;

    void Update()
    {
        throw new System.NotImplementedException("Sea battle: aiming, shooting, damage, defeat, loot and the spyglass");
    }
}
