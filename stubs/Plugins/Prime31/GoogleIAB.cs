// Stand-in for Prime31's Google In-App Billing plug-in: the scripts only switch its logging, which is logged.
using UnityEngine;

public static class GoogleIAB
{
	public static void enableLogging(bool shouldEnable)
	{
		Debug.Log("[GoogleIAB] logging " + shouldEnable);
	}
}
