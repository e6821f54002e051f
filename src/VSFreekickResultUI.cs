/*
 * Fills the free-kick result screen. Scores are stored by shooting order, so UpdateUI and
 * AnimReward both use vsFreekickPlayOrder to find the local player's score. The screen always puts
 * the local player in slot 0 and the opponent in slot 1. The reward, leaderboard button and rank
 * tab work as on the dribble result screen.
 */
using UnityEngine;

public class VSFreekickResultUI : MonoBehaviour 
{
    public UnityEngine.UI.Text resultText;
    public UnityEngine.UI.Text[] playerNameText;
    public UnityEngine.UI.Text[] playerScoreText;
    public UnityEngine.UI.Image[] playerIcon;                                   
    public UnityEngine.UI.Text rewardNumText;
    public DCTabSelect winMarkSelect;
    public UnityEngine.UI.Image[] flagImage;
    public GameObject globalRankTab;

    void OnEnable () 
    {
        // The rank tab is shown only to signed-in users.
        globalRankTab.SetActive (GameServiceManager.Instance.IsAuthenticated ());
        UpdateUI ();
    }

    public void UpdateUI()
    {
        int mineScore = 0;
        int otherScore = 0;

        // Order 1 means the local player shot second. With a first score of 3 and a second of 4,
        // mine is 4 and other is 3, which is a win.
        if (GameData.vsFreekickPlayOrder == 1) {
            mineScore = GameData.GetSecondScore ();
            otherScore = GameData.GetFirstScore();
        } else {
            mineScore = GameData.GetFirstScore ();
            otherScore = GameData.GetSecondScore ();
        }
        playerNameText [0].text = GameServiceManager.Instance.playerInfo.name;
        playerNameText [1].text = FireBaseDBManager.Instance.vsPlayer.name;

        playerScoreText [0].text = mineScore.ToString ();
        playerScoreText [1].text = otherScore.ToString ();

        playerIcon[0].sprite = GameServiceManager.Instance.GetProfileIcon (GameServiceManager.Instance.playerInfo.avatarURL, "sample-profile");
        playerIcon[1].sprite = GameServiceManager.Instance.GetProfileIcon (FireBaseDBManager.Instance.vsPlayer.avatarURL, "sample-profile");

        flagImage[0].sprite = Resources.Load<Sprite> (string.Format ("flag/tex-flag-{0}", SettingData.Instance.nationFlagCode));
        flagImage[1].sprite = Resources.Load<Sprite> (string.Format ("flag/tex-flag-{0}", FireBaseDBManager.Instance.vsPlayer.flagCode));

        // A tie counts as a loss.
        if (mineScore > otherScore) {
            resultText.text = Localization.Get ("youWin");
            winMarkSelect.TabSelect (0);
        } else {
            resultText.text = Localization.Get ("youLose");
            winMarkSelect.TabSelect (1);
        }

        LeagueStatic leagueStatic = 
            LeagueStatic.GetLeagueStatic (GameData.currentGameMode, GameData.currentLeagueNum);

        // Twice the league game fee: a fee of 500 shows 1,000.
        rewardNumText.text = (leagueStatic.gameFee * 2).ToString("N0");
    }

    public void AnimReward()
    {
        bool iWin = false;
        // Recomputes the result from the raw scores with the same order rule, so it agrees with
        // UpdateUI. On a win the coins fly to slot 0; on a loss or tie they fly to slot 1.
        if (GameData.vsFreekickPlayOrder == 1) {
            iWin = GameData.GetFirstScore () < GameData.GetSecondScore ();
        } else {
            iWin = GameData.GetFirstScore () > GameData.GetSecondScore ();
        }                                                                          
                                    
        CoinFlyAnim coinFlyAnim = 
            PrefabProvider.Instance.InstancePrefab ("coinFlyAnim", null, "UIAnchor").GetComponent<CoinFlyAnim> ();

        coinFlyAnim.Initilaize (rewardNumText.transform.position, 
            playerNameText[iWin ? 0 : 1].transform.position 
            + Vector3.up * 0.5f);
    }

    public void ButtonAct_LeaderboardVS()
    {
        if (GameServiceManager.Instance.IsAuthenticated ()) {
            GameServiceManager.Instance.ShowLeaderboardUI ("LEADERBOARD_ID_VS_FREEKICK");
        } else {
            ToasterMessage.Instance.SetSimpleMessage (Localization.Get ("pleaseLogin"), "pop");
        }
    }
}
