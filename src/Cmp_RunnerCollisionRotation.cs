using UnityEngine;

/// <summary>
/// Gathered script for component _obstacles/Runner
/// </summary>
public class Cmp_RunnerCollisionRotation : ComponentBase, IRunner
{
	/// <summary>
	/// Angle
	/// </summary>
	const float ANGLE = 90.0f;
	
	/// <summary>
	/// Time
	/// </summary>
	const float TIME_ROTATION = 0.3f;
	
	/// <summary>
	/// Rotate angle per second
	/// (ANGLE * (1 / TIME_ROTATION))
	/// </summary>
	const float ROTATE_ANGLE_PER_SECOND = 300.0f;
	
	/// <summary>
	/// 1.0f / No90
	/// </summary>
	const float DIV_90 = 0.011111111f;
	
	/// <summary>
	/// Runner
	/// </summary>
	Runner m_runner;
	
	/// <summary>
	/// Current time
	/// </summary>
	float m_currentTime;
	
	/// <summary>
	/// Point rotation
	/// </summary>
	Vector3 m_pointRotation;
	
	/// <summary>
	/// Runner visual
	/// </summary>
	Cmp_RunnerVisual m_visual;
	
	/// <summary>
	/// Self transform
	/// </summary>
	Transform selfTransform;
	
	/// <summary>
	/// Visual transform
	/// </summary>
	Transform visualTransform;
	
	/// <summary>
	/// Visual position
	/// </summary>
	float visualZ;
	
	/// <summary>
	/// Head transform
	/// </summary>
	[SerializeField]
	Transform m_headColliderRotation;

	/// <summary>
	/// Initialize the specified firstInit.
	/// </summary>
	/// <param name="firstInit">If set to <c>true</c> first init.</param>
	public override void Initialize(bool firstInit)
	{
		// References are cached only on the first init; every init resets the rotation state.
		if (firstInit)
		{
			m_runner = playObject as Runner;
			m_visual = m_runner.GetComponentInChildren<Cmp_RunnerVisual>();
			selfTransform = m_runner.PlayTransform;
			visualTransform = m_visual.transform;
			var capsule = GetComponent<CapsuleCollider>();
			// Pivot sits at the bottom sphere centre of the capsule, so the runner tips over
			// around its feet rather than its middle.
			m_pointRotation = new Vector3(0, -capsule.height * 0.5f + capsule.radius, 0);
		}
		m_currentTime = 0.0f;
		// Listener is re-added on every init, which relies on Runner.Initialize clearing its
		// listener list first.
		m_runner.AddListener(this);
		selfTransform.rotation = Quaternion.identity;
		visualTransform.rotation = Quaternion.identity;
		var newPos = visualTransform.localPosition;
		newPos.x = newPos.y = 0.0f;
		visualTransform.localPosition = newPos;
		m_headColliderRotation.rotation = Quaternion.identity;
		// Disabled until Die turns it on, so Update only runs during the fall.
		enabled = false;
	}

	#region interface impl
	/// <summary>
	/// Run this instance.
	/// </summary>
	public void Run()
	{

	}

	/// <summary>
	/// Jump this instance.
	/// </summary>
	public void Jump()
	{

	}

	/// <summary>
	/// Die this instance.
	/// </summary>
	public void Die()
	{
		// Starts the tumble; Update switches itself off after TIME_ROTATION.
		enabled = true;
	}

	/// <summary>
	/// Lands the
	/// ground.
	/// </summary>
	public void LandGround()
	{
	}

	/// <summary>
	/// Falls the on
	/// ground.
	/// </summary>
	public void FallOnGround()
	{
	}
	#endregion

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{
		// At 300 degrees per second, 0.3 s gives the 90 degree fall, for example 0.016 s per frame
		// gives about 4.8 degrees.
		var vel = ROTATE_ANGLE_PER_SECOND * Time.deltaTime;
		m_headColliderRotation.rotation = Quaternion2DHelper.RotationWithDegrees(-vel);
		selfTransform.RotateAround(selfTransform.position + m_pointRotation, Vector3.forward, -vel);
		m_currentTime += Time.deltaTime;
		if (m_currentTime >= TIME_ROTATION)
		{
			// Snaps to exactly -90 degrees so frame-step overshoot never leaves the runner at an
			// odd angle.
			selfTransform.rotation = Quaternion2DHelper.RotationWithDegrees(-ANGLE);
			// EndDeath and then FallOnGround are called, and FallOnGround locks velocity and lets
			// listeners play the fall sound.
			m_runner.EndDeath();
			m_runner.FallOnGround();
			enabled = false;
		}
		// Visual stays upright while the body rotates, and is shifted in x in proportion to its
		// local z angle divided by 90.
		visualTransform.rotation = Quaternion.identity;
		visualTransform.localPosition = new Vector3(0.3434849f * (visualTransform.localRotation.eulerAngles.z * DIV_90), 0.0f, visualTransform.localPosition.z);
	}
}
