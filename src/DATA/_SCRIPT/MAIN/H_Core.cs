/*
 * Holds the game's global static state and moves it between memory and plain-text save files under
 * Application.persistentDataPath, one value per line. Awake gives the shared counters their
 * starting values. Start creates or copies the save files through PROCREATE_FILES and then reads
 * them with GLOBAL_LOAD, and OnApplicationPause writes everything back with GLOBAL_SAVE.
 * GLOBAL_SAVE and GLOBAL_LOAD must visit the same values in the same order, because a file is read
 * back only by line position. STRICT_LOAD wraps a partial reload and a scene cleanup in a delegate
 * handed to the black-screen transition. LateUpdate keeps the clamped real-time step TF, the save
 * cooldown, the eased time scale and the gameplay clock.
 */
using UnityEngine;

public class H_Core : MonoBehaviour
{
	public delegate void H_delegate();
	
	/// <summary>
	/// Set by PROCREATE_FILES when the save files were just built from starter assets. At the end
	/// of GLOBAL_LOAD it moves the map ship to 0.13, 0.13 if the map part was loaded, removes all
	/// XP point goods, and is then cleared.
	/// </summary>
	public static bool decreaseXPonStart=false;
	
	/// <summary>
	/// False by default and after PROCREATE_FILES builds fresh files from starter assets; in that
	/// state GLOBAL_LOAD ends with a full GLOBAL_SAVE unless the tutorial is on. The branches that
	/// find or copy existing files set it to true.
	/// </summary>
	public static bool HaveSaves = false;
	/// <summary>
	/// Hull and sail hit points for ten ship slots; GLOBAL_LOAD copies the entry at the player
	/// ship's CaseIndex onto the ship. Awake and STARTER_CHEAT fill each slot with 10000, and the
	/// save file holds the two arrays interleaved, hull then sail for each slot.
	/// </summary>
	public static int_z[] ARR_case_HP = new int_z[10];
	public static int_z[] ARR_parus_HP = new int_z[10];
	
	
	/// <summary>
	/// Every float read from a save file first has rep_it replaced by rep_on before float.Parse, so
	/// a line written with the other decimal mark still parses under the current culture. The
	/// defaults suit a culture whose decimal mark is a dot.
	/// </summary>
	public static char rep_it = ',';
	public static char rep_on = '.';
	/// <summary>
	/// Probes the current culture with float.TryParse, which also accepts thousands separators.
	/// Under a dot-decimal culture "12.2455" gives 12.2455 (below 13) and "12,2456" gives 122456,
	/// so commas get turned into dots. Under a comma-decimal culture the first gives 122455 and the
	/// second 12.2456, so dots get turned into commas. If neither probe lands below 13, the
	/// previous pair stays.
	/// </summary>
	public static void GetReplaceChar() { // --- формат строк
		string t = "12.2455";
		string k = "12,2456";
		float val;
		if(float.TryParse(t, out val)) { if(val < 13) { rep_it = ','; rep_on = '.'; } }
		if(float.TryParse(k, out val)) { if(val < 13) { rep_it = '.'; rep_on = ','; } }
		Debug.Log("replace " + rep_it + " on " + rep_on);
	}
	
	
	private static string defPathForSaves = "/default";
	public static bool DEV_MODE = false;
	public static bool CHEATS = true;
	public static bool isTutorEnabled = true;
	public static bool PC_AS_IOS = true;
	
	public static bool I_AM_WELROVAN = false;
	public static bool ENABLED_GOLD = false;
	
	public static bool Main_Gameplay = false;
	public static bool WasHack = true;
	
	/// <summary>
	/// While true, LateUpdate eases the engine time scale toward 0.0001 and the gameplay clock
	/// stops counting.
	/// </summary>
	public static bool Pause = false;
	/// <summary>
	/// Real seconds between LateUpdate calls, clamped to 0.001..0.05. The 0.017 start value, and
	/// the 0.016 that Start sets, only serve until the first LateUpdate measures a frame.
	/// </summary>
	public static float TF = 0.017F;
	private static float PrevTime = 0;
	
	/// <summary>
	/// The scale actually written to Time.timeScale. LateUpdate eases it through H_math.FadeTF at
	/// rate 1, toward UserSlowMo or toward 0.0001 while paused; UserSlowMo is only the requested
	/// target.
	/// </summary>
	public static float SystemSlowMo = 1;
	public static float UserSlowMo = 1;
	
	
	/// <summary>
	/// Starts with an empty handler, so SetSlowMo can raise it without a null check.
	/// </summary>
	public static event System.Action UserSlowMoChanged = delegate() { };
	
	/// <summary>
	/// Saved total plus the part of this session not yet saved. With 100 s loaded, a session
	/// counter of 30 and the last save taken at 10, it returns 100 + 30 - 10 = 120.
	/// </summary>
	public static float MainGameplayTime {
		get {
			return mainGameplayTimeInSave + mainGameplayTimeSession - mainGameplayTimeSessionLastSaved;
		}
	}
	
	/// <summary>
	/// Total written by the last GLOBAL_SAVE or read by GLOBAL_LOAD.
	/// mainGameplayTimeSessionLastSaved is the session counter at that save, and
	/// mainGameplayTimeSession is the unscaled seconds LateUpdate has counted during gameplay in
	/// this run.
	/// </summary>
	private static float mainGameplayTimeInSave;
	private static float mainGameplayTimeSessionLastSaved;
	private static float mainGameplayTimeSession;
	
	/// <summary>
	/// Only records the requested scale and notifies listeners. LateUpdate does the gradual change,
	/// so Time.timeScale reaches the target over several frames rather than at once.
	/// </summary>
	public static void SetSlowMo(float TargetTimeScale)
	{
		tempSounds = FindObjectsOfType(typeof (AudioSource)) as AudioSource[];
		
		UserSlowMo = TargetTimeScale;
		UserSlowMoChanged();
	}
	
	/// <summary>
	/// Instance counterpart of SetSlowMo with the same effect on UserSlowMo and the event, without
	/// the AudioSource search.
	/// </summary>
	public void SetSlowMo_nonstatc(float TargetTimeScale)
	{
		UserSlowMo = TargetTimeScale;
		UserSlowMoChanged();
	}
	
	
	
	
	/// <summary>
	/// Puts the shared state back to new-game values without touching any file. It empties the
	/// slots and the inventory, fills hull and sails, adds the starting goods, takes money and date
	/// from AdvCnfg, zeroes stats and skills, resets quests and fully covers the fog.
	/// </summary>
	public static void STARTER_CHEAT()
	{
		H_Menu.WasAskTutor=false;
		H_Menu.WasAskDifficulty=false;
		// очищаем всё там, где всё видно из игры
		
		for(int a=0; a<ConfigPanel.Singleton.AllSlots_eqindx.Length; a++) { 
			// -1 marks an empty equipment slot, the same value Awake uses.
			ConfigPanel.Singleton.AllSlots_eqindx[a].Set(-1);
		}
		
		// Replaces each achievement counter with a fresh zero-valued int_z rather than calling Set
		// on it.
		for(int a=0; a<H_Achieves.AchValue.Length; a++) { H_Achieves.AchValue[a] = new int_z(0,string.Empty); }
		
		for(int a=0; a<ConfigPanel.Unvrs_item_Count.Length; a++) { 
			ConfigPanel.Unvrs_item_Count[a].Set(0); 
			ConfigPanel.Unvrs_item_Towar[a].Set(0); 
			ConfigPanel.Unvrs_item_Where[a].Set(0); 
		}
		
		for(int a=0; a<ARR_case_HP.Length; a++) { 
			ARR_case_HP[a].Set(10000); 
			ARR_parus_HP[a].Set(10000); 
		}
		
		
		// StartType and StartCount are indexed together, so StartCount needs at least as many
		// entries as StartType.
		if(TowarStartSetup_Load.singletone.StartType.Length>0) { 
			for(int a=0; a<TowarStartSetup_Load.singletone.StartType.Length; a++) { 
				ConfigPanel.AddTovarUNIVERSAL(
					TowarStartSetup_Load.singletone.StartType[a], 
					TowarStartSetup_Load.singletone.StartCount[a],
					0,
					true,
					false
				);
			}
		}
		
		// -1 makes the next GLOBAL_LOAD that reaches its apply step pick a language from the
		// system language.
		H_Localization.LANG = -1;
		H_profile.singletone.PlayName.text="-";
		
		ConfigPanel.Gold.Set(AdvCnfg.Starter_GOL);
		ConfigPanel.Piastr.Set(AdvCnfg.Starter_PIA);
		
		NewGlobalMap.Year.Set(AdvCnfg.Starter_YEAR);
		NewGlobalMap.Month.Set(AdvCnfg.Starter_MNTH);
		NewGlobalMap.Day.Set(AdvCnfg.Starter_DAY);
		ConfigPanel.Deposite.Set(0);
		
		// обнуляем всю статистику
		Journal.HAWK_far_shoot.Set(0);
		Journal.RAM_hits.Set(0);
		Journal.SPIDER_knipp_canonb.Set(0);
		Journal.SNAKE_pois_canonb.Set(0);
		
		Journal.Stat_Distance_Passed.Set(0);
		Journal.Stat_Done_Qwests.Set(0);
		Journal.Stat_Done_Legends.Set(0);
		
		Journal.Stat_SummarGold.Set(0);
		Journal.Stat_SummarTrade.Set(0);
		
		Journal.Stat_Canonballs.Set(0);
		Journal.Stat_CanonballsMiss.Set(0);
		
		Journal.Stat_Kills.Set(0);
		Journal.Stat_Lose.Set(0);
		Journal.Stat_Abordaged.Set(0);
		Journal.Stat_Abordaged_fail.Set(0);
		Journal.Stat_Escape.Set(0);
		Journal.Stat_Kills_Towers.Set(0);
		Journal.Stat_Kills_Monstr.Set(0);
				
		Skills.RepairVal.Set(0);
		Skills.RepairLim.Set(0);
		Skills.HealChnc.Set(0);
		Skills.HealAuto.Set(0);
		Skills.ShootDstn.Set(0);
		Skills.ShootPrec.Set(0);
		Skills.ArtefEnerg.Set(0);
		Skills.ArtefPower.Set(0);
		Skills.SailManeur.Set(0);
		Skills.SailSpeed.Set(0);
		Skills.AbordDef.Set(0);
		Skills.AbordDmg.Set(0);
		
		
		// Relations with the nine factions get random values. Random.Range with int arguments
		// excludes the upper bound, so each value lies in -50..49.
		for(int it=0; it<9; it++) { Fractions.Frac2Player[it].Set(UnityEngine.Random.Range(-50,50)); }
		
		
		// запихиваем данные квестов
		foreach(NewEvent I in Events.Singletone.NewEventsList)
		{
			I.EXE.Set(0);
			// Each quest's enabled state returns to its StartEnablingByDefault setting.
			if(I.StartEnablingByDefault) { I.ENABLE.Set(1); }
			else { I.ENABLE.Set(0); }
			I.DaysTo_Block.Set(0);
			I.DaysTo_Unblock.Set(0);
			I.NewQwestInJournal=false;
			
			for(int i=0; i<I.SCR.Length; i++) {
				// Integer step parameters go back to their BasicPriceSave value and journal
				// counters go back to zero; steps without them are skipped.
				if(I.SCR[i].param_int_save!=null) { I.SCR[i].param_int_save.Set(I.SCR[i].BasicPriceSave); }
				if(I.SCR[i].param_journ_save!=null) { I.SCR[i].param_journ_save.Set(0); }
				
				if(I.SCR[i].param_bool.Length>0) {
					for(int b=0; b<I.SCR[i].param_bool.Length; b++) {
						// Boolean parameters are cleared for every step except those whose cmd is
						// 41 or 42, which keep their current values.
						if(I.SCR[i].cmd!=41 && I.SCR[i].cmd!=42) { I.SCR[i].param_bool[b]=false; }
					}
				}
			}
		}
		
		
		// The fog is a 32 by 16 grid stored row by row in 512 cells. Setting alpha to 1 covers
		// each cell fully and leaves its colour as it was.
		int cell=0;
		for(int by=0; by<16; by++) {
			for(int bx=0; bx<32; bx++)
			{
				Color TMP_COL = NewGlobalMap.FogOfWar[cell].color;
				TMP_COL.a=1;
				NewGlobalMap.FogOfWar[cell].color = TMP_COL;
				cell++;
			}
		}
	}
	
	/// <summary>
	/// Each flag writes one file: settings, base progress, current map or quests. A call made
	/// during the one-second cooldown is dropped whole, whatever flags it carries. While
	/// TUT.TUT_enabled is set only the settings part runs. WriteLine formats floats with the
	/// current culture, and GLOBAL_LOAD undoes that with rep_it and rep_on.
	/// </summary>
	public static void GLOBAL_SAVE(bool save_settings = true, bool save_base = true, bool save_map = true, bool save_quests = true)
	{
		if(save_culldown_1sec>0) { return; }
		
		// LateUpdate counts the cooldown down by TF, the real-time step, so it lasts about one
		// real second even when the game is slowed or paused. The Loader indicator stays visible
		// until it reaches zero.
		save_culldown_1sec = 1;
		H_InterfacePresetup.singletone.Loader.SetActive(true);

		if(save_settings)
		{
			// The order of these lines is the file format. GLOBAL_LOAD reads the same values in
			// the same sequence, so adding, removing or moving a line needs the same change there.
			System.IO.StreamWriter file_CANCLE = System.IO.File.CreateText (Application.persistentDataPath + "/nw_settings.save");
			file_CANCLE.WriteLine(H_profile.singletone.PlayName.text);
			file_CANCLE.WriteLine(H_Localization.LANG);
			file_CANCLE.WriteLine(H_Settings.singletone.Cam.value);
			file_CANCLE.WriteLine(H_Settings.singletone.CamCinemat.value);
			file_CANCLE.WriteLine(H_Settings.singletone.LockCursorInWindow.isOn);
			file_CANCLE.WriteLine(H_Settings.singletone.MapSpd.value);
			file_CANCLE.WriteLine(H_Settings.VolumeMus);
			file_CANCLE.WriteLine(H_Settings.VolumeSnd);
			// Autoshoot and ClickToSwim are stored inverted, and GLOBAL_LOAD inverts them again on
			// reading, so the toggle states survive the round trip.
			file_CANCLE.WriteLine(!H_Settings.singletone.Autoshoot.isOn);
			file_CANCLE.WriteLine(H_Settings.singletone.CamFallow.isOn);
			file_CANCLE.WriteLine(!H_Settings.singletone.ClickToSwim.isOn);
			file_CANCLE.WriteLine(H_input.Difficulty);
			file_CANCLE.WriteLine(H_Settings.singletone.InvX.isOn);
			file_CANCLE.WriteLine(H_Settings.singletone.InvY.isOn);
			file_CANCLE.WriteLine(H_Settings.singletone.InvZoom.isOn);
			file_CANCLE.WriteLine(H_Settings.singletone.TouchCntrl.isOn);
			// Fixed placeholder line. GLOBAL_LOAD reads it into TakeOne, and WaterQuality and
			// every later line depend on it staying in place.
			file_CANCLE.WriteLine(false);
			file_CANCLE.WriteLine(H_input.WaterQuality);
			file_CANCLE.WriteLine(H_Settings.singletone.UIsize.value);
			file_CANCLE.WriteLine(H_Settings.singletone.Wheel.isOn);
			file_CANCLE.WriteLine(H_Menu.WasAskTutor);
			
			file_CANCLE.WriteLine(H_Menu.WasAskDifficulty);
			// One line per key binding. Both sides use KeysArray.Length as the count, so resizing
			// the array shifts the position of every following line.
			for(int i=0; i<H_Settings.singletone.KeysArray.Length; i++) 
				{ file_CANCLE.WriteLine(H_Settings.singletone.KeysArray[i]); }
			
			file_CANCLE.WriteLine(H_Settings.singletone.TV3D_render.isOn);
			file_CANCLE.WriteLine(H_Settings.singletone.EyeDst.value);
			file_CANCLE.WriteLine(H_Settings.singletone.AddDepth.value);
			file_CANCLE.WriteLine(QualitySettings.antiAliasing);
			
			file_CANCLE.WriteLine(H_Network.MUL_AUTOFIND);
			file_CANCLE.WriteLine(H_Network.MUL_OPEN_GAME);
			file_CANCLE.WriteLine(H_Network.MUL_ALL_ALLAY);
			file_CANCLE.WriteLine(H_Network.RegionSaved);
			
			file_CANCLE.WriteLine(TUT.TUT_shooting);
			file_CANCLE.WriteLine(TUT.TUT_town_go);
			file_CANCLE.WriteLine(TUT.TUT_team_main);
			file_CANCLE.WriteLine(TUT.TUT_team_toverna);
			file_CANCLE.WriteLine(TUT.TUT_team_upgrade);
			file_CANCLE.WriteLine(TUT.TUT_swimming);
			file_CANCLE.WriteLine(TUT.TUT_journal);
			file_CANCLE.WriteLine(TUT.TUT_battle_event);
			file_CANCLE.WriteLine(TUT.TUT_market);
			file_CANCLE.WriteLine(TUT.step);
			
			file_CANCLE.Close();
		}
		
		
		// Base progress goes to nw_save0 only outside the tutorial. During the tutorial
		// GLOBAL_LOAD reads nw_save01 instead, which only PROCREATE_FILES writes.
		if(save_base && !TUT.TUT_enabled)
		{
			System.IO.StreamWriter FILE_BUILD = System.IO.File.CreateText(Application.persistentDataPath + "/nw_save0.save");
			
			FILE_BUILD.WriteLine(AdvCnfg.Respoun_X);
			FILE_BUILD.WriteLine(AdvCnfg.Respoun_Y);
			FILE_BUILD.WriteLine(AdvCnfg.Respoun_Map);
			
			// Each int_z writes through its own Save, and GLOBAL_LOAD must call Load on the same
			// counter at the same position.
			Skills.RepairVal.Save(FILE_BUILD);
			Skills.RepairLim.Save(FILE_BUILD);
			Skills.HealChnc.Save(FILE_BUILD);
			Skills.HealAuto.Save(FILE_BUILD);
			Skills.ShootDstn.Save(FILE_BUILD);
			Skills.ShootPrec.Save(FILE_BUILD);
			Skills.ArtefEnerg.Save(FILE_BUILD);
			Skills.ArtefPower.Save(FILE_BUILD);
			Skills.SailManeur.Save(FILE_BUILD);
			Skills.SailSpeed.Save(FILE_BUILD);
			Skills.AbordDef.Save(FILE_BUILD);
			Skills.AbordDmg.Save(FILE_BUILD);
			
			FILE_BUILD.WriteLine(ConfigPanel.__ArtefMagicCUR);
			FILE_BUILD.WriteLine(AdvCnfg.LastVisitedTown);
			
			// TrophyCounter is written in full, so its length must match between the session that
			// saves and the one that loads.
			for(int i=0; i<Boarding.TrophyCounter.Length; i++) { Boarding.TrophyCounter[i].Save(FILE_BUILD); }
			
			NewGlobalMap.Year.Save(FILE_BUILD);
			NewGlobalMap.Month.Save(FILE_BUILD);
			NewGlobalMap.Day.Save(FILE_BUILD);
			ConfigPanel.Deposite.Save(FILE_BUILD);
			FILE_BUILD.WriteLine(NewGlobalMap.DayProc);
			
			FILE_BUILD.WriteLine(NewGlobalMap.CurrentMapNumber);
			ConfigPanel.Gold.Save(FILE_BUILD);
			ConfigPanel.Piastr.Save(FILE_BUILD);
			
			// Hull and sail alternate for each slot, and the read loop must keep that pairing.
			for(int i=0; i<ARR_case_HP.Length; i++) {
				ARR_case_HP[i].Save(FILE_BUILD);
				ARR_parus_HP[i].Save(FILE_BUILD);
			}
			
			
			Journal.HAWK_far_shoot.Save(FILE_BUILD);
			Journal.RAM_hits.Save(FILE_BUILD);
			Journal.SPIDER_knipp_canonb.Save(FILE_BUILD);
			Journal.SNAKE_pois_canonb.Save(FILE_BUILD);
			
			Journal.Stat_Distance_Passed.Save(FILE_BUILD);
			Journal.Stat_Done_Qwests.Save(FILE_BUILD);
			Journal.Stat_Done_Legends.Save(FILE_BUILD);
			
			Journal.Stat_SummarGold.Save(FILE_BUILD);
			Journal.Stat_SummarTrade.Save(FILE_BUILD);
			
			Journal.Stat_Canonballs.Save(FILE_BUILD);
			Journal.Stat_CanonballsMiss.Save(FILE_BUILD);
			
			Journal.Stat_Kills.Save(FILE_BUILD);
			Journal.Stat_Lose.Save(FILE_BUILD);
			Journal.Stat_Abordaged.Save(FILE_BUILD);
			Journal.Stat_Abordaged_fail.Save(FILE_BUILD);
			Journal.Stat_Escape.Save(FILE_BUILD);
			Journal.Stat_Kills_Towers.Save(FILE_BUILD);
			Journal.Stat_Kills_Monstr.Save(FILE_BUILD);
			
			// Morale is stored in an achievement slot as 100 minus its value, and GLOBAL_LOAD
			// subtracts again: morale 70 is written as 30 and read back as 100 - 30 = 70. The
			// selected ammunition index travels the same way. Both slots must be set before the
			// achievement loop below writes them.
			H_Achieves.AchValue[ (int)H_Achieves.AchType.Medium_Morale ].Set(100-(int)NewControlling.singletone.Morale.value);
			H_Achieves.AchValue[ (int)H_Achieves.AchType.Medium_AumIndex ].Set(NewControlling.SelectedAmunition_index);
			for(int i=0; i<H_Achieves.AchValue.Length; i++) { H_Achieves.AchValue[i].Save(FILE_BUILD); }
		
			for(int i=0; i<9; i++) { Fractions.Frac2Player[i].Save(FILE_BUILD); }
		
			for(int i=0; i<ConfigPanel.Singleton.AllSlots_eqindx.Length; i++) { 
				ConfigPanel.Singleton.AllSlots_eqindx[i].Save(FILE_BUILD);
				// A perk-slot flag line is written only for slots that link a perk to their own
				// index and are not one of the three officer types. GLOBAL_LOAD and Awake use the
				// same test, so the number of these lines depends on how the slots are set up, not
				// on saved data.
				if(ConfigPanel.Singleton.AllSlots_New[i].MyPerkLink_1 == ConfigPanel.Singleton.AllSlots_New[i].Auto_InedxNumber ||
				   ConfigPanel.Singleton.AllSlots_New[i].MyPerkLink_2 == ConfigPanel.Singleton.AllSlots_New[i].Auto_InedxNumber) {
						   	if(ConfigPanel.Singleton.AllSlots_New[i].EquipType != AWE_global.SlotType.Officer_Abordage &&
					 		   ConfigPanel.Singleton.AllSlots_New[i].EquipType != AWE_global.SlotType.Officer_Canon &&
					 		   ConfigPanel.Singleton.AllSlots_New[i].EquipType != AWE_global.SlotType.Officer_Parus) {
								FILE_BUILD.WriteLine(ConfigPanel.Singleton.AllSlots_New[i].BuyedPerkSlot);
							}
				}
			}
		
			for(int i=0; i<ConfigPanel.Unvrs_item_Count.Length; i++) { 
				ConfigPanel.Unvrs_item_Count[i].Save(FILE_BUILD); 
				ConfigPanel.Unvrs_item_Towar[i].Save(FILE_BUILD); 
				ConfigPanel.Unvrs_item_Where[i].Save(FILE_BUILD); 
			}
			
			// GLOBAL_LOAD reads this with TryParse and keeps the current value if the line cannot
			// be parsed.
			FILE_BUILD.WriteLine(NewControlling.AccumTeamPay);
			
			// Folds the session time into the saved total. With 100 s loaded, a session counter of
			// 30 and the last save at 10, it writes 120, sets inSave to 120 and lastSaved to 30,
			// so MainGameplayTime keeps reading 120 until the session counter moves on.
			float ToTime = MainGameplayTime;
			mainGameplayTimeInSave = ToTime;
			mainGameplayTimeSessionLastSaved = mainGameplayTimeSession;
			FILE_BUILD.WriteLine(ToTime);
			
			FILE_BUILD.Close();
		}
		
		// The map is saved only when the flag is set, the tutorial is off, the map object exists,
		// the fog array holds more than 30 cells and Main_Gameplay is true. Otherwise the existing
		// map file stays untouched.
		if(save_map && !TUT.TUT_enabled)
		if(NewGlobalMap.singletone!=null && NewGlobalMap.FogOfWar.Length>30)
		if(Main_Gameplay)
		{
				// The map number follows nw_save1 in the file name, so map 0 is nw_save10 and map
				// 2 is nw_save12, the same names PROCREATE_FILES seeds from starter assets.
				System.IO.StreamWriter FILE_BUILD2 = System.IO.File.CreateText(Application.persistentDataPath + "/nw_save1"+NewGlobalMap.CurrentMapNumber.ToString()+".save");
				// Only x and z of the virtual ship point are kept, and GLOBAL_LOAD rebuilds y as
				// 0.
				FILE_BUILD2.WriteLine(NewGlobalMap.singletone.ShipPointVirtual.x);
				FILE_BUILD2.WriteLine(NewGlobalMap.singletone.ShipPointVirtual.z);
				
				int cell=0;
				for(int by=0; by<16; by++) {
					for(int bx=0; bx<32; bx++)
					{
						// Only the fog alpha is written; GLOBAL_LOAD restores the fixed fog colour
						// around it.
						FILE_BUILD2.WriteLine(NewGlobalMap.FogOfWar[cell].color.a);
						cell++;
					}
				}
				
				FILE_BUILD2.Close();
		}
	
	
		// For each event the file holds EXE, ENABLE, the two day counters and the journal flag.
		// Then, for each step, its optional int and journal parameters and all its booleans. The
		// ShowOnMap flags follow in a second pass.
		if(save_quests && !TUT.TUT_enabled)
		{
				
				System.IO.StreamWriter FILE_BUILD3 = System.IO.File.CreateText(Application.persistentDataPath + "/nw_save2.save");
				
				foreach(NewEvent I in Events.Singletone.NewEventsList)
				{
					I.EXE.Save(FILE_BUILD3);
					I.ENABLE.Save(FILE_BUILD3);
					I.DaysTo_Block.Save(FILE_BUILD3);
					I.DaysTo_Unblock.Save(FILE_BUILD3);
					FILE_BUILD3.WriteLine(I.NewQwestInJournal);
					
					for(int i=0; i<I.SCR.Length; i++) {
						// Optional parameters write a line only when present, so loading relies on
						// every event having the same steps with the same parameters. Any change
						// to the event list or its steps shifts the rest of the file.
						if(I.SCR[i].param_int_save!=null) { I.SCR[i].param_int_save.Save(FILE_BUILD3); }
						if(I.SCR[i].param_journ_save!=null) { I.SCR[i].param_journ_save.Save(FILE_BUILD3); }
						
						if(I.SCR[i].param_bool.Length>0) {
							for(int b=0; b<I.SCR[i].param_bool.Length; b++) {
								FILE_BUILD3.WriteLine(I.SCR[i].param_bool[b]);
							}
						}
					}
				}
				
				
				
				// One ShowOnMap line per event, after all other quest data. GLOBAL_LOAD reads
				// these with TryParse and uses true when a line is missing or cannot be parsed.
				foreach(NewEvent I in Events.Singletone.NewEventsList)
				{
					FILE_BUILD3.WriteLine(I.ShowOnMap);
				}
				
				FILE_BUILD3.Close();
		}
		
		
	}
	
	/// <summary>
	/// Reloads base progress and quests from disk and resets the scene around them, optionally
	/// after overwriting the release saves with starter data. All the work sits in a closure that
	/// captures LoadTutor and LoadReset and is passed to H_blackScreen.CallBlackScreen. It
	/// therefore runs whenever that transition calls it, not during this call.
	/// </summary>
	public static void STRICT_LOAD(bool LoadTutor, bool LoadReset = false)
	{
		H_Core.H_delegate reload = delegate() {
			
			// For each of the three fight bar slots, the button is disabled, the auto marker
			// hidden and the target position set to -145. Both delegates are replaced with empty
			// ones, so a later invoke does nothing, and FightBAR_cnt returns to 0.
			Events.Singletone.FightBAR_icon[0].GetComponent<UnityEngine.UI.Button>().interactable=false;
			Events.Singletone.FightBAR_auto[0].SetActive(false);
			Events.Singletone.FightBAR_appearTARG[0]=-145;
			
			Events.Singletone.FightBAR_icon[1].GetComponent<UnityEngine.UI.Button>().interactable=false;
			Events.Singletone.FightBAR_auto[1].SetActive(false);
			Events.Singletone.FightBAR_appearTARG[1]=-145;
			Events.Singletone.FightBAR_icon[2].GetComponent<UnityEngine.UI.Button>().interactable=false;
			Events.Singletone.FightBAR_auto[2].SetActive(false);
			Events.Singletone.FightBAR_appearTARG[2]=-145;
			Events.FightBAR_cnt=0;
			
			Events.Singletone.FightBAR_Delegate[0] = delegate() { };
			Events.Singletone.FightBAR_Delegate[1] = delegate() { };
			Events.Singletone.FightBAR_Delegate[2] = delegate() { };
			
			Events.Singletone.FightBAR_DelegateAuto[0] = delegate() { };
			Events.Singletone.FightBAR_DelegateAuto[1] = delegate() { };
			Events.Singletone.FightBAR_DelegateAuto[2] = delegate() { };
			
    		// Starting the tutorial uses proc 0, unless TUT.newTUT is set, which switches to proc
    		// 111 at step 0 with nextStep raised. The player ship is turned to yaw 122, and the
    		// same angle is stored in Ship_RotationCurr360.
    		if(LoadTutor)
    		{
				TUT.TUT_enabled = true;
				TUT.proc = 0;
				
				if(TUT.newTUT) {
	    			TUT.proc = 111;
	    			TUT.step = 0;
	    			TUT.nextStep = true;
				}
				
				H_InterfacePresetup.singletone.NewTutorial.SetActive(true);				
				T_Core.MyShip.transform.rotation = Quaternion.Euler(0,122,0);
				T_Core.MyShip.Ship_RotationCurr360 = 122;
    		}
	
			NewGlobalMap.singletone.ClearOpenWorld();
		
			if(Main_Gameplay) {
				Pause = false;
				// Every Cloth component in the scene is switched back on when gameplay is running.
				UnityEngine.Object[] cloths = FindObjectsOfType(typeof(Cloth));
				for(int i=0; i<cloths.Length; i++) { 
					Cloth cloth = (cloths[i] as Cloth);
					cloth.enabled = true;
				}
			}
			
			// A running tutorial is left when a normal, non-tutorial load was asked for.
			if(TUT.TUT_enabled && !LoadTutor) { TUT.singletone.ExitTutorial(); }
			
			// A reset rewrites the release save files before GLOBAL_LOAD, so the load below reads
			// starter data.
			if(LoadReset) { PROCREATE_FILES(true); }
			
			// Only base progress and quests are read here, so settings stay as they are and
			// GLOBAL_LOAD does not touch the fog or the ship point. When Main_Gameplay is set,
			// MapLoader.LOAD_MAP then receives the map number that was just loaded.
			GLOBAL_LOAD(false, true, false, true);
			
			if(Main_Gameplay) { MapLoader.singletone.LOAD_MAP(NewGlobalMap.CurrentMapNumber); }
			
			// After a reset the settings window closes and the menu resumes. During gameplay the
			// menu is hidden again at once.
			if(LoadReset) {
				H_Settings.singletone.SettingsWindow.SetActive(false);
				H_Menu.singletone.Menu.SetActive(true);
				H_Menu.singletone.MM_ResumeOrPause(false);
				
				if(Main_Gameplay) {
					H_Menu.singletone.Menu.SetActive(false);
				}
			}
			
			if(Main_Gameplay) {
				NEW_UI_aditional.singletne.UI_InfoBar.SetActive(true);
			}
			
			// Map movement stays off while the track is cleared and the date refreshed, and is
			// switched back on after the view is set to follow the ship and open-world fights are
			// unlocked.
			NewGlobalMap.AnyMapMovement = false;
			NewGlobalMap.ClearMapTrack();
			NewGlobalMap.singletone.RefreshDate();
			
			NewGlobalMap.FallowShip = true;
			Events.LockFightInOpenWorld = 0;
			PointOnMap.ClickedTown = false;
			NewGlobalMap.AnyMapMovement = true;
			
			
			// Leaves the town and every town service; OFFER goes to 1 and SAVEINDEX to -1.
			Events.InTown = false;
			Events.InTown_serv_repair = false;
			Events.InTown_serv_reconfig = false;
			Events.InTown_serv_storage = false;
			Events.InTown_serv_market = false;
			Events.InTown_serv_OFFER = 1;
			Events.InTown_SAVEINDEX = -1;
			Events.InTown_serv_tabern = false;
			
			// Runs only during gameplay when the map is not already shown. It releases mouse-look,
			// restores the cursor lock from settings, switches to the map camera, picks the music
			// and freezes the player ship's physics.
			if(Main_Gameplay)
			if(!NewGlobalMap.MapShowed) {
				if(H_input.MouseMoveCam_ON) {
					H_input.MouseMoveCam_ON=false;
					H_Settings.singletone.zoomCam.Rot_By_MouseMove=false;
					H_Settings.singletone.zoomCam.Rot_By_MouseMove_lock_cursor=false;
					H_Settings.singletone.mainCam.Rot_By_MouseMove=false;
					H_Settings.singletone.mainCam.Rot_By_MouseMove_lock_cursor=false;
					H_input.Show_Cursor();
					if(H_Settings.singletone.LockCursorInWindow.isOn) { Cursor.lockState = CursorLockMode.Confined; }
					else { Cursor.lockState = CursorLockMode.None; }
				}
				
				NewControlling.SetZoom(false);
				H_camera.ChangeCamera("H_Camera_Map");
				NewGlobalMap.MapShowed = true;
				NewGlobalMap.MapTargetShowed = true;
				
				// Random.Range(0,100) yields 0..99, so 51..99 (49 cases) play track 2 and 0..50
				// (51 cases) play track 11.
				if(Random.Range(0,100)>50) { H_Sound_Music.playTrack(2); }
				else { H_Sound_Music.playTrack(11); }
				
				T_Core.MyShip.GetComponent<Collider>().enabled=false;
				T_Core.MyShip.GetComponent<Rigidbody>().isKinematic=true;
				
				NewGlobalMap.singletone.gameObject.SetActive(true);
				
				// Every ship in Ship.ShipsArray except the player's own and towers is destroyed.
				foreach(GameObject I in Ship.ShipsArray) {
					if(I != T_Core.MyShip.gameObject) {
					if(!I.GetComponent<Ship>().IsTower) {
					Destroy(I);
				}}}
				// A defeated player ship is healed before returning to the map.
				if(T_Core.MyShip.DEFEATED) { T_Core.HEAL_SHIP(false); }
			}
			
			if(Main_Gameplay) {
				ConfigPanel.Singleton.AvailableQwestsCounter.gameObject.SetActive(false);
				ConfigPanel.Singleton.OffersOutput.transform.parent.gameObject.SetActive(false);
				Events.Singletone.NEW_DisablingEnablingEventsPoint(null, false,false);
				
				// The ship point and the selection marker go to the virtual point with y 0. The
				// open-world position is that point times NewGlobalMap.SCALE_COORD, and the player
				// ship is placed there.
				Transform tempTrans = NewGlobalMap.singletone.MySelection;
				Vector3 tempVector = new Vector3(NewGlobalMap.singletone.ShipPointVirtual.x, 0, NewGlobalMap.singletone.ShipPointVirtual.z);
				NewGlobalMap.singletone.ShipPoint.position = tempVector;
				
				tempTrans.position = tempVector;
				NewGlobalMap.OpenWrldLastCrd = NewGlobalMap.singletone.ShipPoint.position*NewGlobalMap.SCALE_COORD;
				
				T_Core.MyShip.transform.position=NewGlobalMap.OpenWrldLastCrd;
				
				Events.Singletone.NEW_DisablingEnablingEventsPoint(null, false,false);
				Events.Singletone.Refresh_small_icons(null);
			}
			
			// After the shooting lesson but before the town lesson, with the map showing, the town
			// tutorial starts at proc 1000, step 0. Otherwise the tutorial panel shows only while
			// the tutorial is on.
			if(TUT.TUT_shooting && !TUT.TUT_town_go && NewGlobalMap.MapShowed) {
				TUT.TUT_town_enabled=true;
				TUT.proc=1000;
				TUT.step=0;
				H_InterfacePresetup.singletone.NewTutorial.SetActive(true);
			}
			else {	H_InterfacePresetup.singletone.NewTutorial.SetActive(TUT.TUT_enabled); }
			
			
			if(LoadReset)
			{
				// Achievements are restored from H_Settings.saveAchieves, so a reset keeps them.
				// The play-time counters go to zero and only base progress is saved.
				for(int i=0; i<H_Achieves.AchValue.Length; i++) { 
					H_Achieves.AchValue[i].Set(H_Settings.saveAchieves[i].Get()); 
				}
				
				mainGameplayTimeSessionLastSaved = 0;
				mainGameplayTimeSession = 0;
				mainGameplayTimeInSave = 0;
				
				GLOBAL_SAVE(false, true, false, false);
			}
			
			
			if(UI_Equip.isNewEquip)
			{
				ConfigPanel.Singleton.SelectorCONFIG.SetActive(false);
				ConfigPanel.Singleton.HideArtefConfig();
			}
		};
		
		H_blackScreen.CallBlackScreen( reload );
	}
	
	/// <summary>
	/// Reads each chosen file in the same order GLOBAL_SAVE writes it, then applies the loaded
	/// values to the UI, audio, camera and player ship. Floats pass through Replace(rep_it, rep_on)
	/// first, while ints and bools are parsed directly. A malformed or short file makes Parse throw
	/// partway, and the values read up to that point stay in place. During the tutorial, base, map
	/// and quests are read from nw_save01, nw_save20 and nw_save21.
	/// </summary>
	public static void GLOBAL_LOAD(bool load_settings, bool load_base, bool load_map, bool load_quests)
	{
		// Does nothing until Start has set IsLogoSceneFinished.
		if(!IsLogoSceneFinished) { return; }
		
		print("GLOBAL LOAD from NW!");
		
		// Creates a player ship when none exists. Its id is Random.Range(1, 49999999) negated, so
		// it lies in -49999998..-1.
		if(T_Core.MyShip == null) { T_Core.MySelf.InitShipAsPlayer(0, -UnityEngine.Random.Range(1, 49999999), ConfigPanel.FlagIndex, ConfigPanel.FracIndex, 0, 0, 180, true, false, 0, false, null); }
		
		if(load_settings)
		{
			using System.IO.StreamReader FILE_CANCLE = System.IO.File.OpenText (Application.persistentDataPath + "/nw_settings.save");
			H_profile.singletone.PlayName.text = FILE_CANCLE.ReadLine();
			H_Localization.LANG = int.Parse(FILE_CANCLE.ReadLine());
			H_Settings.singletone.Cam.value =  float.Parse(FILE_CANCLE.ReadLine().Replace(rep_it, rep_on));
			H_Settings.singletone.CamCinemat.value =  int.Parse(FILE_CANCLE.ReadLine());
			H_Settings.singletone.LockCursorInWindow.isOn =  bool.Parse(FILE_CANCLE.ReadLine());
			H_Settings.singletone.MapSpd.value =  float.Parse(FILE_CANCLE.ReadLine().Replace(rep_it, rep_on));
			
			H_Settings.VolumeMus = float.Parse(FILE_CANCLE.ReadLine().Replace(rep_it, rep_on));
			H_Settings.VolumeSnd = float.Parse(FILE_CANCLE.ReadLine().Replace(rep_it, rep_on));
			// The mobile sound toggles are on exactly when their volume is above 0.
			Settings_mobile.singletone.MusToggle.isOn = (H_Settings.VolumeMus>0);
			Settings_mobile.singletone.SndToggle.isOn = (H_Settings.VolumeSnd>0);
			
			H_Settings.singletone.Autoshoot.isOn =  !bool.Parse(FILE_CANCLE.ReadLine());
			H_Settings.singletone.CamFallow.isOn =  bool.Parse(FILE_CANCLE.ReadLine());
			H_Settings.singletone.ClickToSwim.isOn =  !bool.Parse(FILE_CANCLE.ReadLine());
			H_input.Difficulty =  float.Parse(FILE_CANCLE.ReadLine().Replace(rep_it, rep_on));
			H_Settings.singletone.InvX.isOn =  bool.Parse(FILE_CANCLE.ReadLine());
			H_Settings.singletone.InvY.isOn =  bool.Parse(FILE_CANCLE.ReadLine());
			H_Settings.singletone.InvZoom.isOn =  bool.Parse(FILE_CANCLE.ReadLine());
			H_Settings.singletone.TouchCntrl.isOn =  bool.Parse(FILE_CANCLE.ReadLine());
			
			// Whatever the file holds, touch control ends up on.
			H_Settings.singletone.TouchCntrl.isOn=true;
			
			// Reads the placeholder line that GLOBAL_SAVE writes as false, keeping the following
			// lines aligned.
			bool TakeOne = bool.Parse(FILE_CANCLE.ReadLine());
			
			H_input.WaterQuality =  int.Parse(FILE_CANCLE.ReadLine());
			H_Settings.singletone.UIsize.value = int.Parse(FILE_CANCLE.ReadLine());
			// The in-game wheel object's active state comes from the file, and the Wheel toggle
			// mirrors it.
			H_Settings.singletone.WheelInGame.SetActive(bool.Parse(FILE_CANCLE.ReadLine()));
			H_Settings.singletone.Wheel.isOn = H_Settings.singletone.WheelInGame.activeSelf;
			H_Menu.WasAskTutor =  bool.Parse(FILE_CANCLE.ReadLine());
			
			H_Menu.WasAskDifficulty =  bool.Parse(FILE_CANCLE.ReadLine());
			for(int i=0; i<H_Settings.singletone.KeysArray.Length; i++) { H_Settings.singletone.KeysArray[i] = int.Parse(FILE_CANCLE.ReadLine()); }
			
			H_Settings.singletone.TV3D_render.isOn = bool.Parse(FILE_CANCLE.ReadLine());
			H_Settings.singletone.EyeDst.value = float.Parse(FILE_CANCLE.ReadLine().Replace(rep_it, rep_on));
			H_Settings.singletone.AddDepth.value =  float.Parse(FILE_CANCLE.ReadLine().Replace(rep_it, rep_on));
			QualitySettings.antiAliasing = int.Parse(FILE_CANCLE.ReadLine());
			
			H_Network.MUL_AUTOFIND = bool.Parse(FILE_CANCLE.ReadLine());
			H_Network.MUL_OPEN_GAME = bool.Parse(FILE_CANCLE.ReadLine());
			H_Network.MUL_ALL_ALLAY = bool.Parse(FILE_CANCLE.ReadLine());
			H_Network.RegionSaved = int.Parse(FILE_CANCLE.ReadLine());
			
			TUT.TUT_shooting = bool.Parse(FILE_CANCLE.ReadLine());
			TUT.TUT_town_go = bool.Parse(FILE_CANCLE.ReadLine());
			TUT.TUT_team_main = bool.Parse(FILE_CANCLE.ReadLine());
			// Reading TUT_team_main as true also sets TUT_mail.
			if(TUT.TUT_team_main) { TUT.TUT_mail=true; }
			TUT.TUT_team_toverna = bool.Parse(FILE_CANCLE.ReadLine());
			TUT.TUT_team_upgrade = bool.Parse(FILE_CANCLE.ReadLine());
			TUT.TUT_swimming = bool.Parse(FILE_CANCLE.ReadLine());
			TUT.TUT_journal = bool.Parse(FILE_CANCLE.ReadLine());
			TUT.TUT_battle_event = bool.Parse(FILE_CANCLE.ReadLine());
			TUT.TUT_market = bool.Parse(FILE_CANCLE.ReadLine());
			TUT.step = float.Parse(FILE_CANCLE.ReadLine());
			
			FILE_CANCLE.Close();
		}
		
		if(load_base)
		{
			using System.IO.StreamReader FILE = System.IO.File.OpenText (Application.persistentDataPath + (TUT.TUT_enabled ? "/nw_save01.save" : "/nw_save0.save"));
			
			AdvCnfg.Respoun_X=float.Parse(FILE.ReadLine().Replace(rep_it, rep_on));
			AdvCnfg.Respoun_Y=float.Parse(FILE.ReadLine().Replace(rep_it, rep_on));
			AdvCnfg.Respoun_Map=int.Parse(FILE.ReadLine());
			
			Skills.RepairVal.Load(FILE);
			Skills.RepairLim.Load(FILE);
			Skills.HealChnc.Load(FILE);
			Skills.HealAuto.Load(FILE);
			Skills.ShootDstn.Load(FILE);
			Skills.ShootPrec.Load(FILE);
			Skills.ArtefEnerg.Load(FILE);
			Skills.ArtefPower.Load(FILE);
			Skills.SailManeur.Load(FILE);
			Skills.SailSpeed.Load(FILE);
			Skills.AbordDef.Load(FILE);
			Skills.AbordDmg.Load(FILE);
			
			ConfigPanel.__ArtefMagicCUR=int.Parse(FILE.ReadLine());
			AdvCnfg.LastVisitedTown=FILE.ReadLine();
		
			for(int i=0; i<Boarding.TrophyCounter.Length; i++) { Boarding.TrophyCounter[i].Load(FILE); }
		
			NewGlobalMap.Year.Load(FILE);
			NewGlobalMap.Month.Load(FILE);
			NewGlobalMap.Day.Load(FILE);
			ConfigPanel.Deposite.Load(FILE);
			NewGlobalMap.DayProc = float.Parse(FILE.ReadLine().Replace(rep_it, rep_on));
		
			NewGlobalMap.CurrentMapNumber = int.Parse(FILE.ReadLine());
			ConfigPanel.Gold.Load(FILE);
			ConfigPanel.Piastr.Load(FILE);
			
			for(int i=0; i<ARR_case_HP.Length; i++) {
				ARR_case_HP[i].Load(FILE);
				ARR_parus_HP[i].Load(FILE);
			}
		
			Journal.HAWK_far_shoot.Load(FILE);
			Journal.RAM_hits.Load(FILE);
			Journal.SPIDER_knipp_canonb.Load(FILE);
			Journal.SNAKE_pois_canonb.Load(FILE);
		
			Journal.Stat_Distance_Passed.Load(FILE);
			Journal.Stat_Done_Qwests.Load(FILE);
			Journal.Stat_Done_Legends.Load(FILE);
		
			Journal.Stat_SummarGold.Load(FILE);
			Journal.Stat_SummarTrade.Load(FILE);
		
			Journal.Stat_Canonballs.Load(FILE);
			Journal.Stat_CanonballsMiss.Load(FILE);
		
			Journal.Stat_Kills.Load(FILE);
			Journal.Stat_Lose.Load(FILE);
			Journal.Stat_Abordaged.Load(FILE);
			Journal.Stat_Abordaged_fail.Load(FILE);
			Journal.Stat_Escape.Load(FILE);
			Journal.Stat_Kills_Towers.Load(FILE);
			Journal.Stat_Kills_Monstr.Load(FILE);
			
			// Reputation is recalculated once all journal counters have been read.
			Journal.singletone.Recalc_Reputation();
		
			for(int i=0; i<H_Achieves.AchValue.Length; i++) { H_Achieves.AchValue[i].Load(FILE); }
		
			for(int i=0; i<9; i++) { Fractions.Frac2Player[i].Load(FILE); }
		
			for(int i=0; i<ConfigPanel.Singleton.AllSlots_eqindx.Length; i++) { 
				ConfigPanel.Singleton.AllSlots_eqindx[i].Load(FILE);
				// Each slot defaults to bought. Only slots passing the same test GLOBAL_SAVE used
				// read their flag from the file.
				ConfigPanel.Singleton.AllSlots_New[i].BuyedPerkSlot = true;
				if(ConfigPanel.Singleton.AllSlots_New[i].MyPerkLink_1 == ConfigPanel.Singleton.AllSlots_New[i].Auto_InedxNumber ||
				   ConfigPanel.Singleton.AllSlots_New[i].MyPerkLink_2 == ConfigPanel.Singleton.AllSlots_New[i].Auto_InedxNumber) {
						   	if(ConfigPanel.Singleton.AllSlots_New[i].EquipType != AWE_global.SlotType.Officer_Abordage &&
					 		   ConfigPanel.Singleton.AllSlots_New[i].EquipType != AWE_global.SlotType.Officer_Canon &&
					 		   ConfigPanel.Singleton.AllSlots_New[i].EquipType != AWE_global.SlotType.Officer_Parus) {
								ConfigPanel.Singleton.AllSlots_New[i].BuyedPerkSlot = bool.Parse(FILE.ReadLine());
							}
				}
			}
		
			for(int i=0; i<ConfigPanel.Unvrs_item_Count.Length; i++) { 
				ConfigPanel.Unvrs_item_Count[i].Load(FILE); 
				ConfigPanel.Unvrs_item_Towar[i].Load(FILE); 
				ConfigPanel.Unvrs_item_Where[i].Load(FILE); 
			}
			
			// Both values come from the achievement slots loaded above, reversing the encoding
			// GLOBAL_SAVE applied.
			NewControlling.SelectedAmunition_index = H_Achieves.AchValue[ (int)H_Achieves.AchType.Medium_AumIndex ].Get();
			NewControlling.singletone.Morale.value = 100 - H_Achieves.AchValue[ (int)H_Achieves.AchType.Medium_Morale ].Get();
			
			// Team pay keeps its current value when the line is missing or not an int. The UI text
			// and the morale refresh use whichever value results.
			int loadpay=0; if(int.TryParse(FILE.ReadLine(), out loadpay)) { NewControlling.AccumTeamPay=loadpay; }
			NewControlling.singletone.TeamPayment.text = NewControlling.AccumTeamPay.ToString();
			NewControlling.singletone.ChangeMorale(0,0,0);
			
			// On a missing or unparsable line, float.TryParse sets mainGameplayTimeInSave to 0.
			float.TryParse(FILE.ReadLine(), out mainGameplayTimeInSave);
			
			FILE.Close();
		}
		
		
		// Если не ошибся - сначала карта, потом квесты
		float ToPosX = 0;
		// The map ship point stays at 0, 0 unless the map part sets it. It is applied after the
		// apply block, and only when load_map is true.
		float ToPosZ = 0;
		
		if(load_map)
		{
			string mapText = string.Empty;
			// The whole file is read first only to test its length. Content of zero or one
			// character counts as no saved map and leads to the per-map defaults below.
			if(TUT.TUT_enabled) { mapText = System.IO.File.ReadAllText(Application.persistentDataPath + "/nw_save20.save"); }
			else { mapText = System.IO.File.ReadAllText(Application.persistentDataPath + "/nw_save1" + NewGlobalMap.CurrentMapNumber.ToString() + ".save"); }
			
			if(mapText.Length>1) {
				
				using System.IO.StreamReader FILE2 = System.IO.File.OpenText (Application.persistentDataPath + (TUT.TUT_enabled ? "/nw_save20.save" : "/nw_save1"+NewGlobalMap.CurrentMapNumber.ToString()+".save"));
			
				ToPosX=float.Parse(FILE2.ReadLine().Replace(rep_it, rep_on));
				ToPosZ=float.Parse(FILE2.ReadLine().Replace(rep_it, rep_on));
			
				int cell=0;
				for(int by=0; by<16; by++) {
					for(int bx=0; bx<32; bx++)
					{
						float tempAlpha = 1;
						tempAlpha = float.Parse(FILE2.ReadLine().Replace(rep_it, rep_on));
						
						// Every cell gets the same fixed fog colour with its saved alpha, and
						// cells with alpha 0 are deactivated.
						NewGlobalMap.FogOfWar[cell].color = new Color(0.882F,0.862F,0.862F, tempAlpha);
						NewGlobalMap.FogOfWar[cell].gameObject.SetActive( NewGlobalMap.FogOfWar[cell].color.a>0 );
						cell++;
					}
				}
				
				// Smoothing pass in index order: each cell becomes the average of its two
				// neighbours, and the left one has already been smoothed. With alphas 0, 0, 1, 1,
				// cell 1 becomes 0.5 and cell 2 becomes 0.5*0.5 + 0.5*1 = 0.75. Neighbours follow
				// the index, so the last cell of one row averages with the first cell of the next.
				cell=0;
				for(int by=0; by<16; by++) {
					for(int bx=0; bx<32; bx++)
					{
						// Cells 0 and 511 have only one neighbour each and keep their loaded
						// alpha.
						if(cell!=0 && cell!=511) {
							NewGlobalMap.FogOfWar[cell].color = NewGlobalMap.FogOfWar[cell-1].color*0.5F + NewGlobalMap.FogOfWar[cell+1].color*0.5F;
							NewGlobalMap.FogOfWar[cell].gameObject.SetActive( NewGlobalMap.FogOfWar[cell].color.a>0 );
						}
						cell++;
					}
				}
				
				FILE2.Close();
			}
			else {
				// Without saved map content, maps 0, 1 and 2 use fixed start points and any other
				// map starts at 0, 0. The whole fog is then fully covered.
				switch(NewGlobalMap.CurrentMapNumber)
				{
				case 0:
					ToPosX=-0.1086863F;
					ToPosZ=-0.1626346F; break;
				case 1:
					ToPosX=-2.07F;
					ToPosZ=-0.36F; break;
				case 2:
					ToPosX=0.6837712F;
					ToPosZ=-1.041618F; break;
				default:
					ToPosX=0;
					ToPosZ=0; break;
				}
			
				int cell=0;
				for(int by=0; by<16; by++) {
					for(int bx=0; bx<32; bx++)
					{
						NewGlobalMap.FogOfWar[cell].color = new Color(0.882F,0.862F,0.862F, 1.0F);
						NewGlobalMap.FogOfWar[cell].gameObject.SetActive(true);
						cell++;
					}
				}
			}
		
		}
			
		
		if(load_quests)
		{
			using System.IO.StreamReader FILE3 = System.IO.File.OpenText (Application.persistentDataPath + (TUT.TUT_enabled ? "/nw_save21.save" : "/nw_save2.save"));
		
			foreach(NewEvent I in Events.Singletone.NewEventsList)
			{
				I.EXE.Load(FILE3);
				I.ENABLE.Load(FILE3);
				I.DaysTo_Block.Load(FILE3);
				I.DaysTo_Unblock.Load(FILE3);
				I.NewQwestInJournal = bool.Parse(FILE3.ReadLine());
				
				for(int i=0; i<I.SCR.Length; i++) {
					// Visual parts of steps past the executed index are hidden: with EXE 2, steps
					// 3 and up are switched off, while steps 0..2 keep their state.
					if(I.SCR[i].visualComponent!=null) {
						if(i>I.EXE.Get()) { I.SCR[i].visualComponent.SetActive(false); }
					}
					
					if(I.SCR[i].param_int_save!=null) { I.SCR[i].param_int_save.Load(FILE3); }
					if(I.SCR[i].param_journ_save!=null) { I.SCR[i].param_journ_save.Load(FILE3); }
					
					if(I.SCR[i].param_bool.Length>0) {
						for(int b=0; b<I.SCR[i].param_bool.Length; b++) {
							I.SCR[i].param_bool[b] = bool.Parse(FILE3.ReadLine());
						}
					}
				}
			}
		
			foreach(NewEvent I in Events.Singletone.NewEventsList) { 
				bool tempShow=false;
				// A missing or unparsable line leaves the event shown on the map.
				if(!bool.TryParse(FILE3.ReadLine(), out tempShow)) { tempShow=true; }
				I.ShowOnMap = tempShow;
			}
			
			FILE3.Close();
		}
	
	
	
		// Applies settings and totals whenever any text save was read; a map-only load skips this
		// block.
		if(load_settings || load_base || load_quests)
		{
			// An unset language is chosen from the system language: Russian 3, Ukrainian 2, German
			// or French 1, and English or anything else 0.
			if(H_Localization.LANG==-1) {
				H_Localization.LANG = 0;
				if (Application.systemLanguage == SystemLanguage.Russian) { H_Localization.LANG=3; }
				else if (Application.systemLanguage == SystemLanguage.Ukrainian) { H_Localization.LANG=2; }
				else if (Application.systemLanguage == SystemLanguage.English) { H_Localization.LANG=0; }
				else if (Application.systemLanguage == SystemLanguage.German) { H_Localization.LANG=1; }
				else if (Application.systemLanguage == SystemLanguage.French) { H_Localization.LANG=1; }
			}
			
			// Singletoon is assigned in Awake, so this needs the H_Core component to have woken
			// first.
			Singletoon.linker.SetLang(H_Localization.LANG);
			
			ConfigPanel.CalculateShipParametrs(true, true);
			
			// The name sent over the network is the profile name after
			// H_Localization.AntiBlackword.
			H_profile.SENDPlayerName = H_Localization.AntiBlackword(H_profile.singletone.PlayName.text);
			H_UI_Resizer.singletone.CallFixedUpdate();
			if(H_Settings.singletone.LockCursorInWindow.isOn) { Cursor.lockState = CursorLockMode.Confined; }
			else { Cursor.lockState = CursorLockMode.None; }
			
			// Stereo 3D follows the TV3D toggle and its two sliders, and the sliders are
			// interactable only while stereo is on.
			H_camera.Stereo3D = H_Settings.singletone.TV3D_render.isOn;
			H_camera.Stereo3D_eyeDst = H_Settings.singletone.EyeDst.value;
			H_camera.Stereo3D_depth = H_Settings.singletone.AddDepth.value;
			H_camera.Stereo3D_splitVertical = H_Settings.singletone.TV3D_render.isOn;
			if(H_Settings.singletone.EyeDst!=null) { H_Settings.singletone.EyeDst.interactable = H_camera.Stereo3D; }
			if(H_Settings.singletone.AddDepth!=null) { H_Settings.singletone.AddDepth.interactable = H_camera.Stereo3D; }
			if(H_camera.CurCamera!=null) { H_camera.CurCamera.ResetStereo3D(); }
			
			H_Settings.singletone.Snd.value = H_Settings.VolumeSnd;
			H_Settings.singletone.Mus.value = H_Settings.VolumeMus;
			H_Settings.singletone.SetGlobalVolumeGame();
			H_Settings.singletone.SetGlobalVolumeMusic();
			
			ConfigPanel.Singleton.GoldOutput.text = ConfigPanel.Gold.Get().ToString();
			ConfigPanel.Singleton.PiastrOutput.text = ConfigPanel.Piastr.Get().ToString();
			ConfigPanel.Singleton.RefreshPiastrMobile();
			ConfigPanel.Singleton.RefreshXpPointsMobile();
			
			// Hull and sail come from the HP arrays at the ship's CaseIndex, so that index must
			// stay below 10.
			T_Core.MyShip.case_HP.Set(ARR_case_HP[T_Core.MyShip.CaseIndex].Get());
			T_Core.MyShip.parus_HP.Set(ARR_parus_HP[T_Core.MyShip.CaseIndex].Get());
			
			// The clock shows only whole hours: DayProc 13.7 is cut to 13 and shown as 13:00.
			int hour = (int)NewGlobalMap.DayProc;
			NewGlobalMap.singletone.Timer.text = hour.ToString("0") + ":00";
		}
		
		if(load_map)
		{
			// On a fresh starter save the map ship is placed at 0.13, 0.13 instead of the loaded
			// point.
			if(decreaseXPonStart) { ToPosX = 0.13F; ToPosZ = 0.13F; }
			// A single assignment chain puts the ship point, the selection marker and the virtual
			// point at the same position.
			NewGlobalMap.singletone.ShipPoint.position = NewGlobalMap.singletone.MySelection.position = NewGlobalMap.singletone.ShipPointVirtual = new Vector3(ToPosX, 0, ToPosZ);
		}
		
		
		// On a fresh starter save, writes every file once so the disk holds the state just loaded;
		// skipped during the tutorial.
		if(!HaveSaves && !TUT.TUT_enabled) { GLOBAL_SAVE(true, true, true, true); }
		
		
		if(decreaseXPonStart) {
			// Removes every XP point held in storage 0 by passing the negated count to
			// ChangeXpPoints, then clears the flag so this happens once.
			int tempcount = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.XP_pointTowar._SysIndex, 0);
			ConfigPanel.ChangeXpPoints(-tempcount, false);
			decreaseXPonStart=false;
		}
	}
	
	
	/// <summary>
	/// -1 gives the settings asset, and any other index is appended to the save name: 10 gives
	/// StarterSave/Mobile_save10.
	/// </summary>
	private static string GetStarterSavePath(int index) {
		if(index == -1) { // settings file
			return "StarterSave/Mobile_settings";
		}
		
		return "StarterSave/Mobile_save" + index;
	}
	
	
	/// <summary>
	/// Without ResetSaves: when nw_settings.save is missing, the save files without the nw_ prefix
	/// are copied if settings.save exists; otherwise every file is built from starter assets in
	/// Resources and decreaseXPonStart is raised. When nw_settings.save already exists, HaveSaves
	/// is set and nothing is written. With ResetSaves, only the release base, quest and map files
	/// are overwritten, and settings and tutorial files are left as they are.
	/// </summary>
	public static void PROCREATE_FILES(bool ResetSaves = false)
	{
		Debug.Log("PROCREATE RUN");
		
			if(!ResetSaves) {
				if(!System.IO.File.Exists(Application.persistentDataPath + "/nw_settings.save")) {
					if(System.IO.File.Exists(Application.persistentDataPath + "/settings.save")) {
						Debug.Log("COPY FILES");
						System.IO.File.Copy(Application.persistentDataPath + "/settings.save", Application.persistentDataPath + "/nw_settings.save"); 
						System.IO.File.Copy(Application.persistentDataPath + "/save0.save", Application.persistentDataPath + "/nw_save0.save"); 
						System.IO.File.Copy(Application.persistentDataPath + "/save2.save", Application.persistentDataPath + "/nw_save2.save"); 
						// Copies the map files for maps 0 to 2, named with 10 to 12.
						for(int i= 10;i<13;i++) { System.IO.File.Copy(Application.persistentDataPath + "/save" + i.ToString() + ".save", Application.persistentDataPath + "/nw_save" + i.ToString() + ".save"); }
						System.IO.File.Copy(Application.persistentDataPath + "/save01.save", Application.persistentDataPath + "/nw_save01.save"); 
						System.IO.File.Copy(Application.persistentDataPath + "/save21.save", Application.persistentDataPath + "/nw_save21.save"); 
						System.IO.File.Copy(Application.persistentDataPath + "/save20.save", Application.persistentDataPath + "/nw_save20.save"); 
						
						HaveSaves = true;
						
					}
					else {
						Debug.Log("CREATE FILES");
						decreaseXPonStart=true;
						HaveSaves=false;
						
						// save settings
						TextAsset subAsset = Resources.Load(GetStarterSavePath(-1)) as TextAsset;
						System.IO.File.WriteAllText(Application.persistentDataPath + "/nw_settings.save", subAsset.text);
						
						//сейвы релиза и тутора
							// save0
						subAsset = Resources.Load(GetStarterSavePath(0)) as TextAsset;
						System.IO.File.WriteAllText(Application.persistentDataPath + "/nw_save0.save", subAsset.text);
							// save2
						subAsset = Resources.Load(GetStarterSavePath(2)) as TextAsset;
						System.IO.File.WriteAllText(Application.persistentDataPath + "/nw_save2.save", subAsset.text);
						
						// save10
						subAsset = Resources.Load(GetStarterSavePath(10)) as TextAsset;
						System.IO.File.WriteAllText(Application.persistentDataPath + "/nw_save10.save", subAsset.text);
						// save11
						subAsset = Resources.Load(GetStarterSavePath(11)) as TextAsset;
						System.IO.File.WriteAllText(Application.persistentDataPath + "/nw_save11.save", subAsset.text);
						// save12
						subAsset = Resources.Load(GetStarterSavePath(12)) as TextAsset;
						System.IO.File.WriteAllText(Application.persistentDataPath + "/nw_save12.save", subAsset.text);
						
						
						// save01
						subAsset = Resources.Load("StarterSave/Tutor_save0") as TextAsset;
						System.IO.File.WriteAllText(Application.persistentDataPath + "/nw_save01.save", subAsset.text);
						// save21
						subAsset = Resources.Load("StarterSave/Tutor_save2") as TextAsset;
						System.IO.File.WriteAllText(Application.persistentDataPath + "/nw_save21.save", subAsset.text);
						// save20
						subAsset = Resources.Load("StarterSave/Tutor_save10") as TextAsset;
						System.IO.File.WriteAllText(Application.persistentDataPath + "/nw_save20.save", subAsset.text);
					}
				}
				else {
					HaveSaves = true;
				}
			}
			else {
				Debug.Log("RESET FILES");
				
				//сейвы релиза
				
				// save0
				TextAsset subAsset = Resources.Load(GetStarterSavePath(0)) as TextAsset;
				System.IO.File.WriteAllText(Application.persistentDataPath + "/nw_save0.save", subAsset.text);
				
				// save2
				subAsset = Resources.Load(GetStarterSavePath(2)) as TextAsset;
				System.IO.File.WriteAllText(Application.persistentDataPath + "/nw_save2.save", subAsset.text);
				
				
				// save10
				subAsset = Resources.Load(GetStarterSavePath(10)) as TextAsset;
				System.IO.File.WriteAllText(Application.persistentDataPath + "/nw_save10.save", subAsset.text);
				// save11
				subAsset = Resources.Load(GetStarterSavePath(11)) as TextAsset;
				System.IO.File.WriteAllText(Application.persistentDataPath + "/nw_save11.save", subAsset.text);
				// save12
				subAsset = Resources.Load(GetStarterSavePath(12)) as TextAsset;
				System.IO.File.WriteAllText(Application.persistentDataPath + "/nw_save12.save", subAsset.text);
			}
	}
	
	/// <summary>
	/// Gate for GLOBAL_LOAD, set in Start.
	/// </summary>
	public static bool IsLogoSceneFinished;
	public static bool HaveGogSaves;
	
	/// <summary>
	/// Localization component whose SetLang is called through Singletoon after a load.
	/// </summary>
	public H_Localization linker;
	
	public static H_Core Singletoon;
	
	public Texture TelegraphNormal;
	public Texture TelegraphHide;
	
	public GameObject TutorialGAMEOBJECT;
	public GameObject WheelGAMEOBJECT;
	public GameObject CheatsPanel;
	
	/// <summary>
	/// Gives every shared counter its starting value before Start loads into it. It reads the slot
	/// arrays of ConfigPanel.Singleton, so that must be assigned before this Awake runs.
	/// </summary>
	void Awake () {
		Singletoon = this;
		
		AdvCnfg.Respoun_X=0;
		AdvCnfg.Respoun_Y=0;
		// -1 leaves the respawn map unset until a save supplies one.
		AdvCnfg.Respoun_Map=-1;
		
		for(int i=0; i<ARR_case_HP.Length; i++) { ARR_case_HP[i] = new int_z(10000,string.Empty); ARR_parus_HP[i] = new int_z(10000,string.Empty); }
		for(int i=0; i<H_Achieves.AchValue.Length; i++) { H_Achieves.AchValue[i] = new int_z(0,string.Empty); }
		// -1 is the starting value of the ammunition index slot; GLOBAL_LOAD copies this slot into
		// SelectedAmunition_index.
		H_Achieves.AchValue[ (int)H_Achieves.AchType.Medium_AumIndex ].Set(-1);
		
		for(int i=0; i<Boarding.TrophyCounter.Length; i++) { Boarding.TrophyCounter[i] = new int_z(0,string.Empty); }
		for(int i=0; i<9; i++) { Fractions.Frac2Player[i] = new int_z(0,string.Empty); }
		
		ConfigPanel.Gold = new int_z(0,string.Empty);
		ConfigPanel.Piastr = new int_z(0,string.Empty);
		
		NewGlobalMap.Year = new int_z(0,string.Empty);
		NewGlobalMap.Month = new int_z(0,string.Empty);
		NewGlobalMap.Day = new int_z(0,string.Empty);
		ConfigPanel.Deposite = new int_z(0,string.Empty);
		
		Skills.RepairVal = new int_z(0,string.Empty);
		Skills.RepairLim = new int_z(0,string.Empty);
		Skills.HealChnc = new int_z(0,string.Empty);
		Skills.HealAuto = new int_z(0,string.Empty);
		Skills.ShootDstn = new int_z(0,string.Empty);
		Skills.ShootPrec = new int_z(0,string.Empty);
		Skills.ArtefEnerg = new int_z(0,string.Empty);
		Skills.ArtefPower = new int_z(0,string.Empty);
		Skills.SailManeur = new int_z(0,string.Empty);
		Skills.SailSpeed = new int_z(0,string.Empty);
		Skills.AbordDef = new int_z(0,string.Empty);
		Skills.AbordDmg = new int_z(0,string.Empty);
		
		Journal.Stat_Distance_Passed = new int_z(0,string.Empty);
		Journal.Stat_Done_Qwests = new int_z(0,string.Empty);
		Journal.Stat_Done_Legends = new int_z(0,string.Empty);
		
		Journal.Stat_SummarGold = new int_z(0,string.Empty);
		Journal.Stat_SummarTrade = new int_z(0,string.Empty);
		
		Journal.Stat_Canonballs = new int_z(0,string.Empty);
		Journal.Stat_CanonballsMiss = new int_z(0,string.Empty);
		
		Journal.Stat_Kills = new int_z(0,string.Empty);
		Journal.Stat_Lose = new int_z(0,string.Empty);
		Journal.Stat_Abordaged = new int_z(0,string.Empty);
		Journal.Stat_Abordaged_fail = new int_z(0,string.Empty);
		Journal.Stat_Escape = new int_z(0,string.Empty);
		Journal.Stat_Kills_Towers = new int_z(0,string.Empty);
		Journal.Stat_Kills_Monstr = new int_z(0,string.Empty);
		
		Journal.HAWK_far_shoot = new int_z(0,string.Empty);
		Journal.RAM_hits = new int_z(0,string.Empty);
		Journal.SPIDER_knipp_canonb = new int_z(0,string.Empty);
		Journal.SNAKE_pois_canonb = new int_z(0,string.Empty);
		
		NewGlobalMap.CurrentMapNumber=0;
		
		// Slots start empty and bought, except slots that link a perk to their own index and are
		// not officers, which start unbought. This is the same test that decides which slots have
		// a flag line in the base save.
		for(int a=0; a<ConfigPanel.Singleton.AllSlots_New.Length; a++) { 
			ConfigPanel.Singleton.AllSlots_eqindx[a] = new int_z(-1,string.Empty);
			ConfigPanel.Singleton.AllSlots_New[a].BuyedPerkSlot = true;
			for(int b=0; b<ConfigPanel.Singleton.AllSlots_eqindx.Length; b++) { 
				if(ConfigPanel.Singleton.AllSlots_New[a].MyPerkLink_1 == ConfigPanel.Singleton.AllSlots_New[a].Auto_InedxNumber ||
				   ConfigPanel.Singleton.AllSlots_New[a].MyPerkLink_2 == ConfigPanel.Singleton.AllSlots_New[a].Auto_InedxNumber) {
						   	if(ConfigPanel.Singleton.AllSlots_New[a].EquipType != AWE_global.SlotType.Officer_Abordage &&
					 		   ConfigPanel.Singleton.AllSlots_New[a].EquipType != AWE_global.SlotType.Officer_Canon &&
					 		   ConfigPanel.Singleton.AllSlots_New[a].EquipType != AWE_global.SlotType.Officer_Parus) {
								ConfigPanel.Singleton.AllSlots_New[a].BuyedPerkSlot = false;
							}
				}
			}
		}
		
		for(int a=0; a<ConfigPanel.Unvrs_item_Towar.Length; a++) { 
			ConfigPanel.Unvrs_item_Towar[a] = new int_z(0,string.Empty);
			ConfigPanel.Unvrs_item_Count[a] = new int_z(0,string.Empty);
			ConfigPanel.Unvrs_item_Where[a] = new int_z(0,string.Empty);
		}
	}
	
	private static AudioSource[] tempSounds;
	
	void Start ()
	{
		// Without cheats the cheat panel is destroyed.
		if(!CHEATS) { Destroy(CheatsPanel); }
		
		// PrevTime starts here so the first LateUpdate measures from this point.
		PrevTime = Time.realtimeSinceStartup;
		TF = 0.016F;
		// Screen.sleepTimeout is set to NeverSleep, so the device screen does not dim from
		// inactivity.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		IsLogoSceneFinished=true;
		
		// Files must exist before loading. Settings, base and quests are read here, while the map
		// is left to STRICT_LOAD and MapLoader.
		PROCREATE_FILES();
		GLOBAL_LOAD(true,true, false,true);
		
		// Water quality 0 or 1 selects the mobile water at that quality. Any other value switches
		// to the PC water at quality 1 and stores 2.
		if (H_input.WaterQuality==0 || H_input.WaterQuality==1) {
			T_Core.MySelf.SingletoneMobile.ChangeQuality(H_input.WaterQuality);
			T_Core.MySelf.SingletonePC.gameObject.SetActive(false);
			T_Core.MySelf.SingletoneMobile.gameObject.SetActive(true);
		}
		else {T_Core.MySelf.SingletonePC.ChangeQuality(1);
			H_input.WaterQuality=2;
			T_Core.MySelf.SingletonePC.gameObject.SetActive(true);
			T_Core.MySelf.SingletoneMobile.gameObject.SetActive(false);
		}
	}
	
	private static System.Action ps;
	private static float save_culldown_1sec = 0;
	
	/// <summary>
	/// Runs after every Update, so TF and the time scale are updated once per frame.
	/// </summary>
	void LateUpdate ()
	{	
		// Counts the save cooldown down and hides the Loader once it reaches zero.
		if( save_culldown_1sec > 0 ) { save_culldown_1sec -= TF; if( save_culldown_1sec <= 0 ) { H_InterfacePresetup.singletone.Loader.SetActive(false); } }
		
		// Measures real time, so slow motion does not change TF. A 0.2 s hitch is clamped to 0.05,
		// and a 0.0002 s frame is raised to 0.001.
		TF = Time.realtimeSinceStartup - PrevTime;
		PrevTime = Time.realtimeSinceStartup;
		if(TF>0.05f) TF = 0.05f;
		else if(TF<0.001f) TF = 0.001f;
		
		// Pause or a tutorial pause eases the time scale toward 0.0001; otherwise it eases back
		// toward UserSlowMo. Time.timeScale is written only while the two still differ.
		if(Pause || TUT.TutPause) {
			if(SystemSlowMo!=0.0001F) {
				H_math.FadeTF(ref SystemSlowMo, 0.0001F, 1.00F);
				Time.timeScale = SystemSlowMo;
			}
		}
		else {
			if(SystemSlowMo!=UserSlowMo) {
				H_math.FadeTF(ref SystemSlowMo, UserSlowMo, 1.00F);
				Time.timeScale = SystemSlowMo;
			}
		}
		
		
		// Play time grows only during gameplay outside pause and the tutorial, using unscaled time
		// so slow motion does not stretch it.
		if(Main_Gameplay)
		if(!Pause && !TUT.TUT_enabled) {
			mainGameplayTimeSession += Time.unscaledDeltaTime;
		}
	}
	
	/// <summary>
	/// Going to the background triggers a full save, which the cooldown drops if a save ran within
	/// the last second.
	/// </summary>
	void OnApplicationPause(bool pause)
	{
		if(pause) {
			GLOBAL_SAVE(true, true, true, true);
		}
	}
}
