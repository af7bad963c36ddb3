using System.Collections.Generic;
using System.Threading.Tasks;
using Firebase.RemoteConfig;
using UnityEngine;

/// <summary>
/// Tuning values from Firebase Remote Config: the defaults below until the fetched values are
/// active.
/// </summary>
public class RemoteConfigController
{
    public const string KEY_GUN_DAMAGE = "gun_damage";
    public const string KEY_NOT_SPEND = "not_spend";
    public const string KEY_VERSION_CODE = "version_code";
    public const string KEY_BONUS_TYPE = "bonus_type";

    /// <summary>
    /// Taps a second of the auto gun (AutoPackItem, ShopItem).
    /// </summary>
    public int _GunDamage = 5;
    /// <summary>
    /// Offer the shop's ad buttons to players who have not bought anything (ShopItem).
    /// </summary>
    public bool _NotSpend = true;
    /// <summary>
    /// Newest version of the game; above Constant.VERSION_CODE PopupUpdate asks to update.
    /// </summary>
    public int _VersionCode = Constant.VERSION_CODE;
    /// <summary>
    /// A/B group of the chicken bonus (PopupReward's analytics).
    /// </summary>
    public int _BonusType = 0;

    private static RemoteConfigController instance;

    public static RemoteConfigController GetInstance()
    {
        if (instance == null)
        {
            instance = new RemoteConfigController();
            instance.Fetch();
        }
        return instance;
    }

    void Fetch()
    {
        Dictionary<string, object> defaults = new Dictionary<string, object>();
        defaults.Add(KEY_GUN_DAMAGE, _GunDamage);
        defaults.Add(KEY_NOT_SPEND, _NotSpend);
        defaults.Add(KEY_VERSION_CODE, _VersionCode);
        defaults.Add(KEY_BONUS_TYPE, _BonusType);
        FirebaseRemoteConfig.DefaultInstance.SetDefaultsAsync(defaults);

        Task<bool> fetch = FirebaseRemoteConfig.DefaultInstance.FetchAndActivateAsync();
        if (fetch.IsCompleted)
        {
            OnFetched(fetch);
        }
        else
        {
            fetch.ContinueWith(OnFetched);
        }
    }

    void OnFetched(Task<bool> fetch)
    {
        if (fetch.IsFaulted || fetch.IsCanceled)
        {
            Debug.Log("Remote config: fetch failed, defaults kept");
            return;
        }
        FirebaseRemoteConfig config = FirebaseRemoteConfig.DefaultInstance;
        _GunDamage = (int)config.GetValue(KEY_GUN_DAMAGE).LongValue;
        _NotSpend = config.GetValue(KEY_NOT_SPEND).BooleanValue;
        _VersionCode = (int)config.GetValue(KEY_VERSION_CODE).LongValue;
        _BonusType = (int)config.GetValue(KEY_BONUS_TYPE).LongValue;
    }
}
