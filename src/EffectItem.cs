// Written from its callers: a glow effect: plays or stops its particle systems and shows or hides its renderers.
using UnityEngine;

public class EffectItem : MonoBehaviour
{
	public void PlayEffect()
	{
		Set(true);
	}

	public void StopEffect()
	{
		Set(false);
	}

	void Set(bool on)
	{
		foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true))
		{
			if (on)
				ps.Play();
			else
				ps.Stop();
		}
		foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
			r.enabled = on;
	}
}
