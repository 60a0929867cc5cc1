/*
 * Waits Timer seconds, then applies the stored hit to TargetShip once and destroys its own
 * GameObject; if the target is gone by then, only the destroy happens.
 */
using UnityEngine;

public class DelayDamageProc : MonoBehaviour
{
    public Ship TargetShip;
    public Ship OwnerShip;
    public bool MiddleHit;
    public int DAMAGE_case;
    public int DAMAGE_parus;
    public int DAMAGE_team;
    public int Type;
    public float Timer;

    void Update()
    {
        Timer -= Time.deltaTime;
        if (Timer > 0) return;

        if (TargetShip != null)
        {
            // магнит ловит ядра
            if (TargetShip.Artef_magnetto > 0f) T_Core.MySelf.PutCatchCanonball(TargetShip.transform.position);
            else
            {
                if (MiddleHit) T_Core.MySelf.PutMiddleBoom(TargetShip.transform.position);
                // The fifth argument is true unless it was a middle hit; the last is true only
                // when an owner exists and is_Me.
                TargetShip.DamageShip(DAMAGE_case, DAMAGE_parus, DAMAGE_team, Type, !MiddleHit, OwnerShip != null && OwnerShip.is_Me);
            }
            // This is set even when the magnet caught the ball, so a caught shot still changes
            // lastHitedBy.
            if (OwnerShip != null) TargetShip.lastHitedBy = OwnerShip;
        }
        Destroy(gameObject);
    }
}
