// Written from its callers: player speed tuning (extra top speed, published by the happy sheep rider) and the crazy-runner switch.
public static class PropertiesResolverPlayer
{
	public static float ValueAdditionalVelocityHappySheep = 0f;
	public static bool ValueCrazyEnable = false;
	public static float ValueCrazyRunnerDistance = 0f;
	public static float ValueCrazyRunnerVelocity = 0f;

	public static float ValueAdditionalVelocity
	{
		get { return ValueAdditionalVelocityHappySheep; }
	}
}
