// Stand-in for the more-games cross-promotion panel plugin: a panel the game shows and the user (the host) hides.
using System;
using UnityEngine;

namespace ZalderexMoreGames
{
    public class MoreGamesPanelController
    {
        private static MoreGamesPanelController instance;
        private bool shown;

        public static MoreGamesPanelController Instance
        {
            get { return instance ?? (instance = new MoreGamesPanelController()); }
        }

        public event Action showPanelEvent;
        public event Action hidePanelEvent;

        public bool IsShowPanel()
        {
            return shown;
        }

        public void Show()
        {
            if (shown)
                return;
            shown = true;
            Debug.Log("MOREGAMES panel shown");
            showPanelEvent?.Invoke();
        }

        // The user closed the panel.
        public void Hide()
        {
            if (!shown)
                return;
            shown = false;
            Debug.Log("MOREGAMES panel hidden");
            hidePanelEvent?.Invoke();
        }
    }

    public static class ZalderexPlugin
    {
        private const string seenKey = "MoreGamesInstallSeen";
        private static bool? oldInstall;

        // True when the game was already installed and run before this start.
        public static bool IsOldInstall()
        {
            if (oldInstall == null)
            {
                oldInstall = PlayerPrefs.HasKey(seenKey);
                PlayerPrefs.SetInt(seenKey, 1);
            }
            return oldInstall.Value;
        }
    }
}
