/*
 * Plays hit sounds for the player's fall. On each initialization after the first, it looks up the
 * sound folder indices and caches them in static fields. It then plays the first hit, clears both
 * step sources' queues and, one time in five, plays a laugh on the Hermes source. As a fall
 * listener, it plays the second hit on MoveEnd and the third on the first LandGround.
 */
using System;



using UnityEngine;

public class PlayerFallSounds : ComponentBase, IPlayerFall
{
	private const string SOUNDS_FALL_FIRST = "Hero/FallHitFirst";
	private const string SOUNDS_FALL_SECOND = "Hero/FallHitSecond";
	private const string SOUNDS_FALL_THIRD = "Hero/FallHitThird";
	private const string SOUNDS_HERMES_LAUGTH = "Hermes/Stomach";

	/// <summary>
	/// -2 marks an index that has not been looked up yet. The cache is static, so all instances
	/// share it.
	/// </summary>
	private static int soundFallFirst = -2;
	private static int soundFallSecond = -2;
	private static int soundFallThird = -2;
	private static int soundsHermes = -2;
	
	private PlayerFall player;
	private SoundsPlayer soundsPlayer;
	private bool needThirdSound = true;
	
	public override void Initialize (bool firstInit = false)
	{
		if (firstInit) {
			// The first initialization neither registers a listener nor plays any sound.
			return;
		}

		player = this.playObject.GetComponent<PlayerFall>();
		player.AddListener(this);

		soundsPlayer = SoundsPlayer.Instance;
		if (soundFallFirst == -2) {
			soundFallFirst = soundsPlayer.GetFoldexIndex(SOUNDS_FALL_FIRST);
		}
		if (soundFallSecond == -2) {
			soundFallSecond = soundsPlayer.GetFoldexIndex(SOUNDS_FALL_SECOND);
		}
		if (soundFallThird == -2) {
			soundFallThird = soundsPlayer.GetFoldexIndex(SOUNDS_FALL_THIRD);
		}
		if (soundsHermes == -2) {
			soundsHermes = soundsPlayer.GetFoldexIndex(SOUNDS_HERMES_LAUGTH);
		}

        soundsPlayer.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceCollision, soundFallFirst, QueueType.NotEnqueueForce);
		soundsPlayer.EraseQueue(PlayerSourcesStorage.Instance.AudioSourceStepLeft, true);
		soundsPlayer.EraseQueue(PlayerSourcesStorage.Instance.AudioSourceStepRight, true);
		// Random.Range with integer arguments excludes the upper bound, so 0 to 4 can come up and
		// the chance is one in five.
		if(UnityEngine.Random.Range(0, 5) == 0)
			soundsPlayer.PlayFolder(HermesSourcesStorage.Instance.Hermes, soundsHermes, QueueType.NotEnqueueForce);
	}
	
	public void MoveStart()
	{
	
	}
	
	public void MoveEnd()
	{
        soundsPlayer.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceCollision, soundFallSecond, QueueType.NotEnqueueForce);
	}
	
	public void End()
	{
	
	}
	
	public void LandGround()
	{
		// Plays only on the first landing seen by this component instance, because Initialize
		// never resets the flag.
		if (needThirdSound) {
            soundsPlayer.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceCollision, soundFallThird, QueueType.NotEnqueueForce);
			needThirdSound = false;
		}
	}
}
