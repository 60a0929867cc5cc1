/*
 * Keeps booleans in PlayerPrefs as int 1 or 0; any stored value but 1 reads false.
 */
using UnityEngine;

public static class PlayerPrefsExtra
{
	public static bool GetBool(string key, bool defaultValue = false)
	{
		return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
	}
	
	public static void SetBool(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}
}
