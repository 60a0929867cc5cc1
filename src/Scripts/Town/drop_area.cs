/*
 * Holds three public ConvertTo flags for other code to read; Start and Update do nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class drop_area : MonoBehaviour {
	
	public bool ConvertTo_parus = false;
	public bool ConvertTo_abord = false;
	public bool ConvertTo_canon = false;
	
	void Start () {
		
	}
	
	void Update () {
		
	}
	
}
