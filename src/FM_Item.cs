// Written from its callers: an item of the first market: title, price in coins or real money, purchases counted in prefs, store purchases counted when they complete.
using UnityEngine;

public class FM_Item : MonoBehaviour
{
	public enum PriceType
	{
		COINS,
		REAL_MONEY
	}

	[SerializeField] string id = string.Empty;
	[SerializeField] string title = string.Empty;
	[SerializeField] string description = string.Empty;
	[SerializeField] int coinsPrice;

	public PriceType priceType = PriceType.COINS;
	public bool canBuyMoreThanOne;
	public bool constant;
	public int maximumPurchase = 1;
	public AppStoreItem appStoreInfo;

	public string Title { get { return title; } }
	public string Description { get { return description; } }

	// Coins as a number; a real-money price as the store gave it (empty until it answers).
	public string Price
	{
		get { return priceType == PriceType.REAL_MONEY ? (appStoreInfo != null ? appStoreInfo.formattedPrice : string.Empty) : coinsPrice.ToString(); }
	}

	string CountKey { get { return "FM_Item/" + id + "/count"; } }

	public int PurchasedCount()
	{
		return PlayerPrefsWrapper.GetInt(CountKey, 0);
	}

	public void RegisterItemAsEventListener()
	{
		appStoreInfo.PurchaseCompleted -= Purchased;
		appStoreInfo.PurchaseCompleted += Purchased;
	}

	void Purchased()
	{
		PlayerPrefsWrapper.SetInt(CountKey, PurchasedCount() + 1);
	}
}
