/*
 * Runs the level-start scene with two animated models: a character that loops its cycle animation
 * while a market is open, and a flying messenger that can be tapped to leave the screen and open
 * the market. When the market closes, the messenger flies back and then away in step with the
 * character's closing animation. After that, the start object hides itself and hands over to
 * gameplay through SurvivalStartAnimation. Progress is driven by animation cycle callbacks and
 * Update, which share marketOpened, the flight fields and oldPhase. Play must follow Initialize.
 */
using UnityEngine;

public class SolrizoStart : PlayObject, IAnimEventListener
{
    [SerializeField]
    private ParticleSystem effStars;

    [SerializeField]
    private int burstCount;

    [SerializeField]
    ModelSheme solrizoStart;
    
    [SerializeField]
    ModelSheme germesStart;

    private const string ANIM_NAME_SOLRIZO_START = "start";
    private const string ANIM_NAME_SOLRIZO_CYCLE = "cycle";

    private const string ANIM_NAME_SOLRIZO_BEFORE_CYCLE = "beforeCycle";
    private const string ANIM_NAME_SOLRIZO_AFTER_CYCLE = "afterCycle";

    // to shop
    private const string ANIM_NAME_GERMES_SHOPALL = "shopAll";
    private const string ANIM_NAME_GERMES_SHOP = "shop";
    private const string ANIM_NAME_GERMES_FLYAWAY = "flyAway";

    // to game
    private const string ANIM_NAME_GERMES_BEFORE_OUT = "beforeOut";
    private const string ANIM_NAME_GERMES_OUT = "out";

    private const string ANIM_NAME_GERMES_FROM_OUT_TO_IN = "fromOutToIn";
    private const string ANIM_NAME_GERMES_AFTER_IN = "afterIn";

    private const string ANIM_EVENT_GERMES_REPLACE = "replace";

    public const string EX_AMIN_CLOAK = "anim_cloak_single";

    private const string ANIM_EVENT_EFFECT = "fx";

	/// <summary>
	/// Vertical distance, in world units, between the messenger's on-screen position and its
	/// off-screen target; also the viewport depth used in Play.
	/// </summary>
	private const float offscreenPosition = 10f;

    /// <summary>
    /// World-space radius around the messenger's tap point that counts as a tap on it.
    /// </summary>
    private const float inputRadius = 4f;

    private Transform solrizoTransform;
    private Cmp_StartSurvivalText title;
    private Vector3 inScreenPos, offScreenPos;
    private float outFlightTime;
    private float outFlightDirection;

    private bool hided = false;
    /// <summary>
    /// 0 means not yet opened, 1 means open and 2 means closed again; once the finishing phase
    /// starts it is set negative so the cycle handler stops looping.
    /// </summary>
    private int marketOpened = 0;

    /// <summary>
    /// Starts outside the 0..4 range so the first Update always pushes a phase to the title.
    /// </summary>
    private  int oldPhase = 5;
    
    private const float outFlightLength = .33f;
    
    /// <summary>
    /// Screen-relative spot stored by Play and later passed to the market icons; this is not where
    /// the messenger is actually placed.
    /// </summary>
    public static Vector3 germesStartPosition;
    
    /// <summary>
    /// Records the current position as the start point and aims 10 units higher; Update then moves
    /// the messenger there over outFlightLength seconds.
    /// </summary>
    private void StartOutFlight()
    {
        germesStart.Play(ANIM_NAME_GERMES_OUT);
        inScreenPos = germesStart.transform.position;
        offScreenPos = inScreenPos;
        offScreenPos.y += offscreenPosition;
        outFlightTime = 0f;
        outFlightDirection = 1f;
    }
    
    /// <summary>
    /// Reuses the inScreenPos recorded by StartOutFlight but sets the target 10 units below it,
    /// then runs the timer backwards from 0.33 at 0.8 speed (about 0.41 s), so the messenger rises
    /// from below to its old spot.
    /// </summary>
    private void ComeBack() {
        InGamePauseMenu.ShowToner(false);
        offScreenPos = inScreenPos;
        offScreenPos.y -= offscreenPosition;
        germesStart.Play(ANIM_NAME_GERMES_FROM_OUT_TO_IN);
        outFlightTime = outFlightLength;
        outFlightDirection = -.8f;
    }
    
	public bool CanOpenMarket 
	{
		get
		{
			// True whenever afterCycle is not playing; otherwise it needs an unpaused game, a
			// market that is not open, and beforeCycle or cycle running.
			return !solrizoStart.IsPlaying(ANIM_NAME_SOLRIZO_AFTER_CYCLE) || ( Time.timeScale > 0 && marketOpened != 1 && ( solrizoStart.IsPlaying(ANIM_NAME_SOLRIZO_BEFORE_CYCLE) || solrizoStart.IsPlaying(ANIM_NAME_SOLRIZO_CYCLE))); 
		}
	}
	public void OpenMarket()
    {
        if (Time.timeScale == 0 || marketOpened == 1)
            return;
        
        // Opening is allowed only while the character is waiting; the real flight starts when
        // beforeOut finishes its cycle.
        if (solrizoStart.IsPlaying(ANIM_NAME_SOLRIZO_BEFORE_CYCLE) || solrizoStart.IsPlaying(ANIM_NAME_SOLRIZO_CYCLE))
        {
            marketOpened = 1;
            germesStart.Play(ANIM_NAME_GERMES_BEFORE_OUT);
            FM2_LevelStartMarket.ForceHideIcons();
        }
    }

    public void CloseMarket()
    {
        if (Time.timeScale == 0 || marketOpened != 1)
            return;

        marketOpened = 2;
        
        ComeBack();
        // Setting the state to 2 keeps the cycle loop running until the messenger's afterIn ends
        // and starts the closing animation itself.
        FM2_AdditionalLifesController.Instance.InitOnLevelStart();
    }

    /// <summary>
    /// The hided flag makes this run once per round, even though both the afterCycle end and
    /// InitGermes can reach it through EndAnimation.
    /// </summary>
    public void Hide(){
        if (hided)
            return;

        hided = true;

        Transform tr = solrizoStart.transform;

        PlayObjectStorage.GetInstance().CreatePlayObjectByName("_solrizo/Player",
            tr.position,
            Quaternion.identity,
            null,
            false);

        // Moves the start model far along z instead of deactivating it, taking it out of view
        // while the spawned player takes over.
        tr.Translate(0, 0, -10000);

        if (FM_QuickStart.NeedExecute)
            FM_QuickStart.Execute(Mathf.RoundToInt(FM2_PowerUpBase.GetPowerUp<FM2_QuickStart>().GetCurrentUpgrade<FM2_QuickStartUpgrade>().Distance));
        
        GameInfo.GetInstance().SetTotalCoinInStart(GameInfo.TotalCoin);
    }
    
    /// <summary>
    /// Runs when flyAway ends. The gameplay messenger starts half a unit to the right of the start
    /// model, and this object is then returned to storage.
    /// </summary>
    private void InitGermes()
	{
		if (!hided)
			SurvivalStartAnimation.Instance.EndAnimation();
        germesStart.gameObject.SetActiveRecursively(false);
		Vector3 position = germesStart.transform.position;
		position.x += 0.5f;
        Germes.GermesController.SetFlyoutPosition(position);
        Germes.StartGermes();

        PlayObjectStorage.GetInstance().DeactivatePlayObject(this);
    }
    
    public override string GetKeyName()
    {
        return "_solrizo/_solrizo/StartAnim";
    }

    /// <summary>
    /// Event hooks and cached components are set up only on the first init; every init resets
    /// position and round state.
    /// </summary>
    public override void Initialize(bool firstInit)
    {
        if (firstInit)
        {
            solrizoTransform = solrizoStart.transform;

            solrizoStart.AddEvent(ANIM_EVENT_EFFECT, ANIM_NAME_SOLRIZO_AFTER_CYCLE, this);
            solrizoStart.AddCycleEvent(ANIM_NAME_SOLRIZO_BEFORE_CYCLE, this);
            solrizoStart.AddCycleEvent(ANIM_NAME_SOLRIZO_CYCLE, this);
            solrizoStart.AddCycleEvent(ANIM_NAME_SOLRIZO_AFTER_CYCLE, this);

            germesStart.AddCycleEvent(ANIM_NAME_GERMES_BEFORE_OUT, this);
            germesStart.AddCycleEvent(ANIM_NAME_GERMES_OUT, this);
            germesStart.AddCycleEvent(ANIM_NAME_GERMES_FROM_OUT_TO_IN, this);
            germesStart.AddCycleEvent(ANIM_NAME_GERMES_AFTER_IN, this);
            germesStart.AddCycleEvent(ANIM_NAME_GERMES_FLYAWAY, this);

            title = GetComponent<Cmp_StartSurvivalText>();
        }
        else
            GameInfo.GetInstance().Player = this;

        solrizoTransform.localPosition = Vector3.zero;
		marketOpened = 0;
		hided = false;

        oldPhase = 5;
    }

    private void Update(){
        if (germesStart.IsPlaying(ANIM_NAME_GERMES_SHOP) || germesStart.IsPlaying(ANIM_NAME_GERMES_AFTER_IN))
        {
            // Maps the time left in the animation onto phases 4 down to 0, for example t = 0 gives
            // f = 5, capped to 4; halfway gives 2.5, giving 2.
            float f = (1 - germesStart.GetCurAnimTime() / germesStart.GetCurAnimLenght()) * 5;
            int iPhase = Mathf.Min(4, Mathf.FloorToInt(f));
            // The title is told only when the phase changes, not every frame.
            if (iPhase != oldPhase)
                title.ChangePhase(oldPhase = iPhase);
        } else if (oldPhase != 0) 
            title.ChangePhase(oldPhase = 0);
        

        if (Input.touchCount > 0)
        {
            // Tap target offset from the messenger's pivot.
            Vector3 grPos = germesStart.transform.position + new Vector3(0.6f, -3.075f, 0f);

            foreach (Touch t in Input.touches)
            {
                if (t.phase != TouchPhase.Began)
                    continue;

                Vector3 point = Camera.main.ScreenToWorldPoint(t.position);
                // Matching z makes the distance test compare only x and y.
                point.z = grPos.z;

                if (Vector3.Distance(point, grPos)<inputRadius)
                {
                	if (LevelControl.Instance.currentLevel == 0)
                    	OpenMarket();
                    // The loop stops at the first began touch inside the radius, even when the
                    // level is not 0.
                    break;
                }
            }
        }

        // Direction 0 means idle. A positive value counts time up toward offScreenPos, a negative
        // one counts it down to inScreenPos. Leaving 0..outFlightLength snaps to the end point and
        // stops.
        if (outFlightDirection != 0)
        {
            if (outFlightTime < 0)
            {
                germesStart.transform.position = inScreenPos;
                outFlightDirection = 0;
            }
            else if (outFlightTime > outFlightLength)
            {
                germesStart.transform.position = offScreenPos;
                outFlightDirection = 0;
            }
            else
            {
                germesStart.transform.position = Vector3.Lerp(inScreenPos, offScreenPos, outFlightTime / outFlightLength);
                outFlightTime += Time.smoothDeltaTime * outFlightDirection;
            }
        }
    }

    public void Play()
    {
        solrizoStart.Play(ANIM_NAME_SOLRIZO_BEFORE_CYCLE);

        // The messenger's start point is near the viewport centre at depth 10, moved 0.7 left,
        // raised 7 above the ground and set 0.5 behind the character in z.
        Vector3 position = Camera.main.ViewportToWorldPoint(new Vector3(.5f,.5f,offscreenPosition));

        position.x -= .7f;
        position.y = Ground.GetInstance().GetHeighGround() + 7f;
        position.z = solrizoStart.transform.position.z + .5f;

        germesStartPosition = position;

        // Only the stored copy keeps the centred x; the model itself starts 6.5 units right of
        // this object.
        position.x = 6.5f + transform.position.x;
        germesStart.transform.position = position;

        germesStart.CurAnimStop();
        germesStart.Play(ANIM_NAME_GERMES_SHOP);
    }
    
    public void AnimEvent(string eventName, ModelSheme mdScheme)
    {
        switch (eventName)
        {
            case ANIM_EVENT_EFFECT:
                Vector3 position = germesStart.transform.position + new Vector3(-5.871864f, -3.91139f, 1);

                ParticleEffectManager.EmitParticle(effStars, burstCount, position);
                if (!germesStart.IsPlaying(ANIM_NAME_GERMES_FLYAWAY))
                {
                    germesStart.Play(ANIM_NAME_GERMES_FLYAWAY);
                    // Scales the speed so flyAway ends with afterCycle, for example a 2 s flyAway
                    // with 1 s of afterCycle left plays at speed 2.
                    germesStart.SetCurAnimSpeed(germesStart.GetCurAnimLenght() / (solrizoStart.GetCurAnimLenght() - solrizoStart.GetCurAnimTime()));
                }
				marketOpened = -100500;
               break;
        }
    }

    public void AnimCycleEvent(string animName, ModelSheme mdScheme)
    {
        if (mdScheme == solrizoStart)
        {
            switch (animName)
            {
                case ANIM_NAME_SOLRIZO_BEFORE_CYCLE:
                    solrizoStart.Play(ANIM_NAME_SOLRIZO_CYCLE);
                   break;
               
                case ANIM_NAME_SOLRIZO_CYCLE:
                    {
                    	// Both 1 (open) and 2 (closed, messenger returning) keep looping; 0 goes
                    	// straight to the closing animation.
                    	if (marketOpened > 0)
                        {
                            solrizoStart.Play(ANIM_NAME_SOLRIZO_CYCLE);
                        }
                        else
                        {
                            solrizoStart.Play(ANIM_NAME_SOLRIZO_AFTER_CYCLE);
							marketOpened = -100500;
						}
                    }
                   break;
                
                case ANIM_NAME_SOLRIZO_AFTER_CYCLE:
                   {
                       // Ends the start sequence; SurvivalStartAnimation then calls Hide on this
                       // object.
                       SurvivalStartAnimation.Instance.EndAnimation();
                   }
                   break;
            }
        }
        else
        {
            switch (animName)
            {
                case ANIM_NAME_GERMES_BEFORE_OUT:
                    StartOutFlight();
                    break;

                case ANIM_NAME_GERMES_OUT:
                    MarketVisualModel.Instance.Showed = true;
                    InGamePauseMenu.ShowToner(true);
                    break;

                case ANIM_NAME_GERMES_FROM_OUT_TO_IN:
                    germesStart.Play(ANIM_NAME_GERMES_AFTER_IN);
                    
                    FM2_LevelStartMarket.Instance.ShowIcons(germesStartPosition);
                    break;

                case ANIM_NAME_GERMES_AFTER_IN:
                    germesStart.Play(ANIM_NAME_GERMES_FLYAWAY);
                    solrizoStart.Play(ANIM_NAME_SOLRIZO_AFTER_CYCLE);
                    // Starts both closing animations together and matches the flyAway length to
                    // the full afterCycle length.
                    germesStart.SetCurAnimSpeed(germesStart.GetCurAnimLenght() / solrizoStart.GetCurAnimLenght());
					marketOpened = -100500;
					break;

                case ANIM_NAME_GERMES_FLYAWAY:
                    InitGermes();
                    break;
            }
        }
    }
}
