// Written from its callers: shield bonus tuning; appearance chance in percent (base + power-up + helmet).
public static class PropertiesResolverShield
{
	public static float ValueViewChance = 100f;
	public static float ValueViewChancePowerUp = 0f;
	public static float ValueViewChanceHelmet = 0f;

	public static float ValueViewChanceTotal
	{
		get { return ValueViewChance + ValueViewChancePowerUp + ValueViewChanceHelmet; }
	}
}
