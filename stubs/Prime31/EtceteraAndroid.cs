// Stand-in for the Prime31 Etcetera Android plugin: native alert and rating dialogs; the host answers alerts.
using System;
using UnityEngine;

namespace Prime31
{
    public static class EtceteraAndroid
    {
        public static void showAlert(string title, string message, string positiveButton)
        {
            Debug.Log("ALERT " + title + ": " + message + " [" + positiveButton + "]");
            EtceteraAndroidManager.IsAlertShown = true;
        }

        public static void askForReview(string title, string message)
        {
            Debug.Log("RATE " + title);
        }
    }

    public static class EtceteraAndroidManager
    {
        public static event Action<string> alertButtonClickedEvent;
        public static event Action alertCancelledEvent;

        /// <summary>From showAlert until the user answers the alert.</summary>
        public static bool IsAlertShown { get; internal set; }

        // The user pressed the alert's button with this label.
        public static void RaiseAlertButtonClicked(string button)
        {
            IsAlertShown = false;
            alertButtonClickedEvent?.Invoke(button);
        }

        // The user dismissed the alert.
        public static void RaiseAlertCancelled()
        {
            IsAlertShown = false;
            alertCancelledEvent?.Invoke();
        }
    }
}
