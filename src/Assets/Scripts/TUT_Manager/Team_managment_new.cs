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
        throw new System.NotImplementedException("The tutorial");
    }
}
