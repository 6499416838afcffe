/*
 * Runs a timed tap-battle minigame against Germes and publishes every step as a BattleEvent.
 * Initialize(true) must run once to wire listeners and set the singleton, and each later
 * Initialize resets one battle. GameReady pauses the level and starts the Ready event, and Update
 * then advances an intro timeline by fractions of startGameDelay until StartBattle sets isStarted.
 * During the fight, Update spawns a DevilSheep in a random region, reads one tap per frame, and
 * GameLogic turns it into a hit or lets the tap window expire into a sheep attack. SendEvent sets
 * curState, runs side effects and broadcasts to IBattleGermesListener objects; animation callbacks
 * through AnimEvent then apply damage and end the battle. Static counters collect statistics
 * across battles until Reset clears them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Battle Germes game behaviour class (singleton)
/// </summary>
[RequireComponent(typeof (BattleGermes))]
public class Cmp_BattleGermesGame : ComponentBase, IAnimEventListener, IMainThread
{
    /// <summary>
    /// Keys for the per-battle dictionary written through AddParameterToCurrentBattleInfo and
    /// exposed by StatBattleInfo.
    /// </summary>
    public const string BATTLE_INFO_PARAM_TROFY_TYPE = "trofyType";
    public const string BATTLE_INFO_PARAM_TROFY_NAME = "trofy";
    public const string BATTLE_INFO_PARAM_TAPS = "taps";
    public const string BATTLE_INFO_PARAM_SUCCESS_TAPS = "staps";
    public const string BATTLE_INFO_PARAM_WINNER = "winner";

/// <summary>
    /// Battle Events
    /// </summary>
    public enum BattleEvent
    {
        /// <summary>
        /// Declaration order matters: BuildSheep compares curState with SheepsOut using
        /// greater-than, so intro states must stay before SheepsOut and battle states after it.
        /// </summary>
        NONE,
        Ready,
        Steady,
        SteadySheep,
        SheepsOut,
        Fight,
        Start,
        RegionRecalculated,
        SheepArrived,
        AttakStart,
        SheepTap,
        SheepTapEnd,
        SheepMiss,
        Attak,
        DamageStart,
        Damage,
        Kick,
        Lose,
        Win,
        Final,
        Over
    }
    
    /// <summary>
    /// Currect battle level state
    /// </summary>
    public BattleEvent curState
    {
        get;
        private set;
    }
    
    /// <summary>
    /// The first non-NONE result sticks: once Win is stored, a later Lose is ignored, and the
    /// reverse also holds, until NONE is assigned again in Initialize.
    /// </summary>
    private BattleEvent gameResoultState
    {
        get{return _gameResoultState;}
        set{
            if (value == BattleEvent.NONE || _gameResoultState == BattleEvent.NONE)
                _gameResoultState = value;
        }
    }

    #region [variables]
    [SerializeField]
    private Cmp_BattleGermesVisual m_battle_visual;

    [SerializeField]
    private Cmp_BattleLifeBar m_lifeBar;
    
    [SerializeField]
    private Cmp_BattleControl m_battle_control;

    /// <summary>
    /// The BattleGermes play object on this GameObject; EndGame deactivates it to leave the battle.
    /// </summary>
    private BattleGermes pObjBattle;
    private Vector2 shieldPos;
    
    //false after Initialize and true after battle start
    private bool isStarted = false;
    
    //Class for bridge inner state logic
    private BattleEvent _gameResoultState = BattleEvent.NONE;
    
    //Screen static clamping variables
    private float[] ranges;
    /// <summary>
    /// One position per entry in ranges, in world units relative to the camera position; filled by
    /// CalculateSheepPoses and indexed by region in BuildSheep.
    /// </summary>
    private Vector3[] sheepPoses;

    //Timing variables
    [SerializeField]
    private float startGameDelay;
    
    /// <summary>
    /// Starts true, so the first SendEvent builds listenerArray; AddListener and RemoveListener set
    /// it again so the snapshot is rebuilt.
    /// </summary>
    private bool listenerChanged = true;
    
    [SerializeField]
    private float regionMaxChangeInterval;
    /// <summary>
    /// Seconds since the last sheep was killed; RecalculateActiveRegion sets it to float.MaxValue,
    /// and Tap2Sheep sets it back to zero so the next sheep waits regionMaxChangeInterval.
    /// </summary>
    private float regionChangeTime = 0f;
    
    [SerializeField]
    private float firstTapInterval;

    [SerializeField]
    private float maxTapInterval;
    /// <summary>
    /// Inspector values captured once, so RecalculateBattleVariables always divides the original
    /// intervals and never an already shortened one.
    /// </summary>
    private float maxTapInterval_init;

    [SerializeField]
    private float minTapInterval;
    private float minTapInterval_init;

    /// <summary>
    /// Tap windows are divided by tapDivider times battleCount, then clamped from below by
    /// globalMinTapInterval.
    /// </summary>
    [SerializeField]
    private float tapDivider;
    [SerializeField]
    private float globalMinTapInterval;
    
    /// <summary>
    /// maxCointPerTap and cointFactor set the coin payout computed in Hit; maxCointPerTap is also
    /// paid on each final-sequence hit.
    /// </summary>
    [SerializeField]
    private int maxCointPerTap;

    [SerializeField]
    private int cointFactor;
    
    private int solrizoHitPower;
    private int solrizoHealth;
    private int germesHealth;
    private int germesHitPower;
    
    /// <summary>
    /// Added to germesHitPower as RoundToInt(germesHitPowerAddition * battleCount) in
    /// RecalculateBattleVariables.
    /// </summary>
    [SerializeField]
    private float germesHitPowerAddition;

    /// <summary>
    /// Number of hits in the closing animation sequence, passed to the visual on Win or Lose.
    /// </summary>
    [SerializeField]
    private int finalHitSeqWin;
    [SerializeField]
    private int finalHitSeqLose;
    
    private int solrizoHealthCur;
    private int germesHealthCur;
    
    //Listeners
    private List<IBattleGermesListener> listenerList;
    
    /// <summary>
    /// Snapshot that SendEvent iterates, so listeners added or removed during dispatch do not alter
    /// the loop.
    /// </summary>
    private IBattleGermesListener[] listenerArray;

    #region [ui+]
    //Inner runtime Values

    //Timing
    private float gameTime = 0f;
    /// <summary>
    /// tapInterval is the window in seconds for hitting the active sheep; tapTime counts up toward
    /// it while a region is active.
    /// </summary>
    private float tapInterval = 0f;
    private float tapTime = 0f;
    //bool - did last sheep (under finger) miss 
    private bool miss;
    
    //Bonus var
    private int cointCount = 0;
    
    //1st intro seq variables
    private DevilSheep devilSheep;
    /// <summary>
    /// Holds one sheep per region between SteadySheep and SheepsOut; IntroHideSheeps keeps one as
    /// devilSheep and sets this back to null.
    /// </summary>
    private DevilSheep[] devilSheepIntro = null;
    private Transform devilTarget;

    //camera witdth & height
    private float cmW, cmH;
    #endregion
    
    [SerializeField]
    private Cmp_BattleCameraSticker cameraStriker;

    /// <summary>
    /// Per-region setup: startPosition is a viewport point in 0..1, and BuildSheep picks one of
    /// pathGuides at random, so the array must not be empty.
    /// </summary>
    [Serializable]
    class SheepParameters
    {
        [SerializeField]
        public PathGuideBase[] pathGuides;
        [SerializeField]
        public Vector2 startPosition;
    }

    /// <summary>
    /// sheeps is indexed by region number, so BuildSheep needs an entry for every region it can
    /// spawn (0 to 2).
    /// </summary>
    [Serializable]
    class BattleLevel
    {
        [SerializeField]
        public SheepParameters[] sheeps;
    }
    
    [SerializeField]
    private BattleLevel[] battleLevels;
    private BattleLevel activeBattleLevel;
    
    [SerializeField]
    private bool SheepCanAttack = true;

    //If true - no solrizo hit animation. Debug option
    [SerializeField]
    private bool ImmortalSolrizo = false;
    
    [SerializeField]
    private bool ImmortalGermes = false;

    /// <summary>
    /// Minimum seconds between accepted taps; TapDelayCurrentTime grows every frame and is zeroed
    /// on each accepted tap.
    /// </summary>
    [SerializeField]
    private float TapDelay = 1f;
    private float TapDelayCurrentTime = 0;

    /// <summary>
    /// While true the first sheep always spawns in region 1; Tap2Sheep clears it on the first
    /// successful hit.
    /// </summary>
    private bool _isFirstTime = true;
    private int solrizoDeffence;

    //exitcode
    private int battleResultCode = 0;
    
    /// <summary>
    /// Set by the Final event; Update resumes the level once resumeTime reaches resumeDelay, 1.5
    /// seconds later.
    /// </summary>
    private bool needResume = false;
    private float resumeTime = 0.0f;
    float resumeDelay = 1.5f;

    #endregion
    
    #region Bridging Methods
    /// <summary>
    /// One time call method for correct Initialize class
    /// </summary>
    public override void Initialize(bool firstInit = false)
    {
        // One-time wiring: singleton, listener registration with the visual and MainThread,
        // captured interval values and the battle level list.
        if (firstInit)
        {
            pObjBattle = transform.GetComponent<BattleGermes>();
            //Initializing sheep positions
            ranges = new float[3] { 0f, 90f, 180f };

            // Registers this object with the visual so its animation events reach AnimEvent.
            m_battle_visual.AddListener(this);
            devilTarget = m_battle_visual.GetTargetPoint();
            
            listenerList = new List<IBattleGermesListener>();
            Cmp_BattleGermesGame.Instance = this;

            // Gets LevelStart callbacks, which broadcast NONE and call Reset at the start of each
            // level.
            MainThread.GetInstance().AddListener(this);
            
            maxTapInterval_init = maxTapInterval;
            minTapInterval_init = minTapInterval;
            
            // Reset calls RecalculateBattleVariables, so maxTapInterval_init and
            // minTapInterval_init must be captured before it.
            Reset();
            
            if(battleLevels.Length < 1)
            {
                Debug.LogError("NO BATTLE LEVELS IN Cmp_BattleGermesGame.cs");
            }
            
            // The setter selects level 0 here; the increment further down then moves the index to
            // 0 for the first battle.
            activeBattleLevelIndex = -1;
            
            // Every path guide of every level gets the same camera sticker reference.
            foreach(var bl in battleLevels)
                foreach(var sp in bl.sheeps)
                    foreach(var pg in sp.pathGuides)
                        pg.cameraStriker = cameraStriker;
        }
        
        //On every Play method or OnEnable
        resumeTime = 0.0f;
        // Everything below runs on every Initialize and prepares a single battle.
        needResume = false;
        
        miss = true;
        activeRegion = -1;
        
        // Broadcasts NONE so listeners return to the idle state before the fields are reset.
        SendEvent(BattleEvent.NONE);
        curState = BattleEvent.NONE;
        gameResoultState = BattleEvent.NONE;
        
        regionChangeTime = 0f;
        gameTime = 0f;
        tapInterval = 0f;
        tapTime = 0f;
        cointCount = 0;
        isStarted = false;
        
        devilSheepIntro = null;
        
        // Reads isFirstTime before it is forced true below, so a new battle after an earlier hit
        // opens with maxTapInterval instead of firstTapInterval.
        if(isFirstTime)
            tapInterval = firstTapInterval;
        else
            tapInterval = maxTapInterval;
        
        // Health, power and helmet defence are reloaded from PropertiesResolverHermes for each
        // battle, and current health is set to the maximum.
        solrizoHealth = PropertiesResolverHermes.ValueSolrizoLifes;
        germesHealth = PropertiesResolverHermes.ValueHermesLifes;

        solrizoHitPower = PropertiesResolverHermes.ValueSolrizoPower;
        solrizoHealthCur = solrizoHealth;
        
        germesHitPower = PropertiesResolverHermes.ValueHermesPower;
        germesHealthCur = germesHealth;
        
        solrizoDeffence = PropertiesResolverHermes.ValueSolrizoDeffenceHelmet;
        
        // Coin amounts queued by Hit; cleared so a battle never pays coins computed in a previous
        // one.
        battleNums.Clear();

        // Advances to the next battle level; for 3 levels the Initialize calls pick 0, 1, 2, and
        // after that a random index of 1 or 2.
        activeBattleLevelIndex++;
        // The setter also turns the meters counter off.
        isFirstTime = true;
        
        // Arms the game-over check in Update; it is cleared after the first Win or Lose so the
        // outcome is handled once.
        mustEnd = true;

        battleResultCode = 0;
        
        currentTrofy = string.Empty;
        currentTaps = 0;
        currentSuccessTaps = 0;

    }
    
    //when we stop the game - we reset current var values
    void Reset()
    {
        // Restores the inspector intervals; with battleCount 1 and tapDivider 1,
        // RecalculateBattleVariables keeps them unchanged apart from the globalMinTapInterval
        // floor.
        maxTapInterval = maxTapInterval_init;
        minTapInterval = minTapInterval_init;
        isFirstTime = true;
        battleCount = 1;
        RecalculateBattleVariables();
        isLevelsDone = false;
        
        activeBattleLevelIndex = -1;
        
        // Statistics are static, so only Reset clears them; Initialize leaves them to accumulate
        // across battles in a level.
        statTotalBattleCount = 0;
        statTotalSheeps = 0;
        statSheeps = 0;
        statMaxSheeps = 0;
        statTotalWinCount = 0;
        
        statTotalSuccessTaps = 0;
        statTotalTaps = 0;
        
        // The list is cleared in place, so a reference taken earlier from StatBattleInfo sees it
        // empty.
        if (statBattleInfo != null)
            statBattleInfo.Clear();
        else
            statBattleInfo = new List<Dictionary<string, object>>();

        // Cleared by Fail; a win while still true grants the pacifier achievement in EndGame.
        isClearBattle = true;
    }
    #endregion
    
    #region flow logic

    public static int StatTotalBattleCount
    {
        get { return statTotalBattleCount; }
    }

    public static int StatMaxSheeps
    {
        get { return statMaxSheeps; }
    }

    /// <summary>
    /// Integer division: 7 sheep over 2 battles gives 3; with no battles it returns 0.
    /// </summary>
    public static int StatAverageSheeps
    {
        get { return StatTotalBattleCount > 0 ? statTotalSheeps / StatTotalBattleCount : 0; }
    }

    public static int StatTotalWinCount
    {
        get { return statTotalWinCount; }
    }
    
    public static int StatTotalTaps
    {
        get { return statTotalTaps; }
    }

    public static int StatTotalSuccessTaps
    {
        get { return statTotalSuccessTaps; }
    }

    public static List<Dictionary<string, object>> StatBattleInfo
    {
        get { return statBattleInfo; }
    }

    /// <summary>
    /// Shared by all instances and read through the static properties above.
    /// </summary>
    private static int statTotalBattleCount = 0;
    private static int statSheeps = 0;
    private static int statMaxSheeps = 0;
    private static int statTotalSheeps = 0;
    private static int statTotalWinCount = 0;
    
    private static int statTotalTaps = 0;
    private static int statTotalSuccessTaps = 0;

    private static List<Dictionary<string,object>> statBattleInfo = new List<Dictionary<string, object>>();

    private static string currentTrofy = string.Empty;
    private static int currentTaps = 0;
    private static int currentSuccessTaps = 0;
    /// <summary>
    /// Created and appended to statBattleInfo in StartBattle; null until the first battle starts.
    /// </summary>
    private static Dictionary<string, object> currentBattleInfo = null;

    /// <summary>
    /// Set in Initialize(true); BuildSheep reads curState through it.
    /// </summary>
    public static Cmp_BattleGermesGame Instance { get; private set; }

    /// <summary>
    /// Set to 1 in Reset and incremented by EndGame; higher values shorten tap windows and raise
    /// germesHitPower.
    /// </summary>
    public int battleCount { get; private set; }
    
    /// <summary>
    /// The setter keeps the meters counter shown only after the first hit.
    /// </summary>
    private bool isFirstTime
    {
        get { return _isFirstTime; }
        set
        {
            _isFirstTime = value;
            if(m_battle_control != null)
                m_battle_control.MetersCounterEnable(!_isFirstTime);
        }
    }
    
    /// <summary>
    /// A negative value selects level 0; past the last level isLevelsDone sticks and the index is
    /// replaced by Random.Range(1, Length), which never returns 0 or Length.
    /// </summary>
    private int activeBattleLevelIndex
    {
        get{ return _activeBattleLevelIndex; }
        set
        {
            _activeBattleLevelIndex = value;
            if(value < 0)
                activeBattleLevel = battleLevels[0];
            else
            {
                // With a single level every battle uses index 0.
                if(battleLevels.Length > 1)
                {
                    if(value >= battleLevels.Length)
                        isLevelsDone = true;

                    if(isLevelsDone)
                        _activeBattleLevelIndex = Random.Range(1, battleLevels.Length);
                }
                else
                {
                    _activeBattleLevelIndex = 0;
                }
                activeBattleLevel = battleLevels[_activeBattleLevelIndex];
            }
        }
    }
    /// <summary>
    /// Backing field, overwritten with the random pick once all levels have been played.
    /// </summary>
    private int _activeBattleLevelIndex = -1; 
    private Queue<int> battleNums = new Queue<int>();
    
    /// <summary>
    /// Overwrites an existing key or adds a new one; does nothing before the first StartBattle
    /// creates currentBattleInfo.
    /// </summary>
    public static void AddParameterToCurrentBattleInfo(string name, object value)
    {
        if (currentBattleInfo != null)
        {
            if (currentBattleInfo.ContainsKey (name)) {
                currentBattleInfo[name] = value;
            } else {
                currentBattleInfo.Add(name, value);
            }
        }
    }

    /// <summary>
    /// Unity update method
    /// </summary>
    void Update()
    {
        // Runs every frame, even outside battle, so the first tap of a battle is accepted once
        // TapDelay has passed since the last accepted one.
        TapDelayCurrentTime += Time.deltaTime;
        // Resumes the level 1.5 seconds after the Final event.
        if (needResume) {
            resumeTime += Time.deltaTime;
            if (resumeTime >= resumeDelay) {
                LevelController.Instance.Resume();
                needResume = false;
                resumeTime = 0;
            }
        }

        //Start game logic
        switch(curState)
        {
        // Intro timeline in fractions p of startGameDelay. With a delay of 2: Ready lasts until
        // gameTime passes 1, which is cut back to 0.5; Steady runs to 1, SteadySheep to 1.5,
        // SheepsOut to 2, and Fight to 3, when StartBattle runs.
        case BattleEvent.Ready:
        case BattleEvent.Steady:
        case BattleEvent.SteadySheep:
        case BattleEvent.SheepsOut:
        case BattleEvent.Fight:
            gameTime += Time.deltaTime;
            float p = gameTime / startGameDelay;
            switch(curState)
            {
            case BattleEvent.Ready:
                if (p > 0.5f)
                {
                    // Rewinds the clock so Steady lasts startGameDelay/4 instead of ending at once
                    // at the same 0.5 threshold.
                    gameTime -= startGameDelay / 4;
                    SendEvent(BattleEvent.Steady);
                }
                break;
            case BattleEvent.Steady:
                if(p > 0.5f)
                    SendEvent(BattleEvent.SteadySheep);
                break;
            case BattleEvent.SteadySheep:
                if(p > .75f)
                    SendEvent(BattleEvent.SheepsOut);
                break;
            case BattleEvent.SheepsOut:
                if(p >= 1f)
                    SendEvent(BattleEvent.Fight);
                break;
            case BattleEvent.Fight:
                if(p >= 1.5f)
                    StartBattle();
                break;
            }
            break;
            
        // Keeps counting after the battle is over.
        case BattleEvent.Final:
            gameTime += Time.deltaTime;
            break;
        }
        //End of game logic
        
        //Sheeps Logic
        if(isStarted)
        {
            //deltaTime
            float dt = Time.deltaTime;
            gameTime += dt;
            regionChangeTime += dt;
            
            //Recalculate active region
            if(regionChangeTime > regionMaxChangeInterval && activeRegion < 0)
            {
                int newRegion = RecalculateActiveRegion();
                
                devilSheep = BuildSheep(newRegion);
                SendEvent(BattleEvent.RegionRecalculated, devilSheep.transform.localPosition);
            }

            // Input is read every battle frame so release events still produce SheepTapEnd when no
            // sheep is active.
            Vector3 tapPos = InputLogic();
            if(activeRegion > -1)
            {
                tapTime += dt;
                GameLogic(tapPos);
            }
        }
        //End Of Sheeps Logic
        
        //Game Over Logic
        if(mustEnd)
        {
            if(solrizoHealthCur < 1)
                if(battleResultCode == 0 || battleResultCode == 2)
                {
                    gameResoultState = BattleEvent.Lose;
                    SendEvent(BattleEvent.Lose);
                    StopGame();
                    mustEnd = false;
                    AddParameterToCurrentBattleInfo(BATTLE_INFO_PARAM_WINNER, false);
                }
            
            if(germesHealthCur < 1)
                if(battleResultCode == 0 || battleResultCode == 1)
                {
                    // Counted here, not in Hit, so each battle adds at most one win.
                    statTotalWinCount++;
                    gameResoultState = BattleEvent.Win;
                    SendEvent(BattleEvent.Win);
                    StopGame();
                    mustEnd = false;
                    AddParameterToCurrentBattleInfo(BATTLE_INFO_PARAM_WINNER, true);
                }
        }
        //End of Game Over
        
        //update anmcache pos
        if(devilSheep != null)
        {
            // Keeps the animated text aimed at the current sheep each frame.
            Cmp_BattleAnimText.tapTargetPosition = devilSheep.transform.localPosition;
        }
        
    }
    
    /// <summary>
    /// Returns a screen position with z 1 for a press that began this frame, otherwise z -1; a
    /// single touch takes precedence, and any other touch count falls back to the mouse.
    /// </summary>
    private Vector3 InputLogic()
    {
        Vector3 tapPos = Vector3.zero;
        tapPos.z = -1f;
        if (Input.touches.Length == 1)
        {
            switch (Input.touches[0].phase)
            {
                case TouchPhase.Began:
                    tapPos = (Vector3)Input.touches[0].position;
                    tapPos.z = 1f;
                    break;
                case TouchPhase.Canceled:
                case TouchPhase.Ended:
                    SendEvent(BattleEvent.SheepTapEnd);
                    break;
            }
        }
        else
        {
            if (Input.GetMouseButtonDown(0))
            {
                tapPos = Input.mousePosition;
                tapPos.z = 1f;

            }
            if (Input.GetMouseButtonUp(0))
            {
                SendEvent(BattleEvent.SheepTapEnd);
            }
        }
        return tapPos;
    }

    public ModelSheme HeadRotator { get; set; }

    /// <summary>
    /// Runs only while a region is active; each expired window without a hit triggers Fail, and
    /// miss is then reset to true for the next window.
    /// </summary>
    private void GameLogic(Vector3 tapPos)
    {
        if(tapTime >= tapInterval)
        {
            tapTime = 0f;
            if(miss)
                Fail();
            miss = true;
        }

        // A tap counts only when pressed this frame, a sheep is active and TapDelay has elapsed;
        // the viewport point feeds the miss effect and the world point the hit test.
        if(tapPos.z > 0f && activeRegion > -1 && TapDelayCurrentTime >= TapDelay)
        {
            TapDelayCurrentTime = 0f;
            Vector3 tp = Camera.mainCamera.ScreenToViewportPoint(tapPos);
            tp.z = 0f;
            Vector3 tw = Camera.mainCamera.ScreenToWorldPoint(tapPos);
            currentTaps++;
            if(devilSheep.DetectCollisionWithPoint(tw) == true)
            {
                // Tap2Sheep runs first and sets tapTime to the new tapInterval, which Hit then
                // uses in its coin formula.
                Tap2Sheep();
                Hit();
                currentSuccessTaps++;
            }
            else
            {
                Tap(tp);
            }
        }
    }
    
 #endregion
    private bool mustEnd;
    /// <summary>
    /// Call this method to Start game battle
    /// </summary>
    public void GameReady()
    {
        // Forces other bonuses off and moves an active shield's visual out of the way for the
        // battle.
        Bonus.ForceDeactivate(true);
        
        if(BonusShield.Instance.State == Bonus.States.Activated)
        {
            Cmp_BonusVisual bVis = BonusShield.Instance.gameObject.GetComponent<Cmp_BonusVisual>();

            if(bVis != null)
                bVis.AlternatePos();
        }

        // Pauses the level while the battle runs; the Final event schedules the resume. Ready
        // starts the intro timeline in Update.
        LevelController.Instance.Pause();
        SendEvent(BattleEvent.Ready);
        
        if(LevelController.IsSurvival)
        {
            ObjectivesUI.Instance.Hide();
        }
    
    }
    //Starting game battle
    private void StartBattle()
    {
        // Resets the clocks the intro used and opens a new statistics dictionary for this battle.
        gameTime = 0f;
        tapTime = 0f;
        isStarted = true;
        statSheeps = 0;
        
        currentBattleInfo = new Dictionary<string, object>();
        statBattleInfo.Add(currentBattleInfo);

        SendEvent(BattleEvent.Start);
        
        AchievementsListener.AddProgress("ACHIEVEMENT_ID_ITS_A_BATTLE", 100);
    }
    
    /// <summary>
    /// Converts each level start position from viewport space at depth 5 into world space, falling
    /// back to fixed points for missing entries, then subtracts the camera position.
    /// </summary>
    private void CalculateSheepPoses()
    {
        Camera cmr = Camera.mainCamera;
        Transform cmrt = cmr.transform;
        
        float cmw = cmr.GetScreenWidth();
        float cmh = cmr.GetScreenHeight();
        cmW = cmw;
        cmH = cmh;
        
        sheepPoses = new Vector3[ranges.Length];
        
        float z =5;
        
        sheepPoses[0] = cmr.ViewportToWorldPoint(activeBattleLevel.sheeps.Length > 0 ? 
                                                    new Vector3(activeBattleLevel.sheeps[0].startPosition.x, activeBattleLevel.sheeps[0].startPosition.y, z) : 
                                                    new Vector3(0.8f, 0.8f, z));
        sheepPoses[1] = cmr.ViewportToWorldPoint(activeBattleLevel.sheeps.Length > 1 ? 
                                                    new Vector3(activeBattleLevel.sheeps[1].startPosition.x, activeBattleLevel.sheeps[1].startPosition.y, z) : 
                                                    new Vector3(0.65f, 0.5f, z));
        sheepPoses[2] = cmr.ViewportToWorldPoint(activeBattleLevel.sheeps.Length > 2 ? 
                                                    new Vector3(activeBattleLevel.sheeps[2].startPosition.x, activeBattleLevel.sheeps[2].startPosition.y, z) : 
                                                    new Vector3(0.8f, 0.2f, z));

        for(int i = 0, ii = sheepPoses.Length; i<ii; ++i)
            sheepPoses[i] -= cmrt.position;
    }
    
    
    //Ending battle
    private void EndGame()
    {
        // Puts the shield visual back to its normal position and announces Over with the result.
        Cmp_BonusVisual bVis = BonusShield.Instance.gameObject.GetComponent<Cmp_BonusVisual>();

        if(bVis != null)
                bVis.NormalPos();
        
        SendEvent(BattleEvent.Over, gameResoultState);
        
        Vector3 persPos = GetComponentInChildren<Cmp_BattleGermesVisual>().transform.position;
        Vector3 newPers = persPos; 
        // Beaten is kept for Win and for any other result; Lose makes Germes tease away.
        GermesState germesState = GermesState.Beaten;

        switch(gameResoultState)
        {
        case BattleEvent.Lose:
            germesState = GermesState.TeaseAway;
            // On a loss the new Solrizo appears 2.5 left and 2 below the battle visual; on a win
            // Germes is placed 2 units to the right.
            newPers -= new Vector3(2.5f, 2f);
            break;
        
        case BattleEvent.Win:
            persPos += new Vector3(2f,0f);
            if (isClearBattle) {
                AchievementsListener.AddProgress("ACHIEVEMENT_ID_PACIFIER", 100);
            }
            break;
        }

        HighscoreManager.Instance.Pause = false;
        // The battle hands control back by spawning a fresh player and Germes object, then
        // deactivating the battle object.
        Player newSolrizo = (Player)PlayObjectStorage.GetInstance().CreatePlayObjectByName("_solrizo/Player", newPers, Quaternion.identity, null, false);
        
        //set stick cameraToSolrizoSticker to onLerp mode
        newSolrizo.GetComponentInChildren<Cmp_CameraSticker>().SetOnLerp();
        
        PlayObjectStorage.GetInstance().CreatePlayObjectByName("_minigame/Germes", persPos, Quaternion.identity, null, false);
        
        // Three seconds of invulnerability after returning to the level.
        GameInfo.GetInstance().Player.SetInvulnerableTime(3);
        Germes.GermesController.SetState(germesState);
        PlayObjectStorage.GetInstance().DeactivatePlayObject(pObjBattle);
        
        // Raises difficulty for the next battle in the same level.
        battleCount ++;
        RecalculateBattleVariables();
        SendEvent(BattleEvent.NONE);
        
        // In a mission of the HERMES pack, a win finishes the mission and a loss kills the new
        // Solrizo at once.
        if(LevelController.IsMission)
        {
            if(gameResoultState == BattleEvent.Win || gameResoultState == BattleEvent.Lose)
            {
                int pack, level;
                pack = level = -1;
                
                // Both values start at -1, so the pack check below fails unless the call sets a
                // positive pack.
                LevelController.GetLevelPackLevel(out pack, out level);
                
                if(pack > 0)
                {
                    Constants.LevelPack pck = (Constants.LevelPack)pack;
                    
                    if(pck == Constants.LevelPack.HERMES)
                    {
                        switch(gameResoultState)
                        {
                            case BattleEvent.Win:
                                LevelController.Instance.MissionGenerator.FinishMission();  
                                break;
                            case BattleEvent.Lose:
                                GameInfo.GetInstance().Player.SetInvulnerableTime(-1f);
                                newSolrizo.DieOfInstant(playObject);
                                // The cast requires the current player to be a PlayerFall.
                                PlayerFall Pfp = (PlayerFall)GameInfo.GetInstance().Player;
                                Pfp.GetComponentInChildren<Cmp_PlayerFallCameraSticker>().IsStickToBody = true;
                                break;
                        }
                    }
                }
            }
        }
    }
    
    //Stop battle making all additional logic blocks inactive
    private void StopGame()
    {
        // Hides the active sheep, stops the fight and folds this battle's counters into the static
        // totals and the battle info dictionary.
        if(devilSheep != null)
            devilSheep.Hide();
        SendEvent(BattleEvent.Final, gameResoultState);
        
        base.GetComponentInChildren<Cmp_BattleCameraSticker>().ChangeZoomFactor(1f);
        gameTime = 0f;
        isStarted = false;

        // Keeps the largest sheep count reached in any single battle.
        statMaxSheeps = Mathf.Max(statMaxSheeps, statSheeps);
        statTotalBattleCount++;
        statTotalSheeps += statSheeps;

        statTotalTaps += currentTaps;
        statTotalSuccessTaps += currentSuccessTaps;
        AddParameterToCurrentBattleInfo(BATTLE_INFO_PARAM_TAPS, currentTaps);
        AddParameterToCurrentBattleInfo(BATTLE_INFO_PARAM_SUCCESS_TAPS, currentSuccessTaps);

        if (currentSuccessTaps > 0) {
            // Progress grows with the number of successful taps in this battle.
            AchievementsListener.AddProgress("ACHIEVEMENT_ID_MIGHTY_HAND", currentSuccessTaps / 100.0 * 100.0);
        }
    }
    
    //Is called when Solrizo attacks Germes
    private void Hit()
    {
        // f is 1 at full Germes health, 0 at one third and negative below; Lerp clamps it. With H
        // 30 at full health and no upgrades, the first hit pays floor(maxCointPerTap *
        // cointFactor).
        if(!ImmortalGermes)
        {
            float zoomOffset = (float)germesHealth * 0.333f;
            float f = (float)(germesHealthCur - zoomOffset) / ((float)germesHealth - zoomOffset);
            float factor = Mathf.Lerp(1, (float)cointFactor, f);
            
            float ph_coef =0f;
            
            FM2_Hermes ph = FM2_PowerUpBase.GetPowerUp<FM2_Hermes>();
            if(ph!=null)
            {
                // Upgrade progress 0..1: index 2 of 5 upgrades gives 2/4 = 0.5, which doubles the
                // payout through 1 + 2 * 0.5.
                float hCurrent = ph.CurrentUpgradeIndex;
                float hLast = ph.UpgradesCount - 1;
                if(hLast > 0)
                {
                    ph_coef = hCurrent / hLast;
                }
            }
            
            int currCoin = Mathf.FloorToInt(Mathf.Lerp(maxCointPerTap * factor, 1, (1f - tapTime / maxTapInterval)) * (1 + 2 * ph_coef));
            // Integer division queues a fifth of the computed amount: 23 becomes 4.
            battleNums.Enqueue(currCoin/5);
            
            SendEvent(BattleEvent.AttakStart, f);
        }
        
        // Takes the oldest queued amount, which is paid as coins below.
        int cCount = battleNums.Dequeue();
        
        // Helmet-boosted power: base 2 with helmet value 1 gives 2 + 2 = 4.
        int Phpow = solrizoHitPower +  solrizoHitPower * PropertiesResolverHermes.ValueSolrizoPowerHelmet;  
        cointCount += cCount;

        //Damage to Germes if active chit helmet
        solrizoHitPower = PropertiesResolverHermes.ValueSolrizoPowerHelmet > 0 ? germesHealthCur <= Phpow? Phpow: solrizoHitPower : solrizoHitPower;
        // With a helmet, the boosted power replaces solrizoHitPower once Germes health is at or
        // below it, and the stored field keeps that value for later hits in the battle.
        germesHealthCur -= solrizoHitPower;

        MultiplierManager.HermesHit(PropertiesResolverHermes.ValuePointsPerHit);
        
        // Fraction of Germes health lost; it can exceed 1 when a hit overshoots.
        float germesHealth2 = 1 - ((float)germesHealthCur / (float)germesHealth);
        m_battle_control.ChangeSpeedT(germesHealth2);

        // At full loss the sine factor is set back to 0.
        if (germesHealth2 >= 0.99f)
                        germesHealth2 = 0.0f;

        m_battle_visual.ChangeSinFactor(germesHealth2);
        
        BurstCoints(cCount);
        
        SendEvent(BattleEvent.Attak, solrizoHitPower);
        
        // Records a win only if no result was decided yet.
        if(germesHealthCur < 1)
        {
            gameResoultState = BattleEvent.Win;
            if(battleResultCode == 0)
                battleResultCode = 1;
        }
    }
    
    //In case Solrizo tap the Sheep
    private void Tap2Sheep()
    {
        // Shrinks the tap window as Germes weakens: H 30, current 20, min 0.5, max 1.5 gives f
        // about 0.5 and a 1.0 second window.
        float zoomOffset = (float)germesHealth * 0.333f;
        float f = (float)(germesHealthCur - zoomOffset) / ((float)germesHealth - zoomOffset);
        
        tapInterval = Mathf.Lerp(minTapInterval, maxTapInterval, f);
        tapTime = tapInterval;
        SendEvent(BattleEvent.SheepTap, Camera.mainCamera.WorldToViewportPoint(devilSheep.transform.position));
        
        if(isFirstTime)
        {
            isFirstTime = false;
        }
        
        // Kills the sheep and clears the region, so Update waits regionMaxChangeInterval before
        // spawning another.
        devilSheep.Kill();
        
        miss = false;
        regionChangeTime = 0f;
        activeRegion = -1;
    }
    
    //In case of solrizo misses Sheeps - that's bad!
    private bool isClearBattle = true;
    /// <summary>
    /// Does nothing without an active sheep; when attacks are enabled the sheep hits back, and the
    /// battle is no longer clean.
    /// </summary>
    private void Fail()
    {
        if(activeRegion < 0)
            return;
        
        if(SheepCanAttack == true)
            devilSheep.Hit(this);

        isClearBattle = false;
    }
    
    private void TakeDamage()
    {
        // An active shield costs one additional life and skips the damage and arrow.
        if(BonusShield.Instance.State == Bonus.States.Activated)
        {
            GameInfo.GetInstance().AdditionalLifes--;
            return;
        }
        
        if(!ImmortalSolrizo)
            SendEvent(BattleEvent.DamageStart);
        
        GameObject arrowInstance = devilSheep.GetArrowInstance();
        Vector3 fromPos = devilSheep.transform.position;
        m_battle_visual.SetArrow(arrowInstance, fromPos);
        

        // Defence absorbs attacks one by one: with defence 2 the first two attacks do no damage
        // and the third one hurts.
        if(solrizoDeffence < 1)
        {
            if(BonusShield.Instance.State == Bonus.States.Activated)
                BonusShield.Instance.Deactivate();
            else
            solrizoHealthCur -= germesHitPower;
            SendEvent(BattleEvent.Damage, germesHitPower);
        }
        
        if(BonusShield.Instance.State == Bonus.States.Activated)
            BonusShield.Instance.Deactivate();
        else
        solrizoDeffence --;
        
        // Records a loss only if no result was decided yet.
        if(solrizoHealthCur < 1)
        {
            gameResoultState = BattleEvent.Lose;
            if(battleResultCode == 0)
                battleResultCode = 2;
        }
    }
    
    /// <summary>
    /// A tap that missed the sheep only reports the viewport point to listeners.
    /// </summary>
    private void Tap(Vector3 viewPortPoint)
    {
        SendEvent(BattleEvent.SheepMiss, viewPortPoint);
    }
    
    /// <summary>
    /// Angle in degrees measured from the +y axis toward +x, mapped to 0..360: (1,0) gives 90,
    /// (0,-1) gives 180 and (-1,0) gives 270.
    /// </summary>
    public static float CalculateAngle360(Vector3 viewCoord)
    {
        float a = Mathf.Atan2(viewCoord.x, viewCoord.y) * Mathf.Rad2Deg;
        if(a < 0f)
        {
            a = 360f + a;
        }
        return a;
    }

    /// <summary>
    /// Picks region 1 on the first sheep, otherwise a random region 0..2 that may repeat;
    /// float.MaxValue on the timer stays until Tap2Sheep restarts it.
    /// </summary>
    private int RecalculateActiveRegion()
    {
        miss = true;
        regionChangeTime = float.MaxValue;
        tapTime = 0f;
        if(isFirstTime)
            activeRegion = 1;
        else
            activeRegion = Random.Range(0, ranges.Length);
        
        return activeRegion;
    }
    
    /// <summary>
    /// Computes positions once for the battle and shows one sheep per region; the intro counts as a
    /// single sheep because curState is SteadySheep during these BuildSheep calls.
    /// </summary>
    private void IntroShowAllSheeps()
    {
        CalculateSheepPoses();
        devilSheepIntro = new DevilSheep[ranges.Length];
        
        for(int i = 0, ii = devilSheepIntro.Length; i < ii; ++i)
        {
            DevilSheep ds = BuildSheep(i);
            devilSheepIntro[i] = ds;
        }
        statSheeps ++;
    }
    
    /// <summary>
    /// Keeps the sheep of the chosen region as the active one and hides the rest; SendEvent sends
    /// its position as SheepsOut data.
    /// </summary>
    private Vector3 IntroHideSheeps()
    {
        RecalculateActiveRegion();
        
        for(int i = 0, ii = devilSheepIntro.Length; i < ii; ++i)
        {
            if(i == activeRegion)
                continue;
            devilSheepIntro[i].Hide();
        }
        devilSheep = devilSheepIntro[activeRegion];
        
        devilSheepIntro = null;
        return devilSheep.transform.localPosition;
    }
    
    private DevilSheep BuildSheep(int regionIndex)
    {
        // Counts only sheep built after the intro, relying on enum order.
        if(Instance.curState > BattleEvent.SheepsOut)
        statSheeps ++;
        
        Vector3 sheepPos = sheepPoses[regionIndex];
        Vector3 crScale = new Vector3(1f, 1f, 1f);
        // ShowUp receives a point 12 units along x from the slot and the slot itself.
        Vector3 itemInBags = new Vector3(12f, 0, 0);

        DevilSheep ds = (DevilSheep)PlayObjectStorage.GetInstance().CreatePlayObjectByName(
            "_minigame/DevilSheep", 
            sheepPos, 
            Quaternion.identity, 
            Camera.mainCamera.transform,
            false);
        ds.SetTarget(devilTarget);

        ds.transform.localScale = crScale;
        ds.ShowUp(itemInBags + sheepPos, sheepPos);
        
        // A random path guide from this region's list; an empty list makes Random.Range return 0
        // and the index fail.
        ds.pathGuide = 
            activeBattleLevel.sheeps[regionIndex].pathGuides[Random.Range(0, activeBattleLevel.sheeps[regionIndex].pathGuides.Length)];
        
        ds.startPosition = sheepPos;
        
        return ds;
    }
    
    /// <summary>
    /// Only a sheep landing is forwarded, as SheepArrived, without changing curState.
    /// </summary>
    public void SheepEvent(InterpolationState interState)
    {
        switch(interState)
        {
            case InterpolationState.LAND:
                SendAnimEvent(BattleEvent.SheepArrived);
                break;
        }
    }

    /// <summary>
    /// Example: initial max 2, tapDivider 1, floor 0.4: battleCount 2 gives 1.0, battleCount 5
    /// gives 0.4. Hit power rises by RoundToInt(addition * battleCount), so 0.4 at battle 3 adds 1.
    /// </summary>
    private void RecalculateBattleVariables()
    {
        maxTapInterval = maxTapInterval_init / (tapDivider*battleCount);
        minTapInterval = minTapInterval_init / (tapDivider*battleCount);
                        
        maxTapInterval = Mathf.Max(globalMinTapInterval, maxTapInterval);
        minTapInterval = Mathf.Max(globalMinTapInterval, minTapInterval);        
        
        germesHitPower += Mathf.RoundToInt(germesHitPowerAddition * battleCount);
    }
    
    /// <summary>
    /// Coins go to the wallet, the Hermes counter and the burst visual; achievement progress is
    /// count/100, so 50 coins give 0.5.
    /// </summary>
    private void BurstCoints(int count)
    {
        AchievementsListener.AddProgress("ACHIEVEMENT_ID_POT_OF_GOLD", (count * 100) / 10000.0);
        GameInfo.GetInstance().AddCoin(count);
        m_battle_visual.BurstCoints(count);
        GameInfo.GetInstance().HermesCoinCount += count;
    }

    #region [pattern observation]

    /// <summary>
    /// Add listener
    /// </summary>
    public void AddListener(IBattleGermesListener listener)
    {
        // Creates the list lazily and ignores duplicates; a new listener marks the snapshot stale.
        if(listenerList == null)
            listenerList = new List<IBattleGermesListener>();
        if(listenerList.Contains(listener))
            return;
        listenerChanged = true;
        listenerList.Add(listener);
    }

    /// <summary>
    /// Remove listener
    /// </summary>
    public void RemoveListener(IBattleGermesListener listener)
    {
        // Marks the snapshot stale even when the listener was not registered.
        if(listenerList == null)
            return;
        listenerChanged = true;
        listenerList.Remove(listener);
    }

    /// <summary>
    /// -1 means no active sheep; 0..2 index sheepPoses, devilSheepIntro and the level sheep
    /// parameters.
    /// </summary>
    private int activeRegion = -1;
   
    /// <summary>
    /// Dispatch event with data
    /// </summary>
    private void SendEvent(BattleEvent bEvent, object data = null)
    {
        // curState changes before side effects and broadcast, so intro helpers and listeners see
        // the new state.
        curState = bEvent;
        
        switch(curState)
        {
            case BattleEvent.NONE:
                break;
            case BattleEvent.Ready:
                break;
            case BattleEvent.SheepTap:
                break;
            case BattleEvent.Steady:
                m_lifeBar.SetTooth(solrizoHealthCur, germesHealthCur);
                break;
            case BattleEvent.SteadySheep:
                IntroShowAllSheeps();
                break;
            case BattleEvent.SheepsOut:
                // SheepsOut listeners receive the active sheep's local position instead of the
                // caller's data.
                data = IntroHideSheeps();
                break;
            case BattleEvent.Final:
                InfoPanel.GetInstance().ShowUp();
                if(LevelController.IsSurvival)
                {
                    ObjectivesUI.Instance.Show();
                }
                needResume = true;
                break;
            case BattleEvent.Win:
                m_battle_visual.SetWinHitSequance(finalHitSeqWin);
                break;
            case BattleEvent.Lose:
                m_battle_visual.SetLoseHitSequance(finalHitSeqLose);
                break;
        }
        
        if(listenerList == null)
            return;
        
        if(listenerChanged)
            listenerArray = listenerList.ToArray();
        
        for(int i = 0, ii = listenerArray.Length; i < ii; ++i)
            listenerArray[i].BattleGermesEvent(bEvent, data);
    }
    
    /// <summary>
    /// Calls listeners straight from the list without changing curState, so animation notices do
    /// not disturb the Update state machine.
    /// </summary>
    private void SendAnimEvent(BattleEvent bEvent)
    {
        for(int i = 0, ii = listenerList.Count; i < ii; ++i)
                    listenerList[i].BattleGermesEvent(bEvent, null);
    }
    
    /// <summary>
    /// Ignored between battles; attack applies damage, each sequence hit pays maxCointPerTap, and
    /// finalHit ends the battle.
    /// </summary>
    public void AnimEvent(string eventName, ModelSheme mdScheme)
    {
        if(curState == BattleEvent.NONE)
            return;
        
        switch(eventName)
        {
            case "attack":
                TakeDamage();
                break;
            case "hit":
                break;
            case "dmg":
                break;
            case "sequenceHit":
                BurstCoints(maxCointPerTap);
                SendEvent(BattleEvent.Attak, 0);
                MultiplierManager.HermesHit(1);
                break;
            case "finalHit":
                EndGame();
                break;
            case "sequenceKick":
            case "kick":
                SendAnimEvent(BattleEvent.Kick);
                break;
        }
    }
    
    public void AnimCycleEvent(string animName, ModelSheme mdScheme)
    {
    }

    #endregion

    #region IMainThread

    /// <summary>
    /// See <see cref="IMainThread.LevelStart"/>
    /// </summary>
    public void LevelStart()
    {
        // A new level broadcasts NONE and clears statistics, difficulty and level progress.
        SendEvent(BattleEvent.NONE);
        Reset();
    }

    /// <summary>
    /// See <see cref="IMainThread.LevelEnd"/>
    /// </summary>
    public void LevelEnd()
    {
    }

    /// <summary>
    /// See <see cref="IMainThread.PlayerDeath"/>
    /// </summary>
    public void PlayerDeath()
    {
    }

    /// <summary>
    /// See <see cref="IMainThread.PlayerFinish"/>
    /// </summary>
    public void PlayerFinish()
    {
    }

    /// <summary>
    /// See <see cref="IMainThread.PlayerDeathStart"/>
    /// </summary>
    public void PlayerDeathStart()
    {
    }

    #endregion

    /// <summary>
    /// Read-only health values: maxima come from the last Initialize, current values fall with each
    /// hit.
    /// </summary>
    public int GermesHealthMax
    {
        get { return germesHealth; }
    }

    public int GermesHealthCurrent
    {
        get { return germesHealthCur; }
    }

    public int SolrizoHealthMax
    {
        get { return solrizoHealth; }
    }

    public int SolrizoHealthCurrent
    {
        get { return solrizoHealthCur; }
    }
    
    /// <summary>
    /// Set once the index passes the last level; from then on levels are picked at random until
    /// Reset.
    /// </summary>
    bool isLevelsDone = false;
}
