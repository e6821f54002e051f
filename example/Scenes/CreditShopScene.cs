// The credit shop and the free-bucks screens of the main scene: "creditShop" (CreditShopUI
// with its price texts, CreditUI with two DCNumberCounting labels), "rewardBucks" (RewardAdBucksUI with its
// timer tabs) and the main screen's hover button (RewardAdsHoverUI). Add() puts them into the boot scene;
// the main screen's "bt-creditShop" and "bt-rewardBucks" buttons open the screens.
using System;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;

public static class CreditShopScene
{
    public static CreditShopUI Shop;
    public static CreditUI Credit;
    public static RewardAdBucksUI RewardUI;
    public static RewardAdsHoverUI Hover;
    public static CoverWatch Cover;
    public static int AdmobPlays;

    public static void Add()
    {
        if (!Boot.Extras.Contains(Build)) Boot.Extras.Add(Build);
    }

    // Boots on the data folder with these screens and opens one as the player does from the main screen.
    public static void Open(string dataDir, string button)
    {
        Add();
        Boot.Run(dataDir);
        // No script of the project requests the ads on the main screen (AdmobHandler leaves it to the caller):
        // the scene does, once it is up.
        AdmobHandler.Instance.PreloadingBanner();
        EngineLoop.RunUntil(() => AdmobHandler.Instance.IsReady(), 2f);
        MainScene.Open(button);
    }

    static void Build()
    {
        AdmobPlays = 0;
        RewardBasedVideoAd.Instance.OnAdStarted -= CountAdmob;
        RewardBasedVideoAd.Instance.OnAdStarted += CountAdmob;
        Cover = MainScene.CoverInteract.AddComponent<CoverWatch>();

        var shop = MainScene.Screen("creditShop", UIPlacement.PlaceType.Instance);
        Shop = Host.Wire(shop.AddComponent<CreditShopUI>(), 5);
        Credit = Host.Add<CreditUI>("credit", shop.transform);
        Credit.bucksNum = Number("bucksNum", Credit.transform);
        Credit.coinNum = Number("coinNum", Credit.transform);

        var reward = MainScene.Screen("rewardBucks", UIPlacement.PlaceType.Overlay);
        RewardUI = Host.Wire(reward.AddComponent<RewardAdBucksUI>(), 2);
        Hover = Host.Wire(Host.Add<RewardAdsHoverUI>("rewardAdsHover", MainScene.Main.transform), 2);
    }

    static void CountAdmob(object sender, EventArgs e) { AdmobPlays++; }

    static DCNumberCounting Number(string name, Transform parent)
    {
        var n = Host.Make(name, parent, typeof(Text), typeof(DCNumberCounting)).GetComponent<DCNumberCounting>();
        n.numLabel = n.GetComponent<Text>();
        n.shortingLimit = 99999;
        return n;
    }

    // ---- what the jobs print ----

    public static UserData User { get { return DataClass.Instance.userData; } }

    public static string Money() { return "bucks " + User.Bucks + ", coin " + User.Coin; }

    public static string Labels() { return "bucks " + Credit.bucksNum.Text + ", coin " + Credit.coinNum.Text; }

    public static string Prices() { return string.Join(", ", Shop.inappCostText.Select((t, i) => i + " " + t.text)); }

    public static string Tab(DCTab tab) { return tab.tabs[1].activeSelf ? "ready" : tab.tabs[0].activeSelf ? "waiting" : "none"; }

    public static string Timer()
    {
        string screen = Tab(RewardUI.timerTab);
        return "screen " + screen + " (" + (screen == "waiting" ? RewardUI.timerText.text + ", gauge " + RewardUI.timeGauge.fillAmount.ToString("0.00") + ", " : "")
            + "remain " + RewardUI.GetRemainTime().ToString("0") + " s), hover " + Tab(Hover.timerTab) + " (remain " + Hover.GetRemainTime().ToString("0") + " s)";
    }

    public static string LastAd()
    {
        double t = User.LastRewardAdBucksTime;
        return t == 0 ? "never" : DateTime.FromOADate(t).ToString("yyyy-MM-dd HH:mm:ss");
    }
}

// Host part: counts how often the object it sits on (the interaction cover) was opened and closed.
public class CoverWatch : MonoBehaviour
{
    public int opened, closed;

    void OnEnable() { opened++; }
    void OnDisable() { closed++; }
}
