/*
 * Drives the shop scene through deck purchases, deck opening, daily card sales and joker use, and
 * checks the balances both in memory and in the saved user data. Every test first calls Open,
 * which resets the engine loop and opens the shop on a fresh data folder, so state does not carry
 * over between tests. The engine collection, together with the assembly-wide switch that turns off
 * parallel runs, keeps two tests from using the static scene and loop at once. Card lists are
 * compared through Key, which turns each card into one string.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestHost;

[Collection("engine")]
public class DeckJobTests
{
    /// <summary>
    /// The loop is reset before the shop opens so each test starts on a fresh loop. The user
    /// returned is the one the shop scene holds, so changes made to it reach the shop.
    /// </summary>
    static UserData Open()
    {
        EngineLoop.Reset();
        Quiet(() => ShopScene.Open(NewDir("deck")));
        return ShopScene.User;
    }

    /// <summary>
    /// Cards are compared by this joined string of type, item id and value, not by reference, so
    /// two separately drawn lists of equal cards compare equal.
    /// </summary>
    static string Key(CardData c) { return c._cardType + " " + c._itemId + " " + c._itemValue; }

    [Fact]
    public void NormalDeckOpensTheCardsOfTheSeedAndSaves()
    {
        var u = Open();
        u.Coin = 1000;
        u.deckNormalRandomSeed = 4242;
        // The expected cards are drawn from the same seed before buying. Kind 0 is the normal
        // deck: the draw test below pairs 0 with three cards and 1 with six.
        var expect = CardData.GetCardDeckList(0, 4242).Select(Key).ToArray();
        ShopScene.Shop.ButtonAct_BuyDeckNormal();
        var deck = ShopScene.DeckNormal;
        Assert.True(deck.gameObject.activeSelf);
        Assert.Equal(expect, ShopScene.Get<CardData[]>(deck, "cardDatas").Select(Key).ToArray());
        // At most 500 of the 1000 coins may remain, so the normal deck costs at least 500.
        Assert.True(u.Coin <= 500);
        deck.ButtonAct_Open();
        // RunUntil returns whether the condition came true. The open animation has to finish every
        // card before the saved data is checked.
        Assert.True(ShopScene.RunUntil(() => DeckOpenNormal._allCardIsDone, 0));
        Assert.Equal(u.Coin, Saved().Coin);
        Assert.Equal(u.VsFree, Saved().VsFree);
        // Opening the deck stores a new seed, so the next normal deck is drawn from a different
        // seed.
        Assert.NotEqual(4242, Saved().deckNormalRandomSeed);
    }

    [Fact]
    public void DeckWithoutTheCostShowsTheNotEnoughDialog()
    {
        var u = Open();
        ShopScene.Shop.ButtonAct_BuyDeckPremium();
        // With no bucks, the premium deck stays hidden, a dialog shows the message, and the
        // balance stays at zero.
        Assert.False(ShopScene.DeckPremium.gameObject.activeSelf);
        Assert.Equal("You need more bucks.", UnityEngine.Object.FindObjectOfType<Dialogue>().messageText.text);
        Assert.Equal(0, u.Bucks);
    }

    // A bought deck opens in buy-only mode, and a premium deck stored from it stays premium.
    [Fact]
    public void BoughtDeckIsBuyOnlyAndAStoredPremiumDeckStaysPremium()
    {
        var u = Open();
        u.Bucks = 30;
        ShopScene.Shop.ButtonAct_BuyDeckPremium();
        var deck = ShopScene.DeckPremium;
        // isJustBuyMode is read from the deck's state machine variables. Store then adds to the
        // premium count, not the normal one.
        Assert.True(deck.fsm.FsmVariables.GetFsmBool("isJustBuyMode").Value);
        deck.ButtonAct_Store();
        Assert.Equal((0, 1), (u.DeckNor, u.DeckPrm));
    }

    // Shown again without a new Initialize: the ball image loads again, the coins start whole and opaque.
    [Fact]
    public void BallImageAndFlyingCoinsShowAgainWhenReEnabled()
    {
        Open();
        var stats = ShopScene.Stats(Boot.UIAnchor);
        stats.Initialize("ball01");
        EngineLoop.Step();
        stats.gameObject.SetActive(false);
        stats.gameObject.SetActive(true);
        EngineLoop.Step();
        Assert.NotNull(stats.ballImage.sprite);

        // The coin animation runs for two seconds before it is hidden and shown again, so the
        // check is made on coins shown again after they have played.
        var coins = PrefabProvider.Instance.InstancePrefab("coinFlyAnim", null, "UIAnchor").GetComponent<CoinFlyAnim>();
        coins.Initilaize(Vector3.zero, Vector3.one);
        EngineLoop.Run(2f);
        coins.gameObject.SetActive(false);
        coins.gameObject.SetActive(true);
        var coin = coins.coinAnchor.GetChild(0);
        Assert.Equal((Vector3.one, 1f), (coin.localScale, coin.GetComponent<Image>().color.a));
    }

    [Fact]
    public void DeckDrawsAreFixedByTheSeedWithThreeOrSixCards()
    {
        Open();
        // For each of 200 seeds, the test checks that the draw repeats and that the normal deck
        // has three cards. The premium deck has six, and its first three equal that seed's normal
        // deck. Its last three are jokers or ball items, and the normal deck holds no joker or
        // double ball.
        for (int seed = 1; seed <= 200; seed++)
        {
            var n = CardData.GetCardDeckList(0, seed);
            var p = CardData.GetCardDeckList(1, seed);
            Assert.Equal(n.Select(Key), CardData.GetCardDeckList(0, seed).Select(Key));
            Assert.Equal(3, n.Length);
            Assert.Equal(6, p.Length);
            Assert.Equal(n.Select(Key), p.Take(3).Select(Key));
            Assert.All(p.Skip(3), c => Assert.True(c._cardType == CardType.Joker || ItemStatic.dict[c._itemId].itemType == ItemType.Ball));
            Assert.All(n, c => Assert.True(c._cardType != CardType.Joker && c._cardType != CardType.DoubleBall));
        }
    }

    [Fact]
    public void DailyCardSellsOneExpForItsCost()
    {
        var u = Open();
        u.Coin = 1000;
        ShopScene.Shop.ButtonAct_TabSelect(1);
        // The first daily entry is held before buying so that its remain count can be read after
        // the sale.
        var e = u.dailyRandomCardData.randomCard[0];
        ShopScene.Slots[0].ButtonAct_BuyCard();
        var open = UnityEngine.Object.FindObjectOfType<RandomBallCardOpen>();
        Assert.NotNull(open);
        Assert.True(ShopScene.RunUntil(() => open == null, 0));
        // 1000 coins falling to 700 shows this card cost 300. After the sale, its remain count is
        // 2 in memory and in the saved data, and its ball gains one exp.
        Assert.Equal(700, u.Coin);
        Assert.Equal(2, (int)e._remainCount);
        Assert.Equal(1, (int)u.upgradeDict[e._cardId]._exp);
        Assert.Equal(2, (int)Saved().dailyRandomCardData.randomCard[0]._remainCount);
    }

    [Fact]
    public void DailyCardOfALevelFiveBallIsNotSold()
    {
        var u = Open();
        u.Coin = 1000;
        var e = u.dailyRandomCardData.randomCard[1];
        // A level-5 upgrade entry on the card's ball makes the sale refuse: no open animation
        // starts, no coins are taken, and the remain count stays at 3.
        u.upgradeDict[e._cardId] = new ItemUpgradeInfo(1, 1, 1, 0) { _level = 5 };
        ShopScene.Shop.ButtonAct_TabSelect(1);
        ShopScene.Slots[1].ButtonAct_BuyCard();
        EngineLoop.Step();
        Assert.Null(UnityEngine.Object.FindObjectOfType<RandomBallCardOpen>());
        Assert.Equal(1000, u.Coin);
        Assert.Equal(3, (int)e._remainCount);
    }

    [Fact]
    public void StoredJokerGivesTheChosenBallOneExp()
    {
        var u = Open();
        u.Joker = 2;
        u.upgradeDict.Remove("ball01");   // owned but never upgraded: choosing it makes its upgrade data
        ShopScene.Shop.ButtonAct_StoredJoker();
        EngineLoop.Step();
        var picker = ShopScene.Picker;
        // Finds the slot whose entity shows ball01. Its level text reads 1 even with no upgrade
        // entry.
        var entity = picker.scrollSlots.Select(s => s.GetComponentInChildren<SelectBallEntity>()).First(x => x != null && x._itemId == "ball01");
        Assert.Equal("1", entity.ballStatDisplay.levelText.text);
        entity.ButtonAct_Select();
        picker.selectBallDetail.ButtonAct_Select();
        // The picker returns to Idle once the choice is applied. Afterwards one of the two jokers
        // is spent, and ball01 has a new entry with one exp.
        Assert.True(ShopScene.RunUntil(() => picker.fsm.ActiveStateName == "Idle", 0));
        picker.ButtonAct_Close();
        Assert.Equal(1, u.Joker);
        Assert.Equal(1, (int)u.upgradeDict["ball01"]._exp);
    }

    [Fact]
    public void JokerUsesAreLimitedByTheJokersHeld()
    {
        var u = Open();
        u.Joker = 1;
        var picker = ShopScene.Picker;
        int used = -1;
        GameObjectProvider.Instance.StartupObject(picker.gameObject);
        // Five uses are asked for but only one joker is held, so the count shows 1 and the
        // callback reports 1.
        picker.Initialize(5, n => used = n, true);
        Assert.Equal("1", picker.countText.text);
        picker.scrollSlots[0].GetComponentInChildren<SelectBallEntity>().ButtonAct_Select();
        picker.selectBallDetail.ButtonAct_Select();
        Assert.True(ShopScene.RunUntil(() => !picker.gameObject.activeSelf, 0));
        Assert.Equal(1, used);
    }
}
