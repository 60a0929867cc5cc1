/*
 * Turns the attached light on only when NewGlobalMap.DayProc is above 20 or below 8. It rechecks
 * this every two seconds or so, at slightly random times.
 */
using System;
using UnityEngine;

public class LightOnlyNight : MonoBehaviour
{
	Light My;
	
	void Start ()
	{
		My = this.GetComponent<Light> ();
	}

	float Timer = 10;
	void Update ()
	{
		Timer += Time.deltaTime * 5;
		if (Timer > 10) {
			Timer = UnityEngine.Random.Range (0, 3);
			My.enabled = (NewGlobalMap.DayProc > 20 || NewGlobalMap.DayProc < 8);
		}
	}
}
