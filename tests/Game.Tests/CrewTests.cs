/*
 * Checks crew management: hiring, healing the wounded, rank upgrades paid in XP points, and moving
 * men between slot types, through Team_managment_new and the mobile crew window. Each test reads
 * item counts and piastres first and asserts the exact change after, with prices from each item's
 * catalogue entry. The window is found even while inactive, so its methods can be called without
 * its button, but OpenShip or OpenTavern must run first to fill the slots acted on.
 */
using System;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class CrewTests : GameScene
	{
		public CrewTests() : base(true)
		{
		}

		// The mobile crew window, closed in the scene until its button opens it.
		static ConfigTeamMobile Window()
		{
			// FindObjectsOfTypeAll also returns inactive objects, which FindObjectOfType skips;
			// index 0 takes the first window found.
			return (ConfigTeamMobile)Resources.FindObjectsOfTypeAll(typeof(ConfigTeamMobile))[0];
		}

		[Fact]
		public void HireAndHealChangeTheCrewAndThePiastres()
		{
			Frames(40, 0.05f);
			// Two rank-3 wounded and three medicines give Heal work; sails sums the three rank-3
			// kinds because a healed man can land in any of them.
			ConfigPanel.AddTovarUNIVERSAL(Item("Team_W3")._SysIndex, 2);
			ConfigPanel.AddTovarUNIVERSAL(Item("Medicine")._SysIndex, 3);
			int crew = Team_managment_new.CrewCount(), piastres = ConfigPanel.Piastr.Get(), medicine = Count("Medicine"), sails = Count("Team_P3") + Count("Team_C3") + Count("Team_A3");

			Team_managment_new.singletone.HireSalag();
			Assert.Equal(crew + 1, Team_managment_new.cnt_summ);
			Assert.Equal(1, Count("Team_P1"));
			Assert.Equal(piastres - Item("Team_P1")._Price.Get(), ConfigPanel.Piastr.Get());
			Team_managment_new.singletone.Heal();
			Assert.Equal(0, Count("Team_W3"));
			Assert.Equal(sails + 2, Count("Team_P3") + Count("Team_C3") + Count("Team_A3"));
			Assert.Equal(medicine - 2, Count("Medicine"));
			// Heal charges the W3 price per man: with Team_P1 at p and Team_W3 at w, piastres fall
			// by p + 2w in all.
			Assert.Equal(piastres - Item("Team_P1")._Price.Get() - 2 * Item("Team_W3")._Price.Get(), ConfigPanel.Piastr.Get());

			// the tavern: a boarder hired, a wounded healed onto the guns
			ConfigPanel.AddTovarUNIVERSAL(Item("Team_W2")._SysIndex, 1);
			piastres = ConfigPanel.Piastr.Get();
			int gunners = Count("Team_C2");
			ConfigTeamMobile window = Window();
			window.OpenShip();
			window.OpenTavern();
			Assert.True(window.teamManageTavern.teamCanon[1].gameObject.activeSelf);
			// Boarding slot 0 hires a rank-1 boarder; gun slot 1, shown because a W2 wounded is
			// aboard, heals him into a rank-2 gunner.
			window.Act(AWE_global.SlotType.Team_Abordage, 0);
			window.Act(AWE_global.SlotType.Team_Canon, 1);
			Assert.Equal(1, Count("Team_A1"));
			Assert.Equal(gunners + 1, Count("Team_C2"));
			Assert.Equal(0, Count("Team_W2"));
			// crew was read before the W2 came aboard, so the three are the hired sailor, the
			// boarder and the healed W2.
			Assert.Equal(crew + 3, window.TotalCount);
			Assert.Equal(piastres - Item("Team_A1")._Price.Get() - Item("Team_W2")._Price.Get(), ConfigPanel.Piastr.Get());
			Assert.False(window.teamManageTavern.teamCanon[1].gameObject.activeSelf);
		}

		[Fact]
		public void HiringNeedsRoomAndPiastresAnUpgradeXpPointsAndCrewMovesAtTheirRank()
		{
			Frames(40, 0.05f);
			int piastres = ConfigPanel.Piastr.Get();
			// Piastres are cut to 10, too few for a hire, and later restored by the same
			// difference.
			ConfigPanel.ChangePiastr(10 - piastres, false);
			Team_managment_new.singletone.HireTeam(0);
			Assert.Equal(0, Count("Team_P1"));
			Assert.Equal(10, ConfigPanel.Piastr.Get());
			ConfigPanel.ChangePiastr(piastres - 10, false);
			while (Team_managment_new.CrewCount() < ConfigPanel.__TeamMAX) Team_managment_new.singletone.HireTeam(1);
			piastres = ConfigPanel.Piastr.Get();
			Team_managment_new.singletone.HireTeam(1);
			Assert.Equal(ConfigPanel.__TeamMAX, Team_managment_new.CrewCount());
			Assert.Equal(piastres, ConfigPanel.Piastr.Get());

			// the ship's sailors: rank 2, and rank 3 costs 3 XP points
			ConfigTeamMobile window = Window();
			window.OpenShip();
			int second = Count("Team_P2");
			// Sail slot 0 is expected to hold a rank-2 sailor from the starter save, unable to
			// upgrade with no XP points.
			TeamMemberMobile sailor = window.teamManageShip.teamParu[0];
			Assert.Same(Item("Team_P2"), sailor.Rank);
			Assert.False(sailor.CanUpgrade);
			window.Act(AWE_global.SlotType.Team_Parus, 0);
			Assert.Equal(second, Count("Team_P2"));
			ConfigPanel.ChangeXpPoints(3, false);
			// Refresh is needed for CanUpgrade to see the three new points, which pay for rank 3
			// exactly and leave 0.
			window.Refresh();
			Assert.True(sailor.CanUpgrade);
			sailor.Action();
			Assert.Equal(second - 1, Count("Team_P2"));
			Assert.Equal(1, Count("Team_P3"));
			Assert.Equal(0, window.XpPoints);

			int boarders = Count("Team_A2");
			// Move keeps the man's rank across slot types, P2 to A2, so the total stays at the
			// maximum.
			window.Move(AWE_global.SlotType.Team_Parus, 0, AWE_global.SlotType.Team_Abordage);
			Assert.Equal(second - 2, Count("Team_P2"));
			Assert.Equal(boarders + 1, Count("Team_A2"));
			Assert.Equal(ConfigPanel.__TeamMAX, Team_managment_new.cnt_summ);
		}

		// The upgrade lesson's last step, when the rank took every XP point left (a first run leaves the lesson undone).
		[Fact]
		public void TheUpgradeLessonEndsWhenTheRankTakesEveryXpPointLeft()
		{
			Frames(40, 0.05f);
			// The lesson flag is cleared so entering town starts the lesson; accepting the result
			// window and forty frames let it point at a crewman.
			TUT.TUT_team_upgrade = false;
			EnterTown();
			ConfigPanel.ChangeXpPoints(10, false);
			Window().OpenShip();
			Frames(2);
			M_Event_ResultWin.singletone.Btn_Accept();
			Frames(40);
			TeamMemberMobile crewman = TUT.singletone.Coord_Crewman_Upgrade.GetComponentInParent<TeamMemberMobile>();
			// Sets the points to exactly the next rank's cost: with a cost of 3 and 10 held, the
			// change is -7, so the upgrade leaves 0.
			ConfigPanel.ChangeXpPoints(Team_managment_new.NextRank(crewman.Rank)._TeamXP - ConfigTeamMobile.singleton.XpPoints, false);
			crewman.Action();
			Assert.Equal(0, ConfigTeamMobile.singleton.XpPoints);
			Frames(2);
			Assert.True(TUT.TUT_team_upgrade);
			Assert.False(TUT.TUT_team_enabled);
		}
	}
}
