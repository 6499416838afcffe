/*
 * Holds the player's emotion as static state and pushes changes to one registered head component
 * and to static listeners. ChangeEmotion records the previous value. Only when an instance is
 * registered does it animate the new emotion and notify listeners. LockEmotion and UnLockEmotion
 * set or clear a lock flag and send Lock or Unlock to the instance.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class PlayerEmotionManager : ComponentBase
{
    public interface IListener
    {
        void OnChangeEmotion(PlayerEmotions next, PlayerEmotions prev);
    }

    protected enum EmotionManagerEvent
    {
        Lock,
        Unlock,
    }

	private static Cmp_PlayerHeadModel instance;
	
	
	private static bool isEmotionLocked = false;
    private static PlayerEmotions currentEmotion;
    private static PlayerEmotions previousEmotion;

    /// <summary>
    /// Static list shared by all callers; duplicates are refused, and both AddListener and
    /// RemoveListener return whether the list changed.
    /// </summary>
    private static List<IListener> listeners = new List<IListener>();

    public static bool AddListener(PlayerEmotionManager.IListener listener)
    {
        if (!listeners.Contains(listener)) {
            listeners.Add(listener);
            return true;
        }
        return false;
    }

    public static bool RemoveListener(PlayerEmotionManager.IListener listener)
    {
        if (listeners.Contains(listener)) {
            listeners.Remove(listener);
            return true;
        }
        return false;
    }
	
	
    public static bool IsEmotionLocked{ get{ return isEmotionLocked; } }
    
    protected static void SetInstance(Cmp_PlayerHeadModel cmpPlayerHead)
	{
		instance = cmpPlayerHead;
	}
    
    protected abstract void AnimateEmotion(PlayerEmotions emotion);
    protected abstract void ManagerEvent(PlayerEmotionManager.EmotionManagerEvent emoEvent);

    public static PlayerEmotions GetCurrentEmotion()
    {
        return currentEmotion;
    }

    public static PlayerEmotions GetPreviousEmotion()
    {
        return previousEmotion;
    }

	public static void ChangeEmotion(PlayerEmotions emo)
	{
        // The previous and current values update even when no instance is registered, so a later
        // head Initialize can replay the stored emotion.
        previousEmotion = currentEmotion;
		currentEmotion = emo;
        if (instance != null){
            instance.AnimateEmotion(currentEmotion);
            // Null entries are skipped rather than removed.
            foreach (var l in listeners)
            {
                if (l != null)
                {
                    l.OnChangeEmotion(currentEmotion, previousEmotion);
                }
            }
        }
	}
	
	public static void LockEmotion( PlayerEmotions emotion )
	{
		isEmotionLocked = true;
		// Set before the Lock event is sent. With an instance registered, ChangeEmotion then
		// copies it into previousEmotion too, e.g. locking SAD leaves both current and previous as
		// SAD.
		currentEmotion = emotion;
		
		if (instance != null)
		{
			instance.ManagerEvent( EmotionManagerEvent.Lock );
			ChangeEmotion( currentEmotion );
		}
	}

    public static void UnLockEmotion()
    {
		isEmotionLocked = false;
		
		// Without a registered instance, only the flag changes and no Unlock event is sent.
		if (instance != null)
			instance.ManagerEvent( EmotionManagerEvent.Unlock );
    }
}
