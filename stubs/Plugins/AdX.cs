// Stand-in for the AdX tracking plug-in: each call is logged; nothing is sent.
using UnityEngine;

public static class AdXTracking
{
	public static void Send(string eventName, string data, string currency)
	{
		Record("Send(" + eventName + ", " + data + ", " + currency + ")");
	}

	public static void SendCachedEvents()
	{
		Record("SendCachedEvents()");
	}

	private static void Record(string call)
	{
		Debug.Log("[AdXTracking] " + call);
	}
}
