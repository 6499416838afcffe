// Stand-in for the AdX tracking plug-in: each call is recorded in Calls and logged; nothing is sent.
using System.Collections.Generic;
using UnityEngine;

public static class AdXTracking
{
	public static readonly List<string> Calls = new List<string>();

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
		Calls.Add(call);
		Debug.Log("[AdXTracking] " + call);
	}
}
