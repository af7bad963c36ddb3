/*
 * One prison cell, with its lock state, upgrade level, guardian and happiness saved through
 * Constant's prefs under the cell's index. Init reads that saved state, sets up the barrier and
 * spawns the prisoners of a working cell. Unlock, Upgrade and Feed change the state and refresh
 * the RoomUI. Happiness decays every frame, which lowers income and leads to food requests. While
 * the cell is enabled, GameManager's static events keep its guardian and boost state current.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoomController : MonoBehaviour
{
    /// <summary>
    /// The order matters: every state after CLOSE counts as working, so any new state has to keep
    /// that split.
    /// </summary>
    public enum ROOM_STATE
    {
        LOCK,
        BARRIER,
        CLOSE,
        WORK,
        BOOST
    }

    // Every 4th cell of a mine (cells 4, 8, 12) stands behind a barrier; its barriers
    // count 0, 1, 2.
    public const int BARRIER_STEP = 4;
    // A cell that is not happy (below NOT_HAPPY) earns half; each guardian star adds 10%.
    public const double GUARDIAN_STAR_BONUS = 0.1;
    public const float MAX_HAPPY = 100;
    public const float FEED_HAPPY = 25;
    // A cell asks for food below 75 happiness (one open food request at a time) and
    // counts as not happy below 50; a gift is worth a minute of the cell's income.
    public const float REQUEST_HAPPY = 75;
    public const float NOT_HAPPY = 50;
    public const int REQUEST_KINDS = 3;
    public const double GIFT_SECONDS = 60;
    // A working cell holds one prisoner of each kind, pool "GamePool".
    public static readonly string[] PRISONER_PREFABS = { "MinerWorker", "MinerMoving", "MinerExploder" };

    /// <summary>
    /// The cell's global index; Constant.START_ROOM gives the first index of each mine.
    /// </summary>
    public int index;
    public RoomUI roomUI;
    public Barrier barrier;
    public Transform minerView;

    [System.NonSerialized]
    public List<Miner> listMiner = new List<Miner>();
    [System.NonSerialized]
    public ManagerData manager;
    [System.NonSerialized]
    public int requestIndex;

    MineController mine;
    int mineIndex;
    ROOM_STATE state;
    bool isShow;
    /// <summary>
    /// Happiness from 0 to MAX_HAPPY. It is kept in memory while the cell runs and written to
    /// "RoomHappy_" + index on feeding, disabling, pausing and quitting.
    /// </summary>
    float totalHappy = MAX_HAPPY;
    /// <summary>
    /// Set by Init. Until then income is zero, happiness neither decays nor saves, and enabling
    /// does not read the guardian.
    /// </summary>
    bool isInit;

    public ROOM_STATE State
    {
        get
        {
            return state;
        }
    }

    public bool IsShow
    {
        get
        {
            return isShow;
        }

        set
        {
            isShow = value;
            if (roomUI != null)
            {
                roomUI.gameObject.SetActive(value);
            }
        }
    }

    public float TotalHappy
    {
        get
        {
            return totalHappy;
        }
    }

    public static int GetRoomState(int roomIndex)
    {
        if (roomIndex < 0)
        {
            return (int)ROOM_STATE.LOCK;
        }
        if (IsUnlock(roomIndex))
        {
            // A saved BOOST is never read back: an unlocked cell always starts as WORK, and
            // UpdateBoostState raises it to BOOST.
            return (int)ROOM_STATE.WORK;
        }
        int defaultState = IsBarrierRoom(roomIndex) ? (int)ROOM_STATE.BARRIER : (int)ROOM_STATE.LOCK;
        // A cell whose barrier was removed has LOCK saved, which overrides the BARRIER default.
        return Constant.GetIntPref("RoomState" + roomIndex, defaultState);
    }

    public static bool IsUnlock(int roomIndex)
    {
        return roomIndex == 0 || Constant.GetBoolPref("IsUnLock" + roomIndex, false);
    }

    static int GetMineOfRoom(int roomIndex)
    {
        // Scans the mines from the last down to 1 and returns the first whose start index is not
        // above the cell. With mines starting at 0, 20 and 40, cell 25 belongs to mine 1, and
        // anything below the second start belongs to mine 0.
        for (int i = Constant.START_ROOM.Length - 1; i > 0; i--)
        {
            if (roomIndex >= Constant.START_ROOM[i])
            {
                return i;
            }
        }
        return 0;
    }

    static bool IsBarrierRoom(int roomIndex)
    {
        int cell = roomIndex - Constant.START_ROOM[GetMineOfRoom(roomIndex)];
        // Counted from the mine's first cell: offset 8 is a barrier cell, while offset 0 never is.
        return cell > 0 && cell % BARRIER_STEP == 0;
    }

    public void Init(MineController pMine, int roomIndex)
    {
        mine = pMine;
        index = roomIndex;
        mineIndex = GetMineOfRoom(roomIndex);
        state = (ROOM_STATE)GetRoomState(index);
        totalHappy = Constant.GetFloatPref("RoomHappy_" + index, MAX_HAPPY);
        requestIndex = 0;
        isInit = true;

        ReadManager();

        if (barrier != null)
        {
            if (IsBarrierRoom(index))
            {
                // Offsets 4, 8 and 12 give barrier indices 0, 1 and 2.
                barrier.index = (index - Constant.START_ROOM[mineIndex]) / BARRIER_STEP - 1;
                barrier.target = this;
                barrier.Init();
            }
            else
            {
                barrier.gameObject.SetActive(false);
            }
        }

        if (IsWorking())
        {
            UpdateBoostState();
            // firstAppear is false because these prisoners are being restored, not newly unlocked.
            SpawnPrisoners(false);
        }

        if (roomUI != null)
        {
            roomUI.Controller = this;
            roomUI.Refresh();
        }
    }

    // The cell's guardian in the saved list; re-read on enable, as a hidden cell misses the events.
    void ReadManager()
    {
        manager = null;
        List<ManagerData> managers = GameData.GetInstance().listManagerData.listManager;
        for (int i = 0; i < managers.Count; i++)
        {
            // There is no break, so if two saved guardians name this cell, the later one wins.
            if (managers[i].roomIndex == index)
            {
                manager = managers[i];
            }
        }
    }

    public bool IsWorking()
    {
        // True only for WORK and BOOST.
        return state > ROOM_STATE.CLOSE;
    }

    public bool IsLock()
    {
        return !IsWorking();
    }

    public int GetUpgradeTime()
    {
        return Constant.GetIntPref("RoomUpgradeTime_" + index, 1);
    }

    float GetDiscount()
    {
        return Constant.GetSkill_CurrentUpgradeValue(Constant.SKILL_TYPE.UPGRADE_DISCOUNT);
    }

    public double GetUpgradeCost()
    {
        // The cost for the current level, scaled by the value of the UPGRADE_DISCOUNT skill.
        return Constant.GetRoomCurrentUpgradeCost(index, GetUpgradeTime()) * GetDiscount();
    }

    public double GetUnlockCost()
    {
        return DALVEREX_FormulaSystem.EconomyUnlockRoomCost(index) * GetDiscount();
    }

    public double GetIncome()
    {
        if (!isInit || !IsWorking())
        {
            return 0;
        }
        double income = DALVEREX_FormulaSystem.EconomyIncomeValue(index, GetUpgradeTime());
        if (IsRoomNotHappy())
        {
            income *= 0.5;
        }
        if (manager != null)
        {
            // For example, a base of 100 in an unhappy cell gives 50, and a 3-star guardian with
            // an INCOME ability of 1.2 then gives 50 × 1.3 × 1.2 = 78. GameManager's income rate
            // is not applied here.
            income *= (1 + manager.manage * GUARDIAN_STAR_BONUS) * manager.GetAbilityValue(ManagerData.AbilityType.INCOME);
        }
        return income;
    }

    public bool CanUnlock()
    {
        if (state != ROOM_STATE.LOCK)
        {
            return false;
        }
        // Only a LOCK cell qualifies, so a BARRIER cell has to wait for OnRemoveBarrier. Beyond
        // that, the cell must be its mine's first cell or follow a working cell.
        return index == Constant.START_ROOM[mineIndex] || GetRoomState(index - 1) > (int)ROOM_STATE.CLOSE;
    }

    public void Unlock()
    {
        if (!CanUnlock())
        {
            return;
        }
        // SpendVang's result gates the unlock; when it is false, nothing is saved and the state
        // stays LOCK.
        if (!VangManager.GetInstance().SpendVang(GetUnlockCost()))
        {
            GameManager.instance.ShowMessage("Not enough coins!");
            SoundManager.PlaySound("click1");
            return;
        }

        Constant.UnlockCell(index);
        Constant.SetIntPref("RoomState" + index, (int)ROOM_STATE.WORK);
        state = ROOM_STATE.WORK;
        UpdateBoostState();
        SpawnPrisoners(true);
        SoundManager.PlaySound("upgrade");

        // The state is saved before OnUnlockRoom fires, because the next cell's CanUnlock reads
        // this cell's state from prefs rather than from this object.
        if (GameManager.OnUnlockRoom != null)
        {
            GameManager.OnUnlockRoom(index);
        }
        Mission.UnlockRoom(index);

        if (mine != null)
        {
            mine.MoveToRoomIndex(index);
        }
        roomUI.Refresh();
    }

    public void Upgrade()
    {
        if (!IsWorking())
        {
            return;
        }
        if (!VangManager.GetInstance().SpendVang(GetUpgradeCost()))
        {
            GameManager.instance.ShowMessage("Not enough coins!");
            SoundManager.PlaySound("click1");
            return;
        }

        // Levels start at 1, and each upgrade saves one more; GetUpgradeCost and GetIncome both
        // read this saved level.
        int level = GetUpgradeTime() + 1;
        Constant.SetIntPref("RoomUpgradeTime_" + index, level);
        SoundManager.PlaySound("upgrade");
        Mission.UpgradeRoom(index, level);
        roomUI.Refresh();
    }

    public void OnRemoveBarrier()
    {
        // A removed barrier leaves the cell locked but buyable through CanUnlock.
        state = ROOM_STATE.LOCK;
        Constant.SetIntPref("RoomState" + index, (int)ROOM_STATE.LOCK);
        roomUI.Refresh();
    }

    void UpdateBoostState()
    {
        if (IsWorking())
        {
            bool boost = AdBoostController.instance != null && AdBoostController.instance.ActiveEventCount > 0;
            // The boost lasts while AdBoostController has active events; OnUpdateRoomValue re-runs
            // this to drop the cell back to WORK.
            state = boost ? ROOM_STATE.BOOST : ROOM_STATE.WORK;
        }
    }

    void SpawnPrisoners(bool firstAppear)
    {
        // Prisoners are spawned only once: while the list holds them, a later Init or Unlock adds
        // none.
        if (listMiner.Count > 0)
        {
            return;
        }
        Transform parent = minerView != null ? minerView : transform;
        for (int i = 0; i < PRISONER_PREFABS.Length; i++)
        {
            Transform t = MyPool.SpawnObj("GamePool", PRISONER_PREFABS[i], parent);
            Miner miner = t.GetComponent<Miner>();
            miner.firstAppear = firstAppear;
            miner.Init(this);
            miner.Work();
            listMiner.Add(miner);
        }
    }

    public bool CanRequest()
    {
        // Gift requests do not count, so a cell can hold one food request alongside gifts.
        return IsWorking() && totalHappy < REQUEST_HAPPY && CountRequests(false) == 0;
    }

    public void NextRequestIndex()
    {
        // Cycles 0, 1, 2, 0 to pick PrisonerRequest's food name.
        requestIndex = (requestIndex + 1) % REQUEST_KINDS;
    }

    public bool IsRoomNotHappy()
    {
        return totalHappy < NOT_HAPPY;
    }

    int CountRequests(bool isGift)
    {
        int count = 0;
        List<PrisonerRequest> requests = GameManager.instance.listRequest;
        for (int i = 0; i < requests.Count; i++)
        {
            if (requests[i].Room == this && requests[i].IsGift == isGift)
            {
                count++;
            }
        }
        return count;
    }

    public void Feed()
    {
        // For example, at 60 with a HAPPY value of 1.2, feeding gives 90; from 90, it caps at 100.
        totalHappy = Mathf.Min(MAX_HAPPY, totalHappy + FEED_HAPPY * GetHappyValue());
        SaveHappy();
        Mission.FeedPrisoner(mineIndex);
        roomUI.Refresh();
    }

    // The guardian's HAPPY skill makes feeding raise happiness by its rate more.
    float GetHappyValue()
    {
        return manager != null ? manager.GetAbilityValue(ManagerData.AbilityType.HAPPY) : 1f;
    }

    public double GetGiftValue()
    {
        // Sixty seconds of GetIncome, so unhappiness and the guardian count toward it but
        // GameManager's income rate does not.
        return GetIncome() * GIFT_SECONDS;
    }

    public void RoomClick()
    {
        MonsterEvent monsterEvent = GameManager.instance.MonsterEvent;
        if (monsterEvent != null && monsterEvent.roomID == index)
        {
            monsterEvent.OnRoomTap(1);
        }
    }

    void Update()
    {
        if (isInit && IsWorking() && totalHappy > 0)
        {
            // Drops by the mine's ROOM_DEANGRY rate per second and stops at 0; a cell that is not
            // working keeps its value.
            totalHappy = Mathf.Max(0, totalHappy - Constant.ROOM_DEANGRY[mineIndex] * Time.deltaTime);
        }
    }

    void SaveHappy()
    {
        if (isInit)
        {
            Constant.SetFloatPref("RoomHappy_" + index, totalHappy);
        }
    }

    void OnChangeManager(ManagerData data)
    {
        if (data.roomIndex == index)
        {
            // The guardian this one replaces leaves the cell (PopupManagerDetail.Assign saves the
            // list).
            if (manager != null && manager != data)
            {
                manager.roomIndex = -1;
            }
            manager = data;
            Mission.EquipGuardian(mineIndex);
        }
        else if (manager == data)
        {
            // The guardian was moved to another cell, so this cell now has none.
            manager = null;
        }
        if (roomUI != null)
        {
            roomUI.Refresh();
        }
    }

    void OnRemoveManager(int roomIndex)
    {
        if (roomIndex == index)
        {
            manager = null;
            if (roomUI != null)
            {
                roomUI.Refresh();
            }
        }
    }

    void OnUpdateRoomValue()
    {
        UpdateBoostState();
        if (roomUI != null)
        {
            roomUI.Refresh();
        }
    }

    void OnUnlockRoom(int roomIndex)
    {
        if (roomUI != null && roomIndex == index - 1)
        {
            roomUI.Refresh();
        }
    }

    void OnEnable()
    {
        // Static events hold these handlers, so OnDisable has to remove each one, or a disabled or
        // destroyed cell would keep reacting.
        GameManager.OnChangeManager += OnChangeManager;
        GameManager.OnRemoveManager += OnRemoveManager;
        GameManager.OnUpdateRoomValue += OnUpdateRoomValue;
        GameManager.OnUnlockRoom += OnUnlockRoom;
        if (isInit)
        {
            ReadManager();
        }
    }

    void OnDisable()
    {
        GameManager.OnChangeManager -= OnChangeManager;
        GameManager.OnRemoveManager -= OnRemoveManager;
        GameManager.OnUpdateRoomValue -= OnUpdateRoomValue;
        GameManager.OnUnlockRoom -= OnUnlockRoom;
        // Happiness stops decaying while the cell is disabled, and the saved value is where it
        // paused.
        SaveHappy();
    }

    void OnApplicationQuit()
    {
        SaveHappy();
    }

    void OnApplicationPause(bool isPaused)
    {
        if (isPaused)
        {
            SaveHappy();
        }
    }
}
