using UnityEngine;

public class FortDetector : MonoBehaviour
{
    public float timer;
    public int Fraction;
}
