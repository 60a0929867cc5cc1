using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The tutorial's first battle on a first run, as the player plays it: closing each pop-up, firing when the game waits for a shot.</summary>
	public class FirstBattleTests : GameScene
	{
		[Fact]
		public void TheFirstBattleRunsToItsEndSavesTheShootingLessonAndFreesTheLocks()
		{
			Ship pirate = null;
			for (int i = 0; i < 200 && TUT.proc != 156; i++)
			{
				Frames(25);
				if (TUT.singletone.EnemyTrain != null) pirate = TUT.singletone.EnemyTrain;
				if (M_Event_ResultWin.singletone.MySelf.activeSelf) M_Event_ResultWin.singletone.Btn_Accept();
				else if (Time.timeScale == 0 || TUT.step == 5) NewControlling.singletone.Manual_Shoot();
			}
			Assert.Equal("Пират_3", pirate.ParamsLink.ID);
			Assert.True(pirate.DEFEATED);
			Assert.True(T_Core.MyShip.DEFEATED);
			Assert.Equal("True", File.ReadAllLines(Save("nw_settings.save"))[70]);
			Frames(100);
			Assert.False(TUT.TUT_enabled);
			Assert.False(TUT.Lock_shoot || TUT.Lock_RotationShip || TUT.Lock_zoom || TUT.Lock_JournalCall);
			Assert.True(TUT.singletone.EnemyTrain == null);
			Assert.True(TUT.TUT_town_enabled);
		}
	}

	/// <summary>The first battle's training pirate, while the tutorial locks the enemies' fire.</summary>
	public class TrainingPirateTests : GameScene
	{
		[Fact]
		public void TheTrainingPirateHoldsItsFireWhileTheTutorialLocksIt()
		{
			int hull = -1;
			Ship pirate = null;
			for (int i = 0; i < 200 && (pirate == null || !pirate.DEFEATED); i++)
			{
				Frames(25);
				pirate = TUT.singletone.EnemyTrain;
				if (hull < 0 && TUT.Lock_enemy_shoot) hull = T_Core.MyShip.case_HP.Get();
				if (M_Event_ResultWin.singletone.MySelf.activeSelf) M_Event_ResultWin.singletone.Btn_Accept();
				else if (Time.timeScale == 0 || TUT.step == 5) NewControlling.singletone.Manual_Shoot();
			}
			Assert.True(pirate.DEFEATED);
			Assert.True(TUT.Lock_enemy_shoot);
			Assert.Equal(hull, T_Core.MyShip.case_HP.Get());
		}
	}

	/// <summary>A returning player's tutorials: the menu's button, and the short lessons that start when their moment comes.</summary>
	public class TutorialTests : GameScene
	{
		public TutorialTests() : base(true)
		{
		}

		// The lessons the saved settings say are not done yet (lines 71–78: town, crew, tavern, upgrade, sailing, journal, battle event, market).
		void NotDone(params int[] lines)
		{
			string[] settings = File.ReadAllLines(Save("nw_settings.save"));
			foreach (int line in lines) settings[line] = "False";
			File.WriteAllLines(Save("nw_settings.save"), settings);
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

			H_Menu.singletone.MM_PlayTutorial();
			Frames(60);
			Assert.False(TUT.TUT_enabled);
			Assert.False(TUT.Lock_MapMovement || TUT.Lock_shoot);
			Assert.True(TUT.singletone.EnemyTrain == null);
			Assert.Equal("Tutorial", TUT.singletone.MenuTutorBtnTitle.text);
		}

		[Fact]
		public void TheTownLessonSendsTheMapsShipToTheTownOnce()
		{
			NotDone(71, 72);
			Frames(40, 0.05f);
			Assert.True(TUT.TUT_town_enabled);
			Assert.Equal(H_Localization.GetTextLang("t_mobile_8"), M_Event_ResultWin.singletone.Describe.text);
			M_Event_ResultWin.singletone.Btn_Accept();
			NewGlobalMap.singletone.ShipPoint.position = TUT.JanettaTown.transform.position;
			Frames(2);
			Assert.True(TUT.TUT_town_go);
			Assert.False(TUT.TUT_town_enabled);
			Assert.Equal("True", File.ReadAllLines(Save("nw_settings.save"))[71]);
		}

		[Theory]
		[InlineData("t_mobile_4", 72, 73, 74)]
		[InlineData("t_mobile_18", 78)]
		public void EnteringATownStartsTheCrewLessonAfterTheFirstTownAndTheMarketLessonAfterTheJournal(string text, params int[] notDone)
		{
			NotDone(notDone);
			EnterTown();
			Assert.Equal(notDone[0] == 72, TUT.TUT_team_enabled);
			Assert.Equal(notDone[0] == 78, TUT.TUT_market_enabled);
			Assert.True(TUT.singletone.gameObject.activeSelf);
			// the crew lesson first points at the town's mail, until it is read
			ConfigPanel.Singleton.Twn_Btn_MAIL.SetActive(false);
			Frames(2);
			Assert.Equal(H_Localization.GetTextLang(text), M_Event_ResultWin.singletone.Describe.text);
		}

		[Fact]
		public void LessonsDoneAreNotShownAgain()
		{
			EnterTown();
			Assert.True(Events.InTown);
			Assert.False(TUT.TUT_team_enabled || TUT.TUT_market_enabled || TUT.TUT_town_enabled || TUT.TUT_journal_enabled);
			Assert.False(M_Event_ResultWin.singletone.MySelf.activeSelf);
		}

		[Fact]
		public void LeavingTownAfterTheCrewLessonRunsTheSailingLessonOnce()
		{
			NotDone(75);
			EnterTown();
			T_Core.MyShip.transform.position += new Vector3(40, 0, 0);
			Frames(30);
			Assert.False(Events.InTown);
			Assert.True(TUT.TUT_swimming_enabled);
			Assert.Equal(H_Localization.GetTextLang("t_mobile_9"), M_Event_ResultWin.singletone.Describe.text);
			Assert.True(TUT.Lock_RotationShip);
			for (int i = 0; i < 40 && !TUT.TUT_swimming; i++)
			{
				if (M_Event_ResultWin.singletone.MySelf.activeSelf) M_Event_ResultWin.singletone.Btn_Accept();
				H_camera.CurCamera.Rot_Z = 20;
				NewControlling.singletone.setLeft_touch(true);
				NewControlling.singletone.SetParusSpeed(1);
				Frames(25);
			}
			NewControlling.singletone.setLeft_touch(false);
			Assert.True(TUT.TUT_swimming);
			Assert.False(TUT.TUT_swimming_enabled);
			Assert.Equal("True", File.ReadAllLines(Save("nw_settings.save"))[75]);
		}
	
		// A tap on a row of the hold window: it selects the item in the window and in the market's list.
		static void Tap(Transform row)
		{
			row.GetComponent<Hold_Item>().SelectItem(false);
			row.GetComponent<PredlogItem>().ClickOnMe();
		}

		[Fact]
		public void TheMarketLessonBuysTenCannonballsOnce()
		{
			NotDone(78);
			EnterTown();
			int piastres = ConfigPanel.Piastr.Get(), before = Count("AmmoK01");
			for (int i = 0; i < 30 && !TUT.TUT_market; i++)
			{
				if (M_Event_ResultWin.singletone.MySelf.activeSelf) M_Event_ResultWin.singletone.Btn_Accept();
				if (TUT.step == 5) Trum_managment_new.singletone.OpenMarket();
				if (TUT.step == 7) Tap(UI_Hold.singletne.TUT_Coord_Item);
				if (TUT.step == 10) UI_Hold.singletne.SelectAmount(1);
				if (TUT.step == 13) UI_Hold.singletne.SellOne();
				Frames(25);
			}
			Assert.Equal(before + 10, Count("AmmoK01"));
			Assert.True(ConfigPanel.Piastr.Get() < piastres);
			Assert.False(TUT.TUT_market_enabled);
			Assert.False(TUT.singletone.gameObject.activeSelf);
			Assert.Equal("True", File.ReadAllLines(Save("nw_settings.save"))[78]);
		}
	
		[Fact]
		public void TheJournalLessonShowsTheFirstQuestThenSendsTheShipToTheTownOnce()
		{
			NotDone(76);
			AtSea();
			// the first quest, in the journal since its text was read
			Events.Singletone.NewEventsList[2].EXE.Set(5);
			NewGlobalMap.singletone.ShowMap(true);
			Frames(40, 0.05f);
			Assert.True(TUT.TUT_journal_enabled);
			for (int i = 0; i < 20 && TUT.step < 6; i++)
			{
				if (M_Event_ResultWin.singletone.MySelf.activeSelf) M_Event_ResultWin.singletone.Btn_Accept();
				if (TUT.step == 2 && !NEW_UI_aditional.singletne.UI_Journal.activeSelf) NEW_UI_aditional.singletne.Call_Journal();
				if (TUT.step == 3) Journal.singletone.Task_List_Click(0);
				if (TUT.step == 5) Journal.singletone.Close_Journal();
				Frames(25);
			}
			Assert.Equal(H_Localization.GetTextLang("t_mobile_16"), M_Event_ResultWin.singletone.Describe.text);
			M_Event_ResultWin.singletone.Btn_Accept();
			AfterSaveCooldown();
			NewGlobalMap.singletone.ShipPoint.position = TUT.AmeliaTown.transform.position;
			Frames(2);
			Assert.True(TUT.TUT_journal);
			Assert.False(TUT.TUT_journal_enabled);
			Assert.Equal("True", File.ReadAllLines(Save("nw_settings.save"))[76]);
		}
	}
}
