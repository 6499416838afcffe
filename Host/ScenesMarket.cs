// The market's part of the scenes: the market (MarketVisualModel with its categories, pages and cells), the helmets,
// the power-ups with their upgrade levels, the gold packs, the coin plate and the market buttons; blank art.
using System;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
	static ModelSheme s_Board, s_TextRed, s_TextGreen, s_Shine, s_Badge, s_Hand;
	static Transform s_Info, s_SuperHelmet, s_Kreds, s_BadgeNew, s_Bonus25;
	static MarketGUI_GoldPackInfo s_GoldInfo;
	static EffectItem s_HelmetFx;
	static Mesh s_Quad;
	static Font s_Font;
	static exAtlas s_MarketAtlas;

	// The helmets: name, save path, coin price (0: owned from the start).
	static readonly object[][] Helmets =
	{
		new object[] { "斯巴达头盔", "_outfit/HELMET/Sparta", 0f },
		new object[] { "寻宝头盔", "_outfit/HELMET/Treasure", 50000f },
		new object[] { "磁力头盔", "_outfit/HELMET/Magnet", 100000f },
	};

	// The upgradable power-ups: type, name, coin cost of each level (level 0 is the start).
	static readonly object[][] PowerUps =
	{
		new object[] { typeof(FM2_Magnet), "金币吸铁石", new[] { 0, 1000, 3000, 8000, 20000 } },
		new object[] { typeof(FM2_Shield), "盾牌", new[] { 0, 2000, 6000, 15000 } },
		new object[] { typeof(FM2_Cloak), "披风", new[] { 0, 1500, 4000, 10000, 25000 } },
	};

	/// <summary>Sets serialized fields (private ones too) by name, as the scene file does.</summary>
	static T MarketFields<T>(T c, params object[] nameValues)
	{
		for (int i = 0; i < nameValues.Length; i += 2)
		{
			string name = (string)nameValues[i];
			FieldInfo f = null;
			for (Type t = c.GetType(); t != null && f == null; t = t.BaseType)
				f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			if (f == null)
				throw new MissingFieldException(c.GetType().Name, name);
			f.SetValue(c, nameValues[i + 1]);
		}
		return c;
	}

	static Material Mat()
	{
		return new Material(Shader.Find("Unlit/Transparent")) { mainTexture = Blank("market") };
	}

	static Mesh Quad()
	{
		if (s_Quad == null)
			s_Quad = new Mesh { name = "quad", bounds = new Bounds(Vector3.zero, new Vector3(1f, 1f, 0.1f)) };
		return s_Quad;
	}

	// A blank model: a ModelSheme with the given count of named child nodes, each with a blank mesh.
	static ModelSheme Model(string name, Transform parent, int named, params Component[] more)
	{
		ModelSheme m = new ModelSheme();
		GameObject go = Obj(name, parent, new MeshFilter { sharedMesh = Quad() }, new MeshRenderer { sharedMaterial = Mat() });
		foreach (Component c in more)
			StandIn.Add(go, c);
		m.namedObjects = new Transform[named];
		for (int i = 0; i < named; i++)
			m.namedObjects[i] = Obj(name + " node" + i, go.transform, new MeshFilter { sharedMesh = Quad() }, new MeshRenderer { sharedMaterial = Mat() }).transform;
		StandIn.Add(go, m);
		return m;
	}

	static FontDrawer Text(string name, Transform parent)
	{
		return Obj(name, parent, new MeshFilter(), new MeshRenderer { sharedMaterial = Mat() }, new FontDrawer()).GetComponent<FontDrawer>();
	}

	// A blank sprite with its mesh, on the market atlas.
	static exSprite MarketSprite(string name, Transform parent)
	{
		exSprite sprite = MarketFields(new exSprite(), "atlas_", s_MarketAtlas, "index_", 0);
		Obj(name, parent, new MeshFilter { sharedMesh = new Mesh { bounds = new Bounds(Vector3.zero, Vector3.one) } }, new MeshRenderer { sharedMaterial = Mat() }, sprite);
		return sprite;
	}

	static partial void MarketPrefabs()
	{
		s_MarketAtlas = new exAtlas { elements = new[] { new exAtlas.Element { name = "market" }, new exAtlas.Element { name = "matket_pushed" }, new exAtlas.Element { name = "locked" } } };
		if (Resources.Load("SoundsManager") == null)
			Resources.Register("SoundsManager", StandIn.Asset(() => Obj("SoundsManager", null, new SoundsManager())));
		StandIn.Asset(() =>
		{
			s_Font = StandIn.Add(Obj("Market Font", null), MarketFields(new Font(), "ids", new int[0], "uvs", new Vector4[0], "vss", new Vector4[0], "ofs", new Vector3[0]));
			s_Board = Model("Board", null, 3);
			s_TextRed = Model("TextRed", null, 0);
			s_TextGreen = Model("TextGreen", null, 0);
			s_Shine = Model("Shine", null, 0);
			s_Badge = Model("Badge", null, 0);
			s_Hand = Model("Hand", null, 0, new MarketHandButton());
			GameObject info = Obj("Item Info", null, new MarketUI_ItemInfo());
			MarketFields(info.GetComponent<MarketUI_ItemInfo>(), "title", Text("Title", info.transform), "lines", new[] { Text("Line0", info.transform), Text("Line1", info.transform) }, "count", Text("Count", info.transform));
			s_Info = info.transform;
			GameObject gold = Obj("Gold Pack Info", null);
			Transform coin = Obj("Coin", gold.transform, new MeshFilter { sharedMesh = Quad() }, new MeshRenderer { sharedMaterial = Mat() }).transform;
			FontDrawer desc = Text("Description", gold.transform);
			s_GoldInfo = MarketFields(StandIn.Add(gold, new MarketGUI_GoldPackInfo()), "coinSprite", coin, "textCoins", Text("Coins", gold.transform), "textPersent", Text("Persent", gold.transform),
				"withPersent", new Renderer[0], "withoutPersent", new Renderer[] { desc.renderer });
			s_SuperHelmet = Obj("Super Helmet", null).transform;
			s_Kreds = Obj("Kreds", null).transform;
			s_BadgeNew = Obj("Badge New", null).transform;
			s_Bonus25 = Obj("Badge Bonus25", null).transform;
			s_HelmetFx = Obj("Helmet Fx", null, new EffectItem()).GetComponent<EffectItem>();
			return info;
		});
	}

	static FM2_Icon Icon(string name, FM2_PowerUpBase powerUp)
	{
		return StandIn.Asset(() => Obj(name + " icon", null, new MeshFilter { sharedMesh = Quad() }, new MeshRenderer { sharedMaterial = Mat() },
			MarketFields(new FM2_Icon(), "powerup", powerUp))).GetComponent<FM2_Icon>();
	}

	static OutfitItem Helmet(Transform parent, string name, string path, float price)
	{
		OutfitItem item = new OutfitItem { outfitName = name, outfitPath = path, outfitType = OutfitType.HELMET, outfitDescList = new[] { name },
			outfitAchiveType = new[] { OutfitItemAchieveType.GOLD }, outfitAchiveData = new[] { price } };
		GameObject go = StandIn.Asset(() => Obj(name, null, new MeshFilter { sharedMesh = Quad() }, new MeshRenderer { sharedMaterial = Mat() }, item));
		return item;
	}

	// The power-ups with their levels (one upgrade component a level, its cost the coins of that level) and the gold packs.
	static void PowerUpObjects(Transform root, out FM2_Icon[] upgradeIcons, out FM2_Icon[] goldIcons, out FM2_GoldPack[] packs)
	{
		upgradeIcons = new FM2_Icon[PowerUps.Length];
		for (int i = 0; i < PowerUps.Length; i++)
		{
			FM2_PowerUpBase p = MarketFields((FM2_PowerUpBase)Activator.CreateInstance((Type)PowerUps[i][0]), "displayName", PowerUps[i][1]);
			GameObject go = Obj(((Type)PowerUps[i][0]).Name, root);
			int[] costs = (int[])PowerUps[i][2];
			for (int l = 0; l < costs.Length; l++)
				Obj("Level " + l, go.transform, MarketFields(new FM2_UpgradeBase(), "displayName", PowerUps[i][1], "cost", costs[l], "descriptionLines", new[] { PowerUps[i][1] + " " + l }, "value", (float)l));
			StandIn.Add(go, p);
			upgradeIcons[i] = Icon((string)PowerUps[i][1], p);
		}
		int[] coins = { 5000, 30000, 100000 };
		string[] prices = { "6", "30", "98" };
		packs = new FM2_GoldPack[coins.Length];
		goldIcons = new FM2_Icon[coins.Length];
		for (int i = 0; i < coins.Length; i++)
		{
			GameObject go = Obj("GoldPack" + i, root);
			AppStoreItem store = StandIn.Add(go, MarketFields(new AppStoreItem { formattedPrice = prices[i], currencyCode = "CNY" }, "id", "goldpack" + i));
			Obj("Level 0", go.transform, MarketFields(new FM2_GoldPackUpgrade(), "displayName", coins[i] + " 金币", "cost", 0, "coins", coins[i]));
			packs[i] = StandIn.Add(go, MarketFields(new FM2_GoldPack(), "displayName", coins[i] + " 金币", "uniqueName", i.ToString(), "appStore", store));
			goldIcons[i] = Icon("GoldPack" + i, packs[i]);
		}
		FM2_QuickStart quick = MarketFields(new FM2_QuickStart(), "displayName", "联邦快递", "cost", 500);
		GameObject q = Obj("FM2_QuickStart", root);
		for (int l = 0; l < 3; l++)
			Obj("Level " + l, q.transform, MarketFields(new FM2_QuickStartUpgrade(), "displayName", "联邦快递", "cost", 500 * (l + 1)));
		StandIn.Add(q, quick);
		FM2_BonusLife life = MarketFields(new FM2_BonusLife(), "displayName", "不死小强", "cost", 300);
		GameObject b = Obj("FM2_BonusLife", root);
		for (int l = 0; l < 3; l++)
			Obj("Level " + l, b.transform, MarketFields(new FM2_BonusLifeUpgrade(), "displayName", "不死小强", "cost", 300 * (l + 1)));
		StandIn.Add(b, life);
	}

	/// <summary>The market with everything it reads: categories, pages, cells, helmets, power-ups, gold packs.</summary>
	static MarketVisualModel Market(Transform ui, bool arch)
	{
		GameObject manager = Obj("OutfitManager", null);
		OutfitItem[] helmets = new OutfitItem[Helmets.Length];
		for (int i = 0; i < Helmets.Length; i++)
			helmets[i] = Helmet(manager.transform, (string)Helmets[i][0], (string)Helmets[i][1], (float)Helmets[i][2]);
		StandIn.Add(manager, MarketFields(new OutfitManager(), "outfitItems", helmets));

		GameObject powerUps = Obj("PowerUps", null);
		PowerUpObjects(powerUps.transform, out FM2_Icon[] upgradeIcons, out FM2_Icon[] goldIcons, out FM2_GoldPack[] packs);
		Obj("MarketDialog", ui, MarketFields(new MarketDialog(), "packs", packs));
		Obj("MarketSounds", ui, new MarketGUI_Sounds());
		AnimationCurve one = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 1f));
		Obj("ShineController", ui, MarketFields(new MarketGUI_ShineController(), "scaleCurve", one, "pulseCurve", one));

		GameObject market = Obj("Market", ui);
		market.transform.localPosition = new Vector3(0f, 0f, 5f);
		ModelSheme germes = Model("Germes", market.transform, 10);
		ModelSheme head = Model("GermesHead", market.transform, 0);
		ModelSheme heart = Model("Heart", market.transform, 1, new MarketItemAnimation { weight = Obj("heart weight", market.transform).transform });
		ModelSheme helmet = Model("Helmet", market.transform, 1, new MarketItemAnimation { weight = Obj("helmet weight", market.transform).transform });
		ModelSheme gold = Model("Gold", market.transform, 1, new MarketItemAnimation { weight = Obj("gold weight", market.transform).transform });
		ModelSheme back = Model("Back", market.transform, 1);
		ModelSheme restore = Model("Restore", market.transform, 0);
		if (arch)
			Obj("Arch", market.transform, new MeshFilter { sharedMesh = Quad() }, new MeshRenderer { sharedMaterial = Mat() }).transform.localPosition = new Vector3(-0.5f, 0f, 0f);
		MarketGUI_Scroll scroll = Obj("Scroll", market.transform, new MarketGUI_Scroll()).GetComponent<MarketGUI_Scroll>();
		GameObject icons = Obj("Icons", market.transform);
		FM2_IconsController iconsUpgrade = StandIn.Add(Obj("Upgrade Icons", icons.transform), MarketFields(new FM2_IconsController(), "icons", upgradeIcons));
		FM2_IconsController iconsGold = StandIn.Add(Obj("Gold Icons", icons.transform), MarketFields(new FM2_IconsController(), "icons", goldIcons));
		Font font = s_Font;
		Material mat = Mat();
		MarketVisualModel model = MarketFields(new MarketVisualModel(), "mGermes", germes, "mGermesHead", head, "mcHeart", heart, "mcHelmet", helmet, "mcGold", gold, "mcBadge", s_Badge,
			"mItemShine", s_Shine, "mItemBoard", s_Board, "mItemBoardTextRed", s_TextRed, "mItemBoardTextGreen", s_TextGreen, "marketUI_info_prefab", s_Info, "marketUI_goldPack_info_prefab", s_GoldInfo,
			"super_helmet_prefab", s_SuperHelmet, "kreds_icon_prefab", s_Kreds, "helmetEffectPrefab", s_HelmetFx, "mButtonBack", back, "mButtonRestore", restore, "mButtonHand", s_Hand,
			"marketFont", font, "marketFontMaterial", mat, "iconsUpgrade", iconsUpgrade, "iconsGold", iconsGold, "badgeIcon_New", s_BadgeNew, "badgeIcon_Bonus25", s_Bonus25,
			"shineCurve", one, "progressBarCurve", one, "shineMaterial", mat, "scroll", scroll, "meshProgressBarChunk", Quad(), "meshProgressBarChunkDisabled", Quad(), "meshProgressBarSide", Quad(),
			"categoryTextFont", font, "categoryTextMaterial", mat, "marketPlacePulseCurve", one, "CameraUI", ui.GetComponent<Camera>(), "openCurve", one,
			"scrollItemsShader", Shader.Find("Market/Items"), "scrollItemsShaderAdd", Shader.Find("Market/ItemsAdd"));
		StandIn.Add(market, model);
		return model;
	}

	// The coin plate with the in-game market button on it; its arch is the "Arch" the market's back button reaches to.
	static MarketPlace CoinPlate(Transform ui)
	{
		GameObject plate = Obj("MarketPlace", ui);
		exSprite icon = MarketSprite("Icon", plate.transform);
		exSprite buttonPlate = MarketSprite("Plate", plate.transform);
		exSprite stick = MarketSprite("Stick", plate.transform);
		exSprite arch = MarketSprite("Arch", plate.transform);
		exSprite up = MarketSprite("Up", plate.transform);
		exSprite down = MarketSprite("Down", plate.transform);
		Obj("Coins", plate.transform, new MeshFilter { sharedMesh = new Mesh() }, new MeshRenderer { sharedMaterial = Mat() }, new exSpriteFont());
		exSprite buttonIcon = MarketSprite("InGameMarketIcon", plate.transform);
		InGameMarketButton button = MarketFields(new InGameMarketButton(), "iconSprite", buttonIcon, "plateSprite", buttonPlate, "width", 1f, "height", 1f, "offset_x", -0.5f, "offset_y", -0.5f);
		Obj("InGameMarketButton", plate.transform, button);
		return StandIn.Add(plate, MarketFields(new MarketPlace(), "iconMarket", icon, "stick", stick, "arch", arch, "up", up, "downSprite", down, "buttonPlate", buttonPlate, "button", button,
			"curve", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f))));
	}

	static partial void GameStorageObjects(Transform ui)
	{
		Market(ui, true);
	}

	static partial void MainMenuMarket(Transform ui)
	{
		if (GameObject.Find("Sounds") == null)
			Obj("Sounds", null, new SoundsPlayer(), new UISourcesStorage());
		Market(ui, false);
		CoinPlate(ui);
		// The button sits on the menu background, which shows it (Show sets its tap area) and hides it with the other buttons.
		GameObject bg = GameObject.Find("MainMenuBackground");
		GameObject go = Obj("MainMenuMarketButton", bg != null ? bg.transform : ui, new MeshFilter { sharedMesh = new Mesh() }, new MeshRenderer { sharedMaterial = Mat() }, MarketFields(new exSprite(), "atlas_", s_MarketAtlas, "index_", 0));
		go.transform.localPosition = new Vector3(-1.2f, 0.7f, -1f);
		MarketSprite("MainMenuMarketIcon", go.transform);
		MainMenuMarketButton button = StandIn.Add(go, MarketFields(new MainMenuMarketButton(), "mdButtonHand", s_Hand, "badgeMaterial", Mat(), "badgeFontMaterial", Mat(),
			"offset_x", -0.2f, "offset_y", -0.2f, "width", 0.4f, "height", 0.4f));
		if (bg != null)
		{
			MarketFields(bg.GetComponent<MainMenuBackground>(), "marketButton", button);
			go.SetActiveRecursively(false);
		}
	}

	static partial void RunMarket(Transform ui)
	{
		Market(ui, false);
		CoinPlate(ui);
	}
}
