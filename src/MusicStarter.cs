/*
 * Chooses the background track and its volume for each scene and switches tracks on in-level
 * events. Awake starts the menu theme in the menu scenes or the run theme in the game scene, and
 * records the run theme's length. Update uses that length to swap to the fast run theme just
 * before the run theme ends. LevelStart restarts the run theme and registers this object with the
 * background, Germes, battle and pursuit event sources, whose callbacks then change tracks.
 * MusicPlayer.CurrentMusic is always compared against a file name with its folder stripped.
 */
using UnityEngine;

public class MusicStarter : MonoBehaviour, IBackgroundListener, IMainThread, IBattleGermesListener, IGermesListener, PursuitController.Listener
{
	private const string MAINMENU_NAME = "MainMenu";

	private const string GAMESCENE_NAME = "DefaultScene";

	private const string LEVELMENU_NAME = "LevelSelectScene";

	public const string MUSIC_PATH = "Music/";

	public const string MENU_THEME = "Music/theme_menu";

	public const string GAME_THEME = "Music/theme_run";

	public const string GAME_THEME2 = "Music/theme_run_fast_2_1";

	public const string LOSE_THEME = "Music/theme_lose";

	public const string HERMES_THEME = "Music/theme_germes_part2";

	public const string HERMES_RUN_THEME = "Music/theme_germes_part1";

	public const string GOOD_END_THEME = "Music/theme_level_good_end";

	public const string GOOD_END_THEME_3STR = "Music/theme_level_good_end_3stars";

	public const string INFERNO_THEME = "Music/inferno_theme_2_1";

	public const string PURSUIT_REPLIC = "Hero/JumpOn/Hysteric/hero_emo_panic_05";

	/// <summary>
	/// Length in seconds of the run theme clip, or 0 when the lookup in Awake throws.
	/// </summary>
	private float firstSoundTime;

	/// <summary>
	/// Track that was playing when the Germes run theme first took over; this class only writes it.
	/// </summary>
	private string previousMusic;

	private bool flag;

	public void LevelStart()
	{
		StartMainRun();
		BackgroundController.Instance.AddListener(this);
		if ((bool)Cmp_BattleGermesGame.Instance)
		{
			Cmp_BattleGermesGame.Instance.AddListener(this);
		}
		Cmp_GermesControl.AddListener(this);
		PursuitController.AddListener(this);
		MegaCoin.wasReplic = false;
	}

	public void LevelEnd()
	{
		MusicPlayer.Instance.StartMusic("Music/theme_lose");
		MusicPlayer.Instance.MusicVolume = 0.15f;
	}

	public void PlayerDeath()
	{
	}

	public void PlayerFinish()
	{
		MusicPlayer.Instance.MusicVolume = 0.2f;
	}

	public void PlayerDeathStart()
	{
	}

	public void BattleGermesEvent(Cmp_BattleGermesGame.BattleEvent battleEvent, object data)
	{
		if (battleEvent == Cmp_BattleGermesGame.BattleEvent.Ready)
		{
			MusicPlayer.Instance.StartMusic("Music/theme_germes_part2");
			MusicPlayer.Instance.MusicVolume = 0.4f;
		}
	}

	private void Awake()
	{
		try
		{
			// If the lookup throws, firstSoundTime stays 0, so the Update test PlayingTime >= -1
			// holds at once and the fast theme replaces the run theme on the first frame it is
			// current.
			firstSoundTime = SoundsManager.Instance["Music/theme_run"].length;
		}
		catch
		{
			firstSoundTime = 0f;
		}
		if (MusicPlayer.Instance.MusicVolume != 1f)
		{
			MusicPlayer.Instance.MusicVolume = 1f;
		}
		switch (Application.loadedLevelName)
		{
		case "MainMenu":
		case "LevelSelectScene":
			MusicPlayer.Instance.StartMusic("Music/theme_menu");
			MusicPlayer.Instance.MusicVolume = 0.55f;
			break;
		case "DefaultScene":
			MainThread.GetInstance().AddListener(this);
			StartMainRun();
			break;
		}
	}

	private void Update()
	{
		// For example, a 60-second run theme triggers the switch once 59 seconds have played.
		if (MusicPlayer.Instance.CurrentMusic == NameByPath("Music/theme_run") && MusicPlayer.Instance.PlayingTime >= firstSoundTime - 1f)
		{
			MusicPlayer.Instance.StartMusic("Music/theme_run_fast_2_1");
			MusicPlayer.Instance.MusicVolume = 0.4f;
		}
	}

	private string NameByPath(string path)
	{
		// Keeps only the text after the last slash, so "Music/theme_run" becomes "theme_run". A
		// path without a slash comes back whole, because LastIndexOf gives -1 and nothing is
		// removed.
		return path.Remove(0, path.LastIndexOf("/") + 1);
	}

	public void GermesEvent(GermesState germesState, object obj)
	{
		if (germesState == GermesState.CatchFly)
		{
			// previousMusic is overwritten only when the Germes run theme is not already playing,
			// so a repeated CatchFly keeps the earlier track.
			if (MusicPlayer.Instance.CurrentMusic != NameByPath("Music/theme_germes_part1"))
			{
				previousMusic = MusicPlayer.Instance.CurrentMusic;
			}
			MusicPlayer.Instance.StartMusic("Music/theme_germes_part1");
			MusicPlayer.Instance.MusicVolume = 0.4f;
		}
	}

	public void IBackgroundListenerEvent(BackgroundType bgType, BackgroundEvent bgEvent)
	{
		if (bgEvent == BackgroundEvent.Showed)
		{
			// While the Germes run theme plays, background changes leave the music alone.
			if (MusicPlayer.Instance.CurrentMusic == NameByPath("Music/theme_germes_part1"))
			{
				return;
			}
			switch (bgType)
			{
			case BackgroundType.STADION:
				MusicPlayer.Instance.StartMusic("Music/theme_run_fast_2_1");
				MusicPlayer.Instance.MusicVolume = 0.4f;
				break;
			case BackgroundType.INFERNO:
				MusicPlayer.Instance.StartMusic("Music/inferno_theme_2_1");
				MusicPlayer.Instance.MusicVolume = 0.6f;
				break;
			case BackgroundType.FROZEN:
				MusicPlayer.Instance.StartMusic("Music/theme_run_fast_2_1");
				MusicPlayer.Instance.MusicVolume = 0.4f;
				break;
			}
		}
	}

	public void Listen(PursuitController.EventType type, int runnersCount)
	{
		switch (type)
		{
		case PursuitController.EventType.PursuitStart:
			// NotEnqueueForce stops whatever the replic source is playing and starts the panic
			// line at once.
			SoundsPlayer.Instance.PlayClip(PlayerSourcesStorage.Instance.AudioSourceReplic, "Hero/JumpOn/Hysteric/hero_emo_panic_05", QueueType.NotEnqueueForce);
			break;
		case PursuitController.EventType.PursuitEnd:
			break;
		case PursuitController.EventType.RunnerAdd:
			break;
		case PursuitController.EventType.RunnerRemove:
			break;
		case PursuitController.EventType.SolrizoHeadRotate:
			break;
		}
	}

	private void StartMainRun()
	{
		MusicPlayer.Instance.StartMusic("Music/theme_run");
		MusicPlayer.Instance.MusicVolume = 0.56f;
	}
}
