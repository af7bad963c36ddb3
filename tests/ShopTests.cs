/*
 * Drives the game scene by clicking named UI objects and checks what the shop produces: cash and
 * gold after packs, guardian counts after chests, chest cards across seeds, packs won by ads or
 * payment, the dog trial, the ended event, and the update and ad-button prompts. Each test loads
 * the scene first, then sets prefs or cash, and reads results from the static GameManager,
 * VangManager and GameData singletons.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ShopTests
{
    static GameManager Game { get { return GameManager.instance; } }
    static VangManager Wallet { get { return VangManager.GetInstance(); } }
    /// <summary>
    /// Counts the saved manager list, so chest rewards show up as growth in this number.
    /// </summary>
    static int Guardians { get { return GameData.GetInstance().listManagerData.listManager.Count; } }

    /// <summary>
    /// Cash is set after the scene loads and before the shop opens, so the shop starts with the
    /// chosen amount.
    /// </summary>
    static void OpenShop(int cash)
    {
        GameScene.Load();
        Wallet.TotalTien = cash;
        GameScene.Click("ShopButton");
    }

    [Fact]
    public void CoinPackIsBoughtWithCash()
    {
        OpenShop(600);
        GameScene.Click("COIN_PACK1");
        GameScene.Click("PopupConfirm/btYes");
        // COIN_PACK1 costs 50 cash: 600 - 50 = 550, and its gold is at least 9000 times the
        // current income.
        Assert.Equal(550, Wallet.TotalTien);
        Assert.True(Wallet.GetVang() >= 9000 * Game.GetCurrentIncome());
    }

    [Fact]
    public void ChestIsBoughtAndOpenedToTheEnd()
    {
        OpenShop(15);
        int before = Guardians;
        GameScene.Click("CHEST_PACK1");
        GameScene.Click("PopupChestInfo/buttonBuy");
        // With 15 cash, the chest costs 10, leaving 5, and it adds five guardians.
        Assert.Equal(5, Wallet.TotalTien);
        Assert.Equal(before + 5, Guardians);
        GameObject rewards = UnityHost.Find("PopupOpenChest/rewardView");
        // Taps the open-chest popup at most ten times and runs the host for two units after each
        // tap, until the reward view appears; the cap keeps the loop finite.
        for (int i = 0; i < 10 && !rewards.activeInHierarchy; i++)
        {
            GameScene.Click("PopupOpenChest");
            UnityHost.Run(2);
        }
        Assert.True(rewards.activeInHierarchy);
        GameScene.Click("PopupOpenChest/rewardView/btClose");
        // A second buy with only 5 cash is refused, so the guardian count stays the same and the
        // message is shown.
        GameScene.Click("CHEST_PACK1");
        GameScene.Click("PopupChestInfo/buttonBuy");
        Assert.Equal(before + 5, Guardians);
        Assert.Equal("Not enough cash!", Game.textMessage.text);
    }

    [Fact]
    public void ChestOddsGiveTheirCardsByKind()
    {
        GameScene.Load();
        // Forty fixed seeds make the draws repeatable while covering many outcomes: CHEST_PACK1
        // gives 5 cards with a rare, CHEST_PACK2 gives 10 with an epic, and CHEST_PACK3 gives 10
        // with at least five epics and no commons.
        for (int seed = 0; seed < 40; seed++)
        {
            Random.InitState(seed);
            Game.popupChestOpen.Init(ShopItem.ItemType.CHEST_PACK1, 0);
            Assert.Equal(5, Game.popupChestOpen.listManager.Count);
            Assert.Contains(Game.popupChestOpen.listManager, m => m.type == ManagerData.TYPE.RARE);
            Game.popupChestOpen.Init(ShopItem.ItemType.CHEST_PACK2, 0);
            Assert.Equal(10, Game.popupChestOpen.listManager.Count);
            Assert.Contains(Game.popupChestOpen.listManager, m => m.type == ManagerData.TYPE.EPIC);
            Game.popupChestOpen.Init(ShopItem.ItemType.CHEST_PACK3, 0);
            Assert.Equal(10, Game.popupChestOpen.listManager.Count);
            Assert.True(Game.popupChestOpen.listManager.Count(m => m.type == ManagerData.TYPE.EPIC) >= 5);
            Assert.DoesNotContain(Game.popupChestOpen.listManager, m => m.type == ManagerData.TYPE.COMMON);
        }
    }

    [Fact]
    public void PackRefusedByStoreThenGotByItsAds()
    {
        GameScene.Load();
        Constant.SetIntPref("realDay", 2);
        GameScene.Click("ShopButton");
        int before = Guardians;
        GameScene.Click("START_PACK");
        Assert.False(Game.isStartPack);
        Assert.Equal(before, Guardians);
        // The store refuses the purchase, so the pack is neither flagged nor granted.
        Assert.StartsWith("Purchase failed", Game.textMessage.text);
        for (int i = 0; i < 3; i++)
        {
            GameScene.Click("START_PACK/btAds");
        }
        // Reopening the shop shows that the three ads were kept, because the counter reads 12;
        // thirteen more ad clicks then grant 150 cash and one guardian.
        GameScene.Click("PopupShop/btClose");
        GameScene.Click("ShopButton");
        Assert.Equal("12", GameScene.Text("START_PACK/textAdsValue"));
        for (int i = 0; i < 13; i++)
        {
            GameScene.Click("START_PACK/btAds");
        }
        Assert.True(Game.isStartPack);
        Assert.Equal(150, Wallet.TotalTien);
        Assert.Equal(before + 1, Guardians);
        Assert.True(Game.popupPurchaseComplete.gameObject.activeSelf);
    }

    [Fact]
    public void PaidPurchaseGrantsThePack()
    {
        OpenShop(0);
        // Calls the purchase handler directly with a dog_pack product, without using the shop UI;
        // iap_score goes from 0 to 1.
        IAPManager.Instance.ProcessPurchase(new PurchaseEventArgs(new Product("dog_pack")));
        Assert.True(Game.isDogPack);
        Assert.Equal(1, Constant.GetIntPref("iap_score", 0));
    }

    [Fact]
    public void TrialGivesDogBoostFreeThenByAdsUpToTheLimit()
    {
        GameScene.Load();
        GameScene.Click("BtDogTrial");
        GameScene.Click("PopupTrial/btFree");
        Assert.True(BoostManager.IsBoost(BoostManager.BoostType.DOG));
        // The trial button can't be pressed while the free boost runs; running 300 units lets the
        // boost end.
        Assert.False(UnityHost.Press("BtDogTrial"));
        UnityHost.Run(300);
        int limit = DALVEREX_BaseGameDataMethodExtension.GetLimitedAdsUse(DALVEREX_BaseGameData.TypeADSPosition.TRY_DOG);
        // Setting the count to one below the ad limit leaves one ad use: the trial button shows
        // once, then hides after it is used.
        Constant.SetIntPref("BoostTimeDog", limit - 1);
        GameScene.Click("BtDogTrial");
        Assert.True(Game.popupTrial.btTrial.activeSelf);
        GameScene.Click("PopupTrial/btTrial");
        UnityHost.Run(300);
        GameScene.Click("BtDogTrial");
        Assert.False(Game.popupTrial.btTrial.activeSelf);
    }

    [Fact]
    public void ChristmasEventHasEnded()
    {
        GameScene.Load();
        GameScene.Click("NoelIcon");
        Assert.False(UnityHost.Find("PopupNoel").activeSelf);
        Assert.Equal("Event ended!", Game.textMessage.text);
    }

    [Fact]
    public void UpdatePromptShowsAfterOfflineWhenRemoteVersionIsNewer()
    {
        // Runs once with the remote version equal to the local one and once with it one higher;
        // only the higher one shows the update popup after collecting.
        foreach (int version in new[] { Constant.VERSION_CODE, Constant.VERSION_CODE + 1 })
        {
            TestPrefs.Fresh();
            UnityHost.Reset();
            // A ten-minute-old offline time and a nonzero rate make the offline popup open on
            // load.
            Constant.SetStringPref("offline_time", System.DateTime.Now.AddMinutes(-10).ToString());
            Constant.SetStringPref("vang_per_s_raw0", "1");
            GameScene.Load(false);
            RemoteConfigController.GetInstance()._VersionCode = version;
            Assert.True(Game.popupOffline.gameObject.activeSelf);
            GameScene.Click("PopupOffline/btCollect");
            Assert.Equal(version > Constant.VERSION_CODE, UnityHost.Find("PopupUpdate").activeSelf);
        }
    }

    [Fact]
    public void PackAdButtonShowsFromTheSecondDayPlayed()
    {
        OpenShop(0);
        // The pack's ad button is hidden on the first day; an old last_play_day and a reload make
        // it show, while the coin pack's ad button still can't be pressed.
        Assert.False(UnityHost.Find("START_PACK/btAds").activeSelf);
        Constant.SetStringPref("last_play_day", "2000-01-01");
        GameScene.Load(false);
        GameScene.Click("ShopButton");
        Assert.True(UnityHost.Find("START_PACK/btAds").activeSelf);
        Assert.False(UnityHost.Press("COIN_PACK1/btAds"));
    }
}
