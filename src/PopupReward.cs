/*
 * Offers a boost chosen from those not already running and pays coins based on current income.
 * Init picks rewardType from the boost flags in BoostManager, dayStatus, the day number and random
 * draws. It then shows the matching icon and fills the texts. Watching the rewarded video either
 * starts the boost or pays ten times the coin value, and the base value is then added on top.
 * Closing the popup on a first show still grants the base coins. Both paths log an "ads_script"
 * event, and closing may then show a forced ad.
 */
using UnityEngine;
using UnityEngine.UI;
using Firebase.Analytics;

public class PopupReward : MonoBehaviour
{
    public GameObject boostCoin;
    public GameObject boostCash;
    public GameObject boostDamage;
    public GameObject boostInstantCoin;      

    /// <summary>
    /// Set by Init and read by the video and close handlers to choose the payout and to build ad
    /// and event names.
    /// </summary>
    public BoostManager.BoostType rewardType;
    public Text textButton;
    public Text textCoin;

    public Text textCoinReward;

    /// <summary>
    /// Comes from Init's argument. Only Onback reads it, to grant the base coins once when a
    /// first-shown popup is dismissed.
    /// </summary>
    bool firstShow;
    /// <summary>
    /// Holds 600 times the current income. After a payout it is set to -1, so the coinValue &gt; 0
    /// check in OnDoneVideo will not pay it a second time.
    /// </summary>
    double coinValue;

    public virtual  void Init(bool first = false)
    {
        gameObject.SetActive(true);
        firstShow = first;
        // Gives a value from 0 to 999. When dayStatus is -1, a value below 500 tries coin first,
        // then cash, then damage. Any other value tries damage first, then cash, then coin.
        int randOffset = Random.Range(0, 1000);
        if (GameManager.instance.dayStatus == -1)
        {
           
            if (randOffset < 500)
            {              
                if (!BoostManager._instance._isBoosts[(int)BoostManager.BoostType.COIN])
                {
                    // Random.Range(0, 2) returns 0 or 1, so the coin offer splits evenly between
                    // the timed COIN boost and COIN_INSTANT.
                    if (Random.Range(0, 2) == 0)
                    {
                        rewardType = BoostManager.BoostType.COIN;
                    }
                    else
                    {
                        rewardType = BoostManager.BoostType.COIN_INSTANT;
                    }


                }
                else if (!BoostManager._instance._isBoosts[(int)BoostManager.BoostType.CASH])
                {
                    rewardType = BoostManager.BoostType.CASH;
                }
                else if (!BoostManager._instance._isBoosts[(int)BoostManager.BoostType.DAMAGE])
                {
                    rewardType = BoostManager.BoostType.DAMAGE;
                }
                else {
                    // With all three boosts running there is nothing to offer, so the popup hides
                    // itself and rewardType keeps its previous value.
                    this.gameObject.SetActive(false);
                }
            }
            else
            {
                
                if (!BoostManager._instance._isBoosts[(int)BoostManager.BoostType.DAMAGE])
                {
                    rewardType = BoostManager.BoostType.DAMAGE;
                }
                else if (!BoostManager._instance._isBoosts[(int)BoostManager.BoostType.CASH])
                {
                    rewardType = BoostManager.BoostType.CASH;
                }
                else if (!BoostManager._instance._isBoosts[(int)BoostManager.BoostType.COIN])
                {
                    if (Random.Range(0, 2) == 0)
                    {
                        rewardType = BoostManager.BoostType.COIN;
                    }
                    else
                    {
                        rewardType = BoostManager.BoostType.COIN_INSTANT;
                    }


                }
                else {
                    this.gameObject.SetActive(false);
                }              
            }
           
           

        }
        else
        {
            // On a boss day, meaning Day is a multiple of MonsterEvent.BOSS_DAY, damage comes
            // first if it is not running. Otherwise the order is coin, then cash, then damage.
            if ((GameManager.instance.Day % MonsterEvent.BOSS_DAY == 0) && !BoostManager._instance._isBoosts[(int)BoostManager.BoostType.DAMAGE])
            {
                rewardType = BoostManager.BoostType.DAMAGE;
            }
            else
            {

                if (!BoostManager._instance._isBoosts[(int)BoostManager.BoostType.COIN])
                {
                    if (Random.Range(0, 2) == 0)
                    {
                        rewardType = BoostManager.BoostType.COIN;
                    }
                    else
                    {
                        rewardType = BoostManager.BoostType.COIN_INSTANT;
                    }


                }
                else if (!BoostManager._instance._isBoosts[(int)BoostManager.BoostType.CASH])
                {
                    rewardType = BoostManager.BoostType.CASH;
                }
                else if (!BoostManager._instance._isBoosts[(int)BoostManager.BoostType.DAMAGE])
                {
                    rewardType = BoostManager.BoostType.DAMAGE;
                }
                else {
                    this.gameObject.SetActive(false);
                }
            
            }
        }


        // Only the icon that matches rewardType is left active.
        boostCoin.SetActive(rewardType == BoostManager.BoostType.COIN);
        boostCash.SetActive(rewardType == BoostManager.BoostType.CASH);
        boostDamage.SetActive(rewardType == BoostManager.BoostType.DAMAGE);
        boostInstantCoin.SetActive(rewardType == BoostManager.BoostType.COIN_INSTANT);

        // For example, an income of 5 gives a coinValue of 3000, shown here. The instant reward
        // below would then be 30000.
        coinValue = GameManager.instance.GetCurrentIncome() * 600;
        textCoin.text = "You just got <color=#FA7B00>" + Constant.ToDoubleString(coinValue) + "</color>";
        

        switch (rewardType)
        {            
            case BoostManager.BoostType.CASH:
                textButton.text = "GET REWARD!";
                break;

            case BoostManager.BoostType.COIN:
                textButton.text = "BOOST!";
                break;

                // COIN_INSTANT leaves the button text as it is.
                case BoostManager.BoostType.COIN_INSTANT:
              
                break;

            case BoostManager.BoostType.DAMAGE:
                textButton.text = "BOOST!";
                break;
        }

        // Shows ten times the coin value, which is the amount OnDoneVideo pays for COIN_INSTANT.
        textCoinReward.text = Constant.ToDoubleString(coinValue * 10);

        // With every boost running the popup hid itself above, so it is not registered.
        if (gameObject.activeSelf)
        {
            GameManager.instance.SetPopup(gameObject);
        }
    }

    public void OnWatchVideo()
    {
        // OnDoneVideo is passed as the completion callback, and the ad placement name includes the
        // reward type.
        AdManager.ShowRewardVideo(OnDoneVideo, null, "chicken_" + rewardType);

        Parameter[] parameters = {
                new Parameter("type", "chicken_"+rewardType),
                 new Parameter("betaTest", RemoteConfigController.GetInstance()._BonusType == 0 ? "A" : "B"),
                    new Parameter("status", 1),
                new Parameter("current_day", GameManager.instance.Day)
           };
        Constant.LogFirebaseEvent("ads_script", parameters);
    }

    public void OnDoneVideo()
    {
        // COIN_INSTANT pays coinValue × 10 at the chicken model and flies 10 coin effects from
        // there to the coin icon. Every other type starts its boost through BoostManager instead.
        if (rewardType == BoostManager.BoostType.COIN_INSTANT)
        {
            Vector3 bonusPos = BoostManager._instance.chicken.model.transform.position;
            VangManager.GetInstance().AddVang(coinValue * 10);
            GameManager.instance.ShowText("+" + Constant.ToDoubleString(coinValue * 10), bonusPos, Color.yellow);

            for (int i = 0; i < 10; i++)
            {
                Transform coin = MyPool.SpawnObj("UI", "CoinEffectCollect", GameManager.instance.textView);
                coin.transform.position = bonusPos;
                coin.GetComponent<CoinEffectCollect>().Init(GameManager.instance.coinIcon.transform.position);
            }
        }
        else
        {
            BoostManager._instance.AddBoost(rewardType);
        }

        // The base coinValue is paid in every case while it is still positive, with 5 coin
        // effects. Setting it to -1 afterwards prevents a repeat payout.
        if (coinValue > 0)
        {
            Vector3 bonusPos = BoostManager._instance.chicken.model.transform.position;
            VangManager.GetInstance().AddVang(coinValue);
            GameManager.instance.ShowText("+" + Constant.ToDoubleString(coinValue), bonusPos, Color.yellow);
            coinValue = -1;

            for (int i = 0; i < 5; i++)
            {
                Transform coin = MyPool.SpawnObj("UI", "CoinEffectCollect", GameManager.instance.textView);
                coin.transform.position = bonusPos;
                coin.GetComponent<CoinEffectCollect>().Init(GameManager.instance.coinIcon.transform.position);
            }
        }

        // The chicken is told the reward is done before the popup hides and unregisters itself.
        BoostManager._instance.chicken.OnDone();
        gameObject.SetActive(false);
        GameManager.instance.RemovePopup(gameObject);
    }

    public void Onback()
    {
        gameObject.SetActive(false);
        // The close event, with status 0, is logged only while an ad is ready.
        if (AdManager.IsReady())
        {
            Parameter[] parameters = {
                new Parameter("type", "chicken_"+rewardType),
                 new Parameter("betaTest", RemoteConfigController.GetInstance()._BonusType == 0 ? "A" : "B"),
                new Parameter("status", 0),
                new Parameter("current_day", GameManager.instance.Day)
            };
            Constant.LogFirebaseEvent("ads_script", parameters);
        }



        GameManager.instance.RemovePopup(gameObject);
        // On a first show, closing still grants the base coins with 5 effects. The flag is then
        // cleared so this happens only once.
        if (firstShow)
        {
            firstShow = false;
            Vector3 bonusPos = BoostManager._instance.chicken.model.transform.position;
            VangManager.GetInstance().AddVang(coinValue);
            GameManager.instance.ShowText("+" + Constant.ToDoubleString(coinValue), bonusPos, Color.yellow);
            coinValue = -1;

            for (int i = 0; i < 5; i++)
            {
                Transform coin = MyPool.SpawnObj("UI", "CoinEffectCollect", GameManager.instance.textView);
                coin.transform.position = bonusPos;
                coin.GetComponent<CoinEffectCollect>().Init(GameManager.instance.coinIcon.transform.position);
            }
        }

        // When the remote config's isForceBird is positive, closing this popup also shows the
        // "chicken" ad unit.
        if(DALVEREX_BaseGameDataMethodExtension.GetConfigForceAds().isForceBird > 0) {
            AdManager.ShowAdUnit("chicken");
        }

    }
}
