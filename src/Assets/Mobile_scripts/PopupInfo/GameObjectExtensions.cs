/*
 * Builds a world-space Rect from a RectTransform: corner 0 is bottom-left and corner 2 is
 * top-right, so their difference is the size.
 */
using UnityEngine;

public static class GameObjectExtensions
{
	// прямоугольник RectTransform'а в мировых координатах
	public static Rect GetWorldRect(this GameObject gameObject)
	{
		Vector3[] corners = new Vector3[4];
		gameObject.GetComponent<RectTransform>().GetWorldCorners(corners);
		return new Rect(corners[0], corners[2] - corners[0]);
	}
}
