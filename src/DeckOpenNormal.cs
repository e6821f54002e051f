/*
 * Opens a normal card deck. It builds the cards from a stored random seed, spawns one card prefab
 * per anchor, and applies each card's reward to the user data. A PlayMaker state machine drives
 * the opening sequence through "OPEN" and "DONE" events. Startup decides whether the deck was only
 * just bought, Initialize draws and lays out the cards, and AllCardIsDone marks completion and
 * saves.
 */
using UnityEngine;
using System;

public class DeckOpenNormal : DCObject
{
    public PlayMakerFSM fsm;
    protected CardData[] cardDatas;
    public DeckAnim deakAnimControl;

    public Transform[] cardAnchor;
    public GameObject[] cardPrefab;

    /// <summary>
    /// This flag is static, so every deck-opening instance shares it. Startup clears it and
    /// AllCardIsDone sets it.
    /// </summary>
    public static bool _allCardIsDone = false;
    protected CardUI[] cardUIs;
    private bool _isJustBuyMode;

    public override void Startup(object arg)
    {
        _allCardIsDone = false;
        base.Startup(arg);

        // Only the argument "select" turns on just-buy mode. Null or any other value opens the
        // deck normally.
        switch (arg as string)
        {
            case "select":
                _isJustBuyMode = true;
                break;
            default:
                _isJustBuyMode = false;
                break;
        }

        Initialize(_isJustBuyMode);
    }

    /// <summary>
    /// Returns the cardPrefab index for a card: 0 to 5 for the item kinds, 6 to 9 for DoubleBall,
    /// Coin, VsFree and Joker, and 0 for any other card type.
    /// </summary>
    protected int GetCardTypeToNum(CardData cardData)
    {
        switch (cardData._cardType)
        {
            case CardType.Item:
                {
                    switch (ItemStatic.dict[cardData._itemId].itemType)
                    {
                        case ItemType.Hair:
                            return 0;
                        case ItemType.UniformUp:
                            return 1;
                        case ItemType.UniformDown:
                            return 2;
                        case ItemType.Socks:
                            return 3;
                        case ItemType.Shoes:
                            return 4;
                        default:
                            return 5;
                    }
                }
            case CardType.DoubleBall:
                return 6;
            case CardType.Coin:
                return 7;
            case CardType.VsFree:
                return 8;
            case CardType.Joker:
                return 9;
        }

        return 0;
    }

    protected void InitilaizeCard(CardUI cardUI, CardData cardData)
    {
        UserData userData = DataClass.Instance.userData;
        switch (cardData._cardType)
        {
            case CardType.Item:
            case CardType.DoubleBall:
                // Item and DoubleBall cards are recorded as owned the first time they appear, and
                // isNew lets the card UI mark them as new.
                bool isNew = !userData.purchasedItemList.Contains(cardData._itemId);
                if (isNew)
                {
                    userData.purchasedItemList.Add(cardData._itemId);
                }
                ItemStatic info = ItemStatic.dict[cardData._itemId];

                // A ball gets an upgrade entry from its base stats only once, so a duplicate card
                // keeps any existing upgrades.
                if (info.itemType == ItemType.Ball && !userData.upgradeDict.ContainsKey(cardData._itemId))
                {
                    userData.upgradeDict.Add(cardData._itemId, new ItemUpgradeInfo(info.power, info.spin, info.accuracy, info.goalKeeping));
                }
                cardUI.Initialize(cardData._itemId, isNew, CardOpenDone);
                break;
            case CardType.Coin:
            case CardType.VsFree:
            case CardType.Joker:
                cardUI.Initialize(cardData._itemValue, CardOpenDone);
                break;
        }
    }

    public void AllCardIsDone()
    {
        _allCardIsDone = true;
        DataClass.Instance.SaveUserData();
    }

    void CardOpenDone()
    {
        fsm.SendEvent("DONE");
    }

    // isJustBuyMode : 덱 구매만 해서, 열지 않은 덱
    public virtual void Initialize(bool isJustBuyMode)
    {
        fsm.FsmVariables.GetFsmBool("isJustBuyMode").Value = isJustBuyMode;
        UserData userData = DataClass.Instance.userData;

        // cardUIs holds three cards, so cardAnchor must have at most three entries and the deck
        // list at least as many as cardAnchor.
        cardUIs = new CardUI[3];
        // The seed saved earlier fixes this deck. A new seed is stored right after so the next
        // deck differs. These changes are written to disk only when AllCardIsDone saves.
        cardDatas = CardData.GetCardDeckList(0, userData.deckNormalRandomSeed);

        userData.deckNormalRandomSeed = UnityEngine.Random.Range(0, 1000000);

        for (int i = 0; i < cardAnchor.Length; i++)
        {
            CardUI cardUI = cardAnchor[i].FillObject(cardPrefab[GetCardTypeToNum(cardDatas[i])]).GetComponent<CardUI>();
            cardUIs[i] = cardUI;

            InitilaizeCard(cardUI, cardDatas[i]);
        }
    }

    public void CardOpen(int num)
    {
        cardUIs[num].fsm.SendEvent("OPEN");
    }

    public void StartDeckSurfaceAnim()
    {
        deakAnimControl.StartSurfaceAnim();
    }

    public virtual void ButtonAct_Store()
    {
        DataClass.Instance.userData.DeckNor += 1;
    }

    public void ButtonAct_Open()
    {
        fsm.SendEvent("OPEN");
    }
}
