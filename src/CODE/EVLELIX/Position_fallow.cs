/*
 * Copies align_to's position every LateUpdate, after all Update calls have run.
 */
using UnityEngine;

public class Position_fallow : MonoBehaviour
{
    public Transform align_to;

    void Start()
    {
    }

    void LateUpdate()
    {
        transform.position = align_to.position;
    }
}
