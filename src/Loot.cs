/*
 * Holds an ID and four int arrays: goods indices, minimum and maximum amounts, and chances.
 */
using UnityEngine;

public class Loot : MonoBehaviour
{
	public string ID;
	public int[] TowarIndex;
	public int[] TowarMin;
	public int[] TowarMax;
	public int[] TowarChance;

}
