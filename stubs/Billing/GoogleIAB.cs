// Stand-in for Prime31's Google Play in-app billing plug-in (the real plug-in is not available here); nothing is ever paid by it.
using System.Collections.Generic;

public static class GoogleIAB
{
	// The store's products, sku to displayed price, as the host sets them.
	public static Dictionary<string, string> catalog = new Dictionary<string, string>();
	// Every call made to the plug-in, e.g. "purchaseProduct com.example.sku".
	public static List<string> calls = new List<string>();
	// Purchases started and not yet paid.
	public static List<string> pendingPurchases = new List<string>();

	public static void init(string publicKey)
	{
		calls.Add("init " + publicKey);
	}

	public static void queryInventory(string[] skus)
	{
		calls.Add("queryInventory " + string.Join(",", skus));
		Dictionary<string, string> inventory = new Dictionary<string, string>();
		foreach (string sku in skus)
		{
			if (catalog.ContainsKey(sku)) inventory[sku] = catalog[sku];
		}
		GoogleIABManager.QueryInventorySucceeded(inventory);
	}

	// The purchase stays pending: only a test's MarkPaid completes it.
	public static void purchaseProduct(string sku)
	{
		calls.Add("purchaseProduct " + sku);
		pendingPurchases.Add(sku);
	}

	// Test hook: the user paid for a pending purchase of sku; raises the purchase-succeeded event.
	public static bool MarkPaid(string sku)
	{
		if (!pendingPurchases.Remove(sku)) return false;
		GoogleIABManager.PurchaseSucceeded(sku);
		return true;
	}
}
