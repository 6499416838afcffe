/*
 * Shows a one-time notice that the seasonal event has ended, through a single persistent
 * component. Start keeps the first instance across scene loads and disables it when the notice is
 * already recorded as shown and no event is running. Otherwise Update checks about once a second.
 * When no event is active and nothing is recorded, it opens the popup and disables itself, and the
 * popup's button or escape records the notice.
 */
using UnityEngine;

public class EventChecker : MonoBehaviour
{
    private const string PREFS_NAME = "EventChecker";
    private readonly float CHECK_TIME = 1f;

    private static EventChecker instance;

    private float time;

    public bool Showed
    {
        get
        {
            return (PlayerPrefsWrapper.GetInt(PREFS_NAME, 0) == 1);
        }
        set
        {
            PlayerPrefsWrapper.SetInt(PREFS_NAME, 1);
        }
    }


    public static EventChecker Instance
    {
        get
        {
            return EventChecker.instance;
        }
    }
    
    private void Start()
    {
        if (EventChecker.instance != null)
        {
            // A duplicate from a reloaded scene destroys its whole object, so only the first
            // instance keeps running.
            Destroy(gameObject);
            Destroy(this);
            return;
        }
        EventChecker.instance = this;

        DontDestroyOnLoad(this);

        if (Showed)
        {
            if (EventTimer.IsEvent)
            {
                Showed = false;
            }
            else
            {
                enabled = false;
                return;
            }
        }
    }

    private void Update()
    {
        
        // When time is scaled, the fixed step is used instead, because it is not scaled; so the
        // check keeps advancing even while the game is paused at scale 0.
        time += Time.timeScale == 1f ? Time.deltaTime : Time.fixedDeltaTime;
        if (time < CHECK_TIME)
        {
            return;
        }
        time = 0f;
        if (EventTimer.IsEvent || Showed)
        {
            return;
        }
        PopupManager.ShowPaper("The Christmas event time has run out.\nBut you can play the event till the end of the run.", new[] { "OK" }, (popupID, clickType, info) =>
                {
                    if (clickType == PopupManager.ClickType.ESCAPE || clickType == PopupManager.ClickType.ON_BUTTON)
                    {
                        EventChecker.Instance.Showed = true;
                    }
                });
        EventChecker.Instance.enabled = false;
    }
}
