/// <summary>
/// Pairs each achievement identifier string with a numeric target count and looks the count up by
/// identifier. The string constants are the ids AchievementsListener passes to PlayGameServices,
/// and the COUNT_ constants are doubles. MaxValueByName links the two with a switch and returns 1.0
/// for anything it does not list. The class holds no state and cannot be instantiated from outside,
/// so callers use only its constants and its static method.
/// </summary>
public class AchNames
{
	/// <summary>
	/// Each identifier is an opaque string passed unchanged to the achievement service. The values
	/// must stay distinct: two equal constants would give the switch in MaxValueByName duplicate
	/// case labels, and it would not compile.
	/// </summary>
	public const string BIG_CATCH = "CgkIqOmT8awIEAIQBA";
	public const string COIN_CHASER = "CgkIqOmT8awIEAIQBQ";
	public const string YOU_ARE_BOSS = "CgkIqOmT8awIEAIQBg";
	public const string MAGNET = "CgkIqOmT8awIEAIQBw";
	public const string SHIELD = "CgkIqOmT8awIEAIQCA";
	public const string SUPER_COMBO = "CgkIqOmT8awIEAIQCQ";
	public const string MEGA_COMBO = "CgkIqOmT8awIEAIQCg";
	public const string ULTRA_COMBO = "CgkIqOmT8awIEAIQCw";
	public const string HEADS_WILL_ROLL = "CgkIqOmT8awIEAIQDg";
	public const string STRIKER = "CgkIqOmT8awIEAIQDA";
	public const string WHEN_BULL_FLY = "CgkIqOmT8awIEAIQDQ";
	public const string NO_CAPE_NO_LIFE = "CgkIqOmT8awIEAIQDw";
	public const string SHEEP_RIDER = "CgkIqOmT8awIEAIQEA";
	public const string RACERMAN = "CgkIqOmT8awIEAIQEQ";
	public const string SPRINTER = "CgkIqOmT8awIEAIQEg";
	public const string WELLTRAINED = "CgkIqOmT8awIEAIQEw";
	public const string HERMES_HUNTER = "CgkIqOmT8awIEAIQFA";
	public const string GOOD_JOB = "CgkIqOmT8awIEAIQFQ";
	public const string TERMINATOR = "CgkIqOmT8awIEAIQFg";
	public const string HELM_HUNTER = "CgkIqOmT8awIEAIQFw";
	public const string SOCIALLIZER = "CgkIqOmT8awIEAIQGA";
	public const string RECORDER = "CgkIqOmT8awIEAIQGQ";
	public const string CHEAT_BIT = "CgkIqOmT8awIEAIQGg";
	public const string HEARTH_KEEPER = "CgkIqOmT8awIEAIQHA";
	public const string CHEAT_DEATH = "CgkIqOmT8awIEAIQGw";
	public const string HELMET_CHASER = "CgkIqOmT8awIEAIQHQ";
	public const string ALL_EQUIPED = "CgkIqOmT8awIEAIQHg";
	/// <summary>
	/// COUNT_ values are target counts, which MaxValueByName returns for their identifiers.
	/// </summary>
	public const double COUNT_BIG_CATCH = 10.0;
	/// <summary>
	/// The counts are doubles so that the percentage arithmetic in AddProgress, value * count /
	/// 100, stays in floating point until its final Math.Round.
	/// </summary>
	public const double COUNT_COIN_CHASER = 1000.0;
	public const double COUNT_YOU_ARE_BOSS = 10000.0;
	public const double COUNT_MAGNET = 10.0;
	public const double COUNT_SHIELD = 10.0;
	public const double COUNT_SUPER_COMBO = 3.0;
	public const double COUNT_MEGA_COMBO = 30.0;
	public const double COUNT_ULTRA_COMBO = 300.0;
	public const double COUNT_HEADS_WILL_ROLL = 15.0;
	public const double COUNT_STRIKER = 100.0;
	public const double COUNT_WHEN_BULL_FLY = 30.0;
	public const double COUNT_NO_CAPE_NO_LIFE = 30.0;
	public const double COUNT_SHEEP_RIDER = 250.0;
	public const double COUNT_RACERMAN = 10000.0;
	public const double COUNT_SPRINTER = 1000.0;
	public const double COUNT_WELLTRAINED = 10000.0;
	public const double COUNT_MARATHON = 1000000.0;
	public const double COUNT_HERMES_HUNTER = 1.0;
	public const double COUNT_GOOD_JOB = 1.0;
	public const double COUNT_TERMINATOR = 100.0;
	public const double COUNT_HELM_HUNTER = 3.0;
	public const double COUNT_SOCIALLIZER = 10.0;
	public const double COUNT_BERSERKER = 30.0;
	public const double COUNT_WE_GOT_WINNER = 15.0;
	public const double COUNT_RECORDER = 10.0;
	public const double COUNT_CHEAT_BIT = 5.0;
	public const double COUNT_HEARTH_KEEPER = 3.0;
	public const double COUNT_CHEAT_DEATH = 10.0;
	public const double COUNT_HELMET_CHASER = 10.0;
	public const double COUNT_ALL_EQUIPED = 1.0;
	private AchNames()
	{
	}
	/// <summary>
	/// AchievementsListener.AddProgress calls this to turn a percentage into increment steps. For
	/// example, MEGA_COMBO gives 30.0, so a call with 50 percent becomes round(50 * 30 / 100) = 15
	/// steps.
	/// </summary>
	public static double MaxValueByName(string name)
	{
		// An added identifier needs a matching case here.
		switch (name)
		{
		case BIG_CATCH:
			return COUNT_BIG_CATCH;
		case COIN_CHASER:
			return COUNT_COIN_CHASER;
		case YOU_ARE_BOSS:
			return COUNT_YOU_ARE_BOSS;
		case MAGNET:
			return COUNT_MAGNET;
		case SHIELD:
			return COUNT_SHIELD;
		case SUPER_COMBO:
			return COUNT_SUPER_COMBO;
		case MEGA_COMBO:
			return COUNT_MEGA_COMBO;
		case ULTRA_COMBO:
			return COUNT_ULTRA_COMBO;
		case HEADS_WILL_ROLL:
			return COUNT_HEADS_WILL_ROLL;
		case STRIKER:
			return COUNT_STRIKER;
		case WHEN_BULL_FLY:
			return COUNT_WHEN_BULL_FLY;
		case NO_CAPE_NO_LIFE:
			return COUNT_NO_CAPE_NO_LIFE;
		case SHEEP_RIDER:
			return COUNT_SHEEP_RIDER;
		case RACERMAN:
			return COUNT_RACERMAN;
		case SPRINTER:
			return COUNT_SPRINTER;
		case WELLTRAINED:
			return COUNT_WELLTRAINED;
		case HERMES_HUNTER:
			return COUNT_HERMES_HUNTER;
		case GOOD_JOB:
			return COUNT_GOOD_JOB;
		case TERMINATOR:
			return COUNT_TERMINATOR;
		case HELM_HUNTER:
			return COUNT_HELM_HUNTER;
		case SOCIALLIZER:
			return COUNT_SOCIALLIZER;
		case RECORDER:
			return COUNT_RECORDER;
		case CHEAT_BIT:
			return COUNT_CHEAT_BIT;
		case HEARTH_KEEPER:
			return COUNT_HEARTH_KEEPER;
		case CHEAT_DEATH:
			return COUNT_CHEAT_DEATH;
		case HELMET_CHASER:
			return COUNT_HELMET_CHASER;
		case ALL_EQUIPED:
			return COUNT_ALL_EQUIPED;
		}
		// A name that matches no case falls back to 1.0, and so does null, which no case label
		// matches. A 100 percent call then becomes one increment step, while a 40 percent call
		// rounds to 0.
		return 1.0;
	}
}
