/*
 * Plays the fly animation on the child model "mdlBull" on every initialization of the fallen bull.
 * It does not restart the animation if it is already playing.
 */
using UnityEngine;
public class Cmp_BullFalledVisual : Cmp_VisualBase
{
    const string MODEL_BULL_NAME = "mdlBull";
    const string ANIM_FLY = "fly";
    
    private ModelSheme m_mdlBody;
	
	
    public override void Initialize(bool firstInit)
    {
        base.Initialize(firstInit);
		
        if(firstInit)
        {
            m_mdlBody = transform.FindChild(MODEL_BULL_NAME).GetComponent<ModelSheme>();
        }
		
		Fall();
    }
    
	public void Fall()
	{
		if(!m_mdlBody.IsPlaying(ANIM_FLY))
            m_mdlBody.Play(ANIM_FLY);
	}
}
