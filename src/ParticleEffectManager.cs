// Written from its callers: emits particles of a particle system prefab at a place, through one kept instance per prefab.
using System.Collections.Generic;
using UnityEngine;

public static class ParticleEffectManager
{
	private static readonly Dictionary<ParticleSystem, ParticleSystem> instances = new Dictionary<ParticleSystem, ParticleSystem>();

	public static void EmitParticle(ParticleSystem prefab, int count, Vector3 position)
	{
		if (prefab == null)
		{
			return;
		}
		ParticleSystem ps;
		if (!instances.TryGetValue(prefab, out ps) || ps == null)
		{
			ps = (ParticleSystem)Object.Instantiate(prefab, position, Quaternion.identity);
			Object.DontDestroyOnLoad(ps.gameObject);
			instances[prefab] = ps;
		}
		ps.transform.position = position;
		ps.Emit(count);
	}
}
