using System;
using Xunit;

public class CandidateDataTests
{
    public CandidateDataTests()
    {
        TestPrefs.Fresh();
    }

    [Fact]
    public void ExpiresOnceItsTimeHasPassed()
    {
        CandidateData data = new CandidateData();
        data.startTime = DateTime.Now.AddSeconds(60).ToString();
        Assert.False(data.CheckTime());
        data.startTime = DateTime.Now.AddSeconds(-1).ToString();
        Assert.True(data.CheckTime());
    }

    [Fact]
    public void JsonRoundTripKeepsTheGuardian()
    {
        CandidateData data = new CandidateData();
        data.aManager = new ManagerData(ManagerData.TYPE.EPIC, 5);
        data.startTime = DateTime.Now.AddSeconds(60).ToString();
        CandidateData back = CandidateData.FromJson(data.ToJson());
        Assert.Equal(data.startTime, back.startTime);
        Assert.Equal(ManagerData.TYPE.EPIC, back.aManager.type);
        Assert.Equal(data.aManager.manage, back.aManager.manage);
        Assert.Equal(data.aManager.name, back.aManager.name);
    }
}
