// Card decks: `deck normal|premium|store-normal|store-premium|ad [--stat N]`: the shop's buy, stored-deck
// or daily-ad button; the deck window opens its cards one by one (OPEN -> each card -> DONE) and prints what
// each card gave; without the cost, the not-enough dialog's text.
using System;
using UnityEngine;

public static class DeckJob
{
    public static void Run(string[] args)
    {
        string mode = Host.Arg(args, 1, "normal");
        int stat = int.Parse(Host.Opt(args, "--stat", "-1"));
        ShopScene.Open(Host.DataDir(args));
        var shop = ShopScene.Shop;
        var u = ShopScene.User;
        bool premium = mode.EndsWith("premium");
        Host.Log("deck", mode);
        Host.Log("before", ShopScene.Currencies());
        Host.Log("costs", "normal " + AppData.Instance.deckNormalCost.amount + " " + AppData.Instance.deckNormalCost.type + ", premium " + AppData.Instance.deckPremiumCost.amount + " " + AppData.Instance.deckPremiumCost.type);
        int seed = premium ? u.deckPremiumRandomSeed : u.deckNormalRandomSeed;
        switch (mode)
        {
            case "normal": Host.Press(shop, "ButtonAct_BuyDeckNormal"); break;
            case "premium": Host.Press(shop, "ButtonAct_BuyDeckPremium"); break;
            case "store-normal": Host.Press(shop, "ButtonAct_StoredDeckNormal"); break;
            case "store-premium": Host.Press(shop, "ButtonAct_StoredDeckPremium"); break;
            case "ad":
                Host.Log("ad button", shop.rewardAdsButton.interactable ? "on" : "off (last deck ad " + SettingData.Instance.lastRewardsAdsDeckNorTime + ")");
                if (shop.rewardAdsButton.interactable) Host.Press(shop, "ButtonAct_GetRewardAdsDeck");
                break;
            default: Host.Log("unknown deck " + mode); return;
        }
        var deck = premium ? ShopScene.DeckPremium : ShopScene.DeckNormal;
        ShopScene.RunUntil(() => deck.gameObject.activeSelf, stat, 3f);
        if (!deck.gameObject.activeSelf)
        {
            if (!ShopScene.AnswerDialog("dialog", 1)) Host.Log("opened", "nothing (stored: normal " + u.DeckNor + ", premium " + u.DeckPrm + ")");
            Host.Log("after", ShopScene.Currencies());
            return;
        }
        var cards = ShopScene.Get<CardData[]>(deck, "cardDatas");
        Host.Log("seed", seed + " -> " + cards.Length + " cards, next seed " + (premium ? u.deckPremiumRandomSeed : u.deckNormalRandomSeed));
        Host.Log("dealt", ShopScene.Currencies());
        deck.ButtonAct_Open();
        for (int i = 0; i < cards.Length; i++)
        {
            // measured from the pause before this card to the pause after it
            string from = i == 0 ? "Open" : "Next" + (i - 1), to = i + 1 < cards.Length ? "Next" + i : "AllDone";
            ShopScene.RunUntil(() => deck.fsm.ActiveStateName == from, stat);
            int coin = u.Coin;
            string before = cards[i]._itemId != null ? ShopScene.Ball(cards[i]._itemId) : null;
            ShopScene.RunUntil(() => deck.fsm.ActiveStateName == to, stat);
            Host.Log("card " + (i + 1), Describe(deck.cardAnchor[i].GetChild(0).GetComponent<CardUI>(), cards[i], u.Coin - coin, before));
        }
        ShopScene.RunUntil(() => DeckOpenNormal._allCardIsDone, stat);
        Host.Log("all cards done", DeckOpenNormal._allCardIsDone + " (state " + deck.fsm.ActiveStateName + ")");
        Host.Log("after", ShopScene.Currencies());
        Host.Log("badges", ShopScene.Counts());
        ShopScene.End();
    }

    static string Describe(CardUI card, CardData data, int coins, string ballBefore)
    {
        string gain = coins != 0 ? ", +" + coins + " coins" : "";
        if (card is CardItemUI)
        {
            bool isNew = ((CardItemUI)card).statMark.tabs[0].activeSelf;
            return "item " + data._itemId + " (" + ItemStatic.dict[data._itemId].itemType + "): " + (isNew ? "new item" : "already owned") + gain;
        }
        if (card is CardBallUI || card is CardDoubleBallUI)
            return (card is CardDoubleBallUI ? "double ball " : "ball ") + data._itemId + ": " + ballBefore.Substring(data._itemId.Length + 1) + " -> " + ShopScene.Ball(data._itemId).Substring(data._itemId.Length + 1) + gain;
        if (card is CardCoinUI) return "coins " + ((CardCoinUI)card).coinText.text + gain;
        if (card is CardJokerUI) return "joker (+1 when dealt)";
        return "vs-free pass (+1 when dealt)";
    }
}
