/*
 * Component that only carries a LocaLink string for other code to read.
 */
using UnityEngine;
using UnityEngine.UI;

public class H_locaHolder : MonoBehaviour {
    public string LocaLink;
}
