/*
 * Arrow sprite that PlayerExtenser shows, moves and rotates while the player aims. Initialize
 * caches the transform and hides the sprite.
 */
using UnityEngine;

public class PlayerArrow : ComponentBase
{
    [SerializeField]
    private exSprite sprite;
    private Transform selfTrasform;
	
    public void SetSpriteEnabled(bool isEnabled)
    {
        sprite.enabled = isEnabled;
        // Both the component and its renderer are toggled, so the sprite is hidden from each.
        sprite.renderer.enabled = isEnabled;
    }

    public void SetRotation2D(float angleInDegrees)
    {
        selfTrasform.localRotation = Quaternion2DHelper.RotationWithDegrees(angleInDegrees);
    }

    public void SetPositionLocal(float x, float y)
    {
        // Keeps the current z, so only the 2D position changes.
        this.selfTrasform.localPosition = new Vector3(x, y, this.selfTrasform.localPosition.z);
    }
    public Transform SelfTransform { get { return selfTrasform; } }

    public override void Initialize(bool firstInit)
    {   
        if(firstInit)
        {
            selfTrasform = this.transform;
        }
        selfTrasform = this.transform;
		SetSpriteEnabled(false);
    }



    void Update()
    {

       
    }

    public override void Deactivate()
    {
        base.Deactivate();
    }
}
