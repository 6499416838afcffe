// Written from its callers: the friends' best scores, kept sorted by score (one record per score), and the player's own best.
using System.Collections.Generic;

public static class HighscoresStorage
{
	// True while the stored records are being loaded again; callers then leave them alone.
	public static bool isUnload;
	// Set once a load of records has finished.
	public static bool isUpdated;

	private static readonly SortedList<int, HighscoreInfo> scores = new SortedList<int, HighscoreInfo>();
	private static HighscoreInfo[] sorted;

	public static int SelfRecord { get; private set; }

	public static SortedList<int, HighscoreInfo> FriendsScoresList
	{
		get { return scores; }
	}

	// Highest score first (the run's rivals and the result screen walk it from the end, the lowest).
	public static HighscoreInfo[] FriendsScores
	{
		get
		{
			if (sorted == null)
			{
				Refresh();
			}
			return sorted;
		}
	}

	public static int Count
	{
		get { return scores.Count; }
	}

	// A record with the score of one already kept takes its place.
	public static void Add(HighscoreInfo info)
	{
		scores[info.Score] = info;
		sorted = null;
		isUpdated = true;
	}

	public static void Clear()
	{
		scores.Clear();
		sorted = null;
	}

	// Rebuilds the sorted array and the player's own best.
	public static void Refresh()
	{
		sorted = new HighscoreInfo[scores.Count];
		scores.Values.CopyTo(sorted, 0);
		System.Array.Reverse(sorted);
		RefresSelfRecord();
	}

	public static void RefresSelfRecord()
	{
		SelfRecord = LevelLoader.Instance.GetLevelProgress(Constants.LevelPack.SURVIVAL, 0);
	}
}
