/*
 * Drives the bull man's model animations and its death layering. The first Initialize caches the
 * child model, subscribes to the fall animation's landing event and takes the owning BullMan.
 * Every Initialize then registers this visual with that BullMan and starts the idle animation. Die
 * plays the fall and moves to the dead drawing layer, MakeAngry plays the hit, and the landing
 * event spawns dust near the feet.
 */
using UnityEngine;

public class BullManVisual : Cmp_VisualBase, IAnimEventListener, IBullMan
{
    //=============================================================
    #region Constants
    //-------------------------------------------------------------
    //---- model shame ------------
    const string ANIM_FALL_BACK     = "fall";
    const string ANIM_HIT_BACK      = "hit";
    const string ANIM_IDLE_BACK     = "idle";
    //---- model scheme anim evens -------
    const string EVENT_LANDGROUND   = "landground";
    //---- childrens -------
    const string MODEL_BULLMAN     = "mdlBullMan";
    //-------------------------------------------------------------
    #endregion
    //=============================================================
    #region Components
    //-------------------------------------------------------------
    private ModelSheme m_mdlBullMan;
    private BullMan m_bullMan;
    private Transform self;
	//-------------------------------------------------------------
    #region Overrides
    //---------------------------------------------------------
	public override void Initialize( bool firstInit )
    {
        base.Initialize( firstInit );

        if( firstInit )
        {

            this.self = this.transform;

            // The child must exist and carry a ModelSheme, otherwise this chain throws on the
            // first Initialize.
            this.m_mdlBullMan = this.self
                               .FindChild( MODEL_BULLMAN )
                               .GetComponent<ModelSheme>();
            
            this.m_mdlBullMan.AddEvent( EVENT_LANDGROUND, ANIM_FALL_BACK, this );

            this.m_bullMan = this.playObject as  BullMan;
        }
        // Runs on every Initialize, not only the first, so the BullMan is told about this visual
        // each time the object is reused.
        this.m_bullMan.AddListener( this );
        this.m_mdlBullMan.Play ( ANIM_IDLE_BACK );
	}
    #region IKillerInformator implementation
    public void Die()
    {
        this.m_mdlBullMan.Play( ANIM_FALL_BACK );
        // SetDeadLayer changes the layer only while the visual is still live and allowed to die,
        // so a repeated Die replays the animation without re-layering.
        this.SetDeadLayer();
    }
    #endregion
    
    #endregion Overrides
    #region IBullMan implementation
    //---------------------------------------------------------
    public void MakeAngry()
    {
        this.m_mdlBullMan.Play( ANIM_HIT_BACK );
    }
            
    #endregion IBullMan implementation
    //-------------------------------------------------------------
    #region IAnimEventListener implementation
    //-----------------------
	public void AnimEvent( string eventName, ModelSheme mdScheme )
    {
        if( eventName == EVENT_LANDGROUND )
        {
            Vector3 effPos = this.self.position;
            // Moves the splash one unit along x and 1.5 units down, e.g. (10, 3) becomes (11,
            // 1.5).
            effPos.x++;
            effPos.y -= 1.5f;
            EffectManager.Instance.SpawDustSplash( effPos, 0.02f );
        }
    }
    //------------------------------------------
    public void AnimCycleEvent( string animName, ModelSheme mdScheme)
    {
    }
    //------------------------------------------
	#endregion IAnimEventListener implementation
    //=============================================================
    #endregion
    //=============================================================

}
