using UnityEngine;

public class Trum_managment_new : MonoBehaviour
{
    public static Trum_managment_new singletone;

    public GameObject Storage;
    public GameObject[] Trum_Categories;
    public GameObject[] Market_Categories;
    public GameObject[] Storage_Categories;
    public UI_Hold Hold;

    void Awake()
    {
        singletone = this;
    }

    // склад есть только в городе со складом
    void Update()
    {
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
        if (Events.InTown_serv_storage) Open(2, UI_Hold.categorysStorageEnabled);
    }

    void Open(int WindowType, bool[] Enabled)
    {
        UI_Hold.WindowType = WindowType;
        for (int i = 0; i < Enabled.Length; i++)
        {
            Enabled[i] = ConfigPanel.CategoryNotEmpty(WindowType, i);
        }
        Hold.gameObject.SetActive(true);
    }
}
