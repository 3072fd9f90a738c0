// Stand-in for the AdMob ads plugin: a fullscreen (interstitial) ad is cached next frame and shown once.
using UnityEngine;

namespace AdMob
{
    public static class AdMobPlugin
    {
        private static bool cached;

        public static void CacheInterstitial()
        {
            Host.Later(() =>
            {
                cached = true;
                Debug.Log("ADMOB interstitial cached");
            });
        }

        public static bool IsInterstitialReady()
        {
            return cached;
        }

        public static void ShowInterstitial()
        {
            if (!cached)
                return;
            cached = false;
            Debug.Log("ADMOB interstitial shown");
        }
    }
}
