// Written from its callers: base visual of the player riding a sheep; finds the body model, takes the rider's events and keeps the shared jump state.
using UnityEngine;

public class Cmp_PlayerSheepRiderVisual : Cmp_VisualBase, IPlayerSheepRider, IAnimEventListener
{
	public const string ANIMATION_EVENT_UNIQUE_JUMP = "uniqueJump";

	private const string MODEL_BODY_NAME = "body";

	public enum JumpStates
	{
		Normal,
		Serf,
		Yahoo
	}

	/// <summary>
	/// The jump state is static, so all riders share it, and every Initialize resets it to Normal.
	/// </summary>
	public static JumpStates JumpState { get; set; }

	protected ModelSheme m_modelBody;
	protected PlayerSheepRider m_playerSheepRider;
	protected int countUniqueJumpForSay;

	public ModelSheme ModelBody
	{
		get { return m_modelBody; }
	}

	/// <summary>
	/// The lookups and the listener registration run only on the first init, so reused objects are
	/// not added twice. playObject must carry a PlayerSheepRider, and when no body child exists,
	/// the first ModelSheme in the children is used.
	/// </summary>
	public override void Initialize(bool firstInit)
	{
		base.Initialize(firstInit);
		if (firstInit)
		{
			m_playerSheepRider = playObject.GetComponent<PlayerSheepRider>();
			Transform body = transform.FindChild(MODEL_BODY_NAME);
			m_modelBody = body != null ? body.GetComponent<ModelSheme>() : GetComponentInChildren<ModelSheme>();
			m_playerSheepRider.AddListener(this);
		}
		countUniqueJumpForSay = 0;
		JumpState = JumpStates.Normal;
	}

	protected virtual void OnRun() { }

	public void Run()
	{
		OnRun();
	}

	public virtual void Jump() { }

	public virtual void Die() { }

	public void LandGround()
	{
		// Landing calls the same hook as running.
		OnRun();
	}

	public virtual void ChangeToPlayer() { }

	public virtual void InHole() { }

	public virtual void CollisionWith(string tag, bool isJumpDown) { }

	protected virtual void Update() { }

	public void AnimEvent(string eventName, ModelSheme mdScheme) { }

	public void AnimCycleEvent(string animName, ModelSheme mdScheme) { }
}
