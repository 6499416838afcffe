using UnityEngine;

/// <summary>
/// Computes the main camera's target each time the controller asks, following a Player or a
/// PlayerSheepRider. Height comes from the rider's collider bottom and drops as speed grows, and
/// tilt depends on whether that height rose or fell since the last call. A horizontal lead ramps up
/// to offset.x and is weakened during a pursuit, while zoom widens with speed and on narrow
/// screens. SetOnLerp switches to a curve-driven blend from the camera position captured at
/// Initialize, and the blend ends by itself.
/// </summary>
public class Cmp_CameraSticker : Cmp_CameraStickerBase
{
    //=============================================================
    #region Constant
    //-------------------------------------------------------------
    private const float SHEEPOCABRA_MUL = 1.2f;
    private const float PURSUIT_MUL = 0.1f;
    //-------------------------------------------------------------
    #endregion
    //=============================================================

    Transform cam;
    Transform selfTransform;
    Vector3 pos;
    float groundPos;
    float deltaHeight;
    float cameraMul = 1.0f;
    private float shiftX  = 7f;
    private float oldY;
    
    Player player;
    PlayerSheepRider sheepRider;
    bool isFirstUpdate;

    //-------------------------------------------------------------
    #region Overrides
    //-------------------------------------------------------------
    public override void Initialize( bool firstInit )
    {
        base.Initialize( firstInit );
        
        if( firstInit )
        {
            if( playObject is Player )
            {
                player = playObject as Player;
            }
            if( playObject is PlayerSheepRider )
            {
                sheepRider = playObject as PlayerSheepRider; 
            }
        }
        
        this.groundPos          = Ground.GetInstance().GetHeighGround();
        deltaHeight             = this.groundPos + 5.8f; 
        this.selfTransform      = this.transform;

        this.cam                = Camera.mainCamera.transform;
        this.oldY               = this.transform.position.y;

        isFirstUpdate = true;

        InitCameraLerpFields();
    }

    public static float shiftXWeightVel;
    private static float shiftXWeight = 1f;
    public void InitRevival()
    {
        shiftX = 0;
    }

    public override void GetCameraTransformation( ref Vector2 position, ref Quaternion rotation, ref float ZoomFactor )
    {
        float velocityCoef = PlayerVelocityInfo.Instance.VelocityCoef;
        // This local shadows the player field: it is the game's current player and supplies only
        // the velocity.
        PlayObject player = GameInfo.GetInstance().Player;
        if( player != null )
        {
            Rigidbody body = player.rigidbody;
            if( body != null )
            {
                // With no rigidbody the shared coefficient is kept; otherwise 8 units/s maps to 0,
                // slower speeds go negative and the result is capped at 2.
                velocityCoef    = Mathf.Min( 
                                        ( body.velocity.x - 8.0f ) / PlayerVelocityInfo.RANGE_VELOCITY, 2
                                    );
            }
        }

        this.pos = this.selfTransform.position;
        if( this.player != null )
        {
            // A higher coefficient lowers the follow point: at 0 it sits 1.5 above the collider
            // bottom, at 1 only 0.5 above.
            this.pos.y = this.player.GetColliderBottom() + ( 1.5f - velocityCoef );
        }
        else if ( this.sheepRider != null )
        {
            this.pos.y = this.sheepRider.GetColliderBottom() + ( 1.5f - velocityCoef );
        }

        float deltaY = this.pos.y - this.oldY;

        // Within ±0.01 of the last height the camera stays level; falling tilts by +2.5 ×
        // coefficient degrees and rising by −2.5 ×, so a fall at coefficient 1 gives 2.5 degrees.
        rotation = Quaternion2DHelper.RotationWithDegrees( deltaY < 0.01f && deltaY > -0.01f ? 0
                : deltaY < 0 ? 2.5f * velocityCoef : -2.5f * velocityCoef
                );
        this.oldY = this.pos.y;

        // The lead grows by CameraSpeed per second up to offset.x, e.g. starting from 0 with speed
        // 3 it reaches 6 after 2 seconds.
        shiftX = Mathf.Min( this.offset.x, shiftX + Time.smoothDeltaTime * PlayerRevival.Instance.CameraSpeed );
        
        // Eases the weight over about half a second toward 1, or toward 1 − PursuitWeight during a
        // pursuit, e.g. 0.6 when PursuitWeight is 0.4.
        shiftXWeight = Mathf.SmoothDamp(shiftXWeight,PursuitController.Enabled?1f - PursuitController.PursuitWeight:1f,ref shiftXWeightVel,0.5f);

        this.pos.x += shiftX * shiftXWeight;

        deltaY = this.pos.y - this.groundPos;

        // Mathf.Lerp clamps its factor, so a coefficient of 2 gives exactly 8.16. With ground 0,
        // follow height 2 and coefficient 0 the result is 5.8 + 0.3 − 1 = 5.1.
        this.pos.y = Mathf.Lerp(this.deltaHeight + ( 1 + velocityCoef ) * 0.15f *  ( this.pos.y
                - this.groundPos ) - 1, 8.16f, velocityCoef * 0.5f );
        //---------------------
        this.pos.z = -10.0f;

        if( this.isFirstUpdate )
        {
            this.isFirstUpdate = false;
        }
        else
        {
            position = this.pos;
        }



        // cameraMul is recomputed only below aspect 1.4; on wider screens it keeps its last value,
        // which starts at 1. E.g. PursuitWeight 0.5 gives 1.15, and a Sheepocabra chase can lift
        // it to 1.2.
        if( CameraControllerNew.Instance.Camera.aspect < 1.4f )
        {
            cameraMul = 1;
            if( Sheepocabra.chaseCount > 0 )
            {
                cameraMul = Mathf.Max( cameraMul, SHEEPOCABRA_MUL );
            }

            if( PursuitController.Enabled )
            {
                cameraMul = Mathf.Max( cameraMul, 1.1f + PursuitController.PursuitWeight * PURSUIT_MUL );
            }
        }

        // Zoom runs from 0.93 at coefficient 0 to 1.07 at 1 and above, then is scaled by the
        // narrow-screen multiplier.
        ZoomFactor = Mathf.Lerp( 0.93f, 1.07f, velocityCoef ) * cameraMul;

        if( this.onLerp )
        {
            position        = this.CalculateLerpPos( this.pos );

            rotation        = Quaternion.identity;
            ZoomFactor      = 1;
        }

    }
    //-------------------------------------------------------------
    #endregion
    //=============================================================
    #region Fields
    //---------------------------------------
    //--------
    [SerializeField]
    private Vector3 offset;
    [SerializeField]
    private float followSpeed;
    [SerializeField]
    private AnimationCurve interpolation;
    //---------------------------------------
    private float interpolationTime;
    private Vector3 cmPos_from;

    private bool onLerp;
    //---------------------------------------
    #endregion
    //=============================================================
    #region UpdateMethods
    //-------------------------------------------------------------
    private void InitCameraLerpFields()
    {
        this.cmPos_from           = this.cam.position;
        this.interpolationTime    = 0;
        this.onLerp               = false;
    }
    //---------------------------------------
    private Vector3 CalculateLerpPos( Vector3 pos )
    {
        Vector3 to = pos;
        to.z = cmPos_from.z;
        this.interpolationTime += Time.deltaTime * this.followSpeed;

        Vector3 cmPosLerp = Vector3.Lerp(this.cmPos_from, to, this.interpolation.Evaluate(this.interpolationTime));

        // Once the curve time reaches 1 the blend stops, later calls follow directly again, and
        // the controller is put back in its Lerp state.
        if( this.interpolationTime >= 1 )
        {
            this.interpolationTime    = 0;
            this.onLerp               = false;
            CameraControllerNew.Instance.SetState( CameraControllerState.Lerp );
        }

        return cmPosLerp;
    }
    //---------------------------------------
    public void SetOnLerp()
    {
        // The start point stays the camera position captured at Initialize; only the curve time is
        // reset here.
        this.onLerp               = true;
        this.interpolationTime    = 0;
        CameraControllerNew.Instance.SetState( CameraControllerState.NoLerp );
    }
    //-------------------------------------------------------------
    #endregion
    //=============================================================
	//-------------------------------------------------------------
}
