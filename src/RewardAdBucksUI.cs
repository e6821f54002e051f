/*
 * Shows a countdown to the next free bucks reward from a rewarded ad. UpdateTimer turns the real
 * time since the last reward into a deadline on Time.realtimeSinceStartup. Update checks that
 * deadline five times per second to switch between the countdown tab and the ready tab. A
 * successful ad stores the new reward time and grants DCConst.RewardAdBucksReward bucks.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class RewardAdBucksUI : MonoBehaviour
{
    public Text timerText;
    public Image timeGauge;
    private float _nextFreeBucksTime;
    public DCTab timerTab;
    private bool _isAcitved;
    private float _nextUpdateTime;

    void OnEnable()
    {
        if (!StartFlag.isStart) { return; }

        // Subscribes while enabled so that a new reward time recalculates the deadline. OnDisable
        // removes the handler.
        DataClass.Instance.userData.OnLastRewardAdBucksTimeChange.OnAction += UpdateTimer;
        _nextUpdateTime = Time.realtimeSinceStartup;

        UpdateTimer(DataClass.Instance.userData.LastRewardAdBucksTime);
    }
    void OnDisable()
    {
        if (!StartFlag.isStart) { return; }

        DataClass.Instance.userData.OnLastRewardAdBucksTimeChange.OnAction -= UpdateTimer;
    }

    void UpdateTimer(double lastTime)
    {
        _isAcitved = false;

        // Example: with a 30-minute interval and a reward taken 12 minutes ago, 18 minutes remain,
        // so the deadline is 1080 seconds from now. Once the interval has passed, the remainder is
        // clamped to 0 and the reward is ready.
        _nextFreeBucksTime = Mathf.Max(0, (float)(DCConst.rewardAdBuckIntervalMin - (DateTime.Now - DateTime.FromOADate(lastTime)).TotalMinutes)) * 60f + Time.realtimeSinceStartup;

        if (_nextFreeBucksTime <= Time.realtimeSinceStartup)
        {
            _isAcitved = true;
        }

        UpdateMode();
    }
    void UpdateMode()
    {
        if (_isAcitved)
        {
            timerTab.TabSelect(1);
        }
        else
        {
            timerTab.TabSelect(0);
            if (timerText != null)
            {
                // Adds one second to the remaining time before formatting it.
                timerText.text = DCUtility.GetTimeString(_nextFreeBucksTime - Time.realtimeSinceStartup + 1, 0);
            }
            if (timeGauge != null)
            {
                // The gauge assumes an 1800-second span, so 600 seconds left fills it to about
                // 0.67.
                timeGauge.fillAmount = 1f - (_nextFreeBucksTime - Time.realtimeSinceStartup) / 1800;
            }
        }
    }

    public float GetRemainTime()
    {
        return Mathf.Max(0f, _nextFreeBucksTime - Time.realtimeSinceStartup);
    }
    void Update()
    {
        if (Time.realtimeSinceStartup >= _nextUpdateTime)
        {
            // Advancing by a fixed 0.2 s from the value set in OnEnable limits the checks to five
            // per second.
            _nextUpdateTime += .2f;
            if (_isAcitved)
            {
                if (_nextFreeBucksTime > Time.realtimeSinceStartup)
                {
                    _isAcitved = false;
                    UpdateMode();
                }
            }
            else
            {
                if (_nextFreeBucksTime <= Time.realtimeSinceStartup)
                {
                    _isAcitved = true;
                    UpdateMode();
                }

                if (timerText != null)
                {
                    timerText.text = DCUtility.GetTimeString(_nextFreeBucksTime - Time.realtimeSinceStartup + 1, 0);
                }
                if (timeGauge != null)
                {
                    timeGauge.fillAmount = 1f - (_nextFreeBucksTime - Time.realtimeSinceStartup) / 1800;
                }
            }
        }
    }

    public void ButtonAct_GetReward()
    {
        // The button is ignored while any countdown time remains.
        if (GetRemainTime() > 0)
        {
            return;
        }

        ADSController.PriorityShowAdmob((bool success) =>
        {
            if (success)
            {
                DataClass.Instance.userData.LastRewardAdBucksTime = DateTime.Now.ToOADate();
                DataClass.Instance.userData.AddCost(DCCostType.bucks, DCConst.RewardAdBucksReward);
                ToasterMessage.Instance.SetSimpleMessage(string.Format("{0}+{1}", Localization.Get("bucks"), DCConst.RewardAdBucksReward), 1f);
                DataClass.Instance.SaveUserData();
            }
        });
    }
}
