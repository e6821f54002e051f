/*
 * Shows the result of the mission just played, read from GameData.currentMissionState. A success
 * with a positive reward also shows the reward type, the amount and a claim button. Claiming adds
 * the reward and marks the state paid, and the user data is saved whenever the screen closes. Exit
 * only sets GameControl's return flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionResultUI : MonoBehaviour {
	public Text titleText;
	public GameObject rewardAnchor;
	public DCTab rewardTypeTab;
	public Text[] rewardNumText;
	public DCTab rewardBtnTab;
	private bool _isRewardGetted = false;

	void OnEnable()
	{
		if(!StartFlag.isStart)
		{
			return;
		}

		// A reward already paid stays claimed when the screen opens again.
		_isRewardGetted = GameData.currentMissionState._isPaid;
		UpdateUI ();
	}

	void OnDisable()
	{
		DataClass.Instance.SaveUserData ();
	}

	void UpdateUI()
	{
		MissionDailyEntity mission = GameData.currentMissionState.target;
		if(GameData.currentMissionState.IsComplete ())
		{
			titleText.text = Localization.Get ("missionSuccess");
			if(mission.GetReward().amount > 0)
			{
				rewardAnchor.SetActive (true);
				int rewardTabNum = 0;
				// Maps the reward type to a tab and its matching text slot: coin 0, bucks 1,
				// deckNor 2; any other type falls back to 0.
				switch(mission.GetReward().type)
				{
				case DCCostType.coin:
					rewardTabNum = 0;
					break;
				case DCCostType.bucks:
					rewardTabNum = 1;
					break;
				case DCCostType.deckNor:
					rewardTabNum = 2;
					break;
				}
				rewardTypeTab.TabSelect(rewardTabNum);
				rewardNumText[rewardTabNum].text = mission.GetReward().amount.ToString();
				// Button tab 1 shows the claimed look and 0 the claimable one.
				rewardBtnTab.TabSelect(_isRewardGetted ? 1 : 0);
			}
			else
			{
				rewardAnchor.SetActive(false);
			}
		}
		else
		{
			titleText.text = Localization.Get ("missionFailed");
			rewardAnchor.SetActive(false);
		}
	}

	public void ButtonAct_Exit()
	{
		GameControl._backFromMissionGame = true;
	}

	public void ButtonAct_GetReward()
	{
		// _isRewardGetted blocks a second claim, also after the screen is opened again.
		if(_isRewardGetted)
		{
			return;
		}
		_isRewardGetted = true;
		GameData.currentMissionState._isPaid = true;
		DataClass.Instance.userData.AddCost (GameData.currentMissionState.target.GetReward ());
		rewardBtnTab.TabSelect (_isRewardGetted ? 1 : 0);
	}

}
