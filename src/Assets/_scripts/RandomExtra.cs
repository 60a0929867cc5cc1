/*
 * Unity's float Random.Range includes both ends, so results lie from 1 to 100 inclusive.
 */
using UnityEngine;

public static class RandomExtra
{
	public static float Range1To100Float()
	{
		return Random.Range(1f, 100f);
	}
}
