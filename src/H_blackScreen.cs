/*
 * Fades a full-screen Image to black, calls the stored delegate at full black, holds for one
 * frame, then fades back and deactivates itself. The state is static, so a CallBlackScreen made
 * during a fade replaces the delegate that is waiting.
 */
using UnityEngine;
using UnityEngine.UI;

public class H_blackScreen : MonoBehaviour
{
	public static H_blackScreen singletone;
	public static bool ShowingPeek = false;
	
	public float FadeTime = 0.5f;
	
	private static H_Core.H_delegate ToCall;
	private static bool ToBlack = false;
	private Image Shade;
	
	void Awake()
	{
		singletone = this;
		Shade = GetComponent<Image>();
	}
	
	// затемнение, на пике - вызов делегата, потом снова светлеем
	public static void CallBlackScreen(H_Core.H_delegate toCall)
	{
		ToCall = toCall;
		ToBlack = true;
		singletone.gameObject.SetActive(true);
	}
	
	void Update()
	{
		Color col = Shade.color;
		
		// Skipping one Update keeps the screen fully black for a frame after the delegate runs.
		if (ShowingPeek) {
			ShowingPeek = false;
		}
		else if (ToBlack) {
			// Unscaled time keeps the fade moving when timeScale is 0.
			col.a += Time.unscaledDeltaTime / FadeTime;
			if (col.a >= 1) {
				col.a = 1;
				ToBlack = false;
				ShowingPeek = true;
				// ToCall is cleared before the call, so a delegate that starts a new fade keeps
				// the new delegate; that fade then fires on the frame after the hold.
				H_Core.H_delegate call = ToCall;
				ToCall = null;
				call();
			}
		}
		else {
			col.a -= Time.unscaledDeltaTime / FadeTime;
			if (col.a <= 0) {
				col.a = 0;
				gameObject.SetActive(false);
			}
		}
		
		Shade.color = col;
	}
}
