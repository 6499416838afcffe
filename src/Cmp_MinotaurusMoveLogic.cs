/*
 * Drives the minotaur forward at a fixed run speed every LateUpdate. Minotaurus.Run decides the
 * actual velocity and collision layer.
 */
using UnityEngine;

public class Cmp_MinotaurusMoveLogic : ComponentBase {
	
    private Minotaurus minotaurus;
    private Transform selfTransform;
    private Rigidbody selfRigidBody;

    public float RUN_SPEED = 9.0f;


    public override void Initialize(bool firstInit)
    {
        if (firstInit)
        {
            this.minotaurus = this.playObject as Minotaurus;			
            this.selfTransform = this.transform;
            this.selfRigidBody = minotaurus.rigidbody;
        }
    }


	private void LateUpdate()
    {
        minotaurus.Run(RUN_SPEED);
    }
}
