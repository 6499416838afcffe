using UnityEngine;

/// <summary>
/// Gathered script for component Objects/Runner
/// Droplist
/// </summary>
public class Cmp_RunnerVisual : Cmp_VisualBase, IAnimEventListener, IRunner
{
	/// <summary>
	/// Get the main transfrom
	/// </summary>
	const string MAIN_TRANSFORM = "runner";
	
	/// <summary>
	/// Action jump
	/// </summary>
	const string ACTION_JUMP = "jump";
	
	/// <summary>
	/// Run
	/// </summary>
	const string ACTION_RUN1 = "run";
	
	/// <summary>
	/// Run2
	/// </summary>
	const string ACTION_RUN2 = "run2";
	
	/// <summary>
	/// Run3
	/// </summary>
	const string ACTION_RUN3 = "run3";
	
	/// <summary>
	/// Action death
	/// </summary>
	const string ACTION_DIE = "fall";
	
	/// <summary>
	/// Zombie
	/// </summary>
	const string ACTION_JUMP_Z = "zombieJump";
	
	/// <summary>
	/// Run
	/// </summary>
	const string ACTION_RUN1_Z = "zombieRun";
	
	/// <summary>
	/// Run2
	/// </summary>
	const string ACTION_RUN2_Z = "zombieRun2";
	
	/// <summary>
	/// Run3
	/// </summary>
	const string ACTION_RUN3_Z = "zombieRun3";

	/// <summary>
	/// Zombi
	/// </summary>
	const string ACTION_DIE_Z = "zombieFall";
	
	/// <summary>
	/// Event name when collide barrier
	/// </summary>
	const string EVENT_LANDGROUND = "landground";
	
	/// <summary>
	/// Animation speed addidtional
	/// </summary>
	const float ANIMATION_SPEED_ADDITIONAL = 0.35f;
	
	/// <summary>
	/// 1.0f / SPEED_MULT = 5.6f * 0.5f
	/// </summary>
	const float DIV_5_6_MULT_HALF = 0.08928572f;
	
	/// <summary>
	/// Game info
	/// </summary>
	GameInfo gameInfo;

	/// <summary>
	/// Runner component reference
	/// </summary>
	Runner runner;
	
	/// <summary>
	/// Runner model scheme
	/// </summary>
	ModelSheme runnerModel;
	
	/// <summary>
	/// Head of runner
	/// </summary>
	Transform head;

	/// <summary>
	/// Special face for crazy spell
	/// </summary>
	Transform face;
	
	/// <summary>
	/// Rigidbody of runner
	/// </summary>
	Rigidbody selfRigidBody;

	/// <summary>
	/// Force the crazy face
	/// </summary>
	bool forceCrazyFace;

	/// <summary>
	/// Is runner jumping
	/// </summary>
	bool isJump;
	
	/// <summary>
	/// Local position of face
	/// </summary>
	Vector3 faceLocalPosition = new Vector3(0.1901348f, 0.5450265f, -0.5139346f);
	
	/// <summary>
	/// Local rotation of face
	/// </summary>
	Quaternion faceLocalRotation = Quaternion2DHelper.RotationWithDegrees(357.7f);
	
	/// <summary>
	/// ACTION_RUN1 as default action run
	/// </summary>
	string ACTION_RUN = ACTION_RUN1;
	
	/// <summary>
	/// Set the run animation
	/// </summary>
	void SetRunAnimation()
	{
		// One draw picks one of three run animations with equal odds; the zombie set is used in
		// the INFERNO background.
		var randomValue = Random.value;

		if (BackgroundController.Instance.CurrentBG == BackgroundType.INFERNO)
		{
			if (randomValue>1.0f/3.0f)
			{
				// This test is the same as randomValue > 2/3.
				if (randomValue-1.0f/3.0f > 1.0f/3.0f)
				{
					ACTION_RUN = ACTION_RUN3_Z;
				}
				else
				{
					ACTION_RUN = ACTION_RUN2_Z;
				}
			} 
			else 
			{
				ACTION_RUN = ACTION_RUN1_Z;
			}
		} 
		else
		{
			if (randomValue > 1.0f/3.0f)
			{
				if (randomValue - 1.0f/3.0f > 1.0f/3.0f)
				{
					ACTION_RUN = ACTION_RUN3;
				}
				else
				{
					ACTION_RUN = ACTION_RUN2;
				}
			} 
			else
			{
				ACTION_RUN = ACTION_RUN1;
			}
		}
	}
	
	/// <summary>
	/// Set the face tranform
	/// </summary>
	void SetFaceTranform()
	{
		face.localPosition = faceLocalPosition;
		face.localRotation = faceLocalRotation;
	}
	
	/// <summary>
	/// Resets the face
	/// </summary>
	void ResetFace()
	{
		// Puts the face back under the head with a fixed local pose.
		head.localScale = Vector3.one;
		face.parent = head;
		SetFaceTranform();
	}
	
	/// <summary>
	/// Set the dead face :(
	/// </summary>
	void SetDeadFace()
	{
		// Face is taken off the head before hiding it, so the head's scale no longer affects it.
		face.parent = head.parent;
		face.localScale = Vector3.one;
		face.gameObject.active = false;
		head.localScale = Vector3.one;
	}
	
	/// <summary>
	/// Shows the crazy face
	/// (^_^)
	/// </summary>
	void ShowCrazyFace()
	{
		// Head is mirrored in x while the crazy face shows.
		head.localScale = new Vector3(-1, 1, 1);
		face.gameObject.active = true;
		SetFaceTranform();
		face.localScale = Vector3.one;
	}

	/// <summary>
	/// Hides the crazy face
	/// (-_-)
	/// </summary>
	void HideCrazyFace()
	{
		head.localScale = Vector3.one;
		face.gameObject.active = false;
	}
	
	/// <summary>
	/// Set the crazy face when we get the spell "Fat people"
	/// </summary>
	/// <param name="crazyFace">If set to <c>true</c> crazy face.</param>
	public void SetCrazyFace(bool crazyFace)
	{
		forceCrazyFace = crazyFace;
	}
	
	/// <summary>
	/// Initialize the specified firstInit.
	/// </summary>
	/// <param name="firstInit">If set to <c>true</c> first init.</param>
	public override void Initialize(bool firstInit)
	{
		base.Initialize(firstInit);
		if (firstInit)
		{
			selfTransform = transform;
			runner = playObject as Runner;
			selfRigidBody = runner.rigidbody;
			// Requires a child named "runner" carrying ModelSheme; the named objects must have the
			// head at 0 and the face at 2.
			runnerModel = selfTransform.FindChild(MAIN_TRANSFORM).GetComponent<ModelSheme>();
			runnerModel.SetCurAnimSpeed(1.0f);
			// The landground event on the fall animation drives dust in AnimEvent.
			runnerModel.AddEvent(EVENT_LANDGROUND, ACTION_DIE, this);
			var namedObjects = runnerModel.GetNamedObjects();
			head = namedObjects[0];
			face = namedObjects[2];
			gameInfo = GameInfo.GetInstance();
		}
		forceCrazyFace = false;
		ResetFace();
		runner.AddListener(this);
		// A new run animation is drawn on each respawn.
		SetRunAnimation();
	}

	/// <summary>
	/// Animate the crazy face
	/// </summary>
	void AnimateCrazyFace()
	{
		var player = gameInfo.Player;
		// Crazy face only shows when the runner is ahead of the player, and either the player is a
		// bull rider or the spell forces it.
		if (player is PlayerBullRider || forceCrazyFace)
		{
			if (player.PlayTransform.position.x < selfTransform.position.x)
			{
				ShowCrazyFace();
				return;
			}
		}
		HideCrazyFace();
	}
	
	/// <summary>
	/// Update animation speed
	/// </summary>
	void UpdateAnimationSpeed()
	{
		var curAnimSpeed = runnerModel.GetCurAnimSpeed();
		// Target speed is 0.35 + vx / 11.2; for example at vx 5.6 it is 0.85. The current speed
		// eases a quarter of the gap per second.
		var animSpeed = ANIMATION_SPEED_ADDITIONAL + selfRigidBody.velocity.x * DIV_5_6_MULT_HALF;
		runnerModel.SetCurAnimSpeed(curAnimSpeed + (animSpeed - curAnimSpeed) * Time.deltaTime * 0.25f);
	}
	
	/// <summary>
	/// Update run animation
	/// </summary>
	void UpdateRunAnimation()
	{
		if (!runnerModel.IsPlaying(ACTION_RUN))
		{
			runnerModel.Play(ACTION_RUN);
		}
	}

	#region interface impl
	/// <summary>
	/// Run this instance.
	/// </summary>
	public void Run()
	{
		// Run updates are skipped mid-jump until LandGround clears isJump.
		if (!isJump)
		{
			UpdateRunAnimation();
			UpdateAnimationSpeed();
			AnimateCrazyFace();
		}
	}

	/// <summary>
	/// Jump this instance.
	/// </summary>
	public void Jump()
	{
		// Speed is kept across Play, which resets it.
		var runSpeed = runnerModel.GetCurAnimSpeed();
		runnerModel.Play(BackgroundController.Instance.CurrentBG == BackgroundType.INFERNO ? ACTION_JUMP_Z : ACTION_JUMP);
		runnerModel.SetCurAnimSpeed(runSpeed);
		HideCrazyFace();
		isJump = true;
	}

	/// <summary>
	/// Die this instance.
	/// </summary>
	public void Die()
	{
		SetDeadFace();
		selfTransform.rotation = Quaternion.identity;
		runnerModel.Play(BackgroundController.Instance.CurrentBG == BackgroundType.INFERNO ? ACTION_DIE_Z : ACTION_DIE);
		runnerModel.SetCurAnimSpeed(1.0f);
		SetDeadLayer();
	}

	/// <summary>
	/// Lands the
	/// ground.
	/// </summary>
	public void LandGround()
	{
		// Snaps the animation speed on landing instead of easing it.
		runnerModel.SetCurAnimSpeed(ANIMATION_SPEED_ADDITIONAL + selfRigidBody.velocity.x * DIV_5_6_MULT_HALF);
		isJump = false;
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
	/// Shows the dust splash 
	/// </summary>
	public void ShowDust()
	{
		Vector3 dustPosition = selfTransform.position;
		dustPosition.x += 2;
		dustPosition.y = Ground.GetInstance().GetHeighGround() + 0.4f;
		EffectManager.Instance.SpawDustSplash(dustPosition, 0.017f, null, true);
	}
	
	#region IAnimEventListener
	/// <summary>
	/// Animations the event.
	/// </summary>
	/// <param name="eventName">Event name.</param>
	/// <param name="mdScheme">Md scheme.</param>
	public void AnimEvent(string eventName, ModelSheme mdScheme)
	{
		if (eventName == EVENT_LANDGROUND && runner.IsDead())
		{
			RaycastHit info;
			// Sweeps down from upward direction with negative distance; dust only shows if
			// something is hit.
			var flag = selfRigidBody.SweepTest(new Vector3(0,1), out info, -100);
			if (flag)
			{
				ShowDust();
			}
		}
	}

	/// <summary>
	/// Animations the cycle event.
	/// </summary>
	/// <param name="animName">Animation name.</param>
	/// <param name="mdScheme">Md scheme.</param>
	public void AnimCycleEvent(string animName, ModelSheme mdScheme)
	{

	}
	#endregion
}
