/*
 * Holds prefab, material and audio references for the scene and uses them to spawn ships, pickups,
 * mines and one-shot effects. Awake stores the instance in the static MySelf, and both ship
 * initializers set it too if it is still null. The static MyShip is assigned only by the
 * server-driven InitShipAsPlayer when isMy is true; HEAL_SHIP and InitShipAsPreview read it, so
 * that call must come first. Static cooldowns (AlarmBellT, OneColisSound, TeamTimer) are counted
 * down in Update, and Update also writes seven clamped oscillating values into PFX_Officers.angle
 * each frame.
 */
using System;
using UnityEngine;

public class T_Core : MonoBehaviour {
	public GameObject TownArea;
	public SeaWaterAnim SingletonePC;
	public SeaWaterAnim SingletoneMobile;

	public Material MapSmall0;
	public Material MapSmall1;
	public Material MapSmall2;

	public AudioClip[] BoardingShoot;
	public AudioClip BoardingFightBG;
	public AudioClip[] BoardingHit;
	public AudioClip[] BoardingSword;
	public AudioClip BoardingBottle;
	public AudioClip BoardingUP;
	public AudioClip BoardingDOWN;
	public Material[] AbRanks;

	public GameObject HPDamage;


	/// <summary>
	/// Static handle to the active instance, set in Awake or lazily by the ship initializers.
	/// </summary>
	public static T_Core MySelf;
    public static Ship MyShip;
    /// <summary>
    /// Overwritten by each InitShipAsPlayer overload with the ship it just created;
    /// InitShipAsPreview leaves it unchanged.
    /// </summary>
    public static Ship LastSpounedShip;
    public static int LAST_VALUE = 222;


	public GameObject ChangeOrEquip_BTN_remote;
	public GameObject Buy_BTN_remote;
	public GameObject Buy_SELL_remote;
	public GameObject Buy_BTN_prem_remote;

	public AudioClip AlarmBell;
	public static float AlarmBellT = 0;
	/// <summary>
	/// Seconds left before PutCollision may play again; PutCollision sets it to 3 and Update counts
	/// it down.
	/// </summary>
	static float OneColisSound = 0;

	public GameObject _Telegraph;

	public GameObject Marker;

	float Rotor1 = 0;
	/// <summary>
	/// Unrounded per-frame values for the seven slots that Update clamps into PFX_Officers.angle.
	/// </summary>
	float[] angleF = new float[7];
	public AudioClip[] Hit;
	public GameObject[] AllSnarTypeList;

	/// <summary>
	/// When InPrevCoordInvisible is true, the position from the previous visible call is reused and
	/// the pickup is hidden by disabling its renderer and destroying its first three children. A
	/// negative TowarIndex always uses Pref_PickUp[0]; any other index picks element 1 or 2 at
	/// random.
	/// </summary>
	public void Put_PickUp (Vector3 where, int TowarIndex, int counts, bool InPrevCoordInvisible = false, Transform ItParent = null) {
        if (InPrevCoordInvisible) {
            where = LastPickUpCrd;
        } else {
            // Remembered so a later hidden call can spawn at exactly this spot.
            LastPickUpCrd = where;
        }
		GameObject pck;
		if (TowarIndex < 0) {
			pck = Instantiate (Pref_PickUp[0], where, H_math.ZeroAngle);
		} else {
			// The integer Range returns 0..99, so values 51..99 (49 of 100) choose element 1 and
			// 0..50 (51 of 100) choose element 2.
			if (UnityEngine.Random.Range(0, 100) > 50) {
				pck = Instantiate (Pref_PickUp[1], where, H_math.ZeroAngle);
			} else {
				pck = Instantiate (Pref_PickUp[2], where, H_math.ZeroAngle);
			}
        }
        if (ItParent != null) {
            pck.transform.parent = ItParent;
        }
        // Type and Count are written after parenting, so the caller's values replace whatever the
        // prefab held.
        pck.GetComponent<PickUp>().Type = TowarIndex;
        pck.GetComponent<PickUp>().Count = counts;
		if (InPrevCoordInvisible) {
			pck.GetComponent<Renderer>().enabled = false;
			Destroy(pck.transform.GetChild(0).gameObject);
			Destroy(pck.transform.GetChild(1).gameObject);
			Destroy(pck.transform.GetChild(2).gameObject);
		}
        // With LocaLoad set, children 1 and 2 are removed and child 0 is kept.
        if (LocaLoad) {
            Destroy(pck.transform.GetChild(1).gameObject);
            Destroy(pck.transform.GetChild(2).gameObject);
        }
    }
    private Vector3 LastPickUpCrd;

    public Transform LootTable;

    public GameObject SinkinPFX_prefab;
	public GameObject EpicBoomPFX_prefab;
	public GameObject MiddleBoomPFX_prefab;
	public GameObject SmallBoomPFX_prefab;
	public GameObject CollidePFX_prefab;
	public GameObject EpicWaterSplash;
	public AudioClip WaterSplashSound;
	public GameObject SinkinFast;
	public AudioClip SinkinSound;

    public GameObject FastRepair_Pref;
    public GameObject FastRELOADER_Pref;

	/// <summary>
	/// Runs only when ColossusAttack.AttackCount is zero or less and no enemy is in
	/// NewControlling.EnemyInAGR, or when the ship is defeated, or when anywayDO forces it. It
	/// first lifts case and sail HP to at least 20% of max. If HP is still below 50% plus 10% per
	/// RepairLim level, it adds a flat ConfigPanel amount plus 3 per RepairVal level.
	/// </summary>
	public static void HEAL_SHIP (bool anywayDO = false) {
		if ((ColossusAttack.AttackCount <= 0 && NewControlling.EnemyInAGR == null) || MyShip.DEFEATED || anywayDO) {
			MyShip.DEFEATED = false;
			MyShip.sinkin = 0;
			int parus_MHP = MyShip.Max_HP_parus.Get();
			int case_MHP = MyShip.Max_HP_case.Get();
			// Example: case max 1000 with HP 100 is raised to 200. With RepairLim 2 the threshold
			// at the next check is 700, so the repair bonus is then added.
			if (MyShip.case_HP.Get() < case_MHP * 0.2f) {
				MyShip.case_HP.Set(Mathf.RoundToInt(case_MHP * 0.2f));
			}
			if (MyShip.parus_HP.Get() < parus_MHP * 0.2f) {
				MyShip.parus_HP.Set(Mathf.RoundToInt(parus_MHP * 0.2f));
			}
			if (MyShip.case_HP.Get() < case_MHP * (0.5f + 0.1f * Skills.RepairLim.Get())) {
				MyShip.case_HP += ConfigPanel.__RepairCase + Skills.RepairVal.Get() * 3;
			}
			if (MyShip.parus_HP.Get() < parus_MHP * (0.5f + 0.1f * Skills.RepairLim.Get())) {
				MyShip.parus_HP += ConfigPanel.__RepairPars + Skills.RepairVal.Get() * 3;
			}
            // Stores the healed values per hull index in H_Core, where the server-side
            // InitShipAsPlayer reads them back for the player's ship.
            H_Core.ARR_case_HP[MyShip.CaseIndex].Set(MyShip.case_HP.Get());
            H_Core.ARR_parus_HP[MyShip.CaseIndex].Set(MyShip.parus_HP.Get());
            MyShip.team_HP.Set(MyShip.Max_HP_team.Get());
			// Debuffs are recomputed from the healed values: reload below 50% case HP, slow below
			// 60% sail HP, freeze below 15% sail HP.
			MyShip.debuf_C_reload = MyShip.case_HP.Get() < case_MHP * 0.5f;
			MyShip.debuf_P_slow = MyShip.parus_HP.Get() < parus_MHP * 0.6f;
			MyShip.debuf_P_freez = MyShip.parus_HP.Get() < parus_MHP * 0.15f;
			// Boarding areas are hidden only when the freeze debuff is off.
			if (!MyShip.debuf_P_freez) {
				MyShip.BoardingArea1.SetActive(false);
				MyShip.BoardingArea2.SetActive(false);
			}
			MyShip.RefreshShipDamageView ();
		}
	}
	/// <summary>
	/// The sound plays at the caller's point, and only the effect is moved to y 0.03.
	/// </summary>
	public void PutSinkinFast (Vector3 whereSinkin){
        H_Sound_Music.PlayClipAt(SinkinSound, whereSinkin, 1.2f, 2f, 10f);
        whereSinkin.y = 0.03f;
        Instantiate(SinkinFast, whereSinkin, H_math.ZeroAngle);
    }
	/// <summary>
    /// Инициализация кораблей. Загрузка только с файл-конфига, не использовать для загрузки кораблей команд
    /// </summary>
    /// <param name="Config">ShipParams, задающий внешний вид игрока</param>
    /// <param name="_UniqueID">Уникальный ID корабля</param>
    /// <param name="Flag">Флаг (фракция) корабля</param>
    /// <param name="SpounX">Начальная позиция X</param>
    /// <param name="SpounY">Начальная позиция Y</param>
    /// <param name="Angle">Начальная позиция корабля (направление взгляда)</param>
    /// <param name="isMy">Если true - это наш корабль, иначе - враг</param>
    /// <param name="isAI">Если true - это корабль ИИ, иначе - игрок</param>
    /// <param name="TargetSpped">Начальная скорость корабля</param>
    /// <param name="isqwest">Если true - это квестовый корабль</param>
    /// <param name="Loot_Index">Если указано - корабль содержит ссылку на свой лут</param>
    public Ship InitShipAsPlayer(ShipParams Config, int _UniqueID, int Flag, float SpounX, float SpounY, float Angle, bool isMy,  bool isAI, float TargetSpped, bool isqwest, bool isQwestChangeTeam, Loot Loot_Index = null) {
		// Builds a ship entirely from a ShipParams config. Current HP is filled to the config's
		// base maxima at the end, so the ship starts undamaged.
		if (MySelf == null) {
			MySelf = gameObject.GetComponent<T_Core>();
		}

		// Surrender is a fraction: random in 0–0.4 by default, 0 for flag 1 or quest ships, and
		// 0.7–0.9 for flag 4.
		float Surrender = UnityEngine.Random.Range(0.0f, 0.4f);
		if (Flag == 1 || isqwest) {
			Surrender = 0f;
		} else if (Flag == 4) {
			Surrender = UnityEngine.Random.Range(0.7f, 0.9f);
		}

		// Config.CaseIndex selects the prefab in Pref_Ranks and must be a valid index.
		GameObject instantiatedShip = Instantiate(Pref_Ranks[Config.CaseIndex], new Vector3(SpounX, 0, SpounY), Quaternion.Euler(0, Angle, 0));
		Ship myShip = instantiatedShip.GetComponent<Ship>();
		myShip.ParamsLink = Config;
		myShip.CaseIndex = Config.CaseIndex;

		// Ships that are not the player's get fixed negative x offsets on bounce entries 0–8, so
		// the prefab needs at least nine entries.
		if (!isMy) {
			myShip.bounce[0].x = -0.1f;
			myShip.bounce[1].x = -0.05f;
			myShip.bounce[2].x = -0.15f;

			myShip.bounce[3].x = -0.1f;
			myShip.bounce[4].x = -0.1f;

			myShip.bounce[5].x = -0.1f;
			myShip.bounce[6].x = -0.1f;

			myShip.bounce[7].x = -0.1f;
			myShip.bounce[8].x = -0.1f;
		}

		// The +100 shift applies only when both quest flags are true, and the shifted value is
		// what SetFlag receives below.
		if (isqwest && isQwestChangeTeam) {
			Flag += 100; // фракция+100
		}
		myShip.IsQwest = isqwest;
		LastSpounedShip = myShip;
		myShip.UniqueID = _UniqueID;
		if (isMy) {
			myShip.MyShootPoints.gameObject.SetActive(true);
			myShip.MyShootTargets.gameObject.SetActive(true);
			myShip.ArtefactPlacingGO.gameObject.SetActive(true);
		} else {
			// Telegraphs on the prefab are destroyed immediately, within this call, and replaced
			// by two fresh _Telegraph instances. Both sides are destroyed when the left one
			// exists.
			if (myShip.Telegraph_LEFT != null) {
				DestroyImmediate(myShip.Telegraph_LEFT.gameObject);
				DestroyImmediate(myShip.Telegraph_RIGHT.gameObject);
			}

			GameObject telegraphL = GameObject.Instantiate(_Telegraph);
			myShip.Telegraph_LEFT = telegraphL.GetComponent<Telegraph>();
			GameObject telegraphR = GameObject.Instantiate(_Telegraph);
			myShip.Telegraph_RIGHT = telegraphR.GetComponent<Telegraph>();
		}
		myShip.is_Me = isMy;
		myShip.is_AI = isAI;
		// Here the fraction becomes absolute HP thresholds. Example: base case HP 1000 × 0.3 gives
		// 300. The server overload stores the raw fraction instead.
		myShip.AI_surrender_value = Config.Base_MaxHP_Case * Surrender;
		myShip.AI_surrender_value_team = Config.Base_MaxHP_Team * Surrender;
		if(!isMy) {
			myShip.SetHerb(Config.Herb);
			// Each side starts with its own random reload timer in the range 1–15.
			myShip.AUTO_reload_left = UnityEngine.Random.Range(1f, 15f);
			myShip.AUTO_reload_right = UnityEngine.Random.Range(1f, 15f);
        }
		myShip.SyncTime = 0f;
		myShip.DEFEATED = false;
		// Current and previous target position and rotation all start at the spawn values.
		myShip.PrevMustBeHere = myShip.MustBeHere = new Vector3(SpounX, 0, SpounY);
		myShip.PrevMustBeRotation = myShip.MustBeRotation = Angle;
        myShip.SetCaseColor(Config.CaseColor);

		// An explicit Loot argument takes precedence over the config's ShipLoot.
		if (Loot_Index == null) {
			myShip.LootLink = Config.ShipLoot;
		} else {
			myShip.LootLink = Loot_Index;
		}
		myShip.UniqueID = _UniqueID;
		// Both SetFlag calls receive the same flag here, while the server overload passes Flag and
		// Frac separately.
		myShip.SetFlag(Flag, false);
		myShip.SetFlag(Flag, true);
		myShip.Ship_CurrentSpeed = myShip.Ship_TargetSpeed = TargetSpped;
		ConfigPanel.CalculateShipParametrs(true, true);
        
		myShip.SetDecor_Nose (Config.dcr_nose);
		myShip.SetDecor_Bort (Config.dcr_bort);
		myShip.SetDecor_Aura (Config.dcr_aura);
		myShip.SetDecor_Water (Config.dcr_watr);
		myShip.SetDecor_Patch (Config.dcr_ptch);
		
		// HP fields are assigned after CalculateShipParametrs, so these config base values are the
		// ones the ship ends up with.
		myShip.Max_HP_case = new int_z(Config.Base_MaxHP_Case, string.Empty);
		myShip.Max_HP_parus = new int_z(Config.Base_MaxHP_Paru, string.Empty);
		myShip.Max_HP_team = new int_z(Config.Base_MaxHP_Team, string.Empty);
		myShip.case_HP = new int_z(Config.Base_MaxHP_Case, string.Empty);
		myShip.parus_HP = new int_z(Config.Base_MaxHP_Paru, string.Empty);
		myShip.team_HP = new int_z(Config.Base_MaxHP_Team, string.Empty);
		return myShip;
	}
	/// <summary>
	/// Инициализация ТОЛЬКО ИГРОКА (локача от сервера. Загрузка с живого человека)
	/// </summary>
	public void InitShipAsPlayer(int CaseView, int _UniqueID, int Flag, int Frac, float SpounX, float SpounY, float Angle, bool isMy, bool isAI, float TargetSpped, bool isqwest, Loot Loot_Index = null) {
		// With all three tutorial flags set, the requested hull is replaced by index 5.
		if (TUT.TUT_enabled && TUT.newTUT && TUT.newTUT_visual2) {// первое обучение
			CaseView = 5;
		}
		float Surrender = UnityEngine.Random.Range(0.0f, 0.4f);
		if (Flag == 1 || isqwest) {
			Surrender = 0f;
		} else if (Flag == 4) {
			Surrender = UnityEngine.Random.Range(0.7f, 0.9f);
		}

		if (MySelf == null) {
			MySelf = gameObject.GetComponent<T_Core>();
		}

		GameObject instantiatedShip = Instantiate(Pref_Ranks[CaseView], new Vector3(SpounX, 0, SpounY), Quaternion.Euler(0, Angle, 0));
		Ship myShip = instantiatedShip.GetComponent<Ship>();
		myShip.CaseIndex = CaseView;
		myShip.IsQwest = isqwest;
		LastSpounedShip = myShip;
		if (!isMy) {
			myShip.bounce[0].x = -0.1f;
			myShip.bounce[1].x = -0.05f;
			myShip.bounce[2].x = -0.15f;

			myShip.bounce[3].x = -0.1f;
			myShip.bounce[4].x = -0.1f;

			myShip.bounce[5].x = -0.1f;
			myShip.bounce[6].x = -0.1f;

			myShip.bounce[7].x = -0.1f;
			myShip.bounce[8].x = -0.1f;
		}
		// Takes the first child of the enemy list whose ShipParams ID matches and stops searching
		// there.
		for (int i = 0; i < ShipListLoader.SingletoneEnemy.transform.childCount; i++) {
			if (ShipListLoader.SingletoneEnemy.transform.GetChild(i).GetComponent<ShipParams>().ID == "SYS_network") {
				myShip.ParamsLink = ShipListLoader.SingletoneEnemy.transform.GetChild(i).GetComponent<ShipParams>();
				break;
			}
		}
		myShip.UniqueID = _UniqueID;
		if (isMy) {
			myShip.MyShootPoints.gameObject.SetActive(true);
			myShip.MyShootTargets.gameObject.SetActive(true);
			myShip.ArtefactPlacingGO.gameObject.SetActive(true);
		} else {
        if (myShip.Telegraph_LEFT != null) {
            DestroyImmediate(myShip.Telegraph_LEFT.gameObject);
            DestroyImmediate(myShip.Telegraph_RIGHT.gameObject);
        }
        GameObject telegraphL = GameObject.Instantiate(_Telegraph);
        myShip.Telegraph_LEFT = telegraphL.GetComponent<Telegraph>();
        GameObject telegraphR = GameObject.Instantiate(_Telegraph);
        myShip.Telegraph_RIGHT = telegraphR.GetComponent<Telegraph>();
		}
		myShip.is_Me = isMy;
		myShip.is_AI = isAI;
		// Unlike the config overload, the raw fraction is stored, and the team value is half of
		// it.
		myShip.AI_surrender_value = Surrender;
		myShip.AI_surrender_value_team = Surrender * 0.5f;
		if(!isMy) {
			myShip.SetHerb (0);
			myShip.AUTO_reload_left = UnityEngine.Random.Range(1f, 15f);
			myShip.AUTO_reload_right = UnityEngine.Random.Range(1f, 15f);
        }
		myShip.SyncTime = 0f;
		myShip.DEFEATED = false;
		myShip.PrevMustBeHere = myShip.MustBeHere = new Vector3(SpounX, 0, SpounY);
		myShip.PrevMustBeRotation = myShip.MustBeRotation = Angle;
		// Remote ships get herb 0 and case colour 2 instead of values from a config.
		myShip.SetCaseColor (2);
		if (Loot_Index == null) {
			myShip.LootLink = myShip.ParamsLink.ShipLoot;
		} else {
			myShip.LootLink = Loot_Index;
		}
		myShip.SetFlag (Flag, false);
		myShip.SetFlag (Frac, true);
		myShip.Ship_CurrentSpeed = myShip.Ship_TargetSpeed = TargetSpped;
		// Only the local player's ship becomes MyShip. Its maxima are set to 100000, and current
		// case and sail HP come from the H_Core arrays at this hull index, which HEAL_SHIP keeps
		// up to date. Other ships get 100 for every HP value.
		if (isMy) {
			MyShip = myShip;
			myShip.Max_HP_case = new int_z(100000, string.Empty);
			myShip.Max_HP_parus = new int_z(100000, string.Empty);
			myShip.Max_HP_team = new int_z(100000, string.Empty);

			myShip.case_HP = new int_z(H_Core.ARR_case_HP[CaseView].Get(), string.Empty);
			myShip.parus_HP = new int_z(H_Core.ARR_parus_HP[CaseView].Get(), string.Empty);
			myShip.team_HP = new int_z(1000, string.Empty);
            // Called with a second argument of false, unlike the config overload, which passes
            // true.
            ConfigPanel.CalculateShipParametrs(true, false);
		} else {
			myShip.Max_HP_case = new int_z(100, string.Empty);
			myShip.Max_HP_parus = new int_z(100, string.Empty);
			myShip.Max_HP_team = new int_z(100, string.Empty);

			myShip.case_HP = new int_z(100, string.Empty);
			myShip.parus_HP = new int_z(100, string.Empty);
			myShip.team_HP = new int_z(100, string.Empty);
		}
	}
	/// <summary>
	/// Кораблик который вращается на экране выбора при выборе нового корабля.
	/// </summary>
	/// <returns>Ship для вращения при выборе интерфейса.</returns>
	/// <param name="shipTovar">Corpus Tovar.</param>
	public Ship InitShipAsPreview (Tovar shipTovar, Vector3 position, Quaternion rotation) {
		// Builds a display-only ship from the shop item's _UnvrsalSysIndex and copies ParamsLink
		// from MyShip, so MyShip must already exist. Telegraphs are removed with deferred Destroy,
		// and herb, colour, flags and view are set to fixed defaults.
		GameObject instantiatedShip = Instantiate(Pref_Ranks[shipTovar._UnvrsalSysIndex], position, rotation);
		Ship myShip = instantiatedShip.GetComponent<Ship>();
		myShip.is_Preview = true;
		myShip.CaseIndex = shipTovar._UnvrsalSysIndex;
		myShip.ParamsLink = MyShip.ParamsLink;
		if (myShip.Telegraph_LEFT != null) {
			Destroy(myShip.Telegraph_LEFT.gameObject);
            Destroy(myShip.Telegraph_RIGHT.gameObject);
        }
        myShip.SetHerb(0);
        myShip.SetCaseColor (2);
        myShip.SetFlag (0, false);
        myShip.SetFlag (0, true);
        
		myShip.SetShipView (0);
		return myShip;
	}
	public GameObject Octopus;
	public GameObject Meteor;
	public GameObject Flash;
    public GameObject IceRain;

	public AudioClip[] FlashSnd;
    public AudioClip[] Shooting;
    public AudioClip[] CustomShooting;
    public AudioClip[] DeployingSails;
    public AudioClip[] BigExplose;
    public AudioClip[] TeamScreem;
    public AudioClip[] HitShip;
    public AudioClip[] WaterSplashes;
    public AudioClip magicShieldFX;
    public AudioClip IceRainSound;

	public GameObject HitFX_Shield;
    public AudioClip[] MiddleExplose;
	public AudioClip[] SmallHit;
	
	public AudioClip treashuresound;
	public AudioClip FlameThrower;
	
	public AudioClip Healer;


	public GameObject DelayAttak;
	public GameObject CatchCanonball;

	public GameObject SmallWaterSplash;
	public GameObject MinePrefab;

	[Header("PREFABS")]
	public GameObject[] Pref_Ranks;
	public Sprite[] ShipIcons;
    public int[] ShipDescribeLoc;
    public GameObject[] Pref_Towers;
    public GameObject[] Pref_Artefacts;
    public GameObject[] Pref_PickUp;
    public Material[] Ship_Cases_Mtrl;

    public static bool LocaLoad;
    /// <summary>
    /// The mine is placed just below the surface at y -0.01, tied to its owner and made mortal. Two
    /// small splashes jittered by up to 0.05 on x and z follow, and only the first plays a sound.
    /// </summary>
    public void PutMine (Vector3 whereSplash, GameObject owner, float power) {
        whereSplash.y = -0.01f;
        GameObject mine = Instantiate(MinePrefab, whereSplash, H_math.ZeroAngle);
        mine.GetComponent<MineOnWaves>().MyMine = owner;
		mine.GetComponent<MineOnWaves>().Immortal = false;
		mine.GetComponent<MineOnWaves>().ItPower = power;

		PutSmallWaterSplash(whereSplash + new Vector3(UnityEngine.Random.Range(-0.05f, 0.05f), 0, UnityEngine.Random.Range(-0.05f, 0.05f)), true);
		PutSmallWaterSplash(whereSplash + new Vector3(UnityEngine.Random.Range(-0.05f, 0.05f), 0, UnityEngine.Random.Range(-0.05f, 0.05f)), false);
	}
    
	public void PutSmallWaterSplash(Vector3 whereSplash, bool WithSound) {
        whereSplash.y = -0.01f;
		Instantiate (SmallWaterSplash, whereSplash, H_math.ZeroAngle);
        if (WithSound) {
            // Random.Range(0, 2) yields 0 or 1, so only the first two clips are used and at least
            // two must exist.
            H_Sound_Music.PlayClipAt (WaterSplashes [UnityEngine.Random.Range (0, 2)], whereSplash, 1f, 1.2f, 11f);
        }
	}

	public void PutFlash(Vector3 whereFlash) {
        H_Sound_Music.PlayClipAt (FlashSnd [UnityEngine.Random.Range(0, 2)], whereFlash, 1.2f, 2f, 20f);
        // The effect is rotated −90° on X, and WeatherController adds a light flash.
        Instantiate(Flash, whereFlash, Quaternion.Euler(-90, 0, 0));
        WeatherController.FlashLight (0.5f, 1f);
	}

	public void PutSinkin (Vector3 whereSinkin){
		H_Sound_Music.PlayClipAt (SinkinSound, whereSinkin, 1.2f, 2f, 12f);
		whereSinkin.y = 0.03f;
		Instantiate (SinkinPFX_prefab, whereSinkin, H_math.ZeroAngle);
	}
	public void PutEpicWaterSplash (Vector3 Where, float volume = 1.2f){
        H_Sound_Music.PlayClipAt(WaterSplashSound, Where, volume, 1.2f, 14f);
        // Like the other splash helpers, the sound plays at the original point and only the effect
        // is raised to y 0.048.
        Where.y = 0.048f;
        Instantiate(EpicWaterSplash, Where, H_math.ZeroAngle);
		H_camera.ShakeRegular(12f);
	}
	public void PutEpicBoom (Vector3 whereBoom) {
		H_Sound_Music.PlayClipAt(BigExplose[UnityEngine.Random.Range(0, 2)], whereBoom, 1f, 1f, 12f);
		Instantiate (EpicBoomPFX_prefab, whereBoom, H_math.ZeroAngle);
		H_camera.ShakeRegular (12f);
	}
	/// <summary>
	/// Cooldown in seconds for crew screams, counted down in Update.
	/// </summary>
	static float TeamTimer = 0;
	public void PutTeamScreem (Vector3 whereTeam) {
		if (TeamTimer <= 0) {
			// Adding 5 to a value at or below zero keeps any overshoot. Example: −0.02 becomes
			// 4.98.
			TeamTimer += 5;
			// The index ranges over 0–4, so TeamScreem needs at least five clips.
			H_Sound_Music.PlayClipAt(TeamScreem[UnityEngine.Random.Range(0, 5)], whereTeam, 1f, 1f, 12f);
		}
	}
	public void PutCatchCanonball (Vector3 whereit) {
		Instantiate(CatchCanonball, whereit, H_math.ZeroAngle);
	}
	public void PutShieldHit (Vector3 whereit) {
		H_Sound_Music.PlayClipAt(magicShieldFX, whereit, UnityEngine.Random.Range(0.8f, 1f), 2f, 12f);
    }
	public void GetTreashure () {
		H_Sound_Music.PlayClipAt(treashuresound, Vector3.zero, 1f, 3f, 10f);
    }
    
	public void PutMiddleBoom (Vector3 whereBoom) {
		Instantiate (MiddleBoomPFX_prefab, whereBoom, H_math.ZeroAngle);
        H_Sound_Music.PlayClipAt(MiddleExplose[UnityEngine.Random.Range(0, 2)], whereBoom, 1f, 1.2f, 12f);
        // A one-off shake of 4 is combined with a regular shake of 10.
        H_camera.ShakeOnce(4f);
        H_camera.ShakeRegular(10f);
	}
	public void PutSmallHit (Vector3 whereBoom) {
		Instantiate (SmallBoomPFX_prefab, whereBoom, H_math.ZeroAngle);
        H_Sound_Music.PlayClipAt(SmallHit[UnityEngine.Random.Range(0, 2)], whereBoom, 0.9f, 1.2f, 10f);
        H_camera.ShakeRegular (3f);
	}
	public void PutCollision (Vector3 whereColide) {
        // At most one collision effect and sound per 3 seconds; calls during the cooldown are
        // dropped entirely.
        if (OneColisSound <= 0) {
            OneColisSound = 3;
            Instantiate (CollidePFX_prefab, whereColide, H_math.ZeroAngle);
            // Random.Range(0, 1) always returns 0, so only the first HitShip clip plays.
            H_Sound_Music.PlayClipAt(HitShip[UnityEngine.Random.Range(0, 1)], whereColide, 1f, 0.7f, 2f);
        }
	}
	public void PutFlamethrower (Vector3 whereit) {
        H_Sound_Music.PlayClipAt(FlameThrower, whereit, 1f, 2f, 12f);
    }

	/// <summary>
	/// Uses Fraction names not ID
	/// </summary>
	/// <param name="fractionName"></param>
	/// <returns></returns>
	public static int ParseFraction(string fractionName)
	{
		// Exact, case-sensitive matching: the nine listed names map to 0–8, one maps to 23, and
		// anything else, including null, returns −1.
		if (fractionName == "Пираты")
		{
			return 0;
		}
		else if(fractionName == "Вернувшиеся")
		{
			return 1;
		}
		else if(fractionName == "Искатели")
		{
			return 2;
		}
		else if(fractionName == "Черное_пламя")
		{
			return 3;
		}
		else if(fractionName == "Торговцы")
		{
			return 4;
		}
		else if(fractionName == "Королевство")
		{
			return 5;
		}
		else if(fractionName == "Доминион")
		{
			return 6;
		}
		else if(fractionName == "Орден")
		{
			return 7;
		}
		else if(fractionName == "Протекторат")
		{
			return 8;
		}
		else if(fractionName == "USA")
		{
			return 23;
		}

		return -1;
	}
    
    private void Awake() {
        // Runs before other scripts' Start, so MySelf is available to them from then on.
        MySelf = this;
    }

    private void Update() {

		// The three static timers count down only while positive, so they stop just at or below
		// zero.
		if (AlarmBellT > 0) {
			AlarmBellT -= Time.deltaTime;
		}

        if (OneColisSound > 0) {
            OneColisSound -= Time.deltaTime;
        }
        if (TeamTimer > 0) {
            TeamTimer -= Time.deltaTime;
        }
		// The phase grows by elapsed seconds and is reduced by H_math.PI2 once it exceeds that
		// value.
		Rotor1 += Time.deltaTime;
		if (Rotor1 > H_math.PI2) {
			Rotor1 -= H_math.PI2;
		}
		// Each slot is offset by i*35 in phase, scaled by 15, rounded, then clamped to [−3 + i%5,
		// 3 + i%5]. Example: slot 6 gives i%5 = 1, range [−2, 4]; a scaled value of 7.5 rounds to
		// 8 and clamps to 4. PFX_Officers.angle needs at least seven elements.
		for (int i = 0; i < 7; i++) {
			angleF[i] = H_math.RADcos(Rotor1 + i*35) * 15;
			PFX_Officers.angle[i] = Mathf.Clamp(Mathf.RoundToInt(angleF[i]), -3 + i%5, 3 + i%5);
		}
	}
}
