// The menus' part of the scenes: the main menu's buttons and info panel, the level select, the loading screen, and the
// pause menu and result screens of "DefaultScene"; blank art. UI camera: orthographic size 7 (UISize), so the view is
// x -11.67..11.67, y -7..7; positions and sizes here are in units of UISize (x -1.67..1.67, y -1..1), which the helpers
// and UIPos multiply by it.
using System;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	static exAtlas s_MenuAtlas;

	// A blank sprite of w x h world units on the menu atlas, with its mesh; more components after it.
	static GameObject MenuSprite(string name, Transform parent, Vector3 pos, float w, float h, params Component[] more)
	{
		exSprite sprite = Fields(new exSprite { width = w * UISize, height = h * UISize }, "atlas_", s_MenuAtlas, "index_", 0);
		GameObject go = Obj(name, parent, new MeshFilter { sharedMesh = new Mesh() }, new MeshRenderer(), sprite);
		go.transform.localPosition = UIPos(pos);
		foreach (Component c in more)
			StandIn.Add(go, c);
		return go;
	}

	// A box button centred on its object, with a sprite and the child sprite icon buttons scale by.
	static T MenuButton<T>(string name, Transform parent, Vector3 pos, float w, float h, T button, params Component[] more) where T : BoxButton
	{
		GameObject go = MenuSprite(name, parent, pos, w, h, more);
		MenuSprite(name + "Icon", go.transform, Vector3.zero, w, h);
		StandIn.Add(go, Fields(button, "offset_x", -w * UISize / 2f, "offset_y", -h * UISize / 2f, "width", w * UISize, "height", h * UISize));
		return button;
	}

	static exSpriteFont MenuText(string name, Transform parent, Vector3 pos)
	{
		exSpriteFont font = new exSpriteFont();
		Obj(name, parent, new MeshFilter { sharedMesh = new Mesh() }, new MeshRenderer(), font).transform.localPosition = UIPos(pos);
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
			"statueSurvivalUnlock", "statueSurvivalLock", "music_on", "music_off",
			"menu", "menu_pushed", "shared_sreen", "shared_sreen_pushed", "retry", "retry_pushed", "gameover_next_lvl", "gameover_next_lvl_pushed", "gameover_retry", "gameover_retry_pushed",
			"endless_button", "endless_button_pushed", "leaderboard_on", "leaderboard_off", "big_star", "big_starGray", "mk", "unlink", "a0pixel",
			"button_animation_1", "button_animation_2", "button_animation_3", "button_animation_4", "button_animation_5", "levelpic0", "levelpic1", "levelpic2", "levelpic3", "levelpic4", "levelpic5", "fb", "fb_pushed" };
		s_MenuAtlas = new exAtlas { elements = Array.ConvertAll(names, n => new exAtlas.Element { name = n }) };
		// The level packs' level lists (the missions each level plays), unless the run has them.
		int[] sizes = { 1, 5, 5, 5, 7, 7, 7, 7 };
		for (int i = 0; i < sizes.Length; i++)
		{
			string pack = ((Constants.LevelPack)i).ToString();
			if (Resources.Load(LevelPack.RootPath + pack) == null)
			{
				string[] levels = new string[sizes[i]];
				for (int j = 0; j < levels.Length; j++)
				{
					string level = levels[j] = pack + "_" + (j + 1);
					// Each level is a mission scene: a row of coins to collect.
					if (i > 0 && Resources.Load("_scenes/_missions/" + level) == null)
						Resources.Register("_scenes/_missions/" + level, StandIn.Asset(() => Obj(level, null, Fields(new SceneInfo(), "preprocessedPos", new[] { new Vector2(5f, 1f), new Vector2(8f, 1f), new Vector2(11f, 1f) },
							"preprocessedTrg", new[] { 0f, 0f, 0f }, "preprocessedIDs", new[] { "_obstacles/Coin", "_obstacles/Coin", "_obstacles/Coin" }, "preprocessedSpd", new[] { 0f, 0f, 0f },
							"preprocessedFrz", new[] { false, false, false }, "xOffsetRight", 30f, "priority", 1))));
				}
				int type = i;
				Resources.Register(LevelPack.RootPath + pack, StandIn.Asset(() => Obj(pack, null, Fields(new LevelPack(), "levels", levels, "levelPackType", type))));
			}
		}
		// The menu theme and the click sound, added to the sounds prefab the run registers.
		SoundsManager sounds = (Resources.Load("SoundsManager") as GameObject)?.GetComponent<SoundsManager>();
		if (sounds != null)
		{
			AudioClip click = new AudioClip { name = "click", length = 0.2f };
			AudioClip theme = new AudioClip { name = "theme_menu", length = 60f };
			Fields(sounds, "names", new[] { "Button/click", "Music/theme_menu" }, "folders", new[] { "Button" }, "foldersFileCount", new[] { 1 }, "folderOffset", new[] { 0 }, "foldersSounds", new[] { click, theme });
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
		// The account button (it opens the account menu, or the messages when some are unread).
		MenuAccountButton(ui);
		MenuSprite("MainMenuToner", ui, new Vector3(0f, 0f, -4f), 1f, 1f, new MainMenuToner());
		// The play button sits on the menu animation: model 3 under the button root (model 4); its box clear of the buttons' column.
		ModelSheme[] clips = new ModelSheme[5];
		GameObject animGo = Obj("MenuBgAnim", ui);
		for (int i = 0; i < clips.Length; i++)
			clips[i] = MenuModel(i == 3 ? "MainMenuPlayButton" : "MenuClip" + i, animGo.transform, 1);
		StandIn.Add(clips[3].gameObject, Fields(new MainMenuPlayButton(), "button", clips[3], "offset_x", -0.15f * UISize, "offset_y", -0.15f * UISize, "width", 0.3f * UISize, "height", 0.3f * UISize));
		MenuBgAnim anim = StandIn.Add(animGo, Fields(new MenuBgAnim(), "animClips", clips));
		GameObject bg = MenuSprite("MainMenuBackground", ui, Vector3.zero, 2f, 2f);
		Transform b = bg.transform;
		MainMenuMusicButton music = MenuButton("MainMenuMusicButton", b, new Vector3(1.2f, 0.7f, -1f), 0.4f, 0.4f, new MainMenuMusicButton());
		MainMenuSoundButton sound = MenuButton("MainMenuSoundButton", b, new Vector3(1.2f, 0.35f, -1f), 0.4f, 0.4f, new MainMenuSoundButton());
		MainMenuInfoButton info = MenuButton("MainMenuInfoButton", b, new Vector3(1.2f, 0f, -1f), 0.4f, 0.4f, new MainMenuInfoButton());
		MenuButton("MainMenuMoreGameButton", b, new Vector3(1.2f, -0.35f, -1f), 0.4f, 0.4f, new MainMenuMoreGameButton());
		MenuButton("MainMenuFullscreenButton", b, new Vector3(1.2f, -0.7f, -1f), 0.4f, 0.4f, new MainMenuFullscreenButton());
		MainMenuFacebookButton facebook = MenuButton("MainMenuFacebookButton", b, new Vector3(-1.2f, -0.35f, -1f), 0.4f, 0.4f, new MainMenuFacebookButton());
		StandIn.Add(bg, Fields(new MainMenuBackground(), "musicButton", music, "soundButton", sound, "infoButton", info, "facebookButton", facebook, "anim", anim));
		// Exit and help place themselves along the bottom edge in Start.
		MenuButton("MainMenuExitButton", ui, new Vector3(0f, -0.85f, -1f), 0.3f, 0.2f, new MainMenuExitButton(), new exSpriteFont());
		MenuButton("MainMenuHelpButton", ui, new Vector3(0f, -0.85f, -1f), 0.3f, 0.2f, new MainMenuHelpButton(), new exSpriteFont());
		// The info panel: a close plate behind, the scroll plate and a link.
		GameObject infoGo = Obj("Info", ui, new Interpolator());
		infoGo.transform.localPosition = new Vector3(0f, 0f, -5f);
		InfoPlate plate = MenuButton("InfoPlate", infoGo.transform, Vector3.zero, 1f, 1f, new InfoPlate());
		InfoTooltipPlate tooltip = MenuButton("InfoTooltipPlate", infoGo.transform, Vector3.zero, 1f, 1f, new InfoTooltipPlate());
		MenuButton("InfoSupport", infoGo.transform, new Vector3(0f, 0.5f, -1f), 1f, 0.3f, new InfoSupport());
		// The version over it; the terms and privacy links under it, then the makers' and the social pages, which scroll into view.
		StandIn.Add(MenuText("InfoVersion", infoGo.transform, new Vector3(0f, 0.85f, -1f)).gameObject, new InfoVersion());
		MenuButton("InfoEULA", infoGo.transform, new Vector3(0f, 0.25f, -1f), 1f, 0.3f, new InfoEULA());
		MenuButton("InfoPrivacy", infoGo.transform, new Vector3(0f, -0.35f, -1f), 1f, 0.3f, new InfoPrivacy());
		InfoButton[] credits = { new InfoElsaRex(), new InfoKongregate(), new InfoUnity(), new InfoZalrivik(), new InfoFacebook(), new InfoTwitter() };
		for (int i = 0; i < credits.Length; i++)
			MenuButton(credits[i].GetType().Name, infoGo.transform, new Vector3(0f, -0.6f - 0.2f * i, -1f), 0.6f, 0.1f, credits[i]);
		StandIn.Add(infoGo, Fields(new Info(), "plate", plate, "tooltipPlate", tooltip));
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
		// Back to the menu (it places itself in the top left corner, left of the coin plate's button), the account button, and
		// the market with its coin plate, which opens over the statues.
		MenuButton("LevelBackBtn", ui, new Vector3(-1.5f, 0.85f, -1f), 0.2f, 0.2f, Fields(new LevelBackBtn(), "CameraUI", ui.GetComponent<Camera>()));
		MenuAccountButton(ui);
		Market(ui, false);
		CoinPlate(ui);
		LevelSelected[] levels = new LevelSelected[5];
		for (int i = 0; i < levels.Length; i++)
			levels[i] = MenuLevel(ui, i + 1, new Vector3(-1.35f + 0.5f * i, 0.35f, 0f));
		LevelSelected survival = MenuLevel(ui, Constants.LEVEL_SURVIVAL, new Vector3(1.35f, 0.35f, 0f));
		// The level's info card: title, missions, stars, picture and its buttons; while it shows, the pixel plate over the
		// statues' row takes their taps.
		MenuSprite("LevelPixel", ui, new Vector3(0f, 0.35f, -0.5f), 3.4f, 0.6f, new LevelPixel());
		// The card waits below the screen and slides up to its middle.
		Vector3 cardOff = new Vector3(0f, -2.2f * UISize, -6f);
		GameObject card = Obj("LevelInfo", ui);
		card.transform.localPosition = cardOff;
		StandIn.Add(card, Fields(new LevelIntroInterpolator(), "positionFrom", cardOff, "positionTo", new Vector3(0f, 0f, -6f)));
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
		LoadingSheep sheep = Fields(new LoadingSheep { loading = loadingGo, tap = tapGo },
			"wheel", MenuModel("Wheel", sheepGo.transform, 0), "sheep", MenuModel("Sheep", sheepGo.transform, 0), "loadingText", MenuText("SheepText", sheepGo.transform, Vector3.zero));
		StandIn.Add(sheepGo, sheep);
		// The hint pictures: one per level pack, and the four lessons (copied onto the screen when chosen).
		object[] fields = { "loadingText", MenuText("LoadingText", hints.transform, Vector3.zero), "lSheep", sheep };
		foreach (string hint in new[] { "runner", "barrier", "sheep", "powerlifter", "ropers", "bullman", "hermes", "tutor1", "tutor2", "tutor3", "tutor4" })
		{
			GameObject picture = MenuSprite("Hint_" + hint, hints.transform, new Vector3(0f, 0f, 1f), 2f, 1.5f);
			picture.GetComponent<exSprite>().enabled = false;
			fields = fields.Concat(new object[] { hint, picture }).ToArray();
		}
		StandIn.Add(hints, Fields(new LoadingHints(), fields));
	}

	// A slide-in for the in-game menus: linear, quick.
	static Interpolator MenuSlide()
	{
		return Fields(new Interpolator(), "curve", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f)), "speed", 3f);
	}

	// A tooltip panel's parts: top, middle, bottom and paper sprites, the header plate with its text, the sheep with
	// its wing (its rotation point a child) and the main text.
	static void MenuTooltipParts(GameObject panel, out exSprite top, out exSprite middle, out exSprite bottom, out exSprite paper, out Transform sheeps, out exSpriteFont text)
	{
		Transform t = panel.transform;
		top = MenuSprite(panel.name + "Top", t, new Vector3(0f, 0.6f, 0f), 1.6f, 0.2f).GetComponent<exSprite>();
		middle = MenuSprite(panel.name + "Middle", t, Vector3.zero, 1.6f, 1f).GetComponent<exSprite>();
		bottom = MenuSprite(panel.name + "Bottom", t, new Vector3(0f, -0.6f, 0f), 1.6f, 0.2f).GetComponent<exSprite>();
		paper = MenuSprite(panel.name + "Paper", t, new Vector3(0f, 0f, -0.1f), 1.4f, 0.9f).GetComponent<exSprite>();
		GameObject head = MenuSprite(panel.name + "Head", t, new Vector3(0f, 0.75f, -0.1f), 0.8f, 0.2f, new InGameToolTipHead());
		MenuText(panel.name + "HeadText", head.transform, new Vector3(0f, 0f, -0.1f));
		sheeps = Obj(panel.name + "Sheeps", t).transform;
		GameObject wing = MenuSprite(panel.name + "Wing", sheeps, new Vector3(0.7f, 0.7f, -0.1f), 0.2f, 0.2f);
		StandIn.Add(wing, Fields(new SheepWingsTooltip(), "rotationPoint", Obj(panel.name + "WingPoint", wing.transform).transform));
		text = MenuText(panel.name + "Text", t, new Vector3(0f, 0.4f, -0.1f));
	}

	// The pause menu of a run: the toner, its buttons (slide in from the left) and the tooltip panel with hints or missions.
	static void PauseMenu(Transform ui)
	{
		MenuSprite("InGamePauseMenu", ui, new Vector3(0f, 0f, -3f), 3.4f, 2f, new InGamePauseMenu());
		MenuButton("InGameResume", ui, new Vector3(-1.2f, 0.4f, -4f), 0.5f, 0.3f, new InGameResume(), MenuSlide());
		MenuButton("InGameRetry", ui, new Vector3(-1.2f, 0f, -4f), 0.5f, 0.3f, new InGameRetry(), MenuSlide());
		MenuButton("InGameQuit", ui, new Vector3(-1.2f, -0.4f, -4f), 0.5f, 0.3f, new InGameQuit(), MenuSlide());
		MenuButton("InGameMusic", ui, new Vector3(-1.4f, -0.8f, -4f), 0.3f, 0.3f, new InGameMusic(), MenuSlide());
		MenuButton("InGameSound", ui, new Vector3(-1f, -0.8f, -4f), 0.3f, 0.3f, new InGameSound(), MenuSlide());
		Obj("Hints", ui, new Hints());
		GameObject tip = Obj("InGameTooltip", ui, MenuSlide());
		tip.transform.localPosition = UIPos(new Vector3(0.5f, 0f, -4f));
		MenuTooltipParts(tip, out exSprite top, out exSprite middle, out exSprite bottom, out exSprite paper, out Transform sheeps, out exSpriteFont text);
		Transform t = tip.transform;
		StandIn.Add(tip, Fields(new InGameTooltip(), "paper", paper, "scrolls", new[] { MenuScroll("InGameScroll0", t, new Vector3(0f, 0.3f, -0.2f)), MenuScroll("InGameScroll1", t, new Vector3(0f, 0f, -0.2f)), MenuScroll("InGameScroll2", t, new Vector3(0f, -0.3f, -0.2f)) }, "top", top, "bottom", bottom, "middle", middle, "sheeps", sheeps, "mainText", text));
	}

	// A mission scroll bound to an objective slot: icon with its stars, progress bar, text, back and buy-out buttons, stamp and title.
	static inGameScroll MenuScroll(string name, Transform parent, Vector3 pos)
	{
		GameObject go = MenuSprite(name, parent, pos, 1.2f, 0.3f, MenuSlide());
		Transform t = go.transform;
		GameObject icon = MenuSprite(name + "Icon", t, new Vector3(-0.5f, 0f, -0.1f), 0.2f, 0.2f);
		exSprite[] stars = new exSprite[3];
		for (int i = 0; i < 3; i++)
			stars[i] = MenuSprite("Star" + (i + 1), icon.transform, new Vector3(-0.05f + 0.05f * i, -0.1f, -0.1f), 0.05f, 0.05f).GetComponent<exSprite>();
		StandIn.Add(icon, new IconController());
		GameObject bar = Obj(name + "Progress", t);
		StandIn.Add(bar, Fields(new InGameScrollProgressBar(), "fill", MenuSprite(name + "ProgressFill", bar.transform, new Vector3(0f, -0.1f, -0.1f), 0.8f, 0.05f).GetComponent<exSprite>()));
		MenuButton(name + "Back", t, new Vector3(0.5f, 0f, -0.1f), 0.15f, 0.15f, new InGameScrollBackButton());
		MenuButton(name + "Cancel", t, new Vector3(-0.1f, 0f, -0.1f), 0.9f, 0.3f, new InGameCancelMissionButton());
		GameObject title = Obj(name + "Tittle", t);
		InGameScrollTittle tittle = StandIn.Add(title, Fields(new InGameScrollTittle(), "icon", MenuSprite(name + "TittleIcon", title.transform, new Vector3(0.4f, 0.15f, -0.1f), 0.1f, 0.1f).GetComponent<exSprite>(),
			"text", MenuText(name + "TittleText", title.transform, new Vector3(0.5f, 0.15f, -0.1f))));
		return StandIn.Add(go, Fields(new inGameScroll(), "icon", icon.GetComponent<IconController>(), "progressBar", bar.GetComponent<InGameScrollProgressBar>(), "text", MenuText(name + "Text", t, new Vector3(0f, 0f, -0.1f)),
			"backButton", t.Find(name + "Back").GetComponent<InGameScrollBackButton>(), "starsArray", stars, "wellDoneSprite", MenuSprite(name + "WellDone", t, new Vector3(0.4f, 0f, -0.2f), 0.2f, 0.2f).GetComponent<exSprite>(), "tittle", tittle));
	}

	// A result-screen button: its sprite with the plate under it (child 0), sliding in, and the glow that runs over it when asked.
	static T MenuResultButton<T>(string name, Transform parent, Vector3 pos, T button, bool glow) where T : BoxButton
	{
		MenuButton(name, parent, pos, 0.4f, 0.3f, button, MenuSlide());
		if (glow)
			MenuSprite(name + "Glow", button.transform, new Vector3(0f, 0f, -0.1f), 0.4f, 0.3f, new ButtonAnimation());
		return button;
	}

	// The account button of the run's top bar, which the result screen shows and hides with its badge.
	static void MenuAccountButton(Transform ui)
	{
		GameObject mk = MenuSprite("MK", ui, new Vector3(-1.4f, 0.85f, -1f), 0.25f, 0.25f);
		GameObject badge = Obj("MKBadge", mk.transform);
		badge.transform.localPosition = Vector3.zero;
		MenuSprite("MKBadgeSprite", badge.transform, new Vector3(0.1f, 0.1f, -0.1f), 0.1f, 0.1f);
		exSpriteFont badgeText = MenuText("MKBadgeText", badge.transform, new Vector3(0.1f, 0.1f, -0.2f));
		exSprite plate = MenuSprite("MKPlate", mk.transform, Vector3.zero, 0.25f, 0.25f).GetComponent<exSprite>();
		StandIn.Add(mk, Fields(new MainMenuMKButton { badge = badge, badgeText = badgeText }, "plate", plate, "CameraUI", ui.GetComponent<Camera>()));
	}

	// The rows a leaderboard list pages through: a blank row above, the six its 9-unit view holds (1.5 units each, the view
	// 3.7 down to -5.3 in world units) and one below. Each: its plate (the row's sprite), avatar, rank, name and score, the top
	// three's crown and frame, the arrow and the current player's shine.
	static LeaderboardRecord[] MenuRecords(string name, Transform parent)
	{
		LeaderboardRecord[] rows = new LeaderboardRecord[8];
		for (int i = 0; i < rows.Length; i++)
		{
			string row = name + i;
			Material mat = Mat();
			GameObject go = MenuSprite(row, parent, new Vector3(0f, (4.5f - 1.5f * i) / UISize, 0f), 2f, 1.5f / UISize);
			go.renderer.sharedMaterial = mat;
			Transform t = go.transform;
			exSprite Part(string part, Transform under, float x) { return MenuSprite(row + part, under, new Vector3(x, 0f, -0.1f), 0.15f, 0.15f).GetComponent<exSprite>(); }
			exSpriteFont Label(string part, float x) { exSpriteFont f = MenuText(row + part, t, new Vector3(x, 0f, -0.1f)); f.renderer.sharedMaterial = mat; return f; }
			exSprite up = Part("FrameUp", t, -0.5f);
			rows[i] = StandIn.Add(go, Fields(new LeaderboardRecord(), "avatarRenderer", Obj(row + "Avatar", t, new MeshFilter(), new MeshRenderer()).renderer, "positionText", Label("Rank", -0.8f),
				"nameText", Label("Name", -0.2f), "recordText", Label("Score", 0.6f), "avatarPlate", Part("AvatarPlate", t, -0.5f), "crown", Part("Crown", t, -0.65f), "avatarFrameUp", up,
				"avatarFrameDown", Part("FrameDown", up.transform, 0f), "avatarFrameLeft", Part("FrameLeft", up.transform, 0f), "avatarFrameRight", Part("FrameRight", up.transform, 0f),
				"arrow", Part("Arrow", t, 0.9f), "shine", Part("Shine", t, 0f).transform));
		}
		return rows;
	}

	// The leaderboard panel: its tooltip plate, the scroll of records with its share button, the empty screen, the plate and the close button.
	static void MenuLeaderboard(Transform ui)
	{
		GameObject lb = Obj("Leaderboard", ui, MenuSlide());
		lb.transform.localPosition = new Vector3(0f, 0f, -6f);
		GameObject tooltip = MenuSprite("LeaderboardTooltip", lb.transform, Vector3.zero, 2.4f, 1.6f);
		GameObject scroll = Obj("LeaderboardScroll", lb.transform);
		Transform world = Obj("RecordsWorld", scroll.transform).transform, friend = Obj("RecordsFriend", scroll.transform).transform;
		StandIn.Add(scroll, Fields(new LBScrollManager(), "recordsWorldParent", world, "recordsFriendParent", friend,
			"recordsWorld", MenuRecords("RecordWorld", world), "recordsFriend", MenuRecords("RecordFriend", friend)));
		MenuSprite("LeaderboardEmpty", lb.transform, new Vector3(0f, 0f, -0.1f), 2f, 1f, new LBEmptyScreen());
		MenuButton("LeaderboardPlate", lb.transform, new Vector3(0f, -0.9f, -0.1f), 1f, 0.2f, new LBButtonPlate());
		MenuButton("LeaderboardClose", lb.transform, new Vector3(1.1f, 0.7f, -0.1f), 0.2f, 0.2f, new LBCloseButton());
		// The scroll shows its buttons with the records: share to WeiXin.
		MenuButton("MKWeixinButton", scroll.transform, new Vector3(0.8f, -0.9f, -0.1f), 0.3f, 0.2f, new MKWeixinButton());
		StandIn.Add(lb, Fields(new LeaderboardManager(), "tooltip", tooltip.transform));
	}

	// A star of the level-end screen: the star sprite with its eyes, happy and sad faces and two wings.
	static GameOverStar MenuStar(Transform parent, string name, Vector3 pos)
	{
		GameObject go = MenuSprite(name, parent, pos, 0.3f, 0.3f, MenuSlide());
		Transform t = go.transform;
		exSprite[] wings = { MenuSprite(name + "WingL", t, new Vector3(-0.2f, 0.1f, 0.1f), 0.1f, 0.1f, new GameOverStarSheepWing()).GetComponent<exSprite>(),
			MenuSprite(name + "WingR", t, new Vector3(0.2f, 0.1f, 0.1f), 0.1f, 0.1f, new GameOverStarSheepWing()).GetComponent<exSprite>() };
		return StandIn.Add(go, Fields(new GameOverStar(), "Eyes", new[] { Obj(name + "Eyes", t).transform },
			"sadExSprites", new[] { MenuSprite(name + "Sad", t, new Vector3(0f, 0f, -0.1f), 0.2f, 0.1f).GetComponent<exSprite>() },
			"happeExSprites", new[] { MenuSprite(name + "Happy", t, new Vector3(0f, 0f, -0.1f), 0.2f, 0.1f).GetComponent<exSprite>() }, "wings", wings));
	}

	// A row of digits on the run's digit atlas.
	static Digit[] MenuDigits(string name, Transform parent, int count, float y)
	{
		Digit[] digits = new Digit[count];
		for (int i = 0; i < count; i++)
		{
			digits[i] = new Digit();
			RunSprite(name + i, parent, digits[i]).transform.localPosition = UIPos(new Vector3(0.3f - 0.1f * i, y, -0.1f));
		}
		return digits;
	}

	// The level-end screens: the story and pack levels' stars, coins, tricks and buttons, and the survival result screen
	// (missions, leaderboard switch, quit, share, replay, next).
	static void ResultScreens(Transform ui)
	{
		MenuAccountButton(ui);
		MenuLeaderboard(ui);
		GameObject levelMenu = Obj("LevelInGameMenu", ui);
		StandIn.Add(levelMenu, Fields(new LevelInGameMenu(), "pauseText", MenuText("LevelPauseText", levelMenu.transform, new Vector3(0f, 0.8f, -4f))));
		GameObject levelTip = Obj("LevelInGameTooltip", ui, MenuSlide());
		levelTip.transform.localPosition = UIPos(new Vector3(0.5f, 0f, -4f));
		MenuTooltipParts(levelTip, out exSprite top, out exSprite middle, out exSprite bottom, out exSprite paper, out Transform sheeps, out exSpriteFont text);
		// The story level's three missions: each scroll its mission's text, its star and the "well done" stamp.
		LevelInGameScroll[] levelScrolls = new LevelInGameScroll[3];
		for (int i = 0; i < 3; i++)
		{
			Transform scroll = MenuSprite("LevelScroll" + i, levelTip.transform, new Vector3(0f, 0.3f - 0.3f * i, -0.2f), 1.2f, 0.3f).transform;
			levelScrolls[i] = StandIn.Add(scroll.gameObject, Fields(new LevelInGameScroll(), "scrollId", i, "starPic", MenuStar(scroll, "LevelScroll" + i + "Star", new Vector3(-0.5f, 0f, -0.1f)),
				"text", MenuText("LevelScroll" + i + "Text", scroll, new Vector3(0f, 0f, -0.1f)), "wellDoneSprite", MenuSprite("LevelScroll" + i + "WellDone", scroll, new Vector3(0.4f, 0f, -0.2f), 0.2f, 0.2f).GetComponent<exSprite>()));
		}
		StandIn.Add(levelTip, Fields(new LevelInGameTooltip { headText = levelTip.transform.Find("LevelInGameTooltipHead/LevelInGameTooltipHeadText").GetComponent<exSpriteFont>() },
			"paper", paper, "scrolls", levelScrolls, "top", top, "bottom", bottom, "middle", middle, "sheeps", sheeps, "mainText", text));
		// Pack levels' end: stars, coins, the tricks picture and the buttons.
		GameObject stars = Obj("GameOverStars", ui);
		stars.transform.localPosition = new Vector3(0f, 0f, -4f);
		StandIn.Add(stars, Fields(new GameOverStars(), "starsSprites", Array.ConvertAll(new[] { 0, 1, 2 }, i => MenuStar(stars.transform, "GameOverStar" + i, new Vector3(-0.5f + 0.5f * i, 0.5f, 0f)))));
		GameObject coins = Obj("GameOverCoins", ui);
		coins.transform.localPosition = UIPos(new Vector3(0f, 0.1f, -4f));
		StandIn.Add(coins, Fields(new GameOverCoins(), "digits", MenuDigits("GameOverCoin", coins.transform, 5, 0f), "amountDigits", MenuDigits("GameOverCoinAmount", coins.transform, 5, -0.15f),
			"coin", RunSprite("GameOverCoinIcon", coins.transform, new CoinIco()).GetComponent<CoinIco>()));
		GameObject tricks = Obj("GameOverTricks", ui, MenuSlide());
		tricks.transform.localPosition = UIPos(new Vector3(0.5f, 0f, -4f));
		MenuTooltipParts(tricks, out top, out middle, out bottom, out paper, out sheeps, out text);
		StandIn.Add(tricks, Fields(new GameOverTricks(), "text", text, "tricks", Obj("GameOverTricksPicture", tricks.transform, new MeshFilter(), new MeshRenderer()),
			"headText", MenuText("GameOverTricksHeadText", tricks.transform, new Vector3(0f, 0.75f, -0.2f))));
		MenuResultButton("GameOverRetryButton", ui, new Vector3(1f, -0.4f, -4f), new GameOverRetryButton(), true);
		Fields(GameObject.Find("GameOverRetryButton").GetComponent<GameOverRetryButton>(), "plate", GameObject.Find("GameOverRetryButtonIcon").GetComponent<exSprite>());
		MenuResultButton("GameOverNextButton", ui, new Vector3(1f, -0.8f, -4f), new GameOverNextButton(), true);
		MenuResultButton("GameOverSurvival", ui, new Vector3(1f, 0f, -4f), new GameOverSurvival(), true);
		MenuResultButton("GameOverLeaderboard", ui, new Vector3(-1f, -0.8f, -4f), new GameOverLeaderboard(), false);
		// The survival result screen, under its panel (RSMain), which the market slides away and back.
		Transform rs = Obj("RSMain", ui, MenuSlide(), new RSMain()).transform;
		MenuResultButton("RSQuitButton", rs, new Vector3(1.3f, 0.6f, -4f), new RSQuitButton(), false);
		exSprite Plate(string name) { return GameObject.Find(name + "Icon").GetComponent<exSprite>(); }
		Fields(MenuResultButton("RSShareButton", rs, new Vector3(1.3f, 0.2f, -4f), new RSShareButton(), false), "plate", Plate("RSShareButton"));
		Fields(MenuResultButton("RSReplayButton", rs, new Vector3(1.3f, -0.6f, -4f), new RSReplayButton(), true), "plate", Plate("RSReplayButton"));
		Fields(MenuResultButton("LevelNextButton", rs, new Vector3(1.3f, -0.6f, -4f), new LevelNextButton(), true), "plate", Plate("LevelNextButton"));
		MenuButton("RSSideButton", rs, new Vector3(-1.5f, 0f, -4f), 0.2f, 0.6f, new RSSideButton());
		RSIconController[] icons = new RSIconController[3];
		GameObject iconsGo = Obj("RSMissionIcons", rs);
		for (int i = 0; i < 3; i++)
		{
			GameObject icon = MenuSprite("RSMissionIcon" + i, iconsGo.transform, new Vector3(0f, 0.3f - 0.3f * i, -4f), 0.2f, 0.2f);
			for (int j = 0; j < 3; j++)
				MenuSprite("Star" + (j + 1), icon.transform, new Vector3(-0.05f + 0.05f * j, -0.1f, -0.1f), 0.05f, 0.05f);
			icons[i] = StandIn.Add(icon, Fields(new RSIconController(), "compleateSprite", MenuSprite("RSMissionIcon" + i + "Done", icon.transform, new Vector3(0f, 0f, -0.2f), 0.2f, 0.2f).GetComponent<exSprite>()));
		}
		StandIn.Add(iconsGo, Fields(new RSMissionIconManager(), "icons", icons));
		// The three rivals' avatars around the player's rank, each with its rank marker and text.
		GameObject avatarsGo = Obj("RSAvatars", rs);
		RSAvatar[] avatars = new RSAvatar[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject avatar = Obj("RSAvatar" + i, avatarsGo.transform, new MeshFilter(), new MeshRenderer());
			avatar.transform.localPosition = UIPos(new Vector3(0f, 0.3f - 0.3f * i, -4f));
			avatars[i] = StandIn.Add(avatar, Fields(new RSAvatar(), "positionMarker", MenuSprite("RSAvatar" + i + "Marker", avatar.transform, new Vector3(0.1f, 0f, -0.1f), 0.05f, 0.05f).GetComponent<exSprite>(),
				"positionText", MenuText("RSAvatar" + i + "Place", avatar.transform, new Vector3(0.1f, -0.1f, -0.1f)), "facebookTexture", Blank("facebook")));
		}
		StandIn.Add(avatarsGo, Fields(new RSAvatarsManager(), "avatars", avatars));
		GameObject rsTip = Obj("RSTooltip", rs, MenuSlide());
		rsTip.transform.localPosition = new Vector3(0f, 0f, -4f);
		MenuTooltipParts(rsTip, out top, out middle, out bottom, out paper, out sheeps, out text);
		GameObject rsPlate = Obj("RSTooltipPlate", rsTip.transform, MenuSlide());
		inGameScroll[] rsScrolls = { MenuScroll("RSScroll0", rsTip.transform, new Vector3(0f, 0.3f, -0.2f)), MenuScroll("RSScroll1", rsTip.transform, new Vector3(0f, 0f, -0.2f)), MenuScroll("RSScroll2", rsTip.transform, new Vector3(0f, -0.3f, -0.2f)) };
		StandIn.Add(rsTip, Fields(new RSTooltip { MK = GameObject.Find("MK") }, "coinsResult", new RSCoinResult[0], "scrolls", rsScrolls, "top", top, "bottom", bottom, "middle", middle, "sheeps", sheeps, "mainText", text, "plate", rsPlate.transform));
		// Last: its Awake hides every part of the level-end screens, so they must all be there.
		GameObject tip = Obj("GameOverToolTip", ui, MenuSlide());
		tip.transform.localPosition = UIPos(new Vector3(0f, 0.2f, -4f));
		MenuTooltipParts(tip, out top, out middle, out bottom, out paper, out sheeps, out text);
		StandIn.Add(tip, Fields(new GameOverToolTip(), "font", text, "headText", MenuText("GameOverToolTipHeadText", tip.transform, new Vector3(0f, 0.75f, -0.2f))));
	}

	static partial void RunMenus(Transform ui)
	{
		if (BoxButtonListener.GetInstance() == null)
			Obj("BoxButtonListener", null, new BoxButtonListener());
		// The run keeps the music player the menus had; the pause menu halves its volume.
		if (GameObject.Find("Music") == null)
			Obj("Music", null, new MusicPlayer());
		PauseMenu(ui);
		ResultScreens(ui);
	}
}
