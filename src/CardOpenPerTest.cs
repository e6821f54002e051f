/*
 * Runs four simulations of how ball pieces build up over 30 card kinds and logs each result
 * whenever the component is enabled, in the editor as well as in play mode. Each run first calls
 * Reset, because all the drawing methods add into the same shared counter fields, and then calls
 * PrintResult. GetPremiumDeck calls GetNormalDeck for its ordinary slots, so both write to the
 * same totals.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class CardOpenPerTest : MonoBehaviour
{
    private int ballCollectNum;
    private int jokerCount;

    public int cardBuyNum = 100;
    /// <summary>
    /// Pieces collected per card kind. Indices 0..29 match the ranges hard-coded in every drawing
    /// method.
    /// </summary>
    private int[] cardCount = new int[30];

    public int specialCardNum = 3;
    public int jokerPercent = 50;

    void OnEnable()
    {
        Debug.Log("------------------------------------------------------------------------------------------");

        Reset();
        Debug.Log("Premium--------------------------");
        GetPremiumDeck(cardBuyNum);
        PrintResult();

        Reset();
        Debug.Log("Normal---------------------------");
        // Normal runs use three times as many draws. With the default cardBuyNum of 100, that is
        // 300 draws.
        GetNormalDeck(cardBuyNum * 3);
        PrintResult();

        Reset();
        Debug.Log("RandomBall----------------------");
        GetRandomBall(cardBuyNum);
        PrintResult();

        Reset();
        Debug.Log("RandomBallStrag----------------");
        GetRandomBallStrag(cardBuyNum);
        PrintResult();
    }

    void Reset()
    {
        jokerCount = 0;
        ballCollectNum = 0;
        for (int i = 0; i < cardCount.Length; i++)
        {
            cardCount[i] = 0;
        }
    }

    void GetRandomBall(int cNum)
    {
        for (int i = 0; i < cNum; i++)
        {
            List<int> allCard = new List<int>();
            for (int k = 0; k < 30; k++)
            {
                allCard.Add(k);
            }

            for (int k = 0; k < 3; k++)
            {
                // The exclusive upper bound shrinks with k to match the list after each RemoveAt,
                // so the three picks in one purchase are always distinct cards.
                int selectIndex = UnityEngine.Random.Range(0, 30 - k);
                cardCount[allCard[selectIndex]] += 3;
                allCard.RemoveAt(selectIndex);
                ballCollectNum += 3;
            }
        }
    }

    void GetRandomBallStrag(int cNum)
    {
        for (int i = 0; i < cNum; i++)
        {
            List<int> allCard = new List<int>();
            for (int k = 0; k < 30; k++)
            {
                allCard.Add(k);
            }

            List<int> pickList = new List<int>();
            for (int k = 0; k < 3; k++)
            {
                int selectIndex = UnityEngine.Random.Range(0, 30 - k);
                pickList.Add(allCard[selectIndex]);
                allCard.RemoveAt(selectIndex);
            }

            int maxValue = -1;
            int maxNum = 0;
            for (int k = 0; k < 3; k++)
            {

                // Keeps the pick with the highest count that is still below 20, and the strict
                // comparison keeps the earlier pick on a tie. For counts 5, 12 and 21, the second
                // pick wins because 21 is excluded.
                if (cardCount[pickList[k]] > maxValue && cardCount[pickList[k]] < 20)
                {
                    maxValue = cardCount[pickList[k]];
                    maxNum = pickList[k];
                }
            }

            cardCount[maxNum] += 3;
            ballCollectNum += 3;
        }
    }

    void GetPremiumDeck(int cNum)
    {
        for (int i = 0; i < cNum; i++)
        {
            // 일반카드 채우기
            GetNormalDeck(6 - specialCardNum);

            // 특수카드
            for (int k = 0; k < specialCardNum; k++)
            {
                // Each special slot becomes a joker with a chance of jokerPercent percent. At the
                // default of 50, about half of the special slots become jokers.
                if (UnityEngine.Random.Range(0, 100) < jokerPercent)
                {
                    //AddJoker
                    int maxValue = -1;
                    int maxNum = 0;
                    jokerCount++;
                    // The joker goes to the first card with the highest count under 20, so it
                    // builds on the leading unfinished card instead of a random one.
                    for (int m = 0; m < 30; m++)
                    {

                        if (cardCount[m] > maxValue && cardCount[m] < 20)
                        {
                            maxValue = cardCount[m];
                            maxNum = m;
                        }
                    }
                    ballCollectNum += 1;
                    cardCount[maxNum] += 1;

                }
                else
                {
                    //AddDouble
                    ballCollectNum += 2;
                    cardCount[UnityEngine.Random.Range(0, 30)] += 2;
                }
            }
        }
    }

    void GetNormalDeck(int tNum)
    {
        // Each normal draw yields one piece with probability 7/60, about 11.7 percent, so 300
        // draws give about 35 pieces on average.
        float ballPer = 7f / 60f;
        for (int i = 0; i < tNum; i++)
        {
            float per = UnityEngine.Random.Range(0f, 1f);
            if (per <= ballPer)
            {
                ballCollectNum += 1;
                cardCount[UnityEngine.Random.Range(0, 30)] += 1;
            }
        }
    }

    void PrintResult()
    {
        string tempStr = string.Empty;
        int index = 0;
        // The outer loop runs once, so the output is a single row of the 30 counts separated by
        // commas. Only the count argument appears in the format string.
        for (int j = 0; j < 1; j++)
        {
            for (int i = 0; i < 30; i++)
            {
                tempStr += string.Format("{1} , ", index, cardCount[index]);
                index++;
            }
            tempStr += "\n";
        }
        Debug.Log("Joker Count " + jokerCount + " ballCollect " + ballCollectNum + "\n" + tempStr);
    }
}
