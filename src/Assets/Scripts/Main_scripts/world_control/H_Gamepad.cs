using UnityEngine;

public class H_Gamepad : MonoBehaviour
{
    public static float Input_LStick_X;
    public static float Input_LStick_Y;
    public static float Input_RStick_X;
    public static float Input_RStick_Y;

    public static bool L_Up_KeyDowned;
    public static bool L_Down_KeyDowned;
    public static bool L_Left_KeyDowned;
    public static bool L_Right_KeyDowned;
}
