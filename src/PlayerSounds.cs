/*
 * Chooses and plays the regular player's voice, jump, landing, step and effect sounds in response
 * to player events and head emotion changes. Folder indices are resolved once into static fields,
 * with -2 meaning unresolved. The last reported emotion is kept statically so LastEmotion can
 * expose it. Replic lines are rate-limited by a shared timer that Update advances and
 * SetReplicLastTime can reset. Several flags carry state between Jump, CollisionWith and
 * JumpOnSheepFlyGround.
 */
using UnityEngine;

public class PlayerSounds : ComponentBase, IPlayer, IPlayerHeadListener
{
	private Player player;
    private SoundsPlayer soundsPlayer;

    private const string SOUNDS_JUMP_VARIANT_ONE = "Hero/Jump";
    private const string SOUNDS_JUMP_VARIANT_TWO = "Hero/Jump 1";
    private const string SOUNDS_JUMP_ON = "Hero/JumpOn";
    private const string SOUNDS_JUMP_ON_HAPPY = "Hero/JumpOn/Happy";
    private const string SOUNDS_JUMP_ON_HYSTERIC = "Hero/JumpOn/Hysteric";
    private const string SOUNDS_JUMP_ON_SCARY = "Hero/JumpOn/Scary";
    private const string SOUNDS_JUMP_ON_SUSPICIOUS = "Hero/JumpOn/Suspicios";
    private const string SOUNDS_JUMP_ON_HERMES = "Hero/HermesRun";
    private const string SOUNDS_JUMP_ON_SHEEPFALLEN = "Hero/JumpOn/Sheep Falled";
    private const string SOUNDS_LEVITATION = "Hero/Levitation";
    private const string SOUNDS_NOT_LEVITATION = "Hero/Levitation/NotGlide";
    private const string SOUNDS_LAND = "Hero/Landing";
    private const string SOUNDS_STEP_LEFT = "Hero/Steps/Left";
    private const string SOUNDS_STEP_RIGHT = "Hero/Steps/Right";
    private const string SOUNDS_STEP_COLLISION_NO_DEATH = "Hero/FallNoDeath";
    private const string SOUNDS_JUMPON_RUNNER = "Hero/JumpOn/Runner";
    private const string SOUNDS_JUMPON_STICK = "Hero/JumpOn/PowerlifterStick";
    private const string SOUNDS_FALL_IN_HOLE = "Hero/FlyOnBull";
    private const string SOUNDS_JUMP_HARD = "Hero/JumpLow";

    /// <summary>
    /// -2 is the not-yet-looked-up sentinel checked in Initialize, so later Initialize calls skip
    /// lookups that already succeeded.
    /// </summary>
    private static int soundJumpVariantOne = -2;
    private static int soundJumpVariantTwo = -2;
    private static int soundJumpOn = -2;
    private static int soundJumpOnHappy = -2;
    private static int soundJumpOnHysteric = -2;
    private static int soundJumpOnScary = -2;
    private static int soundJumpOnSuspicios = -2;
    private static int soundJumpOnHermes = -2;
    private static int soundJumpOnSheepFallen = -2;
    private static int soundLand = -2;
    private static int soundStepLeft = -2;
    private static int soundStepRight = -2;
    private static int soundCollisionNoDeath = -2;
    private static int soundLevitation = -2;
    private static int soundNotLevitation = -2;
    private static int soundRunner = -2;
    private static int soundStick = -2;
    private static int soundFallInHole = -2;
    private static int soundJumpHard = -2;

    /// <summary>
    /// Static, so the emotion survives across player instances; Initialize resets it to HAPPY.
    /// </summary>
    private static PlayerEmotions currentEmotion;

	/// <summary>
	/// Seconds since the last replic; it grows in Update and is zeroed when a replic is chosen or
	/// by SetReplicLastTime.
	/// </summary>
	private static float replicLastTime;
	public static void SetReplicLastTime(float value) {
		PlayerSounds.replicLastTime = value;
	}

    /// <summary>
    /// Minimum gap before the next emotional replic. It starts at 0 so the first qualifying landing
    /// can speak at once, then it is redrawn between 15 and 25 seconds.
    /// </summary>
    private float replicTimeInterval = 0;

    /// <summary>
    /// needJumpOn gates the 20% jump-on line, and wasJumpOn records that the line played so the
    /// next landing's chance is skipped once.
    /// </summary>
    private bool needJumpOn = true;
    private bool needCantLevitate = true;
    private bool wasJumpOn = false;

    /// <summary>
    /// Set on a barrier landing so the next airborne Jump call plays nothing and only clears it.
    /// </summary>
    private bool jumpOnBarrier = false;

    /// <summary>
    /// Set by JumpOnSheepFlyGround so the next airborne jump plays the sheep-fallen folder instead
    /// of the usual clip.
    /// </summary>
    private bool needBdun = false;

    /// <summary>
    /// Sheepocabra count at the last JumpHard replic; that line plays again only once the count has
    /// changed.
    /// </summary>
    private int lastSheepocabraCount = 0;
    
    public override void Initialize(bool firstInit)
    {
        // Registration happens only on first init; later inits keep the stored player.
        if (firstInit)
        {
            player = playObject.GetComponent<Player>();
            player.AddListener(this);
			player.GetComponentInChildren<Cmp_PlayerVHead>().AddListener(this);
        }

        soundsPlayer = SoundsPlayer.Instance;

		if (soundJumpVariantOne == -2) {
			soundJumpVariantOne = soundsPlayer.GetFoldexIndex(SOUNDS_JUMP_VARIANT_ONE);
		}
		
		if (soundJumpVariantTwo == -2) {
			soundJumpVariantTwo = soundsPlayer.GetFoldexIndex(SOUNDS_JUMP_VARIANT_TWO);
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
		
		if (soundLand == -2) {
			soundLand = soundsPlayer.GetFoldexIndex(SOUNDS_LAND);
		}
		
		if (soundStepLeft == -2) {
			soundStepLeft = soundsPlayer.GetFoldexIndex(SOUNDS_STEP_LEFT);
		}
		
		if (soundStepRight == -2) {
			soundStepRight = soundsPlayer.GetFoldexIndex(SOUNDS_STEP_RIGHT);
		}
		
		if (soundCollisionNoDeath == -2) {
			soundCollisionNoDeath = soundsPlayer.GetFoldexIndex(SOUNDS_STEP_COLLISION_NO_DEATH);
		}
		
		if (soundJumpOnHermes == -2) {
			soundJumpOnHermes = soundsPlayer.GetFoldexIndex(SOUNDS_JUMP_ON_HERMES);
		}
		
		if (soundJumpOnSheepFallen == -2) {
			soundJumpOnSheepFallen = soundsPlayer.GetFoldexIndex(SOUNDS_JUMP_ON_SHEEPFALLEN);
		}
		
		if (soundLevitation == -2) {
			soundLevitation = soundsPlayer.GetFoldexIndex(SOUNDS_LEVITATION);
		}

		if (soundNotLevitation == -2) {
			soundNotLevitation = soundsPlayer.GetFoldexIndex(SOUNDS_NOT_LEVITATION);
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
		
		if (soundJumpHard == -2) {
			soundJumpHard = soundsPlayer.GetFoldexIndex(SOUNDS_JUMP_HARD);
		}

        currentEmotion = PlayerEmotions.HAPPY;
    }

    public static PlayerEmotions LastEmotion
    {
        get
        {
            return currentEmotion;
        }
    } 

    public void Created() { }

    public void Run() { }

    public void Jump()
    {
        if (!player.IsFly()) { // если прыжок вверх - рычим
            // The integer Range returns 0 to 9, and six of those values are below 6. So the first
            // variant plays 60% of the time at volume 0.7 and the second 40% at full volume.
            bool isFirstPlayRunner = Random.Range(0, 10) < 6;
            soundsPlayer.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceJump, isFirstPlayRunner ? soundJumpVariantOne : soundJumpVariantTwo, QueueType.NotEnqueue);
            PlayerSourcesStorage.Instance.AudioSourceJump.volume = isFirstPlayRunner ? 0.7f : 1.0f;
        } else if (jumpOnBarrier) {
            jumpOnBarrier = false;
        } else {
			if (needBdun) {
				soundsPlayer.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceJump, soundJumpOnSheepFallen, QueueType.NotEnqueueForce);
				needBdun = false;
			} else {
				soundsPlayer.PlayClip(PlayerSourcesStorage.Instance.AudioSourceJump, SoundsManager.Instance["Hero/Jump/hero_jump_on_support"], QueueType.NotEnqueueForce);
			}
            PlayerSourcesStorage.Instance.AudioSourceJump.volume = 0.7f;

			// Alternates the jump-on chance. A line played on the last landing blocks the next
			// landing's chance, and the jump after that re-enables it.
			if (wasJumpOn) {
				needJumpOn = false;
				wasJumpOn = false;
			} else {
				needJumpOn = true;
			}
        }
    }

    public void Die() { }

    public void DieOf(PlayObject killer) { }

    public void LandGround()
    {
        soundsPlayer.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceLand, soundLand, QueueType.NotEnqueueForce);
    }

    public void Levitation() { }

	public void InHole() {
		soundsPlayer.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceLand, soundFallInHole, QueueType.NotEnqueueForce);
	}

    public void CollisionWith(string tag, bool isJumpDown)
    {
        if (isJumpDown)
        {
            switch (tag)
            {
                case "Barrier":
                    if (player.IsInvulnerable()) {
                        soundsPlayer.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceCollision, soundCollisionNoDeath, QueueType.NotEnqueue);
                    }
                    jumpOnBarrier = true;
                    break;
                case "Sheep":
                    break;
                default:
					int index = -1;
					// Emotional replics take priority once the interval has passed; otherwise the
					// generic jump-on line may play. For example, with 18 s elapsed and an
					// interval of 15, the timer resets and a new 15–25 s interval is drawn. This
					// happens even when CatchFly or an unlisted emotion leaves nothing to play.
					if (replicLastTime >= replicTimeInterval) {
						replicLastTime = 0;
						replicTimeInterval = UnityEngine.Random.Range(15.0f, 25.0f);

						if (Cmp_GermesControl.State == GermesState.CatchFly) {
						index = -1;
						} else {
							switch (currentEmotion) {
							case PlayerEmotions.HAPPY:
								index = soundJumpOnHappy;
								break;	
								
							case PlayerEmotions.SUSPICIOUS:
								index = soundJumpOnSuspicios;
								break;
								
							case PlayerEmotions.SCARY:
								// Random.Range(0, 2) yields 0 or 1, so each of the two folders has
								// an even chance.
								index = UnityEngine.Random.Range(0, 2) == 0 ? soundJumpOnSuspicios : soundJumpOnScary;
								break;
								
							case PlayerEmotions.HYSTERIC:
								index = UnityEngine.Random.Range(0, 2) == 0 ? soundJumpOnScary : soundJumpOnHysteric;
								break;
							}
						}

						if (index != -1) {
							soundsPlayer.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceReplic, index, QueueType.NotEnqueue);
						}
					} else if (needJumpOn) {
						// Roughly a 20% chance per qualifying landing; the line goes to the say
						// source at full volume.
						if (UnityEngine.Random.Range(0f, 1f) <= 0.2f) {
							index = soundJumpOn;
                            soundsPlayer.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceSay, index, QueueType.NotEnqueue);
                            PlayerSourcesStorage.Instance.AudioSourceSay.volume = 1f;
							wasJumpOn = true;
						}
					}

                    break;
            }

			// -2 means no effect. Runner and PowerLifterStick landings add an effect sound on top
			// of any replic.
			int effectIndex = -2;
			switch (tag) {
			case "Runner":
				effectIndex = soundRunner;
				break;

			case "PowerLifterStick":
				effectIndex = soundStick;
				break;
			}

			if (effectIndex != -2) {
				SoundsPlayer.Instance.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceEffect, effectIndex, QueueType.NotEnqueueForce);
				PlayerSourcesStorage.Instance.AudioSourceEffect.volume = 1;
			}
        }
        else if (player.IsInvulnerable())
        {
            // A hit that is not a landing from above makes a sound only while the player is
            // invulnerable.
            soundsPlayer.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceCollision, soundCollisionNoDeath, QueueType.NotEnqueue);
        }
    }

    public void PlayRunSounds(bool left)
    {
        soundsPlayer.EraseQueue(PlayerSourcesStorage.Instance.AudioSourceStepLeft, false);
        soundsPlayer.EraseQueue(PlayerSourcesStorage.Instance.AudioSourceStepRight, false);
        if (left) {
            PlayerSourcesStorage.Instance.AudioSourceStepLeft.clip = SoundsManager.Instance.GetRandomClipFromFolder(soundStepLeft);
            // Pitch follows Time.timeScale, so steps track game speed; for example, a time scale
            // of 0.5 plays them at half pitch.
            PlayerSourcesStorage.Instance.AudioSourceStepLeft.pitch = Time.timeScale;
            PlayerSourcesStorage.Instance.AudioSourceStepLeft.Play();
            PlayerSourcesStorage.Instance.AudioSourceStepLeft.volume = 1f;
        } else {
            PlayerSourcesStorage.Instance.AudioSourceStepRight.clip = SoundsManager.Instance.GetRandomClipFromFolder(soundStepRight);
            PlayerSourcesStorage.Instance.AudioSourceStepRight.pitch = Time.timeScale;
            PlayerSourcesStorage.Instance.AudioSourceStepRight.Play();
            PlayerSourcesStorage.Instance.AudioSourceStepRight.volume = 1f;
        }
    }

    public void Invulnerable(float time) { }

	public void JumpOnSheepFlyGround() {
		needBdun = true;
	}

    public void StopReplic()
    {
        if (PlayerSourcesStorage.Instance.AudioSourceReplic.isPlaying) {
            SoundsPlayer.Instance.EraseQueue(PlayerSourcesStorage.Instance.AudioSourceReplic, true);
        }
    }

    public void PlayerEvent(EPlayerEvent plEvent, object obj)
    {
        switch (plEvent)
        {
			case EPlayerEvent.LevitationStart:
	            // The levitation sound plays only while the cloak is held, and it re-arms the
	            // one-time no-cloak replic.
	            if (!PlayerCloakLife.CloakLost) {
	                soundsPlayer.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceLevitation, soundLevitation, QueueType.NotEnqueue);
	            needCantLevitate = true;
	            }
            break;

			case EPlayerEvent.LevitationNoCloak:
				// The no-cloak line plays once, then stays silent until a levitation start with
				// the cloak re-arms it.
				if (needCantLevitate) {
					needCantLevitate = false;
					soundsPlayer.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceReplic, soundNotLevitation, QueueType.NotEnqueueForce);
				}
            break;
			
            case EPlayerEvent.JumpHard:
				// Three conditions must all hold: the sheepocabra count has changed since the last
				// such line, it is night, and the replic interval has passed. Unlike landings, the
				// interval is not redrawn here, and the line is queued rather than forced.
				if (lastSheepocabraCount != SheepocabraOnHeadController.Instance.CountOfLive &&
				    BackgroundController.Instance.CurrentNychthemeron() == SkyState.Night &&
					replicLastTime >= replicTimeInterval) {
					replicLastTime = 0f;
					soundsPlayer.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceReplic, soundJumpHard, QueueType.Enqueue);
					lastSheepocabraCount = SheepocabraOnHeadController.Instance.CountOfLive;
				}
                break;
        }
    }

    void Update() {
        // Advances the shared replic timer by scaled frame time.
        replicLastTime += Time.deltaTime;

        // Initialize fetches the player only on first init, so this fills it in if it was never
        // set.
        if (player == null) { 
			player = playObject.GetComponent<Player>();
        }
    }

    /// <summary>
    /// Head emotion callback; it is stored statically so replic choice and LastEmotion follow the
    /// latest emotion.
    /// </summary>
    public void EmotionEvent(PlayerEmotions emotion, object obj) {
        currentEmotion = emotion;
    }
}
