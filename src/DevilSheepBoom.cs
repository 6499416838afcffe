// Written from its callers: the burst left by a kicked devil sheep; Play starts its particles and it goes back to the pool after its lifetime.
using UnityEngine;

public class DevilSheepBoom : PlayObject
{
	[SerializeField]
	private float lifeTime = 1f;

	public override string GetKeyName()
	{
		return "_minigame/DevilSheepBoom";
	}

	public override void Play()
	{
		foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
		{
			ps.Play();
		}
		PlayObjectStorage.GetInstance().DeactivatePlayObject(this, lifeTime);
	}
}
