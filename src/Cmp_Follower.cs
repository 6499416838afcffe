// Written from its callers: keeps this object at a fixed offset (Delta) from the object it follows.
using UnityEngine;

public class Cmp_Follower : MonoBehaviour
{
	public Vector3 Delta;
	public Transform ObjectToFollow;

	private void LateUpdate()
	{
		if (ObjectToFollow != null)
		{
			transform.position = ObjectToFollow.position + Delta;
		}
	}
}
