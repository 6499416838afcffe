/*
 * Attaches a head model to the player and serves as the single emotion target that
 * PlayerEmotionManager drives. Awake clones the serialized head prefab and parents it at zero
 * local offset. Initialize registers this object as the static instance and either relocks or
 * replays the current emotion. The static ReverseHead turns the head with the rotator scheme,
 * optionally after a delay, and returns it after another delay; a static counter lets overlapping
 * requests share one rotation. Emotion changes are forwarded to the head model and to registered
 * IPlayerHeadListener objects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Cmp_PlayerHeadModel : PlayerEmotionManager, IAnimEventListener
{
    #region Constants
    private const string HEAD_ROTATE = "rotate";
    private const string HEAD_RETURN = "return";
    private const string HEAD_RESET = "reset";

    private const string HEAD_EYES_STOP = "dontStop";
    private const string HEAD_EYES_IDLE = "look";
    #endregion

    #region Serialized Variablse
    [SerializeField]
    protected PlayerHeadModel mHead = null;
    [SerializeField]
    private ModelSheme cmp_HeadRotator = null;
    #endregion

    #region Private variables
    /// <summary>
    /// Static handle used by the static ReverseHead and by the coroutines. The most recently
    /// initialized instance replaces it.
    /// </summary>
    private static Cmp_PlayerHeadModel thisRef = null;
    private List<IPlayerHeadListener> listeners = new List<IPlayerHeadListener>();

    /// <summary>
    /// Number of reverse requests still waiting to return. It is static, so all instances share it,
    /// and Initialize sets it back to zero.
    /// </summary>
    private static int headReverseCounter = 0;

    private bool emotionConditionActive;
    #endregion

    #region Unity lifecycle
    void Awake()
    {
        // Skipped outside play mode, so no head is cloned in the editor.
        if (!Application.isPlaying)
        {
            return;
        }

        PlayerEmotionManager.ChangeEmotion(PlayerEmotions.HAPPY);

        // Replaces the prefab reference with the clone, so every later call on mHead acts on the
        // scene copy.
        mHead = GameObject.Instantiate(mHead) as PlayerHeadModel;
		Transform trans = mHead.transform;
		trans.parent = this.transform;
		trans.localPosition = Vector3.zero;
		trans.localRotation = Quaternion.identity;
		trans.localScale = new Vector3(1, 1, 1);
	}
    #endregion

    #region Overide from ComponentBase
    public override void Initialize(bool firstInit)
    {
        thisRef = this;
        PlayerEmotionManager.SetInstance(this);

        if (PlayerEmotionManager.IsEmotionLocked)
        {
            // Relocking goes through LockEmotion, so the Lock event turns the head's emotion
            // conditions off again before the emotion is replayed.
            PlayerEmotionManager.LockEmotion(PlayerEmotionManager.GetCurrentEmotion());
        }
        else
        {
            AnimateEmotion(PlayerEmotionManager.GetCurrentEmotion());
        }

        transform.localScale = new Vector3(1, 1, 1);

		// Clears the shared counter and plays the reset clip so the head starts unturned.
		headReverseCounter = 0;
        if (cmp_HeadRotator != null)
        {
            cmp_HeadRotator.Play(HEAD_RESET);
        }
    }

    public static void ReverseHead(float delay = 2f, float delayBefore = 0f, System.Action onRotate = null, System.Action onReturn = null)
    {
        // Requests are dropped when no instance is registered or its object is inactive.
        if (thisRef != null && thisRef.gameObject.active)
        {
            // With a positive delayBefore, the coroutine waits delayBefore first, and delay
            // becomes its wait before the head returns.
            if (delayBefore > 0f)
            {
                thisRef.StartCoroutine( thisRef.ReverseHeadInternal(delayBefore, delay, onRotate, onReturn) );
            }
            else
            {
                thisRef.ReverseLogic(delay, onRotate, onReturn);
            }
        }
    }

    public override void Deactivate()
    {
        base.Deactivate();
    }
	#endregion

	#region Head reverse
	
	IEnumerator ReverseHeadInternal(float delay, float delayAfter, System.Action onRotate, System.Action onReturn)
	{
		// Turns the relative delay into an absolute Time.time deadline and yields one frame at a
		// time until it passes, so the wait follows scaled time.
		delay += Time.time;
		while (  delay > Time.time )
		{
			yield return null;
		}
		
		if (thisRef != null)
        {
			thisRef.ReverseLogic(delayAfter, onRotate, onReturn);
        }
	}
	
	private void ReverseLogic(float delay, System.Action onRotate, System.Action onReturn)
	{
        if (thisRef.enabled && thisRef.gameObject.active && thisRef.cmp_HeadRotator != null)
		{
            // Only the first outstanding request rotates the head and fires onRotate; overlapping
            // requests just raise the counter and schedule another return. E.g. two calls 1 s
            // apart with delay 2 rotate once and take the count to 2. The head returns at 3 s,
            // when the count reaches 0, and only the second call's onReturn runs.
            if (headReverseCounter < 1)
			{
                if(onRotate != null) onRotate();
				thisRef.cmp_HeadRotator.Play(HEAD_ROTATE);
                if (mHead != null)
                {
                    mHead.PlayEyes(HEAD_EYES_STOP);
                }
			}
			
			headReverseCounter++;
			
			thisRef.StartCoroutine( thisRef.ReturnHeadInternal(delay, onReturn) );
		}
	}
	
	IEnumerator ReturnHeadInternal(float delay, System.Action onReturn)
	{
		delay += Time.time;
		while (  delay > Time.time )
		{
			yield return null;
		}
		
		if (thisRef != null)
        {
			// Each finished wait undoes one increment. The head returns and onReturn runs only for
			// the wait that brings the count below one.
			headReverseCounter--;
			
			if (headReverseCounter < 1 && thisRef.cmp_HeadRotator != null)
			{
				thisRef.cmp_HeadRotator.Play(HEAD_RETURN);
                if(onReturn != null) onReturn();

                if (mHead != null)
                {
                    mHead.PlayEyes(HEAD_EYES_IDLE, 2f);
                }
			}
        }
    }

    #endregion

    #region Base methods
	protected void EmotionConditionsEnable(bool val)
	{
        emotionConditionActive = val;
        // While the emotion is locked, enabling is recorded but not applied to the head, so the
        // head keeps the state the Lock event gave it.
        if (val && PlayerEmotionManager.IsEmotionLocked)
            return;
        
		mHead.RandomEyeEnable( val );
        mHead.EmotionConditionEnable(val);
	}

    protected override void AnimateEmotion(PlayerEmotions emotion)
    {
        mHead.AnimateEmotion(emotion);
        // Listeners are notified after the head animates, with null as the second argument.
        SendEvent(emotion);
    }
    #endregion

    #region IPlayerHeadListener
    public void AddListener(IPlayerHeadListener listener)
    {
        // Duplicates are ignored, so each listener gets one call per emotion change.
        if (listeners.Contains(listener)) return;
        listeners.Add(listener);
    }

    public void RemoveListener(IPlayerHeadListener listener)
    {
        listeners.Remove(listener);
    }

    private void SendEvent(PlayerEmotions emotion)
    {
        // The count is read before the loop, so listeners added during dispatch are not called in
        // this pass.
        for (int i = 0, count = listeners.Count; i < count; i++)
        {
            listeners[i].EmotionEvent(emotion, null);
        }
    }
    #endregion

    #region Emotion manager
    protected override void ManagerEvent(PlayerEmotionManager.EmotionManagerEvent emoEvent)
    {
        switch (emoEvent)
        {
            case PlayerEmotionManager.EmotionManagerEvent.Lock:
                EmotionConditionsEnable(false);
                break;

            case PlayerEmotionManager.EmotionManagerEvent.Unlock:
                EmotionConditionsEnable(true);
                // After unlocking, subclasses can restore an earlier state through
                // PlayPrevEmotionState, which does nothing in this class.
                PlayPrevEmotionState();
                break;
        }
    }

    protected virtual void PlayPrevEmotionState()
    {

    }

    public void AnimEvent(string eventName, ModelSheme mdScheme)
    {
        
    }

    public void AnimCycleEvent(string animName, ModelSheme mdScheme)
    {
       
    }

        #endregion
    }
