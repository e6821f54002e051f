using System.Collections.Generic;

/// <summary>
/// One card of a deck. A seed always gives the same deck, which is why UserData keeps the next seeds.
/// </summary>
public class CardData
{
    public CardType _cardType;
    public string _itemId;
    public int _itemValue;

    // Odds as CardOpenPerTest models them: a normal card is a ball with chance 7/60.
    const double ballPercent = 7.0 / 60.0;
    const int premiumSpecialCardNum = 3;
    const int jokerPercent = 50;

    CardData(CardType cardType, string itemId, int itemValue)
    {
        _cardType = cardType;
        _itemId = itemId;
        _itemValue = itemValue;
    }

    /// <summary>
    /// deckType 0: three normal cards; 1: three normal cards and three specials.
    /// </summary>
    public static CardData[] GetCardDeckList(int deckType, int seed)
    {
        System.Random rnd = new System.Random(seed);
        List<CardData> cards = new List<CardData>();

        for (int i = 0; i < 3; i++)
            cards.Add(GetNormalCard(rnd));

        if (deckType == 1)
        {
            for (int i = 0; i < premiumSpecialCardNum; i++)
            {
                if (rnd.Next(100) < jokerPercent)
                    cards.Add(new CardData(CardType.Joker, null, 1));
                else
                    cards.Add(new CardData(CardType.DoubleBall, GetRandomId(rnd, ItemStatic.listBall), 2));
            }
        }
        return cards.ToArray();
    }

    static CardData GetNormalCard(System.Random rnd)
    {
        if (rnd.NextDouble() < ballPercent)
            return new CardData(CardType.Item, GetRandomId(rnd, ItemStatic.listBall), 1);

        switch (rnd.Next(3))
        {
            case 0:
                // Characters are not won from decks: they have no card.
                List<ItemStatic> items = ItemStatic.list.FindAll(item => item.itemType != ItemType.Ball && item.itemType != ItemType.Character);
                return new CardData(CardType.Item, GetRandomId(rnd, items), 1);
            case 1:
                return new CardData(CardType.Coin, null, rnd.Next(5, 21) * 10);
            default:
                return new CardData(CardType.VsFree, null, 1);
        }
    }

    static string GetRandomId(System.Random rnd, List<ItemStatic> list)
    {
        return list[rnd.Next(list.Count)].gameObject.name;
    }
}
