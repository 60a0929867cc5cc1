/*
 * Keeps scene references to UI panels, texts and buttons for other code to reach through the
 * static singletne set in Awake, plus a few UI actions. Call_Journal shows the journal, stops the
 * current camera rendering, calls H_Menu's MM_ResumeOrPause(true) and refreshes the tasks.
 * Ship_Map_TimeGoStop closes the map when its target is showing and otherwise runs the callback at
 * once.
 */
using UnityEngine;
using UnityEngine.UI;

public class NEW_UI_aditional : MonoBehaviour
{
	public static NEW_UI_aditional singletne;
	
	public GameObject UI_map;
	public GameObject UI_SwitchToMap;
	public GameObject UI_InfoBar;
	public GameObject UI_Journal;
	public GameObject UI_journBtn;
	public GameObject UI_base_down;
	public GameObject UI_base_MENU_HELP;
	public GameObject UI_fight;
	public GameObject UI_fight_pickup;
	public GameObject UI_fight_victory_speedUP;
	public GameObject UI_evnt_revard;
	public GameObject UI_faction_change_mobile;
	public GameObject UI_monetization_bougth;
	
	public GameObject UI_conf;
	public GameObject UI_conf_equip;
	public GameObject UI_conf_artef;
	public GameObject UI_conf_skill;
	public GameObject UI_conf_team;
	
	public GameObject UI_slot_details;
	public GameObject UI_slot_details_BG;
	public GameObject UI_slot_predlog;
	
	public GameObject FF_PANEL;
	public GameObject FF_Progressbar;
	public GameObject FF_BuyPremium;
	
	public GameObject Map_title;
	public Text Map_title_text;
	public Image Map_title_bg;
	
	public Text TopTitleMobile;
	
	public Text ReloadTimeL;
	public Text ReloadTimeR;
	public Image ReloadTimeL_img;
	public Image ReloadTimeR_img;
	
	public Button UI_user_main_ui_locker;
	public RateMeDialog UI_RateMeDialog;
	public PopupInfoViewMobile PopupInfoViewMobilePrefab;
	
	void Awake()
	{
		singletne = this;
	}
	
	public void SetTopTitleOnMobile(string title)
	{
		TopTitleMobile.text = title;
	}
	
	public void Call_Journal()
	{
		UI_Journal.SetActive(true);
		H_camera.CurCamera.GetComponent<Camera>().enabled = false;
		H_Menu.singletone.MM_ResumeOrPause(true);
		Journal.singletone.Task_refresh();
	}
	
	// закрыть карту и пустить время в море, потом - делегат
	public void Ship_Map_TimeGoStop(H_Core.H_delegate AfterMap)
	{
		if (NewGlobalMap.MapTargetShowed)
		{
			// The callback is handed to ShowMap instead of being run here; with the map hidden and
			// no callback, nothing happens.
			NewGlobalMap.singletone.ShowMap(false, AfterMap);
		}
		else if (AfterMap != null)
		{
			AfterMap();
		}
	}
	
	public void Ship_Map_TimeGoStop_nodelegat()
	{
		// Parameterless form of Ship_Map_TimeGoStop, with no follow-up callback.
		Ship_Map_TimeGoStop(null);
	}
}
