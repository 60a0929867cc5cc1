/*
 * Turns compass marks toward the nearest active map points. The ship's world position is converted
 * to map coordinates, the active points are sorted by 2D distance, and mark i points at the i-th
 * nearest; marks beyond the point count are hidden.
 */
using System.Collections.Generic;
using UnityEngine;

public class Compass : MonoBehaviour
{
    public static Compass singletone;

    // отметки на ободе компаса: по одной на ближайшую точку карты
    public Transform[] Marks;

    void Awake()
    {
        singletone = this;
    }

    // направления с корабля на ближайшие видимые точки карты (города, форты, события)
    public static void CheckNearestPoints()
    {
        // Adding OFFSET and then dividing by SCALE_COORD puts the ship in the space of
        // PointOnMap.mypos, with world z as the second axis.
        Vector3 ship = (T_Core.MyShip.transform.position + NewGlobalMap.OFFSET) / NewGlobalMap.SCALE_COORD;
        Vector2 from = new Vector2(ship.x, ship.z);
        List<PointOnMap> points = NewGlobalMap.singletone.PointsOnMap.FindAll(p => p.gameObject.activeSelf);
        points.Sort((a, b) => H_math.FindDistance2D(from, a.mypos).CompareTo(H_math.FindDistance2D(from, b.mypos)));
        for (int i = 0; i < singletone.Marks.Length; i++)
        {
            singletone.Marks[i].gameObject.SetActive(i < points.Count);
            if (i < points.Count)
            {
                // Atan2(dx, dy) measures from the map's y axis, so a point along +x gives 90
                // degrees; negating it turns the mark clockwise, because a positive z rotation
                // turns counterclockwise.
                float angle = Mathf.Atan2(points[i].mypos.x - from.x, points[i].mypos.y - from.y) * Mathf.Rad2Deg;
                singletone.Marks[i].localRotation = Quaternion.Euler(0, 0, -angle);
            }
        }
    }
}
