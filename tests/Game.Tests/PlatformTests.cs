// Platform services: cloud save, push reminders, Play Games, the anti-piracy check and the debug screens.
using UnityEngine;
using Xunit;

public class PlatformTests : System.IDisposable
{
	// What outlives a test here: the debug build (an engine setting, which a new start does not reset).
	public void Dispose()
	{
		StandIn.DebugBuild = false;
	}

	static T Find<T>() where T : Component { return (T)UnityEngine.Object.FindObjectOfType(typeof(T)); }

	static string Cloud { get { return PlayGameServices.stateDataForKey(0); } }

	static void OpenCloudMenu()
	{
		StandIn.Frames(5);
		Run.Click("MainMenuIcloudButton");
		HeadlessPlayer.Command("wait 1");
		Assert.True(iCloudMenu.Instance.Showed);
	}

	// A fresh main menu (its cloud slot empty), signed in to Play Games with cloud saving on.
	static Game_iCloudManager SignedIn()
	{
		Run.From("MainMenu");
		PlayGameServices.authenticate();
		StandIn.Frames(2);
		return Game_iCloudManager.GetInstance();
	}

	[Fact]
	public void CloudSaveTurnsOffSignsInSavesToSlotZeroAndResetKeepsFirstPlayDateAndGamesPlayed()
	{
		Run.From("MainMenu");
		PlayerPrefsWrapper.SetString("firstplaydate", "2015-01-02 03:04:05");
		PlayerPrefsWrapper.SetInt("games_played", 7);
		GameInfo.SetTotalCoin(250);
		exSpriteFont label = Find<iCloudEnablerButton>().transform.Find("Text").GetComponent<exSpriteFont>();

		// The menu's cloud button opens the cloud menu.
		OpenCloudMenu();
		Run.Click("iCloudEnabler");
		Assert.Equal(0, PlayerPrefsWrapper.GetInt("iCLoudActivated", 1));
		Assert.Equal("启用Cloud: 关", label.text);

		// Turning it on asks to use Play Games; the player says Yes and, the device being on a network, is signed in.
		Run.Click("iCloudEnabler");
		Assert.Null(HeadlessPlayer.Command("alert Yes"));
		StandIn.Frames(2);
		Assert.Equal("启用Cloud: 开", label.text);

		Assert.True(Game_iCloudManager.GetInstance().SaveState());
		JSONObject saved = new JSONObject(Cloud);
		Assert.Equal(250, (int)saved.GetField("coins").n);
		Assert.Equal("2015-01-02 03:04:05", saved.GetField("firstplaydate").str);
		Assert.Matches(@"^1\|[0-9]+\|([0-9]+\|){9}$", saved.GetField("powerups_2").str);

		Find<iCloudResetButton>().Click();
		Assert.Null(HeadlessPlayer.Command("alert Yes"));
		Assert.Null(HeadlessPlayer.Command("alert Yes"));
		StandIn.Frames(3);
		Assert.NotEqual(250, GameInfo.GetTotalCoin());
		Assert.Equal("2015-01-02 03:04:05", PlayerPrefsWrapper.GetString("firstplaydate", ""));
		Assert.Equal(7, PlayerPrefsWrapper.GetInt("games_played", 0));
		Assert.Equal(GameInfo.GetTotalCoin(), (int)new JSONObject(Cloud).GetField("coins").n);
	}

	[Fact]
	public void ConflictAsksDeviceOrCloudAndAppliesTheChoiceOrTurnsCloudOff()
	{
		Game_iCloudManager cloud = SignedIn();
		GameInfo.SetTotalCoin(100);
		Assert.True(cloud.SaveState());

		// Cloud: the cloud copy (coins and power-up levels) replaces the device's.
		FM2_PowerUpBase magnet = Find<FM2_Magnet>();
		magnet.SetUpgrade(2);
		GameInfo.SetTotalCoin(500);
		Assert.False(cloud.LoadState());
		Assert.True(iCloudQuestion.Instance.Showed);
		Assert.Contains("金币: 100", GameObject.Find("iCloudText").GetComponent<exSpriteFont>().text);
		Assert.Contains("金币: 500", GameObject.Find("DeviceText").GetComponent<exSpriteFont>().text);
		Assert.False(cloud.SaveState());
		Run.Click("iCloudCloud");
		Assert.False(iCloudQuestion.Instance.Showed);
		Assert.Equal(100, GameInfo.GetTotalCoin());
		Assert.Equal(0, magnet.CurrentUpgradeIndex);

		// Device: the device copy stays and is saved over the cloud's a little later.
		GameInfo.SetTotalCoin(700);
		Assert.False(cloud.LoadState());
		Run.Click("iCloudDevice");
		Assert.Equal(700, GameInfo.GetTotalCoin());
		StandIn.Run(3.5f);
		Assert.Equal(700, (int)new JSONObject(Cloud).GetField("coins").n);

		// Disable cloud: nothing is applied and saving stops.
		GameInfo.SetTotalCoin(900);
		Assert.False(cloud.LoadState());
		Run.Click("iCloudOff");
		Assert.False(cloud.IsActivated);
		Assert.Equal(900, GameInfo.GetTotalCoin());
		Assert.False(cloud.SaveState());
		Assert.Equal(700, (int)new JSONObject(Cloud).GetField("coins").n);
	}

	[Fact]
	public void PushReminderTogglesAndTurningCloudOffFetchesThePlayerIdFromTheServers()
	{
		Run.From("MainMenu");
		OpenCloudMenu();
		Run.Click("iCloudPush");
		Assert.Equal(0, PlayerPrefsWrapper.GetInt("notify", 1));
		Assert.Equal("提醒: 关", Find<iCloudPushButton>().transform.Find("Text").GetComponent<exSpriteFont>().text);

		Run.Click("iCloudEnabler");
		Run.Until(() => PlayerPrefsWrapper.GetString("playerid", "") != "");
		Assert.Matches("^[0-9]+$", PlayerPrefsWrapper.GetString("playerid", ""));
		Assert.Equal(PlayerPrefsWrapper.GetString("playerid", ""), PushNotifications.PlayerID);
	}

	[Fact]
	public void PlayGamesSignInSetsThePlayerAndTurnsCloudOn()
	{
		Run.From("MainMenu");
		// Cloud saving off, then on: the game asks to use Play Games and, on a device with a network, signs in on Yes.
		OpenCloudMenu();
		Run.Click("iCloudEnabler");
		Run.Click("iCloudEnabler");
		Assert.False(PlayGameServices.isSignedIn());
		Assert.Null(HeadlessPlayer.Command("alert Yes"));
		StandIn.Frames(2);
		Assert.True(Run.Logged("authenticationSucceededEvent: local-player"));
		Assert.True(Run.Logged("licenseCheckFailedEvent"));
		Assert.Equal("local-player", ElsarexAndroidPlugin.scoresInfo.userId);
		Assert.True(Game_iCloudManager.GetInstance().IsActivated);
	}

	[Fact]
	public void AntiPiracyCheckNeverFindsAGenuineCopy()
	{
		// Scene 0's check stops where it opens the game's native library, which this machine lacks: no genuine copy is found.
		Run.From(null);
		StandIn.Frames(3);
		Assert.True(Run.Logged("at ProtectCheck.CheckNative()"));
	}

	static bool Drawn(string text) { return GUI.Drawn.Contains(text); }

	[Fact]
	public void RunDebugScreensAddCoinsGrantHelmetsBuyUpgradesOpenTheOutfitStoreAndWipePrefs()
	{
		// A debug build (the host's --debug start) has the debug screens in the run scene.
		StandIn.DebugBuild = true;
		Run.Survival();
		HeadlessPlayer.Command("tap 780 20");
		HeadlessPlayer.Command("wait 1");

		HeadlessPlayer.Command("button DevMode");
		Assert.Equal(0f, Time.timeScale);
		int coins = GameInfo.TotalCoin;
		HeadlessPlayer.Command("button Get Coins");
		Assert.Equal(coins + 100000, GameInfo.TotalCoin);
		OutfitItem wing = System.Array.Find(OutfitManager.GetAllItemsPrefab()[OutfitType.HELMET], h => h.outfitPath == "_outfit/HELMET/GoldenWing");
		Assert.False(OutfitManager.IsBought(wing));
		HeadlessPlayer.Command("button Buy Event Helmets");
		Assert.True(OutfitManager.IsBought(wing));

		FM2_PowerUpBase magnet = Find<FM2_Magnet>();
		HeadlessPlayer.Command("button Show Market");
		HeadlessPlayer.Command("button " + magnet.DisplayName);
		HeadlessPlayer.Command("button Cost: 1000");
		Assert.Equal(1, magnet.CurrentUpgradeIndex);
		Assert.Equal(coins + 99000, GameInfo.TotalCoin);

		HeadlessPlayer.Command("button open outfit store");
		Assert.True(Drawn("label: 金色飞贼") && Drawn("label: BUY") && Drawn("button: close"));
		// A tap on the second helmet's item button (the wing, owned now) wears it.
		HeadlessPlayer.Command("tap 417 360");
		Assert.True(OutfitManager.IsEquped(wing));

		HeadlessPlayer.Command("button Reset Game");
		Assert.False(OutfitManager.IsBought(wing));
		Assert.Equal(0, GameInfo.TotalCoin);
		Assert.Equal("DefaultScene", Application.loadedLevelName);

		// In the restarted run (its first-run card goes with a tap), Quit leaves for the scene-choice screens.
		Run.Until(() => GameTutorial.Instance.enabled);
		HeadlessPlayer.Command("tap 400 240");
		HeadlessPlayer.Command("wait 3");
		HeadlessPlayer.Command("button DevMode");
		HeadlessPlayer.Command("button Quit");
		Assert.Equal("SceneChoose", Application.loadedLevelName);
	}

	[Fact]
	public void SceneChooseScreensShowTheMultiplierAndListResources()
	{
		Run.From("SceneChoose");
		StandIn.Frames(2);
		Assert.True(Drawn("box: x" + MultiplierManager.LocalMultiplier) && Drawn("box: rank: " + (Glory.CurrentRankIndex + 1)));

		HeadlessPlayer.Command("button Show Tex list");
		Assert.True(Run.Logged("Textures list: "));
	}

	[Fact]
	public void AchievementsButtonSignsInThenShowsTheAchievements()
	{
		Run.From("MainMenu");
		// The menu's achievements button asks to sign in first (Yes signs in), then shows the achievements.
		HeadlessPlayer.Command("click MainMenuAchivmentsButton");
		Assert.Null(HeadlessPlayer.Command("alert Yes"));
		StandIn.Frames(2);
		Assert.True(PlayGameServices.isSignedIn());
		HeadlessPlayer.Command("click MainMenuAchivmentsButton");
		Assert.True(Run.Logged("[PlayGameServices] show achievements"));
	}
}
