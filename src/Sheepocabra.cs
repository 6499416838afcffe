/*
 * A pooled night obstacle that hops using rigidbody physics and turns toward the player. When it
 * lands while descending and facing right, it enters chase mode. In chase mode the rigidbody is
 * frozen and Update moves the transform by hand: it trails the player by a gap that keeps growing,
 * integrates its own gravity, and clamps to a fixed ground height unless a Hole is below. Each
 * landing plays the otskok animation, and the end of that animation's cycle fires the next Jump
 * through AnimCycleEvent. Day or sunrise kills it, and the end of the death animation returns it
 * to the pool.
 */
using UnityEngine;

public class Sheepocabra : PlayObject, IAnimEventListener
{
	private enum Direction
	{
		Left,
		Right,
	}

    public float JUMP_SPEED = 30f;
    public float JUMP_SPEED_LEFT = -2f;
    public float JUMP_SPEED_RIGHT = 13f;
    public float JUMP_FAKE_SPEED = 7.0f;

    public float distToPlayer = 2f;
    public float slowdownSpeed = 2f;
    private const float INVULNERABLE_TIME = 0f;

	/// <summary>
	/// Shared by all instances. It is incremented when an instance first enters chase mode, and the
	/// chase voice line plays only when the count becomes 1.
	/// </summary>
	public static int chaseCount;

    /// <summary>
    /// The world height used as ground in chase mode, where physics no longer moves the body.
    /// </summary>
    private const float GROUND_Y = 2.371322f;

	private const string ANIM_JUMP_IN = "jumpIn";
	private const string ANIM_JUMP_DOWN = "jumpDown";
	private const string ANIM_OTSKOK = "otskok";
    private const string ANIM_IN_SOLRIZO = "inSolrizo";
    private const string ANIM_ROTATE = "rotate";
    private const string ANIM_DEAD = "dead";
    private const string ANIM_DEAD_POON = "deadPoon";
	private const string SOUNDS_SHEEPOCABRA_DEAD = "Hermes/SheepHide";
    private const string SOUNDS_SHEEPOCABRA_DEAD2 = "Hermes/SheepShow";
	private const string SOUNDS_SHEEPOCABRA_CHASE = "Hero/JumpOn/Hysteric/hero_emo_panic_05";
	private const string SOUNDS_SHEEPOCABRA_VIEW = "Hero/Sheepokabra";
	private const string SOUNDS_SHEEPOCABRA_CHEW = "Objects/Sheepokabra";

	/// <summary>
	/// The value -2 marks a sound index not yet looked up. The first instance to initialize
	/// resolves each index, and all instances share the result.
	/// </summary>
	private static int soundSheepocabraDead = -2;
	private static int soundSheepocabraDead2 = -2;
	private static int soundSheepocabraChew = -2;
	private static int soundSheepocabraView = -2;


	private AudioSource audioSource;
	private AudioSource audioSource2;

	//расстояние до игрока
	private float currentDistToPlayer;

	//режим погони
	private bool chaseMode;
	//модель барашкобры
	public ModelSheme sheepocabraModel;
	// Полёт или ходьба
	private bool m_isFly;
	// Если true, то объект находится в состоянии смерти.
	private bool dead;

	private int layerCasper;
	private int layerSheepocabra;
	private int layerDefault;

	private Rigidbody body;
	private CapsuleCollider capsule;
	private Transform selfTransform;
    private Transform playerTrans;
    
	private Direction dir;

	/// <summary>
	/// Vertical speed stored at the last rise or fall transition. Update compares its sign to
	/// detect direction changes, and LandGround requires it to be negative.
	/// </summary>
	private float yVel;
	/// <summary>
	/// Vertical speed integrated by hand, used in chase mode in place of the rigidbody's speed.
	/// </summary>
	private float yCurrVel;
	private float xCurrVel;

	private GameInfo gameInfo;
	private PlayObjectStorage storage;

	private float currTurn;
    private float nTurn;

	//true - первый прыжок в режиме погони
	private bool firstChaseJump;

	//true - если SheepoCabr в секрете, чтоб CheckLayer не мешал
	private bool inHole;

	//true - если барашкобра в режиме погоня и падает
	private bool isDown;
	
	//true - если это первая ночь
	public static bool firstNight;

	public override string GetKeyName()
	{
		return "_obstacles/Sheepocabra";
	}

	public override void Initialize(bool firstInit)
	{		
		// Does nothing outside play mode.
		if (!Application.isPlaying)
		{
			return;
		}

		if (firstInit)
		{
            body = rigidbody;
            capsule = collider as CapsuleCollider;

            sheepocabraModel.AddCycleEvent(ANIM_JUMP_IN, this);
            sheepocabraModel.AddCycleEvent(ANIM_JUMP_DOWN, this);
            sheepocabraModel.AddCycleEvent(ANIM_OTSKOK, this);
            sheepocabraModel.AddCycleEvent(ANIM_IN_SOLRIZO, this);
            sheepocabraModel.AddCycleEvent(ANIM_ROTATE, this);
            sheepocabraModel.AddCycleEvent(ANIM_DEAD, this);
            sheepocabraModel.AddCycleEvent(ANIM_DEAD_POON, this);
            layerDefault = LayerMask.NameToLayer("Default");
			layerCasper = LayerMask.NameToLayer("Casper");
			layerSheepocabra = LayerMask.NameToLayer("_other/SheepFly");

			selfTransform = transform;
			gameInfo = GameInfo.GetInstance();
			storage = PlayObjectStorage.GetInstance();

			// Expects at least two AudioSource components: the first plays chewing and the first
			// death sound, the second plays the other death sound.
			AudioSource[] uiSources = GetComponents<AudioSource>();
			audioSource = uiSources[0];
			audioSource2 = uiSources[1];
            if (Sheepocabra.soundSheepocabraDead == -2)
            {
                Sheepocabra.soundSheepocabraDead = SoundsPlayer.Instance.GetFoldexIndex(SOUNDS_SHEEPOCABRA_DEAD);
            }
            if (Sheepocabra.soundSheepocabraDead2 == -2)
            {
                Sheepocabra.soundSheepocabraDead2 = SoundsPlayer.Instance.GetFoldexIndex(SOUNDS_SHEEPOCABRA_DEAD2);
            }
			if (Sheepocabra.soundSheepocabraChew == -2)
			{
				Sheepocabra.soundSheepocabraChew = SoundsPlayer.Instance.GetFoldexIndex(SOUNDS_SHEEPOCABRA_CHEW);
			}
			if (Sheepocabra.soundSheepocabraView == -2)
			{
				Sheepocabra.soundSheepocabraView = SoundsPlayer.Instance.GetFoldexIndex(SOUNDS_SHEEPOCABRA_VIEW);
			}
		}

		// Reset on every reuse from the pool: gravity on, only rotation and Z frozen, alive and
		// airborne, on the Casper layer, facing left, with all chase state cleared.
		body.velocity = Vector3.zero;
		body.useGravity = true;
		body.constraints = RigidbodyConstraints.FreezeRotation
		 | RigidbodyConstraints.FreezePositionZ;

		dead = false;
		m_isFly = true;
        sheepocabraModel.Play(ANIM_JUMP_DOWN);
        SetLayer(layerCasper);

        currTurn = 1f;
        nTurn = currTurn;
        playerTrans = GameInfo.GetInstance().Player.transform;
		yVel = 0f;
		yCurrVel = 0f;
		xCurrVel = 0f;
		currentDistToPlayer = distToPlayer;
		chaseMode = false;
		firstChaseJump = false;
		inHole = false;
		selfTransform.localScale = new Vector3(1f, 1f, 1f);

		dir = Direction.Left;
		// The view voice line plays for the spawn that finds firstNight set at Night or
		// BeforeNight. The flag is then cleared, so later spawns stay silent until it is set
		// again.
		if (Sheepocabra.firstNight && BackgroundController.Instance.CurrentNychthemeron() == SkyState.Night || 
			Sheepocabra.firstNight && BackgroundController.Instance.CurrentNychthemeron() == SkyState.BeforeNight)
		{
			SoundsPlayer.Instance.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceReplic, Sheepocabra.soundSheepocabraView);
			Sheepocabra.firstNight = false;
		}
	}

	/// Юнит прыгает в воздухе?
	public bool IsFly() { return m_isFly; }

	/// прыгнуть на высоту y и лететь по горизонтале со скоростью x.
	public void Jump(float vx, float vy)
	{		
		//если умерли не прыгаем
		if (dead)
		{
			return;
		}
		m_isFly = true;
		// In chase mode the body is frozen, so the speeds go to the hand integrators and isDown
		// arms the one-time fall animation in Update. Otherwise the rigidbody velocity is set
		// directly.
		if (chaseMode)
		{
			yCurrVel = vy;
			xCurrVel = vx;
			isDown = true;
		}
		else
		{
			Vector3 tmpVel = body.velocity;
			tmpVel.y = vy;
			tmpVel.x = vx;
			body.velocity = tmpVel;
		}

		// A rotate animation that is playing is not interrupted.
		if (!dead && !sheepocabraModel.IsPlaying(ANIM_ROTATE))
        {
            sheepocabraModel.Play(ANIM_JUMP_IN);
        }
	}

	// развернуть спрайт
	private void Turn(float t)
	{
		//если умерли не разворачиваем
		if (dead || chaseMode)
		{	
			return;
		}
        selfTransform.localScale = new Vector3(t, 1f, 1f);
	} 

	// установить горизонтальную скорость
	public void SetXVelocity(float vx)
	{
		//если умерли не изменяем скорость
		if (dead)
		{
			return;
		}

		Vector3 tmpVel = body.velocity;
		tmpVel.x = vx;
		body.velocity = tmpVel;
	}

	public override void KillPlayObject()
	{
		base.KillPlayObject();
		Die();
	}

    private void Update()
    {
        if (!Application.isPlaying)
        {
            return;
        }
		if (dead)
		{
			return;
		}

		// Day or sunrise kills it even while chasing, because Die(true) skips the chase guard.
		switch (BackgroundController.Instance.CurrentNychthemeron())
		{
			case SkyState.Day:
			case SkyState.Sunrise:
				Die(true);
				break;
		}

        playerTrans = GameInfo.GetInstance().Player.transform;

        #region визуалка

        CheckLayer();

        PlayObject player = gameInfo.Player;
		//если мы в воздухе и находимся левее игрока ставим правой ориентации
		if (playerTrans.position.x > this.selfTransform.position.x && 
			player != null && !(player is PlayerFall))
		{
			if (dir == Direction.Left)
			{
				Turn(-1f);
				dir = Direction.Right;
				if (IsFly())
				{
					SetXVelocity(JUMP_FAKE_SPEED);
				}
			}
		}
		else
		{
			if (dir == Direction.Right)
			{
				Turn(1f);
				dir = Direction.Left;
			}
		}

		// Edge detection on the body's vertical speed. Rising while the stored yVel is at or below
		// zero records the new speed. Falling while the stored yVel is at or above zero plays the
		// fall animation and chew sound, then records the speed. Storing yVel stops either branch
		// from repeating every frame.
		if (body.velocity.y > 0.01 && yVel <= 0f &&
            !sheepocabraModel.IsPlaying(ANIM_ROTATE))
        {
			if (chaseMode)
			{
				yVel = yCurrVel;
			}
			else
			{
				yVel = body.velocity.y;
			}
        }
        else if (body.velocity.y < -0.01f && yVel >= 0f)
        {
			if (!dead)
			{
				sheepocabraModel.Play(ANIM_JUMP_DOWN);				
				SoundsPlayer.Instance.PlayFolder(audioSource, Sheepocabra.soundSheepocabraChew, QueueType.NotEnqueueForce);
			}
			if (chaseMode)
			{
				yVel = yCurrVel;
			}
			else
			{
				yVel = body.velocity.y;
			}
        }

		// Chase movement: horizontally it stays currentDistToPlayer behind the player, except
		// during the first chase jump, when it advances by xCurrVel but never past that point.
		// Vertically yCurrVel is integrated.
		if (chaseMode) 
		{
			//позиция барашкобра
			Vector3 pos = selfTransform.position;
			//если мы в воздухе(первый прыжок)
			//в противном случае стоим
			if (!(player is PlayerFall))
			{
				if (firstChaseJump) 
				{
					pos.x += xCurrVel * Time.deltaTime;
					// For example, with the player at x 50 and a gap of 2, x is capped at 48.
					pos.x = Mathf.Min (pos.x, playerTrans.position.x - currentDistToPlayer);
				} 
				else 
				{
					pos.x = playerTrans.position.x - currentDistToPlayer;
				}
			}

			pos.y += yCurrVel * Time.deltaTime;
			// At or below ground level, a ray cast up to 20 units downward looks for a Hole. Over
			// a hole, inHole stops all later clamping, so it keeps falling. Otherwise it is
			// clamped to GROUND_Y and lands if it is still flying.
			if (pos.y <= GROUND_Y && !inHole)
			{				
				RaycastHit hit;
				bool isHit;
				isHit = Physics.Raycast(pos, new Vector3(0f, -1f, 0f), out hit, 20f);
				if (isHit && hit.transform.CompareTag("Hole") )
				{
					inHole = true;
					selfTransform.position = pos;
				}
				else 
				{
					pos.y = Mathf.Max(pos.y, GROUND_Y);
					selfTransform.position = pos;
					// Exact equality holds here because the Max clamp set the value to GROUND_Y.
					if (m_isFly && pos.y == GROUND_Y)
					{
						LandGround();
					}
				}

			} 
			else 
			{
				selfTransform.position = pos;
            }
            // The fall animation and chew sound play once per chase jump, on the first frame after
            // a Jump in which yCurrVel turns negative.
            if (yCurrVel < 0f && isDown)
            {
                isDown = false;
                sheepocabraModel.Play(ANIM_JUMP_DOWN);
				SoundsPlayer.Instance.PlayFolder(audioSource, Sheepocabra.soundSheepocabraChew, QueueType.NotEnqueueForce);
			}
			// The gap widens by slowdownSpeed each second; for example, starting from 2 at 2 per
			// second gives 8 after 3 seconds.
			currentDistToPlayer += slowdownSpeed * Time.deltaTime;
		}
		// Gravity is integrated on every live frame, even outside chase mode; LandGround
		// overwrites the value from the body when a chase begins.
		yCurrVel += Physics.gravity.y * Time.deltaTime;

		#endregion
	}

	public void CheckLayer()
	{
		if (dead || chaseMode)
		{
			return;
		}

		PlayObject player = gameInfo.Player;
		//если игрок далеко левее барашкобры устанавливаем Layer каспер, в противном случае SheepFly
		if (player != null && !(player is PlayerFall) &&
			player.PlayTransform.position.x + 18f < this.PlayTransform.position.x)
		{
			SetLayer(layerCasper);
		}
		else
		{
			SetLayer(layerSheepocabra);
		}
	}

	public void Die(bool sunrise = false)
	{
		if (!dead)
		{
			// Ordinary kills are ignored during a chase; only the sunrise path ends one.
			if(!sunrise && chaseMode)
			{
				return;
			}
			SoundsPlayer.Instance.PlayFolder(audioSource, Sheepocabra.soundSheepocabraDead, QueueType.NotEnqueueForce);
			SoundsPlayer.Instance.PlayFolder(audioSource2, Sheepocabra.soundSheepocabraDead2, QueueType.NotEnqueueForce);
			dead = true;
			// Death stops motion and gravity. The end of the deadPoon animation's cycle later
			// returns it to the pool through Hide.
			SetLayer(layerDefault);

			body.velocity = Vector3.zero;
			body.useGravity = false;
			sheepocabraModel.Play(ANIM_DEAD_POON);
		}
    }

	public override void Deactivate()
	{
		if (chaseMode)
		{
			chaseCount--;
			chaseMode = true;
		}
	}

	#region visualUpdate

	/// спрятать обратно в пул.
	public void Hide()
	{
		storage.DeactivatePlayObject(this);
	}

	public void LandGround()
	{
		if (dead)
		{
			 return;
		}
		// Only a landing while descending counts, judged by the stored yVel.
		if (yVel < -0f)
		{
			// Landing while facing right starts or continues a chase. The first entry counts
			// toward chaseCount, plays the chase line if this is the only chaser, and sets
			// firstChaseJump. All rigidbody positions are then frozen so Update drives the motion.
			if (dir == Direction.Right)
			{
				SetLayer(layerDefault);
				firstChaseJump = false;
				if (!chaseMode)
				{
					++Sheepocabra.chaseCount;
					firstChaseJump = true;
					if (Sheepocabra.chaseCount == 1)
					{
						SoundsPlayer.Instance.PlayClip(PlayerSourcesStorage.Instance.AudioSourceReplic, 
							    Sheepocabra.SOUNDS_SHEEPOCABRA_CHASE, QueueType.Enqueue);
					}
				}
				chaseMode = true;
				isDown = false;
				yCurrVel = body.velocity.y;
				body.constraints = RigidbodyConstraints.FreezeRotation |
                    RigidbodyConstraints.FreezePositionZ |
                    RigidbodyConstraints.FreezePositionY |
                    RigidbodyConstraints.FreezePositionX;
			}
			m_isFly = false;
			body.velocity = Vector3.zero;
			Vector3 pos = selfTransform.position;
			// The dust splash spawns GROUND_Y below the current position.
			pos.y -= GROUND_Y;
			EffectManager.Instance.SpawDustSplash(pos, 0.013f, null, true);
            // The end of the otskok animation's cycle triggers the next jump in AnimCycleEvent.
            if (!dead && !sheepocabraModel.IsPlaying(ANIM_OTSKOK))
            {
                sheepocabraModel.Play(ANIM_OTSKOK);
            }
		} 
	}
	  
    //функции вызывемые в конце анимации
    public void AnimEvent(string eventName, ModelSheme mdScheme)
    {
    }

    public void AnimCycleEvent(string animName, ModelSheme mdScheme)
    {
        switch (animName)
        {
            // Facing right, it jumps right at 13. Facing left, it drifts left at -2 while the
            // player is present, or jumps left at -13 when the player is a PlayerFall. The
            // vertical speed is always JUMP_SPEED.
            case ANIM_OTSKOK:
                if (dir == Direction.Right)
	            {
		            Jump(JUMP_SPEED_RIGHT, JUMP_SPEED);
	            }
	            else
	            {
		            PlayObject player = gameInfo.Player;
		            if (player != null && !(player is PlayerFall))
		            {
		                Jump(JUMP_SPEED_LEFT, JUMP_SPEED);
		            }
		            else
		            {
						Jump(-JUMP_SPEED_RIGHT, JUMP_SPEED);
		            }
	            }
            break;
            case ANIM_DEAD_POON:
                // After the death animation completes a cycle, the object goes back to the pool.
                Hide();
                break;
        }
    }
    #endregion
}
