/*
 * Holds a single static flag, true at start, shared across the program.
 */
using UnityEngine;

public class UI_Equip : MonoBehaviour
{
	public static bool isNewEquip = true;
}
