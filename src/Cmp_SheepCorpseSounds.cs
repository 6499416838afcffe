/*
 * Plays the sheep-die sound when the corpse's Created callback fires, which SheepCorpse.Play
 * triggers; the other callbacks do nothing.
 */
using UnityEngine;

public class Cmp_SheepCorpseSounds : ComponentBase, ISheepCorpse
{
	private const string SOUNDS_SHEP_DIE = "Objects/Sheep/Die";

	/// <summary>
	/// -2 marks the folder index as not yet looked up; the first instance resolves it and all
	/// instances share it.
	/// </summary>
	private static int soundSheepDieIndex = -2;
	
	private AudioSource source;
	private SoundsPlayer player;
	
	public override void Initialize(bool firstInit)
	{
		// Registering only on first init is enough because SheepCorpse never clears its listener
		// list.
		if (firstInit) {
			(playObject as SheepCorpse).AddListener(this);
			
			// Reuses an AudioSource already on the object, or adds one.
			if (null == (source = GetComponent<AudioSource>())) {
				source = gameObject.AddComponent<AudioSource>();
			}
			if (soundSheepDieIndex == -2) {
				soundSheepDieIndex = SoundsPlayer.Instance.GetFoldexIndex(SOUNDS_SHEP_DIE);
			}
			
			player = SoundsPlayer.Instance;
		}
	}
	
	public void Created()
	{
		player.PlayFolder(source, soundSheepDieIndex, QueueType.NotEnqueueForce);
	}
	
	public void Fall()
	{
	}
	
	public void Die()
	{
	}
	
	public void LandGround()
    {
    }

	public void StayOnGround()
    {
    }
}
