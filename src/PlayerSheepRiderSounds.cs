/*
 * Voices the sheep rider by reacting to rider events and emotion changes. The folder indices are
 * resolved once into static fields, where -2 means unresolved. A jump on the ground plays the
 * takeoff sound. A jump in the air may first play a night line when the live sheepocabra count has
 * changed, then a timed line chosen by emotion or a 20% chance line, and then the bounce sound.
 * Update accumulates time since the last timed line, and replicTimeInterval gates the next one.
 */
using UnityEngine;

/// <summary>
/// Озвучка героя верхом на барашке.
/// </summary>
public class PlayerSheepRiderSounds : ComponentBase, IPlayerHeadListener, IPlayerSheepRider {
	/// <summary>
	/// Начало забега.
	/// </summary>
	private const string SOUNDS_RIDE_START = "Hero/RiderStart";
	/// <summary>
	/// Прыжок героя.
	/// </summary>
	private const string SOUNDS_HERO_SHEEP_JUMP = "Hero/Jump";
	/// <summary>
	/// Герой летит на барашке.
	/// </summary>
	private const string SOUNDS_JUMP_ON = "Hero/JumpOn";
	/// <summary>
	/// Герой летит на барашке, восторженный.
	/// </summary>
	private const string SOUNDS_JUMP_ON_HAPPY = "Hero/JumpOn/Happy";
	/// <summary>
	/// Герой летит на барашке, истеричный.
	/// </summary>
	private const string SOUNDS_JUMP_ON_HYSTERIC = "Hero/JumpOn/Hysteric";
	/// <summary>
	/// Герой летит на барашке, напуганный.
	/// </summary>
	private const string SOUNDS_JUMP_ON_SCARY = "Hero/JumpOn/Scary";
	/// <summary>
	/// Герой летит на барашке, подозрительный.
	/// </summary>
	private const string SOUNDS_JUMP_ON_SUSPICIOUS = "Hero/JumpOn/Suspicios";
	/// <summary>
	/// Забег с Гермесом.
	/// </summary>
	private const string SOUNDS_JUMP_ON_HERMES = "Hero/HermesRun";
	/// <summary>
	/// Прыжок после удара барашка о землю.
	/// </summary>
	private const string SOUNDS_JUMP_ON_SHEEPFALLEN = "Hero/JumpOn/Sheep Falled";
	/// <summary>
	/// Звук приземления за счет барашка.
	/// </summary>
	private const string SOUNDS_HERO_SHEEP_LAND = "Hero/SheepLanding";
	/// <summary>
	/// Герой падает без барашка наземь.
	/// </summary>
	private const string SOUNDS_HERO_SHEEP_FALL = "Hero/FallNoDeath";
	/// <summary>
	/// Бег барашка.
	/// </summary>
	private const string SOUNDS_HERO_SHEEP_RUN = "Objects/Sheep/Run";
	/// <summary>
	/// Враг Бегун.
	/// </summary>
	private const string SOUNDS_JUMPON_RUNNER = "Hero/JumpOn/Runner";
	/// <summary>
	/// Палка врага Штангиста.
	/// </summary>
	private const string SOUNDS_JUMPON_STICK = "Hero/JumpOn/PowerlifterStick";
	/// <summary>
	/// Герой упал в дыру.
	/// </summary>
	private const string SOUNDS_FALL_IN_HOLE = "Hero/FlyOnBull";
	/// <summary>
	/// Звук приземления счастливого барашка.
	/// </summary>
	private const string SOUNDS_JUMP_SHEEP_HAPPY = "Hero/JumpOn/Sheep Falled";
	/// <summary>
	/// Низкий прыжок.
	/// </summary>
	private const string SOUNDS_JUMP_HARD = "Hero/JumpLow";
	/// <summary>
	/// These statics are shared across instances and resolved once per run. SOUNDS_JUMP_SHEEP_HAPPY
	/// uses the same path as SOUNDS_JUMP_ON_SHEEPFALLEN.
	/// </summary>
	private static int soundRideStart = -2;
	private static int soundHeroSheepJump = -2;
	private static int soundJumpOn = -2;
	private static int soundJumpOnHappy = -2;
	private static int soundJumpOnHysteric = -2;
	private static int soundJumpOnScary = -2;
	private static int soundJumpOnSuspicios = -2;
	private static int soundJumpOnHermes = -2;
	private static int soundJumpOnSheepFallen = -2;
	private static int soundHeroSheepLand = -2;
	private static int soundHeroSheepRun = -2;
	private static int soundsHeroSheepFall = -2;
	private static int soundRunner = -2;
	private static int soundStick = -2;
	private static int soundFallInHole = -2;
	private static int soundHeroSheepHappy = -2;
	private static int soundJumpHard = -2;
	/// <summary>
	/// Cached on the first init and registered as this object's listener.
	/// </summary>
	private PlayerSheepRider player;
	private SoundsPlayer soundsPlayer;

	/// <summary>
	/// Seconds since the last timed line, incremented in Update.
	/// </summary>
	private float replicLastTime;
	/// <summary>
	/// Starts at 0, so the first jump in the air passes the timing check.
	/// </summary>
	private float replicTimeInterval;
	/// <summary>
	/// Set when the rider jumps on a sheep flying to the ground, and consumed by the next jump in
	/// the air.
	/// </summary>
	private bool needBdun;
	private PlayerEmotions currentEmotion;
	/// <summary>
	/// Updated only when the night line actually plays.
	/// </summary>
	private int lastSheepocabraCount;

    public override void Initialize(bool firstInit = false) {
		if (firstInit) {
			player = playObject.GetComponent<PlayerSheepRider>();				
			player.AddListener(this);
		}

		// The sounds player is refreshed on every Initialize, even though the indices are resolved
		// only once.
		soundsPlayer = SoundsPlayer.Instance;
		if (soundRideStart == -2) {
			soundRideStart = soundsPlayer.GetFoldexIndex(SOUNDS_RIDE_START);
		}
		if (soundHeroSheepJump == -2) {
			soundHeroSheepJump = soundsPlayer.GetFoldexIndex(SOUNDS_HERO_SHEEP_JUMP);
		}
		if (soundJumpOn == -2) {	
			soundJumpOn = soundsPlayer.GetFoldexIndex(SOUNDS_JUMP_ON);
		}
		if (soundJumpOnHappy == -2) {
			soundJumpOnHappy = soundsPlayer.GetFoldexIndex(SOUNDS_JUMP_ON_HAPPY);
		}
		if (soundJumpOnHysteric == -2) {	
			soundJumpOnHysteric = soundsPlayer.GetFoldexIndex(SOUNDS_JUMP_ON_HYSTERIC);
		}
		if (soundJumpOnScary == -2) {
			soundJumpOnScary = soundsPlayer.GetFoldexIndex(SOUNDS_JUMP_ON_SCARY);
		}
		if (soundJumpOnSuspicios == -2) {
			soundJumpOnSuspicios = soundsPlayer.GetFoldexIndex(SOUNDS_JUMP_ON_SUSPICIOUS);
		}
		if (soundHeroSheepLand == -2) {
			soundHeroSheepLand = soundsPlayer.GetFoldexIndex(SOUNDS_HERO_SHEEP_LAND);
		}
		if (soundHeroSheepRun == -2) {
			soundHeroSheepRun = soundsPlayer.GetFoldexIndex(SOUNDS_HERO_SHEEP_RUN);			
		}
		if (soundsHeroSheepFall == -2) {
			soundsHeroSheepFall = soundsPlayer.GetFoldexIndex(SOUNDS_HERO_SHEEP_FALL);
		}
		if (soundJumpOnHermes == -2) {			
			soundJumpOnHermes = soundsPlayer.GetFoldexIndex(SOUNDS_JUMP_ON_HERMES);
		}
		if (soundJumpOnSheepFallen == -2) {
			soundJumpOnSheepFallen = soundsPlayer.GetFoldexIndex(SOUNDS_JUMP_ON_SHEEPFALLEN);
		}
		if (soundRunner == -2) {
			soundRunner = soundsPlayer.GetFoldexIndex(SOUNDS_JUMPON_RUNNER);
		}
		if (soundStick == -2) {
			soundStick = soundsPlayer.GetFoldexIndex(SOUNDS_JUMPON_STICK);
		}
		if (soundFallInHole == -2) {
			soundFallInHole = soundsPlayer.GetFoldexIndex(SOUNDS_FALL_IN_HOLE);
		}
		if (soundHeroSheepHappy == -2) {
			soundHeroSheepHappy = soundsPlayer.GetFoldexIndex(SOUNDS_JUMP_SHEEP_HAPPY);
		}
		if (soundJumpHard == -2) {
			soundJumpHard = soundsPlayer.GetFoldexIndex(SOUNDS_JUMP_HARD);
		}
		
		// The ride start line plays on every Initialize, not only the first.
		soundsPlayer.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceReplic, soundRideStart, QueueType.NotEnqueue);
		// Starts one enum step above the last recorded emotion, unless that emotion is already
		// HYSTERIC.
		currentEmotion = PlayerSounds.LastEmotion;
		if (currentEmotion != PlayerEmotions.HYSTERIC) {
			currentEmotion++;
		}
	}

	public void Run() {
		// Both step queues are cleared, but the run loop is queued only on the left source.
		soundsPlayer.EraseQueue(PlayerSourcesStorage.Instance.AudioSourceStepLeft, true);
		soundsPlayer.EraseQueue(PlayerSourcesStorage.Instance.AudioSourceStepRight, true);
		soundsPlayer.AddLoopQueue(PlayerSourcesStorage.Instance.AudioSourceStepLeft, SOUNDS_HERO_SHEEP_RUN);
	}

	public void Jump() {
		// Если герой не в полёте.
		if (!player.IsFly()) {
			soundsPlayer.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceJump, soundHeroSheepJump, QueueType.NotEnqueueForce);
		} else {
			// A result of -1 means no line is chosen.
			int result = -1;
			// At night, when the live count differs from the last voiced one and a line is due,
			// the low jump line is enqueued. Resetting replicLastTime here makes the timed check
			// below fail in the same call unless the interval is still 0.
			if (SheepocabraOnHeadController.Instance.CountOfLive > 0 && lastSheepocabraCount != SheepocabraOnHeadController.Instance.CountOfLive) {
				if (BackgroundController.Instance.CurrentNychthemeron() == SkyState.Night && replicLastTime >= replicTimeInterval) {
					replicLastTime = 0;
					soundsPlayer.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceReplic, soundJumpHard, QueueType.Enqueue);
					lastSheepocabraCount = SheepocabraOnHeadController.Instance.CountOfLive;
				}
			}
			if (replicLastTime >= replicTimeInterval) {
				replicLastTime = 0;
				// The next timed line becomes due 15 to 25 seconds later.
				replicTimeInterval = Random.Range(15.0f, 25.0f);
				// Lines are suppressed while Germes is in the CatchFly state, though the timer
				// still resets.
				if (Cmp_GermesControl.State == GermesState.CatchFly) {
					result = -1;
				} else {
					// HAPPY always plays the plain line. SCARY and HYSTERIC pick one of two lines
					// at random. Any other value only logs.
					switch (currentEmotion) {
						case PlayerEmotions.HAPPY:
							result = soundJumpOn;
							break;
						case PlayerEmotions.SUSPICIOUS:
							result = soundJumpOnSuspicios;
							break;
						case PlayerEmotions.SCARY:
							result = Random.Range(0, 2) == 0 ? soundJumpOnSuspicios : soundJumpOnScary;
							break;
						case PlayerEmotions.HYSTERIC:
							result = Random.Range(0, 2) == 0 ? soundJumpOnScary : soundJumpOnHysteric;
							break;
						default:
							Debug.Log("Incorrect emotion");
							break;
					}
				}
				if (result != -1) {
					soundsPlayer.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceReplic, result, QueueType.NotEnqueue);
				}
			} else if (Random.Range(0.0f, 1.0f) <= 0.2f) {
				result = soundJumpOn;
				soundsPlayer.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceSay, result, QueueType.NotEnqueue);
			}
			// Подпрыгивание на барашке.
			soundsPlayer.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceJump, needBdun ? soundJumpOnSheepFallen : soundHeroSheepJump, QueueType.NotEnqueueForce);
			// The volume is set after PlayFolder is called.
			PlayerSourcesStorage.Instance.AudioSourceJump.volume = 0.7f;
			if (needBdun) {
				needBdun = false;
			}
		}
		// Остановка звука бега.
		soundsPlayer.EraseQueue(PlayerSourcesStorage.Instance.AudioSourceStepLeft, true);
	}

	public void Die() { }

	public void CollisionWith(string tag, bool isJumpDown) {
		// -2 marks an unmatched tag, and other tags play nothing.
		int result = -2;
		switch (tag) {
			case "Runner":
				result = soundRunner;
				break;
			case "PowerLifterStick":
				result = soundStick;
				break;
		}
		if (result != -2) {
			SoundsPlayer.Instance.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceEffect, result, QueueType.NotEnqueueForce);
			PlayerSourcesStorage.Instance.AudioSourceEffect.volume = 1.0f;
		}
	}

	public void LandGround() {
		// The happy sheep gets its own landing sound, and both cases then resume the run loop.
		if (PlayerSheepRider.SheepType == PlayerSheepRider.SheepTypeEnum.SMALL_SHEEP) {
			soundsPlayer.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceLand, soundHeroSheepHappy, QueueType.NotEnqueueForce);
		} else {
			soundsPlayer.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceLand, soundHeroSheepLand, QueueType.NotEnqueueForce);
		}

		soundsPlayer.AddLoopQueue(PlayerSourcesStorage.Instance.AudioSourceStepLeft, SOUNDS_HERO_SHEEP_RUN);
	}

	public void ChangeToPlayer() {
		// The run loop stops before the fall sound plays.
		soundsPlayer.EraseQueue(PlayerSourcesStorage.Instance.AudioSourceStepLeft, true);		
		soundsPlayer.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceSay, soundsHeroSheepFall, QueueType.NotEnqueueForce);
	}

	public void JumpOnSheepFlyGround() {
		needBdun = true;
	}

	public void StopReplic() {
		// The replic queue is erased only while that source is playing.
		if (PlayerSourcesStorage.Instance.AudioSourceReplic.isPlaying) {
			SoundsPlayer.Instance.EraseQueue(PlayerSourcesStorage.Instance.AudioSourceReplic, true);
		}
	}

	public void InHole() {
		soundsPlayer.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceLand, soundFallInHole, QueueType.NotEnqueueForce);
	}

	private void Update() {
		// Uses scaled time, so a paused game does not advance the timer for lines.
		replicLastTime += Time.deltaTime;
	}

	/// <summary>
	/// Колбек при смене эмоции.
	/// </summary>
	/// <param name="emotion">Эмоция.</param>
	/// <param name="obj">Игровой объект.</param>
    public void EmotionEvent(PlayerEmotions emotion, object obj) {
		// The emotion simply replaces the current one, and obj is ignored.
		currentEmotion = emotion;
	}
}
