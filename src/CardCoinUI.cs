/*
 * A card that holds a coin amount. It shows the amount, and PopCoinFlyAnim credits those coins to
 * the user along with a flying coin animation.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CardCoinUI : CardUI {
    public Text coinText;

    public override void Initialize(int itemValue, Action callBack) {
        _isOpend = false;
        _itemValue = itemValue;
        _callBack = callBack;

        UpdateUI();
    }

    protected override void UpdateUI() {
        coinText.text = _itemValue.ToString();
    }

    public void PopCoinFlyAnim() {
        CoinFlyAnim cfa = PrefabProvider.Instance.InstancePrefab("coinFlyAnim", null, "UIAnchor").GetComponent<CoinFlyAnim>();
        cfa.Initilaize(transform.position, new Vector3(CanvasWorldSize.size.z - 0.8f, CanvasWorldSize.size.w - 0.25f, 0f));
        DataClass.Instance.userData.AddCost(DCCostType.coin, _itemValue);
    }
}
