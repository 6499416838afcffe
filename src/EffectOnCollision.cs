/*
 * When a collision's tag passes the filters, emits a particle burst 5 units further along z from
 * this object. Update then keeps emitting about every 0.125 s until 0.5 s have passed, when the
 * component disables itself again.
 */
using UnityEngine;

public class EffectOnCollision : MonoBehaviour {
	
	[SerializeField]
	ParticleSystem	effect;
	[SerializeField]
	int				pCount = 0;
	
	[SerializeField]
	string[]		tag_exclude	= null;
	[SerializeField]
	string[]		tag_only	= null;
	
	float 		elapsedLocalTime = 0;
	float 		elapsedTime = 0;
	
	Transform 	selfTrans = null;
	int tag_exclude_length = 0;
	int tag_only_length = 0;
	
	void Awake()
	{
		selfTrans = transform;
		
		tag_exclude_length	= tag_exclude.Length;
		tag_only_length		= tag_only.Length;
		
		
		// Update stays off until a qualifying collision enables it.
		enabled = false;
	}
	
	void OnCollisionEnter(Collision other)
	{
		// Any excluded tag wins over tag_only, and an empty tag_only list lets every remaining tag
		// through.
		for (int i = 0; i < tag_exclude_length; i++)
			if (other.gameObject.CompareTag(tag_exclude[i]))
				return;
		
		bool tag_only_checked = false;
		
		for (int i = 0; i < tag_only_length; i++)
			if (other.gameObject.CompareTag(tag_only[i])) {
				tag_only_checked = true;
				break;
			}
		
		if (tag_only_length == 0) tag_only_checked = true;
		
		if (tag_only_checked) {
			EmitEffect();
			enabled = true;
		}
	}
	
	void Update()
	{
		elapsedLocalTime += Time.deltaTime;
		elapsedTime += Time.deltaTime;
		
		if (elapsedLocalTime > 0.125f) {
			EmitEffect();
			elapsedLocalTime = 0;
		}
		
		if (elapsedTime > 0.5f) {
			enabled = false;
			elapsedTime = 0;
		}
	}
	
	private void EmitEffect()
	{
		Vector3 pos = selfTrans.position;
		pos.z += 5.0f;
		
		ParticleEffectManager.EmitParticle(effect, pCount, pos);
	}
}
