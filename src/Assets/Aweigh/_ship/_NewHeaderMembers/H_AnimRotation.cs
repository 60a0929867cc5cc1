using UnityEngine;

public class H_AnimRotation : MonoBehaviour
{
    void Update()
    {
        throw new System.NotImplementedException("Sea battle: aiming, shooting, damage, defeat, loot and the spyglass");
    }
}
