/*
 * These tests drive the guardian (manager) flows through the loaded scene: hiring and rejecting
 * candidates, assigning and removing guardians, firing them, buying slots, and the skills an
 * assigned guardian adds. Each test starts from fresh prefs through Load, which also sets
 * manager_tut so the tabs respond to clicks. The tests click scene paths and check both live
 * objects and the saved prefs. Calling Load(false) reloads the scene over the prefs already
 * written, which is how a restart is simulated. Guardians reads the hired count directly from
 * GameData's manager list.
 */
using System;
using UnityEngine;
using Xunit;

public class GuardianTests
{
    /// <summary>
    /// With fresh false the previous prefs are kept, so the call acts as a restart of the game
    /// rather than a new one.
    /// </summary>
    static void Load(bool fresh = true)
    {
        if (fresh)
        {
            TestPrefs.Fresh();
            Constant.SetBoolPref("manager_tut", true);
        }
        GameScene.Load(false);
    }

    static int Guardians() => GameData.GetInstance().listManagerData.listManager.Count;

    [Fact]
    public void CandidateIsHiredRejectedAndKeptAcrossRestarts()
    {
        Load();
        // timeNew is pushed seven hours into the past before the popup opens, and the test then
        // expects exactly three candidates in the grid.
        Constant.SetStringPref("timeNew", DateTime.Now.AddHours(-7).ToString());
        GameObject popup = UnityHost.Find("PopupCandidates");
        GameScene.Click("TabMINE");
        GameScene.Click("ButtonCandidate");
        UnityHost.Run(1);
        Assert.Equal(3, popup.GetComponent<PopupCandidates>().grid.childCount);
        GameScene.Click("PopupCandidates/grid/Candidate/btHire");
        Assert.Equal(1, Guardians());
        GameScene.Click("PopupCandidates/btBack");
        // The saved Slot0 candidate is rewritten with a startTime one minute in the past. After
        // the reload, the icon check expects child 2 of listRecuirt to be active and child 1 to be
        // hidden. The guardian hired earlier must still be there.
        CandidateData expired = CandidateData.FromJson(Constant.GetStringPref("Slot0", ""));
        expired.startTime = DateTime.Now.AddMinutes(-1).ToString();
        Constant.SetStringPref("Slot0", expired.ToJson());
        Load(false);
        UnityHost.Run(3);
        Transform icons = UnityHost.Find("ButtonCandidate/listRecuirt").transform;
        Assert.True(icons.GetChild(2).gameObject.activeSelf && !icons.GetChild(1).gameObject.activeSelf);
        Assert.Equal(1, Guardians());
    }

    [Fact]
    public void GuardianIsAssignedRemovedAndFired()
    {
        Load();
        // The second constructor argument is the value later read back as manage
        // (ReplacedGuardianLeavesTheCellAcrossRestarts expects 4 from the guardian built with 4).
        GameData.GetInstance().AddaManager(new ManagerData(ManagerData.TYPE.RARE, 3));
        RoomController room = GameManager.instance.listMine[0].listRoom[0];
        GameScene.Click("Room0/RoomUI/btGuardian");
        GameScene.Click("PopupChoseManager/grid/ButtonManager");
        GameScene.Click("PopupManagerDetail/btAssign");
        ManagerData data = room.manager;
        Assert.Equal(0, data.roomIndex);
        // The assignment is checked in the saved list_manager JSON as well as in memory, so it
        // would be kept across a restart.
        Assert.Contains("\"roomIndex\":0", Constant.GetStringPref("list_manager", ""));
        // The same guardian is opened again from the chooser, this time to remove it. Removing
        // clears the room's manager and sets the kept ManagerData's roomIndex back to -1.
        GameScene.Click("PopupChoseManager/grid/ButtonManager");
        GameScene.Click("PopupManagerDetail/btRemove");
        Assert.Null(room.manager);
        Assert.Equal(-1, data.roomIndex);
        GameScene.Click("TabMANAGER");
        GameScene.Click("PopupManager/grid/ButtonManager");
        GameScene.Click("PopupManagerDetail/btFire");
        // Firing asks for confirmation first, so the count stays at 1 until PopupConfirm's Yes is
        // clicked.
        Assert.Equal(1, Guardians());
        GameScene.Click("PopupConfirm/btYes");
        Assert.Equal(0, Guardians());
    }

    [Fact]
    public void FiredGuardianLeavesHisCellWhenTheMineShowsAgain()
    {
        Load();
        // The guardian is saved with roomIndex 0 and the scene is reloaded, so it sits in cell 0
        // from the start instead of being assigned through the popups.
        GameData.GetInstance().AddaManager(new ManagerData(ManagerData.TYPE.RARE, 3) { roomIndex = 0 });
        Load(false);
        GameScene.Click("TabMANAGER");
        GameScene.Click("PopupManager/grid/ButtonManager");
        GameScene.Click("PopupManagerDetail/btFire");
        GameScene.Click("PopupConfirm/btYes");
        // The cell is checked only after the mine tab is shown again; it must have no manager and
        // display "No guardian".
        GameScene.Click("TabMINE");
        Assert.Null(GameManager.instance.listMine[0].listRoom[0].manager);
        Assert.Equal("No guardian", GameScene.Text("Room0/RoomUI/textGuardian"));
    }

    [Fact]
    public void SlotsCountAndCostCash()
    {
        Load();
        // Both slot prefs are preset before any purchase, and the final expected slot total below
        // includes them.
        Constant.SetIntPref("free_slot", 2);
        Constant.SetIntPref("bonus_slot", 1);
        GameScene.Click("ButtonCandidate");
        GameScene.Click("PopupCandidates/newRecruit");
        GameScene.Click("PopupMoreCandidate/btBuy");
        GameScene.Click("TabMANAGER");
        GameScene.Click("PopupManager/btMoreSlot");
        GameScene.Click("PopupMoreSlot/btCash");
        // With no cash the slot purchase fails with a message and recuirt_slot stays 0. After
        // TotalTien is set to 150, the same click succeeds.
        Assert.Equal("Not enough cash", GameScene.Text("Game/textMessage"));
        Assert.Equal(0, Constant.GetIntPref("recuirt_slot", 0));
        VangManager.GetInstance().TotalTien = 150;
        GameScene.Click("PopupMoreSlot/btCash");
        Assert.Equal(Constant.MAX_MANAGER + 4, PopupManager.GetMaxManagerSlot());
        // Every slot is filled, and then one more hire is tried. The candidate stays saved in
        // Slot0 and the guardian count does not rise past the maximum.
        for (int i = 0; i < PopupManager.GetMaxManagerSlot(); i++)
        {
            GameData.GetInstance().AddaManager(new ManagerData(ManagerData.TYPE.COMMON, 1));
        }
        GameScene.Click("TabMINE");
        GameScene.Click("ButtonCandidate");
        UnityHost.Run(1);
        GameScene.Click("PopupCandidates/grid/Candidate/btHire");
        Assert.NotEqual("", Constant.GetStringPref("Slot0", ""));
        Assert.Equal(PopupManager.GetMaxManagerSlot(), Guardians());
    }

    [Fact]
    public void ReplacedGuardianLeavesTheCellAcrossRestarts()
    {
        Load();
        GameData.GetInstance().AddaManager(new ManagerData(ManagerData.TYPE.RARE, 4));
        // A COMMON guardian already holds cell 0 when the RARE one (manage 4) is assigned to it.
        GameData.GetInstance().AddaManager(new ManagerData(ManagerData.TYPE.COMMON, 1) { roomIndex = 0 });
        Load(false);
        GameScene.Click("Room0/RoomUI/btGuardian");
        GameScene.Click("PopupChoseManager/grid/ButtonManager");
        GameScene.Click("PopupManagerDetail/btAssign");
        // After the restart, cell 0 holds the manage 4 guardian, and the replaced one at list
        // index 1 is saved as unassigned (-1).
        Load(false);
        Assert.Equal(4, GameManager.instance.listMine[0].listRoom[0].manager.manage);
        Assert.Equal(-1, GameData.GetInstance().listManagerData.listManager[1].roomIndex);
    }

    [Fact]
    public void RecruitAdsStopAtTheLimitAndComeBackAfterTheCooldown()
    {
        Load();
        GameScene.Click("ButtonCandidate");
        // There are four ad clicks, but the saved count stops at 3.
        for (int i = 0; i < 4; i++)
        {
            GameScene.Click("PopupCandidates/btAds");
        }
        Assert.Equal(3, Constant.GetIntPref("ads_count_recuirt"));
        GameScene.Click("PopupCandidates/btBack");
        // ads_time_recuirt is set one second in the past to end the cooldown. Reopening the popup
        // resets the count to 0 and restores the "Skip Recruit" label.
        Constant.SetStringPref("ads_time_recuirt", DateTime.Now.AddSeconds(-1).ToString());
        GameScene.Click("ButtonCandidate");
        UnityHost.Run(1);
        Assert.Equal(0, Constant.GetIntPref("ads_count_recuirt"));
        Assert.Equal("Skip Recruit", GameScene.Text("PopupCandidates/textAds"));
    }

    [Fact]
    public void RejectAllLeavesNoCandidate()
    {
        Load();
        Constant.SetStringPref("timeNew", DateTime.Now.AddHours(-7).ToString());
        GameScene.Click("ButtonCandidate");
        UnityHost.Run(1);
        GameScene.Click("PopupCandidates/btRejectAll");
        // Press returns false when the path cannot be pressed, so this confirms that no candidate
        // is left to hire after reject all.
        Assert.False(UnityHost.Press("PopupCandidates/grid/Candidate/btHire"));
    }

    // Damage the room's guardian alone deals to a day-30 boss (attack 53) in that many seconds.
    static int DamageDealt(RoomController room, int seconds)
    {
        MonsterEvent fight = new MonsterEvent(room, 0, 30);
        fight.DoUpdate(seconds);
        // The result is the hit points the first enemy has lost, so only damage dealt during
        // DoUpdate counts.
        return fight.listEnemy[0].maxHp - fight.listEnemy[0].hp;
    }

    [Fact]
    public void SkillsWorkWhileAssigned()
    {
        Load();
        Constant.SetFloatPref("RoomHappy_0", 60);
        // The guardian is EPIC, with INCOME and DAMAGE abilities at rate 50 each, and is placed in
        // cell 0 before the reload so its skills apply from the start.
        GameData.GetInstance().AddaManager(new ManagerData(ManagerData.TYPE.EPIC, 5) { roomIndex = 0, healthBase = 100,
            abilityType = ManagerData.AbilityType.INCOME, abilityType1 = ManagerData.AbilityType.DAMAGE, abilityRate = 50, abilityRate1 = 50 });
        Load(false);
        RoomController room = GameManager.instance.listMine[0].listRoom[0];
        // hit is the expected damage per second without a DAMAGE ability: four times the
        // guardian's control. For example, control 10 gives hit 40, so one second with DAMAGE at
        // rate 50 must deal 60.
        int hit = room.manager.GetControl() * 4;
        Assert.Equal(1.5 * 1.5 * DALVEREX_FormulaSystem.EconomyIncomeValue(0, 1), room.GetIncome(), 6);
        Assert.Equal(hit * 3 / 2, DamageDealt(room, 1));
        // The abilities are switched to HAPPY and HEALTH on the live object. Feeding must then add
        // 25 × 1.5 to the preset 60 happiness, giving 97.5.
        room.manager.abilityType = ManagerData.AbilityType.HAPPY;
        room.manager.abilityType1 = ManagerData.AbilityType.HEALTH;
        room.Feed();
        Assert.Equal(60 + 25 * 1.5, room.TotalHappy, 1);
        // With no DAMAGE ability left, three seconds deal exactly three plain hits; with control
        // 10 that is 120.
        Assert.Equal(hit * 3, DamageDealt(room, 3));
    }
}
