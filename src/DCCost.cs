/*
 * A price as a DCCostType and an amount; DCCostControl shows it.
 */
using System;

[Serializable]
public class DCCost
{
    public DCCostType type;
    public int amount;

    public DCCost() { }

    public DCCost(DCCostType type, int amount)
    {
        this.type = type;
        this.amount = amount;
    }
}
