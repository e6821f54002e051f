/*
 * Ball slot variant that sets the owned/unowned tab and fills ballStatDisplay whether or not the
 * item is owned, loading no material.
 */
using UnityEngine;

public class EquipSlotBall : EquipSlot {

	public BallStatDisplay ballStatDisplay;

	protected override void UpdateSlot(){
		bool have = DataClass.Instance.userData.purchasedItemList.Contains(_itemId);
		stateTab.TabSelect(have ? 1 : 0);
		ballStatDisplay.Initialize(_itemId);
	}
}
