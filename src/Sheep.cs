/*
 * Runs a sheep obstacle. Run, Jump, LandGround and Ride change the rigidbody and pass each event
 * on to the ISheep listeners. ChangeToCorpseSheep deactivates the sheep and spawns a SheepCorpse
 * carrying its velocity, guarded by the dead flag so only one corpse appears. Run also picks the
 * sheep's collision layer from its distance to the player.
 */
using System.Collections.Generic;
using UnityEngine;

public class Sheep : PlayObject
{
	public override string GetKeyName()
	{
		return "_obstacles/Sheep";
	}

	public float GetColliderBottom()
	{
		// Bottom of the capsule in world y; for example y 2, center.y 0.5 and height 2 give 1.5.
		return transform.position.y + capsule.center.y - capsule.height*0.5f;
	}

	//-------------------------------
	private const float INVULNERABLE_TIME = 0f;
	private bool m_isFly = false;
	private bool dead = false;
	private int layerCasper;
	private int layerSheep;
	private List<ISheep> m_listeners = new List<ISheep>();
	private Rigidbody body;
	private CapsuleCollider capsule;
	private Cmp_FakeRun fakeRun;
	private GameInfo gameInfo;
	private PlayObjectStorage storage;

	public override void Initialize(bool firstInit)
	{
		if (firstInit) {
			capsule = collider as CapsuleCollider;
			body = rigidbody;
			fakeRun = GetComponent<Cmp_FakeRun>();
			layerCasper = LayerMask.NameToLayer("Casper");
			layerSheep = LayerMask.NameToLayer("_obstacles/Sheep");
			gameInfo = GameInfo.GetInstance();
			storage = PlayObjectStorage.GetInstance();
		}

		// The sheep starts on the Casper layer until the first Run picks its layer.
		SetLayer(layerCasper);

		SetInvulnerableTime(INVULNERABLE_TIME);

		// Listeners are cleared so a reused sheep does not collect duplicates; visual components
		// add themselves again in their own Initialize.
		m_listeners.Clear();
		dead = false;
	}

	public void AddSheepListener(ISheep listener)
	{
		m_listeners.Add(listener);
	}

	public bool IsFly()
	{
		return m_isFly;
	}

	public void Run(float speed)
	{
		PlayObject player = gameInfo.Player;
		// The sheep stays on Casper while it is more than 18 units ahead of a player that is not
		// PlayerFall; for example player x 10 and sheep x 30 give 28 < 30, so Casper.
		bool layerOpt = player != null && !(player is PlayerFall) && player.PlayTransform.position.x + 18 < PlayTransform.position.x;
		SetLayer(layerOpt ? layerCasper : layerSheep);

		var v = body.velocity;
		v.x = speed;
		body.velocity = v;

		foreach (ISheep l in m_listeners)
		{
			l.Run();
		}
	}
	
	public void ApplySpeed(float vx, float vy)
	{
		body.velocity = new Vector3(vx, vy, 0);
	}
	
	public void Stop()
	{
		body.velocity = Vector3.zero;
	}
	
	public void Jump(float vy)
	{
		m_isFly = true;
		
		var v = body.velocity;
		v.y = vy;
		body.velocity = v;
		// No drag in the air; LandGround restores 0.07.
		body.drag = 0;
		
		foreach (ISheep l in m_listeners)
		{
			l.Jump();
		}
	}
	
	public SheepCorpse ChangeToCorpseSheep()
	{
		// A second call returns null, so callers must check the result before using the corpse.
		if (dead) {
			return null;
		} else {
			dead = true;
			// The velocity is read before Hide deactivates the sheep.
			Vector3 velocity = body.velocity;
			Hide();
			
			fakeRun.TargetX = -1f;
			SheepCorpse corpse = storage.CreatePlayObjectByName("_other/SheepCorpse", PlayTransform.position, Quaternion.identity, null) as SheepCorpse;
			corpse.Run(velocity.x, velocity.y);
			
			return corpse;
		}
	}
	
	public override void KillPlayObject()
	{
		base.KillPlayObject ();
		ChangeToCorpseSheep ();
	}
	
	public void Hide()
	{
		// Counts the sheep as dead before deactivating it, while Ride counts it as ridden instead.
		gameInfo.AddDeadSheep(1);
		storage.DeactivatePlayObject(this);
	}
	
	public void LandGround()
	{
		m_isFly = false;
		
		foreach (ISheep l in m_listeners)
		{
			l.LandGround();
		}
		
		body.drag = 0.07f;
	}

	public void Ride()
	{
		foreach (ISheep l in m_listeners)
		{
			l.Ride();
		}

		gameInfo.AddRideSheep(1);
		storage.DeactivatePlayObject(this);
	}
}
