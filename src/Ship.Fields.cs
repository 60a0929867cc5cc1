/*
 * Holds a ship's state and runs its per-frame combat. Update advances wave phase, reload counters
 * and artefact and effect timers; towers then check destruction and shoot, kinematic ships stop
 * there, and other ships in main gameplay run effects and player aiming or AI fighting before
 * speed and turning are eased and CheckForDestroing_And_SWIM runs. DamageShip applies shields and
 * defence, sets debuffs and mirrors the player's HP into H_Core; CTRL_Shoot picks a target from a
 * side Telegraph, rolls each gun and spawns a delayed damage object. ShipsArray is a static list
 * shared by all ships.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
public partial class Ship : MonoBehaviour
{
    /// <summary>
    /// Filled by tag lookup, which finds only active objects; each ship's Awake refills it and
    /// OnDestroy drops the ship, so a ship inactive at the last refill stays out until another ship
    /// wakes.
    /// </summary>
    public static GameObject[] ShipsArray = new GameObject[0];
    public static GameObject[] MapShipsArray = new GameObject[0];

    //------------who----------
    public int UniqueID;
    public string MultiplayerName = "";
    public string Sys_config = "";
    public bool is_Me;
    public bool is_AI;
    public bool is_Preview;
    public bool IsQwest;
    public bool IsTower;
    public int CaseIndex;
    /// <summary>
    /// CTRL_Shoot treats a ship as an enemy when the FracIndex values differ by more than 50;
    /// closer values are never targeted.
    /// </summary>
    public int FracIndex = -1;
    public int FlagIndex = -1;
    public int HerbIndex = -1;
    public int CaseColor = -1;
    public int DecoInx_Aura = -1;
    public int DecoInx_Watr = -1;
    public int DecoInx_Path = -1;
    public int DecoInx_Bort = -1;
    public int DecoInx_Nose = -1;
    public ShipParams ParamsLink;
    public Loot LootLink;
    /// <summary>
    /// One flag per LootLink row, true if that row drops; Update rolls it again whenever it is null
    /// or its length differs from the row count.
    /// </summary>
    public bool[] LootSolver;
    public NewEvent InitedFromHere;

    //------------HP----------
    public int_z case_HP = new int_z(0, string.Empty);
    public int_z parus_HP = new int_z(0, string.Empty);
    public int_z team_HP = new int_z(0, string.Empty);
    public int_z Max_HP_case = new int_z(0, string.Empty);
    public int_z Max_HP_parus = new int_z(0, string.Empty);
    public int_z Max_HP_team = new int_z(0, string.Empty);
    /// <summary>
    /// Defence scales damage by 100 / (100 + defence): 50 case defence turns 30 damage into
    /// RoundToInt(3000 / 150) = 20.
    /// </summary>
    public int DefenceCase;
    public int DefenceParus;
    public int DefenceTeam;
    /// <summary>
    /// Absolute HP thresholds, not fractions: AI_Fight flees once case_HP or team_HP falls below
    /// its value.
    /// </summary>
    public float AI_surrender_value;
    public float AI_surrender_value_team;

    //------------state----------
    public bool DEFEATED;
    public bool ESC_SURREND;
    public bool AlreadyLooted;
    public bool Spoted_weak_areas;
    public float sinkin;
    float SinkinFront;
    float SinkinLeft;
    public Ship lastHitedBy;
    public Ship UnderAbordage;
    public Boarding BoardingMAIN;
    public Ship NearestEnemyShip;
    public float NearestEnemyShip_dst;
    public Octopus OctoOnMe;
    /// <summary>
    /// Debuff flags are recomputed on every DamageShip call, including Repair's zero-damage one, so
    /// they drop once HP rises past the thresholds. A hull under half makes an AI side that fired
    /// restart its reload counter at -5, adding 5 s.
    /// </summary>
    public bool debuf_C_reload;
    public bool debuf_P_slow;
    /// <summary>
    /// Sails under 15%; DamageShip then activates both boarding areas. debuf_P_slow marks sails
    /// under 60%.
    /// </summary>
    public bool debuf_P_freez;
    /// <summary>
    /// Poison seconds; each type-1 hit adds 3. While positive, RunEffects takes 3% of max team each
    /// second, at least 1: max 50 loses 50 * 3 / 100 = 1.
    /// </summary>
    public float PoisonTimer;
    /// <summary>
    /// Each type-2 hit adds 3.5 s; while positive, CTRL_Shoot's hit chance is 0, yet the volley
    /// still counts and the player's ammunition is spent.
    /// </summary>
    public float BlindTimer;
    public float ZoomInfoRevelation;

    //------------sailing----------
    public float Speed;
    public float Ship_TargetSpeed;
    public float Ship_CurrentSpeed;
    /// <summary>
    /// Turn input, kept in -1..1 by the AI; Update feeds it into RotationAngular multiplied by
    /// current speed plus 0.3, so it still counts on a stopped ship.
    /// </summary>
    public float Ship_RotationChange;
    public float Ship_RotationCurr;
    public float Ship_RotationCurr360;
    float RotationAngular;
    float Waves;
    float WavesRotationX;
    float WavesRotationY;
    float smoothMID;
    float ChangeZwhileBoarding;
    public Vector2[] bounce = new Vector2[9];
    float[] height = new float[9];
    public float SyncTime;
    public Vector3 MustBeHere;
    public Vector3 PrevMustBeHere;
    public float MustBeRotation;
    public float PrevMustBeRotation;

    //------------shooting----------
    public Telegraph Telegraph_LEFT;
    public Telegraph Telegraph_RIGHT;
    public GameObject TargetLeft;
    public GameObject TargetRight;
    /// <summary>
    /// Seconds since that side fired; Update adds double frame time under Artef_Reload. A side may
    /// fire once it exceeds the reload time, and AI and tower shots reset it.
    /// </summary>
    public float AUTO_reload_left;
    public float AUTO_reload_right;
    /// <summary>
    /// Seconds the player has held that side on one target, capped at
    /// NewControlling.PrecissionShootTime; a new target, no target or an unloaded side resets it.
    /// </summary>
    public float PrecissionTime_LEFT;
    public float PrecissionTime_RIGHT;
    public int ShootPrecission_z;
    public int MyShootPointCount;
    public Transform MyShootPoints;
    public Transform MyShootTargets;

    //------------artefacts----------
    public int ArtefactsLimit;
    public Tovar[] ArtefactTovar;
    public int[] ArtefactOnBoard;
    public GameObject[] ArtefactGO;
    public GameObject ArtefactPlacingGO;
    /// <summary>
    /// Artefact timers in seconds, counted down to 0 by Update; positive means active. A live
    /// Artef_Shld voids all damage passed to DamageShip, Artef_Heal drives Repair, Artef_Reload
    /// doubles reload speed and Artef_Flamethrow keeps FlameThisShip burning.
    /// </summary>
    public float Artef_Shld;
    public float Artef_Heal;
    public float Artef_Reload;
    public float Artef_Octo;
    public float Artef_Meteor;
    public float Artef_Flash;
    public float Artef_speedUP;
    public float Artef_Flamethrow;
    public float Artef_magnetto;
    public float Artef_Rotor;
    public float Artef_Freez;
    public float Artef_Poison;
    public float Artef_OctoKraken;
    FxTexTrans MyHealer;
    FxTexTrans MyReload;
    Transform FlameCache;
    Transform MagnCache;
    Ship FlameThisShip;
    H_AnimRotation PropellerCache;

    //------------view----------
    Transform MyTransform;
    public Transform MyVisualTransform;
    public Transform MyNewVisualTransform;
    public Transform windArrowDirection;
    public Transform Wheel;
    public GameObject NotFirstPerson;
    public Renderer ParusesRenderer;
    public H_Flag[] FlagsArray;
    public GameObject[] Decor_AURA;
    public GameObject[] Decor_WATR;
    public GameObject[] Decor_PTCH;
    public GameObject[] Decor_BORT;
    public GameObject[] Decor_NOSE;
    public GameObject MyMarker;
    public GameObject CameraOffsetGO;
    public Transform[] LeftRightDamageCamera;
    public Transform FirstPersonCampos;
    public GameObject MapFP;
    public GameObject MapPointFP;
    public float ShowHide;
    public GameObject BoardingArea1;
    public GameObject BoardingArea2;

    //------------towers----------
    public GameObject DestructibleHolder;
    public Mesh Damaged_Tower;
    public ParticleSystem MyFirePFX;
    public AudioSource MyFireSound;
    public bool FireOnShip;
    public bool IsFireOnShip;
    /// <summary>
    /// Fire seconds left. SetOnFire keeps the longer of the old and new times, so the
    /// flamethrower's 5 s refresh never shortens a 10 s fire from a type-3 hit.
    /// </summary>
    public float UnfireAuto;
    public ParticleSystem DecorativeMagicTowerFX1;
    public ParticleSystem DecorativeMagicTowerFX2;
    public ParticleSystem DecorativeMagicTowerFX3;


    public static void RecalcShipList()
    {
        ShipsArray = GameObject.FindGameObjectsWithTag("Ship");
    }

    void Awake()
    {
        // Cached first, since damage, aiming and shooting read MyTransform and so need Awake to
        // have run.
        MyTransform = transform;
        RecalcShipList();
        // башня форта - на вражеской стороне фракции форта, который сейчас загружается
        if (IsTower && T_Core.LocaLoad) SetFlag(Events.InTownFortFraction + 100, true);
    }

    void Update()
    {
        // корабль без шаблона ещё не снаряжён T_Core
        if (is_Preview || ParamsLink == null) return;

        // Phase grows 2.5 per second; subtracting 200 whole 2π periods leaves its sine unchanged
        // while keeping the float small and precise.
        Waves += Time.deltaTime * 2.5f;
        if (Waves > H_math.PI2 * 200) Waves -= H_math.PI2 * 200;

        // ускоренная перезарядка - вдвое быстрее
        float reloading = Artef_Reload > 0f ? Time.deltaTime * 2f : Time.deltaTime;
        AUTO_reload_left += reloading;
        AUTO_reload_right += reloading;
        CountDown(ref Artef_Shld);
        CountDown(ref Artef_Reload);
        CountDown(ref Artef_Octo);
        CountDown(ref Artef_Meteor);
        CountDown(ref Artef_Flash);
        CountDown(ref Artef_speedUP);
        CountDown(ref Artef_Flamethrow);
        CountDown(ref Artef_magnetto);
        CountDown(ref Artef_Rotor);
        CountDown(ref Artef_Freez);
        CountDown(ref Artef_Poison);
        CountDown(ref Artef_OctoKraken);
        CountDown(ref PoisonTimer);
        CountDown(ref BlindTimer);
        if (is_Me) ArtefactsRecharge();

        // Loot is rolled lazily here, once per LootLink and again if its row count changes.
        if (LootLink != null && (LootSolver == null || LootSolver.Length != LootLink.TowarIndex.Length)) RollLoot();
        // Towers never sail: they check for destruction, shoot while main gameplay runs and they
        // are not defeated, then leave before movement.
        if (IsTower)
        {
            CheckForDestroing_TOWER();
            if (H_Core.Main_Gameplay && !DEFEATED) TowerFight();
            return;
        }

        // корабль, который держит код (на карте), море не двигает
        if (GetComponent<Rigidbody>().isKinematic) return;
        // Defeated ships skip combat but still ease speed and turning and reach
        // CheckForDestroing_And_SWIM.
        if (H_Core.Main_Gameplay && !DEFEATED)
        {
            RunEffects();
            if (is_Me) PlayerAim();
            else if (is_AI) AI_Fight();
        }

        // паруса ставятся и убираются не сразу
        H_math.Fade(ref Ship_CurrentSpeed, Ship_TargetSpeed, 0.3f);
        // крен на повороте
        H_math.Flow(ref RotationAngular, Ship_RotationChange * (Ship_CurrentSpeed + 0.3f) * 4f, 9, 10);

        CheckForDestroing_And_SWIM();
    }

    // артефакты игрока перезаряжаются: на ячейке - оставшиеся секунды, по окончании она снова доступна
    void ArtefactsRecharge()
    {
        for (int i = 0; i < ConfigPanel.ArtefactACTIVATION.Length; i++)
        {
            if (ConfigPanel.ArtefactACTIVATION[i] <= 0f) continue;
            CountDown(ref ConfigPanel.ArtefactACTIVATION[i]);
            Text left = NewControlling.singletone.Artefact_reload_culldown[i];
            // Ceiling shows 2.3 s left as 3 and 0.2 s as 1.
            left.text = Math.Ceiling(ConfigPanel.ArtefactACTIVATION[i]).ToString();
            if (ConfigPanel.ArtefactACTIVATION[i] <= 0f)
            {
                left.enabled = false;
                NewControlling.singletone.CheckArtefactEnabing();
            }
        }
    }

    /// <summary>
    /// Accumulator for once-per-second effects; the part past 1 s is kept so ticks do not drift.
    /// </summary>
    float EffectSecond;

    // доля корпуса и парусов, которую ремонт артефакта уже вернул
    float Artef_Healed;

    // ремонт артефакта: пятая часть корпуса и парусов в секунду, за его время (2.5 с при силе 100) - половина
    void Repair()
    {
        // healed is the running fraction of max HP restored: a fifth per second, limited by the
        // time left on Artef_Heal. Mended turns its growth into whole HP as a difference of
        // rounded totals, so tiny per-frame gains are not lost: max 100 with the fraction going
        // 0.004 to 0.008 gives 1 - 0 = 1.
        float healed = Artef_Healed + Math.Min(Time.deltaTime, Artef_Heal) / 5f;
        case_HP.Set(Math.Min(case_HP.Get() + Mended(Max_HP_case, healed), Max_HP_case.Get()));
        parus_HP.Set(Math.Min(parus_HP.Get() + Mended(Max_HP_parus, healed), Max_HP_parus.Get()));
        CountDown(ref Artef_Heal);
        Artef_Healed = Artef_Heal > 0f ? healed : 0f;
        // Zero-damage call refreshes debuffs and the fire view from the new HP; an active shield
        // skips it.
        DamageShip(0, 0, 0, 0, false);
    }

    // сколько прибавляет доля, выросшая до healed
    int Mended(int_z max, float healed)
    {
        return Mathf.RoundToInt(max.Get() * healed) - Mathf.RoundToInt(max.Get() * Artef_Healed);
    }

    // ремонт; раз в секунду: яд ест команду, пожар - корпус; огнемёт поджигает цель
    void RunEffects()
    {
        if (Artef_Heal > 0f) Repair();
        if (Artef_Flamethrow > 0f && FlameThisShip != null) FlameThisShip.SetOnFire(5f);
        else if (FlameCache != null)
        {
            // When the flamethrower ends, each flame particle child stops emitting and both
            // references are dropped so this runs once.
            for (int i = 0; i < FlameCache.childCount; i++) FlameCache.GetChild(i).GetComponent<ParticleSystem>().emissionRate = 0;
            FlameCache = null;
            FlameThisShip = null;
        }
        if (IsFireOnShip)
        {
            UnfireAuto -= Time.deltaTime;
            if (UnfireAuto <= 0f)
            {
                FireOnShip = IsFireOnShip = false;
                if (MyFireSound != null) MyFireSound.Stop();
                RefreshShipDamageView();
            }
        }

        EffectSecond += Time.deltaTime;
        if (EffectSecond < 1f) return;
        EffectSecond -= 1f;
        // Per-second damage goes through DamageShip, so shields block it and defence reduces it: a
        // 200 hull on fire takes 200 * 2 / 100 = 4 before defence.
        if (PoisonTimer > 0f) DamageShip(0, 0, Math.Max(1, Max_HP_team.Get() * 3 / 100), 0, false);
        if (IsFireOnShip) DamageShip(Math.Max(1, Max_HP_case.Get() * 2 / 100), 0, 0, 0, false);
    }

    public void SetOnFire(float seconds)
    {
        if (!IsFireOnShip && MyFireSound != null) MyFireSound.Play();
        FireOnShip = IsFireOnShip = true;
        UnfireAuto = Math.Max(UnfireAuto, seconds);
        RefreshShipDamageView();
    }

    static void CountDown(ref float timer)
    {
        // Clamped at 0 so > 0 checks end exactly when time runs out; timers at or below 0 are left
        // alone.
        if (timer > 0f)
        {
            timer -= Time.deltaTime;
            if (timer < 0f) timer = 0f;
        }
    }

    void OnDestroy()
    {
        ShipsArray = Array.FindAll(ShipsArray, s => s != gameObject);
    }

    // -1 - подзорная труба, 0 - обычный вид, 1 - от первого лица, 2 - абордаж
    public void SetShipView(int view)
    {
        // Hull visuals show in normal and boarding views, the first-person map only in view 1; the
        // spyglass view hides both.
        if (NotFirstPerson != null) NotFirstPerson.SetActive(view == 0 || view == 2);
        if (MapFP != null) MapFP.SetActive(view == 1);
    }

    // какие строки добычи выпадут: каждая по своему шансу
    void RollLoot()
    {
        LootSolver = new bool[LootLink.TowarIndex.Length];
        for (int i = 0; i < LootSolver.Length; i++)
        {
            // Range(0, 100) gives 0..99, so chance 30 drops on 30 of 100 rolls, 0 never and 100
            // always.
            LootSolver[i] = UnityEngine.Random.Range(0, 100) < LootLink.TowarChance[i];
        }
    }

    // Type: 0 - обычный, 1 - яд, 2 - ослепление, 3 - огонь
    public void DamageShip(int DmgCase, int DmgParus, int DmgTeam, int Type, bool WithEffects, bool FromMe = false)
    {
        // An active shield absorbs the whole hit, including poison, blind and fire, showing a
        // shield effect when WithEffects is set.
        if (Artef_Shld > 0f)
        {
            if (WithEffects) T_Core.MySelf.PutShieldHit(MyTransform.position);
            return;
        }
        if (FromMe) lastHitedBy = T_Core.MyShip;

        // защита режет урон: 100 защиты - вдвое
        int c = Mathf.RoundToInt(DmgCase * 100f / (100f + DefenceCase));
        int p = Mathf.RoundToInt(DmgParus * 100f / (100f + DefenceParus));
        int t = Mathf.RoundToInt(DmgTeam * 100f / (100f + DefenceTeam));

        case_HP.Set(Mathf.Clamp(case_HP.Get() - c, 0, int.MaxValue));
        parus_HP.Set(Mathf.Clamp(parus_HP.Get() - p, 0, int.MaxValue));
        team_HP.Set(Mathf.Clamp(team_HP.Get() - t, 0, int.MaxValue));

        if (Type == 1) PoisonTimer += 3f;
        if (Type == 2) BlindTimer += 3.5f;
        if (Type == 3) SetOnFire(10f);
        debuf_C_reload = case_HP.Get() < Max_HP_case.Get() * 0.5f;
        debuf_P_slow = parus_HP.Get() < Max_HP_parus.Get() * 0.6f;
        debuf_P_freez = parus_HP.Get() < Max_HP_parus.Get() * 0.15f;
        if (debuf_P_freez)
        {
            BoardingArea1.SetActive(true);
            BoardingArea2.SetActive(true);
        }

        if (is_Me)
        {
            // Player HP is mirrored into H_Core's per-hull arrays and damage totals accumulate in
            // ConfigPanel.
            H_Core.ARR_case_HP[CaseIndex].Set(case_HP.Get());
            H_Core.ARR_parus_HP[CaseIndex].Set(parus_HP.Get());
            ConfigPanel.DamageAccumC += c;
            ConfigPanel.DamageAccumP += p;
        }

        if (WithEffects)
        {
            Vector3 v = MyTransform.position + new Vector3(0f, 0.1f, 0f);
            if (c + p >= 30) T_Core.MySelf.PutMiddleBoom(v);
            else T_Core.MySelf.PutSmallHit(v);
            H_light.PutLight(v, 0.5f, UnityEngine.Random.Range(6, 10), new Color(0.9f, 0.4f, 0, 1));
            if (t > 0) T_Core.MySelf.PutTeamScreem(v);
        }

        RefreshShipDamageView();
    }

    // залп борта выбранными ядрами по первой вражеской цели зоны; 0 - выстрела не было
    public int CTRL_Shoot(Tovar Amunition, bool Left, bool Right, float Precission)
    {
        Telegraph tel = Left ? Telegraph_LEFT : Telegraph_RIGHT;
        Ship target = null;
        // The first usable ship in the zone wins: present, not this ship, not defeated and an
        // enemy by FracIndex gap.
        for (int i = 0; i < tel.MyTargets.Length; i++)
        {
            Ship s = tel.MyTargets[i];
            if (s != null && s != this && !s.DEFEATED && Mathf.Abs(s.FracIndex - FracIndex) > 50)
            {
                target = s;
                break;
            }
        }
        // No target, no ammunition or zero precision cancels before anything is spent; callers see
        // 0 and keep their reload counters.
        if (target == null || Amunition == null || Precission <= 0f) return 0;

        // The player fires one gun per shoot point but no more than the ammunition held: 8 points
        // and 5 shots fire 5. AI uses its template gun count.
        int guns = is_Me ? MyShootPoints.childCount : ParamsLink.Base_Shoot_count;
        if (is_Me) guns = Mathf.Clamp(guns, 0, ConfigPanel.GetTowarCountUNIVERSAL(Amunition._SysIndex));
        if (guns <= 0) return 0;
        MyShootPointCount = guns;
        if (is_Me) ConfigPanel.DecTowarUNIVERSAL(Amunition._SysIndex, guns);

        // Chance in percent is shooter precision minus the target's _PrecissionOnUs, scaled by
        // Precission; each gun rolls alone: (60 - 20) * 0.5 gives 20%.
        float chance = (is_Me ? ShootPrecission_z : ParamsLink.Base_Precission) - target.ParamsLink._PrecissionOnUs;
        // ослеплённый корабль не видит цели
        chance *= BlindTimer > 0f ? 0f : Precission;
        int hits = 0;
        for (int i = 0; i < guns; i++)
        {
            if (UnityEngine.Random.Range(0f, 100f) < chance) hits++;
        }

        Vector3 side = Left ? MyTransform.right : -MyTransform.right;
        H_Sound_Music.PlayClipAt(T_Core.MySelf.Shooting[UnityEngine.Random.Range(0, 2)], MyTransform.position, 1f, 1.2f, 12f);
        H_light.PutLight(MyTransform.position + side * 0.2f, 0.5f, UnityEngine.Random.Range(9, 14), new Color(0.9f, 0.4f, 0, 1));
        if (is_Me) H_camera.ShakeOnce(4f);
        if (hits < guns) T_Core.MySelf.PutSmallWaterSplash(target.transform.position + side * 0.3f, true);

        if (hits > 0)
        {
            float weak = is_Me && target.Spoted_weak_areas ? 1.2f : 1f;
            // Damage lands later through a DelayDamageProc after 0.15 s per distance unit: 20
            // units gives 3 s.
            DelayDamageProc delay = UnityEngine.Object.Instantiate(T_Core.MySelf.DelayAttak).GetComponent<DelayDamageProc>();
            delay.TargetShip = target;
            delay.OwnerShip = this;
            delay.MiddleHit = hits > 2;
            // Damage scales with hits: 3 hits of 10-case ammunition give 30, or 36 when the player
            // hits spotted weak areas.
            delay.DAMAGE_case = Mathf.RoundToInt(Amunition._damage_case * hits * weak);
            delay.DAMAGE_parus = Mathf.RoundToInt(Amunition._damage_parus * hits * weak);
            delay.DAMAGE_team = Mathf.RoundToInt(Amunition._damage_team * hits * weak);
            delay.Type = Amunition._damage_TYPE;
            // ядро летит до цели
            delay.Timer = (target.transform.position - MyTransform.position).magnitude * 0.15f;
        }

        if (Left) TargetLeft = target.gameObject;
        else TargetRight = target.gameObject;
        // Returns guns fired, not hits, so a full miss still counts as a shot.
        return guns;
    }

    public void ChangeMyAimState(bool Aimed)
    {
        if (MyMarker == null) return;
        // Marker child 4 is the aim ring; its fill shows aiming progress and resets when aim is
        // lost.
        GameObject aim = MyMarker.transform.GetChild(4).gameObject;
        aim.SetActive(Aimed);
        if (!Aimed) aim.GetComponent<Image>().fillAmount = 0;
    }

    // бортовые зоны прицела идут за кораблём, повёрнутые на угол пушек; заряженный борт целится, пока враг в зоне
    void PlayerAim()
    {
        // Zones sit at the ship's position at water level, turned 90° to each side plus the
        // player's cannon angle.
        PlaceTelegraph(Telegraph_LEFT, 90f + NewControlling.ShootRotationL);
        PlaceTelegraph(Telegraph_RIGHT, -90f + NewControlling.ShootRotationR);

        // Reload grows as the hull weakens: at Efective_Case 0.5 a 3 s base takes 3 / 0.55 ≈ 5.5
        // s.
        float reload = ConfigPanel.__ReloadSpeed / (0.1f + ConfigPanel.Efective_Case * 0.9f);
        bool fight = (NewControlling.EnemyInAGR != null || ColossusAttack.AttackCount > 0) && NewControlling.SelectedAmunition != null;
        AimSide(Telegraph_LEFT, ref TargetLeft, ref PrecissionTime_LEFT, fight && AUTO_reload_left > reload);
        AimSide(Telegraph_RIGHT, ref TargetRight, ref PrecissionTime_RIGHT, fight && AUTO_reload_right > reload);
    }

    void PlaceTelegraph(Telegraph tel, float angle)
    {
        tel.transform.position = new Vector3(MyTransform.position.x, 0f, MyTransform.position.z);
        tel.transform.rotation = Quaternion.Euler(0f, MyTransform.rotation.eulerAngles.y + angle, 0f);
    }

    void AimSide(Telegraph tel, ref GameObject target, ref float time, bool loaded)
    {
        tel.SetVisible(loaded);
        // Aiming tracks only the first entry of the zone's target list.
        Ship aimed = tel.MyTargets[0];
        if (loaded && aimed != null && !aimed.DEFEATED)
        {
            if (target != aimed.gameObject) time = 0f;
            target = aimed.gameObject;
            time = Mathf.Clamp(time + Time.deltaTime, 0f, NewControlling.PrecissionShootTime);
            aimed.ChangeMyAimState(true);
            if (aimed.MyMarker != null)
                aimed.MyMarker.transform.GetChild(4).GetComponent<Image>().fillAmount = time / NewControlling.PrecissionShootTime;
        }
        else time = 0f;
    }

    float AI_timer;

    // ИИ: ищет ближайшего врага, подводит его под борт и стреляет, сдаётся, когда корпус или команда ниже порога
    void AI_Fight()
    {
        // The nearest-enemy search within 400 units runs every 0.5 s, not each frame.
        AI_timer -= Time.deltaTime;
        if (AI_timer <= 0f)
        {
            AI_timer = 0.5f;
            FindNearesShip(false, 400f);
        }
        Ship enemy = NearestEnemyShip;

        // Surrender is one-way: nothing here clears ESC_SURREND, so the ship keeps fleeing.
        if (!ESC_SURREND && (case_HP.Get() < AI_surrender_value || team_HP.Get() < AI_surrender_value_team))
        {
            ESC_SURREND = true;
            Telegraph_LEFT.SetVisible(false);
            Telegraph_RIGHT.SetVisible(false);
        }

        if (enemy == null || enemy.DEFEATED)
        {
            Ship_RotationChange = 0f;
            return;
        }

        // The bow is -forward; both vectors are flattened so a is the horizontal bearing in
        // -180..180.
        Vector3 bow = -MyTransform.forward;
        Vector3 to = enemy.transform.position - MyTransform.position;
        to.y = 0f;
        bow.y = 0f;
        // угол от носа до врага, по часовой стрелке сверху - плюс
        float a = Mathf.Atan2(Vector3.Cross(bow, to).y, Vector3.Dot(bow, to)) * Mathf.Rad2Deg;

        if (ESC_SURREND)
        {
            // уходит кормой к врагу
            Ship_TargetSpeed = 1f;
            // Input opposes the bearing's sign and fades over the last 30° before the stern faces
            // the enemy: a = 150 gives -1, 170 gives -0.33, 180 gives 0.
            Ship_RotationChange = -Mathf.Clamp((180f - Mathf.Abs(a)) / 30f, -1f, 1f) * (a < 0f ? -1f : 1f);
            return;
        }

        Tovar ammo = ParamsLink.Amunition_case;
        float range = ammo != null ? ammo._distance * AdvCnfg.DistanceEtalon : 0f;
        // Out of range it turns toward the enemy at a / 30, capped at ±1: a = 15 gives 0.5.
        if (to.magnitude > range)
        {
            Ship_TargetSpeed = 1f;
            Ship_RotationChange = Mathf.Clamp(a / 30f, -1f, 1f);
        }
        else
        {
            Ship_TargetSpeed = 0.5f;
            // In range it slows and turns to put the enemy abeam: (|a| - 90) / 30 signed by a, so
            // a = -60 gives +1 and ±90 gives 0.
            Ship_RotationChange = Mathf.Clamp((Mathf.Abs(a) - 90f) / 30f, -1f, 1f) * (a < 0f ? -1f : 1f);
        }

        if (ammo == null || TUT.Lock_enemy_shoot) return;
        float reload = Reload();
        PlaceTelegraph(Telegraph_LEFT, 90f);
        PlaceTelegraph(Telegraph_RIGHT, -90f);
        Telegraph_LEFT.SetParams_Circle(range);
        Telegraph_RIGHT.SetParams_Circle(range);
        // Fires only with the enemy within 30° of abeam; negative bearings use the left side,
        // others the right.
        bool side = Mathf.Abs(Mathf.Abs(a) - 90f) < 30f;
        if (a < 0f && side && AUTO_reload_left > reload)
        {
            if (CTRL_Shoot(ammo, true, false, 1f) != 0) AUTO_reload_left = debuf_C_reload ? -5f : 0f;
        }
        else if (a >= 0f && side && AUTO_reload_right > reload)
        {
            if (CTRL_Shoot(ammo, false, true, 1f) != 0) AUTO_reload_right = debuf_C_reload ? -5f : 0f;
        }
    }

    // перезарядка корабля, как у игрока: дольше с побитым корпусом
    float Reload()
    {
        // At half hull the base reload is divided by 0.55; at 0 HP it takes ten times the base.
        return ParamsLink.Base_Reload / (0.1f + (float)case_HP.Get() / Max_HP_case.Get() * 0.9f);
    }

    // башня стреляет по врагу в круге досягаемости своих ядер
    void TowerFight()
    {
        Tovar ammo = ParamsLink.Amunition_case;
        if (ammo == null) return;
        Telegraph_LEFT.SetParams_Circle(ammo._distance * AdvCnfg.DistanceEtalon);
        if (AUTO_reload_left > Reload() && CTRL_Shoot(ammo, true, false, 1f) != 0) AUTO_reload_left = 0f;
    }

    // горит, пока не потушен пожар или корпус ниже половины
    public void RefreshShipDamageView()
    {
        // Integer halving: a max hull of 201 burns below 100.
        bool burning = IsFireOnShip || case_HP.Get() < Max_HP_case.Get() / 2;
        if (MyFirePFX != null) MyFirePFX.enableEmission = burning;
    }

    public void ClearPFX_caller()
    {
        // Clears fire and particles at once without RefreshShipDamageView, so a hull under half
        // stays unlit until the next refresh.
        FireOnShip = false;
        IsFireOnShip = false;
        FlameThisShip = null;
        if (MyFirePFX != null)
        {
            MyFirePFX.enableEmission = false;
            MyFirePFX.Clear();
        }
        if (MyFireSound != null) MyFireSound.Stop();
    }

    // эффект артефакта на его месте на корабле
    public void SetArtefactPFX_ON(int SlotActivation)
    {
        // Each particle child of the slot emits a one-off burst of 10.
        Transform place = ArtefactGO[SlotActivation].transform;
        ArtefactGO[SlotActivation].SetActive(true);
        for (int i = 0; i < place.childCount; i++)
        {
            ParticleSystem pfx = place.GetChild(i).GetComponent<ParticleSystem>();
            if (pfx != null) pfx.Emit(10);
        }
    }
}
