// Stand-in for the Unity engine (UnityEngine): Application (folders, language, levels, quitting, links) and Debug.
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		// The folder Engine names; made if missing, as Unity's always exists.
		public static string persistentDataPath
		{
			get
			{
				Directory.CreateDirectory(Engine.persistentDataPath);
				return Engine.persistentDataPath;
			}
		}

		// The machine's language, from its culture.
		public static SystemLanguage systemLanguage
		{
			get
			{
				switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
				{
					case "en": return SystemLanguage.English;
					case "fr": return SystemLanguage.French;
					case "de": return SystemLanguage.German;
					case "ru": return SystemLanguage.Russian;
					case "uk": return SystemLanguage.Ukrainian;
					default: return SystemLanguage.Unknown;
				}
			}
		}

		// Asks for the level; the host builds it (Engine.LoadRequestedLevel).
		public static AsyncOperation LoadLevelAsync(int index)
		{
			Engine.levelLoad = new AsyncOperation(index);
			return Engine.levelLoad;
		}

		public static void Quit()
		{
			Engine.quit = true;
		}

		public static void OpenURL(string url)
		{
			Engine.openedURLs.Add(url);
			Debug.Log("Application.OpenURL: " + url);
		}
	}

	public enum SystemLanguage
	{
		English = 10,
		French = 14,
		German = 15,
		Russian = 30,
		Ukrainian = 38,
		Unknown = 42
	}

	public class AsyncOperation : YieldInstruction
	{
		internal readonly int level;
		internal bool done;

		internal AsyncOperation(int level)
		{
			this.level = level;
		}

		public bool isDone
		{
			get { return done; }
		}

		public float progress
		{
			get { return done ? 1f : 0f; }
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}
}
