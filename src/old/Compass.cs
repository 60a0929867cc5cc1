using UnityEngine;

public class Compass : MonoBehaviour
{
    public static void CheckNearestPoints()
    {
        throw new System.NotImplementedException("The world map and the open world");
    }
}
