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
		int coins = 0;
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
		Assert.Equal(coins + 10, GameInfo.GetInstance().GetCoin());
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
}
