using UnityEngine;

public class MapHider : MonoBehaviour
{
    public bool ManualSetAlpha = false;

    public SpriteRenderer SpriteRenderer
    {
        get { return GetComponent<SpriteRenderer>(); }
    }

    public void SetAlphaByShip(Vector3 ShipPosition)
    {
        throw new System.NotImplementedException("The world map and the open world");
    }

    public void ManualUpdate(Vector3 ShipPosition)
    {
        throw new System.NotImplementedException("The world map and the open world");
    }
}
