// Stand-in for the billing plug-in's PurchaseHandler (global MonoBehaviour singleton): prices come from the inspector
// array `price`; BuyItem always answers unpaid (callback with the product index as id and false). Only a test's own
// SetPaidForTest(true) makes it answer paid.
using System;
using UnityEngine;

public class PurchaseHandler : MonoBehaviour
{
    public static PurchaseHandler Instance;

    public string[] price = new string[0];
    bool paidForTest;

    void Awake()
    {
        Instance = this;
    }

    public void BuyItem(int num, Action<string, bool> callback)
    {
        if (callback != null) callback(num.ToString(), paidForTest);
    }

    /// <summary>Tests only.</summary>
    public void SetPaidForTest(bool paid) { paidForTest = paid; }
}
