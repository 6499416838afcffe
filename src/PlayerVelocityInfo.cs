/*
 * A lazily created singleton that turns a speed coefficient in [0,1] into the player's velocity.
 * It remembers a previous peak, so regained speed grows faster by PlayerRevival's PlayerAccel
 * until that peak is reached again.
 */
using UnityEngine;

public class PlayerVelocityInfo
{
	private static PlayerVelocityInfo m_instance = null;
	public static float MAX_VELOCITY {get{return MAX_VELOCITY_INTERNAL + PropertiesResolverPlayer.ValueAdditionalVelocity;}}
	public const float MIN_VELOCITY = 8.0f;
	private const float MAX_VELOCITY_INTERNAL = 16.5f;
	public static float RANGE_VELOCITY{get{return MAX_VELOCITY - MIN_VELOCITY;}}

	private float m_coef = 0.0f;
	private float m_last_coef = 0.0f;
	private float m_absolute_coef = 1.0f;

	public float VelocityCoef { get{return m_coef;} set{m_coef = Mathf.Min(1.0f, Mathf.Max(0.0f, value));} }
	public float AbsoluteCoef { get{return m_absolute_coef;} set{m_absolute_coef = Mathf.Min(1.0f, Mathf.Max(0.0f, value));} }

	public static PlayerVelocityInfo Instance { 
		get {
			if (m_instance == null) {
			    m_instance = new PlayerVelocityInfo ();
			}
		    return m_instance; 
		}
	}

	public float GetVelocity(){
		// The base-2 log maps coef 0 to MIN_VELOCITY and coef 1 to MAX_VELOCITY. With no extra
		// velocity, coef 0.5 gives 8 + 8.5 × 0.585 ≈ 12.97, and the result is multiplied by
		// AbsoluteCoef.
		return (MIN_VELOCITY + RANGE_VELOCITY * Mathf.Log (m_coef + 1.0f) / Mathf.Log(2.0f)) * m_absolute_coef;		
	}

	public void SetLastCoef(float startCoef)
	{
		// Keeps the highest coefficient reached, then caps the current one at startCoef.
		if (m_last_coef < m_coef)
		{
			m_last_coef = m_coef;
		}
		if (m_coef > startCoef)
		{
			m_coef = startCoef;
		}
	}

	public void AlgebraicallyIncreaseCoef(float increase)
	{
		if (m_coef < m_last_coef) {
			m_coef += increase*2.0f*PlayerRevival.Instance.PlayerAccel;			
		}
		else
		{
			m_coef += increase*2.0f;
		}
		CheckCorrectCoef();
	}

	public void GeometricallyIncreaseCoef(float increase)
	{
		if (m_coef < m_last_coef) {
			m_coef *= increase*PlayerRevival.Instance.PlayerAccel;			
		}
		else
		{
			m_coef *= increase;
		}
		CheckCorrectCoef();
	}

	private PlayerVelocityInfo()
	{
		m_coef = 0.0f;
	}

	private void CheckCorrectCoef()
	{
		if (m_coef < 0.0f)
		{
		   m_coef = 0.0f;
		}
		else if (m_coef > 1.0f)
		{
			m_coef = 1.0f;
		}

		// Once the coefficient is back at the peak, the peak is cleared, which ends the boosted
		// growth.
		if (m_coef >= m_last_coef) {
			m_last_coef = 0.0f;
		}
	} 
}
