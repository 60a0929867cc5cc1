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

		// The starter saves under the names the game gives them, with the tutorial's first battle done.
		void ReturningPlayersSaves()
		{
			string starter = Path.Combine(Engine.resourcesPath, "StarterSave");
			string[] settings = File.ReadAllLines(Path.Combine(starter, "Mobile_settings.txt"));
			settings[70] = "True";
			File.WriteAllLines(Save("nw_settings.save"), settings);
			foreach (string n in new[] { "0", "2", "10", "11", "12" })
				File.Copy(Path.Combine(starter, "Mobile_save" + n + ".txt"), Save("nw_save" + n + ".save"));
		}

		protected string Save(string name)
		{
			return Path.Combine(saves, name);
		}

		// H_Core lets a save through once a second of play has passed since the last.
		protected static void AfterSaveCooldown()
		{
			Frames(30, 0.05f);
		}
	}
}
