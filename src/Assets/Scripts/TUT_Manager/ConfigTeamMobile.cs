/*
 * Drives the mobile crew window, which holds a ship panel and a tavern panel and shows only one of
 * them at a time. Drag moves and row buttons are passed to the static crew operations of
 * Team_managment_new. When an operation succeeds during the matching tutorial stage, TUT.step
 * moves forward by one. Every action then calls Refresh, which rebuilds the rows of both panels
 * from the inventory counts in ConfigPanel. The panel that is active decides whether a row button
 * upgrades, or hires and heals.
 */
using UnityEngine;

public class ConfigTeamMobile : MonoBehaviour
{
    public static ConfigTeamMobile singleton;

    public TeamManageMobile teamManageShip;
    public TeamManageMobile teamManageTavern;

    public int TotalCount
    {
        get { return Team_managment_new.CrewCount(); }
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

    // кнопка команды (TUT.Coord_TeamBtn): окно с командой корабля
    public void OpenShip()
    {
        // The step only moves from 2 to 3, and only while the team tutorial is running; opening
        // the window at any other time leaves TUT.step alone.
        if (TeamStage() && TUT.step == 2) TUT.step = 3;
        Open(teamManageShip);
    }

    // кнопка таверны (TUT.Coord_TavernaBtn): наём и лечение
    public void OpenTavern()
    {
        if (TavernStage() && TUT.step == 2) TUT.step = 3;
        Open(teamManageTavern);
    }

    void Open(TeamManageMobile Panel)
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
            // Close is registered as a back action only when the window turns on, so switching
            // between the two panels does not stack a second back action.
            ConfigPanel.Singleton.PushBackActionMobile(Close);
        }
        // Exactly one panel is left active; Act and the tutorial stage checks read activeSelf to
        // know which view is open.
        teamManageShip.gameObject.SetActive(Panel == teamManageShip);
        teamManageTavern.gameObject.SetActive(Panel == teamManageTavern);
        Refresh();
    }

    void Close()
    {
        gameObject.SetActive(false);
    }

    // перетаскивание: человек Index поста From на пост To
    public void Move(AWE_global.SlotType From, int Index, AWE_global.SlotType To)
    {
        // Index picks a ship panel row, and the row's Rank says which item to move; step 4 becomes
        // 5 only when the move succeeded.
        if (Team_managment_new.MoveCrew(teamManageShip.Members(From)[Index].Rank, To) && TeamStage() && TUT.step == 4) TUT.step = 5;
        Refresh();
    }

    // кнопка ActionButton строки Index поста Post в открытой панели
    public void Act(AWE_global.SlotType Post, int Index)
    {
        // Index counts rows of whichever panel is active, so the same Post and Index can mean
        // different people in the two panels.
        Act((teamManageTavern.gameObject.activeSelf ? teamManageTavern : teamManageShip).Members(Post)[Index]);
    }

    // на корабле - звание вверх за очки опыта; в таверне - наём салаги или лечение раненого на пост строки
    public void Act(TeamMemberMobile Member)
    {
        if (teamManageShip.gameObject.activeSelf)
        {
            // The stage is read before the upgrade because UpgradeStage compares XpPoints with 2,
            // and UpgradeCrew spends those points.
            bool upgradeStep = UpgradeStage() && TUT.step == 3;
            if (Team_managment_new.UpgradeCrew(Member.Rank) && upgradeStep) TUT.step = 4;
        }
        else
        {
            // A wounded row heals onto the post of its list; any other tavern row hires that rank.
            bool done = Member.Rank._Type == AWE_global.SlotType.Team_wunded ? Team_managment_new.HealCrew(Member.Rank, Member.Post) : Team_managment_new.HireCrew(Member.Rank);
            if (done && TavernStage() && TUT.step == 5) TUT.step = 6;
        }
        Refresh();
    }

    public void Refresh()
    {
        // cnt_summ includes the wounded, because CrewCount adds them in.
        Team_managment_new.cnt_summ = TotalCount;
        Tovar[] wounded = Team_managment_new.Ranks(AWE_global.SlotType.Team_wunded);
        foreach (AWE_global.SlotType post in Team_managment_new.Posts)
        {
            Tovar[] ranks = Team_managment_new.Ranks(post);
            int[] crew = new int[ranks.Length];
            for (int r = 0; r < ranks.Length; r++)
            {
                crew[r] = ConfigPanel.GetTowarCountUNIVERSAL(ranks[r]._SysIndex, 0);
            }
            teamManageShip.Show(post, ranks, crew);
            foreach (TeamMemberMobile member in teamManageShip.Members(post))
            {
                // Hidden rows get no next rank, so they can never show an upgrade button.
                Tovar next = member.gameObject.activeSelf ? Team_managment_new.NextRank(member.Rank) : null;
                // For example, with 3 XP and a next rank whose _TeamXP is 2, the button is shown;
                // with 1 XP it is hidden.
                member.CanUpgrade = next != null && XpPoints >= next._TeamXP;
                member.ActionButton.gameObject.SetActive(member.CanUpgrade);
            }

            // таверна: салага поста и по строке на каждое звание раненых
            Tovar[] offers = new Tovar[wounded.Length + 1];
            int[] shown = new int[offers.Length];
            // The first rank of the post is the hireable recruit and always gets exactly one row.
            offers[0] = ranks[0];
            shown[0] = 1;
            for (int r = 0; r < wounded.Length; r++)
            {
                offers[r + 1] = wounded[r];
                // A wounded rank gets one row if anyone holds it, whatever the count; with five
                // wounded ranks there are six offers.
                shown[r + 1] = ConfigPanel.GetTowarCountUNIVERSAL(wounded[r]._SysIndex, 0) > 0 ? 1 : 0;
            }
            teamManageTavern.Show(post, offers, shown);
        }
    }

    // какой этап обучения команды идёт (как цепочка else-if в TUT.LateUpdate)
    static bool TeamStage()
    {
        return TUT.TUT_team_enabled && TUT.TUT_mail && !TUT.TUT_team_main;
    }

    bool UpgradeStage()
    {
        // At step 4, the stage holds even below 2 XP when the upgrade marker exists, so spending
        // the points does not end the stage.
        return TUT.TUT_team_enabled && TUT.TUT_mail && TUT.TUT_team_main && !TUT.TUT_team_upgrade && teamManageShip.gameObject.activeSelf && (XpPoints >= 2 || TUT.step == 4 && TUT.singletone.Coord_Crewman_Upgrade != null);
    }

    bool TavernStage()
    {
        // The tavern stage can only follow the upgrade stage and needs the player in town.
        return TUT.TUT_team_enabled && TUT.TUT_mail && TUT.TUT_team_main && !UpgradeStage() && !TUT.TUT_team_toverna && Events.InTown;
    }
}
