/*
 * The menus, the loadout and the popups of a mission, each driven from CGame's start with the
 * Player's commands.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>Starts with the tutorial played and `progress`, then opens the loadout of `mission` (0: the newest).</summary>
    void Loadout(Action progress, int mission = 0, Billing.Store store = null, PlatformTypes platform = PlatformTypes.GooglePlay)
    {
        // TutorialPlayed runs before `progress`, so the start button opens mission selection; a
        // fresh user is sent to the tutorial instead, as
        // MainMenu_StartTutorialQuitMoreGamesAndControllerHelp shows.
        Start(() => { TutorialPlayed(); if (progress != null) progress(); }, platform, store);
        Do("tap btn_start");
        // With 0 no mission is tapped and the screen keeps its preselection, which
        // MissionSelection_LockedRefusePlayOpensTheLoadoutBackAndBuy shows to be the newest
        // mission: ActLevel 2 opens on "2. RIVER CROSSING".
        if (mission > 0)
            Do("tap btn_mission_" + mission);
        Do("tap btn_play");
    }

    [Fact]
    public void Start_OpensTheMainMenuWithMusicAndTheNextSloganEachStart()
    {
        // GetTempFileName creates the file, so it is deleted at once to leave a unique path
        // holding no prefs. The first StartWithPrefs then acts as a first install, and the second
        // acts as a later start on the same device.
        string prefs = Path.GetTempFileName();
        File.Delete(prefs);
        try
        {
            StartWithPrefs(prefs);
            Assert.Contains("[MainMenuGUI]", screen);
            Assert.Contains("buttons: btn_start (focus)", screen);
            Assert.Contains("lbl_slogen: NOBODY GETS LEFT BEHIND", screen);
            Assert.True(Logged("FMOD start event:/Music/menu"));
            // The second start on the same file shows the slogan after "NOBODY GETS LEFT BEHIND",
            // so the slogan index is kept in the prefs and moves on once per start.
            StartWithPrefs(prefs);
            Assert.Contains("lbl_slogen: FLY LOW, FLY FAST", screen);
        }
        finally
        {
            // Runs even when an assertion throws, so no later run inherits this test's progress.
            File.Delete(prefs);
        }
    }

    [Fact]
    public void MainMenu_StartTutorialQuitMoreGamesAndControllerHelp()
    {
        // A new process starts with escape armed; the static outlives the runs of this test process.
        Start();
        Assert.Contains("[TutorialGUI]", Do("tap btn_start"));
        // Completing that first tutorial and tapping menu lands on mission selection; from then on
        // btn_start goes straight there.
        Assert.Contains("[SelectMissionGUI]", Do("complete", "tap btn_menu"));
        Assert.Contains("[SelectMissionGUI]", Do("tap btn_back", "tap btn_start"));
        Assert.Contains("[TutorialGUI]", Do("tap btn_back", "tap btn_tutorial"));
        // The tutorial chosen in the menu leads back to the menu.
        Assert.Contains("[MainMenuGUI]", Do("tap btn_pause", "tap btn_menu"));
        // On Google Play the menu has no controller-help button; the Android run further down has
        // one.
        Assert.DoesNotContain("btn_controller_help", screen);

        // Quit waits a second, and for the more-games panel and a moment after it closes.
        Assert.Contains("[MainMenuGUI]", Do("tap btn_quit", "tap btn_more_games", "wait 1", "tap btn_quit"));
        Assert.True(Logged("MOREGAMES panel shown"));
        // "panel hide" calls the panel's Hide, but a quit right after it still does nothing: the
        // menu waits a moment after the panel closes.
        Assert.Contains("[MainMenuGUI]", Do("panel hide", "tap btn_quit"));
        // Opened again at once, the panel still blocks a back press a moment later.
        Assert.Contains("[MainMenuGUI]", Do("tap btn_more_games", "wait 1.5", "key Escape"));
        Do("panel hide");
        // Only a full second after the last hide does quit go through, and the runner then reports
        // the game as quit.
        Assert.Contains("(the game has quit)", Do("wait 1", "tap btn_quit"));

        // Controller help (Android only) blocks quitting for another second.
        Start(null, PlatformTypes.Android);
        // An Android start without a pad raises this alert at once, before any command.
        Assert.True(Logged("ALERT Gamepad Not Connected"));
        // Opening the controller help starts a new one-second block, so the quit right after it is
        // refused.
        Assert.Contains("[MainMenuGUI]", Do("wait 1", "tap btn_controller_help", "tap btn_quit"));
        Assert.Contains("(the game has quit)", Do("wait 1", "tap btn_quit"));
    }

    [Fact]
    public void PlayGames_SignInShowsAchievementsAndCloudSaves()
    {
        Start();
        // Signed out, only the sign-in label shows; the achievements and saves buttons appear only
        // once signed in.
        Assert.Contains("lbl_playgames_login: Sign in", screen);
        Assert.DoesNotContain("btn_playgames_ach", screen);

        Do("tap btn_playgames_log");
        Assert.Contains("lbl_playgames_logout: Sign out", screen);
        Assert.DoesNotContain("lbl_playgames_login", screen);
        Assert.Contains("btn_playgames_ach", screen);
        Assert.Contains("btn_playgames_sav", screen);
        // Signing in through the button also sets User.UsesSocial, which is the flag the next
        // start reads.
        Assert.True(User.UsesSocial);

        Do("tap btn_playgames_ach", "tap btn_playgames_sav");
        Assert.True(Logged("PLAYGAMES achievements shown"));
        Assert.True(Logged("PLAYGAMES snapshots shown: Backups (max 12) (max 12, add, delete)"));

        // The same button signs out and clears UsesSocial again.
        Do("tap btn_playgames_log");
        Assert.Contains("lbl_playgames_login: Sign in", screen);
        Assert.DoesNotContain("btn_playgames_sav", screen);
        Assert.False(User.UsesSocial);

        // The choice is kept: the next start signs in by itself.
        Start(() => User.UsesSocial = true);
        Assert.Contains("lbl_playgames_logout: Sign out", screen);
        Assert.Contains("btn_playgames_ach", screen);
    }

    [Fact]
    public void MissionSelection_LockedRefusePlayOpensTheLoadoutBackAndBuy()
    {
        // ActLevel 2 unlocks missions 1 and 2; a best time of 70 seconds is stored for mission 1
        // only.
        Start(() => { TutorialPlayed(); User.ActLevel = 2; User.SetBestTime(1, 70f); });
        Do("tap btn_start");
        Assert.Contains("lbl_mission_name: 2. RIVER CROSSING", screen);
        Assert.DoesNotContain("lbl_besttime", screen);
        // Missions above ActLevel are listed but disabled, and tapping one only reports it.
        Assert.Contains("btn_mission_2, btn_mission_3 (DISABLED)", screen);
        Assert.Contains("btn_mission_3 is disabled", Do("tap btn_mission_3"));

        // The default Billing store reports every purchase as failed, so nothing is unlocked and
        // btn_buy stays.
        Do("tap btn_buy");
        Assert.True(Logged("STORE purchase failed huey"));
        Assert.False(User.HasIAP_Huey);
        Assert.Contains("btn_buy", screen);

        Assert.Contains("[MainMenuGUI]", Do("tap btn_back"));
        Do("tap btn_start", "tap btn_mission_1");
        Assert.Contains("lbl_mission_name: 1. FIRST CALL", screen);
        // The best time is shown as minutes and seconds: 70 seconds gives 1:10.
        Assert.Contains("lbl_besttime: Best time: 1:10", screen);

        Do("tap btn_play");
        Assert.Contains("[StartGameGUI]", screen);
        Assert.Contains("lbl_mission_name: 1. FIRST CALL", screen);
        // The mission enum value is the scene index that was loaded, so the two must stay in step.
        Assert.Equal((int)CGame.eApplicationLevel.mission_1, Application.loadedLevel);
    }

    [Fact]
    public void Loadout_SlotsEquipUnlockPopupPlayAndBack()
    {
        // IsJustLevelUp with ActLevel 4 means mission 3 was just finished, which announces the
        // Huey. hasVideo_Huey already owns it, so it is equipped as well.
        Loadout(() => { User.ActLevel = 4; User.IsJustLevelUp = true; User.hasVideo_Huey = true; });
        // Mission 3 done: Huey is announced, and equipped since a video already unlocked it.
        Assert.Contains("[UnlockPopupGUI]", screen);
        Assert.Contains("lbl_text: UTILITY", screen);
        Assert.Contains("lbl_copter_name: UTILITY", screen);
        Assert.Contains("btn_heli_2_equip", screen);
        Assert.Contains("btn_heli_3 (DISABLED)", screen);
        // A locked slot names the mission that unlocks it: the third helicopter opens at mission
        // 9.
        Assert.Contains("lbl_heli_3_level: Mission 9", screen);
        Assert.Contains("btn_weapon_2 (DISABLED)", screen);

        Do("tap btn_ok", "tap btn_heli_1");
        Assert.DoesNotContain("[UnlockPopupGUI]", screen);
        Assert.Contains("lbl_copter_name: SCOUT", screen);
        Assert.Contains("btn_heli_1_equip", screen);
        Assert.Equal(HelicopterInfo.eType.Scout, User.ActHelicopterType);
        // The default of -1 tells a missing key from a stored 0, so this checks that Scout's index
        // was written.
        Assert.Equal(0, PlayerPrefs.GetInt("HeliIndex", -1));
        // Dismissing the unlock popup clears the level-up flag, so the popup does not come back on
        // the next loadout.
        Assert.False(User.IsJustLevelUp);

        Do("tap btn_play");
        Assert.Contains("[HUD]", screen);
        Assert.DoesNotContain("[StartGameGUI]", screen);
        // A restart from the pause goes back to this mission's loadout, not straight into the
        // level, and back from there returns to the menu.
        Assert.Contains("[MainMenuGUI]", Do("tap btn_pause", "tap btn_restart", "tap btn_back"));
    }

    [Fact]
    public void BuyPopup_BackUnpaidBuyAndUnlockByVideoOrFullscreenAd()
    {
        // At ActLevel 6 the Huey is reachable but not owned (no IAP, no video), so tapping its
        // slot opens the buy popup with back focused.
        Loadout(() => User.ActLevel = 6);
        Do("tap btn_heli_2");
        Assert.Contains("[BuyPopupGUI]", screen);
        Assert.Contains("lbl_title: UTILITY", screen);
        Assert.Contains("buttons: btn_back (focus), btn_buy, btn_video", screen);

        // A failed purchase still closes the popup and leaves Scout equipped.
        Do("tap btn_buy");
        Assert.True(Logged("STORE purchase failed huey"));
        Assert.DoesNotContain("[BuyPopupGUI]", screen);
        Assert.False(User.HasIAP_Huey);
        Assert.Contains("lbl_copter_name: SCOUT", screen);

        Assert.DoesNotContain("[BuyPopupGUI]", Do("tap btn_heli_2", "tap btn_back"));

        // A reward video both unlocks and equips the Huey, setting hasVideo_Huey.
        Do("tap btn_heli_2", "tap btn_video");
        Assert.True(Logged("SPONSORPAY reward video shown"));
        Assert.DoesNotContain("[BuyPopupGUI]", screen);
        Assert.Contains("lbl_copter_name: UTILITY", screen);
        Assert.True(User.hasVideo_Huey);

        // No reward video ready: the cached fullscreen ad unlocks instead.
        Do("tap btn_weapon_2");
        // HasVideoAd is cleared after the popup opens, so btn_video takes the fallback: it shows
        // the interstitial and grants the minigun achievement in place of the video.
        AdvertManager.HasVideoAd = false;
        Assert.DoesNotContain("SPONSORPAY reward video shown", Do("tap btn_video"));
        Assert.True(Logged("ADMOB interstitial shown"));
        Assert.True(Logged("ACHIEVEMENT_ID_MINIGUN_FULLSCREEN"));
        Assert.Contains("lbl_weapon_name: ROTARY GUN", screen);
        Assert.True(User.hasVideo_Minigun);
    }

    [Fact]
    public void PurchaseSuccess_EquipsTheBoughtPair()
    {
        // PaidStore reports success a frame later through Host.Later, so the wait lets the success
        // reach the loadout before anything is checked.
        Loadout(null, store: new PaidStore());
        Do("tap btn_heli_2_get_now", "tap btn_buy", "wait 1");
        Assert.True(Logged("STORE purchased huey"));
        // The purchase is stored under its own key, and buying the Huey also unlocks and equips
        // the rotary gun; both slot indices become 1.
        Assert.Equal(1, PlayerPrefs.GetInt("user_HasIAP_Huey"));
        Assert.Contains("lbl_copter_name: UTILITY", screen);
        Assert.Contains("lbl_weapon_name: ROTARY GUN", screen);
        Assert.Contains("btn_heli_2_equip", screen);
        Assert.Contains("btn_weapon_2_equip", screen);
        Assert.DoesNotContain("btn_heli_2_get_now", screen);
        Assert.Equal(1, PlayerPrefs.GetInt("HeliIndex"));
        Assert.Equal(1, PlayerPrefs.GetInt("HeliWeapon"));
    }

    [Fact]
    public void Options_SettingsCreditsCloseAndKeptAfterARestart()
    {
        string prefs = Path.GetTempFileName();
        File.Delete(prefs);
        try
        {
            StartWithPrefs(prefs);
            Do("tap btn_options");
            Assert.DoesNotContain("[MainMenuGUI]", screen);
            Assert.Contains("lbl_title: Developed by", screen);
            // The credits list is found under the popup layer; its ScrollPosition moves by itself
            // while the options stay open.
            UIScrollList credits = CGame.popupLayer.GetComponentInChildren<UIScrollList>();
            float top = credits.ScrollPosition;
            Do("wait 0.1");
            Assert.True(credits.ScrollPosition > top, "the credits scroll by themselves");
            Do("drag gamecredits_scr_list 0.5");
            float dragged = credits.ScrollPosition;
            // The range allows for the scrolling that goes on within the same command after the
            // drag sets 0.5.
            Assert.InRange(dragged, 0.5f, 0.55f);
            Do("wait 0.5");
            Assert.True(credits.ScrollPosition > dragged, "the credits go on from where they were dragged");

            // Each sound button is named for the current state: tapping btn_sounds_on turns sound
            // off, stops the menu music and shows btn_sounds_off.
            Assert.Contains("FMOD stop event:/Music/menu", Do("tap btn_sounds_on"));
            Assert.Contains("btn_sounds_off", screen);
            Assert.Contains("FMOD start event:/Music/menu", Do("tap btn_sounds_off"));
            Do("tap btn_voice_on");
            // With the voice just turned off, the quality tap logs no FMOD event; the cycle goes
            // to Low, which is quality level 0.
            Assert.DoesNotContain("FMOD", Do("tap btn_quality"));
            Assert.Contains("lbl_quality_val: Low", screen);
            Assert.Equal(0, QualitySettings.GetQualityLevel());
            Assert.Contains("lbl_control_difficulty_val: Pro", Do("tap btn_control_difficulty"));
            // The default store restores nothing, so the user stays non-premium.
            Assert.Contains("STORE restored 0 product(s)", Do("tap btn_restore_purchase"));
            Assert.False(User.IsPremium());

            // The language changes at once, and the open options popup is relabelled with it,
            // title included.
            Do("tap btn_localization");
            Assert.Contains("lbl_localization_val: FRA", screen);
            Assert.Contains("lbl_back: Retour", screen);
            Assert.Contains("lbl_title: Développé par", screen);
            Do("tap btn_close");
            Assert.DoesNotContain("[OptionsGUI]", screen);
            Assert.Contains("lbl_start: Jouer", screen);

            // A new start on the same prefs file keeps the language, the voice setting, the
            // quality and the control difficulty.
            StartWithPrefs(prefs);
            Assert.Contains("lbl_start: Jouer", screen);
            Do("tap btn_options");
            Assert.Contains("btn_voice_off", screen);
            Assert.Contains("lbl_quality_val: Basse", screen);
            Assert.Contains("lbl_control_difficulty_val: Pro", screen);
        }
        finally
        {
            File.Delete(prefs);
        }
    }

    [Fact]
    public void ControlHint_CyclesTheDifficultyAndShowsOnce()
    {
        // At ActLevel 2 the loadout first shows the control hint, starting at Beginner.
        Loadout(() => User.ActLevel = 2);
        Assert.Contains("[ControlHintGUI]", screen);
        Assert.Contains("lbl_control_difficulty_val: Beginner", screen);
        Assert.Contains("lbl_control_difficulty_val: Pro", Do("tap btn_control_difficulty"));
        // The difficulty has two values and each tap toggles between them, so three taps leave it
        // at Pro, which OK then saves.
        Assert.Contains("lbl_control_difficulty_val: Beginner", Do("tap btn_control_difficulty"));
        Do("tap btn_control_difficulty", "tap btn_ok");
        Assert.DoesNotContain("[ControlHintGUI]", screen);
        Assert.Equal((int)eControl.pro, PlayerPrefs.GetInt("user_ControlDifficulty"));
        Assert.True(User.ControlHintShowed);
        // Once ControlHintShowed is set, the hint is not shown on a later loadout.
        Assert.DoesNotContain("[ControlHintGUI]", Do("tap btn_back", "tap btn_start", "tap btn_play"));
    }

    [Fact]
    public void Pause_ResumeRestartMenuSoundsAndGamepadHint()
    {
        // This Loadout leaves firstStartHint unset, so the gamepad hint shows over the level; the
        // second btn_play starts the mission from its loadout.
        Loadout(null);
        Do("tap btn_play");
        Assert.Contains("[GamepadHint]", screen);
        Do("tap btn_pause");
        Assert.Contains("[PauseGUI]", screen);
        Assert.Contains("lbl_mission_name: 1. FIRST CALL", screen);
        // On Google Play the pause has no controller-help button; the Windows run at the end shows
        // it.
        Assert.DoesNotContain("btn_c", screen);
        // Pausing stops time fully.
        Assert.Equal(0f, Time.timeScale);

        Assert.Contains("FMOD stop event:/Music/game", Do("tap btn_sounds_on"));
        Assert.False(User.IsSoundEnabled);
        Assert.Contains("FMOD start event:/Music/game", Do("tap btn_sounds_off"));
        Do("tap btn_voice_on");
        Assert.False(User.IsVoiceEnabled);
        Assert.Contains("btn_voice_off", screen);

        Do("tap btn_resume");
        Assert.DoesNotContain("[PauseGUI]", screen);
        // Resuming closes the gamepad hint along with the pause and puts time back to full speed.
        Assert.DoesNotContain("[GamepadHint]", screen);
        Assert.Equal(1f, Time.timeScale);

        Assert.Contains("[StartGameGUI]", Do("tap btn_pause", "tap btn_restart"));
        // Restart and menu taken from a paused level both leave timeScale at 1, so the pause's 0
        // does not carry into the next level.
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains("[MainMenuGUI]", Do("tap btn_play", "tap btn_pause", "tap btn_menu"));
        Assert.Equal(1f, Time.timeScale);

        // The pause offers the controller help on Windows only.
        Loadout(null, platform: PlatformTypes.WIN);
        Assert.Contains("btn_c", Do("tap btn_play", "tap btn_pause"));
    }

    [Fact]
    public void MissionCompleted_TimesMedalsDogTagsRatingAndButtons()
    {
        // Finishing mission 4 shows the results but, unlike mission 5 below, asks for no rating.
        Loadout(() => User.ActLevel = 4);
        Do("tap btn_play", "wait 5", "complete");
        Assert.Contains("[MissionCompletedGUI]", screen);
        Assert.False(Logged("RATE"));

        Assert.Contains("lbl_mission_name: 5. MOUNTAIN PASS", Do("tap btn_next"));
        // Two "tag" commands pick up two dog tags during a five-second run.
        Do("tap btn_play", "wait 5", "tag", "tag", "complete", "wait 1");
        Assert.Contains("lbl_time: 0:05", screen);
        Assert.Contains("lbl_besttime: Best time: 0:05", screen);
        // These lines are the mission's target times for the medals; 0:05 is under every one of
        // them.
        Assert.Contains("lbl_mission_time_1: 2:15", screen);
        Assert.Contains("lbl_mission_time_3: 3:15", screen);
        Assert.True(Logged("RATE Enjoying the game?"));
        Assert.True(Logged("ADMOB interstitial shown"));
        Assert.True(Logged("EVENT_ID_MEDAL_GOLD"));
        Assert.True(Logged("medal_fall on ps_medal_bronze"));
        Assert.False(Logged("medal_fall on ps_medal_gold"));
        Assert.True(Logged("ShowTag on tag_2"));
        Assert.False(Logged("ShowTag on tag_3"));
        // Dog tags found and ActLevel are saved per mission, and finishing mission 5 unlocks
        // mission 6.
        Assert.Equal(2, User.GetFoundDogtags(5));
        Assert.Equal(6, User.ActLevel);

        // A slower run with fewer tags keeps the best of both.
        Do("tap btn_restart", "tap btn_ok", "tap btn_play", "wait 8", "complete");
        Assert.Contains("lbl_time: 0:08", screen);
        Assert.Contains("lbl_besttime: Best time: 0:05", screen);
        Assert.Equal(2, User.GetFoundDogtags(5));
        Assert.Contains("[MainMenuGUI]", Do("tap btn_menu"));
    }

    [Fact]
    public void MissionFailed_CauseHintRestartMenuAndOneRevivePerLoadout()
    {
        Loadout(null);
        Do("tap btn_play", "fail water");
        Assert.Contains("[MissionFailedGUI]", screen);
        Assert.Contains("lbl_deathType: You went down in the water.", screen);
        // The hint shown must be one of HintSystem.Hints, upper-cased.
        Assert.Contains(HintSystem.Hints, hint => screen.Contains("lbl_hint: " + hint.Name.ToUpper()));
        Assert.DoesNotContain("btn_video (DISABLED)", screen);

        // The first failure in a loadout offers a revive by reward video, which closes the failed
        // screen and continues the mission.
        Do("tap btn_video");
        Assert.True(Logged("SPONSORPAY reward video shown"));
        Assert.DoesNotContain("[MissionFailedGUI]", screen);

        // The mission goes on, but a second revive waits for the next loadout.
        Do("fail crash");
        Assert.Contains("lbl_deathType: You crashed the helicopter.", screen);
        // A second failure in the same loadout gets the video button disabled; only a restart
        // through the loadout offers it again.
        Assert.Contains("btn_video (DISABLED)", screen);
        Assert.Contains("[StartGameGUI]", Do("tap btn_restart"));
        Do("tap btn_play", "fail tree");
        Assert.DoesNotContain("btn_video (DISABLED)", screen);
        Assert.Contains("[MainMenuGUI]", Do("tap btn_menu"));
    }

    [Fact]
    public void Mission_OnlyARunningMissionEnds_AndItemsNotOwnedFallBackToTheBaseOnes()
    {
        // Huey and Minigun are set as equipped but not owned. The loadout falls back to Scout and
        // the machine gun and writes Scout back to the user.
        Loadout(() => { User.ActHelicopterType = HelicopterInfo.eType.Huey; User.ActWeaponType = WeaponInfo.eType.Minigun; });
        Assert.Contains("lbl_copter_name: SCOUT", screen);
        Assert.Contains("lbl_weapon_name: MACHINE GUN", screen);
        Assert.Equal(HelicopterInfo.eType.Scout, User.ActHelicopterType);

        // "complete" in the loadout, with no mission running, changes nothing.
        Assert.DoesNotContain("[MissionCompletedGUI]", Do("complete"));
        // A failure after the mission is complete is ignored, and completing mission 1 raises
        // ActLevel to 2.
        Do("tap btn_play", "complete", "fail crash");
        Assert.Contains("[MissionCompletedGUI]", screen);
        Assert.DoesNotContain("[MissionFailedGUI]", screen);
        Assert.Equal(2, User.ActLevel);
    }

    [Fact]
    public void MissionFailed_NoReviveForLostHostagesOrInTheTutorial_NoAdOnceBought()
    {
        Loadout(null, store: new PaidStore());
        // Losing the hostages never offers a revive. After a purchase the interstitial is still
        // cached but not shown.
        Do("tap btn_heli_2_get_now", "tap btn_buy", "tap btn_play", "fail hostages");
        Assert.Contains("lbl_deathType: The hostages were lost.", screen);
        Assert.Contains("btn_video (DISABLED)", screen);
        Assert.True(Logged("ADMOB interstitial cached"));
        Assert.False(Logged("ADMOB interstitial shown"));

        // A fresh user is sent to the tutorial; failing it shows the flight-school result with no
        // video button and closes the tutorial's own panel.
        Start();
        Do("tap btn_start", "fail crash");
        Assert.Contains("lbl_mission_name: FLIGHT SCHOOL", screen);
        Assert.DoesNotContain("btn_video", screen);
        Assert.DoesNotContain("[TutorialGUI]", screen);
    }
}
