using UnityEngine;

public class TownDetector : MonoBehaviour
{
    public static int EnterCount = 0;

    public float timer;
    public NewEvent eventLink;
    public int eventLinkEXE;
}
