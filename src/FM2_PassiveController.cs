/*
 * Drives a set of passive power-ups and keeps asking the in-app purchase layer for product info
 * until it arrives. Awake initializes every power-up and applies its global params, sends the
 * first product request, registers with MainThread and may add a bot score entry. LevelStart
 * reapplies global params before each power-up's level start. LevelEnd, PlayerDeathStart and
 * Update retry the product request while products are not yet received, and Update disables itself
 * once they are.
 */
using UnityEngine;
using System;

public class FM2_PassiveController : MonoBehaviour, IMainThread
{
    [SerializeField]
    private FM2_PowerUpBase[] passivePowerUps = null;

    [SerializeField]
    private Texture2D botAvatart = null;

    void InitializeAndSetGlobalParams()
    {
        foreach (var powerup in passivePowerUps)
        {
            powerup.Initialize();
            powerup.SetGlobalParams();
        }
    }

    void SetGlobalParams()
    {
        foreach (var powerup in passivePowerUps)
        {
            powerup.SetGlobalParams();
        }
    }

    /// <summary>
    /// Adds real-money items that have store info to the caller's list and registers each one as an
    /// event listener; a null category adds nothing.
    /// </summary>
    void CollectAppStoreInfo(FM_Category category, ref System.Collections.Generic.List<AppStoreItem> items)
    {
        if (category != null)
        {
            foreach (var Item in category.items)
            {
                if (Item.priceType == FM_Item.PriceType.REAL_MONEY && Item.appStoreInfo != null)
                {
                    items.Add(Item.appStoreInfo);
                    Item.RegisterItemAsEventListener();
                }
            }
        }
    }

public void ReceiveItemsInfoFromAppStore()
    {
        // A request goes out only when payments are possible and at least one power-up has store
        // data, so an empty array is never sent.
        if (InAppPurchase.CanMakePayments)
        {
            var items = new System.Collections.Generic.List<AppStoreItem>();

            foreach (var powerup in passivePowerUps)
            {
                if (powerup.AppStore != null)
                {
                    items.Add(powerup.AppStore);
                }
            }

            if (items.Count > 0)
            {
                InAppPurchase.ReceiveItemsInfo(items.ToArray());
            }
        }
    }

    // scoretest
    void AddFakeFriendToLeaderboard(int score, Texture2D avatar)
    {
        HighscoresStorage.Add(new HighscoreInfo {Avatar = avatar, Name = "Bot", Score = score});
    }

    void Awake()
    {
        InitializeAndSetGlobalParams();
        ReceiveItemsInfoFromAppStore();

        //add listener to MainThread
        if (MainThread.GetInstance() != null)
        {
            MainThread.GetInstance().AddListener(this);
        }

        //check other settings
        if (LevelGenerator.Instance != null)
        {
            // Adds a bot entry with score 500; when botAvatart is unassigned, a new 100x100
            // texture is used as its avatar.
            if (LevelGenerator.Instance.createBotsOnStart)
            {
                // scoretest
                Texture2D avatar = (botAvatart == null)
                                       ? new Texture2D(100, 100)
                                       : botAvatart;
                AddFakeFriendToLeaderboard(500, avatar);
            }
        }
    }

    public void LevelStart()
    {
        foreach (var powerup in passivePowerUps)
        {
            powerup.SetGlobalParams();
            powerup.LevelStart();
        }
    }

    public void LevelEnd()
    {
        foreach (var powerup in passivePowerUps)
        {
            powerup.LevelEnd();
        }

        if (InAppPurchase.IsProductsReceived == false)
        {
            ReceiveItemsInfoFromAppStore();
        }
    }

    public void PlayerDeath()
    {
    }

    public void PlayerFinish()
    {
    }

    public void PlayerDeathStart()
    {
        if (InAppPurchase.IsProductsReceived == false)
        {
            ReceiveItemsInfoFromAppStore();
        }
    }

    /// <summary>
    /// Clock second of the last retry; Update compares against it so a retry fires at most once per
    /// matching second.
    /// </summary>
    private int sec;

    void Update()
    {
        var curSec = DateTime.Now.Second;
        if (InAppPurchase.IsProductsReceived == false)
        {
            if (curSec != sec)
            {
                // Retries when the wall-clock second is a multiple of three, e.g. at seconds 0, 3
                // and 6; recording sec stops repeats in the same second across frames.
                if (curSec%3 == 0)
                {
                    ReceiveItemsInfoFromAppStore();
                    sec = curSec;
                }
            }
        }
        else
        {
            enabled = false;
        }
    }
}
