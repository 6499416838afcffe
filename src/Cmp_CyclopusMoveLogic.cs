/*
 * Makes the cyclopus run: every LateUpdate calls Run with RUN_SPEED, which is 9 by default.
 */
using UnityEngine;

public class Cmp_CyclopusMoveLogic : ComponentBase
{

    /// <summary>
    /// Public, so it is serialized and can be tuned per instance in the inspector.
    /// </summary>
    public float RUN_SPEED = 9;
    
    Cyclopus cyclopus;
    Transform selfTransform;
    Rigidbody selfRigidBody;
    //=============================================================
    #region Overrides
    //-------------------------------------------------------------
    public override void Initialize( bool firstInit )
    {
        if( firstInit )
        {
            this.cyclopus               = this.playObject as Cyclopus;
            this.selfTransform          = this.transform;
            this.selfRigidBody          = this.cyclopus.rigidbody;
        }
    }
    #endregion
    private void LateUpdate()
    {
        this.cyclopus.Run( RUN_SPEED );
    }
}
