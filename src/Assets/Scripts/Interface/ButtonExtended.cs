/*
 * UI button that plays click and hover sounds and raises onClickId with its own id, so one handler
 * can serve many buttons. Awake replaces buttonText with the first Text found among its children.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ButtonExtended : UnityEngine.UI.Button
{
    public event Action<int> onClickId;

    public Text buttonText;

    public Image iconImage;

    public Image iconImage2;

    public int id;

    protected override void Awake()
    {
        base.Awake();

        buttonText = GetComponentInChildren<Text>();

        onClick.AddListener(OnClick);
    }

    private void OnClick()
    {
        Singleton<SoundsController>.Instance.PlaySound("ui_button_click");

        if (onClickId != null)
        {
            onClickId(id);
        }
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        // Disabled buttons stay silent on hover.
        if (interactable)
        {
            Singleton<SoundsController>.Instance.PlaySound("ui_button_hover");
        }
    }
}
