/*
 * A joker card. Receiving it adds one joker to the user at once. Once the whole deck is open,
 * selecting the card opens SelectBall, and if a joker is used the card marks itself used and takes
 * the jokers from the user's count.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CardJokerUI : CardUI {
    public GameObject isUsedMarkObj;
    bool _isUsed;

    public override void Initialize(int itemValue, Action callBack) {
        // The joker is granted as the card is dealt, not when it is selected.
        DataClass.Instance.userData.AddCost(DCCostType.joker, 1);
        _isUsed = false;
        _isOpend = false;
        _itemValue = itemValue;
        _callBack = callBack;

        UpdateUI();
    }

    protected override void UpdateUI() {
        isUsedMarkObj.SetActive(_isUsed);
    }

    public override void Action_Select() {
        // The card ignores selection after its one use and until DeckOpenNormal reports that all
        // cards are done.
        if (_isUsed || !DeckOpenNormal._allCardIsDone) return;

        UserData ud = DataClass.Instance.userData;
        if (ud.Joker > 0) {
            SelectBall ball = GameObjectProvider.Instance.GetObject("selectBall").GetComponent<SelectBall>();
            GameObjectProvider.Instance.StartupObject(ball.gameObject);
            ball.Initialize(1, Action_SelectBallDone, false);
        }
    }

    /// <summary>
    /// A useCount of 0 leaves the card unused and the joker count unchanged.
    /// </summary>
    void Action_SelectBallDone(int useCount) {
        if (useCount > 0) {
            _isUsed = true;
            DataClass.Instance.userData.Joker -= useCount;
        }

        UpdateUI();
    }
}
