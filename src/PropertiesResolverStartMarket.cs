// Written from its callers: start-market tuning; the discount in percent a helmet grants.
public static class PropertiesResolverStartMarket
{
	public static int ValueDiscountPercent = 0;
}
