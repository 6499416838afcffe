/*
 * Wraps the Kongregate mobile SDK in a persistent singleton component. Awake keeps the first
 * instance, initializes the API and registers HandleKongregateEvent by object and method name, so
 * SDK events arrive as messages to this object. That handler caches the user id, guest flag and
 * auth token in static fields, and forwards each event back to the SDK. SubmitStat checks the
 * cached guest flag before submitting a stat. Pause and resume are forwarded to the SDK as well.
 */
using Prime31;
using P31RestKit;
using UnityEngine;

public sealed class KongregateSDK : MonoBehaviour
{
    public static KongregateSDK Instance { get; private set; }

    public void SubmitStat (string table, long value)
    {
        KongregateAPI kongAPI = KongregateAPI.GetAPI();

	    // Stats go out only when the API is ready and the user is signed in. The guest flag starts
	    // true, so nothing is submitted until a user or token event clears it.
	    if(kongAPI.IsReady() && !mGuest)
            kongAPI.Stats.Submit(table, value);
	    else
		    Log("Kong is not ready");
    }
    
    private static long mUserId = 0;
	private static string mAuthToken = string.Empty;
	private static bool mGuest = true;
    
	public static long UserId {
        get {
            return mUserId;
        }
    }

    public static bool IsGuest {
        get {
            return mGuest;
        }
    }

    public static string UserName
    {
        get
        {
            KongregateAPI kongAPI = KongregateAPI.GetAPI();
            // Falls back to a fixed guest name while the API is missing or not ready.
            return kongAPI != null && kongAPI.IsReady() ? kongAPI.Services.GetUsername() : "ios_guest";
        }
    }
    
    public void OpenWindow()
    {
        KongregateAPI.GetAPI().Mobile.OpenKongregateWindow();
    }
    
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            // Duplicates from reloaded scenes are destroyed before reaching Init, so only the
            // first instance initializes the API.
            Destroy(this.gameObject);
            Destroy(this);
            return;
        }
        Init();
    }

    private void OnApplicationPause(bool pause)
    {
        KongregateAPI kongAPI = KongregateAPI.GetAPI();
        if (kongAPI == null)
        {
            return;
        }
        if (!pause)
        {
            Debug.Log("Resume");
            kongAPI.OnResume();
        }
        else
        {
            Debug.Log("Pause");
            kongAPI.OnPause();
        }
    }

    private void Log(string text)
    {
        Debug.Log("[KONSDK] " + text);
    }

    private void Init()
    {
        KongregateAPI.Settings.Debug = true;
        KongregateAPI kongAPI = KongregateAPI.Initialize(0L, "YOUR_KONGREGATE_GAME_KEY");
        // The listener is identified only by these strings, so they must keep matching this
        // component's GameObject name and handler method for events to arrive.
        kongAPI.SetEventListener("KongregateSDK", "HandleKongregateEvent");
        kongAPI.Mobile.ButtonHide();
        kongAPI.Mobile.ButtonSetNativeRendering(false);
    }

    private void HandleKongregateEvent(string eventName)
    {
        KongregateAPI kongAPI = KongregateAPI.GetAPI();
		switch (eventName)
		{
		case "KONG_API_EVENT_READY":
			Debug.Log("Kongregate API is ready");
			break;
		case "KONG_API_EVENT_USER_CHANGED":
			mUserId = kongAPI.Services.GetUserId();
			mGuest = kongAPI.Services.IsGuest();
			Debug.Log("user " + UserId + " " + (mGuest 
			                                    ? "is" 
			                                    : "is not") + " a guest");
			break;
		case "KONG_API_EVENT_GAME_AUTH_TOKEN_CHANGED":
			mUserId = kongAPI.Services.GetUserId();
			mAuthToken = kongAPI.Services.GetGameAuthToken();
			mGuest = kongAPI.Services.IsGuest();
			Debug.Log("user " + UserId + " " + (mGuest 
			                                    ? "is" 
			                                    : "is not") + " a guest");
			Debug.Log("game auth has changed to:" + mAuthToken);
			break;
		case "KONG_API_EVENT_OPENING_KONGREGATE":
			Debug.Log("Kongregate Window is opening");
			break;
		case "KONG_API_EVENT_CLOSED_KONGREGATE":
			Debug.Log("Kongregate Window is closed");
			break;
		case "KONG_API_EVENT_SERVICE_UNAVAILABLE":
			Debug.Log("Kongregate Service Unavailable");
			break;
		}
        // Every event, including names not matched above, is passed on to the SDK after local
        // handling.
        kongAPI.MessageReceived(eventName);
    }
}
