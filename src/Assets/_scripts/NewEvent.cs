/*
 * Holds one map event's inspector data: identity and display flags, counters wrapped in int_z, and
 * its SCR step list; it has no behaviour of its own.
 */
using UnityEngine;

public class NewEvent : MonoBehaviour
{
	public string ID;
	public string NAME;
	/// <summary>
	/// -1 until set; TownDetector passes this index to the goods counters that mark a visited town.
	/// </summary>
	public int SaveIndex = -1;

	public bool StartEnablingByDefault;
	public bool HAVE_QWEST;
	public bool IS_LEGEND;
	public bool ShowOnMap = true;
	public bool NewQwestInJournal;

	public int_z ENABLE = new int_z(0, string.Empty);
	public int_z EXE = new int_z(0, string.Empty);
	public int debug_EXE;
	public int SET_EXE = -1;
	public int_z DaysTo_Block = new int_z(0, string.Empty);
	public int_z DaysTo_Unblock = new int_z(0, string.Empty);

	public bool Answer_FORVARD;
	public bool Answer_BACK;

	/// <summary>
	/// TownDetector reads SCR[eventLinkEXE] for the town step, so that index must exist.
	/// </summary>
	public SCR[] SCR = new SCR[0];

	public GameObject loadedLocation;
}
