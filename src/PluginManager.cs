/*
 * Reaches the outside plugins: `iap` buys and restores the helicopter products through the
 * billing store, `ads` shows AdMob fullscreen ads, `social` signs in to Play Games and sends
 * achievements and events. RateAsk asks the player for a store rating.
 */
using System;
using UnityEngine;
using Billing;
using AdMob;
using Prime31;

public enum eIAP { Huey, Chinook, TheCrane }

public enum eAdNetwork { AdMob }

public enum eSocialAdapter { GooglePlayServices }

public class PluginManager : MonoBehaviour {

    public static PluginManager Instance;
    public static IAPPlugin iap;
    public static AdsPlugin ads;
    public static SocialPlugin social;

    void Awake() {
        Instance = this;
        iap = new IAPPlugin();
        ads = new AdsPlugin();
        social = new SocialPlugin();

        if (User.UsesSocial)
            social.Login();
    }

    public void RateAsk() {
        EtceteraAndroid.askForReview(Localization.Localize("RATE_title"), Localization.Localize("RATE_text"));
    }

    /// <summary>
    /// Store purchases. A success, and each product a restore returns, is recorded in User and
    /// saved, refreshes the mission screen's buy button, then raises OnPurchaseSuccess.
    /// </summary>
    public class IAPPlugin {
        // Store product ids, indexed by eIAP.
        private static readonly string[] productIds = { "huey", "chinook", "thecrane" };
        // The store whose answers this plugin listens to: the one in place when it was made.
        private readonly Store store = Store.Instance;

        public event Action<eIAP> OnPurchaseSuccess;
        public event Action<eIAP, string> OnPurchaseFailed;
        public event Action<eIAP> OnPurchaseCancelled;

        public IAPPlugin() {
            store.PurchaseSucceeded += Succeeded;
            store.PurchaseFailed += Failed;
            store.PurchaseCancelled += Cancelled;
            store.RestoreFinished += Restored;
        }

        public void PurchaseProduct(eIAP product) {
            store.Purchase(productIds[(int)product]);
        }

        public void RestorePurchase() {
            store.Restore();
        }

        private void Succeeded(string productId) {
            eIAP product = ToProduct(productId);
            // A product the game does not know is no purchase.
            if ((int)product < 0)
                return;
            switch (product) {
                case eIAP.Huey:
                    User.HasIAP_Huey = true;
                    break;
                case eIAP.Chinook:
                    User.HasIAP_Chinook = true;
                    break;
                case eIAP.TheCrane:
                    User.HasIAP_TheCrane = true;
                    break;
            }
            User.Save();
            if (CGame.menuLayer != null)
                CGame.menuLayer.SelectMissionGUI_RefreshBuyButton();
            if (OnPurchaseSuccess != null)
                OnPurchaseSuccess(product);
        }

        private void Restored(string[] restoredIds) {
            foreach (string productId in restoredIds)
                Succeeded(productId);
        }

        private void Failed(string productId, string error) {
            if (OnPurchaseFailed != null)
                OnPurchaseFailed(ToProduct(productId), error);
        }

        private void Cancelled(string productId) {
            if (OnPurchaseCancelled != null)
                OnPurchaseCancelled(ToProduct(productId));
        }

        private static eIAP ToProduct(string productId) {
            return (eIAP)Array.IndexOf(productIds, productId);
        }
    }

    /// <summary>
    /// Fullscreen ads; AdMob is the only network.
    /// </summary>
    public class AdsPlugin {
        public bool IsFullscreenAdAvailable(eAdNetwork network) {
            return AdMobPlugin.IsInterstitialReady();
        }

        public void CacheFullscreenAd(eAdNetwork network) {
            AdMobPlugin.CacheInterstitial();
        }

        public void ShowFullscreenAd(eAdNetwork network) {
            AdMobPlugin.ShowInterstitial();
        }
    }

    /// <summary>
    /// Play Games. Sign-in and sign-out outcomes arrive later through GPGManager's events.
    /// </summary>
    public class SocialPlugin {
        public bool IsLoggedIn() {
            return PlayGameServices.isSignedIn();
        }

        public void Login() {
            PlayGameServices.authenticate();
        }

        public void Logout() {
            PlayGameServices.signOut();
        }

        public void ShowAchievements(eSocialAdapter adapter) {
            PlayGameServices.showAchievements();
        }

        public void SendEvent(string id, int value) {
            PlayGameServices.incrementEvent(id, value);
        }
    }
}
