// Written from its callers: bull-ride tuning; the distance scale is 1 plus what a helmet adds.
public static class PropertiesResolverBull
{
	public static float ValueDistanceScaleHelmet = 0f;

	public static float ValueDistanceScale
	{
		get { return 1f + ValueDistanceScaleHelmet; }
	}
}
