// The market's jobs (JOBS.md 16-21) and the rules they rest on: upgrade costs and levels, helmets saved and restored, store purchases.
using System;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

public class MarketTests
{
	static string CategoryText()
	{
		return Object.FindObjectsOfType(typeof(FontDrawer)).Cast<FontDrawer>().First(f => f.name == "Category Text").Text;
	}

	// A device registered through the servers' route, as its first start does, whose account holds the given coins on
	// the server starts the main menu; the token login brings the coins in.
	static Servers.GameServers.Player SignedIn(long coins, params Servers.GameServers.Item[] items)
	{
		Run.Fresh();
		StringContent form = new StringContent("iemi=" + Guid.NewGuid().ToString("N") + "&mac=", System.Text.Encoding.UTF8, "application/x-www-form-urlencoded");
		JsonElement data = JsonDocument.Parse(new HttpClient().PostAsync("http://" + ServerAddress.Host + "/index.php/user/active", form).Result.Content.ReadAsStringAsync().Result).RootElement.GetProperty("data");
		Servers.GameServers.Player player = HeadlessPlayer.GameServers.FindPlayer(data.GetProperty("uid").GetString());
		player.Coins = coins;
		foreach (Servers.GameServers.Item item in items)
			player.Items[item.ItemId] = item;
		PlayerPrefsWrapper.SetString("uid", player.Uid);
		PlayerPrefsWrapper.SetString("token", player.Token);
		PlayerPrefsWrapper.SetString("HavePlayed", "UnityGames");
		HeadlessPlayer.Start("MainMenu");
		Run.Until(() => GameInfo.TotalCoin == coins);
		return player;
	}

	// The market from its menu button, then a tap on the category (the pixel where the category's tap centre is).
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

	[Fact]
	public void BuyingAHelmetGoesToTheServerThenItIsOwnedEquippedAndWorn()
	{
		Servers.GameServers.Player player = SignedIn(60000);
		MarketGUI_Cell_Helmet cell = OpenMarket(MarketVisualModel.PageOpened.HELMET).ActivePage.Cells.OfType<MarketGUI_Cell_Helmet>().First(c => c.OutfitItem.outfitName == "寻宝头盔");
		Assert.True(cell.Earn());
		Run.Until(() => OutfitManager.IsBought(cell.OutfitItem));
		Assert.Equal(10000, player.Coins);
		Assert.Equal(10000, GameInfo.TotalCoin);
		Assert.Equal(1, player.Items["2006"].Number);
		Assert.True(cell.Earn());
		Run.Until(() => player.Items["2006"].Equipped);
		Assert.True(OutfitManager.IsEquped(cell.OutfitItem));
		// The hero wears it in the run, in his head's helmet slot.
		HeadlessPlayer.Command("scene LevelSelectScene");
		HeadlessPlayer.Command("click Level1");
		HeadlessPlayer.Command("wait 1");
		HeadlessPlayer.Command("click LevelPlayButton");
		Run.UntilLoading();
		StandIn.Run(3f);
		Run.TapLoading();
		Run.Until(() => GameInfo.GetInstance().Player is Player);
		Assert.Equal("_outfit/HELMET/Antique", GameInfo.GetInstance().Player.GetComponentInChildren<OutfitLinker>().Instance.outfitPath);
	}

	[Fact]
	public void BuyingAnUpgradeGoesToTheServerThenTheLevelRises()
	{
		// The extra life (every account starts at its level 1), ninth of the upgrades: four show, the rest are scrolled to.
		Servers.GameServers.Player player = SignedIn(8000);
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
		Servers.GameServers.Player player = SignedIn(1000);
		MarketVisualModel market = OpenMarket(MarketVisualModel.PageOpened.HELMET);
		MarketGUI_Cell_Helmet cell = market.ActivePage.Cells.OfType<MarketGUI_Cell_Helmet>().First(c => c.OutfitItem.outfitName == "寻宝头盔");
		Assert.False(cell.Earn());
		Assert.True(GameObject.Find("StoreHint").activeInHierarchy);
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
		Servers.GameServers.Player player = SignedIn(5000, items);
		for (int i = 1; i <= 5; i++)
			player.Stages[i] = new Servers.GameServers.Stage { StageId = i, Clear = true, Stars = 3 };
		Connect.instance.GetStageInfo();
		Run.Until(() => PlayerPrefs.GetInt("playinglevel") == 0);
		Run.PlaySurvival();
		Run.Until(() => FM2_LevelStartMarket.Instance.IconsInScreen);
		StandIn.Run(0.5f);
	}

	[Fact]
	public void PowerUpsBoughtAtTheLevelStartApplyToTheRun()
	{
		// The account holds quick start level 1 and extra life level 2.
		AtTheStartBoard(new Servers.GameServers.Item { ItemId = "1002", Level = 1, Number = 1 }, new Servers.GameServers.Item { ItemId = "1001", Level = 2, Number = 1 });
		int lives = FM2_BonusLife.AdditionalLifes, coins = GameInfo.TotalCoin, lifeCost = FM2_PowerUpBase.GetPowerUp<FM2_BonusLife>().Cost;
		HeadlessPlayer.Command("click ingame_icon_extra_life(Clone)");
		Assert.Equal(lives + 1, FM2_BonusLife.AdditionalLifes);
		Assert.Equal(coins - lifeCost, GameInfo.TotalCoin);
		Assert.False(FM_QuickStart.NeedExecute);
		HeadlessPlayer.Command("click ingame_quick_start(Clone)");
		Assert.True(FM_QuickStart.NeedExecute);
		Assert.Equal(coins - lifeCost - FM2_PowerUpBase.GetPowerUp<FM2_QuickStart>().Cost, GameInfo.TotalCoin);
		// The hero comes out and the armed quick start puts him on the bull for its flight.
		Run.Until(() => GameInfo.GetInstance().Player is PlayerBullRider);
		Assert.False(FM_QuickStart.NeedExecute);
		Assert.Equal(lives + 1, FM2_BonusLife.AdditionalLifes);
	}

	// Job 8's bull: the quick start bought on the board carries the hero on the bull over its distance; then the bull
	// comes down, runs off on its own and the hero runs on.
	[Fact]
	public void QuickStartBullFliesItsDistanceThenFallsAndTheHeroRunsOn()
	{
		AtTheStartBoard(new Servers.GameServers.Item { ItemId = "1002", Level = 1, Number = 1 });
		HeadlessPlayer.Command("click ingame_quick_start(Clone)");
		Run.Until(() => GameInfo.GetInstance().Player is PlayerBullRider);
		float distance = FM2_PowerUpBase.GetPowerUp<FM2_QuickStart>().GetCurrentUpgrade<FM2_QuickStartUpgrade>().Distance;
		Run.RunOn(() => GameInfo.GetInstance().Player is Player, 120f, false);
		Assert.True(GameInfo.GetInstance().GetRun() > distance, "run " + GameInfo.GetInstance().GetRun());
		// Where the flight ends over a hole in the track, the hero drops into it and the new backdrop's track leaves no bull.
		BullFalled bull = Object.FindObjectOfType<BullFalled>();
		if (bull == null)
		{
			Assert.True(((Player)GameInfo.GetInstance().Player).IsInHole);
			return;
		}
		float landed = bull.transform.position.x;
		Run.RunOn(() => GameInfo.GetInstance().Player is Player hero && hero.transform.position.x > landed + 20f, 120f, false);
		Assert.True(MainThread.GetInstance().IsLevelPlaying);
		Assert.True(bull.transform.position.x > landed);
	}

	[Fact]
	public void PayPanelSmsAndAlipayAnswerUnpaidAndGrantNothing()
	{
		Servers.GameServers.Player player = SignedIn(1000);
		HeadlessPlayer.Command("click Pay12");
		Assert.Equal("10000", GameObject.Find("PayCoins").GetComponent<UILabel>().text);
		// SMS billing answers unpaid (its answer goes to the object named TweensAndMethods).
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
	}

	static string RestoreIcon()
	{
		exSprite icon = GameObject.Find("RestoreIcon").GetComponent<exSprite>();
		return icon.atlas.elements[icon.index].name;
	}

	[Fact]
	public void ASpecialGiftIsGrantedOnceWhenItsPopupCloses()
	{
		Run.From("MainMenu");
		PlayerPrefs.SetInt("playinglevel", 0);
		StandIn.Frames(5);
		Run.PlaySurvival();
		Assert.Equal("DefaultScene", Application.loadedLevelName);
		OutfitItem wing = OutfitManager.GetAllItemsPrefab()[OutfitType.HELMET].First(h => h.outfitName == "金色飞贼");
		// A special bonus placed on the track starts the rewards; each one picked up counts.
		SpecialRewards.Initialize();
		for (int i = SpecialRewards.Instance.COUNT_TO_GIFT; i > 0; i--)
			BonusSpecial.AddBonus();
		StandIn.Frames(2);
		Assert.NotNull(GameObject.Find("PopupGift(Clone)"));
		Assert.False(OutfitManager.IsBought(wing));
		HeadlessPlayer.Command("key Escape");
		StandIn.Run(1f);
		Assert.Null(GameObject.Find("PopupGift(Clone)"));
		Assert.True(OutfitManager.IsBought(wing));
		Assert.Equal(0, BonusSpecial.Collected);
		Assert.Equal(1, PlayerPrefsWrapper.GetInt("SpecialCount"));
		// The next gift can't be that helmet again: with no gift helmet left it is coins, added once to the run's coins.
		int coins = GameInfo.GetInstance().GetCoin();
		for (int i = SpecialRewards.Instance.COUNT_TO_GIFT; i > 0; i--)
			BonusSpecial.AddBonus();
		StandIn.Frames(2);
		HeadlessPlayer.Command("key Escape");
		StandIn.Run(1f);
		int gift = GameInfo.GetInstance().GetCoin() - coins;
		Assert.Contains(gift, new[] { 1000, 3000, 10000 });
		StandIn.Run(1f);
		Assert.Equal(coins + gift, GameInfo.GetInstance().GetCoin());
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
		Assert.Equal(4, market.ActivePage.Cells.Count);
	}

	[Fact]
	public void GoldPackIsGrantedOnlyWhenTheStoreSaysPaid()
	{
		// The first pack, chosen as the gold page opens: its first tap reaches the store; a second finds it unpaid.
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
