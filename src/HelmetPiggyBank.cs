using UnityEngine;

/// <summary>
/// A helmet that, once per level, adds a percentage of the run's current coins when the player's
/// death starts and shows the amount as a centered title. The static toAdd flag is raised on
/// Initialize and at level start and lowered after the payout, so later death starts in the same
/// level pay nothing. isWasActive is cleared on destroy, which also blocks the payout.
/// </summary>
public class HelmetPiggyBank : HelmetBase, IMainThread
{
    //---------------------------------------------------------------------------
    [SerializeField]
    string[] description;

    bool isWasActive;

    [SerializeField]
    float percent = 10;


    //------------------- DESCRIPTION AND PREVIEW ----------------------

    public override string[] GetDescription()
    {
        return description;
    }

    //------------------------------------------------------------------



    //---------------------------------------------------------------------------

    public override void Initialize(bool firstInit)
    {
        base.Initialize(firstInit);
        if (firstInit && MainThread.GetInstance() != null)
        {
            MainThread.GetInstance().AddListener(this);
        }

        toAdd = true;
        isWasActive = true;
    }

    //---------------------------------------------------------------------------


    protected override void OnDestroy()
    {
        base.OnDestroy();
        isWasActive = false;
        if (MainThread.GetInstance() != null)
        {
            MainThread.GetInstance().RemoveListener(this);
        }
    }

    //---------------------------------------------------------------------------

    private static bool toAdd = true;

    public void LevelStart()
    {
        toAdd = true;
    }

    public void LevelEnd()
    {
    }

    public void PlayerDeath()
    {

    }

    public void PlayerFinish()
    {

    }

    public void PlayerDeathStart()
    {
        if (!toAdd || !isWasActive) return;

        int allCoins = GameInfo.GetInstance().GetCoinCurrent();
        // Example: with 250 coins and percent 10, 250 × 10 / 100 = 25 coins are added. With 9
        // coins the result 0.9 truncates to 0 and no title is shown.
        int coinsToSub = (int)(allCoins * percent / 100);
        GameInfo.GetInstance().AddCoin(coinsToSub);

        if (coinsToSub > 0)
        {
            var titles = new TittleInfo[] { new TittleInfo(coinsToSub + " 奖励金币 !", 0, 2.5f) };
            TittleManager.Instance.ShowText(titles, TittlePos.Center);
        }

        toAdd = false;
    }
}
