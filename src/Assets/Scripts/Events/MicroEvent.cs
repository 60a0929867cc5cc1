/*
 * Runs one step of a scripted event: while the event's current command index equals MyCMDindex and
 * the event is enabled, it shows a visit circle, marks child ships as kill targets, spawns ships
 * from nearby spawn points and points a ring of 16 direction stars at the circle. Start sorts the
 * children into the circle, kill targets, gates and particles. Update re-reads the event state
 * every 1.1 seconds and re-arms the goals when the step becomes current. Reaching the circle opens
 * child gates, and once the open goals are met it sets the event's Answer_FORVARD and clears the
 * static ANY_MICRO_EVENT flag.
 */
using System;
using UnityEngine;

public class MicroEvent : MonoBehaviour
{
	/// <summary>
	/// Set while the step needs the player to reach this object's position; cleared on arrival.
	/// </summary>
	private bool CHECK_VISIT;

	/// <summary>
	/// Set while any ship in ReqToKill must still be defeated; cleared once none is left alive.
	/// </summary>
	private bool CHECK_KILL;

	private GameObject MyCircle;

	public NewEvent MyEvent;

	public int MyCMDindex = -1;

	/// <summary>
	/// Seconds since the last state check; starting at 3 makes the first unpaused Update run the
	/// check at once, since the threshold is 1.1.
	/// </summary>
	private float UpdateStars = 3f;

	/// <summary>
	/// Current and target alphas of the 16 direction stars, index i driving child i + 1 of
	/// Events.Singletone.StarsTransfor.
	/// </summary>
	private float[] StarsAlpha = new float[16];

	private float[] StarsTargetAlpha = new float[16];

	/// <summary>
	/// Grows by one entry for each target found in Start or spawned in Update and never shrinks, so
	/// destroyed ships stay as null entries.
	/// </summary>
	public Ship[] ReqToKill = new Ship[0];

	/// <summary>
	/// Shared by every instance: true while some step has open goals, cleared by OnDestroy and when
	/// goals are completed.
	/// </summary>
	public static bool ANY_MICRO_EVENT = false;

	private bool wasPassedQwest;

	private bool passedQwest;

	private bool EnabledQuest;

	private void OnDestroy()
	{
		ANY_MICRO_EVENT = false;
	}

	private void Start()
	{
		EnabledQuest = MyEvent.ENABLE.Get() == 1;
		// The step counts as passed whenever the event's current command index is elsewhere,
		// whether before or after this step.
		passedQwest = (MyCMDindex != MyEvent.EXE.Get());
		// Starting opposite makes the first check in Update count as a transition when the step is
		// current, so the goals are re-armed there as well.
		wasPassedQwest = !passedQwest;
		for (int i = 0; i < transform.childCount; i++)
		{
			if (transform.GetChild(i).name == "StarsTarget(Clone)")
			{
				MyCircle = transform.GetChild(i).gameObject;
				if (passedQwest || !EnabledQuest)
				{
					transform.GetChild(i).gameObject.SetActive(false);
				}
				else
				{
					CHECK_VISIT = true;
				}
			}
			// A lower index than the current one means this step was finished earlier, so its
			// gates and particles are restored to their finished state.
			if (passedQwest && MyCMDindex < MyEvent.EXE.Get())
			{
				if (transform.GetChild(i).GetComponent<Gates>() != null)
				{
					transform.GetChild(i).GetComponent<Gates>().Opened = true;
				}
				if (transform.GetChild(i).GetComponent<ParticleSystem>() != null)
				{
					transform.GetChild(i).GetComponent<ParticleSystem>().enableEmission = true;
				}
			}
			// Ship children become kill targets; an inactive step hides ships with at most one
			// shoot point and the tower marker's child 7, while the current step flags them as
			// quest targets and sets flag param_int[1] off and param_int[1] + 100 on from the
			// current command.
			if (transform.GetChild(i).GetComponent<Ship>() != null)
			{
				int index = ReqToKill.Length;
				Array.Resize(ref ReqToKill, index + 1);
				ReqToKill[index] = transform.GetChild(i).GetComponent<Ship>();
				if (passedQwest || !EnabledQuest)
				{
					if (ReqToKill[index].MyShootPoints.childCount <= 1)
					{
						transform.GetChild(i).gameObject.SetActive(false);
					}
					if (ReqToKill[index].IsTower)
					{
						ReqToKill[index].MyMarker.transform.GetChild(7).gameObject.SetActive(false);
					}
				}
				else
				{
					CHECK_KILL = true;
					ReqToKill[index].IsQwest = true;
					if (ReqToKill[index].IsTower)
					{
						ReqToKill[index].MyMarker.transform.GetChild(7).gameObject.SetActive(true);
					}
					ReqToKill[index].MyMarker.gameObject.SetActive(true);
					ReqToKill[index].SetFlag(MyEvent.SCR[MyEvent.EXE.Get()].param_int[1], false);
					ReqToKill[index].SetFlag(MyEvent.SCR[MyEvent.EXE.Get()].param_int[1] + 100, true);
				}
			}
			else if (transform.GetChild(i).name == "UNICORN(Clone)")
			{
				int index = ReqToKill.Length;
				Array.Resize(ref ReqToKill, index + 1);
				ReqToKill[index] = transform.GetChild(i).GetChild(3).GetComponent<Ship>();
				if (passedQwest || !EnabledQuest)
				{
					if (ReqToKill[index].MyShootPoints.childCount <= 1)
					{
						transform.GetChild(i).gameObject.SetActive(false);
					}
					if (ReqToKill[index].IsTower)
					{
						ReqToKill[index].MyMarker.transform.GetChild(7).gameObject.SetActive(false);
					}
				}
				else
				{
					CHECK_KILL = true;
					ReqToKill[index].IsQwest = true;
					if (ReqToKill[index].IsTower)
					{
						ReqToKill[index].MyMarker.transform.GetChild(7).gameObject.SetActive(true);
					}
					ReqToKill[index].MyMarker.gameObject.SetActive(true);
					ReqToKill[index].SetFlag(MyEvent.SCR[MyEvent.EXE.Get()].param_int[1], false);
					ReqToKill[index].SetFlag(MyEvent.SCR[MyEvent.EXE.Get()].param_int[1] + 100, true);
				}
			}
		}
		// Nearest enemies are refreshed within 1800 for vision and 400 for aggro, so
		// NewControlling's targets include the newly flagged ships.
		if (CHECK_KILL)
		{
			T_Core.MyShip.FindNearesShip(false, 1800f, false, true);
			NewControlling.EnemyInVISION = T_Core.MyShip.NearestEnemyShip;
			T_Core.MyShip.FindNearesShip(true, 400f, false, true);
			NewControlling.EnemyInAGR = T_Core.MyShip.NearestEnemyShip;
		}
		if (!passedQwest && EnabledQuest && (CHECK_VISIT || CHECK_KILL))
		{
			ANY_MICRO_EVENT = true;
		}
	}

	private void Update()
	{
		// While either map view is open the timer stops, so state checks and star fades pause.
		if (NewGlobalMap.MapShowed)
		{
			return;
		}
		if (NewGlobalMap.MapTargetShowed)
		{
			return;
		}
		UpdateStars += Time.deltaTime;
		bool spawned = false;
		if (UpdateStars >= 1.1f)
		{
			passedQwest = (MyCMDindex != MyEvent.EXE.Get());
			EnabledQuest = (MyEvent.ENABLE.Get() == 1);
			// Only the change from passed to current re-arms the goals; a step that stays current
			// is not re-armed.
			if (passedQwest != wasPassedQwest && !passedQwest)
			{
				if (EnabledQuest)
				{
					if (MyCircle != null)
					{
						MyCircle.SetActive(true);
						CHECK_VISIT = true;
					}
					if (ReqToKill.Length > 0)
					{
						CHECK_KILL = true;
						for (int i = 0; i < ReqToKill.Length; i++)
						{
							// Unicorn ships live under a wrapper object, so the parent is
							// reactivated as well.
							if (ReqToKill[i].ParamsLink.ID == "SYS_unicorn")
							{
								ReqToKill[i].gameObject.SetActive(true);
								ReqToKill[i].transform.parent.gameObject.SetActive(true);
							}
							else
							{
								ReqToKill[i].gameObject.SetActive(true);
							}
							ReqToKill[i].IsQwest = true;
							if (ReqToKill[i].IsTower)
							{
								ReqToKill[i].MyMarker.transform.GetChild(7).gameObject.SetActive(true);
							}
							if (ReqToKill[i].MyMarker != null)
							{
								ReqToKill[i].MyMarker.gameObject.SetActive(true);
							}
							// Here the flags are set only for towers, unlike in Start.
							if (ReqToKill[i].IsTower)
							{
								ReqToKill[i].SetFlag(MyEvent.SCR[MyEvent.EXE.Get()].param_int[1], false);
								ReqToKill[i].SetFlag(MyEvent.SCR[MyEvent.EXE.Get()].param_int[1] + 100, true);
							}
						}
						Ship.RecalcShipList();
						T_Core.MyShip.FindNearesShip(false, 1800f, false, true);
						NewControlling.EnemyInVISION = T_Core.MyShip.NearestEnemyShip;
						T_Core.MyShip.FindNearesShip(true, 400f, false, true);
						NewControlling.EnemyInAGR = T_Core.MyShip.NearestEnemyShip;
					}
				}
			}
			// While the step is current, each unused spawn point spawns its ship once the player
			// is within 1500 on the XZ plane.
			if (!passedQwest && EnabledQuest)
			{
				for (int j = 0; j < transform.childCount; j++)
				{
					ShipSpoun spawnPoint = transform.GetChild(j).GetComponent<ShipSpoun>();
					if (spawnPoint != null && !spawnPoint.AlreadySpouned)
					{
						float distance = H_math.FindDistance2D_opt(new Vector2(T_Core.MyShip.transform.position.x, T_Core.MyShip.transform.position.z), new Vector2(transform.GetChild(j).position.x, transform.GetChild(j).position.z));
						if (distance < 1500f)
						{
							ShipParams shipParams = null;
							// The ship type is looked up by ID among SingletoneEnemy's children;
							// if none matches, the point stays unspawned and is tried again on the
							// next check.
							for (int k = 0; k < ShipListLoader.SingletoneEnemy.transform.childCount; k++)
							{
								if (ShipListLoader.SingletoneEnemy.transform.GetChild(k).GetComponent<ShipParams>().ID == spawnPoint.ShipID)
								{
									shipParams = ShipListLoader.SingletoneEnemy.transform.GetChild(k).GetComponent<ShipParams>();
									break;
								}
							}
							if (shipParams != null)
							{
								// Non-ally spawns get aggro 0.6 and become kill targets through
								// T_Core.LastSpounedShip; allies get 0 and are not tracked.
								float aggro = 0f;
								if (!spawnPoint.Allay)
								{
									aggro = 0.6f;
								}
								T_Core.MySelf.InitShipAsPlayer(shipParams, 0, shipParams.Fraction, transform.GetChild(j).position.x, transform.GetChild(j).position.z, transform.GetChild(j).rotation.eulerAngles.y, false, true, aggro, !spawnPoint.Allay, !spawnPoint.Allay, null);
								if (!spawnPoint.Allay)
								{
									int index = ReqToKill.Length;
									Array.Resize(ref ReqToKill, index + 1);
									ReqToKill[index] = T_Core.LastSpounedShip;
								}
								spawned = true;
								spawnPoint.AlreadySpouned = true;
							}
						}
					}
				}
				if (spawned)
				{
					Ship.RecalcShipList();
					T_Core.MyShip.FindNearesShip(false, 1800f, false, true);
					NewControlling.EnemyInVISION = T_Core.MyShip.NearestEnemyShip;
					T_Core.MyShip.FindNearesShip(true, 400f, false, true);
					NewControlling.EnemyInAGR = T_Core.MyShip.NearestEnemyShip;
				}
			}
			wasPassedQwest = passedQwest;
			UpdateStars = 0f;
			// Taken before this tick's goal checks, so a step can finish only if it had goals at
			// the start of the tick and no colossus attack is running.
			bool hadGoals = (CHECK_KILL || CHECK_VISIT) && ColossusAttack.AttackCount <= 0;
			if (CHECK_KILL)
			{
				ANY_MICRO_EVENT = true;
				bool anyAlive = false;
				for (int i = 0; i < ReqToKill.Length; i++)
				{
					// Destroyed ships compare equal to null in Unity, so they count as defeated,
					// just like ships with DEFEATED set.
					if (ReqToKill[i] != null && !ReqToKill[i].DEFEATED)
					{
						anyAlive = true;
					}
				}
				if (!anyAlive)
				{
					CHECK_KILL = false;
				}
			}
			if (CHECK_VISIT)
			{
				ANY_MICRO_EVENT = true;
				for (int i = 0; i < 16; i++)
				{
					// All targets reset on each check; only the stars around the current direction
					// are raised below, and the rest fade out.
					StarsTargetAlpha[i] = 0f;
				}
				// Arrival counts only with no kill goals left, no enemy in aggro range and no
				// colossus attack, and within 2 units on the XZ plane.
				if (!CHECK_KILL && NewControlling.EnemyInAGR == null && ColossusAttack.AttackCount <= 0)
				{
					float distance = H_math.FindDistance2D_opt(new Vector2(T_Core.MyShip.transform.position.x, T_Core.MyShip.transform.position.z), new Vector2(transform.position.x, transform.position.z));
					if (distance < 2f)
					{
						UnityEngine.Object.Destroy(MyCircle);
						for (int i = 0; i < 16; i++)
						{
							StarsAlpha[i] = (StarsTargetAlpha[i] = 0f);
							Events.Singletone.StarsTransfor.GetChild(i + 1).gameObject.SetActive(StarsAlpha[i] > 0f);
							Events.Singletone.StarsTransfor.GetChild(i + 1).gameObject.GetComponent<Renderer>().material.SetColor("_Tint", new Color(0f, 0f, 0f, StarsAlpha[i]));
						}
						CHECK_VISIT = false;
						for (int i = 0; i < transform.childCount; i++)
						{
							if (transform.GetChild(i).GetComponent<Gates>() != null)
							{
								transform.GetChild(i).GetComponent<Gates>().Opened = true;
							}
							if (transform.GetChild(i).GetComponent<ParticleSystem>() != null)
							{
								transform.GetChild(i).GetComponent<ParticleSystem>().enableEmission = true;
							}
						}
					}
				}
				// The direction becomes a fraction of a full turn and then one of 16 sectors; for
				// example 0.5 gives 8, and 0.97 rounds to 16, which wraps to sector 0.
				float angle = H_math.GetAngle2D(T_Core.MyShip.transform.position.x, T_Core.MyShip.transform.position.z, transform.position.x, transform.position.z) + H_math.PI;
				angle /= H_math.PI2;
				if (angle < 0f)
				{
					angle += 1f;
				}
				if (angle < 0f)
				{
					angle += 1f;
				}
				int star = Mathf.RoundToInt(angle * 16f);
				if (star >= 16)
				{
					star = 0;
				}
				// The chosen star targets 1.4, and its two neighbours, wrapping between 15 and 0,
				// get 0.22 unless they are already targeted at 1 or more.
				StarsTargetAlpha[star] = 1.4f;
				if (star - 1 == -1)
				{
					if (StarsTargetAlpha[15] < 1f)
					{
						StarsTargetAlpha[15] = 0.22f;
					}
				}
				else if (StarsTargetAlpha[star - 1] < 1f)
				{
					StarsTargetAlpha[star - 1] = 0.22f;
				}
				if (star + 1 == 16)
				{
					if (StarsTargetAlpha[0] < 1f)
					{
						StarsTargetAlpha[0] = 0.22f;
					}
				}
				else if (StarsTargetAlpha[star + 1] < 1f)
				{
					StarsTargetAlpha[star + 1] = 0.22f;
				}
			}
			// A tick that spawned ships while no goals were counted also moves the event forward.
			if (!hadGoals && spawned)
			{
				MyEvent.Answer_FORVARD = true;
			}
			// Goals that were open at the start of the tick and are now all met finish the step.
			if (hadGoals && !CHECK_KILL && !CHECK_VISIT)
			{
				ANY_MICRO_EVENT = false;
				MyEvent.Answer_FORVARD = true;
				// With the fight UI hidden and no colossus attack, the player's ship is brought to
				// a stop and this event point is disabled.
				if (!NEW_UI_aditional.singletne.UI_fight.activeSelf && ColossusAttack.AttackCount == 0)
				{
					NewControlling.singletone.Set_spd_Icon(0);
					T_Core.MyShip.Ship_CurrentSpeed = 0.6f;
					T_Core.MyShip.Ship_TargetSpeed = 0f;
					Events.Singletone.NEW_DisablingEnablingEventsPoint(MyEvent, false, false);
				}
			}
		}
		// Runs every frame: each star's alpha fades toward its target at rate 0.5 through
		// H_math.Fade, and a star is shown only while its alpha is above 0.
		if (CHECK_VISIT)
		{
			for (int i = 0; i < 16; i++)
			{
				H_math.Fade(ref StarsAlpha[i], StarsTargetAlpha[i], 0.5f);
				Events.Singletone.StarsTransfor.GetChild(i + 1).gameObject.SetActive(StarsAlpha[i] > 0f);
				Events.Singletone.StarsTransfor.GetChild(i + 1).gameObject.GetComponent<Renderer>().material.SetColor("_Tint", new Color(0f, 0f, 0f, StarsAlpha[i]));
			}
		}
	}
}
