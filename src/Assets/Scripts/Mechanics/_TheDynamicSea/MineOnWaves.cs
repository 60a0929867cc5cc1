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
		this.ExploionCheck = 0.8f;
		this.Waves = (float)UnityEngine.Random.Range(0, 3);
		this.Rotation = (float)UnityEngine.Random.Range(0, 360);
		this.HitMyselfAfter10seconds = 10f;
		this.Update();
	}

	private void Update()
	{
		Vector3 position = base.transform.position;
		float num = position.y;
		Vector3 position2 = base.transform.position;
		float depth_Smoots = SeaHeightGrid.singletone.GetDepth_Smoots(position2.x, position2.z);
		H_math.Flow(ref num, depth_Smoots + 0.01f, 4, 5, false);
		position.y = num;
		base.transform.position = position;
		this.Waves += Time.deltaTime * 2.5f;
		if (this.Waves > H_math.PI2 * 200f)
		{
			this.Waves -= H_math.PI2 * 200f;
		}
		float num2 = H_math.RADsin(this.Waves * 0.3f);
		base.transform.rotation = Quaternion.Euler(270f + num2 * 4f, this.Rotation + this.Waves * 3f, num2 * 5f);
		if (this.HitMyselfAfter10seconds > 0f)
		{
			this.HitMyselfAfter10seconds -= Time.deltaTime;
			if (this.HitMyselfAfter10seconds < 0f)
			{
				this.MyMine = null;
			}
		}
		this.ExploionCheck -= Time.deltaTime;
		if (this.ExploionCheck < 0f)
		{
			this.ExploionCheck = 1.2f;
			foreach (GameObject gameObject in GameObject.FindGameObjectsWithTag("Ship"))
			{
				if (gameObject != this.MyMine)
				{
					float distance = H_math.FindDistance3D_opt(gameObject.transform.position, position);
					if (distance < 0.45f)
					{
						Ship component = gameObject.GetComponent<Ship>();
						T_Core.MySelf.PutEpicWaterSplash(base.transform.position, 1.2f);
						component.DamageShip(Mathf.RoundToInt(150f * this.ItPower), Mathf.RoundToInt(20f * this.ItPower), Mathf.RoundToInt(50f * this.ItPower), 0, true, false);
						if (component.is_Me)
						{
							H_camera.ShakeOnce(10f);
						}
						else
						{
							H_camera.ShakeOnce(3f);
						}
						UnityEngine.Object.DestroyImmediate(base.gameObject);
						break;
					}
				}
			}
		}
		if (!this.Immortal)
		{
			this.Lifetime -= Time.deltaTime;
			if (this.Lifetime < 0f)
			{
				UnityEngine.Object.DestroyImmediate(base.gameObject);
			}
		}
	}
}
