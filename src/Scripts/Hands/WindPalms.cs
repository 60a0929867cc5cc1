/*
 * Sways the object around its starting rotation. A random per-object phase advances 2 per second
 * and wraps at H_math.PI2, and it adds one cosine offset, times mul, to all three Euler angles.
 */
using UnityEngine;

public class WindPalms : MonoBehaviour {
	
	float windProc = 0;
	void Start () {
		windProc = Random.Range(0f, H_math.PI2);
		MyRotX = transform.rotation.eulerAngles.x;
		MyRotY = transform.rotation.eulerAngles.y;
		MyRotZ = transform.rotation.eulerAngles.z;
	}

	float MyRotX;
	float MyRotY;
	float MyRotZ;

public float mul = 1.5f;

	void Update () {
		windProc += 2*Time.deltaTime;
		if (windProc > H_math.PI2) windProc -= H_math.PI2;
		
		float SinX = H_math.RADcos(windProc)*mul;

		transform.rotation = Quaternion.Euler(MyRotX+SinX, MyRotY+SinX, MyRotZ+SinX);
	}
}
