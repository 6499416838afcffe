/*
 * Plays a fall sound when the power lifter it belongs to reports death. On the first init, it
 * registers as a listener and reuses or adds an AudioSource. The folder index is cached in a
 * static field shared by all instances, where -2 means it has not been looked up yet.
 */
using UnityEngine;

/// <summary>
/// озвучка на power lifter
/// </summary>
public class Cmp_PowerLifterSounds : ComponentBase, IPowerLifter {
    // Падение врага.
    private const string SOUNDS_LIFTER_FALL = "Objects/PowerLifter/Fall";
    private AudioSource source;
	static private int soundLifterFall = -2;
	private SoundsPlayer player;

    public override void Initialize(bool firstInit) {
		if (firstInit) {
			(playObject as PowerLifter).AddListener(this);
			GameObject gameObject = this.gameObject;
			if ((source = gameObject.GetComponent<AudioSource>()) == null) {					
				source = gameObject.AddComponent<AudioSource>();
			}
			player = SoundsPlayer.Instance;				
			if (soundLifterFall == -2) {
				soundLifterFall = player.GetFoldexIndex(SOUNDS_LIFTER_FALL);
			}
		}
	}
	/// <summary>
	/// Смерть.
	/// </summary>
	public void Die() {
		// Volume is forced to full before each play.
		source.volume = 1;
		player.PlayFolder(source, soundLifterFall, QueueType.NotEnqueueForce);	
	}

	/// <summary>
	/// Staying produces no sound.
	/// </summary>
	public void Stay() { }

}
