// The story levels', the Hermes battle's and the stadium's parts of the run's scene (DefaultScene) and prefabs.
using System.Linq;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
	static object StoryNested(System.Type owner, string type, params object[] nameValues)
	{
		object o = System.Activator.CreateInstance(owner.GetNestedType(type, BindingFlags.NonPublic | BindingFlags.Public), true);
		for (int i = 0; i < nameValues.Length; i += 2)
			o.GetType().GetField((string)nameValues[i]).SetValue(o, nameValues[i + 1]);
		return o;
	}

	static System.Array StoryArray(System.Type owner, string type, params object[] items)
	{
		System.Array a = System.Array.CreateInstance(owner.GetNestedType(type, BindingFlags.NonPublic | BindingFlags.Public), items.Length);
		for (int i = 0; i < items.Length; i++)
			a.SetValue(items[i], i);
		return a;
	}

	static ModelSheme.EventTime StoryEvent(string anim, string name, float time)
	{
		return new ModelSheme.EventTime { animName = anim, eventName = name, time = time };
	}

	// The Hermes battle: "_minigame/BattleGermes" (the fight, its camera, Hermes and the life bar; the final blows take 3 s, longer than the
	// 1.5 s after which the battle lets the track go on) and the devil sheep it throws.
	public static void HermesBattlePrefabs()
	{
		Resources.Register("_minigame/BattleGermes", StandIn.Asset(() =>
		{
			GameObject go = Obj("BattleGermes", null, Fields(new BattleGermes(), "m_bufferSize", 1));
			ModelSheme model = new ModelSheme { clips = new[] { new AnimationClip { name = "winSequence1", length = 3.5f }, new AnimationClip { name = "loseSequence1", length = 3.5f } }, eventTimes = new[] { StoryEvent("winSequence1", "sequenceHit", 0.3f), StoryEvent("winSequence1", "finalHit", 3f), StoryEvent("loseSequence1", "sequenceKick", 0.3f), StoryEvent("loseSequence1", "finalHit", 3f) } };
			GameObject visual = Obj("BattleHermes", go.transform, model);
			visual.transform.localPosition = new Vector3(4f, 1f, 0f);
			Cmp_BattleGermesVisual hermes = StandIn.Add(visual, Fields(new Cmp_BattleGermesVisual(), "model", model, "coinsEffect", Obj("fxCoins", visual.transform, new ParticleSystem()).GetComponent<ParticleSystem>()));
			Cmp_BattleLifeBar lifeBar = Obj("LifeBar", go.transform, new Cmp_BattleLifeBar()).GetComponent<Cmp_BattleLifeBar>();
			Cmp_BattleControl control = Obj("BattleControl", go.transform, Fields(new Cmp_BattleControl(), "maxFlyHeight", 15f, "flySpeedMin", 2f, "flySpeedMax", 6f), new Cmp_RunMetersCounter()).GetComponent<Cmp_BattleControl>();
			Cmp_BattleCameraSticker sticker = Obj("BattleCamera", go.transform, new Cmp_BattleCameraSticker { offset = new Vector3(3f, 2f, 0f), interpolation = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f)) }).GetComponent<Cmp_BattleCameraSticker>();
			System.Type game = typeof(Cmp_BattleGermesGame);
			object[] sheeps = new object[3];
			Vector2[] starts = { new Vector2(0.8f, 0.8f), new Vector2(0.65f, 0.5f), new Vector2(0.8f, 0.2f) };
			for (int i = 0; i < sheeps.Length; i++)
				sheeps[i] = StoryNested(game, "SheepParameters", "pathGuides", new[] { Obj("PathGuide" + i, go.transform, new PathGuideBase()).GetComponent<PathGuideBase>() }, "startPosition", starts[i]);
			object level = StoryNested(game, "BattleLevel", "sheeps", StoryArray(game, "SheepParameters", sheeps));
			// The hero's head rotator, where the sheepocabras he brings in sit.
			ModelSheme head = new ModelSheme();
			head.namedObjects = new[] { Obj("headNode", Obj("HeroHeadRotator", go.transform, head).transform).transform };
			StandIn.Add(go, Fields(new Cmp_BattleGermesGame { HeadRotator = head }, "m_battle_visual", hermes, "m_lifeBar", lifeBar, "m_battle_control", control, "cameraStriker", sticker,
				"battleLevels", StoryArray(game, "BattleLevel", level), "startGameDelay", 2f, "regionMaxChangeInterval", 0.5f, "firstTapInterval", 3f, "maxTapInterval", 2f,
				"minTapInterval", 1f, "tapDivider", 1f, "globalMinTapInterval", 0.5f, "maxCointPerTap", 10, "cointFactor", 2, "finalHitSeqWin", 1, "finalHitSeqLose", 1, "TapDelay", 0.3f));
			// The reward for a won battle (a magnet or shield, a power-up the run's scene gives it, or the cloak back) on its text.
			StandIn.Add(go, Fields(new Cmp_BattleBonus(), "chanceBonus", 2f, "chancePowerUp", 1f, "chanceHelmet", 1f, "chanceCloak", 1f, "crvShowUp", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f)),
				"crvHide", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f)), "crvCycle", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f))));
			return go;
		}));
		Resources.Register("_minigame/DevilSheep", StandIn.Asset(() =>
		{
			GameObject go = Obj("DevilSheep", null, new BoxCollider { size = new Vector3(1.5f, 1.5f, 1f) }, new DevilSheep());
			Obj("DevilSheepModel", go.transform, new ModelSheme());
			return go;
		}));
	}

	// A scene segment of the given width with coins along it (those past the first reach float out of reach), under "_scenes/" + name.
	static void StoryScene(string name, float width, int coins, int reach, params object[] nameValues)
	{
		Resources.Register("_scenes/" + name, StandIn.Asset(() =>
		{
			SceneInfo info = new SceneInfo();
			Vector2[] pos = new Vector2[coins];
			for (int i = 0; i < coins; i++)
				pos[i] = new Vector2(width * (i + 1) / (coins + 1), i < reach ? 1f : 30f);
			Fields(info, "preprocessedPos", pos, "preprocessedTrg", new float[coins], "preprocessedIDs", Enumerable.Repeat("_obstacles/Coin", coins).ToArray(),
				"preprocessedSpd", new float[coins], "preprocessedFrz", new bool[coins], "size", new Vector3(width, 10f, 1f), "coinCount", coins);
			Fields(info, nameValues);
			return Obj(name.Substring(name.LastIndexOf('/') + 1), null, info);
		}));
	}

	// The story levels' fixed scenes ("_survival/story0".., listed in the scenes' manager; a survival run never picks them, they start at
	// 1000 km).
	public static void StoryPrefabs()
	{
		string[] story = new string[290];
		for (int n = 0; n < story.Length; n++)
		{
			story[n] = "_survival/story" + n;
			StoryScene(story[n], 30f, 2, 2, "solrizoSpeed", 0.001f, "solrizoSpeed2", 10000f, "createFromDistance", 1000000f, "priority", 1);
		}
		ScenesManager scenes = ((GameObject)Resources.Load("ScenesManager")).GetComponent<ScenesManager>();
		string[] names = (string[])typeof(ResourcesManager).GetField("resourcesNames", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(scenes);
		Fields(scenes, "resourcesNames", names.Where(n => !n.StartsWith("_survival/story")).Concat(story).ToArray());
	}

	// DefaultScene's story parts: the story levels' tutorial panel (hidden above the screen until a level stops the run on it)
	// with its pictures, texts, the tap-anywhere button that goes on and level 4's left and right buttons.
	public static void StoryObjects(Transform ui)
	{
		GameObject panel = Obj("tutorial", ui);
		Obj("tutorialText", panel.transform, new exSpriteFont());
		Obj("tutorialText1", panel.transform, new exSpriteFont());
		Obj("ButtonMid", panel.transform, Fields(new ButtonMid(), "offset_x", -1.7f * UISize, "offset_y", -UISize, "width", 3.4f * UISize, "height", 2f * UISize));
		// Level 4's shop lesson: the heart on the left that takes the free extra life, the flying bull on the right.
		Obj("ButtonLeft", panel.transform, Fields(new ButtonLeft(), "offset_x", -0.4f * UISize, "offset_y", -0.4f * UISize, "width", 0.8f * UISize, "height", 0.8f * UISize)).transform.localPosition = new Vector3(-1.2f * UISize, 0f, 0f);
		Obj("ButtonRight", panel.transform, Fields(new ButtonRight(), "offset_x", -0.4f * UISize, "offset_y", -0.4f * UISize, "width", 0.8f * UISize, "height", 0.8f * UISize)).transform.localPosition = new Vector3(1.2f * UISize, 0f, 0f);
		panel.transform.localPosition = new Vector3(0f, 100f, 1f);
		foreach (string picture in new[] { "JumpOverObstacle", "JumpOver", "GlidingMan", "ComboMan", "BeatHermes", "RideSheep" })
			Obj(picture, ui, new exSprite()).transform.localPosition = new Vector3(0f, 100f, 1f);
		Stadium();
	}

	// A blank sprite of the stadium's ground atlas (road and cracked road), 20 wide.
	static GameObject StadiumSprite(string name, Transform parent, float x)
	{
		exAtlas atlas = new exAtlas { elements = new[] { new exAtlas.Element { name = "ground_1", trimRect = new Rect(0f, 0f, 20f, 2f) }, new exAtlas.Element { name = "cracked_ground_1", trimRect = new Rect(0f, 0f, 20f, 2f) } } };
		GameObject go = Obj(name, parent, new MeshFilter(), new MeshRenderer(), new exSprite());
		go.GetComponent<exSprite>().SetSprite(atlas, 0);
		go.transform.localPosition = new Vector3(x, 0f, 0f);
		return go;
	}

	// The run's first backdrop, the stadium: its scroll layers, the buildings behind it and its props (each a blank object to show or hide),
	// put first in the background switcher (in place of the blank one); a hole drops from it into hell, and from the frozen world back to
	// it. Sky phases: first evening after 300 m (later ones 300 m apart), night 15 m on, sunrise 300 m after that, one-second fades.
	static void Stadium()
	{
		GameObject go = Obj("BackgroundSTADION", null);
		Transform t = go.transform;
		GameObject road = Obj("StadionForwardRoad", t);
		for (int i = 0; i < 3; i++)
			StadiumSprite("Sand" + i, road.transform, 20f * i).tag = "StadionSand";
		StadionForwardRoad forward = StandIn.Add(road, new StadionForwardRoad());
		GameObject back = Obj("StadionBackRoad", t);
		StadiumSprite("BackRoad0", back.transform, 0f);
		GameObject seating = Obj("StadionSeatingPlace", t);
		GameObject[] columns = { Obj("Column", seating.transform) };
		GameObject[] arches = { Obj("Arch", seating.transform) };
		GameObject buildings = Obj("BuildingManagers", t);
		Obj("BuildingScene", buildings.transform, Fields(new BuildingScene(), "leftBorder", -5f, "rightBorder", 5f));
		StadionBackground background = new StadionBackground { forwardRoad = forward, backRoad = StandIn.Add(back, new StadionBackRoad()), seatingPlace = StandIn.Add(seating, Fields(new StadionSeatingPlace(), "columns", columns, "arches", arches)),
			trees = Obj("StadionTrees", t, new StadionTrees()).GetComponent<StadionTrees>(), sky = Obj("StadionSky", t, new StadionSky()).GetComponent<StadionSky>(), buildingManager = StandIn.Add(buildings, new BuildingManagers()) };
		GameObject sky = Obj("Sky", t);
		Obj("SkySprite", sky.transform, new exSprite());
		StandIn.Add(sky, new Sky());
		GameObject zeus = Obj("Zeus", t);
		StandIn.Add(zeus, Fields(new Zeus(), "casual", Obj("ZeusCasual", zeus.transform), "angry", Obj("ZeusAngry", zeus.transform), "lightning", Obj("ZeusLightning", zeus.transform), "aphine", Obj("ZeusAphine", zeus.transform), "battleLightning", Obj("ZeusBattleLightning", zeus.transform)));
		GameObject haron = Obj("Haron", t);
		StandIn.Add(haron, Fields(new Haron(), "body", Obj("HaronBody", haron.transform), "zombies", Obj("HaronZombies", haron.transform)));
		GameObject terminator = Obj("Terminator", t);
		StandIn.Add(terminator, Fields(new Terminator(), "body", Obj("TerminatorBody", terminator.transform), "laser", Obj("TerminatorLaser", terminator.transform)));
		GameObject volcano = Obj("VolcanoBig", t);
		StandIn.Add(volcano, Fields(new VolcanoBig(), "body", Obj("VolcanoBigBody", volcano.transform)));
		GameObject volcanoes = Obj("SmallVolcanoManager", t);
		StandIn.Add(volcanoes, Fields(new SmallVolcanoManager(), "volcanoes", new[] { Obj("SmallVolcano0", volcanoes.transform), Obj("SmallVolcano1", volcanoes.transform), Obj("SmallVolcano2", volcanoes.transform) }));
		GameObject left = Obj("LeftMountain", t);
		StandIn.Add(left, Fields(new LeftMountain(), "body", Obj("LeftMountainBody", left.transform), "eruption", Obj("LeftMountainEruption", left.transform), "fire", Obj("LeftMountainFire", left.transform)));
		GameObject right = Obj("RightMountain", t);
		StandIn.Add(right, Fields(new RightMountain(), "body", Obj("RightMountainBody", right.transform), "headHand", Obj("RightMountainHeadHand", right.transform)));
		GameObject meteor = StandIn.Asset(() => Obj("Meteor", null, new exSprite()));
		Obj("Meteorits", t, Fields(new Meteorits(), "meteorPrefab", meteor));
		Obj("Ikar", t, new Ikar());
		Obj("Sun", t, new SunLogic());
		StadionManager stadium = new StadionManager { bgType = BackgroundType.STADION };
		StandIn.Add(go, Fields(new MaterialColorController(), "matArray", new[] { new Material(Shader.Find("Custom/Atlas/Flat")) { name = "StadionAtlas" } }));
		StandIn.Add(go, new StateCheckOpertator());
		StandIn.Add(go, background);
		StandIn.Add(go, Fields(stadium, "nychEveningFirst", 300, "nychEveningRandom", new[] { 300 }, "nychEveningMin", 300, "nychNigth", 15, "nychSunrise", 300, "nychDay", 200, "changeTimeNych", new[] { 1f, 1f, 1f, 1f }));
		BackgroundController controller = Object.FindObjectOfType<BackgroundController>();
		BgBase[] backgrounds = (BgBase[])typeof(BackgroundController).GetField("backgroundArray", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(controller);
		backgrounds[0] = stadium;
		Fields(controller, "RunnerMaterial", new Material(Shader.Find("Custom/Atlas/Flat")), "runner", Blank("runner"), "zombie", Blank("zombie"));
	}
}
