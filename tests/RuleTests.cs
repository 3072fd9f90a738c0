/*
 * Tests of the rules the game rests on, by part: controller detection and button events, GUI
 * navigation, popup stacking, the user's unlock and ownership rules, medals, localization,
 * the loadout's slot branches, the buy popup's buttons and the paid purchase path.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ControlManagerTests : GameTest
{
    /// <summary>
    /// A pad whose keys each serve one button: a key shared by two buttons (the Android TV
    /// gamepad's shoulder keys are LEFT/RIGHT and FIRE1/FIRE2) reports only the first of them.
    /// </summary>
    internal const string Pad = "pad Sony Computer Entertainment Wireless Controller";

    /// <summary>A run whose gamepad hint has been seen, with the controller awake.</summary>
    void StartWithPad()
    {
        // Setting firstStartHint inside the setup action takes effect before the first frame, so
        // the gamepad hint is already marked as seen when the main menu opens and cannot appear
        // over it.
        Start(() => User.firstStartHint = true);
        // The Pad string starts with the word pad, like the key, tap and wait steps, so the
        // controller comes up through the same Do script path as the other input the tests feed
        // in.
        Do(Pad);
    }

    void Connect(string name)
    {
        // Running one frame after changing the joystick names lets detection see the new name
        // before the caller asserts; without it, the checks would read the profile from before the
        // change.
        Input.SetJoystickNames(name);
        game.Run(1);
    }

    static bool Maps(KeyCode key, ControlManager.eControlButton button)
    {
        // The key is released again before returning, so a probe never leaves a held key behind
        // that later frames would read as a press.
        Input.SetKey(key, true);
        // GetButton is read while the key is still down, without running a frame, so the result
        // shows only the active profile's key mapping and not any edge or repeat logic.
        bool held = ControlManager.GetButton(button);
        Input.SetKey(key, false);
        return held;
    }

    [Fact]
    public void Detect_OnGooglePlay_RemotesAndEmptyNamesNeverMatch_NvidiaTakesTheFirstPadProfile()
    {
        Start();
        // A remote name and an empty name each leave no controller connected. A name that is
        // neither gets a pad profile, and the two Maps checks show which profile was chosen.
        Connect("Google Nexus Remote");
        Assert.False(ControlManager.IsControllerConnected);
        Connect("");
        Assert.False(ControlManager.IsControllerConnected);
        Connect("NVIDIA Shield");
        Assert.True(ControlManager.IsControllerConnected);
        // The first non-remote profile (OK on button 0), not the Shield's own (OK on button 2).
        Assert.True(Maps(KeyCode.JoystickButton0, ControlManager.eControlButton.OK));
        Assert.False(Maps(KeyCode.JoystickButton2, ControlManager.eControlButton.OK));
    }

    [Fact]
    public void Detect_OffGooglePlay_ExactNamesOnly_EmptyNameMatches_DisconnectFallsBackToTheRemote()
    {
        // Passing PlatformTypes.Android takes the off-Google-Play path, where only exact names
        // match. That is why the Shield name is rejected here but accepted on Google Play above.
        Start(null, PlatformTypes.Android);
        Connect("NVIDIA Shield");
        Assert.False(ControlManager.IsControllerConnected);
        Connect("Google Nexus Remote");
        Assert.True(ControlManager.IsControllerConnected);
        // An empty name now counts as a match, and the test expects OK on JoystickButton2 while it
        // is connected.
        Connect("");
        Assert.True(Maps(KeyCode.JoystickButton2, ControlManager.eControlButton.OK));
        Connect("Sony Computer Entertainment Wireless Controller");
        Assert.True(Maps(KeyCode.JoystickButton1, ControlManager.eControlButton.BACK));

        // Calling SetJoystickNames with no names disconnects everything. After one frame, BACK
        // answers only Escape and no longer JoystickButton1.
        Input.SetJoystickNames();
        game.Run(1);
        Assert.False(ControlManager.IsControllerConnected);
        Assert.True(Maps(KeyCode.Escape, ControlManager.eControlButton.BACK));
        Assert.False(Maps(KeyCode.JoystickButton1, ControlManager.eControlButton.BACK));
    }

    [Fact]
    public void HeldButton_FiresOnce_AndAgainAfterItIsReleased()
    {
        StartWithPad();
        // Holding the key for 20 frames moves focus one step, from btn_start to btn_options. The
        // later press reaches btn_tutorial only because the key was released in between.
        Input.SetKey(KeyCode.RightArrow, true);
        game.Run(20);
        Input.SetKey(KeyCode.RightArrow, false);
        Assert.Contains("btn_options (focus)", Do("wait 0.1"));
        Assert.Contains("btn_tutorial (focus)", Do("key RightArrow"));
    }

    [Fact]
    public void Stick_FiresOncePerPush_NotForTheButtonHeldInItsDirection()
    {
        StartWithPad();
        // RightArrow is held for the whole test. Pushing stick H1 the same way (0.9) adds no
        // second move, because it is the same direction as the held button.
        Input.SetKey(KeyCode.RightArrow, true);
        Assert.Contains("btn_options (focus)", Do("wait 0.1"));
        Assert.Contains("btn_options (focus)", Do("axis H1 0.9"));
        // Another direction, on the second stick, held.
        Assert.Contains("btn_start (focus)", Do("axis H1 0", "axis H3 -0.9", "wait 0.3"));
        Input.SetKey(KeyCode.RightArrow, false);
        // Returning H3 to 0 and pushing it again counts as a new push. Left from btn_start wraps
        // around to btn_more_games.
        Assert.Contains("btn_more_games (focus)", Do("axis H3 0", "axis H3 -0.9"));
    }

    [Fact]
    public void ResetButtons_HeldUpIsReportedOnlyWhenPressedAgain()
    {
        StartWithPad();
        // After ResetButtons, a key pressed next is not reported while it stays down. Focus leaves
        // btn_start only after UpArrow is released and pressed again.
        ControlManager.ResetButtons();
        Input.SetKey(KeyCode.UpArrow, true);
        Assert.Contains("btn_start (focus)", Do("wait 0.1"));
        Input.SetKey(KeyCode.UpArrow, false);
        Assert.Contains("btn_more_games (focus)", Do("wait 0.1", "key UpArrow"));
    }

    [Fact]
    public void Sleep_IgnoresInputUntilItRunsOutInUnscaledTime()
    {
        StartWithPad();
        // With timeScale at 0, scaled time stands still. The 0.5 second sleep still runs out, so
        // it must count unscaled time: the first RightArrow is dropped, and the one after the wait
        // moves focus.
        Time.timeScale = 0f;
        ControlManager.sleep = 0.5f;
        Assert.Contains("btn_start (focus)", Do("key RightArrow"));
        Assert.Contains("btn_options (focus)", Do("wait 0.5", "key RightArrow"));
    }

    [Fact]
    public void WithoutController_OnlyEscapeGetsThrough()
    {
        // No Pad step is run, so no controller is connected. RightArrow leaves btn_play focused,
        // but Escape still goes back to the main menu.
        Start(() => { User.firstStartHint = true; TutorialPlayed(); });
        Do("tap btn_start");
        Assert.Contains("btn_play (focus)", Do("key RightArrow"));
        Assert.Contains("[MainMenuGUI]", Do("key Escape"));
    }
}

public class GUILayerTests : GameTest
{
    void StartWithPad()
    {
        // This is the same setup as ControlManagerTests.StartWithPad: the hint has been seen and
        // the pad is connected.
        Start(() => User.firstStartHint = true);
        Do(ControlManagerTests.Pad);
    }

    [Fact]
    public void Navigation_WrapsBothWays_AndSkipsInactiveButtons()
    {
        StartWithPad();
        // From btn_start, UpArrow wraps to btn_more_games and DownArrow wraps back, which shows
        // the vertical order is circular in both directions.
        Assert.Contains("btn_more_games (focus)", Do("key UpArrow"));
        Assert.Contains("btn_start (focus)", Do("key DownArrow"));
        Assert.Contains("btn_options (focus)", Do("key RightArrow"));
        // The controller help button is hidden on Google Play.
        Assert.Contains("btn_tutorial (focus)", Do("key RightArrow"));
        Assert.Contains("btn_options (focus)", Do("key LeftArrow"));
    }

    [Fact]
    public void Ok_TapsTheFocusedButton()
    {
        StartWithPad();
        // With the Pad profile, JoystickButton2 acts as OK. Pressing it on btn_options opens the
        // options screen just as a tap would.
        Assert.Contains("[OptionsGUI]", Do("key RightArrow", "key JoystickButton2"));
    }

    [Fact]
    public void Back_ActsOnlyOnceCanExit()
    {
        Start(() => { User.firstStartHint = true; TutorialPlayed(); });
        // The three taps lead from the menu through mission selection and the loadout into the
        // game. The pad is connected only then, so the menu screens never had controller focus.
        Do("tap btn_start", "tap btn_play", "tap btn_play", ControlManagerTests.Pad);
        // On this profile JoystickButton1 is BACK.
        Assert.Contains("[PauseGUI]", Do("key JoystickButton1"));
        // Resuming gives the HUD a second before back pauses again.
        Assert.DoesNotContain("[PauseGUI]", Do("key JoystickButton1", "key JoystickButton1"));
        // After waiting one second, the same BACK press pauses the game again.
        Assert.Contains("[PauseGUI]", Do("wait 1", "key JoystickButton1"));
    }
}

public class PopupLayerTests : GameTest
{
    [Fact]
    public void Popups_StackInFrontOfEachOther_AndOnlyTheTopOneTakesInput()
    {
        // Mission 2 again after a level-up: the unlock popup, then the control hint over it.
        Start(() => { User.ActLevel = 4; User.IsJustLevelUp = true; User.firstStartHint = true; TutorialPlayed(); });
        Do("tap btn_start", "tap btn_mission_2", "tap btn_play");
        // The popup opened later is placed 10 units nearer in local z. GetActualPopupZ reports
        // that front z, which is the topmost popup.
        float unlockZ = CGame.popupLayer.GetComponentInChildren<UnlockPopupGUI>().transform.localPosition.z;
        Assert.Equal(unlockZ - 10f, CGame.popupLayer.GetComponentInChildren<ControlHintGUI>().transform.localPosition.z);
        Assert.Equal(unlockZ - 10f, PopupLayer.GetActualPopupZ());
        // The screen dump lists layers from back to front, so the unlock popup's section comes
        // before the control hint's.
        Assert.True(screen.IndexOf("[UnlockPopupGUI]") < screen.IndexOf("[ControlHintGUI]"));

        // RightArrow moves focus only inside the top popup, to btn_control_difficulty. The unlock
        // popup keeps btn_ok focused and the loadout keeps btn_play focused.
        Do(ControlManagerTests.Pad, "key RightArrow");
        // Splitting at each popup header cuts the dump into loadout, unlock popup and hint
        // sections, so each focus check reads only its own layer.
        string[] layers = screen.Split("[UnlockPopupGUI]");
        Assert.Contains("btn_play (focus)", layers[0]);
        Assert.Contains("btn_ok (focus)", layers[1].Split("[ControlHintGUI]")[0]);
        Assert.Contains("btn_control_difficulty (focus)", layers[1].Split("[ControlHintGUI]")[1]);

        // One BACK press closes only the topmost popup. The unlock popup stays open, so
        // HasOpenedPopup is still true.
        Do("key JoystickButton1");
        Assert.DoesNotContain("[ControlHintGUI]", screen);
        Assert.Contains("[UnlockPopupGUI]", screen);
        Assert.True(PopupLayer.HasOpenedPopup());
        Do("key JoystickButton1");
        Assert.False(PopupLayer.HasOpenedPopup());
        // The loadout below took none of the back presses.
        Assert.Contains("[StartGameGUI]", screen);
        // Once no popup is open, GetActualPopupZ falls back to 0.
        Assert.Equal(0f, PopupLayer.GetActualPopupZ());
    }
}

public class UserRuleTests
{
    public UserRuleTests()
    {
        // xUnit builds a new instance for each test, so every test starts from a reset host and a
        // freshly loaded user.
        Host.Reset();
        User.Load();
    }

    [Fact]
    public void Unlocks_FollowTheFinishedMission()
    {
        // ActLevel 3 opens missions up to 3. ActLevel 4 unlocks the Huey but not yet the Minigun.
        User.ActLevel = 3;
        Assert.False(User.IsHelicopterUnlocked(HelicopterInfo.eType.Huey));
        Assert.True(User.IsMissionUnlocked(3));
        Assert.False(User.IsMissionUnlocked(4));
        User.ActLevel = 4;
        Assert.True(User.IsHelicopterUnlocked(HelicopterInfo.eType.Huey));
        Assert.False(User.IsWeaponUnlocked(WeaponInfo.eType.Minigun));
        User.ActLevel = 25;
        Assert.False(User.IsAllMissionCompleted());
        // ActLevel 26 is past mission 25, the last mission that GetMission returns, so all
        // missions count as completed.
        User.ActLevel = 26;
        Assert.True(User.IsAllMissionCompleted());
    }

    [Fact]
    public void Ownership_PurchasesBringTheirWeapon_VideosAreNoPurchase_M60IsOwned()
    {
        // With no flags set, the M60 already counts as bought, and that alone does not make the
        // user premium.
        Assert.True(User.BoughtWeaponForMoney(WeaponInfo.eType.M60));
        Assert.False(User.IsPremium());

        // The video flags make the Huey unlocked for video and the Rocket unlocked by
        // UnlockedWeaponForMoney. BoughtHelicopter and IsPremium stay false, so a video is not a
        // purchase.
        User.hasVideo_Huey = true;
        User.hasVideo_Rocket = true;
        Assert.True(User.UnlockedHelicopterForVideo(HelicopterInfo.eType.Huey));
        Assert.True(User.UnlockedWeaponForMoney(WeaponInfo.eType.Rocket));
        Assert.False(User.BoughtHelicopter(HelicopterInfo.eType.Huey));
        Assert.False(User.IsPremium());

        // The Huey purchase also counts the Minigun as bought, but not the Rocket or other
        // helicopters.
        User.HasIAP_Huey = true;
        Assert.True(User.BoughtHelicopter(HelicopterInfo.eType.Huey));
        Assert.True(User.BoughtWeaponForMoney(WeaponInfo.eType.Minigun));
        Assert.False(User.BoughtWeaponForMoney(WeaponInfo.eType.Rocket));
        Assert.False(User.BoughtHelicopter(HelicopterInfo.eType.Scout));
        Assert.True(User.IsPremium());

        User.HasIAP_Huey = false;
        // The crane purchase brings the TOW. Having it bought does not make the crane unlocked for
        // video.
        User.HasIAP_TheCrane = true;
        Assert.True(User.BoughtWeaponForMoney(WeaponInfo.eType.TOW));
        Assert.False(User.UnlockedHelicopterForVideo(HelicopterInfo.eType.TheCrane));
        Assert.True(User.IsPremium());
    }

    [Fact]
    public void Progress_DogTagsAndBestTimes_SurviveSaveAndLoad()
    {
        // Each field is set, saved, then changed to other values before Load, so the asserts prove
        // the values came back from storage rather than staying in memory.
        User.ActLevel = 7;
        User.HasIAP_Chinook = true;
        User.ActWeaponType = WeaponInfo.eType.Rocket;
        User.SetFoundDogtags(0, 1);
        User.SetFoundDogtags(12, 2);
        User.SetFoundDogtags(25, 3);
        User.SetBestTime(4, 93.5f);
        User.Save();

        User.ActLevel = 1;
        User.HasIAP_Chinook = false;
        User.ActWeaponType = WeaponInfo.eType.M60;
        User.Load();
        Assert.Equal(7, User.ActLevel);
        Assert.True(User.HasIAP_Chinook);
        Assert.Equal(WeaponInfo.eType.Rocket, User.ActWeaponType);
        // The found dog tags are summed across missions: 1 + 2 + 3 = 6.
        Assert.Equal(6, User.GetAllFoundDogtags());
        Assert.Equal(93.5f, User.GetBestTime(4));
        // A mission with no recorded time reports float.MaxValue, so any real time beats it.
        Assert.Equal(float.MaxValue, User.GetBestTime(5));
    }
}

public class MissionTests
{
    [Fact]
    public void Medals_ByTimeBoundaries_NoneForTheTutorial_NoMissionOutOfRange()
    {
        Mission m = Mission.GetMission(CGame.eApplicationLevel.mission_3);
        Assert.Equal(3, m.Level);
        Assert.True(m.Time1 < m.Time2 && m.Time2 < m.Time3);
        // The medal limits are inclusive. A time equal to Time1 gets gold, while Time1 + 0.01
        // drops to silver; Time3 still earns bronze, and anything above it earns none.
        Assert.Equal(Mission.eMedal.gold, m.GetMedalType(m.Time1));
        Assert.Equal(Mission.eMedal.silver, m.GetMedalType(m.Time1 + 0.01f));
        Assert.Equal(Mission.eMedal.silver, m.GetMedalType(m.Time2));
        Assert.Equal(Mission.eMedal.bronze, m.GetMedalType(m.Time3));
        Assert.Equal(Mission.eMedal.none, m.GetMedalType(m.Time3 + 0.01f));

        // Mission 0 is the tutorial, which gives no medal even for a time of 0. Valid missions run
        // from 0 to 25.
        Assert.Equal(Mission.eMedal.none, Mission.GetMission(0).GetMedalType(0f));
        Assert.NotNull(Mission.GetMission(25));
        Assert.Null(Mission.GetMission(26));
        Assert.Null(Mission.GetMission(-1));
    }
}

public class LocalizationTests : GameTest
{
    [Fact]
    public void Localize_EmptyCellFallsBackToEnglish_UnknownKeyComesBack()
    {
        // The language is stored in PlayerPrefs before the first frame, so the game starts in
        // French. The slogan line stays in English because its French cell is empty.
        Start(() => PlayerPrefs.SetInt("language", (int)Language.eLanguage.French));
        Assert.Contains("lbl_start: Jouer", screen);
        Assert.Contains("lbl_slogen: NOBODY GETS LEFT BEHIND", screen);
        // An unknown key is returned as it is, not as an empty string.
        Assert.Equal("NO_SUCH_KEY", Localization.Localize("NO_SUCH_KEY"));
    }

    [Fact]
    public void ChangeNextLanguage_WrapsFromTheLastToEnglish_AndIsSaved()
    {
        // Chinese is the last language, so the next one wraps to English. Reading the pref with -1
        // as the default makes sure a 0 was actually written.
        Start(() => PlayerPrefs.SetInt("language", (int)Language.eLanguage.Chinese));
        Do("tap btn_options", "tap btn_localization");
        Assert.Equal(Language.eLanguage.English, Localization.Instance.CurrentLanguageId);
        Assert.Equal(0, PlayerPrefs.GetInt("language", -1));
    }
}

public class LoadoutTests : GameTest
{
    /// <summary>Opens the loadout of the newest mission for a user with this progress.</summary>
    void Loadout(System.Action progress, Billing.Store store = null)
    {
        // The user's progress runs after TutorialPlayed, inside the setup action, so it is in
        // place before the first frame. A null store leaves Start's own default in place.
        Start(() => { User.firstStartHint = true; TutorialPlayed(); progress(); }, PlatformTypes.GooglePlay, store);
        Do("tap btn_start", "tap btn_play");
        Assert.Contains("[StartGameGUI]", screen);
    }

    /// <summary>How a button shows: its name with (DISABLED)/(focus), or null when hidden.</summary>
    string Button(string name)
    {
        // Substring(11) drops the "  buttons: " prefix, which is 11 characters. Matching only the
        // first word lets a name match with or without its (DISABLED) or (focus) suffix, such as
        // "btn_heli_4 (DISABLED)". The first match is taken from any layer.
        return screen.Split('\n').Where(line => line.StartsWith("  buttons: "))
            .SelectMany(line => line.Substring(11).Trim().Split(", "))
            .FirstOrDefault(button => button.Split(' ')[0] == name);
    }

    /// <summary>Opens a buy popup with a tap and returns its buttons, then closes it.</summary>
    string BuyButtons(string tap)
    {
        // A null tap only waits, for a popup the caller has already opened directly.
        Do(tap == null ? "wait 0.1" : "tap " + tap);
        string buttons = screen.Split("[BuyPopupGUI]")[1].Split('\n').First(line => line.StartsWith("  buttons: "));
        // Closing the popup here means the next call starts from the loadout again.
        Do("tap btn_back");
        return buttons.Substring(11).Trim();
    }

    [Fact]
    public void Slots_LockedIsDisabled_LevelUnlockedOffersGetNow_OwnedEquips()
    {
        // At ActLevel 10, the Huey is owned and equipped, the third helicopter is unlocked but not
        // owned, and the fourth stays locked until mission 15.
        Loadout(() => { User.ActLevel = 10; User.HasIAP_Huey = true; User.ActHelicopterType = HelicopterInfo.eType.Huey; });
        // Owned and equipped.
        Assert.Equal("btn_heli_2_equip", Button("btn_heli_2_equip"));
        Assert.Null(Button("btn_heli_2"));
        Assert.Null(Button("btn_heli_2_get_now"));
        // Unlocked by level, not owned.
        Assert.Equal("btn_heli_3", Button("btn_heli_3"));
        Assert.Equal("btn_heli_3_get_now", Button("btn_heli_3_get_now"));
        Assert.Contains("lbl_heli_3_getnow: Get now", screen);
        // Locked.
        Assert.Equal("btn_heli_4 (DISABLED)", Button("btn_heli_4"));
        Assert.Contains("lbl_heli_4_level: Mission 15", screen);
        Assert.Equal("btn_weapon_3 (DISABLED)", Button("btn_weapon_3"));
        // The Minigun comes with the Huey.
        Assert.Null(Button("btn_weapon_2_get_now"));

        // Tapping an unlocked slot that is not owned opens the buy popup, while tapping an owned
        // weapon equips it.
        Assert.Contains("[BuyPopupGUI]", Do("tap btn_heli_3"));
        Do("tap btn_back", "tap btn_weapon_2");
        Assert.Equal("btn_weapon_2_equip", Button("btn_weapon_2_equip"));
        Assert.Equal(WeaponInfo.eType.Minigun, User.ActWeaponType);
    }

    [Fact]
    public void LockedTow_StaysTappableForTheBuyPopup_TheCraneGetNowAlwaysOffersIt()
    {
        Loadout(() => { });
        // The TOW slot is not disabled, even though it is locked and shows no get-now label, so
        // tapping it still opens its buy popup. The crane slot is disabled, but its get-now button
        // opens the buy popup anyway.
        Assert.Equal("btn_weapon_4", Button("btn_weapon_4"));
        Assert.DoesNotContain("lbl_weapon_4_getnow", screen);
        Do("tap btn_weapon_4");
        Assert.Contains("lbl_title: GUIDED MISSILE", screen.Split("[BuyPopupGUI]")[1]);
        Do("tap btn_back");
        Assert.Equal("btn_heli_4 (DISABLED)", Button("btn_heli_4"));
        Do("tap btn_heli_4_get_now");
        Assert.Contains("lbl_title: SKY CRANE", screen.Split("[BuyPopupGUI]")[1]);
    }

    [Fact]
    public void BuyPopup_VideoOnlyForHueyAndMinigunWithAnAdReady_M60OffersNeither()
    {
        // Every item is unlocked by level.
        Loadout(() => User.ActLevel = 19);
        // Only the second helicopter and the second weapon offer a video. The other four offer
        // just a buy button.
        Assert.Equal("btn_back (focus), btn_buy, btn_video", BuyButtons("btn_heli_2_get_now"));
        Assert.Equal("btn_back (focus), btn_buy, btn_video", BuyButtons("btn_weapon_2_get_now"));
        foreach (string buyOnly in new[] { "btn_heli_3_get_now", "btn_heli_4_get_now", "btn_weapon_3_get_now", "btn_weapon_4_get_now" })
            Assert.Equal("btn_back (focus), btn_buy", BuyButtons(buyOnly));

        // The M60 popup is opened directly, because it has no get-now button in the loadout. It
        // shows back only.
        CGame.popupLayer.ShowbuyPopupGUI("WEAPON_name_1", null, WeaponInfo.GetWeaponInfo(WeaponInfo.eType.M60));
        Assert.Equal("btn_back (focus)", BuyButtons(null));

        // No reward video and no fullscreen ad.
        AdMob.AdMobPlugin.ShowInterstitial();
        AdvertManager.HasVideoAd = false;
        // The video button still shows but is disabled, and back keeps the focus.
        Assert.Equal("btn_back (focus), btn_buy, btn_video (DISABLED)", BuyButtons("btn_heli_2_get_now"));
    }

    // The paid purchase path.

    /// <summary>A paid store whose restore finds the Huey, the Chinook and a product the game does not know.</summary>
    class RestoringStore : PaidStore
    {
        public override void Restore()
        {
            // Host.Later delivers the restored list after Restore has returned, so the game
            // handles it the way it would handle a callback from the store.
            Host.Later(() => RaiseRestored(new[] { "huey", "chinook", "gold_pack" }));
        }
    }

    [Fact]
    public void Purchase_IsSaved_AndReachesTheLoadoutWithItsPair()
    {
        // PaidStore carries out purchases, so buying the crane sets and saves its flag.
        Loadout(() => User.ActLevel = 19, new PaidStore());
        Assert.Equal("btn_heli_4 (DISABLED)", Button("btn_heli_4"));
        // The loadout shows the pair once its refresh after the purchase has run.
        Do("tap btn_heli_4_get_now", "tap btn_buy", "wait 1");
        Assert.True(User.HasIAP_TheCrane);
        Assert.Equal(1, PlayerPrefs.GetInt("user_HasIAP_TheCrane"));
        // The crane purchase equips both items of its pair, and the name labels switch to match.
        Assert.Equal("btn_heli_4_equip", Button("btn_heli_4_equip"));
        Assert.Equal("btn_weapon_4_equip", Button("btn_weapon_4_equip"));
        Assert.Contains("lbl_copter_name: SKY CRANE", screen);
        Assert.Contains("lbl_weapon_name: GUIDED MISSILE", screen);
    }

    [Fact]
    public void Purchase_FromMissionSelection_HidesItsBuyButton()
    {
        Start(TutorialPlayed, PlatformTypes.GooglePlay, new PaidStore());
        Do("tap btn_start");
        Assert.Equal("btn_buy", Button("btn_buy"));
        // The mission selection buy button purchases the Huey, saves its flag and then hides
        // itself.
        Do("tap btn_buy");
        Assert.Null(Button("btn_buy"));
        Assert.Equal(1, PlayerPrefs.GetInt("user_HasIAP_Huey"));
    }

    [Fact]
    public void Restore_RecordsAndSavesEachKnownProductTheStoreReturns()
    {
        Start(TutorialPlayed, PlatformTypes.GooglePlay, new RestoringStore());
        List<eIAP> bought = new List<eIAP>();
        // OnPurchaseSuccess fires once for each restored product the game knows, in the store's
        // order. The unknown product adds nothing and sets no flag.
        PluginManager.iap.OnPurchaseSuccess += bought.Add;
        Do("tap btn_options", "tap btn_restore_purchase");
        Assert.Equal(new[] { eIAP.Huey, eIAP.Chinook }, bought);
        Assert.True(User.HasIAP_Huey && User.HasIAP_Chinook);
        Assert.False(User.HasIAP_TheCrane);
        Assert.Equal(1, PlayerPrefs.GetInt("user_HasIAP_Chinook"));
        // Back on mission selection, the buy button is hidden because the restored Huey is now
        // owned.
        Do("tap btn_close", "tap btn_start");
        Assert.Null(Button("btn_buy"));
    }
}
