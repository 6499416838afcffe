// Written from its callers: the game's log line with the name of the part that writes it.
using UnityEngine;

public static class Console
{
	public static void Print(string message, string sender)
	{
		Debug.Log("[" + sender + "] " + message);
	}
}
