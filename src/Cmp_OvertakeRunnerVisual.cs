using UnityEngine;

/// <summary>
/// Animates an overtaking runner. It picks one of three run clips at random, with zombie variants
/// for the INFERNO background. While running, it scales playback speed to the runner's horizontal
/// speed. Jump plays the jump clip and stores the current speed; LandGround restores that speed and
/// clears isJump, and Run checks isJump to choose between the run and jump clips. Die plays the
/// fall clip, and that clip's landground event spawns dust once the runner is dead.
/// </summary>
sealed public class Cmp_OvertakeRunnerVisual : Cmp_VisualBase, IAnimEventListener
{
    private const string ACTION_JUMP = "jump";
    private const string ACTION_RUN1 = "run";
    private const string ACTION_RUN2 = "run2";
    private const string ACTION_RUN3 = "run3";
    private const string ACTION_DIE = "fall";

    private const string ACTION_JUMP_Z = "zombieJump";
    private const string ACTION_RUN1_Z = "zombieRun";
    private const string ACTION_RUN2_Z = "zombieRun2";
    private const string ACTION_RUN3_Z = "zombieRun3";
    private const string ACTION_DIE_Z = "zombieFall";

    private const string EVENT_LANDGROUND = "landground";

    private const float ANIMATION_SPEED_ADDITIONAL = 0.25f;
    /// <summary>
    /// Half of 1/5.6, used to turn horizontal speed into animation speed.
    /// </summary>
    private const float DIV_5_6_MULT_HALF = 0.08928572f; // (1 / 5.6f) * 0.5f;

    [SerializeField]
    private ModelSheme runnerModel;

    private Rigidbody selfRigidBody;
    private Transform self;
    /// <summary>
    /// Not a constant despite its name: SetRunAnimation reassigns it on each Initialize.
    /// </summary>
    private string ACTION_RUN = ACTION_RUN1;

    public bool isJump = false;
    private OvertakeRunner runner;
    private float animSpeedOnJump = 1;
    private Vector3 oldPosition;


    public float CurAnimTime
    {
        get { return runnerModel.GetCurAnimTime(); }
    }


    public float CurAnimLength
    {
        get { return runnerModel.GetCurAnimLenght(); }
    }


    private void SetRunAnimation()
    {
        // Random.value is split into thirds. At or below 0.333333 it picks the first clip. Above
        // 0.666666 (i − 0.333333 > 0.3333333) it picks the third clip. Anything in between picks
        // the second. For example, 0.5 gives run2, or zombieRun2 under INFERNO.
        float i = UnityEngine.Random.value;

        if (BackgroundController.Instance.CurrentBG == BackgroundType.INFERNO)
        {
            if (i > 0.333333f)
            {
                if (i - 0.333333f > 0.3333333f)
                {
                    ACTION_RUN = ACTION_RUN3_Z;
                }
                else
                {
                    ACTION_RUN = ACTION_RUN2_Z;
                }
            }
            else
            {
                ACTION_RUN = ACTION_RUN1_Z;
            }
        }
        else
        {
            if (i > 0.333333f)
            {
                if (i - 0.333333f > 0.3333333f)
                {
                    ACTION_RUN = ACTION_RUN3;
                }
                else
                {
                    ACTION_RUN = ACTION_RUN2;
                }
            }
            else
            {
                ACTION_RUN = ACTION_RUN1;
            }
        }
    }


    public override void Initialize(bool firstInit)
    {
        base.Initialize(firstInit);
        if (firstInit)
        {
            this.runner = this.playObject as OvertakeRunner;
            this.self = runner.PlayTransform;
            this.selfRigidBody = runner.Body;

            this.runnerModel.SetCurAnimSpeed(1.0f);
            // The landground event is attached only to the non-zombie fall clip, so only that
            // clip's event reaches AnimEvent.
            this.runnerModel.AddEvent(EVENT_LANDGROUND, ACTION_DIE, this);
        }

        // The position is reset here so the first speed estimate does not measure movement from
        // the object's previous use.
        oldPosition = self.position;

        SetRunAnimation();

        isJump = false;
    }


    private void UpdateAnimationSpeed()
    {
        var curPos = self.position;

        // Speed is the x distance since the last call, divided by the fixed time step. The target
        // is (0.25 + v × 0.0893) × 0.5. For example, v = 14 gives (0.25 + 1.25) × 0.5 = 0.75. The
        // model's speed then moves a quarter of smoothDeltaTime's share toward that target, so
        // changes are eased rather than immediate.
        float v = (curPos.x - oldPosition.x) / Time.fixedDeltaTime;
        float curSpeed = runnerModel.GetCurAnimSpeed();
        float spd = (ANIMATION_SPEED_ADDITIONAL + (v * DIV_5_6_MULT_HALF)) * 0.5f;

        runnerModel.SetCurAnimSpeed(curSpeed + ((spd - curSpeed) * Time.smoothDeltaTime * ANIMATION_SPEED_ADDITIONAL));
        oldPosition = curPos;
    }


    private void UpdateRunAnimation()
    {
        if (!runnerModel.IsPlaying(ACTION_RUN))
        {
            runnerModel.Play(ACTION_RUN);
        }
    }


    public void Run()
    {
        // On the ground, Run keeps the run clip playing and adjusts its speed. During a jump, it
        // only replaces a run clip that is still playing with the jump clip.
        if (!isJump)
        {
            UpdateRunAnimation();
            UpdateAnimationSpeed();
        }
        else
        {
            if (runnerModel.IsPlaying(ACTION_RUN))
            {
                runnerModel.Play(BackgroundController.Instance.CurrentBG == BackgroundType.INFERNO ?
                     ACTION_JUMP_Z : ACTION_JUMP);
            }
        }
    }


    public void Jump()
    {
        // The speed is read before Play and set again after it, so the jump clip keeps the running
        // tempo. It is also stored so LandGround can restore it.
        float spd = runnerModel.GetCurAnimSpeed();

        runnerModel.Play(BackgroundController.Instance.CurrentBG == BackgroundType.INFERNO ?
            ACTION_JUMP_Z : ACTION_JUMP);

        runnerModel.SetCurAnimSpeed(spd);

        isJump = true;
        animSpeedOnJump = spd;
    }


    public void Die()
    {
        // The rotation is cleared so the fall clip plays upright. The fall always plays at normal
        // speed, whatever the run speed was.
        self.rotation = Quaternion.identity;

        runnerModel.Play(BackgroundController.Instance.CurrentBG == BackgroundType.INFERNO ?
            ACTION_DIE_Z : ACTION_DIE);

        runnerModel.SetCurAnimSpeed(1.0f);


        SetDeadLayer();
    }


    public void LandGround()
    {
        runnerModel.SetCurAnimSpeed(animSpeedOnJump);

        isJump = false;
    }


    public void ShowDust()
    {
        var pos = self.position;
        // Dust appears 2 units ahead of the runner and 0.4 above the ground height, not at the
        // runner's own y.
        pos.x += 2;
        pos.y = Ground.GetInstance().GetHeighGround() + 0.4f;

        EffectManager.Instance.SpawDustSplash(pos, 0.017f, null, true);
    }


    public void AnimEvent(string eventName, ModelSheme mdScheme)
    {
        // Dust is shown only when the landground event fires and the runner is already dead.
        if (eventName == EVENT_LANDGROUND && runner.IsDead())
        {
            ShowDust();
        }
    }


    public void AnimCycleEvent(string animName, ModelSheme mdScheme)
    {
    }
}
