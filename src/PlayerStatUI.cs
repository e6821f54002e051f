/*
 * Fills four stat gauges (power, spin, accuracy, goalKeeping) from the saved player stats on each
 * enable, each out of 5; e.g. spin 4 fills 0.8.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerStatUI : MonoBehaviour {
	public Image[] statGauge;
	
	void OnEnable()
	{
		if(!StartFlag.isStart)
		{
			return;
		}
		UpdateUI ();
	}

	void UpdateUI()
	{
		UserData playerInfo = DataClass.Instance.userData;

		statGauge [0].fillAmount = (int)playerInfo.playerStat.power / 5f;
		statGauge [1].fillAmount = (int)playerInfo.playerStat.spin / 5f;
		statGauge [2].fillAmount = (int)playerInfo.playerStat.accuracy / 5f;
		statGauge [3].fillAmount = (int)playerInfo.playerStat.goalKeeping / 5f;

	}
}
