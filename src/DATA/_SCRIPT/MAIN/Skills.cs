/*
 * Skill values as static int_z fields; Boarding adds AbordDmg to player boarding damage and cuts
 * damage taken by AbordDef percent.
 */
using UnityEngine;

public static class Skills
{
	public static int_z RepairVal;
	public static int_z RepairLim;
	public static int_z HealChnc;
	public static int_z HealAuto;
	public static int_z ShootDstn;
	public static int_z ShootPrec;
	public static int_z ArtefEnerg;
	public static int_z ArtefPower;
	public static int_z SailManeur;
	public static int_z SailSpeed;
	public static int_z AbordDef;
	public static int_z AbordDmg;
}
