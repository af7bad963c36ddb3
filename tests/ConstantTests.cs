/*
 * Checks the formatting and skill helpers of Constant directly, without loading a scene. The
 * checks cover time and number texts, skill description texts, and skill values read from the
 * saved upgrade count.
 */
using Xunit;

public class ConstantTests
{
    /// <summary>
    /// xUnit makes a new instance for every test, so each test starts from fresh prefs.
    /// </summary>
    public ConstantTests()
    {
        TestPrefs.Fresh();
    }

    [Theory]
    [InlineData(5, "05s")]
    [InlineData(125, "02:05s")]
    [InlineData(3725, "1:02:05s")]
    public void TimeTextDropsEmptyHoursAndMinutes(int seconds, string text)
    {
        Assert.Equal(text, Constant.ToDateTimeString(seconds));
    }

    [Theory]
    [InlineData(999.9, "999")]
    [InlineData(1234567, "1.235M")]
    public void NumberTextUsesSuffixAboveAThousand(double value, string text)
    {
        Assert.Equal(text, Constant.ToDoubleString(value));
    }

    [Fact]
    public void SkillTextShowsPercentHoursOrDivisor()
    {
        // A factor of 1.5 is shown as 50%, the part above 1. A discount of 0.5 is shown as the
        // divisor 2.
        Assert.Contains(">50%<", Constant.GetSkill_UpgradeDes(Constant.SKILL_TYPE.VALUE_ONLINE, 1.5f));
        Assert.Contains(">3 hours<", Constant.GetSkill_UpgradeDes(Constant.SKILL_TYPE.TIME_OFFLINE, 3f));
        Assert.Contains(">2<", Constant.GetSkill_UpgradeDes(Constant.SKILL_TYPE.UPGRADE_DISCOUNT, 0.5f));
    }

    [Fact]
    public void SkillValueFollowsItsSavedUpgradeCount()
    {
        float before = Constant.GetSkill_CurrentUpgradeValue(Constant.SKILL_TYPE.VALUE_ONLINE);
        float next = Constant.GetSkill_NextUpgradeValue(Constant.SKILL_TYPE.VALUE_ONLINE);
        Assert.True(next > before);
        // Setting the saved upgrade count to 1 must make the current value equal the next value
        // read before the change.
        Constant.SetSkill_CurrentUpgradeTime(Constant.SKILL_TYPE.VALUE_ONLINE, 1);
        Assert.Equal(next, Constant.GetSkill_CurrentUpgradeValue(Constant.SKILL_TYPE.VALUE_ONLINE));
        Assert.True(Constant.GetSkill_NextUpgradeCost(Constant.SKILL_TYPE.VALUE_ONLINE) > 0);
    }
}
