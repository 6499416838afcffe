// The main menu's platform objects: the Android plug-in bridge, Kongregate, the cloud menu with its buttons, the cloud conflict dialog and the menu's cloud button.
using UnityEngine;

public static partial class Scenes
{
	static partial void MainMenuPlatform(Transform ui)
	{
		Obj("ElsarexAndroidPlugin", null, new ElsarexAndroidPlugin());
		Obj("KongregateSDK", null, new KongregateSDK());
		if (BoxButtonListener.GetInstance() == null)
			Obj("BoxButtonListener", null, new BoxButtonListener());

		// The cloud menu starts hidden: its plates are off until the menu's cloud button shows it.
		GameObject menu = Obj("iCloudMenu", ui, new exSprite());
		iCloudEnablerButton enabler = CloudButton<iCloudEnablerButton>("iCloudEnabler", menu.transform);
		iCloudResetButton reset = CloudButton<iCloudResetButton>("iCloudReset", menu.transform);
		iCloudCancelButton cancel = CloudButton<iCloudCancelButton>("iCloudCancel", menu.transform, "取消");
		iCloudPushButton push = CloudButton<iCloudPushButton>("iCloudPush", menu.transform);
		exSpriteFont head = Obj("HeadText", menu.transform, new exSpriteFont()).GetComponent<exSpriteFont>();
		exSpriteFont text = Obj("Text", menu.transform, new exSpriteFont()).GetComponent<exSpriteFont>();
		foreach (exPlane plane in menu.GetComponentsInChildren<exPlane>())
			plane.enabled = false;
		StandIn.Add(menu, Fields(new iCloudMenu(), "enablerButton", enabler, "resetButton", reset, "cancelButton", cancel, "pushButton", push, "headText", head, "text", text));

		// The dialog asking whether the device or the cloud copy is kept; it hides itself in Awake.
		GameObject question = Obj("iCloudQuestion", ui, new exSprite());
		iCloudDeviceButton device = CloudButton<iCloudDeviceButton>("iCloudDevice", question.transform, "Device");
		iCloudiCloudButton cloud = CloudButton<iCloudiCloudButton>("iCloudCloud", question.transform);
		iCloudOffButton off = CloudButton<iCloudOffButton>("iCloudOff", question.transform);
		LBButtonPlate plate = Obj("Plate", question.transform, new exSprite(), new LBButtonPlate()).GetComponent<LBButtonPlate>();
		exSpriteFont qHead = Obj("HeadText", question.transform, new exSpriteFont()).GetComponent<exSpriteFont>();
		exSpriteFont cloudText = Obj("iCloudText", question.transform, new exSpriteFont()).GetComponent<exSpriteFont>();
		exSpriteFont deviceText = Obj("DeviceText", question.transform, new exSpriteFont()).GetComponent<exSpriteFont>();
		StandIn.Add(question, Fields(new iCloudQuestion(), "deviceButton", device, "icloudButton", cloud, "offerButton", off, "plateButton", plate, "headText", qHead, "iCloudText", cloudText, "deviceText", deviceText));
	}

	// The menu background's platform buttons, which it scales (their tap boxes from the plate) and shows. The cloud button's
	// sprite shows "icloud" while cloud saving is on, "icloud_pushed" while off; the achievements button (Play Games) lifts
	// itself 6 units in its Awake, so it is placed that much lower.
	static void MainMenuPlatformButtons()
	{
		exAtlas atlas = ScriptableObject.CreateInstance<exAtlas>();
		atlas.elements = System.Array.ConvertAll(new[] { "icloud", "icloud_pushed", "achievements", "achievements_pushed" }, n => new exAtlas.Element { name = n, trimRect = new Rect(0f, 0f, 64f, 64f) });
		Transform bg = GameObject.Find("MainMenuBackground").transform;
		GameObject button = Obj("MainMenuIcloudButton", bg, new MeshFilter { sharedMesh = new Mesh() }, Fields(new exSprite(), "atlas_", atlas));
		button.transform.localPosition = UIPos(new Vector3(-1.2f, 0.35f, -1f));
		exSprite platePart = Obj("Plate", button.transform, new MeshFilter { sharedMesh = new Mesh() }, new exSprite { width = 0.4f * UISize, height = 0.4f * UISize }).GetComponent<exSprite>();
		exSprite alarm = Obj("Alarm", button.transform, new MeshFilter { sharedMesh = new Mesh() }, new exSprite(), new iCloudAlarm()).GetComponent<exSprite>();
		StandIn.Add(button, Fields(new MainMenuIcloudButton(), "plate", platePart, "alarm", alarm));
		GameObject achievements = Obj("MainMenuAchivmentsButton", bg, new MeshFilter { sharedMesh = new Mesh() }, Fields(new exSprite(), "atlas_", atlas, "index_", 2));
		achievements.transform.localPosition = UIPos(new Vector3(-1.2f, 0f, -1f)) - new Vector3(0f, 6f, 0f);
		Obj("Plate", achievements.transform, new MeshFilter { sharedMesh = new Mesh() }, new exSprite { width = 0.2f * UISize, height = 0.4f * UISize });
		StandIn.Add(achievements, new MainMenuAchivmentsButton());
	}

	// The run's debug screens, as a debug build of the run scene holds them (the host's --debug start): the developer
	// menu, the outfit store and the power-up shop on the run's power-ups.
	static void RunDebugScreens()
	{
		Obj("DeveloperMenu", null, new DeveloperMenu());
		Obj("OutfitGUIMarket", null, new OutfitGUIMarket());
		FM2_PowerUpBase[] powerUps = System.Array.FindAll(UnityEngine.Object.FindObjectsOfType<FM2_PowerUpBase>(), p => !(p is FM2_GoldPack));
		AnimationCurve curve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
		Obj("FM2_Test_GUI", null, Fields(new FM2_Test_GUI(), "powerUps", powerUps, "animCurve", curve));
	}

	// A cloud menu button: its centre sprite, the left and right caps and the label (set here for the buttons whose code
	// leaves it). The centre is 10 wide, as SetScale stretches it (with the right cap to 155), and 64 high: the dialogs scale
	// the buttons by its height so that ten fill the screen's height.
	static T CloudButton<T>(string name, Transform parent, string label = "") where T : iCloudButton, new()
	{
		GameObject go = Obj(name, parent, new exSprite { width = 10f, height = 64f });
		exSprite left = Obj("Left", go.transform, new exSprite()).GetComponent<exSprite>();
		exSprite right = Obj("Right", go.transform, new exSprite()).GetComponent<exSprite>();
		exSpriteFont text = Obj("Text", go.transform, new exSpriteFont { text = label }).GetComponent<exSpriteFont>();
		return StandIn.Add(go, Fields(new T(), "left", left, "right", right, "text", text));
	}
}
