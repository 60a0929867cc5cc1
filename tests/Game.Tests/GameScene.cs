using System;
using System.IO;
using UnityEngine;

namespace Game.Tests
{
	/// <summary>The game's level 1 as the host builds it: on a first run (a fresh folder of saves), or for a player back after the tutorial.</summary>
	public abstract class GameScene : Scene
	{
		protected readonly string saves = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

		protected GameScene(bool returningPlayer = false)
		{
			Directory.CreateDirectory(saves);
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
			Frames(1, 0.05f);
		}

		protected static Tovar Item(string id)
		{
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

		// The returning player's ship out at sea, as the map leaves it when the player sails off it: the sea camera, the ship
		// free to move in the middle of its open-world cell, the tutorial's director idle (TUT.proc 1000);
		// the open sea, with no land or town anywhere.
		protected static Ship AtSea()
		{
			Frames(40, 0.05f);
			for (int i = 0; i < 140; i++)
				for (int j = 0; j < 70; j++)
				{
					NewGlobalMap.prefIndex[i, j] = 0;
					NewGlobalMap.prefLocation[i, j] = "";
				}
			H_Core.Main_Gameplay = true;
			TUT.proc = 1000;
			NewGlobalMap.MapShowed = NewGlobalMap.MapTargetShowed = false;
			NewGlobalMap.singletone.gameObject.SetActive(false);
			NewGlobalMap.OFFSET = new Vector3(NewGlobalMap.GridToWrldX(69), 0, NewGlobalMap.GridToWrldY(35)) * NewGlobalMap.SCALE_COORD;
			H_camera.ChangeCamera("H_Camera_Main");
			Ship ship = T_Core.MyShip;
			ship.GetComponent<Collider>().enabled = true;
			ship.GetComponent<Rigidbody>().isKinematic = false;
			Frames(2, 0.05f);
			return ship;
		}

		// The map's ship beside the scene's town, and a tap on the town: the ship sails into it.
		protected static void EnterTown()
		{
			Frames(40, 0.05f);
			NewEvent town = Events.Singletone.NewEventsList[0];
			NewGlobalMap.singletone.ShipPoint.position = NewGlobalMap.singletone.ShipPointVirtual = new Vector3(NewGlobalMap.GridToWrldX(74), 0, NewGlobalMap.GridToWrldY(29));
			H_input.PlaneIntersect[0] = town.SCR[0].visualComponent.transform.position;
			H_input.Click[0] = H_input.Up[0] = true;
			Frames(80, 0.05f);
		}

		// H_Core lets a save through once a second of play has passed since the last.
		protected static void AfterSaveCooldown()
		{
			Frames(30, 0.05f);
		}
	}
}
