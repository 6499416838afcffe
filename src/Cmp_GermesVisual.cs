/*
 * Plays the character's animations and sounds for the control. Sound folder indexes are cached in
 * static fields on first use, with -2 meaning not yet looked up. The first flyout spawns a copy of
 * the puk model, which registers this component for its cycle event and is destroyed when that
 * cycle ends.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Component for view of germes
/// </summary>
public class Cmp_GermesVisual : ComponentBase, IAnimEventListener
{
    #region consts
    private const string FIRST_VIEW_SOUNDS = "Hermes/FirstVeiw";
    private const string STOMACH_SOUNDS = "Hermes/Stomach";

    private const string ANIM_FLY_NAME = "fly";
    private const string ANIM_RUNAWAY_NAME = "runAway";
    private const string ANIM_FLYAWAY_NAME = "flyoutStart";
    private const string ANIM_BEATEN_NAME = "beaten";

    private const string ANIM_PUK = "puk";
    #endregion

    #region serialized fields

    [SerializeField]
    private ModelSheme m_germesBody;

    [SerializeField]
    private ModelSheme m_puk;

    public override void Initialize(bool firstInit)
    {   
        // Shared static cache, so the folder lookup happens once across all instances.
        if (firstViewIndex == -2)
        {
            firstViewIndex = SoundsManager.Instance.GetFolderIndex(FIRST_VIEW_SOUNDS);
        }
        if (stomachIndex == -2)
        {
            stomachIndex = SoundsManager.Instance.GetFolderIndex(STOMACH_SOUNDS);
        }
        // Starts on the fly animation and plays a stomach sound.
        FlyAway(false);
    }

    public void Fly()
    {
        m_germesBody.Play(ANIM_FLY_NAME);
    }

    public void Beaten()
    {
        m_germesBody.Play(ANIM_BEATEN_NAME);
    }

    static int firstViewIndex = -2;
    static int stomachIndex = -2;
    public void FlyAway(bool firstFly = false)
    {
        if (firstFly)
        {
            m_germesBody.Play(ANIM_FLYAWAY_NAME);

            // A new copy is made on each first flyout, and its cycle event later destroys it in
            // AnimCycleEvent.
            ModelSheme puk = (ModelSheme)Instantiate(m_puk);
            puk.AddCycleEvent(ANIM_PUK, this);

            puk.transform.position = transform.position;

            puk.Play();
        }
        else
        {
            m_germesBody.Play(ANIM_FLY_NAME);            
        }

        // The first flyout plays the first-view sounds and other flights play stomach sounds, both
        // on the same audio source at full volume.
        SoundsPlayer.Instance.PlayFolder(ObjectsSourcesStorage.Instance.AudioSourceSheepHermes, firstFly ? firstViewIndex : stomachIndex, QueueType.NotEnqueueForce);
        ObjectsSourcesStorage.Instance.AudioSourceSheepHermes.volume = 1f;
    }

    public void Stop()
    {
        m_germesBody.CurAnimStop();
    }

    /// <summary>
    /// The first named object of the body model is used as the coin emit point by the control.
    /// </summary>
    public Transform GetCoinEmmiterPoint()
    {
        Transform[] names = m_germesBody.GetNamedObjects();
        return names[0];
    }

    public void AnimEvent(string eventName, ModelSheme mdScheme)
    {

    }

    /// <summary>
    /// Removes the puk copy when its animation cycle ends.
    /// </summary>
    public void AnimCycleEvent(string animName, ModelSheme mdScheme)
    {
        switch (animName)
        {
            case ANIM_PUK:
                Destroy(mdScheme.gameObject);
                break;
        }
    }
    #endregion
}
