// Stand-in for the Unity engine (UnityEngine): Resources, the files under the folder Engine.resourcesPath names.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly string[] textExtensions = { ".txt", ".bytes", ".csv", ".json", ".xml" };
		static readonly string[] imageExtensions = { ".png", ".jpg" };

		// A text file gives a TextAsset, an image a blank Texture2D of its size; nothing found gives null.
		public static Object Load(string path)
		{
			string name = Path.GetFileName(path);
			string file = Find(path, textExtensions);
			if (file != null) return new TextAsset(name, File.ReadAllText(file));
			file = Find(path, imageExtensions);
			if (file != null) return Texture2D.FromImage(name, File.ReadAllBytes(file));
			return null;
		}

		// Art that is missing comes as a blank placeholder.
		public static T Load<T>(string path) where T : Object
		{
			T found = Load(path) as T;
			if (found == null && typeof(T) == typeof(Texture2D)) found = (T)(Object)Texture2D.FromImage(Path.GetFileName(path), null);
			return found;
		}

		static string Find(string path, string[] extensions)
		{
			foreach (string extension in extensions)
			{
				string file = Path.Combine(Engine.resourcesPath, path + extension);
				if (File.Exists(file)) return file;
			}
			return null;
		}

		// Inactive objects too.
		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			return Object.FindAllOfType(type, true);
		}
	}
}
