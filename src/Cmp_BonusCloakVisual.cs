/*
 * Bends the cloak graphic from how far the middle weight hangs sideways from its anchor. It tilts
 * the body, shears the middle sprite, and swings the side pieces between fixed angle pairs.
 */
using UnityEngine;

public class Cmp_BonusCloakVisual : ComponentBase
{
	private const float shearMax = 0.34f;

	private const float shearMin = -0.34f;

	private const float shearRange = 0.68f;

	[SerializeField]
	private Transform body;

	[SerializeField]
	private Transform middleTransform;

	[SerializeField]
	private Transform leftTransform;

	[SerializeField]
	private Transform rightTransform;

	[SerializeField]
	private exSprite middleSprite;

	[SerializeField]
	private exSprite leftSprite;

	[SerializeField]
	private exSprite rightSprite;

	[SerializeField]
	private Cmp_CloakWeight middleWeight;

	private Vector3 oldPos;

	private float spriteRotationAngle;

	private float spriteAnimation;

	private float spriteAnimationDelta;

	private float rot;

	public override void Initialize(bool firstInit)
	{
		oldPos = body.localPosition;
		spriteAnimation = Random.Range(-90f, 90f);
		spriteAnimationDelta = Random.Range(-1f, 1f);
		spriteRotationAngle = Random.Range(-180f, 180f);
		rot = 0f;
		// Reattaches the middle weight so the readings below start from a fresh hang.
		middleWeight.Reload();
	}

	private void LateUpdate()
	{
		Vector2 vector = new Vector2(middleWeight.DeltaX * 0.6f, middleWeight.DeltaY * 0.4f);
		float magnitude = vector.magnitude;
		Vector2 normalized = vector.normalized;
		vector.x = normalized.x * magnitude;
		vector.x = middleWeight.DeltaX * 0.5f;
		// The weight's horizontal offset is halved and clamped to plus or minus 0.34, the shear
		// limits.
		float num = Mathf.Max(-0.34f, Mathf.Min(0.34f, vector.x));
		// rot eases toward the target at 8 per second, and the body turns by -0.8 times rot in
		// radians.
		body.localRotation = Quaternion2DHelper.RotationWithRadians((0f - (rot += (num - rot) * Time.deltaTime * 8f)) * 0.8f);
		num = Mathf.Lerp(middleSprite.shear.x, num, Time.deltaTime * 15f);
		middleSprite.shear = new Vector2(num, 0f);
		// Maps shear from -0.34..0.34 to 0..1. Zero shear gives 0.5, putting the left piece at
		// about -8.92 degrees and the right at about 7.26.
		num = (num - -0.34f) / 0.68f;
		leftTransform.localRotation = Quaternion2DHelper.RotationWithDegrees(Mathf.Lerp(10.13135f, -27.97543f, num));
		rightTransform.localRotation = Quaternion2DHelper.RotationWithDegrees(Mathf.Lerp(26.93291f, -12.40344f, num));
	}
}
