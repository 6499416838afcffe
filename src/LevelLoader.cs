/*
 * Tracks campaign progress and decides which level runs next. Everything is kept in
 * PlayerPrefsWrapper: per-level stars (or the survival record) under keys of the form
 * "<pack>/<level>", and bought packs under "LPBUYED_<pack>". A lazily created singleton holds two
 * fixed tables, one giving how many completed levels unlock the following pack and one giving each
 * pack's cost. Choosing a level writes the MissionName key as "<pack>_<level>", "Survival" or
 * "MissionInvalid". NextLevel later parses that key, checks whether the pack was just finished,
 * and either advances the key or routes to the main menu. Pack sizes come from LevelPackManager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelLoader : ILevelProgress {
    public const string LEVEL_SCENE_NAME = "LevelSelectScene";
    public const string GAME_SCENE_NAME = "DefaultScene";
    public const string LOADING_SCENE_NAME = "LoadingScene";
    public const string MAINMENU_SCENE_NAME = "MainMenu";
    public const string MISSION_PARAMETR = "MissionName";
    public const string SURVIVAL_NAME = "Survival";
    public const string MISSIONOFF_NAME = "MissionOff";

    private const string RUNNER_NAME = "RUNNER";
    private const string BARRIER_NAME = "BARRIER";
    private const string SHEEP_NAME = "SHEEP";
    private const string POWERLIFTER_NAME = "POWERLIFTER";
    private const string ROPERS_NAME = "ROPERS";
    private const string BULLMAN_NAME = "BULLMAN";
    private const string HERMES_NAME = "HERMES";

    public const string INVALID_MISSION = "MissionInvalid";
    /// <summary>
    /// Prefixed to a level's name in SetLevel to form the key looked up in ScenesManager.
    /// </summary>
    private const string MISSIONS_PATH = "_missions/";
    private const string LEVEL_PACK_PREFIX = "LPBUYED";
    public const int HERMES_LEVELPACK_3STARS_COUNT = 7;
    public const int MINIMUM_SURV_RECORD = 0;
    private const int MIN_LEVEL_STARS = 0;

    /// <summary>
    /// For each pack, the number of consecutive completed levels, counted from level 0, needed
    /// before the pack one enum value higher opens. SURVIVAL and HERMES have no entry.
    /// </summary>
    Dictionary<Constants.LevelPack, int> levelPacksConstraints;
    /// <summary>
    /// Code that reads this through the indexer (GetLevelPackCost) throws KeyNotFoundException for
    /// a pack that has no entry, such as NONE.
    /// </summary>
    Dictionary<Constants.LevelPack, int> levelPacksCost;

    static LevelLoader instance;

    /// <summary>
    /// Private, so only the Instance getter creates objects. instance is assigned last, after both
    /// tables are filled.
    /// </summary>
    private LevelLoader() {
        if (instance != null)
            return;

        levelPacksConstraints = new Dictionary<Constants.LevelPack, int>();
        levelPacksConstraints.Add(Constants.LevelPack.RUNNER, 3);
        levelPacksConstraints.Add(Constants.LevelPack.BARRIER, 3);
        levelPacksConstraints.Add(Constants.LevelPack.SHEEP, 3);
        levelPacksConstraints.Add(Constants.LevelPack.POWERLIFTER, 5);
        levelPacksConstraints.Add(Constants.LevelPack.ROPERS, 5);
        levelPacksConstraints.Add(Constants.LevelPack.BULLMAN, 5);

        levelPacksCost = new Dictionary<Constants.LevelPack, int>();
        levelPacksCost.Add(Constants.LevelPack.SURVIVAL, 0);
        levelPacksCost.Add(Constants.LevelPack.RUNNER, 5);
        levelPacksCost.Add(Constants.LevelPack.BARRIER, 10);
        levelPacksCost.Add(Constants.LevelPack.SHEEP, 15);
        levelPacksCost.Add(Constants.LevelPack.POWERLIFTER, 20);
        levelPacksCost.Add(Constants.LevelPack.ROPERS, 25);
        levelPacksCost.Add(Constants.LevelPack.BULLMAN, 30);
        levelPacksCost.Add(Constants.LevelPack.HERMES, 70);

        instance = this;
    }

    /// <summary>
    /// Creates the singleton on first access. The constructor stores itself in instance, so the
    /// getter just returns it.
    /// </summary>
    public static LevelLoader Instance {
        get {
            if (instance == null)
                new LevelLoader();
            return instance;
        }
    }
    	
	/// <summary>
    /// Returns the number of levels needed to pass the specified level pack
    /// </summary>
    /// <param name="id">index of level packs</param>
    /// <returns>number of levels</returns>
    public int StraigthLevel(Constants.LevelPack id)
    {
        // Yields 0 for packs without an entry, for example HERMES or SURVIVAL.
        return levelPacksConstraints != null && levelPacksConstraints.ContainsKey(id) ? levelPacksConstraints[id] : 0;
    }

    public int GetLevelPackCost(Constants.LevelPack levelPack)
    {
        return levelPacksCost[levelPack];
    }

    /// <summary>
    /// Marks level pack as open or closed in profile
    /// </summary>
    /// <param name="id">index of level packs</param>
    /// <param name="opened">true, when level pack is open, false otherwise</param>
    public void SetLevelPackOpened(Constants.LevelPack id, bool opened)
    {
        // The enum's integer value is part of the key, so a pack with value 2 is stored as
        // "LPBUYED_2".
        PlayerPrefsWrapper.SetInt(LEVEL_PACK_PREFIX + "_" + ((int)id), opened ? 1 : 0);
    }

    /// <summary>
    /// Check and returns whether level pack with specified index is open
    /// </summary>
    /// <param name="id">index of LP to be checked</param>
    public bool IsLevelPackOpened(Constants.LevelPack id)
    {
        // Only a stored 1 counts as open. A missing key reads as 0, so it counts as closed.
        return 1 == PlayerPrefsWrapper.GetInt(LEVEL_PACK_PREFIX + "_" + ((int)id), 0);
    }

    /// <summary>
    /// Splits a MissionName value such as "2_4" into pack 2 and level 4.
    /// </summary>
    public static void ParseLevelText(string curLevel, out int levelPack, out int levelIndex) {
        // With no underscore, uPos is -1 and Substring throws ArgumentOutOfRangeException. A
        // non-numeric part makes int.Parse throw FormatException.
        int uPos = curLevel.IndexOf("_");
        levelPack = int.Parse(curLevel.Substring(0, uPos));
        levelIndex = int.Parse(curLevel.Substring(uPos + 1, curLevel.Length - uPos - 1));
    }

    /// <summary>
    /// Tells NextLevel whether finishing level currentLevel (zero based) is the moment this pack
    /// becomes passed.
    /// </summary>
    public bool LevelPackPassed(Constants.LevelPack id, int currentLevel) {
        // NONE and negative enum values are never treated as passed.
        if (id == Constants.LevelPack.NONE || (int)id < 0)
            return false;

        // HERMES counts as passed only on its last level, e.g. size 10 and currentLevel 9. For
        // other packs, take constraint 3 and currentLevel 2: the result is true only when this
        // pack shows exactly 3 consecutive completed levels and the next pack (one enum value
        // higher) has none yet, i.e. the first time the threshold is reached. Packs missing from
        // levelPacksConstraints make the indexer throw.
        if (id == Constants.LevelPack.HERMES)
            return currentLevel + 1 == GetLevelPackSize(id);
        else
            return (levelPacksConstraints[id] == currentLevel + 1) && GetLevelPackProgress((Constants.LevelPack)((int)id + 1)) == 0 && GetLevelPackProgress(id) == (currentLevel + 1);
    }

    public bool NextLevel()
    {
        // Falls back to INVALID_MISSION when no mission has been stored yet.
        string missionName = PlayerPrefsWrapper.GetString(MISSION_PARAMETR, INVALID_MISSION);

        // false means no next level is queued. Survival and invalid missions never advance.
        if (missionName == INVALID_MISSION || missionName == SURVIVAL_NAME) {
            return false;
        } 

        int levelPackIndex;
        int levelIndex;
        ParseLevelText(missionName, out levelPackIndex, out levelIndex);        
        
        // A run with no stars never counts as passing. NewLevelPack receives the parsed pack index
        // plus one.
        if (GameOverMenu.Stars > 0 && LevelPackPassed((Constants.LevelPack)levelPackIndex, levelIndex)) {
            MainMenuStats.NewLevelPack = levelPackIndex + 1;
            MainMenuStats.SceneToLoad = LoadingScene.MainMenu;
            return false;
        }
        // Advances while a later level exists. With LevelsCount 10, index 8 becomes "pack_9" and
        // the method returns true. Index 9 takes the else branch.
        if ((LevelPackManager.Instance[(Constants.LevelPack)levelPackIndex].LevelsCount - 1) > levelIndex) {
            ++levelIndex;
            PlayerPrefsWrapper.SetString(MISSION_PARAMETR, levelPackIndex + "_" + levelIndex);
            return true;
        }
        else {            
            // On the pack's last level, when the pack was not just passed, the menu's last pack is
            // moved on by one instead of loading another level.
            MainMenuStats.LastLevelPack = MainMenuStats.LastLevelPack + 1;
            MainMenuStats.SceneToLoad = LoadingScene.MainMenu;

            return false;
        }
    }

    /// <summary>
    /// Checks if level pack is open in memory
    /// </summary>
    /// <param name="id">Level Pack's position in the list</param>
    /// <returns>true when level pack is open</returns>
    public bool LevelPackOpened(Constants.LevelPack id) {
        // RUNNER is always open and NONE follows POWERLIFTER. Any other pack opens when the pack
        // one enum value below has at least its constraint in consecutive completed levels, e.g.
        // constraint 3 with progress 3 gives true. A pack below with no constraint entry gives
        // false.
        if (id == Constants.LevelPack.RUNNER)
            return true;
        else if (id == Constants.LevelPack.NONE)
            return LevelPackOpened(Constants.LevelPack.POWERLIFTER);
        int LevelPack = GetLevelPackProgress(id - 1);
        if (!levelPacksConstraints.ContainsKey(id - 1))
            return false;
        return LevelPack >= levelPacksConstraints[id - 1];
    }

    public int ExtremeIndex(Constants.LevelPack id)
    {
        // -1 for packs without a constraint, otherwise the constraint plus one (3 gives 4).
        return (!levelPacksConstraints.ContainsKey(id)) ? -1 : levelPacksConstraints[id] + 1;
    }
    /// <summary>
    /// Returns amount of hermes pack with counted 3 stars
    /// </summary>
    public int GetHermesCount()
    {
        // Counts the packs with at least HERMES_LEVELPACK_3STARS_COUNT levels at full stars.
        int enabledHermesCount = 0;
        // Walks enum values 1 to 6 in order and stops at the first closed pack, so packs after it
        // are not counted even if they hold stars.
        for (int i = 1; i < 7; i++)
        {
            if (LevelPackOpened((Constants.LevelPack)i))
            {
                if (GetMaxStarsCount((Constants.LevelPack)i) >= HERMES_LEVELPACK_3STARS_COUNT)
                    enabledHermesCount++;
            }
            else
                break;
        }
        return enabledHermesCount;
    }

    /// <summary>
    /// Returns amount of levels with max stars count in specified level pack
    /// </summary>
    /// <param name="id"></param>
    public int GetMaxStarsCount(Constants.LevelPack id)
    {
        // Counts levels whose stored value is 3 or more.
        int starCount = 0;
        // When the pack is unknown, GetLevelPackSize returns -1, the loop body never runs and the
        // result is 0.
        for (int i = 0; i < GetLevelPackSize(id); ++i)
        {
            if (GetLevelProgress(id, i) >= 3)
                starCount++;
        }
        return starCount;
    }

    /// <summary>
    /// Returns amount of levels in specified level pack
    /// </summary>
    /// <param name="id">Pack's position in List</param>
    /// <returns>number of levels</returns>
    public int GetLevelPackSize(Constants.LevelPack id) {
        // -1 when LevelPackManager has no pack for this id.
        return LevelPackById(id) == null ? -1 : LevelPackById(id).LevelsCount;
    }

    /// <summary>
    /// Returns number of levelpack's last level
    /// </summary>
    /// <param name="id">levelpack's id</param>
    /// <returns>number of level (indexed from zero)</returns>
    public int GetLevelPackProgress(Constants.LevelPack id) {
        // Survival has no levels, so its progress is the stored record.
        if (id == Constants.LevelPack.SURVIVAL)
            return GetLevelProgress(id, 0);

        // Read directly, so an id that LevelPackManager does not resolve throws
        // NullReferenceException here.
        int LevelsCount = LevelPackById(id).LevelsCount;
        int i = 0;
        // Counts completed levels from level 0 and stops at the first gap. With stars stored for
        // levels 0, 1 and 3, the result is 2. When every level is done, the count stops at
        // LevelsCount.
        for (; PlayerPrefsWrapper.GetInt("" + (int)id + "/" + i, 0) > 0 && i < LevelsCount; i++);
        return i;
    }

    /// <summary>
    /// Returns long's record in chosen level app
    /// </summary>
    /// <param name="id">Pack's id</param>
    /// <param name="number">Level's id</param>
    /// <returns></returns>
    public int GetLevelProgress(Constants.LevelPack id, int number) {
        // For survival, number is ignored. The record always lives under "<id>/0".
        if (id == Constants.LevelPack.SURVIVAL) {
            int Score = 0;

                // A stored negative record is reported as 0.
                Score = PlayerPrefsWrapper.GetInt("" + (int)id + "/0", 0);

            if (Score < 0)
                Score = 0;
            return Score;
        }
        else
            return PlayerPrefsWrapper.GetInt("" + (int)id + "/" + number, 0);
    }

    /// <summary>
    /// Set progress for specific level
    /// </summary>
    /// <param name="id">levelpack id</param>
    /// <param name="number">level number</param>
    /// <param name="stars">progress reached</param>
    public void SetLevelProgress(Constants.LevelPack id, int number, int stars)  {
        // Survival receives a distance score in stars. Other packs get stars clamped below: values
        // above 3 become 3, values below 1 become 0. Both paths then fall into the shared update
        // at the end.
        if (id == Constants.LevelPack.SURVIVAL) {
            // A negative score or an active developer menu exits before anything is submitted or
            // stored, including the shared update.
            if (stars < 0 || DeveloperMenu.Activated) {
                return;
            }
            // The score is submitted on every call, whether or not it beats the record.
            if(KongregateSDK.Instance != null)
                KongregateSDK.Instance.SubmitStat("scores", stars);
            int Score = Instance.GetLevelProgress(Constants.LevelPack.SURVIVAL, 0);
            // The record is written only when the score beats it, outside practice and when
            // currentLevel is 0. After a write, two rank requests are sent.
            if (GetLevelProgress(id, 0) < stars && LevelControl.Instance.currentLevel == 0 && !LevelControl.isParctice)
            {
				PlayerPrefsWrapper.SetInt("" + (int)id + "/" + 0, stars);
				Connect.instance.GetRank("1","1");
				Connect.instance.GetRank("2","1");
            }
            if (MenuBgAnim.Instance != null)
                MenuBgAnim.Instance.UpdateProgress();

            // Any score above 1000 turns off all three tutorial textures.
            if (stars > 1000) 
                TutorialChooser.DisableTexture(GameTutorialType.Jump);
            if (stars > 1000)
                TutorialChooser.DisableTexture(GameTutorialType.JumpOn);
            if (stars > 1000)
                TutorialChooser.DisableTexture(GameTutorialType.Market);
        }
        else if (stars < 1 || stars > 3)
            stars = stars > MIN_LEVEL_STARS ? 3 : MIN_LEVEL_STARS;

        // Progress only ever rises. With 1 star stored and 3 earned, AddGlobalStars gets 2. The
        // value is written only when currentLevel is 0 and not in practice.
        int currentProgress = GetLevelProgress(id, number);
        if (currentProgress < stars ) {
            GameInfo.AddGlobalStars(stars - currentProgress, id);
            if (LevelControl.Instance.currentLevel == 0 && !LevelControl.isParctice)
                PlayerPrefsWrapper.SetInt("" + (int)id + "/" + (number), stars);
        }
    }

    public void SetLevel(Constants.LevelPack id, int number)  {
        // Survival is stored by name, which NextLevel treats as having no successor.
        if (id == Constants.LevelPack.SURVIVAL) {
            PlayerPrefsWrapper.SetString(MISSION_PARAMETR, SURVIVAL_NAME);
            return;
        }

        string levelPath = MISSIONS_PATH;

        LevelPack pack = LevelPackById(id);

        // An id with no pack falls back to survival rather than an unloadable mission.
        if (pack == null) {
            PlayerPrefsWrapper.SetString(MISSION_PARAMETR, SURVIVAL_NAME);
            return;
        }

        // The key is "_missions/" plus the level's name. A scene whose SceneInfo is not Valid is
        // stored as MissionInvalid, so NextLevel will not advance from it.
        if (!(ScenesManager.Instance[levelPath + pack.LevelName(number)] as GameObject).GetComponent<SceneInfo>().Valid) {
            PlayerPrefsWrapper.SetString(MISSION_PARAMETR, INVALID_MISSION);
            return;
        }

        // Pack value 2 with level 4 is stored as "2_4", the format ParseLevelText reads back.
        PlayerPrefsWrapper.SetString(MISSION_PARAMETR, ((int)id) + "_" + number);
    }

    /// <summary>
    /// Открывает сцену
    /// </summary>
    /// <param name="id">id level pack'а</param>
    /// <param name="number">номер уровня</param>
    public void OpenLevel(Constants.LevelPack id, int number)  {
        // Only levels 2 and 3 set a LevelGoal (45). Other numbers leave whatever goal was stored
        // earlier.
        if (number == 2)
            PlayerPrefsWrapper.SetFloat("LevelGoal", 45.0f);
        if (number == 3)
            PlayerPrefsWrapper.SetFloat("LevelGoal", 45.0f);
        // SceneToLoad and the mission key are both written before the loading scene is requested.
        MainMenuStats.SceneToLoad = LoadingScene.Game;
        SetLevel(id, number);
        Loader.LoadManager.LoadLevel(LOADING_SCENE_NAME);
    }

    /// <summary>
    /// Открывает сцену
    /// </summary>
    /// <param name="id">id level pack'а</param>
    /// <param name="number">номер уровня</param>
    public void OpenLevelInGame(Constants.LevelPack id, int number)
    {
        // Uses goals 26 and 27 instead, and loads no scene. The caller is left to switch scenes.
        if (number == 2)
            PlayerPrefsWrapper.SetFloat("LevelGoal", 26.0f);
        if (number == 3)
            PlayerPrefsWrapper.SetFloat("LevelGoal", 27.0f);
        SetLevel(id, number);
    }

    /// <summary>
    /// Routes through the loading scene with the level menu queued as its target.
    /// </summary>
    public void ToLevelSelectedScene()
    {
        MainMenuStats.SceneToLoad = LoadingScene.LevelMenu;
        Loader.LoadManager.LoadLevel(LOADING_SCENE_NAME);
    }

    /// <summary>
    /// The same LevelPackManager indexer used by NextLevel.
    /// </summary>
    protected LevelPack LevelPackById(Constants.LevelPack id) {
        return LevelPackManager.Instance[id];
    }

}
