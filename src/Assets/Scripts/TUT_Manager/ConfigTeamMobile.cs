using UnityEngine;

public class ConfigTeamMobile : MonoBehaviour
{
    public static ConfigTeamMobile singleton;

    public TeamManageMobile teamManageShip;
    public TeamManageMobile teamManageTavern;

    public int TotalCount
    {
        get
        {
            return ConfigPanel.GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.Team_Parus, 0)
                + ConfigPanel.GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.Team_Abordage, 0)
                + ConfigPanel.GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.Team_Canon, 0)
                + ConfigPanel.GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.Team_wunded, 0);
        }
    }

    public int WoundedCount
    {
        get { return ConfigPanel.GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.Team_wunded, 0); }
    }

    public int XpPoints
    {
        get { return ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.XP_pointTowar._SysIndex, 0); }
    }

    void Awake()
    {
        singleton = this;
    }
}
