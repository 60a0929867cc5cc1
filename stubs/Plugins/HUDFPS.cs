// Stand-in for HUDFPS (the community frames-per-second counter): the component that the cheat panel's switch adds and
// turns on and off; nothing is counted or drawn.
using UnityEngine;

public class HUDFPS : MonoBehaviour
{
}
