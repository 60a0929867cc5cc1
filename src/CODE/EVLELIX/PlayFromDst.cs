/*
 * Activates the first child once the player's ship is within √26 ≈ 5.1 units, then removes this
 * component so the check stops.
 */
using UnityEngine;

public class PlayFromDst : MonoBehaviour
{
    void Update()
    {
        if ((transform.position - T_Core.MyShip.transform.position).sqrMagnitude < 26f)
        {
            transform.GetChild(0).gameObject.SetActive(true);
            Destroy(this);
        }
    }
}
