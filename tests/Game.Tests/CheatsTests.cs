/*
 * Drives the cheat features through a returning player's level. Each test presses keys with Hold
 * or calls WeatherController's RunCheat and cheat handlers directly, then checks static game
 * state: piastres, hull points, UserSlowMo, the current camera, faction standing and the map's
 * ship point. Values are read just before each action and compared after it, because the tests
 * share static singletons. The multiplayer test captures Console output while calling H_Network's
 * senders outside a room.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The developer's cheats (WeatherController, on while H_Core.CHEATS): its keys at sea, its panel's buttons, the map's teleport.</summary>
	public class CheatsTests : GameScene
	{
		/// <summary>
		/// Passing true makes the base copy the starter saves with the tutorial's first battle and
		/// short tutorials marked done.
		/// </summary>
		public CheatsTests() : base(true)
		{
		}

		[Fact]
		public void TheKeysGivePiastresDamageAndHealTheShipSinkTheOthersAndSlowTime()
		{
			// AtSea waits for the map the game opens and leaves it, so the keys below act on the
			// ship at sea.
			Ship ship = AtSea();
			int piastres = ConfigPanel.Piastr.Get();
			Hold(KeyCode.P, 1);
			Assert.Equal(piastres + 10000, ConfigPanel.Piastr.Get());

			int hull = ship.case_HP.Get();
			Hold(KeyCode.L, 1);
			Assert.True(ship.case_HP.Get() < hull);
			// Hull is set to 1 so the heal is visible; the check asks only for at least a fifth of
			// the maximum, not a full repair.
			ship.case_HP.Set(1);
			Hold(KeyCode.H, 1);
			Assert.True(ship.case_HP.Get() >= ship.Max_HP_case.Get() * 0.2f);

			ShipParams template = Array.Find(ShipListLoader.SingletoneEnemy.GetComponentsInChildren<ShipParams>(true), t => t.ID == "Пират_3");
			// The enemy template is spawned 3 units along x from the player, so K's effect on
			// other ships shows while the player's hull must stay equal.
			Ship pirate = T_Core.MySelf.InitShipAsPlayer(template, -1, 0, ship.transform.position.x + 3, ship.transform.position.z, 0, false, true, 0f, true, true);
			int pirateHull = pirate.case_HP.Get(), mine = ship.case_HP.Get();
			Hold(KeyCode.K, 1);
			Assert.True(pirate.case_HP.Get() < pirateHull);
			Assert.Equal(mine, ship.case_HP.Get());

			// slow motion while the panel has hidden the game's UI, for filming
			WeatherController.Singletoon.RunCheat(5);
			Hold(KeyCode.B, 1);
			Assert.Equal(0.5f, H_Core.UserSlowMo);
			// Running cheat 5 again shows the UI, and B then returns the speed to 1, so B toggles
			// rather than sets.
			WeatherController.Singletoon.RunCheat(5);
			Hold(KeyCode.B, 1);
			Assert.Equal(1f, H_Core.UserSlowMo);
			// C switches between the free camera and the main one, told apart by the current
			// camera object's name.
			Hold(KeyCode.C, 1);
			Assert.Equal("FreeCamera", H_camera.CurCamera.name);
			Hold(KeyCode.C, 1);
			Assert.Equal("H_Camera_Main", H_camera.CurCamera.name);

			int standing = Fractions.Frac2Player[2].Get();
			// Held three frames, the expected rise of 600 in faction 2's standing ties the gain to
			// the number of frames the key is down.
			Hold(KeyCode.F, 3);
			Assert.Equal(standing + 600, Fractions.Frac2Player[2].Get());
		}

		[Fact]
		public void WithCheatsOffTheKeysDoNothingAndThePanelIsGone()
		{
			// The flag is cleared after the constructor built the level but before any frame runs.
			H_Core.CHEATS = false;
			AtSea();
			int piastres = ConfigPanel.Piastr.Get();
			Hold(KeyCode.P, 1);
			Assert.Equal(piastres, ConfigPanel.Piastr.Get());
			Assert.True(H_Core.Singletoon.CheatsPanel == null);
		}

		[Fact]
		public void ThePanelHidesTheUiSlowsTimeFillsTheMarketGivesAGoodShowsTheFpsAndFixesTheHour()
		{
			EnterTown();
			WeatherController cheats = WeatherController.Singletoon;
			cheats.RunCheat(5);
			Assert.False(NEW_UI_aditional.singletne.gameObject.activeSelf);
			cheats.RunCheat(5);
			Assert.True(NEW_UI_aditional.singletne.gameObject.activeSelf);
			// Cheat 6 toggles UserSlowMo between 0.07 and 1, slower than the B key's 0.5.
			cheats.RunCheat(6);
			Assert.Equal(0.07f, H_Core.UserSlowMo);
			cheats.RunCheat(6);
			Assert.Equal(1f, H_Core.UserSlowMo);

			cheats.RunCheat(9);
			// Cheat 9 makes the town's sale list as long as the catalogue, one entry per item.
			Assert.Equal(ConfigPanel.Singleton.TowarsList.childCount, Events.InTown_sale_list.Length);

			int rum = Count("Rum");
			// Cheat 10 reads the item ID and amount from input fields named chTovarId and
			// chTovarAmount, here holding Rum and 7.
			Set(cheats, "chTovarId", Make("Rum"));
			Set(cheats, "chTovarAmount", Make("7"));
			cheats.RunCheat(10);
			Assert.Equal(rum + 7, Count("Rum"));

			cheats.CheatShowFPSValueChanged(true);
			Assert.NotNull(UnityEngine.Object.FindObjectOfType<HUDFPS>());
			cheats.CheatShowFPSValueChanged(false);
			// Unity's Destroy takes effect at the end of the frame, so one frame must pass before
			// HUDFPS is gone.
			Frames(1);
			Assert.Null(UnityEngine.Object.FindObjectOfType<HUDFPS>());

			cheats.CheatTimeOnEndEdit("0.25");
			// Twenty frames of 0.5 seconds let the clock run; the hour must stay at 0.25 of the
			// day.
			Frames(20, 0.5f);
			Assert.Equal(0.25f, NewGlobalMap.DayProc);
		}

		static UnityEngine.UI.InputField Make(string text)
		{
			// A bare InputField on a new GameObject, under no canvas.
			UnityEngine.UI.InputField field = new GameObject("field").AddComponent<UnityEngine.UI.InputField>();
			field.text = text;
			return field;
		}

		[Fact]
		public void ThePanelStartsTheTutorial()
		{
			AtSea();
			WeatherController.Singletoon.RunCheat(7);
			Frames(60);
			Assert.True(TUT.TUT_enabled);
			Assert.False(H_Settings.singletone.SettingsWindow.activeSelf);
		}

		[Fact]
		public void OnTheMapShiftAndAClickMoveTheShipThere()
		{
			Frames(40, 0.05f);
			Assert.True(NewGlobalMap.MapShowed);
			Camera camera = H_camera.CurCamera.GetComponent<Camera>();
			// The target is 0.3 and 0.2 off the ship point in world x and z, turned into a screen
			// point by the map camera; the ship must land there to 2 decimals.
			Vector3 target = NewGlobalMap.singletone.ShipPoint.position + new Vector3(0.3f, 0, 0.2f);
			Engine.mousePosition = camera.WorldToScreenPoint(target);
			Hold(KeyCode.LeftShift, 1);
			Assert.Equal(target.x, NewGlobalMap.singletone.ShipPoint.position.x, 2);
			Assert.Equal(target.z, NewGlobalMap.singletone.ShipPoint.position.z, 2);
		}
	}

	/// <summary>The game's side of its Photon multiplayer, with the stand-in that is never in a room.</summary>
	public class MultiplayerTests : GameScene
	{
		public MultiplayerTests() : base(true)
		{
		}

		[Fact]
		public void OutsideARoomTheCallsRunAndSendNothing()
		{
			Frames(40, 0.05f);
			StringWriter log = new StringWriter();
			TextWriter console = Console.Out;
			// Output goes to a StringWriter and is restored in finally, so a throwing call cannot
			// leave the runner's console captured.
			Console.SetOut(log);
			try
			{
				H_Network.SendRain();
				H_Network.singletone.ShpFrmClnt(1, 100, 10);
				H_Network.singletone.ABrd_FLY_call();
				H_Network.singletone.ABrd_POIS_call();
				H_Network.singletone.GainXP_call(5);
				H_Network.singletone.ArtefCaller(1, 0, 1f, 0, 0, 0);
			}
			finally
			{
				Console.SetOut(console);
			}
			// Passes when no call wrote text containing PhotonView.RPC to the console.
			Assert.DoesNotContain("PhotonView.RPC", log.ToString());
		}
	}
}
