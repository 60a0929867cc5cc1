/*
 * Each frame copies four stick axes into static fields, zeroing readings below 0.2 in magnitude.
 * It also turns the D-pad axes into four direction flags that are true while the axis is past
 * ±0.5.
 */
using UnityEngine;

// Геймпад: стики и крестовина через оси Input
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

    const float DeadZone = 0.2f;

    void Update()
    {
        Input_LStick_X = Stick("LStick_X");
        Input_LStick_Y = Stick("LStick_Y");
        Input_RStick_X = Stick("RStick_X");
        Input_RStick_Y = Stick("RStick_Y");

        float DPad_X = Input.GetAxis("DPad_X");
        float DPad_Y = Input.GetAxis("DPad_Y");
        L_Up_KeyDowned = DPad_Y > 0.5f;
        L_Down_KeyDowned = DPad_Y < -0.5f;
        L_Left_KeyDowned = DPad_X < -0.5f;
        L_Right_KeyDowned = DPad_X > 0.5f;
    }

    float Stick(string Axis)
    {
        float value = Input.GetAxis(Axis);
        // Inside the dead zone the value becomes 0; e.g. 0.15 reads as 0, while 0.25 passes
        // through unchanged and is not rescaled.
        if (Mathf.Abs(value) < DeadZone)
            return 0;
        return value;
    }
}
