/*
 * Offers a rewarded ad to continue the run while a countdown drains a circle gauge; when time runs
 * out or Skip is pressed, the sub-game FSM gets SKIP. _isTimeOver stops the countdown and blocks
 * the ad button once either path has fired. A successful ad saves the stage score, counts the
 * continue and sends CONTINUE.
 */
using UnityEngine;

public class RewardAdsContinue : MonoBehaviour {
	public float waitingTime = 5;
	public UnityEngine.UI.Extensions.UICircle gaugeCircle;
	private float _startTime;
	private bool _isTimeOver;

	void OnEnable()
	{
		if(!StartFlag.isStart)
		{
			return;
		}
		_isTimeOver = false;
		gaugeCircle.fillPercent = 100;
		_startTime = Time.time;
	}

	void Update () 
	{
		if(_isTimeOver)
		{
			return;
		}

		// With waitingTime 5, 2 s in gives 0.6, shown as 60.
		float percent = Mathf.Clamp01(1f - (Time.time - _startTime) / waitingTime);

		gaugeCircle.fillPercent = Mathf.CeilToInt (percent * 100);
		gaugeCircle.gameObject.SetActive (false);
		gaugeCircle.gameObject.SetActive (true);
	
		if(percent == 0)
		{
			_isTimeOver = true;
			SubGameControl.Instance.fsm.SendEvent ("SKIP");
		}
	}

	public void ButtonAct_Skip()
	{
		_isTimeOver = true;
		SubGameControl.Instance.fsm.SendEvent ("SKIP");
	}

	public void ButtonAct_RewardAds()
	{
		if(_isTimeOver)
		{
			return;
		}
		_isTimeOver = true;
		ADSController.ShowUnityAds((bool success) => {
			if(success)
			{
				Action_RewardAds();
			}
		});
	}

	void Action_RewardAds()
	{
		GameData.scoreBeforeContinue = GameData.CurrentStageScore;
		GameData.rewardsAdContinueNum ++;
		SubGameControl.Instance.fsm.SendEvent ("CONTINUE");
	}
}
