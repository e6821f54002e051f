/*
 * A vs-free card that adds one vs-free to the user as it is dealt.
 */
using System;

public class CardVsFreeUI : CardUI {
    public override void Initialize(int itemValue, Action callBack) {
        _isOpend = false;
        _itemValue = itemValue;
        _callBack = callBack;
        DataClass.Instance.userData.AddCost(DCCostType.vsFree, 1);
        UpdateUI();
    }
}
