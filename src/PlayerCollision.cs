/*
 * Turns Unity physics and trigger events on the player into gameplay outcomes. Each event is
 * routed by the other object's tag to one Player_ handler, which either bounces the player off the
 * object (Jump plus a combo point), mounts it as a rider, or kills the player with DieOf. Per-tag
 * hit counters on GameInfo are raised in OnCollisionEnter before the handler runs, and most
 * handlers end by reporting the tag through CollisionWith. Initialize must run before any physics
 * event, because every handler goes through the cached Player component.
 */
using UnityEngine;

public class PlayerCollision : ComponentBase
{
    /// <summary>
    /// Upward speeds passed to Player.Jump: 20 is the normal bounce, 25 is used after landing on a
    /// PowerLifterBag and 28 after landing on a SheepFly_Ground object.
    /// </summary>
    public const float JUMP_SPEED = 20f;
    public const float JUMP_SPEED_SHEEP_BAG = 25f;
    public const float JUMP_SPEED_SHEEP_ROPE = 28f;
    /// <summary>
    /// Cached by Initialize and dereferenced by nearly every handler without a null check, so a
    /// collision that arrives before Initialize would throw.
    /// </summary>
    private Player m_player;
    private PlayerSounds m_playerSounds;

    /// <summary>
    /// Reads both components from playObject; firstInit is not used, so repeated initialisation
    /// simply fetches them again.
    /// </summary>
    public override void Initialize(bool firstInit)
    {
        m_player = playObject.GetComponent<Player>();
        m_playerSounds = playObject.GetComponent<PlayerSounds>();
    }

    /// <summary>
    /// Runs on every physics step while the contact lasts, so a SheepBag that was locked when first
    /// touched can still be mounted as soon as SheepBag.IsLock() turns false.
    /// </summary>
    void OnCollisionStay(Collision other)
    {
        GameObject obj = other.gameObject;
        if (obj.CompareTag("SheepBag"))
        {
            Player_SheepBag(obj);
        }
    }

    void OnCollisionExit(Collision other)
    {

    }

    /// <summary>
    /// The two checks are separate ifs rather than an else chain, but a single object carries one
    /// tag, so at most one of them fires.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        GameObject obj = other.gameObject;
        if (obj.CompareTag("Hole"))
        {
            Player_Hole(obj);
        }

        if (obj.CompareTag("HoleRight"))
        {
            Player_HoleRight(true);
        }
    }

    /// <summary>
    /// Leaving a HoleRight trigger passes false to StopVelocity, undoing the true passed on entry.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        GameObject obj = other.gameObject;
        if (obj.CompareTag("HoleRight"))
        {
            Player_HoleRight(false);
        }
    }

    /// <summary>
    /// Reads contacts[0] without a length check, so it relies on Unity reporting at least one
    /// contact for a collision enter.
    /// </summary>
    void OnCollisionEnter(Collision other)
    {
        GameObject obj = other.gameObject;
        // The loop below keeps the lowest contact: with contact heights 1.2 and 0.8, point ends at
        // the 0.8 contact, and Runner, OvertakeRunner, BullMan and PowerLifterBag handlers receive
        // that point.
        Vector3 point = other.contacts[0].point;
        // В корзине две коллизии с одной стороны - ставим минимальную
        for (int i = 1; i < other.contacts.Length; i++)
        {
            if (other.contacts[i].point.y < point.y)
            {
                point = other.contacts[i].point;
            }
        }

        // This chain and the next both test the same single tag, so only one branch across both
        // chains can match; Ground and SheepHappy raise no counter here.
        if (obj.CompareTag("Ground"))
        {
            Player_Ground(obj);
        }
        else if (obj.CompareTag("Sheep"))
        {
            GameInfo.GetInstance().SheepCollision++;
            Player_Sheep(obj);
        }
        else if (obj.CompareTag("SheepHappy"))
        {
            GameInfo.GetInstance().SheepCollision++;
            Player_SheepHappy(obj);
        }

        if (obj.CompareTag("Kentaurus"))
        {
            // isHead comes only from the first contact's collider on the other object, not from
            // the lowest contact chosen above.
            Player_Kentaurus(obj, other.contacts[0].otherCollider.tag == "KentaurusHead" ? true : false);
        }
        else if (obj.CompareTag("Sheepocabra"))
        {
            Player_Sheepocabra(obj);
        }
        else if (obj.CompareTag("Cyclopus"))
        {
            Player_Cyclopus(obj);
        }
        else if (obj.CompareTag("Minotaurus"))
        {
            Player_Minotaurus(obj);
        }
        else if (obj.CompareTag("Barrier"))
        {
            GameInfo.GetInstance().BarrierCollision++;
            Player_Barrier(obj);
        }
        else if (obj.CompareTag("Runner"))
        {
            GameInfo.GetInstance().RunnerCollision++;
            // A runner whose object name starts with 'O' is handled as an OvertakeRunner; any
            // other runner name goes to the ordinary Runner handler.
            if (obj.name[0] == 'O')
                Player_OvertakeRunner(obj, point);
            else
                Player_Runner(obj, point);
        }
        else if (obj.CompareTag("BullMan"))
        {
            GameInfo.GetInstance().BullmanCollision++;
            Player_BullMan(obj, point);
        }
        else if (obj.CompareTag("Bull"))
        {
            GameInfo.GetInstance().BullCollision++;
            // Each contact is checked on its own, so a hit with several contacts calls a handler
            // once per contact, possibly mixing both branches.
            for (int i = 0; i < other.contacts.Length; ++i)
            {
                GameObject thisObject = other.contacts[i].thisCollider.gameObject;

                // thisCollider is the player-side collider in the contact; when a child whose name
                // starts with "Sheepo" touches the bull while the player is not flying, the
                // sheepocabras on the head are removed instead of mounting the bull.
                if (!m_player.IsFly() && thisObject.name.StartsWith("Sheepo"))
    				Player_Bull_Sheepocabra();
                else
					Player_Bull(obj);
            }
        }
        else if (obj.CompareTag("PowerLifter"))
        {
            GameInfo.GetInstance().PowerlifterCollision++;
            Player_PowerLifter(obj);
        }
        else if (obj.CompareTag("PowerLifterBag"))
        {
            GameInfo.GetInstance().PowerlifterBagCollision++;
            Player_PowerLifterBag(obj, point);
        }
        else if (obj.CompareTag("PowerLifterStick"))
        {
            GameInfo.GetInstance().PowerlifterStickCollision++;
            Player_PowerLifterStick(obj);
        }
        else if (obj.CompareTag("SheepBag"))
        {
            GameInfo.GetInstance().SheepBagCollision++;
            Player_SheepBag(obj);
        }
        else if (obj.CompareTag("Ropers"))
        {
            GameInfo.GetInstance().RopersCollision++;
            Player_Ropers(obj);
        }
        else if (obj.CompareTag("SheepRope"))
        {
            GameInfo.GetInstance().SheepRopeCollision++;
            Player_SheepRope(obj);
        }
        else if (obj.CompareTag("SheepFly"))
        {
            GameInfo.GetInstance().SheepFlyCollision++;
            Player_SheepFly(obj);
        }
        else if (obj.CompareTag("SheepFly_Ground"))
        {
            GameInfo.GetInstance().SheepFlyGroundCollision++;
            Player_SheepFlyGround(obj);
        }
        else if (obj.CompareTag("HighScoreStatue"))
        {
            GameInfo.GetInstance().StatueCollision++;
            Player_Statue(obj);
        }
        else if (obj.CompareTag("StatueHead"))
        {
            GameInfo.GetInstance().StatueCollision++;
            Player_StatueHead(obj);
        }
        else if (obj.CompareTag("BigBarrier"))
        {
            GameInfo.GetInstance().BigBarrierCollision++;
            Player_BigBarrier(obj);
        }
    }
    
	/// <summary>
	/// The BigBarrier component sits on the parent of the tagged collider, so the tag must be on a
	/// child object.
	/// </summary>
	void Player_BigBarrier(GameObject obj)
	{
		m_player.DieOf(obj.transform.parent.GetComponent<BigBarrier>());
	}
	
    void Player_Ground(GameObject obj)
    {
        // Touching ground only asks the player to re-evaluate its flying state; nothing else
        // changes.
        m_player.CheckIsFlying();
    }

    /// <summary>
    /// The player mounts the sheep when the last step was moving down, when flying, or while the
    /// land-ground timeout is active; any other contact, such as running into it on the ground,
    /// kills the player and turns the sheep into a corpse.
    /// </summary>
    void Player_Sheep(GameObject obj)
    {
        ObjectiveController.Instance.ChangeProgressByGroup("SheepHit", 1);
        Sheep sheep = obj.GetComponent<Sheep>();
        if (m_player.m_lastStepSpeedY < 0 || m_player.IsFly() || m_player.IsLandGroundTimeout)
        {
            // The active check guards only the mounting path; the death path below runs even when
            // the player object is inactive.
            if (m_player.gameObject.active)
            {
                m_player.ChangeToSheepRider(sheep.transform.position, sheep.GetColliderBottom(), PlayerSheepRider.SheepTypeEnum.SHEEP);
                sheep.Ride();
            }
        }
        else
        {
            m_player.DieOf(sheep);
            sheep.ChangeToCorpseSheep();
        }
        m_player.CollisionWith(obj.tag);
    }

    /// <summary>
    /// Unlike an ordinary sheep, this one is always mounted (as SMALL_SHEEP) when the player is
    /// active, regardless of speed or flying state.
    /// </summary>
    void Player_SheepHappy(GameObject obj)
    {
        ObjectiveController.Instance.ChangeProgressByGroup("SheepHit", 1);
        SheepHappy sheep = obj.GetComponent<SheepHappy>();
        if (m_player.gameObject.active)
        {
            m_player.ChangeToSheepRider(sheep.transform.position, sheep.GetColliderBottom(), PlayerSheepRider.SheepTypeEnum.SMALL_SHEEP);
            sheep.Ride();
        }
        m_player.CollisionWith(obj.tag);
    }

    /// <summary>
    /// Outcomes while flying: a head hit kills the Kentaurus and bounces, a body hit with the
    /// Kentaurus higher than the player kills both, otherwise the player mounts it; touching it
    /// while not flying kills both.
    /// </summary>
    void Player_Kentaurus(GameObject obj, bool isHead)
    {
        Kentaurus kentaurus = obj.GetComponent<Kentaurus>();
        // Falls back to the parent because the tagged collider may be a child such as the head.
        if (kentaurus == null) kentaurus = obj.transform.parent.GetComponent<Kentaurus>();

        if (m_player.IsFly())
        {
            if (m_player.gameObject.active)
            {
                if (isHead)
                {
                    kentaurus.Die(true);
                    m_player.Jump(JUMP_SPEED);
                    ComboManager.GetInstance().AddPoint();
                }
                else if (kentaurus.transform.position.y > m_player.transform.position.y)
                {
                    m_player.DieOf(kentaurus);
                    kentaurus.Die(true);
                }
                else
                {
                    kentaurus.Ride();
                    // No collider bottom is queried here; the rider's base is taken as 0.7 below
                    // the Kentaurus position.
                    m_player.ChangeToSheepRider(kentaurus.transform.position, kentaurus.transform.position.y - 0.7f, PlayerSheepRider.SheepTypeEnum.SHEEP);
                }
            }
        }
        else
        {
            m_player.DieOf(kentaurus);
            kentaurus.Die(true);
        }
        m_player.CollisionWith(obj.tag);
    }

    /// <summary>
    /// Landing from above while flying kills the Sheepocabra and bounces; otherwise it is added to
    /// the head if the controller has room, or killed when Scratche is set; if neither holds, only
    /// the tag is reported.
    /// </summary>
    void Player_Sheepocabra(GameObject obj)
    {
        Sheepocabra sheepocabra = obj.GetComponent<Sheepocabra>();
        if (m_player.IsFly())
        {
            if (m_player.gameObject.active)
            {
                if (m_player.transform.position.y > sheepocabra.transform.position.y) // сверху
                {
                    sheepocabra.Die();
                    m_player.Jump(JUMP_SPEED);
                    ComboManager.GetInstance().AddPoint();
                }
                else if (SheepocabraOnHeadController.Instance.CanAdd)
                {
					m_player.AddSheepocabra();
					sheepocabra.Hide();
                }
                else if (SheepocabraOnHeadController.Instance.Scratche)
                {
					sheepocabra.Die();
                }
            }
        }
        else if (SheepocabraOnHeadController.Instance.CanAdd)
		{
			m_player.AddSheepocabra();
			sheepocabra.Hide();
		}
        else if (SheepocabraOnHeadController.Instance.Scratche)
        {
			sheepocabra.Die();
		}
        m_player.CollisionWith(obj.tag);
    }
    /// <summary>
    /// The active check wraps only the winning branch, so a low contact while flying and any ground
    /// contact kill the player and make the Cyclopus rush.
    /// </summary>
    void Player_Cyclopus(GameObject obj)
    {
        Cyclopus cyclopus = obj.GetComponent<Cyclopus>();
        if (m_player.IsFly())
        {
            if (m_player.transform.position.y > cyclopus.transform.position.y)
            {
                if (m_player.gameObject.active)
                {
                    cyclopus.Die();
                    m_player.Jump(JUMP_SPEED);
                    ComboManager.GetInstance().AddPoint();
                }
            }
            else
            {
                m_player.DieOf(cyclopus);
                cyclopus.Rush();
            }
        }
        else
        {
            m_player.DieOf(cyclopus);
            cyclopus.Rush();
        }
        m_player.CollisionWith(obj.tag);
    }
    /// <summary>
    /// Same rule as the Cyclopus handler: only a flying player whose position is above the
    /// Minotaurus wins.
    /// </summary>
    void Player_Minotaurus(GameObject obj)
    {
        Minotaurus minotaurus = obj.GetComponent<Minotaurus>();
        if (m_player.IsFly())
        {
            if (m_player.transform.position.y > minotaurus.transform.position.y)
            {
                if (m_player.gameObject.active)
                {
                    minotaurus.DieFromPlayer();
                    m_player.Jump(JUMP_SPEED);
                    ComboManager.GetInstance().AddPoint();
                }
            }
            else
            {
                m_player.DieOf(minotaurus);
                minotaurus.Rush();
            }
        }
        else
        {
            m_player.DieOf(minotaurus);
            minotaurus.Rush();
        }
        m_player.CollisionWith(obj.tag);
    }

    /// <summary>
    /// Here the tag is reported before DieOf, the reverse of the order used by the other handlers.
    /// </summary>
    void Player_Barrier(GameObject obj)
    {
        ObjectiveController.Instance.ChangeProgressByGroup("BarrierHit", 1);
        m_player.CollisionWith(obj.tag);
        m_player.DieOf(obj.GetComponent<PlayObject>());
    }

    void Player_Hole(GameObject obj)
    {
        m_player.FallInHole();
    }

    void Player_HoleRight(bool stop)
    {
        m_player.StopVelocity(stop);
    }

    /// <summary>
    /// upSide needs the player's collider centre more than 0.25 above the runner's: centres at 1.5
    /// and 1.2 give 1.5 &gt; 1.45, true. A contact point behind the player's x (point.x &lt;
    /// transform.position.x) does nothing at all, not even CollisionWith.
    /// </summary>
    void Player_Runner(GameObject obj, Vector3 point)
    {
        Runner runner = obj.GetComponent<Runner>();
        bool upSide = this.collider.bounds.center.y > runner.collider.bounds.center.y + 0.25f;
        if (m_player.IsFly() && upSide)
        {
            ObjectiveController.Instance.ChangeProgressByGroup("RunnerHit", 1);
            float mult = JUMP_SPEED;
            // A player not falling faster than 1 gets a stronger bounce: 20 * 1.15 = 23.
            if (m_player.rigidbody.velocity.y >= -1f)
                mult *= 1.15f;
            m_player.Jump(mult);
            ComboManager.GetInstance().AddPoint();
            runner.Die();
            m_player.CollisionWith(obj.tag);
        }
        else
        {
            if (point.x >= transform.position.x)
            {
                m_player.DieOf(runner);
                runner.Die();
                m_player.CollisionWith(obj.tag);
            }
        }
    }

    /// <summary>
    /// This variant never kills the player: a flying hit from above bounces with the same 1.15
    /// bonus, and any other contact still bounces at the normal speed and kills the runner.
    /// </summary>
    void Player_OvertakeRunner(GameObject obj, Vector3 point)
    {
        OvertakeRunner runner = obj.GetComponent<OvertakeRunner>();
        bool upSide = this.collider.bounds.center.y > runner.collider.bounds.center.y + 0.25f;
        if (m_player.IsFly() && upSide)
        {
            ObjectiveController.Instance.ChangeProgressByGroup("RunnerHit", 1);
            float mult = JUMP_SPEED;
            if (m_player.rigidbody.velocity.y >= -1f)
                mult *= 1.15f;
            m_player.Jump(mult);
            ComboManager.GetInstance().AddPoint();
            runner.Die();
            m_player.CollisionWith(obj.tag);
        }
        else
        {
            m_player.Jump(JUMP_SPEED);
            ComboManager.GetInstance().AddPoint();
            runner.Die();
            m_player.CollisionWith(obj.tag);
        }
    }

    /// <summary>
    /// BullMan decides whether the lowest contact height counts as on top; a win angers it rather
    /// than killing it, and a loss kills both.
    /// </summary>
    void Player_BullMan(GameObject obj, Vector3 point)
    {
        BullMan bull = obj.GetComponent<BullMan>();
        if (m_player.IsFly() && bull.IsUpSide(point.y))
        {
            ObjectiveController.Instance.ChangeProgressByGroup("BullmanHit", 1);
            m_player.Jump(JUMP_SPEED);
            bull.MakeAngry();
            ComboManager.GetInstance().AddPoint();
            // Cmp_PlayerHeadModel is called statically, so it acts without any per-player
            // reference from this component.
            Cmp_PlayerHeadModel.ReverseHead (0.1f, 0.25f);
        }
        else
        {
            m_player.DieOf(bull);
            bull.Die();
        }
        m_player.CollisionWith(obj.tag);
    }

    void Player_Bull_Sheepocabra()
    {
        SheepocabraOnHeadController.Instance.KillAllSheepocabras();
    }

    /// <summary>
    /// ChangeToBullRider may return null, in which case no position is aligned but the bull is
    /// still hidden and the tag reported.
    /// </summary>
    void Player_Bull(GameObject obj)
    {
		Debug.Log("Player_Bull");
        PlayObject bullRider = m_player.ChangeToBullRider();
        if (bullRider != null)
        {
            Vector3 bullRiderPos = bullRider.transform.position;
            // Only the height is copied, so the rider keeps its own x and z and sits at the bull's
            // height.
            bullRiderPos.y = obj.transform.position.y;
            bullRider.transform.position = bullRiderPos;
        }

        Bull bull = obj.GetComponent<Bull>();
        bull.Hide();
        m_player.CollisionWith(obj.tag);
    }

    /// <summary>
    /// The PowerLifter dies on either branch; whether the player bounces or dies depends only on
    /// IsJumpDown.
    /// </summary>
    void Player_PowerLifter(GameObject obj)
    {
        PowerLifter powerLifter = obj.GetComponent<PowerLifter>();
        if (m_player.IsJumpDown())
        {
            ObjectiveController.Instance.ChangeProgressByGroup("PowerLifterHit", 1);
            m_player.Jump(JUMP_SPEED);
            ComboManager.GetInstance().AddPoint();
        }
        else
        {
            m_player.DieOf(powerLifter);
        }
        powerLifter.Die();
        m_player.CollisionWith(obj.tag);
    }

    /// <summary>
    /// A top hit while flying bounces at the higher bag speed of 25; Bum runs on the bag in both
    /// outcomes.
    /// </summary>
    void Player_PowerLifterBag(GameObject obj, Vector3 point)
    {
        PowerLifterBag powerLifterBag = obj.GetComponent<PowerLifterBag>();
        if (m_player.IsFly() && powerLifterBag.IsUpSide(point.y))
        {
            ObjectiveController.Instance.ChangeProgressByGroup("PowerLifterHit", 1);
            m_player.Jump(JUMP_SPEED_SHEEP_BAG);
            ComboManager.GetInstance().AddPoint();
        }
        else
        {
            m_player.DieOf(powerLifterBag);
        }
        powerLifterBag.Bum();
        m_player.CollisionWith(obj.tag);
    }

    /// <summary>
    /// Same rule as the PowerLifter, but the stick is only hit, not killed.
    /// </summary>
    void Player_PowerLifterStick(GameObject obj)
    {
        PowerLifterStick powerLifterStick = obj.GetComponent<PowerLifterStick>();
        if (m_player.IsJumpDown())
        {
            ObjectiveController.Instance.ChangeProgressByGroup("PowerLifterHit", 1);
            m_player.Jump(JUMP_SPEED);
            ComboManager.GetInstance().AddPoint();
        }
        else
        {
            m_player.DieOf(powerLifterStick);
        }
        powerLifterStick.Hit();
        m_player.CollisionWith(obj.tag);
    }

    /// <summary>
    /// IsLock is static, so the lock covers every bag at once; while locked the contact is ignored
    /// and not reported.
    /// </summary>
    void Player_SheepBag(GameObject obj)
    {
        if (!SheepBag.IsLock())
        {
            SheepBag sheepBag = obj.GetComponent<SheepBag>();
            m_player.ChangeToSheepRider(obj.transform.position, sheepBag.GetColliderBottom(), PlayerSheepRider.SheepTypeEnum.SHEEP);
            sheepBag.Hide();
            m_player.CollisionWith(obj.tag);
        }
    }

    /// <summary>
    /// Besides jumping down, the land-ground timeout also counts as a safe landing on Ropers.
    /// </summary>
    void Player_Ropers(GameObject obj)
    {
        if (m_player.IsJumpDown() || m_player.IsLandGroundTimeout)
        {
            ObjectiveController.Instance.ChangeProgressByGroup("RoperHit", 1);
            m_player.Jump(JUMP_SPEED);
            ComboManager.GetInstance().AddPoint();
        }
        else
        {
            m_player.DieOf(obj.GetComponent<PlayObject>());
        }
        m_player.CollisionWith(obj.tag);
    }

    /// <summary>
    /// Always a bounce, and it advances both the RoperHit and SheepHit objectives.
    /// </summary>
    void Player_SheepRope(GameObject obj)
    {
        ObjectiveController.Instance.ChangeProgressByGroup("RoperHit", 1);
        ObjectiveController.Instance.ChangeProgressByGroup("SheepHit", 1);
        m_player.Jump(JUMP_SPEED);
        ComboManager.GetInstance().AddPoint();
        m_player.CollisionWith(obj.tag);
    }

    /// <summary>
    /// The bounce and combo happen before the conversion, so they apply even when no SheepBagBang
    /// comes back.
    /// </summary>
    void Player_SheepFly(GameObject obj)
    {
        if (obj == null)
        {
            return;
        }

        ObjectiveController.Instance.ChangeProgressByGroup("SheepHit", 1);
        m_playerSounds.JumpOnSheepFlyGround();
        m_player.Jump(JUMP_SPEED);
        ComboManager.GetInstance().AddPoint();

        PlayObject sheepBagBang = obj.GetComponent<SheepFly>().ConvertToSheepBagBang();

        Rigidbody rigidbody = null;
        // The assignment inside the condition runs only when sheepBagBang is not null, thanks to
        // short-circuit evaluation; kinematic bodies are left untouched.
        if (sheepBagBang == null || (rigidbody = sheepBagBang.rigidbody).isKinematic)
        {
            return;
        }

        float playerVelocity = PlayerVelocityInfo.Instance.GetVelocity();
        // The new object takes the player's current forward speed and a downward speed of 7.
        rigidbody.velocity = new Vector3(playerVelocity, -7f, 0f);
    }

    /// <summary>
    /// Reaching a HighScoreStatue only raises the counter in OnCollisionEnter; no gameplay effect
    /// follows.
    /// </summary>
    void Player_Statue(GameObject obj)
    {
        
    }

    /// <summary>
    /// Bounces at normal speed without a combo point or objective progress.
    /// </summary>
    void Player_StatueHead(GameObject obj)
    {
        m_player.Jump(JUMP_SPEED);
    }

    /// <summary>
    /// The sheep becomes a corpse before the outcome is decided, and the corpse goes to the
    /// "Casper" layer in either case.
    /// </summary>
    void Player_SheepFlyGround(GameObject obj)
    {
        SheepFly sheepFlyGround = obj.GetComponent<SheepFly>();
        SheepCorpse sheepCorpse = sheepFlyGround.ChangeToCorpseSheep();
        if (sheepCorpse != null)
			sheepCorpse.SetLayer(LayerMask.NameToLayer("Casper"));
        // Being ahead of the sheep also counts as a win: a player collider centre at x 5.0 against
        // the sheep's 4.6 bounces even on the ground.
        if (m_player.IsLandGroundTimeout || m_player.IsFly() || collider.bounds.center.x > sheepFlyGround.collider.bounds.center.x)
        {
            m_playerSounds.JumpOnSheepFlyGround();
            m_player.Jump(JUMP_SPEED_SHEEP_ROPE);
            ComboManager.GetInstance().AddPoint();
            if (sheepCorpse != null)
            {
                ObjectiveController.Instance.ChangeProgressByGroup("SheepHit", 1);
            	// On a win the corpse is thrown straight up at 12 and objective progress is
            	// counted only when a corpse exists.
            	sheepCorpse.SetVelocity(new Vector2(0f, 12f));
            }
        }
        else
        {
            m_player.DieOf(sheepFlyGround);
            if (sheepCorpse != null)
                sheepCorpse.SetVelocity(new Vector2(1.5f * PlayerVelocityInfo.Instance.GetVelocity(), 8f));
        }
        m_player.CollisionWith(obj.tag);
    }

}
