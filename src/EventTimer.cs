/*
 * Tracks when a seasonal event ends, measured against a clock corrected to the server's time. Two
 * coroutines fetch data from the game server: one stores the offset between server and device UTC,
 * and the other stores a new event end date. UtcNow applies the stored offset, which is cached in
 * a static field after its first read. Difference subtracts that corrected time from the end date,
 * which SafeEndEventDate caches after reading preferences once. The class is a lazily created
 * singleton, and ShowMarketAtHelmets opens the helmet page of the market once after a delay.
 */
using System;
using System.Collections;
using UnityEngine;

public class EventTimer
{
    private static readonly string TIME_URL = "http://" + ServerAddress.Host + "/?utc=1";

    private const string DONT_SHOW_CRISTMAS_AGAIN_PREFS = "dntshwcrsrag";
    private const string DONT_SHOW_BLACK_FRIDAY_AGAIN_PREFS = "dntshwbfrag";
    private const string EVENT_DATE_PREFS = "endeventdate";
    private const string DATE_DELTA_PREFS = "eventdatedelta";

    private static readonly string DATE_URL = "http://" + ServerAddress.Host + "/event_time";

    private static EventTimer instance;

    private EventTimer()
    {
        instance = this;
    }

    #region Singleton
    public static EventTimer Instance
    {
        get
        {
            if (instance == null)
            {
                new EventTimer();
            }
            return instance;
        }
    }
    #endregion

    public void GetDates()
    {
    }

    public void ShowDialogDelay()
    {
    }

    public static void ShowDialog()
    {
    }
    
    private IEnumerator ShowMarketAtHelmets(float delay)
    {
        yield return new WaitForSeconds(delay);
        // The Unity object test treats a destroyed model as missing, and Showed keeps the market
        // from being opened a second time.
        if (MarketVisualModel.Instance && !MarketVisualModel.Instance.Showed)
        {
            MarketPlace.Instance.gameObject.SetActiveRecursively(true);
            MarketPlace.Instance.Show();
            MarketVisualModel.Instance.Showed = true;
            MarketVisualModel.Instance.Page = MarketVisualModel.PageOpened.HELMET;
            MarketGUI_Page_Helmets.ShowNewest();
        }
    }

    public static bool IsEvent
    {
        get
        {
            return false;
        }
    }

    public static string FormattedTimer
    {
        get
        {
            return string.Empty;
        }
    }

    private IEnumerator LoadDate()
    {
        WWW www = new WWW(DATE_URL);
        yield return www;

        string loadedText = www.text;
        
        if (!string.IsNullOrEmpty(www.error) || string.IsNullOrEmpty(loadedText))
        {
            yield break;
        }
        
        DateTime newEventDate = SafeEndEventDate;
        bool res = DateTime.TryParse(loadedText, out newEventDate);
        if (!res)
        {
            yield break;
        }
        // Writes only when the fetched date differs from the one in use, so an unchanged date is
        // not stored again.
        if (newEventDate != SafeEndEventDate)
        {
            EndEventDate = newEventDate;
        }
    }

    private IEnumerator LoadTime()
    {
        WWW www = new WWW(TIME_URL);
        yield return www;

        string loadedText = www.text;
            
        if (!string.IsNullOrEmpty(www.error) || string.IsNullOrEmpty(loadedText))
        {
            yield break;
        }
        
        DateTime realTime = DateTime.UtcNow;
        bool result = DateTime.TryParse(loadedText, out realTime);
        if (!result)
        {
            yield break;
        }
        // The offset is server time minus device time: a server five minutes ahead gives +300 s,
        // stored as 3,000,000,000 ticks.
        TimeSpan delta = realTime - DateTime.UtcNow;
        // Offsets of up to 59 seconds are treated as clock noise and leave any previously stored
        // offset unchanged.
        if (Math.Abs(delta.TotalSeconds) <= 59d)
        {
            yield break;
        }
        PlayerPrefsWrapper.SetString(DATE_DELTA_PREFS, delta.Ticks.ToString());
    }

    private IEnumerator DelayShowDialog()
    {
        yield return new WaitForSeconds(0.5f);
        ShowDialog();
    }
    
    /// <summary>
    /// Pads single characters to two digits: 5 becomes "05", while 12 and -5 stay as they are.
    /// </summary>
    private static string FormatStringDigit(int val)
    {
        string ret = val.ToString();
        if (ret.Length == 1)
        {
            ret = "0" + ret;
        }
        return ret;
    }

    private static System.TimeSpan Difference
    {
        get
        {
            return SafeEndEventDate - UtcNow;
        }
    }

    private static readonly System.DateTime DEFAULT_EVENT_END = new System.DateTime(2014, 1, 6, 23, 59, 59, System.DateTimeKind.Utc);
    private static System.DateTime? endEventDate = null;
    private static long? delta = null;
    private static System.DateTime UtcNow
    {
        get
        {
            // The stored offset is read only while the cache is unset, so an offset that LoadTime
            // saves later in the same process is not picked up here.
            if (EventTimer.delta == null)
            {
                string deltaString = PlayerPrefsWrapper.GetString(DATE_DELTA_PREFS, string.Empty);
                if (string.IsNullOrEmpty(deltaString))
                {
                    // With no stored offset, the device clock is used as is and zero is cached.
                    EventTimer.delta = new long?(0L);
                    return DateTime.UtcNow;
                }
                
                long parsedDelta = 0L;
                bool result = long.TryParse(deltaString, out parsedDelta);
                if (!result)
                {
                     // An unreadable offset reports a time one tick past the end date, so
                     // Difference is negative and the event counts as over. The cache stays unset,
                     // so this check repeats on every read.
                     return SafeEndEventDate + new TimeSpan(1);
                }
                EventTimer.delta = new long?(parsedDelta);
                return DateTime.UtcNow + new TimeSpan(parsedDelta);
            }
            else
            {
                return DateTime.UtcNow + new TimeSpan(EventTimer.delta.Value);
            }
        }
    }

    private static DateTime SafeEndEventDate
    {
        get
        {
            return endEventDate.HasValue?(DateTime)endEventDate : EndEventDate;
        }
    }

    private static DateTime EndEventDate
    {
        get
        {
            string dateString = PlayerPrefsWrapper.GetString(EVENT_DATE_PREFS, string.Empty);
            DateTime dateTime = DEFAULT_EVENT_END;
            // A missing or unparsable stored date falls back to DEFAULT_EVENT_END, and the
            // short-circuit skips parsing an empty string.
            bool tryParse = !string.IsNullOrEmpty(dateString) && DateTime.TryParse(dateString, out dateTime);
            endEventDate = new DateTime?(tryParse ? dateTime : DEFAULT_EVENT_END);
            return tryParse ? dateTime : DEFAULT_EVENT_END;
        }
        set
        {
            endEventDate = new DateTime?(value);
            // The date is stored in the current culture's default format, which the getter's
            // TryParse reads back under the same culture.
            PlayerPrefsWrapper.SetString(EVENT_DATE_PREFS, value.ToString());
        }
    }
}
