// Written from its callers: jump tuning; extra jump power and extra hold time added to the base jump, on foot and on the sheep.
public static class PropertiesResolverJump
{
	public static float ValuePowerBonus = 0f;
	public static float ValuePowerBonusSheep = 0f;
	public static float ValueTimeMaxJump = 0f;
	public static float ValueTimeMaxJumpSheep = 0f;

	public static float ValuePowerTotal
	{
		get { return ValuePowerBonus; }
	}

	public static float ValuePowerTotalSheep
	{
		get { return ValuePowerBonusSheep; }
	}
}
