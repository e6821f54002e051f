/*
 * Runs the level-up screen: the player previews one stat upgrade, can cancel it, and confirms with
 * Done, which raises that stat and calls the callback given to Initialize. _selectStat is -1 when
 * nothing is chosen and 0 to 3 for power, spin, accuracy and goalKeeping, and UpdateUI redraws the
 * gauges and buttons from it. Initialize must run before any button, because it loads the stats
 * and clears the choice.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class PlayerLevelUpUI : MonoBehaviour {
	public Text levelText;
	public Image[] statGauge;
	public Button[] upgradeBtn;
	public Button cancelBtn;
	public GameObject doneButton;

	private int _selectStat;
	private System.Action _callback;
	private PlayerStat _playerStat;

	public void Initialize(Action callback)
	{
		_callback = callback;
		_playerStat = DataClass.Instance.userData.playerStat;

		_selectStat = -1;
		// The level shown is Level + 1, so the achievement unlocks once that shown level reaches
		// DCConst.maxLevel.
		if(DataClass.Instance.userData.Level + 1 >= DCConst.maxLevel)
		{
			GameServiceManager.Instance.UnlockAchievement("ACHIEVEMENT_ID_PLACEHOLDER", null);
		}

		UpdateUI ();
	}

	void UpdateUI()
	{
		UserData usedata = DataClass.Instance.userData;
		levelText.text = (usedata.Level + 1).ToString();
		// Each gauge shows its stat out of 5 and adds one for the previewed choice, e.g. power 2
		// with power selected fills 3/5 = 0.6.
		statGauge [0].fillAmount = ((int)_playerStat.power + (_selectStat == 0 ? 1 : 0)) / 5f;
		statGauge [1].fillAmount = ((int)_playerStat.spin + (_selectStat == 1 ? 1 : 0)) / 5f;
		statGauge [2].fillAmount = ((int)_playerStat.accuracy + (_selectStat == 2 ? 1 : 0)) / 5f;
		statGauge [3].fillAmount = ((int)_playerStat.goalKeeping + (_selectStat == 3 ? 1 : 0)) / 5f;
		if (_selectStat == -1)
		{
			upgradeBtn [0].gameObject.SetActive ((int)_playerStat.power < DCConst.maxPlayerStat);
			upgradeBtn [1].gameObject.SetActive ((int)_playerStat.spin < DCConst.maxPlayerStat);
			upgradeBtn [2].gameObject.SetActive ((int)_playerStat.accuracy < DCConst.maxPlayerStat);
			upgradeBtn [3].gameObject.SetActive ((int)_playerStat.goalKeeping < DCConst.maxPlayerStat);
			cancelBtn.gameObject.SetActive (false);
			doneButton.SetActive (false);
		}
		else
		{
			for (int o = 0; o < upgradeBtn.Length; o++)
			{
				upgradeBtn [o].gameObject.SetActive (false);
			}
			cancelBtn.gameObject.SetActive (true);
			// The cancel button moves onto the chosen stat's hidden upgrade button.
			cancelBtn.transform.position = upgradeBtn [_selectStat].transform.position;
			doneButton.SetActive (true);
		}
	}

	public void ButtonAct_SelectStat(int num)
	{
		_selectStat = num;
		UpdateUI ();
	}

	public void ButtonAct_Cancel()
	{
		_selectStat = -1;
		UpdateUI ();
	}

	public void ButtonAct_Done()
	{
		if(_selectStat == -1)
		{
			return;
		}

		switch (_selectStat)
		{
		case 0:
			_playerStat.power++;
			break;
		case 1:
			_playerStat.spin++;
			break;
		case 2:
			_playerStat.accuracy++;
			break;
		case 3:
			_playerStat.goalKeeping++;
			break;
		}

		if(_callback != null)
		{
			_callback ();
		}
	}
}
