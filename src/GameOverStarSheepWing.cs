/*
 * Keeps a wing flapping. Each Update turns the wing toward an offset of MAX_EULER degrees by at
 * most 240 * speedCoef * fixedDeltaTime, and negates the offset when the target is reached.
 */
using UnityEngine;

public class GameOverStarSheepWing : MonoBehaviour
{
	private const float NORMAL_MAX_EULER = 20.0f;
	
	
	private float MAX_EULER = NORMAL_MAX_EULER;

	private float speedCoef = 1.0f;
	
	public bool Happy
	{
		set
		{
			if (value)
			{
				speedCoef = 1.0f;
				MAX_EULER = NORMAL_MAX_EULER * transform.localScale.x;
			}
			else
			{
				// A sad wing uses a fifth of the speed and (20 - 6) = 14 degrees, scaled by x just
				// like the happy case.
				speedCoef = 0.2f;
				MAX_EULER = (NORMAL_MAX_EULER - 6.0f) * transform.localScale.x;
			}
		}
	}
	
	private void Update()
	{
		if (transform.localRotation == Quaternion2DHelper.RotationWithDegrees(transform.localRotation.z + MAX_EULER))
		{
			MAX_EULER *= -1;
		}
		
		transform.localRotation = Quaternion.RotateTowards(
			transform.localRotation, 
			Quaternion2DHelper.RotationWithDegrees(transform.localRotation.z + MAX_EULER), 
			240.0f * speedCoef *Time.fixedDeltaTime);	
	}
}
