// Stand-in for the SponsorPay (Fyber) ad SDK: reward videos and interstitials, answered next frame.
using System;
using UnityEngine;

namespace SponsorPay
{
    public class SponsorPayPluginMonoBehaviour : MonoBehaviour
    {
        public static SponsorPayPlugin PluginInstance;

        void Awake()
        {
            PluginInstance = new SponsorPayPlugin();
        }
    }

    public class SponsorPayPlugin
    {
        private const string notStarted = "not started";
        private const string finished = "CLOSE_FINISHED";

        // Raised by the native side on a crash; this stand-in has no native side.
#pragma warning disable CS0067
        public event Action<string> OnNativeExceptionReceived;
#pragma warning restore CS0067
        public event Action<bool> OnBrandEngageRequestResponseReceived;
        public event Action<string> OnBrandEngageRequestErrorReceived;
        public event Action<string> OnBrandEngageResultReceived;
        public event Action<bool> OnInterstitialRequestResponseReceived;
        public event Action<string> OnInterstitialRequestErrorReceived;
        public event Action<string> OnInterstitialStatusCloseReceived;
        public event Action<string> OnInterstitialStatusErrorReceived;

        private bool started;
        private bool logging;
        private bool rewardNotification;
        private bool vcsNotifications;
        private bool queryVCS;

        public void EnableLogging(bool enable)
        {
            logging = enable;
        }

        public void ShowBrandEngageRewardNotification(bool show)
        {
            rewardNotification = show;
        }

        public void ShowVCSNotifications(bool show)
        {
            vcsNotifications = show;
        }

        /// <summary>
        /// Ignores userId and securityToken and accepts any appId, whereas the real SDK checks
        /// these credentials with its server.
        /// </summary>
        public void Start(string appId, string userId, string securityToken)
        {
            started = true;
            Trace("started " + appId);
        }

        public void RequestBrandEngageOffers(string currencyName, bool queryVCS)
        {
            Trace("request reward video");
            this.queryVCS = queryVCS;
            if (started)
                Host.Later(() => OnBrandEngageRequestResponseReceived?.Invoke(true));
            else
                Host.Later(() => OnBrandEngageRequestErrorReceived?.Invoke(notStarted));
        }

        public void StartBrandEngage()
        {
            if (!started)
            {
                Host.Later(() => OnBrandEngageResultReceived?.Invoke("ERROR"));
                return;
            }
            Debug.Log("SPONSORPAY reward video shown");
            if (rewardNotification)
                Debug.Log("SPONSORPAY reward notification shown");
            if (vcsNotifications && queryVCS)
                Debug.Log("SPONSORPAY currency notification shown");
            // Once started, a video always ends as finished, even with no offers request first. In
            // the real SDK a video can also be aborted or fail.
            Host.Later(() => OnBrandEngageResultReceived?.Invoke(finished));
        }

        public void RequestInterstitialAds()
        {
            Trace("request interstitial");
            if (started)
                Host.Later(() => OnInterstitialRequestResponseReceived?.Invoke(true));
            else
                Host.Later(() => OnInterstitialRequestErrorReceived?.Invoke(notStarted));
        }

        public void ShowInterstitialAd()
        {
            if (!started)
            {
                Host.Later(() => OnInterstitialStatusErrorReceived?.Invoke(notStarted));
                return;
            }
            Debug.Log("SPONSORPAY interstitial shown");
            Host.Later(() => OnInterstitialStatusCloseReceived?.Invoke(finished));
        }

        private void Trace(string message)
        {
            if (logging)
                Debug.Log("SPONSORPAY " + message);
        }
    }
}
