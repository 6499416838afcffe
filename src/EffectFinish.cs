// Written from its callers: the record (finish) effect in the scene; Fire plays its particle systems.
using UnityEngine;

public class EffectFinish : MonoBehaviour
{
	private static EffectFinish instance;

	private void Awake()
	{
		instance = this;
	}

	public static void Fire()
	{
		if (instance == null)
		{
			return;
		}
		foreach (ParticleSystem ps in instance.GetComponentsInChildren<ParticleSystem>())
		{
			ps.Play();
		}
	}
}
