/*
 * Keeps the last woken instance in a static field and exposes quest and faction buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class QWEST_window : MonoBehaviour
{
    public static QWEST_window singletone;

    public Button[] qwests_buttons;
    public Button[] Fraction_spec_button;

    void Awake()
    {
        singletone = this;
    }
}
