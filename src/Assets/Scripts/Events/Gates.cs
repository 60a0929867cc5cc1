/*
 * Only holds an Opened flag; it has no behaviour.
 */
using UnityEngine;

public class Gates : MonoBehaviour
{
	public bool Opened;
}
