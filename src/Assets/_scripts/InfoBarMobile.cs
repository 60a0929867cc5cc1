/*
 * Awake publishes this component as the static Instance, reachable from anywhere.
 */
using UnityEngine;

public class InfoBarMobile : MonoBehaviour
{
	public static InfoBarMobile Instance;

	public float AlertAF;

	void Awake()
	{
		Instance = this;
	}
}
