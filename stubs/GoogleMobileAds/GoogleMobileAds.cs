// Stand-in for Google Mobile Ads (GoogleMobileAds.Api): no network. Like the SDK, results arrive as later callbacks:
// a requested ad loads on the next engine frame (OnAdLoaded; it never fails), and a shown ad plays through on the
// next frame after Show (interstitial: opening, closed; rewarded video: opening, started, rewarded, closed).
// A shown ad is used up: IsLoaded is false until the next LoadAd has loaded.
using System;
using DG.Tweening;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) { }
    }

    public class AdRequest
    {
        public class Builder { public AdRequest Build() { return new AdRequest(); } }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);
        public AdSize(int width, int height) { }
    }

    public enum AdPosition { Top }

    public class AdFailedToLoadEventArgs : EventArgs { public string Message { get; } }

    public class Reward : EventArgs { public string Type { get; set; } public double Amount { get; set; } }

    /// <summary>Common part of the ad objects: load on the next frame, loaded state, the events.</summary>
    public abstract class AdBase
    {
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        protected bool loaded, destroyed;

        public bool IsLoaded() { return loaded; }

        protected void RequestLoad()
        {
            DOTween.NextFrame(() => { if (destroyed) return; loaded = true; Raise(OnAdLoaded); });
        }

        protected void Raise(EventHandler<EventArgs> e) { if (e != null) e(this, EventArgs.Empty); }
        protected void RaiseOpening() { Raise(OnAdOpening); }
        protected void RaiseClosed() { Raise(OnAdClosed); }
    }

    public class BannerView : AdBase
    {
        public bool IsShown { get; private set; }

        public BannerView(string adUnitId, AdSize size, AdPosition position) { IsShown = true; }
        public void LoadAd(AdRequest request) { RequestLoad(); }
        public void Show() { IsShown = !destroyed; }
        public void Hide() { IsShown = false; }
        public void Destroy() { destroyed = true; IsShown = false; loaded = false; }
    }

    public class NativeExpressAdView : BannerView
    {
        public NativeExpressAdView(string adUnitId, AdSize size, AdPosition position) : base(adUnitId, size, position) { }
    }

    public class InterstitialAd : AdBase
    {
        public InterstitialAd(string adUnitId) { }
        public void LoadAd(AdRequest request) { RequestLoad(); }

        public void Show()
        {
            if (!loaded || destroyed) return;
            loaded = false;
            DOTween.NextFrame(() => { RaiseOpening(); RaiseClosed(); });
        }

        public void Destroy() { destroyed = true; loaded = false; }
    }

    public class RewardBasedVideoAd
    {
        static RewardBasedVideoAd instance;
        public static RewardBasedVideoAd Instance { get { return instance ?? (instance = new RewardBasedVideoAd()); } }

        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdStarted, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;
        bool loaded;

        RewardBasedVideoAd() { }

        public bool IsLoaded() { return loaded; }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            DOTween.NextFrame(() => { loaded = true; Raise(OnAdLoaded); });
        }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            DOTween.NextFrame(() =>
            {
                Raise(OnAdOpening);
                Raise(OnAdStarted);
                if (OnAdRewarded != null) OnAdRewarded(this, new Reward { Type = "Reward", Amount = 1 });
                Raise(OnAdClosed);
            });
        }

        void Raise(EventHandler<EventArgs> e) { if (e != null) e(this, EventArgs.Empty); }
    }
}
