// Written from its callers: the survival pause menu and the dark toner sprite behind the in-game menus; ShowMenu stops time and shows the menu buttons, HideMenu resumes.
using UnityEngine;

public class InGamePauseMenu : MonoBehaviour
{
	private static InGamePauseMenu instance;

	private exSprite sprite;
	private bool paused;
	private float musicVolume;
	private Vector3 normalPos;
	private bool movedBack;

	public static InGamePauseMenu GetInstance()
	{
		return instance;
	}

	public bool Paused
	{
		get { return paused; }
	}

	// The toner darkens the run while the start market is open over it.
	public static void ShowToner(bool show)
	{
		if (instance != null)
		{
			instance.sprite.enabled = show;
		}
	}

	// Closes whichever pause menu, survival or story-level, has stopped the run.
	public static void HideAnyMenu()
	{
		if (instance != null && instance.paused)
		{
			instance.HideMenu();
		}
		else if (LevelInGameMenu.GetInstance() != null && LevelInGameMenu.GetInstance().Paused)
		{
			LevelInGameMenu.GetInstance().HideMenu();
		}
	}

	public void ShowMenu()
	{
		GameInfo.GetInstance().PauseCount++;
		paused = true;
		sprite.enabled = true;
		InGameQuit.GetInstance().Show();
		InGameResume.GetInstance().Show();
		InGameRetry.GetInstance().Show();
		InGameMusic.GetInstance().Show();
		InGameSound.GetInstance().Show();
		InGameTooltip.Instance.Show(LevelController.IsSurvival);

		// The time scale and the music volume are kept for HideMenu; music plays at half volume while paused.
		GameInfo.GetInstance().TimeScale = Time.timeScale;
		musicVolume = MusicPlayer.Instance.MusicVolume;
		MusicPlayer.Instance.MusicVolume = musicVolume * 0.5f;
		Time.timeScale = 0;
		if (ObjectiveNotificator.Instance != null)
		{
			ObjectiveNotificator.Instance.ForceHide();
		}
	}

	// Also called when a finished run goes on to a new survival run; time and music are given back only if this menu had paused them.
	public void HideMenu()
	{
		sprite.enabled = false;
		InGamePauseButton.GetInstance().Show();
		InGameQuit.GetInstance().Hide();
		InGameResume.GetInstance().Hide();
		InGameRetry.GetInstance().Hide();
		InGameMusic.GetInstance().Hide();
		InGameSound.GetInstance().Hide();
		InGameTooltip.Instance.Hide();
		if (LeaderboardManager.Instance != null && LeaderboardManager.Instance.Showed)
		{
			LeaderboardManager.Instance.SetInterpolatorSpeed(100500);
			LeaderboardManager.Instance.Hide();
		}
		if (paused)
		{
			paused = false;
			MusicPlayer.Instance.MusicVolume = musicVolume;
			Time.timeScale = GameInfo.GetInstance().TimeScale;
		}
	}

	// The leaderboard opens in front: the toner and everything under it step 5 units back until NormalizePause.
	public void MoveBackPause()
	{
		if (movedBack)
			return;
		movedBack = true;
		transform.localPosition = normalPos + new Vector3(0, 0, 5f);
	}

	public void NormalizePause()
	{
		movedBack = false;
		transform.localPosition = normalPos;
	}

	private void Awake()
	{
		instance = this;
		sprite = GetComponent<exSprite>();
		sprite.enabled = false;
		normalPos = transform.localPosition;
	}
}
