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
		MicroEvent.ANY_MICRO_EVENT = false;
	}

	private void Start()
	{
		this.EnabledQuest = this.MyEvent.ENABLE.Get() == 1;
		this.passedQwest = (this.MyCMDindex != this.MyEvent.EXE.Get());
		this.wasPassedQwest = !this.passedQwest;
		for (int i = 0; i < base.transform.childCount; i++)
		{
			if (base.transform.GetChild(i).name == "StarsTarget(Clone)")
			{
				this.MyCircle = base.transform.GetChild(i).gameObject;
				if (this.passedQwest || !this.EnabledQuest)
				{
					base.transform.GetChild(i).gameObject.SetActive(false);
				}
				else
				{
					this.CHECK_VISIT = true;
				}
			}
			if (this.passedQwest && this.MyCMDindex < this.MyEvent.EXE.Get())
			{
				if (base.transform.GetChild(i).GetComponent<Gates>() != null)
				{
					base.transform.GetChild(i).GetComponent<Gates>().Opened = true;
				}
				if (base.transform.GetChild(i).GetComponent<ParticleSystem>() != null)
				{
					base.transform.GetChild(i).GetComponent<ParticleSystem>().enableEmission = true;
				}
			}
			if (base.transform.GetChild(i).GetComponent<Ship>() != null)
			{
				int num = this.ReqToKill.Length;
				Array.Resize<Ship>(ref this.ReqToKill, num + 1);
				this.ReqToKill[num] = base.transform.GetChild(i).GetComponent<Ship>();
				if (this.passedQwest || !this.EnabledQuest)
				{
					if (this.ReqToKill[num].MyShootPoints.childCount <= 1)
					{
						base.transform.GetChild(i).gameObject.SetActive(false);
					}
					if (this.ReqToKill[num].IsTower)
					{
						this.ReqToKill[num].MyMarker.transform.GetChild(7).gameObject.SetActive(false);
					}
				}
				else
				{
					this.CHECK_KILL = true;
					this.ReqToKill[num].IsQwest = true;
					if (this.ReqToKill[num].IsTower)
					{
						this.ReqToKill[num].MyMarker.transform.GetChild(7).gameObject.SetActive(true);
					}
					this.ReqToKill[num].MyMarker.gameObject.SetActive(true);
					this.ReqToKill[num].SetFlag(this.MyEvent.SCR[this.MyEvent.EXE.Get()].param_int[1], false);
					this.ReqToKill[num].SetFlag(this.MyEvent.SCR[this.MyEvent.EXE.Get()].param_int[1] + 100, true);
				}
			}
			else if (base.transform.GetChild(i).name == "UNICORN(Clone)")
			{
				int num2 = this.ReqToKill.Length;
				Array.Resize<Ship>(ref this.ReqToKill, num2 + 1);
				this.ReqToKill[num2] = base.transform.GetChild(i).GetChild(3).GetComponent<Ship>();
				if (this.passedQwest || !this.EnabledQuest)
				{
					if (this.ReqToKill[num2].MyShootPoints.childCount <= 1)
					{
						base.transform.GetChild(i).gameObject.SetActive(false);
					}
					if (this.ReqToKill[num2].IsTower)
					{
						this.ReqToKill[num2].MyMarker.transform.GetChild(7).gameObject.SetActive(false);
					}
				}
				else
				{
					this.CHECK_KILL = true;
					this.ReqToKill[num2].IsQwest = true;
					if (this.ReqToKill[num2].IsTower)
					{
						this.ReqToKill[num2].MyMarker.transform.GetChild(7).gameObject.SetActive(true);
					}
					this.ReqToKill[num2].MyMarker.gameObject.SetActive(true);
					this.ReqToKill[num2].SetFlag(this.MyEvent.SCR[this.MyEvent.EXE.Get()].param_int[1], false);
					this.ReqToKill[num2].SetFlag(this.MyEvent.SCR[this.MyEvent.EXE.Get()].param_int[1] + 100, true);
				}
			}
		}
		if (this.CHECK_KILL)
		{
			T_Core.MyShip.FindNearesShip(false, 1800f, false, true);
			NewControlling.EnemyInVISION = T_Core.MyShip.NearestEnemyShip;
			T_Core.MyShip.FindNearesShip(true, 400f, false, true);
			NewControlling.EnemyInAGR = T_Core.MyShip.NearestEnemyShip;
		}
		if (!this.passedQwest && this.EnabledQuest && (this.CHECK_VISIT || this.CHECK_KILL))
		{
			MicroEvent.ANY_MICRO_EVENT = true;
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
		this.UpdateStars += Time.deltaTime;
		bool flag = false;
		if (this.UpdateStars >= 1.1f)
		{
			this.passedQwest = (this.MyCMDindex != this.MyEvent.EXE.Get());
			this.EnabledQuest = (this.MyEvent.ENABLE.Get() == 1);
			if (this.passedQwest != this.wasPassedQwest && !this.passedQwest)
			{
				if (this.EnabledQuest)
				{
					if (this.MyCircle != null)
					{
						this.MyCircle.SetActive(true);
						this.CHECK_VISIT = true;
					}
					if (this.ReqToKill.Length > 0)
					{
						this.CHECK_KILL = true;
						for (int i = 0; i < this.ReqToKill.Length; i++)
						{
							if (this.ReqToKill[i].ParamsLink.ID == "SYS_unicorn")
							{
								this.ReqToKill[i].gameObject.SetActive(true);
								this.ReqToKill[i].transform.parent.gameObject.SetActive(true);
							}
							else
							{
								this.ReqToKill[i].gameObject.SetActive(true);
							}
							this.ReqToKill[i].IsQwest = true;
							if (this.ReqToKill[i].IsTower)
							{
								this.ReqToKill[i].MyMarker.transform.GetChild(7).gameObject.SetActive(true);
							}
							if (this.ReqToKill[i].MyMarker != null)
							{
								this.ReqToKill[i].MyMarker.gameObject.SetActive(true);
							}
							if (this.ReqToKill[i].IsTower)
							{
								this.ReqToKill[i].SetFlag(this.MyEvent.SCR[this.MyEvent.EXE.Get()].param_int[1], false);
								this.ReqToKill[i].SetFlag(this.MyEvent.SCR[this.MyEvent.EXE.Get()].param_int[1] + 100, true);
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
			if (!this.passedQwest && this.EnabledQuest)
			{
				for (int j = 0; j < base.transform.childCount; j++)
				{
					ShipSpoun component = base.transform.GetChild(j).GetComponent<ShipSpoun>();
					if (!(component == null) && !component.AlreadySpouned)
					{
						float distance = H_math.FindDistance2D_opt(new Vector2(T_Core.MyShip.transform.position.x, T_Core.MyShip.transform.position.z), new Vector2(base.transform.GetChild(j).position.x, base.transform.GetChild(j).position.z));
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
								T_Core.MySelf.InitShipAsPlayer(shipParams, 0, shipParams.Fraction, base.transform.GetChild(j).position.x, base.transform.GetChild(j).position.z, base.transform.GetChild(j).rotation.eulerAngles.y, false, true, aggro, !component.Allay, !component.Allay, null);
								if (!component.Allay)
								{
									int num = this.ReqToKill.Length;
									Array.Resize<Ship>(ref this.ReqToKill, num + 1);
									this.ReqToKill[num] = T_Core.LastSpounedShip;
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
			this.wasPassedQwest = this.passedQwest;
			this.UpdateStars = 0f;
			bool flag2 = (this.CHECK_KILL || this.CHECK_VISIT) && ColossusAttack.AttackCount <= 0;
			if (this.CHECK_KILL)
			{
				MicroEvent.ANY_MICRO_EVENT = true;
				bool flag3 = false;
				for (int l = 0; l < this.ReqToKill.Length; l++)
				{
					if (this.ReqToKill[l] != null && !this.ReqToKill[l].DEFEATED)
					{
						flag3 = true;
					}
				}
				if (!flag3)
				{
					this.CHECK_KILL = false;
				}
			}
			if (this.CHECK_VISIT)
			{
				MicroEvent.ANY_MICRO_EVENT = true;
				for (int m = 0; m < 16; m++)
				{
					this.StarsTargetAlpha[m] = 0f;
				}
				if (!this.CHECK_KILL && NewControlling.EnemyInAGR == null && ColossusAttack.AttackCount <= 0)
				{
					float distance2 = H_math.FindDistance2D_opt(new Vector2(T_Core.MyShip.transform.position.x, T_Core.MyShip.transform.position.z), new Vector2(base.transform.position.x, base.transform.position.z));
					if (distance2 < 2f)
					{
						UnityEngine.Object.Destroy(this.MyCircle);
						for (int n = 0; n < 16; n++)
						{
							this.StarsAlpha[n] = (this.StarsTargetAlpha[n] = 0f);
							Events.Singletone.StarsTransfor.GetChild(n + 1).gameObject.SetActive(this.StarsAlpha[n] > 0f);
							Events.Singletone.StarsTransfor.GetChild(n + 1).gameObject.GetComponent<Renderer>().material.SetColor("_Tint", new Color(0f, 0f, 0f, this.StarsAlpha[n]));
						}
						this.CHECK_VISIT = false;
						for (int num2 = 0; num2 < base.transform.childCount; num2++)
						{
							if (base.transform.GetChild(num2).GetComponent<Gates>() != null)
							{
								base.transform.GetChild(num2).GetComponent<Gates>().Opened = true;
							}
							if (base.transform.GetChild(num2).GetComponent<ParticleSystem>() != null)
							{
								base.transform.GetChild(num2).GetComponent<ParticleSystem>().enableEmission = true;
							}
						}
					}
				}
				float num3 = H_math.GetAngle2D(T_Core.MyShip.transform.position.x, T_Core.MyShip.transform.position.z, base.transform.position.x, base.transform.position.z) + H_math.PI;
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
				this.StarsTargetAlpha[num4] = 1.4f;
				if (num4 - 1 == -1)
				{
					if (this.StarsTargetAlpha[15] < 1f)
					{
						this.StarsTargetAlpha[15] = 0.22f;
					}
				}
				else if (this.StarsTargetAlpha[num4 - 1] < 1f)
				{
					this.StarsTargetAlpha[num4 - 1] = 0.22f;
				}
				if (num4 + 1 == 16)
				{
					if (this.StarsTargetAlpha[0] < 1f)
					{
						this.StarsTargetAlpha[0] = 0.22f;
					}
				}
				else if (this.StarsTargetAlpha[num4 + 1] < 1f)
				{
					this.StarsTargetAlpha[num4 + 1] = 0.22f;
				}
			}
			if (!flag2 && flag)
			{
				this.MyEvent.Answer_FORVARD = true;
			}
			if (flag2 && !this.CHECK_KILL && !this.CHECK_VISIT)
			{
				MicroEvent.ANY_MICRO_EVENT = false;
				this.MyEvent.Answer_FORVARD = true;
				if (!NEW_UI_aditional.singletne.UI_fight.activeSelf && ColossusAttack.AttackCount == 0)
				{
					NewControlling.singletone.Set_spd_Icon(0);
					T_Core.MyShip.Ship_CurrentSpeed = 0.6f;
					T_Core.MyShip.Ship_TargetSpeed = 0f;
					Events.Singletone.NEW_DisablingEnablingEventsPoint(this.MyEvent, false, false);
				}
			}
		}
		if (this.CHECK_VISIT)
		{
			for (int num5 = 0; num5 < 16; num5++)
			{
				H_math.Fade(ref this.StarsAlpha[num5], this.StarsTargetAlpha[num5], 0.5f);
				Events.Singletone.StarsTransfor.GetChild(num5 + 1).gameObject.SetActive(this.StarsAlpha[num5] > 0f);
				Events.Singletone.StarsTransfor.GetChild(num5 + 1).gameObject.GetComponent<Renderer>().material.SetColor("_Tint", new Color(0f, 0f, 0f, this.StarsAlpha[num5]));
			}
		}
	}
}
