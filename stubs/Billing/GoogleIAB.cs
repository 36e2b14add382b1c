// Stand-in for Google Play in-app billing (GoogleIAB): no purchase is ever paid by itself; a
// purchase asked for stays pending and unpaid (logged).
// Test hook: GoogleIAB.PayPendingPurchase() pays the last purchase asked for (if any) and raises
// purchaseSucceededEvent; it returns false when no purchase is pending.
using System;
using UnityEngine;

public static class GoogleIAB
{
	static string pending;

	// A purchase was paid. Handlers on a destroyed Unity object are dropped instead of called.
	public static event Action purchaseSucceededEvent;

	public static void purchaseProduct(string sku)
	{
		pending = sku;
		Debug.Log("GoogleIAB: purchase of " + sku + " not paid");
	}

	// Test hook.
	public static bool PayPendingPurchase()
	{
		if (pending == null) return false;
		string sku = pending;
		pending = null;
		Debug.Log("GoogleIAB: purchase of " + sku + " paid");
		if (purchaseSucceededEvent == null) return true;
		foreach (Action handler in purchaseSucceededEvent.GetInvocationList())
		{
			UnityEngine.Object owner = handler.Target as UnityEngine.Object;
			if ((object)owner != null && owner == null) { purchaseSucceededEvent -= handler; continue; }
			handler();
		}
		return true;
	}
}
