/*
 * Rotates this object to trail an anchor like hanging cloth. A damped spring makes a virtual
 * height y lag behind the anchor's y. Each LateUpdate aims the object by the angle from the anchor
 * toward a point behind it at the lagging height, then pulls y toward the anchor. SetAnchor must
 * be called, or the anchor assigned, before anything happens.
 */
using UnityEngine;

public class Cmp_BattleCloack : MonoBehaviour
{
	[SerializeField]
	private Transform anchor;

	[SerializeField]
	private float xOffset;

	[SerializeField]
	private float springForce;

	[SerializeField]
	private float dumpForce;

	private Transform selfTransform;

	private float yVeloscity;

	private float y;

	public Cmp_BattleCloack()
	{
	}

	private void Awake()
	{
		this.selfTransform = base.transform;
	}

	private void LateUpdate()
	{
		if (this.anchor == null)
		{
			return;
		}
		Vector3 position = this.anchor.position;
		float num = position.y - this.y;
		// A jump of more than 10 units snaps y to the anchor instead of springing, so teleports do
		// not whip the cloth.
		if (Mathf.Abs(num) > 10f)
		{
			num = 0f;
			this.y = position.y;
		}
		// The horizontal reach is stretched by a factor from 1 to 2. For example, a gap of 0 gives
		// 2, a gap of 1 gives 1.5, and a gap of 2 or more gives 1.
		float num2 = 1f - num / 2f;
		if (num2 < 0f)
		{
			num2 = 0f;
		}
		num2 += 1f;
		// Converts radians to degrees. Negative angles are wrapped into 0 to 360 just below.
		float num3 = Mathf.Atan2(position.y - this.y, -this.xOffset * num2) * 57.29578f;
		if (num3 < 0f)
		{
			num3 = 360f + num3;
		}
		Quaternion rotation = Quaternion.AngleAxis(num3, Vector3.forward);
		this.selfTransform.rotation = rotation;
		Debug.DrawLine(new Vector3(position.x + this.xOffset, this.y), new Vector3(position.x + this.xOffset * 2f, this.y));
		this.yVeloscity += num * this.springForce;
		if (Time.deltaTime > 0f)
		{
			// Each frame removes 1/dumpForce of the velocity, so dumpForce must not be zero. It is
			// skipped while time is paused.
			this.yVeloscity += -this.yVeloscity / this.dumpForce;
			this.y += this.yVeloscity * Time.deltaTime;
		}
	}

	public void SetAnchor(Transform anchorTransform)
	{
		this.anchor = anchorTransform;
		// Starts y level with the new anchor, so the cloth does not swing on attach.
		this.y = this.anchor.position.y;
	}
}
