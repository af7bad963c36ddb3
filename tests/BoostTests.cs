/*
 * Exercises the boost features end to end through the loaded scene: the free boost and ad boost
 * with their countdown and cap, the ad counter, the chicken visitor and its reward popup, the
 * timed boosts, and how a reward type is picked. Most tests start from GameScene.Load, which
 * clears prefs and statics and builds the scene. They then press buttons with GameScene.Click and
 * advance game time with UnityHost.Run in fixed 0.1 s frames. A restart is imitated with
 * GameScene.Load(false), which keeps the saved prefs so tests can check that state written before
 * the reload is read back.
 */
using UnityEngine;
using Xunit;
using B = BoostManager.BoostType;

public class BoostTests
{
    [Fact]
    public void FreeBoostThenAdBoostCountDownAndRaiseIncome()
    {
        GameScene.Load();
        GameObject button = AdBoostController.instance.boostButton;
        AdBoostController.instance.__OnShowBoost();
        // The button is expected to stay hidden after the show call until the tutorial's unlock
        // step ends.
        Assert.False(button.activeSelf);
        GameManager.instance.tutorialView.SetEndUnlockTut();
        Assert.True(button.activeSelf);
        double income = GameManager.instance.GetCurrentIncome();
        GameScene.Click("AdBoost/boostButton");
        Assert.Equal("Free Boost", GameScene.Text("PopupBoost/textBoost"));
        GameScene.Click("PopupBoost/btVideo");
        UnityHost.Run(1);
        // One video is expected to grant about an hour, so after one second the countdown starts
        // with "0:59:".
        Assert.StartsWith("0:59:", GameScene.Text("AdBoost/textCountDown"));
        Assert.True(GameManager.instance.GetCurrentIncome() > income);
        GameScene.Click("PopupBoost/btVideo");
        UnityHost.Run(1);
        // Two videos were shown but the count is 1, so the first press, labelled "Free Boost", is
        // expected not to count as an ad.
        Assert.Equal(1, Constant.GetIntPref("AdsShowCount"));
        // The second video adds another hour, so the countdown is expected to read "1:59:".
        Assert.StartsWith("1:59:", GameScene.Text("AdBoost/textCountDown"));
        Assert.True(UnityHost.Find("PopupBoost/Marker1").activeSelf);
    }

    [Fact]
    public void AdBoostIsCappedAtSixHoursAndEndsAtZero()
    {
        GameScene.Load();
        GameManager.instance.tutorialView.SetEndUnlockTut();
        GameScene.Click("AdBoost/boostButton");
        // Eight presses would be eight hours, but the countdown reads "5:59:", which shows a
        // six-hour cap.
        for (int i = 0; i < 8; i++)
        {
            GameScene.Click("PopupBoost/btVideo");
        }
        UnityHost.Run(1);
        Assert.StartsWith("5:59:", GameScene.Text("AdBoost/textCountDown"));
        // The saved end time is set one second in the past, and prefs are kept across the reload,
        // so the boost is expected to be over on restart.
        Constant.SetStringPref("time_adboost", System.DateTime.Now.AddSeconds(-1).ToString());
        GameScene.Load(false);
        UnityHost.Run(1);
        Assert.Equal("Inactive", GameScene.Text("AdBoost/textCountDown"));
    }

    [Fact]
    public void AdsCountAtThirtyAndPay()
    {
        GameScene.Load();
        Constant.SetIntPref("AdsShowCount", 29);
        bool paid = false;
        // The reward callback must have run before the call returns, because no frame passes
        // before the check.
        AdManager.ShowRewardVideo(() => paid = true, null, "test");
        Assert.True(paid);
        Assert.Equal(30, Constant.GetIntPref("AdsShowCount"));
    }

    [Fact]
    public void ChickenComesItsRewardIsTakenAndItComesBack()
    {
        TestPrefs.Fresh();
        Constant.SetBoolPref("monster_tut", true);
        GameScene.Load(false);
        GameObject chicken = BoostManager._instance.chicken.model;
        // After 29 seconds the chicken is still hidden, and by 31 seconds it is shown.
        UnityHost.Run(29);
        Assert.False(chicken.activeSelf);
        UnityHost.Run(2);
        Assert.True(chicken.activeSelf);
        double coins = VangManager.GetInstance().GetVang();
        GameScene.Click("Chicken/model");
        Assert.True(UnityHost.Find("PopupReward").activeSelf);
        GameScene.Click("PopupReward/btClose");
        // Closing the reward popup is expected to pay at least 600 seconds of the current income.
        Assert.True(VangManager.GetInstance().GetVang() >= coins + GameManager.instance.GetCurrentIncome() * 600);
        UnityHost.Run(1);
        Assert.False(chicken.activeSelf);
        UnityHost.Run(121);
        Assert.True(chicken.activeSelf);
        GameScene.Click("Chicken/model");
        // Forcing the reward type here makes the watch button's result predictable.
        BoostManager._instance.chickenReward.rewardType = B.DOG;
        GameScene.Click("PopupReward/btWatch");
        Assert.True(BoostManager.IsBoost(B.DOG));
        Assert.False(chicken.activeSelf);
    }

    [Fact]
    public void EachBoostShowsItsEffectAndResumesAfterRestart()
    {
        GameScene.Load();
        BoostManager boost = BoostManager._instance;
        double income = GameManager.instance.GetCurrentIncome();
        foreach (B type in new[] { B.COIN, B.CASH, B.DAMAGE, B.DOG, B.AUTO_TAP })
        {
            boost.AddBoost(type);
        }
        // The expected ×40 matches the single-boost test at the end of this class, which also
        // shows ×40 with the coin boost alone.
        Assert.Equal(income * 40, GameManager.instance.GetCurrentIncome());
        Assert.Equal(15, VangManager.GetInstance().TotalTien);
        Assert.True(boost.boostDamage.activeSelf);
        // The extra 0.05 s keeps the fixed 0.1 s steps past the ten-second mark. The texts 00:50
        // and 04:50 imply a 60-second coin boost and a 300-second dog boost.
        UnityHost.Run(10.05f);
        Assert.Equal("00:50", boost.textCoinTime.text);
        Assert.Equal("04:50", boost.textDogTime.text);
        boost.EndBoostDamage();
        Assert.False(BoostManager.IsBoost(B.DAMAGE) || BoostManager.IsBoost(B.AUTO_TAP));

        GameScene.Load(false);
        UnityHost.Run(1.05f);
        // After the reload the timers continue from the saved remaining time rather than
        // restarting: one more second gives 00:49.
        Assert.Equal("00:49", BoostManager._instance.textCoinTime.text);
        Assert.Equal("04:49", BoostManager._instance.textDogTime.text);
        UnityHost.Run(50);
        Assert.False(BoostManager._instance.boostCoin.activeSelf);
    }

    [Theory]
    [InlineData(1, 5, "", B.DAMAGE)]
    [InlineData(1, 1, "0", B.CASH)]
    [InlineData(-1, 1, "02", B.CASH)]
    [InlineData(-1, 1, "01", B.DAMAGE)]
    public void RewardIsChosenByDayStatusAndDay(int dayStatus, int day, string running, B expected)
    {
        GameScene.Load();
        GameManager.instance.dayStatus = dayStatus;
        GameManager.instance.Day = day;
        foreach (char c in running)
        {
            // Each digit in running is turned into a boost index, so "02" marks boosts 0 and 2 as
            // already running.
            BoostManager._instance._isBoosts[c - '0'] = true;
        }
        PopupReward reward = BoostManager._instance.chickenReward;
        reward.Init();
        Assert.Equal(expected, reward.rewardType);
    }

    [Fact]
    public void OneVideoPaysOnceAfterSceneReloads()
    {
        GameScene.Load();
        for (int i = 0; i < 2; i++)
        {
            // Outside a frame LoadScene builds the scene at once. Reloading twice checks that
            // earlier scene instances don't add extra reward payouts.
            UnityEngine.SceneManagement.SceneManager.LoadScene("SampleScene");
            UnityHost.Frame();
        }
        int paid = 0;
        AdManager.ShowRewardVideo(() => paid++, null, "test");
        Assert.Equal(1, paid);
    }

    [Fact]
    public void CellShowsTheIncomeTheBoostGives()
    {
        GameScene.Load();
        Assert.Equal("1/s", GameScene.Text("Mine0/Room0/RoomUI/textIncome"));
        BoostManager._instance.AddBoost(B.COIN);
        Assert.Equal("40/s", GameScene.Text("Mine0/Room0/RoomUI/textIncome"));
    }
}
