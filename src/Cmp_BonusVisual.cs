/*
 * Visual side of a bonus, registered as a listener on its Bonus. Once activated, it reparents to
 * the main camera and flies to a screen slot, normal or alternate. In FlyOut it waits a delay,
 * then arcs off to the right and destroys the bonus. OnUpdate drives these per bonus.State, and
 * the sprite also bobs and swings on a simulated weight.
 */
using System.Collections.Generic;
using UnityEngine;

public class Cmp_BonusVisual : Cmp_VisualBase, IBonus
{
	/// <summary>
	/// Length of the swinging weight's rope, applied as a literal 2 in AnimateWeight.
	/// </summary>
	private const float weightLen = 2f;

	/// <summary>
	/// Seconds the flight to the screen slot takes.
	/// </summary>
	private float totalTime = 0.5f;

	[SerializeField]
	private bool SphericalFlyStyle;

	[SerializeField]
	protected Vector2 screenPosition;

	private Vector2 screenAlterPosition;

	private bool IsAlterScreenPos;

	protected Vector2 CurrScreenPos;

	private Vector2 startPosition;

	private float time;

	private float startTime;

	private Vector3 normalScale;

	private exSprite sprite;

	private Transform self;

	private Transform spriteSelf;

	private Vector3 oldSpritePos;

	private Vector3 oldPos;

	private Vector3 newPos;

	private float step;

	private float w = 1f;

	private List<BonusWing> wings;

	private Bonus bonus;

	private float spriteTransformWeight = 1f;

	private float spriteRotationAngle;

	private float spriteAnimation;

	private float spriteAnimationDelta;

	private Vector2 weightPos;

	private Vector2 weightOld;

	private bool weightLocal;

	private float timeBeforeDeavtivateAnimation;

	protected float collectedTime;

	public override void Initialize(bool firstInit = false)
	{
		base.Initialize(firstInit);
		bonus = playObject as Bonus;
		bonus.AddListener(this);
		timeBeforeDeavtivateAnimation = bonus.TimeBeforeDeavtivateAnimation;
		if (firstInit)
		{
			// Expects the first child to carry the sprite.
			sprite = base.transform.GetChild(0).GetComponent<exSprite>();
			self = base.transform;
			spriteSelf = sprite.transform;
			wings = new List<BonusWing>();
			for (int num = 0; num < self.GetChildCount(); num++)
			{
				BonusWing component = self.GetChild(num).GetComponent<BonusWing>();
				if (component != null)
				{
					wings.Add(component);
				}
			}
			Camera main = GameObject.FindGameObjectWithTag("UI_Camera").camera;
			// The alternate slot sits half the UI camera's width plus 1.2 to the left. Example:
			// size 5 and aspect 1.6 give screenPosition.x - 9.2.
			screenAlterPosition.x = screenPosition.x - main.orthographicSize * main.aspect - 1.2f;
			screenAlterPosition.y = 3.5f;
		}
		spriteSelf.localScale = (normalScale = Vector3.one);
		IsAlterScreenPos = false;
		CurrScreenPos = screenPosition;
		// Called here to prime the fly-out path and reset its progress.
		OnDeactivate();
		AnimationReset();
		// The weight starts 2 units below the sprite with equal old and new positions, so it has
		// no initial velocity.
		weightOld = (weightPos = spriteSelf.position + new Vector3(0f, -2f));
		weightLocal = false;
	}

	public void AlternatePos()
	{
		IsAlterScreenPos = true;
	}

	public void NormalPos()
	{
		IsAlterScreenPos = false;
	}

	public void ActivateBonus()
	{
		// Local positions become camera-relative. The start point is read after reparenting.
		self.parent = Camera.mainCamera.transform;
		startPosition = self.localPosition;
		time = 0f;
		collectedTime = Time.time;
	}

	public void OnDeactivate()
	{
		oldPos = self.localPosition;
		newPos = new Vector3(oldPos.x + 50f, 4f, oldPos.z);
		w = 0f;
		// step is path fraction per second. Example: distance about 50.16 at velocity 10 gives
		// 0.598, so about 1.7 seconds.
		step = PlayerVelocityInfo.Instance.GetVelocity() * 3f / Vector3.Distance(oldPos, newPos);
	}

	public void Pulse()
	{
		Vector3 localScale = normalScale * 1.2f;
		localScale.z = 1f;
		if (spriteSelf != null)
		{
			spriteSelf.localScale = localScale;
		}
	}

	public void SetNormalScale()
	{
		spriteSelf.localScale = normalScale;
	}

	public virtual void OnUpdate()
	{
		if (IsAlterScreenPos)
		{
			// Eases the slot toward its target at a rate of 5 per second.
			CurrScreenPos += (screenAlterPosition - CurrScreenPos) * Time.smoothDeltaTime * 5f;
		}
		else
		{
			Vector2 vector = (screenPosition - CurrScreenPos) * Time.smoothDeltaTime * 5f;
			PlayObject player = GameInfo.GetInstance().Player;
			// For the shield shown with the player or sheep rider, a jump over 15 units snaps
			// straight to the slot.
			if (this is Cmp_BonusShieldVisual && (player is Player || player is PlayerSheepRider) && vector.magnitude > 15f)
			{
				vector = screenPosition - CurrScreenPos;
			}
			CurrScreenPos += vector;
		}
		switch (bonus.State)
		{
		case Bonus.States.Activated:
			AnimateActivated();
			break;
		case Bonus.States.FlyOut:
			if (timeBeforeDeavtivateAnimation > 0f)
			{
				timeBeforeDeavtivateAnimation -= Time.smoothDeltaTime;
			}
			else
			{
				AnimateDeactivated();
			}
			break;
		}
		AnimateSprite();
	}

	private void LateUpdate()
	{
		// Sets the collider's center z to minus this object's world z. A non-capsule collider is
		// assumed to be a box.
		Collider collider = spriteSelf.collider;
		if (!(collider is CapsuleCollider))
		{
			Vector3 center = (collider as BoxCollider).center;
			center.z = 0f - base.transform.position.z;
			(collider as BoxCollider).center = center;
		}
		else
		{
			Vector3 center2 = (collider as CapsuleCollider).center;
			center2.z = 0f - base.transform.position.z;
			(collider as CapsuleCollider).center = center2;
		}
	}

	private void AnimationReset()
	{
		spriteAnimation = Random.Range(-90f, 90f);
		spriteAnimationDelta = Random.Range(-1f, 1f);
		spriteRotationAngle = Random.Range(-180f, 180f);
	}

	private float AnimateWeight(Vector3 spriteLocal)
	{
		Vector2 vector = weightPos;
		// Verlet step: the implied velocity plus 0.025 of downward gravity per frame.
		weightPos += weightPos - weightOld - new Vector2(0f, 0.025f);
		weightOld = vector;
		Vector2 vector2 = ((!weightLocal) ? ((Vector2)spriteSelf.position) : ((Vector2)spriteLocal));
		Vector2 normalized = (weightPos - vector2).normalized;
		// Keeps the rope at length 2 and never lets the weight rise above its pivot.
		weightPos = vector2 + normalized * 2f;
		weightPos.y = Mathf.Min(weightPos.y, vector2.y);
		// Adding pi/2 makes a straight downward hang read 0.
		return Mathf.Atan2(normalized.y, normalized.x) + Mathf.PI / 2f;
	}

	protected void Hit()
	{
		Vector2 vector = spriteSelf.position;
		// Sets old x 5 units to the pivot side, giving a 5-unit kick away from the sprite.
		weightOld.x = weightPos.x + ((!(weightPos.x < vector.x)) ? (-5f) : 5f);
	}

	private void AnimateSprite()
	{
		if (!(Time.timeScale == 0f))
		{
			// Oscillates between about plus and minus 90 at 70 per second, reversing at the
			// bounds.
			spriteAnimation += Time.smoothDeltaTime * 70f * spriteAnimationDelta;
			if (spriteAnimationDelta > 0f)
			{
				if (spriteAnimation > 90f)
				{
					spriteAnimationDelta = 0f - spriteAnimationDelta;
				}
			}
			else if (spriteAnimation < -90f)
			{
				spriteAnimationDelta = 0f - spriteAnimationDelta;
			}
			float x = oldSpritePos.x;
			Vector3 localPosition = self.localPosition;
			float x2 = localPosition.x;
			localPosition = spriteSelf.localPosition;
			float x3 = Mathf.Lerp(x, x2 + localPosition.x, 0.5f);
			spriteRotationAngle += Time.fixedDeltaTime * Time.timeScale * 160f;
			// Rotates a unit up vector and scales it by the sine of the oscillation times 0.5,
			// giving a bob of up to 0.5 units.
			Vector3 vector = Matrix4x4.TRS(Vector3.zero, Quaternion2DHelper.RotationWithDegrees(spriteRotationAngle), Vector3.one).MultiplyVector(new Vector3(0f, 1f, 0f)) * Mathf.Sin(spriteAnimation / 180f * Mathf.PI) * 0.5f;
			vector *= spriteTransformWeight;
			spriteSelf.localPosition = vector;
			float angle = AnimateWeight(vector);
			// Turns toward the weight's angle, then keeps 90% of that, damping the tilt.
			Quaternion rotation = Quaternion.Lerp(Quaternion.identity, Quaternion.Lerp(spriteSelf.localRotation, Quaternion2DHelper.RotationWithRadians(angle), Time.smoothDeltaTime * 5f * spriteTransformWeight), 0.9f);
			spriteSelf.localRotation = rotation;
			oldSpritePos = vector;
		}
	}

	private void AnimateDeactivated()
	{
		if (!(Time.timeScale == 0f) && !(w >= 1f))
		{
			self.localPosition = Vector3.Lerp(oldPos, newPos, w = Mathf.Min(1f, w + step * Time.smoothDeltaTime));
			// Drops by the square root of horizontal travel, about 7.07 units at the full 50.
			self.localPosition += new Vector3(0f, 0f - Mathf.Pow(Mathf.Abs(self.localPosition.x - oldPos.x), 0.5f), 0f);
			if (w >= 1f)
			{
				bonus.DestroyThis();
			}
		}
	}

	private void AnimateActivated()
	{
		if (!(Time.timeScale == 0f))
		{
			float num = time / totalTime;
			Vector3 localPosition = self.localPosition;
			float z = localPosition.z;
			if (SphericalFlyStyle)
			{
				self.localPosition = Vector3.Slerp(new Vector3(startPosition.x, startPosition.y, z), new Vector3(CurrScreenPos.x, CurrScreenPos.y, z), num);
			}
			else
			{
				self.localPosition = Vector3.Lerp(new Vector3(startPosition.x, startPosition.y, z), new Vector3(CurrScreenPos.x, CurrScreenPos.y, z), num);
			}
			num = 1f - num * num * num;
			// Dividing by timeScale keeps the flight in real time during slow motion.
			time = Mathf.Min(totalTime, time + Time.smoothDeltaTime / Time.timeScale);
			spriteSelf.localScale = Vector3.Slerp(spriteSelf.localScale, normalScale, Time.smoothDeltaTime / Time.timeScale);
			localPosition = spriteSelf.localScale;
			localPosition.z = 1f;
			spriteSelf.localScale = localPosition;
		}
	}
}
