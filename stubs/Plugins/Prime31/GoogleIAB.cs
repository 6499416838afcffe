// Stand-in for Prime31's Google In-App Billing plug-in: no store is here, so every purchase answers unpaid (failed);
// only a test's own call (StandInSetPaid) makes a product paid. Answers come through GoogleIABManager's events next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePurchase
{
	public string productId;
}

public class GoogleSkuInfo
{
	public string productId;
	public string price = "";
	public string priceCurrencyCode = "";
}

public static class GoogleIABManager
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;

	internal static void Supported() { billingSupportedEvent?.Invoke(); }
	internal static void Inventory(List<GooglePurchase> p, List<GoogleSkuInfo> s) { queryInventorySucceededEvent?.Invoke(p, s); }
	internal static void Purchased(GooglePurchase p) { purchaseSucceededEvent?.Invoke(p); }
	internal static void Failed(string error) { purchaseFailedEvent?.Invoke(error); }
}

public static class GoogleIAB
{
	static readonly HashSet<string> s_Paid = new HashSet<string>();
	static readonly HashSet<string> s_Owned = new HashSet<string>();

	/// <summary>For tests only: the store will answer this product as paid.</summary>
	public static void StandInSetPaid(string productId) { s_Paid.Add(productId); }

	public static void enableLogging(bool shouldEnable)
	{
		Debug.Log("[GoogleIAB] logging " + shouldEnable);
	}

	/// <summary>
	/// The public key is ignored and billing is always answered as supported, whereas the real
	/// plug-in can answer through billingNotSupportedEvent instead.
	/// </summary>
	public static void init(string publicKey)
	{
		Debug.Log("[GoogleIAB] init");
		PluginAnswers.Post(GoogleIABManager.Supported);
	}

	/// <summary>
	/// Every requested SKU comes back with empty price fields, and the failure event is never
	/// raised; the real store fills in the product details it knows.
	/// </summary>
	public static void queryInventory(string[] skus)
	{
		List<GooglePurchase> owned = new List<GooglePurchase>();
		List<GoogleSkuInfo> infos = new List<GoogleSkuInfo>();
		foreach (string sku in skus)
		{
			infos.Add(new GoogleSkuInfo { productId = sku });
			if (s_Owned.Contains(sku))
				owned.Add(new GooglePurchase { productId = sku });
		}
		PluginAnswers.Post(() => GoogleIABManager.Inventory(owned, infos));
	}

	public static void purchaseProduct(string sku)
	{
		Debug.Log("[GoogleIAB] purchaseProduct " + sku);
		if (s_Paid.Remove(sku))
		{
			s_Owned.Add(sku);
			PluginAnswers.Post(() => GoogleIABManager.Purchased(new GooglePurchase { productId = sku }));
		}
		else
			PluginAnswers.Post(() => GoogleIABManager.Failed("unpaid: no store answered a payment for " + sku));
	}

	public static void consumeProduct(string sku)
	{
		s_Owned.Remove(sku);
	}
}
