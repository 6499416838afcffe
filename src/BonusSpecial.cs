/*
 * Tracks the special coin total in player prefs and tells the on-screen bag and the registered
 * listeners whenever coins are added. The flying bag icon calls AddBonus when it lands. AddBonus
 * writes Collected, whose setter saves the total and refreshes the bag, and then notifies each
 * listener. The component registers itself as the static Instance on Awake, sets a created flag
 * when initialized and clears it when deactivated.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Спец. бонус
/// </summary>
public class BonusSpecial : Bonus
{
    /// <summary>
    /// Путь к звуку бонуса. 
    /// </summary>
    private const string SOUNDS_BONUS_COIN = "Objects/Coin/TakeSuper";
    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened special bonus.
    /// </summary>
    private static Bonus instance;

    /// <summary>
    /// This list is static, so listeners stay registered across levels. AddListener ignores null
    /// and listeners that are already present.
    /// </summary>
    private static List<ISpecialBonusListener> listeners = new List<ISpecialBonusListener>();

    private static bool bonusSpecialCreated = false;

    /// <summary>
    /// Количество собранных бонусов.
    /// </summary>
    public static int Collected
    {
        // Returns 0 when the key has never been written.
        get { return PlayerPrefsWrapper.GetInt("SH_SPECIAL_COINS_COUNT", 0); }
        set
        {
            PlayerPrefsWrapper.SetInt("SH_SPECIAL_COINS_COUNT", value);
            if (BonusSpecialBag.Instance != null)
            {
                BonusSpecialBag.Instance.Change();
            }
        }
    }

    /// <summary>
    /// Определяет, сколько необходимо набрать монет для получения награды.
    /// </summary>
    public static int MaxCount
    {
        get
        {
            return int.MaxValue;
        }
    }

    public static void New()
    {
    }

    public static void AddListener(ISpecialBonusListener newListener)
    {
        if (!listeners.Contains(newListener) && newListener != null)
            listeners.Add(newListener);
    }


    public static void AddBonus(int count = 1)
    {
        // Goes through the setter, so the total is saved and the bag refreshed before any listener
        // is told.
        Collected += count;

        // Null entries are removed first. The index advances only when nothing is removed, so the
        // entry that slides into the removed slot is not skipped.
        int i = 0;
        while (i < listeners.Count)
        {
            if (listeners[i] == null)
                listeners.RemoveAt(i);
            else
                i++;
        }
        for (i = 0; i < listeners.Count; i++)
            listeners[i].OnCollect();
    }

    public static Bonus Instance
    {
        get { return instance; }
    }

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Инициализация.
    /// </summary>
    public override void Initialize(bool firstInit = false)
    {
        base.Initialize();

        timeBeforeDeavtivateAnimation = 0.6f;

        bonusSpecialCreated = true;
        SpecialRewards.Initialize();
    }

    public override string GetKeyName()
    {
        return "_obstacles/bonusSpecial";
    }

    protected override void ActivateBonus()
    {
    }

    protected override void OnDeactivate()
    {
        // Base deactivation runs only for an activated bonus, but the created flag clears in every
        // state.
        if (state == States.Activated) {
            base.OnDeactivate();
        }

        bonusSpecialCreated = false;
    }

    public override bool ChanceToCreate
    {
        get { return true; }
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
    }

    public override void DestroyThis()
    {
        OnDeactivate();
        SetNormalScale();
        base.DestroyThis();
    }
}
