/*
 * Tracks plays for a rating prompt and records the player's answer. A lazily created singleton
 * counts level starts both in preferences and for the current session. AfterButtonClicked, reached
 * from the Android dialog callback, acts on the chosen button and reports the choice to analytics
 * under rateMe. A last date is kept in preferences in universal sortable format.
 */
using System;
using System.Collections.Generic;
using Prime31;
using P31RestKit;
using UnityEngine;

public class RateMe : IMainThread, ElsarexAndroidPlugin.IAlertDialog
{
    
    private const string RATE = "Rate it now";
    private const string REMIND = "Remind me later";
    private const string NO = "No, thanks";

    private const string TITTLE = "Rate Sheep Happens!";
    private const string MESSAGE = "If you enjoy playing Sheep Happens, would you mind taking a moment to rate it? It won't take more than a minute. Thanks for you support!";
    
    private const string COUNTKEY = "PlaysCountRM";
    private const string DATEKEY = "EDateRM";
    
    private const int DISABLE = -200;

    private static RateMe instance;
    
    private RateMe() {
        instance = this;
    }

    public static int PlaysCountNow { get; set;}
    
    private static int PlaysCount {
        get {
            return PlayerPrefsWrapper.GetInt(COUNTKEY, 0);
        }
        set {
            PlayerPrefsWrapper.SetInt(COUNTKEY, value);
        }
    }
    
    private static DateTime LastDateTime {
        get {
            DateTime lastDate = DateTime.MinValue;
            string str = PlayerPrefsWrapper.GetString(DATEKEY, string.Empty);
            // A missing or unreadable date gives DateTime.MinValue.
            if(DateTime.TryParse(str, out lastDate))
                return lastDate;
            else
                return DateTime.MinValue;
        }
        set {
            PlayerPrefsWrapper.SetString(DATEKEY, value.ToString("u"));
        }
    }

    public void LevelStart() {
	
        // Read, increment and write back, because the property goes straight to preferences on
        // each access.
        int tmp = PlaysCount;
        ++tmp;
        PlaysCount = tmp;

        ++PlaysCountNow;
    }
    
	public void AlertDialogResponse(string button) {
		AfterButtonClicked(button);
	}
	
    public static void AfterButtonClicked (string button) {
        var keen = new Dictionary<string, object>();

        // The switch matches the exact button labels defined above, so a dialog must pass those
        // strings.
        switch(button) {
            case RATE :
                ElsarexAndroidPlugin.Instance.RateMe();
                // Choosing to rate replaces the stored play count with DISABLE.
                PlaysCount = DISABLE;
                keen.Add("choose", "Rate");
                break;
            case REMIND :
                keen.Add("choose", "Remind");
                //do nothing
                break;
            case NO :
            // "No, thanks" and any unrecognized label are handled alike by storing DISABLE, while
            // Remind leaves the count as it is.
            default :
                PlaysCount = DISABLE;
                //also do nothing
                keen.Add("choose", "Never");
                break;
        }

        Keen.Send("rateMe", keen);
    }

    public void LevelEnd() {

    }

    public static void TryShow() {
        return;
    }

    #region IMainThread implementation
    
    public void PlayerDeath () {}

    public void PlayerFinish () {}

    public void PlayerDeathStart () {}

    #endregion
    
    #region Singleton
    public static RateMe Instance {
        get {
            if(instance == null)
                new RateMe();
            return instance;
        }
    }
    #endregion
}
