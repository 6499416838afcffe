// Written from its callers: in-app purchases through Google billing (GoogleIAB): product info, purchase, restore; a product is delivered only when the store answers paid.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class InAppPurchase
{
	public static string PublicKey = string.Empty;

	static readonly Dictionary<string, AppStoreItem> items = new Dictionary<string, AppStoreItem>();
	static bool started;
	static bool billingSupported;
	static bool restoring;
	static string pendingId;

	public static bool IsProductsReceived { get; private set; }
	public static bool IsActivityShowed { get; private set; }
	public static bool RestorePurchaseCompeted { get; private set; }

	// False until the billing service has answered that it is supported.
	public static bool CanMakePayments
	{
		get
		{
			Start();
			return billingSupported;
		}
	}

	static void Start()
	{
		if (started)
			return;
		started = true;
		GoogleIABManager.billingSupportedEvent += () => billingSupported = true;
		GoogleIABManager.billingNotSupportedEvent += error => billingSupported = false;
		GoogleIABManager.queryInventorySucceededEvent += InventoryReceived;
		GoogleIABManager.queryInventoryFailedEvent += error =>
		{
			Debug.Log("[InAppPurchase] inventory failed: " + error);
			FinishRestore();
		};
		GoogleIABManager.purchaseSucceededEvent += Purchased;
		GoogleIABManager.purchaseFailedEvent += PurchaseFailed;
		GoogleIAB.init(PublicKey);
	}

	// A product registers as its object wakes; billing starts then, so it has answered before the first purchase.
	public static void Register(AppStoreItem item)
	{
		if (item != null && item.ID != string.Empty)
			items[item.ID] = item;
		Start();
	}

	public static void ReceiveItemsInfo(AppStoreItem[] list)
	{
		foreach (AppStoreItem item in list)
			Register(item);
		Start();
		GoogleIAB.queryInventory(Ids());
	}

	static string[] Ids()
	{
		return new List<string>(items.Keys).ToArray();
	}

	static void InventoryReceived(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		foreach (GoogleSkuInfo sku in skus)
		{
			AppStoreItem item;
			if (!items.TryGetValue(sku.productId, out item) || item == null)
				continue;
			// A product the store gives no price for keeps the price it holds.
			if (!string.IsNullOrEmpty(sku.price))
			{
				item.formattedPrice = PriceNumber(sku.price);
				item.currencyCode = sku.priceCurrencyCode;
			}
			IsProductsReceived = true;
		}
		if (restoring)
		{
			// Owned products are delivered again; a consumable still owned was paid and not yet delivered.
			foreach (GooglePurchase purchase in purchases)
				Deliver(purchase.productId);
			FinishRestore();
		}
	}

	static string PriceNumber(string price)
	{
		StringBuilder sb = new StringBuilder();
		foreach (char c in price ?? string.Empty)
		{
			if (char.IsDigit(c) || c == '.')
				sb.Append(c);
		}
		return sb.ToString();
	}

	static void FinishRestore()
	{
		if (!restoring)
			return;
		restoring = false;
		RestorePurchaseCompeted = true;
	}

	// Starts a store purchase; the item hears PurchaseCompleted only when the store answers paid.
	public static void Purchase(AppStoreItem item)
	{
		Register(item);
		Start();
		if (!billingSupported)
		{
			item.Failed();
			return;
		}
		pendingId = item.ID;
		IsActivityShowed = true;
		GoogleIAB.purchaseProduct(item.ID);
	}

	static void Purchased(GooglePurchase purchase)
	{
		IsActivityShowed = false;
		pendingId = null;
		Deliver(purchase.productId);
	}

	static void Deliver(string productId)
	{
		AppStoreItem item;
		if (items.TryGetValue(productId, out item) && item != null && item.Consumable)
			GoogleIAB.consumeProduct(productId);
		PurchaseSuccessful(productId);
	}

	static void PurchaseFailed(string error)
	{
		IsActivityShowed = false;
		AppStoreItem item;
		if (pendingId != null && items.TryGetValue(pendingId, out item) && item != null)
			item.Failed();
		pendingId = null;
		Debug.Log("[InAppPurchase] purchase failed: " + error);
	}

	// A paid purchase of the product (from the store, or from the pay plug-in's answer): the product is delivered.
	public static void PurchaseSuccessful(string productId)
	{
		AppStoreItem item;
		if (items.TryGetValue(productId, out item) && item != null)
			item.Completed();
		else
			Debug.Log("[InAppPurchase] no item for product " + productId);
	}

	public static void RestorePurchases()
	{
		Start();
		RestorePurchaseCompeted = false;
		restoring = true;
		GoogleIAB.queryInventory(Ids());
	}

	public static void ResumeGame()
	{
		IsActivityShowed = false;
	}
}
