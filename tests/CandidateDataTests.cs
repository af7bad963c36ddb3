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
}
