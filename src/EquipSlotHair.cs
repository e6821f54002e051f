/*
 * Hair slot variant that places the item's playable prefab under showcaseAnchor on the UI layer
 * for owned items, and clears that anchor when disabled.
 */
using UnityEngine;

public class EquipSlotHair : EquipSlot {

	public Transform showcaseAnchor;

	void OnDisable(){
		showcaseAnchor.Clear();
	}

	protected override void UpdateSlot(){
		bool have = DataClass.Instance.userData.purchasedItemList.Contains(_itemId);
		stateTab.TabSelect(have ? 1 : 0);
		if (have){
			showcaseAnchor.FillObject(_itemStatic.playablePrefab, false).gameObject.layer = LayerMask.NameToLayer("UI");

		}
	}

}
