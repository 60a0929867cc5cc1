/*
 * Shows short notices in a fixed set of rows, each row an icon with its text. The static AddNotify
 * picks a row, fills it and starts its countdown; Update counts every active row down in unscaled
 * time, so notices still expire when timeScale is 0, and hides each row when it runs out. Awake
 * must run before any AddNotify call, because AddNotify reads the static singletone and the
 * NotifyTime array that Awake sizes.
 */
using UnityEngine;
using UnityEngine.UI;

public class H_Notify : MonoBehaviour
{
	public static H_Notify singletone;
	
	// строки уведомлений: иконка и её текст
	public Image[] Notify;
	public Text[] NotifyText;
	
	public Sprite Gold_Icon;
	public Sprite Piastr_Icon;
	public Sprite No_targ;
	public Sprite No_rain;
	public Sprite Overload;
	
	float[] NotifyTime;
	
	void Awake()
	{
		singletone = this;
		NotifyTime = new float[Notify.Length];
		for (int i = 0; i < Notify.Length; i++) {
			Notify[i].gameObject.SetActive(false);
		}
	}
	
	void Update()
	{
		for (int i = 0; i < Notify.Length; i++) {
			if (NotifyTime[i] > 0) {
				NotifyTime[i] -= Time.unscaledDeltaTime;
				if (NotifyTime[i] <= 0) { Notify[i].gameObject.SetActive(false); }
			}
		}
	}
	
	// иконка и текст (ключ локализации или число) на time секунд; unique - такое же уведомление не повторяется, а продлевается;
	// flagIcon - иконка флага повёрнута; negative/positive - цвет текста
	public static void AddNotify(Sprite icon, float time, bool unique, string text, bool flagIcon = false, bool negative = false, bool positive = false)
	{
		H_Notify N = singletone;
		int row = -1;
		
		if (unique) {
			for (int i = 0; i < N.Notify.Length; i++) {
				if (N.NotifyTime[i] > 0 && N.NotifyText[i].text == H_Localization.GetTextLang(text)) { row = i; break; }
			}
		}
		if (row < 0) {
			for (int i = 0; i < N.Notify.Length; i++) {
				// With no matching row, the row with the least time left is reused, so a free row
				// (time 0 or below) is taken first; e.g. times 3, 0, 5 pick row 1.
				if (row < 0 || N.NotifyTime[i] < N.NotifyTime[row]) { row = i; }
			}
		}
		
		N.Notify[row].sprite = icon;
		N.Notify[row].transform.localRotation = flagIcon ? Quaternion.Euler(0, 0, 90) : Quaternion.identity;
		N.NotifyText[row].text = H_Localization.GetTextLang(text);
		N.NotifyText[row].color = negative ? new Color(1f, 0f, 0f) : (positive ? new Color(0f, 1f, 0f) : Color.white);
		N.NotifyTime[row] = time;
		N.Notify[row].gameObject.SetActive(true);
	}
}
