/*
 * Leaderboard panel for the current mode and style. Once signed in, it shows tab 0 and polls for
 * the leaderboard cache every 0.2 s for up to 10 s. It then shows tab 1 with the player and one
 * neighbouring rank, or tab 2 on timeout or unknown rank. The player's rank is computed once and
 * kept in GameData.leaderboardPlayerRank for later openings.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class GlobalRankUI : MonoBehaviour {

	public DCTab contentsTab;
	public GlobalRankSlot[] rankSlot;
	public GameObject playerLineObj;

	string leaderId = string.Empty;

	void OnEnable() {

		if (!GameServiceManager.Instance.IsAuthenticated()) return;	// 리더보드가 활성화 되어 있지 않은 채 OnEnable 호출 가능성 방지 (원인 불명)

		leaderId = DCConst.GetLeaderboardID(GameData.currentGameMode, GameData.currentGameStyle);
		contentsTab.TabSelect(0);
		StartCoroutine(WaitForLeaderboard());
	}

	IEnumerator WaitForLeaderboard() {
		float startTime = Time.time;
		bool success = true;
		while (GameServiceManager.Instance.GetLeaderboardCache(leaderId) == null) {
			if (Time.time > startTime + 10f) {
				success = false;
				break;
			}
			yield return new WaitForSeconds(0.2f);
		}

		if (success){
			UpdateUI();
		}else{
			contentsTab.TabSelect(2);
		}
	}

	void UpdateUI() {

		contentsTab.TabSelect(1);

		if (GameData.leaderboardPlayerRank == -1) {	// 플레이어의 순위 정보를 가져온적 없다면
			GameRecordData recordData = DataClass.Instance.userData.GetGameRecordData(GameData.currentGameMode);	// 리더보드에 저장할 점수 data
			// League style ranks by coins earned in league play, and other styles rank by best
			// single score.
			if (GameData.currentGameStyle == DCGameStyle.League){
				GameData.leaderboardPlayerRank = GameServiceManager.Instance.UpdatePlayerScoreCachedLeaderboard (leaderId, recordData.totalEarnCoinsFromLeague, 1);	// 스코어 리더보드
			}else {
				GameData.leaderboardPlayerRank = GameServiceManager.Instance.UpdatePlayerScoreCachedLeaderboard (leaderId, recordData.bestSingleScore, 1);	// 스코어 리더보드
			}
		}

		if (GameData.leaderboardPlayerRank == -1) {
			contentsTab.TabSelect(2);
		}else {
			// 플레이어의 순위가 20등 이상일때 차상위 점수 기록 1~20 A, B, C, ... 22, 25, 30 라는 순위의 유저는 없기 때문에 1위일땐 2위의 기록 가져옴
			int otherRank = GameData.leaderboardPlayerRank == 1 ? 2 : GameData.leaderboardPlayerRank - 1;
			GameData.leaderboardOthersScore = GameServiceManager.Instance.GetScoreDataFromCachedLeaderboard(leaderId, otherRank, 1);

			IScore playerScore = GameServiceManager.Instance.GetLeaderboardCache(leaderId).PlayerScore;

			// The higher rank always sits in slot 0. Rank 7 puts neighbour 6 in slot 0 and the
			// player in slot 1, while rank 1 puts the player in slot 0 and rank 2 in slot 1.
			rankSlot[GameData.leaderboardPlayerRank == 1 ? 0 : 1].Init(GameData.leaderboardPlayerRank, GameServiceManager.Instance.playerInfo.name, playerScore.value, false);

			if (GameData.leaderboardOthersScore == null) {
				// Rank 0 with an empty name makes GlobalRankSlot hide the neighbour row.
				rankSlot[GameData.leaderboardPlayerRank == 1 ? 1 : 0].Init(0, string.Empty, 0, false);
			}else{
				rankSlot[GameData.leaderboardPlayerRank == 1 ? 1 : 0].Init(otherRank, GameData.leaderboardOthersScore.userID, GameData.leaderboardOthersScore.value, true);
			}

			// playerLineObj is moved under the player's row as its first child, at local origin.
			playerLineObj.transform.SetParent(rankSlot[GameData.leaderboardPlayerRank == 1 ? 0 : 1].transform);
			playerLineObj.transform.SetSiblingIndex(0);
			playerLineObj.transform.localPosition = Vector3.zero;

		}

	}

}
