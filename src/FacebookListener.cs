/*
 * Connects the game to Facebook through the Prime31 Android plugin. It opens a session, reads the
 * player's profile and an app token, asks for publish permission, then syncs the survival best
 * score in both directions and loads friends' scores. Control is driven by events: Init subscribes
 * GraphRequestMe and LoginFailed to session events, and GraphRequestMe chains into
 * GetAppAccessToken, ReauthorizeWithPublishPermissions and GetSelfRecord, each stage
 * re-subscribing handlers before it calls the plugin. Enabled is kept in player prefs and is
 * switched off by most failures, so later calls return early until something sets it again, as
 * LogoutInit does. userId, token, scoreLoaded and SelfRecord are shared static state that the
 * earlier stages must fill before SetRecord will post.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Prime31;

public static class FacebookListener
{
    private const string APPLICATION_ID = "";
    /// <summary>
    /// Player-prefs key under which Enabled is stored as 1 or 0; 0 is the default, so Facebook
    /// starts disabled.
    /// </summary>
    private const string ENABLED_STRING = "FacebookEnable";    
    private const string IMAGE_NAME = "icon";
    /// <summary>
    /// Compared with the "code" of an error in a failed "me" response; a match sends GraphRequestMe
    /// into its subcode-based recovery.
    /// </summary>
    private const string SETTINGS_DISABLE_CODE = "190";    
    
    /// <summary>
    /// Taken from the "id" of the "me" response; used by the getScores requests and null-checked
    /// before any score post.
    /// </summary>
    private static string userId;
    /// <summary>
    /// App access token from GetAppAccessToken; it is only checked for null, while the score POST
    /// sends the session token instead.
    /// </summary>
    private static string token;    
    /// <summary>
    /// True once a non-empty getScores reply has arrived; until then SetRecord loads the remote
    /// score before posting. Init resets it.
    /// </summary>
    private static bool scoreLoaded = false;    
    /// <summary>
    /// Set by LoginFailed so that the next Init logs the stale session out before it tries again.
    /// </summary>
    private static bool needLogout = false;
    private static bool alarm = false;
    /// <summary>
    /// Blocks overlapping login attempts: Init clears it before touching the plugin, and
    /// GraphRequestMe or LoginFailed sets it again once the attempt resolves.
    /// </summary>
    private static bool canDoInit = true;
    
    /// <summary>
    /// Listener with empty handlers, passed to the score POST so that its response is dropped.
    /// </summary>
    private static Listener listener = new Listener();
    
    /// <summary>
    /// Raised by AfterShowShare with the number of invite recipients it counted.
    /// </summary>
    public static event Action<int> inviteComplete;
    public static event Action inviteFailed;
    
    public static HighscoreInfo SelfInfo { get; private set; }
    
    public static bool IsLoggedIn { get; private set; }
    
    /// <summary>
    /// Clears only IsLoggedIn; the next guarded call (SetRecord, GetSelfRecord and the like) then
    /// also switches Enabled off.
    /// </summary>
    public static void TurnOff()
    {
        IsLoggedIn = false;
    }
    
    public static int SelfRecord { get; private set; }
    
    public static string UserID 
    {
        get { return userId; }
    }
    
    /// <summary>
    /// Writes through to the "FBAlarm" pref so the flag survives a restart; the static constructor
    /// reads it back.
    /// </summary>
    public static bool Alarm
    {
        get { return alarm; }
        set 
        {
            alarm = value; 
            PlayerPrefsWrapper.SetInt("FBAlarm", value ? 1 : 0);
        }
    }
    
    public static bool Enabled 
    { 
        get 
        { 
            return PlayerPrefsWrapper.GetInt(ENABLED_STRING, 0) != 0; 
        }
        set 
        { 
            PlayerPrefsWrapper.SetInt(ENABLED_STRING, value ? 1 : 0); 
        }
    }
    
    /// <summary>
    /// Runs once before the first use of any member, so the share-dialog handlers are attached for
    /// the whole app lifetime; both success events go to AfterShowShare overloads.
    /// </summary>
    static FacebookListener()
    {
        alarm = PlayerPrefsWrapper.GetInt("FBAlarm", 0) == 1;
        
        FacebookManager.shareDialogSucceededEvent += AfterShowShare;
        FacebookManager.dialogCompletedWithUrlEvent += AfterShowShare;
        FacebookManager.dialogFailedEvent += AfterFailShare;
        
    }
    
    /// <summary>
    /// Does nothing while a login attempt is pending (canDoInit false) or while Facebook is
    /// disabled.
    /// </summary>
    public static void Init()
    {
        if (!canDoInit)
            return;
        
        try
        {
            if (!Enabled)
                return;
        
            // A previous failure left a session behind; logging it out first makes the login below
            // start clean.
            if (needLogout)
            {
                FacebookAndroid.logout();   
            }
            
            needLogout = false;
            scoreLoaded = false;
            
            // Removing before adding keeps exactly one subscription however many times Init runs.
            FacebookManager.sessionOpenedEvent -= GraphRequestMe;
            FacebookManager.loginFailedEvent -= LoginFailed;

            FacebookManager.sessionOpenedEvent += GraphRequestMe;
            FacebookManager.loginFailedEvent += LoginFailed;
            
            // Cleared before the plugin calls so that a second Init during the login returns at
            // once.
            canDoInit = false;
            
            FacebookAndroid.init(true);
            
            // Enabled mirrors whether a restored session is valid; if none is, Enabled stays false
            // until GraphRequestMe sees a valid session after the login below.
            Enabled = IsLoggedIn = FacebookAndroid.isSessionValid();
            
            if (!IsLoggedIn)
            {
                // Only read permission is asked at login; publish permission is requested later in
                // ReauthorizeWithPublishPermissions, after the profile has been read.
                string[] permissions = { "user_games_activity" };
                
                FacebookManager.sessionOpenedEvent -= GraphRequestMe;
                FacebookManager.loginFailedEvent -= LoginFailed;
                
                FacebookManager.sessionOpenedEvent += GraphRequestMe;
                FacebookManager.loginFailedEvent += LoginFailed;
                
                FacebookAndroid.loginWithReadPermissions(permissions);
            }
        }
        catch (Exception e)
        {
            Debug.Log("[FB] facebook init error = " + e.Message);
        }
    }

    /// <summary>
    /// Shared failure handler for login, read reauthorization and offline errors. It allows Init
    /// again, raises Alarm and unsubscribes itself from reauthorization failures, so each
    /// reauthorization attempt reports at most once through it.
    /// </summary>
    private static void LoginFailed(string text)
    {
        canDoInit = true;
        Alarm = true;
        
        FacebookManager.reauthorizationFailedEvent -= LoginFailed;
        
        // The SDK's "error 2" leads to the settings alert and a new login; any other text disables
        // Facebook and shows a generic alert.
        if (text.Contains("(com.facebook.sdk error 2.)"))
        {
            ShowSettingsDialog();
            FacebookAndroid.login();
        }
        else
        {
            Enabled = false;
            EtceteraAndroid.showAlert("Facebook", "The error was occurred while log in. Check Facebook and Internet settings.", "Close");
        }
        
        // Set last so that the next Init logs out before retrying, whichever branch ran.
        needLogout = true;
    }
    
    /// <summary>
    /// Disables and logs out, then shows an alert. The button handler retries on "Try again",
    /// otherwise turns Facebook off, and removes itself after one click.
    /// </summary>
    private static void ShowSettingsDialog()
    {
        Enabled = false;
        FacebookAndroid.logout();
        
        EtceteraAndroidManager.alertButtonClickedEvent += AfteriOSAlertButtonClick;
        EtceteraAndroid.showAlert("Facebook", "Please go to Facebook and allow Sheep Happens to ise your account.", "Close");
    }
    
    /// <summary>
    /// Forces a fresh login. Enabled is set to true because Init returns early when it is false;
    /// Init still returns early if canDoInit is false.
    /// </summary>
    public static void LogoutInit()
    {
        FacebookAndroid.logout();
        IsLoggedIn = false;
        Enabled = true;
        Init();
    }
    
    /// <summary>
    /// Posts value as the player's score only when it beats the known remote SelfRecord. Missing
    /// login, user id or token switches Facebook off. If the remote score has not been loaded yet,
    /// control passes to GetSelfRecordAndAppend, which loads it and calls back into SetRecord.
    /// </summary>
    public static void SetRecord(int value)
    {
        try
        {
            if (!Enabled)
                return;
                
            if (!IsLoggedIn)
            {
                Enabled = false;
                return;
            }
            
            if (userId == null || token == null)
            {
                Enabled = false;
                return;
            }
        
            if (!scoreLoaded)
            {
                GetSelfRecordAndAppend(value);
                return;
            }
                
            // Example: remote 500, value 400 leads to no post, and local survival progress is set
            // to 500; value 500 does nothing.
            if (value <= SelfRecord)
            {
                if (value < SelfRecord)
                {
                    LevelLoader.Instance.SetLevelProgress(Constants.LevelPack.SURVIVAL, 0, SelfRecord);
                }
                return;
            }
        
            // The POST uses the session access token from the plugin, not the token field.
            string accessToken = FacebookAndroid.getAccessToken();
            
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("score", value);
            parameters.Add("access_token", accessToken);
            
            WebRequest.Instance.POST("https://graph.facebook.com/me/scores", parameters, listener);
            
            // Updated as soon as the request is sent, without waiting for the reply, so a repeated
            // call with the same value is skipped.
            SelfRecord = value;
        }
        catch (Exception)
        {
            Enabled = false;
            return;
        }
    }
    
    /// <summary>
    /// True exactly when SetRecord would get past all its guards and reach the score comparison,
    /// with no remote fetch needed first.
    /// </summary>
    public static bool CanSetRecord()
    {
        return Enabled && IsLoggedIn && userId != null && token != null && scoreLoaded;
    }
    
    /// <summary>
    /// Loads the player's remote score and reconciles it with local survival progress: a higher
    /// remote score is copied locally, otherwise the local one is posted through SetRecord. The
    /// reply arrives asynchronously, so HighscoresStorage.Refresh runs right after the request is
    /// sent, not after the answer.
    /// </summary>
    public static void GetSelfRecordAndAppend(int score)
    {
        try
        {
            if (!Enabled)
                return;
                
            if (!IsLoggedIn)
            {
                Enabled = false;
                return;
            }
            
            if (userId == null || token == null)
            {
                Enabled = false;
                SelfRecord = -1;
            }    
        
            Facebook.instance.getScores(userId, (error, result) => 
            {
                if (error != null)
                {
                    Enabled = false;
                    SelfRecord = -1;
                }
                
                bool postLocal = false;
                
                // A non-dictionary or empty reply leaves scoreLoaded false and disables Facebook.
                if (!(result is IDictionary) || (result as IDictionary).Count == 0)
                {
                    Enabled = false;
                    SelfRecord = -1;
                }
                else
                {
                    scoreLoaded = true;
                    var data = ScoresResultParse(result);
                    // The Hashtable copy allows "score" to be looked up the same way whichever map
                    // type the parser returned.
                    var table = data == null ? null : new Hashtable(data);
                    if (table != null && table.ContainsKey("score"))
                    {
                        // A JSON number arrives as double; anything else is parsed from text as a
                        // float and truncated, and a failed parse yields 0 because TryParse
                        // overwrites the -1.
                        if (table["score"] is double)
                            SelfRecord = (int)(double)table["score"];
                        else
                        {
                            float intRes = -1;
                            float.TryParse(table["score"].ToString(), out intRes);
                            SelfRecord = (int)intRes;
                        }
                        
                        // Example: remote 800, local 600 sets local progress to 800. Remote 600,
                        // local 800 sets postLocal and calls SetRecord(800), which posts because
                        // scoreLoaded is now true.
                        if (SelfRecord > LevelLoader.Instance.GetLevelProgress(Constants.LevelPack.SURVIVAL, 0))
                        {
                            LevelLoader.Instance.SetLevelProgress(Constants.LevelPack.SURVIVAL, 0, SelfRecord);
                        }
                        else
                        {
                            postLocal = SelfRecord < LevelLoader.Instance.GetLevelProgress(Constants.LevelPack.SURVIVAL, 0);
                            SetRecord(LevelLoader.Instance.GetLevelProgress(Constants.LevelPack.SURVIVAL, 0));
                        }
                    }
                    else 
                    {
                        // No entry for this app: SelfRecord -1 makes any local progress of 0 or
                        // more count as higher, so it is posted.
                        SelfRecord = - 1;
                        postLocal = SelfRecord < LevelLoader.Instance.GetLevelProgress(Constants.LevelPack.SURVIVAL, 0);
                        SetRecord(LevelLoader.Instance.GetLevelProgress(Constants.LevelPack.SURVIVAL, 0));
                    }
                }
                
                int meters = LevelLoader.Instance.GetLevelProgress(Constants.LevelPack.SURVIVAL, 0);
                
                // Last reconciliation: while still enabled, a local score ahead of the remote one
                // is sent again through SetRecord and also reported to the Android plugin's
                // PostScore.
                if (Enabled && (postLocal || SelfRecord < meters))
                {
                    SetRecord(meters);
                    ElsarexAndroidPlugin.Instance.PostScore(meters);
                }
            });
            
            HighscoresStorage.Refresh();
        }
        catch (Exception)
        {
            Enabled = false;
            return;
        }
    }
    
    /// <summary>
    /// End of the login chain, called directly or as the publish-reauthorization success handler,
    /// which it unsubscribes at once. It reads the remote score, copies a higher one to local
    /// progress, stores the entry's id on Client, and posts only when local progress is ahead.
    /// </summary>
    public static void GetSelfRecord()
    {
        try
        {
            if (!Enabled)
                return;
                
            if (!IsLoggedIn)
            {
                Enabled = false;
                return;
            }
            
            FacebookManager.reauthorizationSucceededEvent -= GetSelfRecord;
            
            if (userId == null || token == null)
            {
                Enabled = false;
                SelfRecord = -1;
            }    
        
            Facebook.instance.getScores(userId, (error, result) => 
            {
                if (error != null)
                {
                    Enabled = false;
                    SelfRecord = -1;
                }
                
                if (!(result is IDictionary) || (result as IDictionary).Count == 0)
                {
                    Enabled = false;
                    SelfRecord = -1;
                }
                else
                {
                    scoreLoaded = true;
                    var data = ScoresResultParse(result);
                    Hashtable table = data == null ? null : new Hashtable(data);
                    // A null table means no entry matched in ScoresResultParse; SelfRecord -1 then
                    // lets the final check post any local progress.
                    if (table == null)
                        SelfRecord = -1;
                    else
                    {
                        if (table.ContainsKey("score"))
                        {
                            if (table["score"] is double)
                                SelfRecord = (int)(double)table["score"];
                            else
                            {
                                float intRes = -1;
                                float.TryParse(table["score"].ToString(), out intRes);
                                SelfRecord = (int)intRes;
                            }

                            if (SelfRecord > LevelLoader.Instance.GetLevelProgress(Constants.LevelPack.SURVIVAL, 0))
                            {
                               LevelLoader.Instance.SetLevelProgress(Constants.LevelPack.SURVIVAL, 0, SelfRecord);
                            }
                        }
                        else
                            SelfRecord = - 1;
                        
                        // The id is stored only when it is a string; otherwise its presence, value
                        // and type are logged.
                        bool contains = table.ContainsKey("id");
                        if (contains && table["id"] is string)
                            Client.Instance.facebookId = table["id"] as string;
                        else
                            Debug.Log("Client: can't get facebook id. contains 'id' = " + contains + (contains ? ("; value = " + table["id"].ToString() + "; type = " + table["id"].GetType().ToString()) : String.Empty));
                    }
                }
                
                int meters = LevelLoader.Instance.GetLevelProgress(Constants.LevelPack.SURVIVAL, 0);
                
                // Sends the local score when it is higher than the remote one; SetRecord applies
                // its own guards again.
                if (Enabled && SelfRecord < meters)
                {
                    SetRecord(meters);
                }
            });
            
            HighscoresStorage.Refresh();
        }
        catch (Exception)
        {
            Enabled = false;
            return;
        }
    }
    
    /// <summary>
    /// Rebuilds the Facebook friend list on Client from "/scores?fields=score". Errors or an
    /// unexpected shape disable Facebook before the list is cleared, so the old list stays. Each
    /// entry with both "user" and "score" is passed to AddByFacebookID and registered as a friend.
    /// </summary>
    public static void RequestFriendsScores()
    {
        try
        {
            if (!Enabled)
                return;
            
            if (!IsLoggedIn)
            {
                Enabled = false;
                return;
            }
            
            Facebook.instance.graphRequest("/scores?fields=score", (error, result) => 
            {
                if (error != null)
                {
                    Enabled = false;
                    return;
                }
                
                // The check below casts to Hashtable, so a Dictionary reply is converted first.
                if (result is Dictionary<string, object>)
                    result = new Hashtable(result as Dictionary<string, object>);
                if (!(result is IDictionary) || !(result as Hashtable).ContainsKey("data") || !((result as IDictionary)["data"] is IList))
                {
                    Enabled = false;
                    return;
                }
                
                IList dataList = (result as IDictionary)["data"] as IList;
    
                Client.Instance.ClearFriendList(EvreRio.Net.Protocol.FriendType.FB);
                
                foreach (var item in dataList)
                {
                    Dictionary<string, object> userEntry = item as Dictionary<string, object>;
                         
                    if (userEntry.ContainsKey("user") && userEntry.ContainsKey("score"))
                    {
                        var user = ((item as IDictionary)["user"] as IDictionary);
                        
                        string fbUserId = user["id"].ToString();
                        string name = user["name"].ToString();
                        float floatScore = -1;
                        // The score text is parsed as a float and truncated; an unparsable value
                        // becomes 0.
                        float.TryParse((item as IDictionary)["score"].ToString(), out floatScore);

                        var info = new HighscoreInfo();
                        info.AddByFacebookID(fbUserId, name, (int)floatScore, true);
                        Client.Instance.AddFriend(EvreRio.Net.Protocol.FriendType.FB, fbUserId);
                    }
                }
            });
        }
        catch (Exception)
        {
            Enabled = false;
            return;
        }
    }
    
    /// <summary>
    /// Opens the apprequests dialog with a fixed message and title. Its result comes back through
    /// the dialog events that the static constructor routed to AfterShowShare and AfterFailShare.
    /// </summary>
    public static void PostInvite() 
    {
        try
        {
            if (!Enabled)
                return;
            
            if (!IsLoggedIn)
            {
                Enabled = false;
                return;
            }
            
            if (userId == null || token == null)
            {
                Enabled = false;
                return;
            }
            
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("message", "It’s fun playing Sheep Happens. Join me and experience the total sheepocalypse. Play Sheep Happens now!");
            parameters.Add("title", "Sheep Happens!");
            
            FacebookAndroid.showDialog("apprequests", parameters);
            FacebookManager.reauthorizationSucceededEvent -= PostInvite;
        }
        catch (Exception)
        {
            Enabled = false;
            return;
        }
    }
    
    /// <summary>
    /// Returns the first "data" entry whose "application" has an "id" equal to the value compared
    /// below and that has a "score" and a "user" with a "name". Non-dictionary input, missing or
    /// empty "data", no match or any exception all give null.
    /// </summary>
    public static IDictionary ScoresResultParse(object scoresResult)
    {
        try
        {
            if (scoresResult == null || !(scoresResult is IDictionary))
            {
                
                if (scoresResult != null)
                {
                    Debug.Log("[FB] Score Result Parse error 1 :");
                    Utils.logObject(scoresResult);
                }
                return null;
            }
            
            IDictionary tempResult = scoresResult as IDictionary;
            if (!(tempResult["data"] is IList) || (tempResult["data"] as IList).Count <= 0)
                return null;
            
            foreach (var item in (tempResult["data"] as IList))
            {
                // Only dictionary items can carry the keys checked below.
                if (!(item is IDictionary))
                    continue;
                    
                Dictionary<string, object> userEntry = item as Dictionary<string, object>;
                         
                if (userEntry.ContainsKey("application") && 
                   (userEntry["application"] is IDictionary) &&
                    (userEntry["application"] as Dictionary<string, object>).ContainsKey("id") &&
                    ((userEntry["application"] as IDictionary)["id"].ToString() == string.Empty) &&
                    (userEntry.ContainsKey("score")) &&
                    (userEntry.ContainsKey("user")) && 
                    (userEntry["user"] is IDictionary) && 
                    (userEntry["user"] as Dictionary<string, object>).ContainsKey("name"))
                {
                    return userEntry;
                }
            }
            
            return null;
        }
        catch (Exception)
        {
            return null;
        }
    }
    
    /// <summary>
    /// Runs when a session opens or read reauthorization succeeds. It allows Init again and
    /// re-reads session validity. On a valid session it requests "me", stores userId and SelfInfo
    /// (score 0), clears Alarm and moves on to GetAppAccessToken; failures branch into the recovery
    /// below.
    /// </summary>
    private static void GraphRequestMe()
    {
        canDoInit = true;
        
        try
        {
            Enabled = IsLoggedIn = FacebookAndroid.isSessionValid();
            
            FacebookManager.reauthorizationSucceededEvent -= GraphRequestMe;
            
            if (!IsLoggedIn)
            {
                Alarm = true;
                return;
            }
            
            
            Facebook.instance.graphRequest("me", HTTPVerb.GET, (error, obj) =>
            {
                if (error != null)
                {
                    // An offline error also goes through LoginFailed, which sets needLogout; every
                    // error ends with Facebook disabled.
                    if (error.StartsWith("The Internet connection appears to be offline."))
                    {
                        LoginFailed(error);
                    }
            
                    Enabled = false;
                    return;
                }
                
                if (obj == null)
                {
                    Enabled = false;
                    return;
                }
                
                // Converting to Hashtable lets one check cover both map types.
                if (obj is Dictionary<string, object>)
                    obj = new Hashtable(obj as Dictionary<string, object>);
                
                if (obj is Hashtable && (obj as Hashtable).ContainsKey("id"))
                {
                    Hashtable objTable = obj as Hashtable;
                    
                    userId = objTable["id"].ToString();
                    Utils.logObject(objTable);
                    
                    if (objTable.ContainsKey("name"))
                    {
                        SelfInfo = new HighscoreInfo();
                        SelfInfo.AddByFacebookID(userId, objTable["name"].ToString(), 0, false);
                    }
                    
                    Alarm = false;
                    
                    GetAppAccessToken();
                }
                else
                {
                    Utils.logObject(obj);
                    Enabled = false;
                    Alarm = true;
                    
                    if (obj is Hashtable)
                    {
                        Hashtable objTable = obj as Hashtable;
                        // On the matching error code the subcode decides: "458" asks for read
                        // permission again, "460" logs in and restarts through LogoutInit, and any
                        // other subcode shows the settings alert. Other errors fall through to
                        // LoginFailed.
                        if (objTable.ContainsKey("error") && 
                            objTable["error"] is Hashtable && 
                            (objTable["error"] as Hashtable).ContainsKey("code") &&
                            (objTable["error"] as Hashtable)["code"].ToString() == SETTINGS_DISABLE_CODE)
                        {
                            string subCode = string.Empty;
                            if (objTable["error"] is Hashtable && (objTable["error"] as Hashtable).ContainsKey("error_subcode"))
                                subCode = (objTable["error"] as Hashtable)["error_subcode"].ToString();
                            if (subCode == "458")
                            {
                                Alarm = false;
                                ReauthorizeWithRead();
                                return;    
                            }
                            else if (subCode == "460")
                            {
                                FacebookAndroid.login();
                                LogoutInit();
                                return;
                            }
                            ShowSettingsDialog();
                            return;
                        }
                    }

                    
                    LoginFailed(string.Empty);
                }
            });
        }
        catch (Exception)
        {
            Enabled = false;
            return;
        }
    }

    /// <summary>
    /// Logs in, then checks the session. If it is valid, it asks again for user_games_activity,
    /// with GraphRequestMe and LoginFailed as one-shot handlers; otherwise it restarts through
    /// LogoutInit.
    /// </summary>
    private static void ReauthorizeWithRead()
    {
        FacebookAndroid.login();
        bool valid = FacebookAndroid.isSessionValid();
        if (valid)
        {
           string[] readPermissions = { "user_games_activity" };
           
            FacebookManager.reauthorizationSucceededEvent -= GraphRequestMe;
            FacebookManager.reauthorizationFailedEvent -= LoginFailed;
            
            FacebookManager.reauthorizationSucceededEvent += GraphRequestMe;
            FacebookManager.reauthorizationFailedEvent += LoginFailed;
            
            FacebookAndroid.reauthorizeWithReadPermissions(readPermissions);
        }
        else
        {
            LogoutInit();
        }
    }
    
    /// <summary>
    /// Handler for the alert raised by ShowSettingsDialog; it unsubscribes itself at the end, so it
    /// handles one click.
    /// </summary>
    private static void AfteriOSAlertButtonClick(string button)
    {
        if (button == "Try again")
        {
            LogoutInit();
        }
        else
        {
            IsLoggedIn = Enabled = false;
        }
            
    
        EtceteraAndroidManager.alertButtonClickedEvent -= AfteriOSAlertButtonClick;
    }
    
    /// <summary>
    /// Asks the plugin for an app token; the callback stores it and continues to publish
    /// permissions, so token is set before any score call can pass its null check.
    /// </summary>
    private static void GetAppAccessToken(System.Object obj = null)
    {
        try
        {
            if (!Enabled)
                return;
            
            if (!IsLoggedIn)
            {
                Enabled = false;
                return;
            }
            
            Facebook.instance.getAppAccessToken(String.Empty, String.Empty, (newToken) => 
            {
                token = newToken;
                ReauthorizeWithPublishPermissions();
            });
        }
        catch (Exception)
        {
            Enabled = false;
            return;
        }
    }
    
    /// <summary>
    /// Requests publish_actions when the session lacks it, with GetSelfRecord subscribed for
    /// success and LoginFailed for failure; otherwise it goes straight to GetSelfRecord.
    /// </summary>
    private static void ReauthorizeWithPublishPermissions()
    {
        try
        {
            if (!Enabled)
                return;
            
            if (!IsLoggedIn)
            {
                Enabled = false;
                return;
            }
            
            var permissions = FacebookAndroid.getSessionPermissions();
            // If the permissions are not a List<object>, the cast gives null, Contains throws, and
            // the catch disables Facebook.
            if (!(permissions as List<object>).Contains("publish_actions"))
            {
                string[] publishPermissions = { "publish_actions" };
                FacebookAndroid.reauthorizeWithPublishPermissions(publishPermissions, FacebookSessionDefaultAudience.Everyone);
                
                FacebookManager.reauthorizationSucceededEvent -= GetSelfRecord;
                FacebookManager.reauthorizationFailedEvent -= LoginFailed;
                
                FacebookManager.reauthorizationSucceededEvent += GetSelfRecord;
                FacebookManager.reauthorizationFailedEvent += LoginFailed;
            }
            else
            {
                GetSelfRecord();
            }
        }
        catch (Exception)
        {
            Enabled = false;
            return;
        }
    }
    
    private static void AfterShowShare(Dictionary<string, object> param)
    {
    }
    
    /// <summary>
    /// Counts recipients as the number of "to" pairs found in the dialog result, credits the
    /// "FriendsInvite" objective group and raises inviteComplete. With no subscriber it returns
    /// first, so the objective is not credited either. Example: "to[0]=1&amp;to[1]=2" gives 2.
    /// </summary>
    private static void AfterShowShare(string result)
    {
        if (inviteComplete == null)
            return;
            
        int sentCount = 0;
        
        if (!string.IsNullOrEmpty(result))
        {
            for (int i = 0; i < result.Length - 2; i++)
            {
               string str = new string(new char[] { result[i], result[i + 1] });
                if (str == "to")
                    sentCount++;
            }
        }
        
        if (ObjectiveController.Instance != null)
            ObjectiveController.Instance.ChangeProgressByGroup("FriendsInvite", sentCount);
            
        inviteComplete(sentCount);
    }
    
    /// <summary>
    /// Dialog failures are only forwarded to inviteFailed subscribers.
    /// </summary>
    private static void AfterFailShare(string result)
    {
        if (inviteFailed != null)
            inviteFailed();
    }

    /// <summary>
    /// Implements the web-request callbacks with empty bodies, so score POST results are ignored.
    /// </summary>
    private class Listener : WebRequest.IWebRequestListener
    { 
        public void SuccessResponse(string response, long requestID)
        {
        }
        
        public void ErrorResponse(string error, long requestID)
        {
        }
    }
}
