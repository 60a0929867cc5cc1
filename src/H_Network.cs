/*
 * Sends game events to other players as Photon RPCs through the PhotonView on the instance that
 * Awake stores in singletone. Every sender calls Send, which does nothing outside a room, so
 * callers need no connection check.
 */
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
	
	// другим игрокам - только из комнаты
	static void Send(string method, params object[] args)
	{
		// Others excludes the sender, so the local side must apply its own change; the method
		// string must match an RPC name on receivers, and singletone must already be set.
		if (PhotonNetwork.inRoom) { singletone.GetComponent<PhotonView>().RPC(method, PhotonTargets.Others, args); }
	}
	
	public static void SendRain()
	{
		Send("GetRain", Events.RAIN, Events.WIND);
	}
	
	public void ShpFrmClnt(int UniqueID, int case_HP, int team_HP)
	{
		Send("GetShpFrmClnt", UniqueID, case_HP, team_HP);
	}
	
	public void ABrd_FLY_call()
	{
		Send("GetABrd_FLY");
	}
	
	public void ABrd_POIS_call()
	{
		Send("GetABrd_POIS");
	}
	
	public void GainXP_call(int XP)
	{
		Send("GetGainXP", XP);
	}
	
	public void ArtefCaller(int UniqueID, int SlotActivation, float power, int net_O, int net_M, int net_F)
	{
		Send("GetArtef", UniqueID, SlotActivation, power, net_O, net_M, net_F);
	}
}
