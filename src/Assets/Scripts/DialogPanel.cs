/*
 * Yes/no dialog built on Form. SetData fills in the message and stores the two callbacks, and is
 * meant to be called before Show. Each button runs its callback, if one was given, and then hides
 * the panel.
 */
using UnityEngine.UI;
using System;

public class DialogPanel : Form
{

    public Text dialogText;

    public Button yesButton;
    public Button noButton;

    private Action onYesClick;
    private Action onNoClick;

    private void Awake()
    {
        yesButton.onClick.AddListener(OnYesClick);
        noButton.onClick.AddListener(OnNoClick);
    }

    public void SetData(string message, Action yesAction, Action noAction)
    {
        dialogText.text = message;
        // The callbacks stay stored after the dialog hides and are replaced only by the next
        // SetData call.
        onYesClick = yesAction;
        onNoClick = noAction;
    }

    private void OnYesClick()
    {
        if (onYesClick != null)
        {
            onYesClick();
        }

        Hide();
    }

    private void OnNoClick()
    {
        if (onNoClick != null)
        {
            onNoClick();
        }

        Hide();
    }
}
