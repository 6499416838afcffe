/*
 * Plays the head's eyes and face for run, jump, damage and levitation without a cloak, and records
 * the last of these in state so PlayPrevEmotionState can replay it. Each handler records the state
 * before checking the emotion lock. A locked emotion therefore suppresses the animation but still
 * keeps the state for later replay. Landing re-enables the emotion conditions that a jump
 * disabled.
 */
using UnityEngine;

/**
 * Компонент - визуальная модель головы игрока.
 */
public class Cmp_PlayerVHead : Cmp_PlayerHeadModel, IPlayer
{
	[SerializeField]
	private Player m_player;
	private Cmp_PlayerVHead.PlayerHeadState state;

	public override void Initialize(bool firstInit)
	{
		// The head's conditions are reset before the base initialization runs.
		mHead.ResetCondition();

		base.Initialize(firstInit);

		if (firstInit)
		{
			m_player.AddListener(this);
		}
	}

	public void Run()
	{
		state = Cmp_PlayerVHead.PlayerHeadState.Run;
		if (PlayerEmotionManager.IsEmotionLocked)
		{
			return;
		}
		mHead.EmotionConditionEnable(true);
	}

	public void Jump()
	{
		state = Cmp_PlayerVHead.PlayerHeadState.Jump;
		if (PlayerEmotionManager.IsEmotionLocked)
		{
			return;
		}
		EmotionConditionsEnable(false);
		mHead.PlayEyes("surprise");
		PlayerEmotions curEmotion = PlayerEmotionManager.GetCurrentEmotion();
		// The jump face plays only when an emotion other than the enum's default value is current.
		if (curEmotion != default(PlayerEmotions))
		{
			mHead.PlayFace("jump");
		}
	}

	public void Damage()
	{
		state = Cmp_PlayerVHead.PlayerHeadState.Damage;
		if (PlayerEmotionManager.IsEmotionLocked)
		{
			return;
		}
		mHead.PlayEyes("damage");
		mHead.PlayFace("damage");
	}

	public void LevitationNoCloak()
	{
		state = Cmp_PlayerVHead.PlayerHeadState.LevitationNoCloak;
		if (PlayerEmotionManager.IsEmotionLocked)
		{
			return;
		}
		mHead.PlayEyes("levitationNoCloak");
		PlayerEmotions curEmotion = PlayerEmotionManager.GetCurrentEmotion();
		// Under HAPPY or SUSPICIOUS the current face stays and only the eyes change.
		switch (curEmotion)
		{
			case PlayerEmotions.HAPPY:
			case PlayerEmotions.SUSPICIOUS:
				break;
			default:
				mHead.PlayFace("levitationNoCloak");
				break;
		}
	}

	protected override void PlayPrevEmotionState()
	{
		base.PlayPrevEmotionState();
		// Replays the handler for the last recorded state; before any handler has run, state holds
		// its default value, Jump.
		Cmp_PlayerVHead.PlayerHeadState playerHeadState = state;
		switch (playerHeadState)
		{
			case Cmp_PlayerVHead.PlayerHeadState.Run:
				Run();
				break;
			default:
				if (playerHeadState != Cmp_PlayerVHead.PlayerHeadState.Jump)
				{
					if (playerHeadState != Cmp_PlayerVHead.PlayerHeadState.Damage)
					{
						if (playerHeadState == Cmp_PlayerVHead.PlayerHeadState.LevitationNoCloak)
						{
							LevitationNoCloak();
						}
					}
					else
					{
						Damage();
					}
				}
				else
				{
					Jump();
				}
				break;
		}
	}

	public void Die()
	{
	}

	public void DieOf(PlayObject killer)
	{
	}

	public void LandGround()
	{
		EmotionConditionsEnable(true);
	}

	public void Levitation()
	{
	}

	public void CollisionWith(string tag, bool isJumpDown)
	{
	}

	public void PlayerEvent(EPlayerEvent plEvent, object obj)
	{
	}

	public void Created()
	{
	}

	public void Invulnerable(float time)
	{
	}

	public void InHole()
	{
	}

	private enum PlayerHeadState
	{
		Jump,
		Run,
		Damage,
		LevitationNoCloak
	}
}
