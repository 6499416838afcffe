/*
 * Drives an obstacle whose collision layer and horizontal speed depend on where the player is and
 * how many lives it has left. Initialize snaps it to a fixed ground height and restores full life.
 * Run, called with a base speed, picks a layer and writes the rigidbody's x velocity. Die and Rush
 * spend lives and hand the object back to the storage once none remain. The dead field counts
 * remaining lives, not deaths.
 */
using UnityEngine;

public class Cyclopus : PlayObject
{
	public int MAX_LIFE = 3;
	const float INVULNERABLE_TIME = 0.1f;

	public float evilSpeed = 0.97f;
	const float GROUND_Y = 4.378289f;

	// fields

	private bool m_isFly;
	private int dead;

	int layerEvil;
	int layerKind;
	int layerCasper;

	Rigidbody body;

	// refs
	Transform selfTransform;

	private GameInfo gameInfo;
	private PlayObjectStorage storage;

	private float rush;
	
	//---------------------------------------------------------------------------
	public override string GetKeyName()
	{
		return "_obstacles/Cyclopus";
	}

	//---------------------------------------------------------------------------
	public override void Initialize(bool firstInit)
	{
		if (firstInit)
		{
			body = rigidbody;

			layerCasper = LayerMask.NameToLayer("Casper");
			layerKind = LayerMask.NameToLayer("_obstacles/Giant");
			layerEvil = LayerMask.NameToLayer("_other/SheepFly");

			//-
			selfTransform = transform;

			//-
			gameInfo = GameInfo.GetInstance();

			//-
			storage = PlayObjectStorage.GetInstance();

			// Layer collision ignores apply to the whole physics setup, so this runs once, on the
			// first init.
			Physics.IgnoreLayerCollision(layerKind, LayerMask.NameToLayer("DeadBarrier"));
		}

		var pos = selfTransform.position;
		pos.y = GROUND_Y;
		selfTransform.position = pos;

		dead = MAX_LIFE;

		rush = 0.0f;

		SetLayer(layerCasper);
	}

	// override
	public override void KillPlayObject()
	{
		base.KillPlayObject();
	}

	//---------------------------------------------------------------------------
	public void Die(bool lethal = false, int lifes = 1)
	{
		// Example: with MAX_LIFE 3, two normal hits leave 1 life. A third hit, or any lethal hit,
		// reaches 0 and hides the object.
		if (lethal) dead = 0; else dead -= lifes;

		if (dead <= 0)
		{
			Hide();
		}

		SetInvulnerableTime(INVULNERABLE_TIME);
		selfTransform.Rotate(new Vector3(0, 0, -20));
	}

	//---------------------------------------------------------------------------
	public void Hide()
	{
		storage.DeactivatePlayObject(this);
	}

	//---------------------------------------------------------------------------
	public void Rush()
	{
		var player = gameInfo.Player;
		var myPosX = PlayTransform.position.x;

		var plPosX = player.PlayTransform.position.x;
		// The one-second rush timer starts only when the player is behind; Run counts it down by
		// frame time.
		if (plPosX < myPosX) rush = 1.0f;

		Die();
	}

	//---------------------------------------------------------------------------
	public void Run(float speed)
	{
		PlayObject player = gameInfo.Player;
		var isEvil = false;
		var isFarAhead = false;

		if (player != null && !(player is PlayerFall))
		{
			// Being more than 18 units ahead of a present player that is not a PlayerFall puts it
			// on the Casper layer and skips the other layer choice.
			if (player.PlayTransform.position.x + 18 < PlayTransform.position.x)
			{
				SetLayer(layerCasper);
				isFarAhead = true;
			}
		}

		//---

		var p = gameInfo.Player;
		if (!isFarAhead)
		{
			// A damaged cyclopus that the player has passed turns evil and follows the player;
			// otherwise it takes the "_obstacles/Giant" layer.
			if (p != null && p.PlayTransform.position.x > PlayTransform.position.x && dead < MAX_LIFE)
			{
				SetLayer(layerEvil);
				isEvil = true;
			}
			else
			{
				SetLayer(layerKind);
			}
		}

		//---

		Vector3 vel = body.velocity;

		if (!isEvil)
		{
			if (player != null && !(player is PlayerFall))
			{
				if (rush > 0 && player.rigidbody != null)
				{
					rush -= Time.deltaTime;
					vel.x = (player.rigidbody.velocity.x * 1.5f);
				}
				else
				{
					// Fewer lives mean faster running: 3 lives gives speed × (1/4.5 + 1) ≈ 1.22 ×
					// speed, and 1 life gives ≈ 1.67 × speed.
					vel.x = speed * (((float)(4 - dead) / 4.5f) + 1);
				}
			}
			else
			{
				vel.x = speed;
			}
		}
		else
		{
			// When evil, it matches the player's x velocity scaled by evilSpeed, 0.97 by default,
			// so it trails slowly behind.
			if (p.rigidbody != null)
				vel.x = (GameInfo.GetInstance().Player.rigidbody.velocity.x * evilSpeed);
			else
				vel.x = speed;
		}

		body.velocity = vel;
	}
}
