/*
 * Battle tests on a game scene built with base(true). Each starts with the player's ship at sea
 * from AtSea, and most spawn template enemies along its right axis. They then drive the game with
 * Frames steps of 0.05 s, held keys or the NewControlling buttons, and assert on hulls, crews,
 * reloads, counters, piastres and UI. Piastres, goods counts and Journal stats are read through
 * static members, so tests take a baseline before acting and assert the change.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class BattleTests : GameScene
	{
		public BattleTests() : base(true)
		{
		}

		/// <summary>
		/// Spawns the "Пират_3" template distance units along the ship's right axis; a negative
		/// distance puts it the other way, as DefenceLowersDamage does with 3 and -3.
		/// </summary>
		static Ship Beside(Ship ship, float distance)
		{
			return Enemy("Пират_3", ship.transform.position + ship.transform.right * distance);
		}

		/// <summary>
		/// The catalogue entry at a child index of ConfigPanel's TowarsList; callers filter it by
		/// _Type.
		/// </summary>
		static Tovar Ammo(int index)
		{
			return ConfigPanel.Singleton.TowarsList.GetChild(index).GetComponent<Tovar>();
		}

		[Fact]
		public void TheLoadedBroadsideAimsAtAnEnemyInItsZoneAndFires()
		{
			Ship ship = AtSea();
			Ship enemy = Beside(ship, 3);
			// a target that keeps its place (an AI ship would sail up to the player)
			enemy.is_AI = false;
			// and that every gun hits: a _PrecissionOnUs this low takes the hit chance over 100, which no roll reaches
			enemy.ParamsLink._PrecissionOnUs = -1000;
			// Pins the template's start: faction 100, hull 300 and two loot entries, so the later
			// check below 300 has a known base.
			Assert.Equal(100, enemy.FracIndex);
			Assert.Equal(300, enemy.case_HP.Get());
			Assert.Equal(2, enemy.LootLink.TowarIndex.Length);
			NewControlling.singletone.SetAmunitionIfEmpty();
			Assert.NotNull(NewControlling.SelectedAmunition);
			// 200 frames of 0.05 s give ten seconds for the enemy to be taken into the left
			// telegraph and the broadside to load.
			Frames(200, 0.05f);
			Assert.Same(enemy, NewControlling.EnemyInAGR);
			Assert.Same(enemy, ship.Telegraph_LEFT.MyTargets[0]);
			Assert.Null(ship.Telegraph_RIGHT.MyTargets[0]);
			Assert.True(ship.PrecissionTime_LEFT > 0);
			Assert.True(enemy.MyMarker.transform.GetChild(4).gameObject.activeSelf);

			// the shot's cinematic on the free camera, whose holder has no parent
			H_Settings.singletone.CamCinemat.value = 100;
			Hold(KeyCode.C, 1);
			int balls = ConfigPanel.GetTowarCountUNIVERSAL(NewControlling.SelectedAmunition._SysIndex);
			NewControlling.singletone.Manual_Shoot();
			// Each of the ship's shoot points spends one ball: with 4 points and 30 balls, 26
			// stay.
			Assert.Equal(balls - ship.MyShootPoints.childCount, ConfigPanel.GetTowarCountUNIVERSAL(NewControlling.SelectedAmunition._SysIndex));
			Assert.True(ship.AUTO_reload_left < 0.1f);
			Assert.Same(enemy.gameObject, ship.TargetLeft);
			Frames(40, 0.05f);
			// Two seconds for the balls to reach the enemy 3 units off; the message shows the hull
			// if it did not fall.
			Assert.True(enemy.case_HP.Get() < 300, "hull " + enemy.case_HP.Get());
			Assert.Same(T_Core.MyShip, enemy.lastHitedBy);
		}

		// How long the AI's broadside had loaded when it fired next.
		static float LoadedAtItsNextShot(Ship enemy)
		{
			for (int i = 0; i < 2000; i++)
			{
				float left = enemy.AUTO_reload_left, right = enemy.AUTO_reload_right;
				Frames(1, 0.05f);
				if (enemy.AUTO_reload_left < left) return left;
				if (enemy.AUTO_reload_right < right) return right;
			}
			return 0;
		}

		[Fact]
		public void TheAIReloadsAtItsShipsRateAndSlowerWithABatteredHull()
		{
			Ship ship = AtSea();
			Ship enemy = Beside(ship, 8);
			// Both sides start empty, so the first shot comes after a full load.
			enemy.AUTO_reload_left = enemy.AUTO_reload_right = 0;
			// Sampled every 0.05 s, a load of 8 s shows as something from 7.9 to 8.
			Assert.InRange(LoadedAtItsNextShot(enemy), 7.9f, 8f);
			// At 60% of the maximum hull the load stretches to 8 / 0.64 = 12.5 s, checked as 12.4
			// to 12.5.
			enemy.case_HP.Set(enemy.Max_HP_case.Get() * 6 / 10);
			Assert.InRange(LoadedAtItsNextShot(enemy), 8f / 0.64f - 0.1f, 8f / 0.64f);
		}

		[Fact]
		public void NoShotWithoutATargetOrWhileReloading()
		{
			Ship ship = AtSea();
			NewControlling.singletone.SetAmunitionIfEmpty();
			// With no enemy spawned, a left-side shot returns 0.
			Assert.Equal(0, ship.CTRL_Shoot(NewControlling.SelectedAmunition, true, false, 1f));
			Ship enemy = Beside(ship, 3);
			enemy.is_AI = false;
			Frames(200, 0.05f);
			NewControlling.singletone.Manual_Shoot();
			// The count is read after the first shot, so the second one, a quarter second later
			// while the side reloads, must leave it unchanged.
			int balls = ConfigPanel.GetTowarCountUNIVERSAL(NewControlling.SelectedAmunition._SysIndex);
			Frames(5, 0.05f);
			NewControlling.singletone.Manual_Shoot();
			Assert.Equal(balls, ConfigPanel.GetTowarCountUNIVERSAL(NewControlling.SelectedAmunition._SysIndex));
			Assert.Null(ship.Telegraph_LEFT.MyTargets[0]);
			// A right-side shot with no target also returns 0.
			Assert.Equal(0, ship.CTRL_Shoot(NewControlling.SelectedAmunition, false, true, 1f));
		}

		[Fact]
		public void DefenceLowersDamage()
		{
			Ship ship = AtSea();
			Ship bare = Beside(ship, 3), armoured = Beside(ship, -3);
			// Both start at 300: the bare ship loses the full 100 and keeps 200, the one with
			// DefenceCase 100 loses 50 and keeps 250.
			armoured.DefenceCase = 100;
			bare.DamageShip(100, 0, 0, 0, false, true);
			armoured.DamageShip(100, 0, 0, 0, false, true);
			Assert.Equal(200, bare.case_HP.Get());
			Assert.Equal(250, armoured.case_HP.Get());
			// At 200 of 300 the reload debuff is off; 60 more, down to 140, turn it on, and the
			// hit is credited to the player's ship.
			Assert.False(bare.debuf_C_reload);
			bare.DamageShip(60, 0, 0, 0, false, true);
			Assert.True(bare.debuf_C_reload);
			Assert.Same(ship, bare.lastHitedBy);
		}

		[Fact]
		public void PoisonBlindingAndFireShotsDoWhatTheCatalogueNames()
		{
			Ship ship = AtSea();
			Ship enemy = Beside(ship, 3);
			enemy.is_AI = false;
			// The AmmoP01 item's damage type poisons without the slow debuff, and 1.25 s later the
			// crew has fallen.
			enemy.DamageShip(0, 0, 0, Item("AmmoP01")._damage_TYPE, false, true);
			Assert.True(enemy.PoisonTimer > 0);
			Assert.False(enemy.debuf_P_slow);
			int crew = enemy.team_HP.Get();
			Frames(25, 0.05f);
			Assert.True(enemy.team_HP.Get() < crew);

			// AmmoF01's type lights a fire that burns the hull without the reload debuff; ten
			// seconds later it is out.
			enemy.DamageShip(0, 0, 0, Item("AmmoF01")._damage_TYPE, false, true);
			Assert.True(enemy.IsFireOnShip);
			Assert.True(enemy.MyFirePFX.enableEmission);
			Assert.False(enemy.debuf_C_reload);
			int hull = enemy.case_HP.Get();
			Frames(25, 0.05f);
			Assert.True(enemy.case_HP.Get() < hull);
			Frames(200, 0.05f);
			Assert.False(enemy.IsFireOnShip);

			// blinded, the player's broadside misses
			NewControlling.singletone.SetAmunitionIfEmpty();
			Frames(200, 0.05f);
			hull = enemy.case_HP.Get();
			// This damage type blinds the player's own ship: CTRL_Shoot still fires (not 0), yet
			// two seconds on the enemy's hull is unchanged.
			ship.DamageShip(0, 0, 0, 2, false);
			Assert.True(ship.BlindTimer > 0);
			Assert.NotEqual(0, ship.CTRL_Shoot(NewControlling.SelectedAmunition, true, false, 1f));
			Frames(40, 0.05f);
			Assert.Equal(hull, enemy.case_HP.Get());
		}

		[Fact]
		public void ASunkEnemyPaysOnce()
		{
			Ship ship = AtSea();
			Ship enemy = Beside(ship, 3);
			// the XP's share for the other players is the multiplayer's work (it throws, and would stop the loot)
			enemy.ParamsLink.XP_and_POP = 0;
			Frames(2, 0.05f);
			int kills = Journal.Stat_Kills.Get();
			int pickUps = Object.FindObjectsOfType(typeof(PickUp)).Length;
			// 1000 is far above the 300 hull; three frames later the enemy is beaten, looted,
			// counted as one kill and has dropped pick-ups.
			enemy.DamageShip(1000, 0, 0, 0, true, true);
			Frames(3, 0.05f);
			Assert.True(enemy.DEFEATED);
			Assert.True(enemy.AlreadyLooted);
			Assert.Equal(kills + 1, Journal.Stat_Kills.Get());
			Assert.True(Object.FindObjectsOfType(typeof(PickUp)).Length > pickUps);
			// A second lethal hit leaves the kill count where it was.
			enemy.DamageShip(1000, 0, 0, 0, true, true);
			Frames(20, 0.05f);
			Assert.Equal(kills + 1, Journal.Stat_Kills.Get());
		}

		[Fact]
		public void ThePlayerLosesAShareOfPiastresOnDefeat()
		{
			Ship ship = AtSea();
			int piastres = ConfigPanel.Piastr.Get();
			int losses = Journal.Stat_Lose.Get();
			ship.DamageShip(100000, 0, 0, 0, false);
			Frames(3, 0.05f);
			Assert.True(ship.DEFEATED);
			Assert.Equal(losses + 1, Journal.Stat_Lose.Get());
			// The loss is LosePiaPerc percent, rounded: with 1000 piastres and 10 percent, 100 go
			// and 900 stay.
			Assert.Equal(piastres - Mathf.RoundToInt(piastres * 0.01f * AdvCnfg.LosePiaPerc), ConfigPanel.Piastr.Get());
		}

		[Fact]
		public void TheCannonAngleTurnsWithinItsLimit()
		{
			Ship ship = AtSea();
			NewControlling.singletone.SetAmunitionIfEmpty();
			int limit = ConfigPanel.__Rotate_limit;
			Assert.True(limit > 0 && ConfigPanel.__Rotate_speed > 0);
			// Key(7) held 200 frames drives one side to -limit, shown by the lower of the two
			// angles and printed with one decimal; ten frames of Key(6) move it back off.
			Hold(Key(7), 200);
			float side = System.Math.Min(NewControlling.ShootRotationL, NewControlling.ShootRotationR);
			Assert.Equal(-limit, side);
			Assert.Equal(side.ToString("0.0"), NewControlling.singletone.CanonRotation_text.text);
			Hold(Key(6), 10);
			Assert.True(System.Math.Min(NewControlling.ShootRotationL, NewControlling.ShootRotationR) > -limit);
			// The increase button is held with true and let go with false; 400 frames take the
			// higher angle to +limit, and ten frames of decrease bring it under.
			NewControlling.singletone.RotateTelegraph_INCREASE(true);
			Frames(400, 0.05f);
			NewControlling.singletone.RotateTelegraph_INCREASE(false);
			Assert.Equal(limit, System.Math.Max(NewControlling.ShootRotationL, NewControlling.ShootRotationR));
			NewControlling.singletone.RotateTelegraph_DECREASE(true);
			Frames(10, 0.05f);
			NewControlling.singletone.RotateTelegraph_DECREASE(false);
			Assert.True(System.Math.Max(NewControlling.ShootRotationL, NewControlling.ShootRotationR) < limit);
		}

		[Fact]
		public void TheAmmunitionListAndKeysChooseTheCannonballs()
		{
			Ship ship = AtSea();
			NewControlling.singletone.SetAmunitionIfEmpty();
			Tovar first = NewControlling.SelectedAmunition;
			// Adds 10 of a cannonball kind other than the chosen one and out of stock, so the list
			// offers a second ammunition; the loop stops at the first found.
			for (int i = 0; i < ConfigPanel.Singleton.TowarsList.childCount; i++)
			{
				Tovar t = Ammo(i);
				if (t._Type == AWE_global.SlotType.Canonballs && t != first && ConfigPanel.GetTowarCountUNIVERSAL(t._SysIndex) == 0)
				{
					Assert.True(ConfigPanel.AddTovarUNIVERSAL(t._SysIndex, 10));
					break;
				}
			}
			NewControlling.singletone.OpenList();
			Assert.True(NewControlling.singletone.AmunList_group.activeSelf);
			Assert.True(NewControlling.singletone.AmunList[0].activeSelf);
			// Slot 0 closes the list and gives a different ammunition from the first.
			NewControlling.singletone.SelectAmunitionSlot(0);
			Assert.False(NewControlling.singletone.AmunList_group.activeSelf);
			Tovar second = NewControlling.SelectedAmunition;
			Assert.NotSame(first, second);
			// The left reach is (__distance_addon + the ball's _distance) * DistanceEtalon: with
			// 2, 10 and 5 that is 10 + 50 = 60.
			Assert.Equal(ConfigPanel.__distance_addon * AdvCnfg.DistanceEtalon + second._distance * AdvCnfg.DistanceEtalon, ship.Telegraph_LEFT.Radius);
			Hold(Key(5), 1);
			Assert.NotSame(second, NewControlling.SelectedAmunition);
		}

		[Fact]
		public void TheEnemyPanelMoraleAndRum()
		{
			Ship ship = AtSea();
			Ship enemy = Beside(ship, 3);
			Frames(2, 0.05f);
			// Slot 0 holds the enemy; LinkToIt(1) sets LinkIt to 1 and shows slot 1's eye, and
			// HideCamPanel puts LinkIt back to -1.
			NewControlling.singletone.RefreshCamPanel();
			Assert.True(NewControlling.singletone.CamAlign[0].activeSelf);
			Assert.Same(enemy, NewControlling.singletone.CamShipLink[0]);
			NewControlling.singletone.LinkToIt(1);
			Assert.Equal(1, NewControlling.LinkIt);
			Assert.True(NewControlling.singletone.CamAlignEye[1].activeSelf);
			NewControlling.singletone.HideCamPanel();
			Assert.Equal(-1, NewControlling.LinkIt);
			Assert.False(NewControlling.singletone.CamAlign[0].activeSelf);

			Slider morale = NewControlling.singletone.Morale;
			// Each ChangeMorale starts from the last value: 50 to 20 at difficulty 1, 20 to 5 at
			// 2, 5 to 15 at 0.5.
			morale.value = 50;
			H_input.Difficulty = 1f;
			NewControlling.singletone.ChangeMorale(-20, -30, -40);
			Assert.Equal(20, morale.value);
			H_input.Difficulty = 2f;
			NewControlling.singletone.ChangeMorale(-20, -30, -40);
			Assert.Equal(5, morale.value);
			H_input.Difficulty = 0.5f;
			NewControlling.singletone.ChangeMorale(10, 7, 5);
			Assert.Equal(15, morale.value);
			NewControlling.singletone.HintMorale();
			string hint = H_Message.singletone.MessageText.text;
			// At morale 15 the hint is HintMorale2 with '#' as line breaks; Act_Btn_1 closes each
			// message, and the hull hint includes the same text.
			Assert.Equal(H_Localization.GetTextLang("HintMorale2", "HintMorale2").Replace('#', '\n'), hint);
			H_Message.singletone.Act_Btn_1();
			NewControlling.singletone.HintHP();
			Assert.Contains(hint, H_Message.singletone.MessageText.text);
			H_Message.singletone.Act_Btn_1();

			int rum = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.Rum._SysIndex, 0);
			// DringRum only asks: the rum is spent, and morale rises above 5, once Act_Btn_1
			// answers.
			NewControlling.singletone.DringRum();
			Assert.Equal(rum, ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.Rum._SysIndex, 0));
			H_Message.singletone.Act_Btn_1();
			Assert.True(ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.Rum._SysIndex, 0) < rum);
			Assert.True(morale.value > 5);
		}

		[Fact]
		public void RepairHealsTheShipOutOfBattle()
		{
			Ship ship = AtSea();
			ship.DamageShip(ship.case_HP.Get() - 10, 0, 0, 0, false);
			Assert.True(ship.debuf_C_reload);
			T_Core.HEAL_SHIP();
			// The hull is set, not added to: 20% of the maximum rounded, plus __RepairCase, plus 3
			// per RepairVal; with 500, 20 and 2 that is 100 + 20 + 6 = 126, copied into
			// H_Core.ARR_case_HP.
			Assert.Equal(Mathf.RoundToInt(ship.Max_HP_case.Get() * 0.2f) + ConfigPanel.__RepairCase + Skills.RepairVal.Get() * 3, ship.case_HP.Get());
			Assert.Equal(ship.case_HP.Get(), H_Core.ARR_case_HP[ship.CaseIndex].Get());
		}

		[Fact]
		public void ShipsAreMadeFromTemplatesAndTheirLootIsRolled()
		{
			Ship ship = AtSea();
			Ship enemy = Beside(ship, 3);
			Frames(1, 0.05f);
			Assert.True(enemy.is_AI);
			Assert.Equal("Пират_3", enemy.ParamsLink.ID);
			// The enemy gets one LootSolver flag per loot entry; SetFlag with true sets the
			// faction and with false the flag.
			Assert.Equal(enemy.LootLink.TowarIndex.Length, enemy.LootSolver.Length);
			Assert.True(enemy.LootSolver[0]);
			enemy.SetFlag(105, true);
			enemy.SetFlag(7, false);
			Assert.Equal(105, enemy.FracIndex);
			Assert.Equal(7, enemy.FlagIndex);
			enemy.SetHerb(3);
			enemy.SetCaseColor(1);
			Assert.Equal(3, enemy.HerbIndex);
			Assert.Equal(1, enemy.CaseColor);

			Tovar hull = null;
			for (int i = 0; i < ConfigPanel.Singleton.TowarsList.childCount && hull == null; i++)
				if (Ammo(i)._Type == AWE_global.SlotType.SHIP) hull = Ammo(i);
			// The first SHIP entry in the catalogue is the preview's hull; the preview takes the
			// player's ShipParams, herb 0, colour 2 and faction 0, and builds no telegraphs.
			Ship preview = T_Core.MySelf.InitShipAsPreview(hull, ship.transform.position + Vector3.up * 50, Quaternion.identity);
			Assert.True(preview.is_Preview);
			Assert.Equal(hull._UnvrsalSysIndex, preview.CaseIndex);
			Assert.Same(ship.ParamsLink, preview.ParamsLink);
			Assert.Equal(0, preview.HerbIndex);
			Assert.Equal(2, preview.CaseColor);
			Assert.Equal(0, preview.FracIndex);
			Frames(2, 0.05f);
			Assert.True(preview.Telegraph_LEFT == null && preview.Telegraph_RIGHT == null);
		}

		// The loot around the ship (the islet's chest, further off, aside).
		static int LootNear(Ship ship)
		{
			// Counts PickUp-tagged objects less than 25 units from the ship.
			return System.Array.FindAll(GameObject.FindGameObjectsWithTag("PickUp"), p => (p.transform.position - ship.transform.position).magnitude < 25).Length;
		}

		[Fact]
		public void LootInReachIsTakenAndTheButtonTakesTheMarkedLoot()
		{
			Ship ship = AtSea();
			int piastres = ConfigPanel.Piastr.Get();
			// A 40-piastre pick-up one unit off is taken within 20 frames with no button.
			T_Core.MySelf.Put_PickUp(ship.transform.position + ship.transform.right, -1, 40);
			Frames(20, 0.05f);
			Assert.Equal(piastres + 40, ConfigPanel.Piastr.Get());
			Assert.Equal(0, LootNear(ship));

			// One 15 units off stays in the count but is not taken; AnyLootAround marks it, and
			// PickUP takes it, paying 70 for the 100 put down.
			T_Core.MySelf.Put_PickUp(ship.transform.position + ship.transform.right * 15, -1, 100);
			Frames(20, 0.05f);
			Assert.Equal(1, LootNear(ship));
			Assert.True(NewControlling.AnyLootAround);
			NewControlling.singletone.PickUP();
			Frames(2, 0.05f);
			Assert.Equal(piastres + 40 + 70, ConfigPanel.Piastr.Get());
			Assert.Equal(0, LootNear(ship));
		}

		// The spyglass kept on a ship: each frame it is put just right of the view's middle, where Zoom_Info reads the aimed ship.
		static void KeepAimed(Ship target, int frames)
		{
			for (int i = 0; i < frames; i++)
			{
				Ray ray = H_camera.CurCamera.GetComponent<Camera>().ScreenPointToRay(new Vector2(Screen.width * 0.59f, Screen.height * 0.5f));
				target.transform.position = ray.origin + ray.direction * 20;
				Frames(1, 0.05f);
			}
		}

		[Fact]
		public void TheSpyglassRevealsTheAimedShipStepByStep()
		{
			Ship ship = AtSea();
			Ship enemy = Beside(ship, 20);
			enemy.is_AI = false;
			NewControlling.SetZoom(true);
			Zoom_Info info = Object.FindObjectOfType<Zoom_Info>();
			// a box of information each __ScanSpeed tenths of a second, at 3.2 a second
			int box = (int)System.Math.Ceiling(ConfigPanel.__ScanSpeed * 0.1f / 3.2f / 0.05f);
			Assert.Equal("110000", ConfigPanel.__ScanPARAMS);
			string name = H_Localization.GetTextLang(enemy.ParamsLink.NameLang) + "\n";
			string hull = H_Localization.GetTextLang("_CaseHP") + " " + enemy.case_HP.Get();
			string defence = H_Localization.GetTextLang("_Def_case") + " " + enemy.DefenceCase;
			// After two frames only the name shows, localized as "Pirate brig", and the marker's
			// child 0 is hidden.
			KeepAimed(enemy, 2);
			Assert.True(info.InfoText.gameObject.activeSelf);
			Assert.Equal(name, info.InfoText.text);
			Assert.False(enemy.MyMarker.transform.GetChild(0).gameObject.activeSelf);
			Assert.Equal("Pirate brig\n", info.InfoText.text);
			// Each further box adds one part: the faction with the marker, then the hull, then the
			// defence, then the weak areas.
			KeepAimed(enemy, box);
			Assert.True(enemy.MyMarker.transform.GetChild(0).gameObject.activeSelf);
			Assert.StartsWith(name + H_Localization.GetTextLang("fracName0") + "\n\n", info.InfoText.text);
			Assert.DoesNotContain(hull, info.InfoText.text);
			KeepAimed(enemy, box);
			Assert.Contains(hull, info.InfoText.text);
			Assert.DoesNotContain(defence, info.InfoText.text);
			KeepAimed(enemy, box);
			Assert.Contains(defence, info.InfoText.text);
			Assert.False(enemy.Spoted_weak_areas);
			KeepAimed(enemy, box);
			Assert.True(enemy.Spoted_weak_areas);
		}

		[Fact]
		public void FarAIShipsGoAndQueuedShipsComeOneByOne()
		{
			Ship ship = AtSea();
			Ship far = Beside(ship, 2500);
			Frames(40, 0.05f);
			Assert.True(far == null);

			// The ship count is read after this template ship exists, so the +2 below are only the
			// queued ones.
			ShipParams template = Enemy("Пират_5", ship.transform.position + ship.transform.right * 5).ParamsLink;
			int ships = Ship.ShipsArray.Length;
			for (int i = 0; i < 2; i++)
			{
				Events.Singletone.init_param[i] = template;
				Events.Singletone.init_frac[i] = 100;
				Events.Singletone.init_coord[i] = new Vector2(ship.transform.position.x + 8 + 4 * i, ship.transform.position.z);
				Events.Singletone.init_angle[i] = 0;
				Events.Singletone.init_as_quest[i] = true;
				Events.Singletone.init_as_questChangeTeam[i] = true;
				Events.Singletone.init_loot[i] = null;
			}
			// init_count starts at the last filled index and falls by one per spawn: 0 after 11
			// frames, -1 after 10 more, when both are out.
			Events.init_count = 1;
			Frames(11, 0.05f);
			Assert.Equal(0, Events.init_count);
			Frames(10, 0.05f);
			Assert.Equal(-1, Events.init_count);
			Assert.Same(template, T_Core.LastSpounedShip.ParamsLink);
			Assert.Equal(ships + 2, Ship.ShipsArray.Length);
		}
	}
}
