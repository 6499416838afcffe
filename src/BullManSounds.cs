/*
 * As an IBullMan listener, plays a fall sound on Die and another sound on MakeAngry through one
 * shared AudioSource. It registers on every Initialize because BullMan clears its listeners each
 * time.
 */
using UnityEngine;

public class BullManSounds : ComponentBase,IBullMan 
{
    private const string SOUNDS_BULMAN = "Objects/Bull/Bullman";
	
    private const string SOUNDS_BULMAN_FALL = "Objects/Bull/Bullman/Fall";
	
	private static int soundBullman = -2;
	
	private static int soundsBullmanFall = -2;
	
	SoundsPlayer player;
	
	BullMan bullMan;
	
	AudioSource source;
	
	
	
	public override void Initialize(bool firstInit)
	{
		if(firstInit)
		{
			player = SoundsPlayer.Instance;
			bullMan = playObject as BullMan;
			
			// Both indices are resolved together, using the first one's -2 sentinel as the guard.
			if(soundBullman == -2)
			{
				soundBullman = player.GetFoldexIndex(SOUNDS_BULMAN);
				soundsBullmanFall = player.GetFoldexIndex(SOUNDS_BULMAN_FALL);
			}
			
			source = ObjectsSourcesStorage.Instance.AudioSourceBullMan;
		}
		bullMan.AddListener(this);
	}
	
	public void Die()
	{
		player.PlayFolder(source,soundsBullmanFall,QueueType.NotEnqueueForce);
	}
	
	public void MakeAngry()
	{
		player.PlayFolder(source,soundBullman,QueueType.NotEnqueueForce);
	}
}
