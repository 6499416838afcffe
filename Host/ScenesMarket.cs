// The market's part of the scenes: the market (MarketVisualModel with its categories, pages and cells, restore button),
// the helmets, the power-ups with their upgrade levels, the gold packs, the coin plate, the market buttons, the pay panel,
// the level-start board's icons and the gift popups; blank art.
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
	static readonly System.Collections.Generic.Dictionary<Type, FM2_Icon> s_PowerUpIcons = new System.Collections.Generic.Dictionary<Type, FM2_Icon>();
	static Font s_Font;
	static exAtlas s_MarketAtlas;

	// The helmets as the game's code names them (MarketGUI_Cell_Helmet, Connect's items 2001-2025): name, save path, coin
	// price (0: owned from the start), whether a special gift (event) can also give it, and its power: the helmet class
	// of src/ named as the prefab is (none for a helmet that only looks).
	static readonly object[][] Helmets =
	{
		new object[] { "斯巴达头盔", "_outfit/HELMET/!default", 0f, false, null },
		new object[] { "金色飞贼", "_outfit/HELMET/GoldenWing", 140000f, true, typeof(HelmetGoldenWing) },
		new object[] { "磁力头盔", "_outfit/HELMET/Magnet", 100000f, false, typeof(HelmetMagnet) },
		new object[] { "奶牛至尊", "_outfit/HELMET/Minotaur", 80000f, false, null },
		new object[] { "土豪头盔", "_outfit/HELMET/Xhelmet", 60000f, false, typeof(HelmetX) },
		new object[] { "寻宝头盔", "_outfit/HELMET/Antique", 50000f, false, typeof(HelmetAntique) },
		new object[] { "骑士头盔", "_outfit/HELMET/Tournament", 40000f, false, null },
		new object[] { "维京海盗头盔", "_outfit/HELMET/Viking", 36000f, false, typeof(HelmetViking) },
		new object[] { "杰克船长帽", "_outfit/HELMET/Pirate", 32000f, false, typeof(HelmetPirate) },
		new object[] { "绵羊帽", "_outfit/HELMET/Sheephat", 30000f, false, typeof(HelmetSheep) },
		new object[] { "小猪存钱罐", "_outfit/HELMET/Piggy_cap", 28000f, false, typeof(HelmetPiggyBank) },
		new object[] { "爱尔兰风情帽", "_outfit/HELMET/Irish", 22000f, false, typeof(HelmetIrish) },
		new object[] { "螺旋桨帽", "_outfit/HELMET/Propeller", 20000f, false, typeof(HelmetPropeller) },
		new object[] { "印第安头饰", "_outfit/HELMET/WarBonnet", 18000f, false, null },
		new object[] { "美式足球运动员", "_outfit/HELMET/Footbull", 16000f, false, typeof(HelmetFootbull) },
		new object[] { "山姆大叔帽", "_outfit/HELMET/Uncle", 10000f, false, null },
		new object[] { "猛犸象帽", "_outfit/HELMET/Mammoth", 6000f, false, null },
		new object[] { "火星人大脑", "_outfit/HELMET/Brain", 5000f, false, null },
		new object[] { "书呆子头饰", "_outfit/HELMET/NerdProfessor", 3400f, false, null },
		new object[] { "爆炸头", "_outfit/HELMET/Disco", 3000f, false, null },
		new object[] { "猫王头饰", "_outfit/HELMET/Elvis", 2600f, false, null },
		new object[] { "非主流头饰", "_outfit/HELMET/Stylish", 2400f, false, null },
		new object[] { "罗宾汉头饰", "_outfit/HELMET/Robin", 1500f, false, null },
		new object[] { "毕业生头饰", "_outfit/HELMET/Graduation", 1200f, false, null },
		new object[] { "小丑帽", "_outfit/HELMET/Joker", 1000f, false, null },
	};

	// The upgradable power-ups, in the market's order: type, upgrade type, name, coin cost of each level (level 0 is the
	// start), and the upgrade's own field with its value at each level.
	static readonly object[][] PowerUps =
	{
		new object[] { typeof(FM2_Magnet), typeof(FM2_UpgradeBase), "金币吸铁石", new[] { 0, 1000, 3000, 8000, 20000 }, null, null },
		new object[] { typeof(FM2_Shield), typeof(FM2_UpgradeBase), "盾牌", new[] { 0, 2000, 6000, 15000 }, null, null },
		new object[] { typeof(FM2_Cloak), typeof(FM2_UpgradeBase), "披风", new[] { 0, 1500, 4000, 10000, 25000 }, null, null },
		new object[] { typeof(FM2_Gliding), typeof(FM2_UpgradeBase), "降落伞达人", new[] { 0, 1500, 4000, 10000 }, null, null },
		new object[] { typeof(FM2_FastBull), typeof(FM2_UpgradeBase), "奶牛巴士", new[] { 0, 2000, 5000, 12000 }, null, null },
		new object[] { typeof(FM2_Hermes), typeof(FM2_UpgradeBase), "攻击力", new[] { 0, 1000, 3000, 9000 }, null, null },
		new object[] { typeof(FM2_HeroDefense), typeof(FM2_UpgradeBase), "防御力", new[] { 0, 1000, 3000, 9000 }, null, null },
		new object[] { typeof(FM2_QuickStart), typeof(FM2_QuickStartUpgrade), "联邦快递", new[] { 0, 3000, 8000 }, "distance", new object[] { 500f, 1000f, 2000f } },
		new object[] { typeof(FM2_BonusLife), typeof(FM2_BonusLifeUpgrade), "不死小强", new[] { 0, 2000, 6000 }, "maxLifes", new object[] { 1, 2, 3 } },
	};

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
		exSprite sprite = Fields(new exSprite(), "atlas_", s_MarketAtlas, "index_", 0);
		Obj(name, parent, new MeshFilter { sharedMesh = new Mesh { bounds = new Bounds(Vector3.zero, Vector3.one) } }, new MeshRenderer { sharedMaterial = Mat() }, sprite);
		return sprite;
	}

	static partial void MarketPrefabs()
	{
		s_MarketAtlas = new exAtlas { elements = new[] { new exAtlas.Element { name = "market" }, new exAtlas.Element { name = "matket_pushed" }, new exAtlas.Element { name = "locked" }, new exAtlas.Element { name = "restore_2" }, new exAtlas.Element { name = "restore_3" } } };
		if (Resources.Load("SoundsManager") == null)
			Resources.Register("SoundsManager", StandIn.Asset(() => Obj("SoundsManager", null, new SoundsManager())));
		StandIn.Asset(() =>
		{
			s_Font = StandIn.Add(Obj("Market Font", null), Fields(new Font(), "ids", new int[0], "uvs", new Vector4[0], "vss", new Vector4[0], "ofs", new Vector3[0]));
			s_Board = Model("Board", null, 3);
			s_TextRed = Model("TextRed", null, 0);
			s_TextGreen = Model("TextGreen", null, 0);
			s_Shine = Model("Shine", null, 0);
			s_Badge = Model("Badge", null, 0);
			s_Hand = Model("Hand", null, 0, new MarketHandButton());
			GameObject info = Obj("Item Info", null, new MarketUI_ItemInfo());
			// The manikin wears the chosen helmet in its head's slot.
			ModelSheme manikin = Model("Manikin", info.transform, 1);
			OutfitLinker head = StandIn.Add(manikin.namedObjects[0].gameObject, new OutfitLinker());
			Fields(info.GetComponent<MarketUI_ItemInfo>(), "title", Text("Title", info.transform), "lines", new[] { Text("Line0", info.transform), Text("Line1", info.transform) }, "count", Text("Count", info.transform),
				"manikin", StandIn.Add(manikin.gameObject, Fields(new SolrizoManikin(), "manikinModel", manikin, "outfitHelmetLinker", head)));
			s_Info = info.transform;
			GameObject gold = Obj("Gold Pack Info", null);
			Transform coin = Obj("Coin", gold.transform, new MeshFilter { sharedMesh = Quad() }, new MeshRenderer { sharedMaterial = Mat() }).transform;
			FontDrawer desc0 = Text("Description0", gold.transform), desc1 = Text("Description1", gold.transform);
			s_GoldInfo = Fields(StandIn.Add(gold, new MarketGUI_GoldPackInfo()), "coinSprite", coin, "textCoins", Text("Coins", gold.transform), "textPersent", Text("Persent", gold.transform),
				"withPersent", new Renderer[0], "withoutPersent", new Renderer[] { desc0.renderer, desc1.renderer });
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
		return StandIn.Asset(() => Obj(name, null, new MeshFilter { sharedMesh = Quad() }, new MeshRenderer { sharedMaterial = Mat() },
			Fields(new FM2_Icon(), "powerup", powerUp))).GetComponent<FM2_Icon>();
	}

	// A helmet with its power acting whatever the hero rides (all of HelmetBase's player modes), and its market icon, a blank
	// model without the power.
	static OutfitItem Helmet(Transform parent, string name, string path, float price, bool gift, Type power)
	{
		OutfitItem item = new OutfitItem { outfitName = name, outfitPath = path, outfitType = OutfitType.HELMET, outfitDescList = new[] { name },
			outfitAchiveType = gift ? new[] { OutfitItemAchieveType.GOLD, OutfitItemAchieveType.EVENT } : new[] { OutfitItemAchieveType.GOLD },
			outfitAchiveData = gift ? new[] { price, 0f } : new[] { price } };
		GameObject go = StandIn.Asset(() => Obj(name, null, new MeshFilter { sharedMesh = Quad() }, new MeshRenderer { sharedMaterial = Mat() },
			Fields(item, "uiIcon", Obj(name + " icon", null, new MeshFilter { sharedMesh = Quad() }, new MeshRenderer { sharedMaterial = Mat() }))));
		if (power != null)
		{
			Component helmet = Fields((Component)Activator.CreateInstance(power), "playerModes", Enum.GetValues(typeof(HelmetBase).GetNestedType("PlayerMode", BindingFlags.NonPublic)));
			// The pirate's discount, a value the game's prefab held, is the host's choice: the revive costs 10 coins less.
			if (helmet is HelmetPirate)
				Fields(helmet, "discountPercent", 10);
			StandIn.Add(go, helmet);
		}
		return item;
	}

	// The power-ups with their levels (one upgrade component a level, its cost the coins of that level) and the gold packs.
	static void PowerUpObjects(Transform root, out FM2_Icon[] upgradeIcons, out FM2_Icon[] goldIcons, out FM2_GoldPack[] packs)
	{
		upgradeIcons = new FM2_Icon[PowerUps.Length];
		for (int i = 0; i < PowerUps.Length; i++)
		{
			object[] row = PowerUps[i];
			FM2_PowerUpBase p = Fields((FM2_PowerUpBase)Activator.CreateInstance((Type)row[0]), "displayName", row[2], "cost", 300);
			GameObject go = Obj(((Type)row[0]).Name, root);
			int[] costs = (int[])row[3];
			for (int l = 0; l < costs.Length; l++)
			{
				FM2_UpgradeBase up = Fields((FM2_UpgradeBase)Activator.CreateInstance((Type)row[1]), "displayName", row[2], "cost", costs[l], "descriptionLines", new[] { row[2] + " " + l }, "value", (float)l);
				Obj("Level " + l, go.transform, row[4] == null ? up : Fields(up, (string)row[4], ((object[])row[5])[l]));
			}
			StandIn.Add(go, p);
			// The quick start's and the extra life's icons go by the names level 4's lesson looks for on the start board.
			string icon = (Type)row[0] == typeof(FM2_QuickStart) ? "ingame_quick_start" : (Type)row[0] == typeof(FM2_BonusLife) ? "ingame_icon_extra_life" : row[2] + " icon";
			upgradeIcons[i] = s_PowerUpIcons[(Type)row[0]] = Icon(icon, p);
		}
		// The coin packs as the pay panel sells them (item 00N is product coinspack0N).
		int[] coins = { 2500, 5000, 10000, 26250, 55000, 90000, 135000, 255000 };
		string[] prices = { "3", "6", "12", "30", "68", "98", "128", "198" };
		packs = new FM2_GoldPack[coins.Length];
		goldIcons = new FM2_Icon[coins.Length];
		for (int i = 0; i < coins.Length; i++)
		{
			GameObject go = Obj("GoldPack" + i, root);
			AppStoreItem store = StandIn.Add(go, Fields(new AppStoreItem { formattedPrice = prices[i], currencyCode = "CNY" }, "id", "com.elsarex.sh.coinspack0" + (i + 1)));
			Obj("Level 0", go.transform, Fields(new FM2_GoldPackUpgrade(), "displayName", coins[i] + " 金币", "cost", 0, "coins", coins[i]));
			packs[i] = StandIn.Add(go, Fields(new FM2_GoldPack(), "displayName", coins[i] + " 金币", "uniqueName", i.ToString(), "appStore", store));
			goldIcons[i] = Icon("GoldPack" + i, packs[i]);
		}
	}

	/// <summary>The market with everything it reads: categories, pages, cells, helmets, power-ups, gold packs.</summary>
	static MarketVisualModel Market(Transform ui, bool arch)
	{
		GameObject manager = Obj("OutfitManager", null);
		OutfitItem[] helmets = new OutfitItem[Helmets.Length];
		for (int i = 0; i < Helmets.Length; i++)
			helmets[i] = Helmet(manager.transform, (string)Helmets[i][0], (string)Helmets[i][1], (float)Helmets[i][2], (bool)Helmets[i][3], (Type)Helmets[i][4]);
		StandIn.Add(manager, Fields(new OutfitManager(), "outfitItems", helmets));

		GameObject powerUps = Obj("PowerUps", null);
		PowerUpObjects(powerUps.transform, out FM2_Icon[] upgradeIcons, out FM2_Icon[] goldIcons, out FM2_GoldPack[] packs);
		// The store, whose cloud part saves the power-ups' levels in the market's order (not the gold packs).
		Obj("FM_Store", powerUps.transform, new FM_Store(), Fields(new FM2_iCloudUpgrades(), "upgrades", Array.ConvertAll(upgradeIcons, i => i.PowerUp)));
		AnimationCurve one = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 1f));
		Obj("MarketDialog", ui, Fields(new MarketDialog(), "packs", packs));
		Obj("MarketSounds", ui, new MarketGUI_Sounds());
		Obj("ShineController", ui, Fields(new MarketGUI_ShineController(), "scaleCurve", one, "pulseCurve", one));

		GameObject market = Obj("Market", ui);
		market.transform.localPosition = new Vector3(0f, 0f, 5f);
		ModelSheme germes = Model("Germes", market.transform, 10);
		// Where Hermes holds things: 0 the back button, 1-3 the heart, helmet and gold categories, 4 his head, 5-6 the
		// item columns (3.6 apart, the column step of the scroll's tap grid, and below the categories' tap centres), 7 the
		// restore button.
		float[] nodes = { -1.2f, -0.7f, -0.6f, 0.75f, 0f, 0.75f, 0.6f, 0.75f, 0f, 0.4f, -0.257f, -0.2f, 0.257f, -0.2f, 1.3f, 0.75f, 0f, 0f, 0f, 0f };
		for (int i = 0; i < 10; i++)
			germes.namedObjects[i].localPosition = UIPos(new Vector3(nodes[2 * i], nodes[2 * i + 1], 0f));
		ModelSheme head = Model("GermesHead", market.transform, 0);
		ModelSheme heart = Model("Heart", market.transform, 1, new MarketItemAnimation { weight = Obj("heart weight", market.transform).transform });
		ModelSheme helmet = Model("Helmet", market.transform, 1, new MarketItemAnimation { weight = Obj("helmet weight", market.transform).transform });
		ModelSheme gold = Model("Gold", market.transform, 1, new MarketItemAnimation { weight = Obj("gold weight", market.transform).transform });
		ModelSheme back = Model("Back", market.transform, 1);
		ModelSheme restore = Model("Restore", market.transform, 0);
		// Restore purchases: a tap in its box asks the store for what was paid.
		GameObject restoreButton = Obj("RestoreButton", restore.transform, new MarketUI_Sounds());
		StandIn.Add(restoreButton, Fields(new MarketUI_RestoreButton(), "icon", MarketSprite("RestoreIcon", restoreButton.transform), "rect", new Rect(-0.2f * UISize, -0.2f * UISize, 0.4f * UISize, 0.4f * UISize),
			"CameraUI", ui.GetComponent<Camera>(), "startScale", Vector3.one, "animationCurve", one, "sounds", restoreButton.GetComponent<MarketUI_Sounds>()));
		if (arch)
			Obj("Arch", market.transform, new MeshFilter { sharedMesh = Quad() }, new MeshRenderer { sharedMaterial = Mat() }).transform.localPosition = UIPos(new Vector3(-0.5f, 0f, 0f));
		// The area a finger scrolls the item columns in, around the scroll (in the columns' own units, 4 a row).
		MarketGUI_Scroll scroll = Obj("Scroll", market.transform, Fields(new MarketGUI_Scroll(), "rectLeft", -5.5f, "rectRight", 5.5f, "rectTop", 2.1f, "rectBottom", -7f)).GetComponent<MarketGUI_Scroll>();
		GameObject icons = Obj("Icons", market.transform);
		FM2_IconsController iconsUpgrade = StandIn.Add(Obj("Upgrade Icons", icons.transform), Fields(new FM2_IconsController(), "icons", upgradeIcons));
		FM2_IconsController iconsGold = StandIn.Add(Obj("Gold Icons", icons.transform), Fields(new FM2_IconsController(), "icons", goldIcons));
		Font font = s_Font;
		Material mat = Mat();
		MarketVisualModel model = Fields(new MarketVisualModel(), "mGermes", germes, "mGermesHead", head, "mcHeart", heart, "mcHelmet", helmet, "mcGold", gold, "mcBadge", s_Badge,
			"mItemShine", s_Shine, "mItemBoard", s_Board, "mItemBoardTextRed", s_TextRed, "mItemBoardTextGreen", s_TextGreen, "marketUI_info_prefab", s_Info, "marketUI_goldPack_info_prefab", s_GoldInfo,
			"super_helmet_prefab", s_SuperHelmet, "kreds_icon_prefab", s_Kreds, "helmetEffectPrefab", s_HelmetFx, "mButtonBack", back, "mButtonRestore", restore, "mButtonHand", s_Hand,
			"marketFont", font, "marketFontMaterial", mat, "iconsUpgrade", iconsUpgrade, "iconsGold", iconsGold, "badgeIcon_New", s_BadgeNew, "badgeIcon_Bonus25", s_Bonus25,
			"shineCurve", one, "progressBarCurve", one, "shineMaterial", mat, "scroll", scroll, "meshProgressBarChunk", Quad(), "meshProgressBarChunkDisabled", Quad(), "meshProgressBarSide", Quad(),
			"categoryTextFont", font, "categoryTextMaterial", mat, "marketPlacePulseCurve", one, "CameraUI", ui.GetComponent<Camera>(), "openCurve", one,
			"scrollItemsShader", Shader.Find("Market/Items"), "scrollItemsShaderAdd", Shader.Find("Market/ItemsAdd"));
		StandIn.Add(market, model);
		return model;
	}

	// The coin plate in the top left corner with the in-game market button on it; its arch is the "Arch" the market's back
	// button reaches to.
	static MarketPlace CoinPlate(Transform ui)
	{
		GameObject plate = Obj("MarketPlace", ui);
		// The stick first: the plate's first sprite gives the fade its alpha, and Show recolours the icon and the plate.
		exSprite stick = MarketSprite("Stick", plate.transform);
		exSprite icon = MarketSprite("Icon", plate.transform);
		exSprite buttonPlate = MarketSprite("Plate", plate.transform);
		exSprite arch = MarketSprite("Arch", plate.transform);
		exSprite up = MarketSprite("Up", plate.transform);
		exSprite down = MarketSprite("Down", plate.transform);
		Obj("Coins", plate.transform, new MeshFilter { sharedMesh = new Mesh() }, new MeshRenderer { sharedMaterial = Mat() }, new exSpriteFont());
		exSprite buttonIcon = MarketSprite("InGameMarketIcon", plate.transform);
		InGameMarketButton button = Fields(new InGameMarketButton(), "iconSprite", buttonIcon, "plateSprite", buttonPlate, "width", 0.3f * UISize, "height", 0.3f * UISize, "offset_x", -0.15f * UISize, "offset_y", -0.15f * UISize);
		Obj("InGameMarketButton", plate.transform, button);
		plate.transform.localPosition = UIPos(new Vector3(-1.35f, 0.8f, 0f));
		return StandIn.Add(plate, Fields(new MarketPlace(), "iconMarket", icon, "stick", stick, "arch", arch, "up", up, "downSprite", down, "buttonPlate", buttonPlate, "button", button,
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
		GameObject go = Obj("MainMenuMarketButton", bg != null ? bg.transform : ui, new MeshFilter { sharedMesh = new Mesh() }, new MeshRenderer { sharedMaterial = Mat() }, Fields(new exSprite(), "atlas_", s_MarketAtlas, "index_", 0));
		go.transform.localPosition = UIPos(new Vector3(-1.2f, 0.7f, -1f));
		MarketSprite("MainMenuMarketIcon", go.transform);
		MainMenuMarketButton button = StandIn.Add(go, Fields(new MainMenuMarketButton(), "mdButtonHand", s_Hand, "badgeMaterial", Mat(), "badgeFontMaterial", Mat(),
			"offset_x", -0.2f * UISize, "offset_y", -0.2f * UISize, "width", 0.4f * UISize, "height", 0.4f * UISize));
		if (bg != null)
		{
			Fields(bg.GetComponent<MainMenuBackground>(), "marketButton", button);
			go.SetActiveRecursively(false);
		}
	}

	// The account menu's pay tab: a toggle per coin pack (Pay3 ... Pay198), the coins text, and the Alipay and SMS buttons.
	// It needs Connect (its Awake reads the channel), so it is built on the account menu's "PayPanel" once that exists.
	public static PanelOfPay PayPanel(Transform pay)
	{
		string[] tiers = { "Pay3", "Pay6", "Pay12", "Pay30", "Pay68", "Pay98", "Pay128", "Pay198" };
		GameObject go = Obj("PanelOfPay", pay);
		UIToggle[] toggles = new UIToggle[tiers.Length];
		for (int i = 0; i < tiers.Length; i++)
		{
			toggles[i] = new UIToggle { group = 9 };
			Obj(tiers[i], go.transform, toggles[i], new UIButtonMessage { target = go, functionName = tiers[i] }, new BoxCollider());
		}
		UIButton apay = new UIButton(), sms = new UIButton();
		Obj("PayAlipay", go.transform, apay, new UIButtonMessage { target = go, functionName = "PayOfAPay" }, new BoxCollider());
		Obj("PaySMS", go.transform, sms, new UIButtonMessage { target = go, functionName = "PayOfSMS" }, new BoxCollider());
		UILabel text = new UILabel();
		Obj("PayCoins", go.transform, text);
		return StandIn.Add(go, new PanelOfPay { ButtonApay = apay, ButtonSMS = sms, AllToggleBtn = toggles, PayText = text });
	}

	// The popups' manager with its paper popup, and the gift manager the debug build's event helmets go through (special
	// gifts are off in this version: EventTimer.IsEvent is false).
	static void Popups()
	{
		// The paper popup: its text and up to three buttons (OK, No, Cancel), each with its label and the label's shadow.
		GameObject paper = StandIn.Asset(() =>
		{
			TextGenerator text = Obj("PopupTextGenerator", null, Fields(new TextGenerator(), "material", Mat())).GetComponent<TextGenerator>();
			GameObject go = Obj("PopupPaper", null, new MeshFilter { sharedMesh = Quad() }, new MeshRenderer { sharedMaterial = Mat() });
			go.layer = LayerMask.NameToLayer("UI_Components");
			PopupButton Button(string name, float x, float y)
			{
				GameObject b = Obj(name, go.transform, new MeshFilter { sharedMesh = Quad() }, new MeshRenderer { sharedMaterial = Mat() });
				b.transform.localPosition = UIPos(new Vector3(x, y, -0.1f));
				FontDrawer label = Text(name + "Text", b.transform);
				Text("shadow", label.transform);
				return StandIn.Add(b, Fields(new PopupButton(), "text", label, "boundSize", new Vector2(0.12f, 0.06f) * UISize));
			}
			StandIn.Add(go, Fields(new PopupPaper(), "prefabTextGen", text, "textParent", Obj("Text", go.transform).transform, "boundSize", new Vector2(0.6f, 0.4f) * UISize,
				"bOK", Button("PopupOK", -0.3f, -0.25f), "bNo", Button("PopupNo", 0.3f, -0.25f), "bCancel", Button("PopupCancel", 0f, -0.4f)));
			return go;
		});
		Obj("PopupManager", null, Fields(new PopupManager(), "prefabPopupPaper", paper));
		Obj("PopupGiftManager", null, new PopupGiftManager());
	}

	static partial void RunMarket(Transform ui)
	{
		Market(ui, false);
		CoinPlate(ui);
		Popups();
		// The level-start board offers the market's own extra life and quick start (their levels are children there).
		FM2_LevelStartMarket start = UnityEngine.Object.FindObjectOfType(typeof(FM2_LevelStartMarket)) as FM2_LevelStartMarket;
		if (start != null)
		{
			// The board holds the quick start (anchor 0) and the life (anchor 1) apart, farther than an icon's tap radius.
			ModelSheme board = StandIn.Asset(() =>
			{
				GameObject go = Obj("startBonusModel", null, new MeshFilter { sharedMesh = Quad() }, new MeshRenderer { sharedMaterial = Mat() });
				Transform quick = Obj("QuickStartAnchor", go.transform).transform, life = Obj("LifeAnchor", go.transform).transform;
				quick.localPosition = UIPos(new Vector3(1.2f, 0f, 0f));
				life.localPosition = UIPos(new Vector3(-1.2f, 0f, 0f));
				StandIn.Add(go, new ModelSheme { namedObjects = new[] { quick, life } });
				return go;
			}).GetComponent<ModelSheme>();
			Fields(start, "lifeIconPrefab", s_PowerUpIcons[typeof(FM2_BonusLife)], "quickStartIconPrefab", s_PowerUpIcons[typeof(FM2_QuickStart)], "startBonusPrefab", board);
		}
		// The market's power-ups follow the level's start and end (a run starts with no quick start armed or used); a won battle
		// may pay the extra life.
		Obj("FM2_PassiveController", null, Fields(new FM2_PassiveController(), "passivePowerUps", Array.ConvertAll(PowerUps, row => s_PowerUpIcons[(Type)row[0]].PowerUp)));
		Fields(((GameObject)Resources.Load("_minigame/BattleGermes")).GetComponent<Cmp_BattleBonus>(), "powerUps", new[] { s_PowerUpIcons[typeof(FM2_BonusLife)] });
	}
}
