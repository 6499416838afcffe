using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void StartFadesTheLogosShowsProgressAndLoadsTheMainMenu()
	{
		Run.From(null);
		Assert.Equal("Logo", Application.loadedLevelName);
		StandIn.Run(6.2f);
		Assert.Equal("Logo", Application.loadedLevelName);
		Assert.True(GameObject.Find("Progress").activeSelf);
		StandIn.Run(2f);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		// A cold launch is reported as one that does not come back from idle.
		Assert.True(Run.Logged("_keenAndroidSend(game_plays, {\"is_from_idle\":false,"));
	}

	static exSprite Sprite(string name)
	{
		return GameObject.Find(name).GetComponent<exSprite>();
	}

	[Fact]
	public void MusicAndSoundButtonsFlipTheSettingsAndWhatPlays()
	{
		Run.From("MainMenu");
		StandIn.Frames(5);
		Run.Click("MainMenuMusicButton");
		Assert.Equal(0, PlayerPrefs.GetInt("Music_On"));
		Assert.All(MusicPlayer.Instance.GetComponents<AudioSource>(), s => Assert.Equal(0f, s.volume));
		Run.Click("MainMenuSoundButton");
		Assert.Equal(0, PlayerPrefs.GetInt("SoundsOn"));
		Assert.Equal(0f, AudioListener.volume);
		Run.Click("MainMenuMusicButton");
		Run.Click("MainMenuSoundButton");
		Assert.Equal(1, PlayerPrefs.GetInt("Music_On"));
		Assert.Equal(1f, AudioListener.volume);
		Assert.Equal("theme_menu", MusicPlayer.Instance.CurrentMusic);
	}

	[Fact]
	public void PlayChoosesALevelAndGoesThroughLoadingToTheRun()
	{
		Run.From("MainMenu");
		StandIn.Frames(5);
		Run.Click("MainMenuPlayButton");
		StandIn.Run(2f);
		Assert.Equal("LevelSelectScene", Application.loadedLevelName);
		Run.Click("Level1");
		Assert.Equal("第 1 关", GameObject.Find("LevelInfoTitle").GetComponent<exSpriteFont>().text);
		StandIn.Run(1f); // the card slides in
		// Play asks the server for the rivals first (up to five seconds), then loads.
		Run.Click("LevelPlayButton");
		Run.UntilLoading();
		StandIn.Run(3f);
		Assert.Equal("DefaultScene", Application.loadedLevelName);
		Assert.Equal("Survival", PlayerPrefs.GetString("MissionName"));
		Assert.True(LoadingHints.Instance.Showed);
	}

	// With the servers gone, a device that has played before is told so at the start; the warning closes, and the level card
	// offers the practice run in Play's stead, which plays.
	[Fact]
	public void OfflineTheWarningClosesAndTheLevelCardOffersAPracticeRun()
	{
		Run.Fresh();
		PlayerPrefsWrapper.SetString("HavePlayed", "UnityGames");
		HeadlessPlayer.GameServers.Stop();
		HeadlessPlayer.Start("MainMenu");
		// The game's info and the token login both fail, each showing the warning.
		Run.Until(() => { lock (StandIn.LogLines) return StandIn.LogLines.FindAll(l => l.Contains("Connection refused")).Count == 2; });
		Assert.Contains("NoConnectTitle: 您当前无网络连接，是否尝试连接？", HeadlessPlayer.Command("screen"));
		Run.Click("NoConnectClose");
		Assert.DoesNotContain("NoConnectTitle", HeadlessPlayer.Command("screen"));
		Run.Click("MainMenuPlayButton");
		StandIn.Run(2f);
		Run.Click("Level1");
		StandIn.Run(1f); // the card slides in
		Assert.False(GameObject.Find("LevelPlayButton").GetComponent<LevelPlayButton>().enabled);
		Run.Click("LevelPracticeButton");
		StandIn.Run(3f);
		Run.TapLoading();
		Assert.True(LevelControl.isParctice);
		Assert.True(MainThread.GetInstance().IsLevelPlaying);
	}

	// The open info panel takes every tap on the screen: one on its support line opens the page, one beside its text closes
	// it, and the menu's Help answers again.
	[Fact]
	public void InfoOpensTheSupportPageATapBesideClosesItAndHelpShowsItsText()
	{
		Run.From("MainMenu");
		StandIn.Frames(5);
		Run.Click("MainMenuFacebookButton");
		Assert.True(Run.Logged("OpenURL: https://m.facebook.com/"));
		Run.Click("MainMenuInfoButton");
		StandIn.Run(1f); // the panel slides in
		Run.Click("InfoSupport");
		Assert.True(Run.Logged("OpenURL: http://publisher.example/en/support"));
		Assert.Contains("InfoVersion: 版本 " + MenuScreenManager.VERSION, HeadlessPlayer.Command("screen"));
		Assert.True(Info.Instance.Showed);
		HeadlessPlayer.Command("tap 100 240");
		Assert.False(Info.Instance.Showed);
		HeadlessPlayer.Command("wait 1");
		Run.Click("MainMenuHelpButton");
		Assert.Equal("游戏帮助", EtceteraAndroid.StandInOpenAlert?[0]);
	}

	[Fact]
	public void LevelsUnlockByPlayingLevelAndShowTheirStars()
	{
		Run.From("MainMenu");
		PlayerPrefs.SetInt("playinglevel", 2);
		PlayerPrefs.SetInt("levelstars3", 2);
		HeadlessPlayer.Command("scene LevelSelectScene");
		exSpriteFont title = GameObject.Find("LevelInfoTitle").GetComponent<exSpriteFont>();
		Run.Click("Level4");
		Assert.True(string.IsNullOrEmpty(title.text));
		Run.Click("Level3");
		Assert.Equal("第 3 关", title.text);
		Assert.True(Sprite("LevelInfoStar1").enabled);
		Assert.False(Sprite("LevelInfoStar2").enabled);
		Assert.Equal("star_yin", Sprite("LevelInfoStar0").atlas.elements[Sprite("LevelInfoStar0").index].name);
		Assert.Equal("statue_yin", Sprite("Level3").atlas.elements[Sprite("Level3").index].name);
		// While the card shows, the pixel plate (high priority) takes a tap on a statue below it.
		Run.Click("Level1");
		Assert.Equal("第 3 关", title.text);
		// Close slides the card off the screen; Back goes to the menu.
		StandIn.Run(1f);
		Run.Click("LevelCloseButton");
		StandIn.Run(1f);
		Assert.DoesNotContain("LevelInfoTitle", HeadlessPlayer.Command("screen"));
		// The coin plate's button opens the market over the statues, and its back button closes it.
		Run.Click("InGameMarketButton");
		StandIn.Run(3f);
		Assert.True(MarketVisualModel.Instance.Showed);
		Run.Click("Back node0");
		StandIn.Run(3f);
		Assert.False(MarketVisualModel.Instance.Showed);
		Run.Click("LevelBackBtn");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	// The pause button is offered once the run's start is over; a lesson that stops the run goes at a tap.
	static void WaitForPauseButton()
	{
		BoxButtonListener listener = BoxButtonListener.GetInstance();
		for (int i = 0; i < 40 && !(listener.enabled && Time.timeScale > 0f && !(GameInfo.GetInstance().Player is SolrizoStart) && listener.ContaintsButton(InGamePauseButton.GetInstance())); i++)
		{
			if (GameTutorial.Instance != null && GameTutorial.Instance.enabled)
				HeadlessPlayer.Tap(new Vector3(100f, 400f, 0f));
			StandIn.Run(0.5f);
		}
	}

	[Fact]
	public void PauseStopsTheRunAndResumesRetriesOrQuits()
	{
		Run.Survival();
		Assert.Equal("T_Jump", PlayerPrefs.GetString("LastTutor")); // the loading screen's lesson, chosen by TutorialChooser
		WaitForPauseButton();
		Run.Click("InGamePauseButton");
		Assert.True(InGamePauseMenu.GetInstance().Paused);
		Assert.Equal(0f, Time.timeScale);
		float run = GameInfo.GetInstance().GetRun();
		StandIn.Run(1f);
		Assert.Equal(run, GameInfo.GetInstance().GetRun());
		Assert.Equal("暂停", GameObject.Find("InGameTooltipText").GetComponent<exSpriteFont>().text);
		Run.Click("InGameResume");
		Assert.False(InGamePauseMenu.GetInstance().Paused);
		Assert.Equal(1f, Time.timeScale);
		Run.Click("InGamePauseButton");
		StandIn.Run(1f); // the menu's buttons slide in
		Run.Click("InGameRetry");
		Assert.Equal(1f, Time.timeScale);
		Assert.True(GameInfo.GetInstance().GetRun() < run);
		StandIn.Run(1f);
		WaitForPauseButton();
		Run.Click("InGamePauseButton");
		StandIn.Run(1f);
		Run.Click("InGameQuit");
		StandIn.Run(3f);
		Assert.Equal("LevelSelectScene", Application.loadedLevelName);
	}

	static void ToResultScreen()
	{
		Run.Survival();
		MainThread.GetInstance().EndLevel();
		StandIn.Run(1f);
		Assert.True(GameOverMenu.Showed);
	}

	// The missions show first; the side button switches to the leaderboard with its WeiXin share. With eight more players on
	// the server (the run's new best asks for the ranking again) its rows list the first seven, the player first.
	[Fact]
	public void RunEndShowsTheResultScreenWhoseButtonsShareAndReplay()
	{
		Run.Survival();
		for (int i = 0; i < 8; i++)
			Run.Account();
		HeadlessPlayer.Command("wait 3"); // the hero runs: a new best
		MainThread.GetInstance().EndLevel();
		StandIn.Run(1f);
		Assert.Equal("任务", GameObject.Find("RSTooltipHeadText").GetComponent<exSpriteFont>().text);
		Assert.Equal("爬起来再跑!", GameObject.Find("RSTooltipText").GetComponent<exSpriteFont>().text);
		Run.Click("RSShareButton");
		StandIn.Frames(2);
		Assert.Single(System.IO.Directory.GetFiles(Application.persistentDataPath, "SHSS*.png"));
		// The side button switches to the leaderboard once the missions have slid in.
		Run.Until(() => BoxButtonListener.GetInstance().ContaintsButton(RSSideButton.Instance));
		Run.Click("RSSideButton");
		Run.Until(() => LeaderboardManager.Instance.Showed);
		StandIn.Run(1f); // it slides in
		Assert.Contains("RecordWorld7Rank: 7", HeadlessPlayer.Command("screen"));
		// The player's own row holds the run's new best: the ranking was asked after the run's upload.
		Assert.Contains("RecordWorld1Score: " + PlayerPrefs.GetInt("0/0") + "\n", HeadlessPlayer.Command("screen"));
		Run.Click("MKWeixinButton");
		Assert.True(Run.Logged("[Android] ShareWeiChat(体验最恶搞跑酷！《天天跳羊羊》\n我的成绩是" + PlayerPrefs.GetInt("0/0") + "！来挑战我吧！"));
		Run.Click("RSReplayButton");
		Assert.False(Sprite("RSReplayButton").enabled);
		Assert.False(Sprite("RSShareButton").enabled);
	}

	// Quit asks first: Cancel stays on the result screen, OK goes back to the level screen.
	[Fact]
	public void QuitAtTheResultScreenAsksFirstAndGoesBackToTheLevels()
	{
		ToResultScreen();
		Run.Click("RSQuitButton");
		StandIn.Frames(30); // the popup grows in
		Assert.Contains("PopupNoText: 取消", HeadlessPlayer.Command("screen"));
		Run.Click("PopupNo");
		StandIn.Run(1f);
		Assert.DoesNotContain("PopupNoText", HeadlessPlayer.Command("screen"));
		Assert.Equal("DefaultScene", Application.loadedLevelName);
		Run.Click("RSQuitButton");
		StandIn.Frames(30);
		Run.Click("PopupOK");
		StandIn.Run(3f);
		Assert.Equal("LevelSelectScene", Application.loadedLevelName);
	}
}

