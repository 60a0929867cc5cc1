/*
 * Runs a kraken enemy built on a Ship component. Twelve tentacles idle submerged, and the head
 * rises while Me reports a nearest enemy ship. Every few seconds the next tentacle in turn
 * surfaces, and odd ones strike at a telegraphed point ahead of the enemy. Awake randomizes
 * animations and records rest positions, Start sets up the ship and the strike splash, and Update
 * handles death, tentacle easing, targeting and head height.
 */
using UnityEngine;
using UnityEngine.Audio;

public class Octopus_kraken : MonoBehaviour
{
    public AudioSource DeathSound;
    public AudioSource CrabSound;
    bool DIED = false;
    public Telegraph Attack;
    public Transform Head;
    float TargetY = 0;
    public Ship Me;
    public GameObject[] Laps;
    /// <summary>
    /// Per-tentacle arrays, indexed like Laps: surfaced rest position, target, easing speed and
    /// current position. Laps needs twelve entries, because Update always loops twelve times.
    /// </summary>
    Vector3[] LapsOnWater = new Vector3[12];
    Vector3[] LapsTarg = new Vector3[12];
    float[] LapsSped = new float[12];
    Vector3[] LapsCurr = new Vector3[12];
    int AttackWithLap = 0;
    public float TimeToHit = 1;

    void Awake()
    {
        for (int z = 0; z < Laps.Length; z++)
        {
            Laps[z].GetComponent<Animation>().Play();
            Laps[z].GetComponent<Animation>()["Take 001"].speed = UnityEngine.Random.Range(0.11f, 0.18f);
            Laps[z].GetComponent<Animation>()["Take 001"].time = UnityEngine.Random.Range(0, Laps[z].GetComponent<Animation>()["Take 001"].length);
            Laps[z].GetComponent<Animation>()["Take 001"].wrapMode = WrapMode.Loop;
            // The rest pose is the placed position; the current and target positions start at
            // local y -1.9.
            LapsOnWater[z] = LapsTarg[z] = LapsCurr[z] = Laps[z].transform.localPosition;
            LapsCurr[z].y = LapsTarg[z].y = -1.9f;
            Laps[z].transform.localPosition = LapsCurr[z];

            LapsSped[z] = 0;
        }

        Head.localPosition = new Vector3(0, -0.8f, 0);
        TargetY = -0.8f;
    }


    void Start()
    {

        UnityEngine.Vector3 pos = transform.position;
        pos.y = 0;
        transform.position = pos;
        Me.FracIndex = 500;

        Attack.DmgStartAditionalFunc = delegate ()
        {
            T_Core.MySelf.PutEpicWaterSplash(Attack.transform.position, UnityEngine.Random.Range(0.2f, 0.7f));
        };
    }


    void Update()
    {
        // Comparing with last frame's state makes the death sound play once; DIED never goes back
        // to false.
        bool WasDied = DIED;
        if (Me.DEFEATED)
        {
            DIED = true;
        }
        if (DIED != WasDied)
        {
            if (DIED == true)
            {
                DeathSound.Play();
                CrabSound.Stop();
            }
        }

        for (int b = 0; b < 12; b++)
        {
            H_math.Fade(ref LapsCurr[b].x, LapsTarg[b].x, LapsSped[b]);
            H_math.Fade(ref LapsCurr[b].y, LapsTarg[b].y, LapsSped[b]);
            // When a tentacle's current height equals its target, the target returns to -1.9. Even
            // tentacles sink slowly at 0.02 and odd ones at 0.18, so every surfacing is followed
            // by a sink.
            if (LapsCurr[b].y == LapsTarg[b].y)
            {
                LapsTarg[b].y = -1.9f;
                if (b % 2 == 0) LapsSped[b] = 0.02f;
                else LapsSped[b] = 0.18f;
            }
            H_math.Fade(ref LapsCurr[b].z, LapsTarg[b].z, LapsSped[b]);
            Laps[b].transform.localPosition = LapsCurr[b];
        }

        Me.FindNearesShip(false, 40);
        if (Me.NearestEnemyShip == null || Me.DEFEATED)
        {
            H_math.Fade(ref TargetY, -0.8f, 0.35f);
            for (int b = 0; b < 12; b++)
            {
                LapsSped[b] = 0.16f;
                LapsTarg[b].y = -1.9f;
            }
        }
        else
        {
            H_math.Fade(ref TargetY, 0, 0.3f);

            TimeToHit -= Time.deltaTime;
            // The first strike comes after the initial TimeToHit of 1 second, then every 3 to 4
            // seconds, cycling through tentacles 0 to 11.
            if (TimeToHit < 0)
            {
                TimeToHit = UnityEngine.Random.Range(3f, 4f);

                LapsTarg[AttackWithLap] = LapsOnWater[AttackWithLap];

                // Even tentacles rise in place at 0.25 without a strike.
                if (AttackWithLap % 2 == 0)
                {
                    LapsSped[AttackWithLap] = 0.25f;
                }
                else
                {
                    LapsSped[AttackWithLap] = 0.5f;
                    // The aim leads the target: an enemy at x 10 moving at 1 unit per second along
                    // x gives a strike x near 13.2, within ±0.35.
                    Attack.transform.position = new UnityEngine.Vector3(Me.NearestEnemyShip.transform.position.x + UnityEngine.Random.Range(-0.35f, 0.35f)
                        , 0, Me.NearestEnemyShip.transform.position.z + UnityEngine.Random.Range(-0.35f, 0.35f)) + Me.NearestEnemyShip.GetComponent<UnityEngine.Rigidbody>().velocity * 3.2f;
                    Attack.SetVisible(true);
                    // The striking tentacle jumps horizontally to the telegraph's local x and z,
                    // so it emerges at the strike point.
                    LapsCurr[AttackWithLap].x = LapsTarg[AttackWithLap].x = Attack.transform.localPosition.x;
                    LapsCurr[AttackWithLap].z = LapsTarg[AttackWithLap].z = Attack.transform.localPosition.z;
                }

                UnityEngine.Vector3 pos = Attack.transform.position;
                pos.y = 0;
                Attack.transform.position = pos;

                AttackWithLap++;
                if (AttackWithLap == 12) AttackWithLap = 0;
            }
        }

        UnityEngine.Vector3 headPos = Head.localPosition;
        H_math.Flow(ref headPos.y, TargetY, 9, 10);
        Head.localPosition = headPos;
    }
}
