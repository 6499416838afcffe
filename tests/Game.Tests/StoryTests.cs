using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class StoryTests
{
	[Fact]
	public void SantaFliesInFightsAndFallsDroppingPresents()
	{
		Run.From("LoadingScene");
		StandIn.Reset();
		Santa santa = Scenes.SantaEvent(null);
		StandIn.Frame();
		santa.StartFly();
		exSprite[] presents = Enumerable.Range(0, 4).Select(i => GameObject.Find("Present" + i).GetComponent<exSprite>()).ToArray();
		StandIn.Run(15.2f);
		Assert.True(Vector3.Distance(new Vector3(0f, 8f, 5f), santa.transform.position) < 0.05f);
		Assert.False(presents[0].enabled);
		StandIn.Run(3f + 2.5f);
		Assert.Equal("Pizda_sante_santa_pizda", santa.GetComponentInChildren<exSprite>().atlas.elements[santa.GetComponentInChildren<exSprite>().index].name);
		Assert.True(presents[0].enabled && presents[1].enabled && !presents[2].enabled);
		StandIn.Run(3f);
		Assert.DoesNotContain(presents, p => p.enabled);
		Assert.False(santa.GetComponentInChildren<exSprite>().enabled);
	}

	// The run's singletons the battle calls (camera, main thread, background, bonus, level, coin counter, objectives, pool), joined to the stand-in.
	static void HermesBattleWorld()
	{
		Run.From("LoadingScene");
		StandIn.Reset();
		Scenes.HermesBattlePrefabs();
		GameObject cam = Scenes.Obj("Main Camera", null, new Camera { orthographic = true, orthographicSize = 7f });
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0f, 0f, -10f);
		Scenes.Obj("LevelControl", null, new LevelControl { enabled = false });
		StandIn.Add(cam, Scenes.Fields(new CameraControllerNew { enabled = false }, "cam", cam.GetComponent<Camera>()));
		Scenes.Obj("MainThread", null, new MainThread { enabled = false }, new ComboManager { enabled = false });
		BackgroundType[] types = { BackgroundType.STADION, BackgroundType.FROZEN, BackgroundType.INFERNO };
		BgBase[] bgs = types.Select(t => Scenes.Obj("Bg" + t, null, Scenes.Fields(new MaterialColorController(), "matArray", new Material[0]), new BgBase { bgType = t }).GetComponent<BgBase>()).ToArray();
		Scenes.Obj("BackgroundController", null, Scenes.Fields(new BackgroundController(), "backgroundArray", bgs));
		Scenes.Obj("Shield", null, new BonusShield());
		Scenes.Obj("LevelController", null, new LevelController());
		GameObject coinIcon = Scenes.Obj("CoinIcon", null, new exSprite(), new CoinIco());
		Scenes.Obj("InfoPanel", null, Scenes.Fields(new InfoPanel(), "distanceM", new exSprite(), "coinSprite", coinIcon.GetComponent<exSprite>(), "coin", new Digit[0], "distance", new Digit[0], "distanceRoot", coinIcon.transform, "coinsRoot", coinIcon.transform, "distanceRootAnimation", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f))));
		Scenes.Obj("Objectives", null, new ObjectiveController());
		Scenes.Obj("PlayObjectStorage", null, Scenes.Fields(new PlayObjectStorage(), "m_bindArray", new[] { "_minigame/BattleGermes", "_minigame/DevilSheep" }));
		StandIn.Frame();
	}

	static void TapSheep()
	{
		DevilSheep sheep = Object.FindObjectsOfType<DevilSheep>().First();
		HeadlessPlayer.Tap(Camera.main.WorldToScreenPoint(sheep.transform.position));
	}

	[Fact]
	public void HermesBattleTapsOnTheSheepHitHermesAndPayCoinsUntilHeLoses()
	{
		HermesBattleWorld();
		PlayObjectStorage.GetInstance().CreatePlayObjectByName("_minigame/BattleGermes", new Vector3(5f, 2f, 0f), Quaternion.identity, null, false);
		Cmp_BattleGermesGame battle = Cmp_BattleGermesGame.Instance;
		Assert.Equal(Cmp_BattleGermesGame.BattleEvent.Ready, battle.curState);
		StandIn.Run(4f);
		// GameInfo outlives a test (the game's singleton), so coins are counted from here on.
		int coins = GameInfo.GetInstance().HermesCoinCount;
		int runCoins = GameInfo.GetInstance().GetCoin() - coins;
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
		Assert.Equal(runCoins + coins + 10, GameInfo.GetInstance().GetCoin());
	}

	[Fact]
	public void HermesBattleMissedSheepAttackAndThreeAttacksLoseWithoutCoins()
	{
		HermesBattleWorld();
		PlayObjectStorage.GetInstance().CreatePlayObjectByName("_minigame/BattleGermes", new Vector3(5f, 2f, 0f), Quaternion.identity, null, false);
		Cmp_BattleGermesGame battle = Cmp_BattleGermesGame.Instance;
		int coins = GameInfo.GetInstance().HermesCoinCount;
		StandIn.Run(4f + 3f * 3.1f);
		Assert.Equal(0, battle.SolrizoHealthCurrent);
		Assert.Equal(9, battle.GermesHealthCurrent);
		Assert.Equal(Cmp_BattleGermesGame.BattleEvent.Final, battle.curState);
		Assert.Equal(0, Cmp_BattleGermesGame.StatTotalWinCount);
		Assert.Equal(coins, GameInfo.GetInstance().HermesCoinCount);
	}

	// Story level 1 as the level screen offers it: its fixed scenes, its tutorial stops (a tap goes on), the finish line at 399 m.
	[Fact]
	public void StoryLevelOneStopsForItsTutorialsEndsAtTheFinishLineWithStarsAndUnlocksTheNextLevel()
	{
		Run.From("MainMenu");
		StandIn.Run(2f);
		HeadlessPlayer.Command("scene LevelSelectScene");
		Assert.Null(HeadlessPlayer.Command("click Level1"));
		Assert.Null(HeadlessPlayer.Command("click LevelPlayButton"));
		Run.UntilLoading();
		StandIn.Run(8f);
		HeadlessPlayer.Command("tap 400 240");
		HeadlessPlayer.Command("wait 3");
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
		Run.Until(() => HeadlessPlayer.GameServers.FindPlayer(PlayerPrefsWrapper.GetString("uid", "")).Stages.ContainsKey(1));
	}

	// A level-pack mission as the pack's level button opens it (60 m, ten coins on the way), run to its end.
	static void PlayMission(int level)
	{
		LevelControl.isParctice = false;
		LevelLoader.Instance.OpenLevel(Constants.LevelPack.HERMES, level);
		StandIn.Run(3f);
		Assert.Equal("7_" + level, PlayerPrefs.GetString("MissionName"));
		Run.TapToStart();
		HeadlessPlayer.Command("wait 3");
		Assert.False(MainThread.GetInstance().IsLevelPlaying);
	}

	[Fact]
	public void MissionGivesStarsByItsShareOfCoinsSavesThemAndGoesOnToTheNextLevel()
	{
		Run.From("MainMenu");
		HeadlessPlayer.Command("scene LevelSelectScene");
		PlayMission(0);
		Assert.Equal(10, GameInfo.GetInstance().GetCoin());
		Assert.Equal(3, MissionGenerator.Instance.Stars);
		Assert.Equal(3, LevelLoader.Instance.GetLevelProgress(Constants.LevelPack.HERMES, 0));
		Assert.True(LevelLoader.Instance.NextLevel());
		Assert.Equal("7_1", PlayerPrefs.GetString("MissionName"));
	}

	// Stars by the share of the mission's coins: 60 % or more two, under 60 % one (all of them three, above).
	[Fact]
	public void MissionStarsFollowTheShareOfCoinsTaken()
	{
		Run.From("MainMenu");
		HeadlessPlayer.Command("scene LevelSelectScene");
		int[] stars = new int[2];
		for (int level = 1; level <= 2; level++)
		{
			PlayMission(level);
			Assert.Equal(level == 1 ? 6 : 5, GameInfo.GetInstance().GetCoin());
			stars[level - 1] = LevelLoader.Instance.GetLevelProgress(Constants.LevelPack.HERMES, level);
		}
		Assert.Equal(new[] { 2, 1 }, stars);
	}

	// In a survival run a fall into a hole switches to the stadium, by day; 20 m on the sky turns to evening and the sun sets, 15 m later night falls.
	[Fact]
	public void HoleSwitchesTheRunToTheStadiumByDayAndEveningThenNightFollowByDistance()
	{
		Run.Survival();
		HeadlessPlayer.Command("wait 4");
		Assert.Equal(BackgroundType.NONE, BackgroundController.Instance.CurrentBG);
		float start = GameInfo.GetInstance().GetRun();
		Vector3 sun = SunLogic.Instance.transform.localPosition;
		((Player)GameInfo.GetInstance().Player).FallInHole();
		Assert.Equal(BackgroundType.STADION, BackgroundController.Instance.CurrentBG);
		Assert.True(GameObject.Find("BackgroundSTADION").activeInHierarchy);
		Assert.Equal(SkyState.Day, BackgroundController.Instance.CurrentNychthemeron());
		HeadlessPlayer.Command("wait 1.5");
		Assert.False(((Player)GameInfo.GetInstance().Player).IsInHole);
		while (BackgroundController.Instance.CurrentNychthemeron() == SkyState.Day && Time.time < 60f)
			StandIn.Frame();
		Assert.Equal(SkyState.Evening, BackgroundController.Instance.CurrentNychthemeron());
		Assert.Equal(SkyState.Evening, Sky.Instance.State);
		Assert.True(GameInfo.GetInstance().GetRun() >= start + 20f);
		Assert.True(SunLogic.Instance.transform.localPosition.y < sun.y);
		while (BackgroundController.Instance.CurrentNychthemeron() == SkyState.Evening && Time.time < 60f)
			StandIn.Frame();
		Assert.Equal(SkyState.Night, BackgroundController.Instance.CurrentNychthemeron());
		Assert.True(GameInfo.GetInstance().GetRun() >= start + 35f);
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

	// A survival run with Hermes called at once (the game's multiplier of his show-up distance): a tap on the teasing
	// Hermes in the corner pays a coin; he teases twice (comes in, flies off ahead), then comes to be caught: the hero
	// jumps into him and the touch starts the battle.
	[Fact]
	public void HermesTeasesTwiceThenHisTouchStartsTheBattleAndATapOnHimPaysACoin()
	{
		Run.From("MainMenu");
		Cmp_GermesControl.SetShowUpMultiplier(0f);
		HeadlessPlayer.Command("scene LevelSelectScene");
		Run.UntilRivals();
		LevelControl.isParctice = false;
		LevelLoader.Instance.OpenLevel(Constants.LevelPack.SURVIVAL, 0);
		StandIn.Run(3f);
		HermesStates states = new HermesStates();
		Cmp_GermesControl.AddListener(states);
		Run.TapToStart();
		// The coin he drops flies to the coin counter and is counted there.
		Assert.Null(HeadlessPlayer.Command("click GermesTap"));
		int paid = 0;
		while (!(GameInfo.GetInstance().Player is BattleGermes) && Time.time < 30f)
		{
			int coins = GameInfo.GetInstance().GetCoin();
			bool flying = Object.FindObjectOfType(typeof(CoinControl)) != null;
			Player hero = (Player)GameInfo.GetInstance().Player;
			// He flies over the hero's head: a jump reaches him.
			if (Cmp_GermesControl.State == GermesState.CatchFly && Germes.Instance.transform.position.x - hero.transform.position.x < 2f && hero.GetVelocityY() == 0f)
				HeadlessPlayer.Command("tap 200 400");
			else
				StandIn.Frame();
			if (flying && Object.FindObjectOfType(typeof(CoinControl)) == null)
				paid = GameInfo.GetInstance().GetCoin() - coins;
		}
		Assert.Equal(1, paid);
		// From his first tease on: flies off ahead, comes back, flies off again, comes back to be caught.
		Assert.Equal(new[] { GermesState.TeaseAway, GermesState.Hidden, GermesState.TeaseIn, GermesState.TeaseAway, GermesState.Hidden, GermesState.CatchFly }, states.States.SkipWhile(s => s != GermesState.TeaseAway));
		Assert.IsType<BattleGermes>(GameInfo.GetInstance().Player);
		Assert.Equal(Cmp_BattleGermesGame.BattleEvent.Ready, Cmp_BattleGermesGame.Instance.curState);
	}
}
