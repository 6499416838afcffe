/*
 * Starts the minotaur's run animation and registers this component for its cycle events. Both
 * event handlers are empty, so the registration has no visible effect.
 */
using UnityEngine;

public class Cmp_MinotaurusVisual : Cmp_VisualBase, IAnimEventListener
{
    private const string ANIM_RUN = "run";

    [SerializeField]
    private ModelSheme minotaurusModel;

    public override void Initialize(bool firstInit)
    {
        base.Initialize(firstInit);
        if (firstInit)
        {
            // The listener is added only on first init, so reusing the object does not register it
            // twice.
            this.minotaurusModel.AddCycleEvent(ANIM_RUN, this);
        }

        minotaurusModel.Play(ANIM_RUN);
    }
	

    public void AnimEvent(string eventName, ModelSheme mdScheme)
    {
    }


    public void AnimCycleEvent(string animName, ModelSheme mdScheme)
    {
    }
}
