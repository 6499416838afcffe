/*
 * Turns Unity physics contacts of the sheep-riding player into game reactions. OnCollisionEnter
 * sorts the touched object by tag, bumps the matching counter on GameInfo and hands off to one
 * handler per tag. After each handled tag other than Ground, it reports the tag to the rider
 * through CollisionWith. Most handlers choose between a stomp (Jump plus a combo point) and a hit
 * (ChangeToPlayer unless invulnerable), then act on the other object. Trigger events handle holes,
 * and Initialize must run first because the handlers use the two cached components.
 */
using UnityEngine;

public class PlayerSheepRiderCollision : ComponentBase
{
	/// <summary>
	/// Upward speeds passed to Jump: the plain bounce, a stronger one for a power lifter's bag, and
	/// the strongest for a flying sheep met on the ground.
	/// </summary>
	const float JUMP_SPEED			= 20.0f;
	const float JUMP_SPEED_SHEEP_BAG		= 25.0f;
	const float JUMP_SPEED_SHEEP_ROPE	= 28.0f;


	/// <summary>
	/// Both are looked up from the same play object in Initialize and stay null until it runs.
	/// </summary>
	private PlayerSheepRider			m_playerSheepRider	= null;
	private PlayerSheepRiderSounds		m_sheepRiderSounds	= null;


	public PlayerSheepRiderCollision ()
	{
	}

    /// <summary>
    /// GetComponent returns null when the component is absent, and the handlers below call into
    /// these fields without checking them.
    /// </summary>
    public override void Initialize(bool firstInit)
    {
		m_playerSheepRider	= playObject.GetComponent<PlayerSheepRider> ();
		m_sheepRiderSounds	= playObject.GetComponent<PlayerSheepRiderSounds> ();
    }

	private void OnCollisionStay(Collision other)
	{
	}

	/// <summary>
	/// Hole starts the fall, while HoleRight holds the rider's velocity only while it is inside the
	/// trigger; OnTriggerExit releases it. The two checks are separate ifs, so an object carrying
	/// either tag is handled.
	/// </summary>
	private void OnTriggerEnter(Collider other) 
	{
		GameObject otherObject = other.gameObject;
		
		if( otherObject.CompareTag("Hole") )
		{
			PlayerSheepRider_Hole(otherObject);
		}

		if( otherObject.CompareTag("HoleRight") )
		{
			PlayerSheepRider_HoleRight(true);
		}
	}

	private void OnTriggerExit(Collider other) 
	{
		GameObject otherObject = other.gameObject;

		if( otherObject.CompareTag("HoleRight") )
		{
			PlayerSheepRider_HoleRight(false);
		}
	}


	/// <summary>
	/// Leaving ground neither lands the rider nor ends a combo; it only asks the rider to run
	/// CheckGround.
	/// </summary>
	private void OnCollisionExit(Collision other)
	{
		if( other.gameObject.CompareTag("Ground") )
		{
			m_playerSheepRider.CheckGround();
		}
	}

	/// <summary>
	/// Tags are tested in order and only the first match runs. An object with no listed tag returns
	/// early, so no counter is raised and CollisionWith is not called.
	/// </summary>
	private void OnCollisionEnter(Collision other) 
	{
		GameObject otherObject = other.gameObject;
		

		if( otherObject.CompareTag("Ground") )
        {
            PlayerSheepRider_Ground(otherObject);
        }
        else if( otherObject.CompareTag("Sheep") )
        {
			++GameInfo.GetInstance().SheepCollision;
            PlayerSheepRider_Sheep(otherObject);
        }
		else if( otherObject.CompareTag("SheepHappy") )
		{
			++GameInfo.GetInstance().SheepCollision;
			PlayerSheepRider_SheepHappy(otherObject);
		}
        else if( otherObject.CompareTag("Kentaurus") )
        {
            PlayerSheepRider_Kentaurus(otherObject, false);
        }
        else if( otherObject.CompareTag("KentaurusHead") )
        {
            PlayerSheepRider_Kentaurus(otherObject, true);
        }
        else if( otherObject.CompareTag("Sheepocabra") )
        {
            PlayerSheepRider_Sheepocabra(otherObject);
        }
        else if( otherObject.CompareTag("Cyclopus") )
        {
            PlayerSheepRider_Cyclopus(otherObject);
        }
        else if( otherObject.CompareTag("Minotaurus") )
        {
            PlayerSheepRider_Minotaurus(otherObject);
        }
        else if( otherObject.CompareTag("Barrier") )
        {
			++GameInfo.GetInstance().BarrierCollision;
            PlayerSheepRider_Barrier(otherObject);
        }
		else if( otherObject.CompareTag("BigBarrier") )
		{
			++GameInfo.GetInstance().BigBarrierCollision;
			Player_BigBarrier(otherObject);
		}
        else if( otherObject.CompareTag("Runner") )
        {
			++GameInfo.GetInstance().RunnerCollision;

			// Runners are split by the first character of the object's name rather than by tag, so
			// the name must not be empty.
			if( otherObject.name[0] == 'O' ) // OvertakeRunner
			{
            	// contacts[0].point is the world contact point; the runner handler compares its x
            	// with this object's position.
            	PlayerSheepRider_OvertakeRunner(otherObject, other.contacts[0].point);
			}
			else
			{
            	PlayerSheepRider_Runner(otherObject, other.contacts[0].point);
			}
        }
		else if( otherObject.CompareTag("BullMan") )
		{
			++GameInfo.GetInstance().BullmanCollision;
			PlayerSheepRider_BullMan(otherObject, other.contacts[0].point);
		}
		else if( otherObject.CompareTag("Bull") )
		{
			++GameInfo.GetInstance().BullCollision;

			ContactPoint[] contacts = other.contacts;

			// The first contact point decides, judged by which of this rider's colliders was
			// touched, so one bull collision runs a handler only once.
			for( int i = 0; i < contacts.Length; ++i )
			{
				GameObject contactObj = contacts[i].thisCollider.gameObject;

				// The bull is ignored only when the rider is on the ground and the touched
				// collider belongs to an object whose name starts with "Sheepo"; otherwise the
				// rider mounts the bull.
				if( m_playerSheepRider.IsFly() == false && contactObj.name.StartsWith("Sheepo") )
				{
					PlayerSheepRider_Bull_Sheepocabra( otherObject );
				}
				else
				{
					PlayerSheepRider_Bull(otherObject);
				}
				break;
			}

		}
		else if( otherObject.CompareTag("PowerLifter") )
        {
			++GameInfo.GetInstance().PowerlifterCollision;
            PlayerSheepRider_PowerLifter(otherObject);
        }
		else if( otherObject.CompareTag("PowerLifterBag") )
		{
			++GameInfo.GetInstance().PowerlifterBagCollision;
			PlayerSheepRider_PowerLifterBag(otherObject, other.contacts[0].point);
		}
		else if( otherObject.CompareTag("PowerLifterStick") )
		{
			++GameInfo.GetInstance().PowerlifterStickCollision;
			PlayerSheepRider_PowerLifterStick(otherObject);
		}
		else if( otherObject.CompareTag("SheepBag") )
		{
			++GameInfo.GetInstance().SheepBagCollision;
			PlayerSheepRider_SheepBag(otherObject);
		}
		else if( otherObject.CompareTag("Ropers") )
		{
			++GameInfo.GetInstance().RopersCollision;
			PlayerSheepRider_Ropers(otherObject);
		}
		else if( otherObject.CompareTag("SheepRope") )
		{
			++GameInfo.GetInstance().SheepRopeCollision;
			PlayerSheepRider_SheepRope(otherObject);
		}
		else if( otherObject.CompareTag("SheepFly") )
		{
			++GameInfo.GetInstance().SheepFlyCollision;
			PlayerSheepRider_SheepFly(otherObject);
		}
		else if( otherObject.CompareTag("SheepFly_Ground") )
		{
			++GameInfo.GetInstance().SheepFlyGroundCollision;
			PlayerSheepRider_SheepFlyGround(otherObject);
		}
		else if( otherObject.CompareTag("HighScoreStatue") )
		{
			++GameInfo.GetInstance().StatueCollision;
			PlayerSheepRider_Statue(otherObject);
		}
		else if( otherObject.CompareTag("StatueHead") )
		{
			++GameInfo.GetInstance().StatueCollision;
			PlayerSheepRider_StatueHead(otherObject);
		}
		else
		{
			return;	// nothing done
		}

		// This also covers handlers that already call CollisionWith themselves (SheepHappy,
		// Sheepocabra, Cyclopus, Minotaurus), so those tags reach the rider twice.
		if( otherObject.CompareTag("Ground") == false )
		{
			m_playerSheepRider.CollisionWith( otherObject.tag );
		}
	} 


	/// <summary>
	/// Big barriers have no stomp case: unless invulnerable, the rider drops back to player form.
	/// </summary>
	private void Player_BigBarrier( GameObject obj)
	{
		if( m_playerSheepRider.IsInvulnerable() == false )
		{
			m_playerSheepRider.ChangeToPlayer();
		}
	}



	/// <summary>
	/// Landing ends the current combo, so stomp points chain only while the rider stays off the
	/// ground.
	/// </summary>
	private void PlayerSheepRider_Ground(GameObject obj)
	{
		m_playerSheepRider.LandGround();
		ComboManager.GetInstance().EndCombo();
	}
	
	/// <summary>
	/// The sheep becomes a corpse before the outcome is chosen, and the objective counts every hit.
	/// When flying or IsLandGroundTimeout is set, the rider bounces at 20 and gains a point, and
	/// the corpse gets velocity (8, current player velocity). Otherwise the rider is dismounted
	/// unless invulnerable, and the corpse gets (0, player velocity).
	/// </summary>
	private void PlayerSheepRider_Sheep(GameObject obj)
	{
		ObjectiveController.Instance.ChangeProgressByGroup( "SheepHit", 1.0f );

		Sheep sheep = obj.GetComponent<Sheep>();

		SheepCorpse sheepCorpse = sheep.ChangeToCorpseSheep();

		if( m_playerSheepRider.IsFly() || m_playerSheepRider.IsLandGroundTimeout ) 
		{
			m_sheepRiderSounds.JumpOnSheepFlyGround();

			m_playerSheepRider.Jump( JUMP_SPEED );
			ComboManager.GetInstance().AddPoint();

			if( sheepCorpse != null )
			{
				sheepCorpse.SetVelocity( new Vector2(8.0f, PlayerVelocityInfo.Instance.GetVelocity()) );
			}
		}
		else
		{
			if( !m_playerSheepRider.IsInvulnerable() )
			{
				m_playerSheepRider.ChangeToPlayer();
			}

			if( sheepCorpse != null )
			{
				sheepCorpse.SetVelocity( new Vector2(0.0f, PlayerVelocityInfo.Instance.GetVelocity()) );
			}
		}
	}

	/// <summary>
	/// The rider mounts only if it is not already a PlayerHappySheepRider and its object is active.
	/// The new rider is placed from the sheep's position and collider bottom, and the sheep then
	/// runs Ride.
	/// </summary>
	private void PlayerSheepRider_SheepHappy(GameObject obj)
	{
		ObjectiveController.Instance.ChangeProgressByGroup( "SheepHit", 1.0f );

		SheepHappy sheepHappy = obj.GetComponent<SheepHappy>();

		if( (m_playerSheepRider as PlayerHappySheepRider) == null && m_playerSheepRider.gameObject.active ) 
		{
			m_playerSheepRider.ChangeToHappySheep( sheepHappy.transform.position, sheepHappy.GetColliderBottom() );
			sheepHappy.Ride();
		}

		m_playerSheepRider.CollisionWith( obj.tag );
	}

    /// <summary>
    /// The tagged collider may sit on a child object, so the component is looked up on the parent
    /// as a fallback. The kentaurus dies in both branches; only a flying rider bounces and scores,
    /// and a grounded one is dismounted unless invulnerable.
    /// </summary>
    private void PlayerSheepRider_Kentaurus(GameObject obj, bool isHead)
    {
        Kentaurus kentaurus = obj.GetComponent<Kentaurus>();
        if( kentaurus == null )
        {
            kentaurus = obj.transform.parent.GetComponent<Kentaurus>();
        }

		if( m_playerSheepRider.IsFly() )
		{
			m_sheepRiderSounds.JumpOnSheepFlyGround();
			
			m_playerSheepRider.Jump( JUMP_SPEED );
			ComboManager.GetInstance().AddPoint();
            kentaurus.Die(true, 1);
		}
		else
		{
			if( !m_playerSheepRider.IsInvulnerable() )
			{
				m_playerSheepRider.ChangeToPlayer();
			}
            kentaurus.Die(true, 1);
		}
    }

	/// <summary>
	/// The height test applies only to a flying, active rider: if the rider is above, the
	/// sheepocabra dies and the rider bounces. In every other case the head controller decides.
	/// With CanAdd, the sheepocabra is attached and hidden; else with Scratche, it dies without a
	/// bounce; else nothing happens to it.
	/// </summary>
	private void PlayerSheepRider_Sheepocabra(GameObject obj)
	{
		Sheepocabra sheepocabra = obj.GetComponent<Sheepocabra>();

		if( m_playerSheepRider.IsFly() )
		{
			if( m_playerSheepRider.gameObject.active )
			{
				if( m_playerSheepRider.transform.position.y > sheepocabra.transform.position.y )
				{
					sheepocabra.Die(false);
       				m_playerSheepRider.Jump( JUMP_SPEED );
       				ComboManager.GetInstance().AddPoint();
				}
				else if( SheepocabraOnHeadController.Instance.CanAdd )
				{
					m_playerSheepRider.AddSheepocabra(false);
					sheepocabra.Hide();
				}
				else if( SheepocabraOnHeadController.Instance.Scratche )
				{
					sheepocabra.Die(false);
				}
			}
		}
		else
		{
			if( SheepocabraOnHeadController.Instance.CanAdd )
			{
				m_playerSheepRider.AddSheepocabra(false);
				sheepocabra.Hide();
			}
			else if( SheepocabraOnHeadController.Instance.Scratche )
			{
				sheepocabra.Die(false);
			}
		}

		m_playerSheepRider.CollisionWith( obj.tag );
	}

	/// <summary>
	/// A stomp needs flying and a higher position; any other contact dismounts the rider whatever
	/// IsInvulnerable returns, and the cyclopus rushes. A flying rider above whose object is
	/// inactive causes no change to either side.
	/// </summary>
	private void PlayerSheepRider_Cyclopus(GameObject obj)
	{
		Cyclopus cublops = obj.GetComponent<Cyclopus>();

		if( m_playerSheepRider.IsFly() )
		{
			if( m_playerSheepRider.transform.position.y > cublops.transform.position.y )
			{
				if( m_playerSheepRider.gameObject.active )
				{
					cublops.Die(false, 1);
					m_playerSheepRider.Jump( JUMP_SPEED );
					ComboManager.GetInstance().AddPoint();
				}
			}
			else
			{
				m_playerSheepRider.ChangeToPlayer();
				cublops.Rush();
			}
		}
		else
		{
			m_playerSheepRider.ChangeToPlayer();
			cublops.Rush();
		}		
		m_playerSheepRider.CollisionWith( obj.tag );
	}

	/// <summary>
	/// Follows the same rule as the cyclopus, with the kill going through DieFromPlayer.
	/// </summary>
	private void PlayerSheepRider_Minotaurus(GameObject obj)
	{
		Minotaurus minotaurus = obj.GetComponent<Minotaurus>();

		if( m_playerSheepRider.IsFly() )
		{
			if( m_playerSheepRider.transform.position.y > minotaurus.transform.position.y )
			{
				if( m_playerSheepRider.gameObject.active )
				{
					minotaurus.DieFromPlayer();
					m_playerSheepRider.Jump( JUMP_SPEED );
					ComboManager.GetInstance().AddPoint();
				}
			}
			else
			{
				m_playerSheepRider.ChangeToPlayer();
				minotaurus.Rush();
			}
		}
		else
		{
			m_playerSheepRider.ChangeToPlayer();
			minotaurus.Rush();
		}
		
		m_playerSheepRider.CollisionWith( obj.tag );
	}

	private void PlayerSheepRider_Barrier(GameObject obj)
	{
		// Progress is counted even when the rider is invulnerable and keeps its mount.
		ObjectiveController.Instance.ChangeProgressByGroup( "BarrierHit", 1.0f );
		if( m_playerSheepRider.IsInvulnerable() == false )
			m_playerSheepRider.ChangeToPlayer();
	}

	private void PlayerSheepRider_Hole(GameObject obj)
	{
		m_playerSheepRider.FallInHole(true);
	}

	private void PlayerSheepRider_HoleRight(bool stop)
	{
		m_playerSheepRider.StopVelocity(stop);
	}

	private void PlayerSheepRider_Runner(GameObject obj, Vector3 point)
	{
		Runner runner = obj.GetComponent<Runner>();

		// The rider counts as above only when its collider centre is more than 0.25 higher: with
		// the runner centre at 1.0, a rider centre of 1.3 passes and 1.2 does not.
		bool isPlayerUpside = collider.bounds.center.y > (runner.collider.bounds.center.y + 0.25f);

		if( m_playerSheepRider.IsFly() && isPlayerUpside )
		{
	        ObjectiveController.Instance.ChangeProgressByGroup( "RunnerHit", 1.0f );

			float jumpSpeed = JUMP_SPEED;
			// A rider still rising or level gets a boosted bounce: 20 * 1.15 = 23.
			if( m_playerSheepRider.rigidbody.velocity.y >= 0.0f )
			{
				jumpSpeed *= 1.15f;
			}

			m_playerSheepRider.Jump( jumpSpeed );
			ComboManager.GetInstance().AddPoint();
			runner.Die(0.0f, true);
		}
		else if( m_playerSheepRider.IsInvulnerable() == false )
		{
			// A side hit dismounts and kills the runner only when the contact lies at or ahead of
			// this object's x, so contact from behind changes nothing.
			if( point.x >= transform.position.x )
			{
				m_playerSheepRider.ChangeToPlayer();
				runner.Die(0.0f, true);
			}
		}
	}

	/// <summary>
	/// Both outcomes bounce at 20, score and kill the runner; only the stomp from above counts
	/// toward RunnerHit. An invulnerable rider that is not above gets no reaction.
	/// </summary>
	private void PlayerSheepRider_OvertakeRunner(GameObject obj, Vector3 point)
	{
		OvertakeRunner runner = obj.GetComponent<OvertakeRunner>();

		bool isPlayerUpside = collider.bounds.center.y > (runner.collider.bounds.center.y + 0.25f);

		if( m_playerSheepRider.IsFly() && isPlayerUpside )
		{
	        ObjectiveController.Instance.ChangeProgressByGroup( "RunnerHit", 1.0f );

			float jumpSpeed = JUMP_SPEED;
			if( m_playerSheepRider.rigidbody.velocity.y >= 0.0f )
			{
				jumpSpeed *= 1.15f;
			}

			m_playerSheepRider.Jump( jumpSpeed );
			ComboManager.GetInstance().AddPoint();
			runner.Die(0.0f);
		}
		else if( m_playerSheepRider.IsInvulnerable() == false )
		{
			m_playerSheepRider.Jump( JUMP_SPEED );
			ComboManager.GetInstance().AddPoint();
			runner.Die(0.0f);
		}
	}

	private void PlayerSheepRider_BullMan(GameObject obj, Vector3 point)
	{
		BullMan bullMan = obj.GetComponent<BullMan>();

		// Here the height test is the bull man's own IsUpSide on the contact height. A stomp
		// angers it instead of killing it and flips the head model; any other contact dismounts
		// the rider regardless of invulnerability and kills the bull man.
		if( m_playerSheepRider.IsFly() && bullMan.IsUpSide(point.y) )
		{
	        ObjectiveController.Instance.ChangeProgressByGroup( "BullmanHit", 1.0f );
			m_playerSheepRider.Jump( JUMP_SPEED );
			ComboManager.GetInstance().AddPoint();
			bullMan.MakeAngry();

			Cmp_PlayerHeadModel.ReverseHead (0.1f, 0.25f);
		}
		else
		{
			m_playerSheepRider.ChangeToPlayer();
			bullMan.Die();
		}
	}

	/// <summary>
	/// No mount happens here: the bull is told IgnorPlayer, and the head controller kills every
	/// sheepocabra it holds.
	/// </summary>
	private void PlayerSheepRider_Bull_Sheepocabra(GameObject obj)
	{
		Bull bull = obj.GetComponent<Bull>();

		bull.IgnorPlayer();

		SheepocabraOnHeadController.Instance.KillAllSheepocabras(1);
	}


	/// <summary>
	/// A dead sheep is left behind, and the bull is hidden and replaced by a bull rider. The new
	/// play object keeps its x and z but takes the bull's height so it starts level with it.
	/// </summary>
	private void PlayerSheepRider_Bull(GameObject obj)
	{
		m_playerSheepRider.CreateDeadSheep();

		Bull bull = obj.GetComponent<Bull>();
		if( bull )
			bull.Hide();
		
		if( m_playerSheepRider )
		{
			PlayObject playObj = m_playerSheepRider.ChangeToBullRider();
			if( playObj )
			{
				Vector3 pos = playObj.transform.position;
				pos.y = obj.transform.position.y;
				
				playObj.transform.position = pos;
			}
		}
		
	}

	private void PlayerSheepRider_PowerLifter(GameObject obj)
	{
		// A stomp counts only while IsJumpDown holds. A hit locks sheep-bag riding for 2.0 before
		// dismounting, and the lifter dies in either case.
		if( m_playerSheepRider.IsJumpDown() )
		{
	        ObjectiveController.Instance.ChangeProgressByGroup( "PowerLifterHit" );
			m_playerSheepRider.Jump( JUMP_SPEED );
			ComboManager.GetInstance().AddPoint();
		}
		else if( m_playerSheepRider.IsInvulnerable() == false )
		{
			SheepBag.LockRidding(2.0f);
			m_playerSheepRider.ChangeToPlayer();
		}

		PowerLifter powerLifter = obj.GetComponent<PowerLifter>();
		powerLifter.Die();
	}

	private void PlayerSheepRider_PowerLifterBag(GameObject obj, Vector3 point)
	{
		PowerLifterBag bag = obj.GetComponent<PowerLifterBag>();

		// Uses the bag's own IsUpSide test and the 25 bounce; Bum runs whatever the outcome.
		if( m_playerSheepRider.IsFly() && bag.IsUpSide(point.y) )
		{
	        ObjectiveController.Instance.ChangeProgressByGroup( "PowerLifterHit" );
			m_playerSheepRider.Jump( JUMP_SPEED_SHEEP_BAG );
			ComboManager.GetInstance().AddPoint();
		}
		else if( m_playerSheepRider.IsInvulnerable() == false )
		{
			SheepBag.LockRidding(2.0f);
			m_playerSheepRider.ChangeToPlayer();
		}

		bag.Bum();
	}

	private void PlayerSheepRider_PowerLifterStick(GameObject obj)
	{
		// Unlike the other obstacles, a non-stomp hit calls Die rather than ChangeToPlayer; the
		// stick's Hit runs in every case.
		if( m_playerSheepRider.IsJumpDown() )
		{
	        ObjectiveController.Instance.ChangeProgressByGroup( "PowerLifterHit" );
			m_playerSheepRider.Jump( JUMP_SPEED );
			ComboManager.GetInstance().AddPoint();
		}
		else if( m_playerSheepRider.IsInvulnerable() == false )
		{
			m_playerSheepRider.Die();
		}

		PowerLifterStick powerLifterStick = obj.GetComponent<PowerLifterStick>();
		powerLifterStick.Hit();
	}

	/// <summary>
	/// A sheep bag has no hit case: the rider bounces and scores, and the bang object, if one is
	/// returned, is thrown forward at player speed and down at 7.
	/// </summary>
	private void PlayerSheepRider_SheepBag(GameObject obj)
	{
		m_sheepRiderSounds.JumpOnSheepFlyGround();

		m_playerSheepRider.Jump( JUMP_SPEED );

		PlayObject playObj = obj.GetComponent<SheepBag>().ConvertToSheepBagBang();

		if( playObj != null )
		{
			playObj.rigidbody.velocity =  new Vector3( PlayerVelocityInfo.Instance.GetVelocity(), -7.0f, 0 );
		}
		ComboManager.GetInstance().AddPoint();
	}

	private void PlayerSheepRider_Ropers(GameObject obj)
	{
		Roper roper = obj.GetComponent<Roper>();
		
		// IsLandGroundTimeout also counts as a stomp here, so a rider that has just landed can
		// still bounce off a roper.
		if( m_playerSheepRider.IsJumpDown() || m_playerSheepRider.IsLandGroundTimeout )
		{
			ObjectiveController.Instance.ChangeProgressByGroup( "RoperHit" );
			m_playerSheepRider.Jump( JUMP_SPEED );
			ComboManager.GetInstance().AddPoint();
		}
		else if( m_playerSheepRider.IsInvulnerable() == false )
		{
			m_playerSheepRider.ChangeToPlayer();
		}
	}

	/// <summary>
	/// A roped sheep always bounces the rider and advances both the roper and sheep objectives.
	/// </summary>
	private void PlayerSheepRider_SheepRope(GameObject obj)
	{
        ObjectiveController.Instance.ChangeProgressByGroup( "RoperHit" );
        ObjectiveController.Instance.ChangeProgressByGroup( "SheepHit" );
		m_playerSheepRider.Jump( JUMP_SPEED );
		ComboManager.GetInstance().AddPoint();
	}

	private void PlayerSheepRider_SheepFly(GameObject obj)
	{
		if( obj == null )
			return;

		m_sheepRiderSounds.JumpOnSheepFlyGround();

		m_playerSheepRider.Jump( JUMP_SPEED );

		ComboManager.GetInstance().AddPoint();

		PlayObject playObj = obj.GetComponent<SheepFly>().ConvertToSheepBagBang();
		if( playObj != null )
		{
			Rigidbody rb = playObj.rigidbody;

			// The push is applied only to a non-kinematic body, since physics does not move
			// kinematic ones.
			if( rb.isKinematic == false )
			{
				rb.velocity =  new Vector3( PlayerVelocityInfo.Instance.GetVelocity(), -7.0f, 0 );
			}
		}
	}

	private void PlayerSheepRider_Statue(GameObject obj)
	{
	}

	/// <summary>
	/// The statue head bounces the rider without adding a combo point.
	/// </summary>
	private void PlayerSheepRider_StatueHead(GameObject obj)
	{
		m_playerSheepRider.Jump( JUMP_SPEED );
	}

	/// <summary>
	/// The rider also stomps when its collider centre is past the flying sheep's centre in x. A
	/// stomp bounces at 28 and throws the corpse straight up at 8. A hit dismounts the rider unless
	/// invulnerable and carries the corpse forward at player speed. An invulnerable hit leaves the
	/// corpse with no velocity set.
	/// </summary>
	private void PlayerSheepRider_SheepFlyGround(GameObject obj)
	{
		SheepFly fly = obj.GetComponent<SheepFly>();

		SheepCorpse sheepCorpse = fly.ChangeToCorpseSheep();

		if( m_playerSheepRider.IsLandGroundTimeout || m_playerSheepRider.IsFly() || collider.bounds.center.x > fly.collider.bounds.center.x ) 
		{
			m_sheepRiderSounds.JumpOnSheepFlyGround();
			ObjectiveController.Instance.ChangeProgressByGroup( "SheepHit" );

			m_playerSheepRider.Jump( JUMP_SPEED_SHEEP_ROPE );

			ComboManager.GetInstance().AddPoint();

			if( sheepCorpse != null )
			{
				sheepCorpse.SetVelocity( new Vector2(0.0f, 8.0f) );
			}
		}
		else if( !m_playerSheepRider.IsInvulnerable() )
		{
			m_playerSheepRider.ChangeToPlayer();

			if( sheepCorpse != null )
			{
				sheepCorpse.SetVelocity( new Vector2(PlayerVelocityInfo.Instance.GetVelocity(), 0.0f) );
			}
		}
	}
}
