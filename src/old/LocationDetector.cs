using UnityEngine;

// город или форт: корабль входит в круг вокруг локации в мире и выходит из него
public abstract class LocationDetector : MonoBehaviour
{
    // гавань города, стены форта: радиус вокруг локации
    const float Radius = 12f;

    public float timer;

    private bool inside = false;

    void Update()
    {
        timer += Time.deltaTime;
        if (timer < 0.5f) return;
        timer = 0;

        bool near = (T_Core.MyShip.transform.position - transform.position).sqrMagnitude < Radius * Radius;
        if (near != inside)
        {
            inside = near;
            if (near) Enter();
            else Leave();
        }
    }

    void OnDestroy()
    {
        if (inside) Leave();
    }

    protected abstract void Enter();

    protected abstract void Leave();
}
