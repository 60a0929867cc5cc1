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
    public static string __ScanPARAMS;
    public static int __ArtefMagicCUR;
    public static int __ArtefMagicMax;

    public static float Efective_Parus;
    public static float Efective_Case;
    public static float GRUZOPODJOMmul;

    public static int ActiveArtefacts = -1;
    public static float[] ArtefactACTIVATION = new float[4];
    public static int[] Artef_perk_EnCost = new int[4];
    public static int[] Artef_perk_Power = new int[4];
    public static int[] Artef_perk_Culldown = new int[4];

    public static int DamageAccumC;
    public static int DamageAccumP;

    public static int FlagIndex;
    public static int FracIndex;
    public static int TowIndex;
    public static bool LAST_ListStorage;
    public static int LAST_InList;

    public static H_Core.H_delegate Twn_Btn_MAIL_delegate;
    public static H_Core.H_delegate Twn_Btn_MAIL_TownVisit_delegate;

    public Transform TowarsList;
    public Slot_New[] AllSlots_New;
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

    void Awake()
    {
        Singleton = this;
        AllSlots_eqindx = new int_z[AllSlots_New.Length];
        for (int i = 0; i < AllSlots_eqindx.Length; i++)
        {
            AllSlots_eqindx[i] = new int_z(-1, string.Empty);
        }
    }

    static Tovar GetTovar(int SysIndex)
    {
        return Singleton.TowarsList.GetChild(SysIndex).GetComponent<Tovar>();
    }

    // ячейка-перк: ссылается сама на себя
    static bool IsPerkSlot(Slot_New Slot)
    {
        return Slot.MyPerkLink_1 == Slot.Auto_InedxNumber || Slot.MyPerkLink_2 == Slot.Auto_InedxNumber;
    }

    // предмет в ячейке снаряжения, null - пусто
    static Tovar GetEquiped(int Slot)
    {
        if (Slot < 0 || Slot >= Singleton.AllSlots_eqindx.Length) return null;
        int index = Singleton.AllSlots_eqindx[Slot].Get();
        if (index < 0 || Unvrs_item_Towar[index].Get() < 0) return null;
        return GetTovar(Unvrs_item_Towar[index].Get());
    }

    static int FreeItemSlot()
    {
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
            for (int s = 0; s < Singleton.AllSlots_New.Length && Count > 0; s++)
            {
                Slot_New slot = Singleton.AllSlots_New[s];
                if (slot.EquipType == T._Type && !IsPerkSlot(slot) && Singleton.AllSlots_eqindx[s].Get() < 0)
                {
                    int free = FreeItemSlot();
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
                CalculateShipParametrs(true, false);
            }
            if (Count <= 0)
            {
                RecalcMass();
                return true;
            }
        }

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

        if (Where == 0) RecalcMass();
        return true;
    }

    public static void DecTowarUNIVERSAL(int SysIndex, int Count, int Where = 0)
    {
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
        Gold.Set(Gold.Get() + Value);
        Singleton.GoldOutput.text = Gold.Get().ToString();
    }

    public static void ChangePiastr(int Value, bool Notify)
    {
        Piastr.Set(Piastr.Get() + Value);
        Singleton.RefreshPiastrMobile();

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
        __Mass = 0;
        for (int i = 0; i < Unvrs_item_Count.Length; i++)
        {
            if (Unvrs_item_Count[i].Get() > 0 && Unvrs_item_Where[i].Get() == 0 && Unvrs_item_Towar[i].Get() >= 0)
            {
                __Mass += GetTovar(Unvrs_item_Towar[i].Get())._Mass * Unvrs_item_Count[i].Get();
            }
        }

        GRUZOPODJOMmul = __Mass > __TrumExtension * 100 ? 0f : 1f;
        Singleton.___info_Tov_Gruzopod.text = System.Math.Ceiling(__Mass * 0.01f) + " / " + __TrumExtension;
    }

    // ToMyShip: прочность, броня и артефакты переходят на T_Core.MyShip; WithMass: пересчёт загрузки трюма
    public static void CalculateShipParametrs(bool ToMyShip, bool WithMass)
    {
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

            if (T._Type == AWE_global.SlotType.Officer_Parus) xpParus += T._TeamXP;
            if (T._Type == AWE_global.SlotType.Officer_Canon) xpCase += T._TeamXP;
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
                    teamHP += T._TeamHP * cnt;
                }
            }
        }
        Efective_Parus = reqParus > 0 ? Mathf.Clamp((float)xpParus / reqParus, 0f, 1f) : 1f;
        Efective_Case = reqCase > 0 ? Mathf.Clamp((float)xpCase / reqCase, 0f, 1f) : 1f;

        // артефакты и их перки
        Tovar[] artefacts = new Tovar[Artef_perk_EnCost.Length];
        int artefSlots = 0;
        ActiveArtefacts = -1;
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
            if (artefacts[artefSlots] != null) ActiveArtefacts = artefSlots;
            artefSlots++;
        }

        if (ToMyShip && T_Core.MyShip != null)
        {
            Ship S = T_Core.MyShip;
            S.Max_HP_case.Set(caseHP);
            S.Max_HP_parus.Set(parusHP);
            S.Max_HP_team.Set(teamHP);
            if (S.case_HP.Get() > caseHP) S.case_HP.Set(caseHP);
            if (S.parus_HP.Get() > parusHP) S.parus_HP.Set(parusHP);
            if (S.team_HP.Get() > teamHP) S.team_HP.Set(teamHP);
            S.DefenceCase = defCase;
            S.DefenceParus = defParus;
            S.DefenceTeam = defTeam;
            S.ArtefactsLimit = artefSlots;
            S.ArtefactTovar = artefacts;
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

    public void Show_TRUMED_TOWAR(int Category)
    {
        throw new System.NotImplementedException("Goods, the hold, the market and the storage");
    }

    public void Show_MARKET_TOWAR(int Category)
    {
        throw new System.NotImplementedException("Goods, the hold, the market and the storage");
    }

    public void Show_STORED_TOWAR(int Category)
    {
        throw new System.NotImplementedException("Goods, the hold, the market and the storage");
    }

    public void BUY_DEFAULT(int Count)
    {
        throw new System.NotImplementedException("Goods, the hold, the market and the storage");
    }

    public void SELL_Selected(int Count)
    {
        throw new System.NotImplementedException("Goods, the hold, the market and the storage");
    }

    public void Click_Throw_Away(int Count)
    {
        throw new System.NotImplementedException("Goods, the hold, the market and the storage");
    }

    public void Click_To_STORAGE(int Count)
    {
        throw new System.NotImplementedException("Goods, the hold, the market and the storage");
    }

    public void Click_To_TRUM(int Count)
    {
        throw new System.NotImplementedException("Goods, the hold, the market and the storage");
    }

    public void Show_Refresh_Equipment_Universal(int Int_1, int Int_2, int Int_3, int Int_4, int Int_5,
        Tovar T, Tovar T_2, Tovar T_3, Tovar T_4, Tovar T_5, Tovar T_6,
        int Int_6, int Int_7, int Int_8, int Int_9, int Int_10, int Int_11,
        bool Bool_1, bool Bool_2, bool Bool_3, bool Bool_4, bool Bool_5, bool Bool_6,
        bool Bool_7, bool Bool_8, bool Bool_9, bool Bool_10, bool Bool_11, bool Bool_12,
        AWE_global.SlotType Type, bool Bool_13, bool Bool_14, bool Bool_15, int Count)
    {
        throw new System.NotImplementedException("Goods, the hold, the market and the storage");
    }

    public void HideEquipmentDialog()
    {
        throw new System.NotImplementedException("Goods, the hold, the market and the storage");
    }

    public void HideArtefConfig()
    {
        throw new System.NotImplementedException("Goods, the hold, the market and the storage");
    }

    public void Refresh_Predlog_List(int InList)
    {
        throw new System.NotImplementedException("Goods, the hold, the market and the storage");
    }

    public void PushBackActionMobile(H_Core.H_delegate Action)
    {
        throw new System.NotImplementedException("Goods, the hold, the market and the storage");
    }

    public void Call_BACK()
    {
        throw new System.NotImplementedException("Goods, the hold, the market and the storage");
    }

    public void Call_BACK(ref bool isCloseDialog)
    {
        throw new System.NotImplementedException("Goods, the hold, the market and the storage");
    }

    public void Call_Exit()
    {
        throw new System.NotImplementedException("Goods, the hold, the market and the storage");
    }

    public void CallRateMeDialog()
    {
        NEW_UI_aditional.singletne.UI_RateMeDialog.gameObject.SetActive(true);
    }
}
