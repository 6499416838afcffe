/*
 * Cloak object that appears once the player has lost their cloak and trails them. LateUpdate runs
 * one of three modes picked by SetState: PURSUIT chases the player at a wavy height, UPWARD rises
 * and removes itself, and LOSS flies along curves relative to the player. SetState is the only
 * place that turns the collider on, only for PURSUIT, and flags the weights to be reattached on
 * the next update. Initialize registers the instance in a static reference so CurrentState can
 * report its mode; Deactivate clears that reference.
 */
using UnityEngine;

public class Cmp_BonusCloak : PlayObject
{
	public enum CloakState
	{
		PURSUIT = 0,
		UPWARD = 1,
		LOSS = 2
	}

	[SerializeField]
	private float Y = 8f;

	[SerializeField]
	private float deltaY = 1f;

	[SerializeField]
	private float pursuitTime = 20f;

	[SerializeField]
	private float pursuitSpeed = 1f;

	private float time;

	[SerializeField]
	private GameObject fxPrefab;

	[SerializeField]
	private BonusWing leftWing;

	[SerializeField]
	private BonusWing rightWing;

	[SerializeField]
	private Collider selfCollider;

	[SerializeField]
	private float lossAnimationLength = 5f;

	[SerializeField]
	private float lossLengthX = 100f;

	[SerializeField]
	private float lossY = 8f;

	[SerializeField]
	private float lossAngleFrom = -20f;

	[SerializeField]
	private float lossAngleTo = -390f;

	/// <summary>
	/// Objects start rising, so a cloak that is never given another state just flies away.
	/// </summary>
	private CloakState state = CloakState.UPWARD;

	private float lossAnimationTime;

	private float lossZ;

	private Vector2 lossStartPosition;

	private Vector2 lossFinishPosition;

	private Vector2 lossDeltaPosition;

	private bool needToSetDeformable;

	[SerializeField]
	private AnimationCurve curvePositionX;

	[SerializeField]
	private AnimationCurve curvePositionY;

	[SerializeField]
	private AnimationCurve curveAngle;

	[SerializeField]
	private Cmp_CloakWeight[] weights;

	[SerializeField]
	private BonusWing[] wings;

	[SerializeField]
	private Cmp_BonusCloakVisual cloakVisual;

	private Transform t;

	private bool needReload;

	private static Cmp_BonusCloak selfRef = null;

	/// <summary>
	/// Reports UPWARD whenever no instance is registered, for example before Initialize or after
	/// Deactivate.
	/// </summary>
	public static CloakState CurrentState => (!(selfRef == null)) ? selfRef.state : CloakState.UPWARD;

	private void Awake()
	{
		t = base.transform;
	}

	public override void Initialize(bool firstInit)
	{
		t.rotation = Quaternion.identity;
		state = CloakState.UPWARD;
		selfRef = this;
	}

	private void SetLossAnimation()
	{
		lossAnimationTime = 0f;
		// The loss flight is drawn 9 units further along z than the cloak was.
		lossZ = t.position.z + 9f;
		lossStartPosition = t.position;
		// Finish x is relative and finish y is absolute. Example: start (10, 3), lossLengthX 100,
		// lossY 8 gives finish (110, 8) and delta (100, 5).
		lossFinishPosition = new Vector2(lossStartPosition.x + lossLengthX, lossY);
		lossDeltaPosition = lossFinishPosition - lossStartPosition;
		SetDeformable(false);
		// Deformation is switched back on by UpdateLoss once 15% of the flight has passed.
		needToSetDeformable = true;
	}

	private void SetDeformable(bool isEnabled)
	{
	}

	public void SetState(CloakState state)
	{
		// Leaving LOSS early restores deformation, because UpdateLoss would otherwise never get
		// past its 15% point.
		if (this.state == CloakState.LOSS && state != CloakState.LOSS)
		{
			SetDeformable(true);
		}
		this.state = state;
		selfCollider.enabled = state == CloakState.PURSUIT;
		switch (state)
		{
		case CloakState.LOSS:
			needReload = true;
			SetLossAnimation();
			break;
		case CloakState.PURSUIT:
			// time counts down and sets how far ahead of the player the cloak starts.
			time = pursuitTime;
			needReload = true;
			break;
		}
	}

	private void AddFX(bool setParent)
	{
		// Spawns one effect per wing, spinning at that wing's DeltaAngle. The left one is
		// mirrored.
		Cmp_BonusWingFX component = ((GameObject)Object.Instantiate(fxPrefab, leftWing.transform.position, leftWing.transform.rotation)).GetComponent<Cmp_BonusWingFX>();
		component.SetRotationVelocity(leftWing.DeltaAngle);
		component.SetLeft();
		if (setParent)
		{
			component.transform.parent = t;
		}
		component = ((GameObject)Object.Instantiate(fxPrefab, rightWing.transform.position, rightWing.transform.rotation)).GetComponent<Cmp_BonusWingFX>();
		component.SetRotationVelocity(rightWing.DeltaAngle);
		if (setParent)
		{
			component.transform.parent = t;
		}
	}

	public override void Deactivate()
	{
		// Spawned unparented so the effects outlive the cloak.
		AddFX(false);
		selfRef = null;
	}

	public override string GetKeyName()
	{
		return "_obstacles/bonusCloak";
	}

	private void UpdatePursuit()
	{
		PlayObject player = GameInfo.GetInstance().Player;
		if (!CheckPlayer(player))
		{
			return;
		}
		Vector3 position = player.PlayTransform.position;
		// The resting target is one unit behind the player.
		float num = position.x - 1f;
		Vector3 position2 = t.position;
		// num2 is the rate the pursuit timer drains: 1 normally, 1.2 for the sheep rider and 2 for
		// the bull rider, plus the levitation bonus, never below 0.1.
		float num2 = 1f;
		if (player is PlayerSheepRider)
		{
			num2 = 1.2f;
		}
		else if (player is PlayerBullRider)
		{
			num2 = 2f;
		}
		num2 += PropertiesResolverLevitation.ValueViewInScreenCloakSpeedTotal;
		if (num2 < 0.1f)
		{
			num2 = 0.1f;
		}
		// Uses last frame's x. With Y 8 and deltaY 1, height swings between 7 and 9 over about 63
		// units of x.
		position2.y = Y + deltaY * Mathf.Sin(position2.x * 0.1f);
		// time is decremented inside the expression before use. Example: pursuitTime 20, speed 1,
		// rate 2 starts 20 units ahead and closes to the player-minus-one target after 10 seconds.
		position2.x = num + pursuitSpeed * Mathf.Max(0f, time -= Time.deltaTime * num2);
		t.position = position2;
		// Weights reattach on the first pursuit frame, after the cloak has moved to its new place.
		if (needReload)
		{
			needReload = false;
			Cmp_CloakWeight[] array = weights;
			foreach (Cmp_CloakWeight cmp_CloakWeight in array)
			{
				cmp_CloakWeight.Reload();
			}
		}
	}

	private void UpdateUpward()
	{
		float deltaTime = Time.deltaTime;
		// Climbs 5 units per second and is removed above y 15.
		t.Translate(0f, 5f * deltaTime, 0f);
		if (t.position.y > 15f)
		{
			PlayObjectStorage.GetInstance().DeactivatePlayObject(this);
		}
	}

	private void UpdateLoss()
	{
		PlayObject player = GameInfo.GetInstance().Player;
		// While the player is alive, the flight's start x follows them, so the path stays relative
		// to the player.
		if (player != null && !(player is PlayerFall))
		{
			lossStartPosition.x = player.PlayTransform.position.x;
		}
		// Progress is evaluated before time advances, so it stays in [0, 1).
		float num = lossAnimationTime / lossAnimationLength;
		Vector2 vector = lossStartPosition + new Vector2(lossDeltaPosition.x * curvePositionX.Evaluate(num), lossDeltaPosition.y * curvePositionY.Evaluate(num));
		t.position = new Vector3(vector.x, vector.y, lossZ);
		if (needToSetDeformable && num >= 0.15f)
		{
			needToSetDeformable = false;
			SetDeformable(true);
		}
		if (needReload)
		{
			needReload = false;
			Cmp_CloakWeight[] array = weights;
			foreach (Cmp_CloakWeight cmp_CloakWeight in array)
			{
				cmp_CloakWeight.Reload();
			}
		}
		lossAnimationTime += Time.deltaTime;
		if (lossAnimationTime >= lossAnimationLength)
		{
			PlayObjectStorage.GetInstance().DeactivatePlayObject(this);
		}
	}

	private bool CheckPlayer(PlayObject player)
	{
		// Falls back to rising when there is no player, the player is falling, or the cloak is no
		// longer marked lost.
		if (player == null || player is PlayerFall || !PlayerCloakLife.CloakLost)
		{
			SetState(CloakState.UPWARD);
			return false;
		}
		return true;
	}

	private void LateUpdate()
	{
		switch (state)
		{
		case CloakState.PURSUIT:
			UpdatePursuit();
			break;
		case CloakState.UPWARD:
			UpdateUpward();
			break;
		case CloakState.LOSS:
			UpdateLoss();
			break;
		}
	}
}
