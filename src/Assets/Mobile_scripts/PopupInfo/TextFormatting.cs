using UnityEngine;

public static class TextFormatting
{
	// в текстах игры '#' - перенос строки
	public static string FormatGameText(string text)
	{
		return text.Replace('#', '\n');
	}
}
