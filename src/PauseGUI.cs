/*
 * Runs the in-game pause popup, which freezes play by holding Time.timeScale at 0 in Update until
 * a resume is chosen. Init fills the mission labels, wires the button delegates, syncs the sound
 * and voice toggles, and passes every button to InitOkButtons with OnResume. Resume, restart and
 * menu each close the popup and set the time scale again. Resume also treats the tutorial scene
 * specially, restarting its time-scale coroutine and clearing held input. Sound and voice toggles
 * save to User and ask the game manager, when present, to refresh music.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PauseGUI : GUIPopup
{
    /********************************************
     *  PROPERTIES
     ********************************************/
    public UIButton btn_resume;
    /// <summary>
    /// btn_c is shown only on the WIN platform; see InitButtons.
    /// </summary>
    public UIButton btn_restart;
    public UIButton btn_menu;
    public UIButton btn_c;

    public UIButton btn_sounds_on;
    public UIButton btn_sounds_off;

    public UIButton btn_voice_on;
    public UIButton btn_voice_off;

    public SpriteText lbl_mission_name;
    public SpriteText lbl_mission_desc;
    public SpriteText lbl_c;

    /// <summary>
    /// Once set by OnResume, Update stops forcing the time scale to 0.
    /// </summary>
    private bool resumed;

    /********************************************
     *  METHODS
     ********************************************/

    public void Init()
    {
        // Labels and delegates are set before RefreshSoundButtons so the toggles show the saved
        // state. The button list covers all eight buttons, with OnResume as the action.
        InitLabels();
        InitButtons();
        RefreshSoundButtons();

        BlackGUIBehind();

        List<UIButton> buttons = new List<UIButton>();
        buttons.Add(btn_menu);
        buttons.Add(btn_restart);
        buttons.Add(btn_resume);
        buttons.Add(btn_sounds_off);
        buttons.Add(btn_sounds_on);
        buttons.Add(btn_voice_off);
        buttons.Add(btn_voice_on);
        buttons.Add(btn_c);
        InitOkButtons(buttons, OnResume);

        StartCoroutine(ExitTimeOutEnumerator());
    }

    private void InitLabels()
    {
        lbl_mission_name.borderColor = Color.black;
        lbl_mission_desc.borderColor = Color.black;
        // Shows the level number and the upper-cased mission name, e.g. level 3 named "Bay"
        // becomes "3. BAY".
        lbl_mission_name.SetText(CGame.gameManager.mission.Level + ". " + CGame.gameManager.mission.Name.ToUpper());
        lbl_mission_desc.SetText(CGame.gameManager.mission.Desc.ToUpper());

        lbl_c.SetText(Localization.Localize("hint_c"));
    }

    void InitButtons()
    {
        btn_resume.SetInputDelegate(OnBtn_Resume_Input);
        btn_menu.SetInputDelegate(OnBtn_Menu_Input);
        btn_restart.SetInputDelegate(OnBtn_Restart_Input);

        btn_c.SetInputDelegate(OnBtn_C_Input);

        btn_sounds_on.SetInputDelegate(OnBtn_SoundsOn_Input);
        btn_sounds_off.SetInputDelegate(OnBtn_SoundsOff_Input);

        btn_voice_on.SetInputDelegate(OnBtn_VoiceOn_Input);
        btn_voice_off.SetInputDelegate(OnBtn_VoiceOff_Input);

        // The C button is active only when PlatformChecker reports WIN; on other platforms it
        // stays hidden.
        btn_c.gameObject.SetActive(PlatformChecker.PlatformType == PlatformTypes.WIN);
    }

    /// <summary>
    /// Unlike the options popup, the controller's new parent is chosen by the User flags: whichever
    /// button of its pair is now visible.
    /// </summary>
    private void RefreshSoundButtons()
    {
        btn_sounds_on.gameObject.SetActive(User.IsSoundEnabled);
        btn_sounds_off.gameObject.SetActive(!User.IsSoundEnabled);
        btn_voice_on.gameObject.SetActive(User.IsVoiceEnabled);
        btn_voice_off.gameObject.SetActive(!User.IsVoiceEnabled);

        // HACK update controller, too
        Transform btnActive = null;
        Transform controller = btn_sounds_on.transform.FindChild("ControllerGUI(Clone)");
        // This value is replaced if the search moves on to a later button. If no controller is
        // found anywhere, the visible voice button is passed to UpdateControlArrow.
        btnActive = User.IsSoundEnabled ? btn_sounds_on.transform : btn_sounds_off.transform;
        if (controller == null)
        {
            controller = btn_sounds_off.transform.FindChild("ControllerGUI(Clone)");
            btnActive = User.IsSoundEnabled ? btn_sounds_on.transform : btn_sounds_off.transform;
        }
        if (controller == null)
        {
            controller = btn_voice_on.transform.FindChild("ControllerGUI(Clone)");
            btnActive = User.IsVoiceEnabled ? btn_voice_on.transform : btn_voice_off.transform;
        }
        if (controller == null)
        {
            controller = btn_voice_off.transform.FindChild("ControllerGUI(Clone)");
            btnActive = User.IsVoiceEnabled ? btn_voice_on.transform : btn_voice_off.transform;
        }

        if (controller != null)
        {
            controller.parent = btnActive;
        }

        UpdateControlArrow(btnActive);
    }

    void OnBtn_Restart_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.TAP:
            case POINTER_INFO.INPUT_EVENT.RELEASE:
                if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
                {
                    return;
                }
                OnRestart();
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Plays the tap sound and closes the popup. The time scale is set back to 1 before the reload
    /// because Update held it at 0. The reload casts Application.loadedLevel to the level enum, so
    /// it depends on scene indices matching the enum values.
    /// </summary>
    void OnRestart()
    {
        // amikor tutorialban, akkor a CGame.Instance.GamepadCanvas nem tudja megcsinálni az Awake-ot
        if (CGame.Instance.GamepadCanvas != null)
        {
            CGame.Instance.GamepadCanvas.gameObject.SetActive(false);
        }

        SoundManager.Instance.PlayGUITap();
        CGame.popupLayer.ClosePauseGUI();
        Time.timeScale = 1f;
        CGame.Instance.ChangeApplicationLevel((CGame.eApplicationLevel)Application.loadedLevel);
    }

    void OnBtn_Menu_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.TAP:
            case POINTER_INFO.INPUT_EVENT.RELEASE:
                if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
                {
                    return;
                }
                OnMenu();
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// The time scale is restored before leaving, as in OnRestart.
    /// </summary>
    void OnMenu()
    {
        // amikor tutorialban, akkor a CGame.Instance.GamepadCanvas nem tudja megcsinálni az Awake-ot
        if (CGame.Instance.GamepadCanvas != null)
        {
            CGame.Instance.GamepadCanvas.gameObject.SetActive(false);
        }

        SoundManager.Instance.PlayGUIBack();
        CGame.popupLayer.ClosePauseGUI();
        Time.timeScale = 1f;

        // Send event, if someone quitting in tutorial (completion needed)
        if (CGame.gameManager.mission.AppLevel == CGame.eApplicationLevel.tutorial)
        {
            PluginManager.social.SendEvent("YOUR_ACHIEVEMENT_ID", Mathf.FloorToInt(Time.timeSinceLevelLoad));
        }

        CGame.Instance.ChangeApplicationLevel(CGame.eApplicationLevel.menu);
    }

    void OnBtn_Resume_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.TAP:
            case POINTER_INFO.INPUT_EVENT.RELEASE:
                if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
                {
                    return;
                }
                OnResume();
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Setting resumed first keeps Update from forcing the time scale back to 0 on the next frame.
    /// </summary>
    void OnResume()
    {
        // amikor tutorialban, akkor a CGame.Instance.GamepadCanvas nem tudja megcsinálni az Awake-ot
        if (CGame.Instance.GamepadCanvas != null)
        {
            CGame.Instance.GamepadCanvas.gameObject.SetActive(false);
        }

        resumed = true;
        exittimeout = 1f;
        SoundManager.Instance.PlayGUITap();
        // FindObjectsOfTypeAll also returns inactive objects, and only the first Tutorial is used.
        // If none is found, neither the time scale nor input is changed here.
        if (Application.loadedLevel == (int)CGame.eApplicationLevel.tutorial)
        {
            Tutorial[] tutorial = Resources.FindObjectsOfTypeAll<Tutorial>();
            if (tutorial.Length > 0)
            {
                // Each case sets a near-zero time scale and stops the tutorial's coroutines, so
                // only the newly started LerpTimescale runs. TakeOff1 and any unlisted state pass
                // (0.001f, 0.3f); the others pass (1f, 2f).
                switch (tutorial[0].currentState)
                {
                    case Tutorial.eTutorialState.Restore:
                        Time.timeScale = 0.001f;
                        tutorial[0].StopAllCoroutines();
                        tutorial[0].StartCoroutine(tutorial[0].LerpTimescale(1f, 2f));
                        break;
                    case Tutorial.eTutorialState.Land1:
                        Time.timeScale = 0.001f;
                        tutorial[0].StopAllCoroutines();
                        // NOTE to amiatt kell, mert a resume benyomasa utan es a leszallas addig, amig a helikopter be nem er,
                        //      a joystick allasok erintettek maradnak vilagitason. Ennek a normalis mukodeset megerositi,
                        //      hogy gyorsabban ugrik a gomb allando allapotba
                        tutorial[0].StartCoroutine(tutorial[0].LerpTimescale(1f, 2f));
                        break;
                    case Tutorial.eTutorialState.TakeOff1:
                    default:
                        Time.timeScale = 0.001f;
                        tutorial[0].StopAllCoroutines();
                        tutorial[0].StartCoroutine(tutorial[0].LerpTimescale(0.001f, 0.3f));
                        break;
                    case Tutorial.eTutorialState.Land2:
                    case Tutorial.eTutorialState.TakeOff2:
                    case Tutorial.eTutorialState.PickUp:
                    case Tutorial.eTutorialState.Rescue:
                        Time.timeScale = 0.001f;
                        tutorial[0].StopAllCoroutines();
                        // NOTE to amiatt kell, mert a resume benyomasa utan addig, amig a helikopter fel nem emelkedik,
                        //      a joystick allasok erintettek maradnak vilagitason. Ennek a normalis mukodeset megerositi,
                        //      hogy gyorsabban ugrik a gomb allando allapotba
                        tutorial[0].StartCoroutine(tutorial[0].LerpTimescale(1f, 2f));
                        break;
                }
                // Re-enables tutorial input and clears held flags so no touch from before the
                // pause counts as still held.
                Tutorial.isInputEnabled = true;
                tutorial[0].leftInputHeld = false;
                tutorial[0].rightInputHeld = false;
            }
        }
        else
        {
            // Outside the tutorial, the game runs at full speed again at once, and the HUD's
            // exittimeout is also set to 1.
            Time.timeScale = 1f;
            CGame.gameManager.hud.exittimeout = 1f;
        }

        // The popup is closed last, after the time scale and input state are settled.
        CGame.popupLayer.ClosePauseGUI();
    }

    void OnBtn_SoundsOn_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.TAP:
            case POINTER_INFO.INPUT_EVENT.RELEASE:
                if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
                {
                    return;
                }
                OnSoundsOn();
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Turns sound off, saves it and refreshes game music only when a game manager exists, then
    /// swaps the toggle buttons.
    /// </summary>
    void OnSoundsOn()
    {
        SoundManager.Instance.PlayGUITap();
        User.IsSoundEnabled = false;
        User.Save();
        if (CGame.gameManager != null)
        {
            CGame.gameManager.RefreshMusic();
        }

        RefreshSoundButtons();
    }

    void OnBtn_SoundsOff_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.TAP:
            case POINTER_INFO.INPUT_EVENT.RELEASE:
                if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
                {
                    return;
                }
                OnSoundsOff();
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Turns sound on, with the same save, music refresh and button swap as OnSoundsOn.
    /// </summary>
    void OnSoundsOff()
    {
        SoundManager.Instance.PlayGUITap();
        User.IsSoundEnabled = true;
        User.Save();
        if (CGame.gameManager != null)
        {
            CGame.gameManager.RefreshMusic();
        }

        RefreshSoundButtons();
    }

    void OnBtn_VoiceOn_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.TAP:
            case POINTER_INFO.INPUT_EVENT.RELEASE:
                if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
                {
                    return;
                }
                OnVoiceOn();
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Voice toggles here also call RefreshMusic, unlike in the options popup.
    /// </summary>
    void OnVoiceOn()
    {
        SoundManager.Instance.PlayGUITap();
        User.IsVoiceEnabled = false;
        User.Save();
        if (CGame.gameManager != null)
        {
            CGame.gameManager.RefreshMusic();
        }

        RefreshSoundButtons();
    }

    void OnBtn_VoiceOff_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.TAP:
            case POINTER_INFO.INPUT_EVENT.RELEASE:
                if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
                {
                    return;
                }
                OnVoiceOff();
                break;
            default:
                break;
        }
    }
    void OnVoiceOff()
    {
        SoundManager.Instance.PlayGUITap();
        User.IsVoiceEnabled = true;
        User.Save();
        if (CGame.gameManager != null)
        {
            CGame.gameManager.RefreshMusic();
        }

        RefreshSoundButtons();
    }

    /// <summary>
    /// Update still runs at a time scale of 0, so until resume this undoes any change to the time
    /// scale on the next frame.
    /// </summary>
    void Update()
    {
        if (Time.timeScale > 0f && !resumed) Time.timeScale = 0f;
    }

    void OnBtn_C_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.TAP:
            case POINTER_INFO.INPUT_EVENT.RELEASE:
                if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
                {
                    return;
                }
                OnC();
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Sets exittimeout and shows the gamepad canvas if present; the pause popup stays open.
    /// </summary>
    void OnC()
    {
        exittimeout = 1f;

        if (CGame.Instance.GamepadCanvas != null)
        {
            CGame.Instance.GamepadCanvas.Visible(true, false);
        }
    }
}
