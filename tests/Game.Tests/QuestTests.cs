/*
 * Checks the quest runner on small quests built per test and on the host's own quests, read by
 * position in Events.Singletone.NewEventsList: the first quest and legend at 2 and 3, the letter
 * at 4, the wreck at 5 and the pirates' encounter at 6. Quest replaces the whole list with the
 * test's quest, and Run gives it one pass, so repeated Run calls show what a step does when
 * reached again. The later tests sail into a town or quest place and go through the result window,
 * mail buttons, journal pages and shop.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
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
			// Replacing the whole list leaves only this quest to run, and the host's events are no
			// longer at their indexes.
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
			// The first IF starts with a saved count of 5; the second IF fails, so the quest
			// returns to step 0 and the first IF's count is reset to 0.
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
			// The IF passes and the quest stops at the first WAIT, EXE 1; with Answer_BACK set the
			// next pass returns to step 0 and clears the flag.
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
			// The second pass stops again at the WAIT, so the DO step's 500 piastres are given
			// once.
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
			// Once all steps ran the quest is disabled, so the second run adds nothing and the
			// done count rises by one.
			Run(quest);
			Assert.Equal(0, quest.ENABLE.Get());
			Assert.Equal(before + 1, Journal.Stat_Done_Qwests.Get());
		}

		[Fact]
		public void AFleetOfAFactionSettledByItselfCountsItsSunkShipsForAQuestThatWaits()
		{
			NewEvent hunt = Quest(new SCR { WAIT = true }, new SCR { cmd = 29, IF = true, param_int = new[] { -1, 9 } });
			NewEvent encounter = new GameObject("encounter").AddComponent<NewEvent>();
			encounter.NAME = "Encounter0";
			encounter.ENABLE.Set(1);
			encounter.SCR = new[] { new SCR { cmd = 77, WAIT = true, param_int = new[] { 0, 30, 100, 100 } } };
			Events.Singletone.NewEventsList = new[] { hunt, encounter };
			Events.Singletone.NEW_DisablingEnablingEventsPoint(encounter);
			int kills = Journal.Stat_Kills.Get();
			// The auto-battle adds its sunk ships to Stat_Kills and the same number to the hunt's
			// counter at step 1.
			Events.Singletone.FightBarActAuto(0);
			Assert.True(Journal.Stat_Kills.Get() > kills);
			Assert.Equal(Journal.Stat_Kills.Get() - kills, hunt.SCR[1].param_int_save.Get());
		}

		[Fact]
		public void TheFirstQuestsTextGivesItsRewardAndTheJournalShowsItsTaskAndTheLegendsDatedEntry()
		{
			NewEvent quest = Events.Singletone.NewEventsList[2];
			NewEvent legend = Events.Singletone.NewEventsList[3];
			// With the first step's saved value at 48 the run stops at EXE 3 with the result
			// window open; accepting pays 100 and moves on to EXE 5.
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
			// The date is year × 10000 + month × 100 + day: day 7 of month 4 in year 1700 gives
			// 17000407.
			int date = NewGlobalMap.Year.Get() * 10000 + NewGlobalMap.Month.Get() * 100 + NewGlobalMap.Day.Get();
			Assert.Equal(date, legend.SCR[1].param_journ_save.Get());
			Assert.Equal(2, legend.EXE.Get());

			NEW_UI_aditional.singletne.Call_Journal();
			Assert.True(NEW_UI_aditional.singletne.UI_Journal.activeSelf);
			Assert.True(Journal.singletone.Task_List[0].activeSelf);
			Assert.True(Journal.singletone.Task_List[0].transform.GetChild(0).gameObject.activeSelf);
			Assert.False(Journal.singletone.Task_List[3].activeSelf);
			Journal.singletone.Task_List_Click(0);
			Assert.Contains(H_Localization.GetTextLang("Quest0_task"), Journal.singletone.Task_ev_desc.text);
			Journal.singletone.Legend_refresh();
			Assert.True(Journal.singletone.Legend_List[0].activeSelf);
			Assert.Contains(NewGlobalMap.Year.Get() + ":\n", Journal.singletone.Legend_Describe.text);
		}

		// The ship sails into Janetta, the town that the letter is sent to.
		static void EnterJanetta()
		{
			Frames(40, 0.05f);
			// Finds Janetta by ID rather than by index and enters it from cell 55,31.
			SailAndEnter(Array.Find(Events.Singletone.NewEventsList, e => e.ID == "Janetta").SCR[0].visualComponent, Cell(55, 31));
		}

		[Fact]
		public void InTheTownItsLettersWaitAtTheMailAndReadMoveTheLetterQuestToItsReward()
		{
			ConfigPanel panel = ConfigPanel.Singleton;
			NewEvent letter = Events.Singletone.NewEventsList[4];
			Assert.False(panel.Twn_Btn_MAIL.activeSelf);
			EnterJanetta();
			Assert.True(panel.Twn_Btn_MAIL.activeSelf);
			Assert.False(panel.Twn_Btn_MAIL_TownVisit.activeSelf);
			panel.Click_Twn_Btn_MAIL();
			// Reading the mail hides its button and shows Quest1_text; accepting shows the
			// town-visit button, whose click pays 200 and disables the letter.
			Assert.False(panel.Twn_Btn_MAIL.activeSelf);
			Assert.Equal(H_Localization.GetTextLang("Quest1_text"), M_Event_ResultWin.singletone.Describe.text);
			M_Event_ResultWin.singletone.Btn_Accept();
			Assert.True(panel.Twn_Btn_MAIL_TownVisit.activeSelf);
			int piastres = ConfigPanel.Piastr.Get();
			panel.Click_Twn_Btn_MAIL_TownVisit();
			Assert.False(panel.Twn_Btn_MAIL_TownVisit.activeSelf);
			Assert.Equal(piastres + 200, ConfigPanel.Piastr.Get());
			Assert.Equal(0, letter.ENABLE.Get());
		}

		[Fact]
		public void TheJournalShowsTheGoodsOfTheTownsVisitedAndTheStandingTheLetterGave()
		{
			NEW_UI_aditional.singletne.Call_Journal();
			Journal.singletone.Goods_category(2);
			Assert.False(Journal.singletone.Goods_Tovars[0].activeSelf);
			Journal.singletone.Close_Journal();

			EnterJanetta();
			ConfigPanel.Singleton.Click_Twn_Btn_MAIL();
			M_Event_ResultWin.singletone.Btn_Accept();
			// The letter sets the standing of the faction at index 3 to 100, shown as +100 with a
			// full bar.
			Assert.Equal(100, Fractions.Frac2Player[3].Get());

			NEW_UI_aditional.singletne.Call_Journal();
			Journal.singletone.Goods_category(2);
			Assert.Equal(H_Localization.GetTextLang("Rum"), Journal.singletone.Goods_Tovars[0].transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text);
			Journal.singletone.Goods_category(0);
			Assert.True(Journal.singletone.Goods_Tovars[0].activeSelf);
			Journal.singletone.Status_Refresh();
			Assert.Equal("+100", Journal.singletone.Status_StatePoints[0].text);
			Assert.Equal(100, Journal.singletone.Status_Progress[0].value);

			// a good sold in both towns visited names both
			Journal.singletone.Close_Journal();
			ConfigPanel.Singleton.Call_Exit();
			Frames(40, 0.05f);
			// Leaves the town, waits for the map and enters Town0 from 74,29, so rum is on sale in
			// both towns visited.
			SailAndEnter(Events.Singletone.NewEventsList[0].SCR[0].visualComponent, Cell(74, 29));
			NEW_UI_aditional.singletne.Call_Journal();
			Journal.singletone.Goods_category(2);
			Journal.singletone.Goods_Show_Descr(0);
			Assert.Equal(H_Localization.GetTextLang("YouCanBuyHere") + "\n\nTown0\nJanetta\n", ConfigPanel.Singleton.Describe.text);
		}

		// The round shot in the hold that an encounter settled without playing spends.
		static int RoundShot()
		{
			int count = 0;
			foreach (Tovar t in ConfigPanel.Singleton.TowarsList.GetComponentsInChildren<Tovar>(true))
				if (t._Type == AWE_global.SlotType.Canonballs && t._damage_case > 3) count += ConfigPanel.GetTowarCountUNIVERSAL(t._SysIndex);
			return count;
		}

		// The wreck at sea: the ship sails on the map to its point and enters it, sinks its guard (the K cheat) and taps the sea in its circle;
		// then the map, where the pirates' encounter meets it with its bar, to settle it by itself (the auto-battle) or to bring its fleet.
		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void TheWrecksGatesOpenWhenItsGuardIsSunkAndTheShipInItsCircleAndThenThePiratesMeetTheShipOnTheMap(bool auto)
		{
			NewEvent wreck = Events.Singletone.NewEventsList[5], encounter = Events.Singletone.NewEventsList[6];
			SailAndEnter(wreck.SCR[2].visualComponent, Cell(66, 40));
			Assert.False(NewGlobalMap.MapShowed);
			GameObject place = wreck.SCR[2].microLocation;
			Gates gates = place.GetComponentInChildren<Gates>();
			Ship guard = NewControlling.EnemyInVISION;
			Assert.True(guard.IsQwest);
			Assert.True(MicroEvent.ANY_MICRO_EVENT);
			// Holds K for 10 frames at a time, at most ten times, until the guard is sunk.
			for (int i = 0; i < 10 && !guard.DEFEATED; i++) Hold(KeyCode.K, 10);
			Assert.True(guard.DEFEATED);
			Assert.False(gates.Opened);
			Tap(OnScreen(place.transform.position));
			// Waits up to thirty blocks of 20 frames for the ship to reach the tapped point and
			// the gates to open.
			for (int i = 0; i < 30 && !gates.Opened; i++) Frames(20, 0.05f);
			Assert.True(gates.Opened);
			Assert.False(MicroEvent.ANY_MICRO_EVENT);
			Assert.Equal(H_Localization.GetTextLang("Quest2_done"), M_Event_ResultWin.singletone.Describe.text);
			int piastres = ConfigPanel.Piastr.Get(), gold = ConfigPanel.Gold.Get(), rum = Count("Rum");
			M_Event_ResultWin.singletone.Btn_Accept();
			Assert.Equal(piastres + 300, ConfigPanel.Piastr.Get());
			Assert.Equal(gold + 50, ConfigPanel.Gold.Get());
			// the gold buys the cheapest special offer: its rewards in the hold, and the window of what was bought shows them
			UnityEngine.Object.FindObjectOfType<Monetiz>().Act_Monetiz_BTN(0);
			Assert.Equal(gold, ConfigPanel.Gold.Get());
			Assert.Equal(rum + 10, Count("Rum"));
			// The offer spends the 50 gold from the wreck and adds 500 piastres and 10 rum, so the
			// piastres end 300 + 500 = 800 above the count taken before accepting.
			Assert.Equal(piastres + 800, ConfigPanel.Piastr.Get());
			Image[] slots = Monetiz_Bought.singletone.TowImage;
			Assert.True(NEW_UI_aditional.singletne.UI_monetization_bougth.activeSelf);
			Assert.Equal(Monetiz_Bought.singletone.PiastrIcon, slots[0].transform.GetChild(1).GetComponent<Image>().sprite);
			Assert.Equal("+500", slots[0].transform.GetChild(0).GetComponent<Text>().text);
			Assert.Equal(ConfigPanel.GetIconTovar(Item("Rum")), slots[1].transform.GetChild(1).GetComponent<Image>().sprite);
			Assert.Equal("+10", slots[1].transform.GetChild(0).GetComponent<Text>().text);
			// The offer has two rewards, so the third slot stays hidden.
			Assert.False(slots[2].gameObject.activeSelf);
			Assert.Equal(0, wreck.ENABLE.Get());
			Assert.Equal(1, encounter.ENABLE.Get());

			NewGlobalMap.singletone.ShowMap(true);
			Frames(40, 0.05f);
			Events bar = Events.Singletone;
			Tap(OnScreen(Cell(56, 29)));
			// Waits up to ten blocks of 20 frames for the encounter's bar after the tap at 56,29.
			for (int i = 0; i < 10 && !bar.FightBAR[0].activeSelf; i++) Frames(20, 0.05f);
			Assert.True(bar.FightBAR[0].activeSelf);
			Assert.True(bar.FightBAR_auto[0].activeSelf);
			Assert.Equal(H_Localization.GetTextLang("Encounter0"), bar.FightBAR_title[0].text);
			Frames(10, 0.05f);
			// The bar slides in over the next frames; once above -145 it is in view.
			Assert.True(bar.FightBAR_rect[0].anchoredPosition.y > -145);
			if (auto)
			{
				// a quest that waits, and then counts the sunk ships of any faction
				NewEvent hunt = new GameObject("hunt").AddComponent<NewEvent>();
				hunt.ENABLE.Set(1);
				hunt.SCR = new[] { new SCR { WAIT = true }, new SCR { cmd = 29, IF = true, param_int = new[] { -1, 2 } } };
				// Appends the hunt at the end, so the host's events keep their indexes.
				bar.NewEventsList = [.. bar.NewEventsList, hunt];
				int ammo = RoundShot(), kills = Journal.Stat_Kills.Get(), hull = T_Core.MyShip.case_HP.Get();
				bar.FightBarActAuto(0);
				// Integer division: 300 / 7 is 42, the round shot the auto-battle spends.
				Assert.Equal(ammo - 300 / 7, RoundShot());
				Assert.Equal(kills + 1, Journal.Stat_Kills.Get());
				Assert.Equal(1, hunt.SCR[1].param_int_save.Get());
				Assert.True(T_Core.MyShip.case_HP.Get() < hull);
				// Sailing back to 66,29 takes the ship away from the encounter, which closes the
				// bar and disables it.
				Tap(OnScreen(Cell(66, 29)));
				Frames(60, 0.05f);
				Assert.False(bar.FightBAR[0].activeSelf);
				Assert.Equal(0, encounter.ENABLE.Get());
			}
			else
			{
				bar.FightBarAct(0);
				Frames(30, 0.05f);
				Assert.False(NewGlobalMap.MapShowed);
				Assert.Same(encounter, T_Core.LastSpounedShip.InitedFromHere);
				// Without the auto-battle the encounter's fleet is spawned off the map within 30
				// units of the ship.
				Assert.True((T_Core.LastSpounedShip.transform.position - T_Core.MyShip.transform.position).magnitude < 30);
			}
		}
	}
}
