using UnityEngine;


/// <summary>
/// Item definition. The comment above each field gives its column name.
/// </summary>
public class Tovar : MonoBehaviour
{
    // Id,
    public string _ID;
    public int _SysIndex;
    public int _Mass;
    public int _UnvrsalSysIndex;
    public bool _CantThrowAway;
    public bool _LostOnDefeat;
    public int _IconID;
    public string _IconID_filename;

    public Tovar GetIconHere;

    public Sprite spriteIcon;
    public WWW www;
    public bool IconLoaded;

    // Desc,
    public string _Desc;

    // Type,
    public AWE_global.SlotType _Type;
    public int _PerkSlotCategory;

    // LootSearching,
    public int _LootSearching;
    // TeamMAX,
    public int _TeamMAX;
    // TeamXP,
    public int _TeamXP;
    // SlotParus,
    public int _SlotParus;
    // SlotCase,
    public int _SlotCase;
    // SlotCanon,
    public int _SlotCanon;
    // PrecissionOnUs,
    public int _PrecissionOnUs;
    // TrumExtension,
    public int _TrumExtension;
    // Speed,
    public int _Speed;
    // Maneur,
    public int _Maneur;
    // ParusOpening,
    public int _ParusOpening;

    // Price,
    public int_z _Price;
    // Price_SELL,
    public int_z _Price_SELL;
    // Price_Premium,
    public int_z _Price_Premium;
    // Price_TOW,    
    public Tovar[] _Price_TOW;
    // Price_TOW_PostEncode,    
    public string[] _Price_TOW_PostEncode;
    // Price_TOW_cnt,
    public int_z[] _Price_TOW_cnt = new int_z[0];

    // ArtefEnergyCost,
    public int _ArtefEnergyCost;
    // ArtefMagicMax,
    public int _ArtefMagicMax;
    // ArtefMagicPow,
    public int _ArtefMagicPow;
    // ArtefCulldown,
    public int _ArtefCulldown;

    // CaseHP,
    public int _CaseHP;
    // ParuHP,
    public int _ParuHP;
    // TeamHP,
    public int _TeamHP;
    // ReqEffect_pars,
    public int _ReqEffect_pars;
    // ReqEffect_case,
    public int _ReqEffect_case;
    // Def_pars,
    public int _Def_pars;
    // Def_team,
    public int _Def_team;
    // Def_case,
    public int _Def_case;

    // RepairCase,
    public int _RepairCase;
    // RepairPars,
    public int _RepairPars;

    // AbordReload,
    public int _AbordReload; // персональная скорость перезарядки абордажа
    // AbordDamage_min,
    public int _AbordDamage_min;
    // AbordDamage_max,
    public int _AbordDamage_max;

    // distance,
    public int _distance;
    // damage_TYPE,
    public int _damage_TYPE;
    // damage_case,
    public int _damage_case;
    // damage_parus,
    public int _damage_parus;
    // damage_team,
    public int _damage_team;

    // CanonsShootCount,
    public int _CanonsShootCount; // сколько пушек может стрелять

    // ShootZone_Wide,
    public int _ShootZone_Wide;
    // Precision,
    public int _Precision;
    // ShootZone_PrecisTime,
    public int _ShootZone_PrecisTime;
    // ReloadSpeed,
    public int _ReloadSpeed;

    // Rotate_limit,
    public int _Rotate_limit;
    // Rotate_speed,
    public int _Rotate_speed;
    // Zoom,
    public int _Zoom;

    // ScanSpeed,
    public int _ScanSpeed;
    // ScanPARAMS,
    public string _ScanPARAMS;

    /// <summary>
    ///  Это Офицер? - всё что в верхней части списка
    /// </summary>
    public bool IsOfficer
    {
        // True only for the three officer slot types.
        get { return _Type == AWE_global.SlotType.Officer_Parus || _Type == AWE_global.SlotType.Officer_Abordage || _Type == AWE_global.SlotType.Officer_Canon; }
    }

    /// <summary>
    /// Это декор? - флаги и рога - всё нет смысла!
    /// </summary>
    public bool IsDecor
    {
        // True only for the flag, herb, color and decor slot types listed.
        get { return _Type == AWE_global.SlotType.Flag || _Type == AWE_global.SlotType.Herb || _Type == AWE_global.SlotType.decor_nose || _Type == AWE_global.SlotType.Case_color || _Type == AWE_global.SlotType.decor_aura || _Type == AWE_global.SlotType.decor_bort || _Type == AWE_global.SlotType.decor_patch || _Type == AWE_global.SlotType.decor_water; }
    }

    /// <summary>
    /// Нужно ли вращать иконку
    /// </summary>
    public bool NeedRotateIcon
    {
        // Only flag and fraction icons are rotated.
        get { return _Type == AWE_global.SlotType.Flag || _Type == AWE_global.SlotType.Fraction; }
    }
}





/// <summary>
/// Pairs a Tovar with an index into some list. The index is -1 when none is given.
/// </summary>
public class TovarData
{
    public TovarData()
    {
        // Every constructor chains through here, so -1 always means that no index was supplied.
        TovarIndex = -1;
    }

    public TovarData(Tovar tovar) : this()
    {
        Tovar = tovar;
    }

    /// <summary>
    /// The chain runs first, so tovarIndex overrides the -1 default.
    /// </summary>
    public TovarData(Tovar tovar, int tovarIndex) : this(tovar)
    {
        TovarIndex = tovarIndex;
    }


    public Tovar Tovar { get; set; }
    public int TovarIndex { get; set; }
}
