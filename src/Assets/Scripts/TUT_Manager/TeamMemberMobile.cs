using UnityEngine;

public class TeamMemberMobile : MonoBehaviour
{
    public bool CanUpgrade;
    public Transform ActionButton;
}
