/*
 * Holds the daily set of random cards, where each entry pairs a ball item id with a remaining
 * count of 3 kept as an ObscuredInt. DataInit builds the set only when it is missing or too short,
 * while ResetData always replaces it.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class DailyRandomCardData {
    public CardEntity[] randomCard;

    public void DataInit() {
        // An existing array of the right length or longer is kept as it is, so loaded cards
        // survive the call.
        if (randomCard == null || randomCard.Length < DCConst.dailyRandomCardCount) {
            randomCard = new CardEntity[DCConst.dailyRandomCardCount];
            List<string> ids = ItemStatic.GetRandomSelectedList(ItemStatic.listBall, DCConst.dailyRandomCardCount);
            for (int i = 0; i < DCConst.dailyRandomCardCount; i++) {
                // Assumes the selection returned at least dailyRandomCardCount ids; a shorter list
                // makes ids[i] throw.
                randomCard[i] = new CardEntity(ids[i], 3);
            }
        }
    }
    public void ResetData() {
        randomCard = new CardEntity[DCConst.dailyRandomCardCount];
        List<string> ids = ItemStatic.GetRandomSelectedList(ItemStatic.listBall, DCConst.dailyRandomCardCount);
        for (int i = 0; i < DCConst.dailyRandomCardCount; i++) {
            randomCard[i] = new CardEntity(ids[i], 3);
        }
    }

    [System.Serializable]
    public class CardEntity {
        public string _cardId;
        public ObscuredInt _remainCount;

        public CardEntity(string cardId, int remainCount) {
            _cardId = cardId;
            _remainCount = remainCount;
        }
    }
}
