/*
 * A card for a non-ball item. It shows the item's sprite at its native size and a status mark
 * through a DCTab: tab 0 for a new item, tab 1 otherwise. PopCoinFlyAnim credits the fixed
 * itemOverlapRewardCoin amount.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class CardItemUI : CardUI {
    public DCTab statMark;
    public Image itemImage;

    public override void Initialize(string itemId, bool isNewItem, Action callBack) {
        // Selecting tab -1 hides the mark until PopNewMark runs.
        statMark.TabSelect(-1);
        base.Initialize(itemId, isNewItem, callBack);
    }

    void OnDestroy() {
        if (itemImage != null && itemImage.sprite != null) {
            itemImage.sprite = null;
        }
    }

    protected override void UpdateUI() {
        ItemStatic itemInfo = ItemStatic.dict[_itemId];
        itemImage.sprite = Resources.Load<Sprite>(itemInfo.sprPath);
        itemImage.SetNativeSize();
    }

    public void PopCoinFlyAnim() {
        CoinFlyAnim cfa = PrefabProvider.Instance.InstancePrefab("coinFlyAnim", null, "UIAnchor").GetComponent<CoinFlyAnim>();
        cfa.Initilaize(transform.position, new Vector3(CanvasWorldSize.size.z - 0.8f, CanvasWorldSize.size.w - 0.25f, 0f));
        DataClass.Instance.userData.AddCost(DCCostType.coin, DCConst.itemOverlapRewardCoin);
    }

    /// <summary>
    /// Returns whether the item is new, so the caller can tell a new item from a repeat.
    /// </summary>
    public bool PopNewMark() {
        if (_isNewItem) {
            statMark.TabSelect(0);
        }
        else {
            statMark.TabSelect(1);
        }
        return _isNewItem;
    }
}
