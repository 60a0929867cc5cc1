/*
 * Drives one scene camera by putting it under a generated holder object: the holder carries pan
 * position and rotation, and the camera's own local z carries zoom. Each LateUpdate reads mouse,
 * touch, keyboard and gamepad input into requested pan, rotation and zoom values, then clamps
 * them, smooths them and applies them, with hand-held drift and shake layered on top. Zoom past
 * either end of its range switches into or out of a first-person view of T_Core.MyShip. The static
 * CurCamera marks the active controller, and the ChangeCamera overloads move that role by
 * disabling the old camera, listener, eye cameras and child emitters and enabling the new ones.
 * ResetStereo3D builds or removes a pair of cloned eye cameras for side-by-side or over-under
 * stereo, and Set3Dsettings positions them. Awake must run first, because LateUpdate and
 * Exit_firstPerson reach the holder through transform.parent.
 */
using UnityEngine;
				
public class H_camera : MonoBehaviour {

    /// <summary>
    /// Global stereo switch shared by all instances; ResetStereo3D reads it to decide whether to
    /// build eye cameras or to destroy them.
    /// </summary>
    public static bool Stereo3D;
    /// <summary>
    /// When true, the eyes are stacked top and bottom with half-height viewports and the UI root is
    /// squashed to half height; when false, they sit left and right.
    /// </summary>
    public static bool Stereo3D_splitVertical;
    /// <summary>
    /// With Stereo3D also on, LateUpdate lets only one eye camera render per frame, alternating
    /// between them, and switches the two UI cameras in step.
    /// </summary>
    public static bool Stereo3D_optimized;
    /// <summary>
    /// Base sideways offset of each eye in the parent camera's local units: the first eye goes to
    /// minus this value and the second to plus it, and Set3Dsettings scales it down for some views.
    /// </summary>
    public static float Stereo3D_eyeDst = 0.001f;
    /// <summary>
    /// Yaw in degrees given to the eyes with opposite signs: the first eye gets plus this value and
    /// the second minus it, about local Y.
    /// </summary>
    public static float Stereo3D_depth = 0.1f;
    /// <summary>
    /// ResetStereo3D copies this into Input.gyro.enabled and clears it if the gyro reads back as
    /// off; when it stays set, hand-held drift and rotation smoothing are turned off on CurCamera.
    /// </summary>
    bool Rotation_as_VR;
    /// <summary>
    /// When set, ResetStereo3D turns off smooth panning on the stereo path.
    /// </summary>
    bool Accelerometr_movement;
    float Accelerometr_movement_speed = 1;

    /// <summary>
    /// Clones of the camera, created by ResetStereo3D and parented to it, and destroyed again when
    /// stereo is turned off. The ChangeCamera overloads test only FirstEyeCamera before using both,
    /// so the two are expected to exist together.
    /// </summary>
    public GameObject FirstEyeCamera;
    public GameObject SecondEyeCamera;
    /// <summary>
    /// Sets each eye's local x offset and opposite yaw from Stereo3D_eyeDst and Stereo3D_depth,
    /// scaling the separation by the current view: 0.1 when the active camera is named CameraNPC,
    /// 0.25 while T_Core.MyShip.UnderAbordage is non-null, 0.06 in first person, and 1 otherwise.
    /// Example: eyeDst 0.001 in first person gives x of -0.00006 and +0.00006. Each eye is handled
    /// only if it exists, so the call is harmless after the eyes are destroyed.
    /// </summary>
    public void Set3Dsettings()
    {
        if(FirstEyeCamera!=null)
        {
            Vector3 la = FirstEyeCamera.transform.localPosition;
            // The name test reads the static active controller, not this instance, so CurCamera
            // must already be set.
            if (CurCamera.gameObject.name == "CameraNPC")
            {
                la.x = -Stereo3D_eyeDst * 0.1f; //Автоматически точнее но вы можете настроить сами
            }
            else
            {
                // Without a ship only the first-person flag picks the scale; with a ship the
                // UnderAbordage check comes first and overrides first person.
                if (T_Core.MyShip != null)
                {
                    if (T_Core.MyShip.UnderAbordage != null)
                    {
                        la.x = -Stereo3D_eyeDst * 0.25f; //Автоматически точнее но вы можете настроить сами
                    }
                    else
                    {
                        if (Auto_camera.FirstPerson)
                            la.x = -Stereo3D_eyeDst * 0.06f; //Автоматически точнее но вы можете настроить сами
                        else
                            la.x = -Stereo3D_eyeDst;

                    }
                }
                else
                {
                    if (Auto_camera.FirstPerson)
                        la.x = -Stereo3D_eyeDst * 0.06f;
                    else
                        la.x = -Stereo3D_eyeDst;
                }
            }
            // Only x and y are rewritten; z keeps its existing value, which ResetStereo3D set to
            // zero when it made the eye.
            la.y = 0;
            FirstEyeCamera.transform.localPosition = la;
            // Equal and opposite yaw on the two eyes sets the convergence; the second eye below
            // uses minus Stereo3D_depth.
            FirstEyeCamera.transform.localRotation = Quaternion.Euler(0, Stereo3D_depth, 0);
        }
        // Same choice of scale as the first eye, with the sign of the x offset flipped.
        if (SecondEyeCamera != null)
        {
            Vector3 la = SecondEyeCamera.transform.localPosition;
            if (CurCamera.gameObject.name == "CameraNPC")
            {
                la.x = Stereo3D_eyeDst * 0.1f; //Автоматически точнее но вы можете настроить сами
            }
            else
            {
                if (T_Core.MyShip != null)
                {
                    if (T_Core.MyShip.UnderAbordage != null)
                    {
                        la.x = Stereo3D_eyeDst * 0.25f; //Автоматически точнее но вы можете настроить сами
                    }
                    else
                    {
                        if (Auto_camera.FirstPerson)
                            la.x = Stereo3D_eyeDst * 0.06f; //Автоматически точнее но вы можете настроить сами
                        else
                            la.x = Stereo3D_eyeDst;
                    }
                }
                else
                {
                    if (Auto_camera.FirstPerson)
                        la.x = Stereo3D_eyeDst * 0.06f;
                    else
                        la.x = Stereo3D_eyeDst;
                }
            }
            la.y = 0;
            SecondEyeCamera.transform.localPosition = la;
            SecondEyeCamera.transform.localRotation = Quaternion.Euler(0, -Stereo3D_depth, 0);
        }
    }
    /// <summary>
    /// Applies the current Stereo3D flag. When on, it sets the scaled cursor and the stereo UI
    /// layout and, only if no eye cameras exist yet, clones this camera into two eyes that take
    /// over its culling mask while the original camera is disabled. When off, it restores the
    /// normal cursor and UI, gives the culling mask back and destroys the eyes. Either way it ends
    /// with Set3Dsettings. Awake and both ChangeCamera overloads call it after CurCamera has been
    /// set.
    /// </summary>
    public void ResetStereo3D()
    {
        if (Stereo3D)
        {
            Cursor.SetCursor(H_input.singletone.CursorTexScaled, Vector2.zero, CursorMode.Auto);
            H_UI_Resizer.singletone.transform.position = Vector3.zero;
            H_UI_Resizer.singletone.CameraUI.gameObject.SetActive(true);
            H_UI_Resizer.singletone.CameraUI_3D.gameObject.SetActive(true);
            // The UI root's vertical scale follows the layout: half height for over-under eyes,
            // full size for side-by-side.
            if (Stereo3D_splitVertical)
            {
                H_UI_Resizer.singletone.transform.localScale = new Vector3(1, 0.5f, 1);
            }
            else
            {
                H_UI_Resizer.singletone.transform.localScale = new Vector3(1, 1, 1);
            }
            // Reading the gyro back after setting it shows whether it actually switched on; if it
            // did not, the VR rotation flag is dropped so the settings below stay untouched.
            Input.gyro.enabled = Rotation_as_VR;


            if(!Input.gyro.enabled && Rotation_as_VR)
            {
                Rotation_as_VR = false;
            }

            if(Accelerometr_movement)
            {
                Smooth_Camera_Paning = false;
            }
            // These flags are changed on CurCamera, not on this instance.
            if(Rotation_as_VR)
            {
                CurCamera.InHand_Mode = false;
                CurCamera.Smooth_Camera_Rotation = false;
            }

            Vector3 laurRot = CurCamera.transform.localPosition;
            // Eyes are built once; while SecondEyeCamera exists, later calls only refresh the
            // cursor, the UI and the offsets.
            if (SecondEyeCamera == null)
            {
                // Instantiate copies the whole object, H_camera included, and the copy's Awake
                // runs at once: it strips the image effects, wraps the copy in a new root holder
                // and disables its Camera. The children are then removed, the copy is moved under
                // this camera, and its emptied holder (LaObject) is destroyed.
                SecondEyeCamera = GameObject.Instantiate(CurCamera.gameObject);
                for (int i = 0; i < SecondEyeCamera.transform.childCount; i++)
                {
                    // Destroy is deferred to the end of the frame, so childCount stays stable
                    // during this loop and every child gets queued.
                    Destroy(SecondEyeCamera.transform.GetChild(i).gameObject);
                }
                GameObject LaObject = SecondEyeCamera.transform.parent.gameObject;
                SecondEyeCamera.transform.parent = CurCamera.transform;
                // The copy's Awake always leaves its Camera disabled, because either InitialCamera
                // is off or CurCamera is already set, so it is switched back on here.
                SecondEyeCamera.GetComponent<Camera>().enabled = true;
                if (Stereo3D_splitVertical)
                {
                    SecondEyeCamera.GetComponent<Camera>().aspect = (SecondEyeCamera.GetComponent<Camera>().aspect);
                    // Over-under: the second eye draws the bottom half of the screen and the first
                    // eye, below, the top half.
                    SecondEyeCamera.GetComponent<Camera>().rect = new Rect(0, 0, 1, 0.5f);
                }
                else
                {
                    // Side-by-side: the second eye's viewport starts at the horizontal middle of
                    // the screen, and ResetAspect recomputes the aspect ratio from the new
                    // viewport.
                    SecondEyeCamera.GetComponent<Camera>().rect = new Rect(0.5f, 0, 1, 1);
                    SecondEyeCamera.GetComponent<Camera>().ResetAspect();
                }
                // The eye sits at +eyeDst on local x with y and z zeroed; Set3Dsettings, at the
                // end of the method, then rescales x for the current view.
                Vector3 LaPos = SecondEyeCamera.transform.localPosition;
                LaPos.x = Stereo3D_eyeDst;
                LaPos.y = 0;
                LaPos.z = 0;
                SecondEyeCamera.transform.localPosition = LaPos;
                SecondEyeCamera.transform.localRotation = Quaternion.Euler(0, -Stereo3D_depth, 0);
                SecondEyeCamera.transform.localScale = CurCamera.transform.localScale;
                // DestroyImmediate removes the copy's controller and audio listener at once, so
                // the clone cannot act as a second controller or a second listener.
                DestroyImmediate(SecondEyeCamera.GetComponent<H_camera>());
                DestroyImmediate(SecondEyeCamera.GetComponent<AudioListener>());
                DestroyImmediate(LaObject);
              
                // The first eye is built the same way, mirrored: left or top viewport, -eyeDst on
                // x and +Stereo3D_depth yaw.
                FirstEyeCamera = GameObject.Instantiate(CurCamera.gameObject);
                for (int i = 0; i < FirstEyeCamera.transform.childCount; i++)
                {
                    Destroy(FirstEyeCamera.transform.GetChild(i).gameObject);
                }
                GameObject LaObject2 = FirstEyeCamera.transform.parent.gameObject;
                FirstEyeCamera.transform.parent = CurCamera.transform;
                FirstEyeCamera.GetComponent<Camera>().enabled = true;
                if (Stereo3D_splitVertical)
                {
                    FirstEyeCamera.GetComponent<Camera>().aspect = (FirstEyeCamera.GetComponent<Camera>().aspect);
                    // Over-under: the first eye takes the top half, from y 0.5 upward.
                    FirstEyeCamera.GetComponent<Camera>().rect = new Rect(0, 0.5f, 1, 0.5f);
                }
                else
                {
                    // Side-by-side: the first eye takes the left half.
                    FirstEyeCamera.GetComponent<Camera>().rect = new Rect(0f, 0, 0.5f, 1f);
                    FirstEyeCamera.GetComponent<Camera>().ResetAspect();
                }
                LaPos = FirstEyeCamera.transform.localPosition;
                LaPos.x = -Stereo3D_eyeDst;
                LaPos.y = 0;
                LaPos.z = 0;
                FirstEyeCamera.transform.localPosition = LaPos;
                FirstEyeCamera.transform.localRotation = Quaternion.Euler(0, Stereo3D_depth, 0);
                FirstEyeCamera.transform.localScale = CurCamera.transform.localScale;
                DestroyImmediate(FirstEyeCamera.GetComponent<H_camera>());
                DestroyImmediate(FirstEyeCamera.GetComponent<AudioListener>());
                DestroyImmediate(LaObject2);
                // Both eyes take the original camera's culling mask, then the original is set to
                // cull everything and disabled, so only the eyes draw the scene. When stereo is
                // turned off, the mask is read back from SecondEyeCamera.
                Camera LaCAM = SecondEyeCamera.GetComponent<Camera>();
                int LA = CurCamera.GetComponent<Camera>().cullingMask;
                 FirstEyeCamera.GetComponent<Camera>().cullingMask = LA;
                 LaCAM.cullingMask = LA;
                CurCamera.GetComponent<Camera>().cullingMask = 0;
                CurCamera.GetComponent<Camera>().enabled = false;
                // Each eye clears its own viewport to the background colour instead of using the
                // clear mode it inherited.
                FirstEyeCamera.GetComponent<Camera>().clearFlags = CameraClearFlags.SolidColor;
                SecondEyeCamera.GetComponent<Camera>().clearFlags = CameraClearFlags.SolidColor;
            }
            H_UI_Resizer.singletone.GetComponent<H_UI_Resizer>().CallFixedUpdate();
        }
        else
        {
            // Mono path: normal cursor, full-size UI root, 2D UI camera on and 3D UI camera off.
            Cursor.SetCursor(H_input.singletone.CursorTex, Vector2.zero, CursorMode.Auto);
            H_UI_Resizer.singletone.transform.position = Vector3.zero;
            H_UI_Resizer.singletone.transform.localScale = new Vector3(1, 1, 1);
            H_UI_Resizer.singletone.CameraUI.gameObject.SetActive(true);
            H_UI_Resizer.singletone.CameraUI_3D.gameObject.SetActive(false);
            // The culling mask is restored from the second eye before the eyes are destroyed;
            // without eyes, the current mask is kept.
            if (SecondEyeCamera != null)
                CurCamera.GetComponent<Camera>().cullingMask = SecondEyeCamera.GetComponent<Camera>().cullingMask;
            CurCamera.GetComponent<Camera>().enabled = true;
            // After DestroyImmediate the fields compare equal to null under Unity's overloaded
            // equality, so the next call with stereo on builds fresh eyes.
            if (SecondEyeCamera != null)
                DestroyImmediate(SecondEyeCamera);
            if (FirstEyeCamera != null)
                DestroyImmediate(FirstEyeCamera);
            H_UI_Resizer.singletone.GetComponent<H_UI_Resizer>().CallFixedUpdate();
        }
        // Runs on both branches; after the mono branch the null checks in Set3Dsettings skip the
        // destroyed eyes.
        Set3Dsettings();
    }

    /// <summary>
    /// The holder created in Awake; null until Awake has run.
    /// </summary>
    public GameObject CamHolder
    {
        get { return camHolder; }
    }
    /// <summary>
    /// Awake names such a camera's holder H_camera_holder_INITIAL and makes the camera CurCamera if
    /// none is set yet; any later initial camera is disabled like the others.
    /// </summary>
    public bool InitialCamera; //Может только одна камера с этим параметром быть включена
    /// <summary>
    /// When true, LateUpdate ignores pan, rotation and zoom input, but the follow target, limits,
    /// smoothing, shake and the first-person checks still run.
    /// </summary>
    public bool LockCameraControl;
    public static H_camera CurCamera; //Только одна камера может быть активной в один момент времени (мы урезаем всю обработку не нужных камер)
    Quaternion rotFix = new Quaternion(0f, 0f, 0.7071f, 0f); 
    private GameObject camHolder; //Родитель всегда является пиводом для всех вращений и сдвигов
    /// <summary>
    /// Restores third-person framing: clears the first-person flag, asks the ship for view 0, sets
    /// the zoom range to 1.3..5.5 with speed 6 and field of view 35, resets hand-held offsets, and
    /// sets a pitch window of 22 ±25 with Rot_X 372, which equals 12 degrees. LateUpdate normalizes
    /// that direction to 382, so the window is 357..407 and 372 already lies inside it. Rotation is
    /// applied to the holder at once, and panning is then smoothed and aligned to
    /// Auto_camera.singletone, 0.35 higher.
    /// </summary>
    public void Exit_firstPerson()
    {
        Auto_camera.FirstPerson = false;
        T_Core.MyShip.SetShipView(0);
        // Zoom is reset only when UnderAbordage is null; the range below is set in both cases.
        if (T_Core.MyShip.UnderAbordage == null)
        {
            Zoom = 1.3f;
            Zoom_targ = 2.0f;
        }
            Zoom_min = 1.3f;
        Zoom_max = 5.5f;
        Zoom_speed = 6f;
        GetComponent<Camera>().fieldOfView = 35;
        transform.localPosition = Vector3.zero;
        posOfsX = 0f;
        posOfsY = 0f;
        posOfsZ = 0f;
        ShakingAmplitude = 5;
        TARGposOfsX = 0f;
        TARGposOfsY = 0f;
        TARGposOfsZ = 0f;
        Rot_Limit_X_direction = 22;
        Rot_Limit_X_value = 25;
        Rot_X = 372;
        Targ_Rot_X = 372;
        // A root holder takes world rotation and a parented holder takes local rotation, the same
        // rule LateUpdate uses.
        if (transform.parent.parent == null)
        {
            transform.parent.rotation = Quaternion.Euler(Targ_Rot_X, Targ_Rot_Z, Rot_Y);
        }
        else
        {
            transform.parent.localRotation = Quaternion.Euler(Targ_Rot_X, Targ_Rot_Z, Rot_Y);
        }
        Smooth_Camera_Paning = true;
        // The requested and the applied vertical pan are both zeroed, so the aligned object sets
        // the height from the next frame on.
        PaningY_targ=PaningY = 0f;
        Pan_align_offset = new Vector3(0, 0.35f, 0);
        InHand_Amplituda = 0.1f;
        Pan_As_Align_To_Object = Auto_camera.singletone.transform;
    }
    /// <summary>
    /// Makes the scene object with this name the active controller. The outgoing controller has its
    /// script, Camera, listener, eye cameras and up to three child emitters turned off; the
    /// incoming one has them turned on, with emitters 0 and 1 following Events.RAIN and Events.WIND
    /// and emitter 2 always on, the cursor mode set from its own flags, and stereo applied again.
    /// Passing the current name does nothing. If no object with that name has a Camera, the old
    /// controller is still disabled and CurCamera keeps pointing at it.
    /// </summary>
    public static void ChangeCamera(string CameraName)
    {
        if (CurCamera != null && CurCamera.name != CameraName)
        {
            CurCamera.enabled = false;
            CurCamera.GetComponent<Camera>().enabled = false;
            if (CurCamera.GetComponent<AudioListener>() != null)
                CurCamera.GetComponent<AudioListener>().enabled = false;
            if (CurCamera.FirstEyeCamera != null)
            {
                CurCamera.FirstEyeCamera.GetComponent<Camera>().enabled = false;
                CurCamera.SecondEyeCamera.GetComponent<Camera>().enabled = false;
            }
            // Emitter handling depends on child order and is keyed on child 1 having a
            // ParticleSystem; child 2 is handled only when it exists and has one.
            if (CurCamera.transform.childCount > 1)
                if (CurCamera.transform.GetChild(1).GetComponent<ParticleSystem>() != null)
                {
                    CurCamera.transform.GetChild(0).GetComponent<ParticleSystem>().enableEmission = false;
                    CurCamera.transform.GetChild(1).GetComponent<ParticleSystem>().enableEmission = false;
                    if(CurCamera.transform.childCount>=3)
                    if (CurCamera.transform.GetChild(2).GetComponent<ParticleSystem>() != null)
                    {
                        CurCamera.transform.GetChild(2).GetComponent<ParticleSystem>().enableEmission = false;
                    }
               
                }
        }
        if (CurCamera == null || CurCamera.name != CameraName)
        {
            GameObject NewCam = GameObject.Find(CameraName);

            if (NewCam != null)
                if (NewCam.GetComponent<Camera>() != null)
                {
                    // The found object must also carry H_camera; only its Camera is checked.
                    CurCamera = NewCam.GetComponent<H_camera>();
                    CurCamera.enabled = true;
                    if(CurCamera.FirstEyeCamera!=null)
                    {
                        CurCamera.FirstEyeCamera.GetComponent<Camera>().enabled = true;
                        CurCamera.SecondEyeCamera.GetComponent<Camera>().enabled = true;
                    }
                    CurCamera.GetComponent<Camera>().enabled = true;
                    if (CurCamera.GetComponent<AudioListener>() != null)
                        CurCamera.GetComponent<AudioListener>().enabled = true;
                    // A mouse-look camera locks and hides the cursor; any other shows it and
                    // confines it to the window when the LockCursorInWindow setting is on.
                    if (CurCamera.Rot_By_MouseMove_lock_cursor)
                    {
                        Cursor.lockState = (CursorLockMode.Locked);
                        H_input.Hide_Cursor();
                    }
                    else
                    {
                        H_input.Show_Cursor();
                        if (H_Settings.singletone.LockCursorInWindow.isOn)
                        {
                            Cursor.lockState = (CursorLockMode.Confined);
                        }
                        else
                        {
                            Cursor.lockState = (CursorLockMode.None);
                        }
                    }

                    // Transparent objects are sorted along the camera's view direction rather than
                    // by distance from the camera's position.
                    NewCam.GetComponent<Camera>().transparencySortMode = TransparencySortMode.Orthographic;
					Camera.SetupCurrent(NewCam.GetComponent<Camera>());
                    if (CurCamera.transform.childCount>1)
                        if (CurCamera.transform.GetChild(1).GetComponent<ParticleSystem>() != null)
                        {
                            CurCamera.transform.GetChild(0).GetComponent<ParticleSystem>().enableEmission = Events.RAIN;
                            CurCamera.transform.GetChild(1).GetComponent<ParticleSystem>().enableEmission = Events.WIND;
                            if (CurCamera.transform.childCount >= 3)
                                if (CurCamera.transform.GetChild(2).GetComponent<ParticleSystem>() != null)
                                {
                                    CurCamera.transform.GetChild(2).GetComponent<ParticleSystem>().enableEmission = true;
                                }

                        }
                    // Stereo is applied after CurCamera points at the new controller, because
                    // ResetStereo3D and Set3Dsettings read CurCamera.
                    NewCam.GetComponent<H_camera>().ResetStereo3D();
                }
        }
    }
    /// <summary>
    /// Same switch, by Camera reference, with one extra step: the first time a camera is switched
    /// to, its local rotation and Rot_X and Rot_Z are stored, and every later switch restores them,
    /// so the camera comes back to the angle it had on that first switch. Following a target is
    /// turned off on every switch. CameraLink must be non-null and carry H_camera. Here stereo is
    /// applied before the emitters are set.
    /// </summary>
    public static void ChangeCamera(Camera CameraLink)
    {
        if (CurCamera == null || CurCamera.GetComponent<Camera>()!=CameraLink)
        {
			H_camera LocalCam = CameraLink.GetComponent<H_camera>();


            // Example: the first switch happens with Rot_X 30, so 30 is stored; the player pitches
            // to 50; the next switch sets Rot_X and Targ_Rot_X back to 30.
            if(!LocalCam.CapturetAngle)
            {
                LocalCam.wasRot = CameraLink.transform.localRotation;
                LocalCam.RotX_was = LocalCam.Rot_X;
                LocalCam.RotZ_was = LocalCam.Rot_Z;
                LocalCam.CapturetAngle = true;
            }
            else
            {
                CameraLink.transform.localRotation = LocalCam.wasRot;
                LocalCam.Targ_Rot_X=LocalCam.Rot_X = LocalCam.RotX_was;
                LocalCam.Targ_Rot_Z = LocalCam.Rot_Z = LocalCam.RotZ_was;
            }

			// Turned off on every switch, so a follow target set on the incoming camera no longer
			// steers its pitch and yaw.
			LocalCam.Rot_As_Fallow_Active = false;

            // The outgoing controller is fully switched off, the same way as in the overload that
            // takes a name.
            if (CurCamera != null)
            {
                CurCamera.enabled = false;
                if (CurCamera.FirstEyeCamera != null)
                {
                    CurCamera.FirstEyeCamera.GetComponent<Camera>().enabled = false;
                    CurCamera.SecondEyeCamera.GetComponent<Camera>().enabled = false;
                }
                CurCamera.GetComponent<Camera>().enabled = false;
                if (CurCamera.GetComponent<AudioListener>() != null)
                    CurCamera.GetComponent<AudioListener>().enabled = false;
                if (CurCamera.transform.childCount > 1 && CurCamera.transform.GetChild(1).GetComponent<ParticleSystem>() != null)
                {
                    CurCamera.transform.GetChild(0).GetComponent<ParticleSystem>().enableEmission = false;
                    CurCamera.transform.GetChild(1).GetComponent<ParticleSystem>().enableEmission = false;
                    if (CurCamera.transform.childCount >= 3)
                        if (CurCamera.transform.GetChild(2).GetComponent<ParticleSystem>() != null)
                        {
                            CurCamera.transform.GetChild(2).GetComponent<ParticleSystem>().enableEmission = false;
                        }

                }
            }

            if (CameraLink != null)
            {
                
                 CurCamera = CameraLink.GetComponent<H_camera>();

               
  
                CurCamera.enabled = true;
                if (CurCamera.FirstEyeCamera != null)
                {
                    CurCamera.FirstEyeCamera.GetComponent<Camera>().enabled = true;
                    CurCamera.SecondEyeCamera.GetComponent<Camera>().enabled = true;
                }
                CurCamera.GetComponent<Camera>().enabled = true;
                if (CurCamera.GetComponent<AudioListener>() != null)
                    CurCamera.GetComponent<AudioListener>().enabled = true;
                if (CurCamera.Rot_By_MouseMove_lock_cursor)
                {
                    Cursor.lockState = (CursorLockMode.Locked);
                    H_input.Hide_Cursor();
                }
                else
                {
                    H_input.Show_Cursor();
                    if (H_Settings.singletone.LockCursorInWindow.isOn)
                    {
                        Cursor.lockState = (CursorLockMode.Confined);
                    }
                    else
                    {
                        Cursor.lockState = (CursorLockMode.None);
                    }
                }
                // The incoming camera gets the same transparency sorting, current-camera setup and
                // stereo step as in the overload that takes a name.
                CameraLink.transparencySortMode = TransparencySortMode.Orthographic;
				Camera.SetupCurrent(CameraLink.GetComponent<Camera>());
                CameraLink.GetComponent<H_camera>().ResetStereo3D();


                if (CurCamera.transform.childCount > 1 && CurCamera.transform.GetChild(1).GetComponent<ParticleSystem>() != null)
                {
                    CurCamera.transform.GetChild(0).GetComponent<ParticleSystem>().enableEmission = Events.RAIN;
                    CurCamera.transform.GetChild(1).GetComponent<ParticleSystem>().enableEmission = Events.WIND;
                    if (CurCamera.transform.childCount >= 3)
                        if (CurCamera.transform.GetChild(2).GetComponent<ParticleSystem>() != null)
                        {
                            CurCamera.transform.GetChild(2).GetComponent<ParticleSystem>().enableEmission = true;
                        }
                }
            }
        }
    }
    Vector3 initial = new Vector3(90, 180, 0); //Стартовый угол, когда camera holder паралелен ground
    /// <summary>
    /// Adds to the accumulated shake, so calls stack. LateUpdate caps CamShk at
    /// MaximalShakingAccumulation and drains it by ShakingFalloffSpeed per second; two calls of 30
    /// give 60, which falls to 0 in 1.2 s at the default 50. CurCamera must be set.
    /// </summary>
    public static void ShakeOnce(float powerDefault30)
    {
            CurCamera.CamShk += powerDefault30;
    }
    /// <summary>
    /// Raises CamShk to the given level but never adds to it, so a call every frame holds the shake
    /// near that level instead of piling it up.
    /// </summary>
    public static void ShakeRegular(float powerDefault20)
    {
        if (CurCamera.CamShk < powerDefault20)
            CurCamera.CamShk = powerDefault20;
        
    }
    public int SmoothPowerPanMin0 = 1; //В отличае от поворота мы приближаем целевое значение методом умножения. Так то и лучше. Цифра больше = медленнее приближение
    public int SmoothPowerRotMin0 = 1; //В отличае от поворота мы приближаем целевое значение методом умножения. Так то и лучше. Цифра больше = медленнее приближение
    /// <summary>
    /// Half-range of the random drift targets on each axis in InHand_Mode; entering first person
    /// sets 0.007 and Exit_firstPerson sets 0.1.
    /// </summary>
    public float InHand_Amplituda = 0.25f;
    public float Pan_Speed = 15;
    public bool Pan_As_Align_Active = true;
    public float Rot_Speed = 200; //Множитель для управлением камерой. Измеряется в градусах
    public bool Rot_As_Fallow_Active = true;
    public float Zoom_speed = 2; // Для всех множителей зуммирования
    /// <summary>
    /// Longest zoom distance; while in first person, a requested Zoom above this calls
    /// Exit_firstPerson.
    /// </summary>
    public float Zoom_max = 10;
    /// <summary>
    /// Removes the listed image-effect components, then puts a new holder between this camera and
    /// its parent. The holder is placed Zoom units ahead along the camera's forward axis with the
    /// camera's rotation, and the camera is reset to the holder's origin, so the zoom step in
    /// LateUpdate, which pulls it back by Zoom on local z, restores the starting view. Example: a
    /// camera at (0,10,0) looking straight down with Zoom 5 gets a holder at (0,5,0). Pan and
    /// rotation state are seeded from the holder, and only the first initial camera stays active.
    /// </summary>
    void Awake()
    {
        if (GetComponent<BloomAndLensFlares>() != null)
        {
            Destroy(GetComponent<BloomAndLensFlares>());
        }
        if (GetComponent<SunShafts>() != null)
        {
            Destroy(GetComponent<SunShafts>());
        }
        if (GetComponent<ColorCorrectionCurves>() != null)
        {
            Destroy(GetComponent<ColorCorrectionCurves>());
        }
        if (GetComponent<Vignetting>() != null)
        {
            Destroy(GetComponent<Vignetting>());
        }
        if (GetComponent<ContrastEnhance>() != null)
        {
            Destroy(GetComponent<ContrastEnhance>());
        }
        if (GetComponent<Fisheye>() != null)
        {
            Destroy(GetComponent<Fisheye>());
        }
        if (GetComponent<TiltShiftHdr>() != null)
        {
            Destroy(GetComponent<TiltShiftHdr>());
        }
        if (InitialCamera)
        {
            camHolder = new GameObject("H_camera_holder_INITIAL");
        }
        else
        {
            camHolder = new GameObject("H_camera_holder");
        }
        // The holder takes the camera's old parent, if any, so a parented camera keeps moving with
        // that parent.
        camHolder.transform.position = transform.position + transform.forward * Zoom;
        camHolder.transform.rotation = transform.rotation;
        if (transform.parent != null)
        {
            camHolder.transform.parent = transform.parent;
        }
        transform.parent = camHolder.transform;
        transform.localPosition = new Vector3(0, 0, 0); //Обнуляем позицию камеры. Угол камера ниже вычисляет автоматически в методе Update


        transform.localRotation = Quaternion.Euler(0, 0, 0);
        //Начинаем рассчитывать углы
        if (camHolder.transform.parent == null)
        {

            // Euler x (pitch) goes to Rot_X, Euler y (yaw) to Rot_Z and Euler z (roll) to Rot_Y;
            // LateUpdate rebuilds the rotation as Euler(Targ_Rot_X, Targ_Rot_Z, Rot_Y) in the same
            // order.
            Targ_Rot_X = Rot_X = camHolder.transform.rotation.eulerAngles.x;
            Targ_Rot_Z = Rot_Z = camHolder.transform.rotation.eulerAngles.y;
            Rot_Y = camHolder.transform.rotation.eulerAngles.z;
            // Pan values use world coordinates for a root holder and local coordinates for a
            // parented one, the same split LateUpdate uses when it writes them back.
            PaningY_targ=PaningY = camHolder.transform.position.y;
            PaningX_targ = PaningX = camHolder.transform.position.x;
            PaningZ_targ = PaningZ = camHolder.transform.position.z;
        }
        else
        {
            Targ_Rot_X = Rot_X = camHolder.transform.localRotation.eulerAngles.x;
            Targ_Rot_Z = Rot_Z = camHolder.transform.localRotation.eulerAngles.y;
            Rot_Y = camHolder.transform.localRotation.eulerAngles.z;
            PaningY_targ = PaningY = camHolder.transform.localPosition.y;
            PaningX_targ = PaningX = camHolder.transform.localPosition.x;
            PaningZ_targ = PaningZ = camHolder.transform.localPosition.z;
        }
        Zoom_targ = Zoom;
        // A non-initial camera starts with its script, listener and Camera disabled until a
        // ChangeCamera call turns it on.
        if (InitialCamera == false)
        { 
        
            enabled = false;
 
            GetComponent<AudioListener>().enabled = false;
            GetComponent<Camera>().enabled = false;
        }
        else
            if (CurCamera == null)
            {
                CurCamera = this;
                GetComponent<Camera>().transparencySortMode = TransparencySortMode.Orthographic;
                // The same cursor rule as in ChangeCamera, except that confinement to the window
                // is never applied here.
                if (CurCamera.Rot_By_MouseMove_lock_cursor)
                {
                    H_input.Hide_Cursor();
                    Screen.lockCursor = true;
                }
                else
                {
                    H_input.Show_Cursor();
                    Screen.lockCursor = false;
                }
                Camera.SetupCurrent(GetComponent<Camera>());
                // Called after CurCamera = this, because ResetStereo3D reads CurCamera.
                ResetStereo3D();

            }
            else
            {
                enabled = false;
                if (GetComponent<AudioListener>() != null)
                    GetComponent<AudioListener>().enabled = false;
                GetComponent<Camera>().enabled = false;
            }
    }
    /// <summary>
    /// When false, LateUpdate copies the requested pan straight into the applied _targ values each
    /// frame.
    /// </summary>
    public bool Smooth_Camera_Paning;
    public bool Smooth_Camera_Rotation;
    /// <summary>
    /// Adds slow random positional drift in LateUpdate; entering first person does not clear it,
    /// but it reduces its amplitude.
    /// </summary>
    public bool InHand_Mode;
    /// <summary>
    /// When true, input moves the holder on X and Y in screen terms; when false, it moves on the
    /// X/Z ground plane, rotated by the current yaw.
    /// </summary>
    public bool Pan_2D;
    /// <summary>
    /// While set and Pan_As_Align_Active is true, the requested pan is overwritten each frame with
    /// this transform's world position plus Pan_align_offset, before input is added, so input only
    /// nudges it for that frame.
    /// </summary>
    public Transform Pan_As_Align_To_Object;
    public Vector3 Pan_align_offset;
    public bool Pan_By_LMB_or_Finger;
    public bool Pan_By_RMB_or_TwoFingers;
    public bool Pan_By_Moving;
    public bool Pan_By_Gamepad_Arrows;
    public bool Pan_By_Gamepad_LStick;
    public bool Pan_By_Gamepad_RStick;
    public bool Pan_By_Keyboard;
    /// <summary>
    /// For each limit vector, x is the minimum and y the maximum; the clamp is applied to the
    /// requested pan after input and before smoothing.
    /// </summary>
    public bool Pan_Limit;
    public Vector2 Pan_Limit_X_min_max;
    public Vector2 Pan_Limit_Y_min_max;
    public Vector2 Pan_Limit_Z_min_max;
    /// <summary>
    /// While set and Rot_As_Fallow_Active is true, pitch and yaw are aimed at this transform each
    /// frame before rotation input is added.
    /// </summary>
    public Transform Rot_As_Fallow_object;
    public bool Rot_Limited_X = false;
    /// <summary>
    /// Centre of the pitch window in degrees, with Rot_Limit_X_value as its half-width; LateUpdate
    /// lifts the centre to at least 360 before clamping.
    /// </summary>
    public float Rot_Limit_X_direction = 0;
    public float Rot_Limit_X_value;
    public bool Rot_Limited_Z = false;
    public float Rot_Limit_Z_direction = 0;
    public float Rot_Limit_Z_value;
    public bool Rot_By_MouseMove;
    /// <summary>
    /// Decides the cursor mode when this camera becomes active: locked and hidden when true, shown
    /// otherwise.
    /// </summary>
    public bool Rot_By_MouseMove_lock_cursor;
    public bool Rot_By_LMB_or_Finger;
    public bool Rot_By_RMB_or_TwoFingers;
    public bool Rot_By_Gamepad_Arrows;
    public bool Rot_By_Gamepad_LStick;
    public bool Rot_By_Gamepad_RStick;
    public bool Rot_By_Keyboard;
    public bool Zoom_By_Keyboard;
    public bool Zoom_By_Doubletap_or_Click;
    /// <summary>
    /// Keys read by keyboard zoom; InvZoom swaps which one shortens the distance.
    /// </summary>
    public KeyCode ZoomIn_key;
    public KeyCode ZoomOut_key;
    public bool Zoom_Gamepad_Arrows;
    public bool Zoom_Gamepad_Left_Stick;
    public bool Zoom_Gamepad_Right_Stick;
    /// <summary>
    /// Requested distance of the camera behind the holder; Zoom_targ is the smoothed copy that is
    /// actually applied.
    /// </summary>
    public float Zoom;
    public float Zoom_min; // В юнитах  меньше которого невозможно зуммировать ближе
    /// <summary>
    /// Constant shake floor: while it is larger than CamShk it is used as the shake strength, and
    /// it never decays.
    /// </summary>
    public float RegularCameraShakingPower = 0;
    /// <summary>
    /// Requested holder position, in world units for a root holder and in parent space otherwise;
    /// the _targ fields are the smoothed values that get applied.
    /// </summary>
    public float PaningX = 0f;
    public float PaningY = 0f;
    public float PaningZ = 0f;
    /// <summary>
    /// Requested pitch (X), yaw (Z) and roll (Y) in degrees; only roll is applied without
    /// smoothing.
    /// </summary>
    public float Rot_X = 0;
    public float Rot_Z = 0;
    public float Rot_Y = 0;
    /// <summary>
    /// Set by ChangeCamera(Camera) once wasRot, RotX_was and RotZ_was hold the angle from the first
    /// switch.
    /// </summary>
    public bool CapturetAngle = false;
    public Quaternion wasRot;
    public float RotX_was;
    public float RotZ_was;
    public float Zoom_targ;
    public float PaningX_targ;
    public float PaningY_targ;
    public float PaningZ_targ;
    /// <summary>
    /// Countdown in seconds until new random drift targets are picked.
    /// </summary>
    float CalcValue;
    /// <summary>
    /// Drift targets chosen in LateUpdate; the posOfs fields below ease toward them.
    /// </summary>
    public float TARGposOfsX;
    public float TARGposOfsY;
    public float TARGposOfsZ;
    public float posOfsX;
    public float posOfsY;
    public float posOfsZ;
    /// <summary>
    /// Decaying shake accumulator fed by ShakeOnce and ShakeRegular; CamShkCnt counts down to the
    /// next random shake velocities.
    /// </summary>
    float CamShk = 0;
    float CamShkCnt = 0;
    public float MaximalShakingAccumulation = 80;
    public float ShakingFalloffSpeed = 50;
    public float ShakingAmplitude = 5;
    /// <summary>
    /// Range used to reset CamShkCnt, which drains at 8 per second, so 0.025..0.3 gives new shake
    /// directions every 3 to 38 ms or so.
    /// </summary>
    public float ShakingFrequencyMin = 0.025f;
    public float ShakingFrequencyMax = 0.3f;
    /// <summary>
    /// Current random shake speeds in degrees per second, added to the shake offsets below each
    /// frame while shaking.
    /// </summary>
    public float randYkeep;
    public float randXkeep;
    public float randZkeep;
    /// <summary>
    /// Accumulated shake offsets; only their change from frame to frame reaches the camera
    /// transform.
    /// </summary>
    public float YrotOfs;
    public float XrotOfs;
    public float ZrotOfs;
    /// <summary>
    /// Rotation actually applied to the holder, eased toward Rot_X and Rot_Z when
    /// Smooth_Camera_Rotation is on.
    /// </summary>
    public float Targ_Rot_X;
    public float Targ_Rot_Z;
    public float Targ_Rot_Y;
    /// <summary>
    /// Runs in a fixed order: stereo eye switching, hand-held drift, shake, pan input, pan limits,
    /// pan smoothing and holder position, follow target, rotation input, rotation limits, rotation
    /// smoothing and holder rotation, zoom input, first-person switching, then zoom clamp, zoom
    /// smoothing and camera z. Pan and rotation go to the holder (transform.parent); the camera's
    /// own transform receives only drift, shake and zoom.
    /// </summary>
    void LateUpdate() //Вычислять в late из за сложных манер доступа к GUI и обьектам с целью проследить за ними
    {
        // The second eye's enabled state is flipped and the first eye is set to its opposite, so
        // exactly one eye renders each frame; the 2D UI camera is on with the first eye and the 3D
        // UI camera with the second. Both eyes must exist.
        if (Stereo3D && Stereo3D_optimized)
        {
            SecondEyeCamera.GetComponent<Camera>().enabled = !SecondEyeCamera.GetComponent<Camera>().enabled;
            FirstEyeCamera.GetComponent<Camera>().enabled = !SecondEyeCamera.GetComponent<Camera>().enabled;
            H_UI_Resizer.singletone.CameraUI.enabled= !SecondEyeCamera.GetComponent<Camera>().enabled;
            H_UI_Resizer.singletone.CameraUI_3D.enabled = SecondEyeCamera.GetComponent<Camera>().enabled;
        }


        // Only this frame's change (old offset minus new offset) is added to localPosition, so x
        // and y follow the negated offset without the drift building up; z is overwritten later by
        // the zoom step, which adds posOfsZ itself.
        if (InHand_Mode)
        {
            CalcValue -= Time.deltaTime;
            if (CalcValue < 0)
            {
                // New targets every 0.2 to 0.7 s, each axis within ±InHand_Amplituda.
                CalcValue = Random.Range(0.2f, 0.7f);
                TARGposOfsX = Random.Range(-InHand_Amplituda, InHand_Amplituda);
                TARGposOfsY = Random.Range(-InHand_Amplituda, InHand_Amplituda);
                TARGposOfsZ = Random.Range(-InHand_Amplituda, InHand_Amplituda);
            }
            float oldPosX = posOfsX;
            float oldPosY = posOfsY;
            float oldPosZ = posOfsZ;
            H_math.Flow(ref posOfsX, TARGposOfsX, 99, 100);
            H_math.Flow(ref posOfsY, TARGposOfsY, 99, 100);
            H_math.Flow(ref posOfsZ, TARGposOfsZ, 99, 100);
            oldPosX -= posOfsX;
            oldPosY -= posOfsY;
            oldPosZ -= posOfsZ;
            transform.localPosition += new Vector3(oldPosX, oldPosY, oldPosZ);
        }


        //Наложение тряски на камеру
        float XrotOfsLocal = XrotOfs;
        // Offsets are saved before they are updated so that only this frame's change is applied to
        // the transform, the same delta method as the drift above.
        float YrotOfsLocal = YrotOfs;
        float ZrotOfsLocal = ZrotOfs;
        float CamShkLocal = CamShk;
        // The effective strength is the larger of the accumulator and the regular floor; only the
        // accumulator decays.
        if (RegularCameraShakingPower > CamShkLocal)
        {
            CamShkLocal = RegularCameraShakingPower;
        }
        if (CamShkLocal > 0)
        {
            // Cap and decay happen only while some shake is active, and the accumulator is clamped
            // so it never drops below zero.
            if (CamShk > MaximalShakingAccumulation)
            {
                CamShk = MaximalShakingAccumulation;
            }
            if (CamShk > 0)
            {
                CamShk -= ShakingFalloffSpeed * Time.deltaTime;
                if (CamShk < 0)
                {
                    CamShk = 0;
                }
            }
            CamShkCnt -= 8 * Time.deltaTime;
            if (CamShkCnt < 0)
            {
                CamShkCnt = Random.Range(ShakingFrequencyMin, ShakingFrequencyMax);
                // Each axis speed is random within ±ShakingAmplitude times 0.3 times the strength;
                // amplitude 5 at strength 30 gives up to ±45 degrees per second.
                randYkeep = Random.Range(-ShakingAmplitude, ShakingAmplitude) * CamShkLocal * 0.3f;
                randXkeep = Random.Range(-ShakingAmplitude, ShakingAmplitude) * CamShkLocal * 0.3f;
                randZkeep = Random.Range(-ShakingAmplitude, ShakingAmplitude) * CamShkLocal * 0.3f;
            }

            XrotOfs += randXkeep * Time.deltaTime;
            YrotOfs += randYkeep * Time.deltaTime;
            ZrotOfs += randZkeep * Time.deltaTime;
        }
        // Flow runs every frame with target 0, also after the shake has ended, so the offsets are
        // eased back and the camera returns to rest.
        H_math.Flow(ref XrotOfs, 0, 4, 5);
        H_math.Flow(ref YrotOfs, 0, 4, 5);
        H_math.Flow(ref ZrotOfs, 0, 4, 5);


        // The change is applied both as rotation and as a small position nudge of 0.01 per degree,
        // with the axes crossed: the yaw offset moves local x and the pitch offset moves local y.
        XrotOfsLocal -= XrotOfs;
        YrotOfsLocal -= YrotOfs;
        ZrotOfsLocal -= ZrotOfs;
        transform.localPosition += new Vector3(YrotOfsLocal*0.01f, XrotOfsLocal * 0.01f, ZrotOfsLocal * 0.01f);
        Vector3 LocalAngle = transform.localRotation.eulerAngles;
        transform.localRotation = Quaternion.Euler(LocalAngle.x + XrotOfsLocal, LocalAngle.y + YrotOfsLocal, LocalAngle.z + ZrotOfsLocal);


        if (LockCameraControl == false)
        {
            // The pan basis is computed once from the requested yaw, before any input, so every
            // pan source below moves along the same ground directions.
            float _down = -H_math.GRADsin(Rot_Z);
            float right = -H_math.GRADcos(Rot_Z); //Предварительно рассчитываем вектора движения камеры наперед

            if (Pan_As_Align_To_Object != null && Pan_As_Align_Active == true)
            {
                PaningX = Pan_As_Align_To_Object.position.x + Pan_align_offset.x; //и если панорамирование привязано к другому обьекту ОБНОВЛЯЕМ значения его координат. Есть то когда задан дополнительный сдвиг Pan_align_offset
                PaningY = Pan_As_Align_To_Object.position.y + Pan_align_offset.y;
                PaningZ = Pan_As_Align_To_Object.position.z + Pan_align_offset.z;
            }

            //После мы обрабатываем тачпад
            if (Pan_By_LMB_or_Finger && H_input.Moving[0] && H_input.Moving[1] == false && H_input.OnGui == false && H_input.OverGui == false)

            {
                // Pointer 0 pans only while pointer 1 is idle and the pointer is neither on nor
                // over the GUI, so a two-finger gesture is left to the block below.
                if (Pan_2D)
                {
                    PaningX -= H_input.Frame_delta[0].x * Pan_Speed;
                    PaningY -= H_input.Frame_delta[0].y * Pan_Speed;
                }
                else
                {
                    // On the ground plane the screen deltas are combined through _down and right,
                    // so the same drag moves the holder along directions that turn with the yaw.
                    PaningX += H_input.Frame_delta[0].y * Pan_Speed * _down + H_input.Frame_delta[0].x * Pan_Speed * right;
                    PaningZ -= H_input.Frame_delta[0].x * Pan_Speed * _down - H_input.Frame_delta[0].y * Pan_Speed * right;
                }
            }
            // Pointer 1 (right button or two fingers) pans with no GUI check.
            if (Pan_By_RMB_or_TwoFingers && H_input.Moving[1])
            {
                if (Pan_2D)
                {
                    PaningX -= H_input.Frame_delta[1].x * Pan_Speed;
                    PaningY -= H_input.Frame_delta[1].y * Pan_Speed;
                }
                else
                {
                    PaningX += H_input.Frame_delta[1].y * Pan_Speed * _down + H_input.Frame_delta[1].x * Pan_Speed * right;
                    PaningZ -= H_input.Frame_delta[1].x * Pan_Speed * _down - H_input.Frame_delta[1].y * Pan_Speed * right;

                }
            }


            //А после обрабатывам мыш
            if (Pan_By_Moving == true && H_input.Down[0] == false)
            {
                // Mouse motion pans only while button 0 is up, scaled by H_input.DivMultiplayer
                // and 20.
                float posX = Input.GetAxis("Mouse X") * H_input.DivMultiplayer * 20;
                float posY = Input.GetAxis("Mouse Y") * H_input.DivMultiplayer * 20;
                if (Pan_2D)
                {
                    PaningX -= posX * Pan_Speed;
                    PaningY -= posY * Pan_Speed;
                }
                else
                {
                    PaningX += posY * Pan_Speed * _down + posX * Pan_Speed * right;
                    PaningZ -= posX * Pan_Speed * _down - posY * Pan_Speed * right;
                }
            }
            if (Pan_By_Keyboard == true)
            {
                float Arrows_Horisontal = 0;
                float Arrows_Vertical = 0;
				// KeysArray entries 22 to 29 are read as four pairs: 22/23 and 24/25 set vertical
				// +0.02 and -0.02, and 26/27 and 28/29 set horizontal -0.02 and +0.02. When both
				// pairs on one axis are held, the later pair wins.
				if(Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[22])||Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[23])){
				Arrows_Vertical=0.02f;
				}
				if(Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[24])||Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[25])){
				Arrows_Vertical=-0.02f;
				}
				if(Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[26])||Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[27])){
				Arrows_Horisontal=-0.02f;
				}
				if(Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[28])||Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[29])){
				Arrows_Horisontal=0.02f;
				}
				
				// Speed follows the Cam setting as 0.3 plus 1.4 times its value; a value of 0.5
				// gives a factor of 1.0.
				Arrows_Vertical*=(0.3f+H_Settings.singletone.Cam.value*1.4f);
				Arrows_Horisontal*=(0.3f+H_Settings.singletone.Cam.value*1.4f);

				// Diagonal movement is scaled to 0.75 on each axis, so combined speed stays close
				// to that of a single axis.
				if(Arrows_Horisontal!=0&&Arrows_Vertical!=0)
				{
				Arrows_Vertical*=0.75f;
				Arrows_Horisontal*=0.75f;
				}


                if (Pan_2D)
                {
                    PaningX += Arrows_Horisontal * Pan_Speed;
                    PaningY += Arrows_Vertical * Pan_Speed;
                }
                else
                {
                    PaningX -= (Arrows_Vertical * Pan_Speed) * _down + Arrows_Horisontal * Pan_Speed * right;
                    PaningZ += Arrows_Horisontal * Pan_Speed * _down - Arrows_Vertical * Pan_Speed * right;
                }
            }
            float LaHor = 0; //Обрабатываем контроллер
            float LaVer = 0;
            if (Pan_By_Gamepad_LStick == true)
            {
                // Left stick values are 0.025 per unit of deflection, with Y negated.
                LaHor = H_Gamepad.Input_LStick_X * 0.025f;
                LaVer = -H_Gamepad.Input_LStick_Y * 0.025f;
            }
            if (Pan_By_Gamepad_RStick == true) //Обрабатываем правый тик и кнопки
                if (LaHor == 0 && LaVer == 0) //ЕСЛИ контроллер неактивный
                {
                    LaHor = H_Gamepad.Input_RStick_X * 0.025f;
                    LaVer = -H_Gamepad.Input_RStick_Y * 0.025f;
                }
            if (Pan_By_Gamepad_Arrows == true) //И обрабатываем кнопки
            {
                if (H_Gamepad.L_Up_KeyDowned)
                {
                    // Each pressed D-pad direction overrides the stick value on its axis.
                    LaVer = 0.02f;
                }
                if (H_Gamepad.L_Down_KeyDowned)
                {
                    LaVer = -0.02f;
                }
                if (H_Gamepad.L_Left_KeyDowned)
                {
                    LaHor = -0.02f;
                }
                if (H_Gamepad.L_Right_KeyDowned)
                {
                    LaHor = 0.02f;
                }
                if (LaHor != 0 && LaVer != 0) //Для диагонального поворта
                {
                    LaVer *= 0.75f;
                    LaHor *= 0.75f;
                }
            }
            // The gamepad result is applied every frame, and adds nothing when all inputs are
            // zero.
            if (Pan_2D)
            {
                PaningX += LaHor * Pan_Speed;
                PaningY += LaVer * Pan_Speed;
            }
            else
            {
                PaningX -= LaVer * Pan_Speed * _down + LaHor * Pan_Speed * right;
                PaningZ += LaHor * Pan_Speed * _down - LaVer * Pan_Speed * right;

            }
        }
        // Limits apply even when control is locked or the pan is aligned to an object.
        if (Pan_Limit == true)
        {
            H_math.Limit(ref PaningX, Pan_Limit_X_min_max.x, Pan_Limit_X_min_max.y);
            H_math.Limit(ref PaningY, Pan_Limit_Y_min_max.x, Pan_Limit_Y_min_max.y);
            H_math.Limit(ref PaningZ, Pan_Limit_Z_min_max.x, Pan_Limit_Z_min_max.y);
        }
        // Smoothing eases the applied _targ values toward the requested pan using
        // SmoothPowerPanMin0 and SmoothPowerPanMin0 + 1; without it they snap to the requested
        // values.
        if (Smooth_Camera_Paning == true)
        {
			H_math.Flow(ref PaningX_targ, PaningX, SmoothPowerPanMin0, SmoothPowerPanMin0+1,false);
			H_math.Flow(ref PaningY_targ, PaningY, SmoothPowerPanMin0, SmoothPowerPanMin0+1,false);
			H_math.Flow(ref PaningZ_targ, PaningZ, SmoothPowerPanMin0, SmoothPowerPanMin0+1,false);
			H_math.Flow(ref PaningX_targ, PaningX, SmoothPowerPanMin0, SmoothPowerPanMin0+1,false);
			H_math.Flow(ref PaningY_targ, PaningY, SmoothPowerPanMin0, SmoothPowerPanMin0+1,false);
			H_math.Flow(ref PaningZ_targ, PaningZ, SmoothPowerPanMin0, SmoothPowerPanMin0+1,false);
 
        }
        else
        {
            PaningX_targ = PaningX;
            PaningY_targ = PaningY;
            PaningZ_targ = PaningZ;
        }
        // A root holder is positioned in world space and a parented holder in its parent's space,
        // the same space in which Awake seeded PaningX/Y/Z.
        if (transform.parent.parent == null)
        {
            Vector3 LaPos = transform.parent.position;
            LaPos.x = PaningX_targ;
            LaPos.y = PaningY_targ;
            LaPos.z = PaningZ_targ;
            transform.parent.position = LaPos;
        }
        else
        {
            Vector3 LaPos = transform.parent.localPosition;
            LaPos.x = PaningX_targ;
            LaPos.y = PaningY_targ;
            LaPos.z = PaningZ_targ;
            transform.parent.localPosition = LaPos;
        }

        // The aim uses the holder's world position even when it is parented, and yaw is made
        // relative by subtracting the grandparent's world yaw. Pitch is LookRotation's Euler x in
        // 0..360, and input below adds to it for this frame.
        if (Rot_As_Fallow_object != null && Rot_As_Fallow_Active == true)
        {
            Vector3 DirToFallow = Rot_As_Fallow_object.position - transform.parent.position;
            Quaternion QuatToFallow = (Quaternion.LookRotation(DirToFallow));
            Rot_X = QuatToFallow.eulerAngles.x;
            Rot_Z = QuatToFallow.eulerAngles.y - (transform.parent.parent == null ? 0 : transform.parent.parent.rotation.eulerAngles.y);
        }
        if (LockCameraControl == false)
        {
            // Sensitivity is Rot_Speed times 0.7 plus the Cam setting; Rot_Speed 200 with Cam 0.3
            // turns 200 degrees per unit of scaled axis. InvY and InvX flip the sign.
            if (Rot_By_MouseMove == true && H_input.Down[0] == false)
            {
                float XX = Input.GetAxis("Mouse X") * H_input.DivMultiplayer * 20; //Нормализуем их на случай слишком низкого/высокого FPS
                float YY = Input.GetAxis("Mouse Y") * H_input.DivMultiplayer * 20; //Нормализуем их на случай слишком низкого/высокого FPS
                if (H_Settings.singletone.InvY.isOn)
                    Rot_X += YY * Rot_Speed * (0.7f + H_Settings.singletone.Cam.value);
                else
                    Rot_X -= YY * Rot_Speed * (0.7f + H_Settings.singletone.Cam.value);
                if (H_Settings.singletone.InvX.isOn)
                    Rot_Z -= XX * Rot_Speed * (0.7f + H_Settings.singletone.Cam.value);
                else
                    Rot_Z += XX * Rot_Speed * (0.7f + H_Settings.singletone.Cam.value);
            }
            // Finger rotation is also blocked while ConfigPanel's BackBtn or the journal UI is
            // active.
            if (Rot_By_LMB_or_Finger && H_input.Moving[0] && H_input.Moving[1] == false && H_input.OnGui == false && H_input.OverGui == false)
                if (ConfigPanel.Singleton.BackBtn.activeSelf == false && NEW_UI_aditional.singletne.UI_Journal.activeSelf == false)
                {
                    if (H_Settings.singletone.InvY.isOn)
                        Rot_X += H_input.Frame_delta[0].y * Rot_Speed * (0.7f + H_Settings.singletone.Cam.value);
                    else
                        Rot_X -= H_input.Frame_delta[0].y * Rot_Speed * (0.7f + H_Settings.singletone.Cam.value);
                    if (H_Settings.singletone.InvX.isOn)
                        Rot_Z -= H_input.Frame_delta[0].x * Rot_Speed * (0.7f + H_Settings.singletone.Cam.value);
                    else
                        Rot_Z += H_input.Frame_delta[0].x * Rot_Speed * (0.7f + H_Settings.singletone.Cam.value);


                    // A horizontal drag above 0.05 in H_input.delta[0] calls
                    // NewControlling.singletone.LinkToIt(-1) unless NewControlling.zoom is set.
                    if (H_Core.PC_AS_IOS && Mathf.Abs(H_input.delta[0].x) > 0.05f && NewControlling.zoom == false)
                        NewControlling.singletone.LinkToIt(-1);
                    if (Mathf.Abs(H_input.delta[0].x) > 0.05f && NewControlling.zoom == false)
                        NewControlling.singletone.LinkToIt(-1);
                }

            if (Rot_By_RMB_or_TwoFingers && H_input.Moving[1])
            {
                if (H_Settings.singletone.InvY.isOn)
                    Rot_X += H_input.Frame_delta[1].y * Rot_Speed * (0.7f + H_Settings.singletone.Cam.value);
                else
                    Rot_X -= H_input.Frame_delta[1].y * Rot_Speed * (0.7f + H_Settings.singletone.Cam.value);
                if (H_Settings.singletone.InvX.isOn)
                    Rot_Z -= H_input.Frame_delta[1].x * Rot_Speed * (0.7f + H_Settings.singletone.Cam.value);
                else
                    Rot_Z += H_input.Frame_delta[1].x * Rot_Speed * (0.7f + H_Settings.singletone.Cam.value);


                // Two-finger rotation uses the same check, also on pointer 0's delta.
                if (H_Core.PC_AS_IOS && Mathf.Abs(H_input.delta[0].x) > 0.05f && NewControlling.zoom == false)
                    NewControlling.singletone.LinkToIt(-1);
                if (Mathf.Abs(H_input.delta[0].x) > 0.05f && NewControlling.zoom == false)
                    NewControlling.singletone.LinkToIt(-1);
            }


            float Axis_Horisontal = 0; //Обрабатываем контроллер
            float Axis_Vertical = 0;
            if (Rot_By_Keyboard == true)
            {
                // Same key pairs as for panning, with a smaller step of 0.015 for rotation.
                if (Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[22])||Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[23])) {
				Axis_Vertical=0.015f;
				}
				if(Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[24])||Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[25])){
				Axis_Vertical=-0.015f;
				}
				if(Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[26])||Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[27])){
				Axis_Horisontal=-0.015f;
				}
				if(Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[28])||Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[29])){
				Axis_Horisontal=0.015f;
				}

                if (Axis_Horisontal != 0 && Axis_Vertical != 0)
                {
                    Axis_Vertical *= 0.75f;
                    Axis_Horisontal *= 0.75f;
                }
            }
            // When the left stick is enabled it replaces the keyboard values outright, even at
            // rest; the right stick is used only if both axes are still zero.
            if (Rot_By_Gamepad_LStick == true)
            {
                Axis_Horisontal = -H_Gamepad.Input_LStick_X * 0.015f;
                Axis_Vertical = H_Gamepad.Input_LStick_Y * 0.015f;
            }
            if (Rot_By_Gamepad_RStick == true) //Обрабатываем правый тик и кнопки
                if (Axis_Horisontal == 0 && Axis_Vertical == 0) //ЕСЛИ контроллер неактивный
                {
                    Axis_Horisontal = -H_Gamepad.Input_RStick_X * 0.015f;
                    Axis_Vertical = H_Gamepad.Input_RStick_Y * 0.015f;
                }
            if (Rot_By_Gamepad_Arrows == true) //И обрабатываем кнопки
            {
                // D-pad rotation signs are opposite to the D-pad pan mapping above.
                if (H_Gamepad.L_Up_KeyDowned)
                {
                    Axis_Vertical = -0.015f;
                }
                if (H_Gamepad.L_Down_KeyDowned)
                {
                    Axis_Vertical = 0.015f;
                }
                if (H_Gamepad.L_Left_KeyDowned)
                {
                    Axis_Horisontal = 0.015f;
                }
                if (H_Gamepad.L_Right_KeyDowned)
                {
                    Axis_Horisontal = -0.015f;
                }
                if (Axis_Horisontal != 0 && Axis_Vertical != 0) //Для диагонального поворта
                {
                    Axis_Vertical *= 0.75f;
                    Axis_Horisontal *= 0.75f;
                }
            }
            // The combined axis is applied once, through the same sensitivity and inversion rules
            // as pointer rotation.
            if (H_Settings.singletone.InvY.isOn)
                Rot_X += Axis_Vertical * Rot_Speed * (0.7f + H_Settings.singletone.Cam.value);
            else
                Rot_X -= Axis_Vertical * Rot_Speed * (0.7f + H_Settings.singletone.Cam.value);
            if (H_Settings.singletone.InvX.isOn)
                Rot_Z -= Axis_Horisontal * Rot_Speed * (0.7f + H_Settings.singletone.Cam.value);
            else
                Rot_Z += Axis_Horisontal * Rot_Speed * (0.7f + H_Settings.singletone.Cam.value);
        }
        // Example from first person: direction -3 goes to 357 and then to 717, because the loop
        // adds 360 until the value reaches at least 360. Rot_X 716 drops to 356, goes back to 716
        // because 717 - 356 > 180, and is clamped to 695..739. Rot_X 10 climbs to 730, which is
        // the same angle. Targ_Rot_X gets the same clamp without its own wrapping.
        if (Rot_Limited_X == true)
        {
            float Local_min_max = Rot_Limit_X_direction; //КОЖУХ ПРОЕКЦИИ ВЫРАВНИВАНИЯ УГЛОВ С ОГРНИИЧЕНИЕМ. ПЕРВОЕ ДЕЛО - НОРМАЛИЗАЦИЯ
            while (Local_min_max < 360) //1. НОРМАЛИЗАЦИЯ В ДИАПАЗОН ОТ 0-360
                Local_min_max += 360;
            while (Rot_X > 360)
                Rot_X -= 360;
            while (Local_min_max - Rot_X > 180) //ВТОРОЕ ДЕЛО ВЫРАВНИВАНИЕ углов
                Rot_X += 360; //Вычисленое значение приводим в большие углы
            H_math.Limit(ref Rot_X, Local_min_max - Rot_Limit_X_value,
                Local_min_max + Rot_Limit_X_value);
            H_math.Limit(ref Targ_Rot_X, Local_min_max - Rot_Limit_X_value,
                Local_min_max + Rot_Limit_X_value);
        }
        // Yaw uses the same window normalization and clamp as pitch.
        if (Rot_Limited_Z == true)
        {
            float Local_min_max = Rot_Limit_Z_direction;
            while (Local_min_max < 360)
                Local_min_max += 360;
            while (Rot_Z > 360)
                Rot_Z -= 360;
            while (Local_min_max - Rot_Z > 180)
                Rot_Z += 360;
            H_math.Limit(ref Rot_Z, Local_min_max - Rot_Limit_Z_value,
                Local_min_max + Rot_Limit_Z_value);
            H_math.Limit(ref Targ_Rot_Z, Local_min_max - Rot_Limit_Z_value,
                Local_min_max + Rot_Limit_Z_value);
        }
        else
        {
            // Without limits, yaw is wrapped by a single 360 step into the 0..360 range.
            if (Rot_Z > 360) //Если нет ограничений по Z, позволяем 360 градусов свободы
                Rot_Z -= 360;
            else
                if (Rot_Z < 0)
                Rot_Z += 360;
        }
        // Unlimited axes ease through AngularFlow_GRAD; limited axes use plain Flow on their
        // window-shifted values.
        if (Smooth_Camera_Rotation == true) //И в случае активного смуза вычисляем Target_Rot_Z через приближение
        {
            if (Rot_Limited_Z == false)
                H_math.AngularFlow_GRAD(ref Targ_Rot_Z, Rot_Z, SmoothPowerRotMin0, SmoothPowerRotMin0 + 1);
            else
                H_math.Flow(ref Targ_Rot_Z, Rot_Z, SmoothPowerRotMin0, SmoothPowerRotMin0 + 1,false);
            if (Rot_Limited_X == false)
                H_math.AngularFlow_GRAD(ref Targ_Rot_X, Rot_X, SmoothPowerRotMin0, SmoothPowerRotMin0 + 1);
            else
                H_math.Flow(ref Targ_Rot_X, Rot_X, SmoothPowerRotMin0, SmoothPowerRotMin0 + 1,false);

			if(Rot_Limited_Z==false)
				H_math.AngularFlow_GRAD(ref Targ_Rot_Z, Rot_Z, SmoothPowerRotMin0, SmoothPowerRotMin0+1); 
			else
				H_math.Flow(ref Targ_Rot_Z, Rot_Z, SmoothPowerRotMin0, SmoothPowerRotMin0+1,false);
			if(Rot_Limited_X==false)
				H_math.AngularFlow_GRAD(ref Targ_Rot_X, Rot_X, SmoothPowerRotMin0, SmoothPowerRotMin0+1); //КОЖУХ ПРОЕКЦИИ ВЕРТИКАЛЬНОГО ПРИБЛИЖЕНИЯ ПРИ ПРЕВЫШЕНИИ УГЛОМ СТЕНЫ
		    else
				H_math.Flow(ref Targ_Rot_X, Rot_X, SmoothPowerRotMin0, SmoothPowerRotMin0+1,false);
			
        }
        else //И если не активен, Target_Rot_Z принудительно равен Rot_Z
        {
            Targ_Rot_Z = Rot_Z;
            Targ_Rot_X = Rot_X;
        }



        // The holder's rotation is applied in the same world or local space as its position.
        if (transform.parent.parent == null)
        {
			transform.parent.rotation = Quaternion.Euler(Targ_Rot_X,Targ_Rot_Z,Rot_Y);
        }
        else
        {

            transform.parent.localRotation = Quaternion.Euler(Targ_Rot_X, Targ_Rot_Z, Rot_Y);
        }
        //Теперь обрабатываем зуммирование
		if(LockCameraControl==false)
		{
			// Keyboard zoom moves 0.03 times Zoom_speed per frame per key.
			if (Zoom_By_Keyboard == true)
			{
                if (H_Settings.singletone.InvZoom.isOn)
                {
                    if (Input.GetKey(ZoomIn_key))
                    {
                        Zoom += 0.03f * Zoom_speed;
                    }
                    if (Input.GetKey(ZoomOut_key))
                    {
                        Zoom -= 0.03f * Zoom_speed;
                    }
                }
                else
                {
                    if (Input.GetKey(ZoomIn_key))
                    {
                        Zoom -= 0.03f * Zoom_speed;
                    }
                    if (Input.GetKey(ZoomOut_key))
                    {
                        Zoom += 0.03f * Zoom_speed;
                    }

                }
			}
			// D-pad zoom uses the same step as the keyboard and is read even when pan or rotation
			// also use the D-pad.
			if (Zoom_Gamepad_Arrows == true)
			{
                if (H_Settings.singletone.InvZoom.isOn)
                {
                    if (H_Gamepad.L_Up_KeyDowned)
                    {
                        Zoom += 0.03f * Zoom_speed;
                    }
                    if (H_Gamepad.L_Down_KeyDowned)
                    {
                        Zoom -= 0.03f * Zoom_speed;
                    }
                }
                else
                {
                    if (H_Gamepad.L_Up_KeyDowned)
                    {
                        Zoom -= 0.03f * Zoom_speed;
                    }
                    if (H_Gamepad.L_Down_KeyDowned)
                    {
                        Zoom += 0.03f * Zoom_speed;
                    }

                }

			}
			// Stick zoom is 0.04 times Zoom_speed per unit of deflection and is ignored while
			// TUT.Lock_zoom is set.
			if (Zoom_Gamepad_Left_Stick == true&&TUT.Lock_zoom==false)
			{
                if (H_Settings.singletone.InvZoom.isOn)
                {
                    Zoom -= H_Gamepad.Input_LStick_Y * 0.04f* Zoom_speed;
                }
                else
                {
                    Zoom += H_Gamepad.Input_LStick_Y * 0.04f* Zoom_speed;
                }
			}
			if (Zoom_Gamepad_Right_Stick == true&&TUT.Lock_zoom==false)
			{
                if (H_Settings.singletone.InvZoom.isOn)
                {
                    Zoom -= H_Gamepad.Input_RStick_Y * 0.04f * Zoom_speed;
                }
                else
                {
                    Zoom += H_Gamepad.Input_RStick_Y * 0.04f * Zoom_speed;
                }
			}
			if (Zoom_By_Doubletap_or_Click == true && H_input.DoubleClickTap == true && H_input.OverGui == false&&TUT.Lock_zoom==false)
			{
				float Calc0 = Mathf.Abs(Zoom - Zoom_max); //Если у нас не double click а double tap. Умный поиск ближайшего по Zoom положения min или max
				float Calc1 = Mathf.Abs(Zoom - Zoom_min);
				// Example with range 1.3..5.5 and Zoom 2: the distance to max is 3.5 and to min is
				// 0.7, so Zoom jumps to max; the jump goes to whichever end is farther.
				if (Calc0 > Calc1)
				{
					Zoom = Zoom_max;
				}
				else
				{
					Zoom = Zoom_min;
				}

            }
		}

        // This check runs before the final clamp, so the raw requested Zoom is compared with
        // Zoom_min and Zoom_max.
        if (NewGlobalMap.MapShowed == false)
        {

            if (TUT.Lock_firstPerson == false && Zoom < Zoom_min && T_Core.MyShip.UnderAbordage == null && Auto_camera.FirstPerson == false && T_Core.MyShip.DEFEATED == false && Auto_camera.singletone.MainCamera.enabled == true && T_Core.MyShip.gameObject.activeSelf)
            {
                // Entering first person sets the zoom range to 0..0 so the camera sits at the
                // holder, sets the field of view to 42, clears drift and shake, and sets a pitch
                // window of -3 ±22 with Rot_X 716, inside 695..739 after normalization. Pan is
                // pinned to the ship's FirstPersonCampos with no offset and no smoothing.
                Auto_camera.FirstPerson = true;
                T_Core.MyShip.SetShipView(1);
                Zoom = 0;
                Zoom_targ = 0;
                Zoom_max = 0;
                Zoom_min = 0;
                GetComponent<Camera>().fieldOfView = 42;
                transform.localPosition = Vector3.zero;
                posOfsX = 0f;
                posOfsY = 0f;
                posOfsZ = 0f;
                ShakingAmplitude = 1;
                TARGposOfsX = 0f;
                TARGposOfsY = 0f;
                TARGposOfsZ = 0f;
                randYkeep = 0f;
                randXkeep = 0f;
                randZkeep = 0f;
                YrotOfs = 0f;
                XrotOfs = 0f;
                ZrotOfs = 0f;
                Rot_Limit_X_direction = -3;
                Rot_Limit_X_value = 22;
                Rot_X = 716;
                Targ_Rot_X = 716;
                if (transform.parent.parent == null)
                {
                    transform.parent.rotation = Quaternion.Euler(Targ_Rot_X, Targ_Rot_Z, Rot_Y);
                }
                else
                {
                    transform.parent.localRotation = Quaternion.Euler(Targ_Rot_X, Targ_Rot_Z, Rot_Y);
                }
                Smooth_Camera_Paning = false;
                PaningY_targ = PaningY = 0f;
                Pan_align_offset = Vector3.zero;
                InHand_Amplituda = 0.007f;
                Pan_As_Align_To_Object = T_Core.MyShip.FirstPersonCampos;
            }
            else
                if (Zoom > Zoom_max && Auto_camera.FirstPerson == true)
            {
                Exit_firstPerson();
            }
        }
        // The clamp comes after the first-person switch, so the new range applies at once;
        // Zoom_targ then eases toward Zoom with the pan smoothing strength.
        H_math.Limit(ref Zoom, Zoom_min, Zoom_max);
        H_math.Flow(ref Zoom_targ, Zoom, SmoothPowerPanMin0, SmoothPowerPanMin0 + 1,false);
        H_math.Flow(ref Zoom_targ, Zoom, SmoothPowerPanMin0, SmoothPowerPanMin0 + 1,false);
        Vector3 LaZoomPos = transform.localPosition;
        // The camera sits Zoom_targ behind the holder on local -z, plus the hand-held z offset; x
        // and y keep the drift and shake nudges.
        LaZoomPos.z = -Zoom_targ + posOfsZ;
        transform.localPosition = LaZoomPos;
        //Зуммирование
    } //Конец
}
