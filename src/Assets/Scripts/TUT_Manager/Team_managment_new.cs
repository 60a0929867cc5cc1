using UnityEngine;
using UnityEngine.UI;

public class Team_managment_new : MonoBehaviour
{
    public static Team_managment_new singletone;

    public static int cnt_summ = 0;
    public static float OffsetX = 0;

    public GameObject[] team_hire;
    public Image[] team_abor;
    public Image[] team_case;
    public Image[] team_paru;
    public GameObject hire_salag;
    public GameObject HealButton;
    public GameObject[] GradeButtons;
    public GameObject[] MoveBtns;

    void Awake()
    {
        singletone = this;
    }

    public void Refresh()
    {
        cnt_summ = ConfigTeamMobile.singleton.TotalCount;
        ShowTeam(team_paru, AWE_global.SlotType.Team_Parus);
        ShowTeam(team_case, AWE_global.SlotType.Team_Canon);
        ShowTeam(team_abor, AWE_global.SlotType.Team_Abordage);
    }

    void ShowTeam(Image[] team, AWE_global.SlotType type)
    {
        int count = ConfigPanel.GetTowarCountTypeUNIVERSAL(type, 0);
        for (int i = 0; i < team.Length; i++)
            team[i].gameObject.SetActive(i < count);
    }
}
