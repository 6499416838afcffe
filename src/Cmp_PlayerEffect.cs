/*
 * Drives the dust effect under the hero and the footstep sounds. Initialize subscribes to the body
 * model's step animation events and to player events. AnimEvent tints the dust by running speed
 * and plays left or right run sounds. Update keeps the dust at ground height under the body.
 * Landing turns the dust on as a looping effect, while jumping, levitating and falling into a hole
 * stop it looping.
 */
using UnityEngine;

/**
 * Компонент - визуальные эффекты игрока
 */
public class Cmp_PlayerEffect : ComponentBase, IAnimEventListener, IPlayer
{
	private const string EVENT_STEP_L = "stepL";
	private const string EVENT_STEP_R = "stepR";
	private const string EVENT_STEP_L2 = "stepL2";
	private const string EVENT_STEP_R2 = "stepR2";

	/// <summary>
	/// Ground height read on every Initialize; Update pins the dust to it.
	/// </summary>
	private float floorOffset;

	private Player m_player; /** компонент игрока*/

	private PlayerSounds m_playerSounds;

	/** Ссылки на элементы интерфейса*/
	[SerializeField]
	private ParticleSystem pSysDust; /** Объект визуального тумана внизу героя - эффект белой бумаги	*/
	[SerializeField]
	private ModelSheme m_modelBody; /** модель тела */

	private Transform eff_DustTransform; /** трансформ пыли внизу героя*/
	private Transform bodyTransform; /** трансформ тела героя*/

	/** Интерполирование цвета пыли внизу героя*/
	private Color clr;

	private static System.Collections.Generic.Dictionary<string, int> kj = null;
	private static System.Collections.Generic.Dictionary<string, int> kk = null;

	public override void Initialize(bool firstInit)
	{
		if (firstInit)
		{
			m_player = playObject.GetComponent<Player>();
			m_playerSounds = playObject.GetComponent<PlayerSounds>();
			eff_DustTransform = pSysDust.transform;
			bodyTransform = m_modelBody.transform;
			m_modelBody.AddEvent(EVENT_STEP_L, "run", this);
			m_modelBody.AddEvent(EVENT_STEP_R, "run", this);
			// Both step events go on the default run animation and every run variant; the
			// secondary events are added only to variants whose names contain 4 or 5.
			for (int i = 0; i < Cmp_PlayerVisual.RUN_ANIMS_COUNT; i++)
			{
				m_modelBody.AddEvent(EVENT_STEP_L, Cmp_PlayerVisual.RUN_NAME[i], this);
				m_modelBody.AddEvent(EVENT_STEP_R, Cmp_PlayerVisual.RUN_NAME[i], this);
				if (Cmp_PlayerVisual.RUN_NAME[i].Contains("4") || Cmp_PlayerVisual.RUN_NAME[i].Contains("5"))
				{
					// Appending the character builds stepL2 and stepR2, the names AnimEvent
					// matches.
					m_modelBody.AddEvent(EVENT_STEP_L + '2', Cmp_PlayerVisual.RUN_NAME[i], this);
					m_modelBody.AddEvent(EVENT_STEP_R + '2', Cmp_PlayerVisual.RUN_NAME[i], this);
				}
			}
			m_player.AddListener(this);
			if (!QualityEnabler.EnableParticles)
			{
				pSysDust.enableEmission = false;
			}
			else
			{
				pSysDust.Play();
			}
			// The color is captured once, so later alpha changes start from the same original RGB.
			clr = pSysDust.startColor;
		}
		floorOffset = Ground.GetInstance().GetHeighGround();
		pSysDust.loop = false;
		pSysDust.gameObject.active = false;
		// Every Initialize leaves the dust inactive, non-looping and fully transparent until the
		// next landing and step.
		pSysDust.startColor = new Color(clr.r, clr.g, clr.b, 0);
	}

	public void AnimEvent(string eventName, ModelSheme mdScheme)
	{
		switch (eventName)
		{
			case EVENT_STEP_L:
			case EVENT_STEP_R:
				float val = PlayerVelocityInfo.Instance.VelocityCoef;
				// Alpha is the square of the velocity coefficient, so a coefficient of 0.5 gives
				// 0.25.
				clr.a = 1.0f * val * val;

				pSysDust.startColor = clr;
				break;
		}

		// A separate switch lets primary steps both tint the dust and play a sound, while
		// secondary steps only play a sound.
		switch (eventName)
		{
			case EVENT_STEP_L:
			case EVENT_STEP_L2:
				m_playerSounds.PlayRunSounds( true ); 
				break;
			case EVENT_STEP_R:
			case EVENT_STEP_R2:
				m_playerSounds.PlayRunSounds( false ); 
				break;
		}
	}





	public void AnimCycleEvent(string animName, ModelSheme mdScheme)
	{
		
	}

	public void Created()
	{
	}

	private void Update()
	{
		Vector3 p = eff_DustTransform.position;
		p.y = floorOffset;
		p.x = bodyTransform.position.x;
		eff_DustTransform.position = p;
	}

	/**
	 * Начало эффекта неуязвимости игрока
	 */

	public void Invulnerable(float time)
	{
	}

	/**
	 * Начало бега
	 */

	public void Run()
	{
	}

	/**
	 * Начало прыжка
	 */

	public void Jump()
	{
		pSysDust.loop = false;
	}

	/**
	 * Смерть
	 */

	public void Die()
	{
	}

	/**
	 * Смерть от преследующего объекта
	 */

	public void DieOf(PlayObject killer)
	{
	}

	/**
	 * Приземление
	 */

	public void LandGround()
	{
		pSysDust.loop = true;
		pSysDust.gameObject.active = true;
		// Old particles are cleared before restarting, and Play runs only while this component's
		// object is active.
		pSysDust.Clear(true);
		if (gameObject.active)
			pSysDust.Play();
	}

	/**
	 * Левитация
	 */

	public void Levitation()
	{
		pSysDust.loop = false;
	}

	/**
	 * Был задет препятствие или предмет
	 */

	public void CollisionWith(string tag, bool isJumpDown)
	{
	}

	public void PlayerEvent(EPlayerEvent plEvent, object obj)
	{
	}

	/**
	 * Игрок попал в провал
	 */

	public void InHole()
	{
		pSysDust.loop = false;
	}
}
