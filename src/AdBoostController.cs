/*
 * Runs a timed boost that each reward extends by one hour, capped at six hours, and drives its
 * countdown texts, fill bar, effect and day label. The end time (savedTime) and the grant count
 * (ActiveEventCount) are saved through Constant prefs, so a running boost survives restarts.
 * OnWatchAds grants a boost through OnWatchAdsDone. The first grant is free, and later ones go
 * through AdManager.ShowRewardVideo. Update counts down every frame and, on expiry, clears and
 * saves the count. Grants and expiry both call popupBoost.Check and GameManager.OnUpdateRoomValue
 * so listeners can refresh.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AdBoostController : MonoBehaviour {
    public static AdBoostController instance;

    public PopupBoost popupBoost;
    public Image process;
    public Text textCountDown;
    public Text textCountDown1;
    public Text textDay;
    public GameObject boostButton;
    public GameObject hand;
    public GameObject effectBoost;

    private int activeEventCount;

    public RectTransform bottomView;
    private DateTime savedTime;

    public int ActiveEventCount {
        get { return activeEventCount; }
        set { activeEventCount = value; }
    }

    public void __OnShowBoost()
    {
        // The button stays hidden until the tutorial is reset or GetRoomState(2) is no longer 0;
        // Awake applies a similar test before lowering bottomView.
        if(!GameManager.instance.tutorialView.isTutReset && RoomController.GetRoomState(2) == 0) {
            boostButton.SetActive(false);
            return;
        }

        boostButton.SetActive(true);
    }

    public void __OnHideBoost()
    {
        boostButton.SetActive(false);
    }

    public void OnShowBoostFirstTime()
    {
        boostButton.SetActive(true);
        hand.SetActive(true);
        LeanTween.moveY(bottomView, 0f, 0.5f);
    }

    void Awake () {
        bool isResetTut = Constant.GetBoolPref("reset_tut", false);
        if(!isResetTut && RoomController.GetRoomState(2) == 0)
        {
            // Parks the bottom bar 120 units below its resting place so OnShowBoostFirstTime can
            // slide it back to 0.
            bottomView.anchoredPosition = new Vector2(0f, -120f);
        }

        instance = this;
        ActiveEventCount = Constant.GetIntPref("Boost_Count", 0);
    }
	
	void Start () {
        ActiveEventCount = Constant.GetIntPref("Boost_Count", 0);
        string saved = Constant.GetStringPref("time_adboost", string.Empty);
        if (saved.Equals(string.Empty))
        {
            // With no stored end time, savedTime is now, so a nonzero stored count runs out on the
            // first Update.
            savedTime = DateTime.Now;
        }
        else
        {
            savedTime = Convert.ToDateTime(saved);
        }
        OnChangeDay();
    }

    private void OnEnable()
    {
        GameManager.OnChangeDay += OnChangeDay;
    }

    private void OnDisable()
    {
        GameManager.OnChangeDay -= OnChangeDay;
    }

    private void OnDestroy()
    {
        GameManager.OnChangeDay -= OnChangeDay;
    }

    private void OnChangeDay()
    {
        textDay.text = "Day " + GameManager.instance.Day;
    }

    public void OnBoostClick()
    {
        popupBoost.Active();
    }

    void Update()
    {
        if (ActiveEventCount > 0)
        {
            TimeSpan counter = savedTime - DateTime.Now;
            if (counter.TotalSeconds > 0)
            {
                // Caps the remaining time at 21600 seconds (six hours) by moving the end time and
                // saving it; this frame's counter still holds the uncapped value.
                if(counter.TotalSeconds > 21600)
                {
                    savedTime = DateTime.Now.AddSeconds(21600);
                    Constant.SetStringPref("time_adboost", savedTime.ToString());
                }
                string timeDescription = String.Format("{0}:{1:D2}:{2:D2}", counter.Hours, counter.Minutes, counter.Seconds);
                textCountDown.text = timeDescription;
                textCountDown1.text = timeDescription;

                // Fill is the share of six hours left, e.g. 10800 seconds remaining gives 0.5.
                float newProcess = (float)counter.TotalSeconds / 21600;
                newProcess = Mathf.Clamp(newProcess, 0, 1f);
                process.fillAmount = newProcess;
                
                if (!effectBoost.activeSelf)
                {
                    effectBoost.SetActive(true);
                }
            }
            else
            {
                // Expiry branch; effectBoost is switched off by the else branch on the next frame,
                // once the count reads zero.
                ActiveEventCount = 0;
                process.fillAmount = 0;
                textCountDown.text = "Inactive";
                textCountDown1.text = "Inactive";
                Constant.SetIntPref("Boost_Count", ActiveEventCount);
                popupBoost.Check();

                if(GameManager.OnUpdateRoomValue != null)
                {
                    GameManager.OnUpdateRoomValue();
                }
            }
        }
        else
        {
            process.fillAmount = 0;
            textCountDown.text = "Inactive";
            textCountDown1.text = "Inactive";
            if (effectBoost.activeSelf)
            {
                effectBoost.SetActive(false);
            }
        }
    }

    public void OnWatchAds()
    {
        bool isFreeUsed = Constant.GetBoolPref("freeboost", false);
        if (!isFreeUsed)
        {
            // The first boost is granted without an ad; the flag and button label then send later
            // taps to the rewarded video.
            OnWatchAdsDone();
            Constant.SetBoolPref("freeboost", true);
            popupBoost.textBoost.text = "Watch Ad";
        }
        else
        {
            AdManager.ShowRewardVideo(OnWatchAdsDone, null, "ad_boost");
        }
    }

    void OnWatchAdsDone()
    {
        // Starting from now when no boost is running keeps an old saved end time from being
        // extended; each grant then adds one hour, e.g. 2 hours left becomes 3.
        if (ActiveEventCount == 0)
        {
            savedTime = DateTime.Now;
        }

        ActiveEventCount++;
        Constant.SetIntPref("Boost_Count", ActiveEventCount);
        savedTime = savedTime.AddHours(1);

        Constant.SetStringPref("time_adboost", savedTime.ToString());
        popupBoost.Check();
        if(GameManager.OnUpdateRoomValue != null)
        {
            GameManager.OnUpdateRoomValue();
        }

        Firebase.Analytics.Parameter[] _params = {
            new Firebase.Analytics.Parameter("reward_status",ActiveEventCount)
        };
        Constant.LogFirebaseEvent("boost", _params);
    }
}
