/*
 * Free-kick match header with two slots for name, icon, flag and score, and a row of shot cells
 * colored as goal, miss or not yet taken. Slots follow shooting order, so with vsFreekickPlayOrder
 * 1 the opponent takes slot 0. The header redraws on enable and on each score-data event until
 * disabled.
 */
using UnityEngine;

public class VSFreekickTopUI : MonoBehaviour 
{
    public UnityEngine.UI.Text[] playerName;
    public UnityEngine.UI.Text[] playerScore;
    public UnityEngine.UI.Image[] playerIcon;
    public UnityEngine.UI.Image[] playerScoreBoard;
    public UnityEngine.UI.Image[] flagImage;
    /// <summary>
    /// The three colors mark a cell not yet shot, a scored shot and a missed shot.
    /// </summary>
    public Color noCount;
    public Color goalIn;
    public Color noGoal;

    [System.Serializable]
    public class ScoreBoard
    {
        public UnityEngine.UI.Image[] board;
    }      

    void OnEnable()
    {
        GameData.OnScoreDataChange.OnAction += ScoreData;

        UpdateUI ();
    }
    void OnDisable()
    {
        GameData.OnScoreDataChange.OnAction -= ScoreData;

    }

    void Update()
    {
        
    }

    public void UpdateUI()
    {
        // Order 1 means the opponent shoots first, so slot 0 gets the opponent's name, icon and
        // flag and slot 1 the local player's. ScoreData fills slot scores from GetFirstScore and
        // GetSecondScore either way.
        if (GameData.vsFreekickPlayOrder == 1) {
            playerName [0].text = FireBaseDBManager.Instance.vsPlayer.name;
            playerName [1].text = GameServiceManager.Instance.playerInfo.name;

            playerIcon[0].sprite = GameServiceManager.Instance.GetProfileIcon (FireBaseDBManager.Instance.vsPlayer.avatarURL, "sample-profile");
            playerIcon[1].sprite = GameServiceManager.Instance.GetProfileIcon (GameServiceManager.Instance.playerInfo.avatarURL, "sample-profile");

            flagImage[0].sprite = Resources.Load<Sprite> (string.Format ("flag/tex-flag-{0}", FireBaseDBManager.Instance.vsPlayer.flagCode));
            flagImage[1].sprite = Resources.Load<Sprite> (string.Format ("flag/tex-flag-{0}", SettingData.Instance.nationFlagCode));
        } else {
            playerName [0].text = GameServiceManager.Instance.playerInfo.name;
            playerName [1].text = FireBaseDBManager.Instance.vsPlayer.name;

            playerIcon[0].sprite = GameServiceManager.Instance.GetProfileIcon (GameServiceManager.Instance.playerInfo.avatarURL, "sample-profile");
            playerIcon[1].sprite = GameServiceManager.Instance.GetProfileIcon (FireBaseDBManager.Instance.vsPlayer.avatarURL, "sample-profile");

            flagImage[0].sprite = Resources.Load<Sprite> (string.Format ("flag/tex-flag-{0}", SettingData.Instance.nationFlagCode));
            flagImage[1].sprite = Resources.Load<Sprite> (string.Format ("flag/tex-flag-{0}", FireBaseDBManager.Instance.vsPlayer.flagCode));
        }

        ScoreData ();
    }

    void ScoreData()
    {
        playerScore [0].text = GameData.GetFirstScore ().ToString ();
        playerScore [1].text = GameData.GetSecondScore ().ToString ();

        // Shots alternate between players, with the first player on even shot numbers. With 5
        // shots taken, cells 0, 2 and 4 show the first player's shots 0 to 2, and cells 1 and 3
        // show the second player's shots 0 and 1. Later cells are reset to noCount.
        if ((int)GameData.shootCount <= 10) {
            for (int i = 0; i < playerScoreBoard.Length; i++) {
                if (i < (int)GameData.shootCount) {
                    int index = i / 2;
                    int player = i % 2;
                    if (player == 0) {
                        playerScoreBoard[i].color = GameData.firstPlayerScoreList[index] ? goalIn : noGoal;
                    } else {
                        playerScoreBoard[i].color = GameData.secondPlayerScoreList[index] ? goalIn : noGoal;
                    }
                } else {
                    playerScoreBoard[i].color = noCount;
                }
            }
        } else {
            // After ten shots the board shows only the current block of ten: at 13 shots bump is
            // 10 and diff is 3, so cells 0 to 2 show shots 10 to 12 and the rest are reset. At 20
            // shots the block of shots 10 to 19 stays full.
            int bump = ((((int)GameData.shootCount - 1) / 10) * 10);
            int diff = (int)GameData.shootCount - bump;

            for (int i = 0; i < playerScoreBoard.Length; i++) {
                if (i < diff) {
                    // Cell i shows overall shot bump + i, split back into shooter and that
                    // shooter's shot number. At bump 10, cell 1 is shot 11, which is the second
                    // player's shot 5.
                    int index = i + bump;
                    int playerShotIndex = index / 2;
                    int player = index % 2;
                    if (player == 0) {
                        playerScoreBoard[i].color = GameData.firstPlayerScoreList[playerShotIndex] ? goalIn : noGoal;
                    } else {
                        playerScoreBoard[i].color = GameData.secondPlayerScoreList[playerShotIndex] ? goalIn : noGoal;
                    }
                } else {
                    playerScoreBoard[i].color = noCount;
                }
            }
        }
    }


    /// <summary>
    /// Clears every cell to noCount and leaves the score texts as they are; the next score-data
    /// event repaints from GameData.
    /// </summary>
    public void ResetBoard()
    {
        for(int i = 0; i < playerScoreBoard.Length; i++)
        {
            playerScoreBoard[i].color = noCount;
        }
    }
}
