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
		static readonly Assembly game = typeof(H_Core).Assembly;
		static readonly Dictionary<Type, Component> instances = new Dictionary<Type, Component>();
		static Transform placeholders;

		// Level 1: the scene's components, each on its own object (named as the code finds it), in the order they wake up.
		static readonly (string name, Type[] components)[] level1 =
		{
			("MainDirectionLight", new[] { typeof(Light) }),
			("H_light", new[] { typeof(Light) }),
			("ConfigPanel", new[] { typeof(ConfigPanel) }),
			("TowarListLoad", new[] { typeof(TowarListLoad) }),
			("TowarStartSetup_Load", new[] { typeof(TowarStartSetup_Load) }),
			("ShipListLoader", new[] { typeof(ShipListLoader) }),
			("T_Core", new[] { typeof(T_Core) }),
			("H_core", new[] { typeof(H_Core), typeof(H_input), typeof(H_Localization), typeof(H_light) }),
			("Events", new[] { typeof(Events) }),
			("TUT", new[] { typeof(TUT) }),
			("Journal", new[] { typeof(Journal) }),
			("NewGlobalMap", new[] { typeof(NewGlobalMap) }),
			("NewControlling", new[] { typeof(NewControlling) }),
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
			("H_Network", new[] { typeof(H_Network) }),
			("InfoBarMobile", new[] { typeof(InfoBarMobile) }),
			("Location_Load", new[] { typeof(Location_Load) }),
			("M_Event_ResultWin", new[] { typeof(M_Event_ResultWin) }),
			("MapLoader", new[] { typeof(MapLoader) }),
			("QWEST_window", new[] { typeof(QWEST_window) }),
			("SeaHeightGrid", new[] { typeof(SeaHeightGrid) }),
			("Team_managment_new", new[] { typeof(Team_managment_new) }),
			("Trum_managment_new", new[] { typeof(Trum_managment_new) }),
			("UI_Hold", new[] { typeof(UI_Hold) }),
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
		static readonly HashSet<string> closed = new HashSet<string> { "UI_Hold" };

		// Scene content that a blank placeholder cannot stand for: the field (Type.name) and what the scene holds in it.
		static readonly Dictionary<string, Func<object>> content = new Dictionary<string, Func<object>>
		{
			["NewGlobalMap.MapHider"] = () => Prefab("MapHider", typeof(SpriteRenderer), typeof(MapHider)),
			["H_Menu.UserMainUI"] = () => Placeholder("UserMainUI", true).AddComponent<CanvasGroup>().gameObject,
			["Settings_mobile.Language"] = () => Choices("Language", "English", "Deutsch", "Українська", "Русский"),
			["Settings_mobile.WaterQ"] = () => Choices("WaterQ", "low", "mid", "high"),
			["Settings_mobile.Difficulty"] = () => Choices("Difficulty", "low", "mid", "high"),
			["Settings_mobile.googlePlayButton"] = () => Part<GPGSButton>("googlePlayButton").gameObject,
			["NEW_UI_aditional.UI_RateMeDialog"] = () => Window<RateMeDialog>("UI_RateMeDialog"),
			["RateMeDialog.starsGroup"] = () => Stars(),
			["NEW_UI_aditional.PopupInfoViewMobilePrefab"] = () => Whole<PopupInfoViewMobile>(Prefab("PopupInfoView")),
			["H_Message.MsgPopupPrefab"] = () => Whole<H_UI_popup_text>(Prefab("MsgPopup", typeof(Text))),
			["NewControlling.moralePC"] = () => Ranged("moralePC", 0, 100),
			["NewControlling.moraleMobile"] = () => Ranged("moraleMobile", 0, 100),
			["Monetiz.MonetizBtn"] = () => Blanks<Button>(15),
			["Monetiz.MonetizRaw"] = () => Blanks<RawImage>(15),
			["Monetiz_Bought.TowImage"] = () => Rewards(5),
			["NEW_UI_aditional.UI_monetization_bougth"] = () => Placeholder("UI_monetization_bougth", false),
			["ConfigPanel.BackBtn"] = () => Placeholder("BackBtn", false),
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
			["UI_Hold.craftComponentPrefab"] = () => Parts(Prefab("CraftComponent", typeof(CraftComponentMobile)), ("icon", typeof(Image)), ("count", typeof(Text))).GetComponent<CraftComponentMobile>(),
			["H_logos.logos"] = () => new[] { Placeholder("logo 1", false), Placeholder("logo 2", false) },
			["TowarListLoad.prefTowar"] = () => TovarPrefab(),
			["ConfigPanel.TowarsList"] = () => instances[typeof(TowarListLoad)].transform,
			["ConfigPanel.AllSlots_New"] = () => Slots(),
			["NewGlobalMap.AllMapSliced"] = () => Blanks<Sprite>(512),
			["T_Core.SingletonePC"] = () => Part<SeaWaterAnim>("Sea PC", typeof(MeshRenderer)),
			["T_Core.SingletoneMobile"] = () => Part<SeaWaterAnim>("Sea mobile", typeof(MeshRenderer)),
			["Events.SkyBoxTranform"] = () => WithChild("SkyBox", "planet"),
			["T_Core.Pref_Ranks"] = () => Repeat(ShipPrefab(), 10),
			["Ship.Telegraph_LEFT"] = () => Aim("Telegraph_LEFT"),
			["Ship.Telegraph_RIGHT"] = () => Aim("Telegraph_RIGHT"),
			["T_Core._Telegraph"] = () => Aim("Telegraph", true),
			["Telegraph.Wide"] = () => Drawn("Wide"),
			["Telegraph.Mid"] = () => Drawn("Mid"),
			["Telegraph.Thin"] = () => Drawn("Thin"),
			["Telegraph.Circle"] = () => Drawn("Circle"),
			["H_Sound_Music.Tracks"] = () => Blanks<AudioClip>(12),
			["Ship.NotFirstPerson"] = () => Drawn("NotFirstPerson"),
			["NEW_UI_aditional.UI_journBtn"] = () => WithChild("UI_journBtn", "icon").gameObject,
			["Events.HoursColor_Light"] = () => Hours(Color.white),
			["Events.HoursColor_HAZE"] = () => Hours(new Color(1, 1, 1, 0)),
			["Events.HoursColor_Fog"] = () => Hours(Color.grey),
			["Events.HoursColor_Shadow"] = () => Hours(Color.grey),
		};

		// What the inspector sets on an object of the scene.
		static readonly Dictionary<string, Action<GameObject>> setup = new Dictionary<string, Action<GameObject>>
		{
			["H_Camera_Main"] = go => go.GetComponent<H_camera>().InitialCamera = true,
			["ShipListLoader"] = go => Template(go, "SYS_network"),
		};

		/// <summary>Level 0: the logos, their progress bar and the black screen.</summary>
		public static void Level0()
		{
			Build(new (string, Type[])[]
			{
				("H_blackScreen", new[] { typeof(Image), typeof(H_blackScreen) }),
				("H_logos", new[] { typeof(H_logos) }),
			});
		}

		/// <summary>Level 1: the game.</summary>
		public static void Level1()
		{
			Build(level1);
		}

		static void Build((string name, Type[] components)[] objects)
		{
			// the project's script order: H_Core loads the game once the others have started
			Engine.executionOrder[typeof(H_Core)] = 100;
			instances.Clear();
			placeholders = new GameObject("placeholders").transform;
			List<GameObject> made = new List<GameObject>();
			foreach ((string name, Type[] components) in objects)
			{
				GameObject go = new GameObject(name, typeof(RectTransform));
				go.SetActive(false);
				foreach (Type t in components) instances[t] = go.AddComponent(t);
				made.Add(go);
			}
			foreach (Component c in new List<Component>(instances.Values)) Fill(c);
			foreach (GameObject go in made)
			{
				Action<GameObject> set;
				if (setup.TryGetValue(go.name, out set)) set(go);
			}
			foreach (GameObject go in made) go.SetActive(!closed.Contains(go.name));
		}

		static void Fill(Component c)
		{
			for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
					if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly) continue;
					Type type = f.FieldType;
					Func<object> make;
					if (content.TryGetValue(t.Name + "." + f.Name, out make)) f.SetValue(c, make());
					else if (type.IsArray && type.GetArrayRank() == 1)
					{
						Type item = type.GetElementType();
						Array items = (Array)f.GetValue(c);
						if (items == null || items.Length == 0)
						{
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
			if (typeof(Component).IsAssignableFrom(type) && type.Assembly == game)
			{
				foreach (KeyValuePair<Type, Component> pair in instances)
					if (type.IsAssignableFrom(pair.Key)) return pair.Value;
				return null;
			}
			if (type == typeof(GameObject)) return Placeholder(name, true);
			if (type == typeof(Transform) || type == typeof(RectTransform)) return Placeholder(name, true).transform;
			if (typeof(Component).IsAssignableFrom(type))
			{
				GameObject go = Placeholder(name, true);
				Component c = go.AddComponent(type);
				if (c is Slider)
				{
					Transform fill = new GameObject("Fill Area", typeof(RectTransform)).transform;
					fill.SetParent(go.transform, false);
					new GameObject("Fill", typeof(RectTransform), typeof(Image)).transform.SetParent(fill, false);
				}
				else if (type.Namespace == typeof(Text).Namespace)
				{
					new GameObject("Text", typeof(RectTransform), typeof(Text)).transform.SetParent(go.transform, false);
					Fill(c);
				}
				return c;
			}
			Object asset = typeof(Texture).IsAssignableFrom(type) ? new Texture2D(1, 1) : (Object)Activator.CreateInstance(type, true);
			asset.name = name;
			return asset;
		}

		// A prefab: an object of the project, not of the scene, so it sleeps under a switched-off holder; its copies wake.
		static GameObject Prefab(string name, params Type[] components)
		{
			GameObject prefab = Placeholder(name, true);
			prefab.transform.parent.gameObject.SetActive(false);
			foreach (Type t in components) prefab.AddComponent(t);
			return prefab;
		}

		// The goods' prefab, which TowarListLoad copies for each item (Unity gives its arrays empty).
		static GameObject TovarPrefab()
		{
			GameObject prefab = Prefab("Tovar", typeof(Tovar));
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
			Slot_New[] slots = new Slot_New[slotGroups.Length * 3];
			for (int i = 0; i < slots.Length; i++)
			{
				GameObject go = Placeholder("Slot" + i, true);
				go.AddComponent<Image>();
				Slot_New slot = slots[i] = go.AddComponent<Slot_New>();
				slot.EquipType = slotGroups[i / 3];
				slot.Auto_InedxNumber = i;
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
			ship.tag = "Ship";
			Transform hull = ship.transform;
			foreach (string part in new[] { "visual", "case", "hull" })
			{
				Transform child = new GameObject(part).transform;
				child.SetParent(hull, false);
				hull = child;
			}
			hull.gameObject.AddComponent<MeshRenderer>();
			Transform scene = placeholders;
			placeholders = ship.transform;
			Fill(ship.GetComponent<Ship>());
			placeholders = scene;
			return ship;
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

		// A blank object that the code draws.
		static GameObject Drawn(string name)
		{
			GameObject go = Placeholder(name, true);
			go.AddComponent<MeshRenderer>();
			return go;
		}

		// A ship template under the enemies' list, found by its ID.
		static ShipParams Template(GameObject list, string id)
		{
			GameObject template = new GameObject(id);
			template.transform.SetParent(list.transform, false);
			ShipParams ship = template.AddComponent<ShipParams>();
			ship.ID = id;
			Fill(ship);
			return ship;
		}

		static T[] Repeat<T>(T item, int count)
		{
			T[] items = new T[count];
			for (int i = 0; i < count; i++) items[i] = item;
			return items;
		}

		// A colour for each hour of the day, and the next day's first.
		static Color[] Hours(Color color)
		{
			Color[] hours = new Color[25];
			for (int i = 0; i < hours.Length; i++) hours[i] = color;
			return hours;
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
			item.itemAmountBG = row.transform.GetChild(2).gameObject;
			item.itemAmount = Parts(item.itemAmountBG, ("amount", typeof(Text))).transform.GetChild(0).GetComponent<Text>();
			row.SetActive(false);
			return row;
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
			return ((UI_Hold)instances[typeof(UI_Hold)]).Trum_Categories[i];
		}

		// A blank object under a holder of its own, so that the code may reach its parent.
		static GameObject Placeholder(string name, bool active)
		{
			GameObject holder = new GameObject(name + " holder", typeof(RectTransform));
			holder.transform.SetParent(placeholders, false);
			GameObject go = new GameObject(name, typeof(RectTransform));
			go.SetActive(active);
			go.transform.SetParent(holder.transform, false);
			return go;
		}
	}
}
