// The player's part: screen, data folders, the servers' stand-in and its address setting, the scene table, and the typed commands.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

public static class HeadlessPlayer
{
	public const int ScreenWidth = 800;
	public const int ScreenHeight = 480;
	static Servers.GameServers s_Servers;
	static int s_Port;

	/// <summary>The servers' stand-in this player talks to.</summary>
	public static Servers.GameServers GameServers { get { return s_Servers; } }

	public static void Setup(string dataDir)
	{
		Application.persistentDataPath = Path.GetFullPath(Path.Combine(dataDir, "persistent"));
		Application.dataPath = Path.GetFullPath(Path.Combine(dataDir, "app"));
		Screen.SetResolution(ScreenWidth, ScreenHeight, true);
		LayerMask.SetLayers(Scenes.Layers);
		if (s_Servers == null && string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER_HOST")))
		{
			// A restart keeps the address the game already holds.
			s_Servers = new Servers.GameServers { StateFile = Path.Combine(Application.persistentDataPath, "servers.json") };
			s_Port = s_Servers.Start(s_Port);
			ServerAddress.Host = "127.0.0.1:" + s_Port;
		}
		if (StandIn.Scenes.Count == 0)
			Scenes.Register();
	}

	public static void Start(string scene)
	{
		StandIn.Reset();
		StandIn.LoadScene(scene ?? StandIn.Scenes[0].Key);
		StandIn.Frame();
	}

	public static void Stop()
	{
		PlayerPrefs.Save();
		WWW.StandInWaitAll();
		s_Servers?.Stop();
		s_Servers = null;
	}

	/// <summary>Runs one typed command; returns what it prints (null for none).</summary>
	public static string Command(string line)
	{
		string[] w = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0)
			return null;
		string arg = w.Length > 1 ? w[1] : "";
		switch (w[0])
		{
			case "tap":
				string[] xy = arg.Split(' ');
				Tap(new Vector3(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture), 0f));
				return null;
			case "click":
				return Click(arg);
			case "drag":
				int at = arg.LastIndexOf(' ', arg.LastIndexOf(' ') - 1);
				string[] by = arg.Substring(at + 1).Split(' ');
				return Drag(arg.Substring(0, at), new Vector2(float.Parse(by[0], CultureInfo.InvariantCulture), float.Parse(by[1], CultureInfo.InvariantCulture)));
			case "type":
			case "choose":
				string[] nameText = arg.Split(' ', 2);
				return Enter(w[0], nameText[0], nameText.Length > 1 ? nameText[1] : "");
			case "alert":
				if (EtceteraAndroid.StandInOpenAlert == null || Array.IndexOf(EtceteraAndroid.StandInOpenAlert, arg, 2) < 0)
					return "no alert with a button " + arg + " is shown\n";
				EtceteraAndroidManager.StandInClickAlertButton(arg);
				StandIn.Frame();
				return null;
			case "button":
				GUI.Press(arg);
				StandIn.Frames(2);
				return null;
			case "key":
				KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), arg, true);
				Input.SetKey(key, true);
				StandIn.Frame();
				Input.SetKey(key, false);
				StandIn.Frame();
				return null;
			case "wait":
				StandIn.Run(float.Parse(arg, CultureInfo.InvariantCulture));
				return null;
			case "scene":
				Application.LoadLevel(arg);
				StandIn.Frames(2);
				return null;
			case "screen":
				return Screenful();
			case "quit":
				StandIn.QuitRequested = true;
				return null;
			default:
				return "unknown command: " + w[0] + "\n";
		}
	}

	public static void Tap(Vector3 screen)
	{
		Input.SetMouse(screen, true);
		StandIn.Frame();
		Input.SetMouse(screen, false);
		StandIn.Frame();
	}

	// The screen position of an object, from the topmost camera that sees its layer (null if none does).
	static Vector3? OnScreen(GameObject go)
	{
		Camera cam = null;
		foreach (Camera c in Camera.allCameras)
			if ((c.cullingMask & (1 << go.layer)) != 0 && (cam == null || c.depth > cam.depth))
				cam = c;
		return cam != null ? cam.WorldToScreenPoint(go.transform.position) : (Vector3?)null;
	}

	/// <summary>A tap at the screen position of the named active object that takes taps (no collider, or one that is on) as a touch
	/// picks it, else the first of that name (saying so when that is off the screen), and NGUI's OnClick to it.</summary>
	static string Click(string name)
	{
		string[] path = name.TrimStart('/').Split('/');
		GameObject go = StandIn.Roots().SelectMany(StandIn.Tree).FirstOrDefault(g => g.activeInHierarchy && g.name == path[path.Length - 1]
			&& StandIn.PathEndsWith(g, path) && (g.collider == null || g.collider.enabled)) ?? GameObject.Find(name);
		if (go == null)
			return "no active object named " + name + "\n";
		string said = null;
		if (OnScreen(go) is Vector3 p)
		{
			if (p.x < 0f || p.y < 0f || p.x > ScreenWidth || p.y > ScreenHeight)
				said = string.Format(CultureInfo.InvariantCulture, "tap at {0:0} {1:0} is off the {2} x {3} screen\n", p.x, p.y, ScreenWidth, ScreenHeight);
			Tap(p);
		}
		if (go.activeInHierarchy && !Array.Exists(go.GetComponents<Component>(), c => IsA(c.GetType(), "BoxButton")))
		{
			go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			StandIn.Frame();
		}
		return said;
	}

	/// <summary>A finger pressed on the named active object moves by (dx, dy) pixels over ten frames and lifts; the NGUI list
	/// it lies in follows it (OnDrag to the UIDraggablePanel).</summary>
	static string Drag(string name, Vector2 by)
	{
		GameObject go = GameObject.Find(name);
		if (go == null)
			return "no active object named " + name + "\n";
		Transform list = go.transform;
		while (list != null && list.GetComponent<UIDraggablePanel>() == null)
			list = list.parent;
		Vector3 from = OnScreen(go) ?? new Vector3(ScreenWidth / 2, ScreenHeight / 2, 0f);
		Input.SetMouse(from, true);
		StandIn.Frame();
		for (int i = 1; i <= 10; i++)
		{
			Input.SetMouse(from + (Vector3)(by * (i / 10f)), true);
			if (list != null)
				list.SendMessage("OnDrag", by / 10f);
			StandIn.Frame();
		}
		Input.SetMouse(from + (Vector3)by, false);
		StandIn.Frame();
		return null;
	}

	/// <summary>Types text into the named NGUI input field as the device keyboard does (the field selected first), or chooses an item of a popup list.</summary>
	static string Enter(string command, string name, string text)
	{
		GameObject go = GameObject.Find(name);
		UIInput input = go?.GetComponent<UIInput>();
		UIPopupList list = go?.GetComponent<UIPopupList>();
		if (command == "type" && input != null)
		{
			go.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
			input.value = text;
		}
		else if (command == "choose" && list != null && list.items.Contains(text))
			list.value = text;
		else
			return command == "type" ? "no active input field named " + name + "\n" : "no active popup list named " + name + " with the item " + text + "\n";
		StandIn.Frame();
		return null;
	}

	static bool IsA(Type t, string name)
	{
		for (; t != null; t = t.BaseType)
			if (t.Name == name)
				return true;
		return false;
	}

	/// <summary>The texts drawn (NGUI, ex2D and the game's own text meshes), with their objects' names, then the IMGUI labels and buttons.</summary>
	public static string Screenful()
	{
		StringBuilder b = new StringBuilder("scene " + Application.loadedLevelName + "\n");
		Camera[] cams = Camera.allCameras;
		foreach (GameObject root in StandIn.Roots())
			foreach (GameObject g in StandIn.Tree(root))
				foreach (MonoBehaviour c in g.GetComponents<MonoBehaviour>())
				{
					string text = Drawn(c, cams);
					if (!string.IsNullOrEmpty(text))
						b.Append("  ").Append(g.name).Append(": ").Append(text.Replace("\n", " ")).Append('\n');
				}
		foreach (string d in GUI.Drawn)
			b.Append("  ").Append(d).Append('\n');
		string[] a = EtceteraAndroid.StandInOpenAlert;
		if (a != null)
			b.Append("  alert \"").Append(a[0]).Append("\": ").Append(a[1]).Append(" [").Append(string.Join("] [", a, 2, a.Length - 2)).Append("]\n");
		return b.ToString();
	}

	// A component's text if it is drawn: it and the part showing it (an input's label) are enabled, that part's object is active,
	// a live camera sees its layer (an NGUI widget's is its panel's, which draws it) and, when it has a renderer, holds it in
	// view with the renderer on; neither the NGUI widget nor a panel around it is faded out.
	static string Drawn(MonoBehaviour c, Camera[] cams)
	{
		string text = c is UILabel l ? l.text : c is exSpriteFont f ? f.text : c is FontDrawer d ? d.Text : c is TextRendererBase r ? r.Text : (c as UIInput)?.value;
		MonoBehaviour shows = c is UIInput i && i.label != null ? i.label : c;
		GameObject go = shows.gameObject;
		Renderer renderer = go.GetComponent<Renderer>();
		int layer = shows is UIWidget ? (go.GetComponentInParent<UIPanel>()?.gameObject ?? go).layer : go.layer;
		if (text == null || !c.enabled || !shows.enabled || !go.activeInHierarchy || (renderer != null && !renderer.enabled) || (shows as UIWidget)?.alpha <= 0f
			|| !Array.Exists(cams, cam => (cam.cullingMask & 1 << layer) != 0 && (renderer == null || InView(cam, go.transform.position))))
			return null;
		for (Transform t = go.transform; t != null; t = t.parent)
			if (t.GetComponent<UIPanel>()?.alpha <= 0f)
				return null;
		return text;
	}

	// Inside the camera's view rectangle and its depth range (either side of the camera: the scenes here place UI both ways).
	static bool InView(Camera cam, Vector3 p)
	{
		Vector3 v = cam.WorldToViewportPoint(p);
		return new Rect(0f, 0f, 1f, 1f).Contains(v) && Mathf.Abs(v.z) <= cam.farClipPlane;
	}
}
