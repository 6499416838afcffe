/*
 * Shows the player's coin count as a sprite-font number inside a framed plate whose stick, up,
 * down and arch sprites are repositioned and stretched to fit the text, and fades the whole widget
 * in and out. Awake must run first: it caches the sprites and text mesh, moves the Plate and Icon
 * children under a new plate-center transform, creates the badge and hand, registers with
 * MarketVisualModel and ends hidden. Show and Hide only set the target alpha and the pulse state.
 * Update then eases the alpha, runs the PULSE/PAUSE cycle of the plate center and steps the shown
 * count toward its target. SetCoin either redraws at once through ChangeSprite or starts a count
 * animation through AnimateTo, and every redraw ends with DockArch re-snapping the frame.
 */
using UnityEngine;
using ex2D;


public class MarketPlace : MonoBehaviour, MarketVisualModel.MarketPlaceBadge
{
    /// <summary>
    /// Returns true only while the coin text is enabled, which Update switches together with the
    /// sprites, so badge updates happen only when the widget is visible.
    /// </summary>
    public bool NeedUpdate()
    {
        return IsShowed;
    }

    /// <summary>
    /// Forwards the count to the badge that Awake creates, so it must not be called before Awake.
    /// </summary>
    public void UpdateBadge(int count)
    {
        badge.SetValue(count);
    }
    
    private const float MIN_CHANGING_TIME = 0.001f;
    private const float MAX_CHANGING_TIME = 0.5f;
    /// <summary>
    /// Default wait before a count animation starts stepping; Update accumulates delay until it
    /// reaches currentDelay.
    /// </summary>
    private const float DELAY = 1.0f;

    /// <summary>
    /// Local position of the plate center under this object; Show and the pulse cycle set its z to
    /// -plateCenterZ while pulsing and +plateCenterZ while pausing.
    /// </summary>
    private const float plateCenterX = -0.6278224f;
    private const float plateCenterY = -0.7144794f;
    private const float plateCenterZ = 0.5f;

    private const string THREE_STARS_SOUND = "Hero/JumpOn/Happy";
    /// <summary>
    /// -2 marks "not looked up yet"; being static, it is resolved at most once across instances
    /// unless the lookup throws.
    /// </summary>
    private static int soundThreeStars = -2;
        
    /// <summary>
    /// Assigned in Awake, so the most recently woken instance wins.
    /// </summary>
    public static MarketPlace Instance { get; private set; }
	
    [SerializeField] private ParticleSystem particlePrefab;
    [SerializeField] private AnimationCurve curve;
    [SerializeField] private exSprite iconMarket;
    [SerializeField] private exSprite stick;
    [SerializeField] private exSprite arch;
    [SerializeField] private exSprite up;
	[SerializeField] private exSprite downSprite;
	[SerializeField] private exSprite buttonPlate;
	
	[SerializeField] private InGameMarketButton button;
	[SerializeField] private GameOverCoins gameOverCoins;

    private AudioSource source;
    private exSpriteFont textCoin;
	/// <summary>
	/// Every exSprite under this object, collected in Awake; the enabled state of the first entry
	/// is used as the visibility flag for the whole set.
	/// </summary>
	private exSprite[] sprites;
    private Mesh textMesh;
    /// <summary>
    /// One flag per star index 0 to 2, allocated only when AnimateTo runs with sheepControl, and
    /// read only while sheepControlUpdate is set.
    /// </summary>
    private bool[] starsShowed;
    private bool sheepControlUpdate;
    /// <summary>
    /// coins is the value currently drawn and coinsTo the value the animation counts toward; they
    /// are equal when idle.
    /// </summary>
    private int coins;
    private int coinsTo;
    private int startDelta;
    private int startCoins;
    private int levelCoinsCount;
    private int stars;
    private bool needAnimate;    
    private float currentDelay = DELAY;
    private float animateTime;
    private float koef;
    /// <summary>
    /// Time since the last AnimateTo; Update counts nothing until it reaches currentDelay.
    /// </summary>
    private float delay;
    private Transform plateCenter;
    private Transform plateTransform, iconTransform;
    
    private bool isSurvivalMode;
    
    private exSprite[] pauseButtonSprites;
	/// <summary>
	/// Current and target alpha of all sprites and the coin text; Update moves the current value
	/// toward the target at five units per second.
	/// </summary>
	private float spritesAlpha;
	private float spritesTargetAlpha;

	private MarketHandButton buttonHand;
	
	/// <summary>
	/// The pointing hand is offered on at most three pulses per Show, because Show resets the
	/// current count to zero.
	/// </summary>
	private	const int marketHandVisibleCountTotal = 3;
	private int marketHandVisibleCountCurrent = 0;
	/// <summary>
	/// Shared across instances; Show clears it, and it is read when a pause turns into a pulse.
	/// </summary>
	public static bool marketHandCanVisible = false;

	private MarketGUI_Badge badge;
	private AnimationCurve pulseCurve;
	private float pulseLength;
	private float pulsePause;
	private float pulseTime;
	private PulseState pulseState = PulseState.HIDE;
		
	public float Koef { get { return this.koef; } }

    public bool IsShowed { get { return this.textCoin.enabled; } }

    /// <summary>
    /// A coin value of -1 means reading the total from GameInfo. Show enters PAUSE so the first
    /// pulse comes after pulsePause, moves the plate center to the pulsing depth and restarts the
    /// hand counter.
    /// </summary>
    public void Show(int coin = -1)
    {
		marketHandCanVisible = false;

		// coinEnabled is false only when a pause menu exists and both menus report Paused; then
		// the plate and icon are dimmed to 0.7 and the button is not registered with the listener.
		bool coinEnabled = InGamePauseMenu.GetInstance() == null || !InGamePauseMenu.GetInstance().Paused || !LevelInGameMenu.GetInstance().Paused;
		buttonPlate.color = iconMarket.color = new Color(1,1,1, coinEnabled ? 1.0f : 0.7f);
		
		if(coinEnabled) BoxButtonListener.GetInstance().AddButton(this.button, 1);

        needAnimate = false;        
        if (coin == -1)
        {
            coins = GameInfo.GetTotalCoin();
            SetCoin(coins);
        }
        else
        {
            coins = coin;
            SetCoin(coin);
        }
        
        // Hidden sprites start the fade from zero instead of a leftover alpha.
        if (!sprites[0].enabled) 
        {
			this.spritesAlpha = 0.0f;
		}
		this.spritesTargetAlpha = 1.0f;
		
        badge.SetValue(0);
		
		pulseTime = 0;
		pulseState = PulseState.PAUSE;
		
		this.plateCenter.localScale = Vector3.one;
		Vector3 pos = this.plateCenter.localPosition;
		pos.z = -plateCenterZ;
		this.plateCenter.localPosition = pos;
		
		this.button.Out();
		
		if (MarketVisualModel.Instance != null)
		{
			MarketVisualModel.Instance.UpdateBadges();
		}
		
		DockSprites();
		
		this.marketHandVisibleCountCurrent = 0;
    }
    
    /// <summary>
    /// True only while the widget is heading to full opacity; Hide sets the target to 0 and Update
    /// can set it to 0.5, and both make this false.
    /// </summary>
    public bool CanPress
    {
    	get { return this.spritesTargetAlpha == 1.0f; }
    }

    /// <summary>
    /// HIDE stops the pulse and badge logic in Update, and the zero target makes Update fade out
    /// and then disable the sprites and text.
    /// </summary>
    public void Hide()
    {
		pulseState = PulseState.HIDE;
		
        if (BoxButtonListener.GetInstance() != null)
        {
            BoxButtonListener.GetInstance().RemoveButton(this.button);
        }
        
        if (!sprites[0].enabled) 
        {
			this.spritesAlpha = 0.0f;
		}
		this.spritesTargetAlpha = 0.0f;
		
        badge.SetValue(0);
		
		DockSprites();
		
		if(buttonHand)
			buttonHand.StopHand();
    }

    /// <summary>
    /// Without animation, coin is an absolute value and both coins and coinsTo jump to it. With
    /// animation, coin is a delta added to coinsTo by AnimateTo, so coinsTo 50 with SetCoin(20,
    /// true) counts up to 70.
    /// </summary>
    public void SetCoin(int coin, bool animate = false, bool sheepControl = false, float delay = DELAY)
    {
        currentDelay = delay;
        
        if (!animate)
        {            
            ChangeSprite(coin);
            koef = 1.0f;
            coins = coinsTo = coin;
        }
        else
        {   
            AnimateTo(coin, sheepControl);
        }
    }

	private MeshFilter archMF;
	/// <summary>
	/// These four properties look up the MeshFilter once and return the mesh-space bounds of its
	/// shared mesh, which the docking math uses as sprite extents.
	/// </summary>
	private Bounds ArchBounds
	{
		get
		{
			if (this.archMF == null) this.archMF = this.arch.GetComponent<MeshFilter>();
			return this.archMF.sharedMesh.bounds;
		}
	}
	private MeshFilter stickMF;
	private Bounds StickBounds
	{
		get
		{
			if (this.stickMF == null) this.stickMF = this.stick.GetComponent<MeshFilter>();
			return this.stickMF.sharedMesh.bounds;
		}
	}
	private MeshFilter upMF;
	private Bounds UpBounds
	{
		get
		{
			if (this.upMF == null) this.upMF = this.up.GetComponent<MeshFilter>();
			return this.upMF.sharedMesh.bounds;
		}
	}
	private MeshFilter downMF;
	private Bounds DownBounds
	{
		get
		{
			if (this.downMF == null) this.downMF = this.downSprite.GetComponent<MeshFilter>();
			return this.downMF.sharedMesh.bounds;
		}
	}
	
	/// <summary>
	/// The transform properties cache each transform on first use.
	/// </summary>
	private Transform _archTransform;
	private Transform ArchTransform
	{
		get { return this._archTransform == null ? (this._archTransform = this.arch.transform) : this._archTransform; }
	}
	private Transform _stickTransform;
	private Transform StickTransform
	{
		get { return this._stickTransform == null ? (this._stickTransform = this.stick.transform) : this._stickTransform; }
	}
	private Transform _upTransform;
	private Transform UpTransform
	{
		get { return this._upTransform == null ? (this._upTransform = this.up.transform) : this._upTransform; }
	}
	private Transform _downTransform;
	private Transform DownTransform
	{
		get { return this._downTransform == null ? (this._downTransform = this.downSprite.transform) : this._downTransform; }
	}
	
	private Transform _selfTransform;
	private Transform SelfTransform
	{
		get { return this._selfTransform == null ? (this._selfTransform = this.transform) : this._selfTransform; }
	}

	/// <summary>
	/// Set once DockSprites has passed its scale check; ChangeSprite uses it to choose between a
	/// full dock and an arch-only dock.
	/// </summary>
	private bool DockSpritesDone;
	/// <summary>
	/// Does nothing unless this object's local scale is exactly one, since the offsets below add
	/// mesh-space bounds sizes straight to world positions.
	/// </summary>
	private void DockSprites()
	{
		if(this.SelfTransform.localScale != Vector3.one) return;
		
		DockSpritesDone = true;

		Bounds archBounds = this.ArchBounds;
		Bounds stickBounds = this.StickBounds;
		Bounds upBounds = this.UpBounds;
		Bounds downBounds = this.DownBounds;
		
		Vector3 stickTransformPosition = this.StickTransform.position;
		Vector3 upTransformPosition = this.UpTransform.position;
		Vector3 downTransformPosition = this.DownTransform.position;
		Vector3 archTransformPosition = this.ArchTransform.position;
		
		// Places up so that its right edge touches the stick's left edge and their top edges line
		// up, keeping up's own z. For a stick at x 0 with width 1 and an up of width 2, both
		// centered, up ends at x -1.5, spanning -2.5 to -0.5.
		upTransformPosition = stickTransformPosition + new Vector3
			(
				stickBounds.center.x - stickBounds.size.x * 0.5f - upBounds.size.x * 0.5f - upBounds.center.x, 
				stickBounds.center.y + stickBounds.size.y * 0.5f - upBounds.size.y * 0.5f - upBounds.center.y,
				upTransformPosition.z - stickTransformPosition.z
			);
		this.UpTransform.position = upTransformPosition;
		
		// Down gets the same horizontal placement as up, but with its bottom edge aligned to the
		// stick's bottom.
		downTransformPosition = stickTransformPosition + new Vector3
		(
			stickBounds.center.x - stickBounds.size.x * 0.5f - downBounds.size.x * 0.5f - downBounds.center.x, 
			stickBounds.center.y - stickBounds.size.y * 0.5f + downBounds.size.y * 0.5f - downBounds.center.y,
			downTransformPosition.z - stickTransformPosition.z
			);
		this.DownTransform.position = downTransformPosition;
		
		// The arch is then hung to the left of up, with its right edge on up's left edge and their
		// tops aligned.
		archTransformPosition = upTransformPosition + new Vector3
		(
			upBounds.center.x - upBounds.size.x * 0.5f - archBounds.size.x * 0.5f - archBounds.center.x, 
			upBounds.center.y + upBounds.size.y * 0.5f - archBounds.size.y * 0.5f - archBounds.center.y,
			archTransformPosition.z - upTransformPosition.z
			);
		this.ArchTransform.position = archTransformPosition;
	}

	/// <summary>
	/// Repeats only the arch step of DockSprites; it is called after up has been resized and each
	/// frame, and it has the same unit-scale guard.
	/// </summary>
	private void DockArch()
	{
		if(this.SelfTransform.localScale != Vector3.one) return;

		Bounds archBounds = this.ArchBounds;
		Bounds upBounds = this.UpBounds;
		
		Vector3 upTransformPosition = this.UpTransform.position;
		Vector3 archTransformPosition = this.ArchTransform.position;
		
		archTransformPosition = upTransformPosition + new Vector3
		(
		 	upBounds.center.x - upBounds.size.x * 0.5f - archBounds.size.x * 0.5f - archBounds.center.x, 
			upBounds.center.y + upBounds.size.y * 0.5f - archBounds.size.y * 0.5f - archBounds.center.y,
			archTransformPosition.z - upTransformPosition.z
		);
		this.ArchTransform.position = archTransformPosition;
	}
    
    /// <summary>
    /// When the text already shows this number, only re-docking is needed, so the mesh is not
    /// rebuilt and no sound plays.
    /// </summary>
    private void ChangeSprite(int coin)
    {
        if (this.textCoin.text == coin.ToString())
        {
			if(DockSpritesDone) DockArch();
			else DockSprites();
			return;
		}
        
        this.textCoin.text = coin.ToString();
        this.textCoin.ForceUpdateMesh(this.textMesh);            
        
		// The arch moves left of the text's local x by the width of the freshly built text mesh,
		// so wider numbers push the arch further out.
		var archTransformLocalPosition = this.ArchTransform.localPosition;
		
		var textCoinTransformLocalPosition = this.textCoin.transform.localPosition;
        var bounds = this.textMesh.bounds;
		archTransformLocalPosition.x = textCoinTransformLocalPosition.x - bounds.size.x;
		this.ArchTransform.localPosition = archTransformLocalPosition;
		
        var scale = up.scale;
        var upTransformLocalPosition = this.UpTransform.localPosition;
        // Up and down are stretched to fill the gap between up's position and the arch's half
        // width. With up at x 0, arch at -2, arch scale 1, arch width 1 and up width 1.5, scale.x
        // becomes (0 + 2 - 0.5) / 1.5 = 1.
        scale.x = (upTransformLocalPosition.x - archTransformLocalPosition.x - arch.scale.x * arch.width * 0.5f) / up.width;
        this.downSprite.scale = this.up.scale = scale;        
        this.up.ForceUpdateMesh(this.up.GetComponent<MeshFilter>().sharedMesh);
		this.downSprite.ForceUpdateMesh(this.downSprite.GetComponent<MeshFilter>().sharedMesh);

        // A coin sound plays on each nonzero multiple of ten, so a count animation ticks audibly
        // as it passes 10, 20 and so on.
        if (coin != 0 && coin % 10 == 0)
        {
			// DefaultScene uses the shared UI click source; other scenes use this object's own
			// source.
			SoundsPlayer.Instance.PlayClip(UnityEngine.Application.loadedLevelName == "DefaultScene" ? UISourcesStorage.Instance.AudioSourceClick : source, SoundsManager.Instance.GetRandomClipFromFolder("Objects/Coin/Take"), QueueType.NotEnqueueForce);
            source.volume = 1.0f;
        }
        
		DockArch();
    }

    /// <summary>
    /// Adds the delta to the running target and clamps it at zero, then resets delay so Update
    /// waits currentDelay before counting. Outside scene index 0 the box button listener stays
    /// disabled until the count finishes.
    /// </summary>
    private void AnimateTo(int coin, bool sheepControl)
    {               
        sheepControlUpdate = sheepControl;
        stars = 0;
        needAnimate = true;      
        coinsTo = Mathf.Max(0, coinsTo + coin);
        delay = animateTime = 0.0f;
        startDelta = coinsTo - coins;
        startCoins = coins;
        if (sheepControl)
        {
            levelCoinsCount = LevelController.Instance.MissionGenerator.CoinsCount;
            starsShowed = new bool[3];
        }
        if (Application.loadedLevel != 0)
		{
            BoxButtonListener.GetInstance().enabled = false;
		}
    }

    /// <summary>
    /// Marks the star as shown, counts it when happy, and for happy stars emits five particles at
    /// the game-over coins. The good-end theme plays when the first star index is shown.
    /// </summary>
    private void ShowStar(int index, bool happy)
    {
        starsShowed[index] = true;

        if (happy) stars++;
        
        if (happy)
        {
            ParticleEffectManager.EmitParticle(particlePrefab, 5, gameOverCoins.transform.position);
        }
        GameOverStars.Instance.ShowOneStar(index, happy);
        if (index == 0)
        {
            SoundsPlayer.Instance.PlayClip(PlayerSourcesStorage.Instance.AudioSourceSay, "Music/theme_level_good_end", QueueType.NotEnqueueForce);
        }
        if (index == 2)
        {
            int winSound = 0;
            switch (stars)
            {
                case 0:
                case 1:
                    break;
                case 2:
                    break;
                default:
                    winSound = MarketPlace.soundThreeStars;
                    break;
            }        
        }
    }

	/// <summary>
	/// In the level select scene the widget fades in without Show being called.
	/// </summary>
	private void Start()
	{
		if (Application.loadedLevelName == "LevelSelectScene")
		{
			this.spritesTargetAlpha = 1.0f;
		}
	}

    /// <summary>
    /// Each frame runs, in order: target-alpha control, auto-show, the pulse cycle, the fade, the
    /// pause-button cross-fade, tap-to-skip, the start delay and one count step. The early returns
    /// skip the count step for that frame.
    /// </summary>
    private void Update()
    {
        // During play, a SolrizoStart player that cannot open the market gets a half-transparent
        // target unless the widget is hiding. Otherwise the current alpha is re-read from the
        // first sprite's color.
        if (Application.loadedLevel != 0 && Application.loadedLevelName != "LevelSelectScene")
        {
            var player = GameInfo.GetInstance().Player;
            if (player is SolrizoStart && !(player as SolrizoStart).CanOpenMarket && this.spritesTargetAlpha != 0.0f)
            {
                this.spritesTargetAlpha = 0.5f;
            }
            else
            {
                this.spritesAlpha = this.sprites[0].color.a;
            }
        }
        
        // The widget shows itself whenever the model is showing but the pulse state says hidden.
        if(MarketVisualModel.Instance.Showed && pulseState == PulseState.HIDE)
		{
			this.Show();
		}
		
        if(pulseState != PulseState.HIDE)
        {
			// The badge is active only when the model is not showing and the badge has content.
			badge.ActiveBadge = !MarketVisualModel.Instance.Showed && !badge.Empty;
			
			if(pulseState == PulseState.PULSE)
			{
				// The plate center is scaled by the pulse curve at normalized time 0 to 1 over
				// pulseLength.
				this.plateCenter.localScale = Vector3.one * pulseCurve.Evaluate(pulseTime / pulseLength);
			}
			
        	pulseTime += Time.deltaTime;
			
			switch (pulseState)
			{
				case PulseState.PULSE:
					// At the end of a pulse, the plate center goes back to the resting depth and
					// unit scale.
					if (pulseTime >= pulseLength) 
					{
						pulseTime = 0.0f;
						pulseState = PulseState.PAUSE;
						
						Vector3 _pos = this.plateCenter.localPosition;
						_pos.z = plateCenterZ;
						this.plateCenter.localPosition = _pos;
						
						this.plateCenter.localScale = Vector3.one;
					}
					break;

				case PulseState.PAUSE:
                    if (pulseTime >= pulsePause)
                    {
                        pulseTime = 0.0f;
                        pulseState = PulseState.PULSE;

                        Vector3 pos = this.plateCenter.localPosition;
                        pos.z = -plateCenterZ;
                        this.plateCenter.localPosition = pos;

                        // The post-increment makes this true for counter values 0, 1 and 2. If the
                        // hand is allowed but PlayActiveHand returns false, the counter jumps to
                        // the limit so no further attempts happen until the next Show.
                        bool handIsVisible = this.marketHandVisibleCountCurrent++ < marketHandVisibleCountTotal;
                        if (marketHandCanVisible &&
                            RSMain.Active &&
                            handIsVisible &&
                            !MarketHandButton.PlayActiveHand(handIsVisible, 4))
                        {
                            this.marketHandVisibleCountCurrent = marketHandVisibleCountTotal;
                        }
                    }
					break;
			}
		}
        
        if(spritesTargetAlpha != spritesAlpha)
		{
			// The fade steps five alpha units per second. When a step would overshoot, the alpha
			// snaps to the target: at 60 fps a step is about 0.083, so 0.98 heading to 1 snaps to
			// 1.
			float delta = Time.smoothDeltaTime * 5f * (spritesTargetAlpha > spritesAlpha ? 1f : -1f);
			if(Mathf.Abs(delta) <= Mathf.Abs(spritesTargetAlpha - spritesAlpha))
			{
            	this.spritesAlpha = Mathf.Min(1.0f, Mathf.Max(0.0f, spritesAlpha + delta));
			}
			else
			{
				this.spritesAlpha = spritesTargetAlpha;
			}
			
			Color color = new Color(1,1,1, this.spritesAlpha);
			foreach(exSprite sprite in sprites)
			{
				if(sprite != null)
				{
					sprite.color = color;
				}
			}
			this.textCoin.topColor = this.textCoin.botColor = color;
			
			// Sprites and text are switched only when visibility differs from the first sprite's
			// state. Alpha reaching zero with a zero target disables them, and any rise from zero
			// enables them.
			if(spritesAlpha > 0.0f != sprites[0].enabled)
			{
				bool enabled = spritesTargetAlpha > 0.0f;
				foreach(exSprite sprite in sprites) 
				{
					if(sprite != null)
					{
						sprite.enabled = enabled;
					}
				}
				this.textCoin.enabled = enabled;
			}
			
			// The badges refresh only on frames where a fade is still in progress, which includes
			// the frame the alpha reaches full opacity.
			if(spritesTargetAlpha == 1.0f && spritesAlpha == 1.0f)
			{
				MarketVisualModel.Instance.UpdateBadges();
			}
		}
        
        // Pause button sprites get the inverse alpha, so they fade out as this widget fades in.
        if(pauseButtonSprites != null && pauseButtonSprites.Length > 0)
        foreach(exSprite sprite in pauseButtonSprites) 
        {
            if(sprite != null)
            {
                Color color = sprite.color;
                color.a = 1f - spritesAlpha;
                sprite.color = color;
            }
        }

        // A tap skips the count animation and shows GameInfo.TotalCoin at once, but only with a
        // revival timer present, no resurrection running and the result screen not on the
        // leaderboard.
        if (InputSwitcher.GetPointerDown(0))
        {
            if (RevivalTimer321.Instance != null && !RevivalTimer321.Instance.IsResurrect() && RSManager.curState != ResultScreenState.ShowLeaderBoard)
            {
                this.coinsTo = GameInfo.TotalCoin;
                this.coins = this.coinsTo;
                this.ChangeSprite(this.coins);
				
				DockArch();
                
                return;
            }
        }
        
        // The delay is advanced by the fixed timestep once per rendered frame, not by the frame's
        // real duration.
        if (delay < currentDelay)
        {
            delay += Time.fixedDeltaTime;            
            
			DockArch();
            
            return;
        }
        
        // When the count is finished, any stars not yet shown are shown as not happy. The listener
        // is re-enabled only if the market is not showing and may change its showed state.
        if (coins == coinsTo)
        {
            if (this.sheepControlUpdate)
            {  
                for (int i = 0; i < starsShowed.Length; ++i)
                {
                    if (!starsShowed[i])
                    {
                        ShowStar(i, false);
                    }
                }
            }
            needAnimate = false;
            this.sheepControlUpdate = false;
            
            if(!MarketVisualModel.Instance.Showed && MarketVisualModel.Instance.CanChangeShowed)
            {
                BoxButtonListener.GetInstance().enabled = true;
            }
        }
        else
        {
            // Each step moves 10% of the remaining distance, at least 1, truncated toward zero.
            // From 0 to 100 the values run 10, 19, 27 and so on, ending in steps of 1.
            this.coins += (int)(Mathf.Max(1, Mathf.Abs(coinsTo - coins) * 0.1f) * Mathf.Sign(coinsTo - coins));
            
            // During a resurrection the shown count is capped at the total minus the objective
            // coins; otherwise it is capped at GameInfo.TotalCoin.
            if(RevivalTimer321.Instance != null && RevivalTimer321.Instance.IsResurrect())
            {
                if (coins > GameInfo.GetTotalCoin() - GameInfo.GetInstance().GetTotalCoinObjectives())
                {
                    coins = GameInfo.GetTotalCoin() - GameInfo.GetInstance().GetTotalCoinObjectives();
                }
            }
            else if (coins > GameInfo.TotalCoin)
            {
                coins = GameInfo.TotalCoin;
            }
            
			this.ChangeSprite(this.coins);
			DockArch();
        }
		
		DockArch();
    }
    
    /// <summary>
    /// Applies the layer to the root and, recursively, to every descendant.
    /// </summary>
    private void SetLayerToBadge(Transform root, int layer)
    {
        root.gameObject.layer =  layer;
        
        foreach(Transform child in root)
        {
            SetLayerToBadge(child, layer);
        }
    }
    
    /// <summary>
    /// HIDE turns off the pulse and badge logic in Update, while PULSE and PAUSE alternate by
    /// pulseLength and pulsePause.
    /// </summary>
    enum PulseState
    {
        PULSE,
        PAUSE,
        HIDE
    }
    
    /// <summary>
    /// textCoin and textMesh must be found before SetCoin, because ChangeSprite rebuilds that mesh.
    /// Direct children named Plate and Icon are needed for the reparenting below.
    /// </summary>
    private void Awake()
    {
        Instance = this;
		this.sprites = base.GetComponentsInChildren<exSprite>();
		
        this.source = GetComponent<AudioSource>();
        
        if(this.source == null)
        {
            this.source = gameObject.AddComponent<AudioSource>();
        }
        
        this.isSurvivalMode = LevelController.IsSurvival;
        this.textCoin = GetComponentInChildren<exSpriteFont>();

        this.textMesh = textCoin.GetComponent<MeshFilter>().sharedMesh;
        
        try
        {
            // Exceptions are swallowed and leave the -2 sentinel, so a later Awake tries the
            // lookup again.
            if (soundThreeStars == -2)
            {
                soundThreeStars = SoundsPlayer.Instance.GetFoldexIndex(THREE_STARS_SOUND);	
            }
        }
        catch (System.Exception)
        {
        }
        
        coins = GameInfo.GetTotalCoin();
        SetCoin(coins);
		
		this.spritesAlpha = 0.0001f;	// to hide sprites in first update
		
        foreach(Transform childTransform in transform)
		{
			if(childTransform.name == "Plate")
			{
				this.plateTransform = childTransform;
			}
			else if(childTransform.name == "Icon")
			{
				this.iconTransform = childTransform;
			}
			else if(this.plateTransform != null && this.iconTransform != null)
			{
				break;
			}
		}
		
		// The plate, icon, badge and hand all hang under this transform, so the pulse scale and
		// depth changes move them together.
		this.plateCenter = new GameObject("plate center").transform;
		this.plateCenter.parent = this.transform;
		this.plateCenter.localPosition = new Vector3(plateCenterX, plateCenterY, 3.5f);
		this.plateTransform.parent = plateCenter;
		this.iconTransform.parent = plateCenter;
		
		badge = MarketGUI_Badge.CreateBadge(MarketVisualModel.Instance.BadgeModel, MarketVisualModel.Instance.CategoryTextFont, MarketVisualModel.Instance.CategoryTextMaterial, this.plateCenter, new Vector3(0.359598636627197265625f, 0.3825893402099609375f, -2.02160096168518066406250f));
		badge.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
		SetLayerToBadge(badge.transform, LayerMask.NameToLayer("UI_Components"));
		
        // Registering lets MarketVisualModel call NeedUpdate and UpdateBadge on this widget.
        MarketVisualModel.Instance.AddMarketPlace(this); 
        
        // Pulse shape and timing come from the shared model, so every instance pulses alike.
        pulseCurve = MarketVisualModel.Instance.MarketPlacePulseCurve;    
        pulseLength = MarketVisualModel.Instance.MarketPlacePulseLength;
        pulsePause = MarketVisualModel.Instance.MarketPlacePulsePause;
        pulseTime = 0;
        
        if(MarketVisualModel.Instance)
        {
			// The hand is instantiated from the model and parented to the plate center, so it
			// pulses with the plate.
			var model = (ModelSheme)Object.Instantiate(MarketVisualModel.Instance.ButtonHand);
			this.buttonHand = model.GetComponent<MarketHandButton>();
			this.buttonHand.Initialize();
			this.buttonHand.transform.parent = this.plateCenter;
			this.buttonHand.transform.localPosition = new Vector3(-0.05f, 0f, -2.5f);
		}
		
		// The pause button is found by object name; if it is missing, the cross-fade in Update is
		// skipped.
		GameObject pauseButton = GameObject.Find("PauseButton");
        if (pauseButton != null)
        {
            this.pauseButtonSprites = pauseButton.GetComponentsInChildren<exSprite>();
        }
        
		// The widget starts hidden, and Show or the model's showed flag brings it up.
		this.Hide();

    }
}
