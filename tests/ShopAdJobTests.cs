/*
 * Each test opens the credit shop from a chosen main button in its own folder with debug logging
 * muted, then presses shop buttons and steps the engine loop to check currencies, reward timing
 * and ads. Purchases depend on PurchaseHandler's paid flag. AdmobPlays counts AdMob plays, so a
 * test can tell which network served a video. ADSController's private static counters persist
 * between tests, so they are set through reflection before the alternation and interstitial tests.
 */
using System;
using System.IO;
using System.Reflection;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;
using static TestHost;

// The credit-shop, reward-bucks and ad-test jobs and ADSController's rules: network alternation, interstitial every third game.
[Collection("engine")]
public class ShopAdJobTests : IDisposable
{
    readonly string dir = NewDir("shopad");

    /// <summary>
    /// Every test starts here: reset the loop, mute logging, then open the shop with the console
    /// captured.
    /// </summary>
    void Open(string button)
    {
        EngineLoop.Reset();
        Debug.Quiet = true;
        Quiet(() => CreditShopScene.Open(dir, button));
    }

    public void Dispose()
    {
        Debug.Quiet = false;
        Clean(dir);
    }

    static UserData U { get { return DataClass.Instance.userData; } }

    /// <summary>
    /// Writes a private static int field of ADSController by name; a misspelled name makes GetField
    /// return null and SetValue throw.
    /// </summary>
    static void SetStatic(string name, int value)
    {
        typeof(ADSController).GetField(name, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
    }

    [Fact]
    public void CreditShopBuysBucksOnlyWhenPaidAndExchangesCoins()
    {
        Open("bt-creditShop");
        var shop = CreditShopScene.Shop;
        Assert.Equal("$4.99", shop.inappCostText[1].text);
        // Before payment is marked, buying bucks grants nothing and closes the cover once, and
        // exchanging with no bucks grants no coins.
        shop.ButtonAct_Buck(1);
        Assert.Equal(0, U.Bucks);
        Assert.Equal(1, CreditShopScene.Cover.closed);
        shop.ButonAct_Coin(0);
        Assert.Equal(0, U.Coin);
        // Once paid, pack 1 grants 500 bucks. Exchange 2 turns 100 bucks into 10000 coins, and a
        // second of loop lets the animated counters reach 400 and 10000.
        PurchaseHandler.Instance.SetPaidForTest(true);
        shop.ButtonAct_Buck(1);
        Assert.Equal(500, U.Bucks);
        shop.ButonAct_Coin(2);
        EngineLoop.Run(1f);
        Assert.Equal(400, U.Bucks);
        Assert.Equal(10000, U.Coin);
        Assert.Equal("400", CreditShopScene.Credit.bucksNum.Text);
        Assert.Equal("10000", CreditShopScene.Credit.coinNum.Text);

        // shown again: the first value is shown at once and the next count starts from it
        var credit = CreditShopScene.Credit;
        credit.gameObject.SetActive(false);
        U.Coin = 50;
        credit.gameObject.SetActive(true);
        U.Coin = 60;
        // One step need not finish the count, so any value from 50 to 60 is accepted.
        EngineLoop.Step();
        Assert.InRange(long.Parse(credit.coinNum.Text), 50, 60);
    }

    [Fact]
    public void RewardBucksGivesFiveThenWaitsHalfAnHour()
    {
        Open("bt-rewardBucks");
        // 0.3 s lets the timer tab settle on ready before the button is pressed.
        EngineLoop.Run(0.3f);
        Assert.Equal("ready", CreditShopScene.Tab(CreditShopScene.RewardUI.timerTab));
        CreditShopScene.RewardUI.ButtonAct_GetReward();
        // The reward plays through AdMob and stamps the reward time as now, stored as an OLE date
        // double.
        Assert.True(EngineLoop.RunUntil(() => U.Bucks == 5, 2f));
        Assert.Equal(1, CreditShopScene.AdmobPlays);
        Assert.True((DateTime.Now - DateTime.FromOADate(U.LastRewardAdBucksTime)).TotalSeconds < 5);
        EngineLoop.Run(0.5f);
        Assert.Equal("waiting", CreditShopScene.Tab(CreditShopScene.RewardUI.timerTab));
        // The remaining wait is half an hour, 1800 s, minus the little time already elapsed.
        Assert.InRange(CreditShopScene.RewardUI.GetRemainTime(), 1790f, 1800f);
        // Both reward buttons are pressed during the wait, and bucks staying at 5 shows that
        // neither grants a second reward.
        CreditShopScene.RewardUI.ButtonAct_GetReward();
        CreditShopScene.Hover.ButtonAct_GetReward();
        EngineLoop.Run(1.5f);
        Assert.Equal(5, U.Bucks);
    }

    [Fact]
    public void AdTestButtonsRunTheAdsAndMusic()
    {
        Open("bt-rewardBucks");
        var test = Host.Add<GUITestButton>("GUITestButton");
        // Each label gets a second of loop, so the video request finishes before the show click
        // and music plays before the volume check.
        foreach (var label in new[] { "RequestRewardVideo", "ShowRewardVideo", "Play music 0" })
        {
            GUI.HostClick(label);
            EngineLoop.Run(1f);
        }
        Assert.Equal("success : True", ShopScene.Get<string>(test, "str"));
        Assert.Equal(0f, MusicManager.volume);
        // Destroying the banner first means the click must create and load a new one.
        AdmobHandler.Instance.DestroyBanner();
        GUI.HostClick("Show Admob banner");
        EngineLoop.Run(1f);
        var banner = ShopScene.Get<BannerView>(AdmobHandler.Instance, "bannerView");
        Assert.True(banner.IsShown && banner.IsLoaded());
    }

    [Fact]
    public void ShowVideoAlternatesBetweenNetworksWhenBothAreReady()
    {
        Open("bt-rewardBucks");
        // Setting the next network to 1 fixes the starting point. Each round waits for AdMob to be
        // ready, so the choice depends only on the alternation.
        SetStatic("nextVideoNetwork", 1);
        var got = new System.Collections.Generic.List<string>();
        for (int i = 0; i < 4; i++)
        {
            EngineLoop.RunUntil(() => AdmobHandler.Instance.IsReady(), 2f);
            int admob = CreditShopScene.AdmobPlays;
            ADSController.ShowVideo();
            EngineLoop.Run(0.7f);
            // A rise in AdmobPlays means AdMob served the video; otherwise it is counted as unity.
            got.Add(CreditShopScene.AdmobPlays > admob ? "admob" : "unity");
        }
        Assert.Equal(new[] { "admob", "unity", "admob", "unity" }, got);
    }

    [Fact]
    public void InterstitialShowsEveryThirdGameAndRetriesAfterAFailedShow()
    {
        Open("bt-rewardBucks");
        // With showCount zeroed, game 3 is the first to show an interstitial.
        SetStatic("showCount", 0);
        var admob = AdmobHandler.Instance;
        Func<bool> loaded = () => ShopScene.Get<InterstitialAd>(admob, "interstitial").IsLoaded();
        ADSController.RequestEndGameAds();
        EngineLoop.Step();
        // Games 1 and 2 leave the loaded ad in place, and game 3 shows and consumes it.
        ADSController.EndGameShowAds();
        ADSController.EndGameShowAds();
        Assert.True(loaded());
        ADSController.EndGameShowAds();
        Assert.False(loaded());
        // games 4-6 with nothing loaded: the third show fails, so game 7 tries again
        for (int i = 0; i < 3; i++) ADSController.EndGameShowAds();
        ADSController.RequestEndGameAds();
        EngineLoop.Step();
        Assert.True(loaded());
        ADSController.EndGameShowAds();
        Assert.False(loaded());
        // After a step the interstitial shown for game 7 is not reported as open.
        EngineLoop.Step();
        Assert.False(admob.isInterstitialOpen);
    }
}
