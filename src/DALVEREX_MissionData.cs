/*
 * Holds one mission definition as plain public fields: the condition it tracks and its index, the
 * amount required, and the type and amount of its reward. Being Serializable with an empty
 * constructor, it can be filled field by field or through the full constructor.
 */
using System;
using UnityEngine;

/// <summary>
/// One row of the mission table in DALVEREX_BaseGameData. MissionGroup.AddAMission copies it into a
/// MissionData.
/// </summary>
[Serializable]
public class DALVEREX_MissionData
{
    public int id;
    public int group;
    public int conditionIndex;
    public DALVEREX_BaseGameData.ConditionType conditionType;
    public DALVEREX_BaseGameData.MissionType missiontType;
    public double number_reward;
    public double require;
    public DALVEREX_BaseGameData.TypeReward typeReward;

    public DALVEREX_MissionData()
    {
    }

    /// <summary>
    /// The argument order differs from the field order: missiontType comes before conditionType,
    /// and require comes after conditionIndex.
    /// </summary>
    public DALVEREX_MissionData(int id, int group, DALVEREX_BaseGameData.MissionType missiontType,
        DALVEREX_BaseGameData.ConditionType conditionType, int conditionIndex, double require,
        DALVEREX_BaseGameData.TypeReward typeReward, double number_reward)
    {
        this.id = id;
        this.group = group;
        this.missiontType = missiontType;
        this.conditionType = conditionType;
        this.conditionIndex = conditionIndex;
        this.require = require;
        this.typeReward = typeReward;
        this.number_reward = number_reward;
    }
}
