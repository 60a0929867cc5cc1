using UnityEngine;

public class H_UI_Resizer : MonoBehaviour
{
	public static H_UI_Resizer singletone;
	
	// в стерео-режиме ввод идёт через камеру первого глаза
	public static bool DefaultCamAction = true;
	
	public Camera CameraUI;
	public Camera CameraUI_3D;
	
	void Awake()
	{
		singletone = this;
	}
	
	public void CallFixedUpdate()
	{
		transform.position = Vector3.zero;
		transform.localScale = Vector3.one * (1 + H_Settings.singletone.UIsize.value * 0.1f);
	}
}
