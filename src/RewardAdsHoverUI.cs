/*
 * Shows a free-bucks button that turns active once DCConst.rewardAdBuckIntervalMin minutes have
 * passed since the last rewarded ad, stored as an OLE Automation date. UpdateTimer turns that date
 * into a target on the realtimeSinceStartup clock. Update checks the target every 0.2 s to switch
 * the timer tab and, while active, flies an anchor along a random path every hoverAnimInterval
 * seconds. A successful ad stores the current time, grants the bucks and saves.
 */
using UnityEngine;
using DG.Tweening;

public class RewardAdsHoverUI : MonoBehaviour {
	private float _nextFreeBucksTime;
	public DCTab timerTab;
	public Transform animAnchor;
	private bool _isAcitved = false;
	private float _nextUpdateTime = 0;
	private float _lastHoverAnimTime = 0;
	public float hoverAnimInterval = 10;

	void OnEnable()
	{
		if(!StartFlag.isStart)
		{
			return;
		}

		animAnchor.gameObject.SetActive (false);
		_lastHoverAnimTime = 0;

		DataClass.Instance.userData.OnLastRewardAdBucksTimeChange.OnAction += UpdateTimer;
		_nextUpdateTime = Time.realtimeSinceStartup;
		UpdateTimer (DataClass.Instance.userData.LastRewardAdBucksTime);
	}
	void OnDisable()
	{
		if(!StartFlag.isStart)
		{
			return;
		}
		DataClass.Instance.userData.OnLastRewardAdBucksTimeChange.OnAction -= UpdateTimer;
	}

	void UpdateTimer(double lastTime)
	{
		_isAcitved = false;

		// With a 30-minute interval and 10 minutes elapsed, 20 minutes remain, so the target is
		// now + 1200 s; a negative remainder is clamped to now.
		_nextFreeBucksTime = Mathf.Max (0, (float)(DCConst.rewardAdBuckIntervalMin - (System.DateTime.Now - System.DateTime.FromOADate (lastTime)).TotalMinutes)*60) + Time.realtimeSinceStartup;

		if(_nextFreeBucksTime <= Time.realtimeSinceStartup)
		{
			if(UnityAdsHandler.Instance.IsReady())
			{
				_isAcitved = true;
				// Backdating the last fly-by by two thirds of the interval starts the first one
				// about a third of the interval later, e.g. about 3.3 s for an interval of 10.
				_lastHoverAnimTime = Time.time - hoverAnimInterval/1.5f;
			}
		}
		UpdateMode ();
	}

	void UpdateMode()
	{
		if(_isAcitved)
		{
			timerTab.TabSelect (1);
		}
		else
		{
			timerTab.TabSelect (0);
		}
	}

	public float GetRemainTime()
	{
		return Mathf.Max(0, _nextFreeBucksTime - Time.realtimeSinceStartup);
	}

	void Update ()
	{
		if(Time.realtimeSinceStartup >= _nextUpdateTime)
		{
			// Adding to the previous target rather than to now keeps the checks on a fixed 0.2 s
			// grid.
			_nextUpdateTime += 0.2f;
			if(_isAcitved)
			{
				if(_nextFreeBucksTime > Time.realtimeSinceStartup)
				{
					_isAcitved = false;
					UpdateMode ();
				}
				if(Time.time > _lastHoverAnimTime + hoverAnimInterval)
				{
					_lastHoverAnimTime = Time.time;
					StartAnim();
				}
			}
			else if(_nextFreeBucksTime <= Time.realtimeSinceStartup)
			{
				_isAcitved = true;
				UpdateMode ();
				_lastHoverAnimTime = Time.time - hoverAnimInterval/1.5f;
			}
		}
	}



	public void ButtonAct_GetReward()
	{
		if(GetRemainTime() > 0)
		{
			return;
		}

		ADSController.PriorityShowUnity ((bool success) => {
			if(success)
			{
				DataClass.Instance.userData.LastRewardAdBucksTime = System.DateTime.Now.ToOADate ();
				DataClass.Instance.userData.AddCost(DCCostType.bucks, DCConst.RewardAdBucksReward);
				ToasterMessage.Instance.SetSimpleMessage(string.Format("{0}+{1}", Localization.Get("bucks"), DCConst.RewardAdBucksReward), 1 ,false);
				DataClass.Instance.SaveUserData();
			}
		});
	}

	public void StartAnim()
	{
		animAnchor.DOKill ();
		animAnchor.gameObject.SetActive (true);
		animAnchor.localPosition = new Vector3 (500, 0, 0);
		Vector3[] wayPoints = new Vector3 [6];
		for(int i = 0; i < 6; i++)
		{
			// Six points step 200 units left, from x 500 to x -500, each at a random integer
			// height from -100 up to 99, and the path lasts 15 s.
			wayPoints [i] = new Vector3 (500 - 200 * i, UnityEngine.Random.Range (-100, 100), 0);
		}
		animAnchor.DOLocalPath (wayPoints, 15, PathType.CatmullRom, PathMode.Full3D).OnComplete (() => animAnchor.gameObject.SetActive (false));
	}

}
