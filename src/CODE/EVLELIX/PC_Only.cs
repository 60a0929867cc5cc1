/*
 * Destroys its own game object on wake, so nothing carrying it stays in the scene.
 */
using UnityEngine;

public class PC_Only : MonoBehaviour
{

    void Awake()
    {
        Destroy(gameObject);
    }
}
