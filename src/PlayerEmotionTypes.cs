// Written from its callers: the emotion names MegaCoin compares against; the same values as PlayerEmotions.
public static class PlayerEmotionTypes
{
	public const PlayerEmotions HAPPY = PlayerEmotions.HAPPY;
}
