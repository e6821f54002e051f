/*
 * Routes rewarded-video requests to the UnityAdsHandler and AdmobHandler singletons. It alternates
 * between them through nextVideoNetwork and falls back to whichever one is ready. It also shows an
 * AdmobHandler interstitial once enough games have ended, and preloads the next interstitial and
 * rewarded video on request. All state is static and shared by every caller.
 */
using System;

public class ADSController
{
    /// <summary>
    /// 0 prefers UnityAdsHandler next and 1 prefers AdmobHandler. Starting at 1 means the first
    /// ShowVideo tries AdmobHandler first. Every show sets it to the other network.
    /// </summary>
    private static int nextVideoNetwork = 1;
    private static int showInterstitialCount = 0;
    public static int playCount = 0;
    /// <summary>
    /// Counts ended games since the last interstitial that reported success.
    /// </summary>
    private static int showCount = 0;
	private static Action<bool> aet;

    public static bool IsVideoReady()
    {
        return UnityAdsHandler.Instance.IsReady() || AdmobHandler.Instance.IsReady();
    }

    /// <summary>
    /// Tries the preferred network, then UnityAdsHandler, then AdmobHandler. For example, with
    /// nextVideoNetwork 0, UnityAdsHandler not ready and AdmobHandler ready, the fourth branch
    /// shows AdmobHandler and sets nextVideoNetwork back to 0, so the next call tries
    /// UnityAdsHandler first again.
    /// </summary>
    public static void ShowVideo( Action<bool> callback = null )
    {
        if (nextVideoNetwork == 0 && UnityAdsHandler.Instance.IsReady())
        {
            ShowUnityAds(callback);
        }
        else if (nextVideoNetwork == 1 && AdmobHandler.Instance.IsReady())
        {
            ShowAdmobAds(callback);
        }
        else if (UnityAdsHandler.Instance.IsReady())
        {
            ShowUnityAds(callback);
        }
        else if (AdmobHandler.Instance.IsReady())
        {
            ShowAdmobAds(callback);
        }
        else
        {
            // Neither network is ready, so the caller hears false at once instead of waiting for
            // an ad.
            if ( callback != null ) callback(false);
        }
    }

    public static void PriorityShowUnity( Action<bool> callback = null )
    {
        if (UnityAdsHandler.Instance.IsReady())
        {
            ShowUnityAds(callback);
        }
        else if (AdmobHandler.Instance.IsReady())
        {
            ShowAdmobAds(callback);
        }
        else
        {
            if (callback != null) callback(false);
        }
    }

    public static void PriorityShowAdmob( Action<bool> callback = null )
    {
        if (AdmobHandler.Instance.IsReady())
        {
            ShowAdmobAds(callback);
        }
        else if (UnityAdsHandler.Instance.IsReady())
        {
            ShowUnityAds(callback);
        }
        else
        {
            if (callback != null) callback(false);
        }
    }

    public static void ShowUnityAds( Action<bool> callback = null )
    {
		UnityAdsHandler.Instance.ShowRewardedAd((bool success) => {
			if (callback != null) callback(success);
		});
        // Set right after the show request, without waiting for the result, so even a failed show
        // rotates the preference.
        nextVideoNetwork = 1;
    }

    private static void ShowAdmobAds( Action<bool> callback = null )
	{
		AdmobHandler.Instance.ShowRewardVideo((bool success) => {
			if (callback != null) callback(success);
		});
        nextVideoNetwork = 0;
    }

    public static void ShowInterstitial()
    {
        AdmobHandler.Instance.ShowInterstitial();
    }

    /// <summary>
    /// Meant to be called once per finished game. With an interval of 3, the third call shows an
    /// interstitial. showCount resets only when the show reports success, so after a failure every
    /// later game tries again.
    /// </summary>
    public static void EndGameShowAds()
    {
        playCount++;
        showCount++;

        if (showCount >= DCConst.interstitialInterval)// 3게임 마다 광고
        {
            AdmobHandler.Instance.ShowInterstitial((bool success) =>
            {
                if (success)
                {
                    showCount = 0;
                }
            });
        }
    }
    
    /// <summary>
    /// Preloads both AdmobHandler formats so they can be ready when the next game ends.
    /// </summary>
    public static void RequestEndGameAds()
    {
        AdmobHandler.Instance.RequestInterstitial();
        AdmobHandler.Instance.RequestRewardVideo();
    }

}
