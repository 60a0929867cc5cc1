/*
 * Drives the global sea map and its link to the open world. One instance builds 512 fog tiles and
 * tracks the player's marker on the map plane. A tap or drag lays a track of waypoints, either
 * straight steps or a wave path over a 140 by 70 grid, and Update sails the marker along it while
 * advancing the clock. ShowMap switches between map and open world behind a black screen; on the
 * way back OFFSET is taken from the marker, the ship is put near the origin, and OpenWorld streams
 * grid tiles and event locations around it. DayProcAdd and NextDay apply hourly and daily rules
 * such as healing, artefact charge, event waits, team pay, the calendar and the deposit.
 */
using UnityEngine;
using UnityEngine.UI;

using System;
using System.Collections.Generic;

#pragma warning disable 0618

public class NewGlobalMap : MonoBehaviour
{
    /// <summary>
    /// Set when a tap, or a press close to the marker, accepts a target; while it is true Update
    /// keeps writing waypoints, and it falls back to false once the track is complete or the
    /// waypoint buffer is full.
    /// </summary>
    bool isShipSelected;
    /// <summary>
    /// Set when the marker heads for a waypoint whose grid cell is not open; it blocks movement
    /// until a frame where no drag is running and GainEnding holds, and then the track is cleared
    /// and the flag dropped.
    /// </summary>
    bool wasBreakWhileDrag;
    /// <summary>
    /// Chooses how waypoints are written: true steps from Drag_curr toward Drag_targ in 0.044
    /// increments, false copies the cells that FindWave stored in Drag_free, converted back to map
    /// coordinates.
    /// </summary>
    bool isManualPoint = true;

    /// <summary>
    /// Open-world units per map unit. A marker at map x = 0.5 stands for open-world x = 160 before
    /// OFFSET is applied, and dividing an open-world position by 320 gives back map units.
    /// </summary>
    public static float SCALE_COORD = 320;
    /// <summary>
    /// Set when the map closes to the marker position times SCALE_COORD, with y forced to 0, so the
    /// ship can be put near the origin; open-world position plus OFFSET, divided by SCALE_COORD,
    /// gives the map position again.
    /// </summary>
    public static Vector3 OFFSET = new Vector3(0, 0, 0);

    /// <summary>
    /// Raised by marker movement, by the first map opening and by the cheat teleport; on closing
    /// the map it decides whether OpenWorld is asked to reposition the player, and it is cleared
    /// afterwards.
    /// </summary>
    public static bool AnyMapMovement = false;

    public Transform QwestList;
    public Transform QwestListShadow;
    public Vector3 offset1;
    public Vector3 offset2;
    public Text QwestListText;

    /// <summary>
    /// Tile caches and cross-class flags that other classes read and write directly; the grid
    /// arrays below are all sized 140 by 70 and indexed [x, y].
    /// </summary>
    public static int WriteFromOpenWorld = 0;
    public static Vector3 OpenWrldLastCrd;

    /// <summary>
    /// One renderer per fog tile, filled by Awake row by row with 32 tiles per row and 16 rows, so
    /// index = row * 32 + column, the same index used for AllMapSliced.
    /// </summary>
    public static SpriteRenderer[] FogOfWar = new SpriteRenderer[512];
    public static MapHider[] FogOfWar_mh = new MapHider[512];

    public CanvasGroup MainUIenablCheck;
    public GameObject[] MapSignatures;
    public GameObject MapHider;
    public Sprite[] AllMapSliced;
    public static int CurrentMapNumber = 0;
    /// <summary>
    /// Set in Awake; static members such as DayProcAdd, ClearMapTrack and the map-changing
    /// delegates reach the live instance through it.
    /// </summary>
    public static NewGlobalMap singletone;
    /// <summary>
    /// MapTargetShowed changes as soon as ShowMap starts a switch, while MapShowed changes only
    /// inside the black-screen delegate, so during the transition the two can differ.
    /// </summary>
    public static bool MapShowed = false;
    public static bool MapTargetShowed = false;

    /// <summary>
    /// While true and the map is shown, Update pans the camera to the marker, or halfway to the
    /// selection while a track is being sailed; a press outside the GUI clears it.
    /// </summary>
    public static bool FallowShip = false;
    /// <summary>
    /// Map point the camera pans to once, when ShowPoint is set while FallowShip is active; both
    /// flags are cleared on that frame and the z pan is offset by -0.045.
    /// </summary>
    public static Vector2 PointToShow;
    public static bool ShowPoint = false;

    // sounds
    public AudioClip MapSound;

    public Sprite[] FractionFlags;

    public Transform MySelection;

    public static bool DraggingFlag = false;

    /// <summary>
    /// Track buffer of 270 entries; x and z are map coordinates, and for straight-step points y
    /// holds the sprite rotation in degrees used for the matching WayPoints entry.
    /// </summary>
    private static Vector3[] MyWay = new Vector3[270];
    /// <summary>
    /// Number of waypoints written so far; SwimTo is the index the marker is heading for, so
    /// movement runs while SwimTo &lt; lastPointWrite, and ClearMapTrack resets both to 0.
    /// </summary>
    public static int lastPointWrite = 0;

    /// <summary>
    /// Grid cells returned by FindWave for a tapped target, read in order when isManualPoint is
    /// false.
    /// </summary>
    public Vector2[] Drag_free = new Vector2[0];
    public Vector2 Drag_curr;
    public Vector2 Drag_targ;

    /// <summary>
    /// Set once no more waypoints are written and no drag is in progress, which stops further
    /// writing; ClearMapTrack clears it.
    /// </summary>
    public static bool GainEnding = false;
    public static int SwimTo = 0;

    public Transform ShipPoint;
    /// <summary>
    /// Exact marker position used for movement, pathing and the camera; the visible ShipPoint is
    /// eased toward it every moving frame.
    /// </summary>
    public Vector3 ShipPointVirtual;
    public SpriteRenderer[] WayPoints;
    /// <summary>
    /// Cursor position of the last HintOnMap call; a new press only re-runs the hint when the list
    /// is hidden or the cursor moved away from this point.
    /// </summary>
    private Vector3 LastCursorVec3 = new Vector3(0, 100, 0);

    public Sprite NewPointWay;
    public Sprite PassedPointWay;

    public Text DateOutput;
    public Text Timer;

    /// <summary>
    /// Current hour of the day as a float, starting at 7; DayProcAdd rolls it over by 24 and calls
    /// NextDay each time it passes 24.
    /// </summary>
    public static float DayProc = 7f;
    /// <summary>
    /// Cleared at any hour change to hour 5 or earlier and set by the first auto-heal attempt after
    /// hour 5, so that attempt happens at most once per day.
    /// </summary>
    public static bool healToday = false;
    public static int_z Year;
    public static int_z Month;
    public static int_z Day;

    //base map random gen
    public static int[,] grid = new int[140, 70];
    /// <summary>
    /// grid holds the cell values tested by FindWave and Update, where 0 is open water for pathing;
    /// the pref arrays describe the tile to build in each cell, and prefGO keeps the instance
    /// OpenWorld created there.
    /// </summary>
    public static string[,] prefLocation = new string[140, 70];
    public static GameObject[,] prefGO = new GameObject[140, 70];
    public static int[,] prefIndex = new int[140, 70];
    public static int[,] prefRotate = new int[140, 70];
    public static bool[,] waterIndex = new bool[140, 70];
    public static float[,] prefScale = new float[140, 70];
    public static float[,] prefOffsetX = new float[140, 70];
    public static float[,] prefOffsetY = new float[140, 70];
    public static bool[,] prefCollider = new bool[140, 70];
    public static bool[,] prefQ_DOWN = new bool[140, 70];
    public static bool[,] prefQ_UP = new bool[140, 70];
    public static bool[,] prefQ_LEFT = new bool[140, 70];
    public static bool[,] prefQ_RGHT = new bool[140, 70];
    //links
    public GameObject CONT_33;
    /// <summary>
    /// Prefabs chosen by OpenWorld when prefIndex is 33, 44, 52, 63, 73 or 95; any other positive
    /// index builds nothing.
    /// </summary>
    public GameObject CONT_44;
    public GameObject CONT_52;
    public GameObject CONT_63;
    public GameObject CONT_73;
    public GameObject CONT_95;

    /// <summary>
    /// wasCameraZoom records that the zoom changed during the current press, and ZoomAwait is a 0.2
    /// second delay after a press; both keep a pinch or zoom from starting a drag.
    /// </summary>
    private bool wasCameraZoom = false;
    private float ZoomAwait = 0f;
    private float wasZoom_targ = 0f;

    float wasAlpha = -0.123f;
    /// <summary>
    /// Seconds the primary input has been held; a release under 0.15 seconds counts as a tap that
    /// sets a target.
    /// </summary>
    private float MoveCameraTime = 0f;

    /// <summary>
    /// True from a press that opened the quest hint until the release, so that press neither starts
    /// a drag nor writes waypoints.
    /// </summary>
    bool ShowedQwestListNow = false;

    /// <summary>
    /// Last wave map built by FindWave, kept after the call returns.
    /// </summary>
    private PFCell[,] cMap;

    private int LastFraction = -1;

    private bool FirstRun = true;

    /// <summary>
    /// Collects the PointOnMap components found on direct children of this object, in child order;
    /// children without one are skipped, and the list is rebuilt on every read.
    /// </summary>
    public List<PointOnMap> PointsOnMap
    {
        get
        {
            List<PointOnMap> points = new List<PointOnMap>();
            for (int i = 0; i < transform.childCount; i++)
            {
                PointOnMap point = transform.GetChild(i).GetComponent<PointOnMap>();
                if (point) points.Add(point);
            }
            return points;
        }
    }

    /// <summary>
    /// Maps a map x coordinate to a grid column: x = 0 gives 2.21 / 0.0318 = 69.5, rounded to 69;
    /// values beyond the map edges are clamped to 0 and 139.
    /// </summary>
    public static int WrldToGridX(float wrldX)
    {
        int gridX = Mathf.RoundToInt((wrldX + 2.21f) / 0.0318f);
        if (gridX < 0) gridX = 0;
        else if (gridX > 139) gridX = 139;
        return gridX;
    }

    /// <summary>
    /// Maps a map z coordinate to a grid row: z = 0 gives 1.07 / 0.031 = 34.5, rounded to 35, with
    /// clamping to 0 and 69.
    /// </summary>
    public static int WrldToGridY(float wrldY)
    {
        int gridY = Mathf.RoundToInt((wrldY + 1.07f) / 0.031f);
        if (gridY < 0) gridY = 0;
        else if (gridY > 69) gridY = 69;
        return gridY;
    }

    /// <summary>
    /// Inverse of WrldToGridX without rounding: column 69 gives 69 * 0.0318 - 2.21 = -0.0158, the
    /// centre of that cell.
    /// </summary>
    public static float GridToWrldX(float grid)
    {
        return grid * 0.0318f - 2.21f;
    }

    public static float GridToWrldY(float grid)
    {
        return grid * 0.031f - 1.07f;
    }

    /// <summary>
    /// Runs before the map is first shown; it stores the singleton and deactivates the object at
    /// once, so Update only runs while ShowMap keeps the map active.
    /// </summary>
    void Awake()
    {
        singletone = this;
        singletone.gameObject.SetActive(false);

        // FOG OF WAR INIT
        int ii = 0;
        for (int i = 0; i < 16; i++)
        {
            for (int j = 0; j < 32; j++)
            {
                GameObject MapGO = Instantiate(MapHider);
                MapGO.transform.parent = transform;



                // Columns are centred on 15.5 and rows on 7.5 with 0.1422222 spacing, so the tile
                // centres span x from -2.2044 to 2.2044 and z from 1.0667 to -1.0667, the same
                // bounds the cursor is clamped to; rows grow downward because of the minus sign.
                MapGO.transform.localPosition = new Vector3(((float)j - 15.5f) * 0.1422222f, -((float)i - 7.5f) * 0.1422222f, 0f);
                MapGO.transform.localRotation = Quaternion.Euler(0, 0, 0);
                FogOfWar[ii] = MapGO.GetComponent<SpriteRenderer>();
                FogOfWar[ii].sprite = AllMapSliced[ii];
                FogOfWar_mh[ii] = MapGO.GetComponent<MapHider>();
                ii++;
            }
        }
        // The template has been copied 512 times, so the scene instance used as template is
        // removed.
        Destroy(MapHider);
    }

    /// <summary>
    /// Removes every streamed grid tile and every loaded town, fort or micro location; destroyed
    /// objects compare equal to null, so a later OpenWorld call rebuilds what it needs.
    /// </summary>
    public void ClearOpenWorld()
    {
        for (int i = 0; i < 140; i++)
        {
            for (int j = 0; j < 70; j++)
            {
                if (prefGO[i, j] != null)
                {
                    DestroyImmediate(prefGO[i, j]);
                }
            }
        }
        foreach (NewEvent NE in Events.Singletone.NewEventsList)
        {
            if (NE.loadedLocation != null)
            {
                Destroy(NE.loadedLocation);
            }
            for (int i = 0; i < NE.SCR.Length; i++)
            {
                if (NE.SCR[i].microLocation != null)
                {
                    Destroy(NE.SCR[i].microLocation);
                }
            }
        }
    }

    /// <summary>
    /// True when any enabled event has a visual whose grid cell lies in the 5 by 5 square around
    /// (gridX, gridY) with its four corners left out; events without a visual are skipped.
    /// </summary>
    public bool isTown(int gridX, int gridY)
    {
        foreach (NewEvent NE in Events.Singletone.NewEventsList)
        {
            if (NE.ENABLE.Get() == 1)
            {
                if (NE.SCR[0].visualComponent != null)
                {
                    int X_P = WrldToGridX(NE.SCR[0].visualComponent.transform.position.x);
                    int Y_P = WrldToGridY(NE.SCR[0].visualComponent.transform.position.z);
                    if (X_P >= gridX - 2 && X_P <= gridX + 2 && Y_P >= gridY - 2 && Y_P <= gridY + 2)
                    {
                        // Excludes only the cells where both offsets are exactly 2, for example
                        // (gridX + 2, gridY - 2), which rounds the square off.
                        if (Mathf.Abs(Y_P - gridY) != 2 || Mathf.Abs(X_P - gridX) != 2)
                        {
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Streams the open world around the player: loads or unloads event locations near the marker,
    /// may move the ship to a town spawn, rebuilds grid tiles and micro locations around the ship,
    /// and can push the ship clear of obstacles. RepositionOfPlayer enables that last step and
    /// allowSpoun the town spawn.
    /// </summary>
    public void OpenWorld(bool RepositionOfPlayer = false, bool allowSpoun = true)
    {
        // Event streaming uses the map marker's cell, while tiles and units further down use a
        // cell taken from the ship's open-world position.
        int MyGridX = WrldToGridX(ShipPoint.position.x);
        int MyGridY = WrldToGridY(ShipPoint.position.z);

        // EVENT'S CLEANING/LOADING/INTIALIZING
        bool gotTown = false;
        bool movedTown = false;
        foreach (NewEvent NE in Events.Singletone.NewEventsList)
        {
            if (NE.ENABLE.Get() == 1)
            {
                // Only events placed on the current map take part; events on other maps keep
                // whatever location they already have loaded.
                if (NE.SCR[0].visualComponent != null && NE.SCR[0].param_int[0] == CurrentMapNumber)
                {
                    int X_P = WrldToGridX(NE.SCR[0].visualComponent.transform.position.x);
                    int Y_P = WrldToGridY(NE.SCR[0].visualComponent.transform.position.z);
                    // Locations load in a 9 by 9 square around the marker without its corners;
                    // events outside it fall through to the unload below.
                    if (X_P >= MyGridX - 4 && X_P <= MyGridX + 4 && Y_P >= MyGridY - 4 && Y_P <= MyGridY + 4)//Show
                    {
                        if (Mathf.Abs(Y_P - MyGridY) != 4 || Mathf.Abs(X_P - MyGridX) != 4)
                        {
                            // Load town/fort here
                            if (NE.SCR[0].param_strLOC != null)
                            {
                                bool CkClk = false;
                                // For command 34 the town's ClickHighlight state is passed to the
                                // loader, and any highlighted town marks that the player arrived
                                // by clicking a town.
                                if (NE.SCR[0].cmd == 34)
                                {
                                    CkClk = NE.SCR[0].visualComponent.GetComponent<PointOnMap>().ClickHighlight.activeSelf;
                                    if (movedTown == false) movedTown = CkClk;
                                }
                                if (NE.loadedLocation == null)
                                {
                                    // Sets the shared fraction value from the event before LOAD so
                                    // the loader can read it.
                                    Events.InTownFortFraction = NE.SCR[0].param_int[1];
                                    string locname = NE.SCR[0].param_strLOC;
                                    NE.loadedLocation = Location_Load.singletone.LOAD(locname,
                                                                            NE.SCR[0].visualComponent.transform.position,
                                                                            NE.SCR[0].param_flo[2],
                                                                            CkClk);
                                }
                            }
                            // Add detector if ENABLE && cmd == 34 or 321
                            if (NE.SCR[0].cmd == 34)
                            {
                                gotTown = true;
                                // Detectors are added only once per loaded location; a location
                                // that is already loaded keeps its existing detector and timer.
                                if (NE.loadedLocation.GetComponent<TownDetector>() == null)
                                {
                                    NE.loadedLocation.AddComponent<TownDetector>();
                                    TownDetector TD = NE.loadedLocation.GetComponent<TownDetector>();
                                    TD.timer = 100.0f;
                                    TD.eventLink = NE;
                                    TD.eventLinkEXE = 0;
                                }
                            }
                            if (NE.SCR[0].cmd == 321 && NE.loadedLocation.GetComponent<FortDetector>() == null)
                            {
                                NE.loadedLocation.AddComponent<FortDetector>();
                                FortDetector FD = NE.loadedLocation.GetComponent<FortDetector>();
                                FD.timer = 100.0f;
                                FD.Fraction = NE.SCR[0].param_int[1];
                            }
                            // Skips the unload below, which is reached only by events that lie
                            // outside the square.
                            continue;
                        }
                    }
                    if (NE.loadedLocation != null)
                    {
                        Destroy(NE.loadedLocation);
                    }
                }
            }
            else
            {
                if (NE.loadedLocation != null)
                {
                    Destroy(NE.loadedLocation);
                }
            }
        }
        // A spawn point is used only when a highlighted town was found, the map is still marked as
        // shown and allowSpoun is true; ShowMap calls OpenWorld before MapShowed is cleared, so
        // this happens on the way back from the map.
        if (movedTown == true && MapShowed == true && allowSpoun == true)
        {
            //SPOUN HERE
            int TSIndex = UnityEngine.Random.Range(0, 7);
            Debug.Log("SPOUN_WORK");
            // Random.Range with integer bounds excludes the upper one, so one of PlayerSpoun[0] to
            // PlayerSpoun[6] is picked.
            T_Core.MyShip.transform.position = Location_Load.singletone.PlayerSpoun[TSIndex].position;
            T_Core.MyShip.transform.rotation = Quaternion.Euler(0, Location_Load.singletone.PlayerSpoun[TSIndex].rotation.eulerAngles.y, 0);
            // Every camera yaw value is set to the spawn yaw minus 120 so the view starts aligned
            // without swinging round.
            Auto_camera.TargRot = Auto_camera.CurRot = Auto_camera.singletone.Rot_wasZ = H_camera.CurCamera.Rot_Z = H_camera.CurCamera.Targ_Rot_Z = Location_Load.singletone.PlayerSpoun[TSIndex].rotation.eulerAngles.y - 120;
            // When a town was among the loaded events the ship starts stopped and on layer 11;
            // otherwise it keeps sailing with speed 0.6 toward a target of 1.
            if (gotTown)
            {
                NewControlling.singletone.Set_spd_Icon(0);
                T_Core.MyShip.Ship_CurrentSpeed = 0;
                T_Core.MyShip.Ship_TargetSpeed = 0;
                T_Core.MyShip.gameObject.layer = 11;
                Debug.Log("LAYER 11 for players ship SETTED!");
            }
            else
            {
                NewControlling.singletone.Set_spd_Icon(100);
                T_Core.MyShip.Ship_CurrentSpeed = 0.6f;
                T_Core.MyShip.Ship_TargetSpeed = 1f;
            }
        }
        // REPOSITION PLAYER'S SHIP FROM OW
        MyGridX = WrldToGridX((T_Core.MyShip.transform.position.x + OFFSET.x) / NewGlobalMap.SCALE_COORD);
        MyGridY = WrldToGridY((T_Core.MyShip.transform.position.z + OFFSET.z) / NewGlobalMap.SCALE_COORD);
        // Grid cell recomputed just above from the ship's open-world position plus OFFSET, scaled
        // down by SCALE_COORD; tiles outside the 7 by 7 square around it are destroyed at once.
        for (int i = 0; i < 140; i++)
        {
            for (int j = 0; j < 70; j++)
            {
                if (i < MyGridX - 3 || i > MyGridX + 3 || j < MyGridY - 3 || j > MyGridY + 3)
                {
                    if (prefGO[i, j] != null)
                    {
                        DestroyImmediate(prefGO[i, j]);
                    }
                }
            }
        }
        // Builds missing tiles in the 7 by 7 square around the ship, leaving out the four corners;
        // indices outside the 140 by 70 grid are skipped.
        for (int i = MyGridX - 3; i <= MyGridX + 3; i++)
        {
            if (i < 0 || i >= 140) continue;
            for (int j = MyGridY - 3; j <= MyGridY + 3; j++)
            {
                if (j < 0 || j >= 70) continue;
                if (Mathf.Abs(i - MyGridX) != 3 || Mathf.Abs(j - MyGridY) != 3)//Show
                {
                    // A positive prefIndex builds one of the CONT prefabs at the stored offset
                    // minus OFFSET, and a location name longer than one character loads that
                    // location at the cell centre instead.
                    if (prefIndex[i, j] > 0 && prefGO[i, j] == null)
                    {
                        // MAKE PREP
                        if (prefIndex[i, j] == 33) prefGO[i, j] = Instantiate(CONT_33, new Vector3(prefOffsetX[i, j] - OFFSET.x, 0f, prefOffsetY[i, j] - OFFSET.z), Quaternion.Euler(0, prefRotate[i, j], 0));
                        else if (prefIndex[i, j] == 44) prefGO[i, j] = Instantiate(CONT_44, new Vector3(prefOffsetX[i, j] - OFFSET.x, 0f, prefOffsetY[i, j] - OFFSET.z), Quaternion.Euler(0, prefRotate[i, j], 0));
                        else if (prefIndex[i, j] == 52) prefGO[i, j] = Instantiate(CONT_52, new Vector3(prefOffsetX[i, j] - OFFSET.x, 0f, prefOffsetY[i, j] - OFFSET.z), Quaternion.Euler(0, prefRotate[i, j], 0));
                        else if (prefIndex[i, j] == 63) prefGO[i, j] = Instantiate(CONT_63, new Vector3(prefOffsetX[i, j] - OFFSET.x, 0f, prefOffsetY[i, j] - OFFSET.z), Quaternion.Euler(0, prefRotate[i, j], 0));
                        else if (prefIndex[i, j] == 73) prefGO[i, j] = Instantiate(CONT_73, new Vector3(prefOffsetX[i, j] - OFFSET.x, 0f, prefOffsetY[i, j] - OFFSET.z), Quaternion.Euler(0, prefRotate[i, j], 0));
                        else if (prefIndex[i, j] == 95) prefGO[i, j] = Instantiate(CONT_95, new Vector3(prefOffsetX[i, j] - OFFSET.x, 0f, prefOffsetY[i, j] - OFFSET.z), Quaternion.Euler(0, prefRotate[i, j], 0));
                        // Children 0 to 3 belong to the UP, LEFT, DOWN and RIGHT flags; each false
                        // flag removes its child, and a false prefCollider removes the collider
                        // before the stored scale is applied.
                        if (prefQ_RGHT[i, j] == false) Destroy(prefGO[i, j].transform.GetChild(3).gameObject);
                        if (prefQ_DOWN[i, j] == false) Destroy(prefGO[i, j].transform.GetChild(2).gameObject);
                        if (prefQ_LEFT[i, j] == false) Destroy(prefGO[i, j].transform.GetChild(1).gameObject);
                        if (prefQ_UP[i, j] == false) Destroy(prefGO[i, j].transform.GetChild(0).gameObject);
                        if (prefCollider[i, j] == false) Destroy(prefGO[i, j].GetComponent<Collider>());
                        prefGO[i, j].transform.localScale *= prefScale[i, j];
                    }
                    else if (prefLocation[i, j].Length > 1 && prefGO[i, j] == null)
                    {
                        // Location tiles are placed at the cell centre from GridToWrldX and
                        // GridToWrldY, without OFFSET.
                        prefGO[i, j] = Location_Load.singletone.LOAD(prefLocation[i, j], new Vector3(GridToWrldX(i), 0f, GridToWrldY(j)), prefRotate[i, j], false, false);
                    }
                }
            }
        }
        //UNITS HERE
        foreach (NewEvent NE in Events.Singletone.NewEventsList)
        {
            for (int i = 0; i < NE.SCR.Length; i++)
            {
                // Every script step with command 78 on the current map is checked, not only the
                // first step of each event.
                if (NE.SCR[i].cmd == 78 && NE.SCR[i].param_int[0] == CurrentMapNumber)
                {
                    {
                        //BattleShip unit
                        int X_P = WrldToGridX(NE.SCR[i].param_flo[0] / NewGlobalMap.SCALE_COORD);
                        int Y_P = WrldToGridY(NE.SCR[i].param_flo[1] / NewGlobalMap.SCALE_COORD);
                        // Unit coordinates are stored in open-world units and divided by
                        // SCALE_COORD for the grid test; the 9 by 9 square without corners matches
                        // the event rule above.
                        if (X_P >= MyGridX - 4 && X_P <= MyGridX + 4 && Y_P >= MyGridY - 4 && Y_P <= MyGridY + 4)//Show
                        {
                            if (Mathf.Abs(Y_P - MyGridY) != 4 || Mathf.Abs(X_P - MyGridX) != 4)
                            {
                                if (NE.SCR[i].microLocation == null)
                                {
                                    string locname = NE.SCR[i].param_str[0];
                                    Vector3 tmpVect3 = new Vector3(NE.SCR[i].param_flo[0] / NewGlobalMap.SCALE_COORD, 0, NE.SCR[i].param_flo[1] / NewGlobalMap.SCALE_COORD);
                                    // The new micro location gets a MicroEvent that points back at
                                    // its event and the step index i.
                                    NE.SCR[i].microLocation = Location_Load.singletone.LOAD(locname, tmpVect3, NE.SCR[i].param_flo[2], false, true);
                                    NE.SCR[i].microLocation.AddComponent<MicroEvent>();
                                    MicroEvent ME = NE.SCR[i].microLocation.GetComponent<MicroEvent>();
                                    ME.MyEvent = NE;
                                    ME.MyCMDindex = i;
                                }
                                continue;
                            }
                        }
                        if (NE.SCR[i].microLocation != null)
                        {
                            Destroy(NE.SCR[i].microLocation);
                        }
                    }
                }
            }
        }
        // After a town spawn the ship keeps its spawn position; otherwise the ray push below may
        // run.
        if (movedTown == true && MapShowed == true)
        {

        }
        else
        {
            // The ship is moved along its visual forward in 7-unit steps while a ray down from
            // height 6 or a ray backward at water level hits something; it is shifted aside first
            // so the rays do not start inside the ship.
            if (RepositionOfPlayer == true && TUT.TUT_enabled == false)
            {
                Vector3 objRay1 = new Vector3(T_Core.MyShip.transform.position.x, 6, T_Core.MyShip.transform.position.z);
                Vector3 objRay2 = T_Core.MyShip.transform.position;
                T_Core.MyShip.transform.position -= new Vector3(15, 15, 15);
                int i = 0;
                while (true)
                {
                    i++;
                    if (Physics.Raycast(objRay1, Vector3.down, 12f) || Physics.Raycast(new Vector3(objRay2.x, 0.02f, objRay2.z), -T_Core.MyShip.MyNewVisualTransform.forward, 15f))
                    {
                        objRay2 += 7f * T_Core.MyShip.MyNewVisualTransform.forward;
                        objRay1 += 7f * T_Core.MyShip.MyNewVisualTransform.forward;
                    }
                    else break;
                    // The loop stops after the 21st cast even if it still hits, so the ship moves
                    // at most 21 * 7 = 147 units.
                    if (i > 20) break;
                }
                T_Core.MyShip.transform.position = objRay2;
            }
        }
    }

    /// <summary>
    /// Adds time hours to the clock. On an hour change it heals, tries auto-heal, charges
    /// artefacts, ticks fight bars and event waits and updates the hour text; each pass of DayProc
    /// over 24 then calls NextDay. CheckEvents false skips the artefact charge and lets waits count
    /// without firing.
    /// </summary>
    public static void DayProcAdd(float time, bool CheckEvents)
    {
        // The old whole hour is compared with the new one to detect an hour change.
        int OldDayProc = (int)DayProc;
        int OldDayProc1 = Mathf.RoundToInt(DayProc);
        DayProc += time;
        int NewDayProcH = (int)DayProc;
        int NewDayProcM = (int)(DayProc * 100) - NewDayProcH * 100;
        NewDayProcM = (int)((NewDayProcM * 0.01f) * 59);
        // Hour 24 is shown as 0, so adding 0.2 to 23.9 gives 24.1, hour 24 becomes 0, differs from
        // 23 and runs the hourly block.
        if (NewDayProcH == 24) NewDayProcH = 0;

        Events.SetWeather(OldDayProc != NewDayProcH);

        if (OldDayProc != NewDayProcH)
        {
            if (!MapShowed) Compass.CheckNearestPoints();
            if (T_Core.MyShip.DEFEATED == false) T_Core.HEAL_SHIP(false);
            // The daily auto-heal window opens after hour 5; hours 0 to 5 re-arm it for the next
            // day.
            if (NewDayProcH <= 5) healToday = false;
            if (NewDayProcH > 5 && healToday == false && !NEW_UI_aditional.singletne.UI_fight.activeSelf && ColossusAttack.AttackCount == 0)
            {
                healToday = true;
                // Each HealAuto level adds a 20 percent chance: level 2 succeeds when
                // Random.Range(0, 100) is below 40, and level 5 always succeeds.
                if (Skills.HealAuto.Get() > 0 && UnityEngine.Random.Range(0, 100) < Skills.HealAuto.Get() * 20)
                {
                    // Ranks 1 to 5 are tried in order and the first rank with wounded members
                    // converts one of them, then the loop stops, so at most one member heals per
                    // day.
                    for (int i = 1; i <= 5; i++)
                    {
                        int HaveRan = 0;
                        int HaveSlt = -1;
                        if (i == 1) HaveSlt = TowarListLoad.TEAM_rank_Wund1._SysIndex;
                        else if (i == 2) HaveSlt = TowarListLoad.TEAM_rank_Wund2._SysIndex;
                        else if (i == 3) HaveSlt = TowarListLoad.TEAM_rank_Wund3._SysIndex;
                        else if (i == 4) HaveSlt = TowarListLoad.TEAM_rank_Wund4._SysIndex;
                        else if (i == 5) HaveSlt = TowarListLoad.TEAM_rank_Wund5._SysIndex;
                        if (HaveSlt != -1)
                        {
                            HaveRan = ConfigPanel.GetTowarCountUNIVERSAL(HaveSlt);
                        }
                        if (HaveRan != 0)
                        {
                            Tovar NeedTW = null;
                            bool NeedA = false;
                            bool NeedC = true;
                            bool NeedP = false;
                            // Picks the lowest sail or hull effectiveness, ignoring values below
                            // 0.01; when between one and four boarding members remain, the value
                            // 70 replaces it and selects boarding.
                            float MinimalEff = 1000;
                            int WoundCheck = ConfigPanel.GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.Team_Abordage);
                            if (ConfigPanel.Efective_Parus < MinimalEff && ConfigPanel.Efective_Parus >= 0.01f)
                            {
                                MinimalEff = ConfigPanel.Efective_Parus;
                            }
                            if (ConfigPanel.Efective_Case < MinimalEff && ConfigPanel.Efective_Case >= 0.01f)
                            {
                                MinimalEff = ConfigPanel.Efective_Case;
                            }
                            if (WoundCheck < 5 && WoundCheck >= 1)
                            {
                                MinimalEff = 70f;
                            }
                            // Sail wins a tie and the hull branch comes next; with sail at 0.4 and
                            // hull at 0.6 and no boarding shortage, the healed member becomes a
                            // sail team member of the same rank.
                            if (ConfigPanel.Efective_Parus == MinimalEff)
                            {
                                NeedP = true;
                                NeedC = false;
                                NeedA = false;
                            }
                            else if (ConfigPanel.Efective_Case == MinimalEff)
                            {
                                NeedP = false;
                                NeedC = true;
                                NeedA = false;
                            }
                            else if (MinimalEff == 70f)
                            {
                                NeedP = false;
                                NeedC = false;
                                NeedA = true;
                            }
                            if (NeedA)
                            {
                                if (i == 1) NeedTW = TowarListLoad.TEAM_rank_A1;
                                if (i == 2) NeedTW = TowarListLoad.TEAM_rank_A2;
                                if (i == 3) NeedTW = TowarListLoad.TEAM_rank_A3;
                                if (i == 4) NeedTW = TowarListLoad.TEAM_rank_A4;
                                if (i == 5) NeedTW = TowarListLoad.TEAM_rank_A5;
                            }
                            else if (NeedP)
                            {
                                if (i == 1) NeedTW = TowarListLoad.TEAM_rank_P1;
                                if (i == 2) NeedTW = TowarListLoad.TEAM_rank_P2;
                                if (i == 3) NeedTW = TowarListLoad.TEAM_rank_P3;
                                if (i == 4) NeedTW = TowarListLoad.TEAM_rank_P4;
                                if (i == 5) NeedTW = TowarListLoad.TEAM_rank_P5;
                            }
                            else if (NeedC)
                            {
                                if (i == 1) NeedTW = TowarListLoad.TEAM_rank_C1;
                                if (i == 2) NeedTW = TowarListLoad.TEAM_rank_C2;
                                if (i == 3) NeedTW = TowarListLoad.TEAM_rank_C3;
                                if (i == 4) NeedTW = TowarListLoad.TEAM_rank_C4;
                                if (i == 5) NeedTW = TowarListLoad.TEAM_rank_C5;
                            }
                            if (NeedTW != null)
                            {
                                // One member of the chosen type is added and one wounded member of
                                // the same rank removed, with a +1 notification.
                                ConfigPanel.AddTovarUNIVERSAL(NeedTW._SysIndex, 1);
                                ConfigPanel.DecTowarUNIVERSAL(HaveSlt, 1);
                                H_Notify.AddNotify(ConfigPanel.GetIconTovar(NeedTW), 3.0f, false, "+1");
                                break;
                            }
                        }
                    }
                }
            }
            if (CheckEvents)
            {
                // Artefact charge gains 5 per hour, or 10 when the map is not shown, capped at the
                // maximum.
                ConfigPanel.__ArtefMagicCUR += 5;
                if (!MapShowed) ConfigPanel.__ArtefMagicCUR += 5;
                if (ConfigPanel.__ArtefMagicCUR > ConfigPanel.__ArtefMagicMax)
                {
                    ConfigPanel.__ArtefMagicCUR = ConfigPanel.__ArtefMagicMax;
                }
                // RefreshArtefactsUse FUNCTION!
                NewControlling.singletone.CheckArtefactEnabing();
            }
            //Fightbar skip
            if (Events.FightBAR_cnt > 0 && MapShowed)
            {
                // Three fight bar slots lose their skip speed from their skip value every hour;
                // when a value reaches 0 the button is disabled and the bar gets target -145 once.
                for (int i = 0; i < 3; i++)
                {
                    if (Events.Singletone.FightBAR[i].activeSelf)
                    {
                        if (Events.Singletone.FightBAR_skipSpeed[i] > 0)
                        {
                            Events.Singletone.FightBAR_skipValue[i] -= Events.Singletone.FightBAR_skipSpeed[i];
                            if (Events.Singletone.FightBAR_skipValue[i] <= 0)
                            {
                                Events.Singletone.FightBAR_icon[i].GetComponent<Button>().interactable = false;
                                if (Events.Singletone.FightBAR_appearTARG[i] != -145f)
                                {
                                    Events.Singletone.FightBAR_appearTARG[i] = -145f;
                                    // Morale drops only when the skip colour differs from
                                    // skipAllay1, and the bar's event is told to answer back.
                                    if (Events.Singletone.FightBAR_skip1[i].color != Events.Singletone.skipAllay1)
                                    {
                                        NewControlling.singletone.ChangeMorale(-1, -2, -3);
                                    }
                                    if (Events.Singletone.FightBar_event[i] != null)
                                    {
                                        Events.Singletone.FightBar_event[i].Answer_BACK = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Wait steps with command 1 count hours in param_int_save, two per hour when the map
            // is hidden; once WAIT is set and the count exceeds param_int[0], the event moves
            // forward.
            foreach (NewEvent NE in Events.Singletone.NewEventsList)
            {
                if (NE.ENABLE.Get() == 1)
                {
                    int Index = NE.EXE.Get();
                    if (Index < NE.SCR.Length)
                    {
                        if (NE.SCR[Index].cmd == 1)
                        {
                            NE.SCR[Index].param_int_save += 1;
                            if (!MapShowed) NE.SCR[Index].param_int_save += 1;
                            if (NE.SCR[Index].WAIT && NE.SCR[Index].param_int_save.Get() > NE.SCR[Index].param_int[0])
                            {
                                if (CheckEvents)
                                {
                                    NE.Answer_FORVARD = true;
                                    Events.Singletone.NEW_DisablingEnablingEventsPoint(NE, NewControlling.EnemyInAGR == null && !NEW_UI_aditional.singletne.UI_evnt_revard.activeSelf && !MicroEvent.ANY_MICRO_EVENT, false);
                                    // Only one waiting event fires per call; clearing CheckEvents
                                    // also skips the general refresh below and the other events'
                                    // triggers for this hour.
                                    CheckEvents = false;
                                    Events.Singletone.Refresh_small_icons();
                                }
                            }
                        }
                    }
                }
            }
            // The general event refresh runs only when no wait event fired and no colossus attack
            // is counted.
            if (CheckEvents && ColossusAttack.AttackCount == 0)
            {
                Events.Singletone.NEW_DisablingEnablingEventsPoint(null, NewControlling.EnemyInAGR == null && !NEW_UI_aditional.singletne.UI_evnt_revard.activeSelf && (!MicroEvent.ANY_MICRO_EVENT || MapShowed), false);
            }
            singletone.Timer.text = NewDayProcH.ToString("0") + ":00";
        }
        // Handles at most 20 day rollovers per call; with DayProc at 26.5 it calls NextDay once
        // and leaves 2.5.
        for (int x = 0; x < 20; x++)
        {
            if (DayProc > 24)
            {
                singletone.NextDay();
                DayProc -= 24;
            }
            else break;
        }
        int NewDayProcH1 = Mathf.RoundToInt(DayProc);
    }

    /// <summary>
    /// Switches between the map and the open world when Show differs from MapTargetShowed; the
    /// heavy work runs inside a delegate handed to H_blackScreen.CallBlackScreen. MapAditionalFunc
    /// runs inside that delegate, and ItsMapChanging keeps the marker where it is when opening.
    /// </summary>
    public void ShowMap(bool Show, H_Core.H_delegate MapAditionalFunc = null, bool ItsMapChanging = false)
    {
        T_Core.MyShip.Telegraph_LEFT.GetComponent<Renderer>().enabled = false;
        T_Core.MyShip.Telegraph_RIGHT.GetComponent<Renderer>().enabled = false;
        // Repeated calls with the same target state only hide the two telegraph renderers and
        // change nothing else.
        if (Show != MapTargetShowed)
        {
            ColossusAttack.AttackCount = 0;
            ConfigPanel.Singleton.OffersOutput.transform.parent.gameObject.SetActive(false);
            T_Core.MyShip.Ship_RotationChange = 0;
            MapTargetShowed = Show;
            if (Show)
            {
                NewControlling.singletone.LinkToIt(-1);
                Events.LockFightInOpenWorld = 0;
                PointOnMap.ClickedTown = false;
                if (FirstRun == true) AnyMapMovement = true;
                NewControlling.singletone.ExitMouseLook();
                Events.InTown = false;
                Events.InTown_serv_repair = false;
                Events.InTown_serv_reconfig = false;
                Events.InTown_serv_storage = false;
                Events.InTown_serv_market = false;
                Events.InTown_serv_OFFER = 1;
                Events.InTown_SAVEINDEX = -1;
                Events.InTown_serv_tabern = false;
                // Opening the map restores the team hit points to their maximum and clears all
                // in-town service flags.
                T_Core.MyShip.team_HP.Set(T_Core.MyShip.Max_HP_team.Get());
                H_Core.SetSlowMo(1);
                if (PhotonNetwork.connectionState == ConnectionState.Disconnected && H_Network.Reconnect_Probes == 0) H_Network.Reconnect_Probes = 1;
                H_Sound_Music.PlayClipAt(MapSound, Vector3.zero);
                H_Sound_Music.playTrack(-1);

                // Opening sequence: clear the open world, switch to the map camera, make the ship
                // kinematic with its collider off, show this object, remove other non-tower ships,
                // then place the marker.
                H_Core.H_delegate SAVER1 = delegate ()
                {
                    // Change JournalButton parameters:
                    NEW_UI_aditional.singletne.UI_journBtn.GetComponent<RectTransform>().anchorMin = new Vector2(0.0f, 0.0f);
                    NEW_UI_aditional.singletne.UI_journBtn.GetComponent<RectTransform>().anchorMax = new Vector2(0.0f, 0.0f);
                    NEW_UI_aditional.singletne.UI_journBtn.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector2(36.4f, 132.6f);
                    ClearOpenWorld();
                    NEW_UI_aditional.singletne.UI_InfoBar.SetActive(true);
                    NewControlling.SetZoom(false);
                    H_camera.ChangeCamera("H_Camera_Map");
                    MapShowed = true;

                    if (UnityEngine.Random.Range(0, 100) > 50) H_Sound_Music.playTrack(2);
                    else H_Sound_Music.playTrack(11);

                    T_Core.MyShip.GetComponent<Collider>().enabled = false;
                    T_Core.MyShip.GetComponent<Rigidbody>().isKinematic = true;

                    singletone.gameObject.SetActive(true);

                    Events.SetWeather(false);

                    RefreshDate();
                    foreach (GameObject GO in Ship.ShipsArray)
                    {
                        if (GO != T_Core.MyShip.gameObject && !GO.GetComponent<Ship>().IsTower)
                        {
                            Destroy(GO);
                        }
                    }
                    if (T_Core.MyShip.DEFEATED == true)
                    {
                        T_Core.HEAL_SHIP(false);
                    }
                    if (MapAditionalFunc != null) MapAditionalFunc();
                    if (ItsMapChanging == false)
                    {
                        // The marker is moved from the open-world position only when it is not at
                        // the respawn point and the ship's x and z are both nonzero; for example
                        // ship (640, 0, -320) with a zero OFFSET gives marker (2, 0, -1).
                        if (singletone.ShipPoint.position != new Vector3(AdvCnfg.Respoun_X, 0f, AdvCnfg.Respoun_Y))
                        {
                            if (T_Core.MyShip.transform.position.x != 0 && T_Core.MyShip.transform.position.z != 0)
                            {
                                Vector3 CurCoord = singletone.ShipPoint.position;
                                CurCoord = (T_Core.MyShip.transform.position + NewGlobalMap.OFFSET) / SCALE_COORD;
                                CurCoord.y = 0;
                                singletone.ShipPoint.position = singletone.ShipPointVirtual = CurCoord;
                            }
                        }
                    }
                    // Map marker rotation and ship heading are linked by z = -heading - 90; the
                    // closing branch turns it back with heading = -z - 90.
                    singletone.ShipPoint.localRotation = Quaternion.Euler(0, 0, -T_Core.MyShip.Ship_RotationCurr360 - 90);
                    NewGlobalMap.FallowShip = true;
                    Events.Singletone.NEW_DisablingEnablingEventsPoint(null, false, false);
                    Events.Singletone.Refresh_small_icons();
                    foreach (GameObject GO in Ship.ShipsArray)
                    {
                        if (GO != T_Core.MyShip.gameObject && !GO.GetComponent<Ship>().IsTower)
                        {
                            Destroy(GO);
                        }
                    }
                    ConfigPanel.Singleton.AvailableQwestsCounter.gameObject.SetActive(false);
                    ConfigPanel.Singleton.OffersOutput.transform.parent.gameObject.SetActive(false);
                    H_Core.GLOBAL_SAVE(true);
                    // On the map the tutorial either starts its town or journal stage, or simply
                    // shows or hides the tutorial panel.
                    if (TUT.TUT_shooting == true && TUT.TUT_town_go == false && MapShowed == true)
                    {
                        TUT.TUT_town_enabled = true;
                        TUT.proc = 1000;
                        TUT.step = 0;
                        H_InterfacePresetup.singletone.NewTutorial.SetActive(true);
                    }
                    else if (TUT.TUT_swimming == true && TUT.TUT_journal == false && MapShowed == true)
                    {
                        TUT.TUT_journal_enabled = true;
                        TUT.proc = 1000;
                        TUT.step = 0;
                        H_InterfacePresetup.singletone.NewTutorial.SetActive(true);
                    }
                    else
                    {
                        H_InterfacePresetup.singletone.NewTutorial.SetActive(TUT.TUT_enabled);
                    }
                };

                H_blackScreen.CallBlackScreen(SAVER1);
            }
            else
            {
                H_Sound_Music.playTrack(-1);
                // Closing sequence: switch to the main camera, rebuild the open world around the
                // ship, reset camera panning to the ship, recompute ship stats, restore physics
                // and hide this object.
                H_Core.H_delegate SAVER1 = delegate ()
                {
                    NewControlling.PointTarget = false;
                    NewControlling.singletone.TrackHlight.enableEmission = false;
                    NewControlling.singletone.TrackHlight.Clear();
                    H_Core.SetSlowMo(1);
                    NEW_UI_aditional.singletne.UI_InfoBar.SetActive(true);
                    AccumDmgRefresh.Play_Discover_Music();
                    T_Core.LAST_VALUE = ConfigPanel.Singleton.AllSlots_eqindx[0].Get();
                    H_camera.ChangeCamera("H_Camera_Main");
                    // After a move, OFFSET is set from the marker and the ship moved to the
                    // origin, or to (-5, -5) in the tutorial, before OpenWorld runs with
                    // repositioning.
                    if (AnyMapMovement == true)
                    {
                        OpenWrldLastCrd = ShipPoint.position * SCALE_COORD;
                        if (!TUT.TUT_enabled && !TUT.newTUT_visual2)
                        {
                            T_Core.MyShip.transform.rotation = Quaternion.Euler(0, -ShipPoint.localRotation.eulerAngles.z - 90, 0);
                        }
                        OFFSET = ShipPoint.position * SCALE_COORD;
                        OFFSET.y = 0f;
                        Vector3 tmpVect3 = T_Core.MyShip.transform.position;
                        if (TUT.TUT_enabled && TUT.newTUT_visual2)
                        {
                            tmpVect3.x = -5;
                            tmpVect3.z = -5;
                        }
                        else
                        {
                            tmpVect3.x = 0;
                            tmpVect3.z = 0;
                        }
                        T_Core.MyShip.transform.position = tmpVect3;
                        OpenWorld(true);
                    }
                    else
                    {
                        // Without movement, OpenWorld runs first, still with the old OFFSET and
                        // the current ship position, and only then are OFFSET and the ship reset
                        // the same way.
                        OpenWorld(false, false);
                        OFFSET = ShipPoint.position * SCALE_COORD;
                        OFFSET.y = 0f;
                        Vector3 tmpVect3 = T_Core.MyShip.transform.position;
                        tmpVect3.x = 0;
                        tmpVect3.z = 0;
                        T_Core.MyShip.transform.position = tmpVect3;
                    }
                    AnyMapMovement = false;
                    MapShowed = false;
                    if (MapAditionalFunc != null) MapAditionalFunc();
                    Auto_camera.singletone.transform.position = T_Core.MyShip.transform.position;
                    Auto_camera.MidPointSmooth = T_Core.MyShip.transform.position;
                    H_camera.CurCamera.PaningX = T_Core.MyShip.transform.position.x;
                    H_camera.CurCamera.PaningZ = T_Core.MyShip.transform.position.z;
                    H_camera.CurCamera.PaningX_targ = T_Core.MyShip.transform.position.x;
                    H_camera.CurCamera.PaningZ_targ = T_Core.MyShip.transform.position.z;
                    T_Core.MyShip.ClearPFX_caller();
                    ConfigPanel.CalculateShipParametrs(false, true);
                    ConfigPanel.Singleton.RefreshAvailableSkillPoint();
                    NewControlling.singletone.SetAmunition(NewControlling.SelectedAmunition_index, false);
                    // Both auto-reload counters start at 85 percent of the reload speed, and the
                    // shooting spread is a tenth of the configured width.
                    T_Core.MyShip.AUTO_reload_left = ConfigPanel.__ReloadSpeed * 0.85f;
                    T_Core.MyShip.AUTO_reload_right = ConfigPanel.__ReloadSpeed * 0.85f;
                    NewControlling.WIDE = ConfigPanel.__ShootZone_Wide * 0.1f;
                    NewControlling.singletone.SetPrecission();

                    T_Core.MyShip.sinkin = 0;
                    T_Core.MyShip.GetComponent<Collider>().enabled = true;
                    T_Core.MyShip.GetComponent<Rigidbody>().isKinematic = false;
                    singletone.gameObject.SetActive(false);
                    // The artefact slider shows the charge as a fraction of the maximum, for
                    // example 30 of 60 shows 0.5.
                    NewControlling.singletone.ArtefactPower.value = (float)ConfigPanel.__ArtefMagicCUR / (float)ConfigPanel.__ArtefMagicMax;
                    NewControlling.singletone.CheckArtefactEnabing();
                    H_Core.GLOBAL_SAVE(false);

                    if (TUT.TUT_enabled == true)
                    {
                        H_InterfacePresetup.singletone.NewTutorial.SetActive(true);
                    }
                };
                H_Sound_Music.PlayClipAt(MapSound, Vector3.zero);
                H_blackScreen.CallBlackScreen(SAVER1);
            }
        }
    }

    /// <summary>
    /// Advances one day: adds team pay, counts down event block and unblock timers, steps the
    /// calendar and adds deposit interest four times a month, then refreshes the date text.
    /// </summary>
    public void NextDay()
    {
        if (TUT.TUT_enabled == false)
        {
            if (Team_managment_new.cnt_summ == 0)
            {
                Team_managment_new.singletone.Refresh();
            }
            // Half the team cost is owed each day, one more half below 66 morale and another below
            // 33; with cnt_summ 7, integer division adds 3, 6 or 9.
            NewControlling.AccumTeamPay += Team_managment_new.cnt_summ / 2;
            if (NewControlling.singletone.Morale.value < 66f) NewControlling.AccumTeamPay += Team_managment_new.cnt_summ / 2;
            if (NewControlling.singletone.Morale.value < 33f) NewControlling.AccumTeamPay += Team_managment_new.cnt_summ / 2;
        }
        NewControlling.singletone.TeamPayment.text = NewControlling.AccumTeamPay.ToString();
        foreach (NewEvent NE in Events.Singletone.NewEventsList)
        {
            // When a block timer reaches 0 a legend event gets ENABLE 2, while any other event
            // gets 0 and hides its visuals; an unblock timer reaching 0 sets ENABLE 1.
            if (NE.DaysTo_Block.Get() > 0)
            {
                NE.DaysTo_Block -= 1;
                if (NE.DaysTo_Block.Get() == 0)
                {
                    if (NE.IS_LEGEND == true)
                    {
                        NE.ENABLE.Set(2);
                    }
                    else
                    {
                        NE.ENABLE.Set(0);
                        for (int i = 0; i < NE.SCR.Length; i++)
                        {
                            if (NE.SCR[i].visualComponent != null)
                            {
                                NE.SCR[i].visualComponent.SetActive(false);
                            }
                        }
                    }
                }
            }
            if (NE.DaysTo_Unblock.Get() > 0)
            {
                NE.DaysTo_Unblock -= 1;
                if (NE.DaysTo_Unblock.Get() == 0)
                {
                    NE.ENABLE.Set(1);
                }
            }
        }
        Day += 1;
        // The calendar uses 30-day months and 12 months per year: day 30 of month 12 rolls to day
        // 1 of month 1 of the next year.
        if (Day.Get() == 31)
        {
            Day.Set(1);
            Month += 1;
            if (Month.Get() == 13)
            {
                Month.Set(1);
                Year += 1;
            }
        }
        int CurDay = Day.Get();
        // Interest is paid on days 1, 8, 16 and 23 and skipped when the deposit is 0 or exactly
        // 15000.
        if (CurDay == 1 || CurDay == 8 || CurDay == 16 || CurDay == 23)
        {
            int dpsPersent = ConfigPanel.Deposite.Get();
            if (dpsPersent != 0 && dpsPersent != 15000)
            {
                // Interest is twice one percent of the deposit, at least 2: 5000 grows by 100, and
                // 14950 would grow by 298 and is capped at 15000.
                int Procenter = dpsPersent / 100;
                if (Procenter < 1) Procenter = 1;
                ConfigPanel.Deposite += Procenter * 2;
                if (ConfigPanel.Deposite.Get() > 15000) ConfigPanel.Deposite.Set(15000);
            }
        }

        RefreshDate();
    }

    /// <summary>
    /// Builds the text as day, localized month name and year, using the key "month" followed by the
    /// month number.
    /// </summary>
    public void RefreshDate()
    {
        string CurDate = Day.Get().ToString() + " ";
        CurDate += H_Localization.GetTextLang("month" + Month.Get().ToString(), string.Empty);
        CurDate = CurDate + " " + Year.Get().ToString();
        DateOutput.text = CurDate;
    }



    /// <summary>
    /// Hides every waypoint sprite, resets the write and sail counters, clears GainEnding and hides
    /// the selection marker, so the next tap or drag starts a fresh track.
    /// </summary>
    public static void ClearMapTrack()
    {
        for (int i = 0; i < singletone.WayPoints.Length; i++)
        {
            singletone.WayPoints[i].gameObject.SetActive(false);
        }
        NewGlobalMap.lastPointWrite = 0;
        SwimTo = 0;
        GainEnding = false;
        singletone.MySelection.GetComponent<Renderer>().enabled = false;
    }

    /// <summary>
    /// Lists the names of quests with a target near the cursor. For each enabled event shown on the
    /// map, script steps are scanned from the current one up to the first DO step, and IF or WAIT
    /// steps with commands 36, 77, 78, 37 or 41 are tested.
    /// </summary>
    public void HintOnMap()
    {
        Vector2 MouseToGrid;
        MouseToGrid = new Vector2(H_input.PlaneIntersect[0].x, H_input.PlaneIntersect[0].z);
        // Clamps the cursor to the fog tile bounds, the edges of the map.
        MouseToGrid.x = Mathf.Clamp(MouseToGrid.x, -2.2044f, 2.2044f);
        MouseToGrid.y = Mathf.Clamp(MouseToGrid.y, -1.066f, 1.066f);

        Vector3 Address = new Vector3(MouseToGrid.x, 0f, MouseToGrid.y);
        LastCursorVec3 = Address;

        // The text starts as two newlines, so an unchanged text below means nothing matched.
        QwestListText.text = "\n\n";
        QwestList.position = Address + new Vector3(0, 0.12f, 0.08f);
        QwestListShadow.position = Address + new Vector3(0, 0.0f, 0.18f);

        foreach (NewEvent NE in Events.Singletone.NewEventsList)
        {
            if (NE.ENABLE.Get() == 1 && NE.ShowOnMap)
            {
                int Index = NE.EXE.Get();
                for (int i = Index; i < NE.SCR.Length; i++)
                {
                    if (NE.SCR[i].DO)
                    {
                        break;
                    }
                    else
                    {
                        if (NE.SCR[i].IF || NE.SCR[i].WAIT)
                        {
                            int cmdINDEX = NE.SCR[i].cmd;
                            if (cmdINDEX == 36)
                            {
                                if (NE.SCR[i].param_event[0].SCR[0].visualComponent.activeSelf)
                                {
                                    // A squared distance under 0.014 means the target lies within
                                    // about 0.118 map units of the cursor.
                                    if ((NE.SCR[i].param_event[0].SCR[0].visualComponent.transform.position - Address).sqrMagnitude < 0.014f)
                                    {
                                        QwestListText.text += (H_Localization.GetTextLang(NE.NAME, string.Empty)) + "\n\n";
                                    }
                                }
                            }
                            else if (cmdINDEX == 77)
                            {
                                if (NE.SCR[i].visualComponent != null)
                                {
                                    if (NE.SCR[i].visualComponent.activeSelf)
                                    {
                                        if ((NE.SCR[i].visualComponent.transform.position - Address).sqrMagnitude < 0.014f)
                                        {
                                            QwestListText.text += (H_Localization.GetTextLang(NE.NAME, string.Empty)) + "\n\n";
                                        }
                                    }
                                }
                            }
                            else if (cmdINDEX == 78)
                            {
                                {
                                    if (NE.SCR[i].visualComponent.activeSelf)
                                    {
                                        if ((NE.SCR[i].visualComponent.transform.position - Address).sqrMagnitude < 0.014f)
                                        {
                                            QwestListText.text += (H_Localization.GetTextLang(NE.NAME, string.Empty)) + "\n\n";
                                        }
                                    }
                                }
                            }
                            else if (cmdINDEX == 37)
                            {
                                bool needShow = false;
                                // Command 37 matches when any linked event not yet flagged in
                                // param_bool has an active visual near the cursor.
                                for (int si = 0; si < NE.SCR[i].param_event.Length; si++)
                                {
                                    if (NE.SCR[i].param_event[si].SCR[0].visualComponent.activeSelf && NE.SCR[i].param_bool[si] == false)
                                    {
                                        if ((NE.SCR[i].param_event[si].SCR[0].visualComponent.transform.position - Address).sqrMagnitude < 0.014f)
                                        {
                                            needShow = true;
                                        }
                                    }
                                }
                                if (needShow == true)
                                {
                                    QwestListText.text += (H_Localization.GetTextLang(NE.NAME, string.Empty)) + "\n\n";
                                }
                            }
                            else if (cmdINDEX == 41)
                            {
                                {
                                    if (NE.SCR[i].visualComponent != null && NE.SCR[i].visualComponent.activeSelf)
                                    {
                                        bool needShow = false;
                                        // Command 41 treats each param_vec3 as a circle with
                                        // centre (x, y) and radius z and matches when the cursor
                                        // lies inside any of them.
                                        for (int npar = 0; npar < NE.SCR[i].param_vec3.Length; npar++)
                                        {
                                            Vector2 point = new Vector2(NE.SCR[i].param_vec3[npar].x, NE.SCR[i].param_vec3[npar].y);
                                            float MidRadius = H_math.FindDistance2D(new Vector2(Address.x, Address.z), point);
                                            if (MidRadius <= NE.SCR[i].param_vec3[npar].z)
                                            {
                                                needShow = true;
                                                break;
                                            }
                                        }
                                        if (needShow == true)
                                        {
                                            QwestListText.text += (H_Localization.GetTextLang(NE.NAME, string.Empty)) + "\n\n";
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        // The list is switched off and on so it is enabled again even when it was already showing;
        // with no match both the list and its shadow are hidden.
        if (QwestListText.text != "\n\n")
        {
            QwestList.gameObject.SetActive(false);
            QwestList.gameObject.SetActive(true);
            QwestListShadow.gameObject.SetActive(true);
        }
        else
        {
            QwestList.gameObject.SetActive(false);
            QwestListShadow.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Wave cell: n is -2 for blocked, -1 for open but not yet reached, and otherwise the cost from
    /// the target; d is the direction index (0 to 7) of the move that reached the cell.
    /// </summary>
    struct PFCell
    {
        public int x;
        public int y;
        public int d;
        public int n;
        public string s;
    }

    /// <summary>
    /// Wave pathfinding on the 140 by 70 grid. Costs spread outward from the target until the start
    /// cell gets one, then the path is read back from the start toward the target. The result
    /// starts at the neighbour of the start and ends at the target; an unreachable start yields an
    /// empty array.
    /// </summary>
    public Vector2[] FindWave(int startX, int startY, int targetX, int targetY)
    {
        int w = 140; //WIDTH
        int h = 70; //HEIGHT
        bool spreading = true;
        PFCell[,] Map = cMap = new PFCell[w, h];
        int f, j;
        int Step = 0;
        for (j = 0; j < h; j++)
        {
            f = 0;
            for (; f < w; f++)
            {
                Map[f, j].x = f;
                Map[f, j].y = j;
                // Cells with grid value 0 are open, and on map 2 five fixed cells count as open as
                // well.
                if (grid[f, j] == 0 || (NewGlobalMap.CurrentMapNumber == 2 && ((f == 23 && j == 24) ||
                                                                               (f == 47 && j == 29) ||
                                                                               (f == 70 && j == 29) ||
                                                                               (f == 98 && j == 48) ||
                                                                               (f == 121 && j == 21)))
                )
                    Map[f, j].n = -1;
                else
                    Map[f, j].n = -2;
            }
        }
        Map[targetX, targetY].n = 0;
        while (spreading)
        {
            spreading = false;
            int x1 = 0;
            int y1 = 0;
            int t = 1;
            for (j = 0; j < h; j++)
            {
                f = 0;
                for (; f < w; f++)
                {
                    // Each pass spreads only from cells whose cost equals Step; straight
                    // neighbours get Step + 1 and diagonal ones Step + 2, and a cell keeps the
                    // first cost it receives.
                    if (Map[f, j].n == Step)
                    {
                        for (int d = 0; d < 8; d++)
                        {
                            switch (d)
                            {
                                case 0:
                                    x1 = f;
                                    y1 = j - 1;
                                    t = 1;
                                    break;
                                case 1:
                                    x1 = f + 1;
                                    y1 = j - 1;
                                    t = 2;
                                    break;
                                case 2:
                                    x1 = f + 1;
                                    y1 = j;
                                    t = 1;
                                    break;
                                case 3:
                                    x1 = f + 1;
                                    y1 = j + 1;
                                    t = 2;
                                    break;
                                case 4:
                                    x1 = f;
                                    y1 = j + 1;
                                    t = 1;
                                    break;
                                case 5:
                                    x1 = f - 1;
                                    y1 = j + 1;
                                    t = 2;
                                    break;
                                case 6:
                                    x1 = f - 1;
                                    y1 = j;
                                    t = 1;
                                    break;
                                case 7:
                                    x1 = f - 1;
                                    y1 = j - 1;
                                    t = 2;
                                    break;
                            }
                            // Neighbours outside the grid are skipped, so edge cells spread only
                            // inward.
                            if (x1 >= 0 && x1 < w && y1 >= 0 && y1 < h)
                            {
                                if (Map[x1, y1].n == -1)
                                {
                                    Map[x1, y1].n = Step + t;
                                    Map[x1, y1].d = d;
                                }
                            }
                        }
                    }
                }
            }
            Step++;
            spreading = true;
            // If the start is never reached, the search gives up once Step passes 140 * 70 = 9800
            // passes and returns an empty array.
            if (Step > (w * h))
            {
                return new Vector2[0];
            }
            if (Map[startX, startY].n >= 0)
            {
                spreading = false;
                // Step is at least the number of moves back to the target, since each move costs
                // at least 1, so the array is large enough before it is trimmed.
                Vector2[] returnMassive = new Vector2[Step];
                returnMassive[0] = new Vector2(startX, startY);
                int x = startX;
                int y = startY;
                for (int ii = 1; ii <= Step; ii++)
                {
                    // Each stored direction is undone: a cell reached with d = 1, which moved x +
                    // 1 and y - 1, steps back with x - 1 and y + 1 toward its source.
                    switch (Map[x, y].d)
                    {
                        case 0:
                            y++;
                            break;
                        case 1:
                            x--;
                            y++;
                            break;
                        case 2:
                            x--;
                            break;
                        case 3:
                            x--;
                            y--;
                            break;
                        case 4:
                            y--;
                            break;
                        case 5:
                            x++;
                            y--;
                            break;
                        case 6:
                            x++;
                            break;
                        case 7:
                            x++;
                            y++;
                            break;
                    }
                    returnMassive[ii - 1] = new Vector2(x, y);
                    if (x == targetX && y == targetY)
                    {
                        // The first write at index 0 replaces the start cell, so after trimming
                        // the array holds the moves from the start's neighbour up to the target.
                        Array.Resize(ref returnMassive, ii);
                        break;
                    }
                }
                return returnMassive;
            }
        }
        return new Vector2[0];
    }

    /// <summary>
    /// Runs only while the map object is active. It handles camera drag and zoom guards, hints,
    /// track building by drag or tap, marker movement with time advance, camera follow and a cheat
    /// teleport.
    /// </summary>
    private void Update()
    {
        if (H_input.Down[0] || H_input.Down[1])
        {
            if (H_input.OnGui == false)
            {
                FallowShip = false;
            }
        }
        // ZoomAwait counts down the 0.2 second delay set on each press.
        if (ZoomAwait > 0) ZoomAwait -= Time.deltaTime;
        if (H_input.Down[0])
        {
            wasCameraZoom = false;
            ZoomAwait = 0.2f;
            wasZoom_targ = H_camera.CurCamera.Zoom;
            if (TUT.Lock_CameraOnMap == false) H_camera.CurCamera.Pan_By_LMB_or_Finger = true;
            H_camera.CurCamera.Pan_2D = false;
        }
        if (H_input.Downed[0])
        {
            MoveCameraTime += Time.deltaTime;

            // A zoom change during the press latches wasCameraZoom, which blocks drag starts until
            // both inputs are released.
            if (wasCameraZoom == false)
            {
                if (wasZoom_targ != H_camera.CurCamera.Zoom)
                {
                    wasCameraZoom = true;
                }
            }
            if (isShipSelected == false)
            {
                if (TUT.Lock_CameraOnMap == false) H_camera.CurCamera.Pan_By_LMB_or_Finger = true;
                H_camera.CurCamera.Pan_2D = false;
            }
        }

        if (TUT.Lock_MapMovement == false)
        {
            {
                // Map input is handled only while the map UI is active and interactable and no
                // reward, pause, settings, message, offer, journal or faction window is open, and
                // the black screen is hidden or peeking.
                if (NEW_UI_aditional.singletne.UI_map.activeSelf && MainUIenablCheck.interactable && NEW_UI_aditional.singletne.UI_evnt_revard.activeSelf == false && H_Core.Pause == false && H_Settings.singletone.SettingsWindow.activeSelf == false && H_Message.singletone.MsgWin.activeSelf == false && NEW_UI_aditional.singletne.UI_slot_predlog.activeSelf == false)
                {
                    if (!H_blackScreen.singletone.gameObject.activeSelf || H_blackScreen.ShowingPeek)
                    {
                        if ((NEW_UI_aditional.singletne.UI_Journal.activeSelf == false && (NEW_UI_aditional.singletne.UI_faction_change_mobile.activeSelf == false)))
                        {
                            if (H_input.Down[0])
                            {
                                Vector2 MouseToGrid;
                                MouseToGrid = new Vector2(H_input.PlaneIntersect[0].x, H_input.PlaneIntersect[0].z);
                                MouseToGrid.x = Mathf.Clamp(MouseToGrid.x, -2.2044f, 2.2044f);
                                MouseToGrid.y = Mathf.Clamp(MouseToGrid.y, -1.066f, 1.066f);

                                Vector3 Address = new Vector3(MouseToGrid.x, 0f, MouseToGrid.y);

                                // The hint is refreshed when the list is hidden, or when the
                                // cursor is more than about 0.141 map units from the last hint
                                // position.
                                bool needHint = true;
                                if (QwestList.gameObject.activeSelf)
                                {
                                    Vector3 Check = LastCursorVec3 - Address;
                                    needHint = Check.sqrMagnitude > 0.02f;
                                }

                                if (needHint)
                                {
                                    HintOnMap();
                                    if (QwestList.gameObject.activeSelf)
                                    {
                                        ShowedQwestListNow = true;
                                    }
                                }
                                Drag_curr = new Vector2(ShipPointVirtual.x, ShipPointVirtual.z);

                                //Check Target Point
                                int XX = WrldToGridX(Drag_curr.x);
                                int YY = WrldToGridY(Drag_curr.y);
                                // A marker standing on a cell with grid value 1 is moved to the
                                // first neighbour with value 0, checked in the same
                                // eight-direction order as FindWave.
                                if (grid[XX, YY] == 1)
                                {
                                    int XTT = 0;
                                    int YTT = 0;
                                    for (int i = 0; i < 8; i++)
                                    {
                                        switch (i)
                                        {
                                            case 0:
                                                XTT = XX;
                                                YTT = YY - 1;
                                                break;
                                            case 1:
                                                XTT = XX + 1;
                                                YTT = YY - 1;
                                                break;
                                            case 2:
                                                XTT = XX + 1;
                                                YTT = YY;
                                                break;
                                            case 3:
                                                XTT = XX + 1;
                                                YTT = YY + 1;
                                                break;
                                            case 4:
                                                XTT = XX;
                                                YTT = YY + 1;
                                                break;
                                            case 5:
                                                XTT = XX - 1;
                                                YTT = YY + 1;
                                                break;
                                            case 6:
                                                XTT = XX - 1;
                                                YTT = YY;
                                                break;
                                            case 7:
                                                XTT = XX - 1;
                                                YTT = YY - 1;
                                                break;
                                        }
                                        if (grid[XTT, YTT] == 0)
                                        {
                                            ShipPointVirtual = new Vector3(GridToWrldX(XTT), ShipPointVirtual.y, GridToWrldY(YTT));
                                            break;
                                        }
                                    }
                                }
                                Drag_targ = MouseToGrid;
                            }

                            // Drag START
                            if (H_camera.CurCamera.Pan_By_LMB_or_Finger == false)
                            {
                                if (ShowedQwestListNow == false && DraggingFlag == false)
                                {
                                    // A drag starts on a held, released, clicked or moving input
                                    // when no zoom happened, and never while the quest list from
                                    // this press is open or a drag already runs.
                                    if (H_input.Downed[0] && wasCameraZoom == false && ZoomAwait <= 0f && !H_input.OnGui || !wasCameraZoom && H_input.Up[0] && !H_input.OnGui || !wasCameraZoom && H_input.Click[0] || !wasCameraZoom && H_input.Moving[0] && !H_input.OnGui)
                                    {
                                        if (H_input.OnGui == false || H_input.Moving[0])
                                        {
                                            // A second input, or a hold longer than 0.15 seconds,
                                            // leaves the gesture to the camera.
                                            if (H_input.Down[1] == false && H_input.Downed[1] == false && MoveCameraTime < 0.15f)
                                            {
                                                ClearMapTrack();
                                                DraggingFlag = true;
                                                Drag_targ = new Vector2(H_input.PlaneIntersect[0].x, H_input.PlaneIntersect[0].z);
                                                Drag_targ.x = Mathf.Clamp(Drag_targ.x, -2.2044f, 2.2044f);
                                                Drag_targ.y = Mathf.Clamp(Drag_targ.y, -1.066f, 1.066f);
                                                MySelection.position = new Vector3(Drag_targ.x, 0, Drag_targ.y);
                                                MySelection.GetComponent<Renderer>().enabled = true;
                                                Drag_curr = new Vector2(ShipPointVirtual.x, ShipPointVirtual.z);
                                            }
                                        }
                                    }
                                }
                            }
                            if (ShowedQwestListNow == false)
                            {
                                if (H_input.Downed[0] && DraggingFlag && H_input.Downed[1] == false)
                                {
                                    Drag_targ = new Vector2(H_input.PlaneIntersect[0].x, H_input.PlaneIntersect[0].z);
                                    Drag_targ.x = Mathf.Clamp(Drag_targ.x, -2.2044f, 2.2044f);
                                    Drag_targ.y = Mathf.Clamp(Drag_targ.y, -1.066f, 1.066f);
                                    MySelection.position = new Vector3(Drag_targ.x, 0, Drag_targ.y);
                                }
                            }
                            //Set Drag Free Target
                            if (ShowedQwestListNow == false)
                            {
                                if (H_input.Up[0])
                                {
                                    if (DraggingFlag && GainEnding == false)
                                    {
                                        FallowShip = true;
                                    }
                                    DraggingFlag = false;
                                    HintOnMap();
                                }
                            }

                            // A target is accepted when the held input is within 0.044 of the
                            // marker or a quick tap ends; a tap on a cell with grid value 0 asks
                            // FindWave for a path from the marker's cell.
                            if ((H_input.Downed[0] && H_math.FindDistance2D(Drag_curr, Drag_targ) <= 0.044f) || (H_input.Up[0] && MoveCameraTime < 0.15f))
                            {
                                if (H_input.OnGui == false)
                                {
                                    //Target finded
                                    isShipSelected = true;
                                    isManualPoint = true;
                                    H_camera.CurCamera.Pan_By_LMB_or_Finger = false;
                                    if (H_input.Up[0] && MoveCameraTime < 0.15f)
                                    {
                                        ClearMapTrack();
                                        MySelection.position = new Vector3(Drag_targ.x, 0, Drag_targ.y);
                                        MySelection.GetComponent<Renderer>().enabled = true;
                                        int XX = WrldToGridX(Drag_targ.x);
                                        int YY = WrldToGridY(Drag_targ.y);
                                        if (grid[XX, YY] == 0)
                                        {
                                            Drag_free = FindWave(WrldToGridX(Drag_curr.x), WrldToGridY(Drag_curr.y), XX, YY);
                                            isManualPoint = false;
                                        }
                                    }
                                }
                            }
                            if (H_input.Up[0])
                            {
                                ShowedQwestListNow = false;
                            }
                            if (GainEnding == false)
                            {
                                // Up to three waypoints are written per frame, so a long track
                                // appears over several frames.
                                for (int i = 0; i < 3; i++)
                                {
                                    if ((isManualPoint == true && H_math.FindDistance2D(Drag_curr, Drag_targ) > 0.044f) || (isManualPoint == false && lastPointWrite < Drag_free.Length))
                                    {
                                        if (isShipSelected == true)
                                        {
                                            if (isManualPoint == true)
                                            {
                                                // Each straight step moves Drag_curr 0.044 along the
                                                // GetAngle2D angle plus up to 0.1 radians of random
                                                // jitter, and writing stops once Drag_curr is within
                                                // 0.044 of the target.
                                                float NewAngle = H_math.GetAngle2D(Drag_curr.x, Drag_curr.y, Drag_targ.x, Drag_targ.y) + UnityEngine.Random.Range(-0.1f, 0.1f);
                                                Vector2 vv = new Vector2(H_math.RADsin(NewAngle), H_math.RADcos(NewAngle)) * 0.044f;
                                                Drag_curr -= vv;
                                                // The sprite rotation is the step angle in degrees
                                                // plus 90 with up to 10 degrees of random turn.
                                                MyWay[lastPointWrite] = new Vector3(Drag_curr.x, (-NewAngle) * Mathf.Rad2Deg + 90f + UnityEngine.Random.Range(-10, 10), Drag_curr.y);
                                                WayPoints[lastPointWrite].transform.position = new Vector3(MyWay[lastPointWrite].x, 0, MyWay[lastPointWrite].z);
                                                WayPoints[lastPointWrite].transform.localRotation = Quaternion.Euler(0, 0, MyWay[lastPointWrite].y);
                                                WayPoints[lastPointWrite].gameObject.SetActive(true);
                                                WayPoints[lastPointWrite].sprite = NewPointWay;
                                                Debug.Log("22222222");
                                            }
                                            else
                                            {
                                                MyWay[lastPointWrite] = new Vector3(GridToWrldX(Drag_free[lastPointWrite].x), 0, GridToWrldY(Drag_free[lastPointWrite].y));
                                                WayPoints[lastPointWrite].transform.position = new Vector3(MyWay[lastPointWrite].x, 0, MyWay[lastPointWrite].z);
                                                WayPoints[lastPointWrite].transform.localRotation = Quaternion.Euler(0, 0, MyWay[lastPointWrite].y);
                                                WayPoints[lastPointWrite].gameObject.SetActive(true);
                                                WayPoints[lastPointWrite].sprite = NewPointWay;
                                            }
                                            // The write index stops rising at the last path cell
                                            // or at buffer index 269, which also ends the drag and
                                            // the selection.
                                            if ((isManualPoint == false && lastPointWrite < Drag_free.Length - 1) || (isManualPoint == true && lastPointWrite < MyWay.Length - 1))
                                            {
                                                lastPointWrite++;
                                            }
                                            else
                                            {
                                                DraggingFlag = false;
                                                isShipSelected = false;
                                            }
                                            continue;
                                        }
                                    }
                                    // Reached only when this pass wrote nothing; with no drag
                                    // running the track is closed, so later frames write nothing
                                    // until ClearMapTrack.
                                    if (DraggingFlag == false)
                                    {
                                        GainEnding = true;
                                        isShipSelected = false;
                                    }
                                }
                            }

                            // Movement runs only when the drag has ended and no blocked waypoint
                            // stopped it.
                            if (SwimTo < lastPointWrite)
                            {
                                if (DraggingFlag == false && wasBreakWhileDrag == false)
                                {
                                    //Start Movement
                                    AnyMapMovement = true;
                                    // Speed scales with the settings slider plus 0.5, and each
                                    // open fight bar lowers it by 13 percent and the damage factor
                                    // by 20 percent; with two bars SPD becomes 0.74 and SZC 0.6 of
                                    // their base.
                                    float SPD = AdvCnfg.MapSpeed_K * (H_Settings.singletone.MapSpd.value + 0.5f);
                                    float SZC = 0.35f * (H_Settings.singletone.MapSpd.value + 0.5f);
                                    SZC *= 1f - Events.FightBAR_cnt * 0.2f;
                                    SPD *= 1f - Events.FightBAR_cnt * 0.13f;

                                    // Sailing advances the clock in proportion to speed and frame
                                    // time, with event checks enabled.
                                    DayProcAdd(AdvCnfg.Time_Speed * SPD * Time.deltaTime, true);

                                    Vector3 NewC = new Vector3(ShipPointVirtual.x, 0, ShipPointVirtual.z);

                                    Vector3 Angl = NewC;
                                    Angl.x -= MyWay[SwimTo].x;
                                    Angl.z -= MyWay[SwimTo].z;
                                    Angl.y = 0;
                                    Angl.Normalize();
                                    float old_AngleZ = ShipPoint.localRotation.eulerAngles.z;
                                    // The marker's z rotation is turned smoothly toward the
                                    // direction between marker and waypoint.
                                    float new_AngleZ = -(H_math.GetAngle2D(0, 0, Angl.x, Angl.z) * Mathf.Rad2Deg) + 90.0f;
                                    H_math.AngularFlow_GRAD(ref old_AngleZ, new_AngleZ, 2, 3);
                                    ShipPoint.localRotation = Quaternion.Euler(0, 0, old_AngleZ);
                                    // A normalized nonzero vector always has |x| + |z| of at least
                                    // 1, so this only fires when marker and waypoint coincide, and
                                    // a random direction is used instead.
                                    if (Mathf.Abs(Angl.x) + Mathf.Abs(Angl.z) < 0.2f)
                                    {
                                        Angl.x = UnityEngine.Random.Range(-0.5f, 0.5f);
                                        Angl.z = UnityEngine.Random.Range(-0.5f, 0.5f);
                                        Angl.Normalize();
                                        Debug.Log("Antibag");
                                    }
                                    //CheckDamage
                                    if (T_Core.MyShip != null)
                                    {
                                        // Step size grows with sail health: full sails give 0.012
                                        // + 0.0035 = 0.0155, damaged ones down to 0.0035, then
                                        // scaled by ship speed, SZC, the cargo factor and sail
                                        // effectiveness.
                                        float BbCheck = (float)T_Core.MyShip.parus_HP.Get() / (float)T_Core.MyShip.Max_HP_parus.Get() * 0.012f + 0.0035f;
                                        BbCheck *= (ConfigPanel.__Speed * SZC * ConfigPanel.GRUZOPODJOMmul * (0.2f + ConfigPanel.Efective_Parus * 0.8f));
                                        if (ConfigPanel.GRUZOPODJOMmul <= 0f)
                                        {
                                            H_Notify.AddNotify(H_Notify.singletone.Overload, 7f, true, "notf_overload");
                                        }
                                        Angl *= BbCheck;

                                        float MinArea = 10000;
                                        SpriteRenderer WayPointFog = null;
                                        Vector3 ShipPointVector = MyWay[SwimTo];
                                        // Every third fog tile, 171 of the 512, is checked to find
                                        // the one closest to the waypoint.
                                        for (int i = 0; i < FogOfWar.Length; i += 3)
                                        {
                                            float CompareMin = H_math.FindDistance3D(ShipPointVector, FogOfWar[i].transform.position);
                                            if (CompareMin < MinArea)
                                            {
                                                MinArea = CompareMin;
                                                WayPointFog = FogOfWar[i];
                                            }
                                        }
                                        // Active fog slows the step: full opacity keeps 1 - 0.75 =
                                        // 0.25 of it.
                                        float AreaMultiplier = 1f;
                                        if (WayPointFog.gameObject.activeSelf)
                                        {
                                            AreaMultiplier = 1f - WayPointFog.color.a * 0.75f;
                                        }
                                        // Speed Multiplyer from rotation
                                        float AngleProgress = (ShipPoint.position.x * NewGlobalMap.SCALE_COORD + ShipPoint.position.z * NewGlobalMap.SCALE_COORD);
                                        float BaseCoeficient = 0f;
                                        float AngleDOT = 1f;
                                        // Heading agreement with AngleProgress scales the step
                                        // between 0.6 when aligned and 1.1 when opposite, since
                                        // BaseCoeficient = 1 - AngleDOT * 0.5 + 0.1.
                                        AngleDOT = 1f - Mathf.Abs(Mathf.DeltaAngle(-ShipPoint.localRotation.eulerAngles.z - 90, AngleProgress)) / 180f;
                                        BaseCoeficient = 1f - AngleDOT * 0.5f + 0.1f;
                                        AreaMultiplier *= BaseCoeficient;

                                        int XX = WrldToGridX(MyWay[SwimTo].x);
                                        int YY = WrldToGridY(MyWay[SwimTo].z);

                                        // The marker only moves toward a waypoint on an open cell,
                                        // using the same open rule as FindWave; otherwise the
                                        // track is cleared and movement blocked.
                                        if (grid[XX, YY] == 0 || (NewGlobalMap.CurrentMapNumber == 2 && ((XX == 23 && YY == 24) ||
                                                                                                         (XX == 47 && YY == 29) ||
                                                                                                         (XX == 70 && YY == 29) ||
                                                                                                         (XX == 98 && YY == 48) ||
                                                                                                         (XX == 121 && YY == 21)))
                                        )
                                        {
                                            H_math.Fade(ref NewC.x, MyWay[SwimTo].x, Mathf.Abs(Angl.x) * AreaMultiplier);
                                            H_math.Fade(ref NewC.z, MyWay[SwimTo].z, Mathf.Abs(Angl.z) * AreaMultiplier);
                                        }
                                        else
                                        {
                                            ClearMapTrack();
                                            wasBreakWhileDrag = true;
                                        }
                                    }

                                    NewC.y = 0f;
                                    ShipPointVirtual = NewC;
                                    Vector3 tmptmp = ShipPoint.position;
                                    // Two easing passes of (p * 4 + v) * 0.2 leave the shown
                                    // marker at 0.64 of its old position plus 0.36 of the virtual
                                    // one.
                                    tmptmp = (tmptmp * 4f + ShipPointVirtual) * 0.2f;
                                    tmptmp = (tmptmp * 4f + ShipPointVirtual) * 0.2f;
                                    ShipPoint.position = tmptmp;
                                    // A waypoint counts as reached only when Fade lands exactly on
                                    // it; it then switches to the passed sprite and the distance
                                    // statistic grows by one.
                                    if (NewC.x == MyWay[SwimTo].x && NewC.z == MyWay[SwimTo].z)
                                    {
                                        WayPoints[SwimTo].sprite = PassedPointWay;
                                        // Interior waypoints are turned to face along the line
                                        // from the previous to the next one.
                                        if (SwimTo > 0 && SwimTo < lastPointWrite - 1)
                                        {
                                            float Ang4long = H_math.GetAngle2D(MyWay[(SwimTo - 1)].x, MyWay[(SwimTo - 1)].z, MyWay[(SwimTo + 1)].x, MyWay[(SwimTo + 1)].z) * Mathf.Rad2Deg;
                                            WayPoints[SwimTo].transform.localRotation = Quaternion.Euler(0, 0, -Ang4long + 90);
                                        }
                                        Journal.Stat_Distance_Passed += 1;
                                        SwimTo++;
                                        // After the last counted waypoint, a highlighted town
                                        // among PointsOnMap is entered.
                                        if (SwimTo >= lastPointWrite)
                                        {
                                            //PointOnMap Detector!
                                            PointOnMap POM = PointsOnMap.Find(p =>
                                                p.ClickHighlight.activeSelf && p.IsTown == true);
                                            if (POM) POM.Enter();
                                        }
                                    }
                                    //End Movement
                                }
                            }

                            // A blocked move is finished once the drag is over: the track is
                            // cleared and SwimTo set to 1 while lastPointWrite is 0, so movement
                            // stays idle until the next ClearMapTrack.
                            if (wasBreakWhileDrag && !DraggingFlag && GainEnding)
                            {
                                ClearMapTrack();
                                wasBreakWhileDrag = false;
                                SwimTo = lastPointWrite + 1;
                            }
                        }
                    }
                }
            }
        }

        // While sailing, the camera centres between marker and selection; otherwise it centres on
        // the marker and stops following.
        if (FallowShip && MapShowed)
        {
            if (SwimTo < lastPointWrite && !DraggingFlag && !wasBreakWhileDrag)
            {
                H_camera.CurCamera.PaningX = (ShipPointVirtual.x + MySelection.transform.position.x) * 0.5f;
                H_camera.CurCamera.PaningZ = (ShipPointVirtual.z + MySelection.transform.position.z) * 0.5f;
            }
            else
            {
                H_camera.CurCamera.PaningX = ShipPointVirtual.x;
                H_camera.CurCamera.PaningZ = ShipPointVirtual.z;
                FallowShip = false;
            }
            if (ShowPoint)
            {
                FallowShip = false;
                ShowPoint = false;
                H_camera.CurCamera.PaningX = PointToShow.x;
                H_camera.CurCamera.PaningZ = PointToShow.y - 0.045f;
            }
        }
        // With both inputs released the zoom guard, camera panning and hold timer are reset for
        // the next gesture.
        if (!H_input.Downed[0] && !H_input.Downed[1])
        {
            wasCameraZoom = false;
            ZoomAwait = -0.1f;
            H_camera.CurCamera.Pan_By_LMB_or_Finger = false;
            MoveCameraTime = 0f;
        }
        // With cheats on, holding left shift shows the map number and cursor coordinates in the
        // date text, and releasing it teleports the marker there and copies the values in dev
        // mode.
        if (MapShowed && H_Core.CHEATS)
        {
            if (Input.GetKey(KeyCode.LeftShift) || Input.GetKeyUp(KeyCode.LeftShift))
            {
                AnyMapMovement = true;
                Vector3 MyClick = Vector3.zero;
                float enter = 0.0F;
                Plane hPlane = new Plane(Vector3.up, new Vector3(0, 0.01f));
                Ray ray = H_camera.CurCamera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
                if (hPlane.Raycast(ray, out enter))
                {
                    MyClick = ray.GetPoint(enter);
                }
                DateOutput.text = "map=" + NewGlobalMap.CurrentMapNumber.ToString() + "  " + MyClick.x.ToString("0.00") + "  " + MyClick.z.ToString("0.00");
                if (Input.GetKeyUp(KeyCode.LeftShift))
                {
                    if (H_Core.DEV_MODE == true) GUIUtility.systemCopyBuffer = NewGlobalMap.CurrentMapNumber.ToString() + " " + MyClick.x.ToString("0.00") + " " + MyClick.z.ToString("0.00");
                    singletone.ShipPointVirtual = singletone.ShipPoint.position = new Vector3(MyClick.x, 0, MyClick.z);
                }
            }
        }
    }
}
