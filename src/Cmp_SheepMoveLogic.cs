using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Gathered script for component _solrizo/Sheep
/// </summary>
public class Cmp_SheepMoveLogic : ComponentBase
{
	/// <summary>
	/// Jump speed
	/// </summary>
	const float JUMP_SPEED = 19.5f;
	
	/// <summary>
	/// Run speed
	/// </summary>
	const float RUN_SPEED = 4f;

	/// <summary>
	/// 1.0f / Run speed
	/// </summary>
	const float DIV_RUN_SPEED = 1 / RUN_SPEED;

	/// <summary>
	/// Forward vision in units
	/// </summary>
	const float FORWARD_VISION = 0.935f;
	
	/// <summary>
	/// Forward vision in slow-mop
	/// </summary>
	const float FORWARD_VISION_SLOW = -1.92f;
	
	/// <summary>
	/// LayerMask
	/// </summary>
	int layerMask;

	/// <summary>
	/// LayerMask Player
	/// </summary>
	int layerMaskPlayerDead;
	
	/// <summary>
	/// Sheep
	/// </summary>
	Sheep sheep;

	/// <summary>
	/// Self transform
	/// </summary>
	Transform selfTransform;
	
	/// <summary>
	/// Player self RigidBody
	/// </summary>
	Rigidbody selfRigidBody;
	
	/// <summary>
	/// Game info
	/// </summary>
	GameInfo gameInfo;
	
	/// <summary>
	/// Фейковая скорость
	/// Нужна для более плавного набора скорости.
	/// </summary>
	public float fakeSpeed;
	
	/// <summary>
	/// Needs the build rays
	/// </summary>
	static bool needBuildRays = true;
	
	/// <summary>
	/// Ray direction
	/// </summary>
	static List<Vector3> rayDir = new List<Vector3>();
	
	/// <summary>
	/// Build the rays
	/// </summary>
	static void BuildRays()
	{
		// Static rays are built once for all sheep.
		if (!needBuildRays) return;
		rayDir.Add(Vector3.right);
		rayDir.Add(new Vector3(1, -1, 0).normalized);
		needBuildRays = false;
	}
		
	/// <summary>
	/// Initialize the specified firstInit.
	/// </summary>
	/// <param name="firstInit">If set to <c>true</c> first init.</param>
	public override void Initialize(bool firstInit)
	{
		if (firstInit)
		{
			BuildRays();
			sheep = playObject as Sheep;
			selfTransform = sheep.PlayTransform;
			selfRigidBody = sheep.rigidbody;
			layerMask = (1 << LayerMask.NameToLayer("_obstacles/Barrier")) 
						| (1 << LayerMask.NameToLayer("DeadBarrier"))
			            | (1 << LayerMask.NameToLayer("Shadow"));
			layerMaskPlayerDead = 1 << LayerMask.NameToLayer("_solrizo/Player");
			gameInfo = GameInfo.GetInstance();
		}
		fakeSpeed = RUN_SPEED;
	}

	/// <summary>
	/// Ray cast
	/// </summary>
	/// <param name="rayStart">Ray start</param>
	/// <param name="vision">Vision</param>
	/// <param name="layer">Layer</param>
	/// <returns></returns>
	bool RayCast(Vector3 rayStart, float vision, int layer)
	{
		return Physics.Raycast(rayStart, rayDir[0], vision, layer) 
			|| Physics.Raycast(rayStart, rayDir[1], vision, layer);
	}
	
	/// <summary>
	/// Raises the late update event.
	/// </summary>
	void LateUpdate()
	{
		if (!sheep.IsFly())
		{
			var pos = selfTransform.position;
			// Rays start half a unit ahead of the sheep's position.
			pos.x += 0.5f;
			//Новые правила: обрыв пропастей не считается
			var hit = RayCast(pos, FORWARD_VISION, layerMask);
			if (!hit)
			{
				// When the player has fallen, the sheep also jumps over the fallen player within
				// 0.748 units.
				if (gameInfo.Player is PlayerFall)
				{
					hit = RayCast(pos, 0.748f, layerMaskPlayerDead);
				}
			}
			if (hit)
			{
				// Jump is weaker at higher speed; for example vx 4 gives 19.5.
				sheep.Jump(JUMP_SPEED + 1f - selfRigidBody.velocity.x * DIV_RUN_SPEED);
			}
			// Eases toward 4 at a rate of dt/4, and in the air toward 5.2.
			fakeSpeed = Mathf.Lerp(fakeSpeed, RUN_SPEED, Time.deltaTime * DIV_RUN_SPEED);
			sheep.Run(fakeSpeed);
		}
		else	// Доп скорость в воздухе
		{
			fakeSpeed = Mathf.Lerp(fakeSpeed, RUN_SPEED + (1.2f), Time.deltaTime * DIV_RUN_SPEED);
			sheep.Run(fakeSpeed);
		}
	}
}
