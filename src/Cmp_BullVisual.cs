/*
 * Plays the fly animation on the child model "mdlBull" when the Bull reports Fly. It registers
 * once, on the first initialization.
 */
using UnityEngine;

public class Cmp_BullVisual : Cmp_VisualBase,IBull
{
    const string MODEL_BULL_NAME = "mdlBull";
    const string ANIM_FLY = "fly";
	
    private ModelSheme m_mdlBody;
	
    private Bull m_bull;
	
    public override void Initialize(bool firstInit)
    {
        base.Initialize(firstInit);
		
        if(firstInit)
        {
            m_mdlBody = transform.FindChild(MODEL_BULL_NAME).GetComponent<ModelSheme>();
			m_bull = playObject as Bull;
			
			m_bull.AddListener(this);
        }
    }
    
	public void Fly()
	{
		if(!m_mdlBody.IsPlaying(ANIM_FLY))
            m_mdlBody.Play(ANIM_FLY);
	}
}
