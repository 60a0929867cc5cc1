using UnityEngine;

public class H_Flag : MonoBehaviour
{
    public void SetFlag(int index)
    {
        throw new System.NotImplementedException("Sea battle: aiming, shooting, damage, defeat, loot and the spyglass");
    }
}
