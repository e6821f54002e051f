/*
 * Shows one step of a chained daily mission and lets the player play or claim it. The slot index
 * _chainedNum is compared with the mission data's current chain step to pick one of three looks:
 * current, passed or not yet reached. While enabled, the slot is subscribed to the data's change
 * event, so progress or claims made elsewhere redraw it.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class MissionDailyChaindSlot : MonoBehaviour {
	private MissionDailyData _missionData;
	private MissionDailyData.MissionState _missionState;
	public DCGameMode gameMode;
	public Image bgImage;
	public Sprite[] bgSprite;
	public DCTab rewardTab;
	public DCCostControl rewardCost;
	public DCTab btnTab;
	public int _chainedNum;
	public bool isDebug = false;

	void OnEnable()
	{
		// Before StartFlag.isStart, nothing is fetched or subscribed, and OnDisable skips the
		// unsubscribe to match.
		if(!StartFlag.isStart)
		{
			return;
		}
		_missionData = DataClass.Instance.userData.missionDailyData;
		// _chainedNum must be a valid index into chainedMissionState; the state is fetched again
		// on each enable.
		_missionState = _missionData.chainedMissionState[_chainedNum];

		_missionData.OnMissionDailyDataChange.OnAction += UpdateUI;
		UpdateUI ();
	}

	void OnDisable()
	{
		if(!StartFlag.isStart)
		{
			return;
		}
		_missionData.OnMissionDailyDataChange.OnAction -= UpdateUI;
	}

	void UpdateUI()
	{
		if(isDebug)
		{
			Debug.Log("mission");
		}

		if(rewardCost != null)
		{
			rewardCost.Cost = _missionState.target.GetReward();
		}
		// The current step uses sprite 0 and the first tab of both tabs, a passed step uses sprite
		// 1, and a later step uses sprite 2 with btnTab -1.
		if(_chainedNum == _missionData.chainedMissionStep)
		{
			bgImage.sprite = bgSprite[0];
			rewardTab.TabSelect(0);
			btnTab.TabSelect(0);
		}
		else if(_chainedNum < _missionData.chainedMissionStep)
		{
			bgImage.sprite = bgSprite[1];
			// A passed step offers the claim button (btnTab 1) only while its reward is neither
			// free nor already paid; otherwise rewardTab moves to 1 and btnTab to -1.
			if(_missionState.target.GetReward().type == DCCostType.free || _missionState._isPaid)
			{
				rewardTab.TabSelect(1);
				btnTab.TabSelect(-1);
			}
			else
			{
				rewardTab.TabSelect(0);
				btnTab.TabSelect(1);
			}
		}
		else
		{
			bgImage.sprite = bgSprite[2];
			rewardTab.TabSelect(0);
			btnTab.TabSelect(-1);
		}
	}

	public void ButtonAct_GetReward()
	{
		if(!_missionState.IsComplete())
		{
			return;
		}

		DataClass.Instance.userData.AddCost(_missionState.target.GetReward());
		_missionState._isPaid = true;
		MissionNotPaidSlot notPaidSlot = FindObjectOfType<MissionNotPaidSlot>();
		if(notPaidSlot != null)
		{
			notPaidSlot.Refresh();
		}
		DataClass.Instance.SaveUserData();
		UpdateUI();
	}

	public void ButtonAct_Play()
	{
		// Only the current step can be played, and GameData is reset first so the run starts with
		// zero scores and zero ad continues.
		if(_chainedNum != _missionData.chainedMissionStep)
		{
			return;
		}

		GameData.currentGameStyle = DCGameStyle.Mission;
		GameData.currentGameMode = gameMode;
		GameData.currentMissionState = _missionState;

		_missionState._currentStep = 0;
		GameData.rewardsAdContinueNum = 0;
		GameData.scoreBeforeContinue = 0;
		GameData.CurrentScore = 0;
		GameData.CurrentStageScore = 0;

		switch(gameMode)
		{
		case DCGameMode.Freekick:
			GameControl.Instance.fsm.SendEvent("FREEKICK_MISSION");
			break;
		case DCGameMode.Dribble:
			GameControl.Instance.fsm.SendEvent("DRIBBLE_MISSION");
			break;
		}
	}

}
