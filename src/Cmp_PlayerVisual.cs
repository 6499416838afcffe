/*
 * Drives the player's body, head and cloak animations from player, emotion and hand-bullet
 * callbacks. Initialize attaches the head and cloak to the body model and registers for cycle
 * events on four clips. On first init it also builds the static run, jump and combo-jump name
 * tables that later calls index into. Run, Jump, CollisionWith, LandGround and PlayerEvent pick
 * clips, and AnimCycleEvent chains a follow-up clip when one of the registered clips finishes a
 * cycle. Update swaps between ShepoRun and the current run clip from
 * SheepocabraOnHeadController.Instance.CountOfLive, and scales playback by player velocity unless
 * lockAnimationSpeed is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Cmp_PlayerVisual : Cmp_VisualBase, IAnimEventListener, IPlayer, HandBulletManager.IHandBulletEvents, PlayerEmotionManager.IListener
{
    #region нужное, старое

    private const string EX_CLOAK_NAME = "exCloak";

    private const string MODEL_BODY_NAME = "body";

    [SerializeField]
    private Cmp_PlayerVHead cmp_PlayerHead;

    [SerializeField]
    private ModelSheme cmp_HeadRotator;

    private const string EX_CLOAK_LEVITATION_NAME = "exCloakLevitation";

    public const string EX_AMIN_CLOAK = "anim_cloak_single";
    public const string EX_ANIM_CLOAK_FLY = "anim_cloak_fly";
    public const string EX_ANIM_CLOAK_FLY_SUPPORT = "anim_cloak_fly_support";

    public const string ANIM_RUN = "run";
    public const string ANIM_JUMP = "jump";
    public const string ANIM_JUMPIDLE = "jumpIdle";
    public const string ANIM_LEVITATION = "levitation";
    public const string ANIM_LEVITATION_NO_CLOAK = "levitationNoCloak";
    public const string ANIM_LEVITATION_IDLE = "levitationIdle";
    public const string ANIM_CABRA_RUN = "ShepoRun";
    public const string ANIM_CABRA_JUMP = "ShepoJump";
    public const string ANIM_CABRA_JUMP_IDLE = "ShepoJumpIdle";
    public const string ANIM_DAMAGE_RUN = "damageRun";

    private const float SPEED_TO_ANIM_COEF = 0.5f;

    private const float ANIM_SPEED_UPDATE_INTERVAL = 5f;

    /// <summary>
    /// ExtraJump uses the combo clips only once comboCount exceeds this; comboCount is raised
    /// before each ExtraJump, so jump-down collisions one to three play plain jumps and the fourth
    /// onward play combo jumps.
    /// </summary>
    private const int COMBOS_FOR_SWITCH = 3;

    private exSpriteAnimation m_exCloak;
    private ModelSheme m_modelBody;

    private Player m_player;

    private CapsuleCollider m_collider;

    private Transform m_selfTransform;

    private exSpriteAnimation m_exCloakLevitation;

    #endregion

    /// <summary>
    /// Filled in Initialize as a base name plus a 1-based suffix, so a count of 5 gives run1
    /// through run5; being static, every instance shares the last built tables.
    /// </summary>
    private static string[] RUNS_NAMES;
    private static string[] JUMPS_NAMES;
    private static string[] COMBO_JUMPS_NAMES;

    /// <summary>
    /// Number of jump-down collisions since the last LandGround or Initialize.
    /// </summary>
    private int comboCount;

    /// <summary>
    /// Максимальный угол при полёте
    /// </summary>
    private static float MAX_LEVITATON_ROTATION = 10f;

    /// <summary>
    /// Set on every Initialize and cleared by Deactivate; OnChangeEmotion restarts the run clip
    /// through it only while it is set.
    /// </summary>
    private static Cmp_PlayerVisual thisRef = null;

    [SerializeField]
    private static int runAnimsCount = 5;
    /// <summary>
    /// Index into RUNS_NAMES, set from 0 to 4 by OnChangeEmotion, so runAnimsCount must stay at
    /// least 5.
    /// </summary>
    private static int runCurrentIndex = 0;

    /// <summary>
    /// Exposes the run names by index; its indexer returns null for an index outside the count.
    /// </summary>
    public static readonly RunName RUN_NAME = new RunName();

    [SerializeField]
    private static int jumpAnimsCount = 3;
    private static int jumpCurrentIndex = 0;

    public static readonly JumpName JUMP_NAME = new JumpName();

    [SerializeField]
    private static int comboJumpAnimsCount = 2;
    private static int comboCurrentIndex = 0;

    public static readonly ComboJumpName COMBO_JUMP_NAME = new ComboJumpName();

    /// <summary>
    /// Lets SUSPICIOUS reverse the head once; only HAPPY re-arms it.
    /// </summary>
    private static bool canReverseHead = true;

    public static int RUN_ANIMS_COUNT
    {
        get
        {
            return runAnimsCount;
        }
    }

    public static int JUMP_ANIMS_COUNT
    {
        get
        {
            return jumpAnimsCount;
        }
    }

    public static int COMBO_JUMP_ANIMS_COUNT
    {
        get
        {
            return comboJumpAnimsCount;
        }
    }

    /// <summary>
    /// Unlike thisRef, set only on first init and never cleared.
    /// </summary>
    private static Cmp_PlayerVisual instance;

    public static Cmp_PlayerVisual Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// While above zero, JumpDown will not start jumpIdle; CollisionWith sets it to 0.2 and Update
    /// subtracts frame time, so it can go negative, which still allows jumpIdle.
    /// </summary>
    private float delayForJumpIdle = 0;

    /// <summary>
    /// Инициализация визуальной части игрока
    /// </summary>
    public override void Initialize(bool firstInit)
    {
		// Set before the firstInit check, so a re-initialized visual becomes the emotion target
		// again after Deactivate.
		thisRef = this;

        base.Initialize(firstInit);
        if (firstInit)
        {
            instance = this;

            m_player = playObject as Player;
            m_player.AddListener(this);

            m_selfTransform = transform;

            m_collider = (CapsuleCollider)m_player.collider;

            m_modelBody = transform.FindChild(MODEL_BODY_NAME).GetComponent<ModelSheme>();
            m_exCloak = transform.FindChild(EX_CLOAK_NAME).GetComponent<exSpriteAnimation>();
            // The head goes under the head rotator, and the rotator under the body at slot 0, with
            // the cloak added at slot 1.
            cmp_HeadRotator.AddObjectToParent(cmp_PlayerHead.transform, 0);
            m_modelBody.AddObjectToParent(cmp_HeadRotator.transform, 0);

            m_modelBody.AddObjectToParent(m_exCloak.transform, 1);

            m_exCloakLevitation = transform.FindChild(EX_CLOAK_LEVITATION_NAME).GetComponent<exSpriteAnimation>();

            // When these clips finish a cycle, AnimCycleEvent is called to chain the next clip.
            m_modelBody.AddCycleEvent(ANIM_LEVITATION, this);
            m_modelBody.AddCycleEvent(ANIM_JUMP, this);
            m_modelBody.AddCycleEvent(ANIM_DAMAGE_RUN, this);
            m_modelBody.AddCycleEvent(ANIM_CABRA_JUMP, this);

            RUNS_NAMES = new string[runAnimsCount];
            for (int i = 0; i < runAnimsCount; ++i)
            {
                RUNS_NAMES[i] = ANIM_RUN + (i + 1);
            }

            JUMPS_NAMES = new string[jumpAnimsCount];
            for (int i = 0; i < jumpAnimsCount; ++i)
            {
                JUMPS_NAMES[i] = ANIM_JUMP + (i + 1);
            }

            COMBO_JUMPS_NAMES = new string[comboJumpAnimsCount];
            for (int i = 0; i < comboJumpAnimsCount; ++i)
            {
                COMBO_JUMPS_NAMES[i] = "comboJump" + (i + 1);
            }

            HandBulletManager.Instance.AddListener(this);
        }

        // Runs on every init, so a reused visual restarts its run clip; firstDust set here keeps
        // LandGround from spawning dust for the next 0.3 s.
        SetAnimationRun();
        firstDust = Time.time;

        PlayerEmotionManager.AddListener(this);

        // ExtraJump advances the index before playing, so the first plain extra jump uses the clip
        // after this random start.
        jumpCurrentIndex = UnityEngine.Random.Range(0, jumpAnimsCount);
        comboCurrentIndex = 0;
        comboCount = 0;

        // Syncs the visible arm with the current bullet count.
        OnBulletsCountChange(HandBulletManager.Instance.HandBulletCount);

        // The hand-bullet model hangs from nulPatrol when the body has that node, otherwise from
        // this object's transform.
        Transform parentTrm = m_modelBody.FindNode("nulPatrol");
        if (parentTrm != null)
        {
            HandBulletManager.Instance.SetActiveModelParentTransform(parentTrm);
        }
        else
        {
            HandBulletManager.Instance.SetActiveModelParentTransform(selfTransform);
        }
		
		delayForJumpIdle = 0;
    }

    /// <summary>
    /// Shows hendPatron while count is above zero and hendOff otherwise; a missing node is skipped.
    /// </summary>
    public void OnBulletsCountChange(int count)
    {
        Transform gunArm = m_modelBody.FindNode("hendPatron");
        Transform stickArm = m_modelBody.FindNode("hendOff");
        if (count > 0)
        {
            //gun
            if (gunArm != null)
            {
                gunArm.gameObject.SetActiveRecursively(true);
            }

            if (stickArm != null)
            {
                stickArm.gameObject.SetActiveRecursively(false);
            }
        }
        else
        {
            //stick
            if (gunArm != null)
            {
                gunArm.gameObject.SetActiveRecursively(false);
            }

            if (stickArm != null)
            {
                stickArm.gameObject.SetActiveRecursively(true);
            }
        }
    }

    public ModelSheme ModelBody
    {
        get {return m_modelBody;}
    }

    public override void Deactivate()
    {
        base.Deactivate();
        thisRef = null;
    }

    /// <summary>
    /// Maps the emotion to a run clip index; any other emotion leaves the index as it was.
    /// </summary>
    public void OnChangeEmotion(PlayerEmotions emotion, PlayerEmotions prev)
    {
        switch (emotion)
        {
            case PlayerEmotions.HAPPY:
                runCurrentIndex = 0;
                canReverseHead = true;
                break;

            case PlayerEmotions.SUSPICIOUS:
                runCurrentIndex = 1;

                if (canReverseHead)
                {
                    Cmp_PlayerHeadModel.ReverseHead(1f, 0, null, null);
                    canReverseHead = false;
                }

                break;

            case PlayerEmotions.SCARY:
                runCurrentIndex = 2;
                break;

            case PlayerEmotions.HYSTERIC:
                runCurrentIndex = 3;
                break;

            case PlayerEmotions.ANGRY:
                runCurrentIndex = 4;
                break;

            default: break;
        }

        // Replays the run clip for the new index only when on the ground; Run skips replaying if
        // that clip or damageRun is already playing.
        if (thisRef != null && !thisRef.m_player.IsFly())
        {
            thisRef.Run();
        }

    }

    private IEnumerator ReturnHead(float delay)
    {
        yield return new WaitForSeconds(delay);

        if (this.enabled && (this.gameObject != null) && this.gameObject.active)
        {
        }
    }
 #region events

    /// <summary>
    /// Chooses the starting clip from whether the player is in the air.
    /// </summary>
    public void Created()
    {
        if (m_player.IsFly())
        {
            JumpDown();
        }
        else
        {
            Run();
        }
    }

    /// <summary>
    /// Clears any levitation pose, adds ShepoRun when CountOfLive is positive on the ground, and
    /// leaves a playing damageRun clip to finish before switching clips.
    /// </summary>
    public void Run()
    {
        StopLevitationAnimation();

        if (SheepocabraOnHeadController.Instance.CountOfLive > 0 && !m_player.IsFly() && !m_modelBody.IsPlaying(ANIM_CABRA_RUN))
        {
            m_modelBody.Play(ANIM_CABRA_RUN);
        }

        if (!m_modelBody.IsPlaying(RUNS_NAMES[runCurrentIndex]) && !m_modelBody.IsPlaying(ANIM_DAMAGE_RUN))
        {
            SetAnimationRun();
        }

        // Running is the only path that lets Update scale speed by velocity again.
        lockAnimationSpeed = false;

    }

    private void SetAnimationRun()
    {
        m_modelBody.Play(RUNS_NAMES[runCurrentIndex]);
        m_exCloak.Play(EX_AMIN_CLOAK);
    }

    /// <summary>
    /// Plays either the next plain jump clip or, after COMBOS_FOR_SWITCH collisions, the next combo
    /// clip; changeIndex false replays the current index.
    /// </summary>
    private void ExtraJump(bool changeIndex = true)
    {
        if (comboCount <= COMBOS_FOR_SWITCH)
        {
            comboCurrentIndex = 0;
            if (changeIndex)
            {
                // The prefix increment writes the field before the test, so with three clips the
                // index wraps 2 to 3 to 0.
                jumpCurrentIndex = ++jumpCurrentIndex >= jumpAnimsCount ? 0 : jumpCurrentIndex;
            }

            if (!m_modelBody.IsPlaying(JUMPS_NAMES[jumpCurrentIndex]))
            {
                m_modelBody.Play(JUMPS_NAMES[jumpCurrentIndex]);
            }
        }
        else
        {
            if (changeIndex)
            {
                // Unlike the plain branch, a combo clip is played even if already playing.
                comboCurrentIndex = ++comboCurrentIndex >= comboJumpAnimsCount ? 0 : comboCurrentIndex;
            }

            m_modelBody.Play(COMBO_JUMPS_NAMES[comboCurrentIndex]);
        }
    }
	
	/// <summary>
	/// When true, Update plays at speed 1 instead of the velocity-scaled speed.
	/// </summary>
	bool lockAnimationSpeed = false;
	
    public void Jump()
    {
		lockAnimationSpeed = true;
		
        StopLevitationAnimation();

        // While CountOfLive is positive only ShepoJump is used, and the rest of the jump logic is
        // skipped.
        if (SheepocabraOnHeadController.Instance.CountOfLive > 0)
        {
            if (!m_modelBody.IsPlaying(ANIM_CABRA_JUMP))
            {
                m_modelBody.Play(ANIM_CABRA_JUMP);
            }
            
            return;
        }

        // Once a collision has counted a combo, ExtraJump has already chosen the clip, so the
        // plain jump is not started.
        if (comboCount > 0)
        {
            return;
        }

        comboCurrentIndex = 0;
        if ((!m_modelBody.IsPlaying(ANIM_JUMP)) && (!m_modelBody.IsPlaying(ANIM_DAMAGE_RUN)))
        {
            m_modelBody.Play(ANIM_JUMP);
        }
    }

    public void Invulnerable(float time)
    {
    }

    private void Update()
    {
        // On the ground, ShepoRun is kept playing while CountOfLive is positive, and Run is called
        // once it drops to zero while ShepoRun still plays.
        if (!m_player.IsFly())
        {
            if (SheepocabraOnHeadController.Instance.CountOfLive > 0)
            {
                if (!m_modelBody.IsPlaying(ANIM_CABRA_RUN))
                {
                    m_modelBody.Play(ANIM_CABRA_RUN);
                }
            }
            else
            {
                if (m_modelBody.IsPlaying(ANIM_CABRA_RUN))
                {
                   Run();
                }
            }
        }


        // With VelocityCoef 0.5 the speed is 1 + 0.3 * 0.5 = 1.15.
        m_modelBody.SetCurAnimSpeed(lockAnimationSpeed ?  1 : 1 + 0.3f * PlayerVelocityInfo.Instance.VelocityCoef);
		delayForJumpIdle -= Time.deltaTime;
    }

    public void Die()
    {
        lockAnimationSpeed = true;
    }

    public void DieOf(PlayObject killer)
    {
        lockAnimationSpeed = true;
    }

    private float firstDust;

    public void LandGround()
    {
        // firstDust is only set in Initialize, so only landings within 0.3 s of init skip the
        // dust.
        if (firstDust + 0.3f < Time.time)
        {
            Vector3 dustPosition = m_selfTransform.position + m_collider.center;
            // Lowers the dust by 0.4 * height - 0.4 from the collider centre: height 2 gives 0.4,
            // height 1 gives 0.
            dustPosition.y -= 0.4f * m_collider.height - 0.4f;
            dustPosition.x += 0.4f;
            EffectManager.Instance.SpawDustSplash(dustPosition, 0.013f, null, true);
        }

        // Landing ends the combo chain and any jumpIdle delay.
        comboCount = 0;
        comboCurrentIndex = 0;
        delayForJumpIdle = 0;
    }

    /// <summary>
    /// Угол, на который отклоняется персонаж.
    /// </summary>
    private Quaternion newRotation = Quaternion2DHelper.RotationWithDegrees(MAX_LEVITATON_ROTATION);

    private float vSpeed = PlayerVelocityInfo.MAX_VELOCITY - 8f;

    /// <summary>
    /// Крайние углы наклона игрока в левитации
    /// </summary>
    private Quaternion levA;
    private Quaternion levB;

    /// <summary>
    /// levA and levB are built on the first Levitation call.
    /// </summary>
    private bool levInited;

    /// <summary>
    /// Sway direction, +1 or -1, chosen at each levitation start.
    /// </summary>
    private float levDir = 1;


    /// <summary>
    /// Maps levitationWeight in 0 to 1 to the blend factor between levA and levB.
    /// </summary>
    [SerializeField]
    private AnimationCurve LevitationCurve;

    /// <summary>
    /// Bездушная подделка Lerp(perc);
    /// </summary>
    private float levitationWeight;

    /// <summary>
    /// Управление левитацией
    /// </summary>
    public void Levitation()
    {
        // Does nothing unless the player is in the air.
        if (!m_player.IsFly())
        {
            return;
        }
        lockAnimationSpeed = true;


        // Swaps the running cloak for the levitation cloak; StopLevitationAnimation swaps them
        // back.
        m_exCloak.gameObject.active = false;
        m_exCloakLevitation.gameObject.active = true;

        // Starts levitation only if neither levitation clip is current, so calls every frame do
        // not restart it; the cycle end of levitation then moves to levitationIdle.
        switch (m_modelBody.GetCurAnimStateName())
        {
            case ANIM_LEVITATION:
            case ANIM_LEVITATION_IDLE:
                break;

            default:
                m_modelBody.Play(ANIM_LEVITATION);
                m_exCloakLevitation.Play(EX_ANIM_CLOAK_FLY_SUPPORT);
                break;
        }

        Quaternion rotation = selfTransform.rotation;

        if (!levInited)
        {
            levInited = true;

            levA = Quaternion2DHelper.RotationWithDegrees(MAX_LEVITATON_ROTATION);
            levB = Quaternion2DHelper.RotationWithDegrees(-MAX_LEVITATON_ROTATION);

        }

        if (m_player.IsLevitationStart)
        {
            // Starts at weight 0.25 when swinging forward or 0.75 when swinging back.
            levDir = Random.value > 0.5f ? 1 : -1;
            levitationWeight = levDir > 0 ? 0.25f : 0.75f;
        }

        selfTransform.rotation = Quaternion.Lerp(levA, levB, LevitationCurve.Evaluate(levitationWeight));

        // With smoothDeltaTime 0.02 the step is 0.015, so one pass from 0 to 1 takes about 1.33 s.
        levitationWeight += levDir * Time.smoothDeltaTime * 0.75f;

        // Wraps the weight by one, for example 1.01 to 0.01, so the pose moves from the curve's
        // value at 1 to its value near 0.
        if (levDir > 0)
        {
            if (levitationWeight > 1)
            {
                levitationWeight--;
            }
        }
        else
        {
            if (levitationWeight < 0)
            {
                levitationWeight++;
            }
        }

        return;
    }

    public void JumpDown()
    {
        StopLevitationAnimation();
        lockAnimationSpeed = true;

        // jumpIdle starts only after the collision delay, when not already playing, not levitating
        // and still in the air.
        if (( delayForJumpIdle<= 0)&&(!m_modelBody.IsPlaying(ANIM_JUMPIDLE)) && !m_player.IsLevitation && m_player.IsFly())
        {
            // When leaving the levitation clip, the cloak is tilted 45 degrees.
            if (m_modelBody.IsPlaying() && m_modelBody.GetCurAnimStateName() == ANIM_LEVITATION)
            {
                m_exCloak.transform.rotation = Quaternion2DHelper.RotationWithDegrees(45f);
            }
            m_modelBody.Play(ANIM_JUMPIDLE);
        }

        // Restores the running cloak clip, which levitation may have replaced.
        if (!m_exCloak.IsPlaying(EX_AMIN_CLOAK))
        {
            m_exCloak.Play(EX_AMIN_CLOAK);
        }
    }

    public void CollisionWith(string tag, bool isJumpDown)
    {
       lockAnimationSpeed = true;
		
        // Each jump-down collision adds a combo step and plays an extra jump, and the 0.2 s delay
        // keeps JumpDown from replacing it with jumpIdle at once.
        if (isJumpDown)
        {
            comboCount++;

            ExtraJump();
            delayForJumpIdle = 0.2f;
        }
    }

   
    public void PlayerEvent(EPlayerEvent plEvent, object obj)
    {
        switch (plEvent)
        {
            // LostSheep shares the damage handling below.
            case EPlayerEvent.LostSheep:
			
			case EPlayerEvent.DamageRun:
            case EPlayerEvent.DamageJump:
                {
                    cmp_PlayerHead.Damage();

                    m_modelBody.CurAnimStop();
                    m_modelBody.Play(ANIM_DAMAGE_RUN);
                }
                break;
            case EPlayerEvent.Fly:
                {
                    JumpDown();
                }
                break;
            case EPlayerEvent.LevitationNoCloak:
                {
                    // Does not interrupt the no-cloak levitation clip or a damage clip already
                    // playing.
                    if (m_modelBody.IsPlaying(ANIM_LEVITATION_NO_CLOAK) || m_modelBody.IsPlaying(ANIM_DAMAGE_RUN))
                    {
                        break;
                    }

                    m_modelBody.Play(ANIM_LEVITATION_NO_CLOAK);
                    m_modelBody.SetCurAnimSpeed(1f);
                    cmp_PlayerHead.LevitationNoCloak();
                }
                break;
            case EPlayerEvent.LevitationEnd:
                {
                    JumpDown();
                }
                break;
            default: break;
        }
    }

    /// <summary>
    /// Restores the running cloak and clears the levitation tilt.
    /// </summary>
    private void StopLevitationAnimation()
    {
        m_exCloakLevitation.gameObject.active = false;

        // если не умерли
        if (gameObject.active)
        {
            m_exCloak.gameObject.active = true;
        }

        selfTransform.rotation = Quaternion.identity;
    }

#endregion

#region IAnimEventListener

    public void AnimEvent(string eventName, ModelSheme mdScheme)
    {
    }

    public void AnimCycleEvent(string animName, ModelSheme mdScheme)
    {
        // Chains the next clip for the four clips registered in Initialize.
        switch (animName)
        {
            case ANIM_CABRA_JUMP:
                {
                    m_modelBody.Play(ANIM_CABRA_JUMP_IDLE);
                }
                break;

            case ANIM_LEVITATION:
                {
                    m_exCloakLevitation.Play(EX_ANIM_CLOAK_FLY);
                    m_modelBody.Play(ANIM_LEVITATION_IDLE);
                }
                break;

            case ANIM_JUMP:
      
                    JumpDown();
                
                break;

            // After damage, the visual returns to jumpIdle in the air or the player runs again on
            // the ground.
            case ANIM_DAMAGE_RUN :

                if (m_player.IsFly())
                {
                    JumpDown();
                }
                else
                {
                    m_player.Run();
                }

                break;
        }
    }

    #endregion
public void InHole()
{
}
    /// <summary>
    /// The indexers below return null for indexes outside the count instead of reading past the
    /// table.
    /// </summary>
    public class RunName
    {
        public string this[int index]
        {
            get
            {
                return 0 <= index && index < runAnimsCount ? RUNS_NAMES[index] : null;
            }
        }
    }

    public class JumpName
    {
        public string this[int index]
        {
            get
            {
                return 0 <= index && index < jumpAnimsCount ? JUMPS_NAMES[index] : null;
            }
        }
    }

    public class ComboJumpName
    {
        public string this[int index]
        {
            get
            {
                return 0 <= index && index < comboJumpAnimsCount ? COMBO_JUMPS_NAMES[index] : null;
            }
        }
    }
}
