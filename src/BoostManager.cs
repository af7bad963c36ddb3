/*
 * Runs timed and one-fight boosts, keeping each as a saved flag boost_<type> and, for timed ones,
 * the seconds left under boost_time_<type>. AddBoost applies a boost and CheckBoost counts it down
 * once a second, saving the remainder so Start can resume it after a restart. DAMAGE and AUTO_TAP
 * have no countdown and are cleared together by EndBoostDamage. It also waits for a ready ad and
 * no monster event before launching the chicken reward.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class BoostManager : MonoBehaviour {
    public enum BoostType
    {
        /// <summary>
        /// MAX must stay last: it sizes both arrays and bounds the loop in Start.
        /// </summary>
        COIN, CASH, DAMAGE, DOG, AUTO_TAP, COIN_INSTANT, MAX
    }
    /// <summary>
    /// Set in Awake; other scripts read the live boost flags through it.
    /// </summary>
    public static BoostManager _instance;
    public RewardMoving chicken;
    public PopupReward chickenReward;
    public GameObject boostCoin;
    public GameObject boostDamage;
    public GameObject boostDog;
    public Text textCoinTime;
	public Text textDogTime;

    /// <summary>
    /// In-memory copy of the saved flags, indexed by BoostType.
    /// </summary>
    public bool[] _isBoosts;
    private int[] _boostTime;

    /// <summary>
    /// Reads the saved flag, so it works before Awake or without an instance.
    /// </summary>
    public static bool IsBoost(BoostType pType)
    {
        return Constant.GetBoolPref("boost_" + pType.ToString(), false);
    }
    
    /// <summary>
    /// Sets the flag first, then applies the type's effects; COIN_INSTANT only sets the flag. CASH
    /// grants 15 cash at once and also runs a four-hour timer.
    /// </summary>
    public void AddBoost(BoostType pType)
    {
        Constant.SetBoolPref("boost_" + pType.ToString(), true);
        _isBoosts[(int)pType] = true;
        switch (pType)
        {
            case BoostType.CASH:
                VangManager.GetInstance().TotalTien += 15;
                GameManager.instance.ShowMessage("Cash +15.");
                Constant.SetIntPref("boost_time_" + pType.ToString(), 4 * 60 * 60);
                StartCoroutine(CheckBoost(pType, 4 * 60 * 60));
                break;

            case BoostType.COIN:
                Constant.SetIntPref("boost_time_" + pType.ToString(), 60);
                GameManager.instance.ShowMessage("Your revenue will x40 times during 60s.");

                StartCoroutine(CheckBoost(pType, 60));
                // Room values are recomputed so the revenue multiplier applies now, and again when
                // the timer ends.
                if (GameManager.OnUpdateRoomValue != null) GameManager.OnUpdateRoomValue();
                boostCoin.SetActive(true);
                break;
            case BoostType.DAMAGE:
                GameManager.instance.ShowMessage("Boost actived. Your tap damage will increase 50% on the next fight.");
                boostDamage.SetActive(true);
                break;
            case BoostType.DOG:
                Constant.SetIntPref("boost_time_" + pType.ToString(), 5 * 60);
                GameManager.instance.ShowMessage("You are hiring dogs in 5 minutes.");
                StartCoroutine(CheckBoost(pType, 5 * 60));
                boostDog.SetActive(true);
                btDogTrial.gameObject.SetActive(false);
                break;
            case BoostType.AUTO_TAP:
                GameManager.instance.ShowMessage("You are hiring guns for the next fight.");
                btGunTrial.gameObject.SetActive(false);
                if (GameManager.OnBoostGunChange!=null)
                {
                    GameManager.OnBoostGunChange();
                }
                break;
        }
    }
    /// <summary>
    /// Clears the one-fight boosts; each part acts only if its flag is set.
    /// </summary>
    public void EndBoostDamage()
    {
        if (_isBoosts[(int)BoostType.DAMAGE])
        {
            _isBoosts[(int)BoostType.DAMAGE] = false;
            Constant.SetBoolPref("boost_" + BoostType.DAMAGE.ToString(), false);
            boostDamage.SetActive(false);
        }
        if (_isBoosts[(int)BoostType.AUTO_TAP])
        {
            _isBoosts[(int)BoostType.AUTO_TAP] = false;
            Constant.SetBoolPref("boost_" + BoostType.AUTO_TAP.ToString(), false);
            if (GameManager.OnBoostGunChange != null)
            {
                GameManager.OnBoostGunChange();
            }
            btGunTrial.gameObject.SetActive(true);
        }
    }
    void Awake()
    {
        _instance = this;
        _isBoosts = new bool[(int)BoostType.MAX];
        _boostTime = new int[(int)BoostType.MAX];
    }
    public void ActiveBoughtDog()
    {
        boostDog.gameObject.SetActive(true);
        textDogTime.text = "∞";
    }
    /// <summary>
    /// Resumes every saved boost; a type with no saved seconds, such as AUTO_TAP, which AddBoost
    /// gives no time, keeps its flag without a countdown.
    /// </summary>
    void Start()
    {
        for (int i =0;i< (int)BoostType.MAX; i++)
        {
            BoostType pType = (BoostType)i;
            _isBoosts[i] = IsBoost(pType);
            if (_isBoosts[i])
            {
                if (pType != BoostType.DAMAGE)
                {
                    _boostTime[i]=Constant.GetIntPref("boost_time_" + pType.ToString(), 0);
                    StartCoroutine(CheckBoost(pType,_boostTime[i]));
                }
                switch (pType)
                {
                    case BoostType.COIN:
                        boostCoin.SetActive(true);
                        break;
                    case BoostType.DOG:
                        boostDog.SetActive(true);
                        break;
                    case BoostType.DAMAGE:
                        boostDamage.SetActive(true);
                        break;
                }
            }
        }

        // The chicken starts only once the monster tutorial has been seen, 30 seconds after load.
        bool isChickenViewed = Constant.GetBoolPref("monster_tut", false);
        if (isChickenViewed)
        {
            StartChicken(30f);
        }
        if (GameManager.instance.isDogPack)
        {
            ActiveBoughtDog();
        }
    }
    public void StartChicken(float time)
    {
        StartCoroutine(StartBonus(time));
    }
    /// <summary>
    /// After the initial wait, polls every 10 seconds until an ad is ready and no monster event is
    /// running.
    /// </summary>
    IEnumerator StartBonus(float timeWaiting)
    {
        yield return new WaitForSeconds(timeWaiting);
        while (!AdManager.IsReady() || GameManager.instance.MonsterEvent != null)
        {
            yield return new WaitForSeconds(10);
        }
        chicken.Init();
    }
    public BtBoostTrial btDogTrial;
    public BtBoostTrial btGunTrial;
    /// <summary>
    /// pTime drops after each one-second wait and is saved while above zero; at zero the flag is
    /// cleared and the matching UI reset. If the coroutine stops early, the last saved seconds are
    /// resumed next Start.
    /// </summary>
    IEnumerator CheckBoost(BoostType pType, int pTime)
    {
        
        while (pTime > 0)
        {
            yield return new WaitForSeconds(1);
            pTime--;
            switch (pType)
            {
                case BoostType.COIN:

                    // COIN runs at most 60 s, so only seconds are shown: 59 gives 00:59.
                    textCoinTime.text = "00:" + pTime.ToString("00");
                    break;
                case BoostType.DOG:
                    // The time is shown as mm:ss; for example, 299 s gives "04:59". An owned dog
                    // pack keeps its infinity label.
                    int min = pTime / 60;
                    int sec = pTime % 60;
                    if (!GameManager.instance.isDogPack)
                        textDogTime.text = min.ToString("00") + ":" + sec.ToString("00");
                    break;
            }
            if (pTime > 0)
            {
                Constant.SetIntPref("boost_time_" + pType.ToString(), pTime);
            }
            else{
                Constant.SetBoolPref("boost_" + pType.ToString(), false);
                _isBoosts[(int)pType] = false;
                switch (pType)
                {
                    case BoostType.COIN:
                        boostCoin.SetActive(false);
                        if (GameManager.OnUpdateRoomValue != null) GameManager.OnUpdateRoomValue();
                        break;
                    case BoostType.DOG:
                        // An owned dog pack keeps the dog boost visible after the timer ends.
                        if (!GameManager.instance.isDogPack)
                        {
                            boostDog.SetActive(false);
                            btDogTrial.gameObject.SetActive(true);
                        }
                        break;
                    case BoostType.DAMAGE:
                        boostDamage.SetActive(false);
                        if (GameManager.OnBoostGunChange != null)
                        {
                            GameManager.OnBoostGunChange();
                        }
                        break;

                }
            }
        }
    }
}
