// The menus' part of the scenes: the main menu's buttons and info panel, the level select, the loading screen, and the
// pause menu and result screens of "DefaultScene"; blank art. UI camera: orthographic size 1, so the view is x -1.67..1.67, y -1..1.
using System;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
	static exAtlas s_MenuAtlas;

	// Sets serialized fields (private ones too) by name, as the scene file does.
	static T MenuSet<T>(T c, params object[] nameValues)
	{
		for (int i = 0; i < nameValues.Length; i += 2)
		{
			FieldInfo f = null;
			for (Type t = c.GetType(); t != null && f == null; t = t.BaseType)
				f = t.GetField((string)nameValues[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			f.SetValue(c, nameValues[i + 1]);
		}
		return c;
	}

	// A blank sprite of w x h world units on the menu atlas, with its mesh; more components after it.
	static GameObject MenuSprite(string name, Transform parent, Vector3 pos, float w, float h, params Component[] more)
	{
		exSprite sprite = MenuSet(new exSprite { width = w, height = h }, "atlas_", s_MenuAtlas, "index_", 0);
		GameObject go = Obj(name, parent, new MeshFilter { sharedMesh = new Mesh() }, new MeshRenderer(), sprite);
		go.transform.localPosition = pos;
		foreach (Component c in more)
			StandIn.Add(go, c);
		return go;
	}

	// A box button centred on its object, with a sprite and the child sprite icon buttons scale by.
	static T MenuButton<T>(string name, Transform parent, Vector3 pos, float w, float h, T button, params Component[] more) where T : BoxButton
	{
		GameObject go = MenuSprite(name, parent, pos, w, h, more);
		MenuSprite(name + "Icon", go.transform, Vector3.zero, w, h);
		StandIn.Add(go, MenuSet(button, "offset_x", -w / 2f, "offset_y", -h / 2f, "width", w, "height", h));
		return button;
	}

	static exSpriteFont MenuText(string name, Transform parent, Vector3 pos)
	{
		exSpriteFont font = new exSpriteFont();
		Obj(name, parent, new MeshFilter { sharedMesh = new Mesh() }, new MeshRenderer(), font).transform.localPosition = pos;
		return font;
	}

	static ModelSheme MenuModel(string name, Transform parent, int named)
	{
		ModelSheme m = new ModelSheme();
		GameObject go = Obj(name, parent);
		m.namedObjects = new Transform[named];
		for (int i = 0; i < named; i++)
			m.namedObjects[i] = Obj(name + " node" + i, go.transform).transform;
		StandIn.Add(go, m);
		return m;
	}

	static partial void MenuPrefabs()
	{
		string[] names = { "music_gold", "music_gold_pushed", "sound_gold", "sound_gold_pushed", "sound_on", "sound_off", "info", "info_pushed", "gdyx", "gdyx2",
			"full_screen", "full_screen_pushed", "statue_jin", "statue_yin", "statue_tong", "statue_stone", "star_jin", "star_yin", "star_tong",
			"statueSurvivalUnlock", "statueSurvivalLock", "levelpic0", "levelpic1", "levelpic2", "levelpic3", "levelpic4", "levelpic5" };
		s_MenuAtlas = new exAtlas { elements = Array.ConvertAll(names, n => new exAtlas.Element { name = n }) };
		// The menu theme and the click sound, added to the sounds prefab the run registers.
		SoundsManager sounds = (Resources.Load("SoundsManager") as GameObject)?.GetComponent<SoundsManager>();
		if (sounds != null)
		{
			AudioClip click = new AudioClip { name = "click", length = 0.2f };
			AudioClip theme = new AudioClip { name = "theme_menu", length = 60f };
			MenuSet(sounds, "names", new[] { "Button/click", "Music/theme_menu" }, "folders", new[] { "Button" }, "foldersFileCount", new[] { 1 }, "folderOffset", new[] { 0 }, "foldersSounds", new[] { click, theme });
		}
	}

	// Sounds, music and the box-button listener, which every menu scene has.
	static void MenuCommon()
	{
		Obj("BoxButtonListener", null, new BoxButtonListener());
		Obj("Sounds", null, new SoundsPlayer(), new UISourcesStorage());
		Obj("Music", null, new MusicPlayer(), new MusicStarter());
	}

	static partial void MainMenuObjects(Transform ui)
	{
		MenuCommon();
		Obj("MenuScreenManager", null, new MenuScreenManager());
		MenuSprite("MainMenuToner", ui, new Vector3(0f, 0f, -4f), 1f, 1f, new MainMenuToner());
		// The play button sits on the menu animation: model 3 under the button root (model 4).
		ModelSheme[] clips = new ModelSheme[5];
		GameObject animGo = Obj("MenuBgAnim", ui);
		for (int i = 0; i < clips.Length; i++)
			clips[i] = MenuModel(i == 3 ? "MainMenuPlayButton" : "MenuClip" + i, animGo.transform, 1);
		StandIn.Add(clips[3].gameObject, MenuSet(new MainMenuPlayButton(), "button", clips[3], "offset_x", -0.5f, "offset_y", -0.5f, "width", 1f, "height", 1f));
		MenuBgAnim anim = StandIn.Add(animGo, MenuSet(new MenuBgAnim(), "animClips", clips));
		GameObject bg = MenuSprite("MainMenuBackground", ui, Vector3.zero, 2f, 2f);
		Transform b = bg.transform;
		MainMenuMusicButton music = MenuButton("MainMenuMusicButton", b, new Vector3(1.2f, 0.7f, -1f), 0.4f, 0.4f, new MainMenuMusicButton());
		MainMenuSoundButton sound = MenuButton("MainMenuSoundButton", b, new Vector3(1.2f, 0.35f, -1f), 0.4f, 0.4f, new MainMenuSoundButton());
		MainMenuInfoButton info = MenuButton("MainMenuInfoButton", b, new Vector3(1.2f, 0f, -1f), 0.4f, 0.4f, new MainMenuInfoButton());
		MenuButton("MainMenuMoreGameButton", b, new Vector3(1.2f, -0.35f, -1f), 0.4f, 0.4f, new MainMenuMoreGameButton());
		MenuButton("MainMenuFullscreenButton", b, new Vector3(1.2f, -0.7f, -1f), 0.4f, 0.4f, new MainMenuFullscreenButton());
		StandIn.Add(bg, MenuSet(new MainMenuBackground(), "musicButton", music, "soundButton", sound, "infoButton", info, "anim", anim));
		// Exit and help place themselves along the bottom edge in Start.
		MenuButton("MainMenuExitButton", ui, new Vector3(0f, -0.85f, -1f), 0.3f, 0.2f, new MainMenuExitButton(), new exSpriteFont());
		MenuButton("MainMenuHelpButton", ui, new Vector3(0f, -0.85f, -1f), 0.3f, 0.2f, new MainMenuHelpButton(), new exSpriteFont());
		// The info panel: a close plate behind, the scroll plate and a link.
		GameObject infoGo = Obj("Info", ui, new Interpolator());
		infoGo.transform.localPosition = new Vector3(0f, 0f, -5f);
		InfoPlate plate = MenuButton("InfoPlate", infoGo.transform, Vector3.zero, 1f, 1f, new InfoPlate());
		InfoTooltipPlate tooltip = MenuButton("InfoTooltipPlate", infoGo.transform, Vector3.zero, 1f, 1f, new InfoTooltipPlate());
		MenuButton("InfoSupport", infoGo.transform, new Vector3(0f, 0.5f, -1f), 1f, 0.3f, new InfoSupport());
		StandIn.Add(infoGo, MenuSet(new Info(), "plate", plate, "tooltipPlate", tooltip));
	}

	// A level statue: its sprite is the hit box; stars and number on it.
	static LevelSelected MenuLevel(Transform parent, int id, Vector3 pos)
	{
		string name = id == Constants.LEVEL_SURVIVAL ? "LevelSurvival" : "Level" + id;
		GameObject go = MenuSprite(name, parent, pos, 0.4f, 0.5f, new LevelStruct { Id = id, Name = name, Missions = new[] { name + " mission 1", name + " mission 2", name + " mission 3" }, AwardsCoins = new[] { 100, 200, 300 } });
		exSprite[] stars = new exSprite[3];
		for (int i = 0; i < 3; i++)
			stars[i] = MenuSprite(name + "Star" + i, go.transform, new Vector3(-0.1f + 0.1f * i, 0.3f, -0.1f), 0.08f, 0.08f).GetComponent<exSprite>();
		return StandIn.Add(go, new LevelSelected { stars = stars, id = MenuText(name + "Number", go.transform, new Vector3(0f, -0.3f, -0.1f)) });
	}

	static partial void LevelSelectObjects(Transform ui)
	{
		MenuCommon();
		// The rivals' flags the level start waits for (hidden while no rival is known).
		FlagPlayer[] flags = new FlagPlayer[8];
		for (int i = 0; i < flags.Length; i++)
		{
			GameObject flag = MenuSprite("Flag" + i, ui, new Vector3(0f, -5f, 0f), 0.1f, 0.1f, new BoxCollider());
			flags[i] = StandIn.Add(flag, new FlagPlayer { FlagBg = flag.GetComponent<exSprite>(), Avatar = flag.GetComponent<MeshRenderer>() });
		}
		Obj("FlagStatics", null, new FlagStatics { TenFlag = flags });
		LevelSelected[] levels = new LevelSelected[5];
		for (int i = 0; i < levels.Length; i++)
			levels[i] = MenuLevel(ui, i + 1, new Vector3(-1.35f + 0.5f * i, 0.35f, 0f));
		LevelSelected survival = MenuLevel(ui, Constants.LEVEL_SURVIVAL, new Vector3(1.35f, 0.35f, 0f));
		// The level's info card: title, missions, stars, picture and its buttons; while it shows, the pixel plate over the
		// statues' row takes their taps.
		MenuSprite("LevelPixel", ui, new Vector3(0f, 0.35f, -0.5f), 3.4f, 0.6f, new LevelPixel());
		GameObject card = Obj("LevelInfo", ui, new LevelIntroInterpolator());
		card.transform.localPosition = new Vector3(0f, 0f, -6f);
		Transform c = card.transform;
		exSprite[] stars = new exSprite[3];
		exSpriteFont[] missions = new exSpriteFont[3];
		for (int i = 0; i < 3; i++)
		{
			stars[i] = MenuSprite("LevelInfoStar" + i, c, new Vector3(-0.2f + 0.2f * i, 0.5f, 0f), 0.15f, 0.15f).GetComponent<exSprite>();
			missions[i] = MenuText("LevelInfoMission" + i, c, new Vector3(0f, 0.2f - 0.15f * i, 0f));
		}
		LBButton[] internet =
		{
			MenuButton("LevelConnectButton", c, new Vector3(-0.6f, -0.6f, -0.1f), 0.4f, 0.2f, new LevelConnectButton()),
			MenuButton("LevelPracticeButton", c, new Vector3(0f, -0.6f, -0.1f), 0.4f, 0.2f, new LevelPracticeButton()),
			MenuButton("LevelPlayButton", c, new Vector3(0.6f, -0.6f, -0.1f), 0.4f, 0.2f, new LevelPlayButton()),
		};
		Obj("LevelControl", null, new LevelControl
		{
			closeButton = MenuButton("LevelCloseButton", c, new Vector3(0.9f, 0.7f, -0.1f), 0.2f, 0.2f, new LevelControlCloseBtn()),
			loadingText = MenuText("LevelLoadingText", c, new Vector3(0f, -0.8f, 0f)),
			Levels = levels, survival = survival.gameObject, Shine = MenuSprite("LevelShine", ui, Vector3.zero, 0.5f, 0.6f),
			levelInter = card.GetComponent<LevelIntroInterpolator>(), titleId = MenuText("LevelInfoTitle", c, new Vector3(0f, 0.8f, 0f)),
			titleName = MenuText("LevelInfoName", c, new Vector3(0f, 0.65f, 0f)), missions = missions, stars = stars,
			levelPic = MenuSprite("LevelInfoPicture", c, new Vector3(-0.8f, 0.3f, 0f), 0.4f, 0.4f).GetComponent<exSprite>(),
			highscore = MenuText("LevelInfoHighscore", c, new Vector3(0f, -0.3f, 0f)), InternetBtn = internet,
			caution = MenuText("LevelInfoCaution", c, new Vector3(0f, -0.45f, 0f)),
		});
	}

	static partial void LoadingObjects(Transform ui)
	{
		Obj("BoxButtonListener", null, new BoxButtonListener());
		GameObject hints = Obj("LoadingHints", null);
		GameObject sheepGo = Obj("LoadingSheep", hints.transform);
		Animation loading = new Animation(), tap = new Animation();
		GameObject loadingGo = Obj("Loading", sheepGo.transform, loading), tapGo = Obj("Tap", sheepGo.transform, tap);
		foreach (string clip in new[] { "loading", "loading_xiaoshi2" })
			loading.AddClip(new AnimationClip { name = clip, length = 1f }, clip);
		tap.AddClip(new AnimationClip { name = "tip", length = 1f }, "tip");
		LoadingSheep sheep = MenuSet(new LoadingSheep { loading = loadingGo, tap = tapGo },
			"wheel", MenuModel("Wheel", sheepGo.transform, 0), "sheep", MenuModel("Sheep", sheepGo.transform, 0), "loadingText", MenuText("SheepText", sheepGo.transform, Vector3.zero));
		StandIn.Add(sheepGo, sheep);
		StandIn.Add(hints, MenuSet(new LoadingHints(), "loadingText", MenuText("LoadingText", hints.transform, Vector3.zero), "lSheep", sheep));
	}

	static partial void RunMenus(Transform ui)
	{
		if (BoxButtonListener.GetInstance() == null)
			Obj("BoxButtonListener", null, new BoxButtonListener());
	}
}
