/*
 * Camera sticker whose lead shrinks as the followed object moves from where it was at Initialize.
 * Its height rises by 15% of the object's height above the ground, and rotation and zoom are left
 * as passed in.
 */
using UnityEngine;

public class Cmp_CameraStickerSlow : Cmp_CameraStickerBase
{
    Transform cam;
    Transform selfTransform;
    Vector3 pos;
    float groundPos;
    float deltaHeight;
    private float startX;
    //-------------------------------------------------------------
    #region Overrides
    //-------------------------------------------------------------
    public override void Initialize( bool firstInit )
    {
        base.Initialize( firstInit );
        this.groundPos          = Ground.GetInstance().GetHeighGround();
        deltaHeight             = this.groundPos + Camera.mainCamera.orthographicSize - 1.2f; 
        this.selfTransform      = this.transform;
        
        this.startX             = this.selfTransform.position.x;
        this.cam                = Camera.mainCamera.transform;
    }


    //computing changes
    public override void GetCameraTransformation( ref Vector2 position, ref Quaternion rotation, ref float ZoomFactor )
    {

        this.pos = this.selfTransform.position;
        float dX = this.pos.x - this.startX;
        // The lead is 7 at the start and drops by 0.18 per unit travelled, e.g. after 10 units it
        // is 5.2.
        this.pos.x      += 7.0f - dX * 0.18f;

        float dY    = this.pos.y - this.groundPos;
        // deltaHeight puts the base height 1.2 below ground level plus the orthographic
        // half-height.
        this.pos.y      = this.deltaHeight + 0.15f * ( dY );
        this.pos.z      = -10.0f;
        position        = this.pos;
    }
    //-------------------------------------------------------------
    #endregion
    //=============================================================

}
