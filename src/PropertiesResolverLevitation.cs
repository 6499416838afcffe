// Written from its callers: levitation tuning; extra levitation power from bonuses and helmets, cloak speed changes from the cloak power-up.
public static class PropertiesResolverLevitation
{
	public static bool ValueIsPlayerSheepRider = false;
	public static float ValuePowerBonus = 0f;
	public static float ValuePowerHelmet = 0f;
	public static float ValueViewCloakSpeedPowerUpCloak = 0f;
	public static float ValueViewInScreenCloakSpeedPowerUpCloak = 0f;

	public static float ValuePowerTotal
	{
		get { return ValuePowerBonus + ValuePowerHelmet; }
	}

	public static float ValueViewCloakSpeedTotal
	{
		get { return ValueViewCloakSpeedPowerUpCloak; }
	}

	public static float ValueViewInScreenCloakSpeedTotal
	{
		get { return ValueViewInScreenCloakSpeedPowerUpCloak; }
	}
}
