/*
 * Floats a mine on the sea surface, bobbing and spinning it each frame, and blows it up against
 * the first object tagged "Ship" within 0.45 units. The object in MyMine is exempt for the first
 * 10 seconds, and unless Immortal is set the mine destroys itself after 60 seconds.
 */
using System;
using UnityEngine;

public class MineOnWaves : MonoBehaviour
{
	private float ExploionCheck = 10f;

	private float Waves;

	private float Rotation;

	private float HitMyselfAfter10seconds = 10f;

	public bool Immortal;

	public GameObject MyMine;

	private float Lifetime = 60f;

	public float ItPower = 1f;

	private void Awake()
	{
		// The first proximity check comes after 0.8 seconds and later ones every 1.2; integer
		// Random.Range gives a wave phase of 0 to 2 and a heading of 0 to 359.
		ExploionCheck = 0.8f;
		Waves = (float)UnityEngine.Random.Range(0, 3);
		Rotation = (float)UnityEngine.Random.Range(0, 360);
		HitMyselfAfter10seconds = 10f;
		// Running Update once places the mine on the surface before its first frame.
		Update();
	}

	private void Update()
	{
		Vector3 position = transform.position;
		float height = position.y;
		float surface = SeaHeightGrid.singletone.GetDepth_Smoots(position.x, position.z);
		H_math.Flow(ref height, surface + 0.01f, 4, 5, false);
		position.y = height;
		transform.position = position;
		Waves += Time.deltaTime * 2.5f;
		if (Waves > H_math.PI2 * 200f)
		{
			Waves -= H_math.PI2 * 200f;
		}
		float sway = H_math.RADsin(Waves * 0.3f);
		transform.rotation = Quaternion.Euler(270f + sway * 4f, Rotation + Waves * 3f, sway * 5f);
		if (HitMyselfAfter10seconds > 0f)
		{
			HitMyselfAfter10seconds -= Time.deltaTime;
			if (HitMyselfAfter10seconds < 0f)
			{
				// Once the countdown ends, the object in MyMine is no longer exempt from the check
				// below.
				MyMine = null;
			}
		}
		ExploionCheck -= Time.deltaTime;
		if (ExploionCheck < 0f)
		{
			ExploionCheck = 1.2f;
			foreach (GameObject shipObject in GameObject.FindGameObjectsWithTag("Ship"))
			{
				if (shipObject != MyMine)
				{
					float distance = H_math.FindDistance3D_opt(shipObject.transform.position, position);
					if (distance < 0.45f)
					{
						Ship ship = shipObject.GetComponent<Ship>();
						T_Core.MySelf.PutEpicWaterSplash(transform.position, 1.2f);
						// Damage scales with ItPower and is rounded: at 1 it is 150, 20 and 50,
						// and at 1.5 it is 225, 30 and 75.
						ship.DamageShip(Mathf.RoundToInt(150f * ItPower), Mathf.RoundToInt(20f * ItPower), Mathf.RoundToInt(50f * ItPower), 0, true, false);
						if (ship.is_Me)
						{
							H_camera.ShakeOnce(10f);
						}
						else
						{
							H_camera.ShakeOnce(3f);
						}
						UnityEngine.Object.DestroyImmediate(gameObject);
						break;
					}
				}
			}
		}
		if (!Immortal)
		{
			Lifetime -= Time.deltaTime;
			if (Lifetime < 0f)
			{
				UnityEngine.Object.DestroyImmediate(gameObject);
			}
		}
	}
}
