/*
 * Looks up UI text by key in a tab-separated table, loaded from Resources on first use; column 0
 * is the key and column LANG+1 is the text for the current language.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class H_Localization : MonoBehaviour
{
	public static int LANG = 0;
	
	// таблица текстов из Resources: ключ, затем текст на каждом языке (через табуляцию)
	private static Dictionary<string, string[]> Texts;
	
	private static void LoadTexts()
	{
		Texts = new Dictionary<string, string[]>();
		TextAsset table = Resources.Load("Localization") as TextAsset;
		// A missing table leaves an empty dictionary, so every lookup returns its fallback or the
		// key itself.
		if (table == null) { return; }
		
		string[] lines = table.text.Split('\n');
		for (int i = 0; i < lines.Length; i++) {
			string[] line = lines[i].TrimEnd('\r').Split('\t');
			if (line[0].Length > 0) { Texts[line[0]] = line; }
		}
	}
	
	public static string GetTextLang(string key, string fallback = null)
	{
		if (Texts == null) { LoadTexts(); }
		
		string[] line;
		// Falls back when the key is absent, the row has too few columns or the cell is empty;
		// e.g. LANG 1 reads column 2.
		if (Texts.TryGetValue(key, out line) && LANG + 1 < line.Length && line[LANG + 1].Length > 0) {
			return line[LANG + 1];
		}
		
		if (fallback != null) { return fallback; }
		return key;
	}
	
	public void SetLang(int lang)
	{
		LANG = lang;
		
		foreach (H_locaHolder holder in Resources.FindObjectsOfTypeAll(typeof(H_locaHolder))) {
			Text label = holder.GetComponent<Text>();
			// The label's current text is passed as the fallback, so a label with no translation
			// keeps its text.
			if (label != null) { label.text = GetTextLang(holder.LocaLink, label.text); }
		}
	}
	
	// бранные слова языка (ключ "blackwords", через запятую) заменяются звёздочками
	public static string AntiBlackword(string text)
	{
		foreach (string word in GetTextLang("blackwords", string.Empty).Split(',')) {
			// Case is ignored and each word is matched literally; the mask keeps the length, e.g.
			// a 4-letter word becomes ****.
			if (word.Length > 0) { text = Regex.Replace(text, Regex.Escape(word), new string('*', word.Length), RegexOptions.IgnoreCase); }
		}
		return text;
	}
}
