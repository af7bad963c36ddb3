// Stand-in for the IronSource ads SDK: a rewarded video and an interstitial are always ready; showing one prints a line and raises its events at once.
using System;
using UnityEngine;

public class IronSource
{
    public static IronSource Agent { get; } = new IronSource();


    public void init(string appKey) { }
    public void init(string appKey, params string[] adUnits) { }
    public void validateIntegration() { }
    public void shouldTrackNetworkState(bool track) { }
    public void onApplicationPause(bool isPaused) { }

    public bool isRewardedVideoAvailable() { return true; }
    public void showRewardedVideo() { showRewardedVideo("DefaultRewardedVideo"); }
    // opened, started, rewarded, ended, closed: the order the SDK raises them for a watched video.
    public void showRewardedVideo(string placementName)
    {
        Debug.Log("Ad: rewarded video " + placementName);
        IronSourceEvents.onRewardedVideoAdOpenedEvent?.Invoke();
        IronSourceEvents.onRewardedVideoAdStartedEvent?.Invoke();
        IronSourceEvents.onRewardedVideoAdRewardedEvent?.Invoke(new IronSourcePlacement(placementName, "Virtual Item", 1));
        IronSourceEvents.onRewardedVideoAdEndedEvent?.Invoke();
        IronSourceEvents.onRewardedVideoAdClosedEvent?.Invoke();
    }

    public void loadInterstitial() { IronSourceEvents.onInterstitialAdReadyEvent?.Invoke(); }
    public bool isInterstitialReady() { return true; }
    public void showInterstitial() { showInterstitial("DefaultInterstitial"); }
    public void showInterstitial(string placementName)
    {
        Debug.Log("Ad: interstitial " + placementName);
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
    readonly int code;
    readonly string description;

    public IronSourceError(int errorCode, string errorDescription) { code = errorCode; description = errorDescription; }
    public override string ToString() { return code + " : " + description; }
}

public class IronSourcePlacement
{
    readonly string placementName;
    readonly string rewardName;
    readonly int rewardAmount;

    public IronSourcePlacement(string placementName, string rewardName, int rewardAmount)
    {
        this.placementName = placementName;
        this.rewardName = rewardName;
        this.rewardAmount = rewardAmount;
    }
    public override string ToString() { return placementName + " : " + rewardName + " : " + rewardAmount; }
}
