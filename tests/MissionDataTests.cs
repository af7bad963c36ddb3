/*
 * These tests check MissionData on its own, on fresh prefs. Progress stops once the requirement is
 * met, and FIGHT_BOSS completes at 1 even when require is 20. The claim flag is stored under
 * mainID, so a new object built with the same id reads it back.
 */
using Xunit;

public class MissionDataTests
{
    public MissionDataTests()
    {
        TestPrefs.Fresh();
    }

    static MissionData Make(int id, DALVEREX_BaseGameData.ConditionType type, double require)
    {
        MissionData data = new MissionData();
        data.mainID = id;
        data.conditionType = type;
        data.require = require;
        // -1 is the key the any-mine rows in MissionTests use.
        data.conditionIndex = -1;
        return data;
    }

    [Fact]
    public void ProgressFreezesOnceComplete()
    {
        MissionData data = Make(1, DALVEREX_BaseGameData.ConditionType.RECRUIT, 3);
        data.UpdateProcess(2);
        Assert.False(data.IsComplete());
        data.UpdateProcess(3);
        Assert.True(data.IsComplete());
        // Once the mission is complete, a later lower value is ignored, and the stored process for
        // id 1 stays at 3.
        data.UpdateProcess(1);
        Assert.Equal(3, MissionData.GetProcess(1));
    }

    [Fact]
    public void OneShotConditionsFinishAtOne()
    {
        MissionData data = Make(2, DALVEREX_BaseGameData.ConditionType.FIGHT_BOSS, 20);
        data.UpdateProcess(1);
        Assert.True(data.IsComplete());
    }

    [Fact]
    public void ClaimIsKeptUnderTheMissionId()
    {
        MissionData data = Make(3, DALVEREX_BaseGameData.ConditionType.RECRUIT, 1);
        Assert.False(MissionData.IsClaim(3));
        data.Claim();
        Assert.True(MissionData.IsClaim(3));
        Assert.True(Make(3, DALVEREX_BaseGameData.ConditionType.RECRUIT, 1).IsClaim());
    }
}
