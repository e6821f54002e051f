/*
 * Wraps one ball card in an opening sequence. CardOpen sends OPEN to the card's state machine, and
 * the card's completion sends DONE to this object's state machine.
 */
using UnityEngine;
using System;
using DG.Tweening;
using UnityEngine.UI;

public class RandomBallCardOpen : MonoBehaviour {
    public CardUI cardUI;
    public PlayMakerFSM fsm;

    string _ballId;

    ItemUpgradeInfo _itemUpgradeInfo;

    Action _callback;

    void OnDisable() {
        // The caller's callback runs when this object is disabled, not when the card finishes.
        if (_callback != null) _callback();
    }

    public void Initialize(string ballId, bool isNewItem, Action callback) {
        _ballId = ballId;
        _callback = callback;

        cardUI.Initialize(_ballId, isNewItem, CardOpenComplete);
    }

    public void CardOpen() {
        cardUI.fsm.SendEvent("OPEN");
    }

    void CardOpenComplete() {
        fsm.SendEvent("DONE");
    }
}
