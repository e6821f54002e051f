/*
 * Lists the player's purchased balls in scroll slots and lets the player pick one to upgrade in
 * SelectBallDetail, within a use limit capped by the Joker count. Each slot's entity reports a
 * click back through SendMessage to SelectSlot, which creates the ball's upgrade record if it is
 * missing and opens the detail view. BallDetailDone counts each successful stat-up and updates the
 * remaining count. The used count goes to the callback when the object is disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using HutongGames.PlayMaker;

public class SelectBall : MonoBehaviour {
	public PlayMakerFSM fsm;
	public SelectBallDetail selectBallDetail;
	public ScrollSlot[] scrollSlots;
	public GameObject selectBallEntity;
	public Transform expUpEffectObj;
	public GameObject countBadgeObj;
	public Text countText;
	private SelectBallEntity _selectedSlot;
	private ItemUpgradeInfo _selectItemUpgrade;
	private bool _isAlreadySelected = false;
	private int _useLimit;
	private int _usedCount;
	private System.Action<int> _callBack;

	void OnEnable()
	{
		selectBallDetail.gameObject.SetActive(false);
		_isAlreadySelected = false;
		expUpEffectObj.gameObject.SetActive (false);
		UpdateUI();
	}
	public void Initialize(int useLimit, System.Action<int> callBack, bool showCount = false)
	{
		countBadgeObj.SetActive(showCount);
		_usedCount = 0;
		// A limit of 3 with 2 Jokers allows 2 uses.
		_useLimit = Mathf.Min(DataClass.Instance.userData.Joker, useLimit);
		countText.text = _useLimit.ToString();
		_callBack = callBack;
		UpdateUI();
	}

	void UpdateUI()
	{
		UserData playerInfo = DataClass.Instance.userData;

		    
		System.Collections.Generic.List<string> itemList = new System.Collections.Generic.List<string>();
		for(int i = 0; i < playerInfo.purchasedItemList.Count; i ++)
		{
			if(ItemStatic.dict[playerInfo.purchasedItemList[i]].itemType == ItemType.Ball)
			{
				itemList.Add( playerInfo.purchasedItemList[i] );
			}
		}

		int itemNum = itemList.Count;
		for(int i = 0; i < scrollSlots.Length; i++)
		{
			scrollSlots[i].gameObject.SetActive(i < itemNum);
			if(i >= itemNum)
			{
				continue;
			}

			// The entity returned for the slot is reset to the slot's origin at unit scale, then
			// bound to its ball id and to this object as the receiver of its click.
			Transform ts = scrollSlots[i].transform.FillObject(selectBallEntity, false);
			ts.localPosition = Vector3.zero;
			ts.localScale = Vector3.one;
			ts.GetComponent<SelectBallEntity>().Initialize(itemList[i], gameObject);
		}
	}

	private void SelectSlot(SelectBallEntity ballEntity)
	{
		// _isAlreadySelected blocks a second pick until BallDetailDone runs or the ball is turned
		// away, and it is also cleared on enable.
		if(_isAlreadySelected)
		{
			return;
		}
		_isAlreadySelected = true;

		_selectedSlot = ballEntity;
		UserData playerInfo = DataClass.Instance.userData;
		ItemStatic entityStat = ItemStatic.dict[_selectedSlot._itemId];
		if(!playerInfo.upgradeDict.ContainsKey(_selectedSlot._itemId))
		{
			playerInfo.upgradeDict.Add(_selectedSlot._itemId, new ItemUpgradeInfo(entityStat.power, entityStat.spin, entityStat.accuracy, entityStat.goalKeeping));
		}
		_selectItemUpgrade = playerInfo.upgradeDict[_selectedSlot._itemId];
		// Balls at level 15 or above are turned away and the pick lock is released.
		if(_selectItemUpgrade._level >= 15)
		{
			_isAlreadySelected = false;
			return;
		}

		selectBallDetail.gameObject.SetActive(true);
		selectBallDetail.Initialize(_selectedSlot._itemId, BallDetailDone);
		fsm.SendEvent ("SELECTED");
	}

	void BallDetailDone(bool isStatUp)
	{
		if(isStatUp)
		{
			_usedCount ++;
			expUpEffectObj.position = _selectedSlot.levelExpPopPoint.position;
			expUpEffectObj.gameObject.SetActive (false);
			expUpEffectObj.gameObject.SetActive (true);
			DCUtility.soundPopAtOrigin("statUp2");
			_selectedSlot.Refresh ();
			countText.text = (_useLimit - _usedCount).ToString();
		}

		_isAlreadySelected = false;
	}

	public void OnDisable()
	{
		// The callback receives the used count once; clearing it stops a later disable from
		// reporting again until Initialize sets a new one.
		if(_callBack != null)
		{
			_callBack(_usedCount);
		}
		_callBack = null;
	}

	public void Close()
	{
		GameObjectProvider.Instance.QuitObject (gameObject);
	}

	public bool IsRemainUseCount()
	{
		return _useLimit - _usedCount > 0;
	}

	public void ButtonAct_Close()
	{
		fsm.SendEvent("CLOSE");
	}
}
