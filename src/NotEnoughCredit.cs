/*
 * Shows a failure dialog when the player cannot pay a cost and offers to open the credit shop. The
 * caller's optional callback is kept in the static selectAction. It receives the chosen button
 * index, and the shop opens afterwards for index 0.
 */
using UnityEngine;

public static class NotEnoughCredit 
{

    public static System.Action<int> selectAction;

    public static void PopNotEnoughDig(DCCost cost, System.Action<int> selAction = null)
    {
        PopNotEnoughDig(cost.type, selAction);
    }

    public static void PopNotEnoughDig(DCCostType costType, System.Action<int> selAction = null)
    {
        // Both dialog callbacks read this static field rather than the parameter, so a later call
        // replaces the callback for any dialog still showing.
        selectAction = selAction;

        DCUtility.soundPopAtOrigin("failed", false);

        Dialogue dig = PrefabProvider.Instance.InstancePrefab("dlg", null, "UIAnchor").GetComponent<Dialogue>();

        // Only the Dig cost type gets the bucks message; every other type gets the coin message.
        if(costType == DCCostType.Dig)
        {
            dig.Init(Localization.Get("failed"), null, Localization.Get("notEnoughBucks2"), Localization.Get("gotoShop").ToUpper(),
            Localization.Get("no").ToUpper(), delegate(int num) 
            {
                if(selectAction != null)
                    selectAction(num);

                if(num == 0)
                {
                    GameObjectProvider.Instance.StartupObject("creditShop", null);
                }
            }, false, "pop_yes", "pop_no");
        }
        else
        {
            dig.Init(Localization.Get("failed"), null, Localization.Get("notEnoughCoin2"), Localization.Get("gotoShop").ToUpper(),
            Localization.Get("no").ToUpper(), delegate(int num) 
            {
                if(selectAction != null)
                    selectAction(num);

                if(num == 0)
                {
                    GameObjectProvider.Instance.StartupObject("creditShop", null);
                }
            }, false, "pop_yes", "pop_no");
        }
    }
}
