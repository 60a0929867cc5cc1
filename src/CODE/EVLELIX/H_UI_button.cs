using UnityEngine;

public class H_UI_button : MonoBehaviour
{
    public H_Core.H_delegate DelegateAction;

    // нажали и отпустили над коллайдером объекта
    void OnMouseUpAsButton()
    {
        DelegateAction();
    }
}
