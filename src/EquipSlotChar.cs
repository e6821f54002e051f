/*
 * Character slot variant that shows the head mesh from the item's ItemStaticChar data with its
 * material, for owned items only.
 */
using UnityEngine;
using UnityEngine.Assertions;

public class EquipSlotChar : EquipSlot {

	public MeshFilter mesh;

	protected override void UpdateSlot(){

		bool have = DataClass.Instance.userData.purchasedItemList.Contains(_itemId);
		stateTab.TabSelect(have ? 1 : 0);
		if (have){
			mesh.mesh =	(_itemStatic as ItemStaticChar).headMesh;
			itemRenderer.sharedMaterial = Resources.Load(_itemStatic.matPath) as Material;
		}

	}

}
