/*
 * Plays a pointing-hand animation on the market button when persisted counters allow it. Three
 * PlayerPrefs values drive the decision: when the market was last opened, a show counter and the
 * last badge count. Initialize must run before PlayHand. It caches the ModelSheme, subscribes to
 * the end of the in, out and idle clips, and registers the static instance that the static checks
 * and PlayActiveHand use. The clips chain through AnimCycleEvent as in, then repeated idle, then
 * out, after which StopHand deactivates the object.
 */
using System;
using UnityEngine;

public class MarketHandButton : MonoBehaviour, IAnimEventListener
{
    const string PREFS_DAYS = "mhb_days";
    const string PREFS_SESSIONS = "mhb_sess";
    const string PREFS_BADGE = "mhb_badge";

    /// <summary>
    /// A step of 0 turns off the matching check in CanPlay. The badge step is checked unless
    /// PlayHand is told to skip it.
    /// </summary>
    [SerializeField] private int badgeCountDifferenceStep = 1;
    [SerializeField] private int daysDifferenceStep = 1;
    [SerializeField] private int sessionsDifferenceStep = 3;

    const string ANIM_IN = "in";
    const string ANIM_OUT = "out";
    const string ANIM_IDLE = "tik";
    const string ANIM_RESET = "reset";

    ModelSheme md;
    int idleCount = 0;

    public Action OnAnimationStart;
    public Action OnAnimationEnd;

    /// <summary>
    /// These fields are static, so the badge baseline and the show flag belong to the class, not to
    /// any one button object.
    /// </summary>
    static int badgePrevCount;
    static bool wasShowed = false;

    public void Initialize()
    {
        if (md == null)
        {
            md = GetComponent<ModelSheme>();
            if (md)
            {
                md.AddCycleEvent(ANIM_IN, this);
                md.AddCycleEvent(ANIM_OUT, this);
                md.AddCycleEvent(ANIM_IDLE, this);

                md.Play(ANIM_RESET);
            }
            else
                Debug.LogWarning("MarketHandButton: no ModelSheme in components.");
        }
        idleCount = 0;
        instance = this;
    }

    void OnDestroy()
    {
        instance = null;
    }

#region Static methods
    static MarketHandButton instance = null;

    /// <summary>
    /// Saving the current time restarts the days check, so the hand waits daysDifferenceStep days
    /// after each market visit.
    /// </summary>
    public static void MarketOpened() 
    {
        // store current day
        PlayerPrefsWrapper.SetString(PREFS_DAYS, DateTime.Now.ToString());
        // stop playing current anim
        StopActiveHand();
    }

    public static void BadgeChanged(int badge) 
    {
        // The baseline only moves down here, so a drop in badges does not hide a later rise. It
        // moves up only in CommitBadge.
        if (badge < badgePrevCount)
            badgePrevCount = badge;

        PlayerPrefsWrapper.SetInt(PREFS_BADGE, badge);
    }

    static bool SessionsDifferenced()
    {
        int sess = PlayerPrefsWrapper.GetInt(PREFS_SESSIONS, 0);
        // The check passes while the stored count is at most the step. With step 3, values 0
        // through 3 pass, so four increments by PlayHand are allowed before it blocks.
        return sess <= (instance ? instance.sessionsDifferenceStep : 0);
    }

    static bool DaysDifferenced()
    {
        DateTime today = DateTime.Now;
        DateTime daysLocks;
        // The time round-trips through DateTime.ToString and TryParse in the current culture. A
        // missing or unparsable value becomes MinValue, which gives a huge day count and passes.
        string sDaysLocks = PlayerPrefsWrapper.GetString(PREFS_DAYS, DateTime.MinValue.ToString());
        if (!DateTime.TryParse(sDaysLocks, out daysLocks))
            daysLocks = DateTime.MinValue;

        int days = (int)(today - daysLocks).TotalDays;
        return instance ? days >= instance.daysDifferenceStep : false;
    }

    static bool BadgeDifferenced()
    {
        int status = PlayerPrefsWrapper.GetInt(PREFS_BADGE, 0);
        // Example: baseline 2, stored badge 3 and step 1 give 1 >= 1, so the hand may play.
        // CommitBadge then moves the baseline to 3.
        return instance ? (status - badgePrevCount >= instance.badgeCountDifferenceStep) : false;
    }

    static void CommitBadge()
    {
        badgePrevCount = PlayerPrefsWrapper.GetInt(PREFS_BADGE, 0);
    }
#endregion

    bool CanPlay()
    {
        return 
            (daysDifferenceStep == 0 ? true : DaysDifferenced()) &&
            (sessionsDifferenceStep == 0 ? true : SessionsDifferenced()); 
    }

    public bool PlayHand(bool skipBadgeDifference = false, int count = 2)
    {
        if (md == null)
        {
            Debug.LogWarning("MarketHandButton: no ModelSheme in PlayHand()");
            StopHand();
            return false;
        }
        if (!CanPlay())
            return false;

        if (!skipBadgeDifference)
        {
            if (!BadgeDifferenced())
                return false;

            CommitBadge();

            if (!wasShowed)
            {
                // The show counter grows at most once per process, because the static wasShowed is
                // set here and never cleared.
                int newSes = PlayerPrefsWrapper.GetInt(PREFS_SESSIONS, 0);
                newSes = newSes + 1;
                PlayerPrefsWrapper.SetInt(PREFS_SESSIONS, newSes);
                wasShowed = true;
            }
        }

        gameObject.SetActiveRecursively(true);       
            
        md.Play(ANIM_IN);
        idleCount = count;
        if (OnAnimationStart != null)
            OnAnimationStart();

        return true;
    }

    public void StopHand()
    {
        idleCount = 0;
        gameObject.SetActiveRecursively(false);
        if (OnAnimationEnd != null)
            OnAnimationEnd();
    }

    #region IAnimEventListener implementation
    public void AnimEvent(string eventName, ModelSheme mdScheme)
    {
    }

    public void AnimCycleEvent(string animName, ModelSheme mdScheme)
    {
        switch (animName)
        {
            case ANIM_IN:
                if (md)
                    md.Play(ANIM_IDLE);
                else
                    StopHand();
                break;

            case ANIM_OUT:
                StopHand();
                break;

            case ANIM_IDLE:
                // Idle repeats while the decremented counter stays positive. Count 2 plays idle
                // twice before out, and count 0 or 1 plays it once.
                if (--idleCount > 0 && md)
                    md.Play(ANIM_IDLE);
                else
                    md.Play(ANIM_OUT);
                break;
        }
    }
    #endregion

#region Static methods
    // Same code for hand in game (from MarketActionPixel)
    // with interface as 'PlayOnce()/StopPlayOnce()'
    public static bool PlayActiveHand(bool skipBadgeDifference = false, int count = 4)
    {
        if (instance)
            return instance.PlayHand(skipBadgeDifference, count);
        return false;
    }

    public static void StopActiveHand()
    {
        if (instance)
            instance.StopHand();
    }
#endregion
}
