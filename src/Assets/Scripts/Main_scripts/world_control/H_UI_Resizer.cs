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
	
	// интерфейс по размеру из настроек; в стерео с вертикальным делением - вполовину по высоте
	public void CallFixedUpdate()
	{
		float size = 1 + H_Settings.singletone.UIsize.value * 0.1f;
		float split = H_camera.Stereo3D && H_camera.Stereo3D_splitVertical ? 0.5f : 1f;
		transform.position = Vector3.zero;
		transform.localScale = new Vector3(size, size * split, 1);
	}
}
