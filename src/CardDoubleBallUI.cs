/*
 * A card that awards two experience-ups to one ball and shows its sprite twice: once in secondBall
 * and once through BallStatDisplay. Initialize registers the ball and its upgrade record in the
 * same way as the single-ball card. ExpUp converts each experience-up made at level 5 or above
 * into 200 coins.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class CardDoubleBallUI : CardUI {
    public Image secondBall;
    public BallStatDisplay ballStatDisplay;

    ItemUpgradeInfo _iui;

    void OnDestroy() {
        if (secondBall != null && secondBall.sprite != null) secondBall.sprite = null;
    }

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
        secondBall.sprite = Resources.Load<Sprite>(ItemStatic.dict[_itemId].sprPath);
        ballStatDisplay.Initialize(_itemId);
    }

    public bool ExpUp() {
        int coinCnt = 0;
        // Each of the two experience-ups checks the level just before it runs. Starting at level
        // 4, if the first one reaches 5, then coinCnt is 1, 200 coins are paid, and the stat sound
        // still plays because coinCnt < 2.
        if (_iui._level >= 5) {
            ++coinCnt;
        }
        bool levelup = _iui.ExpUp();

        if (_iui._level >= 5) {
            ++coinCnt;
        }
        // The non-short-circuit |= always runs the second ExpUp, and a level-up from either call
        // counts.
        levelup |= _iui.ExpUp();


        if (coinCnt > 0) {
            CoinFlyAnim cfa = PrefabProvider.Instance.InstancePrefab("coinFlyAnim", null, "UIAnchor").GetComponent<CoinFlyAnim>();
            cfa.Initilaize(transform.position, new Vector3(CanvasWorldSize.size.z - 0.8f, CanvasWorldSize.size.w - 0.25f, 0f));
            DataClass.Instance.userData.AddCost(DCCostType.coin, 200 * coinCnt);
        }
        
        if (coinCnt < 2) {
            DCUtility.soundPopAtOrigin("statUp2", false);
        }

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
