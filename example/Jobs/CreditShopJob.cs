// Shops: `credit-shop bucks N|coin N`: the credit shop's buy buttons. `bucks N` asks the store
// (billing stand-in: unpaid, so the cover closes and nothing is added); `coin N` exchanges bucks for coins,
// or toasts notEnoughBucks when the bucks are short.
using System;
using UnityEngine;

public static class CreditShopJob
{
    public static void Run(string[] args)
    {
        string mode = Host.Arg(args, 1, "coin");
        int num = int.Parse(Host.Arg(args, 2, "0"));
        CreditShopScene.Open(Host.DataDir(args), "bt-creditShop");
        var shop = CreditShopScene.Shop;
        Host.Log("credit-shop", mode + " " + num);
        Host.Log("prices", CreditShopScene.Prices());
        Host.Log("before", CreditShopScene.Money() + " (labels " + CreditShopScene.Labels() + ")");
        var cover = CreditShopScene.Cover;
        int bucks = CreditShopScene.User.Bucks, coin = CreditShopScene.User.Coin;
        if (mode == "bucks")
        {
            shop.ButtonAct_Buck(num);
            Host.Log("cover", "opened " + cover.opened + ", closed " + cover.closed + ", now " + (cover.gameObject.activeSelf ? "on" : "off"));
        }
        else if (mode == "coin") shop.ButonAct_Coin(num);
        else { Host.Log("unknown mode " + mode); return; }
        EngineLoop.Run(1f);
        var u = CreditShopScene.User;
        Host.Log("bucks", bucks + " -> " + u.Bucks + (u.Bucks == bucks ? " (nothing added)" : ""));
        Host.Log("coin", coin + " -> " + u.Coin);
        Host.Log("labels", CreditShopScene.Labels());
        ShopScene.End();
    }
}
