using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Gathered script for prefab Objects/Runner
/// Droplist
/// </summary>
public class Runner : PlayObject
{
	/// <summary>
	/// Default runner ground-y coordinate
	/// </summary>
	const float RUNNER_GROUND_Y = 1.59829f;
	
	/// <summary>
	/// Splitting line between up half and down half sides
	/// </summary>
	[SerializeField]
	float splitLine;
	
	/// <summary>
	/// Runner splash effect
	/// </summary>
	[SerializeField]
	Cmp_SplashEffect splashEffect;

	/// <summary>
	/// Model scheme
	/// </summary>
	[SerializeField]
	ModelSheme modelSheme;
	
	/// <summary>
	/// Model scheme
	/// </summary>
	[SerializeField]
	Cmp_RunnerVisual visual;
	
	/// <summary>
	/// Is this runner giant
	/// </summary>
	[SerializeField]
	bool giantRunner;

	///<summary>
	/// Activated if player kills runner
	///</summary>
	bool m_playerKiller;
	
	/// <summary>
	/// list of listeners
	/// </summary>
	List<IRunner> m_listeners = new List<IRunner>();
	
	/// <summary>
	/// Is runner in the fly
	/// </summary>
	bool m_fly;
			
	/// <summary>
	/// Layer to Casper mode
	/// </summary>
	int layerCasper;
	
	/// <summary>
	/// Layer to Runner mode
	/// </summary>
	int layerRunner;
	
	
	/// <summary>
	/// Layer to shadow (death) mode
	/// </summary>
	int layerShadow;
	
	/// <summary>
	/// Layer to Coin
	/// </summary>
	int layerCoins;
	
	/// <summary>
	/// Layer to Default
	/// </summary>
	int layerDefault;
	
	/// <summary>
	/// Game info
	/// </summary>
	GameInfo gameInfo;

	/// <summary>
	/// Self tranform
	/// </summary>
	Transform selfTransform;

	/// <summary>
	/// Rigidbody
	/// </summary>
	Rigidbody body;
	
	/// <summary>
	/// Capsule collider component
	/// </summary>
	CapsuleCollider m_collider;
	
	/// <summary>
	/// Is dead
	/// </summary>
	bool dead;
	
	/// <summary>
	/// The dies position at start
	/// </summary>
	float dieStartX;
	
	/// <summary>
	/// The top plane when die (at the time of launch teh bonus)
	/// </summary>
	float topY;

	/// <summary>
	/// lerp die position
	/// </summary>
	bool dieXLerp;

	/// <summary>
	/// Lock the velocity to fix the problems
	/// </summary>
	bool lockVelocity;

	/// <summary>
	/// the collider center for Y
	/// </summary>
	float colliderCenterY;

	/// <summary>
	/// Current collider half height.
	/// </summary>
	float colliderHalfHeight;
	
	/// <summary>
	/// IsBot
	/// </summary>
	[SerializeField]
	bool isBot;
	
	/// <summary>
	/// Skin id.
	/// </summary>
	[SerializeField]
	int skinID;
	
	/// <summary>
	/// Gets the key name.
	/// </summary>
	/// <returns>The key name.</returns>
	public override string GetKeyName()
	{
		// Pool key depends on the bot flag.
		return isBot == true ? "_obstacles/RunnerBot" : "_obstacles/Runner";
	}
		
	/// <summary>
	/// Gets a value indicating whether this instance is fly.
	/// </summary>
	/// <returns><c>true</c> if this instance is fly; otherwise, <c>false</c>.</returns>
	public bool IsFly()			
	{
		return m_fly;
	}
	
	/// <summary>
	/// Gets a value indicating whether this instance is dead.
	/// </summary>
	/// <returns><c>true</c> if this instance is dead; otherwise, <c>false</c>.</returns>
	public bool IsDead()
	{
		return dead;
	}
	
	/// <summary>
	/// Avatar
	/// </summary>
	public GameObject Avatar
	{
		get;
		set;
	}
	
	/// <summary>
	/// metka on friend runner
	/// </summary>
	bool anotherPlayer;
	
	/// <summary>
	/// Giant runners are scaled 3x on first init and react to collisions differently.
	/// </summary>
	public bool GiantRunner
	{
		get
		{
			return giantRunner;
		}
	}

	public Cmp_RunnerVisual Visual
	{
		get
		{
			return visual;
		}
	}

    /// <summary>
    /// Static; when set, every runner that dies drops a bonus, not only a friend's runner.
    /// </summary>
    public static bool dropFromAllRanners = false;

	/// <summary>
	/// Sets the another player.
	/// </summary>
	public void SetAnotherPlayer()
	{
		anotherPlayer = true;
	}
	
	/// <summary>
	/// Gets the anotherPlayer.
	/// </summary>
	public bool AnotherPlayer
	{
		get {return anotherPlayer;}
	}
	
	/// <summary>
	/// Initialize the specified firstInit.
	/// </summary>
	/// <param name="firstInit">If set to <c>true</c> first init.</param>
	public override void Initialize(bool firstInit)
	{
		if (firstInit)
		{
			selfTransform = PlayTransform;
			body = rigidbody;
			m_collider = GetComponentInChildren<CapsuleCollider>();
			colliderCenterY = m_collider.center.y;
			colliderHalfHeight = m_collider.height * 0.5f;
			gameInfo = GameInfo.GetInstance();
			layerCasper = LayerMask.NameToLayer("Casper");
			layerCoins = LayerMask.NameToLayer("_obstacles/Coin");
			layerRunner = LayerMask.NameToLayer("_obstacles/Runner");
			layerShadow = LayerMask.NameToLayer("Shadow");
			layerDefault = LayerMask.NameToLayer("Default");
			if (GiantRunner)
			{
				transform.localScale = new Vector3(3,3,1);
			}
		}

        // Each spawn starts on the Casper layer, and Run later switches between Casper and Runner.
        SetLayer(layerCasper);

		// Clears listeners so that component inits called after this one re-register without
		// duplicates.
		m_listeners.Clear();
		enabled = true;
		dead = false;
		body.mass = 70;
		body.drag = 0;

		// поставить бегуна на уровень земли
		var pos = selfTransform.position;
        pos.y = RUNNER_GROUND_Y;
		// Starts marked as flying so Jump is blocked until the first ground contact.
		m_fly = true;

		selfTransform.position = pos;
		
		anotherPlayer = false;
		m_playerKiller = false;
		lockVelocity = false;
		if (Avatar != null)
		{
			Destroy(Avatar);
		}
	}

	/// <summary>
	/// Add the listener.
	/// </summary>
	/// <param name="listener">Listener.</param>
	public void AddListener(IRunner listener)
	{
		m_listeners.Add(listener);
	}

	/// <summary>
	/// Run the specified speed.
	/// </summary>
	/// <param name="speed">Speed.</param>
	public void Run(float speed)
	{
		if (!dead)
		{
			var player = gameInfo.Player;
			// Runners more than 18 units ahead of the player are on the Casper layer; the rest are
			// on the Runner layer.
			SetLayer((player != null) && (!(player is PlayerFall)) && (player.PlayTransform.position.x + 18 < selfTransform.position.x) ? layerCasper : layerRunner);
	
	        var velocity = body.velocity;
	        velocity.x = speed;
	        body.velocity = velocity;
			foreach (IRunner listener in m_listeners)
			{
				listener.Run();
			}
    	}
	}

	/// <summary>
	/// Stop this instance.
	/// </summary>
	public void Stop()
	{
		body.velocity = Vector3.zero;
	}

	/// <summary>
	/// Jump with the specified speed.
	/// </summary>
	/// <param name="speed">Speed.</param>
	public void Jump(float speed)
	{
		// Only one jump per ground contact, because m_fly is cleared only in LandGround.
		if (m_fly)	// if runner in fly cancel
		{
			return;
		}
		m_fly = true;

		var velocity = body.velocity;
		velocity.y = speed;
		body.velocity = velocity;

		foreach (IRunner listener in m_listeners)
		{
			listener.Jump();
		}
	}

	/// <summary>
	/// Die with the specified speed and playerKiller.
	/// </summary>
	/// <param name="speed">Speed.</param>
	/// <param name="playerKiller">If set to <c>true</c> player killer.</param>
	public void Die(float speed = 0, bool playerKiller = false)
	{
		// The killer flag is kept even on repeat calls after death.
		if (playerKiller)
		{
			m_playerKiller = playerKiller;
		}		
		// Death effects run once; later hits are ignored.
		if (!dead)
		{
            splashEffect.Lock();
			GetComponent<Cmp_FakeRun>().TargetX = -1.0f;
			dead = true;
			// Runner is thrown forward and down; speed 0 or less uses the default 15.
			body.velocity = speed > 0.0f ? new Vector3(speed, -25, 0) : new Vector3(15, -25, 0);
			body.drag = 1.4f;
			body.mass = 150;
			SetLayer(layerShadow);
			var pos = selfTransform.position;
			// The special bonus is disabled outside events before the drop is made.
			if (anotherPlayer || dropFromAllRanners)
			{
				if (!EventTimer.IsEvent) { DropRandomizer.Instance.SetEnableBonus(DropRandomizer.DropBonusType.SPECIAL, false);}
				DropBonus.Instance.CreateBonus(pos, DropRandomizer.DropBonusType.NOTHING);
                MultiplierManager.FriendKillComplete();
            }

			// сохранить данные для плавного извлечения и увода
	        topY = pos.y;
	   		dieStartX = pos.x;
			// Horizontal slide is only applied if the runner dies on the ground.
			dieXLerp = !IsFly();

			gameInfo.AddDeadRunner(1);
	
			foreach (IRunner listener in m_listeners)
			{
				listener.Die();
			}
		}
	}

	/// <summary>
	/// KIll the play object.
	/// </summary>
	public override void KillPlayObject()
	{
		base.KillPlayObject();
        // Die(0) follows base.KillPlayObject.
        Die(0);
	}

	/// <summary>
	/// Lands the
	/// ground.
	/// </summary>
	public void LandGround()
	{
	    Vector3 pos = PlayTransform.position;
	    // Contacts below ground height are ignored, so side hits with the ground never count as a
	    // landing.
	    if (pos.y < Ground.GetInstance().GetHeighGround())
	    {
	        return;
	    }
	    m_fly = false;
	
	    // если не мертв, то оповестить слушателей
	    if (!dead)
	    {
	        var enumerator = m_listeners.GetEnumerator();
	        while (enumerator.MoveNext())
	        {
	            enumerator.Current.LandGround();
	        }
	    }
	}

	/// <summary>
	/// Determines whether this instance is up side the specified y.
	/// </summary>
	/// <returns><c>true</c> if this instance is up side the specified y; otherwise, <c>false</c>.</returns>
	/// <param name="y">The y coordinate.</param>
	public bool IsUpSide(float y)
	{
		// Split is centre plus splitLine half-heights; for example splitLine 0 gives the collider
		// centre.
		return y > selfTransform.position.y + (colliderCenterY + colliderHalfHeight * splitLine);
	}

	/// <summary>
	/// Falls the on ground.
	/// сообщить что пора отыграть анимацию падения
	/// </summary>
	public void FallOnGround()
	{
		lockVelocity = true;
		foreach (IRunner listener in m_listeners)
		{
			listener.FallOnGround();
		}
	}
	
	/// <summary>
	/// Ends the death.
	/// </summary>
	public void EndDeath()
	{

	}

	/// <summary>
	/// Raises the late update event.
	/// </summary>
	void LateUpdate()
	{
		if (dead)
		{
            Debug.DrawLine(selfTransform.position + new Vector3(-1, 0), selfTransform.position + new Vector3(-1, -20, 0));
            RaycastHit hInfo;
            // Over a hole the corpse goes to the Default layer; otherwise it slides 4 units across
            // the first half of the animation.
            bool isHole = Physics.Raycast(selfTransform.position + new Vector3(1, 0), new Vector3(0f, -1f, 0f), out hInfo, 20f) && hInfo.transform.CompareTag("Hole");
            if (isHole)
            {
                SetLayer(layerDefault);
            }
            else
            {
                var pos = selfTransform.position;
                if (dieXLerp && modelSheme != null)
                {
                    pos.x = dieStartX + 4f * Mathf.Min(1.0f, modelSheme.GetCurAnimTime() / (modelSheme.GetCurAnimLenght() * 0.5f));
                }
                selfTransform.position = pos;
            }
		}
	}

	/// <summary>
	/// Deactivate this instance.
	/// </summary>
	public override void Deactivate()
	{
		base.Deactivate();
		// In INFERNO a runner killed by the player spawns an overtake runner whose prefab is
		// chosen by skinID.
		if (m_playerKiller && BackgroundController.Instance.CurrentBG == BackgroundType.INFERNO && PursuitController.CanAddOvertakeRunner)
		{
			PursuitController.AddOvertakeRunner((OvertakeRunner)PlayObjectStorage.GetInstance().CreatePlayObjectByName("_minigame/RunnerOvertake" + skinID,
				PlayTransform.position, Quaternion.identity, null, false));
		}
		if (Avatar != null)
		{
			Destroy(Avatar);
		}
	}
}
