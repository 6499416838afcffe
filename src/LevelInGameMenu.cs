/*
 * Drives the in-game pause screen. ShowMenu and ShowMissionMenu freeze time and show the pause
 * controls and the level tooltip, and HideMenu undoes this. HideMenu restores the time scale saved
 * in GameInfo and the music volume saved here, so a show call must come before its matching hide.
 * MoveBack pushes every child along z, and Normolize puts the children back from captured
 * positions. OnApplicationPause simulates a pause-button click when the app returns to the
 * foreground during active play, and saves state when the app goes to the background.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelInGameMenu : MonoBehaviour
{
    private static LevelInGameMenu instance = null;

    private exSprite sprite;
	
	/// <summary>
	/// Music volume captured when the menu opens and written back by HideMenu; it stays 0 until a
	/// show method has run.
	/// </summary>
	private float musicVolume = 0;
	
	private bool paused = false;
	
	/// <summary>
	/// World position of each direct child, indexed by child order. Normolize writes these back by
	/// index, so the child count must not change between capture and restore.
	/// </summary>
	private Vector3[] normalPos;
	
	/// <summary>
	/// Guards MoveBack so a second call does not capture the already-shifted positions as the ones
	/// to restore.
	/// </summary>
	private bool movedBack = false;

    [SerializeField]
    private exSpriteFont pauseText;
    private Vector3 pauseTextNormalPos;
	
	public static LevelInGameMenu GetInstance()
	{
		return instance;
	}

	public bool Paused
	{
		get
		{
			return paused;
		}
	}
	
	void Awake()
	{
        PushNotifications.Instance.Initialize();
        instance = this;
		Camera c = GameObject.FindGameObjectWithTag("UI_Camera").camera;
		float height = c.orthographicSize;
		float width = height*c.aspect;
		normalPos = new Vector3[transform.GetChildCount()];
		for(int i=0; i<normalPos.Length; i++)
			normalPos[i] = transform.GetChild(i).position;

        pauseTextNormalPos = pauseText.transform.localPosition;
	}
	
	public void HideMenu()
	{
		paused = false;
        InGamePauseMenu.GetInstance().transform.GetComponent<exSprite>().enabled = false;
		InGamePauseButton.GetInstance().Show();
		InGameQuit.GetInstance().Hide();
		InGameResume.GetInstance().Hide();
        InGameRetry.GetInstance().Hide();
		InGameMusic.GetInstance().Hide();
		InGameSound.GetInstance().Hide();
		
		LevelInGameTooltip.Instance.Hide();
        MarketPlace.Instance.Hide();
        if (LeaderboardManager.Instance.Showed)
        {
            LeaderboardManager.Instance.SetInterpolatorSpeed(100500);
            LeaderboardManager.Instance.Hide();
        }

        GameOverSurvival.Instance.Hide();
		
		// Restores the volume stored by a show method. ShowMenu halves it, so a volume of 0.8
		// plays at 0.4 while paused and returns to 0.8 here.
		MusicPlayer.Instance.MusicVolume = musicVolume;

        // Resumes at the time scale saved when the menu opened rather than at 1, so a slowed or
        // sped-up game keeps its speed.
        Time.timeScale = GameInfo.GetInstance().TimeScale;
	}
	
	public void ShowMenu()
	{
		GameInfo.GetInstance().PauseCount++;
		paused = true;
        InGamePauseMenu.GetInstance().transform.GetComponent<exSprite>().enabled = true;
		InGameQuit.GetInstance().Show();
		InGameResume.GetInstance().Show();
        InGameRetry.GetInstance().Show();
		InGameMusic.GetInstance().Show();
		InGameSound.GetInstance().Show();

        LevelInGameTooltip.Instance.Show(LevelController.IsSurvival);
		
		// Must be stored before the time scale is set to 0 below; otherwise HideMenu would restore
		// a frozen game.
		GameInfo.GetInstance().TimeScale = Time.timeScale;
		
		musicVolume = MusicPlayer.Instance.MusicVolume;
		MusicPlayer.Instance.MusicVolume = musicVolume*0.5f;
		Time.timeScale = 0;
		if(ObjectiveNotificator.Instance != null) {
			ObjectiveNotificator.Instance.ForceHide();
		}

        // Brings the children back from any MoveBack shift; with paused now true, this also shows
        // the tooltip again.
        Normolize();
	}

    /// <summary>
    /// Mission-only pause: shows just the resume button and leaves music volume untouched; the
    /// volume is kept for HideMenu to restore.
    /// </summary>
    public void ShowMissionMenu()
    {
        GameInfo.GetInstance().PauseCount++;
        paused = true;
        InGamePauseMenu.GetInstance().transform.GetComponent<exSprite>().enabled = true;
        InGameResume.GetInstance().Show();

        LevelInGameTooltip.Instance.Show(LevelController.IsSurvival);

        GameInfo.GetInstance().TimeScale = Time.timeScale;
        musicVolume = MusicPlayer.Instance.MusicVolume;

        Time.timeScale = 0;
        if (ObjectiveNotificator.Instance != null)
        {
            ObjectiveNotificator.Instance.ForceHide();
        }

        Normolize();

        // The tooltip head text is set last because Normolize above has just shown the tooltip,
        // and Show writes its own head text, which would overwrite an earlier assignment.
        this.pauseText.text = string.Empty;
        LevelInGameTooltip.Instance.headText.text = "本关任务";
    }
	
	public void MoveBack()
	{
		if(movedBack)
			return;
		movedBack = true;
		
		// Re-captures positions at this moment, so Normolize restores any movement made since
		// Awake.
		normalPos = new Vector3[transform.GetChildCount()];
		for(int i=0; i<normalPos.Length; i++)
			normalPos[i] = transform.GetChild(i).position;
		
		LevelInGameTooltip.Instance.Hide();
		
		for(int i=0; i<transform.GetChildCount(); i++)
			transform.GetChild(i).position += new Vector3(0, 0, 20f);	
	}

    public void MoveBackPause()
    {
        pauseText.transform.localPosition += new Vector3(0, 0, 5f);
    }

    public void NormalizePause()
    {
        pauseText.transform.localPosition = pauseTextNormalPos;
    }
	
	public void Normolize()
	{
		movedBack = false;
        // Re-shows the tooltip only while a pause is active, so calling this after HideMenu leaves
        // it hidden.
        if (LevelInGameTooltip.Instance != null && paused)
            LevelInGameTooltip.Instance.Show(LevelController.IsSurvival);
        
        // On the survival game-over screen, the tooltip takes its level-end form only when
        // GameInfo is in survival mode and no level is playing; otherwise it takes its pause form.
        if (LevelInGameTooltip.Instance != null && GameOverMenu.Showed && LevelController.IsSurvival)
        {
            if (GameInfo.GetInstance().IsSurvival && !MainThread.GetInstance().IsLevelPlaying)
            {
                LevelInGameTooltip.Instance.Show(LevelController.IsSurvival, true);
            }
            else
            {
                LevelInGameTooltip.Instance.Show(LevelController.IsSurvival);
            }
        }
        for (int i = 0; i < normalPos.Length; i++)
			transform.GetChild(i).position = normalPos[i];
	}

    private void OnApplicationPause(bool pause)
    {
        MainMenuStats.MainComics = false;
        // Auto-pause needs all of the following: the menu is not already paused, the pause button
        // exists, no game-over screen is up, time is not frozen, and the main thread is
        // initialised with a level playing. The checks below narrow this further.
        bool checkPause = !paused && InGamePauseButton.GetInstance() != null && !GameOverMenu.Showed && Time.timeScale != 0 &&
                           MainThread.GetInstance().IsInitilized && MainThread.GetInstance().IsLevelPlaying;
        
        if (MarketVisualModel.Instance != null)
            checkPause = checkPause && !MarketVisualModel.Instance.Showed;

        if (GameInfo.GetInstance() != null)
            checkPause = checkPause && !(GameInfo.GetInstance().Player is SolrizoStart);

        if (FM2_LevelStartMarket.Instance != null)
            checkPause = checkPause && !FM2_LevelStartMarket.Instance.IconsInScreen;

        // Unity passes true when the app goes to the background and false when it returns, so the
        // click only happens on return.
        checkPause = checkPause && !pause;

        if (RevivalTimer321.Instance != null)
        {
            checkPause = checkPause && !RevivalTimer321.Instance.IsResurrect();
        }

        if (GameInfo.GetInstance().Player != null)
            checkPause = checkPause && !(GameInfo.GetInstance().Player is PlayerFall);

        if (checkPause)
            InGamePauseButton.GetInstance().Click();

        // Going to the background saves game state; returning on a first start instead sends
        // launch analytics with is_from_idle set.
        if (pause)
        {
            Game_iCloudManager.GetInstance().SaveState();
        }
        else if (MainMenuStats.FirstStart)
        {
            Debug.Log("idle");
            var dict = new Dictionary<string, object>();
            dict.Add("is_from_idle", true);
            Keen.Send("game_plays", dict);
            AdXTracking.Send("Launch", string.Empty, string.Empty);
        }

        PlayerPrefsWrapper.Save();
    }
	
			
}
