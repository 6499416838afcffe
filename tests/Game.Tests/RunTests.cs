// The run's jobs: the survival run (its obstacles, bonuses, sheep and death), the revive for coins, the objectives and
// the rivals in the run.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests
{
	// Runs into the barriers until the hero falls: the first hit takes the cloak, the second the first run's free
	// life, the third kills; a jump after each hit clears the barrier the hero stands at.
	static void RunToDeath()
	{
		HeadlessPlayer.Command("wait " + (14f - Time.time));
		HeadlessPlayer.Command("tap 200 400");
		HeadlessPlayer.Command("wait 8");
		HeadlessPlayer.Command("tap 200 400");
		HeadlessPlayer.Command("wait 6");
		Assert.IsType<PlayerFall>(GameInfo.GetInstance().Player);
		// The run's coins fly to the coin plate, then the revive offer counts down.
		Run.Until(() => Shows("CountDown: "));
	}

	static bool Shows(string text)
	{
		return HeadlessPlayer.Command("screen").Contains(text);
	}

	// A frame of a player who runs up to the nearest runner ahead and jumps just as he reaches it, so that he comes onto it from
	// above; with none near, as Run.Step.
	static void StepOntoRunner()
	{
		PlayObject hero = GameInfo.GetInstance().Player;
		Runner runner = Object.FindObjectsOfType<Runner>().Where(r => !r.IsDead() && !r.GiantRunner && r.transform.position.x > hero.transform.position.x + 1f).OrderBy(r => r.transform.position.x).FirstOrDefault();
		float gap = runner != null ? runner.transform.position.x - hero.transform.position.x - 1f : 100f;
		if (gap > 10f || !(hero is Player))
			Run.Step();
		else if (hero.rigidbody.velocity.y == 0f && gap < (hero.rigidbody.velocity.x - runner.rigidbody.velocity.x) * 0.07f)
			HeadlessPlayer.Command("tap 200 400");
		else
			StandIn.Frame();
	}

	[Fact]
	public void SurvivalRunsCollectsCoinsLosesTheCloakThenDiesAndSavesTheBestDistance()
	{
		Run.Survival();
		// The hero takes the track's two coins, then runs into its first barrier: the cloak takes the hit.
		Run.Until(() => PlayerCloakLife.CloakLost);
		Assert.True(MainThread.GetInstance().IsLevelPlaying);
		Assert.IsType<Player>(GameInfo.GetInstance().Player);
		Assert.True(GameInfo.GetInstance().GetRun() > 30f, "run " + GameInfo.GetInstance().GetRun() + " at " + Time.time);
		Assert.True(Shows("失去披风"));
		Assert.Equal(2, GameInfo.GetInstance().GetCoin());

		RunToDeath();
		HeadlessPlayer.Command("wait 11");
		Assert.False(MainThread.GetInstance().IsLevelPlaying);
		Assert.True(GameOverMenu.Showed);
		int run = (int)GameInfo.GetInstance().GetRun();
		Assert.True(run > 60, "run " + run);
		Assert.Equal(run, LevelLoader.Instance.GetLevelProgress(Constants.LevelPack.SURVIVAL, 0));
		Assert.Equal(run, PlayerPrefs.GetInt("0/0"));
		Run.Until(() => Run.ServerPlayer().BestScore == run);
	}

	// With the servers gone the run's result cannot be sent; playing on without it puts back the best distance from before
	// the run.
	[Fact]
	public void AnUnsentRunPlayedOnWithoutKeepsTheBestDistanceFromBefore()
	{
		Run.Survival(0, () => PlayerPrefsWrapper.SetInt("0/0", 1000));
		RunToDeath();
		HeadlessPlayer.GameServers.Stop();
		Run.Until(() => Shows("NoConnectLoseMeter: "));
		Run.Click("NoConnectPlayOn");
		Assert.Equal(1000, PlayerPrefs.GetInt("0/0"));
	}

	// A touch held from the glide down onto the ground: the jump before it counts, the frames held on the ground start no
	// jump and count none.
	[Fact]
	public void AHoldThatGlidesTheHeroDownCountsNoJumpOnTheGround()
	{
		Run.Survival();
		Run.Until(() => GameInfo.GetInstance().Player is Player && GameInfo.GetInstance().Player.rigidbody.velocity.y == 0f);
		PlayObject hero = GameInfo.GetInstance().Player;
		float ground = hero.transform.position.y;
		int jumps = GameInfo.GetInstance().JumpCount;
		HeadlessPlayer.Command("tap 200 400");
		Run.Until(() => hero.rigidbody.velocity.y < 0f && hero.transform.position.y - ground < 3f);
		HeadlessPlayer.Command("drag " + hero.name + " 0 0");
		Run.Until(() => hero.transform.position.y - ground < 0.75f);
		HeadlessPlayer.Command("drag " + hero.name + " 0 0");
		Assert.Equal(0f, hero.rigidbody.velocity.y);
		Assert.Equal(jumps + 1, GameInfo.GetInstance().JumpCount);
	}

	[Fact]
	public void SaveMeForCoinsPaysTheReviveCostAndTheHeroRunsOn()
	{
		Run.Survival(5000);
		RunToDeath();
		int before = GameInfo.TotalCoin;
		int cost = PlayerRevival.Instance.GetResurrectCost();
		string clicked = HeadlessPlayer.Command("click SaveMeButton");
		HeadlessPlayer.Command("wait 4");
		Assert.True(before - cost == GameInfo.TotalCoin, clicked + " listener " + BoxButtonListener.GetInstance().enabled + " market " + MarketVisualModel.Instance.Showed + " ts " + Time.timeScale + " player " + GameInfo.GetInstance().Player);
		Assert.IsType<Player>(GameInfo.GetInstance().Player);
		Assert.True(MainThread.GetInstance().IsLevelPlaying);
		Assert.Equal(1, PlayerRevival.Instance.ResurrectCount);
	}

	[Fact]
	public void ObjectivesFillThreeSlotsCountInTheRunPayAtGameOverAndCanBeBoughtOut()
	{
		Run.Survival(5000);
		HeadlessPlayer.Command("wait 3");
		Objective[] slots = ObjectiveController.Instance.Slots;
		Assert.Equal(3, slots.Length);
		Assert.All(slots, s => Assert.False(s.Comleated));

		// The first slot completes through its own group's progress.
		Objective first = slots[0];
		ObjectiveController.Instance.ChangeProgressByGroup(first.GroupID, first.ProgressMaxValue);
		Assert.True(first.Comleated);

		// The second is bought out for its ransom from the pause menu's scroll: its price, "are you sure?", then bought,
		// and the slot takes a new mission.
		Objective second = slots[1];
		int coins = GameInfo.TotalCoin;
		HeadlessPlayer.Command("click InGamePauseButton");
		HeadlessPlayer.Command("wait 1");
		for (int tap = 0; tap < 3; tap++)
			Assert.Null(HeadlessPlayer.Command("click InGameScroll1Cancel"));
		Assert.Equal("谢谢!", GameObject.Find("InGameScroll1Text").GetComponent<exSpriteFont>().text);
		// The button went with the buy-out: a further tap in this pause leaves the thanks.
		HeadlessPlayer.Command("click InGameScroll1Cancel");
		Assert.Equal("谢谢!", GameObject.Find("InGameScroll1Text").GetComponent<exSpriteFont>().text);
		Assert.True(second.Comleated);
		Assert.NotSame(second, ObjectiveController.Instance.Slots[1]);
		Assert.Equal(coins - second.Ransom, GameInfo.TotalCoin);
		HeadlessPlayer.Command("click InGameResume");

		// The first one's award is paid when the game over shows.
		coins = GameInfo.TotalCoin;
		RunToDeath();
		HeadlessPlayer.Command("wait 14");
		Assert.True(GameOverMenu.Showed);
		Assert.True(GameInfo.TotalCoin >= coins + first.Award);
		// The run's upload counts the buy-out as spent: the server's total is the game's.
		Run.Until(() => Run.ServerPlayer().Coins == GameInfo.TotalCoin);
	}

	// Rivals come from the server.
	[Fact]
	public void RivalsAheadFromTheServerShowTheNextOneAndRunAsGhosts()
	{
		string[] names = { "Rival", "Leader", "Ghost" };
		int[] scores = { 400, 900, 190 };
		Run.Survival(0, () =>
		{
			for (int i = 0; i < names.Length; i++)
			{
				Servers.GameServers.Player rival = Run.Account();
				rival.Username = names[i];
				rival.BestScore = scores[i];
			}
			// The mission this player was given last time: stomp runners in one run.
			PlayerPrefsWrapper.SetString("Slot_0", "1_1");
		});
		Assert.Equal(3, HighscoresStorage.Count);
		HeadlessPlayer.Command("wait 5");
		Assert.True(Avatar.Instance.Showed);
		Assert.Equal(400, Avatar.Instance.CurrentScore);
		Assert.True(Shows("AvatarName: Rival"));
		Assert.True(Shows("AvatarScore: 400 m"));
		// The record 190 m ahead runs as a named ghost runner ahead of the hero.
		Runner ghost = Object.FindObjectsOfType(typeof(Runner)).Cast<Runner>().Single(r => r.AnotherPlayer);
		Assert.Equal("Ghost", ghost.Avatar.GetComponent<exSpriteFont>().text);
		Assert.True(ghost.transform.position.x > GameInfo.GetInstance().Player.transform.position.x);
		// The hero comes up to the ghost and lands on it: it falls, drops a bonus and counts for the mission.
		while (!ghost.IsDead())
		{
			Assert.True(Time.time < 120f, "the ghost still runs at " + GameInfo.GetInstance().GetRun() + " m");
			StepOntoRunner();
		}
		Assert.False(Run.Logged("at DropBonus."));
		Assert.Equal(1f, ObjectiveController.Instance.Slots[0].Progress);
		// The avatar, gone as the hero nears the record it announced, hands it back: that rival runs ahead as a ghost too.
		Run.RunOn(() => Object.FindObjectsOfType<Runner>().Any(r => r.AnotherPlayer && r.Avatar != null && r.Avatar.GetComponent<exSpriteFont>().text == "Rival"));
		// At the run's end the result screen shows the rivals' pictures around this player's place.
		MainThread.GetInstance().EndLevel();
		HeadlessPlayer.Command("wait 3");
		Texture[] pictures = HighscoresStorage.FriendsScores.Select(h => (Texture)h.Avatar).ToArray();
		RSAvatar[] avatars = Object.FindObjectsOfType<RSAvatar>();
		Assert.Equal(3, avatars.Length);
		Assert.All(avatars, a => Assert.True(a.renderer.enabled && pictures.Contains(a.renderer.sharedMaterial.mainTexture)));
	}

	// The result screen's replay starts the next run, where the best distance's statue stands; passing it is a new record.
	[Fact]
	public void TheNextRunMeetsTheStatueAtTheBestDistanceAndPassingItIsANewRecord()
	{
		Run.Survival(5000);
		RunToDeath();
		Run.Until(() => GameOverMenu.Showed);
		HeadlessPlayer.Command("wait 3");
		int best = LevelLoader.Instance.GetLevelProgress(Constants.LevelPack.SURVIVAL, 0);
		Assert.Null(HeadlessPlayer.Command("click RSReplayButton"));
		// The start's tutorial card goes with a tap.
		HeadlessPlayer.Command("wait 1");
		HeadlessPlayer.Command("tap 200 400");
		Run.Until(() => GameInfo.GetInstance().Player is Player);
		Assert.True(GameInfo.GetInstance().GetRun() < 5f);
		Run.RunOn(() => Object.FindObjectOfType<Statue>() != null);
		Assert.Equal(best, Object.FindObjectOfType<Statue>().transform.position.x - GameInfo.GetInstance().Player.transform.position.x + GameInfo.GetInstance().GetRun(), 0);
		Run.RunOn(() => GameInfo.GetInstance().GetRun() > best + 1);
		Assert.True(Shows("新纪录!"));
		Assert.False(Run.Logged("STATUE ERROR"));
		// From 800 m on the track also puts runners, weightlifters, bull-men, rope holders, happy sheep and bonuses in the hero's
		// way; the hero, on foot or on a sheep, who runs into a happy sheep rides it as the happy rider.
		HashSet<System.Type> met = new HashSet<System.Type>();
		System.Type[] kinds = { typeof(Runner), typeof(PowerLifter), typeof(BullMan), typeof(Ropers), typeof(SheepHappy), typeof(PlayerHappySheepRider), typeof(BonusMagnet), typeof(BonusShield), typeof(BonusTime), typeof(MegaCoin) };
		Run.RunOn(() => { met.UnionWith(kinds.Where(k => Object.FindObjectsOfType(k).Length > 0)); return met.Count == kinds.Length; }, 600f);
		Assert.False(Run.Logged("Exception"));
	}

	[Fact]
	public void DeathIsAbsorbedByExtraLivesThenTheCloakThenTheBonusLife()
	{
		Run.Survival();
		HeadlessPlayer.Command("wait 3");
		Player player = (Player)GameInfo.GetInstance().Player;
		GameInfo.GetInstance().AdditionalLifes = 1;
		FM2_BonusLife.AdditionalLifes = 1;

		player.SetInvulnerableTime(-1f);
		player.Die();
		Assert.Equal(0, GameInfo.GetInstance().AdditionalLifes);
		Assert.False(PlayerCloakLife.CloakLost);

		player.SetInvulnerableTime(-1f);
		player.Die();
		Assert.True(PlayerCloakLife.CloakLost);

		player.SetInvulnerableTime(-1f);
		player.Die();
		Assert.Equal(0, FM2_BonusLife.AdditionalLifes);
		Assert.Same(player, GameInfo.GetInstance().Player);

		// While invulnerable (the shield of a fresh hit) a hit takes nothing.
		player.Die();
		Assert.Same(player, GameInfo.GetInstance().Player);

		player.SetInvulnerableTime(-1f);
		player.Die();
		Assert.IsType<PlayerFall>(GameInfo.GetInstance().Player);
	}

	// Past 300 m the track puts sheep in the hero's way: he jumps onto one and rides it until a barrier met without the
	// mount's shield throws him off and leaves the dead sheep behind. (The track is random, from the clock: a run where no
	// sheep is met while the cloak lasts, where Hermes takes the rider into a battle, or where the ride ends at another
	// obstacle, is run again.)
	[Fact]
	public void HeroJumpsOntoASheepOnTheTrackRidesItAndLosesItAtABarrier()
	{
		for (int attempt = 1; ; attempt++)
		{
			Assert.True(attempt <= 3, "no ride ended at a barrier in three runs");
			Run.Survival(5000);
			while (!(GameInfo.GetInstance().Player is PlayerSheepRider) && Time.time < 120f)
				Run.Step(false);
			if (!(GameInfo.GetInstance().Player is PlayerSheepRider))
				continue;
			Assert.Equal(1, GameInfo.GetInstance().GetRideSheep());
			Assert.True(GameInfo.GetInstance().GetRun() > 300f);
			// The rider runs into the barriers: one met while the fresh mount's shield lasts stops him unhurt (a tap jumps it),
			// one met without it throws him off.
			int hits = GameInfo.GetInstance().BarrierCollision;
			while (GameInfo.GetInstance().Player is PlayerSheepRider rider)
			{
				Assert.True(Time.time < 200f, "timed out at " + Time.time);
				if (rider.rigidbody.velocity.x == 0f)
					HeadlessPlayer.Command("tap 200 400");
				else
					StandIn.Frame();
			}
			if (!(GameInfo.GetInstance().Player is Player) || GameInfo.GetInstance().BarrierCollision == hits)
				continue;
			Assert.True(MainThread.GetInstance().IsLevelPlaying);
			Assert.True(GameInfo.GetInstance().SheepMeters > 10f, "ridden " + GameInfo.GetInstance().SheepMeters);
			Assert.NotEmpty(Object.FindObjectsOfType(typeof(SheepCorpse)));
			return;
		}
	}
}
