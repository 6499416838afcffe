// Written from its callers: tuning of the Hermes battle (lives, hit powers, helmet bonuses, helmet drop chance).
public static class PropertiesResolverHermes
{
	public static int ValueSolrizoLifes = 3;
	public static int ValueHermesLifes = 9;
	public static int ValueSolrizoPower = 1;
	public static int ValueHermesPower = 1;
	public static int ValuePointsPerHit = 1;
	public static int ValueSolrizoPowerHelmet = 0;
	public static int ValueSolrizoDeffenceHelmet = 0;
	public static float ValueHelmetsChanceCoefHelmet = 1f;
	public static float ValueCatchSpeed = 1f;

	public static float ValueHelmetsChanceCoefTotal
	{
		get { return ValueHelmetsChanceCoefHelmet; }
	}
}
