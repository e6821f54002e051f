/*
 * Shows one league's entry details for a game mode. On enable it looks up the league data once,
 * fills level, name, fee and picture, and picks a tab by whether the user's level reaches the
 * limit. On disable it unloads the loaded picture.
 */
using UnityEngine;

public class LeaguePanelUI : MonoBehaviour 
{
    public DCGameMode gameMode;
    public int leagueNum = 0;
    public UnityEngine.UI.Text limitLevelText;
    public UnityEngine.UI.Text leagueNameText;
    public UnityEngine.UI.Image leagueImage;
    public UnityEngine.UI.Text gameFeeText;
    public DCTab statTab;

    private LeagueStatic _leagueStatic;

	void OnEnable () 
	{
		if (!StartFlag.isStart) return;

        _leagueStatic = LeagueStatic.GetLeagueStatic (gameMode, leagueNum);
        UpdateUI ();
	}

    void OnDisable()
    {
        if (leagueImage.sprite != null) 
        {
            Resources.UnloadAsset (leagueImage.sprite);
            leagueImage.sprite = null;
        }
    }

    /// <summary>
    /// Reuses the league data cached by OnEnable, so it only works after an enable with
    /// StartFlag.isStart set.
    /// </summary>
    public void Refresh()
    {
        UpdateUI ();
    }

    void UpdateUI()
    {
        limitLevelText.text = (_leagueStatic.limitLevel + 1).ToString();
        leagueNameText.text = Localization.Get(_leagueStatic.leagueName);
        gameFeeText.text = _leagueStatic.gameFee.ToString ();
        leagueImage.sprite = Resources.Load<Sprite> (_leagueStatic.leagueSpritePath);

        statTab.TabSelect(DataClass.Instance.userData.Level >= _leagueStatic.limitLevel ? 0 : 1);
    }
}
