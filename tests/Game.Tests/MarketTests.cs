// The market's jobs (JOBS.md 16-21) and the rules they rest on: upgrade costs and levels, helmets saved and restored, store purchases.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

public class MarketTests
{
	static string CategoryText()
	{
		return Object.FindObjectsOfType(typeof(FontDrawer)).Cast<FontDrawer>().First(f => f.name == "Category Text").Text;
	}

	// Replies come in wall-clock time: frames run until the awaited result shows.
	static void Until(Func<bool> done)
	{
		Stopwatch sw = Stopwatch.StartNew();
		while (!done())
		{
			Assert.True(sw.Elapsed.TotalSeconds < 20, "timed out");
			StandIn.Frame();
			Thread.Sleep(2);
		}
	}

	// A registered device (the servers' registration route; the game's own one needs the Wi-Fi MAC) whose account holds
	// the given coins on the server starts the main menu; the token login brings the coins in.
	static Servers.GameServers.Player SignedIn(long coins)
	{
		HeadlessPlayer.Setup(Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N")));
		StringContent form = new StringContent("iemi=" + Guid.NewGuid().ToString("N") + "&mac=", System.Text.Encoding.UTF8, "application/x-www-form-urlencoded");
		JsonElement data = JsonDocument.Parse(new HttpClient().PostAsync("http://" + ServerAddress.Host + "/index.php/user/active", form).Result.Content.ReadAsStringAsync().Result).RootElement.GetProperty("data");
		Servers.GameServers.Player player = HeadlessPlayer.GameServers.FindPlayer(data.GetProperty("uid").GetString());
		player.Coins = coins;
		PlayerPrefsWrapper.SetString("uid", player.Uid);
		PlayerPrefsWrapper.SetString("token", player.Token);
		PlayerPrefsWrapper.SetString("HavePlayed", "UnityGames");
		HeadlessPlayer.Start("MainMenu");
		Until(() => GameInfo.TotalCoin == coins);
		return player;
	}

	// An inspector field, set as the scene file sets it.
	static T MarketFieldsOf<T>(T c, string name, object value)
	{
		c.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).SetValue(c, value);
		return c;
	}

	static MarketVisualModel OpenMarket(MarketVisualModel.PageOpened page)
	{
		HeadlessPlayer.Command("click MainMenuMarketButton");
		StandIn.Run(2f);
		MarketVisualModel.Instance.Page = page;
		StandIn.Run(2f);
		return MarketVisualModel.Instance;
	}

	[Fact]
	public void BuyingAHelmetGoesToTheServerThenItIsOwnedEquippedAndWorn()
	{
		Servers.GameServers.Player player = SignedIn(60000);
		MarketGUI_Cell_Helmet cell = OpenMarket(MarketVisualModel.PageOpened.HELMET).ActivePage.Cells.OfType<MarketGUI_Cell_Helmet>().First(c => c.OutfitItem.outfitName == "寻宝头盔");
		Assert.True(cell.Earn());
		Until(() => OutfitManager.IsBought(cell.OutfitItem));
		Assert.Equal(10000, player.Coins);
		Assert.Equal(10000, GameInfo.TotalCoin);
		Assert.Equal(1, player.Items["2006"].Number);
		// The player's helmet slot wears what is equipped and follows the change.
		OutfitLinker head = Scenes.Obj("Head", null, MarketFieldsOf(new OutfitLinker(), "wearEquipped", true)).GetComponent<OutfitLinker>();
		StandIn.Frame();
		Assert.Equal("_outfit/HELMET/Sparta", head.Instance.outfitPath);
		Assert.True(cell.Earn());
		Until(() => player.Items["2006"].Equipped);
		Assert.True(OutfitManager.IsEquped(cell.OutfitItem));
		Assert.Equal("_outfit/HELMET/Treasure", head.Instance.outfitPath);
	}

	[Fact]
	public void BuyingAnUpgradeGoesToTheServerThenTheLevelRises()
	{
		Servers.GameServers.Player player = SignedIn(5000);
		MarketGUI_Cell_Upgrade magnet = OpenMarket(MarketVisualModel.PageOpened.HEART).ActivePage.Cells.OfType<MarketGUI_Cell_Upgrade>().First();
		Assert.True(magnet.Earn());
		try { Until(() => !Connect.instance.IsBuying); } finally { lock (StandIn.LogLines) File.WriteAllLines("/tmp/m3log.txt", StandIn.LogLines); }
		Assert.Equal(1, FM2_PowerUpBase.GetPowerUp<FM2_Magnet>().CurrentUpgradeIndex);
		Assert.Equal(4000, player.Coins);
		Assert.Equal(4000, GameInfo.TotalCoin);
		Assert.Equal(1, player.Items["1007"].Level);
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
