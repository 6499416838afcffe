/*
 * Runs a rival runner in the inferno pursuit. While alive, it eases toward a point offset behind
 * the player and jumps at random when its sensor asks. After a fatal hit it slides forward and
 * down until it is far behind the camera, then either respawns behind the camera or is returned to
 * storage. Ground contact is counted through collision enter and exit. A timed Casper layer spares
 * it collisions after spawning, after some hits, and when it would overshoot its target in the
 * air.
 */
using UnityEngine;

public class OvertakeRunner : PlayObject
{
	/// <summary>
	/// Lower bound for y whenever Run or a respawn places the runner.
	/// </summary>
	private const float RUNNER_GROUND_Y = 1.59829f;
	[SerializeField]
	private Cmp_OvertakeRunnerVisual visual;
	[SerializeField]
	private int skinID;
	[SerializeField]
	private GameObject sensorObject;
	private int layerCasper;
	private int layerRunner;
	private int layerShadow;
	private int layerCoins;
	private Rigidbody body;
	/// <summary>
	/// Number of Ground colliders currently touched; above zero means on the ground.
	/// </summary>
	private int groundCounter;
	private bool dead;
	private float dieStartX;
	private float topY;
	private bool dieXLerp;
	private bool lockVelocity;
	private bool goAway;
	/// <summary>
	/// offset is the distance to keep behind the player; oldOffset is the x step applied each
	/// frame, not a distance.
	/// </summary>
	private float offset;
	/// <summary>
	/// Seconds left on the Casper layer; Update switches to the runner layer when this reaches
	/// zero.
	/// </summary>
	private float casperTime = 1f;
	private float deadTime;
	private float oldOffset;
	private AudioSource sourceFall;
	private AudioSource sourceSay;
	private SoundsPlayer player;
	public  Rigidbody Body
	{
		get
		{
			return this.body;
		}
	}
	private bool IsCanJump
	{
		get
		{
			return this.groundCounter > 0;
		}
	}

	/// <summary>
	/// -2 marks an index not yet looked up; being static, each lookup is shared by all runners.
	/// </summary>
	private static int soundRunnerFall = -2;
	private static int soundZombieAlive = -2;
	private static int soundZombieNotAlive = -2;
	private const string SOUNDS_RUNNER_FALL = "Objects/Runner/Fall";
	private const string SOUNDS_ZOMBIE_ALIVE = "Objects/Zombies/alive";
	private const string SOUNDS_ZOMBIE_NOT_ALIVE = "Objects/Zombies/not_alive";

	public bool IsFly()
	{
		return this.groundCounter < 1;
	}

	public bool IsDead()
	{
		return this.dead;
	}

	private void SetLayer(int layerMask)
	{
		base.SetLayer(layerMask);
		if (!this.dead)
		{
			// While alive, the sensor is set to the runner layer whatever layer the body gets.
			this.sensorObject.layer = this.layerRunner;
		}
	}

	public void Jump(float speed)
	{
		if (this.dead)
		{
			return;
		}
		// Only a 35 % chance per call and only on the ground; speed is scaled by 0.65–1, so 18
		// becomes 11.7–18.
		if (Random.value > 0.65f && this.IsCanJump)
		{
			Vector3 velocity = this.body.velocity;
			velocity.y = speed * Random.Range(0.65f, 1f);
			this.body.velocity = velocity;
			this.visual.Jump();
		}
	}

	public void CasperTime(float time)
	{
		this.SetLayer(this.layerCasper);
		this.casperTime = time;
	}

	private void LandGround()
	{
		this.visual.LandGround();
	}

	public void Die(float speed = 0f)
	{
		if (!this.dead)
		{
			this.dead = true;
			// A non-positive speed throws the body forward at 15; any speed is paired with a fall
			// of 25.
			this.body.velocity = ((speed <= 0f) ? new Vector3(15f, -25f, 0f) : new Vector3(speed, -25f, 0f));
			this.body.drag = 1.4f;
			this.body.mass = 150f;
			this.SetLayer(this.layerShadow);
			Vector3 position = this.PlayTransform.position;
			this.topY = position.y;
			this.dieStartX = position.x;
			// The x slide after death applies only if the runner died on the ground.
			this.dieXLerp = !this.IsFly();
			this.visual.Die();
			// A random delay of up to one second before the respawn check.
			this.deadTime = Random.Range(0f, 1f);
			PursuitController.ToBackOvertakeRunner(this);
		}
	}

	public void GoAway()
	{
		if (!this.goAway)
		{
			this.goAway = true;
			// Ensures at least 10 × deltaTime of forward step per frame, e.g. 0.2 at 50 fps,
			// keeping a larger step if one was already set.
			this.oldOffset = Mathf.Max(this.oldOffset, 10f * Time.deltaTime);
		}
	}

	private void Run()
	{
		if (Time.timeScale <= 0f)
		{
			return;
		}
		Vector3 position = this.PlayTransform.position;
		PlayObject player = GameInfo.GetInstance().Player;
		// A missing, falling or reviving player makes the runner leave for good, since GoAway sets
		// goAway.
		if (this.goAway || player == null || (object)player is PlayerFall || (object)player is PlayerRevivalAnimation)
		{
			this.GoAway();
			position.x += this.oldOffset;
			position.y = Mathf.Max(position.y, RUNNER_GROUND_Y); 
			this.PlayTransform.position = position;
			this.visual.Run();
		}
		else
		{
			float num = player.PlayTransform.position.x - this.offset;
			float num2 = this.PlayTransform.position.x;
			// Desired step is the gap to the target times deltaTime times (2.5 + velocity
			// coefficient).
			float num3 = (num - num2) * Time.deltaTime * (2.5f + PlayerVelocityInfo.Instance.VelocityCoef);
			// Upper limit is 1.5 times the player's own step this frame; the clamp below allows
			// backward steps up to 0.3 of it.
			float num4 = Mathf.Abs(player.rigidbody.velocity.x * Time.deltaTime * 1.5f);
			if (this.IsCanJump)
			{
				// On the ground, the step eases toward the desired one at rate 2 per second; in
				// the air it keeps its last value.
				this.oldOffset += (num3 - this.oldOffset) * Time.deltaTime * 2f;
			}
			// If this step would pass the target, a grounded runner eases toward the exact
			// remaining gap, and an airborne one turns Casper for 0.1 s instead.
			if (num2 + this.oldOffset > num)
			{
				if (this.IsCanJump)
				{
					this.oldOffset += (num - num2 - this.oldOffset) * Time.deltaTime * 2f;
				}
				else
				{
					this.SetLayer(this.layerCasper);
					this.casperTime = 0.1f;
				}
			}
			// Example: player speed 10 at 50 fps gives a limit of 0.3, so the step is clamped to
			// [-0.09, 0.3].
			this.oldOffset = Mathf.Clamp(this.oldOffset, num4 * -0.3f, num4);
			position.x = num2 + this.oldOffset;
			position.y = Mathf.Max(position.y, RUNNER_GROUND_Y);
			this.PlayTransform.position = position;
			this.visual.Run();
		}
	}

	public override void KillPlayObject()
	{
		base.KillPlayObject();
		this.Die(0f);
	}

	public void StartOvertake()
	{
		this.Sound_Alive();
	}

	public override string GetKeyName()
	{
		return "_minigame/RunnerOvertake" + this.skinID;
	}

	public override void Initialize(bool firstInit)
	{
		if (firstInit)
		{
			this.layerCasper = LayerMask.NameToLayer("Casper");
			this.layerCoins = LayerMask.NameToLayer("_obstacles/Coin");
			this.layerRunner = LayerMask.NameToLayer("_obstacles/Runner");
			this.layerShadow = LayerMask.NameToLayer("Shadow");
			this.body = this.rigidbody;
			FirstInitializationSounds();
		}
		// Every Initialize revives the runner, puts it on the Casper layer for a second, restores
		// mass and drag changed by Die, and clears leaving.
		this.dead = false;
		this.SetLayer(this.layerCasper);
		this.body.mass = 70f;
		this.body.drag = 0f;
		Vector3 position = this.PlayTransform.position;
		position.y = -3.40171f;
		this.PlayTransform.position = position;
		this.casperTime = 1f;
		this.oldOffset = 0f;
		this.goAway = false;
		if (Time.timeScale > 0f && Random.value > 0.5f)
		{
			this.Sound_Alive();
		}
	}

	private void Update()
	{
		// Any background other than INFERNO removes the runner at once.
		if (BackgroundController.Instance.CurrentBG != BackgroundType.INFERNO)
		{
			PursuitController.DelOvertakeRunner(this);
			PlayObjectStorage.GetInstance().DeactivatePlayObject(this);
			return;
		}
		if (this.casperTime > 0f)
		{
			this.casperTime -= Time.deltaTime;
			if (this.casperTime <= 0f)
			{
				this.SetLayer(this.layerRunner);
			}
		}
		if (this.dead)
		{
			if (this.lockVelocity)
			{
				this.body.velocity = Vector3.zero;
			}
			else
			{
				Vector3 velocity = this.body.velocity;
				// A dead runner may fall but never rise.
				velocity.y = Mathf.Min(0f, velocity.y);
				this.body.velocity = velocity;
			}
			Vector3 newPos = this.PlayTransform.position;
			// topY only decreases and y never drops below 2; with topY 5 and y 1, y becomes 2 and
			// so does topY.
			this.topY = (newPos.y = Mathf.Max(2f, Mathf.Min(this.topY, newPos.y)));
			if (this.dieXLerp)
			{
				// x moves from the death point up to 4 units forward over the first half of the
				// death animation, then holds.
				newPos.x = this.dieStartX + 4f * Mathf.Min(1f, this.visual.CurAnimTime / (this.visual.CurAnimLength * 0.5f));
			}
			this.PlayTransform.position = newPos;
			if (this.deadTime > 0f)
			{
				this.deadTime -= Time.deltaTime;
			}
			else if (Camera.mainCamera.transform.position.x - newPos.x > 30f && this.casperTime <= 0f)
			{
				PlayObject player = GameInfo.GetInstance().Player;
				if (this.goAway || player == null || (object)player is PlayerFall || (object)player is PlayerRevivalAnimation)
				{
					PursuitController.DelOvertakeRunner(this);
					PlayObjectStorage.GetInstance().DeactivatePlayObject(this);
					return;
				}
				Vector3 pos = this.PlayTransform.position;
				pos.x = (Camera.mainCamera.transform.position.x - 20f);
				pos.y = Mathf.Max(pos.y, RUNNER_GROUND_Y);
				this.PlayTransform.position = pos;
				// Placed 20 units behind the camera and reinitialized, the runner rejoins the
				// pursuit instead of being stored.
				this.InitializeWithComponents(false, false);
			}
		}
		else
		{
			this.Run();
			if (this.goAway)
			{
				// A leaving runner is stored once it is more than 30 units from the camera.
				if (Mathf.Abs(Camera.mainCamera.transform.position.x - this.PlayTransform.position.x) > 30f)
				{
					PursuitController.DelOvertakeRunner(this);
					PlayObjectStorage.GetInstance().DeactivatePlayObject(this);
				}
				if (PursuitController.CanSayNotAlive)
				{
					PlayObject ply = GameInfo.GetInstance().Player;
					if ((object)ply is PlayerFall && Mathf.Abs(PlayTransform.position.x - ply.PlayTransform.position.x) < 3.0f)
					{
						// Clearing the shared flag lets only one runner say this line near a
						// falling player.
						PursuitController.CanSayNotAlive = false;
						this.Sound_NotAlive();
					}
				}
			}
		}
		this.visual.isJump = !this.IsCanJump;
	}

	public void SetTargetX(float targetDistance)
	{
		this.offset = targetDistance;
	}

	private void OnCollisionEnter(Collision other)
	{
		GameObject gameObject = other.gameObject;
		if (gameObject.CompareTag("Ground"))
		{
			// LandGround fires only on the first ground contact, not when touching a second ground
			// piece.
			int num = this.groundCounter + 1;
			this.groundCounter = num;
			if (num < 2)
			{
				this.LandGround();
			}
		}
		else if (!gameObject.CompareTag("SheepHappy") || gameObject.GetComponent<SheepHappy>().IsDangerous(true))
		{
			if (Random.value > 0.35f)
			{
				this.CasperTime(0.2f);
			}
			else if (gameObject.CompareTag("SheepFly") || gameObject.CompareTag("Bull"))
			{
				this.Die(25f);
			}
			else
			{
				this.Die(0f);
			}
		}
	}

	private void OnCollisionExit(Collision other)
	{
		if (other.gameObject.CompareTag("Ground"))
		{
			this.groundCounter--;
		}
	}

	private void FirstInitializationSounds()
	{
		player = SoundsPlayer.Instance;
		// Reuses the object's existing AudioSource for falls, adding one if none exists.
		if ((this.sourceFall = this.audio) == null)
		{
			this.sourceFall = this.gameObject.AddComponent<AudioSource>();
		}
		if (this.sourceSay == null)
		{
			this.sourceSay = this.gameObject.AddComponent<AudioSource>();
		}
		if (soundRunnerFall == -2)
		{
			soundRunnerFall = player.GetFoldexIndex(SOUNDS_RUNNER_FALL);
		}
		if (soundZombieAlive == -2)
		{
			soundZombieAlive = player.GetFoldexIndex(SOUNDS_ZOMBIE_ALIVE);
		}
		if (soundZombieNotAlive == -2)
		{
			soundZombieNotAlive = player.GetFoldexIndex(SOUNDS_ZOMBIE_NOT_ALIVE);
		}
	}

	private void Sound_FallOnGround()
	{
		player.PlayFolder(this.sourceFall, soundRunnerFall, QueueType.NotEnqueueForce);
	}

	private void Sound_Alive()
	{
		player.PlayFolder(this.sourceSay, soundZombieAlive, QueueType.NotEnqueue);
	}

	private void Sound_NotAlive()
	{
		player.PlayFolder(this.sourceSay, soundZombieNotAlive, QueueType.NotEnqueueForce);
	}
}
