/*
 * Boarding, artefact, mine, tornado, tower and sea monster tests on the same game scene. Each
 * starts with the player's ship at sea, spawns enemies with set crews, steps frames of 0.05 s or
 * presses keys and NewControlling buttons, and asserts on crews, hulls, artefact energy and
 * cooldowns, rewards, trophies and Journal counters. Enemy gives a template ship a fixed crew, and
 * Link pairs two ships so a fight starts wherever they lie. Arm readies an artefact in slot 0 with
 * 100 energy and no perks, and WonBoarding ends a fight over a one-man crew with the result panel
 * open, which the reward tests need.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class BoardingTests : GameScene
	{
		public BoardingTests() : base(true)
		{
		}

		// An enemy from its template (a pirate, or another), with its crew.
		static Ship Enemy(Vector3 at, int team, string id = "Пират_3")
		{
			Ship ai = Enemy(id, at);
			ai.team_HP.Set(team);
			ai.Max_HP_team.Set(team);
			return ai;
		}

		/// <summary>
		/// Each ship becomes the other's UnderAbordage, which starts the fight even 30 units apart,
		/// as the tests below place them.
		/// </summary>
		static void Link(Ship me, Ship enemy)
		{
			me.UnderAbordage = enemy;
			enemy.UnderAbordage = me;
		}

		[Fact]
		public void AShipInTheEnemysBoardingAreaStartsBoarding()
		{
			Ship ship = AtSea();
			// The enemy is spawned in the player's first boarding area, 0.6 units off, with a
			// faction index 100 above the player's, and both its areas are put on the player's
			// ship.
			ship.BoardingArea1.transform.position = ship.transform.position + new Vector3(0.6f, 0, 0);
			Ship ai = Enemy(ship.BoardingArea1.transform.position, 50);
			ai.FracIndex = ship.FracIndex + 100;
			ai.BoardingArea1.transform.position = ai.BoardingArea2.transform.position = ship.transform.position;
			// After 30 frames the two are linked, the areas used are off and each ship has its own
			// BoardingMAIN.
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
			int won = Journal.Stat_Abordaged.Get(), trophies = Boarding.TrophyCounter[3].Get();
			Ship ai = Enemy(ship.transform.position + new Vector3(30, 0, 0), 5);
			// 1000 against 5: three frames on, one crew part can fly over and the fight's UI
			// shows; ten seconds on, the enemy crew is gone.
			ship.team_HP.Set(1000);
			Link(ship, ai);
			Frames(3, 0.05f);
			Assert.Equal(1, ship.BoardingMAIN.CanFlyTeamPart.Get());
			Assert.True(NewControlling.singletone.Abordage_FlyBtn.activeSelf);
			Assert.True(NEW_UI_aditional.singletne.UI_fight.activeSelf);
			Frames(200, 0.05f);
			Assert.Equal(0, ai.team_HP.Get());
			Assert.True(NewControlling.singletone.BoardingResult.activeSelf);
			// The win opens the result panel, keeps the beaten ship in WasUnderBoarding, clears
			// the link and counts one boarding and one trophy step.
			Assert.Same(ai, NewControlling.singletone.WasUnderBoarding);
			Assert.Null(ship.UnderAbordage);
			Assert.Equal(won + 1, Journal.Stat_Abordaged.Get());
			Assert.Equal(trophies + 1, Boarding.TrophyCounter[3].Get());
			Assert.True(ship.team_HP.Get() > 0);
		}

		[Fact]
		public void ABoardingFightWithTooSmallACrewIsLost()
		{
			Ship ship = AtSea();
			int lost = Journal.Stat_Abordaged_fail.Get(), won = Journal.Stat_Abordaged.Get();
			// Three against a million: within five seconds the player's crew is gone, no panel
			// opens, a failure is counted and the enemy's link is cleared.
			Ship ai = Enemy(ship.transform.position + new Vector3(30, 0, 0), 1000000);
			ship.team_HP.Set(3);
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
			Ship ai = Enemy(ship.transform.position + new Vector3(30, 0, 0), 1000);
			ship.team_HP.Set(1000);
			Link(ship, ai);
			Frames(2, 0.05f);
			NewControlling.singletone.AbordDefBTN_ACT();
			Assert.True(ship.BoardingMAIN.DefAll4Rank);
			Assert.True(NewControlling.singletone.Abordage_CoverShield.activeSelf);
			int team = ship.team_HP.Get();
			// Losses are measured over 21 covered frames and 20 open ones, so larger open losses
			// cannot come from a longer window.
			Frames(21, 0.05f);
			int covered = team - ship.team_HP.Get();
			NewControlling.singletone.AbordDefBTN_ACT();
			Assert.False(ship.BoardingMAIN.DefAll4Rank);
			team = ship.team_HP.Get();
			Frames(20, 0.05f);
			Assert.True(team - ship.team_HP.Get() > covered, "covered " + covered + ", open " + (team - ship.team_HP.Get()));
		}

		// The artefact in the ship's first slot, ready, with 100 of energy to spend.
		static void Arm(Ship ship, Tovar artefact)
		{
			// With no perk cost, power or cooldown the artefact keeps its own values: the shield
			// spends 30 of the 100 and cools 20.
			ship.ArtefactsLimit = 1;
			ship.ArtefactTovar[0] = artefact;
			ConfigPanel.ArtefactACTIVATION[0] = 0;
			ConfigPanel.Artef_perk_EnCost[0] = ConfigPanel.Artef_perk_Power[0] = ConfigPanel.Artef_perk_Culldown[0] = 0;
			ConfigPanel.__ArtefMagicCUR = 100;
		}

		// The catalogue's artefact of a kind.
		static Tovar Artefact(int kind)
		{
			// The first Artefact entry whose _UnvrsalSysIndex equals kind, or null.
			return System.Array.Find(ConfigPanel.Singleton.TowarsList.GetComponentsInChildren<Tovar>(), t => t._Type == AWE_global.SlotType.Artefact && t._UnvrsalSysIndex == kind);
		}

		// The catalogue's artefacts of the kinds that no other test runs, each from its slot's button, at an enemy alongside.
		[Fact]
		public void TheOtherKindsOfArtefactsRunFromTheirSlotAtAnEnemy()
		{
			Ship ship = AtSea();
			Ship enemy = Enemy(ship.transform.position + ship.transform.right * 5, 50);
			// Each kind is armed afresh, fired through DownArtefacet(0) and checked by its own
			// effect; the hull and the DelayDamageProc count are read just before.
			foreach (int kind in new[] { 16, 5, 6, 7, 8, 9, 12, 13, 14, 15 })
			{
				Arm(ship, Artefact(kind));
				int hull = enemy.case_HP.Get(), rounds = Object.FindObjectsOfType(typeof(DelayDamageProc)).Length;
				NewControlling.singletone.DownArtefacet(0);
				// The default arm covers kind 15: poison and blindness on the enemy.
				bool acts = kind switch
				{
					16 => enemy.OctoOnMe != null && enemy.case_HP.Get() < hull,
					5 => ship.Artef_Meteor == 1,
					// the salt lightning strikes only in the rain
					6 => ship.Artef_Flash == (Events.RAIN ? 1 : 0.01f),
					7 => ship.Artef_speedUP > 0,
					8 or 9 => Object.FindObjectsOfType(typeof(DelayDamageProc)).Length == rounds + 1,
					12 => Object.FindObjectOfType<MineOnWaves>().MyMine == ship.gameObject,
					13 => ship.Artef_Rotor > 0,
					14 => ship.Artef_Freez > 0.01f,
					_ => enemy.PoisonTimer > 0 && enemy.BlindTimer > 0,
				};
				Assert.True(acts, "artefact " + kind);
				// Ten frames between kinds before the next is armed.
				Frames(10, 0.05f);
			}
		}

		[Fact]
		public void AnArtefactWithoutEnergyIsRefusedAndItsCooldownBlocksASecondUse()
		{
			Ship ship = AtSea();
			Arm(ship, Artefact(1));
			ConfigPanel.__ArtefMagicCUR = 5;
			// With 5 energy the shield (kind 1) is refused: no shield, the 5 kept.
			ship.RunArtefact(0, 1, null, null, null, false, false);
			Assert.Equal(0f, ship.Artef_Shld);
			Assert.Equal(5, ConfigPanel.__ArtefMagicCUR);

			ConfigPanel.__ArtefMagicCUR = 100;
			NewControlling.singletone.CheckArtefactEnabing();
			Assert.True(NewControlling.singletone.Artefact_ICON[0].interactable);
			// With 100, the run gives a shield of 5, costs 30 (100 to 70), sets a 20 s cooldown
			// and disables the icon.
			ship.RunArtefact(0, 1, null, null, null, false, false);
			Assert.Equal(5f, ship.Artef_Shld);
			Assert.Equal(70, ConfigPanel.__ArtefMagicCUR);
			Assert.Equal(20f, ConfigPanel.ArtefactACTIVATION[0]);
			Assert.False(NewControlling.singletone.Artefact_ICON[0].interactable);

			// the artefact's key does nothing while it cools down
			Hold(Key(30), 1);
			Assert.Equal(70, ConfigPanel.__ArtefMagicCUR);
			// The shield is already wearing off a frame later.
			Assert.True(ship.Artef_Shld < 5f);
		}
	
		// Boarding rewards and the player's boarding buttons

		// the player's ship wins a boarding fight over a small crew (of a template's new ship, or of the ship given): the result panel is open
		static Ship WonBoarding(Ship ship, string id = "Пират_3", Ship ai = null)
		{
			// Even a ship given is cut to one man; two seconds against 1000 end the fight.
			ai = ai ?? Enemy(ship.transform.position + new Vector3(30, 0, 0), 1, id);
			ai.team_HP.Set(1);
			ship.team_HP.Set(1000);
			Link(ship, ai);
			Frames(40, 0.05f);
			Assert.True(NewControlling.singletone.BoardingResult.activeSelf);
			return ai;
		}

		[Fact]
		public void TheKrakensRepairRewardMendsTheShipPaysItsShotAndClosesThePanel()
		{
			Ship ship = AtSea();
			ship.case_HP.Set(ship.Max_HP_case.Get() / 4);
			ship.parus_HP.Set(ship.Max_HP_parus.Get() / 4);
			int hull = ship.case_HP.Get();
			// the kraken of the monsters' place near the ship
			GameObject place = Location_Load.singletone.LOAD("Monsters", (ship.transform.position - new Vector3(0, 0, 10) + NewGlobalMap.OFFSET) / NewGlobalMap.SCALE_COORD, 0, false);
			Ship ai = WonBoarding(ship, ai: place.GetComponentInChildren<Octopus_kraken>().Me);
			Assert.False(NewControlling.singletone.BRcannotRepair.activeSelf);
			int piastr = ConfigPanel.Piastr.Get();
			int shot = ConfigPanel.GetTowarCountUNIVERSAL(ai.ParamsLink.Amunition_case._SysIndex, 0);
			int chain = ConfigPanel.GetTowarCountUNIVERSAL(ai.ParamsLink.Amunition_paru._SysIndex, 0);
			NewControlling.singletone.AfterBoardRepair();
			// At least 300 hull come back, mirrored in H_Core.ARR_case_HP, with 100 to 299
			// piastres.
			Assert.True(ship.case_HP.Get() >= hull + 300);
			Assert.Equal(ship.case_HP.Get(), H_Core.ARR_case_HP[ship.CaseIndex].Get());
			Assert.InRange(ConfigPanel.Piastr.Get() - piastr, 100, 299);
			// 30-39 of the hull's shot and 20-29 of the sails'
			Assert.InRange(ConfigPanel.GetTowarCountUNIVERSAL(ai.ParamsLink.Amunition_case._SysIndex, 0) - shot, 30, 39);
			Assert.InRange(ConfigPanel.GetTowarCountUNIVERSAL(ai.ParamsLink.Amunition_paru._SysIndex, 0) - chain, 20, 29);
			// The kraken's ship is left with no hull but its one man, not beaten, and the panel
			// closes.
			Assert.Equal(0, ai.case_HP.Get());
			Assert.Equal(1, ai.team_HP.Get());
			Assert.False(ai.DEFEATED);
			Assert.False(NewControlling.singletone.BoardingResult.activeSelf);
		}

		static int Team()
		{
			// All crew in the hold: the four crew slot types summed.
			return ConfigPanel.GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.Team_Abordage, 0)
				+ ConfigPanel.GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.Team_Canon, 0)
				+ ConfigPanel.GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.Team_Parus, 0)
				+ ConfigPanel.GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.Team_wunded, 0);
		}

		[Fact]
		public void TheCrewRewardFillsTheCrewUpToItsLimit()
		{
			Ship ship = AtSea();
			Ship ai = WonBoarding(ship);
			// The crew starts under __TeamMAX, the reward fills it exactly, and the beaten crew
			// keeps its one man.
			Assert.True(Team() < ConfigPanel.__TeamMAX, Team() + " of " + ConfigPanel.__TeamMAX);
			Assert.False(NewControlling.singletone.BRcannotDobor.activeSelf);
			NewControlling.singletone.AfterBoardTeam();
			Assert.Equal(ConfigPanel.__TeamMAX, Team());
			Assert.Equal(1, ai.team_HP.Get());
			Assert.False(NewControlling.singletone.BoardingResult.activeSelf);
		}

		[Fact]
		public void EveryThirdCaptureOfAHullGivesItsShipAsATrophy()
		{
			// the fort's ships' template: its hull (0) is the catalogue's Ship01
			Ship ship = AtSea();
			// From 1 the first win takes the counter to 2: the trophy is refused, the button
			// leaves the panel open, and the test closes it.
			Boarding.TrophyCounter[0].Set(1);
			WonBoarding(ship, "SYS_network");
			Assert.True(NewControlling.singletone.BRcannotTrophy.activeSelf);
			NewControlling.singletone.AfterBoarTrophyShip();
			Assert.True(NewControlling.singletone.BoardingResult.activeSelf);
			NewControlling.singletone.BoardingResult.SetActive(false);

			Ship ai = WonBoarding(ship, "SYS_network");
			// The second win takes it to 3, shown as "3/3", and the trophy is allowed.
			Assert.Equal(3, Boarding.TrophyCounter[0].Get());
			Assert.Equal("3/3", NewControlling.singletone.CountToTrophy.text);
			Assert.False(NewControlling.singletone.BRcannotTrophy.activeSelf);
			Tovar trophy = null;
			// Looks for the catalogue SHIP whose universal index is the beaten ship's hull, from
			// child 30 on.
			for (int i = 30; i < ConfigPanel.Singleton.TowarsList.childCount; i++)
			{
				Tovar t = ConfigPanel.Singleton.TowarsList.GetChild(i).GetComponent<Tovar>();
				if (t._Type == AWE_global.SlotType.SHIP && t._UnvrsalSysIndex == ai.ParamsLink.CaseIndex)
				{
					trophy = t;
					break;
				}
			}
			Assert.NotNull(trophy);
			int had = ConfigPanel.GetTowarCountUNIVERSAL(trophy._SysIndex, 0);
			NewControlling.singletone.AfterBoarTrophyShip();
			// Taking it adds that ship to the hold, empties the captured crew and closes the
			// panel; a frame later the ship is beaten.
			Assert.Equal(had + 1, ConfigPanel.GetTowarCountUNIVERSAL(trophy._SysIndex, 0));
			Assert.Equal(0, ai.team_HP.Get());
			Assert.False(NewControlling.singletone.BoardingResult.activeSelf);
			// the crew gone, the captured ship is beaten
			Frames(1, 0.05f);
			Assert.True(ai.DEFEATED);
			Assert.False(NEW_UI_aditional.singletne.UI_fight.activeSelf);
		}

		[Fact]
		public void TheFlyButtonAndItsKeySendACrewPartOverOnce()
		{
			Ship ship = AtSea();
			Ship ai = Enemy(ship.transform.position + new Vector3(30, 0, 0), 1000);
			ship.team_HP.Set(1000);
			Link(ship, ai);
			Frames(2, 0.05f);
			int enemyTeam = ai.team_HP.Get();
			// KeysArray[4] held one frame sends the only crew part: the count, its label and the
			// button go to zero and hidden.
			Engine.Press((KeyCode)H_Settings.singletone.KeysArray[4]);
			Frames(1, 0.05f);
			Engine.Release((KeyCode)H_Settings.singletone.KeysArray[4]);
			Assert.True(ai.team_HP.Get() < enemyTeam);
			Assert.Equal(0, ship.BoardingMAIN.CanFlyTeamPart.Get());
			Assert.Equal("0", NewControlling.singletone.Abordage_FlyCnt.text);
			Assert.False(NewControlling.singletone.Abordage_FlyBtn.activeSelf);

			enemyTeam = ai.team_HP.Get();
			// With no part left the button does nothing.
			NewControlling.singletone.AbordFlyBTN_ACT();
			Assert.Equal(enemyTeam, ai.team_HP.Get());
		}

		[Fact]
		public void ThePoisonButtonHalvesTheEnemysBlowsAndCoolsDown()
		{
			Ship ship = AtSea();
			Ship ai = Enemy(ship.transform.position + new Vector3(30, 0, 0), 100000);
			ship.team_HP.Set(100000);
			// A new int_z of 100000 is the maximum, matching the crew set above.
			ship.Max_HP_team = new int_z(100000, string.Empty);
			Link(ship, ai);
			Frames(2, 0.05f);
			int team = ship.team_HP.Get();
			Frames(20, 0.05f);
			int open = team - ship.team_HP.Get();

			// The poison button fills its cooldown to 1 and uses its one charge.
			NewControlling.singletone.AbordPoisonBTN_ACT();
			Assert.Equal(1f, NewControlling.singletone.FillerCulldown.fillAmount);
			Assert.Equal("0", NewControlling.singletone.Abordage_PoisCnt.text);
			Assert.False(NewControlling.singletone.Abordage_PoisBtn.activeSelf);
			team = ship.team_HP.Get();
			Frames(20, 0.05f);
			int poisoned = team - ship.team_HP.Get();
			// Poisoned, 20 frames cost fewer men than the 20 open ones; one second in, the
			// cooldown has fallen by under a fifth.
			Assert.True(poisoned < open, "open " + open + ", poisoned " + poisoned);
			Assert.True(NewControlling.singletone.FillerCulldown.fillAmount < 1f);
			Assert.True(NewControlling.singletone.FillerCulldown.fillAmount > 0.8f);
		}

		[Fact]
		public void AnArtefactEquippedFromTheHoldRunsFromItsKeyRechargesAndComesOff()
		{
			Ship ship = AtSea();
			Button icon = NewControlling.singletone.Artefact_ICON[0];
			Assert.False(icon.gameObject.activeSelf);
			// Nothing is equipped yet, so the hidden icon's key does nothing.
			Hold(Key(30), 1);
			ConfigPanel.AddTovarUNIVERSAL(Item("Artef_Shield")._SysIndex, 1);
			Trum_managment_new.singletone.OpenHold();
			Frames(2);
			UI_Hold.singletne.SelectCategory(4);
			Frames(2);
			// In the hold, category 4 lists the artefact at child 1; Click_Equip(24) moves it into
			// slot 0 and shows the icon.
			UI_Hold.singletne.ItemList.transform.GetChild(1).GetComponent<PredlogItem>().ClickOnMe();
			ConfigPanel.Singleton.Click_Equip(24);
			Assert.Equal(0, Count("Artef_Shield"));
			Assert.Same(Item("Artef_Shield"), ship.ArtefactTovar[0]);
			Assert.True(icon.gameObject.activeSelf);
			ConfigPanel.Singleton.Call_BACK();
			Frames(2);

			ConfigPanel.__ArtefMagicCUR = 100;
			NewControlling.singletone.CheckArtefactEnabing();
			// The key runs the shield: 100 damage leave the hull as it was, and the icon shows a
			// 20 s cooldown.
			Hold(Key(30), 1);
			Assert.True(ship.Artef_Shld > 4f);
			int hull = ship.case_HP.Get();
			ship.DamageShip(100, 0, 0, 0, false);
			Assert.Equal(hull, ship.case_HP.Get());
			Assert.False(icon.interactable);
			Assert.Equal("20", NewControlling.singletone.Artefact_reload_culldown[0].text);
			// 20 s bring the cooldown to 0, hide its label and enable the icon.
			Frames(400, 0.05f);
			Assert.Equal(0f, ConfigPanel.ArtefactACTIVATION[0]);
			Assert.False(NewControlling.singletone.Artefact_reload_culldown[0].enabled);
			Assert.True(icon.interactable);

			// Click_Unequip(24) returns it to the hold and hides the icon.
			ConfigPanel.Singleton.Click_Unequip(24);
			Assert.Equal(1, Count("Artef_Shield"));
			Assert.Null(ship.ArtefactTovar[0]);
			Assert.False(icon.gameObject.activeSelf);
		}

		[Fact]
		public void RepairReloadMagnetAndFlamethrowerActWhileTheyRun()
		{
			Ship ship = AtSea();
			Ship enemy = Enemy(ship.transform.position + new Vector3(3, 0, 0), 50);
			enemy.is_AI = false;
			// the repair mends half the hull and sails over its run
			ship.case_HP.Set(ship.Max_HP_case.Get() / 4);
			ship.parus_HP.Set(ship.Max_HP_parus.Get() / 4);
			int hull = ship.case_HP.Get(), sails = ship.parus_HP.Get();
			Arm(ship, Artefact(2));
			ship.RunArtefact(0, 1, null, null, null, false, false);
			Frames(60, 0.05f);
			// Three seconds restore half of each maximum: a 400 hull at 100 ends at 300.
			Assert.Equal(hull + ship.Max_HP_case.Get() / 2, ship.case_HP.Get());
			Assert.Equal(sails + ship.Max_HP_parus.Get() / 2, ship.parus_HP.Get());

			Arm(ship, Artefact(3));
			ship.RunArtefact(0, 1, null, null, null, false, false);
			ship.AUTO_reload_left = 0;
			Frames(20, 0.05f);
			// With the reload artefact, one second loads more than 1.9 from 0.
			Assert.True(ship.AUTO_reload_left > 1.9f);

			Arm(ship, Artefact(11));
			ship.RunArtefact(0, 1, null, null, null, false, false);
			hull = ship.case_HP.Get();
			// A DelayDamageProc from T_Core's DelayAttak carrying 50 hull damage, aimed at the
			// ship under artefact 11, leaves the hull unchanged.
			DelayDamageProc ball = ((GameObject)Object.Instantiate(T_Core.MySelf.DelayAttak)).GetComponent<DelayDamageProc>();
			ball.TargetShip = ship;
			ball.DAMAGE_case = 50;
			Frames(2, 0.05f);
			Assert.Equal(hull, ship.case_HP.Get());

			// the flamethrower burns on when the ship's own fire (a fire shot's ten seconds) runs out
			Arm(ship, Artefact(10));
			hull = enemy.case_HP.Get();
			ship.DamageShip(0, 0, 0, Item("AmmoF01")._damage_TYPE, false, true);
			// The fire shot burns 9.75 s, then the flamethrower runs at the enemy; a second later
			// the ship's fire is out while the flamethrower still emits at 10, and half a second
			// after that the enemy burns.
			Frames(195, 0.05f);
			ship.RunArtefact(0, 1, null, null, enemy, false, false);
			Frames(20, 0.05f);
			Assert.False(ship.IsFireOnShip);
			Assert.Equal(10, ship.ArtefactGO[0].transform.GetChild(0).GetComponent<ParticleSystem>().emissionRate);
			Frames(10, 0.05f);
			Assert.True(enemy.IsFireOnShip);
			Assert.True(enemy.case_HP.Get() < hull);
		}

		// The octopus and the mine

		[Fact]
		public void TheOctopusHoldsItsShipAndLetsGo()
		{
			Ship ship = AtSea();
			Ship ai = Enemy(ship.transform.position + new Vector3(3, 0, 0), 100);
			Arm(ship, Artefact(4));
			Frames(1, 0.05f);
			int hull = ai.case_HP.Get();
			// The octopus, run at the AI, costs 40 of 100, attaches at once and hits the hull.
			ship.RunArtefact(0, 1, ai, null, null, true, false);
			Octopus octopus = ai.OctoOnMe;
			Assert.NotNull(octopus);
			Assert.Same(ai.gameObject, octopus.AttachTo);
			Assert.True(ai.case_HP.Get() < hull);
			Assert.Equal(60, ConfigPanel.__ArtefMagicCUR);
			// Two seconds on it still holds and sits on the ship; three more and it lets go; 20 s
			// after that it is destroyed.
			Frames(40, 0.05f);
			Assert.Same(octopus, ai.OctoOnMe);
			Assert.Equal(ai.transform.position, octopus.transform.position);
			Frames(60, 0.05f);
			Assert.Null(ai.OctoOnMe);
			Assert.Null(octopus.AttachTo);
			Frames(400, 0.05f);
			Assert.True(octopus == null, "the octopus has sunk");
		}

		[Fact]
		public void WithNoTargetTheArtefactButtonSaysSoAndSpendsNothing()
		{
			Ship ship = AtSea();
			Arm(ship, Artefact(4));
			// With no enemy, DownArtefacet spends no energy, starts no cooldown and shows the
			// notf_notarg notice in a notify slot.
			NewControlling.singletone.DownArtefacet(0);
			Assert.Equal(100, ConfigPanel.__ArtefMagicCUR);
			Assert.Equal(0f, ConfigPanel.ArtefactACTIVATION[0]);
			bool said = false;
			for (int i = 0; i < H_Notify.singletone.Notify.Length; i++)
				if (H_Notify.singletone.Notify[i].gameObject.activeSelf && H_Notify.singletone.NotifyText[i].text == H_Localization.GetTextLang("notf_notarg"))
					said = true;
			Assert.True(said);
		}

		[Fact]
		public void AMineFloatsHitsTheFirstShipThatComesNearAndIsGone()
		{
			Ship ship = AtSea();
			Ship ai = Enemy(ship.transform.position + new Vector3(30, 0, 0), 100);
			Frames(1, 0.05f);
			T_Core.MySelf.PutMine(ship.transform.position + new Vector3(10, 0, 0), ship.gameObject, 1);
			MineOnWaves mine = Object.FindObjectOfType<MineOnWaves>();
			Assert.NotNull(mine);
			Assert.Same(ship.gameObject, mine.MyMine);
			// Two seconds on, the mine still floats with the player 10 units off and the AI 30.
			Frames(40, 0.05f);
			Assert.True(mine != null);
			int hull = ai.case_HP.Get();
			// Put 0.2 units off, the AI sets it off within 30 frames and loses hull.
			ai.transform.position = mine.transform.position + new Vector3(0.2f, 0, 0);
			Frames(30, 0.05f);
			Assert.True(mine == null, "the mine is gone");
			Assert.True(ai.case_HP.Get() < hull);
		}

		// The tornado

		[Fact]
		public void ATornadoCirclesTheWorldShowsItselfNearThePlayerAndDamagesShipsInReach()
		{
			Ship ship = AtSea();
			TUT.TUT_enabled = false;
			Tornado tornado = H_Network.singletone.torn1;
			tornado.globalDistance = 500;
			Frames(2, 0.05f);
			Vector3 was = tornado.transform.position;
			Frames(20, 0.05f);
			Assert.NotEqual(was, tornado.transform.position);
			// At globalDistance 500 the tornado moves yet stays 500 from the global centre
			// (position + OFFSET), to one decimal, hidden while far off.
			Assert.Equal(500f, (tornado.transform.position + NewGlobalMap.OFFSET).magnitude, 1);
			Assert.False(tornado.showed);
			Assert.False(tornado.transform.GetChild(0).GetComponent<Renderer>().enabled);

			// the tornado comes over the player's ship
			Vector3 at = tornado.transform.position + NewGlobalMap.OFFSET;
			// At distance 0 it sits at the global centre; OFFSET set to minus the ship's position
			// puts that centre on the ship, so it shows and hits within a second.
			tornado.globalDistance = 0;
			NewGlobalMap.OFFSET = -ship.transform.position;
			Frames(1, 0.05f);
			Assert.True(tornado.showed);
			Assert.True(tornado.transform.GetChild(0).GetComponent<Renderer>().enabled);
			Assert.True(tornado.transform.GetChild(2).GetComponent<ParticleSystem>().enableEmission);
			int hull = ship.case_HP.Get();
			Frames(20, 0.05f);
			Assert.True(ship.case_HP.Get() < hull);
		}

		// Towers

		[Fact]
		public void TheFortsTowersFireAtThePlayerAndADestroyedOnePaysCountsAndBurns()
		{
			Ship ship = AtSea();
			// the open world loads the fort of faction 2 around the ship, as it does when the ship comes near
			Events.InTownFortFraction = 2;
			GameObject fort = Location_Load.singletone.LOAD("Fort0", (ship.transform.position + NewGlobalMap.OFFSET) / NewGlobalMap.SCALE_COORD, 0, false);
			Ship[] towers = System.Array.FindAll(fort.GetComponentsInChildren<Ship>(), s => s.IsTower);
			// The fort has two towers of faction 102, which hit the player's ship within 25
			// seconds.
			Assert.Equal(2, towers.Length);
			Assert.Equal(102, towers[0].FracIndex);
			int hull = ship.case_HP.Get();
			Frames(500, 0.05f);
			Assert.True(ship.case_HP.Get() < hull, hull + " -> " + ship.case_HP.Get());

			Ship tower = towers[0];
			int kills = Journal.Stat_Kills_Towers.Get(), piastr = ConfigPanel.Piastr.Get(), standing = Fractions.Frac2Player[2].Get();
			int xp = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.XP_pointTowar._SysIndex, 0);
			tower.DamageShip(100000, 0, 0, 0, false, true);
			Frames(2, 0.05f);
			Assert.True(tower.DEFEATED);
			Assert.Equal(kills + 1, Journal.Stat_Kills_Towers.Get());
			// A destroyed tower pays 100 to 200 + 200 * __LootSearching / 100 piastres: with 50,
			// up to 300.
			Assert.InRange(ConfigPanel.Piastr.Get() - piastr, 100, 200 + 200 * ConfigPanel.__LootSearching / 100);
			Assert.Equal(xp + tower.ParamsLink.XP_and_POP, ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.XP_pointTowar._SysIndex, 0));
			Assert.True(Fractions.Frac2Player[2].Get() < standing);
			// It also gives its XP_and_POP as XP, lowers faction 2's standing, swaps to the
			// Damaged_Tower mesh and burns.
			Assert.Same(tower.Damaged_Tower, tower.DestructibleHolder.GetComponent<MeshFilter>().mesh);
			Assert.True(tower.FireOnShip);
			Assert.True(tower.MyFirePFX.enableEmission);

			// only once
			Frames(40, 0.05f);
			Assert.Equal(kills + 1, Journal.Stat_Kills_Towers.Get());
		}

		// The sea monsters

		[Fact]
		public void TheSeaMonstersComeWithTheirPlaceShowAsMonstersAndTheKrakenStrikesWhereTheShipWillBe()
		{
			Ship ship = AtSea();
			// the open world loads the monsters' place with the ship 10 south of the kraken, as it does when the ship comes near
			GameObject place = Location_Load.singletone.LOAD("Monsters", (ship.transform.position - new Vector3(0, 0, 10) + NewGlobalMap.OFFSET) / NewGlobalMap.SCALE_COORD, 0, false);
			// The place's children 0, 1 and 2 are the crab, the unicorn and the kraken, whose ship
			// is its child 3.
			Ship crab = place.transform.GetChild(0).GetComponent<Ship>(), unicorn = place.transform.GetChild(1).GetComponent<Ship>();
			Octopus_kraken kraken = place.transform.GetChild(2).GetComponent<Octopus_kraken>();
			Assert.Equal(new[] { "SYS_crab", "SYS_unicorn", "SYS_kraken" }, new[] { crab.Sys_config, unicorn.Sys_config, kraken.Me.Sys_config });
			Assert.Same(kraken.Me, kraken.transform.GetChild(3).GetComponent<Ship>());
			Frames(2, 0.05f);
			// Faction 500, and all three enemy slots show rank icon 9.
			Assert.Equal(500, kraken.Me.FracIndex);
			Assert.True(crab.case_HP.Get() > 0 && kraken.Me.case_HP.Get() > 0);
			for (int i = 0; i < 3; i++)
				Assert.Same(NewControlling.singletone.ShipRankIcons[9], NewControlling.singletone.CamAlignIcon[i].sprite);

			float head = kraken.Head.localPosition.y;
			Frames(110, 0.05f);
			Assert.True(kraken.Head.localPosition.y > head, "head " + head + " -> " + kraken.Head.localPosition.y);
			Vector3 strike = kraken.Attack.transform.position;
			// After 5.5 s the head has risen and the strike lands at sea level within 1 unit of
			// where the ship's velocity takes it in 3.2 s: at 2 units a second along x, 6.4 units
			// ahead.
			Vector3 will = ship.transform.position + ship.GetComponent<Rigidbody>().velocity * 3.2f;
			Assert.Equal(0f, strike.y);
			Assert.True(new Vector3(strike.x - will.x, 0, strike.z - will.z).magnitude < 1f, "strike " + strike + ", ship " + will);
			// the crab and the unicorn hunt the ship
			Assert.Same(ship, crab.NearestEnemyShip);
			Assert.Same(ship, unicorn.NearestEnemyShip);
		}
}
}
