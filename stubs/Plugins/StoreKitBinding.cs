// Stand-in for Prime31's StoreKit plugin (StoreKitBinding, and the events that its StoreKitManager
// raises, kept here beside the calls): the billing stand-in. No store and no network: as the real
// store does on a device without an account, every purchase and every restore fails. Only a test's
// own call to SetPaid may make it pay. The account remembers the non-consumables it was paid for,
// and a restore hands each back as a successful purchase before it finishes.
using System;
using System.Collections.Generic;
using UnityEngine;

public class StoreKitTransaction
{
	public string productIdentifier;
	public int quantity;
}

public static class StoreKitBinding
{
	public static event Action<StoreKitTransaction> purchaseSuccessfulEvent;
#pragma warning disable 67	// the player cancels on the store's own sheet, which the stand-in has not
	public static event Action<string> purchaseCancelledEvent;
#pragma warning restore 67
	public static event Action<string> purchaseFailedEvent;
	public static event Action restoreTransactionsFinishedEvent;
	public static event Action<string> restoreTransactionsFailedEvent;

	static bool paid;
	// The products that the store sells once (set up on the store's side, as App Store products are).
	static readonly string[] nonConsumables = { "unlocklevels", "coinminter" };
	static List<string> bought = new List<string>();

	// Test only: the store takes payment from now on (true), or fails again for a new account
	// that has bought nothing (false).
	internal static void SetPaid(bool pay)
	{
		paid = pay;
		if (!pay) bought.Clear();
	}

	public static void purchaseProduct(string productIdentifier, int quantity)
	{
		Debug.Log("StoreKit: purchase " + productIdentifier + (paid ? " paid" : " failed"));
		if (!paid)
		{
			if (purchaseFailedEvent != null) purchaseFailedEvent("Cannot connect to iTunes Store");
			return;
		}
		if (Array.IndexOf(nonConsumables, productIdentifier) >= 0 && !bought.Contains(productIdentifier)) bought.Add(productIdentifier);
		Succeed(productIdentifier, quantity);
	}

	static void Succeed(string productIdentifier, int quantity)
	{
		StoreKitTransaction transaction = new StoreKitTransaction();
		transaction.productIdentifier = productIdentifier;
		transaction.quantity = quantity;
		if (purchaseSuccessfulEvent != null) purchaseSuccessfulEvent(transaction);
	}

	public static void restoreCompletedTransactions()
	{
		Debug.Log("StoreKit: restore" + (paid ? " finished" : " failed"));
		if (!paid)
		{
			if (restoreTransactionsFailedEvent != null) restoreTransactionsFailedEvent("Cannot connect to iTunes Store");
			return;
		}
		foreach (string product in bought) Succeed(product, 1);
		if (restoreTransactionsFinishedEvent != null) restoreTransactionsFinishedEvent();
	}
}
