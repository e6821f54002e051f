/*
 * Live score bar for the dribble match. It follows both score-change events while enabled, and
 * Refresh fills names, icons, flags and scores. A local score change can also send WIN to
 * SubGameControl.
 */
using UnityEngine;

public class VSDribbleTopUI : MonoBehaviour 
{
    public UnityEngine.UI.Text[] playerNameText;
    public UnityEngine.UI.Text[] playerScoreText;
    public UnityEngine.UI.Image[] playerIcon;
    public UnityEngine.UI.Image[] flagImage;

    float addTime = 0.0f;
    private bool isOtherPlay = false;

    void Start()
    {
    }

    void Update()
    {
    }

    void OnEnable()
    {
        GameData.OnScoreChange.OnAction += ScoreChange;
        GameData.OnOtherScoreChange.OnAction += OtherScoreChange;
    }
    void OnDisable()
    {
        GameData.OnScoreChange.OnAction -= ScoreChange;
        GameData.OnOtherScoreChange.OnAction -= OtherScoreChange;
    }

    public void Refresh()
    {
        UpdateUI ();
    }

    void UpdateUI()
    {                                  
        playerNameText [0].text = GameServiceManager.Instance.playerInfo.name;
        playerNameText [1].text = FireBaseDBManager.Instance.vsPlayer.name;

        // "n0" adds group separators, so 12000 shows as 12,000 in an English culture.
        playerScoreText [0].text = GameData.CurrentScore.ToString ("n0");
        playerScoreText [1].text = GameData.CurrentOtherScore.ToString ("n0");

        playerIcon[0].sprite = GameServiceManager.Instance.GetProfileIcon (GameServiceManager.Instance.playerInfo.avatarURL, "sample-profile");
        playerIcon[1].sprite = GameServiceManager.Instance.GetProfileIcon (FireBaseDBManager.Instance.vsPlayer.avatarURL, "sample-profile");

        flagImage[0].sprite = Resources.Load<Sprite> (string.Format ("flag/tex-flag-{0}", SettingData.Instance.nationFlagCode));
        flagImage[1].sprite = Resources.Load<Sprite> (string.Format ("flag/tex-flag-{0}", FireBaseDBManager.Instance.vsPlayer.flagCode));
    }

    void ScoreChange(int score)
    {
        playerScoreText [0].text = score.ToString("n0");

        // A score of exactly 1 sets isOtherPlay, which nothing here clears, so from then on this
        // component sends no WIN. Before that, any local score above the opponent's sends it: 3
        // against 2 sends WIN, 2 against 2 does not.
        if (score == 1) {
            isOtherPlay = true;
        } else {
            if (!isOtherPlay && GameData.CurrentOtherScore < score) {
                SubGameControl.Instance.fsm.SendEvent ("WIN");
            }
        }
    }

    void OtherScoreChange(int score)
    {
        playerScoreText [1].text = score.ToString("n0");
    }
}
