/*
 * These tests cover the mission popup and the static Mission event hooks. Load reloads the scene
 * and runs 0.2 s so the popup has built its rows before they are read. Row finds a visible row by
 * mainID and returns null once that row is gone. NewRow spawns an extra pooled row with a
 * hand-made MissionData, so hooks such as KillMonster, UpgradeRoom or FeedPrisoner can be called
 * directly and their progress read back from the row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using C = DALVEREX_BaseGameData.ConditionType;

public class MissionTests
{
    static PopupMission Popup { get { return UnityHost.Find("PopupMission").GetComponent<PopupMission>(); } }

    static void Load(bool fresh = true)
    {
        GameScene.Load(fresh);
        UnityHost.Run(0.2f);
    }

    static Mission Row(int id)
    {
        foreach (Mission row in Popup.listMission.GetComponentsInChildren<Mission>())
        {
            if (row.Data.mainID == id)
            {
                return row;
            }
        }
        return null;
    }

    // A pool row under the popup's list.
    static Mission NewRow(int id, C type, int index, double require)
    {
        MissionData data = new MissionData { mainID = id, conditionType = type, conditionIndex = index, require = require };
        Mission row = MyPool.SpawnObj("UI", "Mission", Popup.listMission.transform).GetComponent<Mission>();
        row.Init(data, Popup);
        return row;
    }

    [Fact]
    public void PlayMovesTheRowsClaimsPayAndTheNextGroupShows()
    {
        Load();
        Assert.Contains("MineView/PopupMission/listMission/Mission/textName: Unlock Gold Mine's cell 3", UnityHost.ScreenTexts());
        // The unlock-room-3 mission is activated and event_end_time0 is moved into the past before
        // the reload, so the monster fight is ready when the rooms are.
        GameManager.instance.tutorialView.ActiveMissionUnlockRoom3();
        Constant.SetStringPref("event_end_time0", DateTime.Now.AddSeconds(-1).ToString());
        Load(false);
        Assert.Equal("Unlock Gold Mine's cell 3", GameScene.Text("PopupMission/textMissionDetail"));

        // With 1e12 coins every click below is paid for. Cell 2 is unlocked, then room 0 is
        // upgraded 24 times and room 1 nine times.
        VangManager.GetInstance().AddVang(1e12);
        List<RoomController> rooms = GameManager.instance.listMine[0].listRoom;
        GameScene.Click("Room1/RoomUI/btUnlock");
        for (int i = 0; i < 24; i++)
        {
            GameScene.Click("Room0/RoomUI/btUpgrade");
            if (i < 9)
            {
                GameScene.Click("Room1/RoomUI/btUpgrade");
            }
        }
        // The first tab icon stays off until Room2, the third cell, is unlocked.
        Assert.False(GameManager.instance.listButtonView[0].iconTab.enabled);
        GameScene.Click("Room2/RoomUI/btUnlock");
        Assert.True(GameManager.instance.listButtonView[0].iconTab.enabled);
        for (int i = 0; i < 3; i++)
        {
            rooms[0].Feed();
        }
        GameScene.Click("Game/textCountDown");
        GameScene.Click("PopupMonster/btFight");
        // Room2 is clicked until MonsterEvent becomes null, with 100000 as a cap so a fight that
        // never ends cannot hang the test.
        for (int i = 0; i < 100000 && GameManager.instance.MonsterEvent != null; i++)
        {
            GameScene.Click("Mine0/Room2");
        }
        MonsterTests.OpenChest();
        GameScene.Click("PopupOpenChest/rewardView/btClose");

        double coins = VangManager.GetInstance().GetVang();
        int cash = VangManager.GetInstance().TotalTien;
        // Each of missions 101 to 106 must be complete. The same completeView path is then clicked
        // once per mission.
        for (int id = 101; id <= 106; id++)
        {
            Assert.True(Row(id).Data.IsComplete(), "mission " + id);
            GameScene.Click("PopupMission/listMission/Mission/completeView");
        }
        UnityHost.Run(1);
        // The row rewards must add 5 + 10 + 10 cash and at least 200 + 1000 + 2000 coins.
        Assert.Equal(cash + 5 + 10 + 10, VangManager.GetInstance().TotalTien);
        Assert.InRange(VangManager.GetInstance().GetVang() - coins, 200 + 1000 + 2000, 1e9);
        Assert.Equal("6/6", GameScene.Text("PopupMission/textProcess"));
        Assert.True(Popup.btClaim.activeSelf);

        // The main claim opens a chest, moves CurrentMissionGroup to 2 and shows the next group
        // starting with "Recruit 1 guardian". Row 101 is no longer in the list.
        GameScene.Click("PopupMission/btClaim");
        Assert.True(GameManager.instance.popupChestOpen.gameObject.activeSelf);
        Assert.Equal(2, Constant.GetIntPref("CurrentMissionGroup", 1));
        Assert.Contains("MineView/PopupMission/listMission/Mission/textName: Recruit 1 guardian", UnityHost.ScreenTexts());
        Assert.Null(Row(101));
    }

    [Fact]
    public void TheLastGroupIsClaimedOnceAndLoadsAfterwards()
    {
        GameScene.Load();
        // Group 4 is set up with all six rows claimed and process 6 stored under 400. The main
        // claim works once, and neither a second press nor a reload makes it pressable again.
        Constant.SetIntPref("CurrentMissionGroup", 4);
        for (int id = 401; id <= 406; id++)
        {
            Constant.SetBoolPref("isClaim_" + id, true);
        }
        MissionData.SetProcess(400, 6);
        Load(false);
        GameScene.Click("PopupMission/btClaim");
        Assert.False(UnityHost.Press("PopupMission/btClaim"));
        Load(false);
        Assert.False(UnityHost.Press("PopupMission/btClaim"));
    }

    [Fact]
    public void OnlyAFinishedRowIsClaimedAndTheMainClaimWaits()
    {
        Load();
        // Three feeds finish only the first row. Its claim pays 5 cash, after which neither that
        // row nor the main claim can be pressed.
        for (int i = 0; i < 3; i++)
        {
            GameManager.instance.listMine[0].listRoom[0].Feed();
        }
        GameScene.Click("PopupMission/listMission/Mission/completeView");
        UnityHost.Run(1);
        Assert.Equal(5, VangManager.GetInstance().TotalTien);
        Assert.False(Row(101).Data.IsClaim());
        Assert.False(UnityHost.Press("PopupMission/listMission/Mission/completeView"));
        Assert.False(UnityHost.Press("PopupMission/btClaim"));
    }

    [Fact]
    public void AnyMineKeyHearsEveryMineAndAMineKeyOnlyItsOwn()
    {
        Load();
        // Two kills in different mines count 2 for the -1 row but only 1 for the row keyed to
        // index 2. Of the two boost calls, the ACTIVE_BOOST row counts one, and the row's text
        // shows "1/5".
        Mission any = NewRow(901, C.KILL_MONSTER, -1, 5);
        Mission second = NewRow(902, C.KILL_MONSTER, 2, 5);
        Mission boost = NewRow(907, C.ACTIVE_BOOST, -1, 5);
        Mission.KillMonster(0);
        Mission.KillMonster(1);
        Mission.ActiveBoost(0);
        Mission.ActiveBoostGuardian(0);
        Assert.Equal(1, boost.Data.GetCurrentProcess());
        Assert.Equal(2, any.Data.GetCurrentProcess());
        Assert.Equal(1, second.Data.GetCurrentProcess());
        Assert.Equal("1/5", second.textProcess.text);
    }

    [Fact]
    public void LevelsReplaceProgressAndCountsAddUp()
    {
        Load();
        Mission level = NewRow(903, C.UPGRADE_ROOM, 5, 10);
        Mission feed = NewRow(904, C.FEED_PRISONER, 1, 10);
        Mission coin = NewRow(905, C.COLLECT_MINE_COIN, 1, 100);
        // UPGRADE_ROOM keeps the last level reported, so 7 then 4 leaves 4. Two of the three feeds
        // count toward the row keyed to 1. Coin amounts add up: 30 + 1 = 31.
        Mission.UpgradeRoom(5, 7);
        Mission.UpgradeRoom(5, 4);
        Mission.FeedPrisoner(0);
        Mission.FeedPrisoner(0);
        Mission.FeedPrisoner(1);
        Mission.MineCoin(30);
        Mission.MineCoin(1);
        Assert.Equal(4, level.Data.GetCurrentProcess());
        Assert.Equal(2, feed.Data.GetCurrentProcess());
        Assert.Equal(31, coin.Data.GetCurrentProcess());
    }

    [Fact]
    public void ClaimedRowHearsNoMore()
    {
        Load();
        Mission row = NewRow(906, C.RECRUIT, -1, 3);
        Mission.RecruitGuardian();
        // After Claim, the second recruit is not counted and progress stays at 1.
        row.Data.Claim();
        Mission.RecruitGuardian();
        Assert.Equal(1, row.Data.GetCurrentProcess());
    }
}
