using UnityEngine;
using UnityEngine.UI;

public class H_Notify : MonoBehaviour
{
	public static H_Notify singletone;
	
	public Image[] Notify;
	
	public Sprite Gold_Icon;
	public Sprite Piastr_Icon;
	public Sprite No_targ;
	public Sprite No_rain;
	public Sprite Overload;
	
	void Awake()
	{
		singletone = this;
	}
	
	// иконка и текст на time секунд; negative/positive - цвет текста
	public static void AddNotify(Sprite icon, float time, bool unique, string text, bool flagIcon = false, bool negative = false, bool positive = false)
	{
		throw new System.NotImplementedException("The start: host, logos, main menu, windows, messages, settings and texts");
	}
}
