/*
 * Runs the popup shown when a mission fails. Init closes the tutorial overlay, stores the Result,
 * and fills the labels with a random hint and a death-type text. It also sets up Restart, Menu and
 * the video-revive button, sends a failure event and starts a coroutine that drops all three
 * medals. Restart and Menu close the popup and change scene at once. The revive path plays a
 * rewarded video, and on success resumes the game in place instead of changing scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MissionFailedGUI : GUIPopup
{
    public UIButton btn_restart;
    public UIButton btn_menu;
    public UIButton btn_video;

    public SpriteText lbl_restart;
    public SpriteText lbl_menu;
    public SpriteText lbl_video;

    public SpriteText lbl_mission_name;
	public SpriteText lbl_hint;

    public SpriteText lbl_title;
    public SpriteText lbl_deathType;
    
    public SpriteText lbl_mission_time_1;
    public SpriteText lbl_mission_time_2;
    public SpriteText lbl_mission_time_3;

    public PackedSprite ps_medal_gold;
    public PackedSprite ps_medal_silver;
    public PackedSprite ps_medal_bronze;

    public DogTagGUI p_DogTagGUI;
    private DogTagGUI dogTagGUI;

    /// <summary>
    /// Set in Init before the label and button setup, both of which read it.
    /// </summary>
    private Result _result;

    public void Init(Result result)
    {
        // The tutorial overlay is closed before anything else, so it is gone before the failure
        // popup is built.
        CGame.popupLayer.CloseTutorialGUI();
        
        _result = result;

        InitLabels();
        InitButtons();
        InitDogTagGUI(_result.mission);
        BlackGUIBehind();      

        SoundManager.Instance.PlayGUIMissionFailed();

        StartCoroutine(PlayMedalFall());

        // A fullscreen ad is shown only when the user owns none of the three IAPs and the platform
        // is not D.
        if (!User.HasIAP_Chinook && !User.HasIAP_Huey && !User.HasIAP_TheCrane)
        {
            if (PlatformChecker.PlatformType != PlatformTypes.D)
            {
                PluginManager.ads.ShowFullscreenAd(eAdNetwork.AdMob);
            }
        }

        // Unlike the completed popup, the buttons are handed to the base class right away rather
        // than after the medal animation.
        List<UIButton> btns = new List<UIButton>();
        btns.Add(btn_restart);
        btns.Add(btn_menu);
        btns.Add(btn_video);
        InitOkButtons(btns, OnMenu);

        // A tutorial failure reports whole seconds since the level loaded, so 12.7 s sends 12;
        // other missions send 1.
        if (CGame.gameManager.mission.AppLevel == CGame.eApplicationLevel.tutorial)
            PluginManager.social.SendEvent("EVENT_ID_TUTORIAL_FAILED", Mathf.FloorToInt(Time.timeSinceLevelLoad));
        else
            PluginManager.social.SendEvent("EVENT_ID_MISSION_FAILED", 1);
    }

    void InitLabels()
    {
        lbl_title.borderColor = Color.black;
        lbl_restart.borderColor = Color.black;
        lbl_menu.borderColor = Color.black;
		lbl_hint.borderColor = Color.black;

        lbl_mission_name.borderColor = Color.black;
        lbl_deathType.borderColor = Color.black;

        lbl_mission_time_1.borderColor = Color.black;
        lbl_mission_time_2.borderColor = Color.black;
        lbl_mission_time_3.borderColor = Color.black;

        lbl_video.borderColor = Color.black;

        lbl_title.SetText(Localization.Localize("MISSIONFAILED_title").ToUpper());
        lbl_restart.SetText(Localization.Localize("BUTTON_restart"));
        lbl_menu.SetText(Localization.Localize("BUTTON_menu"));
        lbl_video.SetText(Localization.Localize("revive"));

		// One random hint is picked for each time the popup is shown and is upper-cased like the
		// title.
		lbl_hint.SetText(HintSystem.GetRandomHint().ToUpper());

        // Gives "3. NAME" for level 3; level 0 shows only the upper-cased name.
        lbl_mission_name.SetText((_result.mission.Level != 0 ? _result.mission.Level + ". " : string.Empty) + _result.mission.Name.ToUpper());

        // Each known death type maps to its own localized description; any other value leaves the
        // label empty.
        switch (_result.deathType)
        {
            case GameManager.eDeathType.collideWithJeep:
                lbl_deathType.SetText(Localization.Localize("DEATHTYPE_desc_jeep"));
                break;
            case GameManager.eDeathType.collideWithTank:
                lbl_deathType.SetText(Localization.Localize("DEATHTYPE_desc_tank"));
                break;
            case GameManager.eDeathType.crash:
                lbl_deathType.SetText(Localization.Localize("DEATHTYPE_desc_crash"));
                break;
            case GameManager.eDeathType.hostages:
                lbl_deathType.SetText(Localization.Localize("DEATHTYPE_desc_hostages"));
                break;
            case GameManager.eDeathType.shotDown:
                lbl_deathType.SetText(Localization.Localize("DEATHTYPE_desc_shotdown"));
                break;
            case GameManager.eDeathType.tree:
                lbl_deathType.SetText(Localization.Localize("DEATHTYPE_desc_tree"));
                break;
            case GameManager.eDeathType.water:
                lbl_deathType.SetText(Localization.Localize("DEATHTYPE_desc_water"));
                break;
            default:
                lbl_deathType.SetText(string.Empty);
                break;
        }
    }

    void InitButtons()
    {
        btn_menu.SetInputDelegate(OnBtn_Menu_Input);
        btn_restart.SetInputDelegate(OnBtn_Restart_Input);
        btn_video.SetInputDelegate(OnBtn_ReviveForVideo_Input);

        // The target-time labels are filled here rather than in InitLabels; float.MaxValue means
        // no target and leaves that label empty.
        lbl_mission_time_1.SetText(_result.mission.Time1 == float.MaxValue ? string.Empty : Util.TimeToStr(_result.mission.Time1));
        lbl_mission_time_2.SetText(_result.mission.Time2 == float.MaxValue ? string.Empty : Util.TimeToStr(_result.mission.Time2));
        lbl_mission_time_3.SetText(_result.mission.Time3 == float.MaxValue ? string.Empty : Util.TimeToStr(_result.mission.Time3));

        // Revive is enabled only when a video ad is available, no ad has been watched this
        // session, and the death was not caused by hostages. Every other case leaves the button
        // disabled.
        if (!AdvertManager.HasVideoAd || AdvertManager.WatchedAdInThisSession)
        {
            btn_video.SetControlState(UIButton.CONTROL_STATE.DISABLED);
        }
        else
            if (_result.deathType != GameManager.eDeathType.hostages && !AdvertManager.WatchedAdInThisSession && AdvertManager.HasVideoAd)
            {
                btn_video.SetControlState(UIButton.CONTROL_STATE.NORMAL);
            }
            else
            {
                btn_video.SetControlState(UIButton.CONTROL_STATE.DISABLED);
            }

        // In the tutorial the video button is hidden entirely, whatever its state was above.
        if (CGame.gameManager.mission.AppLevel == CGame.eApplicationLevel.tutorial)
        {
            btn_video.gameObject.SetActive(false);
        }
    }

    void InitDogTagGUI(Mission mission)
    {
        if (dogTagGUI == null)
        {
            // Created once and parented to this popup at 0.7 scale; later Init calls only re-run
            // its own Init with the new mission.
            dogTagGUI = Instantiate(p_DogTagGUI) as DogTagGUI;
            dogTagGUI.transform.parent = transform;
            dogTagGUI.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
			dogTagGUI.transform.localPosition = new Vector3(0, 38, -10);
        }
        dogTagGUI.Init(mission, false);
    }

    IEnumerator PlayMedalFall()
    {
        // Waits use Time.unscaledDeltaTime, so the 0.5 s and 0.2 s delays still pass when
        // Time.timeScale is zero. After them all three medals fall, in the order gold, silver,
        // bronze.
        float t = 0.5f;
        while (t > 0f)
        {
            t -= Time.unscaledDeltaTime;
            yield return null;
        }

        ps_medal_gold.animation.Play("medal_fall");
        t = 0.2f;
        while (t > 0f)
        {
            t -= Time.unscaledDeltaTime;
            yield return null;
        }
        ps_medal_silver.animation.Play("medal_fall");
        t = 0.2f;
        while (t > 0f)
        {
            t -= Time.unscaledDeltaTime;
            yield return null;
        }
        ps_medal_bronze.animation.Play("medal_fall");
    }

    void OnBtn_Restart_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
                UIButton btn = (UIButton)ptr.targetObj;
                if (!btn.IsReleaseEnabled)
                    return;
                OnRestart();
                break;
        }
    }

    void OnRestart()
    {
        // Both the popup close and the scene change happen right away here, with no congratulation
        // step as in the completed popup.
        exittimeout = 1f;

        SoundManager.Instance.PlayGUITap();

        CGame.popupLayer.CloseMissionFailedGUI();
        // The current scene is reloaded by casting its build index to eApplicationLevel, which
        // works only if the enum values match scene indices.
        CGame.Instance.ChangeApplicationLevel((CGame.eApplicationLevel)Application.loadedLevel);
    }

    void OnBtn_Menu_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
                UIButton btn = (UIButton)ptr.targetObj;
                if (!btn.IsReleaseEnabled)
                    return;
                OnMenu();
                break;
        }
    }

    void OnMenu()
    {
        SoundManager.Instance.PlayGUIBack();
        CGame.popupLayer.CloseMissionFailedGUI();
        CGame.Instance.ChangeApplicationLevel(CGame.eApplicationLevel.menu);
    }

    void OnBtn_ReviveForVideo_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
                // A release or tap is ignored while the button reports that release is disabled.
                UIButton btn = (UIButton)ptr.targetObj;
                if (!btn.IsReleaseEnabled)
                    return;
                ReviveForVideo();
                break;
        }
    }

    void ReviveForVideo()
    {
        SoundManager.Instance.PlayGUITap();
        // This checks again that an ad exists and the button is enabled, so a press on a disabled
        // button does not start a video.
        if (!AdvertManager.HasVideoAd || btn_video.controlState == UIButton.CONTROL_STATE.DISABLED)
            return;

        AdvertManager.Instance.ShowRewardVideo((bool res) =>
        {
            if (res)
            {
                Debug.Log("AdvertManager ok ShowRewardVideo");
                // Only a successful reward resumes the game; on failure the popup stays open.
                ContinueGame();
            }
            else
            {
                Debug.Log("AdvertManager fail ShowRewardVideo");
            }

            // The flag is set whether or not the reward succeeded, so the next failure popup shows
            // revive as disabled.
            AdvertManager.WatchedAdInThisSession = true;

            // Another reward video starts loading right after this one finishes; its result is
            // only logged.
            AdvertManager.Instance.LoadRewardVideo((bool res2) =>
            {
                if (res2)
                {
                    Debug.Log("AdvertManager ok LoadRewardVideo");
                }
                else
                {
                    Debug.Log("AdvertManager fail LoadRewardVideo");
                }
            });
        });
    }

    void ContinueGame()
    {
        // The game resumes through the game manager before this popup closes, and only then is the
        // revive event sent.
        CGame.gameManager.ContinueGame();
        CGame.popupLayer.CloseMissionFailedGUI();

        PluginManager.social.SendEvent("EVENT_ID_REVIVED_FOR_VIDEO", 1);
    }
}
