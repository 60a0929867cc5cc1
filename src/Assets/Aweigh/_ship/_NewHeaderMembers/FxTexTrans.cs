/*
 * Keeps the effect on attachto and fades its tint: alpha drops 0.1 per second while green and blue
 * rise toward 1, and it destroys itself once alpha reaches 0 or the target is gone.
 */
using UnityEngine;

public class FxTexTrans : MonoBehaviour
{
    public GameObject attachto;
    public float Alpha;
    public float GBcolors;

    // эффект идёт за своим кораблём и гаснет
    void Update()
    {
        if (attachto == null)
        {
            Destroy(gameObject);
            return;
        }
        transform.position = attachto.transform.position;
        Alpha -= Time.deltaTime * 0.1f;
        if (GBcolors < 1) GBcolors += Time.deltaTime;
        GetComponent<Renderer>().material.SetColor("_TintColor", new Color(1, GBcolors, GBcolors, Alpha));
        if (Alpha <= 0) Destroy(gameObject);
    }
}
