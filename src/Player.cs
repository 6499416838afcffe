/*
 * Drives the running character's physics and life cycle on a Rigidbody with a capsule collider. It
 * tracks whether the body is airborne against the single ground height from Ground, freezes
 * vertical motion while grounded, and handles jumping, gliding, falling into holes, damage and
 * swapping into rider objects. FixedUpdate and the state setters decide flying versus grounded,
 * and SetIsFly and LandGround are where that decision changes constraints and notifies listeners.
 * State changes are broadcast to the IPlayer listeners added through AddListener, in the order
 * these methods run. Initialize must run once with firstInit true before anything else, since it
 * caches the body, collider and listener list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
public class Player : PlayerExtenser, IBackgroundListener{
		//领域成员变量
		public const float INVULNERABLE_TIME = 2f;
		private const float IS_JUMP_UP_TIME = 0.2f;
		/// <summary>
		/// Tolerance for ground tests: CheckIsFlying counts the body as airborne only when the
		/// collider bottom is more than twice this value (0.02) above ground, while LandGround and
		/// DockColliderToBottom place it half this value (0.005) above, so a landed body reads as
		/// grounded.
		/// </summary>
		private float groundError = 0.01f;
		/// <summary>
		/// Vertical velocity and height given to the body when it comes back out of a hole in
		/// FallInHole(false).
		/// </summary>
		private float yVelFromHole = -25f;
		private float yPosFromHole = 15f;
	/// <summary>
	/// Die sets the helmet launch speed to 25 plus the helmet curve value times 12, so a curve
	/// value of 1 gives 37, the same as MAX_HELMET_VELOCITY.
	/// </summary>
	private const float MIN_HELMET_VELOCITY = 25;
	private const float MAX_HELMET_VELOCITY = 37;
	[SerializeField]
	AnimationCurve m_curveHelmet;

		Cmp_PlayerVisual PlayerVisual;

		private bool m_isFly;
	/// <summary>
	/// Vertical speed recorded at the end of each FixedUpdate; IsJumpDown reads it to tell falling
	/// from rising.
	/// </summary>
	public float m_lastStepSpeedY {get; private set;}
		
		//副本
		private Rigidbody body;
		private Transform selfTransform;
		private Transform colliderTransform;
		private CapsuleCollider capsule;
		/// <summary>
		/// Distance from the transform's origin down to the bottom of the capsule, computed from
		/// the collider's height and center.
		/// </summary>
		private float capsuleBottomOffset;
		//钩子
		private List<IPlayer> m_listeners;

		//约束条件
		private bool m_dead;
		private bool m_inHole;
		/// <summary>
		/// Request set by StopVelocity; FixedUpdate acts on it only while in a hole, zeroing
		/// horizontal speed once and clearing the request.
		/// </summary>
		private bool stopVelicity;
		
		private FM_Controller marketController;
	private float timeOnGround;
		
		//域服务
		public override string GetKeyName() {
			return "_solrizo/Player";
		}
		/// <summary>
		/// Components are cached only when firstInit is true. Every call resets velocity, layer,
		/// invulnerability, the dead and hole flags and timeOnGround, re-enables player–ground
		/// collisions that a hole may have disabled, and re-evaluates flying from the current
		/// position.
		/// </summary>
		public override void Initialize(bool firstInit) {
			base.Initialize(firstInit);
			if(firstInit) {
				selfTransform = transform;
				body = rigidbody;
				m_listeners = new List<IPlayer>();
				// The capsule must be cached before the offset is computed, since
				// CalculateColliderBottomOffset reads it.
				capsule = (CapsuleCollider)collider;
				CalculateColliderBottomOffset();
				marketController = (FM_Controller)FindObjectOfType(typeof(FM_Controller));
				colliderTransform = capsule.transform;
				PlayerVisual = GetComponentInChildren<Cmp_PlayerVisual>();
			}
			
			rigidbody.velocity = Vector2.zero;
			SetLayer(LayerMask.NameToLayer("_solrizo/Player"));
			if(!firstInit) {
				// Registers this object as the current player only on calls where firstInit is
				// false.
				GameInfo.GetInstance().Player = this;
			}
			SetInvulnerableTime(INVULNERABLE_TIME);
			m_dead = false;
			m_lastStepSpeedY = 0;
			m_inHole = false;
			Physics.IgnoreLayerCollision(LayerMask.NameToLayer("_solrizo/Player"), LayerMask.NameToLayer("Ground"), false);
			CheckIsFlying();
			CameraControllerNew.ListenStickers = true;
			stopVelicity = false;

			IsRun = true;
			timeOnGround = 0f;
		}

		private void CalculateColliderBottomOffset() {
			// Example: height 2 and center.y -0.15 give 1 - (-0.15) = 1.15, so the capsule bottom
			// sits 1.15 below the transform position.
			capsuleBottomOffset = capsule.height * 0.5f - capsule.center.y;
		}

		public override void InitializeComplete() {
			base.InitializeComplete();
			CheckIsFlying();
		}
		/// <summary>
		/// Sets the invulnerability window, forwards it to listeners, then re-checks flying, which
		/// may land the body or send a Fly event.
		/// </summary>
		private void Invulnerable(float time) {
			SetInvulnerableTime(time);
			foreach(IPlayer player in m_listeners) {
				player.Invulnerable(time);
			}
			CheckIsFlying();
		}

		/// <summary>
		/// Duplicate registrations are ignored so each listener receives each event once.
		/// </summary>
		public void AddListener(IPlayer listener) {
			if(m_listeners.Contains(listener)) {
				return;
			}
			m_listeners.Add(listener);
		}
		public void RemoveListener(IPlayer listener) {
			m_listeners.Remove(listener);
		}
		
		public bool IsFly() {
			return m_isFly;
		}

		public float TimeOnGround {
			get { return timeOnGround; }
		}

		public bool IsLandGroundTimeout {
			// True during the first 0.08 seconds after a landing, since LandGround and Initialize
			// reset timeOnGround to zero and Update adds the frame time.
			get { return timeOnGround <= 0.08f; }
		}

		public void CheckIsFlying() {
			// The bottom is lowered by groundError and compared to ground plus groundError, so
			// flying means the bottom is more than 0.02 above ground; at 0.005 above it reports
			// grounded.
			float posY = selfTransform.position.y - capsuleBottomOffset - groundError;
			bool isFly = posY > Ground.GetInstance().GetHeighGround() + groundError;
			SetIsFly(isFly);
		}
		
		/// <summary>
		/// Updates the flag and reacts to it: grounded runs LandGround (which does nothing inside a
		/// hole), airborne unfreezes Y and sends Fly on every call, even if already flying.
		/// </summary>
		private void SetIsFly(bool isFly) {
			m_isFly = isFly;
			if(!m_isFly) {
				LandGround();
			}
			else {
				SetRigidBodyPositionYConst(false);
				SendEvent(EPlayerEvent.Fly);
			}
		}

		/// <summary>
		/// Background switching started in FallInHole comes back here: Showed brings the player out
		/// of the hole and Hided resumes running.
		/// </summary>
		public void IBackgroundListenerEvent(BackgroundType bgType, BackgroundEvent bgEvent) {
			switch(bgEvent) {
				case BackgroundEvent.Hided:
					IsRun = true;
					break;
				case BackgroundEvent.Showed:
					FallInHole(false);
					break;
				default:
					break;
			}
		}

		public void FallInHole(bool inHole = true) {
			Vector3 vel = body.velocity;
			// Returns when the hole state already matches, or when entering a hole while rising
			// faster than 0.5, so a body moving upward over a hole is not pulled in.
			if( m_inHole == inHole || vel.y > 0.5f && inHole) {
				return;
			}
			m_inHole = inHole;
			SetIsFly(true);
			// Disabling player–ground collisions lets the body fall through the ground while in
			// the hole; passing false restores them on exit.
			Physics.IgnoreLayerCollision(LayerMask.NameToLayer("_solrizo/Player"), LayerMask.NameToLayer("Ground"), inHole);
			if(!inHole){
				// Leaving the hole drops the body from height 15 at speed -25, and the sweep in
				// FixedUpdate then lands it on the ground.
				Vector3 pos = selfTransform.position;
				pos.y = yPosFromHole;
				selfTransform.position = pos;
				vel.y = yVelFromHole;
				body.velocity = vel;
				IsRun = true;
				stopVelicity = false;
			}
			else{
				Invulnerable(1f);
				foreach(IPlayer listener in m_listeners) {
					listener.InHole();
				}
				LevitationEnd();
				// The background controller receives this player as listener and calls
				// IBackgroundListenerEvent, which on Showed calls FallInHole(false).
				BackgroundController.Instance.SwitchBackground(Hole.ToBackground, false, this);
				IsRun = false;
			}
		}
		public bool IsInHole {
			get {return m_inHole;}
		}

		public bool IsRun {get; set;}

		public void StopVelocity(bool stop = true)
		{
			stopVelicity = stop;
		}

		/// <summary>
		/// Snaps the collider bottom exactly onto the ground height and lands; ignored inside a
		/// hole so it cannot undo the fall.
		/// </summary>
		public void SetOnGround() {
			if(m_inHole) {
				return;			
			}
			Vector3 pos = selfTransform.position;
			pos.y = Ground.GetInstance().GetHeighGround() + capsuleBottomOffset;
			selfTransform.position = pos;
			SetIsFly(false);
		}
		
		public float GetVelocityY()
		{
			return body.velocity.y;
		}
		
		public float GetVelocityX()
		{
			return body.velocity.x;
		}
		public void SetVelocityY(float y)
		{
			Vector3 vel = body.velocity;
			vel.y = y;
			body.velocity = vel;
		}
		//класс поведения
		public bool IsLevitation {get; private set;}
	public override void Play() {
		foreach(IPlayer listener in m_listeners) {
			listener.Created();
		}
		Invulnerable(1f);
	}
	
	public void Run() {
		foreach(IPlayer listener in m_listeners) {
			listener.Run();
		}
	}
	
	public void SetSpeed(float speed) {
		Vector3 newSpeed = body.velocity;
		newSpeed.x = speed;
		body.velocity = newSpeed;
		body.useGravity = true;
	}
	
	public void Stop() {
		body.velocity = Vector3.zero;
	}
	public void AddSheepocabra(bool fromPlayer = false) {
		SheepocabraOnHeadController.Instance.AddSheepocabra(Cmp_PlayerVisual.Instance.ModelBody, fromPlayer);
	}
	
	/// <summary>
	/// Example with jumpPenalty 0.1 and three live sheepocabras: coefficient 1 - 0.3 = 0.7, plus
	/// 0.1 with the cloak on gives 0.8, so vy 20 becomes 16 and JumpHard is sent; the coefficient
	/// never drops below 0.5.
	/// </summary>
	public void Jump(float vy) {
		if(m_inHole) {
			return;
		}
		if(SheepocabraOnHeadController.Instance.CountOfLive > 0){
			float coefDeltaHeight = 1 - SheepocabraOnHeadController.Instance.jumpPenalty * SheepocabraOnHeadController.Instance.CountOfLive;
			if(!PlayerCloakLife.CloakLost){ //если на персонаже надета накидка, баффаем 
				coefDeltaHeight += SheepocabraOnHeadController.Instance.jumpPenalty;
			}
			if(coefDeltaHeight < 0.5f)
				coefDeltaHeight = 0.5f;
			vy *= coefDeltaHeight;
			if(coefDeltaHeight < 0.999f){
				SendEvent(EPlayerEvent.JumpHard);
			}
		}
		SetUpSpeed(vy);
		foreach(IPlayer listener in m_listeners) {
			listener.Jump();
		}
		// Sets the flag directly rather than through SetIsFly, so no Fly event is sent; the
		// landing sweep in FixedUpdate takes over from the next step.
		m_isFly = true;
		SetRigidBodyPositionYConst(false);
	}
	
	public void LevitationEnd() {
		IsLevitation = false;
		SendEvent(EPlayerEvent.LevitationEnd);
	}
	
	public void PrevPlayer(PlayObject prevPlayer) {
		if(prevPlayer as PlayerSheepRider != null){
			SendEvent(EPlayerEvent.LostSheep);	
		}
	}
	
	private void SendEvent(EPlayerEvent plEvent){
		foreach(IPlayer l in m_listeners) {
			l.PlayerEvent(plEvent, null);
		}
	}

	public bool IsJumpDown() {
		return m_lastStepSpeedY < 0 && m_isFly;
	}

	public void SetUpSpeed(float speed) {
		Vector3 newSpeed = body.velocity;
		newSpeed.y = speed;
		body.velocity = newSpeed;
	}
	
	public void SetGravity(bool flag) {
		body.useGravity = flag;
	}
	
	/// <summary>
	/// Inactive players are ignored. The damage event goes out before the invulnerability check, so
	/// listeners react to every hit; a life is then taken in order from GameInfo extra lives, the
	/// cloak, then FM2_BonusLife, each granting INVULNERABLE_TIME, and only when none remain does
	/// the player die.
	/// </summary>
	public void Die() {
		if(!gameObject.active) {
			return;
		}
		ComboManager.GetInstance().EndCombo();
		GetComponent<PlayerSounds>().StopReplic();
		EPlayerEvent ev = EPlayerEvent.DamageRun;
		if(IsFly()){
			LevitationEnd();
			ev = EPlayerEvent.DamageJump;
		}
		
		SendEvent(ev);
		if(IsInvulnerable()) {
			return;
		}
		
		
		if(GameInfo.GetInstance().AdditionalLifes > 0) {
			GameInfo.GetInstance().AdditionalLifes--;
			SetInvulnerableTime(INVULNERABLE_TIME);
		} else if(m_dead == false) {
			if(PlayerCloakLife.KillCloak()) {
				SetInvulnerableTime(INVULNERABLE_TIME);
				TittleInfo[] infos = new TittleInfo[2];
				infos[0] = new TittleInfo("失去披风", -1.5f, 1f);
				infos[1] = new TittleInfo("不能滑翔", 2f, 1f);
				TittleManager.Instance.ShowText(infos, TittlePos.LeftTop);
				BonusX.CloakLevel = 0;
			} else if(FM2_BonusLife.AdditionalLifes > 0) {
				FM2_BonusLife.AdditionalLifes--;
				SetInvulnerableTime(INVULNERABLE_TIME);
			} else{ 
				// Final death: clears head sheepocabras, tells listeners, deactivates this object,
				// sets m_dead, and spawns a falling-player object plus a helmet whose launch speed
				// follows the curve of the current velocity coefficient.
				SheepocabraOnHeadController.Instance.RemoveParents();
				SheepocabraOnHeadController.Instance.KillAllSheepocabras(0);
				foreach(IPlayer listener in m_listeners) {
					listener.Die();
				}
				Hide();
				m_dead= true;
				PlayObjectStorage.GetInstance().CreatePlayObjectByName("_solrizo/PlayerFall", transform.position, Quaternion.identity, null);
				Helmet helm = (Helmet)PlayObjectStorage.GetInstance().CreatePlayObjectByName("_other/Helmet", transform.position + new UnityEngine.Vector3(0.6f, 1f, 0f), Quaternion.identity, null);
				float speed = MIN_HELMET_VELOCITY + m_curveHelmet.Evaluate(PlayerVelocityInfo.Instance.VelocityCoef) * 12;
				helm.rigidbody.velocity = speed * (Quaternion2DHelper.RotationWithDegrees(40.0f) * Vector3.right);
			}
		}
	}

	
	
	public void DieOf(PlayObject killer) {
		GameInfo.GetInstance().Killer = killer;
		Die();
		foreach(IPlayer listener in m_listeners) {
			listener.DieOf(killer);
		}
	}
	
	/// <summary>
	/// Forces death regardless of remaining lives: each pass clears invulnerability so Die consumes
	/// one more extra life, cloak or bonus life, until a pass reaches the final branch and sets
	/// m_dead.
	/// </summary>
	public void DieOfInstant(PlayObject killer) {
		GameInfo.GetInstance().Killer = killer;
		while(!m_dead) {
			SetInvulnerableTime(-1);
			Die();
		}

		foreach(IPlayer listener in m_listeners) {
			listener.DieOf(killer);
		}
	}
	
	/// <summary>
	/// Ignored in a hole. Otherwise notifies listeners, ends combo and levitation, restarts
	/// running, puts the collider bottom half a groundError above ground, freezes Y so the body
	/// rides the flat ground, resets the NoGroundInRow objective group and restarts timeOnGround.
	/// </summary>
	private void LandGround() {
		if(m_inHole) {
			return;			
		}
		
		foreach(IPlayer listener in m_listeners) {
			listener.LandGround();
		}
		ComboManager.GetInstance().EndCombo();
		IsLevitation = false;
		Run();
		Vector3 pos = transform.position;
		pos.y = Ground.GetInstance().GetHeighGround() + groundError * 0.5f + capsuleBottomOffset;
		transform.position = pos;
		SetRigidBodyPositionYConst(true);
		ObjectiveController.Instance.SetZeroProgressByGroup("NoGroundInRow");
		timeOnGround = 0f;
	}
		
	public void CollisionWith(string tag) {

			// Captured once before the loop so every listener gets the same falling flag for this
			// collision.
			bool IsJumpDownNow = IsJumpDown();
			foreach(IPlayer listener in m_listeners) {
				listener.CollisionWith(tag, IsJumpDownNow);
			}
	}
		
	/// <summary>
	/// Replaces this player with a rider object: it spawns at the vertical midpoint between player
	/// and sheep, its collider bottom goes to the lower of the sheep's bottom and this player's own
	/// bottom, and it takes this body's velocity, the same parent, and the jump-input timing when
	/// its control is the extended type. The player is then hidden and marked dead.
	/// </summary>
	public void ChangeToSheepRider(Vector3 sheepPos, float sheepBottom, PlayerSheepRider.SheepTypeEnum sheepType = 0) {
		if(!gameObject.active) {
			return;
		}
		if(gameObject.active && !m_dead) {
			SheepocabraOnHeadController.Instance.RemoveParents();
			sheepBottom = Mathf.Min(sheepBottom, GetColliderBottom());

			Vector3 position = selfTransform.position;
			Vector3 velocity = rigidbody.velocity;
			position.y = 0.5f * (position.y + sheepPos.y);
			PlayObject riderObject = PlayObjectStorage.GetInstance().CreatePlayObjectByName(sheepType == PlayerSheepRider.SheepTypeEnum.Simple? "_solrizo/PlayerSheepRider" : "_solrizo/PlayerHappyRider", position, Quaternion.identity, null);
			PlayerSheepRider rider = (PlayerSheepRider)riderObject;
			rider.DockColliderToBottom(sheepBottom);
			riderObject.rigidbody.velocity = velocity;

			Cmp_PlayerControl playerControl = GetComponentInChildren<Cmp_PlayerControl>();

			Cmp_PlayerSheepRiderControl riderControl = riderObject.GetComponentInChildren<Cmp_PlayerSheepRiderControl>();
			if(riderControl is Cmp_PlayerSheepRiderExControl) {
				Cmp_PlayerSheepRiderExControl rideControlEx = riderControl as Cmp_PlayerSheepRiderExControl;
				rideControlEx.JumpTime = playerControl.JumpTime;
				rideControlEx.KeyPressedTime = playerControl.KeyPressedTime;
			}

			riderObject.transform.parent = selfTransform.parent;
			PlayerVelocityInfo.Instance.AlgebraicallyIncreaseCoef(0.1f);
			riderObject.rigidbody.velocity = this.rigidbody.velocity;
			rider.AddSheepocabra(true);
			Hide();
			m_dead = true;
			ObjectiveController.Instance.ChangeProgressByGroup("RideSheepStart", 1, false);
		}
	}
	
		/// <summary>
		/// Unlike the sheep version, the bull rider spawns 5 units above ground regardless of the
		/// player's height, and this player is hidden without setting m_dead.
		/// </summary>
		public PlayObject ChangeToBullRider() {
			if(!gameObject.active) {
				return null;
			}
			SheepocabraOnHeadController.Instance.RemoveParents();

			Vector3 position = selfTransform.position;
			position.y = Ground.GetInstance().GetHeighGround() + 5;
			PlayObject riderObject = PlayObjectStorage.GetInstance().CreatePlayObjectByName("_solrizo/PlayerBullRider", position, Quaternion.identity, null);
			riderObject.transform.parent = selfTransform.parent;
			PlayerBullRider rider = riderObject as PlayerBullRider;
			rider.AddSheepocabra(true);
			Hide();
			ComboManager.GetInstance().EndCombo();
			return riderObject;
		}
		
		
		public bool IsLevitationStart {
			get {
				return isLevitationStart;
			}
		}
		
		bool isLevitationStart;

		/// <summary>
		/// Without a cloak, with sheepocabras on the head, or in a hole, only LevitationNoCloak is
		/// sent, though IsLevitation is still set. Otherwise the first call sends LevitationStart,
		/// and the glide speed is applied only once vertical speed is at or below -0.1, which also
		/// clears isLevitationStart.
		/// </summary>
		public void Levitation(float speed) {
			if(PlayerCloakLife.CloakLost || SheepocabraOnHeadController.Instance.CountOfLive > 0 || m_inHole) {
				SendEvent(EPlayerEvent.LevitationNoCloak);
				IsLevitation = true;
				return;
			}

			if(!IsLevitation) {
				SendEvent(EPlayerEvent.LevitationStart);
				isLevitationStart = true;
			}
				
			IsLevitation = true;
			if(GetVelocityY() > -0.1f) {
				return;
			}
			Vector3 v = body.velocity;
			v.y = speed;
			body.velocity = v;
			body.useGravity = true;
			foreach(IPlayer listener in m_listeners) {
				listener.Levitation();
			}
			isLevitationStart = false;
		}

		public void Hide() {
			PlayObjectStorage.GetInstance().DeactivatePlayObject(this);
		}

		/// <summary>
		/// Grounded bodies also freeze Y position so physics cannot move them off the ground
		/// height; Z and all rotations stay frozen in both cases.
		/// </summary>
		private void SetRigidBodyPositionYConst(bool value) {
			if(value) {
				rigidbody.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
			}
			else {
				rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
			}
		}
	private void Update()
	{
		UpdateEvent();
		timeOnGround += Time.deltaTime;
	}
	private void FixedUpdate() {
		if(IsFly()) {
			RaycastHit hitInfo;
	           // Sweeps the body along the sign of its vertical velocity for the distance it
	           // covers this step, so a fast fall hits ground-tagged colliders instead of passing
	           // them.
	           bool raycast = body.SweepTest(new Vector3(0f, Mathf.Sign(body.velocity.y)), out hitInfo, Mathf.Abs(body.velocity.y * Time.deltaTime));
			if(raycast && hitInfo.transform.CompareTag("Ground")) {
				m_isFly = false;
				LandGround();
			}
		} else {		
			RaycastHit hitInfo0;
			RaycastHit hitInfo1;
			// Two downward rays, 0.9 to each side of the collider, must both hit Hole-tagged
			// objects within 20 units, so a hole under only one edge does not start a fall.
			bool raycast0 = Physics.Raycast(colliderTransform.position + new Vector3(0.9f, 0, 0), new Vector3(0, -1, 0), out hitInfo0, 20f);
			bool raycast1 = Physics.Raycast(colliderTransform.position + new Vector3(-0.9f, 0, 0), new Vector3(0, -1, 0), out hitInfo1, 20f);
			if(raycast0 && raycast1 && hitInfo0.transform.CompareTag("Hole") && hitInfo1.transform.CompareTag("Hole")){
				SetRigidBodyPositionYConst(false);
				FallInHole(true);
			}
		}
		
		if(stopVelicity && m_inHole){
			Vector3 vel = body.velocity;
			vel.x = 0;
			body.velocity = vel;
			stopVelicity = false;
		}
		
		
		// Stored last so IsJumpDown and CollisionWith see the speed after this physics step.
		m_lastStepSpeedY = body.velocity.y;
		
	}

		/// <summary>
		/// The target bottom is clamped to at least half a groundError above ground, then flying is
		/// re-checked, which lands the body when it sits at that floor.
		/// </summary>
		public void DockColliderToBottom(float globalY) {
			Vector3 position = transform.position;
			globalY = Mathf.Max(globalY, Ground.GetInstance().GetHeighGround() + groundError * 0.5f); 
			position.y = globalY + capsuleBottomOffset;
			transform.position = position;
			CheckIsFlying();
		}
		
		public float GetColliderBottom() {
			return transform.position.y - capsuleBottomOffset;
		}

		private void ResizeCollider() {
			CapsuleCollider collider = this.collider as CapsuleCollider;
			// Flying and grounded use different capsule centers (0.31 versus -0.15); the bottom is
			// read before the change and restored after, so the capsule shifts without moving its
			// bottom, then the offset is recalculated.
			float desiredCenterCenterInYAxis = m_isFly? 0.31f : -0.15f;
			if(collider.center.y != desiredCenterCenterInYAxis) {
				float bottom = GetColliderBottom();
				collider.center = new Vector3(0, desiredCenterCenterInYAxis, 0);
				DockColliderToBottom(bottom);
			}
			CalculateColliderBottomOffset();

		}

		float offsetPositionX;
		public float OffsetPositionX {
			get {
				return offsetPositionX;
			}
			set {
				offsetPositionX = value;
			}
		}

	public override void Deactivate() {
	}
}
