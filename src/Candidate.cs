/*
 * A pooled row for one recruitable guardian. DoUpdate shows the time left until data.startTime, or
 * removes the row once that time has passed. OnHire adds the guardian when a slot is free. Remove
 * tells the popup, clears aCandidate so later calls do nothing, and despawns the row to the UI
 * pool.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Candidate : MonoBehaviour
{
    public ButtonManager managerCard;
    public Text textTime;

    public CandidateData aCandidate;
    PopupCandidates popup;
    DateTime endTime;

    public void Init(CandidateData data, PopupCandidates pPopup)
    {
        aCandidate = data;
        popup = pPopup;
        endTime = Convert.ToDateTime(data.startTime);
        managerCard.Init(data.aManager, false);
        DoUpdate();
    }

    public void DoUpdate()
    {
        if (aCandidate == null)
        {
            return;
        }
        // The cast truncates toward zero, so half a second past the end still gives 0.
        int seconds = (int)(endTime - Constant.GetTimeNow()).TotalSeconds;
        if (seconds < 0)
        {
            Remove();
            return;
        }
        textTime.text = Constant.ToDateTimeString(seconds);
    }

    public void OnHire()
    {
        if (aCandidate == null)
        {
            return;
        }
        if (GameData.GetInstance().listManagerData.listManager.Count >= PopupManager.GetMaxManagerSlot())
        {
            GameManager.instance.ShowMessage("Not enough guardian slots");
            return;
        }
        ManagerData man = aCandidate.aManager;
        GameData.GetInstance().AddaManager(man);
        Mission.RecruitGuardian();
        Remove();
        GameManager.instance.popupManagerDetail.Init(man, -1, true, true);
    }

    void Remove()
    {
        popup.OnRemoveCandidate(this);
        aCandidate = null;
        MyPool.DespawnObj("UI", transform);
    }
}
