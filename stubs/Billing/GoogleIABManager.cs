// Stand-in for Prime31's GoogleIABManager, the billing plug-in's event hub (the real plug-in is not available here).
using System;
using System.Collections.Generic;

public static class GoogleIABManager
{
	// Set before an inventory query whose answer is to be taken as a restore of earlier purchases.
	public static bool IsRestoreTransactionRequested;

	public static event Action<string> purchaseSucceededEvent;

	static Dictionary<string, string> mLastInventory = new Dictionary<string, string>();

	// The price of sku from the last inventory answer, or "" if it was not in it.
	public static string GetSkusPrice(string sku)
	{
		string price;
		return mLastInventory.TryGetValue(sku, out price) ? price : string.Empty;
	}

	internal static void QueryInventorySucceeded(Dictionary<string, string> inventory)
	{
		mLastInventory = inventory;
	}

	internal static void PurchaseSucceeded(string sku)
	{
		if (purchaseSucceededEvent != null) purchaseSucceededEvent(sku);
	}
}
