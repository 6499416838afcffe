/*
 * Plays feedback sounds for multiplier points. AddPoint cycles through three combo clips, each on
 * its own audio source, and raises the volume with the streak. Update resets the streak after 3
 * seconds without points. Awake must run before AddPoint, because it sets Instance and fills the
 * clip array.
 */
using UnityEngine;

public class MultiplierSounds : MonoBehaviour
{
	private int pointCount;

	private float time;

	private static readonly string[] COMBO_SOUND = new string[3] { "Combo/Sounds/combo_8", "Combo/Sounds/combo_9", "Combo/Sounds/combo_10" };

	private static readonly AudioClip[] combo_sound = new AudioClip[COMBO_SOUND.Length];

	public static MultiplierSounds Instance { get; private set; }

	public void AddPoint()
	{
		pointCount++;
		// For example, point 1 plays on AudioSourceCombo9, point 2 on AudioSourceCombo10 and point
		// 3 on AudioSourceCombo. Volume grows by 0.2 per point, so it reaches 1 at 5 points.
		int index = pointCount % COMBO_SOUND.Length;
		SoundsPlayer.Instance.PlayClip(index < 1 ? ObjectsSourcesStorage.Instance.AudioSourceCombo : ((index == 1) ? ObjectsSourcesStorage.Instance.AudioSourceCombo9 : ObjectsSourcesStorage.Instance.AudioSourceCombo10), combo_sound[index], QueueType.NotEnqueueForce);
		AudioSource audioSourceCombo = ObjectsSourcesStorage.Instance.AudioSourceCombo;
		float volume = Mathf.Lerp(0f, 1f, (pointCount > 5) ? 1f : ((float)pointCount * 0.2f));
		ObjectsSourcesStorage.Instance.AudioSourceCombo10.volume = volume;
		ObjectsSourcesStorage.Instance.AudioSourceCombo9.volume = volume;
		audioSourceCombo.volume = volume;
		time = 0f;
		// Streaks longer than 5 points also play the applause that a level-up plays.
		if (pointCount > 5)
		{
			LongApplause();
		}
	}

	public void AddMulty()
	{
		LongApplause();
	}

	private void LongApplause()
	{
		SoundsPlayer.Instance.PlayClip(ObjectsSourcesStorage.Instance.AudioSourceStadium, SoundsManager.Instance.GetRandomClipFromFolder("Combo/End"), QueueType.NotEnqueueForce);
		// Resets ComboManager's stadium timer so it restarts with this applause.
		ComboManager.GetInstance().StadiumTime = 0f;
	}

	private void Update()
	{
		time += Time.deltaTime;
		if (time > 3f)
		{
			pointCount = 0;
		}
	}

	private void Awake()
	{
		Instance = this;
		for (int i = 0; i < COMBO_SOUND.Length; i++)
		{
			combo_sound[i] = SoundsManager.Instance[COMBO_SOUND[i]];
		}
	}
}
