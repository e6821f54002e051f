/*
 * Fills the dribble result screen. Slot 0 is the local player and slot 1 the opponent from
 * FireBaseDBManager, each with name, score, icon and flag, plus a win or lose text and the reward.
 * AnimReward sends coins from the reward figure to the winner's name. The leaderboard button opens
 * the board or shows a login toast.
 */
using UnityEngine;

public class VSDribbleResultUI : MonoBehaviour 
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
        // The global rank tab appears only for a signed-in game-service user.
        globalRankTab.SetActive (GameServiceManager.Instance.IsAuthenticated ());
		UpdateUI ();
	}

    public void UpdateUI()
    {
        playerNameText [0].text = GameServiceManager.Instance.playerInfo.name;
        playerNameText [1].text = FireBaseDBManager.Instance.vsPlayer.name;

        playerScoreText [0].text = GameData.CurrentScore.ToString ();
        playerScoreText [1].text = GameData.CurrentOtherScore.ToString ();

        playerIcon[0].sprite = GameServiceManager.Instance.GetProfileIcon (GameServiceManager.Instance.playerInfo.avatarURL, "sample-profile");
        playerIcon[1].sprite = GameServiceManager.Instance.GetProfileIcon (FireBaseDBManager.Instance.vsPlayer.avatarURL, "sample-profile");

        flagImage[0].sprite = Resources.Load<Sprite> (string.Format ("flag/tex-flag-{0}", SettingData.Instance.nationFlagCode));
        flagImage[1].sprite = Resources.Load<Sprite> (string.Format ("flag/tex-flag-{0}", FireBaseDBManager.Instance.vsPlayer.flagCode));

        // Only a strictly higher score wins; a tie shows the lose text and mark.
        if (GameData.CurrentScore > GameData.CurrentOtherScore) {
            resultText.text = Localization.Get ("youWin");
            winMarkSelect.TabSelect (0);
        } else {
            resultText.text = Localization.Get ("youLose");
            winMarkSelect.TabSelect (1);
        }

        LeagueStatic leagueStatic = 
            LeagueStatic.GetLeagueStatic (GameData.currentGameMode, GameData.currentLeagueNum);

        // The reward is twice the league's game fee, formatted with group separators: a fee of
        // 1500 shows 3,000 in an English culture.
        rewardNumText.text = (leagueStatic.gameFee * 2).ToString("N0");
    }

    public void AnimReward()
    {
        CoinFlyAnim coinFlyAnim = 
            PrefabProvider.Instance.InstancePrefab ("coinFlyAnim", null, "UIAnchor").GetComponent<CoinFlyAnim> ();

        // Uses the same strict comparison as UpdateUI, so on a tie the coins fly to the opponent's
        // name. The target is raised half a unit.
        coinFlyAnim.Initilaize (rewardNumText.transform.position, 
            playerNameText[GameData.CurrentScore > GameData.CurrentOtherScore ? 0 : 1].transform.position 
            + Vector3.up * 0.5f);
    }

    public void ButtonAct_LeaderboardVS()
    {
        if (GameServiceManager.Instance.IsAuthenticated()) {
            GameServiceManager.Instance.ShowLeaderboardUI ("LEADERBOARD_ID_VS_DRIBBLE");
        } else {
            ToasterMessage.Instance.SetSimpleMessage (Localization.Get ("pleaseLogin"), "pop");
        }
    }
}
