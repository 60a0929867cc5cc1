using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The quest runner's rules on quests a test builds, the host's first quest and legend in the journal, and the encounters, town mail, quest places at sea, the journal's other pages and the factions' standing.</summary>
	public class QuestTests : GameScene
	{
		public QuestTests() : base(true)
		{
			Frames(40, 0.05f);
		}

		static NewEvent Quest(params SCR[] steps)
		{
			NewEvent quest = new GameObject("test quest").AddComponent<NewEvent>();
			quest.ID = "test";
			quest.NAME = "test";
			quest.HAVE_QWEST = true;
			quest.ENABLE.Set(1);
			quest.SCR = steps;
			Events.Singletone.NewEventsList = new[] { quest };
			return quest;
		}

		static void Run(NewEvent quest)
		{
			Events.Singletone.NEW_DisablingEnablingEventsPoint(quest, false, false);
		}

		[Fact]
		public void AnIfThatFailsGoesBackToTheFirstIf()
		{
			NewEvent quest = Quest(
				new SCR { cmd = 1, IF = true, param_int = new[] { 2 } },
				new SCR { cmd = 19, IF = true, param_int = new[] { -2, 100000000 } },
				new SCR { WAIT = true });
			quest.SCR[0].param_int_save.Set(5);
			Run(quest);
			Assert.Equal(0, quest.EXE.Get());
			Assert.Equal(0, quest.SCR[0].param_int_save.Get());
		}

		[Fact]
		public void AWaitAnsweredBackReturns()
		{
			NewEvent quest = Quest(
				new SCR { cmd = 19, IF = true, param_int = new[] { -2, 1 } },
				new SCR { WAIT = true },
				new SCR { WAIT = true });
			Run(quest);
			Assert.Equal(1, quest.EXE.Get());
			ConfigPanel.Piastr.Set(0);
			quest.Answer_BACK = true;
			Run(quest);
			Assert.Equal(0, quest.EXE.Get());
			Assert.False(quest.Answer_BACK);
		}

		[Fact]
		public void ADoThatGivesGoodsGivesThemOnce()
		{
			NewEvent quest = Quest(
				new SCR { cmd = (int)SCRcmd.Add_Object, DO = true, param_int = new[] { -2, 500, 0 } },
				new SCR { WAIT = true },
				new SCR { WAIT = true });
			int before = ConfigPanel.Piastr.Get();
			Run(quest);
			Run(quest);
			Assert.Equal(before + 500, ConfigPanel.Piastr.Get());
			Assert.Equal(1, quest.EXE.Get());
		}

		[Fact]
		public void AFinishedQuestCountsOnce()
		{
			NewEvent quest = Quest(
				new SCR { cmd = (int)SCRcmd.journal_add, DO = true, param_str = new[] { "t" } },
				new SCR { cmd = (int)SCRcmd.journal_add, DO = true, param_str = new[] { "t" } });
			int before = Journal.Stat_Done_Qwests.Get();
			Run(quest);
			Run(quest);
			Assert.Equal(0, quest.ENABLE.Get());
			Assert.Equal(before + 1, Journal.Stat_Done_Qwests.Get());
		}

		[Fact]
		public void TheFirstQuestsTextGivesItsRewardAndTheJournalShowsItsTaskAndTheLegendsDatedEntry()
		{
			NewEvent quest = Events.Singletone.NewEventsList[2];
			NewEvent legend = Events.Singletone.NewEventsList[3];
			quest.SCR[0].param_int_save.Set(48);
			Run(quest);
			Assert.True(M_Event_ResultWin.singletone.MySelf.activeSelf);
			Assert.Equal(3, quest.EXE.Get());
			int before = ConfigPanel.Piastr.Get();
			M_Event_ResultWin.singletone.Btn_Accept();
			Assert.False(M_Event_ResultWin.singletone.MySelf.activeSelf);
			Assert.Equal(before + 100, ConfigPanel.Piastr.Get());
			Assert.Equal(5, quest.EXE.Get());

			legend.SCR[0].param_int_save.Set(48);
			Run(legend);
			Assert.True(M_Event_ResultWin.singletone.MySelf.activeSelf);
			M_Event_ResultWin.singletone.Btn_Accept();
			int date = NewGlobalMap.Year.Get() * 10000 + NewGlobalMap.Month.Get() * 100 + NewGlobalMap.Day.Get();
			Assert.Equal(date, legend.SCR[1].param_journ_save.Get());
			Assert.Equal(2, legend.EXE.Get());

			NEW_UI_aditional.singletne.Call_Journal();
			Assert.True(NEW_UI_aditional.singletne.UI_Journal.activeSelf);
			Assert.True(Journal.singletone.Task_List[0].activeSelf);
			Assert.True(Journal.singletone.Task_List[0].transform.GetChild(0).gameObject.activeSelf);
			Assert.False(Journal.singletone.Task_List[1].activeSelf);
			Journal.singletone.Task_List_Click(0);
			Assert.Contains(H_Localization.GetTextLang("Quest0_task"), Journal.singletone.Task_ev_desc.text);
			Journal.singletone.Legend_refresh();
			Assert.True(Journal.singletone.Legend_List[0].activeSelf);
			Assert.Contains(NewGlobalMap.Year.Get() + ":\n", Journal.singletone.Legend_Describe.text);
		}

		[Fact]
		public void TheJournalShowsTheGoodsTheStandingAQuestGaveAndTheStatistics()
		{
			NewEvent quest = Quest(
				new SCR { cmd = 12, DO = true, param_int = new[] { 3, 600 } },
				new SCR { WAIT = true });
			Run(quest);
			Assert.Equal(600, Fractions.Frac2Player[3].Get());
			Journal.Stat_Kills.Set(7);

			NEW_UI_aditional.singletne.Call_Journal();
			Journal.singletone.Goods_category(0);
			Assert.True(Journal.singletone.Goods.activeSelf);
			Assert.True(Journal.singletone.Goods_Tovars[0].activeSelf);
			Journal.singletone.Status_Refresh();
			Assert.True(Journal.singletone.Status.activeSelf);
			Assert.Equal("+600", Journal.singletone.Status_StatePoints[0].text);
			Assert.Equal(600, Journal.singletone.Status_Progress[0].value);
			Journal.singletone.Statistic_Refresh();
			Assert.True(Journal.singletone.Statistic.activeSelf);
			Assert.Equal("7", Journal.singletone.Statistic_Text[8].text);
		}

		// An encounter of the map: one pirate of faction 3 with sure loot of 50 piastres, its bar counting down 30 s.
		static NewEvent Encounter()
		{
			ShipParams pirate = null;
			for (int i = 0; i < ShipListLoader.SingletoneEnemy.transform.childCount; i++)
				if (ShipListLoader.SingletoneEnemy.transform.GetChild(i).name == "Пират_3")
					pirate = ShipListLoader.SingletoneEnemy.transform.GetChild(i).GetComponent<ShipParams>();
			pirate.Fraction = 3;
			Loot loot = new GameObject("loot").AddComponent<Loot>();
			loot.TowarIndex = new[] { -1 };
			loot.TowarMin = new[] { 50 };
			loot.TowarMax = new[] { 50 };
			loot.TowarChance = new[] { 200 };
			NewEvent encounter = Quest(
				new SCR { cmd = 77, WAIT = true, param_int = new[] { 0, 30, 100, 3 }, param_ship = new[] { pirate }, param_ship_team = new[] { 1 }, param_loot = new[] { loot } },
				new SCR { WAIT = true });
			encounter.HAVE_QWEST = false;
			encounter.NAME = "encounter";
			return encounter;
		}

		// The round shot in the hold that an encounter settled without playing spends.
		static int RoundShot()
		{
			int count = 0;
			foreach (Tovar t in ConfigPanel.Singleton.TowarsList.GetComponentsInChildren<Tovar>(true))
				if (t._Type == AWE_global.SlotType.Canonballs && t._damage_case > 3) count += ConfigPanel.GetTowarCountUNIVERSAL(t._SysIndex);
			return count;
		}

		[Fact]
		public void AnEncounterOnTheMapSlidesInItsBarAndSettlesItselfOrBringsItsFleet()
		{
			TUT.TUT_journal = true;
			TUT.TUT_battle_event = true;
			NewGlobalMap.singletone.ShowMap(true);
			Frames(30, 0.05f);
			NewEvent encounter = Encounter();
			Events.Singletone.NEW_DisablingEnablingEventsPoint(encounter, true, false);
			Events bar = Events.Singletone;
			Assert.True(bar.FightBAR[0].activeSelf);
			Assert.True(bar.FightBAR_auto[0].activeSelf);
			Assert.Equal(H_Localization.GetTextLang("encounter", "encounter"), bar.FightBAR_title[0].text);
			Frames(10, 0.05f);
			Assert.True(bar.FightBAR_rect[0].anchoredPosition.y > -145);

			ConfigPanel.AddTovarUNIVERSAL(System.Array.Find(ConfigPanel.Singleton.TowarsList.GetComponentsInChildren<Tovar>(true), t => t._ID == "AmmoB01")._SysIndex, 100);
			int ammoBefore = RoundShot(), kills = Journal.Stat_Kills.Get(), piastres = ConfigPanel.Piastr.Get(), hull = T_Core.MyShip.case_HP.Get();
			bar.FightBarActAuto(0);
			Assert.Equal(ammoBefore - 300 / 7, RoundShot());
			Assert.Equal(kills + 1, Journal.Stat_Kills.Get());
			Assert.Equal(piastres + 50, ConfigPanel.Piastr.Get());
			Assert.True(T_Core.MyShip.case_HP.Get() < hull);
			Assert.Equal(-AdvCnfg.frac_points, Fractions.Frac2Player[3].Get());
			Events.Singletone.NEW_DisablingEnablingEventsPoint(encounter, true, false);
			Assert.Equal(1, encounter.EXE.Get());
			Frames(30, 0.05f);
			Assert.False(bar.FightBAR[0].activeSelf);

			encounter = Encounter();
			Events.Singletone.NEW_DisablingEnablingEventsPoint(encounter, true, false);
			Assert.True(bar.FightBAR[0].activeSelf);
			bar.FightBarAct(0);
			Frames(30, 0.05f);
			Assert.False(NewGlobalMap.MapShowed);
			Assert.Same(encounter, T_Core.LastSpounedShip.InitedFromHere);
			Assert.True((T_Core.LastSpounedShip.transform.position - T_Core.MyShip.transform.position).magnitude < 30);
		}

		[Fact]
		public void InTownTheMailButtonsAppearAndTheirLettersMoveTheQuestOn()
		{
			NewEvent town = Events.Singletone.NewEventsList[0];
			NewEvent quest = Quest(
				new SCR { cmd = 36, IF = true, param_event = new[] { town } },
				new SCR { cmd = 38, DO = true },
				new SCR { cmd = 37, IF = true, param_int = new[] { 1 }, param_event = new[] { town }, param_bool = new[] { false }, param_str = new[] { "letter" } },
				new SCR { WAIT = true });
			Events.InTown = true;
			Events.Town_Event = town;
			Run(quest);
			Assert.True(ConfigPanel.Singleton.Twn_Btn_MAIL.activeSelf);
			Assert.Equal(0, quest.EXE.Get());
			ConfigPanel.Singleton.Click_Twn_Btn_MAIL();
			Assert.Equal(2, quest.EXE.Get());
			Assert.True(ConfigPanel.Singleton.Twn_Btn_MAIL_TownVisit.activeSelf);
			ConfigPanel.Singleton.Click_Twn_Btn_MAIL_TownVisit();
			Assert.True(quest.SCR[2].param_bool[0]);
			Assert.Equal(3, quest.EXE.Get());
		}

		[Fact]
		public void AQuestPlaceAtSeaMarksItsShipSpawnsMoreNearThePlayerAndWhenTheyAreSunkAndThePlaceVisitedOpensItsGatesAndMovesTheQuestOn()
		{
			NEW_UI_aditional.singletne.Ship_Map_TimeGoStop_nodelegat();
			Frames(30, 0.05f);
			// the place is built by the test here, not loaded by the map (its point on the map lies far away)
			NewEvent quest = Quest(new SCR { cmd = 78, WAIT = true, param_int = new[] { 0, 3 }, param_flo = new[] { -100000f, -100000f, 0f } }, new SCR { WAIT = true });
			ShipParams template = null;
			for (int i = 0; i < ShipListLoader.SingletoneEnemy.transform.childCount; i++)
				if (ShipListLoader.SingletoneEnemy.transform.GetChild(i).name == "Пират_5")
					template = ShipListLoader.SingletoneEnemy.transform.GetChild(i).GetComponent<ShipParams>();
			GameObject place = new GameObject("place");
			place.transform.position = T_Core.MyShip.transform.position + new Vector3(10, 0, 0);
			Ship guard = T_Core.MySelf.InitShipAsPlayer(template, -1, 0, place.transform.position.x, place.transform.position.z - 20, 0, false, true, 0f, false, false);
			guard.transform.SetParent(place.transform, true);
			new GameObject("StarsTarget(Clone)").transform.SetParent(place.transform, false);
			Gates gates = new GameObject("gates").AddComponent<Gates>();
			gates.transform.SetParent(place.transform, false);
			ShipSpoun spawn = new GameObject("spawn").AddComponent<ShipSpoun>();
			spawn.ShipID = "Пират_3";
			spawn.transform.SetParent(place.transform, false);
			spawn.transform.localPosition = new Vector3(0, 0, 20);
			MicroEvent micro = place.AddComponent<MicroEvent>();
			micro.MyEvent = quest;
			micro.MyCMDindex = 0;
			Frames(30, 0.05f);

			Assert.True(guard.IsQwest);
			Assert.True(guard.MyMarker.gameObject.activeSelf);
			Assert.True(spawn.AlreadySpouned);
			Ship pirate = T_Core.LastSpounedShip;
			Assert.Equal(new[] { guard, pirate }, micro.ReqToKill);
			Assert.True(pirate.IsQwest);
			Assert.True((pirate.transform.position - spawn.transform.position).magnitude < 1);
			Assert.True(MicroEvent.ANY_MICRO_EVENT);
			Assert.False(gates.Opened);

			guard.DEFEATED = true;
			pirate.DEFEATED = true;
			NewControlling.EnemyInAGR = null;
			Frames(30, 0.05f);
			Assert.False(gates.Opened);
			Assert.True(System.Array.Exists(new[] { 1, 2, 3, 4 }, n => Events.Singletone.StarsTransfor.GetChild(n).gameObject.activeSelf));
			T_Core.MyShip.transform.position = place.transform.position;
			Frames(30, 0.05f);
			Assert.True(gates.Opened);
			Assert.False(MicroEvent.ANY_MICRO_EVENT);
			Assert.Equal(1, quest.EXE.Get());
		}
	}
}
