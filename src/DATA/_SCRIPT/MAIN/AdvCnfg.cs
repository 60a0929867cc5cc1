/*
 * Static defaults for a new game, the respawn point and tuning factors, read and written as shared
 * global state.
 */
using UnityEngine;

public static class AdvCnfg
{
	// стартовые значения новой игры
	public static int Starter_GOL = 0;
	public static int Starter_PIA = 1000;
	public static int Starter_YEAR = 1700;
	public static int Starter_MNTH = 1;
	public static int Starter_DAY = 1;
	
	// точка возрождения
	public static float Respoun_X = 0;
	public static float Respoun_Y = 0;
	/// <summary>
	/// Stays -1 until a town is entered; TownDetector then sets Respoun_X from the town's world x
	/// and Respoun_Y from its world z.
	/// </summary>
	public static int Respoun_Map = -1;
	public static bool RequirePortEnter = false;
	public static string LastVisitedTown = string.Empty;
	
	public static int LosePiaPerc = 10;
	
	public static int frac_points = 25;
	public static int frac_points_allay = 10;
	
	public static float DistanceEtalon = 1f;
	public static float MapSpeed_K = 1f;
	public static float Time_Speed = 1f;
}
