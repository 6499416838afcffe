/*
 * Handles a falling sheep bag. For its first 0.3 s it sits on the Casper layer, then it moves to
 * its own layer. On landing it spawns a Sheep if lucky or a landed SheepFly otherwise, then
 * deactivates. Collisions can instead replace it with a corpse or a bang object. A static timer
 * holds a lock that all bags share.
 */
using UnityEngine;

public class SheepBag : PlayObject
{
	

	public float GetColliderBottom()
	{
		SphereCollider sphere = collider as SphereCollider;
		return transform.position.y + sphere.center.y - sphere.radius;
	}

	//--------
	private bool visible = false;
	private Transform selfTransform;
	private Rigidbody body;
	private PlayObjectStorage storage;
	private int layerCasper;
	private int layerSheepBag;
	private float casperTime;
	public bool lucky = false;

	public override string GetKeyName()
	{
		return "_other/SheepBag";
	}

	/// <summary>
	/// Static, so one lock covers every bag; for example LockRidding(2) at time 10 makes IsLock
	/// true until time 12.
	/// </summary>
	static private float m_startLockTime = 0;
	static private float m_lockTime = 0;
	static public void LockRidding(float time)
	{
		m_startLockTime = Time.time;
		m_lockTime = time;
	}
	static public bool IsLock()
	{
		return m_startLockTime + m_lockTime > Time.time;
	}

	public override void Initialize(bool firstInit)
	{
		if (firstInit) {
			selfTransform = PlayTransform;
			body = rigidbody;
			storage = PlayObjectStorage.GetInstance();
			layerCasper = LayerMask.NameToLayer("Casper");
			layerSheepBag = LayerMask.NameToLayer("_other/SheepBag");
		}

		casperTime = 0.3f;
		SetLayer(layerCasper);
		
		visible = true;
		// Every reused bag starts lucky until SetLucky changes it.
		lucky = true;
	}
	
	public void ApplySpeed(float vx, float vy, float w)
	{
		body.velocity = new Vector3(vx, vy, 0);
		body.angularVelocity = new Vector3(0, 0, w);
	}
	
	public void SetLucky(bool flag)
	{
		lucky = flag;
	}
	
	public void LandGround()
	{
		Vector3 pos = selfTransform.position;
		// visible makes only the first ground hit in each life spawn anything.
		if (!visible) {
			return;
		}

		visible = false;
		
		if (lucky) {
			PlayObject sheep = storage.CreatePlayObjectByName("_obstacles/Sheep", pos, Quaternion.identity, null);
			Vector3 sheepPos = sheep.PlayTransform.position;
			sheepPos.y -= 0.2f;
		} else {
			PlayObject sheepFly = storage.CreatePlayObjectByName("_other/SheepFly", pos, Quaternion.identity, null);
			Vector3 sheepFlyPos = sheepFly.PlayTransform.position;
			sheepFlyPos.y -= 0.2f;
			(sheepFly as SheepFly).LandGround();
		}

		Hide();
	}

	public PlayObject ConvertToCorpse()
	{
		// Position and velocity are read before Hide deactivates the bag.
		Vector3 pos = selfTransform.position;
		Vector3 vel = body.velocity;
		
		Hide();
		
		PlayObject corpse = storage.CreatePlayObjectByName("_other/SheepCorpse", pos, Quaternion.identity, null);
		(corpse as SheepCorpse).Run(vel.x, vel.y);
		
		return corpse;
	}

	public PlayObject ConvertToSheepBagBang()
	{
		Hide ();
		return storage.CreatePlayObjectByName("_other/SheepBagBang", selfTransform.position, Quaternion.identity, null);
	}

	public void Hide()
	{
		// The active check keeps a bag that is already hidden from being deactivated twice.
		if (gameObject.active)
			storage.DeactivatePlayObject(this);
	}

	void Update()
	{
		// casperTime counts down, clamped at 0, so it reaches exactly 0; the next frame switches
		// the layer once, and -1 stops further checks.
		if (casperTime == 0) {
			SetLayer(layerSheepBag);
			casperTime = -1;
		}
		else if (casperTime > 0) {
			casperTime = Mathf.Max(0, casperTime - Time.deltaTime);
		}
	}
}
