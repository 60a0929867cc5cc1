/*
 * Runs the player's ship controls and battle HUD from one MonoBehaviour, whose instance is
 * published in the static singletone during Awake. Update is the hub. Each frame it lays out a few
 * buttons, reads key bindings from H_Settings.singletone.KeysArray, steers the ship by keys, touch
 * flags or a clicked sea point, and turns the cannon aim. The same pass collects nearby pickups
 * every half second, detects boarding contact, refreshes reload and precision readouts, spawns
 * queued event ships and records map waypoints. Button handlers such as Manual_Shoot,
 * SetAmunition, the boarding-result actions and the morale and rum methods change the same ship,
 * inventory and tutorial state that Update reads back. Many fields are static (selected
 * ammunition, zoom, point target, enemy references, cinematic timers), so every instance and other
 * classes share them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class NewControlling : MonoBehaviour
{
    /// <summary>
    /// Update rescales this button every frame and places it at SpeedUpBt's x position, 80 units
    /// below it.
    /// </summary>
    public GameObject ChatButton;
    /// <summary>
    /// Update re-anchors this button every frame to the middle of the right edge at offset (-65,
    /// 195). PickUpBt and ChatButton are positioned from it without a null check, so it must be
    /// assigned whenever either of them is.
    /// </summary>
    public GameObject SpeedUpBt;
    /// <summary>
    /// Update scales this button by 1.2 every frame and places it 20 units left of SpeedUpBt.
    /// </summary>
    public GameObject PickUpBt;
    /// <summary>
    /// Both backgrounds are restyled together in Start, and only when both are assigned.
    /// </summary>
    public Image RightBg, LeftBg;
    public Sprite TurnBG;

    /// <summary>
    /// Holds one panel per enemy slot; its length is the number of enemies SetCamAligns can show.
    /// CamAlignHP, CamShipLink and CamAlignIcon are indexed by the same slot, so they need at least
    /// as many entries. HideCamPanel and LinkToIt address indexes 0 to 2 directly, so three panels
    /// are expected.
    /// </summary>
    public GameObject[] CamAlign;
    /// <summary>
    /// Every half second while EnemyInAGR is set, each fill becomes case_HP / Max_HP_case of the
    /// ship linked in the same slot, so a ship at 250 of 1000 shows a quarter bar.
    /// </summary>
    public Image[] CamAlignHP;
    /// <summary>
    /// Marks the linked slot: LinkToIt activates only the eye whose index equals the id.
    /// </summary>
    public GameObject[] CamAlignEye;
    /// <summary>
    /// SetCamAligns writes the ship shown in each slot here. Update reads it back for the HP bars,
    /// skipping null entries.
    /// </summary>
    public Ship[] CamShipLink;
    public Image[] CamAlignIcon;
    /// <summary>
    /// Indexed by CaseIndex for ordinary ships, which the filter limits to 7 or less. Index 9 is
    /// used for the three SYS_kraken, SYS_crab and SYS_unicorn configs and index 10 for towers, so
    /// the array needs at least 11 sprites.
    /// </summary>
    public Sprite[] ShipRankIcons;
    public Transform WindArrowDirectionPrefab;

    /// <summary>
    /// Holds the Time.time of the last speed readout refresh. Update rewrites the text only when a
    /// full second has passed since then.
    /// </summary>
    private float lastSetSpeedTime;
    /// <summary>
    /// Holds the enemy list size from the previous SetCamAligns call. A different size on the next
    /// call hides every active panel so the slots are refilled in the new order.
    /// </summary>
    private int enemiesCount;

    /// <summary>
    /// Morale UI comes in PC and mobile pairs. The properties Morale, MoraleMax, MoraleDrink,
    /// TeamPayment and TeamPaymentDaily return the mobile members, so those are what ChangeMorale
    /// writes.
    /// </summary>
    [SerializeField]
    private Slider moralePC;
    [SerializeField]
    private Slider moraleMobile;
    [SerializeField]
    private Color moraleMaxPC;
    [SerializeField]
    private Color moraleMaxMobile;
    /// <summary>
    /// ChangeMorale colours the slider fill with MoraleMid for values 33 to below 66 and with
    /// MoraleMin below 33.
    /// </summary>
    public Color MoraleMid;
    public Color MoraleMin;
    [SerializeField]
    private GameObject moraleDrinkPC;
    [SerializeField]
    private GameObject moraleDrinkMobile;
    [SerializeField]
    private Text teamPaymentPC;
    [SerializeField]
    private Text teamPaymentMobile;
    [SerializeField]
    private Text teamPaymentDailyPC;
    [SerializeField]
    private Text teamPaymentDailyMobile;

	/// <summary>
	/// Start prepares the HUD once: it leaves the zoom view, hides every enemy panel and lays out
	/// the two turn backgrounds.
	/// </summary>
	void Start ()
	{
        // SetZoom returns at once unless H_Core.Main_Gameplay is true, so outside gameplay only
        // the panel hiding below has an effect.
        SetZoom(false);
        // Starting with all panels inactive lets SetCamAligns treat each slot as newly shown. That
        // is the case that fires the automatic click on the first panel.
        foreach (GameObject go in CamAlign)
            go.SetActive(false);

		if(RightBg != null && LeftBg != null)
		{
			// The chained assignments give both backgrounds the same TurnBG sprite and the same
			// 250 by 250 size.
			LeftBg.sprite = RightBg.sprite = TurnBG;
			RightBg.rectTransform.sizeDelta = LeftBg.rectTransform.sizeDelta = new Vector2(250,250);
			
			// Anchors pin the left image to the vertical middle of the left edge and the right one
			// to the middle of the right edge. The offsets of +45 and -45 then move each of them
			// 45 units inward.
			LeftBg.rectTransform.anchorMin = new Vector2(0, 0.5f);
			LeftBg.rectTransform.anchorMax = new Vector2(0, 0.5f);
			RightBg.rectTransform.anchorMin = new Vector2(1, 0.5f);
			RightBg.rectTransform.anchorMax = new Vector2(1, 0.5f);
			
			LeftBg.rectTransform.anchoredPosition = new Vector2(45, 0);
			RightBg.rectTransform.anchoredPosition = new Vector2(-45, 0);
			
			// Each background's first child keeps its x position and is centred vertically. Both
			// images must have at least one child, or GetChild(0) throws.
			LeftBg.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition= new Vector2(LeftBg.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition.x, 0);
			RightBg.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition= new Vector2(RightBg.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition.x, 0);
			
		}
	}

	/// <summary>
	/// Links a camera slot: stores id in the static LinkIt and lights the matching eye out of the
	/// three. An id outside 0 to 2, such as -1, leaves all eyes dark. In the new tutorial, a first
	/// link with a non-negative id while at step 0 moves to step 1, sets timerANY to 2 and lifts
	/// the tutorial pause.
	/// </summary>
	public void LinkToIt(int id)
	{
        if(H_Core.PC_AS_IOS)
        {
            NewControlling.LinkIt = id;
            CamAlignEye[0].SetActive(id == 0);
            CamAlignEye[1].SetActive(id == 1);
            CamAlignEye[2].SetActive(id == 2);

            if (TUT.newTUT)
                if (TUT.step == 0 && id >= 0)
                {
                    TUT.step = 1;
                    TUT.timerANY = 2;
                    TUT.TutPause = false;
                }
        }

        // LinkIt is static, so any other code can read the linked slot; -1 means nothing is
        // linked, the value HideCamPanel writes.
        NewControlling.LinkIt = id;
        CamAlignEye[0].SetActive(id == 0);
        CamAlignEye[1].SetActive(id == 1);
        CamAlignEye[2].SetActive(id == 2);

        if (TUT.newTUT)
            if (TUT.step == 0 && id >= 0)
            {
                TUT.step = 1;
                TUT.timerANY = 2;
                TUT.TutPause = false;
            }
	}

    /// <summary>
    /// Clears the link (LinkIt = -1) and hides the three eyes and the three enemy panels. A later
    /// SetCamAligns call will see the panels as inactive and activate them again.
    /// </summary>
    public void HideCamPanel()
    {
        if (H_Core.PC_AS_IOS)
        {
            NewControlling.LinkIt = -1;
            CamAlignEye[0].SetActive(false);
            CamAlignEye[1].SetActive(false);
            CamAlignEye[2].SetActive(false);
            CamAlign[0].SetActive(false);
            CamAlign[1].SetActive(false);
            CamAlign[2].SetActive(false);
        }

        NewControlling.LinkIt = -1;
        CamAlignEye[0].SetActive(false);
        CamAlignEye[1].SetActive(false);
        CamAlignEye[2].SetActive(false);
        CamAlign[0].SetActive(false);
        CamAlign[1].SetActive(false);
        CamAlign[2].SetActive(false);
    }
    /// <summary>
    /// Public entry point that rebuilds the enemy panels through SetCamAligns.
    /// </summary>
    public void RefreshCamPanel()
    {
        SetCamAligns();
    }

    /// <summary>
    /// Fills the enemy panels: it collects live enemies from Ship.ShipsArray, orders them, assigns
    /// icons and links per slot, and activates panels that were hidden.
    /// </summary>
    private void SetCamAligns()
    {
        int slots = CamAlign.Length;
        List<Ship> enemies = new List<Ship>();
        // The scan stops once as many countable enemies as there are slots have been found.
        // Escaped or surrendered ships and towers are added but not counted, so the list can grow
        // past the slot count. With 3 slots and ships tower, A, B, C, the list holds all four and
        // the scan ends after C.
        for (int counted = 0, i = 0; i < Ship.ShipsArray.Length && counted < slots; i++)
        {
            Ship ship = Ship.ShipsArray[i].GetComponent<Ship>();
            // A ship qualifies when it is not defeated, has CaseIndex 7 or less and FracIndex 100
            // or more. Each ShipsArray entry must carry a Ship component.
            if (!ship.DEFEATED && ship.CaseIndex <= 7 && ship.FracIndex >= 100)
            {
                enemies.Add(ship);
                if (!ship.ESC_SURREND && !ship.IsTower)
                    counted++;
            }
        }

        for (int i = 0; i < slots; i++)
        {
            // When the enemy count differs from the previous call, every active panel is hidden
            // first. The loop below then activates them again and can trigger the first-slot
            // click.
            if (CamAlign[i].activeSelf && enemiesCount != enemies.Count)
                CamAlign[i].SetActive(false);
        }

        // Sorts by the sum of two bool comparisons, with false ordering before true. A ship that
        // is neither escaped nor a tower therefore sorts ahead of one that is both.
        enemies.Sort((first, second) => first.ESC_SURREND.CompareTo(second.ESC_SURREND) + first.IsTower.CompareTo(second.IsTower));

        for (int i = 0; i < enemies.Count && i < slots; i++)
        {
            Ship ship = enemies[i];
            // These three configurations get rank icon 9 whatever their CaseIndex.
            if (ship.Sys_config == "SYS_kraken" || ship.Sys_config == "SYS_crab" || ship.Sys_config == "SYS_unicorn")
                CamAlignIcon[i].sprite = ShipRankIcons[9];
            else
                CamAlignIcon[i].sprite = ship.IsTower ? ShipRankIcons[10] : ShipRankIcons[ship.CaseIndex];

            // Only the first min(list size, slots) enemies get a slot; later ones are dropped from
            // the panel.
            CamShipLink[i] = ship;
            if (!CamAlign[i].activeSelf)
            {
                // Activating a hidden panel outside the tutorial invokes the first panel's button
                // click, so the first slot becomes the linked one. This happens on each call that
                // activates a slot.
                CamAlign[i].SetActive(true);
                if (!TUT.TUT_enabled)
                    CamAlign[0].GetComponent<Button>().onClick.Invoke();
            }
        }
        // Remembered so the next call can tell whether the set of enemies changed size.
        enemiesCount = enemies.Count;
    }

    public void HintMorale()
	{
        // Shows the localized "HintMorale2" message with an "ok" button and no callback.
        H_Message.ShowMessage("HintMorale2", "ok", null);
    }
    public void HintHP()
    {
        // Shows two localized keys in one message. Afterwards it rewrites "olor=" followed by a
        // line break into "olor=#" in the text ShowMessage has just set, so this edit depends on
        // running after ShowMessage.
        string[] keys = new string[] {"HP_desc", "HintMorale2" };
        H_Message.ShowMessage(keys, "ok", null); 
		H_Message.singletone.MessageText.text = H_Message.singletone.MessageText.text.Replace("olor=\n","olor=#");
    }
	
	/// <summary>
	/// Asks the player to confirm a rum party that costs Tim rum, where Tim = 1 + cnt_summ / 6 with
	/// integer division. With cnt_summ = 20, Tim = 1 + 3 = 4, and the "$" in the localized prompt
	/// becomes "4".
	/// </summary>
	public void DringRum() {
		// A zero total triggers Team_managment_new's Refresh before Tim is computed from cnt_summ.
		if(Team_managment_new.cnt_summ == 0){
			Team_managment_new.singletone.Refresh();
		}
		int Tim = 1 + Team_managment_new.cnt_summ/6;
				 
		if(Tim < 1)
			Tim = 1;
		
		// The delegate runs only when the player answers "yes". It removes Tim rum, posts a "-Tim"
		// notification and raises morale by 50, 45 or 40 depending on difficulty.
		H_Core.H_delegate del = delegate{
			ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.Rum._SysIndex, Tim, 0);
			string ExNo = "-" + Tim.ToString() + " ";
			
			H_Notify.AddNotify(ConfigPanel.GetIconTovar(TowarListLoad.Rum), 5,false, ExNo, false, true, false);
			NewControlling.singletone.ChangeMorale(50,45,40);
		};
		H_Message.ShowMessage(H_Localization.GetTextLang("rum_party", string.Empty).Replace("$",Tim.ToString()), "yes", "no", del, null);
	}
    /// <summary>
    /// Changes morale by the amount for the current difficulty, keeps it at 5 or more, recolours
    /// the bar, and recomputes AllowDrinkRum and the daily payment text. Difficulty above 1.35 uses
    /// valHard, above 0.65 valNorm, and anything else valEasy. With Difficulty 1.0 and DringRum's
    /// arguments, morale rises by 45.
    /// </summary>
    public void ChangeMorale(int valEasy, int valNorm, int valHard)
    {
        if (H_input.Difficulty > 1.35f)
        {
            Morale.value += valHard;
        }
        else if (H_input.Difficulty > 0.65f)
        {
            Morale.value += valNorm;
        }
        else
        {
            Morale.value += valEasy;
        }
        // Only a floor of 5 is applied here; a Unity Slider keeps its value within its own min and
        // max.
        if (Morale.value < 5)
            Morale.value = 5;
        // The slider's first grandchild (GetChild(0).GetChild(0)) must carry an Image. Its colour
        // shows the band: 66 and above MoraleMax, 33 to 65 MoraleMid, below 33 MoraleMin.
        if (Morale.value >= 66)
            Morale.transform.GetChild(0).GetChild(0).GetComponent<Image>().color = MoraleMax;
        else if (Morale.value >= 33)
            Morale.transform.GetChild(0).GetChild(0).GetComponent<Image>().color = MoraleMid;
        else
            Morale.transform.GetChild(0).GetChild(0).GetComponent<Image>().color = MoraleMin;
		
		if(Team_managment_new.cnt_summ == 0){
			Team_managment_new.singletone.Refresh();
		}
		
		// Uses the same rum cost formula as DringRum, so drinking is allowed only when the stock
		// covers the full cost.
		int Tim = 1 + Team_managment_new.cnt_summ/6;
				 
		if(Tim < 1)
			Tim = 1;
		
		// Rum is allowed only below 66 morale and with at least Tim rum in stock. At morale 66 or
		// more it stays false even with plenty of rum.
		NewControlling.AllowDrinkRum = Morale.value < 66 && ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.Rum._SysIndex, 0) >= Tim;
		
		if(Team_managment_new.cnt_summ == 0){
			Team_managment_new.singletone.Refresh();
		}
		
		// The daily figure is cnt_summ / 2 once, twice or three times as morale drops through the
		// bands, each half rounded down separately. With cnt_summ = 9 the text reads (+4) at high
		// morale, (+8) at mid and (+12) at low.
		if(Morale.value >= 66)
            TeamPaymentDaily.text = "(+" + (Team_managment_new.cnt_summ/2).ToString() + ")";
        else if(Morale.value >= 33)
            TeamPaymentDaily.text = "(+" + (Team_managment_new.cnt_summ/2 + Team_managment_new.cnt_summ/2).ToString() + ")";
        else
            TeamPaymentDaily.text = "(+" + (Team_managment_new.cnt_summ/2+Team_managment_new.cnt_summ/2+Team_managment_new.cnt_summ/2).ToString() + ")";
    }

    /// <summary>
    /// Returns the mobile slider, so every morale read and write in this class goes to
    /// moraleMobile.
    /// </summary>
    public Slider Morale
    {
        get { return moraleMobile; }
    }

    public Color MoraleMax
    {
        get { return moraleMaxMobile; }
    }

    public GameObject MoraleDrink
    {
        get { return moraleDrinkMobile; }
    }

    public Text TeamPayment
    {
        get { return teamPaymentMobile; }
    }

    public Text TeamPaymentDaily
    {
        get { return teamPaymentDailyMobile; }
    }

    public static int AccumTeamPay = 0;
   /// <summary>
   /// Written by ChangeMorale each time morale changes; static, so other code can read it without
   /// an instance.
   /// </summary>
   public static bool AllowDrinkRum = false;
    
   public Slider Forces;

	public GameObject ArefactBlock;
	
    /// <summary>
    /// Each "cannot" object, while active, blocks its boarding-result action: repair, trophy ship
    /// or crew top-up.
    /// </summary>
    public GameObject BoardingResult, BRcannotRepair, BRcannotTrophy, BRcannotDobor;
    public Image TrophyShipProgress;
    public Image TrophyShipIcon;
    public Text TrophyShipTextCount;
    /// <summary>
    /// Holds the ship from the last boarding. The result actions read its ammunition types and ship
    /// type from it, and write its new state.
    /// </summary>
    public Ship WasUnderBoarding;
    /// <summary>
    /// Counts fixed-update seconds spent in stereo 3D. It is cleared when 3D is off and after each
    /// reminder.
    /// </summary>
    public float timer3D = 0;
    public Text CountToTrophy;
    /// <summary>
    /// Dims fight buttons during combat and shows a reminder after long stereo 3D sessions.
    /// </summary>
    void FixedUpdate()
    {
        if (EnemyInAGR != null || ColossusAttack.AttackCount > 0)
        {
            // While an enemy is in range or a colossus attack is running, every object tagged
            // FightButton keeps its RGB colour but gets alpha 0.5. Each of these objects needs an
            // Image.
            for (int i = 0; i < GameObject.FindGameObjectsWithTag("FightButton").Length; i++)
            {
                GameObject.FindGameObjectsWithTag("FightButton")[i].GetComponent<Image>().color = new Color(GameObject.FindGameObjectsWithTag("FightButton")[i].GetComponent<Image>().color.r, GameObject.FindGameObjectsWithTag("FightButton")[i].GetComponent<Image>().color.g, GameObject.FindGameObjectsWithTag("FightButton")[i].GetComponent<Image>().color.b, 0.5f);
            }
        }

        if (H_camera.Stereo3D)
        {
            timer3D += Time.fixedDeltaTime;
            // The reminder needs more than 3600 accumulated seconds and an open global map. Until
            // the map is shown, the timer keeps growing past 3600.
            if (timer3D > 3600 && NewGlobalMap.MapShowed)
            {
                timer3D = 0;
                H_Core.H_delegate turnOff3D = delegate
                {
                    H_Settings.singletone.TV3D_render.isOn = false;
                };
                H_Core.H_delegate noDelegate = delegate
                {
                };
                // The labels "close" and "off" are passed in the same order as noDelegate and
                // turnOff3D. turnOff3D turns the TV3D_render setting toggle off.
                H_Message.ShowMessage("TooLong3D", "close", "off", noDelegate, turnOff3D);
            }
        }
        else
        {
            if (timer3D != 0)
                timer3D = 0;
        }
    }

    /// <summary>
    /// Grants 100 to 299 piastres, since the integer Random.Range excludes its upper bound. With a
    /// boarded ship on record, it also adds 30 to 39 of that ship's hull ammunition type and 20 to
    /// 29 of its sail ammunition type, each with a notification.
    /// </summary>
    public void AditionalRevard()
    {
		int ammo = Random.Range(100,300);
		ConfigPanel.ChangePiastr(ammo, true);
        if (WasUnderBoarding != null)
        {
            ammo = Random.Range(30,40);
            ConfigPanel.AddTovarUNIVERSAL(WasUnderBoarding.ParamsLink.Amunition_case._SysIndex, ammo, 0);
            H_Notify.AddNotify(ConfigPanel.GetIconTovar(WasUnderBoarding.ParamsLink.Amunition_case), 3, false, "+" + ammo.ToString()+" ");

            ammo = Random.Range(20,30);
			ConfigPanel.AddTovarUNIVERSAL(WasUnderBoarding.ParamsLink.Amunition_paru._SysIndex, ammo, 0, false, true);
            H_Notify.AddNotify(ConfigPanel.GetIconTovar(WasUnderBoarding.ParamsLink.Amunition_paru), 3,false,"+" + ammo.ToString()+" ");
        }
    }
    /// <summary>
    /// Repair choice after boarding, ignored while BRcannotRepair is shown. It heals the player,
    /// restores the boarded ship as not defeated, grants the extra reward and closes the result
    /// window.
    /// </summary>
    public void AfterBoardRepair()
    {
        if (BRcannotRepair.activeSelf == false)
        {
            // Both hull and sail gain 300 to 499 points and are then capped at their maximum. At
            // 900 of 1000 hull, a roll of 400 gives 1300, which is cut back to 1000.
            T_Core.MyShip.case_HP += Random.Range(300,500);
            T_Core.MyShip.parus_HP += Random.Range(300, 500);
            if (T_Core.MyShip.case_HP.Get() > T_Core.MyShip.Max_HP_case.Get())
                T_Core.MyShip.case_HP.Set(T_Core.MyShip.Max_HP_case.Get());
            if (T_Core.MyShip.parus_HP.Get() > T_Core.MyShip.Max_HP_parus.Get())
                T_Core.MyShip.parus_HP.Set(T_Core.MyShip.Max_HP_parus.Get());

            // The new values are mirrored into H_Core's per-case arrays at the player's CaseIndex,
            // before HEAL_SHIP runs.
            H_Core.ARR_case_HP[T_Core.MyShip.CaseIndex].Set(T_Core.MyShip.case_HP.Get());
            H_Core.ARR_parus_HP[T_Core.MyShip.CaseIndex].Set(T_Core.MyShip.parus_HP.Get());

            T_Core.HEAL_SHIP();
            // The boarded ship is set back to not defeated with 1 crew and 0 hull, and the same 0
            // hull and 1 crew are sent through ShpFrmClnt under its UniqueID.
            if (WasUnderBoarding != null)
            {
                WasUnderBoarding.DEFEATED = false;
                WasUnderBoarding.team_HP.Set(1);
                WasUnderBoarding.case_HP.Set(0);
                H_Network.singletone.ShpFrmClnt(WasUnderBoarding.UniqueID, 0, 1);
            }
            AditionalRevard();
            BoardingResult.SetActive(false);
        }
    }
    /// <summary>
    /// Crew choice after boarding, ignored while BRcannotDobor is shown. It fills free crew places
    /// with random ranks, refreshes the team view, restores the boarded ship like the repair choice
    /// does, and grants the extra reward.
    /// </summary>
    public void AfterBoardTeam()
    {
        if (BRcannotDobor.activeSelf == false)
        {
            // The current crew is the sum of the four team slot types, counted in location 0.
            int cnt = ConfigPanel.GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.Team_Abordage, 0);
            cnt += ConfigPanel.GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.Team_Canon, 0);
            cnt += ConfigPanel.GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.Team_Parus, 0);
            cnt += ConfigPanel.GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.Team_wunded, 0);
            // One recruit is added per free place up to ConfigPanel.__TeamMAX. When the crew is
            // already at or above the maximum, the loop does not run.
            for (int i = 0; i < ConfigPanel.__TeamMAX - cnt; i++)
            {
                Tovar g = null;
                // The roll is 0 to 89, so each of the nine ranks has a 10 in 90 chance: 0-9 A2,
                // 10-19 A3, and so on up to 70-79 P3.
                int ret = Random.Range(0, 90);
                if (ret < 10)
                {
                    g = TowarListLoad.TEAM_rank_A2;
                    ConfigPanel.AddTovarUNIVERSAL(g._SysIndex, 1, 0, false, true);
                }
                else if (ret < 20)
                {
                    g = TowarListLoad.TEAM_rank_A3;
                    ConfigPanel.AddTovarUNIVERSAL(g._SysIndex, 1, 0, false, true);
                }
                else if (ret < 30)
                {
                    g = TowarListLoad.TEAM_rank_A4;
                    ConfigPanel.AddTovarUNIVERSAL(g._SysIndex, 1, 0, false, true);
                }
                else if (ret < 40)
                {
                    g = TowarListLoad.TEAM_rank_C2;
                    ConfigPanel.AddTovarUNIVERSAL(g._SysIndex, 1, 0, false, true);
                }
                else if (ret < 50)
                {
                    g = TowarListLoad.TEAM_rank_C3;
                    ConfigPanel.AddTovarUNIVERSAL(g._SysIndex, 1, 0, false, true);
                }
                else if (ret < 60)
                {
                    g = TowarListLoad.TEAM_rank_C4;
                    ConfigPanel.AddTovarUNIVERSAL(g._SysIndex, 1, 0, false, true);
                }
                else if (ret < 70)
                {
                    g = TowarListLoad.TEAM_rank_P2;
                    ConfigPanel.AddTovarUNIVERSAL(g._SysIndex, 1, 0, false, true);
                }
                else if (ret < 80)
                {
                    g = TowarListLoad.TEAM_rank_P3;
                    ConfigPanel.AddTovarUNIVERSAL(g._SysIndex, 1, 0, false, true);
                }
                else if (ret <= 100)
                {
                    // The last branch catches rolls 80 to 89, so one of the nine ranks is always
                    // chosen and g is never null here.
                    g = TowarListLoad.TEAM_rank_P4;
                    ConfigPanel.AddTovarUNIVERSAL(g._SysIndex, 1, 0, false, true);
                }
                if(g != null)
                    H_Notify.AddNotify(ConfigPanel.GetIconTovar(g), 3, false, "+1");
            }
            Team_managment_new.singletone.Refresh();
            if (WasUnderBoarding != null)
            {
                WasUnderBoarding.DEFEATED = false;
                WasUnderBoarding.team_HP.Set(1);
                WasUnderBoarding.case_HP.Set(0);
                H_Network.singletone.ShpFrmClnt(WasUnderBoarding.UniqueID, 0, 1);
            }
            AditionalRevard();
            BoardingResult.SetActive(false);
        }
    }
    /// <summary>
    /// Trophy choice after boarding, ignored while BRcannotTrophy is shown. It looks up the
    /// SHIP-type item whose universal index matches the boarded ship's CaseIndex, marks that ship
    /// as having no crew, and adds the trophy to the inventory.
    /// </summary>
    public void AfterBoarTrophyShip()
    {
        if (BRcannotTrophy.activeSelf == false)
        {
            int index = -1;
            Tovar ts = null;
            // The scan starts at TowarsList child 30 and stops at the first match. With no boarded
            // ship on record, the loop does not run and no trophy is given.
            for(int i = 30; WasUnderBoarding != null && i < ConfigPanel.Singleton.TowarsList.childCount; i++)
            {
                Tovar t = ConfigPanel.Singleton.TowarsList.GetChild(i).GetComponent<Tovar>();
                if (t._Type == AWE_global.SlotType.SHIP && t._UnvrsalSysIndex == WasUnderBoarding.ParamsLink.CaseIndex)
                {
                    ts = t;
                    index = t._UnvrsalSysIndex + 1;
                    break;
                }
            }

            if (WasUnderBoarding != null)
            {
                WasUnderBoarding.DEFEATED = false;
                WasUnderBoarding.team_HP.Set(0);
                // Unlike the other two choices, the current hull value is kept and crew is sent as
                // 0.
                H_Network.singletone.ShpFrmClnt(WasUnderBoarding.UniqueID, WasUnderBoarding.case_HP.Get(), 0);
            }
            // With no matching ship item found, only the ship state and the window close are
            // applied.
            if (ts != null)
            {
				ConfigPanel.AddTovarUNIVERSAL(ts._SysIndex, 1, 0);
				
                H_Notify.AddNotify(ConfigPanel.GetIconTovar(ts), 5,false, "+1");
            }

            BoardingResult.SetActive(false);
        }
    }

    public GameObject Abordage_FlyBtn;
    public GameObject Abordage_PoisBtn;
    public GameObject Abordage_CoverBtn;
    public GameObject Abordage_CoverShield;
    public GameObject Abordage_Hint;

    public Text Abordage_FlyCnt;
    public Text Abordage_PoisCnt;
    public Text Abordage_DefArr;

    /// <summary>
    /// Poison cooldown from 1 down to 0. AbordPoisonBTN_ACT works only at exactly 0, and Update
    /// lowers it by 0.11 per second during boarding, so a full cooldown lasts about 9.1 seconds.
    /// </summary>
    private float CullDownPoison = 0;
    public Image FillerCulldown;

    /// <summary>
    /// Nearest enemy within 400, refreshed every half second in Update and after each artefact use.
    /// While set, FixedUpdate dims the fight buttons.
    /// </summary>
    public static Ship EnemyInAGR;
    /// <summary>
    /// Nearest ship within 1800, found with the first FindNearesShip argument false. Update passes
    /// EnemyInVISION == null to NewGlobalMap.DayProcAdd.
    /// </summary>
    public static Ship EnemyInVISION;
    public GameObject settingsWindows;

    /// <summary>
    /// Sends one crew part across during boarding. It needs a remaining fly count and the boarded
    /// ship's BoardingMAIN.FlyHere() to return true, so MyShip.UnderAbordage must not be null. The
    /// counter text updates, and the button hides when the count reaches 0.
    /// </summary>
    public void AbordFlyBTN_ACT()
    {
        if (T_Core.MyShip.BoardingMAIN.CanFlyTeamPart.Get() > 0)
            if (T_Core.MyShip.UnderAbordage.BoardingMAIN.FlyHere())
            {
                H_Network.singletone.ABrd_FLY_call();
                T_Core.MyShip.BoardingMAIN.CanFlyTeamPart -= 1;
                Abordage_FlyCnt.text = T_Core.MyShip.BoardingMAIN.CanFlyTeamPart.Get().ToString();
                if (T_Core.MyShip.BoardingMAIN.CanFlyTeamPart.Get() <= 0)
                    Abordage_FlyBtn.SetActive(false);
            }
    }

    /// <summary>
    /// Uses poison once per cooldown: it starts the cooldown at full, runs PoisHere locally, sends
    /// the network call and lowers the remaining count. The button hides when no uses are left.
    /// </summary>
    public void AbordPoisonBTN_ACT()
    {
        if (CullDownPoison == 0)
            if (T_Core.MyShip.BoardingMAIN.CanPoisTeamPart.Get() > 0)
            {
                CullDownPoison = 1;
                FillerCulldown.fillAmount = 1;
                T_Core.MyShip.BoardingMAIN.PoisHere();
                H_Network.singletone.ABrd_POIS_call();
                T_Core.MyShip.BoardingMAIN.CanPoisTeamPart -= 1;
                Abordage_PoisCnt.text = T_Core.MyShip.BoardingMAIN.CanPoisTeamPart.Get().ToString();
                if (T_Core.MyShip.BoardingMAIN.CanPoisTeamPart.Get() <= 0)
                    Abordage_PoisBtn.SetActive(false);
            }
    }

    /// <summary>
    /// Toggles DefAll4Rank. On shows an up arrow, plays BoardingDOWN and shows the cover shield;
    /// off shows a down arrow, plays BoardingUP and hides the shield.
    /// </summary>
    public void AbordDefBTN_ACT()
    {
        T_Core.MyShip.BoardingMAIN.DefAll4Rank = !T_Core.MyShip.BoardingMAIN.DefAll4Rank;
        if (T_Core.MyShip.BoardingMAIN.DefAll4Rank)
        {
            Abordage_DefArr.text = "↑";
            H_Sound_Music.PlayClipAt(T_Core.MySelf.BoardingDOWN, T_Core.MyShip.transform.position, 1, 3, 7);
            Abordage_CoverShield.SetActive(true);
        }
        else
        {
            Abordage_DefArr.text = "↓";
            H_Sound_Music.PlayClipAt(T_Core.MySelf.BoardingUP, T_Core.MyShip.transform.position, 1, 3, 7);
        }
        Abordage_CoverShield.SetActive(T_Core.MyShip.BoardingMAIN.DefAll4Rank);
    }

    /// <summary>
    /// Length of a cinematic shot: passed to Auto_camera.SetRakurs, and Update uses it for its
    /// cinematic timing thresholds.
    /// </summary>
    public const float CinematicSeconds = 3;
    /// <summary>
    /// Written to cinematic_culldown after each cinematic shot. At 0, the next hit may start
    /// another cinematic right away.
    /// </summary>
    public const float cinematic_culldown_set = 0f;

    public static bool zoom;

    /// <summary>
    /// Switches between the zoom camera and the main camera, keeping the current Z rotation across
    /// the switch. It does nothing outside main gameplay.
    /// </summary>
    public static void SetZoom(bool IsZoom)
    {
        if (H_Core.Main_Gameplay == false)
            return;

        zoom = IsZoom;
        if (IsZoom)
        {
            // Entering zoom also shows the extra UI and all notification objects if the extra UI
            // was hidden.
            if(!NEW_UI_aditional.singletne.gameObject.activeSelf)
            {
                NEW_UI_aditional.singletne.gameObject.SetActive(true);
                for (int i = 0; i < H_Notify.singletone.Notify.Length; i++)
                    H_Notify.singletone.Notify[i].gameObject.SetActive(true);
            }

            float state = H_camera.CurCamera.Rot_Z;
            H_camera.ChangeCamera("H_Camera_Zoom");
            // Current and target X and Z are written together, so the zoom camera's current values
            // match its targets from the start.
            H_camera.CurCamera.Rot_X = 720;
            H_camera.CurCamera.Rot_Z = state;

            H_camera.CurCamera.Targ_Rot_X = 720;
            H_camera.CurCamera.Targ_Rot_Z = state;

            // Ship views used here: -1 in zoom, 1 when leaving zoom in first person, 0 otherwise.
            // Update uses 2 when boarding starts.
            T_Core.MyShip.SetShipView(-1);
        }
        else
        {
            float state = H_camera.CurCamera.Rot_Z;
            H_camera.ChangeCamera("H_Camera_Main");

            H_camera.CurCamera.Rot_Z = state;
            H_camera.CurCamera.Targ_Rot_Z = state;

            if (Auto_camera.FirstPerson)
            {
                T_Core.MyShip.SetShipView(1);
            }
            else
            {
                T_Core.MyShip.SetShipView(0);
            }
        }
    }


    public Image ICON_ZOOM;
    public GameObject BTTN_ZOOM;




    /// <summary>
    /// Refreshes the cannon button icon, the zoom icon and the selected-ammunition readout from the
    /// equipment slots and the inventory.
    /// </summary>
    public void UpdatemainPanel()
    {
        // An equipment slot holds a universal item index, or a negative value when empty.
        // Unvrs_item_Towar turns that index into the TowarsList child whose Tovar supplies the
        // icon.
        if (ConfigPanel.Singleton.AllSlots_eqindx[36].Get() >= 0)
        {
            Tovar t = ConfigPanel.Singleton.TowarsList.GetChild(ConfigPanel.Unvrs_item_Towar[ConfigPanel.Singleton.AllSlots_eqindx[36].Get()].Get()).GetComponent<Tovar>();
            CANON_SHOOT_BUTTON_ICON.sprite = ConfigPanel.GetIconTovar(t);
        }
        else
        {
            CANON_SHOOT_BUTTON_ICON.sprite = DefaultCanon;
        }
        // Slot 9 with no item leaves ICON_ZOOM without a sprite, and the zoom key then does
        // nothing in Update.
        if (ConfigPanel.Singleton.AllSlots_eqindx[9].Get() >= 0)
        {
            Tovar t = ConfigPanel.Singleton.TowarsList.GetChild(ConfigPanel.Unvrs_item_Towar[ConfigPanel.Singleton.AllSlots_eqindx[9].Get()].Get()).GetComponent<Tovar>();
            ICON_ZOOM.sprite = ConfigPanel.GetIconTovar(t);
        }
        else
        {
            ICON_ZOOM.sprite = null;
        }

        // A selection whose stack has run out is cleared, so the readout below hides its icon.
        if (SelectedAmunition_index != -1 && ConfigPanel.Unvrs_item_Count[SelectedAmunition_index].Get() == 0)
        {
            SelectedAmunition = null;
            SelectedAmunition_index = -1;
        }
        if (SelectedAmunition != null)
        {
            SelectedAmunIcon.gameObject.SetActive(true);
            SelectedAmunIcon.sprite = ConfigPanel.GetIconTovar(SelectedAmunition);
            SelectedAmunText.text = ConfigPanel.Unvrs_item_Count[SelectedAmunition_index].Get().ToString();
        }
        else
        {
            SelectedAmunIcon.gameObject.SetActive(false);
            SelectedAmunText.text = " ";
        }
    }


    /// <summary>
    /// The current cannonball item shared by this class. SelectedAmunition_index holds its position
    /// in the ConfigPanel.Unvrs_item_* arrays.
    /// </summary>
    public static Tovar SelectedAmunition;
    public Image SelectedAmunIcon;
    public Text SelectedAmunText;
    public GameObject AmunList_group;
    public GameObject[] AmunList;
    public Image[] AmunList_icon;
    public Text[] AmunList_text;

    public Image CANON_SHOOT_BUTTON_ICON;
    public Sprite DefaultCanon;

    public static int LinkIt = -1;

    /// <summary>
    /// Called with the button position from the list built by OpenList, which maps it to an
    /// inventory index. SetAmunition checks it again, then the list closes.
    /// </summary>
    public void SelectAmunitionSlot(int slot)
    {

        SetAmunition(Potencial_Amun_Index[slot], false);
        AmunList_group.SetActive(false);
    }

    public Text Speed_Percent_text;
    public Text CanonRotation_text;

    /// <summary>
    /// Fires each broadside that is reloaded and has a target, using the selected ammunition. The
    /// first part advances tutorial steps; each side then computes its precision factor, shoots,
    /// may start a cinematic shot, and resets its reload and precision.
    /// </summary>
    public void Manual_Shoot()
    {
        if (TUT.Lock_shoot)
            return;

        // In the first visual mode, steps 2 and 4 advance on a shot. Reaching step 3 enlarges the
        // tutorial highlight to 750 by 750.
        if(TUT.newTUT)
        if (TUT.step == 2 || TUT.step == 4)
            {
                if(TUT.newTUT_visual2 == false)
                {
                TUT.step++;
                TUT.nextStep = true;
                TUT.TutPause = false;
                if(TUT.step == 3)
                    TUT.singletone.Highlight_Size(1,750,750);
                }
            }
        // TUT.step is compared with 2.1f, so it is fractional: 2.1 moves to 2.2, while 3 and 5
        // advance by one, and slow motion goes back to 1.
        if (TUT.newTUT)
        if (TUT.newTUT_visual2)
            if (TUT.step == 2.1f || TUT.step == 3 || TUT.step == 5)
            {
                if (TUT.step == 2.1f)
                    TUT.step = 2.2f;
                else
                    TUT.step++;
                H_Core.SetSlowMo(1);
            }

        // The precision factor grows linearly from 0.3 to 1 as precision time approaches
        // PrecissionShootTime. With 2.3 and 1.15 seconds aimed, it is 0.3 + 0.7 / 2.3 × 1.15 =
        // 0.65.
        float Magic_shoot_L = 0.3f + (0.7f / NewControlling.PrecissionShootTime) * T_Core.MyShip.PrecissionTime_LEFT;
        int cnt = 0;
        int resShoot = 0;
        // The reload time shrinks with hull effectiveness: ReloadSpeed / (0.1 + Efective_Case ×
        // 0.9). With ReloadSpeed 10, a case of 1 needs 10 and a case of 0.5 needs about 18.2 of
        // AUTO_reload_left.
        if (T_Core.MyShip.AUTO_reload_left > ConfigPanel.__ReloadSpeed / (0.1f + ConfigPanel.Efective_Case * 0.9f))
            if (T_Core.MyShip.Telegraph_LEFT.MyTargets[0] != null)
            {
                // A shot needs a selected stack with a count above 0; otherwise resShoot stays 0
                // and this side is left untouched.
                if (NewControlling.SelectedAmunition_index >= 0 && ConfigPanel.Unvrs_item_Count[NewControlling.SelectedAmunition_index].Get() > 0)
                    resShoot = T_Core.MyShip.CTRL_Shoot(NewControlling.SelectedAmunition, true, false, Magic_shoot_L);

                if (resShoot != 0)
                {
                    ++cnt;
                    // CamCinemat.value is a percent chance, so 30 gives about 30 in 100 shots a
                    // cinematic. In the tutorial the left side always qualifies.
                    if (UnityEngine.Random.Range(0, 100) < H_Settings.singletone.CamCinemat.value || TUT.TUT_enabled)
                    {
                        if (NewControlling.cinematic_culldown <= 0)
                        {
                            // && binds tighter than ||. Outside the tutorial, no pointer may be
                            // pressed or held; inside it, the shot must be at visual step 6.
                            if (!H_input.Down[0] && !H_input.Downed[0] && !H_input.Downed[1] && !TUT.TUT_enabled || TUT.TUT_enabled && TUT.newTUT_visual2 && TUT.step == 6)
                            {
                                // Left-side shots pick one of LeftRightDamageCamera 0 to 3, and
                                // the right side uses 4 to 7. The target's CameraOffsetGO becomes
                                // the focus when present.
                                if (T_Core.MyShip.Telegraph_LEFT.MyTargets[0].CameraOffsetGO != null)
                                    Auto_camera.SetRakurs(T_Core.MyShip.LeftRightDamageCamera[UnityEngine.Random.Range(0, 4)], CinematicSeconds, T_Core.MyShip.Telegraph_LEFT.MyTargets[0].CameraOffsetGO.transform);
                                else
                                    Auto_camera.SetRakurs(T_Core.MyShip.LeftRightDamageCamera[UnityEngine.Random.Range(0, 4)], CinematicSeconds, null);
                                NewControlling.cinematic_culldown = cinematic_culldown_set;
                            }
                        }
                    }
                    // Aiming starts over after each shot. With the reload debuff, the counter
                    // restarts at -5, so the side needs five more units before it can fire.
                    T_Core.MyShip.PrecissionTime_LEFT = 0;
                    if (T_Core.MyShip.debuf_C_reload == true)
                    {
                        T_Core.MyShip.AUTO_reload_left = -5f;
                    }
                    else
                    { 
                        T_Core.MyShip.AUTO_reload_left = 0;
                    }
                    // Hides the left aim line and passes false to the left target's
                    // ChangeMyAimState.
                    T_Core.MyShip.Telegraph_LEFT.SetVisible(false);
                    T_Core.MyShip.TargetLeft.GetComponent<Ship>().ChangeMyAimState(false);
                }
            }
        
        // The right side repeats the same steps with its own timers, targets and camera range. Its
        // cinematic check has no tutorial exception.
        Magic_shoot_L = 0.3f + (0.7f / NewControlling.PrecissionShootTime) * T_Core.MyShip.PrecissionTime_RIGHT;
        resShoot = 0;
        if (T_Core.MyShip.AUTO_reload_right > ConfigPanel.__ReloadSpeed / (0.1f + ConfigPanel.Efective_Case * 0.9f))
            if (T_Core.MyShip.Telegraph_RIGHT.MyTargets[0] != null)
            {
                if (NewControlling.SelectedAmunition_index >= 0 && ConfigPanel.Unvrs_item_Count[NewControlling.SelectedAmunition_index].Get() > 0)
                    resShoot = T_Core.MyShip.CTRL_Shoot(NewControlling.SelectedAmunition, false, true, Magic_shoot_L);

                if (resShoot != 0)
                {
                    ++cnt;
                    if (UnityEngine.Random.Range(0, 100) < H_Settings.singletone.CamCinemat.value)
                    {
                        if (NewControlling.cinematic_culldown <= 0)
                        if (!H_input.Down[0] && !H_input.Downed[0] && !H_input.Downed[1])
                        {
                            if (T_Core.MyShip.Telegraph_RIGHT.MyTargets[0].CameraOffsetGO != null)
                                Auto_camera.SetRakurs(T_Core.MyShip.LeftRightDamageCamera[UnityEngine.Random.Range(4, 8)], CinematicSeconds, T_Core.MyShip.Telegraph_RIGHT.MyTargets[0].CameraOffsetGO.transform);
                            else
                                Auto_camera.SetRakurs(T_Core.MyShip.LeftRightDamageCamera[UnityEngine.Random.Range(4, 8)], CinematicSeconds);
                            NewControlling.cinematic_culldown = cinematic_culldown_set;
                        }
                    }
                    T_Core.MyShip.PrecissionTime_RIGHT = 0;
                    if (T_Core.MyShip.debuf_C_reload == true)
                    {
                        T_Core.MyShip.AUTO_reload_right = -5f;
                    }
                    else
                    {
                        T_Core.MyShip.AUTO_reload_right = 0;
                    }
                    T_Core.MyShip.Telegraph_RIGHT.SetVisible(false);
                    T_Core.MyShip.TargetRight.GetComponent<Ship>().ChangeMyAimState(false);
                }
            }
        // Firing both sides in one call adds one to achievement 0, up to 50. Reaching exactly 50
        // unlocks it.
        if(cnt == 2)
        {
            if (H_Achieves.AchValue[0].Get() < 50)
            {
                H_Achieves.AchValue[0] += 1;
                if (H_Achieves.AchValue[0].Get() == 50)
                    H_Achieves.UnlockAchieve(0);
            }
        }
    }

    /// <summary>
    /// Index into the Unvrs_item_* arrays of the selected stack, or -1 when nothing is selected.
    /// </summary>
    public static int SelectedAmunition_index = -1;
    public static int SelectedAmunition_indexDEC = -1;
    /// <summary>
    /// While true, SetAmunition neither resets the reload counters nor hides the aim lines.
    /// </summary>
    public static bool NoShootsYet = true;
    /// <summary>
    /// Starts at full sail when the target speed is 0. Otherwise it stops the ship, cancels any
    /// clicked destination with its highlight, and sets the turn rate to 0.
    /// </summary>
    public void Toggle_Speed()
    {
        if (TUT.Lock_ControllParus)
            return;

        if (T_Core.MyShip.Ship_TargetSpeed == 0)
        {
            SetParusSpeed(1);
            Set_spd_Icon(100);
        }
        else
        {
            NewControlling.PointTarget = false;

            TrackHlight.enableEmission = false;
            TrackHlight.Clear();
            SetParusSpeed(0);
            Set_spd_Icon(0);
            T_Core.MyShip.Ship_RotationChange = 0;
        }
    }

    /// <summary>
    /// Set by the touch turn buttons and read in Update like held turn keys. They also cancel a
    /// clicked destination.
    /// </summary>
    public static bool Pressed_Left = false, Pressed_Right = false;
    #region rotate
    /// <summary>
    /// PressedINC and PressedDEC come from the on-screen aim buttons. The _keyb versions are
    /// cleared and set again from the keys in every gameplay frame, so they act in the next Update.
    /// </summary>
    public static bool PressedINC;
    public static bool PressedDEC;

    public static bool PressedINC_keyb;
    public static bool PressedDEC_keyb;

    /// <summary>
    /// Stores the touch state of the left turn button. At new-tutorial step 1, any press or release
    /// lifts the tutorial pause.
    /// </summary>
    public void setLeft_touch(bool set)
    {
        Pressed_Left = set;
        if (TUT.newTUT && TUT.step == 1)
            TUT.TutPause = false;
    }
    public void setRight_touch(bool set)
    {
        Pressed_Right = set;
        if (TUT.newTUT && TUT.step == 1)
            TUT.TutPause = false;
    }

    /// <summary>
    /// Leaves mouse-look: turns off mouse rotation and cursor lock on both the zoom and main
    /// cameras, then shows the cursor. It stays Confined to the window when the LockCursorInWindow
    /// setting is on, and otherwise becomes free.
    /// </summary>
    public void ExitMouseLook()
    {
        if (H_input.MouseMoveCam_ON)
        {
            H_input.MouseMoveCam_ON = false;
            H_Settings.singletone.zoomCam.Rot_By_MouseMove = false;
            H_Settings.singletone.zoomCam.Rot_By_MouseMove_lock_cursor = false;
            H_Settings.singletone.mainCam.Rot_By_MouseMove = false;
            H_Settings.singletone.mainCam.Rot_By_MouseMove_lock_cursor = false;
            H_input.Show_Cursor();
            if (H_Settings.singletone.LockCursorInWindow.isOn)
                UnityEngine.Cursor.lockState = CursorLockMode.Confined;
            else UnityEngine.Cursor.lockState = CursorLockMode.None;
        }
    }
	#endregion
    /// <summary>
    /// On-screen steering wheel. Update turns it by Roter and swaps its sprite when the turn rate
    /// is high.
    /// </summary>
    public Transform shturwal;
    public Image shturwal_img;
    /// <summary>
    /// Tracks which wheel sprite is shown, so it is swapped only when the turn rate crosses 0.9.
    /// </summary>
    private bool SpriteBlured = false;
    public Sprite whell_normal;
    public Sprite whell_blured;
    /// <summary>
    /// Wheel angle in degrees, kept between 0 and 360 and also applied to the 3D wheel in first
    /// person.
    /// </summary>
    public float Roter;
    /// <summary>
    /// Each flag makes its turning sound play once per hard turn, and it is reset when the ship
    /// turns hard the other way.
    /// </summary>
    private bool RightSound = false, LeftSound = false;
    public AudioClip ManeurLeft;
    public AudioClip ManeurRight;
    public GameObject Arrow1_area, Arrow2_area;
    /// <summary>
    /// Ship heading from the previous camera-follow frame, used to measure how far the ship turned
    /// since then.
    /// </summary>
    private float WasShip_Rot;
    #region _inc/dec rotation
    /// <summary>
    /// Aim angles of the left and right broadsides. Update keeps them within
    /// ±ConfigPanel.__Rotate_limit, or within ±30 during the tutorial.
    /// </summary>
    public static float ShootRotationL;
    public static float ShootRotationR;
    #endregion
    /// <summary>
    /// Picks the sail icon for 0, 50 or any other value, which is treated as 100. Nothing changes
    /// during boarding or while the boarding result is shown.
    /// </summary>
    public void Set_spd_Icon(int parus)
    {
        if (T_Core.MyShip.UnderAbordage == null)
        if (BoardingResult.activeSelf == false)
        {
            if (parus == 0)
                SpeedToggle_Icon.sprite = ParusIcon_0;
            else if (parus == 50)
                SpeedToggle_Icon.sprite = ParusIcon_50;
            else
                SpeedToggle_Icon.sprite = ParusIcon_100;
        }
    }
    /// <summary>
    /// Marks controls as used in the tutorial and passes -1 as the target to H_math.Fade on the
    /// ship's turn rate. Rot_RIGHT uses 1 and Rot_STOP uses 0.
    /// </summary>
    public void Rot_LEFT()
    {
        if (TUT.TUT_enabled)
            TUT.TUT_controls_enable = true;

        H_math.Fade(ref T_Core.MyShip.Ship_RotationChange, -1,2);
    }
    public void Rot_RIGHT()
    {
        if (TUT.TUT_enabled)
            TUT.TUT_controls_enable = true;

        H_math.Fade(ref T_Core.MyShip.Ship_RotationChange, 1,2);
    }
    public void Rot_STOP()
    {
        H_math.Fade(ref T_Core.MyShip.Ship_RotationChange, 0,2);
    }
    #region aditional button
    public Image SpeedToggle_Icon;
    public Sprite ParusIcon_0, ParusIcon_50, ParusIcon_100;
    /// <summary>
    /// Toggles the ammunition picker. Opening it fills one button per cannonball stack in location
    /// 0, other than the current one, up to the number of buttons, and records each stack's
    /// inventory index for SelectAmunitionSlot.
    /// </summary>
    public void OpenList()
    {
        if (AmunList_group.activeSelf)
        {
            AmunList_group.SetActive(false);
        }
        else
        {
            for(int i = 0;i < AmunList.Length;i++)
                AmunList[i].SetActive(false);

            int addIndx = 0;
            for (int i = 0; i < ConfigPanel.Unvrs_item_Count.Length; i++)
            {
                // A stack qualifies with a count above 0, location 0 and a valid item index. Its
                // TowarsList item must be of type Canonballs.
                if (ConfigPanel.Unvrs_item_Count[i].Get() > 0 && ConfigPanel.Unvrs_item_Where[i].Get() == 0 
                    && ConfigPanel.Unvrs_item_Towar[i].Get() >= 0)
                {
                    Tovar t = ConfigPanel.Singleton.TowarsList.GetChild(ConfigPanel.Unvrs_item_Towar[i].Get()).GetComponent<Tovar>();
                    if (t._Type == AWE_global.SlotType.Canonballs)
                        if (t != NewControlling.SelectedAmunition)
                        {
                            Potencial_Amun_Index[addIndx] = i;
                            AmunList[addIndx].SetActive(true);
                            AmunList_icon[addIndx].sprite = ConfigPanel.GetIconTovar(t);
                            AmunList_text[addIndx].text = ConfigPanel.Unvrs_item_Count[i].Get().ToString();
                            addIndx++;
                            // Filling stops when every button is used, so extra stacks are not
                            // offered.
                            if (addIndx == AmunList.Length)
                                break;
                        }
                }
            }

            AmunList_group.SetActive(true);
        }

    }
    /// <summary>
    /// Maps picker buttons to inventory indexes. It has room for 10 entries, so AmunList may hold
    /// at most 10 buttons.
    /// </summary>
    private int[] Potencial_Amun_Index = new int[10];
    #endregion

    /// <summary>
    /// Auto-selects the first cannonball stack when nothing is selected; the 0 passed is replaced
    /// by the automatic search.
    /// </summary>
    public void SetAmunitionIfEmpty()
    {
        if (SelectedAmunition == null)
        {
            SetAmunition(0, true);
        }
    }

    /// <summary>
    /// Selects ammunition from an inventory index, falling back to an automatic search when the
    /// index is negative, empty, outside location 0, unlinked or not cannonballs. It then resets
    /// reload, resizes both aim lines and refreshes precision and the panel.
    /// </summary>
    public void SetAmunition(int Int_Slot_link, bool Auto)
    {
        if (Int_Slot_link < 0)
        {
            Auto = true;
        }
        else if (ConfigPanel.Unvrs_item_Count[Int_Slot_link].Get() <= 0 || ConfigPanel.Unvrs_item_Where[Int_Slot_link].Get() != 0 || ConfigPanel.Unvrs_item_Towar[Int_Slot_link].Get() < 0)
        {
            Auto = true;
        }
        else
        {
            Tovar t = ConfigPanel.Singleton.TowarsList.GetChild(ConfigPanel.Unvrs_item_Towar[Int_Slot_link].Get()).GetComponent<Tovar>();
            if (t._Type != AWE_global.SlotType.Canonballs)
            {
                Auto = true;
            }
        }
        // The search takes the lowest-index valid cannonball stack. If none exists,
        // SelectedAmunition keeps its previous value.
        if (Auto)
        {
            for (int i = 0; i < ConfigPanel.Unvrs_item_Count.Length; i++)
            {
                if (ConfigPanel.Unvrs_item_Count[i].Get() > 0 && ConfigPanel.Unvrs_item_Where[i].Get() == 0 
                    && ConfigPanel.Unvrs_item_Towar[i].Get() >= 0)
                {
                    Tovar t = ConfigPanel.Singleton.TowarsList.GetChild(ConfigPanel.Unvrs_item_Towar[i].Get()).GetComponent<Tovar>();
                    if (t._Type == AWE_global.SlotType.Canonballs)
                    {
                        NewControlling.SelectedAmunition = t;
                        SelectedAmunition_index = i;
                        break;
                    }
                }
            }
        }
        else
        {
            NewControlling.SelectedAmunition = ConfigPanel.Singleton.TowarsList.GetChild(ConfigPanel.Unvrs_item_Towar[Int_Slot_link].Get()).GetComponent<Tovar>();
            NewControlling.SelectedAmunition_index = Int_Slot_link;
        }
        if (SelectedAmunition != null)
        {
            // Once firing has started, switching ammunition restarts both reloads: from 0, or from
            // -5 with the reload debuff.
            if (NoShootsYet == false)
            {
                if (T_Core.MyShip.debuf_C_reload == true)
                {
                    T_Core.MyShip.AUTO_reload_left = -5f;
                    T_Core.MyShip.AUTO_reload_right = -5f;
                }
                else
                {
                    T_Core.MyShip.AUTO_reload_left = 0;
                    T_Core.MyShip.AUTO_reload_right = 0;
                }
            }
            // Line length = (__distance_addon + _distance) × DistanceEtalon. With 2, 10 and 5 the
            // line is 60 long, and its width is WIDE.
            T_Core.MyShip.Telegraph_LEFT.SetParams_Line(ConfigPanel.__distance_addon * AdvCnfg.DistanceEtalon + SelectedAmunition._distance * AdvCnfg.DistanceEtalon, NewControlling.WIDE);
            T_Core.MyShip.Telegraph_RIGHT.SetParams_Line(ConfigPanel.__distance_addon * AdvCnfg.DistanceEtalon + SelectedAmunition._distance * AdvCnfg.DistanceEtalon, NewControlling.WIDE);
            if (NoShootsYet == false)
            {
                T_Core.MyShip.Telegraph_LEFT.SetVisible(false);
                T_Core.MyShip.Telegraph_RIGHT.SetVisible(false);
            }
        }
        else
        {
            T_Core.MyShip.Telegraph_LEFT.SetVisible(false);
            T_Core.MyShip.Telegraph_RIGHT.SetVisible(false);
        }
        // SetPrecission is called before UpdatemainPanel, so both sides' aiming restarts before
        // the panel is redrawn.
        SetPrecission();
        UpdatemainPanel();
    }

    /// <summary>
    /// Sets the target speed from 0 to 1 (callers use 0, 0.5 and 1). It is ignored while boarding
    /// or while the boarding result is shown.
    /// </summary>
    public void SetParusSpeed(float speedSet01)
    {
        if (T_Core.MyShip.UnderAbordage == null)
        if (BoardingResult.activeSelf == false)
        {
			// The sail sound and crew shout play only when the block timer has run out and the
			// speed changes by more than 0.2. The block resets to 10 seconds either way and counts
			// down in Update.
			if(SoundScreamBlock <= 0)
			{
				SoundScreamBlock = 10;
				if(Mathf.Abs(speedSet01 - T_Core.MyShip.Ship_TargetSpeed) > 0.2f)
				{
					H_Sound_Music.PlayClipAt(T_Core.MySelf.DeployingSails[0], T_Core.MyShip.transform.position, 1, 1, 11);
					T_Core.MySelf.PutTeamScreem(T_Core.MyShip.transform.position);
				}
			}
			
            T_Core.MyShip.Ship_TargetSpeed = speedSet01;
        }
    }

    #region _inc/dec rotation2
    /// <summary>
    /// This button sets PressedDEC, which Update turns into an increase of the active side's aim
    /// angle. RotateTelegraph_DECREASE sets PressedINC, which decreases it. Both are ignored while
    /// cannon rotation is locked.
    /// </summary>
    public void RotateTelegraph_INCREASE(bool increase)
    {
        if (TUT.Lock_canonRot)
            return;

        PressedDEC = increase;
    }
    public void RotateTelegraph_DECREASE(bool increase)
    {
        if (TUT.Lock_canonRot)
            return;
        
        PressedINC = increase;
    }
    #endregion
    #region preccission params
    /// <summary>
    /// Time in seconds to reach full precision, recalculated by SetPrecission.
    /// </summary>
    public static float PrecissionShootTime = 2.3f;
    /// <summary>
    /// Width passed to both aim lines.
    /// </summary>
    public static float WIDE = 29f;

    /// <summary>
    /// Restarts aiming on both sides and derives the full-precision time as __ShootZone_PrecisTime
    /// × 0.1 / (0.1 + Efective_Case × 0.9). A value of 23 with a case of 1 gives 2.3 seconds, and
    /// the same 23 with a case of 0.5 gives about 4.2.
    /// </summary>
    public void SetPrecission()
    {
        T_Core.MyShip.PrecissionTime_LEFT = 0;
        T_Core.MyShip.PrecissionTime_RIGHT = 0;
        PrecissionShootTime = ((ConfigPanel.__ShootZone_PrecisTime * 0.1f) / (0.1f + ConfigPanel.Efective_Case * 0.9f));

        if (NewControlling.SelectedAmunition != null)
        {
            T_Core.MyShip.Telegraph_LEFT.SetParams_Line(T_Core.MyShip.Telegraph_LEFT.Radius, WIDE);
            T_Core.MyShip.Telegraph_RIGHT.SetParams_Line(T_Core.MyShip.Telegraph_RIGHT.Radius, WIDE);
        }
        else
        {
            T_Core.MyShip.Telegraph_LEFT.SetVisible(false);
            T_Core.MyShip.Telegraph_RIGHT.SetVisible(false);
        }
    }
    #endregion
    /// <summary>
    /// Update reads it: below 1 the speed text turns orange-red, otherwise pale yellow.
    /// </summary>
    public static float Player_Wind_Affect_keeper;

    /// <summary>
    /// Fires artefact slot loc against the nearby ships it finds. Each FindNearesShip call
    /// overwrites MyShip.NearestEnemyShip, so each result is read right after its call.
    /// </summary>
    public void DownArtefacet(int loc)
    {
        if (TUT.Lock_Artefacts)
            return;

        bool aloneEnemy = false;
        T_Core.MyShip.FindNearesShip(false, 400, true, true);
        aloneEnemy = T_Core.MyShip.NearestEnemyShip != null;

        T_Core.MyShip.FindNearesShip(false, 210, true, true);
        Ship SHIP_NEAR = T_Core.MyShip.NearestEnemyShip;

        T_Core.MyShip.FindNearesShip(true, 210, false, true);
        Ship SHIP_NEAR2 = T_Core.MyShip.NearestEnemyShip;

        // A 2.5 radius finds a ship close enough to count as a boarding partner.
        T_Core.MyShip.FindNearesShip(true, 2.5f, false, false);
        Ship BoardingWith = T_Core.MyShip.NearestEnemyShip;

        T_Core.MyShip.RunArtefact(loc, 1, SHIP_NEAR, SHIP_NEAR2, BoardingWith, aloneEnemy, true);

        // Restores EnemyInAGR to the nearest ship within 400 after the searches above changed
        // NearestEnemyShip.
        T_Core.MyShip.FindNearesShip(true, 400, false, true);
        NewControlling.EnemyInAGR = T_Core.MyShip.NearestEnemyShip;
    }

    /// <summary>
    /// Seconds left before another sail sound may play, shared by all instances.
    /// </summary>
    static float SoundScreamBlock = 0;
    static float timer05;
	
	/// <summary>
	/// Captured when the pointer goes down. A press that began over a menu, message, reward window,
	/// back button or black screen cannot set a sea destination.
	/// </summary>
	static bool LockPointSea;

    /// <summary>
    /// Asks Update to collect every pickup at 70 percent on its next frame: CheckPickUp at -1
    /// forces an immediate scan, and the loot flag clears until that scan runs.
    /// </summary>
    public void PickUP()
    {
        PickUpAllWithPercent = true;
        CheckPickUp = -1;
        AnyLootAround = false;
    }

    /// <summary>
    /// Enters the zoom view when not zoomed, not boarding and no boarding result is shown. It
    /// releases both touch turn buttons and hides chat input first.
    /// </summary>
    public void Zoom_Btn_Act()
    {
        if (TUT.Lock_Podzorka_zoom)
            return;

        if (zoom == false)
        {
			if(BoardingResult.activeSelf == false)
				if(T_Core.MyShip.UnderAbordage == null)
			{
			setLeft_touch(false);
			setRight_touch(false);
			H_Network.singletone.NewChatInput.gameObject.SetActive(false);
            SetZoom(true);
			
			// Update lowers this by one per frame, and click-unzoom waits for 0, so the click that
			// opened zoom cannot close it during the next 10 frames.
			BlockUnzoomOneFrame = 10;
			}
        }
    }
	
	static int BlockUnzoomOneFrame = 0;

    /// <summary>
    /// Set when the camera zoom changes during a held press. Such a press is then treated as a
    /// camera gesture and cannot set a sea destination.
    /// </summary>
    private bool wasCameraZoom = false;
    private float ZoomAwait = 0;
    private float wasZoom_targ;
    /// <summary>
    /// True while the ship sails to the clicked point in Patch. Keys, touch turns, boarding,
    /// Toggle_Speed and arrival within 1.8 units clear it.
    /// </summary>
    public static bool PointTarget = false;

    /// <summary>
    /// Makes each filled artefact button clickable only when current energy covers the item cost
    /// plus that slot's perk cost and the slot's activation timer is at 0 or below.
    /// </summary>
    public void CheckArtefactEnabing()
    {
        for (int i = 0; i < T_Core.MyShip.ArtefactsLimit; i++)
        {
            if (T_Core.MyShip.ArtefactTovar[i] != null)
            {
                if (ConfigPanel.__ArtefMagicCUR >= T_Core.MyShip.ArtefactTovar[i]._ArtefEnergyCost + ConfigPanel.Artef_perk_EnCost[i] && ConfigPanel.ArtefactACTIVATION[i] <= 0)
                {
                    Artefact_ICON[i].interactable = true;
                }
                else
                {
                    Artefact_ICON[i].interactable = false;
                }
            }
        }
    }

    public static Vector2 Patch; // целевой вектор на который хотим повернуть
    /// <summary>
    /// Marks the clicked destination at (Patch.x, 0, -Patch.y). Its emission stops and is cleared
    /// whenever the point target ends.
    /// </summary>
    public ParticleSystem TrackHlight;
	
	/// <summary>
	/// cinematic_culldown blocks new cinematic shots while above 0; cinematic counts down the
	/// running shot, and the camera rakurs is switched off when it reaches 0.
	/// </summary>
	public static float cinematic_culldown = 0;
	public static float cinematic = 0;
	public static bool ShowSecondaryRakurs;
    #region _singl zone

    public UnityEngine.UI.Slider ArtefactPower;

    public Text[] Artefact_reload_culldown;
    public Text[] Artefact_txt_power;
    public Text[] Artefact_txt_energycost;
    public Button[] Artefact_ICON;
    public Image[] Atefact_BG;

    /// <summary>
    /// The single instance, set in Awake, used where this class calls itself statically, as in
    /// DringRum's delegate.
    /// </summary>
    public static NewControlling singletone;
    void Awake()
    {
        singletone = this;
    }
    #endregion

    /// <summary>
    /// True when a pickup with three or more children was left outside pickup range in the last
    /// scan.
    /// </summary>
    public static bool AnyLootAround;

    /// <summary>
    /// Seconds until the next pickup scan, reset to 0.5 after each one.
    /// </summary>
    private float CheckPickUp = 0;
    private bool PickUpAllWithPercent = false;
    private float OncePerHalSec = 0.5f;
    /// <summary>
    /// -7777 marks "no cell yet": the first map frame copies the current grid cell, so arrival does
    /// not count as a cell change.
    /// </summary>
    private int PrevOWcrdX = -7777;
    private int PrevOWcrdY = -7777;

    /// <summary>
    /// Runs the per-frame control logic: button layout, then gameplay input and HUD while no menu
    /// is open, then ship handling while alive and off the map, then event ship spawning and map
    /// tracking.
    /// </summary>
    void Update()
    {

        // Layout is reapplied every frame, so these values override anything set in the editor or
        // elsewhere.
        if (SpeedUpBt != null)
        {
            SpeedUpBt.GetComponent<RectTransform>().anchorMin = new Vector2(1,0.5f);
            SpeedUpBt.GetComponent<RectTransform>().anchorMax = new Vector2(1, 0.5f);

            SpeedUpBt.GetComponent<RectTransform>().anchoredPosition = new Vector2(-65,195);
        }

        if (PickUpBt != null)
        {
            PickUpBt.GetComponent<RectTransform>().localScale = new Vector3(1.2f, 1.2f, 5f);
            PickUpBt.GetComponent<RectTransform>().position = new Vector3(
                SpeedUpBt.GetComponent<RectTransform>().position.x - 20, SpeedUpBt.GetComponent<RectTransform>().position.y);
        }

        if (ChatButton != null)
        {
            ChatButton.GetComponent<RectTransform>().localScale = new Vector3(1.2f, 1.2f, 5f);
            ChatButton.GetComponent<RectTransform>().position = new Vector3(
                SpeedUpBt.GetComponent<RectTransform>().position.x, SpeedUpBt.GetComponent<RectTransform>().position.y - 80);
        }

        if (H_Core.Main_Gameplay && !H_Menu.singletone.Menu.activeSelf)
        {
            // Poison cooldown runs down only during boarding, at 0.11 per second, so it stops at
            // its current value when boarding ends.
            if (T_Core.MyShip.UnderAbordage != null && CullDownPoison > 0)
            {
                CullDownPoison -= 0.11f * Time.deltaTime;
                if (CullDownPoison <= 0)
                    CullDownPoison = 0;
                FillerCulldown.fillAmount = CullDownPoison;
            }

            // Either binding 38 or 39 toggles the extra UI, and every notification follows its new
            // visibility.
            if (Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[38]) || Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[39]))
            {
                NEW_UI_aditional.singletne.gameObject.SetActive(!NEW_UI_aditional.singletne.gameObject.activeSelf);
                for (int i = 0; i < H_Notify.singletone.Notify.Length; i++)
                    H_Notify.singletone.Notify[i].gameObject.SetActive(NEW_UI_aditional.singletne.gameObject.activeSelf);
            }

            // Camera heading relative to the ship, folded into 0 to 360 by up to three corrections
            // each way. With camera 30 and ship 400, -370 becomes -10 and then 350. Below 180 the
            // left broadside is the active side.
            float Angl360 = H_camera.CurCamera.Rot_Z - T_Core.MyShip.Ship_RotationCurr360;
            if (Angl360 < 0)
                Angl360 += 360;
            if (Angl360 < 0)
                Angl360 += 360;
            if (Angl360 < 0)
                Angl360 += 360;

            if (Angl360 >= 360)
                Angl360 -= 360;
            if (Angl360 >= 360)
                Angl360 -= 360;
            if (Angl360 >= 360)
                Angl360 -= 360;
            {
                if (Angl360 < 180)
                {
                    CanonRotation_text.text = ShootRotationL.ToString("0.0");
                }
                else
                {
                    CanonRotation_text.text = ShootRotationR.ToString("0.0");
                }
            }

            // In first person, the cabin map rises only while the relative angle is between 123
            // and 167 degrees, and otherwise slides away. It is moved only when ShowHide actually
            // changed.
            if (Auto_camera.FirstPerson == true)
            {
                float PrevState = T_Core.MyShip.ShowHide;

                if (Angl360 > 123 && Angl360 < 167)
                {
                    H_math.Flow(ref T_Core.MyShip.ShowHide, -0.0088f, 1, 2);
                    H_math.Fade(ref T_Core.MyShip.ShowHide, -0.0088f, 0.003f);

                    // The marker position comes from the ship's world position plus
                    // NewGlobalMap.OFFSET, scaled by the same factor on both axes. Its rotation
                    // follows the ship's heading minus 180.
                    double pointX = (T_Core.MyShip.transform.position.x + NewGlobalMap.OFFSET.x) * 0.0000115f;
                    double pointY = (T_Core.MyShip.transform.position.z + NewGlobalMap.OFFSET.z) * 0.0000115f;

                    T_Core.MyShip.MapPointFP.transform.localPosition = new Vector3((float)pointX, (float)pointY, -0.00024f);

                    T_Core.MyShip.MapPointFP.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -T_Core.MyShip.Ship_RotationCurr360 - 180));
                }
                else
                {
                    H_math.Flow(ref T_Core.MyShip.ShowHide, -0.0166f, 9, 10);
                    H_math.Fade(ref T_Core.MyShip.ShowHide, -0.0166f, 0.001f);
                }

                if (PrevState != T_Core.MyShip.ShowHide)
                {
                    T_Core.MyShip.MapFP.transform.localPosition = new Vector3(-0.0122f, T_Core.MyShip.ShowHide, 0.01651f);
                }
            }

			// Aim turns at __Rotate_speed × 0.1 per second on the active side, so 100 gives 10 per
			// second, and stops at -__Rotate_limit, or at -30 in the tutorial.
			if (PressedINC || PressedINC_keyb)
			{
				if (Angl360 < 180)
				{
					ShootRotationL -= ConfigPanel.__Rotate_speed * 0.1f * Time.deltaTime;

					if (TUT.TUT_enabled)
					{
						if (ShootRotationL < -30)
							ShootRotationL = -30;
					}
					else if (ShootRotationL < -ConfigPanel.__Rotate_limit)
						ShootRotationL = -ConfigPanel.__Rotate_limit;
				}
				else
				{
					ShootRotationR -= ConfigPanel.__Rotate_speed * 0.1f * Time.deltaTime;

					if (TUT.TUT_enabled)
					{
						if (ShootRotationR < -30)
							ShootRotationR = -30;
					}
					else if (ShootRotationR < -ConfigPanel.__Rotate_limit)
						ShootRotationR = -ConfigPanel.__Rotate_limit;
				}
			}

			// Same rate in the opposite direction, capped at +__Rotate_limit, or +30 in the
			// tutorial.
			if (PressedDEC || PressedDEC_keyb)
			{
				if (Angl360 < 180)
				{
					ShootRotationL += ConfigPanel.__Rotate_speed * 0.1f * Time.deltaTime;

					if (TUT.TUT_enabled)
					{
						if (ShootRotationL > 30)
							ShootRotationL = 30;
					}
					else if (ShootRotationL > ConfigPanel.__Rotate_limit)
						ShootRotationL = ConfigPanel.__Rotate_limit;
				}
				else
				{
					ShootRotationR += ConfigPanel.__Rotate_speed * 0.1f * Time.deltaTime;

					if (TUT.TUT_enabled)
					{
						if (ShootRotationR > 30)
							ShootRotationR = 30;
					}
					else if (ShootRotationR > ConfigPanel.__Rotate_limit)
						ShootRotationR = ConfigPanel.__Rotate_limit;
				}
			}

            // Hotkeys are read only when the network list and the chat input are closed, so typing
            // does not trigger them.
            if (!H_Network.singletone.MAIN_List.activeInHierarchy && !H_Network.singletone.NewChatInput.gameObject.activeSelf)
            {
                if (Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[8]) || (Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[18])))
                {
                    if(NEW_UI_aditional.singletne.UI_journBtn.activeSelf == true && !TUT.Lock_JournalCall)
                        NEW_UI_aditional.singletne.Call_Journal();
                }
                // With the journal closed, this key collects loot when the pickup prompt is up.
                // Otherwise, once the map has finished switching, it runs the map time control
                // when the map is shown, or the exit call when it is not.
                if (Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[9]) || Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[19]))
                {
                    if (!NEW_UI_aditional.singletne.UI_Journal.activeSelf)
                        if (NEW_UI_aditional.singletne.UI_SwitchToMap.activeSelf || NEW_UI_aditional.singletne.UI_map.activeSelf || NEW_UI_aditional.singletne.UI_fight_pickup.activeSelf)
                        {
                            if (NEW_UI_aditional.singletne.UI_fight_pickup.activeSelf)
                            {
                                PickUP();
                                NEW_UI_aditional.singletne.UI_fight_pickup.SetActive(false);
                            }
                            else if (NewGlobalMap.MapShowed == NewGlobalMap.MapTargetShowed)
                            {
                                if (NewGlobalMap.MapShowed)
                                    NEW_UI_aditional.singletne.Ship_Map_TimeGoStop_nodelegat();
                                else
                                    ConfigPanel.Singleton.Call_Exit();
                            }
                        }
                }
            }

        }

        // Ship handling runs only for a living player ship in main gameplay with the global map
        // hidden.
        if (T_Core.MyShip != null)
            if (!T_Core.MyShip.DEFEATED)
                if (H_Core.Main_Gameplay)
                    if (NewGlobalMap.MapShowed == false)
                    {
                        
                        // The speed text changes at most once per second and shows Speed × 10 with
                        // one optional decimal, so 0.84 shows as 8.4.
                        if(Time.time - lastSetSpeedTime >= 1.0f ){
                            lastSetSpeedTime = Time.time;
                            Speed_Percent_text.text = (T_Core.MyShip.Speed*10).ToString("0.#");
                        }
                        
                        if (NewControlling.Player_Wind_Affect_keeper < 1)
                        {
                            Speed_Percent_text.color = new Color32(248, 107, 66, 255);
                        }
                        else
                        {
                            Speed_Percent_text.color = new Color32(238, 255, 161, 255);
                        }

                        #region _camera fallow
                        // Camera follow turns the camera by 75 percent of the ship's turn since
                        // the last frame, wrapped into -180 to 180. Going from 350 to 10 gives
                        // 340, wrapped to -20, so Rot_Z rises by 15.
                        if (H_Settings.singletone.CamFallow.isOn)
                            if (Auto_camera.singletone.MainCamera.enabled == true)
                            {
                                float d_ship = WasShip_Rot - T_Core.MyShip.Ship_RotationCurr360;
                                WasShip_Rot = T_Core.MyShip.Ship_RotationCurr360;

                                if (d_ship > 180)
                                    d_ship -= 360;
                                if (d_ship > 180)
                                    d_ship -= 360;
                                if (d_ship < -180)
                                    d_ship += 360;
                                if (d_ship < -180)
                                    d_ship += 360;

                                if (!H_blackScreen.singletone.gameObject.activeSelf)
                                    H_camera.CurCamera.Rot_Z -= d_ship * 0.75f;
                            }
                        #endregion

                        if (SoundScreamBlock > 0)
                        {
                            SoundScreamBlock -= Time.deltaTime;
                        }
                        {
                            // The pickup scan runs every 0.5 seconds over every object tagged
                            // PickUp.
                            CheckPickUp -= Time.deltaTime;
                            if (CheckPickUp < 0)
                            {
                                CheckPickUp = 0.5f;
                                AnyLootAround = false;
                                Vector3 myPos = T_Core.MyShip.transform.position;
                                int valueToGivePiastr = 0;
                                int GiveGold = 0;
                                GameObject[] PickuptoCheck = GameObject.FindGameObjectsWithTag("PickUp");
                                for (int i = 0; i < PickuptoCheck.Length; i++)
                                {
                                    float DisDist = H_math.FindDistance3D_opt(PickuptoCheck[i].transform.position, myPos);
                                    //destroy all long life
                                    if (DisDist > 12000)
                                    {
                                        // Pickups farther than 12000 are destroyed after a
                                        // one-second delay.
                                        GameObject.Destroy(PickuptoCheck[i], 1);
                                    }

                                    // A pickup is taken when within 2.2 units, or during a
                                    // collect-all when it has three or more children or a disabled
                                    // MeshRenderer, whatever its distance.
                                    if (DisDist < 2.2f
										|| (PickUpAllWithPercent && (PickuptoCheck[i].transform.childCount >= 3 || !PickuptoCheck[i].GetComponent<MeshRenderer>().enabled)))
                                    {
                                        PickUp pu = (PickuptoCheck[i].GetComponent<PickUp>());
                                        int cnt = pu.Count;
                                        int type = pu.Type;

                                        // Collect-all keeps 70 percent, rounded: 10 becomes 7 and
                                        // 1 becomes 1. An amount that rounds to 0 gives nothing,
                                        // but the pickup is still removed.
                                        if (PickUpAllWithPercent)
                                            cnt = Mathf.RoundToInt((float)cnt * 0.7f);
                                        if (cnt == 0)
                                        {
                                        }
                                        else
                                        if (PickUpAllWithPercent)
                                        {
                                            // Type -2 is gold when gold is enabled, otherwise 13
                                            // piastres per unit. Type -1 is piastres. Any other
                                            // type is a TowarsList index added as an item, with a
                                            // notification only when AddTovarUNIVERSAL returns
                                            // true.
                                            if (type == -2)
                                            {
                                                if (H_Core.ENABLED_GOLD)
                                                    GiveGold += cnt;
                                                else
                                                    valueToGivePiastr += cnt * 13;
                                            }
                                            else if (type == -1)
                                            {
                                                valueToGivePiastr += cnt;
                                            }
                                            else
                                            {
                                                Tovar ttest = ConfigPanel.Singleton.TowarsList.GetChild(type).GetComponent<Tovar>();

                                                if (ConfigPanel.AddTovarUNIVERSAL(type, cnt, 0, false, true))
                                                {
                                                    H_Notify.AddNotify(ConfigPanel.GetIconTovar(ttest), 5, false, "+" + cnt.ToString() + " ",
                                                        ttest._Type == AWE_global.SlotType.Flag || ttest._Type == AWE_global.SlotType.Fraction, false, true);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (type == -2)
                                            {
                                                if (H_Core.ENABLED_GOLD)
                                                {
                                                    ConfigPanel.ChangeGold(cnt);
                                                    H_Notify.AddNotify(H_Notify.singletone.Gold_Icon, 5, false, "+" + cnt.ToString() + " ");
                                                }
                                                else
                                                {
                                                    ConfigPanel.ChangePiastr(cnt * 13, true);
                                                }
                                            }
                                            else if (type == -1)
                                            {
                                                ConfigPanel.ChangePiastr(cnt, true);
                                            }
                                            else
                                            {

                                                Tovar ttest = ConfigPanel.Singleton.TowarsList.GetChild(type).GetComponent<Tovar>();

                                                if (ConfigPanel.AddTovarUNIVERSAL(type, cnt, 0, false, true))
                                                {
                                                    H_Notify.AddNotify(ConfigPanel.GetIconTovar(ttest), 5, false, "+" + cnt.ToString() + " ", 
                                                        ttest._Type == AWE_global.SlotType.Flag || ttest._Type == AWE_global.SlotType.Fraction, false, true);
                                                }
                                            }
                                        }
                                        // DestroyImmediate removes the pickup now, so no later
                                        // pass can take it again.
                                        DestroyImmediate(PickuptoCheck[i]);
                                    }
                                    else
                                    if (PickuptoCheck[i].transform.childCount >= 3)
                                        AnyLootAround = true;
                                }

                                // During collect-all, gold and piastres are summed over the scan
                                // and paid once. The flag is then cleared, so collect-all covers a
                                // single scan.
                                if (PickUpAllWithPercent)
                                {
                                    if (GiveGold > 0)
                                    {
                                        ConfigPanel.ChangeGold(GiveGold);
										H_Notify.AddNotify(H_Notify.singletone.Gold_Icon, 5, false, "+" + GiveGold.ToString() + " ");
                                        GiveGold = 0;
                                    }
                                    if (valueToGivePiastr > 0)
                                    {
                                        ConfigPanel.ChangePiastr(valueToGivePiastr, true);
                                        valueToGivePiastr = 0;
                                    }
                                    PickUpAllWithPercent = false;
                                }
                            }
                        }

                        T_Core.MyShip.ShootPrecission_z = ConfigPanel.__ShootZone_Precis;
                        if (ZoomAwait > 0)
                            ZoomAwait -= Time.deltaTime;
                        // A new press remembers the camera zoom; if the zoom changes while the
                        // press is held, the press becomes a camera gesture.
                        if (H_input.Down[0])
                        {
                            wasCameraZoom = false;
                            ZoomAwait = 0.2f;
                            wasZoom_targ = H_camera.CurCamera.Zoom;
                        }

                        if (H_input.Downed[0] && wasCameraZoom == false && (wasZoom_targ != H_camera.CurCamera.Zoom))
                            wasCameraZoom = true;

                        if (H_input.Down[0])
						{
							LockPointSea = H_Menu.singletone.Menu.activeSelf 
								|| NEW_UI_aditional.singletne.UI_evnt_revard.activeSelf 
									|| H_Message.singletone.MsgWin.activeSelf
										|| ConfigPanel.Singleton.BackBtn.activeSelf
										|| H_blackScreen.singletone == null
											|| H_blackScreen.singletone.gameObject.activeSelf;
						}
										
						// Releasing every pointer clears the gesture flag for the next press.
						if(!H_input.Downed[0] && !H_input.Downed[1])
                        {
                            wasCameraZoom = false;
                            ZoomAwait = -0.1f;
                        }

                        if (H_Menu.singletone.Menu.activeSelf == false
                            && NEW_UI_aditional.singletne.UI_evnt_revard.activeSelf == false
                            && H_Message.singletone.MsgWin.activeSelf == false
                            && ConfigPanel.Singleton.BackBtn.activeSelf == false)
                        {
                            // Click-to-sail needs no pause, settings window, boarding, zoom,
                            // camera gesture, town or UI under the pointer. Outside the tutorial
                            // the ClickToSwim setting must be on; inside it, TUT.Allow_PointSwim
                            // must be set.
                            if (H_Core.Pause == false && H_Settings.singletone.SettingsWindow.activeSelf == false)
								if((TUT.TUT_enabled == false && H_Settings.singletone.ClickToSwim.isOn) || (TUT.TUT_enabled && TUT.Allow_PointSwim))
									if (T_Core.MyShip.UnderAbordage == null)
										if (H_input.Click[0] && !LockPointSea && !H_input.OnGui && !NewControlling.zoom && !wasCameraZoom && !H_input.OverGui
												&& !Events.InTown)//левая клавиша мыши
                                        {
                                            // The clicked plane point is lifted to height 6 for
                                            // the obstacle test below.
                                            Vector3 P = new Vector3(H_input.PlaneIntersect[0].x, 6, H_input.PlaneIntersect[0].z);
											
											bool TutNoLet = false;
											
											// At tutorial stage 20, only clicks within about 2.65
											// units (squared distance 7) of a fixed point are
											// accepted. The target is then snapped exactly onto
											// that point.
											if (TUT.TUT_enabled && TUT.proc == 20)
											{
												if ((P + NewGlobalMap.OFFSET - new Vector3(31.41f, 6, -85.13f)).sqrMagnitude > 7f)
												{
													TutNoLet = true;
												}
												else
												{
													P = new Vector3(31.41f, 6, -85.13f) - NewGlobalMap.OFFSET;
													H_input.PlaneIntersect[0].x = 31.41f - NewGlobalMap.OFFSET.x;
													H_input.PlaneIntersect[0].z = -85.13f - NewGlobalMap.OFFSET.z;
												}
											}
											
                                            // A point is accepted only when a 12-unit downward ray
                                            // from height 6 hits nothing. The ship then sails to
                                            // it at full speed, and the highlight marks it.
                                            if (!TutNoLet && Physics.Raycast(P, -1f * Vector3.up, 12f) == false)
                                            {
                                                PointTarget = true;
                                                SetParusSpeed(1);
                                                Set_spd_Icon(100);

                                                // Patch stores the plane z with its sign flipped, so
                                                // every later use negates it back.
                                                Patch.x = H_input.PlaneIntersect[0].x;
                                                Patch.y = H_input.PlaneIntersect[0].z * -1;

                                                TrackHlight.transform.position = new Vector3(Patch.x, 0, Patch.y * -1);
                                                TrackHlight.enableEmission = true;
                                            }
                                        }

                            // Boarding, a turn key or touch turn (unless rotation is locked) or a
                            // sail key press cancels a clicked destination this frame.
                            bool exit = T_Core.MyShip.UnderAbordage != null;
                            if(TUT.Lock_RotationShip == false)
                            if (Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[2]) || Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[12]) || Pressed_Left)
                                exit = true;
                            else if (Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[3]) || Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[13]) || Pressed_Right)
                                exit = true;
                            if (TUT.Lock_ControllParus == false)
                            if (!H_Network.singletone.MAIN_List.activeInHierarchy && !H_Network.singletone.NewChatInput.gameObject.activeSelf)
                            {
                                if (Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[1]) || Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[11]))
                                    exit = true;
                                if (Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[0]) || Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[10]))
                                    exit = true;
                            }
                            if (exit)
                            {
                                PointTarget = false;
                                TrackHlight.enableEmission = false;
                                TrackHlight.Clear();
                            }


                            // Steering toward the clicked point in three tiers: full turn, half
                            // turn or 0.2 turn, depending on how far the heading is off. With none
                            // of them, the target turn is 0.
                            if (PointTarget)
                            {
                                // The tolerance grows with maneuverability: with __Maneur 10, Step
                                // = 0.035 × 10 = 0.35, giving thresholds 0.28, 0.14 and 0.07 for
                                // the three tiers.
                                float Step = 0.035f * (ConfigPanel.__Maneur * 0.5f + 5);
                                float Step_2 = 0.015000001f * (ConfigPanel.__Maneur * 0.5f + 5);
                                float Step_half = (Step + 0.05f);
                                float Step_half_2 = (Step_2 + 0.05f);

                                float rot_point = H_math.GetAngle2D(T_Core.MyShip.transform.position.x, T_Core.MyShip.transform.position.z, Patch.x, -Patch.y);

                                float angle = T_Core.MyShip.Ship_RotationCurr;
                                float aim = H_math.AngularInterpol_RAD_noTimeFactor(angle, rot_point, Step_half * 0.8f);
                                float aim2 = H_math.AngularInterpol_RAD_noTimeFactor(angle, rot_point, Step_half * 0.4f);
                                float aim3 = H_math.AngularInterpol_RAD_noTimeFactor(angle, rot_point, Step_half * 0.2f);

                                bool set = false;
                                if (aim > (Step * 0.8f))
                                {
                                    H_math.Fade(ref T_Core.MyShip.Ship_RotationChange, 1,2);
                                    set = true;
                                }
                                else if (aim < -(Step * 0.8f))
                                {
                                    H_math.Fade(ref T_Core.MyShip.Ship_RotationChange, -1,2);
                                    set = true;
                                }
                                if (!set)
                                {
                                    if (aim2 > (Step * 0.4f))
                                    {
                                        H_math.Fade(ref T_Core.MyShip.Ship_RotationChange, 0.5f,2);
                                        set = true;
                                    }
                                    else if (aim2 < -(Step * 0.4f))
                                    {
                                        H_math.Fade(ref T_Core.MyShip.Ship_RotationChange, -0.5f,2);
                                        set = true;
                                    }
                                    if (!set)
                                    {
                                        if (aim3 > (Step * 0.2f))
                                        {
                                            H_math.Fade(ref T_Core.MyShip.Ship_RotationChange, 0.2f,2);
                                            set = true;
                                        }
                                        else if (aim3 < -(Step * 0.2f))
                                        {
                                            H_math.Fade(ref T_Core.MyShip.Ship_RotationChange, -0.2f,2);
                                            set = true;
                                        }
                                    }
                                }
                                if (!set)
                                {
                                    H_math.Fade(ref T_Core.MyShip.Ship_RotationChange, 0,2);
                                }

                                // Arrival within 1.8 units stops the sails, the turning and the
                                // highlight.
                                float dist_point = H_math.FindDistance3D_opt(T_Core.MyShip.transform.position, new Vector3(Patch.x, 0, -Patch.y));

                                int brake_sail = 0;

                                float aim4 = H_math.AngularInterpol_RAD_noTimeFactor(angle, rot_point, Step_half_2);

                                if (Mathf.Abs(aim4) > (Step_2))
                                    ++brake_sail;

                                float aim5 = H_math.AngularInterpol_RAD_noTimeFactor(angle, rot_point, Step_half);

                                if (Mathf.Abs(aim5) > (Step))
                                    ++brake_sail;

                                if (dist_point < 1.8f)
                                {
                                    PointTarget = false;
                                    TrackHlight.enableEmission = false;
                                    TrackHlight.Clear();
                                    SetParusSpeed(0);
                                    Set_spd_Icon(0);
                                    T_Core.MyShip.Ship_RotationChange = 0;
                                }

                            }
                            else
                            {
                                // The final else belongs to the rotation-lock check, so a locked
                                // rotation always stops turning. Without a lock, a left input wins
                                // over a right one.
                                if(TUT.Lock_RotationShip == false)
                                if (Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[2]) || Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[12]) || Pressed_Left)
                                    Rot_LEFT();
                                else if (Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[3]) || Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[13]) || Pressed_Right)
                                    Rot_RIGHT();
                                else
                                {
                                    Rot_STOP();
                                }
                                else
                                {
                                    Rot_STOP();
                                }

                                if (TUT.Lock_ControllParus == false)
                                if (!H_Network.singletone.MAIN_List.activeInHierarchy && !H_Network.singletone.NewChatInput.gameObject.activeSelf)
                                {
                                    // One press steps the sails down: from above 0.9 to half,
                                    // otherwise to stop. The raise key steps up from 0.1 or less
                                    // to half, otherwise to full.
                                    if (Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[1]) || Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[11]))
                                    {
                                        if (T_Core.MyShip.Ship_TargetSpeed > 0.9f)
                                        {
                                            SetParusSpeed(0.5f);
                                            Set_spd_Icon(50);
                                        }
                                        else
                                        {
                                            SetParusSpeed(0);
                                            Set_spd_Icon(0);
                                        }
                                    }

                                    if (Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[0]) || Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[10]))
                                    {
                                        if (T_Core.MyShip.Ship_TargetSpeed <= 0.1f)
                                        {
                                            SetParusSpeed(0.5f);
                                            Set_spd_Icon(50);
                                        }
                                        else
                                        {
                                            SetParusSpeed(1);
                                            Set_spd_Icon(100);
                                        }
                                    }
                                }

                                // The blurred wheel sprite shows while the absolute turn rate is
                                // above 0.9. The flag limits the swap to the moment the rate
                                // crosses that value.
                                if (!SpriteBlured && Mathf.Abs(T_Core.MyShip.Ship_RotationChange) > 0.9f)
                                {
                                    SpriteBlured = true;
                                    shturwal_img.sprite = whell_blured;
                                }
                                if (SpriteBlured && Mathf.Abs(T_Core.MyShip.Ship_RotationChange) <= 0.9f)
                                {
                                    SpriteBlured = false;
                                    shturwal_img.sprite = whell_normal;
                                }
                                // At a full turn of 1 and a 0.02-second frame, the wheel turns
                                // back 7.6 degrees, then wraps into 0 to 360.
                                Roter -= T_Core.MyShip.Ship_RotationChange * 380 * Time.deltaTime;
                                if (Roter > 360)
                                    Roter -= 360;
                                if (Roter < 0)
                                    Roter += 360;
                                shturwal.rotation = Quaternion.Euler(0, 0, Roter);
                            }
                            // Keyboard aim flags are cleared here and set again below while the
                            // keys are held, so the aim block at the top of Update acts on them
                            // one frame later.
                            PressedINC_keyb = false;
                            PressedDEC_keyb = false;


                            if (!H_Network.singletone.MAIN_List.activeInHierarchy && !H_Network.singletone.NewChatInput.gameObject.activeSelf)
                            {
                                if(TUT.Lock_canonRot == false)
                                {
                                    if (Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[7]) || Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[17]))
                                    {
                                        PressedINC_keyb = true;
                                    }
                                    if (Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[6]) || Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[16]))
                                    {
                                        PressedDEC_keyb = true;
                                    }
                                }
                                // The fire key shoots broadsides at sea and sends a crew part
                                // across during boarding.
                                if (Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[4]) || Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[14]))
                                {
                                    if (T_Core.MyShip.UnderAbordage == null)
                                    {
                                        Manual_Shoot();
                                    }
                                    else
                                    {
                                        AbordFlyBTN_ACT();
                                    }
                                }
                                // The zoom key leaves zoom, or enters it only when a zoom item is
                                // equipped, that is when ICON_ZOOM has a sprite.
                                if (Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[20]) || Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[21]))
                                {
                                    if (NewControlling.zoom == true)
                                        NewControlling.SetZoom(false);
                                    else
                                        if (ICON_ZOOM.sprite != null)
                                        Zoom_Btn_Act();
                                }

                                // The switch key selects the next cannonball stack after the
                                // current one in inventory order. If none follows, it wraps to the
                                // first stack that differs from the current one.
                                if (TUT.Lock_AmunitionChange == false)
                                if (Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[5]) || Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[15]))
                                {
                                    bool go = false;
                                    bool goAll = false;
                                    for (int i = 0; i < ConfigPanel.Unvrs_item_Count.Length; i++)
                                    {
                                        if (ConfigPanel.Unvrs_item_Count[i].Get() > 0 && ConfigPanel.Unvrs_item_Where[i].Get() == 0 && ConfigPanel.Unvrs_item_Towar[i].Get() >= 0)
                                        {
                                            Tovar t = ConfigPanel.Singleton.TowarsList.GetChild(ConfigPanel.Unvrs_item_Towar[i].Get()).GetComponent<Tovar>();
                                            if (t._Type == AWE_global.SlotType.Canonballs)
                                            {
                                                if (t == NewControlling.SelectedAmunition)
                                                {
                                                    go = true;
                                                }
                                                else if (t != NewControlling.SelectedAmunition && go == true)
                                                {
                                                    goAll = true;
                                                    SetAmunition(i, false);
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    if (goAll == false)
                                        for (int i = 0; i < ConfigPanel.Unvrs_item_Count.Length; i++)
                                        {
                                            if (ConfigPanel.Unvrs_item_Count[i].Get() > 0 && ConfigPanel.Unvrs_item_Where[i].Get() == 0 && ConfigPanel.Unvrs_item_Towar[i].Get() >= 0)
                                            {
                                                Tovar t = ConfigPanel.Singleton.TowarsList.GetChild(ConfigPanel.Unvrs_item_Towar[i].Get()).GetComponent<Tovar>();
                                                if (t._Type == AWE_global.SlotType.Canonballs)
                                                    if (t != NewControlling.SelectedAmunition)
                                                    {
                                                        SetAmunition(i, false);
                                                        break;
                                                    }
                                            }
                                        }
                                }

                                // Key pairs 30/31, 32/33, 34/35 and 36/37 fire artefact slots 0 to
                                // 3, when the button is shown and clickable and the ship is not
                                // boarding.
                                if(TUT.Lock_Artefacts == false)
                                {
                                    if (T_Core.MyShip.UnderAbordage == null)
                                    {
                                        if (Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[30]) || Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[31]))
                                            if (Artefact_ICON[0].gameObject.activeSelf && Artefact_ICON[0].interactable == true)
                                            {
                                                DownArtefacet(0);
                                            }
                                        if (Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[32]) || Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[33]))
                                            if (Artefact_ICON[1].gameObject.activeSelf && Artefact_ICON[1].interactable == true)
                                            {
                                                DownArtefacet(1);
                                            }
                                        if (Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[34]) || Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[35]))
                                            if (Artefact_ICON[2].gameObject.activeSelf && Artefact_ICON[2].interactable == true)
                                            {
                                                DownArtefacet(2);
                                            }
                                        if (Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[36]) || Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[37]))
                                            if (Artefact_ICON[3].gameObject.activeSelf && Artefact_ICON[3].interactable == true)
                                            {
                                                DownArtefacet(3);
                                            }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // With a menu, message, reward window or back button open, turning is
                            // stopped each frame.
                            Rot_STOP();
                        }

                        if (Auto_camera.FirstPerson == true)
                        {
                            T_Core.MyShip.Wheel.localRotation = Quaternion.Euler(Roter, -90, -90);
                        }

                        // Turning sounds play once when the turn rate passes ±0.95. Each direction
                        // re-arms the other, so holding one direction does not replay its sound.
                        if (T_Core.MyShip.Ship_RotationChange > 0.95f)
                        {
                            if (!RightSound)
                            {
                                RightSound = true;
                                LeftSound = false;
                                H_Sound_Music.PlayClipAt(ManeurRight, T_Core.MyShip.transform.position, 0.6f, 1.2f, 7);
                            }
                        }
                        if (T_Core.MyShip.Ship_RotationChange < -0.95f)
                        {
                            if (!LeftSound)
                            {
                                LeftSound = true;
                                RightSound = false;
                                H_Sound_Music.PlayClipAt(ManeurLeft, T_Core.MyShip.transform.position, 0.6f, 1.2f, 7);
                            }
                        }
                        // A click or the zoom key leaves zoom, but only after the 10-frame block
                        // has expired and with no chat, network list, menu or settings window
                        // open.
                        if (zoom == true)
                        {
                            if (H_input.Click[0] || Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[20]) || Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[21]))
                                if (BlockUnzoomOneFrame == 0)
                                if (H_Network.singletone.MAIN_List.activeInHierarchy == false && H_Network.singletone.NewChatInput.gameObject.activeSelf == false
                                    && H_Menu.singletone.Menu.activeSelf == false
                                    && settingsWindows.activeSelf == false)
                                {
                                    NewControlling.SetZoom(false);
                                }
                        }

                        if(BlockUnzoomOneFrame > 0)
                            BlockUnzoomOneFrame--;
                        // all artefacts
                        if (ConfigPanel.__ArtefMagicMax != 0)
                            if (ConfigPanel.ActiveArtefacts != -1)
                            {
                                // The artefact energy bar shows current over maximum energy. It is
                                // skipped when the maximum is 0, so the division never runs with
                                // 0.
                                ArtefactPower.value = (float)ConfigPanel.__ArtefMagicCUR / (float)ConfigPanel.__ArtefMagicMax;
                            }

                        // Remaining reload time per side, clamped to 0 to 100: the reload
                        // threshold minus the counter.
                        float tA = Mathf.Clamp((ConfigPanel.__ReloadSpeed / (0.1f + ConfigPanel.Efective_Case * 0.9f)) - T_Core.MyShip.AUTO_reload_left, 0, 100);
                        float tB = Mathf.Clamp((ConfigPanel.__ReloadSpeed / (0.1f + ConfigPanel.Efective_Case * 0.9f)) - T_Core.MyShip.AUTO_reload_right, 0, 100);
                        // With no ammunition, the readout shows "!" and an empty fill. A loaded
                        // side shows half fill and, while aiming, the precision percentage:
                        // ShootPrecission_z times the precision factor, so 100 and 0.65 show 65%.
                        if (tA == 0 || SelectedAmunition == null)
                        {
                            if (SelectedAmunition == null)
                            {
                                NEW_UI_aditional.singletne.ReloadTimeL.text = "!";
                                NEW_UI_aditional.singletne.ReloadTimeL_img.fillAmount = 0;
                            }
                            else
                            {
                                float ShootZone_z = T_Core.MyShip.ShootPrecission_z;
                                float Magic_shoot_L = ShootZone_z * ((0.3f + (0.7f / NewControlling.PrecissionShootTime) * T_Core.MyShip.PrecissionTime_LEFT));
                                if (T_Core.MyShip.PrecissionTime_LEFT > 0)
                                    NEW_UI_aditional.singletne.ReloadTimeL.text = Mathf.RoundToInt(Magic_shoot_L) + "%";
                                else
                                    NEW_UI_aditional.singletne.ReloadTimeL.text = string.Empty;
                                NEW_UI_aditional.singletne.ReloadTimeL_img.fillAmount = 0.5f;
                            }
                        }
                        else
                        {
                            if (tA > 1)
                                NEW_UI_aditional.singletne.ReloadTimeL.text = tA.ToString("0") + " " + H_Localization.GetTextLang("sec", string.Empty);
                            else
                                NEW_UI_aditional.singletne.ReloadTimeL.text = tA.ToString("0.0") + " " + H_Localization.GetTextLang("sec", string.Empty);
                            // During reload the fill runs from 0 to 0.5: 0.5 - tA / threshold ×
                            // 0.5. With a threshold of 10, tA 10 gives 0 and tA 4 gives 0.3. Over
                            // 1 second left shows whole seconds, otherwise one decimal.
                            NEW_UI_aditional.singletne.ReloadTimeL_img.fillAmount = 0.5f - (1 / (ConfigPanel.__ReloadSpeed / (0.1f + ConfigPanel.Efective_Case * 0.9f)) * tA * 0.5f);
                        }

                        if (tB == 0 || SelectedAmunition == null)
                        {
                            if (SelectedAmunition == null)
                            {
                                NEW_UI_aditional.singletne.ReloadTimeR.text = "!";
                                NEW_UI_aditional.singletne.ReloadTimeR_img.fillAmount = 0;
                            }
                            else
                            {
                                float ShootZone_z = T_Core.MyShip.ShootPrecission_z;
                                float Magic_shoot_R = ShootZone_z * ((0.3f + (0.7f / NewControlling.PrecissionShootTime) * T_Core.MyShip.PrecissionTime_RIGHT));
                                if (T_Core.MyShip.PrecissionTime_RIGHT > 0)
                                    NEW_UI_aditional.singletne.ReloadTimeR.text = Mathf.RoundToInt(Magic_shoot_R) + "%";
                                else
                                    NEW_UI_aditional.singletne.ReloadTimeR.text = string.Empty;
                                NEW_UI_aditional.singletne.ReloadTimeR_img.fillAmount = 0.5f;
                            }
                        }
                        else
                        {
                            if (tB > 1)
                                NEW_UI_aditional.singletne.ReloadTimeR.text = tB.ToString("0") + " " + H_Localization.GetTextLang("sec", string.Empty);
                            else
                                NEW_UI_aditional.singletne.ReloadTimeR.text = tB.ToString("0.0") + " " + H_Localization.GetTextLang("sec", string.Empty);
                            NEW_UI_aditional.singletne.ReloadTimeR_img.fillAmount = 0.5f - (1 / (ConfigPanel.__ReloadSpeed / (0.1f + ConfigPanel.Efective_Case * 0.9f)) * tB * 0.5f);
                        }

                        if (cinematic_culldown > 0)
                            cinematic_culldown -= Time.deltaTime;
                        
                        // During the first 1.05 seconds of a shot (cinematic at 1.95 or more with
                        // CinematicSeconds 3), camera follow rotation is off. After that it is on
                        // when a follow object exists, and the rakurs ends when the timer reaches
                        // 0.
                        if (cinematic > 0)
                        {
                            cinematic -= Time.deltaTime;
                            if(cinematic >= CinematicSeconds - 1.05f)
                                H_camera.CurCamera.Rot_As_Fallow_Active = false;
                            
                            if (cinematic < CinematicSeconds - 1.05f)
                                H_camera.CurCamera.Rot_As_Fallow_Active = H_camera.CurCamera.Rot_As_Fallow_object != null;
                            
                            if(cinematic <= 0)
                                Auto_camera.OffRakurs();
                        }

                        // Half-second tick: nearby-enemy references, HP bars, far AI ship removal,
                        // and the boarding check below, which runs in the same frame.
                        timer05 += Time.deltaTime;
                        if (timer05 > 0.5f)
                        {
                            timer05 = 0;

                            T_Core.MyShip.FindNearesShip(true, 400, false, true);
                            EnemyInAGR = T_Core.MyShip.NearestEnemyShip; 
                            
                            if (EnemyInAGR != null)
                            {
                                if (NEW_UI_aditional.singletne.UI_Journal.activeSelf)
                                    Journal.singletone.Close_Journal();

                                // HP bars refresh only while an enemy is within 400.
                                for (int i = 0; i < CamAlignHP.Length; i++)
                                {
                                    if(CamShipLink[i] != null)
                                    {
                                        CamAlignHP[i].fillAmount =
                                            (float)CamShipLink[i].case_HP.Get() / (float)CamShipLink[i].Max_HP_case.Get();
                                    }
                                }
                            }

                            T_Core.MyShip.FindNearesShip(false, 1800, false, true);
                            NewControlling.EnemyInVISION = T_Core.MyShip.NearestEnemyShip;

                            // This search leaves MyShip.NearestEnemyShip set for the boarding
                            // check below.
                            T_Core.MyShip.FindNearesShip(false, 400, false, true);

                            if (!TUT.TUT_enabled)
                            {
                                // Outside the tutorial, an AI ship from FindFarShip(1900) is
                                // destroyed unless some map ship, converted with SCALE_COORD and
                                // OFFSET, lies within 1800 of it.
                                GameObject go = T_Core.MyShip.FindFarShip(1900);
                                if (go != null)
                                    if (go.GetComponent<Ship>().is_AI == true)
                                    {
                                        bool nearMapShip = false;

                                        for (int i = 0; i < Ship.MapShipsArray.Length; i++)
                                        {
                                            if (H_math.FindDistance2D_opt(new Vector2(
                                                                   (Ship.MapShipsArray[i].transform.position.x) * NewGlobalMap.SCALE_COORD - NewGlobalMap.OFFSET.x,
                                                                    (Ship.MapShipsArray[i].transform.position.z) * NewGlobalMap.SCALE_COORD - NewGlobalMap.OFFSET.z),
                                                                new Vector2(go.transform.position.x, go.transform.position.z)) < 1800)
                                                nearMapShip = true;
                                        }

                                        if (!nearMapShip)
                                            Destroy(go);
                                    }
                            }

                        }

                        #region exception
                        // timer05 equals 0 only in the frame of the half-second reset, so boarding
                        // contact is checked twice a second.
                        if (timer05 == 0 && T_Core.MyShip.UnderAbordage == null)
                        {
                            
                            float dist_boarding_L = 10000, dist_boarding_R = 10000;
                            if (T_Core.MyShip.NearestEnemyShip != null && T_Core.MyShip.DEFEATED == false
                                && T_Core.MyShip.NearestEnemyShip.DEFEATED == false && T_Core.MyShip.NearestEnemyShip.UnderAbordage == null)
                            {
                                // While the player's boarding areas are active, the distances run
                                // from each area to the enemy. If the enemy's areas are also
                                // active, the second block below replaces them with distances from
                                // the enemy's areas to the player.
                                if (T_Core.MyShip.BoardingArea1.activeSelf || T_Core.MyShip.BoardingArea2.activeSelf)
                                {
                                    dist_boarding_L = (T_Core.MyShip.NearestEnemyShip.transform.position - T_Core.MyShip.BoardingArea1.transform.position).sqrMagnitude;
                                    dist_boarding_R = (T_Core.MyShip.NearestEnemyShip.transform.position - T_Core.MyShip.BoardingArea2.transform.position).sqrMagnitude;
                                }
                            }
                            if (T_Core.MyShip.NearestEnemyShip != null && T_Core.MyShip.team_HP.Get() > 0
                                && T_Core.MyShip.NearestEnemyShip.DEFEATED == false && T_Core.MyShip.NearestEnemyShip.UnderAbordage == null)
                            {
                                if (T_Core.MyShip.NearestEnemyShip.BoardingArea1.activeSelf || T_Core.MyShip.NearestEnemyShip.BoardingArea2.activeSelf)
                                {
                                    dist_boarding_L = (T_Core.MyShip.NearestEnemyShip.BoardingArea1.transform.position - T_Core.MyShip.transform.position).sqrMagnitude;
                                    dist_boarding_R = (T_Core.MyShip.NearestEnemyShip.BoardingArea2.transform.position - T_Core.MyShip.transform.position).sqrMagnitude;
                                }
                            }
                            // Squared distances below 0.3 (about 0.55 units) start boarding. First
                            // person is left, the two ships link to each other, and aim lines and
                            // boarding areas are hidden on both ships.
                            if (dist_boarding_L < 0.3f || dist_boarding_R < 0.3f)
                            {
                                if (Auto_camera.FirstPerson)
                                    H_camera.CurCamera.Exit_firstPerson();

                                T_Core.MyShip.UnderAbordage = T_Core.MyShip.NearestEnemyShip;
                                T_Core.MyShip.NearestEnemyShip.UnderAbordage = T_Core.MyShip;


                                T_Core.MyShip.UnderAbordage.lastHitedBy = T_Core.MyShip;

                                T_Core.MyShip.Telegraph_LEFT.SetVisible(false);
                                T_Core.MyShip.Telegraph_RIGHT.SetVisible(false);

                                T_Core.MyShip.UnderAbordage.Telegraph_LEFT.SetVisible(false);
                                T_Core.MyShip.UnderAbordage.Telegraph_RIGHT.SetVisible(false);

                                T_Core.MyShip.BoardingArea1.SetActive(false);
                                T_Core.MyShip.BoardingArea2.SetActive(false);
                                T_Core.MyShip.UnderAbordage.BoardingArea1.SetActive(false);
                                T_Core.MyShip.UnderAbordage.BoardingArea2.SetActive(false);

                                T_Core.MyShip.SetShipView(2);
                                T_Core.MyShip.UnderAbordage.SetShipView(2);
                            }

                            if (NEW_UI_aditional.singletne.UI_fight_pickup.activeSelf)
                            {
                                T_Core.MyShip.Telegraph_LEFT.SetVisible(false);
                                T_Core.MyShip.Telegraph_RIGHT.SetVisible(false);
                            }
                        }
                        #endregion
                    }


        // The timer is reset to exactly 0.5 when it drops below 0, so the equality test below is
        // true in one frame per half second.
        OncePerHalSec -= Time.deltaTime;
        if (OncePerHalSec < 0)
            OncePerHalSec = 0.5f;
        if (Events.init_count != -1)
            if (OncePerHalSec == 0.5f)
            {
                // One queued event ship spawns per half second, from init_count down to 0. Each
                // spawned ship is tagged with the event that created it.
                T_Core.MySelf.InitShipAsPlayer(Events.Singletone.init_param[Events.init_count], 0, Events.Singletone.init_frac[Events.init_count], Events.Singletone.init_coord[Events.init_count].x, Events.Singletone.init_coord[Events.init_count].y,
                     Events.Singletone.init_angle[Events.init_count], false, true, 0.7f, Events.Singletone.init_as_quest[Events.init_count],
                     Events.Singletone.init_as_questChangeTeam[Events.init_count], Events.Singletone.init_loot[Events.init_count]);

                T_Core.LastSpounedShip.InitedFromHere = Events.Singletone.initEventThis;

                Events.init_count--;
            }

        #region _mapgame
        // Map tracking runs whenever the map is hidden, even when the gameplay checks above
        // failed.
        if (NewGlobalMap.MapShowed == false)
        {
            // World position plus OFFSET, divided by SCALE_COORD, gives map coordinates, which are
            // turned into grid cells. A cell change calls OpenWorld(false, true).
            int m_x = NewGlobalMap.WrldToGridX((T_Core.MyShip.transform.position.x + NewGlobalMap.OFFSET.x) / NewGlobalMap.SCALE_COORD);
			int m_y = NewGlobalMap.WrldToGridY((T_Core.MyShip.transform.position.z + NewGlobalMap.OFFSET.z) / NewGlobalMap.SCALE_COORD);

            if (PrevOWcrdX == -7777)
                PrevOWcrdX = m_x;
            if (PrevOWcrdY == -7777)
                PrevOWcrdY = m_y;

            if (PrevOWcrdX != m_x || PrevOWcrdY != m_y)
            {
                PrevOWcrdX = m_x;
                PrevOWcrdY = m_y;
                NewGlobalMap.singletone.OpenWorld(false, true);
            }

            // The day advances by 0.027 per second in main gameplay. The second argument tells
            // DayProcAdd whether no ship is in vision.
            if(H_Core.Main_Gameplay)
                NewGlobalMap.DayProcAdd(0.027f * Time.deltaTime, EnemyInVISION == null);

            // The counter wraps to 0 once it reaches Length - 1, and it is increased before each
            // write, so waypoints 1 to Length - 1 are reused in a cycle. With 5 waypoints, writes
            // go to 1, 2, 3, 4, 1, and so on.
            if (NewGlobalMap.WriteFromOpenWorld >= NewGlobalMap.singletone.WayPoints.Length - 1)
                NewGlobalMap.WriteFromOpenWorld = 0;

            if (NewGlobalMap.WriteFromOpenWorld < NewGlobalMap.singletone.WayPoints.Length - 1)
            {
                // A new waypoint is laid once the ship has moved more than about 9.75 units
                // (squared 95) from the last one. The map ship marker is placed at the same map
                // position.
                if ((T_Core.MyShip.transform.position - NewGlobalMap.OpenWrldLastCrd).sqrMagnitude > 95)
                {
                    NewGlobalMap.WriteFromOpenWorld++;
                    Vector3 posit = (new Vector3(
						(T_Core.MyShip.transform.position.x + NewGlobalMap.OFFSET.x) / NewGlobalMap.SCALE_COORD,
						0,
						(T_Core.MyShip.transform.position.z + NewGlobalMap.OFFSET.z) / NewGlobalMap.SCALE_COORD));
					
                    NewGlobalMap.singletone.ShipPoint.position = posit;
					NewGlobalMap.singletone.ShipPointVirtual = posit;
					
                    NewGlobalMap.singletone.WayPoints[NewGlobalMap.WriteFromOpenWorld].gameObject.SetActive(true);
                    NewGlobalMap.singletone.WayPoints[NewGlobalMap.WriteFromOpenWorld].sprite
						= NewGlobalMap.singletone.PassedPointWay;

                    NewGlobalMap.singletone.WayPoints[NewGlobalMap.WriteFromOpenWorld].transform.localRotation
                        = Quaternion.Euler(0, 0, -T_Core.MyShip.Ship_RotationCurr360 + 90);

                    NewGlobalMap.singletone.WayPoints[NewGlobalMap.WriteFromOpenWorld].transform.position
                        = new Vector3((T_Core.MyShip.transform.position.x + NewGlobalMap.OFFSET.x) / NewGlobalMap.SCALE_COORD,
                        0, (T_Core.MyShip.transform.position.z + NewGlobalMap.OFFSET.z) / NewGlobalMap.SCALE_COORD);
                    // Each waypoint adds one to the journal's distance counter.
                    Journal.Stat_Distance_Passed += 1;
                    // Only active fog layers are updated, with the ship's map position.
                    for (int i = 0; i < NewGlobalMap.FogOfWar_mh.Length; i++)
                    {
                        if (NewGlobalMap.FogOfWar[i].gameObject.activeSelf)
                        {
                            NewGlobalMap.FogOfWar_mh[i].ManualUpdate((T_Core.MyShip.transform.position + NewGlobalMap.OFFSET) / NewGlobalMap.SCALE_COORD);
                        }
                    }

                    // The last waypoint position is stored in world units, since the distance test
                    // above uses world positions.
                    NewGlobalMap.OpenWrldLastCrd = T_Core.MyShip.transform.position;
                }
            }
        }
        #endregion

    }
}
