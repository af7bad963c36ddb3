using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's design data: the mission enums and the mission table. Mission ids are group * 100 for
/// the group's main mission and group * 100 + 1..6 for its steps.
/// </summary>
[Serializable]
public class DALVEREX_BaseGameData
{
    /// <summary>
    /// Same order as Constant's *_des strings.
    /// </summary>
    public enum ConditionType
    {
        UPGRADE_ROOM,
        UNLOCK_ROOM,
        UNLOCK_MINE,
        RESET_MINE,
        ACTIVE_BOOST,
        ACTIVE_BOOST_GUARDIAN,
        GUARDIAN_LEVEL,
        RECRUIT,
        FEED_PRISONER,
        UNLOCK_BARRIER,
        BUILD_HOUSE,
        BUILD_CITY,
        EQUIP_GUARDIAN,
        COLLECT_HAPPY_COIN,
        COLLECT_MINE_COIN,
        COIN_VELOCITY,
        KILL_MONSTER,
        FIGHT_BOSS,
        FIGHT_MONSTER,
        HELP_GUARDIAN
    }

    /// <summary>
    /// The value indexes the reward sprite arrays of Mission and PopupMission.
    /// </summary>
    public enum TypeReward
    {
        Box,
        Coin,
        Epic_guardian_4_star,
        Epic_guardian_5_star,
        Gem,
        Medal,
        Rate_guardian_2_star,
        Rate_guardian_3_star,
        Rate_guardian_4_star,
        Slot
    }

    public enum MissionType
    {
        DAILY,
        MAIN_GROUP_6_STEPS,
        MAIN_SUB_STORY
    }

    public enum TypeADSPosition
    {
        RECRUIT_SYSTEM,
        TRY_DOG,
        UNLOCK_BARRIER
    }

    public const int STEPS_PER_GROUP = 6;

    /// <summary>
    /// conditionIndex and require follow MissionData: rooms by index, mines 1-based, FIGHT_BOSS with
    /// the mine in require and the day in conditionIndex, FIGHT_MONSTER with the day in
    /// conditionIndex. Only conditions the game raises or Mission.Init reads are used. A main
    /// mission counts its claimed steps (PopupMission.OnRemoveMission), so its require is the step
    /// count; its condition type only picks the progress text. Mission 106 (unlock cell 3, the
    /// tutorial's goal) unlocks the bottom tabs when it completes as the detail mission
    /// (PopupMission.OnMissionDone).
    /// </summary>
    public static readonly DALVEREX_MissionData[] MissionTable = new DALVEREX_MissionData[]
    {
        Main(100, 1, TypeReward.Box, 1),
        Step(101, 1, ConditionType.UPGRADE_ROOM, 0, 10, TypeReward.Coin, 200),
        Step(102, 1, ConditionType.FEED_PRISONER, 1, 3, TypeReward.Gem, 5),
        Step(103, 1, ConditionType.UPGRADE_ROOM, 0, 25, TypeReward.Coin, 1000),
        Step(104, 1, ConditionType.KILL_MONSTER, 1, 1, TypeReward.Gem, 10),
        Step(105, 1, ConditionType.UPGRADE_ROOM, 1, 10, TypeReward.Coin, 2000),
        Step(106, 1, ConditionType.UNLOCK_ROOM, 2, 1, TypeReward.Gem, 10),

        Main(200, 2, TypeReward.Rate_guardian_3_star, 1),
        Step(201, 2, ConditionType.UPGRADE_ROOM, 1, 25, TypeReward.Coin, 2000),
        Step(202, 2, ConditionType.RECRUIT, -1, 1, TypeReward.Gem, 10),
        Step(203, 2, ConditionType.FEED_PRISONER, 1, 10, TypeReward.Coin, 5000),
        Step(204, 2, ConditionType.FIGHT_MONSTER, 3, 1, TypeReward.Gem, 10),
        Step(205, 2, ConditionType.HELP_GUARDIAN, -1, 2, TypeReward.Medal, 5),
        Step(206, 2, ConditionType.UNLOCK_ROOM, 3, 1, TypeReward.Gem, 15),

        Main(300, 3, TypeReward.Slot, 1),
        Step(301, 3, ConditionType.UPGRADE_ROOM, 2, 25, TypeReward.Coin, 20000),
        Step(302, 3, ConditionType.KILL_MONSTER, -1, 5, TypeReward.Gem, 15),
        Step(303, 3, ConditionType.FIGHT_BOSS, 5, 1, TypeReward.Gem, 20),
        Step(304, 3, ConditionType.FEED_PRISONER, 1, 25, TypeReward.Coin, 50000),
        Step(305, 3, ConditionType.RECRUIT, -1, 3, TypeReward.Medal, 10),
        Step(306, 3, ConditionType.UNLOCK_ROOM, 4, 1, TypeReward.Gem, 20),

        Main(400, 4, TypeReward.Epic_guardian_4_star, 1),
        Step(401, 4, ConditionType.UPGRADE_ROOM, 3, 50, TypeReward.Coin, 200000),
        Step(402, 4, ConditionType.COLLECT_MINE_COIN, 1, 100000, TypeReward.Gem, 20),
        Step(403, 4, ConditionType.FIGHT_MONSTER, 10, 1, TypeReward.Gem, 20),
        Step(404, 4, ConditionType.HELP_GUARDIAN, -1, 10, TypeReward.Medal, 20),
        Step(405, 4, ConditionType.FIGHT_BOSS, 10, 1, TypeReward.Gem, 30),
        Step(406, 4, ConditionType.UNLOCK_MINE, 2, 1, TypeReward.Gem, 50),
    };

    static DALVEREX_MissionData Main(int id, int group, TypeReward reward, double number)
    {
        return new DALVEREX_MissionData(id, group, MissionType.MAIN_GROUP_6_STEPS, ConditionType.UPGRADE_ROOM, -1,
            STEPS_PER_GROUP, reward, number);
    }

    static DALVEREX_MissionData Step(int id, int group, ConditionType condition, int conditionIndex, double require,
        TypeReward reward, double number)
    {
        return new DALVEREX_MissionData(id, group, MissionType.MAIN_SUB_STORY, condition, conditionIndex, require, reward, number);
    }

    /// <summary>
    /// The groups for PopupMission.listGroup, in group order (PopupMission indexes them by
    /// "CurrentMissionGroup" - 1), each with its missions in table order.
    /// </summary>
    public static List<MissionGroup> BuildMissionGroups()
    {
        List<MissionGroup> groups = new List<MissionGroup>();
        for (int i = 0; i < MissionTable.Length; i++)
        {
            DALVEREX_MissionData row = MissionTable[i];
            MissionGroup group = null;
            for (int j = 0; j < groups.Count; j++)
            {
                if (groups[j].groupID == row.group)
                {
                    group = groups[j];
                    break;
                }
            }
            if (group == null)
            {
                group = new MissionGroup(row.group);
                groups.Add(group);
            }
            group.AddAMission(row);
        }
        groups.Sort((a, b) => a.groupID.CompareTo(b.groupID));
        return groups;
    }
}
