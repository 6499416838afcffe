/*
 * Turns the cloak to face the direction its anchor moved since the previous frame, turning at most
 * 360 degrees per second. Once the cloak is reported lost, it hands its animation name, time,
 * rotation and position to LostCloak a single time and then disables itself.
 */
using UnityEngine;

public class Cmp_Cloak : MonoBehaviour
{
	private const float RAD2DEG = 57.29578f;
	[SerializeField]
	private Transform anchorTransform;
	private Transform t;
	private Vector2 oldPosition;

	private void Awake()
	{
		if (this.anchorTransform == null)
		{
			return;
		}
		// Seeding the previous position one unit to the left gives a first direction of +x (0
		// degrees), even if the anchor has not moved yet.
		this.oldPosition = this.anchorTransform.position - new Vector3(1f, 0f, 0f);
		PlayerCloakLife.AddCloakGameObject(base.gameObject);
		this.t = base.transform;
	}

	private void Update()
	{
		if (this.anchorTransform == null)
		{
			return;
		}
		Vector2 vector = this.anchorTransform.position;
		Vector2 normalized = (vector - this.oldPosition).normalized;
		if (Time.deltaTime > 0f)
		{
			this.t.rotation = Quaternion.RotateTowards(this.t.rotation, Quaternion2DHelper.RotationWithDegrees(Mathf.Atan2(normalized.y, normalized.x) * RAD2DEG), 360f * Time.deltaTime);
		}
		this.oldPosition = vector;
	}

	private void LateUpdate()
	{
		if (PlayerCloakLife.CloakLost)
		{
			if (PlayerCloakLife.CanShowLostCloak)
			{
				exSpriteAnimation component = base.GetComponent<exSpriteAnimation>();
				exSpriteAnimState currentAnimation = component.GetCurrentAnimation();
				LostCloak.Instance.Set(currentAnimation.name, this.t.rotation, this.t.position, currentAnimation.time);
				PlayerCloakLife.CanShowLostCloak = false;
			}
			base.gameObject.active = false;
		}
	}
}
