using UnityEngine;

public class FortDetector : MonoBehaviour
{
    // стены форта: радиус вокруг локации в мире
    const float Radius = 12f;

    public float timer;
    public int Fraction;

    private bool inFort = false;

    void Update()
    {
        timer += Time.deltaTime;
        if (timer < 0.5f) return;
        timer = 0;

        bool near = (T_Core.MyShip.transform.position - transform.position).sqrMagnitude < Radius * Radius;
        if (near && !inFort) Enter();
        else if (!near && inFort) Leave();
    }

    void OnDestroy()
    {
        if (inFort) Leave();
    }

    void Enter()
    {
        inFort = true;
        Events.InFortBatllt = true;
        Events.InTownFortFraction = Fraction;
    }

    void Leave()
    {
        inFort = false;
        Events.InFortBatllt = false;
    }
}
