using UnityEngine;

/// <summary>
/// Gathered script for component _obstacles/Runner
/// </summary>
public class Cmp_RunnerMoveLogic : ComponentBase
{
	/// <summary>
	/// Jump speed >:3
	/// </summary>
	const float JUMP_SPEED = 18f;

	/// <summary>
	/// Run speed
	/// </summary>
	const float RUN_SPEED = 5.6f;

	/// <summary>
	/// 1.0f / Run speed
	/// </summary>
	const float DIV_RUN_SPEED = 1 / RUN_SPEED;

	/// <summary>
	/// Run speed * 1.4
	/// </summary>
	const float RUN_SPEED_1_4 = RUN_SPEED * 1.4f;

	/// <summary>
	/// Forward vision in units
	/// </summary>
	const float FORWARD_VISION = 2f;

	/// <summary>
	/// Forward vision in slow-mop
	/// </summary>
	const float FORWARD_VISION_SLOW = 0.3f;

	/// <summary>
	/// LayerMask
	/// </summary>
	int layerMask;

	/// <summary>
	/// Runner entity
	/// </summary>
	Runner runner;

	/// <summary>
	/// Runner self transform
	/// </summary>
	Transform selfTransform;

	/// <summary>
	/// Runner self RigidBody
	/// </summary>
	Rigidbody selfRigidBody;

	/// <summary>
    /// Фэйковая скорость
    /// Нужна для более плавного набора скорости.
    /// </summary>
	public float fakeSpeed;

	/// <summary>
	/// Дополнительная фейковая скорость. Нужна для обучения.
	/// </summary>
	Cmp_FakeRun fakeRun;

		/// <summary>
		/// Shared by all runners and built once in BuildRaysDir.
		/// </summary>
		private static Vector3[] raysDir = null;
    /// <summary>
    /// Build rays.
    /// </summary>
    static void BuildRaysDir()
    {
        if (raysDir != null)
        {
            return;
        }
        raysDir = new Vector3[2];
        raysDir[0] = Vector3.right;
        // Second ray points 45 degrees down and forward, to catch low obstacles ahead.
        raysDir[1] = (Vector3.right - new Vector3(0f, 1f)).normalized;
    }

	/// <summary>
	/// Initialize the specified firstInit.
	/// </summary>
	/// <param name="firstInit">If set to <c>true</c> first init.</param>
	public override void Initialize(bool firstInit)
	{
		if (firstInit)
		{
			runner = playObject as Runner;
			selfTransform = transform;
			selfRigidBody = runner.rigidbody;
			// Only barrier, dead-barrier and shadow layers trigger the look-ahead jump, and dead
			// runners on Shadow count as obstacles.
			layerMask = (1 << LayerMask.NameToLayer("_obstacles/Barrier")) 
						| (1 << LayerMask.NameToLayer("DeadBarrier")) 
						| (1 << LayerMask.NameToLayer("Shadow"));
			BuildRaysDir();
			fakeRun = runner.GetComponent<Cmp_FakeRun>();
		}
		// Each respawn starts from the base speed.
		fakeSpeed = RUN_SPEED;
	}

	/// <summary>
	/// Raises the late update event.
	/// </summary>
	void LateUpdate()
	{
		// ускорение из-за бэда толстяков
		float fatAccel = 0.0f;
		if (PropertiesResolverPlayer.ValueCrazyEnable)
		{
			var player = GameInfo.GetInstance().Player;
			var distanceToPlayer = Mathf.Abs (player.PlayTransform.position.x - selfTransform.position.x);
			// Within the crazy distance the runner gets extra speed, and the fake-run target moves
			// faster the closer the player is, with the ratio floored at 0.7.
			if (distanceToPlayer <= PropertiesResolverPlayer.ValueCrazyRunnerDistance)
			{
				runner.Visual.SetCrazyFace(true);
                fatAccel = PropertiesResolverPlayer.ValueCrazyRunnerVelocity; // runner get fat and slowly run for it job
				if (fakeRun != null)
				{
					// For example at half the distance, (1 - 0.7) * 15 * velocity * dt, because
					// Max keeps the ratio at least 0.7.
					fakeRun.TargetX += (1f - Mathf.Max(0.7f, distanceToPlayer / PropertiesResolverPlayer.ValueCrazyRunnerDistance)) * 5f * 3f * PropertiesResolverPlayer.ValueCrazyRunnerVelocity * Time.deltaTime;
				}
				else
				{
					Debug.Log ("null");
				}
			}
		}
		else
		{
			// Face is reset only when the spell is off; while it is on but out of range the last
			// value stays.
			runner.Visual.SetCrazyFace(false);
		}

		if (!runner.IsFly())	// if on ground
		{
			if (!runner.IsDead()) // if alive
            {
                float coeffFriendPlayerVelocity = runner.AnotherPlayer ? (PlayerVelocityInfo.Instance.VelocityCoef * 1.5f + 1) : 1;
                // Look-ahead grows with speed, from 0.3 when stopped to 2 at RUN_SPEED, and is
                // scaled up for a friend's runner by the player's velocity.
                float forwardVision = Mathf.Lerp(FORWARD_VISION_SLOW, FORWARD_VISION, runner.rigidbody.velocity.x * DIV_RUN_SPEED) * coeffFriendPlayerVelocity;

                // Rays start one unit above the feet.
                var vec2RayDir0 = selfTransform.position + new Vector3(0f, 1f);
                var hit = Physics.Raycast(vec2RayDir0, raysDir[0], forwardVision, layerMask);
                if (!hit)
                {
                    hit = Physics.Raycast(vec2RayDir0, raysDir[1], forwardVision, layerMask);
                }
                RaycastHit hInfo;
                if (hit)
                {
                    runner.Jump(JUMP_SPEED);
                }
                else if (Physics.Raycast(selfTransform.position + new Vector3(1, 1, 0), new Vector3(0f, -1f, 0f), out hInfo, 20f) && hInfo.transform.CompareTag("Hole"))
                {
                    runner.Jump(JUMP_SPEED);
                }
                // fakeSpeed moves a quarter of the gap per second toward RUN_SPEED, giving smooth
                // acceleration.
                runner.Run((fakeSpeed += (RUN_SPEED - fakeSpeed)*Time.deltaTime*0.25f) + fatAccel);
            }
        }
		else	// if on sky
		{
			// In the air the speed target is 1.4 times RUN_SPEED, that is 7.84.
			runner.Run((fakeSpeed += (RUN_SPEED_1_4 - fakeSpeed)*Time.deltaTime*0.25f) + fatAccel);
		}
	}
}
