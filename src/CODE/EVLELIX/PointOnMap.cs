/*
 * Drives one clickable point on the global map. FixedUpdate enables its collider and click
 * highlight only while the ship is within 0.1 of mypos. Enter, wired to the H_UI_button once by
 * Init, acts on the event command at MyCMDindex when no window, menu, pause or tutorial step
 * blocks it. Town points take manual control of the overlapping fog-of-war tiles while enabled and
 * release them when disabled.
 */
using System.Collections;
using UnityEngine;

public class PointOnMap : BaseMonoBehaviour
{
    public bool Inited = false;
    public int MyCMDindex = -1;

    public NewEvent MyEvent;
    /// <summary>
    /// MyEvent and MyCMDindex must be set before the object is enabled, because OnEnable reads
    /// this. Command 34 marks a town.
    /// </summary>
    public bool IsTown { get { return MyEvent && MyEvent.SCR[MyCMDindex].cmd == 34; } }

    public GameObject ClickHighlight;
    public GameObject MapHighlight;
    public Collider MyCollision;

    public static bool ClickedTown = false;

    public Vector2 mypos;
    private SpriteRenderer spriteRenderer;
    private MapHider[] nearFogsOfWar;

    protected void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    void Start()
    {
        Init();
    }

    public void Init()
    {
        // The guard lets Start and any earlier external call wire the button only once.
        if (!Inited)
        {
            Inited = true;
            GetComponent<H_UI_button>().DelegateAction = Enter;
        }
    }

    public void Enter()
    {
        // ClickHighlight doubles as the proximity gate, since FixedUpdate turns it on only within
        // 0.1 of the ship, except while the journal tutorial runs.
        if (ClickHighlight.activeSelf)
            if (!TUT.TUT_enabled || (TUT.TUT_enabled && (TUT.proc == 45 || TUT.proc == 73)))
                if (!M_Event_ResultWin.singletone.MySelf.activeSelf)
                    if (!H_Message.singletone.MsgWin.activeSelf)
                        if (!H_Menu.singletone.Menu.activeSelf)
                            if (!H_Core.Pause)
                            {
                                int cmd = MyEvent.SCR[MyCMDindex].cmd;
                                // Only commands 77, 78, 34 and 321 react to a click; any other
                                // command is ignored.
                                if (cmd == 77 || cmd == 78 || cmd == 34 || cmd == 321)
                                {
                                    if (cmd == 34 | cmd == 321)
                                    {
                                        // Town and 321 points answer the event forward and clear
                                        // high water on the PC singleton, and on the mobile
                                        // singleton if present. They also set WaterChanger to 0.9.
                                        MyEvent.Answer_FORVARD = true;
                                        Events.HighWATER = false;
                                        T_Core.MySelf.SingletonePC.SetHighWater(false);
                                        if (T_Core.MySelf.SingletoneMobile != null) T_Core.MySelf.SingletoneMobile.SetHighWater(false);

                                        Events.HighWATER = false;
                                        Events.TargHightWATER = false;
                                        Events.WaterChanger = 0.9f;
                                    }
                                    if (cmd == 34)
                                    {
                                        // A static flag for other code to read; nothing in this
                                        // class clears it.
                                        ClickedTown = true;
                                    }

                                    bool SkipClickEnded = false;
                                    // For command 77, if fight bars are counted, zero the count
                                    // and retire all three slots: button disabled, auto marker
                                    // hidden, appear target -145. Then call Ship_Map_TimeGoStop
                                    // with a callback that updates this event's points.
                                    if (cmd == 77)
                                    {
                                        // empty skipping..
                                        if (Events.FightBAR_cnt != 0)
                                        {
                                            Events.FightBAR_cnt = 0;
                                            // disable det shery..
                                            Events.Singletone.FightBAR_icon[0].GetComponent<UnityEngine.UI.Button>().interactable = false;
                                            Events.Singletone.FightBAR_auto[0].SetActive(false);
                                            Events.Singletone.FightBAR_appearTARG[0] = -145;

                                            Events.Singletone.FightBAR_icon[1].GetComponent<UnityEngine.UI.Button>().interactable = false;
                                            Events.Singletone.FightBAR_auto[1].SetActive(false);
                                            Events.Singletone.FightBAR_appearTARG[1] = -145;

                                            Events.Singletone.FightBAR_icon[2].GetComponent<UnityEngine.UI.Button>().interactable = false;
                                            Events.Singletone.FightBAR_auto[2].SetActive(false);
                                            Events.Singletone.FightBAR_appearTARG[2] = -145;
                                        }

                                        NEW_UI_aditional.singletne.Ship_Map_TimeGoStop(() =>
                                        {
                                            Events.Singletone.NEW_DisablingEnablingEventsPoint(MyEvent);
                                        });
                                    }
                                    else
                                    {
                                        // Non-town commands first look for the first active fight
                                        // bar whose skip marker is not the ally colour, and
                                        // trigger only that one.
                                        if (cmd != 34)
                                            for (int i = 0; i < 3; i++)
                                                if (Events.Singletone.FightBAR[i].activeSelf)
                                                    if (Events.Singletone.FightBAR_skip1[i].color != Events.Singletone.skipAllay1)
                                                    {
                                                        SkipClickEnded = true;
                                                        Events.Singletone.FightBarAct(i);
                                                        break;
                                                    }

                                        // The bars are reset and the time call made unless a bar
                                        // was just triggered while the count is non-zero. For
                                        // example, cmd 78 with FightBAR_cnt 2 and bar 1 triggered
                                        // skips both.
                                        if (Events.FightBAR_cnt == 0 || SkipClickEnded == false)
                                        {
                                            Events.FightBAR_cnt = 0;
                                            // disable det shery..
                                            Events.Singletone.FightBAR_icon[0].GetComponent<UnityEngine.UI.Button>().interactable = false;
                                            Events.Singletone.FightBAR_auto[0].SetActive(false);
                                            Events.Singletone.FightBAR_appearTARG[0] = -145;

                                            Events.Singletone.FightBAR_icon[1].GetComponent<UnityEngine.UI.Button>().interactable = false;
                                            Events.Singletone.FightBAR_auto[1].SetActive(false);
                                            Events.Singletone.FightBAR_appearTARG[1] = -145;

                                            Events.Singletone.FightBAR_icon[2].GetComponent<UnityEngine.UI.Button>().interactable = false;
                                            Events.Singletone.FightBAR_auto[2].SetActive(false);
                                            Events.Singletone.FightBAR_appearTARG[2] = -145;

                                            if (cmd == 77)
                                            {
                                                NEW_UI_aditional.singletne.Ship_Map_TimeGoStop(() =>
                                                {
                                                    Events.Singletone.NEW_DisablingEnablingEventsPoint(MyEvent);
                                                });
                                            }
                                            else
                                                NEW_UI_aditional.singletne.Ship_Map_TimeGoStop(null);
                                        }
                                    }
                                }
                            }
    }

    void OnEnable()
    {
        ClickHighlight.SetActive(false);
        MapHighlight.SetActive(false);

        // Overlap is tested with world-space sprite bounds, using the renderer cached in Awake,
        // which runs before OnEnable.
        if (IsTown)
        {
            // initializing array of nearest FOW
            nearFogsOfWar = System.Array.FindAll(NewGlobalMap.FogOfWar_mh, f => f.SpriteRenderer.bounds.Intersects(spriteRenderer.bounds));
            StartCoroutine(SetFogsOfWarAlpha());
        }
    }

    void OnDisable()
    {
        if (IsTown)
        {
            // Hands alpha control back to the fog tiles claimed on enable; Unity itself stops the
            // coroutine when the object deactivates.
            foreach (MapHider fogOfWar in nearFogsOfWar)
                fogOfWar.ManualSetAlpha = false;
        }
    }

    void FixedUpdate()
    {
        // Distance is measured on the map plane, taking the ship's x and z as the 2D point.
        float distance = H_math.FindDistance2D(new Vector2(NewGlobalMap.singletone.ShipPoint.position.x, NewGlobalMap.singletone.ShipPoint.position.z), mypos);

        MyCollision.enabled = distance < 0.1f;
        // While the journal tutorial runs, the highlight is left as it is, but the collider still
        // follows distance.
        if (!TUT.TUT_journal_enabled)
            ClickHighlight.SetActive(distance < 0.1f);
    }

    IEnumerator SetFogsOfWarAlpha()
    {
        // Claim manual alpha on every overlapping tile, then set their alpha from this point's
        // position each frame for as long as the object is active.
        foreach (MapHider fogOfWar in nearFogsOfWar)
            fogOfWar.ManualSetAlpha = true;

        while (gameObject.activeSelf)
        {
            foreach (MapHider fogOfWar in nearFogsOfWar)
                fogOfWar.SetAlphaByShip(transform.position);
            yield return null;
        }
    }
}
