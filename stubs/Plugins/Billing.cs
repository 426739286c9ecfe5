// Stand-in for the app store's billing (not rebuilt): every purchase and restore answers unpaid.
using System;
using UnityEngine;

public static class Billing
{
    public static void Purchase(string productId, Action<bool> answer)
    {
        Debug.Log("Billing: purchase of " + productId + " answered unpaid");
        answer(false);
    }

    public static void Restore(Action<bool> answer)
    {
        Debug.Log("Billing: restore answered unpaid");
        answer(false);
    }
}
