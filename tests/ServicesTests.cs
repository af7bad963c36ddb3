/*
 * These tests check side services mostly through console output and static lists: the sound and
 * music switches, notifications on pause and quit, the rate prompt, the typed intro text,
 * scrolling background offsets, the maximum affordable upgrade, and forced interstitial ads.
 * Output swaps Console.Out for a StringWriter while the action runs. It restores the writer in
 * finally, so a failing action does not leave output redirected, and returns what was written.
 */
using System;
using System.IO;
using Assets.SimpleAndroidNotifications;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ServicesTests
{
    static string Output(Action action)
    {
        StringWriter log = new StringWriter();
        TextWriter output = Console.Out;
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(output);
        }
        return log.ToString();
    }

    [Fact]
    public void SoundOffSilencesSoundsAndSurvivesARestart()
    {
        GameScene.Load();
        Assert.Contains("Sound: victory", Output(() => UnityHost.Find("PlaySound").SendMessage("Play", "victory")));
        // Sound is switched off before the restart; afterwards playing a sound writes no "Sound:"
        // line.
        GameScene.Click("SoundManager/btSound");
        GameScene.Load(false);
        Assert.DoesNotContain("Sound:", Output(() => UnityHost.Find("PlaySound").SendMessage("Play", "victory")));
        // Music is turned off and then back on, and turning it on again plays "Bg".
        GameScene.Click("SoundManager/btMusic");
        Assert.Contains("Sound: Bg", Output(() => GameScene.Click("SoundManager/btMusic")));
    }

    [Fact]
    public void PauseSchedulesTheOfflineNotificationAndReturnCancelsIt()
    {
        GameScene.Load();
        // The list is cleared first so that only the notification scheduled by this pause is
        // counted.
        NotificationManager.Scheduled.Clear();
        UnityHost.Pause(true);
        Assert.Single(NotificationManager.Scheduled);
        Assert.Equal("offline", NotificationManager.Scheduled[0].CallbackData);
        UnityHost.Pause(false);
        Assert.Empty(NotificationManager.Scheduled);
        // With OpenedFrom set to the offline notification, resuming logs push_notification.
        NotificationManager.OpenedFrom = new Assets.SimpleAndroidNotifications.Data.NotificationCallback { Data = "offline" };
        Assert.Contains("push_notification", Output(() => UnityHost.Pause(false)));
    }

    [Fact]
    public void RatePromptStopsAfterThreeNotGoodOrFiveStars()
    {
        GameScene.Load();
        // Three "not good" answers stop the prompt. After a reload, five stars opens the market
        // link, and IsRate stays true.
        for (int i = 0; i < 3; i++)
        {
            Assert.False(PopupRate.IsRate());
            GameManager.instance.popupRate.Active();
            GameScene.Click("PopupRate/btNotGood");
        }
        Assert.True(PopupRate.IsRate());
        GameScene.Load();
        GameManager.instance.popupRate.Active();
        Assert.Contains("OpenURL: market://", Output(() => GameScene.Click("PopupRate/btFiveStars")));
        Assert.True(PopupRate.IsRate());
    }

    [Fact]
    public void AutoPlayTextTypesOutAndATapShowsAll()
    {
        GameScene.Load();
        UnityHost.Run(0.3f);
        string typed = GameScene.Text("IntroText");
        // After 0.3 s only a prefix of 1 to 7 characters is shown. A mouse press and one frame
        // show the whole text.
        Assert.True(typed.Length > 0 && typed.Length < 8 && "Welcome, warden!".StartsWith(typed));
        UnityHost.PressMouse();
        UnityHost.Frame();
        Assert.Equal("Welcome, warden!", GameScene.Text("IntroText"));
    }

    [Fact]
    public void BackgroundOffsetsMoveAndArePutBack()
    {
        GameScene.Load();
        Material sky = UnityHost.Find("Sky").GetComponent<Image>().material;
        Material ground = UnityHost.Find("Ground").GetComponent<Image>().material;
        UnityHost.Run(2);
        // Both offsets move within two seconds. Disabling Ground sets its offset back to zero.
        Assert.NotEqual(Vector2.zero, sky.mainTextureOffset);
        Assert.NotEqual(Vector2.zero, ground.GetTextureOffset("_MainTex"));
        UnityHost.Find("Ground").SetActive(false);
        Assert.Equal(Vector2.zero, ground.GetTextureOffset("_MainTex"));
    }

    [Fact]
    public void MaxUpgradeIsTheLastLevelTheCoinsPayFor()
    {
        TestPrefs.Fresh();
        float discount = Constant.GetSkill_CurrentUpgradeValue(Constant.SKILL_TYPE.UPGRADE_DISCOUNT);
        // Coins just short of the discounted cost with third argument 16 allow 12 upgrades, one
        // fewer than 16 − 3.
        VangManager.GetInstance().AddVang(DALVEREX_FormulaSystem.EconomyMutipleUpgradeCost(0, 3, 16) * discount * 0.999);
        Assert.Equal(12, Constant.GetMaxUpgradeTime(0, 3));
        // A whole block of ten levels but not the next level: the whole block.
        VangManager.GetInstance().SpendVang(VangManager.GetInstance().GetVang());
        VangManager.GetInstance().AddVang(DALVEREX_FormulaSystem.EconomyMutipleUpgradeCost(0, 3, 13) * discount * 1.001);
        Assert.Equal(10, Constant.GetMaxUpgradeTime(0, 3));
    }

    [Fact]
    public void StartCancelsTheNotificationScheduledAtQuit()
    {
        GameScene.Load();
        UnityHost.Quit();
        // Quitting schedules one notification, and the next start cancels it.
        Assert.Single(NotificationManager.Scheduled);
        GameScene.Load(false);
        Assert.Empty(NotificationManager.Scheduled);
    }

    [Fact]
    public void InterstitialIsForcedAtTheFourthChanceAfterFiveMinutes()
    {
        TestPrefs.Fresh();
        Constant.SetBoolPref("manager_tut", true);
        // Mine 0 is given a raw coin rate so an hour away earns offline coins to collect.
        Constant.SetStringPref("vang_per_s_raw0", "1");
        // canForceAds is private and static, so it is set through reflection before the scene
        // loads.
        typeof(AdManager).GetField("canForceAds", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, true);
        GameScene.Load(false);
        for (int i = 0; i < 6; i++)
        {
            // A return after an hour away shows the offline coins; collecting them is a chance.
            UnityHost.Pause(true);
            Constant.SetStringPref("offline_time", DateTime.Now.AddHours(-1).ToString());
            UnityHost.Pause(false);
            string log = Output(() => GameScene.Click("PopupOffline/btCollect"));
            // Only the fifth collect (i == 4) logs an interstitial. The 300 seconds run after the
            // first collect passes the five-minute mark before it.
            Assert.Equal(i == 4, log.Contains("Ad: interstitial"));
            if (i == 0)
            {
                UnityHost.Run(300);
            }
        }
    }
}
