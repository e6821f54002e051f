/// <summary>
/// The kinds of deck card; CardData deals each of these five.
/// </summary>
public enum CardType
{
    Item,
    DoubleBall,
    Coin,
    VsFree,
    Joker
}
