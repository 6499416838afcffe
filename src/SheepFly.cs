// Written from its callers: a sheep that falls from the sky; tagged SheepFly in the air and SheepFly_Ground once landed, it can burst into a bag bang or turn into a corpse.
using UnityEngine;

public class SheepFly : PlayObject
{
	private const string TAG_FLY = "SheepFly";
	private const string TAG_GROUND = "SheepFly_Ground";

	private bool fly;
	private bool dead;
	private Rigidbody body;
	private PlayObjectStorage storage;

	public override string GetKeyName()
	{
		return "_other/SheepFly";
	}

	/// <summary>
	/// The fly counter grows on every Initialize, including when a stored object is reused, and the
	/// tag and flags are reset each time.
	/// </summary>
	public override void Initialize(bool firstInit)
	{
		if (firstInit)
		{
			body = rigidbody;
			storage = PlayObjectStorage.GetInstance();
		}
		fly = true;
		dead = false;
		gameObject.tag = TAG_FLY;
		GameInfo.GetInstance().AddSheepFly(1);
	}

	public bool IsFly()
	{
		return fly;
	}

	public void LandGround()
	{
		// Only the first landing acts. Vertical speed is cleared only on a non-kinematic body, and
		// the horizontal speed is kept.
		if (!fly)
		{
			return;
		}
		fly = false;
		gameObject.tag = TAG_GROUND;
		if (body != null && !body.isKinematic)
		{
			Vector3 v = body.velocity;
			v.y = 0f;
			body.velocity = v;
		}
	}

	public PlayObject ConvertToSheepBagBang()
	{
		// The dead flag makes both conversions single-use, so a second call returns null. The
		// position is read before the sheep is deactivated.
		if (dead)
		{
			return null;
		}
		dead = true;
		Vector3 pos = PlayTransform.position;
		storage.DeactivatePlayObject(this);
		return storage.CreatePlayObjectByName("_other/SheepBagBang", pos, Quaternion.identity, null);
	}

	public SheepCorpse ChangeToCorpseSheep()
	{
		if (dead)
		{
			return null;
		}
		dead = true;
		// Velocity is read before deactivation and handed to the corpse, so it carries on with the
		// sheep's x and y speed.
		Vector3 velocity = body != null ? body.velocity : Vector3.zero;
		Vector3 pos = PlayTransform.position;
		GameInfo.GetInstance().AddDeadSheep(1);
		storage.DeactivatePlayObject(this);
		SheepCorpse corpse = storage.CreatePlayObjectByName("_other/SheepCorpse", pos, Quaternion.identity, null) as SheepCorpse;
		if (corpse != null)
		{
			corpse.Run(velocity.x, velocity.y);
		}
		return corpse;
	}

	private void OnCollisionEnter(Collision other)
	{
		// Only objects tagged Ground count as a landing.
		if (other.gameObject.CompareTag("Ground"))
		{
			LandGround();
		}
	}
}
