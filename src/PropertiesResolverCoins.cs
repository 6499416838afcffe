// Written from its callers: coin tuning (multipliers for picked coins and combo rewards, coins dropped by the fun Hermes).
public static class PropertiesResolverCoins
{
	public static int ValueCoinsCountMultiplier = 1;
	public static int ValuePerComboMultiplier = 1;
	public static int ValueFunGermesCoinsPerTap = 1;
	public static int ValueFunGermesCoinsPerCoin = 1;
}
