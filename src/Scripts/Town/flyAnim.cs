/*
 * Moves the object from its start position to To over half a second. It fades Myself's alpha out,
 * or in when InvertAlpha is set, then destroys the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class flyAnim : MonoBehaviour {
	
	Vector3 From;
	public Vector3 To;
	
	float Proc;

	public bool InvertAlpha = false;
	public Image Myself;
	
	void Start () {
		From = transform.position;
	}
	
	void Update () {
		Proc += Time.deltaTime*2;
		transform.position = From + (To-From)*Proc;
		if (InvertAlpha){
			Myself.color = new Color(1,1,1,Proc);
		}else{
			Myself.color = new Color(1,1,1, 1-Proc);
		}
		if (Proc>=1) Destroy(gameObject);
	}
}
