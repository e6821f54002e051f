using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a cost: the amount as text and the currency as the tab of its DCCostType.
/// </summary>
public class DCCostControl : MonoBehaviour
{
    public Text amountText;
    public DCTab costTypeTab;

    public DCCost Cost
    {
        set
        {
            amountText.text = value.amount.ToString();
            costTypeTab.TabSelect((int)value.type);
        }
    }
}
