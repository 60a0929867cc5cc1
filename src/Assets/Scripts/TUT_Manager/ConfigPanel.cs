using UnityEngine;
using UnityEngine.UI;

public class ConfigPanel : MonoBehaviour
{
    public static ConfigPanel Singleton;

    public static int_z Gold;
    public static int_z Piastr;
    public static int_z Deposite;

    // ячейки всех предметов: товар (<0 - пусто), количество, где (0 - трюм, иначе SaveIndex склада)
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
    }

    public static bool AddTovarUNIVERSAL(int SysIndex, int Count, int Where = 0, bool Insurence = false, bool CheckMass = false)
    {
        throw new System.NotImplementedException("Goods, the hold, the market and the storage");
    }

    public static void DecTowarUNIVERSAL(int SysIndex, int Count, int Where = 0)
    {
        throw new System.NotImplementedException("Goods, the hold, the market and the storage");
    }

    public static int GetTowarCountUNIVERSAL(int SysIndex, int Where = 0)
    {
        int count = 0;
        for (int i = 0; i < Unvrs_item_Count.Length; i++)
        {
            if (Unvrs_item_Towar[i].Get() == SysIndex && Unvrs_item_Where[i].Get() == Where)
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
                && Singleton.TowarsList.GetChild(Unvrs_item_Towar[i].Get()).GetComponent<Tovar>()._Type == Type)
            {
                count += Unvrs_item_Count[i].Get();
            }
        }
        return count;
    }

    public static Sprite GetIconTovar(Tovar T)
    {
        throw new System.NotImplementedException("Goods, the hold, the market and the storage");
    }

    public static void SetIconTovar(Tovar T, Image Output, bool Flag_1)
    {
        throw new System.NotImplementedException("Goods, the hold, the market and the storage");
    }

    public static void ChangeGold(int Value)
    {
        throw new System.NotImplementedException("Goods, the hold, the market and the storage");
    }

    public static void ChangePiastr(int Value, bool Notify)
    {
        throw new System.NotImplementedException("Goods, the hold, the market and the storage");
    }

    public static bool GoldEnought(int Price, bool Message)
    {
        throw new System.NotImplementedException("Goods, the hold, the market and the storage");
    }

    public static void ChangeXpPoints(int Value, bool Notify)
    {
        throw new System.NotImplementedException("Goods, the hold, the market and the storage");
    }

    public static void RecalcMass()
    {
        throw new System.NotImplementedException("Goods, the hold, the market and the storage");
    }

    public static void CalculateShipParametrs(bool Flag_1, bool Flag_2)
    {
        throw new System.NotImplementedException("Goods, the hold, the market and the storage");
    }

    public void RefreshPiastrMobile()
    {
        throw new System.NotImplementedException("Goods, the hold, the market and the storage");
    }

    public void RefreshXpPointsMobile()
    {
        throw new System.NotImplementedException("Goods, the hold, the market and the storage");
    }

    public void RefreshAvailableSkillPoint()
    {
        throw new System.NotImplementedException("Goods, the hold, the market and the storage");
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
