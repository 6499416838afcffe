/*
 * Plays sound clips on caller-supplied AudioSources, either at once or through a per-source queue
 * that Update drains. PlayClip and PlayFolder resolve a clip through SoundsManager and pass it to
 * QueueManage, which files it by QueueType. AddLoopQueue instead feeds a loop queue whose clips
 * cycle. Because adding to one kind of queue removes the other, a source has either a normal queue
 * or a loop queue, never both. Every start goes through Play, which in the game scene drops or
 * attenuates a sound by its x distance from the player.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundsPlayer : MonoBehaviour
{
	public static SoundsPlayer Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (SoundsPlayer)FindObjectOfType(typeof(SoundsPlayer));
			}
			return instance;
		}
	}

	public bool SoundsOn
	{
		get
		{
			return soundsOn;
		}
		set
		{
			soundsOn = value;
			// With sounds off, the listener is muted whatever the volume; the choice is saved as 0
			// or 1.
			AudioListener.volume = ((!soundsOn) ? 0f : volume);
			PlayerPrefs.SetInt("SoundsOn", (!soundsOn) ? 0 : 1);
		}
	}

	public float Volume
	{
		get
		{
			return volume;
		}
		set
		{
			volume = value;
			PlayerPrefs.SetFloat("SoundsVolume", value);
			// The volume is stored even while muted, so turning sounds back on restores it.
			if (soundsOn)
			{
				AudioListener.volume = value;
			}
		}
	}

	[SerializeField]
	private float maxSoundsXDistance = 35f;

	private Dictionary<string, int> foldersIndex;

	private Dictionary<AudioSource, SoundsQueue<AudioClip>> queues;

	private Dictionary<AudioSource, SoundsQueue<AudioClip>> loopQueues;

	private SoundsManager manager;

	private static SoundsPlayer instance;

	private bool soundsOn;

	private float volume;

	private void Awake()
	{
		OnAwake();
	}

	private void OnAwake()
	{
		instance = this;
		manager = SoundsManager.Instance;
		queues = new Dictionary<AudioSource, SoundsQueue<AudioClip>>();
		loopQueues = new Dictionary<AudioSource, SoundsQueue<AudioClip>>();
		UpdateIndexes();
		// SoundsOn is set while volume is still 0, so the listener briefly sits at 0; the Volume
		// assignment then raises it to 1 if sounds are on.
		SoundsOn = ((PlayerPrefs.GetInt("SoundsOn", 1) != 0) ? true : false);
		Volume = 1f;
	}

	public void EraseQueue(AudioSource source, bool stopPlaying = false)
	{
		if (queues.ContainsKey(source))
		{
			queues[source].Clear();
		}
		if (loopQueues.ContainsKey(source))
		{
			loopQueues[source].Clear();
		}
		if (stopPlaying)
		{
			source.Stop();
		}
	}

	public void PlayClip(AudioSource source, string audioClipName, QueueType queueType = QueueType.NotEnqueueForce)
	{
		AudioClip audioClip = manager[audioClipName];
		if ((bool)audioClip)
		{
			QueueManage(source, audioClip, queueType);
		}
	}

	public void PlayClip(AudioSource source, AudioClip clip, QueueType queueType = QueueType.NotEnqueueForce)
	{
		if ((bool)clip)
		{
			QueueManage(source, clip, queueType);
		}
	}

	[System.Obsolete("Use PlayFolder(int folderIndex)")]
	public void PlayFolder(AudioSource source, string folderName, QueueType queueType = QueueType.NotEnqueueForce)
	{
		if (!source)
		{
			return;
		}
		int folderIndex;
		try
		{
			folderIndex = foldersIndex[folderName];
		}
		catch
		{
			return;
		}
		PlayFolder(source, folderIndex, queueType);
	}

	public void PlayFolder(AudioSource source, int folderIndex, QueueType queueType = QueueType.NotEnqueueForce)
	{
		// The reroll below runs only when the folder has more than one file; with a single file it
		// would draw the same clip forever.
		bool flag = manager.GetFilesCountInFolder(folderIndex) > 1;
		AudioClip randomClipFromFolder = manager.GetRandomClipFromFolder(folderIndex);
		if (!source)
		{
			return;
		}
		if ((bool)source.clip)
		{
			while (randomClipFromFolder == source.clip && flag)
			{
				randomClipFromFolder = manager.GetRandomClipFromFolder(folderIndex);
			}
		}
		if ((bool)randomClipFromFolder)
		{
			QueueManage(source, randomClipFromFolder, queueType);
		}
	}

	public int GetFoldexIndex(string folderName)
	{
		// Returns -1 for an unknown folder name or for any other failure.
		try
		{
			if (foldersIndex == null)
			{
				OnAwake();
			}
			return foldersIndex[folderName];
		}
		catch
		{
			return -1;
		}
	}

	public void AddLoopQueue(AudioSource source, string folderName)
	{
		if (!source)
		{
			return;
		}
		int folderIndex;
		try
		{
			if (foldersIndex == null)
			{
				OnAwake();
			}
			folderIndex = foldersIndex[folderName];
		}
		catch (System.Exception)
		{
			return;
		}
		bool flag = manager.GetFilesCountInFolder(folderIndex) > 1;
		AudioClip randomClipFromFolder = manager.GetRandomClipFromFolder(folderIndex);
		// Draws again until the clip differs from the one the source holds, so consecutive entries
		// differ when the folder has alternatives.
		while (randomClipFromFolder == source.clip && flag)
		{
			randomClipFromFolder = manager.GetRandomClipFromFolder(folderIndex);
		}
		if ((bool)randomClipFromFolder)
		{
			if (!loopQueues.ContainsKey(source))
			{
				loopQueues.Add(source, new SoundsQueue<AudioClip>());
			}
			// Switching a source to loop playback discards its normal queue; QueueManage does the
			// reverse.
			if (queues.ContainsKey(source))
			{
				queues.Remove(source);
			}
			loopQueues[source].Enqueue(randomClipFromFolder);
		}
	}

	private void QueueManage(AudioSource source, AudioClip clip, QueueType queueType)
	{
		if (!queues.ContainsKey(source))
		{
			queues.Add(source, new SoundsQueue<AudioClip>());
		}
		if (loopQueues.ContainsKey(source))
		{
			loopQueues.Remove(source);
		}
		switch (queueType)
		{
		case QueueType.Enqueue:
			queues[source].Enqueue(clip);
			break;
		case QueueType.EnqueueFirst:
			queues[source].InsertFirst(clip);
			break;
		// The force variants stop the source so that the next Update finds it idle and starts the
		// queue head on that frame.
		case QueueType.EnqueueFirstForce:
			queues[source].InsertFirst(clip);
			source.Stop();
			break;
		case QueueType.EraseEnqueue:
			EraseQueue(source);
			queues[source].Enqueue(clip);
			break;
		case QueueType.EraseEnqueueForce:
			EraseQueue(source);
			queues[source].Enqueue(clip);
			source.Stop();
			break;
		// NotEnqueue bypasses the queue and plays only if the source is free; otherwise the clip
		// is dropped.
		case QueueType.NotEnqueue:
			Play(source, clip);
			break;
		case QueueType.NotEnqueueForce:
			source.Stop();
			Play(source, clip);
			break;
		}
	}

	private void Play(AudioSource source, AudioClip clip)
	{
		if (!source || !source.gameObject.active)
		{
			return;
		}
		// Beyond maxSoundsXDistance the clip is dropped, not deferred, even when it came from a
		// queue.
		if (Application.loadedLevelName == "DefaultScene" && GameInfo.GetInstance().Player != null && Mathf.Abs(GameInfo.GetInstance().Player.transform.position.x - source.gameObject.transform.position.x) > maxSoundsXDistance)
		{
			return;
		}
		// A source at pitch 0 while time runs counts as free, so a source stalled by a zero time
		// scale gets its clip replaced.
		if (!source.isPlaying || (source.pitch == 0f && Time.timeScale != 0f))
		{
			source.clip = clip;
			source.loop = false;
			source.playOnAwake = false;
			float num = 1f;
			if (Application.loadedLevelName == "DefaultScene" && GameInfo.GetInstance().Player != null)
			{
				// Volume falls linearly with x distance. With the default 35, a source 7 units
				// away plays at 1 - 7/35 = 0.8.
				num -= Mathf.Abs(GameInfo.GetInstance().Player.transform.position.x - source.gameObject.transform.position.x) / maxSoundsXDistance;
			}
			source.volume = num;
			// Pitch follows Time.timeScale, so slow motion lowers the pitch and a time scale of 0
			// halts playback.
			source.pitch = Time.timeScale;
			source.Play();
		}
	}

	private void Play(AudioSource source, SoundsQueue<AudioClip> queue)
	{
		if (source != null && queue.Count > 0 && (!source.isPlaying || (source.pitch == 0f && Time.timeScale != 0f)))
		{
			Play(source, queue.Dequeue());
		}
	}

	private void PlayLoop(AudioSource source, SoundsQueue<AudioClip> queue)
	{
		if (source != null && !source.isPlaying && queue.Count > 0)
		{
			AudioClip audioClip = queue.Dequeue();
			Play(source, audioClip);
			// The clip goes back to the tail, so a loop queue of A, B plays A, B, A, B and so on;
			// an empty loop queue does nothing.
			queue.Enqueue(audioClip);
		}
	}

	private void UpdateIndexes()
	{
		foldersIndex = new Dictionary<string, int>();
		string[] folders = manager.Folders;
		foreach (string text in folders)
		{
			// Dictionary.Add throws if manager.Folders lists a name twice.
			foldersIndex.Add(text, manager.GetFolderIndex(text));
		}
	}

	private void Update()
	{
		if (foldersIndex == null)
		{
			OnAwake();
		}
		foreach (KeyValuePair<AudioSource, SoundsQueue<AudioClip>> queue in queues)
		{
			Play(queue.Key, queue.Value);
		}
		foreach (KeyValuePair<AudioSource, SoundsQueue<AudioClip>> loopQueue in loopQueues)
		{
			PlayLoop(loopQueue.Key, loopQueue.Value);
		}
	}
}
