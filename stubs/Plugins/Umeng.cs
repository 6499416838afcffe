// Stand-in for the Umeng analytics plug-in: each event is logged; nothing is sent.
using UnityEngine;

public static class MobclickAgent
{
	public static void onEvent(string eventId, string label)
	{
		Debug.Log("[MobclickAgent] onEvent(" + eventId + ", " + label + ")");
	}
}
