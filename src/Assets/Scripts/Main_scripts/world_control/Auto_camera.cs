using UnityEngine;

public class Auto_camera : MonoBehaviour
{
    public static Auto_camera singletone;

    public static bool FirstPerson = false;
    public static float TargRot;
    public static float CurRot;
    public static Vector3 MidPointSmooth;

    public Camera MainCamera;
    public float Rot_wasZ;

    void Awake()
    {
        singletone = this;
    }

    public static void SetRakurs(Transform Rakurs, float Seconds, Transform LookAt = null)
    {
        throw new System.NotImplementedException("Sailing, the camera and touch input");
    }

    public static void OffRakurs()
    {
        throw new System.NotImplementedException("Sailing, the camera and touch input");
    }
}
