/*
 * Pulls nearby coins toward this object while a magnet power-up exists. Initialize enables the
 * component only when the FM_Controller instance and its magnet are present. Each Update finds
 * coins within 3 units and moves each one a step closer.
 */
using UnityEngine;

public class Cmp_CoinMagnetPowerUp : ComponentBase {
    const float m_radius = 3.0f;
    const float m_inv_radius = 0.33333334f; // 1/m_radius

    readonly int m_layerMask = 1 << LayerMask.NameToLayer("_obstacles/Coin");
    
	
	public override void Initialize(bool firstInit)
	{
		if(firstInit)
		{
            marketConstroller = FM_Controller.Instance;
		}
		enabled = marketConstroller!=null && marketConstroller.magnet!=null;
	}
	
	FM_Controller marketConstroller;
	
	void Update()
	{
        if (Time.deltaTime <= 0.0f)
            return;

        Vector3 currentPosition = transform.position;
        // get all coins in circe
        RaycastHit[] hits = Physics.SphereCastAll(currentPosition, m_radius, Vector3.forward, 1.0f, m_layerMask);
        foreach (var hit in hits)
        {
            // move toward player proportional to distance.
            Vector3 direction = currentPosition - hit.transform.position;
            float distance = direction.magnitude;
            if (distance <= m_radius)
                hit.transform.Translate(direction.normalized * (1.0f - distance * m_inv_radius));
        }
	}
}
