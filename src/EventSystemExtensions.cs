/*
 * Extends EventSystem to report whether the mouse or any current touch is over a UI object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public static class EventSystemExtensions
{
    public static bool IsPointerOverGameObjectCP(this EventSystem eventSystem)
    {
        // Pointer id -1 is the left mouse button; each touch is then checked by its own finger id.
        if (eventSystem.IsPointerOverGameObject(-1)) return true;
        foreach (Touch touch in Input.touches)
            if (eventSystem.IsPointerOverGameObject(touch.fingerId)) return true;
        return false;
    }
}
