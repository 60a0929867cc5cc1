/*
 * Animates a cluster of tentacle children attached to a ship. While the GoAway timer counts down,
 * they rise from 0.62 below their placed heights. When it runs out, the component frees the ship,
 * sinks the tentacles back and destroys its own object. Awake randomizes each tentacle and records
 * its rest height. Update follows AttachTo, emits a periodic sinking effect, and runs either the
 * rising phase or the retreat phase.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class Octopus : MonoBehaviour
{
    /// <summary>
    /// Per-child easing speed and recorded rest height, indexed by child order. Both are sized for
    /// eight children, and Update's loops always index eight.
    /// </summary>
    float[] upDownSpeed = new float[8];
    float[] upLimit = new float[8];
    public GameObject AttachTo;
    public float GoAway = 0;

    void Awake()
    {
        // The rising phase lasts two seconds of Update time before the retreat begins.
        GoAway = 2;
        FirstFrameGoAway = true;
        for (int t = 0; t < transform.childCount; t++)
        {
            upDownSpeed[t] = Random.Range(0.08f, 0.31f);
            GameObject child = transform.GetChild(t).gameObject;

            // Children on the positive local x side get a yaw of 80 to 279 degrees and the others
            // -100 to 99, because the integer Range overload excludes its maximum.
            if (child.transform.localPosition.x > 0)
                child.transform.rotation = Quaternion.Euler(0, Random.Range(80, 280), 0);
            else
                child.transform.rotation = Quaternion.Euler(0, Random.Range(-100, 100), 0);

            // Remember the placed height as the rise target, then start the child 0.62 below it so
            // it emerges from there.
            Vector3 c = child.transform.position;
            upLimit[t] = c.y;
            c.y -= 0.62f;
            child.transform.position = c;

            child.GetComponent<Animation>().Play();
            child.GetComponent<Animation>()["Take 001"].speed = Random.Range(0.11f, 0.18f);
            // A random start time and speed keep the tentacles from animating in step.
            child.GetComponent<Animation>()["Take 001"].time = Random.Range(0, child.GetComponent<Animation>()["Take 001"].length);
            child.GetComponent<Animation>()["Take 001"].wrapMode = WrapMode.Loop;
        }
    }

    void Start()
    {
        // AttachTo must be assigned between Awake and Start, since the splash is placed at its
        // position.
        T_Core.MySelf.PutEpicWaterSplash(AttachTo.transform.position, 1.2f);
    }

    /// <summary>
    /// The first sinking effect comes after three seconds, then one every six seconds.
    /// </summary>
    float SinkinFX = 3;
    bool FirstFrameGoAway = true;

    void Update()
    {
        SinkinFX -= Time.deltaTime;
        if (SinkinFX < 0)
        {
            T_Core.MySelf.PutSinkinFast(gameObject.transform.position);
            SinkinFX = 6;
        }

        if (AttachTo != null) transform.position = AttachTo.transform.position;

        if (GoAway < 0)
        {
            // One-time retreat setup: clear the ship's OctoOnMe link, stop following the ship, and
            // give the tentacles new, faster sink speeds.
            if (FirstFrameGoAway)
            {
                if (AttachTo != null)
                {
                    AttachTo.GetComponent<Ship>().OctoOnMe = null;
                    AttachTo = null;
                }

                FirstFrameGoAway = false;
                for (int t = 0; t < 8; t++)
                {
                    upDownSpeed[t] = Random.Range(0.07f, 0.25f);
                    GameObject child = transform.GetChild(t).gameObject;
                    child.GetComponent<Animation>()["Take 001"].speed = Random.Range(0.17f, 0.25f);
                }
            }

            bool KILL = true;

            for (int t = 0; t < 8; t++)
            {
                GameObject child = transform.GetChild(t).gameObject;
                child.GetComponent<Animation>()["Take 001"].speed = Random.Range(0.2f, 0.25f);
             
                Vector3 c = child.transform.position;
                // The sink target is 0.62 below the rest height, and the object survives while any
                // tentacle is above 0.61 below it. For example, rest 1.0 gives a target of 0.38,
                // and destruction comes once every child is at or below 0.39.
                H_math.Fade(ref c.y, upLimit[t] - 0.62f, upDownSpeed[t] * 1.25f);
                child.transform.position = c;
                if (upLimit[t] - 0.61f < c.y)
                {
                    KILL = false;
                }
            }

            if (KILL)
            {
                DestroyImmediate(gameObject);
            }
        }
        else
        {
            // Re-arms the one-time retreat setup every frame the timer is still non-negative.
            FirstFrameGoAway = true;
            GoAway -= Time.deltaTime;
            for (int t = 0; t < 8; t++)
            {
                GameObject child = transform.GetChild(t).gameObject;

                Vector3 c = child.transform.position;
                H_math.Fade(ref c.y, upLimit[t], upDownSpeed[t]);
                child.transform.position = c;
            }
        }
    }
}
