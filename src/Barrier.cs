/*
 * Drives one barrier that blocks a room in the current mine through a saved status: 0 shows a coin
 * price, 1 runs a timed removal, 2 shows the open button, and 3 hides the barrier. Every saved
 * value is keyed by the barrier's index plus GameManager.CurrentMineIndex, so each mine keeps its
 * own progress. Init reads the status and builds the matching view, Update ticks the timer, and
 * the click handlers move the status forward. While the timer runs, each rewarded ad takes 30
 * minutes off, up to a per-barrier count with a reset cooldown, and gems can finish it at once.
 */
using Spine.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Barrier : MonoBehaviour
{
    public int index;
    public static string unlockTimeData=string.Empty;
    public GameObject unlockView;
    public GameObject processView;
     public GameObject btOpen;
    public GameObject uiView;
    public Image process;
    public Image unlockImg;
    public Image unlockImg1;
    public Text textTime;
    public Text textCoin;
    public Text textProcess;
    public Text textGem;
    public Text textAdsSkip;
    public Text textGemSkip;
    public Text textAdsCount;
    public RoomController target;

    /// <summary>
    /// Unlock cost after the discount multiplier; recomputed by Init and OnEnable only while status
    /// is 0.
    /// </summary>
    double coinPrice;
    /// <summary>
    /// Holds the moment the removal ends (start plus timeUnlock), saved as text under the
    /// timeStartBarrier key.
    /// </summary>
    DateTime timeStart;

    /// <summary>
    /// 0 locked, 1 timer running, 2 timer done with the open button shown, 3 removed; GetStatus
    /// treats 2 and above as done.
    /// </summary>
    int status;
    /// <summary>
    /// Full removal time in seconds, also the divisor for the progress bar.
    /// </summary>
    int timeUnlock;
    Sprite spr;
    Sprite spr1;
    /// <summary>
    /// Gem price to finish now, refreshed by Update every frame while status is 1.
    /// </summary>
    int gemValue;
    bool isInit;
    /// <summary>
    /// Ads watched for this barrier since the last cooldown reset.
    /// </summary>
    int adsCount;
    DateTime timeVideo;
    string[] txts = new string[]{"-30m","Finish"};

    int ADS_TIME_MAX = 4;
    int ADS_TIME_REMAIN = 10800;//3Hour
    /// <summary>
    /// False while an ad is still loading after a cooldown; Update then replaces the Loading label
    /// once AdManager reports ready.
    /// </summary>
    bool isLoading = true;
    /// <summary>
    /// Reloads the ad limit and cooldown length, then either starts the cooldown countdown when the
    /// limit is reached or offers an ad.
    /// </summary>
    void CheckAds()
    {
        ADS_TIME_MAX = DALVEREX_BaseGameDataMethodExtension.GetLimitedAdsUse(DALVEREX_BaseGameData.TypeADSPosition.UNLOCK_BARRIER);
        ADS_TIME_REMAIN = DALVEREX_BaseGameDataMethodExtension.GetTimeReset(DALVEREX_BaseGameData.TypeADSPosition.UNLOCK_BARRIER);
        adsCount = Constant.GetIntPref("ads_count"+index+"_"+GameManager.CurrentMineIndex, 0);
        if (adsCount >= ADS_TIME_MAX)
        {
            timeVideo = GetTimeAds();
            // Writes back the end time, which may have been capped, so later reads agree with the
            // one shown.
            Constant.SetStringPref("ads_time" + index+"_"+GameManager.CurrentMineIndex, timeVideo.ToString());
            StartCoroutine(CountDown());
        }
        else {
            textAdsCount.text = "Watch ads";
            
        }
    }
    /// <summary>
    /// Updates the label each second with the time left; when the cooldown ends it clears the saved
    /// count, shows Watch ads or Loading depending on ad readiness, and exits.
    /// </summary>
    IEnumerator CountDown()
    {
        while (true)
        {
            TimeSpan ts = timeVideo - DateTime.Now;
            if (ts.TotalSeconds > 0)
            {
                textAdsCount.text = string.Format("{0}:{1:D2}:{2:D2}", ts.Hours, ts.Minutes, ts.Seconds);
                yield return new WaitForSeconds(1);
            }
            else {
                adsCount = 0;
                Constant.SetIntPref("ads_count" + index + "_" + GameManager.CurrentMineIndex, 0);
                if (AdManager.IsReady())
                {
                    textAdsCount.text = "Watch ads";
                    isLoading = true;
                }
                else {
                    textAdsCount.text = "Loading";
                    isLoading = false;
                }
                break;
            }
        }
    }

    /// <summary>
    /// Returns the saved cooldown end, or now plus ADS_TIME_REMAIN when none is saved; a saved end
    /// more than ADS_TIME_REMAIN ahead, as after the clock moves back, is pulled in to that limit.
    /// </summary>
    DateTime GetTimeAds()
    {
        string dataTime = Constant.GetStringPref("ads_time" + index+"_"+GameManager.CurrentMineIndex, string.Empty);
        if (dataTime == string.Empty)
        {
            return DateTime.Now.AddSeconds(ADS_TIME_REMAIN);
        }

        DateTime myDate = Convert.ToDateTime(dataTime);
        if((myDate - DateTime.Now).TotalSeconds > ADS_TIME_REMAIN)
        {
            myDate = DateTime.Now.AddSeconds(ADS_TIME_REMAIN);
        }
        return myDate;
    }
    /// <summary>
    /// Starts a full cooldown from now; called when the last allowed ad is taken.
    /// </summary>
    void SetNewAdsTime()
    {
        DateTime t = DateTime.Now.AddSeconds(ADS_TIME_REMAIN);
        Constant.SetStringPref("ads_time" + index + "_" + GameManager.CurrentMineIndex, t.ToString());
    }
    /// <summary>
    /// A room already past the BARRIER or CLOSE state forces status 3, so the final branch hides
    /// the barrier.
    /// </summary>
    public void Init()
    {
        isInit = true;
        
        gameObject.SetActive(true);
        status = Constant.GetIntPref("barrier_status" + index+"_"+GameManager.CurrentMineIndex, 0);

        
        if (target.State != RoomController.ROOM_STATE.BARRIER &&
            target.State != RoomController.ROOM_STATE.CLOSE)
        {
            SetStatus(3);
        }

        if (status == 0)
        {
            
            processView.SetActive(false);
            unlockView.SetActive(true);
            btOpen.SetActive(false);
            
            coinPrice = DALVEREX_BaseGameDataMethodExtension.GeneratorUnlockBarrierCost(target.index);

            float discount = Constant.GetSkill_CurrentUpgradeValue(Constant.SKILL_TYPE.UPGRADE_DISCOUNT);

            coinPrice = coinPrice * discount;
            
            timeUnlock = Constant.GetRoomUnlockTime(target.index);

            textCoin.text = Constant.ToDoubleString(coinPrice);

            // Hours and leftover minutes, seconds dropped: 5400 s gives h 1, m 30 and the label
            // 1h30m; under 60 s gives an empty label.
            int h = (timeUnlock) / 60 / 60;
            int m = (timeUnlock) / 60 % 60;
            string timeText = string.Empty;
            if (h > 0)
            {
                timeText = timeText + h + "h";
            }

            if (m > 0)
            {
                timeText = timeText + m + "m";
            }
            textTime.text = timeText;
            if (target != null && target.roomUI != null)
            {
                target.roomUI.lockView.SetActive(false);
            }
            OnVangChanged();
        }
        else if(status == 1)
        {
            processView.SetActive(true);
            unlockView.SetActive(false);
            btOpen.SetActive(false);
            
            timeUnlock = Constant.GetRoomUnlockTime(target.index);

            // With no saved end time the timer restarts at its full length.
            string dataTime = Constant.GetStringPref("timeStartBarrier"+index+"_"+GameManager.CurrentMineIndex, string.Empty);
            if (dataTime == string.Empty)
            {
                 timeStart = DateTime.Now.AddSeconds(timeUnlock);
            }
            else{
                timeStart = Convert.ToDateTime(dataTime);    
            }

          
            TimeSpan ts = timeStart - DateTime.Now;
            textProcess.text = string.Format("{0}:{1:D2}:{2:D2}", ts.Hours, ts.Minutes, ts.Seconds);

            if (target != null && target.roomUI != null)
            {
                target.roomUI.lockView.SetActive(false);
            }

            CheckAds();
        }
        else if(status == 2)
        {
            processView.SetActive(false);
            unlockView.SetActive(false);
            btOpen.SetActive(true);
           
        }
        else
        {
            gameObject.SetActive(false);
        }

        // The panel is shown only once the room before the target has a state above 2;
        // OnUnlockRoom updates it later.
        bool active = RoomController.GetRoomState(target.index-1) > 2;
        
        uiView.SetActive(active);
    }
    /// <summary>
    /// Unlocking the room just before the target reveals the panel, an earlier room hides it, later
    /// rooms leave it as is.
    /// </summary>
    void OnUnlockRoom(int roomIndex){
        if (roomIndex == target.index - 1)
        {
            uiView.SetActive(true);
        }
        else if (roomIndex < target.index - 1)
        {
            uiView.SetActive(false);
        }
    }

    /// <summary>
    /// Status 0 is saved before Init so the barrier comes back priced and locked.
    /// </summary>
    public void OnReset()
    {
        SetStatus(0);
        uiView.SetActive(false);
        Init();
    }
    public void OnOpenClick()
    {
        OnDone1();
    }

    /// <summary>
    /// While the timer runs, refreshes countdown, bar, skip labels and gem price each frame; in
    /// every status it also watches for an ad becoming ready.
    /// </summary>
    void Update()
    {
        if(status == 1)
        {
            TimeSpan ts = timeStart - DateTime.Now;
            textProcess.text = string.Format("{0}:{1:D2}:{2:D2}", ts.Hours, ts.Minutes, ts.Seconds);
            // Remaining share of the full time, clamped to 0..1: with timeUnlock 3600 and 900 s
            // left, percent is 0.25 and the bar fills 0.75.
            float percent = Mathf.Clamp((float)ts.TotalSeconds / timeUnlock, 0, 1);
            process.fillAmount = 1 - percent;

            if (ts.TotalSeconds <= 0)
            {
                // OnDone sets status 2, so this branch stops from the next frame.
                OnDone();
            }

            // With under 30 minutes left, an ad's 30-minute cut ends the timer, hence Finish.
            if(ts.TotalMinutes >= 30)
            {
                textAdsSkip.text = txts[0];
            }else
            {
                textAdsSkip.text = txts[1];
            }
            // One gem per whole minute left, at least 1: 45.7 minutes gives 45, 20 seconds gives
            // 1.
            gemValue = Mathf.Max(1, (int)ts.TotalMinutes);
            textGemSkip.text = gemValue.ToString("N0");
        }

        if (!isLoading && AdManager.IsReady())
        {
            textAdsCount.text = "Watch ads";
            isLoading = true;
        }
    }


    /// <summary>
    /// The ad is counted when shown, not when rewarded; reaching the limit saves a new cooldown,
    /// and CheckAds then shows its countdown.
    /// </summary>
    public void OnAdsClick()
    {
        if (AdManager.IsReady() && adsCount < ADS_TIME_MAX)
        {
            AdManager.ShowRewardVideo(OnAdsDone,null,"remove_barrier");
            adsCount++;
            Constant.SetIntPref("ads_count" + index + "_" + GameManager.CurrentMineIndex,adsCount);

            if (adsCount >= ADS_TIME_MAX)
            {
              SetNewAdsTime();
            }
            CheckAds();
        }
    }
    /// <summary>
    /// Moves the end time 30 minutes earlier and saves it; Update sees the change next frame and
    /// finishes the barrier if no time is left.
    /// </summary>
    void OnAdsDone()
    {
        timeStart = timeStart.AddMinutes(-30);
        Constant.SetStringPref("timeStartBarrier"+index+"_"+GameManager.CurrentMineIndex, timeStart.ToString());
        GameManager.instance.ShowMessage("Removing obstacle -30 minutes");
    }

    /// <summary>
    /// Charges the gemValue set by the last Update against TotalTien and finishes the timer at
    /// once.
    /// </summary>
    public void OnGemClick()
    {
        if (gemValue <= VangManager.GetInstance().TotalTien)
        {
            VangManager.GetInstance().TotalTien -= gemValue;
            OnDone();
        }
        else {
            GameManager.instance.ShowMessage("Not enough cash! Please go to shop.");
        }
    }


    /// <summary>
    /// Keeps the field and the saved value in step.
    /// </summary>
    void SetStatus(int stt)
    {
        status = stt;
        Constant.SetIntPref("barrier_status" + index+"_"+GameManager.CurrentMineIndex, stt);
    }

    public static bool GetStatus(int mineIndex, int barrierIndex)
    {
        return Constant.GetIntPref("barrier_status" + barrierIndex + "_" + mineIndex, 0) >= 2;//1 process, 2 done
    }
    /// <summary>
    /// Timer finished: shows the open button and reports the barrier to Mission.
    /// </summary>
    void OnDone()
    {
        SetStatus(2);
        processView.SetActive(false);
        unlockView.SetActive(false);
        btOpen.SetActive(true);
        
        Mission.UnlockBarrier(index);
    }
    /// <summary>
    /// Opened: saves status 3, hides this object, tells the room, spawns a pooled explosion at the
    /// unlock view and reports to Mission again.
    /// </summary>
    void OnDone1()
    {
        SetStatus(3);
        gameObject.SetActive(false);
        if (target != null)
        {
            target.OnRemoveBarrier();
        }
        MyPool.SpawnObj("GamePool","Explosion",unlockView.transform.position,Quaternion.identity);
        Mission.UnlockBarrier(index);
    }

    /// <summary>
    /// When coins suffice, spends them, starts the timer from now and saves its end; otherwise
    /// nothing happens.
    /// </summary>
    public void OnUnlockClick()
    {
        if (coinPrice <= VangManager.GetInstance().GetVang())
        {
            VangManager.GetInstance().SpendVang(coinPrice);
            SetStatus(1);
            processView.SetActive(true);
            unlockView.SetActive(false);


            timeStart = DateTime.Now.AddSeconds(timeUnlock);
            Constant.SetStringPref("timeStartBarrier"+index+"_"+GameManager.CurrentMineIndex, timeStart.ToString());
        }

    }

    /// <summary>
    /// The first call caches the original sprites so they can be restored after being swapped for
    /// gray ones when coins fall short.
    /// </summary>
    void OnVangChanged()
    {
        if (spr == null)
        {
            spr = unlockImg.sprite;
            spr1 = unlockImg1.sprite;
        }

        if (coinPrice <= VangManager.GetInstance().GetVang())
        {
            unlockImg.sprite = spr;
            unlockImg1.sprite = spr1;
        }
        else
        {
            unlockImg.sprite = GameManager.instance.buttonGray[0];
            unlockImg1.sprite = GameManager.instance.buttonGray[1];
        }
    }
    

    /// <summary>
    /// When already initialized and still locked, re-reads the cost and discount and refreshes the
    /// price label and button sprites.
    /// </summary>
    void OnEnable()
    {
        VangManager.OnVangChanged +=OnVangChanged;
        GameManager.OnUnlockRoom += OnUnlockRoom;
        if (isInit && status == 0)
        {
            coinPrice = DALVEREX_BaseGameDataMethodExtension.GeneratorUnlockBarrierCost(target.index);

            float discount = Constant.GetSkill_CurrentUpgradeValue(Constant.SKILL_TYPE.UPGRADE_DISCOUNT);
            coinPrice = coinPrice * discount;
            
            textCoin.text = Constant.ToDoubleString(coinPrice);
            OnVangChanged();
        }
    }
    /// <summary>
    /// OnDestroy repeats this; removing a handler that is not attached has no effect.
    /// </summary>
    void OnDisable()
    {
        VangManager.OnVangChanged -= OnVangChanged;
        GameManager.OnUnlockRoom -= OnUnlockRoom;
    }
    void OnDestroy()
    {
        VangManager.OnVangChanged -= OnVangChanged;
        GameManager.OnUnlockRoom -= OnUnlockRoom;
    }
}
