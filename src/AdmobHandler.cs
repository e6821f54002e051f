/*
 * Manages AdMob banner, interstitial and rewarded-video ads through one scene-wide Instance; the
 * first copy to wake keeps it and later copies destroy their GameObject. Start initializes the
 * SDK, and PreloadingBanner then requests a hidden banner, an interstitial and a reward video in
 * turn. Interstitial and reward loads are each guarded by a loading flag that is set when a load
 * starts and cleared by the loaded or failed handler, so repeat requests while a load is pending
 * do nothing. For rewards, ShowRewardVideo stores the caller's callback, the Rewarded handler
 * marks success, and the Closed handler requests the next video and reports the result to the
 * stored callback 0.5 s later. Every ad unit and the app ID are taken from the Android fields.
 */
using System.Collections;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using UnityEngine;

public class AdmobHandler : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake and left in place, so other scripts reach this handler through it; a
    /// second handler in a later scene never replaces it.
    /// </summary>
    static public AdmobHandler Instance = null;

    private BannerView bannerView;
    private BannerView bannerRectangleView;
    private InterstitialAd interstitial;
    private InterstitialAd interstitialGift;
    /// <summary>
    /// Holds the shared RewardBasedVideoAd.Instance once a request is made, and is set back to null
    /// when a video starts, so IsReady reads false until the next RequestRewardVideo.
    /// </summary>
    private RewardBasedVideoAd rewardVideo;

    /// <summary>
    /// Reset to false when a video starts and set true by the Rewarded handler; CheckRewardSuccess
    /// reads it after the video closes.
    /// </summary>
    private bool rewardSuccess = false;

    /// <summary>
    /// True from the interstitial's Opened event to its Closed event, so other code can poll
    /// whether an interstitial covers the game.
    /// </summary>
    public bool isInterstitialOpen = false;


    [Header("Admob Android 아이디")]
    public string admobIdAndroid;
    [Header("Admob iOS 아이디")]
    public string admobIdIOS;

    [Header("Banner 아이디 (안드로이드)")]
    public string bannerAndroid;
    [Header("Banner 아이디 (iOS)")]
    public string bannerIOS;

    [Header("Interstitial 아이디 (안드로이드)")]
    public string interstitialAndroid;
    [Header("Interstitial 아이디 (iOS)")]
    public string interstitialIOS;

    [Header("Reward Video 아이디 (안드로이드)")]
    public string rewardAndroid;
    [Header("Reward Video 아이디 (iOS)")]
    public string rewardIOS;

    /// <summary>
    /// Each flag stays true from LoadAd until the matching loaded or failed handler runs; while it
    /// is true, RequestInterstitial or RequestRewardVideo returns without starting a load.
    /// </summary>
    private bool loadingInter = false;
    private bool loadingReward = false;

    /// <summary>
    /// Only the most recent callback passed to ShowRewardVideo is kept; it is called with false at
    /// once when no video is loaded, or with rewardSuccess after the video closes.
    /// </summary>
    System.Action<bool> rewardAction = null;

    /// <summary>
    /// Created only by RequestNativeExpressAdView and used as-is by the Show, Hide and Destroy
    /// methods below.
    /// </summary>
    private NativeExpressAdView nativeExpressAdView;

    void Awake()
    {
        if (Instance != null)
        {
            Destroy(this.gameObject);
        }
        else
        {
            Instance = this;
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        InitAdmob();
    }
    // 광고 초기 세팅
    void InitAdmob()
    {
        // The Android app ID is the one passed to the SDK on every platform.
        string adid = admobIdAndroid;

        // Initialize the Google Mobile Ads SDK.
        MobileAds.Initialize(adid);
    }

    public void PreloadingBanner()
    {
        // Starts SequenceAd, which preloads all three ad kinds, not only the banner.
        StartCoroutine(SequenceAd());
    }

    IEnumerator SequenceAd()
    {
        // Requests are spaced 0.3 s apart, so the reward request starts about 0.9 s after
        // PreloadingBanner; RequestBanner runs with its default isShow false, so the banner loads
        // hidden.
        yield return new WaitForSeconds(0.3f);
        RequestBanner();
        yield return new WaitForSeconds(0.3f);
        RequestInterstitial();
        yield return new WaitForSeconds(0.3f);
        RequestRewardVideo();
    }



    /// <summary>
    /// The reward handlers hang on the shared RewardBasedVideoAd singleton rather than on a
    /// per-request object, so they are attached here once and not in RequestRewardVideo. While this
    /// component is disabled no reward event reaches it, so loadingReward and rewardSuccess stop
    /// updating.
    /// </summary>
    void OnEnable()
    {
        // Rewarded Video AD 설정
        RewardBasedVideoAd.Instance.OnAdLoaded += this.HandleRewardBasedVideoLoaded;
        RewardBasedVideoAd.Instance.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
        RewardBasedVideoAd.Instance.OnAdOpening += this.HandleRewardBasedVideoOpened;
        RewardBasedVideoAd.Instance.OnAdStarted += this.HandleRewardBasedVideoStarted;
        RewardBasedVideoAd.Instance.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
        RewardBasedVideoAd.Instance.OnAdClosed += this.HandleRewardBasedVideoClosed;
        RewardBasedVideoAd.Instance.OnAdLeavingApplication += this.HandleRewardBasedVideoLeftApplication;
    }

    void OnDisable()
    {

        // Removes exactly the handlers added in OnEnable so a disabled or destroyed handler gets
        // no more callbacks from the singleton.
        RewardBasedVideoAd.Instance.OnAdLoaded -= this.HandleRewardBasedVideoLoaded;
        RewardBasedVideoAd.Instance.OnAdFailedToLoad -= this.HandleRewardBasedVideoFailedToLoad;
        RewardBasedVideoAd.Instance.OnAdOpening -= this.HandleRewardBasedVideoOpened;
        RewardBasedVideoAd.Instance.OnAdStarted -= this.HandleRewardBasedVideoStarted;
        RewardBasedVideoAd.Instance.OnAdRewarded -= this.HandleRewardBasedVideoRewarded;
        RewardBasedVideoAd.Instance.OnAdClosed -= this.HandleRewardBasedVideoClosed;
        RewardBasedVideoAd.Instance.OnAdLeavingApplication -= this.HandleRewardBasedVideoLeftApplication;
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// 애드몹 객체를 생성
    public AdRequest CreateAdRequest()
    {
        // Banners and interstitials each load with this plain request built without extra options.
        return new AdRequest.Builder()
            .Build();
    }

    #region -------------------------------------------Publics----

    /// <summary>
    /// Each call destroys the previous BannerView and builds a new one. With isShow false the
    /// banner loads hidden so it can appear later without waiting.
    /// </summary>
    public void RequestBanner(bool isShow = false)
    {
        string adid = bannerAndroid;

        if (this.bannerView != null)
        {
            this.bannerView.Destroy();
        }
        this.bannerView = new BannerView(adid, AdSize.Banner, AdPosition.Top);
        this.bannerView.LoadAd(this.CreateAdRequest());

        if (!isShow)
        {
            bannerView.Hide();
        }
    }
    // 배너 객체 제거
    public void DestroyBanner()
    {
        // The field is cleared, so a later ShowBanner requests a new banner.
        if (bannerView != null)
        {
            bannerView.Destroy();
            bannerView = null;
        }
    }
    public void ShowBanner()
    {
        if (bannerView == null)
        {
            // With no banner object yet, a new one is requested with isShow true, so it is not
            // hidden after loading.
            RequestBanner(true);
        }
        else
        {
            bannerView.Show();
        }
    }
    public void HideBanner()
    {
        // Does nothing when no banner exists.
        if (bannerView != null)
        {
            bannerView.Hide();
        }
    }

    /// <summary>
    /// Returns early if an ad is already loaded or a load is still running; otherwise it destroys
    /// the previous InterstitialAd and builds a new one with fresh handlers.
    /// </summary>
    public void RequestInterstitial()
    {
        if (interstitial != null && interstitial.IsLoaded())
        {
            return;
        }
        if (loadingInter)
        {
            return;
        }

        string adid = interstitialAndroid;

        // The one shown before is released first.
        if (this.interstitial != null)
        {
            this.interstitial.Destroy();
        }
        // Initialize an InterstitialAd.
        this.interstitial = new InterstitialAd(adid);

        // Called when an ad request has successfully loaded.
        this.interstitial.OnAdLoaded += this.HandleInterstitialLoaded;
        // Called when an ad request failed to load.
        this.interstitial.OnAdFailedToLoad += this.HandleInterstitialFailedToLoad;
        // Called when an ad is shown.
        this.interstitial.OnAdOpening += this.HandleInterstitialOpened;
        // Called when the ad is closed.
        this.interstitial.OnAdClosed += this.HandleInterstitialClosed;
        // Called when the ad click caused the user to leave the application.
        this.interstitial.OnAdLeavingApplication += this.HandleInterstitialLeftApplication;

        // Load the interstitial with the request.
        this.interstitial.LoadAd(this.CreateAdRequest());

        // Set only after LoadAd has been issued; HandleInterstitialLoaded or
        // HandleInterstitialFailedToLoad clears it again.
        loadingInter = true;
    }


    /// 보상형 영상 AD 객체
    public bool IsReady()
    {
        // Returns false after a video has started, because HandleRewardBasedVideoStarted nulls
        // rewardVideo.
        if (rewardVideo != null && rewardVideo.IsLoaded())
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    public void RequestRewardVideo()
    {
        if (rewardVideo != null && rewardVideo.IsLoaded())
        {
            return;
        }
        if (loadingReward)
        {
            return;
        }
        string adid = rewardAndroid;

        // The singleton's events are already wired in OnEnable, so only the load call is needed
        // here.
        rewardVideo = RewardBasedVideoAd.Instance;

        AdRequest request = new AdRequest.Builder()
            .Build();

        rewardVideo.LoadAd(request, adid);

        loadingReward = true;
    }
    // 보상형 영상 보여주기
    public void ShowRewardVideo(System.Action<bool> handler = null)
    {
        // The callback is stored before the load check, so both the immediate failure path and the
        // later close path use it.
        rewardAction = handler;

        if (rewardVideo != null && rewardVideo.IsLoaded())
        {
            // The result is not reported here; it comes from HandleRewardBasedVideoClosed through
            // CheckRewardSuccess.
            rewardVideo.Show();
        }
        else
        {
            if (rewardAction != null)
            {
                rewardAction(false);
            }
        }
    }

    // 전면 동적 보여주기
    public void ShowInterstitial(System.Action<bool> callback = null)
    {
        // The callback gets true right after Show is called, not when the interstitial is
        // dismissed, and false when nothing is loaded.
        if (interstitial != null && interstitial.IsLoaded())
        {
            interstitial.Show();
            if (callback != null)
            {
                callback(true);
            }
        }
        else
        {
            if (callback != null)
            {
                callback(false);
            }
        }
    }



    #endregion
    #region -------------------------------------------Interstitial----

    public void HandleInterstitialLoaded(object sender, System.EventArgs args)
    {
        print("HandleInterstitialLoaded event received");
        // Clearing the flag lets the next RequestInterstitial pass its loading check.
        loadingInter = false;
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleInterstitialFailedToLoad event received with message: "
                            + args.Message);
        // A failed load also clears the flag, so a later RequestInterstitial can retry.
        loadingInter = false;
    }

    public void HandleInterstitialOpened(object sender, System.EventArgs args)
    {
        print("HandleInterstitialOpened event received");
        isInterstitialOpen = true;

    }

    public void HandleInterstitialClosed(object sender, System.EventArgs args)
    {
        print("HandleInterstitialClosed event received");
        isInterstitialOpen = false;
    }

    public void HandleInterstitialLeftApplication(object sender,
        System.EventArgs args)
    {
        print("HandleInterstitialLeftApplication event received");
    }

    #endregion
    #region -------------------------------------------Video----


    public void HandleRewardBasedVideoLoaded(object sender, System.EventArgs args)
    {
        print("HandleRewardBasedVideoLoaded event received");
        // Clearing the flag lets RequestRewardVideo load again.
        loadingReward = false;
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print(
            "HandleRewardBasedVideoFailedToLoad event received with message: "
            + args.Message);
        // A failure clears the flag too, so a later request can retry.
        loadingReward = false;
    }

    public void HandleRewardBasedVideoOpened(object sender, System.EventArgs args)
    {
        print("HandleRewardBasedVideoOpened event received");

    }

    public void HandleRewardBasedVideoStarted(object sender, System.EventArgs args)
    {
        print("HandleRewardBasedVideoStarted event received");
        // Nulling rewardVideo makes IsReady false and lets the next RequestRewardVideo pass its
        // loaded check; resetting rewardSuccess keeps an earlier reward from counting for this
        // video.
        rewardVideo = null;
        rewardSuccess = false;
    }
    public void HandleRewardBasedVideoClosed(object sender, System.EventArgs args)
    {
        print(
            "HandleRewardBasedVideoClosed event received");

        // The next video is requested before the result is reported, so it can load while the game
        // handles the reward.
        RequestRewardVideo();
        StartCoroutine(CheckRewardSuccess());
    }

    IEnumerator CheckRewardSuccess()
    {
        // rewardSuccess is read only after a 0.5 s delay, so a Rewarded event raised shortly after
        // Closed is still counted.
        yield return new WaitForSeconds(0.5f);
        if (rewardAction != null)
        {
            // rewardAction is not cleared afterwards, so it stays set until the next
            // ShowRewardVideo call replaces it.
            rewardAction(rewardSuccess);
            
        }
    }
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        // Type and amount are only logged; the caller learns only whether a reward happened.
        string type = args.Type;
        double amount = args.Amount;
        print(
            "HandleRewardBasedVideoRewarded event received for "
            + amount.ToString() + " - " + type);
        rewardSuccess = true;
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, System.EventArgs args)
    {
        print("HandleRewardBasedVideoLeftApplication event received");
    }

    public void HandleAdLoaded(object sender, System.EventArgs args)
    {
        print("HandleAdLoaded event received");
    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleFailedToReceiveAd event received with message: " + args.Message);
    }

    public void HandleAdOpened(object sender, System.EventArgs args)
    {
        print("HandleAdOpened event received");
    }

    public void HandleAdClosed(object sender, System.EventArgs args)
    {
        print("HandleAdClosed event received");
    }

    public void HandleAdLeftApplication(object sender, System.EventArgs args)
    {
        print("HandleAdLeftApplication event received");
    }

    #endregion
    #region -------------------------------------------ExpressAd----
    /// <summary>
    /// Builds a 360 by 320 view anchored at the top and starts its load, then attaches the logging
    /// handlers below.
    /// </summary>
    public void RequestNativeExpressAdView()
    {
        string adId = "YOUR_NATIVE_EXPRESS_AD_UNIT_ID";
        AdSize adSize = new AdSize(360, 320);

        this.nativeExpressAdView = new NativeExpressAdView(adId, adSize, AdPosition.Top);

        AdRequest request = new AdRequest.Builder().Build();
        this.nativeExpressAdView.LoadAd(request);

        // Called when an ad request has successfully loaded.
        this.nativeExpressAdView.OnAdLoaded += this.HandleOnAdLoaded;

        // Called when an ad request failed to load.
        this.nativeExpressAdView.OnAdFailedToLoad += this.HandleOnAdFailedToLoad;

        // Called when an ad is shown.
        this.nativeExpressAdView.OnAdOpening += this.HandleOnAdOpened;

        // Called when the ad is closed.
        this.nativeExpressAdView.OnAdClosed += this.HandleOnAdClosed;

        // Called when the ad click caused the user to leave the application.
        this.nativeExpressAdView.OnAdLeavingApplication += this.HandleOnAdLeavingApplication;
    }

    public void NativeAdViewShow()
    {
        // These three calls need RequestNativeExpressAdView to have run first, since they use the
        // field without a null check.
        this.nativeExpressAdView.Show();
    }
    public void NativeAdViewHide()
    {
        this.nativeExpressAdView.Hide();
    }
    public void NativeAdViewDestroy()
    {
        this.nativeExpressAdView.Destroy();
    }

    public void HandleOnAdLoaded(object sender, System.EventArgs args)
    {
        MonoBehaviour.print("Ad loaded");
    }

    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("Ad failed to load: " + args.Message);
    }

    public void HandleOnAdOpened(object sender, System.EventArgs args)
    {
        print("Ad Opened");
    }
    public void HandleOnAdClosed(object sender, System.EventArgs args)
    {
        print("Ad Closed");
    }

    public void HandleOnAdLeavingApplication(object sender, System.EventArgs args)
    {
        print("Ad Leaving Application");
    }
    #endregion
}
