/*
 * Shows a yes/no dialog with a title and message and runs the chosen callback once; Init must come
 * before a button press.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PopupConfirm : MonoBehaviour
{
    public Text textTitle;
    public Text textMessage;

    Action onYes;
    Action onNo;

    public void Init(string title, string message, Action yes, Action no)
    {
        textTitle.text = title;
        textMessage.text = message;
        onYes = yes;
        onNo = no;
        gameObject.SetActive(true);
        SoundManager.PlaySound("popup");
        GameManager.instance.SetPopup(gameObject);
    }

    public void OnYes()
    {
        // Taken before Close clears it, so the callback runs after the popup is closed and may
        // call Init to open the dialog again.
        Action action = onYes;
        Close();
        if (action != null)
        {
            action();
        }
    }

    public void OnNo()
    {
        Action action = onNo;
        Close();
        if (action != null)
        {
            action();
        }
    }

    void Close()
    {
        onYes = null;
        onNo = null;
        gameObject.SetActive(false);
        GameManager.instance.RemovePopup(gameObject);
    }
}
