// Written from its callers: base of the market power-ups; keeps the upgrade level and stock in prefs, finds its upgrade components, sells for coins or through the store.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class FM2_PowerUpBase : MonoBehaviour
{
	protected const string PowerUpKeyPrefix = "FM2_PowerUp/";

	static readonly Dictionary<Type, FM2_PowerUpBase> live = new Dictionary<Type, FM2_PowerUpBase>();

	[SerializeField] string displayName = string.Empty;
	[SerializeField] int cost;
	[SerializeField] bool canBuyMoreThanOne = true;
	[SerializeField] int defaultUpgrade;
	[SerializeField] FM2_Icon iconPrefab;
	[SerializeField] AppStoreItem appStore;

	FM2_UpgradeBase[] upgrades;

	// The pref key of the upgrade level; the stock count is kept under the same key plus "/stock".
	protected abstract string GetPowerUpKey();

	// The upgrade component type; its components on this object and its children, in order, are the levels.
	protected abstract Type GetUpgradeType();

	public static T GetPowerUp<T>() where T : FM2_PowerUpBase
	{
		FM2_PowerUpBase p;
		if (live.TryGetValue(typeof(T), out p) && p != null)
			return (T)p;
		T found = (T)UnityEngine.Object.FindObjectOfType(typeof(T));
		if (found != null)
			live[typeof(T)] = found;
		return found;
	}

	protected virtual void Awake()
	{
		live[GetType()] = this;
		ListenToStore();
	}

	void ListenToStore()
	{
		if (appStore == null)
			return;
		appStore.PurchaseCompleted -= PurchaseComplete;
		appStore.PurchaseCompleted += PurchaseComplete;
		appStore.PurchaseFailed -= PurchaseFailed;
		appStore.PurchaseFailed += PurchaseFailed;
	}

	FM2_UpgradeBase[] Upgrades
	{
		get
		{
			if (upgrades == null)
			{
				Component[] found = GetComponentsInChildren(GetUpgradeType(), true);
				upgrades = new FM2_UpgradeBase[found.Length];
				for (int i = 0; i < found.Length; i++)
					upgrades[i] = (FM2_UpgradeBase)found[i];
			}
			return upgrades;
		}
	}

	public virtual void Initialize()
	{
		upgrades = null;
		ListenToStore();
	}

	public virtual void SetGlobalParams()
	{
	}

	public virtual void LevelStart()
	{
	}

	public virtual void LevelEnd()
	{
	}

	// Puts the power-up to work; the passive ones work through SetGlobalParams and do nothing here.
	public virtual void Execute()
	{
	}

	public string DisplayName { get { return displayName; } }
	public AppStoreItem AppStore { get { return appStore; } }
	public bool CanBuyMoreThanOne { get { return canBuyMoreThanOne; } }
	public virtual int Cost { get { return cost; } }
	public virtual bool CanBuy { get { return GameInfo.TotalCoin >= Cost; } }
	public bool InStock { get { return PlayerPrefsWrapper.GetInt(GetPowerUpKey() + "/stock", 0) > 0; } }
	public int UpgradesCount { get { return Upgrades.Length; } }
	public bool CanUpgrade { get { return CurrentUpgradeIndex < UpgradesCount - 1; } }

	public int CurrentUpgradeIndex
	{
		get
		{
			int count = UpgradesCount;
			if (count == 0)
				return 0;
			return Mathf.Clamp(PlayerPrefsWrapper.GetInt(GetPowerUpKey(), defaultUpgrade), 0, count - 1);
		}
	}

	public void SetUpgrade(int index)
	{
		PlayerPrefsWrapper.SetInt(GetPowerUpKey(), Mathf.Clamp(index, 0, Mathf.Max(0, UpgradesCount - 1)));
		SetGlobalParams();
	}

	// Raises the level by one; the coins are taken by the caller.
	public void DoTheUpgrade()
	{
		if (CanUpgrade)
			SetUpgrade(CurrentUpgradeIndex + 1);
	}

	public T GetUpgrade<T>(int index) where T : FM2_UpgradeBase
	{
		return index >= 0 && index < UpgradesCount ? Upgrades[index] as T : null;
	}

	public T GetCurrentUpgrade<T>() where T : FM2_UpgradeBase
	{
		return GetUpgrade<T>(CurrentUpgradeIndex);
	}

	public T GetNextUpgrade<T>() where T : FM2_UpgradeBase
	{
		return CanUpgrade ? GetUpgrade<T>(CurrentUpgradeIndex + 1) : null;
	}

	// Takes Cost coins when the power-up can be bought and the coins are there.
	public bool Buy()
	{
		return CanBuy && GameInfo.PurchaseForCoin(Cost);
	}

	public FM2_Icon BuildIcon()
	{
		return ((GameObject)Instantiate(iconPrefab.gameObject)).GetComponent<FM2_Icon>();
	}

	// Real-money purchase: the store's answer comes back through PurchaseComplete or PurchaseFailed.
	public void TryPurchase()
	{
		if (appStore == null)
			return;
		ListenToStore();
		InAppPurchase.Purchase(appStore);
	}

	public virtual void PurchaseComplete()
	{
		if (!canBuyMoreThanOne)
			PlayerPrefsWrapper.SetInt(GetPowerUpKey() + "/stock", PlayerPrefsWrapper.GetInt(GetPowerUpKey() + "/stock", 0) + 1);
		FM2_UpgradeBase upgrade = GetCurrentUpgrade<FM2_UpgradeBase>();
		if (upgrade != null)
			upgrade.PurchaseComplete();
	}

	public virtual void PurchaseFailed()
	{
	}
}
