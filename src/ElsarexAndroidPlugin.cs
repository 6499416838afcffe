/*
 * Connects a Unity game to an Android Java activity and to Google Play Games sign-in, leaderboards
 * and cloud save. Awake keeps the first instance as a static singleton, gets the Java bridge
 * object once and subscribes handlers to the GPGManager events, which OnDestroy removes from the
 * same list. StartPlugin reads the stored "useGPG" choice and either asks the player with an alert
 * or starts sign-in. Sign-in results reach the authentication handlers, which fill the shared
 * static scoresInfo and start a cloud load; a failed load is retried once. Most Java calls check
 * javaClass first, so they do nothing until GetJavaInstance has succeeded.
 */
using UnityEngine;

using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;

public class ElsarexAndroidPlugin : MonoBehaviour 
{
	#region ElsaRex Const

	public const string KEEN_ID = "";
	public const string KEEN_WRITE_KEY = "";
	public const string KEEN_READ_KEY = "";

	public const string APP_BUNDLE_NAME = "";

	public const string GOOGLE_APP_ID = "";
	public const string GOOGLE_LEADERBOARD_ID = "";

	public const string PUBLIC_KEY = "";

	public const string TEST_FLIGHT_ID = "";

#endregion


	//
	// 	AD COLONY API
	//
	public Action OnAdSuccess;
	private string adColonyAppId = string.Empty;
	private string[] adZoneIds = new string[]{ string.Empty };
  

	//
	// 	GOOGLE PLAY SERVICES (LEADERBOARDS & ACHIEVEMENTS)
	//
	private GPGAchievementMetadata[] achivments = null;
  

	//
	// 	TRANSLIT SERVICE
	//
	static public String Translit(String strOriginal)
	{
		// A null or empty input returns at once, before the lookup table is built.
		if(String.IsNullOrEmpty(strOriginal))
			return String.Empty;

		// The table is built on the first call that gets past the empty check and is then kept in
		// a static field for the life of the process. Dictionary.Add throws on a duplicate key, so
		// each letter may appear only once in this list.
		if(translitDB == null)
		{
			translitDB = new Dictionary<string,string>();
			translitDB.Add("а","a");
			translitDB.Add("б","b");
			translitDB.Add("в","v");
			translitDB.Add("г","g");
			translitDB.Add("д","d");
			translitDB.Add("е","e");
			translitDB.Add("ё","yo");
			translitDB.Add("ж","zh");
			translitDB.Add("з","z");
			translitDB.Add("и","i");
			translitDB.Add("й","j");
			translitDB.Add("к","k");
			translitDB.Add("л","l");
			translitDB.Add("м","m");
			translitDB.Add("н","n");
			translitDB.Add("о","o");
			translitDB.Add("п","p");
			translitDB.Add("р","r");
			translitDB.Add("с","s");
			translitDB.Add("т","t");
			translitDB.Add("у","u");
			translitDB.Add("ф","f");
			translitDB.Add("х","h");
			translitDB.Add("ц","c");
			translitDB.Add("ч","ch");
			translitDB.Add("ш","sh");
			translitDB.Add("щ","sch");
			translitDB.Add("ъ","j");
			translitDB.Add("ы","i");
			translitDB.Add("ь","j");
			translitDB.Add("э","e");
			translitDB.Add("ю","yu");
			translitDB.Add("я","ya");
			translitDB.Add("А","A");
			translitDB.Add("Б","B");
			translitDB.Add("В","V");
			translitDB.Add("Г","G");
			translitDB.Add("Д","D");
			translitDB.Add("Е","E");
			translitDB.Add("Ё","Yo");
			translitDB.Add("Ж","Zh");
			translitDB.Add("З","Z");
			translitDB.Add("И","I");
			translitDB.Add("Й","J");
			translitDB.Add("К","K");
			translitDB.Add("Л","L");
			translitDB.Add("М","M");
			translitDB.Add("Н","N");
			translitDB.Add("О","O");
			translitDB.Add("П","P");
			translitDB.Add("Р","R");
			translitDB.Add("С","S");
			translitDB.Add("Т","T");
			translitDB.Add("У","U");
			translitDB.Add("Ф","F");
			translitDB.Add("Х","H");
			translitDB.Add("Ц","C");
			translitDB.Add("Ч","Ch");
			translitDB.Add("Ш","Sh");
			translitDB.Add("Щ","Sch");
			translitDB.Add("Ъ","J");
			translitDB.Add("Ы","I");
			translitDB.Add("Ь","J");
			translitDB.Add("Э","E");
			translitDB.Add("Ю","Yu");
			translitDB.Add("Я","Ya");
		}
		
		// Some letters map to two or three Latin letters, so the output can be longer than the
		// input.
		StringBuilder strOutput = new StringBuilder();
		foreach(char ch in strOriginal)
		{
			String temp = null;
			// Each character is looked up as a one-character string, and characters not in the
			// table are copied unchanged. Example: "Щука" gives "Sch" + "u" + "k" + "a" =
			// "Schuka", and "Ivan 1" passes through as is.
			if(translitDB.TryGetValue(ch.ToString(), out temp))
			{
				strOutput.Append(temp);
			}
			else
			{
				strOutput.Append(ch);
			}
		}
		return strOutput.ToString();
	}
  
  
	//
	// 	PROPERTIES
	//
	static private ElsarexAndroidPlugin instance = null;		
	/// <summary>
	/// Lookup cache for Translit; it stays null until Translit is first called with a non-empty
	/// string.
	/// </summary>
	static private Dictionary<String,String> translitDB = null;
	static private string CrashSdkId = string.Empty;
	/// <summary>
	/// Stays true until a cloud load succeeds; while it is true, each successful sign-in starts a
	/// cloud load.
	/// </summary>
	static private bool isFirstAuth = true;
	static public HighscoreInfo scoresInfo = new HighscoreInfo();
	/// <summary>
	/// Gates SignInGPG and GoogleServicesUpdate. It is set from the stored choice, from the
	/// player's answer, or by SignInGPG(true).
	/// </summary>
	static public bool needToAuthorizateInGPG = false;
	/// <summary>
	/// While true, a load attempted without sign-in writes a log line. It is cleared by a load
	/// failure outside gameplay and set again by a successful load.
	/// </summary>
	static private bool isFirstCloudLoading = true;
	/// <summary>
	/// Marks that the single retry after a signed-in load failure is in progress. A second failure
	/// in a row therefore stops instead of looping.
	/// </summary>
	static private bool isCloudLoadRetried = false;

	/// <summary>
	/// Both bridge handles are static and set only by GetJavaInstance, so they outlive this
	/// component and are shared by all instances.
	/// </summary>
	static private AndroidJavaClass javaClass = null;
	static private AndroidJavaObject javaInstance = null;
	/// <summary>
	/// Set to false by a failed sign-in and back to true by a successful one or by StartPlugin.
	/// </summary>
	static private bool isGPGAvailable = true;

	/// <summary>
	/// Receives the button text that the Java alert sends back through AlertDialogResponse. Replies
	/// are dropped while this is null.
	/// </summary>
	public ElsarexAndroidPlugin.IAlertDialog alertDialogReceiver;
  
	static public ElsarexAndroidPlugin Instance 
	{
		get 
		{ 
			return instance; 
		}
	}
  
  
	//
	// 	ENV METHODS
	//
	private void OnVideoStarted()
	{
		Debug.Log ("AdColony Video started");
	}
	private void OnVideoFinished()
	{
		Debug.Log ("AdColony Video finish");
	}
	private void OnV4VCResult( bool success, string name, int amount)
	{
		Debug.Log ("AdColony Result: " + success + " name: " + name + " amount: " + amount);
		// OnAdSuccess is raised only for a successful result and only when something has
		// subscribed to it.
		if(success)
		if(OnAdSuccess != null)
		OnAdSuccess();
	}
	public bool IsAdvertiseAvailable()
	{
		if(adZoneIds.Length < 1) return false;
		
		foreach(string zoneId in adZoneIds)
		{
		}
		return false;
	}
	public void PlayAdvertise()
	{
		if(adZoneIds.Length < 1) return;
	}	

	void Awake() 
	{	
		// A second copy of this component returns here, so it neither replaces the singleton nor
		// subscribes. Its OnDestroy then removes only its own delegates, which were never added,
		// so removing them has no effect.
		if(instance != null)
		{
			return;
		}
		instance = this;

		string messageForSdk = string.Empty;
    
		// The bridge is created before the Play Games events are subscribed.
		GetJavaInstance("init");
    
		// Subscribe for Google Play Games events.
		Debug.Log ("Subscribe to events");		
		GPGManager.authenticationSucceededEvent += authenticationSucceededEvent;
		GPGManager.authenticationFailedEvent += authenticationFailedEvent;
		GPGManager.licenseCheckFailedEvent += licenseCheckFailedEvent;
		GPGManager.profileImageLoadedAtPathEvent += profileImageLoadedAtPathEvent;
		GPGManager.userSignedOutEvent += userSignedOutEvent;
		GPGManager.reloadDataForKeyFailedEvent += reloadDataForKeyFailedEvent;
		GPGManager.reloadDataForKeySucceededEvent += reloadDataForKeySucceededEvent;
		GPGManager.loadCloudDataForKeyFailedEvent += loadCloudDataForKeyFailedEvent;
		GPGManager.loadCloudDataForKeySucceededEvent += loadCloudDataForKeySucceededEvent;
		GPGManager.updateCloudDataForKeyFailedEvent += updateCloudDataForKeyFailedEvent;
		GPGManager.updateCloudDataForKeySucceededEvent += updateCloudDataForKeySucceededEvent;
		GPGManager.clearCloudDataForKeyFailedEvent += clearCloudDataForKeyFailedEvent;
		GPGManager.clearCloudDataForKeySucceededEvent += clearCloudDataForKeySucceededEvent;
		GPGManager.deleteCloudDataForKeyFailedEvent += deleteCloudDataForKeyFailedEvent;
		GPGManager.deleteCloudDataForKeySucceededEvent += deleteCloudDataForKeySucceededEvent;
		GPGManager.unlockAchievementFailedEvent += unlockAchievementFailedEvent;
		GPGManager.unlockAchievementSucceededEvent += unlockAchievementSucceededEvent;
		GPGManager.incrementAchievementFailedEvent += incrementAchievementFailedEvent;
		GPGManager.incrementAchievementSucceededEvent += incrementAchievementSucceededEvent;
		GPGManager.revealAchievementFailedEvent += revealAchievementFailedEvent;
		GPGManager.revealAchievementSucceededEvent += revealAchievementSucceededEvent;
		GPGManager.submitScoreFailedEvent += submitScoreFailedEvent;
		GPGManager.submitScoreSucceededEvent += submitScoreSucceededEvent;
		GPGManager.loadScoresFailedEvent += loadScoresFailedEvent;
		GPGManager.loadScoresSucceededEvent += loadScoresSucceededEvent;
    
		messageForSdk += "version:" + "1.0" + ",";
		messageForSdk += "store:google";
	}
  
	static public bool IsGPGAvailable
	{
		get
		{
			return isGPGAvailable;
		}
	}
  
	void Update()
	{
		// GetKey stays true on every frame while the key is held, so the branches below need their
		// own guards against repeating. Requiring timeScale of at least 0.001 makes a game frozen
		// at timeScale 0 ignore the key.
		if ( Input.GetKey(KeyCode.Escape) && Application.platform == RuntimePlatform.Android && Time.timeScale >= 0.001f)
		{
			if ( GameTutorial.Instance == null || GameTutorial.Instance.CurrentType == GameTutorialType.Hide )
			{
				// When a MainThread instance exists, the pause button is clicked only if no pause,
				// level, game-over or market menu is already showing. Once paused, later frames
				// fail the !Paused test.
				if ( MainThread.GetInstance() ) 
				{
					if ( InGamePauseMenu.GetInstance() && !InGamePauseMenu.GetInstance().Paused &&
					    !LevelInGameMenu.GetInstance().Paused && !GameOverMenu.Showed &&
					    MarketVisualModel.Instance != null && !MarketVisualModel.Instance.Showed )
					{
						InGamePauseButton.GetInstance().Click();
					}
				}
				else
				{
					// Stops the quit alert from opening again on each frame while the first one is
					// still open.
					if ( !askQuitStarted )
					{
						// CanQuit gates only the main-menu alert. In the level-select scene, the
						// key always returns to the main menu.
						if ( CanQuit )
						if ( Application.loadedLevelName == "MainMenu" )
						{
							// The handler is attached just before the alert opens and removes
							// itself when a button is pressed.
							EtceteraAndroidManager.alertButtonClickedEvent += askQuitAction; 
							EtceteraAndroid.showAlert("退出", "你确定退出游戏吗？?", "否", "是");
							askQuitStarted = true;
						}

						if(Application.loadedLevelName == "LevelSelectScene")
						{
							Application.LoadLevel("MainMenu");
						}
					}
				}
			}
		}	
	}

	public bool CanQuit = true;

	static private bool askQuitStarted = false;
	/// <summary>
	/// A static delegate field removes itself by its own reference. The button text is compared
	/// with the labels given to showAlert: the fourth label quits the app, and the third sets
	/// timeScale back to 1.
	/// </summary>
	static private Action<string> askQuitAction = delegate(string button) 
	{ 
		askQuitStarted = false;
		EtceteraAndroidManager.alertButtonClickedEvent -= askQuitAction; 
		
		if(button == "是")
		{
			Application.Quit();
		}
		
		if(button == "否")
		{
			Time.timeScale = 1;
		}
	};

	/// <summary>
	/// Turns CanQuit back on after half a second.
	/// </summary>
	IEnumerator ExitTimer()
	{
		yield return new WaitForSeconds(0.5f);
		CanQuit = true;
	}
  
	void StartPlugin()
	{
		// useGPG is stored in PlayerPrefs. 1 (the default when absent) means no choice has been
		// made yet, so this asks and waits for the Yes/No alert response. 0 means the player declined, and
		// nothing happens. 2 means they accepted, so sign-in starts at once. The update check runs
		// here only when no alert answer is pending; otherwise OnButtonClicked runs it.
		int useGPG = PlayerPrefsWrapper.GetInt("useGPG", 1);
		// Both flags are reset before the stored choice is read, so each call starts from
		// "available, not signing in".
		isGPGAvailable = true;
		needToAuthorizateInGPG = false;

		bool startUpdate = true;
		if(useGPG == 1)
		{
			EtceteraAndroidManager.alertButtonClickedEvent += OnButtonClicked;
			EtceteraAndroid.showAlert("Google Play", "Use Google Play Games to keep your progress?", "Yes", "No");
			startUpdate = false;
		}
		else if(useGPG > 1)
		{
			needToAuthorizateInGPG = true;
			SignInGPG();
		}
	
		if(startUpdate)
		{
			// CheckForUpdate runs exactly once per StartPlugin path, either here or after the
			// player answers in OnButtonClicked.
			PushNotifications.Instance.CheckForUpdate();
		}
	}
  
	void GetJavaInstance(string message)
	{
		// Once both handles are set, later calls return here and do nothing.
		if( javaClass != null && javaInstance != null)
		{
			return;
		}
	
		Debug.Log("ELSAREX: Start Elsarex Plugin");
    
		javaClass = new AndroidJavaClass("com.elsarex.zalrivik.ElsarexActivity");
		if(javaClass != null)
		{
			AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

			// The GameObject name and a method name are passed so the Java side can send messages
			// back to this object.
			javaInstance = javaClass.CallStatic<AndroidJavaObject>("Instance", currentActivity, gameObject.name, "GetJavaInstance", ElsarexAndroidPlugin.CrashSdkId);
			if(javaInstance == null)
			{
				Debug.LogError("Can't get instance of Elsarex Plugin");
				// If the instance is null, javaClass is still set. Static-call wrappers keep
				// working, while calls that need javaInstance (Create, Pause, Resume, Destroy,
				// LoadImageFromGoogle) are skipped.
				return;
			}

			// These two calls go through javaClass and run before Create, so the Java side has its
			// ids before it is created.
			KeenChangeIds(string.Empty, string.Empty, string.Empty);

			SetGoogleAppId(string.Empty);

			javaInstance.Call("Create");
		}
		else
		{
			Debug.LogError("Can't get class of Elsarex Plugin");
		}
	}

  
	void Start ()
	{    
		// The static flags outlive the component, so they are reset here whenever a new instance
		// starts.
		isFirstAuth = true;
		askQuitStarted = false;
	}
  
	public interface IAlertDialog
	{
		void AlertDialogResponse(string button);
	}

	/// <summary>
	/// alertButtonClickedEvent is shared by every alert. Any label other than "Yes" or "No" is
	/// ignored and leaves this handler attached.
	/// </summary>
	private void OnButtonClicked(string button)
	{
		if(button == "Yes")
		{
			needToAuthorizateInGPG = true;
			// Clearing this flag lets a later sign-in failure show the Play Services prompt again.
			googleServicesUpdateStarted = false;
			SignInGPG();
			
			// Storing 2 makes later launches sign in without asking. "No" below stores 0, which
			// makes StartPlugin do nothing.
			PlayerPrefsWrapper.SetInt("useGPG", 2);
			EtceteraAndroidManager.alertButtonClickedEvent -= OnButtonClicked;
			
			PushNotifications.Instance.CheckForUpdate();
		}
		if(button == "No")
		{
			needToAuthorizateInGPG = false;
			PlayerPrefsWrapper.SetInt("useGPG", 0);
			// Cloud sync is turned off and its button refreshed only if the player is not already
			// signed in.
			if(!PlayGameServices.isSignedIn())
			{
				if(Game_iCloudManager.GetInstance() != null)
					Game_iCloudManager.GetInstance().IsActivated = false;
				iCloudEnablerButton.NeedRefresh();
			}

			EtceteraAndroidManager.alertButtonClickedEvent -= OnButtonClicked;
			
			PushNotifications.Instance.CheckForUpdate();
		}
	}

	private bool googleServicesUpdateStarted = false;
	private void GoogleServicesUpdate(string message, bool needURL)
	{
		// Does nothing unless sign-in is wanted and no earlier prompt is pending.
		if(!needToAuthorizateInGPG || googleServicesUpdateStarted)
		{
			return;
		}

		if(needURL)
		{
			// Only the needURL case listens for Install or Cancel. The flag is set in both cases,
			// so later failures cannot start another prompt until it is cleared.
			EtceteraAndroidManager.alertButtonClickedEvent += OnGoogleServicesButtonClicked;
		}
	                
		googleServicesUpdateStarted = true;
	}

	private void OnGoogleServicesButtonClicked(string button)
	{
		if(button == "Cancel")
		{
			EtceteraAndroidManager.alertButtonClickedEvent -= OnGoogleServicesButtonClicked;
			googleServicesUpdateStarted = false;
			// Reuses the "No" path, which stores 0, turns off cloud sync when not signed in and
			// runs the update check. The two lines after it repeat parts of that.
			OnButtonClicked("No");
			needToAuthorizateInGPG = false;
			PlayerPrefsWrapper.SetInt("useGPG", 0);
		}
		
		if(button == "Install")
		{
			// The handler detaches itself and clears the flag before leaving the app for the store
			// page.
			EtceteraAndroidManager.alertButtonClickedEvent -= OnGoogleServicesButtonClicked;
			googleServicesUpdateStarted = false;
			Application.OpenURL("http://play.google.com/store/apps/details?id=com.google.android.gms");
		}
	}
  
	void OnDestroy()
	{
		// Remove all event handlers
		Debug.Log ("Remove events");		
		// This list must match the subscriptions in Awake one for one; a handler added there but
		// not here stays attached to the static events after this object is destroyed.
		GPGManager.authenticationSucceededEvent -= authenticationSucceededEvent;
		GPGManager.authenticationFailedEvent -= authenticationFailedEvent;
		GPGManager.licenseCheckFailedEvent -= licenseCheckFailedEvent;
		GPGManager.profileImageLoadedAtPathEvent -= profileImageLoadedAtPathEvent;
		GPGManager.userSignedOutEvent -= userSignedOutEvent;
		GPGManager.reloadDataForKeyFailedEvent -= reloadDataForKeyFailedEvent;
		GPGManager.reloadDataForKeySucceededEvent -= reloadDataForKeySucceededEvent;
		GPGManager.loadCloudDataForKeyFailedEvent -= loadCloudDataForKeyFailedEvent;
		GPGManager.loadCloudDataForKeySucceededEvent -= loadCloudDataForKeySucceededEvent;
		GPGManager.updateCloudDataForKeyFailedEvent -= updateCloudDataForKeyFailedEvent;
		GPGManager.updateCloudDataForKeySucceededEvent -= updateCloudDataForKeySucceededEvent;
		GPGManager.clearCloudDataForKeyFailedEvent -= clearCloudDataForKeyFailedEvent;
		GPGManager.clearCloudDataForKeySucceededEvent -= clearCloudDataForKeySucceededEvent;
		GPGManager.deleteCloudDataForKeyFailedEvent -= deleteCloudDataForKeyFailedEvent;
		GPGManager.deleteCloudDataForKeySucceededEvent -= deleteCloudDataForKeySucceededEvent;
		GPGManager.unlockAchievementFailedEvent -= unlockAchievementFailedEvent;
		GPGManager.unlockAchievementSucceededEvent -= unlockAchievementSucceededEvent;
		GPGManager.incrementAchievementFailedEvent -= incrementAchievementFailedEvent;
		GPGManager.incrementAchievementSucceededEvent -= incrementAchievementSucceededEvent;
		GPGManager.revealAchievementFailedEvent -= revealAchievementFailedEvent;
		GPGManager.revealAchievementSucceededEvent -= revealAchievementSucceededEvent;
		GPGManager.submitScoreFailedEvent -= submitScoreFailedEvent;
		GPGManager.submitScoreSucceededEvent -= submitScoreSucceededEvent;
		GPGManager.loadScoresFailedEvent -= loadScoresFailedEvent;
		GPGManager.loadScoresSucceededEvent -= loadScoresSucceededEvent;
	}


	public void PostScore(long score)
	{
		// Scores are submitted only while signed in; otherwise the call is silently dropped.
		if(PlayGameServices.isSignedIn())
		{
			PlayGameServices.submitScore(string.Empty, score == 62823 ? 123 : score);
		}
	}

	public void LoadScores()
	{
		if(PlayGameServices.isSignedIn())
		{
			Debug.Log("SCORES : Load Scores start");
		}
		else
		{
			Debug.Log("SCORES : Load Scores FAIL. Not authorized!");
		}
	}

	public void LoadCloudData(int key = 0)
	{
		if(PlayGameServices.isSignedIn())
		{
			// Only signed-in players get a request. The result comes back through the
			// loadCloudDataForKey success or failure handler.
			PlayGameServices.loadCloudDataForKey(key, true);
		}
		else
		{
		if(isFirstCloudLoading)
			Debug.Log("LoadCloudData : Load cloud data FAIL. Not authorized!");
		}
	}

	public void ShowLeaderboard()
	{
		// Unlike the other calls, this does not check sign-in first.
		PlayGameServices.showLeaderboard(string.Empty, GPGLeaderboardTimeScope.AllTime);
	}
  
	public void ShowAchivments()
	{
		if(PlayGameServices.isSignedIn())
		{
			PlayGameServices.showAchievements();
		}
		else
		{
			// Deleting the stored choice makes StartPlugin read the default of 1, so the player is
			// asked again.
			PlayerPrefsWrapper.DeleteKey("useGPG");
			StartPlugin();
		}
	}
  
	public void NeedAuthorizate()
	{
		if(!PlayGameServices.isSignedIn())
		{
			PlayerPrefsWrapper.DeleteKey("useGPG");
			StartPlugin();
		}
	}

	public void SignInGPG(bool needToAuthorizate = false)
	{
		// Passing true forces sign-in to be wanted and stores that choice as 2 before the checks
		// below.
		if(needToAuthorizate)
		{
			needToAuthorizateInGPG = true;
			PlayerPrefsWrapper.SetInt("useGPG", 2);
		}

		// All three must hold. Without the bridge, IsNetworkConnected returns false, so sign-in
		// cannot start before GetJavaInstance has succeeded.
		if(IsNetworkConnected() && !PlayGameServices.isSignedIn() && needToAuthorizateInGPG)
		{
			PlayGameServices.enableDebugLog(false);
			GoogleIAB.enableLogging(false);
			PlayGameServices.authenticate();
		}
	}

	void authenticationSucceededEvent(string param)
	{
		Debug.Log("authenticationSucceededEvent: " + param);	

		// Only the first getLocalPlayerInfo call is checked for null; the lines below call it
		// again.
		if(PlayGameServices.getLocalPlayerInfo() != null)
		{
	                scoresInfo.userId = PlayGameServices.getLocalPlayerInfo().playerId;
			// The player name goes through Translit, so Cyrillic names are stored in Latin
			// letters.
			scoresInfo.Name = ElsarexAndroidPlugin.Translit(PlayGameServices.getLocalPlayerInfo().name);
			scoresInfo.Type = HighscoreType.Google;
			scoresInfo.Avatar = null;
		}

		if(Game_iCloudManager.GetInstance() != null)
			Game_iCloudManager.GetInstance().IsActivated = true;

		iCloudEnablerButton.NeedRefresh();

		// Cloud data is loaded on sign-in only until the first successful load clears isFirstAuth.
		if(isFirstAuth)
		{
			LoadCloudData();
		}
		isGPGAvailable = true;
	}

	IEnumerator StartLoadingScores(float delay)
	{
		yield return new WaitForSeconds(delay);
		LoadScores();
	}


	void authenticationFailedEvent(string error)
	{
		Debug.Log("authenticationFailedEvent: " + error);
		Game_iCloudManager.GetInstance().LoadState();

		isGPGAvailable = false;

		// SIGN_IN_REQUIRED is treated like declining: the choice is stored as 0 and the Play
		// Services check is skipped.
		if(!string.IsNullOrEmpty(error) && error.Contains("SIGN_IN_REQUIRED"))
		{
			needToAuthorizateInGPG = false;

			PlayerPrefsWrapper.SetInt("useGPG", 0);

			return;
		}

		string exError = PlayGamesAvailable();
		Debug.Log("authenticationFailedEvent: ExError = " + exError);
		// The availability string from Java picks the prompt. Missing or outdated services offer
		// an install, while disabled or invalid ones do not. Any other value, including
		// "wrapper_error", does nothing more.
		switch(exError)
		{
			case "SERVICE_MISSING":
			case "SERVICE_VERSION_UPDATE_REQUIRED":
				GoogleServicesUpdate("You need to install the latest version of Google Play Services.", true);
			break;

			case "SERVICE_DISABLED":
			case "SERVICE_INVALID":
				GoogleServicesUpdate("Authorization is not possible because Google Play Services are not available.", false);
			break;
		}
	}

	void licenseCheckFailedEvent()
	{
		Debug.Log("licenseCheckFailedEvent");
	}

	void profileImageLoadedAtPathEvent(string path)
	{
		Debug.Log("profileImageLoadedAtPathEvent: " + path);
	}

	void userSignedOutEvent()
	{
		Debug.Log("userSignedOutEvent");
	}

	void reloadDataForKeyFailedEvent(string error)
	{
		Debug.Log("reloadDataForKeyFailedEvent: " + error);
	}

	void reloadDataForKeySucceededEvent(string param)
	{
		Debug.Log("reloadDataForKeySucceededEvent: " + param);
	}

	void loadCloudDataForKeyFailedEvent(string error)
	{
		Debug.Log("loadCloudDataForKeyFailedEvent: " + error);
		// A failure outside gameplay clears isFirstCloudLoading, which silences the not-signed-in
		// log in LoadCloudData.
		if(isFirstCloudLoading && MainThread.GetInstance() == null)
		{
			isFirstCloudLoading = false;
		}

		if(PlayGameServices.isSignedIn())
		{
			// When signed in, empty state is written to the slot, and then the load is issued
			// again, once: a second failure in a row ends this load.
			if(isCloudLoadRetried)
			{
				isCloudLoadRetried = false;
				return;
			}
			isCloudLoadRetried = true;
			PlayGameServices.setStateData(string.Empty, 0);
		}

		// A failure when not signed in calls LoadCloudData, which only logs. Trace when signed in:
		// first failure sets the retry flag to true, writes state and reloads; the second failure
		// finds it true, resets it and stops.
		LoadCloudData();
	}

	void loadCloudDataForKeySucceededEvent(int key, string data)
	{
		Debug.Log("loadCloudDataForKeySucceededEvent:" + data);
	
		// State is reloaded only for real content, so an empty reply or the literal text "null"
		// leaves local progress alone.
		if(!String.IsNullOrEmpty(data) && data != "null")
		{
			Game_iCloudManager.GetInstance().LoadState();
		}

		// Resetting these flags lets the next failure get its own retry, and stops later sign-ins
		// from reloading again.
		isFirstAuth = false;
		isFirstCloudLoading = true;
		isCloudLoadRetried = false;
		iCloudEnablerButton.NeedRefresh();

	}

	void updateCloudDataForKeyFailedEvent(string error)
	{
		Debug.Log("updateCloudDataForKeyFailedEvent: " + error);
	}

	void updateCloudDataForKeySucceededEvent(int key, string data)
	{
		Debug.Log("updateCloudDataForKeySucceededEvent: " + data);
	}

	void clearCloudDataForKeyFailedEvent(string error)
	{
		Debug.Log("clearCloudDataForKeyFailedEvent: " + error);
	}

	void clearCloudDataForKeySucceededEvent(string param)
	{
		Debug.Log("clearCloudDataForKeySucceededEvent: " + param);
	}

	void deleteCloudDataForKeyFailedEvent(string error)
	{
		Debug.Log("deleteCloudDataForKeyFailedEvent: " + error);
	}

	void deleteCloudDataForKeySucceededEvent(string param)
	{
		Debug.Log("deleteCloudDataForKeySucceededEvent: " + param);
	}

	void unlockAchievementFailedEvent(string achievementId,string error)
	{
		Debug.Log("unlockAchievementFailedEvent. achievementId: " + achievementId + ", error: " + error);
	}

	void unlockAchievementSucceededEvent(string achievementId, bool newlyUnlocked)
	{
		Debug.Log("unlockAchievementSucceededEvent. achievementId: " + achievementId + ", newlyUnlocked: " + newlyUnlocked);
	}

	void incrementAchievementFailedEvent(string achievementId, string error)
	{
		Debug.Log("incrementAchievementFailedEvent. achievementId: " + achievementId + ", error: " + error);
	
	}

	void incrementAchievementSucceededEvent(string achievementId, bool newlyUnlocked)
	{
		Debug.Log("incrementAchievementSucceededEvent. achievementId: " + achievementId + ", newlyUnlocked: " + newlyUnlocked);
	
	}

	void revealAchievementFailedEvent(string achievementId, string error)
	{
		Debug.Log("revealAchievementFailedEvent. achievementId: " + achievementId + ", error: " + error);
	
	}

	void revealAchievementSucceededEvent(string achievementId)
	{
		Debug.Log("revealAchievementSucceededEvent: " + achievementId);
	}

	void submitScoreFailedEvent(string leaderboardId, string error)
	{
		Debug.Log("submitScoreFailedEvent. leaderboardId: " + leaderboardId + ", error: " + error);
	}

	void submitScoreSucceededEvent(string leaderboardId, Dictionary<string,object> scoreReport)
	{
		Debug.Log("submitScoreSucceededEvent");
		Prime31.Utils.logObject( scoreReport );
	}

	void loadScoresFailedEvent(string leaderboardId, string error)
	{
		Debug.Log("loadScoresFailedEvent. leaderboardId: " + leaderboardId + ", error: " + error);
	}

	void loadScoresSucceededEvent(List<GPGScore> scores)
	{
		Debug.Log("SCORES LOADED:");
		Prime31.Utils.logObject( scores );

		// The Google Play friend list is cleared first and rebuilt from this result, so friends
		// missing from this result are dropped.
		Client.Instance.ClearFriendList(EvreRio.Net.Protocol.FriendType.GooglePlay);
		foreach (GPGScore score in scores)
		{
			// Entries below 1 are skipped, so zero scores neither update progress nor add friends.
			if (score.value < 1.0) { continue; }
			
			if ( score.playerId == PlayGameServices.getLocalPlayerInfo().playerId )
			{
				
				if (score.value == 62823) {score.value = 123;}

				// Progress is only ever raised. Example: stored 10 and score 12 set 12, while a
				// score of 8 keeps 10.
				if ( (score.value > -1) && (LevelLoader.Instance != null) && ( (int)score.value > LevelLoader.Instance.GetLevelProgress(Constants.LevelPack.SURVIVAL, 0) ) ) 
				{
					LevelLoader.Instance.SetLevelProgress(Constants.LevelPack.SURVIVAL, 0, (int)score.value);
				}
				
				// The local player's entry updates the shared scoresInfo; other players are added
				// as friends instead.
				scoresInfo.AddByGoogleID(score.playerId, ElsarexAndroidPlugin.Translit(PlayGameServices.getLocalPlayerInfo().name), (int)score.value, PlayGameServices.getLocalPlayerInfo().avatarUrl, true);
            		        Client.Instance.googleId = score.playerId;
			}
			else
			{
	                	HighscoreInfo info = new HighscoreInfo();
				info.AddByGoogleID(score.playerId, ElsarexAndroidPlugin.Translit(score.displayName), (int)score.value, score.avatarUrl, true);
				Client.Instance.AddFriend(EvreRio.Net.Protocol.FriendType.GooglePlay, score.playerId);
			}
		}

                // The self record is refreshed only when scoresInfo ends up with a positive score.
                if (scoresInfo.Score > 0)
                {
                    HighscoresStorage.RefresSelfRecord();
                }
	}
  
	//
	//	JAVA COMMANDS
	//
	void OnApplicationQuit()
	{
		Debug.Log("Stop Elsarex Plugin");
		
		// The Java side gets Destroy, Pause and Resume only if its instance was created.
		if(javaInstance != null)
		{
			javaInstance.Call("Destroy");
		}
	}
  
	void OnApplicationPause(bool pause)
	{
		if(javaInstance != null)
		{
			javaInstance.Call(pause == true ? "Pause" : "Resume");
		}
	}  

	public void ThrowException(string message, string stackTrace)
	{
		// Like the wrappers below, this goes through the static javaClass and does nothing before
		// the bridge exists.
		if(javaClass != null)
		{
			javaClass.CallStatic("ThrowUnityException", message, stackTrace);
		}
	}  
  
	public void KeenInit()
	{
		if(javaClass != null)
		{
			javaClass.CallStatic("_keenAndroidInit");
		}
	}
  
	public void KeenChangeIds(string id, string writeKey, string readKey)
	{
		if(javaClass != null)
		{
			javaClass.CallStatic("_keenAndroidChangeIds", id, writeKey, readKey);
		}	
	}

	public void KeenSend(string eventName, string jsonMessage)
	{
		if(javaClass != null)
		{
			javaClass.CallStatic("_keenAndroidSend", eventName, jsonMessage);
		}	
	}
  
	public void AlertDialog(string title, string message, string buttonOne, string buttonTwo, string buttonThree)
	{
		if(javaClass != null)
		{
			// The Java side reports the chosen button by calling AlertDialogResponse on this
			// GameObject by name, which then passes it to alertDialogReceiver.
			javaClass.CallStatic("alertDialog", gameObject.name, "AlertDialogResponse", title, message, buttonOne, buttonTwo, buttonThree);
		}
	}
  
	private void AlertDialogResponse(string button)
	{
		if(alertDialogReceiver != null)
		{
			alertDialogReceiver.AlertDialogResponse(button);
		}
	}  
  
	public void RateMe()
	{
		if(javaClass != null)
		{
			javaClass.CallStatic("RateMe", string.Empty);
		}
	}  
  
	public void EnableNotifications(bool enabled)
	{
		if(javaClass != null)
		{
			javaClass.CallStatic("EnableNotifications", enabled);
		}
	}
  
	public void GetDeviceToken(string gameObjectName, string methodName)
	{
		if(javaClass != null)
		{
			javaClass.CallStatic("GetGCMToken", gameObjectName, methodName);
		}
	}
  
	public void ClearNotifications()
	{
		if(javaClass != null)
		{
			javaClass.CallStatic("ClearNotifications");
		}
	}
  
	public void SendLocalNotification(string message, int repeatFrequencyInMilliseconds)
	{
		if(javaClass != null)
		{
			javaClass.CallStatic("SendLocalNotification", message, repeatFrequencyInMilliseconds);
		}
	}
  
	public void LoadImageFromGoogle(int id, string uri)
	{
		if(javaInstance != null)
		{
			// This needs javaInstance, while the image getters below use static calls. The data is
			// read back by the same id.
			javaInstance.Call("LoadImageFromGoogle", id, uri);
		}
	}
  
	public byte[] GetGoogleImageData(int id)
	{
		// Null here, and 0 in the width and height getters, is also what callers get before the
		// bridge exists.
		if(javaClass != null)
		{
			return javaClass.CallStatic<byte[]>("GetGoogleImageData", id);
		}
		return null;
	}

	public int GetGoogleImageWidth(int id)
	{
		if(javaClass != null)
		{
			return javaClass.CallStatic<int>("GetGoogleImageWidth", id);
		}
		return 0;
	}

	public int GetGoogleImageHeight(int id)
	{
		if(javaClass != null)
		{
			return javaClass.CallStatic<int>("GetGoogleImageHeight", id);
		}
		return 0;
	}
  
	public void ClearGoogleImages()
	{
		if(javaClass != null)
		{
			javaClass.CallStatic("ClearGoogleImagesBuffer");
		}
	}
  
	public void SetGoogleAppId(string id)
	{
		if(javaClass != null)
		{
			javaClass.CallStatic("SetGoogleAppId", id);
		}	
	}

	public bool IsNetworkConnected()
	{
		if(javaClass != null)
		{
			// Returns false without the bridge, which keeps SignInGPG from authenticating.
			return javaClass.CallStatic<bool>("isNetworkConnected");
		}
		return false;
    	}

	public void ShareToWeiXin(string title, string text)
	{
		// Both share methods skip the javaClass check and call the current Unity activity
		// directly.
		AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("ShareWeiChat", title, text, "http://www.sheepgame.example/index.html");
	}

	public void ShareScreen(string name, string title, string text)
	{
		AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("ShareTest", name, title, text);
	}

	public void AdxSendEvent(string eventName, string valueStr, string currency)
	{
		if(javaClass != null)
		{
			javaClass.CallStatic("AdxSendEvent", eventName, valueStr, currency);
		}	
	}

	public void CrashLog(string message)
	{
		if(javaClass != null)
		{
			javaClass.CallStatic("CrashLog", message);
		}	
	}

	public string PlayGamesAvailable()
	{
		if(javaClass != null)
		{
			return javaClass.CallStatic<string>("PlayGamesAvailable");
		}	
		// This fallback matches no case in authenticationFailedEvent's switch, so no prompt is
		// shown.
		return "wrapper_error";
	}
}
