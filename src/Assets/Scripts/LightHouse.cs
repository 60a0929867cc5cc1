/*
 * Shows this object's renderer and its first child's only while the camera is within 55 units,
 * summing x and z distances from the position cached in Start.
 */
using UnityEngine;

public class LightHouse : MonoBehaviour
{
    Vector3 LightCoord;

    void Start()
    {
        LightCoord = this.transform.position;
    }

    bool IAmVisible=true;
    void Update()
    {
        bool inRange = Mathf.Abs(LightCoord.x - H_camera.CurCamera.transform.position.x) + Mathf.Abs(LightCoord.z - H_camera.CurCamera.transform.position.z) < 55;
        // Comparing with the last state means renderers change only on crossings.
        if (inRange != IAmVisible)
        {
            IAmVisible = inRange;
            this.transform.GetChild(0).GetComponent<Renderer>().enabled = IAmVisible;
			this.gameObject.GetComponent<Renderer>().enabled = IAmVisible;
        }
    }
}
