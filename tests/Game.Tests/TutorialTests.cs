using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>A first run's tutorial as the player plays it: the first battle (closing each pop-up, firing when the game waits for a shot),
	/// then each short lesson to its saved end with the player's own moves: taps on the map, the town's buttons, the windows' handlers,
	/// a swipe and the rudder.</summary>
	public class FirstRunTutorialTests : GameScene
	{
		bool Saved(int line)
		{
			return File.ReadAllLines(Save("nw_settings.save"))[line] == "True";
		}

		// Closes the pop-ups and makes the player's move while the lesson waits at a step, until the lesson is done.
		static void Play(Func<bool> done, Action<int> move, int rounds = 60)
		{
			for (int i = 0; i < rounds && !done(); i++)
			{
				if (M_Event_ResultWin.singletone.MySelf.activeSelf) M_Event_ResultWin.singletone.Btn_Accept();
				else move(i);
				Frames(25);
			}
		}

		[Fact]
		public void TheFirstBattleAndEveryLessonRunToTheirSavedEndsWithThePlayersMoves()
		{
			Ship pirate = null;
			int hull = -1;
			Play(() => TUT.proc == 156, i =>
			{
				if (TUT.singletone.EnemyTrain != null) pirate = TUT.singletone.EnemyTrain;
				// the training pirate holds its fire while the tutorial locks it
				if (hull < 0 && TUT.Lock_enemy_shoot) hull = T_Core.MyShip.case_HP.Get();
				if (pirate != null && !pirate.DEFEATED && hull >= 0) Assert.Equal(hull, T_Core.MyShip.case_HP.Get());
				if (Time.timeScale == 0 || TUT.step == 5) NewControlling.singletone.Manual_Shoot();
			}, 200);
			Assert.Equal("Пират_3", pirate.ParamsLink.ID);
			Assert.True(pirate.DEFEATED);
			Assert.True(T_Core.MyShip.DEFEATED);
			Assert.True(Saved(70));
			Frames(100);
			Assert.False(TUT.TUT_enabled);
			Assert.False(TUT.Lock_shoot || TUT.Lock_RotationShip || TUT.Lock_zoom || TUT.Lock_JournalCall);
			Assert.True(TUT.singletone.EnemyTrain == null);
			// the ship lost the last fight and is afloat again
			Assert.False(T_Core.MyShip.DEFEATED);

			// the town: a tap on Janetta sails the map's ship there, into the town
			Play(() => Events.InTown, i => { if (TUT.step == 2 && i % 8 == 0) Tap(OnScreen(TUT.JanettaTown.transform.position)); });
			Assert.True(TUT.TUT_town_go && Saved(71));
			Assert.Same(TUT.JanettaTown, Events.Town_Event.SCR[0].visualComponent);

			// the crew: the town's letter, the crew window and a move, the tavern and a hire
			ConfigTeamMobile window = (ConfigTeamMobile)Resources.FindObjectsOfTypeAll(typeof(ConfigTeamMobile))[0];
			int crew = Team_managment_new.CrewCount();
			Play(() => TUT.TUT_team_toverna, i =>
			{
				if (ConfigPanel.Singleton.Twn_Btn_MAIL.activeSelf) ConfigPanel.Singleton.Click_Twn_Btn_MAIL();
				else if (TUT.step == 2) { if (TUT.TUT_team_main) window.OpenTavern(); else window.OpenShip(); }
				else if (TUT.step == 4 && !TUT.TUT_team_main) window.Move(AWE_global.SlotType.Team_Canon, 0, AWE_global.SlotType.Team_Parus);
				else if (TUT.step == 5 && TUT.TUT_team_main) window.Act(AWE_global.SlotType.Team_Abordage, 0);
			});
			Assert.True(TUT.TUT_mail && Saved(72) && Saved(73));
			Assert.Equal(crew + 1, Team_managment_new.CrewCount());

			// sailing: out of the town under sail, a swipe round, the rudder held
			ConfigPanel.Singleton.Call_BACK();
			NewControlling.singletone.SetParusSpeed(1);
			Play(() => !Events.InTown, i => { });
			Assert.False(TUT.TUT_team_enabled);
			Play(() => TUT.TUT_swimming, i =>
			{
				if (TUT.step == 1) Host.Program.Drag(new Vector2(900, 500), new Vector2(1100, 500), 10);
				NewControlling.singletone.setLeft_touch(TUT.step == 3);
			});
			NewControlling.singletone.setLeft_touch(false);
			Assert.True(Saved(75));

			// the journal: the map, the journal's first quest, then a tap on Amelia
			ConfigPanel.Singleton.Call_Exit();
			Play(() => TUT.TUT_journal, i =>
			{
				if (TUT.step == 2 && !NEW_UI_aditional.singletne.UI_Journal.activeSelf) NEW_UI_aditional.singletne.Call_Journal();
				else if (TUT.step == 3) Journal.singletone.Task_List_Click(0);
				else if (TUT.step == 5) Journal.singletone.Close_Journal();
				else if (TUT.step == 6 && i % 8 == 0) Tap(OnScreen(TUT.AmeliaTown.transform.position));
			});
			Assert.True(Saved(76));

			// the market, in Amelia: ten chain shot bought through the market's chosen row
			int before = Count("AmmoK01");
			Play(() => TUT.TUT_market, i =>
			{
				if (TUT.step == 5) Trum_managment_new.singletone.OpenMarket();
				else if (TUT.step == 7)
				{
					UI_Hold.singletne.TUT_Coord_Item.GetComponent<Hold_Item>().SelectItem(false);
					UI_Hold.singletne.TUT_Coord_Item.GetComponent<PredlogItem>().ClickOnMe();
				}
				else if (TUT.step == 10) UI_Hold.singletne.SelectAmount(1);
				else if (TUT.step == 13) UI_Hold.singletne.SellOne();
			});
			Assert.Same(TUT.AmeliaTown, Events.Town_Event.SCR[0].visualComponent);
			Assert.Equal(before + 10, Count("AmmoK01"));
			Assert.True(Saved(78));

			// the crew's upgrade: the wreck's guard, sunk, brings XP points; back in Janetta the crew window's lesson points at a crewman to raise
			ConfigPanel.Singleton.Call_Exit();
			Frames(40, 0.05f);
			PointOnMap wreck = Events.Singletone.NewEventsList[5].SCR[2].visualComponent.GetComponent<PointOnMap>();
			Play(() => MicroEvent.ANY_MICRO_EVENT, i =>
			{
				if (!NewGlobalMap.MapShowed) return;
				if (wreck.ClickHighlight.activeSelf) wreck.GetComponent<H_UI_button>().DelegateAction();
				else if (i % 8 == 0) Tap(OnScreen(wreck.transform.position));
			});
			Play(() => window.XpPoints > 0, i => Hold(KeyCode.K, 10));
			ConfigPanel.Singleton.Call_Exit();
			Play(() => Events.InTown, i => { if (i % 8 == 0) Tap(OnScreen(TUT.JanettaTown.transform.position)); });
			int points = window.XpPoints;
			Play(() => TUT.TUT_team_upgrade, i =>
			{
				if (TUT.step == 0) window.OpenShip();
				else if (TUT.step == 3) TUT.singletone.Coord_Crewman_Upgrade.GetComponentInParent<TeamMemberMobile>().Action();
			});
			Assert.True(window.XpPoints < points);
			Assert.False(TUT.TUT_team_enabled);
			Assert.True(Saved(74));
		}
	}

	/// <summary>A returning player's tutorials: the menu's button, and the short lessons that start when their moment comes.</summary>
	public class TutorialTests : GameScene
	{
		public TutorialTests() : base(true)
		{
		}

		[Fact]
		public void TheMenusTutorialButtonStartsTheFirstBattleAndDuringItLeavesIt()
		{
			AtSea();
			H_Menu.singletone.MM_PlayTutorial();
			Frames(60);
			Assert.True(TUT.TUT_enabled);
			Assert.True(TUT.singletone.gameObject.activeSelf);
			Frames(100);
			Assert.Equal(1130, TUT.proc);
			Assert.True(TUT.Lock_MapMovement);
			Assert.False(H_camera.CurCamera.Rot_By_LMB_or_Finger);

			H_Menu.singletone.MM_PlayTutorial();
			Frames(60);
			Assert.False(TUT.TUT_enabled);
			Assert.False(TUT.Lock_MapMovement || TUT.Lock_shoot);
			Assert.True(TUT.singletone.EnemyTrain == null);
			Assert.Equal("Tutorial", TUT.singletone.MenuTutorBtnTitle.text);
			// the camera turns under the finger again
			Assert.True(H_Settings.singletone.mainCam.Rot_By_LMB_or_Finger && H_Settings.singletone.mainCam.Rot_By_RMB_or_TwoFingers);
		}

		[Fact]
		public void LessonsDoneAreNotShownAgain()
		{
			EnterTown();
			Assert.True(Events.InTown);
			Assert.False(TUT.TUT_team_enabled || TUT.TUT_market_enabled || TUT.TUT_town_enabled || TUT.TUT_journal_enabled);
			Assert.False(M_Event_ResultWin.singletone.MySelf.activeSelf);
		}
	}
}
