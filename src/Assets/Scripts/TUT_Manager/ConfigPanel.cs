/*
 * Keeps the player's items and the ship stats derived from them in static state, and drives the
 * hold, market and storage windows. Every item stack lives in three parallel 500-entry arrays
 * holding the item index, count and location, and equipment slots point into them through
 * AllSlots_eqindx. Adding, removing, equipping and trading all edit those arrays. RecalcMass then
 * refreshes the hold load, and CalculateShipParametrs rebuilds stats from equipped items and hold
 * crews, optionally copying them onto T_Core.MyShip. Awake must run before any static member that
 * reads Singleton.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ConfigPanel : MonoBehaviour
{
    public static ConfigPanel Singleton;

    public static int_z Gold;
    public static int_z Piastr;
    public static int_z Deposite;

    // ячейки всех предметов: товар, количество (<=0 - пустая ячейка), где (0 - трюм, -1 - надето на корабль, иначе SaveIndex склада)
    public static int_z[] Unvrs_item_Towar = new int_z[500];
    public static int_z[] Unvrs_item_Count = new int_z[500];
    public static int_z[] Unvrs_item_Where = new int_z[500];

    /// <summary>
    /// Each CalculateShipParametrs call rebuilds these totals from zero; only __Mass is set by
    /// RecalcMass.
    /// </summary>
    public static int __Mass;
    public static int __TrumExtension;
    public static int __Speed;
    public static int __Maneur;
    public static int __ReloadSpeed;
    public static int __Rotate_limit;
    public static int __Rotate_speed;
    public static int __ShootZone_Wide;
    public static int __ShootZone_Precis;
    public static int __ShootZone_PrecisTime;
    public static int __distance_addon;
    public static int __TeamMAX;
    public static int __LootSearching;
    public static int __RepairCase;
    public static int __RepairPars;
    public static int __ScanSpeed;
    /// <summary>
    /// Six '0'/'1' characters; a position is '1' when any equipped item sets it.
    /// </summary>
    public static string __ScanPARAMS;
    public static int __ArtefMagicCUR;
    public static int __ArtefMagicMax;

    /// <summary>
    /// Crew efficiencies in the range 0..1, and a hold multiplier that is 0 when overloaded and 1
    /// otherwise.
    /// </summary>
    public static float Efective_Parus;
    public static float Efective_Case;
    public static float GRUZOPODJOMmul;

    /// <summary>
    /// Index of the last artefact slot that holds an artefact, or -1 when none does; the four
    /// arrays below are indexed per artefact slot in slot order.
    /// </summary>
    public static int ActiveArtefacts = -1;
    public static float[] ArtefactACTIVATION = new float[4];
    public static int[] Artef_perk_EnCost = new int[4];
    public static int[] Artef_perk_Power = new int[4];
    public static int[] Artef_perk_Culldown = new int[4];

    public static int DamageAccumC;
    public static int DamageAccumP;

    public static int FlagIndex;
    public static int FracIndex;
    /// <summary>
    /// TowIndex is an item _SysIndex in market purchases, but a stack index into the Unvrs_item
    /// arrays for sell, throw, equip and move actions.
    /// </summary>
    public static int TowIndex;
    public static bool LAST_ListStorage;
    public static int LAST_InList;

    public static H_Core.H_delegate Twn_Btn_MAIL_delegate;
    public static H_Core.H_delegate Twn_Btn_MAIL_TownVisit_delegate;

    public Transform TowarsList;
    public Slot_New[] AllSlots_New;
    /// <summary>
    /// For each equipment slot, the stack index of its equipped item, or -1 when empty; Awake sizes
    /// it to AllSlots_New.
    /// </summary>
    public int_z[] AllSlots_eqindx;

    public GameObject BackBtn;
    public GameObject SelectorCONFIG;
    public GameObject[] buttonsCONFIG;
    public GameObject Repair_PIASTRES;
    public GameObject Twn_Btn_MAIL;
    public GameObject Twn_Btn_MAIL_TownVisit;
    public Transform ItemsPredlog_LIST;

    public Text GoldOutput;
    public Text PiastrOutput;
    public Text XpPointsOutput;
    public Text SkillPointsOutput;
    public Text OffersOutput;
    public Text AvailableQwestsCounter;
    public Text ___info_Tov_Gruzopod;
    public Text Describe;
    public Text DescribeParam_1;
    public Text DescribeParam_title;

    public Color Normal_text;
    public Color Greeny_text;
    public Color Reddy_text;

    public Texture2D[] HerbListIconsAsTextures;

    // кнопка "назад" закрывает последнее открытое окно
    List<H_Core.H_delegate> BackActions = new List<H_Core.H_delegate>();

    void Awake()
    {
        Singleton = this;
        // Every slot starts at -1, which GetEquiped and the equip code read as nothing equipped.
        AllSlots_eqindx = new int_z[AllSlots_New.Length];
        for (int i = 0; i < AllSlots_eqindx.Length; i++)
        {
            AllSlots_eqindx[i] = new int_z(-1, string.Empty);
        }
    }

    static Tovar GetTovar(int SysIndex)
    {
        // Items are addressed by child order under TowarsList: SysIndex n is the n-th child's
        // Tovar.
        return Singleton.TowarsList.GetChild(SysIndex).GetComponent<Tovar>();
    }

    // ячейка-перк: ссылается сама на себя
    static bool IsPerkSlot(Slot_New Slot)
    {
        // A perk slot has a perk link equal to its own Auto_InedxNumber; artefact slots use their
        // links as the slot numbers of their two perks.
        return Slot.MyPerkLink_1 == Slot.Auto_InedxNumber || Slot.MyPerkLink_2 == Slot.Auto_InedxNumber;
    }

    // предмет в ячейке снаряжения, null - пусто
    public static Tovar GetEquiped(int Slot)
    {
        // Slot numbers out of range read as empty instead of throwing.
        if (Slot < 0 || Slot >= Singleton.AllSlots_eqindx.Length) return null;
        int index = Singleton.AllSlots_eqindx[Slot].Get();
        // The slot also reads as empty when its stack has been cleared to item -1.
        if (index < 0 || Unvrs_item_Towar[index].Get() < 0) return null;
        return GetTovar(Unvrs_item_Towar[index].Get());
    }

    // ячейка снаряжения (не перк), что берёт предметы типа Type; -1 - такого снаряжения нет
    public static int EquipSlot(AWE_global.SlotType Type)
    {
        for (int s = 0; s < Singleton.AllSlots_New.Length; s++)
        {
            // Returns the first matching slot in AllSlots_New order.
            if (Singleton.AllSlots_New[s].EquipType == Type && !IsPerkSlot(Singleton.AllSlots_New[s])) return s;
        }
        return -1;
    }

    static int FreeItemSlot()
    {
        // A count of 0 or below marks a free entry; the lowest such index is returned, or -1 when
        // all 500 are in use.
        for (int i = 0; i < Unvrs_item_Count.Length; i++)
        {
            if (Unvrs_item_Count[i].Get() <= 0)
            {
                return i;
            }
        }
        return -1;
    }

    // Where: 0 - трюм, иначе SaveIndex склада; надетые на корабль предметы лежат в своей ячейке с Where -1.
    // Insurence: предмет сразу ставится в пустую ячейку снаряжения своего типа (новая игра, офицеры).
    public static bool AddTovarUNIVERSAL(int SysIndex, int Count, int Where = 0, bool Insurence = false, bool CheckMass = false)
    {
        Tovar T = GetTovar(SysIndex);

        // Mass is recalculated first so the check sees the current hold; e.g. with capacity 50 the
        // limit is 5000, so adding 3 items of _Mass 200 to a load of 4500 gives 5100 and is
        // refused.
        if (CheckMass && Where == 0)
        {
            RecalcMass();
            if (__Mass + T._Mass * Count > __TrumExtension * 100)
            {
                return false;
            }
        }

        if (Insurence && Where == 0)
        {
            bool equiped = false;
            // Each free slot of the item's type takes one item as its own stack with Where -1;
            // e.g. 2 items and one free slot leave 1 item for the hold below.
            for (int s = 0; s < Singleton.AllSlots_New.Length && Count > 0; s++)
            {
                Slot_New slot = Singleton.AllSlots_New[s];
                if (slot.EquipType == T._Type && !IsPerkSlot(slot) && Singleton.AllSlots_eqindx[s].Get() < 0)
                {
                    int free = FreeItemSlot();
                    // Returns false once the 500 entries are full; slots already filled in this
                    // loop stay filled.
                    if (free < 0) return false;
                    Unvrs_item_Towar[free].Set(SysIndex);
                    Unvrs_item_Count[free].Set(1);
                    Unvrs_item_Where[free].Set(-1);
                    Singleton.AllSlots_eqindx[s].Set(free);
                    Count--;
                    equiped = true;
                }
            }
            if (equiped)
            {
                // Stats are rebuilt without mass here, because both exits below recalculate mass
                // themselves.
                CalculateShipParametrs(true, false);
            }
            if (Count <= 0)
            {
                RecalcMass();
                return true;
            }
        }

        // Adds to the first stack with the same item and location, and takes a new entry only when
        // no such stack exists.
        int found = -1;
        for (int i = 0; i < Unvrs_item_Count.Length; i++)
        {
            if (Unvrs_item_Count[i].Get() > 0 && Unvrs_item_Towar[i].Get() == SysIndex && Unvrs_item_Where[i].Get() == Where)
            {
                found = i;
                break;
            }
        }

        if (found >= 0)
        {
            Unvrs_item_Count[found].Set(Unvrs_item_Count[found].Get() + Count);
        }
        else
        {
            found = FreeItemSlot();
            if (found < 0) return false;
            Unvrs_item_Towar[found].Set(SysIndex);
            Unvrs_item_Count[found].Set(Count);
            Unvrs_item_Where[found].Set(Where);
        }

        // Only hold changes affect the load, so additions to storage skip RecalcMass.
        if (Where == 0) RecalcMass();
        return true;
    }

    public static void DecTowarUNIVERSAL(int SysIndex, int Count, int Where = 0)
    {
        // Drains matching stacks in index order until Count is met; asking for more than is held
        // removes all of it without error, e.g. taking 5 from stacks of 2 and 1 empties both.
        for (int i = 0; i < Unvrs_item_Count.Length && Count > 0; i++)
        {
            if (Unvrs_item_Count[i].Get() > 0 && Unvrs_item_Towar[i].Get() == SysIndex && Unvrs_item_Where[i].Get() == Where)
            {
                int take = Count < Unvrs_item_Count[i].Get() ? Count : Unvrs_item_Count[i].Get();
                Unvrs_item_Count[i].Set(Unvrs_item_Count[i].Get() - take);
                Count -= take;
                if (Unvrs_item_Count[i].Get() <= 0)
                {
                    // пустая ячейка
                    Unvrs_item_Towar[i].Set(-1);
                    Unvrs_item_Count[i].Set(0);
                    Unvrs_item_Where[i].Set(0);
                }
            }
        }

        if (Where == 0) RecalcMass();
    }

    /// <summary>
    /// Adds up every matching stack, not just the first one.
    /// </summary>
    public static int GetTowarCountUNIVERSAL(int SysIndex, int Where = 0)
    {
        int count = 0;
        for (int i = 0; i < Unvrs_item_Count.Length; i++)
        {
            if (Unvrs_item_Count[i].Get() > 0 && Unvrs_item_Towar[i].Get() == SysIndex && Unvrs_item_Where[i].Get() == Where)
            {
                count += Unvrs_item_Count[i].Get();
            }
        }
        return count;
    }

    /// <summary>
    /// Counts items of a slot type at a location by looking up each stack's Tovar.
    /// </summary>
    public static int GetTowarCountTypeUNIVERSAL(AWE_global.SlotType Type, int Where = 0)
    {
        int count = 0;
        for (int i = 0; i < Unvrs_item_Count.Length; i++)
        {
            if (Unvrs_item_Towar[i].Get() >= 0 && Unvrs_item_Count[i].Get() > 0 && Unvrs_item_Where[i].Get() == Where
                && GetTovar(Unvrs_item_Towar[i].Get())._Type == Type)
            {
                count += Unvrs_item_Count[i].Get();
            }
        }
        return count;
    }

    public static Sprite GetIconTovar(Tovar T)
    {
        return T.spriteIcon;
    }

    // RotateFlag: иконки флагов и фракций повёрнуты
    public static void SetIconTovar(Tovar T, Image Output, bool RotateFlag)
    {
        Output.sprite = GetIconTovar(T);
        if (RotateFlag)
        {
            Output.transform.localRotation = T.NeedRotateIcon ? Quaternion.Euler(0, 0, 90) : Quaternion.identity;
        }
    }

    public static void ChangeGold(int Value)
    {
        // No lower bound is applied here; GoldEnought is a separate check.
        Gold.Set(Gold.Get() + Value);
        Singleton.GoldOutput.text = Gold.Get().ToString();
    }

    public static void ChangePiastr(int Value, bool Notify)
    {
        Piastr.Set(Piastr.Get() + Value);
        Singleton.RefreshPiastrMobile();

        // A change of 0 shows no notice; AddNotify localizes its text, so a string such as "+5 "
        // that is not a table key is shown unchanged.
        if (Notify && Value > 0)
        {
            H_Notify.AddNotify(H_Notify.singletone.Piastr_Icon, 5, false, "+" + Value.ToString() + " ", false, false, true);
        }
        else if (Notify && Value < 0)
        {
            H_Notify.AddNotify(H_Notify.singletone.Piastr_Icon, 5, false, Value.ToString() + " ", false, true, false);
        }
    }

    public static bool GoldEnought(int Price, bool Message)
    {
        // Only checks the balance; nothing is spent.
        if (Gold.Get() >= Price)
        {
            return true;
        }
        if (Message)
        {
            H_Message.ShowMessage("not_enough_gold", "ok", null);
        }
        return false;
    }

    // опыт - предметы XP_pointTowar в трюме
    public static void ChangeXpPoints(int Value, bool Notify)
    {
        // Experience is stored as hold items, so gaining it adds that item's _Mass to the load,
        // without a capacity check.
        if (Value > 0)
        {
            AddTovarUNIVERSAL(TowarListLoad.XP_pointTowar._SysIndex, Value, 0);
        }
        else if (Value < 0)
        {
            DecTowarUNIVERSAL(TowarListLoad.XP_pointTowar._SysIndex, -Value, 0);
        }
        Singleton.RefreshXpPointsMobile();

        if (Notify && Value > 0)
        {
            H_Notify.AddNotify(GetIconTovar(TowarListLoad.XP_pointTowar), 5, false, "+" + Value.ToString() + " ", false, false, true);
        }
        else if (Notify && Value < 0)
        {
            H_Notify.AddNotify(GetIconTovar(TowarListLoad.XP_pointTowar), 5, false, Value.ToString() + " ", false, true, false);
        }
    }

    // __Mass в сотых долях (Tovar._Mass = вес * 100), __TrumExtension - в целых
    public static void RecalcMass()
    {
        // Only hold stacks (Where 0) count; equipped items (-1) and stored items never add load.
        __Mass = 0;
        for (int i = 0; i < Unvrs_item_Count.Length; i++)
        {
            if (Unvrs_item_Count[i].Get() > 0 && Unvrs_item_Where[i].Get() == 0 && Unvrs_item_Towar[i].Get() >= 0)
            {
                __Mass += GetTovar(Unvrs_item_Towar[i].Get())._Mass * Unvrs_item_Count[i].Get();
            }
        }

        // Overloaded means above capacity: a load of 5000 against capacity 50 still keeps the
        // multiplier at 1, while 5001 sets it to 0.
        GRUZOPODJOMmul = __Mass > __TrumExtension * 100 ? 0f : 1f;
        // The load is shown rounded up to whole units; e.g. __Mass 4501 shows as 46 / 50.
        Singleton.___info_Tov_Gruzopod.text = System.Math.Ceiling(__Mass * 0.01f) + " / " + __TrumExtension;
    }

    // ToMyShip: прочность, броня и артефакты переходят на T_Core.MyShip; WithMass: пересчёт загрузки трюма
    public static void CalculateShipParametrs(bool ToMyShip, bool WithMass)
    {
        // Skill values are the base of some totals; all the others restart at 0 and are summed
        // only from equipped items.
        __TrumExtension = 0;
        __Speed = Skills.SailSpeed.Get();
        __Maneur = Skills.SailManeur.Get();
        __ReloadSpeed = 0;
        __Rotate_limit = 0;
        __Rotate_speed = 0;
        __ShootZone_Wide = 0;
        __ShootZone_Precis = Skills.ShootPrec.Get() * 5;
        __ShootZone_PrecisTime = 0;
        __distance_addon = Skills.ShootDstn.Get();
        __TeamMAX = 0;
        __LootSearching = 0;
        __RepairCase = 0;
        __RepairPars = 0;
        __ScanSpeed = 0;
        __ArtefMagicMax = Skills.ArtefEnerg.Get() * 10;
        // Scan flags are OR-ed position by position across items; characters past the sixth are
        // ignored.
        char[] scan = "000000".ToCharArray();

        int caseHP = 0;
        int parusHP = 0;
        int teamHP = 0;
        int defCase = 0;
        int defParus = 0;
        int defTeam = 0;
        int reqParus = 0;
        int reqCase = 0;
        int xpParus = 0;
        int xpCase = 0;

        for (int s = 0; s < Singleton.AllSlots_New.Length; s++)
        {
            Tovar T = GetEquiped(s);
            if (T == null) continue;

            __TrumExtension += T._TrumExtension;
            __Speed += T._Speed;
            __Maneur += T._Maneur;
            __ReloadSpeed += T._ReloadSpeed;
            __Rotate_limit += T._Rotate_limit;
            __Rotate_speed += T._Rotate_speed;
            __ShootZone_Wide += T._ShootZone_Wide;
            __ShootZone_Precis += T._Precision;
            __ShootZone_PrecisTime += T._ShootZone_PrecisTime;
            __distance_addon += T._distance;
            __TeamMAX += T._TeamMAX;
            __LootSearching += T._LootSearching;
            __RepairCase += T._RepairCase;
            __RepairPars += T._RepairPars;
            __ScanSpeed += T._ScanSpeed;
            __ArtefMagicMax += T._ArtefMagicMax;

            if (T._ScanPARAMS != null)
            {
                for (int c = 0; c < scan.Length && c < T._ScanPARAMS.Length; c++)
                {
                    if (T._ScanPARAMS[c] == '1') scan[c] = '1';
                }
            }

            caseHP += T._CaseHP;
            parusHP += T._ParuHP;
            teamHP += T._TeamHP;
            defCase += T._Def_case;
            defParus += T._Def_pars;
            defTeam += T._Def_team;
            reqParus += T._ReqEffect_pars;
            reqCase += T._ReqEffect_case;

            // An officer item adds its _TeamXP once, while crew stacks in the hold below add
            // _TeamXP times their count.
            if (T._Type == AWE_global.SlotType.Officer_Parus) xpParus += T._TeamXP;
            if (T._Type == AWE_global.SlotType.Officer_Canon) xpCase += T._TeamXP;
            // With several flags or fractions equipped, the last one in slot order wins.
            if (T._Type == AWE_global.SlotType.Flag) FlagIndex = T._UnvrsalSysIndex;
            if (T._Type == AWE_global.SlotType.Fraction) FracIndex = T._UnvrsalSysIndex;
        }
        __ScanPARAMS = new string(scan);

        // команда в трюме: опыт парусной и орудийной команды против требуемой эффективности
        for (int i = 0; i < Unvrs_item_Count.Length; i++)
        {
            if (Unvrs_item_Count[i].Get() > 0 && Unvrs_item_Where[i].Get() == 0 && Unvrs_item_Towar[i].Get() >= 0)
            {
                Tovar T = GetTovar(Unvrs_item_Towar[i].Get());
                int cnt = Unvrs_item_Count[i].Get();
                if (T._Type == AWE_global.SlotType.Team_Parus) xpParus += T._TeamXP * cnt;
                if (T._Type == AWE_global.SlotType.Team_Canon) xpCase += T._TeamXP * cnt;
                if (T._Type == AWE_global.SlotType.Team_Parus || T._Type == AWE_global.SlotType.Team_Canon || T._Type == AWE_global.SlotType.Team_Abordage)
                {
                    // All three crew types add HP per head, but boarding crews add no XP.
                    teamHP += T._TeamHP * cnt;
                }
            }
        }
        // Efficiency is XP divided by required effect, clamped to 0..1, and it is 1 when nothing
        // is required; e.g. XP 30 against 60 gives 0.5.
        Efective_Parus = reqParus > 0 ? Mathf.Clamp((float)xpParus / reqParus, 0f, 1f) : 1f;
        Efective_Case = reqCase > 0 ? Mathf.Clamp((float)xpCase / reqCase, 0f, 1f) : 1f;

        // артефакты и их перки
        Tovar[] artefacts = new Tovar[Artef_perk_EnCost.Length];
        int artefSlots = 0;
        ActiveArtefacts = -1;
        // Walks the artefact slots that are not perk slots, at most four, numbering them 0..3 in
        // slot order; perk values are added on top of the skill-based power.
        for (int s = 0; s < Singleton.AllSlots_New.Length && artefSlots < artefacts.Length; s++)
        {
            Slot_New slot = Singleton.AllSlots_New[s];
            if (slot.EquipType != AWE_global.SlotType.Artefact || IsPerkSlot(slot)) continue;

            artefacts[artefSlots] = GetEquiped(s);
            Artef_perk_EnCost[artefSlots] = 0;
            Artef_perk_Power[artefSlots] = Skills.ArtefPower.Get();
            Artef_perk_Culldown[artefSlots] = 0;
            Tovar[] perks = { GetEquiped(slot.MyPerkLink_1), GetEquiped(slot.MyPerkLink_2) };
            foreach (Tovar P in perks)
            {
                if (P == null) continue;
                Artef_perk_EnCost[artefSlots] += P._ArtefEnergyCost;
                Artef_perk_Power[artefSlots] += P._ArtefMagicPow;
                Artef_perk_Culldown[artefSlots] += P._ArtefCulldown;
            }
            // Empty artefact slots still get perk totals and still count toward ArtefactsLimit;
            // ActiveArtefacts ends as the highest filled slot.
            if (artefacts[artefSlots] != null) ActiveArtefacts = artefSlots;
            artefSlots++;
        }

        if (ToMyShip && T_Core.MyShip != null)
        {
            Ship S = T_Core.MyShip;
            // Maximum HP comes straight from the equipped items' sums, with no base value.
            S.Max_HP_case.Set(caseHP);
            S.Max_HP_parus.Set(parusHP);
            S.Max_HP_team.Set(teamHP);
            // Current HP is cut down to the new maximum but never raised; e.g. 120 HP with a new
            // maximum of 100 becomes 100.
            if (S.case_HP.Get() > caseHP) S.case_HP.Set(caseHP);
            if (S.parus_HP.Get() > parusHP) S.parus_HP.Set(parusHP);
            if (S.team_HP.Get() > teamHP) S.team_HP.Set(teamHP);
            S.DefenceCase = defCase;
            S.DefenceParus = defParus;
            S.DefenceTeam = defTeam;
            // ArtefactsLimit is the number of artefact slots found, whether filled or not.
            S.ArtefactsLimit = artefSlots;
            S.ArtefactTovar = artefacts;
            // на панели - только надетые артефакты
            for (int i = 0; i < NewControlling.singletone.Artefact_ICON.Length; i++)
            {
                NewControlling.singletone.Artefact_ICON[i].gameObject.SetActive(i < artefacts.Length && artefacts[i] != null);
            }
            NewControlling.singletone.CheckArtefactEnabing();
        }

        if (WithMass) RecalcMass();
    }

    public void RefreshPiastrMobile()
    {
        PiastrOutput.text = Piastr.Get().ToString();
    }

    public void RefreshXpPointsMobile()
    {
        XpPointsOutput.text = GetTowarCountUNIVERSAL(TowarListLoad.XP_pointTowar._SysIndex, 0).ToString();
    }

    public void RefreshAvailableSkillPoint()
    {
        SkillPointsOutput.text = GetTowarCountUNIVERSAL(TowarListLoad.Skill_pointTowar._SysIndex, 0).ToString();
    }

    // категории списков окна трюма, рынка и склада: 0 - товары, 1 - корпус, 2 - пистолеты, 3 - паруса, 4 - подзорные трубы,
    // 5 - артефакты, 6 - ядра, 7 - пушки, 25 - все
    static bool InCategory(Tovar T, int Category)
    {
        switch (Category)
        {
            // Category 0 is untyped goods other than skill points, and 25 is any of 0..7, so skill
            // points and slot types outside 0..7, such as crews, appear in no list.
            case 0: return T._Type == AWE_global.SlotType.NONE && T != TowarListLoad.Skill_pointTowar;
            case 1: return T._Type == AWE_global.SlotType.Case;
            case 2: return T._Type == AWE_global.SlotType.Guns;
            case 3: return T._Type == AWE_global.SlotType.Parus;
            case 4: return T._Type == AWE_global.SlotType.Zoom;
            case 5: return T._Type == AWE_global.SlotType.Artefact;
            case 6: return T._Type == AWE_global.SlotType.Canonballs;
            case 7: return T._Type == AWE_global.SlotType.Canon;
            case 25:
                for (int c = 0; c < 8; c++)
                {
                    if (InCategory(T, c)) return true;
                }
                return false;
        }
        return false;
    }

    // строки списка окна (0 - трюм, 1 - рынок, 2 - склад города): ячейки предметов, на рынке - индексы Events.InTown_sale_list
    static List<int> ListedItems(int Window, int Category)
    {
        List<int> list = new List<int>();
        // Market rows are positions in the filtered sale list, not stacks; the hold and storage
        // differ only in the Where value they match.
        if (Window == 1)
        {
            for (int i = 0; i < Events.InTown_sale_list.Length; i++)
            {
                if (InCategory(Events.InTown_sale_list[i], Category)) list.Add(i);
            }
            return list;
        }

        int where = Window == 2 ? Events.InTown_SAVEINDEX : 0;
        for (int i = 0; i < Unvrs_item_Count.Length; i++)
        {
            if (Unvrs_item_Count[i].Get() > 0 && Unvrs_item_Towar[i].Get() >= 0 && Unvrs_item_Where[i].Get() == where
                && InCategory(GetTovar(Unvrs_item_Towar[i].Get()), Category))
            {
                list.Add(i);
            }
        }
        return list;
    }

    public static bool CategoryNotEmpty(int Window, int Category)
    {
        // Builds the whole list only to test whether it is empty.
        return ListedItems(Window, Category).Count > 0;
    }

    // заполняет ItemsPredlog_LIST: строка - иконка и количество; лишние строки выключены (MyIndex_Item -1)
    void Show_List(int Window, int Category)
    {
        LAST_InList = Category;
        List<int> list = ListedItems(Window, Category);
        // Loops over the larger of the list size and the child count: missing rows are cloned from
        // child 0 and surplus rows are disabled, so ItemsPredlog_LIST needs at least one child.
        for (int r = 0; r < list.Count || r < ItemsPredlog_LIST.childCount; r++)
        {
            if (r == ItemsPredlog_LIST.childCount)
            {
                Transform first = ItemsPredlog_LIST.GetChild(0);
                Instantiate(first.gameObject, first.position, first.rotation, ItemsPredlog_LIST);
            }
            Transform row = ItemsPredlog_LIST.GetChild(r);
            PredlogItem P = row.GetComponent<PredlogItem>();
            row.gameObject.SetActive(r < list.Count);
            if (r >= list.Count)
            {
                P.MyIndex_Item = -1;
                continue;
            }

            Tovar T;
            int count;
            if (Window == 1)
            {
                T = Events.InTown_sale_list[list[r]];
                // On the market, the number shown is how many the hold already has, not a stock
                // amount.
                count = GetTowarCountUNIVERSAL(T._SysIndex, 0);
                P.MyIndex_Item = T._SysIndex;
                P.MyIndex_Slot = list[r];
            }
            else
            {
                T = GetTovar(Unvrs_item_Towar[list[r]].Get());
                count = Unvrs_item_Count[list[r]].Get();
                P.MyIndex_Item = list[r];
                P.MyIndex_Slot = -1;
            }
            SetIconTovar(T, row.GetChild(0).GetComponent<Image>(), true);
            row.GetChild(1).GetComponent<Text>().text = count.ToString();
        }
    }

    public void Show_TRUMED_TOWAR(int Category)
    {
        LAST_ListStorage = false;
        Show_List(0, Category);
    }

    public void Show_MARKET_TOWAR(int Category)
    {
        LAST_ListStorage = false;
        Show_List(1, Category);
    }

    public void Show_STORED_TOWAR(int Category)
    {
        LAST_ListStorage = true;
        Show_List(2, Category);
    }

    // покупка выбранного на рынке товара (TowIndex - его _SysIndex): пиастры и товары цены, место в трюме
    public void BUY_DEFAULT(int Count)
    {
        Tovar T = GetTovar(TowIndex);
        int price = T._Price.Get() * Count;
        // Every check runs before anything changes: piastres, then each price item in order, then
        // hold space. Only when all pass are the price items removed and the piastres paid.
        if (Piastr.Get() < price)
        {
            // The notice shows the full price as a negative number; unique keeps repeated clicks
            // to one row.
            H_Notify.AddNotify(H_Notify.singletone.Piastr_Icon, 3, true, (-price).ToString(), false, true, false);
            return;
        }
        for (int i = 0; i < T._Price_TOW.Length; i++)
        {
            if (GetTowarCountUNIVERSAL(T._Price_TOW[i]._SysIndex, 0) < T._Price_TOW_cnt[i].Get() * Count)
            {
                H_Notify.AddNotify(GetIconTovar(T._Price_TOW[i]), 3, true, (-T._Price_TOW_cnt[i].Get() * Count).ToString(), false, true, false);
                return;
            }
        }
        if (!AddTovarUNIVERSAL(T._SysIndex, Count, 0, false, true))
        {
            H_Notify.AddNotify(H_Notify.singletone.Overload, 7f, true, "notf_overload");
            return;
        }

        for (int i = 0; i < T._Price_TOW.Length; i++)
        {
            DecTowarUNIVERSAL(T._Price_TOW[i]._SysIndex, T._Price_TOW_cnt[i].Get() * Count, 0);
        }
        // Paying through ChangePiastr also shows a notice with the negative amount.
        ChangePiastr(-price, true);
    }

    // сколько выбранного предмета (ячейка TowIndex) можно взять, 0 - нельзя; GetRid: продажа или выброс, кроме _CantThrowAway
    static int SelectedCount(int Count, bool GetRid)
    {
        // A valid selection returns Count capped at the stack size; e.g. asking for 10 from a
        // stack of 4 gives 4.
        if (TowIndex < 0 || Unvrs_item_Count[TowIndex].Get() <= 0 || Unvrs_item_Towar[TowIndex].Get() < 0) return 0;
        if (GetRid && GetTovar(Unvrs_item_Towar[TowIndex].Get())._CantThrowAway) return 0;
        return Count < Unvrs_item_Count[TowIndex].Get() ? Count : Unvrs_item_Count[TowIndex].Get();
    }

    // продажа выбранного предмета из трюма или склада
    public void SELL_Selected(int Count)
    {
        Count = SelectedCount(Count, true);
        if (Count <= 0) return;

        Tovar T = GetTovar(Unvrs_item_Towar[TowIndex].Get());
        // Removal takes from all stacks of this item at the selected stack's location, in index
        // order, not only from the selected stack.
        DecTowarUNIVERSAL(T._SysIndex, Count, Unvrs_item_Where[TowIndex].Get());
        // The payout is _Price_SELL per unit; e.g. 3 units at 40 give 120 piastres.
        ChangePiastr(T._Price_SELL.Get() * Count, true);
    }

    public void Click_Throw_Away(int Count)
    {
        Count = SelectedCount(Count, true);
        if (Count <= 0) return;

        DecTowarUNIVERSAL(Unvrs_item_Towar[TowIndex].Get(), Count, Unvrs_item_Where[TowIndex].Get());
    }

    // выбранный в трюме предмет - в ячейку снаряжения Slot его типа (перк - в ячейку перка), прежний предмет ячейки - в трюм
    public void Click_Equip(int Slot)
    {
        // Only hold stacks can be equipped; the item type must match the slot, and items with
        // _PerkSlotCategory above 0 fit only perk slots, while all others fit only non-perk slots.
        if (SelectedCount(1, false) <= 0 || Unvrs_item_Where[TowIndex].Get() != 0) return;
        Tovar T = GetTovar(Unvrs_item_Towar[TowIndex].Get());
        if (AllSlots_New[Slot].EquipType != T._Type || IsPerkSlot(AllSlots_New[Slot]) != T._PerkSlotCategory > 0) return;

        // Unequipping first returns the old item to the hold; then one unit of the new item leaves
        // the hold as its own stack with Where -1.
        Click_Unequip(Slot);
        DecTowarUNIVERSAL(T._SysIndex, 1, 0);
        int free = FreeItemSlot();
        Unvrs_item_Towar[free].Set(T._SysIndex);
        Unvrs_item_Count[free].Set(1);
        Unvrs_item_Where[free].Set(-1);
        AllSlots_eqindx[Slot].Set(free);
        CalculateShipParametrs(true, true);
    }

    // предмет ячейки снаряжения Slot - в трюм
    public void Click_Unequip(int Slot)
    {
        int index = AllSlots_eqindx[Slot].Get();
        if (index < 0) return;
        // The item goes back to the hold without a capacity check, then its equipped stack entry
        // is cleared.
        AddTovarUNIVERSAL(Unvrs_item_Towar[index].Get(), 1, 0);
        Unvrs_item_Towar[index].Set(-1);
        Unvrs_item_Count[index].Set(0);
        Unvrs_item_Where[index].Set(0);
        AllSlots_eqindx[Slot].Set(-1);
        CalculateShipParametrs(true, true);
    }

    // из трюма на склад города
    public void Click_To_STORAGE(int Count)
    {
        Count = SelectedCount(Count, false);
        if (Count <= 0) return;

        int index = Unvrs_item_Towar[TowIndex].Get();
        // Items leave the hold only if the storage add succeeded; storage has no capacity check.
        if (AddTovarUNIVERSAL(index, Count, Events.InTown_SAVEINDEX))
        {
            DecTowarUNIVERSAL(index, Count, 0);
        }
    }

    // со склада в трюм, если хватает места
    public void Click_To_TRUM(int Count)
    {
        Count = SelectedCount(Count, false);
        if (Count <= 0) return;

        int index = Unvrs_item_Towar[TowIndex].Get();
        int where = Unvrs_item_Where[TowIndex].Get();
        // Hold space is checked first; the storage stacks are reduced only after the add succeeds.
        if (!AddTovarUNIVERSAL(index, Count, 0, false, true))
        {
            H_Notify.AddNotify(H_Notify.singletone.Overload, 7f, true, "notf_overload");
            return;
        }
        DecTowarUNIVERSAL(index, Count, where);
    }

    // параметры предмета по порядку ShipParameters без AbordDamage, как их показывает окно
    public static float[] TovarParams(Tovar T)
    {
        // The order must match the keys array in GetTovarParams; three stats are scaled by 0.1 for
        // display.
        return new float[] { T._Speed, T._Maneur, T._ParusOpening, T._TrumExtension, T._ReloadSpeed, T._distance, T._CanonsShootCount,
            T._Rotate_limit, T._Rotate_speed * 0.1f, T._ShootZone_Wide * 0.1f, T._Precision, T._ShootZone_PrecisTime * 0.1f, T._AbordReload,
            T._Def_pars, T._Def_team, T._Def_case, T._ParuHP, T._TeamHP, T._CaseHP, T._RepairPars, T._RepairCase, T._TeamMAX, T._ArtefMagicMax };
    }

    // параметры предмета, не равные 0: названия и значения, по строке на параметр
    public static void GetTovarParams(Tovar T, out string Titles, out string Values)
    {
        string[] keys = { "_Speed", "_Maneur", "_ParusOpening", "_TrumExtension", "_ReloadSpeed", "_distance", "_CanonsShootCount",
            "_Rotate_limit", "_Rotate_speed", "_ShootZone_Wide", "_Shoot_Precis", "_ShootZone_PrecisTime", "_AbordReload",
            "_Def_pars", "_Def_team", "_Def_case", "_ParuHP", "_TeamHP", "_CaseHP", "_RepairPars", "_RepairCase", "_TeamMAX", "_ArtefMagicMax" };
        float[] values = TovarParams(T);

        Titles = Values = string.Empty;
        for (int i = 0; i < keys.Length; i++)
        {
            // Stats equal to 0 are left out; values print with up to two decimals, e.g. 2.5 shows
            // as 2.5 and 3 as 3.
            if (values[i] == 0) continue;
            Titles += H_Localization.GetTextLang(keys[i]) + "\n";
            Values += values[i].ToString("0.##") + "\n";
        }
        // Boarding damage is added as a min-max range, and only when its maximum is above 0.
        if (T._AbordDamage_max > 0)
        {
            Titles += H_Localization.GetTextLang("_AbordDamage") + "\n";
            Values += T._AbordDamage_min + "-" + T._AbordDamage_max + "\n";
        }
    }

    // описание предмета T (Count - сколько его) в окне подробностей
    public void Show_Refresh_Equipment_Universal(int Int_1, int Int_2, int Int_3, int Int_4, int Int_5,
        Tovar T, Tovar T_2, Tovar T_3, Tovar T_4, Tovar T_5, Tovar T_6,
        int Int_6, int Int_7, int Int_8, int Int_9, int Int_10, int Int_11,
        bool Bool_1, bool Bool_2, bool Bool_3, bool Bool_4, bool Bool_5, bool Bool_6,
        bool Bool_7, bool Bool_8, bool Bool_9, bool Bool_10, bool Bool_11, bool Bool_12,
        AWE_global.SlotType Type, bool Bool_13, bool Bool_14, bool Bool_15, int Count)
    {
        string titles, values;
        GetTovarParams(T, out titles, out values);
        // Name and description are localized from the keys _ID and _Desc; " xN" is added only when
        // Count is above 1.
        Describe.text = H_Localization.GetTextLang(T._ID) + (Count > 1 ? " x" + Count : string.Empty) + "\n" + H_Localization.GetTextLang(T._Desc);
        DescribeParam_title.text = titles;
        DescribeParam_1.text = values;
        NEW_UI_aditional.singletne.UI_slot_details.SetActive(true);
        NEW_UI_aditional.singletne.UI_slot_details_BG.SetActive(true);
    }

    public void HideEquipmentDialog()
    {
        NEW_UI_aditional.singletne.UI_slot_details.SetActive(false);
        NEW_UI_aditional.singletne.UI_slot_details_BG.SetActive(false);
    }

    public void HideArtefConfig()
    {
        NEW_UI_aditional.singletne.UI_conf_artef.SetActive(false);
    }

    // список открытого окна заново (InList - категория)
    public void Refresh_Predlog_List(int InList)
    {
        // Window type 1 is the market, 2 is storage, and any other value is the hold.
        if (UI_Hold.WindowType == 1) Show_MARKET_TOWAR(InList);
        else if (UI_Hold.WindowType == 2) Show_STORED_TOWAR(InList);
        else Show_TRUMED_TOWAR(InList);
    }

    public void PushBackActionMobile(H_Core.H_delegate Action)
    {
        // Actions form a stack: the last one pushed runs first, and the back button stays visible
        // while any remain.
        BackActions.Add(Action);
        BackBtn.SetActive(true);
    }

    public void Call_BACK()
    {
        H_Core.H_delegate action = null;
        if (BackActions.Count > 0)
        {
            // The action is popped before it runs, so an action that pushes a new one leaves that
            // one on the stack.
            action = BackActions[BackActions.Count - 1];
            BackActions.RemoveAt(BackActions.Count - 1);
        }
        BackBtn.SetActive(BackActions.Count > 0);
        // With an empty stack, the call only hides the button.
        if (action != null) action();
    }

    public void Call_BACK(ref bool isCloseDialog)
    {
        // Reports whether there was a window to close, then closes it.
        isCloseDialog = BackActions.Count > 0;
        Call_BACK();
    }

    // выход на карту: открытые окна закрываются
    public void Call_Exit()
    {
        // Runs every pending back action, newest first, then shows the map.
        while (BackActions.Count > 0)
        {
            Call_BACK();
        }
        NewGlobalMap.singletone.ShowMap(true);
    }

    // кнопки почты в городе: письмо квеста и письмо о визите
    public void Click_Twn_Btn_MAIL()
    {
        // The button is hidden before its delegate runs; the delegate must be assigned, or the
        // call throws.
        Twn_Btn_MAIL.SetActive(false);
        Twn_Btn_MAIL_delegate();
    }

    public void Click_Twn_Btn_MAIL_TownVisit()
    {
        Twn_Btn_MAIL_TownVisit.SetActive(false);
        Twn_Btn_MAIL_TownVisit_delegate();
    }

    public void CallRateMeDialog()
    {
        NEW_UI_aditional.singletne.UI_RateMeDialog.gameObject.SetActive(true);
    }
}
