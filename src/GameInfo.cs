/*
 * Keeps one shared set of per-run statistics for the game and moves them into lifetime totals
 * stored through PlayerPrefsWrapper. During a run, gameplay code feeds counters through the Add
 * methods and the collision properties. LevelStart and ResetStats zero them, SaveStats adds the
 * distance and kill counters to the saved totals, and SaveCoinsStats banks coins. Coins are
 * tracked against coinStored, the part of coin already added to the saved total, so repeated
 * banking only adds what is new. The static members read and write saved values directly and do
 * not depend on the instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameInfo : IMainThread
{
	private const string HIGHSCORE_PREFS_NAME = "HighScore";

	private const string METERS_PREFS_NAME = "MetersCompleted";

	private const string COIN_PREFS_NAME = "CoinsCollecter";

	private const string RUNNER_PREFS_NAME = "RunnersKilled";

	private const string SHEEP_PREFS_NAME = "SheepsKilled";

	private const string BULL_PREFS_NAME = "BullsKilled";

	private const string POWER_PREFS_NAME = "PowersKilled";

	private const string RIDESHEEP_PREFS_NAME = "SheepRideCount";

	private const string STARS_EXP_NAME = "ExpCount";

	private const string MISSION_STARS = "MissionsStars";

	/// <summary>
	/// Created on the first GetInstance call. GameInfo is a plain class rather than a
	/// MonoBehaviour, so the instance lives in a static field instead of in a scene.
	/// </summary>
	private static GameInfo instance;

	/// <summary>
	/// Coins of the current run, already scaled by the coin multiplier in AddCoin. SaveCoinsStats
	/// can overwrite it with a fixed award.
	/// </summary>
	private int coin;

	private int coinInStart;

	private int coinObjectives;

	public static bool levelaward = false;

	private float run;

	/// <summary>
	/// Static, so it is shared by every caller. AddRun adds distance times LocalMultiplier to it,
	/// and ResetStats zeroes it.
	/// </summary>
	private static float scores = 0f;

	private int deadRunner;

	private int deadSheep;

	private int deadBull;

	private int deadPowerLifter;

	private int rideSheep;

	private int flySheep;

	private int coinCount;

	private int megaCoinCount;

	/// <summary>
	/// AddCombo appends to this list and GetCombo hands out the same list object, so ResetStats
	/// clearing it in place also empties any list a caller still holds.
	/// </summary>
	private IList<int> combo = new List<int>();

	private int additionalLifes;

	private PlayObject m_currentPlayer;

	private PlayObject killer;

	/// <summary>
	/// The Player getter searches for these types in this order and takes the first enabled one it
	/// finds.
	/// </summary>
	private static Type[] playerTypes = new Type[4]
	{
		typeof(Player),
		typeof(PlayerSheepRider),
		typeof(PlayerBullRider),
		typeof(PlayerFall)
	};

	private float timeScale = 1f;

	private bool isSurvival;

	private float bullMeters;

	private float sheepMeters;

	/// <summary>
	/// The value of coin that has already been added to the saved coin total. GetCoinCurrent and
	/// the info panel show only the part above it.
	/// </summary>
	private int coinStored;

	/// <summary>
	/// The value coinStored had before the latest SaveCoinsStats call, read by GetCurrentCoinInRun.
	/// </summary>
	private int coinStoredPrev;

	public bool isWin;

	public float LevelGoal;

	public int LevelUseCoins;

	public int OldRecord;

	private int barrierCollision;

	private int sheepFlyGroundCollision;

	/// <summary>
	/// The whole meters already reported to objectives, so AddRun reports each whole meter once.
	/// </summary>
	private int lastMeters;

	private static string currencyType = "unknown";

	public int SheepCollision { get; set; }

	public int BarrierCollision
	{
		get
		{
			return barrierCollision;
		}
		set
		{
			barrierCollision = value;
			// Only positive values report progress, so the zeroing in ResetStats reports nothing.
			if (value > 0)
			{
				AchievementsListener.AddProgress("ACHIEVEMENT_ID_PLACEHOLDER", value * 100.0 / 100.0);
			}
		}
	}

	public int BigBarrierCollision { get; set; }

	public int RunnerCollision { get; set; }

	public int BullmanCollision { get; set; }

	public int BullCollision { get; set; }

	public int PowerlifterCollision { get; set; }

	public int PowerlifterBagCollision { get; set; }

	public int PowerlifterStickCollision { get; set; }

	public int SheepBagCollision { get; set; }

	public int RopersCollision { get; set; }

	public int SheepRopeCollision { get; set; }

	public int SheepFlyCollision { get; set; }

	public int SheepFlyGroundCollision
	{
		get
		{
			return sheepFlyGroundCollision;
		}
		set
		{
			sheepFlyGroundCollision = value;
			if (value > 0)
			{
			}
		}
	}

	public int StatueCollision { get; set; }

	public int SheepBulletCount
	{
		get
		{
			// Read live from HandBulletManager each time. ResetStats leaves it alone, and
			// LevelStart resets the manager itself.
			return HandBulletManager.Instance.HandBulletCount;
		}
	}

	public static GameInfo GetInstance()
	{
		if (instance == null)
		{
			instance = new GameInfo();
			instance.ResetStats();
		}
		return instance;
	}

	public static int MissionStars
	{
		get
		{
			return 0;
		}
		set
		{
		}
	}

	public float SheepMeters
	{
		get
		{
			return sheepMeters;
		}
	}

	public float BullMeters
	{
		get
		{
			return bullMeters;
		}
	}

	public int CoinCount
	{
		get
		{
			return coinCount;
		}
	}

	public int MegaCoinCount
	{
		get
		{
			return megaCoinCount;
		}
	}

	public int HermesCoinCount { get; set; }

	public int ComboCoinCount { get; set; }

	public int ComboSum { get; set; }

	public int ComboCount { get; set; }

	public int ComboMaxPlayer { get; set; }

	public int ComboSumPlayer { get; set; }

	public int ComboCountPlayer { get; set; }

	public int ComboMaxSheep { get; set; }

	public int ComboSumSheep { get; set; }

	public int ComboCountSheep { get; set; }

	public int ComboMax { get; set; }

	public int JumpCount { get; set; }

	public int JumpOnCount { get; set; }

	public int CapeCollectCount { get; set; }

	public int PauseCount { get; set; }

	public int AdvertiseCountInRun { get; set; }

	/// <summary>
	/// Each level pack has its own key: the prefix followed by the pack's integer value. For
	/// example, a pack with value 2 is stored under "ExpCount_2".
	/// </summary>
	public static int GlobalStarsCount(Constants.LevelPack levelPack)
	{
		return PlayerPrefsWrapper.GetInt("ExpCount_" + (int)levelPack, 0);
	}

	/// <summary>
	/// A plain read-add-write with no clamping, so a negative count lowers the stored stars.
	/// </summary>
	public static void AddGlobalStars(int count, Constants.LevelPack levelPack)
	{
		SetGlobalStarsCount(GlobalStarsCount(levelPack) + count, levelPack);
	}

	public static void SetGlobalStarsCount(int count, Constants.LevelPack levelPack)
	{
		PlayerPrefsWrapper.SetInt("ExpCount_" + (int)levelPack, count);
	}

	/// <summary>
	/// OldRecord is read after ResetStats so the saved record is kept; coinInStart is then taken
	/// from the saved total so the run's coins can be measured against it.
	/// </summary>
	public void LevelStart()
	{
		// The games-played counter is saved at every level start, before any statistics are reset.
		int gamesPlayed = PlayerPrefsWrapper.GetInt("games_played", 0);
		gamesPlayed++;
		PlayerPrefsWrapper.SetInt("games_played", gamesPlayed);
		ResetStats();
		OldRecord = LevelLoader.Instance.GetLevelProgress(Constants.LevelPack.SURVIVAL, 0);
		isWin = false;
		LevelGoal = PlayerPrefsWrapper.GetFloat("LevelGoal", 0f);
		Debug.Log("LevelGoal --- " + LevelGoal);
		// Clearing the cached player makes the next Player read search the scene again, so the new
		// run's player is found.
		this.Player = null;
		coinInStart = TotalCoin;
		coinObjectives = 0;
		HandBulletManager.Instance.Reset();
		isSurvival = LevelController.IsSurvival;
		AdvertiseCountInRun = 0;
	}

	public void LevelEnd()
	{
		SaveStats();
	}

	public void PlayerFinish()
	{
	}

	public void PlayerDeath()
	{
	}

	public void PlayerDeathStart()
	{
	}

	/// <summary>
	/// Leaves BigBarrierCollision, the player and sheep combo statistics, AdvertiseCountInRun,
	/// timeScale, Killer, isSurvival and the cached player untouched. LevelStart handles some of
	/// these itself.
	/// </summary>
	public void ResetStats()
	{
		Debug.Log("Reset stats");
		run = 0f;
		lastMeters = 0;
		scores = 0f;
		coin = 0;
		coinInStart = 0;
		coinObjectives = 0;
		deadRunner = 0;
		deadSheep = 0;
		deadBull = 0;
		deadPowerLifter = 0;
		rideSheep = 0;
		flySheep = 0;
		combo.Clear();
		additionalLifes = 0;
		bullMeters = 0f;
		sheepMeters = 0f;
		coinCount = 0;
		megaCoinCount = 0;
		ComboCount = 0;
		ComboSum = 0;
		ComboMax = 0;
		JumpCount = 0;
		JumpOnCount = 0;
		CapeCollectCount = 0;
		PauseCount = 0;
		coinStored = 0;
		coinStoredPrev = 0;
		StatueCollision = 0;
		SheepFlyGroundCollision = 0;
		SheepFlyCollision = 0;
		SheepRopeCollision = 0;
		RopersCollision = 0;
		SheepBagCollision = 0;
		PowerlifterStickCollision = 0;
		PowerlifterBagCollision = 0;
		PowerlifterCollision = 0;
		BullCollision = 0;
		BullmanCollision = 0;
		RunnerCollision = 0;
		BarrierCollision = 0;
		SheepCollision = 0;
		LevelUseCoins = 0;
		OldRecord = 0;
		HermesCoinCount = 0;
		ComboCoinCount = 0;
	}

	/// <summary>
	/// Adds only coins not yet banked. For example, with coin 50 and coinStored 20, the saved total
	/// grows by 30 and coinStored becomes 50; an immediate second call adds 0. When currentLevel is
	/// nonzero, coin is first replaced with 400 if levelaward is set and with 0 otherwise, and
	/// levelaward is cleared. At level 0 in practice mode, coin is set to 0.
	/// </summary>
	public void SaveCoinsStats()
	{
		coinStoredPrev = coinStored;
		if (LevelControl.Instance.currentLevel != 0)
		{
			if (levelaward)
			{
				coin = 400;
			}
			else
			{
				coin = 0;
			}
			levelaward = false;
		}
		else if (LevelControl.isParctice)
		{
			coin = 0;
		}
		// Max(0, …) keeps the saved total from dropping when coin has been overwritten below
		// coinStored.
		PlayerPrefsWrapper.SetInt("CoinsCollecter", Mathf.Max(0, coin - coinStored) + PlayerPrefsWrapper.GetInt("CoinsCollecter", 0));
		coinStored = coin;
	}

	public int GetCurrentCoinInRun()
	{
		// Measured from the value banked before the latest save. With coinStoredPrev 20 and coin
		// 50, it returns 30 whether or not those 30 have been banked yet.
		return Mathf.Max(0, coin - coinStoredPrev);
	}

	/// <summary>
	/// Coins are not included here; they go through SaveCoinsStats. The run counters are not
	/// cleared, so each call adds their current values to the totals again.
	/// </summary>
	public void SaveStats()
	{
		PlayerPrefsWrapper.SetFloat("MetersCompleted", run + PlayerPrefsWrapper.GetFloat("MetersCompleted", 0f));
		PlayerPrefsWrapper.SetInt("RunnersKilled", deadRunner + PlayerPrefsWrapper.GetInt("RunnersKilled", 0));
		PlayerPrefsWrapper.SetInt("SheepsKilled", deadSheep + PlayerPrefsWrapper.GetInt("SheepsKilled", 0));
		PlayerPrefsWrapper.SetInt("BullsKilled", deadBull + PlayerPrefsWrapper.GetInt("BullsKilled", 0));
		PlayerPrefsWrapper.SetInt("PowersKilled", deadPowerLifter + PlayerPrefsWrapper.GetInt("PowersKilled", 0));
		PlayerPrefsWrapper.SetInt("SheepRideCount", rideSheep + PlayerPrefsWrapper.GetInt("SheepRideCount", 0));
		PlayerPrefsWrapper.Save();
	}

	public static int GetTotalCoin()
	{
		// A negative saved value is read as 0.
		int total = Mathf.Max(0, PlayerPrefsWrapper.GetInt("CoinsCollecter", 0));
		return total;
	}

	public static void SetTotalCoin(int coin)
	{
		PlayerPrefsWrapper.SetInt("CoinsCollecter", Mathf.Max(0, coin));
	}

	public static int TotalCoin
	{
		get
		{
			return GetTotalCoin();
		}
		set
		{
			SetTotalCoin(value);
		}
	}

	/// <summary>
	/// For example, a total of 100 and a price of 30 saves 70 and returns true. A price of 120
	/// returns false and leaves the total unchanged.
	/// </summary>
	public static bool PurchaseForCoin(int price)
	{
		int total = GetTotalCoin();
		int remaining = total - price;
		if (remaining >= 0)
		{
			SetTotalCoin(remaining);
			return true;
		}
		return false;
	}

	public bool IsSurvival
	{
		get
		{
			return isSurvival;
		}
	}

	public int GetCoin()
	{
		return coin;
	}

	/// <summary>
	/// The coins of this run not yet banked into the saved total. AddCoin sends the same value to
	/// the info panel.
	/// </summary>
	public int GetCoinCurrent()
	{
		return Mathf.Max(0, coin - coinStored);
	}

	public int GetTotalCoinInStart()
	{
		return coinInStart;
	}

	public void SetTotalCoinInStart(int newValue)
	{
		coinInStart = newValue;
	}

	public int GetTotalCoinObjectives()
	{
		return coinObjectives;
	}

	public void AddTotalCoinObjectives(int coins)
	{
		coinObjectives += coins;
	}

	public void AddUsualCoinCollision()
	{
		coinCount++;
	}

	public void AddMegaCoinCollision()
	{
		megaCoinCount++;
	}

	/// <summary>
	/// The multiplier applies only to coin. For example, with count 1 and a multiplier of 2, coin
	/// grows by 2 while both objective groups grow by 1.
	/// </summary>
	public void AddCoin(int count = 1)
	{
		coin = coin + count * PropertiesResolverCoins.ValueCoinsCountMultiplier;
		InfoPanel.GetInstance().SetCoin(Mathf.Max(0, coin - coinStored), true);
		ObjectiveController.Instance.ChangeProgressByGroup("CoinsTrial", count, false);
		ObjectiveController.Instance.ChangeProgressByGroup("CoinsRun", count, false);
	}

	public float GetRun()
	{
		return run;
	}

	public static float Scores
	{
		get
		{
			return GetInstance().GetRun();
		}
	}

	/// <summary>
	/// Does nothing while LevelInGameTooltip.isPass is set, so neither the distance nor any
	/// objective advances during that time.
	/// </summary>
	public void AddRun(float meters)
	{
		if (LevelInGameTooltip.isPass)
		{
			return;
		}
		run += meters;
		scores += meters * MultiplierManager.LocalMultiplier;
		if (this.Player is PlayerSheepRider)
		{
			sheepMeters += meters;
		}
		else if (this.Player is PlayerBullRider)
		{
			bullMeters += meters;
		}
		InfoPanel.GetInstance().SetDistance((int)run);
		// Objectives receive whole meters only. For example, with lastMeters 9 and run going from
		// 9.7 to 10.3, one meter is reported and lastMeters becomes 10.
		if ((int)run != lastMeters)
		{
			ObjectiveController.Instance.ChangeProgressByGroup("RunMeters", (int)(run - lastMeters), false);
			ObjectiveController.Instance.ChangeProgressByGroup("MetersStart", (int)(run - lastMeters), false);
			lastMeters = (int)run;
		}
		// Counts as off the ground when the player is flying, when a sheep rider is flying, or
		// when riding a bull. Flight with levitation also advances LevitateStart. A null Player
		// matches no type, so it counts as on the ground.
		bool offGround = true;
		if (this.Player is Player && (this.Player as Player).IsFly())
		{
			if ((this.Player as Player).IsLevitation)
			{
				ObjectiveController.Instance.ChangeProgressByGroup("LevitateStart", meters, false);
			}
		}
		else if ((!(this.Player is PlayerSheepRider) || !(this.Player as PlayerSheepRider).IsFly()) && !(this.Player is PlayerBullRider))
		{
			offGround = false;
		}
		if (offGround)
		{
			ObjectiveController.Instance.ChangeProgressByGroup("NoGround", meters, false);
		}
		else
		{
			// Being on the ground zeroes these four named objectives, so their progress must be
			// gained without touching the ground.
			ObjectiveController.Instance.SetZeroProgressByName("r_1");
			ObjectiveController.Instance.SetZeroProgressByName("r_2");
			ObjectiveController.Instance.SetZeroProgressByName("r_3");
			ObjectiveController.Instance.SetZeroProgressByName("r_4");
		}
	}

	public void AddCombo(int point)
	{
		combo.Add(point);
	}

	public IList<int> GetCombo()
	{
		return combo;
	}

	public void AddDeadSheep(int count = 1)
	{
		deadSheep = deadSheep + count;
	}

	public int GetDeadSheep()
	{
		return deadSheep;
	}

	public void AddDeadRunner(int count = 1)
	{
		deadRunner += count;
	}

	public int GetDeadRunner()
	{
		return deadRunner;
	}

	public void AddDeadBull(int count = 1)
	{
		deadBull += count;
	}

	public void AddDeadPowerLifter(int count = 1)
	{
		deadPowerLifter += count;
	}

	public int GetDeadPowerLifter()
	{
		return deadPowerLifter;
	}

	public void AddRideSheep(int count = 1)
	{
		rideSheep += count;
	}

	public int GetRideSheep()
	{
		return rideSheep;
	}

	/// <summary>
	/// Cached. A null cache, including a destroyed object, which compares equal to null under
	/// Unity's operator, makes the getter search the scene. If nothing enabled is found, the cache
	/// stays null and every read searches again.
	/// </summary>
	public PlayObject Player
	{
		get
		{
			if (m_currentPlayer == null)
			{
				for (int i = 0; i < playerTypes.Length; i++)
				{
					PlayObject playObject = (PlayObject)UnityEngine.Object.FindObjectOfType(playerTypes[i]);
					if (playObject != null && playObject.enabled)
					{
						m_currentPlayer = playObject;
						break;
					}
				}
			}
			return m_currentPlayer;
		}
		set
		{
			m_currentPlayer = value;
		}
	}

	public int GetDeadBull()
	{
		return deadBull;
	}

	public int GetSheepFly()
	{
		return flySheep;
	}

	public void AddSheepFly(int count = 1)
	{
		flySheep += count;
	}

	public void SaveToDisk()
	{
	}

	public float TimeScale
	{
		get
		{
			return timeScale;
		}
		set
		{
			timeScale = value;
		}
	}

	public int AdditionalLifes
	{
		get
		{
			return additionalLifes;
		}
		set
		{
			additionalLifes = value;
		}
	}

	public PlayObject Killer { get; set; }

	/// <summary>
	/// Stored as given, with no clamping, unlike the coin total.
	/// </summary>
	public static int CoinsSpent
	{
		get
		{
			return PlayerPrefsWrapper.GetInt("hard_currency_spent", 0);
		}
		set
		{
			PlayerPrefsWrapper.SetInt("hard_currency_spent", value);
		}
	}

	public static float RealSpent
	{
		get
		{
			return PlayerPrefsWrapper.GetFloat("total_spent_in_real_currency", 0f);
		}
		set
		{
			PlayerPrefsWrapper.SetFloat("total_spent_in_real_currency", value);
		}
	}

	public static string CurrencyType
	{
		get
		{
			return currencyType;
		}
		set
		{
			currencyType = value;
		}
	}
}
