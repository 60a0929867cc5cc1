/*
 * Mirrors stored preferences into the mobile settings controls and forwards user edits to
 * H_Settings. Start publishes this instance as singletone, gives H_Settings references to the
 * shared sliders and toggles, and builds the resolution list. While the window body is visible,
 * Update pulls language, water quality and difficulty back from H_Localization and H_input, so the
 * controls follow changes made elsewhere. The last three handlers route button clicks to Google
 * Play sign-in, the achievements UI and the credits window.
 */
using UnityEngine;
using GooglePlayGames;
using UnityEngine.UI;

public class Settings_mobile : BaseWindow 
{
	public static Settings_mobile singletone;
	
	public Dropdown          Language;
	public Dropdown Resolution;
	public Dropdown          WaterQ;
	public Dropdown          Difficulty;
	public Slider        Snd;
	public Toggle    SndToggle;
	
	public Slider      Mus;
	public Toggle  MusToggle;
	
	public Toggle          Wheel;
	public Toggle     Autoshoot;
	public Toggle   ClickToSwim;
	
    public Toggle   CamFallow;
    
    public Slider CamSens;
    public Slider CamCinemat;

    public GameObject ResetSaves_btn;
    
    public GameObject Close_btn;

    [SerializeField] private GameObject googlePlayButton;

    [SerializeField] private H_Achieves achievementsWindow;
    [SerializeField] private BaseWindow creditsWindow;


    /// <summary>
    /// Set by a pointer press on a resolution item, passed once to SetResolution and then cleared,
    /// so a change with no preceding press is reported as not manual.
    /// </summary>
    private bool wasManualSetResolution = false;

    /// <summary>
    /// Difficulty multipliers indexed by dropdown position, e.g. item 2 sends 1.4. Reverse lookups
    /// use exact float equality, so a stored value not in this array leaves the dropdown unchanged.
    /// </summary>
    private float[] difficultyParam = {0.6f, 1.0f, 1.4f };

	public void SetLanguage() 
	{
        H_Core.Singletoon.linker.SetLang(Language.value);
        Language.captionText.text = Language.options[Language.value].text;


		// The current option text is passed along with each key. The caption is reassigned by hand
		// because editing option text does not change the shown caption.
		WaterQ.options[0].text = H_Localization.GetTextLang("low", WaterQ.options[0].text);
		WaterQ.options[1].text = H_Localization.GetTextLang("mid", WaterQ.options[1].text);
		WaterQ.options[2].text = H_Localization.GetTextLang("high", WaterQ.options[2].text);
		WaterQ.captionText.text = WaterQ.options[WaterQ.value].text;


        Difficulty.options[0].text = H_Localization.GetTextLang("low", Difficulty.options[0].text);
        Difficulty.options[1].text = H_Localization.GetTextLang("mid", Difficulty.options[1].text);
        Difficulty.options[2].text = H_Localization.GetTextLang("high", Difficulty.options[2].text);
        Difficulty.captionText.text = Difficulty.options[Difficulty.value].text;


        NewGlobalMap.singletone.RefreshDate();
	}

	public void SetResolution()
	{
		H_Settings.singletone.SetResolution(Resolution.value, wasManualSetResolution);
		wasManualSetResolution = false;
	}

	public void ResolutionItemOnPointerDown() 
	{
		wasManualSetResolution = true;
	}

	public void SetWaterQ()
	{
		H_Settings.singletone.SetWaterQ(WaterQ.value);
	}

    public void SetDifficulty()
    {
        // Difficulty.value must stay within 0..2, or the index is out of range.
        H_Settings.singletone.SetDifficulty(difficultyParam[Difficulty.value]);
    }

    public override void Close()
    {
        base.Close();
    }

	void Start () 
    {

        googlePlayButton.SetActive(true);


		singletone = this;
		
		Language.value = H_Localization.LANG;

		WaterQ.value = H_input.WaterQuality;


        for (int i = 0; i < difficultyParam.Length; i++)
        {
            if (difficultyParam[i] == H_input.Difficulty)
            {
                Difficulty.value = i;
            }
        }



        H_Settings.singletone.Snd            = Snd;
        H_Settings.singletone.Mus            = Mus;


        H_Settings.singletone.Wheel          = Wheel;
        H_Settings.singletone.Autoshoot      = Autoshoot;
        H_Settings.singletone.ClickToSwim    = ClickToSwim;
        H_Settings.singletone.CamFallow      = CamFallow;
        H_Settings.singletone.Cam            = CamSens;
        H_Settings.singletone.CamCinemat     = CamCinemat;

        H_Settings.singletone.ResetSaves_btn = ResetSaves_btn;




		// Needs at least four entries in both resolution lists. For example, width 1280 and height
		// 720 give the option "1280x720".
		for (int i = 0; i < 4; i++) 
		{
			
			Resolution.options.Add(
				new Dropdown.OptionData() 
				{
					text =  H_Settings.Resolution_List_W[i].ToString() + "x" +  H_Settings.Resolution_List_H[i].ToString()
				});
		}


		// The saved index, default 0, indexes the lists directly, so it must be between 0 and 3.
		int resol = PlayerPrefs.GetInt("resolSelected", 0);

		Resolution.value = resol;
		Resolution.captionText.text = H_Settings.Resolution_List_W[resol].ToString() + "x" +  H_Settings.Resolution_List_H[resol].ToString();
	}

	void Update () 
	{
		if (windowBody.activeSelf) 
		{
			if (Language.value != H_Localization.LANG)
				Language.value = H_Localization.LANG;

			if (WaterQ.value != H_input.WaterQuality)
				WaterQ.value = H_input.WaterQuality;


            // Searches only when the selected multiplier no longer matches the stored one.
            if (difficultyParam[Difficulty.value] != H_input.Difficulty)
            {
                for (int i = 0; i < difficultyParam.Length; i++)
                {
                    if (difficultyParam[i] == H_input.Difficulty)
                    {
                        Difficulty.value = i;
                    }
                }
            }
		}
	}




    public void onGPGSButtonClicked()
    {
        // Delegates to the GPGSButton on the button object or its children.
        googlePlayButton.GetComponentInChildren<GPGSButton>().OnClick();
    }

    public void onAchievementsButtonClicked()
    {
        // Without an authenticated user, the click does nothing.
        if (Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();
        }
    }

    public void OnCredirtsButtonClicked()
    {

        // The credits window is pushed onto the controller's stack before it is opened.
        GUIWindowsController.Instance.Push(creditsWindow, true);
        creditsWindow.Open();
    }
}
