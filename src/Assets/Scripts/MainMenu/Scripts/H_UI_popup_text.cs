using UnityEngine;

public class H_UI_popup_text : MonoBehaviour
{
	public void Show(string text, Color textColor, Transform parent, Vector3 localPosition)
	{
		throw new System.NotImplementedException("The start: host, logos, main menu, windows, messages, settings and texts");
	}
}
