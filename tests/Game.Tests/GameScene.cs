using System;
using System.IO;
using UnityEngine;

namespace Game.Tests
{
	/// <summary>The game's level 1 as the host builds it: on a first run (a fresh folder of saves), or for a player back after the tutorial.</summary>
	public abstract class GameScene : Scene
	{
		/// <summary>
		/// The folder name is unique, so every test's saves start empty and never meet another
		/// test's.
		/// </summary>
		protected readonly string saves = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

		protected GameScene(bool returningPlayer = false)
		{
			Directory.CreateDirectory(saves);
			// This is set before Level1 so the game reads and writes its saves in this folder.
			Engine.persistentDataPath = saves;
			if (returningPlayer) ReturningPlayersSaves();
			Host.Scene.Level1();
		}

		// The starter saves (and the tutorial's) under the names the game gives them, with the tutorial's first battle and short tutorials done.
		void ReturningPlayersSaves()
		{
			string starter = Path.Combine(Engine.resourcesPath, "StarterSave");
			string[] settings = File.ReadAllLines(Path.Combine(starter, "Mobile_settings.txt"));
			for (int i = 70; i <= 78; i++) settings[i] = "True";
			File.WriteAllLines(Save("nw_settings.save"), settings);
			foreach (string n in new[] { "0", "2", "10", "11", "12" })
				File.Copy(Path.Combine(starter, "Mobile_save" + n + ".txt"), Save("nw_save" + n + ".save"));
			foreach ((string from, string to) in new[] { ("0", "01"), ("2", "21"), ("10", "20") })
				File.Copy(Path.Combine(starter, "Tutor_save" + from + ".txt"), Save("nw_save" + to + ".save"));
		}

		// The key the player's settings bind to an action.
		protected static KeyCode Key(int action)
		{
			return (KeyCode)H_Settings.singletone.KeysArray[action];
		}

		// A key held for some frames, then released.
		protected static void Hold(KeyCode key, int frames)
		{
			Engine.Press(key);
			Frames(frames, 0.05f);
			Engine.Release(key);
			// One more frame runs after the release so the game sees the key go up.
			Frames(1, 0.05f);
		}

		protected static Tovar Item(string id)
		{
			// Inactive goods are skipped. An unknown id gives null, and Count then throws.
			return Array.Find(ConfigPanel.Singleton.TowarsList.GetComponentsInChildren<Tovar>(), t => t._ID == id);
		}

		protected static int Count(string id, int where = 0)
		{
			return ConfigPanel.GetTowarCountUNIVERSAL(Item(id)._SysIndex, where);
		}

		protected string Save(string name)
		{
			return Path.Combine(saves, name);
		}

		// The host's tap: a touch and mouse press and release at a point of the screen, then the frame in which the game acts on it.
		protected static void Tap(Vector2 point)
		{
			Engine.mousePosition = point;
			Engine.Press(KeyCode.Mouse0);
			// Both a mouse press and a touch are sent, so either input path sees the tap.
			Engine.TouchDown(0, point);
			Frames(1, 0.05f);
			Engine.Release(KeyCode.Mouse0);
			Engine.TouchUp(0);
			Frames(2, 0.05f);
		}

		// The point of the screen where the current camera shows a point of the world (of the map or of the sea).
		protected static Vector2 OnScreen(Vector3 point)
		{
			return H_camera.CurCamera.GetComponent<Camera>().WorldToScreenPoint(point);
		}

		// The map's exit button: the ship at sea where the map's icon is.
		protected static void LeaveMap()
		{
			NEW_UI_aditional.singletne.Ship_Map_TimeGoStop_nodelegat();
			Frames(30, 0.05f);
		}

		// The returning player's ship out at sea: the game opens the map by itself, and the player leaves it at the start (cell 66,29).
		protected static Ship AtSea()
		{
			Frames(40, 0.05f);
			LeaveMap();
			return T_Core.MyShip;
		}

		// The middle of a cell of the map.
		protected static Vector3 Cell(int x, int y)
		{
			return new Vector3(NewGlobalMap.GridToWrldX(x), 0, NewGlobalMap.GridToWrldY(y));
		}

		// The ship sails on the map to a point near a place, and the place's button takes it in.
		protected static void SailAndEnter(GameObject place, Vector3 near)
		{
			Tap(OnScreen(near));
			Frames(100, 0.05f);
			place.GetComponent<H_UI_button>().DelegateAction();
			Frames(40, 0.05f);
		}

		// The game opens the map by itself, and the ship sails into the scene's town from beside it.
		protected static void EnterTown()
		{
			Frames(40, 0.05f);
			SailAndEnter(Events.Singletone.NewEventsList[0].SCR[0].visualComponent, Cell(74, 29));
		}

		// An enemy made by T_Core from its template (a quest ship of the other side), at a point beside the player's ship.
		protected static Ship Enemy(string id, Vector3 at)
		{
			for (int i = 0; i < ShipListLoader.SingletoneEnemy.transform.childCount; i++)
			{
				ShipParams template = ShipListLoader.SingletoneEnemy.transform.GetChild(i).GetComponent<ShipParams>();
				if (template.ID == id) return T_Core.MySelf.InitShipAsPlayer(template, -1, 0, at.x, at.z, 0, false, true, 0f, true, true);
			}
			// Null when no template has the id.
			return null;
		}

		// H_Core lets a save through once a second of play has passed since the last.
		protected static void AfterSaveCooldown()
		{
			Frames(30, 0.05f);
		}
	}
}
