// Stand-in for the Kongregate mobile SDK: each call is logged; offline, so it never becomes ready and sends no events.
using UnityEngine;

public class KongregateSettings
{
	public bool Debug;
}

public class KongregateStats
{
	public void Submit(string statName, long value)
	{
		KongregateAPI.Record("Stats.Submit(" + statName + ", " + value + ")");
	}
}

/// <summary>
/// Answers as a guest with id 0 and an empty name and token, where the SDK returns the signed-in
/// player's details.
/// </summary>
public class KongregateServices
{
	public long GetUserId()
	{
		KongregateAPI.Record("Services.GetUserId()");
		return 0L;
	}

	public string GetUsername()
	{
		KongregateAPI.Record("Services.GetUsername()");
		return string.Empty;
	}

	public bool IsGuest()
	{
		KongregateAPI.Record("Services.IsGuest()");
		return true;
	}

	public string GetGameAuthToken()
	{
		KongregateAPI.Record("Services.GetGameAuthToken()");
		return string.Empty;
	}
}

public class KongregateMobile
{
	public void OpenKongregateWindow()
	{
		KongregateAPI.Record("Mobile.OpenKongregateWindow()");
	}

	public void ButtonHide()
	{
		KongregateAPI.Record("Mobile.ButtonHide()");
	}

	public void ButtonSetNativeRendering(bool nativeRendering)
	{
		KongregateAPI.Record("Mobile.ButtonSetNativeRendering(" + nativeRendering + ")");
	}
}

public class KongregateAPI
{
	public static readonly KongregateSettings Settings = new KongregateSettings();
	private static KongregateAPI api;

	public readonly KongregateStats Stats = new KongregateStats();
	public readonly KongregateServices Services = new KongregateServices();
	public readonly KongregateMobile Mobile = new KongregateMobile();

	internal static void Record(string call)
	{
		Debug.Log("[Kongregate] " + call);
	}

	// Null until Initialize has been called.
	public static KongregateAPI GetAPI()
	{
		return api;
	}

	public static KongregateAPI Initialize(long gameId, string apiKey)
	{
		Record("Initialize(" + gameId + ", " + apiKey + ")");
		if (api == null)
		{
			api = new KongregateAPI();
		}
		return api;
	}

	public bool IsReady()
	{
		return false;
	}

	public void SetEventListener(string gameObjectName, string methodName)
	{
		Record("SetEventListener(" + gameObjectName + ", " + methodName + ")");
	}

	public void OnPause()
	{
		Record("OnPause()");
	}

	public void OnResume()
	{
		Record("OnResume()");
	}

	public void MessageReceived(string eventName)
	{
		Record("MessageReceived(" + eventName + ")");
	}
}
