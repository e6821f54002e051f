/*
 * One leaderboard row showing rank, name and score; an empty name hides the row. With readUserName
 * the name is treated as a player id. A cached profile supplies the display name at once;
 * otherwise the id is shown until LoadUserProfile calls UpdateUserName.
 */
using UnityEngine.SocialPlatforms;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GlobalRankSlot : MonoBehaviour {

	public Text rankText;
	public Text nameText;
	public Text scoreText;

	int rank;
	string userName;
	long score;

	public void Init(int _rank, string _userName, long _score, bool readUserName = false) {

		if (string.IsNullOrEmpty(_userName)) {
			gameObject.SetActive(false);
			return;
		}
		gameObject.SetActive(true);

		rank = _rank;
		userName = _userName;
		score = _score;

		if (readUserName) {
			IUserProfile userProfile = GameServiceManager.Instance.GetPlayerInfoFromId(userName);
			if (userProfile != null) {
				userName = userProfile.userName;
			}else{
				GameServiceManager.Instance.LoadUserProfile(new string[]{userName}, UpdateUserName);
			}
		}
		
		UpdateUI();
	}

	void UpdateUserName(Dictionary<string, IUserProfile> profilesCache) {
		if (profilesCache == null) return;
		// The lookup key is still the stored id. Names longer than 18 characters become the first
		// 16 plus "..", so a 20-character name shows as 18.
		if (!profilesCache.ContainsKey(userName)) return;
		userName = profilesCache[userName].userName;

		nameText.text = userName.Length > 18 ? userName.Substring(0, 16) + ".." : userName;
	}

	void UpdateUI() {

		rankText.text = rank.numberToOrdinary();
		nameText.text = userName;
		// N0 prints the score with group separators and no decimals.
		scoreText.text = score.ToString("N0");

	}




}
