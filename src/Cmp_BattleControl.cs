/*
 * Moves the battle's root transform each frame while started, first climbing at an angle toward a
 * height ceiling and then flying level, at a speed built from the player's velocity plus a boost
 * scaled by the Hermes power-up. Initialize must first run with firstInit true to find the parent
 * BattleGermes, build the climb and fall directions and register for battle events; movement
 * begins only on a later call with false. The ceiling depends on the current background, and the
 * Final battle event sends the flight back into Climb.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class Cmp_BattleControl : ComponentBase, IBattleGermesListener 
{
    public static Cmp_BattleControl Instance { get; private set; }
    
    [SerializeField]
    private float maxFlyHeightInferno = 4.0f;
    [SerializeField]
    private float maxFlyWin = 4.0f;
    
    private BattleGermes m_battle;
    private ModelSheme m_visual;
    private FlyState flyState;

    [SerializeField]
    private float maxFlyHeight;
    private float currMaxFlyHeight;

    [SerializeField]
    private float flySpeedMax, flySpeedMin;
    private Transform rootTransform;
    private float playerSpeed;
    private float flySpeed;
    private Vector3 dirClimb;
    private Vector3 dirFall;
    private bool started;

    private float elapsedTime;

    private Cmp_RunMetersCounter metersCounter;
    private float metersCounterDefault = -1f;

    public void MetersCounterEnable(bool enable)
    {
        if(metersCounter != null)
            {
            }
    }
    
    private void Awake()
    {
        Instance = this;
        currMaxFlyHeight = maxFlyHeight;
        metersCounter = GetComponent<Cmp_RunMetersCounter>();
        if(metersCounter != null)
            {
                // The negative starting value marks the default as not yet captured, so the
                // counter's first MeterMult is kept only once.
                if(metersCounterDefault < 0f)
                    {
                        metersCounterDefault = metersCounter.MeterMult;
                    }
            }
    }
    
    public override void Initialize(bool firstInit)
    {
        if (firstInit == true)
        {
            m_battle = transform.parent.GetComponent<BattleGermes>();
            rootTransform = m_battle.transform;
            started = false;
            Cmp_BattleGermesGame.Instance.AddListener(this);
            // Unit X rotated 30 degrees about Z gives an up-and-forward climb direction; the fall
            // direction mirrors it at -30 degrees.
            dirClimb = Quaternion.AngleAxis(30, Vector3.forward) * new Vector3(1,0,0);
            dirFall = Quaternion.AngleAxis(-30, Vector3.forward) * new Vector3(1,0,0);
        }
        else
        {
            started = true;
        }
        flyState = FlyState.Climb;
        // Speed is sampled here, so a later change in player velocity only takes effect on the
        // next Initialize.
        playerSpeed = PlayerVelocityInfo.Instance.GetVelocity();
        ChangeSpeedT(0);
        
        
        switch(BackgroundController.Instance.CurrentBG) {
        case BackgroundType.INFERNO:
            currMaxFlyHeight = maxFlyHeightInferno;
            break;
        default:
            currMaxFlyHeight = maxFlyHeight;
            break;
        }
    }

    private void Update()
    {
        if (started == false)
            return;

        Vector3 pos = rootTransform.position;

        switch (flyState)
        {
            case FlyState.Climb:
                {
                    Vector3 dirEnd = Vector3.right;
                    // Until within 0.01 of the ceiling, the heading blends from the 30-degree
                    // climb toward horizontal; with a ceiling of 4 and y of 2, t is 0.5, halfway
                    // between.
                    if (Mathf.Abs(currMaxFlyHeight - pos.y) > 0.01f)
                    {
                        float t = pos.y / currMaxFlyHeight;
                        dirEnd = Vector3.Lerp(dirClimb, dirEnd, t);
                    }
                    else
                    {
                        flyState = FlyState.Fly;
                        // Snaps exactly onto the ceiling so level flight starts at a fixed height.
                        pos.y = currMaxFlyHeight;
                    }
                    pos = pos + dirEnd * flySpeed * Time.deltaTime;
                }
                break;

            case FlyState.Fly:
                pos = pos + new Vector3(flySpeed * Time.deltaTime, 0, 0);
                break;

            case FlyState.Fall:
                pos = pos + Vector3.Lerp(dirFall, Vector3.right, currMaxFlyHeight / pos.y) * flySpeed * Time.deltaTime;
                break;
        }
        rootTransform.localPosition = pos;
    }

    private enum FlyState
    {
        Climb,
        Fly,
        Fall
    };

    public void ChangeSpeedT(float t)
    {
        // The boost factor is the upgrade index divided by the last index: index 2 of 5 upgrades
        // gives 0.5, and it stays 0 with no power-up or only one upgrade.
        var hermesPowerUp = FM2_PowerUpBase.GetPowerUp<FM2_Hermes>();
        float normHermesSpeedMul = 0;
        if (hermesPowerUp != null)
        {
            float currentHermesSpeedMul = hermesPowerUp.CurrentUpgradeIndex;
            float maxHermesSpeedMul = hermesPowerUp.UpgradesCount - 1;
            if (maxHermesSpeedMul > 0)
                normHermesSpeedMul = currentHermesSpeedMul / maxHermesSpeedMul;
        }
        // With flySpeedMin 2, flySpeedMax 6 and a factor of 1, t=0 adds 1.5 and t=1 adds 9 to the
        // player speed.
        flySpeed = playerSpeed + Mathf.Lerp(flySpeedMin * (0.5f + 0.25f * normHermesSpeedMul), 
            flySpeedMax * (0.5f + 1 * normHermesSpeedMul), t);
        if (metersCounter != null && metersCounter.MeterMult > 0)
        {
            // Every call adds to the run total while the counter's multiplier is positive.
            GameInfo.GetInstance().AddRun(12f + 20f * normHermesSpeedMul);
        }
    }

    public float MaxFlyHeight
    {
        get { return currMaxFlyHeight; }
    }



    public void BattleGermesEvent(Cmp_BattleGermesGame.BattleEvent battleEvent, object data)
    {
       
        switch (battleEvent)
        {
            case Cmp_BattleGermesGame.BattleEvent.Final:
                // On the inferno background the lower inferno ceiling is replaced by the normal
                // one for the winning climb.
                switch(BackgroundController.Instance.CurrentBG) {
                case BackgroundType.INFERNO:
                    currMaxFlyHeight = maxFlyHeight;
                    break;
                }
                flyState = FlyState.Climb; // win_fly_up
                break;
            case Cmp_BattleGermesGame.BattleEvent.Lose:
                break;
        }   
    }

}
