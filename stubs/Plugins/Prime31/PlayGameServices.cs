// Stand-in for Prime31's Google Play Game Services plug-in: signs in on authenticate, where its licence check (standing in for a licence server) always fails, records achievements and scores, keeps the cloud state slots in the data folder (a file a slot, beside the servers' state); answers arrive next frame through GPGManager.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class GPGPlayerInfo
{
	public string playerId;
	public string name;
	public string avatarUrl;
}

public class GPGScore
{
	public string playerId;
	public string displayName;
	public string avatarUrl;
	public long value;
}

public class GPGAchievementMetadata
{
}

public enum GPGLeaderboardTimeScope
{
	AllTime
}

public static class PlayGameServices
{
	private const string NotSignedIn = "not signed in";

	// The player authenticate signs in as; the host may replace it before signing in.
	public static GPGPlayerInfo StandInLocalPlayer = new GPGPlayerInfo { playerId = "local-player", name = "Player" };
	public static readonly HashSet<string> StandInUnlockedAchievements = new HashSet<string>();
	public static readonly Dictionary<string, long> StandInSubmittedScores = new Dictionary<string, long>();
	private static bool signedIn;

	public static void enableDebugLog(bool shouldEnable)
	{
		Debug.Log("[PlayGameServices] debug log " + shouldEnable);
	}

	/// <summary>
	/// Sign-in always succeeds here and is set at once, so authenticationFailedEvent is never
	/// raised, unlike the real plug-in, whose sign-in can fail.
	/// </summary>
	public static void authenticate()
	{
		Debug.Log("[PlayGameServices] authenticate");
		signedIn = true;
		string playerId = StandInLocalPlayer.playerId;
		PluginAnswers.Post(GPGManager.licenseCheckFailed);
		PluginAnswers.Post(delegate { GPGManager.authenticationSucceeded(playerId); });
	}

	public static bool isSignedIn()
	{
		return signedIn;
	}

	public static GPGPlayerInfo getLocalPlayerInfo()
	{
		return signedIn ? StandInLocalPlayer : null;
	}

	/// <summary>
	/// The notification flag is ignored and any id is accepted, whereas the real service shows a
	/// completion pop-up and fails for ids the game has not defined.
	/// </summary>
	public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
	{
		Debug.Log("[PlayGameServices] unlock achievement " + achievementId);
		if (!signedIn)
		{
			PluginAnswers.Post(delegate { GPGManager.unlockAchievementFailed(achievementId, NotSignedIn); });
			return;
		}
		bool newlyUnlocked = StandInUnlockedAchievements.Add(achievementId);
		PluginAnswers.Post(delegate { GPGManager.unlockAchievementSucceeded(achievementId, newlyUnlocked); });
	}

	// The stand-in does not know an achievement's step count, so an increment never reports it newly unlocked.
	public static void incrementAchievement(string achievementId, int numSteps)
	{
		Debug.Log("[PlayGameServices] increment achievement " + achievementId + " by " + numSteps);
		if (!signedIn)
		{
			PluginAnswers.Post(delegate { GPGManager.incrementAchievementFailed(achievementId, NotSignedIn); });
			return;
		}
		PluginAnswers.Post(delegate { GPGManager.incrementAchievementSucceeded(achievementId, false); });
	}

	public static void submitScore(string leaderboardId, long score)
	{
		Debug.Log("[PlayGameServices] submit score " + score + " to '" + leaderboardId + "'");
		if (!signedIn)
		{
			PluginAnswers.Post(delegate { GPGManager.submitScoreFailed(leaderboardId, NotSignedIn); });
			return;
		}
		long best;
		// A higher score always counts as better here, while real leaderboards can be set so that
		// a lower score is better.
		bool newBest = !StandInSubmittedScores.TryGetValue(leaderboardId, out best) || score > best;
		if (newBest)
		{
			StandInSubmittedScores[leaderboardId] = score;
		}
		Dictionary<string, object> report = new Dictionary<string, object>();
		report["leaderboardId"] = leaderboardId;
		report["playerId"] = StandInLocalPlayer.playerId;
		report["score"] = score;
		report["newBest"] = newBest;
		PluginAnswers.Post(delegate { GPGManager.submitScoreSucceeded(leaderboardId, report); });
	}

	public static void showLeaderboard(string leaderboardId, GPGLeaderboardTimeScope timeScope)
	{
		// This only logs, and the same holds for showAchievements; the real plug-in opens the
		// native leaderboard or achievement screen.
		Debug.Log("[PlayGameServices] show leaderboard '" + leaderboardId + "' " + timeScope);
	}

	public static void showAchievements()
	{
		Debug.Log("[PlayGameServices] show achievements");
	}

	// A slot's file, so a later start with the same data folder meets what an earlier one saved.
	private static string Slot(int key)
	{
		return Path.Combine(Application.persistentDataPath, "playgames-slot" + key + ".txt");
	}

	public static void setStateData(string data, int key)
	{
		File.WriteAllText(Slot(key), data);
	}

	public static string stateDataForKey(int key)
	{
		return File.Exists(Slot(key)) ? File.ReadAllText(Slot(key)) : null;
	}

	// The slots are the cloud copy: loading answers with the slot's contents (null when the slot was never written).
	public static void loadCloudDataForKey(int key, bool useRemoteDataForConflictResolution)
	{
		// useRemoteDataForConflictResolution is ignored, because a slot file holds a single copy;
		// the real plug-in uses it to settle clashes between local and cloud data.
		if (!signedIn)
		{
			PluginAnswers.Post(delegate { GPGManager.loadCloudDataForKeyFailed(NotSignedIn); });
			return;
		}
		string data = stateDataForKey(key);
		PluginAnswers.Post(delegate { GPGManager.loadCloudDataForKeySucceeded(key, data); });
	}
}

// The answers the plug-in gives; each method raises its event, as the native side does through the manager.
public static class GPGManager
{
	/// <summary>
	/// Only the events that have a raising method below ever fire in this stub; the rest, such as
	/// userSignedOutEvent or loadScoresSucceededEvent, never do, unlike in the real plug-in.
	/// </summary>
	public static event Action<string> authenticationSucceededEvent;
	public static event Action<string> authenticationFailedEvent;
	public static event Action licenseCheckFailedEvent;
	public static event Action<string> profileImageLoadedAtPathEvent;
	public static event Action userSignedOutEvent;
	public static event Action<string> reloadDataForKeyFailedEvent;
	public static event Action<string> reloadDataForKeySucceededEvent;
	public static event Action<string> loadCloudDataForKeyFailedEvent;
	public static event Action<int, string> loadCloudDataForKeySucceededEvent;
	public static event Action<string> updateCloudDataForKeyFailedEvent;
	public static event Action<int, string> updateCloudDataForKeySucceededEvent;
	public static event Action<string> clearCloudDataForKeyFailedEvent;
	public static event Action<string> clearCloudDataForKeySucceededEvent;
	public static event Action<string> deleteCloudDataForKeyFailedEvent;
	public static event Action<string> deleteCloudDataForKeySucceededEvent;
	public static event Action<string, string> unlockAchievementFailedEvent;
	public static event Action<string, bool> unlockAchievementSucceededEvent;
	public static event Action<string, string> incrementAchievementFailedEvent;
	public static event Action<string, bool> incrementAchievementSucceededEvent;
	public static event Action<string, string> revealAchievementFailedEvent;
	public static event Action<string> revealAchievementSucceededEvent;
	public static event Action<string, string> submitScoreFailedEvent;
	public static event Action<string, Dictionary<string, object>> submitScoreSucceededEvent;
	public static event Action<string, string> loadScoresFailedEvent;
	public static event Action<List<GPGScore>> loadScoresSucceededEvent;

	internal static void authenticationSucceeded(string playerId)
	{
		if (authenticationSucceededEvent != null)
		{
			authenticationSucceededEvent(playerId);
		}
	}

	internal static void licenseCheckFailed()
	{
		if (licenseCheckFailedEvent != null)
		{
			licenseCheckFailedEvent();
		}
	}

	internal static void unlockAchievementFailed(string achievementId, string error)
	{
		if (unlockAchievementFailedEvent != null)
		{
			unlockAchievementFailedEvent(achievementId, error);
		}
	}

	internal static void unlockAchievementSucceeded(string achievementId, bool newlyUnlocked)
	{
		if (unlockAchievementSucceededEvent != null)
		{
			unlockAchievementSucceededEvent(achievementId, newlyUnlocked);
		}
	}

	internal static void incrementAchievementFailed(string achievementId, string error)
	{
		if (incrementAchievementFailedEvent != null)
		{
			incrementAchievementFailedEvent(achievementId, error);
		}
	}

	internal static void incrementAchievementSucceeded(string achievementId, bool newlyUnlocked)
	{
		if (incrementAchievementSucceededEvent != null)
		{
			incrementAchievementSucceededEvent(achievementId, newlyUnlocked);
		}
	}

	internal static void submitScoreFailed(string leaderboardId, string error)
	{
		if (submitScoreFailedEvent != null)
		{
			submitScoreFailedEvent(leaderboardId, error);
		}
	}

	internal static void submitScoreSucceeded(string leaderboardId, Dictionary<string, object> scoreReport)
	{
		if (submitScoreSucceededEvent != null)
		{
			submitScoreSucceededEvent(leaderboardId, scoreReport);
		}
	}

	internal static void loadCloudDataForKeyFailed(string error)
	{
		if (loadCloudDataForKeyFailedEvent != null)
		{
			loadCloudDataForKeyFailedEvent(error);
		}
	}

	internal static void loadCloudDataForKeySucceeded(int key, string data)
	{
		if (loadCloudDataForKeySucceededEvent != null)
		{
			loadCloudDataForKeySucceededEvent(key, data);
		}
	}
}
