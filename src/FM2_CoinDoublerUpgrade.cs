// Written from its callers: a gold-pack level that doubles the coins the player has when its purchase completes.
using UnityEngine;

public class FM2_CoinDoublerUpgrade : FM2_UpgradeBase
{
	public override void PurchaseComplete()
	{
		int coins = GameInfo.TotalCoin;
		GameInfo.TotalCoin += coins;
		MarketPlace.Instance.SetCoin(coins, true, false, 0);
	}
}
