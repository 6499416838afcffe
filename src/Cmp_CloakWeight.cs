/*
 * Hanging weight joined to its anchor's rigidbody by a hinge. Awake unparents it so physics moves
 * it in world space. DeltaX, DeltaY and Angle report its offset from the anchor, and Angle is 0
 * when it hangs straight down.
 */
using UnityEngine;

public class Cmp_CloakWeight : MonoBehaviour
{
	[SerializeField]
	private Transform anchor;

	private Transform self;

	private float dist;

	private Vector3 old;

	private Vector3 nextFramePos;

	private Vector3 reloadOffset;

	public float DeltaX => anchor.position.x - self.position.x;

	public float DeltaY => anchor.position.y - self.position.y;

	public float Angle
	{
		get
		{
			Vector2 vector = self.position - anchor.position;
			return Mathf.Atan2(vector.y, vector.x) * 180f / Mathf.PI + 90f;
		}
	}

	private void Awake()
	{
		self = base.transform;
		reloadOffset = anchor.position - self.position;
		dist = reloadOffset.magnitude;
		old = (nextFramePos = self.position);
		self.parent = null;
	}

	public void Reload()
	{
		HingeJoint hingeJoint;
		// Removes any earlier hinge so repeated reloads never stack joints.
		if ((hingeJoint = GetComponent<HingeJoint>()) != null)
		{
			Object.Destroy(hingeJoint);
		}
		self.parent = anchor;
		// Snaps one unit under the anchor, with the hinge pivot one unit up at the anchor and
		// swinging in the XY plane.
		self.localPosition = new Vector3(0f, -1f, 0f);
		self.localRotation = Quaternion.identity;
		hingeJoint = base.gameObject.AddComponent<HingeJoint>();
		hingeJoint.connectedBody = anchor.rigidbody;
		hingeJoint.anchor = new Vector3(0f, 1f, 0f);
		hingeJoint.axis = new Vector3(0f, 0f, 1f);
		// Clears leftover velocity before unparenting back to world space.
		base.rigidbody.velocity = Vector3.zero;
		self.parent = null;
	}

	public void DoUpdate()
	{
	}
}
