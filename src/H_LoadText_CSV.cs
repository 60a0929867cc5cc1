/*
 * Loads a text resource and returns its lines, empty ones included.
 */
using UnityEngine;

public class H_LoadText_CSV
	{
		public static string[] LoadTextToArray(string name)
		{
			return Resources.Load<TextAsset>(name).text.Split(new string[] { "\r\n", "\n" }, System.StringSplitOptions.None);
		}
	}
