/*
 * Wraps the IronSource SDK for rewarded videos and forced interstitials, and logs ad events to
 * Firebase. One instance persists across scene loads, and most state is static, so callers use the
 * static ShowRewardVideo and ShowAdUnit. ShowRewardVideo stores the caller's callback in rewarded,
 * and the SDK's rewarded event later invokes it. InitInter loads interstitials, and ShowAdUnit
 * shows one once the time limit and call count from the force-ads config are met; a successful
 * show loads the next one. canForceAds starts true and is only ever set false here, so once forced
 * ads stop they stay off for the session.
 */
using UnityEngine;

public class AdManager : MonoBehaviour
{
    public static AdManager instance;
    public static System.Action rewarded;

    private string adsID = "YOUR_IRONSOURCE_APP_KEY";

    private static bool canForceAds = true;
    private bool isInterLoaded = false;

    /// <summary>
    /// Calls to ShowAdUnit since the last forced interstitial; it is reset to zero when one is
    /// shown.
    /// </summary>
    private static int timeAdsCount;

    void Awake()
    {
        // Keeps the first instance as the shared one and destroys any later copy.
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }

    private static void AddAds()
    {
        int times = Constant.GetIntPref("AdsShowCount");
        times++;
        Constant.SetIntPref("AdsShowCount", times);

        // Milestones use exact equality, so each event is logged once, on the show that reaches
        // that count.
        if (times == 30)
        {
            Constant.LogFirebaseEvent("Ads30");
        }
        else if (times == 50)
        {
            Constant.LogFirebaseEvent("Ads50");
        }
        else if (times == 70)
        {
            Constant.LogFirebaseEvent("Ads70");
        }
        else if (times == 100)
        {
            Constant.LogFirebaseEvent("Ads100");
        }

    }

    public static bool IsReady()
    {
        return IronSource.Agent.isRewardedVideoAvailable();
    }

    public static bool IsReadySkip()
    {
        return IronSource.Agent.isInterstitialReady();
    }

    // Use this for initialization
    void Start()
    {
        InitAds();

        // InitInter runs now and again after five seconds; the later call returns early if an
        // interstitial is already loaded or forced ads were turned off.
        Invoke("InitInter", 5);
        InitInter();

        // RV
        IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
        IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += RewardedVideoAvailabilityChangedEvent;
        IronSourceEvents.onRewardedVideoAdStartedEvent += RewardedVideoAdStartedEvent;
        IronSourceEvents.onRewardedVideoAdEndedEvent += RewardedVideoAdEndedEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
        IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;

        // IS
        IronSourceEvents.onInterstitialAdReadyEvent += InterstitialAdReadyEvent;
        IronSourceEvents.onInterstitialAdLoadFailedEvent += InterstitialAdLoadFailedEvent;
        IronSourceEvents.onInterstitialAdShowSucceededEvent += InterstitialAdShowSucceededEvent;
        IronSourceEvents.onInterstitialAdShowFailedEvent += InterstitialAdShowFailedEvent;
        IronSourceEvents.onInterstitialAdClickedEvent += InterstitialAdClickedEvent;
        IronSourceEvents.onInterstitialAdOpenedEvent += InterstitialAdOpenedEvent;
        IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;
    }

    private void InitAds()
    {
        IronSource.Agent.init(adsID, IronSourceAdUnits.REWARDED_VIDEO, IronSourceAdUnits.INTERSTITIAL);
        IronSource.Agent.shouldTrackNetworkState(true);
        IronSource.Agent.validateIntegration();
    }

    void InitInter()
    {
        if(isInterLoaded || !canForceAds)
        {
            return;
        }
        DALVEREX_ForceAdsConfig configForceAds = DALVEREX_BaseGameDataMethodExtension.GetConfigForceAds();
        bool isTut = Constant.GetBoolPref("manager_tut");
        int purchaseTime = Constant.GetIntPref("iap_score");
        // Forced ads are switched off for the session if this runs before the tutorial flag is
        // set, and for paying players when the config's isIAP is negative.
        if (!isTut)
        {
            canForceAds = false;
        }
        else if(configForceAds.isIAP < 0 && purchaseTime > 0)
        {
            canForceAds = false;
        }
        else
        {
            IronSource.Agent.loadInterstitial();
        }
    }

    public static void ShowAdUnit(string position)
    {
        if (!canForceAds)
        {
            return;
        }
        DALVEREX_ForceAdsConfig configForceAds = DALVEREX_BaseGameDataMethodExtension.GetConfigForceAds();
        // Time.time counts seconds since startup, so no forced ad appears before
        // limitedTimeForceAds seconds into the session.
        if(Time.time < configForceAds.limitedTimeForceAds)
        {
            return;
        }
        timeAdsCount += 1;
        // An ad is shown on the call after limitedAdsForce calls, e.g. a limit of 3 shows one on
        // the fourth call. If none is ready, the count keeps rising and the next call that finds
        // one ready shows it.
        if(timeAdsCount > configForceAds.limitedAdsForce)
        {
            if (IronSource.Agent.isInterstitialReady())
            {
                timeAdsCount = 0;
                IronSource.Agent.showInterstitial();
                Firebase.Analytics.Parameter[] _params = {
                    new Firebase.Analytics.Parameter("position", position),
                };
                Constant.LogFirebaseEvent("ads_force", _params);
                // A positive isForceAdsFrequecy limits the session to a single forced
                // interstitial.
                if (DALVEREX_BaseGameDataMethodExtension.GetConfigForceAds().isForceAdsFrequecy > 0)
                {
                    canForceAds = false;
                }
            }
        }
    }

    //Interstitial Events
    void InterstitialAdLoadFailedEvent(IronSourceError error)
    {

    }

    void InterstitialAdShowSucceededEvent()
    {
        // A shown interstitial is used up, so the next one is loaded.
        isInterLoaded = false;
        InitInter();
    }

    void InterstitialAdShowFailedEvent(IronSourceError error)
    {

    }

    void InterstitialAdClickedEvent()
    {

    }

    void InterstitialAdClosedEvent()
    {

    }

    void InterstitialAdReadyEvent()
    {
        isInterLoaded = true;
    }
    void InterstitialAdOpenedEvent()
    {

    }

    //Video Rewarded Events
    void RewardedVideoAdOpenedEvent()
    {

    }

    void RewardedVideoAdClosedEvent()
    {

    }

    void RewardedVideoAvailabilityChangedEvent(bool available)
    {

    }

    void RewardedVideoAdStartedEvent()
    {

    }

    void RewardedVideoAdEndedEvent()
    {

    }

    void RewardedVideoAdRewardedEvent(IronSourcePlacement placement)
    {
        if (rewarded != null)
        {
            rewarded();
            // When the config's isAds is 0, earning a reward also stops forced interstitials for
            // the session.
            if(DALVEREX_BaseGameDataMethodExtension.GetConfigForceAds().isAds == 0)
            {
                canForceAds = false;
            }
        }
    }

    void RewardedVideoAdShowFailedEvent(IronSourceError error)
    {

    }

    public static void ShowRewardVideo(System.Action action, System.Action failed, string position)
    {
        // When no rewarded video is available, the call returns without showing, logging or
        // counting anything.
        if (IsReady())
        {
            // The callback is stored statically and run from RewardedVideoAdRewardedEvent when the
            // SDK grants the reward.
            rewarded = action;
            IronSource.Agent.showRewardedVideo();
            Firebase.Analytics.Parameter[] _params = {
                    new Firebase.Analytics.Parameter("position", position),
                };
            Constant.LogFirebaseEvent("ads", _params);
            AddAds();
        }
    }

    void OnApplicationPause(bool isPaused)
    {
        IronSource.Agent.onApplicationPause(isPaused);
    }
}
