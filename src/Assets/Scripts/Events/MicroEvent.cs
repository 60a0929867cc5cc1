using System;
using UnityEngine;

public class MicroEvent : MonoBehaviour
{
	private bool CHECK_VISIT;

	private bool CHECK_KILL;

	private GameObject MyCircle;

	public NewEvent MyEvent;

	public int MyCMDindex = -1;

	private float UpdateStars = 3f;

	private float[] StarsAlpha = new float[16];

	private float[] StarsTargetAlpha = new float[16];

	public Ship[] ReqToKill = new Ship[0];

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
		passedQwest = (MyCMDindex != MyEvent.EXE.Get());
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
			if (transform.GetChild(i).GetComponent<Ship>() != null)
			{
				int num = ReqToKill.Length;
				Array.Resize(ref ReqToKill, num + 1);
				ReqToKill[num] = transform.GetChild(i).GetComponent<Ship>();
				if (passedQwest || !EnabledQuest)
				{
					if (ReqToKill[num].MyShootPoints.childCount <= 1)
					{
						transform.GetChild(i).gameObject.SetActive(false);
					}
					if (ReqToKill[num].IsTower)
					{
						ReqToKill[num].MyMarker.transform.GetChild(7).gameObject.SetActive(false);
					}
				}
				else
				{
					CHECK_KILL = true;
					ReqToKill[num].IsQwest = true;
					if (ReqToKill[num].IsTower)
					{
						ReqToKill[num].MyMarker.transform.GetChild(7).gameObject.SetActive(true);
					}
					ReqToKill[num].MyMarker.gameObject.SetActive(true);
					ReqToKill[num].SetFlag(MyEvent.SCR[MyEvent.EXE.Get()].param_int[1], false);
					ReqToKill[num].SetFlag(MyEvent.SCR[MyEvent.EXE.Get()].param_int[1] + 100, true);
				}
			}
			else if (transform.GetChild(i).name == "UNICORN(Clone)")
			{
				int num2 = ReqToKill.Length;
				Array.Resize(ref ReqToKill, num2 + 1);
				ReqToKill[num2] = transform.GetChild(i).GetChild(3).GetComponent<Ship>();
				if (passedQwest || !EnabledQuest)
				{
					if (ReqToKill[num2].MyShootPoints.childCount <= 1)
					{
						transform.GetChild(i).gameObject.SetActive(false);
					}
					if (ReqToKill[num2].IsTower)
					{
						ReqToKill[num2].MyMarker.transform.GetChild(7).gameObject.SetActive(false);
					}
				}
				else
				{
					CHECK_KILL = true;
					ReqToKill[num2].IsQwest = true;
					if (ReqToKill[num2].IsTower)
					{
						ReqToKill[num2].MyMarker.transform.GetChild(7).gameObject.SetActive(true);
					}
					ReqToKill[num2].MyMarker.gameObject.SetActive(true);
					ReqToKill[num2].SetFlag(MyEvent.SCR[MyEvent.EXE.Get()].param_int[1], false);
					ReqToKill[num2].SetFlag(MyEvent.SCR[MyEvent.EXE.Get()].param_int[1] + 100, true);
				}
			}
		}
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
		if (NewGlobalMap.MapShowed)
		{
			return;
		}
		if (NewGlobalMap.MapTargetShowed)
		{
			return;
		}
		UpdateStars += Time.deltaTime;
		bool flag = false;
		if (UpdateStars >= 1.1f)
		{
			passedQwest = (MyCMDindex != MyEvent.EXE.Get());
			EnabledQuest = (MyEvent.ENABLE.Get() == 1);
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
			if (!passedQwest && EnabledQuest)
			{
				for (int j = 0; j < transform.childCount; j++)
				{
					ShipSpoun component = transform.GetChild(j).GetComponent<ShipSpoun>();
					if (component != null && !component.AlreadySpouned)
					{
						float distance = H_math.FindDistance2D_opt(new Vector2(T_Core.MyShip.transform.position.x, T_Core.MyShip.transform.position.z), new Vector2(transform.GetChild(j).position.x, transform.GetChild(j).position.z));
						if (distance < 1500f)
						{
							ShipParams shipParams = null;
							for (int k = 0; k < ShipListLoader.SingletoneEnemy.transform.childCount; k++)
							{
								if (ShipListLoader.SingletoneEnemy.transform.GetChild(k).GetComponent<ShipParams>().ID == component.ShipID)
								{
									shipParams = ShipListLoader.SingletoneEnemy.transform.GetChild(k).GetComponent<ShipParams>();
									break;
								}
							}
							if (shipParams != null)
							{
								float aggro = 0f;
								if (!component.Allay)
								{
									aggro = 0.6f;
								}
								T_Core.MySelf.InitShipAsPlayer(shipParams, 0, shipParams.Fraction, transform.GetChild(j).position.x, transform.GetChild(j).position.z, transform.GetChild(j).rotation.eulerAngles.y, false, true, aggro, !component.Allay, !component.Allay, null);
								if (!component.Allay)
								{
									int num = ReqToKill.Length;
									Array.Resize(ref ReqToKill, num + 1);
									ReqToKill[num] = T_Core.LastSpounedShip;
								}
								flag = true;
								component.AlreadySpouned = true;
							}
						}
					}
				}
				if (flag)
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
			bool flag2 = (CHECK_KILL || CHECK_VISIT) && ColossusAttack.AttackCount <= 0;
			if (CHECK_KILL)
			{
				ANY_MICRO_EVENT = true;
				bool flag3 = false;
				for (int l = 0; l < ReqToKill.Length; l++)
				{
					if (ReqToKill[l] != null && !ReqToKill[l].DEFEATED)
					{
						flag3 = true;
					}
				}
				if (!flag3)
				{
					CHECK_KILL = false;
				}
			}
			if (CHECK_VISIT)
			{
				ANY_MICRO_EVENT = true;
				for (int m = 0; m < 16; m++)
				{
					StarsTargetAlpha[m] = 0f;
				}
				if (!CHECK_KILL && NewControlling.EnemyInAGR == null && ColossusAttack.AttackCount <= 0)
				{
					float distance2 = H_math.FindDistance2D_opt(new Vector2(T_Core.MyShip.transform.position.x, T_Core.MyShip.transform.position.z), new Vector2(transform.position.x, transform.position.z));
					if (distance2 < 2f)
					{
						UnityEngine.Object.Destroy(MyCircle);
						for (int n = 0; n < 16; n++)
						{
							StarsAlpha[n] = (StarsTargetAlpha[n] = 0f);
							Events.Singletone.StarsTransfor.GetChild(n + 1).gameObject.SetActive(StarsAlpha[n] > 0f);
							Events.Singletone.StarsTransfor.GetChild(n + 1).gameObject.GetComponent<Renderer>().material.SetColor("_Tint", new Color(0f, 0f, 0f, StarsAlpha[n]));
						}
						CHECK_VISIT = false;
						for (int num2 = 0; num2 < transform.childCount; num2++)
						{
							if (transform.GetChild(num2).GetComponent<Gates>() != null)
							{
								transform.GetChild(num2).GetComponent<Gates>().Opened = true;
							}
							if (transform.GetChild(num2).GetComponent<ParticleSystem>() != null)
							{
								transform.GetChild(num2).GetComponent<ParticleSystem>().enableEmission = true;
							}
						}
					}
				}
				float num3 = H_math.GetAngle2D(T_Core.MyShip.transform.position.x, T_Core.MyShip.transform.position.z, transform.position.x, transform.position.z) + H_math.PI;
				num3 /= H_math.PI2;
				if (num3 < 0f)
				{
					num3 += 1f;
				}
				if (num3 < 0f)
				{
					num3 += 1f;
				}
				int num4 = Mathf.RoundToInt(num3 * 16f);
				if (num4 >= 16)
				{
					num4 = 0;
				}
				StarsTargetAlpha[num4] = 1.4f;
				if (num4 - 1 == -1)
				{
					if (StarsTargetAlpha[15] < 1f)
					{
						StarsTargetAlpha[15] = 0.22f;
					}
				}
				else if (StarsTargetAlpha[num4 - 1] < 1f)
				{
					StarsTargetAlpha[num4 - 1] = 0.22f;
				}
				if (num4 + 1 == 16)
				{
					if (StarsTargetAlpha[0] < 1f)
					{
						StarsTargetAlpha[0] = 0.22f;
					}
				}
				else if (StarsTargetAlpha[num4 + 1] < 1f)
				{
					StarsTargetAlpha[num4 + 1] = 0.22f;
				}
			}
			if (!flag2 && flag)
			{
				MyEvent.Answer_FORVARD = true;
			}
			if (flag2 && !CHECK_KILL && !CHECK_VISIT)
			{
				ANY_MICRO_EVENT = false;
				MyEvent.Answer_FORVARD = true;
				if (!NEW_UI_aditional.singletne.UI_fight.activeSelf && ColossusAttack.AttackCount == 0)
				{
					NewControlling.singletone.Set_spd_Icon(0);
					T_Core.MyShip.Ship_CurrentSpeed = 0.6f;
					T_Core.MyShip.Ship_TargetSpeed = 0f;
					Events.Singletone.NEW_DisablingEnablingEventsPoint(MyEvent, false, false);
				}
			}
		}
		if (CHECK_VISIT)
		{
			for (int num5 = 0; num5 < 16; num5++)
			{
				H_math.Fade(ref StarsAlpha[num5], StarsTargetAlpha[num5], 0.5f);
				Events.Singletone.StarsTransfor.GetChild(num5 + 1).gameObject.SetActive(StarsAlpha[num5] > 0f);
				Events.Singletone.StarsTransfor.GetChild(num5 + 1).gameObject.GetComponent<Renderer>().material.SetColor("_Tint", new Color(0f, 0f, 0f, StarsAlpha[num5]));
			}
		}
	}
}
