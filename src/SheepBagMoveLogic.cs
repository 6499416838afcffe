/*
 * Replaces built-in gravity with a stronger one, adding -30.2 per second to vertical velocity on
 * each physics step.
 */
using UnityEngine;

public class SheepBagMoveLogic : ComponentBase
{
	private const float GRAVITY = -30.2f;
	
	private Rigidbody body;
	
	public override void Initialize(bool firstInit)
	{
		if (firstInit) {
			body = rigidbody;
		}
		
		body.useGravity = false;
	}

	void FixedUpdate()
	{
		Vector3 v = body.velocity;
		// For example, a fixedDeltaTime of 0.02 takes 0.604 off vy per step.
		v.y += Time.fixedDeltaTime * GRAVITY;
		body.velocity = v;
	}
}
