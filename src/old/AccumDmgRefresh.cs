using UnityEngine;

public class AccumDmgRefresh : MonoBehaviour
{
    // музыка открытого моря: дорожка 0 или 1 (2 и 11 - музыка карты)
    public static void Play_Discover_Music()
    {
        H_Sound_Music.playTrack(UnityEngine.Random.Range(0, 2));
    }
}
