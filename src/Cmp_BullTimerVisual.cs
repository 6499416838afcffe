/*
 * Keeps the bull timer's text sprite at a fixed screen column and a fixed world height while the
 * cameras move. Initialize converts screen x 16 through the UI camera once, and Update recomputes
 * only y each frame; Hide disables the sprite.
 */
using UnityEngine;

public class Cmp_BullTimerVisual : ComponentBase, IBullTimer
{
    exSpriteFont textSprite;
    float world_y;
    Vector3 pos;
    Vector3 scr;
    UIComponentCamera cam;
    BullTimer bullTimer;
    
    Transform uiCam;
    Transform mainCam;
    Transform curentTransform;

	public override void Initialize( bool firstInit )
	{
        if( firstInit )
        {
            this.bullTimer = this.playObject as BullTimer;

            this.textSprite = base.GetComponent<exSpriteFont>();
            this.cam        = UIComponentCamera.GetInstance();
            this.uiCam      = this.cam.transform;
            this.curentTransform = this.transform;
            this.mainCam    = Camera.mainCamera.transform;
            
            this.scr = new Vector3 ( 16, 0, 0 );
            this.world_y = Ground.GetInstance().GetHeighGround() + 5.0f;
        }
        
        this.textSprite.enabled = true;
        this.bullTimer.AddListener( this );

        this.pos = this.cam.camera.ScreenToWorldPoint ( this.scr );
        this.Hide();
	}

    #region IBullTimer implementation
    public void Hide()
    {
        this.textSprite.enabled = false;
    }

    public void TickTime( int seconds )
    {
    }
    #endregion
    private void Update()
    {
        float shiftY = this.mainCam.position.y - this.uiCam.position.y;
        
        // Subtracts the main camera's height above the UI camera, e.g. world_y 5 with the main
        // camera 8 units higher puts the sprite at y −3.
        this.pos.y = this.world_y - shiftY;
        this.pos.z = 0;
        this.curentTransform.position   = this.pos;
    }
}
