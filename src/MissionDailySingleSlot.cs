/*
 * Shows one standalone daily mission, looked up by missionId, in one of three states: paid,
 * complete but unclaimed, or in progress with a step counter and fill gauge. It redraws on the
 * daily data's change event while enabled. Claiming adds the reward, marks it paid, refreshes any
 * MissionNotPaidSlot and saves.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class MissionDailySingleSlot : MonoBehaviour {
	public string missionId;
	public string stepFormat = "{0}/{1}";
	public Text stepText;
	public Image stepGauge;
	public DCTab stateTab;
	public DCCostControl rewardCost;

	private string _missionId;
	private MissionDailyData.MissionState _missionState;

	void OnEnable()
	{
		if(!StartFlag.isStart)
		{
			return;
		}
		_missionId = missionId;
		_missionState = DataClass.Instance.userData.missionDailyData.GetMissionState (_missionId);

		DataClass.Instance.userData.missionDailyData.OnMissionDailyDataChange.OnAction += UpdateUI;
		UpdateUI ();
	}

	void OnDisable()
	{
		if(!StartFlag.isStart)
		{
			return;
		}
		DataClass.Instance.userData.missionDailyData.OnMissionDailyDataChange.OnAction -= UpdateUI;
	}

	void UpdateUI()
	{
		rewardCost.Cost = _missionState.target.GetReward ();
		if(_missionState._isPaid)
		{
			stateTab.TabSelect (2);
		}
		else if(_missionState.IsComplete())
		{
			stateTab.TabSelect (1);
		}
		else
		{
			stateTab.TabSelect (0);
			// A literal "\n" in stepFormat becomes a real line break. For example, step 3 of goal
			// 10 gives "3/10" and a fill of 0.3.
			stepText.text = string.Format (stepFormat, _missionState._currentStep, _missionState.target.GetGoal()).Replace("\\n", System.Environment.NewLine);
			stepGauge.fillAmount = (float)((int)_missionState._currentStep) / (float)_missionState.target.GetGoal();
		}
	}

	public void ButtonAct_GetReward()
	{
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
}
