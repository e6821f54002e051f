/*
 * Shows one ball's stats for upgrade and reports back to SelectBall through the callback given to
 * Initialize: false on cancel, true after each exp-up. The buttons only send events to the
 * attached PlayMaker FSM. The other public methods perform the exp-up, play the effect and open
 * the level-up dialog, whose completion sends DONE.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class SelectBallDetail : MonoBehaviour {
	public PlayMakerFSM fsm;
	public BallStatDisplay ballStatDisplay;
	public GameObject expUpEffectObj;
	private ItemStatic _itemStatic;
	private ItemUpgradeInfo _itemUpgrageInfo;
	private System.Action<bool> _callBack;
	private string _ballId;

	void OnEnable()
	{
		expUpEffectObj.SetActive(false);
	}

	public void Initialize(string ballId, System.Action<bool> callBack)
	{
		_callBack = callBack;
		_ballId = ballId;
		_itemStatic = ItemStatic.dict[ballId];
		_itemUpgrageInfo = DataClass.Instance.userData.upgradeDict[_ballId];

		ballStatDisplay.Initialize (ballId);
	}

	public void ButtonAct_Select()
	{
		fsm.SendEvent("EXPUP");
	}

	public void ButtonAct_Cancel()
	{
		fsm.SendEvent("CANCEL");
		if(_callBack != null)
		{
			_callBack(false);
		}
	}

	public void PopExpUpEffect()
	{
		DCUtility.soundPopAtOrigin("statUp2");
		expUpEffectObj.SetActive(true);
	}

	public bool ItemExpUp()
	{
		// Returns what ExpUp reports, after refreshing the display and telling the caller that a
		// stat went up.
		bool isDone = _itemUpgrageInfo.ExpUp();
		ballStatDisplay.Refresh ();
		if(_callBack != null)
		{
			_callBack(true);
		}
		return isDone;
	}

	public void PopBallLevelUpDlg()
	{
		GameObject ballUpObj = PrefabProvider.Instance.InstancePrefab("ballLevelUp", null, "UIAnchor");
		BallLevelUpUI ballUpUI = ballUpObj.GetComponent<BallLevelUpUI>();
		ballUpUI.Initialize(_ballId, BallLevelUpComplete);
	}

	private void BallLevelUpComplete()
	{
		fsm.SendEvent("DONE");
	}
}
