/*
 * Shows the coins earned while offline and pays them out when the player closes the popup or,
 * after a rewarded video, at a multiple. Init stores the amount and fills the time and progress
 * texts. Both payout paths credit the coins through Mission.MineCoin, hide the popup, restore
 * iapView and open the daily reward popup.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class PopupOffline : MonoBehaviour
{
    public Text textTime;
    public Text textValue;
    public Text textMax;
    public Image process;
    public GameObject iapView;
    double value;
    public void Init(int second, double value, int timeMax)
    {
        this.value = value;
        iapView.SetActive(false);
        gameObject.SetActive(true);
        // Seconds are shown as h:mm:ss. For 3725: 3725 / 3600 = 1, 125 / 60 = 2 and 3725 % 60 = 5,
        // so the text is "1:02:05".
        textTime.text = string.Format("{0}:{1:D2}:{2:D2}", second / 3600, (second % 3600) / 60, second % 60);
        string max = string.Format("{0}:{1:D2}:{2:D2}", timeMax / 3600, (timeMax % 3600) / 60, timeMax % 60);
        textMax.text = "Max reward: " + max;
        // Fraction of the maximum offline time reached, e.g. 1800 of 7200 seconds fills a quarter
        // of the bar.
        float rate = (float)second / timeMax;
        process.fillAmount = rate;
        textValue.text = Constant.ToDoubleString(value);
        Constant.LogFirebaseEvent("seasion_action", new Firebase.Analytics.Parameter("screen", "mine"), new Firebase.Analytics.Parameter("ui", "offline_coin"), new Firebase.Analytics.Parameter("first_seasion", Splash.session < 2 ? 1 : 0));
    }
    public void OnBack()
    {
        // Five coin effects each carry a fifth of the value, so together they match the value
        // credited below.
        for(int i = 0; i < 5; i++)
        {
            Transform aEffect = MyPool.SpawnObj("UI", "CoinEffectCollect", GameManager.instance.textView);
            aEffect.position = transform.position;
            aEffect.GetComponent<CoinEffectCollect>().Init(GameManager.instance.coinIcon.transform.position, value / 5);
        }
       
        Mission.MineCoin(value);
        gameObject.SetActive(false);
        iapView.SetActive(true);

        SoundManager.PlaySound("upgrade");
        
        GameManager.instance.popupDailyReward.AutoActive();
        if (AdManager.IsReady())
            Constant.LogFirebaseEvent("ads_script", new Firebase.Analytics.Parameter("type", "offline_coin"), new Firebase.Analytics.Parameter("status", 0), new Firebase.Analytics.Parameter("current_day", GameManager.instance.Day));
        GameManager.instance.popupUpdate.Check();
        // A full-screen ad unit is shown after closing only when the force-ads config enables it
        // for offline mode.
        if(DALVEREX_BaseGameDataMethodExtension.GetConfigForceAds().isForceOfflineMode > 0)
        {
            AdManager.ShowAdUnit("offline");
        }
    }
    public void OnX3Reward()
    {
        if (AdManager.IsReady())
            AdManager.ShowRewardVideo(OnCompleteAds, null, "offline_coin");
        else
        {
            GameManager.instance.ShowMessage("Video is loading. Please wait a moment!");
        }
        // Logs the click with status 1 whether or not a video was ready, while OnBack logs status
        // 0 and only when one was ready.
        Constant.LogFirebaseEvent("ads_script", new Firebase.Analytics.Parameter("type", "offline_coin"), new Firebase.Analytics.Parameter("status", 1), new Firebase.Analytics.Parameter("current_day", GameManager.instance.Day));
        GameManager.instance.popupUpdate.Check();
    }
    void OnCompleteAds()
    {
        for (int i = 0; i < 15; i++)
        {
            Transform aEffect = MyPool.SpawnObj("UI", "CoinEffectCollect", GameManager.instance.textView);
            aEffect.position = transform.position;
            aEffect.GetComponent<CoinEffectCollect>().Init(GameManager.instance.coinIcon.transform.position, value / 5);
        }
        // Credits five times the offline value. This is reached only through the rewarded video
        // callback from OnX3Reward.
        Mission.MineCoin(value * 5);
        gameObject.SetActive(false);
        iapView.SetActive(true);
        GameManager.instance.popupDailyReward.AutoActive();
        Constant.LogFirebaseEvent("Ads_MoreOfflineCoin");
    }
}
