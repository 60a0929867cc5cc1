/*
 * Serializable record for one step of a NewEvent: an int command code, four bool flags and typed
 * parameter arrays, with int_z counters that are kept between saves.
 */
using UnityEngine;

[System.Serializable]
public class SCR
{
	public int cmd;
	public bool IF;
	public bool WAIT;
	public bool DO;
	public bool PassThisIF;

	/// <summary>
	/// Arrays start empty, not null, so Length is 0 when nothing is set; a town step read by
	/// TownDetector needs at least two param_int entries, since it takes param_int[1] as the
	/// fraction.
	/// </summary>
	public int[] param_int = new int[0];
	public float[] param_flo = new float[0];
	public string[] param_str = new string[0];
	public string param_strLOC;
	public bool[] param_bool = new bool[0];
	public Vector3[] param_vec3 = new Vector3[0];
	public NewEvent[] param_event = new NewEvent[0];
	public Tovar[] param_tovar = new Tovar[0];
	public ShipParams[] param_ship = new ShipParams[0];
	public int[] param_ship_team = new int[0];
	public Loot[] param_loot = new Loot[0];

	public int BasicPriceSave;
	public int_z param_int_save = new int_z(0, string.Empty);
	public int_z param_journ_save = new int_z(0, string.Empty);

	public GameObject visualComponent;
	public GameObject microLocation;
}
