/*
 * While playing and while the game isn't paused, emits a particle burst at the last recorded x, y
 * position whenever the object has moved more than distance in the x-y plane. It then records the
 * new position.
 */
using UnityEngine;

public class ParticlePerDistance : MonoBehaviour {
	
	[SerializeField]
	ParticleSystem	particleEffect;
	[SerializeField]
	float			
		distance;
	float			
		sqrtDistance;
	[SerializeField]
	int				
		count;
	
	[SerializeField]
	bool ZLocal = false;
	[SerializeField]
	float Z = 0.0f;
	
	Transform	selfTransform;
	
	public bool isPlayng { get; private set; }
	
	Vector2		prevPosition;
	
	void Awake()
	{
		selfTransform = transform;
		// Holds distance squared so it can be compared with sqrMagnitude without a square root.
		// Distance 0.5 gives 0.25, so a 0.6 move (0.36) emits.
		sqrtDistance = distance * distance;
	}

	/// <summary>
	/// Run the particle effect.
	/// </summary>
	public void Play()
	{
		isPlayng = true;
		prevPosition = selfTransform.position;
	}
	
	public void Stop()
	{
		isPlayng = false;
	}

	void Update () {
		if (isPlayng && Time.timeScale != 0) {
			Vector2 nextPos = selfTransform.position;
			float dist = (prevPosition - nextPos).sqrMagnitude;
			
			if (dist > sqrtDistance) {
				float Z = this.Z;
				
				if (ZLocal)
					Z = selfTransform.position.z;
				
				ParticleEffectManager.EmitParticle(particleEffect, count, 
					new Vector3(prevPosition.x, prevPosition.y, Z));
				
				prevPosition = nextPos;
			}
		}
	}
}
