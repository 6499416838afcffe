/*
 * Plays a helmet impact sound when the Helmet it listens to reports a ground landing. Plays are at
 * least half a second apart and limited to sixteen per Initialize.
 */
using UnityEngine;

public class Cmp_HelmetSounds : ComponentBase, IHelmet
{
	//---------------------------------------------------------------------------
	static int helmetIndex = -2;
	AudioSource source;
	private const string SOUNDS_HELMET = "Helmet";

	int soundsCount;

	float interval = 0.5f, lastPlay = 0.5f;

	//.........................................

	// override
	public override void Initialize(bool firstInit)
	{
		soundsCount = 0;

		if (firstInit) return;

		gameObject.GetComponent<Helmet>().AddListener(this);
		// -2 marks the static index as unresolved, so the folder lookup runs once and every
		// instance shares the result.
		if (helmetIndex == -2) helmetIndex = SoundsManager.Instance.GetFolderIndex(SOUNDS_HELMET);
		source = gameObject.AddComponent<AudioSource>();
	}

	public void LandGround()
	{
		// soundsCount resets to zero on every Initialize, and plays happen while it is 0 to 15, so
		// each activation gets 16 plays.
		if (soundsCount > 15) return;
		if (lastPlay > interval)
		{
			SoundsPlayer.Instance.PlayFolder(source, helmetIndex, QueueType.NotEnqueueForce);
			lastPlay = 0;
			soundsCount++;
		}
	}

	public void OnStayGround()
	{

	}

	void Update()
	{
		lastPlay += Time.deltaTime;
	}
}
