using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class SavingTests : GameScene
	{
		public SavingTests() : base(true)
		{
		}

		static NewEvent Quest()
		{
			NewEvent quest = new GameObject("quest").AddComponent<NewEvent>();
			// One step with a saved count and one flag, the only event in the list.
			quest.SCR = new[] { new SCR { param_int_save = new int_z(0, ""), param_bool = new bool[1] } };
			Events.Singletone.NewEventsList = new[] { quest };
			return quest;
		}

		public class FirstRun : GameScene
		{
			[Fact]
			public void CreatesTheSavesFromTheStarterSavesAndLoadsThem()
			{
				Frames(1);
				// The settings and the eight save files the first run must create.
				foreach (string file in new[] { "nw_settings", "nw_save0", "nw_save2", "nw_save10", "nw_save11", "nw_save12", "nw_save01", "nw_save20", "nw_save21" })
					Assert.True(File.Exists(Save(file + ".save")), file);
				Assert.Equal(1000, ConfigPanel.Piastr.Get());
				Assert.Equal(1700, NewGlobalMap.Year.Get());
				Assert.NotEqual(-1, H_Localization.LANG);
				Assert.NotNull(T_Core.MyShip);
			}
		}

		[Fact]
		public void ASaveThenALoadGiveBackMoneyGoodsSkillDateAndQuest()
		{
			Frames(1);
			NewEvent quest = Quest();
			// A save inside the cooldown of the last one writes nothing, so the test waits the
			// cooldown out first.
			AfterSaveCooldown();
			ConfigPanel.Gold.Set(77);
			ConfigPanel.AddTovarUNIVERSAL(TowarListLoad.Rum._SysIndex, 5);
			int rum = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.Rum._SysIndex);
			Skills.SailSpeed.Set(3);
			NewGlobalMap.Day.Set(9);
			quest.EXE.Set(2);
			quest.SCR[0].param_int_save.Set(42);
			H_Core.GLOBAL_SAVE(true, true, true, true);

			ConfigPanel.Gold.Set(0);
			// All the rum counted is taken off, so the load must bring back the whole count.
			ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.Rum._SysIndex, rum);
			Skills.SailSpeed.Set(0);
			NewGlobalMap.Day.Set(1);
			quest.EXE.Set(0);
			quest.SCR[0].param_int_save.Set(0);
			H_Core.GLOBAL_LOAD(true, true, false, true);

			Assert.Equal(77, ConfigPanel.Gold.Get());
			Assert.Equal("77", ConfigPanel.Singleton.GoldOutput.text);
			Assert.Equal(rum, ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.Rum._SysIndex));
			Assert.Equal(3, Skills.SailSpeed.Get());
			Assert.Equal(9, NewGlobalMap.Day.Get());
			Assert.Equal(2, quest.EXE.Get());
			Assert.Equal(42, quest.SCR[0].param_int_save.Get());
		}

		[Fact]
		public void LeavingTheGameSavesWhatCameSinceTheLastSave()
		{
			AtSea();
			int piastres = ConfigPanel.Piastr.Get();
			Hold(KeyCode.P, 1);
			AfterSaveCooldown();
			Host.Program.Run("quit");
			ConfigPanel.Piastr.Set(0);
			H_Core.GLOBAL_LOAD(false, true, false, false);
			// After quitting, the save holds piastres 10000 above their count before the P key.
			Assert.Equal(piastres + 10000, ConfigPanel.Piastr.Get());
		}

		[Fact]
		public void ASaveShowsTheLoaderForASecondAndASaveWithinItWritesNothing()
		{
			Frames(1);
			AfterSaveCooldown();
			H_Core.GLOBAL_SAVE(false, true, false, false);
			Assert.True(H_InterfacePresetup.singletone.Loader.activeSelf);
			ConfigPanel.Gold.Set(55);
			// This save falls within the cooldown of the first and writes nothing, so the 55 gold
			// is not loaded back.
			H_Core.GLOBAL_SAVE(false, true, false, false);
			H_Core.GLOBAL_LOAD(false, true, false, false);
			Assert.NotEqual(55, ConfigPanel.Gold.Get());
			AfterSaveCooldown();
			Assert.False(H_InterfacePresetup.singletone.Loader.activeSelf);
		}

		[Fact]
		public void ANewGameWipesProgressAndGivesTheStartingGoods()
		{
			Frames(1);
			NewEvent quest = Quest();
			quest.StartEnablingByDefault = true;
			quest.EXE.Set(3);
			Journal.Stat_Kills.Set(12);
			Skills.AbordDmg.Set(4);
			ConfigPanel.Piastr.Set(5);
			// A cleared fog cell, which a new game must cover again.
			NewGlobalMap.FogOfWar[7].color = new Color(1, 1, 1, 0);

			H_Core.STARTER_CHEAT();

			Assert.Equal(0, Journal.Stat_Kills.Get());
			Assert.Equal(0, Skills.AbordDmg.Get());
			Assert.Equal(AdvCnfg.Starter_PIA, ConfigPanel.Piastr.Get());
			Assert.Equal(AdvCnfg.Starter_YEAR, NewGlobalMap.Year.Get());
			Assert.Equal(10, ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.Rum._SysIndex));
			Assert.Equal(0, quest.EXE.Get());
			Assert.Equal(1, quest.ENABLE.Get());
			Assert.Equal(1f, NewGlobalMap.FogOfWar[7].color.a);
		}

		[Fact]
		public void SlowMotionAndPauseChangeTheTimeScale()
		{
			Frames(40, 0.05f);
			H_Core.SetSlowMo(0.5f);
			Frames(30, 0.05f);
			Assert.Equal(0.5f, Time.timeScale, 3);
			H_Core.Pause = true;
			Frames(30, 0.05f);
			// Pause sets the time scale to 0.0001, not 0.
			Assert.Equal(0.0001f, Time.timeScale, 4);
			H_Core.Pause = false;
		}

		[Fact]
		public void AnEmptyMapSaveStartsAtTheMapsStartUnderFullFog()
		{
			Frames(1);
			// An empty map save file.
			File.WriteAllText(Save("nw_save10.save"), "");
			NewGlobalMap.FogOfWar[3].color = new Color(1, 1, 1, 0);
			H_Core.GLOBAL_LOAD(false, false, true, false);
			Assert.Equal(-0.1086863f, NewGlobalMap.singletone.ShipPointVirtual.x, 5);
			Assert.Equal(1f, NewGlobalMap.FogOfWar[3].color.a);
		}
	}
}
