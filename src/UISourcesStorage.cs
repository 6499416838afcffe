/*
 * Creates AudioSources for UI clicks and three scroll sounds on this GameObject, reached through a
 * lazily found static Instance.
 */
using UnityEngine;

public class UISourcesStorage : MonoBehaviour
{
	public static UISourcesStorage Instance
	{
		get
		{
			if (instance == null)
			{
				// On first use, the getter looks for the component on the first camera in
				// Camera.allCameras. If none is there, it adds one, whose Awake sets instance
				// before the getter returns when that camera's object is active.
				instance = Camera.allCameras[0].gameObject.GetComponent<UISourcesStorage>();
				if (instance == null)
				{
					Camera.allCameras[0].gameObject.AddComponent<UISourcesStorage>();
				}
			}
			return instance;
		}
	}

	public AudioSource AudioSourceClick
	{
		get
		{
			return audioSourceClick;
		}
	}

	public AudioSource AudioSourceClickRevival
	{
		get
		{
			return audioSourceClickRevival;
		}
	}

	public AudioSource[] AudioSoutceScrolls
	{
		get
		{
			return audioSourceScrolls;
		}
	}

	private AudioSource audioSourceClick;

	private AudioSource audioSourceClickRevival;

	private AudioSource[] audioSourceScrolls;

	private static UISourcesStorage instance;

	private void Awake()
	{
		audioSourceClick = base.gameObject.AddComponent<AudioSource>();
		audioSourceClickRevival = base.gameObject.AddComponent<AudioSource>();
		audioSourceScrolls = new AudioSource[3];
		for (int i = 0; i < audioSourceScrolls.Length; i++)
		{
			audioSourceScrolls[i] = base.gameObject.AddComponent<AudioSource>();
		}
		instance = this;
	}
}
