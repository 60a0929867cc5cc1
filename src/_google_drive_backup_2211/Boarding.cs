using UnityEngine;

public class Boarding : MonoBehaviour
{
	// захваченные корабли, по индексу корпуса (как H_Core.ARR_case_HP)
	public static int_z[] TrophyCounter = new int_z[10];

	public int_z CanFlyTeamPart = new int_z(0, string.Empty);
	public int_z CanPoisTeamPart = new int_z(0, string.Empty);
	public bool DefAll4Rank;
	public bool CanSetTarget;
	public GameObject[] _Crew;

	public bool FlyHere()
	{
		throw new System.NotImplementedException("Boarding, artefacts, sea monsters, hazards and towers");
	}

	public void PoisHere()
	{
		throw new System.NotImplementedException("Boarding, artefacts, sea monsters, hazards and towers");
	}
}
