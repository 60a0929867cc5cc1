using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
	/// <summary>
	/// Builds the plainest scene of each level that the game's code needs, as the Unity project's scenes would hold it:
	/// one object a scene component, every unassigned reference filled (a game component with the scene's instance, when it has one;
	/// art, sound and UI pieces with blank placeholders), then the objects switched on in the order the code needs.
	/// </summary>
	public static class Scene
	{
		/// <summary>
		/// Components of this assembly are the game's own: they are filled with the scene's
		/// instance, never with a blank.
		/// </summary>
		static readonly Assembly game = typeof(H_Core).Assembly;
		/// <summary>
		/// One component per type. A type on several objects (Camera, H_camera, Light, Image) keeps
		/// the last one built.
		/// </summary>
		static readonly Dictionary<Type, Component> instances = new Dictionary<Type, Component>();
		/// <summary>
		/// Parent of every new placeholder. It is swapped while a prefab, ship or aim is filled, so
		/// that their parts land inside it, and then restored.
		/// </summary>
		static Transform placeholders;

		// Level 1: the scene's components, each on its own object (named as the code finds it), in the order they wake up.
		static readonly (string name, Type[] components)[] level1 =
		{
			("H_math", new[] { typeof(H_math) }),
			("MainDirectionLight", new[] { typeof(Light) }),
			("H_light", new[] { typeof(Light) }),
			("ConfigPanel", new[] { typeof(ConfigPanel) }),
			("TowarListLoad", new[] { typeof(TowarListLoad) }),
			("TowarStartSetup_Load", new[] { typeof(TowarStartSetup_Load) }),
			("ShipListLoader", new[] { typeof(ShipListLoader) }),
			("T_Core", new[] { typeof(T_Core) }),
			("H_core", new[] { typeof(H_Core), typeof(H_input), typeof(H_Localization), typeof(H_light), typeof(H_Gamepad) }),
			("Events", new[] { typeof(Events) }),
			("TUT", new[] { typeof(TUT) }),
			("Journal", new[] { typeof(Journal) }),
			("NewGlobalMap", new[] { typeof(NewGlobalMap) }),
			("Compass", new[] { typeof(Compass) }),
			("NewControlling", new[] { typeof(NewControlling) }),
			("Zoom_Info", new[] { typeof(Zoom_Info) }),
			("H_Menu", new[] { typeof(H_Menu) }),
			("H_profile", new[] { typeof(H_profile) }),
			("H_Message", new[] { typeof(H_Message) }),
			("GUIWindowsController", new[] { typeof(GUIWindowsController) }),
			("Settings_mobile", new[] { typeof(Settings_mobile) }),
			("H_Settings", new[] { typeof(H_Settings) }),
			("WeatherController", new[] { typeof(WeatherController) }),
			("NEW_UI_aditional", new[] { typeof(NEW_UI_aditional) }),
			("H_Notify", new[] { typeof(H_Notify) }),
			("H_InterfacePresetup", new[] { typeof(H_InterfacePresetup) }),
			("H_blackScreen", new[] { typeof(Image), typeof(H_blackScreen) }),
			("H_UI_Resizer", new[] { typeof(H_UI_Resizer) }),
			("H_Network", new[] { typeof(PhotonView), typeof(H_Network) }),
			("InfoBarMobile", new[] { typeof(InfoBarMobile) }),
			("Location_Load", new[] { typeof(Location_Load) }),
			("M_Event_ResultWin", new[] { typeof(M_Event_ResultWin) }),
			("MapLoader", new[] { typeof(MapLoader) }),
			("QWEST_window", new[] { typeof(QWEST_window) }),
			("SeaHeightGrid", new[] { typeof(SeaHeightGrid) }),
			("Team_managment_new", new[] { typeof(Team_managment_new) }),
			("Trum_managment_new", new[] { typeof(Trum_managment_new) }),
			("UI_Hold", new[] { typeof(UI_Hold) }),
			("InfoShipParamsMobile", new[] { typeof(InfoShipParamsMobile) }),
			("Monetiz", new[] { typeof(Monetiz) }),
			("Monetiz_Bought", new[] { typeof(Monetiz_Bought) }),
			("ConfigTeamMobile", new[] { typeof(ConfigTeamMobile) }),
			("Auto_camera", new[] { typeof(Auto_camera) }),
			("H_Camera_Main", new[] { typeof(Camera), typeof(AudioListener), typeof(H_camera) }),
			("H_Camera_Map", new[] { typeof(Camera), typeof(AudioListener), typeof(H_camera) }),
			("H_Camera_Zoom", new[] { typeof(Camera), typeof(AudioListener), typeof(H_camera) }),
			("FreeCamera", new[] { typeof(Camera), typeof(AudioListener), typeof(H_camera) }),
			("CameraNPC", new[] { typeof(Camera), typeof(AudioListener), typeof(H_camera) }),
			("_MainMenuBG", new Type[0]),
			("EventSystem", new[] { typeof(EventSystem) }),
			("H_Sound_Music", new[] { typeof(AudioSource), typeof(H_Sound_Music) }),
		};

		// Windows that the scene holds closed: the code opens them.
		static readonly HashSet<string> closed = new HashSet<string> { "UI_Hold", "ConfigTeamMobile" };

		// Scene content that a blank placeholder cannot stand for: the field (Type.name) and what the scene holds in it.
		static readonly Dictionary<string, Func<object>> content = new Dictionary<string, Func<object>>
		{
			["NewGlobalMap.MapHider"] = () => Prefab("MapHider", typeof(SpriteRenderer), typeof(MapHider)),
			["H_Menu.UserMainUI"] = () => Placeholder("UserMainUI", true).AddComponent<CanvasGroup>().gameObject,
			["Settings_mobile.Language"] = () => Choices("Language", "English", "Deutsch", "Українська", "Русский"),
			["Settings_mobile.WaterQ"] = () => Choices("WaterQ", "low", "mid", "high"),
			["Settings_mobile.Difficulty"] = () => Choices("Difficulty", "low", "mid", "high"),
			["Settings_mobile.CamCinemat"] = () => Ranged("CamCinemat", 0, 100),
			["Settings_mobile.googlePlayButton"] = () => Part<GPGSButton>("googlePlayButton").gameObject,
			["NEW_UI_aditional.UI_RateMeDialog"] = () => Rated(Window<RateMeDialog>("UI_RateMeDialog")),
			["RateMeDialog.starsGroup"] = () => Stars(),
			["NEW_UI_aditional.PopupInfoViewMobilePrefab"] = () => Whole<PopupInfoViewMobile>(Prefab("PopupInfoView")),
			["H_Message.MsgPopupPrefab"] = () => Whole<H_UI_popup_text>(Prefab("MsgPopup", typeof(Text))),
			["H_Message.Btns"] = () => Blanks<Button>(3),
			["H_Menu.SettingsMobile"] = () => instances[typeof(Settings_mobile)],
			["Settings_mobile.creditsWindow"] = () => ClosedWindow(Part<BaseWindow>("creditsWindow")),
			["NewControlling.moralePC"] = () => PcOnly(Ranged("moralePC", 0, 100)),
			["NewControlling.moraleMobile"] = () => PhoneOnly(Explained(Ranged("moraleMobile", 0, 100), "HintMorale2")),
			["Monetiz.MonetizBtn"] = () => Blanks<Button>(15),
			["Monetiz.MonetizRaw"] = () => Blanks<RawImage>(15),
			["Monetiz_Bought.TowImage"] = () => Rewards(5),
			["NEW_UI_aditional.UI_monetization_bougth"] = () => FlyingIcon(Placeholder("UI_monetization_bougth", false)),
			["ConfigPanel.BackBtn"] = () => Closed(WithButton("BackBtn").transform).gameObject,
			["ConfigPanel.Twn_Btn_MAIL"] = () => Placeholder("Twn_Btn_MAIL", false),
			["ConfigPanel.Twn_Btn_MAIL_TownVisit"] = () => Placeholder("Twn_Btn_MAIL_TownVisit", false),
			["ConfigPanel.ItemsPredlog_LIST"] = () => Rows("ItemsPredlog_LIST", PredlogRow()).transform,
			["UI_Hold.ContentList"] = () => ((ConfigPanel)instances[typeof(ConfigPanel)]).ItemsPredlog_LIST.gameObject,
			["UI_Hold.ItemList"] = () => Rows("ItemList", HoldRow()),
			["UI_Hold.Trum_Categories"] = () => Categories(),
			["UI_Hold.All"] = () => Category(0),
			["UI_Hold.Cannons"] = () => Category(1),
			["UI_Hold.Rigging"] = () => Category(2),
			["UI_Hold.Artefacts"] = () => Category(3),
			["UI_Hold.Equipment"] = () => Category(4),
			["UI_Hold.Goods"] = () => Category(5),
			["UI_Hold.CapacityTXT"] = () => Placeholder("CapacityTXT", true).AddComponent<Text>().gameObject,
			["UI_Hold.SellWeightTXT"] = () => Placeholder("SellWeightTXT", true).AddComponent<Text>().gameObject,
			["UI_Hold.SellTenTXT"] = () => OnSellTen("SellTenTXT"),
			["UI_Hold.SellTenTitle"] = () => OnSellTen("SellTenTitle"),
			["InfoShipParamsMobile.parameterPrefab"] = () => Whole<InfoShipParameter>(Prefab("InfoShipParameter")),
			["InfoShipParamsMobile.parametersPanel"] = () => instances[typeof(InfoShipParamsMobile)].GetComponent<RectTransform>(),
			["UI_Hold.craftComponentPrefab"] = () => Parts(Prefab("CraftComponent", typeof(CraftComponentMobile)), ("icon", typeof(Image)), ("count", typeof(Text))).GetComponent<CraftComponentMobile>(),
			["H_logos.logos"] = () => new[] { Placeholder("logo 1", false), Placeholder("logo 2", false) },
			["TowarListLoad.prefTowar"] = () => TovarPrefab(),
			["ConfigPanel.TowarsList"] = () => instances[typeof(TowarListLoad)].transform,
			["ConfigPanel.AllSlots_New"] = () => Slots(),
			["NewGlobalMap.AllMapSliced"] = () => MapSlices(),
			["NewGlobalMap.WayPoints"] = () => Blanks<SpriteRenderer>(270),
			["NewGlobalMap.MySelection"] = () => Drawn("MySelection").transform,
			["NewGlobalMap.CONT_33"] = () => LandTile("CONT_33"),
			["NewGlobalMap.CONT_44"] = () => LandTile("CONT_44"),
			["NewGlobalMap.CONT_52"] = () => LandTile("CONT_52"),
			["NewGlobalMap.CONT_63"] = () => LandTile("CONT_63"),
			["NewGlobalMap.CONT_73"] = () => LandTile("CONT_73"),
			["NewGlobalMap.CONT_95"] = () => LandTile("CONT_95"),
			["Events.NewEventsList"] = () =>
			{
				// the tutorial's towns: Janetta, where its town lesson sends the ship, and Amelia, where its journal lesson does
				NewEvent janetta = MapPlace("Janetta", 1003, 34, 1, 54, 31);
				// janetta is made first because Letter needs it. The list then puts it after the
				// events that point at it. TownMarket later picks the entries whose first step is
				// cmd 34: Town0, Janetta and Amelia. The four places' save indexes, 1001 to 1004,
				// are distinct.
				return new[] { MapPlace("Town0", 1001, 34, 1, 76, 29), MapPlace("Fort0", 1002, 321, 2, 59, 35), FirstQuest(), FirstLegend(), Letter(janetta), Wreck(), PirateEncounter(), janetta, MapPlace("Amelia", 1004, 34, 1, 77, 22) };
			},
			["Journal.Task_List"] = () => Repeat(() => ListRow("Task"), 10),
			["Journal.Legend_List"] = () => Repeat(() => ListRow("Legend"), 10),
			["Journal.Legend_Describe"] = () => Scrolled("Legend_Describe"),
			["Journal.Goods_Tovars"] = () => Repeat(() => GoodsCell(), 9),
			["Journal.Status_Progress"] = () => Repeat(() => StatusBar(), 9),
			["Journal.Statistic_Text"] = () => Repeat(() => Placeholder("Statistic_Text", true).AddComponent<Text>(), 15),
			["Location_Load.Prefabs"] = () => LocationParts(),
			["Location_Load.NPC_night"] = () => Npc("NPC_night"),
			["Location_Load.Loca_Holder"] = () => Prefab("Loca_Holder"),
			["T_Core.Pref_PickUp"] = () => PickUps(),
			["NEW_UI_aditional.UI_SwitchToMap"] = () => WithButton("UI_SwitchToMap"),
			["H_Network.torn1"] = () => Tornado("torn1", false),
			["H_Network.torn2"] = () => Tornado("torn2", true),
			["H_Menu.Menu"] = () => Placeholder("Menu", false),
			["M_Event_ResultWin.MySelf"] = () => Placeholder("MySelf", false),
			["Events.FightBAR_icon"] = () => FightBarIcons(),
			["Events.FightBar_event"] = () => new NewEvent[3],
			["H_InterfacePresetup.NewTutorial"] = () => instances[typeof(TUT)].gameObject,
			["NEW_UI_aditional.UI_evnt_revard"] = () => Placeholder("UI_evnt_revard", false),
			["NEW_UI_aditional.UI_slot_predlog"] = () => Placeholder("UI_slot_predlog", false),
			["NEW_UI_aditional.UI_Journal"] = () => Placeholder("UI_Journal", false),
			["NEW_UI_aditional.UI_conf"] = () => Placeholder("UI_conf", false),
			["UI_Hold.TUT_Coord_Item"] = () => null,
			["H_camera.FirstEyeCamera"] = () => null,
			["H_camera.SecondEyeCamera"] = () => null,
			// what a camera pans with and turns to: its own place, until the code sets one
			["H_camera.Pan_As_Align_To_Object"] = () => null,
			["H_camera.Rot_As_Fallow_object"] = () => null,
			["NEW_UI_aditional.UI_faction_change_mobile"] = () => Placeholder("UI_faction_change_mobile", false),
			["NEW_UI_aditional.UI_fight"] = () => Placeholder("UI_fight", false),
			["H_Settings.SettingsWindow"] = () => Placeholder("SettingsWindow", false),
			["TUT.MenuTutorBtnTitle"] = () => Translated("MenuTutorBtnTitle", "Tutorial"),
			["TUT.MenuTutorBtnTitleShadow"] = () => Translated("MenuTutorBtnTitleShadow", "Tutorial"),
			["TUT.TaskWindow"] = () => TaskWindow(),
			["TUT.Coord_SwitchMap"] = () => WithButton("Coord_SwitchMap").transform,
			["NewControlling.SpeedToggle_Icon"] = () => IconBesideButton("SpeedToggle"),
			["TUT.Lock_Journ"] = () => Buttons("Lock_Journ", 1)[0],
			["TUT.Coord_AmunChange"] = () => Buttons("Coord_AmunChange", 1)[0].transform,
			["NewControlling.BTTN_ZOOM"] = () => Buttons("BTTN_ZOOM", 1)[0],
			["NewControlling.CANON_SHOOT_BUTTON_ICON"] = () => ShootIcon(),
			["TUT.Location_tutor4"] = () => ShipPrefab(),
			["TUT.TutorImages"] = () => Blanks<Sprite>(16),
			["TUT.Lock_MoveAllLeft"] = () => Buttons("Lock_MoveAllLeft", 1)[0],
			["TUT.Lock_MoveAllRight"] = () => Buttons("Lock_MoveAllRight", 1)[0],
			["TUT.CamAlignBtn"] = () => Buttons("CamAlignBtn", 1)[0],
			["Team_managment_new.team_hire"] = () => Ribbon("team_hire", 3),
			["Team_managment_new.GradeButtons"] = () => Buttons("GradeButton", 3),
			["Team_managment_new.MoveBtns"] = () => Buttons("MoveBtn", 15),
			["ConfigTeamMobile.teamManageShip"] = () => DropAreas(CrewPanel("teamManageShip", 40)),
			["ConfigTeamMobile.teamManageTavern"] = () => CrewPanel("teamManageTavern", 6),
			["TUT.Coord_TeamBtn"] = () => Buttons("Coord_TeamBtn", 1)[0].transform,
			["TUT.Coord_TavernaBtn"] = () => Buttons("Coord_TavernaBtn", 1)[0].transform,
			["TUT.Coord_Crewman_Upgrade"] = () => null,
			["Trum_managment_new.Trum_Categories"] = () => Buttons("Trum_Category", 10),
			["Trum_managment_new.Storage_Categories"] = () => Buttons("Storage_Category", 10),
			["Trum_managment_new.Market_Categories"] = () => Buttons("Market_Category", 10),
			["T_Core.SingletonePC"] = () => Part<SeaWaterAnim>("Sea PC", typeof(MeshRenderer)),
			["T_Core.SingletoneMobile"] = () => Part<SeaWaterAnim>("Sea mobile", typeof(MeshRenderer)),
			["Events.SkyBoxTranform"] = () => SkyBox(),
			["T_Core.Pref_Ranks"] = () => Repeat(ShipPrefab(), 10),
			["Ship.Telegraph_LEFT"] = () => Side("Telegraph_LEFT"),
			["Ship.Telegraph_RIGHT"] = () => Side("Telegraph_RIGHT"),
			["NewGlobalMap.ShipPoint"] = () => MapShip(),
			["Ship.MyMarker"] = () => Marker(),
			["Ship.MyShootPoints"] = () => ShootPoints(6),
			["T_Core.DelayAttak"] = () => Prefab("DelayAttak", typeof(DelayDamageProc)),
			["T_Core.Octopus"] = () => Octopus(),
			["T_Core.MinePrefab"] = () => Prefab("Mine", typeof(MineOnWaves)),
			["T_Core.FastRepair_Pref"] = () => Effect("FastRepair"),
			["T_Core.FastRELOADER_Pref"] = () => Effect("FastRELOADER"),
			["T_Core._Telegraph"] = () => Aim("Telegraph", true),
			["Telegraph.Wide"] = () => Drawn("Wide"),
			["Telegraph.Mid"] = () => Drawn("Mid"),
			["Telegraph.Thin"] = () => Drawn("Thin"),
			["Telegraph.Circle"] = () => Drawn("Circle"),
			["H_Sound_Music.Tracks"] = () => Blanks<AudioClip>(12),
			["Ship.NotFirstPerson"] = () => Drawn("NotFirstPerson"),
			["Ship.FlagsArray"] = () => new[] { Flag("flag"), Flag("faction flag") },
			["Ship.ArtefactGO"] = () => Repeat(() => ArtefactPlace(), 4),
			["Ship.BoardingMAIN"] = () => Whole<Boarding>(Placeholder("BoardingMAIN", true)),
			["NewControlling.CamAlign"] = () => CamAligns(),
			["NewControlling.CamAlignHP"] = () => Blanks<Image>(3),
			["NewControlling.CamShipLink"] = () => new Ship[3],
			["NewControlling.ShipRankIcons"] = () => Blanks<Sprite>(11),
			["NewControlling.BoardingResult"] = () => Placeholder("BoardingResult", false),
			["Events.init_param"] = () => new ShipParams[ArrayLength],
			["Events.init_loot"] = () => new Loot[ArrayLength],
			["NewControlling.AmunList_group"] = () => Placeholder("AmunList_group", false),
			["NewControlling.settingsWindows"] = () => Placeholder("settingsWindows", false),
			["NEW_UI_aditional.UI_conf_skill"] = () => Placeholder("UI_conf_skill", false),
			["H_Network.MAIN_List"] = () => Placeholder("MAIN_List", false),
			["H_Network.NewChatInput"] = () => Closed((InputField)Make(typeof(InputField), "NewChatInput")),
			["NEW_UI_aditional.UI_journBtn"] = () => WithChild("UI_journBtn", "icon").gameObject,
			["Events.HoursColor_Light"] = () => Hours(Color.white, new Color(0.3f, 0.35f, 0.5f, 1)),
			["Events.HoursColor_HAZE"] = () => Hours(new Color(1, 0.95f, 0.8f, 0.6f), new Color(0.6f, 0.65f, 0.8f, 0.3f)),
			["Events.HoursColor_Fog"] = () => Hours(new Color(0.7f, 0.8f, 0.9f, 1), new Color(0.1f, 0.12f, 0.2f, 1)),
			["Events.HoursColor_Shadow"] = () => Hours(new Color(0.5f, 0.5f, 0.55f, 1), new Color(0.1f, 0.1f, 0.15f, 1)),
		};

		// What the inspector sets on an object of the scene.
		static readonly Dictionary<string, Action<GameObject>> setup = new Dictionary<string, Action<GameObject>>
		{
			["H_Camera_Main"] = go => MainCamera(go),
			["H_Camera_Zoom"] = go => ZoomCamera(go),
			["H_Camera_Map"] = go => MapCamera(go),
			["CameraNPC"] = go => Holder(go),
			["ShipListLoader"] = go =>
			{
				// The enemy templates are children of ShipListLoader's object, found by their ID.
				Template(go, "SYS_network");
				// Stats order: case index, hull, sails, crew, guns, reload, precision, xp. So the
				// first pirate has case 3, hull 300, sails 200, crew 60, 4 guns, reload 8,
				// precision 60 and 20 xp. Its loot is 50 to 80 piastres always (100 in 100), and 1
				// to 3 gold at 30 in 100.
				Stats(Template(go, "Пират_3"), 3, 300, 200, 60, 4, 8, 60, 20, Loot("Пират_3 loot", (-1, 50, 80, 100), (-2, 1, 3, 30)));
				Stats(Template(go, "Пират_5"), 5, 600, 400, 120, 6, 7, 70, 40, Loot("Пират_5 loot", (-1, 100, 160, 100), (-2, 2, 5, 50)));
				Stats(Template(go, "SYS_unicorn"), 4, 500, 300, 100, 4, 8, 60, 30, Loot("SYS_unicorn loot", (-1, 80, 120, 100)));
				Stats(Template(go, "SYS_crab"), 3, 400, 200, 80, 3, 8, 50, 25, Loot("SYS_crab loot", (-1, 60, 100, 100)));
			},
			["NewGlobalMap"] = go => go.transform.rotation = Quaternion.Euler(90, 0, 0),
			["H_Message"] = go => MessageWindow(go.GetComponent<H_Message>()),
			["Settings_mobile"] = go => ClosedWindow(go.GetComponent<Settings_mobile>()),
			["Events"] = go => NightSky(go.GetComponent<Events>()),
			["ConfigTeamMobile"] = go => TavernOffers(go.GetComponent<ConfigTeamMobile>()),
			// the ship's parameters: a panel of the hold window
			["InfoShipParamsMobile"] = go => go.transform.SetParent(instances[typeof(UI_Hold)].transform, false),
		};

		/// <summary>Level 0: the logos, their progress bar and the black screen.</summary>
		public static void Level0()
		{
			// Build clears the instances, so level 1's build forgets these two.
			Build(new (string, Type[])[]
			{
				("H_blackScreen", new[] { typeof(Image), typeof(H_blackScreen) }),
				("H_logos", new[] { typeof(H_logos) }),
			});
		}

		/// <summary>Level 1: the game.</summary>
		public static void Level1()
		{
			// Everything after Build edits objects that exist only once the scene's fields are
			// filled.
			Build(level1);
			// Needs the catalogue's goods (Good), which hang under ConfigPanel.TowarsList.
			ArmTemplates();
			// Needs TUT.Location_tutor4, which the content table filled with a ship prefab.
			LastFight();
			Towers();
			Monsters();
			TownMarks();
			TownMarket();
			// Needs the ShipListLoader setup's templates and the Encounter0 event.
			PirateFleet();
		}

		// The enemy templates fire the catalogue's cannonballs (hull shot and chain shot): goods the scene knows once the catalogue has loaded.
		static void ArmTemplates()
		{
			// true takes inactive templates too.
			foreach (ShipParams template in instances[typeof(ShipListLoader)].GetComponentsInChildren<ShipParams>(true)) Shot(template);
		}

		// A template's shot, which a boarding of its ship pays.
		static void Shot(ShipParams template)
		{
			// Good gives null when the catalogue has no such ID.
			template.Amunition_case = Good("AmmoB01");
			template.Amunition_paru = Good("AmmoK01");
		}

		// The tutorial's last fight, that the player cannot win: a tower of the location the tutorial shows, of its own template, whose
		// two hundred guns never miss (a tower is no AI ship, so the lock on the enemies' fire during the tutorial does not hold it).
		static void LastFight()
		{
			Ship pirate = ((TUT)instances[typeof(TUT)]).Location_tutor4.GetComponent<Ship>();
			ShipParams template = pirate.gameObject.AddComponent<ShipParams>();
			// 200 guns with precision 100, and no loot.
			Stats(template, 5, 600, 400, 120, 200, 6, 100, 40, null);
			template.NameLang = "Пират_5_name";
			Shot(template);
			Armed(pirate, template);
			pirate.IsTower = true;
			pirate.FracIndex = 200;
		}

		// The fort's towers (T_Core.Pref_Towers, the locations' parts 58–65 that the code takes for towers): standing ships of their own
		// template, with a mesh that a destroyed tower changes and its fire.
		static void Towers()
		{
			Ship tower = ShipPrefab().GetComponent<Ship>();
			tower.name = "Tower";
			tower.IsTower = true;
			ShipParams template = tower.gameObject.AddComponent<ShipParams>();
			template.ID = "SYS_tower";
			template.NameLang = "SYS_tower_name";
			// Case 0, hull 400, one point each of sails and crew, 4 guns, and 40 xp.
			Stats(template, 0, 400, 1, 1, 4, 8, 50, 40, Loot("SYS_tower loot", (-1, 100, 200, 100)));
			Shot(template);
			Armed(tower, template);
			// DestructibleHolder was filled as a blank object. Its mesh filter is the mesh that a
			// destroyed tower changes.
			tower.DestructibleHolder.AddComponent<MeshFilter>();
			GameObject[] parts = ((Location_Load)instances[typeof(Location_Load)]).Prefabs;
			// One prefab at all eight indexes. LocationParts made 102 parts, so indexes 55 to 101
			// exist.
			for (int i = 58; i <= 65; i++) parts[i] = tower.gameObject;
			((T_Core)instances[typeof(T_Core)]).Pref_Towers = new[] { tower.gameObject };
		}

		// The sea monsters, the locations' parts that the code takes for creatures: 55 the crab and 88 the unicorn (ships of their
		// templates that hunt and fire), 87 the kraken (its monster at child 3); each with its config, on the monsters' side.
		static void Monsters()
		{
			GameObject[] parts = ((Location_Load)instances[typeof(Location_Load)]).Prefabs;
			ShipParams[] templates = instances[typeof(ShipListLoader)].GetComponentsInChildren<ShipParams>(true);
			// The templates are the ones the ShipListLoader setup made, matched by ID.
			parts[55] = Monster("SYS_crab", Array.Find(templates, t => t.ID == "SYS_crab")).gameObject;
			parts[55].GetComponent<Ship>().is_AI = true;
			parts[88] = Monster("SYS_unicorn", Array.Find(templates, t => t.ID == "SYS_unicorn")).gameObject;
			parts[88].GetComponent<Ship>().is_AI = true;
			parts[87] = Kraken();
		}

		static Ship Monster(string config, ShipParams template)
		{
			// Each monster is a fresh ship prefab, with the template only linked.
			Ship monster = ShipPrefab().GetComponent<Ship>();
			monster.name = config;
			monster.Sys_config = config;
			monster.FracIndex = 500;
			Armed(monster, template);
			return monster;
		}

		// The kraken: its head, its strike (an aim that hits where it falls), its twelve tentacles and its monster, of its own template.
		static GameObject Kraken()
		{
			GameObject kraken = Prefab("Kraken");
			Octopus_kraken octopus = kraken.AddComponent<Octopus_kraken>();
			octopus.Head = new GameObject("head").transform;
			octopus.Head.SetParent(kraken.transform, false);
			// Placeholders point inside the kraken while the aim is made, so the aim and its parts
			// are copied with the kraken. The scene's parent is put back after.
			Transform scene = placeholders;
			placeholders = kraken.transform;
			octopus.Attack = (Telegraph)Aim("Attack");
			placeholders = scene;
			octopus.Attack.Radius = 0.6f;
			octopus.Attack.WithDamage = true;
			octopus.Attack.DmdDestroyAfter = false;
			octopus.Attack.DmgStartAfterSec = 1f;
			octopus.Attack.DmgEndAfterSec = 1.5f;
			octopus.Attack.DmgFrecSec = 1f;
			octopus.Attack.DmgCase = 60;
			octopus.Attack.DmgPars = 20;
			octopus.Attack.DmgTeam = 20;
			Transform tentacles = new GameObject("tentacles").transform;
			tentacles.SetParent(kraken.transform, false);
			octopus.Laps = new GameObject[12];
			for (int i = 0; i < octopus.Laps.Length; i++)
			{
				octopus.Laps[i] = new GameObject("tentacle" + i, typeof(Animation));
				octopus.Laps[i].transform.SetParent(tentacles, false);
				// Twelve tentacles on a ring of radius 1, 0.5 radians apart: 6 radians in all,
				// just under a full turn of 6.28.
				octopus.Laps[i].transform.localPosition = new Vector3(Mathf.Sin(i * 0.5f), 0, Mathf.Cos(i * 0.5f));
			}
			ShipParams template = kraken.AddComponent<ShipParams>();
			template.ID = "SYS_kraken";
			template.NameLang = "SYS_kraken_name";
			// Hull 1500, no guns and precision 0, and 150 xp.
			Stats(template, 4, 1500, 1, 1, 0, 8, 0, 150, Loot("SYS_kraken loot", (-1, 300, 500, 100)));
			Shot(template);
			// The kraken's ship goes inside the kraken so that its copies take their own.
			octopus.Me = Monster("SYS_kraken", template);
			octopus.Me.transform.SetParent(kraken.transform, false);
			octopus.DeathSound = kraken.AddComponent<AudioSource>();
			octopus.CrabSound = kraken.AddComponent<AudioSource>();
			return kraken;
		}

		// A ship of the scene (not made by T_Core) fitted out from its template: its hull, sails and crew, its loot, and aim zones all
		// round it as T_Core gives the enemies it makes.
		static void Armed(Ship ship, ShipParams template)
		{
			// Current health starts equal to the template's maximum for hull, sails and crew.
			ship.ParamsLink = template;
			ship.CaseIndex = template.CaseIndex;
			ship.LootLink = template.ShipLoot;
			ship.Max_HP_case = new int_z(template.Base_MaxHP_Case, "");
			ship.Max_HP_parus = new int_z(template.Base_MaxHP_Paru, "");
			ship.Max_HP_team = new int_z(template.Base_MaxHP_Team, "");
			ship.case_HP = new int_z(template.Base_MaxHP_Case, "");
			ship.parus_HP = new int_z(template.Base_MaxHP_Paru, "");
			ship.team_HP = new int_z(template.Base_MaxHP_Team, "");
			// The aims Ship's fill made are removed at once, not at the frame's end, so that the
			// new ones replace them.
			Object.DestroyImmediate(ship.Telegraph_LEFT.gameObject);
			Object.DestroyImmediate(ship.Telegraph_RIGHT.gameObject);
			// The new aims and their parts are made inside the ship.
			Transform scene = placeholders;
			placeholders = ship.transform;
			ship.Telegraph_LEFT = (Telegraph)Aim("Telegraph_LEFT");
			ship.Telegraph_RIGHT = (Telegraph)Aim("Telegraph_RIGHT");
			placeholders = scene;
		}

		// What the towns' markets sell: the everyday goods, two kinds of cannonballs, good sails and two artefacts.
		static void TownMarket()
		{
			// Every event here has at least one step, so SCR[0] exists. A good missing from the
			// catalogue becomes a null entry.
			foreach (NewEvent town in Array.FindAll(((Events)instances[typeof(Events)]).NewEventsList, e => e.SCR[0].cmd == 34))
				town.SCR[0].param_tovar = Array.ConvertAll(new[] { "Rum", "Food", "Wood", "Cloth", "Spices", "Medicine", "AmmoB01", "AmmoK01", "Parus02", "Artef_Shield", "Artef_Repair" }, Good);
		}

		// The encounter's fleet: one pirate of the enemy templates (made once the scene's objects are filled), with its loot.
		static void PirateFleet()
		{
			// SCR[1] is Encounter0's cmd 77 step, the one that brings the fleet.
			ShipParams pirate = Array.Find(instances[typeof(ShipListLoader)].GetComponentsInChildren<ShipParams>(true), t => t.ID == "Пират_3");
			SCR meeting = Array.Find(((Events)instances[typeof(Events)]).NewEventsList, e => e.ID == "Encounter0").SCR[1];
			meeting.param_ship = new[] { pirate };
			// Team 1, the pirates' faction, one per ship.
			meeting.param_ship_team = new[] { 1 };
			meeting.param_loot = new[] { pirate.ShipLoot };
		}

		// A good of the catalogue, by its ID.
		static Tovar Good(string id)
		{
			// true searches inactive goods too. The result is null when none has the ID.
			return Array.Find(((ConfigPanel)instances[typeof(ConfigPanel)]).TowarsList.GetComponentsInChildren<Tovar>(true), t => t._ID == id);
		}

		// The tutorial's marks over the towns it sends the player to, inside Janetta's and Amelia's points on the map, and what it points at: the town's mail button, the journal's first quest, its description and
		// its switch that shows the quest on the map.
		static void TownMarks()
		{
			TUT tut = (TUT)instances[typeof(TUT)];
			Journal journal = (Journal)instances[typeof(Journal)];
			// The mail button is the closed placeholder from the content table.
			tut.Coord_Mail = ((ConfigPanel)instances[typeof(ConfigPanel)]).Twn_Btn_MAIL.transform;
			// Task_List holds ten rows from the content table, so row 0 exists.
			tut.Coord_FirstQuest = journal.Task_List[0].transform;
			tut.QuestDescription = journal.Task_describe;
			tut.Coord_ShowOnMapToggle = journal.Task_show_on_map.transform;
			NewEvent[] events = ((Events)instances[typeof(Events)]).NewEventsList;
			tut.Location_tutor_Janetta = Placeholder("Location_tutor_Janetta", false);
			// A town's first step holds its map point as visualComponent. The mark sits at the
			// point's origin and starts hidden.
			tut.Location_tutor_Janetta.transform.SetParent(Array.Find(events, e => e.ID == "Janetta").SCR[0].visualComponent.transform, false);
			tut.Location_tutor_Amelia = Placeholder("Location_tutor_Amelia", false);
			tut.Location_tutor_Amelia.transform.SetParent(Array.Find(events, e => e.ID == "Amelia").SCR[0].visualComponent.transform, false);
		}

		static void Build((string name, Type[] components)[] objects)
		{
			// the project's script order: H_Core loads the game once the others have started
			Engine.executionOrder[typeof(H_Core)] = 100;
			// the project's input axes beside the mouse's: the gamepad's sticks and d-pad
			foreach (string axis in new[] { "LStick_X", "LStick_Y", "RStick_X", "RStick_Y", "DPad_X", "DPad_Y" }) Engine.axes[axis] = 0f;
			// A new level forgets the last level's components. Its placeholders get a fresh root.
			instances.Clear();
			placeholders = new GameObject("placeholders").transform;
			List<GameObject> made = new List<GameObject>();
			List<Component> all = new List<Component>();
			foreach ((string name, Type[] components) in objects)
			{
				// Every object gets a RectTransform, so UI code that casts its transform works.
				GameObject go = new GameObject(name, typeof(RectTransform));
				// Components are added while the object is off, so none wakes before its fields
				// are filled.
				go.SetActive(false);
				// Every component is registered before any is filled, so a field can name one
				// listed later.
				foreach (Type t in components) all.Add(instances[t] = go.AddComponent(t));
				made.Add(go);
			}
			// Content makers that read another instance's field depend on this order.
			// UI_Hold.ContentList reads ConfigPanel's list, and ConfigPanel is filled first.
			foreach (Component c in all) Fill(c);
			foreach (GameObject go in made)
			{
				Action<GameObject> set;
				// Setup runs on filled fields (buttons, windows) before anything wakes.
				if (setup.TryGetValue(go.name, out set)) set(go);
			}
			// Objects wake in list order, so Awake runs in that order. The closed windows stay off
			// until the code opens them.
			foreach (GameObject go in made) go.SetActive(!closed.Contains(go.name));
		}

		static void Fill(Component c)
		{
			// Each class from the component's own up to MonoBehaviour is read, so private
			// serialized fields of game base classes (BaseWindow's windowBody) are filled too.
			for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// These are Unity's serialization rules: public or [SerializeField], not
					// [NonSerialized], not readonly.
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
					if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly) continue;
					Type type = f.FieldType;
					Func<object> make;
					// Keyed by the declaring class, so a base class's field uses that class's
					// name. Content replaces even a value already set, and may set null.
					if (content.TryGetValue(t.Name + "." + f.Name, out make)) f.SetValue(c, make());
					else if (type.IsArray && type.GetArrayRank() == 1)
					{
						Type item = type.GetElementType();
						Array items = (Array)f.GetValue(c);
						// Arrays with elements are kept, and only their null elements are filled.
						if (items == null || items.Length == 0)
						{
							// Arrays of game components start empty, since the scene has one
							// instance a type. Others get ArrayLength blanks.
							items = Array.CreateInstance(item, typeof(Component).IsAssignableFrom(item) && item.Assembly == game ? 0 : ArrayLength);
							f.SetValue(c, items);
						}
						if (typeof(Object).IsAssignableFrom(item))
							for (int i = 0; i < items.Length; i++)
								if ((Object)items.GetValue(i) == null) items.SetValue(Make(item, f.Name + i), i);
					}
					else if (type == typeof(string) && f.GetValue(c) == null) f.SetValue(c, "");
					else if (typeof(UnityEngine.Events.UnityEvent).IsAssignableFrom(type) && f.GetValue(c) == null) f.SetValue(c, Activator.CreateInstance(type));
					else if (typeof(Object).IsAssignableFrom(type) && (Object)f.GetValue(c) == null)
					{
						f.SetValue(c, Make(type, f.Name));
					}
				}
			}
		}

		// As many blank elements as the code reads from an array that the scene leaves empty (Unity leaves no array null).
		const int ArrayLength = 10;

		static Object Make(Type type, string name)
		{
			// Game components are never made: a field gets the scene's instance of that type or a
			// subtype, or null if the scene has none.
			if (typeof(Component).IsAssignableFrom(type) && type.Assembly == game)
			{
				foreach (KeyValuePair<Type, Component> pair in instances)
					if (type.IsAssignableFrom(pair.Key)) return pair.Value;
				return null;
			}
			// Objects and transforms are active placeholders.
			if (type == typeof(GameObject)) return Placeholder(name, true);
			if (type == typeof(Transform) || type == typeof(RectTransform)) return Placeholder(name, true).transform;
			if (typeof(Component).IsAssignableFrom(type))
			{
				GameObject go = Placeholder(name, true);
				Component c = go.AddComponent(type);
				if (c is Renderer)
				{
					((Renderer)c).material = (Material)Activator.CreateInstance(typeof(Material), true);
				}
				else if (c is Slider)
				{
					// A slider gets Unity's default layout: a Fill Area with a Fill image inside.
					Transform fill = new GameObject("Fill Area", typeof(RectTransform)).transform;
					fill.SetParent(go.transform, false);
					new GameObject("Fill", typeof(RectTransform), typeof(Image)).transform.SetParent(fill, false);
				}
				else if (type.Namespace == typeof(Text).Namespace)
				{
					// UI components get a child Text, and their own references filled.
					new GameObject("Text", typeof(RectTransform), typeof(Text)).transform.SetParent(go.transform, false);
					Fill(c);
				}
				return c;
			}
			// Textures are 1 by 1. Other assets come from their parameterless constructor, private
			// or not.
			Object asset = typeof(Texture).IsAssignableFrom(type) ? new Texture2D(1, 1) : (Object)Activator.CreateInstance(type, true);
			asset.name = name;
			return asset;
		}

		// The sea camera: under a holder of its own, looking down at the point Auto_camera keeps on the ship; drag, two fingers, keys 22–29,
		// the right stick and the d-pad turn it, the keypad's plus and minus, two fingers and a double tap zoom it, into first person past the nearest.
		static void MainCamera(GameObject go)
		{
			// The holder is made first, so the camera's transform sits one level down.
			Holder(go);
			go.transform.rotation = Quaternion.Euler(12, 0, 0);
			go.GetComponent<Camera>().fieldOfView = 35;
			H_camera cam = go.GetComponent<H_camera>();
			cam.InitialCamera = true;
			cam.Smooth_Camera_Paning = true;
			cam.Smooth_Camera_Rotation = true;
			cam.Pan_As_Align_To_Object = instances[typeof(Auto_camera)].transform;
			cam.Pan_align_offset = new Vector3(0, 0.35f, 0);
			cam.Rot_By_LMB_or_Finger = true;
			cam.Rot_By_RMB_or_TwoFingers = true;
			cam.Rot_By_Keyboard = true;
			cam.Rot_By_Gamepad_RStick = true;
			cam.Rot_Limited_X = true;
			cam.Rot_Limit_X_direction = 22;
			cam.Rot_Limit_X_value = 25;
			cam.Zoom = 2;
			cam.Zoom_min = 1.3f;
			cam.Zoom_max = 5.5f;
			cam.Zoom_speed = 6;
			cam.Zoom_By_Keyboard = true;
			// A "key 270" command presses ZoomIn, since a word of several digits is read as a raw
			// code.
			cam.ZoomIn_key = (KeyCode)270;
			cam.ZoomOut_key = (KeyCode)269;
			cam.Zoom_By_Doubletap_or_Click = true;
			cam.Zoom_Gamepad_Arrows = true;
			((Auto_camera)instances[typeof(Auto_camera)]).MainCamera = go.GetComponent<Camera>();
			((H_Settings)instances[typeof(H_Settings)]).mainCam = cam;
			// the weather's rain (child 0) and wind (child 1) around the camera
			foreach (string weather in new[] { "rain", "wind" })
				new GameObject(weather, typeof(ParticleSystem)).transform.SetParent(go.transform, false);
		}

		// The spyglass: on the ship's deck, looking out level, narrow; drag and keys turn it.
		static void ZoomCamera(GameObject go)
		{
			Holder(go);
			go.GetComponent<Camera>().fieldOfView = 12;
			H_camera cam = go.GetComponent<H_camera>();
			cam.Pan_As_Align_To_Object = instances[typeof(Auto_camera)].transform;
			cam.Pan_align_offset = new Vector3(0, 0.12f, 0);
			cam.Rot_By_LMB_or_Finger = true;
			cam.Rot_By_Keyboard = true;
			cam.Rot_By_Gamepad_RStick = true;
			cam.Rot_Limited_X = true;
			cam.Rot_Limit_X_value = 10;
			cam.Zoom_max = 0;
			((H_Settings)instances[typeof(H_Settings)]).zoomCam = cam;
		}

		// The map's camera: over the map's plane, looking straight down at it from a unit and a half.
		static void MapCamera(GameObject go)
		{
			Holder(go);
			// The map object is turned 90° about x in its setup, so its plane lies in x, z. This
			// camera looks straight down on it.
			go.transform.position = new Vector3(0, 1.5f, 0);
			go.transform.rotation = Quaternion.Euler(90, 0, 0);
			go.GetComponent<H_camera>().Zoom = 1.5f;
		}

		// A camera's holder in the scene: the holder that H_camera makes for its turns and moves sits inside it.
		static void Holder(GameObject camera)
		{
			// The holder is made at the scene's root, not among the placeholders. The camera keeps
			// its local place inside it.
			camera.transform.SetParent(new GameObject(camera.name + " holder", typeof(RectTransform)).transform, false);
		}

		// A prefab: an object of the project, not of the scene, so it sleeps under a switched-off holder; its copies wake.
		static GameObject Prefab(string name, params Type[] components)
		{
			GameObject prefab = Placeholder(name, true);
			// The holder is switched off, not the prefab, so the prefab stays active itself and
			// its copies come out awake.
			prefab.transform.parent.gameObject.SetActive(false);
			foreach (Type t in components) prefab.AddComponent(t);
			return prefab;
		}

		// The goods' prefab, which TowarListLoad copies for each item (Unity gives its arrays empty).
		static GameObject TovarPrefab()
		{
			GameObject prefab = Prefab("Tovar", typeof(Tovar));
			// Empty arrays, never null, as Unity gives them.
			prefab.GetComponent<Tovar>()._Price_TOW = new Tovar[0];
			prefab.GetComponent<Tovar>()._Price_TOW_PostEncode = new string[0];
			return prefab;
		}

		// The equipment slots: 22 groups of a main slot and its two perk slots, by the type the group takes.
		static readonly AWE_global.SlotType[] slotGroups =
		{
			AWE_global.SlotType.SHIP, AWE_global.SlotType.Case, AWE_global.SlotType.Guns, AWE_global.SlotType.Zoom,
			AWE_global.SlotType.Officer_Parus, AWE_global.SlotType.Officer_Abordage, AWE_global.SlotType.Officer_Canon, AWE_global.SlotType.Flag,
			AWE_global.SlotType.Artefact, AWE_global.SlotType.Artefact, AWE_global.SlotType.Artefact, AWE_global.SlotType.Artefact,
			AWE_global.SlotType.Canon, AWE_global.SlotType.Fraction, AWE_global.SlotType.Herb, AWE_global.SlotType.Case_color,
			AWE_global.SlotType.decor_nose, AWE_global.SlotType.decor_aura, AWE_global.SlotType.decor_bort, AWE_global.SlotType.decor_patch,
			AWE_global.SlotType.Parus, AWE_global.SlotType.decor_water,
		};

		static Slot_New[] Slots()
		{
			// 22 groups × 3 slots = 66 slots.
			Slot_New[] slots = new Slot_New[slotGroups.Length * 3];
			for (int i = 0; i < slots.Length; i++)
			{
				GameObject go = Placeholder("Slot" + i, true);
				go.AddComponent<Image>();
				Slot_New slot = slots[i] = go.AddComponent<Slot_New>();
				// Slots 0 to 2 take group 0's type, 3 to 5 group 1's, and so on.
				slot.EquipType = slotGroups[i / 3];
				slot.Auto_InedxNumber = i;
				// A main slot links to its two perk slots, and a perk slot to itself. Slot 3 links
				// to 4 and 5; slot 4 links to 4 and 4.
				slot.MyPerkLink_1 = i % 3 == 0 ? i + 1 : i;
				slot.MyPerkLink_2 = i % 3 == 0 ? i + 2 : i;
			}
			return slots;
		}

		// A part of the scene that the code reaches only through a field: a game component on an object of its own.
		static T Part<T>(string name, params Type[] components) where T : Component
		{
			GameObject go = Placeholder(name, true);
			foreach (Type t in components) go.AddComponent(t);
			T part = go.AddComponent<T>();
			// Filled after being added, so the part's own references are set.
			Fill(part);
			return part;
		}

		static Transform WithChild(string name, string child)
		{
			Transform t = Placeholder(name, true).transform;
			new GameObject(child, typeof(RectTransform)).transform.SetParent(t, false);
			return t;
		}

		// The plainest ship: the Ship with its rigidbody, the hull's renderer where the code looks for it, and its parts inside it.
		static GameObject ShipPrefab()
		{
			GameObject ship = Prefab("Ship", typeof(Rigidbody), typeof(Collider), typeof(Ship));
			// The code finds ships by this tag.
			ship.tag = "Ship";
			// the water holds the ship back: its push and turn settle at a steady speed
			ship.GetComponent<Rigidbody>().drag = 10;
			ship.GetComponent<Rigidbody>().angularDrag = 10;
			Transform hull = ship.transform;
			// visual > case > hull, with the renderer on the innermost. hull.parent is "case",
			// where the deck's parts go.
			foreach (string part in new[] { "visual", "case", "hull" })
			{
				Transform child = new GameObject(part).transform;
				child.SetParent(hull, false);
				hull = child;
			}
			hull.gameObject.AddComponent<MeshRenderer>();
			// on deck: a pirate whose body and head turn, and the seven officers, drawn as particles that face the camera
			PirateOnShip pirate = Child(hull.parent, "pirate", typeof(PirateOnShip)).GetComponent<PirateOnShip>();
			BodyAndHead(pirate.transform, out pirate.Case, out pirate.Head);
			// Seven particles, one for each officer.
			Child(hull.parent, "officers", typeof(ParticleSystem), typeof(PFX_Officers)).GetComponent<ParticleSystem>().Emit(7);
			Transform scene = placeholders;
			// The Ship's parts are made inside the prefab, so each copy holds its own.
			placeholders = ship.transform;
			Fill(ship.GetComponent<Ship>());
			placeholders = scene;
			// its mark follows it
			ship.GetComponent<Ship>().MyMarker.AddComponent<Position_fallow>().align_to = ship.transform;
			return ship;
		}

		// A ship's flag, drawn from the flags' texture.
		static H_Flag Flag(string name)
		{
			GameObject flag = Placeholder(name, true);
			Painted(flag.AddComponent<MeshRenderer>());
			return flag.AddComponent<H_Flag>();
		}

		// A ship's place of an artefact: its effect (particles, and the propeller's turn) at child 0.
		static GameObject ArtefactPlace()
		{
			GameObject place = Placeholder("ArtefactGO", true);
			new GameObject("effect", typeof(ParticleSystem), typeof(H_AnimRotation)).transform.SetParent(place.transform, false);
			return place;
		}

		// A ship's aim zone (or its prefab), drawn by its renderer, its parts inside it.
		static object Aim(string name, bool prefab = false)
		{
			GameObject aim = prefab ? Prefab(name) : Placeholder(name, true);
			aim.AddComponent<MeshRenderer>();
			Telegraph telegraph = aim.AddComponent<Telegraph>();
			Transform outside = placeholders;
			placeholders = aim.transform;
			Fill(telegraph);
			placeholders = outside;
			return prefab ? (object)aim : telegraph;
		}

		// A ship's broadside aim: a line (the zone's shapes are not its own), drawn by its renderer and its two edges.
		static Telegraph Side(string name)
		{
			Telegraph side = (Telegraph)Aim(name);
			side.Linear = true;
			Painted(side.GetComponent<Renderer>());
			// The aim's filled parts move out to the ship, so the line's only children are its two
			// edges (edge left at 0, edge right at 1). The loop runs backward because each move
			// shortens childCount.
			for (int i = side.transform.childCount - 1; i >= 0; i--) side.transform.GetChild(i).SetParent(placeholders.parent, false);
			foreach (string edge in new[] { "edge left", "edge right" })
				new GameObject(edge, typeof(SpriteRenderer)).transform.SetParent(side.transform, false);
			return side;
		}

		// The ship on the map: its picture at child 0, the flag and the faction's flag at the picture's children 3 and 4.
		static Transform MapShip()
		{
			Transform point = WithChild("ShipPoint", "ship");
			foreach (string part in new[] { "hull", "sails", "mast", "flag", "faction flag" })
				new GameObject(part, typeof(RectTransform)).transform.SetParent(point.GetChild(0), false);
			// Children 3 and 4 are "flag" and "faction flag".
			for (int i = 3; i <= 4; i++)
			{
				Painted(point.GetChild(0).GetChild(i).gameObject.AddComponent<SpriteRenderer>());
				point.GetChild(0).GetChild(i).gameObject.AddComponent<H_Flag>();
			}
			return point;
		}

		// A renderer with a material of its own to draw with.
		static Renderer Painted(Renderer renderer)
		{
			renderer.material = (Material)Activator.CreateInstance(typeof(Material), true);
			return renderer;
		}

		// An effect that follows its ship and fades (FxTexTrans), drawn.
		static GameObject Effect(string name)
		{
			GameObject effect = Prefab(name, typeof(FxTexTrans));
			Painted(effect.AddComponent<MeshRenderer>());
			return effect;
		}

		// A tornado circling the world's middle at a quarter of its width: its two funnels drawn, then its particles,
		// all hidden until the player comes near.
		static Tornado Tornado(string name, bool backward)
		{
			GameObject tornado = Placeholder(name, true);
			foreach (string funnel in new[] { "funnel", "cloud" })
				new GameObject(funnel, typeof(MeshRenderer)).transform.SetParent(tornado.transform, false);
			foreach (string particles in new[] { "dust", "spray" })
				new GameObject(particles, typeof(ParticleSystem)).transform.SetParent(tornado.transform, false);
			// Children 0 and 1 are the funnels' renderers, and 2 and 3 the particles, in the order
			// made.
			for (int i = 0; i < 2; i++) tornado.transform.GetChild(i).GetComponent<Renderer>().enabled = false;
			for (int i = 2; i < 4; i++) tornado.transform.GetChild(i).GetComponent<ParticleSystem>().enableEmission = false;
			Tornado t = tornado.AddComponent<Tornado>();
			t.globalDistance = 350;
			t.Backward = backward;
			// Filled after Backward and globalDistance are set, so its other references get
			// blanks.
			Fill(t);
			return t;
		}

		// The octopus that holds a ship: its eight tentacles, each with its animation.
		static GameObject Octopus()
		{
			GameObject octopus = Prefab("Octopus", typeof(Octopus));
			for (int i = 0; i < 8; i++)
				new GameObject("tentacle" + i, typeof(Animation)).transform.SetParent(octopus.transform, false);
			return octopus;
		}

		// The mark over a ship: its spyglass rows (0–3), the aim's fill (4), weak areas (5), the quest's mark (7), the tutorial's ring (9).
		static GameObject Marker()
		{
			GameObject marker = Placeholder("MyMarker", true);
			// Ten marks, every one off until the code shows it.
			for (int i = 0; i < 10; i++)
			{
				GameObject part = new GameObject("mark" + i, typeof(RectTransform), typeof(Image));
				part.transform.SetParent(marker.transform, false);
				part.SetActive(false);
			}
			return marker;
		}

		// The ship's guns, one shoot point each.
		static Transform ShootPoints(int count)
		{
			Transform points = Placeholder("MyShootPoints", false).transform;
			for (int i = 0; i < count; i++) new GameObject("gun" + i).transform.SetParent(points, false);
			return points;
		}

		// An enemy template's statistics and loot.
		static void Stats(ShipParams ship, int caseIndex, int hull, int sails, int crew, int guns, int reload, int precision, int xp, Loot loot)
		{
			ship.CaseIndex = caseIndex;
			ship.Base_MaxHP_Case = hull;
			ship.Base_MaxHP_Paru = sails;
			ship.Base_MaxHP_Team = crew;
			// Every template gets speed and manoeuvre 8.
			ship.Base_Speed = 8;
			ship.Base_Maneur = 8;
			ship.Base_Shoot_count = guns;
			ship.Base_Reload = reload;
			ship.Base_Precission = precision;
			ship.XP_and_POP = xp;
			ship.ShipLoot = loot;
		}

		// Loot rows (goods' index, -1 piastres, -2 gold; the least, the most, the chance in 100).
		static Loot Loot(string name, params (int index, int min, int max, int chance)[] rows)
		{
			Loot loot = Placeholder(name, true).AddComponent<Loot>();
			loot.ID = name;
			// Parallel arrays: row i sits at index i in all four.
			loot.TowarIndex = Array.ConvertAll(rows, r => r.index);
			loot.TowarMin = Array.ConvertAll(rows, r => r.min);
			loot.TowarMax = Array.ConvertAll(rows, r => r.max);
			loot.TowarChance = Array.ConvertAll(rows, r => r.chance);
			return loot;
		}

		// The enemy panel's three buttons, each linking the camera to an enemy ship.
		static GameObject[] CamAligns()
		{
			GameObject[] buttons = new GameObject[3];
			for (int i = 0; i < buttons.Length; i++)
			{
				buttons[i] = Placeholder("CamAlign" + i, false);
				buttons[i].AddComponent<Button>();
			}
			return buttons;
		}

		// A part of the scene that it holds closed.
		static T Closed<T>(T part) where T : Component
		{
			part.gameObject.SetActive(false);
			return part;
		}

		// A blank object that the code draws.
		static GameObject Drawn(string name)
		{
			GameObject go = Placeholder(name, true);
			go.AddComponent<MeshRenderer>();
			return go;
		}

		// A ship template under the enemies' list, found by its ID, its name in the texts table under the ID and "_name".
		static ShipParams Template(GameObject list, string id)
		{
			GameObject template = new GameObject(id);
			template.transform.SetParent(list.transform, false);
			ShipParams ship = template.AddComponent<ShipParams>();
			ship.ID = id;
			ship.NameLang = id + "_name";
			Fill(ship);
			return ship;
		}

		static T[] Repeat<T>(T item, int count)
		{
			T[] items = new T[count];
			// The same item fills every slot. The other Repeat makes a new one each time.
			for (int i = 0; i < count; i++) items[i] = item;
			return items;
		}

		// A colour for each hour of the day, and the next day's first: the day's while the sun is up (5 to 22 o'clock), the night's otherwise.
		static Color[] Hours(Color day, Color night)
		{
			// 25 entries: hours 0 to 23, then 24 for the next day's hour 0 (night). Hours 5 to 22
			// inclusive make 18 hours of day.
			Color[] hours = new Color[25];
			for (int i = 0; i < hours.Length; i++) hours[i] = i >= 5 && i <= 22 ? day : night;
			return hours;
		}

		// The stars, drawn in the material that the weather tints; after child 0, the 16 direction stars that point a quest place out at sea.
		static void NightSky(Events events)
		{
			Renderer stars = Painted(Drawn("Stars").GetComponent<Renderer>());
			// i runs from 0 to 16: 17 children, the first at 0 and the 16 direction stars at 1 to
			// 16.
			for (int i = 0; i <= 16; i++)
			{
				GameObject star = new GameObject("star" + i, typeof(MeshRenderer));
				Painted(star.GetComponent<Renderer>());
				star.transform.SetParent(stars.transform, false);
			}
			events.StarsTransfor = stars.transform;
			events.StarsMtrl = stars.material;
		}

		// The sky around the camera, drawn by its renderer (SkyBoxAlign), with the planet that turns with the sun at child 0.
		static Transform SkyBox()
		{
			Transform sky = WithChild("SkyBox", "planet");
			Painted(sky.gameObject.AddComponent<MeshRenderer>());
			sky.gameObject.AddComponent<SkyBoxAlign>();
			return sky;
		}

		// A game component on its object, with its parts inside that object (so that a prefab's copies hold their own).
		static T Whole<T>(GameObject go) where T : Component
		{
			T c = go.AddComponent<T>();
			Transform outside = placeholders;
			placeholders = go.transform;
			Fill(c);
			placeholders = outside;
			return c;
		}

		// A window that the scene holds closed.
		static T Window<T>(string name) where T : Component
		{
			T window = Placeholder(name, false).AddComponent<T>();
			Fill(window);
			return window;
		}

		// The rate-me dialog's five stars.
		static CanvasGroup Stars()
		{
			CanvasGroup stars = Placeholder("stars", true).AddComponent<CanvasGroup>();
			for (int i = 0; i < 5; i++) new GameObject("star" + i, typeof(RectTransform), typeof(Toggle)).transform.SetParent(stars.transform, false);
			return stars;
		}

		// Each star tells the dialog it was tapped, as the inspector wires it.
		static RateMeDialog Rated(RateMeDialog dialog)
		{
			// starsGroup was filled from the content table during Window's Fill. Each listener
			// captures its own star.
			CanvasGroup stars = (CanvasGroup)typeof(RateMeDialog).GetField("starsGroup", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);
			foreach (Toggle star in stars.GetComponentsInChildren<Toggle>(true)) star.onValueChanged.AddListener(on => dialog.OnStarToggleValueChanged(star));
			return dialog;
		}

		// A part of the PC's screen: the phone's build removes it.
		static T PcOnly<T>(T part) where T : Component
		{
			part.gameObject.AddComponent<PC_Only>();
			return part;
		}

		// A part of the phone's screen, laid out for it (its colour, scale and place), with the scale a PC would give it.
		static T PhoneOnly<T>(T part) where T : Component
		{
			GameObject go = part.gameObject;
			// Off while the phone's scripts are added, so they wake at 1244 only after their
			// private values are set.
			go.SetActive(false);
			go.AddComponent<MOBILE_Only>();
			go.AddComponent<PC_scale>().ScaleTo = 0.8f;
			Serialized(go.AddComponent<Mobile_color>(), "color", new Color(1, 1, 1, 0.9f));
			Serialized(go.AddComponent<Mobile_scale>(), "scaleTo", new Vector3(1.25f, 1.25f, 1));
			Serialized(go.AddComponent<Mobile_anchored_position>(), "anchoredPosition", new Vector2(0, -60));
			go.SetActive(true);
			return part;
		}

		// What the inspector sets in a script's private field.
		static void Serialized(Component c, string field, object value)
		{
			c.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(c, value);
		}

		// A window whose icon, on its first showing, flies to the purse at the screen's top and fades.
		static GameObject FlyingIcon(GameObject window)
		{
			GameObject icon = new GameObject("flying icon", typeof(RectTransform));
			icon.transform.SetParent(window.transform, false);
			flyAnim fly = icon.AddComponent<flyAnim>();
			fly.Myself = icon.AddComponent<Image>();
			// Top centre of the screen, in pixels.
			fly.To = new Vector3(Screen.width * 0.5f, Screen.height, 0);
			return window;
		}

		static Slider Ranged(string name, float min, float max)
		{
			Slider slider = (Slider)Make(typeof(Slider), name);
			slider.minValue = min;
			slider.maxValue = max;
			return slider;
		}

		// The bought offer's slots: each shows its count (child 0) and its icon (child 1).
		static Image[] Rewards(int count)
		{
			Image[] slots = new Image[count];
			for (int i = 0; i < count; i++)
			{
				GameObject slot = Placeholder("TowImage" + i, false);
				slots[i] = slot.AddComponent<Image>();
				new GameObject("count", typeof(RectTransform), typeof(Text)).transform.SetParent(slot.transform, false);
				new GameObject("icon", typeof(RectTransform), typeof(Image)).transform.SetParent(slot.transform, false);
			}
			return slots;
		}

		static Dropdown Choices(string name, params string[] options)
		{
			Dropdown choices = (Dropdown)Make(typeof(Dropdown), name);
			foreach (string option in options) choices.options.Add(new Dropdown.OptionData { text = option });
			return choices;
		}

		static T[] Blanks<T>(int count) where T : Object
		{
			T[] items = new T[count];
			// Blanks are named by type and index, for example "Button0".
			for (int i = 0; i < count; i++) items[i] = (T)Make(typeof(T), typeof(T).Name + i);
			return items;
		}

		// A list whose first row the code copies for the others.
		static GameObject Rows(string name, GameObject first)
		{
			GameObject list = Placeholder(name, true);
			first.transform.SetParent(list.transform, false);
			return list;
		}

		// A row of the goods lists (ConfigPanel's offers): the goods' icon and their count.
		static GameObject PredlogRow()
		{
			GameObject row = Parts(new GameObject("Predlog", typeof(RectTransform), typeof(PredlogItem)), ("icon", typeof(Image)), ("count", typeof(Text)));
			row.tag = "ItemInventory";
			return row;
		}

		// A row of the hold window, asleep until copied: its selection frame, icon and amount on its background.
		static GameObject HoldRow()
		{
			GameObject row = Parts(new GameObject("Item", typeof(RectTransform), typeof(Button), typeof(PredlogItem), typeof(Hold_Item)),
				("selected", typeof(RectTransform)), ("icon", typeof(Image)), ("amountBG", typeof(RectTransform)));
			Hold_Item item = row.GetComponent<Hold_Item>();
			// Children: selected 0, icon 1, amountBG 2.
			item.itemAmountBG = row.transform.GetChild(2).gameObject;
			item.itemAmount = Parts(item.itemAmountBG, ("amount", typeof(Text))).transform.GetChild(0).GetComponent<Text>();
			row.SetActive(false);
			return row;
		}

		// A text on the hold's second button (to the warehouse, to the ship), shown with it.
		static Text OnSellTen(string name)
		{
			GameObject button = ((UI_Hold)instances[typeof(UI_Hold)]).SellTenBTN;
			// The text just added is the button's last child.
			return Parts(button, (name, typeof(Text))).transform.GetChild(button.transform.childCount - 1).GetComponent<Text>();
		}

		static GameObject Parts(GameObject go, params (string name, Type component)[] parts)
		{
			foreach ((string name, Type component) in parts)
				new GameObject(name, typeof(RectTransform), component).transform.SetParent(go.transform, false);
			return go;
		}

		// The hold window's category buttons (All, Cannons, Rigging, Artefacts, Equipment, Goods), each with its label.
		static GameObject[] Categories()
		{
			GameObject[] buttons = new GameObject[6];
			for (int i = 0; i < buttons.Length; i++)
			{
				buttons[i] = Placeholder("Category" + i, true);
				buttons[i].AddComponent<Image>();
				Parts(buttons[i], ("label", typeof(Text)));
			}
			return buttons;
		}

		static GameObject Category(int i)
		{
			// Trum_Categories must already be filled with the six buttons.
			return ((UI_Hold)instances[typeof(UI_Hold)]).Trum_Categories[i];
		}

		// The message window is the window's body, closed until a message shows; its three buttons answer it.
		static void MessageWindow(H_Message message)
		{
			// windowBody is BaseWindow's private field, filled by Fill's walk up the base classes.
			GameObject body = (GameObject)typeof(BaseWindow).GetField("windowBody", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(message);
			body.SetActive(false);
			message.MsgWin = body;
			// Btns holds the three buttons from the content table.
			message.Btns[0].onClick.AddListener(message.Act_Btn_1);
			message.Btns[1].onClick.AddListener(message.Act_Btn_2);
			message.Btns[2].onClick.AddListener(message.Act_Btn_3);
		}

		// A window of the windows' stack, closed: its shield and body hidden until it opens.
		static T ClosedWindow<T>(T window) where T : BaseWindow
		{
			foreach (string part in new[] { "backScreenShield", "windowBody" })
				((GameObject)typeof(BaseWindow).GetField(part, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(window)).SetActive(false);
			return window;
		}

		// A part that a long press explains with a tooltip of the texts' lines.
		static T Explained<T>(T part, params string[] keys) where T : Component
		{
			part.gameObject.AddComponent<PopupInfoMobile>().TextLocalizationKeys = keys;
			return part;
		}

		// The three fight bars' icons, each a button.
		static Image[] FightBarIcons()
		{
			Image[] icons = new Image[3];
			for (int i = 0; i < icons.Length; i++)
			{
				GameObject icon = Placeholder("FightBAR_icon" + i, true);
				icons[i] = icon.AddComponent<Image>();
				icon.AddComponent<Button>();
			}
			return icons;
		}

		// A text that the texts table fills from its key.
		static Text Translated(string name, string key)
		{
			GameObject go = Placeholder(name, true);
			go.AddComponent<H_locaHolder>().LocaLink = key;
			return go.AddComponent<Text>();
		}

		// The tutorial's task window: its text, then its picture.
		static GameObject TaskWindow()
		{
			GameObject window = Placeholder("TaskWindow", false);
			new GameObject("text", typeof(RectTransform), typeof(Text)).transform.SetParent(window.transform, false);
			new GameObject("picture", typeof(RectTransform), typeof(Image)).transform.SetParent(window.transform, false);
			return window;
		}

		// An icon in a button group, beside the group's button at child 0.
		static Image IconBesideButton(string name)
		{
			GameObject icon = new GameObject(name + " icon", typeof(RectTransform), typeof(Image));
			icon.transform.SetParent(WithButton(name).transform, false);
			return icon.GetComponent<Image>();
		}

		// The cannon button: its icon at child 0, its two marks after it.
		static Image ShootIcon()
		{
			GameObject button = Buttons("CANON_SHOOT_BUTTON", 1)[0];
			foreach (string part in new[] { "CANON_SHOOT_BUTTON_ICON", "mark 1", "mark 2" })
				new GameObject(part, typeof(RectTransform), typeof(Image)).transform.SetParent(button.transform, false);
			return button.transform.GetChild(0).GetComponent<Image>();
		}

		static GameObject[] Buttons(string name, int count)
		{
			GameObject[] buttons = new GameObject[count];
			for (int i = 0; i < count; i++) buttons[i] = Placeholder(name + i, true).AddComponent<Image>().gameObject.AddComponent<Button>().gameObject;
			return buttons;
		}

		static T[] Repeat<T>(Func<T> make, int count)
		{
			T[] items = new T[count];
			for (int i = 0; i < count; i++) items[i] = make();
			return items;
		}

		// A button group: the button at its child 0.
		static GameObject WithButton(string name)
		{
			Transform group = WithChild(name, "button");
			group.GetChild(0).gameObject.AddComponent<Button>();
			return group.gameObject;
		}

		// Button groups on one ribbon that slides.
		static GameObject[] Ribbon(string name, int count)
		{
			Transform ribbon = Placeholder(name, true).transform;
			GameObject[] groups = Repeat(() => WithButton(name), count);
			foreach (GameObject group in groups) group.transform.SetParent(ribbon, false);
			return groups;
		}

		// A panel of the crew window, closed: a list of members for each post, each member with its action button (named member0, member1…).
		static TeamManageMobile CrewPanel(string name, int length)
		{
			TeamManageMobile panel = Placeholder(name, false).AddComponent<TeamManageMobile>();
			// One counter for all three posts, so names run on: with 40, member0 to member119.
			int made = 0;
			Func<TeamMemberMobile> member = () =>
			{
				TeamMemberMobile m = new GameObject("member" + made++, typeof(RectTransform)).AddComponent<TeamMemberMobile>();
				m.transform.SetParent(panel.transform, false);
				m.ActionButton = new GameObject("ActionButton", typeof(RectTransform), typeof(Image), typeof(Button)).transform;
				m.ActionButton.SetParent(m.transform, false);
				return m;
			};
			panel.teamParu = Repeat(member, length);
			panel.teamCanon = Repeat(member, length);
			panel.teamAboard = Repeat(member, length);
			return panel;
		}

		// The ship's crew panel takes the crewmen dropped on its posts: sails, boarding, cannons.
		static TeamManageMobile DropAreas(TeamManageMobile panel)
		{
			for (int post = 0; post < 3; post++)
			{
				drop_area area = new GameObject("drop area" + post, typeof(RectTransform), typeof(Image)).AddComponent<drop_area>();
				area.transform.SetParent(panel.transform, false);
				// Post 0 sails, 1 boarding, 2 cannons.
				area.ConvertTo_parus = post == 0;
				area.ConvertTo_abord = post == 1;
				area.ConvertTo_canon = post == 2;
			}
			return panel;
		}

		// The tutorial's tavern step points at the first two offers of the sailors' list (hire and heal), its team steps at the windows' back button.
		static void TavernOffers(ConfigTeamMobile window)
		{
			TUT tut = (TUT)instances[typeof(TUT)];
			// The tavern's sailors' list (teamParu) has six members, so 0 and 1 exist.
			tut.Coord_Crewman_ActionBTN_0 = window.teamManageTavern.teamParu[0].ActionButton;
			tut.Coord_Crewman_ActionBTN_1 = window.teamManageTavern.teamParu[1].ActionButton;
			// BackBtn is a button group whose button is child 0.
			tut.BackBTN = ((ConfigPanel)instances[typeof(ConfigPanel)]).BackBtn.transform.GetChild(0).gameObject;
		}

		// The map's picture in 32 × 16 pieces of 0.1422 units (100 pixels a unit), one under each fog tile the map lays in its plane (x, z).
		static Sprite[] MapSlices()
		{
			// 32 × 16 = 512 pieces. 14.22222 pixels at 100 a unit gives 0.1422 units.
			Sprite[] slices = new Sprite[512];
			for (int i = 0; i < slices.Length; i++)
			{
				slices[i] = Sprite.Create(new Texture2D(14, 14), new Rect(0, 0, 14.22222f, 14.22222f), new Vector2(0.5f, 0.5f));
				slices[i].name = "map" + i;
			}
			return slices;
		}

		// A piece of land at sea: its collider and its four quarters (up, left, down, right) that the map data keeps or removes.
		static GameObject LandTile(string name)
		{
			GameObject tile = Prefab(name, typeof(Collider));
			foreach (string quarter in new[] { "up", "left", "down", "right" })
				new GameObject(quarter).transform.SetParent(tile.transform, false);
			return tile;
		}

		// A town (cmd 34) or fort (cmd 321) of map 0 at a cell of the map data: a quest object whose first step waits at its point on the map
		// (a child of the map, which lies in the world's x, z; with its highlights and icons), then a step that waits while the ship is in it.
		// A row of the journal's lists: its text, and the "new" mark at child 0.
		static GameObject ListRow(string name)
		{
			GameObject row = Placeholder(name, true);
			row.AddComponent<Text>();
			new GameObject("new", typeof(RectTransform)).transform.SetParent(row.transform, false);
			return row;
		}

		// A cell of the journal's goods: the count or name at child 0, the icon at child 1.
		static GameObject GoodsCell()
		{
			GameObject cell = Placeholder("Goods_Tovar", true);
			new GameObject("count", typeof(RectTransform), typeof(Text)).transform.SetParent(cell.transform, false);
			new GameObject("icon", typeof(RectTransform), typeof(Image)).transform.SetParent(cell.transform, false);
			return cell;
		}

		// A faction's standing bar, from -1000 to 1000: its fill's image inside its child 1.
		static Slider StatusBar()
		{
			Transform bar = WithChild("Status_Progress", "background");
			Transform fill = new GameObject("fill area", typeof(RectTransform)).transform;
			fill.SetParent(bar, false);
			new GameObject("fill", typeof(RectTransform), typeof(Image)).transform.SetParent(fill, false);
			Slider slider = bar.gameObject.AddComponent<Slider>();
			slider.minValue = -1000;
			slider.maxValue = 1000;
			return slider;
		}

		// A text in a scroll view.
		static Text Scrolled(string name)
		{
			GameObject view = Placeholder(name + " view", true);
			view.AddComponent<ScrollRect>();
			GameObject text = new GameObject(name, typeof(RectTransform), typeof(Text));
			text.transform.SetParent(view.transform, false);
			return text.GetComponent<Text>();
		}

		// The first quest, two days of sailing after the start: its journal entry and the "new task" mark, the captain's text, his reward, an encounter
		// near the start (a WAIT 77 with its arrow on the map at cell 67,29: when the ship is at sea on that cell, a fleet of faction 0's enemy side,
		// 100 in strength, comes at once) and the last word.
		static NewEvent FirstQuest()
		{
			// Map cells turn into world x, z.
			Vector3 onMap = new Vector3(NewGlobalMap.GridToWrldX(67), 0, NewGlobalMap.GridToWrldY(29));
			GameObject arrow = new GameObject("Quest0 arrow", typeof(RectTransform));
			arrow.transform.SetParent(instances[typeof(NewGlobalMap)].transform, false);
			// The map lies turned 90° about x, so a world z becomes its local y.
			arrow.transform.localPosition = new Vector3(onMap.x, onMap.z, 0);
			foreach (string part in new[] { "ClickHighlight", "MapHighlight", "arrow", "legend", "quest", "icon over 100", "icon under 100" })
				new GameObject(part, typeof(RectTransform)).transform.SetParent(arrow.transform, false);
			// Hidden until its quest step shows it.
			arrow.SetActive(false);

			return JournalQuest("Quest0",
				new SCR { cmd = 1, IF = true, param_int = new[] { 48 } },
				new SCR { cmd = (int)SCRcmd.journal_add, DO = true, param_str = new[] { "Quest0_task" } },
				new SCR { cmd = 38, DO = true },
				new SCR { cmd = 9, WAIT = true, param_str = new[] { "Quest0_text" } },
				new SCR { cmd = (int)SCRcmd.Add_Object, DO = true, param_int = new[] { -2, 100, 0 } },
				new SCR { cmd = 77, WAIT = true, param_int = new[] { 0, 2, 100, 100 }, param_flo = new[] { onMap.x, onMap.z, 0f }, visualComponent = arrow },
				new SCR { cmd = 9, WAIT = true, param_str = new[] { "Quest0_done" } });
		}

		// An event of the scene, named by its ID, with its steps.
		static NewEvent SceneEvent(string id, params SCR[] steps)
		{
			NewEvent scene = Placeholder(id + " quest", true).AddComponent<NewEvent>();
			scene.ID = id;
			scene.NAME = id;
			scene.SCR = steps;
			return scene;
		}

		// A quest of the journal, enabled from the start.
		static NewEvent JournalQuest(string id, params SCR[] steps)
		{
			NewEvent quest = SceneEvent(id, steps);
			quest.HAVE_QWEST = true;
			quest.StartEnablingByDefault = true;
			quest.ENABLE.Set(1);
			return quest;
		}

		// The first legend, two days of sailing after the start: one dated entry in the journal.
		static NewEvent FirstLegend()
		{
			NewEvent legend = SceneEvent("Legend0",
				new SCR { cmd = 1, IF = true, param_int = new[] { 48 } },
				new SCR { cmd = (int)SCRcmd.journal_save, WAIT = true, param_str = new[] { "Legend0_text" } },
				new SCR { WAIT = true });
			legend.IS_LEGEND = true;
			legend.StartEnablingByDefault = true;
			legend.ENABLE.Set(1);
			return legend;
		}

		// The town's letter, in the journal from the start: it waits at the town's mail; read, it raises the standing with the merchants
		// (faction 3), and the letter of the visit waits beside it, whose reading pays 200 piastres.
		static NewEvent Letter(NewEvent town)
		{
			return JournalQuest("Quest1",
				new SCR { cmd = (int)SCRcmd.journal_add, DO = true, param_str = new[] { "Quest1_task" } },
				new SCR { cmd = 38, DO = true },
				new SCR { cmd = 36, IF = true, param_event = new[] { town } },
				new SCR { cmd = 9, WAIT = true, param_str = new[] { "Quest1_text" } },
				new SCR { cmd = 12, DO = true, param_int = new[] { 3, 100 } },
				new SCR { cmd = 37, IF = true, param_int = new[] { 1 }, param_event = new[] { town }, param_bool = new[] { false }, param_str = new[] { "Quest1_visit" } },
				new SCR { cmd = (int)SCRcmd.Add_Object, DO = true, param_int = new[] { -2, 200, 0 } });
		}

		// The wreck, in the journal from the start: a quest place at sea at cell 66,40 (Locations/Wreck0: its circle, its gates and a pirate that
		// guards it); once the pirate is sunk and the ship is in the circle, its text pays 300 piastres and 50 gold (the cheapest special
		// offer's price), and the pirates' encounter begins.
		static NewEvent Wreck()
		{
			Vector3 onMap = new Vector3(NewGlobalMap.GridToWrldX(66), 0, NewGlobalMap.GridToWrldY(40));
			PointOnMap point = MapPoint("Quest2", onMap);
			point.gameObject.SetActive(false);
			NewEvent quest = JournalQuest("Quest2",
				new SCR { cmd = (int)SCRcmd.journal_add, DO = true, param_str = new[] { "Quest2_task" } },
				new SCR { cmd = 38, DO = true },
				new SCR { cmd = 78, WAIT = true, param_int = new[] { 0, 1 }, param_flo = new[] { onMap.x * NewGlobalMap.SCALE_COORD, onMap.z * NewGlobalMap.SCALE_COORD, 0f }, param_str = new[] { "Wreck0" }, visualComponent = point.gameObject },
				new SCR { cmd = 9, WAIT = true, param_str = new[] { "Quest2_done" } },
				new SCR { cmd = (int)SCRcmd.Add_Object, DO = true, param_int = new[] { -2, 300, 0 } },
				new SCR { cmd = (int)SCRcmd.Add_Object, DO = true, param_int = new[] { -1, 50, 0 } },
				new SCR { cmd = 31, DO = true, param_str = new[] { "Encounter0" } });
			// Index 2 is the cmd 78 step: journal_add is 0 and cmd 38 is 1.
			point.MyCMDindex = 2;
			point.MyEvent = quest;
			return quest;
		}

		// The pirates' encounter, begun by the wreck: two hours later a pirate (faction 1) meets the ship, with no arrow, so that on the map
		// its bar (the fight or the auto-battle) lapses after 30 hours; let lapse, it comes again two hours later. Its fleet: PirateFleet.
		static NewEvent PirateEncounter()
		{
			return SceneEvent("Encounter0",
				new SCR { cmd = 1, IF = true, param_int = new[] { 2 } },
				new SCR { cmd = 77, WAIT = true, param_int = new[] { 0, 30, 100, 1 } });
		}

		// A point on the map that the ship enters when it is near: its highlights, the arrow and the icons at its children.
		static PointOnMap MapPoint(string id, Vector3 onMap)
		{
			GameObject point = new GameObject(id, typeof(RectTransform));
			point.transform.SetParent(instances[typeof(NewGlobalMap)].transform, false);
			point.transform.localPosition = new Vector3(onMap.x, onMap.z, 0);
			point.AddComponent<SpriteRenderer>().sprite = Sprite.Create(new Texture2D(8, 8), new Rect(0, 0, 8, 8), new Vector2(0.5f, 0.5f));
			foreach (string part in new[] { "ClickHighlight", "MapHighlight", "arrow", "legend", "quest", "icon over 100", "icon under 100" })
				new GameObject(part, typeof(RectTransform)).transform.SetParent(point.transform, false);
			point.AddComponent<H_UI_button>();
			PointOnMap pointOnMap = point.AddComponent<PointOnMap>();
			pointOnMap.mypos = new Vector2(onMap.x, onMap.z);
			pointOnMap.ClickHighlight = point.transform.GetChild(0).gameObject;
			pointOnMap.MapHighlight = point.transform.GetChild(1).gameObject;
			pointOnMap.MyCollision = point.AddComponent<Collider>();
			return pointOnMap;
		}

		static NewEvent MapPlace(string id, int saveIndex, int cmd, int fraction, int gridX, int gridY)
		{
			Vector3 onMap = new Vector3(NewGlobalMap.GridToWrldX(gridX), 0, NewGlobalMap.GridToWrldY(gridY));
			PointOnMap pointOnMap = MapPoint(id, onMap);
			// A place waits at its first step.
			pointOnMap.MyCMDindex = 0;
			GameObject point = pointOnMap.gameObject;

			NewEvent place = Placeholder(id + " quest", true).AddComponent<NewEvent>();
			place.ID = id;
			place.NAME = id;
			place.SaveIndex = saveIndex;
			place.StartEnablingByDefault = true;
			place.ENABLE.Set(1);
			place.SCR = new[]
			{
				new SCR { cmd = cmd, WAIT = true, param_int = new[] { 0, fraction }, param_flo = new[] { onMap.x, onMap.z, 0f }, param_strLOC = id, visualComponent = point },
				new SCR { WAIT = true },
			};
			pointOnMap.MyEvent = place;
			return place;
		}

		// The parts Location_Load builds locations from, by index: blank parts, the town at 0, the islet at 4, the town's NPC at 53,
		// a quest place's circle (StarsTarget) at 96 and gates at 97, ship spawns at 100 and 101.
		static GameObject[] LocationParts()
		{
			GameObject[] parts = new GameObject[102];
			for (int i = 0; i < parts.Length; i++)
				parts[i] = i == 0 ? Town() : i == 4 ? Islet() : i == 53 ? Npc("NPC") : i >= 100 ? Prefab("ShipSpoun" + i, typeof(ShipSpoun))
					: i == 96 ? Prefab("StarsTarget") : i == 97 ? Prefab("Gates", typeof(Gates)) : Prefab("Part" + i);
			return parts;
		}

		// The town: its lighthouse (drawn, with its beam at child 0), its lights lit at night and its swinging lamp.
		static GameObject Town()
		{
			GameObject town = Prefab("Town");
			GameObject lighthouse = Child(town.transform, "lighthouse", typeof(MeshRenderer), typeof(LightHouse));
			lighthouse.transform.localPosition = new Vector3(2, 0, 3);
			Child(lighthouse.transform, "beam", typeof(MeshRenderer));
			Child(town.transform, "light", typeof(Light), typeof(LightOnlyNight));
			lampada lamp = Child(town.transform, "lamp", typeof(Light), typeof(lampada)).GetComponent<lampada>();
			// The lamp's light is on its own object.
			lamp.Lamp = lamp.GetComponent<Light>();
			lamp.BaseColor = new Color(1, 0.8f, 0.5f, 1);
			return town;
		}

		// The islet: two palms in the wind, and its gulls, asleep until the ship comes near.
		static GameObject Islet()
		{
			GameObject islet = Prefab("Islet");
			foreach (Vector3 at in new[] { new Vector3(-0.5f, 0, 0.3f), new Vector3(0.4f, 0, -0.6f) })
				Child(islet.transform, "palm", typeof(WindPalms)).transform.localPosition = at;
			Child(Child(islet.transform, "gulls place", typeof(PlayFromDst)).transform, "gulls").SetActive(false);
			return islet;
		}

		// An object inside a prefab's, its components added there (so that they sleep with the prefab).
		static GameObject Child(Transform parent, string name, params Type[] components)
		{
			GameObject child = new GameObject(name);
			child.transform.SetParent(parent, false);
			foreach (Type t in components) child.AddComponent(t);
			return child;
		}

		// The town's NPC: its animation, with the body at child 0 (its head, then the festive hat at the body's child 1).
		static GameObject Npc(string name)
		{
			GameObject npc = Prefab(name, typeof(PirateAnimation));
			PirateAnimation pirate = npc.GetComponent<PirateAnimation>();
			BodyAndHead(npc.transform, out pirate.Case, out pirate.Head);
			new GameObject("hat").transform.SetParent(pirate.Case, false);
			return npc;
		}

		// A pirate's body inside him, and his head at the body's child 0.
		static void BodyAndHead(Transform pirate, out Transform body, out Transform head)
		{
			body = new GameObject("body").transform;
			body.SetParent(pirate, false);
			head = new GameObject("head").transform;
			head.SetParent(body, false);
		}

		// The pick-ups T_Core puts at sea (money, then goods twice): drawn, with their three effects inside.
		static GameObject[] PickUps()
		{
			GameObject[] pickUps = new GameObject[3];
			for (int i = 0; i < pickUps.Length; i++)
			{
				pickUps[i] = Prefab("PickUp" + i, typeof(MeshRenderer), typeof(PickUp));
				pickUps[i].tag = "PickUp";
				for (int c = 0; c < 3; c++) new GameObject("effect" + c).transform.SetParent(pickUps[i].transform, false);
			}
			return pickUps;
		}

		// A blank object under a holder of its own, so that the code may reach its parent.
		static GameObject Placeholder(string name, bool active)
		{
			// Each object sits under a holder of its own, so the code can reach a parent that
			// belongs to it alone. Holders go under the current placeholders root.
			GameObject holder = new GameObject(name + " holder", typeof(RectTransform));
			holder.transform.SetParent(placeholders, false);
			GameObject go = new GameObject(name, typeof(RectTransform));
			// The active flag is set before parenting. An object made active stays off while its
			// parent is off.
			go.SetActive(active);
			go.transform.SetParent(holder.transform, false);
			return go;
		}
	}
}
