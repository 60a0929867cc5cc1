/*
 * Does nothing at runtime, because its Awake method is empty.
 */
using UnityEngine;

public class MOBILE_Only : MonoBehaviour
{
	void Awake ()
	{	
	}
}
