/*
 * Runs the step scripts that drive quests, map markers and random sea fights, and animates the
 * three-slot fight bar, weather, light and sky. Each NewEvent holds an SCR step array and an EXE
 * cursor. NEW_DisablingEnablingEventsPoint moves that cursor: it sends WAIT steps to CheckWait, IF
 * steps to PassIF and DO steps to Do_it, then advances, rewinds or finishes the event from their
 * answers. A fight step spawns ships near the player, queues their spawn data in the init_*
 * arrays, or offers a fight bar whose buttons later call FightBarAct or FightBarActAuto. Update
 * animates the bars and uses RequestEscape to resume the script once a spawned fight ends. The
 * static SetWeather blends water, fog, rain, wind, light colours and skybox, reaching scene
 * objects through the Singletone instance set in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Runtime.InteropServices;

public class Events : MonoBehaviour
{
	#region NEW EVENTS VARS

	/// <summary>
	/// Multiplier on wave speed and water-mesh height in SetWeather. It eases toward 1 at sea, 0.33
	/// in town and 0.5 under boarding, and sinks to 0.05 while HighWATER is being switched.
	/// </summary>
	public static float WaterChanger = 1f;
	/// <summary>
	/// Percent chances passed to GetWeatherByDay. The Init pair is rolled once in Awake and the
	/// HourPass values on each SetWeather(true). The Net value replaces the rain chance while in a
	/// Photon room with the map closed.
	/// </summary>
	private const float RainInitChance = 80;
	private const float RainHourPassChance = 50;
	private const float RainHourPassNetChance = 60;
	private const float WindInitChance = 60;
	private const float WindHourPassChance = 60;
	/// <summary>
	/// Factor applied to those chances between DayProc 9 and 18, so an hourly rain chance of 50
	/// becomes 25 by day.
	/// </summary>
	private const float WeatherChancesDayCoef = 0.5f;

	/// <summary>
	/// Last filled slot in the init_* arrays. It starts at -1 so the first queued ship lands in
	/// slot 0, and this class only ever increments it.
	/// </summary>
	public static int init_count = -1;
	public static float EnemyAgressiveArea_SQR = 120f;

	public static int FortRespounMinDays = 15;
	public static int FortRespounMaxDays = 20;

	public static float InTown_serv_OFFER = 1;
	public static int InTown_SAVEINDEX = -1;
	public static int InTownFortFraction = -1;
	public static int ShowText_EXE = -1;
	public static int Town_EXE = -1;
	public static float wasStarsAlpha = -0.1f;

	public Color skipEnem1;
	public Color skipEnem2;
	public Color skipEnem3;
	public Color skipAllay1;
	public Color skipAllay2;
	public Color skipAllay3;

	/// <summary>
	/// Escape-tracking state read in Update. A manual fight sets it to 1, Update moves it to 2 once
	/// an enemy is in aggro, and back to 0 after that enemy is gone and the script has been
	/// resumed.
	/// </summary>
	public static int RequestEscape = 0;

	public static bool HighWATER;
	public static bool TargHightWATER;

	/// <summary>
	/// Number of fight bars counted as shown. Update decrements it as bars slide out and keeps the
	/// dark shadow up on the map while it is above zero.
	/// </summary>
	public static int FightBAR_cnt = 0;
	public Image FightBAR_shadow;
	public static float FightBAR_shadowAlpha = 0;
	/// <summary>
	/// Every FightBAR_* array is indexed by slot 0 to 2, one entry per fight offered on the world
	/// map.
	/// </summary>
	public GameObject[] FightBAR;
	public RectTransform[] FightBAR_rect;
	public Image[] FightBAR_skip1;
	public float[] FightBAR_skipSpeed;
	public float[] FightBAR_skipValue;
	public Image[] FightBAR_skip2;
	public Image[] FightBAR_skip3;
	public GameObject[] FightBAR_auto;
	public Image[] FightBAR_f1;
	public Text[] FightBAR_title;
	public Image[] FightBAR_f2;
	public Image[] FightBAR_icon;
	public NewEvent[] FightBar_event;

	/// <summary>
	/// Per-slot callbacks stored when a bar is offered: the manual one stops map time and spawns
	/// the fight, the auto one resolves it at once without spawning ships.
	/// </summary>
	public H_Core.H_delegate[] FightBAR_Delegate = new H_Core.H_delegate[3];
	public H_Core.H_delegate[] FightBAR_DelegateAuto = new H_Core.H_delegate[3];
	/// <summary>
	/// Event whose spawned fight is under way. Update answers it forward and re-runs its script
	/// when the escape check finishes.
	/// </summary>
	public static NewEvent FightBarEventCurrent;
	/// <summary>
	/// Vertical (appear) and horizontal (slide) bar positions, current and target. Update eases
	/// current toward target; -145 is off-screen, 50 is fully shown, and slots sit at multiples of
	/// 103 sideways.
	/// </summary>
	public float[] FightBAR_appearCURR;
	public float[] FightBAR_appearTARG;
	public float[] FightBAR_slide_CURR;
	public float[] FightBAR_slide_TARG;

	/// <summary>
	/// Spawn queue filled by the manual fight delegate when the world map was closed. Slots 0 to
	/// init_count hold the quest flag, team-change flag, fraction code, heading, map position, ship
	/// params and loot of each ship.
	/// </summary>
	public NewEvent initEventThis;
	public bool[] init_as_quest;
	public bool[] init_as_questChangeTeam;
	public int[] init_frac;
	public float[] init_angle;
	public Vector2[] init_coord;
	public ShipParams[] init_param;
	public Loot[] init_loot;

	/// <summary>
	/// Blocks fight steps while above 0.1; Update fades it to 0 whenever neither the fight UI nor
	/// the boarding result is shown.
	/// </summary>
	public static float LockFightInOpenWorld;
	public static bool State_Have_EnterEvent_Highlight;

	/// <summary>
	/// Hourly palettes that SetWeather blends from the previous hour's entry to the current one,
	/// indexed 0 to 23.
	/// </summary>
	public Color[] HoursColor_Light;
	public Color[] HoursColor_HAZE;
	public Color[] HoursColor_Fog;
	public Color[] HoursColor_Shadow;
	public SpriteRenderer Haze1;
	public SpriteRenderer Haze2;

	public NewEvent[] NewEventsList;
	/// <summary>
	/// Set in Awake; static methods and captured delegates reach the scene objects of this
	/// component through it.
	/// </summary>
	public static Events Singletone;
	public Sprite[] EventsIcons;

	public static bool InTown;
	public static bool InTown_serv_repair;
	public static bool InTown_serv_reconfig;
	public static bool InTown_serv_storage;
	public static bool InTown_serv_market;
	public static bool InTown_serv_tabern;
	public static bool InFortBatllt;
	public static Tovar[] InTown_sale_list;
	public static NewEvent ShowText_Event;
	public static NewEvent Town_Event;

	/// <summary>
	/// Lets only one fight step launch per pass of NEW_DisablingEnablingEventsPoint, which clears
	/// it at the start of every pass.
	/// </summary>
	private bool DoneOneFightPerCheck;

	/// <summary>
	/// Manual button of fight-bar slot index. Every bar is sent off-screen and made non-interactive
	/// before the stored delegate runs, so the other offers are dropped as well. An open config
	/// panel is closed first through its back call.
	/// </summary>
	public void FightBarAct(int index)
	{
		if (ConfigPanel.Singleton.BackBtn.activeSelf)
        {
			ConfigPanel.Singleton.Call_BACK();
        }

		FightBAR_icon[0].GetComponent<Button>().interactable = false;
		FightBAR_auto[0].SetActive(false);
		FightBAR_appearTARG[0] = -145;
		FightBAR_icon[1].GetComponent<Button>().interactable = false;
		FightBAR_auto[1].SetActive(false);
		FightBAR_appearTARG[1] = -145;
		FightBAR_icon[2].GetComponent<Button>().interactable = false;
		FightBAR_auto[2].SetActive(false);
		FightBAR_appearTARG[2] = -145;
		FightBAR_cnt = 0;

		if (Singletone.FightBAR_Delegate[index] != null)
        {
			Singletone.FightBAR_Delegate[index].Invoke();
        }
	}

	/// <summary>
	/// Auto-resolve button of slot index. If the player ship has the reload debuff, only an alert
	/// is raised and the bars stay up. Otherwise the bars are cleared as in FightBarAct and the
	/// stored auto delegate resolves the fight.
	/// </summary>
	public void FightBarActAuto(int index)
	{
		if (T_Core.MyShip.debuf_C_reload)
        {
			InfoBarMobile.Instance.AlertAF = 0.1f;
		}
        else
        {
			FightBAR_icon[0].GetComponent<Button>().interactable = false;
			FightBAR_auto[0].SetActive(false);
			FightBAR_appearTARG[0] = -145;
			FightBAR_icon[1].GetComponent<Button>().interactable = false;
			FightBAR_auto[1].SetActive(false);
			FightBAR_appearTARG[1] = -145;
			FightBAR_icon[2].GetComponent<Button>().interactable = false;
			FightBAR_auto[2].SetActive(false);
			FightBAR_appearTARG[2] = -145;
			FightBAR_cnt = 0;

			Singletone.FightBAR_DelegateAuto[index].Invoke();
		}
	}

	/// <summary>
	/// Handles an event parked on WAIT step ex with command itcmd; NEW_DisablingEnablingEventsPoint
	/// calls it when no answer is pending. Marker commands show the step's visual only on the map
	/// whose number is in param_int[0]. The text command opens the result window, and the ship
	/// command can start a fight. CanExecuteFight gates fights, and Allowdecline is passed on to
	/// the text window.
	/// </summary>
	public void CheckWait(NewEvent eve, int ex, int itcmd, bool CanExecuteFight, bool Allowdecline)
	{
		switch (itcmd)
		{
			#region cmd78 ATTACK

			// On the step's own map, earlier steps' visuals are hidden so only the current marker
			// shows, obeying ShowOnMap. On any other map this visual is hidden.
			case 78:
				if (eve.SCR[ex].param_int[0] == NewGlobalMap.CurrentMapNumber)
				{
					if (eve.SCR[ex].visualComponent != null)
					{
						for (int i = ex - 1; i >= 0; i--)
						{
							if (eve.SCR[i].visualComponent != null)
							{
								eve.SCR[i].visualComponent.SetActive(false);
							}
						}

						eve.SCR[ex].visualComponent.SetActive(eve.ShowOnMap);
					}
				}
				else
				{
					if (eve.SCR[ex].visualComponent != null)
					{
						eve.SCR[ex].visualComponent.SetActive(false);
					}
				}
				break;

			#endregion

			#region cmd34 TOWN POINT

			case 34:
				if (eve.SCR[ex].param_int[0] == NewGlobalMap.CurrentMapNumber)
				{
					if (eve.SCR[ex].visualComponent != null)
					{
						for (int i = ex - 1; i >= 0; i--)
						{
							if (eve.SCR[i].visualComponent != null)
							{
								eve.SCR[i].visualComponent.SetActive(false);
							}
						}

						eve.SCR[ex].visualComponent.SetActive(eve.ShowOnMap);
						// Re-evaluates only this event's quest and legend badges once its marker
						// is shown.
						Refresh_small_icons(eve);
					}
				}
				else
				{
					if (eve.SCR[ex].visualComponent != null)
					{
						eve.SCR[ex].visualComponent.SetActive(false);
					}
				}
				break;
			#endregion

			#region cmd9 SHOW TEXT -----------------------------------------

			// Opens the text window only if it is closed, no other text event is pending and the
			// tutorial is off. ShowText_Event and ShowText_EXE record which step the window
			// belongs to. The -164 offset is used in town with the map closed.
			case 9:
				if (!M_Event_ResultWin.singletone.MySelf.activeSelf && ShowText_Event == null && !TUT.TUT_enabled)
				{
					ShowText_Event = eve;
					ShowText_EXE = ex;
					float OffSet = 0;
					if (InTown && !NewGlobalMap.MapShowed)
                    {
						OffSet = -164;
                    }
					M_Event_ResultWin.singletone.SHOW_TEXT_WIN(OffSet, Allowdecline);
					// In town with the map closed, the NPC animation is shown and the camera
					// switches to the NPC view.
					if (InTown && !NewGlobalMap.MapShowed && PirateAnimation.singletone != null)
                    {
						PirateAnimation.singletone.gameObject.SetActive(true);
						H_camera.ChangeCamera("CameraNPC");
					}

					// AI ships whose FracIndex is 100 or more, towers excepted, are destroyed when
					// the text opens.
					foreach (GameObject go in Ship.ShipsArray)
					{
						Ship shp = go.GetComponent<Ship>();
						if (shp.is_AI && shp.FracIndex >= 100 && !shp.IsTower)
						{
							Destroy(go);
						}
					}
				}
				break;

			#endregion

			#region cmd321 BARREL -----------------------------------

			case 321:
				if (eve.SCR[ex].param_int[0] == NewGlobalMap.CurrentMapNumber)
				{
					if (eve.SCR[ex].visualComponent != null)
					{
						for (int i = ex - 1; i >= 0; i--)
						{
							if (eve.SCR[i].visualComponent != null)
							{
								eve.SCR[i].visualComponent.SetActive(false);
							}
						}

						eve.SCR[ex].visualComponent.SetActive(eve.ShowOnMap);
						Refresh_small_icons(eve);
					}
				}
				else
				{
					if (eve.SCR[ex].visualComponent != null)
					{
						eve.SCR[ex].visualComponent.SetActive(false);
					}
				}
				break;
			#endregion

			#region cmd77 SHIP ARROW --------------------------------

			// Ship step: the marker part works as in the other marker commands, then the proximity
			// test and fight logic below run.
			case 77:
				if (eve.SCR[ex].param_int[0] == NewGlobalMap.CurrentMapNumber)
				{
					if (eve.SCR[ex].visualComponent != null)
					{
						for (int i = ex - 1; i >= 0; i--)
						{
							if (eve.SCR[i].visualComponent != null)
							{
								eve.SCR[i].visualComponent.SetActive(false);
							}
						}

						eve.SCR[ex].visualComponent.SetActive(eve.ShowOnMap);
						Refresh_small_icons(eve);
					}
				}
				else
				{
					if (eve.SCR[ex].visualComponent != null)
					{
						eve.SCR[ex].visualComponent.SetActive(false);
					}
				}

				// With a visual present, the fight requires a closed map, the step's map, and the
				// player ship within 0.21 map units of param_flo[0] and param_flo[1] on both axes.
				// World x and z are converted by adding OFFSET and dividing by SCALE_COORD.
				// Breaking here leaves the marker shown without a fight.
				if (eve.SCR[ex].visualComponent != null)//is off ship arrow
				{
					if (NewGlobalMap.MapShowed || eve.SCR[ex].param_int[0] != NewGlobalMap.CurrentMapNumber)
					{
						break;
					}
					if (!(Mathf.Abs((T_Core.MyShip.transform.position.x + NewGlobalMap.OFFSET.x) / NewGlobalMap.SCALE_COORD - eve.SCR[ex].param_flo[0]) < 0.21f))
					{
						break;
					}
					if (!(Mathf.Abs((T_Core.MyShip.transform.position.z + NewGlobalMap.OFFSET.z) / NewGlobalMap.SCALE_COORD - eve.SCR[ex].param_flo[1]) < 0.21f))
					{
						break;
					}
				}

				// Entered when fights are allowed, none has launched this pass and the map
				// matches, or whenever the event is hidden from the map. For a hidden event it
				// only closes a bar already offered for it.
				if ((CanExecuteFight && !DoneOneFightPerCheck && (eve.SCR[ex].param_int[0] == NewGlobalMap.CurrentMapNumber)) || !eve.ShowOnMap)
				{
					// prepearing turns true when a visible bar already belongs to this event,
					// which prevents a second offer.
					bool prepearing = false;
					for (int i = 0; i < 3; i++)
					{
						if (FightBAR[i].activeSelf)
						{
							if (FightBar_event[i] == eve)
							{
								prepearing = true;
								if (!eve.ShowOnMap)
                                {
									FightBAR[i].SetActive(false);
								}

								break;
							}
						}
					}

					if (!prepearing)
					{
						if (eve.ShowOnMap)
						{
							// Marks the launch for this pass. The event, step and map state are
							// copied into locals for the delegates below, which may run much later
							// from a bar button.
							DoneOneFightPerCheck = true;

							NewEvent localEVE = eve;
							int localEx = ex;
							bool MapOpenedPass = NewGlobalMap.MapShowed;
							// Auto resolution: no ships spawn. Each enemy is paid for in
							// cannonballs, loot is rolled and the player ship takes capped damage,
							// then the event is answered forward and the game saved.
							H_Core.H_delegate childDelegAuto = () =>
							{
								int XPadd = 0;
								// Strength budget from the player's hull, (case_HP*3 +
								// Max_HP_case)*0.25. A ship at 400 of 800 gives (1200+800)*0.25 =
								// 500.
								float LifeProcBefore = T_Core.MyShip.case_HP.Get() * 3 + T_Core.MyShip.Max_HP_case.Get() * 1;
								LifeProcBefore *= 0.25f;

								int AlayFrac = -1;
								int EnemFrac = -1;
								EnemFrac = localEVE.SCR[localEx].param_int[3];
								if (localEVE.SCR[localEx].param_int.Length > 4)
								{
									AlayFrac = localEVE.SCR[localEx].param_int[4];
								}
								//is lock level correction
								if (AlayFrac != -1)
								{
									// With an allied side, a code 100 or 200 above the player's
									// fraction is folded back to the player's index. Codes carry a
									// team offset of 100 or 200 over the base fraction, as the
									// spawning code below adds for teams 1 and 2.
									if (EnemFrac - 100 == T_Core.MyShip.FracIndex || EnemFrac - 200 == T_Core.MyShip.FracIndex)
									{
										EnemFrac = T_Core.MyShip.FracIndex;
									}

									if (AlayFrac - 100 == T_Core.MyShip.FracIndex || AlayFrac - 200 == T_Core.MyShip.FracIndex)
									{
										AlayFrac = T_Core.MyShip.FracIndex;
									}
								}

								// Share of the budget per team: param_int[2] percent, times 1.35
								// with an ally, times a random 0.3 to 0.4, and times difficulty
								// outside the tutorial. With 50, an ally and 0.35, the share is
								// 0.5*1.35*0.35 = 0.236, so a budget of 500 gives a team value of
								// 118.
								float LifeProcAfter = localEVE.SCR[localEx].param_int[2] * 0.01f;
								if (AlayFrac != -1)
								{
									LifeProcAfter *= 1.35f;
								}
								LifeProcAfter *= UnityEngine.Random.Range(0.3f, 0.4f);
								if (!TUT.TUT_enabled)
								{
									LifeProcAfter *= H_input.Difficulty;
								}
								// Camera shake and three randomised hit sounds give feedback for
								// the resolved fight.
								H_camera.ShakeOnce(30);

								H_Sound_Music.PlayClipAt(T_Core.MySelf.Hit[0], Vector3.zero, Random.Range(0.1f, 0.5f), 20.2f, 20);
								H_Sound_Music.PlayClipAt(T_Core.MySelf.Hit[1], Vector3.zero, Random.Range(0.1f, 0.5f), 20.2f, 30);
								H_Sound_Music.PlayClipAt(T_Core.MySelf.Hit[Random.Range(2, T_Core.MySelf.Hit.Length)], Vector3.zero, Random.Range(0.1f, 0.5f), 20.2f, 40);

								// Fixed fleet: each listed ship whose team entry is 1 or more is
								// fought in turn; entries of team 0 are skipped.
								if (localEVE.SCR[localEx].param_ship_team.Length > 0)
								{
									for (int i = 0; i < localEVE.SCR[localEx].param_ship_team.Length; i++)
									{
										if (localEVE.SCR[localEx].param_ship_team[i] >= 1)
										{
											// Cost per enemy is one seventh of its base hull, so
											// 700 hull needs 100 rounds. Rounds are counted from
											// cargo entries (Where 0) holding cannonballs with
											// damage above 3.
											int AmmoNeed = localEVE.SCR[localEx].param_ship[i].Base_MaxHP_Case / 7;
											//подсчёт боезапаса
											int TotalAmmo = 0;
											for (int am = 0; am < ConfigPanel.Unvrs_item_Count.Length; am++)
											{
												if (ConfigPanel.Unvrs_item_Where[am].Get() == 0 && ConfigPanel.Unvrs_item_Towar[am].Get() >= 0)
												{
													int cc = ConfigPanel.Unvrs_item_Count[am].Get();
													if (cc > 0)
													{
														Tovar AmmoTovar = ConfigPanel.Singleton.TowarsList.GetChild(ConfigPanel.Unvrs_item_Towar[am].Get()).GetComponent<Tovar>();
														if (AmmoTovar._damage_case > 3 && AmmoTovar._Type == AWE_global.SlotType.Canonballs)
														{
															TotalAmmo += cc;
														}
													}
												}
											}

											// Enough ammo wins the ship. Each loot line rolls at
											// 60 percent of its chance, so 50 becomes 30 in 100.
											// Index -2 pays gold, or 13 piastres per unit when
											// gold is off; -1 pays piastres; any other index adds
											// that item.
											if (TotalAmmo >= AmmoNeed)
											{
												if (localEVE.SCR[localEx].param_loot[i] != null && localEVE.SCR[localEx].param_loot[i].TowarIndex != null)
												{
													for (int t = 0; t < localEVE.SCR[localEx].param_loot[i].TowarIndex.Length; t++)
													{
														if (UnityEngine.Random.Range(0, 100) < localEVE.SCR[localEx].param_loot[i].TowarChance[t] * 0.6f)
														{
															int cc = Random.Range(localEVE.SCR[localEx].param_loot[i].TowarMin[t], localEVE.SCR[localEx].param_loot[i].TowarMax[t]);
															if (localEVE.SCR[localEx].param_loot[i].TowarIndex[t] == -2)
															{
																if (H_Core.ENABLED_GOLD)
                                                                {
																	ConfigPanel.ChangeGold(cc);
																	H_Notify.AddNotify(H_Notify.singletone.Gold_Icon, 5, false, "+" + cc.ToString() + " ", false, false, true);
                                                                }
                                                                else
                                                                {
																	ConfigPanel.ChangePiastr(cc * 13, true);
																}
                                                            }
															else if (localEVE.SCR[localEx].param_loot[i].TowarIndex[t] == -1)
															{
																ConfigPanel.ChangePiastr(cc, true);
															}
															else
															{
																Tovar TT = ConfigPanel.Singleton.TowarsList.GetChild(localEVE.SCR[localEx].param_loot[i].TowarIndex[t]).GetComponent<Tovar>();
																ConfigPanel.AddTovarUNIVERSAL(localEVE.SCR[localEx].param_loot[i].TowarIndex[t], cc, 0, false, true);
																H_Notify.AddNotify(ConfigPanel.GetIconTovar(TT), 5, false, "+" + cc.ToString() + " ", TT._Type == AWE_global.SlotType.Flag || TT._Type == AWE_global.SlotType.Fraction, false, true);
															}
														}
													}
												}
												// Spends AmmoNeed across stacks in cargo order. A
												// stack smaller than the remaining need is emptied
												// and subtracted; otherwise only the remainder is
												// taken and the loop stops. With a need of 100 and
												// stacks of 60 and 80, it takes 60, then 40.
												for (int am = 0; am < ConfigPanel.Unvrs_item_Count.Length; am++)
												{
													if (ConfigPanel.Unvrs_item_Where[am].Get() == 0 && ConfigPanel.Unvrs_item_Towar[am].Get() >= 0)
													{
														int cc = ConfigPanel.Unvrs_item_Count[am].Get();
														if (cc > 0)
														{
															Tovar AmmoTovar = ConfigPanel.Singleton.TowarsList.GetChild(ConfigPanel.Unvrs_item_Towar[am].Get()).GetComponent<Tovar>();
															if (AmmoTovar._damage_case > 3 && AmmoTovar._Type == AWE_global.SlotType.Canonballs)
															{
																if (cc < AmmoNeed)
																{
																	ConfigPanel.DecTowarUNIVERSAL(AmmoTovar._SysIndex, cc, 0);
																	H_Notify.AddNotify(ConfigPanel.GetIconTovar(AmmoTovar), 5, false, "-" + cc.ToString() + " ", false, true, false);
																	AmmoNeed -= cc;
																}
																else
																{
																	ConfigPanel.DecTowarUNIVERSAL(AmmoTovar._SysIndex, AmmoNeed, 0);
																	H_Notify.AddNotify(ConfigPanel.GetIconTovar(AmmoTovar), 5, false, "-" + AmmoNeed.ToString() + " ", false, true, false);
																	AmmoNeed = 0;
																}

																if (AmmoNeed == 0)
																{
																	break;
																}
															}
														}														
													}
												}

												// Kill bookkeeping: reputation with the ship's
												// fraction drops by frac_points, plus
												// frac_points_allay if that is the player's own
												// fraction. Otherwise the player's fraction gains
												// frac_points_allay, unless the victim's fraction is
												// 1.
												Journal.Stat_Kills += 1;
												NewControlling.singletone.ChangeMorale(10, 7, 5);

												if (T_Core.MyShip.FracIndex == localEVE.SCR[localEx].param_ship[i].Fraction)
												{
													Fractions.ChangeFrac2Player(localEVE.SCR[localEx].param_ship[i].Fraction, -(AdvCnfg.frac_points + AdvCnfg.frac_points_allay));
												}
												else
												{
													Fractions.ChangeFrac2Player(localEVE.SCR[localEx].param_ship[i].Fraction, -AdvCnfg.frac_points);
													if (localEVE.SCR[localEx].param_ship[i].Fraction != 1)
													{
														Fractions.ChangeFrac2Player(T_Core.MyShip.FracIndex, AdvCnfg.frac_points_allay);
													}
												}

												// Every enabled event is scanned from its cursor
												// through the following steps until a DO or WAIT.
												// The first step 29 whose param_int[0] matches this
												// fraction, or is -1, has its counter raised by one.
												// A WAIT at the cursor itself is stepped over
												// instead of ending the scan.
												foreach (NewEvent ev in Events.Singletone.NewEventsList)
												{
													if (ev.ENABLE.Get() == 1)
													{
														int EX = ev.EXE.Get();
														for (int t = EX; t < ev.SCR.Length; t++)
														{
															if ((t == EX && !ev.SCR[t].WAIT) || t != EX)
															{
																if (ev.SCR[t].DO || ev.SCR[t].WAIT) break;

																if (ev.SCR[t].cmd == 29)//fraction decap
																{
																	if (ev.SCR[t].param_int[0] == -1 || localEVE.SCR[localEx].param_ship[i].Fraction == ev.SCR[t].param_int[0])
																	{
																		ev.SCR[t].param_int_save.Set(ev.SCR[t].param_int_save.Get() + 1);
																		break;
																	}
																}
															}
														}
													}
												}

												// The same walk over this event raises its first
												// step-7 counter, which PassIF case 7 compares with
												// param_int[0].
												if (localEVE.ENABLE.Get() == 1)
												{
													int EX = localEVE.EXE.Get();
													for (int t = EX; t < localEVE.SCR.Length; t++)
													{
														if ((t == EX && !localEVE.SCR[t].WAIT) || t != EX)
														{
															if (localEVE.SCR[t].DO || localEVE.SCR[t].WAIT) break;

															if (localEVE.SCR[t].cmd == 7)//ship decap
															{
																localEVE.SCR[t].param_int_save.Set(localEVE.SCR[t].param_int_save.Get() + 1);
																break;
															}
														}
													}
												}

												// XP is summed over all kills and granted once at
												// the end of the delegate.
												XPadd += localEVE.SCR[localEx].param_ship[i].XP_and_POP;

												// A win costs 30 percent hull and 22 percent sails,
												// each reduced so the ship keeps 12 percent of its
												// maximum. With max hull 1000 at 350, 350-300 = 50
												// is at or below 120, so the hit becomes 350-120 =
												// 230. The third DamageShip argument is half the
												// hull hit.
												int DmC = Mathf.RoundToInt(T_Core.MyShip.Max_HP_case.Get() * 0.3f);
												int DmP = Mathf.RoundToInt(T_Core.MyShip.Max_HP_parus.Get() * 0.22f);

												if (T_Core.MyShip.case_HP.Get() - DmC <= T_Core.MyShip.Max_HP_case.Get() * 0.12f)
                                                {
													DmC = Mathf.RoundToInt(T_Core.MyShip.case_HP.Get() - T_Core.MyShip.Max_HP_case.Get() * 0.12f);
                                                }

												if (T_Core.MyShip.parus_HP.Get() - DmP <= T_Core.MyShip.Max_HP_parus.Get() * 0.12f)
                                                {
													DmP = Mathf.RoundToInt(T_Core.MyShip.parus_HP.Get() - T_Core.MyShip.Max_HP_parus.Get() * 0.12f);
                                                }

												T_Core.MyShip.DamageShip(DmC, DmP, DmC / 2, 0, true);
											}
											else//боезапаса не хватило
											{
												int DmC = Mathf.RoundToInt(T_Core.MyShip.Max_HP_case.Get() * 0.4f);
												int DmP = Mathf.RoundToInt(T_Core.MyShip.Max_HP_parus.Get() * 0.3f);

												if (T_Core.MyShip.case_HP.Get() - DmC <= T_Core.MyShip.Max_HP_case.Get() * 0.12f)
												{
													DmC = Mathf.RoundToInt(T_Core.MyShip.case_HP.Get() - T_Core.MyShip.Max_HP_case.Get() * 0.12f);
												}

												if (T_Core.MyShip.parus_HP.Get() - DmP <= T_Core.MyShip.Max_HP_parus.Get() * 0.12f)
												{
													DmP = Mathf.RoundToInt(T_Core.MyShip.parus_HP.Get() - T_Core.MyShip.Max_HP_parus.Get() * 0.12f);
												}

												T_Core.MyShip.DamageShip(DmC, DmP, DmC / 2, 0, true);
											}
										}
									}
								}
								else
								{
									// Generated fleet: one team for the enemy code, and a second
									// for the ally when param_int[4] exists and is not -1.
									int TeamsCount = 1;
									if (AlayFrac != -1)
									{
										TeamsCount++;
									}

									for (int T = 0; T < TeamsCount; T++)
									{
										// Team value is budget times share. With an ally, a team
										// whose code is below 100 gets half the share: budget 500
										// and share 0.236 give 118, or 59 when halved.
										int TeamProc = Mathf.RoundToInt(LifeProcBefore * LifeProcAfter);
										if (AlayFrac != -1)
										{
											if (EnemFrac < 100 && T == 1)
											{
												TeamProc = Mathf.RoundToInt(LifeProcBefore * (LifeProcAfter * 0.5f));
											}
											if (AlayFrac < 100 && T == 0)
											{
												TeamProc = Mathf.RoundToInt(LifeProcBefore * (LifeProcAfter * 0.5f));
											}
										}
										// MinFleet starts at 90 percent of the team value, and a
										// ship fits if its hull is at most 90 percent of MinFleet.
										// A value of 118 therefore allows hulls up to 95.4. The
										// largest fitting ship of the team's fraction, in any of
										// its three codes, is taken.
										int MinFleet = Mathf.RoundToInt(TeamProc * 0.9f);

										int CurMax = 0;
										bool randomRequire = true;

										// Up to four ships per team. Slots 2 and 3 are skipped
										// when a roll of 0 to 99 is 70 or less, so each is added
										// 29 times in 100.
										for (int shipsInTeam = 0; shipsInTeam < 4; shipsInTeam++)
										{
											if (shipsInTeam == 2 || shipsInTeam == 3)
											{
												if (UnityEngine.Random.Range(0, 100) <= 70)
												{
													continue;
												}
											}

											int TargetFrac = EnemFrac;
											if (T != 0)
											{
												TargetFrac = AlayFrac;
											}
											ShipParams INITEDp = null;
											for (int i = 0; i < ShipListLoader.SingletoneEnemy.transform.childCount; i++)
											{
												ShipParams CURp = ShipListLoader.SingletoneEnemy.transform.GetChild(i).GetComponent<ShipParams>();

												if (CURp.Fraction == TargetFrac || CURp.Fraction == TargetFrac - 100 || CURp.Fraction == TargetFrac - 200)
												{
													if (CURp.Base_MaxHP_Case > CurMax)
													{
														if (CURp.Base_MaxHP_Case <= (MinFleet * 0.9f))
														{
															CurMax = CURp.Base_MaxHP_Case;
															INITEDp = CURp;
															randomRequire = false;
														}
													}
												}
											}

											// Only before any pick: if nothing fits the budget,
											// the first ship of the fraction in the list is used
											// anyway. After a pick randomRequire is false, so
											// later slots take only fitting ships and the loop
											// ends at the first miss.
											if (INITEDp == null && randomRequire)
											{
												for (int i = 0; i < ShipListLoader.SingletoneEnemy.transform.childCount; i++)
												{
													ShipParams CURp = ShipListLoader.SingletoneEnemy.transform.GetChild(i).GetComponent<ShipParams>();
													if (CURp.Fraction == TargetFrac || CURp.Fraction == TargetFrac - 100 || CURp.Fraction == TargetFrac - 200)
													{
														INITEDp = CURp;
														randomRequire = false;
														break;
													}
												}
											}

											if (INITEDp == null)
											{
												break;
											}
											else
											{
												bool DestroyRequire = false;

												// The pick's hull is taken from the team value, and
												// MinFleet becomes the remainder itself. From 118
												// with a 90-hull pick, the next ship must be at most
												// 28*0.9 = 25.2.
												TeamProc -= INITEDp.Base_MaxHP_Case;
												MinFleet = TeamProc;
												CurMax = 0;
												// Before 1800 of MainGameplayTime, the ship is
												// replaced by a weakened copy from
												// DecreaseShipParams. The copy is destroyed at the
												// end of this iteration, so the list entry itself is
												// not changed.
												if (H_Core.MainGameplayTime < 1800)
												{
													INITEDp = DecreaseShipParams(INITEDp);
													DestroyRequire = true;
												}
												// Only teams whose code is 100 or more are fought
												// and paid for; a team below 100 passes without cost
												// or reward.
												if (TargetFrac >= 100)
												{
													int AmmoNeed = INITEDp.Base_MaxHP_Case / 7;
													//подсчёт боезапаса
													int TotalAmmo = 0;
													for (int am = 0; am < ConfigPanel.Unvrs_item_Count.Length; am++)
													{
														if (ConfigPanel.Unvrs_item_Where[am].Get() == 0 && ConfigPanel.Unvrs_item_Towar[am].Get() >= 0)
														{
															int cc = ConfigPanel.Unvrs_item_Count[am].Get();
															if (cc > 0)
															{
																Tovar AmmoTovar = ConfigPanel.Singleton.TowarsList.GetChild(ConfigPanel.Unvrs_item_Towar[am].Get()).GetComponent<Tovar>();
																if (AmmoTovar._damage_case > 3 && AmmoTovar._Type == AWE_global.SlotType.Canonballs)
																{
																	TotalAmmo += cc;
																}
															}
														}
													}

													if (TotalAmmo >= AmmoNeed)
													{
														if (INITEDp.ShipLoot != null && INITEDp.ShipLoot.TowarIndex != null)
														{
															for (int t = 0; t < INITEDp.ShipLoot.TowarIndex.Length; t++)
															{
																if (UnityEngine.Random.Range(0, 100) < INITEDp.ShipLoot.TowarChance[t] * 0.6f)
																{
																	int cc = Random.Range(INITEDp.ShipLoot.TowarMin[t], INITEDp.ShipLoot.TowarMax[t]);
																	if (INITEDp.ShipLoot.TowarIndex[t] == -2)
																	{
																		if (H_Core.ENABLED_GOLD)
                                                                        {
																			ConfigPanel.ChangeGold(cc);
																			H_Notify.AddNotify(H_Notify.singletone.Gold_Icon, 5, false, "+" + cc.ToString() + " ", false, false, true);
																		}
																		else
																		{
																			ConfigPanel.ChangePiastr(cc * 13, true);
																		}
                                                                    }
																	else if (INITEDp.ShipLoot.TowarIndex[t] == -1)
																	{
																		ConfigPanel.ChangePiastr(cc, true);
																	}
																	else
																	{
																		Tovar TT = ConfigPanel.Singleton.TowarsList.GetChild(INITEDp.ShipLoot.TowarIndex[t]).GetComponent<Tovar>();
																		ConfigPanel.AddTovarUNIVERSAL(INITEDp.ShipLoot.TowarIndex[t], cc, 0, false, true);
																		H_Notify.AddNotify(ConfigPanel.GetIconTovar(TT), 5, false, "+" + cc.ToString() + " ", TT._Type == AWE_global.SlotType.Flag || TT._Type == AWE_global.SlotType.Fraction, false, true);
																	}
																}
															}
														}
														for (int am = 0; am < ConfigPanel.Unvrs_item_Count.Length; am++)
														{
															if (ConfigPanel.Unvrs_item_Where[am].Get() == 0 && ConfigPanel.Unvrs_item_Towar[am].Get() >= 0)
															{
																int cc = ConfigPanel.Unvrs_item_Count[am].Get();
																if (cc > 0)
																{
																	Tovar AmmoTovar = ConfigPanel.Singleton.TowarsList.GetChild(ConfigPanel.Unvrs_item_Towar[am].Get()).GetComponent<Tovar>();
																	if (AmmoTovar._damage_case > 3 && AmmoTovar._Type == AWE_global.SlotType.Canonballs)
																	{
																		if (cc < AmmoNeed)
																		{
																			ConfigPanel.DecTowarUNIVERSAL(AmmoTovar._SysIndex, cc, 0);
																			H_Notify.AddNotify(ConfigPanel.GetIconTovar(AmmoTovar), 5, false, "-" + cc.ToString() + " ", false, true, false);
																			AmmoNeed -= cc;
																		}
																		else
																		{
																			ConfigPanel.DecTowarUNIVERSAL(AmmoTovar._SysIndex, AmmoNeed, 0);
																			H_Notify.AddNotify(ConfigPanel.GetIconTovar(AmmoTovar), 5, false, "-" + AmmoNeed.ToString() + " ", false, true, false);
																			AmmoNeed = 0;
																		}

																		if (AmmoNeed == 0)
																		{
																			break;
																		}
																	}
																}
															}
														}

														Journal.Stat_Kills += 1;
														NewControlling.singletone.ChangeMorale(10, 7, 5);

														if (T_Core.MyShip.FracIndex == INITEDp.Fraction)
														{
															Fractions.ChangeFrac2Player(INITEDp.Fraction, -(AdvCnfg.frac_points + AdvCnfg.frac_points_allay));
														}
														else
														{
															Fractions.ChangeFrac2Player(INITEDp.Fraction, -AdvCnfg.frac_points);
															if (INITEDp.Fraction != 1)
															{
																Fractions.ChangeFrac2Player(T_Core.MyShip.FracIndex, AdvCnfg.frac_points_allay);
															}
														}

														foreach (NewEvent ev in Events.Singletone.NewEventsList)
														{
															if (ev.ENABLE.Get() == 1)
															{
																int EX = ev.EXE.Get();
																for (int t = EX; t < ev.SCR.Length; t++)
																{
																	if ((t == EX && !ev.SCR[t].WAIT) || t != EX)
																	{
																		if (ev.SCR[t].DO || ev.SCR[t].WAIT) break;

																		if (ev.SCR[t].cmd == 29)
																		{
																			if (ev.SCR[t].param_int[0] == -1 || INITEDp.Fraction == ev.SCR[t].param_int[0])
																			{
																				ev.SCR[t].param_int_save.Set(ev.SCR[t].param_int_save.Get() + 1);
																				break;
																			}
																		}
																	}
																}
															}
														}

														// Here only a step 7 directly after the cursor is
														// counted, unlike the fixed-fleet path, which walks
														// the whole run.
														if (localEVE != null && localEVE.ENABLE.Get() == 1)
														{
															int EX = localEVE.EXE.Get();
															if (EX + 1 < localEVE.SCR.Length && localEVE.SCR[EX + 1].cmd == 7)//ship decap
															{
																localEVE.SCR[EX + 1].param_int_save.Set(localEVE.SCR[EX + 1].param_int_save.Get() + 1);
															}
														}

														// In 7 of 100 kills, the kill also counts toward a
														// step 14 right after the cursor and toward the
														// first matching step 27 in each enabled event's
														// run.
														if (UnityEngine.Random.Range(0, 100) < 7)
														{
															if (localEVE != null && localEVE.ENABLE.Get() == 1)
															{
																int EX = localEVE.EXE.Get();
																if (EX + 1 < localEVE.SCR.Length && localEVE.SCR[EX + 1].cmd == 14)
																{
																	localEVE.SCR[EX + 1].param_int_save.Set(localEVE.SCR[EX + 1].param_int_save.Get() + 1);
																}
															}
															foreach (NewEvent ev in Events.Singletone.NewEventsList)
															{
																if (ev.ENABLE.Get() == 1)
																{
																	int EX = ev.EXE.Get();
																	for (int t = EX; t < ev.SCR.Length; t++)
																	{
																		if ((t == EX && !ev.SCR[t].WAIT) || t != EX)
																		{
																			if (ev.SCR[t].DO || ev.SCR[t].WAIT) break;
																			if (ev.SCR[t].cmd == 27)
																			{
																				if (ev.SCR[t].param_int[0] == -1 || INITEDp.Fraction == ev.SCR[t].param_int[0])
																				{
																					ev.SCR[t].param_int_save.Set(ev.SCR[t].param_int_save.Get() + 1);
																					break;
																				}
																			}
																		}
																	}
																}
															}
														}

														XPadd += INITEDp.XP_and_POP;

														// The generated path costs less: a win takes 10
														// percent hull and 7 percent sails, and a loss for
														// lack of ammo takes 35 and 20 percent, all with the
														// 12 percent floor.
														int DmC = Mathf.RoundToInt(T_Core.MyShip.Max_HP_case.Get() * 0.1f);
														int DmP = Mathf.RoundToInt(T_Core.MyShip.Max_HP_parus.Get() * 0.07f);

														if (T_Core.MyShip.case_HP.Get() - DmC <= T_Core.MyShip.Max_HP_case.Get() * 0.12f)
														{
															DmC = Mathf.RoundToInt(T_Core.MyShip.case_HP.Get() - T_Core.MyShip.Max_HP_case.Get() * 0.12f);
														}

														if (T_Core.MyShip.parus_HP.Get() - DmP <= T_Core.MyShip.Max_HP_parus.Get() * 0.12f)
														{
															DmP = Mathf.RoundToInt(T_Core.MyShip.parus_HP.Get() - T_Core.MyShip.Max_HP_parus.Get() * 0.12f);
														}

														T_Core.MyShip.DamageShip(DmC, DmP, DmC / 2, 0, true);
													}
													else//боезапаса не хватило
													{
														int DmC = Mathf.RoundToInt(T_Core.MyShip.Max_HP_case.Get() * 0.35f);
														int DmP = Mathf.RoundToInt(T_Core.MyShip.Max_HP_parus.Get() * 0.2f);

														if (T_Core.MyShip.case_HP.Get() - DmC <= T_Core.MyShip.Max_HP_case.Get() * 0.12f)
														{
															DmC = Mathf.RoundToInt(T_Core.MyShip.case_HP.Get() - T_Core.MyShip.Max_HP_case.Get() * 0.12f);
														}

														if (T_Core.MyShip.parus_HP.Get() - DmP <= T_Core.MyShip.Max_HP_parus.Get() * 0.12f)
														{
															DmP = Mathf.RoundToInt(T_Core.MyShip.parus_HP.Get() - T_Core.MyShip.Max_HP_parus.Get() * 0.12f);
														}

														T_Core.MyShip.DamageShip(DmC, DmP, DmC / 2, 0, true);
													}
												}

												if (DestroyRequire)
                                                {
													Destroy(INITEDp.gameObject);
												}
											}
										}
									}
								}

								// Damage accumulators are cleared. Half the summed XP, at least 1,
								// is granted when a 0 to 99 roll exceeds 50, which happens 49
								// times in 100: 7 XP grants 3, and 1 XP grants 1.
								ConfigPanel.DamageAccumC = 0;
								ConfigPanel.DamageAccumP = 0;
								if (XPadd > 0 && UnityEngine.Random.Range(0, 100) > 50)
								{
									XPadd = XPadd / 2;
									if (XPadd == 0)
									{
										XPadd = 1;
									}
									ConfigPanel.ChangeXpPoints(XPadd, true);
								}

								// The forward answer makes the next interpreter pass move past
								// this WAIT step; the save follows immediately.
								localEVE.Answer_FORVARD = true;
								H_Core.GLOBAL_SAVE(false, true, true, true);
							};

							// Manual resolution: spawns real ships around the player when the map
							// was open, or queues them when it was closed. It sets RequestEscape
							// so Update resumes the script after the fight, and records this event
							// in FightBarEventCurrent for that resume.
							H_Core.H_delegate childDeleg = () =>
							{
								float LifeProc = (T_Core.MyShip.case_HP.Get() * 3 + T_Core.MyShip.Max_HP_case.Get() * 1);
								LifeProc *= 0.25f;

								int AlayFrac = -1;
								int EnemFrac = -1;
								FightBarEventCurrent = localEVE;
								EnemFrac = localEVE.SCR[localEx].param_int[3];
								if (localEVE.SCR[localEx].param_int.Length > 4)
								{
									AlayFrac = localEVE.SCR[localEx].param_int[4];
								}
								//is lock level correction
								if (AlayFrac == -1)
								{
									if (EnemFrac - 100 == T_Core.MyShip.FracIndex)
									{
										if (!MapOpenedPass)
										{
											EnemFrac -= 100;
										}
									}
								}
								else if (EnemFrac - 100 == T_Core.MyShip.FracIndex)
								{
									EnemFrac -= 100;
								}
								else if (AlayFrac - 200 == T_Core.MyShip.FracIndex)
								{
									AlayFrac -= 200;
								}

								float LifeProcAfter = localEVE.SCR[localEx].param_int[2] * 0.01f;
								if (AlayFrac != -1)
								{
									LifeProcAfter *= 1.35f;
								}
								LifeProcAfter *= UnityEngine.Random.Range(0.3f, 0.4f);
								if (!TUT.TUT_enabled)
								{
									LifeProcAfter *= H_input.Difficulty;
								}

								// Coming from the map, the ship is stopped while in town; at sea
								// it is set moving at 0.6 toward full speed.
								if (MapOpenedPass)
								{
									if (Events.InTown)
                                    {
										NewControlling.singletone.Set_spd_Icon(0);
										T_Core.MyShip.Ship_CurrentSpeed = 0;
										T_Core.MyShip.Ship_TargetSpeed = 0;
                                    }
                                    else
                                    {
										NewControlling.singletone.Set_spd_Icon(100);
										T_Core.MyShip.Ship_CurrentSpeed = 0.6f;
										T_Core.MyShip.Ship_TargetSpeed = 1;
									}							
								}

								Events.RequestEscape = 1;
								// Fixed fleet: ships fan out on a 20-unit circle (26 with the map
								// closed), starting behind the ship at its heading plus 180, or at
								// the map arrow's angle. Team 0 entries step 20, 25, 30 degrees
								// one way; other teams step the other way, each step 5 degrees
								// wider.
								if (localEVE.SCR[localEx].param_ship_team.Length > 0)
								{
									float ShpX = T_Core.MyShip.transform.position.x;
									float ShpZ = T_Core.MyShip.transform.position.z;

									float Rrotat = T_Core.MyShip.Ship_RotationCurr360 + 180;
									if (MapOpenedPass)
									{
										Rrotat = -NewGlobalMap.singletone.ShipPoint.localRotation.eulerAngles.z + 90;
									}

									int Avangard = 0;
									int Audit = 0;
									float OfsetInit = 0;
									if (!MapOpenedPass)
									{
										OfsetInit += 6;
									}

									for (int i = 0; i < localEVE.SCR[localEx].param_ship_team.Length; i++)
									{
										if (localEVE.SCR[localEx].param_ship_team[i] == 0)
										{
											Rrotat -= 20 + Avangard * 5;
											Avangard++;
										}
										else
										{
											Rrotat += 20 + Audit * 5;
											Audit++;
										}

										int counterColl = 0;
										// Three downward 12-unit rays from height 10, spread 8
										// degrees apart, test the spot for anything below. On a
										// hit the angle moves 7 degrees further out and the test
										// repeats; after 21 tries the last spot is used.
										while (true)
										{
											counterColl++;
											Vector3 LeftPos = new Vector3(ShpX + H_math.GRADsin(Rrotat - 8) * (20 + OfsetInit), 10, ShpZ + H_math.GRADcos(Rrotat - 8) * (20 + OfsetInit));
											Vector3 CentralPos = new Vector3(ShpX + H_math.GRADsin(Rrotat) * (20 + OfsetInit), 10, ShpZ + H_math.GRADcos(Rrotat) * (20 + OfsetInit));
											Vector3 RightPos = new Vector3(ShpX + H_math.GRADsin(Rrotat + 8) * (20 + OfsetInit), 10, ShpZ + H_math.GRADcos(Rrotat + 8) * (20 + OfsetInit));

											if (Physics.Raycast(CentralPos, Vector3.down, 12) || Physics.Raycast(LeftPos, Vector3.down, 12) || Physics.Raycast(RightPos, Vector3.down, 12))
											{
												if (localEVE.SCR[localEx].param_ship_team[i] == 0)
												{
													Rrotat -= 7;
												}
												else
												{
													Rrotat += 7;
												}
											}
											else
											{
												break;
											}

											if (counterColl > 20)
											{
												break;
											}
										}

										// Map open: the ship spawns now, with its code raised by
										// 100 for team 1 or 200 for team 2, heading at the angle
										// plus 20. It becomes the aggro and vision target, the
										// journal is closed, and the ship records its event.
										if (MapOpenedPass)
										{
											initEventThis = null;
											bool HAVE_QWEST_INNERp = false;
											if (localEVE != null)
											{
												HAVE_QWEST_INNERp = localEVE.HAVE_QWEST || localEVE.IS_LEGEND;
											}
											int TargetFracLCX = localEVE.SCR[localEx].param_ship[i].Fraction;
											if (localEVE.SCR[localEx].param_ship_team[i] == 1)
											{
												TargetFracLCX += 100;
											}
											if (localEVE.SCR[localEx].param_ship_team[i] == 2)
											{
												TargetFracLCX += 200;
											}
											T_Core.MySelf.InitShipAsPlayer(localEVE.SCR[localEx].param_ship[i], 0, TargetFracLCX, ShpX + H_math.GRADsin(Rrotat) * (20 + OfsetInit), ShpZ + H_math.GRADcos(Rrotat) * (20 + OfsetInit), Rrotat + 20, false, true, 0.7f, HAVE_QWEST_INNERp, false, localEVE.SCR[localEx].param_loot[i]);							
											NewControlling.EnemyInAGR = T_Core.LastSpounedShip;
											NewControlling.EnemyInVISION = T_Core.LastSpounedShip;

											if (NEW_UI_aditional.singletne.UI_Journal.activeSelf)
											{
												Journal.singletone.Close_Journal();
											}

											T_Core.LastSpounedShip.InitedFromHere = localEVE;
										}
										else
										{
											// Map closed: the same spawn data goes into the next
											// init_* slot instead of spawning a ship.
											initEventThis = localEVE;
											init_count++;

											int TargetFRAC = localEVE.SCR[localEx].param_ship[i].Fraction;
											if (localEVE.SCR[localEx].param_ship_team[i] == 1)
											{
												TargetFRAC += 100;
											}
											if (localEVE.SCR[localEx].param_ship_team[i] == 2)
											{
												TargetFRAC += 200;
											}

											if (initEventThis == null)
											{
												init_as_quest[init_count] = false;
											}
											else
											{
												init_as_quest[init_count] = initEventThis.HAVE_QWEST || initEventThis.IS_LEGEND;
											}
											init_as_questChangeTeam[init_count] = false;
											init_frac[init_count] = TargetFRAC;
											init_angle[init_count] = Rrotat + 20;
											init_coord[init_count] = new Vector2(ShpX + H_math.GRADsin(Rrotat) * (20 + OfsetInit), ShpZ + H_math.GRADcos(Rrotat) * (20 + OfsetInit));
											init_param[init_count] = localEVE.SCR[localEx].param_ship[i];
											init_loot[init_count] = localEVE.SCR[localEx].param_loot[i];
										}
									}
								}
								else
								{
									int TeamsCount = 1;
									if (AlayFrac != -1)
									{
										TeamsCount++;
									}
									// Generated fleet, picked as in the auto delegate. With an
									// ally, a team matching the player's fraction (or the player's
									// fraction plus 100 or 200) gains 0.11 on its share. Each
									// picked ship is spawned or queued instead of fought.
									for (int T = 0; T < TeamsCount; T++)
									{
										int TeamProc = Mathf.RoundToInt(LifeProc * LifeProcAfter);
										if (AlayFrac != -1)
										{
											if (T_Core.MyShip.FracIndex == EnemFrac || T_Core.MyShip.FracIndex == (EnemFrac - 100))
											{
												if (T == 1)
												{
													TeamProc = Mathf.RoundToInt(LifeProc * (LifeProcAfter + 0.11f));
												}
											}
											if (T_Core.MyShip.FracIndex == AlayFrac || T_Core.MyShip.FracIndex == (AlayFrac - 200))
											{
												if (T == 0)
												{
													TeamProc = Mathf.RoundToInt(LifeProc * (LifeProcAfter + 0.11f));
												}
											}
										}
										int MinFleet = Mathf.RoundToInt(TeamProc * 0.9f);

										int CurMax = 0;
										bool randomRequire = true;

										for (int shipsInTeam = 0; shipsInTeam < 4; shipsInTeam++)
										{
											if (shipsInTeam == 2 || shipsInTeam == 3)
											{
												if (UnityEngine.Random.Range(0, 100) <= 70)
												{
													continue;
												}
											}

											int TargetFrac = EnemFrac;
											if (T != 0)
											{
												TargetFrac = AlayFrac;
											}

											float ShpX = T_Core.MyShip.transform.position.x;
											float ShpZ = T_Core.MyShip.transform.position.z;

											float Rrotat = T_Core.MyShip.Ship_RotationCurr360 + 180;
											if (MapOpenedPass)
											{
												Rrotat = -NewGlobalMap.singletone.ShipPoint.localRotation.eulerAngles.z + 90;
											}

											// Team 0 goes to one side at 25, 30, 35 or 40 degrees
											// by slot, and team 1 to the other side. The collision
											// rays here are 13 degrees apart.
											if (T == 0)
											{
												Rrotat -= 25 + shipsInTeam * 5;
											}
											else
											{
												Rrotat += 25 + shipsInTeam * 5;
											}

											ShipParams INITEDp = null;
											for (int i = 0; i < ShipListLoader.SingletoneEnemy.transform.childCount; i++)
											{
												ShipParams CURp = ShipListLoader.SingletoneEnemy.transform.GetChild(i).GetComponent<ShipParams>();

												if (CURp.Fraction == TargetFrac || CURp.Fraction == TargetFrac - 100 || CURp.Fraction == TargetFrac - 200)
												{
													if (CURp.Base_MaxHP_Case > CurMax)
													{
														if (CURp.Base_MaxHP_Case <= (MinFleet * 0.9f))
														{
															CurMax = CURp.Base_MaxHP_Case;
															INITEDp = CURp;
															randomRequire = false;
														}
													}
												}
											}

											if (INITEDp == null && randomRequire)
											{
												for (int i = 0; i < ShipListLoader.SingletoneEnemy.transform.childCount; i++)
												{
													ShipParams CURp = ShipListLoader.SingletoneEnemy.transform.GetChild(i).GetComponent<ShipParams>();
													if (CURp.Fraction == TargetFrac || CURp.Fraction == TargetFrac - 100 || CURp.Fraction == TargetFrac - 200)
													{
														INITEDp = CURp;
														randomRequire = false;
														break;
													}
												}
											}

											if (INITEDp == null)
											{
												break;
											}
											else
											{												
												TeamProc -= INITEDp.Base_MaxHP_Case;
												MinFleet = TeamProc;
												CurMax = 0;

												float OfsetInit = 0;
												if (!MapOpenedPass)
												{
													OfsetInit += 6;
												}

												int counterColl = 0;
												while (true)
												{
													counterColl++;
													Vector3 LeftPos = new Vector3(ShpX + H_math.GRADsin(Rrotat - 13) * (20 + OfsetInit), 10, ShpZ + H_math.GRADcos(Rrotat - 13) * (20 + OfsetInit));
													Vector3 CentralPos = new Vector3(ShpX + H_math.GRADsin(Rrotat) * (20 + OfsetInit), 10, ShpZ + H_math.GRADcos(Rrotat) * (20 + OfsetInit));
													Vector3 RightPos = new Vector3(ShpX + H_math.GRADsin(Rrotat + 13) * (20 + OfsetInit), 10, ShpZ + H_math.GRADcos(Rrotat + 13) * (20 + OfsetInit));

													if (Physics.Raycast(CentralPos, Vector3.down, 12) || Physics.Raycast(LeftPos, Vector3.down, 12) || Physics.Raycast(RightPos, Vector3.down, 12))
													{
														if (T == 0)
														{
															Rrotat -= 7;
														}
														else
														{
															Rrotat += 7;
														}
													}
													else
													{
														break;
													}

													if (counterColl > 20)
													{
														break;
													}
												}

												if (MapOpenedPass)
												{
													bool questINN = false;
													if (localEVE != null)
													{
														questINN = localEVE.HAVE_QWEST || localEVE.IS_LEGEND;
													}

													// Before 1800 of play, the weakened copy is spawned
													// and then parented under the new ship instead of
													// being destroyed.
													bool DestroyRequire = false;
													if (H_Core.MainGameplayTime < 1800)
													{
														INITEDp = DecreaseShipParams(INITEDp);
														DestroyRequire = true;
													}
													Ship InitedShip = T_Core.MySelf.InitShipAsPlayer(INITEDp, 0, TargetFrac, ShpX + H_math.GRADsin(Rrotat) * (20 + OfsetInit), ShpZ + H_math.GRADcos(Rrotat) * (20 + OfsetInit), Rrotat + 20, false, true, 0.7f, questINN, false, null);
													if (DestroyRequire)
													{
														INITEDp.transform.SetParent(InitedShip.transform, false);
													}
													NewControlling.EnemyInAGR = T_Core.LastSpounedShip;
													NewControlling.EnemyInVISION = T_Core.LastSpounedShip;

													if (NEW_UI_aditional.singletne.UI_Journal.activeSelf)
													{
														Journal.singletone.Close_Journal();
													}

													T_Core.LastSpounedShip.InitedFromHere = localEVE;
												}
												else
												{													
													initEventThis = localEVE;
													init_count++;

													// Queued generated ships are marked with
													// init_as_questChangeTeam true and carry the picked
													// params and team code.
													init_as_questChangeTeam[init_count] = true;
													if (initEventThis == null)
													{
														init_as_quest[init_count] = false;
													}
													else
													{
														init_as_quest[init_count] = initEventThis.HAVE_QWEST || initEventThis.IS_LEGEND;
													}
													init_frac[init_count] = TargetFrac;
													init_angle[init_count] = Rrotat + 20;
													init_coord[init_count] = new Vector2(ShpX + H_math.GRADsin(Rrotat) * (20 + OfsetInit), ShpZ + H_math.GRADcos(Rrotat) * (20 + OfsetInit));
													init_param[init_count] = INITEDp;
												}
											}
										}
									}
								}
							};

							// Wrapper stored in the bar so the auto button calls the auto
							// delegate.
							H_Core.H_delegate childDelegAutoP = () =>
							{
								childDelegAuto.Invoke();
							};

							// The manual bar button stops map time through NEW_UI_aditional, which
							// is handed childDeleg to run.
							H_Core.H_delegate ExecuteTimeSTOP = () =>
							{
								NEW_UI_aditional.singletne.Ship_Map_TimeGoStop(childDeleg);
							};

							// On the map with TUT_journal set, the fight is offered as a bar;
							// otherwise the manual delegate runs now.
							if (NewGlobalMap.MapShowed && TUT.TUT_journal)
							{
								int FreeSlot = -1;
								int ActiveBars = 0;
								if (FightBAR[0].activeSelf)
								{
									ActiveBars++;
								}
								if (FightBAR[1].activeSelf)
								{
									ActiveBars++;
								}
								if (FightBAR[2].activeSelf)
								{
									ActiveBars++;
								}

								// The offer rate falls as bars pile up: always with none, 9 in 100
								// with one, and 4 in 100 with two or more. A free slot must still
								// exist.
								if (ActiveBars == 0 || (ActiveBars == 1 && UnityEngine.Random.Range(0, 100) > 90) || (ActiveBars >= 2 && UnityEngine.Random.Range(0, 100) > 95))
								{
									if (!FightBAR[0].activeSelf || !FightBAR[1].activeSelf || !FightBAR[2].activeSelf)
									{
										for (int i = 0; i < 3; i++)
										{
											if (!FightBAR[i].activeSelf)
											{
												FreeSlot = i;
												break;
											}
										}

										FightBAR_Delegate[FreeSlot] = ExecuteTimeSTOP;
										FightBAR_DelegateAuto[FreeSlot] = childDelegAutoP;

										// Same fraction folding as in the auto delegate.
										// BaseEnemFrac then strips up to two 100 offsets, so 204
										// becomes 4.
										int CompareAlay = -1;
										int CompareEnem = -1;
										CompareEnem = localEVE.SCR[localEx].param_int[3];
										if (localEVE.SCR[localEx].param_int.Length > 4)
										{
											CompareAlay = localEVE.SCR[localEx].param_int[4];
										}
										//is lock level correction
										if (CompareAlay != -1)
										{
											if (CompareEnem - 100 == T_Core.MyShip.FracIndex || CompareEnem - 200 == T_Core.MyShip.FracIndex)
											{
												CompareEnem = T_Core.MyShip.FracIndex;
											}

											if (CompareAlay - 100 == T_Core.MyShip.FracIndex || CompareAlay - 200 == T_Core.MyShip.FracIndex)
											{
												CompareAlay = T_Core.MyShip.FracIndex;
											}
										}
										int BaseEnemFrac = CompareEnem;
										if (BaseEnemFrac >= 100)
										{
											BaseEnemFrac -= 100;
										}
										if (BaseEnemFrac >= 100)
										{
											BaseEnemFrac -= 100;
										}

										// Ally colours when the only side is the player's own
										// fraction, reputation is -250 or more, and the event is
										// neither a quest nor a legend; enemy colours otherwise.
										if (CompareAlay == -1)
										{
											if (BaseEnemFrac == T_Core.MyShip.FracIndex && Fractions.Frac2Player[BaseEnemFrac].Get() >= -250)
											{
												FightBAR_skip1[FreeSlot].color = skipAllay1;
												FightBAR_skip2[FreeSlot].color = skipAllay3;
												FightBAR_skip3[FreeSlot].color = skipAllay2;
												if (eve.HAVE_QWEST || eve.IS_LEGEND)
												{
													FightBAR_skip1[FreeSlot].color = skipEnem1;
													FightBAR_skip2[FreeSlot].color = skipEnem3;
													FightBAR_skip3[FreeSlot].color = skipEnem2;
												}
											}
											else
											{
												FightBAR_skip1[FreeSlot].color = skipEnem1;
												FightBAR_skip2[FreeSlot].color = skipEnem3;
												FightBAR_skip3[FreeSlot].color = skipEnem2;
											}
										}
										else
										{
											FightBAR_skip1[FreeSlot].color = skipEnem1;
											FightBAR_skip2[FreeSlot].color = skipEnem3;
											FightBAR_skip3[FreeSlot].color = skipEnem2;
										}

										FightBAR_skip1[FreeSlot].fillAmount = 1;
										FightBAR_skip2[FreeSlot].fillAmount = 1;
										FightBAR_skip3[FreeSlot].fillAmount = 1;

										// Flags show each side's base fraction; the second flag
										// appears only when param_int has exactly five entries.
										FightBAR_f1[FreeSlot].gameObject.SetActive(true);
										if (CompareEnem < 100)
										{
											FightBAR_f1[FreeSlot].sprite = NewGlobalMap.singletone.FractionFlags[CompareEnem];
										}
										else if (CompareEnem < 200)
										{
											FightBAR_f1[FreeSlot].sprite = NewGlobalMap.singletone.FractionFlags[CompareEnem - 100];
										}
										else if (CompareEnem < 300)
										{
											FightBAR_f1[FreeSlot].sprite = NewGlobalMap.singletone.FractionFlags[CompareEnem - 200];
										}

										FightBAR_skipValue[FreeSlot] = 1;
										FightBar_event[FreeSlot] = eve;
										// Skip speed is 1 over param_int[1], so 20 gives 0.05; 0
										// or less gives 0. The auto button shows only for a
										// positive speed on an event that is neither a legend nor
										// a quest.
										if (eve.SCR[ex].param_int[1] > 0)
										{
											FightBAR_skipSpeed[FreeSlot] = 1f / eve.SCR[ex].param_int[1];
										}
										else
										{
											FightBAR_skipSpeed[FreeSlot] = 0;
										}

										if (FightBAR_skipSpeed[FreeSlot] > 0 && !FightBar_event[FreeSlot].IS_LEGEND && !FightBar_event[FreeSlot].HAVE_QWEST)
										{
											FightBAR_auto[FreeSlot].SetActive(true);
										}
										else
										{
											FightBAR_auto[FreeSlot].SetActive(false);
										}

										if (eve.SCR[ex].param_int.Length == 5)
										{
											FightBAR_f2[FreeSlot].gameObject.SetActive(true);
											if (CompareAlay < 100)
											{
												FightBAR_f2[FreeSlot].sprite = NewGlobalMap.singletone.FractionFlags[CompareAlay];
											}
											else if (CompareAlay < 200)
											{
												FightBAR_f2[FreeSlot].sprite = NewGlobalMap.singletone.FractionFlags[CompareAlay - 100];
											}
											else if (CompareAlay < 300)
											{
												FightBAR_f2[FreeSlot].sprite = NewGlobalMap.singletone.FractionFlags[CompareAlay - 200];
											}
										}
										else
										{
											FightBAR_f2[FreeSlot].gameObject.SetActive(false);
										}

										FightBAR_title[FreeSlot].text = H_Localization.GetTextLang(eve.NAME, eve.NAME);
										// The final icon comes from the checks below: index 5 when
										// either side is fraction 4 in any team code. With an ally
										// it is 6 for ally colours, otherwise 0. Without an ally
										// it is 3 before DayProc 6, otherwise 4.
										FightBAR_icon[FreeSlot].sprite = EventsIcons[UnityEngine.Random.Range(0, 7)];

										if (CompareEnem == 4 || CompareAlay == 4 || CompareEnem == 104 || CompareAlay == 104 || CompareEnem == 204 || CompareAlay == 204)
										{
											FightBAR_icon[FreeSlot].sprite = EventsIcons[5];
										}
										else
										{
											if (CompareAlay != -1)
											{
												if (FightBAR_skip1[FreeSlot].color == skipAllay1)
												{
													FightBAR_icon[FreeSlot].sprite = EventsIcons[6];
												}
												else
												{
													FightBAR_icon[FreeSlot].sprite = EventsIcons[0];
												}
											}
											else if (CompareAlay == -1)
											{
												if (NewGlobalMap.DayProc < 6)
												{
													FightBAR_icon[FreeSlot].sprite = EventsIcons[3];
												}
												else
												{
													FightBAR_icon[FreeSlot].sprite = EventsIcons[4];
												}
											}
										}

										// The new count is the active bars plus this one. With one
										// other bar, that bar slides 103 left and the new one sits
										// at 103; with two, both slide another 103 and the new one
										// sits at 206. The new bar starts at -145 and rises to 50.
										int FbC = 0;
										for (int i = 0; i < 3; i++)
										{
											if (FightBAR[i].activeSelf)
											{
												FbC++;
											}
										}
										FightBAR_cnt = FbC + 1;

										FightBAR_appearCURR[FreeSlot] = -145;
										FightBAR_appearTARG[FreeSlot] = 50;
										if (FightBAR_cnt == 1)
										{
											FightBAR_slide_CURR[FreeSlot] = 0;
											FightBAR_slide_TARG[FreeSlot] = 0;
										}
										else if (FightBAR_cnt == 2)
										{
											for (int i = 0; i < 3; i++)
											{
												if (FightBAR[i].activeSelf)
												{
													FightBAR_slide_TARG[i] = FightBAR_slide_TARG[i] - (103);
												}
											}
											FightBAR_slide_CURR[FreeSlot] = 103;
											FightBAR_slide_TARG[FreeSlot] = 103;
										}
										else if (FightBAR_cnt == 3)
										{
											for (int i = 0; i < 3; i++)
											{
												if (FightBAR[i].activeSelf)
												{
													FightBAR_slide_TARG[i] = FightBAR_slide_TARG[i] - (103);
												}
											}
											FightBAR_slide_CURR[FreeSlot] = 103 + (103);
											FightBAR_slide_TARG[FreeSlot] = 103 + (103);
										}
										FightBAR_rect[FreeSlot].anchoredPosition = new Vector2(FightBAR_slide_CURR[FreeSlot], FightBAR_appearCURR[FreeSlot]);

										FightBAR[FreeSlot].SetActive(true);
										FightBAR_icon[FreeSlot].GetComponent<Button>().interactable = true;

										// The first bar ever offered shows the tutorial page once
										// and saves at once.
										if (!TUT.TUT_battle_event)
										{
											TUT.TUT_battle_event = true;
											Sprite[] TUTimages = new Sprite[1] { TUT.singletone.TutorImages[15] };
											string[] TUTtext = new string[1] { H_Localization.GetTextLang("t_mobile_17", string.Empty) };
											M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN(string.Empty, 1, TUTtext, TUTimages, "battleevent");

											H_Core.GLOBAL_SAVE(true, false, false, false);
										}
									}
								}
							}
							else
							{
								childDeleg.Invoke();
							}
						}
					}
				}
				break;

			#endregion
		}
	}

	/// <summary>
	/// Evaluates IF step ex of eve for command itcmd and returns whether the script may advance.
	/// The result is also stored in PassThisIF, which Refresh_small_icons reads. Unknown commands
	/// pass. Counter cases compare param_int_save, raised elsewhere in this class, with a threshold
	/// in param_int.
	/// </summary>
	public bool PassIF(NewEvent eve, int ex, int itcmd)
	{
		bool Yep = true;
		switch (itcmd)
		{
			#region if_Remind

			// Counter threshold in param_int[0]; Back_TO_First_IF zeroes this step's counter when
			// it rewinds over it.
			case 1:
				if (eve.SCR[ex].param_int_save.Get() < eve.SCR[ex].param_int[0])
				{
					Yep = false;
				}
				break;
			#endregion

			#region if_remindselfdecap

			case 7:
				if (eve.SCR[ex].param_int_save.Get() < eve.SCR[ex].param_int[0])
				{
					Yep = false;
				}
				break;
			#endregion

			#region if_boardingCount
			// The generated auto fight raises this counter in 7 of 100 kills.
			case 14:
				//INT= preboardingcount
				Debug.Log("Boarding=" + eve.SCR[ex].param_int_save.Get());
				if (eve.SCR[ex].param_int_save.Get() < eve.SCR[ex].param_int[0])
				{
					Yep = false;
				}
				break;
			#endregion
			#region if_is_visited_town

			// Passes only while the referenced event is not in state 1.
			case 20:
				if (eve.SCR[ex].param_event[0].ENABLE.Get() == 1)
				{
					Yep = false;
				}
				break;
			#endregion

			#region are_HoursOK

			// DayProc rounded to the nearest hour must lie in param_int[0]..param_int[1]
			// inclusive, so 17.6 counts as 18.
			case 3:
				float HoursOk3 = Mathf.RoundToInt(NewGlobalMap.DayProc);
				if (HoursOk3 < eve.SCR[ex].param_int[0] || HoursOk3 > eve.SCR[ex].param_int[1])
				{
					Yep = false;
				}
				break;
			#endregion

			#region ARE__MoonDay

			// The day must be in range and the month's remainder by 3 must be 1, so only months 1,
			// 4, 7 and 10 pass.
			case 21:
				int Days21 = NewGlobalMap.Day.Get();
				int Month21 = NewGlobalMap.Month.Get();

				if (Days21 < eve.SCR[ex].param_int[0] || Days21 > eve.SCR[ex].param_int[1])
				{
					Yep = false;
				}

				if (Month21 % 3 != 1)
				{
					Yep = false;
				}
				break;
			#endregion

			#region are_MonthOK

			case 22:
				int Months22 = NewGlobalMap.Month.Get();
				if (Months22 < eve.SCR[ex].param_int[0] || Months22 > eve.SCR[ex].param_int[1])
				{
					Yep = false;
				}
				break;
			#endregion

			#region is_FractionIndexOK

			// Reputation with fraction param_int[0] must lie in param_int[1]..param_int[2].
			case 23:
				int Frac23 = Fractions.Frac2Player[eve.SCR[ex].param_int[0]].Get();
				if (Frac23 < eve.SCR[ex].param_int[1] || Frac23 > eve.SCR[ex].param_int[2])
				{
					Yep = false;
				}
				break;
			#endregion

			#region if_Equiped

			// Passes when any equipment slot holds param_tovar[0]. Empty slots compare as null,
			// and the loop stops at the first match.
			case 24:
				bool equiped24 = false;
				for (int i = 0; i < ConfigPanel.Singleton.AllSlots_eqindx.Length; i++)
				{
					Tovar TOWARcurrent = null;
					int itemindex = ConfigPanel.Singleton.AllSlots_eqindx[i].Get();
					if (itemindex != -1)
					{
						if (ConfigPanel.Unvrs_item_Towar[itemindex].Get() >= 0)
						{
							TOWARcurrent = ConfigPanel.Singleton.TowarsList.GetChild(ConfigPanel.Unvrs_item_Towar[itemindex].Get()).GetComponent<Tovar>();
						}
					}
					if (eve.SCR[ex].param_tovar[0] == TOWARcurrent)
					{
						equiped24 = true;
						break;
					}
				}

				if (!equiped24)
				{
					Yep = false;
				}
				break;
			#endregion

			#region if_Boardings

			// For these counters the threshold is param_int[1]; for 27 and 29, param_int[0] is the
			// fraction filter used when counting.
			case 27:
				if (eve.SCR[ex].param_int_save.Get() < eve.SCR[ex].param_int[1])
				{
					Yep = false;
				}
				break;
			#endregion

			#region if_SERVcall

			case 29:
				if (eve.SCR[ex].param_int_save.Get() < eve.SCR[ex].param_int[1])
				{
					Yep = false;
				}
				break;
			#endregion

			#region if_TownVisitCall

			case 30:
				if (eve.SCR[ex].param_int_save.Get() < eve.SCR[ex].param_int[1])
				{
					Yep = false;
				}
				break;
			#endregion

			#region if_enoughresourse

			// Money or item check: -2 compares piastres, -1 gold, and any other value the cargo
			// count of that item in storage 0.
			case 19:
				int TOWAR_INDEX19 = eve.SCR[ex].param_int[0];
				int MUST_COUNT19 = eve.SCR[ex].param_int[1];
				if (TOWAR_INDEX19 == -2)
                {
					if (ConfigPanel.Piastr.Get() < MUST_COUNT19)
					{
						Yep = false;
					}
				}
				else if (TOWAR_INDEX19 == -1)
				{
					if (ConfigPanel.Gold.Get() < MUST_COUNT19)
					{
						Yep = false;
					}
				}
				else
				{
					if (ConfigPanel.GetTowarCountUNIVERSAL(TOWAR_INDEX19, 0) < MUST_COUNT19)
					{
						Yep = false;
					}
				}
				break;
			#endregion

			#region if_storage_count

			// The count of param_tovar[0] in the storage of event param_event[0] must reach
			// param_int[0].
			case 35:

				int TOWAR_INDEX35 = eve.SCR[ex].param_tovar[0]._SysIndex;
				int MUST_COUNT35 = eve.SCR[ex].param_int[0];
				if (ConfigPanel.GetTowarCountUNIVERSAL(TOWAR_INDEX35, eve.SCR[ex].param_event[0].SaveIndex) < MUST_COUNT35)
				{
					Yep = false;
				}
				break;
			#endregion
			#region if_Map_Hower_ByShip

			// Passes when the map ship point is inside a circle from param_vec3 (x, y centre, z
			// radius) and has been there for param_int[1] checks. Each inside check under the
			// threshold adds 1, or 2 with the map closed, and fails. The check that finds the
			// threshold reached passes and resets the counter, so with 4 and the map open the
			// fifth inside check passes.
			case 41:

				if (eve.SCR[ex].param_int[0] == NewGlobalMap.CurrentMapNumber && !TUT.TUT_enabled)
				{
					if (eve.SCR[ex].visualComponent != null)
					{
						eve.SCR[ex].visualComponent.SetActive(eve.ShowOnMap);
					}

					bool Succes41 = false;
					for (int i = 0; i < eve.SCR[ex].param_vec3.Length; i++)
					{
						Vector2 lpos = new Vector2(eve.SCR[ex].param_vec3[i].x, eve.SCR[ex].param_vec3[i].y);
						Vector2 spos = new Vector2(NewGlobalMap.singletone.ShipPoint.position.x, NewGlobalMap.singletone.ShipPoint.position.z);
						float GlobalMapDist = H_math.FindDistance2D(spos, lpos);
						if (GlobalMapDist <= eve.SCR[ex].param_vec3[i].z)
						{
							Succes41 = true;
							break;
						}
					}

					if (Succes41)
					{
						if (eve.SCR[ex].param_int_save.Get() < eve.SCR[ex].param_int[1])
						{
							Succes41 = false;
							eve.SCR[ex].param_int_save.Set(eve.SCR[ex].param_int_save.Get() + 1);
							if (!NewGlobalMap.MapShowed)
                            {
								eve.SCR[ex].param_int_save.Set(eve.SCR[ex].param_int_save.Get() + 1);
							}
						}
						else
						{
							eve.SCR[ex].param_int_save.Set(0);
						}
					}

					if (!Succes41)
					{
						Yep = false;
					}
				}
				else
				{
					// Off this map or during the tutorial, the marker is hidden and the step
					// fails.
					if (eve.SCR[ex].visualComponent != null)
					{
						eve.SCR[ex].visualComponent.SetActive(false);
					}
					Yep = false;
				}
				break;
			#endregion

			#region if_Ship_Hower_ByShip

			// Inverse test: fails while inside any circle, and passes otherwise, including on
			// other maps and during the tutorial.
			case 42:

				if (eve.SCR[ex].param_int[0] == NewGlobalMap.CurrentMapNumber && !TUT.TUT_enabled)
				{
					if (eve.SCR[ex].visualComponent != null)
					{
						eve.SCR[ex].visualComponent.SetActive(eve.ShowOnMap);
					}

					bool Succes42 = false;
					for (int i = 0; i < eve.SCR[ex].param_vec3.Length; i++)
					{
						Vector2 lpos = new Vector2(eve.SCR[ex].param_vec3[i].x, eve.SCR[ex].param_vec3[i].y);
						Vector2 spos = new Vector2(NewGlobalMap.singletone.ShipPoint.position.x, NewGlobalMap.singletone.ShipPoint.position.z);
						float GlobalMapDist = H_math.FindDistance2D(spos, lpos);
						if (GlobalMapDist <= eve.SCR[ex].param_vec3[i].z)
						{
							Succes42 = true;
							break;
						}
					}

					if (Succes42)
					{
						Yep = false;
					}
				}
				else
				{
					if (eve.SCR[ex].visualComponent != null)
					{
						eve.SCR[ex].visualComponent.SetActive(false);
					}
				}
				break;
			#endregion

			#region if_in_town_mail

			// Fails while the counter is 0. In the town named by param_event[0], it shows the mail
			// button, whose click sets the counter to 1 and re-runs this event's script so the
			// step passes.
			case 36:
				if (eve.SCR[ex].param_int_save.Get() == 0)
				{
					if (!TUT.TUT_enabled)
					{
						if (InTown && Yep)
						{
							if (Town_Event == eve.SCR[ex].param_event[0])
							{
								ConfigPanel.Singleton.Twn_Btn_MAIL.SetActive(true);
								NewEvent passitEx = eve;
								int passitExe = ex;
								ConfigPanel.Twn_Btn_MAIL_delegate = () =>
								{
									passitEx.SCR[passitExe].param_int_save.Set(1);
									NEW_DisablingEnablingEventsPoint(passitEx, false, false);
								};
							}
						}
					}

					Yep = false;
				}
				break;
			#endregion

			#region if_in_town_first_visit

			// Needs param_int[0] distinct town visits, each town in param_event being marked in
			// param_bool. In an unmarked listed town the button appears, and its click marks and
			// counts the town. On the last needed visit the click re-runs the script; otherwise it
			// shows that town's param_str text.
			case 37:
				if (eve.SCR[ex].param_int_save.Get() < eve.SCR[ex].param_int[0])
				{
					if (InTown && Yep)
					{
						int TownIN = -1;
						for (int i = 0; i < eve.SCR[ex].param_event.Length; i++)
						{
							if (Town_Event == eve.SCR[ex].param_event[i])
							{
								TownIN = i;
								break;
							}
						}

						if (TownIN != -1)
						{
							if (!eve.SCR[ex].param_bool[TownIN])
							{
								ConfigPanel.Singleton.Twn_Btn_MAIL_TownVisit.SetActive(true);
								NewEvent passitEx = eve;
								int passitExe = ex;
								int passitTindex = TownIN;
								string Pass_title = eve.NAME;
								string Pass_text = eve.SCR[ex].param_str[TownIN];
								if (eve.SCR[ex].param_int_save.Get() == eve.SCR[ex].param_int[0] - 1)
								{
									ConfigPanel.Twn_Btn_MAIL_TownVisit_delegate = () =>
									{
										passitEx.SCR[passitExe].param_bool[passitTindex] = true;
										passitEx.SCR[passitExe].param_int_save.Set(passitEx.SCR[passitExe].param_int_save.Get() + 1);
										NEW_DisablingEnablingEventsPoint(passitEx, false, false);
									};
								}
								else
								{
									ConfigPanel.Twn_Btn_MAIL_TownVisit_delegate = () =>
									{
										passitEx.SCR[passitExe].param_bool[passitTindex] = true;
										passitEx.SCR[passitExe].param_int_save.Set(passitEx.SCR[passitExe].param_int_save.Get() + 1);
										M_Event_ResultWin.singletone.SYS_RUN_WIN_as_townVisit(Pass_title, Pass_text, -164f);
									};
								}
							}
						}
					}


					Yep = false;
				}
				break;
				#endregion

		}

		eve.SCR[ex].PassThisIF = Yep;

		return Yep;
	}

	/// <summary>
	/// Runs DO step ex and returns true when the script may move on. Every handled command returns
	/// true; an unknown one returns false, which holds the event at that step.
	/// </summary>
	public bool Do_it(NewEvent eve, int ex, int itcmd)
	{
		bool DoneAnyway = false;
		switch (itcmd)
		{
			#region do_decapCount

			// Sets the counter of the referenced event's first step 34 to param_int[0].
			// Refresh_small_icons then shows child 5 when it is above 100 and child 6 when it is
			// below 100.
			case 40:
				for (int i = 0; i < eve.SCR[ex].param_event[0].SCR.Length; i++)
				{
					if (eve.SCR[ex].param_event[0].SCR[i].cmd == 34)
					{
						eve.SCR[ex].param_event[0].SCR[i].param_int_save.Set(eve.SCR[ex].param_int[0]);
						break;
					}
				}
				DoneAnyway = true;
				break;
			#endregion

			#region do_change_fraction

			case 12:

				Fractions.ChangeFrac2Player(eve.SCR[ex].param_int[0], eve.SCR[ex].param_int[1]);
				DoneAnyway = true;
				break;
			#endregion

			#region do_activate_qwest

			// Restarts the event whose ID is param_str[0] at step 0, with an optional block-day
			// count, and hides its markers. It runs that event's script once, allowing fights only
			// with no enemy in aggro and the reward window closed. Afterwards, counters and visit
			// flags are zeroed when SaveIndex is -1.
			case 31:
				foreach (NewEvent ev in Events.Singletone.NewEventsList)
				{
					if (ev.ID == eve.SCR[ex].param_str[0])
					{
						ev.ENABLE.Set(1);
						ev.EXE.Set(0);
						ev.debug_EXE = 0;
						ev.DaysTo_Block.Set(0);
						if (eve.SCR[ex].param_int.Length > 0)
						{
							ev.DaysTo_Block.Set(eve.SCR[ex].param_int[0]);
						}
						for (int i = 0; i < ev.SCR.Length; i++)
						{
							if (ev.SCR[i].visualComponent != null)
							{
								ev.SCR[i].visualComponent.SetActive(false);
							}
						}
						NEW_DisablingEnablingEventsPoint(ev, NewControlling.EnemyInAGR == null && !NEW_UI_aditional.singletne.UI_evnt_revard.activeSelf);

						for (int i = 0; i < ev.SCR.Length; i++)
						{
							if (ev.SaveIndex == -1)
							{
								if (ev.SCR[i].param_int_save != null)
								{
									ev.SCR[i].param_int_save.Set(0);
								}
								if (ev.SCR[i].cmd == 37)
								{
									for (int j = 0; j < ev.SCR[i].param_bool.Length; j++)
									{
										ev.SCR[i].param_bool[j] = false;
									}
								}
							}
						}

						if (ev.NewQwestInJournal)
						{
							ev.NewQwestInJournal = false;
							CheckNewJournalMessage();
						}
						break;
					}
				}
				DoneAnyway = true;
				break;
			#endregion

			#region do_deactivate_qwest

			// Stops the named event (state 2 for legends, 0 otherwise), hides its markers and sets
			// an optional unblock-day count.
			case 32:
				foreach (NewEvent ev in Events.Singletone.NewEventsList)
				{
					if (ev.ID == eve.SCR[ex].param_str[0])
					{
						if (ev.IS_LEGEND)
						{
							ev.ENABLE.Set(2);
						}
						else
						{
							ev.ENABLE.Set(0);
						}

						for (int i = 0; i < ev.SCR.Length; i++)
						{
							if (ev.SCR[i].visualComponent != null)
							{
								ev.SCR[i].visualComponent.SetActive(false);
							}
						}

						if (eve.SCR[ex].param_int.Length > 0)
                        {
							ev.DaysTo_Unblock.Set(eve.SCR[ex].param_int[0]);
						}
						break;
					}
				}
				DoneAnyway = true;
				break;
			#endregion

			#region do_score_map

			// Switches to map param_int[0]. The delegate clears the track and open world, saves,
			// loads the map, saves again and restores the map UI. It runs behind the black screen
			// if the map is open, otherwise after the map is shown.
			case 33:
				int passLmapIndex = eve.SCR[ex].param_int[0];
				H_Core.H_delegate loadMAP = () =>
				{				
					NewGlobalMap.ClearMapTrack();
					NewGlobalMap.singletone.ClearOpenWorld();

					H_Core.GLOBAL_SAVE(false, false, true, false);
					MapLoader.singletone.LOAD_MAP(passLmapIndex);
					H_Core.GLOBAL_SAVE(false, true, true, false);

					NEW_UI_aditional.singletne.UI_map.SetActive(true);
					NEW_UI_aditional.singletne.UI_journBtn.SetActive(true);
					NEW_UI_aditional.singletne.UI_base_down.SetActive(true);
					NEW_UI_aditional.singletne.UI_base_MENU_HELP.SetActive(true);
					NEW_UI_aditional.singletne.Map_title_text.text = H_Localization.GetTextLang("mapname_" + passLmapIndex);
					NEW_UI_aditional.singletne.Map_title.SetActive(true);
					NEW_UI_aditional.singletne.Map_title_text.color = new Color32(231, 222, 156, 255);
					NEW_UI_aditional.singletne.Map_title_bg.color = new Color32(0, 17, 24, 230);
					NEW_DisablingEnablingEventsPoint(null, false, false);
				};

				if (NewGlobalMap.MapShowed)
				{
					H_blackScreen.CallBlackScreen(loadMAP);
				}
				else
				{
					NewGlobalMap.singletone.ShowMap(true, loadMAP);
				}
				DoneAnyway = true;
				break;
			#endregion

			#region do_is_have_new_journalmessage

			// Raises the new-journal flag and both buttons once; case 301 clears the flag and
			// recomputes the buttons from all events.
			case 38:
				if (eve.NewQwestInJournal == false)
				{
					Singletone.NewTask_journ_btn.SetActive(true);
					Singletone.NewTask_main_btn.SetActive(true);
					eve.NewQwestInJournal = true;
				}
				DoneAnyway = true;
				break;
			#endregion

			#region do_zero_new_journal_message

			case 301:
				if (eve.NewQwestInJournal == true)
				{
					eve.NewQwestInJournal = false;
					CheckNewJournalMessage();
				}
				DoneAnyway = true;
				break;
			#endregion

			#region do_hide_changeable_objects_and_stepcount

			// Full reset of this event: markers hidden, counters zeroed except on step-34 steps,
			// flags cleared. The cursor is set to -1 so that the caller's advance moves it to step
			// 0.
			case 303:
				for (int i = 0; i < eve.SCR.Length; i++)
				{
					if (eve.SCR[i].visualComponent != null)
					{
						eve.SCR[i].visualComponent.SetActive(false);
					}
				}

				for (int i = 0; i < eve.SCR.Length; i++)
				{
					if (eve.SCR[i].cmd != 34)
					{
						if (eve.SCR[i].param_int_save != null)
						{
							eve.SCR[i].param_int_save.Set(0);
						}
						if (eve.SCR[i].cmd == 37)
						{
							for (int j = 0; j < eve.SCR[i].param_bool.Length; j++)
							{
								eve.SCR[i].param_bool[j] = false;
							}
						}
					}
				}

				if (eve.NewQwestInJournal)
				{
					eve.NewQwestInJournal = false;
					CheckNewJournalMessage();
				}
				eve.EXE.Set(-1);
				eve.debug_EXE = -1;
				DoneAnyway = true;
				break;
			#endregion

			#region do_legend_town

			// Grants, or for a negative value takes, param_int[1] of item param_int[0]; -2 means
			// piastres and -1 gold with a notice. It is skipped while WillReciveGlobal is set.
			// When a choice is required, only the step whose param_int[2] equals the selected
			// trophy applies, and items with IsOfficer set are added with that flag.
			case 11:
				if (!M_Event_ResultWin.WillReciveGlobal)
				{
					if (!M_Event_ResultWin.RequireChoose || eve.SCR[ex].param_int[2] == M_Event_ResultWin.singletone.SelectedTrophy)
					{
						int GiveTowarIndex = eve.SCR[ex].param_int[0];
						int GiveTowarValue = eve.SCR[ex].param_int[1];
						if (GiveTowarIndex == -2)
                        {
							ConfigPanel.ChangePiastr(GiveTowarValue, true);
                        }
                        else if (GiveTowarIndex == -1)
                        {
							ConfigPanel.ChangeGold(GiveTowarValue);
							if (GiveTowarValue > 0)
							{
								H_Notify.AddNotify(H_Notify.singletone.Gold_Icon, 5, false, "+" + GiveTowarValue.ToString() + " ", false, false, true);
							}
							else
							{
								H_Notify.AddNotify(H_Notify.singletone.Gold_Icon, 5, false, GiveTowarValue.ToString() + " ", false, true, false);
							}
						}
						else
						{
							Tovar TT = ConfigPanel.Singleton.TowarsList.GetChild(GiveTowarIndex).GetComponent<Tovar>();

							if (GiveTowarValue > 0)
							{
								//INSURENCE
								bool INSURENCE_part = false;
								INSURENCE_part = TT.IsOfficer;
								ConfigPanel.AddTovarUNIVERSAL(GiveTowarIndex, GiveTowarValue, 0, INSURENCE_part, false);
								H_Notify.AddNotify(ConfigPanel.GetIconTovar(TT), 5, false, "+" + GiveTowarValue.ToString() + " ", TT._Type == AWE_global.SlotType.Flag || TT._Type == AWE_global.SlotType.Fraction, false, true);
							}
							else
							{
								ConfigPanel.DecTowarUNIVERSAL(GiveTowarIndex, -GiveTowarValue, 0);
								H_Notify.AddNotify(ConfigPanel.GetIconTovar(TT), 5, false, GiveTowarValue.ToString() + " ", TT._Type == AWE_global.SlotType.Flag || TT._Type == AWE_global.SlotType.Fraction, true, false);
							}

						}
					}
				}
				DoneAnyway = true;
				break;
			#endregion

			#region do_legend

			// Same choice rule, but the item goes to or from the storage of event param_event[0];
			// no money codes are handled here.
			case 17:
				if (!M_Event_ResultWin.RequireChoose || eve.SCR[ex].param_int[2] == M_Event_ResultWin.singletone.SelectedTrophy)
				{
					int GiveTowarIndex = eve.SCR[ex].param_int[0];
					int GiveTowarValue = eve.SCR[ex].param_int[1];

					Tovar TT = ConfigPanel.Singleton.TowarsList.GetChild(GiveTowarIndex).GetComponent<Tovar>();
					int StorageINDEX = eve.SCR[ex].param_event[0].SaveIndex;
					if (GiveTowarValue > 0)
                    {
						ConfigPanel.AddTovarUNIVERSAL(GiveTowarIndex, GiveTowarValue, StorageINDEX, false, false);
                    }
					else
                    {
						ConfigPanel.DecTowarUNIVERSAL(GiveTowarIndex, -GiveTowarValue, StorageINDEX);
                    }
				}
				DoneAnyway = true;
				break;
				#endregion
		}
		return (DoneAnyway);
	}

	/// <summary>
	/// Updates badges on the current marker of each enabled event, or only on concret_check when
	/// one is given, in which case the loop stops after its first pass. It acts only on a cursor at
	/// step 34, 77 or 78 that has a visual. Child 2 marks step 77, children 5 and 6 follow the
	/// step-34 counter, and children 3 and 4 are the legend and quest badges, hidden during the
	/// tutorial.
	/// </summary>
	public void Refresh_small_icons(NewEvent concret_check=null)
	{
		foreach (NewEvent ev in Singletone.NewEventsList)
		{
			NewEvent EVE = ev;
			if (concret_check != null)
			{
				EVE = concret_check;
			}
			if (EVE.ENABLE.Get() == 1)
			{
				if (EVE.EXE.Get() < EVE.SCR.Length)
				{
					if (EVE.SCR[EVE.EXE.Get()].cmd == 34 || EVE.SCR[EVE.EXE.Get()].cmd == 77 || EVE.SCR[EVE.EXE.Get()].cmd == 78)
					{
						bool qs = false;
						bool ls = false;
						int EX = EVE.EXE.Get();
						bool show_yep = false;
						if (EVE.SCR[EX].visualComponent != null)
						{
							if (EVE.SCR[EX].cmd == 34)
							{
								int ICONTYPE = EVE.SCR[EX].param_int_save.Get();
								EVE.SCR[EX].visualComponent.transform.GetChild(5).gameObject.SetActive(ICONTYPE > 100);
								EVE.SCR[EX].visualComponent.transform.GetChild(6).gameObject.SetActive(ICONTYPE < 100);
							}
							EVE.SCR[EX].visualComponent.transform.GetChild(2).gameObject.SetActive(EVE.SCR[EX].cmd == 77);

							// First badge source: the event's own next step is 78. Legend or quest
							// comes from this event, and visibility from its ShowOnMap.
							if (EX + 1 < EVE.SCR.Length)
							{
								if (EVE.SCR[EX + 1].cmd == 78)
								{
									if (EVE.IS_LEGEND)
									{
										ls = true;
									}
									else
									{
										qs = true;
									}
									show_yep = EVE.ShowOnMap;
								}
							}
							// Second badge source: another enabled event whose run from its cursor
							// up to the next WAIT or DO has a step 36 naming this event, or a step
							// 37 listing it as not yet visited. Such a step counts when it is the
							// cursor or the step before it passed; a matching step 36 adds to
							// visibility even when it does not count.
							if (!ls && !qs)
							{
								foreach (NewEvent OtherEv in Singletone.NewEventsList)
								{
									if (OtherEv.ENABLE.Get() == 1)
									{
										int EX2 = OtherEv.EXE.Get();
										for (int t = EX2; t < OtherEv.SCR.Length; t++)
										{
											int cmd = OtherEv.SCR[t].cmd;
											if (t > EX2)
											{
												if (OtherEv.SCR[t].WAIT || OtherEv.SCR[t].DO)
												{
													break;
												}
											}

											if (cmd == 36)
											{
												if (OtherEv.SCR[t].param_event[0] == EVE)
												{
													if (t == EX2 || (t > EX2 && OtherEv.SCR[t - 1].PassThisIF))
													{
														if (OtherEv.IS_LEGEND)
														{
															ls = true;
														}
														else
														{
															qs = true;
														}
													}
													show_yep = show_yep || OtherEv.ShowOnMap;
												}
											}
											else if (cmd == 37)
											{
												if (t == EX2 || (t > EX2 && OtherEv.SCR[t - 1].PassThisIF))
												{
													for (int item = 0; item < OtherEv.SCR[t].param_event.Length; item++)
													{
														if (OtherEv.SCR[t].param_event[item] == EVE && OtherEv.SCR[t].param_bool[item] ==false)
														{
															if (OtherEv.IS_LEGEND)
															{
																ls = true;
															}
															else
															{
																qs = true;
															}
															show_yep = show_yep || OtherEv.ShowOnMap;
														}
													}
												}

											}
										}
									}
								}
							}
							//отрубание квестов по тутору
							if (TUT.TUT_enabled)
							{
								EVE.SCR[EX].visualComponent.transform.GetChild(3).gameObject.SetActive(false);
								EVE.SCR[EX].visualComponent.transform.GetChild(4).gameObject.SetActive(false);
							}
							else
							{
								EVE.SCR[EX].visualComponent.transform.GetChild(3).gameObject.SetActive(ls && show_yep);
								EVE.SCR[EX].visualComponent.transform.GetChild(4).gameObject.SetActive(qs && show_yep);
							}
						}
					}
				}
			}
			if (concret_check != null)
			{
				break;
			}
		}
	}

	/// <summary>
	/// Rewinds eve's cursor to the first step of the run of IF steps directly before EXE, zeroing
	/// step-1 counters in that run and showing the marker there. It returns false and leaves the
	/// cursor alone when EXE is 0 or the step before it is not an IF. Steps DO, IF, IF, WAIT with
	/// EXE 3 land on step 1.
	/// </summary>
	public bool Back_TO_First_IF(NewEvent eve, int EXE)
	{
		int ExeUstan = -1;
		for (int i = EXE - 1; i >= 0; i--)
		{
			if (eve.SCR[i].IF)
			{
				ExeUstan = i;

				if (eve.SCR[i].cmd == 1)
				{
					eve.SCR[i].param_int_save.Set(0);
				}
			}
			else
			{
				break;
			}
		}
		if (ExeUstan != -1)
		{
			if (ExeUstan != EXE)
			{
				eve.EXE.Set(ExeUstan);
				eve.debug_EXE = ExeUstan;
				if (eve.SCR[ExeUstan].visualComponent != null)
				{
					eve.SCR[ExeUstan].visualComponent.SetActive(eve.ShowOnMap);
				}
				return true;
			}
		}
		return (false);
	}

	/// <summary>
	/// Script interpreter: for each enabled event, or only Focus, it loops on the cursor step. It
	/// advances past passed IFs and completed DOs and handles answered WAITs, stopping at an
	/// unanswered WAIT, a failed IF or an incomplete DO. Nothing runs while the player ship is
	/// defeated.
	/// </summary>
	public void NEW_DisablingEnablingEventsPoint(NewEvent Focus = null, bool CanExecuteFight = true, bool AllowDecline = false)
	{

        if (!T_Core.MyShip.DEFEATED)
        {
			// Fights are blocked by an open message, by being in town with the map closed unless a
			// town was clicked, by LockFightInOpenWorld above 0.1, or by the tutorial.
			if (H_Message.singletone.MsgWin.activeSelf)
			{
				CanExecuteFight = false;
			}

			if (InTown && !NewGlobalMap.MapShowed && !PointOnMap.ClickedTown)
			{
				CanExecuteFight = false;
			}

			if (Events.LockFightInOpenWorld > 0.1f)
			{
				CanExecuteFight = false;
			}

			if (TUT.TUT_enabled)
			{
				CanExecuteFight = false;
			}

			Debug.Log("can exe fight = " + CanExecuteFight);
			DoneOneFightPerCheck = false;
			// Runs only while the result window is closed, or when Focus is the event whose text
			// it shows.
			if (!M_Event_ResultWin.singletone.MySelf.activeSelf || ShowText_Event == Focus)
			{
				foreach (NewEvent ev in Events.Singletone.NewEventsList)
				{
					if (Focus == null || ev == Focus)
					{
						if (ev.ENABLE.Get() == 1)
						{
							// In dev mode a pending SET_EXE jumps the cursor once and is then
							// cleared.
							if (H_Core.DEV_MODE)
							{
								if (ev.SET_EXE != -1)
								{
									ev.EXE.Set(ev.SET_EXE);
									ev.debug_EXE = ev.SET_EXE;
									ev.SET_EXE = -1;
								}
							}
							int FINITE = 0;
							while (true)
							{
								int EX = ev.EXE.Get();
								if (EX >= ev.SCR.Length)
								{
									break;
								}

								int cmd = ev.SCR[EX].cmd;
								// WAIT step: a forward answer hides this and every earlier marker
								// and advances, finishing the event on its last step. A back
								// answer rewinds to the start of the preceding IF run, or one
								// step, clamped at 0, and the loop re-checks from there.
								if (ev.SCR[EX].WAIT)
								{
									if (ev.Answer_FORVARD)
									{
										ev.Answer_FORVARD = false;
										ev.Answer_BACK = false;
										if (ev.SCR[EX].visualComponent != null)
										{
											ev.SCR[EX].visualComponent.SetActive(false);
										}

										for (int i = EX - 1; i >= 0; i--)
										{
											if (ev.SCR[i].visualComponent != null)
											{
												ev.SCR[i].visualComponent.SetActive(false);
											}
										}

										if (ev.EXE.Get() < (ev.SCR.Length - 1))
										{
											ev.EXE += 1;
											ev.debug_EXE++;
										}
										else
										{
											// Completion: legends go to state 2 and count as done
											// legends; others go to 0 and count if they are
											// quests. Markers, counters and visit flags are reset,
											// and the journal buttons are recomputed.
											if (ev.IS_LEGEND)
											{
												ev.ENABLE.Set(2);
												Journal.Stat_Done_Legends += 1;
											}
											else
											{
												ev.ENABLE.Set(0);
												if (ev.HAVE_QWEST)
												{
													Journal.Stat_Done_Qwests += 1;
												}
											}

											for (int i = 0; i < ev.SCR.Length; i++)
											{
												if (ev.SCR[i].visualComponent != null)
												{
													ev.SCR[i].visualComponent.SetActive(false);
												}
											}

											for (int i = 0; i < ev.SCR.Length; i++)
											{
												if (ev.SCR[i].param_int_save != null)
												{
													ev.SCR[i].param_int_save.Set(0);
												}
												if (ev.SCR[i].cmd == 37)
												{
													for (int j = 0; j < ev.SCR[i].param_bool.Length; j++)
													{
														ev.SCR[i].param_bool[j] = false;
													}
												}
											}

											if (ev.NewQwestInJournal)
											{
												ev.NewQwestInJournal = false;
												CheckNewJournalMessage();
											}
											break;
										}
									}
									else if (ev.Answer_BACK)
									{
										ev.Answer_FORVARD = false;
										ev.Answer_BACK = false;
										if (ev.SCR[EX].visualComponent != null)
										{
											ev.SCR[EX].visualComponent.SetActive(false);
										}
										if (!Back_TO_First_IF(ev, EX))
										{
											ev.EXE -= 1;
											ev.debug_EXE--;
										}
										if (ev.EXE.Get() < 0)
										{
											ev.EXE.Set(0);
											ev.debug_EXE = 0;
										}
									}
									else
									{
										// No answer yet: CheckWait shows markers or starts the
										// fight, and this event's loop stops.
										CheckWait(ev, EX, cmd, CanExecuteFight, AllowDecline);
										break;
									}
								}
								else
								{
									// IF step: a pass advances. A fail at step 0 just waits;
									// elsewhere the cursor rewinds to the start of the IF run, so
									// the whole run is checked again on the next pass.
									if (ev.SCR[EX].IF || (ev.SCR[EX].IF && ev.SCR[EX].WAIT))
									{
										if (PassIF(ev, EX, cmd))
										{
											if (ev.EXE.Get() < (ev.SCR.Length - 1))
											{
												ev.EXE += 1;
												ev.debug_EXE++;
											}
											else
											{
												if (ev.IS_LEGEND)
												{
													ev.ENABLE.Set(2);
													Journal.Stat_Done_Legends += 1;
												}
												else
												{
													ev.ENABLE.Set(0);
													if (ev.HAVE_QWEST)
													{
														Journal.Stat_Done_Qwests += 1;
													}
												}

												for (int i = 0; i < ev.SCR.Length; i++)
												{
													if (ev.SCR[i].visualComponent != null)
													{
														ev.SCR[i].visualComponent.SetActive(false);
													}
												}

												// Finishing through an IF keeps the counters of
												// steps 7, 14, 27, 29 and 30; the WAIT and DO paths
												// zero them all.
												for (int i = 0; i < ev.SCR.Length; i++)
												{
													if (ev.SCR[i].param_int_save != null)
													{
														if (ev.SCR[i].cmd != 7 && ev.SCR[i].cmd != 14 && ev.SCR[i].cmd != 27 && ev.SCR[i].cmd != 29 && ev.SCR[i].cmd != 30)
														{
															ev.SCR[i].param_int_save.Set(0);
														}
													}
													if (ev.SCR[i].cmd == 37)
													{
														for (int j = 0; j < ev.SCR[i].param_bool.Length; j++)
														{
															ev.SCR[i].param_bool[j] = false;
														}
													}
												}

												if (ev.NewQwestInJournal)
												{
													ev.NewQwestInJournal = false;
													CheckNewJournalMessage();
												}
												break;
											}
										}
										else
										{
											if (EX == 0)
											{
												break;
											}
											else
											{
												Back_TO_First_IF(ev, EX);
												break;
											}
										}
									}
									else
									{
										// DO step: a true result from Do_it advances or finishes
										// the event; false leaves the cursor here.
										if (ev.SCR[EX].DO)
										{
											if (Do_it(ev, EX, cmd))
											{
												if (ev.EXE.Get() < (ev.SCR.Length - 1))
												{
													ev.EXE += 1;
													ev.debug_EXE++;
												}
												else
												{
													if (ev.IS_LEGEND)
													{
														ev.ENABLE.Set(2);
														Journal.Stat_Done_Legends += 1;
													}
													else
													{
														ev.ENABLE.Set(0);
														if (ev.HAVE_QWEST)
														{
															Journal.Stat_Done_Qwests += 1;
														}
													}

													for (int i = 0; i < ev.SCR.Length; i++)
													{
														if (ev.SCR[i].visualComponent != null)
														{
															ev.SCR[i].visualComponent.SetActive(false);
														}
													}

													for (int i = 0; i < ev.SCR.Length; i++)
													{
														if (ev.SCR[i].param_int_save != null)
														{
															ev.SCR[i].param_int_save.Set(0);
														}
														if (ev.SCR[i].cmd == 37)
														{
															for (int j = 0; j < ev.SCR[i].param_bool.Length; j++)
															{
																ev.SCR[i].param_bool[j] = false;
															}
														}
													}

													if (ev.NewQwestInJournal)
													{
														ev.NewQwestInJournal = false;
														CheckNewJournalMessage();
													}
													break;
												}
											}
											else
											{
												break;
											}
										}
									}
								}
								// Guard: after 1001 turns of the loop for one event, it stops with
								// a message naming the event. A step with none of the WAIT, IF and
								// DO flags leaves the cursor unchanged, so its loop ends here.
								FINITE++;
								if (FINITE > 1000)
								{
									H_Message.ShowMessage("INFINITY BREAKED in" + ev.NAME, "OK", null);
									break;
								}
							}
						}
					}
				}
			}
		}
	}

	#endregion

	public GameObject NewTask_main_btn;
	public GameObject NewTask_journ_btn;
	public Material StarsMtrl;
	public Transform StarsTransfor;
	public Transform SkyBoxTranform;

	/// <summary>
	/// Current weather flags, rerolled on each hour pass; RainPower and WindPower ease toward 1 or
	/// 0 to follow them.
	/// </summary>
	public static bool RAIN;
	public static bool WIND;

	public static float RainPower;
	public static float WindPower;

	/// <summary>
	/// Fog density and the target it eases toward at 0.007 per call.
	/// </summary>
	public static float FogPower = 0.04f;
	public static float FogPowerTarg = 0.04f;

	/// <summary>
	/// Skybox index shown and index wanted; SwitchSkyProc is the fade used to hide the swap between
	/// them.
	/// </summary>
	static int CurrentSkyBox;
	public static int TargetSkyBox;
	static float SwitchSkyProc;

	public SpriteRenderer Sun;
	public SpriteRenderer Moon;
	public SpriteRenderer MoonHalf;

	static float debug;
	/// <summary>
	/// Called with hourpass true on each game hour to reroll weather; otherwise it keeps easing
	/// water, fog, rain and wind. On every call it sets light and colours from DayProc. It reads
	/// Singletone for scene objects, so Awake must have run first.
	/// </summary>
	public static void SetWeather(bool hourpass = false)
	{
		//water---
		if (HighWATER != TargHightWATER)
		{
			// While a water-level change is pending the multiplier sinks to 0.05; only then is
			// HighWATER switched and the water objects told, so the swap happens with flattened
			// water.
			H_math.Fade(ref WaterChanger, 0.05f, 0.05f);
			if (WaterChanger == 0.05f)
			{
				HighWATER = TargHightWATER;
				T_Core.MySelf.SingletonePC.SetHighWater(HighWATER);
				if(T_Core.MySelf.SingletoneMobile!=null)
                {
					T_Core.MySelf.SingletoneMobile.SetHighWater(HighWATER);
				}
			}
		}
		else
		{
			if (T_Core.MyShip != null)
			{
				if (T_Core.MyShip.UnderAbordage != null)
				{
					H_math.Fade(ref WaterChanger, 0.5f, 0.2f);
				}
				else if (InTown)
				{
					H_math.Fade(ref WaterChanger, 0.33f, 0.25f);
				}
				else
				{
					H_math.Fade(ref WaterChanger, 1f, 0.05f);
				}
			}
		}

		//----weather---
		if (hourpass)
		{
			bool WINDp = WIND;
			bool RAINp = RAIN;

			// Target level from the water grid cell under the ship, with world x and z converted
			// like the other map coordinates.
			TargHightWATER = NewGlobalMap.waterIndex[NewGlobalMap.WrldToGridX((T_Core.MyShip.transform.position.x + NewGlobalMap.OFFSET.x) / NewGlobalMap.SCALE_COORD), NewGlobalMap.WrldToGridY((T_Core.MyShip.transform.position.z + NewGlobalMap.OFFSET.z) / NewGlobalMap.SCALE_COORD)];
			// In a network room with the map closed, rain uses the network chance and is sent to
			// the others. High water always brings wind.
			if (PhotonNetwork.inRoom && !NewGlobalMap.MapShowed)
			{
				RAIN = GetWeatherByDay(RainHourPassNetChance);
				H_Network.SendRain();
			}
			else
			{
				RAIN = GetWeatherByDay(RainHourPassChance);
			}

			WIND = GetWeatherByDay(WindHourPassChance) || HighWATER;
			// Either torn flag forces rain and wind. Otherwise, any ship with FracIndex 3 and
			// artefact 6 in both of its first two slots forces rain.
			if (H_Network.singletone.torn1.showed || H_Network.singletone.torn2.showed)
			{
				RAIN = true;
				WIND = true;
			}
			else
			{
				foreach (GameObject go in Ship.ShipsArray)
				{
					Ship shp = go.GetComponent<Ship>();
					if (shp.FracIndex == 3 && shp.ArtefactOnBoard[0] == 6 && shp.ArtefactOnBoard[1] == 6)
					{
						RAIN = true;
						break;
					}
				}
			}

			// Rain starting picks a new skybox from 0 to 3. Any change plays or pauses the wind
			// sound and toggles the camera's first two particle children for rain and wind.
			if (!RAINp && RAIN)
			{
				TargetSkyBox = UnityEngine.Random.Range(0, 4);
			}

			if (WINDp != WIND || RAINp != RAIN)
			{
				if (WIND)
				{
					if(T_Core.MySelf.SingletonePC.MyWind != null)
                    {
						T_Core.MySelf.SingletonePC.MyWind.Play();
					}
					if (T_Core.MySelf.SingletoneMobile != null)
					{
						T_Core.MySelf.SingletoneMobile.MyWind.Play();
					}
				}
				else
				{
					if (T_Core.MySelf.SingletonePC.MyWind != null)
					{
						T_Core.MySelf.SingletonePC.MyWind.Pause();
					}
					if (T_Core.MySelf.SingletoneMobile != null)
					{
						T_Core.MySelf.SingletoneMobile.MyWind.Pause();
					}
				}

				if (H_camera.CurCamera.transform.childCount != 0 && H_camera.CurCamera.transform.GetChild(0).GetComponent<ParticleSystem>() != null)
				{
					H_camera.CurCamera.transform.GetChild(0).GetComponent<ParticleSystem>().enableEmission = RAIN;
					H_camera.CurCamera.transform.GetChild(1).GetComponent<ParticleSystem>().enableEmission = WIND;
				}
			}

			// Fog target: 0.025 to 0.035, plus 0.006 for wind and 0.009 for rain. Between DayProc
			// 5 and 7 it adds 0.03, with a 50 in 100 chance of another 0.03, and between 5.5 and
			// 6.5 a 30 in 100 chance of 0.04 more. The highest result is 0.15.
			FogPowerTarg = UnityEngine.Random.Range(0.025f, 0.035f);
			if (WIND)
			{
				FogPowerTarg += 0.006f;
			}
			if (RAIN)
			{
				FogPowerTarg += 0.009f;
			}

			if (NewGlobalMap.DayProc >= 5 && NewGlobalMap.DayProc <= 7)
			{
				FogPowerTarg += 0.03f;
				if (UnityEngine.Random.Range(0, 100) < 50)
				{
					FogPowerTarg += 0.03f;
				}
				if (NewGlobalMap.DayProc >= 5.5f && NewGlobalMap.DayProc <= 6.5f)
				{
					if (UnityEngine.Random.Range(0, 100) < 30)
					{
						FogPowerTarg += 0.04f;
					}
				}
			}

			// Fire time is 6, or 3 in rain. The precision offset is 1, less 0.05 for wind and 0.15
			// for rain, giving 0.8 with both.
			WeatherController.WEA_FireTime = 6;
			WeatherController.WEA_PrecissinOffset = 1.0f;

			if (WIND)
			{
				WeatherController.WEA_PrecissinOffset -= 0.05f;
			}
			if (RAIN)
			{
				WeatherController.WEA_PrecissinOffset -= 0.15f;
			}

			if (RAIN)
			{
				WeatherController.WEA_FireTime = 3;
			}
		}

		if (RAIN)
		{
			H_math.Fade(ref RainPower, 1, 0.1f);
		}
		else
		{
			H_math.Fade(ref RainPower, 0, 0.1f);
		}

		if (WIND)
		{
			H_math.Fade(ref WindPower, 1, 0.1f);
		}
		else
		{
			H_math.Fade(ref WindPower, 0, 0.1f);
		}
		H_math.Fade(ref FogPower, FogPowerTarg, 0.007f);

		RenderSettings.fogDensity = FogPower;

		// Wave speed is 0.8 plus (0.4 wind + 0.2 rain, + 0.8 at high water) times WaterChanger.
		// Full wind and rain at normal water with a multiplier of 1 give 1.4, and ofs2Speed
		// follows at -0.14.
		if (HighWATER)
		{
			SeaWaterAnim.waterSpeed = 0.8f + (WindPower * 0.4f + RainPower * 0.2f + 0.8f) * WaterChanger;
		}
		else
		{
			SeaWaterAnim.waterSpeed = 0.8f + (WindPower * 0.4f + RainPower * 0.2f) * WaterChanger;
		}
		SeaWaterAnim.ofs2Speed = -SeaWaterAnim.waterSpeed * 0.1f;

		// Water height is (11 + 3.5 wind + 2.6 rain) times WaterChanger, times 0.7 at high water,
		// so a full storm at normal water gives 17.1.
		if (T_Core.MySelf.SingletonePC.gameObject.activeSelf)
		{
			if (HighWATER)
			{
				T_Core.MySelf.SingletonePC.transform.localScale = new Vector3(10, (11 + WindPower * 3.5f + RainPower * 2.6f) * WaterChanger * 0.7f, 10);
			}
			else
            {
				T_Core.MySelf.SingletonePC.transform.localScale = new Vector3(10, (11 + WindPower * 3.5f + RainPower * 2.6f) * WaterChanger, 10);
			}
		}
		else
        {
			if(HighWATER)
            {
				T_Core.MySelf.SingletonePC.transform.localScale = new Vector3(10, (11 + WindPower * 3.5f + RainPower * 2.6f) * WaterChanger * 0.7f, 10);
			}
			else
            {
				T_Core.MySelf.SingletonePC.transform.localScale = new Vector3(10, (11 + WindPower * 3.5f + RainPower * 2.6f) * WaterChanger, 10);
			}
		}

		//------LIGHT
		float deg = -(NewGlobalMap.DayProc - 1.5f) / 12 * H_math.PI;
		// The sun angle turns half a circle per 12 hours from DayProc 1.5, and its height is
		// -sin(deg + PI/2)*0.3 + 0.05. At 13.5, deg is -PI and the height 0.35; at 1.5, the height
		// is -0.25. The map view uses a fixed angle and +0.15.
		float sinus = -Mathf.Sin(deg + H_math.PI05) * 0.3f + 0.05f;
		if (NewGlobalMap.MapShowed)
		{
			deg = -1.375f * H_math.PI;
			sinus = -Mathf.Sin(deg + H_math.PI05) * 0.3f + 0.15f;
			WeatherController.SetLightPos(deg, sinus);
		}

		// The sun shows between DayProc 4 and 23. At night the light turns half a circle with 70
		// percent of the negated height, and the full moon sprite shows on days 12 to 18, the half
		// one otherwise.
		if (NewGlobalMap.DayProc > 4 && NewGlobalMap.DayProc < 23)
		{
			if (!NewGlobalMap.MapShowed)
			{
				WeatherController.SetLightPos(deg, sinus);
			}
			Singletone.Sun.gameObject.SetActive(true);
			Singletone.MoonHalf.gameObject.SetActive(false);
			Singletone.Moon.gameObject.SetActive(false);
		}
		else
		{
			Singletone.Sun.gameObject.SetActive(false);
			if (!NewGlobalMap.MapShowed)
			{
				WeatherController.SetLightPos(deg + H_math.PI, -sinus * 0.7f);
			}
			
			//moon sprite right
			int DaysFull = NewGlobalMap.Day.Get();
			if (DaysFull < 19 && DaysFull > 11)
            {
				Singletone.MoonHalf.gameObject.SetActive(false);
				Singletone.Moon.gameObject.SetActive(true);
			}
			else
            {
				Singletone.MoonHalf.gameObject.SetActive(true);
				Singletone.Moon.gameObject.SetActive(false);
			}
		}

		//------COLORS


		int hourpf = (int)NewGlobalMap.DayProc;
		// Palette blend from the previous hour's entry to the current one by the fractional hour.
		// DayProc 10.25 gives 0.75 of entry 9 and 0.25 of entry 10, and hour 0 blends from entry
		// 23. The map view fixes it at entry 17.
		if (hourpf > 23)
		{
			hourpf -= 24;
		}
		int hours = hourpf - 1;

		if (hours == -1)
		{
			hours = 23;
		}
		float hourProgress = NewGlobalMap.DayProc - ((int)NewGlobalMap.DayProc);
		if (NewGlobalMap.MapShowed)
        {
			hours = 17;
			hourpf = 18;
			hourProgress = 0;
        }
		Color LightColorFull = Singletone.HoursColor_Light[hours] * (1- hourProgress) + Singletone.HoursColor_Light[hourpf] * (hourProgress);
		Color LightHazeColorFull = Singletone.HoursColor_HAZE[hours] * (1 - hourProgress) + Singletone.HoursColor_HAZE[hourpf] * (hourProgress);
		Color FOGColorFull = Singletone.HoursColor_Fog[hours] * (1 - hourProgress) + Singletone.HoursColor_Fog[hourpf] * (hourProgress);
		Color ShadowColorFull = Singletone.HoursColor_Shadow[hours] * (1 - hourProgress) + Singletone.HoursColor_Shadow[hourpf] * (hourProgress);

		float ALPHA_HAZEp = LightHazeColorFull.a;

		// Rain scales each colour by 1 - 0.6 rain and adds grey plus black, (0.5, 0.5, 0.5, 2),
		// times 0.3 rain. At full rain that is 0.4 of the colour plus (0.15, 0.15, 0.15, 0.6).
		if (RainPower > 0)
		{
			LightColorFull = LightColorFull * (1 - RainPower*0.6f) + (Color.grey + Color.black) * (RainPower * 0.3f);
			LightHazeColorFull = LightHazeColorFull * (1 - RainPower * 0.6f) + (Color.grey + Color.black) * (RainPower * 0.3f);
			FOGColorFull = FOGColorFull * (1 - RainPower * 0.6f) + (Color.grey + Color.black) * (RainPower * 0.3f);
			ShadowColorFull = ShadowColorFull * (1 - RainPower * 0.6f) + (Color.grey + Color.black) * (RainPower * 0.3f);
		}

		// The haze alpha is restored after the rain blend. Star tint alpha is -5 times the sun
		// height less 0.6 rain, so 1.25 at height -0.25 without rain.
		LightHazeColorFull.a = ALPHA_HAZEp;

		//stars
		Singletone.StarsMtrl.SetColor("_Tint", new Color(0, 0, 0, -sinus * 5 - RainPower * 0.6f));

		//moon
		Color MoonSColor = new Color(0.6f, 0.6f, 0.6f, LightHazeColorFull.a);
		// Both moon sprites use a fixed grey with the haze alpha.
		Singletone.Moon.color = MoonSColor;
		Singletone.MoonHalf.color = MoonSColor;

		//godrays
		if (H_camera.CurCamera.GetComponent<SunShafts>() != null)
		{
			H_camera.CurCamera.GetComponent<SunShafts>().sunColor = LightHazeColorFull;
			H_camera.CurCamera.GetComponent<SunShafts>().sunShaftIntensity = LightHazeColorFull.a * 0.6f + FogPower * 1.5f;
		}

		// The sun takes the haze colour, Haze1 80 percent of its alpha and Haze2 56 percent.
		Singletone.Sun.color = LightHazeColorFull;
		LightHazeColorFull.a *= 0.8f;
		Singletone.Haze1.color = LightHazeColorFull;
		LightHazeColorFull.a *= 0.7f;
		Singletone.Haze2.color = LightHazeColorFull;

		WeatherController.dirmain.color = LightColorFull;
		RenderSettings.fogColor = FOGColorFull;
		// Skybox swap: the tint alpha rises to 1, the material is swapped at 1, then the alpha
		// falls back to 0.
		if (TargetSkyBox != CurrentSkyBox)
		{
			H_math.Fade(ref SwitchSkyProc, 1, 0.07f);
			if (SwitchSkyProc == 1)
			{
				CurrentSkyBox = TargetSkyBox;
				WeatherController.Singletoon.CurrentSkyBoxMaterial = WeatherController.Singletoon.SkyBoxMaterialTextures[TargetSkyBox];
				SkyBoxAlign.MyRneder.material = WeatherController.Singletoon.CurrentSkyBoxMaterial;
			}
		}
		else
		{
			H_math.Fade(ref SwitchSkyProc, 0, 0.07f);
		}
		FOGColorFull.a = SwitchSkyProc;
		WeatherController.Singletoon.CurrentSkyBoxMaterial.SetColor("_Tint", FOGColorFull);

		RenderSettings.ambientLight = ShadowColorFull;

		WeatherController.Was_LightGamma = LightColorFull;
		WeatherController.Was_FogGamma = FOGColorFull;
		WeatherController.Was_ShadowsGamma = ShadowColorFull;
		//—---FLASH
		if (RAIN)
		{
			// Lightning in rain: the timer counts down, and each flash resets it to 2, 3 or 4
			// seconds, as the int overload of Random.Range excludes 5.
			Flash -= Time.deltaTime;
			if (Flash < 0)
			{
				WeatherController.FlashLight(0.3f, 1.2f);
				Flash = Random.Range(2, 5);			
			}
		}

		WeatherController.Was_LightGamma = LightColorFull;
		WeatherController.Was_FogGamma = FOGColorFull;
		WeatherController.Was_ShadowsGamma = ShadowColorFull;
	}

	/// <summary>
	/// Sets the singleton used by the static and delegate code, and rolls starting rain and wind at
	/// 80 and 60 percent, halved by day.
	/// </summary>
	void Awake()
	{
		Singletone = this;
		RAIN = GetWeatherByDay(RainInitChance);
		WIND = GetWeatherByDay(WindInitChance);

	}

	/// <summary>
	/// Shows both new-task buttons only if some enabled event still has its journal flag.
	/// </summary>
	public void CheckNewJournalMessage()
	{
		Singletone.NewTask_journ_btn.SetActive(false);
		Singletone.NewTask_main_btn.SetActive(false);
		foreach (NewEvent ev in Events.Singletone.NewEventsList)
        {
			if (ev.ENABLE.Get() == 1 && ev.NewQwestInJournal)
			{
				Singletone.NewTask_journ_btn.SetActive(true);
				Singletone.NewTask_main_btn.SetActive(true);
				break;
			}
		}
	}

	/// <summary>
	/// Sets the journal buttons and applies one non-hourly weather step.
	/// </summary>
	void Start()
	{
		CheckNewJournalMessage();
		SetWeather(false);
	}

	/// <summary>
	/// Countdown to the next lightning flash, and the timer behind Update's half-second checks.
	/// </summary>
	static float Flash = 4;
	static float Freq_halfsec;
	/// <summary>
	/// On the map it animates the bars and their shadow. Off the map it fades the fight lock, hides
	/// the bars and turns sky and stars. About twice a second it runs the escape check and the
	/// pickup UI.
	/// </summary>
	void Update()
    {
		if (NewGlobalMap.MapShowed)
        {
			if (FightBAR_cnt != 0)
			{
				H_math.Fade(ref FightBAR_shadowAlpha, 0.7f, 0.5f);
				FightBAR_shadow.color = Color.black * FightBAR_shadowAlpha;

				if (!FightBAR_shadow.gameObject.activeSelf)
				{
					FightBAR_shadow.gameObject.SetActive(true);
				}
			}

			for (int i = 0; i < 3; i++)
			{
				if (FightBAR[i].activeSelf)
				{
					float skipFill = FightBAR_skip2[i].fillAmount;
					// Fill eases toward 0.14 + 0.7 times skipValue, which is 0.84 at the starting
					// value of 1.
					H_math.Flow(ref skipFill, 0.14f + FightBAR_skipValue[i] * 0.7f, 3, 4);
					FightBAR_skip1[i].fillAmount = skipFill;
					FightBAR_skip2[i].fillAmount = skipFill;
					FightBAR_skip3[i].fillAmount = skipFill;
					bool Appearadding = false;
					if (FightBAR_appearCURR[i] != FightBAR_appearTARG[i])
					{
						Appearadding = true;
						H_math.Fade(ref FightBAR_appearCURR[i], FightBAR_appearTARG[i], 4);
						H_math.Flow(ref FightBAR_appearCURR[i], FightBAR_appearTARG[i], 1, 2);
						// A bar that has fully left (below -143) is hidden and the rest re-centre.
						// Bars 50 or more off centre move 103 toward it, and if one side was
						// occupied the others shift the same way.
						if (FightBAR_appearTARG[i] < 0)
						{
							if (FightBAR_appearCURR[i] < (-144 + 1))
							{
								FightBAR_cnt--;
								if (FightBAR_cnt < 0)
								{
									FightBAR_cnt = 0;
								}
								FightBAR[i].SetActive(false);


								bool iss_HAVE_ancored_right = false;
								bool iss_HAVE_ancored_left = false;
								for (int o = 0; o < 3; o++)
								{
									if (Events.Singletone.FightBAR[o].activeSelf)
									{
										if (Events.Singletone.FightBAR_slide_TARG[o] <= -50)
										{
											iss_HAVE_ancored_right = true;
											break;
										}
									}
								}

								for (int o = 0; o < 3; o++)
								{
									if (Events.Singletone.FightBAR[o].activeSelf)
									{
										if (Events.Singletone.FightBAR_slide_TARG[o] >= 50)
										{
											iss_HAVE_ancored_left = true;
											break;
										}
									}
								}

								for (int o = 0; o < 3; o++)
								{
									if (Events.Singletone.FightBAR[o].activeSelf && Events.Singletone.FightBAR_slide_TARG[o] <= -50)
									{
										Events.Singletone.FightBAR_slide_TARG[o] += (103);
									}
									else if (Events.Singletone.FightBAR[o].activeSelf && Events.Singletone.FightBAR_slide_TARG[o] >= 50)
									{
										Events.Singletone.FightBAR_slide_TARG[o] -= (103);
									}
									else if (iss_HAVE_ancored_right)
									{
										Events.Singletone.FightBAR_slide_TARG[o] += (103);
									}
									else if (iss_HAVE_ancored_left)
									{
										Events.Singletone.FightBAR_slide_TARG[o] -= (103);
									}
								}
							}
						}
					}
					if (FightBAR_slide_CURR[i] != FightBAR_slide_TARG[i])
					{
						Appearadding = true;
						H_math.Fade(ref FightBAR_slide_CURR[i], FightBAR_slide_TARG[i], 4);
						H_math.Flow(ref FightBAR_slide_CURR[i], FightBAR_slide_TARG[i], 1, 2);
					}

					if (Appearadding)
					{
						FightBAR_rect[i].anchoredPosition = new Vector2(FightBAR_slide_CURR[i], FightBAR_appearCURR[i]);
					}
				}
			}
		}
        else
        {
			if(!NEW_UI_aditional.singletne.UI_fight.activeSelf&& !NewControlling.singletone.BoardingResult.activeSelf)
            {
				H_math.Fade(ref LockFightInOpenWorld, 0, 1);
			}
			if(FightBAR[0].activeSelf||FightBAR[1].activeSelf|| FightBAR[2].activeSelf)
            {
				for(int o=0;o<FightBAR.Length;o++)
                {
					FightBAR[o].SetActive(false);
				}
            }
        }

		// The shadow fades out when no bars are counted, the map is closed, or every bar is below
		// 40.
		if (FightBAR_cnt==0 || (!NewGlobalMap.MapShowed || (FightBAR_appearCURR[0] < 40 && FightBAR_appearCURR[1] < 40 && FightBAR_appearCURR[2] < 40)))
		{
			if (FightBAR_shadow.gameObject.activeSelf)
			{
				H_math.Fade(ref FightBAR_shadowAlpha, 0, 0.6f);
				FightBAR_shadow.color = Color.black * FightBAR_shadowAlpha;
				if (FightBAR_shadowAlpha == 0)
				{
					FightBAR_shadow.gameObject.SetActive(false);
				}
			}


		}

		if (!NewGlobalMap.MapShowed)
		{
			if (H_Core.Main_Gameplay)
			{
				SkyBoxTranform.Rotate(0, 0, -Time.deltaTime * 0.5f);
				SkyBoxTranform.GetChild(0).Rotate(0, Time.deltaTime * 0.5f, 0);
				StarsTransfor.Rotate(0, 0, Time.deltaTime * 0.5f);

				// Resetting at 0.5 makes the zero test true on that frame, so the block below runs
				// about twice a second.
				Freq_halfsec += Time.deltaTime;
				if (Freq_halfsec > 0.5f)
				{
					Freq_halfsec = 0;
				}
				if (Freq_halfsec == 0)
                {
					if (!NewGlobalMap.MapTargetShowed)
					{
						// Escape flow: 1 waits for an enemy in aggro, 2 waits for it to clear.
						// Then any hostile AI ship still afloat counts an escape. With no colossus
						// attack, the fight's event is answered forward and resumed, or all
						// scripts re-run. The event is dropped once neither aggro nor vision holds
						// an enemy.
						if (Events.RequestEscape == 1)
						{
							if (NewControlling.EnemyInAGR != null)
							{
								Events.RequestEscape = 2;
							}
						}
						else if (Events.RequestEscape == 2)
						{
							if (NewControlling.EnemyInAGR == null)
							{
								bool DidAbort = false;
								if (!T_Core.MyShip.DEFEATED)
								{
									foreach (GameObject go in Ship.ShipsArray)
									{
										Ship shp = go.GetComponent<Ship>();
										if (!shp.is_Me && !shp.IsTower && shp.is_AI && shp.FracIndex >= 100 && !shp.DEFEATED && !shp.ESC_SURREND)
										{
											Journal.Stat_Escape += 1;
											DidAbort = true;
											Debug.Log("------------++++ ESCAPE");
											break;
										}
									}
								}


								if (ColossusAttack.AttackCount == 0)
								{
									if (FightBarEventCurrent != null)
									{

										FightBarEventCurrent.Answer_FORVARD = true;
										NEW_DisablingEnablingEventsPoint(FightBarEventCurrent);
										FightBarEventCurrent = null;
									}
									else
									{
										NEW_DisablingEnablingEventsPoint(null, false, false);
									}
								}

								if (FightBarEventCurrent != null)
								{
									if (NewControlling.EnemyInAGR == null && NewControlling.EnemyInVISION == null)
									{
										FightBarEventCurrent = null;
									}
								}

								Journal.singletone.Recalc_Reputation();

								Events.RequestEscape = 0;
							}
						}
						// Slow motion above 1 is reset when zoomed, in a fight, under colossus
						// attack or in town. The pickup button shows with loot around and no
						// fight, and may open the rate dialog once its time is reached.
						bool Evenpickups = !NewControlling.zoom && NewControlling.EnemyInAGR == null && ColossusAttack.AttackCount == 0 && !InTown;
						if(!Evenpickups)
						{
							if (H_Core.SystemSlowMo > 1)
							{
								H_Core.SetSlowMo(1);
							}
						}
						NEW_UI_aditional.singletne.UI_fight_pickup.SetActive(NewControlling.AnyLootAround && !NewControlling.zoom && NewControlling.EnemyInAGR == null);

						if (NEW_UI_aditional.singletne.UI_fight_pickup.activeSelf && !NEW_UI_aditional.singletne.UI_RateMeDialog.WasRate && H_Core.MainGameplayTime >= NEW_UI_aditional.singletne.UI_RateMeDialog.TimeToShow)
						{
							ConfigPanel.Singleton.CallRateMeDialog();
						}
					}
				}             
			}
		}
	}

	/// <summary>
	/// Rolls 1 to 100 against the chance, halved from DayProc 9 to 18, so 60 by day passes on rolls
	/// of 30 or less.
	/// </summary>
	private static bool GetWeatherByDay(float weatherNormalChance)
	{
		var chance = NewGlobalMap.DayProc >= 9f && NewGlobalMap.DayProc <= 18f ? weatherNormalChance * WeatherChancesDayCoef : weatherNormalChance;

		return RandomExtra.Range1To100Float() <= chance;
	}

	/// <summary>
	/// Returns a newly instantiated copy with _PrecissionOnUs, Base_Speed, Base_Shoot_count,
	/// Base_Precission, Base_MaxHP_Case and Base_MaxHP_Team cut to 70 percent, rounded down; a hull
	/// of 250 becomes 175. The caller owns the copy and destroys or parents it.
	/// </summary>
	private ShipParams DecreaseShipParams(ShipParams original)
    {
		ShipParams CURp = UnityEngine.Object.Instantiate(original);

		CURp._PrecissionOnUs = Mathf.FloorToInt(CURp._PrecissionOnUs * 0.7f);
		CURp.Base_Speed = Mathf.FloorToInt(CURp.Base_Speed * 0.7f);
		CURp.Base_Shoot_count = Mathf.FloorToInt(CURp.Base_Shoot_count * 0.7f);
		CURp.Base_Precission = Mathf.FloorToInt(CURp.Base_Precission * 0.7f);
		CURp.Base_MaxHP_Case = Mathf.FloorToInt(CURp.Base_MaxHP_Case * 0.7f);
		CURp.Base_MaxHP_Team = Mathf.FloorToInt(CURp.Base_MaxHP_Team * 0.7f);

		return (CURp);
	}
}
