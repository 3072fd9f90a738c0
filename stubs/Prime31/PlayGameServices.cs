// Stand-in for the Prime31 Google Play Game Services plugin: sign-in (always succeeds, answered next frame), achievements, cloud saves, events.
using System;
using UnityEngine;

namespace Prime31
{
    public static class GPGManager
    {
        public static event Action<string> authenticationSucceededEvent;
        // Raised when a sign-in fails; sign-in always succeeds here.
#pragma warning disable CS0067
        public static event Action<string> authenticationFailedEvent;
#pragma warning restore CS0067
        public static event Action userSignedOutEvent;

        internal static void RaiseSucceeded(string playerName)
        {
            authenticationSucceededEvent?.Invoke(playerName);
        }

        internal static void RaiseSignedOut()
        {
            userSignedOutEvent?.Invoke();
        }
    }

    public static class PlayGameServices
    {
        private static bool signedIn;

        /// <summary>
        /// Signs in at once with no dialog, then reports the fixed name "player" a frame later. It
        /// never raises authenticationFailedEvent, which the real plugin uses for a failed sign-in.
        /// </summary>
        public static void authenticate()
        {
            signedIn = true;
            Debug.Log("PLAYGAMES signed in");
            Host.Later(() => GPGManager.RaiseSucceeded("player"));
        }

        public static void signOut()
        {
            signedIn = false;
            Debug.Log("PLAYGAMES signed out");
            Host.Later(GPGManager.RaiseSignedOut);
        }

        public static bool isSignedIn()
        {
            return signedIn;
        }

        public static void showAchievements()
        {
            Debug.Log("PLAYGAMES achievements shown");
        }

        public static void showSnapshotList(int maxSnapshotsToShow, string title, bool allowAddButton, bool allowDelete)
        {
            Debug.Log("PLAYGAMES snapshots shown: " + title + " (max " + maxSnapshotsToShow
                + (allowAddButton ? ", add" : "") + (allowDelete ? ", delete" : "") + ")");
        }

        public static void incrementEvent(string eventId, int steps)
        {
            Debug.Log("PLAYGAMES event " + eventId + " +" + steps);
        }
    }
}
