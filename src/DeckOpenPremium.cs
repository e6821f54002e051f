/*
 * Premium version of the deck opener. It draws deck type 1 from the premium seed into six card
 * slots, and storing an unopened deck adds to the premium count.
 */
using UnityEngine;

public class DeckOpenPremium : DeckOpenNormal
{
    public override void Initialize(bool isJustBuyMode)
    {
        fsm.FsmVariables.GetFsmBool("isJustBuyMode").Value = isJustBuyMode;
        UserData userData = DataClass.Instance.userData;

        cardUIs = new CardUI[6];
        cardDatas = CardData.GetCardDeckList(1, userData.deckPremiumRandomSeed);
        userData.deckPremiumRandomSeed = UnityEngine.Random.Range(0, 1000000);

        for (int i = 0; i < cardAnchor.Length; i++)
        {
            CardUI cardUI = cardAnchor[i].FillObject(cardPrefab[GetCardTypeToNum(cardDatas[i])]).GetComponent<CardUI>();
            cardUIs[i] = cardUI;

            InitilaizeCard(cardUI, cardDatas[i]);
        }
    }

    public override void ButtonAct_Store()
    {
        DataClass.Instance.userData.DeckPrm += 1;
    }
}
