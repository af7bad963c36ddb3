/*
 * Holds one mission's definition and tracks its progress and claimed flag in saved preferences
 * keyed by mainID, so any instances sharing a mainID share that state. The private currentProcess
 * is a cache. GetCurrentProcess, IsComplete and UpdateProcess refresh it, while GetProcess and
 * GetTextProcess only read it, so one of the former must run first, as Mission.Init does through
 * IsComplete. UpdateProcess freezes progress once complete and logs the completion; Claim sets the
 * flag, logs, and may show an ad.
 */
using System;
using UnityEngine;
using Firebase.Analytics;

[Serializable]
public class MissionData
{
    /// <summary>
    /// Forms the preference keys "mission_process_" and "isClaim_" plus this id.
    /// </summary>
    public int mainID;
    /// <summary>
    /// The target progress. For FIGHT_BOSS it instead holds the 1-based mine number, and completion
    /// needs progress 1.
    /// </summary>
    public double require;//just number
    /// <summary>
    /// The reward amount, read by Mission for display and by OnClaim.
    /// </summary>
    public double number;//just number
    public DALVEREX_BaseGameData.TypeReward rewardType;
    /// <summary>
    /// -1 means any. Otherwise, for most types it is a 1-based mine number, as the
    /// mineTitle[conditionIndex - 1] lookups show; for the others it is a level, room or skill
    /// index.
    /// </summary>
    public int conditionIndex;
    public DALVEREX_BaseGameData.ConditionType conditionType;
    public DALVEREX_BaseGameData.MissionType misionType;
    /// <summary>
    /// A cache of the stored progress that is only updated by the methods that read or write the
    /// preference.
    /// </summary>
    private double currentProcess;//current process

    public MissionData()
    {

    }


    public double GetCurrentProcess()
    {
        string currentProcessString = Constant.GetStringPref("mission_process_" + mainID, "0");
        currentProcess = Convert.ToDouble(currentProcessString);
        return currentProcess;
    }

    public bool IsClaim()
    {
        return Constant.GetBoolPref("isClaim_" + mainID, false);
    }
    /// <summary>
    /// Static form for checking a mission by id without an instance.
    /// </summary>
    public static bool IsClaim(int id)
    {
        return Constant.GetBoolPref("isClaim_" + id, false);
    }

    /// <summary>
    /// Static read of the same stored progress, without touching any instance's cache.
    /// </summary>
    public static double GetProcess(int id)
    {
        string currentProcessString = Constant.GetStringPref("mission_process_" + id, "0");
        return Convert.ToDouble(currentProcessString);
    }

    /// <summary>
    /// Writes directly, without the completion check or analytics log that UpdateProcess applies,
    /// and without updating any instance's cache.
    /// </summary>
    public static void SetProcess(int id, double process)
    {
        Constant.SetStringPref("mission_process_" + id, process.ToString());
    }

    /// <summary>
    /// isForceAdsSubMission above 0 shows an ad after any claim. Otherwise, isForceMission above 0
    /// shows one only for daily missions.
    /// </summary>
    public void Claim()
    {
        // The claim flag is written before logging or ads, so IsClaim already returns true while
        // they run.
        Constant.SetBoolPref("isClaim_" + mainID, true);
        Parameter[] parameters = {
            new Parameter ("id",mainID.ToString()),
            new Parameter ("action", "claim"),
        };
        Constant.LogFirebaseEvent("mission", parameters);
        // Daily claims also record the mission id as a user property.
        if (misionType == DALVEREX_BaseGameData.MissionType.DAILY)
        {
            Constant.LogUserProperty("mission", mainID.ToString());
        }
        // The force-ads config is read again on each claim.
        DALVEREX_ForceAdsConfig forceAdsConfig = DALVEREX_BaseGameDataMethodExtension.GetConfigForceAds();
        if(forceAdsConfig.isForceAdsSubMission>0)
        {
            AdManager.ShowAdUnit("mission");
        }else
        {
            if(forceAdsConfig.isForceMission>0&& misionType == DALVEREX_BaseGameData.MissionType.DAILY)
            {
                AdManager.ShowAdUnit("mission");
            }
        }
    }

    public bool IsComplete()
    {
        // These two types complete at progress 1 whatever require holds; for FIGHT_BOSS, require
        // is a mine number.
        if (conditionType == DALVEREX_BaseGameData.ConditionType.FIGHT_BOSS || conditionType == DALVEREX_BaseGameData.ConditionType.UNLOCK_ROOM)
        {
            return GetCurrentProcess() >= 1;
        }
        else
        {
            return GetCurrentProcess() >= require;
        }
    }

    /// <summary>
    /// Does nothing once the mission is complete, so progress stays frozen. Otherwise the value
    /// replaces stored progress, even if it is lower, and crossing the threshold logs one complete
    /// event. Example: with require 10 and stored 8, UpdateProcess(12) stores 12 and logs; any
    /// later call is ignored.
    /// </summary>
    public void UpdateProcess(double newProcess)
    {
        if (!IsComplete())
        {
            currentProcess = newProcess;
            Constant.SetStringPref("mission_process_" + mainID, currentProcess.ToString());
            if (IsComplete())
            {
                Parameter[] parameters = {
                    new Parameter ("id",mainID.ToString()),
                    new Parameter ("action", "complete"),
                };
                Constant.LogFirebaseEvent("mission", parameters);
            }
        }
    }

    /// <summary>
    /// Returns the ratio of cached progress to require, clamped to 0..1: 3 of 10 gives 0.3, and 15
    /// of 10 gives 1.
    /// </summary>
    public float GetProcess()
    {
        float result = (float)(currentProcess / require);
        result = Mathf.Clamp(result, 0, 1);
        return result;
    }

    public string GetTextProcess()
    {
        string txtProcess = string.Empty;
        switch (conditionType)
        {
            case DALVEREX_BaseGameData.ConditionType.COIN_VELOCITY:
            case DALVEREX_BaseGameData.ConditionType.COLLECT_MINE_COIN:
            case DALVEREX_BaseGameData.ConditionType.COLLECT_HAPPY_COIN:
                txtProcess = Constant.ToDoubleString(currentProcess) + "/" + Constant.ToDoubleString(require);
                break;
            case DALVEREX_BaseGameData.ConditionType.FIGHT_BOSS:
                // Fixed text, since this type shows its normal view only before progress reaches
                // 1.
                txtProcess = "0/1";
                break;
            default:
                // Whole numbers with culture grouping, e.g. "1,234/5,000" under an English
                // culture.
                txtProcess = currentProcess.ToString("N0") + "/" + require.ToString("N0");
                break;
        }
        return txtProcess;
    }
    
    public string GetDescription()
    {
        // Builds English text. conditionIndex -1 gives an "any" wording; otherwise the 1-based
        // index picks a name from Constant.mineTitle.
        string des = string.Empty;
        string val = string.Empty;
        switch (conditionType)
        {
            case DALVEREX_BaseGameData.ConditionType.ACTIVE_BOOST:
                des = string.Format("Active {0}'s prisoners happy mode {1} times", conditionIndex == -1 ? "any cell" : Constant.mineTitle[conditionIndex - 1], require);
                break;
            case DALVEREX_BaseGameData.ConditionType.ACTIVE_BOOST_GUARDIAN:
                if (conditionIndex == -1)
                {
                    val = "any cell";
                }
                else
                {
                    val = Constant.mineTitle[conditionIndex - 1];
                }
                des = string.Format("Active {0}'s prisoners and guardian happy mode {1} times", val, require);
                break;
            case DALVEREX_BaseGameData.ConditionType.BUILD_CITY:
                des = string.Format("Build {0:N0} buildings in world map", require);
                break;
            case DALVEREX_BaseGameData.ConditionType.BUILD_HOUSE:
                if (conditionIndex == -1)
                {
                    val = "any";
                }
                else
                {
                    val = ResetSkillItem.GetSkillName(conditionIndex);
                }
                des = string.Format("Build {0:N0} house to level {1}", val, require);
                break;
            case DALVEREX_BaseGameData.ConditionType.COIN_VELOCITY:
                if (conditionIndex == -1)
                {
                    val = "Total mines";
                }
                else
                {
                    val = Constant.mineTitle[conditionIndex - 1];
                }
                des = string.Format("{0}'s coins productivity reach {1}/s", val, Constant.ToDoubleString(require));
                break;
            case DALVEREX_BaseGameData.ConditionType.COLLECT_HAPPY_COIN:
                if (conditionIndex == -1)
                {
                    val = "any mines";
                }
                else
                {
                    val = Constant.mineTitle[conditionIndex - 1];
                }
                des = string.Format("Collect {1} coins during happy mode in {0}", val, Constant.ToDoubleString(require));
                break;
            case DALVEREX_BaseGameData.ConditionType.COLLECT_MINE_COIN:
                if (conditionIndex == -1)
                {
                    val = "Total mines";
                }
                else
                {
                    val = Constant.mineTitle[conditionIndex - 1];
                }
                des = string.Format("Collect {1} coins in {0}", val, Constant.ToDoubleString(require));
                break;
            case DALVEREX_BaseGameData.ConditionType.EQUIP_GUARDIAN:
                if (conditionIndex == -1)
                {
                    val = "any mines";
                }
                else
                {
                    val = Constant.mineTitle[conditionIndex - 1];
                }
                des = string.Format("Assign {1:N0} guardians to {0}", val, require);
                break;
            case DALVEREX_BaseGameData.ConditionType.FEED_PRISONER:
                if (conditionIndex == -1)
                {
                    val = "any mines";
                }
                else
                {
                    val = Constant.mineTitle[conditionIndex - 1];
                }
                des = string.Format("Feed your prisoners in {0} {1} times", val, require);
                break;
            case DALVEREX_BaseGameData.ConditionType.FIGHT_BOSS:
                // The usual roles are swapped here: require picks the mine and conditionIndex is
                // the boss level.
                if (require == -1)
                {
                    val = "any mines";
                }
                else
                {
                    val = Constant.mineTitle[((int)require) - 1];
                }
                des = string.Format("Win against {0}'s level {1} boss", val, conditionIndex);
                break;
            case DALVEREX_BaseGameData.ConditionType.FIGHT_MONSTER:
                if (conditionIndex == -1)
                {
                    val = "any";
                }
                else
                {
                    val = "level " + conditionIndex;
                }
                des = string.Format("Win against {0} monsters", val);
                break;
            case DALVEREX_BaseGameData.ConditionType.GUARDIAN_LEVEL:
                // Always one guardian, matching ActiveEvent, which tracks only the highest
                // guardian level.
                des = string.Format("Have {0} guardians reach level {1}", 1, require);
                break;
            case DALVEREX_BaseGameData.ConditionType.HELP_GUARDIAN:
                des = string.Format("Win {0} monsters with the guardians support.", require);
                break;
            case DALVEREX_BaseGameData.ConditionType.KILL_MONSTER:
                if (conditionIndex == -1)
                {
                    val = "any mines";
                }
                else
                {
                    val = Constant.mineTitle[conditionIndex - 1];
                }
                des = string.Format("Crush {0} monsters in {1}", require, val);
                break;
            case DALVEREX_BaseGameData.ConditionType.RECRUIT:
                des = string.Format("Recruit {0} guardian", require);
                break;
            case DALVEREX_BaseGameData.ConditionType.RESET_MINE:
                if (conditionIndex == -1)
                {
                    val = "any mines";
                }
                else
                {
                    val = Constant.mineTitle[conditionIndex - 1];
                }
                des = string.Format("Release all prisoners in {0} {1} times", val, require);
                break;
            case DALVEREX_BaseGameData.ConditionType.UNLOCK_BARRIER:
                if (conditionIndex == -1)
                {
                    val = "any mines";
                }
                else
                {
                    val = Constant.mineTitle[conditionIndex - 1];
                }
                des = string.Format("Remove barrier {1} in {0}", val, require);
                break;
            case DALVEREX_BaseGameData.ConditionType.UNLOCK_MINE:
                if (conditionIndex == -1)
                {
                    val = "any mines";
                }
                else
                {
                    val = Constant.mineTitle[conditionIndex - 1];
                }
                des = string.Format("Unlock {0}", val);
                break;
            case DALVEREX_BaseGameData.ConditionType.UNLOCK_ROOM:
                // The mine name comes from ranges of conditionIndex (below MAX_ROOM, below 32, or
                // above), and the cell number wraps with MAX_ROOM, so a conditionIndex equal to
                // MAX_ROOM shows cell 1.
                if (require == -1)
                {
                    val = "any mines";
                }
                else if (conditionIndex < Constant.MAX_ROOM)
                {
                    val = "Gold Mine";
                }
                else if (conditionIndex < 32)
                {
                    val = "Crystal Mine";
                }
                else
                {
                    val = "Emerald Mine";
                }
                des = string.Format("Unlock {0}'s cell {1}", val, conditionIndex % Constant.MAX_ROOM + 1);
                break;
            case DALVEREX_BaseGameData.ConditionType.UPGRADE_ROOM:
                // Always names the first mine and wraps conditionIndex into a cell number.
                des = string.Format("Upgrade {0}'s cell {1} to level {2}", Constant.mineTitle[0], conditionIndex % Constant.MAX_ROOM + 1, require);
                break;
        }
        return des;
    }
}
