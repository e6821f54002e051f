/*
 * A counter badge for normal and/or premium decks, chosen by deckType. It follows both deck change
 * events while enabled and redraws from the current totals.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeckCountSlot : MonoBehaviour {

    public enum DeckType {
        Normal,
        Premium,
        Both
    }

    public DeckType deckType;
    public GameObject deckMarkObj;
    public Text deckCountText;

    void OnEnable() {
        // It stays inactive before the game starts or while user data is missing. OnDisable checks
        // the same conditions.
        if (!StartFlag.isStart) return;
        UserData ud = DataClass.Instance.userData;
        if (ud == null) return;
        ud.OnDeckNorChange.OnAction += UpdateDeck;
        ud.OnDeckPrmChange.OnAction += UpdateDeck;
        UpdateUI();
    }

    void OnDisable() {
        if (!StartFlag.isStart) return;
        UserData ud = DataClass.Instance.userData;
        if (ud == null) return;
        ud.OnDeckNorChange.OnAction -= UpdateDeck;
        ud.OnDeckPrmChange.OnAction -= UpdateDeck;
    }

    /// <summary>
    /// The new value passed by the event is ignored, because UpdateUI reads both totals.
    /// </summary>
    void UpdateDeck(int num) {
        UpdateUI();
    }

    public void UpdateUI() {
        UserData ud = DataClass.Instance.userData;
        int decks = 0;
        switch (deckType) {
            case DeckType.Normal:
                decks = ud.DeckNor;
                break;
            case DeckType.Premium:
                decks = ud.DeckPrm;
                break;
            // Both adds the two counts, for example 1 premium and 4 normal give 5.
            case DeckType.Both:
                decks = ud.DeckPrm + ud.DeckNor;
                break;
        }
        deckMarkObj.SetActive(true);
        deckCountText.text = decks.ToString();
    }

}
