/*
 * Drives the player's fall once it starts. A Unity clip on the "boomFall" child supplies a motion
 * path, and MoveBody scales it and adds it to the player's starting position. At the same time a
 * ModelSheme plays "fallStart" and reports named events back through AnimEvent. LateUpdate runs
 * the step held in m_currentAnimState: the phase-one start, then phase one, then phase two once
 * the phase-one-end event arrives, and nothing after phase two ends. If a downward raycast finds a
 * "Hole", the clip is dropped for a hand-stepped ballistic drop, and the requested background
 * switch calls back into IBackgroundListenerEvent, which restarts the sequence from a fixed
 * height.
 */
using UnityEngine;

public class Cmp_PlayerFallAnimationPlayer : ComponentBase, IAnimEventListener, IBackgroundListener
{
    private const string ANIM_PHASE_1 = "fallStart";
    private const string ANIM_NAME = "boomFall";
    private const string ANIM_UPS = "ups";
    private const string MODEL_SHEME_NAME = "boom";
    private const string EVENT_HIT_GROUND = "hitGround";
    private const string EVENT_FALL_PHASE_ONE_END = "phaseOneEnd";
    private const string EVENT_FALL_PHASE_TWO_END = "phaseTwoEnd";

    /// <summary>
    /// Subtracted from the height under ground in Initialize to give the height that phase one's
    /// stabilization curve scales.
    /// </summary>
    private const float HALF_HEIGHT_SOLRIZO = 1.45f;

    /// <summary>
    /// Initialize interpolates between these per axis, using the scale curves sampled at the
    /// player's velocity coefficient.
    /// </summary>
    private static readonly Vector2 MIN_SCALE = new Vector2(2.1f, 1.2f);
    private static readonly Vector2 MAX_SCALE = new Vector2(3.7f, 1.7f);

	/// <summary>
	/// Hole-mode motion: after the background switch the player restarts at yPosFromHole, and
	/// LateUpdate steps yVel from startYVel and moves sideways at xVel, which checkInHole
	/// overwrites.
	/// </summary>
	private float yPosFromHole = 15f;
	private float xVel = 5f;
	private float startYVel = -10f;

    public const float DEFAULT_COEF_VELOCITY = 1.5f;

    [SerializeField]
    private AnimationCurve m_curveStabilization;
    [SerializeField]
    private AnimationCurve m_curveVelocity;
    [SerializeField]
    private AnimationCurve m_curveDrag;
    [SerializeField]
    private AnimationCurve m_curveScaleX;
    [SerializeField]
    private AnimationCurve m_curveScaleY;

    private bool m_usePlayerVelocity;
    private bool m_useDrag;
    private bool m_useStabilization;
    private bool m_useVelocity;

    private PlayerFall m_playerFall;
    private Rigidbody m_playerRigidbody;

    private Animation m_animation;
    private Transform m_animationTrans;
    private ModelSheme m_modelScheme;

    private Vector3 m_playerInitialPos;

    private Vector3 m_animationInitialPos;

    private Vector3 m_displacment;

    private delegate void AnimState();
    private AnimState m_currentAnimState;

    private float m_initialHeight;

    private Vector2 m_scale;

    /// <summary>
    /// Static, so every instance shares it; MoveBody multiplies the player velocity by it, and
    /// phase two and the drag step rewrite it as a curve value times velocityCoef.
    /// </summary>
    private static float m_coefVelocity;

    private float m_coefDrag;
    
    private float m_timePhase1;
    private float m_timePhase2;
    private float m_timeDrag;

    private bool inHole;
    private bool fromHole;

    private float yVel;

    private bool secondHit;

    private static float velocityCoef = Cmp_PlayerFallAnimationPlayer.DEFAULT_COEF_VELOCITY; 
    /// <summary>
    /// The setter writes both static fields, so setting VelocityCoef also resets the working
    /// coefficient m_coefVelocity.
    /// </summary>
    public static float VelocityCoef{ get{ return velocityCoef; } set{m_coefVelocity = velocityCoef = value;} }

    private static Cmp_PlayerFallAnimationPlayer instance = null;
    public static Cmp_PlayerFallAnimationPlayer Instance{ get{ return instance; } }

    /// <summary>
    /// Runs on spawn and again on the way out of a hole. Only the first call finds components and
    /// registers the ModelSheme events; every call resets the fall state and starts again from
    /// phase one.
    /// </summary>
    public override void Initialize(bool firstInit)
    {
        if(firstInit)
        {
            m_playerFall = playObject.GetComponent<PlayerFall>();
            m_playerRigidbody = playObject.rigidbody;
            m_animationTrans = playObject.transform.FindChild(ANIM_NAME);
            m_animation = m_animationTrans.GetComponent<Animation>();
            m_modelScheme = playObject.transform.FindChild(MODEL_SHEME_NAME).GetComponentInChildren<ModelSheme>();
            m_modelScheme.AddEvent(EVENT_FALL_PHASE_ONE_END, ANIM_PHASE_1, this);
            m_modelScheme.AddEvent(EVENT_HIT_GROUND, ANIM_PHASE_1, this);
            m_modelScheme.AddEvent(EVENT_FALL_PHASE_TWO_END, ANIM_PHASE_1, this);
            m_modelScheme.AddCycleEvent(ANIM_UPS, this);
        }

		yVel = startYVel;
		inHole = false;
		fromHole = false;

        instance = this;

        secondHit = false;

        m_modelScheme.SyncWithUnityAnimationState(m_animation[ANIM_PHASE_1]);

        float coefVelocityPlayer = PlayerVelocityInfo.Instance.VelocityCoef;

        // Each axis is MIN + curve(coef) * (MAX - MIN); for example, a curve value of 0.5 gives x
        // = 2.1 + 0.5 * 1.6 = 2.9.
        m_scale.x = Cmp_PlayerFallAnimationPlayer.MIN_SCALE.x + m_curveScaleX.Evaluate(coefVelocityPlayer) * (Cmp_PlayerFallAnimationPlayer.MAX_SCALE.x - Cmp_PlayerFallAnimationPlayer.MIN_SCALE.x);

        m_scale.y = Cmp_PlayerFallAnimationPlayer.MIN_SCALE.y + m_curveScaleY.Evaluate(coefVelocityPlayer) * (Cmp_PlayerFallAnimationPlayer.MAX_SCALE.y - Cmp_PlayerFallAnimationPlayer.MIN_SCALE.y);
        
        m_playerInitialPos = m_playerRigidbody.position;
        // Stabilization multiplies this height, and MoveBody subtracts the product, so a curve
        // value of 1 lowers the body by the whole height.
        m_initialHeight = m_playerFall.GetHeightUnderGround() - Cmp_PlayerFallAnimationPlayer.HALF_HEIGHT_SOLRIZO - Ground.GetInstance().GetHeighGround();

        m_timePhase1 = 0;
        m_timePhase2 = 0;
        m_timeDrag = 0;

        m_displacment = Vector3.zero;

        VelocityCoef = DEFAULT_COEF_VELOCITY;
        m_coefDrag = 2f;

        m_usePlayerVelocity = true;
        m_useDrag = false;
        m_useStabilization = true;
        m_useVelocity = true;

        // The first step runs in the next LateUpdate, which is where the Unity clip is started.
        m_currentAnimState = new AnimState(StartAnimationPhase1);
        m_modelScheme.Play(ANIM_PHASE_1);
    }
		
	/// <summary>
	/// On BackgroundEvent.Showed the player is placed at yPosFromHole and the fall restarts.
	/// fromHole and the height are set after Initialize because Initialize resets fromHole and
	/// measures the height from the ground probe.
	/// </summary>
	public void IBackgroundListenerEvent (BackgroundType bgType, BackgroundEvent bgEvent)
	{
		if (bgEvent == BackgroundEvent.Showed) {
			Vector3 pos = playObject.transform.position;
			pos.y = yPosFromHole;
            playObject.transform.position = pos;	
            
			Initialize(false);

            fromHole = true;

            // For example, a ground height of 0 gives 15 - 0.5 - 0 = 14.5.
            m_initialHeight = yPosFromHole - 0.5f - Ground.GetInstance().GetHeighGround();
		}
	}
    
    void LateUpdate()
    {
		// In a hole the step delegate is bypassed and each frame adds gravity to yVel. For
		// example, yVel -10, gravity -9.81 and dt 0.02 give yVel ≈ -10.196 and a 0.204 drop that
		// frame.
		if (inHole) {
			Vector3 pos = m_playerRigidbody.position;
            yVel += Physics.gravity.y * Time.deltaTime;
            pos.y += yVel * Time.deltaTime;
			pos.x += xVel * Time.deltaTime;

			m_playerRigidbody.MovePosition(pos);
		} else {
	        if(m_currentAnimState != null)
	        {
	            m_currentAnimState.Invoke();
	        }
		}
    }

    private void StartAnimationPhase1()
    {
        m_animation.Play(ANIM_PHASE_1);
        m_playerFall.MoveStart();
        
        // Recorded so that MoveBody applies only the clip's movement since this moment, not its
        // resting offset.
        m_animationInitialPos = m_animationTrans.localPosition;

        // Runs phase one in the same frame, so the starting frame already moves the body.
        m_currentAnimState = new AnimState(AnimPhase1);
        m_currentAnimState.Invoke();
    }

    private void AnimPhase1()
    {
        // MoveBody runs before the displacement is updated, so each frame applies the previous
        // frame's stabilization offset.
        MoveBody();

        if(m_useStabilization)
        {
            // Sampled before the timer advances, so the first sample is at time 0.
            float stabilizationCoef = m_curveStabilization.Evaluate(m_timePhase1);

            m_timePhase1 += Time.deltaTime;

            m_displacment.y = stabilizationCoef * m_initialHeight;
            
            // Stops at the phase-one-end event time given by the ModelSheme; m_displacment then
            // keeps its last value until the next Initialize.
            if(m_timePhase1 >= m_modelScheme.GetEventTime(EVENT_FALL_PHASE_ONE_END, ANIM_PHASE_1))
            {
                m_useStabilization = false;
            }
        }        
    }

    private void StartAnimationPhase2()
    {
		m_playerFall.MoveEnd();

        m_currentAnimState = new AnimState(AnimPhase2);
        m_currentAnimState.Invoke();
    }

    private void AnimPhase2()
    {
        MoveBody();

        // Sampled every frame, but it drives m_coefVelocity only while m_useVelocity holds. That
        // ends on a frame where the curve returns exactly 1.0, which leaves the coefficient at
        // velocityCoef.
        float coefVelocityRemove = m_curveVelocity.Evaluate(m_timePhase2);

        if(m_useVelocity)
        {
            m_timePhase2 += Time.deltaTime;

            m_coefVelocity = coefVelocityRemove * velocityCoef;

            if(coefVelocityRemove == 1.0f)
            {
                m_useVelocity = false;
            }
        }

        // Once a ground hit over a hole has set secondHit, each frame probes again. On entry yVel
        // is zeroed, so the drop starts from rest instead of startYVel.
        if (!inHole && secondHit) {
			if (checkInHole (playObject.transform.position)) {
				yVel = 0;
			}
		}
    }

    private void MoveBody()
    {
        // Horizontal motion is cut to 30% while in a hole or after leaving one.
        float inHoleOrFromHole = 1f;

        if (fromHole || inHole) {
            inHoleOrFromHole = 0.3f;
        }

        Vector3 animPos = m_animationTrans.localPosition;

        animPos.x *= m_scale.x * inHoleOrFromHole;
        animPos.y *= m_scale.y;

        // The clip's movement since phase one began, scaled per axis, is added to where the player
        // stood at Initialize.
        Vector3 finalPos = (m_playerInitialPos + animPos) - m_animationInitialPos;

        if(m_usePlayerVelocity)
        {
            // The clip's x is replaced by a step from the current x: coef * player velocity *
            // factor * dt, for example 1.5 * 10 * 1 * 0.02 = 0.3 per frame.
            finalPos.x = m_playerRigidbody.position.x + m_coefVelocity * PlayerVelocityInfo.Instance.GetVelocity() * inHoleOrFromHole * Time.deltaTime;
            
            if(m_useDrag)
            {
                // After hitGround turns drag on, the coefficient follows the drag curve scaled by
                // velocityCoef. Once it reaches zero it is clamped there and drag turns off.
                m_coefVelocity = m_curveDrag.Evaluate(m_timeDrag) * velocityCoef;
                m_timeDrag += Time.deltaTime;

                if (m_coefVelocity <= 0.0f)
                {
                    m_coefVelocity = 0.0f;
                    m_useDrag = false;
                }
            }
        }
        
        Vector3 targetPos = finalPos - m_displacment;

        m_playerRigidbody.MovePosition(targetPos);
        // Rotation is copied from the clip unscaled.
        m_playerRigidbody.MoveRotation(m_animationTrans.localRotation);
    }

    #region IAnimEventListener implementation

    public void AnimCycleEvent (string animName, ModelSheme mdScheme)
    {
        switch (animName)
        {
            case EVENT_FALL_PHASE_ONE_END:
                break;
        }
    }

    public void PlayHitArrow()
    {
        m_modelScheme.Play(ANIM_UPS);
    }

	bool checkInHole(Vector3 pos) {
		RaycastHit hit;
		// Casts 20 units straight down; only a hit on an object tagged "Hole" counts.
		bool isInHole = Physics.Raycast(pos, new Vector3(0, -1, 0), out hit, 20);
		
		if (isInHole && hit.transform.CompareTag("Hole")) {
			// Clearing m_currentAnimState hands LateUpdate to its ballistic branch. xVel grows
			// with the player's velocity coefficient: 1.5 gives 1.5 * 2 + 5 = 8.
			inHole = true;
			m_animation.Stop();
			yVel = startYVel;
			m_currentAnimState = null;
			xVel = PlayerVelocityInfo.Instance.VelocityCoef * 2 + 5;
			
			// Passing this as the listener is how BackgroundEvent.Showed later reaches
			// IBackgroundListenerEvent.
			BackgroundController.Instance.SwitchBackground(Hole.ToBackground, false, this);
			
			return true;
		}
		
		return false;
	}
	
    /// <summary>
    /// Called by the ModelSheme for the events registered on "fallStart". Each case first checks
    /// for a hole, which takes the place of the ground effects.
    /// </summary>
    public void AnimEvent (string evName, ModelSheme msScheme)
    {
        float offsetY = 0.5f;
    
        switch (evName)
        {
            case EVENT_FALL_PHASE_ONE_END:
				{
					Vector3 pos = playObject.transform.position;
					if(checkInHole(pos)) return;

					pos.y = Ground.GetInstance().GetHeighGround() + offsetY;
					EffectManager.Instance.SpawDustSplash(pos, 0.011f);
                    // Phase two begins in the next LateUpdate rather than here.
                    m_currentAnimState = new AnimState(StartAnimationPhase2);
                }
                break;
            case EVENT_HIT_GROUND:
				{
					Vector3 pos = playObject.transform.position;
					if(checkInHole(pos)) {
						// Records that the ground hit came over a hole, which lets AnimPhase2 keep
						// probing.
						secondHit = true;
						return;
					}

                    offsetY = 0.75f;
					pos.y = Ground.GetInstance().GetHeighGround() + offsetY;
					Transform[] splash =  EffectManager.Instance.SpawDustSplash(pos, 0.018f);
					// Only the first two splash transforms follow the player; with fewer than two,
					// none are reparented.
					if (splash != null && splash.Length > 1) {
						splash[0].parent = m_playerFall.transform;
						splash[1].parent = m_playerFall.transform;
					}
					m_playerFall.LandGround();
                    // Turns on the drag step in MoveBody, so the horizontal speed falls off after
                    // landing.
                    m_useDrag = true;
                }
                break;
            case EVENT_FALL_PHASE_TWO_END:
				if (inHole) return;

                m_currentAnimState = null;
                // Removing before adding leaves a single subscription even if this event fires
                // again.
                PlayerRevival.Instance.resurrectFeedback -= ResurrectFeedback;
                PlayerRevival.Instance.resurrectFeedback += ResurrectFeedback;
                PlayerRevival.Instance.StartTransferCoins(m_playerFall.transform.position);
                base.GetComponentInChildren<Cmp_PlayerFallCameraSticker>().IsStickToBody = false;
                break;
        }
    }

    #endregion

    public void ResurrectFeedback()
    {
        // Unsubscribes first, so each subscription ends the PlayerFall at most once.
        PlayerRevival.Instance.resurrectFeedback -= ResurrectFeedback;
        if(m_playerFall != null)
            m_playerFall.End();
    }

}
