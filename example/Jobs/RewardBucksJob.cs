// Free bucks by ad: `reward-bucks`: the free-bucks screen's button plays a rewarded ad (AdMob first,
// else Unity Ads) and gives 5 bucks, then the 30-minute wait starts; a second press within it (here and on
// the main screen's hover button) gives nothing.
using System;
using UnityEngine;

public static class RewardBucksJob
{
    public static void Run(string[] args)
    {
        CreditShopScene.Open(Host.DataDir(args), "bt-rewardBucks");
        EngineLoop.Run(0.3f);
        var u = CreditShopScene.User;
        Host.Log("before", "bucks " + u.Bucks + ", last reward ad " + CreditShopScene.LastAd());
        Host.Log("timer", CreditShopScene.Timer());
        Host.Log("ads ready", "admob " + AdmobHandler.Instance.IsReady() + ", unity " + UnityAdsHandler.Instance.IsReady());
        Press("press", CreditShopScene.RewardUI.ButtonAct_GetReward);
        EngineLoop.Run(1.5f);
        Host.Log("timer", CreditShopScene.Timer());
        Press("press again", CreditShopScene.RewardUI.ButtonAct_GetReward);
        Press("hover press", CreditShopScene.Hover.ButtonAct_GetReward);
        ShopScene.End();
    }

    static void Press(string label, Action press)
    {
        var u = CreditShopScene.User;
        int bucks = u.Bucks, admob = CreditShopScene.AdmobPlays;
        double last = u.LastRewardAdBucksTime;
        press();
        EngineLoop.RunUntil(() => u.Bucks != bucks, 2f);
        if (u.Bucks == bucks && u.LastRewardAdBucksTime == last) { Host.Log(label, "nothing (bucks " + u.Bucks + ")"); return; }
        Host.Log(label, (CreditShopScene.AdmobPlays > admob ? "AdMob" : "Unity Ads") + " ad played, bucks " + bucks + " -> " + u.Bucks + ", last reward ad " + CreditShopScene.LastAd());
    }
}
