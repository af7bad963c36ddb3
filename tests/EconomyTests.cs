/*
 * Tests the coin economy through the loaded scene: earning and saving coins, unlocking and
 * upgrading cells, the barrier with its ad and cash shortcuts, buying and entering a mine, and the
 * offline reward followed by the daily reward. Prefs prepared before GameScene.Load(false) act as
 * a saved game. A second Load(false) acts as a restart that reads back what the game wrote.
 */
using System;
using UnityEngine;
using Xunit;

public class EconomyTests
{
    static VangManager Wallet { get { return VangManager.GetInstance(); } }

    /// <summary>
    /// Indexes the scene's mine list and then that mine's room list; the numbers are not room
    /// indexes.
    /// </summary>
    static RoomController Room(int mine, int cell)
    {
        return GameManager.instance.listMine[mine].listRoom[cell];
    }

    [Fact]
    public void WalletEarnsAndIsKeptAcrossRestart()
    {
        GameScene.Load();
        Wallet.TotalTien = 7;
        UnityHost.Run(3);
        double vang = Wallet.GetVang();
        // Three seconds have passed, but only two seconds of income are required, which leaves
        // slack for when earning starts.
        Assert.True(vang >= 2 * GameManager.instance.GetCurrentIncome());
        // The saved per-second income of mine 0 is expected to equal the first cell's income
        // written as text.
        Assert.Equal(Room(0, 0).GetIncome().ToString(), Constant.GetStringPref("vang_per_s_raw0", "0"));
        GameScene.Load(false);
        Assert.Equal(vang, Wallet.GetVang());
        Assert.Equal(7, Wallet.TotalTien);
    }

    [Fact]
    public void CellUnlocksAndUpgradesWithDiscountThenSaysNoCoins()
    {
        TestPrefs.Fresh();
        Constant.SetSkill_CurrentUpgradeTime(Constant.SKILL_TYPE.UPGRADE_DISCOUNT, 3);
        GameScene.Load(false);
        RoomController room = Room(0, 1);
        float discount = Constant.GetSkill_CurrentUpgradeValue(Constant.SKILL_TYPE.UPGRADE_DISCOUNT);
        Assert.True(discount < 1);
        int unlocked = -1;
        GameManager.OnUnlockRoom += i => unlocked = i;
        // The wallet is funded with the unlock cost plus one discounted level-1 upgrade, plus 0.5
        // of slack. After both purchases it should hold less than 1.
        Wallet.AddVang(room.GetUnlockCost() + Constant.GetRoomCurrentUpgradeCost(1, 1) * discount + 0.5);
        GameScene.Click("Mine0/Room1/RoomUI/btUnlock");
        GameScene.Click("Mine0/Room1/RoomUI/btUpgrade");
        Assert.Equal(1, unlocked);
        Assert.True(RoomController.IsUnlock(1) && RoomController.GetRoomState(1) > 2);
        Assert.Equal(2, room.GetUpgradeTime());
        Assert.True(Wallet.GetVang() < 1);
        // This upgrade can't be paid for, so the count stays 2 and a message is shown.
        GameScene.Click("Mine0/Room1/RoomUI/btUpgrade");
        Assert.Equal(2, room.GetUpgradeTime());
        Assert.Equal("Not enough coins!", GameScene.Text("Game/textMessage"));
    }

    [Fact]
    public void BarrierPaidCutByAdFinishedWithCashOpens()
    {
        TestPrefs.Fresh();
        Constant.SetIntPref("RoomState4", 0);
        GameScene.Load(false);
        Wallet.AddVang(1e9);
        Wallet.TotalTien = 100;
        for (int i = 1; i < 8; i++)
        {
            Room(0, i).Unlock();
        }
        GameScene.Click("Mine0/Room8/Barrier/uiView/unlockView/btUnlock");
        UnityHost.Run(0.2f);
        // The barrier's countdown starts under 45 minutes. Watching the ad removes 30 minutes,
        // from "0:44:" to "0:14:".
        Assert.StartsWith("0:44:", GameScene.Text("Mine0/Room8/Barrier/uiView/processView/textProcess"));
        GameScene.Click("Mine0/Room8/Barrier/uiView/processView/btAds");
        UnityHost.Run(0.2f);
        Assert.StartsWith("0:14:", GameScene.Text("Mine0/Room8/Barrier/uiView/processView/textProcess"));
        Assert.False(Barrier.GetStatus(0, 1));
        GameScene.Load(false);
        UnityHost.Run(0.2f);
        Assert.StartsWith("0:14:", GameScene.Text("Mine0/Room8/Barrier/uiView/processView/textProcess"));
        GameScene.Click("Mine0/Room8/Barrier/uiView/processView/btGem");
        // Finishing with cash is expected to cost 14 of the 100 given.
        Assert.Equal(86, Wallet.TotalTien);
        Assert.True(Barrier.GetStatus(0, 1));
        GameScene.Click("Mine0/Room8/Barrier/uiView/btOpen");
        Assert.Equal(RoomController.ROOM_STATE.LOCK, Room(0, 8).State);
        Assert.True(Room(0, 8).CanUnlock());
        GameScene.Load(false);
        // After the barrier is opened, a restart is expected to no longer show it.
        Assert.False(UnityHost.Find("Mine0/Room8/Barrier").activeSelf);
    }

    [Fact]
    public void MineIsUnlockedAndEntered()
    {
        TestPrefs.Fresh();
        Constant.SetBoolPref("manager_tut", true);
        GameScene.Load(false);
        Wallet.AddVang(1e10);
        GameScene.Click("TabMAP");
        GameScene.Click("MineItem1/btBuy");
        GameScene.Click("MineItem1/btEnter");
        UnityHost.Run(1);
        Assert.Equal(1, GameManager.CurrentMineIndex);
        // The first cell of mine 1 is expected to take its index from START_ROOM[1].
        Assert.Equal(Constant.START_ROOM[1], Room(1, 0).index);
        Assert.Equal(RoomController.ROOM_STATE.WORK, Room(1, 0).State);
        Assert.False(GameManager.instance.listMine[0].gameObject.activeSelf);
    }

    [Fact]
    public void OfflineCappedTripledByAdThenDailyRewardOnce()
    {
        TestPrefs.Fresh();
        Constant.SetStringPref("vang_per_s_raw0", "2");
        Constant.SetStringPref("offline_time", Constant.GetTimeNow().AddHours(-30).ToString());
        GameScene.Load(false);
        // The offline time is 30 hours, so earnings are expected to be capped at the skill's hour
        // limit. The value is 2 coins/s times the capped seconds times the offline multiplier
        // skill.
        int max = (int)(Constant.GetSkill_CurrentUpgradeValue(Constant.SKILL_TYPE.TIME_OFFLINE) * 3600);
        double value = 2 * max * Constant.GetSkill_CurrentUpgradeValue(Constant.SKILL_TYPE.VALUE_OFFLINE);
        Assert.True(UnityHost.Find("PopupOffline").activeSelf);
        // A pause and resume must not bring up the daily reward while the offline popup is
        // showing.
        UnityHost.Pause(true);
        UnityHost.Pause(false);
        Assert.False(UnityHost.Find("PopupDailyReward").activeSelf);
        Assert.Equal(Constant.ToDoubleString(value), GameScene.Text("PopupOffline/textValue"));
        double before = Wallet.GetVang();
        GameScene.Click("PopupOffline/btX3");
        UnityHost.Run(1);
        // The ×3 choice pays three times the value. Up to 10 extra coins are allowed for income
        // earned during the one-second run.
        Assert.InRange(Wallet.GetVang() - before, 3 * value, 3 * value + 10);
        Assert.True(UnityHost.Find("PopupDailyReward").activeSelf);
        GameScene.Click("PopupDailyReward/btClaim");
        // After one claim no active claim button is expected to remain, so a second press finds
        // nothing.
        Assert.False(UnityHost.Press("PopupDailyReward/btClaim"));
        Assert.Equal(5, Wallet.TotalTien);
    }
}
