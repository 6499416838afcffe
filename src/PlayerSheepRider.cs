/*
 * Runs the player while riding a sheep: jumping, landing, falling into holes and swapping itself
 * for other player objects. The Rigidbody and CapsuleCollider are cached on the first Initialize.
 * Each physics step, FixedUpdate either sweep-tests for landing (LandGround) or raycasts for holes
 * (FallInHole), and LateUpdate records vertical speed for IsJumpDown. Listeners added through
 * AddListener receive run, jump, land, hole, collision and change events. Static fields hold spare
 * lives and berserk state, shared by every instance; Update drives berserk through BerserkUpdate.
 */
using System.Collections.Generic;
using UnityEngine;
using ex2D;

public partial class PlayerSheepRider : PlayerExtenser, IBackgroundListener {

	/// <summary>
	/// Seconds of invulnerability granted by Initialize and by spending a GameInfo extra life;
	/// entering a hole grants half of it.
	/// </summary>
	protected const float INVULNERABLE_TIME = 2f;
	protected Transform selfTransform;
	protected Rigidbody body;
	private Transform colliderTransform;
	protected CapsuleCollider capsule;
    
	/// <summary>
	/// Replaced in InitializeComplete with the run distance at spawn; -2 only holds before that
	/// call.
	/// </summary>
	protected float startMeters = -2f;

	protected bool m_isFly = false;
	/// <summary>
	/// Set in LateUpdate, so IsJumpDown reads the vertical speed left at the end of the previous
	/// frame.
	/// </summary>
	protected float lastStepSpeedY = 0f;

	/// <summary>
	/// Created only on the first Initialize; listener calls made before it would hit a null list.
	/// </summary>
	protected List<IPlayerSheepRider> m_listeners;

	protected bool m_inHole = false;
	/// <summary>
	/// Used by FallInHole(false): the rider is moved to y 15 and given a downward speed of 25, so
	/// it drops back in from above.
	/// </summary>
	protected float yVelFromHole = -25f;
	protected float yPosFromHole = 15f;

	/// <summary>
	/// Set by StopVelocity and consumed once in FixedUpdate, only while in a hole: x speed is
	/// zeroed and the flag cleared.
	/// </summary>
	protected bool stopVelicity = false;

	public enum SheepTypeEnum {
		SHEEP,
		SMALL_SHEEP,
		/// <summary>
		/// Simple shares SHEEP's value, so the two compare equal.
		/// </summary>
		Simple = SHEEP
	}

	protected static SheepTypeEnum sheepType = SheepTypeEnum.SHEEP;
	public static SheepTypeEnum SheepType {
		get { return sheepType; }
	}

	protected static int _additionalLifes = 0;
	public static int AdditionalLifes {
		get { return _additionalLifes; }
		// Negative input clamps to 0 and refills the per-ride counter, e.g. setting -3 stores 0 in
		// both.
		set {
			_additionalLifes = value < 0 ? 0 : value;
			_currentAdditionalLifes = _additionalLifes;
		}
	}

	/// <summary>
	/// Spare lives for the current ride; ChangeToPlayer spends these before any other protection.
	/// </summary>
	protected static int _currentAdditionalLifes = _additionalLifes;

	protected static bool _isSheepBerserk = false;
	public static bool IsSheepBerserk {
		get { return _isSheepBerserk; }
		set{ _isSheepBerserk = value; }
	}

	/// <summary>
	/// Berserk bookkeeping is static, so it carries over when one rider object replaces another.
	/// </summary>
	private static float lastRun = 0;
	private static float startRun = 0f;
	private static bool started = false;

	private static MeshFilter[] meshFilter = null;
	private static float colorAngle = 0f;
	private static float colorInterpolateScale = 0f;
	private static float velocityAdd = 0f;
	/// <summary>
	/// Berserk ends after this much GameInfo run distance from its start.
	/// </summary>
	private static float runWhileActive = 200f;
	protected float timeOnGround = 0f;


	public float TimeOnGround {
		get {
			return timeOnGround;
		}
	}

	/// <summary>
	/// True for 0.08 s after a landing, since LandGround zeroes timeOnGround and Update adds
	/// deltaTime every frame.
	/// </summary>
	public bool IsLandGroundTimeout {
		get {
			return timeOnGround <= 0.08f;  		}
	}

	#region PlayerExtenser
    
	public override string GetKeyName() {
		return "_solrizo/PlayerSheepRider";
	}

	public override void Initialize(bool firstInit) {
		base.Initialize(firstInit);

		if (!Application.isPlaying) {
			return;
		}

		// References are cached once; later Initialize calls only reset state below.
		if (firstInit) {
			selfTransform = transform;
			capsule = (CapsuleCollider)base.collider;
			colliderTransform = capsule.transform;
			body = base.rigidbody;

			m_listeners = new List<IPlayerSheepRider>();
		}

		body.useGravity = true;
		base.rigidbody.velocity = Vector2.zero;
		SetLayer(LayerMask.NameToLayer("_solrizo/Player"));
		SetInvulnerableTime(INVULNERABLE_TIME);

		PropertiesResolverLevitation.ValueIsPlayerSheepRider = true;
		// Ride lives are refilled only while BonusX.MaxLevelSheep is below 1.
		if (BonusX.MaxLevelSheep < 1)
			_currentAdditionalLifes = AdditionalLifes;
		// Turns Ground collisions back on, undoing FallInHole(true).
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("_solrizo/Player"), LayerMask.NameToLayer("Ground"), false);

		m_inHole = false;

		IsRun = true;
		stopVelicity = false;
		timeOnGround = 0f;
	}

	public override void InitializeComplete() { 
		base.InitializeComplete();

		GameInfo.GetInstance().Player = this;
		startMeters = GameInfo.GetInstance().GetRun();

		// Decides airborne or grounded before listeners are told to run.
		CheckGround();
		Run();
	}

	#endregion

	#region Events

	public void CheckGround() {
		// The collider bottom exactly at ground height counts as grounded.
		m_isFly = GetColliderBottom() > Ground.GetInstance().GetHeighGround();
	}

	public void CollisionWith(string tag) {
        // Computed once, so every listener gets the same value.
        bool jumpDown = IsJumpDown();
		foreach (IPlayerSheepRider listener in m_listeners) {
			listener.CollisionWith(tag, jumpDown);
		}
	}
    
	#endregion

	#region Listeners

	public void AddListener(IPlayerSheepRider listener) {
		// Duplicates are ignored, so each listener gets an event once.
		if (!m_listeners.Contains(listener)) {
			m_listeners.Add(listener);
		}
	}

	public void RemoveListener(IPlayerSheepRider listener) {
		m_listeners.Remove(listener);
	}

	#endregion

	public bool IsJumpDown() {
		return lastStepSpeedY < 0 && m_isFly;
	}

	public bool IsFly() {
		return m_isFly;
	}

	public void SetIsFly(bool isFly) {
		m_isFly = isFly;
	}

	public void SetOnGround() {
		m_isFly = false;
	}

	public Vector3 GetVelocity() {
		return body.velocity;
	}

	public void Run() {
		foreach (IPlayerSheepRider listener in m_listeners) {
			listener.Run();
		}
	}

	/// <summary>
	/// Only x changes; gravity is switched back on, undoing SetUpSpeed.
	/// </summary>
	public void SetSpeed(float speed) {
		Vector3 newVelocity = body.velocity;
		newVelocity.x = speed;
		body.velocity = newVelocity;
		UseGravity(true);
	}

	public void UseGravity(bool gravity) {
		body.useGravity = gravity;
	}

	public virtual void AddSheepocabra(bool fromPlayer = false) {
	}

	public void Jump(float speed) {
		if (m_inHole) {
			return;
		}
		if (SheepocabraOnHeadController.Instance.CountOfLive > 0) {
			// Each living sheepocabra cuts jump speed by jumpPenalty, floored at half. Example:
			// penalty 0.2 with 3 alive gives 1 - 0.6 = 0.4, raised to 0.5, so a jump of 20 becomes
			// 10.
			var levitatePenalty = 1f - (SheepocabraOnHeadController.Instance.jumpPenalty * SheepocabraOnHeadController.Instance.CountOfLive);
			if (levitatePenalty < 0.5f)
				levitatePenalty = 0.5f;
			speed *= levitatePenalty;
		}

		Vector3 newVelocity = body.velocity;
		newVelocity.y = speed;
		body.velocity = newVelocity;
		foreach (IPlayerSheepRider listener in m_listeners) {
			listener.Jump();
		}

		// The taller jump capsule goes with the airborne flag, which switches FixedUpdate to its
		// sweep test.
		m_isFly = true;
		ChangeCollider(true);
	}

	public void IBackgroundListenerEvent(BackgroundType bgType, BackgroundEvent bgEvent) {
		// Showed brings the rider out of a hole, Hided resumes running; other events are ignored.
		switch (bgEvent) {
			case BackgroundEvent.Showed:
				FallInHole(false);
				break;
			case BackgroundEvent.Hided:
				IsRun = true;
				break;
		}
	}
	
	public void FallInHole(bool inHole) {
		Vector3 newVelocity = body.velocity;
		// Repeating the current state does nothing, and the rider cannot enter a hole while rising
		// faster than 0.5.
		if (m_inHole == inHole || (inHole && newVelocity.y > 0.5f)) {
			return;
		}

		m_inHole = inHole;
		SetIsFly(true);
		// While in a hole the player passes through Ground; leaving restores the collision.
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("_solrizo/Player"), LayerMask.NameToLayer("Ground"), inHole);
		
		if (!inHole) {
			Vector3 newPosition = selfTransform.position;
			newPosition.y = yPosFromHole;
			selfTransform.position = newPosition;

			newVelocity.y = yVelFromHole;
			body.velocity = newVelocity;
			IsRun = true;
			stopVelicity = false;
		} else {
			// Entering: half invulnerability, listeners told, hole background switched with this
			// as listener, running stopped, and upward speed clamped to zero.
			SetInvulnerableTime(INVULNERABLE_TIME / 2);
			foreach (var handler in m_listeners) {
				handler.InHole();
			}
			BackgroundController.Instance.SwitchBackground(Hole.ToBackground, false, this);
			IsRun = false;
			if (newVelocity.y > 0) {
				newVelocity.y = 0;
			}
			body.velocity = newVelocity;
		}
	}

	public bool IsInHole {
		get {
			return m_inHole;
		}
	}

	public bool IsRun { set; get; }

	public void StopVelocity(bool stop = true) {
		stopVelicity = stop;
	}

	/// <summary>
	/// Rising at a fixed speed: gravity stays off until SetSpeed turns it back on.
	/// </summary>
	public void SetUpSpeed(float speed) {
		m_isFly = true;
		Vector3 newVelocity = body.velocity;
		newVelocity.y = speed;
		body.velocity = newVelocity;
		body.useGravity = false;
	}

	public void Die() {
	}

	public float GetVelocityX() {
		return body.velocity.x;
	}

	public float GetVelocityY() {
		return body.velocity.y;
	}

	public void SetVelocityY(float y) {
		Vector3 newVelocity = body.velocity;
		newVelocity.y = y;
		body.velocity = newVelocity;
	}
	
	/// <summary>
	/// Ignored in a hole or when already grounded, so repeated ground contacts land only once.
	/// </summary>
	public void LandGround() {
		if (m_inHole) {
			return;
		}
		if (!m_isFly) {
			return;
		}
		timeOnGround = 0;
		
		m_isFly = false;

		foreach (IPlayerSheepRider listener in m_listeners) {
			listener.LandGround();
		}
		ComboManager.GetInstance().EndCombo();

		// The grounded capsule has a different bottom offset, so the body is re-docked to ground
		// height after the swap.
		ChangeCollider(false);
		DockColliderToBottom(Ground.GetInstance().GetHeighGround());
		Run();

		ObjectiveController.Instance.SetZeroProgressByGroup("NoGroundInRow");
	}

	/// <summary>
	/// Returns null when nothing changes: inactive, berserk, a ride life spent, or a GameInfo extra
	/// life spent (that last path also resets SheepLevel). Otherwise a plain Player spawns here,
	/// takes velocity, jump timing and a sheepocabra, and this rider hides. If sheep bullets
	/// remain, one is spent to seat the new player on a small sheep at once.
	/// </summary>
	public PlayObject ChangeToPlayer() {
		if (!gameObject.active || IsSheepBerserk) {
			return null;
		}

		if (_currentAdditionalLifes > 0) {
			_currentAdditionalLifes--;
			return null;
		}

		BonusX.SheepLevel = 0;

		GetComponent<PlayerSheepRiderSounds>().StopReplic();

		if (GameInfo.GetInstance().AdditionalLifes > 0) {
			GameInfo.GetInstance().AdditionalLifes--;
			SetInvulnerableTime(INVULNERABLE_TIME);
			return null;
		}

		foreach (IPlayerSheepRider listener in m_listeners) {
			listener.ChangeToPlayer();
		}

		if (gameObject.active) {
			SheepocabraOnHeadController.Instance.RemoveParents();
			// The bottom is never below ground, so the replacement cannot start underground.
			float bottom = Mathf.Max(GetColliderBottom(), Ground.GetInstance().GetHeighGround());
			Vector3 position = selfTransform.position;
			
			PlayObject player = PlayObjectStorage.GetInstance().CreatePlayObjectByName("_solrizo/Player", position, Quaternion.identity);
			Player newPlayer = player as Player;
			newPlayer.DockColliderToBottom(bottom);
			newPlayer.PrevPlayer(this);

			Cmp_PlayerControl newPlayerComponent = player.GetComponentInChildren<Cmp_PlayerControl>();
			Cmp_PlayerSheepRiderControl sheepControl = GetComponentInChildren<Cmp_PlayerSheepRiderControl>();
			
			if (sheepControl is Cmp_PlayerSheepRiderExControl) {
				var sheepExControl = sheepControl as Cmp_PlayerSheepRiderExControl;
				newPlayerComponent.JumpTime = sheepExControl.JumpTime;
				newPlayerComponent.KeyPressedTime = sheepExControl.KeyPressedTime;
			}

            // Добавил уменьшение ускорения при смерти.
            if (PlayerVelocityInfo.Instance.VelocityCoef < 1f)
                PlayerVelocityInfo.Instance.AlgebraicallyIncreaseCoef(-0.1f);

			// The replacement takes this rider's parent and current velocity before this object is
			// deactivated.
			player.transform.parent = selfTransform.parent;
			player.rigidbody.velocity = rigidbody.velocity;
			CreateDeadSheep();
			ComboManager.GetInstance().EndCombo();

			var player2 = player as Player;
			player2.AddSheepocabra(true);

			Hide();
			if (GameInfo.GetInstance().SheepBulletCount > 0)
			{
				HandBulletManager.Instance.RemoveBullet(HandBulletModel.BULLET_MODELS.HAPPY_SHEEP);
				player2.ChangeToSheepRider(player2.PlayTransform.position, player2.GetColliderBottom(), SheepTypeEnum.SMALL_SHEEP);
			}

			return player;
		}

		return null;
	}

	/// <summary>
	/// Spawns a happy rider halfway between the two heights, docked at the lower bottom. Example:
	/// player y 4 and sheep y 2 give y 3; bottoms 1.5 and 1 dock at 1.
	/// </summary>
	public void ChangeToHappySheep(Vector3 sheepPos, float sheepBottom) {
		if (!gameObject.active) {
			return;
		}

		if (gameObject.active) {
			SheepocabraOnHeadController.Instance.RemoveParents();
			
			sheepBottom = Mathf.Min(sheepBottom, GetColliderBottom());
			Vector3 position = selfTransform.position;
			Vector3 newVelocity = rigidbody.velocity;
			position.y = 0.5f * (position.y + sheepPos.y);
			PlayObject player = PlayObjectStorage.GetInstance().CreatePlayObjectByName("_solrizo/PlayerHappyRider", position, Quaternion.identity);
			PlayerSheepRider newPlayer = (PlayerSheepRider) player;
			newPlayer.DockColliderToBottom(sheepBottom);

			player.rigidbody.velocity = newVelocity;

			CreateDeadSheep();

			Cmp_PlayerControl playerComponent = GetComponentInChildren<Cmp_PlayerControl>();
			Cmp_PlayerSheepRiderControl newPlayerComponent = player.GetComponentInChildren<Cmp_PlayerSheepRiderControl>();

			if (newPlayerComponent is Cmp_PlayerSheepRiderExControl) {
				var newPlayerExComponent = newPlayerComponent as Cmp_PlayerSheepRiderExControl;
				newPlayerExComponent.JumpTime = playerComponent.JumpTime;
				newPlayerExComponent.KeyPressedTime = playerComponent.KeyPressedTime;
			}

			player.transform.parent = selfTransform.parent;

			// Mounting raises the speed coefficient by 0.1; ChangeToPlayer lowers it by 0.1 only
			// while it is below 1.
			PlayerVelocityInfo.Instance.AlgebraicallyIncreaseCoef(0.1f);
			player.rigidbody.velocity = rigidbody.velocity;

			newPlayer.AddSheepocabra(true);

			Hide();
			ObjectiveController.Instance.ChangeProgressByGroup("RideSheepStart", 1f);
		}
	}

	public PlayObject ChangeToBullRider() {
		if (!gameObject.active) {
			return null;
		}

		SheepocabraOnHeadController.Instance.RemoveParents();

		Vector3 position = selfTransform.position;
		position.y = Ground.GetInstance().GetHeighGround() + 5f; // Могут быть аномалии с условием ниже земли, вылетевший бык может сразу падать.

		PlayObject player = PlayObjectStorage.GetInstance().CreatePlayObjectByName("_solrizo/PlayerBullRider", position, Quaternion.identity);
		player.transform.parent = selfTransform.parent;
		PlayerBullRider newPlayer = player as PlayerBullRider;
		
		newPlayer.AddSheepocabra(true);

		ComboManager.GetInstance().EndCombo();

		Hide();

		return player;
	}

	public virtual void CreateDeadSheep() {}

	public void Hide() {
		PlayObjectStorage.GetInstance().DeactivatePlayObject(this);
	}

	#region Unity

	/// <summary>
	/// Events are handled first, then berserk, then time on ground grows.
	/// </summary>
	protected virtual void Update() {
		if (!Application.isPlaying) {
			return;
		}

		UpdateEvent();
		BerserkUpdate();

		timeOnGround += Time.deltaTime;
	}

	private void LateUpdate() {
		if (!Application.isPlaying) {
			return;
		}

		lastStepSpeedY = body.velocity.y;
	}

	/// <summary>
	/// Jump capsule: bottom offset 1.54 - 0.82 = 0.72. Grounded capsule: 1.17 - 0.09 = 1.08.
	/// </summary>
	private void ChangeCollider(bool toJump) {
		if (toJump) {
			capsule.center = new Vector3(-0.04f, 0.82f, 0f);
			capsule.height = 3.08f;
		} else {
			capsule.center = new Vector3(-0.04f, 0.09f, 0f);
			capsule.height = 2.34f;
		}
	}

	public override void Deactivate() {
		body.velocity = Vector3.zero;
		body.useGravity = false;
	}
    
	/// <summary>
	/// Moves the transform so the collider bottom sits at globalY, with the transform y floored at
	/// ground height. Example: grounded offset 1.08 and globalY 0 give y 1.08.
	/// </summary>
	public void DockColliderToBottom(float globalY) {
		Vector3 playerPosition = transform.position;
		playerPosition.y = Mathf.Max(globalY + CalculateColliderBottomOffset(), Ground.GetInstance().GetHeighGround());
		transform.position = playerPosition;
	}

	public float GetColliderBottom() {
		return transform.position.y - CalculateColliderBottomOffset();
	}

	private float CalculateColliderBottomOffset() {
		return (capsule.height * 0.5f) - capsule.center.y;
	}

    #endregion

    /// <summary>
    /// Called from BerserkUpdate on the first berserk frame; the start distance set here times the
    /// 200-unit run.
    /// </summary>
    static private void StartBerserk()
	{
		started = true;
		colorInterpolateScale = 0f;
		TittleInfo[] tit = { new TittleInfo("狂怒绵羊 !", 0f, 1f) };
		TittleManager.Instance.ShowText(tit, TittlePos.Center);
		IsSheepBerserk = true;

		startRun = GameInfo.GetInstance().GetRun();
		lastRun = startRun;
	}

	/// <summary>
	/// Clears berserk, resets four-vertex meshes to white, and drops SheepLevel from 5 to 4.
	/// </summary>
	static private void EndBerserk() {
		IsSheepBerserk = false;
		TittleInfo[] tit = { new TittleInfo("狂怒绵羊失效", 0f, 1f) };
		TittleManager.Instance.ShowText(tit, TittlePos.Center);
		
		started = false;
		colorInterpolateScale = 0f;
		velocityAdd = 0f;

		if (meshFilter != null) {
			foreach (MeshFilter mf in meshFilter) {
				if (mf.mesh.vertexCount == 4)
					mf.mesh.colors = new Color[]{ Color.white, Color.white, Color.white, Color.white };
			}
		}

        if (BonusX.SheepLevel == 5)
            BonusX.SheepLevel--;
    }

	/// <summary>
	/// Airborne: a sweep along y covers this step's vertical travel, and a Ground hit while moving
	/// down lands and zeroes y speed. Grounded: two rays, 0.9 to each side, are cast 20 units down.
	/// Only when both hit Hole does the rider fall, so a partial overhang keeps running.
	/// </summary>
	private void FixedUpdate() {
		if (IsFly()) {
			RaycastHit hit;
			float stepDistance = body.velocity.y;
			bool hasHit = body.SweepTest(new Vector3(0f, 1f), out hit, stepDistance * Time.deltaTime);

			if (hasHit && hit.transform.CompareTag("Ground") && stepDistance < 0f) {
				LandGround();
                Vector3 playerDelta = body.velocity;
                playerDelta.y = 0f;
                body.velocity = playerDelta;
            }
		} else {
			RaycastHit hit1, hit2;
			bool hasHit1 = Physics.Raycast(colliderTransform.position + new Vector3( 0.9f, 0f, 0f), new Vector3(0f, -1f, 0f), out hit1, 20f);
			bool hasHit2 = Physics.Raycast(colliderTransform.position + new Vector3(-0.9f, 0f, 0f), new Vector3(0f, -1f, 0f), out hit2, 20f);
			
			if (hasHit1 && hasHit2 && hit1.transform.CompareTag("Hole") && hit2.transform.CompareTag("Hole")) {
				FallInHole(true);
			}
		}

		if (stopVelicity && m_inHole) {
			Vector3 newVelocity = body.velocity;
			newVelocity.x = 0f;
			body.velocity = newVelocity;
			stopVelicity = false;
		}
	}

	/// <summary>
	/// Each frame velocityAdd gains 4 and decays by 0.89, settling near 3.56 / 0.11 ≈ 32.4. It is
	/// added to the x speed of GameInfo's Player. Every 25 units a remaining-distance title shows;
	/// at 60 units it shows 200 - 25*2 = 150.
	/// </summary>
	private void BerserkUpdate() {
		if (!IsSheepBerserk) {
			return;
		}

		var player = GameInfo.GetInstance().Player;

		if (started) {
			velocityAdd += 4f;
		}
		velocityAdd *= 0.89f;

		Vector3 playerDelta = (player as PlayerSheepRider).rigidbody.velocity;
		playerDelta.x += velocityAdd;
        rigidbody.velocity = playerDelta;

		// On the first frame started is false, so velocityAdd only decays before StartBerserk
		// runs.
		if (!started) {
			meshFilter = GetComponentsInChildren<MeshFilter>();
			StartBerserk();
		}
		
		started = true;

		if ((GameInfo.GetInstance().GetRun() - startRun) >= runWhileActive) {
			EndBerserk();
		} else if (GameInfo.GetInstance().GetRun() - lastRun > 25f) {
			lastRun = GameInfo.GetInstance().GetRun();
			TittleInfo[] tit = { new TittleInfo("剩余" + (runWhileActive - 25f * (int)((lastRun-startRun)/25f)) + " 米", 0f, 1f) };
			TittleManager.Instance.ShowText(tit, TittlePos.Center);
		}

		// The tint angle steps 0.05 per frame, and the blend from white reaches full after about
		// 100 frames at 0.01 each.
		colorAngle += 0.05f;

		if (started && colorInterpolateScale < 1f) {
			colorInterpolateScale += 0.01f;
		}

		if (meshFilter != null) {
			foreach (MeshFilter mf in meshFilter) {
                if (mf.mesh.vertexCount == 4) {
                    float cos1 = Mathf.Abs(Mathf.Cos(colorAngle));
                    float sin1 = Mathf.Abs(Mathf.Sin(colorAngle));
                    Color[] rnd = new Color[]{ new Color(cos1, sin1, 1f - cos1), new Color(sin1, cos1, 1f - cos1), new Color(cos1, sin1, 1f - sin1), new Color(sin1, cos1, 1f - sin1) };
					mf.mesh.colors = new Color[] { Color.Lerp(Color.white, rnd[0], colorInterpolateScale), Color.Lerp(Color.white, rnd[1], colorInterpolateScale), Color.Lerp(Color.white, rnd[2], colorInterpolateScale), Color.Lerp(Color.white, rnd[3], colorInterpolateScale) };
				}
			}
		}
	}

} // End PlayerSheepRider
