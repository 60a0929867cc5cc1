using UnityEngine;

public class MapLoader : MonoBehaviour
{
    public static MapLoader singletone;

    void Awake()
    {
        singletone = this;
    }

    public void LOAD_MAP(int MapNumber)
    {
        throw new System.NotImplementedException("The world map and the open world");
    }
}
