/*
 * Short-lived wing effect, destroyed animationTime seconds after it wakes. Each frame its spin
 * speed and alpha scale by the remaining fraction of that time. Example: at halfway both are half.
 */
using UnityEngine;

public class Cmp_BonusWingFX : MonoBehaviour
{
	[SerializeField]
	private float animationTime = 1f;

	private float time;

	private float rotationVelocity;

	[SerializeField]
	private exSprite selfSprite;

	private void Awake()
	{
		time = animationTime;
		Object.Destroy(base.gameObject, animationTime);
	}

	private void LateUpdate()
	{
		float num = time / animationTime;
		base.transform.Rotate(0f, 0f, rotationVelocity * Time.deltaTime * num);
		selfSprite.color = new Color(1f, 1f, 1f, num);
		time -= Time.deltaTime;
	}

	public void SetRotationVelocity(float rotVel)
	{
		rotationVelocity = rotVel;
	}

	public void SetLeft()
	{
		// Mirrors the sprite by flipping its offset and scale x.
		selfSprite.offset = new Vector2(0f - selfSprite.offset.x, selfSprite.offset.y);
		selfSprite.scale = new Vector2(0f - selfSprite.scale.x, selfSprite.scale.y);
	}
}
