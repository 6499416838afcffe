/*
 * Drives a manikin model: it runs by default, jumps whenever a helmet is set, and returns to
 * running when the jump's cycle event fires. The cycle listener is registered in Start.
 */
using UnityEngine;

public class SolrizoManikin : MonoBehaviour, IAnimEventListener {

    public const string ANIM_NAME_RUN = "run";
    public const string ANIM_NAME_JUMP = "jump";

    [SerializeField]
    private ModelSheme manikinModel;
    [SerializeField]
    private OutfitLinker outfitHelmetLinker;

    [SerializeField]
    private OutfitItem item;

    void Start () {
        manikinModel.AddCycleEvent(ANIM_NAME_JUMP, this);
        manikinModel.Play(ANIM_NAME_RUN);
    }
	
    public void SetHelmet(OutfitItem item)
    {
        // The jump plays once per helmet change; AnimCycleEvent switches back to run.
        outfitHelmetLinker.SetOutfitInstance(item);
        manikinModel.Play(ANIM_NAME_JUMP);
    }

    public void PlayAnimation(string animationName)
    {
        // Plays only when the model has an animation with that name.
        manikinModel.PlayIfAnimationExist(animationName);
    }

    public void SetShader(Shader shader)
    {
        manikinModel.SetShader(shader);
    }

    #region IAnimEventListener implementation
    public void AnimEvent (string eventName, ModelSheme mdScheme)
    {
        
    }

    /// <summary>
    /// Jump is the only animation registered for cycle events here; its event restarts the run.
    /// </summary>
    public void AnimCycleEvent (string animName, ModelSheme mdScheme)
    {
        switch (animName)
        {
            case ANIM_NAME_JUMP:
                manikinModel.Play(ANIM_NAME_RUN);
                break;
        }
    }
    #endregion
}
