/*
 * Announces a helicopter or weapon that a level-up has just unlocked: the title and the item's
 * name. OK closes it; several may be open at once, each closing itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnlockPopupGUI : GUIPopup
{
    public UIButton btn_ok;
    public SpriteText lbl_ok;
    public SpriteText lbl_title;
    public SpriteText lbl_text;

    /// <summary>
    /// Exactly one of heli and weapon is given.
    /// </summary>
    public void Init(string title, HelicopterInfo heli, WeaponInfo weapon)
    {
        lbl_title.borderColor = Color.black;
        lbl_text.borderColor = Color.black;
        lbl_ok.borderColor = Color.black;

        lbl_title.SetText(title.ToUpper());
        lbl_text.SetText((heli != null ? heli.Name : weapon.Name).ToUpper());
        lbl_ok.SetText(Localization.Localize("BUTTON_ok"));

        btn_ok.SetInputDelegate(OnBtn_Ok_Input);

        BlackGUIBehind();

        List<UIButton> btns = new List<UIButton>();
        btns.Add(btn_ok);
        InitOkButtons(btns, OnOk);
    }

    void OnBtn_Ok_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.TAP:
            case POINTER_INFO.INPUT_EVENT.RELEASE:
                if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
                {
                    return;
                }
                OnOk();
                break;
            default:
                break;
        }
    }

    void OnOk()
    {
        exittimeout = 1f;
        SoundManager.Instance.PlayGUITap();
        CGame.popupLayer.CloseUnlockPopupGUI(this);
    }
}
