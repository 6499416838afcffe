// Written from its callers: the happy sheep; bounces along the ground, can be ridden, and once fired carries a count of dangerous hits that its victims use up.
using UnityEngine;

public class SheepHappy : PlayObject
{
	[SerializeField]
	private float jumpSpeed = 10f;
	[SerializeField]
	private float jumpPowerPlayer = 20f;
	[SerializeField]
	private float additionalVelocityBegin = 0f;
	[SerializeField]
	private float additionalVelocityEnd = 10f;
	[SerializeField]
	private float additionalVelocityAcceleration = 0.01f;

	/// <summary>
	/// Copies of the serialized tuning values, readable without an instance; each sheep's Awake
	/// overwrites them, so the sheep that woke last sets them for every caller.
	/// </summary>
	private static float s_jumpPowerPlayer = 20f;
	private static float s_additionalVelocityBegin = 0f;
	private static float s_additionalVelocityEnd = 10f;
	private static float s_additionalVelocityAcceleration = 0.01f;

	public static float JumpPowerPlayer { get { return s_jumpPowerPlayer; } }
	public static float AdditionalVelocityBegin { get { return s_additionalVelocityBegin; } }
	public static float AdditionalVelocityEnd { get { return s_additionalVelocityEnd; } }
	public static float AdditionalVelocityAcceleration { get { return s_additionalVelocityAcceleration; } }

	/// <summary>
	/// Dangerous hits left: reset to 0 by Initialize, raised by AddDangerous and spent one at a
	/// time by IsDangerous(true).
	/// </summary>
	private int dangerous;
	/// <summary>
	/// True from the moment the sheep starts to sink until a ground bounce or Fire clears it, so
	/// Down plays once per descent.
	/// </summary>
	private bool falling;
	private Rigidbody body;
	private SheepHappyVisual visual;

	public override string GetKeyName()
	{
		return "_obstacles/SheepHappy";
	}

	private void Awake()
	{
		s_jumpPowerPlayer = jumpPowerPlayer;
		s_additionalVelocityBegin = additionalVelocityBegin;
		s_additionalVelocityEnd = additionalVelocityEnd;
		s_additionalVelocityAcceleration = additionalVelocityAcceleration;
	}

	public override void Initialize(bool firstInit)
	{
		// Components are looked up only on the first init; later inits keep the cached body and
		// visual and only reset the hit count and fall flag.
		if (firstInit)
		{
			body = rigidbody;
			visual = GetComponentInChildren<SheepHappyVisual>();
		}
		dangerous = 0;
		falling = false;
	}

	public void AddDangerous(int count)
	{
		// The count is not checked: a negative one lowers the total, and IsDangerous treats any
		// total at or below zero as spent.
		dangerous += count;
	}

	/// <summary>
	/// True while dangerous hits are left; use takes one of them.
	/// </summary>
	public bool IsDangerous(bool use)
	{
		if (dangerous <= 0)
		{
			return false;
		}
		// Example: after AddDangerous(2), IsDangerous(true) returns true twice, taking the count
		// from 2 to 1 to 0, then returns false; IsDangerous(false) only checks.
		if (use)
		{
			dangerous--;
		}
		return true;
	}

	public void Fire()
	{
		falling = false;
		if (visual != null)
		{
			visual.Jump();
		}
	}

	public float GetColliderBottom()
	{
		return collider.bounds.min.y;
	}

	public void Ride()
	{
		GameInfo.GetInstance().AddRideSheep(1);
		PlayObjectStorage.GetInstance().DeactivatePlayObject(this);
	}

	private void Update()
	{
		if (!falling && body != null && body.velocity.y < 0f)
		{
			falling = true;
			if (visual != null)
			{
				visual.Down();
			}
		}
	}

	private void OnCollisionEnter(Collision other)
	{
		// Only ground contacts bounce; body is null before the first Initialize.
		if (!other.gameObject.CompareTag("Ground") || body == null)
		{
			return;
		}
		// Keeps the horizontal velocity and replaces only the vertical part, so every ground
		// contact sends the sheep up at jumpSpeed however fast it landed.
		Vector3 v = body.velocity;
		v.y = jumpSpeed;
		body.velocity = v;
		falling = false;
		if (visual != null)
		{
			visual.Jump();
		}
	}
}
