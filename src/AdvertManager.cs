using System;
using UnityEngine;
using SponsorPay;

public class AdvertManager : MonoBehaviour {

    private const string videoFinished = "CLOSE_FINISHED";
    private const string videoAborted = "CLOSE_ABORTED";
    private const string videoError = "ERROR";

    public static bool HasVideoAd;
    public static bool WatchedAdInThisSession;

    static public string FyberAppIdAndroid = "YOUR_FYBER_APP_ID";
    static public string FyberSecurityTokenAndroid = "YOUR_FYBER_SECURITY_TOKEN";
    static public string FyberAppIdIos;
    static public string FyberSecurityTokenIos;

    private static AdvertManager instance;
    private SponsorPayPlugin sponsorPayPlugin = null;
    private Action<bool> loadInterstitialResult;
    private Action<bool> loadRewardVideoResult;
    private Action<bool> showRewardVideoResult;

    public static AdvertManager Instance {
        get {
            return instance;
        }
    }

    void Start() {
        DontDestroyOnLoad(gameObject);
    }

    private void Awake() {
        if (instance == null) { // ezzel  vigyazzunk mindig egy peldany letezik csak
            instance = this;

            #region "movies - rewarded videos"
            gameObject.AddComponent<SponsorPayPluginMonoBehaviour>();
            DontDestroyOnLoad(gameObject);
            sponsorPayPlugin = SponsorPayPluginMonoBehaviour.PluginInstance;

            sponsorPayPlugin.OnNativeExceptionReceived += OnNativeExceptionReceivedFromSDK;

            // Initialize the Brand Engage (video rewards) client.
            sponsorPayPlugin.OnBrandEngageRequestResponseReceived += OnSPBrandEngageResponseReceived;
            sponsorPayPlugin.OnBrandEngageRequestErrorReceived += OnSPBrandEngageErrorReceived;
            // This handler will be called when the video reward is played and closed or terminated.
            sponsorPayPlugin.OnBrandEngageResultReceived += OnMBEResultReceived;

            // Initialize the Interstitial Offers client.
            sponsorPayPlugin.OnInterstitialRequestResponseReceived += OnSPInterstitialResponseReceived;
            sponsorPayPlugin.OnInterstitialRequestErrorReceived += OnSPInterstitialErrorReceived;
            sponsorPayPlugin.OnInterstitialStatusCloseReceived += OnSPInterstitialStatusCloseReceived;
            sponsorPayPlugin.OnInterstitialStatusErrorReceived += OnSPInterstitialStatusErrorReceived;

            // turn debug logging ON or OFF
            sponsorPayPlugin.EnableLogging(false);
            // turn reward notification ON or OFF
            sponsorPayPlugin.ShowBrandEngageRewardNotification(false);
            // turn VCS notifications ON or OFF
            sponsorPayPlugin.ShowVCSNotifications(false);


            // ... and after the optional callbacks were defined, start the social marketing plugin with your
            // application credentials.
            // Make sure to use the appId and securityToken you've received from SponsorPay.
#if UNITY_ANDROID
        sponsorPayPlugin.Start(FyberAppIdAndroid, null, FyberSecurityTokenAndroid);
#elif UNITY_IPHONE
        sponsorPayPlugin.Start(FyberAppIdIos, null, FyberSecurityTokenIos); 
#endif
            #endregion
            // --------------------------------------------------------------------------------------------------------
        }
        else {                              // vissza dobunk amire mar nem kell kulon kodos a singleton pattern es a 
            if (instance.gameObject != gameObject) // multitelent szkript
                Destroy(gameObject);                // a multitelent szkriptet torolhetjuk
        }
    }

    private void OnNativeExceptionReceivedFromSDK(string message) {
        Debug.LogError("AdvertManager Exception form FyberAdProvider plugin: " + message);
    }

    #region "Interstitial - video ads"
    /// <summary>
    /// This method loads a video
    /// </summary>
    public void LoadInterstitial(Action<bool> result = null) {
        Debug.Log("AdvertManager FyberAdProvider loadInterstitial");
        loadInterstitialResult = result;
        sponsorPayPlugin.RequestInterstitialAds();
    }

    /// <summary>
    /// This method shows the interstitial offers, using the SponsorPay plugin.
    /// </summary>
    public void ShowInterstitial() {
        sponsorPayPlugin.ShowInterstitialAd();
    }


    // HANDLE API RESPONSES/RESULTS
    public void OnSPInterstitialResponseReceived(bool adsAvailable) {
        Debug.Log("AdvertManager OnSPInterstitialResponseReceived: " + adsAvailable);
        if (loadInterstitialResult != null) {
            loadInterstitialResult(adsAvailable);
        }
        loadInterstitialResult = null;
    }

    public void OnSPInterstitialErrorReceived(string errorMessage) {
        Debug.Log("AdvertManager OnSPInterstitialErrorReceived: " + errorMessage);
        if (loadInterstitialResult != null) {
            loadInterstitialResult(false);
        }
        loadInterstitialResult = null;
    }

    public void OnSPInterstitialStatusCloseReceived(string closeReason) {
        Debug.Log("AdvertManager OnSPInterstitialStatusCloseReceived: " + closeReason);
        if (loadInterstitialResult != null) {
            loadInterstitialResult(false);
        }
        loadInterstitialResult = null;
    }

    public void OnSPInterstitialStatusErrorReceived(string errorMessage) {
        Debug.Log("AdvertManager OnSPInterstitialStatusErrorReceived: " + errorMessage);
        if (loadInterstitialResult != null) {
            loadInterstitialResult(false);
        }
        loadInterstitialResult = null;
    }
    #endregion

    #region "Rewarded Video"
    public void LoadRewardVideo(Action<bool> result = null) {
        HasVideoAd = false;
        Debug.Log("AdvertManager FyberAdProvider LoadRewardVideo");
        loadRewardVideoResult = result;
        sponsorPayPlugin.RequestBrandEngageOffers(null, true);
    }

    public void ShowRewardVideo(Action<bool> result = null) {
        Debug.Log("AdvertManager FyberAdProvider showRewardVideoResult");
        showRewardVideoResult = result;
        sponsorPayPlugin.StartBrandEngage();
    }

    public void OnSPBrandEngageResponseReceived(bool offersAvailable) {
        Debug.Log("AdvertManager OnSPBrandEngageResponseReceived: " + offersAvailable);
        HasVideoAd = offersAvailable;

        if (loadRewardVideoResult != null) {
            loadRewardVideoResult(offersAvailable);
        }
    }

    public void OnSPBrandEngageErrorReceived(string message) {
        Debug.Log("AdvertManager OnSPBrandEngageErrorReceived: " + message);

        if (loadRewardVideoResult != null) {
            loadRewardVideoResult(false);
        }
    }

    public void OnMBEResultReceived(string message) {
        Debug.Log("AdvertManager OnMBEResultReceived: " + message);
        if (message == videoError)
            Debug.LogError("Show video result error. " + message);

        if (message == videoFinished) {
            if (showRewardVideoResult != null) {
                showRewardVideoResult(true);
            }
        }
        else {
            if (showRewardVideoResult != null) {
                showRewardVideoResult(false);
            }
        }
        showRewardVideoResult = null;
        LoadRewardVideo((res) => {
            if (res) {
                Debug.Log("AdvertManager ok LoadRewardVideo");
            }
            else {
                Debug.Log("AdvertManager fail LoadRewardVideo");
            }
        });
    }
    #endregion
}
