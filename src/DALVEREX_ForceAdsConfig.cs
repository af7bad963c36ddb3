using System;
using UnityEngine;

/// <summary>
/// When interstitials are forced on the player (AdManager, MissionData, PopupOffline,
/// PopupOpenChest, PopupReward). Flags are on when &gt; 0.
/// </summary>
[Serializable]
public class DALVEREX_ForceAdsConfig
{
    /// <summary>
    /// Below 0: no forced ads once the player has bought something.
    /// </summary>
    public int isIAP;
    /// <summary>
    /// Seconds of play before the first forced ad.
    /// </summary>
    public int limitedTimeForceAds;
    /// <summary>
    /// Forced-ad chances skipped between two forced ads.
    /// </summary>
    public int limitedAdsForce;
    /// <summary>
    /// On: one forced ad per session.
    /// </summary>
    public int isForceAdsFrequecy;
    /// <summary>
    /// 0: no forced ads after the player watched a rewarded video.
    /// </summary>
    public int isAds;
    public int isForceAdsSubMission;
    public int isForceMission;
    public int isForceOfflineMode;
    public int isForceFightMonster;
    public int isForceBird;

    public DALVEREX_ForceAdsConfig()
    {
    }
}
