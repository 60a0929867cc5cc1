using UnityEngine;

public class DelayDamageProc : MonoBehaviour
{
    public Ship TargetShip;
    public Ship OwnerShip;
    public bool MiddleHit;
    public int DAMAGE_case;
    public int DAMAGE_parus;
    public int DAMAGE_team;
    public float Timer;

    void Update()
    {
        throw new System.NotImplementedException("Sea battle: aiming, shooting, damage, defeat, loot and the spyglass");
    }
}
