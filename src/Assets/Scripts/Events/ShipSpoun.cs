/*
 * Only stores a ship ID, an Allay flag and an AlreadySpouned flag; it has no logic.
 */
using UnityEngine;

public class ShipSpoun : MonoBehaviour
{
	public string ShipID;
	public bool Allay;
	public bool AlreadySpouned;
}
