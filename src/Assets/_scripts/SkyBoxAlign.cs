/*
 * Awake stores this object's Renderer in a static field for other code to use.
 */
using UnityEngine;

public class SkyBoxAlign : MonoBehaviour
{
	public static Renderer MyRneder;

	void Awake()
	{
		MyRneder = GetComponent<Renderer>();
	}
}
