// Test helpers: one headless player per test, started behind the scene that test needs, with a fresh data folder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text.Json;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Run
{
	static List<KeyValuePair<FieldInfo, object>> s_Statics;

	public static void From(string scene)
	{
		Fresh();
		HeadlessPlayer.Start(scene);
		// The main menu signs the machine's guest in; the menu is used once its account, game and stage info are in.
		if (scene == "MainMenu")
			Until(() => Logged("StageInfo:"));
	}

	// A new machine for the test: a fresh data folder and the game's statics as at the first start. The servers start
	// afresh too, as every test's machine registers the same guest device, unless the test's devices share them.
	public static void Fresh(bool sameServers = false)
	{
		if (!sameServers)
			HeadlessPlayer.Stop();
		HeadlessPlayer.Setup(Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N")));
		FreshProcess();
		lock (StandIn.LogLines)
			StandIn.LogLines.Clear();
	}

	// Every test is a new start of the game: the game's and the plug-ins' static fields go back to the values they had
	// when the first test began (types with a static constructor of their own are left as they are).
	static void FreshProcess()
	{
		if (s_Statics == null)
		{
			s_Statics = new List<KeyValuePair<FieldInfo, object>>();
			foreach (Assembly a in new[] { typeof(GameInfo).Assembly, typeof(UILabel).Assembly })
				foreach (Type t in a.GetTypes())
					if (!t.ContainsGenericParameters && (t.TypeInitializer == null || (t.Attributes & TypeAttributes.BeforeFieldInit) != 0))
						foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
							if (!f.IsLiteral && (!f.IsInitOnly || typeof(IList).IsAssignableFrom(f.FieldType) || typeof(IDictionary).IsAssignableFrom(f.FieldType)))
								s_Statics.Add(new KeyValuePair<FieldInfo, object>(f, Copy(f.GetValue(null))));
			return;
		}
		foreach (KeyValuePair<FieldInfo, object> s in s_Statics)
			if (!s.Key.IsInitOnly)
				s.Key.SetValue(null, Copy(s.Value));
			else if (s.Key.GetValue(null) is IList list && !list.IsFixedSize)
			{
				list.Clear();
				foreach (object item in (IList)s.Value)
					list.Add(item);
			}
			else if (s.Key.GetValue(null) is IDictionary map)
			{
				map.Clear();
				foreach (DictionaryEntry e in (IDictionary)s.Value)
					map.Add(e.Key, e.Value);
			}
	}

	static object Copy(object v)
	{
		if (v is Array a)
			return a.Clone();
		if (v is ICollection && v.GetType().IsGenericType)
			return Activator.CreateInstance(v.GetType(), v);
		return v;
	}

	// Frames run until the game shows the awaited result (a server's reply comes by the frame that asks for it).
	public static void Until(Func<bool> done)
	{
		for (int frame = 0; !done(); frame++)
		{
			Assert.True(frame < 20000, "timed out");
			StandIn.Frame();
		}
	}

	// The level screen asks the server for the rivals (this player among them) and fetches their avatars.
	public static void UntilRivals()
	{
		Until(() => FlagStatics.FlagPlayers.Count > 0 && FlagStatics.FlagPlayers.TrueForAll(p => RankingSets.instance.Pic.ContainsKey(p.avatar)));
	}

	// Play opens the loading screen once the rivals are in; on a device their avatars come while it shows.
	public static void UntilLoading()
	{
		Until(() => Application.loadedLevelName == "LoadingScene");
		UntilRivals();
	}

	// An account registered through the servers' route, as a device's first start registers one.
	public static Servers.GameServers.Player Account(string iemi = null)
	{
		StringContent form = new StringContent("iemi=" + (iemi ?? Guid.NewGuid().ToString("N")) + "&mac=", System.Text.Encoding.UTF8, "application/x-www-form-urlencoded");
		string reply = new HttpClient().PostAsync("http://" + ServerAddress.Host + "/index.php/user/active", form).Result.Content.ReadAsStringAsync().Result;
		return HeadlessPlayer.GameServers.FindPlayer(JsonDocument.Parse(reply).RootElement.GetProperty("data").GetProperty("uid").GetString());
	}

	// The device that holds the account (its uid and token kept) starts the main menu, used once the token login has brought
	// the account, its game and its stages in.
	public static void SignIn(Servers.GameServers.Player player)
	{
		PlayerPrefsWrapper.SetString("uid", player.Uid);
		PlayerPrefsWrapper.SetString("token", player.Token);
		PlayerPrefsWrapper.SetString("HavePlayed", "UnityGames");
		lock (StandIn.LogLines)
			StandIn.LogLines.Clear();
		HeadlessPlayer.Start("MainMenu");
		Until(() => Logged("StageInfo:"));
	}

	// A new machine signed in to an account that holds the given coins and items on the server and has cleared the first
	// story stages (all five open survival).
	public static Servers.GameServers.Player SignedIn(long coins = 0, int cleared = 0, params Servers.GameServers.Item[] items)
	{
		Fresh();
		Servers.GameServers.Player player = Account();
		player.Coins = coins;
		for (int i = 1; i <= cleared; i++)
			player.Stages[i] = new Servers.GameServers.Stage { StageId = i, Clear = true, Stars = 3 };
		foreach (Servers.GameServers.Item item in items)
			player.Items[item.ItemId] = item;
		SignIn(player);
		return player;
	}

	// A survival run as a player with survival open starts it; the first run's tutorial card goes with a tap where no button
	// is (taps there also make the hero jump).
	public static void Survival(int coins = 0, Action beforePlay = null)
	{
		SignedIn(coins, 5);
		beforePlay?.Invoke();
		PlaySurvival();
		HeadlessPlayer.Command("wait 2");
		if (GameTutorial.Instance.enabled)
			HeadlessPlayer.Command("tap 200 400");
	}

	// A story level as the level screen opens it: its button, Play, the loading screen's tap.
	public static void PlayLevel(int level)
	{
		HeadlessPlayer.Command("scene LevelSelectScene");
		Assert.Null(HeadlessPlayer.Command("click Level" + level));
		StandIn.Run(1f); // the card slides in
		Assert.Null(HeadlessPlayer.Command("click LevelPlayButton"));
		UntilLoading();
		TapLoading();
		HeadlessPlayer.Command("wait 3");
	}

	// From the main menu through Play on the survival card and the loading screen into the run.
	public static void PlaySurvival()
	{
		HeadlessPlayer.Command("click MainMenuPlayButton");
		StandIn.Run(2f);
		HeadlessPlayer.Command("click LevelSurvival");
		StandIn.Run(1f); // the card slides in
		HeadlessPlayer.Command("click LevelPlayButton");
		UntilLoading();
		TapLoading();
		StandIn.Run(0.5f);
	}

	// The loading screen shows its tap prompt once the level is loaded and its pool built; the player taps then, and the
	// screen goes when the run starts.
	public static void TapLoading()
	{
		Until(() => Application.loadedLevelName == "DefaultScene" && GameObject.Find("Tap") != null);
		HeadlessPlayer.Command("tap 400 240");
		Until(() => LoadingHints.Instance == null);
	}

	// Runs frames until done, as a player who jumps each barrier or other obstacle the hero (or his sheep) comes near, onto each sheep, into
	// Hermes when he comes to be caught (unless told not to), and buys a revive when he falls.
	public static void RunOn(Func<bool> done, float timeout = 120f, bool catchHermes = true)
	{
		while (!done())
		{
			Assert.True(Time.time < timeout, "timed out at " + Time.time + ", " + GameInfo.GetInstance().GetRun() + " m, " + GameInfo.GetInstance().Player + ", Hermes " + Cmp_GermesControl.State);
			Step(catchHermes);
		}
	}

	// One frame of that player: a tap where one is due, else a frame.
	public static void Step(bool catchHermes = true)
	{
		PlayObject hero = GameInfo.GetInstance().Player;
		if (hero is PlayerFall && HeadlessPlayer.Command("screen").Contains("CountDown: "))
			HeadlessPlayer.Command("click SaveMeButton");
		bool running = (hero is Player || hero is PlayerSheepRider) && hero.rigidbody.velocity.y == 0f;
		bool ahead = running && (UnityEngine.Object.FindObjectsOfType<PlayObject>().Any(b => (b is BigBarrier || b is Runner || b is PowerLifter || b is BullMan || b is Ropers) && Near(hero, b.transform, 0.5f, 0.6f * hero.rigidbody.velocity.x))
			|| hero is Player && UnityEngine.Object.FindObjectsOfType<Sheep>().Any(s => Near(hero, s.transform, 0.5f, 2f)) || catchHermes && Cmp_GermesControl.State == GermesState.CatchFly && Near(hero, Germes.Instance.transform, -1f, 2f));
		if (ahead)
			HeadlessPlayer.Command("tap 200 400");
		else
			StandIn.Frame();
	}

	static bool Near(PlayObject hero, Transform t, float from, float to)
	{
		float dx = t.position.x - hero.transform.position.x;
		return dx > from && dx < to;
	}

	// The signed-in player as the servers' stand-in holds it.
	public static Servers.GameServers.Player ServerPlayer() { return HeadlessPlayer.GameServers.FindPlayer(PlayerPrefsWrapper.GetString("uid", "")); }

	public static void Click(string name) { Assert.Null(HeadlessPlayer.Command("click " + name)); }

	public static bool Logged(string text) { lock (StandIn.LogLines) return StandIn.LogLines.Exists(l => l.Contains(text)); }
}
