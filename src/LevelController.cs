/*
 * Keeps the level mode (off, survival, or a mission pack and level) as a string in saved
 * preferences and, at each level start, picks the matching scene generator from the two serialized
 * ones. Unity callbacks drive the generator: Awake lowers quality settings on weak hardware and
 * tells both generators the scene loaded, and LateUpdate advances the active generator while the
 * game runs. LevelStart, LevelEnd, RestartLevel and the player-death and finish methods pass level
 * events on to the active generator. They also track session time and whether the player died, and
 * LevelEnd uses that flag for the game-over screen and survival reporting.
 */
using UnityEngine;

public sealed class LevelController : MonoBehaviour, IMainThread {
    public enum GENERATOR_MODE { MISSION, SURVIVAL, OFF};

    private const string LEVEL_MODE_KEY = "MissionName";
    private const string LEVELS_OFF = LevelLoader.MISSIONOFF_NAME;
    private const string SURVIVAL_MODE = "Survival";

    static LevelController lcInstance = null;
    public static LevelController Instance {
        get {
            // Searches the scene on every read and overwrites the cached field, so it returns null
            // when no LevelController is loaded.
            lcInstance = (LevelController)FindObjectOfType(typeof(LevelController));
            return lcInstance;    
        }
    }
    
    [SerializeField]
    LevelGenerator levelGenerator;
    public LevelGenerator SurvivalGenerator {
        get {
            return levelGenerator;
        }
    }
    [SerializeField]
    MissionGenerator missionGenerator;
    public MissionGenerator MissionGenerator {
        get {
            return missionGenerator;
        }
    }

    public BaseSceneGenerator CurrentGenerator {
        get {
            return bsg;
        }
    }
    BaseSceneGenerator bsg = null;
    public float GameSessionTime { get; private set;}
    bool needTimeAdd = false;

    GENERATOR_MODE mode = GENERATOR_MODE.OFF;

    /// <summary>
    /// The key holds one of three kinds of value: the off name, "Survival", or "pack_level" text
    /// such as "2_5". Any value that is neither of the first two counts as a mission. A missing key
    /// reads as off.
    /// </summary>
    public static bool IsMission{ get {return PlayerPrefsWrapper.GetString(LEVEL_MODE_KEY, LEVELS_OFF) != LEVELS_OFF 
                && PlayerPrefsWrapper.GetString(LEVEL_MODE_KEY, LEVELS_OFF) != SURVIVAL_MODE;} }
    public static bool IsSurvival{ get{return PlayerPrefsWrapper.GetString(LEVEL_MODE_KEY, LEVELS_OFF) == SURVIVAL_MODE;} }
    public static bool IsOff{ get{return PlayerPrefsWrapper.GetString(LEVEL_MODE_KEY, LEVELS_OFF) == LEVELS_OFF;} }
    public static GENERATOR_MODE Mode {
        // Falls back to OFF when no controller exists in the scene.
        get{return (Instance!=null)?Instance.mode : GENERATOR_MODE.OFF;} 
    }

    public static void SetSurvival() { PlayerPrefsWrapper.SetString(LEVEL_MODE_KEY, SURVIVAL_MODE); }
    public static void SetLevelPackLevel(int levelPackIndex, int levelIndex) { PlayerPrefsWrapper.SetString(LEVEL_MODE_KEY, levelPackIndex.ToString()+"_"+levelIndex.ToString()); }
    /// <summary>
    /// Outputs -1 for both indexes unless a mission is stored. Otherwise it parses the stored
    /// "pack_level" text, for example "2_5" into pack 2 and level 5.
    /// </summary>
    public static void GetLevelPackLevel(out int levelPackIndex, out int levelIndex) {
        if(!IsMission) {
            levelPackIndex = levelIndex = -1;
            return;
        }
        LevelLoader.ParseLevelText(PlayerPrefsWrapper.GetString(LEVEL_MODE_KEY, LEVELS_OFF), out levelPackIndex, out levelIndex);
    }
    public static void DisableLevelGeneration () { PlayerPrefsWrapper.SetString(LEVEL_MODE_KEY, LEVELS_OFF); }
 
    public void Pause(){if(bsg!=null)bsg.Pause();}
    public void Resume(){if(bsg!=null)bsg.Resume();}

    /// <summary>
    /// Unlike Pause and Resume this does not check for a generator, so it relies on a level being
    /// active.
    /// </summary>
    public void ClearObjectsPool() {
        CurrentGenerator.ClearObjectsPool();
    }
    
    #region __OTHER PRIVATE__

    /// <summary>
    /// Returns the first run of consecutive ASCII digits and drops everything around it. For
    /// example "adreno 320 (v2)" gives "320", and a string without digits gives an empty string.
    /// </summary>
    private static string cropNumber(string price) {
        string output = string.Empty;
        bool isNumberStarted = false;
        for (int i = 0; i < price.Length; i++) {
            int ascii = (int)price[i];
            if (!isNumberStarted && ascii <= (int)'9' && ascii >= (int)'0') {
                isNumberStarted = true;
            }
            if (isNumberStarted) {
                if (ascii > (int)'9' || ascii < (int)'0') {
                    break;
                } else {
                    output += price[i];
                }
            }
        }
        return output;
    }

    /// <summary>
    /// Classifies a device by the first number in its GPU name. If no number parses, it reports
    /// powerful before any other check, so a name containing vgx or mbx but no digits still passes.
    /// Otherwise vgx or mbx means weak, and more than one CPU means powerful. Single-CPU devices
    /// need Mali 400 or above, Adreno 300 or above, or SGX above 540. For example, "Adreno 305"
    /// with one CPU gives 305, which passes. Unknown GPU families count as powerful.
    /// </summary>
    private static bool IsPowerfulDevice(string GPU, int cpuCount) {
        Debug.Log("Check powerful of GPU: " + GPU + " CPU count: " + cpuCount);
        string gpu = GPU.ToLower();
        int value = 0;
        if (!int.TryParse(cropNumber(gpu), out value)) {
            return true;
        }
        if (gpu.Contains("vgx") || gpu.Contains("mbx")) {
            return false;
        }
        if (cpuCount > 1) {
            return true;
        }
        if (gpu.Contains("mali")) {
            return value >= 400;
        } else if (gpu.Contains("adreno")) {
            return value >= 300;
        } else if (gpu.Contains("sgx")) {
            return value > 540;
        }
        return true;
    }

    #endregion

    float offset;
    float stadiumStartOffset;

	void Awake () {
        Debug.Log("Device model: " + SystemInfo.deviceModel);
        Debug.Log("Device name: " + SystemInfo.deviceName);
        Debug.Log("Device type: " + SystemInfo.deviceType);
        Debug.Log("cpu count: " + SystemInfo.processorCount);
        Debug.Log("cpu type: " + SystemInfo.processorType);
        Debug.Log("gpu id: " + SystemInfo.graphicsDeviceID);
        Debug.Log("gpu name: " + SystemInfo.graphicsDeviceName);
        Debug.Log("gpu vendor: " + SystemInfo.graphicsDeviceVendor);

        // Quality flags are switched off before the generators receive UnitySceneLoaded, so
        // anything they build then already sees the reduced settings.
        if (!IsPowerfulDevice(SystemInfo.graphicsDeviceName, SystemInfo.processorCount)) {            
            QualityEnabler.EnableSeatingDecoration   = false;
            QualityEnabler.EnableNight               = false;
            QualityEnabler.EnableBuildings           = false;
            QualityEnabler.EnableAvatar              = false;
            QualityEnabler.EnableParticles           = false;
        }
        // No generator is active until LevelStart chooses one.
        bsg = null;
        lcInstance = this;
        PursuitController.Clear();
        if(levelGenerator != null) levelGenerator.UnitySceneLoaded();
        if(missionGenerator != null) missionGenerator.UnitySceneLoaded();
    }
    void OnDestroy()
    {
        if (levelGenerator != null) levelGenerator.UnitySceneUnLoaded();
        if (missionGenerator != null) missionGenerator.UnitySceneUnLoaded();
        // Resets the main camera's clear mode as the scene is torn down.
        if (Camera.mainCamera != null) Camera.mainCamera.clearFlags = CameraClearFlags.SolidColor;
    }

	void Start () 
    {
        // Registers for main-thread callbacks only when that singleton already exists.
        if (MainThread.GetInstance() != null)
                MainThread.GetInstance().AddListener(this);
	}

    void LateUpdate() 
    {
        // The scene advances only while a player exists, a generator is active and time is not
        // frozen (timeScale 0).
        if (GameInfo.GetInstance() != null && GameInfo.GetInstance().Player != null && bsg != null && Time.timeScale != 0.0f) 
        {
            bsg.UpdateScene();
        }

        // Session time accumulates only between LevelStart and the first of death start, death,
        // finish or LevelEnd.
        if(needTimeAdd)
            GameSessionTime += Time.deltaTime;
	}

    public void LevelStart () 
    {
        // On level 4, if the quick-start power-up is below upgrade index 2, its upgrade is set to
        // 1 and related preferences are stored.
        if(LevelControl.Instance.currentLevel == 4 && FM2_PowerUpBase.GetPowerUp<FM2_QuickStart>().CurrentUpgradeIndex < 2){
            PlayerPrefsWrapper.SetInt("quickstart_level",1);
            FM2_PowerUpBase.GetPowerUp<FM2_QuickStart>().SetUpgrade(1);
            #region trackFMUpgrade
			Connect.instance.BuyBull("1002","0","1","1");
			#endregion
            PlayerPrefsWrapper.SetInt("FM_QuickStart_ExecuteForUpgrade", 0);
        }
        PursuitController.LevelStart();
        LevelInGameTooltip.isPass = false;

        if (CameraControllerNew.Instance.Camera != null && QualityEnabler.EnableNight)
            CameraControllerNew.Instance.Camera.clearFlags = CameraClearFlags.SolidColor;
        else if (CameraControllerNew.Instance.Camera != null && !QualityEnabler.EnableNight)
            CameraControllerNew.Instance.Camera.clearFlags = CameraClearFlags.SolidColor;

        MultiplierManager.NewLevel();
        enabled = true;
        GameSessionTime = 0;
        needTimeAdd = true;
        PlayerCloakLife.NewLevel();
        RSTooltip.delayBeforeShowLeaderboard = 2.0f;
        // Chooses the generator from the saved mode on each start: missions use missionGenerator,
        // survival uses levelGenerator, and off leaves none.
        bsg = IsMission ? (BaseSceneGenerator)missionGenerator : (IsSurvival ? (BaseSceneGenerator)levelGenerator : null);
        Console.Print(IsOff? "All Generators is disabled" : (IsSurvival? "Survival Mode" : "Level Mode"), "LevelController");
        if (bsg != null) {
            // The offset must be set before the generator's LevelStart, which may depend on it.
            bsg.offset = offset;
            bsg.LevelStart();
        }
        // Cleared here so a death in the previous run does not affect this run's game-over result.
        playerIsDead = false;
	}

    public void LevelEnd () 
    {
        int collectedStarsNum = 0;

        // The generator finishes before it is dropped, and the star count is read from a
        // MissionGenerator first because bsg is cleared right after.
        needTimeAdd = false;
        if(bsg != null)
        {
            bsg.LevelEnd();
            if(bsg is MissionGenerator)
                collectedStarsNum = (bsg as MissionGenerator).Stars;
        }
        bsg = null;
        enabled = false;
        // A dead player is shown as not finished and gets zero stars whatever was collected.
        GameOverMenu.Show(string.Empty, !playerIsDead, playerIsDead? 0 : collectedStarsNum);

        if (IsSurvival) {
            GameInfo info = GameInfo.GetInstance();
            var totalObjectiveAward = 0;
            // Awards from completed objectives are summed once and reported both on their own and
            // added to the run's coins.
            foreach (var objective in ObjectiveController.Instance.Slots) {
                if (objective.Comleated) {
                    totalObjectiveAward += objective.Award;
                }
            }
            // End-of-game statistics are sent only on level 0, with internet available and when
            // the no-connection menu's noStart flag is false.
            if (LevelControl.Instance.currentLevel == 0)
            {
                if (Connect.instance.HasInternet)
                {
                    Debug.Log ("GameEnd++++");

                    if(!NoConnectMenu.instance.noStart){
                                        Connect.instance.EndGame(
                                                                        GameInfo.GetInstance().LevelUseCoins.ToString(),//1 usedCoins
                                                     ((int)info.GetRun()).ToString(),//2 meters
                                                        (info.GetCoin()+totalObjectiveAward).ToString(),//3 runCoins
                                                         ((int)GameInfo.GetInstance().SheepMeters).ToString(),//4 sheepMeters
                                                         ((int)GameInfo.GetInstance().BullMeters).ToString(),//5 bullMeters
                                                                            totalObjectiveAward.ToString(),//6 objective
                                                        (int)(info.ComboCoinCount) + "",//7 XCoinsCount
                                                          (int)(info.HermesCoinCount) + "",//8 HermesCoinCount
                                                            (int)info.MegaCoinCount + "",//9 MegaCoinCount
                                                       (int)info.CoinCount + "",//10 CoinCount
                                                    (int)info.ComboMax + "",//11 maxXCoin
                                                     info.ComboMaxPlayer + "",//12 maxXCoinPlayer
                                                      info.ComboMaxSheep + "",//13 maxXCoinSheep
                                                                info.JumpCount.ToString(),//14 jumps
                                                             info.CapeCollectCount.ToString(),//15 capeCollected
                                            Cmp_BattleGermesGame.StatTotalBattleCount + "",//16 kills
                                          ((int)(TimeCounter.Instance.AirTime * 1000)).ToString(),//17 jumpAirTime
                                          ((int)(TimeCounter.Instance.CapeTime * 1000)).ToString(),//18 capeTime
                                          ((int)(TimeCounter.Instance.NoCapeTime * 1000)).ToString()//19 noCapeTime
                        );
                    }
                }

            }
            // Survival progress is stored under level index 0 using the truncated score, and the
            // leaderboard entry is then refreshed.
            LevelLoader.Instance.SetLevelProgress(Constants.LevelPack.SURVIVAL, 0, (int)GameInfo.Scores);
            RankingSets.instance.RefreshSelfInLeaderBorad();
        }
        // Finishing is reported to the main thread only for runs that did not end in death.
        if (!playerIsDead) {
            MainThread.GetInstance().PlayerFinish();
        }
	}

    public void RestartLevel () 
    {
        // Clears the flag that blocks end-of-game reporting in LevelEnd.
        NoConnectMenu.instance.noStart = false;
        if(bsg != null)
            bsg.LevelEnd();

        // Moves the spawner back to x = 0 while keeping its other coordinates, and places the
        // camera at the fixed offset from that point.
        var parentPos = PlayerSpawner.Instance.transform.position;
        parentPos.x = 7.0f;
        var startOffsetX = parentPos.x;
        parentPos.x = 0;

        PlayerSpawner.Instance.transform.position = parentPos;
        Camera.mainCamera.transform.position = parentPos + CameraControllerNew.OFFSET_FROM_SOLRIZO;

        // Resetting offset means the next LevelStart passes zero to the chosen generator.
        offset = 0;
        parentPos.x = startOffsetX + stadiumStartOffset;
        Transform temp = PlayerRevival.Instance.SledTransform;
        // Moves the sled and the sacrifice arrow off to x = -100 so they start out of view.
        temp.position = new Vector3(-100,0,0);
        PlayerRevival.Instance.SledTransform = temp;
        SacrificeDevilSheepAnim.GetInstance().arrowTransform.position = new Vector3(-100,0,0);
        PlayerRevival.Instance.ResetResurrectCount();
        Runner.dropFromAllRanners = false;
        DropBonus.Instance.Reset();
        // Runs last, once the player, camera, revival, drop and bonus state have been reset.
        MainThread.GetInstance().StartNewLevel();
	}

    public void PlayerDeath () 
    {
        if(bsg != null)
            bsg.PlayerDeath();
        needTimeAdd = false;
	}

    public void PlayerFinish () 
    {        
        if(bsg != null)
            bsg.PlayerFinish();
        needTimeAdd = false;
	}

    bool playerIsDead = false;
    /// <summary>
    /// Sets the dead flag, which LevelEnd reads to choose the game-over result and to skip the
    /// finish report.
    /// </summary>
    public void PlayerDeathStart () 
    {        
        if(bsg != null)
            bsg.PlayerDeathStart();
        playerIsDead = true;
        needTimeAdd = false;
	}
}
