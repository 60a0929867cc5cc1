/*
 * Floats a pickup on the sea surface. Four points around it each bob like a damped spring chasing
 * the local wave height. Their average sets the height, and the front/back and left/right pairs
 * set the tilt. A slow spin and wobble are added on top.
 */
using System;
using UnityEngine;

public class PickUp : MonoBehaviour
{
    float Waves;
    public int Type = -1;
    public int Count = 20;
    /// <summary>
    /// Per direction, x is the bobbing height and y is its vertical velocity.
    /// </summary>
    Vector2[] bounce = new Vector2[4];
    float[] height = new float[4];
    float Rotation;
    void Awake()
    {
        Waves = UnityEngine.Random.Range(0, 3);
        Rotation = UnityEngine.Random.Range(0, 360);
    }

    void Update()
    {
        Vector3 pos = transform.position;
        Vector3 t1 = pos - transform.forward * 0.15f;
        Vector3 t2 = pos + transform.forward * 0.15f;
        Vector3 t3 = pos - transform.right * 0.15f;
        Vector3 t4 = pos + transform.right * 0.15f;

        height[0] = SeaHeightGrid.singletone.GetDepth_Point(t1.x, t1.z) + 0.01f;
        height[1] = SeaHeightGrid.singletone.GetDepth_Point(t2.x, t2.z) + 0.01f;
        height[2] = SeaHeightGrid.singletone.GetDepth_Point(t3.x, t3.z) + 0.01f;
        height[3] = SeaHeightGrid.singletone.GetDepth_Point(t4.x, t4.z) + 0.01f;

        for (int direction = 0; direction < 4; direction++)
        {
            // Below the surface a point accelerates up at 0.25 per second squared and keeps 60% of
            // its speed on crossing. Above it, the point falls at 0.31 and keeps half, so each
            // crossing damps the bob.
            if (bounce[direction].x < height[direction])
            {
                bounce[direction].y += Time.deltaTime * 0.25f;
                bounce[direction].x += bounce[direction].y * Time.deltaTime;
               
                if (bounce[direction].x >= height[direction]) bounce[direction].y *= 0.6f;
            }
            else
            {
                bounce[direction].y -= Time.deltaTime * 0.31f;
                bounce[direction].x += bounce[direction].y * Time.deltaTime;
                if (bounce[direction].x < height[direction]) bounce[direction].y *= 0.5f;
            }
        }

        // Position..
        pos.y = (bounce[0].x + bounce[1].x + bounce[2].x + bounce[3].x) * 0.25f;
        transform.position = pos;

        // Passes each pair's heights, scaled by 0.6, together with the 0.3 spacing between the
        // samples, to GetAngle2D, then converts the radian result to degrees.
        float Xangle = H_math.GetAngle2D(0.3f, bounce[1].x * 0.6f, 0, bounce[0].x * 0.6f) * Mathf.Rad2Deg;
        float Zangle = H_math.GetAngle2D(bounce[3].x * 0.6f, 0.3f, bounce[2].x * 0.6f, 0) * Mathf.Rad2Deg;
        Waves += Time.deltaTime * 2.5f;
        // The wobble's sine runs on Waves × 0.3, and 0.3 × 200 is a whole number of turns, so
        // wrapping keeps the wobble continuous while bounding the float.
        if (Waves > H_math.PI2 * 200) Waves -= H_math.PI2 * 200;
        float offset = H_math.RADsin(Waves * 0.3f);
        // Yaw advances 7.5 degrees per second from the random start angle.
        transform.rotation = Quaternion.Euler(180 + Xangle + offset * 4, Rotation + Waves * 3, Zangle + offset * 5);
    }
}
