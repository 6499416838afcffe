// Written from its callers: the game's constants class (level pack ids and the survival level id); the enums in Constants.cs stand beside it.
public static class Constants
{
	// SURVIVAL is 0, so the survival best is kept under "0/0"; the story packs follow in play order.
	public enum LevelPack
	{
		NONE = -1,
		SURVIVAL = 0,
		RUNNER = 1,
		BARRIER = 2,
		SHEEP = 3,
		POWERLIFTER = 4,
		ROPERS = 5,
		BULLMAN = 6,
		HERMES = 7
	}

	public const int LEVEL_SURVIVAL = (int)LevelPack.SURVIVAL;
}
