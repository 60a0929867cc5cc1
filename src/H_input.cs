/*
 * Each LateUpdate turns the mouse and up to two touches into per-slot state held in public static
 * fields that other code reads: press, hold, release, click and drag flags, normalized
 * coordinates, drag deltas and a world point on a fixed plane. Coordinates are divided by screen
 * width, so both axes share one scale. A press in slot 0 also feeds a double-tap detector. Two
 * fingers held together away from the UI drive the camera zoom. Awake has to run before the first
 * LateUpdate, because it sets the singleton, the cursor and the intersection plane.
 */
using UnityEngine;
using UnityEngine.UI;
public class H_input : MonoBehaviour {

    public static H_input singletone;
    public AudioClip UI_ClickSound;

    public static bool MouseMoveCam_ON=false;
    public static float Difficulty=0.4F;
    public static bool OnGui=false;
    public static bool OverGui=false;
    public static bool DoubleClickTap=false;
    public static bool DoubleClick_catch=false;
    public static float dbltaptimer=0;
    public static float dbltaptimer_checkOff=0;
    
    public bool TouchDown_IN_controll_Object=false;
    /// <summary>
    /// Sets a flag that the next press in LateUpdate reads to mark that press as OnGui; LateUpdate
    /// clears it at the end of every frame, so it only counts if called in the same frame before
    /// LateUpdate.
    /// </summary>
    public void SetTouchDownHere(){
        TouchDown_IN_controll_Object=true;
    }

    /// <summary>
    /// Last frame's coordinate per slot, used to build Frame_delta.
    /// </summary>
    static Vector2[] prevframe = new Vector2[2];
    /// <summary>
    /// Index 0 and 1 are touch slots taken in Input.touches order; a slot with no touch reads the
    /// mouse position into coord, but its Down, Downed and Up stay false.
    /// </summary>
    public static bool[] Down =new bool[2];
    public static bool[] Up =new bool[2];
    public static bool[] Downed =new bool[2];
    public static bool[] Click =new bool[2];
    public static bool[] Moving =new bool[2];
    public static Vector2[] coord =new Vector2[2];
    public static Vector2[] start =new Vector2[2];
    public static Vector2[] final =new Vector2[2];
    public static Vector2[] delta =new Vector2[2];
    public static Vector2[] Frame_delta =new Vector2[2];

    public Texture2D CursorTex;
    public Texture2D CursorTexScaled;
    public static bool HideCursor=false;

    public static int WaterQuality=0;
    
    /// <summary>
    /// Works without the singleton; Show_Cursor looks it up by the "H_core" object if needed and
    /// only makes the cursor visible when CursorTex is assigned.
    /// </summary>
    public static void Hide_Cursor(){
        Cursor.visible=false;
        HideCursor=true;
    }
    public static void Show_Cursor(){
        if(singletone==null){
            singletone =  GameObject.Find("H_core").GetComponent<H_input>();
        }
        HideCursor=false;
        if(singletone.CursorTex!=null){
            Cursor.visible=true;
        }
    }
    
    public static Vector2 DblTapFirst;
    /// <summary>
    /// MMcoord is the mouse centred on the screen in the range -0.5..0.5 per axis; MMcoordRAW is
    /// 0..1.
    /// </summary>
    public static Vector2 MMcoord=new Vector2(0,0);
    public static Vector2 MMcoordRAW=new Vector2(0,0);
    public static Vector2 Mouse_Move_delta=new Vector2(0,0);

    void Start(){
        // Adds the click sound to each Button returned by Resources.FindObjectsOfTypeAll except
        // those named ROT_LEFT and ROT_RIGHT.
        Button[] buttonsArray = (Button[]) Resources.FindObjectsOfTypeAll (typeof(Button));
        foreach (Button bt in buttonsArray){
            if(bt.name!="ROT_LEFT" && bt.name!="ROT_RIGHT"){
                bt.onClick.AddListener (() => {H_Sound_Music.PlayClipAt(UI_ClickSound,Vector3.zero,1F,3F,25F);});
            }
        }
    }
    void Awake(){
        singletone=this;
        Cursor.SetCursor(CursorTex,Vector2.zero,CursorMode.Auto);
        // A vertical plane faces forward at z = PlaneIntersectHeight; otherwise the plane is
        // horizontal at y = PlaneIntersectHeight.
        if(VerticalPlane){
            intersPlane=new Plane(Vector3.forward,new Vector3(0F,0F,PlaneIntersectHeight));
        }else{
            intersPlane=new Plane(Vector3.up,new Vector3(0F,PlaneIntersectHeight,0F));
        }
    }
    public float PlaneIntersectHeight;
    public bool VerticalPlane;
    static Plane intersPlane;
    public static Vector3[] PlaneIntersect=new Vector3[2];

    public static float DivMultiplayer;
    
    void LateUpdate() {// меняет состояния чтоб определить что произошло на данном кадре с точкой касания
        bool q=true;
        // For example, on a 1920-pixel-wide screen a touch at (960,540) becomes (0.5, 0.28125).
        DivMultiplayer=1F/Screen.width;
        OverGui=EventSystemExtensions.IsPointerOverGameObjectCP(UnityEngine.EventSystems.EventSystem.current);
        Vector2 LastMousePosition=MMcoord;

        MMcoordRAW=new Vector2(Input.mousePosition.x/Screen.width,Input.mousePosition.y/Screen.height);
        MMcoord=new Vector2(Input.mousePosition.x/Screen.width-0.5F,Input.mousePosition.y/Screen.height-0.5F);
        // In stereo the screen is split into top and bottom halves, and y is remapped so each half
        // again spans -0.5..0.5; for example, y 0.25 (the centre of the top half) becomes 0, and
        // -0.25 also becomes 0.
        if(H_camera.Stereo3D){
            if(MMcoord.y>0F){
                MMcoord.y*=2F;
                MMcoord.y-=0.5F;
            }else{
                MMcoord.y*=2F;
                MMcoord.y+=0.5F;
            }
        }
        Mouse_Move_delta=MMcoord-LastMousePosition;
        DoubleClickTap=false;
        // dbltaptimer runs down to 0 with H_Core.TF. Once set to 0.1, dbltaptimer_checkOff counts
        // up and clears DoubleClick_catch after passing 0.3. DoubleClickTap therefore lasts one
        // frame, while DoubleClick_catch lasts longer.
        H_math.FadeTF(ref dbltaptimer,0F,1F);
        if(dbltaptimer_checkOff!=0F){
            dbltaptimer_checkOff+=H_Core.TF;
            if(dbltaptimer_checkOff>0.3F){
                dbltaptimer_checkOff=0F;
                DoubleClick_catch=false;
            }
        }

        int touchCount=Input.touchCount;
        for(int t=0;t<2;t++){// точка касания
            int touchID=-1;// ID тача
            if(t<touchCount){
                touchID=Input.touches[t].fingerId;
                // Finger IDs above 2 make this slot behave as if it had no touch.
                if(touchID>2){
                    touchID=-1;
                }
                if(touchID==1){
                    Moving[1]=false;
                    Click[1]=false;
                }
            }
            Click[t]=false;
            Down[t]=touchID!=-1 && Input.touches[t].phase == TouchPhase.Began;
            Downed[t]=touchID!=-1 && (Input.touches[t].phase == TouchPhase.Stationary || Input.touches[t].phase == TouchPhase.Moved);
            Up[t]=touchID!=-1 && (Input.touches[t].phase == TouchPhase.Ended || Input.touches[t].phase == TouchPhase.Canceled);
            if(touchID!=-1){
                coord[t]=new Vector2(Input.touches[t].position.x,Input.touches[t].position.y)*DivMultiplayer;
            }else{
                coord[t]=new Vector2(Input.mousePosition.x,Input.mousePosition.y)*DivMultiplayer;
            }
            
            if(Down[t]==true){ // если ряд событий чтоб определить произошел ли клик и определить start & delta
                // OnGui is decided only at the moment of a press and keeps that value until the
                // next press.
                OnGui=EventSystemExtensions.IsPointerOverGameObjectCP(UnityEngine.EventSystems.EventSystem.current) || TouchDown_IN_controll_Object==q; // определяем точка касания на гуи или на игре
                Downed[t]=false;
                if(t==0){// один раз на первый тач проверяем на даблтаб
                    if(dbltaptimer<=0){
                        dbltaptimer=0.7F;
                        DblTapFirst=coord[t];
                    }else{
                        // A second press within 0.05 on both axes while the timer runs counts as a
                        // double tap; for example, first (0.40,0.30) then (0.43,0.27) qualifies,
                        // but (0.46,0.30) restarts the timer as a new first tap.
                        if(Mathf.Abs(DblTapFirst.x-coord[t].x)<0.05F && Mathf.Abs(DblTapFirst.y-coord[t].y)<0.05F){
                            dbltaptimer=0F;
                            DoubleClickTap=true;
                            DoubleClick_catch=true;
                            dbltaptimer_checkOff=0.1F;
                        }else{
                            DblTapFirst=coord[t];
                            dbltaptimer=0.7F;
                        }
                    }
                }
                // Resetting start and prevframe here makes delta and Frame_delta zero on the press
                // frame.
                prevframe[t]=start[t]=coord[t];
                Frame_delta[t]=delta[t]=new Vector2(0,0);
                Moving[t]=false;
                Click[t]=false;
                delta[t]= start[t]-coord[t];
                Frame_delta[t]= coord[t]-prevframe[t];
                prevframe[t]=coord[t];
                
                // Dividing by DivMultiplayer turns coord back into pixels for ScreenPointToRay. If
                // the ray misses the plane, PlaneIntersect keeps its previous value.
                Ray rayToIntersect=H_camera.CurCamera.GetComponent<Camera>().ScreenPointToRay(coord[t]/DivMultiplayer);
                if(H_camera.Stereo3D){
                    if(H_UI_Resizer.DefaultCamAction){
                        rayToIntersect=H_camera.CurCamera.FirstEyeCamera.GetComponent<Camera>().ScreenPointToRay(coord[t]/DivMultiplayer);
                    }else{
                        rayToIntersect=H_camera.CurCamera.SecondEyeCamera.GetComponent<Camera>().ScreenPointToRay(coord[t]/DivMultiplayer);
                    }
                }
                float d=0F;
                if(intersPlane.Raycast(rayToIntersect,out d)){
                    PlaneIntersect[t]=rayToIntersect.GetPoint(d);
                }
            }else if(Downed[t]==true){// ряд событий при  movit
                // delta is start minus current, so dragging right gives a negative x.
                delta[t]=start[t]-coord[t];
                Frame_delta[t]=coord[t]-prevframe[t];
                prevframe[t]=coord[t];
                Ray rayToIntersect=H_camera.CurCamera.GetComponent<Camera>().ScreenPointToRay(coord[t]/DivMultiplayer);
                if(H_camera.Stereo3D){
                    if(H_UI_Resizer.DefaultCamAction){
                        rayToIntersect=H_camera.CurCamera.FirstEyeCamera.GetComponent<Camera>().ScreenPointToRay(coord[t]/DivMultiplayer);
                    }else{
                        rayToIntersect=H_camera.CurCamera.SecondEyeCamera.GetComponent<Camera>().ScreenPointToRay(coord[t]/DivMultiplayer);
                    }
                }
                float d=0F;
                if(intersPlane.Raycast(rayToIntersect,out d)){
                    PlaneIntersect[t]=rayToIntersect.GetPoint(d);
                }
                
                if(!Moving[t]){
                    // A drag becomes Moving once it passes 0.02 of the screen width on either axis
                    // (about 38 px at 1920 wide). It stays Moving until release.
                    if(Mathf.Abs(delta[t].x)>0.02F || Mathf.Abs(delta[t].y)>0.02F){
                        Moving[t]=true;
                    }
                }
            }else if(Up[t]==true){// событие при up
                // A release counts as a Click only if the touch never became Moving.
                if(Moving[t]==false){
                    Click[t]=true;
                    final[t]=coord[t];
                }
                Moving[t]=false;
                Downed[t]=false;
            }
        }

        // When the first finger lifts while the second is held, slot 0 takes over slot 1's start
        // and deltas, so code reading slot 0 continues with the remaining finger's drag.
        if(Up[0] && Downed[1] && touchCount>0){
            start[0]=start[1];
            delta[0]= start[1]-coord[1];
            Frame_delta[0]= coord[1]-prevframe[1];
            prevframe[0]=coord[1];
        }

        //max 2 touches
        if(touchCount==2 && EventSystemExtensions.IsPointerOverGameObjectCP(UnityEngine.EventSystems.EventSystem.current)==false){
            // Pinch zoom: the distance is remembered when the second finger presses. Each frame
            // both are held, Zoom moves by (old − new distance) × 1.5 × Zoom_speed, with the sign
            // set by InvZoom. For example, 0.30 → 0.25 adds 0.075 × Zoom_speed. The distance
            // updates even when the camera is locked.
            float firstTouchDistance=0F;

            if(Down[1]==true){
                RememberTouchesDst=H_math.FindDistance2D(coord[0],coord[1]);
            }
            if(Downed[0]==true && Downed[1]==true){
                firstTouchDistance=H_math.FindDistance2D(coord[0],coord[1]);
                if(H_camera.CurCamera.LockCameraControl==false){
                    if(H_Settings.singletone.InvZoom.isOn){
                        H_camera.CurCamera.Zoom-=(RememberTouchesDst-firstTouchDistance)*1.5F * H_camera.CurCamera.Zoom_speed;
                    }else{
                        H_camera.CurCamera.Zoom+=(RememberTouchesDst-firstTouchDistance)*1.5F * H_camera.CurCamera.Zoom_speed;
                    }
                }
                RememberTouchesDst=firstTouchDistance;
            }
        }
        TouchDown_IN_controll_Object=false;
    }
    /// <summary>
    /// Kept between frames so each zoom step compares with the previous frame's distance.
    /// </summary>
    static float RememberTouchesDst=0;

}
