using UnityEngine;
using UnityEngine.UI;
using System;
public partial class Ship : MonoBehaviour
{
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
    public bool[] LootSolver;
    public NewEvent InitedFromHere;

    //------------HP----------
    public int_z case_HP = new int_z(0, string.Empty);
    public int_z parus_HP = new int_z(0, string.Empty);
    public int_z team_HP = new int_z(0, string.Empty);
    public int_z Max_HP_case = new int_z(0, string.Empty);
    public int_z Max_HP_parus = new int_z(0, string.Empty);
    public int_z Max_HP_team = new int_z(0, string.Empty);
    public int DefenceCase;
    public int DefenceParus;
    public int DefenceTeam;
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
    public bool debuf_C_reload;
    public bool debuf_P_slow;
    public bool debuf_P_freez;
    public float PoisonTimer;
    public float BlindTimer;
    public float ZoomInfoRevelation;

    //------------sailing----------
    public float Speed;
    public float Ship_TargetSpeed;
    public float Ship_CurrentSpeed;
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
    public float AUTO_reload_left;
    public float AUTO_reload_right;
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
        MyTransform = transform;
        RecalcShipList();
    }

    void Update()
    {
        // корабль без шаблона ещё не снаряжён T_Core
        if (is_Preview || ParamsLink == null) return;

        Waves += Time.deltaTime * 2.5f;
        if (Waves > H_math.PI2 * 200) Waves -= H_math.PI2 * 200;

        AUTO_reload_left += Time.deltaTime;
        AUTO_reload_right += Time.deltaTime;
        CountDown(ref Artef_Shld);
        CountDown(ref Artef_Heal);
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

        if (IsTower)
        {
            CheckForDestroing_TOWER();
            return;
        }

        // корабль, который держит код (на карте), море не двигает
        if (GetComponent<Rigidbody>().isKinematic) return;

        // паруса ставятся и убираются не сразу
        H_math.Fade(ref Ship_CurrentSpeed, Ship_TargetSpeed, 0.3f);
        // крен на повороте
        H_math.Flow(ref RotationAngular, Ship_RotationChange * (Ship_CurrentSpeed + 0.3f) * 4f, 9, 10);

        CheckForDestroing_And_SWIM();
    }

    static void CountDown(ref float timer)
    {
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
        if (NotFirstPerson != null) NotFirstPerson.SetActive(view == 0 || view == 2);
        if (MapFP != null) MapFP.SetActive(view == 1);
    }

    public void DamageShip(int DmgCase, int DmgParus, int DmgTeam, int Type, bool WithEffects, bool FromMe = false)
    {
        throw new NotImplementedException("Sea battle: aiming, shooting, damage, defeat, loot and the spyglass");
    }

    public int CTRL_Shoot(Tovar Amunition, bool Left, bool Right, float Precission)
    {
        throw new NotImplementedException("Sea battle: aiming, shooting, damage, defeat, loot and the spyglass");
    }

    public void ChangeMyAimState(bool Aimed)
    {
        throw new NotImplementedException("Sea battle: aiming, shooting, damage, defeat, loot and the spyglass");
    }

    // горит, пока не потушен пожар или корпус ниже половины
    public void RefreshShipDamageView()
    {
        bool burning = IsFireOnShip || case_HP.Get() < Max_HP_case.Get() / 2;
        if (MyFirePFX != null) MyFirePFX.enableEmission = burning;
    }

    public void ClearPFX_caller()
    {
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

    public void SetArtefactPFX_ON(int SlotActivation)
    {
        throw new NotImplementedException("Boarding, artefacts, sea monsters, hazards and towers");
    }
}
