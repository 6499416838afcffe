/*
 * Gives the player's sounds separate AudioSources, all created on this GameObject in Awake and
 * reached through the static Instance. Each property returns the same component every time. Two
 * sounds sent to one source therefore queue or cut each other off in SoundsPlayer, while sounds on
 * different sources can play together.
 */
using UnityEngine;

public class PlayerSourcesStorage : MonoBehaviour
{
	public static PlayerSourcesStorage Instance
	{
		get
		{
			return instance;
		}
	}

	public AudioSource AudioSourceSay
	{
		get
		{
			return audioSourceSay;
		}
	}

	public AudioSource AudioSourceRevival
	{
		get
		{
			return audioSourceRevival;
		}
	}

	public AudioSource AudioSourceJump
	{
		get
		{
			return audioSourceJump;
		}
	}

	public AudioSource AudioSourceLand
	{
		get
		{
			return audioSourceLand;
		}
	}

	public AudioSource AudioSourceStepLeft
	{
		get
		{
			return audioSourceStepLeft;
		}
	}

	public AudioSource AudioSourceStepRight
	{
		get
		{
			return audioSourceStepRight;
		}
	}

	public AudioSource AudioSourceLevitation
	{
		get
		{
			return audioSourceLevitation;
		}
	}

	public AudioSource AudioSourceCollision
	{
		get
		{
			return audioSourceCollision;
		}
	}

	/// <summary>
	/// MusicStarter plays the panic line on this source when a pursuit starts.
	/// </summary>
	public AudioSource AudioSourceReplic
	{
		get
		{
			return audioSourceReplic;
		}
	}

	public AudioSource AudioSourceCloak
	{
		get
		{
			return audioSourceCloak;
		}
	}

	public AudioSource AudioSourceEffect
	{
		get
		{
			return audioSourceEffect;
		}
	}

	private AudioSource audioSourceSay;

	private AudioSource audioSourceJump;

	private AudioSource audioSourceLand;

	private AudioSource audioSourceStepLeft;

	private AudioSource audioSourceStepRight;

	private AudioSource audioSourceLevitation;

	private AudioSource audioSourceCollision;

	private AudioSource audioSourceReplic;

	private AudioSource audioSourceCloak;

	private AudioSource audioSourceEffect;

	private AudioSource audioSourceRevival;

	/// <summary>
	/// Null until Awake finishes; it is set after all sources are created, and a later Awake
	/// replaces it.
	/// </summary>
	private static PlayerSourcesStorage instance;

	private void Awake()
	{
		// Creation order only sets component order on the GameObject; each field keeps its own
		// source.
		audioSourceSay = base.gameObject.AddComponent<AudioSource>();
		audioSourceJump = base.gameObject.AddComponent<AudioSource>();
		audioSourceLand = base.gameObject.AddComponent<AudioSource>();
		audioSourceStepLeft = base.gameObject.AddComponent<AudioSource>();
		audioSourceStepRight = base.gameObject.AddComponent<AudioSource>();
		audioSourceLevitation = base.gameObject.AddComponent<AudioSource>();
		audioSourceCollision = base.gameObject.AddComponent<AudioSource>();
		audioSourceReplic = base.gameObject.AddComponent<AudioSource>();
		audioSourceCloak = base.gameObject.AddComponent<AudioSource>();
		audioSourceEffect = base.gameObject.AddComponent<AudioSource>();
		audioSourceRevival = base.gameObject.AddComponent<AudioSource>();
		instance = this;
	}
}
