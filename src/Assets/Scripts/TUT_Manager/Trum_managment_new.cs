/*
 * City buttons open the shared UI_Hold window in one of three modes: hold (0), market (1) or
 * storage (2). Each mode first writes which of its categories are not empty into UI_Hold's flags.
 * Hold mode also shows the parameters of the worn ship. ShowParameterChange compares a selected
 * item with the worn item in the same equipment slot and shows how each ship parameter would
 * change.
 */
using UnityEngine;

public class Trum_managment_new : MonoBehaviour
{
    public static Trum_managment_new singletone;

    public GameObject Storage;
    public GameObject[] Trum_Categories;
    public GameObject[] Market_Categories;
    public GameObject[] Storage_Categories;
    public UI_Hold Hold;
    public InfoShipParamsMobile ShipParams;

    void Awake()
    {
        singletone = this;
    }

    void Start()
    {
        ShipParams.Init();
    }

    // склад есть только в городе со складом
    void Update()
    {
        // This runs every frame, so the storage button follows entering and leaving a town that
        // has storage.
        Storage.SetActive(Events.InTown_serv_storage);
    }

    // кнопки города: трюм, рынок и склад открывают окно UI_Hold
    public void OpenHold()
    {
        Open(0, UI_Hold.categorysHoldEnabled);
    }

    public void OpenMarket()
    {
        Open(1, UI_Hold.categorysMarketEnabled);
    }

    public void OpenStorage()
    {
        // This guard also keeps a stale storage button from opening the window.
        if (Events.InTown_serv_storage) Open(2, UI_Hold.categorysStorageEnabled);
    }

    void Open(int WindowType, bool[] Enabled)
    {
        UI_Hold.WindowType = WindowType;
        for (int i = 0; i < Enabled.Length; i++)
        {
            // The array passed in is one of UI_Hold's static flag arrays, so it is filled in
            // place.
            Enabled[i] = ConfigPanel.CategoryNotEmpty(WindowType, i);
        }
        // вид корабля: параметры надетого корабля
        ShipParams.gameObject.SetActive(WindowType == 0);
        if (WindowType == 0) ShipParams.FillShipParameters(ConfigPanel.GetEquiped(ConfigPanel.EquipSlot(AWE_global.SlotType.SHIP)));
        Hold.gameObject.SetActive(true);
    }

    // выбранное снаряжение вместо надетого того же типа: на сколько меняется каждый параметр корабля; не снаряжение - ничего
    public void ShowParameterChange(Tovar T)
    {
        int slot = ConfigPanel.EquipSlot(T._Type);
        Tovar worn = ConfigPanel.GetEquiped(slot);
        // With nothing worn, the item is compared against zeros.
        float[] now = ConfigPanel.TovarParams(T), was = worn != null ? ConfigPanel.TovarParams(worn) : new float[now.Length];
        for (int i = 0; i < now.Length; i++)
        {
            // The parameter list has no AbordDamage entry, so indexes from that value up move one
            // place higher; AbordDamage is shown on its own below.
            ShipParameters parameter = (ShipParameters)(i < (int)ShipParameters.AbordDamage ? i : i + 1);
            // время (перезарядка, прицел, абордаж) лучше меньшее; разница - в десятых, как TovarParams даёт дробные
            bool time = parameter == ShipParameters.ReloadSpeed || parameter == ShipParameters.ShootZonePrecisTime || parameter == ShipParameters.AbordReload;
            string extra = time ? " " + H_Localization.GetTextLang("sec") : (parameter == ShipParameters.Precision ? "%" : "");
            // The delta is scaled by 10 and rounded, then shown with a step of 0.1; a change from
            // 2.0 to 2.5 is passed as 5. For items that are not equipment (slot below 0) the delta
            // is 0.
            ShipParams.SetParameterDelta(parameter, slot < 0 ? 0 : Mathf.RoundToInt((now[i] - was[i]) * 10), !time, extra, 0.1f);
        }
        int min = T._AbordDamage_min - (worn != null ? worn._AbordDamage_min : 0), max = T._AbordDamage_max - (worn != null ? worn._AbordDamage_max : 0);
        bool change = slot >= 0 && (min != 0 || max != 0);
        // The "+0;-0" format adds a sign: min +2 and max -1 give "+2/-1", marked as good because
        // the sum is above 0. With no change the text is empty and the flag is null.
        ShipParams.SetParameterDelta(ShipParameters.AbordDamage, change ? min.ToString("+0;-0") + "/" + max.ToString("+0;-0") : string.Empty, change ? min + max > 0 : (bool?)null);
    }
}
