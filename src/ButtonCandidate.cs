/*
 * Shows when recruitment candidates are waiting. CandidateData is one candidate, a random manager
 * plus an expiry, saved as JSON in Slot<i> prefs. ButtonCandidate loads the unexpired ones on
 * Start and, while enabled, every 2 seconds adds them to the time since timeNew to show up to
 * three markers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class CandidateData
{
    public ManagerData aManager;
    /// <summary>
    /// Holds the expiry, not the start: creation time plus CANDIDATE_LEAVE_TIME, as text.
    /// </summary>
    public string startTime;
    public static CandidateData NewCandidate()
    {
        CandidateData candidate = new CandidateData();

        // The larger of the saved MaxDay and the current day picks the manager.
        int maxDay = Constant.GetIntPref("MaxDay", 0);
        if (maxDay < GameManager.instance.Day)
        {
            maxDay = GameManager.instance.Day;
        }
        KeyValuePair<ManagerData.TYPE, int> guardian = DALVEREX_BaseGameDataMethodExtension.GuardianApplyRandomGuardian(maxDay);
        candidate.aManager = new ManagerData(guardian.Key, guardian.Value);

        candidate.startTime = Constant.GetTimeNow().AddSeconds(Constant.CANDIDATE_LEAVE_TIME).ToString();
        return candidate;
    }

    public string ToJson()
    {
        return JsonUtility.ToJson(this);
    }

    public static CandidateData FromJson(string data)
    {
        return JsonUtility.FromJson<CandidateData>(data);
    }

    /// <summary>
    /// True once the expiry has passed.
    /// </summary>
    public bool CheckTime()
    {
        DateTime myDate = Convert.ToDateTime(startTime);
        return (myDate - Constant.GetTimeNow()).TotalSeconds<0;
    }
}
public class ButtonCandidate : MonoBehaviour {

    

    public GameObject noti;
    public Transform listRecuirt;

    DateTime timeSpawn;
    int maxSlot = Constant.MAX_RECUIRT;
    List<CandidateData> listData;

    void Start()
    {
        bool isStarted = Constant.GetBoolPref("manager_tut", false);
        if (!isStarted)
        {
            gameObject.SetActive(false);
            return;
        }
        CheckData();
    }
    void OnEnable()
    {
        bool isStarted = Constant.GetBoolPref("manager_tut", false);
        if (isStarted)
        {
            StartCoroutine(Check());
        }
    }

   public void CheckData()
    {
        if (listData == null) listData = new List<CandidateData>();
        else
        {
            listData.Clear();
        }
        Read();
    }
    /// <summary>
    /// Reads MAX_RECUIRT plus any extra slots; empty and expired slots are skipped. Call through
    /// CheckData so the list is cleared first, or entries repeat.
    /// </summary>
    public void Read()
    {
        maxSlot = Constant.MAX_RECUIRT;
        int count = Constant.GetIntPref("recuirt_slot", 0);
        maxSlot += count;
        for (int i = 0; i < maxSlot; i++)
        {
            string data = Constant.GetStringPref("Slot"+i,string.Empty);
            if (!data.Equals(string.Empty))
            {
               CandidateData cData = CandidateData.FromJson(data);
                if (!cData.CheckTime())
                {
                    listData.Add(cData);
                }
            }
        }

        string timeData = Constant.GetStringPref("timeNew",string.Empty);
        if (timeData.Equals(string.Empty))
        {
            timeSpawn = Constant.GetTimeNow();
        }
        else
        {
            timeSpawn = Convert.ToDateTime(timeData);
        }
    }

    /// <summary>
    /// Saves timeNew on first run. time is elapsed CANDIDATE_TIME periods plus stored candidates:
    /// with 1.5 periods and none stored, markers for i 0 and 1 (children 2 and 1) show. The
    /// coroutine restarts itself; deactivation stops it and OnEnable starts it again.
    /// </summary>
    IEnumerator Check()
    {
        if (listData == null) listData = new List<CandidateData>();

        string timeData = Constant.GetStringPref("timeNew", string.Empty);
        if (timeData.Equals(string.Empty))
        {
            timeSpawn = Constant.GetTimeNow();
            Constant.SetStringPref("timeNew",timeSpawn.ToString());
        }
        else
        {
             timeSpawn = Convert.ToDateTime(timeData);
        }
        TimeSpan ts = Constant.GetTimeNow() - timeSpawn;
        float time = (float)ts.TotalSeconds / Constant.CANDIDATE_TIME;
        time += (float)listData.Count;
        noti.SetActive(time > 0);
        listRecuirt.gameObject.SetActive(time > 0);
        for (int i = 0; i < 3; i++)
        {
            listRecuirt.GetChild(2 - i).gameObject.SetActive((i < time));
        }

        yield return new WaitForSeconds(2);
        StartCoroutine(Check());
    }
}
