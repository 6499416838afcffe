/*
 * Returns the play object to its storage once it is more than 25 units left of the main camera or
 * more than 25 units below it, checked in FixedUpdate.
 */
using UnityEngine;

public class Cmp_Deactivate : ComponentBase 
{
    const float LEFT_LINE   = 25;
    const float BOTTOM_LINE = 25;
    //--------

    Transform cam;
    Transform selfTransform;
    
    //=============================================================
    #region Overrides
    //-------------------------------------------------------------
    public override void Initialize( bool firstInit )
	{
        this.cam            = Camera.mainCamera.transform;
        this.selfTransform  = this.playObject.transform;
    }
    //-------------------------------------------------------------
    #endregion
    //=============================================================

    //-------------------------------------------------------------
	#region FixedUpdateMethods
	//-------------------------------------
    private void FixedUpdate()
    {
        // E.g. with the camera at x 100, an object at x 74 is deactivated and one at 76 is not;
        // either condition alone is enough.
        if ( selfTransform.position.x + LEFT_LINE < cam.position.x || selfTransform.position.y + BOTTOM_LINE < cam.position.y )
        {
            PlayObjectStorage.GetInstance().DeactivatePlayObject( this.playObject );
        }
    }
	//-------------------------------------
	#endregion
	//-------------------------------------------------------------
}
