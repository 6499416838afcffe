// Stand-in for Prime31's Facebook Android plug-in: signed out, a login asked for is never answered; Graph requests, reauthorization and dialogs fail next frame as offline.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum HTTPVerb
{
	GET
}

public enum FacebookSessionDefaultAudience
{
	Everyone
}

public class Facebook
{
	public const string OfflineError = "The Internet connection appears to be offline.";
	public static readonly Facebook instance = new Facebook();

	public MonoBehaviour SurrogateMonoBehaviour
	{
		get
		{
			return PluginAnswers.Host;
		}
	}

	public void graphRequest(string path, Action<string, object> completionHandler)
	{
		graphRequest(path, HTTPVerb.GET, completionHandler);
	}

	public void graphRequest(string path, HTTPVerb verb, Action<string, object> completionHandler)
	{
		Debug.Log("[Facebook] graph request " + verb + " " + path + " failed: offline");
		PluginAnswers.Post(delegate { completionHandler(OfflineError, null); });
	}

	public void getScores(string userId, Action<string, object> completionHandler)
	{
		graphRequest(userId + "/scores", HTTPVerb.GET, completionHandler);
	}

	// The token request fails offline, which the plug-in reports as a null token.
	public void getAppAccessToken(string appId, string appSecret, Action<string> completionHandler)
	{
		Debug.Log("[Facebook] app access token request failed: offline");
		PluginAnswers.Post(delegate { completionHandler(null); });
	}
}

public static class FacebookAndroid
{
	/// <summary>
	/// Never set true in this stub, so isSessionValid stays false and getAccessToken stays empty,
	/// where the plug-in reports the session after a login.
	/// </summary>
	private static bool sessionValid;
	private static string accessToken = string.Empty;
	private static List<object> permissions = new List<object>();

	public static void init(bool printDebugLog)
	{
		Debug.Log("[FacebookAndroid] init");
	}

	public static bool isSessionValid()
	{
		return sessionValid;
	}

	public static void login()
	{
		loginWithReadPermissions(new string[0]);
	}

	public static void loginWithReadPermissions(string[] readPermissions)
	{
		Debug.Log("[FacebookAndroid] login requested (" + string.Join(",", readPermissions) + ")");
	}

	public static void logout()
	{
		Debug.Log("[FacebookAndroid] logout");
		sessionValid = false;
		accessToken = string.Empty;
		permissions = new List<object>();
	}

	public static string getAccessToken()
	{
		return accessToken;
	}

	public static List<object> getSessionPermissions()
	{
		return new List<object>(permissions);
	}

	public static void reauthorizeWithReadPermissions(string[] readPermissions)
	{
		Debug.Log("[FacebookAndroid] reauthorize (read) failed: offline");
		PluginAnswers.Post(delegate { FacebookManager.reauthorizationFailed(Facebook.OfflineError); });
	}

	public static void reauthorizeWithPublishPermissions(string[] publishPermissions, FacebookSessionDefaultAudience defaultAudience)
	{
		Debug.Log("[FacebookAndroid] reauthorize (publish) failed: offline");
		PluginAnswers.Post(delegate { FacebookManager.reauthorizationFailed(Facebook.OfflineError); });
	}

	public static void showDialog(string dialogType, Dictionary<string, string> options)
	{
		Debug.Log("[FacebookAndroid] dialog " + dialogType + " failed: offline");
		PluginAnswers.Post(delegate { FacebookManager.dialogFailed(Facebook.OfflineError); });
	}
}

// The answers the plug-in gives; each method raises its event.
public static class FacebookManager
{
	/// <summary>
	/// Only the two failure events below are ever raised here; the plug-in also raises the session,
	/// login, reauthorization success and dialog events, which this stub never does.
	/// </summary>
	public static event Action sessionOpenedEvent;
	public static event Action<string> loginFailedEvent;
	public static event Action reauthorizationSucceededEvent;
	public static event Action<string> reauthorizationFailedEvent;
	public static event Action<Dictionary<string, object>> shareDialogSucceededEvent;
	public static event Action<string> dialogCompletedWithUrlEvent;
	public static event Action<string> dialogFailedEvent;

	internal static void reauthorizationFailed(string error)
	{
		if (reauthorizationFailedEvent != null)
		{
			reauthorizationFailedEvent(error);
		}
	}

	internal static void dialogFailed(string error)
	{
		if (dialogFailedEvent != null)
		{
			dialogFailedEvent(error);
		}
	}
}
