/*
 * Inspector-set data for one ship type: identity, faction, case fields, base stats, XP and loot.
 * It has no logic; other code reads the fields directly.
 */
using UnityEngine;

public class ShipParams : MonoBehaviour
{
	public string ID;
	public string NameLang;
	public int Fraction;
	public int CaseIndex;
	public int CaseColor;
	public int Herb;
	public int dcr_nose;
	public int dcr_bort;
	public int dcr_aura;
	public int dcr_watr;
	public int dcr_ptch;

	public int Base_MaxHP_Case;
	public int Base_MaxHP_Paru;
	public int Base_MaxHP_Team;
	public int Base_Speed;
	public int Base_Maneur;
	public int Base_Shoot_count;
	public int Base_Reload;
	public int Base_Precission;
	public int _PrecissionOnUs;

	public int XP_and_POP;
	public Loot ShipLoot;
	public Tovar Amunition_case;
	public Tovar Amunition_paru;
}
