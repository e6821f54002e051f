/*
 * Base for dealt cards. A card starts face down on every enable. OpenCard turns it face up and
 * only then lets ButtonAct_Select reach Action_Select. Subclasses override one of the two
 * Initialize overloads, for value cards or item cards, along with UpdateUI. Done invokes the
 * callback given at initialization.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CardUI : MonoBehaviour {

    public PlayMakerFSM fsm;
    public GameObject backObj;
    public GameObject openEffecObj;
    public GameObject updateEffectObj;

    protected string _itemId;
    protected Action _callBack;
    protected bool _isNewItem;
    protected int _itemValue;

    /// <summary>
    /// True once the card is face up. Only then does a select press go through.
    /// </summary>
    protected bool _isOpend;

    public virtual void Initialize(int itemValue, Action callBack) {
        _isOpend = false;
        _itemValue = itemValue;
        _callBack = callBack;

        UpdateUI();
    }

    /// <summary>
    /// Item cards take an id and a new-item flag, while value cards take only an amount.
    /// </summary>
    public virtual void Initialize(string itemId, bool isNewItem, Action callBack) {
        _isOpend = false;
        _itemId = itemId;
        _callBack = callBack;
        _isNewItem = isNewItem;

        UpdateUI();
    }

    protected virtual void UpdateUI() {

    }

    public virtual void Done() {
        if (_callBack != null) _callBack();
    }

    void OnEnable() {
        // Re-enabling resets the face, so a reused card starts hidden with no effects showing.
        _isOpend = false;
        backObj.SetActive(true);
        openEffecObj.SetActive(false);
        updateEffectObj.SetActive(false);
    }

    public void OpenCard() {
        DCUtility.soundPopAtOrigin("cardOpen", false);
        backObj.SetActive(false);
        _isOpend = true;
    }

    public void PopOpenEffect() {
        openEffecObj.SetActive(true);
    }

    public void PopUpdateEffect() {
        updateEffectObj.SetActive(true);
    }

    public void ButtonAct_Select() {
        if (!_isOpend) return;
        Action_Select();
    }

    public virtual void Action_Select() {
        
    }
}
