/*
 * Drives one row of the mission popup for a single MissionData. Init copies the data in, picks
 * icons and reward text, and re-syncs progress from saved game state. While the component is
 * enabled, ActiveEvent is subscribed to GameManager.OnActionTrigger and advances progress whenever
 * a game action is reported. The static helpers are how gameplay reports those actions: each
 * raises the event with a string key and a value, and ActiveEvent matches that key (by Contains)
 * and the value against the mission's condition. On completion the row switches to its complete
 * view and calls controller.OnMissionDone; OnClaim grants the reward and asks the controller to
 * remove the row.
 */
using Firebase.Analytics;
using System;
using UnityEngine;
using UnityEngine.UI;

public class Mission : MonoBehaviour
{
    /// <summary>
    /// Set by Init. ActiveEvent and OnClaim read it without a null check, so Init must run before
    /// any action event or claim reaches this instance.
    /// </summary>
    private MissionData data;
    public MissionData Data
    {
        get
        {
            return this.data;
        }
        set
        {
            this.data = value;
        }
    }
    /// <summary>
    /// Indexed by Init's icon groups 0 to 5, so it needs at least six sprites.
    /// </summary>
    public Sprite[] missionType;
    /// <summary>
    /// Indexed by the int value of TypeReward, so its order must follow that enum.
    /// </summary>
    public Sprite[] rewardType;

    public Image imgProcess;
    public Image imgReward;
    public Image imgType;

    public Text textProcess;
    public Text textReward;
    public Text textName;

    /// <summary>
    /// completeView and normalView are always toggled as a pair, one on and one off.
    /// </summary>
    public GameObject completeView;
    public GameObject normalView;

    /// <summary>
    /// Receives OnMissionDone when an action event completes the mission, and OnRemoveMission after
    /// a claim.
    /// </summary>
    public PopupMission controller;

    public void Init(MissionData pData, PopupMission controller)
    {
        this.controller = controller;
        Data = pData;
        //text name and image type
        switch (data.conditionType)
        {
            // Groups condition types onto six icons. Every type not listed here, such as RECRUIT
            // or the unlock and room types, falls to index 5.
            case DALVEREX_BaseGameData.ConditionType.COIN_VELOCITY:
            case DALVEREX_BaseGameData.ConditionType.COLLECT_MINE_COIN:
            case DALVEREX_BaseGameData.ConditionType.COLLECT_HAPPY_COIN:
                imgType.sprite = missionType[0];
                break;
            case DALVEREX_BaseGameData.ConditionType.ACTIVE_BOOST:
            case DALVEREX_BaseGameData.ConditionType.ACTIVE_BOOST_GUARDIAN:
            case DALVEREX_BaseGameData.ConditionType.FEED_PRISONER:
                imgType.sprite = missionType[1];
                break;
            case DALVEREX_BaseGameData.ConditionType.FIGHT_MONSTER:
            case DALVEREX_BaseGameData.ConditionType.FIGHT_BOSS:
            case DALVEREX_BaseGameData.ConditionType.KILL_MONSTER:
                imgType.sprite = missionType[2];
                break;
            case DALVEREX_BaseGameData.ConditionType.GUARDIAN_LEVEL:
            case DALVEREX_BaseGameData.ConditionType.EQUIP_GUARDIAN:
            case DALVEREX_BaseGameData.ConditionType.HELP_GUARDIAN:
                imgType.sprite = missionType[3];
                break;
            case DALVEREX_BaseGameData.ConditionType.BUILD_CITY:
            case DALVEREX_BaseGameData.ConditionType.BUILD_HOUSE:
                imgType.sprite = missionType[4];
                break;
            default:
                imgType.sprite = missionType[5];
                break;
        }

        imgReward.sprite = rewardType[(int)data.rewardType];
        if (data.rewardType == DALVEREX_BaseGameData.TypeReward.Coin || data.rewardType == DALVEREX_BaseGameData.TypeReward.Medal)
        {
            textReward.text = Constant.ToDoubleString(data.number);
        }
        else
        {
            textReward.text = data.number.ToString();
        }
        textName.text = data.GetDescription();

        // A mission that is already complete skips the progress re-sync.
        if (data.IsComplete())
        {
            completeView.SetActive(true);
            normalView.SetActive(false);
        }
        else
        {
            // Re-syncs progress from the current saved state, so progress made while no row was
            // listening is picked up. Types without a case here keep whatever progress is stored.
            switch (data.conditionType)
            {
                case DALVEREX_BaseGameData.ConditionType.BUILD_CITY:
                    // Counts skill types with at least one upgrade. For example, three built
                    // houses out of SKILL_TYPE.MAX gives progress 3.
                    int builtCount = 0;
                    for (int i = 0; i < (int)Constant.SKILL_TYPE.MAX; i++)
                    {
                        if (Constant.GetSkill_CurrentUpgradeTime((Constant.SKILL_TYPE)i) > 0)
                        {
                            builtCount++;
                        }
                    }
                    data.UpdateProcess(builtCount);
                    break;
                case DALVEREX_BaseGameData.ConditionType.BUILD_HOUSE:
                    // A conditionIndex of -1 means any house. If one has reached require upgrades,
                    // progress is set straight to require, which completes the mission; if none
                    // has, nothing is written.
                    if(data.conditionIndex==-1)
                    {
                        bool found = false;
                        for (int i = 0; i < (int)Constant.SKILL_TYPE.MAX; i++)
                        {
                            if (Constant.GetSkill_CurrentUpgradeTime((Constant.SKILL_TYPE)i) >= data.require)
                            {
                                found = true;
                                break;
                            }
                        }
                        if(found)
                        {
                            data.UpdateProcess(data.require);
                        }
                    }else
                    {
                        // For a specific house, progress becomes that house's current upgrade
                        // count.
                        int result = Constant.GetSkill_CurrentUpgradeTime((Constant.SKILL_TYPE)data.conditionIndex);
                        data.UpdateProcess(result);
                    }
                    break;
                case DALVEREX_BaseGameData.ConditionType.COIN_VELOCITY:
                    // Raises the action event rather than writing progress here. This row's
                    // ActiveEvent, if subscribed, and every other enabled row receive the current
                    // income.
                    CoinVelocity(GameManager.instance.GetCurrentIncome());
                    break;
                case DALVEREX_BaseGameData.ConditionType.EQUIP_GUARDIAN:
                    // Passes the mine index shifted down by one, which is what the EQUIP_GUARDIAN
                    // branch of ActiveEvent compares against conditionIndex - 1.
                    EquipGuardian(data.conditionIndex - 1);
                    break;
                case DALVEREX_BaseGameData.ConditionType.FIGHT_BOSS:
                    // For this type, require holds the 1-based mine number and conditionIndex
                    // holds the boss level. With require 2 and conditionIndex 3, the pref
                    // "EventDay1" (default 1) must be 3 or more for progress 1.
                    int currentBoss = Constant.GetIntPref("EventDay" + ((int)data.require - 1) , 1);
                    if (currentBoss >= data.conditionIndex)
                    {
                        data.UpdateProcess(1);
                    }
                    break;
                case DALVEREX_BaseGameData.ConditionType.GUARDIAN_LEVEL:
                    // Raises the event so that ActiveEvent recomputes the highest guardian level.
                    GuardianLevelUp();
                    break;
                case DALVEREX_BaseGameData.ConditionType.UNLOCK_BARRIER:
                    // Barrier.GetStatus is asked with 0 and conditionIndex - 1; true sets progress
                    // to 1.
                    bool active = Barrier.GetStatus(0, data.conditionIndex - 1);
                    if (active)
                    {
                        data.UpdateProcess(1);
                    }
                    break;
                case DALVEREX_BaseGameData.ConditionType.UNLOCK_MINE:
                    // The saved unlock flag uses conditionIndex - 1 as its suffix.
                    active = Constant.GetBoolPref("mine_unlock" + (data.conditionIndex - 1), false);
                    if (active)
                    {
                        data.UpdateProcess(1);
                    }
                    break;
                case DALVEREX_BaseGameData.ConditionType.UPGRADE_ROOM:
                    // Progress mirrors the room's saved upgrade count, which defaults to 1 when it
                    // was never stored.
                    int level = Constant.GetIntPref("RoomUpgradeTime_" + data.conditionIndex, 1);
                    data.UpdateProcess(level);
                    break;
                case DALVEREX_BaseGameData.ConditionType.UNLOCK_ROOM:
                    // The room index is used as is here, without the -1 shift applied to mines.
                    active = RoomController.IsUnlock(data.conditionIndex);
                    if (active)
                    {
                        data.UpdateProcess(1);
                    }
                    break;
            }
            // Shows the in-progress view; the check below may flip it back.
            completeView.SetActive(false);
            normalView.SetActive(true);
            //process
            textProcess.text = data.GetTextProcess();
            imgProcess.fillAmount = data.GetProcess();
        }
        // Checked again because the re-sync above may have just completed the mission. An event
        // raised during the re-sync may also have run ActiveEvent, whose view change was then
        // overwritten by the normal view set above. Unlike ActiveEvent, this path does not call
        // controller.OnMissionDone.
        if (data.IsComplete())
        {
            completeView.SetActive(true);
            normalView.SetActive(false);
        }
    }

    /// <summary>
    /// ACTIVE_BOOST missions match "ACTIVE_BOOST_" plus their conditionIndex, so the mine id is
    /// shifted up by one here.
    /// </summary>
    public static void ActiveBoost(int mineID)
    {
        string key = "ACTIVE_BOOST_" + (mineID + 1);
        // Every helper checks for subscribers first, because invoking a null delegate throws.
        if (GameManager.OnActionTrigger != null)
        {
            GameManager.OnActionTrigger(key, 1);
        }
    }

    public static void ActiveBoostGuardian(int mineID)
    {
        // This key shares the "ACTIVE_BOOST_" prefix, which is why the plain boost branch in
        // ActiveEvent excludes it.
        string key = "ACTIVE_BOOST_GUARDIAN_" + (mineID + 1);
        if (GameManager.OnActionTrigger != null)
        {
            GameManager.OnActionTrigger(key, 1);
        }
    }
    
    public static void BuildHouse(Constant.SKILL_TYPE houseID)
    {
        // The key carries the enum name, matching BUILD_HOUSE missions that append
        // (SKILL_TYPE)conditionIndex. The value is the house's current upgrade count, which that
        // branch stores as progress.
        string key = "BUILD_" + houseID.ToString();
        int currentlevel = Constant.GetSkill_CurrentUpgradeTime(houseID);
        if (GameManager.OnActionTrigger != null)
        {
            GameManager.OnActionTrigger(key, currentlevel);
        }
    }

    public static void CoinVelocity(double coinVelocity)
    {
        if (GameManager.OnActionTrigger != null)
        {
            // The income is stored as progress, replacing the old value rather than adding to it.
            GameManager.OnActionTrigger("COIN_VELOCITY", coinVelocity);
        }
    }

    public static void HappyCoin(double coin)
    {
        if (GameManager.OnActionTrigger != null)
        {
            // Uses the mine index unshifted, while COLLECT_MINE_COIN adds 1. Each ActiveEvent
            // branch applies the matching offset (conditionIndex - 1 here, conditionIndex there),
            // and both add the value to progress.
            GameManager.OnActionTrigger("COLLECT_HAPPY_COIN_" + GameManager.CurrentMineIndex, coin);
        }
    }

    public static void MineCoin(double coin)
    {
        if (GameManager.OnActionTrigger != null)
        {
            GameManager.OnActionTrigger("COLLECT_MINE_COIN_" + (GameManager.CurrentMineIndex + 1), coin);
        }
    }

    public static void EquipGuardian(int mineID)
    {
        if (GameManager.OnActionTrigger != null)
        {
            // The key is fixed; the mine is carried as the value.
            GameManager.OnActionTrigger("EQUIP_GUARDIAN", mineID);
        }
    }

    public static void FeedPrisoner(int mineID)
    {
        if (GameManager.OnActionTrigger != null)
        {
            // Sent shifted up by one and compared with conditionIndex directly.
            GameManager.OnActionTrigger("FEED_PRISONER", (mineID + 1));
        }
    }
    
    public static void FightBoss(int mineID, int bossLevel)
    {
        // With mineID 1 the key is "FIGHT_BOSS_lv2", which matches missions whose require is 2;
        // bossLevel must be at least conditionIndex.
        string key = "FIGHT_BOSS_lv" + (mineID + 1);
        if (GameManager.OnActionTrigger != null)
        {
            GameManager.OnActionTrigger(key, bossLevel);
        }
    }

    public static void FightMonster(int level)
    {
        string key = "FIGHT_MONSTER";
        if (GameManager.OnActionTrigger != null)
        {
            // Any level at or above conditionIndex completes FIGHT_MONSTER. With conditionIndex
            // -1, every fight counts.
            GameManager.OnActionTrigger(key, level);
        }
    }

    public static void GuardianLevelUp()
    {
        string key = "GUARDIAN_LEVEL";
        if (GameManager.OnActionTrigger != null)
        {
            // ActiveEvent ignores this value and recomputes the highest level from the guardian
            // list.
            GameManager.OnActionTrigger(key, 1);
        }
    }

    public static void HelpGuardian()
    {
        string key = "HELP_GUARDIAN";
        if (GameManager.OnActionTrigger != null)
        {
            GameManager.OnActionTrigger(key, 1);
        }
    }

    public static void KillMonster(int mineID)
    {
        // There is no separator before the shifted mine number, matching "KILL_MONSTER" plus
        // conditionIndex in ActiveEvent.
        string key = "KILL_MONSTER" + (mineID + 1);
        if (GameManager.OnActionTrigger != null)
        {
            GameManager.OnActionTrigger(key, 1);
        }
    }

    public static void RecruitGuardian()
    {
        string key = "RECRUIT";
        if (GameManager.OnActionTrigger != null)
        {
            GameManager.OnActionTrigger(key, 1);
        }
    }

    public static void ResetMine(int mineID)
    {
        string key = "RESET_MINE" + (mineID + 1);
        if (GameManager.OnActionTrigger != null)
        {
            // Each reset adds the value 1 to progress.
            GameManager.OnActionTrigger(key, 1);
        }
    }

    public static void UnlockBarrier(int barrierID)
    {
        // The id is appended as given. UNLOCK_BARRIER missions append conditionIndex - 1, so their
        // conditionIndex is one higher than this id.
        string key = "UNLOCK_BARRIER" + barrierID;
        if (GameManager.OnActionTrigger != null)
        {
            GameManager.OnActionTrigger(key, 1);
        }
    }

    public static void UnlockMine(int mineID)
    {
        string key = "UNLOCK_MINE";
        if (GameManager.OnActionTrigger != null)
        {
            // The mine id is the value and is compared with conditionIndex - 1.
            GameManager.OnActionTrigger(key, mineID);
        }
    }

    public static void UnlockRoom(int roomID)
    {
        string key = "UNLOCK_ROOM";
        if (GameManager.OnActionTrigger != null)
        {
            // The room id is the value and is compared with conditionIndex unchanged.
            GameManager.OnActionTrigger(key, roomID);
        }
    }

    public static void UpgradeRoom(int roomID, int currentLevel)
    {
        string key = "UPGRADE_ROOM" + roomID;
        if (GameManager.OnActionTrigger != null)
        {
            // The level replaces progress, so for a mission with require 5, an upgrade reported at
            // level 5 completes it.
            GameManager.OnActionTrigger(key, currentLevel);
        }
    }

    /// <summary>
    /// Handles every action event while this row is enabled. Each branch builds the key for the
    /// mission's own condition, where conditionIndex -1 leaves the bare prefix so any mine matches.
    /// It then updates progress in one of four ways: add 1, add the event value, replace with the
    /// value, or recount from game state. Example: a KILL_MONSTER mission with conditionIndex 2
    /// builds "KILL_MONSTER2", so KillMonster(1) adds 1.
    /// </summary>
    private void ActiveEvent(string eventKey, double value)
    {
        // Finished or claimed missions ignore events, so their stored progress no longer changes.
        if(data.IsComplete() || data.IsClaim())
        {
            return;
        }
        string key = string.Empty;
        switch (data.conditionType)
        {
            case DALVEREX_BaseGameData.ConditionType.ACTIVE_BOOST:
                key = "ACTIVE_BOOST_";
                if (data.conditionIndex != -1)
                {
                    key += data.conditionIndex.ToString();
                }
                // The guardian boost key starts with the same prefix, so it is left out.
                if (eventKey.Contains(key) && !eventKey.Contains("ACTIVE_BOOST_GUARDIAN"))
                {
                    data.UpdateProcess(data.GetCurrentProcess() + 1);
                }
                break;
            case DALVEREX_BaseGameData.ConditionType.ACTIVE_BOOST_GUARDIAN:
                key = "ACTIVE_BOOST_GUARDIAN_";
                if (data.conditionIndex != -1)
                {
                    key += data.conditionIndex.ToString();
                }
                if (eventKey.Contains(key))
                {
                    data.UpdateProcess(data.GetCurrentProcess() + 1);
                }
                break;
            case DALVEREX_BaseGameData.ConditionType.BUILD_CITY:
                key = "BUILD_";
                if (data.conditionIndex != -1)
                {
                    key += data.conditionIndex.ToString();
                }
                if (eventKey.Contains(key))
                {
                    // Recounts built skill types from saved state, the same way Init does; the
                    // event value is not used.
                    int result = 0;
                    for (int i = 0; i < (int)Constant.SKILL_TYPE.MAX; i++)
                    {
                        if (Constant.GetSkill_CurrentUpgradeTime((Constant.SKILL_TYPE)i) > 0)
                        {
                            result++;
                        }
                    }
                    data.UpdateProcess(result);
                }
                break;
            case DALVEREX_BaseGameData.ConditionType.BUILD_HOUSE:
                key = "BUILD_";
                if (data.conditionIndex != -1)
                {
                    // Concatenation turns the enum cast into its name, matching the key built by
                    // BuildHouse.
                    key += (Constant.SKILL_TYPE)data.conditionIndex;
                }
                if (eventKey.Contains(key))
                {
                    data.UpdateProcess(value);
                }
                break;
            case DALVEREX_BaseGameData.ConditionType.COIN_VELOCITY:
                key = "COIN_VELOCITY";
                if (eventKey.Contains(key))
                {
                    data.UpdateProcess(value);
                }
                break;
            case DALVEREX_BaseGameData.ConditionType.COLLECT_HAPPY_COIN:
                key = "COLLECT_HAPPY_COIN_";
                if (data.conditionIndex != -1)
                {
                    key += (data.conditionIndex - 1);
                }
                if (eventKey.Contains(key))
                {
                    // Accumulates coins across events.
                    double currentProcess = data.GetCurrentProcess();
                    currentProcess += value;
                    data.UpdateProcess(currentProcess);
                }
                break;
            case DALVEREX_BaseGameData.ConditionType.COLLECT_MINE_COIN:
                key = "COLLECT_MINE_COIN_";
                if (data.conditionIndex != -1)
                {
                    key += (data.conditionIndex);
                }
                if (eventKey.Contains(key))
                {
                    double currentProcess = data.GetCurrentProcess();
                    currentProcess += value;
                    data.UpdateProcess(currentProcess);
                }
                break;
            case DALVEREX_BaseGameData.ConditionType.EQUIP_GUARDIAN:
                key = "EQUIP_GUARDIAN";
                // Matches on the value alone, then recounts how many guardians report this mine as
                // their current one. The recount replaces progress.
                if (value == data.conditionIndex - 1)
                {
                    int result = 0;
                    for (int i = 0; i < GameData.GetInstance().listManagerData.listManager.Count; i++)
                    {
                        ManagerData manager = GameData.GetInstance().listManagerData.listManager[i];
                        if (manager.CurrentMine() == value)
                        {
                            result++;
                        }
                    }
                    data.UpdateProcess(result);
                }
                break;
            case DALVEREX_BaseGameData.ConditionType.FEED_PRISONER:
                key = "FEED_PRISONER";
                // Matches the key and the 1-based mine value.
                if (eventKey.Contains(key) && value == data.conditionIndex)
                {
                    data.UpdateProcess(data.GetCurrentProcess() + 1);
                }
                break;
            case DALVEREX_BaseGameData.ConditionType.FIGHT_BOSS:
                // Built from require, which is the 1-based mine number for this type. With require
                // 2 and conditionIndex 3, FightBoss(1, 4) matches and sets progress to 1.
                key = "FIGHT_BOSS_lv" + (int)data.require;
                if (eventKey.Contains(key) && data.conditionIndex <= value)
                {
                    data.UpdateProcess(1);
                }
                break;
            case DALVEREX_BaseGameData.ConditionType.FIGHT_MONSTER:
                key = "FIGHT_MONSTER";
                if (eventKey.Contains(key) && data.conditionIndex <= value)
                {
                    data.UpdateProcess(1);
                }
                break;
            case DALVEREX_BaseGameData.ConditionType.GUARDIAN_LEVEL:
                key = "GUARDIAN_LEVEL";
                if (eventKey.Contains(key))
                {
                    // Progress is the highest level of any guardian; with an empty list it stays
                    // 0.
                    int result = 0;
                    for (int i = 0; i < GameData.GetInstance().listManagerData.listManager.Count; i++)
                    {
                        ManagerData manager = GameData.GetInstance().listManagerData.listManager[i];
                        if (manager.level > result)
                        {
                            result = manager.level;
                        }
                    }
                    data.UpdateProcess(result);
                }
                break;
            case DALVEREX_BaseGameData.ConditionType.HELP_GUARDIAN:
                key = "HELP_GUARDIAN";
                if (eventKey.Contains(key))
                {
                    // Adds the reported value, which is 1 per call from HelpGuardian.
                    data.UpdateProcess(data.GetCurrentProcess() + value);
                }
                break;
            case DALVEREX_BaseGameData.ConditionType.KILL_MONSTER:
                key = "KILL_MONSTER";
                if (data.conditionIndex != -1)
                {
                    key += data.conditionIndex.ToString();
                }
                if (eventKey.Contains(key))
                {
                    data.UpdateProcess(data.GetCurrentProcess() + 1);
                }
                break;
            case DALVEREX_BaseGameData.ConditionType.RECRUIT:
                key = "RECRUIT";
                if (eventKey.Contains(key))
                {
                    data.UpdateProcess(data.GetCurrentProcess() + 1);
                }
                break;
            case DALVEREX_BaseGameData.ConditionType.RESET_MINE:
                key = "RESET_MINE";
                if (data.conditionIndex != -1)
                {
                    key += data.conditionIndex.ToString();
                }
                if (eventKey.Contains(key))
                {
                    data.UpdateProcess(data.GetCurrentProcess() + value);
                }
                break;
            case DALVEREX_BaseGameData.ConditionType.UNLOCK_BARRIER:
                key = "UNLOCK_BARRIER";
                if (data.conditionIndex != -1)
                {
                    // conditionIndex is shifted down to match the unshifted id that UnlockBarrier
                    // appends.
                    key += (data.conditionIndex - 1);
                }
                if (eventKey.Contains(key))
                {
                    data.UpdateProcess(data.GetCurrentProcess() + 1);
                }
                break;
            case DALVEREX_BaseGameData.ConditionType.UNLOCK_MINE:
                key = "UNLOCK_MINE";
                if (eventKey.Contains(key) && value == data.conditionIndex - 1)
                {
                    data.UpdateProcess(data.GetCurrentProcess() + 1);
                }
                break;
            case DALVEREX_BaseGameData.ConditionType.UNLOCK_ROOM:
                key = "UNLOCK_ROOM";
                if (eventKey.Contains(key) && value == data.conditionIndex)
                {
                    data.UpdateProcess(data.GetCurrentProcess() + 1);
                }
                break;
            case DALVEREX_BaseGameData.ConditionType.UPGRADE_ROOM:
                key = "UPGRADE_ROOM";
                if (data.conditionIndex != -1)
                {
                    key += data.conditionIndex.ToString();
                }
                if (eventKey.Contains(key))
                {
                    // Replaces progress with the reported level.
                    data.UpdateProcess(value);
                }
                break;
        }
        // Finished missions return at the top, so this branch follows the update that just
        // completed the mission, and it is where the controller is told.
        if (data.IsComplete())
        {
            completeView.SetActive(true);
            normalView.SetActive(false);
            controller.OnMissionDone(this);
        }
        else
        {
            // IsComplete just refreshed the cached progress that the text and fill below read.
            completeView.SetActive(false);
            normalView.SetActive(true);
            //process
            textProcess.text = data.GetTextProcess();
            imgProcess.fillAmount = data.GetProcess();
        }
    }

    /// <summary>
    /// Persists the claim first, which also logs it and may show an ad. It then plays a sound,
    /// grants the reward by type, and finally asks the controller to remove this row.
    /// </summary>
    public void OnClaim()
    {
        data.Claim();
        SoundManager.PlaySound("upgrade");
        switch (data.rewardType)
        {
            case DALVEREX_BaseGameData.TypeReward.Box:
                // The Box reward opens the chest popup with 500 times the current income and a
                // list pairing RARE with 2.
                System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<ManagerData.TYPE, int>> bonusRateManager = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<ManagerData.TYPE, int>>();
                bonusRateManager.Add(new System.Collections.Generic.KeyValuePair<ManagerData.TYPE, int>(ManagerData.TYPE.RARE, 2));

                GameManager.instance.popupChestOpen.InitDayReward(GameManager.instance.GetCurrentIncome() * 500, 5, bonusRateManager, 0);
                break;
            case DALVEREX_BaseGameData.TypeReward.Coin:
                // The coin reward is split over five pooled effects that fly to the coin icon,
                // each given number / 5. For example, 1000 coins become five effects of 200.
                for (int i = 0; i < 5; i++)
                {
                    Transform effect = MyPool.SpawnObj("UI", "CoinEffectCollect", GameManager.instance.textView);
                    effect.transform.position = transform.position;
                    effect.GetComponent<CoinEffectCollect>().Init(GameManager.instance.coinIcon.transform.position, data.number / 5);
                }
                break;
            case DALVEREX_BaseGameData.TypeReward.Epic_guardian_4_star:
                // Guardian rewards create a guardian of the given type and star count, add it to
                // GameData, and show it in the detail popup. The other guardian cases repeat this
                // pattern.
                ManagerData manager = new ManagerData(ManagerData.TYPE.EPIC, CardSetting.GenerateData(ManagerData.TYPE.EPIC, 4));
                GameData.GetInstance().AddaManager(manager);
                GameManager.instance.popupManagerDetail.Init(manager, -1, true, true);
                break;
            case DALVEREX_BaseGameData.TypeReward.Epic_guardian_5_star:
                manager = new ManagerData(ManagerData.TYPE.EPIC, CardSetting.GenerateData(ManagerData.TYPE.EPIC, 5));
                GameData.GetInstance().AddaManager(manager);
                GameManager.instance.popupManagerDetail.Init(manager, -1, true, true);
                break;
            case DALVEREX_BaseGameData.TypeReward.Gem:
                // Gems are truncated to an int and sent in effects of 5, plus one effect for the
                // remainder: 12 gives effects of 5, 5 and 2.
                int cash = (int)data.number;
                while (cash >= 5)
                {
                    cash -= 5;
                    Transform effect = MyPool.SpawnObj("UI", "CashEffectCollect", GameManager.instance.textView);
                    effect.transform.position = transform.position;
                    effect.GetComponent<TienEffectCollect>().Init(GameManager.instance.cashIcon.transform.position, 5);
                }
                if (cash > 0)
                {
                    Transform effect = MyPool.SpawnObj("UI", "CashEffectCollect", GameManager.instance.textView);
                    effect.transform.position = transform.position;
                    effect.GetComponent<TienEffectCollect>().Init(GameManager.instance.cashIcon.transform.position, cash);
                }
                GameManager.instance.ShowMessage("Your cash +" + data.number);
                break;
            case DALVEREX_BaseGameData.TypeReward.Medal:
                int medal = (int)data.number;
                GameManager.instance.ShowMessage("Your medals +" + data.number);
                // Medals are added straight to the total, with no effect animation.
                VangManager.GetInstance().TotalHuyChuong += medal;
                break;
            case DALVEREX_BaseGameData.TypeReward.Rate_guardian_2_star:
                manager = new ManagerData(ManagerData.TYPE.RARE, CardSetting.GenerateData(ManagerData.TYPE.RARE, 2));
                GameData.GetInstance().AddaManager(manager);
                GameManager.instance.popupManagerDetail.Init(manager, -1, true, true);
                break;
            case DALVEREX_BaseGameData.TypeReward.Rate_guardian_3_star:
                manager = new ManagerData(ManagerData.TYPE.RARE, CardSetting.GenerateData(ManagerData.TYPE.RARE, 3));
                GameData.GetInstance().AddaManager(manager);
                GameManager.instance.popupManagerDetail.Init(manager, -1, true, true);
                break;
            case DALVEREX_BaseGameData.TypeReward.Rate_guardian_4_star:
                manager = new ManagerData(ManagerData.TYPE.RARE, CardSetting.GenerateData(ManagerData.TYPE.RARE, 4));
                GameData.GetInstance().AddaManager(manager);
                GameManager.instance.popupManagerDetail.Init(manager, -1, true, true);
                break;
            case DALVEREX_BaseGameData.TypeReward.Slot:
                int slot = (int)data.number;
                // Slot rewards add to the saved "bonus_slot" count.
                int bonusSlot = Constant.GetIntPref("bonus_slot", 0);
                Constant.SetIntPref("bonus_slot", bonusSlot + slot);
                break;
        }
        // Runs after the reward, whose effects were spawned at this row's position.
        controller.OnRemoveMission(this);
    }

    void OnEnable()
    {
        // Subscribing here means the row only hears actions while enabled. Init re-syncs from
        // saved state to cover any gap.
        GameManager.OnActionTrigger += ActiveEvent;
    }

    void OnDisable()
    {
        GameManager.OnActionTrigger -= ActiveEvent;
    }

    /// <summary>
    /// Also unsubscribes here. Removing a handler that is not attached has no effect on a C#
    /// delegate, so a second removal after OnDisable changes nothing.
    /// </summary>
    void OnDestroy()
    {
        GameManager.OnActionTrigger -= ActiveEvent;
    }

    void Start()
    {

    }

    void Update()
    {

    }

}
