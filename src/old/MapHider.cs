using UnityEngine;

public class MapHider : MonoBehaviour
{
    // туман рассеян полностью ближе этого расстояния от корабля и не тронут дальше ClearDistance + FadeDistance
    const float ClearDistance = 0.12f;
    const float FadeDistance = 0.18f;

    public bool ManualSetAlpha = false;

    private SpriteRenderer spriteRenderer;

    public SpriteRenderer SpriteRenderer
    {
        get
        {
            if (spriteRenderer == null) spriteRenderer = GetComponent<SpriteRenderer>();
            return spriteRenderer;
        }
    }

    void Update()
    {
        if (!ManualSetAlpha) SetAlphaByShip(transform.position);
    }

    // прозрачность по расстоянию от значка корабля до точки (своей или города под этим туманом)
    public void SetAlphaByShip(Vector3 Point)
    {
        Fade(NewGlobalMap.singletone.ShipPoint.position, Point);
    }

    // в открытом мире - по месту корабля на карте
    public void ManualUpdate(Vector3 ShipPosition)
    {
        if (!ManualSetAlpha) Fade(ShipPosition, transform.position);
    }

    // открытый туман больше не возвращается
    void Fade(Vector3 ShipPosition, Vector3 Point)
    {
        float distance = H_math.FindDistance2D(new Vector2(Point.x, Point.z), new Vector2(ShipPosition.x, ShipPosition.z));
        float alpha = Mathf.Clamp01((distance - ClearDistance) / FadeDistance);
        Color col = SpriteRenderer.color;
        if (alpha < col.a)
        {
            col.a = alpha;
            SpriteRenderer.color = col;
            if (alpha == 0) gameObject.SetActive(false);
        }
    }
}
