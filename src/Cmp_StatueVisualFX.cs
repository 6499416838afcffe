/*
 * Spawns one dust splash at the centre point once the rigidbody is tilted and has nearly stopped
 * spinning, then disables itself until the next Initialize.
 */
using UnityEngine;

/// <summary>
/// Дополнительные эффекты
/// </summary>
public class Cmp_StatueVisualFX : ComponentBase
{
    [SerializeField]
    private Transform center;
    [SerializeField]
    private Rigidbody rigidBody;

    public override void Initialize(bool firstInit = false)
    {
        enabled = true;
    }

    void Update()
    {
        if (rigidBody.rotation.eulerAngles.z != 0)
        {
            // Truncating the z angular velocity times 100 counts anything below 0.01 in magnitude
            // as stopped; for example, 0.0099 gives 0.
            if (( int )(rigidBody.angularVelocity.z * 100) == 0)
            {
                EffectManager.Instance.SpawDustSplash(center.position, 0.026f, null, true);
                enabled = false;
            }
        }
    }

}
