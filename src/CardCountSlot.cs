/*
 * A counter badge for joker and/or vs-free cards, chosen by cardType. It subscribes to both change
 * events while enabled, so either change redraws it.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardCountSlot : MonoBehaviour {

    public enum CardType {
        Joker,
        VsFree,
        Both
    }

    public CardType cardType;
    public GameObject cardMarkObj;
    public Text cardCountText;

    void OnEnable() {
        // Before the game has started, or while no user data exists, it neither subscribes nor
        // draws.
        if (!StartFlag.isStart) return;
        UserData ud = DataClass.Instance.userData;
        if (ud == null) return;
        ud.OnJokerChange.OnAction += UpdateCard;
        ud.OnVsFreeChange.OnAction += UpdateCard;
        UpdateUI();
    }

    void OnDisable() {
        // These checks mirror OnEnable, so a handler is removed only when the same conditions
        // allowed adding it.
        if (!StartFlag.isStart) return;
        UserData ud = DataClass.Instance.userData;
        if (ud == null) return;
        ud.OnJokerChange.OnAction -= UpdateCard;
        ud.OnVsFreeChange.OnAction -= UpdateCard;
    }

    /// <summary>
    /// The event's value is ignored, because UpdateUI always reads fresh totals.
    /// </summary>
    void UpdateCard(int num) {
        UpdateUI();
    }

    public void UpdateUI() {
        UserData ud = DataClass.Instance.userData;
        int cards = 0;
        switch (cardType) {
            case CardType.Joker:
                cards = ud.Joker;
                break;
            case CardType.VsFree:
                cards = ud.VsFree;
                break;
            // Both adds the two counts, for example 2 jokers and 3 vs-free give 5.
            case CardType.Both:
                cards = ud.Joker + ud.VsFree;
                break;
        }
        cardMarkObj.SetActive(true);
        cardCountText.text = cards.ToString();
    }

}
