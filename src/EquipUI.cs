/*
 * Equipment screen. The selected ItemType picks a list from ItemStatic, whose entries go to the
 * ScrollSlot array with this object as activator. Owned slots call SelectSlot back to equip the
 * item, refresh both outfits and move the equipped marker. Dragging spins modelRotAnchor at a
 * speed eased toward the latest horizontal drag delta, and user data is saved on disable.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EquipUI : MonoBehaviour {

	public CharOutfit charOutfit;
	public BallOutfit ballOutfit;
	public ScrollSlot[] itemScrollSlot;
	public GridLayoutGroup slotGrid;
	public RectTransform equipedMarkTrans;
	public DCSelect tabSelect;
	public ItemType currentItemType;
	public GameObject[] itemSlotPrefab;

	public Transform modelRotAnchor;
	public float rotSpeed = 10f;


	float _modelRotSpeedLerp;
	float _modelRotSpeedTarget;

	List<EquipSlot> slotList;

	void OnEnable(){
		// Setup is skipped until StartFlag.isStart is set, and OnDisable uses the same guard
		// before saving.
		if (!StartFlag.isStart)
			return;
		
		modelRotAnchor.localEulerAngles = Vector3.zero;
		_modelRotSpeedLerp = _modelRotSpeedTarget = 0;
		slotList = new List<EquipSlot>();
		UpdateTab();
	}

	void OnDisable(){
		if (!StartFlag.isStart)
			return;

		DataClass.Instance.SaveUserData();
	}

	public void ButtonAct_Tab(int num){
		// Pressing the current tab again does nothing. num is cast straight to ItemType, so tab
		// indices must match its values.
		if ((int)currentItemType == num) return;
		
		currentItemType = (ItemType)num;
		UpdateTab();
	}

	int GetEquippedItemIndex(){
		string equippedItem = DataClass.Instance.userData.GetEquippedItemOf(currentItemType);
		List<ItemStatic> itemStaticList = ItemStatic.GetList(currentItemType);
		for (int i = 0 ; i < itemStaticList.Count ; i++){
			if (itemStaticList[i].gameObject.name == equippedItem){
				return i;
			}
		}
		return 0;
	}

	public void UpdateTab(){
		int typeIndex = (int)currentItemType;
		tabSelect.Select(typeIndex, false);
		// Ball slots are 240 high and other types 180, and SetEquippedMarker gives the marker the
		// same heights.
		slotGrid.cellSize = new Vector2(slotGrid.cellSize.x, currentItemType == ItemType.Ball ? 240 : 180);
		List<ItemStatic> itemStaticList = ItemStatic.GetList(currentItemType);
		for (int i = 0 ; i < itemScrollSlot.Length ; i++){
			// Extra scroll slots get a null id, which makes ScrollSlot hide them. itemSlotPrefab
			// is indexed by the type value.
			if (i < itemStaticList.Count){
				itemScrollSlot[i].Initialize(itemStaticList[i].gameObject.name, itemSlotPrefab[typeIndex], gameObject);

			}else{
				itemScrollSlot[i].Initialize(null, null, null);
			}
		}
		SetEquippedMarker();
	}

	void SetEquippedMarker(){
		int equippedNum = 0;
		string equippedItem = DataClass.Instance.userData.GetEquippedItemOf(currentItemType);
		List<ItemStatic> itemStaticList = ItemStatic.GetList(currentItemType);
		for (int i = 0 ; i < itemStaticList.Count ; i++){
			if (itemStaticList[i].gameObject.name == equippedItem){
				equippedNum = i;
				break;
			}
		}
		// If no item matches, equippedNum stays 0 and the marker goes on the first slot. As the
		// first sibling it is drawn beneath the slot's content.
		equipedMarkTrans.SetParent(itemScrollSlot[equippedNum].transform);
		equipedMarkTrans.SetAsFirstSibling();
		equipedMarkTrans.localPosition = Vector3.one;
		equipedMarkTrans.sizeDelta = new Vector2(equipedMarkTrans.sizeDelta.x, currentItemType == ItemType.Ball ? 240 : 180);
	}

	public void SelectSlot(EquipSlot slot){
		UserData data = DataClass.Instance.userData;
		// Ownership is checked again here before equipping.
		if (!data.purchasedItemList.Contains(slot._itemId)){
			return;
		}
		data.EquipItem(ItemStatic.dict[slot._itemId]);
		charOutfit.UpdateOutfit();
		ballOutfit.UpdateOutfit();
		SetEquippedMarker();
	}

	Vector2 GetTouchPosition(){

		if (Application.isEditor )
			return Input.mousePosition;
		else{
			if (Input.touchCount > 0)
				return Input.touches[0].position;
		}
		return Vector2.zero;
		
	}
	
	Vector2 touchPos;
	bool _isTouch;
	
	public void PointDown_DragArea (){
		_isTouch = true;
		touchPos = GetTouchPosition();
		// Zeroing both speeds stops any leftover spin as soon as a new drag starts.
		_modelRotSpeedLerp = _modelRotSpeedTarget = 0;
		
	}
	
	public void PointUp_DragArea (){
		_isTouch = false;
		// Only the target is zeroed, so the spin eases out through the lerp in Update.
		_modelRotSpeedTarget = 0;
	}

	void Update() {

		if (_isTouch){
			Vector2 newPos = GetTouchPosition();
			// The target is the horizontal pointer movement since the last frame. For example, a 3
			// px move at 60 fps gives a lerp factor of about 0.17, so the speed goes from 0 to 0.5
			// and the model turns 5 degrees with rotSpeed 10.
			_modelRotSpeedTarget = (newPos.x - touchPos.x);
			touchPos = newPos;
		}

		_modelRotSpeedLerp = Mathf.Lerp(_modelRotSpeedLerp, _modelRotSpeedTarget, Time.deltaTime * 10f);
		modelRotAnchor.Rotate(0, _modelRotSpeedLerp * rotSpeed, 0, Space.World);
	}
}
