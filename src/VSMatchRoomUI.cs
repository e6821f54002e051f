/*
 * Sets up the match lobby. On enable it looks up the current league for the room's game mode,
 * shows reward, entry fee and free-match count, and asks FireBaseDBManager to create a virtual
 * character. One second later it fills the opponent's profile from vsPlayer. The start button
 * sends START to GameControl's state machine.
 */
using UnityEngine;
using System.Collections;

public class VSMatchRoomUI : MonoBehaviour 
{
    public DCGameMode gameMode;
    public Profile oppProfile;
    public UnityEngine.UI.Text rewardCoinText;
    public DCCostControl gameFeeCost;
    public GameObject vsFreeMarkObj;
    public UnityEngine.UI.Text vsFreeNumText;

    private LeagueStatic _leagueStatic;

    [System.Serializable]
    public class Profile
    {
        public UnityEngine.UI.Image profileImage;
        public UnityEngine.UI.Text nameText;
        public UnityEngine.UI.Text levelText;
        public UnityEngine.UI.Image flagImage;

        public void UpdateUI(Sprite spr, string name, int level, Sprite flag)
        {
            // A null icon falls back to the sample-profile sprite. Levels are stored from zero, so
            // level 0 shows as 1.
            profileImage.sprite = spr != null ? spr : SpriteProvider.Instance.GetSprite ("sample-profile");
            nameText.text = name;
            levelText.text = (level + 1).ToString ();
            flagImage.sprite = flag;
        }
    }

    void OnEnable()
    {
        if (!StartFlag.isStart) return;

        _leagueStatic = LeagueStatic.GetLeagueStatic (gameMode, GameData.currentLeagueNum);
        UpdateUI ();

        FireBaseDBManager.Instance.CreateVirtualCharecter ();
        StartCoroutine (WaitVSPlayerOnline ());
    }
                         
    void UpdateUI()
    {
        UserData userData = DataClass.Instance.userData;

        // The reward is twice the fee, so a fee of 100 shows 200. The cost control is set to
        // charge the fee in coins.
        rewardCoinText.text = (_leagueStatic.gameFee * 2).ToString ();
        gameFeeCost.Cost = new DCCost (DCCostType.coin, _leagueStatic.gameFee);
        // The free-match badge and its count appear only when the user has at least one.
        if (userData.VsFree > 0) {
            vsFreeMarkObj.SetActive (true);
            vsFreeNumText.text = userData.VsFree.ToString();
        } else {
            vsFreeMarkObj.SetActive (false);
        }
    }

    void OnOppPlayerOnline()
    {
        Debug.Log ("OnOppPlayerOnline call!");
        oppProfile.UpdateUI (
            GameServiceManager.Instance.GetProfileIcon (FireBaseDBManager.Instance.vsPlayer.avatarURL, "sample-profile"),
            FireBaseDBManager.Instance.vsPlayer.name,
            FireBaseDBManager.Instance.vsPlayer.level,
            Resources.Load<Sprite> (string.Format ("flag/tex-flag-{0}", FireBaseDBManager.Instance.vsPlayer.flagCode))
        );
    }


    public void ButtonAct_Start()
    {                    
        GameControl.Instance.fsm.SendEvent ("START");
    }

    IEnumerator WaitVSPlayerOnline()
    {
        // The opponent is read after a fixed one-second wait, not on a completion event.
        yield return new WaitForSeconds (1.0f);
        OnOppPlayerOnline ();
    }
}
