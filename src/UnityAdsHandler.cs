/*
 * Shows Unity Ads rewarded videos through one scene-wide Instance and reports to a caller whether
 * a reward was earned. Start initializes Unity Ads with the Android game ID, skipping it when the
 * ID is empty. ShowRewardedAd stores the callback and shows the ad if ready, otherwise reports
 * false at once; HandleShowResult turns the result into true for Finished and false for Skipped or
 * Failed.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsHandler : MonoBehaviour
{
    static public UnityAdsHandler Instance = null;

    [Header("Android GameID")]
    public string android_game_id;
    [Header("iOS GameID")]
    public string ios_game_id;

    private System.Action<bool> rewardAction = null;

    /// <summary>
    /// The placement ID used by both IsReady and ShowRewardedAd.
    /// </summary>
    private const string rewarded_video_id = "rewardedVideo";

    private void Awake()
    {
        if(Instance != null)
        {
            Destroy(gameObject);
        }else
        {
            Instance = this;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        Initialize();
    }

    private void Initialize()
    {
        if(string.IsNullOrEmpty(android_game_id))
        {
            Debug.Log("No UnityAds ID!");
            return;
        }

        // The Android game ID is the one used on every platform.
        Advertisement.Initialize(android_game_id);
    }

    public void ShowRewardedAd(System.Action<bool> handler = null)
    {
        rewardAction = handler;
        if(Advertisement.IsReady(rewarded_video_id))
        {
            ShowOptions options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show(rewarded_video_id, options);
        }else
        {
            Debug.Log("UnityVideo is not ready yet");

            if (rewardAction != null)
            {
                rewardAction(false);
            }
        }
    }

    public bool IsReady()
    {
        return Advertisement.IsReady(rewarded_video_id);
    }

    void HandleShowResult(ShowResult result)
    {
        // Starting at false means any result other than Finished reports no reward.
        bool rewarded = false;

        switch(result)
        {
            case ShowResult.Finished:
            Debug.Log("The ad was successfully shown.");
            rewarded = true;
            break;

            case ShowResult.Skipped:
            Debug.Log("The ad was skipped before reaching the end.");
            rewarded = false;
            break;
            
            case ShowResult.Failed:
            Debug.LogError("The ad failed to be shown.");
            rewarded = false;
            break;
        }

        if (rewardAction != null)
        {
            // rewardAction is left set, so it remains until the next ShowRewardedAd call replaces
            // it.
            rewardAction(rewarded);
        }
    }
}
