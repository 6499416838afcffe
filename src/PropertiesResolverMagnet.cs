// Written from its callers: magnet bonus tuning; appearance chance in percent (base + power-up + helmet), extra active time in percent, magnet helmet flag.
public static class PropertiesResolverMagnet
{
	public static float ValueViewChance = 100f;
	public static float ValueViewChancePowerUp = 0f;
	public static float ValueViewChanceHelmet = 0f;
	public static float ValueActiveTimeBonus = 10f;
	public static float ValueActiveTimeBonusIncreasePersent = 0f;
	public static bool ValueUseHelmet = false;

	public static float ValueViewChanceTotal
	{
		get { return ValueViewChance + ValueViewChancePowerUp + ValueViewChanceHelmet; }
	}

	public static float ValueActiveTimeBonusTotal
	{
		get { return ValueActiveTimeBonus * (1f + ValueActiveTimeBonusIncreasePersent / 100f); }
	}
}
