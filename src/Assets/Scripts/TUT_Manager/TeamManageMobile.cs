/*
 * Holds the rows of one crew panel as three arrays, one for each post. Members picks an array:
 * sails and boarding have their own rows, and every other type, the wounded included, gets the
 * cannon rows. Show fills rows in order, one row per person, and turns off the rows that are left
 * over.
 */
using UnityEngine;

public class TeamManageMobile : MonoBehaviour
{
    public TeamMemberMobile[] teamParu;
    public TeamMemberMobile[] teamAboard;
    public TeamMemberMobile[] teamCanon;

    public TeamMemberMobile[] Members(AWE_global.SlotType Post)
    {
        if (Post == AWE_global.SlotType.Team_Parus) return teamParu;
        if (Post == AWE_global.SlotType.Team_Abordage) return teamAboard;
        return teamCanon;
    }

    // строки поста: по одной на звание из Ranks, столько раз, сколько его Count; остальные выключены
    public void Show(AWE_global.SlotType Post, Tovar[] Ranks, int[] Count)
    {
        TeamMemberMobile[] members = Members(Post);
        int m = 0;
        for (int r = 0; r < Ranks.Length; r++)
        {
            // For example, ranks [R1, R2] with counts [2, 1] give R1 to rows 0 and 1 and R2 to row
            // 2. People beyond the array length are not shown.
            for (int i = 0; i < Count[r] && m < members.Length; i++, m++)
            {
                members[m].gameObject.SetActive(true);
                members[m].Rank = Ranks[r];
                members[m].Post = Post;
            }
        }
        for (; m < members.Length; m++)
        {
            members[m].gameObject.SetActive(false);
        }
    }
}
