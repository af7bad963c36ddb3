using UnityEngine;

/// <summary>
/// Tutorial steps kept in prefs: "tutorial_index" 0-1 upgrade the first cell, 2 unlock the next
/// cells, 3 done; "reset_tut" is set when the unlock steps end; "monster_tut" after the first win.
/// </summary>
public class TutorialView : MonoBehaviour
{
    public GameObject hand1;
    public GameObject handmap;

    public bool isTutMonster
    {
        get { return Constant.GetBoolPref("monster_tut", false); }
        set { Constant.SetBoolPref("monster_tut", value); }
    }

    public bool isTutReset
    {
        get { return Constant.GetBoolPref("reset_tut", false); }
        set { Constant.SetBoolPref("reset_tut", value); }
    }

    public int tutIndex
    {
        get { return Constant.GetIntPref("tutorial_index", 0); }
        set { Constant.SetIntPref("tutorial_index", value); }
    }

    public void StartTutorialUnlock()
    {
        if (tutIndex < 2)
        {
            tutIndex = 2;
        }
        hand1.SetActive(false);
        // The unlock hint of cell 2 (an ArrowCheck2 under its RoomUI) shows until that cell unlocks.
        GameManager.instance.listMine[0].listRoom[1].roomUI.GetComponentInChildren<ArrowCheck2>(true).gameObject.SetActive(true);
    }

    public void ActiveMissionUnlockRoom3()
    {
        if (tutIndex < 2)
        {
            tutIndex = 2;
        }
        GameManager.instance.ShowMessage("Unlock cell 3 to get the boost.");
        FindObjectOfType<PopupMission>().SetDetailMission(DALVEREX_BaseGameData.ConditionType.UNLOCK_ROOM);
    }

    public void SetEndUnlockTut()
    {
        if (isTutReset)
        {
            return;
        }
        isTutReset = true;
        tutIndex = 3;
        if (AdBoostController.instance != null)
        {
            AdBoostController.instance.OnShowBoostFirstTime();
        }
    }
}
