/*
 * Drives the main directional light and the cheat input. SetLightPos turns two angles into a light
 * offset and aims the light and the skybox planet from them. Awake calls it once after finding the
 * light, and LateUpdate then keeps the light at the camera's ground position plus that offset.
 * FlashLight starts a flash that LateUpdate plays by adding flickering color over the Was_* base
 * colors and restoring them at the end. With cheats on and no menu or chat open, keys and UI
 * callbacks run RunCheat, toggle an FPS counter or pin the day time.
 */
using System.Linq;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using Random = UnityEngine.Random;


public class WeatherController : MonoBehaviour {

    public static float
	WEA_PrecissinOffset = 1f,
	WEA_FireTime = 6f;

	public static float Light_RotZ = 0.5f;
	public static float Light_RotX = 0.05f;

	/// <summary>
	/// The random value is both the flash length in seconds and its starting strength. Zeroing the
	/// micro timer makes the next LateUpdate pick a new flicker color at once.
	/// </summary>
	public static void FlashLight(float PowerMin, float PowerMax){
		Flashlight = UnityEngine.Random.Range(PowerMin, PowerMax);
		FlashMicroTimer = 0;
	}

	/// <summary>
	/// Angles are in radians. Example: 0.7 and 0.25 give LightPos about (-43.7, 17.3, 51.9) and a
	/// bokeh angle of about -40.1 degrees.
	/// </summary>
	public static void SetLightPos(float rotZ_PI, float rotX_PI){
		Light_RotZ = rotZ_PI;
		BokehDirt.Light_RotZ_For_Bokeh = -Light_RotZ*Mathf.Rad2Deg;
		Light_RotX = rotX_PI;

		float k = Mathf.Cos(rotX_PI);
		float s = LightPos.y * 0.15f - 0.5f;
		s = Mathf.Clamp01(s);

		dirmain.shadows = LightShadows.None;

		// The horizontal direction comes from rotZ scaled by the cosine of the elevation rotX, and
		// the height from the sine of rotX, all at radius 70.
		LightPos = new Vector3(-Mathf.Sin(rotZ_PI)*k, Mathf.Sin(rotX_PI), Mathf.Cos(rotZ_PI)*k  )*70f;

		// Aims the light from LightPos back toward the point LateUpdate centres it on.
		dirmain.transform.rotation = Quaternion.LookRotation(-LightPos);

		// Skybox child 0 gets a yaw that follows the light and is kept at height 0.
		Events.Singletone.SkyBoxTranform.GetChild(0).transform.rotation = Quaternion.Euler(0, (-Light_RotZ + 0.03f) /H_math.PI*180f, 0);
		Vector3 PlanetOffs = Events.Singletone.SkyBoxTranform.GetChild(0).transform.position;
		PlanetOffs.y = 0;
		Events.Singletone.SkyBoxTranform.GetChild(0).transform.position = PlanetOffs;
	}
	
	public static WeatherController Singletoon;

	[SerializeField]
	private InputField chTovarId;

	[SerializeField]
	private InputField chTovarAmount;

	bool CamFixY = false;

	/// <summary>
	/// dirmain must be found before SetLightPos, which writes to it.
	/// </summary>
	void Awake (){
		Singletoon = this;
		transform.position = Vector3.zero;

        dirmain = GameObject.Find("MainDirectionLight").GetComponent<Light>();
        SetLightPos(0.7f, 0.25f);
	}
	public static Light dirmain;



	////////////СМЕНА СКАЙБОКСА (ДНЯ)/////////////////	
	public Material CurrentSkyBoxMaterial;
	public Material[] SkyBoxMaterialTextures;
	/// <summary>
	/// Flashlight holds the flash time left in seconds; FlashMicroTimer counts down to the next
	/// flicker change.
	/// </summary>
	private static float Flashlight 			= 0;
	private static float FlashMicroTimer		= 0;

	/// <summary>
	/// Base colors that the flash is added onto and restored to when it ends.
	/// </summary>
	public static Color 
	Was_LightGamma 		= 	Color.white,
	Was_FogGamma 		= 	Color.black,
	Was_ShadowsGamma 	= 	Color.black;

	private static Color FlashColorAddon 		= 	Color.white;
	private static float FlashFadingAndRandomizing = 0;

	public static Vector3 LightPos = new Vector3(0, Mathf.Sin(0.2f)*70f, Mathf.Cos(0.2f)*70f);

	private static Transform Camerapos;

	void LateUpdate () {

        // The light follows the camera on the ground plane, so its offset, and with it its
        // direction, stays the same wherever the camera goes.
        Vector3 MainDirectLightPos = H_camera.CurCamera.transform.position;
        MainDirectLightPos.y = 0;
        dirmain.transform.position = MainDirectLightPos + LightPos;

        if (Flashlight>0){
			Flashlight -= Time.deltaTime;

			if (Flashlight<=0){
                dirmain.color = Was_LightGamma;
				RenderSettings.fogColor = Was_FogGamma;
				CurrentSkyBoxMaterial.SetColor("_Tint", Was_FogGamma);
				RenderSettings.ambientLight = Was_ShadowsGamma;

			}else{
				FlashMicroTimer -= Time.deltaTime;
				// Every 0.02–0.07 s a new strength is drawn between 0.2 and 2.5 times the time
				// left, and a value above 2 is redrawn in 1.7–2.0. Example: 1.2 s left gives
				// 0.24–3.0, so the flash dims as time runs out.
				if (FlashMicroTimer < 0){
					FlashMicroTimer = UnityEngine.Random.Range(0.02f, 0.07f);
					FlashFadingAndRandomizing = UnityEngine.Random.Range(Flashlight * 0.2f, Flashlight * 2.5f);
					
					if (FlashFadingAndRandomizing > 2f) FlashFadingAndRandomizing = UnityEngine.Random.Range(1.7f, 2.0f);

					FlashColorAddon = new Color(FlashFadingAndRandomizing*0.9f, FlashFadingAndRandomizing *0.95f, FlashFadingAndRandomizing, 1);
				}
                // The light gets the full flash color, while fog and skybox get 0.2 of it and
                // ambient gets 0.4.
                dirmain.color = Was_LightGamma + FlashColorAddon;
                RenderSettings.fogColor = Was_FogGamma + FlashColorAddon*0.2f;
				CurrentSkyBoxMaterial.SetColor("_Tint", Was_FogGamma + FlashColorAddon*0.2f);
				RenderSettings.ambientLight = Was_ShadowsGamma + FlashColorAddon*0.4f;
			}
		}



		/////CHEATS/////
		if (H_Core.CHEATS && H_Network.singletone.MAIN_List.activeInHierarchy == false && H_Network.singletone.NewChatInput.gameObject.activeSelf == false){
					
			if (Input.GetKeyDown(KeyCode.K)){
				//Все корабли на дно
				RunCheat(0);
			}
			
			// GetKey, not GetKeyDown, so holding F repeats this cheat every frame.
			if (Input.GetKey(KeyCode.F)){
				//Фулл репутации любым фракциям
				RunCheat(1);
			}

			if (Input.GetKeyDown(KeyCode.H)){
				//хилл любой
				RunCheat(2);
			}

			// Sets slow motion to 1 while the extra UI object is active, otherwise to 0.5.
			if (Input.GetKeyDown(KeyCode.B)){
				if (NEW_UI_aditional.singletne.gameObject.activeSelf) H_Core.SetSlowMo(1f);
				else H_Core.SetSlowMo(0.5f);
			}

			// Switches to the free camera, starting over the player's ship, or back to the main
			// camera. Free mode starts only while the main camera is enabled and the global map is
			// closed.
			if (Input.GetKeyDown(KeyCode.C)){
				if (Auto_camera.singletone.MainCamera.enabled && !NewGlobalMap.MapShowed){
					CamFixY = true;
					H_camera.ChangeCamera("FreeCamera");
					H_camera.CurCamera.PaningX = T_Core.MyShip.transform.position.x;
					H_camera.CurCamera.PaningZ = T_Core.MyShip.transform.position.z;
				}else{
					H_camera.ChangeCamera("H_Camera_Main");
					CamFixY = false;
				}
			}

			// Reapplied every frame while the free camera is on, keeping its height and 3D
			// settings fixed.
			if (CamFixY){
				H_camera.CurCamera.Smooth_Camera_Paning = true;
				H_camera.CurCamera.PaningY = 0.32f;
				Auto_camera.FirstPerson = false;
				H_camera.CurCamera.Set3Dsettings();
			}

            if (Input.GetKeyDown(KeyCode.P))
            {
                RunCheat(3);
            }

            if (Input.GetKeyDown(KeyCode.L))
            {
                RunCheat(4);
            }

        }
    }

	/// <summary>
	/// IDs 0–4 match the keys above, and the rest are reached only by calling this method directly;
	/// an unknown ID does nothing.
	/// </summary>
	public void RunCheat(int cheatID)
    {
        if (cheatID == 0)
        {
            // Damages every ship tagged Ship except the player's.
            GameObject[] AllShips = GameObject.FindGameObjectsWithTag("Ship");
            foreach (GameObject s in AllShips)
            {
                Ship ship = s.GetComponent<Ship>();
                if (ship.is_Me == false)
                {
                    ship.DamageShip(100, 250, 140, 0, true, true);
                }
            }
        }
        else if (cheatID == 1)
        {
            // Calls with 200 for factions 0 and 2–8; faction 1 is not in the list.
            Fractions.ChangeFrac2Player(0, 200);
            Fractions.ChangeFrac2Player(2, 200);
            Fractions.ChangeFrac2Player(3, 200);
            Fractions.ChangeFrac2Player(4, 200);
            Fractions.ChangeFrac2Player(5, 200);
            Fractions.ChangeFrac2Player(6, 200);
            Fractions.ChangeFrac2Player(7, 200);
            Fractions.ChangeFrac2Player(8, 200);
        }
        else if (cheatID == 2)
        {
            T_Core.HEAL_SHIP(false);
            T_Core.HEAL_SHIP(false);
            T_Core.HEAL_SHIP(false);
            T_Core.HEAL_SHIP(false);
        }
        else if (cheatID == 3)
        {
            ConfigPanel.ChangePiastr(10000, false);
        }
        else if (cheatID == 4)
        {
            T_Core.MyShip.DamageShip(150, 350, 450, 0, true, false);
        }
        else if (cheatID == 5)
        {
            IOScheatTimer = 20;
            // Toggles the extra UI and sets every notify object to its new state.
            NEW_UI_aditional.singletne.gameObject.SetActive(!NEW_UI_aditional.singletne.gameObject.activeSelf);
            for (int i = 0; i < H_Notify.singletone.Notify.Length; i++)
            {
                H_Notify.singletone.Notify[i].gameObject.SetActive(NEW_UI_aditional.singletne.gameObject.activeSelf);
            }
        }
        else if (cheatID == 6)
        {
            // Switches between normal speed and 0.07, based on the current UserSlowMo.
            if (H_Core.UserSlowMo < 0.5f) H_Core.SetSlowMo(1f);
            else H_Core.SetSlowMo(0.07f);
        }
        else if (cheatID == 7)
        {
            H_Menu.singletone.MM_PlayTutorial();
            Settings_mobile.singletone.Close();
            Settings_mobile.singletone.Close_btn.SetActive(false);
            H_Settings.singletone.CloseSettings();
        }
        else if (cheatID == 8)
        {
            NEW_UI_aditional.singletne.UI_RateMeDialog.WasRate = false;
        }
        else if (cheatID == 9)
        {
            // Only in town: replaces the sale list with every Tovar under TowarsList.
            if (Events.InTown)
            {
                List<Tovar> AllTovar = new List<Tovar>();
                for (int i = 0; i < ConfigPanel.Singleton.TowarsList.childCount; i++)
                {
                    Tovar Towar = ConfigPanel.Singleton.TowarsList.GetChild(i).GetComponent<Tovar>();
                    if (Towar)
                        AllTovar.Add(Towar);
                }

                Events.InTown_sale_list = AllTovar.ToArray();
            }
        }
        else if (cheatID == 10)
        {
            // Looks up the good by _ID from the text field; nothing happens unless it is found and
            // the amount parses as an integer.
            string towarId = chTovarId.text;
            Tovar[] tovars = ConfigPanel.Singleton.TowarsList.GetComponentsInChildren<Tovar>();
            Tovar towar = Array.Find(tovars, (t) => t._ID.Equals(towarId));
            int amount;
            if (towar && int.TryParse(chTovarAmount.text, out amount))
            {
                ConfigPanel.AddTovarUNIVERSAL(towar._SysIndex, amount, 0, false, true);
            }
        }
    }

    /// <summary>
    /// When on, creates a HUDFPS object that survives scene loads if none exists; when off,
    /// destroys the one found.
    /// </summary>
    public void CheatShowFPSValueChanged(bool isOn)
    {
        HUDFPS hudFPS = FindObjectOfType<HUDFPS>();
        if (isOn && !hudFPS)
        {
            GameObject fps = new GameObject(typeof(HUDFPS).Name);
            fps.AddComponent<HUDFPS>();
            GameObject.DontDestroyOnLoad(fps);
        }
        else if (!isOn && hudFPS)
        {
            Destroy(hudFPS.gameObject);
        }
    }

    private Coroutine cheatTimeCoroutine;
    /// <summary>
    /// Any earlier pin is stopped first, so text that does not parse simply releases the day time.
    /// </summary>
    public void CheatTimeOnEndEdit(string value)
    {
        if (cheatTimeCoroutine != null)
        {
            StopCoroutine(cheatTimeCoroutine);
        }

        float time;
        if (float.TryParse(value, out time))
        {
            cheatTimeCoroutine = StartCoroutine(CheatTimeCoroutine(time));
        }
    }

    /// <summary>
    /// Writes the value every frame until stopped, overriding other changes to DayProc.
    /// </summary>
    private IEnumerator CheatTimeCoroutine(float time)
    {
        while (true)
        {
            NewGlobalMap.DayProc = time;
            yield return null;
        }
    }

    private float IOScheatTimer = 0;
}
