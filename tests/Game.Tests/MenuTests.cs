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
	}

	static void Click(string name)
	{
		Assert.Null(HeadlessPlayer.Command("click " + name));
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
		Click("MainMenuMusicButton");
		Assert.Equal(0, PlayerPrefs.GetInt("Music_On"));
		Assert.All(MusicPlayer.Instance.GetComponents<AudioSource>(), s => Assert.Equal(0f, s.volume));
		Click("MainMenuSoundButton");
		Assert.Equal(0, PlayerPrefs.GetInt("SoundsOn"));
		Assert.Equal(0f, AudioListener.volume);
		Click("MainMenuMusicButton");
		Click("MainMenuSoundButton");
		Assert.Equal(1, PlayerPrefs.GetInt("Music_On"));
		Assert.Equal(1f, AudioListener.volume);
		Assert.Equal("theme_menu", MusicPlayer.Instance.CurrentMusic);
	}

	// The screen lists drawn text only: not the account menu the game keeps faded out nor the cloud dialog it hides, but the
	// account menu once shown and the market's own text meshes.
	[Fact]
	public void ScreenListsTheTextThatIsDrawn()
	{
		Run.From("MainMenu");
		StandIn.Run(1f);
		string start = HeadlessPlayer.Command("screen");
		Assert.DoesNotContain("InfoUserId", start);
		Assert.DoesNotContain("Cloud", start);
		HeadlessPlayer.Command("click MK");
		Click("TabUserInfo");
		StandIn.Run(1f);
		Assert.Contains("InfoUserId: " + PlayerPrefsWrapper.GetString("uid", ""), HeadlessPlayer.Command("screen"));
		Click("CloseAccountMenu");
		Click("MainMenuMarketButton");
		StandIn.Run(3f);
		string market = HeadlessPlayer.Command("screen");
		Assert.Contains("Category Text: 道具", market);
		Assert.Contains("Price Text: ", market);
	}

	[Fact]
	public void PlayChoosesALevelAndGoesThroughLoadingToTheRun()
	{
		Run.From("MainMenu");
		StandIn.Frames(5);
		Click("MainMenuPlayButton");
		StandIn.Run(2f);
		Assert.Equal("LevelSelectScene", Application.loadedLevelName);
		Click("Level1");
		Assert.Equal("第 1 关", GameObject.Find("LevelInfoTitle").GetComponent<exSpriteFont>().text);
		StandIn.Run(1f); // the card slides in
		// Play asks the server for the rivals first (up to five seconds), then loads.
		Click("LevelPlayButton");
		Run.UntilLoading();
		StandIn.Run(3f);
		Assert.Equal("DefaultScene", Application.loadedLevelName);
		Assert.Equal("Survival", PlayerPrefs.GetString("MissionName"));
		Assert.True(LoadingHints.Instance.Showed);
	}

	[Fact]
	public void InfoOpensTheSupportPageAndHelpShowsItsText()
	{
		Run.From("MainMenu");
		StandIn.Frames(5);
		Click("MainMenuFacebookButton");
		Assert.True(Run.Logged("OpenURL: https://m.facebook.com/"));
		Click("MainMenuInfoButton");
		Assert.True(Info.Instance.Showed);
		StandIn.Run(1f); // the panel slides in
		Click("InfoSupport");
		Assert.True(Run.Logged("OpenURL: http://publisher.example/en/support"));
		Assert.Contains("InfoVersion: 版本 " + MenuScreenManager.VERSION, HeadlessPlayer.Command("screen"));
		Click("InfoPrivacy");
		Assert.True(Run.Logged("OpenURL: http://publisher.example/privacy_policy"));
		Click("MainMenuHelpButton");
		Assert.Contains("alert \"游戏帮助\"", HeadlessPlayer.Command("screen"));
	}

	// The open info panel takes every tap on the screen: one beside its text closes it, and the menu answers again.
	[Fact]
	public void ATapBesideTheInfoTextClosesThePanelAndHelpAnswersAgain()
	{
		Run.From("MainMenu");
		StandIn.Frames(5);
		Click("MainMenuInfoButton");
		HeadlessPlayer.Command("wait 1");
		HeadlessPlayer.Command("tap 400 240");
		Assert.True(Info.Instance.Showed);
		HeadlessPlayer.Command("tap 100 240");
		Assert.False(Info.Instance.Showed);
		HeadlessPlayer.Command("wait 1");
		Click("MainMenuHelpButton");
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
		Click("Level4");
		Assert.True(string.IsNullOrEmpty(title.text));
		Click("Level3");
		Assert.Equal("第 3 关", title.text);
		Assert.True(Sprite("LevelInfoStar1").enabled);
		Assert.False(Sprite("LevelInfoStar2").enabled);
		Assert.Equal("star_yin", Sprite("LevelInfoStar0").atlas.elements[Sprite("LevelInfoStar0").index].name);
		Assert.Equal("statue_yin", Sprite("Level3").atlas.elements[Sprite("Level3").index].name);
		// While the card shows, the pixel plate (high priority) takes a tap on a statue below it.
		Click("Level1");
		Assert.Equal("第 3 关", title.text);
		// Close slides the card off the screen; Back goes to the menu.
		StandIn.Run(1f);
		Click("LevelCloseButton");
		StandIn.Run(1f);
		Assert.DoesNotContain("LevelInfoTitle", HeadlessPlayer.Command("screen"));
		// The coin plate's button opens the market over the statues, and its back button closes it.
		Click("InGameMarketButton");
		StandIn.Run(3f);
		Assert.True(MarketVisualModel.Instance.Showed);
		Click("Back node0");
		StandIn.Run(3f);
		Assert.False(MarketVisualModel.Instance.Showed);
		Click("LevelBackBtn");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	// From the main menu to a survival run as the game goes there (survival unlocked by "playinglevel" 0).
	static void ToSurvivalRun()
	{
		Run.From("MainMenu");
		PlayerPrefs.SetInt("playinglevel", 0);
		StandIn.Frames(5);
		Run.PlaySurvival();
	}

	// The pause button is offered once the run's start (start animation, power-up offer) is over and the hero runs; a lesson that stops the run
	// goes at a tap, as a player would tap it away.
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
		ToSurvivalRun();
		Assert.Equal("T_Jump", PlayerPrefs.GetString("LastTutor")); // the loading screen's lesson, chosen by TutorialChooser
		WaitForPauseButton();
		Click("InGamePauseButton");
		Assert.True(InGamePauseMenu.GetInstance().Paused);
		Assert.Equal(0f, Time.timeScale);
		float run = GameInfo.GetInstance().GetRun();
		StandIn.Run(1f);
		Assert.Equal(run, GameInfo.GetInstance().GetRun());
		Assert.Equal("暂停", GameObject.Find("InGameTooltipText").GetComponent<exSpriteFont>().text);
		Click("InGameResume");
		Assert.False(InGamePauseMenu.GetInstance().Paused);
		Assert.Equal(1f, Time.timeScale);
		Click("InGamePauseButton");
		StandIn.Run(1f); // the menu's buttons slide in
		Click("InGameRetry");
		Assert.Equal(1f, Time.timeScale);
		Assert.True(GameInfo.GetInstance().GetRun() < run);
		StandIn.Run(1f);
		WaitForPauseButton();
		Click("InGamePauseButton");
		StandIn.Run(1f);
		Click("InGameQuit");
		StandIn.Run(3f);
		Assert.Equal("LevelSelectScene", Application.loadedLevelName);
	}

	static void ToResultScreen()
	{
		ToSurvivalRun();
		MainThread.GetInstance().EndLevel();
		StandIn.Run(1f);
		Assert.True(GameOverMenu.Showed);
	}

	// The missions show first; the side button switches to the leaderboard with its WeiXin share. With eight more players on
	// the server (the run's new best asks for the ranking again) its rows list the first seven.
	[Fact]
	public void RunEndShowsTheResultScreenWhoseButtonsShareAndReplay()
	{
		ToSurvivalRun();
		for (int i = 0; i < 8; i++)
			new System.Net.Http.HttpClient().PostAsync("http://" + ServerAddress.Host + "/index.php/user/active", new System.Net.Http.StringContent("iemi=other" + i + "&mac=", System.Text.Encoding.UTF8, "application/x-www-form-urlencoded")).Wait();
		HeadlessPlayer.Command("wait 3"); // the hero runs: a new best
		MainThread.GetInstance().EndLevel();
		StandIn.Run(1f);
		Assert.Equal("任务", GameObject.Find("RSTooltipHeadText").GetComponent<exSpriteFont>().text);
		Assert.Equal("爬起来再跑!", GameObject.Find("RSTooltipText").GetComponent<exSpriteFont>().text);
		Click("RSShareButton");
		StandIn.Frames(2);
		Assert.Single(System.IO.Directory.GetFiles(Application.persistentDataPath, "SHSS*.png"));
		// The side button switches to the leaderboard once the missions have slid in.
		Run.Until(() => BoxButtonListener.GetInstance().ContaintsButton(RSSideButton.Instance));
		Click("RSSideButton");
		Run.Until(() => LeaderboardManager.Instance.Showed);
		StandIn.Run(1f); // it slides in
		Assert.Contains("RecordWorld7Rank: 7", HeadlessPlayer.Command("screen"));
		Click("MKWeixinButton");
		Assert.True(Run.Logged("[Android] ShareWeiChat(体验最恶搞跑酷！《天天跳羊羊》\n我的成绩是" + PlayerPrefs.GetInt("0/0") + "！来挑战我吧！"));
		Click("RSReplayButton");
		Assert.False(Sprite("RSReplayButton").enabled);
		Assert.False(Sprite("RSShareButton").enabled);
	}

	// Quit asks first: Cancel stays on the result screen, OK goes back to the level screen.
	[Fact]
	public void QuitAtTheResultScreenAsksFirstAndGoesBackToTheLevels()
	{
		ToResultScreen();
		Click("RSQuitButton");
		StandIn.Frames(30); // the popup grows in
		Assert.Contains("PopupNoText: 取消", HeadlessPlayer.Command("screen"));
		Click("PopupNo");
		StandIn.Run(1f);
		Assert.DoesNotContain("PopupNoText", HeadlessPlayer.Command("screen"));
		Assert.Equal("DefaultScene", Application.loadedLevelName);
		Click("RSQuitButton");
		StandIn.Frames(30);
		Click("PopupOK");
		StandIn.Run(3f);
		Assert.Equal("LevelSelectScene", Application.loadedLevelName);
	}
}

