/*
 * Creates one AudioSource for each kind of world sound on this GameObject and hands them out
 * through a static Instance. Except for the coin sources, each property returns the same single
 * component every time, so sounds routed to it share one playback slot. Coin sounds instead draw
 * from a pool of 15 sources that the AudioSourceCoin getter hands out in rotation. Instance is
 * null until Awake has run.
 */
using UnityEngine;

public class ObjectsSourcesStorage : MonoBehaviour
{
	private AudioSource audioSourceBullMoo;

	private AudioSource audioSourceBullMan;

	private AudioSource audioSourceBullLaunch;

	private AudioSource[] audioSourceCoin;

	private AudioSource audioSourceCombo;

	private AudioSource audioSourceCombo9;

	private AudioSource audioSourceCombo10;

	private AudioSource audioSourceSheepRide;

	private AudioSource audioSourceTimer;

	private AudioSource audioSourceStadium;

	private AudioSource audioSourceApplause;

	private AudioSource audioSourceSheepFall;

	private AudioSource audioSourceHermes;

	private AudioSource audioSourceStatue;

	private AudioSource audioSourceBagBang;

	private AudioSource audioSourceConfeti;

	private AudioSource audioSourceSpecialBonus;

	private AudioSource audioSourceSpecialBonusGet;

	private AudioSource audioSourceDayNight;

	/// <summary>
	/// Set by the most recent Awake, so a second instance replaces the first.
	/// </summary>
	private static ObjectsSourcesStorage instance;

	/// <summary>
	/// Slot in audioSourceCoin that the next AudioSourceCoin read returns; kept in 0..Length-1.
	/// </summary>
	private int audioSourceCoinIndex;

	public static ObjectsSourcesStorage Instance
	{
		get
		{
			return instance;
		}
	}

	public AudioSource AudioSourceBullMoo
	{
		get
		{
			return audioSourceBullMoo;
		}
	}

	public AudioSource AudioSourceDayNight
	{
		get
		{
			return audioSourceDayNight;
		}
	}

	public AudioSource AudioSourceBullLaunch
	{
		get
		{
			return audioSourceBullLaunch;
		}
	}

	public AudioSource AudioSourceBullMan
	{
		get
		{
			return audioSourceBullMan;
		}
	}

	/// <summary>
	/// Each read advances the pool, so reading it twice for one sound yields two different sources.
	/// </summary>
	public AudioSource AudioSourceCoin
	{
		get
		{
			AudioSource result = audioSourceCoin[audioSourceCoinIndex];
			// Wraps to 0 after the last slot: with 15 sources, index 14 returns source 14 and
			// resets the index to 0. Successive coin sounds therefore land on different sources
			// and can overlap, up to 15 at once.
			audioSourceCoinIndex = ((audioSourceCoinIndex + 1 != audioSourceCoin.Length) ? (audioSourceCoinIndex + 1) : 0);
			return result;
		}
	}

	public AudioSource AudioSourceCombo
	{
		get
		{
			return audioSourceCombo;
		}
	}

	public AudioSource AudioSourceCombo9
	{
		get
		{
			return audioSourceCombo9;
		}
	}

	public AudioSource AudioSourceCombo10
	{
		get
		{
			return audioSourceCombo10;
		}
	}

	public AudioSource AudioSourceSheepRide
	{
		get
		{
			return audioSourceSheepRide;
		}
	}

	public AudioSource AudioSourceTimer
	{
		get
		{
			return audioSourceTimer;
		}
	}

	public AudioSource AudioSourceStadium
	{
		get
		{
			return audioSourceStadium;
		}
	}

	public AudioSource AudioSourceApplause
	{
		get
		{
			return audioSourceApplause;
		}
	}

	public AudioSource AudioSourceSheepFall
	{
		get
		{
			return audioSourceSheepFall;
		}
	}

	/// <summary>
	/// Returns the same source as AudioSourceHermes.
	/// </summary>
	public AudioSource AudioSourceSheepHermes
	{
		get
		{
			return audioSourceHermes;
		}
	}

	public AudioSource AudioSourceHermes
	{
		get
		{
			return audioSourceHermes;
		}
	}

	public AudioSource AudioSourceStatue
	{
		get
		{
			return audioSourceStatue;
		}
	}

	public AudioSource AudioSourceBagBang
	{
		get
		{
			return audioSourceBagBang;
		}
	}

	public AudioSource AudioSourceConfeti
	{
		get
		{
			return audioSourceConfeti;
		}
	}

	public AudioSource AudioSourceSpecialBonus
	{
		get
		{
			return audioSourceSpecialBonus;
		}
	}

	public AudioSource AudioSourceSpecialBonusGet
	{
		get
		{
			return audioSourceSpecialBonusGet;
		}
	}

	private void Awake()
	{
		instance = this;
		GameObject gameObject = base.gameObject;
		// The pool size is set here, and it caps how many coin sounds can overlap.
		audioSourceCoin = new AudioSource[15];
		for (int i = 0; i < audioSourceCoin.Length; i++)
		{
			audioSourceCoin[i] = gameObject.AddComponent<AudioSource>();
		}
		// All sources sit on this one GameObject, so they play from its position, which
		// SoundsPlayer uses for its distance checks.
		audioSourceBullMoo = gameObject.AddComponent<AudioSource>();
		audioSourceSheepRide = gameObject.AddComponent<AudioSource>();
		audioSourceBullLaunch = gameObject.AddComponent<AudioSource>();
		audioSourceBullMan = gameObject.AddComponent<AudioSource>();
		audioSourceCombo = gameObject.AddComponent<AudioSource>();
		audioSourceCombo9 = gameObject.AddComponent<AudioSource>();
		audioSourceCombo10 = gameObject.AddComponent<AudioSource>();
		audioSourceTimer = gameObject.AddComponent<AudioSource>();
		audioSourceStadium = gameObject.AddComponent<AudioSource>();
		audioSourceApplause = gameObject.AddComponent<AudioSource>();
		audioSourceSheepFall = gameObject.AddComponent<AudioSource>();
		audioSourceHermes = gameObject.AddComponent<AudioSource>();
		audioSourceStatue = gameObject.AddComponent<AudioSource>();
		audioSourceBagBang = gameObject.AddComponent<AudioSource>();
		audioSourceConfeti = gameObject.AddComponent<AudioSource>();
		audioSourceDayNight = gameObject.AddComponent<AudioSource>();
		audioSourceSpecialBonus = gameObject.AddComponent<AudioSource>();
		audioSourceSpecialBonusGet = gameObject.AddComponent<AudioSource>();
	}
}
