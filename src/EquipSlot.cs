/*
 * Base shop slot for one item id. Initialize looks the id up in ItemStatic.dict, and UpdateSlot
 * sets stateTab to 1 if the id is in the purchased list or 0 if not. It loads the item's material
 * only for owned items, and subclasses override UpdateSlot to show other previews.
 */
using UnityEngine;

public class EquipSlot : MonoBehaviour {

	[HideInNormalInspector]
	public GameObject _activator;
	public Renderer itemRenderer;
	public DCTab stateTab;

	[HideInNormalInspector]
	public string _itemId;
	protected ItemStatic _itemStatic;

	public void Initialize(string itemId, GameObject activator){
		_activator = activator;
		_itemId = itemId;
		_itemStatic = ItemStatic.dict[_itemId];
		UpdateSlot();
	}

	public void Refresh(){
		UpdateSlot();
	}
	
	void OnDisable() {
		if (itemRenderer != null && itemRenderer.sharedMaterial != null){
			Resources.UnloadAsset(itemRenderer.sharedMaterial);
			itemRenderer.sharedMaterial = null;
		}
	}
	
	protected virtual void UpdateSlot(){
		bool have = DataClass.Instance.userData.purchasedItemList.Contains(_itemId);
		stateTab.TabSelect(have ? 1 : 0);
		if (have)
			itemRenderer.sharedMaterial = Resources.Load(_itemStatic.matPath) as Material;
	}

	public void ButtonAct_Select (){
		bool have = DataClass.Instance.userData.purchasedItemList.Contains(_itemId);
		// Unowned slots open the cardHelp prefab. Owned ones send SelectSlot to the activator,
		// which EquipUI.SelectSlot receives.
		if (!have){
			PrefabProvider.Instance.InstancePrefab("cardHelp", null, "UIAnchor");

		}else{
			if (_activator != null)
				_activator.SendMessage("SelectSlot", this);
		}
	}
}
