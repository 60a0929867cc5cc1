/*
 * Moves a label up at RiseSpeed units per second while its alpha falls linearly from 1 to 0 over
 * LifeTime, then destroys it. Show must be called first: without it the timer starts at 0 and the
 * object is destroyed on its first Update.
 */
using UnityEngine;
using UnityEngine.UI;

// всплывающий текст: поднимается, тает и исчезает
public class H_UI_popup_text : MonoBehaviour
{
	public float LifeTime = 1.5f;
	public float RiseSpeed = 30f;
	private float timer;

	public void Show(string text, Color textColor, Transform parent, Vector3 localPosition)
	{
		transform.SetParent(parent, false);
		transform.localPosition = localPosition;
		Text label = GetComponent<Text>();
		label.text = text;
		label.color = textColor;
		timer = LifeTime;
	}

	void Update()
	{
		timer -= Time.unscaledDeltaTime;
		transform.localPosition += Vector3.up * RiseSpeed * Time.unscaledDeltaTime;
		Text label = GetComponent<Text>();
		Color col = label.color;
		col.a = Mathf.Clamp01(timer / LifeTime);
		label.color = col;
		if (timer <= 0) { Destroy(gameObject); }
	}
}
