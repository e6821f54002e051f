public enum DCCostType
{
    notAvailable,
    free,
    bucks,
    coin,
    deckNor,
    deckPrm,
    joker,
    vsFree,
    // The diamond currency goes by both names.
    Dig = bucks
}
