/*
 * Exposes three UI GameObjects through a static singletone, which Awake sets to the instance that
 * woke last.
 */
using UnityEngine;

public class H_InterfacePresetup : MonoBehaviour
{
	public static H_InterfacePresetup singletone;
	
	public GameObject Loader;
	public GameObject NewTutorial;
	public GameObject StarterUserUI;
	
	void Awake()
	{
		singletone = this;
	}
}
