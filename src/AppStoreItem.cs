// Written from its callers: a store product: its id, the price and currency the store reported, and the events of its purchases.
using System;
using UnityEngine;

public class AppStoreItem : MonoBehaviour
{
	[SerializeField] string id = string.Empty;
	[SerializeField] bool consumable = true;

	// The price without the currency sign, e.g. "6.00"; empty until the store answers.
	public string formattedPrice = string.Empty;
	public string currencyCode = string.Empty;

	public event Action PurchaseCompleted;
	public event Action PurchaseFailed;

	public string ID { get { return id; } }
	public bool Consumable { get { return consumable; } }

	void Awake()
	{
		InAppPurchase.Register(this);
	}

	public void Completed()
	{
		if (PurchaseCompleted != null)
			PurchaseCompleted();
	}

	public void Failed()
	{
		if (PurchaseFailed != null)
			PurchaseFailed();
	}
}
