/*
 * Drives a league selection screen for one game mode. A ScrollSnap pages through the mode's
 * leagues, and each page change refreshes the arrow buttons, page dots, coin total and free-pass
 * count. Start opens on the last league played. Selecting a league charges a free pass or the
 * league fee, records the league and sends the state machine its next event.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class VSSelectUI : MonoBehaviour
{
	public DCGameMode gameMode;
	public DCSelect pageDot;
	public GameObject btnNext;
	public GameObject btnPrev;
	public ScrollSnap scrollSnap;
	public Text earnCoinText;
	public GameObject freePassObj;
	public Text freePassNumText;

	int maxLeagueNum;
	int _currentPage;
	GameRecordData _record;

	void OnEnable()
	{
		// Setup is skipped, including the page-change subscription, until StartFlag.isStart is
		// set. Removing the handler in OnDisable is harmless even when it was never added.
		if (!StartFlag.isStart)
			return;

		maxLeagueNum = LeagueStatic.GetLeagueList(gameMode).Count;
		_record = DataClass.Instance.userData.GetGameRecordData(gameMode);

		scrollSnap.onPageChange += ScrollSnap_onPageChange;
		UpdateUI();
	}

	void Start()
	{
		// Opens on the league the player last entered. The record and league count are read here too,
		// as OnEnable reads nothing before StartFlag.isStart is set.
		maxLeagueNum = LeagueStatic.GetLeagueList(gameMode).Count;
		_record = DataClass.Instance.userData.GetGameRecordData(gameMode);
		_currentPage = _record.recentPlayedLeagueNum;
		scrollSnap.ChangePage(_currentPage);
		UpdateUI();
	}

	void OnDisable()
	{
		scrollSnap.onPageChange -= ScrollSnap_onPageChange;
	}

	void ScrollSnap_onPageChange(int page)
	{
		// Ignores repeat reports of the current page so the UI is not rebuilt for nothing.
		if (_currentPage == page)
			return;

		_currentPage = page;
		UpdateUI();
	}

	void UpdateUI()
	{
		UserData userData = DataClass.Instance.userData;

		btnPrev.SetActive(_currentPage > 0);
		// With 3 leagues, page 2 is the last: 2 < 2 fails, so Next is hidden.
		btnNext.SetActive(_currentPage < maxLeagueNum - 1);
		// n0 groups thousands and shows no decimals, so 12345 shows as "12,345" in an English
		// culture.
		earnCoinText.text = string.Format("{0:n0}", _record.totalEarnCoinsFromLeague);
		pageDot.Select(_currentPage, false);

		if (userData.VsFree > 0) {
			freePassObj.SetActive (true);
			freePassNumText.text = userData.VsFree.ToString ();
		} else {
			freePassObj.SetActive (false);
		}
	}

	public void ButtonAct_Select()
	{
		UserData userData = DataClass.Instance.userData;
		LeagueStatic league = LeagueStatic.GetLeagueStatic(gameMode, _currentPage);

		if (userData.Level < league.limitLevel) {
			ToasterMessage.Instance.SetSimpleMessage (Localization.Get ("needMoreLevel"), "failed");
			return;
		}

		// A free pass lets play go ahead even when coins are short of the fee.
		if (userData.Coin < league.gameFee && userData.VsFree <= 0) {		
			NotEnoughCredit.PopNotEnoughDig (DCCostType.coin, null);
			return;
		}

		GameData.currentGameMode = gameMode;
		GameData.currentGameStyle = DCGameStyle.League;
		GameData.currentLeagueNum = _currentPage;

		// A free pass is spent first, even when coins would cover the fee.
		if (userData.VsFree > 0) {
			--userData.VsFree;
		} else {
			userData.Coin -= league.gameFee;
		}

		// Stored so that Start reopens this league next time.
		DataClass.Instance.userData.GetGameRecordData(gameMode).recentPlayedLeagueNum = _currentPage;

		GameControl.Instance.fsm.SendEvent("SELECTED");
	}

	public void ButtonAct_Leaderboard()
	{
		if (!GameServiceManager.Instance.IsAuthenticated ()) {
			ToasterMessage.Instance.SetSimpleMessage (Localization.Get ("pleaseLogin"), "pop");
			return;
		}

		// Other modes open no leaderboard.
		switch (gameMode) {
		case DCGameMode.Freekick:
			GameServiceManager.Instance.ShowLeaderboardUI ("YOUR_FREEKICK_LEADERBOARD_ID");
			break;
		case DCGameMode.Dribble:
			GameServiceManager.Instance.ShowLeaderboardUI ("YOUR_DRIBBLE_LEADERBOARD_ID");
			break;
		}
	}
}
