/*
 * The in-mission screen: a pause button that, like the controller's PAUSE and BACK, opens the
 * pause popup.
 */
using System.Collections.Generic;
using UnityEngine;

public class HUD : GUIMenu
{
    public UIButton btn_pause;
    public SpriteText lbl_pause;

    void Start()
    {
        lbl_pause.borderColor = Color.black;
        lbl_pause.SetText(Localization.Localize("BUTTON_pause"));

        btn_pause.SetInputDelegate(OnBtn_Pause_Input);

        List<UIButton> buttons = new List<UIButton>();
        buttons.Add(btn_pause);
        InitOkButtons(buttons, OnPause);
    }

    void OnBtn_Pause_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.TAP:
            case POINTER_INFO.INPUT_EVENT.RELEASE:
                if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
                {
                    return;
                }
                OnPause();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// An open popup covers the HUD, so its button cannot be reached then.
    /// </summary>
    void OnPause()
    {
        if (!IsTopLayer())
            return;

        SoundManager.Instance.PlayGUITap();
        CGame.popupLayer.ShowPauseGUI();
    }
}
