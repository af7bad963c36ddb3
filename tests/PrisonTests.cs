/*
 * These tests cover prisoner mood and requests, the cell hint arrows, tab locking and the map
 * label. LoadWithHappy resets the host and prefs, saves room 0's happiness, and loads with fresh
 * false so that preset is kept. It returns room 0 of the first mine.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PrisonTests
{
    static RoomController LoadWithHappy(float happy)
    {
        UnityHost.Reset();
        TestPrefs.Fresh();
        Constant.SetFloatPref("RoomHappy_0", happy);
        GameScene.Load(false);
        return GameManager.instance.listMine[0].listRoom[0];
    }

    [Fact]
    public void PrisonerAsksAndFeedingCheersTheRoom()
    {
        RoomController room = LoadWithHappy(60);
        // At 60 happiness, forty seconds lead to three smiling miners and exactly one food
        // request, whose text must appear on screen.
        UnityHost.Run(40);
        Assert.Equal(3, room.listMiner.Count);
        Assert.All(room.listMiner, m => Assert.Equal(Miner.EMOTION.SMILE, m.Emotion));
        PrisonerRequest request = GameManager.instance.listRequest.Single();
        Assert.False(request.IsGift);
        Assert.Contains(UnityHost.ScreenTexts(), t => t.Contains("PrisonerRequest") && t.EndsWith(request.textRequest.text));
        float before = room.TotalHappy;
        GameScene.Click("PrisonerRequest");
        UnityHost.Run(1);
        // Tapping the request raises happiness by more than 20, removes the request and turns
        // every miner happy.
        Assert.True(room.TotalHappy > before + 20);
        Assert.Empty(GameManager.instance.listRequest);
        Assert.All(room.listMiner, m => Assert.Equal(Miner.EMOTION.HAPPY, m.Emotion));
    }

    [Theory]
    [InlineData(90, Miner.EMOTION.HAPPY)]
    [InlineData(40, Miner.EMOTION.NORMAL)]
    [InlineData(20, Miner.EMOTION.SAD)]
    [InlineData(5, Miner.EMOTION.ANGRY)]
    public void MoodFollowsHappiness(float happy, Miner.EMOTION mood)
    {
        RoomController room = LoadWithHappy(happy);
        UnityHost.Run(1);
        Assert.All(room.listMiner, m => Assert.Equal(mood, m.Emotion));
    }

    [Fact]
    public void HappyRoomAsksNothingAndUnhappyOneFoodAtATime()
    {
        // A room at 90 asks for nothing in a minute. At 60, two minutes give one food request and
        // no gift.
        LoadWithHappy(90);
        UnityHost.Run(60);
        Assert.Empty(GameManager.instance.listRequest);
        LoadWithHappy(60);
        UnityHost.Run(120);
        Assert.Single(GameManager.instance.listRequest, r => !r.IsGift);
        Assert.DoesNotContain(GameManager.instance.listRequest, r => r.IsGift);
    }

    [Fact]
    public void UnlockHintMovesToCell2AndEndsOnUnlock()
    {
        GameScene.Load();
        UnityHost.Run(3);
        GameObject arrow1 = UnityHost.Find("Room0/RoomUI/ArrowUpgrade");
        GameObject arrow2 = UnityHost.Find("Room1/RoomUI/ArrowUnlock");
        Assert.True(arrow1.activeSelf);
        Assert.False(arrow2.activeSelf);
        // Setting RoomUpgradeTime_0 to 100 hides the upgrade arrow on cell 1 and shows the unlock
        // arrow on cell 2 (tutIndex 2).
        Constant.SetIntPref("RoomUpgradeTime_0", 100);
        UnityHost.Run(0.5f);
        Assert.False(arrow1.activeSelf);
        Assert.True(arrow2.activeInHierarchy);
        Assert.Equal(2, GameManager.instance.tutorialView.tutIndex);
        VangManager.GetInstance().AddVang(1e6);
        // Unlocking cell 2 hides that arrow, sets tutIndex to 3 and sets isTutReset.
        GameScene.Click("Room1/RoomUI/btUnlock");
        UnityHost.Run(0.5f);
        Assert.False(arrow2.activeSelf);
        Assert.True(GameManager.instance.tutorialView.isTutReset);
        Assert.Equal(3, GameManager.instance.tutorialView.tutIndex);
    }

    [Fact]
    public void TabsLockedUntilManagerTutThenSwitchViews()
    {
        GameScene.Load();
        // Before StartManagerTut, the chest tab leaves the mine view showing.
        GameScene.Click("TabCHEST");
        Assert.True(UnityHost.Find("MineView").activeSelf);
        Assert.False(UnityHost.Find("ChestView").activeSelf);
        GameManager.instance.StartManagerTut();
        GameScene.Click("TabMAP");
        Assert.True(UnityHost.Find("MapView").activeSelf);
        Assert.False(UnityHost.Find("MineView").activeSelf);
        GameObject label = UnityHost.Find("MapView/BuildingText");
        UnityHost.Run(0.2f);
        Vector3 before = label.transform.position;
        // When MineItem0 moves, the building label moves too, so the label follows the mine item.
        UnityHost.Find("MapView/MineItem0").transform.position += Vector3.right;
        UnityHost.Run(0.2f);
        Assert.NotEqual(before, label.transform.position);

        MineController mine = GameManager.instance.listMine[0];
        // The mine is scrolled to room 10 before the fight is forced. Returning to the mine tab
        // must show the room the event is held in.
        mine.MoveToRoomIndex(10);
        GameManager.instance.FightNow();
        UnityHost.Run(0.2f);
        GameManager.instance.StartMonsterEvent();
        GameScene.Click("TabMINE");
        Assert.True(UnityHost.Find("MineView").activeSelf);
        Assert.True(mine.listRoom[GameManager.instance.MonsterEvent.roomID].IsShow);
    }

    [Fact]
    public void MapLabelsTheCurrentMineByName()
    {
        TestPrefs.Fresh();
        Constant.SetBoolPref("manager_tut", true);
        // CurrentMineIndex is set before the load, so the map labels mine 1 by its name.
        GameManager.CurrentMineIndex = 1;
        GameScene.Load(false);
        GameScene.Click("TabMAP");
        Assert.Equal("Crystal Mine", GameScene.Text("MapView/BuildingText/textMess"));
    }
}
