/**
 * Компонент - управление игроком.
 */
using UnityEngine;

public class Cmp_PlayerControl : ComponentBase, IPlayer {

	public static Cmp_PlayerControl instance;
	
	private const float	JUMP_TIME			= 0.45f;	/** время нажатия клавиши прыжка (сек)	*/
	private const float	MIN_JUMP_SPEED		= 10f;		
	private const float	LEVITATION_SPEED		= -2.5f;	/** скорость левитации при отпускании клавиши прыжка	*/
	private const float	MAX_JUMP_SPEED		= 20f;		
	private const float	DELTA_JUMP_SPEED		= 10f;		
	
	private const float RUN_SPEED = 10f; /** нормальная скорость бега */
	private const float TOUCH_DELAY_JUMP = 0.2f;
	
	Player m_player;								/** компонент управляемого игрока 				*/
	
	private float jumpTime;
	private float keyPressedTime;
	private PlayerVelocityInfo velInfo;
	/// <summary>
	/// Airborne tuning factor k for HeroUp; with 0.85 the hold threshold is 5 + 5k = 9.25, the
	/// boost window is 0.2 × (0.5 + 0.5k) = 0.185 s and the boost factor is 0.85 + 0.05k = 0.8925.
	/// </summary>
	private float jumpKoef = 0.85f;



	
	
	private void	Awake()
	{
		instance = this;
	}
	
	public float JumpTime
	{
		get {
			return jumpTime;
		}
		set {
			jumpTime = value;
		}
	}
	
	public float KeyPressedTime
	{
		get {
			return keyPressedTime;
		}
		set {
			keyPressedTime = value;
		}
	}
	
	public void Created() {
	}

	public void Run() {
	}
	
	public void Jump() {
		// Pushes jumpTime far past the 0.185 s window, so airborne holds take the decay branch of
		// HeroUp rather than the boost.
		jumpTime = 100500f;

	}
	
	public void Die() {
	}

	public void DieOf(PlayObject killer) {
	}

	public void LandGround() {
	}

	public void InHole() {
	}

	public void Levitation() {
	}

	public void CollisionWith(string tag, bool isJumpDown) {
	}

	public void Invulnerable(float time) {
	}

	public void PlayerEvent(EPlayerEvent plEvent, object obj) {
	}
	
	public override void Initialize(bool firstInit)
	{
		if(firstInit)
		{
			m_player = playObject.GetComponent<Player>();
			velInfo = PlayerVelocityInfo.Instance;
			// Caching and listener registration happen once; later Initialize calls reuse them.
			m_player.AddListener(this);
		}
	}

	public void SetJump()
	{
		Debug.Log("Jump");	
		HeroUp();
		// Keeps keyPressedTime above the 0.2 s limit so further held frames cannot start another
		// ground jump until release resets it.
		keyPressedTime = 100500;
	}
	
	private void		Update()
	{
		
		if(Time.timeScale == 0)
			return;
		
		if(BoxButtonListener.GetInstance().IsTouchOnGUI) 
			return;
		
		if(m_player.IsRun) {
			//скорость игрока
			m_player.SetSpeed(velInfo.GetVelocity());
		} else {
			// если скорость отрицательная выставляем в ноль, иначе тормозим при падении
			if(m_player.GetVelocityX() < 0) m_player.SetSpeed(0f);
		}

		// The velocity coefficient grows by 0.01 per second, whether or not the player is running.
		velInfo.AlgebraicallyIncreaseCoef(0.01f * Time.deltaTime);

		if(m_player.IsInHole && m_player.GetVelocityY() > 0) {
			m_player.SetVelocityY(0f);
		}

		bool up = false;

		if(Input.GetMouseButton(0)) {
			up = true;
		} else if(Input.GetMouseButtonUp(0)) {
			// On release, jumpTime becomes at least 0.45 s, past the boost window, so a later hold
			// in the air only decays or levitates.
			jumpTime = JUMP_TIME + PropertiesResolverJump.ValueTimeMaxJump;
		}

		
		if(up) {
			HeroUp();
			keyPressedTime += Time.deltaTime;
		} else {
			if(m_player.IsLevitation) {
				m_player.LevitationEnd ();
			} else {
				// While levitating, the first release frame only ends levitation; the reset
				// happens on a later frame, so the next press then counts as fresh.
				keyPressedTime = 0f;;
			}
		}

		if(!up) {
			// Clearing the stored launch speed makes a renewed press in mid-air go straight to
			// levitation, because 0 is below the 9.25 threshold.
			forcedVelocityY = 0;
		}
		
		jumpTime += Time.deltaTime;
		
		


	}
	
	/**
	 * Подъём
	 */
	private float forcedVelocityY;

	private void HeroUp() {	
		if(m_player.IsFly ()) {

			float k = jumpKoef;


			if(forcedVelocityY > 5 + 5 * k) {

				if (jumpTime > TOUCH_DELAY_JUMP * (0.5f + 0.5f * k))
				{
					// Each frame the speed shrinks by (0.1 − 0.05k) × 50 × deltaTime; at 60 fps
					// that is about 4.8 % per frame.
					forcedVelocityY *= 1 - (0.1f - 0.05f * k) * Time.deltaTime * 50;
					m_player.SetUpSpeed (forcedVelocityY);
				}
				else
				{
					m_player.SetUpSpeed (forcedVelocityY * (0.85f + 0.05f * k));
				}

			} else {
				//говорим игроку, что летим
				m_player.Levitation (LEVITATION_SPEED + PropertiesResolverLevitation.ValuePowerTotal );
			}
		} else {
			//начинаем прыжок
			// Only a fresh touch (held under 0.2 s) starts a jump from the ground, and only that jump is counted.
			if(keyPressedTime < TOUCH_DELAY_JUMP) {
				GameInfo.GetInstance().JumpCount++;
				m_player.Jump(MAX_JUMP_SPEED + PropertiesResolverJump.ValuePowerTotal );
				jumpTime = 0f;
				keyPressedTime = 100500; //чтобы не было двойного нажатия
				// The launch speed read back from the body becomes the base that the airborne
				// branch boosts and decays.
				forcedVelocityY = m_player.rigidbody.velocity.y;
			}
		}
	}
}
