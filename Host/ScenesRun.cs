// The run's part of the scene table: "DefaultScene" with the level's controllers, and the prefabs the run loads (players, obstacles, survival scenes).
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
	// The pooled prefabs PlayObjectStorage binds, by their path under Resources.
	static readonly string[] RunBindArray = { "_solrizo/_solrizo/StartAnim", "_minigame/BattleGermes", "_other/Germes", "_solrizo/Player", "_solrizo/PlayerFall", "_other/Helmet", "_obstacles/Coin", "_obstacles/Barrier", "_obstacles/Hole0", "_obstacles/bonusCloak", "_minigame/SacrificeDevilSheep", "_minigame/DevilSheepBoom", "_minigame/DevilSheep", "revivalLightning", "_solrizo/StartRevival", "revivalSmoke", "_obstacles/HighScoreStatue", "_obstacles/HighScoreStatueFall", "_solrizo/PlayerBullRider", "_other/BullFalled", "_obstacles/RunnerBot", "_obstacles/Sheep", "_solrizo/PlayerSheepRider", "_other/SheepCorpse", "_other/SheepBag", "_other/SheepBagBang", "_obstacles/Sheepocabra", "_obstacles/Runner", "_obstacles/Giant", "_obstacles/PowerLifter", "_obstacles/BullMan", "_other/BullTimer", "_other/Bull", "_obstacles/Ropers5", "_other/SheepRope", "_obstacles/SheepHappy", "_solrizo/PlayerHappyRider", "_obstacles/bonusMagnet", "_obstacles/bonusShield", "_obstacles/bonusTime", "_obstacles/bonusX", "_obstacles/MegaCoin", "_effects/Combo" };

	static GameObject RunTagged(GameObject go, string tag)
	{
		go.tag = tag;
		return go;
	}

	static GameObject RunLayer(GameObject go, string layer)
	{
		go.layer = LayerMask.NameToLayer(layer);
		return go;
	}

	static void RunPrefab(string path, Func<GameObject> build)
	{
		Resources.Register(path, StandIn.Asset(build));
	}

	static T RunPooled<T>(T playObject, int buffer) where T : PlayObject
	{
		return Fields(playObject, "m_bufferSize", buffer);
	}

	// The player's visual: body model with the cloak sprites and the head (with its helmet slot) on its rotator, all blank.
	static void RunPlayerVisual(Transform player, Player owner, PlayerHeadModel head)
	{
		GameObject visual = Obj("visual", player);
		ModelSheme body = new ModelSheme();
		ModelSheme rotator = new ModelSheme();
		GameObject bodyGo = Obj("body", visual.transform, body);
		Obj("exCloak", visual.transform, new exSpriteAnimation());
		Obj("exCloakLevitation", visual.transform, new exSpriteAnimation());
		GameObject rotatorGo = Obj("headRotator", visual.transform, rotator);
		Cmp_PlayerVHead vhead = Fields(new Cmp_PlayerVHead(), "m_player", owner, "mHead", head, "cmp_HeadRotator", rotator);
		Obj("head", visual.transform, vhead);
		body.namedObjects = new[] { Obj("neck", bodyGo.transform).transform, Obj("back", bodyGo.transform).transform };
		rotator.namedObjects = new[] { Obj("headNode", rotatorGo.transform).transform };
		// The helmet slot on the head: it wears the equipped helmet.
		Obj("Head", rotator.namedObjects[0], Fields(new OutfitLinker(), "wearEquipped", true));
		StandIn.Add(visual, Fields(new Cmp_PlayerVisual(), "cmp_PlayerHead", vhead, "cmp_HeadRotator", rotator, "LevitationCurve", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f))));
	}

	static partial void RunPrefabs()
	{
		SheepPrefabs();
		// The Hermes battle the survival run pools (built with the story part).
		HermesBattlePrefabs();
		if (Resources.Load("SoundsManager") == null)
			RunPrefab("SoundsManager", () => Obj("SoundsManager", null, Fields(new SoundsManager(), "names", new string[0], "folders", new string[0], "foldersFileCount", new int[0], "folderOffset", new int[0], "foldersSounds", new AudioClip[0])));
		RunPrefab("PrefabsManager", () => Obj("PrefabsManager", null, new PrefabsManager()));
		RunPrefab("ScenesManager", () => Obj("ScenesManager", null, Fields(new ScenesManager(), "resourcesNames", Enumerable.Range(1, 9).Select(n => "_survival/scene" + n).ToArray())));
		s_RunnerHead = StandIn.Asset(() => Obj("RunnerHead", null, new exSpriteFont(), new Cmp_Follower()));
		RunPrefab("_bulletObjects/HandBulletManager", () => Obj("HandBulletManager", null, Fields(new HandBulletManager(), "handBulletModelPrefabs", new HandBulletModel[0])));
		// Hermes as the survival run keeps him: he flies off from the start dropping coins, comes back to tease at ~700 m (the
		// game's own show-up distance) and, between battles, 500 to 1000 m after the last.
		Cmp_GermesControl germesControl = null;
		StandIn.Asset(() =>
		{
			germesControl = new Cmp_GermesControl();
			// Three teases before the catch, at half the runner's speed (or the rider's) so the hero closes in, flying off faster;
			// a sheep thrown at him pushes him back about 5 m.
			Fields(germesControl, "showUpAfterBattleMin", 500f,
				"showUpAfterBattleMax", 1000f,
				"sheepFactor", 1f,
				"bullFactor", 1f,
				"sheppHitFactor", 10f,
				"coinStartDistance", 3f,
				"teaserNumber", 3,
				"speedCoefTeaser", 0.5f,
				"speedCoefCatch", 0.5f,
				"speedAway", 10f,
				"speedFlyAway", 10f,
				"teaserFlyAwayMaxDistance", 45f,
				"flyHeight", 4f);
			return Obj("GermesControl", null, germesControl, new Cmp_CoinEmitter());
		});
		RunPrefab("_other/Germes", () =>
		{
			GameObject go = Obj("Germes", null, new BoxCollider());
			GameObject visual = Obj("visual", go.transform);
			ModelSheme body = new ModelSheme();
			GameObject bodyGo = Obj("body", visual.transform, body);
			body.namedObjects = new[] { Obj("coinPoint", bodyGo.transform).transform };
			ModelSheme puk = new ModelSheme();
			Obj("puk", visual.transform, puk);
			StandIn.Add(visual, Fields(new Cmp_GermesVisual(), "m_germesBody", body, "m_puk", puk));
			// The teasing Hermes on the HUD (his tap spot, named object 1, at the screen's lower right) and the coin a tap on him pays; one set of lines, no text.
			Type linesType = typeof(Germes).GetNestedType("FunGermesTextLines", BindingFlags.NonPublic);
			Array lines = Array.CreateInstance(linesType, 1);
			lines.SetValue(Fields(Activator.CreateInstance(linesType, true), "lines", new string[0]), 0);
			ModelSheme tease = StandIn.Asset(() =>
			{
				GameObject t = Obj("GermesTease", null, new ModelSheme());
				t.layer = LayerMask.NameToLayer("UI_Components");
				Obj("fxBeat", t.transform, new ParticleSystem());
				t.GetComponent<ModelSheme>().namedObjects = new[] { Obj("GermesTeaseBody", t.transform).transform, Obj("GermesTap", t.transform).transform };
				t.transform.Find("GermesTap").localPosition = new Vector3(0.1f, -12f, 0f);
				return t;
			}).GetComponent<ModelSheme>();
			CoinControl coin = StandIn.Asset(() => Obj("GermesCoin", null, new CoinControl())).GetComponent<CoinControl>();
			StandIn.Add(go, Fields(RunPooled(new Germes(), 1), "funGermesAllText", lines, "germesTease", tease, "coinGermesPrefab", coin));
			StandIn.Add(go, Fields(new Cmp_GermesControlSet(), "germesSurvival", germesControl, "germesLevel", new Cmp_GermesControl[0]));
			StandIn.Add(go, new Cmp_CoinEmitter());
			return go;
		});
		RunPrefab("_solrizo/_solrizo/StartAnim", () =>
		{
			GameObject go = Obj("StartAnim", null);
			ModelSheme solrizo = new ModelSheme();
			ModelSheme germes = new ModelSheme();
			Obj("solrizoStart", go.transform, solrizo);
			Obj("germesStart", go.transform, germes);
			StandIn.Add(go, Fields(RunPooled(new SolrizoStart(), 1), "solrizoStart", solrizo, "germesStart", germes));
			StandIn.Add(go, new Cmp_StartSurvivalText());
			return go;
		});
		PlayerHeadModel head = null;
		StandIn.Asset(() =>
		{
			GameObject go = Obj("PlayerHead", null);
			ModelSheme eyes = new ModelSheme();
			ModelSheme face = new ModelSheme();
			Obj("eyes", go.transform, eyes);
			Obj("face", go.transform, face);
			head = StandIn.Add(go, Fields(new PlayerHeadModel(), "eyes", eyes, "face", face));
			return go;
		});
		RunPrefab("_solrizo/Player", () =>
		{
			Player player = Fields(RunPooled(new Player(), 1), "m_curveHelmet", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f)));
			GameObject go = RunTagged(Obj("Player", null, new Rigidbody(), new CapsuleCollider { height = 2f, radius = 0.5f, center = new Vector3(0f, -0.15f, 0f) }, player, new Cmp_PlayerControl(), new PlayerCollision(), new PlayerSounds(), new Cmp_RunMetersCounter()), "Player");
			RunPlayerVisual(go.transform, player, head);
			Obj("camera", go.transform, Fields(new Cmp_CameraSticker(), "offset", CameraControllerNew.OFFSET_FROM_SOLRIZO, "followSpeed", 2f, "interpolation", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f))));
			return go;
		});
		// The hero on the bull (quick start's flight): rider and bull models with the head and cloak on the rider's
		// nodes, and the meters counter (the flight ends on the run's distance); and the bull left running on the ground
		// when the ride ends.
		RunPrefab("_solrizo/PlayerBullRider", () =>
		{
			PlayerBullRider rider = RunPooled(new PlayerBullRider(), 1);
			AnimationCurve line = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
			GameObject go = RunTagged(Obj("PlayerBullRider", null, new Rigidbody(), new CapsuleCollider { height = 2f, radius = 0.5f }, rider, Fields(new Cmp_PlayerBullRiderMoveLogic(), "yCurve", line), new PlayerBullRiderCollision(), new PlayerBullRiderSounds(), new Cmp_RunMetersCounter()), "PlayerBullRider");
			GameObject visual = Obj("visual", go.transform);
			ModelSheme body = new ModelSheme { clips = new[] { new AnimationClip { name = "fly", length = 1f } } };
			GameObject bodyGo = Obj("body", visual.transform, body);
			body.namedObjects = new[] { Obj("neck", bodyGo.transform).transform, Obj("back", bodyGo.transform).transform };
			Obj("mdlBull", visual.transform, new ModelSheme { clips = new[] { new AnimationClip { name = "fly", length = 1f } } });
			Obj("exCloak", visual.transform, new exSpriteAnimation());
			ModelSheme rotator = new ModelSheme();
			GameObject rotatorGo = Obj("headRotator", visual.transform, rotator);
			rotator.namedObjects = new[] { Obj("headNode", rotatorGo.transform).transform };
			Cmp_PlayerBullRiderHead vhead = Fields(new Cmp_PlayerBullRiderHead(), "bullRider", rider, "mHead", head, "cmp_HeadRotator", rotator);
			Obj("head", visual.transform, vhead);
			StandIn.Add(visual, Fields(new Cmp_PlayerBullRiderVisual(), "m_modelBullRider", body, "m_modelHead", vhead));
			Obj("camera", go.transform, Fields(new Cmp_CameraSticker(), "offset", CameraControllerNew.OFFSET_FROM_SOLRIZO, "interpolation", line));
			return go;
		});
		RunPrefab("_other/BullFalled", () => Obj("BullFalled", null, RunPooled(new BullFalled(), 1)));
		// The runners: the track's runner, the giant (three times its size, in the same pool) and the ghost runner a friend's
		// record sends ahead of the hero, a bot runner with the fake run that takes it to the record's place; the model has the
		// head and face nodes the crazy face moves.
		foreach (string path in new[] { "_obstacles/Runner", "_obstacles/Giant", "_obstacles/RunnerBot" })
			RunPrefab(path, () =>
			{
				ModelSheme model = new ModelSheme { clips = new[] { new AnimationClip { name = "run", length = 1f }, new AnimationClip { name = "jump", length = 1f }, new AnimationClip { name = "fall", length = 1f } } };
				Cmp_RunnerVisual visual = new Cmp_RunnerVisual();
				Cmp_SplashEffect splash = new Cmp_SplashEffect();
				Runner runner = Fields(RunPooled(new Runner(), path.EndsWith("Runner") ? 3 : 1), "isBot", path.EndsWith("Bot"), "giantRunner", path.EndsWith("Giant"), "modelSheme", model, "visual", visual, "splashEffect", splash, "splitLine", 0.5f);
				GameObject go = RunTagged(Obj(path.Substring(11), null, new Rigidbody(), new CapsuleCollider { height = 2f, radius = 0.5f }, runner, new Cmp_FakeRun(), new Cmp_RunnerMoveLogic(), new RunnerCollision(), splash), "Runner");
				GameObject visualGo = Obj("visual", go.transform, visual);
				GameObject modelGo = Obj("runner", visualGo.transform, model);
				Transform head = Obj("head", modelGo.transform).transform;
				model.namedObjects = new[] { head, Obj("body", modelGo.transform).transform, Obj("face", head).transform };
				Obj("headPoint", go.transform, new SphereCollider { isTrigger = true, radius = 0.1f });
				return go;
			});
		// The fall after death: its clip's events (first phase end, hitting the ground, second phase end) drive the
		// revive window.
		RunPrefab("_solrizo/PlayerFall", () =>
		{
			AnimationCurve zero = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 0f));
			AnimationCurve fall = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
			GameObject go = Obj("PlayerFall", null, new Rigidbody { isKinematic = true, useGravity = false }, new BoxCollider { size = new Vector3(1f, 2f, 1f) }, RunPooled(new PlayerFall(), 1), new Cmp_PlayerFallCollision());
			Animation clip = new Animation();
			clip.AddClip(new AnimationClip { name = "fallStart", length = 2f }, "fallStart");
			Obj("boomFall", go.transform, clip);
			GameObject boom = Obj("boom", go.transform);
			ModelSheme model = new ModelSheme
			{
				clips = new[] { new AnimationClip { name = "fallStart", length = 2f }, new AnimationClip { name = "ups", length = 0.5f } },
				eventTimes = new[] { RunEvent("fallStart", "phaseOneEnd", 0.5f), RunEvent("fallStart", "hitGround", 1f), RunEvent("fallStart", "phaseTwoEnd", 2f) },
			};
			Obj("model", boom.transform, model);
			Obj("camera", go.transform, Fields(new Cmp_PlayerFallCameraSticker(), "m_curveX", zero, "m_curveY", zero));
			Cmp_PlayerFallAnimationPlayer player = new Cmp_PlayerFallAnimationPlayer();
			foreach (string curve in new[] { "m_curveStabilization", "m_curveVelocity", "m_curveDrag", "m_curveScaleX", "m_curveScaleY" })
				Fields(player, curve, fall);
			StandIn.Add(go, player);
			return go;
		});
		// The devil sheep that comes for the fallen hero while Save Me is offered, its burst when the hero is
		// saved, and the revival: lightning, smoke and the hero jumping back up.
		RunPrefab("_minigame/SacrificeDevilSheep", () =>
		{
			GameObject go = Obj("SacrificeDevilSheep", null);
			ModelSheme anim = new ModelSheme { clips = new[] { new AnimationClip { name = "idle", length = 1f }, new AnimationClip { name = "hit", length = 1f }, new AnimationClip { name = "aimIdle", length = 1f } } };
			GameObject model = Obj("devilSheep", go.transform, anim);
			anim.namedObjects = new[] { Obj("arrow", model.transform).transform };
			StandIn.Add(go, Fields(RunPooled(new SacrificeDevilSheepAnim(), 1), "devilSheepAnim", anim));
			return go;
		});
		RunPrefab("_minigame/DevilSheepBoom", () => Obj("DevilSheepBoom", null, RunPooled(new DevilSheepBoom(), 1)));
		RunPrefab("revivalLightning", () =>
		{
			GameObject go = Obj("revivalLightning", null);
			Transform bolt = Obj("lightning", go.transform, new MeshFilter(), new MeshRenderer()).transform;
			StandIn.Add(go, Fields(RunPooled(new RevivalLightningAnim(), 1), "lightingTransform", bolt));
			return go;
		});
		RunPrefab("_solrizo/StartRevival", () =>
		{
			GameObject go = Obj("StartRevival", null);
			ModelSheme anim = new ModelSheme { clips = new[] { new AnimationClip { name = "jump", length = 1f } } };
			Obj("solrizoRevival", go.transform, anim);
			StandIn.Add(go, Fields(RunPooled(new PlayerRevivalAnimation(), 1), "solrizoRevivalAnim", anim));
			return go;
		});
		RunPrefab("revivalSmoke", () =>
		{
			GameObject go = Obj("revivalSmoke", null);
			ModelSheme anim = new ModelSheme();
			Obj("smoke", go.transform, anim);
			StandIn.Add(go, Fields(RunPooled(new RevivalSmokeAnim(), 1), "smokeAnim", anim));
			return go;
		});
		s_RevivalCoin = StandIn.Asset(() => Obj("RevivalCoin", null, new CoinControl())).GetComponent<CoinControl>();
		// The best distance's statue the track puts at the record: body and base on one layer, the head welded on until a hit drops it.
		RunPrefab("_obstacles/HighScoreStatue", () =>
		{
			GameObject go = RunTagged(Obj("HighScoreStatue", null, new Rigidbody { isKinematic = true }, new BoxCollider { size = new Vector3(1f, 3f, 1f) }), "HighScoreStatue");
			Cmp_StatueSounds sounds = StandIn.Add(go, new Cmp_StatueSounds());
			Statue statue = RunPooled(new Statue(), 1);
			GameObject head = RunTagged(Obj("StatueHead", go.transform, new Rigidbody { isKinematic = true }, new BoxCollider()), "StatueHead");
			head.transform.localPosition = new Vector3(0f, 2f, 0f);
			StandIn.Add(go, Fields(statue, "headBody", head.rigidbody, "additionalCollider", Obj("StatueBase", go.transform, new BoxCollider()).collider, "sounds", sounds));
			StandIn.Add(go, Fields(new Cmp_StatueCollision(), "statue", statue, "sounds", sounds));
			StandIn.Add(head, Fields(new Cmp_StatueCollision(), "statue", statue, "sounds", sounds, "isHead", true));
			return go;
		});
		// The best distance's statue that falls in when a run beats it, and then opens the game over.
		RunPrefab("_obstacles/HighScoreStatueFall", () => Obj("HighScoreStatueFall", null, Fields(RunPooled(new StatueFall(), 1), "velocityCurve", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f)))));
		RunPrefab("_other/Helmet", () => Obj("Helmet", null, new Rigidbody(), new BoxCollider(), RunPooled(new Helmet(), 1)));
		// The coins on their layer (the magnet's, which runners pass through).
		RunPrefab("_obstacles/Coin", () => RunLayer(Obj("Coin", null, new Rigidbody { isKinematic = true, useGravity = false }, new BoxCollider(), RunPooled(new Coin(), 10), new Cmp_CoinCollision()), "_obstacles/Coin"));
		RunPrefab("_obstacles/Barrier", () => RunLayer(RunTagged(Obj("Barrier", null, new BoxCollider { size = new Vector3(1f, 2f, 2f) }, Fields(RunPooled(new BigBarrier(), 3), "keyName", "_obstacles/Barrier")), "Barrier"), "_obstacles/Barrier"));
		// The weightlifter with his bar and its two bags over his head.
		RunPrefab("_obstacles/PowerLifter", () =>
		{
			GameObject go = RunTagged(Obj("PowerLifter", null, new BoxCollider { size = new Vector3(1f, 2f, 2f) }, RunPooled(new PowerLifter(), 1), new Cmp_PowerLifterSounds()), "PowerLifter");
			RunTagged(Obj("Stick", go.transform, new BoxCollider { size = new Vector3(2f, 0.2f, 2f) }, new PowerLifterStick()), "PowerLifterStick").transform.localPosition = new Vector3(0f, 1.3f, 0f);
			for (int i = -1; i <= 1; i += 2)
				RunTagged(Obj("Bag", go.transform, new BoxCollider { size = new Vector3(0.6f, 0.8f, 2f) }, new PowerLifterBag()), "PowerLifterBag").transform.localPosition = new Vector3(1.3f * i, 1.3f, 0f);
			return go;
		});
		// The bull-man, who stomped sends the bull: its timer and the bull flying in behind the hero, to be ridden (made when
		// first wanted: the bull keeps its place by the hero's).
		RunPrefab("_obstacles/BullMan", () => RunTagged(Obj("BullMan", null, new Rigidbody(), new CapsuleCollider { height = 2f, radius = 0.5f }, RunPooled(new BullMan(), 1), new BullManCollision(), new BullManSounds()), "BullMan"));
		RunPrefab("_other/BullTimer", () => Obj("BullTimer", null, new BullTimer()));
		RunPrefab("_other/Bull", () => RunTagged(Obj("Bull", null, new BoxCollider { size = new Vector3(3f, 2f, 2f) }, new Bull()), "Bull"));
		// The rope holders (a collider at each) with the rope between them that throws the hero up.
		RunPrefab("_obstacles/Ropers5", () =>
		{
			GameObject go = RunTagged(Obj("Ropers", null, new BoxCollider { center = new Vector3(-2.5f, 0f, 0f), size = new Vector3(1f, 2f, 2f) }, new BoxCollider { center = new Vector3(2.5f, 0f, 0f), size = new Vector3(1f, 2f, 2f) }, RunPooled(new Ropers(), 1)), "Ropers");
			for (int i = -1; i <= 1; i += 2)
				Obj("Roper", go.transform, new Roper()).transform.localPosition = new Vector3(2.5f * i, 0f, 0f);
			return go;
		});
		RunPrefab("_other/SheepRope", () => RunTagged(Obj("SheepRope", null, new BoxCollider { size = new Vector3(4f, 0.4f, 2f) }, RunPooled(new SheepRope(), 1), new SheepRopeCollision()), "SheepRope"));
		// The bonuses the track and the drops hand out, each a sprite with the trigger that collects it; the mega coin.
		foreach (string path in new[] { "_obstacles/bonusMagnet", "_obstacles/bonusShield", "_obstacles/bonusTime", "_obstacles/bonusX" })
			RunPrefab(path, () =>
			{
				Bonus bonus = path.EndsWith("Magnet") ? new BonusMagnet() : path.EndsWith("Shield") ? new BonusShield() : path.EndsWith("Time") ? (Bonus)new BonusTime() : new BonusX();
				GameObject go = Obj(path.Substring(11), null, RunPooled(bonus, 1), new Cmp_BonusVisual());
				Obj("Sprite", go.transform, new exSprite(), new BoxCollider { isTrigger = true }, new Cmp_BonusCollision());
				return go;
			});
		// The combo counter on the HUD: the combo's number, then the coins it paid.
		RunPrefab("_effects/Combo", () =>
		{
			GameObject go = RunLayer(Obj("Combo", null, RunPooled(new Combo(), 1)), "UI_Components");
			Obj("ComboNumber", go.transform, new exSpriteFont());
			Obj("ComboCoins", go.transform, new exSpriteFont());
			return go;
		});
		RunPrefab("_obstacles/MegaCoin", () => RunLayer(Obj("MegaCoin", null, new Rigidbody { isKinematic = true }, new BoxCollider(), RunPooled(new MegaCoin(), 1), new Cmp_MegaCoinCollision()), "_obstacles/Coin"));
		// The cloak that flies off when a hit takes it, and comes back after the player as a bonus.
		GameObject wingFx = StandIn.Asset(() =>
		{
			exSprite sprite = new exSprite();
			return Obj("WingFX", null, sprite, Fields(new Cmp_BonusWingFX(), "selfSprite", sprite));
		});
		RunPrefab("_obstacles/bonusCloak", () =>
		{
			BoxCollider trigger = new BoxCollider { isTrigger = true };
			GameObject go = Obj("bonusCloak", null, trigger);
			BonusWing left = new BonusWing(), right = new BonusWing();
			Obj("LeftWing", go.transform, left);
			Obj("RightWing", go.transform, right);
			AnimationCurve line = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
			Cmp_BonusCloak cloak = RunPooled(new Cmp_BonusCloak(), 1);
			Fields(cloak, "fxPrefab", wingFx,
				"leftWing", left,
				"rightWing", right,
				"selfCollider", trigger,
				"curvePositionX", line,
				"curvePositionY", line,
				"curveAngle", line,
				"weights", new Cmp_CloakWeight[0],
				"wings", new[] { left, right });
			StandIn.Add(go, cloak);
			return go;
		});
		// The hole in the track that drops the run into the other backdrop (from the stadium into hell, from the frozen world back).
		RunPrefab("_obstacles/Hole0", () => RunTagged(Obj("Hole", null, new BoxCollider { isTrigger = true, size = new Vector3(4f, 1f, 2f) }, RunPooled(new Hole(), 2)), "Hole"));
		// Survival scenes, 30 m each: coins then a barrier (the second is the line run without the cloak); from 300 m on also,
		// more often than those, a sheep running ahead on an empty stretch, to jump onto and ride, and, in the stadium and the
		// frozen world, coins and a hole 25 m in, with 35 m of track after it (on the line without the cloak too), only in a
		// backdrop's first 900 m (story level 4 runs on these scenes: none lies past its finish at 1000 m). The scenes'
		// contents, distances and priorities (how often each comes) are the host's own choice: the game's level data is not
		// part of the project.
		for (int n = 1; n <= 4; n++)
		{
			bool sheepLine = n == 2 || n == 4;
			int k = n == 3 ? 1 : 3;
			string[] ids = n == 3 ? new[] { "_obstacles/Sheep" } : n == 4 ? new[] { "_obstacles/Coin", "_obstacles/Coin", "_obstacles/Hole0" } : new[] { "_obstacles/Coin", "_obstacles/Coin", "_obstacles/Barrier" };
			RunPrefab("_scenes/_survival/scene" + n, () =>
			{
				SceneInfo info = new SceneInfo();
				Fields(info, "preprocessedPos", new[] { new Vector2(5f, 1f), new Vector2(8f, 1f), new Vector2(25f, 1f) }.Take(k).ToArray(),
					"preprocessedTrg", new float[k],
					"preprocessedIDs", ids,
					"preprocessedSpd", new float[k],
					"preprocessedFrz", new bool[k],
					"size", new Vector3(n == 4 ? 60f : 30f, 10f, 1f),
					"solrizoSpeed2", 10000f,
					"createFromDistance", n > 2 ? 300f : 0f,
					"localMetersMax", n == 4 ? 900f : 0f,
					"priority", n == 4 ? 3 : n == 3 ? 2 : 1,
					"sheepRider", sheepLine);
				if (n == 4)
					info.BGType = BackgroundType.STADION | BackgroundType.FROZEN;
				return Obj(sheepLine ? "sheepLine" : "ground", null, info);
			});
		}
		// From 800 m on (past Hermes' first catch) both lines, with the cloak and without it, also have, each as often as the
		// barrier, the other obstacles (a runner may come as the giant), 5 m in, with 55 m of track after them (a runner runs on
		// ahead) and a bonus or the mega coin 45 m in; or two happy sheep, 5 and 45 m in (a hero on foot or on a sheep who runs
		// into one rides it as the happy rider). They sort after the story scenes, whose levels pick theirs by index.
		string[][] obstacles = { new[] { "_obstacles/Runner", "_obstacles/bonusMagnet" }, new[] { "_obstacles/PowerLifter", "_obstacles/bonusShield" }, new[] { "_obstacles/BullMan", "_obstacles/bonusTime" }, new[] { "_obstacles/Ropers5", "_obstacles/MegaCoin" }, new[] { "_obstacles/SheepHappy", "_obstacles/SheepHappy" } };
		for (int n = 0; n < obstacles.Length; n++)
		{
			string[] ids = obstacles[n];
			RunPrefab("_scenes/_survival/scene" + (n + 5), () => Obj(ids[0].Substring(11), null, Fields(new SceneInfo(), "preprocessedPos", new[] { new Vector2(5f, 1f), new Vector2(45f, 2f) }, "preprocessedTrg", new float[2], "preprocessedIDs", ids,
				"preprocessedSpd", new float[2], "preprocessedFrz", new bool[2], "size", new Vector3(60f, 10f, 1f), "solrizoSpeed", 0.01f, "solrizoSpeed2", 10000f, "createFromDistance", 800f, "priority", 1, "sheepRider", true)));
		}
	}

	// A blank sprite on the run's atlas (digits, coin icon), with the mesh its code updates.
	static exSprite RunSprite(string name, Transform parent, params Component[] more)
	{
		exSprite sprite = Fields(new exSprite(), "atlas_", s_RunAtlas, "index_", 0);
		GameObject go = Obj(name, parent, new MeshFilter { sharedMesh = new Mesh() }, new MeshRenderer(), sprite);
		foreach (Component c in more)
			StandIn.Add(go, c);
		return sprite;
	}

	static exAtlas s_RunAtlas;

	// The HUD: distance and coin digits.
	static void RunHud(Transform ui)
	{
		if (s_RunAtlas == null)
		{
			string[] names = Enumerable.Range(0, 10).Select(i => i + "_red").Concat(Enumerable.Range(0, 10).Select(i => i + "_gold")).Concat(new[] { "coin", "megastar_for_icons", "star_for_icons", "runner_icon", "barrier_icon", "sheep_icons", "sheeppullers_icon", "powerlifter_icon", "cow_thrower_icon", "combo_icon", "cloak_icon", "coin_icon", "death_icon", "hermes_fight_icon", "hermes_icon", "no_coin_icon", "off_ground_icon", "sheep_combo_icon", "sheeprider_icon", "flaglan", "flaghong", "flagbai", "flaglan_shine", "flaghong_shine", "flagbai_shine" }).ToArray();
			s_RunAtlas = new exAtlas { elements = names.Select(n => new exAtlas.Element { name = n }).ToArray() };
		}
		GameObject panel = Obj("InfoPanel", ui);
		Transform distanceRoot = Obj("DistanceRoot", panel.transform).transform;
		Transform coinsRoot = Obj("CoinsRoot", panel.transform).transform;
		Digit[] distance = new Digit[6];
		Digit[] coins = new Digit[5];
		for (int i = 0; i < distance.Length; i++)
			RunSprite("DistanceDigit" + i, distanceRoot, distance[i] = new Digit());
		for (int i = 0; i < coins.Length; i++)
			RunSprite("CoinDigit" + i, coinsRoot, coins[i] = new Digit());
		exSprite distanceM = RunSprite("DistanceM", distanceRoot);
		exSprite coinSprite = RunSprite("CoinIcon", coinsRoot, new CoinIco());
		InfoPanel info = new InfoPanel();
		Fields(info, "distanceM", distanceM,
			"coinSprite", coinSprite,
			"coin", coins,
			"distance", distance,
			"distanceRoot", distanceRoot,
			"coinsRoot", coinsRoot,
			"distanceRootAnimation", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f)));
		StandIn.Add(panel, info);
		// Top left, by the coin plate the run's coins fly to.
		panel.transform.localPosition = UIPos(new Vector3(-1.35f, 0.8f, 0f));

		// The three objective slots: an icon with its stars and the completed mark.
		GameObject objectives = Obj("ObjectivesUI", ui);
		ObjectiveSlotUI[] slots = new ObjectiveSlotUI[ObjectiveController.MAX_ACTIVE];
		for (int i = 0; i < slots.Length; i++)
		{
			GameObject slot = Obj("ObjectiveSlot" + i, objectives.transform);
			slot.transform.localPosition = UIPos(new Vector3(-0.4f + 0.4f * i, 0.8f, 0f));
			exSprite iconSprite = RunSprite("Icon", slot.transform);
			for (int k = 1; k <= 4; k++)
				RunSprite("Star" + k, iconSprite.transform);
			StandIn.Add(iconSprite.gameObject, new IconController());
			exSprite complete = RunSprite("Complete", slot.transform);
			slots[i] = StandIn.Add(slot, Fields(new ObjectiveSlotUI(), "icon", iconSprite.GetComponent<IconController>(), "completSprite", complete));
		}
		StandIn.Add(objectives, Fields(new ObjectivesUI(), "objectivesSlot", slots));
	}

	// The rivals: the avatar that announces a friend's record ahead and the manager that sends ghost runners.
	static void RunRivals(Transform ui)
	{
		GameObject avatarGo = Obj("Avatar", ui, new MeshFilter(), new MeshRenderer());
		Avatar avatar = new Avatar();
		Fields(avatar, "nameText", Obj("AvatarName", avatarGo.transform, new exSpriteFont()).GetComponent<exSpriteFont>(),
			"scoreText", Obj("AvatarScore", avatarGo.transform, new exSpriteFont()).GetComponent<exSpriteFont>(),
			"placeText", Obj("AvatarPlace", avatarGo.transform, new exSpriteFont()).GetComponent<exSpriteFont>());
		StandIn.Add(avatarGo, avatar);
		Obj("HighscoreManager", null, Fields(new HighscoreManager(), "avatar", avatar, "runnerHead", s_RunnerHead));

		// The flags of the players the server names as beyond this one, along the start of the track.
		GameObject flags = Obj("FlagStatics", null);
		FlagPlayer[] ten = new FlagPlayer[8];
		for (int i = 0; i < ten.Length; i++)
		{
			exSprite bg = RunSprite("Flag" + i, flags.transform);
			GameObject flag = bg.gameObject;
			MeshRenderer face = new MeshRenderer();
			Obj("Avatar", flag.transform, new MeshFilter(), face);
			StandIn.Add(flag, new BoxCollider());
			ten[i] = StandIn.Add(flag, new FlagPlayer { FlagBg = bg, Avatar = face });
		}
		StandIn.Add(flags, new FlagStatics { TenFlag = ten });
	}

	static GameObject s_RunnerHead;
	static CoinControl s_RevivalCoin;

	static ModelSheme.EventTime RunEvent(string anim, string name, float time)
	{
		return new ModelSheme.EventTime { animName = anim, eventName = name, time = time };
	}

	// The revive window: Save Me with its price, Skip, the 5-4-3 countdown; and the sled the revived hero starts on.
	static void RunRevive(Transform ui)
	{
		GameObject menu = Obj("SaveMeMenu", ui);
		exSpriteFont countDown = Obj("CountDown", menu.transform, new exSpriteFont()).GetComponent<exSpriteFont>();
		StandIn.Add(menu, new SaveMeMenu { countDownNum = countDown });
		Obj("RevivalTimer321", menu.transform, new RevivalTimer321 { countDownNum = countDown });
		GameObject skip = Obj("SkipButton", menu.transform, Fields(new SkipButton(), "offset_x", -0.3f * UISize, "offset_y", -0.15f * UISize, "width", 0.6f * UISize, "height", 0.3f * UISize));
		skip.transform.localPosition = UIPos(new Vector3(0.6f, -0.5f, 0f));
		GameObject save = Obj("SaveMeButton", menu.transform);
		save.transform.localPosition = new Vector3(0f, 0f, 0f);
		GameObject animGo = Obj("ResurrectButton", save.transform);
		ModelSheme model = new ModelSheme();
		Transform[] nodes = new Transform[8];
		for (int i = 0; i < nodes.Length; i++)
			nodes[i] = Obj("node" + i, animGo.transform, new MeshFilter { sharedMesh = new Mesh() }, new MeshRenderer()).transform;
		model.namedObjects = nodes;
		StandIn.Add(animGo, model);
		Func<string, FontDrawer> text = name => Obj(name, animGo.transform, new MeshFilter { sharedMesh = new Mesh() }, new MeshRenderer(), new FontDrawer()).GetComponent<FontDrawer>();
		ResurrectButtonAnim anim = new ResurrectButtonAnim();
		Fields(anim, "resurrectButtonAnim", model,
			"Price", text("Price"),
			"PriceShadow", text("PriceShadow"),
			"Label", text("Label"),
			"LabelShadow", text("LabelShadow"),
			"Coin", Obj("Coin", animGo.transform, new MeshFilter { sharedMesh = new Mesh() }, new MeshRenderer()).transform);
		StandIn.Add(animGo, anim);
		StandIn.Add(save, new GlowWaveObject());
		StandIn.Add(save, Fields(new SaveMeButton(), "resurrectButtonAnim", anim, "offset_x", -0.3f * UISize, "offset_y", -0.2f * UISize, "width", 0.6f * UISize, "height", 0.4f * UISize));
		Transform sled = Obj("Sled", null).transform;
		Obj("PlayerRevival", null, Fields(new PlayerRevival(), "Sled", sled, "coinGermesPrefab", s_RevivalCoin));
	}

	// The board of power-up icons the survival start shows (extra life, quick start), the extra-life hearts and the
	// market controller with the icons' shake curve. The icons read their power-ups' levels from the prefs.
	static void RunStartMarket(Transform ui, Camera uiCamera)
	{
		FM2_BonusLife life = StandIn.Asset(() => Obj("FM2_BonusLife", null, Fields(new FM2_BonusLife(), "cost", 300))).GetComponent<FM2_BonusLife>();
		FM2_QuickStart quick = StandIn.Asset(() => Obj("FM2_QuickStart", null, Fields(new FM2_QuickStart(), "cost", 500))).GetComponent<FM2_QuickStart>();
		Func<string, FM2_PowerUpBase, FM2_Icon> icon = (name, p) => StandIn.Asset(() => Obj(name, null, new MeshFilter { sharedMesh = new Mesh() }, new MeshRenderer(), Fields(new FM2_Icon(), "powerup", p))).GetComponent<FM2_Icon>();
		ModelSheme board = StandIn.Asset(() =>
		{
			ModelSheme m = new ModelSheme();
			GameObject go = Obj("StartBonus", null, new MeshFilter { sharedMesh = new Mesh() }, new MeshRenderer());
			m.namedObjects = new[] { Obj("QuickStartAnchor", go.transform).transform, Obj("LifeAnchor", go.transform).transform };
			StandIn.Add(go, m);
			return go;
		}).GetComponent<ModelSheme>();
		Transform priceCoin = StandIn.Asset(() => Obj("PriceCoin", null, new MeshFilter { sharedMesh = new Mesh() }, new MeshRenderer())).transform;
		FM2_LevelStartMarket market = new FM2_LevelStartMarket();
		Fields(market, "lifeIconPrefab", icon("LifeIcon", life),
			"quickStartIconPrefab", icon("QuickStartIcon", quick),
			"iconsMaterial", new Material(Shader.Find("Custom/Atlas/Flat")),
			"priceTextMaterial", new Material(Shader.Find("Custom/Atlas/Flat")),
			"marketMaterial", new Material(Shader.Find("Custom/Atlas/Flat")),
			"CameraUI", uiCamera,
			"startBonusPrefab", board,
			"startMarketPriceCoin", priceCoin);
		Obj("FM2_LevelStartMarket", ui, market);
		Obj("FM_Controller", null, Fields(new FM_Controller(), "shakeCurve", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 0f))));
		MeshFilter[] hearts = new MeshFilter[3];
		Renderer[] heartRenderers = new Renderer[3];
		GameObject lifes = Obj("AdditionalLifes", ui);
		for (int i = 0; i < hearts.Length; i++)
		{
			GameObject h = Obj("Heart" + i, lifes.transform, hearts[i] = new MeshFilter(), heartRenderers[i] = new MeshRenderer());
			h.transform.localPosition = UIPos(new Vector3(-1.5f + 0.2f * i, 0.85f, 0f));
		}
		FM2_AdditionalLifesController controller = new FM2_AdditionalLifesController();
		Fields(controller, "sprites", hearts,
			"spritesRnd", heartRenderers,
			"enabledMesh", new Mesh { name = "heart" },
			"disabledMesh", new Mesh { name = "heartEmpty" },
			"lifesAnimCurve", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f)),
			"heartDestruction", StandIn.Asset(() => Obj("HeartDestruction", null)).transform);
		StandIn.Add(lifes, controller);
	}

	// The titles that announce events in the run ("cloak lost" ...), two at each place.
	static void RunTittles(Transform ui, Camera uiCamera)
	{
		Func<string, Tittle[]> make = place =>
		{
			Tittle[] list = new Tittle[2];
			for (int i = 0; i < list.Length; i++)
			{
				exSprite center = RunSprite("Tittle" + place + i, ui);
				GameObject go = center.gameObject;
				exSpriteFont text = new exSpriteFont();
				Obj("Text", go.transform, new MeshFilter { sharedMesh = new Mesh() }, new MeshRenderer(), text);
				exSprite left = RunSprite("Left", go.transform), right = RunSprite("Right", go.transform);
				Interpolator show = StandIn.Add(go, new Interpolator()), hide = StandIn.Add(go, new Interpolator());
				list[i] = StandIn.Add(go, Fields(new Tittle(), "showInter", show, "hideInter", hide, "textSprite", text, "left", left, "right", right, "thisCamera", uiCamera));
			}
			return list;
		};
		Obj("TittleManager", ui, Fields(new TittleManager(), "leftTittles", make("Left"), "leftTopTittles", make("LeftTop"), "centerTittles", make("Center")));
	}

	static partial void RunObjects(Transform ui)
	{
		Obj("MainThread", null, new MainThread());
		Camera cam = new Camera { orthographic = true, orthographicSize = 7f, depth = 0f };
		GameObject camGo = Obj("Main Camera", null, cam);
		camGo.tag = "MainCamera";
		StandIn.Add(camGo, Fields(new CameraControllerNew(), "cam", cam));
		StandIn.Add(ui.gameObject, new UIComponentCamera());
		Obj("ElsarexAndroidPlugin", null, new ElsarexAndroidPlugin());
		RunHud(ui);
		RunStartMarket(ui, ui.GetComponent<Camera>());
		RunTittles(ui, ui.GetComponent<Camera>());
		// The pause button the level start shows (its menu is built with the run's menus).
		GameObject pause = Obj("InGamePauseButton", ui, Fields(new InGamePauseButton(), "offset_x", -0.1f * UISize, "offset_y", -0.1f * UISize, "width", 0.2f * UISize, "height", 0.2f * UISize));
		pause.transform.localPosition = UIPos(new Vector3(1.5f, 0.85f, 0f));
		RunSprite("PauseSprite", pause.transform);
		// The in-level tutorial cards, each with its OK button.
		GameObject[] cards = new GameObject[4];
		for (int i = 0; i < cards.Length; i++)
			cards[i] = StandIn.Asset(() =>
			{
				GameObject card = Obj("Tutorial" + i, null, new exSprite());
				Obj("_Button", card.transform, new exSprite());
				return card;
			});
		Obj("GameTutorial", ui, Fields(new GameTutorial(), "tutorialOne", cards[0], "tutorialTwo", cards[1], "tutorialThree", cards[2], "tutorialFour", cards[3]));
		GameObject ground = Obj("Ground", null);
		ground.layer = LayerMask.NameToLayer("Ground");
		for (int i = 0; i < 4; i++)
		{
			GameObject part = Obj("GroundPart" + i, ground.transform, new BoxCollider { size = new Vector3(20f, 2f, 10f) }, new GroundPart());
			part.tag = "Ground";
			part.transform.position = new Vector3(-20f + 20f * i, -1f, 0f);
		}
		StandIn.Add(ground, new Ground());
		BgBase[] backgrounds = new BgBase[3];
		BackgroundType[] bgTypes = { BackgroundType.NONE, BackgroundType.FROZEN, BackgroundType.INFERNO };
		for (int i = 0; i < 3; i++)
		{
			backgrounds[i] = new BgBase { bgType = bgTypes[i] };
			Obj("Background" + bgTypes[i], null, Fields(new MaterialColorController(), "matArray", new[] { new Material(Shader.Find("Custom/Atlas/Flat")) }), backgrounds[i]);
		}
		Obj("ObjectiveController", null, new ObjectiveController());
		Obj("ComboManager", null, new ComboManager());
		Obj("SheepocabraOnHeadController", null, Fields(new SheepocabraOnHeadController(), "sheepocabraOnHead", s_SheepocabraOnHead));
		Obj("TimeCounter", null, new TimeCounter());
		Obj("DropBonus", null, new DropBonus());
		Obj("EffectManager", null, new EffectManager());
		Obj("LusterManager", null, Fields(new LusterManager(), "matToChangeStadion", new Material(Shader.Find("Custom/Atlas/Flat")), "matToChangeInfernal", new Material(Shader.Find("Custom/Atlas/Flat"))));
		RunRevive(ui);
		Obj("Sounds", null, new SoundsPlayer(), new ObjectsSourcesStorage(), new PlayerSourcesStorage(), new UISourcesStorage(), new HermesSourcesStorage());
		LevelGenerator generator = new LevelGenerator();
		Obj("LevelGenerator", null, generator);
		Obj("LevelController", null, Fields(new LevelController(), "levelGenerator", generator));
		// After the level's controller: a run starts in the stadium, whose switch clears the pool the generator holds.
		Obj("BackgroundController", null, Fields(new BackgroundController(), "backgroundArray", backgrounds, "startBackground", BackgroundType.STADION));
		// The falling statue tells this scene's generator to open the game over.
		Fields(((GameObject)Resources.Load("_obstacles/HighScoreStatueFall")).GetComponent<StatueFall>(), "levelGenerator", generator);
		Obj("PlayerSpawner", null, new PlayerSpawner());
		Obj("StadionFinish", null, new MeshFilter(), new MeshRenderer(), new StadionFinish());
		Obj("SurvivalStartAnimation", null, Fields(new SurvivalStartAnimation(), "fmController", FM_Controller.Instance));
		RunRivals(ui);
		Obj("PlayObjectStorage", null, Fields(new PlayObjectStorage(), "m_bindArray", RunBindArray));
	}
}
