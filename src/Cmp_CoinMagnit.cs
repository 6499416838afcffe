/*
 * Always-on coin magnet with a 7-unit radius: each Update pulls every coin found on the coin layer
 * toward this object by a per-frame step.
 */
using UnityEngine;

public class Cmp_CoinMagnit : ComponentBase {

    const float m_radius = 7.0f;
    const float m_inv_radius = 0.14285715f; // 1/m_radius

    readonly int m_layerMask = 1 << LayerMask.NameToLayer("_obstacles/Coin");

	public override void Initialize(bool firstInit)
    {
	}
	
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
            // The sweep extends 1 unit along z, so this test drops hits beyond 7; a coin 3.5 away
            // moves 0.5 units.
            if (distance <= m_radius)
                hit.transform.Translate(direction.normalized * (1.0f - distance * m_inv_radius));
        }
    }
}
