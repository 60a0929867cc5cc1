/*
 * Only holds a static attack counter that starts at 0 and is shared by all instances.
 */
using UnityEngine;

public class ColossusAttack : MonoBehaviour
{
	public static int AttackCount = 0;
}
