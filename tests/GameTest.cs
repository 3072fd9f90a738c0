/*
 * Base of the tests: each test starts the game from CGame as the Player builds it (the Player's own
 * Session and scene code) and drives it with the Player's commands.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest
{
    protected Session game;
    /// <summary>What the last command printed: its log and the screen.</summary>
    protected string screen;

    /// <summary>Starts a new run; `progress` changes the saved user before level 0 loads.</summary>
    protected void Start(Action progress = null, PlatformTypes platform = PlatformTypes.GooglePlay, Billing.Store store = null)
    {
        game = new Session(null, platform, () =>
        {
            // The plug-ins' stand-ins live as long as the process: a new run starts them afresh.
            if (Prime31.PlayGameServices.isSignedIn())
                Prime31.PlayGameServices.signOut();
            ZalderexMoreGames.MoreGamesPanelController.Instance.Hide();
            if (AdMob.AdMobPlugin.IsInterstitialReady())
                AdMob.AdMobPlugin.ShowInterstitial();
            // So do the game's statics, as in a new process.
            MainMenuGUI.shouldPopEscape = true;
            AdvertManager.HasVideoAd = false;
            AdvertManager.WatchedAdInThisSession = false;
            Tutorial.goBackToMenu = false;
            ControlManager.sleep = 0f;
            if (store != null)
                Billing.Store.Instance = store;
            if (progress != null)
            {
                User.Load();
                progress();
                User.Save();
            }
        });
        screen = game.Execute("");
    }

    /// <summary>Starts a run that keeps its prefs in `file`, as a new start of the app on the same device.</summary>
    protected void StartWithPrefs(string file)
    {
        Start(() => { PlayerPrefs.Path = file; User.Load(); });
    }

    /// <summary>Runs the commands in order; returns what the last one printed.</summary>
    protected string Do(params string[] commands)
    {
        foreach (string command in commands)
            screen = game.Execute(command);
        return screen;
    }

    protected static bool Logged(string text)
    {
        return Host.Log.Any(line => line.Contains(text));
    }

    /// <summary>The first-time player has already played the tutorial.</summary>
    protected static void TutorialPlayed()
    {
        PlayerPrefs.SetInt("TUTORIAL_PLAYED", 1);
    }
}

/// <summary>A store that answers paid, next frame: it exists among the tests alone.</summary>
public class PaidStore : Billing.Store
{
    public override void Purchase(string productId)
    {
        Host.Later(() => RaiseSucceeded(productId));
    }
}
