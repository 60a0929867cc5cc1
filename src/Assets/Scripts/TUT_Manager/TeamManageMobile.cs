using UnityEngine;

public class TeamManageMobile : MonoBehaviour
{
    public TeamMemberMobile[] teamParu;
    public TeamMemberMobile[] teamAboard;
    public TeamMemberMobile[] teamCanon;
}
