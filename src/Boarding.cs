/*
 * Per-ship boarding fight run each frame while the ship's UnderAbordage is set. Both ships'
 * components run, each hitting the other's crew once per second with Strength. Only the player's
 * side checks crews and calls Win or Lose, whose Finish clears UnderAbordage on both ships. Static
 * TrophyCounter tallies captures per case index; FlyHere and PoisHere are player abilities acting
 * on the opposing side.
 */
using UnityEngine;

public class Boarding : MonoBehaviour
{
	// захваченные корабли, по индексу корпуса (как H_Core.ARR_case_HP)
	public static int_z[] TrophyCounter = new int_z[10];
	// трофейный корабль - за каждый третий захват корпуса
	public const int TrophyNeed = 3;

	public int_z CanFlyTeamPart = new int_z(0, string.Empty);
	public int_z CanPoisTeamPart = new int_z(0, string.Empty);
	public bool DefAll4Rank;
	public bool CanSetTarget;
	public GameObject[] _Crew;

	Ship MyShip;
	bool Fighting;
	float Reload;
	float Poisoned;

	void Awake()
	{
		MyShip = GetComponentInParent<Ship>();
	}

	void Update()
	{
		Ship enemy = MyShip.UnderAbordage;
		// While the result panel is open the fight pauses; Fighting resets so the next boarding
		// re-initialises.
		if (enemy == null || NewControlling.singletone.BoardingResult.activeSelf)
		{
			Fighting = false;
			return;
		}

		// First frame of a fight: one-second reload, no poison, no cover; the player gets one fly
		// and one poison charge.
		if (!Fighting)
		{
			Fighting = true;
			Reload = 1f;
			Poisoned = 0;
			DefAll4Rank = false;
			if (MyShip.is_Me)
			{
				NEW_UI_aditional.singletne.UI_fight.SetActive(true);
				CanFlyTeamPart.Set(1);
				CanPoisTeamPart.Set(1);
				CanSetTarget = true;
				NewControlling.singletone.Abordage_FlyCnt.text = CanFlyTeamPart.Get().ToString();
				NewControlling.singletone.Abordage_PoisCnt.text = CanPoisTeamPart.Get().ToString();
				NewControlling.singletone.Abordage_FlyBtn.SetActive(true);
				NewControlling.singletone.Abordage_PoisBtn.SetActive(true);
				NewControlling.singletone.Abordage_CoverBtn.SetActive(true);
				NewControlling.singletone.Abordage_CoverShield.SetActive(false);
			}
		}

		if (Poisoned > 0)
		{
			Poisoned -= Time.deltaTime;
		}

		// One hit per second, the first after a full second.
		Reload -= Time.deltaTime;
		if (Reload <= 0)
		{
			Reload = 1f;
			Hit(enemy, Strength());
		}

		ShowCrew();

		// исход боя решает сторона игрока
		if (MyShip.is_Me)
		{
			// Enemy crew is checked first, so if both reach zero in a frame the player wins.
			if (enemy.team_HP.Get() <= 0)
			{
				Win(enemy);
			}
			else if (MyShip.team_HP.Get() <= 0)
			{
				Lose(enemy);
			}
		}
	}

	// интерфейс боя открыт, пока идёт бой и его итоги (все корабли кадра успевают его увидеть)
	void LateUpdate()
	{
		// Runs after every Update, so UI_fight closes only once the fight and its result are both
		// over.
		if (MyShip.is_Me && MyShip.UnderAbordage == null && !NewControlling.singletone.BoardingResult.activeSelf && NEW_UI_aditional.singletne.UI_fight.activeSelf)
		{
			NEW_UI_aditional.singletne.UI_fight.SetActive(false);
		}
	}

	// урон команды за один удар: абордажная команда и офицеры в трюме игрока, у остальных - десятая часть команды
	int Strength()
	{
		int dmg = 0;
		if (MyShip.is_Me)
		{
			// Counts slots with a valid item, positive count and Where 0 of boarding team or
			// officer type: count × Random.Range(min, max + 1), max included because the int
			// overload excludes its upper bound. 10 crew at 2..4 give 20..40.
			for (int i = 0; i < ConfigPanel.Unvrs_item_Count.Length; i++)
			{
				if (ConfigPanel.Unvrs_item_Towar[i].Get() >= 0 && ConfigPanel.Unvrs_item_Count[i].Get() > 0 && ConfigPanel.Unvrs_item_Where[i].Get() == 0)
				{
					Tovar t = ConfigPanel.Singleton.TowarsList.GetChild(ConfigPanel.Unvrs_item_Towar[i].Get()).GetComponent<Tovar>();
					if (t._Type == AWE_global.SlotType.Team_Abordage || t._Type == AWE_global.SlotType.Officer_Abordage)
					{
						dmg += ConfigPanel.Unvrs_item_Count[i].Get() * Random.Range(t._AbordDamage_min, t._AbordDamage_max + 1);
					}
				}
			}
			dmg += Skills.AbordDmg.Get();
		}
		else
		{
			// E.g. 55 crew give 5 damage.
			dmg = MyShip.team_HP.Get() / 10;
		}
		if (Poisoned > 0)
		{
			dmg /= 2;
		}
		// Poison halves damage; a hit never does less than 1.
		return dmg > 1 ? dmg : 1;
	}

	// удар по команде корабля Target
	static void Hit(Ship Target, int dmg)
	{
		if (Target.is_Me)
		{
			// Player's AbordDef is a percent cut: 40 damage at 25 loses 10, leaving 30; cover then
			// halves it to 15.
			dmg -= dmg * Skills.AbordDef.Get() / 100;
		}
		if (Target.BoardingMAIN.DefAll4Rank)
		{
			dmg /= 2;
		}
		// Minimum 1 damage; crew is clamped at 0.
		Target.team_HP -= dmg > 1 ? dmg : 1;
		if (Target.team_HP.Get() < 0)
		{
			Target.team_HP.Set(0);
		}
	}

	void ShowCrew()
	{
		// Max is at least 1 to avoid dividing by zero; the rounding is upward, e.g. 8 figures with
		// 30 of 100 crew: (240+99)/100 = 3, so any living crew shows a figure.
		int max = MyShip.Max_HP_team.Get() > 1 ? MyShip.Max_HP_team.Get() : 1;
		int alive = (_Crew.Length * MyShip.team_HP.Get() + max - 1) / max;
		for (int i = 0; i < _Crew.Length; i++)
		{
			_Crew[i].SetActive(i < alive);
		}
	}

	void Win(Ship enemy)
	{
		Journal.Stat_Abordaged += 1;
		if (enemy.CaseIndex >= 0 && enemy.CaseIndex < TrophyCounter.Length)
		{
			TrophyCounter[enemy.CaseIndex] += 1;
		}
		enemy.DEFEATED = true;
		enemy.lastHitedBy = MyShip;

		NewControlling nc = NewControlling.singletone;
		nc.WasUnderBoarding = enemy;
		int trophy = enemy.CaseIndex >= 0 && enemy.CaseIndex < TrophyCounter.Length ? TrophyCounter[enemy.CaseIndex].Get() : 0;
		// Progress in 1..3 once any capture exists: 3 captures show 3/3, 4 show 1/3; trophy
		// allowed only at 3.
		int progress = trophy % TrophyNeed == 0 && trophy > 0 ? TrophyNeed : trophy % TrophyNeed;
		nc.TrophyShipProgress.fillAmount = (float)progress / TrophyNeed;
		nc.CountToTrophy.text = progress.ToString() + "/" + TrophyNeed.ToString();
		nc.BRcannotTrophy.SetActive(progress < TrophyNeed);
		// Repair is blocked when both case and sails are at full HP.
		nc.BRcannotRepair.SetActive(MyShip.case_HP.Get() >= MyShip.Max_HP_case.Get() && MyShip.parus_HP.Get() >= MyShip.Max_HP_parus.Get());
		int team = ConfigPanel.GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.Team_Abordage, 0);
		team += ConfigPanel.GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.Team_Canon, 0);
		team += ConfigPanel.GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.Team_Parus, 0);
		team += ConfigPanel.GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.Team_wunded, 0);
		// Wounded count toward the crew limit that blocks taking more crew.
		nc.BRcannotDobor.SetActive(team >= ConfigPanel.__TeamMAX);
		nc.BoardingResult.SetActive(true);

		Finish(enemy);
	}

	void Lose(Ship enemy)
	{
		Journal.Stat_Abordaged_fail += 1;
		Finish(enemy);
	}

	void Finish(Ship enemy)
	{
		Fighting = false;
		CanSetTarget = false;
		CanFlyTeamPart.Set(0);
		CanPoisTeamPart.Set(0);
		NewControlling.singletone.Abordage_FlyBtn.SetActive(false);
		NewControlling.singletone.Abordage_PoisBtn.SetActive(false);
		NewControlling.singletone.Abordage_CoverBtn.SetActive(false);
		NewControlling.singletone.Abordage_CoverShield.SetActive(false);
		// Clearing both ships stops the other ship's Update next frame.
		MyShip.UnderAbordage = null;
		enemy.UnderAbordage = null;
		MyShip.SetShipView(0);
		enemy.SetShipView(0);
	}

	// часть команды перелетает сюда: удар двойной силы по здешней команде
	public bool FlyHere()
	{
		if (MyShip.team_HP.Get() <= 0 || MyShip.UnderAbordage == null)
		{
			return false;
		}
		// The opponent's Strength is used doubled, so its own poison halving still applies.
		Hit(MyShip, MyShip.UnderAbordage.BoardingMAIN.Strength() * 2);
		return true;
	}

	// яд на палубе: команда противника три секунды бьёт вполсилы
	public void PoisHere()
	{
		if (MyShip.UnderAbordage != null)
		{
			// Poisons the opposing ship's component; its Update counts the three seconds down.
			MyShip.UnderAbordage.BoardingMAIN.Poisoned = 3f;
		}
	}
}
