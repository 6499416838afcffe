/*
 * Loading screen that picks a hint picture from the stored mission name, starts loading the next
 * scene asynchronously and shows the load percentage. For game loads it survives the scene change.
 * On the Done event it moves under the first camera and puts game start on hold. A tap releases
 * the hold and registers with MainThread, which then calls MainThreadReady and LevelStart.
 * LevelStart sets onHide, so Update hides and destroys the object a frame later. The camera mask
 * is applied in Show and again after loading, and Hide reverts it.
 */
using UnityEngine;
using Loader;

public class LoadingHints : BoxButton, IMainThread, ILoadManagerListener
{
	[SerializeField]
	private exSpriteFont loadingText;

	[SerializeField]
	private GameObject runner;
	
	[SerializeField]
	private GameObject barrier;
	
	[SerializeField]
	private GameObject sheep;
	
	[SerializeField]
	private GameObject powerlifter;
	
	[SerializeField]
	private GameObject ropers;
	
	[SerializeField]
	private GameObject bullman;

    [SerializeField]
    private GameObject hermes;

	[SerializeField]
	private LoadingSheep lSheep;
	
	[SerializeField]
	private GameObject tutor1;
	[SerializeField]
	private GameObject tutor2;
	[SerializeField]
	private GameObject tutor3;
    [SerializeField]
    private GameObject tutor4;
	
	[SerializeField]
	private GameObject webTutor1;
	[SerializeField]
	private GameObject webTutor4;
	
	private static LoadingHints instance = null;
	public static LoadingHints Instance
	{
		get
		{
			return instance;
		}
	}
	
	private CameraManager cmMask;
	
	private bool showed;
	public bool Showed
	{
		get
		{
			return showed;
		}
	}
	private bool onHide;
    private int updateCounter;
	public void Show(Constants.LevelPack levelPack)
	{
		BoxButtonListener.GetInstance().AddButton(this);
		
		// Every child sprite is disabled first, so only the group chosen below gets enabled again.
		foreach(exSprite sprite in GetComponentsInChildren<exSprite>())
		{
			sprite.enabled = false;
		}
		
		GameObject activatedObject = null;
		
		// Each named pack maps to a fixed child object; any other pack, such as SURVIVAL, falls
		// through to a tutorial hint.
		switch(levelPack)
		{
		case Constants.LevelPack.RUNNER:
			activatedObject = runner;
			break;
		case Constants.LevelPack.BARRIER:
			activatedObject = barrier;
			break;
		case Constants.LevelPack.SHEEP:
			activatedObject = sheep;
			break;
		case Constants.LevelPack.POWERLIFTER:
			activatedObject = powerlifter;
			break;
		case Constants.LevelPack.ROPERS:
			activatedObject = ropers;
			break;
		case Constants.LevelPack.BULLMAN:
			activatedObject = bullman;
			break;
            case Constants.LevelPack.HERMES:
            activatedObject = hermes;
			break;
		default:
            if (MainMenuStats.SceneToLoad == LoadingScene.Game)
            {
                // For game loads the hint follows TutorialChooser; Hide and unlisted types leave
                // no hint.
                GameTutorialType curType = TutorialChooser.CurType(true);
                GameObject tutorObj = null;
                switch (curType)
                {
                    case GameTutorialType.Jump:
                        tutorObj = tutor1;
                    break; 
                    case GameTutorialType.Battle:
                        tutorObj = tutor4;
                    break; 
                    case GameTutorialType.JumpOn:
                        tutorObj = tutor2;
                    break; 
                    case GameTutorialType.Market:
                        tutorObj = tutor3;
                    break;
                    case GameTutorialType.Hide:
                    default:
                    break;
                }
                if(tutorObj != null)
                {
                    // WasLoading is set only when a tutorial hint was actually created here.
                    TutorialChooser.WasLoading = true;
                    activatedObject = Instantiate(tutorObj) as GameObject;
                    activatedObject.transform.parent = transform;
                    activatedObject.transform.position = Camera.allCameras[0].transform.position;
                    Vector3 pos = activatedObject.transform.position;

                    // The hint sits one unit beyond the loading sheep along z, pinned at x = -1.
                    pos.z = lSheep.transform.position.z + 1.0f;
                    pos.x = -1;
                    activatedObject.transform.position = pos;
                }
            }
            else
            {
                // Random.Range with ints excludes its upper bound, so only the first three
                // GameTutorialType values are drawn; a value without a case here shows no hint.
                GameTutorialType rType = (GameTutorialType)Random.Range(0,3);
                GameObject tutorObj = null;
                switch (rType)
                {
                    case GameTutorialType.Jump:
                        tutorObj = tutor1;
                    break; 
                    case GameTutorialType.JumpOn:
                        tutorObj = tutor2;
                    break; 
                    case GameTutorialType.Market:
                        tutorObj = tutor3;
                    break;
                    case GameTutorialType.Battle:
                    case GameTutorialType.Hide:
                    default:
                    break;
                }
                if(tutorObj != null)
                {
                    activatedObject = Instantiate(tutorObj) as GameObject;
                    activatedObject.transform.parent = transform;
                    activatedObject.transform.position = Camera.allCameras[0].transform.position;
                    Vector3 pos = activatedObject.transform.position;

                    pos.z = lSheep.transform.position.z + 1.0f;
                    activatedObject.transform.position = pos;
                }
            }
			break;
		}
		
		if(activatedObject != null)
		{
			foreach(exSprite sprite in activatedObject.GetComponentsInChildren<exSprite>())
			{
				sprite.enabled = true;
			}
			
			// Survival highscores are refreshed only when some hint was shown.
			if(LevelController.IsSurvival)
				HighscoresStorage.Refresh();
		}
		showed = true;
		SetupCamera();
	}
	
	private void SetupCamera()
	{
		cmMask.SetCameraMask(gameObject.layer, 0);
	}
	
	/// <summary>
	/// Called by MainThread after Click registered this listener. It switches the sheep to its tap
	/// animation and adds the button back, because Click removed it.
	/// </summary>
	public void MainThreadReady()
	{
		lSheep.ChangeToTap();
		BoxButtonListener.GetInstance().AddButton(this, 1);
	}
	
	private void Update()
	{
        // Hide runs on the second Update after onHide is set: the counter is 0 the first time and
        // only increments.
        if(onHide)
        {
            if (updateCounter > 0)
            {
                Hide();
            }
            updateCounter ++;
        }
		// Progress is shown as-is below 87 and at 100; any value from 87 to 99 shows "99%", so 90
		// reads "99%".
		if(loadingText.enabled && (Loader.LoadManager.progress < 87 || Loader.LoadManager.progress == 100))
		{
			loadingText.text = Loader.LoadManager.progress + "%";
		}
		else if (loadingText.enabled)
		{
			loadingText.text = "99%";
		}
	}
	
	#region HIDE
	public void Hide()
	{
		BoxButtonListener.GetInstance().RemoveButton(this);
		
		showed = false;
		
		cmMask.RevertCameras();

        foreach (Camera cam in Camera.allCameras)
        {//костылище, иначе камеры не включаются, если LevelStart() не успел перейти в onHide
            cam.enabled = true;
        }
		
		Camera cam1 = GameObject.FindGameObjectWithTag("UI_Camera").camera;
		if(cam1 != null)
			cam1.enabled = true;
		
		// Destroying the object ends the screen; OnDestroy then unsubscribes from LoadManager.
		Destroy(gameObject);
	}
	#endregion
	
	private void OnApplicationPause(bool pause)
	{
	}
	#region BUTTON
	public override void Down ()
	{
	}
	
	public override void Click()
	{
		// Tapping releases the hold set on Done. Removing the button makes further taps do
		// nothing.
		MainThread.GetInstance().SetGameStartOnHold(false);
		
		MainThread.GetInstance().AddListener(this);
		
		BoxButtonListener.GetInstance().RemoveButton(this);
	}
	
	public override void Out ()
	{
	}
	#endregion
	private void Awake()
	{
		Resources.UnloadUnusedAssets();
		instance = this;

		cmMask = new CameraManager();

		gameObject.SetActiveRecursively(true);
		
		// Falls back to "Survival" when no mission name is stored.
		string missionName = PlayerPrefsWrapper.GetString("MissionName", "Survival");
		
        // The three fixed names all show the survival hint. Any other name is parsed as level
        // text; a parse exception sets packInd to -1, which also falls back to survival.
        switch (missionName)
        {
            case "MissionInvalid": 
            {Show(Constants.LevelPack.SURVIVAL); break;}
            case "MissionOff": 
            {Show(Constants.LevelPack.SURVIVAL); break;}
            case "Survival": 
            {Show(Constants.LevelPack.SURVIVAL); break;}
            default:
            {
                int packInd;
                int levelInd;
                try
                {
                    LevelLoader.ParseLevelText(missionName, out packInd, out levelInd);
                }
                catch
                {
                    packInd = -1;
                }
                if (packInd != -1)
                {
                    Show((Constants.LevelPack) packInd);
                }
                else
                {
                    Show(Constants.LevelPack.SURVIVAL);
                }
                break;
            }
        }

		Camera cam = GameObject.FindGameObjectWithTag("UI_Camera").camera;
		// The hit area is ten times the view height, since the full height is 2 *
		// orthographicSize. For example, size 5 with aspect 1.5 gives height 100, width 150, and
		// offsets -75 and -50.
		float camHeight = cam.orthographicSize * 20;
		float count = camHeight * cam.aspect;
		offset_x = (width = count) / -2f;
		offset_y = (height = camHeight) / -2f;
		


		
		// Only Game loads keep this object across the scene change and subscribe to load events;
		// other destinations start their load without listening for Start or Done.
		switch(MainMenuStats.SceneToLoad)
		{
		case LoadingScene.Game:
			DontDestroyOnLoad(this);
			Loader.LoadManager.AddListener(this);
			Loader.LoadManager.LoadLevelAsync("DefaultScene");
			break;
		case LoadingScene.Market:
			Loader.LoadManager.LoadLevelAsync("GameStorage");
			break;
		case LoadingScene.LevelMenu:
			Loader.LoadManager.LoadLevelAsync("LevelSelectScene");
			break;
		case LoadingScene.MainMenu:
		default:
			Loader.LoadManager.LoadLevelAsync("MainMenu");
			break;
		}

        transform.localPosition = new Vector3(0,0, 0);
	}
	
	void OnDestroy()
	{
		Loader.LoadManager.RemoveListener(this);
	}

	public void SceneLoaderEvent(LoadManagerEvents ev, string sceneName)
	{
		switch(ev)
		{
		case LoadManagerEvents.Start:
			loadingText.enabled = true;
			break;
		case LoadManagerEvents.Done:
			loadingText.text = "100%";

			// On Done the screen is parented to the first camera at z = 5 to stay in view in the
			// new scene. The mask is then reapplied and game start is held until the tap.
			transform.parent = Camera.allCameras[0].transform;

            transform.localPosition = new Vector3(0,0, 5);
			SetupCamera();
			
			MainThread.GetInstance().SetGameStartOnHold(true);
			break;
		}
	}
	
	#region IMainThread
	public void LevelStart()
	{
		onHide = true; // при onHide = true кнопка перестает реагировать на нажатия.
		if(MainThread.GetInstance())
			MainThread.GetInstance().RemoveListener(this);
		
		// cmMask is created in Awake; the check guards calls arriving without it.
		if(cmMask != null)
			cmMask.SetCameraMask(gameObject.layer, 0);
	}
	public void LevelEnd(){}
	
	public void PlayerDeath(){}
	public void PlayerFinish(){}
	public void PlayerDeathStart(){}
	#endregion
}
