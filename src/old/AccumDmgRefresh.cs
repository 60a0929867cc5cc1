using UnityEngine;

public class AccumDmgRefresh : MonoBehaviour
{
    public static void Play_Discover_Music()
    {
        throw new System.NotImplementedException("The world map and the open world");
    }
}
