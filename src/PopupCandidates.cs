/*
 * Runs the recruit popup, which shows candidates saved in numbered Slot prefs. A timer adds one
 * candidate each time the saved spawn time passes while a slot is free, and a rewarded ad pulls
 * that time an hour earlier. listData and listCan hold the same candidates in the same order, and
 * each change to them is followed by Save, which rewrites every slot. The ad count and the ad
 * lockout end time are kept in prefs as well, and CountDown clears the count once the lockout
 * ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupCandidates : MonoBehaviour
{

    /// <summary>
    /// Data of each candidate; listCan holds the matching UI entries at the same index.
    /// </summary>
    List<CandidateData> listData;
    List<Candidate> listCan;
    /// <summary>
    /// Slot capacity: MAX_RECUIRT plus the stored recuirt_slot count, recomputed in Read and
    /// ResetSlot.
    /// </summary>
    int maxSlot;

    public Transform grid;
    public Text textStatus;
    public Text slot;
    /// <summary>
    /// When the next candidate arrives; saved under timeNew each time it changes.
    /// </summary>
    DateTime timeSpawn;

    TimeSpan ts;


    public Text textAds;
    public Image btAdsImg;
    public Image btAdsImg1;
    public Sprite sprAdsNormal;
    public Sprite sprAdsNomal1;
    public Transform tutPoint;
    public Transform newRecruit;
    public GameObject btAds;
    public GameObject btBack;

    public ButtonCandidate btCandidate;
    bool isInit = false;
    int adsCount = 0;
    /// <summary>
    /// These are defaults only; CheckAds replaces both with the RECRUIT_SYSTEM ad settings before
    /// using them.
    /// </summary>
    [SerializeField]
    int ADS_TIME_MAX = 4;
    [SerializeField]
    int ADS_TIME_REMAIN = 3600 * 6;

    String timeFormat = "{0:D2}:{1:D2}:{2:D2}";

    DateTime timeVideo;

    int GetAdsCount()
    {
        return Constant.GetIntPref("ads_count_recuirt", 0);
    }

    /// <summary>
    /// Keeps the field and the pref in step.
    /// </summary>
    void SetAdsCount(int value)
    {
        adsCount = value;
        Constant.SetIntPref("ads_count_recuirt", adsCount);
    }

    public PopupMoreCandidate popupMore;

    /// <summary>
    /// Normal ad to skip 1 hour
    /// Check if time ad is remain
    /// </summary>
    void CheckAds()
    {
        ADS_TIME_MAX = DALVEREX_BaseGameData.TypeADSPosition.RECRUIT_SYSTEM.GetLimitedAdsUse();
        ADS_TIME_REMAIN = DALVEREX_BaseGameData.TypeADSPosition.RECRUIT_SYSTEM.GetTimeReset();

        // Once the ad limit is reached, it loads the lockout end time (or starts one at now plus
        // ADS_TIME_REMAIN), saves it back and counts it down on the button.
        if (adsCount >= ADS_TIME_MAX)
        {
            timeVideo = GetTimeAds();
            Constant.SetStringPref("ads_time_recuirt", timeVideo.ToString());
            StartCoroutine(CountDown());
        }
    }

    /// <summary>
    /// On the first enable OnEnable runs before Start, while adsCount is still 0, so the check that
    /// can see the stored count is the one in Start.
    /// </summary>
    void OnEnable()
    {
        // The countdown stops while the popup is closed, so it starts again when the popup shows.
        CheckAds();
    }

    IEnumerator CountDown()
    {

        while (true)
        {
            TimeSpan ts = timeVideo - DateTime.Now;
            String status = String.Format(timeFormat, ts.Hours, ts.Minutes, ts.Seconds);
            textAds.text = status;

            // Until the lockout ends, the ad button stays gray and shows the remaining hh:mm:ss.
            // At the end the count goes back to 0, so Update offers the ad again.
            if (ts.TotalSeconds > 0)
            {
                btAdsImg.sprite = GameManager.instance.buttonGray[0];
                btAdsImg1.sprite = GameManager.instance.buttonGray[1];
                yield return new WaitForSeconds(1);
            }
            else
            {
                SetAdsCount(0);
                btAdsImg.sprite = sprAdsNormal;
                btAdsImg1.sprite = sprAdsNomal1;
                textAds.text = "Skip Recruit";
                btAds.SetActive(AdManager.IsReady());
                break;
            }
        }

    }

    /// <summary>
    /// Caps the saved lockout end at ADS_TIME_REMAIN seconds from now, and with no saved time the
    /// lockout starts now. For example, with 21600 seconds and a saved time 8 hours away, the
    /// result is 6 hours away.
    /// </summary>
    DateTime GetTimeAds()
    {
        string timeCache = Constant.GetStringPref("ads_time_recuirt", String.Empty);

        if (timeCache == String.Empty)
        {
            return DateTime.Now.AddSeconds(ADS_TIME_REMAIN);
        }
        else
        {
            DateTime td = Convert.ToDateTime(timeCache);
            if ((td - DateTime.Now).TotalSeconds > ADS_TIME_REMAIN)
            {
                td = DateTime.Now.AddSeconds(ADS_TIME_REMAIN);
            }

            return td;
        }
    }

    void SetNewAdsTime()
    {
        DateTime newTime = DateTime.Now.AddSeconds(ADS_TIME_REMAIN);
        Constant.SetStringPref("ads_time_recuirt", newTime.ToString());
    }


    // Use this for initialization
    void Start()
    {
        listData = new List<CandidateData>();
        listCan = new List<Candidate>();
        Read();

        for (int i = 0; i < listData.Count; i++)
        {
            Transform t = MyPool.SpawnObj("UI", "Candidate", grid);
            t.localPosition = Vector3.zero;
            Candidate can = t.GetComponent<Candidate>();
            can.Init(listData[i], this);

            listCan.Add(can);
        }

        slot.text = "Slot: " + listCan.Count + "/" + maxSlot;
        // Keeps the new-recruit entry right after the candidate entries in the grid.
        newRecruit.SetSiblingIndex(listCan.Count);

        adsCount = GetAdsCount();
        CheckAds();
    }

    public void AddCandidateTut()
    {
        if (listCan.Count > 0)
            listCan[0].OnHire();
    }

    public void Read()
    {
        maxSlot = Constant.MAX_RECUIRT;
        maxSlot += Constant.GetIntPref("recuirt_slot", 0);
        // Only slots below the current maxSlot are read. An empty slot is skipped, and so is a
        // candidate whose CheckTime returns true.
        for (int i = 0; i < maxSlot; i++)
        {
            String data = Constant.GetStringPref("Slot" + i, String.Empty);
            if (!data.Equals(String.Empty))
            {
                CandidateData cd = CandidateData.FromJson(data);

                if (!cd.CheckTime())
                    listData.Add(cd);
            }

        }

        string tSpawn = Constant.GetStringPref("timeNew", String.Empty);

        // With no saved time the spawn time is now, so the first Update with a free slot adds a
        // candidate at once. This value is not saved until that happens.
        if (tSpawn.Equals(String.Empty))
        {
            timeSpawn = Constant.GetTimeNow();
        }
        else
        {
            timeSpawn = Convert.ToDateTime(tSpawn);
        }
    }

    void AddNewCandiDate()
    {
        CandidateData cd = CandidateData.NewCandidate();
        listData.Add(cd);

        Transform t = MyPool.SpawnObj("UI", "Candidate", grid);
        t.localPosition = Vector3.zero;
        Candidate can = t.GetComponent<Candidate>();
        can.Init(cd, this);

        listCan.Add(can);

        // The next time counts from the previous spawn time, not from now. If three intervals
        // passed while the popup was away, Update adds one candidate per frame until it catches up
        // or the slots fill.
        timeSpawn = timeSpawn.AddSeconds(Constant.CANDIDATE_TIME);

        Constant.SetStringPref("timeNew", timeSpawn.ToString());

        Save();
        newRecruit.SetAsLastSibling();
    }

    public void ResetSlot()
    {
        maxSlot = Constant.MAX_RECUIRT;
        maxSlot += Constant.GetIntPref("recuirt_slot", 0);
        slot.text = "Slot: " + listCan.Count + "/" + maxSlot;
    }
    public void Save()
    {
        // Writes candidates to Slot0 upward in list order and empties the rest, so a removal
        // shifts later candidates down. With maxSlot 5 and 3 candidates, Slot3 and Slot4 are
        // cleared.
        for (int i = 0; i < maxSlot; i++)
        {
            if (i < listData.Count)
            {
                string data = listData[i].ToJson();
                Constant.SetStringPref("Slot" + i, data);
            }
            else
            {
                Constant.SetStringPref("Slot" + i, string.Empty);
            }
        }
        ResetSlot();
    }

    // Update is called once per frame
    void Update()
    {
        // Runs over a copy, so changes to listCan during DoUpdate don't shift the indices being
        // walked.
        Candidate[] candidates = listCan.ToArray();
        for (var i = 0; i < candidates.Length; i++)
        {
            candidates[i].DoUpdate();
        }
        // The spawn timer and the ad button run only while a slot is free.
        if (listData.Count < maxSlot)
        {
            ts = timeSpawn - Constant.GetTimeNow();

            if (ts.TotalSeconds < 0)
            {
                AddNewCandiDate();
            }
            String status = String.Format(timeFormat, ts.Hours, ts.Minutes, ts.Seconds);
            textStatus.text = status;
            if (AdManager.IsReady())
            {
                // Under the limit the button shows normally. At the limit it stays visible but
                // gray, and its label is left to CountDown.
                if (adsCount < ADS_TIME_MAX)
                {
                    btAds.SetActive(true);
                    // Back moves to x 100 while the ad button shows and to 0 while it is hidden.
                    btBack.transform.localPosition = new Vector3(100, btBack.transform.localPosition.y, 0);

                    btAdsImg.sprite = sprAdsNormal;
                    btAdsImg1.sprite = sprAdsNomal1;
                    textAds.text = "Skip Recruit";

                }
                else
                {
                    btAds.SetActive(true);
                    btAdsImg.sprite = GameManager.instance.buttonGray[0];
                    btAdsImg1.sprite = GameManager.instance.buttonGray[1];
                    btBack.transform.localPosition = new Vector3(100, btBack.transform.localPosition.y, 0);
                }
            }
            else
            {
                btAds.SetActive(false);
                btBack.transform.localPosition = new Vector3(0, btBack.transform.localPosition.y, 0);
            }
        }
        else
        {
            textStatus.text = "Full slots";
            btAds.SetActive(false);
            btBack.transform.localPosition = new Vector3(0, btBack.transform.localPosition.y, 0);
        }

        newRecruit.SetAsLastSibling();
    }

    public void OnWatchAds()
    {
        // Same limit and readiness test that gives the button its normal look in Update.
        if (adsCount < ADS_TIME_MAX && AdManager.IsReady())
        {
            AdManager.ShowRewardVideo(OnAdsDone, null, "skip_recruit");
        }
    }
    void OnAdsDone()
    {
        // Pulls the next spawn an hour earlier and saves it; for example, a candidate due in 90
        // minutes arrives in 30.
        timeSpawn = timeSpawn.AddHours(-1);
        Constant.SetStringPref("timeNew", timeSpawn.ToString());
        GameManager.instance.ShowMessage("Skip 1 hours");
        Constant.LogFirebaseEvent("Ads_SkipRecruit");
        SetAdsCount(adsCount + 1);
        // Reaching the limit starts a fresh lockout of ADS_TIME_REMAIN seconds, which CheckAds
        // then loads and counts down.
        if (adsCount >= ADS_TIME_MAX)
        {
            SetNewAdsTime();
        }
        CheckAds();
    }

    void RejectAll()
    {

        // While the slots were full the timer was not consumed and may lie in the past. Restarting
        // it from now makes the freed slots wait a full CANDIDATE_TIME instead of filling on the
        // next frame.
        if (listData.Count >= maxSlot)
        {
            timeSpawn = Constant.GetTimeNow().AddSeconds(Constant.CANDIDATE_TIME);
            Constant.SetStringPref("timeNew", timeSpawn.ToString());
        }

        for (int i = 0; i < listCan.Count; i++)
        {
            MyPool.DespawnObj("UI", listCan[i].transform);
        }

        listData.Clear();
        listCan.Clear();
        Save();
    }

    public void OnRemoveCandidate(Candidate aCan)
    {
        // Same timer restart as RejectAll, for a single removal.
        if (listData.Count >= maxSlot)
        {
            timeSpawn = Constant.GetTimeNow().AddSeconds(Constant.CANDIDATE_TIME);
            Constant.SetStringPref("timeNew", timeSpawn.ToString());
        }
        // Both lists drop the entry by reference before Save rewrites the slots.
        listData.Remove(aCan.aCandidate);
        listCan.Remove(aCan);
        Save();
    }


    // Events

    public void OnRejectAllClick()
    {
        RejectAll();
    }

    public void OnMoreSlotClick()
    {
        popupMore.Active();
    }

    public void OnActive()
    {
        gameObject.SetActive(true);
        Firebase.Analytics.Parameter[] par = {
        new Firebase.Analytics.Parameter("view", 1),
    };
        Constant.LogFirebaseEvent("recruit", par);


        Firebase.Analytics.Parameter[] par2 = {
        new Firebase.Analytics.Parameter("screen", "mine"),
        new Firebase.Analytics.Parameter("ui", "recruit"),
        new Firebase.Analytics.Parameter("first_seasion", Splash.session < 2 ? 1 : 0),
    };
        Constant.LogFirebaseEvent("seasion_action", par2);

        GameManager.instance.SetPopup(gameObject);
    }

    public void OnBack()
    {
        gameObject.SetActive(false);
        GameManager.instance.RemovePopup(gameObject);
        // Has btCandidate check its data again once the popup closes.
        btCandidate.CheckData();
    }
}
