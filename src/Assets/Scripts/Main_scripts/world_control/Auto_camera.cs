/*
 * Moves its object each frame to the player's ship, or to the midpoint between that ship and a
 * live linked enemy. In the linked case it also turns the current camera to look from the player
 * toward that enemy. Linking is skipped in first person, during a cinematic or while the main
 * camera is disabled. Position and rotation change through H_math.Flow and AngularFlow_GRAD rather
 * than being set directly. SetRakurs and OffRakurs switch the current camera into a cinematic shot
 * and back, keeping the saved state on the singletone.
 */
using UnityEngine;

// Точка, за которой идёт основная камера: корабль игрока, а если камера привязана к врагу - середина между ними
public class Auto_camera : MonoBehaviour
{
    public static Auto_camera singletone;

    public static bool FirstPerson = false;
    public static float TargRot;
    public static float CurRot;
    public static Vector3 MidPointSmooth;

    public Camera MainCamera;
    public float Rot_wasZ;

    H_camera RakursCamera;
    Transform WasAlign;
    Vector3 WasAlignOffset;

    void Awake()
    {
        singletone = this;
    }

    void Update()
    {
        // Nothing updates while there is no player ship or the global map is shown, so the point
        // stays where it was.
        if (T_Core.MyShip == null || NewGlobalMap.MapShowed)
            return;

        Vector3 MidPoint = T_Core.MyShip.transform.position;
        Ship Linked = null;
        if (NewControlling.LinkIt >= 0 && !FirstPerson && MainCamera.enabled && NewControlling.cinematic <= 0)
            Linked = NewControlling.singletone.CamShipLink[NewControlling.LinkIt];

        if (Linked != null && !Linked.DEFEATED)
        {
            Vector3 Enemy = Linked.transform.position;
            // E.g. the ship at x 0 and the enemy at x 100 give a midpoint at x 50.
            MidPoint = (MidPoint + Enemy) * 0.5f;
            // смотрим с нашего корабля на врага
            TargRot = H_math.GetAngle2D(Enemy.x, Enemy.z, T_Core.MyShip.transform.position.x, T_Core.MyShip.transform.position.z) * Mathf.Rad2Deg;
            H_math.AngularFlow_GRAD(ref CurRot, TargRot, 4, 5);
            H_camera.CurCamera.Rot_Z = CurRot;
        }
        else
        {
            // With no link, both angles copy the camera's Rot_Z, so a later link starts turning
            // from the present angle instead of jumping.
            TargRot = CurRot = H_camera.CurCamera.Rot_Z;
        }

        H_math.Flow(ref MidPointSmooth, MidPoint, 3, 4);
        transform.position = MidPointSmooth;
    }

    // кинематографичный ракурс: камера переезжает в точку Rakurs и через секунду поворачивается к LookAt
    public static void SetRakurs(Transform Rakurs, float Seconds, Transform LookAt = null)
    {
        if (FirstPerson || NewControlling.zoom)
            return;

        H_camera cam = H_camera.CurCamera;
        // State is saved only when no cinematic is running, so chained shots keep the first saved
        // state for OffRakurs.
        if (NewControlling.cinematic <= 0)
        {
            singletone.RakursCamera = cam;
            singletone.Rot_wasZ = cam.Rot_Z;
            singletone.WasAlign = cam.Pan_As_Align_To_Object;
            singletone.WasAlignOffset = cam.Pan_align_offset;
        }
        cam.Pan_As_Align_To_Object = Rakurs;
        cam.Pan_align_offset = Vector3.zero;
        cam.Rot_Z = Rakurs.eulerAngles.y;
        cam.Rot_As_Fallow_object = LookAt;
        cam.Rot_As_Fallow_Active = false;
        NewControlling.cinematic = Seconds;
    }

    public static void OffRakurs()
    {
        // Restores from RakursCamera, so SetRakurs must have saved a state first; the look-at
        // target is cleared, not restored.
        H_camera cam = singletone.RakursCamera;
        cam.Pan_As_Align_To_Object = singletone.WasAlign;
        cam.Pan_align_offset = singletone.WasAlignOffset;
        cam.Rot_Z = singletone.Rot_wasZ;
        cam.Rot_As_Fallow_object = null;
        NewControlling.cinematic = 0;
    }
}
