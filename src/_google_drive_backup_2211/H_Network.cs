using UnityEngine;
using UnityEngine.UI;

public class H_Network : MonoBehaviour
{
	public static H_Network singletone;
	
	// выбор игрока, хранится в настройках
	public static bool MUL_AUTOFIND;
	public static bool MUL_OPEN_GAME;
	public static bool MUL_ALL_ALLAY;
	public static int RegionSaved;
	
	public static int Reconnect_Probes = 0;
	public float ReconectrFrequencySec = 10f;
	
	public GameObject MAIN_button;
	public GameObject MAIN_button_region;
	public GameObject MAIN_List;
	public InputField NewChatInput;
	
	public Tornado torn1;
	public Tornado torn2;
	
	void Awake()
	{
		singletone = this;
	}
	
	public static void SendRain()
	{
		throw new System.NotImplementedException("Multiplayer and developer cheats");
	}
	
	public void ShpFrmClnt(int UniqueID, int case_HP, int team_HP)
	{
		throw new System.NotImplementedException("Multiplayer and developer cheats");
	}
	
	public void ABrd_FLY_call()
	{
		throw new System.NotImplementedException("Multiplayer and developer cheats");
	}
	
	public void ABrd_POIS_call()
	{
		throw new System.NotImplementedException("Multiplayer and developer cheats");
	}
	
	public void GainXP_call(int XP)
	{
		throw new System.NotImplementedException("Multiplayer and developer cheats");
	}
	
	public void ArtefCaller(int UniqueID, int SlotActivation, float power, int net_O, int net_M, int net_F)
	{
		throw new System.NotImplementedException("Multiplayer and developer cheats");
	}
}
