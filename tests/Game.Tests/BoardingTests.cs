using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class BoardingTests : GameScene
	{
		public BoardingTests() : base(true)
		{
		}

		// The returning player's ship out at sea in the open world, as SailingTests reaches it.
		static Ship AtSea()
		{
			Frames(40, 0.05f);
			for (int i = 0; i < 140; i++)
				for (int j = 0; j < 70; j++)
				{
					NewGlobalMap.prefIndex[i, j] = 0;
					NewGlobalMap.prefLocation[i, j] = "";
				}
			H_Core.Main_Gameplay = true;
			TUT.proc = 1000;
			NewGlobalMap.MapShowed = NewGlobalMap.MapTargetShowed = false;
			NewGlobalMap.singletone.gameObject.SetActive(false);
			NewGlobalMap.OFFSET = new Vector3(NewGlobalMap.GridToWrldX(69), 0, NewGlobalMap.GridToWrldY(35)) * NewGlobalMap.SCALE_COORD;
			H_camera.ChangeCamera("H_Camera_Main");
			Ship ship = T_Core.MyShip;
			ship.GetComponent<Collider>().enabled = true;
			ship.GetComponent<Rigidbody>().isKinematic = false;
			Frames(2, 0.05f);
			return ship;
		}

		// An enemy AI ship from the prefab, standing still, with its crew.
		static Ship Enemy(Vector3 at, int team)
		{
			ShipParams template = ShipListLoader.SingletoneEnemy.transform.GetChild(0).GetComponent<ShipParams>();
			Ship ai = ((GameObject)Object.Instantiate(T_Core.MySelf.Pref_Ranks[0], at, Quaternion.identity)).GetComponent<Ship>();
			ai.ParamsLink = template;
			ai.is_AI = true;
			ai.FracIndex = 100;
			ai.CaseIndex = 2;
			ai.case_HP = ai.Max_HP_case = new int_z(100, string.Empty);
			ai.team_HP = new int_z(team, string.Empty);
			ai.Max_HP_team = new int_z(team, string.Empty);
			return ai;
		}

		static void Link(Ship me, Ship enemy)
		{
			me.UnderAbordage = enemy;
			enemy.UnderAbordage = me;
		}

		[Fact]
		public void AShipInTheEnemysBoardingAreaStartsBoarding()
		{
			Ship ship = AtSea();
			ship.BoardingArea1.transform.position = ship.transform.position + new Vector3(0.6f, 0, 0);
			Ship ai = Enemy(ship.BoardingArea1.transform.position, 50);
			ai.FracIndex = ship.FracIndex + 100;
			ai.BoardingArea1.transform.position = ai.BoardingArea2.transform.position = ship.transform.position;
			Frames(30, 0.05f);
			Assert.Same(ai, ship.UnderAbordage);
			Assert.Same(ship, ai.UnderAbordage);
			Assert.False(ship.BoardingArea1.activeSelf);
			Assert.False(ai.BoardingArea2.activeSelf);
			Assert.True(ship.NotFirstPerson.activeSelf);
			Assert.NotSame(ship.BoardingMAIN, ai.BoardingMAIN);
		}

		[Fact]
		public void TheBoardingFightEndsWhenOneCrewIsGoneAndTheWinnerTakesTheShip()
		{
			Ship ship = AtSea();
			int won = Journal.Stat_Abordaged.Get(), trophies = Boarding.TrophyCounter[2].Get();
			ship.team_HP.Set(1000);
			Ship ai = Enemy(ship.transform.position + new Vector3(30, 0, 0), 5);
			Link(ship, ai);
			Frames(3, 0.05f);
			Assert.Equal(1, ship.BoardingMAIN.CanFlyTeamPart.Get());
			Assert.True(NewControlling.singletone.Abordage_FlyBtn.activeSelf);
			Frames(200, 0.05f);
			Assert.Equal(0, ai.team_HP.Get());
			Assert.True(NewControlling.singletone.BoardingResult.activeSelf);
			Assert.Same(ai, NewControlling.singletone.WasUnderBoarding);
			Assert.Null(ship.UnderAbordage);
			Assert.Equal(won + 1, Journal.Stat_Abordaged.Get());
			Assert.Equal(trophies + 1, Boarding.TrophyCounter[2].Get());
			Assert.True(ship.team_HP.Get() > 0);
		}

		[Fact]
		public void ABoardingFightWithTooSmallACrewIsLost()
		{
			Ship ship = AtSea();
			int lost = Journal.Stat_Abordaged_fail.Get(), won = Journal.Stat_Abordaged.Get();
			ship.team_HP.Set(3);
			Ship ai = Enemy(ship.transform.position + new Vector3(30, 0, 0), 1000000);
			Link(ship, ai);
			Frames(100, 0.05f);
			Assert.Equal(0, ship.team_HP.Get());
			Assert.False(NewControlling.singletone.BoardingResult.activeSelf);
			Assert.Equal(lost + 1, Journal.Stat_Abordaged_fail.Get());
			Assert.Equal(won, Journal.Stat_Abordaged.Get());
			Assert.Null(ai.UnderAbordage);
		}

		[Fact]
		public void TheDefenceAndPoisonButtonsActOnTheFight()
		{
			Ship ship = AtSea();
			ship.team_HP.Set(1000);
			Ship ai = Enemy(ship.transform.position + new Vector3(30, 0, 0), 1000);
			Link(ship, ai);
			Frames(2, 0.05f);
			NewControlling.singletone.AbordDefBTN_ACT();
			Assert.True(ship.BoardingMAIN.DefAll4Rank);
			Assert.True(NewControlling.singletone.Abordage_CoverShield.activeSelf);
			int team = ship.team_HP.Get();
			Frames(21, 0.05f);
			int covered = team - ship.team_HP.Get();
			NewControlling.singletone.AbordDefBTN_ACT();
			Assert.False(ship.BoardingMAIN.DefAll4Rank);
			team = ship.team_HP.Get();
			Frames(20, 0.05f);
			Assert.True(team - ship.team_HP.Get() > covered, "covered " + covered + ", open " + (team - ship.team_HP.Get()));

			// a crew part flies over: a double blow at the enemy's crew
			int enemyTeam = ai.team_HP.Get();
			Assert.True(ai.BoardingMAIN.FlyHere());
			Assert.True(ai.team_HP.Get() < enemyTeam);
		}

		static Tovar Shield(int energy, int culldown)
		{
			Tovar t = new GameObject("shield").AddComponent<Tovar>();
			t._UnvrsalSysIndex = 1;
			t._ArtefEnergyCost = energy;
			t._ArtefCulldown = culldown;
			t._ArtefMagicPow = 100;
			return t;
		}

		[Fact]
		public void AnArtefactWithoutEnergyIsRefusedAndItsCooldownBlocksASecondUse()
		{
			Ship ship = AtSea();
			ship.ArtefactsLimit = 1;
			ship.ArtefactTovar[0] = Shield(10, 50);
			ConfigPanel.ArtefactACTIVATION[0] = 0;
			ConfigPanel.Artef_perk_EnCost[0] = ConfigPanel.Artef_perk_Power[0] = ConfigPanel.Artef_perk_Culldown[0] = 0;
			ConfigPanel.__ArtefMagicCUR = 5;
			ship.RunArtefact(0, 1, null, null, null, false, false);
			Assert.Equal(0f, ship.Artef_Shld);
			Assert.Equal(5, ConfigPanel.__ArtefMagicCUR);

			ConfigPanel.__ArtefMagicCUR = 100;
			NewControlling.singletone.CheckArtefactEnabing();
			Assert.True(NewControlling.singletone.Artefact_ICON[0].interactable);
			ship.RunArtefact(0, 1, null, null, null, false, false);
			Assert.Equal(5f, ship.Artef_Shld);
			Assert.Equal(90, ConfigPanel.__ArtefMagicCUR);
			Assert.Equal(5f, ConfigPanel.ArtefactACTIVATION[0]);
			Assert.False(NewControlling.singletone.Artefact_ICON[0].interactable);

			// the artefact's key does nothing while it cools down
			Engine.Press((KeyCode)H_Settings.singletone.KeysArray[30]);
			Frames(1, 0.05f);
			Engine.Release((KeyCode)H_Settings.singletone.KeysArray[30]);
			Frames(1, 0.05f);
			Assert.Equal(90, ConfigPanel.__ArtefMagicCUR);
			Assert.True(ship.Artef_Shld < 5f);
		}
	}
}
