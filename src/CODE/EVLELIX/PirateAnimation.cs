/*
 * Idles a pirate figure by re-rolling random target angles for the body (Case) and head every
 * fraction of a second, then smoothing the applied angles toward them each frame. It also
 * publishes itself as a static instance. At start it shows one grandchild object only on a few
 * fixed calendar days or during one town event.
 */
using UnityEngine;

public class PirateAnimation : MonoBehaviour
{
    public static PirateAnimation singletone;

    /// <summary>
    /// Targets picked at random; the underscored copies below are the smoothed values actually
    /// applied.
    /// </summary>
    public float caseRotationZ = 0f;
    public float caseRotationX = 0f;
    public float caseRotationY = 0f;

    public float headRotationX = 0f;
    public float headRotationY = 0f;
    public float headRotationZ = 0f;

    public float _caseRotationZ = 0f;
    public float _caseRotationX = 0f;
    public float _caseRotationY = 0f;

    public float _headRotationX = 0f;
    public float _headRotationY = 0f;
    public float _headRotationZ = 0f;

    private float ChangerBehav = 0f;

    public Transform Case;
    public Transform Head;

    private void Awake()
    {
         singletone = this;
    }
    
    private void Start()
    {
        bool feste = false;
        int day = NewGlobalMap.Day.Get();
        int month = NewGlobalMap.Month.Get();

        // The day and month come from NewGlobalMap, not the system clock.
        if (day == 08 && month == 08) feste = true;
        if (day == 22 && month == 02) feste = true;
        if (day == 01 && month == 03) feste = true;
        if (day == 29 && month == 11) feste = true;
        if (Events.Town_Event != null && Events.Town_Event.SaveIndex == 2105) feste = true;
        // Expects child 0 to have at least two children; the second one is toggled.
        transform.GetChild(0).GetChild(1).gameObject.SetActive(feste);
    }
    
    private void Update()
    {
        ChangerBehav += Time.deltaTime;
        // After a roll the timer restarts at 0 to 0.7, so the next roll comes 0.25 to 0.95 seconds
        // later.
        if (ChangerBehav > 0.95)
        {
            ChangerBehav = UnityEngine.Random.Range(0f, 0.7f);
            // Each axis changes only on its own chance roll, 17% or 10%, so most rolls leave most
            // targets unchanged. The integer Range gives whole degrees.
            if (UnityEngine.Random.Range(0, 100) < 17) caseRotationZ = UnityEngine.Random.Range(-9, 18);
            if (UnityEngine.Random.Range(0, 100) < 10) caseRotationX = UnityEngine.Random.Range(-10, 4);
            if (UnityEngine.Random.Range(0, 100) < 17) caseRotationY = UnityEngine.Random.Range(-4, 4);

            if (UnityEngine.Random.Range(0, 100) < 10) headRotationX = UnityEngine.Random.Range(25, -19);
            if (UnityEngine.Random.Range(0, 100) < 17) headRotationY = UnityEngine.Random.Range(-10, 10);
            if (UnityEngine.Random.Range(0, 100) < 17) headRotationZ = UnityEngine.Random.Range(-50, 50);
        }

        H_math.Flow(ref _caseRotationZ, caseRotationZ, 8, 9);
        H_math.Flow(ref _caseRotationX, caseRotationX, 9, 10);
        H_math.Flow(ref _caseRotationY, caseRotationY, 9, 10);

        H_math.Flow(ref _headRotationX, headRotationX, 5, 6);
        H_math.Flow(ref _headRotationY, headRotationY, 5, 6);
        H_math.Flow(ref _headRotationZ, headRotationZ, 4, 5);

        if (Case != null)
            Case.localRotation = Quaternion.Euler(_caseRotationX, _caseRotationY, _caseRotationZ);

        if (Head != null)
            Head.localRotation = Quaternion.Euler(_headRotationX, _headRotationY, _headRotationZ);
    }
}
