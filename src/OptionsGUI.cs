/*
 * Runs the options popup. It wires each button's input delegate, fills the localized labels, and
 * shows the current sound, voice, quality, control-difficulty and language settings read from User
 * and Localization. Each button handler reacts to a tap or release, changes one setting, saves
 * User and calls the matching Refresh method, so the visible buttons and value labels follow the
 * stored state. InitScrollList builds the credits list from prefabs, and LateUpdate scrolls it
 * automatically unless the mouse button is held. Init must run first because it sets the delegates
 * and the initial display; closing returns to the main menu.
 */
using System.Collections.Generic;
using UnityEngine;
public class OptionsGUI : GUIPopup
{
    /********************************************
     *  PROPERTIES
     ********************************************/
    public UIButton btn_close;
    /// <summary>
    /// Text on the close button, localized in InitLabels.
    /// </summary>
    public SpriteText lbl_back;

    public SpriteText lbl_title;

    /// <summary>
    /// Only one button of each on/off pair is active at a time. The "on" button is visible while
    /// the setting is enabled, so tapping it turns the setting off.
    /// </summary>
    public UIButton btn_sounds_on;
    public UIButton btn_sounds_off;
    public SpriteText lbl_sound;

    public UIButton btn_voice_on;
    public UIButton btn_voice_off;
    public SpriteText lbl_voice;

    public SpriteText lbl_localization;
    public SpriteText lbl_localization_val;
    public UIButton btn_localization;

    public SpriteText lbl_quality;
    public SpriteText lbl_quality_val;
    public UIButton btn_quality;

    /// <summary>
    /// Quality indicators: RefreshQualityButtons activates as many of these three as the quality
    /// level, from one for low to three for high.
    /// </summary>
    public GameObject go_quality_kieg_1;
    public GameObject go_quality_kieg_2;
    public GameObject go_quality_kieg_3;

    public SpriteText lbl_control_difficulty;
    public SpriteText lbl_control_difficulty_val;
    public UIButton btn_control_difficulty;

    public UIButton btn_restore_purchase;
    public SpriteText lbl_restore_purchase;

	/// <summary>
	/// Credits list, rebuilt by InitScrollList and auto-scrolled by LateUpdate.
	/// </summary>
	public UIScrollList gamecredits_scr_list;

	/// <summary>
	/// Prefabs that InitScrollList clones for each credit title and each name.
	/// </summary>
	public GameCreditsTitle p_GameCreditsTitle;
	public GameCreditsName p_GameCreditsName;

	/// <summary>
	/// Spacer prefabs: the start spacer is placed at both ends of the list, and the empty one after
	/// each credit block.
	/// </summary>
	public GameObject p_GameCreditsStartEmpty;
	public GameObject p_GameCreditsEmpty;

	/// <summary>
	/// Scroll target that LateUpdate writes each frame, in the same range as ScrollPosition, which
	/// wraps back to 0 at 1.
	/// </summary>
	private float gamecredits_scr_list_actualpos;
	/// <summary>
	/// Auto-scroll speed, divided by ContentExtents in LateUpdate to turn it into a change of
	/// scroll position per second.
	/// </summary>
	private float speed = 700f;

    /********************************************
     *  METHODS
     ********************************************/
    public void Init()
    {
        // Delegates and labels are set up before the Refresh calls so the value labels and toggle
        // visibility start from the saved settings. The list passed to InitOkButtons holds all
        // nine buttons of this popup, with OnClose as the action.
        InitButtons();
        InitLabels();
		InitScrollList();

        RefreshSoundButtons();
        RefreshLocalization();
        RefreshQualityButtons();
        RefreshControlDifficultyButtons();

        BlackGUIBehind();
        PositionThis();

        List<UIButton> buttons = new List<UIButton>();
        buttons.Add(btn_close);
        buttons.Add(btn_control_difficulty);
        buttons.Add(btn_localization);
        buttons.Add(btn_quality);
        buttons.Add(btn_sounds_off);
        buttons.Add(btn_sounds_on);
        buttons.Add(btn_voice_off);
        buttons.Add(btn_voice_on);
        buttons.Add(btn_restore_purchase);
        InitOkButtons(buttons, OnClose);
    }

	/// <summary>
	/// Runs after the list's own input handling. Releasing the mouse stores wherever the user
	/// dragged to, so auto-scroll resumes from there and does not jump back.
	/// </summary>
	void LateUpdate()
	{
		if(Input.GetMouseButtonUp(0))
		{
			gamecredits_scr_list_actualpos = gamecredits_scr_list.ScrollPosition;
		}
		// While the button is held, nothing is written, so dragging is not overridden. Example:
		// with speed 700 and ContentExtents 7000, the target grows by 0.1 per second, so a full
		// pass takes about 10 seconds.
		if(!Input.GetMouseButton(0))
		{
			// The list is moved to the previous target before the target is advanced, so the
			// displayed position lags one frame behind it.
			gamecredits_scr_list.ScrollListTo(gamecredits_scr_list_actualpos);
			gamecredits_scr_list_actualpos += (Time.deltaTime*speed)/gamecredits_scr_list.ContentExtents;

			// The wrap is tested on the list's actual position after ScrollListTo, so the list
			// restarts from the top one frame after it reaches the end.
			if( gamecredits_scr_list.ScrollPosition >= 1f) gamecredits_scr_list_actualpos = 0f;
		}
	}

    /// <summary>
    /// Every button on this popup gets its own delegate, which reacts only to TAP and RELEASE
    /// events.
    /// </summary>
    void InitButtons()
    {
        btn_close.SetInputDelegate(OnBtn_Close_Input);
        btn_sounds_on.SetInputDelegate(OnBtn_SoundsOn_Input);
        btn_sounds_off.SetInputDelegate(OnBtn_SoundsOff_Input);
        btn_voice_on.SetInputDelegate(OnBtn_VoiceOn_Input);
        btn_voice_off.SetInputDelegate(OnBtn_VoiceOff_Input);
        btn_quality.SetInputDelegate(OnBtn_Quality_Input);
        btn_control_difficulty.SetInputDelegate(OnBtn_ControlDifficulty_Input);
        btn_localization.SetInputDelegate(OnBtn_Localization_Input);
        btn_restore_purchase.SetInputDelegate(OnBtn_RestorePurchase_Input);
    }

    /// <summary>
    /// Also called from OnLocalization to re-apply text after a language change, so it must stay
    /// safe to run more than once.
    /// </summary>
    void InitLabels()
    {
        lbl_back.borderColor = Color.black;
        lbl_title.borderColor = Color.black;
        lbl_localization.borderColor = Color.black;
        lbl_localization_val.borderColor = Color.black;
        lbl_quality.borderColor = Color.black;
        lbl_quality_val.borderColor = Color.black;
        lbl_control_difficulty.borderColor = Color.black;
        lbl_control_difficulty_val.borderColor = Color.black;
        lbl_sound.borderColor = Color.black;
        lbl_voice.borderColor = Color.black;

        lbl_restore_purchase.borderColor = Color.black;

		lbl_back.SetText(Localization.Localize("BUTTON_back"));
        lbl_sound.SetText(Localization.Localize("BUTTON_music"));
        lbl_voice.SetText(Localization.Localize("BUTTON_sfx"));
        lbl_title.SetText(Localization.Localize("OPTIONS_title"));

        // Section titles are upper-cased and given a colon, so a localized "Quality" becomes
        // "QUALITY:".
        lbl_quality.SetText(Localization.Localize("OPTIONS_quality_title").ToUpper() + ":");
        lbl_control_difficulty.SetText(Localization.Localize("OPTIONS_control_difficulty_title").ToUpper() + ":");
        lbl_localization.SetText(Localization.Localize("OPTIONS_localization_title").ToUpper() + ":");

        lbl_restore_purchase.SetText(Localization.Localize("BUTTON_restore").ToUpper());
	}

    /// <summary>
    /// Shows a three-letter code for the current language. A language not listed here hits default
    /// and leaves the previous text in place.
    /// </summary>
    void RefreshLocalization()
    {
        switch (Localization.Instance.CurrentLanguageId)
        {
            case Language.eLanguage.English:
                lbl_localization_val.SetText("ENG");
                break;
            case Language.eLanguage.French:
                lbl_localization_val.SetText("FRA");
                break;
            case Language.eLanguage.Italian:
                lbl_localization_val.SetText("ITA");
                break;
            case Language.eLanguage.German:
                lbl_localization_val.SetText("GER");
                break;
            case Language.eLanguage.Spanish:
                lbl_localization_val.SetText("ESP");
                break;
            case Language.eLanguage.Portugal:
                lbl_localization_val.SetText("POR");
                break;
            case Language.eLanguage.Russian:
                lbl_localization_val.SetText("RUS");
                break;
            case Language.eLanguage.Korean:
                lbl_localization_val.SetText("KOR");
                break;
            case Language.eLanguage.Japanese:
                lbl_localization_val.SetText("JAP");
                break;
            case Language.eLanguage.Chinese:
                lbl_localization_val.SetText("CHN");
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Swaps the visible on/off buttons to match User, then moves the child named
    /// "ControllerGUI(Clone)" if one exists.
    /// </summary>
    void RefreshSoundButtons()
    {
        btn_sounds_on.gameObject.SetActive(User.IsSoundEnabled);
        btn_sounds_off.gameObject.SetActive(!User.IsSoundEnabled);
        btn_voice_on.gameObject.SetActive(User.IsVoiceEnabled);        
        btn_voice_off.gameObject.SetActive(!User.IsVoiceEnabled);

        // HACK update controller, too
        Transform btnActive = null;
        // The search checks the sound pair first, then the voice pair. btnActive is set to the
        // opposite button of the pair where the controller was found, and the controller is
        // re-parented there.
        Transform controller = btn_sounds_on.transform.FindChild("ControllerGUI(Clone)");
        btnActive = btn_sounds_off.transform;
        if (controller == null)
        {
            controller = btn_sounds_off.transform.FindChild("ControllerGUI(Clone)");
            btnActive = btn_sounds_on.transform;
        }
        if (controller == null)
        {
            controller = btn_voice_on.transform.FindChild("ControllerGUI(Clone)");
            btnActive = btn_voice_off.transform;
        }
        if (controller == null)
        {
            controller = btn_voice_off.transform.FindChild("ControllerGUI(Clone)");
            btnActive = btn_voice_on.transform;
        }

        // If no button has the controller, btnActive ends as btn_voice_on, and only
        // UpdateControlArrow runs with it.
        if (controller != null)
        {
            controller.parent = btnActive;
        }

        UpdateControlArrow(btnActive);
    }

    /// <summary>
    /// Sets the localized quality name and the indicator count. A value outside low, mid and high
    /// leaves the label unchanged and hides all three indicators.
    /// </summary>
    void RefreshQualityButtons()
    {
        switch (User.Quality)
        {
            case eQuality.low:
                lbl_quality_val.SetText(Localization.Localize("OPTIONS_quality_low"));
                break;
            case eQuality.mid:
                lbl_quality_val.SetText(Localization.Localize("OPTIONS_quality_mid"));
                break;
            case eQuality.high:
                lbl_quality_val.SetText(Localization.Localize("OPTIONS_quality_high"));
                break;
            default:
                break;
        }

        // The checks are cumulative: mid turns on indicators 1 and 2, and high turns on all three.
        go_quality_kieg_1.gameObject.SetActive((User.Quality == eQuality.low || User.Quality == eQuality.mid || User.Quality == eQuality.high));
        go_quality_kieg_2.gameObject.SetActive((User.Quality == eQuality.mid || User.Quality == eQuality.high));
        go_quality_kieg_3.gameObject.SetActive((User.Quality == eQuality.high));
    }

    /// <summary>
    /// Only amateur and pro have labels; any other value leaves the previous text.
    /// </summary>
    void RefreshControlDifficultyButtons()
    {
        switch (User.ControlDifficulty)
        {
            case eControl.amateur:
                lbl_control_difficulty_val.SetText(Localization.Localize("OPTIONS_control_difficulty_amateur"));
                break;
            case eControl.pro:
                lbl_control_difficulty_val.SetText(Localization.Localize("OPTIONS_control_difficulty_pro"));
                break;
            default:
                break;
        }
    }

	/// <summary>
	/// Clears existing items first so that a rebuild, such as after a language change, does not
	/// duplicate entries. When GetGameCredits returns null, the list stays empty.
	/// </summary>
	void InitScrollList ()
	{		
		if(gamecredits_scr_list != null) 
			gamecredits_scr_list.ClearList(true);
		
		List<GameCredits> gameCredits = GameCredits.GetGameCredits ();
		if(gameCredits != null)
		{
			// Order: start spacer, then for each non-null credit its title, its names and an empty
			// spacer, then a closing start spacer. Example: two credits, one with two names and
			// one with none, give 8 items.
			GameObject goStartEmpty = (GameObject) Instantiate (p_GameCreditsStartEmpty);
			gamecredits_scr_list.AddItem(goStartEmpty.GetComponent<UIListItemContainer>());

			foreach(GameCredits gameCredit in gameCredits)
			{
				if(gameCredit != null)
				{
					GameCreditsTitle gcTitle = (GameCreditsTitle) Instantiate(p_GameCreditsTitle);
					gcTitle.Init( gameCredit.Title );
					gamecredits_scr_list.AddItem(gcTitle.GetComponent<UIListItemContainer>());

					if(gameCredit.Names != null)
					{
						foreach(string gameCreditName in gameCredit.Names)
						{
							GameCreditsName gcName = (GameCreditsName) Instantiate (p_GameCreditsName);
							gcName.Init (gameCreditName);
							gamecredits_scr_list.AddItem(gcName.GetComponent<UIListItemContainer>());
						}
					}
					GameObject go = (GameObject) Instantiate(p_GameCreditsEmpty);
					gamecredits_scr_list.AddItem( go.GetComponent<UIListItemContainer>() );
				}
			}
			GameObject goStart = (GameObject) Instantiate (p_GameCreditsStartEmpty);
			gamecredits_scr_list.AddItem(goStart.GetComponent<UIListItemContainer>());
		}
	}

    /// <summary>
    /// Coordinates are centred on the screen, so half the width and height reach the edges.
    /// Example: at 1280x720 the close button goes to (-570, 300, -1), near the top-left corner.
    /// </summary>
    void PositionThis()
    {
        float screenX = GfxSettings.Instance().GetScreenWidth() / 2f;
        float screenY = GfxSettings.Instance().GetScreenHeight() / 2f;

        btn_close.transform.localPosition = new Vector3(-screenX + 70f, screenY - 60f, -1f);
    }
    
    /// <summary>
    /// Shared handler pattern: only TAP and RELEASE act, and a button whose IsReleaseEnabled is
    /// false is ignored.
    /// </summary>
    void OnBtn_Close_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.TAP:
            case POINTER_INFO.INPUT_EVENT.RELEASE:
                if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
                {
                    return;
                }
                OnClose();
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Sets the base-class exittimeout, plays the back sound, closes this popup through the popup
    /// layer and then shows the main menu.
    /// </summary>
    void OnClose()
    {
        exittimeout = 1f;
        SoundManager.Instance.PlayGUIBack();
        CGame.popupLayer.CloseOptionsGUI();
        CGame.menuLayer.ShowMainMenuGUI();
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
    /// Reached from the visible "on" button, so it turns sound off. It saves User, swaps the
    /// buttons and destroys the menu music.
    /// </summary>
    void OnSoundsOn()
    {
        SoundManager.Instance.PlayGUITap();
        User.IsSoundEnabled = false;
        User.Save();

        RefreshSoundButtons();
        CGame.Instance.DestroyMenuMusic();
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
    /// The reverse of OnSoundsOn: it enables sound, saves, swaps the buttons and starts the menu
    /// music again.
    /// </summary>
    void OnSoundsOff()
    {
        SoundManager.Instance.PlayGUITap();
        User.IsSoundEnabled = true;
        User.Save();

        RefreshSoundButtons();
        CGame.Instance.InitMenuMusic();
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
    /// Voice toggles only change and save the flag and swap the buttons; no music call is made
    /// here.
    /// </summary>
    void OnVoiceOn()
    {
        SoundManager.Instance.PlayGUITap();
        User.IsVoiceEnabled = false;
        User.Save();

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

        RefreshSoundButtons();
    }

    void OnBtn_Quality_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.TAP:
            case POINTER_INFO.INPUT_EVENT.RELEASE:
                if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
                {
                    return;
                }
                OnQuality();
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Steps User.Quality to the next enum value and wraps to low when it reaches max. The new
    /// quality is applied through CGame before saving, and only then is the display refreshed.
    /// </summary>
    void OnQuality()
    {
        SoundManager.Instance.PlayGUITap();
        User.Quality++;
        if (User.Quality == eQuality.max)
        {
            User.Quality = eQuality.low;
        }
        CGame.Instance.UpdateQualitySettings();
        User.Save();

        RefreshQualityButtons();
    }

    void OnBtn_ControlDifficulty_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.TAP:
            case POINTER_INFO.INPUT_EVENT.RELEASE:
                if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
                {
                    return;
                }
                OnControlDifficulty();
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Same cycling as OnQuality, wrapping from max back to amateur. There is no settings call; the
    /// value is only saved and shown.
    /// </summary>
    void OnControlDifficulty()
    {
        SoundManager.Instance.PlayGUITap();
        User.ControlDifficulty++;
        if (User.ControlDifficulty == eControl.max)
        {
            User.ControlDifficulty = eControl.amateur;
        }
        User.Save();

        RefreshControlDifficultyButtons();
    }

    private void OnBtn_Localization_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.TAP:
            case POINTER_INFO.INPUT_EVENT.RELEASE:
                if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
                {
                    return;
                }
                OnLocalization();
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Switches to the next language and then re-runs every method that writes localized text,
    /// including the credits rebuild, so no label keeps the old language.
    /// </summary>
    void OnLocalization()
    {
        SoundManager.Instance.PlayGUITap();
        Localization.Instance.ChangeNextLanguage();

        RefreshLocalization();
        RefreshQualityButtons();
        RefreshControlDifficultyButtons();
        InitLabels();
        InitScrollList();
    }

    void OnBtn_RestorePurchase_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.TAP:
            case POINTER_INFO.INPUT_EVENT.RELEASE:
                if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
                {
                    return;
                }
                OnRestorePurchase();
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// The tap sound always plays, but a restore is requested only when an in-app purchase plugin
    /// is present.
    /// </summary>
    void OnRestorePurchase()
    {
        SoundManager.Instance.PlayGUITap();

        if (PluginManager.iap != null)
        {
            PluginManager.iap.RestorePurchase();
        }
    }
}
