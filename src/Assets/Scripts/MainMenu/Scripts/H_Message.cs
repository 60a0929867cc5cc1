/*
 * A modal message box with up to three buttons, reached through the static singletone that Awake
 * sets. Each ShowMessage overload opens the window and pushes it onto GUIWindowsController. It
 * then localizes the text, turning '#' into line breaks, stores the button handlers, shows the
 * needed buttons and labels them. A button click closes the window, then calls the int callback
 * with the button index if one is set, or else that button's stored delegate. When only the first
 * button is left visible, CheckActButtonsMobile hides it, and LockerMobileOnClick then acts in its
 * place.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Text;
using System.Collections.Generic;
using System;

public class H_Message : BaseWindow
{
    /// <summary>
    /// The values match the indices given to _callback: -1 from LockerMobileOnClick, and 0, 1 and 2
    /// from the three buttons.
    /// </summary>
    public enum ButtonType
    {
        BackButton = -1,
        FirstButton,
        SecondButton,
        ThirdButton,
    }

    public static bool Inited = false;
    /// <summary>
    /// Static and overwritten only by overloads that take them, so the two-button overloads leave
    /// _BtnFunc3 as it was.
    /// </summary>
    public static H_Core.H_delegate _BtnFunc1;
    public static H_Core.H_delegate _BtnFunc2;
    public static H_Core.H_delegate _BtnFunc3;
    public static H_Core.H_delegate _BackFunc;
    public static H_Message singletone;
    public Text MessageText;
    public Button[] Btns;
    public GameObject MsgWin;
    public H_UI_popup_text MsgPopupPrefab;
    /// <summary>
    /// Only the Action&lt;int&gt; overload assigns it; once it is set, the Act_Btn handlers use it
    /// instead of the static delegates.
    /// </summary>
    private System.Action<int> _callback;

    public override void Open()
    {
        windowBody.SetActive(true);
    }

    /// <summary>
    /// Hide leaves the window as it is.
    /// </summary>
    public override void Hide()
    {
    }

    /// <summary>
    /// Pop removes the top of the controller stack, so this assumes the message is the top window.
    /// </summary>
    public override void Close()
    {
        windowBody.SetActive(false);

        GUIWindowsController.Instance.Pop();
    }

    public void Act_Btn_1()
    {
        // Closing before the handler runs means a handler that shows another message pushes it
        // after this one is popped.
        Close();
        if (_callback != null)
        {
            _callback(0);
        }
        else if (_BtnFunc1 != null)
        {
            _BtnFunc1();
        }
    }

    public void Act_Btn_2()
    {
        Close();
        if (_callback != null)
        {
            _callback(1);
        }
        else if (_BtnFunc2 != null)
        {
            _BtnFunc2();
        }
    }

    public void Act_Btn_3()
    {
        Close();
        if (_callback != null)
        {
            _callback(2);
        }
        else if (_BtnFunc3 != null)
        {
            _BtnFunc3();
        }
    }

    public static void ShowMessage(string MsgText, string Btn_1, string Btn_2, string Btn_3,
        H_Core.H_delegate BtnFunc1 = null, H_Core.H_delegate BtnFunc2 = null, H_Core.H_delegate BtnFunc3 = null)
    {
        singletone.Open();
        GUIWindowsController.Instance.Push(singletone, false);

        // MsgText is passed as both arguments; every '#' in the result becomes a newline.
        singletone.MessageText.text = H_Localization.GetTextLang(MsgText, MsgText).Replace('#', '\n');

        _BtnFunc1 = BtnFunc1;
        _BtnFunc2 = BtnFunc2;
        _BtnFunc3 = BtnFunc3;

        // With all three buttons active, the last active index is 2, so CheckActButtonsMobile
        // hides nothing.
        singletone.Btns[0].gameObject.SetActive(true);
        singletone.Btns[1].gameObject.SetActive(true);
        singletone.Btns[2].gameObject.SetActive(true);

        singletone.Btns[0].transform.GetChild(0).GetComponent<Text>().text = H_Localization.GetTextLang(Btn_1, Btn_1);
        singletone.Btns[1].transform.GetChild(0).GetComponent<Text>().text = H_Localization.GetTextLang(Btn_2, Btn_2);
        singletone.Btns[2].transform.GetChild(0).GetComponent<Text>().text = H_Localization.GetTextLang(Btn_3, Btn_3);

        CheckActButtonsMobile();
    }

    public static void ShowMessage(string MsgText, string Btn_1, string Btn_2,
        H_Core.H_delegate BtnFunc1 = null, H_Core.H_delegate BtnFunc2 = null)
    {
        singletone.Open();
        GUIWindowsController.Instance.Push(singletone, false);

        singletone.MessageText.text = H_Localization.GetTextLang(MsgText, MsgText).Replace('#', '\n');

        _BtnFunc1 = BtnFunc1;
        _BtnFunc2 = BtnFunc2;

        singletone.Btns[0].gameObject.SetActive(true);
        singletone.Btns[1].gameObject.SetActive(true);
        // The third button is hidden but its label and _BtnFunc3 are not touched.
        singletone.Btns[2].gameObject.SetActive(false);

        singletone.Btns[0].transform.GetChild(0).GetComponent<Text>().text = H_Localization.GetTextLang(Btn_1, Btn_1);
        singletone.Btns[1].transform.GetChild(0).GetComponent<Text>().text = H_Localization.GetTextLang(Btn_2, Btn_2);

        CheckActButtonsMobile();
    }

    public static void ShowMessage(string MsgText, string Btn_1, string Btn_2,
        System.Action<int> callback)
    {
        singletone.Open();
        GUIWindowsController.Instance.Push(singletone, false);

        singletone.MessageText.text = H_Localization.GetTextLang(MsgText, MsgText).Replace('#', '\n');

        singletone._callback = callback;

        singletone.Btns[0].gameObject.SetActive(true);
        singletone.Btns[1].gameObject.SetActive(true);
        singletone.Btns[2].gameObject.SetActive(false);

        singletone.Btns[0].transform.GetChild(0).GetComponent<Text>().text = H_Localization.GetTextLang(Btn_1, Btn_1);
        singletone.Btns[1].transform.GetChild(0).GetComponent<Text>().text = H_Localization.GetTextLang(Btn_2, Btn_2);

        CheckActButtonsMobile();
    }

    public static void ShowMessage(string MsgText, string Btn_1, H_Core.H_delegate BtnFunc1 = null)
    {
        Debug.Log("msg_called");
        singletone.Open();
        GUIWindowsController.Instance.Push(singletone, false);

        singletone.MessageText.text = H_Localization.GetTextLang(MsgText, MsgText).Replace('#', '\n');

        _BtnFunc1 = BtnFunc1;

        singletone.Btns[0].gameObject.SetActive(true);
        singletone.Btns[1].gameObject.SetActive(false);
        singletone.Btns[2].gameObject.SetActive(false);

        singletone.Btns[0].transform.GetChild(0).GetComponent<Text>().text = H_Localization.GetTextLang(Btn_1, Btn_1);

        CheckActButtonsMobile();
    }

    public static void ShowMessage(IEnumerable<string> MsgTexts, string Btn_1, H_Core.H_delegate BtnFunc1 = null)
    {
        Debug.Log("msg_called");
        singletone.Open();
        GUIWindowsController.Instance.Push(singletone, false);

        var sb = new StringBuilder();
        foreach (var s in MsgTexts)
        {
            // Each line gets a trailing newline and the last one is removed below; ["A","B"] gives
            // "A\nB\n" and then "A\nB".
            sb.Append(H_Localization.GetTextLang(s, s).Replace('#', '\n') + '\n');
        }

        singletone.MessageText.text = sb.Remove(sb.Length - 1, 1).ToString();

        _BtnFunc1 = BtnFunc1;

        singletone.Btns[0].gameObject.SetActive(true);
        singletone.Btns[1].gameObject.SetActive(false);
        singletone.Btns[2].gameObject.SetActive(false);

        singletone.Btns[0].transform.GetChild(0).GetComponent<Text>().text = H_Localization.GetTextLang(Btn_1, Btn_1);

        CheckActButtonsMobile();
    }

    /// <summary>
    /// Separate from the modal box: each call creates a new popup instance and leaves the window
    /// stack alone.
    /// </summary>
    public static void ShowPopupMessage(string text, Color textColor, Transform parent, Vector3 localPosition)
    {
        var msg = Instantiate(singletone.MsgPopupPrefab);
        msg.Show(text, textColor, parent, localPosition);
    }

    /// <summary>
    /// FindLastIndex returns the highest active index. In the one-button overloads it is 0, so the
    /// only button is hidden and the back action takes its role. With two buttons it is 1, and
    /// nothing changes.
    /// </summary>
    private static void CheckActButtonsMobile()
    {
        //Скрыть последнюю кнопку на мобилках (Back button)
        var activeButton = Array.FindLastIndex(singletone.Btns, b => b.gameObject.activeSelf);
        if (activeButton == 0)
        {
            singletone.Btns[0].gameObject.SetActive(false);
        }
    }

    public void LockerMobileOnClick()
    {
        // With a callback set, it closes and reports -1 (BackButton); otherwise it fires the first
        // button's listeners, even though that button may be hidden.
        if (_callback != null)
        {
            Close();
            _callback(-1);
        }
        else
        {
            Btns[0].onClick.Invoke();
        }
    }

    void Awake()
    {
        singletone = this;
    }
}
