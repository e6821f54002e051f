// Ad test screen: `ad-test "label" …`: GUITestButton's OnGUI runs each frame; each given label is a
// click on that GUI button, then the screen's label and the ads' and music's state are printed.
using System;
using GoogleMobileAds.Api;
using UnityEngine;

public static class AdTestJob
{
    public static void Run(string[] args)
    {
        var labels = Host.Steps(args);
        Boot.Run(Host.DataDir(args));
        var test = Host.Add<GUITestButton>("GUITestButton");
        test.sound = Resources.Load<AudioClip>("sound/test");
        EngineLoop.Step();
        var admob = AdmobHandler.Instance;
        foreach (var label in labels)
        {
            GUI.HostClick(label);
            EngineLoop.Run(1f);
            Host.Log("[" + label + "]", "label \"" + ShopScene.Get<string>(test, "str") + "\"");
            var banner = ShopScene.Get<BannerView>(admob, "bannerView");
            var inter = ShopScene.Get<InterstitialAd>(admob, "interstitial");
            Host.Log("  ads", "banner " + (banner == null ? "none" : banner.IsShown ? "shown" : "hidden") + ", interstitial " + (inter == null ? "none" : inter.IsLoaded() ? "loaded" : "not loaded")
                + (admob.isInterstitialOpen ? " (open)" : "") + ", reward video " + (admob.IsReady() ? "ready" : "not ready"));
            Host.Log("  music", (MusicManager.clip == null ? "no clip" : MusicManager.clip.name) + ", volume " + MusicManager.volume);
        }
    }
}
