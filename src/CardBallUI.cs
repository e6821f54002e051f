/*
 * A card for a won ball. It records the ball as purchased, makes sure it has an upgrade record,
 * and shows it through a BallStatDisplay. ExpUp adds experience to that record. PopBallLevelUpDlg
 * opens the stat upgrade dialog, whose completion sends NEXT to the card's state machine.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class CardBallUI : CardUI {
    public BallStatDisplay ballStatDisplay;

    ItemUpgradeInfo _iui;

    public override void Initialize(string itemId, bool isNewItem, Action callBack) {
        _itemId = itemId;
        _callBack = callBack;
        _isNewItem = isNewItem;

        UserData ud = DataClass.Instance.userData;
        ItemStatic itemInfo = ItemStatic.dict[_itemId];

        if (!ud.purchasedItemList.Contains(_itemId)) ud.purchasedItemList.Add(_itemId);

        if (!ud.upgradeDict.ContainsKey(_itemId)) ud.upgradeDict.Add(_itemId, new ItemUpgradeInfo(itemInfo.power, itemInfo.spin, itemInfo.accuracy, itemInfo.goalKeeping));
        _iui = ud.upgradeDict[_itemId];

        UpdateUI();
    }

    protected override void UpdateUI() {
        ballStatDisplay.Initialize(_itemId);
    }

    public bool ExpUp() {

        // At level 5 and above the ball is already maxed, so the card pays out _itemValue coins
        // with a flying coin animation instead of playing the stat sound.
        if (_iui._level >= 5) {
            CoinFlyAnim cfa = PrefabProvider.Instance.InstancePrefab("coinFlyAnim", null, "UIAnchor").GetComponent<CoinFlyAnim>();
            cfa.Initilaize(transform.position, new Vector3(CanvasWorldSize.size.z - 0.8f, CanvasWorldSize.size.w - 0.25f, 0f));
            DataClass.Instance.userData.AddCost(DCCostType.coin, _itemValue);
        }
        else {
            DCUtility.soundPopAtOrigin("statUp2", false);
        }


        // Returns the record's own level-up result, and UpdateUI redraws the display afterwards.
        bool levelup = _iui.ExpUp();
        UpdateUI();
        return levelup;
    }

    public void PopBallLevelUpDlg() {
        BallLevelUpUI levelUpUI = PrefabProvider.Instance.InstancePrefab("ballLevelUp", null, "UIAnchor").GetComponent<BallLevelUpUI>();
        levelUpUI.Initialize(_itemId, BallLevelUpComplete);
    }

    void BallLevelUpComplete() {
        fsm.SendEvent("NEXT");
    }

}
