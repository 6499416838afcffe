/*
 * Runs a flying character as a state machine and moves it through the level. SetState does the
 * setup for each state, which can switch to another state on the way, then sets up the coin
 * emitter and broadcasts the final state through SendEvent to a static listener list. Update moves
 * the root transform each frame: away states drift off to the right, while TeaseIn and CatchFly
 * pace the player. CheckEvent is polled from outside and brings the character back once the run
 * passes currentShowUpDistance. State and TeaserCounter are static, so every instance shares them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Compponet for managing germes behaviour
/// </summary>
public class Cmp_GermesControl : ComponentBase
{
    #region inner types

    /// <summary>
    /// Implemented by objects added through AddEventsListener; CheckEvent calls OnCheckEvent on
    /// each of them before it runs its own show-up check.
    /// </summary>
    public interface IEvents
    {
        void OnCheckEvent();
    }
    #endregion

    private const string LAYERTAG = "_other/Germes";
    private const string DEFAULTTAG = "Default";
    #region components

    /// <summary>
    /// Hides the inherited collider member and is filled from playObject in Initialize. It stays
    /// disabled except while ColliderOn has it on during TeaseIn or CatchFly.
    /// </summary>
    new Collider collider;
    private Cmp_GermesVisual m_germes_visual;
    private Cmp_CoinEmitter coinEmitter;
    #endregion

    /// <summary>
    /// While false, CheckEvent returns at once, so the character never reappears; ForceEnable and
    /// ForceDisable set it.
    /// </summary>
    [SerializeField]
    private bool isEnable;
    /// <summary>
    /// Records whether MakeEasier has halved the parameters, so the restoring call doubles them
    /// back only once.
    /// </summary>
    private bool isEasy;

    #region state

    /// <summary>
    /// The value -1 means not yet captured. The first Initialize copies the serialized
    /// startDistance here, and Restart copies it back, because the first TeaseIn zeroes
    /// startDistance.
    /// </summary>
    private int startDistanceInit = -1;
    Germes m_germes;
    Transform rootTransform;
    Transform mainCameraTransform;
    Camera mainCamera;
    float elapsedTime;
    float flySpeed;
    Vector3 dir;
    #endregion

    /// <summary>
    /// Height above ground for TeaseIn placement; in the away states initPos.y eases toward this
    /// value.
    /// </summary>
    [SerializeField]
    float flyHeight;

    Vector3 initPos;
    /// <summary>
    /// The x part grows by 1 for each sheep hit and pushes the character back during TeaseIn and
    /// CatchFly, decaying each frame. The y part seeds sheepHitRotateImpulse.
    /// </summary>
    Vector3 sheepHitImpulse = Vector3.zero;
    /// <summary>
    /// Multiplies the wobble angle after a sheep hit; ColliderOff resets it to 1.
    /// </summary>
    float sheepHitDir = 1;
    float flyAwayAngle = 1;
    float flyAwayInitSpeed = 10;

    #region params

    //stadion germes params
    [SerializeField]
    int startDistance;
    [SerializeField]
    float showUpIntervalMin;
    [SerializeField]
    float showUpIntervalMax;
    [SerializeField]
    float showUpAfterBattleMin;
    [SerializeField]
    float showUpAfterBattleMax;
    [SerializeField]
    float speedCoefTeaser;
    [SerializeField]
    float speedCoefCatch;

    /// <summary>
    /// Run distance at which CheckEvent starts TeaseIn while Hidden; float.MaxValue blocks
    /// reappearing until Hidden recomputes it.
    /// </summary>
    float currentShowUpDistance;

    /// <summary>
    /// Number of tease passes: once TeaserCounter reaches it, TeaseIn turns into CatchFly.
    /// </summary>
    [SerializeField]
    int teaserNumber;

    /// <summary>
    /// Divided by TeaserCounter, so later teases let the player come closer: with 30, the first
    /// tease flies away at 30 units ahead of the player and the second at 15.
    /// </summary>
    [SerializeField]
    float teaserFlyAwayMaxDistance;
    [SerializeField]
    float sheepFactor;
    [SerializeField]
    float bullFactor;
    [SerializeField]
    float sheppHitFactor;
    
    [SerializeField]
    float coinStartDistance;
    [SerializeField]
    float speedFlyAway;
    [SerializeField]
    float speedAway;
    #endregion
    /// <summary>
    /// Equals 12 times the camera half-width. A character in TeaseIn or CatchFly that gets this far
    /// ahead of the player is hidden.
    /// </summary>
    float cameraBorderDistance;
    /// <summary>
    /// Smallest whole-unit gap to the player seen during CatchFly; a Distance event is sent only
    /// when the gap shrinks. Hiding and Restart reset it to float.MaxValue.
    /// </summary>
    float prevDistanceToPlayer;
    private List<IEvents> onEventsListeners = new List<IEvents>();
    float sheepHitRotateImpulse;
    /// <summary>
    /// Start point of FlyAway, which SetFlyoutPosition must set before SetState(FlyAway).
    /// </summary>
    Vector3 flyoutStartPosition;

    /// <summary>
    /// Cmp_GermesControlSet assigns these. Entering Hidden puts newTexture on the material and
    /// Restart puts originalTexture back.
    /// </summary>
    public Material changedMaterial;

    public Texture2D originalTexture;
    public Texture2D newTexture;

    /// <summary>
    /// Static, so it persists when Cmp_GermesControlSet replaces the control instance; first
    /// initialization sets it to NONE.
    /// </summary>
    public static GermesState State { get; private set; }

    public float CurrentShowUpDistance
    {
        get { return currentShowUpDistance; }
    }
    #region Properties

    /// <summary>
    /// Static count of tease passes, starting at 1. Each tease-away adds one, hiding for being too
    /// far ahead resets it to 1, and StartBattle sets it to teaserNumber.
    /// </summary>
    public static int TeaserCounter { get; private set; }

    #endregion

    #region methods

    /// <summary>
    /// First init caches components and camera data, then calls Restart. Every call turns the
    /// collider off and zeroes elapsedTime, so the collider must already be cached when a later
    /// call has firstInit false.
    /// </summary>
    public override void Initialize(bool firstInit)
    {
        if (firstInit)
        {
            m_germes_visual = playObject.GetComponentsInChildren<Cmp_GermesVisual>(true)[0];
            State = GermesState.NONE;

            rootTransform = playObject.transform;
            m_germes = rootTransform.GetComponent<Germes>();

            currentShowUpDistance = float.MaxValue;
            Camera main_camera = Camera.mainCamera;
            // orthographicSize times aspect is the half-width of the view; with size 5 and aspect
            // 1.6 this gives 5 * 1.6 * 12 = 96 units.
            cameraBorderDistance = main_camera.orthographicSize * main_camera.aspect * 12;
            collider = playObject.GetComponent<Collider>();
            collider.enabled = false;

            coinEmitter = GetComponent<Cmp_CoinEmitter>();
            coinEmitter.SetEmitPoint(m_germes_visual.GetCoinEmmiterPoint());

            mainCamera = Camera.mainCamera;
            mainCameraTransform = mainCamera.transform;

            // Captures the start distance only once, so re-initializing never stores a
            // startDistance that TeaseIn has already zeroed.
            if (startDistanceInit < 0)
                startDistanceInit = startDistance;

            Restart();
        }
        ColliderOff();
        elapsedTime = 0;
    }

    /// <summary>
    /// Resets the tease counter, the first-appearance distance and the distance tracking for a new
    /// run. MakeEasier(false) does nothing unless easy mode is on, in which case it restores the
    /// parameters and recomputes the show-up distance.
    /// </summary>
    public void Restart()
    {
        TeaserCounter = 1;
        startDistance = startDistanceInit;
        prevDistanceToPlayer = float.MaxValue;

        MakeEasier(false);

        if (changedMaterial != null)
        {
            changedMaterial.mainTexture = originalTexture;
        }
    }

    /// <summary>
    /// Sets flySpeed to 0 on every transition. The first switch can change the state: FlyAway with
    /// startDistance above 0 calls itself for TeaseIn and returns, so the outer call sends no
    /// FlyAway event. TeaseIn becomes CatchFly once the tease count is used up. The coin-emitter
    /// switch and SendEvent then act on the resulting State.
    /// </summary>
    public void SetState(GermesState germesState)
    {
        GermesState prev_state = State;
        State = germesState;

        flySpeed = 0;
        switch (State)
        {
            case GermesState.FlyAway:
                initPos = flyoutStartPosition;
                PlayObjectStorage.GetInstance().CreatePlayObjectByName("_minigame/Germes", initPos, Quaternion.identity, null, false);
                m_germes_visual.transform.localScale = new Vector3(1, 1, 1);
                m_germes_visual.transform.localRotation = Quaternion.AngleAxis(flyAwayAngle, Vector3.forward);
                m_germes_visual.FlyAway(true);
                if (startDistance > 0)
                {
                    SetState(GermesState.TeaseIn);
                    return;
                }
                flySpeed = flyAwayInitSpeed;
                break;
            case GermesState.RunAway:
                m_germes_visual.FlyAway();
                break;
            case GermesState.TeaseAway:
                initPos = rootTransform.position;
                m_germes_visual.FlyAway();
                break;
            case GermesState.Beaten:
                initPos = rootTransform.position;
                m_germes_visual.Beaten();
                break;
            case GermesState.TeaseIn:
                // Coming from a visible state, HideGermes runs a nested Hidden transition, which
                // sends a Hidden event and recomputes the show-up distance. State is then written
                // back to TeaseIn.
                if (prev_state != GermesState.Hidden)
                {
                    HideGermes();
                    State = germesState;
                }

                ColliderOn();
                elapsedTime = 0;

                float germesOrientation = 1;
                // During tease passes a coin flip picks the animation; on the runAway branch the y
                // scale becomes -1, mirroring the visual.
                if (TeaserCounter < teaserNumber)
                {
                    if (UnityEngine.Random.value > 0.5f)
                    {
                        germesOrientation = -1;
                        m_germes_visual.FlyAway();
                    }
                    else
                        m_germes_visual.Fly();
                }
                else
                {
                    // Final pass becomes CatchFly and locks the player's ANGRY emotion until the
                    // Hidden transition unlocks it.
                    State = GermesState.CatchFly;
                    m_germes_visual.Fly();
                    PlayerEmotionManager.LockEmotion(PlayerEmotions.ANGRY);
                }

                m_germes_visual.transform.localScale = new Vector3(1, germesOrientation, 1);

                PlayObjectStorage.GetInstance().CreatePlayObjectByName("_minigame/Germes", Vector3.zero, Quaternion.identity, null, false);
                float x = GetCameraBorderWorldCoord().x;

                // Spawns just past the right camera edge at flyHeight above ground. On the first
                // appearance after Restart with startDistance above 0, it is placed that far ahead
                // of the player spawner instead, and startDistance is zeroed so this happens once.
                initPos = new Vector3(x, Ground.GetInstance().GetHeighGround() + flyHeight);
                if (startDistance > 0)
                {
                    initPos.x = PlayerSpawner.Instance.transform.position.x + startDistance;
                    startDistance = 0;
                }
                rootTransform.position = initPos;
                // Starts at the player's current speed; Update then recomputes it every frame from
                // the player.
                flySpeed = PlayerVelocityInfo.Instance.GetVelocity();
                break;
            case GermesState.Hidden:
                // Swaps the texture, unlocks emotions, disables the collider and clears the
                // sheep-hit state, then schedules the next appearance.
                if (changedMaterial != null)
                {
                    changedMaterial.mainTexture = newTexture;
                }
                PlayerEmotionManager.UnLockEmotion();
                ColliderOff();
                CalculateShowUpDistance();
                break;
        }

        // Coin setup for the resulting state: Hidden stops emitting and reverts the emit distance,
        // FlyAway uses coinStartDistance for now, and Beaten uses a multiplier of 0.125 where the
        // other emitting states use 1. TeaseIn has no case, so the emitter keeps its previous
        // settings.
        switch (State)
        {
            case GermesState.Hidden:
                coinEmitter.EmitStop();
                coinEmitter.EmitDistanceMultiplyer(1);
                coinEmitter.RevertEmitDistance();
                break;
            case GermesState.FlyAway:
                coinEmitter.SetEmitDistanceTemporary(coinStartDistance);
                coinEmitter.EmitDistanceMultiplyer(1);
                coinEmitter.EmitStart();
                break;
            case GermesState.Beaten:
                coinEmitter.EmitDistanceMultiplyer(.125f);
                coinEmitter.EmitStart();
                break;
            case GermesState.CatchFly:
            case GermesState.RunAway:
            case GermesState.TeaseAway:
                coinEmitter.EmitDistanceMultiplyer(1);
                coinEmitter.EmitStart();
                break;
        }
        SendEvent(State);
    }

    /// <summary>
    /// Applies highscore pause side effects, then calls GermesEvent on every static listener with
    /// the same data. CatchFly pauses the score and Beaten resumes it. Distance resumes it once the
    /// gap is within one camera half-width, so Distance callers must pass a boxed float.
    /// </summary>
    void SendEvent(GermesState germesEvent, object data = null)
    {
        switch (germesEvent)
        {
            case GermesState.CatchFly:
                HighscoreManager.Instance.Pause = true;
                Avatar.Instance.AnimateHide();
                break;
            case GermesState.Distance:
                if ((float)data <= Camera.mainCamera.orthographicSize * Camera.mainCamera.aspect) HighscoreManager.Instance.Pause = false;
                break;
            case GermesState.Beaten:
                HighscoreManager.Instance.Pause = false;
                break;
        }
        for (int i = 0; i < listenerList.Count; i++)
        {
            listenerList[i].GermesEvent(germesEvent, data);
        }
    }

    /// <summary>
    /// Static and shared by every instance; AddListener skips duplicates, and
    /// Cmp_GermesControlSet.Awake clears it.
    /// </summary>
    private static List<IGermesListener> listenerList = new List<IGermesListener>();
	/// <summary>
	/// Reads the world position, computes a new position and rotation for the current State, and
	/// writes them back. Paths that hide the character or find no player return before writing.
	/// </summary>
	public void Update() {
		Vector3 new_position = rootTransform.position;

		// On levels 2 and 3 during battle count 1, x shifts left by 0.1 every frame, not scaled by
		// deltaTime.
		if(LevelControl.Instance.currentLevel == 2 || LevelControl.Instance.currentLevel == 3){
			
			if(Cmp_BattleGermesGame.Instance.battleCount == 1){
				new_position.x -=0.1f;
			}
			
		}

		float dt = Time.deltaTime;
		// The phase advances 3.5 per second and drives both the sine bob of amplitude 1 and the
		// Beaten spin.
		elapsedTime += dt * 3.5f;
		
		float y = 0;
		switch(State)
		{
		case GermesState.FlyAway:
			y = 0;
			break;
		default:
			y = Mathf.Sin(elapsedTime);
			break;
		}
		
		Vector3 position = Vector3.zero;
		PlayObject player = null;

		switch(State)
		{
		case GermesState.FlyAway:
		case GermesState.RunAway:
		case GermesState.TeaseAway:
		case GermesState.Beaten:
			
			// Eases the base height toward flyHeight by a factor of dt each frame.
			if (initPos.y != flyHeight) {
				initPos.y = Mathf.Lerp (initPos.y, flyHeight, dt);
			}
			
			float camX = GetCameraBorderWorldCoord().x;
			// Once past the right camera edge, the character is hidden and the frame's position is
			// not written.
			if (new_position.x > camX) {
				HideGermes ();
				return;
			}
			
			player = GameInfo.GetInstance().Player;
			if (player == null) {
				return;
			}
			
			// The player's displacement this frame, read per player tag; an unknown tag leaves it
			// at 0. With flySpeed 2, player speed 8 and dt 0.02, x advances 0.04 + 0.16 = 0.2, so
			// the character gains on the player by its own speed.
			float playervel = 0;
			switch (player.tag) {
			case "PlayerBullRider":
				playervel = ((PlayerBullRider)player).GetSpeed ().x * dt;
				break;
			case "PlayerFall":
				playervel = PlayerVelocityInfo.Instance.GetVelocity () * dt;
				break;
			case "PlayerSheepRider":
				playervel = ((PlayerSheepRider)player).GetVelocity ().x * dt;
				break;
			case "Player":
				playervel = ((Player)player).GetVelocityX () * dt;
				break;
			}


			position = new Vector3 (new_position.x + flySpeed * dt + playervel, y + initPos.y);

			// The character accelerates away at speedFlyAway in FlyAway and at speedAway in the
			// other away states.
			if (State == GermesState.FlyAway)
				flySpeed += dt * speedFlyAway;
			else
				flySpeed += dt * speedAway;
			
			break;
			
		case GermesState.CatchFly:
		case GermesState.TeaseIn:
			player = GameInfo.GetInstance().Player;
			if (player == null)
			{
				return;
			}

			// Speed is the player's speed times coef, scaled further for bull and sheep riders.
			// With player speed 10 and coef 0.9 it moves at 9, so the player closes the gap by 1
			// unit per second.
			float coef = speedCoefTeaser;
			if(State == GermesState.CatchFly)
				coef = speedCoefCatch;

			switch (player.tag) {
			case "PlayerBullRider":
				flySpeed = ((PlayerBullRider)player).GetSpeed().x * coef * bullFactor;
				break;
			case "PlayerSheepRider":
				flySpeed = ((PlayerSheepRider)player).GetVelocity().x * coef * sheepFactor;
				break;
			case "PlayerFall":
				flySpeed = PlayerVelocityInfo.Instance.GetVelocity() * coef;
				break;
			case "Player":
				flySpeed = ((Player)player).GetVelocityX() * coef;
				break;
			}

			Transform ptr = player.transform;
			Vector3 playerPos = ptr.position;
			position.x = new_position.x + flySpeed * dt;
			position.y = y + initPos.y;

			// Sheep hits push the character back, and the push decays by a factor of 2*dt per
			// frame.
			position.x -= sheepHitImpulse.x*sheppHitFactor*dt;
			sheepHitImpulse = Vector3.Lerp (sheepHitImpulse, Vector3.zero, dt*2);


			if (State == GermesState.CatchFly)
			{
				// The gap is truncated to an int: going 12.7, 12.3, 11.9 sends events for 12 and
				// 11 only.
				var currentDistance = position.x - playerPos.x;
				if ((int)currentDistance < prevDistanceToPlayer)
				{
					prevDistanceToPlayer = (int)currentDistance;
					SendEvent(GermesState.Distance, prevDistanceToPlayer);
				}
			}

			// When the player comes within the tease distance, the counter rises and TeaseAway
			// starts. This frame's position is still written.
			if (TeaserCounter < teaserNumber && position.x < playerPos.x + teaserFlyAwayMaxDistance/TeaserCounter)
			{
				TeaserCounter++;
				SetState(GermesState.TeaseAway);
			}
			// Clamped so the character never falls behind the player.
			if (position.x < playerPos.x) position.x = playerPos.x;

			// Pulling more than cameraBorderDistance ahead ends the sequence: the tease count
			// restarts at 1 and the character hides.
			if (position.x > playerPos.x + cameraBorderDistance)
			{
				TeaserCounter = 1;
				HideGermes();
				return;
			}
			break;
		}
		
		position.z = new_position.z;
		rootTransform.localPosition = position;
		
		// Beaten spins at -300 degrees per unit of elapsedTime, which is -1050 degrees per second.
		// FlyAway holds flyAwayAngle, and any other state has angle 0.
		float angle = 0;
		switch(State)
		{
		case GermesState.Beaten:
			angle = -elapsedTime * 300;
			break;
		case GermesState.FlyAway:
			angle = flyAwayAngle;
			break;
		case GermesState.CatchFly:
		case GermesState.TeaseIn:
			// Tilts along this frame's motion: motion purely along +x gives CalculateAngle360 =
			// 90, so the angle is 0. Scaling by the squared length, capped at 1, keeps small moves
			// from tilting fully.
			Vector3 viewDiff = (position - new_position);
			float clampLen = Mathf.Min (1.0f, viewDiff.sqrMagnitude);
			angle = -(CalculateAngle360 (viewDiff) - 90);
			angle *= clampLen;
			// Wobble after a sheep hit is impulse * sin(impulse * pi) * 5 in the direction
			// sheepHitDir, and the impulse eases toward 0.
			angle += sheepHitDir*(sheepHitRotateImpulse*Mathf.Sin (sheepHitRotateImpulse*Mathf.PI)*5);
			sheepHitRotateImpulse = Mathf.Lerp (sheepHitRotateImpulse, 0, dt);
			break;
		}

		Quaternion q = Quaternion.AngleAxis(angle, Vector3.forward);
		rootTransform.rotation = q;
	}

    /// <summary>
    /// Also clears the sheep-hit push and wobble, so a new appearance starts without leftover
    /// motion.
    /// </summary>
    void ColliderOff()
    {
        playObject.gameObject.layer = LayerMask.NameToLayer(DEFAULTTAG);
        collider.enabled = false;
        sheepHitImpulse = Vector3.zero;
        sheepHitRotateImpulse = 0f;
        sheepHitDir = 1f;
    }

    void ColliderOn()
    {
        playObject.gameObject.layer = LayerMask.NameToLayer(LAYERTAG);
        collider.enabled = true;
    }

	/// <summary>
	/// Добавляем слушателя события.
	/// </summary>
	/// <param name="listener">Listener.</param>
	public void AddEventsListener(IEvents listener)
	{
		// Skips null and duplicate listeners.
		if (listener != null && !onEventsListeners.Contains(listener))
		{
			onEventsListeners.Add(listener);
		}
	}

	/// <summary>
	/// Удаляем слушателя события.
	/// </summary>
	/// <param name="listener">Listener.</param>
	public void RemoveEventsListener(IEvents listener)
	{
		if (onEventsListeners.Contains(listener))
		{
			onEventsListeners.Remove(listener);
		}
	}

	/// <summary>
	/// Проверяем сработали ли события.
	/// </summary>
	public void CheckEvent()
	{
        // Polled from outside. It notifies its listeners first, then decides whether the character
        // should appear again.
        if (!isEnable)
            return;

		// Говорим всем слушателям проверить их условия.
		for (int i = 0; i < onEventsListeners.Count; i++)
		{
			onEventsListeners[i].OnCheckEvent();
		}

		var run = GameInfo.GetInstance().GetRun();
		// Setting the distance to MaxValue before TeaseIn stops this check from firing again until
		// Hidden computes a new distance.
		if (currentShowUpDistance < run && State == GermesState.Hidden)
		{
			currentShowUpDistance = float.MaxValue;
			SetState(GermesState.TeaseIn);
		}
        // While visible after run 500, the character restarts TeaseIn if its x is between 0 and 20
        // units ahead of the run value and the player is not ANGRY.
        if (rootTransform && State != GermesState.Hidden)
        {
            var distance = rootTransform.position.x - run;
            if (run > 500f && distance < 20f && distance > 0 && PlayerEmotionManager.GetCurrentEmotion() != PlayerEmotions.ANGRY)
            {
                currentShowUpDistance = float.MaxValue;
                SetState(GermesState.TeaseIn);
            }
        }
	}

	/// <summary>
	/// The point 1.25 units past the right edge of the orthographic view, with y equal to
	/// orthographicSize.
	/// </summary>
	Vector3 GetCameraBorderWorldCoord()
	{
		float height = mainCamera.orthographicSize;
		Vector3 v = new Vector3(mainCameraTransform.position.x + height * mainCamera.aspect, height);
		v.x += 1.25f;
		return v;
	}

	/// <summary>
	/// Resets distance tracking and deactivates the play object before the Hidden transition
	/// computes the next appearance.
	/// </summary>
	void HideGermes()
	{
		prevDistanceToPlayer = float.MaxValue;
		PlayObjectStorage.GetInstance().DeactivatePlayObject(m_germes);
		SetState(GermesState.Hidden);
	}

	/// <summary>
	/// Levels 1, 4 and 5 return a huge distance at once, before the multiplier and clamp. Levels 2
	/// and 3 get 1 when battleCount is 1, and a huge value otherwise. Other levels get 700 before
	/// the second battle, else the current run plus a random after-battle range. The result is
	/// multiplied by showUpMultiplier and raised to at least run + 1, so 700 with run 900 becomes
	/// 901.
	/// </summary>
	public void CalculateShowUpDistance()
	{

		if(LevelControl.Instance.currentLevel == 4
           || LevelControl.Instance.currentLevel == 5
            || LevelControl.Instance.currentLevel == 1)
		{
			// Не появляется
			currentShowUpDistance = 200000000000000f; //Надо быть абсолютно уверенным что этого расстояния мы никогда не достигнем .
			return;
		}
		else if(LevelControl.Instance.currentLevel == 2 || LevelControl.Instance.currentLevel == 3)
		{
			if(Cmp_BattleGermesGame.Instance.battleCount == 1)
			{
				currentShowUpDistance = 1f;

			}else
			{

				// Не появляется
				currentShowUpDistance = 200000000000000f; //Надо быть абсолютно уверенным что этого расстояния мы никогда не достигнем .
			}
			Debug.Log("Fly Distance --- " + currentShowUpDistance);
		}
		else
		{
			if (Cmp_BattleGermesGame.Instance.battleCount < 2) {
				currentShowUpDistance = 700;
			}
			else {
				currentShowUpDistance = GameInfo.GetInstance().GetRun() + UnityEngine.Random.Range(showUpAfterBattleMin, showUpAfterBattleMax);
			}
		}
		

		currentShowUpDistance *= showUpMultiplier;

		currentShowUpDistance = Mathf.Max(currentShowUpDistance, GameInfo.GetInstance().GetRun() + 1);


	}

	/// <summary>
	/// Atan2 of (x, y) measures clockwise from +y. Negative results wrap into 0-360: (1,0) gives
	/// 90, (0,-1) gives 180 and (-1,0) gives -90, which becomes 270.
	/// </summary>
	static float CalculateAngle360(Vector3 viewCoord)
	{
		float angle = Mathf.Atan2(viewCoord.x, viewCoord.y) * Mathf.Rad2Deg;
		if (angle < 0)
			angle = 360 + angle;
		return angle;
	}

    /// <summary>
    /// Touching the player during CatchFly starts the battle. A sheep hit bumps the multiplier and
    /// stores push and wobble impulses, which Update applies.
    /// </summary>
    public void OnCollisionEnter(Collision coll)
    {
        GameObject go = coll.gameObject;
        switch (go.tag)
        {
            case "PlayerSheepRider":
            case "Player":
                if (State == GermesState.CatchFly)
                {
                    SheepocabraOnHeadController.Instance.RemoveParents();
                    SheepocabraOnHeadController.Instance.AddSheepocabra(Cmp_BattleGermesGame.Instance.HeadRotator, true);
                    SheepocabraOnHeadController.Instance.KillAllSheepocabras(true);
                    StartBattle();
                }
                break;
            case "SheepFly":
            case "SheepHappy":
                MultiplierManager.HermesHit(1);

                Vector3 relativeVector = coll.relativeVelocity;

                // Each hit adds 1 to the backward push. The vertical part keeps the collision's
                // relative y velocity, clamped to the range -7.5 to 7.5.
                sheepHitImpulse.x += 1f;

                if (relativeVector.y > 0)
                {
                    sheepHitImpulse.y = Mathf.Min(relativeVector.y, 7.5f);
                }
                else
                {
                    sheepHitImpulse.y = Mathf.Max(relativeVector.y, -7.5f);
                }

                // The contact offset from the collider center sets the wobble magnitude, at least
                // 1. Traced through both branches the value ends up positive: diff.x 2 goes 2, -2,
                // 2, and diff.x -0.5 goes -1, 1.
                ContactPoint cp = coll.contacts[0];
                Vector3 diff = (cp.point - this.collider.bounds.center);

                sheepHitRotateImpulse = sheepHitImpulse.y;
                if (diff.x > 0)
                {
                    sheepHitDir = Mathf.Max(diff.x, 1);
                }
                else {
                    sheepHitDir = Mathf.Min(diff.x, -1);
                }
                sheepHitDir *= -1;
                if (diff.x > 0)
                    sheepHitDir *= -1;
                SendEvent(GermesState.SheepHit);
                break;
        }
    }

    /// <summary>
    /// Pauses the score, turns the collider off, deactivates both player and character, and spawns
    /// the battle minigame at their midpoint: x 10 and 4 give 7. Setting TeaserCounter to
    /// teaserNumber makes the next TeaseIn go straight to CatchFly.
    /// </summary>
    void StartBattle()
    {
        HighscoreManager.Instance.Pause = true;
        Avatar.Instance.AnimateHide();

        ColliderOff();
        PlayObject player = GameInfo.GetInstance().Player;
        PlayObjectStorage.GetInstance().DeactivatePlayObject(player);
        PlayObjectStorage.GetInstance().DeactivatePlayObject(m_germes);

        Vector3 germesPosition = rootTransform.position;
        Vector3 playerPosition = player.transform.position;

        Vector3 intermediatePosition = playerPosition - germesPosition;
        intermediatePosition = germesPosition + intermediatePosition * .5f;

        if (player.tag == "PlayerSheepRider")
        {
            PlayObjectStorage.GetInstance().CreatePlayObjectByName("_other/SheepBag", intermediatePosition, Quaternion.identity, null, false);
        }

        PlayObjectStorage.GetInstance().CreatePlayObjectByName("_minigame/BattleGermes", intermediatePosition, Quaternion.identity, null, false);
        TeaserCounter = teaserNumber;
    }

    public void Deactivate()
    {
        Debug.Log("Deactivate");
        // Only leaves a visible state, so Hidden is not re-broadcast and the show-up distance is
        // not recomputed twice.
        if (State != GermesState.Hidden)
        {
            SetState(GermesState.Hidden);
        }
    }

    public static void AddListener(IGermesListener listener)
    {
        if (listenerList.Contains(listener)) return;
        listenerList.Add(listener);
    }

    internal static void RemoveListener(StadionManager stadionManager)
    {
        listenerList.Remove(stadionManager);
    }

    public static void ClearListenerList()
    {
        listenerList.Clear();
    }

    /// <summary>
    /// A call with true applies 0.5 to the show-up ranges and rider factors. A call with false
    /// applies 2 only when isEasy is set, then clears it: 300 becomes 150, then 300 again. Either
    /// path recomputes the show-up distance.
    /// </summary>
    public void MakeEasier(bool val)
    {
        if (!isEasy && !val) return;

        isEasy = true;
        float mult = .5f;
        if (!val)
        {
            mult = 1f / mult;
            isEasy = false;
        }

        showUpIntervalMax *= mult;
        showUpIntervalMin *= mult;
        showUpAfterBattleMax *= mult;
        showUpAfterBattleMin *= mult;

        sheepFactor *= mult;
        bullFactor *= mult;

        CalculateShowUpDistance();
    }

    public void ForceStartBattle()
    {
        // Sets the developer-menu flag, enters TeaseIn to place the character, then starts the
        // battle at once.
        DeveloperMenu.Activated = true;
        SetState(GermesState.TeaseIn);
        StartBattle();
    }

    public void ForceDisable()
    {
        // HideGermes sends a Hidden event and computes a distance, but with isEnable false
        // CheckEvent ignores it.
        Restart();
        HideGermes();
        isEnable = false;
        
    }

    public void ForceEnable()
    {
        CalculateShowUpDistance();
        isEnable = true;
    }

    /// <summary>
    /// Sets the distance directly, without the multiplier or the run + 1 clamp that
    /// CalculateShowUpDistance applies.
    /// </summary>
    public void SetShowUpDistance(float interval)
    {
        currentShowUpDistance = interval;
    }

    /// <summary>
    /// Static factor that CalculateShowUpDistance applies to every level except 1, 4 and 5.
    /// </summary>
    static float showUpMultiplier = 1;

    public static void SetShowUpMultiplier(float multiplier)
    {
        showUpMultiplier = multiplier;
    }

    public void SetFlyoutPosition(Vector3 position)
    {
        flyoutStartPosition = position;
    }

    public bool IsEnabled()
    {
        return isEnable;
    }
    #endregion
}
