/*
 * Base window with a back shield and a body. Close also pops the window from GUIWindowsController;
 * Hide only hides it.
 */
using UnityEngine;

public class BaseWindow : MonoBehaviour {
    [SerializeField]
    protected GameObject backScreenShield;
    [SerializeField]
    protected GameObject windowBody;

    public virtual void Open() {
        backScreenShield.SetActive(true);
        windowBody.SetActive(true);
    }

    public virtual void Close() {
        backScreenShield.SetActive(false);
        windowBody.SetActive(false);

        // Pop reopens the window below, or resumes the game if none is left.
        GUIWindowsController.Instance.Pop();
    }

    public virtual void Hide() {
        backScreenShield.SetActive(false);
        windowBody.SetActive(false);
    }
}
