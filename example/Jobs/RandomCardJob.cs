// Daily ball cards: `random-card --slot N [--stat N]` buys one card of slot N (1-3), `random-card refresh`
// draws three new balls for the refresh cost after the dialog's yes, `random-card refresh-ad` does it through
// the reward ad once a day. Prints the cards, cost paid, remaining count, the ball's exp and level.
using System;
using UnityEngine;

public static class RandomCardJob
{
    public static void Run(string[] args)
    {
        // Any mode other than refresh or refresh-ad falls through to the buy branch.
        string mode = Host.Arg(args, 1, "buy");
        // --stat defaults to -1 and is passed on to RunUntil; int.Parse throws on text that is not
        // a number.
        int stat = int.Parse(Host.Opt(args, "--stat", "-1"));
        ShopScene.Open(Host.DataDir(args));
        var shop = ShopScene.Shop;
        // Shop tab 1 is selected and the engine loop is stepped once, so the card slots are in
        // place before Cards logs them.
        Host.Press(shop, "ButtonAct_TabSelect", 1);
        EngineLoop.Step();
        Host.Log("before", ShopScene.Currencies());
        Cards("card");
        switch (mode)
        {
            case "refresh":
                Host.Log("refresh cost", AppData.Instance.randomDailyCardRefreshCost.amount + " " + AppData.Instance.randomDailyCardRefreshCost.type);
                Host.Press(shop, "ButtonAct_RandomBallRefresh");
                EngineLoop.Step();
                // A dialog is answered with button 0, then one more dialog is answered with button
                // 1.
                ShopScene.AnswerDialog("dialog", 0);
                ShopScene.AnswerDialog("dialog", 1);
                break;
            case "refresh-ad":
                Host.Log("ad button", shop.rewardAdsRefreshButton.interactable ? "on" : "off (last refresh ad " + SettingData.Instance.lastRewardsAdsRefreshTime + ")");
                // If the ad-refresh button is not interactable, nothing is pressed; the log above
                // shows the last refresh-ad time.
                if (!shop.rewardAdsRefreshButton.interactable) break;
                Host.Press(shop, "ButtonAct_GetRewardAdsRefresh");
                EngineLoop.Step();
                ShopScene.AnswerDialog("dialog", 0);
                EngineLoop.Run(1.5f);
                break;
            default:
                // --slot is 1-based: --slot 2 reads Slots[1] and randomCard[1], and a value
                // outside the arrays' range throws.
                int n = int.Parse(Host.Opt(args, "--slot", "1"));
                var slot = ShopScene.Slots[n - 1];
                var entity = DataClass.Instance.userData.dailyRandomCardData.randomCard[n - 1];
                string id = entity._cardId;
                int coin = ShopScene.User.Coin, bucks = ShopScene.User.Bucks;
                Host.Log("slot " + n, id + ", cost " + slot.ballCost.amountText.text + " " + AppData.Instance.randomDailyCardCost.type + ", " + ShopScene.Ball(id));
                // the buy button sits on the slot's sale tab: sold out, it is hidden
                if (!slot.stateTab.tabs[0].activeSelf) { Host.Log("sold out", id + ": the buy button is hidden"); break; }
                Host.Press(slot, "ButtonAct_BuyCard");
                EngineLoop.Step();
                // A RandomBallCardOpen present after the press means the buy started its
                // card-opening sequence.
                var open = UnityEngine.Object.FindObjectOfType<RandomBallCardOpen>();
                if (open != null)
                {
                    // The loop runs until the opener is destroyed; Unity's overloaded == treats a
                    // destroyed object as null.
                    ShopScene.RunUntil(() => open == null, stat);
                    Host.Log("paid", (coin - ShopScene.User.Coin) + " coin, " + (bucks - ShopScene.User.Bucks) + " bucks");
                    Host.Log("remaining", slot.remainNum.text + " (state tab " + (slot.stateTab.tabs[1].activeSelf ? "sold out" : "on sale") + ")");
                    Host.Log("ball", ShopScene.Ball(id) + "; slot detail shows level " + slot.detail.ballStatDisplay.levelText.text);
                }
                else if (!ShopScene.AnswerDialog("dialog", 1))
                    Host.Log("not sold", ShopScene.Ball(id) + ": nothing paid (coin " + ShopScene.User.Coin + ")");
                break;
        }
        Cards("now");
        Host.Log("after", ShopScene.Currencies());
        // Cards and currencies are logged again before ShopScene.End, so they can be compared with
        // the first report.
        ShopScene.End();
    }

    static void Cards(string label)
    {
        for (int i = 0; i < ShopScene.Slots.Length; i++)
        {
            var s = ShopScene.Slots[i];
            // The card data is indexed by the slot's own slotNum, while the label uses its
            // position i + 1.
            var e = ShopScene.User.dailyRandomCardData.randomCard[s.slotNum];
            // A card counts as owned when tab 1 of the detail's state tab is active.
            Host.Log(label + " " + (i + 1), e._cardId + " x" + s.remainNum.text + ", shows level " + s.detail.ballStatDisplay.levelText.text + (s.detail.stateTab.tabs[1].activeSelf ? " (owned)" : " (not owned)"));
        }
    }
}
