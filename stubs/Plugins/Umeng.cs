// Stand-in for the Umeng analytics plug-in: each event is recorded in Calls and logged; nothing is sent.
using System.Collections.Generic;
using UnityEngine;

public static class MobclickAgent
{
	public static readonly List<string> Calls = new List<string>();

	public static void onEvent(string eventId, string label)
	{
		string call = "onEvent(" + eventId + ", " + label + ")";
		Calls.Add(call);
		Debug.Log("[MobclickAgent] " + call);
	}
}
