/*
 * As an IBull listener, plays the launch and moo folders on their shared sources whenever the bull
 * flies, and sets both volumes to 1. It registers only on the first initialization, since Bull
 * never clears its listener list.
 */
using UnityEngine;

public class Cmp_BullSounds : ComponentBase,IBull
{
	private const string SOUNDS_BULL_MOO = "Objects/Bull/Moo";
	
	private const string SOUNDS_BULL_LAUNCH = "Objects/Bull/Timer";
	
	private static int soundBullMoo = -2;
	
	private static int soundsBullLaunch = -2;
	
	Bull bull;
	
	SoundsPlayer 	player;
	
	AudioSource sourceLaunch;
	AudioSource sourceMoo;
	
	public override void Initialize(bool firstInit = false)
	{
		if(firstInit)
		{
			player = SoundsPlayer.Instance;
			// One -2 check covers both lookups, so they are done once for all instances.
			if(soundBullMoo == -2)
			{
				soundBullMoo = player.GetFoldexIndex(SOUNDS_BULL_MOO);
				soundsBullLaunch = player.GetFoldexIndex(SOUNDS_BULL_LAUNCH);
			}
			
			bull = playObject as Bull;
			bull.AddListener(this);
			
			ObjectsSourcesStorage v = ObjectsSourcesStorage.Instance;
			sourceLaunch = v.AudioSourceBullLaunch;
			sourceMoo = v.AudioSourceBullMoo;
		}
	}
	
	public void Fly()
	{
		player.PlayFolder(sourceLaunch,soundsBullLaunch,QueueType.NotEnqueueForce);
		sourceLaunch.volume = 1;
		player.PlayFolder(sourceMoo,soundBullMoo,QueueType.NotEnqueueForce);
		sourceMoo.volume = 1;
	}
}
