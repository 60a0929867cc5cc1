/*
 * Keeps a stack of open windows. The first push pauses the game and disables the main UI; popping
 * the last one undoes both. Escape closes the top window, or with an empty stack lets ConfigPanel
 * handle back and invokes onBackKeyPressed if it did not.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class GUIWindowsController : MonoBehaviour {
    private static GUIWindowsController instance;

    [SerializeField]
    private UnityEvent onBackKeyPressed;
    private Stack<BaseWindow> windows;

    public static GUIWindowsController Instance {
        get {
            if (instance == null) {
                instance = FindObjectOfType<GUIWindowsController>();
            }
            return instance;
        }
    }

    private void Start() {
        windows = new Stack<BaseWindow>();
        instance = this;
    }

    /// <summary>
    /// Does not open the window itself; with hidePrevious, the window below is hidden but stays on
    /// the stack.
    /// </summary>
    public void Push(BaseWindow window, bool hidePrevious = true) {
        if (windows.Count > 0) {
            if (hidePrevious) {
                windows.Peek().Hide();
            }
        } else {
            H_Menu.singletone.MM_ResumeOrPause(true);
            H_Menu.singletone.UserMainUI.GetComponent<CanvasGroup>().interactable = false;
        }
        windows.Push(window);
    }

    public void Pop() {
        if (windows.Count > 0) {
            windows.Pop();
            if (windows.Count > 0) {
                windows.Peek().Open();
            } else {
                H_Menu.singletone.MM_ResumeOrPause(false);
                H_Menu.singletone.UserMainUI.GetComponent<CanvasGroup>().interactable = true;
            }
        }
    }

    public void CloseAndPop() {
        if (windows.Count == 0) {
            bool isCloseDialog = false;
            // isCloseDialog comes back true when ConfigPanel has handled back itself, which skips
            // the event.
            ConfigPanel.Singleton.Call_BACK(ref isCloseDialog);
            if (!isCloseDialog && onBackKeyPressed != null) {
                onBackKeyPressed.Invoke();
            }
        } else {
            // Close pops the stack, so the window below is reopened.
            windows.Peek().Close();
        }
    }

    private void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            CloseAndPop();
        }
    }
}
