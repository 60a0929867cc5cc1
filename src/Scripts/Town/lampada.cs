/*
 * Makes a lamp swing and flicker. Two wrapping angles drive a small cosine wobble of its local
 * rotation. Every 0.2–0.4 s a new random brightness target is picked, which H_math.Flow applies to
 * CurrLight, and CurrLight scales BaseColor.
 */
using UnityEngine;

public class lampada : MonoBehaviour {

	float rot1;
	float rot2;

	public Light Lamp;
	public Color BaseColor;

	public float TargLight;
	public float CurrLight;

	public float LightChangeSpeed;

	void Awake(){
		Lamp.shadows = LightShadows.None;
	}
	
	void Update () {
		rot1 += 300*Time.deltaTime;
		if (rot1>360) rot1 -= 360;
		
		rot2 += 300*Time.deltaTime*0.7f;
		if (rot2>360) rot2 -= 360;
		
		transform.localRotation =  Quaternion.Euler(H_math.GRADcos(rot1)*4,H_math.GRADcos(rot2)*5,17);



		LightChangeSpeed += Time.deltaTime;
		if (LightChangeSpeed>0.3f){
			TargLight = Random.Range(0.4f, 1f);
			LightChangeSpeed = Random.Range(-0.1f, 0.1f);
		}
		H_math.Flow(ref CurrLight, TargLight, 1, 2, false);
		
		Lamp.color = BaseColor*CurrLight;

	}
}
