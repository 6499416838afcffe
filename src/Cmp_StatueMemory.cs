/*
 * On first initialisation, remembers a statue part's local position, rotation and rigidbody
 * settings; every later initialisation restores them, returning the part to its starting pose.
 */
using UnityEngine;

/// <summary>
/// Memory
/// </summary>
public class Cmp_StatueMemory : ComponentBase
{
    [SerializeField]
    private Rigidbody body;

    private Transform self;

    private Vector3 localPosition;
    private float localRotation;
    private RigidbodyConstraints constraints;
    private float mass;

    public override void Initialize(bool firstInit = false)
    {
        if (firstInit)
        {
            self = transform;
            localPosition = self.localPosition;
            // Rotation is stored as a single radians value through the helper and rebuilt from
            // that value on restore.
            localRotation = Quaternion2DHelper.RadiansFromRotation(self.localRotation);

            if (body != null)
            {
                constraints = body.constraints;
                mass = body.mass;

                // Velocities are cleared only on non-kinematic bodies. The body is put to sleep in
                // either case, so it stays still until it is disturbed.
                if (!body.isKinematic)
                {
                    body.velocity = Vector3.zero;
                    body.angularVelocity = Vector3.zero;
                }

                body.Sleep();
            }
        }
        else
        {
            self.localPosition = localPosition;
            self.localRotation = Quaternion2DHelper.RotationWithRadians(localRotation);

            if (body != null)
            {
                body.constraints = constraints;
                body.mass = mass;

                if (!body.isKinematic)
                {
                    body.velocity = Vector3.zero;
                    body.angularVelocity = Vector3.zero;

                }

                body.Sleep();
            }
        }
    }
}
