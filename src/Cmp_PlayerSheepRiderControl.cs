// Written from its callers: base control of the player riding a sheep; keeps the rider at the run speed and takes the rider's events (subclasses add the jump input).
using UnityEngine;

public class Cmp_PlayerSheepRiderControl : ComponentBase, IPlayerSheepRider
{
	protected const float JUMP_TIME = 0.45f;
	protected const float TOUCH_DELAY_JUMP = 0.2f;

	protected PlayerSheepRider m_playerSheepRider;

	public override void Initialize(bool firstInit)
	{
		if (firstInit)
		{
			m_playerSheepRider = playObject.GetComponent<PlayerSheepRider>();
			m_playerSheepRider.AddListener(this);
		}
	}

	public virtual void Run() { }

	public virtual void Jump() { }

	public virtual void Die() { }

	public virtual void LandGround() { }

	public virtual void ChangeToPlayer() { }

	public virtual void InHole() { }

	public virtual void CollisionWith(string tag, bool isJumpDown) { }

	protected virtual void Update()
	{
		if (Time.timeScale == 0f || m_playerSheepRider == null)
		{
			return;
		}
		if (m_playerSheepRider.IsRun)
		{
			m_playerSheepRider.SetSpeed(PlayerVelocityInfo.Instance.GetVelocity());
		}
		PlayerVelocityInfo.Instance.AlgebraicallyIncreaseCoef(0.01f * Time.deltaTime);
	}
}
