// The market's jobs: opening it and its tabs, helmets and upgrades bought for coins, gold packs and the pay panel, the
// level start's power-ups and the quick start, and too few coins.
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

public class MarketTests
{
	static string CategoryText()
	{
		return Object.FindObjectsOfType(typeof(FontDrawer)).Cast<FontDrawer>().First(f => f.name == "Category Text").Text;
	}

	// The market from its menu button, then a tap on the category.
	static MarketVisualModel OpenMarket(MarketVisualModel.PageOpened page)
	{
		StandIn.Run(1f);
		HeadlessPlayer.Command("click MainMenuMarketButton");
		StandIn.Run(2f);
		HeadlessPlayer.Command(page == MarketVisualModel.PageOpened.GOLD ? "tap 550 316" : page == MarketVisualModel.PageOpened.HELMET ? "tap 408 331" : "tap 254 320");
		StandIn.Run(2f);
		Assert.Equal(page, MarketVisualModel.Instance.Page);
		return MarketVisualModel.Instance;
	}

	// A finger scrolls the item columns to their end and taps the last cell of the left column (the last row's) twice: the
	// first tap chooses it, the second buys it.
	static void BuyTheLastLeftCell()
	{
		HeadlessPlayer.Command("drag Scroll 0 400");
		StandIn.Run(3f);
		HeadlessPlayer.Command("tap 340 100");
		StandIn.Run(1f);
		HeadlessPlayer.Command("tap 340 100");
		StandIn.Run(1f);
	}

	// The helmet page scrolled by a finger down to 寻宝头盔, the sixth helmet, and a first tap on it, which chooses it.
	static MarketGUI_Cell_Helmet ChooseAntique()
	{
		MarketGUI_Cell_Helmet cell = OpenMarket(MarketVisualModel.PageOpened.HELMET).ActivePage.Cells.OfType<MarketGUI_Cell_Helmet>().First(c => c.OutfitItem.outfitName == "寻宝头盔");
		HeadlessPlayer.Command("drag Scroll 0 100");
		StandIn.Run(3f);
		TapAntique();
		return cell;
	}

	// A tap on the chosen helmet buys it, or wears it once bought.
	static void TapAntique()
	{
		HeadlessPlayer.Command("tap 480 260");
		StandIn.Run(1f);
	}

	[Fact]
	public void BuyingAHelmetGoesToTheServerThenItIsOwnedEquippedAndWorn()
	{
		Servers.GameServers.Player player = Run.SignedIn(60000);
		MarketGUI_Cell_Helmet cell = ChooseAntique();
		TapAntique();
		Run.Until(() => OutfitManager.IsBought(cell.OutfitItem));
		Assert.Equal(10000, player.Coins);
		Assert.Equal(10000, GameInfo.TotalCoin);
		Assert.Equal(1, player.Items["2006"].Number);
		TapAntique();
		Run.Until(() => player.Items["2006"].Equipped);
		Assert.True(OutfitManager.IsEquped(cell.OutfitItem));
		// The hero wears it in the run, in his head's helmet slot.
		Run.PlayLevel(1);
		Run.Until(() => GameInfo.GetInstance().Player is Player);
		Assert.Equal("_outfit/HELMET/Antique", GameInfo.GetInstance().Player.GetComponentInChildren<OutfitLinker>().Instance.outfitPath);
		// Its power acts in the run: the Hermes battle drops helmets twice as often.
		StandIn.Run(0.1f);
		Assert.Equal(2f, PropertiesResolverHermes.ValueHelmetsChanceCoefTotal);
	}

	[Fact]
	public void BuyingAnUpgradeGoesToTheServerThenTheLevelRises()
	{
		// The extra life (every account starts at its level 1), ninth of the upgrades: four show, the rest are scrolled to.
		Servers.GameServers.Player player = Run.SignedIn(8000);
		OpenMarket(MarketVisualModel.PageOpened.HEART);
		BuyTheLastLeftCell();
		Run.Until(() => !Connect.instance.IsBuying);
		Assert.Equal(2, FM2_PowerUpBase.GetPowerUp<FM2_BonusLife>().CurrentUpgradeIndex);
		Assert.Equal(2000, player.Coins);
		Assert.Equal(2000, GameInfo.TotalCoin);
		Assert.Equal(2, player.Items["1001"].Level);
	}

	[Fact]
	public void TooFewCoinsOfferTheGoldMarket()
	{
		Servers.GameServers.Player player = Run.SignedIn(1000);
		MarketGUI_Cell_Helmet cell = ChooseAntique();
		MarketVisualModel market = MarketVisualModel.Instance;
		TapAntique();
		Assert.True(GameObject.Find("StoreHint").activeInHierarchy);
		// Closed, the hint goes; asked again, it offers the gold market.
		Assert.Null(HeadlessPlayer.Command("click LevelUserClose"));
		Assert.Null(GameObject.Find("StoreHint"));
		TapAntique();
		HeadlessPlayer.Command("click StoreHintGold");
		StandIn.Run(2f);
		Assert.Equal(MarketVisualModel.PageOpened.GOLD, market.Page);
		Assert.Equal("金币", CategoryText());
		Assert.False(OutfitManager.IsBought(cell.OutfitItem));
		Assert.Equal(1000, player.Coins);
	}

	// An account with 5000 coins and the given power-ups that has cleared the five story stages (survival is open), through
	// Play on the survival card to the start board's icons.
	static void AtTheStartBoard(params Servers.GameServers.Item[] items)
	{
		Run.SignedIn(5000, 5, items);
		// As story level 4's free flight on the bull leaves it.
		FM_QuickStart.ExecuteForUpgrade = true;
		Run.PlaySurvival();
		Run.Until(() => FM2_LevelStartMarket.Instance.IconsInScreen);
		StandIn.Run(0.5f);
	}

	[Fact]
	public void PowerUpsBoughtAtTheLevelStartApplyToTheRun()
	{
		// The account holds extra life level 2.
		AtTheStartBoard(new Servers.GameServers.Item { ItemId = "1001", Level = 2, Number = 1 });
		int lives = FM2_BonusLife.AdditionalLifes, coins = GameInfo.TotalCoin, lifeCost = FM2_PowerUpBase.GetPowerUp<FM2_BonusLife>().Cost;
		HeadlessPlayer.Command("click ingame_icon_extra_life(Clone)");
		Assert.Equal(lives + 1, FM2_BonusLife.AdditionalLifes);
		Assert.Equal(coins - lifeCost, GameInfo.TotalCoin);
		// The hero comes out and runs with the extra life.
		Run.Until(() => GameInfo.GetInstance().Player is Player);
		Assert.Equal(lives + 1, FM2_BonusLife.AdditionalLifes);
		// The run counts the price as spent, as its upload tells the server.
		Assert.Equal(lifeCost, GameInfo.GetInstance().LevelUseCoins);
	}

	// A quick start tapped once the hero is out of the castle takes nothing.
	[Fact]
	public void AQuickStartTappedOnceTheHeroIsOutKeepsTheCoins()
	{
		AtTheStartBoard(new Servers.GameServers.Item { ItemId = "1002", Level = 1, Number = 1 });
		int coins = GameInfo.TotalCoin;
		Run.Until(() => GameInfo.GetInstance().Player is Player);
		Assert.Null(HeadlessPlayer.Command("click ingame_quick_start(Clone)"));
		Assert.Equal(coins, GameInfo.TotalCoin);
		Assert.False(FM_QuickStart.NeedExecute);
	}

	// Job 8's bull: the quick start bought on the board carries the hero on the bull over its distance; then the bull
	// comes down, runs off on its own and the hero runs on. (The track is random, from the clock: a flight that ends
	// over a hole drops the hero into it, and the new backdrop's track leaves no bull; that run is played again.)
	[Fact]
	public void QuickStartBullFliesItsDistanceThenFallsAndTheHeroRunsOn()
	{
		for (int attempt = 1; ; attempt++)
		{
			Assert.True(attempt <= 3, "every flight ended over a hole");
			AtTheStartBoard(new Servers.GameServers.Item { ItemId = "1002", Level = 1, Number = 1 });
			int coins = GameInfo.TotalCoin;
			HeadlessPlayer.Command("click ingame_quick_start(Clone)");
			Assert.True(FM_QuickStart.NeedExecute);
			Assert.Equal(coins - FM2_PowerUpBase.GetPowerUp<FM2_QuickStart>().Cost, GameInfo.TotalCoin);
			// The hero comes out and the armed quick start puts him on the bull for its flight.
			Run.Until(() => GameInfo.GetInstance().Player is PlayerBullRider);
			Assert.False(FM_QuickStart.NeedExecute);
			float distance = FM2_PowerUpBase.GetPowerUp<FM2_QuickStart>().GetCurrentUpgrade<FM2_QuickStartUpgrade>().Distance;
			Run.RunOn(() => GameInfo.GetInstance().Player is Player, 120f, false);
			Assert.True(GameInfo.GetInstance().GetRun() > distance, "run " + GameInfo.GetInstance().GetRun());
			BullFalled bull = Object.FindObjectOfType<BullFalled>();
			if (bull == null && ((Player)GameInfo.GetInstance().Player).IsInHole)
				continue;
			float landed = bull.transform.position.x;
			Run.RunOn(() => GameInfo.GetInstance().Player is Player hero && hero.transform.position.x > landed + 20f, 120f, false);
			Assert.True(MainThread.GetInstance().IsLevelPlaying);
			Assert.True(bull.transform.position.x > landed);
			return;
		}
	}

	[Fact]
	public void PayPanelSmsAndAlipayAnswerUnpaidAndGrantNothing()
	{
		Servers.GameServers.Player player = Run.SignedIn(1000);
		HeadlessPlayer.Command("click Pay12");
		Assert.Equal("10000", GameObject.Find("PayCoins").GetComponent<UILabel>().text);
		// SMS billing answers unpaid.
		HeadlessPlayer.Command("click PaySMS");
		StandIn.Frames(3);
		Assert.True(Run.Logged("BillingResult=") && MainmenuMethods.canbill);
		HeadlessPlayer.Command("click PayAlipay");
		Run.Until(() => PlayerPrefsWrapper.GetString("orderid", "") != "");
		string order = PlayerPrefsWrapper.GetString("orderid", "");
		Assert.True(Run.Logged("/server/alipayok/index.php?orderid=" + order + "&productid="));
		// The next start asks the pay server about the saved order: unpaid.
		HeadlessPlayer.Start("MainMenu");
		Run.Until(() => Run.Logged("PayFailed"));
		Run.Until(() => GameInfo.TotalCoin == 1000);
		Assert.Equal(order, PlayerPrefsWrapper.GetString("orderid", ""));
		Assert.Equal(1000, player.Coins);
	}

	[Fact]
	public void RestorePurchasesAsksTheStoreAndGrantsNothingUnpaid()
	{
		Run.From("MainMenu");
		MarketVisualModel market = OpenMarket(MarketVisualModel.PageOpened.GOLD);
		int before = GameInfo.TotalCoin;
		Assert.False(InAppPurchase.RestorePurchaseCompeted);
		HeadlessPlayer.Command("click RestoreButton");
		StandIn.Frames(3);
		Assert.True(InAppPurchase.RestorePurchaseCompeted);
		Assert.Equal("restore_2", RestoreIcon());
		Assert.Equal(before, GameInfo.TotalCoin);
		// The packs keep their prices: a pack tapped after the restore answers unpaid.
		HeadlessPlayer.Command("tap 340 260");
		StandIn.Run(1f);
		Assert.True(Run.Logged("purchase failed: unpaid"));
	}

	static string RestoreIcon()
	{
		exSprite icon = GameObject.Find("RestoreIcon").GetComponent<exSprite>();
		return icon.atlas.elements[icon.index].name;
	}

	[Fact]
	public void MainMenuMarketButtonOpensTheMarketOnUpgradesAndTabsSwitchPages()
	{
		Run.From("MainMenu");
		StandIn.Run(1f);
		HeadlessPlayer.Command("click MainMenuMarketButton");
		StandIn.Run(3f);
		MarketVisualModel market = MarketVisualModel.Instance;
		Assert.True(market.Showed);
		Assert.Equal(MarketVisualModel.PageOpened.HEART, market.Page);
		Assert.Equal("道具", CategoryText());
		HeadlessPlayer.Command("tap 408 331");
		StandIn.Run(3f);
		Assert.Equal("头盔", CategoryText());
		Assert.Equal(25, market.ActivePage.Cells.Count);
	}

	[Fact]
	public void GoldPackIsGrantedOnlyWhenTheStoreSaysPaid()
	{
		// The first pack's first tap reaches the store; a second finds it unpaid.
		Run.From("MainMenu");
		OpenMarket(MarketVisualModel.PageOpened.GOLD);
		int before = GameInfo.TotalCoin;
		GoogleIAB.StandInSetPaid("com.elsarex.sh.coinspack01");
		HeadlessPlayer.Command("tap 340 260");
		StandIn.Run(1f);
		Assert.Equal(before + 2500, GameInfo.TotalCoin);
		HeadlessPlayer.Command("tap 340 260");
		StandIn.Run(1f);
		Assert.True(Run.Logged("purchase failed: unpaid"));
		Assert.Equal(before + 2500, GameInfo.TotalCoin);
	}
}
