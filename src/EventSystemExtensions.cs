using UnityEngine;
using UnityEngine.EventSystems;

public static class EventSystemExtensions
{
    public static bool IsPointerOverGameObjectCP(this EventSystem eventSystem)
    {
        throw new System.NotImplementedException("Sailing, the camera and touch input");
    }
}
