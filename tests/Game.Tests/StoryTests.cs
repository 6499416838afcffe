using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class StoryTests
{
	// A survival run: a tap on the teasing Hermes in the corner pays a coin (it flies to the coin counter); Hermes flies off
	// from the start, comes back after 700 m to tease twice (comes in, flies off ahead), then comes to be caught: the hero
	// jumps into him and the touch starts the battle.
	static Cmp_BattleGermesGame ToTheBattle()
	{
		Run.Survival(5000);
		HermesStates states = new HermesStates();
		Cmp_GermesControl.AddListener(states);
		int coins = GameInfo.GetInstance().GetCoin(), trackCoins = GameInfo.GetInstance().CoinCount;
		Assert.Null(HeadlessPlayer.Command("click GermesTap"));
		Run.Until(() => Object.FindObjectOfType(typeof(CoinControl)) == null);
		// One coin more than the hero took on the track meanwhile.
		Assert.Equal(coins + 1 + GameInfo.GetInstance().CoinCount - trackCoins, GameInfo.GetInstance().GetCoin());
		Run.RunOn(() => GameInfo.GetInstance().Player is BattleGermes, 240f);
		Assert.True(GameInfo.GetInstance().GetRun() > 700f);
		Assert.Equal(2, states.States.Count(s => s == GermesState.TeaseAway));
		Assert.Equal(new[] { GermesState.TeaseAway, GermesState.Hidden, GermesState.CatchFly }, states.States.Skip(states.States.Count - 3));
		Cmp_BattleGermesGame battle = Cmp_BattleGermesGame.Instance;
		Assert.Equal(Cmp_BattleGermesGame.BattleEvent.Ready, battle.curState);
		return battle;
	}

	static void TapSheep()
	{
		DevilSheep sheep = Object.FindObjectsOfType<DevilSheep>().First();
		HeadlessPlayer.Tap(Camera.main.WorldToScreenPoint(sheep.transform.position));
	}

	[Fact]
	public void HermesBattleTapsOnTheSheepHitHermesAndPayCoinsUntilHeLoses()
	{
		Cmp_BattleGermesGame battle = ToTheBattle();
		StandIn.Run(4f);
		int coins = GameInfo.GetInstance().HermesCoinCount, lives = FM2_BonusLife.AdditionalLifes;
		for (int hit = 1; hit <= 9; hit++)
		{
			StandIn.Run(1.2f);
			TapSheep();
			Assert.Equal(9 - hit, battle.GermesHealthCurrent);
			Assert.True(GameInfo.GetInstance().HermesCoinCount > coins);
			coins = GameInfo.GetInstance().HermesCoinCount;
		}
		Assert.Equal(3, battle.SolrizoHealthCurrent);
		Assert.Equal(Cmp_BattleGermesGame.BattleEvent.Final, battle.curState);
		Assert.Equal(1, Cmp_BattleGermesGame.StatTotalWinCount);
		StandIn.Run(0.5f);
		Assert.Equal(coins + 10, GameInfo.GetInstance().HermesCoinCount);
		// The beaten Hermes flies off and the hero runs on.
		Run.Until(() => GameInfo.GetInstance().Player is Player);
		Assert.Equal(GermesState.Beaten, Cmp_GermesControl.State);
		Assert.True(MainThread.GetInstance().IsLevelPlaying);
		// The won battle pays its bonus (the first one, an extra life), and Hermes keeps away for 500 m at least.
		Run.Until(() => FM2_BonusLife.AdditionalLifes == lives + 1);
		float end = GameInfo.GetInstance().GetRun();
		Run.RunOn(() => GameInfo.GetInstance().GetRun() > end + 450f, 300f);
		Assert.Equal(GermesState.Hidden, Cmp_GermesControl.State);
	}

	[Fact]
	public void HermesBattleMissedSheepAttackAndThreeAttacksLoseWithoutCoins()
	{
		Cmp_BattleGermesGame battle = ToTheBattle();
		int coins = GameInfo.GetInstance().HermesCoinCount;
		StandIn.Run(4f + 3f * 3.1f);
		Assert.Equal(0, battle.SolrizoHealthCurrent);
		Assert.Equal(9, battle.GermesHealthCurrent);
		Assert.Equal(0, Cmp_BattleGermesGame.StatTotalWinCount);
		Assert.Equal(coins, GameInfo.GetInstance().HermesCoinCount);
		// The hero runs on and Hermes flies off unbeaten.
		Run.Until(() => GameInfo.GetInstance().Player is Player);
		Assert.NotEqual(GermesState.Beaten, Cmp_GermesControl.State);
	}

	// Story level 1: its tutorial stops (a tap goes on), the finish line at 399 m.
	[Fact]
	public void StoryLevelOneStopsForItsTutorialsEndsAtTheFinishLineWithStarsAndUnlocksTheNextLevel()
	{
		Run.From("MainMenu");
		StandIn.Run(2f);
		Run.PlayLevel(1);
		int stops = 0;
		while (MainThread.GetInstance().IsLevelPlaying && Time.time < 60f)
		{
			StandIn.Frame();
			if (Time.timeScale == 0f && GameObject.Find("tutorial").transform.localPosition.y == 0f)
			{
				stops++;
				Assert.Null(HeadlessPlayer.Command("click ButtonMid")); // the lesson's tap target is on the screen
			}
			// The next level opens only when this one is won.
			Assert.True(MainThread.GetInstance().IsLevelPlaying ? PlayerPrefs.GetInt("playinglevel", -1) == -1 : PlayerPrefs.GetInt("playinglevel") == 1);
		}
		Assert.Equal(4, stops);
		Assert.True(GameInfo.GetInstance().GetRun() > 399f && GameInfo.GetInstance().GetCoin() > 20);
		Assert.True(GameOverMenu.Showed);
		Assert.Equal(3, PlayerPrefs.GetInt("levelstars1"));
		Assert.Equal(1, PlayerPrefs.GetInt("playinglevel"));
		Assert.True(Run.Logged("onEvent(LevelPassed, 过关到：1)"));
		Run.Until(() => Run.ServerPlayer().Stages.ContainsKey(1));

		// The result lists the level's three missions, each with its star won.
		HeadlessPlayer.Command("wait 3");
		string result = HeadlessPlayer.Command("screen");
		Assert.All(new[] { 1, 2, 3 }, i => Assert.Contains("LevelScroll" + (i - 1) + "Text: Level1 mission " + i, result));
		exSprite star = GameObject.Find("LevelScroll2Star").GetComponent<exSprite>();
		Assert.Equal("big_star", star.atlas.elements[star.index].name);
		// Next opens level 2: a tap starts it, then its mission card (本关任务) holds the start until resumed.
		Assert.Null(HeadlessPlayer.Command("click LevelNextButton"));
		Run.Until(() => GameTutorial.Instance.enabled);
		HeadlessPlayer.Command("tap 400 240");
		HeadlessPlayer.Command("wait 3");
		string card = HeadlessPlayer.Command("screen");
		Assert.Contains("本关任务", card);
		Assert.Contains("LevelScroll0Text: Level2 mission 1", card);
		Assert.Null(HeadlessPlayer.Command("click InGameResume"));
		Assert.Equal(1f, MusicPlayer.Instance.MusicVolume); // the card left the music as it was
		HeadlessPlayer.Command("wait 5");
		Assert.Equal(2, LevelControl.Instance.currentLevel);
		Assert.True(MainThread.GetInstance().IsLevelPlaying && Time.timeScale > 0f && GameInfo.GetInstance().GetRun() > 10f, "run " + GameInfo.GetInstance().GetRun());
	}

	// Story levels from the level screen once the ones before are cleared on the server: their lessons (a tap on the lesson's
	// button goes on), to the finish line, with the stars saved.
	[Theory]
	[InlineData(2)]
	[InlineData(3)]
	[InlineData(4)]
	[InlineData(5)]
	public void StoryLevelPlaysFromTheLevelScreenToItsFinishLineAndSavesItsStars(int level)
	{
		// Coins for a revive, should the hero fall.
		Servers.GameServers.Player player = Run.SignedIn(5000, level - 1);
		Run.PlayLevel(level);
		Run.RunOn(() =>
		{
			if (Time.timeScale == 0f && GameObject.Find("tutorial").transform.localPosition.y == 0f)
				Assert.Contains(null, new[] { "ButtonMid", "ButtonLeft", "ButtonRight" }.Select(b => HeadlessPlayer.Command("click " + b)).ToArray());
			return !MainThread.GetInstance().IsLevelPlaying;
		}, 200f);
		Assert.True(GameOverMenu.Showed);
		Assert.Equal(3, PlayerPrefs.GetInt("levelstars" + level));
		Assert.False(Run.Logged("ArgumentOutOfRangeException"));
		Run.Until(() => player.Stages.ContainsKey(level));
	}

	// Retry from the pause menu in level 1 starts the level again from its start, its lessons with it.
	[Fact]
	public void RetryFromThePauseMenuStartsTheLevelAgainWithItsLessons()
	{
		Run.From("MainMenu");
		Run.PlayLevel(1);
		HeadlessPlayer.Command("wait 2");
		Assert.True(GameInfo.GetInstance().GetRun() > 15f);
		Assert.Null(HeadlessPlayer.Command("click InGamePauseButton"));
		HeadlessPlayer.Command("wait 1");
		Assert.Equal(0f, Time.timeScale);
		Assert.Null(HeadlessPlayer.Command("click InGameRetry"));
		// The start's tutorial card goes with a tap.
		HeadlessPlayer.Command("wait 1");
		HeadlessPlayer.Command("tap 200 400");
		Run.Until(() => GameInfo.GetInstance().Player is Player);
		Assert.True(GameInfo.GetInstance().GetRun() < 2f);
		HeadlessPlayer.Command("wait 4");
		Assert.Contains("tutorialText: 注意前方障碍", HeadlessPlayer.Command("screen"));
		Assert.Null(HeadlessPlayer.Command("click ButtonMid"));
		Assert.Null(HeadlessPlayer.Command("click ButtonMid"));
		HeadlessPlayer.Command("wait 2");
		Assert.True(GameInfo.GetInstance().GetRun() > 40f);
		Assert.DoesNotContain("tutorialText", HeadlessPlayer.Command("screen"));
	}

	// The stadium by day, evening at 300 m, night 15 m later; a hole drops the run into hell.
	[Fact]
	public void SurvivalStartsInTheStadiumWhoseEveningAndNightFollowByDistanceAndAHoleDropsIntoHell()
	{
		Run.Survival(5000);
		Assert.Equal(BackgroundType.STADION, BackgroundController.Instance.CurrentBG);
		Assert.True(GameObject.Find("BackgroundSTADION").activeInHierarchy);
		Assert.Equal(SkyState.Day, BackgroundController.Instance.CurrentNychthemeron());
		Vector3 sun = SunLogic.Instance.transform.localPosition;
		// The sky turns first; the stadium's own day or night follows when the sky's colours are through.
		Run.RunOn(() => Sky.Instance.State != SkyState.Day, 200f, false);
		Assert.Equal(SkyState.Evening, Sky.Instance.State);
		float evening = GameInfo.GetInstance().GetRun();
		Assert.True(evening >= 300f, "evening at " + evening);
		Run.RunOn(() => Sky.Instance.State != SkyState.Evening, 200f, false);
		Assert.Equal(SkyState.Night, Sky.Instance.State);
		Assert.True(GameInfo.GetInstance().GetRun() >= evening + 14f);
		Run.RunOn(() => BackgroundController.Instance.CurrentNychthemeron() == SkyState.Night, 200f, false);
		Assert.True(SunLogic.Instance.transform.localPosition.y < sun.y);

		Run.RunOn(() => BackgroundController.Instance.CurrentBG != BackgroundType.STADION, 300f, false);
		Assert.Equal(BackgroundType.INFERNO, BackgroundController.Instance.CurrentBG);
		Assert.True(GameObject.Find("BackgroundINFERNO").activeInHierarchy);
	}

	// Hermes' states as his control reports them to its listeners (the distance reports left out).
	class HermesStates : IGermesListener
	{
		public List<GermesState> States = new List<GermesState>();

		public void GermesEvent(GermesState state, object data)
		{
			if (state != GermesState.Distance)
				States.Add(state);
		}
	}
}
