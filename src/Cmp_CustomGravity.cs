/*
 * Adds a downward 20 units per second squared to the rigidbody's velocity each frame, scaled by
 * frame time.
 */
using UnityEngine;

public class Cmp_CustomGravity : ComponentBase
{
    private Rigidbody m_rigidbody;
    Vector3 m_gravity = new Vector3(0, -20, 0);
	
	public override void Initialize( bool firstInit )
	{
        m_rigidbody = playObject.rigidbody;
	}
	
	void Update ()
	{
        m_rigidbody.velocity += Time.deltaTime * m_gravity;
	}
}
