using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One ball slot in the picker that sends its selection to the activating object.
/// </summary>
public class SelectBallEntity : MonoBehaviour {
	public Transform levelExpPopPoint;

	[HideInNormalInspector]
	public string _itemId;

	private ItemStatic _itemStatic;
	public BallStatDisplay ballStatDisplay;
	private GameObject _activator;

	public void Initialize(string itemId, GameObject activator)
	{
		_itemId = itemId;
		_activator = activator;
		UpdateUI ();
	}

	public void Refresh()
	{
		UpdateUI ();
	}

	void UpdateUI()
	{
		ItemStatic itemStat = ItemStatic.dict[_itemId];

		// Balls without upgrade data show level 1 and their static stats (BallStatDisplay reads
		// the same record).
		ballStatDisplay.Initialize (_itemId);
	}

	public void ButtonAct_Select()
	{
		UserData playerInfo = DataClass.Instance.userData;
		ItemUpgradeInfo itemUpgrade = null;
		if(playerInfo.upgradeDict.ContainsKey(_itemId))
		{
			itemUpgrade = playerInfo.upgradeDict[_itemId];
		}

		// Only balls below level 5 can be picked here. A ball never upgraded has no data yet and
		// is picked; SelectSlot creates its data.
		if(itemUpgrade != null && itemUpgrade._level >= 5)
		{
			return;
		}

		if(_activator != null)
		{
			// SendMessage calls the private SelectSlot on the activator.
			_activator.SendMessage("SelectSlot", this);
		}
	}
}
