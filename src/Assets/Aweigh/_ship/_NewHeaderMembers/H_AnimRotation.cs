/*
 * Spins its object around local Z at 720 degrees, two full turns, per second.
 */
using UnityEngine;

public class H_AnimRotation : MonoBehaviour
{
    // винт крутится
    void Update()
    {
        transform.Rotate(0, 0, 720 * Time.deltaTime);
    }
}
