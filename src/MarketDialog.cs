/*
 * Singleton that reacts when a purchase falls short by a positive number of coins: it subscribes
 * to the Android alert button event and opens the no-money view. The button handler resumes the
 * game and opens the shop only when the pressed label matches a fixed text.
 */
using UnityEngine;

public class MarketDialog : MonoBehaviour {
    [SerializeField] private FM2_GoldPack[] packs;
    private FM2_GoldPack goldPack;

    public static MarketDialog Instance { get; private set; }

    public void Show(int delta)
    {

        // A shortfall of zero or less does nothing.
        if (delta <= 0) return;

        string mesage;
        mesage = "你需要更多金币来完成购买.去金币商店看一看？";

        // Removing before adding keeps one subscription, however often Show runs.
        EtceteraAndroidManager.alertButtonClickedEvent -= AfterShow;
        EtceteraAndroidManager.alertButtonClickedEvent += AfterShow;
        LevelUserInfo.instance.OpenNoMoney();

    }

    private FM2_GoldPack ChooseGoldPack(int coins)
    {
        for (int i = 0; i < packs.Length; ++i)
        {
            if (packs[i].GetCurrentUpgrade<FM2_GoldPackUpgrade>().Coins >= coins)
                return packs[i];
        }

        return packs[packs.Length - 1];
    }

    private void AfterShow(string button)
    {        
		InAppPurchase.ResumeGame();

        if("确定" == button)
        {
            MarketVisualModel.Instance.gotoShop();
        }

        goldPack = null;
    }

    void Awake()
    {
        Instance = this;
    }
}
