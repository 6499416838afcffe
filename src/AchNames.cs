/// <summary>
/// Identifier strings and target counts for each achievement. The identifiers are passed to the
/// achievement service as they stand.
/// </summary>
public class AchNames
{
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
	/// COUNT_ values are target counts. MaxValueByName repeats them as literals, so a changed
	/// target must be changed in both places.
	/// </summary>
	public const double COUNT_BIG_CATCH = 10.0;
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
	/// Returns the target count for an identifier. AddProgress scales a percentage by it: 100
	/// percent of COIN_CHASER gives 100 * 1000 / 100 = 1000 steps.
	/// </summary>
	public static double MaxValueByName(string name)
	{
		// Case labels are literals equal to the identifier constants, so a renamed or added
		// identifier needs a matching case here.
		switch (name)
		{
		case "CgkIqOmT8awIEAIQBA":
		{
			double result = 10.0;
			return result;
		}
		case "CgkIqOmT8awIEAIQBQ":
		{
			double result = 1000.0;
			return result;
		}
		case "CgkIqOmT8awIEAIQBg":
		{
			double result = 10000.0;
			return result;
		}
		case "CgkIqOmT8awIEAIQBw":
		{
			double result = 10.0;
			return result;
		}
		case "CgkIqOmT8awIEAIQCA":
		{
			double result = 10.0;
			return result;
		}
		case "CgkIqOmT8awIEAIQCQ":
		{
			double result = 3.0;
			return result;
		}
		case "CgkIqOmT8awIEAIQCg":
		{
			double result = 30.0;
			return result;
		}
		case ULTRA_COMBO:
		{
			double result = 300.0;
			return result;
		}
		case HEADS_WILL_ROLL:
		{
			double result = 15.0;
			return result;
		}
		case "CgkIqOmT8awIEAIQDA":
		{
			double result = 100.0;
			return result;
		}
		case "CgkIqOmT8awIEAIQDQ":
		{
			double result = 30.0;
			return result;
		}
		case "CgkIqOmT8awIEAIQDw":
		{
			double result = 30.0;
			return result;
		}
		case "CgkIqOmT8awIEAIQEA":
		{
			double result = 250.0;
			return result;
		}
		case "CgkIqOmT8awIEAIQEQ":
		{
			double result = 10000.0;
			return result;
		}
		case "CgkIqOmT8awIEAIQEg":
		{
			double result = 1000.0;
			return result;
		}
		case "CgkIqOmT8awIEAIQEw":
		{
			double result = 10000.0;
			return result;
		}
		case "CgkIqOmT8awIEAIQFA":
		{
			double result = 1.0;
			return result;
		}
		case "CgkIqOmT8awIEAIQFQ":
		{
			double result = 1.0;
			return result;
		}
		case "CgkIqOmT8awIEAIQFg":
		{
			double result = 100.0;
			return result;
		}
		case "CgkIqOmT8awIEAIQFw":
		{
			double result = 3.0;
			return result;
		}
		case "CgkIqOmT8awIEAIQGA":
		{
			double result = 10.0;
			return result;
		}
		case "CgkIqOmT8awIEAIQGQ":
		{
			double result = 10.0;
			return result;
		}
		case "CgkIqOmT8awIEAIQGg":
		{
			double result = 5.0;
			return result;
		}
		case "CgkIqOmT8awIEAIQHA":
		{
			double result = 3.0;
			return result;
		}
		case "CgkIqOmT8awIEAIQGw":
		{
			double result = 10.0;
			return result;
		}
		case "CgkIqOmT8awIEAIQHQ":
		{
			double result = 10.0;
			return result;
		}
		case "CgkIqOmT8awIEAIQHg":
		{
			double result = 1.0;
			return result;
		}
		}
		// Any identifier without a case, null included, gets 1.0. A percentage of 100 then becomes
		// a single step.
		double result2 = 1.0;
		return result2;
	}
}
