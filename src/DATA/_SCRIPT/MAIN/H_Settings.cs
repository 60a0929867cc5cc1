/*
 * A settings window component: Awake publishes it as singletone, and its handlers move slider
 * values into static fields here and in H_input, switch between the mobile and PC sea objects and
 * apply screen resolutions. Resetting saves carries the achievement values across the reload, and
 * closing the window writes a global save.
 */
using UnityEngine;
using UnityEngine.UI;

public class H_Settings : MonoBehaviour
{
	public static H_Settings singletone;
	
	public static float VolumeMus = 1;
	public static float VolumeSnd = 1;
	
	/// <summary>
	/// The width and height arrays are read in pairs by one index, so index 2 gives 1280 by 720;
	/// both must keep the same length.
	/// </summary>
	public static int[] Resolution_List_W = new int[] { 1920, 1600, 1280, 960 };
	public static int[] Resolution_List_H = new int[] { 1080, 900, 720, 540 };
	
	// достижения, которые переживают сброс сейвов
	public static int_z[] saveAchieves = new int_z[H_Achieves.AchValue.Length];
	
	public GameObject SettingsWindow;
	public GameObject ResetSaves_btn;
	public GameObject WheelInGame;
	
	public Slider Snd;
	public Slider Mus;
	public Slider Cam;
	public Slider CamCinemat;
	public Slider MapSpd;
	public Slider UIsize;
	public Slider EyeDst;
	public Slider AddDepth;
	
	public Toggle Wheel;
	public Toggle Autoshoot;
	public Toggle ClickToSwim;
	public Toggle CamFallow;
	public Toggle LockCursorInWindow;
	public Toggle InvX;
	public Toggle InvY;
	public Toggle InvZoom;
	public Toggle TouchCntrl;
	public Toggle TV3D_render;
	
	public H_camera mainCam;
	public H_camera zoomCam;
	
	// по две клавиши на действие
	public int[] KeysArray = new int[40];
	
	void Awake()
	{
		singletone = this;
	}
	
	public void SetDifficulty(float difficulty)
	{
		H_input.Difficulty = difficulty;
	}
	
	public void SetWaterQ(int quality)
	{
		H_input.WaterQuality = quality;
		// Qualities 0 and 1 use the mobile sea with the matching material, and any other value
		// shows the PC sea with its material 1; either way this leaves exactly one of the two sea
		// objects active.
		if (quality == 0 || quality == 1) {
			T_Core.MySelf.SingletoneMobile.ChangeQuality(quality);
			T_Core.MySelf.SingletonePC.gameObject.SetActive(false);
			T_Core.MySelf.SingletoneMobile.gameObject.SetActive(true);
		}
		else {
			T_Core.MySelf.SingletonePC.ChangeQuality(1);
			T_Core.MySelf.SingletonePC.gameObject.SetActive(true);
			T_Core.MySelf.SingletoneMobile.gameObject.SetActive(false);
		}
	}
	
	public void SetResolution(int index, bool manual)
	{
		Screen.SetResolution(Resolution_List_W[index], Resolution_List_H[index], Screen.fullScreen);
		// Only a manual choice is stored in PlayerPrefs; an index outside 0..3 throws before
		// anything is stored.
		if (manual) { PlayerPrefs.SetInt("resolSelected", index); }
	}
	
	public void SetGlobalVolumeGame()
	{
		// Only the stored value changes; SeaWaterAnim reads VolumeSnd when SetHighWater runs, so
		// the wind volume follows it only then.
		VolumeSnd = Snd.value;
	}
	
	public void SetGlobalVolumeMusic()
	{
		VolumeMus = Mus.value;
		H_Sound_Music.singletone.GetComponent<AudioSource>().volume = VolumeMus;
	}
	
	// сброс сейвов: достижения переживают его
	public void ResetSaves()
	{
		// The values are copied into new int_z objects before STRICT_LOAD runs, so the snapshot
		// does not share references with AchValue.
		for (int i = 0; i < saveAchieves.Length; i++) { saveAchieves[i] = new int_z(H_Achieves.AchValue[i].Get(), string.Empty); }
		Settings_mobile.singletone.Close();
		H_Core.STRICT_LOAD(false, true);
	}
	
	public void CloseSettings()
	{
		SettingsWindow.SetActive(false);
		H_Core.GLOBAL_SAVE(true, false, false, false);
	}
}
