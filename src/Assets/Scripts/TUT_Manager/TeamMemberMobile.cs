using UnityEngine;

public class TeamMemberMobile : MonoBehaviour
{
    public bool CanUpgrade;
    public Transform ActionButton;

    // кто в строке: звание (в таверне - салага или раненый) и пост списка
    public Tovar Rank;
    public AWE_global.SlotType Post;

    // кнопка ActionButton: повысить, нанять или вылечить
    public void Action()
    {
        ConfigTeamMobile.singleton.Act(this);
    }
}
