/*
 * Only holds a ShipParameters value and three Text labels; it has no logic.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoShipParameter : MonoBehaviour {
	public ShipParameters ShipParameter;
	public Text TitleText;
	public Text ValueText;
	public Text DeltaText;
}
