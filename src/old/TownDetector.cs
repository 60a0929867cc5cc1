using UnityEngine;

public class TownDetector : LocationDetector
{
    public static int EnterCount = 0;

    public NewEvent eventLink;
    public int eventLinkEXE;

    protected override void Enter()
    {
        EnterCount++;
        SCR town = eventLink.SCR[eventLinkEXE];
        Events.InTown = true;
        Events.Town_Event = eventLink;
        Events.InTown_SAVEINDEX = eventLink.SaveIndex;
        Events.InTownFortFraction = town.param_int[1];
        Events.InTown_sale_list = town.param_tovar;
        Events.InTown_serv_repair = true;
        Events.InTown_serv_reconfig = true;
        Events.InTown_serv_storage = true;
        Events.InTown_serv_market = true;
        Events.InTown_serv_tabern = true;
        Events.InTown_serv_OFFER = 1;

        // точка возрождения - последний порт
        AdvCnfg.Respoun_X = town.visualComponent.transform.position.x;
        AdvCnfg.Respoun_Y = town.visualComponent.transform.position.z;
        AdvCnfg.Respoun_Map = NewGlobalMap.CurrentMapNumber;
        AdvCnfg.LastVisitedTown = eventLink.ID;
        AdvCnfg.RequirePortEnter = false;

        // отметка о посещении: журнал показывает товары посещённых городов
        if (ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.I_was_Here._SysIndex, eventLink.SaveIndex) == 0)
            ConfigPanel.AddTovarUNIVERSAL(TowarListLoad.I_was_Here._SysIndex, 1, eventLink.SaveIndex);

        Events.Singletone.NEW_DisablingEnablingEventsPoint(null, false, false);

        // обучение в городе: команда - после первого города, пока не пройдено её улучшение; рынок - после журнала
        TUT.TUT_team_enabled = TUT.TUT_town_go && !TUT.TUT_team_upgrade;
        TUT.TUT_market_enabled = TUT.TUT_journal && !TUT.TUT_market;
        if (TUT.TUT_team_enabled || TUT.TUT_market_enabled) StartTutorial();
    }

    protected override void Leave()
    {
        Events.InTown = false;
        Events.Town_Event = null;
        Events.InTown_SAVEINDEX = -1;
        Events.InTown_sale_list = null;
        Events.InTown_serv_repair = false;
        Events.InTown_serv_reconfig = false;
        Events.InTown_serv_storage = false;
        Events.InTown_serv_market = false;
        Events.InTown_serv_tabern = false;
        Events.InTown_serv_OFFER = 1;
        ConfigPanel.Singleton.Twn_Btn_MAIL.SetActive(false);
        ConfigPanel.Singleton.Twn_Btn_MAIL_TownVisit.SetActive(false);

        // город снова ждёт на карте
        eventLink.Answer_FORVARD = false;
        eventLink.EXE.Set(eventLinkEXE);
        eventLink.debug_EXE = eventLinkEXE;
        Events.Singletone.NEW_DisablingEnablingEventsPoint(eventLink, false, false);

        // урок команды кончается с уходом из города, с тем, что игрок успел
        if (TUT.TUT_team_enabled)
        {
            TUT.TUT_team_enabled = false;
            H_InterfacePresetup.singletone.NewTutorial.SetActive(false);
        }

        // обучение плаванию - когда корабль после урока команды уходит из города в море
        TUT.TUT_swimming_enabled = TUT.TUT_team_main && !TUT.TUT_swimming && !NewGlobalMap.MapShowed;
        if (TUT.TUT_swimming_enabled) StartTutorial();
    }

    // как карта начинает свои обучения
    static void StartTutorial()
    {
        TUT.proc = 1000;
        TUT.step = 0;
        H_InterfacePresetup.singletone.NewTutorial.SetActive(true);
    }
}
