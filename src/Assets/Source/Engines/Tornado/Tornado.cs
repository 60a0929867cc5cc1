/*
 * Moves a tornado along a circle around the world origin, shifted by the map offset, and shows it
 * only while the player's ship is close. While shown it flashes random lights and damages nearby
 * ships every 0.4 s. Showing, lights and damage stop while the global map is open or the tutorial
 * is on, but the orbit keeps advancing.
 */
using UnityEngine;
using static H_Core;

public class Tornado : MonoBehaviour {
    public bool showed = false; 
    
    public AudioSource Mysound;
    
    
    
    
    /// <summary>
    /// Orbit angle in radians, kept within 0 to 2π; at 0.002 rad/s one full turn takes about 3142
    /// seconds.
    /// </summary>
    public float globalRootation;
    public float globalDistance;
    public bool Backward = false;

    float fracDmg;
	void Start () {
        globalRootation = Random.Range(0f, H_math.PI2);
        Mysound.Stop();
	}


    float timer = 0.5f;

    void FixedUpdate()
    {
        if (!NewGlobalMap.MapShowed)
        {
            if (showed)
            {
                timer -= Time.fixedDeltaTime;
                if (timer <= 0)
                {
                    // The integer overload of Random.Range excludes its upper bound, so the x and
                    // z offsets fall in -3..2 and the height in 2..6.
                    H_light.PutLight(transform.position + new Vector3(Random.Range(-3, 3), Random.Range(2, 7), Random.Range(-3, 3)), 20, Random.Range(2f, 8f), (Color.white + Color.white + Color.blue) * 0.333f);

                    timer = Random.Range(0.1f, 1f);
                }

                fracDmg += Time.fixedDeltaTime;
                if (fracDmg > 0.4f)
                {
                    fracDmg = 0;

                    // Ships within √50 ≈ 7.07 units take the first hit. Ships within √30 ≈ 5.48
                    // units take both. The flag in the first call is true for draws 91..99, about
                    // 9% of ticks.
                    foreach (GameObject O in Ship.ShipsArray)
                    {
                        if ((O.transform.position - transform.position).sqrMagnitude < 50f)
                            O.GetComponent<Ship>().DamageShip(3, 20, 7, 0, Random.Range(0, 100) > 90, false);

                        if ((O.transform.position - transform.position).sqrMagnitude < 30f)
                            O.GetComponent<Ship>().DamageShip(30, 5, 15, 0, false, false);
                    }
                }
            }




            if (!TUT.TUT_enabled)
            {
                float DIST = (T_Core.MyShip.transform.position - transform.position).sqrMagnitude;

                // Shown within √3500 ≈ 59.2 units of the player's ship. Child 0 and child 1 carry
                // renderers and every later child a particle system.
                if (!showed && DIST < 3500f)
                {
                    showed = true;

                    Mysound.Play();

                    transform.GetChild(0).GetComponent<Renderer>().enabled = true;
                    transform.GetChild(1).GetComponent<Renderer>().enabled = true;
                    for (int i = 2; i < transform.childCount; i++)
                        transform.GetChild(i).GetComponent<ParticleSystem>().enableEmission = true;
                }
                else
                    if (showed && DIST > 3500f)
                    {
                        showed = false;

                        Mysound.Stop();

                        transform.GetChild(0).GetComponent<Renderer>().enabled = false;
                        transform.GetChild(1).GetComponent<Renderer>().enabled = false;
                        for (int i = 2; i < transform.childCount; i++)
                            transform.GetChild(i).GetComponent<ParticleSystem>().enableEmission = false;
                    }
            }
            else
            {
                if (showed)
                {
                    showed = false;

                    Mysound.Stop();

                    transform.GetChild(0).GetComponent<Renderer>().enabled = false;
                    transform.GetChild(1).GetComponent<Renderer>().enabled = false;
                    for (int i = 2; i < transform.childCount; i++)
                        transform.GetChild(i).GetComponent<ParticleSystem>().enableEmission = false;
                }
            }

        }

        if (Backward)
            globalRootation -= 0.002f * Time.fixedDeltaTime;
        else
            globalRootation += 0.002f * Time.fixedDeltaTime;

        if (globalRootation > H_math.PI2) globalRootation -= H_math.PI2;
        if (globalRootation < 0) globalRootation += H_math.PI2;

        
    
        // The position is rebuilt from the angle each step, so any other change to the transform
        // is overwritten.
        transform.position = new Vector3(Mathf.Sin(globalRootation) * globalDistance, 0, Mathf.Cos(globalRootation) * globalDistance) - NewGlobalMap.OFFSET;
    }
}
