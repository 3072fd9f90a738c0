/*
 * The end of the game, level loading, the controller and its hint overlay, hints and slogans, and
 * what a mission's level does, each run from CGame's start as the Player builds it.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class InGameTests : GameTest
{
    /// <summary>Starts with the tutorial played and the gamepad hint seen, `level` the newest mission, and opens its loadout.</summary>
    void Loadout(int level, Action more = null)
    {
        Start(() => { TutorialPlayed(); User.firstStartHint = true; User.ActLevel = level; more?.Invoke(); });
        Do("tap btn_start", "tap btn_play");
    }

    /// <summary>Taps as the Player does, without its settling frames, for what lasts only a frame.</summary>
    void TapAlone(string name)
    {
        Host.Objects.Select(o => o.GetComponent<UIButton>()).First(b => b != null && b.name == name && b.gameObject.activeInHierarchy).Tap();
    }

    string Label(string name)
    {
        return Regex.Match(screen, "^  " + name + ": (.*)$", RegexOptions.Multiline).Groups[1].Value;
    }

    [Fact]
    public void Congratulations_AfterTheLastMissionOnceWithEndMusicUntilOk()
    {
        string prefs = Path.GetTempFileName();
        File.Delete(prefs);
        try
        {
            Start(() => { PlayerPrefs.Path = prefs; TutorialPlayed(); User.firstStartHint = true; User.ActLevel = 25; });
            Do("tap btn_start", "tap btn_play", "tap btn_play", "complete");
            Assert.Contains("FMOD start event:/Music/end", Do("tap btn_menu"));
            Assert.Contains("lbl_title: CONGRATULATIONS", screen);
            Assert.DoesNotContain("[MissionCompletedGUI]", screen);
            Do("tap btn_ok");
            Assert.Contains("FMOD stop event:/Music/end", screen);
            Assert.Contains("[MainMenuGUI]", screen);

            // The next start of the app on the same progress: the button's own action runs at once.
            StartWithPrefs(prefs);
            Do("tap btn_start", "tap btn_play", "tap btn_play", "complete", "tap btn_restart");
            Assert.DoesNotContain("[CongratPopupGUI]", screen);
            Assert.Contains("lbl_mission_name: 25. HOMECOMING", screen);
            Assert.Contains("[StartGameGUI]", screen);
        }
        finally
        {
            File.Delete(prefs);
        }
    }

    [Fact]
    public void LoadingPopup_ShownWhileTheLevelLoadsThenGone()
    {
        Start(() => { TutorialPlayed(); User.firstStartHint = true; });
        Do("tap btn_start");
        TapAlone("btn_play");
        screen = game.Describe();
        Assert.Contains("[LoadingGUI]\n  lbl_text: Loading...", screen);
        Do("wait 0.1");
        Assert.DoesNotContain("[LoadingGUI]", screen);
        Assert.Contains("[StartGameGUI]", screen);
    }

    [Fact]
    public void LevelChange_LeavesNothingOfTheOldLevelOpen()
    {
        Start(() => { TutorialPlayed(); User.firstStartHint = true; });
        Do("tap btn_tutorial", "tap btn_pause", "tap btn_menu");
        // No loading or pause popup, HUD or tutorial hint is left of the tutorial level.
        Assert.Equal(new[] { "[MainMenuGUI]" }, Regex.Matches(screen, @"^\[\w+\]", RegexOptions.Multiline).Select(m => m.Value));
    }

    [Fact]
    public void Controller_ProfileByNameButtonsStickAndNavigation()
    {
        Start(() => { TutorialPlayed(); User.firstStartHint = true; });
        // A held stick moves the focus once.
        Do("pad Sony Computer Entertainment Wireless Controller", "axis H1 1", "wait 0.3", "axis H1 0");
        Assert.Contains("btn_options (focus)", screen);
        Do("axis H1 -1", "axis H1 0");
        Assert.Contains("btn_start (focus)", screen);
        // Its OK is button 2; button 0, the start profile's OK, means nothing to it.
        Do("key JoystickButton0");
        Assert.Contains("[MainMenuGUI]", screen);
        Do("key JoystickButton2");
        Assert.Contains("[SelectMissionGUI]", screen);

        // A remote is no controller on Google Play; elsewhere its exact name matches.
        Start(() => { TutorialPlayed(); User.firstStartHint = true; });
        Do("pad Google Nexus Remote", "key JoystickButton0");
        Assert.Contains("[MainMenuGUI]", screen);
        Start(() => TutorialPlayed(), PlatformTypes.Android);
        Do("alert Ok", "pad Google Nexus Remote", "key JoystickButton0");
        Assert.Contains("[SelectMissionGUI]", screen);

        // RIGHT and FIRE2 share button 5: held, it moves the focus once.
        Start(() => { TutorialPlayed(); User.firstStartHint = true; });
        Do("pad ASUS GAMEPAD TV500BG");
        Input.SetKey(KeyCode.JoystickButton5, true);
        Do("wait 0.2");
        Input.SetKey(KeyCode.JoystickButton5, false);
        Assert.Contains("btn_start, btn_options (focus)", Do("wait 0.1"));
        // With no screen listening, a stick push is dropped.
        ControlManager.OnButtonPressed = null;
        Assert.DoesNotContain("Exception", Do("axis H1 1", "wait 0.1"));
        Do("axis H1 0");
        // Unplugged, the controller is reported gone.
        bool connected = true;
        ControlManager.OnControllerConnected = state => connected = state;
        Do("pad none", "wait 0.1");
        ControlManager.OnControllerConnected = null;
        Assert.False(connected);
    }

    [Fact]
    public void GamepadHint_FirstStartUntilAPressThenNotAgain()
    {
        string prefs = Path.GetTempFileName();
        File.Delete(prefs);
        try
        {
            StartWithPrefs(prefs);
            Assert.Contains("[GamepadHint]\n  navigation: Navigate\n  back: Back / pause\n  a: Select", screen);
            Assert.Contains("dismiss: Press any button to close", screen);
            // The back press that dismisses it does not reach the menu below, which would quit.
            Do("wait 1", "key Escape", "wait 1.2");
            Assert.DoesNotContain("[GamepadHint]", screen);
            Assert.Contains("[MainMenuGUI]", screen);

            StartWithPrefs(prefs);
            Assert.DoesNotContain("[GamepadHint]", screen);
        }
        finally
        {
            File.Delete(prefs);
        }
        // Off Google Play it never shows, not even at a first start.
        Start(null, PlatformTypes.Android);
        Assert.DoesNotContain("[GamepadHint]", screen);
    }

    [Fact]
    public void HintsAndSlogans_FailShowsAHintSlogansInOrder()
    {
        Start(() => { TutorialPlayed(); User.firstStartHint = true; PlayerPrefs.SetInt("hr_slogenindex", 8); });
        Assert.Equal("RESCUE IS OUR MISSION", Label("lbl_slogen"));
        Do("tap btn_options", "tap btn_close");
        Assert.Equal("NOBODY GETS LEFT BEHIND", Label("lbl_slogen"));
        Do("tap btn_options", "tap btn_close");
        Assert.Equal("FLY LOW, FLY FAST", Label("lbl_slogen"));

        Do("tap btn_start", "tap btn_play", "tap btn_play", "fail crash");
        Assert.Contains(Label("lbl_hint"), Enumerable.Range(1, 10).Select(i => Localization.Localize("HINT_" + i).ToUpper()));
    }

    [Fact]
    public void MilitaryRadio_Channel10nMinus5OnlyWithEffectsOn()
    {
        Loadout(1);
        Do("tap btn_play", "radio 3", "radio 10", "radio 0");
        Assert.Equal(new[] { "channel=25", "channel=95" }, Host.Log.Where(l => l.StartsWith("FMOD setParameterValue event:/Radio/")).Select(l => l.Split(' ').Last()));
        Assert.Equal(2, Host.Log.Count(l => l == "FMOD start event:/Radio/military"));

        // Effects off, as the pause popup switches them.
        Do("tap btn_pause", "tap btn_voice_on", "tap btn_resume");
        Assert.DoesNotContain("event:/Radio/", Do("radio 1"));
    }

    void AssertModels(int heli, int weapon)
    {
        HeliStartup models = HeliStartup.Instance;
        Assert.Equal(new[] { heli }, Enumerable.Range(0, 4).Where(i => models.heliModels[i].activeSelf));
        Assert.Equal(new[] { weapon }, Enumerable.Range(0, 4).Where(i => models.weaponModels[i].activeSelf));
    }

    [Fact]
    public void HeliStartup_ShowsOneEquippedModelPairAndRestoresIt()
    {
        Loadout(10, () => { User.hasVideo_Huey = true; User.hasVideo_Minigun = true; });
        AssertModels(0, 0);
        Do("tap btn_heli_2", "tap btn_weapon_2");
        AssertModels(1, 1);
        Assert.Equal(1, PlayerPrefs.GetInt("HeliIndex"));
        Assert.Equal(1, PlayerPrefs.GetInt("HeliWeapon"));

        // The next level shows them as it loads, before GameManager equips anything.
        Do("tap btn_play", "tap btn_pause");
        TapAlone("btn_restart");
        game.Run(1);
        AssertModels(1, 1);
        Assert.Contains("[StartGameGUI]", Do("wait 0.1"));
    }

    [Fact]
    public void AdvertManager_InterstitialAndRewardVideoResults()
    {
        Start(() => User.firstStartHint = true);
        bool? loaded = null, rewarded = null;
        AdvertManager.Instance.LoadInterstitial(result => loaded = result);
        Do("wait 0.1");
        Assert.True(loaded);
        AdvertManager.Instance.ShowInterstitial();
        Assert.Contains("OnSPInterstitialStatusCloseReceived: CLOSE_FINISHED", Do("wait 0.1"));

        AdvertManager.HasVideoAd = false;
        AdvertManager.Instance.ShowRewardVideo(result => rewarded = result);
        Do("wait 0.1");
        Assert.True(rewarded);
        // The next video is requested at once.
        Assert.Contains("AdvertManager FyberAdProvider LoadRewardVideo", screen);
        Assert.Contains("AdvertManager ok LoadRewardVideo", screen);
        Assert.True(AdvertManager.HasVideoAd);
    }

    [Fact]
    public void AmbientZone_PlayerEntryBlendsToItsColourWithinASecond()
    {
        Loadout(1);
        AmbientColorSwitch zone = Resources.FindObjectsOfTypeAll<AmbientColorSwitch>()[0];
        RenderSettings.ambientLight = new Color(0.1f, 0.1f, 0.1f);
        Do("zone", "wait 1");
        Assert.Contains("  ambient: " + zone.color + "\n", screen);
    }

    [Fact]
    public void GizmoDrawer_BlueWireCubeAtTheZoneBounds()
    {
        Loadout(1);
        Bounds zone = Resources.FindObjectsOfTypeAll<GizmoDrawer>()[0].collider.bounds;
        Assert.Equal(new[] { "wire cube " + Color.blue + " center " + zone.center + " size " + zone.size }, Do("gizmos").Split('\n').Where(line => line.StartsWith("wire cube")));
    }

    [Fact]
    public void TutorialPause_FreezesAndResumesByTheTutorialStep()
    {
        Start(() => { TutorialPlayed(); User.firstStartHint = true; });
        Do("tap btn_tutorial");
        // The level's scripts hold an input.
        Tutorial tutorial = Resources.FindObjectsOfTypeAll<Tutorial>()[0];
        tutorial.leftInputHeld = true;
        Tutorial.isInputEnabled = false;
        Do("tap btn_pause", "wait 0.5");
        Assert.Equal(0f, Time.timeScale);
        // Taking off, time stays nearly frozen until the tutorial moves on.
        Do("tap btn_resume", "wait 1");
        Assert.Equal(0.001f, Time.timeScale);
        Assert.True(Tutorial.isInputEnabled);
        Assert.False(tutorial.leftInputHeld);
        Assert.DoesNotContain("[PauseGUI]", screen);

        // Landing, it eases back to full speed; a pause meanwhile stops it all the same.
        Assert.Contains("lbl_text: " + Localization.Localize("TUTORIAL_Land1"), Do("step"));
        Do("tap btn_pause", "tap btn_resume");
        Assert.InRange(Time.timeScale, 0.01f, 0.5f);
        Do("tap btn_pause", "wait 0.5");
        Assert.Equal(0f, Time.timeScale);
        Do("tap btn_resume", "wait 2");
        Assert.Equal(1f, Time.timeScale);
    }
}
