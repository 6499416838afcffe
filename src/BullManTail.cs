/*
 * Rocks this transform between −2 and +2 degrees at a constant angular speed, clamping the angle
 * and reversing direction whenever it passes a bound.
 */
using UnityEngine;

public class BullManTail : MonoBehaviour 
{
    //=============================================================
    #region SetUp
    //-------------------------------------------------------------
    private const float ANGLE_RANGE         = 2.0f;
    private const float TIME                = 0.3f;
    /// <summary>
    /// The two negatives cancel, so this is 2 / 0.3 ≈ 6.67 degrees per second, and one 4-degree
    /// sweep between the bounds takes 0.6 seconds.
    /// </summary>
    private const float ANGLE_RANGE_DIV_TIME     = -ANGLE_RANGE / -TIME;
    private Transform selfTransform;
    private float angle;
    private float angleSpeed;
    //-------------------------------------------------------------
    private void Awake()
    {
        this.angle = 0.0f;
        this.angleSpeed = ANGLE_RANGE_DIV_TIME;
        this.selfTransform = this.transform;
    }
    private void Update()
    {
        // The bound test runs before the step, so the rotation applied this frame can exceed ±2
        // degrees by up to one frame's step before the next frame clamps it.
        if (this.angle > ANGLE_RANGE)
        {
            this.angleSpeed = -ANGLE_RANGE_DIV_TIME;
            this.angle = ANGLE_RANGE;
        }
        else if (this.angle < -ANGLE_RANGE)
        {
            this.angleSpeed = ANGLE_RANGE_DIV_TIME;
            this.angle = -ANGLE_RANGE;
        }

        this.angle += this.angleSpeed * Time.deltaTime;

        this.selfTransform.rotation = Quaternion2DHelper.RotationWithDegrees( this.angle ); 
    }
    //-------------------------------------------------------------
    #endregion
    //=============================================================
}
