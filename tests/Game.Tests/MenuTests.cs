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
		Click("LevelPracticeButton");
		Assert.Equal("LoadingScene", Application.loadedLevelName);
		StandIn.Run(3f);
		Assert.Equal("DefaultScene", Application.loadedLevelName);
		Assert.Equal("Survival", PlayerPrefs.GetString("MissionName"));
		Assert.True(LoadingHints.Instance.Showed);
	}

	[Fact]
	public void InfoHelpExitAndMoreGamesDoWhatTheySay()
	{
		Run.From("MainMenu");
		StandIn.Frames(5);
		Click("MainMenuInfoButton");
		Assert.True(Info.Instance.Showed);
		Click("InfoSupport");
		Assert.True(Run.Logged("OpenURL: http://publisher.example/en/support"));
		Click("MainMenuHelpButton");
		Assert.Equal("游戏帮助", EtceteraAndroid.StandInOpenAlert[0]);
		Click("MainMenuExitButton");
		Click("MainMenuMoreGameButton");
		Assert.Contains("ExitWithUI()", CmBillingAndroid.Calls);
		Assert.Contains("ShowMoreGames()", CmBillingAndroid.Calls);
	}

	[Fact]
	public void LevelsUnlockByPlayingLevelAndShowTheirStars()
	{
		Run.From("LevelSelectScene");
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
	}
}
