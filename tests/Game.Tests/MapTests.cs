/*
 * Checks the world map: the grid and tile data of each map, opening and leaving the map, sailing
 * the icon by tap or drag around land, the clock and calendar with their hourly and daily work,
 * loading of tiles and locations near the ship at sea, and entering towns, forts and quest places.
 * Most tests start with Start, place the icon with PutIcon or by input at screen points of cells,
 * then run frames until the checked state settles. Town and Fort are read by position from
 * Events.Singletone.NewEventsList, and Quest rebuilds that list with those two first, so both stay
 * valid after a test adds its own quest.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The world map of the host's scene (map 0 of Resources/Maps: the start at cell 66,29, an island at 69–71 × 26–32 east of it,
	/// the town Town0 on the coast at 76,29, the fort Fort0 at 59,35, the islet location at 64,31), for a returning player past every tutorial
	/// who has chosen the difficulty.
	/// </summary>
	public class MapTests : GameScene
	{
		public MapTests() : base(true)
		{
			// Rewrites the settings file before the scene starts, setting its entry at index 21 to
			// True; a file of fewer than 22 lines makes the assignment throw
			// IndexOutOfRangeException.
			string[] settings = File.ReadAllLines(Save("nw_settings.save"));
			settings[21] = "True";
			File.WriteAllLines(Save("nw_settings.save"), settings);
		}

		static NewGlobalMap Map
		{
			get { return NewGlobalMap.singletone; }
		}

		static NewEvent Town
		{
			get { return Events.Singletone.NewEventsList[0]; }
		}

		static NewEvent Fort
		{
			get { return Events.Singletone.NewEventsList[1]; }
		}

		// The game starts: the menu plays on by itself and opens the map.
		static void Start()
		{
			Frames(40, 0.05f);
		}

		static void PutIcon(int x, int y)
		{
			// Both the visible icon and ShipPointVirtual move, since the checks in these tests
			// read the virtual point.
			Map.ShipPoint.position = Map.ShipPointVirtual = Cell(x, y);
			Frames(2);
		}

		static int GridX(Vector3 onMap)
		{
			// Map positions lie on the XZ plane: the grid column comes from x and the row from z.
			return NewGlobalMap.WrldToGridX(onMap.x);
		}

		static int GridY(Vector3 onMap)
		{
			return NewGlobalMap.WrldToGridY(onMap.z);
		}

		static NewEvent Quest(params SCR[] steps)
		{
			NewEvent quest = new GameObject("quest").AddComponent<NewEvent>();
			quest.NAME = "quest";
			quest.ENABLE.Set(1);
			quest.SCR = steps;
			// The new list keeps Town and Fort at indexes 0 and 1, where the two properties read
			// them, and drops the host's other events.
			Events.Singletone.NewEventsList = new[] { Town, Fort, quest };
			return quest;
		}

		[Fact]
		public void TheMapsDataFillTheGridAndTheShipComesToTheMapsSavedPlace()
		{
			Start();
			Assert.Equal(0, NewGlobalMap.CurrentMapNumber);
			// In grid, 1 marks land and 0 water: the island cell 70,29 is land and the start 66,29
			// is sea.
			Assert.Equal(1, NewGlobalMap.grid[70, 29]);
			Assert.Equal(0, NewGlobalMap.grid[66, 29]);
			Assert.Equal(0, NewGlobalMap.grid[10, 10]);
			Assert.True(NewGlobalMap.waterIndex[62, 22]);
			Assert.Equal(44, NewGlobalMap.prefIndex[69, 29]);
			Assert.Equal(90, NewGlobalMap.prefRotate[69, 29]);
			Assert.Equal(NewGlobalMap.GridToWrldX(69) * NewGlobalMap.SCALE_COORD, NewGlobalMap.prefOffsetX[69, 29], 1);
			Assert.True(NewGlobalMap.prefCollider[69, 29] && NewGlobalMap.prefQ_UP[69, 29] && NewGlobalMap.prefQ_RGHT[69, 29]);
			Assert.Equal("Islet", NewGlobalMap.prefLocation[64, 31]);
			Assert.Equal("", NewGlobalMap.prefLocation[66, 29]);

			// Loading another map replaces the grid and moves the ship to that map's saved place.
			MapLoader.singletone.LOAD_MAP(1);
			Assert.Equal(1, NewGlobalMap.CurrentMapNumber);
			Assert.Equal(0, NewGlobalMap.grid[70, 29]);
			Assert.Equal(1, NewGlobalMap.grid[9, 25]);
			Assert.Equal(-2.07f, Map.ShipPointVirtual.x, 3);
			MapLoader.singletone.LOAD_MAP(2);
			Assert.Equal(1, NewGlobalMap.grid[91, 6]);
			Assert.Equal(73, NewGlobalMap.prefIndex[91, 5]);
		}

		[Fact]
		public void TheGameOpensTheMapBehindTheBlackScreenWithTheIconAtTheShipsPlaceAndSaves()
		{
			Frames(1);
			GameObject other = UnityEngine.Object.Instantiate(T_Core.MySelf.Pref_Ranks[0]);
			// One second is taken off the start time, so the save's write time still compares as
			// later even if the file system stores it coarsely.
			DateTime before = DateTime.UtcNow.AddSeconds(-1);
			Start();
			Assert.True(H_Core.Main_Gameplay);
			Assert.True(NewGlobalMap.MapShowed);
			Assert.True(Map.gameObject.activeSelf);
			Assert.Equal("H_Camera_Map", H_camera.CurCamera.name);
			Assert.Equal(-0.1086863f, Map.ShipPoint.position.x, 4);
			Assert.Equal(-0.1626346f, Map.ShipPoint.position.z, 4);
			// A destroyed Unity object compares false, so this checks that the extra rank instance
			// was removed during start.
			Assert.False(other);
			Assert.False(T_Core.MyShip.GetComponent<Collider>().enabled);
			string date = NewGlobalMap.Day.Get() + " " + H_Localization.GetTextLang("month" + NewGlobalMap.Month.Get()) + " " + NewGlobalMap.Year.Get();
			Assert.Equal(date, Map.DateOutput.text);
			Assert.True(Town.SCR[0].visualComponent.activeInHierarchy);
			Assert.True(Fort.SCR[0].visualComponent.activeInHierarchy);
			Assert.True(File.GetLastWriteTimeUtc(Save("nw_save10.save")) > before);
		}

		[Fact]
		public void LeavingTheMapPutsTheShipAtSeaAtTheIconsPlaceAndRunsTheDelegate()
		{
			Start();
			PutIcon(65, 28);
			bool ran = false;
			NEW_UI_aditional.singletne.Ship_Map_TimeGoStop(() => ran = true);
			Frames(30, 0.05f);
			Assert.True(ran);
			Assert.False(NewGlobalMap.MapShowed);
			Assert.Equal("H_Camera_Main", H_camera.CurCamera.name);
			// Leaving re-centres the world: OFFSET becomes the icon's cell scaled by SCALE_COORD
			// and the ship stands at the origin.
			Assert.Equal(Cell(65, 28) * NewGlobalMap.SCALE_COORD, NewGlobalMap.OFFSET);
			Assert.Equal(0f, T_Core.MyShip.transform.position.x);
			Assert.Equal(0f, T_Core.MyShip.transform.position.z);
			Assert.True(T_Core.MyShip.GetComponent<Collider>().enabled);
			Assert.False(T_Core.MyShip.GetComponent<Rigidbody>().isKinematic);
			Assert.False(Map.gameObject.activeSelf);

			// at sea the delegate runs at once
			bool again = false;
			NEW_UI_aditional.singletne.Ship_Map_TimeGoStop(() => again = true);
			Assert.True(again);

			// and the map opens again
			Frames(30, 0.05f);
			Map.ShowMap(true);
			Frames(30, 0.05f);
			Assert.True(NewGlobalMap.MapShowed);
			Assert.Equal("H_Camera_Map", H_camera.CurCamera.name);
		}

		[Fact]
		public void ATapOnWaterSailsTheIconAroundLandAsTimePassesAndClearsTheFog()
		{
			Start();
			// Fog pieces with ManualSetAlpha within 0.1 of the town's cell start fully opaque; the
			// end of the test checks that sailing near lowered their alpha.
			MapHider[] overTown = Array.FindAll(NewGlobalMap.FogOfWar_mh, f => f.ManualSetAlpha && (f.transform.position - Cell(76, 29)).magnitude < 0.1f);
			Assert.NotEmpty(overTown);
			Assert.All(overTown, f => Assert.Equal(1f, f.SpriteRenderer.color.a));
			float hours = NewGlobalMap.DayProc;
			Tap(OnScreen(Cell(74, 29)));
			Assert.True(Map.WayPoints[0].gameObject.activeSelf);
			// Two hundred frames of 0.05 each, and on every one the icon's cell is water, so the
			// route to 74,29 never crosses the island.
			for (int i = 0; i < 200; i++)
			{
				Frames(1, 0.05f);
				Assert.Equal(0, NewGlobalMap.grid[GridX(Map.ShipPointVirtual), GridY(Map.ShipPointVirtual)]);
			}
			Assert.True(GridX(Map.ShipPointVirtual) >= 73);
			Assert.Equal(NewGlobalMap.lastPointWrite, NewGlobalMap.SwimTo);
			Assert.Equal(Map.PassedPointWay, Map.WayPoints[0].sprite);
			// Time passed when the hour either grew or wrapped past midnight: from 22.5 to 1.0 is
			// less than 22.5 - 20.
			Assert.True(NewGlobalMap.DayProc > hours || NewGlobalMap.DayProc < hours - 20);
			MapHider fog = Array.Find(NewGlobalMap.FogOfWar_mh, f => (f.transform.position - Map.ShipPoint.position).magnitude < 0.08f);
			Assert.False(fog.gameObject.activeSelf);
			Assert.All(overTown, f => Assert.True(f.SpriteRenderer.color.a < 1f));
		}

		[Fact]
		public void ADragFromTheShipDrawsWaypointsAndSailingStopsAtLand()
		{
			Start();
			Vector3 ship = Map.ShipPointVirtual;
			Vector2 from = OnScreen(ship), to = OnScreen(Cell(74, 29));
			Engine.mousePosition = from;
			Engine.Press(KeyCode.Mouse0);
			Engine.TouchDown(0, from);
			Frames(1);
			// The drag moves from the ship to the target in ten equal steps, one frame each.
			for (int i = 1; i <= 10; i++)
			{
				Engine.mousePosition = (Vector3)from + (Vector3)((to - from) * (i / 10f));
				Engine.TouchMove(0, Engine.mousePosition);
				Frames(1);
			}
			Engine.Release(KeyCode.Mouse0);
			Engine.TouchUp(0);
			Frames(1);
			Assert.True(NewGlobalMap.lastPointWrite >= 4);
			Assert.True(Map.WayPoints[3].gameObject.activeSelf);
			Frames(300, 0.05f);
			Assert.Equal(0, NewGlobalMap.lastPointWrite);
			// After 300 frames every waypoint is used up and the icon has stopped on water west of
			// the island's columns 69 to 71, since the straight drag runs into land.
			Assert.True(GridX(Map.ShipPointVirtual) < 69);
			Assert.Equal(0, NewGlobalMap.grid[GridX(Map.ShipPointVirtual), GridY(Map.ShipPointVirtual)]);
		}

		[Fact]
		public void AnOverloadedShipDoesNotSailAndShowsTheNotice()
		{
			Start();
			Vector3 ship = Map.ShipPointVirtual;
			// With the carrying multiplier at zero the ship counts as overloaded, so the tap on
			// water leaves ShipPointVirtual unchanged.
			ConfigPanel.GRUZOPODJOMmul = 0;
			Tap(OnScreen(Cell(64, 26)));
			Frames(20, 0.05f);
			Assert.Equal(ship, Map.ShipPointVirtual);
			Assert.Contains(H_Notify.singletone.NotifyText, t => t.text == H_Localization.GetTextLang("notf_overload"));
		}

		[Fact]
		public void AnHourRunsTheHourlyWorkAndUpdatesTheClock()
		{
			Start();
			// repairs (T_Core.HEAL_SHIP) wait while an enemy is near: their damage view is the battle's work
			NewControlling.EnemyInAGR = T_Core.MyShip;
			NEW_UI_aditional.singletne.UI_fight.SetActive(false);
			// The first step counts hours with a limit of 2; after one hour its saved counter is
			// 1, and by the third hour the quest is past that step.
			NewEvent quest = Quest(new SCR { cmd = 1, WAIT = true, param_int = new[] { 2 } }, new SCR { WAIT = true });
			ConfigPanel.__ArtefMagicMax = 100;
			ConfigPanel.__ArtefMagicCUR = 0;
			ConfigPanel.AddTovarUNIVERSAL(TowarListLoad.TEAM_rank_Wund1._SysIndex, 1);
			int healed = ConfigPanel.GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.Team_Abordage) + ConfigPanel.GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.Team_Parus)
				+ ConfigPanel.GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.Team_Canon);
			Skills.HealAuto.Set(5);
			NewGlobalMap.healToday = false;
			// From 8.5 one hour gives 9.5, and the clock shows the whole hour, 9:00.
			NewGlobalMap.DayProc = 8.5f;

			NewGlobalMap.DayProcAdd(1f, true);
			Assert.Equal("9:00", Map.Timer.text);
			// The hour also adds 5 magic from 0 under a maximum of 100, and with HealAuto at 5 and
			// healToday cleared it heals the one wounded rank into a crew slot, so the three crew
			// counts grow by one.
			Assert.Equal(5, ConfigPanel.__ArtefMagicCUR);
			Assert.Equal(1, quest.SCR[0].param_int_save.Get());
			Assert.Equal(0, ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_Wund1._SysIndex));
			Assert.Equal(healed + 1, ConfigPanel.GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.Team_Abordage) + ConfigPanel.GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.Team_Parus)
				+ ConfigPanel.GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.Team_Canon));

			NewGlobalMap.DayProcAdd(1f, true);
			NewGlobalMap.DayProcAdd(1f, true);
			Assert.Equal("11:00", Map.Timer.text);
			Assert.Equal(1, quest.EXE.Get());
		}

		[Fact]
		public void ANightAndADayPassIntoTheNextDayWithTheCrewsPayAndTheDate()
		{
			Start();
			NewControlling.EnemyInAGR = T_Core.MyShip;
			int day = NewGlobalMap.Day.Get();
			int pay = NewControlling.AccumTeamPay;
			// With cnt_summ at 10 the day's pay adds 5 to AccumTeamPay, which the TeamPayment
			// label shows.
			Team_managment_new.cnt_summ = 10;
			NewControlling.singletone.Morale.value = 100;
			// A fort with one day left to its block is disabled when the day turns.
			Fort.DaysTo_Block.Set(1);
			// 23.5 plus one hour crosses midnight, so the day number rises by one.
			NewGlobalMap.DayProc = 23.5f;

			NewGlobalMap.DayProcAdd(1f, true);
			Assert.Equal(day + 1, NewGlobalMap.Day.Get());
			Assert.Equal(pay + 5, NewControlling.AccumTeamPay);
			Assert.Equal((pay + 5).ToString(), NewControlling.singletone.TeamPayment.text);
			Assert.Equal(0, Fort.ENABLE.Get());
			Assert.StartsWith((day + 1) + " ", Map.DateOutput.text);
		}

		[Fact]
		public void AMonthHasThirtyDaysAndAYearTwelveMonths()
		{
			Start();
			NewGlobalMap.Day.Set(29);
			NewGlobalMap.Month.Set(4);
			// Day 29 of month 4 goes to 30, then to day 1 of month 5; day 30 of month 12 goes to
			// day 1 of month 1 of the next year.
			Map.NextDay();
			Assert.Equal(30, NewGlobalMap.Day.Get());
			Map.NextDay();
			Assert.Equal(1, NewGlobalMap.Day.Get());
			Assert.Equal(5, NewGlobalMap.Month.Get());
			int year = NewGlobalMap.Year.Get();
			NewGlobalMap.Day.Set(30);
			NewGlobalMap.Month.Set(12);
			Map.NextDay();
			Assert.Equal(1, NewGlobalMap.Day.Get());
			Assert.Equal(1, NewGlobalMap.Month.Get());
			Assert.Equal(year + 1, NewGlobalMap.Year.Get());
		}

		[Fact]
		public void ADepositGainsOnDaysOneEightSixteenAndTwentyThreeUpToFifteenThousand()
		{
			Start();
			NewGlobalMap.Day.Set(7);
			ConfigPanel.Deposite.Set(1000);
			Map.NextDay();
			// Day 7 to 8 gains 2%, 1000 becoming 1020; day 8 to 9 gains nothing.
			Assert.Equal(1020, ConfigPanel.Deposite.Get());
			Map.NextDay();
			Assert.Equal(1020, ConfigPanel.Deposite.Get());
			NewGlobalMap.Day.Set(15);
			ConfigPanel.Deposite.Set(50);
			Map.NextDay();
			// Day 15 to 16: a deposit of 50 becomes 52.
			Assert.Equal(52, ConfigPanel.Deposite.Get());
			NewGlobalMap.Day.Set(22);
			ConfigPanel.Deposite.Set(14900);
			Map.NextDay();
			// Day 22 to 23 stops at 15000, where 2% on 14900 would reach 15198.
			Assert.Equal(15000, ConfigPanel.Deposite.Get());
			NewGlobalMap.Day.Set(30);
			Map.NextDay();
			// At the cap the turn to day 1 adds nothing, and a zero deposit stays zero.
			Assert.Equal(15000, ConfigPanel.Deposite.Get());
			NewGlobalMap.Day.Set(22);
			ConfigPanel.Deposite.Set(0);
			Map.NextDay();
			Assert.Equal(0, ConfigPanel.Deposite.Get());
		}

		[Fact]
		public void NoPathLeadsOntoLand()
		{
			Start();
			Vector2[] none = Map.Drag_free;
			Tap(OnScreen(Cell(70, 29)));
			// A tap on land leaves Drag_free as the same array, so no path was built; the ship
			// still ends on water west of the island.
			Assert.Same(none, Map.Drag_free);
			Frames(300, 0.05f);
			Assert.Equal(0, NewGlobalMap.grid[GridX(Map.ShipPointVirtual), GridY(Map.ShipPointVirtual)]);
			Assert.True(GridX(Map.ShipPointVirtual) < 69);
		}

		[Fact]
		public void AtSeaTheLandAndLocationsNearTheShipAreLoadedAndTheFarOnesNot()
		{
			Start();
			// A quest place for the Islet location at cell 63,27, its coordinates scaled by
			// SCALE_COORD like OFFSET.
			NewEvent quest = Quest(new SCR { cmd = 78, WAIT = true, param_int = new[] { 0 }, param_str = new[] { "Islet" },
				param_flo = new[] { Cell(63, 27).x * NewGlobalMap.SCALE_COORD, Cell(63, 27).z * NewGlobalMap.SCALE_COORD, 0f } });
			LeaveMap();
			GameObject tile = NewGlobalMap.prefGO[69, 29];
			Assert.NotNull(tile);
			Assert.Equal(4, tile.transform.childCount);
			Assert.Equal(Quaternion.Euler(0, 90, 0).eulerAngles, tile.transform.rotation.eulerAngles);
			// Loaded tiles stand at their stored offset minus OFFSET, the world being shifted by
			// the ship's place.
			Assert.Equal(NewGlobalMap.prefOffsetX[69, 29] - NewGlobalMap.OFFSET.x, tile.transform.position.x, 3);
			Assert.NotNull(NewGlobalMap.prefGO[64, 31]);
			// A cell five rows off, the town and the fort stay unloaded, while the islet at 64,31
			// and the nearby quest place are built.
			Assert.Null(NewGlobalMap.prefGO[69, 27 + 5]);
			Assert.Null(Town.loadedLocation);
			Assert.Null(Fort.loadedLocation);
			Assert.NotNull(quest.SCR[0].microLocation.GetComponent<MicroEvent>());
			AudioSource music = H_Sound_Music.singletone.GetComponent<AudioSource>();
			Assert.Contains(music.clip, new[] { H_Sound_Music.singletone.Tracks[0], H_Sound_Music.singletone.Tracks[1] });

			// the compass marks the nearest points: the fort north-west, the town east, then the wreck north
			NewControlling.EnemyInAGR = T_Core.MyShip;
			NewGlobalMap.DayProcAdd(1f, false);
			Transform[] marks = Compass.singletone.Marks;
			Assert.True(marks[0].gameObject.activeSelf && marks[1].gameObject.activeSelf && marks[2].gameObject.activeSelf);
			Assert.InRange(marks[0].localRotation.eulerAngles.z, 30f, 70f);
			Assert.InRange(marks[1].localRotation.eulerAngles.z, 260f, 280f);
			Assert.InRange(Mathf.DeltaAngle(0, marks[2].localRotation.eulerAngles.z), -10f, 10f);

			// the fog over the map point of the ship at sea clears
			MapHider fog = Array.Find(NewGlobalMap.FogOfWar_mh, f => f.gameObject.activeSelf && (f.transform.position - Cell(58, 24)).magnitude < 0.08f);
			fog.ManualUpdate(Cell(58, 24));
			Assert.False(fog.gameObject.activeSelf);

			Map.ClearOpenWorld();
			// Unity destroys objects at the end of the frame, so one frame runs before the tile
			// and the quest place compare false.
			Frames(1);
			Assert.False(NewGlobalMap.prefGO[69, 29]);
			Assert.False(quest.SCR[0].microLocation);
		}

		[Fact]
		public void ALocationIsBuiltFromItsFileWithItsSpawnPointsPartsNpcAndChest()
		{
			Start();
			NewGlobalMap.OFFSET = Vector3.zero;
			NewGlobalMap.DayProc = 12;
			GameObject town = Location_Load.singletone.LOAD("Town0", new Vector3(0.1f, 0, 0.2f), 90, true);
			// The map point is scaled by 320 on both axes here: 0.1 and 0.2 give 32 and 64.
			Assert.Equal(new Vector3(32, 0, 64), town.transform.position);
			Assert.Equal(3, town.transform.childCount);
			Assert.False(town.transform.GetChild(2).gameObject.activeSelf);
			Assert.StartsWith("NPC(Clone)", town.transform.GetChild(2).name);
			// the first spawn point, 6 west of the town's middle, turned with the town
			Assert.Equal(32f, Location_Load.singletone.PlayerSpoun[0].position.x, 3);
			Assert.Equal(70f, Location_Load.singletone.PlayerSpoun[0].position.z, 3);

			NewGlobalMap.DayProc = 23;
			// At hour 23 the night NPC is built; at hour 12 the day NPC stands inactive as the
			// third child.
			GameObject night = Location_Load.singletone.LOAD("Town0", Vector3.zero, 0, false);
			Assert.StartsWith("NPC_night", night.transform.GetChild(2).name);

			GameObject fort = Location_Load.singletone.LOAD("Fort0", Vector3.zero, 0, false);
			Assert.Equal("SYS_network", fort.GetComponentInChildren<ShipSpoun>().ShipID);

			GameObject islet = Location_Load.singletone.LOAD("Islet", Vector3.zero, 0, false);
			PickUp chest = islet.GetComponentInChildren<PickUp>();
			// The islet's chest has Type -1 and a count between 10 and 50.
			Assert.Equal(-1, chest.Type);
			Assert.InRange(chest.Count, 10, 50);

			// the developers' build reads the files from its own folder: a missing one is said, and nothing is built
			H_Core.DEV_MODE = true;
			Assert.Null(Location_Load.singletone.LOAD("Islet", Vector3.zero, 0, false));
			Assert.False(T_Core.LocaLoad);
		}

		[Fact]
		public void EnteringATownSetsTheTownForItsButtonsAndQuestsAndLeavingUndoesIt()
		{
			Start();
			// The icon next to Town0 at 76,29, within reach of its button.
			PutIcon(75, 29);
			Town.SCR[0].param_tovar = new[] { TowarListLoad.Rum };
			Town.SCR[0].visualComponent.GetComponent<H_UI_button>().DelegateAction();
			Frames(30, 0.05f);
			Assert.False(NewGlobalMap.MapShowed);
			TownDetector detector = Town.loadedLocation.GetComponent<TownDetector>();
			Assert.Equal(Town, detector.eventLink);
			Assert.Equal(11, T_Core.MyShip.gameObject.layer);
			Assert.True(Events.InTown);
			Assert.True(Events.InTown_serv_market);
			Assert.Equal(Town, Events.Town_Event);
			// Entering sets the town's storage index, its faction, the sale list from its first
			// step's param_tovar and the respawn point at the town's cell.
			Assert.Equal(1001, Events.InTown_SAVEINDEX);
			Assert.Equal(1, Events.InTownFortFraction);
			Assert.Equal(new[] { TowarListLoad.Rum }, Events.InTown_sale_list);
			Assert.Equal(1, TownDetector.EnterCount);
			Assert.Equal(0, AdvCnfg.Respoun_Map);
			Assert.Equal(Cell(76, 29).x, AdvCnfg.Respoun_X, 4);
			Assert.Equal(1, Town.EXE.Get());

			// Moving the ship 40 units west takes it out of the town's detector, and every town
			// value is cleared.
			T_Core.MyShip.transform.position += new Vector3(-40, 0, 0);
			Frames(20, 0.05f);
			Assert.False(Events.InTown);
			Assert.Null(Events.Town_Event);
			Assert.False(Events.InTown_serv_market);
			Assert.Equal(0, Town.EXE.Get());
			Assert.True(Town.SCR[0].visualComponent.activeSelf);
		}

		[Fact]
		public void SailingIntoAFortSetsItsFightAndFractionAndSailingOutUndoesIt()
		{
			Start();
			PutIcon(57, 33);
			LeaveMap();
			FortDetector detector = Fort.loadedLocation.GetComponent<FortDetector>();
			Assert.Equal(2, detector.Fraction);
			Assert.False(Events.InFortBatllt);
			// Five units west of the fort is inside its detector and starts the fort battle with
			// faction 2; 60 further west ends it.
			T_Core.MyShip.transform.position = Fort.loadedLocation.transform.position + new Vector3(-5, 0, 0);
			Frames(20, 0.05f);
			Assert.True(Events.InFortBatllt);
			Assert.Equal(2, Events.InTownFortFraction);
			T_Core.MyShip.transform.position += new Vector3(-60, 0, 0);
			Frames(20, 0.05f);
			Assert.False(Events.InFortBatllt);
			// what the ship's controls do when it sails into another cell: the fort, now six cells off, goes
			Map.OpenWorld(false, true);
			Frames(1);
			Assert.False(Fort.loadedLocation);
		}

		[Fact]
		public void AMapPointLightsUpInReachAndEntersButNotWhilePausedOrWithAMessageOpen()
		{
			Start();
			PointOnMap fort = Fort.SCR[0].visualComponent.GetComponent<PointOnMap>();
			Assert.False(fort.ClickHighlight.activeSelf);
			PutIcon(57, 34);
			Assert.True(fort.ClickHighlight.activeSelf);
			Assert.True(fort.MyCollision.enabled);
			H_UI_button button = fort.GetComponent<H_UI_button>();

			// An open message blocks the entry, as does H_Core.Pause; only with both cleared does
			// the button set Answer_FORVARD and leave the map.
			H_Message.ShowMessage("ok", "ok", null);
			button.DelegateAction();
			Frames(30, 0.05f);
			Assert.True(NewGlobalMap.MapShowed);
			H_Message.singletone.Act_Btn_1();

			H_Core.Pause = true;
			button.DelegateAction();
			Frames(30, 0.05f);
			Assert.True(NewGlobalMap.MapShowed);
			H_Core.Pause = false;

			button.DelegateAction();
			Assert.True(Fort.Answer_FORVARD);
			Frames(30, 0.05f);
			Assert.False(NewGlobalMap.MapShowed);
			Assert.NotNull(Fort.loadedLocation);
		}

		[Fact]
		public void ATapNearAQuestsTargetListsTheQuest()
		{
			Start();
			GameObject target = new GameObject("target");
			target.transform.position = Cell(62, 31);
			NewEvent quest = Quest(new SCR { cmd = 77, WAIT = true, param_int = new[] { 0 }, visualComponent = target });
			quest.NAME = "Quest0";
			// A tap one cell from the target at 62,31 opens the quest list, and a tap far off at
			// 75,40 closes it.
			Tap(OnScreen(Cell(63, 31)));
			Assert.True(Map.QwestList.gameObject.activeSelf);
			Assert.Contains(H_Localization.GetTextLang("Quest0"), Map.QwestListText.text);
			Tap(OnScreen(Cell(75, 40)));
			Assert.False(Map.QwestList.gameObject.activeSelf);
		}
	}
}
