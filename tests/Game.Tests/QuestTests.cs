using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The quest runner's rules on quests a test builds, and the host's first quest and legend in the journal.</summary>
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
			Assert.Contains("Quest0_task", Journal.singletone.Task_ev_desc.text);
			Journal.singletone.Legend_refresh();
			Assert.True(Journal.singletone.Legend_List[0].activeSelf);
			Assert.Contains(NewGlobalMap.Year.Get() + ":\n", Journal.singletone.Legend_Describe.text);
		}
	}
}
