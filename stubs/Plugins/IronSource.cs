// Stand-in for the IronSource ads SDK: a rewarded video and an interstitial are always ready; showing one prints a line and raises its events at once.
using System;
using UnityEngine;

public class IronSource
{
    public static IronSource Agent { get; } = new IronSource();

    public void init(string appKey, params string[] adUnits) { }
    public void validateIntegration() { }
    public void shouldTrackNetworkState(bool track) { }
    public void onApplicationPause(bool isPaused) { }

    public bool isRewardedVideoAvailable() { return true; }
    // opened, started, rewarded, ended, closed: the order the SDK raises them for a watched video.
    public void showRewardedVideo()
    {
        Debug.Log("Ad: rewarded video DefaultRewardedVideo");
        IronSourceEvents.onRewardedVideoAdOpenedEvent?.Invoke();
        IronSourceEvents.onRewardedVideoAdStartedEvent?.Invoke();
        IronSourceEvents.onRewardedVideoAdRewardedEvent?.Invoke(new IronSourcePlacement());
        IronSourceEvents.onRewardedVideoAdEndedEvent?.Invoke();
        IronSourceEvents.onRewardedVideoAdClosedEvent?.Invoke();
    }

    public void loadInterstitial() { IronSourceEvents.onInterstitialAdReadyEvent?.Invoke(); }
    public bool isInterstitialReady() { return true; }
    public void showInterstitial()
    {
        Debug.Log("Ad: interstitial DefaultInterstitial");
        IronSourceEvents.onInterstitialAdOpenedEvent?.Invoke();
        IronSourceEvents.onInterstitialAdShowSucceededEvent?.Invoke();
        IronSourceEvents.onInterstitialAdClosedEvent?.Invoke();
    }
}

public static class IronSourceEvents
{
    // Public static delegates so the stand-in (and tests) can raise them; += / -= work as with the SDK's events.
    public static Action onRewardedVideoAdOpenedEvent;
    public static Action onRewardedVideoAdClosedEvent;
    public static Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static Action onRewardedVideoAdStartedEvent;
    public static Action onRewardedVideoAdEndedEvent;
    public static Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static Action<IronSourceError> onRewardedVideoAdShowFailedEvent;
    public static Action onInterstitialAdReadyEvent;
    public static Action<IronSourceError> onInterstitialAdLoadFailedEvent;
    public static Action onInterstitialAdOpenedEvent;
    public static Action onInterstitialAdClosedEvent;
    public static Action onInterstitialAdShowSucceededEvent;
    public static Action<IronSourceError> onInterstitialAdShowFailedEvent;
    public static Action onInterstitialAdClickedEvent;
}

public static class IronSourceAdUnits
{
    public const string REWARDED_VIDEO = "rewardedvideo";
    public const string INTERSTITIAL = "interstitial";
}

public class IronSourceError
{
}

public class IronSourcePlacement
{
}
