using UnityEngine;

public class SeaHeightGrid : MonoBehaviour
{
    public static SeaHeightGrid singletone;

    void Awake()
    {
        singletone = this;
    }

    public float GetDepth_Smoots(float x, float z)
    {
        throw new System.NotImplementedException("Sailing, the camera and touch input");
    }

    public float GetDepth_Point(float x, float z)
    {
        throw new System.NotImplementedException("Sailing, the camera and touch input");
    }
}
