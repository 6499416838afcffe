// Written from its callers: time bonus tuning; appearance chance in percent (base + power-up + helmet) and active time with its percent increase.
public static class PropertiesResolverTime
{
	public static float ValueViewChance = 100f;
	public static float ValueViewChancePowerUp = 0f;
	public static float ValueViewChanceHelmet = 0f;
	public static float ValueActiveTimeBase = 10f;
	public static float ValueActiveTimeBonusIncreasePersent = 0f;

	public static float ValueViewChanceTotal
	{
		get { return ValueViewChance + ValueViewChancePowerUp + ValueViewChanceHelmet; }
	}

	public static float ValueActiveTimeBonus
	{
		get { return ValueActiveTimeBase * (1f + ValueActiveTimeBonusIncreasePersent / 100f); }
	}
}
