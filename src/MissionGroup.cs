/*
 * A serializable group that owns a list of MissionData under one id. AddAMission copies one
 * DALVEREX_MissionData record's fields into a new MissionData and appends it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MissionGroup
{
    public int groupID;
    public List<MissionData> listMission;

    public MissionGroup(int id)
    {
        groupID = id;
        listMission = new List<MissionData>();
    }

    public void AddAMission(DALVEREX_MissionData aMissionData)
    {
        MissionData missionData = new MissionData();
        // The source id becomes mainID, the key for that mission's saved progress and claim flag.
        missionData.mainID = aMissionData.id;
        missionData.conditionIndex = aMissionData.conditionIndex;
        missionData.conditionType = aMissionData.conditionType;
        missionData.misionType = aMissionData.missiontType;
        missionData.number = aMissionData.number_reward;
        missionData.require = aMissionData.require;
        missionData.rewardType = aMissionData.typeReward;
        listMission.Add(missionData);
    }
}
