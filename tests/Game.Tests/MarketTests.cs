// The market's jobs (JOBS.md 16-21) and the rules they rest on: upgrade costs and levels, helmets saved and restored, store purchases.
using System.Linq;
using UnityEngine;
using Xunit;

public class MarketTests
{
	static string CategoryText()
	{
		return Object.FindObjectsOfType(typeof(FontDrawer)).Cast<FontDrawer>().First(f => f.name == "Category Text").Text;
	}

	[Fact]
	public void MainMenuMarketButtonOpensTheMarketOnUpgradesAndTabsSwitchPages()
	{
		Run.From("MainMenu");
		StandIn.Run(1f);
		((MainMenuMarketButton)Object.FindObjectOfType(typeof(MainMenuMarketButton))).Click();
		StandIn.Run(3f);
		MarketVisualModel market = MarketVisualModel.Instance;
		Assert.True(market.Showed);
		Assert.Equal(MarketVisualModel.PageOpened.HEART, market.Page);
		Assert.Equal("道具", CategoryText());
		market.Page = MarketVisualModel.PageOpened.HELMET;
		StandIn.Run(3f);
		Assert.Equal("头盔", CategoryText());
		Assert.Equal(3, market.ActivePage.Cells.Count);
	}

	[Fact]
	public void GoldPackIsGrantedOnlyWhenTheStoreSaysPaid()
	{
		Run.From("MainMenu");
		bool asked = InAppPurchase.CanMakePayments;
		StandIn.Frames(2);
		FM2_GoldPack pack = Object.FindObjectsOfType(typeof(FM2_GoldPack)).Cast<FM2_GoldPack>().First(p => p.AppStore.ID == "goldpack0");
		int before = GameInfo.TotalCoin;
		pack.TryPurchase();
		StandIn.Frames(3);
		Assert.Equal(before, GameInfo.TotalCoin);
		GoogleIAB.StandInSetPaid("goldpack0");
		pack.TryPurchase();
		StandIn.Frames(3);
		Assert.Equal(before + 5000, GameInfo.TotalCoin);
	}

	[Fact]
	public void UpgradeCostsFollowTheLevelAndStopAtTheLastLevel()
	{
		Run.From("MainMenu");
		FM2_Magnet magnet = FM2_PowerUpBase.GetPowerUp<FM2_Magnet>();
		Assert.Equal(0, magnet.CurrentUpgradeIndex);
		Assert.Equal(1000, magnet.GetNextUpgrade<FM2_UpgradeBase>().Cost);
		magnet.DoTheUpgrade();
		Assert.Equal(3000, magnet.GetNextUpgrade<FM2_UpgradeBase>().Cost);
		for (int i = 0; i < 5; i++)
			magnet.DoTheUpgrade();
		Assert.Equal(4, magnet.CurrentUpgradeIndex);
		Assert.False(magnet.CanUpgrade);
		Assert.Null(magnet.GetNextUpgrade<FM2_UpgradeBase>());
	}

	[Fact]
	public void OwnedAndEquippedHelmetsAreRestoredFromTheSavedString()
	{
		Run.From("MainMenu");
		OutfitItem[] helmets = OutfitManager.GetAllItemsPrefab()[OutfitType.HELMET];
		OutfitItem treasure = helmets.First(h => h.outfitName == "寻宝头盔");
		Assert.False(OutfitManager.IsBought(treasure));
		OutfitManager.EarnOutfit(treasure, OutfitItemAchieveType.GOLD);
		OutfitManager.SetOutfit(treasure);
		string saved = OutfitManager.BuildiCloudString();
		Run.From("MainMenu");
		treasure = OutfitManager.GetAllItemsPrefab()[OutfitType.HELMET].First(h => h.outfitName == "寻宝头盔");
		Assert.False(OutfitManager.IsBought(treasure));
		OutfitManager.RestoreFromiCloud(saved);
		Assert.True(OutfitManager.IsBought(treasure));
		Assert.True(OutfitManager.IsEquped(treasure));
	}
}
