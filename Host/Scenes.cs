// The scene table: each scene is a method that creates the objects with the project's own components and sets the
// inspector fields their code reads, nothing more; art is blank placeholders.
using System;
using UnityEngine;

public static partial class Scenes
{
	public static readonly string[] Layers = { "Default", "TransparentFX", "Ignore Raycast", "NGUI", "Water", "UI_Components", "", "", "Ground", "Casper", "DeadBarrier", "Shadow", "SheepCorpse", "_obstacles/Barrier", "_obstacles/BullMan", "_obstacles/Coin", "_obstacles/Giant", "_obstacles/PowerLifter", "_obstacles/Ropers", "_obstacles/Runner", "_obstacles/Sheep", "_other/Bull", "_other/Germes", "_other/SheepBag", "_other/SheepBagBang", "_other/SheepFly", "_solrizo/Player", "_solrizo/PlayerBullRider" };

	// The layers a coin passes through, the host's choice (the project holds no physics settings): the hero takes it,
	// runners (near, far ahead or fallen) do not.
	static readonly string[] CoinIgnores = { "_obstacles/Runner", "Casper", "Shadow" };

	public static void Register()
	{
		foreach (string layer in CoinIgnores)
			Physics.IgnoreLayerCollision(LayerMask.NameToLayer("_obstacles/Coin"), LayerMask.NameToLayer(layer));
		StandIn.AddScene("Logo", Logo);
		StandIn.AddScene("MainMenu", MainMenu);
		StandIn.AddScene("LevelSelectScene", LevelSelectScene);
		StandIn.AddScene("LoadingScene", LoadingScene);
		StandIn.AddScene("DefaultScene", DefaultScene);
		StandIn.AddScene("GameStorage", GameStorage);
		StandIn.AddScene("SceneChoose", SceneChoose);
		RunPrefabs();
		StoryPrefabs();
		MenuPrefabs();
		MarketPrefabs();
	}

	// Each area builds its part of a scene in its own file (ScenesMenus.cs, ScenesRun.cs, ScenesMarket.cs,
	// ScenesOnline.cs, ScenesPlatform.cs).
	static partial void RunPrefabs();
	static partial void MenuPrefabs();
	static partial void MarketPrefabs();
	static partial void MainMenuObjects(Transform ui);
	static partial void MainMenuMarket(Transform ui);
	static partial void MainMenuAccount(Transform ui);
	static partial void MainMenuPlatform(Transform ui);
	static partial void LevelSelectObjects(Transform ui);
	static partial void LoadingObjects(Transform ui);
	static partial void RunObjects(Transform ui);
	static partial void RunMenus(Transform ui);
	static partial void RunMarket(Transform ui);
	static partial void GameStorageObjects(Transform ui);
	static partial void DebugScreens(Transform ui);

	static void LevelSelectScene()
	{
		LevelSelectObjects(UICamera().transform);
	}

	static void LoadingScene()
	{
		LoadingObjects(UICamera().transform);
	}

	static void DefaultScene()
	{
		Transform ui = UICamera().transform;
		RunObjects(ui);
		StoryObjects(ui);
		RunMarket(ui);
		RunMenus(ui);
		if (Debug.isDebugBuild)
			RunDebugScreens();
	}

	static void GameStorage()
	{
		GameStorageObjects(UICamera().transform);
	}

	static void SceneChoose()
	{
		DebugScreens(UICamera().transform);
	}

	/// <summary>Makes an object under a parent with the given components (their fields already set).</summary>
	public static GameObject Obj(string name, Transform parent, params Component[] components)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent;
			go.layer = parent.gameObject.layer;
		}
		foreach (Component c in components)
			StandIn.Add(go, c);
		return go;
	}

	/// <summary>Sets inspector fields (private serialized ones too) by name, as the scene file does, and hands the object back.</summary>
	public static T Fields<T>(T c, params object[] nameValues)
	{
		for (int i = 0; i < nameValues.Length; i += 2)
		{
			string name = (string)nameValues[i];
			System.Reflection.FieldInfo f = null;
			for (Type t = c.GetType(); t != null && f == null; t = t.BaseType)
				f = t.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
			if (f == null)
				throw new MissingFieldException(c.GetType().Name, name);
			f.SetValue(c, nameValues[i + 1]);
		}
		return c;
	}

	/// <summary>A blank placeholder texture for missing art.</summary>
	public static Texture2D Blank(string name)
	{
		return new Texture2D(4, 4) { name = name };
	}

	// The UI cameras' orthographic size, the one the game lays its menus and HUD out for (the run's camera has
	// CameraControllerNew.ORTHO_SIZE, also 7). The scene files give UI positions and sizes in units of it (the view is
	// x -1.67..1.67, y -1..1 in them); UIPos and the helpers multiply by it.
	public const float UISize = 7f;

	/// <summary>A UI position given in units of UISize, in world units (z as given).</summary>
	public static Vector3 UIPos(Vector3 p)
	{
		return new Vector3(p.x * UISize, p.y * UISize, p.z);
	}

	public static Camera UICamera()
	{
		Camera cam = new Camera { orthographic = true, orthographicSize = UISize, cullingMask = 1 << LayerMask.NameToLayer("UI_Components"), depth = 1f };
		GameObject go = Obj("UI Camera", null, cam);
		go.tag = "UI_Camera";
		go.layer = LayerMask.NameToLayer("UI_Components");
		return cam;
	}

	static void Logo()
	{
		Transform ui = UICamera().transform;
		UITexture logo = new UITexture();
		UISlider progress = new UISlider();
		UILabel progressLabel = new UILabel();
		UISprite foreground = new UISprite();
		foreground.enabled = false;
		Obj("Logo Texture", ui, logo);
		GameObject loadingShow = Obj("LoadingShow", ui);
		GameObject pro = Obj("Progress", ui, progress);
		Obj("ProgressLabel", pro.transform, progressLabel);
		Obj("Forground", pro.transform, foreground);
		Obj("Logo", null, new Logo { logo = logo, Logos = new[] { Blank("logo0"), Blank("logo1") }, LoadingShow = loadingShow, MyPro = pro, MyProgress = progress, MyProgressLabel = progressLabel, Forground = foreground });
		GameObject piracyLabel = Obj("LabelOfPri", ui);
		piracyLabel.SetActive(false);
		Obj("ProtectCheck", null, new ProtectCheck(), new test { LabelOfPri = piracyLabel });
	}

	static void MainMenu()
	{
		Transform ui = UICamera().transform;
		MainMenuPlatform(ui);
		MainMenuObjects(ui);
		MainMenuPlatformButtons();
		MainMenuMarket(ui);
		MainMenuAccount(ui);
	}
}
