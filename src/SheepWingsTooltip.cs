/*
 * Keeps a wing sprite swinging back and forth, optionally rocks a rotation point, and optionally
 * bobs a tooltip around its rest position. Awake stores the tooltip's rest position and whether
 * the rotation point is mirrored. Update does all the motion, and only while the sprite is
 * enabled.
 */
using UnityEngine;
using ex2D;

public class SheepWingsTooltip : MonoBehaviour
{
    [SerializeField] private bool needTooltipControl;
    [SerializeField] private Transform tooltip;
    [SerializeField] private Transform rotationPoint;
    [SerializeField] private bool closeWing;

    private Transform selfTransform;
    private Vector3 normalPos;
    private exSprite sprite;
    private float angle;
	private bool leftWings;
	
	/// <summary>
	/// These swing limits are per instance, and their sign flips each time the rotation reaches its
	/// target, which makes the motion reverse.
	/// </summary>
	private float MAX_EULER = 20f;
	private float MAX_SHEEP_ROTATION = 5f;

	private float radius = .1f;

    public bool NeedTooltipControl 
    { 
        get { return this.needTooltipControl; } 
        set { this.needTooltipControl = value; } 
    }    

    private void Awake()
    {
        if (this.tooltip != null)
        {
            normalPos = this.tooltip.localPosition;
        }       
        this.selfTransform = this.transform;
		
		// A nonzero y component in the quaternion is treated as a mirrored wing, and the targets
		// below keep a 180 degree y turn for it.
		this.leftWings = rotationPoint.localRotation.y != 0;
        
        this.sprite = this.GetComponent<exSprite>();
    }

    private void Update()
    {
        if (!this.sprite.enabled)
        {
            return;
        }

        if (this.selfTransform.localRotation == Quaternion2DHelper.RotationWithDegrees(this.selfTransform.localRotation.z + MAX_EULER))
        {
            MAX_EULER *= -1;
        }
        
        // Each frame the rotation turns at most 240 times the fixed timestep degrees toward the
        // target.
        this.selfTransform.localRotation = Quaternion.RotateTowards(this.selfTransform.localRotation, Quaternion2DHelper.RotationWithDegrees(this.selfTransform.localRotation.z + MAX_EULER), 240f * Time.fixedDeltaTime);

        if(closeWing)
        {
            if(rotationPoint.localRotation == Quaternion.Euler(0f, leftWings ? 180f : 0f, rotationPoint.localRotation.z + MAX_SHEEP_ROTATION))
            {
                MAX_SHEEP_ROTATION *= -1;
            }

            // The step is Sin(5 × fixedDeltaTime) degrees; with a timestep of 0.02 that is about
            // 0.1 degree per frame.
            rotationPoint.localRotation = Quaternion.RotateTowards(
                rotationPoint.localRotation,
                Quaternion.Euler(0f, leftWings ? 180f : 0f, rotationPoint.localRotation.z + MAX_SHEEP_ROTATION),
                Mathf.Sin(5f * Time.fixedDeltaTime));
        }

        if (!this.needTooltipControl || this.tooltip == null)
        {
            return;
        }

        // The offset is the up vector rotated by angle and scaled by radius × sin(4 × angle in
        // radians). At angle 22.5 the sine is 1, giving the full 0.1 offset; the tooltip's current
        // z is kept.
        this.angle += Time.fixedDeltaTime * 8f;
        this.angle %= 360f;

        this.normalPos.z = this.tooltip.localPosition.z;
        this.tooltip.localPosition = Matrix4x4.TRS(Vector3.zero, Quaternion2DHelper.RotationWithDegrees(angle), Vector3.one).MultiplyVector(new Vector3(0f, 1f, 0f)) * (this.radius * Mathf.Sin(4f * this.angle / 180f * Mathf.PI)) + this.normalPos;
    }
}
