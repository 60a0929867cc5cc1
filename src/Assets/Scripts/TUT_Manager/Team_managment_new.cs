/*
 * Handles crew as inventory items in ConfigPanel, with one item for each rank of each post and
 * five wounded ranks. The static methods hire, heal, upgrade and move one person. Each one checks
 * the counts, takes the price, changes the items and recalculates the ship's parameters, and it
 * returns false when nothing was done. The instance methods drive a button panel: each one calls a
 * static operation and then Refresh, which updates the icons of each post.
 */
using UnityEngine;
using UnityEngine.UI;

public class Team_managment_new : MonoBehaviour
{
    public static Team_managment_new singletone;

    /// <summary>
    /// The total crew count, wounded included, written by both Refresh methods.
    /// </summary>
    public static int cnt_summ = 0;
    public static float OffsetX = 0;

    // посты команды: паруса, пушки, абордаж
    public static readonly AWE_global.SlotType[] Posts = { AWE_global.SlotType.Team_Parus, AWE_global.SlotType.Team_Canon, AWE_global.SlotType.Team_Abordage };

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
        cnt_summ = CrewCount();
        ShowTeam(team_paru, AWE_global.SlotType.Team_Parus);
        ShowTeam(team_case, AWE_global.SlotType.Team_Canon);
        ShowTeam(team_abor, AWE_global.SlotType.Team_Abordage);
    }

    void ShowTeam(Image[] team, AWE_global.SlotType type)
    {
        // The first count icons are shown; people beyond the number of icons are not drawn.
        int count = ConfigPanel.GetTowarCountTypeUNIVERSAL(type, 0);
        for (int i = 0; i < team.Length; i++)
            team[i].gameObject.SetActive(i < count);
    }

    // лента предложений найма (team_hire) сдвинута на X
    public void SlideHire(float X)
    {
        OffsetX = X;
        // The ribbon is the parent of the first hire entry, and it moves left as X grows.
        RectTransform ribbon = team_hire[0].transform.parent.GetComponent<RectTransform>();
        ribbon.anchoredPosition = new Vector2(-X, ribbon.anchoredPosition.y);
    }

    // кнопка "нанять салагу": матрос первого звания
    public void HireSalag()
    {
        // This always hires the first sails rank, whatever post has fewest people.
        HireCrew(Ranks(AWE_global.SlotType.Team_Parus)[0]);
        Refresh();
    }

    // кнопки team_hire: салага на пост Posts[Button]
    public void HireTeam(int Button)
    {
        HireCrew(Ranks(Posts[Button])[0]);
        Refresh();
    }

    // все раненые встают на пост, где меньше всего людей
    public void Heal()
    {
        // SmallestPost is checked again for each person, so the wounded spread out. With sails 2,
        // cannons 1, boarding 3 and two wounded, the first goes to cannons and the second to
        // sails, because ties keep the earlier post.
        foreach (Tovar wounded in Ranks(AWE_global.SlotType.Team_wunded))
        {
            for (int i = ConfigPanel.GetTowarCountUNIVERSAL(wounded._SysIndex, 0); i > 0; i--)
            {
                // A failed heal stops only this wounded rank; the next rank is still tried.
                if (!HealCrew(wounded, SmallestPost())) break;
            }
        }
        Refresh();
    }

    // кнопки GradeButtons: звание вверх младшему, кого можно повысить, на посту Posts[Button]
    public void Grade(int Button)
    {
        Tovar[] ranks = Ranks(Posts[Button]);
        // The loop checks ranks 1 to 4 and upgrades the lowest one that has people, so the top
        // rank is never chosen.
        for (int rank = 1; rank < ranks.Length; rank++)
        {
            if (ConfigPanel.GetTowarCountUNIVERSAL(ranks[rank - 1]._SysIndex, 0) > 0)
            {
                UpgradeCrew(ranks[rank - 1]);
                break;
            }
        }
        Refresh();
    }

    // кнопки MoveBtns: по три на звание, человек с поста Posts[Button % 3] на следующий
    public void Move(int Button)
    {
        // For example, Button 4 picks the cannon post (4 % 3 = 1) and its rank 2 (4 / 3 = 1), and
        // moves that person to boarding.
        MoveCrew(Ranks(Posts[Button % 3])[Button / 3], Posts[(Button + 1) % 3]);
        Refresh();
    }

    public static int CrewCount()
    {
        return ConfigPanel.GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.Team_Parus, 0)
            + ConfigPanel.GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.Team_Abordage, 0)
            + ConfigPanel.GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.Team_Canon, 0)
            + ConfigPanel.GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.Team_wunded, 0);
    }

    // звания 1..5 поста (или раненых)
    public static Tovar[] Ranks(AWE_global.SlotType Type)
    {
        // Any type other than the three posts gets the wounded ranks.
        switch (Type)
        {
            case AWE_global.SlotType.Team_Parus: return new[] { TowarListLoad.TEAM_rank_P1, TowarListLoad.TEAM_rank_P2, TowarListLoad.TEAM_rank_P3, TowarListLoad.TEAM_rank_P4, TowarListLoad.TEAM_rank_P5 };
            case AWE_global.SlotType.Team_Canon: return new[] { TowarListLoad.TEAM_rank_C1, TowarListLoad.TEAM_rank_C2, TowarListLoad.TEAM_rank_C3, TowarListLoad.TEAM_rank_C4, TowarListLoad.TEAM_rank_C5 };
            case AWE_global.SlotType.Team_Abordage: return new[] { TowarListLoad.TEAM_rank_A1, TowarListLoad.TEAM_rank_A2, TowarListLoad.TEAM_rank_A3, TowarListLoad.TEAM_rank_A4, TowarListLoad.TEAM_rank_A5 };
            default: return new[] { TowarListLoad.TEAM_rank_Wund1, TowarListLoad.TEAM_rank_Wund2, TowarListLoad.TEAM_rank_Wund3, TowarListLoad.TEAM_rank_Wund4, TowarListLoad.TEAM_rank_Wund5 };
        }
    }

    public static int RankOf(Tovar T)
    {
        // The rank number starts at 1, and it is 0 when T is not in the list of its own type.
        return System.Array.IndexOf(Ranks(T._Type), T) + 1;
    }

    static AWE_global.SlotType SmallestPost()
    {
        // Ties keep the post that comes first in Posts.
        AWE_global.SlotType post = Posts[0];
        foreach (AWE_global.SlotType p in Posts)
        {
            if (ConfigPanel.GetTowarCountTypeUNIVERSAL(p, 0) < ConfigPanel.GetTowarCountTypeUNIVERSAL(post, 0)) post = p;
        }
        return post;
    }

    // наём за пиастры, пока команда меньше __TeamMAX
    public static bool HireCrew(Tovar T)
    {
        // The wounded count against the limit.
        if (CrewCount() >= ConfigPanel.__TeamMAX)
        {
            H_Notify.AddNotify(ConfigPanel.GetIconTovar(T), 3, true, CrewCount() + " / " + ConfigPanel.__TeamMAX, false, true, false);
            return false;
        }
        // Pay takes nothing when any check fails.
        if (!Pay(T))
        {
            return false;
        }
        ConfigPanel.AddTovarUNIVERSAL(T._SysIndex, 1, 0);
        ConfigPanel.CalculateShipParametrs(true, true);
        return true;
    }

    // раненый того же звания встаёт на пост To за цену раненого
    public static bool HealCrew(Tovar Wounded, AWE_global.SlotType To)
    {
        if (ConfigPanel.GetTowarCountUNIVERSAL(Wounded._SysIndex, 0) <= 0 || !Pay(Wounded))
        {
            return false;
        }
        ConfigPanel.DecTowarUNIVERSAL(Wounded._SysIndex, 1, 0);
        // Rank is kept: a wounded rank 3 becomes Ranks(To)[2].
        ConfigPanel.AddTovarUNIVERSAL(Ranks(To)[RankOf(Wounded) - 1]._SysIndex, 1, 0);
        ConfigPanel.CalculateShipParametrs(true, true);
        return true;
    }

    // следующее звание стоит столько очков опыта, сколько у него опытность
    public static Tovar NextRank(Tovar T)
    {
        int rank = RankOf(T);
        // Because rank starts at 1, Ranks[rank] is the next rank; rank 5 has none.
        return rank < 5 ? Ranks(T._Type)[rank] : null;
    }

    public static bool UpgradeCrew(Tovar T)
    {
        Tovar next = NextRank(T);
        if (next == null || ConfigPanel.GetTowarCountUNIVERSAL(T._SysIndex, 0) <= 0)
        {
            return false;
        }
        if (ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.XP_pointTowar._SysIndex, 0) < next._TeamXP)
        {
            H_Notify.AddNotify(ConfigPanel.GetIconTovar(TowarListLoad.XP_pointTowar), 3, true, (-next._TeamXP).ToString(), false, true, false);
            return false;
        }
        ConfigPanel.DecTowarUNIVERSAL(T._SysIndex, 1, 0);
        ConfigPanel.AddTovarUNIVERSAL(next._SysIndex, 1, 0);
        // The XP spent is the next rank's _TeamXP, the same value that Refresh compares.
        ConfigPanel.ChangeXpPoints(-next._TeamXP, true);
        ConfigPanel.CalculateShipParametrs(true, true);
        return true;
    }

    public static bool MoveCrew(Tovar T, AWE_global.SlotType To)
    {
        // Moving to the post the person already holds does nothing.
        if (T._Type == To || ConfigPanel.GetTowarCountUNIVERSAL(T._SysIndex, 0) <= 0)
        {
            return false;
        }
        ConfigPanel.DecTowarUNIVERSAL(T._SysIndex, 1, 0);
        // The person keeps their rank number on the new post.
        ConfigPanel.AddTovarUNIVERSAL(Ranks(To)[RankOf(T) - 1]._SysIndex, 1, 0);
        ConfigPanel.CalculateShipParametrs(true, true);
        return true;
    }

    // цена: пиастры и товары, как на рынке
    static bool Pay(Tovar T)
    {
        // All costs, piastres first and then each goods line, are checked before anything is
        // taken, so a failed check changes nothing. The notice shows the amount that was lacking.
        int price = T._Price.Get();
        if (ConfigPanel.Piastr.Get() < price)
        {
            H_Notify.AddNotify(H_Notify.singletone.Piastr_Icon, 3, true, (-price).ToString(), false, true, false);
            return false;
        }
        for (int i = 0; i < T._Price_TOW.Length; i++)
        {
            if (ConfigPanel.GetTowarCountUNIVERSAL(T._Price_TOW[i]._SysIndex, 0) < T._Price_TOW_cnt[i].Get())
            {
                H_Notify.AddNotify(ConfigPanel.GetIconTovar(T._Price_TOW[i]), 3, true, (-T._Price_TOW_cnt[i].Get()).ToString(), false, true, false);
                return false;
            }
        }
        for (int i = 0; i < T._Price_TOW.Length; i++)
        {
            ConfigPanel.DecTowarUNIVERSAL(T._Price_TOW[i]._SysIndex, T._Price_TOW_cnt[i].Get(), 0);
        }
        ConfigPanel.ChangePiastr(-price, true);
        return true;
    }
}
