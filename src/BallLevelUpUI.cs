/*
 * Shows a ball's level and three stat gauges and lets the player pick one stat to raise by a
 * point. Initialize loads the ball's upgrade record, creating it from the static item stats if it
 * is absent, and then UpdateUI draws it. The stat buttons set a pending choice and Cancel clears
 * it. Done applies the choice to the stored record and invokes the caller's callback.
 */
using UnityEngine;
using System;
using DG.Tweening;
using UnityEngine.UI;

public class BallLevelUpUI : MonoBehaviour 
{
	public Image ballImage;
	public Text levelText;
	public Image[] statGauge;
	public Button[] upgradeBtn;
	public Button cancelBtn;
	public GameObject doneButton;

	string _ballId;
	/// <summary>
	/// Pending stat choice: -1 for none, 0 for power, 1 for spin, 2 for accuracy. OnEnable resets
	/// it to -1.
	/// </summary>
	int _selectStat;

	ItemStatic _itemStatic;
	ItemUpgradeInfo _itemUpgradeInfo;

	Action _callback;

	void OnEnable() {
		_selectStat = -1;
	}

	void OnDisable() {
		if (ballImage != null && ballImage.sprite != null) {
			ballImage.sprite = null;
		}
	}

	public void Initialize(string id, Action callback) {
		_ballId = id;
		_callback = callback;

		UserData ud = DataClass.Instance.userData;
		_itemStatic = ItemStatic.dict[id];
		if (!ud.upgradeDict.ContainsKey(id)) {
			ud.upgradeDict.Add(id, new ItemUpgradeInfo(_itemStatic.power, _itemStatic.spin, _itemStatic.accuracy, _itemStatic.goalKeeping));
		}
		_itemUpgradeInfo = ud.upgradeDict[id];
        // _level is zero-based, so this fires once the displayed level reaches maxBallLevel.
        if (_itemUpgradeInfo._level + 1 >= DCConst.maxBallLevel)
        {
            GameServiceManager.Instance.UnlockAchievement("ACHIEVEMENT_ID_PLACEHOLDER");
        }

		UpdateUI();
	}

	void UpdateUI() {
		ballImage.sprite = Resources.Load<Sprite>(_itemStatic.sprPath);
		levelText.text = (_itemUpgradeInfo._level + 1).ToString();
		// The selected stat previews one extra point. With power 2 and stat 0 chosen, the fill is
		// (2+1)/5 = 0.6.
		statGauge[0].fillAmount = (_itemUpgradeInfo._power + (_selectStat == 0 ? 1 : 0)) / 5f;
		statGauge[1].fillAmount = (_itemUpgradeInfo._spin + (_selectStat == 1 ? 1 : 0)) / 5f;
		statGauge[2].fillAmount = (_itemUpgradeInfo._accuracy + (_selectStat == 2 ? 1 : 0)) / 5f;

		if (_selectStat == -1) {
			upgradeBtn[0].gameObject.SetActive(_itemUpgradeInfo._power < DCConst.maxBallStat);
			upgradeBtn[1].gameObject.SetActive(_itemUpgradeInfo._spin < DCConst.maxBallStat);
			upgradeBtn[2].gameObject.SetActive(_itemUpgradeInfo._accuracy < DCConst.maxBallStat);
			cancelBtn.gameObject.SetActive(false);
			doneButton.SetActive(false);
		}
		else {
			// While a choice is pending, every stat button hides and the cancel button moves to
			// the chosen button's position.
			for (int i = 0; i < upgradeBtn.Length; ++i) {
				upgradeBtn[i].gameObject.SetActive(false);
			}
			cancelBtn.gameObject.SetActive(true);
			cancelBtn.transform.position = upgradeBtn[_selectStat].transform.position;
			doneButton.SetActive(true);
		}
	}

	public void ButtonAct_SelectStat(int num) {
		_selectStat = num; 
		UpdateUI();
	}

	public void ButtonAct_Cancel() {
		_selectStat = -1;
		UpdateUI();
	}

	public void ButtonAct_Done() {

		if (_selectStat == -1) return;

		switch (_selectStat) { 
			case 0:
				// The record is the object held in upgradeDict, so this increment changes the user
				// data itself.
				++_itemUpgradeInfo._power;
				break;
			case 1:
				++_itemUpgradeInfo._spin;
				break;
			case 2:
				++_itemUpgradeInfo._accuracy;
				break;
		}

		if (_callback != null) _callback();
	}
}
