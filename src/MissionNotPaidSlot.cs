/*
 * A badge that shows the number of daily missions whose reward is unpaid. It redraws on each
 * mission data change while enabled and hides when the count is zero or less.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionNotPaidSlot : MonoBehaviour {

    public GameObject countMarkObj;
    public Text notPaidCountText;

    void OnEnable() {
        if (!StartFlag.isStart) return;
        MissionDailyData mdd = DataClass.Instance.userData.missionDailyData;
        if (mdd == null) return;
        mdd.OnMissionDailyDataChange.OnAction += UpdateUI;
        UpdateUI();
    }

    void OnDisable() {
        if (!StartFlag.isStart) return;
        MissionDailyData mdd = DataClass.Instance.userData.missionDailyData;
        if (mdd == null) return;
        mdd.OnMissionDailyDataChange.OnAction -= UpdateUI;
    }

    public void Refresh() {
        UpdateUI();
    }

    void UpdateUI() {
        MissionDailyData mdd = DataClass.Instance.userData.missionDailyData;
        int count = mdd.GetNotPaidMissionCount();
        if (count <= 0) {
            countMarkObj.SetActive(false);
            return;
        }

        countMarkObj.SetActive(true);
        notPaidCountText.text = count.ToString();
    }
}
