// The run's part of the scene table: "DefaultScene" with the level's controllers, and the prefabs the run loads (players, obstacles, survival scenes).
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
	// The pooled prefabs PlayObjectStorage binds, by their path under Resources.
	static readonly string[] RunBindArray = { "_solrizo/_solrizo/StartAnim", "_other/Germes", "_solrizo/Player", "_solrizo/PlayerFall", "_other/Helmet", "_obstacles/Coin", "_obstacles/Barrier" };

	// Sets a field the inspector would (private [SerializeField] ones too) and hands the component back.
	static T RunSet<T>(T target, string field, object value)
	{
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			if (f != null)
			{
				f.SetValue(target, value);
				return target;
			}
		}
		throw new ArgumentException(typeof(T).Name + " has no field " + field);
	}

	static GameObject RunTagged(GameObject go, string tag)
	{
		go.tag = tag;
		return go;
	}

	static void RunPrefab(string path, Func<GameObject> build)
	{
		Resources.Register(path, StandIn.Asset(build));
	}

	static T RunPooled<T>(T playObject, int buffer) where T : PlayObject
	{
		return RunSet(playObject, "m_bufferSize", buffer);
	}

	// The player's visual: body model with the cloak sprites and the head on its rotator, all blank.
	static void RunPlayerVisual(Transform player, Player owner, PlayerHeadModel head)
	{
		GameObject visual = Obj("visual", player);
		ModelSheme body = new ModelSheme();
		ModelSheme rotator = new ModelSheme();
		GameObject bodyGo = Obj("body", visual.transform, body);
		Obj("exCloak", visual.transform, new exSpriteAnimation());
		Obj("exCloakLevitation", visual.transform, new exSpriteAnimation());
		GameObject rotatorGo = Obj("headRotator", visual.transform, rotator);
		Cmp_PlayerVHead vhead = RunSet(RunSet(RunSet(new Cmp_PlayerVHead(), "m_player", owner), "mHead", head), "cmp_HeadRotator", rotator);
		Obj("head", visual.transform, vhead);
		body.namedObjects = new[] { Obj("neck", bodyGo.transform).transform, Obj("back", bodyGo.transform).transform };
		rotator.namedObjects = new[] { Obj("headNode", rotatorGo.transform).transform };
		StandIn.Add(visual, RunSet(RunSet(RunSet(new Cmp_PlayerVisual(), "cmp_PlayerHead", vhead), "cmp_HeadRotator", rotator), "LevitationCurve", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f))));
	}

	static partial void RunPrefabs()
	{
		if (Resources.Load("SoundsManager") == null)
			RunPrefab("SoundsManager", () => Obj("SoundsManager", null, RunSet(RunSet(RunSet(RunSet(RunSet(new SoundsManager(), "names", new string[0]), "folders", new string[0]), "foldersFileCount", new int[0]), "folderOffset", new int[0]), "foldersSounds", new AudioClip[0])));
		RunPrefab("PrefabsManager", () => Obj("PrefabsManager", null, new PrefabsManager()));
		RunPrefab("ScenesManager", () => Obj("ScenesManager", null, RunSet(new ScenesManager(), "resourcesNames", new[] { "_survival/scene1" })));
		s_RunnerHead = StandIn.Asset(() => Obj("RunnerHead", null, new exSpriteFont(), new Cmp_Follower()));
		RunPrefab("_bulletObjects/HandBulletManager", () => Obj("HandBulletManager", null, RunSet(new HandBulletManager(), "handBulletModelPrefabs", new HandBulletModel[0])));
		// Hermes as the survival run keeps him: far ahead until the run reaches his start distance.
		Cmp_GermesControl germesControl = null;
		StandIn.Asset(() =>
		{
			germesControl = RunSet(new Cmp_GermesControl(), "startDistance", 100000);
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
			StandIn.Add(visual, RunSet(RunSet(new Cmp_GermesVisual(), "m_germesBody", body), "m_puk", puk));
			StandIn.Add(go, RunSet(RunPooled(new Germes(), 1), "funGermesAllText", Array.CreateInstance(typeof(Germes).GetNestedType("FunGermesTextLines", BindingFlags.NonPublic), 0)));
			StandIn.Add(go, RunSet(RunSet(new Cmp_GermesControlSet(), "germesSurvival", germesControl), "germesLevel", new Cmp_GermesControl[0]));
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
			StandIn.Add(go, RunSet(RunSet(RunPooled(new SolrizoStart(), 1), "solrizoStart", solrizo), "germesStart", germes));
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
			head = StandIn.Add(go, RunSet(RunSet(new PlayerHeadModel(), "eyes", eyes), "face", face));
			return go;
		});
		RunPrefab("_solrizo/Player", () =>
		{
			Player player = RunPooled(new Player(), 1);
			GameObject go = Obj("Player", null, new Rigidbody(), new CapsuleCollider { height = 2f, radius = 0.5f, center = new Vector3(0f, -0.15f, 0f) }, player, new Cmp_PlayerControl(), new PlayerCollision(), new PlayerSounds());
			RunPlayerVisual(go.transform, player, head);
			return go;
		});
		RunPrefab("_solrizo/PlayerFall", () => Obj("PlayerFall", null, new Rigidbody(), new BoxCollider(), RunPooled(new PlayerFall(), 1)));
		RunPrefab("_other/Helmet", () => Obj("Helmet", null, new Rigidbody(), new BoxCollider(), RunPooled(new Helmet(), 1)));
		RunPrefab("_obstacles/Coin", () => Obj("Coin", null, new Rigidbody { isKinematic = true, useGravity = false }, new BoxCollider(), RunPooled(new Coin(), 10), new Cmp_CoinCollision()));
		RunPrefab("_obstacles/Barrier", () => RunTagged(Obj("Barrier", null, new BoxCollider { size = new Vector3(1f, 2f, 2f) }, RunSet(RunPooled(new BigBarrier(), 3), "keyName", "_obstacles/Barrier")), "Barrier"));
		RunPrefab("_scenes/_survival/scene1", () =>
		{
			SceneInfo info = new SceneInfo();
			RunSet(info, "preprocessedPos", new[] { new Vector2(5f, 1f), new Vector2(8f, 1f), new Vector2(20f, 0.5f) });
			RunSet(info, "preprocessedTrg", new[] { 0f, 0f, 0f });
			RunSet(info, "preprocessedIDs", new[] { "_obstacles/Coin", "_obstacles/Coin", "_obstacles/Barrier" });
			RunSet(info, "preprocessedSpd", new[] { 0f, 0f, 0f });
			RunSet(info, "preprocessedFrz", new[] { false, false, false });
			RunSet(info, "xOffsetRight", 30f);
			RunSet(info, "priority", 1);
			return Obj("scene1", null, info);
		});
	}

	// A blank sprite on the run's atlas (digits, coin icon), with the mesh its code updates.
	static exSprite RunSprite(string name, Transform parent, params Component[] more)
	{
		exSprite sprite = RunSet(RunSet(new exSprite(), "atlas_", s_RunAtlas), "index_", 0);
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
			string[] names = Enumerable.Range(0, 10).Select(i => i + "_red").Concat(Enumerable.Range(0, 10).Select(i => i + "_gold")).Concat(new[] { "coin" }).ToArray();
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
		RunSet(info, "distanceM", distanceM);
		RunSet(info, "coinSprite", coinSprite);
		RunSet(info, "coin", coins);
		RunSet(info, "distance", distance);
		RunSet(info, "distanceRoot", distanceRoot);
		RunSet(info, "coinsRoot", coinsRoot);
		RunSet(info, "distanceRootAnimation", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f)));
		StandIn.Add(panel, info);
	}

	// The rivals: the avatar that announces a friend's record ahead and the manager that sends ghost runners.
	static void RunRivals(Transform ui)
	{
		GameObject avatarGo = Obj("Avatar", ui, new MeshFilter(), new MeshRenderer());
		Avatar avatar = new Avatar();
		RunSet(avatar, "nameText", Obj("AvatarName", avatarGo.transform, new exSpriteFont()).GetComponent<exSpriteFont>());
		RunSet(avatar, "scoreText", Obj("AvatarScore", avatarGo.transform, new exSpriteFont()).GetComponent<exSpriteFont>());
		RunSet(avatar, "placeText", Obj("AvatarPlace", avatarGo.transform, new exSpriteFont()).GetComponent<exSpriteFont>());
		StandIn.Add(avatarGo, avatar);
		Obj("HighscoreManager", null, RunSet(RunSet(new HighscoreManager(), "avatar", avatar), "runnerHead", s_RunnerHead));
	}

	static GameObject s_RunnerHead;

	static partial void RunObjects(Transform ui)
	{
		StandIn.Add(ui.gameObject, new UIComponentCamera());
		RunHud(ui);
		// The pause button the level start shows (its menu is built with the run's menus).
		GameObject pause = Obj("InGamePauseButton", ui, RunSet(RunSet(RunSet(RunSet(new InGamePauseButton(), "offset_x", -0.1f), "offset_y", -0.1f), "width", 0.2f), "height", 0.2f));
		pause.transform.localPosition = new Vector3(1.5f, 0.85f, 0f);
		RunSprite("PauseSprite", pause.transform);
		Camera cam = new Camera { orthographic = true, orthographicSize = 7f, depth = 0f };
		GameObject camGo = Obj("Main Camera", null, cam);
		camGo.tag = "MainCamera";
		StandIn.Add(camGo, RunSet(new CameraControllerNew(), "cam", cam));
		Obj("MainThread", null, new MainThread());
		Obj("ElsarexAndroidPlugin", null, new ElsarexAndroidPlugin());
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
			Obj("Background" + bgTypes[i], null, RunSet(new MaterialColorController(), "matArray", new Material[0]), backgrounds[i]);
		}
		Obj("BackgroundController", null, RunSet(new BackgroundController(), "backgroundArray", backgrounds));
		Obj("ObjectiveController", null, new ObjectiveController());
		Obj("ComboManager", null, new ComboManager());
		Obj("SheepocabraOnHeadController", null, new SheepocabraOnHeadController());
		Obj("TimeCounter", null, new TimeCounter());
		Obj("DropBonus", null, new DropBonus());
		Obj("PlayerRevival", null, new PlayerRevival());
		Obj("Sounds", null, new SoundsPlayer(), new ObjectsSourcesStorage(), new PlayerSourcesStorage(), new UISourcesStorage(), new HermesSourcesStorage());
		LevelGenerator generator = new LevelGenerator();
		Obj("LevelGenerator", null, generator);
		Obj("LevelController", null, RunSet(new LevelController(), "levelGenerator", generator));
		Obj("PlayerSpawner", null, new PlayerSpawner());
		Obj("StadionFinish", null, new MeshFilter(), new MeshRenderer(), new StadionFinish());
		Obj("SurvivalStartAnimation", null, new SurvivalStartAnimation());
		RunRivals(ui);
		// The Hermes battle's prefab joins the pool once the story part registers it.
		string[] bind = Resources.Load("_minigame/BattleGermes") != null ? RunBindArray.Concat(new[] { "_minigame/BattleGermes" }).ToArray() : RunBindArray;
		Obj("PlayObjectStorage", null, RunSet(new PlayObjectStorage(), "m_bindArray", bind));
	}
}
