/*
 * Drives one shared modal popup. Show fills the header, body and button labels, stores the OK and
 * Cancel callbacks, picks the visible buttons from the style and activates the popup root. Button
 * clicks arrive by name through ButtonPressed; each plays a sound, hides the popup and runs the
 * matching callback if one was given. The static instance is set in Awake and cleared in
 * OnDestroy.
 */
using UnityEngine;
using System;

public class MainMenuPopup : MonoBehaviour
{
    public static MainMenuPopup instance = null;

    private Action onOK;
    private Action onCancel;

    public UILabel headerText;
    public UILabel bodyText;

    public GameObject cancelButton;
    public UILabel cancelText;
    public UILabel cancelDescText;
    public GameObject okButton;
    public UILabel okText;
    public UILabel okDescText;
    public GameObject popupStuff;

    /// <summary>
    /// True from Show until a button closes the popup or the popup is destroyed.
    /// </summary>
    public static bool showing;

    void Awake()
    {
        instance = this;
        popupStuff.SetActive(false);
    }

    /// <summary>
    /// Names other than YesButton and NoButton are ignored.
    /// </summary>
    public void ButtonPressed(string buttonName)
    {
        if(buttonName == "YesButton")
        {
            ClickOK();
        }
        else if(buttonName == "NoButton")
        {
            ClickCancel();
        }
    }

    void ClickOK()
    {
        JalvazoAudio.PlayAndForget("HUDActivatePowerup");
        // The popup is hidden, and `showing` cleared, before the callback runs, so a callback may
        // open a new popup.
        instance.popupStuff.SetActive(false);
        showing = false;
        if(onOK != null)
        {
            onOK.Invoke();
        }
    }

    void ClickCancel()
    {
        JalvazoAudio.PlayAndForget("HUDCancelBack");
        instance.popupStuff.SetActive(false);
        showing = false;
        if(onCancel != null)
        {
            onCancel.Invoke();
        }
    }
    
    /// <summary>
    /// Every call overwrites all callbacks and texts from the previous popup; by default, labels
    /// read OK and Cancel and there is no cancel callback.
    /// </summary>
    public static void Show(string aHeaderText,
                            string aBodyText,
                            PopupStyle style,
                            Action aOnOk,
                            string aOKText = "OK",
                            string aOKDesc = "",
                            Action aOnCancel = null,
                            string aCancelText = "Cancel",
                            string aCancelDesc = "")
    {
        showing = true;
        instance.onOK = aOnOk;
        instance.okText.text = aOKText;
        instance.okDescText.text = aOKDesc;

        instance.onCancel = aOnCancel;
        instance.cancelText.text = aCancelText;
        instance.cancelDescText.text = aCancelDesc;
        instance.headerText.text = aHeaderText;
        instance.bodyText.text = aBodyText;
        // Any other style, such as OKOnly, shows only the OK button.
        if(style == PopupStyle.OKCancel)
        {
            instance.cancelButton.SetActive(true);
            instance.okButton.SetActive(true);
        }
        else if (style == PopupStyle.CancelOnly)
        {
            instance.cancelButton.SetActive(true);
            instance.okButton.SetActive(false);
        }
        else 
        {
            instance.cancelButton.SetActive(false);
            instance.okButton.SetActive(true);
        }
        instance.popupStuff.SetActive(true);
    }

    /// <summary>
    /// Goes through the cancel path, so the cancel sound plays and any stored cancel callback runs.
    /// </summary>
    public static void forceClose()
    {
        instance.ClickCancel();
    }

    /// <summary>
    /// An OK-only popup with no callback, so OK just closes it.
    /// </summary>
    public static void ShowGenericPopup(string aHeaderText, string aBodyText)
    {
        Show(aHeaderText,aBodyText,PopupStyle.OKOnly,null);
    }

    /// <summary>
    /// Resets the static state when the popup object goes away.
    /// </summary>
    void OnDestroy()
    {
        instance = null;
        showing = false;
    }
}
