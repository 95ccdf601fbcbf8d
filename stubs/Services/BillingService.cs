// Stands in for the app store's in-app billing service: the game asks it to buy a product or to
// list the products the account already owns, and the answer comes back through a callback.
// It answers every purchase unpaid and reports nothing owned. Only test code may switch
// AnswerPaid on; then a purchase is paid and the product is kept as owned for a restore.
using System.Collections.Generic;
using UnityEngine;

public static class BillingService
{
    public static bool AnswerPaid = false;

    static readonly List<string> ownedProducts = new List<string>();

    static BillingService()
    {
        EngineLoop.OnReset += Clear;
    }

    public static void Purchase(string productId, System.Action<bool> onResult)
    {
        bool paid = AnswerPaid;
        if (paid && !ownedProducts.Contains(productId))
        {
            ownedProducts.Add(productId);
        }
        Debug.Log(string.Format("Billing: purchase {0} {1}", productId, paid ? "paid" : "not paid"));
        if (onResult != null)
        {
            onResult(paid);
        }
    }

    public static void RestorePurchases(System.Action<string[]> onResult)
    {
        string[] owned = AnswerPaid ? ownedProducts.ToArray() : new string[0];
        Debug.Log(string.Format("Billing: restore, {0} owned", owned.Length));
        if (onResult != null)
        {
            onResult(owned);
        }
    }

    static void Clear()
    {
        AnswerPaid = false;
        ownedProducts.Clear();
    }
}
