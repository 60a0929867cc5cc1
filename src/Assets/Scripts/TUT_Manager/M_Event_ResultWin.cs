using UnityEngine;

public class M_Event_ResultWin : MonoBehaviour
{
    public static M_Event_ResultWin singletone;

    public static bool RequireChoose;
    public static bool WillReciveGlobal;

    public GameObject MySelf;
    public int SelectedTrophy;

    void Awake()
    {
        singletone = this;
    }

    public void SHOW_TEXT_WIN(float OffSet, bool Allowdecline)
    {
        throw new System.NotImplementedException("Quests, encounters and the journal");
    }

    public void SYS_RUN_WIN_as_townVisit(string Title, string Text, float OffSet)
    {
        throw new System.NotImplementedException("Quests, encounters and the journal");
    }

    public void TUT_SHOW_TEXT_WIN(string Title, int PagesCount, string[] PagesText, Sprite[] PagesImage, string Tag)
    {
        throw new System.NotImplementedException("The tutorial");
    }
}
