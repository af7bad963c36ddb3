/*
 * These tests follow the daily monster event from countdown to chest. LoadAt saves a day and a
 * countdown end, then restarts. Win opens the monster popup, starts the fight and clicks room 0
 * until GameManager's MonsterEvent is null, capped at 100000 clicks. OpenChest is public because
 * MissionTests also uses it. The tests check the rewards, the day count, the skip cost, an auto
 * fight lost by waiting, and prisoners joining the fight.
 */
using System;
using UnityEngine;
using Xunit;

public class MonsterTests
{
    static GameManager Game { get { return GameManager.instance; } }

    // Saved day and countdown end, then a restart: the countdown comes from the saved prefs.
    static void LoadAt(int day, double secondsLeft)
    {
        GameScene.Load();
        Constant.SetIntPref("EventDay0", day);
        // monster_tut is marked done for every day after 1, so only day 1 loads with the monster
        // tutorial pending.
        Constant.SetBoolPref("monster_tut", day > 1);
        Constant.SetStringPref("event_end_time0", DateTime.Now.AddSeconds(secondsLeft).ToString());
        GameScene.Load(false);
        UnityHost.Run(0.2f);
    }

    static void Win()
    {
        GameScene.Click("Game/textCountDown");
        GameScene.Click("PopupMonster/btFight");
        for (int i = 0; i < 100000 && Game.MonsterEvent != null; i++)
        {
            GameScene.Click("Mine0/Room0");
        }
    }

    // The chest opened card by card, up to its reward list.
    public static void OpenChest()
    {
        // Each click is followed by two seconds of frames, and the loop stops as soon as the
        // reward view is active, after at most ten clicks.
        for (int i = 0; i < 10 && !Game.popupChestOpen.rewardView.activeSelf; i++)
        {
            GameScene.Click("PopupOpenChest");
            UnityHost.Run(2);
        }
    }

    [Fact]
    public void CountdownFightWinChestDayTwo()
    {
        GameScene.Load();
        Assert.StartsWith("0:00:1", GameScene.Text("Game/textCountDown"));
        // A countdown end one second in the past makes the label read "Fight!" instead of a time.
        LoadAt(1, -1);
        Assert.Equal("Fight!", GameScene.Text("Game/textCountDown"));
        GameScene.Click("Game/textCountDown");
        Assert.Equal("Mummy - Level 01", GameScene.Text("PopupMonster/textTitle"));
        Win();
        PopupOpenChest chest = Game.popupChestOpen;
        Assert.True(chest.gameObject.activeSelf);
        Assert.False(chest.rewardView.activeSelf);
        OpenChest();
        Assert.True(chest.rewardView.activeInHierarchy);
        Assert.Equal("+1", GameScene.Text("itemCash/textCash"));
        Assert.Equal(1, VangManager.GetInstance().TotalTien);
        // Winning day 1 pays 1 cash and moves the game to day 2. Closing the chest then sets
        // manager_tut, and canStartEvent is false until the next countdown ends.
        Assert.Equal(2, Game.Day);
        Assert.Equal("Day 2", GameScene.Text("AdBoost/textDay"));
        Assert.True(Game.tutorialView.isTutMonster);
        GameScene.Click("PopupOpenChest/rewardView/btClose");
        Assert.True(Constant.GetBoolPref("manager_tut", false));
        Assert.False(Game.canStartEvent);
    }

    [Fact]
    public void SkipPaysOneCashForEachStartedTenMinutes()
    {
        // 1500 seconds is 25 minutes, which starts three ten-minute blocks, so the skip costs 3
        // and TotalTien drops from 4 to 1.
        LoadAt(2, 1500);
        VangManager.GetInstance().TotalTien = 4;
        GameScene.Click("Game/textCountDown");
        Assert.Equal("3", GameScene.Text("PopupMonster/textSkipCash"));
        GameScene.Click("PopupMonster/btkip");
        UnityHost.Run(0.2f);
        Assert.False(UnityHost.Press("PopupMonster/btkip"));
        Assert.Equal(1, VangManager.GetInstance().TotalTien);
        Assert.True(Game.canStartEvent);
    }

    [Fact]
    public void BossDayGivesAGuardianAndDaySixAsksForARate()
    {
        // On day 5, winning adds a guardian and 5 cash before the chest opens. Closing that chest
        // on day 6 shows the rate popup.
        LoadAt(5, -1);
        int guardians = GameData.GetInstance().listManagerData.listManager.Count;
        Win();
        Assert.Equal(guardians + 1, GameData.GetInstance().listManagerData.listManager.Count);
        Assert.Equal(5, VangManager.GetInstance().TotalTien);
        Assert.Equal(6, Game.Day);
        OpenChest();
        GameScene.Click("PopupOpenChest/rewardView/btClose");
        Assert.True(Game.popupRate.gameObject.activeSelf);
    }

    [Fact]
    public void AutoFightLostByWaiting()
    {
        LoadAt(3, 1);
        GameScene.Click("Game/textCountDown");
        GameScene.Click("PopupMonster/btAutoFight");
        // The countdown end is saved as wall-clock time, so real time must pass before the fight
        // can start. UnityHost.Run alone would not advance it.
        System.Threading.Thread.Sleep(1100);
        UnityHost.Run(0.2f);
        Assert.NotNull(Game.MonsterEvent);
        Assert.False(UnityHost.Press("PopupMonster/btkip"));
        // The fight is left to run past TIME_LIMIT with no clicks. It ends lost: dayStatus is -1,
        // the day stays 3, and no new event can start.
        UnityHost.Run(MonsterEvent.TIME_LIMIT + 1);
        Assert.Null(Game.MonsterEvent);
        Assert.Equal(-1, Game.dayStatus);
        Assert.Equal(3, Game.Day);
        Assert.False(Game.canStartEvent);
    }

    [Fact]
    public void EveryPrisonerSentToTheFightStrikes()
    {
        LoadAt(3, -1);
        // The guardian has large health and zero control, and the test expects the fight to still
        // be running after eight seconds.
        GameData.GetInstance().AddaManager(new ManagerData(ManagerData.TYPE.COMMON, 1) { roomIndex = 0, healthBase = 100000, controlBase = 0 });
        GameScene.Click("Game/textCountDown");
        GameScene.Click("PopupMonster/btFight");
        // fighters are the miners that have a target right after the fight starts. After eight
        // seconds every one of them must be in the attack animation.
        Miner[] fighters = Array.FindAll(UnityEngine.Object.FindObjectsOfType<Miner>(), m => m.target != null);
        UnityHost.Run(8);
        Assert.NotNull(Game.MonsterEvent);
        Assert.True(fighters.Length > 1);
        Assert.All(fighters, m => Assert.Equal("attack", m.anim.stateName));
    }
}
