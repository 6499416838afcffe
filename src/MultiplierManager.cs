/*
 * Tracks in-run multiplier points in static state. Points come from long combos, friend kills and
 * Hermes hits. Reaching the points target raises the multiplier by 0.1, grows the target by 6 and
 * notifies the listeners. NewLevel resets the points and target and seeds the multiplier from
 * GlobalMultiplier.
 */
using System.Collections.Generic;
using UnityEngine;

public static class MultiplierManager
{
	public interface Listener
	{
		void OnMultiplierLevelUp();
	}

	private const float defaultMultiplier = 1f;

	private const float multiplierStep = 0.1f;

	private const int defaultPoints = 0;

	private const int defaultPointsTarget = 3;

	private const int pointsTargetStep = 6;

	private const int ignoreFirstCombos = 3;

	private const int comboBonusPoints = 1;

	private const int friendBonusPoints = 3;

	private const int hermesBonusPoints = 1;

	private static List<Listener> listeners;

	private static float localMultiplier;

	private static int localPoints;

	private static int localPointsTarget;

	public static float GlobalMultiplier
	{
		get
		{
			// For example, a rank index of 3 gives 1.3.
			return 1f + (float)Glory.CurrentRankIndex * 0.1f;
		}
	}

	public static float LocalMultiplier
	{
		get
		{
			return 1f;
		}
		private set
		{
			localMultiplier = value;
		}
	}

	public static int LocalPoints
	{
		get
		{
			return localPoints;
		}
		private set
		{
			localPoints = value;
		}
	}

	public static int LocalPointsTarget
	{
		get
		{
			return localPointsTarget;
		}
		private set
		{
			localPointsTarget = value;
		}
	}

	static MultiplierManager()
	{
		listeners = new List<Listener>();
		localMultiplier = 1f;
		localPoints = 0;
		localPointsTarget = 3;
	}

	/// <summary>
	/// The surplus carries over. For example, with 2 points, target 3 and 2 new points, the total 4
	/// reaches the target: points become 1, the target becomes 9 and there is one level-up. The
	/// loop repeats while the rest still reaches the new target, so a large award can level up
	/// several times. One sound plays per call: AddMulty after any level-up, AddPoint otherwise.
	/// </summary>
	private static void AddLocalPoints(int points)
	{
		if (LocalPoints + points >= LocalPointsTarget)
		{
			LocalPoints += points;
			do
			{
				LocalPoints -= LocalPointsTarget;
				LocalPointsTarget += 6;
				LocalMultiplier += 0.1f;
				RemoveDeadListeners();
				for (int i = listeners.Count - 1; i >= 0; i--)
				{
					listeners[i].OnMultiplierLevelUp();
				}
			}
			while (LocalPoints >= LocalPointsTarget);
			if (MultiplierSounds.Instance != null)
			{
				MultiplierSounds.Instance.AddMulty();
			}
		}
		else
		{
			LocalPoints += points;
			if (MultiplierSounds.Instance != null)
			{
				MultiplierSounds.Instance.AddPoint();
			}
		}
	}

	/// <summary>
	/// Removes only entries that are null references.
	/// </summary>
	private static void RemoveDeadListeners()
	{
		for (int i = listeners.Count - 1; i >= 0; i--)
		{
			if (listeners[i] == null)
			{
				listeners.RemoveAt(i);
			}
		}
	}

	public static void AddListener(Listener listener)
	{
		listeners.Add(listener);
	}

	public static void RemoveListener(Listener listener)
	{
		listeners.Remove(listener);
	}

	public static void NewLevel()
	{
		localMultiplier = GlobalMultiplier;
		localPoints = 0;
		localPointsTarget = 3;
	}

	/// <summary>
	/// Combos of 3 or fewer give nothing. Any longer combo gives exactly 1 point, whatever its
	/// length.
	/// </summary>
	public static void ComboComplete(int combo)
	{
		combo -= 3;
		if (combo > 0)
		{
			AddLocalPoints(1);
		}
	}

	public static void FriendKillComplete()
	{
		AddLocalPoints(3);
	}

	public static void HermesHit(int count = 1)
	{
		AddLocalPoints(1 * count);
	}
}
