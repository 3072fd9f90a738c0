/*
 * Runs the popup shown after a mission succeeds. Init stores the Result, then fills the labels,
 * wires the buttons, builds the dog tag view and places the buttons. It also plays the success
 * sound, may ask for a rating, may show a fullscreen ad and sends a completion event. A coroutine
 * drops the medals the player did not earn, and only after that hands the buttons to the base
 * popup. Every button path leaves through OpenCompletedGUI, which can put a one-time
 * congratulation popup ahead of the scene change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MissionCompletedGUI : GUIPopup
{
    public UIButton btn_next;
    public UIButton btn_restart;
    public UIButton btn_menu;

    public SpriteText lbl_next;
    public SpriteText lbl_restart;
    public SpriteText lbl_menu;

    public SpriteText lbl_mission_name;

    public SpriteText lbl_title;
    public SpriteText lbl_time;
    public SpriteText lbl_besttime;

    public SpriteText lbl_mission_time_1;
    public SpriteText lbl_mission_time_2;
    public SpriteText lbl_mission_time_3;

    public PackedSprite ps_medal_gold;
    public PackedSprite ps_medal_silver;
    public PackedSprite ps_medal_bronze;

    public DogTagGUI p_DogTagGUI;
    /// <summary>
    /// This is the instance cloned from p_DogTagGUI; it is created on the first InitDogTagGUI call
    /// and reused after that.
    /// </summary>
    private DogTagGUI dogTagGUI;

    /// <summary>
    /// Set at the start of Init; every label, positioning step and button handler reads it, so none
    /// of them may run before Init.
    /// </summary>
    private Result _result;

    public void Init(Result result)
    {
        // This must come first, because each call below reads _result.
        _result = result;

        InitLabels();
        InitButtons();
        InitDogTagGUI(_result.mission);
        BlackGUIBehind();
        PositionThis();

        SoundManager.Instance.PlayGUIMissionCompleted();

        // This reads the game manager's current mission rather than _result.mission; any level
        // above 4 triggers the rating prompt.
        if (CGame.gameManager.mission.Level > 4)
        {
            PluginManager.Instance.RateAsk();
        }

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

        // A tutorial reports a fixed value of 1, while other missions report their level number.
        if (CGame.gameManager.mission.AppLevel != CGame.eApplicationLevel.tutorial)
        {
            PluginManager.social.SendEvent("EVENT_ID_MISSION_COMPLETED", CGame.gameManager.mission.Level);
        }
        else
        {
            PluginManager.social.SendEvent("EVENT_ID_TUTORIAL_COMPLETED", 1);
        }
    }

    void InitLabels()
    {
        lbl_title.borderColor = Color.black;
        lbl_next.borderColor = Color.black;
        lbl_restart.borderColor = Color.black;
        lbl_menu.borderColor = Color.black;

        lbl_time.borderColor = Color.black;
        lbl_besttime.borderColor = Color.black;

        lbl_mission_time_1.borderColor = Color.black;
        lbl_mission_time_2.borderColor = Color.black;
        lbl_mission_time_3.borderColor = Color.black;

        lbl_mission_name.borderColor = Color.black;

        lbl_title.SetText(Localization.Localize("MISSIONCOMPLETE_title").ToUpper());
        lbl_next.SetText(Localization.Localize("BUTTON_next"));
        lbl_restart.SetText(Localization.Localize("BUTTON_restart"));
        lbl_menu.SetText(Localization.Localize("BUTTON_menu"));

        // Tutorials show no elapsed or best time, so both labels are left empty.
        lbl_time.SetText(_result.mission.AppLevel == CGame.eApplicationLevel.tutorial ? string.Empty : Util.TimeToStr(_result.ElapsedTime));
        lbl_besttime.SetText(_result.mission.AppLevel == CGame.eApplicationLevel.tutorial ? string.Empty : Localization.Localize("MISSIONCOMPLETE_besttime") + " " + Util.TimeToStr(_result.BestTime));

        // A target time of float.MaxValue means the mission has no such target, and that label
        // stays empty.
        lbl_mission_time_1.SetText(_result.mission.Time1 == float.MaxValue ? string.Empty : Util.TimeToStr(_result.mission.Time1));
        lbl_mission_time_2.SetText(_result.mission.Time2 == float.MaxValue ? string.Empty : Util.TimeToStr(_result.mission.Time2));
        lbl_mission_time_3.SetText(_result.mission.Time3 == float.MaxValue ? string.Empty : Util.TimeToStr(_result.mission.Time3));

        // Gives "3. NAME" for level 3; level 0 shows only the upper-cased name.
        lbl_mission_name.SetText((_result.mission.Level != 0 ? _result.mission.Level + ". " : string.Empty) + _result.mission.Name.ToUpper());
    }

    void InitButtons()
    {
        btn_next.SetInputDelegate(OnBtn_Next_Input);
        btn_menu.SetInputDelegate(OnBtn_Menu_Input);
        btn_restart.SetInputDelegate(OnBtn_Restart_Input);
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
        // Sends one social event for a gold, silver or bronze medal; any other medal value sends
        // nothing.
        var medal = _result.mission.GetMedalType(_result.ElapsedTime);
        if (medal == Mission.eMedal.gold)
            PluginManager.social.SendEvent("EVENT_ID_MEDAL_GOLD", 1);
        else if (medal == Mission.eMedal.silver)
            PluginManager.social.SendEvent("EVENT_ID_MEDAL_SILVER", 1);
        else if (medal == Mission.eMedal.bronze)
            PluginManager.social.SendEvent("EVENT_ID_MEDAL_BRONZE", 1);
        // WaitForSeconds runs on scaled time, so these delays stretch or stop with Time.timeScale.
        yield return new WaitForSeconds(0.5f);

        // Each medal the player did not earn falls, 0.2 s apart, and the earned one stays. For
        // silver, gold falls and then bronze falls; for any non-medal value, all three fall.
        if (medal != Mission.eMedal.gold)
        {
            ps_medal_gold.animation.Play("medal_fall");
            yield return new WaitForSeconds(0.2f);
        }
        if (medal != Mission.eMedal.silver)
        {
            ps_medal_silver.animation.Play("medal_fall");
            yield return new WaitForSeconds(0.2f);
        }
        if (medal != Mission.eMedal.bronze)
        {
            ps_medal_bronze.animation.Play("medal_fall");
            yield return new WaitForSeconds(0.2f);
        }

        List<UIButton> btns = new List<UIButton>();
        btns.Add(btn_next);
        btns.Add(btn_restart);
        btns.Add(btn_menu);
        // The buttons are handed to the base class, with OnMenu, only once the medal sequence has
        // ended.
        InitOkButtons(btns, OnMenu);
    }

    void PositionThis()
    {
        // At level 25 the Next button is hidden and Menu and Restart are centered at x = ±100.
        // Level 25 is also the level OpenCompletedGUI checks for the congratulation popup.
        if (_result.mission.Level == 25)
        {
            btn_next.gameObject.SetActive(false);
            btn_menu.transform.localPosition = new Vector3(-100, -280, -1);
            btn_restart.transform.localPosition = new Vector3(100, -280, -1);
        }
        else
        {
            btn_next.gameObject.SetActive(true);
            btn_menu.transform.localPosition = new Vector3(-190, -280, -1);
            btn_restart.transform.localPosition = new Vector3(0, -280, -1);
            btn_next.transform.localPosition = new Vector3(190, -280, -1);
        }
    }

    private void OpenCompletedGUI(Action action)
    {
        // The congratulation popup appears once: when all missions are done, the mission is level
        // 25, and the flag is not set yet. The flag is set first and this popup is closed, and the
        // pending action goes to the new popup. In every other case the action runs at once, and a
        // null action is skipped.
        if (User.IsAllMissionCompleted() && _result.mission.Level == 25 && !User.GetCongratPopup)
        {
            User.GetCongratPopup = true;
            CGame.popupLayer.CloseMissionCompletedGUI();
            CGame.popupLayer.ShowCongratPopupGUI(action);
        }
        else
            if (action != null)
                action();
    }

    void OnBtn_Restart_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
                // A release or tap is ignored while the button reports that release is disabled.
                UIButton btn = (UIButton)ptr.targetObj;
                if (!btn.IsReleaseEnabled)
                    return;
                OnRestart();
                break;
        }
    }

    void OnRestart()
    {
        exittimeout = 1f;

        SoundManager.Instance.PlayGUITap();
        OpenCompletedGUI(delegate()
        {
            // The current scene is reloaded by casting its build index to eApplicationLevel, which
            // works only if the enum values match scene indices.
            CGame.Instance.ChangeApplicationLevel((CGame.eApplicationLevel)Application.loadedLevel);
        });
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
        OpenCompletedGUI(delegate()
        {
            CGame.Instance.ChangeApplicationLevel(CGame.eApplicationLevel.menu);
        });
    }

    void OnBtn_Next_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
                UIButton btn = (UIButton)ptr.targetObj;
                if (!btn.IsReleaseEnabled)
                    return;
                OnNext();
                break;
        }
    }

    void OnNext()
    {
        SoundManager.Instance.PlayGUITap();
        // The next mission is looked up by level + 1. If there is none, or it is locked, only a
        // log line is written and the popup stays open.
        Mission nextMission = Mission.GetMission(_result.mission.Level + 1);
        if (nextMission != null)
        {
            if (User.IsMissionUnlocked(nextMission.Level))
            {
                OpenCompletedGUI(delegate()
                {
                    CGame.Instance.ChangeApplicationLevel(nextMission.AppLevel);
                });
            }
            else
                Debug.Log("not locked");
        }
        else
            Debug.Log("no more missions");
    }
}
