/*
 * Holds the main menu's active MenuScreen and runs launch-time setup. ShowScreen calls OnHide on
 * the previous screen before OnShow on the new one, and Start opens MainMenuBackground. Awake,
 * OnApplicationPause and OnDestroy handle analytics events, push notifications, cloud save and
 * saved preferences over the menu's life.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class MenuScreen : MonoBehaviour
{
	public abstract void OnShow();
	public abstract void OnHide();
}

public class MenuScreenManager : MonoBehaviour {
	
	public static readonly string VERSION = "1.9.6b";
	public const string VERSIONNUMBER = "1.9.6b";
	public const int VERSION_CODE = 15;
	
	private static MenuScreenManager instance;
	
	private static bool receiveNewPlayerId;
	
	public static MenuScreenManager GetInstance()
	{
		return instance;
	}
	
	private MenuScreen currentScreen;
		    
    
    public static bool ReceiveNewPlayerId
    {
    	get { return receiveNewPlayerId; }
    	set { receiveNewPlayerId = value; }
    }

	private void Awake()
	{
		AdXTracking.SendCachedEvents();
		// ReceiveNewPlayerId is a static one-shot request: once set, it makes the next Awake
		// reload the player ID and is then cleared.
		if (ReceiveNewPlayerId)
		{
			PushNotifications.Instance.LoadPlayerID();
			ReceiveNewPlayerId = false;
		}

        IPDetector.CheckIP();
        PushNotifications.Instance.Initialize();
		
		// The launch event is sent only while MainMenuStats.FirstStart is still false; resumes
		// report through OnApplicationPause instead.
		if (!MainMenuStats.FirstStart)
		{
			MainMenuStats.FirstStart = true;
		    Keen.Send("game_plays", new Dictionary<string, object>
		    {
		    	{"is_from_idle", false}
		    });
            AdXTracking.Send("Launch", string.Empty, string.Empty);
		}
		
		instance = this;
		
		Time.timeScale = 1;
		Application.targetFrameRate = 60;
			
		// The first Awake only sets NeediCloud; every later Awake refreshes the highscores.
		if (!MainMenuStats.NeediCloud)
		{	
			MainMenuStats.NeediCloud = true;
		}
		else
		{
			HighscoresStorage.Refresh();
        }
		
		FacebookListener.Init();	
		DateTime timeToSendAd = DateTime.UtcNow.Date;
		string adPlayTimeString = PlayerPrefsWrapper.GetString("AdXPlayTime", string.Empty);
		// If the stored AdXPlayTime is missing or cannot be parsed, today's UTC date is saved in
		// the "u" format.
		if (!DateTime.TryParse(adPlayTimeString, out timeToSendAd))
		{
			PlayerPrefsWrapper.SetString("AdXPlayTime", DateTime.UtcNow.Date.ToString("u"));
		}
	}
	
	private void Start()
	{
		ShowScreen(MainMenuBackground.GetInstance());
	}
	
	public void ShowScreen(MenuScreen screen)
	{
		if (currentScreen != null)
		{
			currentScreen.OnHide();	
		}
		currentScreen = screen;
		currentScreen.OnShow();
	}
	
	private void OnApplicationPause(bool pause)
	{
		// Any pause or resume clears MainMenuStats.MainComics. Pausing saves the cloud state, and
		// preferences are saved in both cases.
		MainMenuStats.MainComics = false;
		if (pause)
		{
			Game_iCloudManager.GetInstance().SaveState();
		}
		else 
		{
			if (MainMenuStats.FirstStart)
			{
				Debug.Log("idle");
		    	Keen.Send("game_plays", new Dictionary<string, object>
		    	{
		    		{"is_from_idle", true}
		    	});
                AdXTracking.Send("Launch", string.Empty, string.Empty);
			}
		}
		
		PlayerPrefsWrapper.Save();
	}
    
    private void OnDestroy()
    {
        // Clears the static instance so GetInstance returns null after this manager is destroyed.
        instance = null;
    }

}
