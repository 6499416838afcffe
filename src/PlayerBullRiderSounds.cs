using UnityEngine;

/// <summary>
/// Plays the start-of-ride voice line. It listens to PlayerBullRider, and on StartFly it clears the
/// say source and plays the fly folder on the replic source. Initialize also clears both footstep
/// queues, and the folder index is cached in a static, with -2 meaning not yet looked up.
/// </summary>
public class PlayerBullRiderSounds : ComponentBase, IPlayerBullRider 
{
	private const string SOUNDS_START_FLY = "Hero/FlyOnBull";
	
	private PlayerBullRider player;
	private SoundsPlayer soundsPlayer;

	private static int soundStartFly = -2;
	
	public override void Initialize(bool firstInit = false)
	{
		player = playObject.GetComponent<PlayerBullRider>();
		
		if(firstInit)
		{
			player.AddListener(this);
		}
		
		soundsPlayer = SoundsPlayer.Instance;
        soundsPlayer.EraseQueue(PlayerSourcesStorage.Instance.AudioSourceStepLeft, true);
        soundsPlayer.EraseQueue(PlayerSourcesStorage.Instance.AudioSourceStepRight, true);
		
		if (soundStartFly == -2) {
			soundStartFly = soundsPlayer.GetFoldexIndex(SOUNDS_START_FLY);
		}
	}
	
	public void StartFly() {
        soundsPlayer.EraseQueue(PlayerSourcesStorage.Instance.AudioSourceSay, true);
		soundsPlayer.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceReplic, soundStartFly, QueueType.NotEnqueueForce);
	}
}
