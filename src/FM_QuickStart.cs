// Written from its callers: runs the quick start: the player gets on the bull and flies the given distance; remembers for the run that it ran.
using UnityEngine;

public static class FM_QuickStart
{
	const string ExecutedKey = "FM_QuickStart_ExecuteForUpgrade";

	// Armed by FM2_QuickStart.Execute, used once the real player is out.
	public static bool NeedExecute;

	public static bool ExecuteForUpgrade
	{
		get { return PlayerPrefsWrapper.GetInt(ExecutedKey, 0) == 1; }
		set { PlayerPrefsWrapper.SetInt(ExecutedKey, value ? 1 : 0); }
	}

	public static void Execute(int meters)
	{
		NeedExecute = false;
		Player player = GameInfo.GetInstance().Player as Player;
		if (player == null)
			player = (Player)Object.FindObjectOfType(typeof(Player));
		if (player == null || player.ChangeToBullRider() == null)
			return;
		// Set after the rider's Initialize, which clears them.
		PlayerBullRider.bonusBull = true;
		PlayerBullRider.bonusMeters = meters;
		ExecuteForUpgrade = true;
	}
}
